// Written from its callers (parts 022 and 026): the design-wide resources' automation interfaces that the fitter's
// models implement and the document's proxy. Only the members the callers use.
namespace NorleNo.CyAutomation
{
    /// <summary>A design-wide clock handed out by a clock category.</summary>
    public interface ICyAutoDwrClock
    {
        string DisplayName { get; }
        bool Enabled { get; }
    }

    /// <summary>A category (tab) of the design-wide resources.</summary>
    public interface ICyAutoDwrCategory
    {
    }

    /// <summary>The categories of the design-wide resources a script asks the document for.</summary>
    public enum CyAutoDwrCategory
    {
        ClockingDesign,
        Clocks,
        ClocksUse,
        ClocksOutput,
        ClocksInput,
        Bus,
        DMA,
        CapacitiveSense,
        Power,
        Interrupts,
    }

    /// <summary>The automation proxy of an open design-wide resources document (026).</summary>
    public interface ICyAutoDwrDoc
    {
        CyAutoErr GetCategory<T>(CyAutoDwrCategory type, out T model) where T : class, ICyAutoDwrCategory;
        CyAutoErr Undo();
        CyAutoErr Redo();
    }
}
