/*
 * Handles ReentrantKeil for a component instance. The project is resolved on each call by climbing
 * from the instance's host to the topmost host, then the shared reentrancy check in the base class
 * is applied.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
	public class CyKeilReentrantInstLink : CyKeilReentrantLink
	{
		public CyKeilReentrantInstLink(CyInst inst, ICyDcHardwareArchitecture architecure)
			: base(architecure)
		{
			m_inst = inst;
		}

		#region CyContextChainLink override

		public override CyExprItem CallFunction(string name, CyExprTypeMgr typeMgr, params CyExprItem[] args)
		{
			CyExprItem item = null;
			switch (name)
			{
				case KeilReentrantFunctName:
					item = GetFuncCallError(1, KeilReentrantFunctName, typeMgr, args);
					if (item == null)
					{
                        String cFunctionName = args[0].GetValueAsString();
						ICyInstHost host = m_inst.Host;
						// Stops at the first host without a parent instance; m_inst.Host must be
						// non-null for the walk to start.
						while (host.ParentInst != null)
						{
							host = host.ParentInst.Host;
						}

						// If the top host's project is not a LanlaToProjectPSoCExe, the cast
						// yields null and the result is an empty string.
						item = ProcessReentrantExprFunct(typeMgr, host.Project as LanlaToProjectPSoCExe, cFunctionName);
					}
					break;
			}

			if (item != null)
			{
				return (item);
			}

			return (base.CallFunction(name, typeMgr, args));
		}

		#endregion

		#region data

		private CyInst m_inst;

		#endregion

	}
}
