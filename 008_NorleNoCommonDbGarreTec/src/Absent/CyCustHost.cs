// Written from its callers (absent from the first commit): the host side's conversions between
// the customizer API's types and the IDE's own.
using NorleNo.Common.Base;
using NorleNo.Extensions.Common;

namespace NorleNo.Common.Db.GarreTec
{
    public static class CyCustHost
    {
        /// <summary>The customizer's error as the IDE's error: same id and message.</summary>
        public static CyErr CreateCyErr(CyCustErr err)
        {
            if (err == null || err.IsOk)
            {
                return CyErr.OK;
            }
            return new CyErr(err.ErrorId, err.Message);
        }
    }
}
