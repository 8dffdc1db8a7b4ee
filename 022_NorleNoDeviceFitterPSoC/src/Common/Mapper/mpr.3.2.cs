/*
 * SmartIoInvalidConnection forwards the instance name and terminal number unchanged to M0170 and
 * returns the dialog result that call produces.
 */
namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
  public static partial class mpr
  {
    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult
      SmartIoInvalidConnection(NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                               string msgAppName,
                               string instance,
                               int terminal)
    {
      return M0170(msgMgr, msgAppName, instance, terminal);
    }
  }
}
