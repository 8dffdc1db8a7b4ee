// Written from its caller (043's Feedback page): the components the system library singles out.
namespace NorleNo.Common.ProjMgmt.Library
{
    public static class CySystemComponents
    {
        /// <summary>The base names (CyCompName.BaseName) of the components the Feedback page asks about more often: those this suite ships.</summary>
        public static readonly string[] NPS_PREFERED_COMPS = { "BLE", "BLE_PDL", "CapSense_CSD_P4", "CapSense_P4", "DFB", "LIN", "SwitchedCapFilter" };
    }
}
