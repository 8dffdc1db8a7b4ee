// Written from its callers (part 022: the families' design rule check models and their validators): a model of
// the design-wide resources that holds no settings, only checks of the elaborated design, each made by a
// generator the family's model adds. Only the members the callers use.
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources.DRC
{
    /// <summary>One design rule check: it reads the design, then reports what breaks the rule in the model's notices.</summary>
    public interface ICyDRCGenerator
    {
        void ReloadDesignInfo(CyFullDesign design);

        void UpdateErrors(ICyResourceModel model);
    }

    /// <summary>The design rule checks: each generator reads the elaborated design and adds its notices.</summary>
    public class CyDRCModel : CyResourceModel
    {
        private readonly List<ICyDRCGenerator> m_generators = new List<ICyDRCGenerator>();

        public CyDRCModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
        }

        public override CyResourceType ResourceType
        {
            get { return CyResourceType.CY_RESOURCE_TYPE_DRC; }
        }

        protected void AddDRCGenerator(ICyDRCGenerator generator)
        {
            m_generators.Add(generator);
        }

        protected override void ReloadDesignInfo(CyFullDesign design)
        {
            foreach (ICyDRCGenerator generator in m_generators)
            {
                generator.ReloadDesignInfo(design);
            }
        }

        /// <summary>The notices of the last check go; each generator adds those of this one.</summary>
        protected override void UpdateErrors()
        {
            NoticeSet.Purge();
            foreach (ICyDRCGenerator generator in m_generators)
            {
                generator.UpdateErrors(this);
            }
        }

        /// <summary>The instances' hierarchical names, comma separated, for a message; where each is shown.</summary>
        public static string CreateInstanceNames(IEnumerable<CyInst> insts, out IEnumerable<CyDocLoc> docLocs)
        {
            List<CyInst> list = insts.ToList();
            docLocs = list.Select(inst => inst.CreateDocLoc()).ToList();
            return string.Join(", ", list.Select(inst => inst.HierName).ToArray());
        }
    }
}
