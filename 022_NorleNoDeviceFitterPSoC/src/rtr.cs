// Written from its callers (absent from the first commit): the router's message catalogue, in the form of
// the fitter's other catalogues (pft, plm): the lines the external router prints, shown as its errors,
// warnings and notes.
using System;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC
{
	internal static class rtr
	{
		/// <summary>An error line of the external router.</summary>
		internal static CyStsMsgDisp.CyDialogResult ExternalError(CyStsMsgMgr msgMgr, string line)
		{
			return Show(msgMgr, "M0001", line, CyStsMsgType.Error);
		}

		/// <summary>A warning line of the external router.</summary>
		internal static CyStsMsgDisp.CyDialogResult ExternalWarning(CyStsMsgMgr msgMgr, string line)
		{
			return Show(msgMgr, "M0002", line, CyStsMsgType.Warning);
		}

		/// <summary>A note of the external router.</summary>
		internal static CyStsMsgDisp.CyDialogResult ExternalInfo(CyStsMsgMgr msgMgr, string line)
		{
			return Show(msgMgr, "M0003", line, CyStsMsgType.Info);
		}

		private static CyStsMsgDisp.CyDialogResult Show(CyStsMsgMgr msgMgr, string id, string line, CyStsMsgType type)
		{
			string summary = msgMgr.GetLocalizedSummary("rtr", id, "{0}");
			string messageText = string.Format(summary, line);
			CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "rtr", id, (CyStsMsgFormat) 4, messageText);
			return msgMgr.ShowMsg("rtr", id, messageString, messageText, messageText, null, (CyStsMsgLevel) 0, type, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}
	}
}
