/*
 * Defines the component for the DMA fixed-function block, with one output port of pin signal type
 * named interrupt.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CyTypeMapperAttribute]
    [Guid("30447651-846B-4DB6-AA52-15DC981F5A82")] // M0S8CompDefDmaCell
    [CySerializable(Version = 1)]
    internal class CyM0S8CompDefDmaCell : CyPkFFBCompDef
    {
        /// <summary>
        /// This is the name passed to the base constructor as this definition's name.
        /// </summary>
        public const string RawName = "m0s8dmacell";

        public readonly CyPortDef Interrupt;

        public CyM0S8CompDefDmaCell(DralaLix d) :
            base(d, RawName, CyPkFFBLocation.FFBType.DMA)
        {
            Interrupt = AddPortDef("interrupt", CyDirection.OUT, CySignalType.PIN);
        }

        /// <summary>
        /// This constructor is used when a definition is read back through a CyArchiver.
        /// </summary>
        protected CyM0S8CompDefDmaCell(CyArchiver ar) : base(ar)
        {
        }
    }
}
