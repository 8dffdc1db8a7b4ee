/*
 * Holds one assembler diagnostic: its type, text, source line and column, optional state label and
 * a code. The DisplayName and Browsable attributes decide which properties appear, and under which
 * header, when the object is shown through component-model binding. The type picks an icon, and
 * the message itself fills the description column. GetFullDescr builds the one-line form that gets
 * printed, and CompareTo orders messages by line.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;

namespace DFB_v1_30.Asm
{
    //=========================================================================
    //  public class CySAErrorMessage
    //=========================================================================
    public class CySAErrorMessage : IComparable<CySAErrorMessage>
    {
        //=========================================================================
        //  public definations
        //=========================================================================
        public static Image[] IMAGE_LIST = new Image[3];
        //============================================================================
        [DisplayName(" ")]
        public Image Image
        {
            // Picks the icon by type from IMAGE_LIST: slot 0 for errors, 1 for warnings, 2 for
            // notes. Any other type gets null, as does a slot that was never assigned.
            get
            {
                switch (Type)
                {
                    case CyMessageType.Error:
                        return IMAGE_LIST[0];

                    case CyMessageType.Warning:
                        return IMAGE_LIST[1];

                    case CyMessageType.Note:
                        return IMAGE_LIST[2];
                }

                return null;
            }
        }
        //============================================================================
        [DisplayName(" ")]
        public int Number { get; set; }
        //============================================================================
        [DisplayName("Description")]
        public CySAErrorMessage This
        {
            // Exposes the message object itself, so the Description column shows its ToString,
            // which is Descr.
            get
            {
                return this;
            }
        }
        //============================================================================
        [DisplayName("Line")]
        public int Line { get; set; }
        //============================================================================
        [DisplayName("Column")]
        public int Column { get; set; }
        //============================================================================
        [DisplayName("CyState")]
        public string StateLabel { get; set; }
        //=========================================================================
        //  public properties
        //=========================================================================
        [Browsable(false)]
        public CyMessageType Type { get; set; }
        //=============================================================================
        [Browsable(false)]
        public string Descr { get; set; }
        //=========================================================================
        [Browsable(false)]
        public int ErrorCode { get; set; }
        //=========================================================================
        public bool m_assError = true;

        //=========================================================================
        //
        //  Function: CySAErrorMessage
        //
        //  Description:
        //      This function is the default constructor for the CySAErrorMessage class.
        //
        //  Parameters:
        //    none
        //
        //  Returns:
        //    none.
        //
        //=========================================================================
        public CySAErrorMessage()
        {
            // New messages are errors unless changed, which is why AddError never sets Type while
            // AddWarning does.
            Type = CyMessageType.Error;
            // -1 means no source line, and GetFullDescr drops the line prefix for it. Column keeps
            // its default of 0.
            Line = -1;
        }
        //=========================================================================

        //=========================================================================
        //  interface defination
        //=========================================================================

        //=========================================================================
        //
        //  Function: CompareTo
        //
        //  Description:
        //      This function provides custom sorting for the CySAErrorMessage class.
        //      Messages sort by line number.
        //
        //  Parameters:
        //    obj - CySAErrorMessage object to compare to.
        //
        //  Returns:
        //    int - result of comparing the line numbers.
        //
        //=========================================================================
        public int CompareTo(CySAErrorMessage obj)
        {
            // Only lines are compared, so messages on the same line compare equal and messages
            // with no line (-1) sort first.
            return Line.CompareTo(obj.Line);
        }
        //========================================================================

        //=========================================================================
        //  public
        //=========================================================================
        public override string ToString()
        {
            // Returns only the text, without type, line or label; the Errors and Warnings lists of
            // CyErrorRecorder are built from this.
            return Descr;
        }

        //=========================================================================
        //
        //  Function: GetFullDescr
        //
        //  Description:
        //      Forms the full string description of an error message.
        //
        //  Parameters:
        //    none.
        //
        //  Returns:
        //    string - error message string.
        //
        //=========================================================================
        public string GetFullDescr()
        {
            string Result = "";

            Result = String.Format("{1}{0}: {2} {3}", GetTypeStr(), 
                                            (Line != -1 ? String.Format("{0}: ", Line) : ""),
                                            Descr, 
                                            (String.IsNullOrEmpty(StateLabel) ? "" : "Label: \"" + StateLabel + "\""));

            return Result;
        }

        //=========================================================================
        //  private
        //=========================================================================
        private string GetTypeStr()
        {
            switch (Type)
            {
                case CyMessageType.Error:
                    return "error";

                case CyMessageType.Warning:
                    return "warning";

                case CyMessageType.Note:
                    return "note";
            }

            // Any type outside the three handled ones yields an empty type word.
            return String.Empty;
        }
    }
}
