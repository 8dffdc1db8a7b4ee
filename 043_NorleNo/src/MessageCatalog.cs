namespace NorleNo
{
    using NorleNo.Common.Base;
    using NorleNo.Common.Base.Controls;
    using CyDialogResult = NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult;


    /// <summary>
    /// Status messages shown to the user by the application.
    /// </summary>
    internal static class MessageCatalog
    {
        /// <summary>
        /// A message to inform users that a file passed on the command line could not be opened.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="msgSrcFile">The source file where the message occurred.</param>
        /// <param name="errMsg">The error message of the file</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ShowOpenFileFailed(CyStsMsgMgr msgMgr, string msgSrcFile, string errMsg)
        {
            // The default English template fills {0} with errMsg, not with the path. For example,
            // an errMsg of "Access denied" becomes "File cannot be opened: (Access denied)".
            string MsgDefaultByLayer = "File cannot be opened: ({0})";

            string descDefaultByLayer = "You passed a -open flag on the command line to open the specified file, but the file could not be opened. To attempt to open the file again go to the File &gt; Open menu and select the file once more.";

            string MsgDefaultByID = msgMgr.GetLocalizedSummary("cyd", "M0002", MsgDefaultByLayer);
            string descDefaultByID = msgMgr.GetLocalizedDesc("cyd", "M0002", descDefaultByLayer);

            // The localized summary is used as the format template, so a translation must keep the
            // {0} placeholder. If it contains an unbalanced brace, string.Format throws
            // FormatException before any dialog is shown.
            string msgBody = string.Format(MsgDefaultByID, errMsg);
            CyDocLoc locationLink;
            // Unlike the other messages in this class, this one uses FMT_FATAL_CODE and passes
            // msgSrcFile, so the formatted text can point at the file that failed. CyFormatMsg
            // also fills locationLink, which is handed on to ShowMsg.
            string msg = msgMgr.CyFormatMsg(out locationLink, "cyd", "M0002", CyStsMsgFormat.FMT_FATAL_CODE, msgBody, msgSrcFile);
            // The summary and description are looked up under the same "cyd"/"M0002" pair that the
            // dialog is shown with. Keep the pair identical in all three calls so the localized
            // text matches the shown message.
            return msgMgr.ShowMsg("cyd", "M0002", msg, msgBody, descDefaultByID, null, CyStsMsgLevel.WRN_FYI, CyStsMsgType.NO_DECISION, CyStsMsgResult.OK, locationLink);
        }

        /// <summary>
        /// A message to inform users that a file passed on the command line could not be opened.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="msgSrcFile">The source file where the message occurred.</param>
        /// <param name="errMsg">The error message of the file</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult CannotOpenFile(CyStsMsgMgr msgMgr, string msgSrcFile, string errMsg)
        {
            // This is an alias that only forwards, so callers under either name get the same M0002
            // dialog.
            return ShowOpenFileFailed(msgMgr, msgSrcFile, errMsg);
        }

        /// <summary>
        /// A message to inform users that they passed a bad argument on the command line.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="option">The option that was unrecognized.</param>
        /// <param name="productName">The name of the product.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ShowUnrecognizedOption(CyStsMsgMgr msgMgr, string option, string productName)
        {
            string MsgDefaultByLayer = "The command line options '{0}' was not recognized as a {1} command line option.";

            string descDefaultByLayer = "An option found on the command line was not recognized.";

            string MsgDefaultByID = msgMgr.GetLocalizedSummary("cyd", "M0003", MsgDefaultByLayer);
            string descDefaultByID = msgMgr.GetLocalizedDesc("cyd", "M0003", descDefaultByLayer);

            // Arguments are positional: option fills {0} and productName fills {1}. A localized
            // template that reorders them must use the same indexes.
            string msgBody = string.Format(MsgDefaultByID, option, productName);
            CyDocLoc locationLink;
            string msg = msgMgr.CyFormatMsg(out locationLink, "cyd", "M0003", CyStsMsgFormat.FMT_INFO_CODE, msgBody);
            // This message is shown at INF_NONE level with an OK result, so the returned result
            // carries no real choice.
            return msgMgr.ShowMsg("cyd", "M0003", msg, msgBody, descDefaultByID, null, CyStsMsgLevel.INF_NONE, CyStsMsgType.OK, CyStsMsgResult.OK, locationLink);
        }

        /// <summary>
        /// A message to inform users that they passed a bad argument on the command line.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="option">The option that was unrecognized.</param>
        /// <param name="productName">The name of the product.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult CmdLineArgNotRecognized(CyStsMsgMgr msgMgr, string option, string productName)
        {
            // This is an alias that only forwards to ShowUnrecognizedOption.
            return ShowUnrecognizedOption(msgMgr, option, productName);
        }

        /// <summary>
        /// A message to inform users that a file specified on the command line can't be found on disk
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="file">The file in question.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ShowFileNotFound(CyStsMsgMgr msgMgr, string file)
        {
            // The 260 in the text is only wording inside the template. This method checks no path
            // length itself.
            string MsgDefaultByLayer = "Cannot open file '{0}'; either the path exceeds 260 characters, or it does not exist on the file system.";

            string descDefaultByLayer = "You passed a -open flag on the command line to open a specified file. The file could not be found at the location specified on the file system. To attempt to open the file again go to the File &gt; Open menu and select the file once more.";

            string MsgDefaultByID = msgMgr.GetLocalizedSummary("cyd", "M0005", MsgDefaultByLayer);
            string descDefaultByID = msgMgr.GetLocalizedDesc("cyd", "M0005", descDefaultByLayer);

            // If file is null, string.Format puts an empty string into {0} and does not throw.
            string msgBody = string.Format(MsgDefaultByID, file);
            CyDocLoc locationLink;
            string msg = msgMgr.CyFormatMsg(out locationLink, "cyd", "M0005", CyStsMsgFormat.FMT_INFO_CODE, msgBody);
            return msgMgr.ShowMsg("cyd", "M0005", msg, msgBody, descDefaultByID, null, CyStsMsgLevel.INF_NONE, CyStsMsgType.OK, CyStsMsgResult.OK, locationLink);
        }

        /// <summary>
        /// A message to inform users that a file specified on the command line can't be found on disk
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="file">The file in question.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult NoSuchFileOnDisk(CyStsMsgMgr msgMgr, string file)
        {
            // This is an alias that only forwards to ShowFileNotFound.
            return ShowFileNotFound(msgMgr, file);
        }

        /// <summary>
        /// A message to inform users that exception causes the crash in the application.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="custUI">The custom exception catcher panel.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ShowFatalError(CyStsMsgMgr msgMgr, NorleNo.CyExceptionCatcher custUI)
        {
            string MsgDefaultByLayer = "Internal Error: A fatal problem has occurred. The application will close now.";

            string descDefaultByLayer = "An unhandled exception was thrown from within this application. Any unsaved work may be lost. Contact customer support.";

            string MsgDefaultByID = msgMgr.GetLocalizedSummary("cyd", "M0006", MsgDefaultByLayer);
            string descDefaultByID = msgMgr.GetLocalizedDesc("cyd", "M0006", descDefaultByLayer);

            // String.Format is called with no arguments, so the localized summary must not contain
            // placeholders or single braces. Any brace would make it throw, and this happens while
            // the fatal error is being reported.
            string msgBody = string.Format(MsgDefaultByID);
            CyDocLoc locationLink;
            string msg = msgMgr.CyFormatMsg(out locationLink, "cyd", "M0006", CyStsMsgFormat.FMT_INFO_CODE, msgBody);
            // Passing custUI with the DETAILS type lets the exception catcher panel appear inside
            // the dialog. The other messages that pass null show no custom panel.
            return msgMgr.ShowMsg("cyd", "M0006", msg, msgBody, descDefaultByID, custUI, CyStsMsgLevel.INF_NONE, CyStsMsgType.DETAILS, CyStsMsgResult.OK, locationLink);
        }

        /// <summary>
        /// A message to inform users that exception causes the crash in the application.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="custUI">The custom exception catcher panel.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ExceptionCatcher(CyStsMsgMgr msgMgr, NorleNo.CyExceptionCatcher custUI)
        {
            // This is an alias that only forwards to ShowFatalError.
            return ShowFatalError(msgMgr, custUI);
        }

        /// <summary>
        /// A message to inform users that component feedback user data is corrupted, but we continue nevertheless, and assume empty (initialized) user data.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="detail">The detail of the error</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ShowComponentDataError(CyStsMsgMgr msgMgr, string detail)
        {
            string MsgDefaultByLayer = "Error loading component feedback user data: {0}.";

            string descDefaultByLayer = "Your components usage data is either missing or corrupted. This data is used to generate components NPS survey in the feedback tab. It should not affect your other user experience.";

            string MsgDefaultByID = msgMgr.GetLocalizedSummary("cyd", "M0007", MsgDefaultByLayer);
            string descDefaultByID = msgMgr.GetLocalizedDesc("cyd", "M0007", descDefaultByLayer);

            // If detail already ends with a period, the default template adds a second one after
            // it, so "bad xml." becomes "...: bad xml..".
            string msgBody = string.Format(MsgDefaultByID, detail);
            CyDocLoc locationLink;
            string msg = msgMgr.CyFormatMsg(out locationLink, "cyd", "M0007", CyStsMsgFormat.FMT_INFO_CODE, msgBody);
            // NO_DECISION with OK means the caller keeps running after the notice. The result is
            // not a choice about whether to continue.
            return msgMgr.ShowMsg("cyd", "M0007", msg, msgBody, descDefaultByID, null, CyStsMsgLevel.INF_NONE, CyStsMsgType.NO_DECISION, CyStsMsgResult.OK, locationLink);
        }

        /// <summary>
        /// A message to inform users that component feedback user data is corrupted, but we continue nevertheless, and assume empty (initialized) user data.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="detail">The detail of the error</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ErrorCompUserData(CyStsMsgMgr msgMgr, string detail)
        {
            // This is an alias that only forwards to ShowComponentDataError.
            return ShowComponentDataError(msgMgr, detail);
        }

        /// <summary>
        /// A message to inform users that the feedback file content is invalid.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="fileName">The file name of the survey xml</param>
        /// <param name="detail">The detail of the error</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ShowInvalidSurveyFile(CyStsMsgMgr msgMgr, string fileName, string detail)
        {
            string MsgDefaultByLayer = "Error parsing the selected file \"{0}\" content.";

            string descDefaultByLayer = "An error occurred when trying to parse the select component feedback survey data.";

            string MsgDefaultByID = msgMgr.GetLocalizedSummary("cyd", "M0008", MsgDefaultByLayer);
            string descDefaultByID = msgMgr.GetLocalizedDesc("cyd", "M0008", descDefaultByLayer);

            // Two arguments are passed, but the default template only uses {0}. String.Format
            // ignores unused extra arguments, so detail appears only if a localized template
            // contains {1}.
            string msgBody = string.Format(MsgDefaultByID, fileName, detail);
            CyDocLoc locationLink;
            string msg = msgMgr.CyFormatMsg(out locationLink, "cyd", "M0008", CyStsMsgFormat.FMT_INFO_CODE, msgBody);
            return msgMgr.ShowMsg("cyd", "M0008", msg, msgBody, descDefaultByID, null, CyStsMsgLevel.INF_NONE, CyStsMsgType.NO_DECISION, CyStsMsgResult.OK, locationLink);
        }

        /// <summary>
        /// A message to inform users that the feedback file content is invalid.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="fileName">The file name of the survey xml</param>
        /// <param name="detail">The detail of the error</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult InvalidFileContent(CyStsMsgMgr msgMgr, string fileName, string detail)
        {
            // This is an alias that only forwards to ShowInvalidSurveyFile.
            return ShowInvalidSurveyFile(msgMgr, fileName, detail);
        }

        /// <summary>
        /// A message to inform users that they need to register first before sending feedback.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ShowRegisterPrompt(CyStsMsgMgr msgMgr)
        {
            string MsgDefaultByLayer = "Please register with Fabrikam before providing your feedback.";

            string descDefaultByLayer = "The PSoC Creator team keeps a database of user inputs for use in planning new releases. In order for your data to go into this database, we need you to register on the Fabrikam website. If you don't wish to do this, feel free to email your feedback to creator_feedback@fabrikam.example. If you need technical help right away, please file a support case at http://fabrikam.example/support ";

            string MsgDefaultByID = msgMgr.GetLocalizedSummary("cyd", "M0009", MsgDefaultByLayer);
            string descDefaultByID = msgMgr.GetLocalizedDesc("cyd", "M0009", descDefaultByLayer);

            // There are no format arguments, so the localized text must be free of braces or
            // string.Format will throw.
            string msgBody = string.Format(MsgDefaultByID);
            CyDocLoc locationLink;
            string msg = msgMgr.CyFormatMsg(out locationLink, "cyd", "M0009", CyStsMsgFormat.FMT_INFO_CODE, msgBody);
            // DETAILS lets the user expand the longer description. No custom panel is passed.
            return msgMgr.ShowMsg("cyd", "M0009", msg, msgBody, descDefaultByID, null, CyStsMsgLevel.INF_NONE, CyStsMsgType.DETAILS, CyStsMsgResult.OK, locationLink);
        }

        /// <summary>
        /// A message to inform users that they need to register first before sending feedback.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult RegisterRequired(CyStsMsgMgr msgMgr)
        {
            // This is an alias that only forwards to ShowRegisterPrompt.
            return ShowRegisterPrompt(msgMgr);
        }

        /// <summary>
        /// A message to inform users that the creator feedback system may not work because username/password is wrong or network issue.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="errorDetails">The error details returned from server, e.g. "The remote server returned an error: (401) Unauthorized.".</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ShowSubmitFailure(CyStsMsgMgr msgMgr, string errorDetails)
        {
            string MsgDefaultByLayer = "There was an error when sending your feedback to Fabrikam. Your feedback won't be recorded at this time. Detailed Error message: {0}";

            string descDefaultByLayer = "PSoC Creator can't send your feedback to Fabrikam at this time. The error occurs for varies reasons. You can refer to the detailed error message and try to fix the problem, and then try again.";

            string MsgDefaultByID = msgMgr.GetLocalizedSummary("cyd", "M0010", MsgDefaultByLayer);
            string descDefaultByID = msgMgr.GetLocalizedDesc("cyd", "M0010", descDefaultByLayer);

            // errorDetails is inserted verbatim into {0} at the end of the sentence. A null value
            // leaves the text ending at "message: ".
            string msgBody = string.Format(MsgDefaultByID, errorDetails);
            CyDocLoc locationLink;
            string msg = msgMgr.CyFormatMsg(out locationLink, "cyd", "M0010", CyStsMsgFormat.FMT_INFO_CODE, msgBody);
            return msgMgr.ShowMsg("cyd", "M0010", msg, msgBody, descDefaultByID, null, CyStsMsgLevel.INF_NONE, CyStsMsgType.NO_DECISION, CyStsMsgResult.OK, locationLink);
        }

        /// <summary>
        /// A message to inform users that the creator feedback system may not work because username/password is wrong or network issue.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="errorDetails">The error details returned from server, e.g. "The remote server returned an error: (401) Unauthorized.".</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult FailToSubmit(CyStsMsgMgr msgMgr, string errorDetails)
        {
            // This is an alias that only forwards to ShowSubmitFailure.
            return ShowSubmitFailure(msgMgr, errorDetails);
        }

        /// <summary>
        /// A message to inform users that Creator fails to open a specified webpage.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="url">The specified webpage url that cannot be opend.</param>
        /// <param name="errorDetails">The error details.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ShowOpenWebpageError(CyStsMsgMgr msgMgr, string url, string errorDetails)
        {
            string MsgDefaultByLayer = "Failed to open the webpage \\\"{0}\\\" in your default web browser: ({1})";

            string descDefaultByLayer = "Creator fails to open the requested webpage.";

            string MsgDefaultByID = msgMgr.GetLocalizedSummary("cyd", "M0011", MsgDefaultByLayer);
            string descDefaultByID = msgMgr.GetLocalizedDesc("cyd", "M0011", descDefaultByLayer);

            // url fills {0} and errorDetails fills {1}. Both are inserted as given, with no
            // escaping.
            string msgBody = string.Format(MsgDefaultByID, url, errorDetails);
            CyDocLoc locationLink;
            string msg = msgMgr.CyFormatMsg(out locationLink, "cyd", "M0011", CyStsMsgFormat.FMT_INFO_CODE, msgBody);
            return msgMgr.ShowMsg("cyd", "M0011", msg, msgBody, descDefaultByID, null, CyStsMsgLevel.INF_NONE, CyStsMsgType.NO_DECISION, CyStsMsgResult.OK, locationLink);
        }

        /// <summary>
        /// A message to inform users that Creator fails to open a specified webpage.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="url">The specified webpage url that cannot be opend.</param>
        /// <param name="errorDetails">The error details.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ErrorOpenWebpage(CyStsMsgMgr msgMgr, string url, string errorDetails)
        {
            // This is an alias that only forwards to ShowOpenWebpageError.
            return ShowOpenWebpageError(msgMgr, url, errorDetails);
        }

        /// <summary>
        /// A message to inform users that Creator could not create a new email for their feedback.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ShowEmailCreateError(CyStsMsgMgr msgMgr)
        {
            // The summary and description defaults are the same text, so without a localized
            // description the dialog shows it twice.
            string MsgDefaultByLayer = "Creator was unable to create a new email instance; please send feedback to the listed address manually.";

            string descDefaultByLayer = "Creator was unable to create a new email instance; please send feedback to the listed address manually.";

            string MsgDefaultByID = msgMgr.GetLocalizedSummary("cyd", "M0012", MsgDefaultByLayer);
            string descDefaultByID = msgMgr.GetLocalizedDesc("cyd", "M0012", descDefaultByLayer);

            // With no arguments passed, the localized summary must not contain braces.
            string msgBody = string.Format(MsgDefaultByID);
            CyDocLoc locationLink;
            string msg = msgMgr.CyFormatMsg(out locationLink, "cyd", "M0012", CyStsMsgFormat.FMT_INFO_CODE, msgBody);
            return msgMgr.ShowMsg("cyd", "M0012", msg, msgBody, descDefaultByID, null, CyStsMsgLevel.INF_NONE, CyStsMsgType.NO_DECISION, CyStsMsgResult.OK, locationLink);
        }

        /// <summary>
        /// A message to inform users that Creator could not create a new email for their feedback.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult EmailFailed(CyStsMsgMgr msgMgr)
        {
            // This is an alias that only forwards to ShowEmailCreateError.
            return ShowEmailCreateError(msgMgr);
        }

        /// <summary>
        /// A message to inform user that they need to provide a rating for us.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ShowMissingRatingNotice(CyStsMsgMgr msgMgr)
        {
            string MsgDefaultByLayer = "You must rate the component for Fabrikam to see your feedback. A rating of \"No Opinion\" is acceptable.";

            string descDefaultByLayer = "PSoC Creator can't send your feedback to Fabrikam at this time. Additional feedback cannot be accepted without a rating being provided.";

            string MsgDefaultByID = msgMgr.GetLocalizedSummary("cyd", "M0013", MsgDefaultByLayer);
            string descDefaultByID = msgMgr.GetLocalizedDesc("cyd", "M0013", descDefaultByLayer);

            // With no arguments passed, a brace in the localized text would throw.
            string msgBody = string.Format(MsgDefaultByID);
            CyDocLoc locationLink;
            string msg = msgMgr.CyFormatMsg(out locationLink, "cyd", "M0013", CyStsMsgFormat.FMT_INFO_CODE, msgBody);
            return msgMgr.ShowMsg("cyd", "M0013", msg, msgBody, descDefaultByID, null, CyStsMsgLevel.INF_NONE, CyStsMsgType.NO_DECISION, CyStsMsgResult.OK, locationLink);
        }

        /// <summary>
        /// A message to inform user that they need to provide a rating for us.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult MissingRating(CyStsMsgMgr msgMgr)
        {
            // This is an alias that only forwards to ShowMissingRatingNotice.
            return ShowMissingRatingNotice(msgMgr);
        }

        /// <summary>
        /// A message to inform user that no feedback was entered to submit.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ShowNoFeedbackNotice(CyStsMsgMgr msgMgr)
        {
            string MsgDefaultByLayer = "No feedback has been provided to submit.";

            string descDefaultByLayer = "PSoC Creator can't send your feedback to Fabrikam at this time. No feedback has been entered.";

            string MsgDefaultByID = msgMgr.GetLocalizedSummary("cyd", "M0014", MsgDefaultByLayer);
            string descDefaultByID = msgMgr.GetLocalizedDesc("cyd", "M0014", descDefaultByLayer);

            // With no arguments passed, the localized summary must be free of braces.
            string msgBody = string.Format(MsgDefaultByID);
            CyDocLoc locationLink;
            string msg = msgMgr.CyFormatMsg(out locationLink, "cyd", "M0014", CyStsMsgFormat.FMT_INFO_CODE, msgBody);
            return msgMgr.ShowMsg("cyd", "M0014", msg, msgBody, descDefaultByID, null, CyStsMsgLevel.INF_NONE, CyStsMsgType.NO_DECISION, CyStsMsgResult.OK, locationLink);
        }

        /// <summary>
        /// A message to inform user that no feedback was entered to submit.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult NoFeebackProvided(CyStsMsgMgr msgMgr)
        {
            // This is an alias that only forwards to ShowNoFeedbackNotice.
            return ShowNoFeedbackNotice(msgMgr);
        }

        /// <summary>
        /// A message to ask the user whether they have time to take a survey.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="custUI">The CyInfoBox custom UI panel.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ShowSurveyPrompt(CyStsMsgMgr msgMgr, NorleNo.Common.Base.Controls.CyInfoBox custUI)
        {
            string MsgDefaultByLayer = "Do you have time to take a 5 minute survey on PSoC Creator?";

            string descDefaultByLayer = "Please take this opportunity to provide valuable feedback.";

            string MsgDefaultByID = msgMgr.GetLocalizedSummary("cyd", "M0015", MsgDefaultByLayer);
            string descDefaultByID = msgMgr.GetLocalizedDesc("cyd", "M0015", descDefaultByLayer);

            // With no arguments passed, a brace in the localized text would make string.Format
            // throw before the prompt appears.
            string msgBody = string.Format(MsgDefaultByID);
            CyDocLoc locationLink;
            string msg = msgMgr.CyFormatMsg(out locationLink, "cyd", "M0015", CyStsMsgFormat.FMT_INFO_CODE, msgBody);
            // This is the only message here that uses YES_NO, so the returned CyDialogResult
            // carries the user's answer. Callers should branch on it. The CyInfoBox panel is shown
            // through DETAILS.
            return msgMgr.ShowMsg("cyd", "M0015", msg, msgBody, descDefaultByID, custUI, CyStsMsgLevel.INF_NONE, CyStsMsgType.DETAILS, CyStsMsgResult.YES_NO, locationLink);
        }

        /// <summary>
        /// A message to ask the user whether they have time to take a survey.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="custUI">The CyInfoBox custom UI panel.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult AchievementBasedSurvey(CyStsMsgMgr msgMgr, NorleNo.Common.Base.Controls.CyInfoBox custUI)
        {
            // This is an alias that only forwards to ShowSurveyPrompt.
            return ShowSurveyPrompt(msgMgr, custUI);
        }

        /// <summary>
        /// A message to inform users that the command line argument was missing an additional value.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="option">The option that was missing an additional value.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult ShowMissingArgValue(CyStsMsgMgr msgMgr, string option)
        {
            string MsgDefaultByLayer = "The command line option '{0}' requires an additional value argument which was not provided.";

            string descDefaultByLayer = "The command line arguments are missing.";

            string MsgDefaultByID = msgMgr.GetLocalizedSummary("cyd", "M0016", MsgDefaultByLayer);
            string descDefaultByID = msgMgr.GetLocalizedDesc("cyd", "M0016", descDefaultByLayer);

            // option fills {0}. If option is null, the quotes in the default template end up
            // empty.
            string msgBody = string.Format(MsgDefaultByID, option);
            CyDocLoc locationLink;
            string msg = msgMgr.CyFormatMsg(out locationLink, "cyd", "M0016", CyStsMsgFormat.FMT_INFO_CODE, msgBody);
            return msgMgr.ShowMsg("cyd", "M0016", msg, msgBody, descDefaultByID, null, CyStsMsgLevel.INF_NONE, CyStsMsgType.NO_DECISION, CyStsMsgResult.OK, locationLink);
        }

        /// <summary>
        /// A message to inform users that the command line argument was missing an additional value.
        /// </summary>
        /// <param name="msgMgr">Creator message manager data structure.</param>
        /// <param name="option">The option that was missing an additional value.</param>
        /// <returns>The CyDialogResult structure that represents the decision the user made.</returns>
        internal static CyDialogResult CmdLineArgMissing(CyStsMsgMgr msgMgr, string option)
        {
            // This is an alias that only forwards to ShowMissingArgValue.
            return ShowMissingArgValue(msgMgr, option);
        }
    }
}
