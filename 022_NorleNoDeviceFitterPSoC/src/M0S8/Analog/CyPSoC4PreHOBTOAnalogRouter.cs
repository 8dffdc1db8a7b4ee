/*
 * Extends the M0S8 analog router with CapSense handling. After the base graph is built on a PSoC4A
 * device, the IO cells wired to the CSD block's CMod and shield-tank signals are tied to fixed
 * GPIO routing nodes. Competing switches and user-IO edges on those nodes are then removed.
 * PopulateSubnets also makes each net that carries a CSD cell's CMod signal a subnet of that
 * cell's Sense net.
 */
using System.Collections.Generic;

using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitLib.Tools;
namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
	class CyPSoC4PreHOBTOAnalogRouter : CyM0S8AnalogRouter
	{
		#region Construction
		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="mgr">The associated analog manager for the design.</param>
		/// <param name="rrg">The associated resource routing graph for the design.</param>
		public CyPSoC4PreHOBTOAnalogRouter(CyPSoC4PreHOBTOAnalogMgr mgr, CyPSoC4PreHOBTOAnalogRrg rrg, CyPkAnalogPlacer placer)
			: base(mgr, rrg, placer)
		{
		}
		#endregion

		#region Construct
		internal override bool ConstructDesign()
		{
			bool ret = base.ConstructDesign();
			// The CSD pin handling runs only if the base construction succeeded and the device is
			// PSoC4A.
			if (ret && CyDcUtils.IsPSoC4A(m_mgr.MappedDesign.Chip.DeviceNode))
			{
				HandleCModCsh();
			}

			return ret;
		}

		private void HandleCModCsh()
		{
			CyPkIOCell cshTank = null;
			CyPkIOCell cMod = null;
			foreach (CyPkCell cell in m_mgr.MappedDesign.CompMgr)
			{
				CyHobtoCSDCell csdCell = cell as CyHobtoCSDCell;
				if (csdCell != null)
				{
					// The CMod or shield-tank signal counts only when it has more than one target.
					// If several targets are IO cells, the last one found is used.
					if (csdCell.CMod != null && csdCell.CMod.NumTargets > 1)
					{
						foreach (CyPort port in csdCell.CMod.Targets)
						{
							CyPkIOCell ioCell = port.Comp as CyPkIOCell;
							if (ioCell != null)
							{
								cMod = ioCell;
							}
						}
					}

					if (csdCell.CshTank != null && csdCell.CshTank.NumTargets > 1)
					{
						foreach (CyPort port in csdCell.CshTank.Targets)
						{
							CyPkIOCell ioCell = port.Comp as CyPkIOCell;
							if (ioCell != null)
							{
								cshTank = ioCell;
							}
						}
					}
					// Only the first CSD cell in the component list is examined.
					break;
				}

			}

			if (cshTank != null)
			{
				// The shield-tank IO and the CMod IO are each bound to their own fixed GPIO node,
				// built from (3, 7) and (3, 6).
				string port3GPIOName = CyAnalogGraphTerm.MakeGPIOName(3, 7);
				ProcessSpecialCSDPin(cshTank, port3GPIOName);
			}

			if (cMod != null)
			{
				string port3GPIOName = CyAnalogGraphTerm.MakeGPIOName(3, 6);
				ProcessSpecialCSDPin(cMod, port3GPIOName);
			}
		}

		private void ProcessSpecialCSDPin(CyPkIOCell csdIO, string port3GPIOName)
		{
			// The pin's DSI side is hooked to a constant. The analog buffer VDDIO and HSIOM
			// capabilities are then dropped from its requirements.
			HookupConstDSI(csdIO);

			csdIO.RequiredCapabilities &= ~CyIOCapability.AbufVddio;
			csdIO.RequiredCapabilities &= ~CyIOCapability.Hsiom;

			CyPkRtrNode node;
			// If the graph has no node of that name, only the capability changes above take
			// effect.
			if (m_rrg.TryGetNode(port3GPIOName, out node))
			{
				CyPkRtrNode terminal = CyPkRtrNode.FindWireOnTerminal(node);
				foreach (CyPkRtrEdge edge in terminal.AllEdges)
				{
					// Special IO DSI switches next to the terminal wire are removed from the
					// graph.
					CyPkRtrSwitchNode dsi = CyPkRtrEdge.GetOtherNode(edge, terminal) as CyPkRtrSwitchNode;
                    if (dsi != null && dsi.IsSpecialIOSwitch)
                    {
                        m_rrg.RemoveDsiSwitch(dsi);
                    }
				}

                // remove other USERIOSwitches other than csdIO
                List<CyPkRtrEdge> edgesToRemove = new List<CyPkRtrEdge>();
                foreach (CyPkRtrEdge edge in node.AllEdges)
                {
                    CyPkRtrNode otherNode = CyPkRtrEdge.GetOtherNode(edge, node);
                    if (otherNode.IsUserIO)
                    {
                        CyPkRtrUSERIONode userioswitch = otherNode as CyPkRtrUSERIONode;
                        CyPkIOCell ioCell = userioswitch.IoCell;

                        // An edge is kept if it leads to csdIO itself or to an IO cell with no
                        // input or a constant-one input. Every other user-IO edge is marked for
                        // removal.
                        if (ioCell != csdIO && ioCell.Input!=null && ioCell.Input!=m_mgr.MappedDesign.SigMgr.One)
                        {
                            edgesToRemove.Add(edge);
                        }
                    }
                }
                // The edges are gathered first and destroyed after the loop, so node's edge set
                // does not change while it is being enumerated.
                foreach (CyPkRtrEdge edge in edgesToRemove)
                {
                    edge.Destroy();
                }

			}
		}
		#endregion

		#region PopulateSubnets implementation

		protected override void PopulateSubnets()
		{
			base.PopulateSubnets();

			foreach (CyPkRtrNet net in m_nets)
			{
				foreach (CyPort port in net.DbPorts)
				{
					CyHobtoCSDCell cell = port.Comp as CyHobtoCSDCell;
					// A net carrying a CSD cell's CMod signal becomes a subnet of that cell's
					// Sense net and uses the Sense net for usage. The first matching port settles
					// this for each net.
					if (cell != null && port.Signal == cell.CMod && cell.Sense != null)
					{
						CyPkRtrNet subnet = NetsDict[cell.Sense];
						subnet.Subnets.Add(net);
						net.NetForUsage = subnet;
						break;
					}
				}
			}
		}
		#endregion
	}
}
