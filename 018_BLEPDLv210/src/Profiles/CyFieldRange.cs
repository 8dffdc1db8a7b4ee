/*
 * Holds a field's numeric minimum and maximum, with IsDeclared telling whether a range was
 * actually given; CyDescriptorExt ignores the bounds when it is false. The parameterless
 * constructor gives an undeclared 0..0 range. Clone is a full copy because every field is a value
 * type.
 */
using System;

namespace BLE_PDL_v2_10.Profiles
{
    [Serializable]
    public class CyFieldRange
        : ICloneable
    {
        #region Accessors

        private Double m_minimum;
        private Double m_maximum;
        private bool m_isDeclared;

        public bool IsDeclared
        {
            get { return m_isDeclared; }
            set { m_isDeclared = value; }
        }

        public Double Minimum
        {
            get { return m_minimum; }
            set { m_minimum = value; }
        }

        public Double Maximum
        {
            get { return m_maximum; }
            set { m_maximum = value; }
        }

        #endregion

        #region Creation / Destruction

        public CyFieldRange()
        {
            m_minimum = 0;
            m_maximum = 0;
            m_isDeclared = false;
        }

        /// <summary>
        /// The long bounds are widened to Double, so values beyond 2^53 may lose precision.
        /// </summary>
        public CyFieldRange(long min, long max)
        {
            m_minimum = min;
            m_maximum = max;
            m_isDeclared = true;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }
}
