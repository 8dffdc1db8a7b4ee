/*
 * Stores a fixed number of boolean flags and packs them into item-sized words, least significant
 * bit first, so the inherited code can emit them as registers.
 */
namespace CapSense_P4_v3_0.RegisterMap
{
    public sealed class CyRegBitArray : CyRegArrayBase<bool>
    {
        public CyRegBitArray(CyERegSize itemSize, int bitCount, string baseName, string fieldName, string countMacro)
            : base(itemSize, bitCount, baseName, fieldName, countMacro)
        {
            var regCount = GetRegCount(m_itemSize, m_count);
            // Replaces the base size of one item per bit with whole words: 20 bits in 2-byte items
            // need (20 + 15) / 16 = 2 words, so Size is 4 bytes.
            Size = (int)m_itemSize * regCount;

            for (var i = 0; i < m_items.Length; i++)
            {
                m_items[i] = false;
            }
        }

        internal CyRegBitArray(CyERegSize itemSize, int bitCount)
            : this(itemSize, bitCount, string.Empty, string.Empty, string.Empty)
        {
        }

        public override byte[] GetByteArray()
        {
            var data = new byte[Size];
            for (var i = 0; i < m_items.Length; i++)
            {
                // Bit i goes to byte i / 8 at bit i % 8; for example, bit 10 lands in byte 1, bit
                // 2. Bytes past the last flag stay zero.
                var index = i / 8;
                var setBit = i % 8;
                var regValue = (uint)(m_items[i] ? 1 : 0);
                var setFlags = (byte)(regValue << setBit);
                data[index] |= setFlags;
            }
            return data;
        }

        public override void SetByteArray(byte[] src)
        {
            // The source must be exactly Size bytes long; any bits beyond the flag count are
            // ignored.
            if (src.Length != this.Size)
                throw new System.ArgumentException("src");

            for (var i = 0; i < src.Length; i++)
            {
                var regValue = (uint)src[i];
                for (var j = 0; j < 8; j++)
                {
                    var index = i * 8 + j;
                    if (index < m_items.Length)
                    {
                        var state = (regValue >> j) & 1;
                        switch (state)
                        {
                            case 0: m_items[index] = false; break;
                            case 1: m_items[index] = true; break;
                            default: break;
                        }
                    }
                }
            }
        }

        static int GetRegCount(CyERegSize regSize, int bitCount)
        {
            var bitSize = (int)regSize * 8;
            return (bitCount + bitSize - 1) / bitSize;
        }
    }
}
