/*
 * Writes Liberty timing-library text to a TextWriter, indenting each line four spaces per open
 * group. Callers open groups with BeginGroup or BeginLibrary, write attributes inside them with
 * the Attr* and Members methods, and close them with EndGroup or EndLibrary. The indentation
 * string and the level are the only state and change together. The static GenTimingArc helpers
 * build whole timing groups through the ICyLibertyGenerator interface. MakeValidIdentifier
 * rewrites arbitrary names into identifier characters.
 */
#region Using directives

using System;
using System.Diagnostics;

using System.Text;
using System.Collections.Generic;

using System.IO;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    class CyLibertyGenerator : ICyLibertyGenerator
    {
        #region Constants

        public const string CELL = "cell";
        public const string PIN = "pin";
        public const string BUNDLE = "bundle";
        public const string DIRECTION = "direction";
        public const string TIMING_TYPE = "timing_type";
        public const string TIMING_SENSE = "timing_sense";
        public const string RELATED_PIN = "related_pin";
        public const string MEMBERS = "members";

        public const string CLOCK = "clock";
        public const string INPUT = "input";
        public const string INOUT = "inout";
        public const string OUTPUT = "output";

        public const string TIMING = "timing";
        public const string INTRINSIC_RISE = "intrinsic_rise";
        public const string INTRINSIC_FALL = "intrinsic_fall";

        public const string LIBRARY = "library";
        public const string INCLUDE_FILE = "include_file";

        public const string TRUE = "true";
        public const string FALSE = "false";

        public const string COMBINATIONAL = "combinational";
        public const string RISING_EDGE = "rising_edge";
        public const string FALLING_EDGE = "falling_edge";
        public const string SETUP_RISING = "setup_rising";
        public const string SETUP_FALLING = "setup_falling";
        public const string HOLD_RISING = "hold_rising";
        public const string HOLD_FALLING = "hold_falling";
        public const string RECOVERY_RISING = "recovery_rising";
        public const string RECOVERY_FALLING = "recovery_falling";
        public const string REMOVAL_RISING = "removal_rising";
        public const string REMOVAL_FALLING = "removal_falling";
        public const string PRESET = "preset";
        public const string CLEAR = "clear";
        public const string POSITIVE_UNATE = "positive_unate";
        public const string NEGATIVE_UNATE = "negative_unate";

        public const string FUNCTION = "function";
        public const string THREE_STATE_ENABLE = "three_state_enable";
        public const string THREE_STATE_DISABLE = "three_state_disable";
        public const string THREE_STATE_ENABLE_RISE = "three_state_enable_rise";
        public const string THREE_STATE_ENABLE_FALL = "three_state_enable_fall";
        public const string THREE_STATE_DISABLE_RISE = "three_state_disable_rise";
        public const string THREE_STATE_DISABLE_FALL = "three_state_disable_fall";

        /// <summary>
        /// One indentation step; m_indentStr is always this string repeated m_level times.
        /// </summary>
        private const string INDENT_STR = "    ";

        #endregion

        #region Factory

        /// <summary>
        /// The constructor is private, so this is the only way to get an instance; a null writer is
        /// caught only by the debug assertion.
        /// </summary>
        public static ICyLibertyGenerator Create(TextWriter writer)
        {
            Debug.Assert(writer != null);

            return new CyLibertyGenerator(writer);
        }

        #endregion

        #region Private member variables

        private TextWriter m_writer;
        /// <summary>
        /// IncreaseLevel and DecreaseLevel change this and m_level together so the two stay in
        /// step.
        /// </summary>
        private string m_indentStr;
        private int m_level;

        #endregion

        #region Construction

        private CyLibertyGenerator(TextWriter writer)
        {
            m_writer = writer;

            m_indentStr = String.Empty;
            m_level = 0;
        }

        #endregion

        #region Section Methods

        private void IncreaseLevel()
        {
            ++m_level;
            m_indentStr += INDENT_STR;
        }

        /// <summary>
        /// Does nothing at level 0, so the depth never goes negative and the Substring length stays
        /// valid.
        /// </summary>
        private void DecreaseLevel()
        {
            if (m_level > 0)
            {
                --m_level;
                m_indentStr = m_indentStr.Substring(0, m_indentStr.Length - INDENT_STR.Length);
            }
        }

        /// <summary>
        /// Starts new group of atributes.
        /// </summary>
        /// <param name="type">type of group</param>
        /// <param name="name">name of group</param>
        public void BeginGroup(String type, String name)
        {
            m_writer.Write(m_indentStr);
            // The braces are doubled because this is a format string; with type "cell" and name
            // "AND2" at depth 1, the line is "    cell (AND2) {".
            m_writer.WriteLine("{0} ({1}) {{", type, name);

            IncreaseLevel();
        }

        /// <summary>
        /// Ends current group of attributes.
        /// </summary>
        public void EndGroup()
        {
            // Dedents before writing, so the closing brace lines up with its opening line; at
            // depth 0 the brace is written with no indent.
            Debug.Assert(m_level >= 0);

            if (m_level >= 0)
            {
                DecreaseLevel();

                m_writer.Write(m_indentStr);
                m_writer.WriteLine("}");
            }
        }

        /// <summary>
        /// This method starts library section.
        /// </summary>
        /// <param name="name">library name</param>
        public void BeginLibrary(String name)
        {
            BeginGroup(LIBRARY, name);
        }

        public void EndLibrary()
        {
            // Runs once per open level, e.g. three times at depth 3, closing the library and any
            // groups still open inside it.
            for (int i = m_level; i-- > 0; )
            {
                EndGroup();
            }
        }

        public void IncludeFile(string filename)
        {
            m_writer.Write(m_indentStr);
            m_writer.WriteLine("{0}({1});", INCLUDE_FILE, filename);
        }

        #endregion

        #region Item Methods

        /// <summary>
        /// Adds atribute of complex type.
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">attribute value</param>
        public void AttrComplex(String name, String value)
        {
            // Writes "name value;" with no colon, unlike AttrRaw's "name : value;"; the value text
            // is written as given.
            m_writer.Write(m_indentStr);
            m_writer.WriteLine("{0} {1};", name, value);
        }

        /// <summary>
        /// Adds atribute of simple type
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">attribute value</param>
        public void AttrRaw(String name, String value)
        {
            m_writer.Write(m_indentStr);
            m_writer.WriteLine("{0} : {1};", name, value);
        }

        public void AttrString(string name, string value)
        {
            // Wraps the value in double quotes without escaping any quote inside it.
            AttrRaw(name, String.Format("\"{0}\"", value));
        }

        public void AttrNum(string name, int value)
        {
            AttrRaw(name, value.ToString());
        }

        public void AttrNum(string name, decimal value)
        {
            AttrRaw(name, value.ToString());
        }

        public void AttrNum(string name, double value)
        {
            // The "r" format gives a round-trip string, so parsing it back yields the same double.
            AttrRaw(name, String.Format("{0:r}", value));
        }

        public void AttrDelay(String name, double value)
        {
            // Delays are rounded to three decimals, e.g. 1.23456 is written as "1.235".
            AttrRaw(name, String.Format("{0:0.000}", value));
        }

        public void AttrBool(String name, bool value)
        {
            AttrRaw(name, value ? TRUE : FALSE);
        }

        /// <summary>
        /// Writes "members (a, b, c);" with separators only between items; an empty sequence gives
        /// "members ();".
        /// </summary>
        public void Members(IEnumerable<string> members)
        {
            m_writer.Write(m_indentStr);
            StringBuilder sb = new StringBuilder();
            Boolean first = true;
            foreach (String member in members)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append(", ");
                }

                sb.Append(member);
            }

            m_writer.WriteLine("{0} ({1});", MEMBERS, sb.ToString());
        }

        /// <summary>
        /// Replaces every character that is not a letter, digit or underscore with an underscore
        /// and keeps the length, e.g. "u1.q[0]" becomes "u1_q_0_". Char.IsLetterOrDigit also
        /// accepts non-ASCII letters.
        /// </summary>
        public static string MakeValidIdentifier(string value)
        {
            StringBuilder sb = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (Char.IsLetterOrDigit(c) || c == '_')
                    sb.Append(c);
                else
                    sb.Append('_');
            }
            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// Writes one "timing () {" group. It holds timing_sense only when one is given, then
        /// timing_type, the quoted related_pin list and the rise and fall delays. A NaN delay is
        /// left out, so either intrinsic attribute can be omitted.
        /// </summary>
        public static void GenTimingArc(ICyLibertyGenerator lib, string type, string relatedPins, 
            double intrinsicRise, double intrinsicFall, string timingSense = null) 
        {
            lib.BeginGroup(TIMING, String.Empty);
            if (timingSense != null)
                lib.AttrRaw(TIMING_SENSE, timingSense);
            lib.AttrRaw(TIMING_TYPE, type);
            lib.AttrString(RELATED_PIN, relatedPins);
            if (!double.IsNaN(intrinsicRise))
                lib.AttrDelay(INTRINSIC_RISE, intrinsicRise);
            if (!double.IsNaN(intrinsicFall))
                lib.AttrDelay(INTRINSIC_FALL, intrinsicFall);
            lib.EndGroup();
        }

        /// <summary>
        /// Always writes the early arc. A second arc with the late values follows only when
        /// CyPkSta.CompareDoubles finds early and late differ for rise or for fall, so equal
        /// corners give a single group.
        /// </summary>
        public static void GenTimingArc(ICyLibertyGenerator lib, string type, string relatedPins, 
            CyStaDelay intrinsicRise, CyStaDelay intrinsicFall, string timingSense = null)
        {
            GenTimingArc(lib, type, relatedPins, intrinsicRise.Early, intrinsicFall.Early, timingSense);
            if (CyPkSta.CompareDoubles(intrinsicRise.Early, intrinsicRise.Late) != 0 ||
                 CyPkSta.CompareDoubles(intrinsicFall.Early, intrinsicFall.Late) != 0)
            {
                GenTimingArc(lib, type, relatedPins, intrinsicRise.Late, intrinsicFall.Late, timingSense);
            }
        }
    }
}
