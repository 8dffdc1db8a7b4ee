/*
 * Defines the SCB block's component definition, registered under the raw name "SCB" and the SCB
 * fixed-function block type. Through ICyResourceMeterHelper it reports itself to resource metering
 * as a light fixed-function resource. The design-based constructor creates each port definition
 * once and keeps it in a readonly field, so cells built on this definition can reach a port
 * through the field instead of by name. The archiver constructor only passes the archiver to the
 * base class.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System.Runtime.InteropServices;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [CyTypeMapper]
    [CySerializable]
    [Guid("F154C80A-F15E-5628-8D5D-8E208EABDF50")]
    class CyCompDefMxS40ScbV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
    {
        public const string RAW_NAME = "SCB";

        /// <summary>
        /// Name and category reported to the resource meter: the raw name, counted as a light
        /// fixed-function resource.
        /// </summary>
        public string FriendlyName { get { return RAW_NAME; } }
        public CyUsedResourceCategory Category { get { return CyUsedResourceCategory.FixedFunctionLight; } }

        /// <summary>
        /// Used when the definition is read back from an archive; it does nothing beyond the base
        /// constructor.
        /// </summary>
        protected CyCompDefMxS40ScbV1_0(CyArchiver ar)
            : base(ar)
        {
        }


        /// <summary>
        /// Registers the definition with the design under RAW_NAME and the SCB block type, then
        /// adds the ports one after another and stores each result in its field.
        /// </summary>
        public CyCompDefMxS40ScbV1_0(DralaLix design)
            : base(design, RAW_NAME, CyPkFFBLocation.FFBType.SCB)
        {
            Clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.DIGITAL);
            // The clock port gets extra clock flags from a raw value cast to PortDefClockFlags;
            // the pass block's pump clock uses the same value.
            Clock.ClockFlags = (PortDefClockFlags)9;
            UartRx = AddPortDef("uart_rx", CyDirection.INPUT, CySignalType.DIGITAL);
            UartTx = AddPortDef("uart_tx", CyDirection.OUTPUT, CySignalType.DIGITAL);
            UartRts = AddPortDef("uart_rts", CyDirection.OUTPUT, CySignalType.DIGITAL);
            UartCts = AddPortDef("uart_cts", CyDirection.OUTPUT, CySignalType.DIGITAL);
            I2cScl = AddPortDef("i2c_scl", CyDirection.INPUT, CySignalType.DIGITAL);
            I2cSda = AddPortDef("i2c_sda", CyDirection.INPUT, CySignalType.DIGITAL);
            SpiClk = AddPortDef("spi_clk", CyDirection.OUTPUT, CySignalType.DIGITAL);
            // The select port is the one bus among these ports: its width is SPI_SELECT_WIDTH (4
            // lines), and its name is a public constant so other code can refer to it.
            SpiSelect = AddPortDef(PORT_SPI_SELECT_NAME, CyDirection.OUTPUT, null, SPI_SELECT_WIDTH, CySignalType.DIGITAL);
            SpiMosi = AddPortDef("spi_mosi", CyDirection.OUTPUT, CySignalType.DIGITAL);
            SpiMiso = AddPortDef("spi_miso", CyDirection.OUTPUT, CySignalType.DIGITAL);
            Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL); 
            TrTxReq = AddPortDef("tr_tx_req", CyDirection.OUTPUT, CySignalType.DIGITAL); 
            TrRxReq = AddPortDef("tr_rx_req", CyDirection.OUTPUT, CySignalType.DIGITAL); 
            TrI2CSclFiltered = AddPortDef("tr_i2c_scl_filtered", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }

        public const string PORT_SPI_SELECT_NAME = "spi_select";

        public const int SPI_SELECT_WIDTH = 4;

        /// <summary>
        /// Each field holds the port definition created in the design constructor; because the
        /// fields are readonly, no other method can reassign them.
        /// </summary>
        public readonly CyPortDef Clock;
        public readonly CyPortDef UartRx;
        public readonly CyPortDef UartTx;
        public readonly CyPortDef UartRts;
        public readonly CyPortDef UartCts;
        public readonly CyPortDef I2cScl;
        public readonly CyPortDef I2cSda;
        public readonly CyPortDef SpiClk;
        public readonly CyPortDef SpiSelect;
        public readonly CyPortDef SpiMosi;
        public readonly CyPortDef SpiMiso;
        public readonly CyPortDef Interrupt;
        public readonly CyPortDef TrTxReq;
        public readonly CyPortDef TrRxReq;
        public readonly CyPortDef TrI2CSclFiltered;
    }
}
