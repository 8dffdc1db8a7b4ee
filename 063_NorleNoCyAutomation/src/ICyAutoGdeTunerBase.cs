// Written from its callers (032's tuners): what the IDE's automation asks of a running tuner.
namespace NorleNo.CyAutomation
{
    /// <summary>
    /// A tuner under automation: values read and written by colon-delimited command lines, and closing.
    /// </summary>
    public interface ICyAutoGdeTunerBase
    {
        CyAutoErr GetValue(string cmdLine, out string value);
        CyAutoErr SetValue(string cmdLine, string value);
        CyAutoErr Close();
    }
}
