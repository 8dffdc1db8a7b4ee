/*
 * Lists the command kinds; CyCommandManager keys commands by these values, so adding a second
 * command of one kind replaces the first.
 */
namespace CapSense_P4_v3_0.Tuner.CmdController
{
#pragma warning restore 1591

    /// <summary>
    /// An enumeration of the command types
    /// </summary>
    public enum CyECommandType
    {
#pragma warning disable 1591
        /// <summary>
        /// Values count up from zero in declared order.
        /// </summary>
        Connect,
        Disconnect,
        Start,
        Stop,
        Exit,
        Help,
        Options,
        ApplyToDevice,
        ApplyToProject,
        ProtocolConfiguration,
        SaveGraph,
        About
    }
}
#pragma warning restore 1591
