// Written from its callers (absent from the first commit): marks the sections of a fitter report, so
// a reader of the report can list and fold them. A section is a line "<bookmark ...>" before it and a
// line "</bookmark>" after it; sections nest.
using System.IO;
using System.Security;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitLib.Tools
{
    public class CyBookmarkWriter
    {
        /// <summary>The picture a reader shows beside a section.</summary>
        public enum Icon { None, Summary, PLD }

        private readonly TextWriter m_writer;

        public CyBookmarkWriter(TextWriter writer) { m_writer = writer; }

        /// <summary>How many sections are open.</summary>
        public int Depth { get; private set; }

        public void WriteStart(string name) { WriteStart(name, null, Icon.None, string.Empty, true); }

        public void WriteStart(string name, CyPrintStyle style) { WriteStart(name, style, Icon.None, string.Empty, true); }

        /// <summary>Opens a section (indented as the style says) with its icon, a tooltip and whether it shows expanded.</summary>
        public void WriteStart(string name, CyPrintStyle style, Icon icon, string tooltip, bool expanded)
        {
            string indent = style == null ? string.Empty : new string(' ', style.Indent);
            m_writer.Write("{0}<bookmark name=\"{1}\"", indent, SecurityElement.Escape(name));
            if (icon != Icon.None)
                m_writer.Write(" icon=\"{0}\"", icon);
            if (!string.IsNullOrEmpty(tooltip))
                m_writer.Write(" tooltip=\"{0}\"", SecurityElement.Escape(tooltip));
            m_writer.WriteLine(expanded ? ">" : " collapsed=\"true\">");
            Depth++;
        }

        /// <summary>Closes the innermost open section; nothing when none is open.</summary>
        public void WriteEnd()
        {
            WriteEnd(null);
        }

        /// <summary>Closes the innermost open section, indented as the style says (as its start was).</summary>
        public void WriteEnd(CyPrintStyle style)
        {
            if (Depth == 0)
                return;
            Depth--;
            m_writer.WriteLine("{0}</bookmark>", style == null ? string.Empty : new string(' ', style.Indent));
        }
    }
}
