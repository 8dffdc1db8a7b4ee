/*
 * Builds the context for evaluating an instance outside a schematic, drawing on the instance, its
 * master symbol, the bound device, reentrancy data, component state and the master's defaults. The
 * constructor rejects a null instance, a null master or a null bind context. An optional override
 * set replaces the instance's active parameters for the instance link. The evaluation link is
 * created in the constructor so that InstCustomizerProvider works before the chain exists.
 */
using System;

using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// This class is meant to be used for evaluating other places where a instance is edited. An example
    /// is the Device Editor. 
    /// </summary>
    public class CyInstanceLocalChain : CyContextChainBase, ICyInstContextChain
    {
        #region Instance Methods and Properties

        /// <summary>
        /// Passing a null override set makes the instance link fall back to the instance's
        /// ActiveParams.
        /// </summary>
        public CyInstanceLocalChain(CyInst instance, CyInstBindContext bindInfo)
            : this(instance, null, bindInfo)
        {
        }

        public CyInstanceLocalChain(CyInst instance, CyParamSet overrideSet, CyInstBindContext bindInfo)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            else if (instance.SharedMaster == null)
            {
                throw new ArgumentException("The instance must have a non-null SharedMaster.", "instance");
            }
            else if (bindInfo == null)
            {
                throw new ArgumentNullException("bindInfo");
            }

            m_instance = instance;
            m_overrideSet = overrideSet;
            m_bindInfo = bindInfo;
            // Creating the link here means a provider set through InstCustomizerProvider is in
            // place when BuildChain later adds this same link first.
            m_exprEvalLink = new CyExprEvalLink(m_instance, bindInfo, this);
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

        protected override CyVector<CyContextChainLink> BuildChain()
        {
            // Create a evalutation list for this
            CyVector<CyContextChainLink> exprChain = new CyVector<CyContextChainLink>();
            CySymbol master = m_instance.SharedMaster;
            // master specific links
            CySymTypesLink symLink = new CySymTypesLink(master);
            // When an override set is supplied, it replaces ActiveParams entirely for this link
            // rather than merging with it.
            CyInstLink instLink = new CyInstLink(m_instance, m_overrideSet ?? m_instance.ActiveParams);
            // design and device specific links
            CyDocLink docLink = new CyDocLink(master, master.DefaultParams, master.DocProps,
                                                master.DefaultInstanceName, master.CompName, master.GetVersion());
            CyDeviceLink devLink = new CyDeviceLink(m_bindInfo.ComponentSelector);
            // This dereferences ComponentSelector, so the bind context's selector must be non-null
            // once the chain is built, even though the constructor does not check it.
            CyKeilReentrantInstLink reentrantInstLink = new CyKeilReentrantInstLink(m_instance, m_bindInfo.ComponentSelector.DeviceArchitecture);
            DralaZatateLink stateLink = new DralaZatateLink(master.CompName, m_bindInfo);

            // setup the context chain 
            exprChain.Add(m_exprEvalLink);
            // Precedence runs from the evaluation link to symbol types, then instance values, then
            // the device, reentrancy and state links. The master's default parameters come last,
            // so instance values win over defaults.
            exprChain.Add(symLink);
            exprChain.Add(instLink);
            exprChain.Add(devLink);
            exprChain.Add(reentrantInstLink);
            exprChain.Add(stateLink);
            exprChain.Add(docLink);

            return exprChain;
        }

        #region Members
        private CyInst m_instance;
        private CyParamSet m_overrideSet;
        private CyInstBindContext m_bindInfo;
        private CyExprEvalLink m_exprEvalLink;

        #endregion
    }
}
