/*
 * Declares the fixed port sets of several device component definitions, each a CyCompDef subclass
 * tagged for serialization and type mapping under its own Guid. Every class has a public constant
 * RAW_NAME that its design constructor passes to the base constructor. That constructor then
 * registers each port through AddPortDef and keeps the returned CyPortDef in a readonly field, so
 * callers reach a port by member rather than by string. A second, protected constructor taking a
 * CyArchiver only forwards to the base. Ports are single wires, buses of a fixed count, or buses
 * tied to a width name looked up in the design.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [Guid("E50661E9-5480-42ca-90EC-DE5C59AF3070")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP3SarV1Rtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc3_sar_v1_0";

        /// <summary>
        /// Readonly, so these can be set only in a constructor, and in this class only the design
        /// constructor assigns them.
        /// </summary>
        public readonly CyPortDef VPlus, VMinus, Clock, PumpClock, SofUdb, EofUdb,
                DataOut, ClkUdb, VpCtlUdb, VnCtlUdb, Irq;

        /// <summary>
        /// Used when reading from an archive. It hands ar to the base and calls no AddPortDef, so
        /// the port registration below runs only for objects built from a design.
        /// </summary>
        protected CyCompDefP3SarV1Rtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP3SarV1Rtl(DralaLix design) : base(design, RAW_NAME)
        {
            VPlus = AddPortDef("vplus", CyDirection.INPUT, CySignalType.ANALOG_SIGNAL);
            VMinus = AddPortDef("vminus", CyDirection.INPUT, CySignalType.ANALOG_SIGNAL);
            Clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            PumpClock = AddPortDef("pump_clock", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);

            SofUdb = AddPortDef("sof_udb", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            EofUdb = AddPortDef("eof_udb", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            // data_out passes a null width name and the count 12, which fixes its size in the
            // definition instead of tying it to a design name. vp_ctl_udb and vn_ctl_udb below do
            // the same with 4.
            DataOut = AddPortDef("data_out", CyDirection.OUTPUT, null, 12, CySignalType.DIGITAL_SIGNAL);
            ClkUdb = AddPortDef("clk_udb", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            VpCtlUdb = AddPortDef("vp_ctl_udb", CyDirection.INPUT, null, 4, CySignalType.DIGITAL_SIGNAL);
            VnCtlUdb = AddPortDef("vn_ctl_udb", CyDirection.INPUT, null, 4, CySignalType.DIGITAL_SIGNAL);
            Irq = AddPortDef("irq", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
        }
    }

    [Guid("088929D9-A9EC-4edf-A158-7B1807845144")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP3SarRtl : CyCompDef
    {
        /// <summary>
        /// This exact string is what the base constructor receives as the component's raw name,
        /// whatever the class name suggests.
        /// </summary>
        public const string RAW_NAME = "cy_psoc5_sar_v2_0";
        /// <summary>
        /// Public, unlike every other port name in this document, which appears only as a literal
        /// at its AddPortDef call.
        /// </summary>
        public const string EXT_PIN_NAME = "ext_pin";
        public readonly CyPortDef VPlus, VMinus, ExtPin, VRefHiOut, VRef, Clock, PumpClock, SofUdb, EofUdb,
                DataOut, ClkUdb, VpCtlUdb, VnCtlUdb, Irq, Next;

        protected CyCompDefP3SarRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP3SarRtl(DralaLix design) : base(design, RAW_NAME)
        {
            VPlus = AddPortDef("vplus", CyDirection.INPUT, CySignalType.ANALOG_SIGNAL);
            VMinus = AddPortDef("vminus", CyDirection.INPUT, CySignalType.ANALOG_SIGNAL);
            // ext_pin is the only bidirectional port of this definition; vrefhi_out is an analog
            // output and vref an analog input.
            ExtPin = AddPortDef(EXT_PIN_NAME, CyDirection.BIDIR, CySignalType.ANALOG_SIGNAL);
            VRefHiOut = AddPortDef("vrefhi_out", CyDirection.OUTPUT, CySignalType.ANALOG_SIGNAL);
            VRef = AddPortDef("vref", CyDirection.INPUT, CySignalType.ANALOG_SIGNAL);
            Clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            PumpClock = AddPortDef("pump_clock", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            SofUdb = AddPortDef("sof_udb", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            EofUdb = AddPortDef("eof_udb", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            DataOut = AddPortDef("data_out", CyDirection.OUTPUT, null, 12, CySignalType.DIGITAL_SIGNAL);
            ClkUdb = AddPortDef("clk_udb", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            VpCtlUdb = AddPortDef("vp_ctl_udb", CyDirection.INPUT, null, 4, CySignalType.DIGITAL_SIGNAL);
            VnCtlUdb = AddPortDef("vn_ctl_udb", CyDirection.INPUT, null, 4, CySignalType.DIGITAL_SIGNAL);
            Irq = AddPortDef("irq", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            // next_out is an added digital output that the version-one definition above does not
            // have.
            Next = AddPortDef("next_out", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
        }
    }

    [Guid("1F9769E1-2F4C-4bb6-B3CF-A508957B1FF0")] // must use new style Guid since both version 3 and version 4 are in data file.
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP3AnalogLocationRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_analog_location_v1_0";

        public readonly CyPortDef Connect;

        protected CyCompDefP3AnalogLocationRtl(CyArchiver ar) : base(ar) { }
        /// <summary>
        /// The analog location, terminal reserve and stay awake definitions each register one
        /// identical bidirectional analog port named connect, and differ only in RAW_NAME and Guid.
        /// </summary>
        public CyCompDefP3AnalogLocationRtl(DralaLix design) : base(design, RAW_NAME)
        {
            Connect = AddPortDef("connect", CyDirection.BIDIR, CySignalType.ANALOG_SIGNAL);
        }
    }

    [Guid("3C5DB347-2622-4a6f-B2F3-4E43742A9191")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP3TerminalReserveRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_terminal_reserve_v1_0";

        public readonly CyPortDef Connect;

        protected CyCompDefP3TerminalReserveRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP3TerminalReserveRtl(DralaLix design) : base(design, RAW_NAME)
        {
            Connect = AddPortDef("connect", CyDirection.BIDIR, CySignalType.ANALOG_SIGNAL);
        }
    }

    [Guid("199FD5EF-C6A5-4b01-A003-5A88256D7CBA")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP3StayAwakeRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_stay_awake_v1_0";

        public readonly CyPortDef Connect;

        protected CyCompDefP3StayAwakeRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP3StayAwakeRtl(DralaLix design) : base(design, RAW_NAME)
        {
            Connect = AddPortDef("connect", CyDirection.BIDIR, CySignalType.ANALOG_SIGNAL);
        }
    }

    [Guid("C0952976-0E1E-4caa-A41B-757DE52F8A68")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP3LogicalPortRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc3_port_v1_0";

        public readonly CyPortDef OE, Y, FB, BiDir, Analog, Interrupt, PreCharge, SioVRef;

        protected CyCompDefP3LogicalPortRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP3LogicalPortRtl(DralaLix design) : base(design, RAW_NAME)
        {
            // FindName looks up "width" in the design's name manager, and the result is wrapped in
            // a new CyName. The ports y, fb, io and analog take this name with -1 instead of a
            // fixed count, so their width is tied to that name.
            CyName wName = new CyName(design.NameMgr.FindName("width"));
            // Only siovref uses this second looked-up name, so its width can differ from the other
            // buses.
            CyName sioVRefWidthName = new CyName(design.NameMgr.FindName("siorefwidth"));

            // Here oe, interrupt and precharge are single wires, while the pin group below makes
            // oe a bus.
            OE = AddPortDef("oe", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            Y = AddPortDef("y", CyDirection.INPUT, wName, -1, CySignalType.DIGITAL_SIGNAL);
            FB = AddPortDef("fb", CyDirection.OUTPUT, wName, -1, CySignalType.DIGITAL_SIGNAL);
            BiDir = AddPortDef("io", CyDirection.BIDIR, wName, -1, CySignalType.DIGITAL_SIGNAL);
            Analog = AddPortDef("analog", CyDirection.INPUT, wName, -1, CySignalType.ANALOG_SIGNAL);
            Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            PreCharge = AddPortDef("precharge", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            SioVRef = AddPortDef("siovref", CyDirection.BIDIR, sioVRefWidthName, -1, CySignalType.ANALOG_SIGNAL);
        }
    }

    [Guid("E35005DE-F677-4272-905F-E5F5BA670276")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP3PinGroupRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc3_pins_v1_10";

        public readonly CyPortDef OE, Y, FB, BiDir, Analog, Interrupt, SioVRef, Annotation,
            InClk, InClkEn, InReset, OutClk, OutClkEn, OutReset;

        protected CyCompDefP3PinGroupRtl(CyArchiver ar) : base(ar) { }

        public CyCompDefP3PinGroupRtl(DralaLix design) : base(design, RAW_NAME)
        {
            CyName widthName = new CyName(design.NameMgr.FindName("width"));
            CyName sioGroupCountName = new CyName(design.NameMgr.FindName("sio_group_cnt"));
            // Instead of a looked-up name, siovref in this definition takes the component
            // manager's ImplicitWidth and passes 0 rather than -1 as its count.
            CyName sioVrefWidthName = design.CompDefMgr.ImplicitWidth;

            // Unlike in the logical port, oe here is tied to widthName like y, fb, io, analog and
            // annotation.
            OE = AddPortDef("oe", CyDirection.INPUT, widthName, -1, CySignalType.DIGITAL_SIGNAL);
            Y = AddPortDef("y", CyDirection.INPUT, widthName, -1, CySignalType.DIGITAL_SIGNAL);
            FB = AddPortDef("fb", CyDirection.OUTPUT, widthName, -1, CySignalType.DIGITAL_SIGNAL);
            BiDir = AddPortDef("io", CyDirection.BIDIR, widthName, -1, CySignalType.DIGITAL_SIGNAL);
            Analog = AddPortDef("analog", CyDirection.INPUT, widthName, -1, CySignalType.ANALOG_SIGNAL);
            SioVRef = AddPortDef("siovref", CyDirection.BIDIR, sioVrefWidthName, 0, CySignalType.ANALOG_SIGNAL);
            Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            // annotation is a bidirectional analog bus of the pin width, distinct from the analog
            // input bus.
            Annotation = AddPortDef("annotation", CyDirection.BIDIR, widthName, -1, CySignalType.ANALOG_SIGNAL);

            // Six single-wire digital inputs carry the input and output clocks, their enables and
            // resets. The out_ ones are declared INPUT as well.
            InClk = AddPortDef("in_clock", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            InClkEn = AddPortDef("in_clock_en", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            InReset = AddPortDef("in_reset", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            OutClk = AddPortDef("out_clock", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            OutClkEn = AddPortDef("out_clock_en", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            OutReset = AddPortDef("out_reset", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
        }
    }


    [Guid("A161C650-7A33-4074-A34C-EEF2B9D32D58")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP3AnnotUnivRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_annotation_universal_v1_0";

        public readonly CyPortDef Connect;

        protected CyCompDefP3AnnotUnivRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP3AnnotUnivRtl(DralaLix design) : base(design, RAW_NAME)
        {
            // Unlike the single-wire connect ports above, this connect is a bus tied to the
            // design's width name.
            CyName widthName = new CyName(design.NameMgr.FindName("width"));

            Connect = AddPortDef("connect", CyDirection.BIDIR, widthName, -1, CySignalType.ANALOG_SIGNAL);
        }
    }

    [Guid("DBD8A4C7-2753-420b-91C5-7E0414B60E1C")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP3AnnotNoconnectRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_annotation_noconnect_v1_0";

        public readonly CyPortDef NoConnect;

        protected CyCompDefP3AnnotNoconnectRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP3AnnotNoconnectRtl(DralaLix design) : base(design, RAW_NAME)
        {
            // noconnect is an analog INPUT, not BIDIR like the connect ports of the other
            // annotation and location definitions.
            NoConnect = AddPortDef("noconnect", CyDirection.INPUT, CySignalType.ANALOG_SIGNAL);
        }
    }

    [Guid("975300A6-4E27-4a03-8100-149EA4E16EA9")]
    [CySerializable()]
    [CyTypeMapper]
    class CyCompDefP4AbufRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc4_abuf_v1_0";
        /// <summary>
        /// Five analog ports and one digital comparator output; VOutRsb is registered under the
        /// name rs_bot.
        /// </summary>
        public readonly CyPortDef VPlus, VMinus, VOut1, VOutRsb, VOut10, CmpOut;

        protected CyCompDefP4AbufRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP4AbufRtl(DralaLix design) : base(design, RAW_NAME)
        {
            VPlus = AddPortDef("vplus", CyDirection.INPUT, CySignalType.ANALOG_SIGNAL);
            VMinus = AddPortDef("vminus", CyDirection.INPUT, CySignalType.ANALOG_SIGNAL);
            VOut1 = AddPortDef("vout1", CyDirection.OUTPUT, CySignalType.ANALOG_SIGNAL);
            // rs_bot is the only bidirectional port of this definition.
            VOutRsb = AddPortDef("rs_bot", CyDirection.BIDIR, CySignalType.ANALOG_SIGNAL);
            VOut10 = AddPortDef("vout10", CyDirection.OUTPUT, CySignalType.ANALOG_SIGNAL);
            CmpOut = AddPortDef("cmpout", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
        }
    }

    [Guid("EC205FE7-9508-4398-B44C-1B7A74482845")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP4LPCompRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc4_lpcomp_v1_0";

        public readonly CyPortDef VMinus, VPlus, CmpOut;

        protected CyCompDefP4LPCompRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP4LPCompRtl(DralaLix design) : base(design, RAW_NAME)
        {
            // VMinus is registered before VPlus here, the reverse of the order in the abuf and SAR
            // definitions.
            VMinus = AddPortDef("vminus", CyDirection.INPUT, CySignalType.ANALOG_SIGNAL);
            VPlus = AddPortDef("vplus", CyDirection.INPUT, CySignalType.ANALOG_SIGNAL);
            CmpOut = AddPortDef("cmpout", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
        }
    }

    [Guid("7CA3E621-CC83-49f3-951D-97F26927FEE7")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP4TempRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc4_temp_v1_0";

        public readonly CyPortDef VssaKelvin, Temp;

        protected CyCompDefP4TempRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP4TempRtl(DralaLix design) : base(design, RAW_NAME)
        {
            // One analog input and one analog output, with no digital ports.
            VssaKelvin = AddPortDef("vssa_kelvin", CyDirection.INPUT, CySignalType.ANALOG_SIGNAL);
            Temp = AddPortDef("temp", CyDirection.OUTPUT, CySignalType.ANALOG_SIGNAL);
        }
    }
}
