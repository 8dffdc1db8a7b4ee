/*
 * Sets one named parameter's expression string and rebinds, in a single call.
 */
namespace NorleNo.Common.Db.GarreTec
{
    public interface ICyRestrictedParamAccess
    {
        void SetParamExprAndRebind(string paramName, string expr);
    }
}
