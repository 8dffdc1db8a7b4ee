/*
 * Reports a clock whose frequency exceeds half the PeriClk frequency, which rules it out for UDB
 * components, analog components or pins. M0180 localizes and fills the texts for id "M0180",
 * formats them with the id and application name, and shows an OK/Cancel error dialog whose result
 * it returns. MxS40UDBClockTooFast forwards to it unchanged.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
  public static partial class mpr
  {
    public static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      M0180(NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string clock,
            string periClkFreq)
    {
      string msgTemplate = "Clock \"{0}\" cannot be used with UDB components, analog components, or" +
        " pins because its frequency exceeds half of the PeriClk frequency of {1}.";
      string msgDescTemplate = @"A clock divider used as a clock source for UDB components, analog components, or pins must " +
        @"have a divider value greater than one. Increase the divider value or use HFCLK directly.";
      string localizedMsg = msgMgr.GetLocalizedSummary("mpr", "M0180", msgTemplate);
      string localizedMsgDesc = msgMgr.GetLocalizedDesc("mpr", "M0180", msgDescTemplate);
      // periClkFreq is inserted exactly as given, so the caller supplies any unit: clock "Clk" and
      // "50 MHz" end the summary with "...exceeds half of the PeriClk frequency of 50 MHz."
      string msg = string.Format(localizedMsg, clock, periClkFreq);
      CyDocLoc docloc;
      string imsg = msgMgr.CyFormatMsg(out docloc, "mpr", "M0180",
                                       CyStsMsgFormat.LocalizedWithId,
                                       msg, msgAppName);
      // The docloc filled by CyFormatMsg above is passed on to ShowMsg.
      return msgMgr.ShowMsg(
        "mpr", "M0180",
        imsg,
        msg, localizedMsgDesc,
        null, CyStsMsgLevel.CyStsMsgLevel_Error, CyStsMsgType.CyStsMsgType_OKCancel,
        CyStsMsgResult.OK, docloc);
    }

    public static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      MxS40UDBClockTooFast(NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                           string msgAppName,
                           string clock,
                           string periClkFreq)
    {
      return M0180(msgMgr, msgAppName, clock, periClkFreq);
    }
  }
}
