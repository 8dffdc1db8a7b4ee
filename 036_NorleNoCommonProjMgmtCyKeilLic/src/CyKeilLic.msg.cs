using System.Windows.Forms;

namespace NorleNo.Common.ProjMgmt.CyKeilLic {
    /// <summary>
    /// Class to hold static methods for showing message boxes 
    /// for the Keil License Management Control
    /// </summary>
    internal static class KeilMessages {

        /// <summary>
        /// Indicates that there was an error opening the Keil Registration Dialog.
        /// It can cause due to improper installation of the keil tool chain. 
        /// </summary>
        /// <param name="err">Error message</param>
        /// <param name="productName">Product name</param>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ShowKeilDialogOpenError
            (
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            System.String err,
            System.String productName
            ) 
        {
            // Each message has a fixed key, and it is used both to look up its localized text and
            // to show it; two messages must never share a key.
            const string ID_KEY = "M0001";

            // {0} is the error text and {1} is the product name, in that order. A localized
            // summary must keep both placeholders, or string.Format throws.
            const string FMT_MSG_SUMMARY =
                @"{1} encountered an error when trying to open Keil Registration Dialog. Check whether Keil compiler is correctly installed on your machine: ({0}).";

            const string FMT_MSG_DESC =
                @"If installing/reinstalling the Keil tool chain does not fix this error Contact Customer Support.";

            // The "klc" block and the key pick the localized text. The English constant is passed
            // as the fallback.
            string sFmtMsg = msgMgr.GetLocalizedSummary("klc", ID_KEY, FMT_MSG_SUMMARY);
            string sFmtDesc = msgMgr.GetLocalizedDesc("klc", ID_KEY, FMT_MSG_DESC);

            // The summary is formatted before it is passed to CyFormatMsg, so the shown text
            // already has the error and product name filled in.
            string sMsg = string.Format(sFmtMsg, err, productName);

            NorleNo.Common.Base.CyDocLoc msgDocLoc;

            // NO_FILE_LINE is used because these messages point at no source file or line.
            // msgDocLoc is the out value from this call and is passed straight on to ShowMsg.
            string sMsgTxt = msgMgr.CyFormatMsg
                (
                    out msgDocLoc,
                    "klc",
                    ID_KEY,
                    Base.CyStsMsgFormat.NO_FILE_LINE,
                    sMsg
                );

            // Error level with a plain OK button. OK is the default result, so callers get back a
            // result they can ignore.
            return msgMgr.ShowMsg
                (
                    "klc",      // CyStsBlock ID
                    ID_KEY,     // message block key ID
                    sMsgTxt,    // formatted text message
                    sMsg,       // message summary
                    sFmtDesc,   // message description
                    null,
                    Base.CyStsMsgLevel.CYMSG_ERROR,
                    Base.CyStsMsgType.CYMSGTYPE_OK,
                    Base.CyStsMsgResult.OK,
                    msgDocLoc,
                    null,
                    null,
                    null,
                    null,
                    null  
                );
        }

        /// <summary>
        /// Indicates that there was an error opening the Keil Registration Dialog.
        /// It can cause due to improper installation of the keil tool chain. 
        /// </summary>
        /// <param name="err">Error message</param>
        /// <param name="productName">Product name</param>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CannotOpenKeilRegistrationDialog
            (
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            System.String err,
            System.String productName
            ) {
            // This alias passes everything to ShowKeilDialogOpenError unchanged, so both names
            // show the same M0001 message.
            return ShowKeilDialogOpenError(msgMgr, err, productName);
        }

        /// <summary>
        /// Unable to register your license number. 
        /// </summary>
        /// <param name="errMsg">Error message</param>
        /// <returns>Dialog reult</returns>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ShowRegisterLicenseError
            (
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            System.String errMsg
            ) 
        {
            // The key for a failed licence registration. This message has a single {0} slot, which
            // holds the error text.
            const string ID_KEY = "M0003";

            const string FMT_MSG_SUMMARY =
                @"Unable to register your license number: {0}.";

            const string FMT_MSG_DESC =
                @"Confirm that the number you entered is correct then try again. If the problem persists, try to register with the ""License Management"" dialog in Keil uVision 4. If you cannot resolve this issue, contact Customer Support.";

            string sFmtMsg = msgMgr.GetLocalizedSummary("klc", ID_KEY, FMT_MSG_SUMMARY);
            string sFmtDesc = msgMgr.GetLocalizedDesc("klc", ID_KEY, FMT_MSG_DESC);

            // A localized summary for M0003 may use only placeholder {0}; any higher index throws
            // FormatException.
            string sMsg = string.Format(sFmtMsg, errMsg);

            NorleNo.Common.Base.CyDocLoc msgDocLoc;

            string sMsgTxt = msgMgr.CyFormatMsg
                (
                    out msgDocLoc,
                    "klc",
                    ID_KEY,
                    Base.CyStsMsgFormat.NO_FILE_LINE,
                    sMsg
                );

            return msgMgr.ShowMsg
                (
                    "klc",      // CyStsBlock ID
                    ID_KEY,     // message block key ID
                    sMsgTxt,    // formatted text message
                    sMsg,       // message summary
                    sFmtDesc,   // message description
                    null,
                    Base.CyStsMsgLevel.CYMSG_ERROR,
                    Base.CyStsMsgType.CYMSGTYPE_OK,
                    Base.CyStsMsgResult.OK,
                    msgDocLoc,
                    null,
                    null,
                    null,
                    null,
                    null
                );
        }

        /// <summary>
        /// Unable to register your license number.
        /// </summary>
        /// <param name="errMsg">Error message</param>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnableToRegisterLIC
            (
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            System.String errMsg
            ) {
            // This alias gives the same M0003 message as ShowRegisterLicenseError.
            return ShowRegisterLicenseError(msgMgr, errMsg);
        }

        /// <summary>
        /// Unable to retrieve product information from Keil. Try to register directly from from the Keil UV4 IDE "License Management" dialog.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ShowProductInfoError
            (
            NorleNo.Common.Base.CyStsMsgMgr msgMgr
            ) 
        {
            // The summary and description have no placeholders.
            const string ID_KEY = "M0004";

            const string FMT_MSG_SUMMARY =
                @"Unable to retrieve product information from Keil. Try to register directly from the Keil UV4 IDE ""License Management"" dialog.";

            const string FMT_MSG_DESC =
                @"If you cannot resolve this issue, contact Customer Support.";

            string sFmtMsg = msgMgr.GetLocalizedSummary("klc", ID_KEY, FMT_MSG_SUMMARY);
            string sFmtDesc = msgMgr.GetLocalizedDesc("klc", ID_KEY, FMT_MSG_DESC);

            // Formatting with an empty argument array still runs the localized text through
            // string.Format. Any placeholder in a translation would throw, and literal braces must
            // be doubled.
            string sMsg = string.Format(sFmtMsg, new object[0]);

            Base.CyDocLoc msgDocLoc;

            string sMsgTxt = msgMgr.CyFormatMsg
                (
                    out msgDocLoc,
                    "klc",
                    ID_KEY,
                    Base.CyStsMsgFormat.NO_FILE_LINE,
                    sMsg
                );

            return msgMgr.ShowMsg
                (
                    "klc",      // CyStsBlock ID
                    ID_KEY,     // message block key ID
                    sMsgTxt,    // formatted text message
                    sMsg,       // message summary
                    sFmtDesc,   // message description
                    null,
                    Base.CyStsMsgLevel.CYMSG_ERROR,
                    Base.CyStsMsgType.CYMSGTYPE_OK,
                    Base.CyStsMsgResult.OK,
                    msgDocLoc,
                    null,
                    null,
                    null,
                    null,
                    null
                );
        }


        /// <summary>
        /// Unable to retrieve product information from Keil. Try to register directly from from the Keil UV4 IDE "License Management" dialog.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnableToReadBackKeilInfo
            (
            NorleNo.Common.Base.CyStsMsgMgr msgMgr
            ) {
            // This alias gives the same M0004 message as ShowProductInfoError.
            return ShowProductInfoError(msgMgr);
        }

        /// <summary>
        /// The license has been added.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ShowLicenseAddedNotice
            (
            NorleNo.Common.Base.CyStsMsgMgr msgMgr
            ) 
        {
            // This is a confirmation, not an error. Its description is empty, so only the summary
            // carries text.
            const string ID_KEY = "M0006";

            const string FMT_MSG_SUMMARY =
               @"The license has been added.";

            const string FMT_MSG_DESC =
                @"";

            string sFmtMsg = msgMgr.GetLocalizedSummary("klc", ID_KEY, FMT_MSG_SUMMARY);
            string sFmtDesc = msgMgr.GetLocalizedDesc("klc", ID_KEY, FMT_MSG_DESC);

            // As with M0004, there are no arguments, so a localized summary must contain no
            // placeholders.
            string sMsg = string.Format(sFmtMsg, new object[0]);

            Base.CyDocLoc msgDocLoc;

            string sMsgTxt = msgMgr.CyFormatMsg
                (
                    out msgDocLoc,
                    "klc",
                    ID_KEY,
                    Base.CyStsMsgFormat.NO_FILE_LINE,
                    sMsg
                );

            // The level is CYMSG_ERROR, while the type is INFORMATION for a success notice.
            return msgMgr.ShowMsg
                (
                    "klc",      // CyStsBlock ID
                    ID_KEY,     // message block key ID
                    sMsgTxt,    // formatted text message
                    sMsg,       // message summary
                    sFmtDesc,   // message description
                    null,
                    Base.CyStsMsgLevel.CYMSG_ERROR,
                    Base.CyStsMsgType.CYMSGTYPE_INFORMATION,
                    Base.CyStsMsgResult.OK,
                    msgDocLoc,
                    null,
                    null,
                    null,
                    null,
                    null
                );
        }

        /// <summary>
        /// The license has been added.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult LicenseAdded
            (
            NorleNo.Common.Base.CyStsMsgMgr msgMgr
            ) {
            // This alias gives the same M0006 notice as ShowLicenseAddedNotice.
            return ShowLicenseAddedNotice(msgMgr);
        }
    }
}
