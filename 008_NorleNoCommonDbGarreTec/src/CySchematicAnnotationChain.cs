/*
 * Builds the context for evaluating parameters inside a schematic or subsystem document. When a
 * symbol is found for the host and bind context, its evaluation link goes first, and its instance
 * name, component name and version feed the document link. Otherwise those values stay null and
 * the chain begins with the system resource link. The device link uses the project's selector for
 * the host's file.
 */
using System;

using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// This chain is used for evaluting parameters within schematics and subsystem symbols.
    /// NOTE: It adds the system resource link to provid access to symbol defines
    /// </summary>
    public class CySchematicAnnotationChain : CyContextChainBase
    {
        #region Instance Methods and Properties

        public CySchematicAnnotationChain(ICyInstHost host, CyInstBindContext bindContext)
        {
            if (host == null)
            {
                throw new ArgumentNullException("host");
            }
            else if (bindContext == null)
            {
                throw new ArgumentNullException("bindContext");
            }

            m_host = host;
            m_bindContext = bindContext;
        }

        #endregion

        protected override CyVector<CyContextChainLink> BuildChain()
        {
            // Create a evalutation list for this
            CyVector<CyContextChainLink> exprChain = new CyVector<CyContextChainLink>();

            string defName = null;
            string compName = null;
            CyVersion version = null;
            // The result can be null, which the check below handles by leaving out the symbol's
            // evaluation link.
            CySymbol sym = CySchematic.GetSymbol(m_host, m_bindContext);
            CyExprEvalLink symExprEvalLink = null;

            if (sym != null)
            {
                defName = sym.DefaultInstanceName;
                compName = sym.CompName;
                version = sym.GetVersion();
                symExprEvalLink = new CyExprEvalLink(compName, m_bindContext);
            }

            CySystemResourceLink resourceLink = new CySystemResourceLink(m_host);
            // The selector is chosen by the host's file name, so each document gets the device
            // selection of its own file.
            DralaZaelector selector = m_host.Project.GetSelector(m_host.FileName);
            CyDeviceLink devLink = new CyDeviceLink(selector);
            // Document local vars - will be background because we are adding the documents symbols below
            CyDocLink docLink = new CyDocLink(m_host.ParamEvaluationDocument.SsModel, m_host.ParamEvaluationDocument.Params,
                                              m_host.ParamEvaluationDocument.SsModel.DocProps, defName, compName, version);

            // The chain has three links without a symbol and four with one. The resource link
            // always comes before the device and document links, so its names win over the
            // document's local variables.
            if (symExprEvalLink != null)
            {
                exprChain.Add(symExprEvalLink);
            }
            exprChain.Add(resourceLink);
            exprChain.Add(devLink);
            exprChain.Add(docLink);

            return exprChain;
        }

        #region Members
        private readonly ICyInstHost m_host;
        private readonly CyInstBindContext m_bindContext;

        #endregion
    }
}
