/*
 * Holds a byte array that stands for one RAM snapshot or one pending write. Reads and writes of
 * the array reference go through a lock, because the worker thread and the UI thread swap it. Null
 * and zero length both count as empty, and Clear sets the array to null.
 */
namespace CapSense_P4_v3_0.Tuner.Communication
{
    public class CyMailbox
    {
        byte[] m_data;
        object m_sync = new object();

        public byte[] Data
        {
            get
            {
                lock (m_sync) 
                {
                    return m_data;
                }
            }
            set
            {
                lock(m_sync)
                {
                    m_data = value;
                }
            }
        }

        public int Length { get { return Data == null ? 0 : Data.Length; } }

        public bool IsEmpty { get { return (Data == null || Data.Length == 0); } }

        #region constructors

        public CyMailbox() : this(null) { }
        
        public CyMailbox(byte[] data)
        {
            Data = data;
        }

        public CyMailbox(int size)
        {
            Data = new byte[size];
        }
        #endregion

        public void Clear()
        {
            Data = null;
        }
    }
}
