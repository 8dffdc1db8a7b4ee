/*
 * Maps netlist components onto physical fitter cells. CreatePinGroup builds a logical port from a
 * pin-group component and clears the output enable of every pin. It then walks the component's
 * ports, clones each connected signal into the mapped signal manager, and wires the clone to a pin
 * or port role chosen by the port name and the port's access mode. A final pass over the non-null
 * pins settles constant resets and OE, checks input-buffer rules, creates the external pad
 * signals, adds required IO capabilities and supplies default clocks. The remaining Create methods
 * build one analog or converter cell each and pass the rest to MapGeneral, sometimes with a port
 * rename table and a per-port callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Resources;
// physical
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
// rtl
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using CyFitter = NorleNo.Device.FitLib.Tools.CyFitter;
using IOCAPS = NorleNo.Common.Db.DeviceDb.Catalog.CyIOCapability;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
	abstract partial class CyPkMapInternal
	{
		#region map subroutines

		/// <summary>
		/// bufoemap maps a netlist signal to a bufoe component; when an io port's signal is in it,
		/// that component's yfb, x and oe signals are wired to the pin instead of the io signal
		/// itself.
		/// </summary>
		private void CreatePinGroup(CyComp comp, CyDictionary<CySignal, CyComp> bufoemap)
		{
			// A missing width property reads as 0, which is reported as invalid, and no logical
			// port is built.
			CyName widthName = m_mapped.NameMgr.FindName("width");
			int width = GetIntPropVal(comp, widthName, 0);
			if (width == 0)
			{
				mpr.InvalidProperty(CyFitter.DsFitMsgMgr, m_appName, widthName.Value, comp.Name.Value, width.ToString());
				return;
			}

			// first see what access mode this pingroup is
			CyPkLogicalPort lport = ConstructLogicalPort(comp.Name, width);

			// merge pin group properties (like SlewRate/DriveMode/etc.) onto logical port/pin
			lport.MergePropSet(comp, true);
			// Pin properties are applied only after the group's properties have been merged onto
			// the logical port, so pins inherit values such as slew rate and drive mode.
			lport.ApplyPinsPropSet();

			// Get oe and io.vref
			bool[] oeSet = new bool[lport.Width];
			// oeSet records which offsets received an explicit oe connection, so a later "y"
			// connection does not force their OE on. If an oe port is visited after "y", it still
			// replaces the forced value.
			for (int i = 0; i < lport.Width; ++i)
			{
				oeSet[i] = false;
				lport.Pins[i].SetOE(false);
			}

			// now connect rtl ports to mapped ports
			foreach (CyPort port in comp.Ports)
			{
				CySignal sig = port.Signal;
				if (sig == null) continue;
				// A clone can be null. Software-only ports skip such a signal silently; any other
				// port hits a debug assertion and then skips it.
				CySignal newsig = m_mapped.SigMgr.Clone(sig);
				if (newsig == null)
				{
					if (lport.IsSWOnly)
					{
						continue;
					}
					else
					{
						System.Diagnostics.Debug.Fail("Problem with clone");
						continue;
					}
				}
				// nsrcs counts the clone's driver or constant plus its targets. sigcntrl counts
				// the original's driver or constant, external-pin use, targets and clock driving.
				// A signal is wired only when the original has two or more connections, when the
				// clone has any connection, or when the signal is digital and ClockInfoUsesForSrc
				// accepts the clone.
				int nsrcs = 0;
				if (newsig.Source != null || newsig.IsConstant) nsrcs++;
				nsrcs += newsig.NumTargets;
				int sigcntrl = 0;
				if (sig.Source != null || sig.IsConstant) sigcntrl++;
				if (sig.IsExternalPin) sigcntrl++;
				sigcntrl += sig.NumTargets;
				if (sig.IsClockDriver) sigcntrl++;
				if (sigcntrl >= 2 || nsrcs != 0 ||
				    (!sig.IsAnalog && ClockInfoUsesForSrc(newsig)))
				{
					// Connect pins
					switch (port.PortDef.Name)
					{
						case "oe": // outputs
							// OE is honoured only in PIN mode, or in EMIF mode carrying LSB or MSB
							// data. A constant-one clone is stored as a constant flag rather than
							// as a signal.
							if (lport.AccessMode != CyPkLogicalPort.AccessModes.PIN &&
							    (lport.AccessMode != CyPkLogicalPort.AccessModes.EMIF ||
							     (lport.EmifMode != CyPkLogicalPort.EMIFMode.LSB_DATA &&
							      lport.EmifMode != CyPkLogicalPort.EMIFMode.MSB_DATA))) break;
							oeSet[port.Offset] = true;
							if (newsig.IsOne)
							{
								lport.Pins[port.Offset].SetOE(newsig.ConstantValue);
							}
							else
							{
								lport.Pins[port.Offset].SetOE(newsig);
							}
							break;
						case "y": // outputs data
							// Data output is accepted in PIN mode, or in EMIF control and address
							// modes (the LSB_ADDR..MSB_ADDR range). A constant zero leaves the pin
							// with no input, and OE defaults to on unless oe already set it.
							if (lport.AccessMode != CyPkLogicalPort.AccessModes.PIN &&
							    (lport.AccessMode != CyPkLogicalPort.AccessModes.EMIF ||
							     (lport.EmifMode != CyPkLogicalPort.EMIFMode.CONTROL &&
							      (lport.EmifMode < CyPkLogicalPort.EMIFMode.LSB_ADDR ||
							       lport.EmifMode > CyPkLogicalPort.EMIFMode.MSB_ADDR)))) break;
							if (port.Offset < 0 || port.Offset >= lport.Width) break;
							if (newsig.IsZero) break;
							lport.Pins[port.Offset].Input = newsig;
							if (!oeSet[port.Offset]) lport.Pins[port.Offset].SetOE(true);
							break;
						case "fb": // inputs data feedback
							if (lport.AccessMode != CyPkLogicalPort.AccessModes.PIN) break;
							if (port.Offset < 0 || port.Offset >= lport.Width) break;
							lport.Pins[port.Offset].FB = newsig;
							break;
						// Bidirectional ports are resolved in a fixed order: a bufoe entry, then
						// an input-driven signal, then a loopback, and finally plain feedback.
						case "io": // bidis
							if (lport.AccessMode != CyPkLogicalPort.AccessModes.PIN) break;
							if (port.Offset < 0 || port.Offset >= lport.Width) break;
							bool foundbufoe = false;
							bool optimizedoe=false;
							CyComp tmpnc;
							// optimizedoe stops the forced OE-on at the end of this case, because
							// the bufoe component supplies the OE.
							if (bufoemap.TryGetValue(sig, out tmpnc))
							{
								lport.Pins[port.Offset].FB = m_mapped.SigMgr.Clone(tmpnc.GetSignal(CompDefBufoe.yfb));
								lport.Pins[port.Offset].Input = m_mapped.SigMgr.Clone(tmpnc.GetSignal(CompDefBufoe.x));
								CySignal oe = m_mapped.SigMgr.Clone(tmpnc.GetSignal(CompDefBufoe.oe));
								if (oe.IsOne)
								{
									lport.Pins[port.Offset].SetOE(oe.ConstantValue);
								}
								else
								{
									lport.Pins[port.Offset].SetOE(oe);
								}
								foundbufoe = true;
								optimizedoe = true;
							}
							if (!foundbufoe)
							{
								// A signal driven by an input port or by an external input pin
								// feeds the pin's output data.
								if ((sig.Source != null && sig.Source.Direction == CyDirection.INPUT) ||
								    (sig.IsExternalPin && sig.PinDirection == CyDirection.INPUT))
								{
									lport.Pins[port.Offset].Input = newsig;
									foundbufoe = true;
								}
							}
							if (!foundbufoe)
							{
								// Loopback means the signal is also driven from outside: by an
								// external output pin, by an output of another component, or by
								// any target port with output direction.
								bool loopback = false;
								if ((sig.IsExternalPin &&
								     sig.PinDirection == CyDirection.OUTPUT) ||
								    ((sig.Source != null) && (sig.Source.Direction == CyDirection.OUTPUT) &&
								     (sig.Source.Comp != comp)))
								{
									loopback = true;
								}
								if (!loopback)
								{
									foreach (CyPort terminal in sig.Targets)
									{
										if (terminal.Direction == CyDirection.OUTPUT)
										{
											loopback = true;
											break;
										}
									}
								}
								if (loopback)
								{
									foundbufoe = true;
									// An undriven signal becomes the pin's feedback, and a new
									// uniquely named "_OUT" signal of the same type becomes its
									// input. This keeps the pad's read-back and drive on separate
									// nets.
									if (newsig.Source == null)
									{
										lport.Pins[port.Offset].FB = newsig;
										CyName nm = CreateUniqueName(newsig, "_OUT");
										newsig = m_mapped.SigMgr.Create(nm, newsig.SignalType);
										lport.Pins[port.Offset].Input = newsig;
									}
									else
									{
										lport.Pins[port.Offset].Input = newsig;
										// When the driver is another IO cell, that cell's input
										// signal is used as feedback, provided nothing drives it.
										if (newsig.Source.Comp is CyPkIOCell)
										{
											CyPkIOCell inn = newsig.Source.Comp as CyPkIOCell;
											newsig = inn.Input;
											if (newsig.Source == null)
											{
												lport.Pins[port.Offset].FB = newsig;
											}
										}
									}
								}
							}
							if (!foundbufoe)
							{
								lport.Pins[port.Offset].FB = newsig;
								foundbufoe = true;
							}
							if (!foundbufoe)
							{
								mpr.InvalidPortInoutConnection(CyFitter.DsFitMsgMgr, m_appName, lport.Name, port.Offset);
								break;
							}
							// Without a bufoe component, a bidirectional pin always gets its OE
							// forced on.
							if (!optimizedoe) lport.Pins[port.Offset].SetOE(true);
							break;
						case "analog": // analog
							if (lport.AccessMode != CyPkLogicalPort.AccessModes.PIN) break;
							if (port.Offset < 0 || port.Offset >= lport.Width) break;
							// Missing analog hardware is only reported; the analog terminal is
							// still connected.
							if (!m_mapped.Chip.HasAnalog) mpr.InvalidPinDeviceHasNoAnalog(CyFitter.DsFitMsgMgr, m_appName, comp.Name.Value);
							lport.Pins[port.Offset].AnalogTerminal = newsig;
							break;
						case "interrupt": // interrupt
							// Interrupts are wired only for hardware-only or software-only ports,
							// and only if the signal has targets or is an external pin.
							if (!lport.IsHWOnly && !lport.IsSWOnly) break;
							if (sig.Targets.Count <= 0 && !sig.IsExternalPin) break;
							lport.Interrupt = newsig; //wiring
							break;
						case "in_clock": // clock
							// The input clock is kept only if a pin already wired in this loop
							// uses its input and needs input synchronisation; otherwise an
							// ignored-clocking message is issued.
							if (newsig.IsZero) break;
							// sometimes the clock is for an in/out port,
							//  so don't print message until one of the ports
							//  is found to need in or out
							bool found = false;
							foreach (CyPkIOCell port2 in lport.Pins.NonNull)
							{
								if (port2.IsInputUsed && port2.InSyncNeeded)
								{
									lport.SetInClock(newsig);
									found = true;
									break;
								}
							}
							if (!found)
							{
								mpr.IgnoredPinClocking(CyFitter.DsFitMsgMgr, m_appName, lport.Name, "in_clk");
							}
							break;
						case "in_clock_en":
							// The first connection wins for clock enables and resets; later ports
							// of the same kind are ignored.
							if (lport.InClkEnable != null) break;
							lport.InClkEnable = newsig;
							break;
						case "in_reset":
						{
							CyPolarity dum;
							if (lport.GetInReset(out dum) != null) break;
							lport.SetInReset(newsig);
						}
							break;
						case "out_clock":
							if (newsig.IsZero) break;
							// sometimes the clock is for an in/out port,
							//  so don't print message until one of the ports
							//  is found to need in or out
							bool found2 = false;
							foreach (CyPkIOCell port3 in lport.Pins.NonNull)
							{
								if (port3.IsOutputUsed && port3.OutSyncNeeded)
								{
									lport.SetOutClock(newsig);
									found2 = true;
									break;
								}
							}
							if (!found2)
							{
								mpr.IgnoredPinClocking(CyFitter.DsFitMsgMgr, m_appName, lport.Name, "out_clk");
							}
							break;
						case "out_clock_en":
							if (lport.OutClkEnable != null) break;
							lport.OutClkEnable = newsig;
							break;
						case "out_reset":
						{
							CyPolarity dum;
							if (lport.GetOutReset(out dum) != null) break;
							lport.SetOutReset(newsig);
						}
							break;
						case "siovref":
							// && binds tighter than ||, so this breaks unless the port is
							// hardware-only or software-only, and it also breaks when the offset
							// falls outside 0 to SIOGroups-1.
							if (!lport.IsHWOnly && !lport.IsSWOnly ||
							    port.Offset < 0 || port.Offset >= lport.SIOGroups) break;
							lport.SetSIOVref(newsig, port.Offset);
							break;
						case "annotation": // annotation
							// Unlike the other pin cases, the annotation case does not check the
							// offset range.
							lport.Pins[port.Offset].AnnotationTerminal = newsig;
							break;
					}
				}
			}
			// method of last resort to connect clocks
			{
				// A reset tied to constant one is replaced by the shared constant signal from
				// GetConstSignal, and its polarity is kept.
				CyPolarity dum;
				CySignal clk = lport.GetInReset(out dum);
				if (clk != null && clk.IsOne)
				{
					lport.SetInReset(GetConstSignal(clk.IsOne), dum);
				}
				clk = lport.GetOutReset(out dum);
				if (clk != null && clk.IsOne)
				{
					lport.SetOutReset(GetConstSignal(clk.IsOne), dum);
				}
				foreach (CyPkIOCell pin in lport.Pins.NonNull)
				{
					// check ovt in pin
					if ((pin.RequiredCapabilities & IOCAPS.VCCHIB) == IOCAPS.VCCHIB)
					{
						// Over-voltage-tolerant pins (the VCCHIB capability) are rejected before
						// GPIO version 2. Version 2 accepts them only with the NORMAL or VCCHIB
						// input buffer mode.
						if (ChipParams.GpioVersion < 2)
						{
							mpr.NoPinWithOvtIo(CyFitter.DsFitMsgMgr, m_appName, pin.Name.Value);
						}
						else if (ChipParams.GpioVersion == 2 && pin.GPIOv2IBModeSetting != CyPkIOCell.GPIOv2InputBufferMode.NORMAL &&
						         pin.GPIOv2IBModeSetting != CyPkIOCell.GPIOv2InputBufferMode.VCCHIB)
						{
							mpr.OvtIBModeInvalidOnV2(CyFitter.DsFitMsgMgr, m_appName, pin.Name.Value);
						}
					}
					// assign pad type
					if (pin.AnalogTerminal != null)
					{
						pin.pvt_AssignPadType(CySignalType.ANALOG_SIGNAL);
					}
					else
					{
						pin.pvt_AssignPadType(CySignalType.DIGITAL_SIGNAL);
					}
					// connect external pads
					CyName name = DB.NameMgr.GetUniqueName(pin.Name.Value, "_PAD");
					CyPort pad = pin.GetPort(pin.MyCompDef.Pad);
					pin.Pad = m_mapped.SigMgr.Create(name, pad.SignalType);
					pin.Pad.MakeExternalPin(lport.Direction);
					if (pin.Input != null && pin.Input.IsConstant) pin.Input = GetConstSignal(pin.Input.IsOne);
					// add pin capabilities
					if (pin.UsesAnalog)
					{
						// Analog pins need a comparator. Digital pins need DIGITAL in PIN mode,
						// and SIO pins need VREF.
						pin.RequiredCapabilities |= IOCAPS.COMPARATOR;
					}
					else
					{
						if (lport.AccessMode == CyPkLogicalPort.AccessModes.PIN)
						{
							pin.RequiredCapabilities |= IOCAPS.DIGITAL;
						}
						if (pin.IsSIO)
						{
							pin.RequiredCapabilities |= IOCAPS.VREF;
						}
					}
					// Add interrupt capability (logic for setting interrupt signal is in Convert EMConfigure)
					if (pin.InterruptMode != CyPkIOCell.InterruptModes.NONE && lport.Interrupt != null)
					{
						pin.RequiredCapabilities |= IOCAPS.PRESENT_INTR;
					}
					// Special check for OE
					bool constOE = false;
					// On GPIO version 2 or later, a visible OE that is only a constant flag
					// becomes a real constant signal. A constant OE signal is folded back into a
					// flag when OE is not visible, and otherwise is replaced by the shared
					// constant signal.
					CySignal oe = pin.GetOE(out constOE);
					if (ChipParams.GpioVersion >= 2 && oe == null)
					{
						if (constOE && pin.OEVisible)
						{
							pin.SetOE(GetConstSignal(constOE));
							oe = pin.GetOE(out constOE);
						}
					}
					if ((oe != null) && oe.IsConstant)
					{
						if (!pin.OEVisible)
						{
							pin.SetOE(oe.ConstantValue);
							oe = pin.GetOE(out constOE);
						}
						else
						{
							oe = GetConstSignal(oe.IsOne);
							pin.SetOE(oe);
						}
					}
					// An OE tied to zero while the pin has a non-zero input means the output can
					// never drive, which is reported.
					if (oe != null && oe.IsZero && pin.Input != null && !pin.Input.IsZero)
					{
						mpr.UnableToDriveOutput(CyFitter.DsFitMsgMgr, m_appName, pin.Name.Value);
					}
					// assign default clocks
					if (pin.IsInputUsed && pin.InSyncNeeded && lport.GetInClock(out dum) == null)
					{
						lport.SetInClock(m_clkCell.GetClkBusGlb(), dum);
					}
					if (pin.IsOutputUsed && pin.OutSyncNeeded && lport.GetOutClock(out dum) == null)
					{
						lport.SetOutClock(m_clkCell.GetClkBusGlb(), dum);
					}
				}
			}
		}

		/// <summary>
		/// The LPF cell needs no renames or per-port handling.
		/// </summary>
		private void CreateLpf(CyComp rtlComp)
		{
			CyPkLpfCell cell = new CyPkLpfCell(m_mapped, rtlComp.Name);
			MapGeneral(rtlComp, cell, null, null);
		}

		/// <summary>
		/// data_out and next_out are renamed to data_out_udb and next. The callback returns true
		/// for every clock port, and for data and control ports whose offset is out of range.
		/// </summary>
		private void CreateSar(CyComp rtlComp)
		{
			string clkId = null;

			ICyClockModel clkModel = DB.DWRMgr.GetResourceModel<ICyClockModel>(CyResourceType.Clock);

			//create the physical SAR cell
			CyPkSarCell mappedComp = new CyPkSarCell(m_mapped, rtlComp.Name);

			//do the rest of the logic in the subroutine
			MapGeneral(rtlComp, mappedComp, new Dictionary<string, string> {{"data_out", "data_out_udb"},
				{"next_out", "next"}},
				//this signal gets moddified so take it out of the signal dictionary
				(rtlPort, mappedSignal) =>
				{
					bool returnValue = false;

					// clkId is shared across callback calls and reset for each clock port. It is
					// read only when the clock's driver is a P3 clock-control component; it is the
					// source component's "id" property, defaulting to empty.
					switch (rtlPort.PortDef.Name)
					{
						case "clock":
						case "pump_clock":
						case "clk_udb":
							{
								clkId = null;
								CyComp source = rtlPort.Signal.Source != null ? rtlPort.Signal.Source.Comp : null;
								if (source != null && source.CompDef is
									NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3ClockCtrlRtl)
								{

									clkId = GetStrPropVal(source, m_nmMgr.FindName("id"), "");
								}
								//Assigning the clock src to the primary required clock pins
								if (IsAnalogClock(clkId, clkModel))
								{
									// Analog clocks go to the port-specific clock input. Digital
									// ones share the single UDB clock pin, so a second, different
									// digital clock is reported instead of connected.
									mappedComp.SetClockByPort(mappedSignal, rtlPort.PortDef.Name);
								}
								else if (mappedSignal != null && !mappedSignal.IsZero) //make sure that mappedSignal is not null before accessing "IsZero"
								{
									//There can be only one clock connected to udb.clk pin
									CySignal udbClocksSignal = mappedComp.GetSignal(CompDefSarCell.ClkUdb);

									if (udbClocksSignal != null && udbClocksSignal != mappedSignal)
									{
										//display the error message
										CyApp app = CyApp.GetCurrentApp();
										mpr.SARTooManyDigitalClocks(CyFitter.DsFitMsgMgr, app.ExecutableName,
											rtlComp.Name);
									}
									else
									{
										mappedComp.SetSignal(mappedSignal, CompDefSarCell.ClkUdb);
									}
								}
								returnValue = true;
								break;
							}
						case "data_out":
							{
								// Only data_out bits 0 to 11 pass through (false); other offsets
								// return true.
								if (rtlPort.Offset >= 0 && rtlPort.Offset < 12) break;
								returnValue = true;
							}
							break;
						case "vp_ctl_udb":
						case "vn_ctl_udb":
							//VCTRL added to SAR in PSoC5LP
							if (rtlPort.Offset < 0 || rtlPort.Offset >= 4)
							{
								returnValue = true;
							}
							break;
					}
					return returnValue;
				});
		}

		/// <summary>
		/// A single CapSense cell is created on first call and reused on later calls.
		/// </summary>
		private void CreateCapSense()
		{
			CySigMgr sigManager = m_mapped.SigMgr;

			if (m_capSenseCell == null)
			{
				m_capSenseCell = CyPkCapSenseCell.Create(m_mapped, CreateUniqueName(null,
					"CapSense"));
			}
		}

		private void CreateP4Temp(CyComp rtlComp)
		{
			CyP4TempCell cell = new CyP4TempCell(m_mapped, rtlComp.Name);

			//do the rest of the logic in the subroutine
			MapGeneral(rtlComp, cell, new Dictionary<string, string> { { "cmpout",
				"ctb_dsi_comp" } }, null);
		}

		private void CreateP4LPComp(CyComp rtlComp)
		{
			CyP4LPCompCell cell = new CyP4LPCompCell(m_mapped, rtlComp.Name);

			//do the rest of the logic in the subroutine
			MapGeneral(rtlComp, cell, null, null);
		}

		private void CreateP4HalfUab(CyComp rtlComp)
		{
			CyP4HalfUabCell cell = new CyP4HalfUabCell(m_mapped, rtlComp.Name);

			//do the rest of the logic in the subroutine
			MapGeneral(rtlComp, cell, null, null);
		}

		private void CreateP4Decimator(CyComp rtlComp)
		{
			CyP4DecimatorCell cell = new CyP4DecimatorCell(m_mapped, rtlComp.Name);

			//do the rest of the logic in the subroutine
			MapGeneral(rtlComp, cell, null, null);
		}

		private void CreateP4Abuf(CyComp rtlComp)
		{
			CyP4AbufCell cell = new CyP4AbufCell(m_mapped, rtlComp.Name);

			// Each optional integer property maps to a flag: non-zero is true and zero is false. A
			// missing property leaves the cell's own value.
			CyProp resistor_prop = rtlComp.GetProp(m_mapped.NameMgr.FindName("has_resistor"));
			if(resistor_prop != null)
				cell.HasResistor = Convert.ToBoolean(resistor_prop.GetAs<int>());

			CyProp needsdsab_prop = rtlComp.GetProp(m_mapped.NameMgr.FindName( "needs_dsab" ));
			if(needsdsab_prop != null)
				cell.NeedsDSAB = Convert.ToBoolean(needsdsab_prop.GetAs<int>());

			CyProp deepsleep_prop = rtlComp.GetProp(m_mapped.NameMgr.FindName( "deepsleep_available" ));
			if(deepsleep_prop != null)
				cell.DeepSleepAvailable = Convert.ToBoolean(deepsleep_prop.GetAs<int>());

			// As with the temperature cell, cmpout maps to ctb_dsi_comp.
			MapGeneral(rtlComp, cell, new Dictionary<string, string> { { "cmpout",
				"ctb_dsi_comp" } }, null);
			
		}

		private void CreateP4Sar(CyComp rtlComp)
		{
			//create the physical SAR cell
			CyP4SarCell mappedComp = new CyP4SarCell(m_mapped, rtlComp.Name);

			//do the rest of the logic in the subroutine

			MapGeneral(rtlComp, mappedComp, new Dictionary<string, string>{{"trigger",
				"tr_sar_in"}},
				(rtlPort, mappedSignal) =>
				{
					bool returnValue = false;
					switch(rtlPort.PortDef.Name)
					{
						case "chan_id":
							if (rtlPort.Offset >= 0 && rtlPort.Offset < 4) break;
							returnValue = true;
							break;
						case "data":
							if (rtlPort.Offset >= 0 && rtlPort.Offset < 12) break;
							returnValue = true;
							break;
						case "eos_intr":
							// If any of the three listed IP blocks exists on the device,
							// end-of-scan goes to the trigger output, otherwise to the interrupt.
							// Either way the callback returns true.
							if (m_devNode.IpBlocks.GetIPBlockInfo("s8pass4al").HwCount != 0 ||
								m_devNode.IpBlocks.GetIPBlockInfo("m0s8pass4a").HwCount != 0 ||
								m_devNode.IpBlocks.GetIPBlockInfo("m0s8pass4b").HwCount != 0)
							{
								mappedComp.SetSignal(mappedSignal, CompDefP4SarCell.TrSarOut);
							}
							else
							{
								mappedComp.SetSignal(mappedSignal, CompDefP4SarCell.EosIntr);
							}
							returnValue = true;
							break;
						case "cfg_st_sel":
							if (rtlPort.Offset >= 0 && rtlPort.Offset < 2) break;
							returnValue = true;
							break;
					}
					return returnValue;
				}
				);
		}

		private void CreateP4PRef(CyComp rtlComp)
		{
			// The PRef cell is mapped entirely by MapGeneral.
			CyP4PRefCell cell = new CyP4PRefCell(m_mapped, rtlComp.Name);

			MapGeneral(rtlComp, cell, null, null);
		}
		#endregion
	}
}
