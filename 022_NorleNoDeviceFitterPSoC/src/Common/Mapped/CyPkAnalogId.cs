/*
 * Defines a terminal reserve cell for the analog fitter: a component definition with one
 * bidirectional analog port named connect, and a cell bound to that definition that checks its
 * wiring during design rule checks. The cell looks up its definition by RawName through the
 * design's CompDefMgr, so the definition must be registered under that name first. RunDRC checks
 * the signal's connection count first, then asks that every other cell on the signal was placed by
 * the user.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitLib.Tools;
using System.Diagnostics.CodeAnalysis;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("E12843F9-BC2D-4593-A178-A7B65CFB7965")]
    [CyTypeMapperAttribute]
    [CySerializable(Version = 1)]
	internal class CyPkCompDefTerminalReserveCell : CyCompDef
	{
		// This is the internal native mapper name.
		public new const string RawName = "terminalreservecell";
		
		// Construction
		protected CyPkCompDefTerminalReserveCell(CyArchiver ar)
			: base (ar)
		{
		}
		
		// Constructor
		public CyPkCompDefTerminalReserveCell(DralaLix d)
			: base(d, RawName)
		{
			// The single port is INOUT and ANALOG; the cell's Connect property and RunDRC both
			// reach the net through this port definition.
			Connect = base.AddPortDef("connect", CyDirection.INOUT,
											CySignalType.ANALOG);
		}
		
		// Interface Signals

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef Connect;

	}
	
    [Guid("5A3F4DA5-E013-49dd-A6CF-EB7608315C9A")]
    [CyTypeMapperAttribute]
    [CySerializable(Version = 1)]
	internal class CyPkTerminalReserveCell : CyPkCell, ICyPkDRC
	{
		// *************** Construction, serialization & maintenance

		protected CyPkTerminalReserveCell(CyArchiver ar)
			: base(ar)
		{
		}
		
		// Constructor
		public CyPkTerminalReserveCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefTerminalReserveCell.RawName), name)
		{
		}

		// Properties
        public CyPkCompDefTerminalReserveCell MyCompDef
		{
			get
			{
				return (CyPkCompDefTerminalReserveCell)CompDef;
			}
		}

		// Interface Signals
		public CySignal Connect
		{
			get
			{
				return GetSignal(MyCompDef.Connect);
			}
			set
			{
                SetSignal(value, MyCompDef.Connect);
			}
		}

        public override bool IsVeraAnalogControl
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// One is subtracted before comparing, so a signal with two unplaced connections passes (2
        /// - 1 = 1), while three give 2 and none give -1, and each of those is reported with that
        /// count.
        /// </summary>
        private void VerifySingleConnection(CyComp comp, CySignal signal)
		{
			// Verify the wire (comp) connects to exactly one thing
			int count = CyPkAnalogUtils.UnplacedConnectionCount(signal) - 1;
			if (count != 1)
			{
				CyApp app = CyApp.GetCurrentApp();
                apr.NotJustOneConnection(CyFitter.DsFitMsgMgr, app.ExecutableName, signal.Name, comp.Name, count);
			}
		}

		private void VerifyFixedLocation(CyComp requires, CySignal signal, CyPkCell cell)
		{
			// Only cells whose FixedByUser is false produce a message; it names the signal, the
			// requiring comp and the unfixed cell.
			if (cell.FixedByUser == false)
			{
				CyApp app = CyApp.GetCurrentApp();
                apr.NotFixedUserPlacement(CyFitter.DsFitMsgMgr, app.ExecutableName, signal.Name, requires.Name, cell.Name);
			}
		}

		public void RunDRC(CyStsMsgMgr msgMgr, string appName)
        {
			VerifySingleConnection(this, Connect);
			// Ports on this cell itself are skipped, so only the other ends of the net must be
			// fixed, and each unfixed one gets its own message.
			foreach (CyPort source in Connect.Targets)
			{
				if (source.Comp != this)
				{
					// Something else is connected, so make sure it's fixed
					VerifyFixedLocation(this, Connect, source.Comp as CyPkCell);
				}
			}
		}

    }
}
