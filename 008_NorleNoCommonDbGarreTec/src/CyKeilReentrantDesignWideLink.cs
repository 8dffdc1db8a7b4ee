/*
 * Handles ReentrantKeil for a whole design. The single argument names a C function, which is
 * checked against the project given at construction. The base class's architecture test uses the
 * architecture of the device passed here, and other names go to the base link.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    public class CyKeilReentrantDesignWideLink : CyKeilReentrantLink
    {
		public CyKeilReentrantDesignWideLink(LanlaToProjectPSoCExe proj, ICyDcDevice device)
            : base(device)
        {
            m_proj = proj;
        }

		#region CyContextChainLink override

		public override CyExprItem CallFunction(string name, CyExprTypeMgr typeMgr, params CyExprItem[] args)
		{
			CyExprItem item = null;
			switch (name)
			{
				case KeilReentrantFunctName:
					// Exactly one argument is expected; otherwise the validation error item is
					// returned.
					item = GetFuncCallError(1, KeilReentrantFunctName, typeMgr, args);
					if (item == null)
					{
						String cFunctionName = args[0].GetValueAsString();
                        item = ProcessReentrantExprFunct(typeMgr, m_proj, cFunctionName);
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

        private LanlaToProjectPSoCExe m_proj;

		#endregion
    }
}
