/*
 * Gives expressions in a catalog placement a two-link context chain. A device link answers first
 * and a placement link answers second. Without a bind context, the device link is built with a
 * null component selector.
 */
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public class CyCatalogExpressionChain : CyContextChainBase
    {

        public CyCatalogExpressionChain(CyInstBindContext bindInfo, string placement)
        {
            m_bindInfo = bindInfo;
            m_placement = placement;
        }

        protected override CyVector<CyContextChainLink> BuildChain()
        {
            // Create a evalutation list for this
            CyVector<CyContextChainLink> list = new CyVector<CyContextChainLink>();

            // The null check only guards reading the selector; the device link is added either
            // way, so the chain always has two links.
            list.Add(new CyDeviceLink(m_bindInfo != null ? m_bindInfo.ComponentSelector : null));
            list.Add(new CyCatalogPlacementLink(m_placement));

            // setup the context chain 
            return list;
        }

        private readonly CyInstBindContext m_bindInfo;
        private readonly string m_placement;
    }
}
