namespace CapSense_P4_v3_0.Tuner.Utils.DataStructures
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The positions of one widget in one read: one X (and Y) value per touch, null where the
    /// widget reports none.
    /// </summary>
    public class CyPositionPacket
    {
        public CyPositionPacket()
        {
            this.PosX = new List<int?>();
            this.PosY = new List<int?>();
        }

        public List<Int32?> PosX { get; set; }

        public List<Int32?> PosY { get; set; }

        public bool HasPosX { get { return this.PosX.Count > 0; } }

        public bool HasPosY { get { return this.PosY.Count > 0; } }
    }
}
