/*
 * Restricts which block of a CS analog buffer may take its Vref from a VIDAC's Vout. The two ends
 * are found by port name and cell type, and IsValidPlacement accepts only two fixed block
 * pairings. Any other pairing fails, and DisplayDRCMessage reports it with both cell names.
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
    [Guid("4CC031BB-F37A-4a22-9DA8-3FFE337C11B9")]
    internal class CyCsAbufVdacConstraint : CyPkPairedPlacementConstraint
    {
        public CyCsAbufVdacConstraint(DralaLix design)
            : base(design, true)
        {}

        protected CyCsAbufVdacConstraint(CyArchiver ar)
            : base(ar)
        {}

        public override string Name
        {
            get { return "CSABUF-VDAC"; }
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
            return portName == design.CompDefCsAbufCell.Vref.Name && cell is CyPkCsAbufCell;
        }

        protected override bool IsMatchForCellTwo(string portName, CyPkCell cell)
        {
            var design = Chip.Design as CyPkDesignMapped;
            return portName == design.CompDefVidacCell.Vout.Name && cell is CyPkVidacCell;
        }

        /// <summary>
        /// Both locations must be FFB locations; a failed cast gives null and reading BlkId then
        /// throws. Only buffer block 0 with VIDAC block 2, or buffer block 1 with VIDAC block 3,
        /// passes. For example, buffer 1 with VIDAC 2 sets neither flag, so the method returns
        /// false.
        /// </summary>
        protected override bool IsValidPlacement(CyLocation cellOneLocation, CyLocation cellTwoLocation)
        {
            var sarLoc = cellOneLocation as CyPkFFBLocation;
            var vidacLoc = cellTwoLocation as CyPkFFBLocation;
            bool case1 = sarLoc.BlkId == 0 && vidacLoc.BlkId == 2;
            bool case2 = sarLoc.BlkId == 1 && vidacLoc.BlkId == 3;
            return case1 || case2;
        }

        #endregion
    }
}
