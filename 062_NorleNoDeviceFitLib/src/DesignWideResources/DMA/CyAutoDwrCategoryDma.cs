// Written from its callers (part 022's mapper reads a DMA model, part 033's DMA model is one): the design's DMA
// channels as the mapper and the automation interface see them.
using NorleNo.CyAutomation;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    /// <summary>What the mapper reads of the design's DMA settings.</summary>
    public interface ICyDMAModel
    {
        /// <summary>The priority of the DMA request of the hierarchical name.</summary>
        int GetPriorityByHierName(string hierName);
    }
}

namespace NorleNo.Device.FitLib.DesignWideResources.DMA
{
    /// <summary>The DMA tab of the design-wide resources as the automation interface hands it out.</summary>
    public class CyAutoDwrCategoryDma : CyAutoFwkBase, ICyAutoDwrCategory
    {
        public CyAutoDwrCategoryDma(NorleNoFramework fwk, ICyDMAModel model)
            : base(fwk)
        {
            Model = model;
        }

        /// <summary>The design's DMA model the category shows.</summary>
        protected ICyDMAModel Model { get; private set; }
    }
}
