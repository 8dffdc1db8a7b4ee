/*
 * Defines the port layout of the voltage/current DAC fixed-function block. The constructor
 * registers two analog outputs, an 8-bit data input and several single-bit digital inputs, and
 * keeps each CyPortDef for CyPkVidacCell to use. There are two strobe inputs, each limited to its
 * own set of clocks. CyPkVidacCell.GenerateBitstream chooses between these two inputs when it sets
 * the STROBE register.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [
    CySerializable(Version = 1),
    Guid("57461106-547C-410e-AB00-810D9F1979D7"),
    CyTypeMapper
    ]
    internal class CyPkCompDefVidacCell : CyPkFFBCompDef
    {
        public const String RawName = "vidaccell";
        public readonly CyPortDef Data;
        public readonly CyPortDef Strobe;
        public readonly CyPortDef StrobeUdb;
        public readonly CyPortDef IDir;
        public readonly CyPortDef IOff;
        public readonly CyPortDef Reset;
        public readonly CyPortDef Vout;     //Out
        public readonly CyPortDef Iout;     //Out

        protected CyPkCompDefVidacCell(CyArchiver ar) : base(ar) { }
        public CyPkCompDefVidacCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.VIDACCELL)
        {
            Vout = AddPortDef("vout", CyDirection.CY_OUTPUT, CySignalType.CY_ANALOG);
            Iout = AddPortDef("iout", CyDirection.CY_OUTPUT, CySignalType.CY_ANALOG);
            // The 8-bit data input has the same width as CyPkVidacCell.DATA_WIDTH.
            Data = AddPortDef("data", CyDirection.CY_INPUT, null, 8, CySignalType.CY_DIGITAL);
            
            Strobe = AddPortDef("strobe", CyDirection.CY_INPUT, CySignalType.CY_DIGITAL);
            // The flags are ORed, so this strobe may be driven by an analog clock or a global
            // clock. GenerateBitstream sets a clock-specific bit only when the connected signal is
            // both of these.
            Strobe.ClockFlags = PortDefClockFlags.ACCEPTS_AnalogClockOnly | PortDefClockFlags.ACCEPTS_GlobalClockOnly;

            StrobeUdb = AddPortDef("strobe_udb", CyDirection.CY_INPUT, CySignalType.CY_DIGITAL);
            // strobe_udb is limited to standard clocks. GenerateBitstream uses it only when the
            // strobe input does not qualify.
            StrobeUdb.ClockFlags = PortDefClockFlags.ACCEPTS_StandardClocksOnly;
            
            Reset = AddPortDef("reset", CyDirection.CY_INPUT, CySignalType.CY_DIGITAL);
            IDir = AddPortDef("idir", CyDirection.CY_INPUT, CySignalType.CY_DIGITAL);
            IOff = AddPortDef("ioff", CyDirection.CY_INPUT, CySignalType.CY_DIGITAL);
        }
    }
}
