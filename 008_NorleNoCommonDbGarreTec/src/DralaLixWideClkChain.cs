/*
 * Builds the context for evaluating a clock component from an instance name, its symbol and a
 * dictionary of parameter values within a project. The project's selected device is read once in
 * the constructor, and both the device link and the reentrancy link use it. Precedence runs from
 * the evaluation link keyed by component name, to the symbol types, then the supplied values,
 * device and reentrancy, and last the symbol defaults.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    public class DralaLixWideClkChain : CyContextChainBase
    {
        /// <summary>
        /// Only clkSymbol is checked for null. The constructor dereferences proj right away, so a
        /// null project fails here as well, with a different exception.
        /// </summary>
        public DralaLixWideClkChain(string instName, CySymbol clkSymbol, LanlaToProjectPSoCExe proj,
                                    Dictionary<string, string> paramValues)
        {
            if (clkSymbol == null)
            {
                throw new ArgumentNullException("clkSymbol");
            }

            // Set up locals - its doesn't feel right to store off the proj, but we do need it for expr evaluation...
            m_instName = instName;
            m_symbol = clkSymbol;
            m_prj = proj;
            m_blkName = clkSymbol.CompName;
            m_blockMgr = m_prj;
            m_blkSel = m_prj.GetSelector(null);
            m_paramValues = paramValues;
            // The device is captured once at this point. A later change to the project's selection
            // does not reach this chain, which also keeps its built links after the first lookup.
            m_deviceInfo = m_prj.SelectedDevice;
        }

        protected override CyVector<CyContextChainLink> BuildChain()
        {
            // Create a evalutation list for this
            CyVector<CyContextChainLink> exprChain = new CyVector<CyContextChainLink>();

            // internal instance specific links
            CyExprEvalLink instExprEvalLink = new CyExprEvalLink(m_blkName, new CyElabInstBindContext(m_prj));
            // master specific links
            CySymTypesLink symLink = new CySymTypesLink(m_symbol);
            // The supplied parameter values feed this link. Because it sits before the document
            // link, these values win over the symbol's DefaultParams.
            DralaLixWideClockInstLink instLink = new DralaLixWideClockInstLink(m_instName, m_paramValues, m_symbol);
            // design and device specific links
            CyDocLink docLink = new CyDocLink(m_symbol, m_symbol.DefaultParams, m_symbol.DocProps,
                                                                        m_symbol.DefaultInstanceName, m_symbol.CompName,
                                                                        m_symbol.GetVersion());
            CyDeviceLink devLink = new CyDeviceLink(m_deviceInfo);
            CyKeilReentrantDesignWideLink reentrantLink = new CyKeilReentrantDesignWideLink(m_prj, m_deviceInfo);
            // setup the context chain 
            exprChain.Add(instExprEvalLink);
            exprChain.Add(symLink);
            exprChain.Add(instLink);
            exprChain.Add(devLink);
            exprChain.Add(reentrantLink);
            exprChain.Add(docLink);

            return exprChain;
        }

        private string m_instName;
        private CySymbol m_symbol;
        private LanlaToProjectPSoCExe m_prj;
        private ICyDcDevice m_deviceInfo;
        private string m_blkName;
        private ICyComponentManager m_blockMgr;
        private DralaZaelector m_blkSel;
        private Dictionary<string, string> m_paramValues;
    }
}
