/*
 * Declares the ports of a counter/PWM-style component definition: a clock input, five further
 * inputs (capture, count, reload, stop, start) and six outputs, all of software signal type and
 * all added without a width. Only the clock port gets extra flags, marking it as a clock source in
 * the digital domain. The signal names that other code may need to match are exposed as internal
 * constants, and the constructor uses those same constants when it creates the ports. That way a
 * lookup by name and the port definition cannot drift apart. The CyArchiver constructor adds no
 * ports and only forwards to the base class.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using System.Runtime.InteropServices;
using NorleNo.Common.Db.DeviceDb.Catalog;
using System.Diagnostics.Contracts;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitterPSoC.Common;
namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
	[CySerializable(Version = 1)]
	[CyTypeMapper]
	[Guid("F2C38AF6-699E-4b2a-9AB3-D02EEB673DAB")]
	class CyP4CompDefTcpwmCell : CyPkFFBCompDef
	{
        /// <summary>
        /// These string constants are the actual port names given to AddPortDef below. Any code
        /// that finds these ports by name must use the same strings.
        /// </summary>
        internal const string SIG_NAME_TR_UNDERFLOW = "tr_underflow";
        internal const string SIG_NAME_TR_OVERFLOW = "tr_overflow";
        internal const string SIG_NAME_TR_MATCH = "tr_compare_match";
        internal const string SIG_NAME_LINE_OUT = "line";
        internal const string SIG_NAME_LINE_OUT_COMP = "line_compl";
        internal const string SIG_NAME_CLOCK = "clock";

		public const string RawName = "m0s8tcpwmcell";

		// Input
		public readonly CyPortDef Clock;
		public readonly CyPortDef Capture;
		public readonly CyPortDef Count;
		public readonly CyPortDef Reload;
		public readonly CyPortDef Stop;
		public readonly CyPortDef Start;
		
		// Output
		public readonly CyPortDef Underflow;
		public readonly CyPortDef Overflow;
		public readonly CyPortDef CompareMatch;
		public readonly CyPortDef LineOut;
		public readonly CyPortDef LineOutCompl;
		public readonly CyPortDef Interrupt;

		protected CyP4CompDefTcpwmCell(CyArchiver ar) : base(ar)
		{
		}

        public CyP4CompDefTcpwmCell(DralaLix d) : base(d, RawName, CyPkFFBLocation.FFBType.TCPWM)
		{
			Clock = AddPortDef(SIG_NAME_CLOCK, CyDirection.INPUT, CySignalType.SW);
			// The three flags are combined with bitwise OR, so the clock port carries all of them
			// at once. No other port here sets ClockFlags.
			Clock.ClockFlags = PortDefClockFlags.CLOCK_SRC | PortDefClockFlags.DIG_DOMAIN | PortDefClockFlags.CLOCK;
			Capture = AddPortDef("capture", CyDirection.INPUT, CySignalType.SW);
			Count = AddPortDef("count", CyDirection.INPUT, CySignalType.SW);
			Reload = AddPortDef("reload", CyDirection.INPUT, CySignalType.SW);
			Stop = AddPortDef("stop", CyDirection.INPUT, CySignalType.SW);
			Start = AddPortDef("start", CyDirection.INPUT, CySignalType.SW);

			// Each output field holds the CyPortDef returned by AddPortDef, so cells built from
			// this definition can fetch the signal by field and not by name.
			Underflow = AddPortDef(SIG_NAME_TR_UNDERFLOW, CyDirection.OUTPUT, CySignalType.SW);
			Overflow = AddPortDef(SIG_NAME_TR_OVERFLOW, CyDirection.OUTPUT, CySignalType.SW);
			CompareMatch = AddPortDef(SIG_NAME_TR_MATCH, CyDirection.OUTPUT, CySignalType.SW);
			LineOut = AddPortDef(SIG_NAME_LINE_OUT, CyDirection.OUTPUT, CySignalType.SW);
			LineOutCompl = AddPortDef(SIG_NAME_LINE_OUT_COMP, CyDirection.OUTPUT, CySignalType.SW);
			Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.SW);
		}
	}
}
