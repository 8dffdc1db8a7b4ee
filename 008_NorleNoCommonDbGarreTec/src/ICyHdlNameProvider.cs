/*
 * IsInUseHdlName returns a CyErr for a canonical base name; ICyInstHost extends this.
 */
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public interface ICyHdlNameProvider
    {
        CyErr IsInUseHdlName(string canonicalBaseName);
    }
}
