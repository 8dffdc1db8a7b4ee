// Written from its callers (part 033): the project's design-wide resources manager, of which the
// project manager assembly is absent. Only the members the callers use.
using System.Collections.Generic;
using System.Linq;

namespace NorleNo.Common.ProjMgmt.DWR
{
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
        // Names other parts use for the same types.
        System = CY_RESOURCE_TYPE_SYSTEM, SYSTEM = System, SYSTEMS = System, CY_SYSTEM_RESOURCE_TYPE = System,
        SystemResources = System, SystemModel = System, eSystem = System, cTypeSystem = System, SYSTEM_RESOURCES = System,
        RES_TYPE_SYSTEMRES = System, ICYRESOURCEMODEL_TYPE_CYSYSTEMMODEL_CLASS = System, DWR_System = System,
        CySystemResource = System, CyDWR_RESRCTYE_SYSTEM = System, CY_SYSTEM = System, CYRESOURCE_SYSTEM = System,
        SimpleDevicePowerSettings = System, Miscellaneous = System, Bootloader = System, DEVICE_CONFIG = System,
        DESIGN_WIDE_RESOURCES = System, DESIGN_WIDE_RESOURCE_COMPONENTS = System, DESIGNWIDE_COMPS = System,
        DesignWide = System, DeviceChoice = System, INST_NAME_SUPPORTED = System, S3Db = System,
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
    }

    /// <summary>A design-wide resource model (clocks, pins, system, ...).</summary>
    public interface ICyResourceModel
    {
        CyResourceType ResourceType { get; }
    }

    /// <summary>The design-wide resources of a project: one model of each resource type.</summary>
    public class CyDWRMgr
    {
        private readonly List<ICyResourceModel> m_models = new List<ICyResourceModel>();

        /// <summary>The models the project's resource factories made.</summary>
        public IList<ICyResourceModel> AllModels
        {
            get { return m_models; }
        }

        /// <summary>The model of the resource type; null when the project has none of that type or kind.</summary>
        public T GetResourceModel<T>(CyResourceType type) where T : class
        {
            return m_models.Where(m => m.ResourceType == type).OfType<T>().FirstOrDefault();
        }
    }
}
