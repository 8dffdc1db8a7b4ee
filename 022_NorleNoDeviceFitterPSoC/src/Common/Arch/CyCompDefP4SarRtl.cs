/*
 * Declares seven component definitions, each a CyCompDef subclass with its own RAW_NAME string.
 * Each public constructor passes the design and that RAW_NAME to the base, then registers every
 * port through AddPortDef and keeps the returned CyPortDef in a public readonly field. Each class
 * also has a protected constructor that hands a CyArchiver straight to the base. Every port gets a
 * name, a direction and a signal type (Analog or Wire); some calls use a longer overload that also
 * takes a CyName or null and an integer. Classes whose RAW_NAME differs only by a version suffix
 * are separate types with their own port lists.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// The Guid attribute fixes the value of this type's Type.GUID, so the value stays the same
    /// even if the class is renamed; the other classes below carry their own distinct GUIDs.
    /// </summary>
    [Guid("66662EA0-A465-4103-B2E9-4ECE7E4F040D")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyCompDefP4SarRtl : CyCompDef
    {
        #region Constructors

        /// <summary>
        /// Passes the archiver straight to the base. It assigns none of the readonly port fields
        /// itself.
        /// </summary>
        protected CyCompDefP4SarRtl(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// The base call runs first, so the component already carries RAW_NAME before any port is
        /// added. Each port field is then assigned once, and readonly keeps it from being
        /// reassigned later.
        /// </summary>
        public CyCompDefP4SarRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            VPlus = AddPortDef("vplus", CyDirection.Input, CySignalType.Analog);
            VMinus = AddPortDef("vminus", CyDirection.Input, CySignalType.Analog);
            VRef = AddPortDef("vref", CyDirection.Input, CySignalType.Analog);
            // Uses the public EXT_PIN_NAME constant rather than a literal, so code outside the
            // class can name this port through the constant.
            ExtVRef = AddPortDef(CyCompDefP4SarRtl.EXT_PIN_NAME, CyDirection.Input, CySignalType.Analog);
            Clock = AddPortDef("clock", CyDirection.Input, CySignalType.Wire);
            SampleDone = AddPortDef("sample_done", CyDirection.Output, CySignalType.Wire);
            ChanIdValid = AddPortDef("chan_id_valid", CyDirection.Output, CySignalType.Wire);
            // Uses the longer overload with a null CyName and the integer 4, where the single-wire
            // ports above use the three-argument form.
            ChanId = AddPortDef("chan_id", CyDirection.Output, null, 4, CySignalType.Wire);
            DataValid = AddPortDef("data_valid", CyDirection.Output, CySignalType.Wire);
            // Same overload as chan_id but with the integer 12.
            Data = AddPortDef("data", CyDirection.Output, null, 12, CySignalType.Wire);
            EosIntr = AddPortDef("eos_intr", CyDirection.Output, CySignalType.Wire);
            Irq = AddPortDef("irq", CyDirection.Output, CySignalType.Wire);
            SwNegVRef = AddPortDef("sw_negvref", CyDirection.Input, CySignalType.Wire);
            // Same overload again, here with the integer 2.
            CfgStSel = AddPortDef("cfg_st_sel", CyDirection.Input, null, 2, CySignalType.Wire);
            CfgAverage = AddPortDef("cfg_average", CyDirection.Input, CySignalType.Wire);
            CfgResolution = AddPortDef("cfg_resolution", CyDirection.Input, CySignalType.Wire);
            CfgDifferential = AddPortDef("cfg_differential", CyDirection.Input, CySignalType.Wire);
            Trigger = AddPortDef("trigger", CyDirection.Input, CySignalType.Wire);
            DataHiloSel = AddPortDef("data_hilo_sel", CyDirection.Input, CySignalType.Wire);
        }

        #endregion Constructors

        #region Constants

        /// <summary>
        /// Passed to the base constructor; it is the only thing that tells this definition apart
        /// from the other six by name.
        /// </summary>
        public const string RAW_NAME = "cy_psoc4_sar_v1_0";

        public const string EXT_PIN_NAME = "ext_vref";

        #endregion Constants

        #region Port Defs

        /// <summary>
        /// Filled only by the design constructor, in the same order as the AddPortDef calls.
        /// </summary>
        public readonly CyPortDef VPlus;
        public readonly CyPortDef VMinus;
        public readonly CyPortDef VRef;
        public readonly CyPortDef ExtVRef;
        public readonly CyPortDef Clock;
        public readonly CyPortDef SampleDone;
        public readonly CyPortDef ChanIdValid;
        public readonly CyPortDef ChanId;
        public readonly CyPortDef DataValid;
        public readonly CyPortDef Data;
        public readonly CyPortDef EosIntr;
        public readonly CyPortDef Irq;
        public readonly CyPortDef SwNegVRef;
        public readonly CyPortDef CfgStSel;
        public readonly CyPortDef CfgAverage;
        public readonly CyPortDef CfgResolution;
        public readonly CyPortDef CfgDifferential;
        public readonly CyPortDef Trigger;
        public readonly CyPortDef DataHiloSel;
        #endregion Port Defs
    }
    /// <summary>
    /// Here CyTypeMapper comes before Guid, unlike the class above; attribute order has no effect
    /// in C#.
    /// </summary>
    [CyTypeMapper]
    [Guid("D5682859-25F5-4a51-B122-B2645F33F809")]
    [CySerializable]
    internal class CyCompDefP4HalfUabRtl : CyCompDef
    {
        #region Constructors

        protected CyCompDefP4HalfUabRtl(CyArchiver ar)
            : base(ar)
        {
        }

        public CyCompDefP4HalfUabRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // Unlike the SAR class, every port up to comp uses the five-argument overload, each
            // with a null CyName and the integer 0.
            X0 = AddPortDef("x0", CyDirection.Input, null, 0, CySignalType.Analog);
            X1 = AddPortDef("x1", CyDirection.Input, null, 0, CySignalType.Analog);
            X2 = AddPortDef("x2", CyDirection.Input, null, 0, CySignalType.Analog);
            X3 = AddPortDef("x3", CyDirection.Input, null, 0, CySignalType.Analog);
            Ref = AddPortDef("ref", CyDirection.Input, null, 0, CySignalType.Analog);
            Agnd = AddPortDef("agnd", CyDirection.Input, null, 0, CySignalType.Analog);
            Vout = AddPortDef("vout", CyDirection.Output, null, 0, CySignalType.Analog);
            Couple = AddPortDef("couple", CyDirection.Inout, null, 0, CySignalType.Analog);
            Clock = AddPortDef("clock", CyDirection.Input, null, 0, CySignalType.Wire);
            // ClockFlags is set on the CyPortDef returned a line earlier, so this must follow the
            // Clock assignment. Both flags are combined with a bitwise OR, and clock is the only
            // port in this file that receives ClockFlags.
            Clock.ClockFlags =  PortDefClockFlags.NEED_BUS_CLOCK | 
                                PortDefClockFlags.NEED_INTERNAL_CLOCK;
            ModbitAB = AddPortDef("modbitab", CyDirection.Input, null, 0, CySignalType.Wire);
            ModbitC = AddPortDef("modbitc", CyDirection.Input, null, 0, CySignalType.Wire);
            Trigger = AddPortDef("trigger", CyDirection.Input, null, 0, CySignalType.Wire);
            Strobe = AddPortDef("strobe", CyDirection.Input, null, 0, CySignalType.Wire);
            Comp = AddPortDef("comp", CyDirection.Output, null, 0, CySignalType.Wire);
            // The last three ports switch back to the three-argument overload. Their field names
            // (TrUabTrigOut, TrUabIntr) differ from their port names "uab_trig_out" and
            // "uab_dac_intr".
            UabValid = AddPortDef("uab_valid", CyDirection.Output, CySignalType.Wire);
            TrUabTrigOut = AddPortDef("uab_trig_out", CyDirection.Output, CySignalType.Wire);
            TrUabIntr = AddPortDef("uab_dac_intr", CyDirection.Output, CySignalType.Wire);
        }

        #endregion Constructors

        #region Constants

        /// <summary>
        /// Separate from the SAR RAW_NAME, so each class registers its own component name.
        /// </summary>
        public const string RAW_NAME = "cy_psoc4_half_uab_v1_0";

        #endregion Constants

        #region Port Defs

        public readonly CyPortDef X0;
        public readonly CyPortDef X1;
        public readonly CyPortDef X2;
        public readonly CyPortDef X3;
        public readonly CyPortDef Ref;
        public readonly CyPortDef Agnd;
        public readonly CyPortDef Vout;
        public readonly CyPortDef Couple;
        public readonly CyPortDef Clock;
        public readonly CyPortDef ModbitAB;
        public readonly CyPortDef ModbitC;
        public readonly CyPortDef Trigger;
        public readonly CyPortDef Strobe;
        public readonly CyPortDef Comp;
        public readonly CyPortDef UabValid;
        public readonly CyPortDef TrUabTrigOut;
        public readonly CyPortDef TrUabIntr;
        
        #endregion Port Defs
    }
    /// <summary>
    /// Defines two input wires and two output wires, all through the short overload.
    /// </summary>
    [Guid("9307F28A-8CD8-451F-9839-79A69BAF484D")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyCompDefP4DecimatorRtl : CyCompDef
    {
        #region Constructors

        protected CyCompDefP4DecimatorRtl(CyArchiver ar)
            : base(ar)
        {
        }

        public CyCompDefP4DecimatorRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            Valid = AddPortDef("valid", CyDirection.Input, CySignalType.Wire);
            Incr = AddPortDef("incr", CyDirection.Input, CySignalType.Wire);
            Reset = AddPortDef("reset", CyDirection.Output, CySignalType.Wire);
            Intr = AddPortDef("intr", CyDirection.Output, CySignalType.Wire);
        }

        #endregion Constructors

        #region Constants

        /// <summary>
        /// Differs from CyCompDefP4DecimatorV11Rtl's RAW_NAME only in its version suffix.
        /// </summary>
        public const string RAW_NAME = "cy_psoc4_decimator_v1_0";

        #endregion Constants

        #region Port Defs

        public readonly CyPortDef Valid;
        public readonly CyPortDef Incr;
        public readonly CyPortDef Reset;
        public readonly CyPortDef Intr;

        #endregion Port Defs
    }

    /// <summary>
    /// Same ports as CyCompDefP4DecimatorRtl plus a trigger input.
    /// </summary>
    [Guid("4E64AFA4-8056-4223-B688-242348D8082E")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyCompDefP4DecimatorV11Rtl : CyCompDef
    {
        #region Constructors

        protected CyCompDefP4DecimatorV11Rtl(CyArchiver ar)
            : base(ar)
        {
        }

        public CyCompDefP4DecimatorV11Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            Valid = AddPortDef("valid", CyDirection.Input, CySignalType.Wire);
            Incr = AddPortDef("incr", CyDirection.Input, CySignalType.Wire);
            // The added trigger sits between the inputs and the outputs, so the order differs from
            // the v1_0 decimator.
            Trigger = AddPortDef("trigger", CyDirection.Input, CySignalType.Wire);
            Reset = AddPortDef("reset", CyDirection.Output, CySignalType.Wire);
            Intr = AddPortDef("intr", CyDirection.Output, CySignalType.Wire);
        }

        #endregion Constructors

        #region Constants

        /// <summary>
        /// This string ends in v1_10, not v1_1.
        /// </summary>
        public const string RAW_NAME = "cy_psoc4_decimator_v1_10";

        #endregion Constants

        #region Port Defs

        public readonly CyPortDef Valid;
        public readonly CyPortDef Incr;
        public readonly CyPortDef Trigger;
        public readonly CyPortDef Reset;
        public readonly CyPortDef Intr;

        #endregion Port Defs
    }
    /// <summary>
    /// The smallest definition here: one analog output and no wire ports.
    /// </summary>
    [Guid("13C6FB9E-06CC-44a7-95F5-C86BCDD90068")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyCompDefP4PRefRtl : CyCompDef
    {
        #region Constructors

        protected CyCompDefP4PRefRtl(CyArchiver ar)
            : base(ar)
        {
        }

        public CyCompDefP4PRefRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // The field is named VOut, while the half UAB class uses Vout for its port of the same
            // name.
            VOut = AddPortDef("vout", CyDirection.Output, CySignalType.Analog);
        }

        #endregion Constructors

        #region Constants

        public const string RAW_NAME = "cy_psoc4_pref_v1_0";

        #endregion Constants

        #region Port Defs

        public readonly CyPortDef VOut;

        #endregion Port Defs
    }
    /// <summary>
    /// Ports fall into three groups: analog pins, the sample and sense wires, and the two clocks
    /// with irq.
    /// </summary>
    [CyTypeMapper]
    [Guid("FC161717-430A-4e8a-85D9-8F5725DFFC94")]
    [CySerializable]
    internal class CyCompDefP4CSDRtl : CyCompDef
    {
        #region Constructors

        protected CyCompDefP4CSDRtl(CyArchiver ar)
            : base(ar)
        {
        }

        public CyCompDefP4CSDRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // FindName is called on the design's NameMgr before any port is added, and each result
            // is wrapped in a new CyName.
            CyName sensorsCountParamName = new CyName(design.NameMgr.FindName("sensors_count"));
            CyName shieldCountParamName  = new CyName(design.NameMgr.FindName("shield_count"));
            
            // Source and shield pass a looked-up CyName with the integer -1, so these two ports
            // are tied to a design name rather than a fixed integer.
            Source      = AddPortDef("source", CyDirection.Input,   sensorsCountParamName, -1, CySignalType.Analog);
            Shield      = AddPortDef("shield", CyDirection.Output,  shieldCountParamName,  -1, CySignalType.Analog);
            AmuxA       = AddPortDef("amuxa",  CyDirection.Input,   CySignalType.Analog);
            // This port and the next use the class's CMOD_PIN and SHIELD_TANK_PIN constants, while
            // CyCompDefP4CSDV11Rtl writes the same two names as literals.
            Csh         = AddPortDef(SHIELD_TANK_PIN, CyDirection.Input,   CySignalType.Analog);
            CMod        = AddPortDef(CMOD_PIN,  CyDirection.Input,   CySignalType.Analog);
                                    
            SampleIn    = AddPortDef("sample_in", CyDirection.Input, CySignalType.Wire);
            SenseIn     = AddPortDef("sense_in", CyDirection.Input,  CySignalType.Wire);
            SampleOut   = AddPortDef("sample_out", CyDirection.Output, CySignalType.Wire);
            SenseOut    = AddPortDef("sense_out", CyDirection.Output, CySignalType.Wire);
            
            Clk1        = AddPortDef("clk1", CyDirection.Input, CySignalType.Wire);
            Clk2        = AddPortDef("clk2", CyDirection.Input, CySignalType.Wire);
            Irq         = AddPortDef("irq",   CyDirection.Output, CySignalType.Wire);
        }

        #endregion Constructors

        #region Constants

        public const string RAW_NAME = "cy_psoc4_csd_v1_0";
        /// <summary>
        /// Public so code outside the class can name the cmod and csh ports without repeating the
        /// strings.
        /// </summary>
        public const string CMOD_PIN = "cmod";
        public const string SHIELD_TANK_PIN = "csh";

        #endregion Constants

        #region Port Defs
        public readonly CyPortDef Source;
        public readonly CyPortDef Shield;
        public readonly CyPortDef AmuxA;
        public readonly CyPortDef Csh;
        public readonly CyPortDef CMod;
        public readonly CyPortDef SampleIn;
        public readonly CyPortDef SenseIn;
        public readonly CyPortDef SampleOut;
        public readonly CyPortDef SenseOut;
        public readonly CyPortDef Clk1;
        public readonly CyPortDef Clk2;
        public readonly CyPortDef Irq;
        #endregion Port Defs
    }

    /// <summary>
    /// Extends the v1_0 CSD port set: source becomes sense, and rx, tx and amuxb are added. Tx is
    /// an output like shield.
    /// </summary>
    [Guid("1D3AB583-F05B-465F-AC08-CC6EE28E3B64")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyCompDefP4CSDV11Rtl : CyCompDef
    {
        #region Constructors

        protected CyCompDefP4CSDV11Rtl(CyArchiver ar)
            : base(ar)
        {
        }

        public CyCompDefP4CSDV11Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // Four names are looked up here, one for each port that passes a CyName.
            CyName sensorsCountParamName = new CyName(design.NameMgr.FindName("sensors_count"));
            CyName rxCountParamName      = new CyName(design.NameMgr.FindName("rx_count"));
            CyName txCountParamName      = new CyName(design.NameMgr.FindName("tx_count"));
            CyName shieldCountParamName = new CyName(design.NameMgr.FindName("shield_count"));
            
            // Sense, rx, tx and shield each take their own looked-up CyName with -1; the remaining
            // ports use the three-argument overload.
            Sense       = AddPortDef("sense", CyDirection.Input, sensorsCountParamName, -1, CySignalType.Analog);
            Rx          = AddPortDef("rx", CyDirection.Input, rxCountParamName, -1, CySignalType.Analog);
            Tx          = AddPortDef("tx", CyDirection.Output, txCountParamName, -1, CySignalType.Analog);
            Shield      = AddPortDef("shield",  CyDirection.Output, shieldCountParamName, -1, CySignalType.Analog);
            AmuxA       = AddPortDef("amuxa", CyDirection.Input, CySignalType.Analog);
            AmuxB       = AddPortDef("amuxb", CyDirection.Input, CySignalType.Analog);
            // These literals are the same strings as CyCompDefP4CSDRtl.SHIELD_TANK_PIN and
            // CMOD_PIN, but this class defines no constants of its own for them.
            Csh         = AddPortDef("csh", CyDirection.Input,   CySignalType.Analog);
            CMod        = AddPortDef("cmod",  CyDirection.Input,   CySignalType.Analog);

            SampleIn    = AddPortDef("sample_in", CyDirection.Input, CySignalType.Wire);
            SenseIn     = AddPortDef("sense_in", CyDirection.Input,  CySignalType.Wire);
            SampleOut   = AddPortDef("sample_out", CyDirection.Output, CySignalType.Wire);
            SenseOut    = AddPortDef("sense_out", CyDirection.Output, CySignalType.Wire);

            Clk1        = AddPortDef("clk1", CyDirection.Input, CySignalType.Wire);
            Clk2        = AddPortDef("clk2", CyDirection.Input,  CySignalType.Wire);
            
            Irq         = AddPortDef("irq",   CyDirection.Output, CySignalType.Wire);
        }

        #endregion Constructors

        #region Constants

        /// <summary>
        /// Only the version suffix separates this from the v1_0 CSD RAW_NAME.
        /// </summary>
        public const string RAW_NAME = "cy_psoc4_csd_v1_10";

        #endregion Constants

        #region Port Defs
        /// <summary>
        /// Field order follows the AddPortDef calls, with amuxb and the rx/tx pair added beside the
        /// ports shared with the v1_0 class.
        /// </summary>
        public readonly CyPortDef Sense;
        public readonly CyPortDef Rx;
        public readonly CyPortDef Tx;
        public readonly CyPortDef Shield;
        public readonly CyPortDef AmuxA;
        public readonly CyPortDef AmuxB;
        public readonly CyPortDef Csh;
        public readonly CyPortDef CMod;
        public readonly CyPortDef SampleIn;
        public readonly CyPortDef SenseIn;
        public readonly CyPortDef SampleOut;
        public readonly CyPortDef SenseOut;
        public readonly CyPortDef Clk1;
        public readonly CyPortDef Clk2;
        public readonly CyPortDef Irq;
        #endregion Port Defs
    }
} //namespace
