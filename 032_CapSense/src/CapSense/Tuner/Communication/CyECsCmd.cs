namespace CapSense.Tuner.Communication
{
    /// <summary>
    /// The commands the tuner writes to the component's tuner command register (written from
    /// CyCommunication's calls; the codes the register map names keep their values there).
    /// </summary>
    public enum CyECsCmd : uint
    {
        CY_CAPSENSE_TUNER_CMD_NONE = 0,
        /// <summary>The firmware suspends scanning and waits for the tuner.</summary>
        CY_CAPSENSE_TUNER_CMD_SCAN_V = 1,
        CY_CAPSENSE_TUNER_CMD_RESUME = 2,
        CY_CAPSENSE_TUNER_CMD_RESTART = 3,
        CY_CAPSENSE_TUNER_CMD_SNR_INITIALIZE = 4,
        CY_CAPSENSE_TUNER_CMD_SYNC_PING = 5,
        CY_CAPSENSE_TUNER_CMD_ONE_SCAN = 6,
        /// <summary>The last write of an apply to device: the firmware takes the new parameters.</summary>
        CY_CAPSENSE_TUNER_CMD_LAST_WRITE = 7,
        CY_CAPSENSE_TUNER_CMD_SNR_SCAN_V = 8,
        CY_CAPSENSE_TUNER_CMD_SNR_SAVE_NEWEST_TOUCH = 9,
        /// <summary>The tuner takes the device as its client (sync mode).</summary>
        CY_CAPSENSE_TUNER_CMD_CLIENT = 10,
        CY_CAPSENSE_TUNER_CMD_CLIENT_RELEASE = 11,
    }

    /// <summary>The command-complete register: the firmware sets SUCCESS when a command is done.</summary>
    public enum CyECsComplete : uint
    {
        NOT_COMPLETE = 0,
        SUCCESS = 1,
    }
}
