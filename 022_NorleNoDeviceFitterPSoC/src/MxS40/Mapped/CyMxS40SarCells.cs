/*
 * Declares four more MxS40 comp defs, for the SAR ADC, the die temperature sensor, MCWDT and RTC,
 * plus a helper that builds MxS40 comp defs for a design. Each comp def passes its RAW_NAME and an
 * FFB type to its base and declares its ports with AddPortDef. Each also implements
 * ICyResourceMeterHelper by returning a fixed display name and a CyUsedResourceCategory.
 * InitCompdefs constructs eighteen comp defs and keeps none of them, so any effect it has comes
 * from the constructors being handed the design.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.DeviceDb;
using NorleNo.Device.FitLib.Models;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    #region CompDefs

    /// <summary>
    /// SAR ADC definition with eighteen ports: analog vplus, vminus, vref and ext_vref, a Sync
    /// clock input, an interrupt output, and digital DSI and trigger signals.
    /// </summary>
    [CyTypeMapper]
    [Guid("7B2630FB-336D-5E61-B5FF-A72F58C36869")]
    [CySerializable]
    internal class CyCompDefMxS40SarV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
    {
        public const string RAW_NAME = "SARADC";

        public readonly CyPortDef Vplus;
        public readonly CyPortDef Vminus;
        public readonly CyPortDef Vref;
        public readonly CyPortDef ExtVref;
        public readonly CyPortDef DsiSarSampleDone;
        public readonly CyPortDef DsiSarChanIdValid;
        public readonly CyPortDef DsiSarDataValid;
        public readonly CyPortDef TrSarOut;
        public readonly CyPortDef DsiSarData;
        public readonly CyPortDef DsiSarChanId;
        public readonly CyPortDef DsiSarCfgStSel;
        public readonly CyPortDef DsiSarCfgAverage;
        public readonly CyPortDef DsiSarCfgDifferential;
        public readonly CyPortDef DsiSarSwNegvref;
        public readonly CyPortDef DsiSarDataHiloSel;
        public readonly CyPortDef TrSarIn;
        public readonly CyPortDef Clock;
        public readonly CyPortDef Interrupt;

        #region ICyResourceMeterHelper members

        /// <summary>
        /// Reports CUSTOMER_ONLY, the same category as the temperature sensor, while MCWDT and RTC
        /// report CPU_ONLY.
        /// </summary>
        public string FriendlyName { get { return "SAR ADC"; } }
        public CyUsedResourceCategory Category { get { return CyUsedResourceCategory.CUSTOMER_ONLY; } }

        #endregion

        /// <summary>
        /// Archive constructor: forwards to the base and sets none of the readonly port fields
        /// here.
        /// </summary>
        protected CyCompDefMxS40SarV1_0(CyArchiver ar) : base(ar)
        { }

        public CyCompDefMxS40SarV1_0(DralaLix design)
            : base(design, RAW_NAME, CyPkFFBLocation.FFBType.SARADC)
        {
            Vplus = AddPortDef("vplus", CyDirection.INPUT, CySignalType.ANALOG);
            Vminus = AddPortDef("vminus", CyDirection.OUTPUT, CySignalType.ANALOG);
            Vref = AddPortDef("vref", CyDirection.OUTPUT, CySignalType.ANALOG);
            ExtVref = AddPortDef("ext_vref", CyDirection.OUTPUT, CySignalType.ANALOG);
            DsiSarSampleDone = AddPortDef("dsi_sar_sample_done", CyDirection.OUTPUT, CySignalType.DIGITAL);
            DsiSarChanIdValid = AddPortDef("dsi_sar_chan_id_valid", CyDirection.OUTPUT, CySignalType.DIGITAL);
            DsiSarDataValid = AddPortDef("dsi_sar_data_valid", CyDirection.OUTPUT, CySignalType.DIGITAL);
            TrSarOut = AddPortDef("tr_sar_out", CyDirection.OUTPUT, CySignalType.DIGITAL);
            // Multi-bit ports: dsi_sar_data is 12 bits wide, dsi_sar_chan_id 4 bits and
            // dsi_sar_cfg_st_sel 2 bits; every other SAR port is a single bit.
            DsiSarData = AddPortDef("dsi_sar_data", CyDirection.OUTPUT, null, 12, CySignalType.DIGITAL);
            DsiSarChanId = AddPortDef("dsi_sar_chan_id", CyDirection.OUTPUT, null, 4, CySignalType.DIGITAL);
            DsiSarCfgStSel = AddPortDef("dsi_sar_cfg_st_sel", CyDirection.INPUT, null, 2, CySignalType.DIGITAL);
            DsiSarCfgAverage = AddPortDef("dsi_sar_cfg_average", CyDirection.INPUT, CySignalType.DIGITAL);
            DsiSarCfgDifferential = AddPortDef("dsi_sar_cfg_differential", CyDirection.INPUT, CySignalType.DIGITAL);
            DsiSarSwNegvref = AddPortDef("dsi_sar_sw_negvref", CyDirection.INPUT, CySignalType.DIGITAL);
            DsiSarDataHiloSel = AddPortDef("dsi_sar_data_hilo_sel", CyDirection.INPUT, CySignalType.DIGITAL);
            TrSarIn = AddPortDef("tr_sar_in", CyDirection.INPUT, CySignalType.DIGITAL);
            Clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.DIGITAL);
            // Only Sync is set here, whereas the SRSS clock_timer port also carries Fast.
            Clock.ClockFlags = PortDefClockFlags.Sync;
            Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }
    }

    /// <summary>
    /// Temperature sensor definition with one analog output port, temp.
    /// </summary>
    [CyTypeMapper]
    [Guid("0BB1E483-F737-5643-B927-70B5871DB2BA")]
    [CySerializable]
    internal class CyCompDefMxS40TempV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
    {
        public const string RAW_NAME = "TEMP";

        public readonly CyPortDef Temp;

        #region ICyResourceMeterHelper members

        public string FriendlyName { get { return "DieTemp Sensor"; } }
        public CyUsedResourceCategory Category { get { return CyUsedResourceCategory.CUSTOMER_ONLY; } }

        #endregion

        protected CyCompDefMxS40TempV1_0(CyArchiver ar) : base(ar)
        { }

        public CyCompDefMxS40TempV1_0(DralaLix design)
            : base(design, RAW_NAME, CyPkFFBLocation.FFBType.TEMP)
        {
            Temp = AddPortDef("temp", CyDirection.OUTPUT, CySignalType.ANALOG);
        }
    }

    /// <summary>
    /// MCWDT definition with a single digital interrupt output.
    /// </summary>
    [CyTypeMapper]
    [Guid("05AF83F5-5AB0-5D2E-A232-2C45B51F325C")]
    [CySerializable]
    internal class CyCompDefMxS40McwdtV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
    {
        public const string RAW_NAME = "MCWDT";

        public readonly CyPortDef Interrupt;

        #region ICyResourceMeterHelper members

        /// <summary>
        /// FriendlyName returns RAW_NAME itself, so renaming RAW_NAME changes both the displayed
        /// name and the name passed to the base.
        /// </summary>
        public string FriendlyName { get { return RAW_NAME; } }
        public CyUsedResourceCategory Category { get { return CyUsedResourceCategory.CPU_ONLY; } }

        #endregion

        protected CyCompDefMxS40McwdtV1_0(CyArchiver ar) : base(ar)
        { }

        public CyCompDefMxS40McwdtV1_0(DralaLix design)
            : base(design, RAW_NAME, CyPkFFBLocation.FFBType.MCWDT)
        {
            Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }
    }

    /// <summary>
    /// RTC definition with the same shape as MCWDT, a single interrupt output, but with its own
    /// display name.
    /// </summary>
    [CyTypeMapper]
    [Guid("75448E9A-53F7-507C-A9E8-083EEB649EF5")]
    [CySerializable]
    internal class CyCompDefMxS40RtcV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
    {
        public const string RAW_NAME = "RTC";

        public readonly CyPortDef Interrupt;

        #region ICyResourceMeterHelper members

        public string FriendlyName { get { return "Real Time Clock"; } }
        public CyUsedResourceCategory Category { get { return CyUsedResourceCategory.CPU_ONLY; } }

        #endregion

        protected CyCompDefMxS40RtcV1_0(CyArchiver ar) : base(ar)
        { }

        public CyCompDefMxS40RtcV1_0(DralaLix design)
            : base(design, RAW_NAME, CyPkFFBLocation.FFBType.RTC)
        {
            Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }
    }

    #endregion

    /// <summary>
    /// Static helper that builds a design's MxS40 comp defs in one call.
    /// </summary>
    internal static class CyCompDefHelper_MxS40
    {
        /// <summary>
        /// Each new expression runs a comp def constructor that hands the design and the type's raw
        /// name to its base. The created objects are dropped immediately.
        /// </summary>
        public static void InitCompdefs(DralaLix design)
        {
            new CyCompDefMxS40TcpwmV1_0(design);
            new CyCompDefMxS40SmartioV1_0(design);
            new CyCompDefMxS40SmifV1_0(design);
            new CyCompDefMxS40BleV1_0(design);
            new CyCompDefMxS40UsbV1_0(design);
            new CyCompDefMxS40IpcV1_0(design);
            new CyCompDefMxS40CryptoV1_0(design);
            new CyCompDefMxS40ProfileV1_0(design);
            new CyCompDefMxS40PdmV1_0(design);
            new CyCompDefMxS40LpcompV1_0(design);
            new CyCompDefMxS40SampleholdV1_0(design);
            new CyCompDefMxS40CsidacV1_0(design);
            new CyCompDefMxS40LcdV1_0(design);
            new CyCompDefMxS40CtdacV1_0(design);
            // The SAR, temperature, MCWDT and RTC definitions declared above are created last,
            // after the other fourteen.
            new CyCompDefMxS40SarV1_0(design);
            new CyCompDefMxS40TempV1_0(design);
            new CyCompDefMxS40McwdtV1_0(design);
            new CyCompDefMxS40RtcV1_0(design);
        }
    }
}
