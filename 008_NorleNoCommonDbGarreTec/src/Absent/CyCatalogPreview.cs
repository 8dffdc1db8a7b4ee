// Written from its callers (027's parcel maker): the shapes a component's catalog placements and
// macros are previewed with, the components a schematic's disabled instances and a UDB model's
// items use, and the factory's cache of UDB models.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec.Udb;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.ProjMgmt.Library;

namespace NorleNo.Common.Db.GarreTec
{
    public partial class CyInst
    {
        /// <summary>
        /// The shape of a new instance of the component, with the parameter values its symbol's
        /// catalog placement gives (Doc.CatalogPlacement: placement, then parameter and expression).
        /// Without a host the instance takes the component's default instance name. Null, with the
        /// error, when the component or its symbol can't be had.
        /// </summary>
        public static CyShape CreateInstShape(string componentName, CyInstBindContext bindContext, string placement, ICyInstHost host,
            out CyErr err, bool createExactShapeClone = false)
        {
            try
            {
                CyComponentMaster master = bindContext.Library.GetComponentMaster(componentName, bindContext.ComponentSelector);
                if (master == null)
                {
                    err = new CyErr("The library has no component '{0}'.", componentName);
                    return null;
                }
                CySymbol symbol = CreateSymbol(master, bindContext.ComponentManager);
                CyInst inst = host == null ? Create(master, symbol, master.DefaultInstanceName, bindContext) : Create(master, symbol, host, bindContext);
                var placements = symbol.DocProps.Lookup("Doc.CatalogPlacement").Value as CyDictionary<string, CyDictionary<string, string>>;
                CyDictionary<string, string> values;
                err = CyErr.OK;
                if (placement != null && placements != null && placements.TryGetValue(placement, out values))
                {
                    foreach (KeyValuePair<string, string> value in values)
                    {
                        err = inst.SetParamExpr(value.Key, value.Value);
                        if (err.IsNotOk)
                        {
                            return null;
                        }
                    }
                    err = inst.EvaluateParams(inst.ActiveParams, bindContext);
                    inst.CustomizeShapes(bindContext);
                }
                // The instance is made for the preview alone, so its own shape is the exact one.
                return inst.Shape;
            }
            catch (Exception e)
            {
                err = new CyErr(e, "Unable to draw '{0}': {1}", componentName, e.Message);
                return null;
            }
        }
    }

    public partial class CySchematic
    {
        /// <summary>The components of the instances on disabled sheets.</summary>
        public IEnumerable<string> DisabledInstComponentNames
        {
            get { return Insts.Where(CyInst.ShouldRenderDisabled).Select(i => i.ComponentName).Distinct(); }
        }
    }

    public partial class GarreTecFactory
    {
        [ThreadStatic] private static CyCalroLiaModelCache m_udbModelFactory;

        /// <summary>The UDB models (.calrolia), read once and shared.</summary>
        public CyCalroLiaModelCache UdbModelFactory
        {
            get { return m_udbModelFactory ?? (m_udbModelFactory = new CyCalroLiaModelCache()); }
        }
    }

    public class CyCalroLiaModelCache : CyFileSystemCache<CalroLiaModel, CySsModelHeader>
    {
        protected override bool RequiresRfrMgrBasedFlush
        {
            get { return true; }
        }
    }
}
