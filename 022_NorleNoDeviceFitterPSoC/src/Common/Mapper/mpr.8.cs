/*
 * Reports a generated clock wired to a component input that accepts only divided clocks. M0175
 * localizes the summary and description for id "M0175", fills in the clock, instance and port
 * names, formats them with the id and application name, and shows an OK/Cancel error that returns
 * the user's choice. InvalidP4ClockConnGenerated forwards its arguments unchanged.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
  public static partial class mpr
  {
    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      M0175(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName,
            string clkName, string instName, string portName)
    {
      string msgTemplate =
        @"Invalid connection for clock ""{0}"" connected to ""{1}:{2}"". The component input does not support generated clocks.";
      string msgDescTemplate =
        @"This use of the clock component cannot be supported in the target device family. Fixed function blocks are only able to receive divided clocks.";
      string localizedMsg = msgMgr.GetLocalizedSummary("mpr", "M0175", msgTemplate);
      string localizedMsgDesc = msgMgr.GetLocalizedDesc("mpr", "M0175", msgDescTemplate);
      // Unlike M0177, clkName appears only once and the reason is fixed text: "Clk", "U1" and
      // "clock" give 'Invalid connection for clock "Clk" connected to "U1:clock". The component
      // input does not support generated clocks.'
      string msg = string.Format(localizedMsg, clkName, instName, portName);
      CyDocLoc docloc;
      string imsg = msgMgr.CyFormatMsg(out docloc, "mpr", "M0175",
                                       CyStsMsgFormat.LocalizedWithId,
                                       msg, msgAppName);
      return msgMgr.ShowMsg("mpr", "M0175", imsg,
                            msg, localizedMsgDesc,
                            null, CyStsMsgLevel.CyStsMsgLevel_Error, CyStsMsgType.CyStsMsgType_OKCancel,
                            CyStsMsgResult.OK, docloc);
    }

    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      InvalidP4ClockConnGenerated(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName,
                                  string clkName, string instName, string portName)
    {
      return M0175(msgMgr, msgAppName, clkName, instName, portName);
    }
  }
}
