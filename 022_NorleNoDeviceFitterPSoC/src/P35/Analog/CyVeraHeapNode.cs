/*
 * Fibonacci heap entry carrying a CyColorNode and made cacheable. RecycleClean empties it through
 * the base Clear, and RecycleNext is the free-list link.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    internal class CyVeraHeapNode : CyFibHeapNode<CyColorNode>, ICyCacheable<CyVeraHeapNode>
    {
        #region ICyCacheable Members

        public void RecycleClean(CyVeraCache cache)
        {
            Clear();
        }

        CyVeraHeapNode m_next = null;
        public CyVeraHeapNode RecycleNext 
        {
            get { return m_next; }
            set { m_next = value; }
        }
        #endregion
    }
}
