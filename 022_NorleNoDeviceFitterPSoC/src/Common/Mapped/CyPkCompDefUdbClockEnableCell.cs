/*
 * Defines the UDB clock enable component with a clock input, an enable input and a clock output,
 * registered under RawName. Only the clock input carries clock flags: it is classified as a clock,
 * can be connected by the user, gets a separate port and can be used as an on-instance clock. The
 * enable input and clock output are plain signals.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    /// This is the definition of the UDB clock enable cell
    /// </summary>
    [CySerializable]
    [Guid("B7E9BE82-C08A-431d-89D5-9AD919224D00")]
    [CyTypeMapper]
    class CyPkCompDefUdbClockEnableCell : CyCompDef
    {
        #region Constructors

        internal const string RawName = "udbclockencell";

        [Obsolete, CySerializationCtorWorkAround]
        protected CyPkCompDefUdbClockEnableCell(CyArchiver ar) : base(ar) { }

        #endregion
        #region Public Members
        public readonly CyPortDef Clock;
        public readonly CyPortDef Enable;
        public readonly CyPortDef ClockOut;

        #endregion
        #region Constructors

        /// <summary>
        /// The design constructor builds the three ports; the archiver constructor restores an
        /// existing definition.
        /// </summary>
        internal CyPkCompDefUdbClockEnableCell(DralaLix design): base(design, RawName)
        {
            // Create the ports
            Clock = AddPortDef("clock_in", CyDirection.INPUT, CySignalType.STD);
            Clock.ClockFlags = PortDefClockFlags.CLASSIFIED_AS_CLOCK | PortDefClockFlags.USER_CAN_CONNECT | PortDefClockFlags.CREATE_SEPARATE_PORT | PortDefClockFlags.USE_ON_INSTANCE_CLOCK;

            Enable = AddPortDef("enable", CyDirection.INPUT, CySignalType.STD);

            ClockOut = AddPortDef("clock_out", CyDirection.OUTPUT, CySignalType.STD);
        }

        #endregion
    }
}
