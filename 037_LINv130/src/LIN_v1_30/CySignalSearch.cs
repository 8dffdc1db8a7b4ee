/*
 * Two lookups over a signal list: signals with a given name, and signals with a given attribute.
 */
using System;
using System.Collections.Generic;

namespace LIN_v1_30
{
    public static class CySignalSearch
    {
        /// <summary>
        /// Collects every signal whose Name equals signalName under ordinal string ==. The out list
        /// is always created, so a null list gives an empty list and a count of 0.
        /// </summary>
        public static int FindDuplicateNames(string signalName, List<CySignal> signalList, out List<CySignal> duplicateSignals)
        {
            duplicateSignals = new List<CySignal>();
            
            if (null != signalList)
            {
                for (int i = 0; i < signalList.Count; i++)
                {
                    if (signalName == signalList[i].Name)
                    {
                        duplicateSignals.Add(signalList[i]);
                    }
                }
            }

            return duplicateSignals.Count;
        }
        /// <summary>
        /// Null entries are skipped. When nothing matches, the method returns null rather than an
        /// empty list, so callers must check for null.
        /// </summary>
        public static List<CySignal> FindSignals(List<CySignal> searchInArray, CySignalAttribute signalAttribute)
        {
            List<CySignal> results = new List<CySignal>();

            for (int i = 0; i < searchInArray.Count; ++i)
            {
                if (searchInArray[i] != null && searchInArray[i].Attribute == signalAttribute)
                {
                    results.Add(searchInArray[i]);
                }
            }
            return (results.Count > 0 ? results : null);
        }
    }
}
