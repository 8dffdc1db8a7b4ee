/*
 * Converts between a name-to-value dictionary and text made of <name=value> entries, one per line,
 * and exposes fixed parameter names through one shared ParamNames instance. Reading first checks
 * the whole text against an anchored pattern, then pulls each top-level entry's name and value out
 * with a second pattern.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

namespace SwitchedCapFilter_v1_10
{
    class CyFILTSymbol
    {
        #region Fields

        /// <summary>
        /// The names are instance fields, so they are reached through the static Names property.
        /// </summary>
        internal sealed class ParamNames
        {
            internal String FilterSettings = "FilterSettings";
            internal String DisplaySettings = "DisplaySettings";
            internal String ModBitEnabled = "ModBitEnabled";
            internal String ExternalClock = "ExternalClock";
            internal String FilterTypeLabel = "FilterTypeLabel";
            internal String SampleRate = "SampleRate";
            internal String FilterType = "FilterType";
            internal String PrimaryFrequency = "PrimaryFrequency";
            internal String Debug = "Debug";
            internal String UabClockFreq = "UabClockFreq";
        }

        private static ParamNames paramNames = new ParamNames();

        internal static ParamNames Names { get { return paramNames; } }

        #endregion

        #region Symbol parsing

        // These regular expressions are used to parse serialized settings
        private static readonly string namePattern = @"(?'NAME'[^<=>]+)";
        private static readonly string valuePattern = @"(?'VALUE'[^<=>]*)";
        /// <summary>
        /// An entry has a non-empty name and a possibly empty value, and neither part may contain
        /// &lt;, = or &gt;; any whitespace may follow it.
        /// </summary>
        private static readonly string attributePattern = @"<" + namePattern + @"=" + valuePattern + @">\s*";
        private static readonly string dictionaryPattern = @"(<(?'DNAME'" + namePattern + @")=\s*(?'DATTR'" + attributePattern + ")*>)\\s*";
        /// <summary>
        /// Unless the whole text is a sequence of entries and nested blocks, nothing is read.
        /// </summary>
        private static readonly string settingsPattern = @"^((?'ATTR'" + attributePattern + ")|(?'DICT'" + dictionaryPattern + "))*$";
        private static readonly Regex nameRegex = new Regex(namePattern);
        private static readonly Regex valueRegex = new Regex(valuePattern);
        private static readonly Regex attributeRegex = new Regex(attributePattern);
        private static readonly Regex dictionaryRegex = new Regex(dictionaryPattern);
        private static readonly Regex settingsRegex = new Regex(settingsPattern);

        /// <summary>
        /// Transforms a set of name,value pairs into strings to be output into the symbol text.
        /// The strings generated are of the form:
        /// <<em>param_name</em>=<em>param_value</em>>
        /// with one string per name,value pair.
        /// </summary>
        public static string SerializeSettings(Dictionary<string, string> settingsMap)
        {
            StringWriter w = new StringWriter();
            foreach (string name in settingsMap.Keys)
            {
                string value = settingsMap[name];
                // A name or value containing <, = or > cannot be read back, because the whole text
                // then fails to match and yields an empty map. For example, SampleRate=8000 is
                // written as <SampleRate=8000> followed by a newline.
                w.WriteLine("<{0}={1}>", name, value);
            }
            return w.ToString();
        }

        public static Dictionary<string, string> DeserializeSettings(string settingsText)
        {
            // Add the names and values in the text to an internal structure
            Dictionary<string, string> settingsMap = new Dictionary<string, string>();
            Match settingsMatch = settingsRegex.Match(settingsText);
            if (settingsMatch.Success)
            {
                // Only top-level entries are collected, and entries inside nested blocks are
                // ignored. Each capture is matched again so that every name stays paired with its
                // own value, and a repeated name keeps its last value.
                Group listGroup = settingsMatch.Groups["ATTR"];
                foreach (Capture capture in listGroup.Captures)
                {
                    Match attMatch = attributeRegex.Match(capture.Value);
                    if (attMatch.Success)
                    {
                        string nameToken = attMatch.Groups["NAME"].Value;
                        string valueToken = attMatch.Groups["VALUE"].Value;
                        settingsMap[nameToken] = valueToken;
                    }
                }
            }
            return settingsMap;
        }
        #endregion
    }
}
