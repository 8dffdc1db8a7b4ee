/*
 * Reports that one block instance uses both master and slave terminals. M0174 looks up localized
 * summary and description texts for id "M0174", fills in the block type and instance name, formats
 * the result with the id and application name, and shows an error dialog with OK and Cancel.
 * MasterAndSlaveBothUsed simply forwards to it.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
  public static partial class mpr
  {
    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      M0174(NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string ffbType,
            string instance)
    {
      string msgTemplate = "The {0} '{1}' cannot use master and slave terminals simultaneously";
      string msgDescTemplate = @"
      The master and slave connections are mutually exclusive. Please update your design to ensure that
      only one set of connections is used.
    ";
      string localizedMsg = msgMgr.GetLocalizedSummary("mpr", "M0174", msgTemplate);
      string localizedMsgDesc = msgMgr.GetLocalizedDesc("mpr", "M0174", msgDescTemplate);
      // With ffbType "Block" and instance "Comm_1", the summary reads "The Block 'Comm_1' cannot
      // use master and slave terminals simultaneously".
      string msg = string.Format(localizedMsg, ffbType, instance);
      CyDocLoc docloc;
      string imsg = msgMgr.CyFormatMsg(out docloc, "mpr", "M0174",
                                       CyStsMsgFormat.LocalizedWithId,
                                       msg, msgAppName);
      return msgMgr.ShowMsg(
        "mpr", "M0174",
        imsg,
        msg, localizedMsgDesc,
        null, CyStsMsgLevel.CyStsMsgLevel_Error, CyStsMsgType.CyStsMsgType_OKCancel,
        CyStsMsgResult.OK, docloc);
    }

    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      MasterAndSlaveBothUsed(NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                             string msgAppName,
                             string ffbType,
                             string instance)
    {
      return M0174(msgMgr, msgAppName, ffbType, instance);
    }
  }
}
