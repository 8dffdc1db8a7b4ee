/*
 * A reusable list of graph components that starts with room for seven items. A cache can chain
 * idle instances through RecycleNext, and RecycleClean empties the list before it is reused.
 */
using System.Collections.Generic;


namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    internal class CyVeraPath : List<NorleNo.Common.Base.CyGraphComponent>, ICyCacheable<CyVeraPath>
    {
        const int INIT_SIZE = 7;
        CyVeraPath m_next;
        public CyVeraPath()
            : base(INIT_SIZE)
        {
        }
        public void RecycleClean(CyVeraCache cache)
        {
            Clear();
        }
        public CyVeraPath RecycleNext
        {
            get { return(m_next); }
            set { m_next = value; }
        }
        public List<NorleNo.Common.Base.CyGraphComponent> Items
        {
            get { return(this); }
        }
    } // class CyVeraPath
} // namespace NorleNo.Device.FitterPSoC.P35.Analog
