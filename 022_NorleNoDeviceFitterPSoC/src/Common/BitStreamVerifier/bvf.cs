/*
 * Builds and shows the bitstream verifier's status messages. Each numbered method keys its message
 * by subject "bvf" and its own verb. It gets a localized summary and description from the message
 * manager, fills the summary's {0} with the caller's text, formats the raw message, and shows it
 * at Debug level in Both format with an OK button. It returns the manager's dialog result. The
 * named methods only forward to a numbered one. The numbered methods differ only in verb, summary
 * text and whether the type is Error or Warning.
 */
using System;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    internal static class bvf
    {
        /// <summary>
        /// Internal error reported as an Error; reason is placed inside the parentheses of the
        /// summary.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0000(CyStsMsgMgr msgMgr, String msgAppName, String reason)
        {
            const string
                subj = "bvf",
                verb = "M0000";
            const string
                summaryFmt = "An internal error occurred within the bitstream verifier: ({0}).";
            const
                CyStsMsgResult
                btns = CyStsMsgResult.OK;
            const
                CyStsMsgType
                msgType = CyStsMsgType.Error;
            const
                CyStsMsgLevel
                msgLvl = CyStsMsgLevel.Debug;
            const
                CyStsMsgFormat
                dispStyle = CyStsMsgFormat.Both;
            const string
                msgDesc =
                    "An internal error occurred in the bitstream verifier. Contact Customer Support.";
            CyDocLoc docLoc;
            // The subj/verb key and the built-in English text are passed to the manager. The
            // string it returns, not summaryFmt, is what gets formatted, so a replacement text
            // needs the {0} slot, and a {1} would make string.Format throw FormatException.
            string summary = msgMgr.GetLocalizedSummary(subj, verb, summaryFmt);
            var desc = msgMgr.GetLocalizedDesc(subj, verb, msgDesc);

            // With the built-in text and reason "x", the summary reads "An internal error occurred
            // within the bitstream verifier: (x).".
            var summary2 = string.Format(summary, reason);
            // CyFormatMsg fills docLoc through its out parameter, so it must run before ShowMsg,
            // which receives that location.
            string rawMsg = msgMgr.CyFormatMsg(out docLoc, subj, verb, dispStyle, summary2, msgAppName);
            return msgMgr.ShowMsg(subj, verb, rawMsg, summary2, desc, null, msgLvl, msgType, btns, docLoc, null, null,
                                  null, null, null);
        }

        /// <summary>
        /// Descriptive name for M0000, so callers need not use the verb code.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult InternalErrorDisplayError(CyStsMsgMgr msgMgr, String msgAppName, String reason)
        {
            return M0000(msgMgr, msgAppName, reason);
        }

        /// <summary>
        /// Same text and flow as M0000, but shown with the Warning type under verb M0001.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0001(CyStsMsgMgr msgMgr, String msgAppName, String reason)
        {
            const string
                subj = "bvf",
                verb = "M0001";
            const string
                summaryFmt = "An internal error occurred within the bitstream verifier: ({0}).";
            const CyStsMsgResult btns = CyStsMsgResult.OK;
            const CyStsMsgType msgType = CyStsMsgType.Warning;
            const CyStsMsgLevel msgLvl = CyStsMsgLevel.Debug;
            const CyStsMsgFormat dispStyle = CyStsMsgFormat.Both;
            const string
                msgDesc =
                    "An internal error occurred in the bitstream verifier. Contact Customer Support.";
            CyDocLoc docLoc;
            string summary = msgMgr.GetLocalizedSummary(subj, verb, summaryFmt);
            var desc = msgMgr.GetLocalizedDesc(subj, verb, msgDesc);
            var summary2 = string.Format(summary, reason);
            string rawMsg = msgMgr.CyFormatMsg(out docLoc, subj, verb, dispStyle, summary2, msgAppName);
            return msgMgr.ShowMsg(subj, verb, rawMsg, summary2, desc, null, msgLvl, msgType, btns, docLoc, null, null,
                                  null, null, null);
        }

        /// <summary>
        /// Descriptive name for M0001.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult InternalErrorDisplayWarning(CyStsMsgMgr msgMgr, String msgAppName, String reason)
        {
            return M0001(msgMgr, msgAppName, reason);
        }

        /// <summary>
        /// Verification failure reported as an Error; result is placed inside the summary's
        /// parentheses.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0002(CyStsMsgMgr msgMgr, String msgAppName, String result)
        {
            const string
                subj = "bvf",
                verb = "M0002";
            const string
                summaryFmt = "Bitstream verification failure: ({0}).";
            const CyStsMsgResult btns = CyStsMsgResult.OK;
            const CyStsMsgType msgType = CyStsMsgType.Error;
            const CyStsMsgLevel msgLvl = CyStsMsgLevel.Debug;
            const CyStsMsgFormat dispStyle = CyStsMsgFormat.Both;
            const string
                msgDesc =
                    "The bitstream verifier checks the validity of the bitstream. A bitstream verification failure might mean an error in the bitstream; your design may not work correctly on the chip. Contact Customer Support.";

            CyDocLoc docLoc;
            string summary = msgMgr.GetLocalizedSummary(subj, verb, summaryFmt);
            var desc = msgMgr.GetLocalizedDesc(subj, verb, msgDesc);
            // The longer msgDesc is only used as the description; the formatted summary2 is used
            // both for the raw message and as the summary passed to ShowMsg.
            var summary2 = string.Format(summary, result);
            string rawMsg = msgMgr.CyFormatMsg(out docLoc, subj, verb, dispStyle, summary2, msgAppName);
            return msgMgr.ShowMsg(subj, verb, rawMsg, summary2, desc, null, msgLvl, msgType, btns, docLoc, null, null,
                                  null, null, null);
        }

        /// <summary>
        /// Descriptive name for M0002.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult FailDueToErrorsDisplayError(CyStsMsgMgr msgMgr, String msgAppName, String result)
        {
            return M0002(msgMgr, msgAppName, result);
        }

        /// <summary>
        /// Same failure text as M0002, but Warning type. Level, type and button are written inline
        /// in the ShowMsg call rather than as constants, and this summary ends with a trailing
        /// space.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0003(CyStsMsgMgr msgMgr, String msgAppName, String result)
        {
            const string
                subj = "bvf",
                verb = "M0003";
            const string
                summaryFmt = "Bitstream verification failure: ({0}). ";
            const CyStsMsgFormat dispStyle = CyStsMsgFormat.Both;
            const string
                msgDesc =
                    "The bitstream verifier checks the validity of the bitstream. A bitstream verification failure might mean an error in the bitstream; your design may not work correctly on the chip. Contact Customer Support.";
            CyDocLoc docLoc;
            string summary = msgMgr.GetLocalizedSummary(subj, verb, summaryFmt);
            var desc = msgMgr.GetLocalizedDesc(subj, verb, msgDesc);
            var summary2 = string.Format(summary, result);
            string rawMsg = msgMgr.CyFormatMsg(out docLoc, subj, verb, dispStyle, summary2, msgAppName);

            return msgMgr.ShowMsg(subj, verb, rawMsg, summary2, desc, null, CyStsMsgLevel.Debug, CyStsMsgType.Warning,
                                  CyStsMsgResult.OK, docLoc, null, null, null, null, null);
        }

        /// <summary>
        /// Descriptive name for M0003.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult FailDueToErrorsDisplayWarning(CyStsMsgMgr msgMgr, String msgAppName, String result)
        {
            return M0003(msgMgr, msgAppName, result);
        }

        /// <summary>
        /// Text and type are the same as in M0002, so the message differs only by its verb M0004,
        /// which a separate localized entry can use.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0004(CyStsMsgMgr msgMgr, String msgAppName, String result)
        {
            const string
                subj = "bvf",
                verb = "M0004";
            const string
                summaryFmt = "Bitstream verification failure: ({0}). ";
            const CyStsMsgFormat dispStyle = CyStsMsgFormat.Both;
            const string
                msgDesc =
                    "The bitstream verifier checks the validity of the bitstream. A bitstream verification failure might mean an error in the bitstream; your design may not work correctly on the chip. Contact Customer Support.";
            CyDocLoc docLoc;
            string summary = msgMgr.GetLocalizedSummary(subj, verb, summaryFmt);
            var desc = msgMgr.GetLocalizedDesc(subj, verb, msgDesc);
            var summary2 = string.Format(summary, result);
            string rawMsg = msgMgr.CyFormatMsg(out docLoc, subj, verb, dispStyle, summary2, msgAppName);
            return msgMgr.ShowMsg(subj, verb, rawMsg, summary2, desc, null, CyStsMsgLevel.Debug, CyStsMsgType.Error,
                                  CyStsMsgResult.OK, docLoc, null, null, null, null, null);
        }

        /// <summary>
        /// Descriptive name for M0004.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult FailDueToWarningsDisplayError(CyStsMsgMgr msgMgr, String msgAppName, String result)
        {
            return M0004(msgMgr, msgAppName, result);
        }

        /// <summary>
        /// Same text as M0003 and also the Warning type, keyed by verb M0005.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0005(CyStsMsgMgr msgMgr, String msgAppName, String result)
        {
            const string
                subj = "bvf",
                verb = "M0005";
            const string
                summaryFmt = "Bitstream verification failure: ({0}). ";
            const CyStsMsgFormat dispStyle = CyStsMsgFormat.Both;
            const string
                msgDesc =
                    "The bitstream verifier checks the validity of the bitstream. A bitstream verification failure might mean an error in the bitstream; your design may not work correctly on the chip. Contact Customer Support.";
            CyDocLoc docLoc;
            string summary = msgMgr.GetLocalizedSummary(subj, verb, summaryFmt);
            var desc = msgMgr.GetLocalizedDesc(subj, verb, msgDesc);

            var summary2 = string.Format(summary, result);
            string rawMsg = msgMgr.CyFormatMsg(out docLoc, subj, verb, dispStyle, summary2, msgAppName);
            return msgMgr.ShowMsg(subj, verb, rawMsg, summary2, desc, null, CyStsMsgLevel.Debug, CyStsMsgType.Warning,
                                  CyStsMsgResult.OK, docLoc, null, null, null, null, null);
        }

        /// <summary>
        /// Descriptive name for M0005.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult FailDueToWarningsDisplayWarning(CyStsMsgMgr msgMgr, String msgAppName, String result)
        {
            return M0005(msgMgr, msgAppName, result);
        }

        /// <summary>
        /// Takes no reason, and its summary has no placeholder. Because string.Format still parses
        /// the summary, a localized text containing {0} would throw FormatException, and literal
        /// braces must be doubled.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0009(CyStsMsgMgr msgMgr, String msgAppName)
        {
            const string
                subj = "bvf",
                verb = "M0009";
            const string
                summaryFmt = "No bitstream provided for verification.";
            const CyStsMsgResult btns = CyStsMsgResult.OK;
            const CyStsMsgType msgType = CyStsMsgType.Warning;
            const CyStsMsgLevel msgLvl = CyStsMsgLevel.Debug;
            const CyStsMsgFormat dispStyle = CyStsMsgFormat.Both;
            const string
                msgDesc =
                    "The bitstream verifier checks the validity of the bitstream. A bitstream verification failure might mean an error in the bitstream; your design may not work correctly on the chip. Contact Customer Support.";

            CyDocLoc docLoc;
            string summary = msgMgr.GetLocalizedSummary(subj, verb, summaryFmt);
            var desc = msgMgr.GetLocalizedDesc(subj, verb, msgDesc);
            // With no arguments, string.Format only unescapes the text, so the built-in summary
            // passes through unchanged.
            var summary2 = string.Format(summary);
            string rawMsg = msgMgr.CyFormatMsg(out docLoc, subj, verb, dispStyle, summary2, msgAppName);
            return msgMgr.ShowMsg(subj, verb, rawMsg, summary2, desc, null, msgLvl, msgType, btns, docLoc, null, null,
                                  null, null, null);
        }

        /// <summary>
        /// Descriptive name for M0009.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult NoBitstreamProvided(CyStsMsgMgr msgMgr, String msgAppName)
        {
            return M0009(msgMgr, msgAppName);
        }
    }
}
