/*
 * Defines the component definitions for the cells named cy_mxs40_opamp_v1_0, cy_mxs40_lcd_v1_0,
 * cy_mxs40_ctdac_v1_0 and v1_10, cy_mxs40_sar_v1_0, cy_mxs40_sarmux_v1_0, cy_mxs40_temp_v1_0 and
 * cy_mxs40_mcwdt_v1_0. Each public constructor registers the cell's ports with direction, signal
 * type and, for buses, a width. Each constructor keeps the returned handles in readonly fields.
 * When the mapper calls CreateMappedComp with an RTL instance, the definition reads the properties
 * it needs from that instance by looking their names up through mapper.DB.NameMgr. It falls back
 * to fixed defaults when a property is absent and builds the matching mapped cell in
 * mapper.DB.MappedDesign under the instance's name. It then passes the RTL instance and the new
 * cell to mapper.MapGeneral before returning the cell.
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
    #region Opamp RTLs

    /// <summary>
    /// Definition of the opamp cell: two analog outputs, two analog inputs and one digital output,
    /// plus three flags read from the instance at mapping time.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("678B600F-E478-5779-BD49-2947407E45D6")]
    internal class CyCompDefMxS40OpampV1_0Rtl : CyCompDef, ICyMappable
    {
        #region Public Constructors

        public CyCompDefMxS40OpampV1_0Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // Out1x and Out10x are both analog outputs; ctb_dsi_comp is the only digital port this
            // definition declares.
            Out1x = AddPortDef("out_1x", CyDirection.OUTPUT, CySignalType.ANALOG);
            Out10x = AddPortDef("out_10x", CyDirection.OUTPUT, CySignalType.ANALOG);
            Vplus = AddPortDef("vplus", CyDirection.INPUT, CySignalType.ANALOG);
            Vminus = AddPortDef("vminus", CyDirection.INPUT, CySignalType.ANALOG);
            CtbDsiComp = AddPortDef("ctb_dsi_comp", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }

        #endregion

        #region Implementation of ICyMappable

        /// <summary>
        /// Reads has_resistor, deepsleep_available and needs_dsab. Each is fetched as an int and
        /// converted with Convert.ToBoolean, so any non-zero value gives true and 0 gives false. A
        /// missing property also gives false. For example, has_resistor = 2 gives true, and an
        /// instance without the property gives false.
        /// </summary>
        public CyComp CreateMappedComp(CyPkMapInternal mapper, CyComp rtlComp)
        {
            var hasResProp = rtlComp.GetProp(mapper.DB.NameMgr.FindName("has_resistor"));
            bool hasRes = hasResProp != null ? Convert.ToBoolean(hasResProp.GetAs<int>()) : false;

            // The deepsleep_available value goes into the local needsDsab and becomes the fourth
            // cell constructor argument. The needs_dsab value below goes into needsDsdb and
            // becomes the fifth, so keep this pairing when editing either lookup.
            var needsDsabProp = rtlComp.GetProp(mapper.DB.NameMgr.FindName("deepsleep_available"));
            bool needsDsab = needsDsabProp != null ? Convert.ToBoolean(needsDsabProp.GetAs<int>()) : false;

            var needsDsdbProp = rtlComp.GetProp(mapper.DB.NameMgr.FindName("needs_dsab"));
            bool needsDsdb = needsDsdbProp != null ? Convert.ToBoolean(needsDsdbProp.GetAs<int>()) : false;

            // The cell is created under the RTL instance's own name, and MapGeneral runs only
            // after construction so it receives the finished cell; its last two arguments are
            // passed as null here, as in every definition in this file.
            var mapped = new CyMxS40OpampV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name, hasRes, needsDsab, needsDsdb);
            mapper.MapGeneral(rtlComp, mapped, null, null);
            return mapped;
        }

        #endregion

        #region Protected Constructors

        /// <summary>
        /// Takes a CyArchiver and hands it to the base constructor; unlike the public constructor,
        /// its body assigns none of the port fields.
        /// </summary>
        protected CyCompDefMxS40OpampV1_0Rtl(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion

        #region Public Constants

        public const string RAW_NAME = "cy_mxs40_opamp_v1_0";

        #endregion

        #region Public Fields

        /// <summary>
        /// Port handles returned by AddPortDef in the public constructor, one per declared port.
        /// </summary>
        public readonly CyPortDef Out1x;
        public readonly CyPortDef Out10x;
        public readonly CyPortDef Vplus;
        public readonly CyPortDef Vminus;
        public readonly CyPortDef CtbDsiComp;

        #endregion
    }

    #endregion

    #region LCD RTLs

    /// <summary>
    /// Definition of the LCD cell: a digital clock input plus com and seg digital output buses
    /// whose widths come from instance properties.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("43BCBE61-9689-57C1-A768-B20DD8A4DABC")]
    internal class CyCompDefMxS40LcdV1_0Rtl : CyCompDef, ICyMappable
    {
        #region Public Constructors

        public CyCompDefMxS40LcdV1_0Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            Clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.DIGITAL);
            // Com and seg pass a property name together with -1 instead of a fixed width. The SAR
            // buses do the opposite and pass null with a number. The names here are the same
            // properties CreateMappedComp reads to size the cell.
            Com   = AddPortDef("com",   CyDirection.OUTPUT, "common_width",  -1, CySignalType.DIGITAL);
            Seg   = AddPortDef("seg",   CyDirection.OUTPUT, "segment_width", -1, CySignalType.DIGITAL);
        }

        #endregion

        #region Implementation of ICyMappable

        /// <summary>
        /// A missing common_width or segment_width each defaults to 1. For example, common_width =
        /// 4 with no segment_width builds the cell with widths 4 and 1.
        /// </summary>
        public CyComp CreateMappedComp(CyPkMapInternal mapper, CyComp rtlComp)
        {
            var commonWidthProp = rtlComp.GetProp(mapper.DB.NameMgr.FindName("common_width"));
            var commonWidth = (commonWidthProp != null) ? commonWidthProp.GetAs<Int32>() : 1;

            var segmentWidthProp = rtlComp.GetProp(mapper.DB.NameMgr.FindName("segment_width"));
            var segmentWidth = (segmentWidthProp != null) ? segmentWidthProp.GetAs<Int32>() : 1;

            var mapped = new CyMxS40LcdV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name, commonWidth, segmentWidth);
            mapper.MapGeneral(rtlComp, mapped, null, null);
            return mapped;
        }

        #endregion

        #region Protected Constructors

        /// <summary>
        /// Archive constructor; it forwards the CyArchiver to the base and leaves Clock, Com and
        /// Seg unassigned in its body.
        /// </summary>
        protected CyCompDefMxS40LcdV1_0Rtl(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion

        #region Public Constants

        public const string RAW_NAME = "cy_mxs40_lcd_v1_0";

        #endregion

        #region Public Fields

        public readonly CyPortDef Clock;
        public readonly CyPortDef Com;
        public readonly CyPortDef Seg;

        #endregion
    }

    #endregion

    #region CTDAC RTLs

    /// <summary>
    /// Definition of the v1_0 CTDAC cell. It has three inputs: clock, ctdrefdrive and the strobe.
    /// It has four outputs: three analog and the digital tr_ctdac_empty.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("3935A8C4-4590-5ED2-9015-4A53E1A9FEC3")]
    internal class CyCompDefMxS40CtdacV1_0Rtl : CyCompDef, ICyMappable
    {
        #region Public Constructors

        public CyCompDefMxS40CtdacV1_0Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            Clock          = AddPortDef("clock",           CyDirection.INPUT,  CySignalType.DIGITAL);
            Ctdrefdrive    = AddPortDef("ctdrefdrive",     CyDirection.INPUT,  CySignalType.ANALOG);
            Ctdrefsense    = AddPortDef("ctdrefsense",     CyDirection.OUTPUT, CySignalType.ANALOG);
            Ctdvout        = AddPortDef("ctdvout",         CyDirection.OUTPUT, CySignalType.ANALOG);
            Ctdvoutsw      = AddPortDef("ctdvoutsw",       CyDirection.OUTPUT, CySignalType.ANALOG);
            DsiCtdacStrobe = AddPortDef("dsi_ctdac_strobe",CyDirection.INPUT,  CySignalType.DIGITAL);
            TrCtdacEmpty   = AddPortDef("tr_ctdac_empty",  CyDirection.OUTPUT, CySignalType.DIGITAL);
        }

        #endregion

        #region Implementation of ICyMappable

        /// <summary>
        /// Reads no instance properties; the cell is built from the mapped design and the instance
        /// name alone.
        /// </summary>
        public CyComp CreateMappedComp(CyPkMapInternal mapper, CyComp rtlComp)
        {
            var mapped = new CyMxS40CtdacV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name);
            mapper.MapGeneral(rtlComp, mapped, null, null);
            return mapped;
        }

        #endregion

        #region Protected Constructors

        protected CyCompDefMxS40CtdacV1_0Rtl(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion

        #region Public Constants

        public const string RAW_NAME = "cy_mxs40_ctdac_v1_0";

        #endregion

        #region Public Fields

        public readonly CyPortDef Clock;
        public readonly CyPortDef Ctdrefdrive;
        public readonly CyPortDef Ctdrefsense;
        public readonly CyPortDef Ctdvout;
        public readonly CyPortDef Ctdvoutsw;
        public readonly CyPortDef DsiCtdacStrobe;
        public readonly CyPortDef TrCtdacEmpty;

        #endregion
    }

    /// <summary>
    /// Definition of the v1_10 CTDAC cell: the same seven ports as the v1_0 definition plus a
    /// digital interrupt_dac output.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("932021DF-3852-506B-8B3F-6C95864AB7D5")]
    internal class CyCompDefMxS40CtdacV1_10Rtl : CyCompDef, ICyMappable
    {
        #region Public Constructors

        public CyCompDefMxS40CtdacV1_10Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            Clock          = AddPortDef("clock",           CyDirection.INPUT,  CySignalType.DIGITAL);
            Ctdrefdrive    = AddPortDef("ctdrefdrive",     CyDirection.INPUT,  CySignalType.ANALOG);
            Ctdrefsense    = AddPortDef("ctdrefsense",     CyDirection.OUTPUT, CySignalType.ANALOG);
            Ctdvout        = AddPortDef("ctdvout",         CyDirection.OUTPUT, CySignalType.ANALOG);
            Ctdvoutsw      = AddPortDef("ctdvoutsw",       CyDirection.OUTPUT, CySignalType.ANALOG);
            DsiCtdacStrobe = AddPortDef("dsi_ctdac_strobe",CyDirection.INPUT,  CySignalType.DIGITAL);
            TrCtdacEmpty   = AddPortDef("tr_ctdac_empty",  CyDirection.OUTPUT, CySignalType.DIGITAL);
            // Interrupt_dac is the only port this definition adds over the v1_0 CTDAC definition.
            InterruptDac   = AddPortDef("interrupt_dac",   CyDirection.OUTPUT, CySignalType.DIGITAL);
        }

        #endregion

        #region Implementation of ICyMappable

        /// <summary>
        /// Builds the same CyMxS40CtdacV1_0Cell type as the v1_0 definition, again reading no
        /// properties, so both raw names produce one cell class.
        /// </summary>
        public CyComp CreateMappedComp(CyPkMapInternal mapper, CyComp rtlComp)
        {
            var mapped = new CyMxS40CtdacV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name);
            mapper.MapGeneral(rtlComp, mapped, null, null);
            return mapped;
        }

        #endregion

        #region Protected Constructors

        protected CyCompDefMxS40CtdacV1_10Rtl(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion

        #region Public Constants

        public const string RAW_NAME = "cy_mxs40_ctdac_v1_10";

        #endregion

        #region Public Fields

        public readonly CyPortDef Clock;
        public readonly CyPortDef Ctdrefdrive;
        public readonly CyPortDef Ctdrefsense;
        public readonly CyPortDef Ctdvout;
        public readonly CyPortDef Ctdvoutsw;
        public readonly CyPortDef DsiCtdacStrobe;
        public readonly CyPortDef TrCtdacEmpty;
        public readonly CyPortDef InterruptDac;

        #endregion
    }

    #endregion

    #region SAR RTLs

    /// <summary>
    /// Definition of the SAR cell with eighteen ports, mixing analog terminals, single-bit digital
    /// controls and status lines, and three fixed-width digital buses.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("D63BEE13-BAA4-5C73-B560-E73CB8A52C1C")]
    internal class CyCompDefMxS40SarV1_0Rtl : CyCompDef, ICyMappable
    {
        #region Public Constructors

        public CyCompDefMxS40SarV1_0Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            Vplus                 = AddPortDef("vplus",                   CyDirection.INPUT,  CySignalType.ANALOG);
            Vminus                = AddPortDef("vminus",                  CyDirection.OUTPUT, CySignalType.ANALOG);
            Vref                  = AddPortDef("vref",                    CyDirection.OUTPUT, CySignalType.ANALOG);
            ExtVref               = AddPortDef("ext_vref",                CyDirection.OUTPUT, CySignalType.ANALOG);
            DsiSarSampleDone      = AddPortDef("dsi_sar_sample_done",     CyDirection.OUTPUT, CySignalType.DIGITAL);
            DsiSarChanIdValid     = AddPortDef("dsi_sar_chan_id_valid",   CyDirection.OUTPUT, CySignalType.DIGITAL);
            DsiSarDataValid       = AddPortDef("dsi_sar_data_valid",      CyDirection.OUTPUT, CySignalType.DIGITAL);
            TrSarOut              = AddPortDef("tr_sar_out",              CyDirection.OUTPUT, CySignalType.DIGITAL);
            // The three bus ports pass null as the width property and a fixed width instead: 12
            // bits for data, 4 for the channel id and 2 for the st_sel input. Every other port
            // here uses the form without a width.
            DsiSarData            = AddPortDef("dsi_sar_data",            CyDirection.OUTPUT, null, 12, CySignalType.DIGITAL);
            DsiSarChanId          = AddPortDef("dsi_sar_chan_id",         CyDirection.OUTPUT, null, 4,  CySignalType.DIGITAL);
            DsiSarCfgStSel        = AddPortDef("dsi_sar_cfg_st_sel",      CyDirection.INPUT,  null, 2,  CySignalType.DIGITAL);
            DsiSarCfgAverage      = AddPortDef("dsi_sar_cfg_average",     CyDirection.INPUT,  CySignalType.DIGITAL);
            DsiSarCfgDifferential = AddPortDef("dsi_sar_cfg_differential",CyDirection.INPUT,  CySignalType.DIGITAL);
            DsiSarSwNegvref       = AddPortDef("dsi_sar_sw_negvref",      CyDirection.INPUT,  CySignalType.DIGITAL);
            DsiSarDataHiloSel     = AddPortDef("dsi_sar_data_hilo_sel",   CyDirection.INPUT,  CySignalType.DIGITAL);
            TrSarIn               = AddPortDef("tr_sar_in",               CyDirection.INPUT,  CySignalType.DIGITAL);
            Clock                 = AddPortDef("clock",                   CyDirection.INPUT,  CySignalType.DIGITAL);
            Interrupt             = AddPortDef("interrupt",               CyDirection.OUTPUT, CySignalType.DIGITAL);
        }

        #endregion

        #region Implementation of ICyMappable

        /// <summary>
        /// Edge_trigger is read as an int and converted like the opamp flags: non-zero gives true,
        /// while 0 or a missing property gives false.
        /// </summary>
        public CyComp CreateMappedComp(CyPkMapInternal mapper, CyComp rtlComp)
        {
            var edgeTriggerProp = rtlComp.GetProp(mapper.DB.NameMgr.FindName("edge_trigger"));
            var edgeTrigger = edgeTriggerProp != null ? Convert.ToBoolean(edgeTriggerProp.GetAs<int>()) : false;

            // Edge_trigger is the only instance property that reaches the SAR cell; the widths of
            // its buses are fixed in the constructor.
            var mapped = new CyMxS40SarV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name, edgeTrigger);
            mapper.MapGeneral(rtlComp, mapped, null, null);
            return mapped;
        }

        #endregion

        #region Protected Constructors

        protected CyCompDefMxS40SarV1_0Rtl(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion

        #region Public Constants

        public const string RAW_NAME = "cy_mxs40_sar_v1_0";

        #endregion

        #region Public Fields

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

        #endregion
    }

    #endregion

    #region SARMUX RTLs

    /// <summary>
    /// Definition of the SAR mux cell: three analog input buses sized by instance properties and
    /// two single analog outputs.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("B9AECFB5-326B-599C-BAF2-6FD3DF64BD98")]
    internal class CyCompDefMxS40SarmuxV1_0Rtl : CyCompDef, ICyMappable
    {
        #region Public Constructors

        public CyCompDefMxS40SarmuxV1_0Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // Muxin_plus and muxin_minus both name the muxin_width property, so the two input
            // buses are sized from the same value. Cmn_neg is sized from its own cmn_neg_width.
            MuxinPlus  = AddPortDef("muxin_plus",  CyDirection.INPUT,  "muxin_width",   -1, CySignalType.ANALOG);
            MuxinMinus = AddPortDef("muxin_minus", CyDirection.INPUT,  "muxin_width",   -1, CySignalType.ANALOG);
            CmnNeg     = AddPortDef("cmn_neg",     CyDirection.INPUT,  "cmn_neg_width", -1, CySignalType.ANALOG);
            MuxoutPlus = AddPortDef("muxout_plus", CyDirection.OUTPUT, CySignalType.ANALOG);
            MuxoutMinus= AddPortDef("muxout_minus",CyDirection.OUTPUT, CySignalType.ANALOG);
        }

        #endregion

        #region Implementation of ICyMappable

        /// <summary>
        /// Defaults when a property is missing are muxin_width 4, cmn_neg_width 1 and input_mode
        /// "1". For example, an instance with only muxin_width = 8 builds the cell with 8, 1 and
        /// "1".
        /// </summary>
        public CyComp CreateMappedComp(CyPkMapInternal mapper, CyComp rtlComp)
        {
            var muxInWidthProp = rtlComp.GetProp(mapper.DB.NameMgr.FindName("muxin_width"));
            var muxInWidth = (muxInWidthProp != null) ? muxInWidthProp.GetAs<Int32>() : 4;

            var cmnNegWidthProp = rtlComp.GetProp(mapper.DB.NameMgr.FindName("cmn_neg_width"));
            var cmnNegWidth = (cmnNegWidthProp != null) ? cmnNegWidthProp.GetAs<Int32>() : 1;

            // Input_mode is read as a string rather than an int and passed to the cell
            // unconverted, so its default is the string "1", not a number.
            var inputModeProp = rtlComp.GetProp(mapper.DB.NameMgr.FindName("input_mode"));
            var inputMode = (inputModeProp != null) ? inputModeProp.GetAs<String>() : "1";

            var mapped = new CyMxS40SarmuxV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name, muxInWidth, cmnNegWidth, inputMode);
            mapper.MapGeneral(rtlComp, mapped, null, null);
            return mapped;
        }

        #endregion

        #region Protected Constructors

        protected CyCompDefMxS40SarmuxV1_0Rtl(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion

        #region Public Constants

        public const string RAW_NAME = "cy_mxs40_sarmux_v1_0";

        #endregion

        #region Public Fields

        /// <summary>
        /// MuxinPlus, MuxinMinus and CmnNeg are the property-sized buses; MuxoutPlus and
        /// MuxoutMinus were declared without a width argument.
        /// </summary>
        public readonly CyPortDef MuxinPlus;
        public readonly CyPortDef MuxinMinus;
        public readonly CyPortDef CmnNeg;
        public readonly CyPortDef MuxoutPlus;
        public readonly CyPortDef MuxoutMinus;

        #endregion
    }

    #endregion

    #region TEMP RTLs

    /// <summary>
    /// Definition of the temperature cell with a single analog output, temp.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("A12FF6EE-0C9F-59F9-8A93-AE190A214527")]
    internal class CyCompDefMxS40TempV1_0Rtl : CyCompDef, ICyMappable
    {
        #region Public Constructors

        public CyCompDefMxS40TempV1_0Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            Temp = AddPortDef("temp", CyDirection.OUTPUT, CySignalType.ANALOG);
        }

        #endregion

        #region Implementation of ICyMappable

        /// <summary>
        /// Reads no properties; only the instance name reaches the cell before MapGeneral is
        /// applied.
        /// </summary>
        public CyComp CreateMappedComp(CyPkMapInternal mapper, CyComp rtlComp)
        {
            var mapped = new CyMxS40TempV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name);
            mapper.MapGeneral(rtlComp, mapped, null, null);
            return mapped;
        }

        #endregion

        #region Protected Constructors

        protected CyCompDefMxS40TempV1_0Rtl(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion

        #region Public Constants

        public const string RAW_NAME = "cy_mxs40_temp_v1_0";

        #endregion

        #region Public Fields

        public readonly CyPortDef Temp;

        #endregion
    }

    #endregion

    #region MCWDT RTLs

    /// <summary>
    /// Definition of the MCWDT cell with a single digital interrupt output.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("A3E1AD30-A62D-5495-9EC3-01DB73481BEB")]
    internal class CyCompDefMxS40McwdtV1_0Rtl : CyCompDef, ICyMappable
    {
        #region Public Constructors

        public CyCompDefMxS40McwdtV1_0Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }

        #endregion

        #region Implementation of ICyMappable

        /// <summary>
        /// Like the temperature and CTDAC definitions, builds its cell from the instance name alone
        /// and then calls MapGeneral with null for the last two arguments.
        /// </summary>
        public CyComp CreateMappedComp(CyPkMapInternal mapper, CyComp rtlComp)
        {
            var mapped = new CyMxS40McwdtV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name);
            mapper.MapGeneral(rtlComp, mapped, null, null);
            return mapped;
        }

        #endregion

        #region Protected Constructors

        /// <summary>
        /// Archive constructor; it forwards the CyArchiver to the base and does not assign
        /// Interrupt in its body.
        /// </summary>
        protected CyCompDefMxS40McwdtV1_0Rtl(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion

        #region Public Constants

        public const string RAW_NAME = "cy_mxs40_mcwdt_v1_0";

        #endregion

        #region Public Fields

        public readonly CyPortDef Interrupt;

        #endregion
    }

    #endregion
}
