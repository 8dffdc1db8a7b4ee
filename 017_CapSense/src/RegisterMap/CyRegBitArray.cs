/*
 * Packs a run of boolean flags into whole registers of a chosen item size. Flag i maps to bit i %
 * 8 of byte i / 8. The byte size is rounded up to whole items, so GetRegisters in the base class
 * sees register-sized chunks.
 */
namespace CapSense.RegisterMap
{
    public sealed class CyRegBitArray : CyRegArrayBase<bool>
    {
        public CyRegBitArray(CyERegSize itemSize, int bitCount, string baseName, string fieldName, string countMacro)
            : base(itemSize, bitCount, baseName, fieldName, countMacro)
        {
            int regCount = GetRegCount(m_itemSize, m_count);
            // Replaces the base size of item size × count: 20 bits with 2-byte items become 2
            // registers, or 4 bytes.
            Size = (int) m_itemSize * regCount;

            for (int i = 0; i < m_items.Length; i++)
            {
                m_items[i] = false;
            }
        }

        /// <summary>
        /// Nameless form, used for the per-element bit arrays of CyRegJaggedBitArray.
        /// </summary>
        internal CyRegBitArray(CyERegSize itemSize, int bitCount)
            : this(itemSize, bitCount, string.Empty, string.Empty, string.Empty)
        {
        }

        public override byte[] GetByteArray()
        {
            byte[] buffer = new byte[Size];

            for (int i = 0; i < m_items.Length; i++)
            {
                int index = i / 8;
                int bit = i % 8;
                byte val = (byte) ((m_items[i] ? 1 : 0) << bit);
                // OR is needed because eight flags share each byte of the zeroed buffer.
                buffer[index] |= val;
            }

            return buffer;
        }

        public override void SetByteArray(byte[] src)
        {
            for (int i = 0; i < src.Length; i++)
            {
                uint val = src[i];

                for (int bit = 0; bit < 8; bit++)
                {
                    int index = i * 8 + bit;
                    // Bits past the logical count, which are padding in the last item, are
                    // ignored. Flags beyond the bytes in src keep their values.
                    if (index >= m_items.Length)
                    {
                        continue;
                    }

                    switch ((val >> bit) & 0x01)
                    {
                        case 1:
                            m_items[index] = true;
                            break;

                        case 0:
                            m_items[index] = false;
                            break;
                    }
                }
            }
        }

        private static int GetRegCount(CyERegSize regSize, int bitCount)
        {
            int itemBitCount = (int) regSize * 8;
            // Ceiling division: with 20 bits and 16-bit items, (20 + 15) / 16 = 2.
            return (bitCount + itemBitCount - 1) / itemBitCount;
        }
    }
}
