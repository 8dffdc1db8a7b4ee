/*
 * Declares the component definition for a "controlcell" and registers it with the base definition
 * under RawName. The definition has an 8-bit control output plus clock, reset and clock-enable
 * inputs. The clock input accepts RC, Glb, DClk and Analog clock flags. The protected CyArchiver
 * constructor, used when loading, creates no ports itself.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb;
using System.Runtime.InteropServices;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("69B336B6-6C77-4d5a-A452-119961CC6330")]
    [CySerializable, CyTypeMapper]
    class CyPkCompDefControlCell : CyCompDef
    {
        #region Constructors

        /// <summary>
        /// Has the same value as CyPkConsts.CONTROL_REG_CELL, which CyPkControlCell passes to
        /// CompDefMgr.Locate.
        /// </summary>
        internal const string RawName = "controlcell";
        internal CyPkCompDefControlCell(DralaLix design)
            : base(design, RawName)
        {
            Control = AddPortDef(CONTROL_OUTPUT, CyDirection.OUT, null, 8);
            Clock = AddPortDef(CyPkConsts.PORT_NAME_CLOCK, CyDirection.IN);
            {
                Clock.ClockFlags = PortDefClockFlags.RC | PortDefClockFlags.Glb | PortDefClockFlags.DClk | PortDefClockFlags.Analog;
            }

            Reset = AddPortDef(CyPkConsts.PORT_NAME_RESET, CyDirection.IN);
            ClkEnable = AddPortDef(CyPkConsts.PORT_NAME_CLK_EN, CyDirection.IN);
        }

        #endregion

        #region Ports
        /// <summary>
        /// CyPkCompDefControlPOCell also uses this name, so both definitions label their 8-bit
        /// output the same.
        /// </summary>
        internal const string CONTROL_OUTPUT  = "control";

        public readonly CyPortDef Control;
        public readonly CyPortDef Clock;
        public readonly CyPortDef Reset;
        public readonly CyPortDef ClkEnable;

        #endregion

        protected CyPkCompDefControlCell(CyArchiver ar) : base(ar) { }
    }
}
