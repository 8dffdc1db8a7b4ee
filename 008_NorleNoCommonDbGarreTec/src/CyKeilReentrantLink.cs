/*
 * Base for links that answer ReentrantKeil. ProcessReentrantExprFunct turns a project's reentrancy
 * answer for a named C function into either the marker string CYREENTRANT or an empty string.
 * Subclasses supply the architecture through a constructor and choose the project.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
	public abstract class CyKeilReentrantLink : CyContextChainLink
	{
		#region construction

		protected CyKeilReentrantLink(
			ICyDcHardwareArchitecture architecture)
		{
			m_architecture = architecture;
		}

		protected CyKeilReentrantLink(ICyDcDevice device)
		{
			m_architecture = device.HardwareDie.HardwareArchitecture;
		}

		#endregion

		#region protected methods

		protected CyExprItem ProcessReentrantExprFunct(CyExprTypeMgr typeMgr,
			LanlaToProjectPSoCExe project, string cFunctionName)
		{
			var value = false;
			// Only the architecture named PSoC3 consults the project; every other architecture
			// yields an empty string.
			if (((ICyDcContainer)m_architecture).Name == "PSoC3")
			{
				CyErr err = CyErr.OK;
				if (project != null && project.IsReentrantFunction(cFunctionName, out err))
				{
					value = true;
				}

				// A failure reported through err replaces the normal result with an error item
				// whose message is wrapped in comment delimiters. A null project leaves err at OK
				// and gives an empty string.
				if (err.IsNotOk)
				{
					var item1 = new CyExprItem(typeMgr.ErrorType, KeilReentrantFunctName + "()");
					var item2 = new CyErr("/* " + err.Message + " */");

					item1.SetValue(item2);
					return (item1);
				}
			}

			CyExprItem item = new CyExprItem(typeMgr.StringType, KeilReentrantFunctName + "()");
			item.SetValue(value ? "CYREENTRANT" : string.Empty);
			return (item);
		}

		#endregion

		#region protected data

		protected const string KeilReentrantFunctName = "ReentrantKeil";

		#endregion

		#region private data

		private ICyDcHardwareArchitecture m_architecture;

		#endregion
	}
}
