// Written from its callers (033's MFT editor; the catalog's device data): the device database's own messages, shown through the message
// manager like the base part's bse messages.
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.DeviceDb
{
    /// <summary>
    /// Each public method shows one message of this module with a fixed id, default summary and
    /// description, and returns the dialog result.
    /// </summary>
    public static class ddb
    {
        /// <summary>
        /// Every message id here is looked up and shown under this module name.
        /// </summary>
        private const string MODULE = "ddb";

        private static CyStsMsgDisp.CyDialogResult Show(CyStsMsgMgr msgMgr, string id, string summary, string desc,
            CyStsMsgType type, CyStsMsgResult result, params object[] args)
        {
            // A localized summary must keep the same placeholders, since an index beyond the
            // arguments makes string.Format throw.
            string msgText = string.Format(msgMgr.GetLocalizedSummary(MODULE, id, summary), args);
            string msgDesc = msgMgr.GetLocalizedDesc(MODULE, id, desc);
            CyDocLoc loc;
            // Yields the plain summary line and the document location that ShowMsg then receives.
            string msgSummaryText = msgMgr.CyFormatMsg(out loc, MODULE, id, CyStsMsgFormat.PLAIN, msgText);
            return msgMgr.ShowMsg(MODULE, id, msgSummaryText, msgText, msgDesc, null, CyStsMsgLevel.LEVEL_0, type, result, loc);
        }

        public static CyStsMsgDisp.CyDialogResult CannotOpenDataSheet(CyStsMsgMgr msgMgr, string datasheet, string device, string why)
        {
            return Show(msgMgr, "M0001", "Unable to open the datasheet \"{0}\" of {1}: {2}", "The datasheet's address could not be opened.", CyStsMsgType.ERROR, CyStsMsgResult.OK, datasheet, device, why);
        }

        public static CyStsMsgDisp.CyDialogResult NetlistError(CyStsMsgMgr msgMgr, string why)
        {
            // The summary is the reason text alone.
            return Show(msgMgr, "M0003", "{0}", "The synthesized netlist could not be read into the design.", CyStsMsgType.ERROR, CyStsMsgResult.OK, why);
        }

        public static CyStsMsgDisp.CyDialogResult DeviceDataError(CyStsMsgMgr msgMgr, string file, int line, string why)
        {
            return Show(msgMgr, "M0004", "{0}, line {1}: {2}", "A line of the device's data file could not be read; the device has no data.", CyStsMsgType.ERROR, CyStsMsgResult.OK, file, line, why);
        }

        public static CyStsMsgDisp.CyDialogResult NoDataSheetForDevice(CyStsMsgMgr msgMgr, string device)
        {
            // This message is a warning, unlike the others here, which are errors.
            return Show(msgMgr, "M0002", "The device catalog gives no datasheet for {0}.", "Look up the device's datasheet on its maker's site.", CyStsMsgType.WARNING, CyStsMsgResult.OK, device);
        }
    }
}
