/*
 * Declares a catalogue of internal fitter switches as static read-only instances. Each pairs a
 * module code, an argument name, a help description and, for switches that take a value, the name
 * of that value. Most switches use the literal module code "ft", and the rest use the ds, as and
 * mp constants. Both constructors are protected, so switches are defined as static fields rather
 * than created by callers. The shorter constructor gives flag-style switches an empty value name.
 */
#region Using directives

using System.Diagnostics.CodeAnalysis;
using NorleNo.Device.FitLib.Models;

#endregion

namespace NorleNo.Device.FitterPSoC
{
    internal class CyP3FitOptions : CyFitterOptions.CustomOptions
    {
        /// <summary>
        /// These are the module codes for the ds, as and mp groups; the ft group passes its code as
        /// a literal instead. Switches parsed by CyDsOptions, such as -.fdspsoc4= and
        /// -.fasautosel=full, take the form -.f plus a module code plus an argument name, matching
        /// DS_PSOC4 and AS_AUTO_SEL below.
        /// </summary>
        private const string DSFIT_MODULE = "ds";
        private const string DEVSEL_MODULE = "as";
        private const string MAPPER_MODULE = "mp";

        /// <summary>
        /// Hands the module code, argument name, help description and value name to the base
        /// constructor.
        /// </summary>
        protected CyP3FitOptions(string module, string arg, string desc, string extraArgName) : base(module, arg, desc,  extraArgName){}

        /// <summary>
        /// Used for flag switches that take no value, passing an empty value name.
        /// </summary>
        protected CyP3FitOptions(string module, string arg, string desc) : this(module, arg, desc, string.Empty) { }

        /// <summary>
        /// FT_APR takes a value named apr whose choices, per its description, are vera, p4 and new.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "apr")]
        public static readonly CyP3FitOptions FT_APR = new CyP3FitOptions("ft", "apr", "Specifies which analog place and route code to use: (vera, p4, new)", "apr");
        /// <summary>
        /// FT_SPICE through FT_VERA_CODE_GEN take no value and use the three-argument constructor.
        /// </summary>
        public static readonly CyP3FitOptions FT_SPICE = new CyP3FitOptions("ft", "spice", "Generate a spice net list for the design.");
        public static readonly CyP3FitOptions FT_VERA_STABLE_ROUTE_RESULT = new CyP3FitOptions("ft", "veraStableRouteResult", "Order all analog components, nets and muxes to produce more stable results.");
        public static readonly CyP3FitOptions FT_VERA_VERBOSE = new CyP3FitOptions("ft", "veraverbose", "Emit mountains of analog place/route debugging information.");
        public static readonly CyP3FitOptions FT_VERA_VERY_VERBOSE = new CyP3FitOptions("ft", "veraveryverbose", "Emit mountain ranges of analog place/route debugging information.");
        public static readonly CyP3FitOptions FT_VERA_RUN_CROSS_CHECKS = new CyP3FitOptions("ft", "veraRunCrossChecks", "Enable extra sanity checking -- only for internal use.");
        public static readonly CyP3FitOptions FT_VERA_USE_LOCKED_VREF_ROUTES = new CyP3FitOptions("ft", "veraUseLockedVRefRoutes", "Use Vref related routing in locked routes (usually we always autoroute Vrefs)");
        public static readonly CyP3FitOptions FT_VERA_CODE_GEN = new CyP3FitOptions("ft", "veracodegen", "Disable analog code generation.");
        /// <summary>
        /// FT_VERA_PLACER, FT_VERA_ROUTER and FT_VERA_PLACER_STATS each declare the value name
        /// initial, so unlike the flags above they use the four-argument constructor.
        /// </summary>
        public static readonly CyP3FitOptions FT_VERA_PLACER = new CyP3FitOptions("ft", "veraplacer", "Only do initial placement -- skip placer iterative improvement.", "initial");
        public static readonly CyP3FitOptions FT_VERA_ROUTER = new CyP3FitOptions("ft", "verarouter", "Only attempt initial routing -- do not try to improve placement if routing fails.", "initial");
        public static readonly CyP3FitOptions FT_VERA_PLACER_STATS = new CyP3FitOptions("ft", "veraplacerstats", "Specifies that the placer should generate extra statistics about quality.", "initial");
        /// <summary>
        /// From here to FT_VERA_TEMP_DECAY, the annealing and routing tuning switches take a value
        /// named x, except the FT_VERA_ALLOW_BLOCK_FF flag. Their ranges appear only in the
        /// description text, and nothing in this class checks them.
        /// </summary>
        public static readonly CyP3FitOptions FT_VERA_MAX_TEMP_CHANGES = new CyP3FitOptions("ft", "veraMaxTempChanges", "Specify <x> number of temperature changes for analog annealing.", "x");
        public static readonly CyP3FitOptions FT_VERA_MAX_MOVES_PER_TEMP_CAHNGE = new CyP3FitOptions("ft", "veraMaxMovesPerTempChange", "Specify <x> number of moves per temperature change in analog annealing.", "x");
        public static readonly CyP3FitOptions FT_VERA_HISTORY_DECAY = new CyP3FitOptions("ft", "veraHistoryDecay", "Specify <x> decrease in history cost for uncongested items in analog annealing.", "x");
        public static readonly CyP3FitOptions FT_VERA_HISTORY_INCREMENT = new CyP3FitOptions("ft", "veraHistoryIncrement", "Specify <x> increase in cost for congested items in analog annealing.", "x");
        public static readonly CyP3FitOptions FT_VERA_COST_BALANCE = new CyP3FitOptions("ft", "veraCostBalance", "Specify <x> factor between congestion and wire cost for analog routing.", "x");
        public static readonly CyP3FitOptions FT_VERA_INITIAL_TEMP = new CyP3FitOptions("ft", "veraInitialTemp", "Specify <x> initial temperature for analog annealing.", "x");
        public static readonly CyP3FitOptions FT_VERA_FREEZING_TEMP = new CyP3FitOptions("ft", "veraFreezingTemp", "Specify <x> final temperature for analog annealing.", "x");
        public static readonly CyP3FitOptions FT_VERA_ALLOW_BLOCK_FF = new CyP3FitOptions("ft", "veraAllowBlockFF", "Specify that the analog router can block fixed function pins when generating routes.");
        public static readonly CyP3FitOptions FT_VERA_TEMP_DECAY = new CyP3FitOptions("ft", "veraTempDecay", "Specify <x> temperature decay rate for analog annealing.", "x");
        /// <summary>
        /// The value selects the seeding mode: 0 gives fixed seeds, 1 gives random seeds, and any
        /// other number is used as the seed itself, so 42 seeds the generators with 42.
        /// </summary>
        public static readonly CyP3FitOptions FT_VERA_RANDOM_SEED = new CyP3FitOptions("ft", "verarandomseed", "Specify seeds for PRNGs: 0 => fixed seeds; 1 => random seeds; other => value seeds", "value");
        /// <summary>
        /// Both dump switches are flags and, like FT_VERA_RUN_CROSS_CHECKS, are described as
        /// internal-use only.
        /// </summary>
        public static readonly CyP3FitOptions FT_VERA_DUMP_ENTIRE_ARG = new CyP3FitOptions("ft", "veradumpEntireARG", "Dump the *ENTIRE* Analog Routing Graph -- only for internal use.");
        public static readonly CyP3FitOptions FT_VERA_DUMP_ENTIRE_MAPPED = new CyP3FitOptions("ft", "veradumpEntireMapped", "Dump the Mapped Design -- only for internal use.");
        public static readonly CyP3FitOptions FT_ANALOG_PIN_PLACER = new CyP3FitOptions("ft", "analogpinplacer", "Selects which pin placer to use: 0=original, multi-pass annealing; 1=new router driven placement", "opt");
        public static readonly CyP3FitOptions FT_CFG_TYPE = new CyP3FitOptions("ft", "cfgtype", "Sets <x> to be the default configuration settings for the design.", "x");
        public static readonly CyP3FitOptions FT_DUMP_ALL_CFG = new CyP3FitOptions("ft", "dumpallcfg", "Dumps all of the device configuration settings from cyfitter_cfg to a file.");
        /// <summary>
        /// Bitstream verification switches run through FT_NO_VERIFY. Only FT_BV_SIG_F carries a
        /// value, named sig, to narrow verification to given signals.
        /// </summary>
        public static readonly CyP3FitOptions FT_BV_SIG_F = new CyP3FitOptions("ft", "bvsigf", "Allows for selective bitstream verification of specific signals.", "sig");
        public static readonly CyP3FitOptions FT_BV_FAIL_ON_ERR = new CyP3FitOptions("ft", "bvfailonerr", "If there are any errors/warnings found during bitstream verification, make the build fail.");
        public static readonly CyP3FitOptions FT_BV_FAIL_ON_IERR = new CyP3FitOptions("ft", "bvfailonierr", "If there is an internal error in the bitstream verifier, make the build fail.");
        public static readonly CyP3FitOptions FT_NO_VERIFY = new CyP3FitOptions("ft", "noverify", "Don't verify the bitstream.");
        /// <summary>
        /// Digital placer switches run from here to FT_CYTDP. Only FT_CYP and FT_SJP carry a value,
        /// named opt.
        /// </summary>
        public static readonly CyP3FitOptions FT_NO_ANNEAL = new CyP3FitOptions("ft", "noanneal", "Disables the digital placer's annealer.");
        public static readonly CyP3FitOptions FT_ANNEAL_SEED = new CyP3FitOptions("ft", "annealseed", "Specifies a custom seed value for running the digital placer's annealer.");
        public static readonly CyP3FitOptions FT_GEN_CTRL_FILE = new CyP3FitOptions("ft", "genctrlfile", "Specifies that the placer should generate a control file with all placement results.");
        public static readonly CyP3FitOptions FT_GEN_PCF_FILE = new CyP3FitOptions("ft", "genpcffile", "Specifies that the placer should generate a placement constraint file will all placement results.");
        public static readonly CyP3FitOptions FT_GEN_INITIAL = new CyP3FitOptions("ft", "geninitial", "Specifies that the digital placer should generate a file containing the initial placement (prior to running the annealer).");
        public static readonly CyP3FitOptions FT_CYP = new CyP3FitOptions("ft", "cyp", "Specifies the CyPlacer digital placer should run with the provided option (initial, force, clbpack).", "opt");
        public static readonly CyP3FitOptions FT_SJP = new CyP3FitOptions("ft", "sjp", "Specifies the SjPlacer digital placer should run with the provided option (initial, force, clbpack).", "opt");
        public static readonly CyP3FitOptions FT_CYTDP = new CyP3FitOptions("ft", "cytdp", "Specifies that the CyTdPlacer digital placer should run.");
        /// <summary>
        /// Among the router and timing switches, FT_SJR takes a value named rtr, and
        /// FT_STA_NUM_PATHS takes a value named num; the rest are flags.
        /// </summary>
        public static readonly CyP3FitOptions FT_SJR = new CyP3FitOptions("ft", "sjr", "Specifies which digital router should run (hdm, con, generate).", "rtr");
        public static readonly CyP3FitOptions FT_TIMING = new CyP3FitOptions("ft", "timing", "Enable timing analysis (skipped by default until after beta 1).");
        public static readonly CyP3FitOptions FT_DUMP_SJ_DP = new CyP3FitOptions("ft", "dumpsjdp", "Generate a timing graph in DOT format.");
        public static readonly CyP3FitOptions FT_CYSTA = new CyP3FitOptions("ft", "cysta", "Specifies that the Galdenia timing analyzer should run instead of the SoftJin version.");
        public static readonly CyP3FitOptions FT_STA_NUM_PATHS = new CyP3FitOptions("ft", "stanumpaths", "Specifies the number of paths for the timer.", "num");
        public static readonly CyP3FitOptions FT_P4A_VERBOSE = new CyP3FitOptions("ft", "P4AVerbose", "Generate detailed logs for PSoC4 Analog place and route");
        /// <summary>
        /// Each p3 sizing switch through FT_P3_VCHAN_WIDTH takes a value named x. The even-number
        /// rule for IO ports and interrupts appears only in the descriptions, and nothing in this
        /// class checks it.
        /// </summary>
        public static readonly CyP3FitOptions FT_P3_IO_PORTS = new CyP3FitOptions("ft", "p3ioports", "Specify <x> as the number of IO ports (<x> must be even).", "x");
        public static readonly CyP3FitOptions FT_P3_LOCAL_SIZE = new CyP3FitOptions("ft", "p3localsize", "Specify <x> as the number udb local tracks.", "x");
        public static readonly CyP3FitOptions FT_P3_INTERRUPTS = new CyP3FitOptions("ft", "p3interrupts", "Specify <x> as the number of interrtupts (<x> must be even).", "x");
        public static readonly CyP3FitOptions FT_P3_LAB_INPUTS = new CyP3FitOptions("ft", "p3labinputs", "Specify <x> for number of inputs to LAB.", "x");
        public static readonly CyP3FitOptions FT_P3_LAB_OUTPUTS = new CyP3FitOptions("ft", "p3laboutputs", "Specify <x> for number of outputs of LAB.", "x");
        public static readonly CyP3FitOptions FT_P3_LAB_TERMS = new CyP3FitOptions("ft", "p3labpterms", "Specify <x> for number of pterms in LAB (also implies size of or-gate).", "x");
        public static readonly CyP3FitOptions FT_P3_ROWS = new CyP3FitOptions("ft", "p3rows", "Specify <x> rows for the CyPkChip.", "x");
        public static readonly CyP3FitOptions FT_P3_COLS = new CyP3FitOptions("ft", "p3cols", "Specify <x> cols for the CyPkChip.", "x");
        public static readonly CyP3FitOptions FT_P3_HCHAN_WIDTH = new CyP3FitOptions("ft", "p3hchanwidth", "Specify <x> horizontal # tracks.", "x");
        public static readonly CyP3FitOptions FT_P3_VCHAN_WIDTH = new CyP3FitOptions("ft", "p3vchanwidth", "Specify <x> vertical #tracks.", "x");
        /// <summary>
        /// FT_P3_HALF_STRADDLE and FT_P3_HDM_ROUTING are flags among the sizing values.
        /// </summary>
        public static readonly CyP3FitOptions FT_P3_HALF_STRADDLE = new CyP3FitOptions("ft", "p3halfstraddle", "Indicate that wire segments in channels can straddle UDBs at their halfway points.");
        public static readonly CyP3FitOptions FT_P3_HDM_ROUTING = new CyP3FitOptions("ft", "p3hdmrouting", "Indicates use of new UDB routing.");
        /// <summary>
        /// The three segment-length shares use the value names x, y and z and are meant to total
        /// 100, for example 50, 25 and 25. This class stores them as separate switches and does not
        /// add them up.
        /// </summary>
        public static readonly CyP3FitOptions FT_P3_SEG_LEN_1_PERC = new CyP3FitOptions("ft", "p3seglen1perc", "Specify that <x>% of the tracks in a channel contain length 1 wires.  All -fftp3seglen#perc values must add up to 100%.", "x");
        public static readonly CyP3FitOptions FT_P3_SEG_LEN_2_PERC = new CyP3FitOptions("ft", "p3seglen2perc", "Specify that <y>% of the tracks in a channel contain length 2 wires.  All -fftp3seglen#perc values must add up to 100%.", "y");
        public static readonly CyP3FitOptions FT_P3_SEG_LEN_4_PERC = new CyP3FitOptions("ft", "p3seglen4perc", "Specify that <z>% of the tracks in a channel contain length 4 wires.  All -fftp3seglen#perc values must add up to 100%.", "z");
        public static readonly CyP3FitOptions FT_P3_CONNECTION_DEF = new CyP3FitOptions("ft", "p3connectionDef", "[missing description]");
        /// <summary>
        /// FT_START and FT_STOP bound the ft flow by the points named in their descriptions. They
        /// are separate from the -.fdsstart= and -.fdsstop= switches that CyDsOptions maps onto
        /// SellaNiaPhase.
        /// </summary>
        public static readonly CyP3FitOptions FT_START = new CyP3FitOptions("ft", "start", "Start at point '<x>' in the flow. x may be any of the following: parse, map, place, route, generate", "x");
        public static readonly CyP3FitOptions FT_STOP = new CyP3FitOptions("ft", "stop", "End at point '<x>' in the flow. x may be any of the following: parse, map, place, route, generate", "x");
        /// <summary>
        /// FT_HELP and every switch after it through FT_CFG_VERIFY_DMA is a flag built with the
        /// three-argument constructor.
        /// </summary>
        public static readonly CyP3FitOptions FT_HELP = new CyP3FitOptions("ft", "help", "Print this internal help.");
        public static readonly CyP3FitOptions FT_DBG_OUTPUT = new CyP3FitOptions("ft", "dbgOutput", "Generates a file with the full generated bitstream.");
        public static readonly CyP3FitOptions FT_STATS_OFF = new CyP3FitOptions("ft", "statsOff", "Disable all code associated with statistics collection");
        public static readonly CyP3FitOptions FT_DUMP_ADVENT_INFO = new CyP3FitOptions("ft", "dumpADVentInfo", "Dump the ADVent info -- only for internal use.");
        public static readonly CyP3FitOptions FT_NO_SAVE = new CyP3FitOptions("ft", "nosave", "Don't save the database.");
        public static readonly CyP3FitOptions FT_PRINT_DB_AT_BEGIN = new CyP3FitOptions("ft", "printdbAtBegin", "Prints the fitter DB prior to running all the phases.");
        public static readonly CyP3FitOptions FT_PRINT_DB_AT_END = new CyP3FitOptions("ft", "printdbAtEnd", "Prints the fitter DB after running all the phases.");
        public static readonly CyP3FitOptions FT_CHIP_DUMP = new CyP3FitOptions("ft", "chipdump", "Generates the a file (p3archdump.txt) with the full chip information.");
        public static readonly CyP3FitOptions FT_PCF_TEST = new CyP3FitOptions("ft", "pcftest", "Tests to make sure the PCF file can be created and read back in.");
        public static readonly CyP3FitOptions FT_NO_CONTROL_FILE = new CyP3FitOptions("ft", "nocontrolfile", "Skip reading the control file.");
        public static readonly CyP3FitOptions FT_CFG_VERIFY_DMA = new CyP3FitOptions("ft", "cfgverifydma", "Appends extra DMA verification code in cyfitter_cfg.c.");
        //user arguments for mapper
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Has to be exact same list as Jordan Avery provided from Fit_Unconstrained.java")]
        public static readonly CyP3FitOptions MP_DUMP_CHIP = new CyP3FitOptions(MAPPER_MODULE, "dumpchip", "Generates a file (c:\\chip.dump) with the full chip information.");
        /// <summary>
        /// MP_IN_VREG and MP_TRACE_MAPPING, like MP_DUMP_CHIP above them, are mapper flags with no
        /// value name.
        /// </summary>
        public static readonly CyP3FitOptions MP_IN_VREG = new CyP3FitOptions(MAPPER_MODULE, "invreg", "[missing description]");
        public static readonly CyP3FitOptions MP_TRACE_MAPPING = new CyP3FitOptions(MAPPER_MODULE, "TraceMapping", "Generates files for the full RTL and Mapped designs.");
        /// <summary>
        /// These are the ds module switches for P4 analog place and route. DS_PSOC4 matches the
        /// -.fdspsoc4= prefix that CyDsOptions strips to get the arch file path, which it then
        /// passes to the fitter as -.fftpsoc4=.
        /// </summary>
        public static readonly CyP3FitOptions DS_PSOC4 = new CyP3FitOptions(DSFIT_MODULE, "psoc4", "Specifies the path the the arch file to use for P4 analog placement/routing.", "archFile");
        public static readonly CyP3FitOptions DS_P4_HIGHLIGHT = new CyP3FitOptions(DSFIT_MODULE, "p4highlight", "Specifies the path to a file containing used switches to overlay in the ADE.", "overlayFile");
        /// <summary>
        /// DS_P4_CONNECTIVITY and DS_P4_MAX_ITER take a value named x, while DS_P4_USE_SW_COST and
        /// DS_P4_IGN_FAKE_CTRL are flags.
        /// </summary>
        public static readonly CyP3FitOptions DS_P4_CONNECTIVITY = new CyP3FitOptions(DSFIT_MODULE, "p4connectivity", "Triggers p4 architecture connectivity analysis and specifies <x> as the error threshold", "x");
        public static readonly CyP3FitOptions DS_P4_USE_SW_COST = new CyP3FitOptions(DSFIT_MODULE, "p4useswcost", "Specifies that the analog router should populate switch costs from the resistances specified in the rrg, rather than using a static value");
        public static readonly CyP3FitOptions DS_P4_IGN_FAKE_CTRL = new CyP3FitOptions(DSFIT_MODULE, "p4ignfakectrl", "Specifies whether the router should ignore shared firmware controls when the name begins with FAKE_");
        public static readonly CyP3FitOptions DS_P4_MAX_ITER = new CyP3FitOptions(DSFIT_MODULE, "p4maxiter", "Specifies <x> as the number of iterations for P4 analog routing", "x");
        public static readonly CyP3FitOptions DS_NO_FIXED_PINS = new CyP3FitOptions(DSFIT_MODULE, "nofixedpins", "Specifies that the router should ignore fixed pins assignments and auto-assign all pins.");
        public static readonly CyP3FitOptions DS_P4_RANDOM_PLACEMENT = new CyP3FitOptions(DSFIT_MODULE, "nofixedpins", "Specifies that the p4 analog p&r should try multiple random placements and report any failures");
        /// <summary>
        /// The as module's autosel switch takes a value named x. CyDsOptions itself checks for the
        /// exact string -.fasautosel=full, which sets AutoSelectMode to FULL and adds the switch
        /// back to the fitter arguments.
        /// </summary>
        public static readonly CyP3FitOptions AS_AUTO_SEL = new CyP3FitOptions(DEVSEL_MODULE, "autosel", "Use autoselect mode '<x>', where <x> is one of the following: quick, full.", "x");
    }
}
