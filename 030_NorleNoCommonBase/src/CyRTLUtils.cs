/*
 * Converts between a colon-joined name list, its backslash-wrapped RTL form and a hierarchy name
 * made only of identifier characters.
 */
using System;

namespace NorleNo.Common.Base {
    public static class CyRTLUtils {
        /// <summary>
        /// Splits on both colons and backslashes and drops empty pieces, so \a:b\ gives [a, b],
        /// which undoes CreateRTLName.
        /// </summary>
        public static string[] SplitRTLName(string rtlName) {
            string[] parts = rtlName.Split(new char[] { ':', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            return parts;
        }

        public static string CreatePartialRTLName(string[] rtlParts) {
            string partial = string.Join(":", rtlParts);
            return partial;
        }

        public static string CreateRTLName(params string[] rtlParts) {
            string partial = CreatePartialRTLName(rtlParts);
            // A name containing a colon gets surrounding backslashes: ("a", "b") gives \a:b\ while
            // ("a") stays a.
            if (partial.Contains(":"))
                return "\\" + partial + "\\";
            return partial;
        }

        public static string ConvertRTLNameToHierName(string rtlName) {
            string hierName = rtlName;
            hierName = hierName.Replace(':', '_');
            hierName = hierName.Replace('[', '_');
            hierName = hierName.Replace(']', '_');
            // A leading backslash is taken to be matched by a trailing one and both are stripped,
            // so \a:b[3]\ becomes a_b_3_; an empty name throws on this index.
            if (hierName[0] == '\\')
                hierName = hierName.Substring(1, hierName.Length - 2);
            string err;
            // If the result is still not a valid C/C++ identifier, each remaining non-alphanumeric
            // character becomes an underscore and an internal error is reported with both forms.
            if (CyBasic.IsValidCCppIdentifierName(hierName, out err) == false) {
                string old = hierName;
                System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"[^A-Z0-9_]", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                hierName = reg.Replace(hierName, "_");

                bse.InternalError(CyApp.GetCurrentApp().MessageManager, CyApp.GetCurrentApp().ExecutableName,
                    String.Format("RTL name uses unsupported characters '{0}' => '{1}'", old, hierName));
            }
            return hierName;
        }
    }
}
