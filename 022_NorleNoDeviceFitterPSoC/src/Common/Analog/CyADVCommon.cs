using System;
using System.Diagnostics;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Xml;
using NorleNo.Common.Db;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    /// <summary>
    /// Changing the Guid changes the identity this type shows through reflection.
    /// </summary>
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("34374BDB-1C77-46f3-A7C3-9BFA686715E1")]
    enum CyADVentNameType
    {
        Wire,
        Switch,
        Block,
        /// <summary>A vertex of the route graph that is no wire, switch or block (the device editor's).</summary>
        None,
    } ;

    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("A77F025D-5D87-4ab8-AAFF-3ED22DC6FF3E")]
    enum CyAMuxSide
    {
        /// <summary>
        /// Values are char codes, so casting a member to char gives 'P', 'M' or 'N'.
        /// </summary>
        PLUS = 'P',

        MINUS = 'M',

        NA = 'N',
    };
}
