/*
 * Builds the context used to evaluate an instance's parameters where the surrounding schematic
 * document is reachable. The chain's precedence runs from the instance's expression-evaluation
 * link to the master symbol's types, then the bound device, and last the host's
 * parameter-evaluation document. The evaluation link is created in the constructor so that the
 * customizer provider can be set on it whether or not the chain has been built yet.
 */
using System;

using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// This chain is used for evaluating parameters of non-library symbols or lib symbols used in places
    /// where the associated schematic can be referenced, like Places in schematic and subsystems.
    /// </summary>
    public class CyInstFormalsWithSchematicChain : CyContextChainBase, ICyInstContextChain
    {
        #region Instance Methods and Properties

        /// <summary>
        /// Only the instance and its Host are checked here. The separate host and bindContext
        /// arguments are first dereferenced when the chain is built on first lookup.
        /// </summary>
        public CyInstFormalsWithSchematicChain(CyInst instance, ICyInstHost host, CyInstBindContext bindContext)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            else if (instance.Host == null)
            {
                throw new ArgumentException("The instance must have a non-null Host.", "instance");
            }

            m_instance = instance;
            m_host = host;
            m_bindContext = bindContext;
            // Creating this link here rather than in BuildChain gives InstCustomizerProvider a
            // target before the first lookup. The link also receives this chain as an argument.
            m_exprEvalLink = new CyExprEvalLink(m_instance, m_bindContext, this);
        }

        #endregion

        #region ICyInstContextChain Interface

        /// <summary>
        /// The property forwards to the same link object that BuildChain places first, so a
        /// provider set here affects evaluation through the chain.
        /// </summary>
        public CyInstCustomizerProvider InstCustomizerProvider
        {
            get
            {
                return m_exprEvalLink.InstCustomizerProvider;
            }
            set
            {
                m_exprEvalLink.InstCustomizerProvider = value;
            }
        }

        #endregion

        protected override CyVector<CyContextChainLink> BuildChain()
        {
            // Create a evalutation list for this
            CyVector<CyContextChainLink> exprChain = new CyVector<CyContextChainLink>();

            CySymbol masterSymbol = m_instance.SharedMaster;
            CySymTypesLink symLink = new CySymTypesLink(masterSymbol);
            // Document parameters and properties come from the host's evaluation document, while
            // the instance name, component name and version come from the master symbol.
            CyDocLink docLink = new CyDocLink(m_host.ParamEvaluationDocument.SsModel, m_host.ParamEvaluationDocument.Params,
                                               m_host.ParamEvaluationDocument.SsModel.DocProps,
                                               masterSymbol.DefaultInstanceName, masterSymbol.CompName, masterSymbol.GetVersion());
            CyDeviceLink devLink = new CyDeviceLink(m_bindContext.ComponentSelector);
            
            // setup the context chain 
            exprChain.Add(m_exprEvalLink);
            // The add order sets precedence. The document link comes last, so its names are
            // reached only when the evaluation, symbol-type and device links all return null.
            exprChain.Add(symLink);
            exprChain.Add(devLink);
            exprChain.Add(docLink);

            return exprChain;
        }

        #region Members
        private CyInst m_instance;
        private ICyInstHost m_host;
        private CyInstBindContext m_bindContext;
        private CyExprEvalLink m_exprEvalLink;

        #endregion
    }
}
