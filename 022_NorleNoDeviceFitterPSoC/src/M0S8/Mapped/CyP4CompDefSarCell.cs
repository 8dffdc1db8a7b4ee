/*
 * Defines the component type p4sarcell for the P4SARCELL fixed-function block and declares its
 * ports as read-only CyPortDef fields. The design constructor fills those fields through
 * AddPortDef. It creates the four analog inputs first, then the clock, then the digital outputs
 * for sample, channel, data, interrupt and trigger signals, and last the digital configuration and
 * control inputs. The archiver constructor creates no ports. The two trigger port names are
 * internal constants, so other code in the assembly can use the same strings.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;


namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
	[CyTypeMapper]
	[CySerializable(Version=1)]
	[Guid("4DECD1E3-B37E-4eec-872B-DB5EFDA0AC97")]
	internal class CyP4CompDefSarCell : CyHOBTOCompDef
	{

		#region Static

		public const string RawName = "p4sarcell";

        /// <summary>
        /// Used by the constructor as the name of the TrSarIn input port.
        /// </summary>
        internal const string PORT_NAME_TR_SAR_IN = "tr_sar_in";
        internal const string PORT_NAME_TR_SAR_OUT = "tr_sar_out";
		#endregion

		/// <summary>
		/// Each field holds the port object returned by AddPortDef; being readonly, it can only be
		/// assigned in a constructor.
		/// </summary>
		public readonly CyPortDef Vplus;
		public readonly CyPortDef Vminus;
		public readonly CyPortDef Vref;
		public readonly CyPortDef ExtVref;
		public readonly CyPortDef Clock;
		public readonly CyPortDef SampleDone;
		public readonly CyPortDef ChanIdValid;
		public readonly CyPortDef ChanId;
		public readonly CyPortDef DataValid;
		public readonly CyPortDef Data;
		public readonly CyPortDef EosIntr;
		public readonly CyPortDef TrSarOut;
		public readonly CyPortDef Irq;

		public readonly CyPortDef SwNegvref;
		public readonly CyPortDef CfgStSel;
		public readonly CyPortDef CfgAverage;
		public readonly CyPortDef CfgResolution;
		public readonly CyPortDef CfgDifferential;
		public readonly CyPortDef TrSarIn;

        public readonly CyPortDef DataHiloSel;

		public readonly CyPortDef SwCtrl;
		public readonly CyPortDef DataOut;


		#region Constructors

		/// <summary>
		/// Archiver constructor: passes the archive to the base and creates no ports or clock
		/// flags.
		/// </summary>
		protected CyP4CompDefSarCell(CyArchiver ar)
			: base(ar)
		{
		}
	
		#endregion

		#region Constructors

		/// <summary>
		/// Ports are created with two AddPortDef overloads; the longer one takes a null and a
		/// number, which is 0 for the analog inputs and 4, 12, 2 or 8 for chan_id, data,
		/// cfg_st_sel, swctrl and data_out.
		/// </summary>
		public CyP4CompDefSarCell(DralaLix d)
			: base(d, RawName, CyPkFFBLocation.FFBType.P4SARCELL)
		{
			this.Vplus =	        this.AddPortDef(@"vplus", CyDirection.INPUT, null, 0, CySignalType.ANALOG);
			this.Vminus	=			this.AddPortDef(@"vminus", CyDirection.INPUT, null, 0, CySignalType.ANALOG);
			this.Vref =				this.AddPortDef(@"vref", CyDirection.INPUT, null, 0, CySignalType.ANALOG);
			this.ExtVref =			this.AddPortDef("ext_vref", CyDirection.INPUT, null, 0, CySignalType.ANALOG);
			this.Clock =			this.AddPortDef("clock", CyDirection.INPUT, null, 0, CySignalType.DIGITAL);
            // Must follow the AddPortDef call above, because it sets flags on the port object that
            // call returned; the three flags are combined with bitwise OR.
            this.Clock.ClockFlags = PortDefClockFlags.SystemPort | PortDefClockFlags.DatapathPort | PortDefClockFlags.AllowAnyPLDSource;
			this.SampleDone =		this.AddPortDef("sample_done", CyDirection.OUTPUT, CySignalType.DIGITAL);
			this.ChanIdValid =		this.AddPortDef("chan_id_valid", CyDirection.OUTPUT, CySignalType.DIGITAL);
			this.ChanId =			this.AddPortDef("chan_id", CyDirection.OUTPUT, null, 4, CySignalType.DIGITAL);
			this.DataValid =		this.AddPortDef("data_valid", CyDirection.OUTPUT, CySignalType.DIGITAL);
			this.Data =				this.AddPortDef("data", CyDirection.OUTPUT, null, 12, CySignalType.DIGITAL);
			this.EosIntr =			this.AddPortDef("eos_intr", CyDirection.OUTPUT, CySignalType.DIGITAL);
			// Uses the shared constant, so the port name always matches PORT_NAME_TR_SAR_OUT
			// wherever else it is read.
			this.TrSarOut =			this.AddPortDef(PORT_NAME_TR_SAR_OUT, CyDirection.OUTPUT, CySignalType.DIGITAL);
			this.Irq =				this.AddPortDef("irq", CyDirection.OUTPUT, CySignalType.DIGITAL);
			this.SwNegvref =		this.AddPortDef("sw_negvref", CyDirection.INPUT, CySignalType.DIGITAL);
			this.CfgStSel =			this.AddPortDef("cfg_st_sel", CyDirection.INPUT, null, 2, CySignalType.DIGITAL);
			this.CfgAverage =		this.AddPortDef("cfg_average", CyDirection.INPUT, CySignalType.DIGITAL);
			this.CfgResolution =	this.AddPortDef("cfg_resolution", CyDirection.INPUT, CySignalType.DIGITAL);
			this.CfgDifferential =	this.AddPortDef("cfg_differential", CyDirection.INPUT, CySignalType.DIGITAL);
			this.TrSarIn =			this.AddPortDef(PORT_NAME_TR_SAR_IN, CyDirection.INPUT, CySignalType.DIGITAL);
            this.DataHiloSel =      this.AddPortDef("data_hilo_sel", CyDirection.INPUT, CySignalType.DIGITAL);

			this.SwCtrl =			this.AddPortDef("swctrl", CyDirection.INPUT, null, 2, CySignalType.DIGITAL);
			this.DataOut =			this.AddPortDef("data_out", CyDirection.INPUT, null, 8, CySignalType.DIGITAL);
			this.DataOut =			this.AddPortDef("data_oe", CyDirection.INPUT, null, 4, CySignalType.DIGITAL);
		}

		#endregion
	}
}
