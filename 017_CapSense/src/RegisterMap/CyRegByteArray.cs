/*
 * Register array of single bytes, so Size equals the element count and the byte image is the
 * elements in order.
 */
namespace CapSense.RegisterMap
{
    public class CyRegByteArray : CyRegArrayBase<byte>
    {
        public CyRegByteArray(int count, string baseName, string fieldName, string countMacro)
            : base(CyERegSize.UInt8, count, baseName, fieldName, countMacro)
        {
        }

        public override byte[] GetByteArray()
        {
            byte[] buffer = new byte[Size];

            for (int i = 0; i < m_items.Length; i++)
            {
                buffer[i] = m_items[i];
            }

            return buffer;
        }

        public override void SetByteArray(byte[] src)
        {
            // Copies only as many bytes as both arrays hold; extra elements keep their values.
            for (int i = 0; i < src.Length && i < m_items.Length; i++)
            {
                m_items[i] = src[i];
            }
        }
    }
}
