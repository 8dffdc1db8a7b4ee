/*
 * Pairs a pin with a comment string. The one-argument constructor uses the pin's name as the
 * comment.
 */
using System.Diagnostics;
namespace CapSense_P4_v3_0
{
    [DebuggerDisplay("Name={Pin.Name}")]
    public class CyIo
    {
        public readonly CyPin Pin;

        public readonly string Comment;

        public CyIo(CyPin pin)
        {
            Pin = pin;
            Comment = pin.Name;
        }

        public CyIo(CyPin pin, string comment)
        {
            Pin = pin;
            Comment = comment;
        }
    }
}
