/*
 * Binds a SAR's ExtPin port to the IO cell wired to it, and accepts only the IO the chip fixes for
 * that SAR's block. The ends are picked by port name and cell type. IsValidPlacement asks the chip
 * for the SAR's fixed IO and compares locations, and DisplayDRCMessage reports a failure by both
 * cell names.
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
    [Guid("4E03A9F1-26C7-40fd-B51E-61D76414F33C")]
    internal class CySarExtVRefConstraint : CyPkPairedPlacementConstraint
    {
        public CySarExtVRefConstraint(DralaLix design)
            : base(design, true)
        {}

        protected CySarExtVRefConstraint(CyArchiver ar)
            : base(ar)
        {}

        public override string Name
        {
            get { return "SAR-ExtVref"; }
        }
        public override void DisplayDRCMessage()
        {
            CyApp app = CyApp.GetCurrentApp();
            apr.PairedPlacementSARExtVrefFailure(CyFitter.DsFitMsgMgr, app.ExecutableName, CellOne.Name, CellTwo.Name);
        }

        #region Implementation

        protected override bool IsMatchForCellOne(string portName, CyPkCell cell)
        {
            var design = Chip.Design as CyPkDesignMapped;
            return portName == design.CompDefSarCell.ExtPin.Name && cell is CyPkSarCell;
        }

        protected override bool IsMatchForCellTwo(string portName, CyPkCell cell)
        {
            var design = Chip.Design as CyPkDesignMapped;
            return portName == design.CompDefIOCell.AnalogTerminal.Name && cell is CyPkIOCell;
        }

        /// <summary>
        /// The SAR location must be an FFB location, because its BlkId is read directly. When
        /// GetFixedIosForSAR reports IsOk as false, the &amp;&amp; stops before Value is read and
        /// the placement counts as invalid.
        /// </summary>
        protected override bool IsValidPlacement(CyLocation cellOneLocation, CyLocation cellTwoLocation)
        {
            var sarLoc = cellOneLocation as CyPkFFBLocation;
            var ioLoc = cellTwoLocation as CyPkIOBoxLocation;		
			var sarIoResult = Chip.GetFixedIosForSAR(sarLoc.BlkId);		
			return sarIoResult.IsOk && sarIoResult.Value.Equals(ioLoc);
        }

        #endregion
    }
}
