/*
 * Builds and shows the editor's status messages, with one static method for each numbered message
 * ID under the "gde" component key. Each numbered method holds built-in English summary and
 * description text and asks the CyStsMsgMgr for the text stored under ("gde", id), passing that
 * English text along. It fills the summary's placeholders with String.Format, gets a display
 * summary and a source location from CyFormatMsg, and hands everything to ShowMsg, returning its
 * CyDialogResult unchanged. M0103 and M0104 instead take a notice set, post through ShowNotice and
 * return a CyStsMsg. Every numbered method has a named wrapper with the same accessibility that
 * forwards its arguments unchanged, and the class holds no state, so calls may come in any order.
 */
using System;

namespace NorleNo.Gde
{
    /// <summary>
    /// The class is static and top-level so that CannotContinueInCut, which declares this on its
    /// first parameter, works as an extension method on CyStsMsgMgr. C# allows extension methods
    /// only in non-generic, non-nested static classes, so nesting this class or giving it a type
    /// parameter would break every call written in extension form.
    /// </summary>
    public static class gde
    {
#region MESSAGES
        /// <summary>
        /// Reports a display hierarchy that does not fit the hierarchy syntax of a symbol file, at
        /// Error level with Question type and an OK result set. Example, if the lookup returns the
        /// built-in summary: dispHier "Drivers/Output" and symbolFileName "a.cysym" give Incorrect
        /// display hierarchy, "Drivers/Output", in symbol file "a.cysym".
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0001 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string dispHier, string symbolFileName)
        {
            // The built-in summary is a composite format string. {0} takes dispHier and {1} takes
            // symbolFileName, so any stored replacement text for this key must use no index above
            // {1}, or String.Format throws FormatException.
            string msgSummary = "Incorrect display hierarchy, \"{0}\", in symbol file \"{1}\".";
            // The description never passes through String.Format, so any braces in it would reach
            // ShowMsg exactly as written. Its leading CRLF and trailing spaces are part of the
            // text as well.
            string msgDesc =
"\r\n      The display hierarchy in the symbol file does not adhere to the syntax for specifying display hierarchies. An example display hierarchy would be: Drivers/Output/SevenSegment/CommonAnode. Refer to the documentation for the details of the display hierarchy syntax.\r\n    ";
            // The key pair ("gde", "M0001") selects the stored text. The built-in string is handed
            // over with it, and whatever comes back becomes the format string for the
            // String.Format step below.
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0001", msgSummary);
            // The description goes through the same keyed lookup but is kept exactly as returned,
            // with no argument substitution.
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0001", msgDesc);
            // A null argument formats as an empty string, so a null dispHier produces Incorrect
            // display hierarchy, "", in symbol file ... instead of an exception.
            string msgText = String.Format(msgText_fmt, dispHier, symbolFileName);
            // This is assigned only through the out parameter of CyFormatMsg and is then passed to
            // ShowMsg as the message's source location.
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            // UseSummary is chosen because no source file name is at hand. The messages that do
            // have one (M0004, M0009, M00118) pass UseFile plus the file name instead. The string
            // returned here, not msgText, fills ShowMsg's summary slot.
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0001", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            // The argument order matters. The third and fourth slots take the display summary and
            // the filled message text, and the fifth takes the description. The sixth is null, the
            // same slot that M0117 fills with its custom UI object.
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0001",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Question,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            // The dialog result is returned exactly as ShowMsg produced it, so the caller decides
            // how to act on it.
            return retVal;
        }
        /// <summary>
        /// Forwards to M0001 unchanged under a descriptive name. Both are public, so either can be
        /// called from outside this assembly.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult IncorrectSymbolHierarchy (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string dispHier, string symbolFileName)
        {
            return M0001 (msgMgr, dispHier, symbolFileName);
        }
        /// <summary>
        /// Reports a document that could not be opened, at Error level with Modal type and an OK
        /// result. Only why is formatted into the summary. msgSrcFile goes to CyFormatMsg with
        /// UseFile, so the file reaches the display summary and msgSrcLoc through that call.
        /// Example with the built-in text: why "root element missing" gives Unable to open
        /// document: (root element missing).
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0004 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgSrcFile, string why)
        {
            string msgSummary = "Unable to open document: ({0}).";
            string msgDesc =
"\r\n      The document file could not be opened for the given reason. This may be due to a malformed document or other defect.\r\n    ";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0004", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0004", msgDesc);
            // Only one argument is supplied here, so a stored summary for M0004 that used {1}
            // would raise FormatException.
            string msgText = String.Format(msgText_fmt, why);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            // UseFile, with msgSrcFile as the extra argument, ties the message to the file that
            // failed to open, unlike the UseSummary calls elsewhere.
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0004", global::NorleNo.Common.Base.CyStsMsgFormat.UseFile, msgText, msgSrcFile);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0004",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Internal like M0004. It forwards msgSrcFile before why, so swapping them at a call site
        /// would put the reason where the file belongs.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CannotLoadDocument (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgSrcFile, string why)
        {
            return M0004 (msgMgr, msgSrcFile, why);
        }
        /// <summary>
        /// Reports that the named method has no implementation, at Error level with Modal type and
        /// an OK result. methodName is quoted in the summary, so "Export" gives This method has not
        /// been implemented: "Export".
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0005 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string methodName)
        {
            string msgSummary = "This method has not been implemented: \"{0}\".";
            string msgDesc =
"\r\n      This method has not been implemented. If you were attempting to access a feature that used to work then contact customer support.\r\n    ";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0005", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0005", msgDesc);
            string msgText = String.Format(msgText_fmt, methodName);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0005", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0005",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Public forwarder to M0005 that passes methodName through unchanged.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NotImplemented (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string methodName)
        {
            return M0005 (msgMgr, methodName);
        }
        /// <summary>
        /// Reports a rejected zoom level. zoomLevel is an int that is boxed into the single format
        /// argument and written with the current culture, so -5 gives Invalid zoom number: "-5".
        /// The built-in description has no leading or trailing whitespace, unlike several others
        /// here.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0006 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, int zoomLevel)
        {
            string msgSummary = "Invalid zoom number: \"{0}\".";
            string msgDesc =
"The provided zoom level is not a valid zoom level. The zoom action will be ignored.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0006", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0006", msgDesc);
            string msgText = String.Format(msgText_fmt, zoomLevel);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0006", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0006",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Internal forwarder that keeps the zoom level as an int all the way to the formatting
        /// step.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidZoomEntry (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, int zoomLevel)
        {
            return M0006 (msgMgr, zoomLevel);
        }
        /// <summary>
        /// Reports a failed save with the failure text in parentheses, so errMsg "disk full" gives
        /// Save failed: (disk full). No file name is passed, so CyFormatMsg is called with
        /// UseSummary. The level is Error, the type Modal and the result OK.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0007 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string errMsg)
        {
            string msgSummary = "Save failed: ({0}).";
            string msgDesc =
"The document failed to save for the reason given above. Correct the problem and try saving again.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0007", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0007", msgDesc);
            string msgText = String.Format(msgText_fmt, errMsg);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0007", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0007",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Forwards errMsg to M0007 unchanged. Both methods are internal.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SaveFailed (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string errMsg)
        {
            return M0007 (msgMgr, errMsg);
        }
        /// <summary>
        /// Reports a template file that could not be loaded. It is set apart from most messages
        /// here by its Warning level and Question type, yet it still offers only an OK result. As
        /// in M0004, the file name goes through CyFormatMsg with UseFile, and only errMsg fills
        /// {0}.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0009 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgSrcFile, string errMsg)
        {
            string msgSummary = "Could not load template file: ({0}).";
            string msgDesc =
"Unable to load the template file.  The template file will be ignored.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0009", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0009", msgDesc);
            string msgText = String.Format(msgText_fmt, errMsg);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0009", global::NorleNo.Common.Base.CyStsMsgFormat.UseFile, msgText, msgSrcFile);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0009",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Warning, global::NorleNo.Common.Base.CyStsMsgType.Question,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Forwards msgSrcFile and then errMsg. Swapping them at a call site would put the error
        /// text where the file name is expected.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ErrorDeserializingTemplateFile (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgSrcFile, string errMsg)
        {
            return M0009 (msgMgr, msgSrcFile, errMsg);
        }
        /// <summary>
        /// Reports an invalid path using two format arguments: path is quoted at {0} and errMsg is
        /// bracketed at {1}. Example: path "Q:x" with errMsg "bad root" gives Invalid path "Q:x":
        /// (bad root). The level is Error, the type Modal and the result OK.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0010 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string path, string errMsg)
        {
            string msgSummary = "Invalid path \"{0}\": ({1}).";
            // In this regular literal each doubled backslash is one character, so the displayed
            // text shows '\\' as two backslashes and C:\ with one.
            string msgDesc =
"\r\n      The provided path is not a valid path.  It may contain invalid characters or have an invalid root. On a Unix machine, a valid path must start with a '/', and on a Windows machine, it must start with either a '\\\\' or a drive letter (i.e. C:\\). Enter a new path and try again.\r\n    ";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0010", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0010", msgDesc);
            string msgText = String.Format(msgText_fmt, path, errMsg);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0010", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0010",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Forwards path and errMsg in the order M0010 expects, the path first.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidPath (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string path, string errMsg)
        {
            return M0010 (msgMgr, path, errMsg);
        }
        /// <summary>
        /// Reports an image that could not be inserted, with errMsg in the parentheses. The level
        /// is Error, the type Modal and the result OK.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0011 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string errMsg)
        {
            string msgSummary = "Cannot insert picture: ({0}).";
            string msgDesc =
"Unable to insert the image. Select a different image and try again.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0011", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0011", msgDesc);
            string msgText = String.Format(msgText_fmt, errMsg);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0011", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0011",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Internal forwarder to M0011 that passes errMsg through unchanged.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CannotInsertPicture (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string errMsg)
        {
            return M0011 (msgMgr, errMsg);
        }
        /// <summary>
        /// Reports a font size outside the allowed range. The two float bounds are formatted with
        /// the current culture and no format specifier, so 1 and 72.5 give between 1 and 72.5, or
        /// between 1 and 72,5 where a comma is the decimal separator. The rejected size itself is
        /// not part of the message.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0013 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, float minSize, float maxSize)
        {
            string msgSummary = "Invalid font size. The font size must be between {0} and {1}.";
            string msgDesc =
"\r\n      The provided font size was out of the range that is supported by this application. The font size has not been changed. Enter a valid font size and try again.\r\n    ";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0013", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0013", msgDesc);
            string msgText = String.Format(msgText_fmt, minSize, maxSize);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0013", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0013",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Keeps the bounds in order, minSize first and maxSize second, matching {0} and {1} in the
        /// summary.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidFontSize (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, float minSize, float maxSize)
        {
            return M0013 (msgMgr, minSize, maxSize);
        }
        /// <summary>
        /// Reports that no sheet templates exist and takes no arguments. String.Format is still
        /// called with no arguments, so a stored summary for this key must hold no placeholders and
        /// no lone braces, or it throws FormatException. The built-in summary ends with a newline
        /// and four spaces, which are passed on as part of the text.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0014 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            string msgSummary = "No sheet templates were found to create a schematic.\n    ";
            // "&gt;" is left as written in the default description. It is not unescaped here, so
            // any conversion to ">" depends on how the text is displayed.
            string msgDesc =
"To create a schematic, do the following:\r\n          1. Cancel out of your current operation.\r\n          2. Click File &gt; New &gt; File. Then choose Sheet template. Follow the steps to create a new sheet template then save it.\r\n          3. Go to Tools &gt; Options &gt; Design Entry &gt; Sheet Templates and click Add. Browse to the folder where you saved your sheet template and click OK.\r\n          4. Now this template will be found when you try to create a schematic.\r\n    ";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0014", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0014", msgDesc);
            string msgText = String.Format(msgText_fmt);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0014", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0014",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Internal forwarder to M0014 that takes only the message manager.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NoSheetTemplateAvailable (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            return M0014 (msgMgr);
        }
        /// <summary>
        /// Asks the user to confirm a row deletion. It is one of the few messages here with an
        /// OK_CANCEL result set, so the returned CyDialogResult carries the user's choice back to
        /// the caller. The summary is rowType followed by a fixed question, so "Delete row" gives
        /// Delete row. Are you sure?
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0016 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string rowType)
        {
            string msgSummary = "{0}. Are you sure?";
            // The built-in description holds no text, so everything the user reads comes from the
            // summary.
            string msgDesc =
"";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0016", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0016", msgDesc);
            string msgText = String.Format(msgText_fmt, rowType);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0016", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0016",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Question,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK_CANCEL, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Forwards rowType to M0016. Callers should check the returned result before deleting
        /// anything.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ConfirmDeleteRow (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string rowType)
        {
            return M0016 (msgMgr, rowType);
        }
        /// <summary>
        /// Tells the user that a schematic must be open before catalog components can be viewed. It
        /// takes no arguments and pairs the Error level with the Information type and an OK result.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0017 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            string msgSummary = "A schematic needs to be open to view components in the catalog.";
            string msgDesc =
"\r\n      The component catalog is associated with a schematic in a project. The components listed in the catalog are dependent on the libraries the project has defined and the currently selected device or family.\r\n    ";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0017", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0017", msgDesc);
            string msgText = String.Format(msgText_fmt);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0017", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0017",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Information,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Public forwarder to M0017 with no message arguments.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SchematicNotOpen (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            return M0017 (msgMgr);
        }
        /// <summary>
        /// Reports a symbol that could not be dropped because customizing it failed, with bindError
        /// in the parentheses. The built-in description has a CRLF and four spaces in the middle of
        /// a sentence, and that whitespace reaches ShowMsg unchanged.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0018 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string bindError)
        {
            string msgSummary = "Cannot drop this symbol; the symbol could not be customized. Error: ({0}).";
            string msgDesc =
"The symbol could not be constructed or customized for the parameters. The types in the project and the\r\n    types on the symbol do not match. Verify whether all the types and enumerations used in the symbol are present in the project.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0018", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0018", msgDesc);
            string msgText = String.Format(msgText_fmt, bindError);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0018", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0018",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Public forwarder that passes the bind error text to M0018.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult BindFailed (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string bindError)
        {
            return M0018 (msgMgr, bindError);
        }
        /// <summary>
        /// Reports a component preview that could not be drawn, with error in parentheses. Its
        /// description is close to M0018's, but the two use separate keys, so their stored texts
        /// can differ.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0019 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string error)
        {
            string msgSummary = "Cannot display component preview: ({0}).";
            string msgDesc =
"The symbol could not be constructed or customized. The types in the project and the types on the symbol\r\n    do not match. Verify whether all the types and enumerations used in the symbol are present in the project.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0019", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0019", msgDesc);
            string msgText = String.Format(msgText_fmt, error);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0019", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0019",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Public forwarder that passes the preview error to M0019.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CannotPreviewSymbol (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string error)
        {
            return M0019 (msgMgr, error);
        }
        /// <summary>
        /// Reports that the given shapes cannot form a closed shape, at Warning level with Modal
        /// type and an OK result. It takes no arguments, so the no-placeholder rule described for
        /// M0014 also applies to its stored summary.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0020 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            string msgSummary = "Cannot create closed shape from shapes provided.";
            string msgDesc =
"Unable to create a closed shape from the shapes provided. Select a different shape and try again.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0020", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0020", msgDesc);
            string msgText = String.Format(msgText_fmt);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0020", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0020",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Warning, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Public forwarder to M0020.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CannotCreateClosedShape (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            return M0020 (msgMgr);
        }
        /// <summary>
        /// Reports a component that has no documentation files. It uses Information as both level
        /// and type, with an OK result, and takes no arguments.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0021 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            string msgSummary = "The component does not have associated documentation.";
            string msgDesc =
"The component does not have any documentation files associated with it. Components can have data sheets and\r\n    related documentation in PDF or HTML formats.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0021", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0021", msgDesc);
            string msgText = String.Format(msgText_fmt);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0021", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0021",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Information, global::NorleNo.Common.Base.CyStsMsgType.Information,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Public forwarder to M0021.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult DocNotAvailable (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            return M0021 (msgMgr);
        }
        /// <summary>
        /// Asks whether to use a component that has no implementation. componentName is quoted at
        /// {0}, and the built-in summary has a newline and spaces in the middle of a sentence. The
        /// message uses Information level, Question type and OK_CANCEL, so the returned result
        /// tells the caller whether the user accepted.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0022 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string componentName)
        {
            string msgSummary = "Component \"{0}\" does not have an implementation. You will not be able to build your application until an\n    implementation is provided for this component. Do you still want to use this component?";
            string msgDesc =
"If a component does not have an implementation, dropping it on the schematic can cause the application\r\n    build to fail. The elaboration step in the build requires every component in the schematic to have an\r\n    implementation. The implementation could be a schematic, Verilog, API, etc.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0022", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0022", msgDesc);
            string msgText = String.Format(msgText_fmt, componentName);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0022", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0022",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Information, global::NorleNo.Common.Base.CyStsMsgType.Question,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK_CANCEL, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Forwards componentName to M0022. The caller should go ahead with the drop only according
        /// to the returned result.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ConfirmComponentDrop (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string componentName)
        {
            return M0022 (msgMgr, componentName);
        }
        /// <summary>
        /// Reports that no PDF reader could be launched, at Warning level with Modal type and an OK
        /// result. It takes no arguments, so its stored summary must contain no placeholders.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0025 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            string msgSummary = "Cannot launch PDF reader.";
            string msgDesc =
"Unable to launch a PDF reader.  Install a PDF reader and make sure that it is associated with PDF files.  Until this is done, this application will not be able to display component data sheets.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0025", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0025", msgDesc);
            string msgText = String.Format(msgText_fmt);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0025", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0025",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Warning, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Public forwarder to M0025.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CannotLaunchPDFReader (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            return M0025 (msgMgr);
        }
        /// <summary>
        /// Reports a failed copy, with item quoted at {0} and msg bracketed at {1}. For example,
        /// item "Page 2" with msg "access denied" gives The copy of item "Page 2" failed: (access
        /// denied).
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0026 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string item, string msg)
        {
            string msgSummary = "The copy of item \"{0}\" failed: ({1}).";
            string msgDesc =
"The document failed to copy. Address the error in the message and then retry the copy operation.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0026", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0026", msgDesc);
            string msgText = String.Format(msgText_fmt, item, msg);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0026", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0026",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Forwards item and msg in the order of the two placeholders.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CopyFailed (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string item, string msg)
        {
            return M0026 (msgMgr, item, msg);
        }
        /// <summary>
        /// Reports an attempt to delete a built-in parameter. It takes no arguments and uses Error
        /// level, Information type and an OK result.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0101 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            string msgSummary = "Built-in parameters cannot be deleted.";
            string msgDesc =
"An attempt was made to delete a built-in parameter. Built-in parameters cannot be removed from the set.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0101", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0101", msgDesc);
            string msgText = String.Format(msgText_fmt);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0101", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0101",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Information,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Internal forwarder to M0101.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CannotDeleteBuiltinParam (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            return M0101 (msgMgr);
        }
        /// <summary>
        /// Asks whether to save a newly generated symbol. It uses a YES_NO result set, so the
        /// returned result carries the user's answer. The built-in summary ends with a trailing
        /// space, which is part of the text passed on.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0102 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            string msgSummary = "A new symbol has been generated, do you want to save the changes to the symbol file? ";
            string msgDesc =
"If you choose to save, the old symbol will be permanently removed from the system. If you choose not to save, the new generated symbol will not be consistent with the rest of the system until it is saved.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0102", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0102", msgDesc);
            string msgText = String.Format(msgText_fmt);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0102", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0102",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Information,
                    global::NorleNo.Common.Base.CyStsMsgResult.YES_NO, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Public forwarder to M0102. The caller reads the yes or no answer from the returned
        /// result.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult GenerateSymbolSaveDialog (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            return M0102 (msgMgr);
        }
        /// <summary>
        /// Posts a notice about missing fonts in a schematic instead of opening a dialog. The
        /// message manager comes from set.MsgMgr, so a null set throws NullReferenceException
        /// before any text is built. ShowNotice receives the notice set, the project ID, the key,
        /// the filled text, the description, the locations and the agent, at Error level with
        /// Information type, and its CyStsMsg is returned.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsg M0103 (global::NorleNo.Common.Base.CyStsMsgNoticeSet set, Guid? projectID, object agent, System.Collections.Generic.IEnumerable<global::NorleNo.Common.Base.CyDocLoc> locs, string origfont, string replacedFont)
        {
            global::NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
            string msgSummary = "Font(s) \"{0}\" cannot be found on your machine. ";
            string msgDesc =
"The missing fonts have been replaced with \"{1}\". Saving the current schematic file will cause a permanent replacement of the missing fonts. If you prefer to use the original fonts, install them and reopen the schematic in PSoC Creator.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0103", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0103", msgDesc);
            // Both font names are passed in, but the built-in summary uses only {0}. String.Format
            // ignores arguments that have no placeholder, so a stored summary may also use {1}
            // without error.
            string msgText = String.Format(msgText_fmt, origfont, replacedFont);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0103", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            // ShowNotice takes msgText directly, along with locs and agent as given. projectID is
            // a nullable Guid and is forwarded whether or not it holds a value.
            return msgMgr.ShowNotice(
                set, projectID,
                "gde", "M0103",
                msgText, msgDesc_fmt,
                locs, agent,
                global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Information);
        }
        /// <summary>
        /// Forwards all six arguments to M0103 in order, with origfont before replacedFont.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsg SchematicMissingFontFamily (global::NorleNo.Common.Base.CyStsMsgNoticeSet set, Guid? projectID, object agent, System.Collections.Generic.IEnumerable<global::NorleNo.Common.Base.CyDocLoc> locs, string origfont, string replacedFont)
        {
            return M0103 (set, projectID, agent, locs, origfont, replacedFont);
        }
        /// <summary>
        /// Follows the same flow as M0103 for a symbol file instead of a schematic. It is posted
        /// under key M0104, so the two notices can carry different stored texts.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsg M0104 (global::NorleNo.Common.Base.CyStsMsgNoticeSet set, Guid? projectID, object agent, System.Collections.Generic.IEnumerable<global::NorleNo.Common.Base.CyDocLoc> locs, string origfont, string replacedFont)
        {
            global::NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
            string msgSummary = "Font(s) \"{0}\" cannot be found on your machine. ";
            string msgDesc =
"The missing fonts have been replaced with \"{1}\". Saving the current symbol file will cause a permanent replacement of the missing fonts. If you prefer to use the original fonts install them and reopen the symbol file in PSoC Creator.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0104", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0104", msgDesc);
            string msgText = String.Format(msgText_fmt, origfont, replacedFont);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0104", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            return msgMgr.ShowNotice(
                set, projectID,
                "gde", "M0104",
                msgText, msgDesc_fmt,
                locs, agent,
                global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Information);
        }
        /// <summary>
        /// Forwards all six arguments to M0104 in order.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsg SymbolMissingFontFamily (global::NorleNo.Common.Base.CyStsMsgNoticeSet set, Guid? projectID, object agent, System.Collections.Generic.IEnumerable<global::NorleNo.Common.Base.CyDocLoc> locs, string origfont, string replacedFont)
        {
            return M0104 (set, projectID, agent, locs, origfont, replacedFont);
        }
        /// <summary>
        /// Reports that fileName is read-only and that nothing will be saved, at Error level with
        /// Information type and an OK result. Its description uses tab indentation between CRLF
        /// line breaks.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0105 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string fileName)
        {
            string msgSummary = "The file \"{0}\" is read only. No changes will be saved.";
            string msgDesc =
"\r\n\t\t\tThe file you are trying to save is read-only. Change the file property to read-write if you want to\r\n\t\t\tsave this file. Otherwise, no changes will be saved to this file.\r\n\t\t";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0105", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0105", msgDesc);
            string msgText = String.Format(msgText_fmt, fileName);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0105", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0105",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Information,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Public forwarder that passes the file name to M0105.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnableToSaveReadOnlyFile (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string fileName)
        {
            return M0105 (msgMgr, fileName);
        }
        /// <summary>
        /// Reports a file that failed to load and will be left out of the update process, with
        /// fileName quoted at {0}. The level is Error, the type Information and the result OK.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0106 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string fileName)
        {
            string msgSummary = "Errors found while loading \"{0}\" file. This file would not be considered in the update process.";
            string msgDesc =
"The application encountered errors while loading the above mentioned schematic file. Hence the file would not be considered in the update process.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0106", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0106", msgDesc);
            string msgText = String.Format(msgText_fmt, fileName);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0106", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0106",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Information,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Public forwarder that passes the file name to M0106.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SchematicCannotBeLoaded (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string fileName)
        {
            return M0106 (msgMgr, fileName);
        }
        /// <summary>
        /// Asks for confirmation before all configure dialog sizes are reset. It takes no arguments
        /// and uses YES_NO, so the caller can act on the user's answer.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0107 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            string msgSummary = "This will reset all the component Configure dialogs back to their default sizes. Any custom sizes will be lost. Are you sure you want to continue?";
            string msgDesc =
"Once completed, this operation cannot be undone. All custom sizes will be lost.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0107", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0107", msgDesc);
            string msgText = String.Format(msgText_fmt);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0107", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0107",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Information,
                    global::NorleNo.Common.Base.CyStsMsgResult.YES_NO, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Public forwarder to M0107. The caller should reset the sizes only on a yes result.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ResettingCustomizerDialogSizes (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            return M0107 (msgMgr);
        }
        /// <summary>
        /// Reports a tuner that failed to open. instName is quoted at {0}, and message follows two
        /// spaces later at {1} with no brackets. For example, "Tune1" with "File missing." gives An
        /// error occurred while attempting to open the Tuner for "Tune1".  File missing.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0108 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string instName, string message)
        {
            string msgSummary = "An error occurred while attempting to open the Tuner for \"{0}\".  {1}";
            string msgDesc =
"An error occurred while opening a component tuner.  Verify the component can be tuned, and that the *.cytuner file is provided with the component.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0108", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0108", msgDesc);
            string msgText = String.Format(msgText_fmt, instName, message);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0108", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0108",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Forwards the instance name first and the message second to M0108.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult TunerCannotBeLoaded (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string instName, string message)
        {
            return M0108 (msgMgr, instName, message);
        }
        /// <summary>
        /// Reports a print failure with a description about a stopped print spooler service. The
        /// method name carries a suffix, but the key used for lookup, formatting and display is
        /// "M0109".
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0109_deprecated (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            string msgSummary = "An error occurred while attempting to print a document.";
            string msgDesc =
"\r\n      PSoC Creator detects that the \"Print Spooler service\" on your machine is currently not running. You can enable this service from the \"Computer Management\" window. Try to print again once you enable this service.\r\n    ";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0109", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0109", msgDesc);
            string msgText = String.Format(msgText_fmt);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0109", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0109",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Internal forwarder to M0109_deprecated.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PrintSpoolerServiceErr_deprecated (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            return M0109_deprecated (msgMgr);
        }
        /// <summary>
        /// Uses the same print failure summary as M0109_deprecated but with a description about no
        /// printer being installed. Its key is "M0110".
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0110_deprecated (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            string msgSummary = "An error occurred while attempting to print a document.";
            string msgDesc =
"\r\n      PSoC Creator detects that there is no printer currently installed on your computer. Try to print again once you installed a printer on your machine.\r\n    ";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0110", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0110", msgDesc);
            string msgText = String.Format(msgText_fmt);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0110", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0110",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Internal forwarder to M0110_deprecated.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NoPrinterInstalled_deprecated (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            return M0110_deprecated (msgMgr);
        }
        /// <summary>
        /// Reports that the application cannot close while a tuner instance is still running. It
        /// takes no arguments and uses Error level, Modal type and an OK result.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0111 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            string msgSummary = "PSoC Creator cannot be closed until all Tuner instances have been closed.";
            string msgDesc =
"\r\n      PSoC Creator has detected that a Tuner is still running.  This Tuner must be shut down before PSoC Creator can be closed.\r\n    ";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0111", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0111", msgDesc);
            string msgText = String.Format(msgText_fmt);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0111", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0111",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Internal forwarder to M0111.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult TunerStillRunning (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            return M0111 (msgMgr);
        }
        /// <summary>
        /// Reports a component search that found nothing. It takes no arguments and uses Error
        /// level with Information type and an OK result.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0112 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            string msgSummary = "No components found with the search string specified.";
            string msgDesc =
"There are no matching components with specified search string.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0112", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0112", msgDesc);
            string msgText = String.Format(msgText_fmt);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0112", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0112",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Information,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Internal forwarder to M0112.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NoSearchResult (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            return M0112 (msgMgr);
        }
        /// <summary>
        /// Reports that fileName is locked by another operation, so changes cannot be saved now. It
        /// uses the same level, type and result as M0105 and M0116, differing only in its text and
        /// key.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0113 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string fileName)
        {
            string msgSummary = "The file \"{0}\" is currently locked by another operation (build, debug, etc.). Changes cannot be saved at this time.";
            string msgDesc =
"The file you are trying to save is currently locked. This is most likely do to the project it is in being in the middle of a build or debug session. Once the operation that is locking the file is finished, the changes can then be saved.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0113", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0113", msgDesc);
            string msgText = String.Format(msgText_fmt, fileName);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0113", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0113",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Information,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Public forwarder that passes the locked file name to M0113.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnableToSaveLockedFile (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string fileName)
        {
            return M0113 (msgMgr, fileName);
        }
        /// <summary>
        /// Reports a page name that already exists in the schematic. Verbatim strings are used, so
        /// backslashes would be literal, but {0} is still a placeholder for String.Format. pageName
        /// is not quoted, so Main gives A page with the name Main already exists in the current
        /// schematic.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0114 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pageName)
        {
            string msgSummary = @"A page with the name {0} already exists in the current schematic. Choose a unique name to continue with the rename.";
            string msgDesc =
@"The pages in a single schematic must each have a unique name. Page names are not allowed to differ only by case. Choose a unique name to continue with the rename.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0114", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0114", msgDesc);
            string msgText = String.Format(msgText_fmt, pageName);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0114", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0114",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Public forwarder that passes the duplicate page name to M0114.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult DuplicatePageNameInSchematic (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pageName)
        {
            return M0114 (msgMgr, pageName);
        }
        /// <summary>
        /// Reports that no component updates are available. It takes no arguments and uses Error
        /// level, Information type and an OK result.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0115 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            string msgSummary = "The design is up to date. There are no component updates available.";
            string msgDesc =
"\r\n\t\t\t\tAll components in the selected project(s) are up to date. You may manually bring up the\r\n\t\t\t\tComponent Update Tool by selecting \"Update Components\" from the Project menu.\r\n\t\t";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0115", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0115", msgDesc);
            string msgText = String.Format(msgText_fmt);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0115", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0115",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Information,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Internal forwarder to M0115.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NoComponentsRequireUpdates (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            return M0115 (msgMgr);
        }
        /// <summary>
        /// Reports that fileName lies in the install directory and that nothing will be saved to
        /// it. The level is Error, the type Information and the result OK.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0116 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string fileName)
        {
            string msgSummary = "The file \"{0}\" is located in the PSoC Creator install directory. No changes will be saved.";
            string msgDesc =
"\r\n\t\t\tThe file you are trying to save is part of the PSoC Creator install. No changes can be saved to this file.\r\n\t\t";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0116", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0116", msgDesc);
            string msgText = String.Format(msgText_fmt, fileName);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0116", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0116",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Information,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Public forwarder that passes the file name to M0116.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnableToSaveInstalledFile (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string fileName)
        {
            return M0116 (msgMgr, fileName);
        }
        /// <summary>
        /// The only dialog message here that supplies a custom UI object: custUI goes into
        /// ShowMsg's sixth slot, where every other dialog passes null. The summary and description
        /// hold the same sentences, the summary with bare LF breaks and the description with CRLF.
        /// Neither has placeholders.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0117 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, ComponentUpdateTool.AlleMexUpdateWarnDialog custUI)
        {
            string msgSummary =
"\n      You are updating a bootloader/bootloadable project to use allemex_v3.0. You must add a corresponding bootloader/bootloadable component to your top design schematic. Then, configure the component appropriately.\n    ";
            string msgDesc =
"\r\n      You are updating a bootloader/bootloadable project to use allemex_v3.0. You must add a corresponding bootloader/bootloadable component to your top design schematic. Then, configure the component appropriately.\r\n    ";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0117", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0117", msgDesc);
            string msgText = String.Format(msgText_fmt);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0117", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0117",
                    msgSummaryText, msgText, msgDesc_fmt, custUI,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Information,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Forwards custUI to M0117 exactly as given.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult AlleMexUpdated (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, ComponentUpdateTool.AlleMexUpdateWarnDialog custUI)
        {
            return M0117 (msgMgr, custUI);
        }
        /// <summary>
        /// Reports a file that could not be opened from disk, under key "M00118". That key is
        /// distinct from the "M0118" used by the blank page name message below. As in M0004,
        /// msgSrcFile goes to CyFormatMsg with UseFile and only errorMsg is formatted.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M00118 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgSrcFile, string errorMsg)
        {
            string msgSummary = "Unable to open file from disk: ({0})";
            string msgDesc =
"An error occurred trying to open a file from disk.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M00118", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M00118", msgDesc);
            string msgText = String.Format(msgText_fmt, errorMsg);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M00118", global::NorleNo.Common.Base.CyStsMsgFormat.UseFile, msgText, msgSrcFile);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M00118",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Forwards the file and then the error text to M00118.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ErrorOpeningFile (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgSrcFile, string errorMsg)
        {
            return M00118 (msgMgr, msgSrcFile, errorMsg);
        }
        /// <summary>
        /// Reports a blank page name. It takes no arguments and uses Error level, Modal type and an
        /// OK result.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0118 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            string msgSummary = "A page name may not be blank.";
            string msgDesc =
"The page names in a schematic must have at least one non-space character.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0118", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0118", msgDesc);
            string msgText = String.Format(msgText_fmt);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0118", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0118",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Forwards to M0118. The name is kept exactly as spelled because callers refer to it.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult VaccuousPageNameInSchematic (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr)
        {
            return M0118 (msgMgr);
        }
        /// <summary>
        /// Reports that an internal command line argument was applied. cmdLineArg fills {0}
        /// unquoted and msg is appended at {1}, so "-x" with "Logging on." gives The command line
        /// argument -x has been applied. This is for internal use only. Logging on.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0120 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string cmdLineArg, string msg)
        {
            string msgSummary = "The command line argument {0} has been applied. This is for internal use only. {1}";
            string msgDesc =
"This message is a visual reminder that an internal only command line argument has been applied to the application.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0120", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0120", msgDesc);
            string msgText = String.Format(msgText_fmt, cmdLineArg, msg);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0120", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0120",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Information,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Forwards the argument text and then the extra message to M0120.
        /// </summary>
        internal static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InternalOnlyCommandLineArgUsed (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string cmdLineArg, string msg)
        {
            return M0120 (msgMgr, cmdLineArg, msg);
        }
        /// <summary>
        /// Reports a datasheet that could not be opened, with component quoted at {0} and errMsg
        /// bracketed at {1}. The level is Error, the type Modal and the result OK.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0121 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string component, string errMsg)
        {
            string msgSummary = "Unable to open the datasheet for \"{0}\": ({1})";
            string msgDesc =
"The attempt to open the datasheet for the specified component failed.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0121", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0121", msgDesc);
            string msgText = String.Format(msgText_fmt, component, errMsg);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0121", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0121",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Public forwarder that passes the component name and error text to M0121.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CannotOpenDataSheet (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string component, string errMsg)
        {
            return M0121 (msgMgr, component, errMsg);
        }
        /// <summary>
        /// Shows errMsg as the whole summary, because the built-in format is just {0}. Argument
        /// text is not parsed a second time, so braces inside errMsg appear literally: "Value {x}
        /// invalid" is shown as written.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0122 (global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string errMsg)
        {
            string msgSummary = "{0}";
            string msgDesc =
"The current step in the component update tool contains errors. You cannot continue to the next page until they are fixed. See the error message for details.";
            string msgText_fmt = msgMgr.GetLocalizedSummary("gde", "M0122", msgSummary);
            string msgDesc_fmt = msgMgr.GetLocalizedDesc("gde", "M0122", msgDesc);
            string msgText = String.Format(msgText_fmt, errMsg);
            global::NorleNo.Common.Base.CyDocLoc msgSrcLoc;
            string msgSummaryText = msgMgr.CyFormatMsg (out msgSrcLoc, "gde", "M0122", global::NorleNo.Common.Base.CyStsMsgFormat.UseSummary, msgText);
            global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult retVal =
                msgMgr.ShowMsg (
                    "gde", "M0122",
                    msgSummaryText, msgText, msgDesc_fmt, null,
                    global::NorleNo.Common.Base.CyStsMsgLevel.Error, global::NorleNo.Common.Base.CyStsMsgType.Modal,
                    global::NorleNo.Common.Base.CyStsMsgResult.OK, msgSrcLoc);
            return retVal;
        }
        /// <summary>
        /// Declared with this on msgMgr, so callers can write msgMgr.CannotContinueInCut(errMsg).
        /// An extension call on a null reference still enters this method, because extension calls
        /// do no null check of their own.
        /// </summary>
        public static global::NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CannotContinueInCut (this global::NorleNo.Common.Base.CyStsMsgMgr msgMgr, string errMsg)
        {
            return M0122 (msgMgr, errMsg);
        }
#endregion //MESSAGES
    }
}
