/*
 * Swaps the two analog buffers between the first two opamps of CTB 0 and adds a placement rule for
 * fixed port-4 pins. SwapOpamps runs only when both opamp control blocks exist and no buffer is
 * user-fixed. The placer registers the port-4 rule ahead of the rules set up by its base class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
	class CyPSoC4PreHOBTOAnalogPlacer : CyM0S8AnalogPlacer
	{
		#region Construction
		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="mgr">The associated analog manager for the design.</param>
		public CyPSoC4PreHOBTOAnalogPlacer(CyPSoC4PreHOBTOAnalogMgr mgr)
			: base(mgr)
		{
		}
		#endregion

		internal void SwapOpamps()
		{
			CyHierarchicalFFBLocation opampO = CyHierarchicalFFBLocation.Create(
				m_mgr.MappedDesign.Chip.Location.ChipId, 
				CyPkFFBLocation.FFBType.OA, 
				0, 
				CyHierarchicalFFBLocation.AHodType.CTB, 
				0);

			CyHierarchicalFFBLocation opampE = CyHierarchicalFFBLocation.Create(
				m_mgr.MappedDesign.Chip.Location.ChipId, 
				CyPkFFBLocation.FFBType.OA, 
				1, 
				CyHierarchicalFFBLocation.AHodType.CTB, 
				0);

			// Both opamp control blocks must be present, or there is nowhere to swap to.
			bool O = m_mgr.MappedDesign.Chip.GetFFBAt(CyPkFFBLocation.FFBType.OA_CTRL, opampO.BlkId) != null;
			bool E = m_mgr.MappedDesign.Chip.GetFFBAt(CyPkFFBLocation.FFBType.OA_CTRL, opampE.BlkId) != null;

			if (!O || !E)
			{
				return;
			}

			List<CyPkCell> abufs = new List<CyPkCell>();

			// Every buffer is checked before any location changes, so a single user-fixed buffer
			// stops the swap and leaves all buffers where they were.
			foreach (CyPkPlcCell c in PlacerComps)
			{
				if (c.InnerCell is CyP4AbufCell)
				{
					if (c.InnerCell.FixedByUser)
					{
						return;
					}
					abufs.Add(c.InnerCell);
				}
			}

			// A buffer at opamp 0 moves to opamp 1, and any other buffer moves to opamp 0. With
			// buffers at 0 and 1 they trade places; with one buffer at 1, it moves to 0.
			foreach (CyPkCell c in abufs)
			{
				if (opampO.Equals(c.Location))
				{
					c.Location = opampE;
				}
				else
				{
					c.Location = opampO;
				}
			}
		}

		/// <summary>
		/// Define the pin sharing constraints.
		/// </summary>
		protected override void InitializeConstraints()
		{
			CyPkPlcConstraint p4ACapSenseOnlyPinConstraint = new CyP4ACapSenseOnlyPinConstraint(m_mgr, this);
			// This rule is registered before the base constraints are set up.
			p4ACapSenseOnlyPinConstraint.RegisterWithPlacer();
			base.InitializeConstraints();
		}
	}

	/// <summary>
	/// Ensures fixed pins of port 4 with analog connections are only used by CapSense.
	/// </summary>
	class CyP4ACapSenseOnlyPinConstraint : CyPkPlcConstraint
	{
		public CyP4ACapSenseOnlyPinConstraint(CyPkAnalogMgr mgr, CyPkAnalogPlacer placer)
			: base(mgr, placer)
		{
		}

		public override IEnumerable<string> ApplicableCompDefs
		{
			get
			{
				// Limits the rule to iocell components, which is why Constrain can cast the inner
				// cell to an IO cell.
				yield return "iocell";
			}
		}

		public override CyErr Constrain(CyPkPlcCell cell)
		{
			// Only fixed pins are checked, and their location is taken to be an IO box with a port
			// number.
			if (cell.InnerCell.IsFixed)
			{
				CyPkIOCell iocell = (CyPkIOCell)cell.InnerCell;
				CyPkIOBoxLocation lhs = (CyPkIOBoxLocation)iocell.Location;
				// The rule applies only to a pin on port 4 whose analog terminal has at least one
				// actual target.
				if (lhs.PortId == 4 && iocell.AnalogTerminal != null && CyHOBTOCell.GetActualTargetCount(iocell.AnalogTerminal) > 0)
				{
					bool hasCapSense = false;
					foreach (CyPort port in iocell.AnalogTerminal.Targets)
					{
						CyHobtoCSDCell csdCell = port.Comp as CyHobtoCSDCell;
						CyPkAmuxCell amuxCell = port.Comp as CyPkAmuxCell;
						// The && binds tighter than ||. Either a CapSense CSD cell or a CapSense
						// sense/shield mux is enough to accept the pin.
						if (csdCell != null && csdCell.IsCapSense || amuxCell != null && amuxCell.IsCapsenseSenseShieldMux)
						{
							hasCapSense = true;
							break;
						}
					}
					if (!hasCapSense)
					{
						apr.CapsenseOnlyPort(
							CyFitter.DsFitMsgMgr,
							CyApp.Current.ExecutableName,
							iocell.Name,
							iocell.Location.LocationForName,
							lhs.PortId.ToString(CultureInfo.InvariantCulture)
							);
						// The message is already reported through apr.CapsenseOnlyPort, so this
						// return code tells callers not to report it again.
						return ERROR_MESSAGE_ALREADY_GENERATED;
					}
				}
			}
			return CyErr.Ok;
		}
	}
}
