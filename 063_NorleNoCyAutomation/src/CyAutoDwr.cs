// Written from its callers (part 022): the design-wide resources' automation interfaces that the fitter's
// models implement. Only the members the callers use.
namespace NorleNo.CyAutomation
{
    /// <summary>A design-wide clock handed out by a clock category.</summary>
    public interface ICyAutoDwrClock
    {
    }

    /// <summary>A category (tab) of the design-wide resources.</summary>
    public interface ICyAutoDwrCategory
    {
    }
}
