// Written from its callers (absent from the first commit): the message catalogue of the fitter's device
// data, in the form of the fitter's other catalogues (pft, plm).
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC
{
	internal static class cdf
	{
		/// <summary>The device data names no signal for a fixed function.</summary>
		internal static CyStsMsgDisp.CyDialogResult CannotFindSignalName(CyStsMsgMgr msgMgr, string msgAppName, string function)
		{
			return Show(msgMgr, msgAppName, "M0001", "The device data has no signal name for '{0}'.", CyStsMsgType.Error, function);
		}

		/// <summary>A level trigger output drives an edge input, or the other way round.</summary>
		internal static CyStsMsgDisp.CyDialogResult UnableToConnectLevelEdgeTrigger(CyStsMsgMgr msgMgr, string msgAppName, string input, string output)
		{
			return Show(msgMgr, msgAppName, "M0002", "Trigger input '{0}' cannot be driven by trigger output '{1}': one is level and the other edge sensitive.", CyStsMsgType.Error, input, output);
		}

		/// <summary>The pin guidance failed with an exception (its log holds the details).</summary>
		internal static CyStsMsg GuidedPinBackendCrash(CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, IEnumerable<CyDocLoc> locs, string msgAppName)
		{
			CyStsMsgMgr msgMgr = set.MsgMgr;
			string summaryOriginal = "{0}: the pin guidance stopped on an internal error; see the log file.";
			string summary = msgMgr.GetLocalizedSummary("cdf", "M0003", summaryOriginal);
			string messageText = string.Format(summary, msgAppName);
			return msgMgr.ShowNotice(set, projectID, "cdf", "M0003", messageText, messageText, locs, agent, (CyStsMsgLevel) 0, CyStsMsgType.Error);
		}

		private static CyStsMsgDisp.CyDialogResult Show(CyStsMsgMgr msgMgr, string msgAppName, string id, string summaryOriginal, CyStsMsgType type, params object[] args)
		{
			string summary = msgMgr.GetLocalizedSummary("cdf", id, summaryOriginal);
			string messageText = string.Format(summary, args);
			CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "cdf", id, (CyStsMsgFormat) 3, messageText, msgAppName);
			return msgMgr.ShowMsg("cdf", id, messageString, messageText, messageText, null, (CyStsMsgLevel) 0, type, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}
	}
}
