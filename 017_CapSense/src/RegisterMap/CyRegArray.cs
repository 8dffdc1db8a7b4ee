/*
 * Holds a fixed-length run of CyRegister elements that share one item size and sit back to back.
 * Setting Offset or Parent on the array passes the matching value down to every element, so
 * element i sits at Offset + i × item size. GetByteArray and SetByteArray move the elements' bytes
 * in that same layout.
 */
namespace CapSense.RegisterMap
{
    public sealed class CyRegArray : CyRegArrayBase<CyRegister>
    {
        public CyRegArray(CyERegSize itemSize, int count, string baseName, string fieldName, string countMacro)
            : base(itemSize, count, baseName, fieldName, countMacro)
        {
            for (int i = 0; i < m_items.Length; i++)
            {
                m_items[i] = new CyRegister(m_itemSize);
            }
        }

        public override int Offset
        {
            set
            {
                base.Offset = value;

                for (int i = 0; i < m_items.Length; i++)
                {
                    // With Offset 8 and a 2-byte item size, element 3 lands at 8 + 3 × 2 = 14.
                    m_items[i].Offset = Offset + i * (int) m_itemSize;
                }
            }
        }

        public override CyRegGroup Parent
        {
            set
            {
                base.Parent = value;

                for (int i = 0; i < m_items.Length; i++)
                {
                    m_items[i].Parent = Parent;
                }
            }
        }

        public override byte[] GetByteArray()
        {
            int itemSize = (int) m_itemSize;
            byte[] buffer = new byte[Size];

            for (int i = 0; i < m_items.Length; i++)
            {
                m_items[i].CopyTo(buffer, i * itemSize);
            }

            return buffer;
        }

        public override void SetByteArray(byte[] src)
        {
            int itemSize = (int) m_itemSize;

            for (int i = 0; i < m_items.Length; i++)
            {
                // An element that src does not wholly cover is skipped and keeps its value, so a
                // short buffer updates only the leading elements.
                if (src.Length >= i * itemSize + m_items[i].Size)
                {
                    m_items[i].CopyFrom(src, i * itemSize);
                }
            }
        }
    }
}
