// Written from its callers (absent from the first commit): the S3 database's own messages,
// shown through the message manager like the base part's bse messages.
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public static class sdb
    {
        private const string MODULE = "sdb";

        private static CyStsMsgDisp.CyDialogResult Show(CyStsMsgMgr msgMgr, string id, string summary, string desc,
            CyStsMsgType type, CyStsMsgResult result, params object[] args)
        {
            string msgText = string.Format(msgMgr.GetLocalizedSummary(MODULE, id, summary), args);
            string msgDesc = msgMgr.GetLocalizedDesc(MODULE, id, desc);
            CyDocLoc loc;
            string msgSummaryText = msgMgr.CyFormatMsg(out loc, MODULE, id, CyStsMsgFormat.PLAIN, msgText);
            CyStsMsgLevel level = type == CyStsMsgType.INFORMATION ? CyStsMsgLevel.LEVEL_1 : CyStsMsgLevel.LEVEL_0;
            return msgMgr.ShowMsg(MODULE, id, msgSummaryText, msgText, msgDesc, null, level, type, result, loc);
        }

        public static CyStsMsgDisp.CyDialogResult InvalidLineShapePoints(CyStsMsgMgr msgMgr, string why)
        {
            return Show(msgMgr, "M0001", "Invalid line points: {0}", "The line's points could not be used.", CyStsMsgType.ERROR, CyStsMsgResult.OK, why);
        }

        public static CyStsMsgDisp.CyDialogResult NotAllShapesAddedToClosedShape(CyStsMsgMgr msgMgr)
        {
            return Show(msgMgr, "M0002", "Not all shapes were added to the closed shape.", "Only lines and curves that join end to end make a closed shape.", CyStsMsgType.WARNING, CyStsMsgResult.OK);
        }

        public static CyStsMsgDisp.CyDialogResult CustomizerBug(CyStsMsgMgr msgMgr, string component, string method, string why)
        {
            return Show(msgMgr, "M0003", "The customizer of '{0}' failed in {1}: {2}", "The component's customizer threw an exception.", CyStsMsgType.ERROR, CyStsMsgResult.OK, component, method, why);
        }

        public static CyStsMsgDisp.CyDialogResult ParamsNotCommitted(CyStsMsgMgr msgMgr, string inst, string why)
        {
            return Show(msgMgr, "M0004", "The parameters of '{0}' were not changed: {1}", "A parameter's value is in error.", CyStsMsgType.ERROR, CyStsMsgResult.OK, inst, why);
        }

        public static CyStsMsgDisp.CyDialogResult InValidParameter(CyStsMsgMgr msgMgr, string why)
        {
            return Show(msgMgr, "M0005", "{0}", "A parameter's definition is in error.", CyStsMsgType.ERROR, CyStsMsgResult.OK, why);
        }

        public static CyStsMsgDisp.CyDialogResult ConfirmDeleteRow(CyStsMsgMgr msgMgr)
        {
            return Show(msgMgr, "M0007", "Delete the selected rows?", "The rows are taken out of the table.", CyStsMsgType.WARNING, CyStsMsgResult.OK_CANCEL);
        }

        public static CyStsMsgDisp.CyDialogResult InvalidParametersInDialog(CyStsMsgMgr msgMgr)
        {
            return Show(msgMgr, "M0006", "Some parameters are in error.", "Correct the parameters shown in error before closing the dialog with OK.", CyStsMsgType.ERROR, CyStsMsgResult.OK);
        }
    }
}
