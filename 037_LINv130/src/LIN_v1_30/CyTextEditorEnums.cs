/*
 * Shared constants for the editor: the unsaved-changes prompt and error-report texts, the
 * open/save dialog filter strings for LDF and NCF files, and the green/red colors for the error
 * header and error list.
 */
using System;
using System.Drawing;

namespace LIN_v1_30
{
    public struct CyTextEditorMessages
    {
        public readonly static String WRG_MSG_SAVE_CHANGES = "There are unsaved changes. Do you want to save file?";
        public readonly static String MSG_NO_ERROR_DETECTED = "No Errors detected.";
        public readonly static String MSG_ERROR_DETECTED = "Errors: ";
    }

    public struct GarlaBexFileFilters
    {
        public readonly static String LDF_FILE_FILTER = "LIN Description File (*.ldf)|*.ldf";
        public readonly static String NCF_FILE_FILTER = "Node Capability File (*.ncf)|*.ncf";
        /// <summary>
        /// Static fields initialize in the order they are written, so the two filters above must
        /// stay declared first; if they came later, the null parts would concatenate as empty
        /// strings and this would be just "|".
        /// </summary>
        public readonly static String LDF_NCF_FILE_FILTER = GarlaBexFileFilters.LDF_FILE_FILTER + "|" +
                                                           GarlaBexFileFilters.NCF_FILE_FILTER;
    }

    public struct CyTextEditorCommon
    {
        public readonly static Color HEADER_TEXT_NO_ERRORS_COLOR = Color.Green;
        public readonly static Color HEADER_TEXT_ERRORS_COLOR = Color.Red;

        public readonly static Color LIST_ERRORS_TEXT_COLOR = Color.Red;
    }
}
