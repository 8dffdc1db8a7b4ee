/*
 * Describes three MxS40 mapped component kinds, SmartIO, SMIF and BLE, as sets of port definitions
 * that other code can reach through named fields. Each class derives from CyHOBTOCompDef and
 * implements ICyResourceMeterHelper, which it serves through FriendlyName and a fixed resource
 * Category. The public constructor gives the base the design, the class's RAW_NAME and a matching
 * FFBType, then creates every port with AddPortDef and keeps each returned CyPortDef in a readonly
 * field. Clock ports get their ClockFlags set right after creation, on the returned object. The
 * protected constructor only forwards a CyArchiver to the base. The three classes share no state;
 * each instance holds only its own ports.
 */
namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    #region class CyCompDefMxS40SmartioV1_0
    /// <summary>Definition of Mapped - MxS40 - Smartio.</summary>
    [System.Runtime.InteropServices.Guid("FD0D426E-204A-5F6C-B5D0-C4778C28E2D1")]
    [NorleNo.Common.Base.CySerializableAttribute, NorleNo.Common.Base.CyTypeMapperAttribute]
    internal class CyCompDefMxS40SmartioV1_0 : NorleNo.Device.FitterPSoC.Common.Mapped.CyHOBTOCompDef, NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources.ICyResourceMeterHelper
    {
        /// <summary>
        /// Passed to the base constructor as the component name and also returned by FriendlyName,
        /// so changing this one constant changes both the name given to the base and the displayed
        /// name.
        /// </summary>
        public const string RAW_NAME = "SmartIO";

        /// <summary>
        /// Unlike the SMIF and BLE classes, which return longer literal text, this reuses the short
        /// RAW_NAME as its display text.
        /// </summary>
        public string FriendlyName { get { return RAW_NAME; } }

        /// <summary>Category of resources</summary>
        public NorleNo.Device.FitLib.Models.CyUsedResourceCategory Category { get { return NorleNo.Device.FitLib.Models.CyUsedResourceCategory.INTERNAL; } }

        /// <summary>
        /// Input clock port; the constructor marks it with PortDefClockFlags.CLOCK, not the
        /// FAST_CLOCK flag that the SMIF clock gets.
        /// </summary>
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Clock;

        /// <summary>
        /// Eight data lanes, 0 through 7, each with four ports: _i is INPUT, _o and _oe are OUTPUT,
        /// and _io is INOUT. That makes 8 × 4 = 32 data fields.
        /// </summary>
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data0I;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data0O;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data0Oe;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data0Io;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data1I;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data1O;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data1Oe;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data1Io;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data2I;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data2O;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data2Oe;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data2Io;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data3I;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data3O;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data3Oe;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data3Io;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data4I;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data4O;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data4Oe;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data4Io;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data5I;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data5O;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data5Oe;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data5Io;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data6I;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data6O;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data6Oe;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data6Io;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data7I;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data7O;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data7Oe;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Data7Io;

        /// <summary>
        /// The gpio lanes copy the data-lane layout exactly: eight lanes of four ports with the
        /// same direction pattern. With the 32 data ports and Clock, the class holds 32 + 32 + 1 =
        /// 65 port fields.
        /// </summary>
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio0I;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio0O;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio0Oe;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio0Io;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio1I;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio1O;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio1Oe;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio1Io;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio2I;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio2O;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio2Oe;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio2Io;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio3I;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio3O;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio3Oe;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio3Io;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio4I;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio4O;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio4Oe;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio4Io;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio5I;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio5O;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio5Oe;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio5Io;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio6I;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio6O;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio6Oe;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio6Io;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio7I;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio7O;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio7Oe;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Gpio7Io;

        /// <summary>
        /// Takes a CyArchiver and only forwards it to the base. It makes no AddPortDef calls, so
        /// this code assigns none of the readonly port fields on this path.
        /// </summary>
        protected CyCompDefMxS40SmartioV1_0(NorleNo.Common.Base.CyArchiver ar) : base(ar) {}
        /// <summary>
        /// Builds a new definition. The base receives the design, RAW_NAME and FFBType.SMARTIO, and
        /// the base constructor runs before this body, so every AddPortDef call below acts on an
        /// already constructed base.
        /// </summary>
        public CyCompDefMxS40SmartioV1_0(NorleNo.Common.Db.DeviceDb.Arch.DralaLix design)
            : base(design, RAW_NAME, NorleNo.Device.FitterPSoC.Common.Arch.CyPkFFBLocation.FFBType.SMARTIO)
        {
            // AddPortDef returns the CyPortDef it creates, and the field keeps that reference so
            // callers can reach the port object directly.
            Clock = AddPortDef("clock", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            // ClockFlags is set on the object AddPortDef returned, after the call. Clock is the
            // only port in this class that gets a clock flag; all data and gpio ports keep
            // whatever flags AddPortDef gives them.
            Clock.ClockFlags = NorleNo.Common.Db.DeviceDb.Arch.PortDefClockFlags.CLOCK;


            // Ports are added lane by lane, data0 through data7 and then gpio0 through gpio7, each
            // lane in the order _i, _o, _oe, _io. The string is the port's name, while the field
            // is only its C# handle, so renaming a field leaves the port name unchanged.
            Data0I = AddPortDef("data0_i", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            Data0O = AddPortDef("data0_o", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Data0Oe = AddPortDef("data0_oe", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            // The _io port is the only INOUT member of each lane; the _oe port is declared OUTPUT,
            // the same as _o.
            Data0Io = AddPortDef("data0_io", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT);
            Data1I = AddPortDef("data1_i", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            Data1O = AddPortDef("data1_o", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Data1Oe = AddPortDef("data1_oe", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Data1Io = AddPortDef("data1_io", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT);
            Data2I = AddPortDef("data2_i", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            Data2O = AddPortDef("data2_o", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Data2Oe = AddPortDef("data2_oe", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Data2Io = AddPortDef("data2_io", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT);
            Data3I = AddPortDef("data3_i", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            Data3O = AddPortDef("data3_o", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Data3Oe = AddPortDef("data3_oe", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Data3Io = AddPortDef("data3_io", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT);
            Data4I = AddPortDef("data4_i", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            Data4O = AddPortDef("data4_o", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Data4Oe = AddPortDef("data4_oe", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Data4Io = AddPortDef("data4_io", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT);
            Data5I = AddPortDef("data5_i", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            Data5O = AddPortDef("data5_o", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Data5Oe = AddPortDef("data5_oe", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Data5Io = AddPortDef("data5_io", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT);
            Data6I = AddPortDef("data6_i", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            Data6O = AddPortDef("data6_o", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Data6Oe = AddPortDef("data6_oe", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Data6Io = AddPortDef("data6_io", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT);
            Data7I = AddPortDef("data7_i", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            Data7O = AddPortDef("data7_o", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Data7Oe = AddPortDef("data7_oe", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Data7Io = AddPortDef("data7_io", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT);
            // The gpio lanes repeat the data-lane pattern with the gpio prefix. If the base keeps
            // ports in the order they are added, these come after all 32 data ports and the clock.
            Gpio0I = AddPortDef("gpio0_i", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            Gpio0O = AddPortDef("gpio0_o", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Gpio0Oe = AddPortDef("gpio0_oe", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Gpio0Io = AddPortDef("gpio0_io", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT);
            Gpio1I = AddPortDef("gpio1_i", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            Gpio1O = AddPortDef("gpio1_o", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Gpio1Oe = AddPortDef("gpio1_oe", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Gpio1Io = AddPortDef("gpio1_io", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT);
            Gpio2I = AddPortDef("gpio2_i", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            Gpio2O = AddPortDef("gpio2_o", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Gpio2Oe = AddPortDef("gpio2_oe", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Gpio2Io = AddPortDef("gpio2_io", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT);
            Gpio3I = AddPortDef("gpio3_i", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            Gpio3O = AddPortDef("gpio3_o", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Gpio3Oe = AddPortDef("gpio3_oe", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Gpio3Io = AddPortDef("gpio3_io", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT);
            Gpio4I = AddPortDef("gpio4_i", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            Gpio4O = AddPortDef("gpio4_o", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Gpio4Oe = AddPortDef("gpio4_oe", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Gpio4Io = AddPortDef("gpio4_io", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT);
            Gpio5I = AddPortDef("gpio5_i", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            Gpio5O = AddPortDef("gpio5_o", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Gpio5Oe = AddPortDef("gpio5_oe", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Gpio5Io = AddPortDef("gpio5_io", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT);
            Gpio6I = AddPortDef("gpio6_i", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            Gpio6O = AddPortDef("gpio6_o", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Gpio6Oe = AddPortDef("gpio6_oe", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Gpio6Io = AddPortDef("gpio6_io", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT);
            Gpio7I = AddPortDef("gpio7_i", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            Gpio7O = AddPortDef("gpio7_o", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            Gpio7Oe = AddPortDef("gpio7_oe", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            // This is the last of the 65 AddPortDef calls; a port added here without a matching
            // readonly field would exist only through whatever the base keeps.
            Gpio7Io = AddPortDef("gpio7_io", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT);
        }
    }
    #endregion
    #region class CyCompDefMxS40SmifV1_0
    /// <summary>Definition of Mapped - MxS40 - SMIF.</summary>
    [System.Runtime.InteropServices.Guid("B93C4337-A406-5F9B-B1CB-65F722ED844F")]
    [NorleNo.Common.Base.CySerializableAttribute, NorleNo.Common.Base.CyTypeMapperAttribute]
    internal class CyCompDefMxS40SmifV1_0 : NorleNo.Device.FitterPSoC.Common.Mapped.CyHOBTOCompDef, NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources.ICyResourceMeterHelper
    {
        /// <summary>
        /// Passed to the base as the component name; FriendlyName does not reuse it but returns its
        /// own longer text.
        /// </summary>
        public const string RAW_NAME = "SMIF";

        public string FriendlyName { get { return "Serial Memory Interface"; } }

        /// <summary>Category of resources</summary>
        public NorleNo.Device.FitLib.Models.CyUsedResourceCategory Category { get { return NorleNo.Device.FitLib.Models.CyUsedResourceCategory.DIGITAL; } }

        /// <summary>
        /// The SMIF port set has one input clock and six outputs; two of the outputs are multi-bit
        /// buses whose widths are set in the constructor.
        /// </summary>
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Clock;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef SpiClk;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef SpiSelect;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef SpiData;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Interrupt;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef TrTxReq;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef TrRxReq;

        /// <summary>
        /// As in the SmartIO class, only the archiver reaches the base, and no port field is
        /// assigned here.
        /// </summary>
        protected CyCompDefMxS40SmifV1_0(NorleNo.Common.Base.CyArchiver ar) : base(ar) {}
        /// <summary>
        /// The base receives the design, RAW_NAME and FFBType.SMIF, then the body creates the seven
        /// ports in the same order as the field declarations.
        /// </summary>
        public CyCompDefMxS40SmifV1_0(NorleNo.Common.Db.DeviceDb.Arch.DralaLix design)
            : base(design, RAW_NAME, NorleNo.Device.FitterPSoC.Common.Arch.CyPkFFBLocation.FFBType.SMIF)
        {
            Clock = AddPortDef("clock", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT);
            // Marked FAST_CLOCK rather than the plain CLOCK flag used by the SmartIO clock; no
            // other SMIF port gets a clock flag.
            Clock.ClockFlags = NorleNo.Common.Db.DeviceDb.Arch.PortDefClockFlags.FAST_CLOCK;

            // spi_clk is an ordinary OUTPUT port with the default width and no clock flag, even
            // though its name refers to a clock.
            SpiClk = AddPortDef("spi_clk", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            // The named width argument makes spi_select a 4-bit port. Ports created without a
            // width take AddPortDef's default.
            SpiSelect = AddPortDef("spi_select", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT, width: 4);
            // spi_data is given a width of 8, twice that of spi_select. Both widths are literals
            // here and do not depend on the design passed in.
            SpiData = AddPortDef("spi_data", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT, width: 8);
            // interrupt, tr_tx_req and tr_rx_req are plain OUTPUT ports with the default width and
            // no clock flag.
            Interrupt = AddPortDef("interrupt", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            TrTxReq = AddPortDef("tr_tx_req", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            TrRxReq = AddPortDef("tr_rx_req", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
        }
    }
    #endregion
    #region class CyCompDefMxS40BleV1_0
    /// <summary>Definition of Mapped - MxS40 - BLE.</summary>
    [System.Runtime.InteropServices.Guid("D7C137A1-FB97-5A72-91D2-62C76ECB6925")]
    [NorleNo.Common.Base.CySerializableAttribute, NorleNo.Common.Base.CyTypeMapperAttribute]
    internal class CyCompDefMxS40BleV1_0 : NorleNo.Device.FitterPSoC.Common.Mapped.CyHOBTOCompDef, NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources.ICyResourceMeterHelper
    {
        /// <summary>
        /// Passed to the base as the component name; FriendlyName returns spelled-out text instead
        /// of reusing it.
        /// </summary>
        public const string RAW_NAME = "BLE";

        public string FriendlyName { get { return "Bluetooth Low Energy"; } }

        /// <summary>Category of resources</summary>
        public NorleNo.Device.FitLib.Models.CyUsedResourceCategory Category { get { return NorleNo.Device.FitLib.Models.CyUsedResourceCategory.DIGITAL; } }

        /// <summary>
        /// Four output-only ports. Unlike the other two classes, this one declares no clock port,
        /// so it sets ClockFlags nowhere.
        /// </summary>
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef ExtPaLnaChipEnOut;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef ExtLnaRxCtlOut;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef ExtPaTxCtlOut;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Interrupt;

        /// <summary>
        /// Same archiver path as the other classes: the archiver is forwarded to the base, and no
        /// port field is assigned here.
        /// </summary>
        protected CyCompDefMxS40BleV1_0(NorleNo.Common.Base.CyArchiver ar) : base(ar) {}
        /// <summary>
        /// The base receives FFBType.BLE. The body then adds four OUTPUT ports, none of which
        /// passes a width argument.
        /// </summary>
        public CyCompDefMxS40BleV1_0(NorleNo.Common.Db.DeviceDb.Arch.DralaLix design)
            : base(design, RAW_NAME, NorleNo.Device.FitterPSoC.Common.Arch.CyPkFFBLocation.FFBType.BLE) {
            // The three ext_ ports come first and interrupt comes last, matching the order of the
            // field declarations.
            ExtPaLnaChipEnOut = AddPortDef("ext_pa_lna_chip_en_out", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            ExtLnaRxCtlOut = AddPortDef("ext_lna_rx_ctl_out", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            ExtPaTxCtlOut = AddPortDef("ext_pa_tx_ctl_out", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
            // The port name "interrupt" also appears in the SMIF class, but each class gets its
            // own CyPortDef from a separate AddPortDef call on its own instance.
            Interrupt = AddPortDef("interrupt", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT);
        }
    }
    #endregion
}
