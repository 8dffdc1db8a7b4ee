/*
 * Builds the context for evaluating parameter definitions in a UI. Types come from a
 * temporary-types provider instead of the symbol's own types, and a default device link is used.
 * The chain order is the symbol's evaluation link, then the temporary types, then the device, then
 * the definition set's default values.
 */
using System;

using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public class CyParamDefUILocalChain : CyContextChainBase
    {
        #region Instance Methods and Properties

        public CyParamDefUILocalChain(CyParamDefSet paramDefSet, ICyTempTypesProvider provider)
        {
            if (paramDefSet == null)
            {
                throw new ArgumentNullException("paramDefSet");
            }
            else if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            m_paramDefSet = paramDefSet;
            m_provider = provider;
            // The cast gives null when the set's document is not a CySymbol. BuildChain
            // dereferences the symbol, so such a set is accepted here but needs a symbol document
            // before its first lookup.
            m_symbol = m_paramDefSet.Document as CySymbol;
        }
        #endregion

        protected override CyVector<CyContextChainLink> BuildChain()
        {
            // Create a evalutation list for this
            CyVector<CyContextChainLink> exprChain = new CyVector<CyContextChainLink>();

            CyExprEvalLink exprEvalLink = new CyExprEvalLink(m_symbol);
            // GetTempTypes is called once, when the chain is first built, because the built chain
            // is kept for the object's lifetime.
            CyTypesLink typeLink = new CyTypesLink(m_provider.GetTempTypes());
            // The document link draws parameter values from the definition set's default-value
            // parameters rather than from the symbol's own DefaultParams.
            CyDocLink docLink = new CyDocLink(m_symbol, m_paramDefSet.DefaultValueParams, m_symbol.DocProps,
                                               m_symbol.DefaultInstanceName,
                                               String.Empty, /* for UI the CompName is not valid*/
                                               m_symbol.GetVersion());

            CyDeviceLink devLink = CyDeviceLink.CreateDeviceDefaultLink();

            exprChain.Add(exprEvalLink);
            exprChain.Add(typeLink);
            exprChain.Add(devLink);
            exprChain.Add(docLink);

            return exprChain;
        }

        #region Members

        private CyParamDefSet m_paramDefSet;
        private ICyTempTypesProvider m_provider;
        private CySymbol m_symbol;

        #endregion
    }
}
