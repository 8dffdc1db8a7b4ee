/*
 * Turns the API's summary lines into a protocol kind and, for I2C, address, power, ADC voltage and
 * frequency. CyCommunication fills the details. Until that parsing happens, VoltageADC stays -1
 * and the other numbers stay 0.
 */
using System;
using System.Collections.Generic; 

namespace CapSense_P4_v3_0.Tuner.Communication
{
    public class CyProtocolInfo
    {
        #region constructors

        public CyProtocolInfo() 
        { }

        public CyProtocolInfo(CyEProtocol protocol) : this() 
        {
            Protocol = protocol;
        }
        #endregion

        #region properties

        public CyEProtocol Protocol
        {
            get;
            set;
        }

        public CyI2cProtocolInfo I2cProtocolInfo
        {
            get;
            set;
        }
        #endregion

        #region methods

        public enum CyEProtocol
        {
            None,
            I2C,
            UART,
        }

        /// <summary>
        /// Takes the value of the last line containing "PROTOCOL", with case-sensitive matching.
        /// Only the exact values "I2C" and "UART" are recognised. Anything else, or no such line,
        /// gives None. Example: "PROTOCOL = I2C" gives I2C.
        /// </summary>
        public static CyEProtocol GetProtocol(IEnumerable<string> summaryInfo)
        {
            string strValue = String.Empty;

            foreach (string item in summaryInfo)
            {
                if (item.Contains("PROTOCOL"))
                {
                    strValue = GetSummaryInfoItemValue(item);
                }
            }

            switch (strValue)
            {
                case "I2C":
                    return CyEProtocol.I2C;
                case "UART":
                    return CyEProtocol.UART;
                default:
                    return CyEProtocol.None;
            }
        }

        /// <summary>
        /// Returns the text after the first " = ". If the separator is absent, IndexOf gives -1 and
        /// the text from index 2 onward is returned.
        /// </summary>
        internal static string GetSummaryInfoItemValue(string item)
        {
            return item.Substring(item.IndexOf(" = ") + " = ".Length);
        }
        #endregion
    }

    public class CyI2cProtocolInfo
    {
        #region constructors
        
        public CyI2cProtocolInfo()
        {
            VoltageADC = -1;
        }
        #endregion
        
        #region properties
        
        public byte Address
        {
            get;
            internal set;
        }

        public int VoltageADC
        {
            get;
            internal set;
        }

        public double Power
        {
            get;
            internal set;
        }

        public double FrequencyKHz
        {
            get;
            internal set;
        }

        public CyProtocolInfo.CyEProtocol Protocol
        {
            get;
            internal set;
        }
        #endregion
    }
}
