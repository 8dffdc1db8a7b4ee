/*
 * Defines the port layout of an SRSS fixed-function cell definition. The public constructor
 * registers six ports and keeps each returned port handle in a readonly field: a pump clock input,
 * an "ss" clock input, a 5-bit "dsi_ss_code" input bus, a "dsi_ss_updown" output and two interrupt
 * outputs. The protected archiver constructor passes straight to the base and assigns none of
 * these fields in its own body.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Arch;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [Guid("E680AA32-7A3E-44FB-97DC-DEB42D63AFB5")]
    [CySerializable(
        Version = 1)]
    [CyTypeMapper]
    internal class CyM0S8CompDefSrssCell : CyPkFFBCompDef
    {
        /// <summary>
        /// Bit width passed to AddPortDef for the SS input, so that port is a 5-bit bus while the
        /// other ports here use the narrower AddPortDef call.
        /// </summary>
        public const int SS_CODE_WIDTH = 5;
        public const string RawName = "m0s8srsscell";

        public CyM0S8CompDefSrssCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.SRSS)
        {
            PumpClock = AddPortDef("clock_pump", CyDirection.Input, null, 0, CySignalType.PKGCG);
            // Flags are set on the port object AddPortDef returned, so this must follow that call;
            // the pump clock is fed from the clock tree, has an edge parameter and may be
            // disabled.
            PumpClock.ClockFlags = PortDefClockFlags.IsSourcedFromClockTree | PortDefClockFlags.HasClockEdgeParam | PortDefClockFlags.CanBeDisabled;

            SsClk = AddPortDef("clock_ss", CyDirection.Input, CySignalType.PKGCG);
            // Unlike PumpClock, this clock gets only the edge-parameter flag: it is not marked as
            // clock-tree sourced or disableable.
            SsClk.ClockFlags = PortDefClockFlags.HasClockEdgeParam;

            SS = AddPortDef("dsi_ss_code", CyDirection.Input, null, SS_CODE_WIDTH, CySignalType.PKGCG);
            SsUpdn = AddPortDef("dsi_ss_updown", CyDirection.Output, CySignalType.PKGCG);

            WdtInterrupt = AddPortDef("interrupt_wdt", CyDirection.Output, CySignalType.PKGCG);

            PwrInterrupt = AddPortDef("interrupt_pwr", CyDirection.Output, CySignalType.PKGCG);
        }


        #region Serialization

        /// <summary>
        /// Deserialization path: only the base is initialised from the archiver, and this body
        /// assigns no port field.
        /// </summary>
        protected CyM0S8CompDefSrssCell(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion

        public readonly CyPortDef PumpClock;
        public readonly CyPortDef SsClk;
        public readonly CyPortDef SS;
        public readonly CyPortDef SsUpdn;
        public readonly CyPortDef WdtInterrupt;
        public readonly CyPortDef PwrInterrupt;
    }
}
