using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    // These are classes that are a source of data for a property by which
    // the property is linked to something else and should "listen" to it
    // for updates.
    //
    // These objects are initially found by type, so as to filter out
    // other properties so that the search can be more extensive.
    public interface ICyPropertyDataSource
    {
        /// <summary>
        /// Returns the linked value as object; callers must cast to the property's own type.
        /// </summary>
        object GetValueForProperty();
    }
}
