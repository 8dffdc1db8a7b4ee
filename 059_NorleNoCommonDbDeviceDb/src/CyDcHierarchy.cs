// Written from its callers (008's device link and device query): the device catalog's families,
// series, architectures, dies, devices' pin packages and IP blocks, handed in by the catalog (the
// catalog assembly is absent). Only the members the callers use.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.DeviceDb.Catalog
{
    /// <summary>A named level of the catalog (family, series, architecture, die).</summary>
    public interface ICyDcContainer
    {
        string Name { get; }
    }

    public interface ICyDcMarketingFamily : ICyDcContainer
    {
        /// <summary>The family's name as older components know it (PSoC3, PSoC4, ...).</summary>
        string LegacyName { get; }
        IEnumerable<ICyDcMarketingSeries> MarketingSeries { get; }
    }

    public interface ICyDcMarketingSeries : ICyDcContainer
    {
        ICyDcMarketingFamily MarketingFamily { get; }
        /// <summary>The device that stands for the series when no device is chosen.</summary>
        ICyDcDevice DefaultDevice { get; }
        /// <summary>Whether the series has a device that can be chosen.</summary>
        bool HasValidDevices { get; }
        /// <summary>Whether the series' devices take only the components of a list.</summary>
        bool SupportsComponentWhitelist { get; }
    }

    public interface ICyDcHardwareArchitecture : ICyDcContainer
    {
        /// <summary>Whether components generate driver-style APIs for this architecture.</summary>
        bool UsesDriverStyleApis { get; }
        IEnumerable<ICyDcHardwareDie> HardwareDies { get; }
    }

    public interface ICyDcHardwareDie : ICyDcContainer
    {
        ICyDcHardwareArchitecture HardwareArchitecture { get; }
        /// <summary>The die's member name in its architecture.</summary>
        string ArchMemberName { get; }
        // For 057's debuggers.
        /// <summary>The revision whose silicon revision register reads value (Unknown for none).</summary>
        CyDcSiliconRev GetReverseSiliconRevMapping(int value);
        /// <summary>The die's revisions, and the value its silicon revision register reads for one (-1 for none).</summary>
        IEnumerable<CyDcSiliconRev> SiliconRevisions { get; }
        int GetSiliconRevMapping(CyDcSiliconRev revision);
        /// <summary>The die's first device (the pin models read the die's package from it).</summary>
        ICyDcDevice DefaultDevice { get; }
        IEnumerable<ICyDcDevice> GetDevices();
        IList<CyDcProcessor> AllProcessors { get; }
        /// <summary>The die's main processor (003's editor picks clang's target from it).</summary>
        CyDcProcessorType ProcessorType { get; }
    }

    /// <summary>An IP block of a device: its version and how many the device and the hardware have.</summary>
    public interface ICyHardwareIPBlock
    {
        int Version { get; }
        int DeviceCount { get; }
        int HwCount { get; }
        /// <summary>A parameter of the block as the device sets it (empty when unset).</summary>
        string GetParameterValue(string parameter);
        /// <summary>A parameter of the block as the die sets it (empty when unset).</summary>
        string GetParameterValueDie(string parameter);
        /// <summary>The numbers of the block's instances in the hardware (0 to HwCount - 1).</summary>
        IEnumerable<int> InstanceNumbers { get; }
    }

    /// <summary>The IP blocks of a device, by feature name.</summary>
    public interface ICyDcIpBlocks
    {
        ICyHardwareIPBlock GetIPBlockInfo(string feature);
    }

    /// <summary>The select values of a port's HSIOM (what a pad connects to).</summary>
    public enum CyHsiomPortSelectValues
    {
        Gpio = 0,
        GpioDsi = 1,
        DsiDsi = 2,
        DsiGpio = 3,
        Csd = 4,
        Amuxa = 5,
        Amuxb = 6,
        Anapod = 7,
        Ctsdrv = 8,
    }

    /// <summary>The clocks a device may have or not (one bit each; the device parameters' OptionalClocks).</summary>
    [Flags]
    public enum CyOptionalClocks
    {
        None = 0,
        ECO = 1,
        WCO = 2,
        PLL0 = 4,
        PLL1 = 8,
        DPLL0 = 16,
        EXTCLK = 32,
        IMO_X1 = 64,
        HIGH_FREQUENCY_ECO_OSC = ECO, WATCH_CRYSTAL_OSC = WCO, DPLL = DPLL0, SYS_EXTCLK = EXTCLK,
    }

    /// <summary>The optional system settings a device may have (each a bit).</summary>
    [Flags]
    public enum CyOptionalEntries
    {
        NONE = 0,
        USB_IExisting = 1 << 0,
        USBFS_IExisting = 1 << 1,
        USBMIDI_IExisting = 1 << 2,
        UDB_IExisting = 1 << 3,
        TEMPERATURE_IExisting = 1 << 4,
        TRACE_ENABLED = 1 << 5,
    }

    /// <summary>
    /// The device's global signals (each a bit): the system interrupts and signals a design may take through a
    /// global signal reference. Names the families' signal tables use for one signal share its value.
    /// </summary>
    [Flags]
    public enum CyGlobalSignals
    {
        CY_GLOBAL_SIG_NONE = 0,
        CY_GLOBAL_SIG_GPIO_INTR = 1,
        GANGED_PICU_INTERRUPT = CY_GLOBAL_SIG_GPIO_INTR,
        GangedPICU = CY_GLOBAL_SIG_GPIO_INTR,
        SPCIF_INTERRUPT = 1 << 1,
        POWER_SYSTEM_INTERRUPT = 1 << 2,
        Power = POWER_SYSTEM_INTERRUPT,
        WATCHDOG_TIMER_INTERRUPT = 1 << 3,
        LPCOMP_INTERRUPT = 1 << 4,
        LPComp = LPCOMP_INTERRUPT,
        CTB_INTERRUPT = 1 << 5,
        CTBM_INTERRUPT = 1 << 6,
        DMAC_INTERRUPT = 1 << 7,
        UAB_INTERRUPT = 1 << 8,
        WCO_INTERRUPT = 1 << 9,
        EXCO_INTERRUPT = 1 << 10,
        CTBM_PASS1_INTERRUPT = 1 << 11,
        FM = 1 << 12,
        Backup = 1 << 13,
        CTBm_LowPower = 1 << 14,
        OpAmpAbsLegacy__CTBm = 1 << 15,
        DAC_CTDAC = 1 << 16,
        IO_VDD = 1 << 17,
        LegacyCapSense_SenseCombinedInt_PU = 1 << 18,
        cySystemFaultIsr = 1 << 19,
        cy_isrs_cti = 1 << 20,
        /// <summary>The ports' own interrupts (one signal a port).</summary>
        Port = 1 << 21,
    }

    /// <summary>What a pad can do (callers use several names for one capability; each a bit).</summary>
    [Flags]
    public enum CyIOCapability : ulong
    {
        CY_IO_CAP_NONE = 0,
        None = CY_IO_CAP_NONE,
        NONE = CY_IO_CAP_NONE,
        CY_IO_CAP_SARMUX = 1UL << 0,
        VsarRefin = CY_IO_CAP_SARMUX,
        ANALOG = 1UL << 1,
        Analog = ANALOG,
        analog = ANALOG,
        AnalogIO = ANALOG,
        IO_ANALOG = ANALOG,
        TrueAnalogIO = ANALOG,
        RouteAnalog = ANALOG,
        GoesToAnalogGlobalBus = ANALOG,
        AnalogGlobalControl = ANALOG,
        EAIO = ANALOG,
        DIGITAL = 1UL << 2,
        Digital = DIGITAL,
        GPIO = DIGITAL,
        IOCapGPIOv2 = DIGITAL,
        REAL_IO = DIGITAL,
        RouteSignal = DIGITAL,
        DSI = 1UL << 3,
        CyIOCap_DSI = DSI,
        HSIOM = 1UL << 4,
        Hsiom = HSIOM,
        HSIO = HSIOM,
        HighSpeedIoMatrixControl = HSIOM,
        CyIOCap_Hardware = HSIOM,
        SIO = 1UL << 5,
        IOCapSIO = SIO,
        SIO_REFERENCE = 1UL << 6,
        SioReferenceCapable = SIO_REFERENCE,
        SIOEXVREF = SIO_REFERENCE,
        USBIO = 1UL << 7,
        USB_High_Speed = USBIO,
        USB_DP = 1UL << 8,
        dp = USB_DP,
        UsbDp = USB_DP,
        USB_P = USB_DP,
        USB_USBIO_P = USB_DP,
        USBINTP = USB_DP,
        PKGCG_USBDP = USB_DP,
        ClRequiresDpUsbTypePosition = USB_DP,
        USB_DM = 1UL << 9,
        dm = USB_DM,
        UsbDm = USB_DM,
        USB_M = USB_DM,
        USB_USBIO_N = USB_DM,
        USBINTN = USB_DM,
        PKGCG_USBDM = USB_DM,
        ClRequiresDmUsbTypePosition = USB_DM,
        I2CSCL = 1UL << 10,
        SCLIN = I2CSCL,
        I2CSDA = 1UL << 11,
        SDAIN = I2CSDA,
        VREF = 1UL << 12,
        VREF1 = VREF,
        VREF2 = VREF,
        VREF3 = VREF,
        ReferenceVoltageA = VREF,
        ExternalVref = VREF,
        DSM_EXTREF = 1UL << 13,
        DsmExvref = DSM_EXTREF,
        IN_IS_DSM_EXTERNAL = DSM_EXTREF,
        CAPSENSE_CAP = 1UL << 14,
        CyIOCap_CSDCMod = CAPSENSE_CAP,
        MODCLK_CAP = CAPSENSE_CAP,
        LCDCOM = 1UL << 15,
        LCD_COM = LCDCOM,
        LCDSEG = 1UL << 16,
        LCD_SEG = LCDSEG,
        VPLUSCONNECT = 1UL << 17,
        AbuVplus = VPLUSCONNECT,
        VMINUSCONNECT = 1UL << 18,
        AbuVneg = VMINUSCONNECT,
        VOUTCONNECT = 1UL << 19,
        AbuEmitter = VOUTCONNECT,
        AbufVddio = VOUTCONNECT,
        VDACOUT = 1UL << 20,
        CsDacOut = VDACOUT,
        IO_CAPABILITY_SWCLK = 1UL << 21,
        IO_CAPABILITY_TCK_SWCLK = IO_CAPABILITY_SWCLK,
        IO_CAPABILITY_SWDIO = 1UL << 22,
        IO_CAPABILITY_TMS_SWDIO = IO_CAPABILITY_SWDIO,
        IO_SWDIO_ENABLED = IO_CAPABILITY_SWDIO,
        IO_SWDIO_USB = 1UL << 23,
        IO_CAPABILITY_TRACE = 1UL << 24,
        IO_TRACE_ENABLED = IO_CAPABILITY_TRACE,
        IO_JTAG_SUPPORTED = 1UL << 25,
        IO_JTAG_ENABLED = IO_JTAG_SUPPORTED,
        IO_XRES_ENABLED = 1UL << 26,
        IO_XTAL_ENABLED_MHz = 1UL << 27,
        IO_XTALOP_ENABLED_MHz = IO_XTAL_ENABLED_MHz,
        IO_XTAL_ENABLED_kHz = 1UL << 28,
        IO_XTALOP_ENABLED_kHz = IO_XTAL_ENABLED_kHz,
        EXTERNAL_CLOCK_INPUT = 1UL << 29,
        CLK_PAD = EXTERNAL_CLOCK_INPUT,
        IO_CAP_WAKEUP_POSITIVE = 1UL << 30,
        IO_CAP_WAKEUP_NEGATIVE = 1UL << 31,
        IOCapHotSwap = 1UL << 32,
        OVT_SLEW_CTRL = 1UL << 33,
        OvtEnableExtCtlSel = OVT_SLEW_CTRL,
        IoTtlEnHvSel = OVT_SLEW_CTRL,
        FORCEABLE = 1UL << 34,
        SYNC = 1UL << 35,
        InP35Port = 1UL << 36,
        GlobalInterruptRoutingCapable = 1UL << 37,
        UDBLOW = 1UL << 38,
        UDBMED = 1UL << 39,
        UDBHIGH = 1UL << 40,
        AOID8 = 1UL << 41,
        AOID9 = 1UL << 42,
        // What a pin needs of its pad (the mapper sets them on an IO cell's required capabilities).
        /// <summary>Powered from the hibernate supply (VCCHIB).</summary>
        VCCHIB = 1UL << 43,
        /// <summary>Its input goes to a comparator (an SIO's reference comparator).</summary>
        COMPARATOR = 1UL << 44,
        /// <summary>It raises an interrupt.</summary>
        PRESENT_INTR = 1UL << 45,
        /// <summary>It needs the port adapter (a fixed pin of the port's routing).</summary>
        PortAdapter = 1UL << 46,
        /// <summary>It needs over-voltage tolerant routing.</summary>
        OVTRoutable = 1UL << 47,
        /// <summary>It needs an SIO's comparator.</summary>
        SIOComp = 1UL << 48,
        // The crystal pads by their side (the chip model's pin details tell the input from the output).
        XMHZ_IN = 1UL << 49,
        XMHZ_OUT = 1UL << 50,
        XKHZ_IN = 1UL << 51,
        XKHZ_OUT = 1UL << 52,
        USB_N = USB_DM,
    }

    /// <summary>A fixed function a pad carries: the block type, block index and signal.</summary>
    public class CyFixedFunction
    {
        /// <summary>index: the bit of a wide signal (-1 for a one-bit signal); altId: the port group of a
        /// relocatable function (the pads of one block's signals that belong together share it).</summary>
        public CyFixedFunction(string ffbType, int blockIndex, string signalName, int index = -1, int altId = 0)
        {
            FfbType = ffbType;
            BlockIndex = blockIndex;
            SignalName = signalName;
            Index = index;
            AltID = altId;
        }

        public string FfbType { get; private set; }
        public int BlockIndex { get; private set; }
        public string SignalName { get; private set; }
        public int Index { get; private set; }
        public int AltID { get; private set; }
        // The names the fitters use.
        public string FFB { get { return FfbType; } }
        public int Inst { get { return BlockIndex; } }
        public string Signal { get { return SignalName; } }
        public int Wire { get { return Index; } }

        /// <summary>The same function, where a block index or bit of -1 on either side matches any.</summary>
        public bool EqualsIgnoringUnspecified(CyFixedFunction other)
        {
            return other != null && FfbType == other.FfbType && SignalName == other.SignalName &&
                   (BlockIndex < 0 || other.BlockIndex < 0 || BlockIndex == other.BlockIndex) &&
                   (Index < 0 || other.Index < 0 || Index == other.Index);
        }

        /// <summary>A one-bit signal (no bit index).</summary>
        public bool IsSingleWire { get { return Index < 0; } }

        /// <summary>The pad function this one stands for when it is a copy under another name of its
        /// terminal (CopyForSignal); empty for the device's own functions.</summary>
        public string Resource { get; private set; }

        /// <summary>The same block's function under another signal name and bit, naming the resource it
        /// shares with the function it was copied from.</summary>
        public CyFixedFunction CopyForSignal(string signalName, int index, string resource)
        {
            return new CyFixedFunction(FfbType, BlockIndex, signalName, index, AltID) { Resource = resource };
        }

        public override string ToString()
        {
            return string.Format("{0}[{1}].{2}", FfbType, BlockIndex, SignalName);
        }

        /// <summary>The function ToString gives ("type[index].signal"); a signal's bit may follow in brackets.</summary>
        public static CyFixedFunction Parse(string text)
        {
            var m = System.Text.RegularExpressions.Regex.Match(text, @"^(\w+)\[(\d+)\]\.(\w+)(?:\[(\d+)\])?$");
            if (!m.Success)
                throw new FormatException(string.Format("'{0}' is no fixed function (type[index].signal).", text));
            return new CyFixedFunction(m.Groups[1].Value, int.Parse(m.Groups[2].Value), m.Groups[3].Value,
                m.Groups[4].Success ? int.Parse(m.Groups[4].Value) : -1);
        }
    }

    /// <summary>The kind of a pad (the names the fitters use; DIGITAL is the ordinary GPIO).</summary>
    public enum CyPadType
    {
        GPIO,
        DIGITAL = GPIO,
        SLOWSTRONG,
        OVT,
        CMOSDIODE,
        DSI,
        SMARTIO_ASYNC,
        CAN,
        USBIO,
        VDDA2x,
        DEDICATED_IO,
        PowerPad,
        GroundPad,
        /// <summary>A sense I/O (the chip model's pin details name it apart from the GPIOs).</summary>
        SENSEIO,
    }

    /// <summary>A pad of a pin: its number (port * 8 + pin), I/O capabilities and fixed functions.</summary>
    public class CyPad
    {
        private readonly List<CyFixedFunction> m_fixedFunctions;

        public CyPad(int number, bool isIoPinPad, CyIOCapability capabilities, IEnumerable<CyFixedFunction> fixedFunctions)
        {
            Number = number;
            IsIoPinPad = isIoPinPad;
            Capabilities = capabilities;
            m_fixedFunctions = new List<CyFixedFunction>(fixedFunctions);
            Function = isIoPinPad ? CyPadType.GPIO : CyPadType.DEDICATED_IO;
        }

        /// <summary>The pad's kind (a GPIO, a dedicated pad, a power pad...), as the device data gives it.</summary>
        public CyPadType Function { get; set; }

        /// <summary>The supply pin the pad's I/O runs from (e.g. VDDIO0); empty when none is given.</summary>
        public string IOSupply { get; set; }

        public int Number { get; private set; }
        public bool IsIoPinPad { get; private set; }
        public CyIOCapability Capabilities { get; private set; }
        public CyIOCapability IOCapabilities { get { return Capabilities; } }

        public IList<CyFixedFunction> FixedFunctions
        {
            get { return m_fixedFunctions; }
        }

        /// <summary>Whether the pad is a general-purpose I/O pin.</summary>
        public bool IsGPIO { get { return IsIoPinPad; } }
        /// <summary>The pad's port; -1 for a pad of no port (a negative number).</summary>
        public int Port { get { return Number < 0 ? -1 : Number / 8; } }
        /// <summary>Whether the pad is a pin of a port.</summary>
        public bool IsPortPin { get { return Port >= 0; } }
        public int PortPin { get { return Number % 8; } }
        /// <summary>The pad's name as placement directives give it, e.g. P3[2].</summary>
        public string Name { get { return MakeIOName(Port, PortPin); } }

        /// <summary>The name of the pad of that port and pin, as the pad's Name gives it (P2[5]).</summary>
        public static string MakeIOName(int port, int pin)
        {
            return string.Format("P{0:X}[{1}]", port, pin);
        }

        /// <summary>
        /// Whether the pad carries bit termIndex of the block's signal (any block index when blockIndex is -1;
        /// any bit when termIndex is -1 or the terminal's bits may be permuted). With signalIsPrefix the
        /// pad's signal need only start with the name given.
        /// </summary>
        public bool HasRequiredFunctions(string ffbType, string signalName, int blockIndex, int termIndex, bool isPermutable, bool signalIsPrefix = false)
        {
            return m_fixedFunctions.Exists(f => Matches(f, ffbType, signalName, signalIsPrefix, blockIndex) &&
                (termIndex < 0 || isPermutable || f.Index < 0 || f.Index == termIndex));
        }

        /// <summary>The pad's first fixed function of the block type (and block index, unless -1) whose
        /// signal is the one given; null when it has none.</summary>
        public CyFixedFunction GetFFBFromPad(string ffbType, string signalName, bool signalIsPrefix, int blockIndex = -1)
        {
            return m_fixedFunctions.Find(f => Matches(f, ffbType, signalName, signalIsPrefix, blockIndex));
        }

        /// <summary>The pad's fixed functions of the block type whose signal is the one given (with signalIsPrefix, starts
        /// with it), of the block index and bit given (any for -1).</summary>
        public IEnumerable<CyFixedFunction> GetAllFFBsFromPad(string ffbType, string signalName, bool signalIsPrefix, int blockIndex = -1, int termIndex = -1)
        {
            return m_fixedFunctions.FindAll(f => Matches(f, ffbType, signalName, signalIsPrefix, blockIndex) &&
                (termIndex < 0 || f.Index < 0 || f.Index == termIndex));
        }

        /// <summary>The pad's first fixed function of the block type whose signal starts with the name given.</summary>
        public CyFixedFunction GetFFBFromPad(string ffbType, string signalPrefix)
        {
            return GetFFBFromPad(ffbType, signalPrefix, true);
        }

        /// <summary>The pad's first fixed function of the block type, whatever its signal.</summary>
        public CyFixedFunction GetFFBFromPad(string ffbType)
        {
            return GetFFBFromPad(ffbType, string.Empty, true);
        }

        private static bool Matches(CyFixedFunction ff, string ffbType, string signalName, bool signalIsPrefix, int blockIndex)
        {
            return string.Equals(ff.FfbType, ffbType, StringComparison.OrdinalIgnoreCase) &&
                (signalIsPrefix ? ff.SignalName.StartsWith(signalName, StringComparison.OrdinalIgnoreCase)
                                : string.Equals(ff.SignalName, signalName, StringComparison.OrdinalIgnoreCase)) &&
                (blockIndex < 0 || ff.BlockIndex == blockIndex);
        }

        public bool IsSIO { get { return HasIoCapability(CyIOCapability.SIO); } }
        /// <summary>Whether a watch (kHz) crystal can take the pad.</summary>
        public bool IsKhzXtal { get { return HasIoCapability(CyIOCapability.IO_XTAL_ENABLED_kHz); } }
        /// <summary>Whether a MHz crystal can take the pad.</summary>
        public bool IsMhzXtal { get { return HasIoCapability(CyIOCapability.IO_XTAL_ENABLED_MHz); } }
        /// <summary>Whether the pad is a serial wire debug pin (data or clock).</summary>
        public bool IsSwd { get { return HasIoCapability(CyIOCapability.IO_CAPABILITY_SWDIO) || HasIoCapability(CyIOCapability.IO_CAPABILITY_SWCLK); } }
        /// <summary>Whether the pad is a pin of 4-wire JTAG (the capabilities name JTAG pins, not which wire).</summary>
        public bool IsJtag4 { get { return HasIoCapability(CyIOCapability.IO_JTAG_SUPPORTED); } }
        /// <summary>Whether the pad is a pin of 5-wire JTAG.</summary>
        public bool IsJtag5 { get { return HasIoCapability(CyIOCapability.IO_JTAG_SUPPORTED); } }
        /// <summary>Whether the pad is a trace pin.</summary>
        public bool IsTrace { get { return HasIoCapability(CyIOCapability.IO_CAPABILITY_TRACE); } }
        /// <summary>Whether the pad is a port pin that can be the reset input (when the device's settings make it so).</summary>
        public bool IsOptionalXres { get { return HasIoCapability(CyIOCapability.IO_XRES_ENABLED) && IsPortPin; } }
        /// <summary>Whether the pad is the device's own reset pin (of no port).</summary>
        public bool IsDedicatedXres { get { return HasIoCapability(CyIOCapability.IO_XRES_ENABLED) && !IsPortPin; } }
        /// <summary>Whether the pad is an over-voltage tolerant I/O.</summary>
        public bool IsOVTIO { get { return Function == CyPadType.OVT; } }
        /// <summary>Whether the pad is a power or ground pad.</summary>
        public bool IsPowerPad { get { return Function == CyPadType.PowerPad || Function == CyPadType.GroundPad; } }
        /// <summary>Whether the pad is a dedicated (non-GPIO) pad.</summary>
        public bool IsDedicatedPad { get { return Function == CyPadType.DEDICATED_IO; } }
        public bool IsUSBIO { get { return HasIoCapability(CyIOCapability.USBIO); } }
        /// <summary>Whether the pad is a sense I/O.</summary>
        public bool IsSenseIO { get { return Function == CyPadType.SENSEIO; } }

        /// <summary>
        /// The pad's fixed functions as the pin details show them ("type[index].signal"), each once; withBitIndex adds a
        /// wide signal's bit ("[bit]"), else its bits show as one. The device is the one the pad is of.
        /// </summary>
        public IEnumerable<string> GetDisplayFeatures(bool withBitIndex, ICyDcDevice device)
        {
            var features = new List<string>();
            foreach (CyFixedFunction ff in m_fixedFunctions)
            {
                string text = withBitIndex && !ff.IsSingleWire ? string.Format("{0}[{1}]", ff, ff.Index) : ff.ToString();
                if (!features.Contains(text))
                {
                    features.Add(text);
                }
            }
            return features;
        }
        /// <summary>Whether the pad is the serial wire viewer's output (a trace output).</summary>
        public bool IsSwv { get { return HasIoCapability(CyIOCapability.IO_CAPABILITY_TRACE); } }
        /// <summary>Whether the pad is a high-speed I/O.</summary>
        public bool IsHSIO { get { return HasIoCapability(CyIOCapability.HSIO); } }

        public bool HasIoCapability(CyIOCapability capability)
        {
            return (Capabilities & capability) == capability;
        }

        /// <summary>Whether the pad carries the signal of a block of the type, of any index.</summary>
        public bool HasRequiredFunctions(string ffbType, string signalName)
        {
            return HasRequiredFunctions(ffbType, signalName, -1);
        }

        /// <summary>Whether the pad carries the signal of a block of the type (of any index when blockIndex is -1).</summary>
        public bool HasRequiredFunctions(string ffbType, string signalName, int blockIndex)
        {
            return m_fixedFunctions.Exists(ff =>
                string.Equals(ff.FfbType, ffbType, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(ff.SignalName, signalName, StringComparison.OrdinalIgnoreCase) &&
                (blockIndex < 0 || ff.BlockIndex == blockIndex));
        }
    }

    /// <summary>
    /// The side of the package a pin is on, one bit each: going round from pin 1 (left, bottom, right,
    /// top). A block of the chip faces the side it is drawn on under the same values (a block on top
    /// connects downwards as the pins on top do).
    /// </summary>
    public enum CyPinLocation
    {
        WEST = 1 << 0,
        SOUTH = 1 << 1,
        EAST = 1 << 2,
        NORTH = 1 << 3,
        LEFT = WEST,
        BOTTOM = SOUTH,
        RIGHT = EAST,
        TOP = NORTH,
    }

    /// <summary>A pin of a package and the pads bonded to it.</summary>
    public class CyPin
    {
        public CyPin(string name, IEnumerable<CyPad> pads)
        {
            Name = name;
            Pads = new List<CyPad>(pads);
        }

        public string Name { get; private set; }
        public List<CyPad> Pads { get; private set; }
        /// <summary>The pin's number on the package.</summary>
        public int Number { get; set; }
        /// <summary>The side of the package the pin is on (none for a ball grid's pins).</summary>
        public CyPinLocation Side { get; set; }
        /// <summary>Whether the pin is not connected (no pad is bonded to it).</summary>
        public bool IsNCPin { get { return Pads.Count == 0; } }

        /// <summary>What a pin needs when a fixed-function block drives it itself (not through the DSI).</summary>
        public const CyIOCapability FFBDirectCapabilities = CyIOCapability.HSIOM | CyIOCapability.USBIO | CyIOCapability.USB_DP |
            CyIOCapability.USB_DM | CyIOCapability.I2CSCL | CyIOCapability.I2CSDA | CyIOCapability.LCDCOM | CyIOCapability.LCDSEG;

        /// <summary>Another name of a block's terminal on the pads: its signal, bit and the pad function
        /// (the resource) the names share.</summary>
        public class FFBTermAlias
        {
            public FFBTermAlias(string name, int wireIdx, string resource)
            {
                Name = name;
                WireIdx = wireIdx;
                Resource = resource;
            }

            public string Name { get; private set; }
            public int WireIdx { get; private set; }
            public string Resource { get; private set; }
        }

        /// <summary>
        /// The names one terminal of a block type goes by: the pads name an SCB's SPI terminals once
        /// (spi_mosi, spi_miso, spi_clk, spi_select; older data spi_ssel), its cells once for the
        /// master and once for the slave side (mosi_m, mosi_s, ...).
        /// </summary>
        private static readonly string[][] s_scbTermNames =
        {
            new[] { "spi_mosi", "mosi_m", "mosi_s" },
            new[] { "spi_miso", "miso_m", "miso_s" },
            new[] { "spi_clk", "sclk_m", "sclk_s" },
            new[] { "spi_select", "spi_ssel", "select_m", "select_s" },
        };

        /// <summary>The other names of the block type's terminal (none when it has no other).</summary>
        public static IEnumerable<string> GetAdditionalTermsForFunction(string ffbType, string signal)
        {
            if (!string.Equals(ffbType, "SCB", StringComparison.OrdinalIgnoreCase))
            {
                yield break;
            }
            foreach (string[] names in s_scbTermNames)
            {
                if (Array.Exists(names, n => string.Equals(n, signal, StringComparison.OrdinalIgnoreCase)))
                {
                    foreach (string name in names)
                    {
                        if (!string.Equals(name, signal, StringComparison.OrdinalIgnoreCase))
                            yield return name;
                    }
                }
            }
        }

        /// <summary>The other names of a pad function's terminal, on the same bit, each naming the
        /// function itself as the resource it stands for.</summary>
        public static IEnumerable<FFBTermAlias> GetAdditionalTermsForFunction(CyFixedFunction ff)
        {
            foreach (string name in GetAdditionalTermsForFunction(ff.FFB, ff.Signal))
            {
                yield return new FFBTermAlias(name, ff.Wire, ff.Signal);
            }
        }

        /// <summary>The names of the capabilities set, one for each (as the enum first names it).</summary>
        public static IEnumerable<string> GetPrettyCapabilityNames(CyIOCapability caps)
        {
            for (int bit = 0; bit < 64; bit++)
            {
                CyIOCapability cap = (CyIOCapability)(1UL << bit);
                if ((caps & cap) != 0)
                    yield return Enum.GetName(typeof(CyIOCapability), cap) ?? cap.ToString();
            }
        }
    }

    /// <summary>A device's package: its pins, and the pads bonded out.</summary>
    public class CyPinPackage
    {
        public CyPinPackage(IEnumerable<CyPin> pins)
        {
            Pins = new List<CyPin>(pins);
        }

        public List<CyPin> Pins { get; private set; }
        /// <summary>A ball grid's columns and rows (its pins are XPins * YPins).</summary>
        public int XPins { get; set; }
        public int YPins { get; set; }

        /// <summary>The package's name (e.g. 48-QFN).</summary>
        public string PackageName { get; set; }

        /// <summary>The device the package belongs to.</summary>
        public ICyDcDevice Device { get; set; }

        /// <summary>The package's pin of that name (any case); null when it has none.</summary>
        public CyPin GetPinFromName(string name)
        {
            return Pins.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The pins the pad is bonded to.</summary>
        public IList<CyPin> GetPins(CyPad pad)
        {
            return Pins.FindAll(p => p.Pads.Contains(pad));
        }

        public IEnumerable<CyPad> BondedPads
        {
            get
            {
                foreach (CyPin pin in Pins)
                {
                    foreach (CyPad pad in pin.Pads)
                    {
                        yield return pad;
                    }
                }
            }
        }

        /// <summary>
        /// Whether the package's debug (SWD) pins are the alternate ones, which a PSoC 4 selects in its
        /// communication configuration: a bonded pad carries the CPUSS debug function at its alternate
        /// location (a port group other than 0).
        /// </summary>
        public bool Gen4DeviceUsesAlternateDebug()
        {
            return BondedPads.SelectMany(p => p.FixedFunctions).Any(ff => ff.FFB == "CPUSS" && ff.AltID != 0 &&
                                                                         (ff.Signal == "swd_data" || ff.Signal == "swd_clk"));
        }

        /// <summary>The bonded pad of the port's pin; null when the package has none.</summary>
        public CyPad GetPad(int port, int pin)
        {
            int number = port * 8 + pin;
            foreach (CyPad pad in BondedPads)
            {
                if (pad.Number == number)
                {
                    return pad;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// A module's package: the device's pins the module brings out (Pins) and those it does not, which the
    /// module's own parts use (InternalPins: I/Os the resource meter counts where the device supports internal I/O).
    /// </summary>
    public class CyModulePackage : CyPinPackage
    {
        public CyModulePackage(IEnumerable<CyPin> pins, IEnumerable<CyPin> internalPins)
            : base(pins)
        {
            InternalPins = new List<CyPin>(internalPins);
        }

        public List<CyPin> InternalPins { get; private set; }
    }

    /// <summary>The device catalog the plug-in loaded.</summary>
    public interface ICyDcDeviceCatalog
    {
    }

    /// <summary>
    /// The device catalog plug-in: one per application, kept in its data repository under the
    /// plug-in's GUID (made there on first use when no program started it). Init loads the catalog
    /// from the install folder's devices/devices.txt.
    /// </summary>
    public class CyDcPlugin : NorleNo.Framework.ICyPlugin
    {
        private static readonly Guid m_guid = new Guid("{7B3D0C61-6C1E-4C7B-9A4F-2D8E0F5A9C13}");

        public CyDcPlugin()
        {
            PluginInfo = new NorleNo.Framework.CyPluginInfo(typeof(CyDcPlugin), m_guid,
                NorleNo.Framework.CyPluginInfo.GetAssemblyVersion(typeof(CyDcPlugin).Assembly), "Device Catalog", "Galdenia", "The devices the tools know");
        }

        public static CyDcPlugin GetAppPlugin()
        {
            CyApp app = CyApp.GetCurrentApp();
            return app == null ? null : app.GetFromDataRepository(m_guid.ToString(), () => new CyDcPlugin());
        }

        /// <summary>Loads the catalog into the application's plug-in, for programs that load no plug-ins.</summary>
        public static void ManuallyLoadCatalog()
        {
            GetAppPlugin().Init(null);
        }

        private ICyDcCatalog m_catalog;

        /// <summary>The catalog; a plug-in made on first use (that no program started) loads it on first use.</summary>
        public ICyDcCatalog DeviceCatalog
        {
            get
            {
                if (m_catalog == null)
                {
                    Init(null);
                }
                return m_catalog;
            }
            set { m_catalog = value; }
        }

        public NorleNo.Framework.CyPluginInfo PluginInfo { get; private set; }

        public void Init(NorleNo.Framework.NorleNoFramework framework)
        {
            string devices = System.IO.Path.Combine(System.IO.Path.Combine(CyApp.GetCurrentApp().InstallLocation, "devices"), "devices.txt");
            DeviceCatalog = new CyDcCatalog(devices);
        }

        /// <summary>The folder of the device files: the install folder's devices folder.</summary>
        /// <summary>The folder of the device data (the install's devices folder).</summary>
        public string DeviceDataPath
        {
            get { return System.IO.Path.Combine(CyApp.GetCurrentApp().InstallLocation, "devices"); }
        }

        public static CyRsltOrErr<CySysPath> GetDefaultDevicesPath()
        {
            return CySysPath.Convert(System.IO.Path.Combine(CyApp.GetCurrentApp().InstallLocation, "devices"));
        }

        public void PostPluginsLoadedInit() { }

        public NorleNo.Framework.CyClosingResult Closing() { return NorleNo.Framework.CyClosingResult.CanClose; }

        public void Closed() { }
    }
}
