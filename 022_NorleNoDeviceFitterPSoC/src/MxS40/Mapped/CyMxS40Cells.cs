/*
 * Declares the fixed shape of the MxS40 SRSS and CPUSS blocks as component definitions, along with
 * a table of cell-name strings and a cell class that wraps one SRSS instance. Each comp def
 * constructor passes a raw name and an FFB type to its base, then calls AddPortDef once per port.
 * It keeps the returned CyPortDef in a readonly field only when other code needs to reach that
 * port. CyMxS40SrssCell finds its comp def by that same raw name through the design's CompDefMgr
 * and reads or writes signals through those fields. Each serializable type also has a CyArchiver
 * constructor that only forwards to its base.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    // mxs40 cell names
    internal class CyMxS40Consts
    {
        /// <summary>
        /// Several of these strings equal the raw names the comp defs pass to their bases:
        /// MXS40_SAR_CELL is "SARADC", and MXS40_TEMP_CELL, MXS40_MCWDT_CELL and MXS40_RTC_CELL
        /// match theirs. Changing only one side of such a pair makes the two differ.
        /// </summary>
        public const string MXS40_TCPWM_CELL = "TCPWM";
        public const string MXS40_DW_CELL = "mxs40_dw";
        public const string MXS40_GPIO_CELL = "mxs40_gpio";
        public const string MXS40_SMARTIO_CELL = "SmartIO";
        public const string MXS40_SMIF_CELL = "SMIF";
        public const string MXS40_BLE_CELL = "BLE";
        public const string MXS40_SCB_CELL = "SCB";
        public const string MXS40_CSD_CELL = "mxs40_csd";
        public const string MXS40_USB_CELL = "USB";
        public const string MXS40_IPC_CELL = "IPC";
        public const string MXS40_CRYPTO_CELL = "CRYPTO";
        public const string MXS40_PROFILE_CELL = "PROFILE";
        public const string MXS40_I2S_CELL = "I2S";
        public const string MXS40_PDM_CELL = "PDM";
        public const string MXS40_LPCOMP_CELL = "LPCOMP";
        public const string MXS40_ISR_CELL = "mxs40_isr";
        public const string MXS40_SAMPLEHOLD_CELL = "SAMPLEHOLD";
        public const string MXS40_CSIDAC_CELL = "CSIDAC7";
        public const string MXS40_OPAMP_CELL = "mxs40_opamp";
        public const string MXS40_LCD_CELL = "LCD";
        public const string MXS40_CTDAC_CELL = "CTDAC";
        public const string MXS40_SAR_CELL = "SARADC";
        public const string MXS40_SARMUX_CELL = "mxs40_sarmux";
        public const string MXS40_TEMP_CELL = "TEMP";
        public const string MXS40_MCWDT_CELL = "MCWDT";
        public const string MXS40_RTC_CELL = "RTC";
    }

    /// <summary>
    /// SRSS component definition: its constructor declares sixteen ports, six kept in readonly
    /// fields and ten declared by name only.
    /// </summary>
    [Guid("847485D4-8B39-4072-A41D-5BEC0B01899A")]
    [CySerializable(Version = 1)]
    [CyTypeMapperAttribute]
    internal class CyMxS40CompDefSrssCell : CyHOBTOCompDef
    {
        /// <summary>
        /// WDT_ISR_WIDTH sets the width of the interrupt_mcwdt bus. CyMxS40SrssCell reads that bus
        /// at indices 0 and 1, so the width and those indices must stay in step.
        /// </summary>
        public const int DSI_CLOCKS = 16;
        public const int WDT_ISR_WIDTH = 2;
        public const string RawName = "SRSS";

        public readonly CyPortDef ClockTimer;
        public readonly CyPortDef WdtInterrupts;
        public readonly CyPortDef BackupInterrupt;
        public readonly CyPortDef LvdInterrupt;
        public readonly CyPortDef ExtClk;
        public readonly CyPortDef ClkExt;

        /// <summary>
        /// Archive constructor: forwards to the base and assigns none of the readonly port fields
        /// here.
        /// </summary>
        protected CyMxS40CompDefSrssCell(CyArchiver ar) : base(ar)
        { }

        /// <summary>
        /// RawName is also what CyMxS40SrssCell passes to CompDefMgr.Locate, which ties the cell to
        /// this definition.
        /// </summary>
        public CyMxS40CompDefSrssCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.SRSS)
        {
            ClockTimer = AddPortDef("clock_timer", CyDirection.INPUT, CySignalType.DIGITAL);
            // clock_timer is the only SRSS port given clock flags, and it carries both Sync and
            // Fast, whereas the SAR clock carries Sync alone.
            ClockTimer.ClockFlags = PortDefClockFlags.Sync | PortDefClockFlags.Fast;
            WdtInterrupts = AddPortDef("interrupt_mcwdt", CyDirection.OUTPUT, null, WDT_ISR_WIDTH, CySignalType.DIGITAL);
            BackupInterrupt = AddPortDef("interrupt_backup", CyDirection.OUTPUT, CySignalType.DIGITAL);
            // This port, named only "interrupt", is the one the SRSS cell exposes as LvdInterrupt.
            LvdInterrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL);
            ExtClk = AddPortDef("ext_clk", CyDirection.INPUT, CySignalType.DIGITAL);
            ClkExt = AddPortDef("clk_ext", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("swd_data", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("swd_clk", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("xres_n", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("pmic_wakeup_in", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("pmic_wakeup_out", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("hibernate_wakeup", CyDirection.INPUT, CySignalType.DIGITAL);
            // These last four ports are ANALOG; every other SRSS port is DIGITAL.
            AddPortDef("wco_in", CyDirection.INPUT, CySignalType.ANALOG);
            AddPortDef("wco_out", CyDirection.OUTPUT, CySignalType.ANALOG);
            AddPortDef("eco_in", CyDirection.INPUT, CySignalType.ANALOG);
            AddPortDef("eco_out", CyDirection.OUTPUT, CySignalType.ANALOG);
        }
    }

    /// <summary>
    /// Design-side cell for one SRSS instance. It holds no state of its own and exposes four
    /// interrupt ports of its comp def as CySignal properties.
    /// </summary>
    [Guid("893FF1DE-18C3-474B-8AE5-5C17B53F87A1")]
    [CySerializable(Version = 1)]
    [CyTypeMapperAttribute]
    internal class CyMxS40SrssCell : CyMxS40Cell
    {
        protected CyMxS40SrssCell(CyArchiver ar) : base(ar)
        { }

        /// <summary>
        /// The comp def is looked up by CyMxS40CompDefSrssCell.RawName, so the SRSS comp def must
        /// be locatable in design.CompDefMgr when this runs.
        /// </summary>
        public CyMxS40SrssCell(DralaLix design, CyName name) :
            base(design, design.CompDefMgr.Locate(CyMxS40CompDefSrssCell.RawName), name)
        { }

        /// <summary>
        /// The cast throws InvalidCastException if CompDef is not a CyMxS40CompDefSrssCell, and
        /// every property below goes through it.
        /// </summary>
        public CyMxS40CompDefSrssCell MyCompDef { get { return (CyMxS40CompDefSrssCell)CompDef; } }

        /// <summary>
        /// Bit 0 of the two-bit interrupt_mcwdt bus. TimerInterrupt1 uses bit 1, so the two
        /// together cover the full WDT_ISR_WIDTH of 2.
        /// </summary>
        public CySignal TimerInterrupt0
        {
            get { return GetSignal(MyCompDef.WdtInterrupts, 0); }
            set { SetSignal(value, MyCompDef.WdtInterrupts, 0); }
        }
        
        public CySignal TimerInterrupt1
        {
            get { return GetSignal(MyCompDef.WdtInterrupts, 1); }
            set { SetSignal(value, MyCompDef.WdtInterrupts, 1); }
        }

        public CySignal BackupInterrupt
        {
            get { return GetSignal(MyCompDef.BackupInterrupt); }
            set { SetSignal(value, MyCompDef.BackupInterrupt); }
        }

        public CySignal LvdInterrupt
        {
            get { return GetSignal(MyCompDef.LvdInterrupt); }
            set { SetSignal(value, MyCompDef.LvdInterrupt); }
        }
    }

    /// <summary>
    /// CPUSS component definition, derived from CyPkFFBCompDef rather than CyHOBTOCompDef. Eleven
    /// ports are kept in readonly fields, and the eight debug and trace ports are declared by name
    /// only.
    /// </summary>
    [Guid("044A230D-42EA-44EA-9CFB-7B7E24565D8B")]
    [CySerializable(Version = 1)]
    [CyTypeMapperAttribute]
    internal class CyMxS40CompDefCpussCell : CyPkFFBCompDef
    {
        /// <summary>
        /// Each of the two DW interrupt buses is DW_ISR_WIDTH = 16 bits, 32 lines in all. CTI_WIDTH
        /// and FAULT_WIDTH each size several 2-bit buses, so changing either one resizes all of
        /// them.
        /// </summary>
        public const int DW_ISR_WIDTH = 16;
        public const int UDB_TR_WIDTH = 8;
        public const int IPC_ISR_WIDTH = 3;
        public const int CTI_WIDTH = 2;
        public const int FAULT_WIDTH = 2;
        public const int TRACE_WIDTH = 4;
        public const string RawName = "CPUSS";

        public readonly CyPortDef Dw0Interrupts;
        public readonly CyPortDef Dw1Interrupts;
        public readonly CyPortDef FaultInterrupts;
        public readonly CyPortDef FmInterrupt;
        public readonly CyPortDef CtiCm0Interrupt;
        public readonly CyPortDef CtiCm4Interrupt;
        public readonly CyPortDef CtiTrIn;
        public readonly CyPortDef CtiTrOut;
        public readonly CyPortDef TrFault;
        public readonly CyPortDef FaultOut;
        public readonly CyPortDef Zero;

        public CyMxS40CompDefCpussCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.CPUSS)
        {
            Dw0Interrupts = AddPortDef("interrupts_dw0", CyDirection.OUTPUT, null, DW_ISR_WIDTH, CySignalType.DIGITAL);
            Dw1Interrupts = AddPortDef("interrupts_dw1", CyDirection.OUTPUT, null, DW_ISR_WIDTH, CySignalType.DIGITAL);
            FaultInterrupts = AddPortDef("interrupts_fault", CyDirection.OUTPUT, null, FAULT_WIDTH, CySignalType.DIGITAL);
            FmInterrupt = AddPortDef("interrupt_fm", CyDirection.OUTPUT, CySignalType.DIGITAL);
            CtiCm0Interrupt = AddPortDef("interrupts_cm0_cti", CyDirection.OUTPUT, null, CTI_WIDTH, CySignalType.DIGITAL);
            CtiCm4Interrupt = AddPortDef("interrupts_cm4_cti", CyDirection.OUTPUT, null, CTI_WIDTH, CySignalType.DIGITAL);
            // cti_tr_in is the only CPUSS bus declared as INPUT; each other bus here is an output.
            CtiTrIn = AddPortDef("cti_tr_in", CyDirection.INPUT, null, CTI_WIDTH, CySignalType.DIGITAL);
            CtiTrOut = AddPortDef("cti_tr_out", CyDirection.OUTPUT, null, CTI_WIDTH, CySignalType.DIGITAL);
            TrFault = AddPortDef("tr_fault", CyDirection.OUTPUT, null, FAULT_WIDTH, CySignalType.DIGITAL);
            FaultOut = AddPortDef("fault_out", CyDirection.OUTPUT, null, FAULT_WIDTH, CySignalType.DIGITAL);
            Zero = AddPortDef("zero", CyDirection.OUTPUT, null, CySignalType.DIGITAL);
            AddPortDef("swj_trstn", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("swj_swdoe_tdi", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("swj_swclk_tclk", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("swj_swo_tdo", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("swj_swdio_tms", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("trace_clock", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("trace_data", CyDirection.OUTPUT, null, TRACE_WIDTH, CySignalType.DIGITAL);
            AddPortDef("clock_trace_in", CyDirection.INPUT, CySignalType.DIGITAL);
        }

        /// <summary>
        /// Archive constructor, placed after the design constructor; like the SRSS one, it only
        /// forwards to the base.
        /// </summary>
        protected CyMxS40CompDefCpussCell(CyArchiver ar) : base(ar)
        { }
    }
}
