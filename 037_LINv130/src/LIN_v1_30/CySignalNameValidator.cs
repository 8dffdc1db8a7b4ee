using System;
using System.CodeDom.Compiler;

namespace LIN_v1_30
{
    /// <summary>
    /// Provides validation for signal name.
    /// </summary>
    static public class CySignalNameValidator
    {
        /// <summary>
        /// Maximum number of characters in a signal name.
        /// </summary>
        private const int _MAX_CYSIGNAME_CHAR_COUNT = 126;
        /// <summary>
        /// Validation provider.
        /// </summary>
        static private CodeDomProvider _codeProvider = CodeDomProvider.CreateProvider("C#"); 
        /// <summary>
        /// C language reserved words.
        /// </summary>
        static private string[] _InvalidNames =
        {
            "typedef", "int", "byte", "word", "char", "bool", "extern", "void", "ENDIF",
            "include", "export", "equ", "short", "long", "float", "double", "enum",
            "if", "else", "switch", "while", "for", "do", "goto", "continue",
            "break", "return", "struct", "l_bool", "l_u8", "l_u16", "l_irqmask", "l_ioctl_op", "l_flag_handle",
            "l_signal_handle", "l_ifc_handle", "BufferSRF", "BufferMRF"
        };

        /// <summary>
        /// Validates signal name.
        /// </summary>
        /// <param name="name">Name to validate.</param>
        /// <returns>True if validation has passed, false otherwise.</returns>
        static public bool ValidateName(String name)
        {
            // The error text is discarded; callers needing the message use the overload with the
            // out parameter.
            String error = String.Empty;

            return ValidateName(name, out error);
        }

        static public bool ValidateName(String name, out String error)
        {
            error = String.Empty;
            bool res = true;

            // A name fails the identifier check or matches a reserved word exactly
            // (case-sensitive), giving the C-name error; the length check still runs afterwards so
            // both messages can be reported together.
            if (!_codeProvider.IsValidIdentifier(name) ||
                (Array.IndexOf(_InvalidNames, name) >= 0 && Array.IndexOf(_InvalidNames, name) < _InvalidNames.Length))
            {
                res = false;
                error = Properties.Resources.ErrInvalidCName;
            }
            if (name.Length > _MAX_CYSIGNAME_CHAR_COUNT)
            {
                res = false;
                // Separates the length message from an earlier error with a newline; with no
                // earlier error it is appended alone.
                error += String.IsNullOrEmpty(error) ? "" : "\n"; 
                // The [CHAR_COUNT] placeholder in the localized text is filled with the limit, so
                // a 127-character name reports 126.
                error += Properties.Resources.ErrToLongString.Replace("[CHAR_COUNT]", _MAX_CYSIGNAME_CHAR_COUNT.ToString());
            }

            return res;
        }
    }
}
