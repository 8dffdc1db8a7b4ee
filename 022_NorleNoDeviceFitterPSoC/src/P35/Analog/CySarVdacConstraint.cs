/*
 * Limits a SAR whose Vref comes from a VIDAC's Vout to the VIDAC in the same numbered block. The
 * ends are found by port name and cell type, IsValidPlacement checks block ids, and
 * DisplayDRCMessage reports a failure by both cell names.
 */
#region

using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Analog;

#endregion

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("9638EA50-8397-4409-94DA-AAC266B7B67F")]
    internal class CySarVdacConstraint : CyPkPairedPlacementConstraint
    {
        public CySarVdacConstraint(DralaLix design)
            : base(design, true)
        {
        }

        protected CySarVdacConstraint(CyArchiver ar)
            : base(ar)
        {
        }

        public override string Name
        {
            get { return "SAR-VDAC"; }
        }
        public override void DisplayDRCMessage()
        {
            CyApp app = CyApp.GetCurrentApp();
            apr.PairedPlacementSARVDACFailure(CyFitter.DsFitMsgMgr, app.ExecutableName, CellOne.Name, CellTwo.Name);
        }

        #region Implementation

        protected override bool IsMatchForCellOne(string portName, CyPkCell cell)
        {
            var design = Chip.Design as CyPkDesignMapped;
            return portName == design.CompDefSarCell.Vref.Name && cell is CyPkSarCell;
        }

        protected override bool IsMatchForCellTwo(string portName, CyPkCell cell)
        {
            var design = Chip.Design as CyPkDesignMapped;
            return portName == design.CompDefVidacCell.Vout.Name && cell is CyPkVidacCell;
        }

        /// <summary>
        /// Both locations must be FFB locations; a failed cast gives null and reading BlkId then
        /// throws. Blocks 0 and 1 pass only when they are equal: SAR 1 with VIDAC 1 returns true
        /// and SAR 1 with VIDAC 0 returns false. Any block id above 1 fails, even when the two ids
        /// match.
        /// </summary>
        protected override bool IsValidPlacement(CyLocation cellOneLocation, CyLocation cellTwoLocation)
        {
            var sarLoc = cellOneLocation as CyPkFFBLocation;
            var vidacLoc = cellTwoLocation as CyPkFFBLocation;
            bool case1 = sarLoc.BlkId == 0 && vidacLoc.BlkId == 0;
            bool case2 = sarLoc.BlkId == 1 && vidacLoc.BlkId == 1;
            return case1 || case2;
        }

        #endregion
    }
}
