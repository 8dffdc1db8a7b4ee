/*
 * Describes the Smart I/O component definition named by RAW_NAME as one clock input plus sixteen
 * lanes: eight named dataN and eight named gpioN, with N from 0 to 7. Each lane gets four external
 * ports in a fixed pattern: _i is an input, _o and _oe are outputs, and _io is inout. The design
 * constructor therefore registers 65 ports through AddPortDef, and every returned CyPortDef lands
 * in a readonly field. The archiver constructor passes its argument to the base and assigns none
 * of these fields.
 */
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
    /// <summary>
    /// This is a fixed identifier for the class type, given next to the mapper and serializable
    /// markers. RAW_NAME, not this GUID, is the name handed to the base constructor.
    /// </summary>
    [Guid("5E821F4E-CB16-535B-BE92-B05DEBDD0536")]
    [CyTypeMapper]
    [CySerializable]
    class CyCompDefMxS40SmartioV1_0Rtl : CyCompDef
    {
        /// <summary>
        /// Builds an instance from an archiver through the base class alone. It adds no ports and
        /// writes none of the readonly port fields.
        /// </summary>
        protected CyCompDefMxS40SmartioV1_0Rtl(CyArchiver ar) : base(ar)
        {
        }

        /// <summary>
        /// Registers ports against the given design under RAW_NAME. Every call uses the AddPortDef
        /// form without a width argument, unlike the GPIO definition, which passes a width
        /// parameter name and -1.
        /// </summary>
        public CyCompDefMxS40SmartioV1_0Rtl(DralaLix design) : base(design, RAW_NAME)
        {
            // This is port 1 of 65 in call order and the only one outside the lanes. Like each
            // lane's _i port, it is an input.
            this.Clock = this.AddPortDef("clock", CyDirection.INPUT, CySignalType.EXTERNAL);
            // In lane data0, _i is the only input of the four, _o and _oe are both outputs, and
            // _io is inout. Every later lane repeats exactly this direction pattern, and all ports
            // stay EXTERNAL.
            this.Data0I = this.AddPortDef("data0_i", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Data0O = this.AddPortDef("data0_o", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Data0Oe = this.AddPortDef("data0_oe", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Data0Io = this.AddPortDef("data0_io", CyDirection.INOUT, CySignalType.EXTERNAL);
            // Lane data1 holds ports 6 to 9 in call order. Data lane N starts at port 2 + 4N, so
            // data0 starts at 2 and data1 at 6.
            this.Data1I = this.AddPortDef("data1_i", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Data1O = this.AddPortDef("data1_o", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Data1Oe = this.AddPortDef("data1_oe", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Data1Io = this.AddPortDef("data1_io", CyDirection.INOUT, CySignalType.EXTERNAL);
            // Lane data2 holds ports 10 to 13, since 2 + 4 × 2 = 10.
            this.Data2I = this.AddPortDef("data2_i", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Data2O = this.AddPortDef("data2_o", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Data2Oe = this.AddPortDef("data2_oe", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Data2Io = this.AddPortDef("data2_io", CyDirection.INOUT, CySignalType.EXTERNAL);
            // Lane data3 holds ports 14 to 17, with the same four suffixes in the same order.
            this.Data3I = this.AddPortDef("data3_i", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Data3O = this.AddPortDef("data3_o", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Data3Oe = this.AddPortDef("data3_oe", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Data3Io = this.AddPortDef("data3_io", CyDirection.INOUT, CySignalType.EXTERNAL);
            // Lane data4 holds ports 18 to 21.
            this.Data4I = this.AddPortDef("data4_i", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Data4O = this.AddPortDef("data4_o", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Data4Oe = this.AddPortDef("data4_oe", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Data4Io = this.AddPortDef("data4_io", CyDirection.INOUT, CySignalType.EXTERNAL);
            // Lane data5 holds ports 22 to 25.
            this.Data5I = this.AddPortDef("data5_i", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Data5O = this.AddPortDef("data5_o", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Data5Oe = this.AddPortDef("data5_oe", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Data5Io = this.AddPortDef("data5_io", CyDirection.INOUT, CySignalType.EXTERNAL);
            // Lane data6 holds ports 26 to 29.
            this.Data6I = this.AddPortDef("data6_i", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Data6O = this.AddPortDef("data6_o", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Data6Oe = this.AddPortDef("data6_oe", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Data6Io = this.AddPortDef("data6_io", CyDirection.INOUT, CySignalType.EXTERNAL);
            // Lane data7 is the last data lane and ends at port 33 (2 + 4 × 7 + 3). This accounts
            // for 32 data ports plus the clock.
            this.Data7I = this.AddPortDef("data7_i", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Data7O = this.AddPortDef("data7_o", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Data7Oe = this.AddPortDef("data7_oe", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Data7Io = this.AddPortDef("data7_io", CyDirection.INOUT, CySignalType.EXTERNAL);
            // The gpio lanes start here and mirror the data lanes one for one. The ports gpioN_i,
            // gpioN_o, gpioN_oe and gpioN_io have the same directions as dataN. Gpio lane N starts
            // at port 34 + 4N, so gpio0 holds ports 34 to 37.
            this.Gpio0I = this.AddPortDef("gpio0_i", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Gpio0O = this.AddPortDef("gpio0_o", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Gpio0Oe = this.AddPortDef("gpio0_oe", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Gpio0Io = this.AddPortDef("gpio0_io", CyDirection.INOUT, CySignalType.EXTERNAL);
            // Lane gpio1 holds ports 38 to 41.
            this.Gpio1I = this.AddPortDef("gpio1_i", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Gpio1O = this.AddPortDef("gpio1_o", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Gpio1Oe = this.AddPortDef("gpio1_oe", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Gpio1Io = this.AddPortDef("gpio1_io", CyDirection.INOUT, CySignalType.EXTERNAL);
            // Lane gpio2 holds ports 42 to 45.
            this.Gpio2I = this.AddPortDef("gpio2_i", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Gpio2O = this.AddPortDef("gpio2_o", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Gpio2Oe = this.AddPortDef("gpio2_oe", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Gpio2Io = this.AddPortDef("gpio2_io", CyDirection.INOUT, CySignalType.EXTERNAL);
            // Lane gpio3 holds ports 46 to 49.
            this.Gpio3I = this.AddPortDef("gpio3_i", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Gpio3O = this.AddPortDef("gpio3_o", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Gpio3Oe = this.AddPortDef("gpio3_oe", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Gpio3Io = this.AddPortDef("gpio3_io", CyDirection.INOUT, CySignalType.EXTERNAL);
            // Lane gpio4 holds ports 50 to 53.
            this.Gpio4I = this.AddPortDef("gpio4_i", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Gpio4O = this.AddPortDef("gpio4_o", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Gpio4Oe = this.AddPortDef("gpio4_oe", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Gpio4Io = this.AddPortDef("gpio4_io", CyDirection.INOUT, CySignalType.EXTERNAL);
            // Lane gpio5 holds ports 54 to 57.
            this.Gpio5I = this.AddPortDef("gpio5_i", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Gpio5O = this.AddPortDef("gpio5_o", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Gpio5Oe = this.AddPortDef("gpio5_oe", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Gpio5Io = this.AddPortDef("gpio5_io", CyDirection.INOUT, CySignalType.EXTERNAL);
            // Lane gpio6 holds ports 58 to 61.
            this.Gpio6I = this.AddPortDef("gpio6_i", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Gpio6O = this.AddPortDef("gpio6_o", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Gpio6Oe = this.AddPortDef("gpio6_oe", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Gpio6Io = this.AddPortDef("gpio6_io", CyDirection.INOUT, CySignalType.EXTERNAL);
            // Lane gpio7 holds ports 62 to 65, since 34 + 4 × 7 = 62. Its last call, gpio7_io,
            // brings the total to 65, matching the 65 readonly fields below.
            this.Gpio7I = this.AddPortDef("gpio7_i", CyDirection.INPUT, CySignalType.EXTERNAL);
            this.Gpio7O = this.AddPortDef("gpio7_o", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Gpio7Oe = this.AddPortDef("gpio7_oe", CyDirection.OUTPUT, CySignalType.EXTERNAL);
            this.Gpio7Io = this.AddPortDef("gpio7_io", CyDirection.INOUT, CySignalType.EXTERNAL);
        }

        /// <summary>
        /// This is passed to the base constructor as the definition name. Each MxS40 definition in
        /// these files follows the same cy_mxs40_&lt;block&gt;_v1_0 form.
        /// </summary>
        public const string RAW_NAME = "cy_mxs40_smartio_v1_0";
        /// <summary>
        /// The fields list the clock first, then one field per registered port in the same lane
        /// order as the constructor. Each field is written once, by the design constructor.
        /// </summary>
        public readonly CyPortDef Clock;
        /// <summary>
        /// Data lane fields come four per lane. The suffix I, O, Oe or Io matches the _i, _o, _oe
        /// or _io port name given to AddPortDef. For example, Data0Oe holds the port registered as
        /// data0_oe, an output.
        /// </summary>
        public readonly CyPortDef Data0I;
        public readonly CyPortDef Data0O;
        public readonly CyPortDef Data0Oe;
        public readonly CyPortDef Data0Io;
        public readonly CyPortDef Data1I;
        public readonly CyPortDef Data1O;
        public readonly CyPortDef Data1Oe;
        public readonly CyPortDef Data1Io;
        public readonly CyPortDef Data2I;
        public readonly CyPortDef Data2O;
        public readonly CyPortDef Data2Oe;
        public readonly CyPortDef Data2Io;
        public readonly CyPortDef Data3I;
        public readonly CyPortDef Data3O;
        public readonly CyPortDef Data3Oe;
        public readonly CyPortDef Data3Io;
        public readonly CyPortDef Data4I;
        public readonly CyPortDef Data4O;
        public readonly CyPortDef Data4Oe;
        public readonly CyPortDef Data4Io;
        public readonly CyPortDef Data5I;
        public readonly CyPortDef Data5O;
        public readonly CyPortDef Data5Oe;
        public readonly CyPortDef Data5Io;
        public readonly CyPortDef Data6I;
        public readonly CyPortDef Data6O;
        public readonly CyPortDef Data6Oe;
        public readonly CyPortDef Data6Io;
        public readonly CyPortDef Data7I;
        public readonly CyPortDef Data7O;
        public readonly CyPortDef Data7Oe;
        public readonly CyPortDef Data7Io;
        /// <summary>
        /// Gpio lane fields use the same naming. For example, Gpio3Io holds the inout port
        /// registered as gpio3_io.
        /// </summary>
        public readonly CyPortDef Gpio0I;
        public readonly CyPortDef Gpio0O;
        public readonly CyPortDef Gpio0Oe;
        public readonly CyPortDef Gpio0Io;
        public readonly CyPortDef Gpio1I;
        public readonly CyPortDef Gpio1O;
        public readonly CyPortDef Gpio1Oe;
        public readonly CyPortDef Gpio1Io;
        public readonly CyPortDef Gpio2I;
        public readonly CyPortDef Gpio2O;
        public readonly CyPortDef Gpio2Oe;
        public readonly CyPortDef Gpio2Io;
        public readonly CyPortDef Gpio3I;
        public readonly CyPortDef Gpio3O;
        public readonly CyPortDef Gpio3Oe;
        public readonly CyPortDef Gpio3Io;
        public readonly CyPortDef Gpio4I;
        public readonly CyPortDef Gpio4O;
        public readonly CyPortDef Gpio4Oe;
        public readonly CyPortDef Gpio4Io;
        public readonly CyPortDef Gpio5I;
        public readonly CyPortDef Gpio5O;
        public readonly CyPortDef Gpio5Oe;
        public readonly CyPortDef Gpio5Io;
        public readonly CyPortDef Gpio6I;
        public readonly CyPortDef Gpio6O;
        public readonly CyPortDef Gpio6Oe;
        public readonly CyPortDef Gpio6Io;
        public readonly CyPortDef Gpio7I;
        public readonly CyPortDef Gpio7O;
        public readonly CyPortDef Gpio7Oe;
        public readonly CyPortDef Gpio7Io;
    }
}
