/*
 * Describes the p4usbpdcell fixed-function block. Its component definition registers the ports and
 * gives every clock input the same four flags: IsRoot, IsNested, Is16Mhz and FixedFunction. The
 * ipVersion and isPhase2 arguments change only the cmp_out width and whether two sbu20 ports
 * exist. The cell binds to that definition by name, emits no configuration bits, and exposes one
 * register-map name and no trim prefixes through ICyPkCgCell.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CyTypeMapper]
    [CySerializable]
    [System.Runtime.InteropServices.Guid("4E753AC9-9572-4c05-B1EE-C0D1F5AFFB20")]
    class CyP4CompDefUsbPdCell : CyPkFFBCompDef
    {
        /// <summary>
        /// Archive constructor; it takes no ipVersion or isPhase2 and assigns none of the port
        /// fields.
        /// </summary>
        protected CyP4CompDefUsbPdCell(CyArchiver ar) : base(ar) { }
        /// <summary>
        /// ipVersion is read only for the cmp_out width, while isPhase2 also decides the two sbu20
        /// ports at the end.
        /// </summary>
        public CyP4CompDefUsbPdCell(DralaLix d, int ipVersion, bool isPhase2) : base(d, RawName, CyPkFFBLocation.FFBType.UsbPdCell)
        {
            // Each clock input has its four flags set right after AddPortDef, because AddPortDef
            // is not given them. A new clock port needs the same assignment, or it will differ
            // from every other clock here.
            ClockRx = AddPortDef("clock_rx", CyDirection.In);
            ClockRx.ClockFlags = PortDefClockFlags.IsRoot | PortDefClockFlags.IsNested | PortDefClockFlags.Is16Mhz |
                PortDefClockFlags.FixedFunction;
            ClockTx = AddPortDef("clock_tx", CyDirection.In);
            ClockTx.ClockFlags = PortDefClockFlags.IsRoot | PortDefClockFlags.IsNested | PortDefClockFlags.Is16Mhz |
                PortDefClockFlags.FixedFunction;
            ClockSar = AddPortDef("clock_sar", CyDirection.In);
            ClockSar.ClockFlags = PortDefClockFlags.IsRoot | PortDefClockFlags.IsNested | PortDefClockFlags.Is16Mhz |
                PortDefClockFlags.FixedFunction;
            ClockRefgen = AddPortDef("clock_refgen", CyDirection.In);
            ClockRefgen.ClockFlags = PortDefClockFlags.IsRoot | PortDefClockFlags.IsNested | PortDefClockFlags.Is16Mhz |
                PortDefClockFlags.FixedFunction;
            ClockBchDet = AddPortDef("clock_bch_det", CyDirection.In);
            ClockBchDet.ClockFlags = PortDefClockFlags.IsRoot | PortDefClockFlags.IsNested | PortDefClockFlags.Is16Mhz |
                PortDefClockFlags.FixedFunction;
            ClockFilter1 = AddPortDef("clock_filter1", CyDirection.In);
            ClockFilter1.ClockFlags = PortDefClockFlags.IsRoot | PortDefClockFlags.IsNested | PortDefClockFlags.Is16Mhz |
                PortDefClockFlags.FixedFunction;
            ClockFilter2 = AddPortDef("clock_filter2", CyDirection.In);
            ClockFilter2.ClockFlags = PortDefClockFlags.IsRoot | PortDefClockFlags.IsNested | PortDefClockFlags.Is16Mhz |
                PortDefClockFlags.FixedFunction;
            Interrupt = AddPortDef("interrupt", CyDirection.Out);
            InterruptWakeup = AddPortDef("interrupt_wakeup", CyDirection.Out);
            // The fourth argument is 0 when isPhase2 is set or ipVersion is at most 1, else
            // CMP_OUT_WIDTH_V2 (2). For example, ipVersion 2 without phase 2 gives 2, ipVersion 1
            // gives 0, and isPhase2 gives 0 for any version.
            CmpOut = AddPortDef("cmp_out", CyDirection.Out, null, (isPhase2 || ipVersion <= 1) ? 0 : CMP_OUT_WIDTH_V2);
            TxData = AddPortDef("tx_data", CyDirection.In);
            TxDataEn = AddPortDef("tx_data_en", CyDirection.In);
            // Seven trigger outputs, tr_out_0 through tr_out_6, each with its own field.
            TrOut0 = AddPortDef("tr_out_0", CyDirection.Out);
            TrOut1 = AddPortDef("tr_out_1", CyDirection.Out);
            TrOut2 = AddPortDef("tr_out_2", CyDirection.Out);
            TrOut3 = AddPortDef("tr_out_3", CyDirection.Out);
            TrOut4 = AddPortDef("tr_out_4", CyDirection.Out);
            TrOut5 = AddPortDef("tr_out_5", CyDirection.Out);
            TrOut6 = AddPortDef("tr_out_6", CyDirection.Out);
            Hpd = AddPortDef("hpd", CyDirection.Out);
            Auxn = AddPortDef("auxn_io", CyDirection.Out);
            Auxp = AddPortDef("auxp_io", CyDirection.Out);
            // clock_swap is placed among the outputs but gets the same clock flags as the earlier
            // inputs.
            ClockSwap = AddPortDef("clock_swap", CyDirection.In);
            ClockSwap.ClockFlags = PortDefClockFlags.IsRoot | PortDefClockFlags.IsNested | PortDefClockFlags.Is16Mhz |
                PortDefClockFlags.FixedFunction;
            GpioDdft0 = AddPortDef("gpio_ddft0", CyDirection.Out);
            GpioDdft1 = AddPortDef("gpio_ddft1", CyDirection.Out);
            Sbus1 = AddPortDef("sbu1_io", CyDirection.Out);
            Sbus2 = AddPortDef("sbu2_io", CyDirection.Out);
            SwaptIn = AddPortDef("swapt_in", CyDirection.Out);
            // From here several ports pass CMP_OUT_WIDTH_V2 whatever ipVersion or isPhase2 are,
            // unlike cmp_out.
            SwaptOut = AddPortDef("swapt_out", CyDirection.Out, null, CMP_OUT_WIDTH_V2);
            ADCCmpOutGPIO = AddPortDef("adc_cmp_out_gpio", CyDirection.Out, null, CMP_OUT_WIDTH_V2);
            PhyDpAfc = AddPortDef("usbphy_dp_afc", CyDirection.Out, null, CMP_OUT_WIDTH_V2);
            PhyDmAfc = AddPortDef("usbphy_dm_afc", CyDirection.Out, null, CMP_OUT_WIDTH_V2);
            SbuIO = AddPortDef("sbu_io", CyDirection.Out, null, CMP_OUT_WIDTH_V2);
            UartTxIo = AddPortDef("dpdm_uart_tx_io", CyDirection.Out);
            UartRxIo = AddPortDef("dpdm_uart_rx_io", CyDirection.Out);
            ClockISnk = AddPortDef("clock_isnk", CyDirection.In);
            ClockISnk.ClockFlags = PortDefClockFlags.IsRoot | PortDefClockFlags.IsNested | PortDefClockFlags.Is16Mhz |
                PortDefClockFlags.FixedFunction;
            // clock_pwm and clock_pasc are flagged like the other clocks but held only in locals,
            // so no field exposes them.
            CyPortDef pCLockPwm = AddPortDef("clock_pwm", CyDirection.In);
            pCLockPwm.ClockFlags = PortDefClockFlags.IsRoot | PortDefClockFlags.IsNested | PortDefClockFlags.Is16Mhz |
                PortDefClockFlags.FixedFunction;
            CyPortDef pClockPasc = AddPortDef("clock_pasc", CyDirection.In);
            pClockPasc.ClockFlags = PortDefClockFlags.IsRoot | PortDefClockFlags.IsNested | PortDefClockFlags.Is16Mhz |
                PortDefClockFlags.FixedFunction;
            // Ports from here to the phase-2 check are kept only in the definition; no field
            // refers to them.
            AddPortDef("afc_tx_data", CyDirection.Out, null, CMP_OUT_WIDTH_V2);
            AddPortDef("afc_tx_data_en", CyDirection.Out);
            AddPortDef("fault_gpio0", CyDirection.Out);
            AddPortDef("fault_gpio1", CyDirection.Out);
            AddPortDef("gpio_rx_frs", CyDirection.Out);
            AddPortDef("pad_dpdm_uart_tx", CyDirection.Out);
            AddPortDef("pad_dpdm_uart_rx", CyDirection.Out);
            AddPortDef("usbphy_dp_bch_det", CyDirection.Out, null, CMP_OUT_WIDTH_V2);
            AddPortDef("pad_usbphy_dp_bch_det", CyDirection.Out, null, CMP_OUT_WIDTH_V2);
            AddPortDef("usbphy_dm_bch_det", CyDirection.Out, null, CMP_OUT_WIDTH_V2);
            AddPortDef("pad_usbphy_dm_bch_det", CyDirection.Out, null, CMP_OUT_WIDTH_V2);
            // ext_ptdrv_in and ext_gdrv_in are the only inputs among these unreferenced ports; the
            // rest are outputs.
            AddPortDef("ext_ptdrv_in", CyDirection.In);
            AddPortDef("ext_gdrv_in", CyDirection.In);
            AddPortDef("ext_pwm_out", CyDirection.Out);
            AddPortDef("ext_nsn_out", CyDirection.Out);
            AddPortDef("ext_zcd_out", CyDirection.Out);
            AddPortDef("ext_peakdet_out", CyDirection.Out);
            // Only phase-2 definitions get sbu20_lstx (out) and sbu20_lsrx (in), both with
            // CMP_OUT_WIDTH_V2 as the fourth argument.
            if (isPhase2)
            {
                AddPortDef("sbu20_lstx", CyDirection.Out, null, CMP_OUT_WIDTH_V2);
                AddPortDef("sbu20_lsrx", CyDirection.In, null, CMP_OUT_WIDTH_V2);
            }
        }

        /// <summary>
        /// Value 2; it is the cmp_out fourth argument when ipVersion is above 1 without phase 2,
        /// and it is fixed for several other ports.
        /// </summary>
        public const int CMP_OUT_WIDTH_V2 = 2;
        public const string RawName = "p4usbpdcell";
        public readonly CyPortDef Interrupt;
        public readonly CyPortDef InterruptWakeup;
        /// <summary>
        /// Eleven clock inputs are flagged in the constructor; nine are kept in fields, and
        /// clock_pwm and clock_pasc are not.
        /// </summary>
        public readonly CyPortDef ClockRx;
        public readonly CyPortDef ClockTx;
        public readonly CyPortDef ClockSar;
        public readonly CyPortDef CmpOut;
        public readonly CyPortDef TxData;
        public readonly CyPortDef TxDataEn;
        public readonly CyPortDef TrOut0;
        public readonly CyPortDef TrOut1;
        public readonly CyPortDef TrOut2;
        public readonly CyPortDef TrOut3;
        public readonly CyPortDef TrOut4;
        public readonly CyPortDef TrOut5;
        public readonly CyPortDef TrOut6;
        public readonly CyPortDef Hpd;
        public readonly CyPortDef Auxn;
        public readonly CyPortDef Auxp;
        public readonly CyPortDef ClockSwap;
        public readonly CyPortDef GpioDdft0;
        public readonly CyPortDef GpioDdft1;
        public readonly CyPortDef Sbus1;
        public readonly CyPortDef Sbus2;
        public readonly CyPortDef SwaptIn;
        public readonly CyPortDef SwaptOut;
        public readonly CyPortDef ADCCmpOutGPIO;
        public readonly CyPortDef PhyDpAfc;
        public readonly CyPortDef PhyDmAfc;
        public readonly CyPortDef SbuIO;
        public readonly CyPortDef ClockRefgen;
        public readonly CyPortDef ClockBchDet;
        public readonly CyPortDef ClockFilter1;
        public readonly CyPortDef ClockFilter2;
        public readonly CyPortDef UartRxIo;
        public readonly CyPortDef UartTxIo;
        public readonly CyPortDef ClockISnk;
    }

    [CyTypeMapper]
    [CySerializable]
    [System.Runtime.InteropServices.Guid("9D729C83-2AEB-48ec-809E-977C82D89FF8")]
    class CyP4UsbPdCell : CyPkFFBCell, ICyPkCgCell
    {
        protected CyP4UsbPdCell(CyArchiver ar) : base(ar) { }
        /// <summary>
        /// The literal must match CyP4CompDefUsbPdCell.RawName for Locate to find this block's
        /// definition.
        /// </summary>
        public CyP4UsbPdCell(DralaLix design, CyName name) : base(design, design.CompDefMgr.Locate("p4usbpdcell"), name)
        {}

        /// <summary>
        /// Casts the inherited CompDef, which throws InvalidCastException if the located definition
        /// is not a CyP4CompDefUsbPdCell.
        /// </summary>
        public CyP4CompDefUsbPdCell MyCompDef
        {
            get
            { return (CyP4CompDefUsbPdCell)CompDef; }
        }

        /// <summary>
        /// Adds no configuration bits for this block.
        /// </summary>
        public override CyConfigBits GeneratePhysicalBitstream() { return new CyConfigBits(); }

        /// <summary>
        /// A single register-map block name, USBPD, yielded anew on each enumeration.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> RDLNames { get { yield return "USBPD"; } }
        /// <summary>
        /// Yields an empty sequence, so callers iterating it see no prefixes.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> TrimPrefixes { get { yield break; } }
    }
}
