/*
 * Provides an instance bind context backed by a top-level executable project. The library,
 * aggregate type manager and component manager come straight from that project. The component
 * selector is built from the project's selected device on first read and then cached. The
 * elaborated instance name path is whatever was passed in, which is null with the one-argument
 * constructor.
 */
using NorleNo.Common.Base;
using System.Diagnostics.CodeAnalysis;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
	public class CyElabInstBindContext : CyInstBindContext
	{
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "caller is suppose to make sure not null")]
		public CyElabInstBindContext(LanlaToProjectPSoCExe topExePrj)
			: this(topExePrj, null)
		{
		}

		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public CyElabInstBindContext(LanlaToProjectPSoCExe topExePrj, string[] instNamePath)
		{
			m_topExePrj = topExePrj;
			// The array is kept by reference, so later changes by the caller show through
			// ElabInstNamePath.
			m_instNamePath = instNamePath;
		}

		public override CyLibrary Library
		{
			get
			{
				return m_topExePrj.Library;
			}
		}

		public override DralaZaelector ComponentSelector
		{
			get
			{
				// Built once on first read; later reads reuse it even if the project's
				// SelectedDevice changes afterwards.
				return m_compSelector ?? 
					  (m_compSelector = new DralaZaelector(m_topExePrj.SelectedDevice));
			}
		}

		public override CyExprTypeMgr AggTypeMgr
		{
			get
			{
				return m_topExePrj.AggTypeMgr;
			}
		}

		public override ICyComponentManager ComponentManager
		{
			get { return m_topExePrj; }
		}

		public override string[] ElabInstNamePath
		{
			get 
			{
				return m_instNamePath;
			}
		}

		private readonly LanlaToProjectPSoCExe m_topExePrj;
		private DralaZaelector m_compSelector = null;
		private readonly string[] m_instNamePath;
	}
}
