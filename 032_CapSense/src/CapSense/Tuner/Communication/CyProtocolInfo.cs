using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace CapSense.Tuner.Communication
{
    public class CyProtocolInfo
    {
        #region Enums

        public enum CyEProtocol
        {
            None,
            I2C,
            UART,
            SPI
        }

        #endregion

        #region Properties

        public CyEProtocol Protocol { get; set; }

        public CyI2cProtocolInfo I2cProtocolInfo { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Only Protocol is set here; I2cProtocolInfo stays null until something assigns it.
        /// </summary>
        public CyProtocolInfo(CyEProtocol protocol)
        {
            this.Protocol = protocol;
        }

        #endregion

        #region Getting properties from CustomSummary

        /// <summary>
        /// Gets the name of the protocol CapSense component is configured with.
        /// </summary>
        /// <param name="summaryInfo">Summary information that contains the field with protocol name</param>
        /// <returns>CyEProtocol value specifing protocol CapSense component is configured with</returns>
        public static CyProtocolInfo.CyEProtocol GetProtocol(IEnumerable<string> summaryInfo)
        {
            string protocolName = string.Empty;
            // This is a case-sensitive substring match on the whole line, and the last matching
            // line wins. A null sequence or a null line throws.
            foreach (string item in summaryInfo)
            {
                if (item.Contains("PROTOCOL"))
                {
                    protocolName = GetSummaryInfoItemValue(item);
                }
            }

            // The value must match exactly, case included. A missing or unknown value gives None.
            switch (protocolName)
            {
                case "I2C":
                    return CyProtocolInfo.CyEProtocol.I2C;
                case "UART":
                    return CyProtocolInfo.CyEProtocol.UART;
            }

            return CyProtocolInfo.CyEProtocol.None;
        }

        /// <summary>
        /// Gets the value of the field from <"key = value"> string defined in CustomSummary.
        /// </summary>
        /// <param name="item">string containing key-value pair (separated by <" = ">)</param>
        /// <returns>Value of specified field</returns>
        internal static string GetSummaryInfoItemValue(string item)
        {
            // Splits at the first " = " only, so "PROTOCOL = I2C" yields "I2C". Without that
            // spacing the whole line comes back, and GetProtocol then maps it to None.
            int i = item.IndexOf(" = ");
            if (i >= 0)
            {
                return item.Substring(i + " = ".Length);
            }

            return item;
        }
        #endregion

    }
}
