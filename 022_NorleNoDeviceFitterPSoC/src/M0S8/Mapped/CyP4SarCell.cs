/*
 * Models a mapped SAR converter cell whose four analog ports, Vplus, Vminus, Vref and ExtVref, are
 * all routable inputs. ExtVref needs a dedicated REF pin. After mapping, analog capability is
 * removed from the pins it drives, and the design rule check requires that a fixed pin on it is
 * one the chip ties to some SAR. Header generation emits the SAR number, a list of register
 * addresses, shared mux defines and, when possible, a clock divider id. On chips with more than
 * one SAR, CoutCells follows Vplus and Vminus through SAR muxes to find a fixed pin, and from it
 * the SAR that pin belongs to.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
	// P4SarCell

	using NorleNo.Common.Base;
	using NorleNo.Common.Db.DeviceDb.Arch;
	using NorleNo.Common.Db.DeviceDb.Catalog;
	using NorleNo.Device.FitterPSoC.Common.Analog;
	using NorleNo.Device.FitterPSoC.Common.Arch;
	using NorleNo.Device.FitterPSoC.Common.Mapped;
	using NorleNo.Device.FitterPSoC.Common.Mapper;
	using NorleNo.Device.FitLib.DesignWideResources.Pins;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.InteropServices;

	[CyTypeMapper]
	[Guid("B8216DAF-2185-4403-8961-885CB39041A5")]
	[CySerializable(Version = 1)]
	internal class CyP4SarCell : CyHOBTOCell, ICyPkAnalogRoutingInfo, ICyPartitionPlacementInfo, ICyPkDRC, ICyPkCgSpecialCell, ICyDedicatedPinUser, ICyPostMappingFixup, ICyPkChainedCell
	{
		public const int DATA_WIDTH = 12;
		public const int CHAN_ID_WIDTH = 4;
		public const int ST_SEL_WIDTH = 2;

		public CyP4SarCell(DralaLix design, CyName name)
			: base(design, design.CompDefMgr.Locate("p4sarcell"), name)
		{
			// Empty on purpose
		}

		protected CyP4SarCell(CyArchiver ar)
			: base(ar)
		{
			// Empty on purpose
		}

		#region ICyChildCell Members

		public CyP4CompDefSarCell MyCompDef => (CyP4CompDefSarCell)CompDef;

		#endregion

		public CySignal Vplus => GetSignal(MyCompDef.Vplus);

		public CySignal Vminus => GetSignal(MyCompDef.Vminus);

		public CySignal Vref => GetSignal(MyCompDef.Vref);

		public CySignal ExtVref => GetSignal(MyCompDef.ExtVref);

		public CySignal SwCtrl { get { return GetSignal(MyCompDef.SwCtrl); } set { SetSignal(value, MyCompDef.SwCtrl); } }

		// ICyPkAnalogRoutingInfo interface implemenation
		public override void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
		{
			// The SAR only consumes analog signals, so the outputs set is left untouched.
			CyPkRoutingUtils.AddSignalToSet(inputs, Vplus);
			CyPkRoutingUtils.AddSignalToSet(inputs, Vminus);
			CyPkRoutingUtils.AddSignalToSet(inputs, Vref);
			CyPkRoutingUtils.AddSignalToSet(inputs, ExtVref);
		}
		#region ICyPartitionPlacementInfo implementation
		public bool ValidForPartitioning => true;
		#endregion

		#region ICyPostMappingFixup implementation

		/// <summary>
		/// Runs after mapping and applies only to ExtVref, the same port that NeedsDedicatedPin
		/// marks as needing a REF pin.
		/// </summary>
		public void PerformFixup()
		{
			RemoveAnalogCapabilityFromPins(ExtVref);
		}
		#endregion

		#region ICyPkDRC Members

		public void RunDRC(CyStsMsgMgr msgMgr, string appName)
		{
			CheckConnections(ExtVref, CheckPort, msgMgr, appName);
		}

		/// <summary>
		/// Checks each port reached from ExtVref. Muxes are followed, non-IO components are errors,
		/// unfixed pins pass, and a fixed pin must match a location the chip ties to a SAR this
		/// cell could use.
		/// </summary>
		private IEnumerable<CySignal> CheckPort(CyPort port, CyStsMsgMgr msgMgr, string appName)
		{
			if (port.Comp == this)
				return null;
			
			// pass through muxes are ok
			if (port.Comp is CyPkAmuxCell)
			{
				// Returning the mux's pass-through signals lets CheckConnections keep checking on
				// the far side of the mux.
				return (port.Comp as CyPkAmuxCell).PassThrough(port);
			}
			
			// next do fixed io's
			CyPkIOCell fio = port.Comp as CyPkIOCell;
			if (fio == null)
			{
				// Any load that is neither an amux nor an IO cell is an invalid ExtVref
				// connection.
				NorleNo.Device.FitterPSoC.Common.Analog.apr.InvalidSARExtVRefType(msgMgr, appName, port.Comp.Name);
				return null;
			}
			
			// non-fixed pins are not checked here

			if (!fio.IsFixed)
			{
				// A pin without a fixed location cannot conflict yet, so it is accepted here.
				return null;
			}
			// now go through and find sar's that are fixed
			CyPkIOBoxLocation fioLocation = fio.Location as CyPkIOBoxLocation;
			// Collects the fixed pin location for each SAR this cell may occupy. An unfixed cell
			// takes every SAR index from 0 to GetSarCount minus 1, and a fixed cell takes only its
			// own block id.
			HashSet<CyPkIOBoxLocation> fixedLocations = new HashSet<CyPkIOBoxLocation>();
			for (int i = 0; i < CyPkAnalogUtils.GetSarCount(Chip.DeviceNode); i++)
			{
				if (IsFixed && i != (Location as CyPkFFBLocation).BlkId)
				{
					continue;
				}

				var fixedFios = (Chip as CyPkChip).GetFixedIosForSAR(i);
				// A SAR whose lookup is not IsOk adds nothing. If no lookup succeeds, the set
				// stays empty and no error is raised.
				if (fixedFios.IsOk)
					fixedLocations.Add(fixedFios.Value);
			}

			// strigify to get a nece output
			if (fioLocation != null && fixedLocations.Count != 0 && !fixedLocations.Contains(fioLocation))
			{
				// For example, with allowed locations A and B and the pin at C, the message lists
				// "A, B" and names C.
				var temp = from p in fixedLocations select p.LocationForName;
				String str = String.Join(", ", temp);
				NorleNo.Device.FitterPSoC.Common.Analog.apr.SarExtpinLocationInvalid(msgMgr, appName, Name, str, fioLocation.LocationForName);
			}
			return null;
		}

		#endregion

		#region ICyPkCgSpecialCell Members

		/// <summary>
		/// Only a cell in a fixed function block box gets defines, keyed by hierName plus a suffix.
		/// Each Dictionary.Add throws on a repeated key.
		/// </summary>
		public void GenerateHeader(Dictionary<string, string> cgDict)
		{
			if (Carrier is CyPkFixedFunctionBlockBox == false)
				return;

			CyPkChip chip = Carrier.Chip as CyPkChip;
			int sarID = (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId;
			string hierName = CyRTLUtils.ConvertRTLNameToHierName(Name);

			// SAR number 1 looks up "SAR1". The plain name "SAR" is tried only when number 0 has
			// no "SAR0" element.
			CyBlockInst sar = chip.Params.Device.RegisterMap.GetElementByFullName("SAR" + sarID) as CyBlockInst;

			// special handling for first sar, fall back to base name
			if (sar == null && sarID == 0)
			{
				sar = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName("SAR");
			}

			// For example, sarID 2 is written as "2u".
			cgDict.Add(hierName + "__SAR_NUMBER", String.Format("{0}u", sarID));

			// Each group adds hierName + "__SAR_" + register name, mapped to that register's
			// ShortDefineAddress, in a fixed order.
			string regName = "CTRL";
			CyRegister reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "SAMPLE_CTRL";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "SAMPLE_TIME01";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "SAMPLE_TIME23";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "RANGE_THRES";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "RANGE_COND";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "DFT_CTRL";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);

			regName = "STATUS";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "INTR";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "INTR_SET";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "INTR_MASK";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "INTR_MASKED";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "SATURATE_INTR_SET";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "SATURATE_INTR";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "SATURATE_INTR_MASK";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "SATURATE_INTR_MASKED";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "RANGE_INTR";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "RANGE_INTR_SET";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "RANGE_INTR_MASK";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "RANGE_INTR_MASKED";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "INTR_CAUSE";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "PUMP_CTRL";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "WOUNDING";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			regName = "ANA_TRIM";
			reg = sar.GetRegisterByName(regName);
			cgDict.Add(hierName + "__SAR_" + regName, reg.ShortDefineAddress);
			// Defines for the SAR mux share this SAR block and the same hierName prefix.
			CyP4SarMuxCell.GenerateSharedDefines(cgDict, sar, Chip.DeviceNode, hierName);

			// clock divider stuff
			int divId = FindClockDivId(GetSignal(MyCompDef.Clock));
			// The define is added only when the clock is traced to a peripheral clock block. For
			// example, divId 5 is written as "0x00000005u".
			if (divId >= 0)
			{
				cgDict.Add(hierName + "__CLOCK_DIV_ID", string.Format("0x{0:X8}u", divId));
			}
		}

		/// <summary>
		/// Returns -1 when the signal is null or its source is not a CyM0S8PeriClockBlockCell.
		/// Otherwise the id is built from the DIVIDER type and the source offset.
		/// </summary>
		private int FindClockDivId(CySignal sig)
		{
			CyM0S8PeriClockBlockCell clockBlock;
			if (sig != null && (clockBlock = sig.Source.Comp as CyM0S8PeriClockBlockCell) != null)
			{
				return clockBlock.MakeDivId(CyPClkDistribution.ClockType.DIVIDER, sig.Source.Offset);
			}
			return -1;
		}


		#endregion
		#region ICyDedicatedPinUser Members

		/// <summary>
		/// Only ExtVref asks for a dedicated pin, of kind REF. Every other port returns NONE.
		/// </summary>
		public CyDedicatedPinNeed NeedsDedicatedPin(CyPortDef port)
		{
			if (port == MyCompDef.ExtVref)
				return CyDedicatedPinNeed.REF;

			return CyDedicatedPinNeed.NONE;
		}

		#endregion

		#region ICyPkChainedCell Members
		/// <summary>
		/// Yields at most one entry: an empty name paired with the first fixed IO cell whose pad
		/// maps to a SARMUX block. The list stays empty on single-SAR chips, when no such pin is
		/// found, or when this cell is fixed to a different SAR.
		/// </summary>
		public IEnumerable<Tuple<string, CyComp>> CoutCells
		{
			get
			{
				List<Tuple<string, CyComp>> p2 = new List<Tuple<string, CyComp>>();

				//check if we are doubles
				if (CyPkAnalogUtils.GetSarCount(Chip.DeviceNode) > 1)
				{
					// Holds the SARMUX instance taken from the first matching pin. Once it is set,
					// later pins no longer set whoAmI and are skipped.
					int mySar = -1;
					// The seen set keeps signals from being revisited when mux pass-throughs lead
					// back to a signal already walked, so the loop ends.
					HashSet<CySignal> seen = new HashSet<CySignal>();
					Queue<CySignal> work = new Queue<CySignal>();
					work.Enqueue(Vplus);
					work.Enqueue(Vminus);
					while (work.Count > 0)
					{
						var cur = work.Dequeue();
						if (cur == null || seen.Contains(cur))
							continue;

						seen.Add(cur);
						foreach (var port in cur.Targets)
						{
							int whoAmI = -1;
							var targetIo = port.Comp as CyPkIOCell;
							var ab = port.Comp as CyP4AbufCell;
							var mux = port.Comp as CyP4SarMuxCell;
							if (targetIo != null && targetIo.IsFixed && targetIo.Location != null)
							{
								var ioLoc = (CyPkIOBoxLocation)targetIo.Location;
								int realPort = ioLoc.RealPortId;
								int ioId = ioLoc.IoId;
								// find out what SAR is in the same ff block
								var ioPad = Chip.DeviceNode.PinPackage.GetPad(realPort, ioId);
								// Maps the pin's real port and IO id to a pad, then to the SARMUX
								// fixed function block on it. Inst gives the SAR number.
								var ff = ioPad.GetFFBFromPad(CyPkFFBLocation.FFBType.SARMUX.ToString());
								if (ff != null && mySar < 0)
								{
									whoAmI = ff.Inst;
								}
							}
							else if (ab != null && ab.IsFixed && ab.Location != null)
							{
								var loc = (CyPkFFBLocation)ab.Location;
								// we don't care here
							}
							else if (mux != null)
							{
								// go and "Visit" everything through the pass throughs
								foreach (var ppp in mux.PassThrough(port))
								{
									// Signals on the far side of a SAR mux join the breadth-first
									// walk, so pins behind a mux are found too.
									work.Enqueue(ppp);
								}
							}
							if (whoAmI >= 0)
							{
								// True when this cell is fixed to a block other than the one the
								// pin belongs to. For example, a cell fixed at 0 with a pin on
								// SARMUX 1 gives true.
								bool isFixed = whoAmI >= 0 && IsFixed && (Location as CyPkFFBLocation).BlkId != whoAmI;
								if (mySar < 0 && !isFixed)
								{
									mySar = whoAmI;
									p2.Add(new Tuple<string, CyComp>(String.Empty, port.Comp));
								}
								else
								{
									// A conflict discards any result and returns an empty list at
									// once.
									p2.Clear();
									return p2;
								}
							}
						}
					}
				}
				return p2;
			}
		}
		#endregion
	}
}
