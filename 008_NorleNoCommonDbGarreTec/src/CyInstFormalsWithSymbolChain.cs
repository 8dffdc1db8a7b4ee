using System;

using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// This class should be used for evaluating the parameters of a library component used in schematics
    /// or subsystems. It does not provide the SchematicAnnotation context so it can be used in outdated subsystems.
    /// </summary>
    public class CyInstFormalsWithSymbolChain : CyContextChainBase, ICyInstContextChain
    {
        #region Instance Methods and Properties

        /// <summary>
        /// For a library component with no host document; only the instance's own master symbol is
        /// used.
        /// </summary>
        public CyInstFormalsWithSymbolChain(CyInst instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            else if (instance.SharedMaster == null)
            {
                throw new ArgumentException("The instance must have a non-null SharedMaster.", "instance");
            }

            m_instance = instance;
            // The shared master is the bind source, so the device comes from defaults rather than
            // from a project.
            m_exprEvalLink = new CyExprEvalLink(m_instance, instance.SharedMaster, this);
        }

        #endregion

        #region ICyInstContextChain Interface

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

        /// <summary>
        /// Same order as the schematic chain, but the document link is the master symbol with no
        /// parameter set, and the device link uses defaults.
        /// </summary>
        protected override CyVector<CyContextChainLink> BuildChain()
        {
            // Create a evalutation list for this
            CyVector<CyContextChainLink> exprChain = new CyVector<CyContextChainLink>();

            CySymbol masterSymbol = m_instance.SharedMaster;
            CySymTypesLink symLink = new CySymTypesLink(masterSymbol);
            CyDocLink docLink = new CyDocLink(masterSymbol, null, masterSymbol.DocProps,
                masterSymbol.DefaultInstanceName, masterSymbol.CompName, masterSymbol.GetVersion());

            CyDeviceLink devLink = CyDeviceLink.CreateDeviceDefaultLink();
            // setup the context chain 
            exprChain.Add(m_exprEvalLink);
            exprChain.Add(symLink);
            exprChain.Add(devLink);
            exprChain.Add(docLink);

            return exprChain;
        }

        #region Members
        private CyInst m_instance;
        private CyExprEvalLink m_exprEvalLink;

        #endregion
    }
}
