/*
 * Fixed-size RAM of 16 rows, each 14 bits wide, passed to CyRam.
 */
using System;

namespace DFB_v1_30.Asm
{
    public class CyAcuRam : CyRam
    {
        public static int LENGTH = 16;
        static int WIDTH = 14;
        public CyAcuRam(String name)
            : base(name, LENGTH, WIDTH)
        {
        }
    }
}
