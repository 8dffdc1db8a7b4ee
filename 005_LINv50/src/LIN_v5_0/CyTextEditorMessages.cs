/*
 * Holds fixed user-facing strings: a save-changes prompt, the error status texts and file-dialog
 * filters for LDF and NCF files.
 */
namespace LIN_v5_0
{
    public struct CyTextEditorMessages
    {
        public static readonly string WRG_MSG_SAVE_CHANGES = "There are unsaved changes. Do you want to save file?";
        public static readonly string MSG_NO_ERROR_DETECTED = "No Errors detected.";
        public static readonly string MSG_ERROR_DETECTED = "Errors: ";
    };

    public struct GarlaBexFileFilters
    { 
        public static readonly string LDF_FILE_FILTER = "LIN Description File (*.ldf)|*.ldf";
        public static readonly string NCF_FILE_FILTER = "Node Capability File (*.ncf)|*.ncf";
        /// <summary>
        /// Joining with a bar keeps the description|pattern pair format, so a file dialog lists
        /// both file types as separate choices.
        /// </summary>
        public static readonly string LDF_NCF_FILE_FILTER = LDF_FILE_FILTER + "|" + NCF_FILE_FILTER; 
    }
}
