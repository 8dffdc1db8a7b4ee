using System;
using System.Collections.Generic;
using System.Diagnostics;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

using NorleNo.Device.FitLib.Tools;
using System.IO;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
#region CyPkMapInternal
	/// <summary>
	/// Mapper internal routines.
	/// </summary>
	internal abstract partial class CyPkMapInternal
	{
		#region Properties
		#region Protected

        // PSoC3 & PSoC5

		/// <summary>
		/// Decimator cell definition
		/// </summary>
		protected CyPkCompDefDecimatorCell CompDefDecimatorCell
		{
			get { return m_mapped.CompDefDecimatorCell; }
		}
		/// <summary>
		/// I2C cell definition
		/// </summary>
		protected CyPkCompDefI2cCell CompDefI2cCell
		{
			get { return m_mapped.CompDefI2cCell; }
		}
		/// <summary>
		/// Timer cell definition
		/// </summary>
		protected CyPkCompDefTimerCell CompDefTimerCell
		{
			get { return m_mapped.CompDefTimerCell; }
		}
		/// <summary>
		/// USB cell definition
		/// </summary>
		protected CyPkCompDefUsbCell CompDefUsbCell
		{
			get { return m_mapped.CompDefUsbCell; }
		}
		/// <summary>
		/// LCD_CTRL cell definition
		/// </summary>
		protected CyPkCompDefLcdCtrlCell CompDefLcdCtrlCell
		{
			get { return m_mapped.CompDefLcdCtrlCell; }
		}

        // Shared PSoC3 & PSoC5 LP

        /// <summary>
        /// Logical Port cell definition
        /// </summary>
        protected CyPkCompDefLogicalPort CompDefLogicalPortCell
        {
            get { return m_mapped.CompDefLogicalPortCell; }
        }
        /// <summary>
        /// SAR cell definition
        /// </summary>
        protected CyPkCompDefSarCell CompDefSarCell
        {
            get { return m_mapped.CompDefSarCell; }
        }
		/// <summary>
		/// analog noconnect cell definition
		/// </summary>
		protected CyPkCompDefAnalogNoconnectCell CompDefAnalogNoconnectCell
		{
			get { return m_mapped.CompDefAnalogNoconnectCell; }
		}
		/// <summary>
		/// analog location cell definition
		/// </summary>
		protected CyPkCompDefAnalogLocationCell CompDefAnalogLocationCell
		{
			get { return m_mapped.CompDefAnalogLocationCell; }
		}

        // M0S8 Devices
        /// <summary>
        /// SRSS cell definition
        /// </summary>
        protected CyM0S8CompDefSrssCell M0S8CompDefSrssCell
        {
            get { return m_mapped.M0S8CompDefSrssCell; }
        }
        /// <summary>
        /// TSS cell definition
        /// </summary>
        protected CyM0S8CompDefTssCell M0S8CompDefTssCell
        {
            get { return m_mapped.M0S8CompDefTssCell; }
        }

        // PSoC4 Devices
        /// <summary>
        /// SAR cell definition
        /// </summary>
        protected CyP4CompDefSarCell CompDefP4SarCell
        {
            get { return m_mapped.CompDefP4SarCell; }
        }
        /// <summary>
        /// PRB cell definition
        /// </summary>
        protected CyP4CompDefPRefCell CompDefP4PrbCell
        {
            get { return m_mapped.CompDefP4PrbCell; }
        }
        /// <summary>
        /// SAR mux cell definition
        /// </summary>
        protected CyP4CompDefSarMuxCell CompDefP4SarMuxCell
        {
            get { return m_mapped.CompDefP4SarMuxCell; }
        }
        /// <summary>
        /// SmartIO cell definition
        /// </summary>
        protected CyP4CompDefSmartIoCell CompDefP4SmartIoCell
        {
            get { return m_mapped.CompDefP4SmartIoCell; }
        }
        /// <summary>
        /// SCBLOCK cell definition
        /// </summary>
        protected CyP4CompDefScbCell CompDefP4ScbCell
        {
            get { return m_mapped.CompDefP4ScbCell; }
        }
        /// <summary>
        /// LCD cell definition
        /// </summary>
        protected CyP4CompDefLcdCell CompDefP4LcdCell
        {
            get { return m_mapped.CompDefP4LcdCell; }
        }

		/// <summary>
		/// Params for the chip that we are mapping to
		/// </summary>
		protected CyPkChipParams ChipParams
		{
			get { return m_mapped.Chip.Params; }
		}
		#endregion
		#endregion

		#region Util routines
		#region Protected
		protected void SetCompFlag(CyComp comp, byte flag)
		{
			if (m_mappedComps.ContainsKey(comp))
			{
				flag |= m_mappedComps[comp];
			}
			m_mappedComps[comp] = flag;	
		}

		protected bool GetCompFlag(CyComp comp, byte flag)
		{
			if (m_mappedComps.ContainsKey(comp))
			{
				if ((flag & m_mappedComps[comp]) == 0)
				{
					return false;
				}
				return true;
			}
			return false;
		}
		
		protected int GetOptLevel(CyComp comp)
		{
			return GetIntPropVal(comp, m_nmOptLevel, (int)m_options.DefOptLevel);
		}

		protected int GetOptLevel(CySignal sig)
		{
			return GetIntPropVal(sig, m_nmOptLevel, (int)m_options.DefOptLevel);
		}

		protected void MarkMapped(CyComp comp)
		{
			SetCompFlag(comp, CD_MAPPED);
		}

		protected bool IsMapped(CyComp comp)
		{
			return GetCompFlag(comp, CD_MAPPED);
		}

		protected void MarkPushed(CyComp comp)
		{
			SetCompFlag(comp, CD_PUSHED);
		}

		protected bool IsPushed(CyComp comp)
		{
			return GetCompFlag(comp, CD_PUSHED);
		}

		/// <summary>
		/// Throw away as many buffers as possible. In most cases the I/O to
		/// fabric edge can be handled by the hardware routing.
		/// </summary>
		protected void PruneBuffers()
		{
			// Strips buffers and single-literal positive equations by merging the two nets they
			// join into one. When both ends are external pins, the buffer stays, since neither net
			// can be dropped.
			CyCompMgr mgr = m_rtl.CompMgr;
			CyPortDef remPort = null;
			foreach (CyComp comp in mgr)
			{
				CySignal w = null;
				CySignal b = null;
				if ("cy_buf" == comp.CompDef.Name)
				{
					remPort = CompDefBuf.y;
					b = comp.GetSignal(CompDefBuf.y);
					w = comp.GetSignal(CompDefBuf.x);
				}
				else if (comp.CompDef == CompDefEqn)
				{
					CyCompEqn ce = comp as CyCompEqn;
					CyEqn eqn = ce.Eqn;
					remPort = CompDefEqn.y;
					CyPolarity pol = default(CyPolarity);
					if (eqn != null)
					{
						w = eqn.IsWire(out pol);
						if (w != null && pol.IsPositivePol())
						{
							b = comp.GetSignal(CompDefEqn.y);
						}
						if ((w != null && w.IsAnalog) || (b != null && b.IsAnalog))
						{
							CyApp app = CyApp.GetCurrentApp();
							// An equation that acts as a wire between analog nets is reported and
							// left as it is. The comp is not marked mapped and neither net is
							// merged.
							mpr.InvalidAnalogEquation(CyFitter.DsFitMsgMgr, app.ExecutableName, w.Name, b.Name);
							continue;
						}
					}
				}
				if (b != null)
				{
					// An opt level of zero on the buffer output disables the merge for this comp.
					// b is cleared here so the test below fails.
					int opt = GetOptLevel(b);
					if (opt == 0)
					{
						// This is a zero opt level BUF.  Force it away.
						// Don't want to do this in the combnormal step as
						// in timing analysis we need to see the yellow edges
						// as weights in our graph.
						b = null;
					}
				}
				if (w != null && b != null && w != b)
				{
					if (!w.IsExternalPin || !b.IsExternalPin)
					{
						// The kept net is chosen in this order: an external pin first, then the
						// shorter hierarchical path, then w when the depths tie.
						CySignal keep, dump;
						if (w.IsExternalPin)
						{
							keep = w; dump = b;
						}
						else if (b.IsExternalPin)
						{
							keep = b; dump = w;
						}
						else if (w.Name.GetPathDepth() <= b.Name.GetPathDepth())
						{
							keep = w; dump = b;
						}
						else
						{
							keep = b; dump = w;
						}

						CyDebug.Assert(comp != null, "Expected buffer component");

						// Throw away given BUF
						MarkMapped(comp);
						// The output port is detached before any rewiring. Otherwise ReplaceSignal
						// would also move the buffer's own output onto keep, leaving a self-loop.
						comp.SetSignal(null, remPort);  
						// When the output net b is kept, the driver of w is moved onto b. Any old
						// driver of b is cut loose first so that keep ends up with exactly one
						// source.
						if (keep == b && w.Source != null)
						{
							if (keep.Source != null)
							{
								keep.Source.Signal = null;
							}
							w.Source.Signal = keep;
						}
						else
						{
							// When we drop a const-one, for the substitute for getting
							// full lat (but not --lat), TAN then runs into cases where an IRQ
							// appears to drive a LIR.  I'm not sure exactly how we're stumbling
							// there, but probably the reverse const-one propagator gets screwed.
							// For now make the const-0 substitute symmetric to keep it all simple.
							if (dump.IsZero)
							{
								// A constant on the dumped net carries over to the kept net, so
								// the constant value is not lost by the merge.
								keep.MakeConstant(false);
							}
							else if (dump.IsOne)
							{
								keep.MakeConstant(true);
							}
						}

						// Rewire target nets to the BUF source
						m_rtl.ReplaceSignal(dump, keep);

						// Merge in any properties from the dumped net
						keep.MergePropSet(dump, false);

						// Report
						if (m_options.VerboseLevel > 1)
						{
							m_rpt.WriteLine("    Removed wire end {0} kept {1}", dump.Name, keep.Name);
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds every equation that reads sig from its product terms, then lets the equation
		/// manager fold it again. This assumes sig was already made constant by the caller. When an
		/// equation collapses to a constant, its output is made constant too and the method
		/// recurses. The depth of that recursion grows with the length of the chain of equations
		/// that fold this way.
		/// </summary>
		protected void EliminateConstantFromRtl(CySignal sig)
		{
			CyEqnMgr eqnMgr = m_rtl.EqnMgr;
			CyPtermMgr ptMgr = eqnMgr.PtermMgr;
			int nt = sig.NumTargets;
			// Targets are walked from the last index down. Destroying an equation further down may
			// detach its ports from sig, and counting downward keeps the lower indices valid while
			// that happens.
			while (nt-- != 0)
			{
				CyPort target = sig.GetTarget(nt);
				CyComp comp = target.Comp;
				if (comp.CompDef == CompDefEqn)
				{
					CyCompEqn equation = comp as CyCompEqn;
					CyEqn ej = equation.Eqn;
					CyEqn ek = eqnMgr.Create();

					// iterate over all PTerms in the Equation
					int np = ej.PtermCount;
					while (np-- != 0)
					{
						CyPterm pterm = ej.GetPterm(np);
						IList<CySignal> list = pterm.Signals;
						CyVector<bool> vector = pterm.OnBits;
						CyPterm term = ptMgr.Create();

						// iterator over all equations in the Pterm
						int nl = pterm.LiteralCount;
						while (nl-- != 0)
						{
							CyPolarity pol = vector[nl] ? CyPolarity.Positive : CyPolarity.Negative;
							CySignal si = list[nl];

							// add the Equation to the Pterm
							term.Insert(si, pol);
						}
						// Freeze is what finishes the term. Terms are inserted only after every
						// literal has been added.
						ek.Insert(term.Freeze());
					}
					if (ek.IsConstant)
					{
						CySignal e2 = comp.GetSignal(CompDefEqn.y);
						CyComp.Destroy(equation);
						// IsConstant has already ruled out anything but zero or one, so any value
						// that is not zero is taken as one.
						bool val = (ek.IsZero) ? false : true;

						// the new signal is a constant. take the signal that results from the equation to be a constant as well.
						e2.MakeConstant(val);

						// and then remove it from all components in the design
						EliminateConstantFromRtl(e2);
					}
					else
					{
						equation.Eqn = ek;
					}
				}
			}
		}

		/// <summary>
		/// Each signal that is already constant is pushed through its reader equations. The signals
		/// made constant along the way are handled by the recursion inside
		/// EliminateConstantFromRtl.
		/// </summary>
		protected void PruneConstants()
		{
			CySigMgr sigMgr = m_rtl.SigMgr;
			foreach (CySignal s in sigMgr)
			{
				if (s.IsConstant)
				{
					EliminateConstantFromRtl(s);
				}
			}
		}

	    /// <summary>
		/// Eliminate the CLOCK_EN component from the netlist.
		/// </summary>
		protected void CollapseRemainingDFFEnables()
		{
			// The field is cleared before the call because DestroyComp refuses to destroy the comp
			// held in m_enableKeeper.
			CyComp keeper = m_enableKeeper;
			m_enableKeeper = null;
			DestroyComp(keeper);
		}

		protected static void CreateGlobalControls()
		{
		}

        /// <summary>
		/// If a carry chain is greater than max allowed, split into multiple carry
		/// chains.
		/// </summary>
		protected static void SplitCarryChains()
		{
			// Do nothing for PSoC 3, because we know our carry chains will always be LE
			// max allowed.
		}

		/// <summary>
		/// Gathers the comps of the verified types into lists keyed by their definition, for the
		/// platform checks. Any comp that implements its own DRC is checked while the lists are
		/// being built. The pin placement report runs last.
		/// </summary>
		protected void PerformDRCChecks()
		{
			CyCompMgr mgr = m_mapped.CompMgr;
			var compLists = new CyDictionary<CyCompDef, CyVector<CyComp>>();
			foreach (CyComp comp in mgr)
			{
				if (IsCompTypeVerified(comp.CompDef))
				{
					if (!compLists.ContainsKey(comp.CompDef))
					{
						compLists[comp.CompDef] = new CyVector<CyComp>();
					}
					compLists[comp.CompDef].Add(comp);
				}

				if (comp is ICyPkDRC)
				{
					(comp as ICyPkDRC).RunDRC(CyFitter.DsFitMsgMgr, m_appName);
				}
			}

			RunPlatformVerification(compLists);			

			// check pin config info
			CheckInfo_PinPlacement();
		}

		protected virtual void CheckInfo_PinPlacement()
		{
			List<string> autoPlaced = new List<string>();
			List<CyPkIOCell> fixedPlaced = new List<CyPkIOCell>();
			HashSet<CyPkFFBLocation.FFBType> prismFFBs = new HashSet<CyPkFFBLocation.FFBType>();
			foreach (CyComp comp in m_mapped.CompMgr)
			{
				CyPkIOCell pkIO = comp as CyPkIOCell;
				CyPkFFBCell pkFFB = comp as CyPkFFBCell;
				if (pkIO != null)
				{
					if (pkIO.IsFixed)
					{
						fixedPlaced.Add(pkIO);
					}
					else
					{
						autoPlaced.Add(pkIO.Name);
					}
				}
				else if (pkFFB != null)
				{
					prismFFBs.Add(pkFFB.FFBType);
				}
			}

			// Auto-placed pin names are sorted in alphanumeric order so the notice lists them in a
			// stable order, for example "P1, P2, P10".
			if (autoPlaced.Count > 0)
			{
				autoPlaced.Sort(CyBasic.CompareAlphaNumericStrings);
				string pinsList = String.Join(", ", autoPlaced.ToArray());
				CyApp app = CyApp.GetCurrentApp();
				pft.AutoPlacingPins(m_noticeSet, CyPkDB.GetProjectId(DB), this, new CyDocLoc[0], app.ExecutableName, autoPlaced.Count, pinsList);
			}
			WarnSpecialFunctionBlockages(fixedPlaced, prismFFBs);
		}
		
		protected virtual bool IsCompTypeVerified(CyCompDef def)
		{
			// Verification based on list of all modes supported for these component types.
			// Need to abstract this into a list optionally provided by root, freq and PD.
			string lcname = def.Name;
			return (lcname == "statuscell") || (lcname == "statusicell") || (lcname == "controlcell") ||
				(lcname == "datapathcell") || (lcname == "count7cell");
		}
		
		protected virtual void RunPlatformVerification(CyDictionary<CyCompDef, CyVector<CyComp>> compLists)
		{
			VerifyUDBCapabilities(compLists);
			VerifyAttributeApplied();
		}

		/// <summary>
		/// Optimizations logic and portions of timing closure
		/// </summary>
		protected void Optimize()
		{
			// Phase one: Perform the label order alignment and other
			// optimizations to macrocells, etc.
			OptimizeMacroCells();
			PushInversionsBack();

			CoutStatus("Removing duplicate macrocells...");
			RemoveDuplicateMacrocells();

			CoutStatus("Splitting large carry chains...");
			SplitCarryChains();
			FinishedStage("optimize, push inversion, remove dup MC, split CC");
		}

		private void RemovedComponentMsg(CyComp comp)
		{
			// The && binds tighter than ||. A macrocell is reported only when the verbose level is
			// above 2, while any other cell is reported above 1. m_componentRemoved is set only
			// when the message is written.
			if (comp.CompDef != CompDefMacroCell && m_options.VerboseLevel > 1 || m_options.VerboseLevel > 2)
			{
				if (comp.CompDef == CompDefInterruptCell)
				{
					CyPkInterruptCell irq = comp as CyPkInterruptCell;
					if (irq.Interrupt == null || irq.Interrupt.IsZero)
					{
						mpr.NeverUsedInterruptWarning(CyFitter.DsFitMsgMgr, m_appName, comp.Name);
					}
				}
				m_rpt.WriteLine("    Removed unused cell/equation '{0}:{1}'", comp.Name, comp.CompDef.Name);
				m_componentRemoved = true;
			}
		}

		/// <summary>
		/// Convergence based removal of components.
		/// </summary>
		/// <param name="comp">Component to destroy</param>
		protected void DestroyComp(CyComp comp)
		{
			// A null comp and the default clock cell are ignored without error. This lets callers
			// hand in any comp without checking it first.
			if (comp == null || comp == m_clkCell)
			{
				return;
			}

			if (comp.CompDef == CompDefMacroCell)
			{
				CyPkMacroCell macro = comp as CyPkMacroCell;
				if (m_enabledFFs.Count == 0)
				{
					m_enabledFFs.Remove(comp);
				}

				// Remove TRUE or FALSE cell if this is one
                if (m_trueSig != null && m_trueSig == macro.Output)
				{
					m_trueSig = null;
				}
				if (m_falseSig != null && m_falseSig == macro.Output)
				{
					m_falseSig = null;
				}
			}

			// Just in case, we shouldn't be destroying the enable keeper
			if (comp == m_enableKeeper)
			{
				// This is now a verify as we shouldn't have the capability of 
				// destorying our own enable keeper, if we have code that tries
				// this then there's a bug.
				MAPIERR("attempt to destroy protected component");
			}
			CyComp.Destroy(comp);
		}

		/// <summary>
		/// Remove cells that lack outputs due to optimization. Repeat
		/// until convergence.
		/// </summary>
		protected void RemoveUnusedCells(bool excludeIO)
		{
			bool started = false;
			bool converged = false;
			// The loop repeats the scan until a full pass finds nothing to delete. Removing one
			// cell can leave the cells that drove it without any reader.
			while (!converged)
			{
                var delList = new List<CyComp>();
				foreach (CyComp comp in m_mapped.CompMgr)
				{
					// Don't remove an I/O just because it lacks a fabric out
                    //    Check for tNum Not earlier, as clients sometimes filter
                    //    based on string name.
					if (excludeIO && comp.CompDef.Name == "iocell")
					{
						continue;
					}

					// We want to leave intact the fixed function always block
					// intact, not merely not remove it.  This is because of
					// HiZA extenders that support radio and USB.
					if (comp == m_enableKeeper)
					{
						continue;	// (Never destroy enable keeper in this routine).
					}
					if (comp == m_clkCell)
					{
						continue;	// Don't want to remove default clock, in case it's CLOCK_0.
					}

					// Check for macrocells that lack outputs and are
					// not part of a carry chain
                    if (comp.CompDef == CompDefMacroCell)
					{
						CyPkMacroCell macro = comp as CyPkMacroCell;

						// Do not delete carry chain cells.  It might be the case
						// that outputs are no longer being used, but they are
						// still present now and emitted by a later pass, so
						// leave none out.
						if (macro.CChain != null)
						{
							continue;
						}
						// A carry MACROCELL can also be removed if it has no output ...
						if (comp.IsUnused && GetOptLevel(macro.Output) > 0)
						{
							delList.Add(comp);
						}
	                       
					}

					if (comp.CompDef == CompDefStatusCell ||  comp.CompDef == CompDefStatusICell || 
						comp.CompDef == CompDefControlCell || comp.CompDef == CompDefInterruptCell)
					{
						if (comp.IsUnused && GetOptLevel(comp) > 0)
						{
							delList.Add(comp);
							m_mapped.Chip.OptimizedOutComponents.Add(comp.Name);
						}
					}
				}


				if (delList.Count > 0)
				{
					if (!started)
					{
						m_rpt.WriteLine();
						m_rpt.WriteLine("Removing unused cells resulting from optimization");
						started = true;
					}
					foreach (CyComp comp in delList)
					{
						RemovedComponentMsg(comp);
						
						if (comp.CompDef == CompDefCCCell)
						{
							CyPkCCCell cc = comp as CyPkCCCell;
							// For now, delete all the cells in a carry chain.  Later we
							// can consider partial dependence on extant top carry
							// lines in a carry chain.
							for (int i = cc.Size - 1; i >= 0; i--)
							{
								CyPkMacroCell ccComp = cc.GetAt(i);
								DestroyComp(ccComp);
							}
						}
						// Find the output signal to the component that will
						// be destroyed.  Then check if that signal will have
						// a driver.  If not, set it to const 1 or 0.
						CyVector<CySignal> outputs = new CyVector<CySignal>();
						foreach (CyPort port in comp.Ports)
						{
							// Only output nets that still have readers and are driven by this comp
							// are recorded. After the destroy, any of them left without a source
							// is reported and tied to constant zero.
							if (port.Direction != CyDirection.CY_INPUT &&
								port.Signal != null && port.Signal.Targets.Count > 0 &&
								port.Signal.Source != null &&  port.Signal.Source.Comp == comp)
							{
								outputs.Add(port.Signal);
							}
						}
						DestroyComp(comp);
						foreach (CySignal outSig in outputs)
						{
							if (outSig.Source == null)
							{
								CyApp app = CyApp.GetCurrentApp();
								mpr.RemovedNetDriver(CyFitter.DsFitMsgMgr, app.ExecutableName, outSig.Name);
								outSig.MakeConstant(false);
							}
						}
					}
				}
				else
				{
					converged = true;
				}
			}
			if (started)
			{
				m_rpt.WriteLine("Done removing unused cells.");
			}
		}

		/// <summary>
		/// Remove connectors that just join nets.  Also contract chains of
		/// connectors.
		/// </summary>
		protected void CleanAnalogConnectors()
		{
			var comps = m_mapped.CompMgr;
			var delList = new CyVector<CyComp>();
			foreach (CyComp comp in comps)
			{
				CyCompDef cd = comp.CompDef;
				if (cd == CompDefConnectorCell)
				{
					delList.Add(comp);
				}
			}
			// Only connectors that are not net joins are contracted. For each index pair, every
			// reader of sig2 is moved onto sig1. sig1 is the name with fewer ':' characters and,
			// on a tie, the one that sorts first.
			for (int i = delList.MaxIndex; i >= 0; i--)
			{
				CyPkConnectorCell com = delList[i] as CyPkConnectorCell;
				if (com != null && !com.IsNetJoin)
				{
					int t = 0;
					CySignal sig1 = com.GetSignal1(t);
					CySignal sig2 = com.GetSignal2(t);
					for (; sig1 != null && sig2 != null; t++)
					{
						// When a connector joins a net to itself, an analog loop is reported and
						// the whole pass stops. Connectors not yet reached are left in place.
						if (sig1 == sig2)
						{
							mpr.AnalogLoopDetected(CyFitter.DsFitMsgMgr, m_appName, sig1.Name.Value);
							return;
						}
						// Make sig1 the shortest name, last one if tied on number of ":"'s
						int c1 = CountCharOccurrenceInString(sig1.Name.Value, ':');
						int c2 = CountCharOccurrenceInString(sig2.Name.Value, ':');
						if (c2 < c1 ||
							(c1 == c2 && string.Compare(sig1.Name.Value, sig2.Name.Value) > 0)
						   )
						{
							CySignal sx = sig1;
							sig1 = sig2;
							sig2 = sx;
						}
						sig1.MergePropSet(sig2, false);
						// The targets are copied first because reassigning p.Signal changes
						// sig2.Targets while it is being walked.
						var tgts = new CyVector<CyPort>(sig2.Targets);
						foreach (CyPort p in tgts.NonNull)
						{
							if (p.Comp != com)
							{
								p.Signal = sig1;
							}
						}
						sig1 = com.GetSignal1(t + 1);
						sig2 = com.GetSignal2(t + 1);
					}
					CyComp.Destroy(com);
				}
			}
		}

		private static int CountCharOccurrenceInString(string str, char c)
		{
			int cnt = 0;
			for (int i = 0; i < str.Length; i++)
			{
				if (str[i] == c)
				{
					cnt++;
				}
			}
			return cnt;
		}

		internal static void CreateConstMc(CySignal sig, CyPkDesignMapped mapped)
		{
			CyName name = GetNewMappedCompName(sig.Name, "_CONST", mapped);
			CyPkMacroCell mc = new CyPkMacroCell(mapped, name);
			CyEqn eq = sig.ConstantValue ? mapped.EqnMgr.One : mapped.EqnMgr.Zero;
			mc.SetMainEqn(eq);
			mc.Output = sig;
			mc.MergePropSet(sig, true);
		}

		protected CySignal GetConstSignal(bool value)
		{
			if (value)
			{
				return GetConstSignal(m_mapped.SigMgr.One);
			}
			else
			{
				return GetConstSignal(m_mapped.SigMgr.Zero);
			}
		}

		/// <summary>
		/// The cache holds one constant macrocell per value. The first signal asked for becomes the
		/// shared constant net, and later calls return it no matter which signal they pass in.
		/// </summary>
		protected CySignal GetConstSignal(CySignal sig)
		{
			if (sig.ConstantValue)
			{
				if (m_trueSig == null)
				{
					m_trueSig = sig;
					CreateConstMc(sig, m_mapped);
				}
				return m_trueSig;
			}
			if (m_falseSig == null)
			{
				m_falseSig = sig;
				CreateConstMc(sig, m_mapped);
			}
			return m_falseSig;
		}

		protected void CoutStatus(string str)
		{
			if (! m_options.Quiet)
			{
				CyPrintStyle.CoutStatus(str);
			}
		}

		/// <summary>
		/// Handle debugging output and cleanup operations.
		/// </summary>
		/// <param name="stage">String that describes completed stage.</param>
		protected void FinishedStage(string stage)
		{
			// Clean up old equations
			m_mapped.EqnMgr.CleanUpIfNeeded();

			// Debug file options.
			if (m_options.IsCustomArgSet((CyOptions.CustomOption)CyP3FitOptions.MP_TRACE_MAPPING))
			{
				// A negative tag means no dump has been written yet. The tag is reset to zero so
				// that the first file is numbered 1.
				if (m_debugFileTag < 0)
				{
					m_debugFileTag = 0;
				}
				PrintDebugFiles(stage);
			}
		}

		protected void PrintDebugFiles(string stage)
		{
			m_debugFileTag++;
			for (int i = 0; i < 2; i++)
			{
				DralaLix design;
				string tag;
				if (i == 0)
				{
					design = m_rtl;
					tag = "rtl";
				}
				else
				{
					design = m_mapped;
					tag = "map";
				}

				// Each stage writes two files, one for the RTL netlist and one for the mapped
				// netlist, both tagged with the same counter, for example "rtl-3" and "map-3".
				if (m_debugFileTag > 0)
				{
					tag = string.Format("{0}-{1}", tag, m_debugFileTag);
				}
				string name = m_options.DebugFileName(tag);
				string msg = string.Format("Writing {0} ...", name);
				CoutStatus(msg);
				CyPrintStyle ps = new CyPrintStyle();
				CyTextWriterHelper tw = new CyTextWriterHelper(new StreamWriter(name));
				tw.WriteLine("[[{0}]]", stage);
				design.SigMgr.Print(tw, ps);
				design.CompMgr.Print(tw, ps);
				tw.Close();
				ps.Level = CyPrintStyleLevel.TERSE;
			}
		}

		/// <summary>
		/// Find an unused name for use by the wiring process
		/// </summary>
		/// <param name="sig">Base name for signal</param>
		/// <param name="suffix">Ending text for signal</param>
		/// <returns>New name</returns>
		protected CyName CreateUniqueName(CySignal sig = null, string suffix = null)
		{
			string lname = "";
			if (sig != null)
			{
                lname = sig.Name.Value;
			}
			if (suffix == null)
			{
				suffix = "";
			}
			// A fallback name is used only when both the base name and the suffix are empty. The
			// name manager then makes the result unique.
			if (lname.Length == 0 && suffix.Length == 0)
			{
				lname = "TEMPNAME";
			}
			CyName name = DB.NameMgr.GetUniqueName(lname, suffix);
			return name;
		}
		#endregion
		#endregion
	}
    #endregion
}
