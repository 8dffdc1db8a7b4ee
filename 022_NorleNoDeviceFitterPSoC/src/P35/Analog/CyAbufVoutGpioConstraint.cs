/*
 * Ties an analog buffer's Vout port to the analog terminal of an IO cell, and accepts the pair
 * only when the IO sits on the one port and pin the chip fixes for that buffer's block.
 * IsMatchForCellOne and IsMatchForCellTwo pick the two ends by port name and cell type,
 * IsValidPlacement compares the two locations, and DisplayDRCMessage reports a failed pair by both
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
    [Guid("47AB3E12-9BB1-D19E-0998-C6B28AE285E1")]
    internal class CyAbufVoutGpioConstraint : CyPkPairedPlacementConstraint
    {
        public CyAbufVoutGpioConstraint(DralaLix design)
            : base(design, true)
        {}

        /// <summary>
        /// Builds the constraint from a CyArchiver instead of a design, in line with the
        /// serializable attributes on the class.
        /// </summary>
        protected CyAbufVoutGpioConstraint(CyArchiver ar)
            : base(ar)
        {}

        public override string Name
        {
            get { return "OPAMP-GPIO"; }
        }
        public override void DisplayDRCMessage()
        {
            CyApp app = CyApp.GetCurrentApp();
            apr.PairedPlacementMovableOpampGPIOFailure(CyFitter.DsFitMsgMgr, app.ExecutableName, CellOne.Name, CellTwo.Name);
        }

        #region Implementation

        protected override bool IsMatchForCellOne(string portName, CyPkCell cell)
        {
            var design = Chip.Design as CyPkDesignMapped;
            return portName == design.CompDefAbufCell.Vout.Name && cell is CyPkAbufCell;
        }

        protected override bool IsMatchForCellTwo(string portName, CyPkCell cell)
        {
            var design = Chip.Design as CyPkDesignMapped;
            return portName == design.CompDefIOCell.AnalogTerminal.Name && cell is CyPkIOCell;
        }

        /// <summary>
        /// cellOneLocation must be an FFB location, because its BlkId is read directly after the
        /// cast. The buffer's block id selects the fixed port and pin, and the check passes only
        /// when that pin's location equals the IO's location.
        /// </summary>
        protected override bool IsValidPlacement(CyLocation cellOneLocation, CyLocation cellTwoLocation)
        {
            var abufLoc = cellOneLocation as CyPkFFBLocation;
            var ioLoc = cellTwoLocation as CyPkIOBoxLocation;
            int port, pin;
            Chip.GetFixedIoForAbufVout(abufLoc.BlkId, out port, out pin);
            var voutLoc = Chip.GetPortAt(port).GetIo(pin).Location;
            return voutLoc.Equals(ioLoc);
        }

        #endregion
    }
}
