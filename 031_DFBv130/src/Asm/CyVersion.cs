/*
 * Holds a version as three public strings that GetVersion joins with dots, for example 2.4.33.
 */
using System;

namespace DFB_v1_30.Asm
{
	public class CyVersion
    {
        public static String Major = "2";
        public static String Minor = "4";
        public static String Build = "33";
		
		public static String GetVersion()
        {
			return Major + "." + Minor + "." + Build;
		}
	}
}
