/*
 * Reports a terminal that may only connect to a pin but is wired elsewhere. M0172 localizes the
 * summary and description for id "M0172", fills in the source and target instance and port names,
 * formats the message with the id and application name, and shows it as an OK/Cancel error,
 * returning the choice. SmartIoInvalidComponent passes its four names through unchanged.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
  public static partial class mpr
  {
    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      M0172(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName,
            string srcName, string srcPortName,
            string targetName, string targetPortName)
    {
      string msgTemplate = "Invalid connection for terminal \"{0}:{1}\" connected to \"{2}:{3}\".";
      string msgDescTemplate =
        "The listed connection from the component can only be connected to a pin. Update your design and rebuild.";
      string localizedMsg = msgMgr.GetLocalizedSummary("mpr", "M0172", msgTemplate);
      string localizedMsgDesc = msgMgr.GetLocalizedDesc("mpr", "M0172", msgDescTemplate);
      // Placeholders run source then target, so source "SIO" port "gpio0" and target "Mux" port
      // "in" give 'Invalid connection for terminal "SIO:gpio0" connected to "Mux:in".'
      string msg = string.Format(localizedMsg, srcName, srcPortName, targetName, targetPortName);
      CyDocLoc docloc;
      string imsg = msgMgr.CyFormatMsg(out docloc, "mpr", "M0172",
                                       CyStsMsgFormat.LocalizedWithId,
                                       msg, msgAppName);
      return msgMgr.ShowMsg("mpr", "M0172", imsg,
                            msg, localizedMsgDesc,
                            null, CyStsMsgLevel.CyStsMsgLevel_Error, CyStsMsgType.CyStsMsgType_OKCancel,
                            CyStsMsgResult.OK, docloc);
    }

    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      SmartIoInvalidComponent(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName,
                              string srcName, string srcPortName,
                              string targetName, string targetPortName)
    {
      return M0172(msgMgr, msgAppName, srcName, srcPortName, targetName, targetPortName);
    }
  }
}
