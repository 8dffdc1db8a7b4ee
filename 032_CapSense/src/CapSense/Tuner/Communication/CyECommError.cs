namespace CapSense.Tuner.Communication
{
    /// <summary>
    /// Non-negative codes follow the device's error numbering; UNKNOWN is -1 and NO_RESPONSE is
    /// 201, outside that range.
    /// </summary>
    public enum CyECommError
    {
        /// <summary>
        ///   Successfully completed.
        /// </summary>
        SUCCESS = 0,

        /// <summary>
        ///   Unable to configure the I2C hardware on the device.
        /// </summary>
        ERR_CONFIGURE = 1,

        /// <summary>
        ///   Unable to configure the I2C hardware.
        ///   Communication channel could not be opened.
        ///   The I2C hardware could not be initialized.
        /// </summary>
        ERR_CONNECT = 2,

        /// <summary>
        ///   Unable to disconnect from the device.
        /// </summary>
        ERR_DISCONNECT = 3,

        /// <summary>
        ///   Device is not configured.
        /// </summary>
        ERR_NOT_CONFIGURED = 4,

        /// <summary>
        ///   Device is not connected.
        /// </summary>
        ERR_NOT_CONNECTED = 5,

        /// <summary>
        ///   Error while performing read operation.
        /// </summary>
        ERR_READ_DATA = 6,

        /// <summary>
        ///   Error while performing write operation.
        /// </summary>
        ERR_WRITE_DATA = 7,

        /// <summary>
        ///    Device did not acknowledge I2C transfer.
        /// </summary>
        ERR_FAILED_ACK = 8,

        /// <summary>
        ///   Serial port was not found.
        /// </summary>
        ERR_PORT_NOT_FOUND = 9,

        /// <summary>
        /// Packet protocol error.
        /// </summary>
        ERR_PACKET_NOT_FOUND = 10,

        /// <summary>
        /// Unknown error.
        /// </summary>
        UNKNOWN = -1,

        /// <summary>
        ///   Device did not respond.
        /// </summary>
        NO_RESPONSE = 201,
    }
}
