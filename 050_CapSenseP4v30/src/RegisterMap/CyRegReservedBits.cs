/*
 * Placeholder bit field named RESERVED whose Value always reads 0 and ignores writes, so setting
 * Value never touches the parent register.
 */
namespace CapSense_P4_v3_0.RegisterMap
{
    public class CyRegReservedBits : CyRegBitField
    {
        public CyRegReservedBits(int bitSize)
            : base(bitSize, "RESERVED")
        {
            m_description = "Reserved";
        }

        public override uint Value
        {
            get { return 0; }
            set { }
        }

        public override bool IsReserved { get { return true; } }
    }
}
