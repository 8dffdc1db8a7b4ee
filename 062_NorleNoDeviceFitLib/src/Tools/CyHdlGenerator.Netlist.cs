// Written from its callers (022's fitter front end SellaNia and its API generation): the HDL generation phase's
// netlist. It walks the elaborated instances of a design, and writes the design as a Verilog netlist of its leaf
// instances for synthesis (the elaboration and its dependencies: CyHdlGenerator.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources.Directives;

namespace NorleNo.Device.FitLib.Tools
{
    public static partial class CyHdlGenerator
    {
        /// <summary>The elaborated instances under the schematic, level by level (an instance before those of its schematic).</summary>
        public static IEnumerable<CyInst> InstEnumerator(CySchematic root, CyInstBindContext bindContext)
        {
            var schematics = new Queue<CySchematic>();
            if (root != null)
            {
                schematics.Enqueue(root);
            }
            while (schematics.Count > 0)
            {
                foreach (CyInst inst in schematics.Dequeue().Insts)
                {
                    yield return inst;
                    if (inst.ChildSchematic != null)
                    {
                        schematics.Enqueue(inst.ChildSchematic);
                    }
                }
            }
        }

        /// <summary>Writes the design's Verilog netlist to the options' Verilog file; the error when it cannot be written.</summary>
        public static CyErr InvokeHDLGen(CyHdlOptions options, CyFullDesign design, CyReportFile rptFile, CyStsMsgNoticeSet noticeSet)
        {
            try
            {
                using (var writer = new StreamWriter(options.VerilogFile, false))
                {
                    CyErr err = GenerateVerilogFromSchematic(design, options, noticeSet, writer);
                    if (rptFile != null && err.IsOk)
                    {
                        rptFile.ReportFileStream.WriteLine("HDL generation wrote {0} ({1} instances, {2} nets).", options.VerilogFile,
                            design.FlatDesign.Insts.Count(), design.FlatDesign.Signals.Count());
                    }
                    return err;
                }
            }
            catch (Exception e)
            {
                bse.UnableToOpenFileForWrite(CyFitter.DsFitMsgMgr, options.VerilogFile, e.Message);
                return new CyErr(e);
            }
        }

        /// <summary>
        /// The design as one Verilog module named after the project: a wire for each net of the flat design, and an
        /// instance of each leaf (its component's name, its hierarchical name) with each terminal bound to its nets
        /// (a bus as a concatenation, high bit first; a bit on no net left open). A leaf terminal joined to nothing else
        /// is a warning of the notice set, when one is given.
        /// </summary>
        public static CyErr GenerateVerilogFromSchematic(CyFullDesign design, CyHdlOptions options, CyStsMsgNoticeSet noticeSet, TextWriter writer)
        {
            CyFlatDesign flat = design.FlatDesign;
            string module = VerilogName(Path.GetFileNameWithoutExtension(options.TopProject.CanonicalName));
            writer.WriteLine("// Generated from the design of {0}: do not edit.", options.TopProject.CanonicalName);
            writer.WriteLine("module {0} ();", module);
            foreach (CyFlatSignal signal in flat.Signals)
            {
                writer.WriteLine("    wire {0};", VerilogName(signal.Name));
            }
            foreach (CyFlatInst inst in flat.Insts)
            {
                var ports = new List<string>();
                foreach (CyFlatTerminal term in inst.Terminals)
                {
                    var bits = new List<string>();
                    for (int i = term.Width - 1; i >= 0; i--)
                    {
                        CyFlatSignal signal = term.GetSignal(i);
                        if ((signal == null || signal.TerminalCount < 2) && noticeSet != null)
                        {
                            string text = string.Format("{0}: the terminal {1} is not connected.", inst.Name, term.Name);
                            CyFitter.DsFitMsgMgr.ShowNotice(noticeSet, options.TopProject.ProjectID, "hdlgen", "unconnected", text, text,
                                new[] { inst.ElabInst.CreateDocLoc() }, design, CyStsMsgLevel.LEVEL_0, CyStsMsgType.WARNING);
                        }
                        bits.Add(signal == null ? string.Empty : VerilogName(signal.Name));
                    }
                    ports.Add(string.Format(".{0}({1})", VerilogName(term.Name),
                        bits.Count == 1 ? bits[0] : bits.Any(b => b.Length == 0) ? string.Empty : "{" + string.Join(", ", bits) + "}"));
                }
                writer.WriteLine("    {0} {1} ({2});", VerilogName(inst.ElabInst.ComponentName), VerilogName(inst.Name), string.Join(", ", ports));
            }
            writer.WriteLine("endmodule");
            return CyErr.Ok;
        }

        /// <summary>
        /// The design's control file: the attribute lines of the project's design-wide resource models that give
        /// some (the lower Priority first), a statement a line in the form CyControlFile reads.
        /// </summary>
        public static CyErr GenerateControlFileFromSchematic(CyFullDesign design, CyHdlOptions options, TextWriter writer)
        {
            writer.WriteLine("-- Generated from the design-wide resources of {0}: do not edit.", options.TopProject.CanonicalName);
            var db = new CyElabInfoDB(design);
            foreach (ICyControlFileGenerator generator in options.TopProject.DWRMgr.AllModels.OfType<ICyControlFileGenerator>().OrderBy(g => g.Priority))
            {
                foreach (CyControlFileAttributeLine line in generator.GenerateCtlFileEntries(db))
                {
                    writer.WriteLine("attribute {0} of {1} : {2} is \"{3}\";", line.AttributeName, line.Target, line.ClassName, line.StringValue);
                }
            }
            return CyErr.Ok;
        }

        /// <summary>The name as a Verilog identifier: kept when it is one, else escaped (a backslash, ended by a space).</summary>
        private static string VerilogName(string name)
        {
            bool plain = !string.IsNullOrEmpty(name) && (char.IsLetter(name[0]) || name[0] == '_') &&
                name.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '$');
            return plain ? name : "\\" + name + " ";
        }
    }
}
