// Written from its callers (022's analog device editor's automation): the analog category of the design-wide
// resources as scripts see it, and the states it reports. Only the members the callers use.
namespace NorleNo.CyAutomation
{
    /// <summary>The analog device editor's category (every family's).</summary>
    public interface ICyAutoDwrCategoryAnalog : ICyAutoDwrCategory
    {
    }

    /// <summary>The PSoC 4 analog category.</summary>
    public interface ICyAutoDwrCategoryHobtoAnalog : ICyAutoDwrCategoryAnalog
    {
    }

    /// <summary>The PSoC 3 analog category: its fixed-function block sites.</summary>
    public interface ICyAutoDwrCategoryPSoC3Analog : ICyAutoDwrCategoryAnalog
    {
        ICyAutoPSoc3FfbLocations PSoC3FfbLocations { get; }
    }

    /// <summary>The PSoC 5LP analog category: its fixed-function block sites (with the SARs).</summary>
    public interface ICyAutoDwrCategoryPSoC5Analog : ICyAutoDwrCategoryPSoC3Analog
    {
        ICyAutoPSoc5FfbLocations PSoC5FfbLocations { get; }
    }

    /// <summary>The PSoC 3 fixed-function block sites a script names.</summary>
    public interface ICyAutoPSoc3FfbLocations
    {
    }

    /// <summary>The PSoC 5LP fixed-function block sites a script names.</summary>
    public interface ICyAutoPSoc5FfbLocations : ICyAutoPSoc3FfbLocations
    {
    }

    /// <summary>The PSoC 3 analog access points a script names.</summary>
    public interface ICyAutoPSoC3AccessPoints
    {
    }

    /// <summary>The PSoC 5LP analog access points a script names.</summary>
    public interface ICyAutoPSoC5AccessPoints : ICyAutoPSoC3AccessPoints
    {
    }

    /// <summary>How much of a component's placement and routes is locked.</summary>
    public enum CyAutoLockedState
    {
        NotLocked,
        PartiallyLocked,
        FullyLocked,
    }

    /// <summary>What a breakpoint on an analog switch waits for (the debugger's and the editor's names).</summary>
    public enum CyAutoDbgSwitchBreakOnState
    {
        JustOpened,
        Open = JustOpened,
        JustClosed,
        Closed = JustClosed,
        ChangeClosed,
        Changed = ChangeClosed,
    }

    /// <summary>The state of an analog switch after routing.</summary>
    public enum CySwitchState
    {
        Unknown,
        Open,
        Closed,
        AlwaysClosed,
        ControlledByMux,
    }
}
