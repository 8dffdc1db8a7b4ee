// Written from its callers (033's MFT model): the errors a design-wide resource model posts as notices of its project.
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.Errors
{
    public static class CyCommonErrors
    {
        private const string MODULE = "cmn";

        /// <summary>
        /// A property of a multi-function timer that does not pass its check: an error of the design-wide resources file,
        /// at the locations given (the editor goes to the property), posted by the agent for the project.
        /// </summary>
        public static void MftPropertyError(CyStsMsgNoticeSet noticeSet, Guid? projectId, object agent, IEnumerable<CyDocLoc> locs,
            string file, int mftNumber, string message)
        {
            string text = string.Format("{0}: MFT {1}: {2}", file, mftNumber, message);
            var notice = new CyStsMsg(MODULE, "MftPropertyError", text, text, string.Empty, CyStsMsgLevel.LEVEL_0, CyStsMsgType.ERROR,
                CyStsMsgResult.OK, new List<CyDocLoc>(locs).ToArray());
            notice.Agent = agent;
            notice.ProjectID = projectId;
            noticeSet.Insert(notice);
        }
    }
}
