// Written from its callers (008's Verilog generation): merges a generated file's template with
// the file as the user last edited it. In the template, a line holding `@KEY` becomes the
// expansion of KEY; a section from a line holding `#start NAME` to the next line holding `#end`
// (both in comments) is the user's: its lines come from the current file's section of that name.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace NorleNo.Common.Base
{
    public static class CyTemplate
    {
        private static readonly Regex s_start = new Regex("`#start\\s+([^`]+)`");
        private static readonly Regex s_end = new Regex("`#end`");
        private static readonly Regex s_key = new Regex("`@([^`]+)`");

        /// <summary>
        /// The text with each `@KEY` replaced by the key's expansion (kept when the table has none) and
        /// each `=expr` by the expression's value, its names and functions from the context.
        /// </summary>
        public static string ExpandString(string text, CyDictionary<string, string> keyToExpansion, ICyExprContext ctx)
        {
            string expanded = s_key.Replace(text, m =>
            {
                string value;
                return keyToExpansion.TryGetValue(m.Groups[1].Value, out value) ? value : m.Value;
            });
            return CyExprEval.Create(new CyExprTypeMgr(string.Empty)).Interpolate(expanded, ctx);
        }

        /// <summary>The template expanded alone: its keys replaced, its user sections as the template gives them.</summary>
        public static void Expand(TextReader template, TextWriter expanded, CyDictionary<string, string> keyToExpansion)
        {
            ExpandAndMerge(template, new StringReader(string.Empty), expanded, CyCommentStyle.C_STYLE, keyToExpansion, null);
        }

        public static void ExpandAndMerge(TextReader template, TextReader current, TextWriter merged,
            CyCommentStyle style, CyDictionary<string, string> keyToExpansion, CyDictionary<string, string> defaultSections)
        {
            Dictionary<string, List<string>> userSections = ReadSections(current);
            string line;
            while ((line = template.ReadLine()) != null)
            {
                Match start = s_start.Match(line);
                if (start.Success)
                {
                    merged.WriteLine(line);
                    string name = start.Groups[1].Value.Trim();
                    var templateLines = new List<string>();
                    string inner;
                    while ((inner = template.ReadLine()) != null && !s_end.IsMatch(inner))
                    {
                        templateLines.Add(inner);
                    }
                    List<string> user;
                    if (userSections.TryGetValue(name, out user))
                    {
                        templateLines = user;
                    }
                    else if (defaultSections != null && defaultSections.ContainsKey(name))
                    {
                        templateLines = new List<string> { defaultSections[name] };
                    }
                    foreach (string l in templateLines)
                    {
                        merged.WriteLine(l);
                    }
                    if (inner != null)
                    {
                        merged.WriteLine(inner);
                    }
                    continue;
                }
                Match key = s_key.Match(line);
                string expansion;
                if (key.Success && keyToExpansion != null && keyToExpansion.TryGetValue(key.Groups[1].Value, out expansion))
                {
                    merged.Write(line.Substring(0, key.Index));
                    merged.Write(expansion);
                    merged.WriteLine(line.Substring(key.Index + key.Length));
                    continue;
                }
                merged.WriteLine(line);
            }
        }

        /// <summary>The lines of each named user section of the current file.</summary>
        private static Dictionary<string, List<string>> ReadSections(TextReader current)
        {
            var sections = new Dictionary<string, List<string>>();
            if (current == null)
            {
                return sections;
            }
            string line;
            List<string> open = null;
            while ((line = current.ReadLine()) != null)
            {
                Match start = s_start.Match(line);
                if (start.Success)
                {
                    open = new List<string>();
                    sections[start.Groups[1].Value.Trim()] = open;
                }
                else if (open != null && s_end.IsMatch(line))
                {
                    open = null;
                }
                else if (open != null)
                {
                    open.Add(line);
                }
            }
            return sections;
        }
    }
}
