// Written from its callers (absent from the first commit): the base of the fitters, whose messages go
// to the message manager of the application that runs them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitLib.Models;

namespace NorleNo.Device.FitLib.Tools
{
    public abstract class CyFitter
    {
        /// <summary>The fitter's message manager: the running application's.</summary>
        public static CyStsMsgMgr DsFitMsgMgr
        {
            get { return CyApp.CurrentMsgMgr; }
        }

        /// <summary>
        /// Writes a constant byte array kept in its own linker section: the section macro is defined
        /// for the GNU and ARM compilers as the section attribute; the array holds size bytes, the
        /// data padded with zeros.
        /// </summary>
        public static void GenerateCArray(System.IO.TextWriter dst, string arrayName, string sectionMacro, string sectionName, byte[] data, int size)
        {
            dst.WriteLine("#if defined(__GNUC__) || defined(__ARMCC_VERSION)");
            dst.WriteLine("#define {0} __attribute__ ((__section__(\"{1}\"), used))", sectionMacro, sectionName);
            dst.WriteLine("#else");
            dst.WriteLine("#define {0}", sectionMacro);
            dst.WriteLine("#endif");
            dst.Write("{0}\nconst uint8 {1}[{2}u] = {{", sectionMacro, arrayName, size);
            for (int i = 0; i < size; i++)
                dst.Write("{0}{1}0x{2:X2}u", i == 0 ? "" : ",", i % 8 == 0 ? "\n    " : " ", i < data.Length ? data[i] : 0);
            dst.WriteLine("};");
            dst.WriteLine();
        }

        /// <summary>
        /// Writes the resource usage table of the report: a row for each resource (its rows under it indented),
        /// with what is used, free and available and the share used; a limit not known gives no free or share.
        /// </summary>
        public static void PrintTallies(System.IO.TextWriter dst, CyPrintStyle style, System.Collections.Generic.IEnumerable<Models.CyUsedResourceData> datas)
        {
            style.PrintIndent(dst);
            dst.WriteLine("{0,-40} : {1,6} : {2,6} : {3,6} : {4,8}", "Resource Type", "Used", "Free", "Max", "% Used");
            style.PrintIndent(dst);
            dst.WriteLine(new string('=', 76));
            PrintTallyRows(dst, style, datas, 0);
        }

        private static void PrintTallyRows(System.IO.TextWriter dst, CyPrintStyle style, System.Collections.Generic.IEnumerable<Models.CyUsedResourceData> datas, int depth)
        {
            foreach (Models.CyUsedResourceData d in datas)
            {
                style.PrintIndent(dst);
                string name = new string(' ', 2 * depth) + d.DisplayName;
                if (d.Max >= 0)
                    dst.WriteLine("{0,-40} : {1,6} : {2,6} : {3,6} : {4,8}", name, d.Used, d.Max - d.Used, d.Max,
                        d.Max == 0 ? "-" : string.Format("{0:0.00} %", 100.0 * d.Used / d.Max));
                else
                    dst.WriteLine("{0,-40} : {1,6} : {2,6} : {3,6} : {4,8}", name, d.Used, "-", "-", "-");
                PrintTallyRows(dst, style, d.SubData, depth + 1);
            }
        }

        /// <summary>What the HDL generator elaborates: the options' project and device, and the files it writes.</summary>
        protected static CyHdlOptions CreateHdlOptions(CyFitterOptions options)
        {
            return new CyHdlOptions(options.TopProject, options.SelectedDevice, options.WorkingDir, options.VerilogFile, options.ControlFile);
        }

        /// <summary>The make rule of the dependency phase, written in the working folder.</summary>
        public const string DEPS_FILE = "cyfitterdeps.mak";

        /// <summary>
        /// The dependency phase: writes cyfitterdeps.mak in the working folder, a make rule whose targets are what the
        /// fitter made (the fit file, the generated files, the files standing in for library files) and whose
        /// prerequisites are the files the elaboration read, so that a change of one of them builds the design again.
        /// </summary>
        protected static CyErr InvokeDepGen(CyFitterOptions options, IEnumerable<string> elabDeps,
            CyPathDictionary<CyBuildItem> buildItems, CyReferencePathDict referenceItems)
        {
            var targets = new List<string> { options.FitterDataFile };
            if (buildItems != null)
            {
                targets.AddRange(buildItems.GetCanonicalKeyEnumerator());
            }
            if (referenceItems != null)
            {
                targets.AddRange(referenceItems.Values);
            }
            string path = Path.Combine(options.WorkingDir, DEPS_FILE);
            try
            {
                using (var deps = new StreamWriter(path, false))
                {
                    deps.Write(string.Join(" ", targets.Distinct().Select(MakeEscape)));
                    deps.Write(" :");
                    foreach (string dep in (elabDeps ?? new string[0]).Distinct())
                    {
                        deps.Write(" \\\n\t{0}", MakeEscape(dep));
                    }
                    deps.WriteLine();
                }
            }
            catch (Exception e)
            {
                bse.UnableToOpenFileForWrite(DsFitMsgMgr, path, e.Message);
                return new CyErr(e);
            }
            return CyErr.Ok;
        }

        private static string MakeEscape(string path)
        {
            return path.Replace("\\", "/").Replace(" ", "\\ ");
        }

        /// <summary>
        /// Writes the hex file's metadata section (cy_metadata, 12 bytes: version 1, the device's silicon id and
        /// revision, whether the design leaves debugging on, and a checksum the programmer's tools fill in).
        /// </summary>
        public static CyErr WriteMetaDataSection(ICyDcDevice device, TextWriter dst, ICyResourceModelMgr dwrMgr)
        {
            if (device == null)
            {
                return new CyErr("No device is selected.");
            }
            byte debug = 1;
            CySystemModel system = dwrMgr != null ? dwrMgr.GetResourceModel<CySystemModel>(CyResourceType.System) : null;
            var dps = system != null ? system.GetSystemData(CySystemModel.DebugSelectInfo) as CySystemDataInfoEnum : null;
            CySystemModel.CyDebugDPS value;
            if (dps != null && Enum.TryParse(dps.pvt_GetKeyFromValue(dps.Value), true, out value) && value == CySystemModel.CyDebugDPS.DPS_DISABLED)
            {
                debug = 0;
            }
            var meta = new CyPsocHexFile.CyPSoCHexMetaData(1, device.GetSiliconID(), (byte)Math.Max(0, device.GetSiliconRevMapping()), debug, 0);
            GenerateCArray(dst, "cy_metadata", "CY_META_SECTION", ".cymeta", meta.Data, CyPsocHexFile.CyPSoCHexMetaData.META_SIZE);
            return CyErr.Ok;
        }

        /// <summary>Writes how long a phase took to the report, as "label phase: Elapsed time ==> 1s.500ms".</summary>
        public static void PrintTime(CyReportFile rptFile, TimeSpan time, string label)
        {
            long ms = (long)time.TotalMilliseconds;
            rptFile.ReportFileStream.WriteLine("{2} phase: Elapsed time ==> {0}s.{1:d3}ms", ms / 1000, ms % 1000, label);
        }
    }
}
