namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Text;
	using System.Linq;

	using NorleNo.Common.Base;
	using NorleNo.Common.Db.GarreTec;
	using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;
	using NorleNo.Common.Db.DeviceDb.Arch;
	using NorleNo.Common.Db.DeviceDb.Catalog;
	using NorleNo.Common.ProjMgmt.DWR;
	using NorleNo.Device.FitLib.Tools.Router;
	using NorleNo.Device.FitterPSoC.Common.Arch;
	using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
	using NorleNo.Device.FitterPSoC.Common.Mapped;
	using NorleNo.Device.FitterPSoC.Common.Router;
	using NorleNo.Device.FitterPSoC.M0S8.Arch;
	using NorleNo.Device.FitterPSoC.MxS40;
	using NorleNo.Device.FitterPSoC.MxS40.Router;
	using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks;

	#endregion

	[DebuggerDisplay("Name={" + nameof(Name) + "}")]
	internal class CyMxS40SrssChip : CyHobtoChip
	{
		private CyMxS40TriggerHod m_triggerHod;
		private CyMxS40UdbArray m_udbArray;
		[CyNonSerializable]
		private int[,] m_udbNumbers;

		#region Constructors

		protected internal CyMxS40SrssChip(
			DralaLix design,
			CyLocation loc,
			CyPkChipParams chipParams,
			ICyDcDevice devNode)
			: base("CyMxS40SrssChip", design, loc, chipParams, devNode)
		{
		}

		#endregion

		protected override CyPkIOPort CreatePort(CyPkIOPortLocation loc, string name)
		{
			return new CyMxS40IOPort(this, loc, name, "GPIO_");
		}

		protected override void CreateHodsAndBuses()
		{
			// Need to create UDBArray HOD before before the base class so the rtl is generated before the clock gen
			// PPC replaces clock generators with clock muxes if there are no UDBs
			// ClockGen has rtl created in CyHod.GenerateFIXED
			if (DeviceNode.DeviceParams.NumDSIColumns > 0)
			{
				m_udbArray = new CyMxS40UdbArray(this, new CyPkUdbLocation(0, 0, 0));
			}
			else // Base class is going to create a ClockGen, that we need to move in front of the other clocks. We can get away with using a dummy clock gen though and still setup access to the ClockGen resource
			{
				// Only its constructor side effect against this chip is needed. The instance is
				// not kept in a field.
				new DummyClockGen(this, new CyPkFFBLocation(0, CyPkFFBLocation.FFBType.CLK_GEN, 0));
			}

			base.CreateHodsAndBuses();
		}

		/// <summary>
		/// Numbers the UDBs in pairs that snake through the grid. Each pair takes one column in
		/// rows r and r^1, moving right to left, then left to right on the next row up, and so on.
		/// For 2 rows by 2 columns the result is row 0 = {3, 0} and row 1 = {2, 1}. For 2 rows by 3
		/// columns it is row 0 = {5, 2, 1} and row 1 = {4, 3, 0}.
		/// </summary>
		protected internal static int[,] GetUdbNumbers(CyDcDeviceParams chipParams)
		{
			// The 'rows' and 'columns' are the FitLib terms
			int rows = chipParams.UDBRowsInChop;
			int columns = chipParams.UDBColumnsInChop;

			// Calculate the total number of UDBs
			int numUdbs = rows * columns;

			// True when the column count is even, not odd; it picks the starting row and how far
			// to step up after a right-hand wrap.
			bool isOdd = columns % 2 == 0;
			int[,] numbers = new int[rows, columns];
			for (var r = 0; r < rows; r++)
			{
				for (var c = 0; c < columns; c++)
				{
					// Any cell the walk never reaches keeps -1, so callers can tell it has no
					// number.
					numbers[r, c] = -1;
				}
			}

			int row = rows - (isOdd ? 2 : 1);
			int col = columns - 1;
			int delta = -1;
			for (var i = 0; i < numUdbs; i += 2)
			{
				numbers[row, col] = i;
				// Flipping the low bit moves between the two rows of a pair (0/1, 2/3), so both
				// numbers of a pair share a column.
				row ^= 1;
				numbers[row, col] = i + 1;
				col += delta;
				// Do we need to move up or down a row
				if (col < 0)
				{
					col = 0;
					delta = 1;
					row--;
				}
				else if (col >= columns)
				{
					col = columns - 1;
					delta = -1;
					// Passing the right edge turns the walk leftward. With an even column count it
					// moves up three rows, otherwise one row.
					row -= isOdd ? 3 : 1;
				}
			}

			return numbers;
		}

		protected override CyPkUdb CreateUDB(CyPkUdbLocation loc)
		{
			// The numbering is computed once, on the first UDB, and reused for the rest of the
			// array.
			if (m_udbNumbers == null)
			{
				m_udbNumbers = GetUdbNumbers(this.Params);
			}

			// The UDB block sits at the right of a DSI array that can be wider. For example, with
			// 6 DSI columns and 4 UDB columns the offset is 2, so location column 2 maps to
			// numbering column 0.
			int basacUdbArrayCol = Math.Max(Params.UDBColumnsInChop, Params.NumDSIColumns) - Params.UDBColumnsInChop;
			return new CyMxS40Udb(m_udbArray, loc, "udb", m_udbNumbers[loc.RowId, loc.ColId - basacUdbArrayCol]);
		}

		protected override CyPkFFbHod CreateFFBHod(CyPkFFBLocation.FFBType ffbType)
		{
			CyPkFFbHod retVal;
			CyPkFFbHodLocation ffbLocation = new CyPkFFbHodLocation(Location, ffbType);
			CyPkFFBLocation.FFBType f = ffbType;
			switch (f)
			{
				case CyPkFFBLocation.FFBType.CLK_GEN:
					retVal = new CyMxS40ClockGenHod(this, ffbLocation);
					break;

				case CyPkFFBLocation.FFBType.Clock:
					retVal = new CyMxS40ClockHod(this, ffbLocation);
					break;

				case CyPkFFBLocation.FFBType.SmartIO:
					retVal = new CyMxS40SmartIoHod(this, ffbLocation);
					break;

				case CyPkFFBLocation.FFBType.USB:
					retVal = new CyMxS40UsbHod(this, ffbLocation);
					break;

				case CyPkFFBLocation.FFBType.SCB:
					retVal = new CyMxS40ScbHod(this, ffbLocation);
					break;

				case CyPkFFBLocation.FFBType.TCPWM:
					retVal = new CyM0S8TCPWMHod(this, ffbLocation);
					break;

				default:
					// do base behavior
					retVal = base.CreateFFBHod(ffbType);
					break;
			}
			return retVal;
		}

		protected override CyPkIntrHod CreateInterruptHod(
			CyHod owner, CyPkIntrHodLocation loc, string ioInterruptName)
		{
			return new CyMxS40IntrHod(this, loc, ioInterruptName);
		}

		protected override void CreateHodsAndBusesDMA()
		{
			// At most one DRQ block is created, however many DMA channels the device has. With
			// zero channels none is created.
			int numHods = this.DeviceNode.DeviceParams.NumDmaChannels > 0 ? 1 : 0;

			m_drqs = new CyPkDrqHod[numHods];

			for (int i = 0; i < m_drqs.Length; i++)
			{
				CyPkDrqHodLocation drqLoc = new CyPkDrqHodLocation(Location, (byte)i);
				m_drqs[i] = new CyMxS40DrqHod(this, drqLoc, this.Params, "dmac_" + i);
			}

			// The trigger block is always created, even when there is no DMA.
			m_triggerHod = new CyMxS40TriggerHod(this,
				new CyPkTriggerHodLocation(Location.ChipId, 0));
		}

		public CyBlockInst GetUdbifBlock()
		{
			var ipBlocks = this.DeviceNode.IpBlocks;
			var regMap = this.DeviceNode.RegisterMap;
			return (CyBlockInst)regMap.GetElementByFullName(@"UDB_UDBIF");
		}

		/// <summary>
		/// This returns an empty string when there is no UDB array or when neither UDBs nor DSI are
		/// used.
		/// </summary>
		public string GenUDBArrayPowerUp(string indent)
		{
			var sb = new StringBuilder();
			if (m_udbArray != null && m_udbArray.AreUdbsOrDsiUsed)
			{
				sb.AppendLine(String.Format("{0}/* Power on the UDB array */", indent));
				string format = indent + "CY_SET_REG32(0x{0:X8}u, 0x{1:X8}u);" + Environment.NewLine;

				var pwr = (CyRegister)this.DeviceNode.RegisterMap.GetElementByFullName("CPUSS_UDB_PWR_CTL");
				uint addr = pwr.Address;
				var pwrMode = pwr.GetFieldByName("PWR_MODE");
				// The key field is written in the same 32-bit store as the power mode. The store
				// starts from zero, so every other field is cleared.
				uint value = pwr.SetField(0, pwrMode, pwrMode.GetRegFieldValue(@"ENABLED").Value);
				value = pwr.SetField(value, pwr.GetFieldByName(@"VECTKEYSTAT"), 0x5FA);
				sb.AppendFormat(format, addr, value);
			}
			return sb.ToString();
		}

		public override string GenUDBArrayEnable(string indent)
		{
			var sb = new StringBuilder();
			if (m_udbArray != null && m_udbArray.AreUdbsOrDsiUsed)
			{
				bool areUdbsUsed = AreUdbsUsed();

				var comment = String.Format(
						"/* Enable{0} digital routing */",
						areUdbsUsed ? " UDB array and" : String.Empty);
				sb.Append(indent).AppendLine(comment);
				
				var udbif = GetUdbifBlock();
				var bank = udbif.GetRegisterByName("BANK_CTL");
				var routeEn = bank.GetFieldByName("ROUTE_EN");
				uint mask = routeEn.Mask;
				{
					CyDWRMgr dwrmgr = ((NorleNo.Device.FitterPSoC.Common.Arch.CyPkDB)(Design.DB)).DWRMgr;
					var clockModel = dwrmgr.GetResourceModel<CyHobtoClockModel>(CyResourceType.Clock);
					var hfClk = clockModel.GetClockInfo<CyHobtoClockInfo>(CyMxS40ClockInfoHFCLK.GUIDS[0]);
					double clkFreq = CyFrequency.PeriodToFreq(hfClk.ActualPeriod).GetFrequencyIn(CyFrequency.MHZ_UNIT);
					// Above 50 MHz the UDB interface needs read wait cycles. The field is not
					// present on every device, so a missing field is skipped.
					if (clkFreq > 50) // Turn on wait cycles if clock is > 50MHz
					{
						var readWait = bank.GetFieldByName("READ_WAIT");
						if (readWait != null)
						{
							mask |= readWait.Mask;
						}
					}
					// Bank enable is only set when UDBs themselves are used. Digital routing alone
					// needs only ROUTE_EN.
					if (areUdbsUsed)
					{
						var bankEn = bank.GetFieldByName("BANK_EN");
						mask |= bankEn.Mask;
					}
				}
				sb.Append(indent);
				// This is a read-modify-write OR, so bits already set in BANK_CTL are kept.
				sb.AppendFormat("CY_SET_REG32((void *)0x{0:X8}u, CY_GET_REG32((void *)0x{0:X8}u) | 0x{1:X2}u);", bank.Address, mask);
				sb.AppendLine();
			}
			return sb.ToString();
		}

		/// <summary>
		/// UDB bank control and UDB configuration are not written into the bitstream for this chip.
		/// </summary>
		protected override void GenerateUdbBankCtrl(CyConfigBits bitstream)
		{
		}

		protected override CyConfigBits GenerateUdbConfig()
		{
			CyConfigBits retVal = new CyConfigBits();
			return retVal;
		}

		// Empty members to match the interface on the chip
		protected override int NumPumpTypes { get { return 0; } }
		public override string GenAnalogPumpEnableAPI(string prefix, string indent, out string headerInfo)
		{
			headerInfo = string.Empty;
			return string.Empty;
		}
		public override string GenInitializeAnalogPumps(string prefix)
		{
			return string.Empty;
		}

		protected internal override ICySjArchGenerator GetSjArchGen()
		{
			return new CyMxS40SjArchGenerator(this.DB as CyPkDB);
		}

		/// <summary>
		/// Returns whether this chip supports the given fixed-function block. Block types backed by
		/// an IP block are accepted only when that block has at least one hardware instance.
		/// </summary>
		public override bool IsValidFFBCompForArch(CyPkFFBCompDef ffbCompDef)
		{
			var ipBlocks = this.DeviceNode.IpBlocks;
			if (Enum.TryParse(ffbCompDef.Name, out CyPkFFBLocation.FFBType ffbType))
			{
				CyPkFFBLocation.FFBType f = ffbType;
				switch (f)
				{
					case CyPkFFBLocation.FFBType.LVD:
					case CyPkFFBLocation.FFBType.PICU:
					case CyPkFFBLocation.FFBType.PM:
					case CyPkFFBLocation.FFBType.SC:
					case CyPkFFBLocation.FFBType.SPC:
					case CyPkFFBLocation.FFBType.Timer:
					case CyPkFFBLocation.FFBType.VIDAC:
					case CyPkFFBLocation.FFBType.OpAmp:
					case CyPkFFBLocation.FFBType.Abuf:
					case CyPkFFBLocation.FFBType.CsAbuf:
					case CyPkFFBLocation.FFBType.Amux:
					case CyPkFFBLocation.FFBType.Vref:
					case CyPkFFBLocation.FFBType.LPF:
					case CyPkFFBLocation.FFBType.SAR:
					case CyPkFFBLocation.FFBType.ANAIF:
					case CyPkFFBLocation.FFBType.TimingFault:
					case CyPkFFBLocation.FFBType.SSC:
					case CyPkFFBLocation.FFBType.TSS4:
					case CyPkFFBLocation.FFBType.PHUB:
					case CyPkFFBLocation.FFBType.CSIDAC8:
					case CyPkFFBLocation.FFBType.RSB:
					case CyPkFFBLocation.FFBType.HALFUAB:
					case CyPkFFBLocation.FFBType.REF:
					case CyPkFFBLocation.FFBType.USBPD:
					case CyPkFFBLocation.FFBType.WCO:
					case CyPkFFBLocation.FFBType.LNFE:
						// These types leave the switch and reach the prefix check below. Their
						// names do not start with "mxs40", so they are rejected.
						break;

					case CyPkFFBLocation.FFBType.ARM: // need to create clock dist, but allow hdl and router flow to happen
					case CyPkFFBLocation.FFBType.Clock: // need to create clock dist
					case CyPkFFBLocation.FFBType.CLK_GEN: // create CyPseedClkGen rtl and clock dist
						return true;

					// MXS40 FFBs
					case CyPkFFBLocation.FFBType.LCD:
						return ipBlocks.GetIPBlockInfo("mxlcd").HwCount > 0;

					case CyPkFFBLocation.FFBType.USB:
						return ipBlocks.GetIPBlockInfo("mxusbfs").HwCount > 0;

					case CyPkFFBLocation.FFBType.LPCOMP:
					case CyPkFFBLocation.FFBType.LPCOMPBLOCK:
						return ipBlocks.GetIPBlockInfo("mxlpcomp").HwCount > 0;

					case CyPkFFBLocation.FFBType.SCB:
						return ipBlocks.GetIPBlockInfo("mxscb").HwCount > 0;

					case CyPkFFBLocation.FFBType.CSD:
					case CyPkFFBLocation.FFBType.CSIDAC7:
						return ipBlocks.GetIPBlockInfo("mxcsdv2").HwCount > 0;

					case CyPkFFBLocation.FFBType.TCPWM:
						return ipBlocks.GetIPBlockInfo("mxtcpwm").HwCount > 0;

					case CyPkFFBLocation.FFBType.OA:
					case CyPkFFBLocation.FFBType.TEMP:
					case CyPkFFBLocation.FFBType.SARADC:
					case CyPkFFBLocation.FFBType.SARMUX:
					case CyPkFFBLocation.FFBType.PASSBLOCK:
					case CyPkFFBLocation.FFBType.CTDAC:
					case CyPkFFBLocation.FFBType.SAMPLEHOLD:
						return ipBlocks.GetIPBlockInfo("mxs40pass").HwCount > 0;

					case CyPkFFBLocation.FFBType.BLE:
						return ipBlocks.GetIPBlockInfo("mxbless").HwCount > 0;

					case CyPkFFBLocation.FFBType.SMIF:
						return ipBlocks.GetIPBlockInfo("mxsmif").HwCount > 0;

					case CyPkFFBLocation.FFBType.SmartIO:
						return CyMxS40IOPort.ChipSupportsSmartIo(this.DeviceNode);

					case CyPkFFBLocation.FFBType.CRYPTO:
						// A missing CRYPTO_PRESENT parameter counts as zero, so crypto is treated
						// as absent.
						return (ipBlocks.GetIPBlockParamValueDie("m4cpuss", 0, "CRYPTO_PRESENT") ?? 0) > 0;

					case CyPkFFBLocation.FFBType.PROFILE:
						return ipBlocks.GetIPBlockInfo("mxprofile").HwCount > 0;

					case CyPkFFBLocation.FFBType.SRSS:
					case CyPkFFBLocation.FFBType.MCWDT:
					case CyPkFFBLocation.FFBType.RTC:
						return ipBlocks.GetIPBlockInfo("mxs40srss").HwCount > 0;

					case CyPkFFBLocation.FFBType.CPUSS:
					case CyPkFFBLocation.FFBType.IPC:
						return ipBlocks.GetIPBlockInfo("m4cpuss").HwCount > 0;

					case CyPkFFBLocation.FFBType.IOSS:
						return ipBlocks.GetIPBlockInfo("mxs40ioss").HwCount > 0;

					case CyPkFFBLocation.FFBType.UDB:
						return ipBlocks.GetIPBlockInfo("mxudb").HwCount > 0;

					case CyPkFFBLocation.FFBType.I2S:
					case CyPkFFBLocation.FFBType.PDM:
						return ipBlocks.GetIPBlockInfo("mxaudioss").HwCount > 0;
				}
			}
			else
			{
				switch (ffbCompDef.Name)
				{
					// These names are not block types but must still pass so the SC pci algorithm
					// sees them.
					case "armcell": // FFB with functionality in PCI - has to be added for SC pci algo
					case "interrupt": // FFB with functionality in PCI - has to be added for SC pci algo
					case "logicalport": // FFB with functionality in PCI - has to be added for SC pci algo
					case "iocell": // FFB with functionality in PCI - has to be added for SC pci algo
					case "vrefcell": // FFB with functionality in PCI - has to be added for SC pci algo
						return true;
				}
			}

			// Anything reaching here, just let the FFB through so HDL and Router will complain like it should if FFB doesn't exist
			return ffbCompDef.Name.StartsWith("mxs40"); // Fall-back behavior, don't filter out FFBs I'm assuming we don't need yet
		}

		public override void GenerateChipClockHeaders(Dictionary<string, string> cgDict)
		{
			// Find all bus derived clocks
			CyDWRMgr dwrmgr = ((NorleNo.Device.FitterPSoC.Common.Arch.CyPkDB)(Design.DB)).DWRMgr;
			var hobtoClockModel = dwrmgr.GetResourceModel<CyHobtoClockModel>(CyResourceType.Clock);

			// Only bus-derived clocks get a header entry. Clocks that cannot be resolved by their
			// ID are skipped.
			foreach (string clkId in hobtoClockModel.ClockIDs)
			{
				var clk = hobtoClockModel.GetClockInfo2QueryByID(clkId);
				if (clk != null && clk.DeriveType == CyClockDeriveType.BUS)
				{
					AddClkHeader(clk, cgDict, clk.NetlistName.ToUpperInvariant(), "CLK");
				}
			}
		}

		public void Test_SetUdbsUsed(bool value)
		{
			m_udbArray.Test_SetUdbsUsed(value);
		}

		// Empty class to access the clock gen resource with no rtl on chips where we don't have clock gens
		internal class DummyClockGen : CyHod, ICySjArchMember
		{
			public DummyClockGen(CyHod owner, CyPkLocation loc)
				: base(owner, loc)
			{
			}

			#region ICySjArchMember

			public IEnumerable<string> GenerateBlocksForArch(CySjArch arch, CySjBlockType parent)
			{
				CySjBlockType clockGenContainer = arch.CreateBlockType("ClockGen");
				parent.CreateInst("ClockGen", clockGenContainer);

				// make the CyPkFFBLocation.FFBType.CLK_GEN FFB
				CySjBlockType clkGen = arch.CreateBlockType(CyPkFFBLocation.FFBType.CLK_GEN.ToString());
				var clkGenInst = clockGenContainer.CreateInst(clkGen.Name, clkGen);
				// A row and column of -1 gives the block instance no grid position. Index 0 makes
				// it the single clock generator.
				clkGenInst.CompRow = clkGenInst.CompCol = -1;
				clkGenInst.CompIdx = 0;
				return new string[] { "ClockGen" };
			}

			public void GenerateConnectionsForArch(CySjArch arch, CySjBlockType parent)
			{
			} // don't have any connections

			/// <summary>
			/// It has no routing resources, so no switch or terminal is ever applied.
			/// </summary>
			public bool ApplySwitch(CySignal sig, CySjRoutedSwitch sw, bool from, bool routeSuccess) { return false; }
			public bool ApplyTerminal(CySignal sig, CySjRoutedTerminal term, bool routeSuccess) { return false; }

			#endregion
		}
	}
}
