namespace CapSense_P4_v3_0.Tuner.Utils.DataStructures
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Structure containing information about single sensor
    /// </summary>
    public class CyChartPacket
    {
        #region ctors

        /// <summary>
        /// Initializes new instance of CyChartPacket class
        /// </summary>
        public CyChartPacket()
        {
            // Every list starts empty and never null; null entries are allowed and stand for
            // samples with no value.
            this.Raw = new List<int?>();
            this.Bsln = new List<int?>();
            this.Diff = new List<int?>();
            this.Status = new List<int?>();
        }

        #endregion

        #region properties

        public List<Int32?> Raw { get; set; }

        public List<Int32?> Bsln { get; set; }

        public List<Int32?> Diff { get; set; }

        public List<Int32?> Status { get; set; }

        #endregion
    }
}
