/*
 * Defines the component definition for the SAR ADC cell, a fixed function block of type SARADC.
 * The constructor registers analog inputs and references, a bidirectional external pin, clock
 * inputs with placement flags, UDB control buses and digital outputs, keeping each port definition
 * in a readonly field for cells to read. Clock flags are set on the port definition returned by
 * AddPortDef, so each flag assignment must follow the call that creates its port.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("DD564EE2-EA03-40ad-BB43-FB766E3D856A")]
    [CyTypeMapperAttribute]
    [CySerializable(Version = 1)]
    internal class CyPkCompDefSarCell : CyPkFFBCompDef
    {
        // This is the internal native mapper name.
        public new const string RawName = "sarcell";

		/// <summary>
		/// Assigns none of the port fields; only the DralaLix constructor creates ports.
		/// </summary>
		protected CyPkCompDefSarCell(CyArchiver ar)
			: base (ar)
		{
		}

		public CyPkCompDefSarCell(DralaLix d)
			: base(d, RawName, CyPkFFBLocation.FFBType.SARADC)
		{
			// vplus and vminus are analog inputs, as is vref below, while vrefhi_out is added as
			// an analog output.
			Vplus = base.AddPortDef("vplus",
						CyDirection.IN,
						CySignalType.ANALOG);
			Vminus = base.AddPortDef("vminus",
						CyDirection.IN,
						CySignalType.ANALOG);
			// ext_pin is the only INOUT port of this definition.
			ExtPin = base.AddPortDef("ext_pin",
						CyDirection.INOUT,
						CySignalType.ANALOG);
			VrefHiOut = base.AddPortDef("vrefhi_out",
						CyDirection.OUT,
						CySignalType.ANALOG);
			Vref = base.AddPortDef("vref",
						CyDirection.IN,
						CySignalType.ANALOG);
			Clock = base.AddPortDef("clock",
						CyDirection.IN,
						CySignalType.DIGITAL);
			// The flags combine by bitwise OR, so the clock is marked both as a row 0 input and as
			// required.
			Clock.ClockFlags = PortDefClockFlags.Row0_Input |
							PortDefClockFlags.Required;
			PumpClock = base.AddPortDef("pump_clock",
						CyDirection.IN,
						CySignalType.DIGITAL);
			// The pump clock gets the same row 0 and required flags as clock.
			PumpClock.ClockFlags = PortDefClockFlags.Row0_Input |
							   PortDefClockFlags.Required;
			ClkUdb = base.AddPortDef("clk_udb",
						CyDirection.IN,
						CySignalType.DIGITAL);
			// clk_udb is flagged only as a row 2 input and not as required, unlike the two clocks
			// above.
			ClkUdb.ClockFlags = PortDefClockFlags.Row2_Input;
			// sof_udb gets no clock flags at all, though it is a digital input.
			SofUdb = base.AddPortDef("sof_udb",
						CyDirection.IN,
						CySignalType.DIGITAL);
			// This overload takes a null argument and a width, so vp_ctl_udb and vn_ctl_udb are
			// each 4-bit digital input buses.
			VplusCtlUdb = base.AddPortDef("vp_ctl_udb",
						CyDirection.IN, null,
						4,
						CySignalType.DIGITAL);
			VminusCtlUdb = base.AddPortDef("vn_ctl_udb",
						CyDirection.IN, null,
						4,
						CySignalType.DIGITAL);
			// data_out_udb is a 12-bit digital output bus; the remaining outputs eof_udb, irq and
			// next use the overload without a width.
			DataOut = base.AddPortDef("data_out_udb",
						CyDirection.OUT, null,
						12,
						CySignalType.DIGITAL);
			EofUdb = base.AddPortDef("eof_udb",
						CyDirection.OUT,
						CySignalType.DIGITAL);
			Interrupt = base.AddPortDef("irq",
						CyDirection.OUT,
						CySignalType.DIGITAL);
			Next = base.AddPortDef("next",
						CyDirection.OUT,
						CySignalType.DIGITAL);
		}
		
		// Interface Signals

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef Vplus;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef Vminus;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef ExtPin;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef VrefHiOut;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef Vref;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef Clock;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef PumpClock;

        /// <summary>
        /// Fields are declared in a different order from the constructor (SofUdb before ClkUdb,
        /// EofUdb before DataOut); only the constructor decides the order in which ports are added.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef SofUdb;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef ClkUdb;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef VplusCtlUdb;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef VminusCtlUdb;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef EofUdb;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef DataOut;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef Interrupt;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef Next;
    }
}
