/*
 * Integer counterpart of CyInterval. It holds a converted range as two unsigned 16-bit values, so
 * each end lies between 0 and 65535. GetApiTime fills it from a millisecond interval, and the
 * parameterless constructor leaves both ends at zero.
 */
namespace BLE_v3_64.Profiles
{
    [System.Serializable]
    public class CyIntervalInt
    {
        #region private members
        private ushort m_minimum;
        private ushort m_maximum;
        #endregion

        #region public properties

        public ushort Minimum
        {
            get { return m_minimum; }
            set { m_minimum = value; }
        }

        public ushort Maximum
        {
            get { return m_maximum; }
            set { m_maximum = value; }
        }
        #endregion

        #region Constructors

        public CyIntervalInt()
        {
        }

        public CyIntervalInt(ushort min, ushort max)
        {
            Minimum = min;
            Maximum = max;
        }

        #endregion
    }
}
