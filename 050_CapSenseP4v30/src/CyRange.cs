/*
 * Integer range with a default value, used to validate, clamp and enumerate whole numbers between
 * Min and Max inclusive. Validation parses the value's text, and enumeration walks every integer
 * from Min up to Max.
 */
using CapSense_P4_v3_0.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;

namespace CapSense_P4_v3_0
{
    [DebuggerDisplay("Default={Default} Min={Min} Max={Max}")]
    public class CyRange : IEnumerable<Int32>
    {
        private readonly Int32 m_default;
        private readonly Int32 m_min;
        private readonly Int32 m_max;

        public CyRange(Int32 defaultValue, Int32 min, Int32 max) 
        {
            m_default = defaultValue;
            m_min = min;
            m_max = max;
        }

        #region Properties

        public Int32 Default { get { return m_default; } }

        public Int32 Min { get { return m_min; } }

        public Int32 Max { get { return m_max; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// Converts val through ToString and Int32.TryParse, so 5 and "5" pass while "5.5" or other
        /// text fails; bounds are inclusive, e.g. with 1..10 both 1 and 10 return true and 11
        /// returns false.
        /// </summary>
        public Boolean CheckRange(Object val)
        {
            Int32 intVal = 0;

            if (!Int32.TryParse(val.ToString(), out intVal)) { return false; }
            if (m_min > intVal || m_max < intVal) { return false; }

            return true;
        }

        public String GetErrorMessage(string propertyDisplayName)
        {
            return String.Format(ResourceGen.RangeErrorFmt, propertyDisplayName, m_min, m_max);
        }

        public void MakeValidValue(ref Int32 value)
        {
            MakeValidValue(ref value, m_min, m_max);
        }

        /// <summary>
        /// Clamps into min..max: with 1..10, 0 becomes 1, 12 becomes 10 and 7 stays.
        /// </summary>
        public static void MakeValidValue(ref Int32 value, Int32 min, Int32 max)
        {
            if (value < min) { value = min; return; }
            if (value > max) { value = max; }
        }

        #endregion

        #region IEnumerable Interface Implementation

        /// <summary>
        /// Yields Min through Max, so 3..5 gives 3, 4, 5; when Min exceeds Max nothing is yielded.
        /// </summary>
        public IEnumerator<Int32> GetEnumerator()
        {
            for (Int32 val = m_min; val <= m_max; val++) { yield return val; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }    
}
