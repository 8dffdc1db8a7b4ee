/*
 * Reports a pin whose location fixed by a Smart IO conflicts with the location it is locked to.
 * M0178 localizes the texts for id "M0178", fills in the instance and both port/pin pairs, formats
 * the message with the id and application name, and shows an OK/Cancel error dialog.
 * SmartIoWrongFixedPlacement forwards all five values unchanged.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
  public static partial class mpr
  {
    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      M0178(NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string instance,
            int smartioPort,
            int smartioPin,
            int dwrPort,
            int dwrPin)
    {
      string msgTemplate = "{0} has been fixed to P{1}[{2}] by a Smart IO, but is locked to P{3}[{4}]";
      string msgDescTemplate = @"
      This Smart IO connection requires use of a particular pad, but the pin is locked to a different location.
      Change the assignment of this pin to use the selected Smart IO output.
    ";
      string localizedMsg = msgMgr.GetLocalizedSummary("mpr", "M0178", msgTemplate);
      string localizedMsgDesc = msgMgr.GetLocalizedDesc("mpr", "M0178", msgDescTemplate);
      // The Smart IO location comes first and the locked location second: instance "Pin_1", Smart
      // IO P9[2] and locked P1[4] read "Pin_1 has been fixed to P9[2] by a Smart IO, but is locked
      // to P1[4]". Nothing here checks that the two pairs differ.
      string msg = string.Format(localizedMsg, instance, smartioPort, smartioPin, dwrPort, dwrPin);
      CyDocLoc docloc;
      string imsg = msgMgr.CyFormatMsg(out docloc, "mpr", "M0178",
                                       CyStsMsgFormat.LocalizedWithId,
                                       msg, msgAppName);
      return msgMgr.ShowMsg(
        "mpr", "M0178",
        imsg,
        msg, localizedMsgDesc,
        null, CyStsMsgLevel.CyStsMsgLevel_Error, CyStsMsgType.CyStsMsgType_OKCancel,
        CyStsMsgResult.OK, docloc);
    }

    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      SmartIoWrongFixedPlacement(NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                 string msgAppName,
                                 string instance,
                                 int smartioPort,
                                 int smartioPin,
                                 int dwrPort,
                                 int dwrPin)
    {
      return M0178(msgMgr, msgAppName, instance, smartioPort, smartioPin, dwrPort, dwrPin);
    }
  }
}
