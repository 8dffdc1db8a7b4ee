/*
 * Lists the kinds of command, from loading and saving a configuration to connecting, starting and
 * logging.
 */
namespace CapSense.Tuner.CmdController
{
    public enum CyECommandType
    {
        LoadConfig,
        SaveConfig,
        ApplyToDevice,
        ApplyToProject,
        SaveGraph,
        Exit,
        Connect,
        Disconnect,
        Start,
        Stop,
        ProtocolConfiguration,
        Help,
        About,
        Options,
        Logging,
    }
}
