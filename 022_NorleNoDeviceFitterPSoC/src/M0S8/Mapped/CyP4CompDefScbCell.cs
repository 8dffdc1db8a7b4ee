/*
 * Declares the port layout of the "m0s8scbcell" component: a clock input, an interrupt output,
 * UART, SPI master, SPI slave, I2C and trigger request ports, each with its own direction. The
 * archiver constructor serves restoring from serialized data, while the design constructor builds
 * every port. CyP4ScbCell finds this definition through RawName and reads the port fields below to
 * get, set and compare its signals.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CyTypeMapper, CySerializable(Version = 1)]
    [Guid("4C1E080E-A250-44d2-BCFB-66849EAB5608")]
    internal class CyP4CompDefScbCell : CyPkFFBCompDef
    {
        /// <summary>
        /// CyP4ScbCell passes this string to CompDefMgr.Locate, so renaming it breaks that lookup.
        /// </summary>
        public const string RawName = "m0s8scbcell";

        #region Construction

        /// <summary>
        /// Restoring constructor used with a CyArchiver; it assigns none of the port fields itself
        /// and leaves that to the base class.
        /// </summary>
        protected CyP4CompDefScbCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyP4CompDefScbCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.i2c)
        {
            Clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.CLOCK);
            // The flags are combined with bitwise OR, so this single port carries all three clock
            // kinds at once.
            Clock.ClockFlags = PortDefClockFlags.FFB_CLOCK | PortDefClockFlags.TERMINAL_CLOCK | PortDefClockFlags.ASYNCHRONOUS_CLOCK;
            Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT);

            Cts = AddPortDef("uart_cts", CyDirection.INPUT);
            Rts = AddPortDef("uart_rts", CyDirection.OUTPUT);
            Rx = AddPortDef("uart_rx", CyDirection.INPUT);
            Tx = AddPortDef("uart_tx", CyDirection.OUTPUT);

            MosiM = AddPortDef("mosi_m", CyDirection.OUTPUT);
            MisoM = AddPortDef("miso_m", CyDirection.INPUT);
            // select_m is the only bus in this definition, four bits wide, which matches
            // SELECTM_WIDTH in CyP4ScbCell; GetSelectM takes indices 0 to 3 and GetValidIndices
            // lets them be swapped.
            SelectM = AddPortDef("select_m", CyDirection.OUTPUT, null, 4);
            SclkM = AddPortDef("sclk_m", CyDirection.OUTPUT);

            MosiS = AddPortDef("mosi_s", CyDirection.INPUT);
            MisoS = AddPortDef("miso_s", CyDirection.OUTPUT);
            SelectS = AddPortDef("select_s", CyDirection.INPUT);
            SclkS = AddPortDef("sclk_s", CyDirection.INPUT);

            Scl = AddPortDef("i2c_scl", CyDirection.INPUT);
            Sda = AddPortDef("i2c_sda", CyDirection.INPUT);

            RxReq = AddPortDef("tr_rx_req", CyDirection.OUTPUT);
            TxReq = AddPortDef("tr_tx_req", CyDirection.OUTPUT);
        }

        #endregion

        #region Port Definitions

        /// <summary>
        /// The fields are readonly, so only a constructor sets them; mapped cells compare a
        /// signal's port definition by reference against these objects.
        /// </summary>
        public readonly CyPortDef Clock;
        public readonly CyPortDef Interrupt;
        public readonly CyPortDef Rx;
        public readonly CyPortDef Tx;
        public readonly CyPortDef Cts;
        public readonly CyPortDef Rts;

        public readonly CyPortDef MosiM;
        public readonly CyPortDef MisoM;
        public readonly CyPortDef SelectM;
        public readonly CyPortDef SclkM;

        public readonly CyPortDef MosiS;
        public readonly CyPortDef MisoS;
        public readonly CyPortDef SelectS;
        public readonly CyPortDef SclkS;

        public readonly CyPortDef Scl;
        public readonly CyPortDef Sda;

        public readonly CyPortDef RxReq;
        public readonly CyPortDef TxReq;
        #endregion
    }
}
