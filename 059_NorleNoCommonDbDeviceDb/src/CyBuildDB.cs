// Written from its caller (022's CyP3Fit.PopulateRtlView): builds the RTL design from the synthesized netlist
// (the .vh2 file synthesis writes). The netlist is structural: a module of wires, and an instance of a block a
// statement, "<block> <instance> (.<port>(<wire>), .<bus>({<wire>, ...}), .<port>());" (a bus high bit first, an
// empty binding left open). A name that is no plain identifier is escaped: a backslash, ended by a space.
// Lines starting with "--" and "//" comments are skipped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Common.Db.DeviceDb.Parse
{
    public class CyBuildDB
    {
        private static readonly Regex s_binding = new Regex(@"\.(\\\S+\s|[A-Za-z_][\w$]*)\s*\(([^()]*)\)");

        private readonly DralaLixRtl m_design;

        public CyBuildDB(DralaLixRtl design)
        {
            m_design = design;
        }

        /// <summary>
        /// Adds the netlist's instances to the design as components of the block definitions of their names, their
        /// ports on the netlist's signals (a signal takes the kind of the first port it is put on). An unknown block,
        /// a port the block does not have, more wires than a bus has bits or a statement that is not one of the
        /// netlist's gives the error, naming the file and the statement.
        /// </summary>
        public CyErr Build(string fileName, TextReader src)
        {
            var text = new StringBuilder();
            string line;
            while ((line = src.ReadLine()) != null)
            {
                if (line.TrimStart().StartsWith("--", StringComparison.Ordinal))
                    continue;
                int comment = line.IndexOf("//", StringComparison.Ordinal);
                text.AppendLine(comment < 0 ? line : line.Substring(0, comment));
            }

            var wires = new List<string>();
            foreach (string raw in text.ToString().Split(';'))
            {
                string statement = raw.Trim();
                if (statement.StartsWith("endmodule", StringComparison.Ordinal))
                    statement = statement.Substring("endmodule".Length).Trim();
                if (statement.Length == 0 || statement.StartsWith("module ", StringComparison.Ordinal))
                    continue;
                if (statement.StartsWith("wire ", StringComparison.Ordinal))
                {
                    wires.Add(ReadName(statement.Substring(5).Trim(), out _));
                    continue;
                }
                CyErr err = AddInstance(fileName, statement);
                if (err.IsNotOk)
                {
                    // Shown as it is found: the fitter's parsing phase stops on the errors shown.
                    ddb.NetlistError(CyApp.CurrentMsgMgr, err.Message);
                    return err;
                }
            }
            // A wire no port is on stays in the design as a digital signal.
            foreach (string wire in wires)
            {
                if (m_design.SigMgr.Find(m_design.NameMgr.FindName(wire)) == null)
                    m_design.SigMgr.Create(m_design.NameMgr.FindName(wire), CySignalType.DIGITAL);
            }
            return CyErr.Ok;
        }

        private CyErr AddInstance(string fileName, string statement)
        {
            string block = ReadName(statement, out string rest);
            string instance = ReadName(rest, out rest);
            if (block.Length == 0 || instance.Length == 0 || !rest.StartsWith("(", StringComparison.Ordinal) || !rest.EndsWith(")", StringComparison.Ordinal))
                return new CyErr("{0}: '{1}' is no statement of the netlist.", fileName, statement);

            CyCompDef def = m_design.CompDefMgr.Locate(block);
            if (def == null)
                return new CyErr("{0}: the instance {1} is of the block {2}, which the device does not have.", fileName, instance, block);

            var comp = new CyComp(m_design, def, m_design.NameMgr.FindName(instance));
            foreach (Match binding in s_binding.Matches(rest.Substring(1, rest.Length - 2)))
            {
                string port = ReadName(binding.Groups[1].Value, out _);
                CyPortDef portDef = def.GetPortDef(port);
                if (portDef == null)
                    return new CyErr("{0}: the block {1} of {2} has no port {3}.", fileName, block, instance, port);

                string bound = binding.Groups[2].Value.Trim();
                List<string> bits = bound.StartsWith("{", StringComparison.Ordinal)
                    ? bound.Trim('{', '}').Split(',').Select(b => ReadName(b.Trim(), out _)).ToList()
                    : new List<string> { ReadName(bound, out _) };
                for (int i = 0; i < bits.Count; i++)
                {
                    if (bits[i].Length == 0)
                        continue;
                    CyName name = m_design.NameMgr.FindName(bits[i]);
                    CySignal sig = m_design.SigMgr.Find(name) ?? m_design.SigMgr.Create(name, portDef.SignalType);
                    try
                    {
                        comp.SetSignal(sig, portDef, bits.Count - 1 - i);
                    }
                    catch (Exception e) when (e is ArgumentException || e is InvalidOperationException)
                    {
                        return new CyErr("{0}: {1}.{2}: {3}", fileName, instance, port, e.Message);
                    }
                }
            }
            return CyErr.Ok;
        }

        /// <summary>The name the text starts with (an escaped one without its backslash), and the text after it.</summary>
        private static string ReadName(string text, out string rest)
        {
            text = text.TrimStart();
            int end;
            string name;
            if (text.StartsWith("\\", StringComparison.Ordinal))
            {
                end = text.IndexOfAny(new[] { ' ', '\t', '\r', '\n' });
                if (end < 0)
                    end = text.Length;
                name = text.Substring(1, end - 1);
            }
            else
            {
                end = 0;
                while (end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_' || text[end] == '$'))
                    end++;
                name = text.Substring(0, end);
            }
            rest = text.Substring(end).Trim();
            return name;
        }
    }
}
