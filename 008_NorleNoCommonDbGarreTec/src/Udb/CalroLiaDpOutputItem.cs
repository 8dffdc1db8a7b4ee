/*
 * Lists the datapath status outputs that can be captured, with UNDEFINED first so that a zero or
 * default value names no output.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    //! Mapper for Datapath CAPTURE_ST enum.
    [Guid("5B0122E0-4502-4e6e-A170-91690896C997")]
    [CyTypeMapper]
    public enum CalroLiaDpOutputItem 
    { 
        UNDEFINED, 
        CE0, 
        CL0, 
        Z0, 
        FF0, 
        CE1, 
        CL1, 
        Z1, 
        FF1, 
        OV_MSB, 
        CO_MSB, 
        CMSB, 
        SO, 
        F0_BUS_STAT, 
        F0_BLK_STAT, 
        F1_BUS_STAT, 
        F1_BLK_STAT 
    }
}
