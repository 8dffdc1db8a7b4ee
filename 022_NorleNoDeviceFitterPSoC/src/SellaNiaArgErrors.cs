// Written from its callers (absent from the first commit): the fitter front end's messages about its
// command line, in the form of the other message catalogues (pft).
namespace NorleNo.Device.FitterPSoC {
	using NorleNo.Common.Base;

	internal static class SellaNiaArgErrors {
		/// <summary>A phase named in -.fdsstart, -.fdsstop or -.fdsskip is no phase of the front end.</summary>
		internal static CyStsMsgDisp.CyDialogResult M0000(CyStsMsgMgr msgMgr, string msgAppName, string phase) {
			string summary = msgMgr.GetLocalizedSummary("sna", "M0000", "Invalid phase \"{0}\" specified.");
			string desc = msgMgr.GetLocalizedDesc("sna", "M0000", "The phases are HDLGEN, WARP, FITTER, APIGEN, DEPGEN and CLEAN.");
			string messageText = string.Format(summary, phase);
			CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "sna", "M0000", (CyStsMsgFormat) 3, messageText, msgAppName);
			return msgMgr.ShowMsg("sna", "M0000", messageString, messageText, desc, null, (CyStsMsgLevel) 0, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		internal static CyStsMsgDisp.CyDialogResult InvalidPhase(CyStsMsgMgr msgMgr, string msgAppName, string phase) {
			return M0000(msgMgr, msgAppName, phase);
		}
	}
}
