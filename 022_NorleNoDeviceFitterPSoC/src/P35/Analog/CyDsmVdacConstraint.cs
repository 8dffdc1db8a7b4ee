/*
 * Requires that a delta-sigma modulator whose Qtz_Ref input is driven by a VIDAC's Vout uses block
 * 0 on both sides. The ends are chosen by port name and cell type, and a failed placement is
 * reported through DisplayDRCMessage with both cell names.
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
    [Guid("5A84CB38-48AA-B810-9341-FF1938A83EC9")]
    internal class CyDsmVdacConstraint : CyPkPairedPlacementConstraint
    {
        public CyDsmVdacConstraint(DralaLix design)
            : base(design, true)
        {}

        protected CyDsmVdacConstraint(CyArchiver ar)
            : base(ar)
        {}

        public override string Name
        {
            get { return "DSM-VDAC"; }
        }
        public override void DisplayDRCMessage()
        {
            CyApp app = CyApp.GetCurrentApp();
            apr.PairedPlacementDSMVDACFailure(CyFitter.DsFitMsgMgr, app.ExecutableName, CellOne.Name, CellTwo.Name);
        }

        #region Implementation

        protected override bool IsMatchForCellOne(string portName, CyPkCell cell)
        {
            var design = Chip.Design as CyPkDesignMapped;
            return portName == design.CompDefDsModCell.Qtz_Ref.Name && cell is CyPkDsModCell;
        }

        protected override bool IsMatchForCellTwo(string portName, CyPkCell cell)
        {
            var design = Chip.Design as CyPkDesignMapped;
            return portName == design.CompDefVidacCell.Vout.Name && cell is CyPkVidacCell;
        }

        /// <summary>
        /// Both locations must be FFB locations; a failed cast gives null and reading BlkId then
        /// throws. Only modulator block 0 with VIDAC block 0 passes. Modulator 0 with VIDAC 1, or
        /// modulator 1 with any VIDAC, returns false.
        /// </summary>
        protected override bool IsValidPlacement(CyLocation cellOneLocation, CyLocation cellTwoLocation)
        {
            var dsmLoc = cellOneLocation as CyPkFFBLocation;
            var vidacLoc = cellTwoLocation as CyPkFFBLocation;
            return dsmLoc.BlkId == 0 && vidacLoc.BlkId == 0;
        }

        #endregion
    }
}
