/*
 * Checks whether a proposed signal name is usable as a C# identifier, is not on a fixed
 * reserved-word list, and has at most 126 characters, reporting failures as a bool plus a combined
 * message.
 */
using System;
using System.CodeDom.Compiler;

namespace LIN_v5_0
{
    public static class CySignalNameValidator
    {
        private const int CYDEV_CHARACTER_LIMIT = 126;

        /// <summary>
        /// Array.IndexOf compares exactly, so a differently cased word such as "Int" is not
        /// rejected here.
        /// </summary>
        private static string[] _InvalidNames = {"typedef", "int", "byte", "word", "char", "bool",
        "extern", "void", "ENDIF","include", "export", "equ", "short", "long", "float", "double", "enum", 
        "if", "else", "switch", "while", "for", "do", "goto", "continue", "break", "return", "struct",
        "l_bool", "l_u8" , "l_u16" , "l_irqmask" , "l_ioctl_op" , "l_flag_handle" ,
        "l_signal_handle" , "l_ifc_handle", "BufferSRF", "BufferMRF"};
        private static CodeDomProvider _codeProvider = CodeDomProvider.CreateProvider("C#");

        /// <summary>
        /// Gives the same result as the two-argument overload but discards the message.
        /// </summary>
        public static bool ValidateName(string name)
        {
            string err = string.Empty;
            return ValidateName(name, out err);
        }
        public static bool ValidateName(string name, out string error)
        {
            error = string.Empty;
            bool ret = true;
            if (!_codeProvider.IsValidIdentifier(name) || Array.IndexOf(_InvalidNames, name) >= 0)
            {
                ret = false;
                error = LIN_v5_0.Properties.Resources.ErrInvalidCName;
            }
            // Runs even after an identifier failure, so both messages can be joined by a newline.
            if (name.Length > CYDEV_CHARACTER_LIMIT)
            {
                ret = false;
                if (!String.IsNullOrEmpty(error)) error += "\n";
                error += LIN_v5_0.Properties.Resources.ErrToLongString.Replace("[CHAR_COUNT]", CYDEV_CHARACTER_LIMIT.ToString());
            }
            return ret;
        }
    }
}
