using NorleNo.Common.ComponentCatalog.Model;
using NorleNo.Common.Db.ComponentCatalog.Model;
using NorleNo.Common.Db.RestClient.ComponentCatalog;
using NorleNo.Common.Db.RestClient.ComponentCatalog.ApiResponse;
using NorleNo.Common.Db.RestClient.Model;
using NorleNo.Common.Db.S3Client.Model;
using NorleNo.Common.Db.S3Db.Model;
using NorleNo.Common.DesignDb.Model;
using NorleNo.Framework;

namespace NorleNo.Gde.Schematic
{
    /// <summary>
    /// Gives schematic code access to the framework and to the component catalog client.
    /// </summary>
    public interface ICyCompCatalogData
    {
        NorleNoFramework Framework { get; }

        /// <summary>
        /// Returns the catalog client; callers get it here rather than building one.
        /// </summary>
        Common.Db.GarreTec.ICyComponentCatalogClient GetComponentCatalogClient();
    }
}
