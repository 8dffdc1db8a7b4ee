/*
 * Declares an internal serializable, type-mapped class with a fixed GUID and an archiver
 * constructor that does nothing.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
namespace NorleNo.Common.Db.GarreTec
{
    [Guid("6586f353-3a8f-46db-b39d-b89f3bf47134")]
    [CySerializable(Version=1)]
    [CyTypeMapper]
    internal class old_CyErrorShape
    {
        protected old_CyErrorShape(CyArchiver ar)
        {

        }
    }
}
