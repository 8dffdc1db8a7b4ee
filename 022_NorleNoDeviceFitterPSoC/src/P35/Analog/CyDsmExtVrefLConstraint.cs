/*
 * Pins a delta-sigma modulator's Ext_Pin_1 net to one chip-fixed IO: the IO cell at the other end
 * must sit where GetFixedIoForDsmExvref with index 0 points. Matching uses port names and cell
 * types. The placement check looks only at the IO's location, because the fixed pin does not
 * depend on the modulator's own block.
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
    [Guid("CB498B1B-2F6C-405F-B1A5-D514F9EE36F3")]
    internal class CyDsmExtVrefLConstraint : CyPkPairedPlacementConstraint
    {
        public CyDsmExtVrefLConstraint(DralaLix design)
            : base(design, true)
        {}

        protected CyDsmExtVrefLConstraint(CyArchiver ar)
            : base(ar)
        {}

        public override string Name
        {
            get { return "DSM-ExtVrefL"; }
        }
        /// <summary>
        /// Looks up the cell carried at the index 0 fixed pin and passes its name to the message
        /// along with both paired cell names.
        /// </summary>
        public override void DisplayDRCMessage()
        {
            int port, pin;
            Chip.GetFixedIoForDsmExvref(0, out port, out pin);
            CyApp app = CyApp.GetCurrentApp();
            var dsm = Chip.GetPortAt(port).GetIo(pin).CarriedAsCell;
            apr.PairedPlacementDSMExtVrefLFailure(CyFitter.DsFitMsgMgr, app.ExecutableName, CellOne.Name, CellTwo.Name, dsm.Name);
        }

        #region Implementation

        protected override bool IsMatchForCellOne(string portName, CyPkCell cell)
        {
            var design = Chip.Design as CyPkDesignMapped;
            return portName == design.CompDefDsModCell.Ext_Pin_1.Name && cell is CyPkDsModCell;
        }

        protected override bool IsMatchForCellTwo(string portName, CyPkCell cell)
        {
            var design = Chip.Design as CyPkDesignMapped;
            return portName == design.CompDefIOCell.AnalogTerminal.Name && cell is CyPkIOCell;
        }

        /// <summary>
        /// cellOneLocation is never read. The check passes only when the IO location equals the
        /// location of the index 0 fixed pin.
        /// </summary>
        protected override bool IsValidPlacement(CyLocation cellOneLocation, CyLocation cellTwoLocation)
        {
            var ioLoc = cellTwoLocation as CyPkIOBoxLocation;
            int port, pin;
            Chip.GetFixedIoForDsmExvref(0, out port, out pin);
            var vrefLoc = Chip.GetPortAt(port).GetIo(pin).Location;
            return vrefLoc.Equals(ioLoc);
        }

        #endregion
    }
}
