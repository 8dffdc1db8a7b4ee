/*
 * Keeps one byte per element and copies the bytes straight to and from the byte image.
 */
namespace CapSense_P4_v3_0.RegisterMap
{
    public class CyRegByteArray : CyRegArrayBase<byte>
    {
        public CyRegByteArray(CyERegSize itemSize, int count, string baseName, string fieldName, string countMacro)
            : base(itemSize, count, baseName, fieldName, countMacro)
        {
        }

        public override byte[] GetByteArray()
        {
            var data = new byte[Size];
            for (var i = 0; i < m_items.Length; i++)
            {
                // Element i fills byte i; when items are wider than one byte, the bytes after
                // Count stay zero.
                data[i] = m_items[i];
            }
            return data;
        }

        public override void SetByteArray(byte[] src)
        {
            for (var i = 0; i < src.Length && i < m_items.Length; i++)
            {
                m_items[i] = src[i];
            }
        }
    }
}
