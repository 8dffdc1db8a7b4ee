/*
 * Reports a Smart IO connection whose required pad is not bonded out on the device. M0173
 * localizes the texts for id "M0173", fills in the instance, port and pin, formats the message
 * with the id and application name, and shows an OK/Cancel error dialog. SmartIoUnbondedPad
 * forwards to it.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
  public static partial class mpr
  {
    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      M0173(NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string instance,
            int port,
            int pin)
    {
      string msgTemplate = "'{0}' is connected to Smart IO terminal {2}, but the associated pad" +
        " P{1}[{2}] is not bonded out on the device.";
      string msgDescTemplate = @"
      This Smart IO connection requires use of a particular pad, but that pad is not bonded out on the selected device.
      Please change this pin to use a different Smart IO output.
    ";
      string localizedMsg = msgMgr.GetLocalizedSummary("mpr", "M0173", msgTemplate);
      string localizedMsgDesc = msgMgr.GetLocalizedDesc("mpr", "M0173", msgDescTemplate);
      // The template uses pin twice, once as the Smart IO terminal and once as the pad index, so
      // instance "LED", port 9 and pin 3 read "'LED' is connected to Smart IO terminal 3, but the
      // associated pad P9[3] is not bonded out on the device."
      string msg = string.Format(localizedMsg, instance, port, pin);
      CyDocLoc docloc;
      string imsg = msgMgr.CyFormatMsg(out docloc, "mpr", "M0173",
                                       CyStsMsgFormat.LocalizedWithId,
                                       msg, msgAppName);
      return msgMgr.ShowMsg(
        "mpr", "M0173",
        imsg,
        msg, localizedMsgDesc,
        null, CyStsMsgLevel.CyStsMsgLevel_Error, CyStsMsgType.CyStsMsgType_OKCancel,
        CyStsMsgResult.OK, docloc);
    }

    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      SmartIoUnbondedPad(NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                         string msgAppName,
                         string instance,
                         int port,
                         int pin)
    {
      return M0173(msgMgr, msgAppName, instance, port, pin);
    }
  }
}
