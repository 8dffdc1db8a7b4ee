// Written from its callers (043's Feedback page, 008's UDB items): the components the system library singles out.
namespace NorleNo.Common.ProjMgmt.Library
{
    public static class CySystemComponents
    {
        /// <summary>The base names (CyCompName.BaseName) of the components the Feedback page asks about more often: those this suite ships.</summary>
        public static readonly string[] NPS_PREFERED_COMPS = { "BLE", "BLE_PDL", "CapSense_CSD_P4", "CapSense_P4", "DFB", "LIN", "SwitchedCapFilter" };

        /// <summary>The system components a UDB document places.</summary>
        public enum Set
        {
            Count7,
            ControlReg,
            StatusReg,
        }

        /// <summary>The component type of the system component's latest version: its name, the library holding no other.</summary>
        public static string GetMaxComponentVersion(Set component)
        {
            return component.ToString();
        }
    }
}
