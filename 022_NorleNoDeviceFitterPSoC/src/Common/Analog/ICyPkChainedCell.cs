/*
 * A chained cell lists its CoutCells, each a string paired with a CyComp.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    interface ICyPkChainedCell
    {
        IEnumerable<Tuple<string, CyComp>> CoutCells { get; }
    }
}
