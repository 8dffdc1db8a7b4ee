/*
 * Pins a delta-sigma modulator's Ext_Pin_2 net to one chip-fixed IO: the IO cell at the other end
 * must sit where GetFixedIoForDsmExvref with index 1 points. Matching uses port names and cell
 * types. The placement check looks only at the IO's location, because the fixed pin is the same
 * whatever block the modulator uses.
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
    [Guid("E874235A-5642-449A-92B8-9E1640F3A964")]
    internal class CyDsmExtVrefRConstraint : CyPkPairedPlacementConstraint
    {
        public CyDsmExtVrefRConstraint(DralaLix design)
            : base(design, true)
        {}

        protected CyDsmExtVrefRConstraint(CyArchiver ar)
            : base(ar)
        {}

        public override string Name
        {
            get { return "DSM-ExtVrefR"; }
        }
        /// <summary>
        /// Looks up the cell carried at the index 1 fixed pin and passes its name to the message
        /// together with both paired cell names.
        /// </summary>
        public override void DisplayDRCMessage()
        {
            int port, pin;
            Chip.GetFixedIoForDsmExvref(1, out port, out pin);
            CyApp app = CyApp.GetCurrentApp();
            var dsm = Chip.GetPortAt(port).GetIo(pin).CarriedAsCell;
            apr.PairedPlacementDSMExtVrefRFailure(CyFitter.DsFitMsgMgr, app.ExecutableName, CellOne.Name, CellTwo.Name, dsm.Name);
        }

        #region Implementation

        protected override bool IsMatchForCellOne(string portName, CyPkCell cell)
        {
            var design = Chip.Design as CyPkDesignMapped;
            return portName == design.CompDefDsModCell.Ext_Pin_2.Name && cell is CyPkDsModCell;
        }

        protected override bool IsMatchForCellTwo(string portName, CyPkCell cell)
        {
            var design = Chip.Design as CyPkDesignMapped;
            return portName == design.CompDefIOCell.AnalogTerminal.Name && cell is CyPkIOCell;
        }

        /// <summary>
        /// cellOneLocation is never read. The check passes only when the IO location equals the
        /// location of the index 1 fixed pin, the same pin the failure message looks up.
        /// </summary>
        protected override bool IsValidPlacement(CyLocation cellOneLocation, CyLocation cellTwoLocation)
        {
            var ioLoc = cellTwoLocation as CyPkIOBoxLocation;
            int port, pin;
            Chip.GetFixedIoForDsmExvref(1, out port, out pin);
            var vrefLoc = Chip.GetPortAt(port).GetIo(pin).Location;
            return vrefLoc.Equals(ioLoc);
        }

        #endregion
    }
}
