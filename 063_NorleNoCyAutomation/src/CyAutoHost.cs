// Written from 043's application and 022's callers: the IDE side of automation.
namespace NorleNo.CyAutomation
{
    /// <summary>The output window's panes that automation can read, by name.</summary>
    public enum CyAutoFwkOutputDisplay
    {
        All,
        BUILD,
    }

    /// <summary>Hosts the automation of the IDE; active while an automation client drives it.</summary>
    public class CyAutoHost
    {
        public bool AutomationActive { get; set; }

        /// <summary>The automation error of a result: Ok for an Ok one, else its code, exception and message.</summary>
        public static CyAutoErr CreateAutoErr(NorleNo.Common.Base.CyErr err)
        {
            return err == null || err.IsOk ? CyAutoErr.Ok : new CyAutoErr(err.ErrorId, err.HasWrappedException, err.WrappedException, err.Message ?? string.Empty);
        }
    }
}
