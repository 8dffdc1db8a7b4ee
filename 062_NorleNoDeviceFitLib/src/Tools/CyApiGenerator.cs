// Written from its callers (absent from the first commit): the base of the fitters' API generation (022's
// SellaNia_ApiGen, 033's CyFmCodeGen) and its helpers for the generated headers (022's CyP3Fit and interrupt
// code). RunAPIGen writes cyfitter.h from the fitter's code-generation values, then, for each instance of the
// elaborated design, takes its component's API templates (the files of <component folder>/<component>/API),
// lets the instance's customizer rewrite them (CustomizeAPIs) and writes them out, each `$NAME` replaced by
// the instance's name or the customizer's macro, each `=expr` by its value in the instance's context.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitLib.Models;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace NorleNo.Device.FitLib.Tools
{
    /// <summary>The values a component's API templates are written with, by name.</summary>
    public class CyTemplateAPIDict : Dictionary<string, string>
    {
        public CyTemplateAPIDict()
        {
        }

        /// <summary>
        /// Starts with a copy of the given pairs, so later changes to the source dictionary do not
        /// reach this one.
        /// </summary>
        public CyTemplateAPIDict(IDictionary<string, string> values) : base(values)
        {
        }
    }

    /// <summary>
    /// Base of the fitters' API generation; it implements ICyAPIFitterQuery_v2 so that it can pass
    /// itself to a version 2 customizer as the fitter query.
    /// </summary>
    public class CyApiGenerator : ICyAPIFitterQuery_v2
    {
        /// <summary>
        /// Checked before the file's macro dictionary in ProcessTemplateFiles, so a dictionary
        /// entry of this name is never used.
        /// </summary>
        public const string INSTANCE_NAME = "INSTANCE_NAME";
        /// <summary>
        /// Matches a backticked macro such as `$INSTANCE_NAME`, with the name in group 1; a name
        /// must start with a letter or underscore, so `$1` does not match and stays in the text.
        /// </summary>
        private static readonly Regex TEMPLATE_MACRO = new Regex(@"`\$([A-Za-z_][A-Za-z0-9_]*)`");

        protected CyFullDesign m_fullDesign;
        protected CyFitterOptions m_options;
        protected CyReadonlyCodeGenDict m_fitDict;
        /// <summary>
        /// Map from each written file's path to its build item, filled by GenerateFitterHeader,
        /// GenerateDwrFiles, ProcessTemplateFiles and AddPdlFile; a later entry for the same path
        /// replaces the earlier one.
        /// </summary>
        protected CyPathDictionary<CyBuildItem> m_buildItems;
        protected CyReferencePathDict m_referenceItems;
        protected CyReportFile m_rptFile;
        protected IEnumerable<string> m_usedComps;
        protected CyStsMsgMgr m_messageManager;
        /// <summary>
        /// Null when there is no design; RunAPIGen returns before the instance loop in that case,
        /// so the loop never reaches a null context.
        /// </summary>
        protected CyInstBindContext m_bindContext;

        protected CyApiGenerator(CyFullDesign fullDesign, CyFitterOptions options, CyReadonlyCodeGenDict fitDict,
            CyPathDictionary<CyBuildItem> buildItems, CyReferencePathDict referenceItems, CyReportFile rptFile,
            IEnumerable<string> usedComps, CyStsMsgMgr messageManager)
        {
            m_fullDesign = fullDesign;
            m_options = options;
            m_fitDict = fitDict;
            m_buildItems = buildItems;
            m_referenceItems = referenceItems;
            m_rptFile = rptFile;
            m_usedComps = usedComps;
            m_messageManager = messageManager;
            // Created once and shared by every instance's component lookup and CyInstMgr.
            m_bindContext = fullDesign == null ? null : fullDesign.CreateInstBindContext();
        }

        /// <summary>Writes cyfitter.h, the design-wide resources' files, then each instance's API files; stops at the first error.</summary>
        protected virtual CyErr RunAPIGen(out IEnumerable<string> additionalElabDeps)
        {
            // Nothing in this method adds to it; subclasses overriding RunAPIGen can return more.
            additionalElabDeps = new string[0];
            // The header comes first, and an error here skips both the design-wide files and every
            // instance.
            CyErr err = GenerateFitterHeader("cyfitter.h", CyIncludeFileType.C);
            if (err.IsOk)
            {
                err = GenerateDwrFiles();
            }
            // Without a design, only the header and design-wide files are written.
            if (err.IsNotOk || m_fullDesign == null)
            {
                return err;
            }
            foreach (CyInst inst in m_fullDesign.FindAllElabInsts())
            {
                // A context without a library gives no master, and the instance is skipped just as
                // one whose component is not found.
                CyComponentMaster blk = m_bindContext.Library == null ? null
                    : m_bindContext.Library.GetComponentMaster(inst.ComponentName, m_bindContext.ComponentSelector);
                if (blk == null)
                {
                    continue;
                }
                // No master symbol, no boot component and an empty macro dictionary, so the
                // templates only get `$INSTANCE_NAME` replaced unless a customizer adds macros.
                CyRsltOrErr<IEnumerable<CyAPICustomizer>> apis = GetAPIList(inst.ComponentName, inst.GetUserGivenName(),
                    null, new CyTemplateAPIDict(), false, blk);
                if (apis.IsNotOk)
                {
                    return apis.Error;
                }
                // An instance whose component has no API folder, or an empty one, gets no
                // customizer call and no files.
                if (!apis.Value.Any())
                {
                    continue;
                }
                // An error from the provider is not returned; the instance then gets its templates
                // without customization.
                CyRsltOrErr<CyInstCustomizerProvider> provider = GetInstCustProvider(inst);
                IEnumerable<CyAPICustomizer> list = apis.Value;
                if (provider.IsOk && provider.Value.HasCustomizer)
                {
                    // DoAPICustomization copies the customizer's result to a list, so a lazily
                    // built sequence is read while this manager is still open, before it is
                    // disposed.
                    using (var mgr = new CyInstMgr(inst, m_bindContext))
                    {
                        CyRsltOrErr<IEnumerable<CyAPICustomizer>> customized =
                            DoAPICustomization(inst.ComponentName, provider.Value, mgr, list);
                        if (customized.IsNotOk)
                        {
                            return customized.Error;
                        }
                        list = customized.Value;
                    }
                }
                // No expression context is passed, so `=expr` parts of these files are left as
                // written; the first write error stops the loop with earlier instances' files
                // already on disk.
                if ((err = ProcessTemplateFiles(inst.GetUserGivenName(), list, null)).IsNotOk)
                {
                    return err;
                }
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Writes the files each design-wide resource model that adds to the code gives (ICyDwrApiProvider.GetFileInfo: the
        /// FM timers' cymft_config.h/.c) in the working folder, each a build item of its type.
        /// </summary>
        private CyErr GenerateDwrFiles()
        {
            // A missing project or design-wide resource manager means there are no such files;
            // this is not an error.
            if (m_options == null || m_options.TopProject == null || m_options.TopProject.DWRMgr == null)
            {
                return CyErr.Ok;
            }
            foreach (ICyDwrApiProvider provider in m_options.TopProject.DWRMgr.AllModels.OfType<ICyDwrApiProvider>())
            {
                // Item1 is the build type, Item2 the path written and Item3 the file's text.
                foreach (Tuple<CyBuildType, string, string> file in provider.GetFileInfo())
                {
                    try
                    {
                        File.WriteAllText(file.Item2, file.Item3);
                    }
                    catch (Exception e)
                    {
                        // The first failed write stops all further files; files written before it
                        // stay on disk and in m_buildItems.
                        bse.UnableToOpenFileForWrite(m_messageManager, file.Item2, e.Message);
                        return new CyErr(e);
                    }
                    // Registered with no owning instance name, unlike an API file, which is
                    // registered under its instance.
                    m_buildItems[file.Item2] = new CyBuildItem(file.Item1, string.Empty, false);
                }
            }
            return CyErr.Ok;
        }

        protected CyRsltOrErr<CyInstCustomizerProvider> GetInstCustProvider(CyInst inst)
        {
            var provider = new CyInstCustomizerProvider();
            // The instance fills the provider passed by reference; on error the half-filled
            // provider is dropped.
            CyErr err = inst.GetCustomizerProvider(m_bindContext, ref provider);
            return err.IsOk ? new CyRsltOrErr<CyInstCustomizerProvider>(provider) : new CyRsltOrErr<CyInstCustomizerProvider>(err);
        }

        /// <summary>
        /// The component's API templates, each to be written under the instance's name in place of the
        /// component's (LIN.c of LIN_1 gives LIN_1.c), with the given values as its macros.
        /// </summary>
        protected virtual CyRsltOrErr<IEnumerable<CyAPICustomizer>> GetAPIList(string blockName, string instName,
            CySymbol master, CyTemplateAPIDict buildTypeDict, bool isBootComponent, CyComponentMaster blk)
        {
            var list = new List<CyAPICustomizer>();
            string definition = blk == null ? null : blk.GetFileName(CyComponentRepTypeEnum.SYMBOL);
            // The API folder is named after the component, under the symbol file's folder: a
            // symbol in lib/LIN gives lib/LIN/LIN/API.
            string apiDir = definition == null ? null : Path.Combine(Path.GetDirectoryName(definition), blk.Name, "API");
            if (apiDir == null || !Directory.Exists(apiDir))
            {
                // No symbol file or no API folder gives an empty list, which RunAPIGen treats as
                // nothing to write.
                return new CyRsltOrErr<IEnumerable<CyAPICustomizer>>(list);
            }
            string baseName = blk.DefaultInstanceName ?? blk.Name;
            // Ordinal order keeps the file order, and so the output order, the same on every file
            // system.
            foreach (string file in Directory.GetFiles(apiDir).OrderBy(f => f, StringComparer.Ordinal))
            {
                string name = Path.GetFileName(file);
                // With base name LIN and instance LIN_1, LIN.c gives LIN_1.c and cfg.h gives
                // LIN_1_cfg.h; the prefix test is plain, so LINx.h gives LIN_1x.h.
                string output = name.StartsWith(baseName, StringComparison.Ordinal)
                    ? instName + name.Substring(baseName.Length) : instName + "_" + name;
                string content;
                try
                {
                    content = File.ReadAllText(file);
                }
                catch (Exception e)
                {
                    // One unreadable template fails the whole instance, and none of its files are
                    // returned.
                    return new CyRsltOrErr<IEnumerable<CyAPICustomizer>>(new CyErr("Failed to load '{0}'. {1}", file, e.Message));
                }
                // Each file gets its own copy of the macros, so a customizer changing one file's
                // dictionary leaves the others as they were.
                list.Add(new CyAPICustomizer(name, output, content, new Dictionary<string, string>(buildTypeDict),
                    CyCustBuildTypeEnum.PROJ_SOURCE));
            }
            return new CyRsltOrErr<IEnumerable<CyAPICustomizer>>(list);
        }

        /// <summary>
        /// Hands the API files to the customizer's CustomizeAPIs (version 2 before version 1) and returns what it
        /// keeps; a customizer that throws or returns nothing is reported as the component's fault.
        /// </summary>
        protected CyRsltOrErr<IEnumerable<CyAPICustomizer>> DoAPICustomization(string blockName,
            CyInstCustomizerProvider custProvider, CyInstMgr inst, IEnumerable<CyAPICustomizer> apis)
        {
            // With neither interface available, the templates pass through unchanged.
            IEnumerable<CyAPICustomizer> result = apis;
            try
            {
                // Both lookups are inside the try, so an exception while getting the interface is
                // reported as the component's fault too.
                ICyAPICustomize_v2 v2 = custProvider.GetAPICustomize_v2();
                ICyAPICustomize_v1 v1 = custProvider.GetAPICustomize_v1();
                if (v2 != null)
                {
                    result = v2.CustomizeAPIs(new CyAPICustomizeArgs(inst, this), apis);
                }
                else if (v1 != null)
                {
                    // Version 1 takes the instance manager twice, once as the instance query and
                    // once as the terminal query.
                    result = v1.CustomizeAPIs(inst, inst, apis);
                }
            }
            catch (Exception e)
            {
                sdb.CustomizerBug(m_messageManager, blockName, "CustomizeAPIs", e.ToString());
                return new CyRsltOrErr<IEnumerable<CyAPICustomizer>>(new CyErr(e));
            }
            if (result == null)
            {
                sdb.CustomizerBug(m_messageManager, blockName, "CustomizeAPIs", "no API files returned");
                return new CyRsltOrErr<IEnumerable<CyAPICustomizer>>(new CyErr("{0}: CustomizeAPIs returned no API files.", blockName));
            }
            // Copied to a list so the sequence is read once and callers hold no lazy query.
            return new CyRsltOrErr<IEnumerable<CyAPICustomizer>>(result.ToList());
        }

        /// <summary>
        /// Carries the instance manager, as both instance and terminal query, and this generator as
        /// the fitter query to a version 2 customizer.
        /// </summary>
        private class CyAPICustomizeArgs : ICyAPICustomizeArgs_v2
        {
            public CyAPICustomizeArgs(CyInstMgr inst, ICyAPIFitterQuery_v2 fitterQuery)
            {
                InstQuery = inst;
                TermQuery = inst;
                APIFitterQuery = fitterQuery;
            }

            public ICyInstQuery_v1 InstQuery { get; private set; }
            public ICyTerminalQuery_v1 TermQuery { get; private set; }
            public ICyAPIFitterQuery_v2 APIFitterQuery { get; private set; }
        }

        /// <summary>
        /// Writes each API file in the working folder: `$INSTANCE_NAME` becomes the instance's name, `$NAME` the
        /// file's macro NAME (a name it lacks stays as it is), then each `=expr` is evaluated in the context given.
        /// </summary>
        protected CyErr ProcessTemplateFiles(string instName, IEnumerable<CyAPICustomizer> apis, ICyExprContext ctx)
        {
            // Files are written in list order; the first failure stops the loop, and files already
            // written stay registered.
            foreach (CyAPICustomizer api in apis)
            {
                Dictionary<string, string> macros = api.MacroDictionary;
                // Null content is written as an empty file.
                string text = TEMPLATE_MACRO.Replace(api.OutputContent ?? string.Empty, m =>
                {
                    string value;
                    if (m.Groups[1].Value == INSTANCE_NAME)
                    {
                        return instName;
                    }
                    // An unknown name leaves the whole match, backticks included: `$FOO` stays
                    // `$FOO` in the output.
                    return macros.TryGetValue(m.Groups[1].Value, out value) ? value : m.Value;
                });
                if (ctx != null)
                {
                    CyErr evalErr;
                    // Runs after the macro replacement, so expressions can use the names the
                    // macros put in; a new evaluator is made for each file.
                    text = CyExprEval.Create(new CyExprTypeMgr(string.Empty)).Interpolate(text, ctx, out evalErr);
                    if (evalErr.IsNotOk)
                    {
                        return evalErr;
                    }
                }
                try
                {
                    // UTF-8 without a byte order mark unless the file names its own encoding.
                    File.WriteAllText(api.OutputName, text, api.Encoding ?? new UTF8Encoding(false));
                }
                catch (Exception e)
                {
                    bse.UnableToOpenFileForWrite(m_messageManager, api.OutputName, e.Message);
                    return new CyErr(e);
                }
                // Registered only after a successful write, owned by the instance, with the build
                // type taken from the extension.
                m_buildItems[api.OutputName] = new CyBuildItem(GetBuildType(api.OutputName), instName,
                    api.ExcludeFromProjectHeader);
            }
            return CyErr.Ok;
        }

        private static CyBuildType GetBuildType(string fileName)
        {
            // Case does not matter: A.C gives SOURCE_C; a name without extension gives an empty
            // string and so NONE.
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".c":
                    return CyBuildType.SOURCE_C;
                case ".h":
                    return CyBuildType.HEADER;
                default:
                    return CyBuildType.NONE;
            }
        }

        /// <summary>
        /// Writes one fitter header: its guard, the device's headers, each code-generation value as a define and
        /// the constants of the design-wide blocks.
        /// </summary>
        protected CyErr GenerateFitterHeader(string fileName, CyIncludeFileType type)
        {
            try
            {
                // ASCII encoding turns any non-ASCII character in a value into '?'.
                using (var dst = new StreamWriter(fileName, false, Encoding.ASCII))
                {
                    string ident = GenIdentNameFromPath(fileName);
                    GenerateHeaderGuardStart(dst, ident, type);
                    dst.WriteLine();
                    GenerateHeaderDeviceInclude(m_options == null ? null : m_options.SelectedDevice, dst, type);
                    if (m_fitDict != null)
                    {
                        // One define per code-generation value, in the dictionary's enumeration
                        // order.
                        foreach (KeyValuePair<string, string> entry in m_fitDict)
                        {
                            GenerateHeaderDefine(dst, entry.Key, entry.Value, type);
                        }
                    }
                    // Subclass constants go after the fitter's defines and inside the guard.
                    GenerateAllBlockConstants(dst, type);
                    dst.WriteLine();
                    GenerateHeaderIncludeGuardEnd(dst, ident, type);
                }
            }
            catch (Exception e)
            {
                bse.UnableToOpenFileForWrite(m_messageManager, fileName, e.Message);
                return new CyErr(e);
            }
            // A C header is a build header; the same file as an assembler include is registered
            // with type NONE.
            m_buildItems[fileName] = new CyBuildItem(type == CyIncludeFileType.C ? CyBuildType.HEADER : CyBuildType.NONE,
                string.Empty, false);
            return CyErr.Ok;
        }

        /// <summary>The device's own headers; a C header includes cydevice_trm.h.</summary>
        protected virtual void GenerateHeaderDeviceInclude(ICyDcDevice device, TextWriter dst, CyIncludeFileType type)
        {
            // Assembler includes get no device header from the base.
            if (type == CyIncludeFileType.C)
            {
                GenerateHeaderInclude(dst, type, "cydevice_trm.h");
            }
        }

        /// <summary>The constants the design-wide blocks add; the base adds none.</summary>
        protected virtual void GenerateAllBlockConstants(TextWriter dst, CyIncludeFileType type,
            ICollection<CySystemComponents.Set> whiteList = null, ICollection<CySystemComponents.Set> blackList = null)
        {
        }

        /// <summary>The values the design-wide components' templates are written with; the base adds none.</summary>
        protected virtual Dictionary<string, string> GenerateDWCompTemplateApiDict(ICyDcDevice device,
            LanlaToProjectPSoCExe proj, CySystemModel sysModel)
        {
            // A new, empty dictionary on each call, so callers may add to it.
            return new Dictionary<string, string>();
        }

        /// <summary>Registers a file of the peripheral driver library the design uses with the build.</summary>
        protected virtual CyErr AddPdlFile(Tuple<string, CyBuildType, bool> file)
        {
            // Needs m_options; the key is the file's name under PdlPath, registered under the
            // owner name PDL.
            m_buildItems[Path.Combine(m_options.PdlPath, file.Item1)] = new CyBuildItem(file.Item2, "PDL", file.Item3);
            return CyErr.Ok;
        }

        /// <summary>A C identifier from a file's name: cyfitter_cfg.h gives CYFITTER_CFG_H.</summary>
        public static string GenIdentNameFromPath(string path)
        {
            // Every character but A to Z, digits and underscore becomes an underscore: cy-fit
            // 2.inc gives CY_FIT_2_INC.
            string ident = Regex.Replace(Path.GetFileName(path).ToUpperInvariant(), "[^A-Z0-9_]", "_");
            // A leading digit would not be a valid identifier, so 1x.h gives _1X_H; an empty name
            // stays empty.
            return ident.Length > 0 && char.IsDigit(ident[0]) ? "_" + ident : ident;
        }

        public static void GenerateHeaderGuardStart(TextWriter dst, string ident, CyIncludeFileType type)
        {
            // Keil assembler and both C types fall to the C preprocessor form here.
            switch (type)
            {
                case CyIncludeFileType.ASMGNU:
                    dst.WriteLine(".ifndef {0}", ident);
                    dst.WriteLine(".set {0}, 1", ident);
                    break;
                case CyIncludeFileType.ASMRV:
                    dst.WriteLine("    IF :LNOT::DEF:{0}", ident);
                    dst.WriteLine("{0} EQU 1", ident);
                    break;
                default:
                    dst.WriteLine("#if !defined({0})", ident);
                    dst.WriteLine("#define {0}", ident);
                    break;
            }
        }

        public static void GenerateHeaderIncludeGuardEnd(TextWriter dst, string ident, CyIncludeFileType type)
        {
            // Must be called with the same type as the guard start; the RealView form also adds
            // END, closing the assembler source.
            switch (type)
            {
                case CyIncludeFileType.ASMGNU:
                    dst.WriteLine(".endif");
                    break;
                case CyIncludeFileType.ASMRV:
                    dst.WriteLine("    ENDIF");
                    dst.WriteLine("    END");
                    break;
                default:
                    dst.WriteLine("#endif /* {0} */", ident);
                    break;
            }
        }

        /// <summary>The line that includes a file, as each assembler or the C compiler writes it.</summary>
        public static void GenerateHeaderInclude(TextWriter dst, CyIncludeFileType type, string file)
        {
            switch (type)
            {
                case CyIncludeFileType.ASMKEIL:
                    dst.WriteLine("$INCLUDE({0})", file);
                    break;
                case CyIncludeFileType.ASMGNU:
                    dst.WriteLine(".include \"{0}\"", file);
                    break;
                case CyIncludeFileType.ASMRV:
                    dst.WriteLine("    GET {0}", file);
                    break;
                case CyIncludeFileType.System:
                    dst.WriteLine("#include <{0}>", file);
                    break;
                default:
                    dst.WriteLine("#include \"{0}\"", file);
                    break;
            }
        }

        /// <summary>
        /// Keil and RealView share the EQU form; GNU uses .set, like the guard.
        /// </summary>
        public static void GenerateHeaderDefine(TextWriter dst, string name, string value, CyIncludeFileType type)
        {
            switch (type)
            {
                case CyIncludeFileType.ASMKEIL:
                    dst.WriteLine("{0} EQU {1}", name, value);
                    break;
                case CyIncludeFileType.ASMGNU:
                    dst.WriteLine(".set {0}, {1}", name, value);
                    break;
                case CyIncludeFileType.ASMRV:
                    dst.WriteLine("{0} EQU {1}", name, value);
                    break;
                default:
                    dst.WriteLine("#define {0} {1}", name, value);
                    break;
            }
        }

        /// <summary>The define that is true while a file compiles for the processor (CY_CPU_CORTEX_M0P, ...).</summary>
        public static string GetProcessorDefine(CyDcProcessor processor)
        {
            switch (processor.Type)
            {
                case CyDcProcessorType.CM0_PLUS:
                    return "CY_CPU_CORTEX_M0P";
                case CyDcProcessorType.CKT_CORTEX_M4:
                    return "CY_CPU_CORTEX_M4";
                case CyDcProcessorType.ARM_CM0:
                    return "CY_CPU_CORTEX_M0";
                case CyDcProcessorType.ARM_CM3:
                    return "CY_CPU_CORTEX_M3";
                case CyDcProcessorType.ARM_CM7:
                    return "CY_CPU_CORTEX_M7";
                default:
                    // Any other processor type gives CY_CPU_ followed by its enum name.
                    return "CY_CPU_" + processor.Type;
            }
        }
    }
}
