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
    }
}
