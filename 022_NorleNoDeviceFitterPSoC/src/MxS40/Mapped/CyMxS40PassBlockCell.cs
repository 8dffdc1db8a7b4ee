/*
 * Declares the pass block definition, registered under "PASSBLOCK", and the CyMxS40Cell built on
 * it. The definition has a pumped clock input, interrupt outputs, a trigger bus, and DSI data,
 * output-enable and switch-control inputs. The cell finds the definition by RAW_NAME through the
 * design's CompDefMgr and casts CompDef back to this type. It has accessors for the two interrupt
 * outputs and the trigger bus; the other ports are reachable only through the definition's fields.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitLib.Models;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("AAD79486-ABA0-488F-BD54-345B8E12D3D9")]
    class CyMxS40CompDefPassBlockCell : CyHOBTOCompDef
    {
        protected CyMxS40CompDefPassBlockCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Registers the definition under RAW_NAME and the PASSBLOCK block type, then adds the
        /// ports one after another.
        /// </summary>
        public CyMxS40CompDefPassBlockCell(DralaLix d)
            : base(d, RAW_NAME, CyPkFFBLocation.FFBType.PASSBLOCK)
        {
            ClockPumpPeri = AddPortDef("clock_pump_peri", CyDirection.INPUT, CySignalType.DIGITAL);

            // Same raw flag value as the SCB clock, cast to PortDefClockFlags.
            ClockPumpPeri.ClockFlags = (PortDefClockFlags)9;

            InterruptCtbs = AddPortDef("interrupt_ctbs", CyDirection.OUTPUT, CySignalType.DIGITAL);
            InterruptDacs = AddPortDef("interrupt_dacs", CyDirection.OUTPUT, CySignalType.DIGITAL);
            // Six-bit trigger input; the cell's Triggers property reads and writes it as a whole,
            // with no per-bit index.
            Triggers = AddPortDef("tr_gen_trig_in", CyDirection.INPUT, null, 6, CySignalType.DIGITAL);
            // Each CTB gets an 8-bit data-out bus paired with a 4-bit output-enable bus; CTB1
            // repeats the widths of CTB0.
            Ctb0DataOut = AddPortDef("dsi_ctb0_data_out", CyDirection.INPUT, null, 8, CySignalType.DIGITAL);
            Ctb0DataOe = AddPortDef("dsi_ctb0_data_oe", CyDirection.INPUT, null, 4, CySignalType.DIGITAL);
            Ctb1DataOut = AddPortDef("dsi_ctb1_data_out", CyDirection.INPUT, null, 8, CySignalType.DIGITAL);
            Ctb1DataOe = AddPortDef("dsi_ctb1_data_oe", CyDirection.INPUT, null, 4, CySignalType.DIGITAL);

            // The sample-switch inputs are single bits, one per CTB.
            Ctb0SampleSw = AddPortDef("dsi_ctb0_samplesw", CyDirection.INPUT, CySignalType.DIGITAL);
            Ctb1SampleSw = AddPortDef("dsi_ctb1_samplesw", CyDirection.INPUT, CySignalType.DIGITAL);
            SarSwCtrl = AddPortDef("dsi_sar_swctrl", CyDirection.INPUT, null, 2, CySignalType.DIGITAL);
            SarSwCtrl = AddPortDef("dsi_sar_data_out", CyDirection.INPUT, null, 8, CySignalType.DIGITAL);
            SarSwCtrl = AddPortDef("dsi_sar_data_oe", CyDirection.INPUT, null, 4, CySignalType.DIGITAL);
        }

        public const string RAW_NAME = "PASSBLOCK";

        public readonly CyPortDef InterruptCtbs;
        public readonly CyPortDef InterruptDacs;
        public readonly CyPortDef InterruptUabs;
        public readonly CyPortDef Triggers;
        public readonly CyPortDef ClockPumpPeri;
        public readonly CyPortDef Ctb0DataOut;
        public readonly CyPortDef Ctb0DataOe;
        public readonly CyPortDef Ctb1DataOut;
        public readonly CyPortDef Ctb1DataOe;
        public readonly CyPortDef Ctb0SampleSw;
        public readonly CyPortDef Ctb1SampleSw;
        public readonly CyPortDef SarSwCtrl;
    }

    [Guid("AE082A2C-93F6-4A16-A4E4-6058EEB05764")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    class CyMxS40PassBlockCell : CyMxS40Cell
    {
        protected CyMxS40PassBlockCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Locate must find a definition registered under RAW_NAME before this cell can be built.
        /// </summary>
        public CyMxS40PassBlockCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyMxS40CompDefPassBlockCell.RAW_NAME), name)
        {
        }

        /// <summary>
        /// The cast throws InvalidCastException if CompDef is some other definition type.
        /// </summary>
        public CyMxS40CompDefPassBlockCell MyCompDef
        {
            get { return (CyMxS40CompDefPassBlockCell)CompDef; }
        }

        public CySignal InterruptCtbs
        {
            get { return GetSignal(MyCompDef.InterruptCtbs); }
            set { SetSignal(value, MyCompDef.InterruptCtbs); }
        }
        public CySignal InterruptDacs
        {
            get { return GetSignal(MyCompDef.InterruptDacs); }
            set { SetSignal(value, MyCompDef.InterruptDacs); }
        }
        /// <summary>
        /// Passes the whole six-bit trigger bus as one signal in both directions.
        /// </summary>
        public CySignal Triggers
        {
            get { return GetSignal(MyCompDef.Triggers); }
            set { SetSignal(value, MyCompDef.Triggers); }
        }
    }
}
