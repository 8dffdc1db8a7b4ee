/*
 * Generates Liberty timing cells for UDB and IO components from two sources: Verilog/SDF models of
 * the UDB pair, and a table of GPIO delay parameters. The constructor sorts the config bits, loads
 * the IO delay table and builds the plain-to-OVT parameter map. Init must then succeed before any
 * cell is generated, because it fills the PLD, status/control and datapath model arrays.
 * GenerateCell routes macrocells, datapaths and status/control-like cells to the model for their
 * top or bot half. IO cells are written directly through LibGen as pins and timing arcs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer.Verilog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.MxS40.Mapper;
using NorleNo.Extensions.Common;
using CyCompPinDir = NorleNo.Common.Db.DeviceDb.Arch.CyDirection;

namespace NorleNo.Device.FitterPSoC.MxS40.TimingAnalyzer
{
	// Top and bot blocks need separate delays
	internal class CyMxS40StaLibertyModel : CyPkStaLibertyModel
	{
		/// <summary>
		/// Used both as the number of PLD models per half and as the divisor that splits a flat PLD
		/// index into a half and a PLD number.
		/// </summary>
		private const int UDB_PER_PAIR = 2;
		/// <summary>
		/// Verilog module-name prefixes; InitArray appends "_1", "_2", … for every entry after the
		/// first.
		/// </summary>
		private const string PLD_PREFIX = "s40udbtk_udbpair_s40udbtk_pld";
		private const string STAT_CTRL_PREFIX = "s40udbtk_udbpair_s40udbtk_sc";
		private const string DATAPATH_PREFIX = "s40udbtk_udbpair_s40udbtk_dpath";
		private const string CLOCK_RESET_PREFIX = "s40udbtk_udbpair_s40udbtk_rc";

		/// <summary>
		/// An OVT parameter name is the plain GPIO name with this prefix swapped in; the
		/// constructor relies on that to pair them.
		/// </summary>
		private const string GPIO_OVT_PREFIX = "s40iolib_gpio_ovt_";
		private const string GPIO_PREFIX = "s40iolib_gpio_";

		public CyMxS40StaLibertyModel(ICyLibertyGenerator libGen, CyStaDesign design, CyPkChip chip, CyStaTimingInfo timingParams,
			CyConfigBits bitstream, CyStaFileCache fileCache)
			:base(libGen, design, chip.Params, timingParams)
		{
			// Sorted once by start address so every per-component model built below receives the
			// same ordered list.
			OrderedConfigBits = bitstream.OrderBy(sec => sec.StartElement.Address).ToList();
			Chip = chip;
    
			m_ioParam = timingParams.GetParamDict<CyMxS40IOParam>("M0S8IO");
			m_fileCache = fileCache;
    
			// Create mapping from GPIO params to OVT GPIO params
			var nameToParam = Enum.GetValues(typeof(CyMxS40IOParam)).Cast<CyMxS40IOParam>().ToDictionary(v => v.ToString());
			m_toOvt = new Dictionary<CyMxS40IOParam, CyMxS40IOParam>();
			// Only OVT parameters present in the loaded table get an entry, e.g.
			// s40iolib_gpio_ovt_X is stored under s40iolib_gpio_X.
			foreach (var param in m_ioParam.Keys)
			{
				var name = param.ToString();
				if (name.StartsWith(GPIO_OVT_PREFIX, StringComparison.Ordinal))
				{
					var nonOvt = GPIO_PREFIX + name.Substring(GPIO_OVT_PREFIX.Length);
					m_toOvt[nameToParam[nonOvt]] = param;
				}
			}
		}

		public CyErr Init()
		{
			// Loads stop at the first failing array, and that error is returned; arrays not yet
			// loaded stay filled with null.
			CyErr error = InitArray(m_pldModel, PLD_PREFIX, MakePldSdfPrefix, m_fileCache);
			if (error.IsNotOk) return error;
			error = InitArray(m_statCtrlModel, STAT_CTRL_PREFIX, MakeStatCtrlSdfPrefix, m_fileCache);
			if (error.IsNotOk) return error;
			error = InitArray(m_dpModel, DATAPATH_PREFIX, MakeDpathSdfPrefix, m_fileCache);
			return error;
		}

		private static string MakePldSdfPrefix(int index)
		{
			// Example: index 3 gives pairIdx 1 and pldNum 1, so the prefix is "u_udb_bot/u_"
			// followed by the block type for PLD 1.
			int pairIdx = index / UDB_PER_PAIR;
			int pldNum = index % UDB_PER_PAIR;
			return string.Format("u_udb_{0}/u_{1}", GetTopOrBot(pairIdx), CyMxS40MacrocellLibertyModel.MakeSdfBlockType(pldNum));
		}

		private static string MakeStatCtrlSdfPrefix(int index)
		{
			return string.Format("u_udb_{0}/u_sc", GetTopOrBot(index));
		}

		private static string MakeDpathSdfPrefix(int index)
		{
			return string.Format("u_udb_{0}/u_dpath", GetTopOrBot(index));
		}

		internal static string GetTopOrBot(int index)
		{
			// Any index other than 0 maps to "bot", so only indices 0 and 1 are meaningful.
			return index == 0 ? "top" : "bot";
		}

		/// <summary>
		/// Because of the Conditional attribute, calls to this method are removed unless
		/// GENERATE_CLK_RESET_TIMING is defined. When it runs, it writes clkResettop.lib and
		/// clkResetbot.lib to the current directory.
		/// </summary>
		[System.Diagnostics.Conditional("GENERATE_CLK_RESET_TIMING")]
		private void GenerateClockResetTiming(CyStaFileCache fileCache)
		{
			IDictionary<string, bool> topLevelSignals = new Dictionary<string, bool>();
			var models = new CyVerilogModel[2];
			InitArray(models, CLOCK_RESET_PREFIX, idx => "u_udb_" + GetTopOrBot(idx) + "/u_rc", fileCache);
			var topCySources = new List<CyGraphNode<CyStaNode, CyStaEdge>>();
			var botCySources = new List<CyGraphNode<CyStaNode, CyStaEdge>>();
			for (int i = 0; i != 2; ++i)
			{
				using (TextWriter tw = new StreamWriter("clkReset" + GetTopOrBot(i) + ".lib"))
				{
					var libGen = CyLibertyGenerator.Create(tw);
					var graphResult = models[i].GenerateGraph(topLevelSignals, null);
					var newSources = new List<CyGraphNode<CyStaNode, CyStaEdge>>();
					// Top-port nodes are sorted by name: those that are module inputs go to the
					// first list and those that are outputs go to the second; a node can land in
					// both.
					foreach (var kvp in graphResult.Value.TopPorts)
					{
						foreach (var nd in kvp.Value)
						{
							var fullName = nd.Data.FullName;
							if (models[i].TopInputs.ContainsKey(fullName))
							{
								topCySources.Add(nd);
							}
							if (models[i].TopOutputs.ContainsKey(fullName))
							{
								botCySources.Add(nd);
							}
						}
					}
					var model = new CyStaGraphModel("rc_" + GetTopOrBot(i), graphResult.Value.Graph, topCySources, botCySources, newSources);
					model.GetLibModel(libGen);
				}
			}
		}

		public override void GenerateCell(CyStaComp comp)
		{
			switch (comp.CompDefName)
			{
				// No Liberty cell is emitted for drqcell.
				case "drqcell":
					break;
				case "count7cell":
				// These cells are modelled through the status/control-register path.
				case "synccell":
					ScReg(comp);
					break;
				default:
					base.GenerateCell(comp);
					break;
			}
		}

		private static CyErr InitArray(CyVerilogModel[] arr, string modulePrefix, Func<int, string> makeSdfPrefix, CyStaFileCache fileCache)
		{
			var error = CyErr.Ok;
			for (int i = 0; i < arr.Length; i++)
			{
				// Example: with prefix P, entries are P, P_1, P_2, …; all entries share the same
				// Verilog and SDF files and differ only in module name and SDF instance prefix.
				var moduleName = modulePrefix + (i == 0 ? string.Empty : "_" + i);
				arr[i] = new CyVerilogModel("dev/psoc6/timing/timing_udbpair.v.garberia", "dev/psoc6/timing/timing_udbpair.sdf.garberia", moduleName, makeSdfPrefix(i),
					new[] {"dev/psoc6/timing/timing_sen.v.garberia", "dev/psoc6/timing/timing_seh.v.garberia", "dev/psoc6/timing/timing_peh.v.garberia"});
				// An empty array returns Ok; otherwise the error of the first failing load, or Ok
				// if none fails.
				error = arr[i].Load(fileCache);
				if (error.IsNotOk) break;
			}
			return error;
		}

		protected override void Macrocell(CyStaComp comp)
		{
			comp.LibCellName = Design.CompMgr.UniqueCompDefName(comp.CompDefName);
			// The cast throws if the mapped component is not a CyPkCell; a non-macrocell location
			// falls back to a zero location.
			var loc = ((CyPkCell)comp.MappedComp).Location as CyPkMacroCellLocation ?? new CyPkMacroCellLocation(0, 0, 0, 0, 0);
			var model = new CyMxS40MacrocellLibertyModel(comp, loc, OrderedConfigBits, TimingParams);
			// Flat index into m_pldModel, e.g. PairIdx 1 and PldNum 0 select entry 2, the first
			// bot PLD.
			model.GenerateLib(m_pldModel[UDB_PER_PAIR * model.PairIdx + model.PldNum], LibGen);
		}

		protected override void Datapath(CyStaComp comp)
		{
			var loc = comp.Location as CyPkUdbLocation ?? new CyPkUdbLocation(0, 0, 0);
			// The UDB's PairIndex selects the top or bot model and must be 0 or 1 to fit the
			// two-entry array.
			var udb = Chip.GetUdbAt(loc.RowId, loc.ColId);

			comp.LibCellName = Design.CompMgr.UniqueCompDefName(comp.CompDefName);
			var model = new CyMxS40DatapathLibertyModel(comp, loc, OrderedConfigBits, TimingParams);

			model.GenerateLib(m_dpModel[udb.PairIndex], LibGen);
		}

		protected override void ScReg(CyStaComp comp)
		{
			var loc = comp.Location as CyPkUdbLocation ?? new CyPkUdbLocation(0, 0, 0);
			var udb = Chip.GetUdbAt(loc.RowId, loc.ColId);

			comp.LibCellName = Design.CompMgr.UniqueCompDefName(comp.CompDefName);
			var model = new CyMxS40StatCtrlLibertyModel(comp, loc, OrderedConfigBits, TimingParams);

			model.GenerateLib(m_statCtrlModel[udb.PairIndex], LibGen);
		}

		protected override void IoCell(CyStaComp comp)
		{
			var app = CyApp.Current;
			var stsMsgMgr = app.MessageManager;
			string moduleName = app.ExecutableName;

			var chipDesign = Chip.DeviceNode;
			var pkg = chipDesign.PinPackage;
			var ioComp = (CyPkIOCell) comp.MappedComp;
			
			var ioLoc = (CyPkIOBoxLocation) ioComp.Location;

			// A pad with no location is treated as digital.
			var ioType = ioLoc != null ? pkg.GetPad(ioLoc.PortId, ioLoc.IoId).Function : CyPadType.DIGITAL;
			// USB pads use the digital parameters, so only OVT pads switch to the OVT table.
			if (ioType == CyPadType.USBIO) ioType = CyPadType.DIGITAL;

			// Only the LVTTL trip setting selects the vtrip input delays.
			bool vtrip = ioComp.VTrip == CyPkIOCell.VTripSetting.LVTTL;
			int driveSel = (int)ioComp.OvtSlewCtlSetting;
			bool slow = ioComp.Slew == CyPkIOCell.SlewSetting.SLOW;
			// The combined pull mode sets both pullup and pulldown.
			bool orPull = ioComp.DriveMode == CyPkIOCell.DriveModes.RES_PULL_UP_DOWN;
			bool pullup = ioComp.DriveMode == CyPkIOCell.DriveModes.RES_PULL_UP || orPull;
			bool pulldown = ioComp.DriveMode == CyPkIOCell.DriveModes.RES_PULL_DOWN || orPull;
   
			// Unsupported options only raise warnings; the cell is still generated without timing
			// for them.
			if (ioComp.InSyncNeeded) sta.InternalWarning(stsMsgMgr, moduleName, "Unsupported: InSyncNeeded");
			if (ioComp.OutSyncNeeded) sta.InternalWarning(stsMsgMgr, moduleName, "Unsupported: OutSyncNeeded");
			if (ioComp.UseOutputReset) sta.InternalWarning(stsMsgMgr, moduleName, "Unsupported: UseOutputReset");
			if (ioComp.UseOEReset) sta.InternalWarning(stsMsgMgr, moduleName, "Unsupported: UseOEReset");
			if (ioComp.OESyncOption != CyPkIOCell.SyncSetting.NOSYNC) sta.InternalWarning(stsMsgMgr, moduleName, "Unsupported: OESyncOption");

			comp.LibCellName = Design.CompMgr.UniqueCompDefName("iocell");

			LibGen.BeginGroup("cell", comp.LibCellName);
			{
				// Every input port of the component definition becomes an input pin without arcs;
				// the outputs are the fixed set declared below.
				foreach (var pin in Design.CompDefMgr.GetCompDef(comp.CompDefName).PortDefs)
				{
					if (pin.Direction != CyCompPinDir.Input) continue;
					LibGen.BeginGroup("pin", pin.Name);
					LibGen.AttrRaw("direction", "input");
					LibGen.EndGroup();
				}

				LibGen.BeginGroup("pin", "oe_reg");
				LibGen.AttrRaw("direction", "output");
				LibGen.EndGroup();

				LibGen.BeginGroup("pin", "pa_out");
				LibGen.AttrRaw("direction", "output");
				LibGen.EndGroup();

				LibGen.BeginGroup("pin", "fb");
				LibGen.AttrRaw("direction", "output");
				// fb's only arc comes from pad_in and is selected by the trip setting and pad
				// type.
				AddIoInputArcs(vtrip, ioType);
				LibGen.EndGroup();

				LibGen.BeginGroup("pin", "pad_out");
				LibGen.AttrRaw("direction", "output");
				AddIoOutputArcs(slow, driveSel, ioType);
				// pad_out carries the data arc from pin_input and, when present, the OE
				// enable/disable arcs.
				AddIoOeArcs(pullup, pulldown, slow, driveSel, ioType);
				LibGen.EndGroup();
			}
			LibGen.EndGroup();
		}

		private void AddIoInputArcs(bool vtrip, CyPadType ioType)
		{
			// Only the Late value of each delay is used, for both this arc and the ones below.
			var rise = m_ioParam[ParamName(vtrip ? CyMxS40IOParam.s40iolib_gpio_vtrip_ctl_pad_rise : CyMxS40IOParam.s40iolib_gpio_traditional_pad_rise, ioType)];
			var fall = m_ioParam[ParamName(vtrip ? CyMxS40IOParam.s40iolib_gpio_vtrip_ctl_pad_fall : CyMxS40IOParam.s40iolib_gpio_traditional_pad_fall, ioType)];
			GenerateArc("pad_in", "combinational", "positive_unate", rise.Late, fall.Late);
		}
		private void AddIoOutputArcs(bool slow, int driveSel, CyPadType ioType)
		{
			CyMxS40IOParam riseName, fallName;
			// Slow slew overrides driveSel. Otherwise values 1–3 pick their own parameters and any
			// other value, including 0, takes the drivesel0 default.
			if (slow)
			{
				riseName = CyMxS40IOParam.s40iolib_gpio_d_out_pad_combinational_slow_rise;
				fallName = CyMxS40IOParam.s40iolib_gpio_d_out_pad_combinational_slow_fall;
			}
			else
				switch (driveSel)
				{
					default:
						riseName = CyMxS40IOParam.s40iolib_gpio_d_out_pad_combinational_drivesel0_rise;
						fallName = CyMxS40IOParam.s40iolib_gpio_d_out_pad_combinational_drivesel0_fall;
						break;
					case 1:
						riseName = CyMxS40IOParam.s40iolib_gpio_d_out_pad_combinational_drivesel1_rise;
						fallName = CyMxS40IOParam.s40iolib_gpio_d_out_pad_combinational_drivesel1_fall;
						break;
					case 2:
						riseName = CyMxS40IOParam.s40iolib_gpio_d_out_pad_combinational_drivesel2_rise;
						fallName = CyMxS40IOParam.s40iolib_gpio_d_out_pad_combinational_drivesel2_fall;
						break;
					case 3:
						riseName = CyMxS40IOParam.s40iolib_gpio_d_out_pad_combinational_drivesel3_rise;
						fallName = CyMxS40IOParam.s40iolib_gpio_d_out_pad_combinational_drivesel3_fall;
						break;
				}
			var rise = m_ioParam[ParamName(riseName, ioType)];
			var fall = m_ioParam[ParamName(fallName, ioType)];
			GenerateArc("pin_input", "combinational", "positive_unate", rise.Late, fall.Late);
		}

		private void AddIoOeArcs(bool pullup, bool pulldown, bool slow, int driveSel, CyPadType ioType)
		{
			// IO model may have no delays if OE is always asserted based on resistance bits
			if (!pullup && !pulldown)
			{
				CyMxS40IOParam enableRiseName, enableFallName, disableRiseName, disableFallName;
				if (slow)
				{
					enableRiseName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_enable_slow_rise;
					enableFallName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_enable_slow_fall;
					disableRiseName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_disable_slow_rise;
					disableFallName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_disable_slow_fall;
				}
				else
					switch (driveSel)
					{
						default:
							enableRiseName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_enable_drivesel0_rise;
							enableFallName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_enable_drivesel0_fall;
							disableRiseName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_disable_drivesel0_rise;
							disableFallName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_disable_drivesel0_fall;
							break;
						case 1:
							enableRiseName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_enable_drivesel1_rise;
							enableFallName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_enable_drivesel1_fall;
							disableRiseName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_disable_drivesel1_rise;
							disableFallName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_disable_drivesel1_fall;
							break;
						case 2:
							enableRiseName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_enable_drivesel2_rise;
							enableFallName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_enable_drivesel2_fall;
							disableRiseName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_disable_drivesel2_rise;
							disableFallName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_disable_drivesel2_fall;
							break;
						case 3:
							enableRiseName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_enable_drivesel3_rise;
							enableFallName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_enable_drivesel3_fall;
							disableRiseName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_disable_drivesel3_rise;
							disableFallName = CyMxS40IOParam.s40iolib_gpio_d_out_en_pad_disable_drivesel3_fall;
							break;
					}
				var enableRise = m_ioParam[ParamName(enableRiseName, ioType)];
				var enableFall = m_ioParam[ParamName(enableFallName, ioType)];
				// Enable is positive-unate and disable negative-unate, both related to the oe pin.
				GenerateArc("oe", "three_state_enable", "positive_unate", enableRise.Late, enableFall.Late);
				var disableRise = m_ioParam[ParamName(disableRiseName, ioType)];
				var disableFall = m_ioParam[ParamName(disableFallName, ioType)];
				GenerateArc("oe", "three_state_disable", "negative_unate", disableRise.Late, disableFall.Late);
			}
		}

		private CyMxS40IOParam ParamName(CyMxS40IOParam param, CyPadType ioType)
		{
			// For OVT pads the lookup throws if the table had no OVT counterpart for this
			// parameter.
			return ioType == CyPadType.OVT ? m_toOvt[param] : param;
		}

		private void GenerateArc(string relatedPin, string timingType, string timingSense, double rise, double fall)
		{
			LibGen.BeginGroup("timing", "");
			LibGen.AttrString("related_pin", relatedPin);
			LibGen.AttrString("timing_type", timingType);
			// A null or empty timing sense leaves the attribute out of the group.
			if(!string.IsNullOrEmpty(timingSense)) LibGen.AttrString("timing_sense", timingSense);
			LibGen.AttrDelay("intrinsic_rise", rise);
			LibGen.AttrDelay("intrinsic_fall", fall);
			LibGen.EndGroup();
		}

		private readonly List<CyConfigBitsSection> OrderedConfigBits;

		/// <summary>
		/// Four PLD models, two per half: entries 0–1 are top and 2–3 are bot, matching
		/// MakePldSdfPrefix.
		/// </summary>
		private CyVerilogModel[] m_pldModel = new CyVerilogModel[UDB_PER_PAIR * 2];
		/// <summary>
		/// Indexed by UDB PairIndex: 0 is top, 1 is bot.
		/// </summary>
		private CyVerilogModel[] m_statCtrlModel = new CyVerilogModel[2];
		private CyVerilogModel[] m_dpModel = new CyVerilogModel[2];

		private readonly CyPkChip Chip;
		/// <summary>
		/// IO delay table read once in the constructor; the arc helpers index it by parameter,
		/// throwing for any parameter it lacks.
		/// </summary>
		private IDictionary<CyMxS40IOParam, CyStaDelay> m_ioParam;
		/// <summary>
		/// Maps a plain GPIO parameter to its OVT twin; it is filled in the constructor and read
		/// only by ParamName.
		/// </summary>
		private	Dictionary<CyMxS40IOParam, CyMxS40IOParam> m_toOvt;
		/// <summary>
		/// Kept from the constructor so Init can load the Verilog models later.
		/// </summary>
		private CyStaFileCache m_fileCache;
	}
}
