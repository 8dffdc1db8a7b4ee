using System;
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch; //"LanmeFen"
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Tools;  //"sellania"

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
	internal abstract partial class CyPkMapInternal
	{
		/// <summary>
		/// Folds register mctarget into mc: mc becomes a D-type register that drives mctarget's old
		/// output signal, and mctarget is destroyed.
		/// </summary>
		private void DoAbsorbMacroCell(CyPkMacroCell mc, CyPkMacroCell mctarget)
		{
			//save output signal for later use
			CySignal gateSignal = mctarget.Output;

			//set output of mctarget to null to avoid circular references when we start hooking things up
			mctarget.Output = null;

			//set mode of mc to DTYPE
			mc.RegMode = CyPkMacroCell.RegisterMode.DTYPE;

			//set output of mc to be gateSignal
			mc.Output = gateSignal;

			//retrieve the polarities and equations from mctarget and transfer them to this cell
			//need a temporary polarity argument for "GetClockEqn"
			CyPolarity tmppol;
			CyEqn tmpeqn = mctarget.GetClockEqn (out tmppol);
			if (tmpeqn != null)
				mc.SetClock (tmpeqn, tmppol);

			tmpeqn = mctarget.GetReset (out tmppol);
			if (tmpeqn != null)
				mc.SetReset (tmpeqn, tmppol);

			tmpeqn = mctarget.GetPreset (out tmppol);
			if (tmpeqn != null)
				mc.SetPreset (tmpeqn, tmppol);

			// The clock enable is copied only when mctarget uses one; otherwise mc keeps its own
			// enable setting.
			if (mctarget.EnableMode != CyEnableType.ALWAYS)
			{
				mc.ClkEnable = mctarget.ClkEnable;
				mc.ClkEnablePolarity = mctarget.ClkEnablePolarity;
				mc.EnableMode = mctarget.EnableMode;
			}

			// break all relationships between mctarget and all equations and descructor
			mctarget.SetReset (null);
			mctarget.SetPreset (null);
			mctarget.SetClock (null);
			mctarget.ClkEnable = null;

			CyComp.Destroy (mctarget);
		}

		/// <summary>
		/// Carry-chain cells are handled first, then macrocells. Each pass gathers its cells into a
		/// list before changing anything, so the component collection is not modified while it is
		/// being read.
		/// </summary>
		protected void AbsorbRegForCarryChains()
		{
			CyPkCompDefCCCell compDef = CompDefCCCell;

			//get reg4cc comps
			List<CyPkCCCell> ccCells = new List<CyPkCCCell>();
			if (m_mapped.CompMgr.GetCompTallyFor(compDef) > 0)
			{
				foreach (CyComp comp in m_mapped.CompMgr)
				{
					if (comp.CompDef == compDef)
					{
						ccCells.Add ((CyPkCCCell)comp);
					}
				}
			}
			foreach (CyPkCCCell mc in ccCells)
			{
				AbsorbRegForCarryChain(mc);
			}

			{
				CyPkCompDefMacroCell compDef1 = CompDefMacroCell;

				//get reg4cc comps
				List<CyPkMacroCell> mcCells = new List<CyPkMacroCell>();
				if (m_mapped.CompMgr.GetCompTallyFor(compDef1) > 0)
				{
					foreach (CyComp comp in m_mapped.CompMgr)
					{
						if (comp.CompDef == compDef1)
						{
							mcCells.Add ((CyPkMacroCell)comp);
						}
					}
				}
				foreach (CyPkMacroCell mc in mcCells)
				{
					AbsorbRegForCCMacroCell(mc);
				}
			}
		}

		protected void AbsorbAllInputs()
		{
			// C# didn't like how we were altering the source collection within the loop.
			// so I had to make a new list and enumerate that list
			List<CyComp> comps = new List<CyComp>(m_mapped.CompMgr);
			foreach (CyComp comp in comps)
			{
				CyCompDef compDef = comp.CompDef;
				if (compDef == CompDefMacroCell)
				{
					// The enable keeper cell is left as is.
					if (comp != m_enableKeeper) // don't absorb enable keeper
						AbsorbMacrocellInputs(comp as CyPkMacroCell);
				}
				else
				{
					AbsorbInputsGeneric(comp);
				}
			}
			// Remove any unused signals & uhb lines that were created during B2 mapping
			RemoveUnusedCells(true);
		}

		/// <summary>
		/// True when sig drives any input port of comp.
		/// </summary>
		static private bool IsComponentInput(CyComp comp, CySignal sig)
		{
			CyVector<CyPort> ports = comp.Ports;
			//C# Modification - changed to while loop
			int i = ports.Count;
			while( i-- != 0 )
			{
				CyPort port = ports[i];
				if (port.Direction == CyDirection.IN && sig == port.Signal)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Follows a signal back through plain, unregistered macrocells and returns an equation
		/// that can stand in for it, or retEq unchanged when no step is possible. retPol is updated
		/// to the net polarity of the path; maxDepth bounds the chain length.
		/// </summary>
		private CyEqn FollowSignal(CySignal signal, CyMapInputType mapType, ref CyPolarity retPol, CyEqn retEq, int maxDepth)
		{
			maxDepth--;
			if (maxDepth < 0)
				return retEq;

			CyPort sigPort = signal.Source;
			if (sigPort == null)
				return retEq;

			if (sigPort.PortDef != CompDefMacroCell.Q)
				return retEq;

			CyPkMacroCell mc = sigPort.Comp as CyPkMacroCell;
			// Registered cells, carry-chain cells and cells with carry product terms cannot be
			// collapsed into their readers.
			if ((mc.RegMode != 0) || mc.IsCCModeOn ||
							(mc.Cpt0 != null) || (mc.Cpt1 != null))
				return retEq;

			int optLevel = GetOptLevel(mc.Output);
			if (optLevel == 0)
				return retEq;

			if (IsComponentInput(mc, signal))
				return retEq;        // Can't optimize; if it did, we'd violate UDM constraints

			// Can't do the optimization if the CCOMode is on
			if (mc.IsCCModeOn)
				return retEq;

			//C#: need temporary variable here as the out parameter to GetMainEqn isn't in an actually deterministic state
			CyEqn meq = mc.GetMainEqn();
			// A macrocell with no main equation drives a constant; a positive reading yields Zero,
			// a negative one yields One.
			if (meq == null)
			{
				DestroyEqn(retEq);
				// The macro is a simple constant 0 or 1.
				retEq = CyArchBasic.IsPositivePol (retPol) ? m_mapped.EqnMgr.Zero : m_mapped.EqnMgr.One;
				retPol = CyPolarity.NORMAL;
				return retEq;
			}

			CyEqnMgr emgr = m_mapped.EqnMgr;
			if (meq.IsConstant)
			{
				DestroyEqn(retEq);
				// A negative reading of a constant is realised by inverting the constant, and the
				// cell's own inverter flips it again, so the result always carries NORMAL
				// polarity.
				retEq = CyArchBasic.IsPositivePol(retPol) ? emgr.Create(meq) : InvertEqn(meq, null);
				retPol = CyPolarity.NORMAL;
				if (mc.InvMode == CyPkMacroCell.InvertMode.ON)
					retEq = InvertEqn(retEq, null);
				return retEq;
			}

			// Stops a cell that feeds itself from being folded into its own input.
			if (meq.Exists(signal))     // We're trying to absorb our own input into ourselves!
				return retEq;

			CyPolarity mePol;
			CySignal meSig = meq.IsWire(out mePol);
			if (meSig != null)
			{
				// Polarity is restored from savePol when the deeper result must be rejected for
				// SignalNoInv.
				CyPolarity savePol = retPol;
				// Each inversion along the wire path toggles retPol, once for the wire's literal
				// and once for the cell's inverter.
				if (CyArchBasic.IsNegativePol(mePol))
					retPol = (CyArchBasic.IsPositivePol(retPol) ? CyPolarity.NEGATIVE : CyPolarity.POSITIVE);
				if (mc.InvMode == CyPkMacroCell.InvertMode.ON)
					retPol = (CyArchBasic.IsPositivePol(retPol) ? CyPolarity.NEGATIVE : CyPolarity.POSITIVE);
				CyEqn retEq1 = emgr.CreateEqn(meSig);
				CyEqn retEq2 = FollowSignal(meSig, mapType, ref retPol, retEq1, maxDepth);
				// The recursion made no further progress, so the result is just a wire to meSig;
				// the checks below decide whether its polarity is allowed for this map type.
				if (retEq2 == retEq1)
				{
					switch (mapType)
					{
						case CyMapInputType.SignalNoInv:
							if (CyArchBasic.IsNegativePol(retPol))
							{
								DestroyEqn(retEq2);
								retPol = savePol;
								return retEq;
							}
							break;
						case CyMapInputType.SinglePTNoInv:
							if (CyArchBasic.IsNegativePol(retPol))
							{
								CyPolarity pol;
								CySignal sig = retEq2.IsWire(out pol);
								DestroyEqn(retEq2);
								if (sig != null)
								{
									// For SinglePTNoInv the inversion is moved into the literal
									// itself, so the caller gets a positive result.
									pol = (CyArchBasic.IsPositivePol(pol) ? CyPolarity.NEGATIVE : CyPolarity.POSITIVE);
									retPol = CyPolarity.POSITIVE;
									return emgr.CreateEqn(sig, pol);
								}	
								else
								{
									retPol = CyPolarity.NORMAL;
									return emgr.CreateEqn(meSig, CyPolarity.ANY);
								}
							}
							break;
					}
				}
				DestroyEqn(retEq);
				return retEq2;
			}

			// Past this point meq is a real equation, which cannot take the cell's output
			// inversion.
			if (mc.InvMode == CyPkMacroCell.InvertMode.ON)      // We're too far gone to do a useful optimization
				return retEq;

			switch (mapType)
			{
				case CyMapInputType.SinglePTInvOk:
					if (meq.CanBeSinglePt(out mePol))
					{
						DestroyEqn(retEq);
						if (CyArchBasic.IsNegativePol(mePol))
						{
							retPol = (CyArchBasic.IsPositivePol(retPol) ? CyPolarity.NEGATIVE : CyPolarity.POSITIVE);
							return meq.TrivialInvert();
						}
						else
							return emgr.Create(meq);
					}
					break;
				case CyMapInputType.SinglePTNoInv:
					// Accepted only when the product term's own polarity matches the polarity
					// requested; a negative one is rewritten by TrivialInvert and reported as
					// positive.
					if (meq.CanBeSinglePt(out mePol) && (mePol == retPol))
					{
						if (CyArchBasic.IsNegativePol(mePol))
						{
							retPol = CyPolarity.POSITIVE;
							return meq.TrivialInvert();
						}
						else
							return emgr.Create(meq);
					}
					break;
				case CyMapInputType.AnyEquation:
					DestroyEqn(retEq);
					retEq = emgr.Create(meq);
					break;
				case CyMapInputType.SignalInvOk:
				case CyMapInputType.SignalNoInv:
					break;
				default:
					MAPIERR("Invalid input mapping type");
					break;
			}
			return retEq;
		}

		protected CyEqn AbsorbInput(CySignal signal, CyMapInputType mapType, out CyPolarity retPol)
		{
			CyDictionary<CySignal, CyMapAbsorbData> ht = m_absorbCache[(int)mapType];
			//Originally a HashTable of HashTable & _absorbeData
			CyMapAbsorbData absorbData;
			// Results are cached per map type and signal, including null results, so each signal
			// is followed at most once per type. A cache hit returns a fresh copy so the caller
			// can destroy it without touching the cached equation.
			if (ht.TryGetValue (signal, out absorbData))
			{
				retPol = absorbData.Polarity;
				CyEqn retEq = absorbData.Eqn;
				if (retEq != null)
					return retEq.EqnMgr.Create (retEq);
				else
					return null;
			}

			retPol = CyPolarity.NORMAL;
			// Depth 23 limits how many combinational macrocells one lookup may pass through; a
			// longer chain stops at the 23rd cell and keeps what was found so far.
			CyEqn retEqV1 = FollowSignal(signal, mapType, ref retPol, null, 23);  // Eqn is pointer to retEq variable.
			// The cache keeps its own copy, separate from the equation handed back to the caller.
			absorbData = new CyMapAbsorbData((retEqV1 != null ? retEqV1.EqnMgr.Create(retEqV1) : null), retPol);

			//C# Modification: as this code is used for member hash tables, need to explicitly insert new value
			ht[signal] = absorbData;

			return retEqV1;		// no need to duplicate retEq; it's already a copy!
		}

		/// <summary>
		/// Builds a new equation where each literal whose signal is in map is replaced by its
		/// alias, with the literal polarity flipped when the alias is negative. eqn itself is not
		/// changed.
		/// </summary>
		static private CyEqn ReplaceWires(CyEqn eqn, CyDictionary<CySignal, _SigAlias> map)
		{
			CyEqn retEq = eqn.EqnMgr.Create();

			for (int ptCount = eqn.PtermCount, p = 0; p < ptCount; p++)
			{
				CyPterm pt = eqn.GetPterm(p);
				int lcount = pt.LiteralCount;
				CyPterm newpt = pt.PtermMgr.Create();
				//C# Modification - IList instead of CyVector (which is a List<T>)
				IList<CySignal> sigs = pt.Signals;
				CyVector<bool> bits = pt.OnBits;
				for (int l = 0; l < lcount; l++)
				{
					CySignal sig = sigs[l];
					CyPolarity pol = (bits[l] ? CyPolarity.POSITIVE : CyPolarity.NEGATIVE);
					_SigAlias alias;
					if (map.TryGetValue(sig, out alias))
					{
						sig = alias.m_alias;
						if (CyArchBasic.IsNegativePol (alias.m_pol))
							pol = InvertPolarity (pol);
					}
					//C# Modification to Insert Statement
					newpt.Insert (sig, pol);
				}
				//C# Modification to Insert Statement
                retEq.Insert(newpt.Freeze());
			}

			return retEq;
		}

		/// <summary>
		/// Replaces each signal of eqn that collapses to a constant or a plain wire. Returns eqn
		/// itself when nothing changes, so callers compare references to know whether to store the
		/// result.
		/// </summary>
		private CyEqn AbsorbInputsEqn(CyEqn eqn)
		{
			if (eqn == null || eqn.IsConstant)
				return eqn;
			CySet<CySignal> vsigs = new CySet<CySignal>();
			eqn.GatherSignals(vsigs);
			if (vsigs.Count == 0)
				return eqn;     // no signals

			/* signals can have the same absorb entry */
			CyDictionary<CySignal, _SigAlias> map = new CyDictionary<CySignal, _SigAlias>();
			bool changed = false;
			int scount = vsigs.Count;
			while( scount-- != 0 )
			{
				CySignal sig = vsigs[scount];
				CyPolarity pol;
				CyEqn eq = AbsorbInput(sig, CyMapInputType.SignalInvOk, out pol);
				if (eq != null)
				{
					if (eq.IsConstant)
					{
						CySignal sigconst = (eq.IsZero ? GetConstSignal(false) : GetConstSignal(true));
						//C# Modification - have to explicitly insert into map, since entries
						// potentially already exist and so need to overwrite
						map[sig] = new _SigAlias(sigconst);
						changed = true;
					}
					else
					{
						CyPolarity pol2;
						CySignal sigwire = eq.IsWire(out pol2);
						if (sigwire != null)
						{
							if (CyArchBasic.IsNegativePol(pol2))
								pol = InvertPolarity(pol);
							//C# Modification - have to explicitly insert into map, since entries
							// potentially already exist and so need to overwrite
							map[sig] = new _SigAlias(sigwire, pol);
							changed = true;
						}
					}
					DestroyEqn(eq);
				}
			}
			if (!changed)
				return eqn;
			CyEqn retEq = ReplaceWires(eqn, map);
			return retEq;
		}

		private bool IsAbsorptionCandidate(CyEqn eqn, out CySignal sig, out CyPolarity pol)
		{
			if (eqn == null)
			{
				sig = null;
				pol = CyPolarity.NORMAL;
				return false;
			}
			// Only a positive single wire qualifies; an inverted wire or any real logic is left in
			// place.
			sig = eqn.IsWire(out pol) ?? null; ;
			if (sig != null && CyArchBasic.IsPositivePol(pol))
				return true;
			return false;
		}

		static private bool IsOkayForCarryChain(CyPkMacroCell mc, CyEqn neqn)
		{
			CyPkCCCell ccCell = mc.CChain;
			// The new main equation is accepted only when the cell is not part of a carry chain.
			if ((neqn == null) || (ccCell == null))
			{
				return true;
			}
			return false;
		}

		private void AbsorbMacrocellInputs(CyPkMacroCell mc)
		{
			//C#: need a second variable to hold the potentially new equation
			//  don't know why the original code didn't use assignment throughout
			CyEqn eqn1, eqn2;
			CySignal sig;
			CyPolarity pol;

			// Note: this code doesn't deal with the TO and FROM multiplexor inputs
			if (mc.IsCCModeOff)
			{
				// The main equation is replaced only when it is a single positive wire; the whole
				// source equation is then pulled in.
				if (IsAbsorptionCandidate(mc.GetMainEqn(), out sig, out pol))
				{
					eqn2 = AbsorbInput(sig, CyMapInputType.AnyEquation, out pol);
					if (eqn2 != null)
					{
						if (CyArchBasic.IsNegativePol(pol))
						{
							CyEqn eqnsav = eqn2;
							eqn2 = InvertEqn(eqnsav, null);
							if (eqn2 == null)
							{
								CyApp app = CyApp.GetCurrentApp();
								string s = "Unable to optimize equation; using original";
								mpr.MapNote(CyFitter.DsFitMsgMgr, app.ExecutableName, s);
								if (m_options.PrintDebug)
								{
									//C# Chose to use using so file gets closed in event of exception
									using (StreamWriter fyi = new StreamWriter(m_options.DebugFileName("fyi")))
									{
										CyPrintStyle s2 = new CyPrintStyle();
										CyPrintStyle.PrintHeader(fyi, s2, s);
										sig.Print(fyi, s2);
										fyi.WriteLine();
										s2.IncrIndent();
										eqnsav.Print(fyi, s2);
										s2.DecrIndent();
									}
								}
							}
						}
						if (eqn2 != null)
						{
							if (IsOkayForCarryChain(mc, eqn2))
								mc.SetMainEqn(eqn2);
							else
								DestroyEqn(eqn2);
						}
					}
				}
			}
			CyPolarity opol;
			// Reset and preset are replaced only when their current polarity is positive, because
			// the new polarity pol from AbsorbInput replaces it.
			if (IsAbsorptionCandidate(mc.GetReset(out opol), out sig, out pol) &&
				CyArchBasic.IsPositivePol(opol))
			{
				eqn2 = AbsorbInput(sig, CyMapInputType.SignalInvOk, out pol);
				if (eqn2 != null)
					mc.SetReset(eqn2, pol);
			}
			if (IsAbsorptionCandidate(mc.GetPreset(out opol), out sig, out pol) &&
				CyArchBasic.IsPositivePol(opol))
			{
				eqn2 = AbsorbInput(sig, CyMapInputType.SignalInvOk, out pol);
				if (eqn2 != null)
					mc.SetPreset(eqn2, pol);
			}
			if (mc.IsCCModeOn)
			{
				CyEqn neqn0 = null, neqn1 = null;
				if (IsAbsorptionCandidate(mc.Cpt0, out sig, out pol))
				{
					neqn0 = AbsorbInput(sig, CyMapInputType.SinglePTNoInv, out pol);
					if (neqn0 != null)
					{
						// SinglePTNoInv is expected to give at most one positive product term;
						// anything else is reported as a mapping error.
						if (CyArchBasic.IsNegativePol(pol) || (neqn0.PtermCount > 1))
						{
							MAPIERR("bad return from absorb input");
						}
					}
				}
				if (IsAbsorptionCandidate(mc.Cpt1, out sig, out pol))
				{
					neqn1 = AbsorbInput(sig, CyMapInputType.SinglePTNoInv, out pol);
					if (neqn1 != null)
					{
						if (CyArchBasic.IsNegativePol(pol) || (neqn1.PtermCount > 1))
						{
							MAPIERR("bad return from absorb input");
						}
					}
				}
				if (neqn0 != null || neqn1 != null)
				{
					CyEqn teqn = m_mapped.EqnMgr.Create();
					//C# Modification - added a bunch of null check for neqn.
					//I am actually surpised they weren't there in the original C++ code
					if ((neqn0 != null) && (neqn0.PtermCount > 0))
						teqn.Insert(neqn0.GetPterm(0));
					else if ((mc.Cpt0 != null) && (mc.Cpt0.PtermCount > 0))
						teqn.Insert(mc.Cpt0.GetPterm(0));
					if ((neqn1 != null) && (neqn1.PtermCount > 0))
						teqn.Insert(neqn1.GetPterm(0));
					else if ((mc.Cpt1 != null) && (mc.Cpt1.PtermCount > 0))
						teqn.Insert(mc.Cpt1.GetPterm(0));
					CySet<CySignal> tsigs = new CySet<CySignal>();
					teqn.GatherSignals(tsigs);
					// The new carry product terms are kept only if together they use two signals
					// or fewer; otherwise the old terms stay.
					if (tsigs.Count <= 2)
					{
						if (neqn0 != null)
							mc.Cpt0 = neqn0;
						if (neqn1 != null)
							mc.Cpt1 = neqn1;
					}
				}
				eqn1 = mc.Cpt0;
				eqn2 = AbsorbInputsEqn(eqn1);
				if (eqn1 != eqn2)
					mc.Cpt0 = eqn2;
				eqn1 = mc.Cpt1;
				eqn2 = AbsorbInputsEqn(eqn1);
				if (eqn1 != eqn2)
					mc.Cpt1 = eqn2;
			}
			else
			{
				eqn1 = mc.GetMainEqn();
				eqn2 = AbsorbInputsEqn(eqn1);
				if (eqn1 != eqn2)
					mc.SetMainEqn(eqn2);
			}
			eqn1 = mc.GetReset(out pol);
			eqn2 = AbsorbInputsEqn(eqn1);
			if (eqn1 != eqn2)
				mc.SetReset(eqn2, pol);
			eqn1 = mc.GetPreset(out pol);
			eqn2 = AbsorbInputsEqn(eqn1);
			if (eqn1 != eqn2)
				mc.SetPreset(eqn2, pol);
			eqn1 = mc.GetClockEqn(out pol);
			eqn2 = AbsorbInputsEqn(eqn1);
			if (eqn1 != eqn2)
				mc.SetClock(eqn2, pol);

			// Done last so inverted wires left by the steps above are folded into the reset,
			// preset and clock polarities.
			CanonicalizeResetPresetClock(mc);
		}

		private void AbsorbInputsGeneric(CyComp comp)
		{
			foreach (CyPort port in comp.Ports)
			{
				CyPortDef pdef = port.PortDef;
				if (pdef.Direction != CyDirection.IN)
					continue;
				CySignal sig = port.Signal;
				if (sig == null)
					continue;
				CyPolarity pol;
				CyEqn eqn = AbsorbInput(sig, CyMapInputType.SignalNoInv, out pol);
				if (eqn != null)
				{
					if (eqn.IsZero)
					{
						// A constant-zero input is disconnected, except on enable, output-enable,
						// clock-enable and hardware-control ports, where zero is a real level and
						// must stay connected.
						if (pdef != CompDefCount7Cell.Enable &&
							pdef != CompDefIOCell.Oe &&
							pdef != CompDefLogicalPortCell.OutClkEnable &&
							pdef != CompDefLogicalPortCell.InClkEnable &&
							pdef != CompDefControlCell.ClkEnable &&
							pdef != CompDefCount7Cell.ClkEnable &&
							pdef != CompDefDPCell.ClkEnable &&
							pdef != CompDefStatusCell.ClkEnable &&
							pdef != CompDefStatusICell.ClkEnable &&
							pdef != CompDefSyncCell.ClkEnable &&
							pdef != CompDefTimerCell.Enable &&
							pdef != CompDefAmuxCell.HWCtrl)
						{
							port.Signal = null;
						}
					}
					else if (!eqn.IsOne)
					{
						CyPolarity pol2;
						CySignal sigwire = eqn.IsWire(out pol2);
						if (sigwire != null && sigwire != sig)
							port.Signal = sigwire;
					}
					DestroyEqn(eqn);
				}
			}
		}

		/// <summary>
		/// An inverted single-wire reset, preset or clock is rewritten as the positive wire with
		/// the cell-level polarity flipped. For example, reset !a with polarity POSITIVE becomes
		/// reset a with the inverted polarity.
		/// </summary>
		static private void CanonicalizeResetPresetClock(CyPkMacroCell mc)
		{
			int polone = (int)CyPolarity.NORMAL;
			CyPolarity pol = (CyPolarity)polone, polsav = (CyPolarity)polone;
			// bug 806: Must pass CyPolarity.NORMAL on to IsWire so that the pter polarity will be
			// dropped if the macrocell has an inverted ptMainIn line
			CyEqn tmpEq = mc.GetReset (out polsav);
			CySignal sig = tmpEq == null ? null : tmpEq.IsWire (out pol);
			if (sig != null && CyArchBasic.IsNegativePol (pol))
			{
				polsav = InvertPolarity (polsav);
				tmpEq = tmpEq.EqnMgr.CreateEqn (sig);
				mc.SetReset (tmpEq, polsav);
			}
			tmpEq = mc.GetPreset (out polsav);
			sig = tmpEq == null ? null : tmpEq.IsWire (out pol);
			if (sig != null && CyArchBasic.IsNegativePol (pol))
			{
				polsav = InvertPolarity (polsav);
				tmpEq = tmpEq.EqnMgr.CreateEqn (sig);
				mc.SetPreset (tmpEq, polsav);
			}
			tmpEq = mc.GetClockEqn (out polsav);
			sig = tmpEq == null ? null : tmpEq.IsWire (out pol);
			if (sig != null && CyArchBasic.IsNegativePol (pol))
			{
				polsav = InvertPolarity (polsav);
				tmpEq = tmpEq.EqnMgr.CreateEqn (sig);
				mc.SetClock (tmpEq, polsav);
			}
		}
	}
}
