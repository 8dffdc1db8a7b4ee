/*
 * Holds a device pin as a port and pin number pair, built from integers or from a "port.pin"
 * string, and orders pins by port first, then pin.
 */
using System;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using System.Xml.XPath;
using System.Windows.Forms;

namespace CapSense
{
    public class CyIsxPin : IComparable
    {
        public CyIsxPin(int port, int pin)
        {
            Port = port;
            Pin = pin;
        }

        /// <summary>
        /// Needs exactly one dot, otherwise it throws; a part that fails integer parsing leaves its
        /// property at 0, so "2.x" yields port 2, pin 0.
        /// </summary>
        public CyIsxPin(string portDotPin)
        {
            string[] split = portDotPin.Split(new char[] { '.' });

            if (split.Length != 2)
                throw new Exception("Pin string must be formatted like: \"2.0\"");

            int tryPort = 0;
            int tryPin = 0;

            if(Int32.TryParse(split[0], out tryPort))
                Port = tryPort;

            if (Int32.TryParse(split[1], out tryPin))
                Pin = tryPin;
        }

        public int Port { get; set; }
        public int Pin { get; set; }

        /// <summary>
        /// A null argument or a non-CyIsxPin sorts this pin first; for example, 2.3 compared with
        /// 3.0 returns -1, and 3.1 compared with 3.0 returns 1.
        /// </summary>
        public int CompareTo(object inObj)
        {
            CyIsxPin inPin = inObj as CyIsxPin;

            if (inPin == null)
                return -1;

            if (inPin.Port < Port)
                return 1;

            if (inPin.Port > Port)
                return -1;

            if (inPin.Pin < Pin)
                return 1;

            if (inPin.Pin > Pin)
                return -1;

            return 0;
        }
    }
}
