/*
 * Describes several analog and mixed-signal hardware blocks as component definitions, each a
 * CyCompDef subclass that passes its raw name string to the base and then registers its terminals
 * through AddPortDef. Each port call gives a terminal name, a direction and an analog or digital
 * signal type, and multi-bit ports also give a width. The returned port definitions are kept in
 * readonly fields so other code can reach the ports directly instead of looking them up by string.
 * Every class also has a protected constructor that hands a CyArchiver to the base and assigns
 * none of the port fields itself.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// Delta-sigma modulator definition under the v3_0 raw name; its fourteen ports match those of
    /// the v4_0 class below, which adds one more.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("AE84588B-BD75-427a-9489-39C28063244B")]
    class CyCompDefP3DsModV3Rtl : CyCompDef
    {
        /// <summary>
        /// Passed to the base constructor as the component's raw name, so changing it changes which
        /// component this definition is registered as.
        /// </summary>
        public const string RAW_NAME = "cy_psoc3_ds_mod_v3_0";
        /// <summary>
        /// The external pin terminal names are public constants, so code elsewhere can refer to
        /// these two terminals without repeating the literals; the constructor uses the same
        /// constants.
        /// </summary>
        public const string EXT_PIN_ONE_TERM_NAME = "ext_pin_1";
        public const string EXT_PIN_TWO_TERM_NAME = "ext_pin_2";
        /// <summary>
        /// Readonly, so in this class's code they are assigned only in the design constructor
        /// below.
        /// </summary>
        public readonly CyPortDef VPlus, VMinus, AClock, ModBit,
            ResetUdb, ResetDec, DecClock, ModDat, DOutUdb,
            ExtClkCpUdb, ClkUdb, ExtVssa, ExtPin1, ExtPin2;
        /// <summary>
        /// Assigns no port fields, so any port values come only from what the base does with the
        /// archiver.
        /// </summary>
        protected CyCompDefP3DsModV3Rtl(CyArchiver ar) : base(ar) { }
        /// <summary>
        /// Each AddPortDef call registers one terminal on this definition and returns its port
        /// definition, which is stored in the matching field.
        /// </summary>
        public CyCompDefP3DsModV3Rtl(DralaLix design) : base(design, RAW_NAME)
        {
            AClock = AddPortDef("aclock", CyDirection.INPUT, CySignalType.DIGITAL);
            VPlus = AddPortDef("vplus", CyDirection.INPUT, CySignalType.ANALOG);
            VMinus = AddPortDef("vminus", CyDirection.INPUT, CySignalType.ANALOG);
            ModBit = AddPortDef("modbit", CyDirection.INPUT, CySignalType.DIGITAL);
            ResetUdb = AddPortDef("reset_udb", CyDirection.INPUT, CySignalType.DIGITAL);
            ResetDec = AddPortDef("reset_dec", CyDirection.INPUT, CySignalType.DIGITAL);
            DecClock = AddPortDef("dec_clock", CyDirection.OUTPUT, CySignalType.DIGITAL);
            // The two outputs here are buses: mod_dat is declared 4 bits wide and dout_udb 8 bits
            // wide, passing null for the name argument before the numeric width.
            ModDat = AddPortDef("mod_dat", CyDirection.OUTPUT, null, 4, CySignalType.DIGITAL);
            DOutUdb = AddPortDef("dout_udb", CyDirection.OUTPUT, null, 8, CySignalType.DIGITAL);
            ExtClkCpUdb = AddPortDef("extclk_cp_udb", CyDirection.INPUT, CySignalType.DIGITAL);
            ClkUdb = AddPortDef("clk_udb", CyDirection.INPUT, CySignalType.DIGITAL);
            ExtVssa = AddPortDef("ext_vssa", CyDirection.INPUT, CySignalType.ANALOG);
            ExtPin1 = AddPortDef(EXT_PIN_ONE_TERM_NAME, CyDirection.INPUT, CySignalType.ANALOG);
            ExtPin2 = AddPortDef(EXT_PIN_TWO_TERM_NAME, CyDirection.INPUT, CySignalType.ANALOG);
        }
    }

    /// <summary>
    /// Same port set as the v3 class plus a qtz_ref analog input; despite having no version in the
    /// class name, it registers under the v4_0 raw name.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("EC124586-B303-47d7-AF02-54524B1C8168")]
    class CyCompDefP3DsModRtl : CyCompDef
    {
        /// <summary>
        /// This class, not the V3 one, is the definition for the v4_0 modulator.
        /// </summary>
        public const string RAW_NAME = "cy_psoc3_ds_mod_v4_0";
        public const string EXT_PIN_ONE_TERM_NAME = "ext_pin_1";
        public const string EXT_PIN_TWO_TERM_NAME = "ext_pin_2";
        public readonly CyPortDef VPlus, VMinus, AClock, ModBit,
            ResetUdb, ResetDec, DecClock, ModDat, DOutUdb,
            ExtClkCpUdb, ClkUdb, ExtVssa, ExtPin1, ExtPin2, QtzRef;
        protected CyCompDefP3DsModRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP3DsModRtl(DralaLix design) : base(design, RAW_NAME)
        {
            AClock = AddPortDef("aclock", CyDirection.INPUT, CySignalType.DIGITAL);
            VPlus = AddPortDef("vplus", CyDirection.INPUT, CySignalType.ANALOG);
            VMinus = AddPortDef("vminus", CyDirection.INPUT, CySignalType.ANALOG);
            ModBit = AddPortDef("modbit", CyDirection.INPUT, CySignalType.DIGITAL);
            ResetUdb = AddPortDef("reset_udb", CyDirection.INPUT, CySignalType.DIGITAL);
            ResetDec = AddPortDef("reset_dec", CyDirection.INPUT, CySignalType.DIGITAL);
            DecClock = AddPortDef("dec_clock", CyDirection.OUTPUT, CySignalType.DIGITAL);
            ModDat = AddPortDef("mod_dat", CyDirection.OUTPUT, null, 4, CySignalType.DIGITAL);
            DOutUdb = AddPortDef("dout_udb", CyDirection.OUTPUT, null, 8, CySignalType.DIGITAL);
            ExtClkCpUdb = AddPortDef("extclk_cp_udb", CyDirection.INPUT, CySignalType.DIGITAL);
            ClkUdb = AddPortDef("clk_udb", CyDirection.INPUT, CySignalType.DIGITAL);
            ExtVssa = AddPortDef("ext_vssa", CyDirection.INPUT, CySignalType.ANALOG);
            ExtPin1 = AddPortDef(EXT_PIN_ONE_TERM_NAME, CyDirection.INPUT, CySignalType.ANALOG);
            ExtPin2 = AddPortDef(EXT_PIN_TWO_TERM_NAME, CyDirection.INPUT, CySignalType.ANALOG);
            // The one port that the v3_0 definition lacks.
            QtzRef = AddPortDef("qtz_ref", CyDirection.INPUT, CySignalType.ANALOG);
        }
    }

    /// <summary>
    /// Definition for the 8-bit voltage/current DAC, with separate analog voltage and current
    /// outputs and digital data, strobe and control inputs.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("5128FEA1-79C7-4f15-996D-7C7C3DACA645")]
    class CyCompDefP3VidacRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc3_vidac8_v1_0";
        public const string REGDATA_NAME = "reg_data";
        public readonly CyPortDef
            VOut, IOut, Data, Strobe, StrobeUdb, Dir, Off, Reset;
        protected CyCompDefP3VidacRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP3VidacRtl(DralaLix design) : base(design, RAW_NAME)
        {
            VOut = AddPortDef("vout", CyDirection.OUTPUT, CySignalType.ANALOG);
            IOut = AddPortDef("iout", CyDirection.OUTPUT, CySignalType.ANALOG);
            // Data input is an 8-bit bus, the only multi-bit port on this block.
            Data = AddPortDef("data", CyDirection.INPUT, null, 8, CySignalType.DIGITAL);
            Strobe = AddPortDef("strobe", CyDirection.INPUT, CySignalType.DIGITAL);
            StrobeUdb = AddPortDef("strobe_udb", CyDirection.INPUT, CySignalType.DIGITAL);
            // Field names Dir and Off differ from their terminal strings idir and ioff, so
            // string-based lookups must use the terminal names.
            Dir = AddPortDef("idir", CyDirection.INPUT, CySignalType.DIGITAL);
            Off = AddPortDef("ioff", CyDirection.INPUT, CySignalType.DIGITAL);
            Reset = AddPortDef("reset", CyDirection.INPUT, CySignalType.DIGITAL);
        }
    }

    /// <summary>
    /// Switched-capacitor block definition with two analog inputs, four digital inputs, and one
    /// analog and one digital output.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("47F54C2E-BC16-435f-B953-B16B859E8D8C")]
    class CyCompDefP3ScblockRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc3_scblock_v1_0";
        public readonly CyPortDef 
            VRef, VIn, AClk, BstClk, ClkUdb, ModOut, VOut, DynCntl;
        protected CyCompDefP3ScblockRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP3ScblockRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            VRef = AddPortDef("vref", CyDirection.INPUT, CySignalType.ANALOG);
            VIn = AddPortDef("vin", CyDirection.INPUT, CySignalType.ANALOG);
            AClk = AddPortDef("aclk", CyDirection.INPUT, CySignalType.DIGITAL);
            BstClk = AddPortDef("bst_clk", CyDirection.INPUT, CySignalType.DIGITAL);
            ClkUdb = AddPortDef("clk_udb", CyDirection.INPUT, CySignalType.DIGITAL);
            DynCntl = AddPortDef("dyn_cntl", CyDirection.INPUT, CySignalType.DIGITAL);
            // The field ModOut maps to the terminal named modout_sync, not modout.
            ModOut = AddPortDef("modout_sync", CyDirection.OUTPUT, CySignalType.DIGITAL);
            VOut = AddPortDef("vout", CyDirection.OUTPUT, CySignalType.ANALOG);
        }
    }

    /// <summary>
    /// Comparator definition taking two analog inputs, two digital clock inputs, and producing a
    /// single digital output.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("5C1A1D88-F81B-4bbc-AC40-66101DEFB61C")]
    class CyCompDefP3ComparatorRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc3_ctcomp_v1_0";
        public readonly CyPortDef
            VPlus, VMinus, CmpOut, ClkUdb, Clock;
        protected CyCompDefP3ComparatorRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP3ComparatorRtl(DralaLix design) : base(design, RAW_NAME)
        {
            VPlus = AddPortDef("vplus", CyDirection.INPUT, CySignalType.ANALOG);
            VMinus = AddPortDef("vminus", CyDirection.INPUT, CySignalType.ANALOG);
            CmpOut = AddPortDef("cmpout", CyDirection.OUTPUT, CySignalType.DIGITAL);
            ClkUdb = AddPortDef("clk_udb", CyDirection.INPUT, CySignalType.DIGITAL);
            Clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.DIGITAL);
        }
    }

    /// <summary>
    /// Analog mux definition; unlike the other blocks, its multi-bit ports get their width from a
    /// design parameter instead of a fixed number.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("AEE17C8B-6A53-4f02-8F4E-DE10A5B64A84")]
    class CyCompDefP3AmuxRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc3_amux_v1_0";
        /// <summary>
        /// Public parameter and mode names are kept as constants here for code that works with this
        /// component; the constructor itself does not read them.
        /// </summary>
        public const string INIT_NAME = "init_mux_sel";
        public const string APITYPE_NAME = "api_type";
        public const string ONE_INPUT_ACTIVE = "one_active";
        public const string CONNECT_MODE = "connect_mode";
        public readonly CyPortDef MuxIn, VOut, HwCtrlEn;
        protected CyCompDefP3AmuxRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP3AmuxRtl(DralaLix design) : base(design, RAW_NAME)
        {
            // Looks up the muxin_width name once through the design's name manager; both bus ports
            // below are given this same parameter, so their widths follow one setting.
            CyName muxWidthParam = new CyName(design.NameMgr.FindName("muxin_width"));
            // The muxin port is INOUT rather than INPUT; the width argument is the parameter, with
            // -1 in place of the fixed width that other buses supply.
            MuxIn = AddPortDef("muxin", CyDirection.INOUT, muxWidthParam, -1,
                CySignalType.ANALOG);
            VOut = AddPortDef("vout", CyDirection.INOUT, CySignalType.ANALOG);
            // Digital hardware-control enable bus, declared with the same width parameter as
            // muxin.
            HwCtrlEn = AddPortDef("hw_ctrl_en", CyDirection.INPUT, muxWidthParam, -1,
                CySignalType.DIGITAL);
        }
    }

    /// <summary>
    /// Analog buffer definition with two analog inputs and one analog output.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("27EEBF72-5505-4527-BAAA-86C4DFE3CC7C")]
    class CyCompDefP3AbufRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc3_abuf_v1_0";
        public readonly CyPortDef VPlus, VMinus, VOut;
        protected CyCompDefP3AbufRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP3AbufRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            VPlus = AddPortDef("vplus", CyDirection.INPUT, CySignalType.ANALOG);
            VMinus = AddPortDef("vminus", CyDirection.INPUT, CySignalType.ANALOG);
            VOut = AddPortDef("vout", CyDirection.OUTPUT, CySignalType.ANALOG);
        }
    }

    /// <summary>
    /// Buffer definition with analog channel and reference inputs, an analog output and one digital
    /// control input.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("BED67DCC-EE24-4adc-A0E4-A4CC73E6B7B6")]
    class CyCompDefP3CsAbufRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc3_csabuf_v1_0";
        public readonly CyPortDef 
            VChan, VRef, VOut, SwOn;
        protected CyCompDefP3CsAbufRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP3CsAbufRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            VChan = AddPortDef("vchan", CyDirection.INPUT, CySignalType.ANALOG);
            VRef = AddPortDef("vref", CyDirection.INPUT, CySignalType.ANALOG);
            VOut = AddPortDef("vout", CyDirection.OUTPUT, CySignalType.ANALOG);
            // The only digital port on this block.
            SwOn = AddPortDef("swon", CyDirection.INPUT, CySignalType.DIGITAL);
        }
    }

    /// <summary>
    /// Voltage reference definition; it registers a single analog output and no inputs.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("7319E0CD-D056-44c9-837B-DD3FF90D7D0F")]
    class CyCompDefP3VrefRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_vref_v1_0";
        public readonly CyPortDef VOut;
        protected CyCompDefP3VrefRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP3VrefRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            VOut = AddPortDef("vout", CyDirection.OUTPUT, CySignalType.ANALOG);
        }
    }

    /// <summary>
    /// Low-pass filter definition with one analog input and one analog output.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("1A647557-317B-4743-B674-578FAD890B5C")]
    class CyCompDefP3LpfRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc3_lpf_v1_0";
        public readonly CyPortDef VIn, VOut;
        protected CyCompDefP3LpfRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP3LpfRtl(DralaLix design) 
            : base(design, RAW_NAME)
        {
            VIn = AddPortDef("vin", CyDirection.INPUT, CySignalType.ANALOG);
            VOut = AddPortDef("vout", CyDirection.OUTPUT, CySignalType.ANALOG);
        }
    }
}
