/*
 * Reports an invalid clock connection as an error dialog: M0177 looks up a localized summary and
 * description under group "mpr" and id "M0177", fills the summary with the clock, instance and
 * port names, formats it with the id for the given application, and shows it with OK and Cancel
 * buttons, returning the user's choice. InvalidMxS40ClockConn forwards its arguments unchanged.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
  public static partial class mpr
  {
    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      M0177(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName,
            string clkName, string instName, string portName)
    {
      string msgTemplate =
        @"Invalid connection for clock ""{0}"" connected to ""{1}:{2}"". The component input does not support {0}.";
      string msgDescTemplate =
        @"This use of the clock component cannot be supported in the target device family. Clock inputs on components are the only valid targets for the clock dividers and specific HFCLK signals. Update your design and rebuild.";
      string localizedMsg = msgMgr.GetLocalizedSummary("mpr", "M0177", msgTemplate);
      string localizedMsgDesc = msgMgr.GetLocalizedDesc("mpr", "M0177", msgDescTemplate);
      // The summary uses {0} twice, so clkName "Clk" with instance "U1" and port "clock" yields
      // 'Invalid connection for clock "Clk" connected to "U1:clock". The component input does not
      // support Clk.'
      string msg = string.Format(localizedMsg, clkName, instName, portName);
      CyDocLoc docloc;
      string imsg = msgMgr.CyFormatMsg(out docloc, "mpr", "M0177",
                                       CyStsMsgFormat.LocalizedWithId,
                                       msg, msgAppName);
      return msgMgr.ShowMsg("mpr", "M0177", imsg,
                            msg, localizedMsgDesc,
                            null, CyStsMsgLevel.CyStsMsgLevel_Error, CyStsMsgType.CyStsMsgType_OKCancel,
                            CyStsMsgResult.OK, docloc);
    }

    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      InvalidMxS40ClockConn(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName,
                            string clkName, string instName, string portName)
    {
      return M0177(msgMgr, msgAppName, clkName, instName, portName);
    }
  }
}
