/*
 * Holds a bitrate as text: a type string, min and max strings and a list of bitrate strings, none
 * of which is parsed here.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v5_0
{
    public class CyNcfBitrateInfo
    {
        [Description("BITRATETYPE")]
        public string Type;
        
		[Description("Min")]
        public string MinValue;
        
		[Description("Max")]
        public string MaxValue;
        
		[Description("Bitrate")]
        public Collection<string> Birates;
    }
}
