/*
 * Status bit for the interrupt status register. It adds a mask flag to the base bit's expression
 * and sticky settings. The flag is fixed at construction, either passed in directly or copied from
 * a source bit when the bit is re-hosted.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    [Guid ("b5e6033c-e2e8-4fc2-beec-5aa579642e31")]
    [CyTypeMapper]
    [CySerializable (Version = 1)]
    public class CalroLiaStatusIntBit : CalroLiaStatusBit
    {
        readonly bool m_isMasked;

        protected CalroLiaStatusIntBit (CyArchiver ar)
            : base (ar)
        {
        }

        public CalroLiaStatusIntBit (ICyDocLocCreator host, string expr, bool isSticky, bool isMasked)
            : base (host, expr, isSticky)
        {
            m_isMasked = isMasked;
        }

        /// <summary>
        /// Copy constructor for re-hosting: the copy keeps the source bit's mask flag, while the
        /// base attaches the copy to newHost.
        /// </summary>
        public CalroLiaStatusIntBit (CalroLiaStatusIntBit src, ICyDocLocCreator newHost)
            : base (src, newHost)
        {
            m_isMasked = src.m_isMasked;
        }

        public bool IsMasked
        {
            get { return m_isMasked; }
        }
    }
}
