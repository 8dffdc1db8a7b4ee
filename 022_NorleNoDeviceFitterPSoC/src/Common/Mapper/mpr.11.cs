/*
 * Builds and shows the error raised when a Smart IO terminal connects to more than one digital
 * pin. M00171 localizes the texts under id "M00171", then formats and displays them.
 * SmartIoTooManyConnections is a pass-through alias that returns the same dialog result.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
  public static partial class mpr
  {
    internal static CyStsMsgDisp.CyDialogResult M00171(CyStsMsgMgr msgMgr, string msgAppName,
          string compName, string terminalName, int connections)
    {
      // The leading newline and the trailing spaces are part of the literal and stay in the
      // formatted message.
      string msgTemplate =
        "\n      Smart IO \"{0}\" terminal \"{1}\" can only connect to a single digital pin but instead it connects to {2}.\n    ";
      string msgDescTemplate = @"
      Gpio terminals on Smart IOs can only connect to a single pin. Make sure each only has a single connection.
    ";
      string localizedMsg = msgMgr.GetLocalizedSummary("mpr", "M00171", msgTemplate);
      string localizedMsgDesc = msgMgr.GetLocalizedDesc("mpr", "M00171", msgDescTemplate);
      // connections is formatted as a plain integer, so a count of 3 ends the summary with
      // "connects to 3."
      string msg = string.Format(localizedMsg, compName, terminalName, connections);
      CyDocLoc docloc;
      string imsg = msgMgr.CyFormatMsg(out docloc, "mpr", "M00171",
                                       CyStsMsgFormat.LocalizedWithId,
                                       msg, msgAppName);
      return msgMgr.ShowMsg("mpr", "M00171", imsg, msg, localizedMsgDesc,
                            null, CyStsMsgLevel.CyStsMsgLevel_Error, CyStsMsgType.CyStsMsgType_OKCancel,
                            CyStsMsgResult.OK, docloc);
    }

    internal static CyStsMsgDisp.CyDialogResult SmartIoTooManyConnections(CyStsMsgMgr msgMgr, string msgAppName,
          string compName, string terminalName, int connections)
    {
      return M00171(msgMgr, msgAppName, compName, terminalName, connections);
    }
  }
}
