/*
 * RAM with 32-bit rows, 64 rows by default, or 1024 rows when the second constructor gets true for
 * extended RAM.
 */
using System;

namespace DFB_v1_30.Asm
{
    public class CyControlRam : CyRam
    {
        private const int EXTENDED_LENGTH = 1024;
        public const int STD_LENGTH = 64;
        private const int STD_WIDTH = 32;

        public CyControlRam(String name) : base(name, STD_LENGTH, STD_WIDTH)
        {            
        }

        /// <summary>
        /// Passing false gives the same 64-row shape as the one-argument constructor.
        /// </summary>
        public CyControlRam(String name, Boolean extendedRam)
            : base(name, extendedRam ? EXTENDED_LENGTH : STD_LENGTH, STD_WIDTH)
        {
        }
    }
}
