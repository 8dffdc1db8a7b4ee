using System.Collections.Generic;

namespace CapSense.Tuner.Utils.DataStructures
{
    /// <summary>
    /// CSD sensor data holder class.
    /// </summary>
    public class CyChartSensorPacketArray
    {
        /// <summary>
        /// Raw count.
        /// </summary>
        public List<int?> Raw { get; set; }

        /// <summary>
        /// Baseline count.
        /// </summary>
        public List<int?> Bsln { get; set; }

        /// <summary>
        /// Difference count.
        /// </summary>
        public List<int?> Diff { get; set; }

        /// <summary>
        /// Sensor status.
        /// </summary>
        public List<double?> Status { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CyChartSensorPacketArray()
        {
            // All four lists start empty so callers can Add at once without null checks.
            Raw = new List<int?>();
            Bsln = new List<int?>();
            Diff = new List<int?>();
            Status = new List<double?>();
        }
    }
}
