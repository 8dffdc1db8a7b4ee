/*
 * Defines the port layout of the I2C fixed-function block. The constructor registers one clock
 * input, SCL and SDA inputs, SCL and SDA outputs and an interrupt output, all digital. It keeps
 * each returned port definition in a readonly field so that cells using this definition can look
 * up their signals by port.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    #region CyPkCompDefI2cCell
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("75EED445-787A-4edd-AB31-4E9061840654")]
    internal class CyPkCompDefI2cCell : CyPkFFBCompDef
    {
        public const string RawName = "i2ccell";
        public readonly CyPortDef Clock;
        public readonly CyPortDef SclIn;
        public readonly CyPortDef SdaIn;
        public readonly CyPortDef SclOut;
        public readonly CyPortDef SdaOut;
        public readonly CyPortDef Interrupt;

        /// <summary>
        /// Used when restoring from an archive; this body assigns none of the port fields.
        /// </summary>
        protected CyPkCompDefI2cCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkCompDefI2cCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.I2C)
        {
            Clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.DIGITAL);
            // Only the clock port gets clock flags, both Synchronous and Combinatorial; the five
            // other ports are left without any.
            Clock.ClockFlags = PortDefClockFlags.Synchronous | PortDefClockFlags.Combinatorial;
            SclIn = AddPortDef("scl_in", CyDirection.INPUT, CySignalType.DIGITAL);
            SdaIn = AddPortDef("sda_in", CyDirection.INPUT, CySignalType.DIGITAL);
            SclOut = AddPortDef("scl_out", CyDirection.OUTPUT, CySignalType.DIGITAL);
            SdaOut = AddPortDef("sda_out", CyDirection.OUTPUT, CySignalType.DIGITAL);
            Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }
    }
    #endregion CyPkCompDefI2cCell
}
