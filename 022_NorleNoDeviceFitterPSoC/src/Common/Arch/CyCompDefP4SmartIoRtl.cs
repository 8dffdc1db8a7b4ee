/*
 * Defines a component definition with one digital clock input and, for each of eight bit
 * positions, four data ports and four gpio ports. Each kind of port is kept in a fixed
 * eight-element array indexed by bit position. The constructor fills all eight arrays in one loop,
 * so after it returns all 64 slots hold a port definition, while the archiver constructor fills
 * none.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using Design = NorleNo.Common.Db.DeviceDb.Arch;
using DeviceDb = NorleNo.Common.Db.DeviceDb;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// This corresponds to cy_m0s8_prgio rtl file
    /// Design has 'Cy_M0S8_PRGIO_v1_0'
    /// </summary>
    [Guid("9B30228A-360E-4B3A-9C68-DE247C344DEB")]
    [CyTypeMapper]
    [CySerializable]
    class CyCompDefP4SmartIoRtl : Design.CyCompDef
    {
        protected CyCompDefP4SmartIoRtl(CyArchiver ar) : base(ar) { }

        public const string RAW_NAME = @"cy_m0s8_prgio_v1_0";

        public readonly Design.CyPortDef Clock;
        /// <summary>
        /// Field initializers run for both constructors, so the archiver constructor also gets
        /// these 8-slot arrays, though its body fills no slots. The loop bound below must stay
        /// equal to this size, or higher indices throw and lower ones leave null slots.
        /// </summary>
        public readonly Design.CyPortDef[] DataIn = new Design.CyPortDef[8];
        public readonly Design.CyPortDef[] DataOut = new Design.CyPortDef[8];
        public readonly Design.CyPortDef[] DataInOut = new Design.CyPortDef[8];
        public readonly Design.CyPortDef[] DataOE = new Design.CyPortDef[8];
        public readonly Design.CyPortDef[] GpioIn = new Design.CyPortDef[8];
        public readonly Design.CyPortDef[] GpioOut = new Design.CyPortDef[8];
        public readonly Design.CyPortDef[] GpioInOut = new Design.CyPortDef[8];
        public readonly Design.CyPortDef[] GpioOE = new Design.CyPortDef[8];

        //-------------------------
        // CyCompDefP4SmartIoRtl Constructor
        //-------------------------
        public CyCompDefP4SmartIoRtl(Design.DralaLix design) : base(design, RAW_NAME)
        {
            //
            // PORT DEFS
            //
            this.Clock = AddPortDef("clock", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            // Each pass registers the eight ports for bit i, which gives 64 ports plus the clock,
            // 65 in all.
            for (int i = 0; i < 8; i++)
            {
                // Port names are built by concatenation: for i = 3 this yields data3_i, data3_o
                // and so on, and gpio3_i, gpio3_o and so on for the gpio lines.
                this.DataIn[i] = AddPortDef(String.Concat("data", i, "_i"), Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
                this.DataOut[i] = AddPortDef(String.Concat("data", i, "_o"), Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
                this.DataInOut[i] = AddPortDef(String.Concat("data", i, "_io"), Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
                this.DataOE[i] = AddPortDef(String.Concat("data", i, "_oe"), Design.CyDirection.INOUT, DeviceDb.Arch.CySignalType.DIGITAL);
                this.GpioIn[i] = AddPortDef(String.Concat("gpio", i, "_i"), Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
                this.GpioOut[i] = AddPortDef(String.Concat("gpio", i, "_o"), Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
                this.GpioInOut[i] = AddPortDef(String.Concat("gpio", i, "_io"), Design.CyDirection.INOUT, DeviceDb.Arch.CySignalType.DIGITAL);
                this.GpioOE[i] = AddPortDef(String.Concat("gpio", i, "_oe"), Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            }
        }
    }
}
