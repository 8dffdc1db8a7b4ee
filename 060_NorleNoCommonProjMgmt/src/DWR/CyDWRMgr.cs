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
