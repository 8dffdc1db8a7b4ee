using System;

namespace BLE_v3_10.Profiles
{
    /// <summary>
    /// Double interval representation.
    /// </summary>
    public class CyInterval
    {
        /// <summary>
        /// Minimal interval value in ms.
        /// </summary>
        private double m_minimum;

        /// <summary>
        /// Maximal interval value in ms.
        /// </summary>
        private double m_maximum;

        /// <summary>
        /// Minimal interval value in ms.
        /// </summary>
        public double Minimum
        {
            // Nothing enforces Minimum <= Maximum; callers are trusted to keep that order.
            get { return m_minimum; }
            set { m_minimum = value; }
        }

        /// <summary>
        /// Maximal interval value in ms.
        /// </summary>
        public double Maximum
        {
            get { return m_maximum; }
            set { m_maximum = value; }
        }  
       
        /// <summary>
        /// Default constructor. Values need to be filled in by hande later on.
        /// </summary>
        public CyInterval()
        {
            
        } 

        /// <summary>
        /// Detailed constructor.
        /// </summary>
        /// <param name="min">Interval minimal value in ms.</param>
        /// <param name="max">Interval maximal value in ms.</param>
        public CyInterval(double min, double max)
        {
            // The values are stored unchecked, so min may exceed max.
            Minimum = min;
            Maximum = max;
        }
    }
}
