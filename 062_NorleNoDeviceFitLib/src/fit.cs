// Written from its callers (parts 022 and 033): the fitter library's message catalogue, in the form of the
// fitters' own catalogues (pft, plm): each message shown through the message manager, localized by its id.
// Only the messages the built callers use.
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitLib
{
    public static class fit
    {
        /// <summary>The program stopped on the errors listed before.</summary>
        public static CyStsMsgDisp.CyDialogResult ProgramFailed(CyStsMsgMgr msgMgr, string msgAppName)
        {
            return ShowError(msgMgr, msgAppName, "M0002", "The program aborted due to the error(s) listed above.");
        }

        /// <summary>A pin assignment that cannot be (the text says which pin and why).</summary>
        public static CyStsMsgDisp.CyDialogResult PinErrorMsg(CyStsMsgMgr msgMgr, string msgAppName, string message)
        {
            string summary = msgMgr.GetLocalizedSummary("fit", "M0004", "{0}");
            string desc = msgMgr.GetLocalizedDesc("fit", "M0004", "A pin cannot be placed as the design asks.");
            CyDocLoc docLoc;
            string messageString = msgMgr.CyFormatMsg(out docLoc, "fit", "M0004", (CyStsMsgFormat)3, string.Format(summary, message), msgAppName);
            return msgMgr.ShowMsg("fit", "M0004", messageString, summary, desc, null, CyStsMsgLevel.LEVEL_0, CyStsMsgType.Error,
                CyStsMsgResult.OK, docLoc, null, null, null, null, null);
        }

        /// <summary>The command line names no project file.</summary>
        public static CyStsMsgDisp.CyDialogResult ProjectFileNotSpecified(CyStsMsgMgr msgMgr, string msgAppName)
        {
            return ShowError(msgMgr, msgAppName, "M0003", "No project file was specified.");
        }

        /// <summary>The placer stopped on an error (its message).</summary>
        public static CyStsMsgDisp.CyDialogResult PlacerFailed(CyStsMsgMgr msgMgr, string msgAppName, string reason)
        {
            return ShowError(msgMgr, msgAppName, "M0007", string.Format("The placer failed: {0}", reason));
        }

        private static CyStsMsgDisp.CyDialogResult ShowError(CyStsMsgMgr msgMgr, string msgAppName, string id, string summaryOriginal)
        {
            string summary = msgMgr.GetLocalizedSummary("fit", id, summaryOriginal);
            string desc = msgMgr.GetLocalizedDesc("fit", id, summaryOriginal);
            CyDocLoc docLoc;
            string messageString = msgMgr.CyFormatMsg(out docLoc, "fit", id, (CyStsMsgFormat)3, summary, msgAppName);
            return msgMgr.ShowMsg("fit", id, messageString, summary, desc, null, CyStsMsgLevel.LEVEL_0, CyStsMsgType.Error,
                CyStsMsgResult.OK, docLoc, null, null, null, null, null);
        }

        /// <summary>An interrupt's vector outside the range the processor lets the user choose.</summary>
        public static CyStsMsg VectorOutOfRange(CyStsMsgNoticeSet set, Guid? projectID, object agent, IEnumerable<CyDocLoc> locs,
            int vector, string processor, int min, int max)
        {
            CyStsMsgMgr msgMgr = set.MsgMgr;
            string summaryOriginal = "Vector {0} of the {1} interrupt is out of range; it must be between {2} and {3}.";
            string summary = msgMgr.GetLocalizedSummary("fit", "M0001", summaryOriginal);
            string desc = msgMgr.GetLocalizedDesc("fit", "M0001", summaryOriginal);
            string messageText = string.Format(summary, vector, processor, min, max);
            return msgMgr.ShowNotice(set, projectID, "fit", "M0001", messageText, desc, locs, agent, CyStsMsgLevel.LEVEL_0, CyStsMsgType.Error);
        }

        /// <summary>The clock model could not solve the design's clocks (its own error's message).</summary>
        public static CyStsMsg ClockModelError(CyStsMsgNoticeSet set, Guid? projectID, object agent, IEnumerable<CyDocLoc> locs,
            string message)
        {
            return ShowNotice(set, projectID, agent, locs, "M0004", "{0}", CyStsMsgType.Error, message);
        }

        /// <summary>A clock's own error (its message).</summary>
        public static CyStsMsg ClockError(CyStsMsgNoticeSet set, Guid? projectID, object agent, IEnumerable<CyDocLoc> locs,
            string message)
        {
            return ShowNotice(set, projectID, agent, locs, "M0005", "{0}", CyStsMsgType.Error, message);
        }

        /// <summary>A clock's warning (its message).</summary>
        public static CyStsMsg ClockWarning(CyStsMsgNoticeSet set, Guid? projectID, object agent, IEnumerable<CyDocLoc> locs,
            string message)
        {
            return ShowNotice(set, projectID, agent, locs, "M0006", "{0}", CyStsMsgType.Warning, message);
        }

        /// <summary>A placement directive that cannot be followed (the directive's name, the reason).</summary>
        public static CyStsMsg PlacerDirectiveError(CyStsMsgNoticeSet set, Guid? projectID, object agent, IEnumerable<CyDocLoc> locs,
            string msgAppName, string directiveName, string reason)
        {
            return ShowNotice(set, projectID, agent, locs, "M0008", "{0}: placement directive '{1}' is ignored: {2}", CyStsMsgType.Error,
                msgAppName, directiveName, reason);
        }

        /// <summary>A placement directive left out (the directive's name, the reason).</summary>
        public static CyStsMsg PlacerDirectiveWarning(CyStsMsgNoticeSet set, Guid? projectID, object agent, IEnumerable<CyDocLoc> locs,
            string msgAppName, string directiveName, string reason)
        {
            return ShowNotice(set, projectID, agent, locs, "M0009", "{0}: placement directive '{1}' is ignored: {2}", CyStsMsgType.Warning,
                msgAppName, directiveName, reason);
        }

        private static CyStsMsg ShowNotice(CyStsMsgNoticeSet set, Guid? projectID, object agent, IEnumerable<CyDocLoc> locs,
            string id, string summaryOriginal, CyStsMsgType type, params object[] args)
        {
            CyStsMsgMgr msgMgr = set.MsgMgr;
            string summary = msgMgr.GetLocalizedSummary("fit", id, summaryOriginal);
            string desc = msgMgr.GetLocalizedDesc("fit", id, summaryOriginal);
            return msgMgr.ShowNotice(set, projectID, "fit", id, string.Format(summary, args), desc, locs, agent, CyStsMsgLevel.LEVEL_0, type);
        }
    }
}
