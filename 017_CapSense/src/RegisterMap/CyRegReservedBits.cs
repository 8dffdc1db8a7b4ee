namespace CapSense.RegisterMap
{
    /// <summary>
    /// Reserved bits.
    /// <para/> When writing reserved bits always write them as zero.
    /// </summary>
    public class CyRegReservedBits : CyRegBitField
    {
        /// <summary>
        /// Reads are always 0 and writes are dropped, so the parent register's bits here stay as
        /// they were.
        /// </summary>
        public CyRegReservedBits(int bitSize)
            : base(bitSize, "RESERVED")
        {
            m_description = "Reserved";
        }

        public override uint Value
        {
            get { return 0; } // getter just returns 0
            set { } // ignore any value
        }

        public override bool IsReserved
        {
            get { return true; }
        }
    }
}
