/*
 * Gives access to the framework and to a component catalog client.
 */
using NorleNo.Framework;

namespace NorleNo.Gde.Schematic
{
    public interface ICyCompCatalogData
    {
        NorleNoFramework Framework { get; }

        /// <summary>
        /// The global:: prefix resolves the type from the root namespace.
        /// </summary>
        global::NorleNo.Common.Db.GarreTec.ICyComponentCatalogClient GetComponentCatalogClient();
    }
}
