using System;
using System.Collections.Generic;
using System.Globalization;

namespace NorleNo.Common.Db.DeviceDb.Catalog
{
    /// <summary>One value of a design-wide resource's settings as the project's .cydwr file stores it (text).</summary>
    public class CyResourceEntry
    {
        public CyResourceEntry(string value)
        {
            Value = value ?? string.Empty;
        }

        /// <summary>A value of another kind (e.g. a section of entries); its text is the value's.</summary>
        public CyResourceEntry(object value)
            : this(value as string ?? Convert.ToString(value, CultureInfo.InvariantCulture))
        {
            m_object = value;
        }

        private object m_object;

        public string Value { get; private set; }

        /// <summary>Whether the entry holds a value of that kind (text is a string).</summary>
        public bool IsType<T>()
        {
            return (m_object ?? Value) is T;
        }

        /// <summary>The value read as a string, enum, bool or number (invariant culture), or as the kind it holds.</summary>
        public T GetValueAs<T>()
        {
            if (m_object is T) return (T)m_object;
            Type t = typeof(T);
            if (t == typeof(string)) return (T)(object)Value;
            if (t.IsEnum) return (T)Enum.Parse(t, Value, true);
            return (T)Convert.ChangeType(Value, t, CultureInfo.InvariantCulture);
        }

        /// <summary>Replaces the value with a text.</summary>
        public void SetValue(string value)
        {
            Value = value ?? string.Empty;
            m_object = null;
        }

        /// <summary>Replaces the value with a value of another kind (e.g. a section of entries); its text is the value's.</summary>
        public void SetValue(object value)
        {
            Value = value as string ?? Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
            m_object = value;
        }

        public override string ToString()
        {
            return Value;
        }
    }

    /// <summary>The kinds of design-wide resource models.</summary>
    public enum CyResourceType
    {
        CY_RESOURCE_TYPE_SYSTEM,
        CY_RESOURCE_TYPE_DCT_DCLK,
        CY_RESOURCE_TYPE_IO,
        CY_RESOURCE_TYPE_INTERRUPT,
        CY_RESOURCE_TYPE_DMA,
        CY_RESOURCE_TYPE_CHIP,
        CY_RESOURCE_TYPE_EEPROM,
        CY_RESOURCE_TYPE_FLASH_SECURITY,
        CY_RESOURCE_TYPE_ANALOG,
        CY_RESOURCE_TYPE_MFT,
        CY_RESOURCE_TYPE_GLOBAL_SIGNALS,
        CY_RESOURCE_TYPE_DIRECTIVES,
        CY_RESOURCE_TYPE_DRC,
        CY_RESOURCE_TYPE_DESIGN_WIDE_COMPONENTS,
        // Names other parts use for the same types.
        System = CY_RESOURCE_TYPE_SYSTEM, SYSTEM = System, SYSTEMS = System, CY_SYSTEM_RESOURCE_TYPE = System,
        SystemResources = System, SystemModel = System, eSystem = System, cTypeSystem = System, SYSTEM_RESOURCES = System,
        RES_TYPE_SYSTEMRES = System, ICYRESOURCEMODEL_TYPE_CYSYSTEMMODEL_CLASS = System, DWR_System = System,
        CySystemResource = System, CyDWR_RESRCTYE_SYSTEM = System, CY_SYSTEM = System, CYRESOURCE_SYSTEM = System,
        SimpleDevicePowerSettings = System, Miscellaneous = System, Bootloader = System, DEVICE_CONFIG = System,
        DESIGN_WIDE_RESOURCES = System,
        DesignWide = System, DeviceChoice = System, S3Db = System,
        Clock = CY_RESOURCE_TYPE_DCT_DCLK, CLOCK = Clock, Clocks = Clock, eClock = Clock, CyDWR_RESRCTYE_CLOCKS = Clock,
        CY_CLOCKS = Clock, cTypeClocks = Clock, SystemClock = Clock, FastClock = Clock, ExternalClock = Clock,
        Clocking = Clock, Clk = Clock,
        Pins = CY_RESOURCE_TYPE_IO, Pin = Pins, PINS = Pins, PIN = Pins, PIN_E = Pins, Io = Pins, Port = Pins,
        PinResource = Pins, PinModel = Pins, CyDWR_RESRCTYE_PIN = Pins, CY_PIN_RESOURCE_TYPE = Pins, CY_PINS = Pins,
        SYSTEM_PINS = Pins, Package = Pins, PKG = Pins, MfgPkg = Pins, CmodPackageType = Pins,
        Interrupt = CY_RESOURCE_TYPE_INTERRUPT, INTERRUPT = Interrupt, Interrupts = Interrupt, CyDWR_RESRCTYE_INTRPT = Interrupt,
        DMA = CY_RESOURCE_TYPE_DMA, DMADepth = DMA,
        Chip = CY_RESOURCE_TYPE_CHIP, CHIP = Chip, ChipResource = Chip, CyChipResource = Chip, DigitalResource = Chip,
        UDBGroup = Chip,
        EEPROM = CY_RESOURCE_TYPE_EEPROM, Eeprom = EEPROM,
        FLASH_SECURITY = CY_RESOURCE_TYPE_FLASH_SECURITY,
        AnalogDeviceEditor = CY_RESOURCE_TYPE_ANALOG, CapacitiveSenseCSD = AnalogDeviceEditor,
        MFT = CY_RESOURCE_TYPE_MFT,
        GLOBALSIGNALREF = CY_RESOURCE_TYPE_GLOBAL_SIGNALS, Bus = GLOBALSIGNALREF,
        PlaceDir = CY_RESOURCE_TYPE_DIRECTIVES, ContinuousPlacementDirectives = PlaceDir,
        DRC = CY_RESOURCE_TYPE_DRC,
        DESIGN_WIDE_RESOURCE_COMPONENTS = CY_RESOURCE_TYPE_DESIGN_WIDE_COMPONENTS, DESIGNWIDE_COMPS = DESIGN_WIDE_RESOURCE_COMPONENTS,
        INST_NAME_SUPPORTED = DESIGN_WIDE_RESOURCE_COMPONENTS,
    }

    /// <summary>A design-wide resource model (clocks, pins, system, ...).</summary>
    public interface ICyResourceModel
    {
        CyResourceType ResourceType { get; }

        /// <summary>The model's automation category; null when scripts cannot drive it.</summary>
        NorleNo.CyAutomation.ICyAutoDwrCategory CreateAutoModel();

        /// <summary>The model's messages for the user (a design rule check adds its notices here).</summary>
        NorleNo.Common.Base.CyStsMsgNoticeSet NoticeSet { get; }

        /// <summary>The project's design-wide resources the model belongs to.</summary>
        ICyResourceModelMgr DWRMgr { get; }
    }

    /// <summary>The sections of the project's design-wide resources file a model stores its settings under.</summary>
    public enum CyResourceDWRKey
    {
        DesignWideClocks,
        UnifiedClocks,
        ID_System_Clocks,
        Rsrc_PSoC4_Clocks_Frequency,
        DEVICE_10,
        DEVICE_20,
        DEVICE_CONFIG,
        PinsData,
        Priority,
        DMA_PRIORITY_KEY,
        UserEntries,
        MFT,
        AnalogComponentPlacement,
        AnalogRoutingResults,
        AnalogDeviceEditor,
        AnalogDeviceEditor_BackwardsComp,
        ROUTING_AND_PLACEMENT,
        ORIGINAL_DWR,
        INTERCONNECT_DWR,
        MODIFIED_INTERCONNECT_DWR,
        /// <summary>The flash rows' protection levels (by row number).</summary>
        FlashSecurity,
        /// <summary>The placement directives (033's and 022's directive models) and the design-wide components' versions.</summary>
        PlacementDirectives,
        DesignWideComponents,
        /// <summary>The EEPROM's contents (062's EEPROM model): whether they go into the hex file, the rows filled.</summary>
        Eeprom,
    }

    /// <summary>The device the project has selected.</summary>
    public interface ICySelectedDeviceQuery
    {
        ICyDcDevice SelectedDevice { get; }
    }

    /// <summary>The project the design-wide resources belong to (a flash security editor asks it whether it may edit).</summary>
    public interface ICyResourceMgr
    {
        T GetOwningProject<T>() where T : class;
    }

    /// <summary>
    /// The project's design-wide resources as its models see them: the other models, the selected device, the
    /// owning project, the stored settings by section, and where a message about them points.
    /// </summary>
    public interface ICyResourceModelMgr : ICySelectedDeviceQuery, ICyResourceMgr
    {
        IList<ICyResourceModel> AllModels { get; }
        T GetResourceModel<T>(CyResourceType type) where T : class;
        ICyResourceModel GetResourceModel(CyResourceType type);
        string CanonicalName { get; }
        int DataVersion { get; }
        NorleNo.Common.Base.CyStsMsgMgr MsgMgr { get; }
        bool TryGetAssociatedData(CyResourceDWRKey key, out NorleNo.Common.Base.CyDictionary<string, CyResourceEntry> data);
        void BeginGroupingDataSets();
        void EndGroupingDataSets();
        void SetIsModifiedState(bool modified);
        NorleNo.Common.Base.CyDocLoc CreateDocLoc(string resourceName, string resourceInfo, string name);
        void GoToDocLocs(IEnumerable<NorleNo.Common.Base.CyDocLoc> locs);
    }

    /// <summary>What a model is handed when the project's design-wide resources were saved by an older version.</summary>
    public interface ICyDWRDataFixup
    {
        /// <summary>The version of the data as it was saved.</summary>
        int DataVersion { get; }
        /// <summary>Replaces a model's settings of a section with the ones converted.</summary>
        void FixupAssociatedData(CyResourceType type, CyResourceDWRKey key, NorleNo.Common.Base.CyDictionary<string, CyResourceEntry> data);
        /// <summary>Drops a section a model no longer reads.</summary>
        void RemoveAssociatedData(CyResourceType type, CyResourceDWRKey key);
    }

    /// <summary>The stored settings as some callers ask them.</summary>
    public static class CyResourceModelMgrDataExtensions
    {
        /// <summary>A section's settings as one entry (its value the section's entries).</summary>
        public static bool TryGetAssociatedData(this ICyResourceModelMgr mgr, CyResourceDWRKey key, out CyResourceEntry entry)
        {
            NorleNo.Common.Base.CyDictionary<string, CyResourceEntry> data;
            entry = mgr.TryGetAssociatedData(key, out data) && data != null ? new CyResourceEntry(data) : null;
            return entry != null;
        }
    }

    /// <summary>The project's design-wide resources as their editors see them.</summary>
    public interface ICyResourceEditorMgr : ICyResourceModelMgr
    {
    }
    /// <summary>The names the resource meter shows for the device's blocks (one per kind of block).</summary>
    public static class CyDcResourceDisplayNames
    {
        public const string NAME_CAN = "CAN";
        public const string NAME_CAPSENSE = "CapSense";
        public const string NAME_COMPARATOR = "Comparators";
        public const string NAME_DAC = "DAC";
        public const string NAME_DFB = "DFB";
        public const string NAME_DMA_CHANNELS = "DMA Channels";
        public const string NAME_EMIF = "EMIF";
        public const string NAME_I2C = "I2C";
        public const string NAME_INDSENSE = "Inductive Sensing";
        public const string NAME_IO = "IO";
        public const string NAME_LPCOMP = "LP Comparators";
        public const string NAME_LPF = "LPF";
        public const string NAME_OPAMP = "Opamps";
        public const string NAME_OPAMP_COMPARATOR = "Opamp/Comparators";
        public const string NAME_SC_CT_BLOCK = "SC/CT Blocks";
        public const string NAME_TCPWM = "TCPWM";
        public const string NAME_USB = "USB";
    }
}
