/*
 * Name kinds: BASENAME is 0 and NETNAME is BASENAME + 1, that is 1.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    [CyTypeMapper]
    [Guid("A0ADDBED-77F9-4eea-991A-80BEF7296678")]
    public enum GarreTecNameType
    {
	BASENAME = 0,
    	NETNAME = BASENAME + 1
    }
}
