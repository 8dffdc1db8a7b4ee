/*
 * Declares the MxS40 component definition as an M0S8 definition subclass whose name is fixed to
 * RawName, the same constant the MxS40 cell passes to its base.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

// ReSharper disable once CheckNamespace

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [CyTypeMapper]
    [Guid("FDB64804-B586-4287-9BBD-3546BD3A8C79")]
    [CySerializable(Version = 1)]
    internal class CyMxS40CompDefClockGenBlockCell : CyM0S8CompDefClockGenBlockCell
    {
        public const string RawName = "CLK_GEN";

        public CyMxS40CompDefClockGenBlockCell(DralaLix d) : base(d, RawName)
        {
        }

        /// <summary>
        /// RawName is not passed here; base(ar) restores the state from the archive.
        /// </summary>
        protected CyMxS40CompDefClockGenBlockCell(CyArchiver ar) : base(ar)
        {
        }
    }
}
