using System;

namespace CapSense.Tuner.Communication
{
    /// <summary>
    /// Setters are internal, so only this assembly fills these in. Until then Address, Power and
    /// FrequencyKHz are 0 and Protocol is None.
    /// </summary>
    public class CyI2cProtocolInfo
    {
        #region Enums

        /// <summary>
        /// Determines number of bits in each sub-address transmitted in a single write operation (if any)
        /// </summary>
        public enum CySubAddress
        {
            /// <summary>
            /// Number of sub-address is not know.
            /// </summary>
            None,

            /// <summary>
            /// Single byte of sub-address should be transmitted in a single write operation.
            /// </summary>
            EIGHT_BITS,

            /// <summary>
            /// Two bytes of sub-address should be transmitted in a single write operation.
            /// </summary>
            SIXTEEN_BITS,
        }
        #endregion

        #region Properties

        /// <summary>
        /// Sets address CapSense component is configured with.
        /// </summary>
        public byte Address { get; internal set; }

        /// <summary>
        /// Sets ADC value of VDD pin.
        /// </summary>
        public int VoltageADC { get; internal set; }

        /// <summary>
        /// Sets power in Watts.
        /// </summary>
        public double Power { get; internal set; }

        /// <summary>
        /// Sets the frequency (in kHz) for I2C protocol (100 or 400 kHz).
        /// </summary>
        public double FrequencyKHz { get; internal set; }

        /// <summary>
        /// Identifies protocol for the current component instance.
        /// </summary>
        public CyProtocolInfo.CyEProtocol Protocol { get; internal set; }

        #endregion

        #region Constructors

        public CyI2cProtocolInfo()
        {
            // -1 tells "not yet assigned" apart from a reading of 0.
            this.VoltageADC = -1;
        }

        #endregion
    }
}
