/*
 * Defines the "interrupt" component definition, which has one routed output port. The interrupt
 * cell finds it by the name "interrupt" and reads and writes its signal through the Interrupt
 * field.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapper;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("17DD8BF9-AF41-47a1-8D8C-187C5C5699E8")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyPkCompDefInterruptCell : CyCompDef
    {
        internal CyPkCompDefInterruptCell(DralaLix design) : base(design, RawName)
        {
            // The port takes RawName, so the definition and its single port are both named
            // "interrupt".
            Interrupt = AddPortDef(RawName, CyDirection.OUT, CySignalType.ROUTING);
        }

        /// <summary>
        /// Used to support data deserialization.
        /// </summary>
        /// <param name="ar"></param>
        protected CyPkCompDefInterruptCell(CyArchiver ar) : base(ar) { }

        public const string RawName = "interrupt";
        public readonly CyPortDef Interrupt;
    }
}
