/*
 * Builds the context chain for a schematic that has a symbol. Function calls go to the customizer
 * named by the parameter-evaluation document's component, and enum names resolve through the bound
 * symbol. The device link uses the bind context's component selector, and the document link reads
 * the parameter-evaluation document's model and parameters. Links are added in the order
 * expression, symbol types, device, document.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Containers;
using NorleNo.Extensions.Common;

namespace NorleNo.Common.Db.GarreTec
{
	public class CySchematicWithSymbolChain : CyContextChainBase
	{
		#region Members

		private ICyInstHost m_host;
		private readonly CyInstBindContext m_bindContext;


		#endregion

		#region Constructor

		public CySchematicWithSymbolChain(ICyInstHost host, CyInstBindContext bindContext)
		{
			if (host == null)
			{
				throw new ArgumentNullException("host");
			}

			m_host = host;
			m_bindContext = bindContext;
		}

		#endregion

		#region CyContextChainBase Overrides

		protected override CyVector<CyContextChainLink> BuildChain()
		{
			CyVector<CyContextChainLink> chainList = new CyVector<CyContextChainLink>();

			CyExprEvalLink exprLink = new CyExprEvalLink(m_host.ParamEvaluationDocument.SsModel.CompName, m_bindContext);
			CySymTypesLink symTypesLink = new CySymTypesLink(CySchematic.GetSymbol(m_host, m_bindContext));
			string defaultInstanceName = null;
			string compName = null;
			CyVersion ver = null;
			//this can be null because of shape block wizard testing
			CySymbol symbol = CySchematic.GetSymbol(m_host, m_bindContext);
			// Without a symbol, the default instance name, component name and version all reach
			// the document link as null.
			if (symbol != null)
			{
				defaultInstanceName = symbol.DefaultInstanceName;
				compName = symbol.CompName;
				ver = symbol.GetVersion();
			}

			CyDocLink docLink = new CyDocLink(m_host.ParamEvaluationDocument.SsModel, m_host.ParamEvaluationDocument.Params,
				m_host.ParamEvaluationDocument.SsModel.DocProps, defaultInstanceName, compName, ver);


			CyDeviceLink deviceLink = new CyDeviceLink(m_bindContext.ComponentSelector);


			
			chainList.Add(exprLink);
			chainList.Add(symTypesLink);
			chainList.Add(deviceLink);
			chainList.Add(docLink);

			return chainList;
		}

		#endregion
	}
}
