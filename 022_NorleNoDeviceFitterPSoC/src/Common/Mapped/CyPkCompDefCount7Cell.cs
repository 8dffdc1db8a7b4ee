/*
 * Declares the "count7cell" component definition. It has clock, reset, load, enable and
 * clock-enable inputs, a 7-bit count output and a tc output added with no width argument. Its
 * clock input takes the same RC, Glb, DClk and Analog flags as the control cell's clock. The
 * protected CyArchiver constructor builds no ports and only hands the archiver to the base.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb;
using System.Runtime.InteropServices;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("B69D6C0C-DD7D-4165-A1AC-EBDC7E4ED090")]
    [CySerializable, CyTypeMapper]
    class CyPkCompDefCount7Cell : CyCompDef
    {
        #region Constructors

        /// <summary>
        /// Has the same value as CyPkConsts.COUNT7_CELL.
        /// </summary>
        internal const string RawName = "count7cell";
        internal CyPkCompDefCount7Cell(DralaLix design)
            : base(design, RawName)
        {
            Clock = AddPortDef(CyPkConsts.PORT_NAME_CLOCK, CyDirection.IN);
            {
                Clock.ClockFlags = PortDefClockFlags.RC | PortDefClockFlags.Glb | PortDefClockFlags.DClk | PortDefClockFlags.Analog;
            }

            Reset = AddPortDef(CyPkConsts.PORT_NAME_RESET, CyDirection.IN);
            Load = AddPortDef(LOAD_INPUT, CyDirection.IN);
            Enable = AddPortDef(ENABLE_INPUT, CyDirection.IN);
            ClkEnable = AddPortDef(CyPkConsts.PORT_NAME_CLK_EN, CyDirection.IN);
            // The 7 makes the count output a seven-bit bus, one bit narrower than the control cell
            // definition's 8-bit output.
            Count = AddPortDef(COUNT_OUTPUT, CyDirection.OUT, null, 7);
            TC = AddPortDef(TC_OUTPUT, CyDirection.OUT);
        }

        #endregion

        #region Ports
        internal const string COUNT_OUTPUT    = "count";
        internal const string LOAD_INPUT      = "load";
        internal const string ENABLE_INPUT    = "enable";
        public readonly CyPortDef Clock;
        public readonly CyPortDef Reset;
        public readonly CyPortDef Load;
        public readonly CyPortDef Enable;
        public readonly CyPortDef ClkEnable;
        public readonly CyPortDef TC;
        internal const string TC_OUTPUT = "tc";

        public readonly CyPortDef Count;

        #endregion

        protected CyPkCompDefCount7Cell(CyArchiver ar) : base(ar) { }
    }
}
