/*
 * Describes the TCPWM block to the fitter as a component definition. The design constructor
 * registers one clock input, five more control inputs and six outputs as port definitions. The
 * outputs are three trigger outputs, two line outputs and an interrupt. Each port definition is
 * kept in a readonly field, so mapped cells can reach a port through its field rather than by a
 * string. The block also reports itself to the resource meter under the PWM category, using its
 * raw block name.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.MxS40.DeviceDb
{
    [CySerializable]
    [Guid("AC7A1188-F801-5C17-9638-D5B0F25A5C8D")]
    [CyTypeMapper]
    class CyCompDefMxS40TcpwmV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
    {
        /// <summary>
        /// Serves both as the component name handed to the base constructor and as the FriendlyName
        /// shown by the resource meter.
        /// </summary>
        public const string RAW_NAME = "TCPWM";

        /// <summary>
        /// Restore path used by the archiver; it calls no AddPortDef, so this constructor assigns
        /// none of the port fields.
        /// </summary>
        protected CyCompDefMxS40TcpwmV1_0(CyArchiver ar) : base(ar)
        {
        }

        public CyCompDefMxS40TcpwmV1_0(DralaLix design) : base(design, RAW_NAME, CyPkFFBLocation.FFBType.TCPWM) 
        {
            Clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.GIO);
            // Only this port is flagged as a clock, which sets it apart from the other GIO inputs.
            Clock.ClockFlags = PortDefClockFlags.CLOCK;

            Capture = AddPortDef("capture", CyDirection.INPUT, CySignalType.GIO);
            Count = AddPortDef("count", CyDirection.INPUT, CySignalType.GIO);
            Reload = AddPortDef("reload", CyDirection.INPUT, CySignalType.GIO);
            Stop = AddPortDef("stop", CyDirection.INPUT, CySignalType.GIO);
            Start = AddPortDef("start", CyDirection.INPUT, CySignalType.GIO);

            // Outputs are added after all inputs; the order of AddPortDef calls is the order the
            // ports are registered on the comp def.
            TrUnderflow = AddPortDef("tr_underflow", CyDirection.OUTPUT, CySignalType.GIO);
            TrCompareMatch = AddPortDef("tr_compare_match", CyDirection.OUTPUT, CySignalType.GIO);
            TrOverflow = AddPortDef("tr_overflow", CyDirection.OUTPUT, CySignalType.GIO);

            LineCompl = AddPortDef("line_compl", CyDirection.OUTPUT, CySignalType.GIO);
            Line = AddPortDef("line", CyDirection.OUTPUT, CySignalType.GIO);
            Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.GIO);
        }

        #region ICyResourceMeterHelper Members

        public string FriendlyName 
        {
            get { return RAW_NAME; }
        }

        public CyUsedResourceCategory Category
        {
            get { return CyUsedResourceCategory.PWM; }
        }

        #endregion

        public readonly CyPortDef Clock;
        public readonly CyPortDef Capture;
        public readonly CyPortDef Count;
        public readonly CyPortDef Reload;
        public readonly CyPortDef Stop;
        public readonly CyPortDef Start;
        public readonly CyPortDef TrUnderflow;
        public readonly CyPortDef TrCompareMatch;
        public readonly CyPortDef TrOverflow;
        public readonly CyPortDef LineCompl;
        public readonly CyPortDef Line;
        public readonly CyPortDef Interrupt;
    }
}
