/*
 * Builds the architecture definition of the "logicalport" component used in the mapped schematic.
 * The public constructor registers the component under RawName with the device database passed in.
 * It then adds nine port definitions in order and keeps each one in a readonly field, so callers
 * can reach a port without searching by name. The protected constructor is the path taken when a
 * definition is read back through CyArchiver, and it leaves all setup to the base class.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    #region Type Mapper attribute
    [CyTypeMapper]

    [Guid("56507E52-245C-4b22-84DE-21D1B026BC2C")]
    [CySerializable(Version = 1)]

    /// <summary>
    /// Definition of the logicalport Component in the mapped schematic
    /// </summary>
    internal class CyPkCompDefLogicalPort : NorleNo.Common.Db.DeviceDb.Arch.CyCompDef
    {
        /// <summary>
        /// Each port field is assigned only by the public constructor, from the value AddPortDef
        /// returns for that port.
        /// </summary>
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Interrupt;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Precharge;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef SIOVref;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef InClock;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef InClkEnable;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef InReset;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef OutClock;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef OutClkEnable;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef OutReset;

        /// <summary>
        /// Passed to the base constructor as the component's name.
        /// </summary>
        public const string RawName = "logicalport";

        public CyPkCompDefLogicalPort(NorleNo.Common.Db.DeviceDb.Arch.DralaLix d)
            : base(d, CyPkCompDefLogicalPort.RawName)
        {
            // The siorefwidth name is fetched from the database's name manager before any port is
            // added, because the siovref port takes its width from this name rather than from a
            // fixed number.
            NorleNo.Common.Db.DeviceDb.Arch.CyName siorefwidthName = new NorleNo.Common.Db.DeviceDb.Arch.CyName(d.NameMgr.FindName("siorefwidth"));

            Interrupt  = this.AddPortDef("interrupt", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.In,   NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Analog);
            Precharge  = this.AddPortDef("precharge", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.Out,  NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Analog);
            // Unlike the other ports, siovref is bidirectional and digital, and its width comes
            // from the siorefwidth name, with -1 passed as the extra width argument.
            SIOVref    = this.AddPortDef("siovref",   NorleNo.Common.Db.DeviceDb.Arch.CyDirection.Bi,   (string)siorefwidthName, -1, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Digital);
            InClock    = this.AddPortDef("in_clock", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.Out, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Analog);
            // ORs the Clock, FloatingClock and HwClock flags onto the in_clock port returned just
            // above.
            InClock.ClockFlags = NorleNo.Common.Db.DeviceDb.Arch.PortDefClockFlags.Clock | NorleNo.Common.Db.DeviceDb.Arch.PortDefClockFlags.FloatingClock 
                               | NorleNo.Common.Db.DeviceDb.Arch.PortDefClockFlags.HwClock | NorleNo.Common.Db.DeviceDb.Arch.PortDefClockFlags.Clock;
            InClkEnable = this.AddPortDef("in_clock_en", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.Out, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Analog);
            InReset    = this.AddPortDef("in_reset", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.Out, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Analog);
            OutClock    = this.AddPortDef("out_clock", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.Out, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Analog);
            // Gives out_clock the same clock flags as in_clock.
            OutClock.ClockFlags = NorleNo.Common.Db.DeviceDb.Arch.PortDefClockFlags.Clock | NorleNo.Common.Db.DeviceDb.Arch.PortDefClockFlags.FloatingClock
                               | NorleNo.Common.Db.DeviceDb.Arch.PortDefClockFlags.HwClock | NorleNo.Common.Db.DeviceDb.Arch.PortDefClockFlags.Clock;
            OutClkEnable = this.AddPortDef("out_clock_en", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.Out, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Analog);
            OutReset = this.AddPortDef("out_reset", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.Out, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Analog);
        }

        /// <summary>
        /// No port fields are assigned here; only what the base constructor reads from the archive
        /// is set.
        /// </summary>
        protected CyPkCompDefLogicalPort(CyArchiver ar)
            : base(ar)
        {
        }

    }
    #endregion
}
