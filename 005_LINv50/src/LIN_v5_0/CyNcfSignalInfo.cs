/*
 * Describes one signal in a frame: its name, nullable size and offset, initial value, encoding
 * name and a description text.
 */
using System.ComponentModel;

namespace LIN_v5_0
{
    public class CyNcfSignalInfo
    {
        [Description("signalname")]
        public string Name;

        [Description("size")]
        public int? Size; 

        [Description("init_value")]
        public CyNcfInitValueInfo InitValue;

        [Description("offset")]
        public int? Offset;

        [Description("encodingname")]
        public string EncodingName;

        [Description("description")]
        public string Description;
    }
}
