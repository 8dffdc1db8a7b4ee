/*
 * Collects diagnostics as CySAErrorMessage objects in one list and prints each one through
 * CyParameters.PrintLine as soon as it is added. The AddError overloads reduce a state, token or
 * control word to a line, column and optional label, using -1, -1 when the source object is null.
 * Every one of them ends in the four-argument AddError, and the AddWarning overloads do the same
 * for warnings. Errors and Warnings filter the shared list by type and return the descriptions as
 * sorted strings.
 */
using System;
using System.Collections.Generic;

namespace DFB_v1_30.Asm
{
    public class CyErrorRecorder
    {
        /// <summary>
        /// Holds errors and warnings together in insertion order; only the Type of each entry tells
        /// them apart.
        /// </summary>
        List<CySAErrorMessage> m_listErrors = new List<CySAErrorMessage>();

        //=============================================================================
        //  public property
        //=============================================================================
        public List<string> Errors
        {
            get
            {
                return GetErrorList(CyMessageType.Error);
            }
        }
        //=============================================================================
        public List<string> Warnings
        {
            get
            {
                return GetErrorList(CyMessageType.Warning);
            }
        }
        //=============================================================================
        private List<string> GetErrorList(CyMessageType type)
        {
            List<string> result = new List<string>();
            for (int i = 0; i < m_listErrors.Count; i++)
            {
                if (m_listErrors[i].Type == type)
                {
                    result.Add(m_listErrors[i].ToString());
                }
            }

            result.Sort();
            return result;
        }
        //=============================================================================
        public List<CySAErrorMessage> GetFullList()
        {
            // Returns the internal list itself, not a copy, so changes a caller makes to it also
            // show up in Errors and Warnings.
            return m_listErrors;
        }
        //=============================================================================
        public void AddError(String descr)
        {
            // -1, -1 marks a message with no source position; GetFullDescr then prints no line
            // prefix.
            AddError(-1, -1, descr, string.Empty);
        }
        //=============================================================================
        public void AddError(int line, int column, String descr)
        {
            AddError(line, column, descr, string.Empty);
        }
        //=============================================================================
        public void AddError(CyState state, String descr)
        {
            if (state != null)
            {
                // States carry no column, so 0 is recorded along with the state's label.
                AddError(state.Line, 0, descr, state.Label);
            }
            else
            {
                AddError(-1, -1, descr, string.Empty);
            }
        }
        //=============================================================================
        public void AddError(antlr.IToken token, String descr)
        {
            if (token != null)
            {

                AddError(token.getLine(), token.getColumn(), descr, string.Empty);
            }
            else
            {
                AddError(-1, -1, descr, string.Empty);
            }
        }
        //=============================================================================
        public void AddError(CyControlWord word, String descr)
        {
            if (word != null)
            {
                AddError(word.Line, word.Column, descr, string.Empty);
            }
            else
            {
                AddError(-1, -1, descr, string.Empty);
            }
        }
        //=============================================================================
        public void AddError(int line, int column, String descr, String stateLabel)
        {
            // The message constructor already sets the type to Error, so only position, text and
            // label are filled here.
            CySAErrorMessage error = new CySAErrorMessage();
            error.Line = line;
            error.Column = column;
            error.Descr = descr;
            error.StateLabel = stateLabel;

            m_listErrors.Add(error);
            // Printed immediately, in the colour chosen for its type, as well as kept for the
            // Errors list.
            CyParameters.PrintLine(error.GetFullDescr(), CyParameters.GetColor(error.Type));
        }
        //=============================================================================
        public void AddWarning(int line, int column, String descr)
        {
            // Warnings get no state label, which leaves StateLabel null; GetFullDescr treats that
            // the same as empty.
            CySAErrorMessage warning = new CySAErrorMessage();

            warning.Descr = descr;
            warning.Type = CyMessageType.Warning;
            warning.Line = line;
            warning.Column = column;
            m_listErrors.Add(warning);
            CyParameters.PrintLine(warning.GetFullDescr(), CyParameters.COLOR_WARNING);
        }
        //=============================================================================
        public void AddWarning(antlr.IToken token, String descr)
        {
            if (token != null)
            {

                AddWarning(token.getLine(), token.getColumn(), descr);
            }
            else
            {
                AddWarning(-1, -1, descr);
            }
        }
    }
}
