/*
 * Enumerates the nets held by a CyVeraNetMgr, filtered by a bit mask chosen at construction. The
 * enumerator reads the manager's collections lazily, afresh on each iteration, and yields them in
 * a fixed order: signal nets first, then the eye and nose of each mux, then super nets.
 */
using System.Collections.Generic;
using System.Collections;

#pragma warning disable 1591

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    //************************************************************************

    class CyVeraNetMgrItor : IEnumerable<CyVeraNet>
    {
        /// <summary>
        /// Single-bit flags that can be OR-ed together; the combinations below are MUXGUTS 0x6,
        /// STATIC 0x9, MOST 0xE and ALL 0xF.
        /// </summary>
        public const int SIGNAL = 0x0001;
        public const int MUXEYE = 0x0002;
        public const int MUXNOSE = 0x0004;
        public const int SUPER = 0x0008;
        public const int MUXGUTS = (MUXEYE | MUXNOSE);
        public const int STATIC = (SIGNAL | SUPER);
        public const int MOST = (MUXGUTS | SUPER);
        public const int ALL = (SIGNAL | MUXGUTS | SUPER);

        /// <summary>The modes under the names the net manager gives them.</summary>
        public static class Type
        {
            public const int SIGNAL = CyVeraNetMgrItor.SIGNAL, MUXGUTS = CyVeraNetMgrItor.MUXGUTS, STATIC = CyVeraNetMgrItor.STATIC,
                MOST = CyVeraNetMgrItor.MOST, ALL = CyVeraNetMgrItor.ALL;
        }

        private CyVeraNetMgr m_netmgr;
        /// <summary>
        /// Bits other than the four flags are ignored, and a mode of 0 yields no nets.
        /// </summary>
        private int m_mode;

        //---------------------------------------------

        public CyVeraNetMgrItor(CyVeraNetMgr netmgr, int mode)
        {
            m_netmgr = netmgr;
            m_mode = mode;
        }

        //---------------------------------------------

        public IEnumerator<CyVeraNet> GetEnumerator()
        {
            // Just signals
            if ((m_mode & SIGNAL) != 0)
            {
                foreach (CyVeraNet net in m_netmgr.m_signalNetMap.Values)
                    yield return net;
            }

            // Mux Nets
            if ((m_mode & MUXGUTS) != 0)
            {
                // This block is entered if either mux bit is set. With MUXEYE alone each mux gives
                // only its eye, while MUXGUTS gives eye then nose for each mux in turn, not all
                // eyes first.
                foreach (CyVeraMux mux in m_netmgr.Muxes)
                {
                    if ((m_mode & MUXEYE) != 0)
                        yield return mux.Eye;
                    
                    if ((m_mode & MUXNOSE)!= 0)
                        yield return mux.Nose;
                }
            }

            if ((m_mode & SUPER) != 0)
            {
                foreach (CyVeraSuperNet super in m_netmgr.SuperNets)
                    yield return super;
            }
        }

        //---------------------------------------------

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Forwards to the generic enumerator, so a non-generic foreach sees the same filtered
            // sequence.
            return GetEnumerator();
        }
    }

    //************************************************************************
}
