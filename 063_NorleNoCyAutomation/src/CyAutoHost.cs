// Written from 043's application: the output window's panes for automation (the host is 061's CyAutoHost).
namespace NorleNo.CyAutomation
{
    /// <summary>The output window's panes that automation can read, by name.</summary>
    public enum CyAutoFwkOutputDisplay
    {
        All,
        BUILD,
    }
}
