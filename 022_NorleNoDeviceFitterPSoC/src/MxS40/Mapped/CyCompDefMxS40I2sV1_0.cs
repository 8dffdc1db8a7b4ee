/*
 * Declares the fitter's component definition for an I2S block. The base is given the I2S block
 * type, and the constructor registers a clock input, an interface clock input, transmit and
 * receive clock, word-select and data ports, two trigger request outputs and an interrupt output.
 * The definition also reports itself to the resource meter under the communication category.
 */
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using System.Runtime.InteropServices;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources;
using NorleNo.Device.FitLib.Models;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [Guid("1CF0BC7A-8551-5EC4-B1FE-E52955A5C884")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyCompDefMxS40I2sV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
    {
        /// <summary>
        /// Serves both as the definition's registered name and as the name the resource meter
        /// shows.
        /// </summary>
        public const string RAW_NAME = "I2S";


        public string FriendlyName
        {
            get { return RAW_NAME; }
        }

        public CyUsedResourceCategory Category
        {
            get { return CyUsedResourceCategory.COMMUNICATION; }
        }

        #region serialization

        /// <summary>
        /// Archive constructor used when the definition is restored from serialized data; it adds
        /// no ports itself.
        /// </summary>
        protected CyCompDefMxS40I2sV1_0(CyArchiver ar) : base(ar)
        { }

        #endregion

        #region constructors

        #region Ports

        public readonly CyPortDef Clock;
        public readonly CyPortDef ClkI2sIf;
        public readonly CyPortDef TxSck;
        public readonly CyPortDef TxWs;
        public readonly CyPortDef TxSdo;
        public readonly CyPortDef RxSck;
        public readonly CyPortDef RxWs;
        public readonly CyPortDef RxSdi;
        public readonly CyPortDef TrI2sTxReq;
        public readonly CyPortDef TrI2sRxReq;
        public readonly CyPortDef Interrupt;

        #endregion

        public CyCompDefMxS40I2sV1_0(DralaLix design) : base(design, RAW_NAME, CyPkFFBLocation.FFBType.I2S)
        {
            Clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.DIGITAL);
            // Only the main clock port is marked as a clock; clk_i2s_if is registered as a plain
            // digital input.
            Clock.ClockFlags = PortDefClockFlags.Clock;
            ClkI2sIf = AddPortDef("clk_i2s_if", CyDirection.INPUT, CySignalType.DIGITAL);

            TxSck = AddPortDef("tx_sck", CyDirection.OUTPUT, CySignalType.DIGITAL);
            TxWs = AddPortDef("tx_ws", CyDirection.OUTPUT, CySignalType.DIGITAL);

            RxSck = AddPortDef("rx_sck", CyDirection.OUTPUT, CySignalType.DIGITAL);
            RxWs = AddPortDef("rx_ws", CyDirection.OUTPUT, CySignalType.DIGITAL);

            TxSdo = AddPortDef("tx_sdo", CyDirection.OUTPUT, CySignalType.DIGITAL);
            RxSdi = AddPortDef("rx_sdi", CyDirection.INPUT, CySignalType.DIGITAL);

            TrI2sTxReq = AddPortDef("tr_i2s_tx_req", CyDirection.OUTPUT, CySignalType.DIGITAL);
            TrI2sRxReq = AddPortDef("tr_i2s_rx_req", CyDirection.OUTPUT, CySignalType.DIGITAL);
            Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }

        #endregion
    }
}
