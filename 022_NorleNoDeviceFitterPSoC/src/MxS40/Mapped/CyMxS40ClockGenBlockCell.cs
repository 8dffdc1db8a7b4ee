/*
 * Declares an MxS40 cell type that reuses all of the M0S8 cell's behaviour, binding new cells to
 * the MxS40 definition's raw name. One constructor builds a cell in a design, and the other
 * restores one from an archive.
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
    [Guid("CF86695A-E104-4823-A406-C08A96A5BCA5")]
    [CySerializable(Version = 1)]
    internal class CyMxS40ClockGenBlockCell : CyM0S8ClockGenBlockCell
    {
        public CyMxS40ClockGenBlockCell(DralaLix design, CyName name)
            : base(design, name, CyMxS40CompDefClockGenBlockCell.RawName)
        {
        }

        protected CyMxS40ClockGenBlockCell(CyArchiver ar) : base(ar)
        {
        }

        /// <summary>
        /// An explicit cast, so it throws InvalidCastException if CompDef holds a different
        /// definition type.
        /// </summary>
        public CyMxS40CompDefClockGenBlockCell MyCompDef => (CyMxS40CompDefClockGenBlockCell) CompDef;
    }
}
