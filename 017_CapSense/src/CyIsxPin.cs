/*
 * Holds a port and pin pair, built from numbers or parsed from text such as "2.0", and orders pins
 * by port and then by pin.
 */
using System;

namespace CapSense
{
    /// <summary>
    /// Class validates and stores 1.5 pin names.
    /// </summary>
    public class CyIsxPin : IComparable
    {
        public CyIsxPin(int port, int pin)
        {
            Port = port;
            Pin = pin;
        }
        public CyIsxPin(string portDotPin)
        {
            var arr = portDotPin.Split(new char[] { '.' });
            if (arr.Length != 2)
                throw new Exception(@"Pin string must be formatted like: ""2.0""");
            int port = 0;
            int pin = 0;
            // A part that is not an integer leaves its property at 0, so "a.3" gives port 0, pin
            // 3.
            if(Int32.TryParse(arr[0],out port))
                Port = port;
            if(Int32.TryParse(arr[1],out pin))
                Pin = pin;
        }

        public Int32 Port { get; set; }
        public Int32 Pin { get; set; }

        public int CompareTo(object inObj)
        {
            var rhs = inObj as CyIsxPin;
            // Null or any object that is not a CyIsxPin sorts after this pin.
            if (rhs == null) return (-1);
            if (rhs.Port < this.Port) return 1;
            if (rhs.Port > this.Port) return -1;
            if (rhs.Pin < this.Pin) return 1;
            if (rhs.Pin > this.Pin) return -1;
            return 0;
        }
    }
}
