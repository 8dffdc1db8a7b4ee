/*
 * Linear searches over signal lists: by exact, case-sensitive name, or by attribute equality.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LIN_v5_0 {
	public static class CySignalSearch {
		/// <summary>
		/// The out list is always created, so it is empty rather than null when signalList is null;
		/// the match count is returned.
		/// </summary>
		public static int FindDuplicateNames(string signalName, List<CySignal> signalList, out List<CySignal> duplicateSignals) {
			duplicateSignals = new List<CySignal>();
			if(signalList != null) {
				for(int i = 0; i < signalList.Count; i++) {
					if(signalName == signalList[i].Name)
						duplicateSignals.Add(signalList[i]);
				}
			}

			return duplicateSignals.Count;
		}

		public static List<CySignal> FindSignals(List<CySignal> searchInArray, CySignalAttribute signalAttribute) {
            List<CySignal> foundSignals = new List<CySignal>();
            for (int i = 0; i < searchInArray.Count; i++)
            {
                if (searchInArray[i] != null && searchInArray[i].Attribute == signalAttribute)
                    foundSignals.Add(searchInArray[i]);
            }

            // Returns null, not an empty list, when nothing matches, so callers must check for
            // null.
            return (foundSignals.Count > 0) ? foundSignals : null;
        }
	}
}
