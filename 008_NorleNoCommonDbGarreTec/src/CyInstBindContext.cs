/*
 * Defines the lookups an instance binding needs: a library, a component selector, an aggregate
 * type manager, a component manager and an elaboration instance name path. The editor variant
 * answers them from an ICyInstHost. The selector and component manager come straight from the
 * host, while the library and type manager are read through that component manager, and the name
 * path is always null.
 */
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    public abstract class CyInstBindContext
    {
        public abstract CyLibrary Library
        {
            get;
        }
        public abstract DralaZaelector ComponentSelector
        {
            get;
        }
        public abstract CyExprTypeMgr AggTypeMgr
        {
            get;
        }
        public abstract ICyComponentManager ComponentManager
        {
            get;
        }
        public abstract string[] ElabInstNamePath
        {
            get;
        }
    }
    public class CyEditorInstBindContext : CyInstBindContext
    {
        private readonly ICyInstHost m_context;

        public CyEditorInstBindContext(ICyInstHost host)
        {
            m_context = host;
        }

        public override CyLibrary Library
        {
            get
            {
                return ComponentManager.Library;
            }
        }

        public override DralaZaelector ComponentSelector
        {
            get
            {
                return m_context.ComponentSelector;
            }
        }

        public override CyExprTypeMgr AggTypeMgr
        {
            get
            {
                return ComponentManager.AggTypeMgr;
            }
        }

        public override ICyComponentManager ComponentManager
        {
            get
            {
                return m_context.ComponentManager;
            }
        }

        public override string[] ElabInstNamePath
        {
            get
            {
                // Returns null, not an empty array, so code reading this path in an editor context
                // needs a null check.
                return null;
            }
        }
    }
}
