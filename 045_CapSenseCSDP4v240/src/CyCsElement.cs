/*
 * Holds a number with an inclusive min/max range and an element type for editing in a property
 * grid. Constructors store the value before the range, so a starting value outside the range is
 * replaced by the minimum. Validate parses text, checks it with CheckRange and stores it only when
 * both succeed; CheckRange can also show the limits in an error box.
 */
using System;
using System.Windows.Forms;

namespace CapSense_CSD_P4_v2_40
{
    /// <summary>
    /// Custumize PropertyGrid Element  by additional attribute
    /// </summary>
    public class CyCsElement
    {
        #region Fields
        public Double m_value;
        public Double m_min;
        /// <summary>
        /// With no range given, the limits are 0 (the default of m_min) through 255.
        /// </summary>
        public Double m_max = 255.0;
        public CyElementType m_type;

        #endregion

        #region Constructors

        public CyCsElement()
        { }

        public CyCsElement(Double value)
        {
            m_value = value;
        }

        public CyCsElement(Double value, Double min, Double max)
            : this(value)
        {
            TakeMinMax(min, max);
        }

        public CyCsElement(Double value, Double min, Double max, CyElementType type)
            : this(value, min, max)
        {
            m_type = type;
            TakeMinMax(min, max);
        }
        #endregion

        #region Methodes
        /// <summary>
        /// Check inpiut value for validation and range,setting value if all correct
        /// </summary>
        /// <param name="val">Input value , which need check</param>
        /// <returns> result of operation </returns>
        public Boolean Validate(String val)
        {
            Double newValue;
            if (Double.TryParse(val, out newValue) == false)
                return false;
            if (CheckRange(newValue) == false)
                return false;

            m_value = newValue;
            return true;
        }

        /// <summary>
        /// Set MIN and MAX values of value
        /// </summary>
        public void TakeMinMax(Double min, Double max)
        {
            // A range with min above max is ignored, and the limits and value stay as they were;
            // e.g. value 300 with range 0..255 becomes 0.
            if (min <= max)
            {
                m_min = min;
                m_max = max;
                if (m_value < min || m_value > max)
                {
                    m_value = min;
                }
            }
        }

        public Boolean CheckRange(Object val)
        {
            return CheckRange(val, false);
        }

        public Boolean CheckRange(Object val, Boolean showMessage)
        {
            try
            {
                Double value = Double.Parse(val.ToString());
                // For UIntElement the text must also parse as Int32, so "3.5" throws here and
                // CheckRange returns false just as it does for an out-of-range value.
                if (m_type == CyElementType.UIntElement)
                {
                    value = Int32.Parse(val.ToString());
                }

                if ((m_min > value) || (m_max < value))
                {
                    throw new Exception();
                }
            }
            catch
            {
                if (showMessage)
                {
                    MessageBox.Show(String.Format(CyCsResource.ValueLimitation, m_min, m_max),
                        CyCSParameters.GetNamespace(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            return true;
        }

        public override string ToString()
        {
            return this.m_value.ToString();
        }

        #endregion
    }
}
