using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NorleNo.Common;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Router;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.Arch
    {
	[DebuggerDisplay("Name={Name}")]
	internal abstract class CyM0S8Chip : CyHobtoChip
		{
		#region private members

		private const int PUMP_SAR = 0;
		private const int PUMP_SEL = 1;
		private const int PUMP_AUTO_START = 2;

		/// <summary>
		/// Names of the pump control registers, one per SAR.
		/// </summary>
		private readonly string[] m_pumpClockReg;

		/// <summary>
		/// Converts the catalog's HSIOM select into this family's HSIOM selection (the value the port's HSIOM register takes).
		/// </summary>
		private static readonly Func<CyRsltOrErr<CyHsiomPortSelectValues>, CyRsltOrErr<CyM0S8HsiomSel>> ToHsiomIdx =
			CyRsltOrErr<CyHsiomPortSelectValues>.Fmap<CyM0S8HsiomSel>(s => (CyM0S8HsiomSel)(int)s);
		#endregion

		#region IoCapSense
		private CyM0S8TriggerHod m_triggerHod;

		#endregion

		#region Constructor

		// Chip level constructor
		/// <summary>
		/// Creates a Chip (Hob) Module
		/// </summary>
		/// <param name="chipName"></param>
		/// <param name="design"></param>
		/// <param name="loc"></param>
		/// <param name="chipParams"></param>
		/// <param name="devNode"></param>
		protected CyM0S8Chip(string chipName, DralaLix design, CyLocation loc,
										  CyPkChipParams chipParams, ICyDcDevice devNode)
			: base(chipName, design, loc, chipParams, devNode)
			{
			ICyHardwareIPBlock m0s8Pass4A = devNode.IpBlocks.GetIPBlockInfo("m0s8pass4a");
			// Version 3 of m0s8pass4a does not count as present for choosing the SAR pump register
			// names.
			bool isM0S8Pass4APresent = m0s8Pass4A.HwCount > 0 && m0s8Pass4A.Version != 3;
			// The array always has at least one entry, so chips without a SAR still get a single
			// HSIOM pump register.
			this.m_pumpClockReg = new string[Math.Max(1, CyPkAnalogUtils.GetSarCount(devNode))];

				//pre-configure m_pumpClockReg to contain the register names for the auto-gen file.
			string CpumpRegName = (CyPkAnalogUtils.GetSarCount(devNode)) > 1 ? "SAR{0}_PUMP_CTRL" : "SAR_PUMP_CTRL";
			for (int i = 0; i < m_pumpClockReg.Length; i++)
				{
				// Without any SAR-capable analog block, every entry gets the HSIOM pump register
				// name. That name differs between pre-Hobto devices and later ones.
				m_pumpClockReg[i] = devNode.IpBlocks.GetIPBlockInfo("s8pass4al").HwCount > 0 ||
				                    isM0S8Pass4APresent || devNode.IpBlocks.GetIPBlockInfo("m0s8pass4b").HwCount > 0 ||
				                    devNode.IpBlocks.GetIPBlockInfo("m0s8sar").HwCount > 0
				                    ? string.Format(CpumpRegName, i)
				                    : (CyDcUtils.IsPreHobto(devNode) ? "HSIOM_PUMP_CTRL" : "HSIOM_PUMP_CTL");
				}
			}

		#endregion

		#region CreatePeripherals

		/// <summary>
		/// Creates the UDB.
		/// </summary>
		/// <param name="loc">The loc.</param>
		/// <returns></returns>
		protected override CyPkUdb CreateUDB(CyPkUdbLocation loc)
			{
			return new CyM0S8Udb(this, loc, Params, "udb");
			}

		/// <summary>
		/// Creates the port.
		/// </summary>
		/// <param name="loc">The loc.</param>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		protected override CyPkIOPort CreatePort(CyPkIOPortLocation loc, string name)
			{
			return new CyM0S8IOPort(this, loc, name);
			}

		/// <summary>
		/// Creates the interrupt HOD.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="loc">The loc.</param>
		/// <param name="ioInterruptName">Name of the io interrupt.</param>
		/// <returns></returns>
		protected override CyPkIntrHod CreateInterruptHod(CyHod owner,
		                                                  CyPkIntrHodLocation loc, string ioInterruptName)
			{
			return new CyM0S8IntrHod(this, loc, ioInterruptName);
			}

		/// <summary>
		/// Creates the HODs and buses dma.
		/// </summary>
		protected override void CreateHodsAndBusesDMA()
			{
			// At most one DRQ HOD is made, however many DMA channels the device reports.
			int channelCount = this.DeviceNode.DeviceParams.NumDmaChannels > 0 ? 1 : 0;
			this.m_drqs = new CyPkDrqHod[channelCount];
			for (var loc = 0; loc < this.m_drqs.Length; loc++)
				{
				var drqLoc = new CyPkDrqHodLocation(this.Location, (byte)loc);
				CyPkDrqHod body = new CyM0S8DrqHod(this, drqLoc, this.Params, "dmac_" + loc);
				this.m_drqs[loc] = body;
				}

			// The trigger HOD is created here, so CreateBoxes only connects trigger muxes after
			// this method has run.
			var trigLoc = new CyPkTriggerHodLocation(this.Location.ChipId, 0);
			m_triggerHod = new CyM0S8TriggerHod(this, trigLoc);
			}
		#endregion

		#region Emit Binary (.bin) Routines

		/// <summary>
		/// Generate the Configuration bitstream.
		/// Appends the HSIOM and programmable IO sections to the base bitstream.
		/// </summary>
		/// <returns></returns>
		public override CyConfigBits GeneratePhysicalBitstream()
			{
			// The UDB bits come first, then HSIOM, then programmable IO, in the order they are
			// appended.
			var toReturn = base.GeneratePhysicalBitstream(); // UDB bits...

			var hsiomResults = GetIOMatrixResults();
			toReturn.Append(hsiomResults);

			var programmableIoResults = GetProgrammableIoResults();
			toReturn.Append(programmableIoResults);

			return toReturn;
			}

		/// <summary>
		/// Populate PRGIO Configuration bitstream section
		/// </summary>
		/// <returns>CyConfigBits structure with PRGIO bit section for cell configurations</returns>
		private CyConfigBits GetProgrammableIoResults()
			{
			CyConfigBits results = new CyConfigBits();

			var prgioInst = (CyBlockInst)this.Params.Device.RegisterMap.GetElementByFullName("PRGIO");

			// Devices without a PRGIO block get an empty result.
			if (prgioInst != null)
				{
				var prgioSection = new CyConfigBitsSection("PRGIO", prgioInst, CyDevSection.IO,
				                                           ConfigBitsWordSize.k32BitWord,
				                                           (int)prgioInst.Size);
				prgioSection.InitializationType = CyConfigBitsSection.InitType.ioInit;
				results.Append(prgioSection);

				foreach (var cellRegs in prgioInst.Blocks)
					{
					var pinMuxRegister = cellRegs.GetRegisterByName("CTL");
					var bits = pinMuxRegister.GetResetValue();
					var field = pinMuxRegister.GetFieldByName("CLOCK_SRC");
					// Each PRGIO cell is given clock source 20 with pipelining enabled, on top of
					// the register's reset value.
					bits = pinMuxRegister.SetField(bits, field, 20);
					field = pinMuxRegister.GetFieldByName("PIPELINE_EN");
					bits = pinMuxRegister.SetField(bits, field, 1);

					prgioSection.SetWords((int)(pinMuxRegister.Address - prgioInst.Address), bits,
					                      ConfigBitsWordSize.k8BitWord);
					}
				}

			return results;
			}

		/// <summary>
		/// Populate HSIOM Configuration bitstream section
		/// </summary>
		/// <returns>CyConfigBits structure with HSIOM bit section for pin configurations</returns>
		protected virtual CyConfigBits GetIOMatrixResults()
			{
			CyConfigBits results = new CyConfigBits();
			var dwrMgr = (this.Chip.DB as CyPkDB).DWRMgr;
			var rm = dwrMgr.GetResourceModel<CyPkPinModel>(CyResourceType.CY_PINS);

			var hsiomInst = (CyBlockInst)this.Params.Device.RegisterMap.GetElementByFullName("HSIOM");

			var hsiomSection = new CyConfigBitsSection("HSIOM", hsiomInst, CyDevSection.HSIOM,
			                                           ConfigBitsWordSize.k32BitWord,
			                                           (int)hsiomInst.Size);
			hsiomSection.InitializationType = CyConfigBitsSection.InitType.ioInit;
			results.Append(hsiomSection);

			foreach (CyPkIOPort port in this.Ports)
				{
				// One hsiom register per port
				CyBlockElement elt = hsiomInst.GetElementByName("PORT_SEL" + port.Location.RealPortId);
				int portOffset = (int)(elt.Address - hsiomInst.Address);
				bool isUsed = false;

				// Pads that are absent from the package or fitter still get an analog mux setting,
				// if one applies.
				for (int ioIndex = 0; ioIndex < this.Params.NumIoBoxesPerPort; ioIndex++)
					{
					CyPkIOBox io3 = port.GetIo(ioIndex);
					CyPad pad = rm.GetPadFromPackageOrFitter(port.Location.RealPortId, ioIndex);
					if (pad != null)
						{
						isUsed |= pad.HasIoCapability(CyIOCapability.REAL_IO);
						bool isConfigured = false;
						CyRsltOrErr<CyM0S8HsiomSel> selectVal = null;
						if (pad.IsIoPinPad)
							{
							var selectletTry = GetPortSelectVal(io3, pad);
							selectVal = selectletTry;

							if (selectletTry.IsOk)
								{
								SetIOConfigBits(hsiomSection, io3.Location, selectletTry.Value, portOffset);
								isConfigured = true;
								}
							}

						// selectVal is set only for IO pin pads, so only those pads can report an
						// HSIOM failure.
						if (selectVal != null && !isConfigured)
							{
							var carrying =
								((CyPkIOBox) io3).Carrying as CyPkIOCell;
							string portName = carrying == null ? pad.Name : carrying.Name.Value;

							var app = CyApp.Current;
							pft.InternalError(CyFitter.DsFitMsgMgr, app.ExecutableName, string.Format(
								"Unable to configure HSIOM for pin: {0}. {1}", portName,
								selectVal.Error.Message));
							}
						}//end if pad not null
					else
						{
						var selectletTry = GetPortSelectValForAnalogPin(io3);
						if (selectletTry.IsOk)
							{
							SetIOConfigBits(hsiomSection, io3.Location, selectletTry.Value, portOffset);
							}
						}//end pad null
					}

				int portId = port.Location.RealPortId;
				// The four bytes of PORT_SEL cover eight pins at two per byte. If all four are
				// zero, none of this port's pins got a setting other than the zero selection.
				bool hasHsiom = (0 != hsiomSection.GetWord(portOffset)) | (0 != hsiomSection.GetWord(portOffset + 1)) |
				                (0 != hsiomSection.GetWord(portOffset + 2)) | (0 != hsiomSection.GetWord(portOffset + 3));

				if (!hasHsiom)
					{
					// A port that has real IO pins but no HSIOM bits still gets an explicit
					// all-zero word. The FF-initialised section would otherwise leave the register
					// unprogrammed.
					if (isUsed)
						{
						var forcedGpioSection = new CyConfigBitsSection("FORCED_HSIOM", elt, CyDevSection.HSIOM,
						                                                ConfigBitsWordSize.k32BitWord, 4);
						forcedGpioSection.InitializationType = CyConfigBitsSection.InitType.FFinit;
						results.Append(forcedGpioSection);
						// The word is indexed by portId inside a four-byte section built at this
						// port's PORT_SEL element.
						forcedGpioSection.SetWord(portId, 0);
						}
					}
				}//end each port

			return results;
			}

		/// <summary>
		/// Sets the HSIOM in a set of result bits.
		/// </summary>
		/// <param name="sec">The sec.</param>
		/// <param name="loc">The loc.</param>
		/// <param name="value">The value.</param>
		/// <param name="portOffset">The port offset.</param>
		private static void SetIOConfigBits(CyConfigBitsSection sec, CyPkIOBoxLocation loc, CyM0S8HsiomSel value, int portOffset)
			{
			// Each HSIOM byte holds two 4-bit pin selections: odd pins take the high nibble, even
			// pins the low one. Pin 5 with value 3 gives 0x30 at byte offset portOffset + 2.
			uint bits = (byte) ((int)value << (((loc.IoId & 1) > 0) ? 4 : 0));
			int addrOff = portOffset + loc.IoId / 2;
			// Merging with the word already there keeps the neighbouring pin's nibble, so the
			// section has to start at zero for each port.
			bits |= sec.GetWord(addrOff);
			sec.SetWord(addrOff, bits);
			}

		/// <summary>
		/// Generates the conflicting HSIOM err.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="values">The values.</param>
		/// <returns></returns>
		protected static CyRsltOrErr<T> GenerateConflictingHSIOMErr<T>(params T[] values)
			{
			// Callers pass either two or three values. Any count other than two formats three
			// entries.
			string item2 = values.Length == 2 ? string.Format("{0} & {1}", values[0], values[1]) : string.Format("{0}, {1} & {2}", values[0], values[1], values[2]);
			return new CyRsltOrErr<T>(new CyErr("Connections on the pin require conflicting HSIOM settings '{0}' which cannot be resolved.", item2));
			}

		/// <summary>
		/// Try to get the hsiom setting for a connection.
		/// </summary>
		/// <param name="param"></param>
		/// <param name="ioPad">IO PAD for validating the connection is possible.</param>
		/// <param name="signal">The signal.</param>
		/// <returns></returns>
		internal static CyRsltOrErr<CyM0S8HsiomSel> TryGetHsiomSettingForConnection(CyPkChipParams param,
		                                                                            CyPad ioPad,
		                                                                            CyFixedFunction signal)
			{
			// A TCPWM input signal is looked up by its instance-0 "tr_in" connection type before
			// any other terminations are tried.
			foreach (var s in CyM0S8TCPWMHod.INPUT_NAMES)
				{
				if (s == signal.Signal)
					{
					CyFixedFunction trInConnType0 = new CyFixedFunction(signal.FFB, 0, "tr_in", signal.Wire);
					return ToHsiomIdx(param.TryGetFfbHsiomInfo(ioPad, trInConnType0));
					}
				}

			// Gather additional terminations
			foreach (var term in CyPin.GetAdditionalTermsForFunction(signal.FFB, signal.Signal))
				{
				var results = param.TryGetFfbHsiomInfo(ioPad, new CyFixedFunction(signal.FFB, signal.Inst, term));
				if (results.IsOk)
					{
					return ToHsiomIdx(results);
					}
				}
			return ToHsiomIdx(param.TryGetFfbHsiomInfo(ioPad, signal));
			}

		/// <summary>
		/// Gets the port select val.
		/// </summary>
		/// <param name="io">The io.</param>
		/// <param name="ioPad">ioPad used for the pin being configured. Used to check pin capability</param>
		/// <returns></returns>
		internal CyRsltOrErr<CyM0S8HsiomSel> GetPortSelectVal(CyPkIOBox io, CyPad ioPad)
			{
			CyRsltOrErr<CyM0S8HsiomSel> toReturn;

			//outputs take first precedence
			var outTry = GetPortSelectValForOutputPin(io, ioPad);
			var inTry = GetPortSelectValForInputPin(io, ioPad);
			var anaTry = GetPortSelectValForAnalogPin(io);

			// Errors take precedence in the order output, input, analog. Only the first failing
			// lookup is reported.
			if (outTry.IsNotOk)
				{
				toReturn = outTry;
				}
			else if (inTry.IsNotOk)
				{
				toReturn = inTry;
				}
			else if (anaTry.IsNotOk)
				{
				toReturn = anaTry;
				}
			else
				{
				// how many calculations got a valid result?
				if (inTry.Value == CyM0S8HsiomSel.GPIO) // Can be Input to be an Output
					{
					if (outTry.Value == CyM0S8HsiomSel.GPIO)
						{
						toReturn = anaTry; // must be gpio or ana
						}
					else if (anaTry.Value == CyM0S8HsiomSel.GPIO || outTry.Value == anaTry.Value)
						{
						toReturn = outTry; // must be output
						}
					else
						{
						toReturn = GenerateConflictingHSIOMErr(outTry.Value, anaTry.Value);
						}
					}
				else
					{
					// There are routings
					if (inTry.Value == outTry.Value && inTry.Value == anaTry.Value) // Needs all three to match
						{
						toReturn = inTry; // all same
						}
					else if (outTry.Value == CyM0S8HsiomSel.GPIO || inTry.Value == outTry.Value)
						{
						if (anaTry.Value == CyM0S8HsiomSel.GPIO)
							{
							toReturn = inTry; // route or gpio
							}
						else
							{
							toReturn = GenerateConflictingHSIOMErr(inTry.Value, anaTry.Value);
							}
						}
					else if (inTry.Value == anaTry.Value)
						{
						toReturn = GenerateConflictingHSIOMErr(inTry.Value, outTry.Value);
						}
					else
						{
						toReturn = GenerateConflictingHSIOMErr(inTry.Value, outTry.Value, anaTry.Value);
						}
					}
				}

			return toReturn;
			}

		/// <summary>
		/// Tries the get FFB hsiom info.
		/// </summary>
		/// <param name="pad">The pad.</param>
		/// <param name="ff">The ff.</param>
		/// <returns></returns>
		private CyRsltOrErr<CyM0S8HsiomSel> TryGetFfbHsiomInfo(CyPad pad, CyFixedFunction ff)
			{
			return ToHsiomIdx(Params.TryGetFfbHsiomInfo(pad, ff));
			}

		/// <summary>
		/// Gets the port select val for output pin.
		/// </summary>
		/// <param name="io">The io.</param>
		/// <param name="ioPad">ioPad for checking pad can only be attached to a limited number of DSI/PA signals</param>
		/// <returns></returns>
		private CyRsltOrErr<CyM0S8HsiomSel> GetPortSelectValForOutputPin(CyPkIOBox io, CyPad ioPad)
			{
			CyM0S8HsiomSel result = CyM0S8HsiomSel.GPIO;
			CyRsltOrErr<CyM0S8HsiomSel> errorOrResult = null;
			CyPkIOCell cell = io.Carrying as CyPkIOCell;
			// True when this cell's input comes from the port's Smart IO. Such a cell counts as
			// having more than one connection and does not count as loopback.
			bool hasmoreThanOneConnections = cell != null && (cell.Input != null) &&
									(cell.Input.Source.Comp is CyP4SmartIoCell); // Is the Smart IO connected to this io cell
			CySignal inSignal;

			CyPkFixedFunctionBlockBox portSmartio = GetFFBAt(CyPkFFBLocation.FFBType.SMARTIO, ioPad.Port);
			// A direct input from anything except Smart IO takes priority. Otherwise the data-in
			// line of the Smart IO carried on this port is used.
			if (cell != null && cell.Input != null && !(cell.Input.Source.Comp is CyP4SmartIoCell))
				{
				// Input Signal -- could be smartIo input
				inSignal = cell.Input;
				}
			else if (portSmartio != null && portSmartio.IsCarryingCell)
				{
				inSignal = ((CyP4SmartIoCell) portSmartio.Carrying).GetDataIn(ioPad.PortPin);
				}
			else
				{
				inSignal = null;
				}

			// Burned pins go to their dedicated CPUSS or SRSS function before any signal routing
			// is considered. SWD first tries the data line, then the clock line.
			if (io.Burned == CyPkIOBox.BurnReason.SWDDebugEnabled)
				{
				errorOrResult = TryGetFfbHsiomInfo(ioPad, new CyFixedFunction("CPUSS", 0, "swd_data"));
				if (errorOrResult.IsNotOk)
					{
					errorOrResult = TryGetFfbHsiomInfo(ioPad, new CyFixedFunction("CPUSS", 0, "swd_clk"));
					}
				}
			else if (io.Burned == CyPkIOBox.BurnReason.ExtClkEnabled)
				{
				errorOrResult = TryGetFfbHsiomInfo(ioPad, new CyFixedFunction("SRSS", 0, "ext_clk"));
				}
			else if (io.Burned == CyPkIOBox.BurnReason.ExtWakeup)
				{
				errorOrResult = TryGetFfbHsiomInfo(ioPad, new CyFixedFunction("SRSS", 0, "wakeup"));
				}

			//--------------------------------------------------------------------
			// If this is the dedicated pin for a kHz or MHz crystal, then set
			// HSIOM mode to GPIO.
			//--------------------------------------------------------------------
			else if (io.Burned == CyPkIOBox.BurnReason.KhzXtalEnabled ||
			         io.Burned == CyPkIOBox.BurnReason.MhzXtalEnabled)
				{
				result = CyM0S8HsiomSel.GPIO;
				}
			else if ((inSignal != null) || (cell != null))
				{
				CyPort ffOutPort = null;
				CyPkFFBCell ffBlockComp = null;
				int blockIndex = 0;
				if (inSignal != null)
					{
					ffOutPort = inSignal.Source;
					ffBlockComp = ffOutPort.Comp as CyPkFFBCell;
					if (ffBlockComp != null)
						{
						blockIndex = ((CyPkFFBLocation)ffBlockComp.Location).BlkId;
						}
					}
				if ((ffBlockComp) != null)
					{
					var type = ffBlockComp.FFBType.ToString();
					if (ffBlockComp is CyP4TcpwmCell &&
					    ((cell == null) || ((cell != null) && cell.UsesFFBDirectConnect)))
					{
					errorOrResult = TryGetHsiomSettingForConnection(this.Params, ioPad,
																	new CyFixedFunction(type, blockIndex, (string) ffOutPort.Name));
					}
				else if (ffBlockComp is CyP4UsbCell)
					{
					result = CyM0S8HsiomSel.GPIO; // Done already
					}
				else if (ffBlockComp is CyHobtoCSDCell)
					{
					var csdCell = ffBlockComp as CyHobtoCSDCell;
					if (csdCell.IsComparator)
						{
						errorOrResult = TryGetFfbHsiomInfo(ioPad, new CyFixedFunction(type, 0, "comp"));
						}
					else if ((csdCell.SenseOut == inSignal) || (csdCell.SenseIn == inSignal))
						{
						result = CyM0S8HsiomSel.GPIO;
						}
					else if (csdCell.Shield == inSignal)
						{
						result = CyM0S8HsiomSel.GPIO;
						}
					else if (csdCell.CMod == inSignal)
						{
						result = csdCell.IsCModCharge
							? CyM0S8HsiomSel.CSD_CMOD
							: CyM0S8HsiomSel.CSD_CMODADC;
						}
					else if (csdCell.CshTank == inSignal)
						{
						result = CyM0S8HsiomSel.AMUXB;
						}
					}
				else
					{
					string portName = (string) ffOutPort.Name;
					if (ffOutPort.PortDef.IsWide)
						{
						// Make sure there isn't an underscore in the portname itself (e.g. data_out_b_bus)
						portName = portName.Substring(0, portName.IndexOf('_'));
						}
					errorOrResult = TryGetFfbHsiomInfo(ioPad, new CyFixedFunction(type, blockIndex, portName));
					if (errorOrResult.IsNotOk)
						{
						// Gather additional terminations
						foreach (var term in CyPin.GetAdditionalTermsForFunction(type, ffOutPort.PortDef.Name))
							{
							errorOrResult = TryGetFfbHsiomInfo(ioPad, new CyFixedFunction(type, blockIndex, term));
							if (errorOrResult.IsOk)
								{
								break;
								}
							}
						}

					// When no fixed-function mapping exists, the pin falls back to DSI routing. It
					// uses the OE variant only when the cell has an OE signal.
					if (errorOrResult.IsNotOk)
						{
						bool ignore;
						result = cell != null && cell.GetOE(out ignore) != null
						         	? CyM0S8HsiomSel.DSI_OE
						         	: CyM0S8HsiomSel.GPIO_DSI;
						errorOrResult = new CyRsltOrErr<CyM0S8HsiomSel>(result);
						}
					}//end integration ff block
					}//end ffBlock not null
				else if (cell != null)
					{
					//------------------------------------------------------------
					// We are here if we deviated from solving the port's
					// connection requirement through its assumed FF Block.
					// Example: dsi_out drives the pin, but does NOT route to the FF
					// Block.  In this case we bypass the analog path.
					//------------------------------------------------------------
					bool loopbackActive;
					if (inSignal != null)
						{
						// Setting the OE analog-control bit means the routed analog switches own
						// OE, and this rules out DSI loopback.
						bool switchesUsed = (cell.HasRoutedAnalogControl &
						                     CyPkIOCell.AnalogControl.OE) != 0;
						loopbackActive = (!inSignal.IsOne || io.AmuxbusIndex < 0) &&
						                 !switchesUsed;
						}
					else
						{
						loopbackActive = (cell.OutputMode == CyPkIOCell.OutModeSetting.CLOCK) ||
						                 (cell.HWOutVisible && !hasmoreThanOneConnections);
						}

					//--------------------------------------------------------
					// If routable OE isn't available, use GpioDsi.
					//--------------------------------------------------------
					bool bypassFF = false;
					bool tmp;
					// Only a cell with OE whose OE is not under routed analog control bypasses to
					// an OE selection.
					if ((cell.GetOE(out tmp) != null) || cell.OEVisible)
						{
						bypassFF = ((cell.HasRoutedAnalogControl &
						             CyPkIOCell.AnalogControl.OE) == 0);
						}
					result = bypassFF
					         	? (loopbackActive
					         	   	? CyM0S8HsiomSel.DSI_OE
					         	   	: CyM0S8HsiomSel.OE)
					         	: (loopbackActive
					         	   	? CyM0S8HsiomSel.GPIO_DSI
					         	   	: CyM0S8HsiomSel.GPIO);

					//--------------------------------------------------------
					// handle additional constraint of
					// GpioDsi requiring GPIO_OUT_DATA == 0x00
					//--------------------------------------------------------
					CyRsltOrErr<CyM0S8HsiomSel> errorOrResultAna =
						GetPortSelectValForAnalogPin(io);
					// GPIO_DSI is overridden by any non-GPIO analog mux setting. The comment block
					// above gives the GPIO_DSI data constraint.
					if (result == CyM0S8HsiomSel.GPIO_DSI &&
					    errorOrResultAna.IsOk && errorOrResultAna.Value !=
					    CyM0S8HsiomSel.GPIO)
						{
						errorOrResult = errorOrResultAna;
						}
					}
				}

			// When no lookup ran, the local result is returned. It stays GPIO unless a branch set
			// it directly.
			return errorOrResult ?? new CyRsltOrErr<CyM0S8HsiomSel>(result);
			} // GetPortSelectVal

		/// <summary>
		/// Gets the port select val for input pin.
		/// </summary>
		/// <param name="io">The io.</param>
		/// <param name="ioPad">The io pad.</param>
		/// <returns></returns>
		private CyRsltOrErr<CyM0S8HsiomSel> GetPortSelectValForInputPin(CyPkIOBox io, CyPad ioPad)
			{
			//----------------------------------------------------------------
			// Return a CyRsltOrErr here so the caller can gather input/output/analog
			// results and validate they are the same.
			//----------------------------------------------------------------
			CyRsltOrErr<CyM0S8HsiomSel> errorOrResult = null;

			CyPkIOCell cell = io.Carrying as CyPkIOCell;
			CySignal outSignal;
			// The first feedback target decides whether the output goes to Smart IO. If it does,
			// the port's Smart IO data-out line is used instead.
			if (cell != null && cell.FB != null && ((cell.FB.Targets).Count > 0)
				&& !((cell.FB.Targets[0].Comp) is CyP4SmartIoCell))
				{
				// Out Signal...could be a SIO output that's connected to this port
				outSignal = cell.FB;
				}
			else
				{
				var smartioFfb = GetFFBAt(CyPkFFBLocation.FFBType.SMARTIO, ioPad.Port);
				if (smartioFfb != null)
					{
					outSignal = smartioFfb.IsCarryingCell
					            	? ((CyP4SmartIoCell) smartioFfb.Carrying).GetDataOut(ioPad.PortPin)
					            	: null;
					}
				else
					{
					outSignal = null;
					}
				}

			if (outSignal != null)
				{
				// Find a destination whose Comp is an FFB cell.
				CyPort ffInPort = null;
				CyPkFFBCell ffBlockComp = null;
				int blockIndex = 0;
				// Only the first target that is a fixed-function cell is considered. Later FFB
				// targets on the same signal are ignored.
				foreach (var port in outSignal.Targets)
					{
					ffBlockComp = port.Comp as CyPkFFBCell;
					if (ffBlockComp != null)
						{
						blockIndex = ((CyPkFFBLocation)ffBlockComp.Location).BlkId;
						ffInPort = port;
						break;
						}
					}

				// ffInPort is non-null whenever ffBlockComp is, since both are set together in the
				// loop above.
				if (ffBlockComp is CyP4TcpwmCell &&
				    ((cell == null) || ((cell != null) && cell.UsesFFBDirectConnect)))
					{
					errorOrResult = TryGetHsiomSettingForConnection(this.Params, ioPad,
																	new CyFixedFunction(CyPkFFBLocation.FFBType.TCPWM.ToString(), blockIndex,
																						(string) ffInPort.Name));
					}
				else if (ffBlockComp != null && CyPkMapInternal.IsPassInput(ffBlockComp.FFBType, ffInPort.PortDef.Name))
					{
					errorOrResult = TryGetPassInputTriggerSetting(ioPad);
					}
				else if ((ffBlockComp is CyPkCanCell) || (ffBlockComp is CyP4ScbCell))
					{
					var ff = ffBlockComp.FFBType.ToString();
					errorOrResult = TryGetFfbHsiomInfo(ioPad, new CyFixedFunction(ff, blockIndex, (string) ffInPort.Name));
					if (errorOrResult.IsNotOk)
						{
						// Gather additional terminations
						foreach (var term in CyPin.GetAdditionalTermsForFunction(ff, ffInPort.PortDef.Name))
							{
							errorOrResult = TryGetFfbHsiomInfo(ioPad, new CyFixedFunction(ff, blockIndex, term));
							if (errorOrResult.IsOk)
								{
								break;
								}
							}
						}
					}
				}
			// Input pins with no fixed-function connection need no particular setting and report
			// GPIO. GetPortSelectVal treats this as unconstrained.
			return errorOrResult ?? new CyRsltOrErr<CyM0S8HsiomSel>(CyM0S8HsiomSel.GPIO);
			} // GetPortSelectValForInputPin

		/// <summary>
		/// Tries the get pass input trigger setting.
		/// </summary>
		/// <param name="pad">The pad.</param>
		/// <returns></returns>
		private CyRsltOrErr<CyM0S8HsiomSel> TryGetPassInputTriggerSetting(CyPad pad)
			{
			foreach (var ff in pad.FixedFunctions)
				{
				if (ff.FFB == CyPkFFBLocation.FFBType.PASSBLOCK.ToString() &&
				    ff.Signal == "tr_gen_trig_in")
					{
					return TryGetHsiomSettingForConnection(this.Params, pad, ff);
					}
				}
			// Returns null when the pad lists no PASSBLOCK trigger function. The caller then falls
			// back to GPIO through its null check.
			return null;
			}

		/// <summary>
		/// Gets the port select val for analog pin.
		/// </summary>
		/// <param name="io">The io.</param>
		/// <returns></returns>
		private static CyRsltOrErr<CyM0S8HsiomSel> GetPortSelectValForAnalogPin(CyPkIOBox io)
			{
			// AMUX bus 0 maps to AMUXA and bus 1 maps to AMUXB. Any other index, including
			// negative for unconnected, maps to GPIO.
			int idx = io.AmuxbusIndex;
			switch (idx)
				{
				case 0: return new CyRsltOrErr<CyM0S8HsiomSel>(CyM0S8HsiomSel.AMUXA);
				case 1: return new CyRsltOrErr<CyM0S8HsiomSel>(CyM0S8HsiomSel.AMUXB);
				default: return new CyRsltOrErr<CyM0S8HsiomSel>(CyM0S8HsiomSel.GPIO);
				}
			}

		#endregion

		#region GenerateUdb and Dcc files

		/// <summary>
		/// Determines whether the specified ffb complement def is valid for arch.
		/// </summary>
		/// <param name="ffbCompDef">The ffb complement def.</param>
		/// <returns>
		/// 	<c>true</c> if the specified ffb complement def is valid for arch; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsValidFFBCompForArch(CyPkFFBCompDef ffbCompDef)
			{
			var ipInfo = this.DeviceNode.IpBlocks;

			switch (ffbCompDef.Name)
				{
				case "armcell":
				case "interrupt":
				case "logicalport":
				case "iocell":
				case "m0s8clockblockcell":
				case "m0s8clockgenblockcell":
				case "m0s8srsscell":
				case "m0s8cpusscell":
				case "m0s8iosscell":
					return true;
				case "p4tempcell":
				case "p4sarcell":
				case "p4passblockcell":
				case "p4abufcell":
					{
					// Every analog SAR-family cell is valid when any of these four pass or SAR
					// blocks is present. The version check on m0s8pass4a from the constructor does
					// not apply here.
					return ipInfo.GetIPBlockInfo("s8pass4al").HwCount > 0 ||
					       ipInfo.GetIPBlockInfo("m0s8pass4a").HwCount > 0 ||
					       ipInfo.GetIPBlockInfo("m0s8pass4b").HwCount > 0 ||
						   ipInfo.GetIPBlockInfo("m0s8sar").HwCount > 0;
					}
				case "p4lpcompcell":
				case "p4lpcompblockcell":
					{
					return ipInfo.GetIPBlockInfo("m0s8lpcomp").HwCount > 0;
					}
				case "p4halfuabcell":
				case "p4decimatorcell":
				case "p4rsbcell":
				case "p4prefcell":
				case "p4lnfecell":
					{
					return ipInfo.GetIPBlockInfo("m0s8pass4b").HwCount > 0;
					}
				case "p4blecell":
					{
					return ipInfo.GetIPBlockInfo("m0s8bless").HwCount > 0;
					}
				case "cancell":
					{
					return ipInfo.GetIPBlockInfo("m0s8can").HwCount > 0;
					}
				case "p4csdcell":
					{
					// CSD cells choose between the v1 and v2 IP block by the type of the component
					// definition.
					return !(ffbCompDef is CyHOBTOCompDefCSDv2Cell)
					       	? ipInfo.GetIPBlockInfo("m0s8csd").HwCount > 0
					       	: ipInfo.GetIPBlockInfo("m0s8csdv2").HwCount > 0;
					}
				case "p4csidac7cell":
				case "p4csidac8cell":
					return ipInfo.GetIPBlockInfo("m0s8csd").HwCount > 0;
				case "p4csidacV2cell":
					return ipInfo.GetIPBlockInfo("m0s8csdv2").HwCount > 0;
				case "m0s8lcdcell":
					{
					return ipInfo.GetIPBlockInfo("m0s8lcd").HwCount > 0;
					}
				case "m0s8scbcell":
					{
					return ipInfo.GetIPBlockInfo("m0s8scb").HwCount > 0;
					}
				case "smifcell":
					{
					return ipInfo.GetIPBlockInfo("m0s8smif").HwCount > 0;
					}
				case "ssccell":
					{
					return ipInfo.GetIPBlockInfo("m0s8ssc").HwCount > 0;
					}
				case "m0s8tcpwmcell":
					{
					return ipInfo.GetIPBlockInfo("m0s8tcpwm").HwCount > 0;
					}
				case "m0s8tsscell":
					return DeviceNode.IpBlocks.GetIPBlockInfo("m0s8tss").HwCount > 0;
				case "p4usbcell":
					{
					return ipInfo.GetIPBlockInfo("m0s8usbdss").HwCount > 0;
					}
				case "p4usbpdcell":
					{
					return ipInfo.GetIPBlockInfo("m0s8usbpd").HwCount > 0 ||
						   ipInfo.GetIPBlockInfo("mxusbpd").HwCount > 0;
					}
				case "p4wcocell":
					{
					return ipInfo.GetIPBlockInfo("m0s8wco").HwCount > 0;
					}
				case "p4excocell":
					{
					return ipInfo.GetIPBlockInfo("m0s8exco").HwCount > 0;
					}
				case "p4smartiocell":
					{
					// Smart IO counts as present only when the IOSS parameter exists and is
					// positive.
					int? PRGIONcount = ipInfo.GetIPBlockParamValue("m0s8ioss", 0, "PRGIO.PRGIO_NR");
					return PRGIONcount.HasValue ? PRGIONcount.Value > 0 : false;
					}
				case "p4cryptocell":
					{
					return ipInfo.GetIPBlockInfo("m0s8crypto").HwCount > 0;
					}
				case "p4sarmuxcell":
					{
					return false;
					}
				default:
					// Unlisted m0s8 and p4 cells are accepted by default. Every other name is
					// rejected.
					if ((ffbCompDef.Name.StartsWith("m0s8")) || (ffbCompDef.Name.StartsWith("p4")))
						{
						return true;
						}
					break;
				}
			return false;
			}

		#endregion

		#region ChipSarVref

		/// <summary>
		/// Gets the fixed ios for SAR.
		/// </summary>
		/// <param name="sarId">The SAR id.</param>
		/// <returns></returns>
		public override CyRsltOrErr<CyPkIOBoxLocation> GetFixedIosForSAR(int sarId)
			{
			CyPkIOBoxLocation io = null;
			// The SAR ext-vref pin is looked up only when that SAR's FFB exists. Otherwise an
			// error is returned.
			if (GetFFBAt(CyPkFFBLocation.FFBType.SAR, sarId) != null)
				{
				io = this.m_pinLocSarExtVref[sarId];
				}
			if (io == null)
				{
				return new CyRsltOrErr<CyPkIOBoxLocation>(new CyErr("Could not find SAR pin"));
				}
			return new CyRsltOrErr<CyPkIOBoxLocation>(io);
			}
		#endregion

		#region UDB Switches.
		/// <summary>
		/// Gets the block containing the UDBIF registers.
		/// </summary>
		/// <returns>block containing the UDBIF registers.</returns>
		public virtual CyBlockInst GetUdbifBlock()
			{
			CyBlockRegMap regMap = DeviceNode.RegisterMap;
			ICyDcIpBlocks ipInfo = DeviceNode.IpBlocks;

			CyBlockInst udbifBlock = null;

			if (ipInfo.GetIPBlockInfo("m0s8udbif").HwCount != 0)
				{
				udbifBlock = regMap.GetElementByFullName("UDB_UDBIF") as CyBlockInst;
				}
			else if (ipInfo.GetIPBlockInfo("m0s8udb").HwCount != 0)
				{
				udbifBlock = regMap.GetElementByFullName("UDB_UDB") as CyBlockInst;
				}
			return udbifBlock;
			}

		/// <summary>
		/// Enables the UDB array for P4 architecture.
		/// </summary>
		/// <param name="indent">The indent.</param>
		/// <returns>C code string enabling the UDB array.</returns>
		public override string GenUDBArrayEnable(string indent)
			{
			StringBuilder sb = new StringBuilder();

			bool AreUdbsUsed = this.AreUdbsUsed();
			string comment = string.Format("/* Enable{0} digital routing */", AreUdbsUsed ? " UDB array and" : string.Empty);
			sb.Append(indent).AppendLine(comment);

			CyBlockInst udbifBlock = GetUdbifBlock();

			// udbifBlock is null when the device has neither m0s8udbif nor m0s8udb.
			CyRegister bankCtlReg = udbifBlock.GetRegisterByName("BANK_CTL");
			CyRegField routeEnField = bankCtlReg.GetFieldByName("ROUTE_EN");
			CyRegField bankEnField = bankCtlReg.GetFieldByName("BANK_EN");
			// ROUTE_EN and BANK_EN are always set. PIPE and the wait settings are added only when
			// UDBs are in use.
			uint bankCtlMask = routeEnField.Mask | bankEnField.Mask;
			if (AreUdbsUsed)
				{
				CyRegField pipeField = bankCtlReg.GetFieldByName("PIPE");
				bankCtlMask |= pipeField.Mask;

				if ((this.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8udbif").HwCount != 0) ||
				    (DeviceNode.IpBlocks.GetIPBlockInfo("m0s8udb").HwCount != 0))
					{
					CyRegister waitCfgReg = udbifBlock.GetRegisterByName("WAIT_CFG");
					CyRegField wrWaitField = waitCfgReg.GetFieldByName("WR_CFG_WAIT");
					CyRegField rdWrkWaitField = waitCfgReg.GetFieldByName("RD_WRK_WAIT");
					uint waitRegValue = 0;

					// The mask clears both wait fields. The value then sets each to 1, so other
					// WAIT_CFG bits are kept.
					uint waitMask = unchecked((byte) ~(wrWaitField.Mask | rdWrkWaitField.Mask));

					waitRegValue = waitCfgReg.SetField(waitRegValue, wrWaitField, 1);
					waitRegValue = waitCfgReg.SetField(waitRegValue, rdWrkWaitField, 1);

					sb.Append(indent);
					sb.AppendFormat("CY_SET_XTND_REG8((void *){0}, (uint8)((CY_GET_XTND_REG8((void *){0}) & 0x{1:X2}u) | 0x{2:X2}u));",
					                waitCfgReg.ShortDefineAddress, waitMask, waitRegValue);
					sb.AppendLine();
					}
				}

			sb.Append(indent);
			sb.AppendFormat("CY_SET_XTND_REG8((void *){0}, (uint8)(CY_GET_XTND_REG8((void *){0}) | 0x{1:X2}u));",
			                bankCtlReg.ShortDefineAddress, bankCtlMask);
			sb.AppendLine();

			return sb.ToString();
			}

		/// <summary>
		/// A utility routine that parses a port's I/Os to see if the HF or PDCx clocks are used.
		/// </summary>
		/// <param name="port">The port.</param>
		/// <param name="hfClock">set to true if any IO cell uses HF_CLK.</param>
		/// <param name="dclks">holds a bitmask of which digital clocks are used.</param>
		/// <returns></returns>
		private void PortClocksUsed(CyM0S8IOPort port, out bool hfClock, out byte dclks)
			{
			hfClock = false;
			dclks = 0x0; // Default to PDCx bits being unused.
			for (int i = 0; i < this.Params.NumIoBoxesPerPort; i++)
				{
				CyPkIOBox io = port.GetIo(i);
				CyPkIOBox io3 =  io;
				if ((io != null) && (io3).IsCarryingCell)
					{
					CyPkIOCell cell = io3.CarriedAsCell as CyPkIOCell;

					if (cell.InSyncNeeded)
						UpdateUsedClocks(port.PAClockInputSource, ref hfClock, ref dclks);

					if (cell.OutSyncNeeded || (cell.OESyncOption == CyPkIOCell.SyncSetting.SYNC) ||
					    (cell.OutputMode == CyPkIOCell.OutModeSetting.CLOCK))
						UpdateUsedClocks(port.PAClockOutputSource, ref hfClock, ref dclks);
					}
				}
			}

		/// <summary>
		/// Utility routine to update flags based on a port adapter clock source
		/// </summary>
		/// <param name="src">The src.</param>
		/// <param name="hfClock">Set to true if PA_CLK_SRC is HF_CLK</param>
		/// <param name="dclks">bitmask holding which digital clocks are used.</param>
		private void UpdateUsedClocks(CyM0S8IOPort.PortAdapterClockSource src, ref bool hfClock, ref byte dclks)
			{
			switch (src)
				{
				case CyM0S8IOPort.PortAdapterClockSource.HF_CLK:
					hfClock = true;
					break;
				case CyM0S8IOPort.PortAdapterClockSource.DCLK_0:
				case CyM0S8IOPort.PortAdapterClockSource.DCLK_1:
				case CyM0S8IOPort.PortAdapterClockSource.DCLK_2:
				case CyM0S8IOPort.PortAdapterClockSource.DCLK_3:
				case CyM0S8IOPort.PortAdapterClockSource.DCLK_4:
				case CyM0S8IOPort.PortAdapterClockSource.DCLK_5:
				case CyM0S8IOPort.PortAdapterClockSource.DCLK_6:
				case CyM0S8IOPort.PortAdapterClockSource.DCLK_7:
					// fold all the dclks into a bitmask based on the #
					dclks = (byte)(dclks | (1 << (byte)src));
					break;
				}
			}

		/// <summary>
		/// Generates the UDB bank ctrl.
		/// </summary>
		/// <param name="bitstream">CyConfigBits structure to populate.</param>
		protected override void GenerateUdbBankCtrl(CyConfigBits bitstream)
			{
			CyBlockRegMap regMap = this.Params.Device.RegisterMap;
			var ccgFfb = (CyPkFixedFunctionBlockBox) GetFFBAt(CyPkFFBLocation.FFBType.CLK_GEN, 0);
			var ccg = ccgFfb.CarriedAsCell as CyM0S8ClockGenBlockCell;
			var interconnect = regMap.GetElementByFullName("UDB_BCTL0") as CyBlockInst;

			// Set the registers to be filled in
			var bankDRV = interconnect.GetRegisterByName("DRV");
			var bankBOTSEL = interconnect.GetRegisterByName("BOTSEL_L");
			var bank_drv_sec = new CyConfigBitsSection(
				bankDRV.AddressName,
				bankDRV, CyDevSection.COMPDEF,
				ConfigBitsWordSize.k32BitWord,
				3);

			var bank_botsel_sec = new CyConfigBitsSection(
				bankBOTSEL.AddressName,
				bankBOTSEL, CyDevSection.COMPDEF, ConfigBitsWordSize.k32BitWord, 12);

			// This appends the results to the bit stream
			bitstream.Append(bank_drv_sec);
			bitstream.Append(bank_botsel_sec);

			// Get the registers for clocking the matrices
			var globalClockRegister = interconnect.GetRegisterByName("MDCLK_EN");
			var pipeClockRegister = interconnect.GetRegisterByName("MBCLK_EN");

			ccg.ApplyClockGenBlockBits(bank_drv_sec, bank_botsel_sec,
			                           (this.DB as CyPkDB).DWRMgr
			                           	.GetResourceModel<CyM0S8ClockModel>(CyResourceType.CY_CLOCKS));

			foreach (var port in Ports)
				{
				// There are quad clocks to be determined for the ports.
				var qClockEnReg = "QCLK_EN" + ((CyM0S8IOPort) port).QuadrantNumber;
				var qClockEnRegister = interconnect.GetRegisterByName(qClockEnReg);

				byte DCLKs;
				bool HF_CLK;
				PortClocksUsed((CyM0S8IOPort)port, out HF_CLK, out DCLKs);
				if (HF_CLK)
					{
					// HF_CLK enables bit 0 of MBCLK_EN and bit 0 of the byte after the port's
					// quadrant QCLK_EN.
					bank_drv_sec.SetBit((int)(pipeClockRegister.Address - bankDRV.Address), 0, true);
					bank_botsel_sec.SetBit((int)(qClockEnRegister.Address - bankBOTSEL.Address) + 1, 0, true);
					}
				if (DCLKs != 0)
					for (var x = 0; x < 8; x++)
						{
						if ((DCLKs & (0x01 << x)) != 0)
							{
							bank_drv_sec.SetBit((int)(globalClockRegister.Address - bankDRV.Address), x, true);
							bank_botsel_sec.SetBit((int)(qClockEnRegister.Address - bankBOTSEL.Address), x, true);
							}
						}
				} // end each port

			// Enable the clocks used by each UDB in use.
			foreach (CyPkUdb udb in m_udbs)
				{
				if (udb.InUse)
					{
					// Four UDBs share a quadrant. UDB 9 uses QCLK_EN2.
					int quadId = udb.UdbNumber / 4;
					var qClockEnReg = "QCLK_EN" + quadId;
					var qClockEnRegister = interconnect.GetRegisterByName(qClockEnReg);

					var clks = udb.ClocksUsed();
					foreach (var clock in clks)
						{
						// The design's clock bus is handled like HF_CLK in the pipe-clock bits.
						// Other digital global clocks set the bit given by their clock ID.
						if ((this.Design.DB.MappedDesign as CyPkDesignMapped).ClkBus == clock)
							{
							bank_drv_sec.SetBit((int)(pipeClockRegister.Address - bankDRV.Address), 0, true);
							bank_botsel_sec.SetBit((int)(qClockEnRegister.Address - bankBOTSEL.Address) + 1, 0, true);
							}
						else if (clock.IsGlobalClock && !clock.IsAnalogClock)
							{
							bank_drv_sec.SetBit((int)(globalClockRegister.Address - bankDRV.Address),
							                    clock.ClockId, true);
							bank_botsel_sec.SetBit((int)(qClockEnRegister.Address - bankBOTSEL.Address),
							                       clock.ClockId, true);
							}
						}
					}
				}
			}

		/// <summary>
		/// Generate the FT clock headers.
		/// </summary>
		/// <param name="cgDict">the cg dictionary.</param>
		public override void GenerateChipClockHeaders(Dictionary<string, string> cgDict)
			{
			var dwrMgr = (this.Design.DB as CyPkDB).DWRMgr;
			var clockRm = dwrMgr.GetResourceModel<CyHobtoClockModel>(CyResourceType.CY_CLOCKS);

			// The HFCLK and SYSCLK headers are each added only when the clock model knows their
			// ID.
			if (clockRm.IsKnownClockID("413DE2EF-D9F2-4233-A808-DFAF137FD877")) // HFCLK GUID
				{
				var ckInfo = clockRm.GetClockInfo2QueryByID("413DE2EF-D9F2-4233-A808-DFAF137FD877");
				AddClkHeader(ckInfo, cgDict, "HFCLK", "BCLK_");
				}
			if ((clockRm.IsKnownClockID("5A84F528-323D-4eda-8141-58D504D70A4B"))) // SYSCLK GUID
				{
				var ckInfo = clockRm.GetClockInfo2QueryByID("5A84F528-323D-4eda-8141-58D504D70A4B");
				AddClkHeader(ckInfo, cgDict, "SYSCLK", "BCLK_");
				}
			}
		#endregion

		#region dcc file utility
		/// <summary>
		/// Generates the analog pump enable API.
		/// </summary>
		/// <param name="prefix">The prefix.</param>
		/// <param name="indent">The indent.</param>
		/// <param name="headerInfo">The header info.</param>
		/// <returns></returns>
		public override string GenAnalogPumpEnableAPI(string prefix, string indent, out string headerInfo)
			{
			// No code or header is generated without a device node or when no SAR pump is needed.
			if (this.DeviceNode == null)
				{
				headerInfo = string.Empty;
				return string.Empty;
				}
			else if (!this.IsSarPumpNeeded)
				{
				headerInfo = string.Empty;
				return string.Empty;
				}

			StringBuilder sb = new StringBuilder();

			const string regReadSyntax = "CY_GET_XTND_REG32((void *)({0}));";
			const string regWriteSyntax = "CY_SET_XTND_REG32((void *)({0}), regValue);";
			string methodSyntax = string.Format("void {0}(uint8 enabled)", SetAnalogRoutingPumpsMethodName);

			headerInfo = string.Format("extern {0};{1}", methodSyntax, Environment.NewLine);

			sb.AppendFormat(@"
/*******************************************************************************
* Function Name: {0}
********************************************************************************
*
* Summary:
* Enables or disables the analog pumps feeding analog routing switches.
* Intended to be called at startup, based on the Vdda system configuration;
* may be called during operation when the user informs us that the Vdda voltage crossed the pump threshold.
*
* Parameters:
*  enabled - 1 to enable the pumps, 0 to disable the pumps
*
* Return:
*  void
*
*******************************************************************************/
",
			              SetAnalogRoutingPumpsMethodName);
			sb.AppendFormat("{0}{1}{2}", prefix, methodSyntax, Environment.NewLine);

			sb.AppendLine(prefix + "{");
			// regValue is declared only on the first register's read. Later registers reuse it,
			// and a blank line goes between their blocks.
			bool first = true;
			foreach (var regName in this.PumpRegNames)
				{
				if (!first)
					{
					sb.AppendLine();
					}

				var pumpReg = (CyRegister)(DeviceNode.RegisterMap.GetElementByFullName(regName));
				var pumpEnableField = pumpReg.GetFieldByName(this.PumpFieldName);

				int flagValue = 0x00;
				// The flag is the ENABLED field's single bit. An offset of 30 gives 0x40000000.
				flagValue |= 1 << (int) pumpEnableField.Offset;

				sb.AppendLine(prefix + indent + (first ? "uint32 " : string.Empty) + "regValue = " + string.Format(regReadSyntax, pumpReg.ShortDefineAddress));
				first = false;
				sb.AppendLine(prefix + indent + "if (enabled != 0u)");
				sb.AppendLine(prefix + indent + "{");
				sb.AppendLine(prefix + indent + indent + string.Format("regValue |= 0x{0:X8}u;", flagValue));
				sb.AppendLine(prefix + indent + "}");
				sb.AppendLine(prefix + indent + "else");
				sb.AppendLine(prefix + indent + "{");
				sb.AppendLine(prefix + indent + indent + string.Format("regValue &= ~0x{0:X8}u;", flagValue));
				sb.AppendLine(prefix + indent + "}");
				sb.AppendLine(prefix + indent + string.Format(regWriteSyntax, pumpReg.ShortDefineAddress));
				}

			CyRegister pumpClockReg;
			if (this.IsPumpSelNeeded)
				{
				pumpClockReg = (CyRegister)(DeviceNode.RegisterMap.GetElementByFullName(this.PumpClkReg));

				int cfgValue = this.GetIMOCfgVal(pumpClockReg);
				// The clock-register block is skipped when no pump clock bits apply. It also runs
				// after the pump loop, so it reuses the regValue declared there.
				if (cfgValue != 0x00)
					{
					sb.AppendLine(prefix + indent + "regValue = " + string.Format(regReadSyntax, pumpClockReg.ShortDefineAddress));
					sb.AppendLine(prefix + indent + "if (enabled != 0u)");
					sb.AppendLine(prefix + indent + "{");
					sb.AppendLine(prefix + indent + indent + string.Format("regValue |= 0x{0:X8}u;", cfgValue));
					sb.AppendLine(prefix + indent + "}");
					sb.AppendLine(prefix + indent + "else");
					sb.AppendLine(prefix + indent + "{");
					sb.AppendLine(prefix + indent + indent + string.Format("regValue &= ~0x{0:X8}u;", cfgValue));
					sb.AppendLine(prefix + indent + "}");
					sb.AppendLine(prefix + indent + string.Format(regWriteSyntax, pumpClockReg.ShortDefineAddress));
					}
				}
			sb.AppendLine("}").AppendLine();
			return sb.ToString();
			}

		/// <summary>
		/// Gets the imo CFG val.
		/// </summary>
		/// <param name="pumpClockCfg">The pump clock CFG.</param>
		/// <returns></returns>
		protected virtual int GetIMOCfgVal(CyRegister pumpClockCfg)
			{
			int cfgValue = 0x00;

			var pumpClockField = pumpClockCfg.GetFieldByName(this.PumpClkField);
			var pumpClkValue = pumpClockField.GetRegFieldValue(this.PumpSelVal.ToString());
			if (pumpClkValue != null)
				{
				// The PUMP_SEL value is shifted to its field offset. The value is truncated to a
				// byte before the shift.
				cfgValue |= (byte) pumpClkValue.Value << (int) (pumpClockField.Offset);
				}

			// DBL and CLK36 each add their own enable bit, but only when the register has that
			// field.
			if (this.PumpSelVal == CyM0S8ClockBlockCell.PumpSelValue.DBL)
				{
				CyRegField DblBitField = pumpClockCfg.GetFieldByName("EN_CLK2X");
				if (DblBitField != null)
					{
					cfgValue |= 1 << (int) (DblBitField.Offset);
					}
				}
			else if (this.PumpSelVal == CyM0S8ClockBlockCell.PumpSelValue.CLK36)
				{
				CyRegField ClockBitField36 = pumpClockCfg.GetFieldByName("EN_CLK36");
				if (ClockBitField36 != null)
					{
					cfgValue |= 1 << (int) (ClockBitField36.Offset);
					}
				}
			return cfgValue;
			}
		#endregion

		#region Analog pump code

		//method to generate code in .c file for each chip
		/// <summary>
		/// Generates the code to initialize the analog pumps.
		/// </summary>
		/// <param name="prefix">The prefix.</param>
		/// <returns></returns>
		public override string GenInitializeAnalogPumps(string prefix)
			{
			if (!IsSarPumpNeeded)
				{
				return string.Empty;
				}
			// When the pumps are needed but not auto-started, the code emits only a comment and no
			// call.
			if (!IsPumpAutoStart)
				{
				return prefix + "/* Variable VDDA is selected; no pumps are enabled by default */" + Environment.NewLine;
				}
			return prefix + "SetAnalogRoutingPumps(1);" + Environment.NewLine;
			}
		#endregion

		#region CreateBoxes, FFB

		/// <summary>
		/// Creates the boxes.
		/// </summary>
		protected override void CreateBoxes()
			{
			base.CreateBoxes();

			for (int i = 0; i < this.Params.NumPorts; i++)
				{
				CyM0S8IOPort port = (CyM0S8IOPort)m_ports[i];
				port.ConnectPA_DSI();
				}

			// m_triggerHod stays null unless CreateHodsAndBusesDMA has run.
			if (m_triggerHod != null)
				{
				m_triggerHod.ConnectTriggerMuxes();
				}
			}

		/// <summary>
		/// Creates the boxes FFB.
		/// </summary>
		protected override void CreateBoxesFFB()
			{
			base.CreateBoxesFFB();

			// A WCO or EXCO FFB is added only when the device lists the IP block and no FFB of
			// that type exists yet.
			if (this.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8wco") != null)
				{
				if (!this.m_ffbHods.ContainsKey(CyPkFFBLocation.FFBType.WCO_BLOCK))
					{
					var wcoFfBlockLoc = new CyPkFFBLocation(this.Location.ChipId, CyPkFFBLocation.FFBType.WCO_BLOCK, 0);
					this.CreateFFB(wcoFfBlockLoc, new CySortedDictionary<string, CyDSILocation>());
					}
				}
			
			if (this.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8exco") != null)
				{
				if (!this.m_ffbHods.ContainsKey(CyPkFFBLocation.FFBType.EXCO_BLOCK))
					{
					var excoFfBlockLoc = new CyPkFFBLocation(this.Location.ChipId, CyPkFFBLocation.FFBType.EXCO_BLOCK, 0);
					this.CreateFFB(excoFfBlockLoc, new CySortedDictionary<string, CyDSILocation>());
					}
				}
			}

		/// <summary>
		/// Creates the FFB hod.
		/// </summary>
		/// <param name="ffbType">Type of the FFB.</param>
		/// <returns></returns>
		protected override CyPkFFbHod CreateFFBHod(CyPkFFBLocation.FFBType ffbType)
			{
			CyPkFFbHod ffbHod;
			CyPkFFbHodLocation loc;
			switch (ffbType)
				{
				case CyPkFFBLocation.FFBType.TCPWM:
					{
					loc = new CyPkFFbHodLocation(this.Location, ffbType);
					ffbHod = new CyM0S8TCPWMHod(this, loc);
					break;
					}
				case CyPkFFBLocation.FFBType.PASSBLOCK:
					{
					// A PASSBLOCK request reuses an existing LPCOMPBLOCK HOD. If none exists, it
					// creates a pass HOD at the LPCOMPBLOCK location.
					if (!this.m_ffbHods.TryGetValue(CyPkFFBLocation.FFBType.LPCOMPBLOCK, out ffbHod))
						{
						loc = new CyPkFFbHodLocation(this.Location, CyPkFFBLocation.FFBType.LPCOMPBLOCK);
						ffbHod = new CyM0S8PassHod(this, loc);
						}
					break;
					}
				case CyPkFFBLocation.FFBType.CLK_GEN:
					{
					loc = new CyPkFFbHodLocation(this.Location, ffbType);
					ffbHod = new CyM0S8ClockGenHod(this, loc);
					break;
					}
				case CyPkFFBLocation.FFBType.LPCOMPBLOCK:
				default:
					ffbHod = base.CreateFFBHod(ffbType);
					break;
				}
			return ffbHod;
			}

		/// <summary>
		/// Checks whether the specific HOD (FFB) has a connection to Dsi index.
		/// </summary>
		/// <param name="ffbType">Type of the HOD.</param>
		/// <param name="blockIndex">Index into an HOD family, such as 2 for analog SAR #2.</param>
		/// <param name="signal">The name of the DSI signal, such as "trigger".</param>
		/// <param name="signalIndex">The index index of the signal if it is an array, such as "0" for "rdy_set<0>".</param>
		/// <returns>
		///   <c>true</c> if the specified FFB DSI connection exists; otherwise, <c>false</c>.
		/// </returns>
		public override bool FFBDSIConnectionExists(string ffbType, int blockIndex, string signal, int signalIndex = -1)
			{
			var sigNames = new List<string> { signal };
			sigNames.AddRange(CyPin.GetAdditionalTermsForFunction(ffbType, signal));
			var devParams = this.DeviceNode.DeviceParams;

			bool exists = sigNames.Exists(delegate(String sigName)
				{
				// TCPWM tr_in is checked against all fourteen indexed tr_in DSI locations, and
				// signalIndex is ignored.
				if (ffbType == CyPkFFBLocation.FFBType.TCPWM.ToString() && sigName == "tr_in")
					{
					return TCPWMInputsHaveDSI(blockIndex, devParams);
					}
				// A negative signalIndex means the signal is not an array and is looked up without
				// an index.
				var loc = (signalIndex >= 0) ?
							devParams.LocationOnDSI(ffbType, blockIndex, sigName, signalIndex) :
							devParams.LocationOnDSI(ffbType, blockIndex, sigName);
				return null != loc;

				});
			return exists;
			}

		/// <summary>
		/// Tells us if we can create an Hsiom switch to trigger the TCPWM.
		/// </summary>
		/// <param name="index">The index of the TCPWM block.</param>
		/// <param name="devParams"></param>
		/// <returns>
		///   <c>true</c> if the trigger has a DSI located at (TCPWM, index, tr_in<0> - tr_in<13>); otherwise, <c>false</c>.
		/// </returns>
		internal static bool TCPWMInputsHaveDSI(int index, CyDcDeviceParams devParams)
			{
			const int num_pads = 14;
			var ffName = CyPkFFBLocation.FFBType.TCPWM.ToString();
			for (int i = 0; i < num_pads; i++)
				{
				string sigName = String.Format("{0}<{1}>", "tr_in", i);
				var loc = devParams.LocationOnDSI(ffName, index, sigName);
				if (loc != null) return true;
				}
			return false;
			}

		#endregion

		#region Properties
		/// <summary>
		/// Used to get the register names for when an
		/// auto-gen file is created.
		/// </summary>
		/// <value>An array of strings with all of the filled in registers
		/// for generation into an auto-gen file.</value>
		protected virtual string[] PumpRegNames
			{
			get { return this.m_pumpClockReg; }
			}

		/// <summary>
		/// Gets the name of the pump field.
		/// </summary>
		/// <value>The name of the pump field.</value>
		protected virtual string PumpFieldName
			{
			get { return "ENABLED"; }
			}

		/// <summary>
		/// Access to the Pump Clock Register string w/o hard-coded string literals.
		/// </summary>
		/// <value>Pump Clock Register.</value>
		internal virtual string PumpClkReg
			{
			get { return "CLK_IMO_CONFIG"; }
			}

		/// <summary>
		/// Access to the pump clock field in the associated register
		/// without hardcoded strings.
		/// </summary>
		internal virtual string PumpClkField
			{
			get { return "PUMP_SEL"; }
			}

		/// <summary>
		/// Generally used for SAR.
		/// </summary>
		protected override int NumPumpTypes
			{
			get { return 3; }
			}

		/// <summary>
		/// Gets a value indicating whether this instance is an SAR pumpNeeded.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is SAR pump needed; otherwise, <c>false</c>.
		/// </value>
		public bool IsSarPumpNeeded
			{
			// m_pumpSettings is indexed by the PUMP_* constants. NumPumpTypes must stay at 3 to
			// cover them.
			get { return m_pumpSettings[PUMP_SAR]; }
			set { m_pumpSettings[PUMP_SAR] = value; }
			}

		/// <summary>
		/// Gets a value indicating whether this instance is pump sel needed.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is pump sel needed; otherwise, <c>false</c>.
		/// </value>
		public bool IsPumpSelNeeded
			{
			get { return m_pumpSettings[PUMP_SEL]; }
			set { m_pumpSettings[PUMP_SEL] = value; }
			}

		/// <summary>
		/// Gets a value indicating whether this instance is pump auto start.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is pump auto start; otherwise, <c>false</c>.
		/// </value>
		public bool IsPumpAutoStart
			{
			get { return m_pumpSettings[PUMP_AUTO_START]; }
			set { m_pumpSettings[PUMP_AUTO_START] = value; }
			}

		/// <summary>
		/// Gets or sets the pump sel val.
		/// </summary>
		/// <value>The pump sel val.</value>
		public CyM0S8ClockBlockCell.PumpSelValue PumpSelVal { get; set; }
		#endregion

		#region Routing
		/// <summary>
		/// Create the SJ arch generator.
		/// </summary>
		/// <returns>Architecture specific SJ routing implementation.</returns>
		protected internal override ICySjArchGenerator GetSjArchGen()
			{
			return new CyM0S8SjArchGenerator(DB as CyPkDB);
			}
		#endregion

		/// <summary>
		/// Determines whether [is valid Direct internal connection] [the specified source].
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="target">The target.</param>
		/// <returns>
		/// 	<c>true</c> if [is valid Direct internal connection] [the specified source]; otherwise, <c>false</c>.
		/// </returns>
		protected internal override bool IsValidDirectInternalConnection(CyPort source, CyPort target)
			{
			// A half-UAB and a decimator may connect directly in either direction. Every other
			// pair is left to the base rule.
			if (((source.Comp is CyP4HalfUabCell) && (target.Comp is CyP4DecimatorCell)) ||
				((source.Comp is CyP4DecimatorCell) && (target.Comp is CyP4HalfUabCell)))
				{
				return true;
				}
			return base.IsValidDirectInternalConnection(source, target);
			}

		}
	}
