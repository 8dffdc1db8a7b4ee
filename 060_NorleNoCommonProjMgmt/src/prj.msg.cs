/*
 * Shows the project manager's messages through the status message manager, each built from a
 * localized summary and description with English fallbacks, under module "prj" and its own message
 * ID.
 */
using NorleNo.Common.Base;

namespace NorleNo.Common.ProjMgmt
{
    /// <summary>The project manager's messages (module "prj").</summary>
    public static class prj
    {
        private const string MODULE = "prj";

        public static CyStsMsgDisp.CyDialogResult KeilDocumentationNotFound(CyStsMsgMgr msgMgr, string helpFile)
        {
            const string ID = "M0001";
            string msgText = string.Format(msgMgr.GetLocalizedSummary(MODULE, ID, "Keil documentation \"{0}\" not found."), helpFile);
            string msgDesc = msgMgr.GetLocalizedDesc(MODULE, ID, "The Keil help file is installed with the Keil PK51 toolchain.");
            CyDocLoc loc;
            // NO_FILE_LINE leaves out file and line; the location it yields goes to ShowMsg with
            // the warning, which offers only OK.
            string msgSummaryText = msgMgr.CyFormatMsg(out loc, MODULE, ID, CyStsMsgFormat.NO_FILE_LINE, msgText);
            return msgMgr.ShowMsg(MODULE, ID, msgSummaryText, msgText, msgDesc, null, CyStsMsgLevel.LEVEL_0,
                CyStsMsgType.WARNING, CyStsMsgResult.OK, loc);
        }
    }
}
