/*
 * Pairs a minimum and a maximum as doubles, used for millisecond ranges that are later converted
 * into integer API units. The parameterless constructor leaves both ends at zero and lets XML
 * serialization create instances.
 */
namespace BLE_v3_64.Profiles
{
    [System.Serializable]
    public class CyInterval
    {
        #region private members
        private double m_minimum;
        private double m_maximum;
        #endregion

        #region public properties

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

        #endregion

        #region Constructors

        public CyInterval()
        {
        }

        public CyInterval(double min, double max)
        {
            Minimum = min;
            Maximum = max;
        }

        #endregion
    }
}
