/*
 * Defines the port layouts of five MxS40 RTL cells (SMIF, BLE, two SCB variants and CSD) as
 * CyCompDef subclasses, each registered with its base under a fixed raw name. The public
 * constructor hands the design and RAW_NAME to the base, then calls AddPortDef once per port and
 * keeps each returned CyPortDef in a readonly field so other code can refer to ports by field
 * instead of by string. The protected constructor takes a CyArchiver, forwards it to the base, and
 * assigns no port fields in its own body. Only the SMIF and BLE definitions implement ICyMappable:
 * CreateMappedComp builds a native cell in the mapper's mapped design under the RTL component's
 * name, lets mapper.MapGeneral carry the RTL component over onto it, and returns that cell.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
    #region Internal RTL Component Definitions

    /// <summary>
    /// RTL definition of the SMIF cell, with a clock input, SPI clock, select and data outputs, an
    /// interrupt and two trigger request outputs, which the mapper can turn into a
    /// CyMxS40SmifV1_0Cell.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("8985ED2D-9B03-55DD-A359-38C22A9E18A3")]
    internal class CyCompDefMxS40SmifV1_0Rtl : CyCompDef, ICyMappable
    {
        #region Public Fields
        /// <summary>
        /// Passed to the base constructor as the cell name, so it is the string this definition is
        /// registered under in the design.
        /// </summary>
        public const string RAW_NAME = "cy_mxs40_smif_v1_0";
        public readonly CyPortDef Clock;
        public readonly CyPortDef SpiClk;
        public readonly CyPortDef SpiSelect;
        public readonly CyPortDef SpiData;
        public readonly CyPortDef Interrupt;
        public readonly CyPortDef TrTxReq;
        public readonly CyPortDef TrRxReq;
        #endregion

        #region Constructors
        /// <summary>
        /// Takes only an archiver and forwards it to the base; none of the readonly port fields is
        /// assigned here.
        /// </summary>
        protected CyCompDefMxS40SmifV1_0Rtl(CyArchiver ar) : base(ar)
        {
        }

        public CyCompDefMxS40SmifV1_0Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // add ports - must match cy_mxs40_smif_v1_0.v RTL cell ports
            Clock = AddPortDef("clock", CyDirection.Input);
            SpiClk = AddPortDef("spi_clk", CyDirection.Output);
            // Unlike the plain ports above, this call passes null as the third argument and 4 as
            // the fourth; the CSD ports below use the third argument for a parameter name string.
            SpiSelect = AddPortDef("spi_select", CyDirection.Output, null, 4);
            // Same four-argument form as spi_select, with 8 as the fourth argument.
            SpiData = AddPortDef("spi_data", CyDirection.Output, null, 8);
            Interrupt = AddPortDef("interrupt", CyDirection.Output);
            TrTxReq = AddPortDef("tr_tx_req", CyDirection.Output);
            TrRxReq = AddPortDef("tr_rx_req", CyDirection.Output);
        }
        #endregion


        #region ICyMappable Implementation
        /// <summary>
        /// Needs no SMIF-specific settings from the RTL component, so the native cell gets only the
        /// mapped design and the component's name before the general mapping runs.
        /// </summary>
        public CyComp CreateMappedComp(CyPkMapInternal mapper, CyComp rtlComp)
        {
            CyMxS40SmifV1_0Cell smifNativeDef = new CyMxS40SmifV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name);
            // The two trailing null arguments are passed as is; the native cell built just above
            // is the target that MapGeneral maps rtlComp onto.
            mapper.MapGeneral(rtlComp, smifNativeDef, null, null);

            // The caller receives the new native cell, not the RTL component.
            return smifNativeDef;
        }
        #endregion

    }


    /// <summary>
    /// RTL definition of the BLE cell, with outputs for the external PA/LNA control lines and an
    /// interrupt; unlike SMIF, its mapping reads a property from the RTL component before building
    /// the native cell.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("C5762C5F-688B-54D4-87F7-F7DB17A42200")]
    internal class CyCompDefMxS40BleV1_0Rtl : CyCompDef, ICyMappable
    {
        #region Public Fields
        public const string RAW_NAME = "cy_mxs40_ble_v1_0";
        public readonly CyPortDef ExtPaLnaChipEnOut;
        public readonly CyPortDef ExtLnaRxCtlOut;
        public readonly CyPortDef ExtPaTxCtlOut;
        public readonly CyPortDef Interrupt;
        #endregion

        #region Constructors
        /// <summary>
        /// Archiver path; as with the other definitions, the port fields are not assigned in this
        /// body.
        /// </summary>
        protected CyCompDefMxS40BleV1_0Rtl(CyArchiver ar) : base(ar)
        {
        }

        public CyCompDefMxS40BleV1_0Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // add ports - must match cy_mxs40_ble_v1_0.v RTL cell ports
            ExtPaLnaChipEnOut = AddPortDef("ext_pa_lna_chip_en_out", CyDirection.Output);
            ExtLnaRxCtlOut = AddPortDef("ext_lna_rx_ctl_out", CyDirection.Output);
            ExtPaTxCtlOut = AddPortDef("ext_pa_tx_ctl_out", CyDirection.Output);
            Interrupt = AddPortDef("interrupt", CyDirection.Output);
        }
        #endregion


        #region ICyMappable Implementation
        /// <summary>
        /// Reads the low_power property of the RTL component and passes it to the
        /// CyMxS40BleV1_0Cell constructor, so the native cell's low-power setting comes from the
        /// instance and not from this definition.
        /// </summary>
        public CyComp CreateMappedComp(CyPkMapInternal mapper, CyComp rtlComp)
        {
            // The property name is resolved through the name manager before lookup; GetProp
            // returning null is handled just below.
            CyProp lowPowerProp = rtlComp.GetProp(mapper.DB.NameMgr.FindName("low_power"));
            bool isLowPower;
            // An instance without a low_power property is mapped as not low power instead of
            // failing.
            if (lowPowerProp != null)
            {
                // The property is read as an int and converted to bool, so 0 gives false and any
                // nonzero value, for example 1 or 2, gives true.
                isLowPower = Convert.ToBoolean(lowPowerProp.GetAs<int>());
            }
            else
            {
                isLowPower = false;
            }

            // isLowPower is fixed at construction of the native cell; MapGeneral runs afterwards
            // and is given no low-power flag.
            CyMxS40BleV1_0Cell bleNativeDef = new CyMxS40BleV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name, isLowPower);
            mapper.MapGeneral(rtlComp, bleNativeDef, null, null);

            return bleNativeDef;
        }
        #endregion

    }


    /// <summary>
    /// RTL definition of the v1_0 SCB cell, carrying UART, I2C and master/slave SPI pins together;
    /// it does not implement ICyMappable, so no CreateMappedComp is defined for it here.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("D39879BD-6F1E-5221-A7EE-82F9C792D88F")]
    internal class CyCompDefMxS40ScbV1_0Rtl : CyCompDef
    {
        #region Public Fields
        public const string RAW_NAME = "cy_mxs40_scb_v1_0";
        public readonly CyPortDef Clock;
        public readonly CyPortDef UartRx;
        public readonly CyPortDef UartTx;
        public readonly CyPortDef UartRts;
        public readonly CyPortDef UartCts;
        public readonly CyPortDef I2cScl;
        public readonly CyPortDef I2cSda;
        public readonly CyPortDef SpiClkM;
        public readonly CyPortDef SpiClkS;
        public readonly CyPortDef SpiSelectM;
        public readonly CyPortDef SpiSelectS;
        public readonly CyPortDef SpiMosiM;
        public readonly CyPortDef SpiMisoM;
        public readonly CyPortDef SpiMosiS;
        public readonly CyPortDef SpiMisoS;
        public readonly CyPortDef Interrupt;
        public readonly CyPortDef TrTxReq;
        public readonly CyPortDef TrRxReq;
        public readonly CyPortDef TrI2cSclFiltered;
        #endregion

        #region Constructors
        /// <summary>
        /// Archiver path; the nineteen port fields stay unassigned by this body.
        /// </summary>
        protected CyCompDefMxS40ScbV1_0Rtl(CyArchiver ar) : base(ar)
        {
        }

        public CyCompDefMxS40ScbV1_0Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // add ports - must match cy_mxs40_scb_v1_0.v RTL cell ports
            Clock = AddPortDef("clock", CyDirection.Input);
            UartRx = AddPortDef("uart_rx", CyDirection.Input);
            UartTx = AddPortDef("uart_tx", CyDirection.Output);
            UartRts = AddPortDef("uart_rts", CyDirection.Output);
            UartCts = AddPortDef("uart_cts", CyDirection.Input);
            // I2C lines are declared Inout, the only bidirectional ports in this file.
            I2cScl = AddPortDef("i2c_scl", CyDirection.Inout);
            I2cSda = AddPortDef("i2c_sda", CyDirection.Inout);
            // SPI pins come in pairs with an _m and _s suffix; each pair has opposite directions,
            // such as spi_clk_m as output and spi_clk_s as input.
            SpiClkM = AddPortDef("spi_clk_m", CyDirection.Output);
            SpiClkS = AddPortDef("spi_clk_s", CyDirection.Input);
            // Only the _m select uses the four-argument form with 4, while spi_select_s is a plain
            // input.
            SpiSelectM = AddPortDef("spi_select_m", CyDirection.Output, null, 4);
            SpiSelectS = AddPortDef("spi_select_s", CyDirection.Input);
            SpiMosiM = AddPortDef("spi_mosi_m", CyDirection.Output);
            SpiMisoM = AddPortDef("spi_miso_m", CyDirection.Input);
            SpiMosiS = AddPortDef("spi_mosi_s", CyDirection.Input);
            SpiMisoS = AddPortDef("spi_miso_s", CyDirection.Output);
            Interrupt = AddPortDef("interrupt", CyDirection.Output);
            TrTxReq = AddPortDef("tr_tx_req", CyDirection.Output);
            TrRxReq = AddPortDef("tr_rx_req", CyDirection.Output);
            TrI2cSclFiltered = AddPortDef("tr_i2c_scl_filtered", CyDirection.Output);
        }
        #endregion
    }


    /// <summary>
    /// RTL definition of the v1_10 SCB cell under its own raw name; its port list matches the v1_0
    /// definition except for the added uart_tx_en output.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("7849A07F-FB2E-5307-B260-5174C721DA87")]
    internal class CyCompDefMxS40ScbV1_10Rtl : CyCompDef
    {
        #region Public Fields
        public const string RAW_NAME = "cy_mxs40_scb_v1_10";
        public readonly CyPortDef Clock;
        public readonly CyPortDef UartRx;
        public readonly CyPortDef UartTx;
        public readonly CyPortDef UartRts;
        public readonly CyPortDef UartCts;
        public readonly CyPortDef UartTxEn;
        public readonly CyPortDef I2cScl;
        public readonly CyPortDef I2cSda;
        public readonly CyPortDef SpiClkM;
        public readonly CyPortDef SpiClkS;
        public readonly CyPortDef SpiSelectM;
        public readonly CyPortDef SpiSelectS;
        public readonly CyPortDef SpiMosiM;
        public readonly CyPortDef SpiMisoM;
        public readonly CyPortDef SpiMosiS;
        public readonly CyPortDef SpiMisoS;
        public readonly CyPortDef Interrupt;
        public readonly CyPortDef TrTxReq;
        public readonly CyPortDef TrRxReq;
        public readonly CyPortDef TrI2cSclFiltered;
        #endregion

        #region Constructors
        /// <summary>
        /// Archiver path with no port field assignments, as in the other definitions.
        /// </summary>
        protected CyCompDefMxS40ScbV1_10Rtl(CyArchiver ar) : base(ar)
        {
        }

        public CyCompDefMxS40ScbV1_10Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // add ports - must match cy_mxs40_scb_v1_10.v RTL cell ports
            Clock = AddPortDef("clock", CyDirection.Input);
            UartRx = AddPortDef("uart_rx", CyDirection.Input);
            UartTx = AddPortDef("uart_tx", CyDirection.Output);
            UartRts = AddPortDef("uart_rts", CyDirection.Output);
            UartCts = AddPortDef("uart_cts", CyDirection.Input);
            // The one port this definition adds over CyCompDefMxS40ScbV1_0Rtl; the rest are
            // declared with the same names and directions.
            UartTxEn = AddPortDef("uart_tx_en", CyDirection.Output);
            I2cScl = AddPortDef("i2c_scl", CyDirection.Inout);
            I2cSda = AddPortDef("i2c_sda", CyDirection.Inout);
            SpiClkM = AddPortDef("spi_clk_m", CyDirection.Output);
            SpiClkS = AddPortDef("spi_clk_s", CyDirection.Input);
            SpiSelectM = AddPortDef("spi_select_m", CyDirection.Output, null, 4);
            SpiSelectS = AddPortDef("spi_select_s", CyDirection.Input);
            SpiMosiM = AddPortDef("spi_mosi_m", CyDirection.Output);
            SpiMisoM = AddPortDef("spi_miso_m", CyDirection.Input);
            SpiMosiS = AddPortDef("spi_mosi_s", CyDirection.Input);
            SpiMisoS = AddPortDef("spi_miso_s", CyDirection.Output);
            Interrupt = AddPortDef("interrupt", CyDirection.Output);
            TrTxReq = AddPortDef("tr_tx_req", CyDirection.Output);
            TrRxReq = AddPortDef("tr_rx_req", CyDirection.Output);
            TrI2cSclFiltered = AddPortDef("tr_i2c_scl_filtered", CyDirection.Output);
        }
        #endregion
    }


    /// <summary>
    /// RTL definition of the CSD cell, mixing analog ports with digital dsi ports, clock, interrupt
    /// and an ADC-done trigger; it has no mapping method here.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("3276BAFD-11B7-5DD7-BCA2-03D1A39800D5")]
    internal class CyCompDefMxS40CsdV1_0Rtl : CyCompDef
    {
        #region Public Fields
        public const string RAW_NAME = "cy_mxs40_csd_v1_0";
        public readonly CyPortDef Sense;
        public readonly CyPortDef Rx;
        public readonly CyPortDef Tx;
        public readonly CyPortDef Shield;
        public readonly CyPortDef AdcChannel;
        public readonly CyPortDef Amuxa;
        public readonly CyPortDef Amuxb;
        public readonly CyPortDef Csh;
        public readonly CyPortDef Cmod;
        public readonly CyPortDef ShieldPad;
        public readonly CyPortDef DedicatedIo;
        public readonly CyPortDef VrefExt;
        public readonly CyPortDef VrefPass;
        public readonly CyPortDef DsiSenseOut;
        public readonly CyPortDef DsiSampleOut;
        public readonly CyPortDef DsiSenseIn;
        public readonly CyPortDef DsiSampleIn;
        public readonly CyPortDef DsiCshTank;
        public readonly CyPortDef DsiCmod;
        public readonly CyPortDef DsiHscmp;
        public readonly CyPortDef DsiStart;
        public readonly CyPortDef DsiSampling;
        public readonly CyPortDef DsiAdcOn;
        public readonly CyPortDef DsiCount;
        public readonly CyPortDef DsiCountValSel;
        public readonly CyPortDef CsdTx;
        public readonly CyPortDef CsdTxN;
        public readonly CyPortDef Clock;
        public readonly CyPortDef Interrupt;
        public readonly CyPortDef TrAdcDone;
        #endregion

        #region Constructors
        /// <summary>
        /// Archiver path; the thirty port fields are assigned only by the design constructor below.
        /// </summary>
        protected CyCompDefMxS40CsdV1_0Rtl(CyArchiver ar) : base(ar)
        {
        }

        public CyCompDefMxS40CsdV1_0Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // add ports - must match cy_mxs40_csd_v1_0.v RTL cell ports
            Sense = AddPortDef("sense", CyDirection.Input, "sensors_count", -1, CySignalType.Analog);
            Rx = AddPortDef("rx", CyDirection.Input, "rx_count", -1, CySignalType.Analog);
            Tx = AddPortDef("tx", CyDirection.Output, "tx_count", -1, CySignalType.Analog);
            Shield = AddPortDef("shield", CyDirection.Output, "shield_count", -1, CySignalType.Analog);
            AdcChannel = AddPortDef("adc_channel", CyDirection.Input, "adc_channel_count", -1, CySignalType.Analog);
            // Analog ports without a name string use the overload that takes the signal type
            // directly after the direction.
            Amuxa = AddPortDef("amuxa", CyDirection.Input, CySignalType.Analog);
            Amuxb = AddPortDef("amuxb", CyDirection.Input, CySignalType.Analog);
            Csh = AddPortDef("csh", CyDirection.Input, CySignalType.Analog);
            Cmod = AddPortDef("cmod", CyDirection.Input, CySignalType.Analog);
            ShieldPad = AddPortDef("shield_pad", CyDirection.Input, CySignalType.Analog);
            // dedicated_io follows the same named, -1 pattern as sense, rx, tx, shield and
            // adc_channel.
            DedicatedIo = AddPortDef("dedicated_io", CyDirection.Input, "dedicated_io_count", -1, CySignalType.Analog);
            VrefExt = AddPortDef("vref_ext", CyDirection.Input, CySignalType.Analog);
            VrefPass = AddPortDef("vref_pass", CyDirection.Input, CySignalType.Analog);
            // From here on ports are declared with no signal type argument, unlike the analog ones
            // above.
            DsiSenseOut = AddPortDef("dsi_sense_out", CyDirection.Output);
            DsiSampleOut = AddPortDef("dsi_sample_out", CyDirection.Output);
            DsiSenseIn = AddPortDef("dsi_sense_in", CyDirection.Input);
            DsiSampleIn = AddPortDef("dsi_sample_in", CyDirection.Input);
            DsiCshTank = AddPortDef("dsi_csh_tank", CyDirection.Output);
            DsiCmod = AddPortDef("dsi_cmod", CyDirection.Output);
            DsiHscmp = AddPortDef("dsi_hscmp", CyDirection.Output);
            DsiStart = AddPortDef("dsi_start", CyDirection.Input);
            DsiSampling = AddPortDef("dsi_sampling", CyDirection.Output);
            DsiAdcOn = AddPortDef("dsi_adc_on", CyDirection.Output);
            // dsi_count passes null and 16, the largest fourth argument in this file.
            DsiCount = AddPortDef("dsi_count", CyDirection.Output, null, 16);
            DsiCountValSel = AddPortDef("dsi_count_val_sel", CyDirection.Input);
            CsdTx = AddPortDef("csd_tx", CyDirection.Output);
            CsdTxN = AddPortDef("csd_tx_n", CyDirection.Output);
            // Clock, interrupt and tr_adc_done come after the dsi ports here, whereas SMIF and SCB
            // declare clock first.
            Clock = AddPortDef("clock", CyDirection.Input);
            Interrupt = AddPortDef("interrupt", CyDirection.Output);
            TrAdcDone = AddPortDef("tr_adc_done", CyDirection.Output);
        }
        #endregion
    }
    #endregion
}
