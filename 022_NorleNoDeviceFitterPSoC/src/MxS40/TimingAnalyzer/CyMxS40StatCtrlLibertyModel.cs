/*
 * Describes the timing model of the status and control family of cells in a UDB, choosing by the
 * component's definition name. For statuscell, statusicell, controlcell, count7cell and synccell
 * it builds the set of clock, input and output port names, and a map from hardware top-level port
 * names to those port names. Cell routing indices come from the component's placement: count7cell
 * reads its jacks in the UDB status block, and synccell reads its sync slot. Placeholder
 * configuration bits come from a generated status bitstream, whose first section is copied onto
 * the UDB's SC_CFG0 register element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.MxS40.TimingAnalyzer
{
	class CyMxS40StatCtrlLibertyModel : CyMxS40UdbCompLibertyModel
	{
		internal CyMxS40StatCtrlLibertyModel(CyStaComp comp, CyPkUdbLocation udbLoc, 
			IList<CyConfigBitsSection> orderedConfigBits, CyStaTimingInfo timingParams)
			: base(comp, udbLoc, orderedConfigBits, timingParams)
		{
		}

		protected override String TimingParamGroup
		{
			get { return "StatusControl"; }
		}

		protected override ISet<String> ClockNames
		{
			get
			{
				HashSet<String> rtn = new HashSet<string>() {CLK_NAME};

				// Only controlcell gets the bus clock as a clock; every other kind has the single
				// clock.
				if (m_comp.CompDefName == "controlcell")
				{
					rtn.Add(BUS_CLK_NAME);
				}

				return rtn;
			}
		}

		protected override ISet<String> InputNames
		{
			get
			{
				// Every kind, including unrecognised ones, gets clock, clock-enable and reset
				// inputs.
				HashSet<string> rtn = new HashSet<string>() { CLK_NAME, CLK_EN_NAME, RESET_NAME };

				if (m_comp.CompDefName == "statusicell" || m_comp.CompDefName == "statuscell")
				{
					// statuscell senses 8 bits, status_0 to status_7; statusicell senses only
					// status_0 to status_6, because bit 7 becomes the interrupt output in
					// TopPortMapping.
					int sensePorts = 8;

					if (m_comp.CompDefName == "statusicell")
					{
						sensePorts -= 1;
					}

					for (int i = 0; i < sensePorts; i++)
					{
						rtn.Add("status_" + i);
					}
				}
				else if (m_comp.CompDefName == "controlcell")
				{
					rtn.Add(BUS_CLK_NAME);
				}
				else if (m_comp.CompDefName == "count7cell")
				{
					rtn.Add("enable");
					rtn.Add("load");
				}
				else if (m_comp.CompDefName == "synccell")
				{
					rtn.Add("in");
				}

				return rtn;
			}
		}

		protected override ISet<String> OutputNames
		{
			get
			{
				HashSet<string> rtn = new HashSet<string>();

				// Kinds not listed here, statuscell among them, have no outputs and get an empty
				// set.
				switch (m_comp.CompDefName)
				{
					case "controlcell":
						for (int i = 0; i < 8; i++)
						{
							rtn.Add("control_" + i);
						}
						break;

					case "statusicell":
						rtn.Add("interrupt");
						break;

					case "count7cell":
						for (int i = 0; i < 7; i++)
						{
							rtn.Add("count" + "_" + i);
						}

						rtn.Add("tc");
						break;

					case "synccell":
						rtn.Add("out");
						break;
				}

				return rtn;
			}
		}

		protected override IDictionary<String, List<String>> TopPortMapping
		{
			get
			{
				// Every kind shares these clock, clock-enable and reset mappings; the cases below
				// add the cell-specific ports.
				var rtn = new Dictionary<String, List<String>>() 
				{
					{"clk_sys_gated[0]", MakeList(BUS_CLK_NAME)},
					{"clk_sc[0]", MakeList(CLK_NAME)},
					{"clock_sys_en[0]", MakeList("clock_en")},
                    {"rst_sc_status_n[0]", MakeList(RESET_NAME) }
				};

				switch (m_comp.CompDefName)
				{
					case "statuscell":
					case "statusicell":
						// Status bits 0 to 3 come from route_sc_in[0..3] and bits 4 to 6 from
						// route_sc_io_in[0..2]; the fourth io line carries status_7 or, for
						// statusicell, is replaced by the interrupt on sc_io_out[3].
						rtn.AddToList("route_sc_io_in[2]", "status_6");
                        rtn.AddToList("route_sc_io_in[1]", "status_5");
						rtn.AddToList("route_sc_io_in[0]", "status_4");
						rtn.AddToList("route_sc_in[3]", "status_3");
						rtn.AddToList("route_sc_in[2]", "status_2");
						rtn.AddToList("route_sc_in[1]", "status_1");
						rtn.AddToList("route_sc_in[0]", "status_0");

						if (m_comp.CompDefName == "statusicell")
						{
							rtn.AddToList("sc_io_out[3]", "interrupt");
						}
						else
						{
							rtn.AddToList("route_sc_io_in[3]", "status_7");
						}
						
						break;
					case "controlcell":
						rtn.AddToList("sc_out[7]", "control_7");
						rtn.AddToList("sc_out[6]", "control_6");
						rtn.AddToList("sc_out[5]", "control_5");
						rtn.AddToList("sc_out[4]", "control_4");
						rtn.AddToList("sc_out[3]", "control_3");
						rtn.AddToList("sc_out[2]", "control_2");
						rtn.AddToList("sc_out[1]", "control_1");
						rtn.AddToList("sc_out[0]", "control_0");
						break;

					case "count7cell":
						// load and enable default to index 0 when no status jack drives them; load
						// goes on a route_sc_in line and enable on a route_sc_io_in line.
						IDictionary<String, int> inputMap = this.GatherC7InputMap();
						int loadIndex;
						int enableIndex;

						if (!inputMap.TryGetValue("load", out loadIndex))
						{
							loadIndex = 0;
						}

						if (!inputMap.TryGetValue("enable", out enableIndex))
						{
							enableIndex = 0;
						}

						for (int i = 0; i < 7; i++)
						{
							rtn.AddToList(String.Format("sc_out[{0}]", i), "count" + "_" + i);
						}
						
						rtn.AddToList("sc_out[7]", "tc");
						rtn.AddToList(String.Format("route_sc_in[{0}]", loadIndex), "load");
						rtn.AddToList(String.Format("route_sc_io_in[{0}]",enableIndex), "enable");
						break;

					case "synccell":
						// in and out share one index, the sync slot, which falls back to 0 when
						// the location isn't a sync location.
						CyPkSyncLocation syncLoc = m_comp.Location as CyPkSyncLocation;
						int syncCellIndex = syncLoc != null ? syncLoc.SyncSlot : 0;
						
						rtn.AddToList(String.Format("route_sc_in[{0}]", syncCellIndex), "in");
						rtn.AddToList(String.Format("sc_io_out[{0}]", syncCellIndex), "out");
						break;
				}

				return rtn;
			}
		}

		/// <summary>
		/// Scans the 8 jacks of the UDB status block and maps the name of each port of this
		/// component driven by a jack to that jack's index within its group of four. Jacks 0 to 3
		/// keep their index and jacks 4 to 7 lose 4, which matches the route_sc_in and
		/// route_sc_io_in split used for the status bits. For example, enable driven from jack 5
		/// gives 1, so route_sc_io_in[1]. Jacks with no signal are skipped, and a later jack
		/// overwrites an earlier one for the same port.
		/// </summary>
		private IDictionary<String, int> GatherC7InputMap()
		{
			Dictionary<String, int> rtn = new Dictionary<string, int>();
			CyPkStatus status = this.m_udb.Status;
			int i = 0;
			for (; i < 4; i++)
			{
				CyJack jack = status.GetOwnedJackAt(i);
				if (jack.Signal != null)
				{
					foreach (CyPort port in jack.Signal.Targets)
					{
						if (ReferenceEquals(port.Comp, this.m_comp.MappedComp))
						{
							rtn[port.Name] = i;
						}
					}
				}
			}

			// i carries on from 4, so this loop covers jacks 4 to 7.
			for (; i < 8; i++)
			{
				CyJack jack = status.GetOwnedJackAt(i);
				if (jack.Signal != null)
				{
					foreach (CyPort port in jack.Signal.Targets)
					{
						if (ReferenceEquals(port.Comp, this.m_comp.MappedComp))
						{
							rtn[port.Name] = i - 4;
						}
					}
				}
			}

			return rtn;
		}

		protected override CyConfigBits GeneratePlaceholderConfigBits()
		{
			// Kinds other than these get empty config bits.
			if (m_comp.CompDefName == "statuscell" ||
				m_comp.CompDefName == "statusicell" ||
				m_comp.CompDefName == "statusc7cell" ||
				m_comp.CompDefName == "count7cell" ||
				m_comp.CompDefName == "controlcell" ||
				m_comp.CompDefName == "synccell")
			{
				CyPkStatusControlData statusData = m_comp.MappedComp as CyPkStatusControlData;
				CyPkStatus status = m_udb.Status;
				
				var c7 = this.m_comp.MappedComp as CyPkCount7Cell;
				var cc = this.m_comp.MappedComp as CyPkControlCell;
			
				var blh = this.m_comp.MappedComp as CyPkSyncCell;
				CyLogObject token = m_comp.MappedComp;
				// For a sync cell, the token is a new sync block on a new UDB block at the same
				// location, with a new status named "Placeholder Status", instead of the mapped
				// component.
				if (blh != null)
				{
					CyPkDesignMapped design = (CyPkDesignMapped)blh.DB.MappedDesign;
					CyPkUdbBlock newLocation = new CyPkUdbBlock(design, m_udb.Location);
					CyPkStatus actualStatus = new CyPkStatus(null, status.Location, "Placeholder Status");
					CyPkSyncBlock syncWithJack = new CyPkSyncBlock(newLocation, actualStatus, design);
					token = syncWithJack;
				}

				// All 8 indices 0 to 7 are passed for both ranges, together with an array of 8
				// unset signals.
				var range = new CyVector<int>(Enumerable.Range(0, 8));
				bool[] pldModeSel = statusData != null ? statusData.ModeSelect : null;

				CyConfigBits bits =
					CyPkStatus.GeneratePhysicalBitstream(
						status.Name,
						status,
						token,
						false,
						c7,
						cc,
						pldModeSel,
						new CySignal[8],
						range,
						range);

				// The target register element is named from the UDB's hardware name plus
				// "_SC_CFG0".
				CyBlockElement productionBlh = 
					m_chip.DeviceNode.RegisterMap.GetElementByFullName(
						m_udb.GetUDBNameForHW() + "_SC_CFG0");

				// Only the first section of the generated bitstream is kept and copied onto that
				// register element.
				CyConfigBitsSection block = this.CopyConfigBits(
					bits.GetSectionAt(0), productionBlh, null);

				CyConfigBits rtn = new CyConfigBits();
				rtn.Append(block);
				return rtn;
			}

			return new CyConfigBits();
		}
	}
}
