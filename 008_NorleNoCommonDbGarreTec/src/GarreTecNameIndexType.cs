/*
 * Name index kinds, each one more than the last: SCALAR 0, INDEX 1, RANGE 2.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    [CyTypeMapper]
    [Guid("A94F7749-E4CC-4deb-85F5-5FDDC0B72FD1")]
    public enum GarreTecNameIndexType
    {
	SCALAR      = 0,
    	INDEX       = SCALAR + 1,
    	RANGE       = INDEX + 1
    }
}
