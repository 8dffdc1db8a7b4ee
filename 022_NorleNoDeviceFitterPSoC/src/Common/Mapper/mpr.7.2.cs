/*
 * Reports an interrupt set to wake the device from DeepSleep when the block driving it cannot do
 * so. M0179 localizes the texts for id "M0179", fills in the block and interrupt names, formats
 * the message with the id and application name, and shows an OK/Cancel error dialog.
 * IsrDeepSleepWakeupUnsupported forwards to it.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
  public static partial class mpr
  {
    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      M0179(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ffb, string interrupt)
    {
      string msgTemplate =
        @"Block {0} does not support wake from DeepSleep requested by interrupt {1}";
      string msgDescTemplate = @"
      This interrupt is configured to wake the device from DeepSleep, but the block which is driving it does not 
      support DeepSleep wakeup.
    ";
      string localizedMsg = msgMgr.GetLocalizedSummary("mpr", "M0179", msgTemplate);
      string localizedMsgDesc = msgMgr.GetLocalizedDesc("mpr", "M0179", msgDescTemplate);
      // Block "Timer" and interrupt "isr_1" give "Block Timer does not support wake from DeepSleep
      // requested by interrupt isr_1", with no quotes added around either name.
      string msg = string.Format(localizedMsg, ffb, interrupt);
      CyDocLoc docloc;
      string imsg = msgMgr.CyFormatMsg(out docloc, "mpr", "M0179",
                                       CyStsMsgFormat.LocalizedWithId,
                                       msg, msgAppName);
      return msgMgr.ShowMsg("mpr", "M0179", imsg, msg, localizedMsgDesc,
                            null, CyStsMsgLevel.CyStsMsgLevel_Error, CyStsMsgType.CyStsMsgType_OKCancel,
                            CyStsMsgResult.OK, docloc);
    }

    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      IsrDeepSleepWakeupUnsupported(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ffb, string interrupt)
    {
      return M0179(msgMgr, msgAppName, ffb, interrupt);
    }
  }
}
