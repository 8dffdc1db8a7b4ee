/*
 * Gives an instance bind context whose library, aggregate type manager and component manager all
 * come from the one component manager passed to the constructor, with the generic selector and no
 * instance name path.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Library;
namespace NorleNo.CyMkParcel
{
    class CyPreviewGenBindContext : CyInstBindContext
    {
        readonly NorleNo.Common.ProjMgmt.Model.ICyComponentManager m_compMgr;
        public CyPreviewGenBindContext(NorleNo.Common.ProjMgmt.Model.ICyComponentManager mgr){
            m_compMgr = mgr;
        }
        public override CyLibrary Library { get { return m_compMgr.Library; } }
        public override DralaZaelector ComponentSelector { get { return DralaZaelector.GENERIC_SELECTOR; } }
        public override CyExprTypeMgr AggTypeMgr { get { return m_compMgr.AggTypeMgr; } }
        public override NorleNo.Common.ProjMgmt.Model.ICyComponentManager ComponentManager { get { return m_compMgr; } }
        /// <summary>
        /// Returns null, not an empty array, so any reader of this path must handle null.
        /// </summary>
        public override string[] ElabInstNamePath { get { return null; } }
    }

}
