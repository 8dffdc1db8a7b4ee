using System;

using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// This chain is used for non-schematic instances, like Systems Resources within a schematic. This means that 
    /// they are instances that do not have ResolvedTypes or a guid to a Verilog file
    /// </summary>
    public class CySymbolAnnotationChain : CyContextChainBase
    {
        #region Instance Methods and Properties

        public CySymbolAnnotationChain(CySymbol symbol)
        {
            if (symbol == null)
            {
                throw new ArgumentNullException("symbol");
            }

            m_symbol = symbol;
        }
        #endregion

        /// <summary>
        /// For symbols with no placement: symbol expressions, types, default device, then symbol
        /// defaults.
        /// </summary>
        protected override CyVector<CyContextChainLink> BuildChain()
        {
            // Create a evalutation list for this
            CyVector<CyContextChainLink> exprChain = new CyVector<CyContextChainLink>();

            CyExprEvalLink exprEvalLink = new CyExprEvalLink(m_symbol);
            CySymTypesLink symLink = new CySymTypesLink(m_symbol);
            CyDocLink docLink = new CyDocLink(m_symbol, m_symbol.DefaultParams, m_symbol.DocProps,
                m_symbol.DefaultInstanceName, m_symbol.CompName, m_symbol.GetVersion());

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
