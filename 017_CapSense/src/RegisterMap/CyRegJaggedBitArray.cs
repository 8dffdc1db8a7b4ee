/*
 * Array of registers, each seen as its own CyRegBitArray, so every register may use a different
 * number of bits up to the item width. Each element fills exactly one item of the byte image, at
 * index × item size. GetValue reads an element's flags back as an integer.
 */
namespace CapSense.RegisterMap
{
    public sealed class CyRegJaggedBitArray : CyRegArrayBase<CyRegBitArray>
    {
        public CyRegJaggedBitArray(CyERegSize itemSize, int count, string baseName, string fieldName, string countMacro)
            : base(itemSize, count, baseName, fieldName, countMacro)
        {
            for (int i = 0; i < m_items.Length; i++)
            {
                // Every element starts at full width, e.g. 16 bits for a 2-byte item.
                int itemBitCount = (int) m_itemSize * 8;
                SetBitCount(i, itemBitCount);
            }
        }

        public void SetBitCount(int index, int bitCount)
        {
            if (index < 0 || index >= m_items.Length)
            {
                throw new System.ArgumentOutOfRangeException("index");
            }

            // A wider element would need more than one item.
            if (bitCount > (int) m_itemSize * 8)
            {
                throw new System.ArgumentOutOfRangeException("bitCount");
            }

            // A fresh bit array starts all false, so the element's earlier flags are discarded.
            m_items[index] = new CyRegBitArray(m_itemSize, bitCount);
        }

        public uint GetValue(int index)
        {
            uint value = 0;

            // An index outside the array yields 0 instead of throwing.
            if (index >= 0 && index < m_items.Length)
            {
                CyRegBitArray item = m_items[index];
                // Flag w is passed to SetBitState at position w; at most 32 flags fit in a uint.
                for (int w = 0; w < item.Count && w < 32; w++)
                {
                    value = CyBitUtils.SetBitState(value, w, item[w]);
                }
            }

            return value;
        }

        public override byte[] GetByteArray()
        {
            int itemSize = (int) m_itemSize;
            byte[] buffer = new byte[Size];

            for (int i = 0; i < m_items.Length; i++)
            {
                // Copies exactly one item per element, whatever its bit count.
                System.Array.Copy(m_items[i].GetByteArray(), 0, buffer, itemSize * i, itemSize);
            }

            return buffer;
        }

        public override void SetByteArray(byte[] src)
        {
            int itemSize = (int) m_itemSize;

            for (int i = 0; i < m_items.Length; i++)
            {
                // Elements past the end of src keep their flags.
                if (src.Length >= itemSize * (i + 1))
                {
                    byte[] regValueArr = new byte[itemSize];
                    System.Array.Copy(src, itemSize * i, regValueArr, 0, itemSize);
                    m_items[i].SetByteArray(regValueArr);
                }
            }
        }
    }
}
