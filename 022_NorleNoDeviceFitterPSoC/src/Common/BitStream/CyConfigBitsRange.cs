namespace NorleNo.Device.FitterPSoC.Common.BitStream
{
    /// <summary>
    /// This class keeps track of specific address ranges that are being flipped on/off in the flash
    /// overlay.  When a config byte set has it's bits flipped, this class will keep track of which nibbles
    /// are affected.  When the config bits are updated and we need to know which nibbles need to be updated,
    /// we just query the overlay using this class.
    /// </summary>
    internal class CyConfigBitsRange
    {
        #region Properties

        /// <summary>
        /// Address of the flash that is affected.
        /// All bits are affected at this address.
        /// </summary>
        public uint Address { get; set; }

        /// <summary>
        /// Hex representation of the address
        /// </summary>
        public string AddressString { get; set; }

        /// <summary>
        /// Number of bits that were flipped
        /// </summary>
        public uint Length { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Class constructor
        /// Initializes the class to the specified address and length.  See the Address and Length property documentation
        /// for more information.
        /// </summary>
        public CyConfigBitsRange(uint address, string addrStr, uint length)
        {
            // The constructor only stores its arguments; nothing checks that addrStr matches
            // address or that length is non-zero.
            AddressString = addrStr;
            Address = address;
            // Length counts flipped bits, not bytes or nibbles, so a byte range of 2 would be
            // stored as 16.
            Length = length;
        }

        #endregion
    }
}
