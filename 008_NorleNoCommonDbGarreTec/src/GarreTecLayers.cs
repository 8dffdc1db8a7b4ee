/*
 * Layer numbers: Background 0, Default 1, TemporaryItems 2 and Foreground -1, so sorting by value
 * puts Foreground first.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    [CyTypeMapper]
    [Guid("2FE75C62-110A-4c05-8672-F7E9E3405B6E")]
    public enum GarreTecLayers
    {
        Background      =  0,
        Default         =  1,
        TemporaryItems  =  2,
        Foreground      = -1
    }
}
