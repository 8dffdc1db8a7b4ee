/*
 * Simplifies the clock network of a mapped design: it resolves each recorded clock's input source,
 * registers clock-control cells as local clocks, and reorders the clock list so a clock follows
 * the clock that drives it. It then absorbs logic at the clock, reset and clock-enable terminals
 * of each mapped component other than m_clkCell. Absorbing means wrapping the terminal's signal in
 * a temporary equation, asking AbsorbInput for a simpler replacement, and writing the result back
 * to the component. The clock methods share the m_clkInfos list: ReorderClocks builds its graph
 * from the InSignal values, such as those set by ReEstablishClockSources, and replaces the list.
 * Problems are reported through CyFitter.DsFitMsgMgr rather than thrown, and the work carries on.
 */
using System.Text;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
	internal abstract partial class CyPkMapInternal
	{
		#region Implementation

		/// <summary>
		/// Only entries whose InSignal is still null are looked up, so sources set earlier are
		/// kept. An entry that stays unresolved is reported only when its scope is Interconnect or
		/// Local. Entries of any other scope, such as Global, keep a null InSignal without a
		/// message.
		/// </summary>
		protected void ReEstablishClockSources()
		{
			foreach (CyMapperClockInfo c in m_clkInfos)
			{
				if (c.InSignal == null)
				{
					c.InSignal = GetSrcClockSignal(c.Info);
					if (c.InSignal == null)
					{
						if (c.Info.Scope == CyClockScope.Interconnect || c.Info.Scope == CyClockScope.Local)
						{
							CyApp app = CyApp.GetCurrentApp();
							CyFitter.DsFitMsgMgr.BadClockSource(app.ExecutableName, c.Info.DisplayName);
						}
					}
				}
			}
		}

		/// <summary>
		/// A cell with no input clock is skipped without a message. The clock's output is the
		/// cell's AdigClock signal.
		/// </summary>
		protected void AddLocalClock(CyPkClockCtrlCell comp)
		{

			CyPolarity clkPol;
			CySignal clkIn = comp.GetClock(out clkPol);
			if (clkIn == null)
			{
				return;
			}
			CySignal clkOut = comp.AdigClock;

			CyDWRMgr dwrm = DB.DWRMgr;
			ICyClockModel ck_mdl = dwrm.GetResourceModel<ICyClockModel>(CyResourceType.Clock);

			// The cell's "id" property, with an empty-string default, selects the clock entry in
			// the design-wide clock model. An id with no entry is reported as an unknown clock
			// component, and nothing is added.
			string buid = GetStrPropVal(comp, m_nmMgr.FindName("id"), "");
			ICyClockInfoQuery query = ck_mdl.GetClockInfoQueryByID(buid);
			if (query == null)
			{
				CyApp app = CyApp.GetCurrentApp();
				CyFitter.DsFitMsgMgr.UnknownClockComponent(app.ExecutableName, comp.Name.Value);
				return;
			}
			AddClockInfo(query, clkIn, clkOut, comp);
		}

		/// <summary>
		/// Builds a directed graph with one node per clock and an edge from each clock to every
		/// clock whose input it drives. A topological sort of this graph lets sources come before
		/// their dependents. Both dictionaries are keyed by OutSignal and filled with Add, so two
		/// clocks with the same output signal, or a null output, throw here.
		/// </summary>
		protected void ReorderClocks()
		{
			Dictionary<CySignal, int> outToId = new Dictionary<CySignal, int>();
			Dictionary<CySignal, CyMapperClockInfo> outToClk = new Dictionary<CySignal, CyMapperClockInfo>();
			List<CyMapperClockInfo> ordered = new List<CyMapperClockInfo>();

			CyGraph<CyMapperClockInfo, CySignal> graph = new CyGraph<CyMapperClockInfo, CySignal>(true);

			foreach (CyMapperClockInfo info in m_clkInfos)
			{
				CyGraphNode<CyMapperClockInfo, CySignal> node = graph.AddNode(info);
				outToId.Add(info.OutSignal, node.Id);
				outToClk.Add(info.OutSignal, info);
			}
			// After this loop, outToClk holds only clocks whose output feeds no other clock in the
			// list. Example: if A drives B and B drives C, the entries for A and B are removed,
			// and only C is left.
			foreach (CyMapperClockInfo info in m_clkInfos)
			{
				if (info.InSignal != null)
				{
					if (outToClk.ContainsKey(info.InSignal))
					{
						outToClk.Remove(info.InSignal);
					}
					// An input that comes from outside the clock list, such as a pin, adds no
					// edge.
					if (outToId.ContainsKey(info.InSignal))
					{
						graph.AddEdge(graph.GetNodeById(outToId[info.InSignal]), graph.GetNodeById(outToId[info.OutSignal]));
					}
				}
			}

			CyGraphTopologicalSort<CyMapperClockInfo, CySignal> sort = new CyGraphTopologicalSort<CyMapperClockInfo, CySignal>(graph);
			List<List<CyGraphNode<CyMapperClockInfo, CySignal>>> cycles;

			// The sort returns the order together with any cycles. Each cycle is reported as its
			// names joined by " => " and closed by the first name again; a two-node cycle of A and
			// B reads "[ A => B => A ]".
			LinkedList<CyGraphNode<CyMapperClockInfo, CySignal>> order = sort.TopologicalSort(out cycles);
			foreach (List<CyGraphNode<CyMapperClockInfo, CySignal>> list in cycles)
			{
				StringBuilder sb = new StringBuilder();
				CyGraphNode<CyMapperClockInfo, CySignal> first = null;
				sb.Append("[ ");
				foreach (CyGraphNode<CyMapperClockInfo, CySignal> node in list)
				{
					if (first == null)
					{
						first = node;
					}
					sb.Append(node.Data.Info.DisplayName);
					sb.Append(" => ");
				}
				sb.Append(first.Data.Info.DisplayName);
				sb.Append(" ]");

				string cycle = sb.ToString();
				CyApp app = CyApp.GetCurrentApp();
				CyFitter.DsFitMsgMgr.CircularClockReference(app.ExecutableName, first.Data.Info.DisplayName, cycle);
			}
			// Three passes over the same order keep the topological order inside each scope while
			// placing every Global clock first, then the Interconnect clocks, then the Local
			// clocks. A clock of any other scope does not reach the new list.
			foreach (CyGraphNode<CyMapperClockInfo, CySignal> node in order)
			{
				if (node.Data.Info.Scope == CyClockScope.Global)
				{
					ordered.Add(node.Data);
				}
			}

			foreach (CyGraphNode<CyMapperClockInfo, CySignal> node in order)
			{
				if (node.Data.Info.Scope == CyClockScope.Interconnect)
				{
					ordered.Add(node.Data);
				}
			}

			// Local clocks that drive another clock are added in topological order. Local clocks
			// that drive none are held back and added last, in the order the SortedList gives by
			// comparing CyMapperClockInfo keys. Two such clocks that compare equal make
			// SortedList.Add throw.
			SortedList<CyMapperClockInfo, CyMapperClockInfo> bottom = new SortedList<CyMapperClockInfo, CyMapperClockInfo>();
			foreach (CyGraphNode<CyMapperClockInfo, CySignal> node in order)
			{
				if (node.Data.Info.Scope == CyClockScope.Local)
				{
					if (!outToClk.ContainsKey(node.Data.OutSignal))
					{
						ordered.Add(node.Data);
					}
					else
					{
						bottom.Add(node.Data, node.Data);
					}
				}
			}

			foreach (CyMapperClockInfo info in bottom.Keys)
			{
				ordered.Add(info);
			}

			m_clkInfos = ordered;
		}

		/// <summary>
		/// Dispatches on the component definition name. Names not listed here are left untouched,
		/// and the clock cell itself is never changed.
		/// </summary>
		protected void AbsorbAtClockTerminals()
		{
			foreach (CyComp comp in m_mapped.CompMgr)
			{
				if (comp == m_clkCell)
				{
					continue;
				}
				switch (comp.CompDef.Name)
				{
					case "macrocell":
						AbsorbAtClockTerminal_MacroCell(comp);
						break;
					case "udbclockencell":
						AbsorbAtClockTerminal_ClockEnableCell(comp);
						break;
					case "datapathcell":
						AbsorbAtClockTerminal_DatapathCell(comp);
						break;
					case "count7cell":
						AbsorbAtClockTerminal_Count7Cell(comp);
						break;
					case "statuscell":
						AbsorbAtClockTerminal_StatusCell(comp);
						break;
					case "controlcell":
						AbsorbAtClockTerminal_ControlCell(comp);
						break;
					case "statusicell":
						AbsorbAtClockTerminal_StatusICell(comp);
						break;
					case "synccell":
						AbsorbAtClockTerminal_SyncCell(comp);
						break;
					case "iocell":
						AbsorbAtClockTerminal_IOCell(comp);
						break;
				}
			}
		}

		/// <summary>
		/// Unlike the other cells, the macrocell holds its clock as an equation. IsWire extracts
		/// the single driving signal, and that signal goes to AbsorbInput. When a replacement comes
		/// back, the old equation is destroyed and the absorbed equation is set as the clock, with
		/// the polarity from AbsorbInput.
		/// </summary>
		private void AbsorbAtClockTerminal_MacroCell(CyComp comp)
		{
			CyPkMacroCell macro = comp as CyPkMacroCell;
			CyPolarity pol;
			CyEqn clkEqn = macro.GetClockEqn(out pol);
			CyPolarity newPol = default(CyPolarity);
			if (clkEqn != null)
			{
				CySignal clkIn = clkEqn.IsWire(ref newPol);
				CyEqn absorbedEqn = AbsorbInput(clkIn, CyMapInputType.SignalInvOk, out pol);
				if (absorbedEqn != null)
				{
					DestroyEqn(clkEqn);
					macro.SetClock(absorbedEqn, pol);
				}
			}
		}

		/// <summary>
		/// The current clock is wrapped in a temporary equation, which is destroyed only after
		/// AbsorbInput returns a replacement. A constant replacement means there is no real clock:
		/// it is reported, and the cell keeps its old clock. Otherwise the replacement's single
		/// signal becomes the clock, with AbsorbInput's polarity. A cell with no clock at all is
		/// also reported.
		/// </summary>
		private void AbsorbAtClockTerminal_ClockEnableCell(CyComp comp)
		{
			CyPkUdbClockEnableCell cell = comp as CyPkUdbClockEnableCell;
			CyPolarity pol;
			CyPolarity oldPol;
			CySignal clk = cell.GetClock(out oldPol);
			if (clk != null)
			{
				CyEqn clkEqn = CreateEqn(clk);
				CyEqn clk_new = AbsorbInput(clk, CyMapInputType.SignalInvOk, out pol);
				if (clk_new != null)
				{
					DestroyEqn(clkEqn);
					if (clk_new.IsConstant)
					{
						CyFitter.DsFitMsgMgr.UdbClkEnableWithoutClk(m_appName, comp.Name.Value);
					}
					else
					{
						CyPolarity newPol = default(CyPolarity);
						CySignal newClk = clk_new.IsWire(ref newPol);
						cell.SetClock(newClk, pol);
					}
				}
			}
			else
			{
				CyFitter.DsFitMsgMgr.UdbClkEnableWithoutClk(m_appName, comp.Name.Value);
			}

		}

		/// <summary>
		/// Works the same way as the clock-enable cell. Both a missing clock and a constant result
		/// are reported as a datapath without a clock.
		/// </summary>
		private void AbsorbAtClockTerminal_DatapathCell(CyComp comp)
		{
			CyPkDatapathCell cell = comp as CyPkDatapathCell;
			CyPolarity pol;
			CyPolarity oldPol;
			CySignal clk = cell.GetClock(out oldPol);
			if (clk != null)
			{
				CyEqn clkEqn = CreateEqn(clk);
				CyEqn clk_new = AbsorbInput(clk, CyMapInputType.SignalInvOk, out pol);
				if (clk_new != null)
				{
					DestroyEqn(clkEqn);
					if (clk_new.IsConstant)
					{
						CyFitter.DsFitMsgMgr.DatapathWithoutClk(m_appName, comp.Name.Value);
					}
					else
					{
						CyPolarity newPol = default(CyPolarity);
						CySignal newClk = clk_new.IsWire(ref newPol);
						cell.SetClock(newClk, pol);
					}
				}
			}
			else
			{
				CyFitter.DsFitMsgMgr.DatapathWithoutClk(m_appName, comp.Name.Value);
			}
		}

		/// <summary>
		/// Works the same way as the clock-enable cell, reporting a missing or constant clock as a
		/// count7 cell without a clock.
		/// </summary>
		private void AbsorbAtClockTerminal_Count7Cell(CyComp comp)
		{
			CyPkCount7Cell cell = comp as CyPkCount7Cell;
			CyPolarity pol;
			CyPolarity oldPol;
			CySignal clk = cell.GetClock(out oldPol);
			if (clk != null)
			{
				CyEqn clkEqn = CreateEqn(clk);
				CyEqn clk_new = AbsorbInput(clk, CyMapInputType.SignalInvOk, out pol);
				if (clk_new != null)
				{
					DestroyEqn(clkEqn);
					if (clk_new.IsConstant)
					{
						CyFitter.DsFitMsgMgr.Count7WithoutClk(m_appName, comp.Name.Value);
					}
					else
					{
						CyPolarity newPol = default(CyPolarity);
						CySignal newClk = clk_new.IsWire(ref newPol);
						cell.SetClock(newClk, pol);
					}
				}
			}
			else
			{
				CyFitter.DsFitMsgMgr.Count7WithoutClk(m_appName, comp.Name.Value);
			}
		}

		/// <summary>
		/// Unlike the datapath, count7 and sync cells, a status cell with no clock, or with a clock
		/// that reduces to a constant, gets no message and keeps its current clock. The initial Pos
		/// value of pol is always overwritten by AbsorbInput.
		/// </summary>
		private void AbsorbAtClockTerminal_StatusCell(CyComp comp)
		{
			CyPkStatusCell cell = comp as CyPkStatusCell;
			CyPolarity pol = CyPolarity.Pos;
			CyPolarity oldPol;
			CySignal clk = cell.GetClock(out oldPol);
			if (clk != null)
			{
				CyEqn clkEqn = CreateEqn(clk);
				CyEqn clk_new = AbsorbInput(clk, CyMapInputType.SignalInvOk, out pol);
				if (clk_new != null)
				{
					DestroyEqn(clkEqn);
					if (!clk_new.IsConstant)
					{
						CyPolarity newPol = default(CyPolarity);
						CySignal newClk = clk_new.IsWire(ref newPol);
						cell.SetClock(newClk, pol);
					}
				}
			}
		}

		/// <summary>
		/// Works like the status cell: a missing or constant clock gets no message.
		/// </summary>
		private void AbsorbAtClockTerminal_ControlCell(CyComp comp)
		{
			CyPkControlCell cell = comp as CyPkControlCell;
			CyPolarity pol;
			CyPolarity oldPol;
			CySignal clk = cell.GetClock(out oldPol);
			if (clk != null)
			{
				CyEqn clkEqn = CreateEqn(clk);
				CyEqn clk_new = AbsorbInput(clk, CyMapInputType.SignalInvOk, out pol);
				if (clk_new != null)
				{
					DestroyEqn(clkEqn);
					if (!clk_new.IsConstant)
					{
						CyPolarity newPol = default(CyPolarity);
						CySignal newClk = clk_new.IsWire(ref newPol);
						cell.SetClock(newClk, pol);
					}
				}
			}
		}

		/// <summary>
		/// Works like the status cell: a missing or constant clock gets no message.
		/// </summary>
		private void AbsorbAtClockTerminal_StatusICell(CyComp comp)
		{
			CyPkStatusICell cell = comp as CyPkStatusICell;
			CyPolarity pol;
			CyPolarity oldPol;
			CySignal clk = cell.GetClock(out oldPol);
			if (clk != null)
			{
				CyEqn clkEqn = CreateEqn(clk);
				CyEqn clk_new = AbsorbInput(clk, CyMapInputType.SignalInvOk, out pol);
				if (clk_new != null)
				{
					DestroyEqn(clkEqn);
					if (!clk_new.IsConstant)
					{
						CyPolarity newPol = default(CyPolarity);
						CySignal newClk = clk_new.IsWire(ref newPol);
						cell.SetClock(newClk, pol);
					}
				}
			}
		}

		/// <summary>
		/// Works like the datapath cell, reporting a missing or constant clock as a sync cell
		/// without a clock.
		/// </summary>
		private void AbsorbAtClockTerminal_SyncCell(CyComp comp)
		{
			CyPkSyncCell cell = comp as CyPkSyncCell;
			CyPolarity pol;
			CyPolarity oldPol;
			CySignal clk = cell.GetClock(out oldPol);
			if (clk != null)
			{
				CyEqn clkEqn = CreateEqn(clk);
				CyEqn clk_new = AbsorbInput(clk, CyMapInputType.SignalInvOk, out pol);
				if (clk_new != null)
				{
					DestroyEqn(clkEqn);
					if (clk_new.IsConstant)
					{
						CyFitter.DsFitMsgMgr.SyncWithoutClk(m_appName, comp.Name.Value);
					}
					else
					{
						CyPolarity newPol = default(CyPolarity);
						CySignal newClk = clk_new.IsWire(ref newPol);
						cell.SetClock(newClk, pol);
					}
				}
			}
			else
			{
				CyFitter.DsFitMsgMgr.SyncWithoutClk(m_appName, comp.Name.Value);
			}
		}

		/// <summary>
		/// The input and output clocks are absorbed separately with the same steps. Unlike the UDB
		/// cells, the new polarity combines the two: the port's existing polarity is kept when
		/// AbsorbInput reports a positive polarity and inverted otherwise. Example: an existing
		/// positive clock absorbed through an inversion is set to the inverse of positive. The
		/// result is not checked for being constant.
		/// </summary>
		private void AbsorbAtClockTerminal_IOCell(CyComp comp)
		{
			CyPkIOCell cell = comp as CyPkIOCell;

			CyPolarity pol;
			CyPolarity oldPol;
			CySignal clk = cell.GetInClock(out oldPol);
			if (clk != null)
			{
				CyEqn clkEqn = CreateEqn(clk);
				CyEqn clk_new = AbsorbInput(clk, CyMapInputType.SignalInvOk, out pol);
				if (clk_new != null)
				{
					DestroyEqn(clkEqn);
					CyPolarity newPol = default(CyPolarity);
					CySignal newClk = clk_new.IsWire(ref newPol);
					// pol is the polarity AbsorbInput returns; oldPol is the existing polarity
					// from GetInClock, flipped when pol is not positive.
					oldPol = CyArchBasic.IsPositivePol(pol) ? oldPol : CyArchBasic.InvertPolarity(oldPol);
					cell.LogicalPort.SetInClock(newClk, oldPol);
				}
			}
			clk = cell.GetOutClock(out oldPol);
			if (clk != null)
			{
				CyEqn clkEqn = CreateEqn(clk);
				CyEqn clk_new = AbsorbInput(clk, CyMapInputType.SignalInvOk, out pol);
				if (clk_new != null)
				{
					DestroyEqn(clkEqn);
					CyPolarity newPol = default(CyPolarity);
					CySignal newClk = clk_new.IsWire(ref newPol);
					oldPol = CyArchBasic.IsPositivePol(pol) ? oldPol : CyArchBasic.InvertPolarity(oldPol);
					cell.LogicalPort.SetOutClock(newClk, oldPol);
				}
			}
		}

		/// <summary>
		/// A reset is replaced only when the absorbed result is the constant zero or a single wire.
		/// Any other equation leaves the reset and its temporary equation in place. For IO cells,
		/// the input and output resets combine polarities the same way as the IO clocks.
		/// Macrocells, clock-enable cells and sync cells are not handled here.
		/// </summary>
		protected void AbsorbAtResetTerminals()
		{
			foreach (CyComp comp in m_mapped.CompMgr)
			{
				if (comp == m_clkCell)
				{
					continue;
				}
				switch (comp.CompDef.Name)
				{
					case "iocell":
						{
							CyPkIOCell cell = comp as CyPkIOCell;

							CyPolarity pol;
							CyPolarity oldPol;
							CyPolarity newPol = default(CyPolarity);
							CySignal reset = cell.GetInReset(out oldPol);
							if (reset != null)
							{
								CyEqn resetEqn = CreateEqn(reset);
								CyEqn reset_new = AbsorbInput(reset, CyMapInputType.SignalInvOk, out pol);
								if (reset_new != null)
								{

									// In both accepted cases, the signal written to the port is
									// whatever IsWire returns for the absorbed equation.
									if (reset_new.IsZero || reset_new.IsWire(ref newPol) != null)
									{
										DestroyEqn(resetEqn);
										CySignal newReset = reset_new.IsWire(ref newPol);
										oldPol = CyArchBasic.IsPositivePol(pol) ? oldPol : CyArchBasic.InvertPolarity(oldPol);
										cell.LogicalPort.SetInReset(newReset, oldPol);
									}
								}
							}
							reset = cell.GetOutReset(out oldPol);
							if (reset != null)
							{
								CyEqn resetEqn = CreateEqn(reset );
								CyEqn reset_new = AbsorbInput(reset, CyMapInputType.SignalInvOk, out pol);
								if (reset_new != null)
								{
									if (reset_new.IsZero || reset_new.IsWire(ref newPol) != null)
									{
										DestroyEqn(resetEqn);
										CySignal newReset = reset_new.IsWire(ref newPol);
										oldPol = CyArchBasic.IsPositivePol(pol) ? oldPol : CyArchBasic.InvertPolarity(oldPol);
										cell.LogicalPort.SetOutReset(newReset, oldPol);
									}
								}
							}
						}
						break;
					case "datapathcell":
					case "count7cell":
					case "statuscell":
					case "controlcell":
					case "statusicell":
						AbsorbReset(comp as ICyPkResetableCell);
						break;
				}
			}
		}

		/// <summary>
		/// Uses the same zero-or-wire rule as the IO resets. Here, though, AbsorbInput's polarity
		/// replaces the cell's reset polarity instead of being combined with the old one.
		/// </summary>
		private void AbsorbReset(ICyPkResetableCell cell)
		{
			CyPolarity pol;
			CyPolarity oldPol;
			CyPolarity newPol = default(CyPolarity);

			CySignal reset = cell.GetReset(out oldPol);
			if (reset != null)
			{
				CyEqn resetEqn = CreateEqn(reset);
				CyEqn reset_new = AbsorbInput(reset, CyMapInputType.SignalInvOk, out pol);
				if (reset_new != null)
				{

					if (reset_new.IsZero || reset_new.IsWire(ref newPol) != null)
					{
						DestroyEqn(resetEqn);
						CySignal newReset = reset_new.IsWire(ref newPol);
						cell.SetReset(newReset, pol);
					}
				}
			}
		}

		/// <summary>
		/// A clock enable is replaced only when the absorbed result is the constant one, meaning
		/// always enabled, or a single wire. Unlike the reset pass, sync cells are included here.
		/// </summary>
		protected void AbsorbAtClockEnableTerminals()
		{
			foreach (CyComp comp in m_mapped.CompMgr)
			{
				if (comp == m_clkCell)
				{
					continue;
				}
				switch (comp.CompDef.Name)
				{
					case "iocell":
						{
							CyPkIOCell cell = comp as CyPkIOCell;

							CyPolarity pol;
							CyPolarity oldPol;
							CyPolarity newPol = default(CyPolarity);
							CySignal clkEnable = cell.InClkEnable;
							if (clkEnable != null)
							{
								CyEqn clkEqn = CreateEqn(clkEnable);
								CyEqn clk_new = AbsorbInput(clkEnable, CyMapInputType.SignalInvOk, out pol);
								if (clk_new != null)
								{

									if (clk_new.IsOne || clk_new.IsWire(ref newPol) != null)
									{
										DestroyEqn(clkEqn);
										CySignal newClkEnable = clk_new.IsWire(ref newPol);
										// The polarity comes from the port itself, overwriting
										// oldPol, before the inversion rule used for the IO clocks
										// is applied.
										oldPol = cell.LogicalPort.InClkEnablePolarity;
										oldPol = CyArchBasic.IsPositivePol(pol) ? oldPol : CyArchBasic.InvertPolarity(oldPol);
										cell.LogicalPort.InClkEnable = newClkEnable;
										cell.LogicalPort.InClkEnablePolarity = oldPol;
									}
								}
							}
							clkEnable = cell.OutClkEnable;
							if (clkEnable != null)
							{
								CyEqn clkEqn = CreateEqn(clkEnable);
								CyEqn clk_new = AbsorbInput(clkEnable, CyMapInputType.SignalInvOk, out pol);
								if (clk_new != null)
								{
									if (clk_new.IsOne || clk_new.IsWire(ref newPol) != null)
									{
										DestroyEqn(clkEqn);
										CySignal newClkEnable = clk_new.IsWire(ref newPol);
										oldPol = cell.LogicalPort.OutClkEnablePolarity;
										oldPol = CyArchBasic.IsPositivePol(pol) ? oldPol : CyArchBasic.InvertPolarity(oldPol);
										cell.LogicalPort.OutClkEnable = newClkEnable;
										cell.LogicalPort.OutClkEnablePolarity = oldPol;
									}
								}
							}
						}
						break;
					case "datapathcell":
					case "count7cell":
					case "statuscell":
					case "controlcell":
					case "statusicell":
					case "synccell":
						AbsorbClock(comp as ICyPkUdbContent);
						break;
				}
			}
		}

		/// <summary>
		/// Handles the clock-enable input of the UDB cells, using the same one-or-wire rule as the
		/// IO cells. AbsorbInput's polarity replaces the stored clock-enable polarity instead of
		/// being combined with it.
		/// </summary>
		private void AbsorbClock(ICyPkUdbContent content)
		{
			CyPolarity pol;
			CyPolarity newPol = default(CyPolarity);

			if (content.ClkEnable != null)
			{

				CyEqn clkEqn = CreateEqn(content.ClkEnable);
				CyEqn clkEnableNew = AbsorbInput(content.ClkEnable, CyMapInputType.SignalInvOk, out pol);
				if (clkEnableNew != null)
				{
					if (clkEnableNew.IsOne ||
						clkEnableNew.IsWire(ref newPol) != null)
					{
						DestroyEqn(clkEqn);
						content.ClkEnable = clkEnableNew.IsWire(ref newPol);
						content.ClkEnablePolarity = pol;
					}
				}
			}
		}
		#endregion
	}
}
