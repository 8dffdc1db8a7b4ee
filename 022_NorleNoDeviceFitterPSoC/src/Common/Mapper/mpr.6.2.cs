/*
 * Reports a connection between an output and an input that disagree on level versus edge
 * signalling. M0176 localizes the summary and description for id "M0176", fills in the source and
 * target instance and port names, formats the message with the id and application name, and shows
 * an OK/Cancel error whose result it returns. InvalidTriggerConnection forwards its arguments
 * unchanged.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
  public static partial class mpr
  {
    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      M0176(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName,
            string srcName, string srcPortName,
            string targetName, string targetPortName)
    {
      string msgTemplate = "Invalid connection for output \"{0}:{1}\" connected to \"{2}:{3}\".  One uses a level signal and the other an edge signal.";
      string msgDescTemplate = @"The two components cannot be connected because they expect different signal types.  One expects level and the other edge.";
      string localizedMsg = msgMgr.GetLocalizedSummary("mpr", "M0176", msgTemplate);
      string localizedMsgDesc = msgMgr.GetLocalizedDesc("mpr", "M0176", msgDescTemplate);
      // The text does not say which side is level and which is edge: for "Counter:ov" connected to
      // "Dma:tr_in" it only states that one uses each.
      string msg= string.Format(localizedMsg, srcName, srcPortName, targetName, targetPortName);
      CyDocLoc docloc;
      string imsg = msgMgr.CyFormatMsg(out docloc, "mpr", "M0176",
                                       CyStsMsgFormat.LocalizedWithId,
                                       msg, msgAppName);
      return msgMgr.ShowMsg("mpr", "M0176", imsg,
                                 msg, localizedMsgDesc,
                                 null, CyStsMsgLevel.CyStsMsgLevel_Error, CyStsMsgType.CyStsMsgType_OKCancel,
                                 CyStsMsgResult.OK, docloc);
    }

    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      InvalidTriggerConnection(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName,
                               string srcName, string srcPortName,
                               string targetName, string targetPortName)
    {
      return M0176(msgMgr, msgAppName, srcName, srcPortName, targetName, targetPortName);
    }
  }
}
