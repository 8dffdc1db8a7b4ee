/*
 * Builds a context from a symbol alone, with no instance or bound device. In order of precedence,
 * it asks the symbol's evaluation link, the symbol's types, a default device link and finally the
 * symbol's default parameters.
 */
using System;

using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// This is used by places that only have access to a symbol (e.g population via leaves)
    /// </summary>
    public class CySymbolWithTypesChain : CyContextChainBase
    {
        #region Instance Methods and Properties

        public CySymbolWithTypesChain(CySymbol symbol)
        {
            if (symbol == null)
            {
                throw new ArgumentNullException("symbol");
            }

            m_symbol = symbol;
        }
        #endregion

        protected override CyVector<CyContextChainLink> BuildChain()
        {
            CyVector<CyContextChainLink> exprChain = new CyVector<CyContextChainLink>();

            CyExprEvalLink exprEvalLink = new CyExprEvalLink(m_symbol);
            CySymTypesLink symLink = new CySymTypesLink(m_symbol);
            // The component name is passed as an empty string instead of the symbol's CompName,
            // while the instance name and version still come from the symbol.
            CyDocLink docLink = new CyDocLink(m_symbol, m_symbol.DefaultParams, m_symbol.DocProps,
                                              m_symbol.DefaultInstanceName, String.Empty, m_symbol.GetVersion());

            // A default device link is used because nothing here carries a device selector.
            CyDeviceLink devLink = CyDeviceLink.CreateDeviceDefaultLink();

            exprChain.Add(exprEvalLink);
            exprChain.Add(symLink);
            exprChain.Add(devLink);
            exprChain.Add(docLink);

            return exprChain;
        }

        #region Members

        private CySymbol m_symbol;

        #endregion
    }
}
