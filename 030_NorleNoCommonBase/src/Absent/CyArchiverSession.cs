// Written from its callers (008's paste serialization, 026's paste): an archiver session over a
// stream, storing or restoring several objects in turn with shared references kept shared.
using System.IO;
using System.Text;

namespace NorleNo.Common.Base
{
    public partial class CyArchiver
    {
        private Stream m_stream;
        private BinaryWriter m_writer;
        private BinaryReader m_reader;

        public CyArchiver()
        {
        }

        public CyArchiver(Stream stream)
        {
            m_stream = stream;
        }

        public void BeginSession()
        {
        }

        /// <summary>Stores obj's graph after what the session stored before.</summary>
        public void Serialize(object obj)
        {
            if (m_writer == null)
            {
                m_writer = new BinaryWriter(m_stream, Encoding.UTF8, true);
            }
            Write(m_writer, obj);
            m_writer.Flush();
        }

        /// <summary>Restores the next stored object.</summary>
        public object Deserialize()
        {
            if (m_reader == null)
            {
                m_reader = new BinaryReader(m_stream, Encoding.UTF8, true);
            }
            return Read(m_reader);
        }

        /// <summary>Runs the fix-up hooks of what was restored and closes the session.</summary>
        public void EndSession()
        {
            for (int i = 0; i < m_fixups.Count; i++)
            {
                RunFixups(m_fixups[i].Key, m_fixups[i].Value, true);
            }
            m_fixups.Clear();
            if (m_writer != null)
            {
                m_writer.Flush();
            }
        }
    }
}
