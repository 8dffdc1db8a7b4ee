using System;

namespace DFB_v1_30.Asm
{
    /// <summary>
    /// 64 rows of 32 bits, while MaxEntries reports 32 entries.
    /// </summary>
    public class CyCFSMRam : CyRam
    {
        public static int LENGTH = 64;
        static int WIDTH = 32;
        static int maxEntries = 32;

        /// <summary>
        /// Returns the maximum number of CFSM entries supported by the DFB.
        /// </summary>
        public static int MaxEntries
        {
            get { return maxEntries; }
        }

        public CyCFSMRam(String name)
            : base(name, LENGTH, WIDTH)
        {

        }
    }
}
