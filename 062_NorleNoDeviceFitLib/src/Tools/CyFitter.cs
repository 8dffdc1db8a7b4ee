// Written from its callers (absent from the first commit): the base of the fitters, whose messages go
// to the message manager of the application that runs them.
using System;
using NorleNo.Common.Base;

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

        /// <summary>Writes how long a phase took to the report, as "label phase: Elapsed time ==> 1s.500ms".</summary>
        public static void PrintTime(CyReportFile rptFile, TimeSpan time, string label)
        {
            long ms = (long)time.TotalMilliseconds;
            rptFile.ReportFileStream.WriteLine("{2} phase: Elapsed time ==> {0}s.{1:d3}ms", ms / 1000, ms % 1000, label);
        }
    }
}
