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
    }
}
