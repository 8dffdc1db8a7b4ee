/*
 * Steers a low-power comparator cell toward the fixed IO pins wired to its inputs. For Vplus and
 * then Vminus, it tries each fixed iocell on that port in turn through FixToPreferredIO as a soft
 * fix, and stops at the first that succeeds. Constrain returns Ok on every path, so a port no pin
 * can fix is simply left unconstrained.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    class CyP4PlcLpCompConstraint : CyPkPlcConstraint
    {
        public CyP4PlcLpCompConstraint(CyPkAnalogMgr mgr, CyPkAnalogPlacer placer)
            : base(mgr, placer)
        {
        }

        #region Methods

        public override IEnumerable<string> ApplicableCompDefs
        {
            get { yield return "p4lpcompcell"; }
        }

        public override CyErr Constrain(CyPkPlcCell cell)
        {
            CyP4LPCompCell comp = cell.InnerCell as CyP4LPCompCell;

            // specify cell types that are constrained
            List<string> fixedCellDefKeys = new List<string> { "iocell" };

            // Build up the list of connections
            Dictionary<CyPortDef, List<CyPkCell>> allConnList = GetConnectedFixedCells(cell.InnerCell, fixedCellDefKeys);

            CyPortDef[] ports = new CyPortDef[] { comp.MyCompDef.Vplus, comp.MyCompDef.Vminus };
            foreach (CyPortDef pd in ports)
            {
                // Ports with no fixed IO connection have no dictionary entry and are skipped.
                if (allConnList.TryGetValue(pd, out List<CyPkCell> allFixedConns))
                {
                    foreach (CyPkCell fixedCell in allFixedConns)
                    {
                        // fix the preferred IO location to the fixed IO
                        bool fixed_it = FixToPreferredIO(
                            comp.GetPort(pd),
                            (CyPkIOCell)fixedCell,
                            false /* hardfix */, 
                            0);
                        if ( fixed_it )
                        {
                            // This leaves only the inner loop, so Vminus is still tried after
                            // Vplus has been fixed.
                            break;
                        }
                    }
                }
            }
            return CyErr.Ok;
        }
        #endregion
    }
}
