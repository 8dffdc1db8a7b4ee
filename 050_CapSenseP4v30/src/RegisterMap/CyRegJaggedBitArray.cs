/*
 * Array of item-sized words in which each word carries its own number of meaningful bits, each
 * stored as a CyRegBitArray. The words are concatenated into one byte image, and GetValue reads
 * one word back as an unsigned integer.
 */
using System;

namespace CapSense_P4_v3_0.RegisterMap
{
    public sealed class CyRegJaggedBitArray : CyRegArrayBase<CyRegBitArray>
    {
        public CyRegJaggedBitArray(CyERegSize itemSize, int count, string baseName, string fieldName, string countMacro)
            : base(itemSize, count, baseName, fieldName, countMacro)
        {
            for (var i = 0; i < m_items.Length; i++)
            {
                // Every word defaults to its full width until SetBitCount narrows it.
                SetBitCount(i, (int)m_itemSize * 8);
            }
        }

        public void SetBitCount(int index, int bitCount)
        {
            if (index < 0 || index >= m_items.Length)
                throw new ArgumentOutOfRangeException("index");

            var regsize = (int)m_itemSize * 8;
            if (bitCount > regsize)
                throw new ArgumentOutOfRangeException("bitCount");

            // Replaces the word with a new, all-false bit array, so earlier bit values are lost.
            m_items[index] = new CyRegBitArray(m_itemSize, bitCount);
        }

        public uint GetValue(int index)
        {
            uint value = 0;
            if (index >= 0 && index < m_items.Length)
            {
                var bits = m_items[index];
                // Bit j of the word becomes bit j of the result, capped at 32 bits.
                for (var j = 0; j < bits.Count && j < 32; j++)
                {
                    value = CyBitUtils.SetBitState(value, j, bits[j]);
                }
            }
            return value;
        }

        public override byte[] GetByteArray()
        {
            var data = new byte[Size];
            var size = (int)m_itemSize;
            for (var i = 0; i < m_items.Length; i++)
            {
                var regdata = m_items[i].GetByteArray();
                Array.Copy(regdata, 0, data, size * i, size);
            }
            return data;
        }

        public override void SetByteArray(byte[] src)
        {
            var size = (int)m_itemSize;
            for (var i = 0; i < m_items.Length; i++)
            {
                // Words whose slice is not fully present in src are left unchanged.
                if (src.Length >= size * (i + 1))
                {
                    var regdata = new byte[size];
                    Array.Copy(src, size * i, regdata, 0, size);
                    m_items[i].SetByteArray(regdata);
                }
            }
        }
    }
}
