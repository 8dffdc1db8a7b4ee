/*
 * Drives one command-line fitter run and writes the generated C, header, assembly-include, hex and
 * metadata files it produces. P3FitMain loads plugins, reads the options and the project, and
 * builds a CyP3Fit. Its Run checks the arguments, locates the device, applies architecture
 * overrides and turns the start and stop options into an inclusive list of phases. RunFitterPhases
 * either restores a saved database or creates a fresh one. It then walks the phases in order and
 * stops at the first failure or recorded error. Afterwards it writes placement results, and the
 * database unless saving is turned off, back to the fitter data file. Instance fields carry state
 * between phases: the database, the device node, the lazily created DWR and analog managers, the
 * code-generation dictionary and the build-item collection that registers every output file.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.XPath;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Parse;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Customizer;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.FlashSecurity;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.BitStreamVerifier;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitterPSoC.Common.Placer;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.M0S8.Analog;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.MxS40.Analog;
using NorleNo.Device.FitterPSoC.MxS40.Arch;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.P35.Analog;
using NorleNo.Device.FitterPSoC.P35.Arch;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.P35.Mapped;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC
{
    /// <summary>
    /// One instance carries a single fitter run. The constructor only stores its inputs. The
    /// database, device node and managers are filled in by later steps, so members such as Chip,
    /// GenerateFitterFiles and AnalogPlaceAndRoute need the earlier phases, or a restored database,
    /// to have produced a mapped design first. Three entry points exist: the instance Run, which
    /// validates arguments, and the static Run and RunPinGuidance wrappers, which build an instance
    /// and call into it.
    /// </summary>
    public class CyP3Fit
    {
        /// <summary>
        /// Module key passed to Options.GetModuleArg when reading module-scoped arguments, as in
        /// the sjr= check that PlaceDesign makes before rejecting an unsupported device.
        /// </summary>
        internal const string MODULENAME = "ft";

        /// <summary>
        /// Header visitor used for P35 and PSoC4 Gen4 devices. It walks the device register map and
        /// writes defines through IncludeFileGenerator, which the base constructor builds from the
        /// writer, file name and description. Blocks, registers and memories whose address name
        /// matches IGNORED_REG are left out, apart from the base-address suffix exceptions.
        /// CyP4HeaderGenVisitor reuses this filtering and adds field defines.
        /// </summary>
        private class CyP3HeaderGenVisitor : CyBlockRegMapHeaderGenVisitor
        {
            /// <summary>
            /// Matches address names that begin with UCFG_B&lt;digits&gt;_P&lt;digits&gt;_ROUTE or
            /// with UCFG_DSI. For example, UCFG_B0_P3_ROUTE_CTL matches and is hidden as a
            /// register. A block named UCFG_DSI0_BASE also matches, yet IsBlockVisible keeps it
            /// because of its _BASE suffix.
            /// </summary>
            private static readonly Regex IGNORED_REG =
                new Regex("^UCFG_(?:B\\d+_P\\d+_ROUTE|DSI)",
                    RegexOptions.CultureInvariant | RegexOptions.Compiled);

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            private TextWriter Writer { get; set; }

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            private CyIncludeFileType IncludeFileType { get; set; }

            /// <summary>
            /// The writer, type, file name and description go to CyIncludeFileGenerator.Create, so
            /// every define this visitor emits lands in that writer in the syntax chosen by type
            /// (C, Keil, GNU, RV or IAR, as the callers below pick).
            /// </summary>
            public CyP3HeaderGenVisitor(CyBlockRegMap map,
                IDictionary<string, uint> overrides,
                IEnumerable<CyHeaderDefine> extraDefines,
                bool useShortNames,
                CyIncludeFileType type,
                TextWriter writer,
                string filename,
                string desc)
                : base(map, overrides, extraDefines, useShortNames, CyIncludeFileGenerator.Create(type, writer, filename, desc))
            {
                Writer = writer;
                IncludeFileType = type;
            }

            /// <summary>
            /// Output order is fixed: the file header, then every visible part of the register map,
            /// then each extra define in the order the enumerable yields them, then the footer.
            /// Extra defines therefore always follow the map contents and precede the footer.
            /// Output goes through IncludeFileGenerator rather than the writer argument.
            /// </summary>
            public override void Run(TextWriter writer)
            {
                IncludeFileGenerator.GenerateFileHeader();
                BlockRegMap.Visit(this);

                //---
                // Now add any extra stuff
                foreach (CyHeaderDefine def in ExtraDefines)
                {
                    def.Generate(IncludeFileGenerator);
                }
                IncludeFileGenerator.GenerateFileFooter();
            }

            /// <summary>
            /// Each Visit override forwards to the base visitor only when the matching visibility
            /// check passes. A hidden block therefore never reaches the base, so nothing the base
            /// would visit beneath it is written either.
            /// </summary>
            public override void Visit(CyBlockInst blockInst)
            {
                if (IsBlockVisible(blockInst))
                {
                    base.Visit(blockInst);
                }
            }

            public override void Visit(CyRegister register)
            {
                if (IsRegisterVisible(register))
                {
                    base.Visit(register);
                }
            }

            public override void Visit(CyMemory memory)
            {
                if (IsMemoryVisible(memory))
                {
                    base.Visit(memory);
                }
            }

            /// <summary>
            /// A block is shown only when GenerateInclude is set and its address name either does
            /// not match IGNORED_REG or ends with _BASE, so base-address defines of route and DSI
            /// blocks are kept. The method is virtual so CyP4HeaderGenVisitor can add its extra
            /// ignore patterns on top of this result.
            /// </summary>
            protected virtual bool IsBlockVisible(CyBlockInst blockInst)
            {
                string name = blockInst.AddressName;
                return blockInst.GenerateInclude && (!IGNORED_REG.IsMatch(name) || name.EndsWith("_BASE", StringComparison.Ordinal));
            }

            /// <summary>
            /// Registers get no suffix exemption: any register whose address name matches
            /// IGNORED_REG is dropped, as is any register with GenerateInclude cleared.
            /// </summary>
            protected bool IsRegisterVisible(CyRegister register)
            {
                return register.GenerateInclude
                       && !IGNORED_REG.IsMatch(register.AddressName);
            }

            /// <summary>
            /// Same rule as for blocks, except that the suffix that keeps a matching memory visible
            /// is _MBASE, e.g. UCFG_DSI_MBASE stays while UCFG_DSI_DATA is hidden.
            /// </summary>
            protected bool IsMemoryVisible(CyMemory memory)
            {
                string name = memory.AddressName;
                return memory.GenerateInclude && (!IGNORED_REG.IsMatch(name) || name.EndsWith("_MBASE", StringComparison.Ordinal));
            }
        }

        /// <summary>
        /// Adds field-level defines to the P3 output. While the walk descends through blocks, it
        /// keeps an underscore-joined prefix built from block names. For each visible register it
        /// emits CYFLD_&lt;prefix&gt;_&lt;field&gt;__OFFSET and __SIZE, plus one CYVAL_ define per
        /// named field value. It also hides blocks whose address name matches any extra pattern
        /// supplied by the caller.
        /// </summary>
        private class CyP4HeaderGenVisitor : CyP3HeaderGenVisitor
        {
            /// <summary>
            /// Current block path used as the field-name prefix. It grows when a block is entered
            /// and is cut back to its earlier length when the block is left, so it always reflects
            /// the blocks enclosing the register being visited.
            /// </summary>
            private readonly StringBuilder m_fieldPrefix = new StringBuilder();
            /// <summary>
            /// Set by Visit(CyRegField) before that field's values are visited, so
            /// Visit(CyRegFieldValue) can build CYVAL_ names from the enclosing field.
            /// </summary>
            private string m_currentFieldName;
            /// <summary>
            /// Last field seen for each CYFLD_ name over the whole file. It ensures a name's
            /// defines are written once and detects later fields that reuse the name with a
            /// different offset or width.
            /// </summary>
            private readonly Dictionary<string, CyRegField> Fields = new Dictionary<string, CyRegField>();
            /// <summary>
            /// Extra block-name patterns checked by IsBlockVisible; the caller adds ^PERI_GR for
            /// MxS40 devices.
            /// </summary>
            private readonly List<Regex> m_addlIgnorePatterns;

            public CyP4HeaderGenVisitor(CyBlockRegMap map,
                IDictionary<string, uint> overrides,
                IEnumerable<CyHeaderDefine> extraDefines,
                bool useShortNames,
                CyIncludeFileType type,
                TextWriter writer,
                string filename,
                string desc,
                IEnumerable<Regex> addlIgnorePatterns)
                : base(map, overrides, extraDefines, useShortNames, type, writer, filename, desc)
            {
                // A null pattern set becomes an empty list, so IsBlockVisible can always call Any
                // on it.
                this.m_addlIgnorePatterns = new List<Regex>(addlIgnorePatterns ?? new Regex[0]);
            }

            /// <summary>
            /// Returns the prefix length from before the append, for RestoreFieldPrefix to cut back
            /// to. Only a block with GenerateName set and a non-empty unnumbered name adds to the
            /// prefix. An underscore separates it from any existing prefix, so a prefix CPUSS
            /// followed by block RAM gives CPUSS_RAM, and a first block simply becomes the prefix.
            /// </summary>
            private int AppendFieldPrefix(CyBlockInst blockInst)
            {
                var oldLength = this.m_fieldPrefix.Length;

                var myName = blockInst.UnnumberedName;
                if (blockInst.GenerateName && !String.IsNullOrEmpty(myName))
                {
                    if (this.m_fieldPrefix.Length != 0)
                    {
                        this.m_fieldPrefix.Append('_');
                    }
                    this.m_fieldPrefix.Append(myName);
                }

                return oldLength;
            }

            private void RestoreFieldPrefix(int prevLength)
            {
                // Setting StringBuilder.Length to the earlier value drops exactly the text that
                // the matching AppendFieldPrefix added, including its separating underscore.
                this.m_fieldPrefix.Length = prevLength;
            }

            /// <summary>
            /// The prefix is pushed before and popped after the base visit, so fields of registers
            /// nested at any depth see the full block path. The pop runs whether or not the block
            /// turned out to be visible.
            /// </summary>
            public override void Visit(CyBlockInst blockInst)
            {
                var prevLength = AppendFieldPrefix(blockInst);
                base.Visit(blockInst);
                RestoreFieldPrefix(prevLength);
            }

            /// <summary>
            /// After the base visitor writes the register itself, its fields are visited in
            /// ascending offset order, so field defines come out low bit first whatever order
            /// register.Fields holds. Sorting a copy leaves the register's own collection
            /// untouched.
            /// </summary>
            public override void Visit(CyRegister register)
            {
                base.Visit(register);
                if (IsRegisterVisible(register))
                {
                    var sortedFields = new List<CyRegField>(register.Fields);
                    sortedFields.Sort((a, b) => Comparer<uint>.Default.Compare(a.Offset, b.Offset));
                    foreach (var field in sortedFields)
                    {
                        field.Visit(this);
                    }
                }
            }

            /// <summary>
            /// Characters other than letters, digits and underscore become underscores, so field
            /// EN/MODE under prefix UDB_CTL becomes CYFLD_UDB_CTL_EN_MODE. The first time a name
            /// appears, its OFFSET, SIZE and value defines are written if the field has
            /// GenerateInclude. A repeat with the same offset and width writes nothing. A repeat
            /// with a different offset or width writes only a comment naming both bit ranges, and
            /// the first defines stay in force.
            /// </summary>
            public override void Visit(CyRegField regField)
            {
                var prefix = this.m_fieldPrefix.ToString();
                var fieldName = Regex.Replace(regField.Name, "[^A-Za-z0-9_]", "_");
                this.m_currentFieldName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", prefix, fieldName);
                var uqName = "CYFLD_" + this.m_currentFieldName;
                if (!this.Fields.ContainsKey(uqName))
                {
                    if (regField.GenerateInclude)
                    {
                        IncludeFileGenerator.GenerateDefine(
                            uqName +
                            "__OFFSET", regField.Offset);
                        IncludeFileGenerator.GenerateDefine(
                            uqName +
                            "__SIZE", regField.Width);

                        foreach (CyRegFieldValue regFieldValue in regField.RegFieldValues)
                        {
                            regFieldValue.Visit(this);
                        }
                    }
                }
                else if (this.Fields[uqName].Offset != regField.Offset || this.Fields[uqName].Width != regField.Width)
                {
                    IncludeFileGenerator.GenerateComment("Duplicate field name in " + prefix + ": " + regField.Name + " " + FormatRange(regField.From, regField.To) + " (previous: " + FormatRange(this.Fields[uqName].From, this.Fields[uqName].To) + ")");
                }
                // Recorded even when the name was already present, so a third field with the same
                // name is compared with the second one, not the first.
                this.Fields[uqName] = regField;
                base.Visit(regField);
            }

            /// <summary>
            /// Uses the field name stored by the last Visit(CyRegField) and sanitizes the value
            /// name the same way, so value ON of that field becomes CYVAL_UDB_CTL_EN_MODE_ON.
            /// </summary>
            public override void Visit(CyRegFieldValue regFieldValue)
            {
                var valueName = Regex.Replace(regFieldValue.Name, "[^A-Za-z0-9_]", "_");
                var uqValueName = string.Format(CultureInfo.InvariantCulture, "CYVAL_{0}_{1}", m_currentFieldName, valueName);
                IncludeFileGenerator.GenerateDefine(uqValueName, regFieldValue.Value);

                base.Visit(regFieldValue);
            }

            /// <summary>
            /// A single-bit range prints as [n]; otherwise the two bounds print in the order given.
            /// The caller passes From then To, so (7, 4) prints [7:4].
            /// </summary>
            private static string FormatRange(uint first, uint second)
            {
                if (first == second)
                {
                    return string.Format(CultureInfo.InvariantCulture, "[{0}]", first);
                }
                return string.Format(CultureInfo.InvariantCulture, "[{0}:{1}]", first, second);
            }

            /// <summary>
            /// Starts from the P3 rules and additionally hides a block whose address name matches
            /// any extra pattern, such as the ^PERI_GR pattern used for MxS40 register maps.
            /// </summary>
            protected override bool IsBlockVisible(CyBlockInst inst)
            {
                bool baseResult = base.IsBlockVisible(inst);
                baseResult &= !m_addlIgnorePatterns.Any(regex => regex.IsMatch(inst.AddressName));
                return baseResult;
            }
        }


        /// <summary>
        /// Keys of the code dictionary that CyTemplate expands into the cyfitter_cfg.c template.
        /// Each value matches a backquoted @ marker in CYFITTER_CFG_TEMPLATE, so renaming a
        /// constant requires changing the marker too, and a project's own cyfitter_cfg.c that is
        /// merged in.
        /// </summary>
        private const string FITTER_SRC_SECTION_COPYRIGHT = "COPYRIGHT_SECTION";
        private const string FITTER_SRC_SECTION_INC = "INCLUDE_SECTION";
        private const string FITTER_SRC_SECTION_DEFINE = "DEFINE_SECTION";
        private const string FITTER_SRC_SECTION_CODE = "CODE_SECTION";
        private const string FITTER_SRC_SECTION_POST = "POST_SECTION";
        private const string FITTER_SRC_SECTION_DATA = "DATA_SECTION";
        private const string FITTER_SRC_SECTION_ANALOG = "ANALOG_SECTION";
        private const string FITTER_SRC_SECTION_ATTRIBUTE = "CYFITTER_CFG_ATTRIBUTES";
        private const string FITTER_SRC_SECTION_STANDBY = "STBY_INIT_SECTION";
        private const string FITTER_SRC_FUNCTION_NAME = "FUNCTION_NAME";
        private const string FITTER_SRC_SECTION_LEGACY_CYCLOCKSTARTUPERROR = "LEGACY_CYCLOCKSTARTUPERROR";

        // template used for cyfitter_cfg.c file.
        private const string CYFITTER_CFG_TEMPLATE =
@"
`@COPYRIGHT_SECTION`
`@INCLUDE_SECTION`
`@DEFINE_SECTION`


/* Clock startup error codes                                                   */
#define CYCLOCKSTART_NO_ERROR    0u
#define CYCLOCKSTART_XTAL_ERROR  1u
#define CYCLOCKSTART_32KHZ_ERROR 2u
#define CYCLOCKSTART_PLL_ERROR   3u
#define CYCLOCKSTART_FLL_ERROR   4u
#define CYCLOCKSTART_WCO_ERROR   5u


#ifdef CY_NEED_CYCLOCKSTARTUPERROR
/*******************************************************************************
* Function Name: CyClockStartupError
********************************************************************************
* Summary:
*  If an error is encountered during clock configuration (crystal startup error,
*  PLL lock error, etc.), the system will end up here.  Unless reimplemented by
*  the customer, this function will stop in an infinite loop.
*
* Parameters:
*   void
*
* Return:
*   void
*
*******************************************************************************/
CY_CFG_UNUSED
static void CyClockStartupError(uint8 errorCode);
CY_CFG_UNUSED
static void CyClockStartupError(uint8 errorCode)
{
    /* To remove the compiler warning if errorCode not used.                */
    errorCode = errorCode;

    /* If we have a clock startup error (bad MHz crystal, PLL lock, etc.),  */
    /* we will end up here to allow the customer to implement something to  */
    /* deal with the clock condition.                                       */

#ifdef CY_CFG_CLOCK_STARTUP_ERROR_CALLBACK
    CY_CFG_Clock_Startup_ErrorCallback();
#else
`@LEGACY_CYCLOCKSTARTUPERROR`    while(1) {}
#endif /* CY_CFG_CLOCK_STARTUP_ERROR_CALLBACK */
}
#endif

`@DATA_SECTION`

/* Analog API Functions */
`@ANALOG_SECTION`

/*******************************************************************************
* Function Name: `@FUNCTION_NAME`
********************************************************************************
* Summary:
*  This function is called by the start-up code for the selected device. It
*  performs all of the necessary device configuration based on the design
*  settings.  This includes settings from the Design Wide Resources (DWR) such
*  as Clocks and Pins as well as any component configuration that is necessary.
*
* Parameters:
*   void
*
* Return:
*   void
*
*******************************************************************************/
`@CYFITTER_CFG_ATTRIBUTES`
void `@FUNCTION_NAME`(void)
{
`@CODE_SECTION`
`@POST_SECTION`

`@STBY_INIT_SECTION`}
";

        /// <summary>User section injected into CyClockStartupError for P35 and M0S8 devices.</summary>
        private const string CYFITTER_CFG_LEGACY_CYCLOCKSTARTUPERROR =
@"    /*  If not using CY_CFG_CLOCK_STARTUP_ERROR_CALLBACK, place your clock startup code here. */
    /* `#START CyClockStartupError` */



    /* `#END` */

";

        // --------------
        // Global members
        // --------------
        private readonly CyOptions Options;
        /// <summary>
        /// Null until RunFitterPhases restores or creates the database, or PopulateRtlView creates
        /// one. Chip, the phase methods and the metadata and include generators all dereference it.
        /// </summary>
        private CyPkDB m_db;
        /// <summary>
        /// Architecture parameter overrides collected by ParseArchDescOpts: int counts, true flags
        /// and the connection-definition string. MapDesign hands them to the mapper.
        /// </summary>
        private readonly CyDictionary<string, object> m_archParamSubs;
        /// <summary>
        /// Set by LocateDevice during Run, or from the project's selected device in GetPinGuidance.
        /// DwrMgr, ConfigurationFunctionName and the include-file generators depend on it.
        /// </summary>
        private ICyDcDevice m_devNode;

        // --------------
        // Global Objects
        // --------------
        private readonly ICyDcCatalog m_devCatalog;
        /// <summary>
        /// Starts as an empty dictionary. Bitstream generation replaces it with the fitter header
        /// generator's result, and CgDict exposes it to the static Run wrapper.
        /// </summary>
        private CyReadonlyCodeGenDict m_cgDict;
        /// <summary>
        /// Every generated file is registered here under its name with its build type; the
        /// dictionary comes from, and is read by, the caller.
        /// </summary>
        private readonly CyPathDictionary<CyBuildItem> m_buildItems;
        private readonly CyReportFile m_rptFile;
        /// <summary>
        /// May be null when the run was started with the no-project option. Steps that need it
        /// check first: custom template lookup, bootloader metadata, PSoC3 protection and EEPROM
        /// hex files, and the EEPROM allocation define.
        /// </summary>
        private readonly LanlaToProjectPSoCExe m_topProject;
        /// <summary>
        /// Created on first use by the DwrMgr property.
        /// </summary>
        private CyDWRMgr m_dwrMgr;
        /// <summary>
        /// Created on first use by the AnalogPlaceAndRoute property, which needs a mapped design.
        /// </summary>
        private ICyPlaceAndRoute m_analogPlaceAndRoute;
        /// <summary>
        /// Created in RunFitterPhases and used by the report phase.
        /// </summary>
        private CyComponentUseReporter m_compReporter;
        /// <summary>
        /// One cache shared by the external and timing-driven placers, the router and static timing
        /// analysis within a run.
        /// </summary>
        private readonly CyStaFileCache m_staFileCache;
        /// <summary>
        /// Process-wide flag, read and set only while holding CyCarrierTypeHash.Lock, so the
        /// carrier types are registered once per process.
        /// </summary>
        private static bool m_typesInitalized;

        /// <summary>
        /// Console entry point. It returns 0 only when Run reports no error and the message manager
        /// has counted no errors, and 1 otherwise. The exception is a failed project load, which
        /// returns that error's id directly. userArgs keeps the caller's arguments for CyOptions,
        /// while the copy extended with the app-data path argument is used only to create the app.
        /// </summary>
        public static int P3FitMain(string[] args)
        {
            string[] userArgs = args;
            args = CyApp.AddAppDataPathArg(args, "PSoC Creator");
            using (CyApp app = CyApp.CreateConsoleUnattendedApp(args, new CyAppFeatureCfg[0]))
            {
                int errorId = 0;
                IList<ICyPlugin> plugins = null;
                try
                {
                    plugins = LoadPlugins();

                    ICyDcCatalog devCat = CyDcPlugin.GetAppPlugin().DeviceCatalog;
                    var opts = new CyOptions(userArgs, devCat.DefaultDevice.PartNumber, string.Empty);

                    using (var rptFile = new CyReportFile(opts.ReportFileName))
                    {
                        rptFile.StartReporting(!opts.ClearReportFile);

                        // get file dependencies
                        new CyFileDeps(app.InstallLocation);
                        var buildItems = new CyPathDictionary<CyBuildItem>(app.InstallLocation, new CyBuildItemConverter());
                        // A failed load returns its error id at once; the finally block still
                        // closes the plugins. A successful load with a null project, which the
                        // no-project option allows, continues into the run.
                        CyRsltOrErr<LanlaToProjectPSoCExe> project = LoadProject(opts);
                        if (project.IsNotOk)
                        {
                            return project.Error.ErrorId;
                        }
                        var p3 = new CyP3Fit(opts, rptFile, project.Value, devCat, buildItems);
                        errorId = p3.Run().ErrorId;
                    }
                }
                catch (Exception e)
                {
                    pft.InternalError(CyFitter.DsFitMsgMgr, app.ExecutableName, e.ToString());
                    ++errorId;
                }
                finally
                {
                    if (plugins != null)
                    {
                        CyPlugin.ClosePlugins(plugins);
                    }
                }

                // Both conditions are required because errors can be recorded in the message
                // manager even when Run itself returns Ok.
                if (errorId == 0 && CyFitter.DsFitMsgMgr.ErrorCount <= 0)
                {
                    pft.ProgramPassed(CyFitter.DsFitMsgMgr, app.ExecutableName);
                    return 0;
                }

                pft.ProgramFailed(CyFitter.DsFitMsgMgr, app.ExecutableName);
                return 1;
            }
        }

        /// <summary>
        /// Runs a full instance and, whatever the outcome, hands back its code-generation
        /// dictionary and the groups of the components the design uses. The dictionary is the empty
        /// one from construction if bitstream generation never ran.
        /// </summary>
        public static CyErr Run(
            CyOptions opts, CyReportFile rptFile, LanlaToProjectPSoCExe project, ICyDcCatalog devCat,
            CyPathDictionary<CyBuildItem> buildItems, out CyReadonlyCodeGenDict cfgDict,
            out System.Collections.Generic.ICollection<string> rtlCompDefs)
        {
            // this is an api that wraps the run method in a nest of hard-coded assumptions.
            var program = new CyP3Fit(opts, rptFile, project, devCat, buildItems);
            var result = program.Run();
            cfgDict = program.CgDict;
            rtlCompDefs = new List<string>();
            // Collects the PDSC group of every component definition that is used at least once and
            // whose primitive has a non-empty group (a run that stopped before parsing has none).
            foreach (var compDef in program.m_db?.RtlDesign?.CompDefMgr ?? Enumerable.Empty<CyCompDef>())
            {
                // Counts come from the RTL component manager, so a definition registered by
                // PopulateCompDefs but never instantiated is skipped. A group is added once per
                // used definition, so two definitions sharing a group give two entries.
                var count = program.m_db.RtlDesign.CompMgr.GetCompTallyFor(compDef);
                if (count > 0)
                {
                    // Primitives are looked up by definition name in the project's selected device
                    // parameters; a definition with no primitive is skipped.
                    var deviceParams = project.SelectedDevice.DeviceParams;
                    var primType = deviceParams.GetPrimitive(compDef.Name);
                    if (primType != null)
                    {
                        if (!String.IsNullOrEmpty(primType.PdscGroup))
                        {
                            rtlCompDefs.Add(primType.PdscGroup);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// API wrapper around running PinGuidance within cyp3fit.
        /// </summary>
        /// <param name="opts">cyp3fit options needed for a run </param>
        /// <param name="rptFile">where to write the log output to. Must not be null, but can be /dev/null (windows non-equivalent: nul)</param>
        /// <param name="topPrj">the top design</param>
        /// <param name="devCat">the device to consider</param>
        /// <returns>if successful returns the pin guidance data </returns>
        public static CyRsltOrErr<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>> RunPinGuidance(
            CyOptions opts, CyReportFile rptFile, LanlaToProjectPSoCExe topPrj, ICyDcCatalog devCat)
        {
            // set up call
            var emptyBuild = new CyPathDictionary<CyBuildItem>(Environment.CurrentDirectory, new CyBuildItemConverter());
            // Uses an empty build-item dictionary rooted in the working directory because guidance
            // writes no output files. GetPinGuidance takes the device from the project, so topPrj
            // must not be null.
            var cypfit = new CyP3Fit(opts, rptFile, topPrj, devCat, emptyBuild);
            return cypfit.GetPinGuidance();
        }

        /// <summary>
        /// Only stores its inputs and creates empty containers. The device is resolved later by
        /// LocateDevice or GetPinGuidance, and the database is built by the phases, so no catalog
        /// or file access happens here.
        /// </summary>
        public CyP3Fit(CyOptions opts, CyReportFile rptFile, LanlaToProjectPSoCExe proj, ICyDcCatalog devCat, CyPathDictionary<CyBuildItem> buildItems)
        {
            this.Options = opts;
            this.m_db = null;
            this.m_archParamSubs = new CyDictionary<string, object>();
            this.m_devNode = null;
            this.m_devCatalog = devCat;
            this.m_cgDict = new CyReadonlyCodeGenDict(new Dictionary<string, string>());
            this.m_buildItems = buildItems;
            this.m_rptFile = rptFile;
            this.m_topProject = proj;
            m_staFileCache = new CyStaFileCache();
        }

        /// <summary>
        /// The same name fills the function-name marker in cyfitter_cfg.c and the extern
        /// declaration in cyfitter_cfg.h, so the two always agree. It needs m_devNode to be set.
        /// </summary>
        private string ConfigurationFunctionName
        {
            get
            {
                return CyDcUtils.UsesDriverStyleApis(this.m_devNode) ? "Cy_SystemInit" : "cyfitter_cfg";
            }
        }

        public CyReadonlyCodeGenDict CgDict
        {
            get
            {
                return this.m_cgDict;
            }
        }

        /// <summary>
        /// Prefers the project's DWR manager. Without a project it builds an empty one for the
        /// located device. If neither a project nor a device is available it returns null, and
        /// because nothing is stored, the next call tries again.
        /// </summary>
        private CyDWRMgr DwrMgr
        {
            get
            {
                if (m_dwrMgr == null)
                {
                    if (m_topProject != null)
                    {
                        m_dwrMgr = m_topProject.DWRMgr;
                    }
                    else if (this.m_devNode != null)
                    {
                        m_dwrMgr = CreateEmptyDWR(this.m_devNode);
                    }
                }
                return m_dwrMgr;
            }
        }

        /// <summary>
        /// An absent option leaves the parameter untouched and counts as success. A negative value
        /// prints both usage texts and returns false without storing anything. Any other value is
        /// logged to the report and stored as an int under name, so a ports value of 8 stores 8
        /// under ports.
        /// </summary>
        private bool ParseArchDescIntOpt(CyOptions.CustomOption opt, string name)
        {
            var lhs = Options.GetCustomArgValue(opt);
            if (lhs != null)
            {
                var value = Convert.ToInt32(lhs);

                if (value < 0)
                {
                    pft.BadArchParameter(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, opt.Argument, lhs);
                    PrintUsage();
                    PrintInternalUsage();
                    return false;
                }

                this.m_rptFile.ReportFileStream.WriteLine("Setting {0} to {1}", name, lhs);
                this.m_archParamSubs[name] = value;
            }
            return true;
        }

        /// <summary>
        /// Every int option is parsed even after an earlier one fails, because the results are
        /// combined with &amp;=. All bad options are therefore reported in one run before the
        /// single combined error returns.
        /// </summary>
        private CyErr ParseArchDescOpts()
        {
            string lhs;
            var result = true;
            result &= ParseArchDescIntOpt(CyP3FitOptions.FT_P3_IO_PORTS, "ports");
            result &= ParseArchDescIntOpt(CyP3FitOptions.FT_P3_LAB_INPUTS, "labInputs");
            result &= ParseArchDescIntOpt(CyP3FitOptions.FT_P3_LOCAL_SIZE, "udbLocalBusWidth");
            result &= ParseArchDescIntOpt(CyP3FitOptions.FT_P3_INTERRUPTS, "interruptHods");
            result &= ParseArchDescIntOpt(CyP3FitOptions.FT_P3_LAB_TERMS, "labPterms");
            result &= ParseArchDescIntOpt(CyP3FitOptions.FT_P3_LAB_OUTPUTS, "labOutputs");
            result &= ParseArchDescIntOpt(CyP3FitOptions.FT_P3_ROWS, "rows");
            result &= ParseArchDescIntOpt(CyP3FitOptions.FT_P3_COLS, "columns");
            result &= ParseArchDescIntOpt(CyP3FitOptions.FT_P3_HCHAN_WIDTH, "horizChannelWidth");
            result &= ParseArchDescIntOpt(CyP3FitOptions.FT_P3_VCHAN_WIDTH, "vertChannelWidth");
            result &= ParseArchDescIntOpt(CyP3FitOptions.FT_P3_SEG_LEN_1_PERC, "oneUnitSegmentPerc");
            result &= ParseArchDescIntOpt(CyP3FitOptions.FT_P3_SEG_LEN_2_PERC, "twoUnitSegmentPerc");
            result &= ParseArchDescIntOpt(CyP3FitOptions.FT_P3_SEG_LEN_4_PERC, "fourUnitSegmentPerc");
            result &= ParseArchDescIntOpt(CyP3FitOptions.FT_P3_ROWS, "rows");

            // These flag options only need to be present; their text is ignored and the parameter
            // is set to true.
            lhs = Options.GetCustomArgValue(CyP3FitOptions.FT_P3_HALF_STRADDLE);
            if (lhs != null)
            {
                m_archParamSubs["isHalfStraddle"] = true;
            }

            lhs = Options.GetCustomArgValue(CyP3FitOptions.FT_P3_HDM_ROUTING);
            if (lhs != null)
            {
                m_archParamSubs["hdmRouting"] = true;
            }

            lhs = Options.GetCustomArgValue(CyP3FitOptions.FT_P3_CONNECTION_DEF);
            if (lhs != null)
            {
                // The connection definition is stored as the raw option text rather than parsed.
                m_archParamSubs["connectionDef"] = lhs;
            }

            // Derive the default values for fullGlobal and vertToGlobal.
            if (m_archParamSubs.ContainsKey("vertChannelWidth"))
            {
                // vertToGlobal is only set when a vertical width override exists, and it uses
                // integer division, so a width of 9 gives 4.
                m_archParamSubs["vertToGlobal"] = (int)m_archParamSubs["vertChannelWidth"] / 2;
            }

            // Check for valid segment length distribution percents.
            int lenOnePerc = m_archParamSubs.TryGetValue("oneUnitSegmentPerc", out object value) ? (int)value : 0;
            int lenTwoPerc = m_archParamSubs.TryGetValue("twoUnitSegmentPerc", out value) ? (int)value : 0;
            int lenFourPerc = m_archParamSubs.TryGetValue("fourUnitSegmentPerc", out value) ? (int)value : 0;
            // A missing percentage counts as 0, so giving none passes, while any given set must
            // sum to exactly 100. For example, 50, 30 and 10 sum to 90 and fail, whereas 60 and 40
            // with no four-unit value pass.
            int total = lenOnePerc + lenTwoPerc + lenFourPerc;
            switch (total)
            {
                case 0:
                    break;

                case 100:
                    break;

                default:
                    pft.InvalidWireLengthDist(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, total);
                    PrintUsage();
                    PrintInternalUsage();
                    result = false;
                    break;
            }

            // All checks above run before this point, so one error is returned only after every
            // problem has been reported.
            if (!result)
            {
                return new CyErr("Parsing architecture options failed");
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Defaults cover ELABORATION through REPORT. The start and stop option texts are compared
        /// with the lower-cased enum names, and a missing or unknown text keeps the default. For
        /// example, start map with no stop runs MAP and every later value up to REPORT.
        /// </summary>
        private CyRsltOrErr<IList<CyDB.PhaseType>> GatherPhases()
        {
            CyDB.PhaseType start = CyDB.PhaseType.ELABORATION;
            CyDB.PhaseType stop = CyDB.PhaseType.REPORT;

            string startStr = Options.GetCustomArgValue(CyP3FitOptions.FT_START);
            string stopStr = Options.GetCustomArgValue(CyP3FitOptions.FT_STOP);

            foreach (CyDB.PhaseType type in Enum.GetValues(typeof(CyDB.PhaseType)))
            {
                if (startStr == type.ToString().ToLowerInvariant())
                {
                    start = type;
                }

                if (stopStr == type.ToString().ToLowerInvariant())
                {
                    stop = type;
                }
            }
            // A start later than stop is reported as an error instead of producing an empty list.
            if (start > stop)
            {
                pft.IllegalPhases(CyFitter.DsFitMsgMgr, MyApp.ExecutableName);
                return new CyRsltOrErr<IList<CyDB.PhaseType>>(new CyErr(1, "Invalid phases"));
            }
            var phases = new List<CyDB.PhaseType>();
            // Steps the enum with ++, so the list holds every integer value from start to stop
            // inclusive, in ascending order; RunFitterPhases runs them in this order.
            for (var p = start; p <= stop; ++p)
            {
                phases.Add(p);
            }
            return new CyRsltOrErr<IList<CyDB.PhaseType>>(phases);
        }

        /// <summary>
        /// Null until mapping or a database restore yields a mapped design; m_db itself must
        /// already be set.
        /// </summary>
        internal CyPkChip Chip
        {
            get
            {
                if (this.m_db.MappedDesign != null)
                {
                    return this.m_db.MappedDesign.Chip;
                }
                return null;
            }
        }

        internal static CyApp MyApp
        {
            get
            {
                return CyApp.GetCurrentApp();
            }
        }

        private TextWriter ReportFileStream
        {
            get
            {
                return this.m_rptFile.ReportFileStream;
            }
        }

        /// <summary>
        /// Checks run in a fixed order, and each one returns early: help, which is also shown when
        /// there are no arguments; internal help; a missing device; a missing base file; and more
        /// than one .vh2 source. After that the DWR plugin is loaded, the device located, and the
        /// architecture options and phases parsed. Only then does the fitter run, and any exception
        /// it throws is reported and turned into an error instead of propagating.
        /// </summary>
        public CyErr Run()
        {
            if (Options.WantHelp || Options.ArgCount == 0)
            {
                PrintUsage();
                return CyErr.Ok;
            }

            if (Options.IsCustomArgSet(CyP3FitOptions.FT_HELP))
            {
                PrintUsage();
                PrintInternalUsage();
                return CyErr.Ok;
            }

            if (Options.DeviceName == null)
            {
                pft.XNotSpecified(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, "Device name");
                PrintUsage();
                return new CyErr("Device name not specified");
            }

            if (Options.BaseFileName == null)
            {
                pft.XNotSpecified(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, "VH2 Source file");
                return new CyErr("VH2 source not specified");
            }

            // .vh2 files are only counted when several sources are given; other source types are
            // ignored, and each .vh2 name is quoted in the message.
            if (Options.SourceFiles.Count > 1)
            {
                var sb = new StringBuilder();
                int count = 0;
                for (int i = 0; i < Options.SourceFiles.Count; i++)
                {
                    if (Options.SourceFiles[i].EndsWith(".vh2"))
                    {
                        count += 1;
                        sb.Append("'");
                        sb.Append(Options.SourceFiles[i]);
                        sb.Append("'");
                        if (i + 1 < Options.SourceFiles.Count)
                        {
                            sb.Append(", ");
                        }
                    }
                }
                if (count > 1)
                {
                    pft.CantHandleMultipleVh2Files(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, sb.ToString());
                    return new CyErr("Cannot handle multiple VH2 files");
                }

            }

            //---
            // Force the load of the DWR plugin.
            CyDWRPlugin.GetAppPlugin();

            // Must succeed before the phases run because m_devNode feeds DwrMgr, the mapper, the
            // analog managers and code generation.
            CyErr err = LocateDevice();
            if (err.IsNotOk)
            {
                pft.CantFindDevice(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, Options.DeviceName);
                return err;
            }
            err = ParseArchDescOpts();
            if (err.IsNotOk)
            {
                return err;
            }
            CyRsltOrErr<IList<CyDB.PhaseType>> phResult = GatherPhases();
            if (phResult.IsNotOk)
            {
                return phResult.Error;
            }
            IList<CyDB.PhaseType> phases = phResult.Value;
            //---
            // This code runs the entire fitter
            try
            {
                err = RunFitter(phases);
            }
            catch (Exception lException)
            {
                pft.InternalError(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, lException.GetType() + ": " + lException.Message);
                CyFitter.DsFitMsgMgr.WriteLine(lException.ToString());
                err = new CyErr(lException);
            }

            return err;
        }

        /// <summary>
        /// Shared by Run and GetPinGuidance; GetPinGuidance arrives here without Run's argument
        /// checks. It writes a banner with the version, start time and all options, registers the
        /// carrier types, and runs the phases. It then logs the total elapsed time and turns any
        /// error recorded in the message manager into a failure, even if the phases returned Ok.
        /// </summary>
        private CyErr RunFitter(IList<CyDB.PhaseType> phases)
        {
            CyErr result = CyErr.Ok;

            if (CyFitter.DsFitMsgMgr.ErrorCount != 0 && Options.BaseFileName == null)
            {
                result = new CyErr("Errors encountered during elaboration");
            }

            if (result.IsOk)
            {
                DateTime startTime = DateTime.UtcNow;

                //---
                // Write out a banner for the fitter

                CyBookmarkWriter rpt = new CyBookmarkWriter(this.ReportFileStream);

                rpt.WriteStart("Fitter results...");

                // log the command line options used
                rpt.WriteStart("Fitter startup details...");
                ReportFileStream.WriteLine("{0}: V{1}, Family: PSoC3, Started at: {2}",
                    "cyp3fit", System.Windows.Forms.Application.ProductVersion, startTime.ToLocalTime().ToString("F"));
                Options.PrintAllOptions(ReportFileStream);
                rpt.WriteEnd();

                // Types must be registered before the database is built or restored by the phases.
                InitializeTypes();

                result = RunFitterPhases(phases);

                System.TimeSpan totalTime = System.DateTime.UtcNow.Subtract(startTime);
                // Elapsed time prints as whole seconds plus zero-padded milliseconds, so 12045 ms
                // prints as 12s.045ms.
                long ms = (long)totalTime.TotalMilliseconds;
                ReportFileStream.WriteLine("{0}: Elapsed time ==> {1}s.{2:d3}ms",
                        MyApp.ExecutableName, ms / 1000, ms % 1000);
                if (CyFitter.DsFitMsgMgr.ErrorCount != 0)
                {
                    result = new CyErr("Errors during fitter run");
                }
                rpt.WriteEnd();
            }
            return result;
        }

        /// <summary>
        /// Builds a DWR manager for the device alone when no project exists. For P35 devices, the
        /// clock model's PLL is set up from the source of a fixed clock id so the empty DWR starts
        /// in a consistent clock state. The byte output of GetClockActualFreq is passed through to
        /// ConfigurePLL. Other families get the bare manager with only the device selected.
        /// </summary>
        private static CyDWRMgr CreateEmptyDWR(ICyDcDevice device)
        {
            var mgr = new CyDWRMgr();
            mgr.UpdateSelectedDevice(device);

            if (CyDcUtils.IsP35(mgr.SelectedDevice))
            {
                double actualFreq;
                byte ignored;

                var clkModel = mgr.GetResourceModel<CyP35ClockModel>(CyResourceType.CLOCK);
                string sourceClockID  = clkModel.GetSourceClockId("39D5E4C2-EBFC-44ab-AE3D-19F9BBFD674D");
                string sourceClockName = clkModel.GetSourceClockName("39D5E4C2-EBFC-44ab-AE3D-19F9BBFD674D");

                clkModel.GetClockActualFreq("39D5E4C2-EBFC-44ab-AE3D-19F9BBFD674D", out actualFreq, out ignored);
                // Initialize the clocking model to a consistent default state from the clock source.
                clkModel.ConfigurePLL(true, sourceClockID, sourceClockName, 33, ignored);
            }

            return mgr;
        }

        /// <summary>
        /// Registers every listed carrier or carried type with CyCarrierTypeHash once per process;
        /// later calls return at once. The flag is checked and set inside the lock, so concurrent
        /// callers cannot both register. A new type must be added to this array, because RunFitter
        /// and the static RestoreDB both call this method before mapped designs are built or fixed
        /// up.
        /// </summary>
        internal static void InitializeTypes()
        {
            //---
            // add appropriate carrier/carried types here
            Type[] types =
            {
                typeof(CyPkBus),
                typeof(CyPkClkReset),
                typeof(CyPkControl),
                typeof(CyPkCRLocation),
                typeof(CyPkDPBox),
                typeof(CyPkHVSwitch),
                typeof(CyPkIntrBox),
                typeof(CyPkDrqBox),
                typeof(CyPkIntrHod),
                typeof(CyP3DrqHod),
                typeof(CyPkIntHodSwitchBox),
                typeof(CyPkIOBox),
                typeof(CyPkIOCell),
                typeof(CyPkLabBox),
                typeof(CyPkStatus),
                typeof(CyPkUdb),
                typeof(CyPkUdbBus),
                typeof(CyPkUdbSwitch),
                typeof(CyPkDsi),
                typeof(CyPkDsiSwitch),
                typeof(CyPkFixedFunctionBlockBox),
                typeof(CyPkSegmentationSwitch),
                typeof(CyPkTimerHod),
                typeof(CyMuxBox),
                typeof(CyP3Chip),
                typeof(CyP3IoPort),
                typeof(CyM0S8Chip),
                typeof(CyM0S8IOPort),
                typeof(CyP35Udb),
                typeof(CyM0S8Udb),
                typeof(CyP3IntrHod),
                typeof(CyM0S8IntrHod),
                typeof(CyGen4Chip),
                typeof(CyPkFFbHod),
                typeof(CyM0S8TCPWMHod),
                typeof(CyM0S8IOBox),
                typeof(CyP4PreHOBTOChip),
                typeof(CyM0S8ClockGenHod),
                typeof(CyM0S8SrssLiteChip),
                typeof(CyP4SrssV2Chip),
                typeof(CyM0S8DrqHod),
                typeof(CyM0S8TriggerHod),
                typeof(CyM0S8PassHod),
                typeof(CyP3IOBox),
                typeof(CyMxS40SrssChip),
                typeof(CyMxS40ClockGenHod),
                typeof(CyMxS40Udb),
                typeof(CyMxS40TriggerHod),
                typeof(CyMxS40IntrHod),
                typeof(CyMxS40DrqHod),
                typeof(CyMxS40IOPort),
                typeof(CyMxS40ClockHod),
                typeof(CyMxS40SmartIoHod),
                typeof(CyMxS40UdbArray),
                typeof(CyMxS40UsbHod),
                typeof(CyMxS40ScbHod),
                typeof(CyMxS40ClkReset),
                typeof(CyMxS40SrssChip.DummyClockGen)
            };

            // Monitor.Enter with a lockTaken flag lets the finally block release the lock only if
            // it was actually acquired.
            bool lockTaken = false;
            object lockMonitor = CyCarrierTypeHash.Lock;
            Monitor.Enter(lockMonitor, ref lockTaken);
            try
            {
                if (m_typesInitalized)
                {
                    return;
                }
                m_typesInitalized = true;

                //---
                // add new types to table
                foreach (Type t in types)
                {
                    CyCarrierTypeHash.AddType(t);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(lockMonitor);
                }
            }
        }

        /// <summary>
        /// Creates only the plugins not already registered with the current app, so a host that
        /// already has some of them gains only the missing ones. InitializePlugins then runs over
        /// the new list. The caller owns the returned list and must pass it to
        /// CyPlugin.ClosePlugins, as P3FitMain does in its finally block.
        /// </summary>
        public static IList<ICyPlugin> LoadPlugins()
        {
            var plugins = new List<ICyPlugin>();

            //---
            // The order of plugin instantiation is sometimes important.
            // For example, the first plugin created must be the one
            // that creates the app.
            if (CyCustomizerLoader.GetAppPlugin() == null)
            {
                plugins.Add(new CyCustomizerLoader());
            }
            if (CyAddinManager.GetAppPlugin() == null)
            {
                plugins.Add(new CyAddinManager());
            }

            if (CyDcPlugin.GetAppPlugin() == null)
            {
                plugins.Add(new CyDcPlugin());
            }

            if (CyTypeCacheFactoryBase.GetAppPlugin() == null)
            {
                plugins.Add(new CyTypeCacheFactory());
            }

            if (LanlaToPrjFactory.GetAppPlugin() == null)
            {
                plugins.Add(new LanlaToPrjFactory());
            }

            if (CallaLio.GetAppPlugin() == null)
            {
                plugins.Add(new CallaLio());
            }

            if (GarreTecFactory.GetAppPlugin() == null)
            {
                plugins.Add(new GarreTecFactory());
            }

            if (CyBGElaborator.GetAppPlugin() == null)
            {
                plugins.Add(new CyBGElaborator());
            }

            if (CyFitterPSoCPlugin.GetAppPlugin() == null)
            {
                plugins.Add(new CyFitterPSoCPlugin());
            }

            if (CyDWRPlugin.GetAppPlugin() == null)
            {
                plugins.Add(new CyDWRPlugin());
            }
            CyPlugin.InitializePlugins(plugins);

            return plugins;
        }

        /// <summary>
        /// A -p flag followed by a value wins; otherwise the project custom option is used. With
        /// neither, the no-project option yields a successful null project, and anything else is an
        /// error. The name is made canonical against the working directory, and the loaded project
        /// must be an LanlaToProjectPSoCExe; any other project type is rejected with an error.
        /// </summary>
        public static CyRsltOrErr<LanlaToProjectPSoCExe> LoadProject(CyOptions options)
        {
            // look for project file
            string projectFileName = null;
            for (var i = 0; i < options.ArgCount; ++i)
            {
                // A trailing -p with no value after it is ignored rather than read past the
                // argument list.
                if (options.GetArg(i) == "-p" && i < options.ArgCount - 1)
                {
                    projectFileName = options.GetArg(i + 1);
                    break;
                }
            }
            // support project file in .cydsn/options.txt option file for TestAPI
            if (string.IsNullOrEmpty(projectFileName))
            {
                projectFileName = options.GetCustomArgValue(CyFitterOptions.CustomOptions.FT_PRJ);
            }

            // if not found, perhaps somebody wants us to run without one?
            if (projectFileName == null)
            {
                // A successful result holding null tells callers to run without a project; later
                // steps check m_topProject before using it.
                if (options.IsCustomArgSet(CyFitterOptions.CustomOptions.FT_NO_PRJ))
                {
                    return new CyRsltOrErr<LanlaToProjectPSoCExe>((LanlaToProjectPSoCExe)null);
                }
                fit.ProjectFileNotSpecified(CyFitter.DsFitMsgMgr, MyApp.ExecutableName);
                return new CyRsltOrErr<LanlaToProjectPSoCExe>(new CyErr(1, "Project file not specified"));
            }

            // load project
            LanlaToPrjFactory projectFactory = LanlaToPrjFactory.GetAppPlugin();

            CyErr err;
            string canProjPath = MyApp.PathUtil.CreateCanonical(projectFileName, Environment.CurrentDirectory, out err);
            if (err.IsNotOk)
            {
                pft.InvalidProject(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, err.Message);
                return new CyRsltOrErr<LanlaToProjectPSoCExe>(err);
            }
            CyRsltOrErr<LanlaToProject> teresult = projectFactory.GetProjectInstance(canProjPath, false);
            if (teresult.IsNotOk)
            {
                pft.InvalidProject(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, teresult.Error.Message);
                return new CyRsltOrErr<LanlaToProjectPSoCExe>(teresult.Error);
            }
            // The factory can return another project type, so the as-cast plus null check
            // separates a wrong project type from a failed load.
            var project = teresult.Value as LanlaToProjectPSoCExe;
            if (project == null)
            {
                string prjProblem = String.Format("{0} project file required.", System.Windows.Forms.Application.ProductName);
                pft.InvalidProject(CyFitter.DsFitMsgMgr, projectFileName, prjProblem);
                return new CyRsltOrErr<LanlaToProjectPSoCExe>(new CyErr(1, prjProblem));
            }
            return new CyRsltOrErr<LanlaToProjectPSoCExe>(project);
        }

        /// <summary>
        /// Generates the project files for the USER.
        /// </summary>
        /// <returns></returns>
        private CyErr GenerateFitterFiles(out CyConfigBits bs)
        {
            // The variation comes from the fitter data file. It selects the bootloader and
            // bootloadable paths in bitstream generation, metadata and the EEPROM define.
            DralaLixProjectVariation variation = default(DralaLixProjectVariation);
            bs = null;

            string fitFileName = Options.FitterDataFileName;

            LanlaToProjectPSoCExe.GetVariationFromFitFile(fitFileName, ref variation);
            // generate the header
            this.m_cgDict = CyPkHeaderGen.GenerateFitterHeader(m_topProject, fitFileName, m_db.MappedDesign);

            // The header is registered here, but its content is written further down after the C
            // source.
            var cyfittercfgcHeader = new CyBuildItem(CyBuildType.HEADER, string.Empty, false);
            m_buildItems.Add("cyfitter_cfg.h", cyfittercfgcHeader);
            var codeDict = new CyDictionary<string, string>();

            // Each custom source pair is a file name and its build item, registered as produced by
            // the header generator.
            var customSource = CyPkHeaderGen.GenerateCustomSource(this.m_db.MappedDesign);
            foreach (var customFile in customSource)
            {
                m_buildItems.Add(customFile.Item1, customFile.Item2);
            }

            // A null device means LocateDevice or GetPinGuidance never ran; nothing further can be
            // generated without it.
            ICyDcDevice device = m_devNode;
            if (device == null)
            {
                pft.CantFindDevice(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, Options.DeviceName);
                return new CyErr("Can't find device");
            }

            // The bitstream object must be initialized from the fitter data file before
            // GenerateCode; each step's failure is reported and returned.
            CyPkPhysicalBitstream bitstream = CyPkFactory.CreatePhysicalBitstream(
                m_db,
                ReportFileStream,
                device);

            CyErr err = bitstream.Initialize(device, fitFileName);
            if (err.IsNotOk)
            {
                pft.InternalError(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, err.ToString());
                return err;
            }

            // bs may still be null here. The debug dump below notes that, and the verification
            // phase later reports the missing bitstream and returns Ok.
            err = bitstream.GenerateCode(variation, out bs);
            if (err.IsNotOk)
            {
                pft.InternalError(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, err.ToString());
                return err;
            }

            Options.GetCustomArgValue(CyP3FitOptions.FT_DBG_OUTPUT);
            // bitstream.txt is always written to the working directory. It holds a printed dump of
            // the bitstream, or a warning line when none was generated.
            using (var debugFile = new StreamWriter(new FileStream("bitstream.txt", FileMode.Create)))
            {
                debugFile.WriteLine("===========Generating Bitstream===========");
                if (bs != null)
                {
                    bs.Print(debugFile);
                }
                else
                {
                    debugFile.WriteLine("WARNING: Bitstream not generated");
                }
            }

            // The bitstream strings are collected first because the analog step below can append
            // to postString, and the port alias table goes to the header rather than the C file.
            CyPkChip lChip = m_db.MappedDesign.Chip;

            string defineString = bitstream.DefineString;
            string dataString = bitstream.DataString;
            string portAliasTbl;
            // GeneratePortAliasTables returns text appended to the C data section and, through the
            // out parameter, text later appended to cyfitter_cfg.h.
            dataString += lChip.GeneratePortAliasTables(out portAliasTbl);
            string initString = bitstream.InitString;
            string postString = bitstream.PostString;
            string headerString = bitstream.HeaderString;
            string analogMapTable = "";
            CyHexFile xdata = bitstream.XdataFile;

            // Each key fills the template marker of the same name when cyfitter_cfg.c is expanded
            // below.
            codeDict.Add(FITTER_SRC_FUNCTION_NAME, this.ConfigurationFunctionName);
            codeDict.Add(FITTER_SRC_SECTION_COPYRIGHT, CyBasic.GetFileCommentC("cyfitter_cfg.c", "",
                        "This file contains device initialization code.\r\n* Except for the user defined sections in CyClockStartupError(), this file should not be modified."));
            codeDict.Add(FITTER_SRC_SECTION_DEFINE, defineString);
            codeDict.Add(FITTER_SRC_SECTION_CODE, initString);
            codeDict.Add(FITTER_SRC_SECTION_DATA, dataString);
            codeDict.Add(FITTER_SRC_SECTION_ATTRIBUTE, bitstream.FitterCfgFunctionAttributes);

            // Only chips with analog add the ANALOG_SECTION key and the AnalogSetDefault call;
            // otherwise that key is never added to the dictionary.
            if (lChip.HasAnalog)
            {
                var analogGenerator = AnalogPlaceAndRoute.CodeGen;
                string apiGen;
                string analogMapTableGen;
                analogGenerator.GenerateAnalogCode("", "\t", out apiGen, out analogMapTableGen, out analogMapTable);
                // If using the new mux API and we have mux routed signals to set, put it in a separate file
                if (CyDcUtils.UsesDriverStyleApis(Chip.DeviceNode) && !String.IsNullOrEmpty(analogMapTableGen))
                {
                    // With driver-style APIs and a non-empty mux table, the table goes to its own
                    // cyfitter_amux.c. That file repeats the define string and includes the fitter
                    // and TRM headers. Otherwise the table is appended to the analog API text in
                    // cyfitter_cfg.c. The third output, analogMapTable, goes into cyfitter_cfg.h
                    // either way.
                    try
                    {
                        using (var amuxWriter = new CyTextWriterHelper(new StreamWriter("cyfitter_amux.c", false, Encoding.ASCII)))
                        {
                            amuxWriter.WriteLine(CyBasic.GetFileCommentC("cyfitter_amux.c", "", "APIs for analog mux channel switching"));
                            CyApiGenerator.GenerateHeaderInclude(amuxWriter, CyIncludeFileType.C_FILE, "cyfitter_cfg.h");
                            CyApiGenerator.GenerateHeaderInclude(amuxWriter, CyIncludeFileType.C_FILE, "cydevice_trm.h");
                            amuxWriter.WriteLine("#include <string.h>");
                            amuxWriter.WriteLine(defineString);
                            amuxWriter.WriteLine(analogMapTableGen);
                        }
                        // Registered only after the file has been written and closed without an
                        // exception.
                        m_buildItems.Add("cyfitter_amux.c", new CyBuildItem(CyBuildType.SOURCE_C, string.Empty, false));
                    }
                    catch (Exception xcp)
                    {
                        bse.UnableToOpenFileForWrite(CyFitter.DsFitMsgMgr, "cyfitter_amux.c", xcp.Message);
                        return new CyErr(xcp);
                    }
                }
                else
                {
                    apiGen += Environment.NewLine + analogMapTableGen;
                }
                codeDict.Add(FITTER_SRC_SECTION_ANALOG, apiGen);
                // The AnalogSetDefault call is appended to the post section so it runs near the
                // end of the configuration function, before the standby section.
                postString += "\n\t/* Perform basic analog initialization to defaults */" + Environment.NewLine;
                postString += "\tAnalogSetDefault();";
            }

            codeDict.Add(FITTER_SRC_SECTION_POST, postString);
            codeDict.Add(FITTER_SRC_SECTION_STANDBY, lChip.GenStbyInit("\t"));
            codeDict.Add(FITTER_SRC_SECTION_INC, bitstream.Includes);

            // Only P35 and M0S8 devices get the user-editable block inside CyClockStartupError.
            // Other families get an empty string, so that marker expands to nothing and only the
            // infinite loop remains.
            bool legacyCySystemStartupError = CyDcUtils.IsP35(m_devNode) || CyDcUtils.IsM0S8(m_devNode);
            codeDict.Add(FITTER_SRC_SECTION_LEGACY_CYCLOCKSTARTUPERROR,
                legacyCySystemStartupError ? CYFITTER_CFG_LEGACY_CYCLOCKSTARTUPERROR : "");

            try
            {
                // The embedded template is always the expansion source, and the output always goes
                // to cyfitter_cfg.c in the working directory. When the project's generated
                // architecture directory already holds a cyfitter_cfg.c, that file is read and
                // merged with the expansion using C comment style. Otherwise the template is
                // expanded alone.
                using (var templ = new StringReader(CYFITTER_CFG_TEMPLATE))
                using (CyTextWriterHelper outWriter = new CyTextWriterHelper(new StreamWriter("cyfitter_cfg.c", false, Encoding.ASCII)))
                {
                    string templatePath = null;
                    if (m_topProject != null)
                    {
                        templatePath = Path.Combine(m_topProject.GenArchitectureDir.ToString(), "cyfitter_cfg.c");
                    }
                    // check for templates, if not found use template embedded above
                    if (templatePath != null && File.Exists(templatePath))
                    {
                        using (var customReader = new StreamReader(templatePath, Encoding.ASCII, false))
                        {
                            // use custom file to expand template and overwrite source file
                            CyTemplate.ExpandAndMerge(templ, customReader, outWriter, CyCommentStyle.C, codeDict, null);
                        }
                    }
                    else
                    {
                        // use embedded template to expand template and overwrite source file
                        CyTemplate.Expand(templ, outWriter, codeDict);
                    }
                }
            }
            catch (Exception xcp)
            {
                bse.UnableToOpenFileForWrite(CyFitter.DsFitMsgMgr, "cyfitter_cfg.c", xcp.Message);
                return new CyErr(xcp);
            }

            // Write out the cyfitter_cfg.h file
            try
            {
                // The header is built as one string with CRLF line ends: file comment, include
                // guard, the family's base include (syslib for driver-style APIs, cytypes
                // otherwise), the extern for the configuration function, then the bitstream header
                // text, the port alias table and the analog map table.
                using (var headerFile = new StreamWriter("cyfitter_cfg.h", false, Encoding.ASCII))
                {
                    string headerContents = headerString + portAliasTbl + analogMapTable;
                    string headerComment = CyBasic.GetFileCommentC("cyfitter_cfg.h", "", "This file provides basic startup and mux configuration settings");
                    string headerInclude = "#include " + (CyDcUtils.UsesDriverStyleApis(m_devNode) ? "\"syslib/cy_syslib.h\"" : "\"cytypes.h\"");
                    string outStr = String.Format("{0}\r\n#ifndef CYFITTER_CFG_H\r\n#define CYFITTER_CFG_H\r\n\r\n{1}\r\n\r\nextern void {2}(void);\r\n\r\n{3}\r\n\r\n#endif /* CYFITTER_CFG_H */\r\n\r\n/*[]*/\r\n",
                        headerComment, headerInclude, this.ConfigurationFunctionName, headerContents);
                    headerFile.Write(outStr);
                }
            }
            catch (Exception xcp)
            {
                bse.UnableToOpenFileForWrite(CyFitter.DsFitMsgMgr, "cyfitter_cfg.h", xcp.Message);
                return new CyErr(xcp);
            }

            // A device with more than one usable processor gets a shared-source build item limited
            // to software processors; a single-processor device gets a plain C source item.
            var cyfittercfgcSource = m_devNode.UsableProcessors.Count > 1 ?
                    new CyBuildItem(new CyBuildType(CyFileType.SharedSource,
                        new[] { CyDcProcessorType.Software }, (IList<CyDcProcessor>)null, (IList<string>)null, (IList<string>)null), string.Empty, false) :
                    new CyBuildItem(CyBuildType.SOURCE_C, string.Empty, false);
            m_buildItems.Add("cyfitter_cfg.c", cyfittercfgcSource);

             var resultError = CyErr.Ok;
        // config.hex is written and registered only when the bitstream produced xdata; a write
        // failure stops file generation.
        if (xdata != null)
        {
                    string file = "config.hex";
                    try
                    {
                        using (var xdataFile = new StreamWriter(file, false, Encoding.ASCII))
                        {
                            xdata.Write(xdataFile);
                        }
                    }
                    catch (Exception xcp)
                    {
                        bse.UnableToOpenFileForWrite(CyFitter.DsFitMsgMgr, file, xcp.Message);
                        return new CyErr(xcp);
                    }


            var hexresult = new CyBuildItem(CyBuildType.NONE, string.Empty, false);
            m_buildItems.Add(file, hexresult);
        }
        // Non-PSoC3 devices get cymetadata.c. PSoC3 devices with a project get protect.hex and
        // eeprom.hex instead. PSoC3 without a project gets neither.
        if (!CyDcUtils.IsPSoC3(device))
        {
            // other parts use a c file
            var opResult = GenerateMetadataFile(bitstream.Xdata, variation);
            if (opResult.IsNotOk)
            {
                pft.ErrorGeneratingMetadata(CyFitter.DsFitMsgMgr, opResult.Message);
                return opResult;
            }
        }
        else if (m_topProject != null)
        {
            // PSoC 3 use protect.hex, eeprom.hex
            resultError = GenerateFlashProtectionFile();
            if (resultError.IsNotOk)
            {
                return resultError;
            }
            resultError = GenerateEepromFile();
            if (resultError.IsNotOk)
            {
                return resultError;
            }
        }



        // The overrides and extra defines are computed once and shared by every include file
        // written below.
        CyDictionary<string, uint> overrides = GetRDLOverrides();
        IList<CyHeaderDefine> standardAdditions = GetAdditionalRDLEntries(variation);
        // Write out the cydevice.h file
        if (CyDcUtils.IsP35(device))
        {
            // cydevice.h and the non-TRM assembly includes are written only for P35 devices; the
            // TRM versions further down are written for every family.
            resultError = CreateDeviceCIncludeFile(overrides, standardAdditions);
            if (resultError.IsNotOk)
            {
                return resultError;
            }
            resultError = CreateDeviceAssemblyIncludeFile(overrides, standardAdditions);
            if (resultError.IsNotOk)
            {
                return resultError;
            }
        }
        // The alias file is loaded after the non-TRM headers and before the TRM headers, and
        // standardAdditions is passed to it; a load error stops generation before the TRM files.
        string aliasfile = Chip.Params.RegisterAliasFile;
        if (!String.IsNullOrEmpty(aliasfile))
        {
            resultError = CyBlockRegMap.LoadRegisterAliases(aliasfile, standardAdditions);
            if (resultError.IsNotOk)
            {
                return resultError;
            }
        }
        // For MxS40 register maps, blocks whose address name starts with PERI_GR are kept out of
        // cydevice_trm.h. Only the C TRM header receives these patterns.
        var ignoredTrmHeaderBlockPatterns = new HashSet<Regex>();
        if (CyDcUtils.IsMxS40(Chip.DeviceNode))
        {
            ignoredTrmHeaderBlockPatterns.Add(new Regex("^PERI_GR"));
        }
        // The TRM C header is written before the TRM assembly includes, and the last of these
        // results becomes the method's result.
        resultError = CreateTRMDeviceCIncludeFile(overrides, standardAdditions, ignoredTrmHeaderBlockPatterns);
        if (resultError.IsNotOk)
        {
            return resultError;
        }
        resultError = CreateTRMDeviceAssemblyIncludeFile(overrides, standardAdditions);
        return resultError;
    }

    /// <summary>
    /// Requires the DWR manager to supply a flash security model. Each data chunk becomes one data
    /// record at a running byte address: the upper 16 bits are passed as the extended base and the
    /// lower 16 bits as the record offset. After chunks totalling 0x10040 bytes, the next record
    /// gets base 0x10000 and offset 0x0040.
    /// </summary>
    private CyErr GenerateFlashProtectionFile()
    {
        CyFlashSecurityModel prot = DwrMgr.GetResourceModel<CyFlashSecurityModel>(CyResourceType.FLASH_SECURITY);
        CyHexFile protectFile = new CyHexFile((List<CyHexFileLine>)null);
        uint address = 0u;
        foreach (byte[] data in prot.GetHexLinesData())
        {
            protectFile.Append(new CyHexFileLine(address & 0xffff0000, (UInt16)address, CyHexRecordType.Data, data));
            address += (uint)data.Length;
        }

        const string file = "protect.hex";
        try
        {
            using (var protectionFile = new StreamWriter(file, false, Encoding.ASCII))
            {
                protectFile.Write(protectionFile);
            }
        }
        catch (Exception xcp)
        {
            bse.UnableToOpenFileForWrite(CyFitter.DsFitMsgMgr, file, xcp.Message);
            return new CyErr(xcp);
        }

        var result = new CyBuildItem(CyBuildType.NONE, string.Empty, false);
        m_buildItems.Add(file, result);

        return CyErr.Ok;
    }

    /// <summary>
    /// With no EEPROM model, neither a file nor a build item is produced. With StoreInHexFile set,
    /// the data is written with the same running-address records as protect.hex. Otherwise an empty
    /// file is created. Both of those cases register eeprom.hex.
    /// </summary>
    private CyErr GenerateEepromFile()
    {
        const string file = "eeprom.hex";
        ICyEepromModel eemgr = DwrMgr.GetResourceModel<ICyEepromModel>(CyResourceType.EEPROM);
        if (eemgr != null)
        {
            if (eemgr.StoreInHexFile)
            {
                CyHexFile eeFile = new CyHexFile((List<CyHexFileLine>)null);
                uint address = 0u;
                foreach (byte[] data in eemgr.GetHexLinesData())
                {
                    eeFile.Append(new CyHexFileLine(address & 0xffff0000, (UInt16)address, CyHexRecordType.Data, data));
                    address += (uint)data.Length;
                }

                try
                {
                    using (var eepromFile = new StreamWriter(file, false, Encoding.ASCII))
                    {
                        eeFile.Write(eepromFile);
                    }
                }
                catch (Exception xcp)
                {
                    bse.UnableToOpenFileForWrite(CyFitter.DsFitMsgMgr, file, xcp.Message);
                    return new CyErr(xcp);
                }
            }
            else
            {
                // make an empty file, so azalyzer can detect that eeprom has been routed away
                CyErr errObj;
                using (var f = CyFile.Create(file, FileMode.Create, FileAccess.Write, out errObj))
                {
                    // nothing in here
                }
            }
            m_buildItems.Add(file, new CyBuildItem(CyBuildType.NONE, string.Empty, false));
        }
        return CyErr.Ok;
    }

    /// <summary>
    /// Generates the cymetadata.c file.
    /// </summary>
    /// <param name="eccData"></param>
    /// <param name="variation"></param>
    private CyErr GenerateMetadataFile(byte[] eccData, DralaLixProjectVariation variation)
    {
        // Metadata arrays are written to cymetadata.c in the order below, and which ones appear
        // depends on the device family and the project variation.
        ICyDcDevice device = Chip.DeviceNode;
        string fitterFile = Options.FitterDataFileName;
        //---
        // Write out the xdata/cymetadata file
        using (TextWriter metadata = new StreamWriter("cymetadata.c"))
        {
            metadata.WriteLine(CyBasic.GetFileCommentC("cymetadata.c", "", "This file defines all extra memory spaces that need to be included."));
            metadata.WriteLine();
            metadata.WriteLine("#include \"stdint.h\"");
            metadata.WriteLine();

            // Stays null unless the bootloadable branch reads it; the EEPROM check later uses it
            // to compare against the bootloader's EEPROM.
            CyBootloadableBuildData blData = null;

            // variation
            // If a project (EXE) generates xdata for something other than Normal,
            // we need to include meta-data about the bootloader or the bootloadable

            if (m_topProject != null) // only do this if the intel hex is being output..TE wants to do this always, but versioning? TBD
            {
                // For Bootloader or Both variations, the bootloadable data is read from the fit
                // file and the ELF path is made canonical relative to the project directory. The
                // external ELF tool then runs with the flash geometry. Only a successful run
                // registers cybootloader.icf and cybootloader.c. Any failure in these steps aborts
                // metadata generation.
                if (variation == DralaLixProjectVariation.Bootloader || variation == DralaLixProjectVariation.Both)
                {
                    // include the data from bootloadable.  This is composed of 3 things
                    // 1) the hex file for the bootloadable
                    // 2) the version field, customerid and siz efrom checksum calc
                    // 3) the copyparameters array built from the bootloadable meta data

                    // read the fit file, this will tell use where/what bootloadable we have to define the BL_CONFIG table
                    CyErr opRes = LanlaToProjectPSoCExe.GetBootloadableDataFromFitFile(fitterFile, ref blData);
                    if (opRes.IsOk)
                    {
                        // get directory to locate where we find file.  If we can't find file, then we just omit it
                        CyApp app = CyApp.GetCurrentApp();
                        CyPathUtil pathUtil = app.PathUtil;
                        string elfPath = Path.Combine(this.m_topProject.VirtualDirectoryName, blData.BootloaderElfFilePath);
                        elfPath = pathUtil.CreateCanonical(elfPath, Environment.CurrentDirectory, out opRes);

                        // remap linker file
                        var exe = CyExternalExecutables.EXEPATH_CYELFTOOL;
                        // The flash row, total flash and array sizes become tool arguments. With
                        // 256, 262144 and 65536 the tail reads --flash_row_size 256 --flash_size
                        // 262144 --flash_array_size 65536.
                        string args = String.Format("-E \"{0}\" --flash_row_size {1} --flash_size {2} --flash_array_size {3}",
                            elfPath, Chip.Params.FlashRowSizeBytes, CyDcUtils.GetMemSizeInBytes(device, CyDevCatRsc.FLASH_MEM), Chip.Params.FlashArraySizeBytes);
                        string stdOut;
                        string stdErr;
                        var result = CyProcess.RunProcess(exe, args, Environment.CurrentDirectory,out stdOut,out stdErr);
                        if (result.IsNotOk)
                        {
                            opRes = new CyErr( result.ErrorId, false, stdErr);
                        }
                        else
                        {
                            // Add Linker build items
                            m_buildItems.Add("cybootloader.icf", new CyBuildItem(CyBuildType.NONE, string.Empty, false));
                            m_buildItems.Add("cybootloader.c", new CyBuildItem(CyBuildType.SOURCE_C, string.Empty, false));
                        }
                    }
                    if (opRes.IsNotOk)
                    {
                        return opRes;
                    }

                    DwrMgr.GetResourceModel(CyResourceType.SYSTEM);
                    // assemble the bootloadable meta-data
                    UInt16 version = blData.Version;
                    UInt16 id = blData.ID;

                    uint CustomID = blData.CustomID;

                    uint ChecksumExcludeSize = blData.ChecksumExcludeSize;

                    CyBootloaderData bootloaderData = blData.GetBootloaderData(m_topProject.VirtualDirectoryName);

                    // Version, id, custom id, copier flag and checksum-exclude size are laid out
                    // first, then wrapped into the bootloadable metadata block that is written as
                    // cy_meta_loadable with size argument 64.
                    byte[] versionData = CyPsocHexFile.BootloaderMetaData.LayoutBootloadableVersionMetadata(true, 0, id, version, CustomID, bootloaderData.CopierEnabled, ChecksumExcludeSize);
                    byte[] bootloadableMetaData = CyPsocHexFile.BootloaderMetaData.CreateBootloadableMetaData(true, 0, 0, 0, 0, false, versionData);
                    // generate array to match applicable device's bootloadable row size and security row
                    CyFitter.GenerateCArray(metadata, "cy_meta_loadable", "CY_LOADABLE_META_SECTION", ".cyloadablemeta", bootloadableMetaData, 64);
                }

                // loader metadata
                if (variation == DralaLixProjectVariation.BootloaderHost || variation == DralaLixProjectVariation.Launcher ||
                    variation == DralaLixProjectVariation.MultAppBootloader || variation == DralaLixProjectVariation.Both)
                {
                    CyBootloaderBuildData loaderBuildData;
                    CyErr opRes = LanlaToProjectPSoCExe.GetBootloaderDataFromFitFile(fitterFile, out loaderBuildData);
                    if (opRes.IsOk)
                    {
                        byte[] loaderMetaData = LanlaToProjectPSoCExe.GetBootloaderMetaData(m_topProject, loaderBuildData);
                        // construct the loader metadata even if we have it stored in cyapplicationdependencies.xml, TE expects this to be present.
                        // If not present, we assume its an older file, and it was built in .cybootload file.
                        var bootloaderMetaData = new byte[64]; // we should determine device flashRowSize, but since loader only operates on PSoC4 we know this is at least that size
                        Array.Copy(loaderMetaData, 0, bootloaderMetaData, 18, loaderMetaData.Length);

                        CyFitter.GenerateCArray(metadata, "cy_meta_loader", "CY_LOADER_META_SECTION", ".cyloadermeta", bootloaderMetaData, 64);
                    }
                    else
                    {
                        return opRes;
                    }
                }
            }

            // write out meta-data in order listed per CDT#96790, for version 1.0
            // 1) bootloadable FWMetadata (only if building bootloadable)
            // 2) V1 Invalid, was app verification
            // 3) ecc data(if PSoC5) -- basically the physical T1 row
            // 4) bootloader FWMetaData (only if building bootloader)
            // 5) flash protect
            // 6) nvl

            // extra deviceConfig/security info goes here.   Only for variations:  normal, bootloader, bootloadable
            if (CyDcUtils.IsPSoC5(device))
            {
                IAlleMexConfigurationQuery queryIF = m_db.DWRMgr.GetResourceModel(CyResourceType.SYSTEM) as IAlleMexConfigurationQuery;
                // Written only when the system model answers the configuration query and reports
                // ECC turned off.
                if (queryIF != null && !queryIF.EccEnabled)
                {
                    if (eccData == null || eccData.Length == 0)
                    {
                        // there is a bug in TE that ignores this symbol if size is zero, so we make the array of size one.
                        eccData = new byte[1];
                    }
                    CyFitter.GenerateCArray(metadata, "cy_meta_configecc", "CY_CONFIG_ECC_SECTION", ".cyconfigecc", eccData, eccData.Length);
                }
            }

            // Bootloadable variations skip the customer and write-once NVL arrays; only a base
            // PSoC5 image carries them.
            if (CyDcUtils.IsPSoC5(device) && variation != DralaLixProjectVariation.Bootloader && variation != DralaLixProjectVariation.Both)
            {
                // First, build the CustNVL using Core APIs for system DWR
                CyP35SystemModel syscfg = m_db.DWRMgr.GetResourceModel<CyP35SystemModel>(CyResourceType.SYSTEM);
                if (syscfg != null)
                {
                    var nvlQuery = syscfg as ICyP3NVLQuery;
                    // Step 1: Get base NVL, no POR values, from system model
                    byte[] data = syscfg.GetCustNvlWithoutPor();

                    // Step 3: Convert POR data from fitter database and set data bits for each port
                    byte[] fitterPORData;
                    syscfg.ConvertPorDataForNvl(Chip.GetPortPORResults(), 0, out fitterPORData);

                    // Step 4: Mix in fitter POR data bits with other device configuration bits
                    //         This order allows us to overwrite with the manually placed values if user decides to
                    for (var idx = 0; idx < data.Length; ++idx)
                    {
                        // OR-ing keeps any bit set by either source, so 0x01 from the system model
                        // with 0x04 from the fitter gives 0x05. fitterPORData must be at least as
                        // long as data.
                        data[idx] |= fitterPORData[idx];
                    }

                    CyFitter.GenerateCArray(metadata, "cy_meta_custnvl", "CY_CUST_NVL_SECTION", ".cycustnvl", data, data.Length);

                    CyErr opResult = nvlQuery.GetWoNvl(out UInt32 woAddress);
                    if (opResult.IsNotOk)
                    {
                        return opResult;
                    }
                    // The write-once value is stored least significant byte first, so 0x0A0B0C0D
                    // becomes bytes 0D 0C 0B 0A.
                    CyFitter.GenerateCArray(metadata, "cy_meta_wonvl", "CY_WO_NVL_SECTION", ".cywolatch",
                        new byte[] { (byte)woAddress, (byte)(woAddress >> 8), (byte)(woAddress >> 16), (byte)(woAddress >> 24) }, 4);
                }
            }

            // if we want, then include above protection of V0 of loader/bootloadable, else we do not
            ICyEepromModel eeprommgr = m_db.DWRMgr.GetResourceModel<ICyEepromModel>(CyResourceType.EEPROM);
            {
                if (eeprommgr != null)
                {
                    // EEPROM data is written only when stored in the hex file and non-empty. For
                    // bootloadable variations, a message is raised if the bootloader also has
                    // EEPROM, naming its hex file (or the full path when the file name cannot be
                    // extracted). The array is written in both cases.
                    byte[] dataShare = eeprommgr.GetStoredData();

                    // if eeprom not stored, then there is no memory associated
                    if (eeprommgr.StoreInHexFile && dataShare.Length > 0)
                    {
                        // if bootloadable, report when the bootloader also has eeprom
                        if (variation == DralaLixProjectVariation.Bootloader || variation == DralaLixProjectVariation.Both)
                        {
                            if (blData != null && m_topProject != null)
                            {
                                CyBootloaderData loaderData = blData.GetBootloaderData(m_topProject.VirtualDirectoryName);
                                if (loaderData.HasEeprom)
                                {
                                    string elfFileName = CyPathUtil.GetFileName(loaderData.HexFile, out CyErr err);
                                    if (err.IsNotOk)
                                    {
                                        elfFileName = loaderData.HexFile;
                                    }

                                    pft.EepromIncludedInBothBootloaderAndBootloadable(CyFitter.DsFitMsgMgr, m_topProject.DisplayName, elfFileName);
                                }
                            }
                        }
                        CyFitter.GenerateCArray(metadata, "cy_eeprom", "CY_EEPROM_SETION", ".cyeeprom", dataShare, dataShare.Length);
                    }
                }
            }

            // always include built in (but not bootloader/bootloadable) protection
            if (variation != DralaLixProjectVariation.Bootloader && variation != DralaLixProjectVariation.Both)
            {
                // Protection rows are concatenated in the order returned into one array whose size
                // equals the total byte count.
                CyFlashSecurityModel prot = m_db.DWRMgr.GetResourceModel<CyFlashSecurityModel>(CyResourceType.FLASH_SECURITY);
                if (prot != null)
                {
                    // array of protection settings data (multiple blocks, each block gets a 64-byte row)
                    var ss = new List<byte>();
                    foreach(var arr in
                        prot.GetHexLinesData())
                    {
                        ss.AddRange(arr);
                    }
                    //  generate array with size to match
                    CyFitter.GenerateCArray(metadata, "cy_meta_flashprotect", "CY_FLASH_PROT_SECTION", ".cyflashprotect", ss.ToArray(), ss.Count);
                }
            }

            // populate  GPIO settings including HSIOM
            // write out too, use on base chip only, bootloader or bootloadable output views do not need this
            if (variation != DralaLixProjectVariation.Bootloader && variation != DralaLixProjectVariation.Both)
            {
                // GPIO and HSIOM settings are written only for base images; a failure returns
                // before the file is registered.
                var result = CyFitter.WriteMetaDataSection(device, metadata, m_db.DWRMgr);
                if (result.IsNotOk)
                {
                    return result;
                }
            }

            // M0S8 base images also get a one-byte chip protection array taken from the HOBTO
            // system model.
            if (CyDcUtils.IsM0S8(device) && variation != DralaLixProjectVariation.Bootloader && variation != DralaLixProjectVariation.Both)
            {
                var hobtoSys = m_db.DWRMgr.GetResourceModel<CyHobtoSystemModel>(CyResourceType.SYSTEM);
                var result = hobtoSys.GetChipProtection(out byte chipProtection);
                if (result.IsNotOk)
                {
                    return result;
                }
                CyFitter.GenerateCArray(metadata, "cy_meta_chipprotect", "CY_CHIP_PROT_SECTION", ".cychipprotect", new byte[] { chipProtection }, 1);
            }
        }

        // Registered only after every section has been written; any early return above leaves
        // cymetadata.c unregistered.
        var op = new CyBuildItem(CyBuildType.SOURCE_C, string.Empty, false);
        m_buildItems.Add("cymetadata.c", op);
        return CyErr.Ok;
    }

    /// <summary>
    /// Device-specific values that override register-map entries in the generated headers. Families
    /// other than PSoC5, PSoC3 and M0S8 get an empty dictionary.
    /// </summary>
    private CyDictionary<string, uint> GetRDLOverrides()
    {
        var dict = new CyDictionary<string, uint>();
        uint flashSize = CyDcUtils.GetMemSizeInBytes(m_devNode, CyDevCatRsc.FLASH_MEM);
        uint eeSize = CyDcUtils.GetMemSizeInBytes(m_devNode, CyDevCatRsc.EEPROM);
        uint sramSize = CyDcUtils.GetMemSizeInBytes(m_devNode, CyDevCatRsc.SRAM_MEM);
        if (CyDcUtils.IsPSoC5(m_devNode))
        {
            // PSoC5 SRAM is split into two equal halves, with the code half placed directly below
            // the data base. With 65536 bytes of SRAM, each half is 32768 bytes and the code
            // region starts 32768 bytes below the data base.
            uint sramCodeRegion = (0x20000000u - sramSize/2);

            dict.Add("CYDEV_SRAM_SIZE", sramSize);
            dict.Add("CYDEV_SRAM_BASE", sramCodeRegion);
            dict.Add("CYDEV_SRAM_CODE_MBASE", sramCodeRegion);
            dict.Add("CYDEV_SRAM_CODE_MSIZE", sramSize/2);
            dict.Add("CYREG_SRAM_CODE_MBASE", sramCodeRegion);
            dict.Add("CYREG_SRAM_CODE_MSIZE", sramSize / 2);
            dict.Add("CYDEV_SRAM_DATA_MBASE", 0x20000000u);
            dict.Add("CYDEV_SRAM_DATA_MSIZE", sramSize / 2);
            dict.Add("CYREG_SRAM_DATA_MBASE", 0x20000000u);
            dict.Add("CYREG_SRAM_DATA_MSIZE", sramSize / 2);
            dict.Add("CYDEV_FLASH_SIZE", flashSize);
            dict.Add("CYDEV_FLASH_DATA_MSIZE", flashSize);
            dict.Add("CYREG_FLASH_DATA_MSIZE", flashSize);
            dict.Add("CYDEV_EE_SIZE", eeSize);
            dict.Add("CYDEV_EE_DATA_MSIZE", eeSize);
            dict.Add("CYREG_EE_DATA_MSIZE", eeSize);
        }
        else if (CyDcUtils.IsPSoC3(m_devNode))
        {
            dict.Add("CYDEV_SRAM_SIZE", sramSize);
            dict.Add("CYDEV_EE_SIZE", eeSize);
            dict.Add("CYDEV_EE_DATA_MSIZE", eeSize);
            dict.Add("CYREG_EE_DATA_MSIZE", eeSize);
            dict.Add("CYDEV_FLS_SIZE", flashSize);
            dict.Add("CYDEV_FLS_DATA_MSIZE", flashSize);
            dict.Add("CYREG_FLS_DATA_MSIZE", flashSize);
        }
        else if (CyDcUtils.IsM0S8(m_devNode))
        {
            dict.Add("CYDEV_SRAM_SIZE", sramSize);
            dict.Add("CYDEV_FLASH_SIZE", flashSize);
        }
        return dict;
    }

    /// <summary>
    /// Builds defines appended after the register-map contents: compatibility aliases, flash sector
    /// and row sizes, the EEPROM allocation flag, P35 ECC, EEPROM and peripheral-base sizes, and
    /// any entries supplied by the clock block cell.
    /// </summary>
    private IList<CyHeaderDefine> GetAdditionalRDLEntries(DralaLixProjectVariation variation)
    {
        var retval = new List<CyHeaderDefine>();

        // add compatibility macros for older PSoC 5 devices
        if (CyDcUtils.IsPSoC5(m_devNode))
        {
            retval.Add(new CyHeaderDefine("CYDEV_FLS_SIZE", "CYDEV_FLASH_SIZE"));
            retval.Add(new CyHeaderDefine("CYDEV_ECC_BASE", "CYDEV_FLSECC_BASE"));
        }
        if (CyDcUtils.IsPSoC3(m_devNode))
        {
            retval.Add(new CyHeaderDefine("CYDEV_FLASH_SIZE", "CYDEV_FLS_SIZE"));
        }
        // add the sector size and row size
        // max size is the size of a physical sector, stored in a db
        // chip not being populated with special parameters for this
        uint flashSectorSize = Chip.Params.FlashArraySizeBytes;
        // actual size is the size modified by the device, smaller if smallest128 option is selected
        flashSectorSize = Math.Min(flashSectorSize, CyDcUtils.GetMemSizeInBytes(m_devNode, CyDevCatRsc.FLASH_MEM));
        uint flashRowSize = Chip.Params.FlashRowSizeBytes;
        // The sector size is the smaller of the chip's flash array size and the device's flash
        // size, so a 65536-byte array on a 32768-byte part gives 32768.
        retval.Add(new CyHeaderDefine("CYDEV_FLS_SECTOR_SIZE", flashSectorSize));
        retval.Add(new CyHeaderDefine("CYDEV_FLS_ROW_SIZE", flashRowSize));

        // add the allocate eeprom define to match the above error check, define it only if used by design
        bool usesEeprom = false;
        var fitterDataFilename = Options.FitterDataFileName;
        if (m_topProject != null)
        {
            // For a Bootloader variation, EEPROM counts as used if the referenced bootloader has
            // EEPROM. Otherwise, or if it has none, the DWR model decides below.
            if( variation == DralaLixProjectVariation.Bootloader)
            {
                var bootloaderInfo = CyPkFitFile.ReadBootloadableData(fitterDataFilename);
                var dlInfo = new CyBootloaderData(m_topProject.VirtualDirectoryName, bootloaderInfo.Value.BootloaderHexFilePath, bootloaderInfo.Value.BootloaderElfFilePath);
                usesEeprom = dlInfo.HasEeprom;
            }
        }
        // The DWR path requires an EEPROM model that stores in the hex file and a device EEPROM
        // size above zero.
        if (!usesEeprom)
        {
            ICyEepromModel eepromModel = m_db.DWRMgr.GetResourceModel<ICyEepromModel>(CyResourceType.EEPROM);
            CyDcResource sizeRsc = Chip.DeviceNode.GetResource(CyDevCatRsc.EEPROM);
            if (eepromModel != null && eepromModel.StoreInHexFile && sizeRsc != null && sizeRsc.DoubleValue > 0)
            {
                usesEeprom = true;
            }
        }
        if (usesEeprom)
        {
            retval.Add(new CyHeaderDefine("CYDEV_ALLOCATE_EEPROM", 1u));
        }

        if (CyDcUtils.IsP35(m_devNode))
        {
            // TE assumes the ECC row size is always the FLASH row size divided by 8 but CY3GPIO-5444
            retval.Add(new CyHeaderDefine("CYDEV_ECC_SECTOR_SIZE", flashSectorSize / 8));
            retval.Add(new CyHeaderDefine("CYDEV_ECC_ROW_SIZE", flashRowSize / 8));

            // add the EEPROM sector and row size, this is in the chip
            uint eepromSectorSize = Chip.Params.EepromSectorSize;
            // The EEPROM sector size is clipped to the device EEPROM size in the same way as
            // flash, and the ECC sizes above are one eighth of flash, so a 256-byte flash row
            // gives 32.
            eepromSectorSize = Math.Min(eepromSectorSize, CyDcUtils.GetMemSizeInBytes(m_devNode,CyDevCatRsc.EEPROM));

            retval.Add(new CyHeaderDefine("CYDEV_EEPROM_SECTOR_SIZE", eepromSectorSize));
            retval.Add(new CyHeaderDefine("CYDEV_EEPROM_ROW_SIZE", (uint)Chip.Params.EepromRowSizeBytes));

            // Only P35 chips reach this cast to CyP3Chip.
            var peripheralBase = ((CyP3Chip)Chip).GetPeripheralBase();
            retval.Add(new CyHeaderDefine("CYDEV_PERIPH_BASE", peripheralBase));
        }

        // this probably should go in the clock gen, but that API only supports generating
        // an object attributes file, not a define or may not even be invoked during
        // every build
        var clockBlockCell = m_db.MappedDesign.ClkCell as CyP3ClockBlockCell;
        // The mapped design's clock cell adds its own entries only when it is a
        // CyP3ClockBlockCell.
        if(clockBlockCell != null)
        {
            clockBlockCell.GetExtraRdlEntries(retval);
        }

        return retval;
    }



    /// <summary>
    /// The non-TRM C header is written without short names and with no extra ignored blocks.
    /// </summary>
    private CyErr CreateDeviceCIncludeFile(IDictionary<string, uint> overrides, IEnumerable<CyHeaderDefine> extraContents )
    {
        const string fileName = "cydevice.h";
        return CreateDeviceIncludeFileCommon(fileName, CyIncludeFileType.C_FILE, false, overrides, extraContents);
    }

    /// <summary>
    /// The TRM variant uses short names and is the only one given extra ignored block patterns.
    /// </summary>
    private CyErr CreateTRMDeviceCIncludeFile(IDictionary<string, uint> overrides, IEnumerable<CyHeaderDefine> extraContents, HashSet<Regex> ignoredBlocks)
    {
        const string fileName = "cydevice_trm.h";
        return CreateDeviceIncludeFileCommon(fileName, CyIncludeFileType.C_FILE, true, overrides, extraContents, ignoredBlocks);
    }

    private CyErr CreateDeviceAssemblyIncludeFile(IDictionary<string, uint> overrides, IEnumerable<CyHeaderDefine> extraContents )
    {
        return CreateDeviceAssemblyIncludeFile(false, overrides, extraContents);
    }

    private CyErr CreateTRMDeviceAssemblyIncludeFile(IDictionary<string, uint> overrides, IEnumerable<CyHeaderDefine> extraContents )
    {
        return CreateDeviceAssemblyIncludeFile(true, overrides, extraContents);

    }


    /// <summary>
    /// PSoC3 gets one Keil include. Every other family gets GNU, RV and IAR includes, in that
    /// order, and stops at the first failure. The _trm suffix follows genShortNames.
    /// </summary>
    private CyErr CreateDeviceAssemblyIncludeFile(bool genShortNames, IDictionary<string, uint> overrides, IEnumerable<CyHeaderDefine> extraContents)
    {
        CyErr result;
        // Write out the cydevice*.inc files, if applicable
        if (CyDcUtils.IsPSoC3(m_devNode))
        {
            result = CreateDeviceIncludeFileCommon(genShortNames ? "cydevicekeil_trm.inc" : "cydevicekeil.inc",
                CyIncludeFileType.KEIL_FILE, genShortNames, overrides, extraContents);
        }
        else
        {
            result = CreateDeviceIncludeFileCommon(genShortNames ? "cydevicegnu_trm.inc" : "cydevicegnu.inc",
                CyIncludeFileType.GNU_FILE, genShortNames, overrides, extraContents);
            if (result.IsNotOk)
            {
                return result;
            }
            result = CreateDeviceIncludeFileCommon(genShortNames ? "cydevicerv_trm.inc" : "cydevicerv.inc",
                CyIncludeFileType.RV_FILE, genShortNames, overrides, extraContents);
            if (result.IsNotOk)
            {
                return result;
            }
            result = CreateDeviceIncludeFileCommon(genShortNames ? "cydeviceiar_trm.inc" : "cydeviceiar.inc",
                CyIncludeFileType.IAR_FILE, genShortNames, overrides, extraContents);
        }

        return result;
    }

        /// <summary>
        /// Writes one include file and registers it as a header build item only after it was
        /// written without an exception.
        /// </summary>
        private CyErr CreateDeviceIncludeFileCommon(
            string fileName,
            CyIncludeFileType type,
            bool genShortNames,
            IDictionary<string, uint> overrides,
            IEnumerable<CyHeaderDefine> extraDefines,
            HashSet<Regex> ignoredBlocks = null )
        {
            try
            {
                using (StreamWriter deviceFile = new StreamWriter(fileName, false, Encoding.ASCII))
                {
                    ICyDcDevice device = this.Chip.DeviceNode;
                    CyBlockRegMap regMap = device.RegisterMap;
                    string comment = null;
                    // Files without short names are the non-TRM set and carry an obsolete notice
                    // pointing to the _trm version.
                    if (!genShortNames)
                    {
                        comment = "OBSOLETE: Do not use this file. Use the _trm version instead.";
                    }
                    CyBlockRegMapHeaderGenVisitor gen;
                    // P35 and PSoC4 Gen4 maps use the P3 visitor, which takes no extra ignored
                    // blocks. All other families use the P4 visitor with field defines and the
                    // given patterns.
                    if (CyDcUtils.IsP35(device) || CyDcUtils.IsPSoC4Gen4(device))
                    {
                        gen = new CyP3HeaderGenVisitor(regMap, overrides, extraDefines, genShortNames, type, deviceFile, fileName, comment);
                    }
                    else
                    {
                        gen = new CyP4HeaderGenVisitor(regMap, overrides, extraDefines, genShortNames, type, deviceFile, fileName, comment, ignoredBlocks);
                    }
                    gen.Run(deviceFile);
                }
            }
            catch (Exception xcp)
            {
                bse.UnableToOpenFileForWrite(CyFitter.DsFitMsgMgr, fileName, xcp.ToString());
                return new CyErr(xcp);
            }

            var result = new CyBuildItem(CyBuildType.HEADER, string.Empty, false);
            m_buildItems.Add(fileName, result);

            return CyErr.Ok;
        }

        /// <summary>
        /// Dumps the whole database to a debug file whose name Options derives from tag.
        /// </summary>
        private static void PrintDB(CyPkDB db, CyOptions options, string tag)
    {
        string fileName = options.DebugFileName(tag);
        using (var debugWriter = new StreamWriter(fileName))
        {
            db.Print(debugWriter, new CyPrintStyle());
        }
    }

    /// <summary>
    /// Returns null on any failure, after reporting a malformed file or an open error, so the
    /// caller only needs to test for null.
    /// </summary>
    private CyPkDB RestoreDB(TextWriter rpt)
    {
        CyPkDB fitterDb = null;
        try
        {
            CyRsltOrErr<CyPkDB> chkDB = RestoreDB(Options.FitterDataFileName, DwrMgr);
            if (chkDB.IsNotOk)
            {
                bse.InternalError(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, String.Format("malformed file '{0}' -- unable to read design database: {1}", Options.FitterDataFileName, chkDB.Error.Message));
            }
            else
            {
                fitterDb = chkDB.Value;
            }
        }
        catch (Exception xcp)
        {
            bse.UnableToOpenFileForRead(CyFitter.DsFitMsgMgr, Options.FitterDataFileName, xcp.Message);
            rpt.WriteLine("ERROR: Failed to open file '{0}' for reading. Reason: {1}", Options.FitterDataFileName, xcp.Message);
        }
        return fitterDb;
    }

        /// <summary>
        /// Reads the database from the fit file and attaches mgr as its DWR manager. It then runs
        /// the fix-ups that deserialization does not cover, for the RTL design and for the mapped
        /// design. Carrier types are registered before the mapped design is fixed up.
        /// </summary>
        internal static CyRsltOrErr<CyPkDB> RestoreDB(string fitFile, CyDWRMgr mgr)
        {
            CyRsltOrErr<CyPkDB> restoreResult = CyPkFitFile.ReadFitterDB(fitFile);

            if (restoreResult.IsOk)
            {
                restoreResult.Value.DWRMgr = mgr;
                if (restoreResult.Value.RtlDesign != null)
                {
                    // perform additional initialization not currently included in
                    // serialization requirements
                    restoreResult.Value.RtlDesign.PostDeserializationFixup();
                }

                if (restoreResult.Value.MappedDesign != null)
                {
                    InitializeTypes();
                    // perform additional initialization not currently included in
                    // serialization requirements
                    restoreResult.Value.MappedDesign.PostDeserializationFixup();
                }
            }
            return restoreResult;
        }

        /// <summary>
        /// Collects results the DWR editor reads back (interrupt assignments on controller 0, DRQ
        /// placement and priority on the first DRQ block, clocks, clock domains, pins and port POR
        /// modes) and writes them to the fit file in that order, stopping at the first failure.
        /// Clock and domain data are written only when non-empty. A null Chip writes nothing and
        /// returns Ok.
        /// </summary>
        private CyErr SaveGUIDB(TextWriter rpt)
        {
            CyErr result = CyErr.Ok;
            try
            {
                // save interrupt table
                //
                CyDictionary<string, int> newInterrupts = new CyDictionary<string, int>();
                if (Chip != null) // the scenario debugging would leave this out
                {

                    // Only the first interrupt controller is scanned, over the chip's
                    // per-controller interrupt count, and each occupied box maps its cell name to
                    // its interrupt id.
                    CyPkIntrHod intrHod = Chip.GetInterruptAt(0);
                    for (int i = 0; i < Chip.Params.NumInterruptsPerController; ++i)
                    {
                        CyPkIntrBox intrBox = intrHod.GetInterruptBox(i);
                        if (intrBox.IsCarryingCell)
                        {
                            newInterrupts.Add(intrBox.CarriedAsCell.Name.Value, (int)intrBox.Location.IntrId);
                        }
                    }

                    //---
                    // save DMA shell configuration
                    //
                    CyDictionary<string, CyPair<int, int>> dmaDict = new CyDictionary<string, CyPair<int, int>>();
                    // DMA data is gathered only when the chip has DRQ blocks, and each entry holds
                    // the DRQ id and the cell's priority.
                    if (Chip.DRQs.Count > 0)
                    {
                        CyPkDrqHod drqHod = Chip.GetDrqAt(0);
                        for (int i = 0; i < drqHod.DrqBoxCount; ++i)
                        {
                            CyPkDrqBox drqBox = drqHod.GetDrqBox(i);
                            if (drqBox.IsCarryingCell)
                            {
                                CyPkDrqCell drqCell = (CyPkDrqCell)drqBox.Carrying;
                                dmaDict.Add(drqCell.Name.Value, new CyPair<int, int>((int)drqBox.Location.DrqId, drqCell.Priority));
                            }
                        }
                    }

                    CyDictionary<string, CyClockPlacement> clockDict = Chip.GetClockResults();
                    CyDictionary<string, CyClockDomains> clockDomainDict = Chip.GetClockDomainResults();
                    CyDictionary<string, CyDictionary<string, CyPair<int, int>>> pinsDict = Chip.GetPinResults();
                    CyDictionary<int, CyPkIOCell.PORModes > portPorDict = Chip.GetPortPORResults();

                    result = CyFitFile.WriteInterrupts(Options.FitterDataFileName, newInterrupts);
                    if (result.IsOk)
                    {
                        result = CyFitFile.WriteDma(Options.FitterDataFileName, dmaDict);
                    }
                    // Clock placment data
                    if (result.IsOk && clockDict != null && clockDict.Count > 0)
                    {
                        result = CyFitFile.WriteClock(Options.FitterDataFileName, clockDict);
                    }
                    // Clock domains
                    if (result.IsOk && clockDomainDict != null && clockDomainDict.Count > 0)
                    {
                        result = CyFitFile.WriteClockDomain(Options.FitterDataFileName, clockDomainDict);
                    }
                    // Pin placement data
                    if (result.IsOk)
                    {
                        result = CyFitFile.WritePins(Options.FitterDataFileName, pinsDict);
                    }
                    // port POR data - information generated by user selecting ST, PD or BOTH PORs
                    // usually placed in UDBs DR
                    if (result.IsOk)
                    {
                        result = CyPkFitFile.WritePortPor(Options.FitterDataFileName, portPorDict);
                    }
                    // data for universal digital phase clock
                    // not generated by cyp3fit, but cyp3fit must not erase it
                    if (result.IsOk)
                    {
                        result = CyPkFitFile.WriteDigitalPhaseDelay(Options.FitterDataFileName, 0);
                    }
                    if (result.IsNotOk)
                    {
                        bse.InternalError(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, String.Format("error adding data to {0}: {1}", Options.FitterDataFileName, result.Message));
                    }
                }
            }
            catch (Exception xcp)
            {
                result = new CyErr("ERROR: Failed to open file '{0}' for writing. Reason: {1}", Options.FitterDataFileName, xcp.Message);
                bse.UnableToOpenFileForWrite(CyFitter.DsFitMsgMgr, Options.FitterDataFileName, xcp.Message);
                rpt.WriteLine(result.Message);
            }
            return result;
        }

        /// <summary>
        /// Stores the database first, then the names of fixed-function cells valid for analog place
        /// and route, then each IO cell's validity flag, stopping at the first failed write. A null
        /// database or mapped design writes empty lists after the database.
        /// </summary>
        private CyErr SaveDB(CyPkDB db, TextWriter rpt)
        {
            CyErr result = CyErr.Ok;
            try
            {
                // save the analog info for the components placed at leaf level first
                CyVector<string> analogRtlItems = new CyVector<string>();
                CyDictionary<string, bool> PinRtlStatusItems = new CyDictionary<string, bool>();
                if (db != null && db.MappedDesign != null)
                {
                    foreach (CyComp comp in db.MappedDesign.CompMgr)
                    {
                        CyPkFFBCell ffbComp = comp as CyPkFFBCell;
                        if(ffbComp != null)
                        {
                            
                            ICyPkCellDevViewerHelper helper = comp as ICyPkCellDevViewerHelper;
                            if (helper != null && helper.IsValidForAnalogPlaceAndRoute)
                            {
                                analogRtlItems.Add((string)ffbComp.Name);
                            }
                        }
                        else if(comp is CyPkIOCell ioCell)
                        {
                            PinRtlStatusItems.Add((string)ioCell.Name, ioCell.IsValidForAnalogPlaceAndRoute);
                        }
                    }
                }

                result = CyPkFitFile.WriteFitterDB(Options.FitterDataFileName, db);
                if (result.IsOk)
                {
                    result = CyPkFitFile.WriteAnalogRtl(Options.FitterDataFileName, analogRtlItems);
                }
                if (result.IsOk)
                {
                    result = CyPkFitFile.WritePinRtl(Options.FitterDataFileName, PinRtlStatusItems);
                }
                if (result.IsNotOk)
                {
                    bse.InternalError(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, String.Format("error adding data to {0}: {1}", Options.FitterDataFileName, result.Message));
                }
            }
            catch (Exception xcp)
            {
                bse.UnableToOpenFileForWrite(CyFitter.DsFitMsgMgr, Options.FitterDataFileName, xcp.Message);
                rpt.WriteLine("ERROR: Failed to open file '{0}' for writing. Reason: {1}", Options.FitterDataFileName, xcp.Message);
                result = new CyErr(xcp);
            }
            return result;
        }

        /// <summary>
        /// A first phase after ELABORATION restores the database from the fit file; otherwise a
        /// fresh database is created. Auto mode full skips analog code generation, bitstream,
        /// verification, timing analysis and reporting. Each phase is timed and bracketed in the
        /// report. The loop stops after a failed phase or any recorded error, and the database
        /// update section then runs regardless.
        /// </summary>
        private CyErr RunFitterPhases(IList<CyDB.PhaseType> phases)
        {
            DateTime start;
            CyErr result = CyErr.Ok;
            if (phases.Count == 0)
            {
                return result;
            }
            CyDB.PhaseType beginPhase = phases[0];
            var rpt = new CyBookmarkWriter(ReportFileStream);
            // A later start needs the earlier phases' results, which only the saved database can
            // supply.
            if (beginPhase > CyDB.PhaseType.ELABORATION)
            {
                rpt.WriteStart("Database initialization...");
                start = DateTime.UtcNow;
                m_db = RestoreDB(ReportFileStream);
                DateTime finish = DateTime.UtcNow;
                TimeSpan time = finish.Subtract(start);
                PrintTime(time, "Design database restore");
                if (m_db == null)
                {
                    CyApp app = CyApp.GetCurrentApp();
                    pft.UnableToRestoreDB(CyFitter.DsFitMsgMgr, app.ExecutableName, Options.FitterDataFileName);
                    string err = string.Format("ERROR: Unable to restore database from {0}.", Options.FitterDataFileName);
                    ReportFileStream.WriteLine(err);
                    return new CyErr(err);
                }
                rpt.WriteEnd();
            }
            else
            {
                this.m_db = new CyPkDB(DwrMgr, m_topProject);
                this.m_db.Initialize(Options);
            }

            // Created for every run, including restored ones; the statistics option disables it
            // together with the database reporter.
            m_compReporter = new CyComponentUseReporter(m_topProject);

            if (Options.IsCustomArgSet(CyP3FitOptions.FT_STATS_OFF))
            {
                this.m_db.DataReporter.Disabled = true;
                m_compReporter.Disabled = true;
            }

            if (Options.IsCustomArgSet(CyP3FitOptions.FT_PRINT_DB_AT_BEGIN))
            {
                PrintDB(this.m_db, Options, "db1");
            }

            CyConfigBits bitsGenerated = null;
            string phaseString = null;
            bool autoMode = false;

            // Only the exact value full enables auto mode; any other value, or none, runs every
            // listed phase.
            var autoValue = Options.GetCustomArgValue(CyP3FitOptions.AS_AUTO_SEL);
            if( autoValue == "full")
            {
                autoMode = true;
            }
            
            // perform all of the phases specified on the command line
            foreach (CyDB.PhaseType phase in phases)
            {
                start = DateTime.UtcNow;
                switch (phase)
                {
                    case CyDB.PhaseType.ELABORATION:
                    {
                        phaseString = "Design parsing";
                        rpt.WriteStart(phaseString);
                        // Parsing is skipped when errors were already recorded before the run.
                        if (result.IsOk && CyFitter.DsFitMsgMgr.ErrorCount == 0)
                        {
                            result = PopulateRtlView(Options.Vh2FileName);
                        }
                        break;
                    }
                    case CyDB.PhaseType.MAP:
                    {
                        phaseString = StartPhase(CyFitterFrontEnd.PHASE_TECH_MAPPING);
                        rpt.WriteStart(phaseString);
                        result = MapDesign();
                        if(result.IsOk)
                        {
                            // Mapping alone decides the result unless the SJR option asks for hdm
                            // or generate, in which case route_arch.xml must also be generated
                            // successfully.
                            var sjrOption = m_db.Options.GetCustomArgValue(CyP3FitOptions.FT_SJR);
                            if(sjrOption == "hdm" || sjrOption == "generate")
                            {
                                var archGen = m_db.MappedDesign.Chip.GetSjArchGen();
                                result = archGen.Generate("route_arch.xml");
                            }
                        }
                        break;
                    }
                    case CyDB.PhaseType.PLACE_ANALOG:
                    {
                        phaseString = StartPhase(CyFitterFrontEnd.PHASE_ANALOG_PLACEMENT);
                        rpt.WriteStart(phaseString);
                        // Analog placement and routing report only success or failure, and a
                        // failure becomes a generic error.
                        result = (AnalogPlaceAndRoute.Place()) ?
                            CyErr.Ok : new CyErr("Analog placement failed");
                        break;
                    }
                    case CyDB.PhaseType.ROUTE_ANALOG:
                    {
                        phaseString = StartPhase(CyFitterFrontEnd.PHASE_ANALOG_ROUTING);
                        rpt.WriteStart(phaseString);
                        result = (AnalogPlaceAndRoute.Route()) ?
                            CyErr.Ok : new CyErr("Analog routing failed");
                        break;
                    }
                    case CyDB.PhaseType.GENERATE_ANALOG:
                    {
                        // Code generation also prints the final analog routes to the report and,
                        // when requested, to a debug file.
                        if (!autoMode)
                        {
                            phaseString = StartPhase(CyFitterFrontEnd.PHASE_ANALOG_CODE_GEN);
                            rpt.WriteStart(phaseString);
                            CyAnalogRoutingResultsDB analogRoutingResults;
                            result = (AnalogPlaceAndRoute.Generate(false, out analogRoutingResults)) ?
                                CyErr.Ok : new CyErr("Analog codegen failed");
                            if (result.IsOk && analogRoutingResults != null)
                            {
                                ReportFileStream.WriteLine("============ Analog Final Answer Routes ============");
                                analogRoutingResults.Print(ReportFileStream);
                                ReportFileStream.Flush();
                                if (Options.IsCustomArgSet(CyP3FitOptions.FT_DUMP_ADVENT_INFO))
                                {
                                    using (TextWriter routingInfo = new StreamWriter(
                                        Options.DebugFileName("CyADVentInfo")))
                                    {
                                        analogRoutingResults.Print(routingInfo);
                                    }
                                }
                            }
                        }
                        break;
                    }
                    case CyDB.PhaseType.PLACE_DIGITAL:
                    {
                        phaseString = StartPhase(CyFitterFrontEnd.PHASE_DIGITAL_PLACEMENT);
                        rpt.WriteStart(phaseString);
                        result = PlaceDesign();
                        break;
                    }
                    case CyDB.PhaseType.ROUTE_DIGITAL:
                    {
                        phaseString = StartPhase(CyFitterFrontEnd.PHASE_DIGITAL_ROUTING);
                        rpt.WriteStart(phaseString);
                        result = RouteDesign(m_staFileCache);
                        break;
                    }
                    case CyDB.PhaseType.BITSTREAM:
                    {
                        if (!autoMode)
                        {
                            phaseString = StartPhase(CyFitterFrontEnd.PHASE_BITSTREAM_GENERATION);
                            rpt.WriteStart(phaseString);
                            // bitsGenerated is set only here. If this phase is skipped, the later
                            // verification and timing phases receive null.
                            result = GenerateFitterFiles(out bitsGenerated);
                        }
                        break;
                    }
                    case CyDB.PhaseType.BITSTREAM_VERIFY:
                    {
                        if (!autoMode)
                        {
                            phaseString = StartPhase(CyFitterFrontEnd.PHASE_BITSTREAM_VERIFICATION);
                            rpt.WriteStart(phaseString);
                            result = VerifyBitstream(bitsGenerated);
                        }
                        break;
                    }
                    case CyDB.PhaseType.ANALYSIS:
                    {
                        if (!autoMode)
                        {
                            phaseString = StartPhase(CyFitterFrontEnd.PHASE_STATIC_TIMING_ANALYSIS);
                            rpt.WriteStart(phaseString);
                            result = GenTimingReport(bitsGenerated, m_staFileCache);
                        }
                        break;
                    }
                    case CyDB.PhaseType.REPORT:
                    {
                        if (!autoMode)
                        {
                            phaseString = "Data reporting";
                            rpt.WriteStart(phaseString);
                            result = ReportData(start);
                        }
                        break;
                    }
                    default:
                        break;
                }
                DateTime finish = DateTime.UtcNow;
                TimeSpan time = finish.Subtract(start);
                PrintTime(time, phaseString);
                rpt.WriteEnd();

                // After a failed analog placement or routing, the analog Generate is still called
                // with its first argument true and its routing results discarded.
                if (result.IsNotOk)
                {
                    if (phase == CyDB.PhaseType.PLACE_ANALOG || phase == CyDB.PhaseType.ROUTE_ANALOG)
                    {
                        CyAnalogRoutingResultsDB analogRoutingResults;
                        AnalogPlaceAndRoute.Generate(true, out analogRoutingResults);
                    }
                }

                // Errors recorded by the message manager stop the run even when the phase returned
                // Ok.
                if (result.IsNotOk || CyFitter.DsFitMsgMgr.ErrorCount != 0)
                {
                    break;
                }
            }

            rpt.WriteStart("Database update...");
            // Runs after failed phases too, so whatever placement results exist reach the fit
            // file. Its result is not checked here.
            SaveGUIDB(ReportFileStream);

            if (!this.Options.IsCustomArgSet(CyP3FitOptions.FT_NO_SAVE))
            {
                start = DateTime.UtcNow;
                // A save failure replaces the result only when the phases succeeded, so the first
                // error is the one returned.
                CyErr saveResult = SaveDB(this.m_db, ReportFileStream);
                if (result.IsOk)
                {
                    result = saveResult;
                }
                TimeSpan time = DateTime.UtcNow.Subtract(start);
                PrintTime(time, "Design database save");
            }
            if (this.Options.IsCustomArgSet(CyP3FitOptions.FT_PRINT_DB_AT_END))
            {
                PrintDB(this.m_db, Options, "db2");
            }

            rpt.WriteEnd();
            return result;
        }

        /// <summary>
        /// Prints the phase name to the console and returns it with trailing dots and spaces
        /// removed, so a name ending in '... ' comes back without those characters for the report
        /// labels.
        /// </summary>
        private static string StartPhase(CyBuildPhaseData phase)
        {
            var applyTrims = new[] { '.', ' ' };
            Console.WriteLine(phase.Name);
            return phase.Name.TrimEnd(applyTrims);
        }

    /// <summary>
    /// Runs the fitter through parsing and mapping and returns the pin guidance for the design.
    /// </summary>
    /// <returns></returns>
    public CyRsltOrErr<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>> GetPinGuidance()
    {
        // Takes the device straight from the project rather than through LocateDevice, so Run's
        // checks and architecture overrides do not apply; the project must not be null.
        this.m_devNode = m_topProject.SelectedDevice;
        // pick the phases we need to go through 
        CyDB.PhaseType[] phases = new CyDB.PhaseType[] { CyDB.PhaseType.ELABORATION, CyDB.PhaseType.MAP };
        
        // Only parsing and mapping run; after them the database update still writes to the fit
        // file.
        var cyp3fitStatus = RunFitter(phases);
        if(cyp3fitStatus.IsNotOk )
        {
            return new CyRsltOrErr<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>>(cyp3fitStatus);
        }
        return GenerateGuidance();
    }

    /// <summary>
    /// Same format as the total time, e.g. 1500 ms prints as 1s.500ms with the phase name in front.
    /// </summary>
    private void PrintTime(TimeSpan time, string phase)
    {
        long ms = (long)time.TotalMilliseconds;
        this.m_rptFile.ReportFileStream.WriteLine("{2} phase: Elapsed time ==> {0}s.{1:d3}ms",
                ms / 1000, ms % 1000, phase);
    }

    /// <summary>
    /// Map runs only if Init succeeds, and success is judged solely by the database having a mapped
    /// design afterwards.
    /// </summary>
    private CyErr MapDesign()
    {
        CyPkMapInternal mapper = CyPkFactory.CreateMapper(m_db.RtlDesign, ReportFileStream, Options, m_archParamSubs, m_devNode);
        bool mapStatus = mapper.Init();
        if (mapStatus)
        {
            m_db.MappedDesign = mapper.Map();
        }
        if (m_db.MappedDesign == null)
        {
            return new CyErr("Mapping failed");
        }
        return CyErr.Ok;
    }

    /// <summary>
    /// Run the timing simulator and report static timing on the design.
    /// </summary>
    /// <param name="config"></param>
    /// <param name="fileCache"></param>
    private CyErr GenTimingReport(CyConfigBits config, CyStaFileCache fileCache)
    {
        // Timing analysis takes the bitstream from the bitstream phase, which can be null, and the
        // shared file cache used by placement and routing.
        CyPkSta sta = new CyPkSta(this.m_db, this.ReportFileStream, config, fileCache);
        return sta.RunSta();
    }

    /// <summary>
    /// A missing bitstream is reported but returns Ok. A bootloadable POR mismatch fails.
    /// Verification can be turned off by option, and a family without a verifier also returns Ok.
    /// </summary>
    private CyErr VerifyBitstream(CyConfigBits bitstream)
    {
        if (bitstream == null)
        {
            bvf.NoBitstreamProvided(CyFitter.DsFitMsgMgr, MyApp.ExecutableName);
            return CyErr.Ok;
        }
        // The POR comparison runs even when bitstream verification itself is turned off.
        bool porLint = VerifyPORBlSettings();
        if (!porLint)
        {
            return new CyErr("Verify POR failed");
        }

        var bopts = new CyPkBVOptions(Options);

        CyErr verificationResult = CyErr.Ok;
        if (!bopts.IsDisableVerification)
        {
            // The verifier's findings are interpreted by HandleVerifierErrors according to the
            // fail-on options.
            var verifier = CyPkFactory.GetBitStreamVerifier(m_db, bitstream);
            if (verifier != null)
            {
                verifier.BitStreamVerify(out verificationResult);
                verificationResult = HandleVerifierErrors(verifier, bopts, verificationResult);
            }
        }
        return verificationResult;
    }

    /// <summary>
    /// Collects and reports database statistics, then component-use statistics; always returns Ok.
    /// </summary>
    private CyErr ReportData(System.DateTime startTime)
    {
        this.m_db.DataReporter.CollectDbData();
        this.m_db.DataReporter.ReportCollectedData(startTime);
        this.m_compReporter.CollectComponentData();
        this.m_compReporter.ReportCollectedData();
        return CyErr.Ok;
    }

    /// <summary>
    /// Checks only Bootloader variations with a project. The bootloader's customer NVL drive modes
    /// are mapped to real port ids and compared with the ports whose POR the fitter chose. A port
    /// left at ANY is exempt. The first mismatch is reported and returns false.
    /// </summary>
    private bool VerifyPORBlSettings()
    {
        DralaLixProjectVariation variation = default(DralaLixProjectVariation);
        string fitterFile = Options.FitterDataFileName;
        LanlaToProjectPSoCExe.GetVariationFromFitFile(fitterFile, ref variation);

        if (m_topProject != null) //only do this if the intel hex is being output..TE wants to do this always, but versioning? TBD
        {
            if (variation == DralaLixProjectVariation.Bootloader)
            {
                CyBootloadableBuildData blData;
                CyErr opRes;
                using (Stream fs = new FileStream(fitterFile, FileMode.Open, FileAccess.Read))
                {
                    opRes = CyMultiArchiver.ReadEntry(fs, "BOOTLOADABLE_INFO", out blData);
                }

                if (opRes.IsOk)
                {
                    CyBootloaderData blBuildData = new CyBootloaderData(m_topProject.VirtualDirectoryName, blData.BootloaderHexFilePath, blData.BootloaderElfFilePath);

                    // PORs
                    CyDictionary<int, CyPkIOCell.PORModes> portPORResults = Chip.GetPortPORResults();
                    CyDictionary<int, CyPkIOCell.PORModes> custNvlPORs = new CyDictionary<int, CyPkIOCell.PORModes>();
                    if (blBuildData.IsValid && blBuildData.CustomerNvlSettings != null)
                    {
                        CyP3CustNvl.DriveMode[] customerNvlSettings = blBuildData.CustomerNvlSettings.PortDriveMode;
                        for (int idx = 0; idx < customerNvlSettings.Length; ++idx)
                        {
                            // The NVL drive mode is cast to the POR mode enum by numeric value,
                            // and the NVL index is translated to a real port id through the chip.
                            custNvlPORs[Chip.GetRealPortId(idx)] = (CyPkIOCell.PORModes)customerNvlSettings[idx];
                        }
                    }

                    foreach (KeyValuePair<int, CyPkIOCell.PORModes> kvp in portPORResults)
                    {
                        // we only care when the port has been selected by user and CustNVL has the port configured
                        // For ANY_PREFERRED, the builder may override the value, so there is most likely no direct
                        // correlation to what the user configured, so allow the port POR to be different in this case
                        if (custNvlPORs.ContainsKey(kvp.Key) && kvp.Value != CyPkIOCell.PORModes.ANY && kvp.Value != custNvlPORs[kvp.Key])
                        {
                            string bootlOpt = CyPkIOPort.GetPORStrRep(custNvlPORs[kvp.Key]);
                            string actualOpt = CyPkIOPort.GetPORStrRep(kvp.Value);
                            pft.PORMismatch(CyFitter.DsFitMsgMgr, m_topProject.DisplayName, kvp.Key, actualOpt, bootlOpt);
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// When verification ran, a clean log returns Ok. Otherwise the error and warning counts are
    /// displayed as errors and fail the run if the fail-on-verification option is set, or as
    /// warnings and return Ok if it is not. When verification itself failed, the
    /// fail-on-internal-error option decides between returning the error and only warning.
    /// </summary>
    private CyErr HandleVerifierErrors(CyPkBitstreamVerifier verifier, CyPkBVOptions bvoptions, CyErr err)
    {
        if (err.IsOk)
        {
            if (verifier.Log.ErrorCount == 0 && verifier.Log.WarningCount == 0)
            {
                return CyErr.Ok;
            }

            string errMsg =
                String.Format(CyPkBVResource.VerificationResultsErrors, verifier.Log.ErrorCount);
            string warnMsg =
                String.Format(CyPkBVResource.VerificationResultsWarnings, verifier.Log.WarningCount);

            if (bvoptions.IsFailOnVerificationError)
            {
                DisplayVerificationError(verifier, errMsg, warnMsg);
                return new CyErr(errMsg);
            }
            DisplayVerificationWarning(verifier, errMsg, warnMsg);
            return CyErr.Ok;
        }

        // errors detected during verification
        if (bvoptions.IsFailOnInternalError)
        {
            bvf.InternalErrorDisplayError(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, err.Message);
            return err;
        }
        bvf.InternalErrorDisplayWarning(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, err.Message);
        return CyErr.Ok;
    }

    /// <summary>
    /// Shows each count only when it is non-zero; with the fail option off, these are presented as
    /// warnings.
    /// </summary>
    private static void DisplayVerificationWarning(CyPkBitstreamVerifier verifier, string errMsg, string warnMsg)
    {
        if (verifier.Log.ErrorCount > 0)
        {
            bvf.FailDueToErrorsDisplayWarning(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, errMsg);
        }
        if (verifier.Log.WarningCount > 0)
        {
            bvf.FailDueToWarningsDisplayWarning(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, warnMsg);
        }
    }

    /// <summary>
    /// Same checks as the warning variant, but both messages are presented as errors.
    /// </summary>
    private void DisplayVerificationError(CyPkBitstreamVerifier verifier, string errMsg, string warnMsg)
    {
        if (verifier.Log.ErrorCount > 0)
        {
            bvf.FailDueToErrorsDisplayError(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, errMsg);
        }
        if (verifier.Log.WarningCount > 0)
        {
            bvf.FailDueToWarningsDisplayError(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, warnMsg);
        }
    }

    /// <summary>
    /// Created once, using the mapped design. If the APR option is new, it stays null. M0S8 and
    /// MxS40 devices get a no-analog manager when the chip lacks analog, or else a pre-HOBTO, MxS40
    /// or HOBTO manager that is initialized before being stored. Every other family uses the P35
    /// implementation, which receives the build items.
    /// </summary>
    private ICyPlaceAndRoute AnalogPlaceAndRoute
    {
        get
        {
            if (m_analogPlaceAndRoute == null)
            {
                var analogOptions = Options.GetCustomArgValue(CyP3FitOptions.FT_APR);
                var dev = this.m_db.MappedDesign.Chip.DeviceNode;
                // Every branch below requires m_db.MappedDesign, so this property cannot be used
                // before mapping or a restore.
                if (analogOptions != "new")
                {
                    if (CyDcUtils.IsM0S8(dev) || CyDcUtils.IsMxS40(dev))
                    {
                        CyPkAnalogMgr newAnalogMgr = null;
                        if (!Chip.HasAnalog)
                        {
                            m_analogPlaceAndRoute = new CyPkNoAnalogMgr();
                        }
                        else if (CyDcUtils.IsPreHobto(dev))
                        {
                            newAnalogMgr = new CyPSoC4PreHOBTOAnalogMgr(this.m_db.MappedDesign,
                                this.m_rptFile.ReportFileStream, Options);
                        }
                        else if (CyDcUtils.IsMxS40(dev))
                        {
                            newAnalogMgr = new CyMxS40AnalogMgr(this.m_db.MappedDesign,
                                this.m_rptFile.ReportFileStream, Options);
                        }
                        else
                        {
                            newAnalogMgr = new CyHOBTOAnalogMgr(this.m_db.MappedDesign, this.m_rptFile.ReportFileStream, Options);
                        }
                        if (newAnalogMgr != null)
                        {
                            newAnalogMgr.Init();
                            m_analogPlaceAndRoute = newAnalogMgr;
                        }
                    }
                    else
                    {
                        m_analogPlaceAndRoute = new CyP35AnalogPlaceAndRoute(this.m_db.MappedDesign, this.m_rptFile.ReportFileStream, Options, m_buildItems);
                    }
                }
            }
            return m_analogPlaceAndRoute;
        }
    }

    /// <summary>
    /// Routes the digital portion of the design.
    /// </summary>
    private CyErr RouteDesign( CyStaFileCache fileCache )
    {
        // A routing failure is reported with its message and any wrapped exception text, then
        // returned.
        var firstRouter = new CySjRouter(m_db, fileCache, ReportFileStream);
        var result = firstRouter.Route();
        if (result.IsNotOk)
        {
            string errMsg = result.Message;
            if (result.HasWrappedException)
            {
                errMsg += Environment.NewLine + result.WrappedException;
            }
            rtr.ExternalError(CyFitter.DsFitMsgMgr, String.Format("Error routing design: {0}", errMsg));
            return result;
        }

        // this is actually expected to be a fairly expensive operation, so only do it when needed
        if (Options.IsCustomArgSet(CyP3FitOptions.FT_CHIP_DUMP))
        {
            m_db.MappedDesign.Chip.DebugPrintChip((string)null);
        }

        return CyErr.Ok;
    }

    /// <summary>
    /// Runs the external placer, then the timing-driven placer if enabled. The external placer can
    /// fall back to the native one instead of failing. Placement results are then checked, a PCF
    /// test may run, fixed-function clock assignments are updated, and the placer used is recorded.
    /// </summary>
    private CyErr PlaceDesign()
    {
        bool deviceSupported = CyP3Placer.SupportsDevice(this.m_db.MappedDesign.Chip.DeviceNode);
        var initialPlacer = CyPkFactory.CreateExternalPlacer(m_db, ReportFileStream, this.m_db.MappedDesign.Chip.DeviceNode);
        CyP3DataReporter.CyPlacerAlgorithm placerType = initialPlacer.IsEnabled
            ? CyP3DataReporter.CyPlacerAlgorithm.CY_PLACER_EXTERNAL : CyP3DataReporter.CyPlacerAlgorithm.CY_PLACER_NONE;
        CyErr opStatus = initialPlacer.Run(m_staFileCache);
        if (opStatus.IsNotOk)
        {
            // The fallback applies only when the external placer exited non-zero with error id 11,
            // the native placer supports the device, and the SJP option is not force. Any other
            // failure is reported and returned.
            if (initialPlacer.FailedNonZeroExitCode && opStatus.ErrorId == 11 &&
                deviceSupported && Options.GetCustomArgValue(CyP3FitOptions.FT_SJP) != "force")
            {
                // SJP failed to do its job, time to tell the user, but allow us to continue by falling back on native placer.
                var app = CyApp.GetCurrentApp();
                plm.FallbackPlacerUsed(CyFitter.DsFitMsgMgr, app.ExecutableName);
                placerType = CyP3DataReporter.CyPlacerAlgorithm.CY_PLACER_FALLBACK;
            }
            else
            {
                var errMsg = opStatus.Message;
                if (opStatus.HasWrappedException)
                {
                    errMsg += Environment.NewLine + opStatus.WrappedException;
                }

                var app = CyApp.GetCurrentApp();
                plm.ExternalError(CyFitter.DsFitMsgMgr, errMsg);
                return opStatus;
            }
        }
        // The timing-driven placer takes the initial placer and only runs when enabled; its
        // failure is reported like the external one.
        var tdPlacer = new CyTimingDrivenPlacer(m_db, ReportFileStream, initialPlacer);
        if (tdPlacer.IsEnabled)
        {
            opStatus = tdPlacer.Run(m_staFileCache);
            if (opStatus.IsNotOk)
            {
                string errMsg = opStatus.Message;
                if (opStatus.HasWrappedException)
                {
                    errMsg += Environment.NewLine + opStatus.WrappedException;
                }

                var app = CyApp.GetCurrentApp();
                plm.ExternalError(CyFitter.DsFitMsgMgr, errMsg);
                return opStatus;
            }
        }

        // With PCF test set to import, the external placer's outputs are read back in before
        // validation.
        if ("import" == Options.GetCustomArgValue(CyP3FitOptions.FT_PCF_TEST))
        {
            opStatus = initialPlacer.ReadOutputs();
            if (opStatus.IsNotOk)
            {
                var app = CyApp.GetCurrentApp();
                pft.InternalError(CyFitter.DsFitMsgMgr, app.ExecutableName, opStatus.Message);
                return opStatus;
            }
        }

        // if sjp not used then check for native placer limitation
        if (!initialPlacer.IsEnabled && !tdPlacer.IsEnabled)
        {
            // When neither external placer ran, an unsupported device is refused unless the CYP
            // option is force or the module's sjr argument is generate.
            var overduty = this.Options.GetCustomArgValue(CyP3FitOptions.FT_CYP);
            var dev = this.m_db.MappedDesign.Chip.DeviceNode;
            if (!deviceSupported && overduty != "force" &&
                Options.GetModuleArg(CyP3Fit.MODULENAME, "sjr=") != "generate")
            {
                var app = CyApp.GetCurrentApp();
                plm.DeviceNotSupported(CyFitter.DsFitMsgMgr, app.ExecutableName, dev.PartNumber);
                return new CyErr("Device not supported");
            }
        }



        // The native placer always runs after the external ones, and a false result fails
        // placement.
        var placerYP = new CyP3Placer(this.m_db.MappedDesign, this.ReportFileStream, this.Options);
        if (!placerYP.Place())
        {
            return new CyErr("Placement Validation Failed");
        }

        // if the PCF test is activated, then after the placement,
        // read the routed network back into the database to
        // finish validation of the results
        if (Options.GetCustomArgValue(CyP3FitOptions.FT_PCF_TEST) != null)
        {
            // Any PCF test value triggers this check after placement, not only import.
            opStatus = initialPlacer.PcfTest(m_staFileCache);
            if (opStatus.IsNotOk)
            {
                var app = CyApp.GetCurrentApp();
                pft.InternalError(CyFitter.DsFitMsgMgr, app.ExecutableName, opStatus.Message);
                return opStatus;
            }
        }

        // The first clock fixed-function block must exist and carry a clock block cell, because
        // both casts assume it.
        CyPkFixedFunctionBlockBox ffbox =
            (CyPkFixedFunctionBlockBox)
                this.m_db.MappedDesign.Chip.GetFFBAt(
                    CyPkFFBLocation.FFBType.Clock, 0);
        CyPkClockBlockCell ffbBlock = (CyPkClockBlockCell)ffbox.CarriedAsCell;
        ffbBlock.UpdateFFClockAssignments();

        // Records external, fallback or none, as decided above.
        m_db.DataReporter.RecordUsedPlacer(placerType);
        return CyErr.Ok;
    }

    /// <summary>
    /// Splits mapped components into logical ports and physical IO cells. It then asks the guided
    /// pin placer for guidance on each contiguous segment of each logical port, keyed by port id
    /// and index range.
    /// </summary>
    private CyRsltOrErr<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>> GenerateGuidance()
    {
        List<CyPkIOCell> physicalPins = new List<CyPkIOCell>();
        List<CyPkLogicalPort> logicalPorts = new List<CyPkLogicalPort>();
        foreach (CyComp comp in m_db.MappedDesign.CompMgr)
        {
            CyPkLogicalPort logical = comp as CyPkLogicalPort;
            CyPkIOCell physical = comp as CyPkIOCell;
            if (logical != null)
            {
                logicalPorts.Add(logical);
            }
            else if (physical != null)
            {
                physicalPins.Add(physical);
            }
        }

        // The helper is null when the analog manager is not a CyPkAnalogMgr, such as the P35
        // implementation.
        var helper = AnalogPlaceAndRoute as CyPkAnalogMgr;
        var pinWrapper = m_db.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.PINS);
        CyGuidedPinPlacer placer = new CyGuidedPinPlacer(m_db.MappedDesign, pinWrapper, helper, physicalPins, null);

        Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection> returnVal =
            new Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>();

        foreach (CyPkLogicalPort port in logicalPorts)
        {
            int startingIndex = 0;
            var startingName = port.Id;
            foreach (var seg in port.ContiguousSegments)
            {
                // Indices run on across a port's segments, so segments of 3 and 2 pins give ids
                // (name, 2, 0) and (name, 4, 3). A repeated id would make Add throw.
                var id = new CyContiguousSegmentID(startingName, startingIndex + seg.Count - 1, startingIndex);
                var analogPinCell = placer.GetGuidance(seg.ToArray());
                returnVal.Add(id, analogPinCell);
                startingIndex += seg.Count;
            }
        }

        return new CyRsltOrErr<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>>(returnVal);
    }

    /// <summary>
    /// Prints the basic options only; internal options come from PrintInternalUsage.
    /// </summary>
    private static void PrintUsage()
    {
        Console.WriteLine("\r\nUsage: {0} \r\n\r\n" +
            "    -i <file>   Indicates file from which to read additional \r\n" +
            "                command-line options.\r\n\r\n" +
            "    -p <file>   Specifies the design project to use.\r\n\r\n" +
            "    -d <dev>    Name of device to use.\r\n\r\n" +
            "    -h          This help message\r\n    \r\n" +
            "    <src files>     VH2 file to process. ",
            CyApp.GetCurrentApp().ExecutableName);
    }

    private static void PrintInternalUsage()
    {
        Console.WriteLine(CyFitterOptions.CustomOptions.AllOptionsHelp());
    }

    /// <summary>
    /// A device the catalog cannot resolve returns an error naming it; on success m_devNode is set
    /// for every later step.
    /// </summary>
    private CyErr LocateDevice()
    {
        ICyDcDevice device;
        CyP3Chip.GetDevice(this.m_devCatalog, Options.DeviceName, out device);

        if (device == null)
        {
            return new CyErr("Could not find device {0}", Options.DeviceName);
        }

        m_devNode = device;

        return CyErr.Ok;
    }

    /// <summary>
    /// Opens the source file as ASCII and passes it to the reader overload; open failures are
    /// reported and returned as errors.
    /// </summary>
    private CyErr PopulateRtlView(string fileName)
    {
        CyErr result;
        try
        {
            using (TextReader input = new StreamReader(fileName, new ASCIIEncoding()))
            {
                result = PopulateRtlView(input, fileName, out CyPkDB db);
            }
        }
        catch (Exception xcp)
        {
            bse.UnableToOpenFileForRead(CyFitter.DsFitMsgMgr, fileName, xcp.Message);
            ReportFileStream.WriteLine("ERROR: Failed to open file '{0}' for reading. Reason: {1}", fileName, xcp.Message);
            return new CyErr(xcp);
        }
        return result;
    }

    /// <summary>
    /// Creates the database if none exists, and sets db before the try so callers receive it even
    /// when parsing fails. A fresh RTL design is created and the component definitions are
    /// registered before the control file is read (unless that is turned off) and the source is
    /// built. Exceptions become errors.
    /// </summary>
    internal CyErr PopulateRtlView(TextReader src, string fileName, out CyPkDB db)
    {
        CyErr result = CyErr.Ok;
        if (m_db == null)
        {
            this.m_db = new CyPkDB(DwrMgr, m_topProject);
            this.m_db.Initialize(Options);
        }
        // placed it here for easy access by external tools for gathering guidance.
        db = m_db;
        try
        {
            // Any earlier RTL design is replaced, so calling this again discards previously parsed
            // content.
            m_db.RtlDesign = new DralaLixRtl(m_db, 1);
            PopulateCompDefs(m_db);

            var dbBuilder = new CyBuildDB(m_db.RtlDesign);

            // A control file error stops parsing before the source is read.
            if (!Options.IsCustomArgSet(CyP3FitOptions.FT_NO_CONTROL_FILE))
            {
                CyErr tempErr = this.m_db.ReadControlFile(Options.ControlFileName);

                if (tempErr.IsNotOk)
                {
                    pft.InternalError(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, tempErr.Message);
                    return tempErr;
                }
            }
            // The parsed result is returned as is; the caller checks it along with the message
            // manager's error count.
            result = dbBuilder.Build(fileName, src);
        }
        catch (Exception xcp)
        {
            // failsafe from malformed crash
            pft.InternalError(CyFitter.DsFitMsgMgr, MyApp.ExecutableName, xcp.GetType() + ": " + xcp.Message);
            CyFitter.DsFitMsgMgr.WriteLine(xcp.ToString());
            return new CyErr(xcp);
        }
        return result;
    }

        /// <summary>
        /// Registers every component definition the parser can recognize, for all families. A new
        /// component type is supported by adding its constructor call here. These calls must run
        /// before CyBuildDB parses the source, as PopulateRtlView ensures. The MxS40 definitions
        /// come from one helper call.
        /// </summary>
        private void PopulateCompDefs(CyDB db)
        {
            // this is where all of the components types are added to the
            // project database
            DralaLixRtl design = db.RtlDesign;
            new CyCompDefP3ControlRtl(design);
            new CyCompDefP3DPRtl(design);
            new CyCompDefP3IntRtl(design);
            new CyCompDefP3StatusRtl(design);
            new CyCompDefP3StatusIRtl(design);
            new CyCompDefP3SyncRtl(design);
            new CyCompDefP3CChainRtl(design);
            new CyCompDefP3Count7Rtl(design);
            new CyCompDefP3DrqRtl(design);
            new CyCompDefP3AnalogMarkerRtl(design);
            new CyCompDefP3DsModV1Rtl(design);
            new CyCompDefP3DsModV2Rtl(design);
            new CyCompDefP3DsModV3Rtl(design);
            new CyCompDefP3DsModRtl(design);
            new CyCompDefP3VidacRtl(design);
            new CyCompDefP3ScblockRtl(design);
            new CyCompDefP3ComparatorRtl(design);
            new CyCompDefP3ConnectorRtl(design);
            new CyCompDefP3AmuxRtl(design);
            new CyCompDefP3AbufRtl(design);
            new CyCompDefP3CsAbufRtl(design);
            new CyCompDefP3VrefRtl(design);
            new CyCompDefP3CanRtl(design);
            new CyCompDefP3DecimatorRtl(design);
            new CyCompDefP3I2cRtl(design);
            new CyCompDefP3TimerRtl(design);
            new CyCompDefP3DfbRtl(design);
            new CyCompDefP3UsbRtl(design);
            new CyCompDefP3LcdCtrlRtl(design);
            new CyCompDefP3LcdCtrlV2Rtl(design);
            new CyCompDefP3EmifRtl(design);
            new CyCompDefP3EmifV2Rtl(design);
            new CyCompDefP3ClockCtrlRtl(design);
            new CyCompDefP3LogicalPortRtl(design);
            new CyCompDefP3LpfRtl(design);
            new CyCompDefP3GSrefRtl(design);
            new CyCompDefP3SarV1Rtl(design);
            new CyCompDefP3SarRtl(design);
            new CyCompDefP3AnalogNoconnectRtl(design);
            new CyCompDefP3PinGroupRtl(design);
            new CyCompDefP3UdbClockEnableRtl(design);
            new CyCompDefP3AnalogLocationRtl(design);
            new CyCompDefP3TerminalReserveRtl(design);
            new CyCompDefP3StayAwakeRtl(design);
            new CyCompDefP3AnnotUnivRtl(design);
            new CyCompDefP3AnnotNoconnectRtl(design);
            new CyCompDefM0S8SscRtl(design);
            new CyCompDefM0S8FssRtl(design);
            new CyCompDefM0S8Tss4Rtl(design);
            new CyCompDefP3DigitalSentinelRtl(design);
            new CyCompDefP4AbufRtl(design);
            new CyCompDefP4LPCompRtl(design);
            new CyCompDefP4TempRtl(design);
            new CyCompDefP4SarRtl(design);
            new CyCompDefP4HalfUabRtl(design);
            new CyCompDefP4DecimatorRtl(design);
            new CyCompDefP4DecimatorV11Rtl(design);
            new CyCompDefP4CSDRtl(design);
            new CyCompDefP4CSDV11Rtl(design);
            new CyCompDefP4CSDV12Rtl(design);
            new CyCompDefP4CSDV2Rtl(design);
            new CyCompDefP4CSD2V11Rtl(design);
            new CyCompDefP4CSD2V12Rtl(design);
            new CyCompDefP4CSD2V13Rtl(design);
            new CyCompDefP4CSDCompRtl(design);
            new CyCompDefP4CSDCompV2Rtl(design);
            new CyCompDefP4CsIdacRtl(design);
            new CyCompDefP4CsIdacV2Rtl(design);
            new CyCompDefP4SarMuxRtl(design);
            new CyCompDefP4SarMuxV11Rtl(design);
            new CyCompDefP4PRefRtl(design);
            new CyCompDefP4TcpwmRtl(design);
            new CyCompDefP4ScbRtl(design);
            new CyCompDefP4LcdRtl(design);
            new CyCompDefP4BLERtl(design);
            new CyCompDefP4BLE2Rtl(design);
            new CyCompDefP4ScbV2Rtl(design);
            new CyCompDefP4DrqRtl(design);
            new CyCompDefP4CanRtl(design);
            new CyCompDefP4UsbRtl(design);
            new CyCompDefP4UUsbRtl(design);
            new CyCompDefP4UsbPdRtl(design);
            new CyCompDefP4UsbPd2Rtl(design);
            new CyCompDefP4SmartIoRtl(design);
            new CyCompDefP4CryptoRtl(design);
            new CyCompDefP4LnfeRtl(design);
            CyCompDefRtlHelper_MxS40.InitRtlCompdefs(design);
        } 
    }
}
