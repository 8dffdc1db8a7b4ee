// Written from its callers (part 022: the PSoC system models implement them; the fitter, the physical bitstreams and
// the API generation read them from the design's system model): what the system settings tell the build of the
// heap and stack and of how the device configures itself at boot.
namespace NorleNo.Common.ProjMgmt.Toolchains
{
    /// <summary>The heap and stack the design reserves in SRAM (where the device's settings have them).</summary>
    public interface ICySRAMConfigurationQuery
    {
        bool HeapSizeSupported { get; }
        /// <summary>The heap's size in bytes.</summary>
        ushort HeapSize { get; }
        bool StackSizeSupported { get; }
        /// <summary>The stack's size in bytes.</summary>
        ushort StackSize { get; }
    }

    /// <summary>How the device loads its configuration at boot (compressed, by DMA, from the flash's ECC bytes).</summary>
    public interface IAlleMexConfigurationQuery
    {
        bool CompressionEnabled { get; }
        bool DmaEnabled { get; }
        bool EccSupported { get; }
        bool EccEnabled { get; }
        /// <summary>Whether the configuration is stored in the flash's ECC bytes.</summary>
        bool StoreConfigInEcc { get; }
        /// <summary>Whether the build writes the EEPROM's data.</summary>
        bool UseEeprom { get; }
    }
}
