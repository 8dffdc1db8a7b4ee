/*
 * Provides the MxS40 IO cell, a thin CyPkIOCell subclass whose constructors only forward to the
 * base; the MxS40 logical port creates one for each of its pins.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Models;


namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [Guid("00641E0B-09E2-4731-8F09-C043DE48E5AE")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    class CyMxS40IOCell : CyPkIOCell
    {
        #region Construction

        /// <summary>
        /// Takes an explicit pad signal type, while the next constructor leaves the pad type to the
        /// base.
        /// </summary>
        public CyMxS40IOCell(DralaLix design, CyName name, CySignalType padType, CyPkLogicalPort logicalPort)
            : base(design, name, padType, logicalPort)
        {
            
        }

        public CyMxS40IOCell(DralaLix design, CyName name, CyPkLogicalPort logicalPort)
            : base(design, name, logicalPort)
        {
        }

        protected CyMxS40IOCell(CyArchiver ar)
            : base(ar)
        {
        }
        #endregion
    }
}
