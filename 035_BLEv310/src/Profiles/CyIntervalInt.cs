using System;

namespace BLE_v3_10.Profiles
{
    /// <summary>
    /// Int interval representation. 
    /// </summary>
    public class CyIntervalInt
    {
        /// <summary>
        /// Minimal interval value in ms.
        /// </summary>
        private UInt16 m_minimum;

        /// <summary>
        /// Maximal interval value in ms.
        /// </summary>
        private UInt16 m_maximum;

        /// <summary>
        /// Minimal interval value in ms.
        /// </summary>
        public UInt16 Minimum
        {
            // Holds firmware-unit counts from GetApiTime, not milliseconds, despite the comment
            // above.
            get { return m_minimum; }
            set { m_minimum = value; }
        }

        /// <summary>
        /// Maximal interval value in ms.
        /// </summary>
        public UInt16 Maximum
        {
            get { return m_maximum; }
            set { m_maximum = value; }
        }

        /// <summary>
        /// Default constructor. Values need to be filled in by hand later on.
        /// </summary>
        public CyIntervalInt()
        {

        } 

        /// <summary>
        /// Detailed constructor.
        /// </summary>
        /// <param name="min">Interval minimal value in ms.</param>
        /// <param name="max">Interval maximal value in ms.</param>
        public CyIntervalInt(UInt16 min, UInt16 max)
        {
            // The values are stored as given, in whatever unit the caller produced.
            Minimum = min;
            Maximum = max;
        }  
    }
}
