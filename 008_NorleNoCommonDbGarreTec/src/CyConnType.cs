/*
 * Kind of a connectable, as read through ICyConnectable.ConnType: POINT is 0, LINE is 1.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    [CyTypeMapper]
    [Guid("440AE9A8-B538-41b5-8ACB-078BD5FB04A5")]
    public enum CyConnType
    {
        POINT,
        LINE
    }
}
