// Written from its callers (022's CyPkDB.ReadControlFile and the mapper's check of the attributes it
// could not apply): the design's constraint (control) file. Each statement has the form the placer
// writes back (CyP3Placer.PlacementResultsAsControlFile):
//     attribute <name> of <target> : <class> is "<value>";
// "--" starts a comment. The attribute table (attrtab.dat in the device data folder, one attribute
// name a line) names the attributes the fitter applies; an attribute it does not name is kept as not
// applied.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitLib.Tools
{
    /// <summary>The messages of a constraint file's reading, written to the standard error stream.</summary>
    public class CyControlFileLogStd
    {
        public void Error(string file, int line, string message)
        {
            Console.Error.WriteLine("{0}({1}): error: {2}", file, line, message);
        }

        public void Warning(string file, int line, string message)
        {
            Console.Error.WriteLine("{0}({1}): warning: {2}", file, line, message);
        }
    }

    /// <summary>A design's constraint file, read against the table of the attributes the fitter applies.</summary>
    public class CyControlFile
    {
        /// <summary>The Windows error id of a file that is not there (the callers take it as no constraints).</summary>
        public const int ERROR_FILE_NOT_FOUND = 2;

        private static readonly Regex s_statement = new Regex(
            "^attribute\\s+(\\w+)\\s+of\\s+(\\S+)\\s*:\\s*(\\w+)\\s+is\\s+\"([^\"]*)\"$", RegexOptions.IgnoreCase);

        private readonly CyControlFileLogStd m_log;
        private readonly string m_attributeTableFile;
        private readonly StringComparer m_nameComparer;
        private readonly List<string> m_notApplied = new List<string>();

        /// <param name="ignoreCase">Attribute names are matched against the table without case, as the
        /// constraint language's names are.</param>
        public CyControlFile(CyControlFileLogStd log, string attributeTableFile, bool ignoreCase)
        {
            m_log = log;
            m_attributeTableFile = attributeTableFile;
            m_nameComparer = ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
        }

        /// <summary>Whether a statement that does not parse makes Read fail (else it is logged and skipped).</summary>
        public bool ParseErrorsFatal { get; set; }

        /// <summary>The statements whose attribute the table does not name.</summary>
        public IList<string> AttributeNotApplied { get { return m_notApplied; } }

        /// <summary>Reads the file's statements; a file that is not there gives ERROR_FILE_NOT_FOUND.</summary>
        public CyErr Read(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return new CyErr(ERROR_FILE_NOT_FOUND, "The control file '{0}' does not exist.", fileName);
            }
            HashSet<string> applied = null;
            if (!string.IsNullOrEmpty(m_attributeTableFile) && File.Exists(m_attributeTableFile))
            {
                applied = new HashSet<string>(m_nameComparer);
                foreach (string line in File.ReadAllLines(m_attributeTableFile))
                {
                    string name = StripComment(line).Trim();
                    if (name.Length > 0)
                        applied.Add(name);
                }
            }

            // Statements end with ';' and may span lines.
            string[] lines = File.ReadAllLines(fileName);
            string pending = string.Empty;
            int startLine = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                string text = StripComment(lines[i]).Trim();
                if (text.Length == 0)
                    continue;
                if (pending.Length == 0)
                    startLine = i + 1;
                pending = pending.Length == 0 ? text : pending + " " + text;
                int end;
                while ((end = pending.IndexOf(';')) >= 0)
                {
                    string statement = pending.Substring(0, end).Trim();
                    pending = pending.Substring(end + 1).Trim();
                    CyErr err = AddStatement(fileName, startLine, statement, applied);
                    if (err.IsNotOk)
                        return err;
                    startLine = i + 1;
                }
            }
            if (pending.Length > 0)
            {
                return ParseError(fileName, startLine, "The statement '" + pending + "' has no closing ';'.");
            }
            return CyErr.Ok;
        }

        private CyErr AddStatement(string fileName, int line, string statement, HashSet<string> applied)
        {
            Match m = s_statement.Match(statement);
            if (!m.Success)
            {
                return ParseError(fileName, line, "'" + statement + "' is no attribute statement (attribute <name> of <target> : <class> is \"<value>\").");
            }
            if (applied != null && !applied.Contains(m.Groups[1].Value))
            {
                m_notApplied.Add(statement + ";");
            }
            return CyErr.Ok;
        }

        private CyErr ParseError(string fileName, int line, string message)
        {
            if (ParseErrorsFatal)
            {
                m_log.Error(fileName, line, message);
                return new CyErr("{0}({1}): {2}", fileName, line, message);
            }
            m_log.Warning(fileName, line, message);
            return CyErr.Ok;
        }

        private static string StripComment(string line)
        {
            int idx = line.IndexOf("--", StringComparison.Ordinal);
            return idx < 0 ? line : line.Substring(0, idx);
        }
    }
}
