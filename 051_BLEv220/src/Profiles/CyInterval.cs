/*
 * Two plain min/max pairs. CyInterval holds times in milliseconds as doubles, and CyIntervalInt
 * holds the rounded unsigned 16-bit values that GetApiTime produces from it.
 */
namespace BLE_v2_20.Profiles
{
    public class CyInterval
    {
        public double Minimum
        {
            get { return m_minimum; }
            set { m_minimum = value; }
        }

        public double Maximum
        {
            get { return m_maximum; }
            set { m_maximum = value; }
        }

        #region Constructors

        public CyInterval()
        { }

        /// <summary>
        /// Stores the bounds as given; neither class checks that min is at most max.
        /// </summary>
        public CyInterval(double min, double max)
        {
            Minimum = min;
            Maximum = max;
        }

        #endregion

        #region Variables

        private double m_minimum;
        private double m_maximum;

        #endregion
    }

    /// <summary>
    /// GetApiTime builds it one bound at a time, each rounded from a CyInterval bound.
    /// </summary>
    public class CyIntervalInt
    {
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

        #region Constructors

        public CyIntervalInt()
        { }

        public CyIntervalInt(ushort min, ushort max)
        {
            Minimum = min;
            Maximum = max;
        }

        #endregion

        #region Variables

        private ushort m_minimum;
        private ushort m_maximum;

        #endregion
    }
}
