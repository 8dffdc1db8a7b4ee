// Written from its callers (absent from the first commit): the base of the fitters, whose messages go
// to the message manager of the application that runs them.
using NorleNo.Common.Base;

namespace NorleNo.Device.FitLib.Tools
{
    public abstract class CyFitter
    {
        /// <summary>The fitter's message manager: the running application's.</summary>
        public static CyStsMsgMgr DsFitMsgMgr
        {
            get { return CyApp.CurrentMsgMgr; }
        }
    }
}
