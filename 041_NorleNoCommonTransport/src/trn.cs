/*
 * Shows the transport layer's user-facing messages through a CyStsMsgMgr, one message each for IDs
 * M0001 to M0006 under the component key "trn". Every Show method follows the same order. It looks
 * up a localized summary and description, passing built-in English text, then fills the summary's
 * placeholders with the caller's arguments. CyFormatMsg then builds the full message and a
 * document location, and ShowMsg displays it at UI_TEST level with an OK result. Each
 * shorter-named method forwards its arguments unchanged to one Show method, so both names give
 * identical dialogs.
 */
using System.Diagnostics;
using NorleNo.Common.Base;
using System.Windows.Forms;

namespace NorleNo.Common.Transport
{
    public static class trn
    {
        #region object model functions

        /// <summary>
        /// Message M0001, reported as ERROR: deviceName fills {0} and firmware fills {1}.
        /// </summary>
        public static CyStsMsgDisp.CyDialogResult ShowOutdatedFirmwareDialog(CyStsMsgMgr msgMgr, string deviceName, string firmware)
        {
            string msgFormatLoc = "The attached device \"{0}\" has firmware version \"{1}\", which is outdated. It must be updated through PSoC Programmer before it can be used.";
            string msgDescLoc = "The attached device has a version of firmware that could cause problems if it were used. It has been flagged as invalid and cannot be used unless upgraded.  Launch PSoC Programmer to reprogram the device with a newer version of firmware. Once reprogrammed, it can be used.";

            // Summary and description are fetched with the same component and ID pair, so the two
            // texts always describe one message.
            string strSummary = msgMgr.GetLocalizedSummary("trn", "M0001", msgFormatLoc);
            string strDescription = msgMgr.GetLocalizedDesc("trn", "M0001", msgDescLoc);

            // Formatting runs after the lookup so the localized text receives the arguments.
            // string.Format throws FormatException if that text names an index with no argument,
            // such as {2} here.
            string strSummarySub = string.Format(strSummary, deviceName, firmware);

            CyDocLoc docLoc;
            // docLoc is only produced here and must be passed on to ShowMsg below.
            string strMsg = msgMgr.CyFormatMsg(out docLoc, "trn", "M0001",
               CyStsMsgFormat.REPLACE_STS_COMMENT,
               strSummarySub);

            // The substituted summary travels both inside strMsg and on its own. The method
            // returns whatever dialog result ShowMsg reports.
            return msgMgr.ShowMsg("trn", "M0001",
               strMsg,
               strSummarySub,
               strDescription,
               null,
               CyStsMsgLevel.UI_TEST,
               CyStsMsgType.ERROR,
               CyStsMsgResult.OK,
               docLoc);
        }

        public static CyStsMsgDisp.CyDialogResult BadFirmwareVersion(CyStsMsgMgr msgMgr, string deviceName, string firmware)
        {
            // Forwards its arguments unchanged, so this gives the same M0001 dialog.
            return ShowOutdatedFirmwareDialog(msgMgr, deviceName, firmware);
        }


        /// <summary>
        /// Message M0002 is the only one typed INTERNAL_ERROR; the message and stack trace fill {0}
        /// and {1}.
        /// </summary>
        public static CyStsMsgDisp.CyDialogResult ShowHandledExceptionDialog(CyStsMsgMgr msgMgr, string message, string stackTrace)
        {
            string msgFormatLoc = "An exception occurred in PSoC Creator. Message: {0}. Stack Trace: {1}.";
            string msgDescLoc = "A handled exception occurred in PSoC Creator. This is used to document the exception in case the information is needed for debugging.";

            string strSummary = msgMgr.GetLocalizedSummary("trn", "M0002", msgFormatLoc);
            string strDescription = msgMgr.GetLocalizedDesc("trn", "M0002", msgDescLoc);

            string strSummarySub = string.Format(strSummary, message, stackTrace);

            CyDocLoc docLoc;
            string strMsg = msgMgr.CyFormatMsg(out docLoc, "trn", "M0002",
               CyStsMsgFormat.REPLACE_STS_COMMENT,
               strSummarySub);

            return msgMgr.ShowMsg("trn", "M0002",
               strMsg,
               strSummarySub,
               strDescription,
               null,
               CyStsMsgLevel.UI_TEST,
               CyStsMsgType.INTERNAL_ERROR,
               CyStsMsgResult.OK,
               docLoc);
        }

        public static CyStsMsgDisp.CyDialogResult LogException(CyStsMsgMgr msgMgr, string message, string stackTrace)
        {
            // Despite its name, this shows the same M0002 dialog through ShowMsg; it does not
            // write anywhere else.
            return ShowHandledExceptionDialog(msgMgr, message, stackTrace);
        }


        /// <summary>
        /// Message M0003 has a single placeholder, filled with the name of the empty field.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult ShowMissingFieldDialog(CyStsMsgMgr msgMgr, string fieldName)
        {
            string msgFormatLoc = "Cannot save device configuration; not all required information has been provided.  Fill in the empty field \"{0}\".";
            string msgDescLoc = "Review the configuration options and fill in any empty option(s). Note that the missing field(s) may be on different tab(s).";

            string strSummary = msgMgr.GetLocalizedSummary("trn", "M0003", msgFormatLoc);
            string strDescription = msgMgr.GetLocalizedDesc("trn", "M0003", msgDescLoc);

            string strSummarySub = string.Format(strSummary, fieldName);

            CyDocLoc docLoc;
            string strMsg = msgMgr.CyFormatMsg(out docLoc, "trn", "M0003",
               CyStsMsgFormat.REPLACE_STS_COMMENT,
               strSummarySub);

            return msgMgr.ShowMsg("trn", "M0003",
               strMsg,
               strSummarySub,
               strDescription,
               null,
               CyStsMsgLevel.UI_TEST,
               CyStsMsgType.ERROR,
               CyStsMsgResult.OK,
               docLoc);
        }
        internal static CyStsMsgDisp.CyDialogResult SaveConfiguredDevice(CyStsMsgMgr msgMgr, string fieldName)
        {
            // Internal like its target, so both names are usable only within this assembly.
            return ShowMissingFieldDialog(msgMgr, fieldName);
        }


        /// <summary>
        /// Message M0004: app fills {0}, the only placeholder.
        /// </summary>
        public static CyStsMsgDisp.CyDialogResult ShowMissingApplicationDialog(CyStsMsgMgr msgMgr, string app)
        {
            string msgFormatLoc = "{0} is not installed on your computer system.  Device programming and debugging functions have been disabled.";
            string msgDescLoc = "A required external connection could not be established.  It may have been removed or overwritten.  Close PSoC Creator, ensure that the application is installed and restart PSoC Creator.";

            string strSummary = msgMgr.GetLocalizedSummary("trn", "M0004", msgFormatLoc);
            string strDescription = msgMgr.GetLocalizedDesc("trn", "M0004", msgDescLoc);

            string strSummarySub = string.Format(strSummary, app);

            CyDocLoc docLoc;
            string strMsg = msgMgr.CyFormatMsg(out docLoc, "trn", "M0004",
               CyStsMsgFormat.REPLACE_STS_COMMENT,
               strSummarySub);

            return msgMgr.ShowMsg("trn", "M0004",
               strMsg,
               strSummarySub,
               strDescription,
               null,
               CyStsMsgLevel.UI_TEST,
               CyStsMsgType.ERROR,
               CyStsMsgResult.OK,
               docLoc);
        }

        public static CyStsMsgDisp.CyDialogResult UnableToConnect(CyStsMsgMgr msgMgr, string app)
        {
            // Forwards its arguments unchanged, so this gives the same M0004 dialog.
            return ShowMissingApplicationDialog(msgMgr, app);
        }


        public static CyStsMsgDisp.CyDialogResult ShowPortOpenFailureDialog(CyStsMsgMgr msgMgr, string launchApp, string errmsg)
        {
            // {0} appears twice in this format, and both copies are filled from launchApp; errmsg
            // fills {1}.
            string msgFormatLoc = "There was a problem opening the true touch bridge port through an external program {0}. Error message reported by {0} is : \"{1}\". ";
            string msgDescLoc = "The port of the true touch bridge device can not be open, thus further operation can not be performed.";

            string strSummary = msgMgr.GetLocalizedSummary("trn", "M0005", msgFormatLoc);
            string strDescription = msgMgr.GetLocalizedDesc("trn", "M0005", msgDescLoc);

            string strSummarySub = string.Format(strSummary, launchApp, errmsg);

            CyDocLoc docLoc;
            string strMsg = msgMgr.CyFormatMsg(out docLoc, "trn", "M0005",
               CyStsMsgFormat.REPLACE_STS_COMMENT,
               strSummarySub);

            return msgMgr.ShowMsg("trn", "M0005",
               strMsg,
               strSummarySub,
               strDescription,
               null,
               CyStsMsgLevel.UI_TEST,
               CyStsMsgType.ERROR,
               CyStsMsgResult.OK,
               docLoc);
        }

        public static CyStsMsgDisp.CyDialogResult UnableToOpenPort(CyStsMsgMgr msgMgr, string launchApp, string errmsg)
        {
            // Forwards its arguments unchanged, so this gives the same M0005 dialog.
            return ShowPortOpenFailureDialog(msgMgr, launchApp, errmsg);
        }

        public static CyStsMsgDisp.CyDialogResult ShowUnsupportedDeviceDialog(CyStsMsgMgr msgMgr, string deviceName, string message)
        {
            // The caller's message fills {1} and is appended after the fixed sentence naming the
            // device in {0}.
            string msgFormatLoc = "The attached device \"{0}\" is not supported.  {1}";
            string msgDescLoc = "The attached device has a version of firmware that is incompatible with PSoC Creator. It has been removed from the UI and cannot be selected.  If a firmware update is available, PSoC Programmer can be used to update the device with a newer version of firmware.  Once updated, it may be able to be used.";

            string strSummary = msgMgr.GetLocalizedSummary("trn", "M0006", msgFormatLoc);
            string strDescription = msgMgr.GetLocalizedDesc("trn", "M0006", msgDescLoc);

            string strSummarySub = string.Format(strSummary, deviceName, message);

            CyDocLoc docLoc;
            string strMsg = msgMgr.CyFormatMsg(out docLoc, "trn", "M0006",
               CyStsMsgFormat.REPLACE_STS_COMMENT,
               strSummarySub);

            return msgMgr.ShowMsg("trn", "M0006",
               strMsg,
               strSummarySub,
               strDescription,
               null,
               CyStsMsgLevel.UI_TEST,
               CyStsMsgType.ERROR,
               CyStsMsgResult.OK,
               docLoc);
        }

        public static CyStsMsgDisp.CyDialogResult UnsupportedChannelType(CyStsMsgMgr msgMgr, string deviceName, string message)
        {
            // Takes a device name and message exactly like its target, so this gives the same
            // M0006 dialog.
            return ShowUnsupportedDeviceDialog(msgMgr, deviceName, message);
        }

        #endregion

    }

}
