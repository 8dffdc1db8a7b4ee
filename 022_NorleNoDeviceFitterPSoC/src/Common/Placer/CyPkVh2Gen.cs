// Written from its callers (absent from the first commit): the writer of the VH2 netlist the fitter hands
// the external placer, router and timing tool: a structural VHDL text (entity, architecture, components,
// signals, instances with generic and port maps), names that are no basic VHDL identifier written as
// extended identifiers (\name\), and the literal forms of the values it maps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    /// <summary>A port of an entity or component: its name, direction and type.</summary>
    internal class CyPkVh2Port
    {
        public CyPkVh2Port(string name, CyDirection direction, string type)
        {
            Name = name;
            Direction = direction;
            Type = type;
        }

        public string Name { get; private set; }
        public CyDirection Direction { get; private set; }
        public string Type { get; private set; }
    }

    internal class CyPkVh2Gen : ICyPkVh2Gen
    {
        /// <summary>The type of a single-bit signal or port.</summary>
        public const string c_std_ulogic = "std_ulogic";

        private const string INDENT = "    ";
        private static readonly Regex BASIC = new Regex("^[A-Za-z](_?[A-Za-z0-9])*$");
        private static readonly HashSet<string> RESERVED = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "abs", "access", "after", "alias", "all", "and", "architecture", "array", "assert", "attribute", "begin",
            "block", "body", "buffer", "bus", "case", "component", "configuration", "constant", "disconnect", "downto",
            "else", "elsif", "end", "entity", "exit", "file", "for", "function", "generate", "generic", "group",
            "guarded", "if", "impure", "in", "inertial", "inout", "is", "label", "library", "linkage", "literal", "loop",
            "map", "mod", "nand", "new", "next", "nor", "not", "null", "of", "on", "open", "or", "others", "out",
            "package", "port", "postponed", "procedure", "process", "pure", "range", "record", "register", "reject",
            "rem", "report", "return", "rol", "ror", "select", "severity", "signal", "shared", "sla", "sll", "sra",
            "srl", "subtype", "then", "to", "transport", "type", "unaffected", "units", "until", "use", "variable",
            "wait", "when", "while", "with", "xnor", "xor",
        };

        private readonly TextWriter m_writer;
        private int m_level;

        public CyPkVh2Gen(TextWriter writer) { m_writer = writer; }

        #region Literals and identifiers

        /// <summary>The name as it is when it is a basic identifier, else as an extended one (a backslash in it doubled).</summary>
        public static string EscapeIdentifier(string name)
        {
            if (BASIC.IsMatch(name) && !RESERVED.Contains(name))
                return name;
            return "\\" + name.Replace("\\", "\\\\") + "\\";
        }

        /// <summary>The name an extended identifier stands for; any other name as it is.</summary>
        public static string TryUnescape(string name)
        {
            if (name != null && name.Length >= 2 && name[0] == '\\' && name[name.Length - 1] == '\\')
                return name.Substring(1, name.Length - 2).Replace("\\\\", "\\");
            return name;
        }

        /// <summary>The identifier of the name with the suffix added.</summary>
        public static string AppendIdentifier(string name, string suffix)
        {
            return EscapeIdentifier(TryUnescape(name) + suffix);
        }

        public static string FormatString(string value) { return "\"" + value.Replace("\"", "\"\"") + "\""; }

        public static string FormatInt(long value) { return value.ToString(CultureInfo.InvariantCulture); }

        /// <summary>A real always has its point: 3 is "3.0".</summary>
        public static string FormatReal(double value)
        {
            string text = value.ToString("R", CultureInfo.InvariantCulture);
            return text.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? text + ".0" : text;
        }

        public static string FormatBit(bool value) { return value ? "'1'" : "'0'"; }

        /// <summary>The low bits of the value, the highest first, as a bit string: ("0101").</summary>
        public static string FormatBitString(ulong value, int width)
        {
            StringBuilder sb = new StringBuilder("\"");
            for (int i = width - 1; i >= 0; i--)
                sb.Append(((value >> i) & 1) != 0 ? '1' : '0');
            return sb.Append('"').ToString();
        }

        /// <summary>A value of a parameter: a boolean, an integer, a real or (anything else) a string.</summary>
        public static string FormatLit(object value)
        {
            if (value is bool)
                return (bool)value ? "true" : "false";
            if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
                return FormatInt(Convert.ToInt64(value));
            if (value is float || value is double || value is decimal)
                return FormatReal(Convert.ToDouble(value));
            return FormatString(value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        #endregion

        #region ICyPkVh2Gen

        public void WriteComment(string comment, params object[] args)
        {
            Line("-- " + (args.Length == 0 ? comment : string.Format(comment, args)));
        }

        public void WriteUse(string package) { Line("USE " + package + ";"); }

        public void BeginEntity(string name, IEnumerable<CyPkVh2Port> ports)
        {
            Line("ENTITY " + name + " IS");
            m_level++;
            WritePorts(ports);
        }

        public void EndEntity(string name) { End(name); }

        public void BeginArchitecture(string name, string entity)
        {
            Line("ARCHITECTURE " + name + " OF " + entity + " IS");
            m_level++;
        }

        public void Begin()
        {
            m_level--;
            Line("BEGIN");
            m_level++;
        }

        public void EndArchitecture(string name) { End(name); }

        public void BeginComponent(string name, IEnumerable<CyPkVh2Port> ports)
        {
            Line("COMPONENT " + name);
            m_level++;
            WritePorts(ports);
        }

        public void EndComponent() { End("COMPONENT"); }

        public void WriteAttribute(string target, string type, string name, string value)
        {
            Line(string.Format("ATTRIBUTE {0} OF {1} : {2} IS {3};", name, target, type, value));
        }

        public void WriteSignal(string name, string type) { Line("SIGNAL " + name + " : " + type + ";"); }

        public void WriteInstance(string label, string component, IEnumerable<KeyValuePair<string, string>> generics,
            IEnumerable<KeyValuePair<string, string>> ports)
        {
            Line(label + ": " + component);
            m_level++;
            string map = Map(generics);
            if (map.Length > 0)
                Line("GENERIC MAP (" + map + ")");
            Line("PORT MAP (" + Map(ports) + ");");
            m_level--;
        }

        #endregion

        private void End(string name)
        {
            m_level--;
            Line("END " + name + ";");
        }

        private void WritePorts(IEnumerable<CyPkVh2Port> ports)
        {
            List<CyPkVh2Port> list = ports == null ? new List<CyPkVh2Port>() : ports.ToList();
            if (list.Count == 0)
                return;
            Line("PORT (");
            for (int i = 0; i < list.Count; i++)
            {
                CyPkVh2Port p = list[i];
                string dir = p.Direction == CyDirection.INPUT ? "IN" : p.Direction == CyDirection.OUTPUT ? "OUT" : "INOUT";
                Line(INDENT + p.Name + " : " + dir + " " + p.Type + (i + 1 < list.Count ? ";" : ");"));
            }
        }

        private static string Map(IEnumerable<KeyValuePair<string, string>> pairs)
        {
            return pairs == null ? string.Empty : string.Join(", ", pairs.Select(p => p.Key + " => " + p.Value));
        }

        private void Line(string text)
        {
            for (int i = 0; i < m_level; i++)
                m_writer.Write(INDENT);
            m_writer.WriteLine(text);
        }
    }
}
