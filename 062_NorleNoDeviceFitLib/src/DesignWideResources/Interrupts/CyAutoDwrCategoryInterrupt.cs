// Written from its callers (part 033's interrupt model): the interrupt tab of the design-wide resources as the
// automation interface hands it out.
using NorleNo.CyAutomation;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources.Interrupts
{
    public class CyAutoDwrCategoryInterrupt : CyAutoFwkBase, ICyAutoDwrCategory
    {
        public CyAutoDwrCategoryInterrupt(NorleNoFramework fwk, ICyInterruptModel model)
            : base(fwk)
        {
            Model = model;
        }

        /// <summary>The design's interrupt model the category shows.</summary>
        protected ICyInterruptModel Model { get; private set; }
    }
}
