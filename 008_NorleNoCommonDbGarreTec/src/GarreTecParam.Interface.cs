/*
 * Single-method interface whose CreateBindContext returns a CyInstBindContext.
 */
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public interface ICyComponentCatalogClient
    {
        CyInstBindContext CreateBindContext();
    }
}
