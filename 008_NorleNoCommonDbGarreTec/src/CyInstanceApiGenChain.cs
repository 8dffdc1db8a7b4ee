/*
 * Extends the instance-local chain by appending a macro lookup link at the end. As a result,
 * LookupFitterDefine is answered only when every inherited link declines it. The macro dictionary
 * is wrapped when the object is constructed.
 */
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public class CyInstanceApiGenChain : CyInstanceLocalChain
    {
        public CyInstanceApiGenChain(CyInst instance, CyInstBindContext bindInfo, ICyTryGet<string, string> macroDict)
            : base(instance, bindInfo)
        {
            m_macroLink = new CyMacroLookupLink(macroDict);
        }

        protected override CyVector<CyContextChainLink> BuildChain()
        {
            CyVector<CyContextChainLink> chain = base.BuildChain();
            chain.Add(m_macroLink);
            return chain;
        }

        private readonly CyMacroLookupLink m_macroLink;
    }
}
