/*
 * Checks that no component in the manager sits in a disabled carrier, reporting an internal error
 * and returning false at the first one found, or true if there are none.
 */
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Placer {
    ///<summary>
    ///Utility class for the placer.
    ///</summary>
    internal class CyP3PlaceUtils
    {
        static public bool CheckCellConsistency(CyCompMgr mgr)
        {
            foreach (CyComp comp in mgr)
            {
                // Components with no carrier are not yet placed, so only placed ones are checked.
                if (comp.Carrier != null && comp.Carrier.IsDisabled)
                {
                   CyApp app = CyApp.GetCurrentApp();
                   plm.InternalError(CyFitter.DsFitMsgMgr, app.ExecutableName, "Cell placed into an invalid box.");
                   return false;
                }
            }
            return true;
        }
    }
}
