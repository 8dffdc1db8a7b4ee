/*
 * Pairs an encoding name with its value, both kept as plain strings.
 */
using System.ComponentModel;

namespace LIN_v5_0
{
    public class CyNcfEncodingInfo
    {
        [Description("encodingname")]
        public string Name;

        [Description("encodingvalue")]
        public string Value;
    }
}
