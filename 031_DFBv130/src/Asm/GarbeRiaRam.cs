/*
 * Fixed-size RAM of 128 rows, each 24 bits wide, passed to CyRam.
 */
using System;

namespace DFB_v1_30.Asm
{
    public class GarbeRiaRam : CyRam
    {
        public static int LENGTH = 128;
        public static int WIDTH = 24;

        public GarbeRiaRam(String name)
            : base(name, LENGTH, WIDTH)
        {

        }

    }
}
