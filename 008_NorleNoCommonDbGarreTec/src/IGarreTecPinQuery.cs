/*
 * Pin lookups: assignment info for a pin ID and index, document locations, and the CyPinPackage.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Extensions.Gde;

namespace NorleNo.Common.Db.GarreTec
{
    public interface IGarreTecPinQuery
    {
        CyPinAssignmentInfo_v1 GetPinAssignmentInfo_v1(string pinID, int index);
        IEnumerable<CyDocLoc> CreateDocLoc();

        CyPinPackage PinPackage { get; }
    }
}
