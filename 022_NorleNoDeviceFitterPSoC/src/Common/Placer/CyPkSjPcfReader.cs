/*
 * Reads and rewrites placement constraint files for a PSoC chip model, turning set_io and
 * set_location commands into chip locations and attaching them to components. The base reader
 * drives the parsing and calls the overridden ApplySetIo and ApplySetLocation for each command.
 * These parse the numeric arguments and call GetLocation, which picks a UDB, interrupt, DRQ, PICU,
 * IO or fixed-function lookup from the coordinates and cell type name; each lookup returns either
 * a location or an error. SetLocation stores the result and also records it as a placement_force
 * property on macrocell outputs. The static MergePlacements and ChangeToHint work on the text
 * alone: they parse lines into CySjPcfLineInfo records, collapse duplicate names and write the
 * result to a new file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
	/// <summary>
	/// Specializes the base constraint-file reader with chip-specific argument parsing and location
	/// lookup; the lookup helpers are static and need only a CyPkChip, so GetLocation can be called
	/// without a reader instance.
	/// </summary>
	internal class CyPkSjPcfReader : CySjPcfReader
	{
		#region Constructors
		// ====================================================================
		//  Constructors
		// ====================================================================
		public CyPkSjPcfReader(CyStaDesign design, string filename)
			: base(design, filename)
		{
		}
		#endregion

		#region Attributes
		// ====================================================================
		//  Attributes
		// ====================================================================
		private static Dictionary<string, CyPkFFBLocation.FFBType> m_ffbTypeMap = CreateFfbTypeMap();
		#endregion

		#region Properties
		// ====================================================================
		//  Properties
		// ====================================================================
		#endregion

		#region Methods
		// ====================================================================
		//  Methods
		// ====================================================================
		protected override void SetLocation(CyStaComp comp, CyPkLocation location)
		{
			// The base class records the location first; the property below is an extra that only
			// macrocells with an output receive.
			base.SetLocation(comp, location);

			// Add placement force from PSoC5 to better ensure results 
			CyPkMacroCell pkmc = comp.MappedComp as CyPkMacroCell;
			// Components that are not macrocells, and macrocells without an output, keep only the
			// location set by the base call.
			if (pkmc != null && pkmc.Output != null)
			{
				CyNameMgr nameMgr = comp.MappedComp.DB.NameMgr;
				CyPropSet pkmcProps = pkmc.Output.PropSet;
				CyName nameForceName = nameMgr.FindName("placement_force");
				// The property value is the name found for the location's control string, not the
				// location object itself.
				CyName nameForceValue = nameMgr.FindName(location.LocationForCtl);
				CyProp nameForceProp = pkmcProps.Locate(nameForceName);
				// An existing placement_force property is overwritten rather than duplicated, so
				// applying the same component twice leaves one property holding the latest
				// location.
				if (nameForceProp != null)
				{
					nameForceProp.SetValue(nameForceValue);
				}
				else
				{
					nameForceProp = new CyProp(nameForceName, nameForceValue);
					pkmcProps.InsertFree(nameForceProp);
				}
			}
		}

		protected override void ApplySetIo(string[] args, CyStaComp comp)
		{
			// The argument layout is fixed: positions 2, 3 and 4 hold the cell kind, the port
			// number and the pin number. Any other count is reported and skipped without touching
			// the component.
			if (args.Length != 5)
			{
				OnError(new CySjPcfError(Filename, LineNumber, "Expected five arguments for set_io"));
				return;
			}
			if (args[2] != "iocell")
			{
				OnError(new CySjPcfError(Filename, LineNumber, "Expected \"iocell\", got \"{0}\"", args[2]));
				return;
			}

			// A component whose mapped object is not an IO cell passes the checks above but is
			// left without a location and with no error.
			CyPkIOCell io = comp.MappedComp as CyPkIOCell;
			if (io != null)
			{
				// The PCF file uses port number internal to the chip, not the name
				// so we must convert it to an external port number. 
				// (PSoC4 FB only -- LA port number values not affected)
				string portNum = args[3];
				string pinNum = args[4];
				// int.Parse throws FormatException on non-numeric text, so a malformed port or pin
				// does not go through OnError like the other failures here.
				int port = int.Parse(portNum);
				int pin = int.Parse(pinNum);

				CyPkChip chip = (CyPkChip)(io.DB.MappedDesign as DralaLix).Chip;
				// The file's port number must be converted before the lookup; using it directly
				// would select a different port object on chips where the two numberings differ.
				port = chip.GetInternalPortId(port);
				// Lookup box
				CyPkIOPort portObj = chip.GetPortAt(port);
				if (portObj == null)
				{
					// Error messages print the port and pin text as written in the file, not the
					// converted port id, so they match the input line.
					OnError(new CySjPcfError(Filename, LineNumber, "Invalid port {0}", portNum));
					return;
				}
				CyPkIOBox iob = portObj.GetIo(pin);
				if (iob == null)
				{
					OnError(new CySjPcfError(Filename, LineNumber, "Invalid pin {0}[{1}]", portNum, pinNum));
					return;
				}

				SetLocation(comp, iob.Location);
			}
		}

		protected override void ApplySetLocation(string[] args, CyStaComp comp)
		{
			// With fewer than four arguments there is no room for the two integers and at least
			// one component id, so the line is reported and ignored.
			if (args.Length < 4)
			{
				OnError(new CySjPcfError(Filename, LineNumber, "Expected at least four arguments for set_location"));
				return;
			}

			// Weirdness here:
			// If it's a macrocell in the middle of a carry chain and not the first cell in the chain, there is
			// an extra set_location line for that cell which does NOT match the file created by the udb placer.
			// What's WORSE is that the preceding macrocell, the second-to-last cell in the carry chain, requires
			// the location in that incorrect location set_location line!
			// Reference: Herc test/pcf/edge07p4/cyfitter/UDB_PCF/edge07p4.pcf
			// We ignore the intermediate macrocell set_location line so the router shows the correct coordinates.
			if (comp.CompDefName == "macrocell")
			{
				CyPkMacroCell mc = (CyPkMacroCell)comp.MappedComp;
				// Only the first macrocell of a carry chain keeps its set_location line; the
				// others return early without an error and log only when verbose output is on.
				if (mc.IsCCModeNext || mc.IsCCModeLast)
				{
					if (Log != null && Verbose) Log.WriteLine("{0}:{1}: Ignoring \"{2}\" because it is not first in the carry chain", Filename, LineNumber, comp.Name);
					return;
				}
			}
			else if (comp.CompDefName == "datapathcell")
			{
				CyPkDatapathCell dp = (CyPkDatapathCell)comp.MappedComp;
				// A datapath cell that has a predecessor in its chain is skipped the same way as a
				// non-first macrocell.
				if (dp.GetPrevInChain() != null)
				{
					if (Log != null && Verbose) Log.WriteLine("{0}:{1}: Ignoring \"{2}\" because it is not first in the carry chain", Filename, LineNumber, comp.Name);
					return;
				}
			}
			else if (comp.CompDefName == "carrycell")
			{
				// No pointer to the macrocell or datapathcell for a carry cell,
				// so we cannot determine if this is the first in the carry chain
				// or not. Leave out to avoid crash.
				return;
			}

			// Parse location here for other cell types that need location
			int argn = 2;
			// From index 2 the layout is an optional cell type name, then two integers, then one
			// or more component ids. For example, "timercell -1 -1 2" gives refName "timercell",
			// val -1, row -1 and compIds [2], while "2 1 0 3" gives no type name, val 2, row 1 and
			// compIds [0, 3].
			int val;
			string refName;
			// A leading integer means the type name was left out, which is the form used for UDB
			// coordinates.
			if (CyBasic.ParseIntegerStrict(args[argn], out val))
				refName = string.Empty;
			else
			{
				refName = args[argn];
				++argn;
				val = int.Parse(args[argn]);
			}
			++argn;
			int row = int.Parse(args[argn]);
			++argn;
			// Every argument after the row becomes a component id. With exactly four arguments and
			// no type name this array is empty, and every lookup path in GetLocation then ends in
			// an error.
			int[] compIds = new int[args.Length - argn];
			for (int i = 0; i < compIds.Length; ++i)
				compIds[i] = int.Parse(args[argn + i]);

			CyPkChip chip = (CyPkChip)(comp.MappedComp.DB.MappedDesign as DralaLix).Chip;
			// val is passed as GetLocation's row and row as its column, so "2 1 0 3" asks for UDB
			// row 2, column 1, macrocell index 3.
			CyRsltOrErr<CyPkLocation> locResult = GetLocation(chip, refName, val, row, compIds);
			// A failed lookup is reported but does not stop processing of the line.
			if (locResult.IsNotOk)
			{
				OnError(new CySjPcfError(Filename, LineNumber, locResult.Error.Message));
			}
			// Insert location regardless of whether or not it's valid
			SetLocation(comp, locResult.Value);
			return;
		}
		
		/// <summary>
		/// Builds the static map from cell type names to fixed-function block kinds once, when the
		/// class is first used. GetLocation's default branch consults it for any type name it does
		/// not handle itself.
		/// </summary>
		private static Dictionary<string, CyPkFFBLocation.FFBType> CreateFfbTypeMap()
		{
			// Several names share one kind, e.g. "decimatorcell" and "p4decimatorcell" both give
			// Decimator, so cell names from different chip families resolve to the same block
			// kind.
			Dictionary<string, CyPkFFBLocation.FFBType> ffbTypeMap = new Dictionary<string, CyPkFFBLocation.FFBType>
			{
				{ "boostcell", CyPkFFBLocation.FFBType.Boost },
				{ "cancell", CyPkFFBLocation.FFBType.Can },
				{ "cachecell", CyPkFFBLocation.FFBType.Cache },
				{ "capsensecell", CyPkFFBLocation.FFBType.CapSense },
				{ "m0s8clockblockcell", CyPkFFBLocation.FFBType.Clock },
				{ "clockblockcell", CyPkFFBLocation.FFBType.Clock },
				{ "comparatorcell", CyPkFFBLocation.FFBType.Comparator },
				{ "dfbcell", CyPkFFBLocation.FFBType.DFB },
				{ "dsmodcell", CyPkFFBLocation.FFBType.DSMod },
				{ "p4decimatorcell", CyPkFFBLocation.FFBType.Decimator },
				{ "decimatorcell", CyPkFFBLocation.FFBType.Decimator },
				{ "emifcell", CyPkFFBLocation.FFBType.EMIF },
				{ "i2ccell", CyPkFFBLocation.FFBType.I2C },
				{ "m0s8lcdcell", CyPkFFBLocation.FFBType.LcdControl },
				{ "lcdctrlcell", CyPkFFBLocation.FFBType.LcdControl },
				{ "lvdcell", CyPkFFBLocation.FFBType.LVD },
				{ "pmcell", CyPkFFBLocation.FFBType.PM },
				{ "sccell", CyPkFFBLocation.FFBType.SC },
				{ "spccell", CyPkFFBLocation.FFBType.SPC },
				{ "timercell", CyPkFFBLocation.FFBType.Timer },
				{ "p4usbcell", CyPkFFBLocation.FFBType.USB },
				{ "usbcell", CyPkFFBLocation.FFBType.USB },
				{ "vidaccell", CyPkFFBLocation.FFBType.VidAC },
				{ "abufcell", CyPkFFBLocation.FFBType.ABUF },
				{ "csabufcell", CyPkFFBLocation.FFBType.CSABUF },
				{ "amuxcell", CyPkFFBLocation.FFBType.AMUX },
				{ "vrefcell", CyPkFFBLocation.FFBType.Vref },
				{ "lpfcell", CyPkFFBLocation.FFBType.LPF },
				{ "sarcell", CyPkFFBLocation.FFBType.SAR },
				{ "tfaultcell", CyPkFFBLocation.FFBType.TFAULT },
				{ "ssccell", CyPkFFBLocation.FFBType.SSC },
				{ "m0s8tsscell", CyPkFFBLocation.FFBType.TSSC },
				{ "p4lpcompcell", CyPkFFBLocation.FFBType.LPCOMP },
				{ "m0s8scbcell", CyPkFFBLocation.FFBType.SCB },
				{ "p4csdcell", CyPkFFBLocation.FFBType.P4CSD },
				{ "p4csdV2cell", CyPkFFBLocation.FFBType.P4CSD },
				{ "p4csidac8cell", CyPkFFBLocation.FFBType.CSIDAC8 },
				{ "p4csidac7cell", CyPkFFBLocation.FFBType.CSIDAC7 },
				{ "p4csidacV2cell", CyPkFFBLocation.FFBType.CSIDAC7 },
				{ "m0s8tcpwmcell", CyPkFFBLocation.FFBType.TCPWM },
				{ "p4abufcell", CyPkFFBLocation.FFBType.P4ABUF },
				{ "p4rsbcell", CyPkFFBLocation.FFBType.RSB },
				{ "p4halfuabcell", CyPkFFBLocation.FFBType.P4HalfUAB },
				{ "p4tempcell", CyPkFFBLocation.FFBType.Temp },
				{ "p4vrefcell", CyPkFFBLocation.FFBType.Vref },
				{ "p4sarcell", CyPkFFBLocation.FFBType.P4SAR },
				{ "p4prefcell", CyPkFFBLocation.FFBType.P4Pref },
				{ "m0s8clockgenblockcell", CyPkFFBLocation.FFBType.ClockGenBlock },
				{ "p4lpcompblockcell", CyPkFFBLocation.FFBType.LPComp },
				{ "p4passblockcell", CyPkFFBLocation.FFBType.PassBlock },
				{ "p4blecell", CyPkFFBLocation.FFBType.BLE },
				{ "p4usbpdcell", CyPkFFBLocation.FFBType.USBPD },
				{ "smifcell", CyPkFFBLocation.FFBType.SMIF},
				{ "p4cryptocell", CyPkFFBLocation.FFBType.Crypto },
				{ "p4smartiocell", CyPkFFBLocation.FFBType.SmartIO },
				{ "p4lnfecell", CyPkFFBLocation.FFBType.LNFE },
				{ "p4wcocell", CyPkFFBLocation.FFBType.WCO },
				{ "armcell", CyPkFFBLocation.FFBType.ARM },
				{ "m0s8srsscell", CyPkFFBLocation.FFBType.M0S8SRSS },
				{ "m0s8cpusscell", CyPkFFBLocation.FFBType.M0S8CPUSS },
				{ "m0s8iosscell", CyPkFFBLocation.FFBType.M0S8IOSS },
				{ "p4excocell", CyPkFFBLocation.FFBType.LCO }, // HSIOM FB legacy cell type does not match LCO
				{ "p4sarmuxcell", CyPkFFBLocation.FFBType.P4SARMux },
				{ "mxs40_sarmux", CyPkFFBLocation.FFBType.P4SARMux },
				{ "mxs40_opamp", CyPkFFBLocation.FFBType.P4ABUF },
				{ "mxs40_csd", CyPkFFBLocation.FFBType.P4CSD }
		    };

			// Add all enum values in case some are missed above
			foreach (CyPkFFBLocation.FFBType ft in Enum.GetValues(typeof(CyPkFFBLocation.FFBType)))
				ffbTypeMap[ft.ToString()] = ft;

			// Lookups use the default case-sensitive comparer, so "Timer" and "timercell" both
			// resolve but "TIMER" does not.
			return ffbTypeMap;
		}

		/// <summary>
		/// Chooses the lookup by coordinates first and type name second. When both row and col
		/// differ from -1 the location is a UDB cell whatever refName says; otherwise refName
		/// selects the lookup. Every branch wraps the specific result in a CyRsltOrErr of the base
		/// location type and passes errors through unchanged.
		/// </summary>
		public static CyRsltOrErr<CyPkLocation> GetLocation(CyPkChip chip, string refName, int row, int col, int[] compIds)
		{
			CyPkLocation location;

			// Only both values being set selects a UDB. For example, row 3 with col -1 falls
			// through to the name switch, where the FFB, interrupt and DRQ lookups reject any row
			// other than -1.
			if (row != -1 && col != -1)
			{
				CyRsltOrErr<CyPkUdbLocation> rval = GetUdbLocation(chip, row, col, compIds);
				if (rval.IsNotOk) return new CyRsltOrErr<CyPkLocation>(rval.Error);
				location = rval.Value;
			}
			else
			{
				switch (refName)
				{
					case "drqcell":
						{
							CyRsltOrErr<CyPkDrqBoxLocation> rval = GetDrqLocation(chip, row, col, compIds);
							if (rval.IsNotOk) return new CyRsltOrErr<CyPkLocation>(rval.Error);
							location = rval.Value;
							break;
						}
					case "interrupt":
						{
							CyRsltOrErr<CyPkIntrBoxLocation> rval = GetIntrLocation(chip, row, col, compIds);
							if (rval.IsNotOk) return new CyRsltOrErr<CyPkLocation>(rval.Error);
							location = rval.Value;
							break;
						}
					// Clock cells are matched here by both cell names and by the enum name, giving
					// the same result the default branch would reach through the map.
					case "clockblockcell":
					case "m0s8clockblockcell":
					case "Clock":
						{
							CyRsltOrErr<CyPkFFBLocation> rval = GetFFBLocation(chip, CyPkFFBLocation.FFBType.Clock, row, col, compIds);
							if (rval.IsNotOk) return new CyRsltOrErr<CyPkLocation>(rval.Error);
							location = rval.Value;
							break;
						}
					case "logicalport":
						{
							// In PSoC5, PICU`es were FFBs; but are not in PSoC4, so return null.
							CyRsltOrErr<CyPkFFBLocation> rval = GetPicuLocation(chip, row, col, compIds);
							if (rval.IsNotOk) return new CyRsltOrErr<CyPkLocation>(rval.Error);
							location = rval.Value;
							break;
						}
					case "iocell":
						{
							CyRsltOrErr<CyPkIOBoxLocation> rval = GetIoLocation(chip, row, col, compIds);
							if (rval.IsNotOk) return new CyRsltOrErr<CyPkLocation>(rval.Error);
							location = rval.Value;
							break;
						}
					default:
						{
							CyPkFFBLocation.FFBType ffbKind;
							// A name absent from the map ends as an "Unsupported type" error
							// rather than an exception.
							if (!m_ffbTypeMap.TryGetValue(refName, out ffbKind))
								return new CyRsltOrErr<CyPkLocation>(new CyErr("Unsupported type: \"{0}\"", refName));

							CyRsltOrErr<CyPkFFBLocation> rval = GetFFBLocation(chip, ffbKind, row, col, compIds);
							if (rval.IsNotOk) return new CyRsltOrErr<CyPkLocation>(rval.Error);
							location = rval.Value;
							break;
						}
				}
			}
			return new CyRsltOrErr<CyPkLocation>(location);
		}

		/// <summary>
		/// A UDB location needs a coordinate that is either valid or allowed for hidden use, a UDB
		/// present at that spot, and a component id list naming a known cell kind. Any id pattern
		/// not listed below yields "Invalid UDB location".
		/// </summary>
		private static CyRsltOrErr<CyPkUdbLocation> GetUdbLocation(CyPkChip chip, int row, int col, int[] compIds)
		{
			CyPkUdbLocation loc = null;
			int chipId = chip.Location.ChipId;
			CyPkChipParams @params = chip.Params;

			// The check fails only when both tests fail, so a coordinate allowed for hidden use is
			// accepted even if it is not a normal valid UDB coordinate.
			if (!(@params.IsSoftwareWoundedUdbAllowedForHiddenUse(row, col)) && !(chip.Params.ValidUDBCoordinate(row,col)) )
			{
				return new CyRsltOrErr<CyPkUdbLocation>(new CyErr("UDB {0},{1} is out of range for current device", row, col));
			}
			if (chip.GetUdbAt(row, col) == null)
				return new CyRsltOrErr<CyPkUdbLocation>(new CyErr("UDB {0},{1} not present", row, col));

			// Two ids mean a cell kind plus an index within the UDB, and only indexes 0 to 3 are
			// accepted. For example, [1, 2] gives a macrocell location with second argument 1 and
			// index 2, while [0, 4] is reported as out of range.
			if (compIds.Length == 2)
			{
				switch (compIds[0])
				{
					case 0: // Macrocell
						if (compIds[1] < 0 || compIds[1] >= 4)
							return new CyRsltOrErr<CyPkUdbLocation>(new CyErr("Macrocell {0} out of range", compIds[1]));
						// Chip id, coordinates and index are narrowed to byte; the range check
						// above keeps the index within 0 to 3.
						loc = new CyPkMacroCellLocation((byte)chipId, (byte)row, (byte)col, 0, (byte)compIds[1]);
						break;

					case 1: // NextCell
						if (compIds[1] < 0 || compIds[1] >= 4)
							return new CyRsltOrErr<CyPkUdbLocation>(new CyErr("Macrocell {0} out of range", compIds[1]));
						loc = new CyPkMacroCellLocation((byte)chipId, (byte)row, (byte)col, 1, (byte)compIds[1]);
						break;

					case 5: // SyncCell
						if (compIds[1] < 0 || compIds[1] >= 4)
							return new CyRsltOrErr<CyPkUdbLocation>(new CyErr("Sync {0} out of range", compIds[1]));
						loc = new CyPkSyncLocation((byte)chipId, (byte)row, (byte)col, (byte)compIds[1]);
						break;

					// An unknown kind leaves loc null, which is reported after the switch.
					default:
						break;
				}
			}
			else if (compIds.Length == 1)
			{
				// A single id names a whole-UDB cell kind without an index; ids 3 and 4 share one
				// location type, as do ids 6 and 7.
				switch (compIds[0])
				{
					case 2: // DpCell
						loc = new CyPkDPLocation((byte)chipId, (byte)row, (byte)col);
						break;

					case 3: // SCInLeftCell
					case 4: // SCInRightCell
						loc = new CyPkSCLocation((byte)chipId, (byte)row, (byte)col);
						break;

					case 6: // DpCarryCell
					case 7: // CarryCell
						loc = new CyPkCCLocation((byte)chipId, (byte)row, (byte)col);
						break;

					default:
						break;
				}
			}

			if (loc == null)
				return new CyRsltOrErr<CyPkUdbLocation>(new CyErr("Invalid UDB location"));

			return new CyRsltOrErr<CyPkUdbLocation>(loc);
		}

		/// <summary>
		/// Interrupt locations take no coordinates and exactly one id, which must be below the
		/// chip's per-controller interrupt count; only controller 0 is searched.
		/// </summary>
		private static CyRsltOrErr<CyPkIntrBoxLocation> GetIntrLocation(CyPkChip chip, int row, int col, int[] compIds)
		{
			if (row != -1 || col != -1)
				return new CyRsltOrErr<CyPkIntrBoxLocation>(new CyErr("Row and column not valid for interrupt"));

			if (compIds.Length != 1)
				return new CyRsltOrErr<CyPkIntrBoxLocation>(new CyErr("Expected one compId for interrupt location"));

			CyPkChipParams @params = chip.Params;
			if (compIds[0] < 0 || compIds[0] >= @params.NumInterruptsPerController)
				return new CyRsltOrErr<CyPkIntrBoxLocation>(new CyErr("Interrupt {0} out of range", compIds[0]));

			// We expect only one interrupt controller
			CyPkIntrBox box = chip.GetInterruptAt(0).GetInterruptBox(compIds[0]);
			// An id that is in range can still be missing on the chip, so the box lookup is
			// checked separately.
			if (box == null)
				return new CyRsltOrErr<CyPkIntrBoxLocation>(new CyErr("Interrupt {0} not present", compIds[0]));
			return new CyRsltOrErr<CyPkIntrBoxLocation>(box.Location);
		}

		/// <summary>
		/// Same rules as for interrupts, but the range comes from the DRQ block's own box count
		/// rather than from chip parameters, and only block 0 is searched.
		/// </summary>
		private static CyRsltOrErr<CyPkDrqBoxLocation> GetDrqLocation(CyPkChip chip, int row, int col, int[] compIds)
		{
			if (row != -1 || col != -1)
				return new CyRsltOrErr<CyPkDrqBoxLocation>(new CyErr("Row and column not valid for drq"));

			if (compIds.Length != 1)
				return new CyRsltOrErr<CyPkDrqBoxLocation>(new CyErr("Expected one compId for drq location"));

			CyPkDrqHod @params = chip.GetDrqAt(0); // There is only 1 DRQ
			if (compIds[0] < 0 || compIds[0] >= @params.DrqBoxCount)
				return new CyRsltOrErr<CyPkDrqBoxLocation>(new CyErr("Drq {0} out of range", compIds[0]));

			// We expect only one DRQ
			CyPkDrqBox box = @params.GetDrqBox(compIds[0]);
			if (box == null)
				return new CyRsltOrErr<CyPkDrqBoxLocation>(new CyErr("DRQ {0} not present", compIds[0]));
			return new CyRsltOrErr<CyPkDrqBoxLocation>(box.Location);
		}

		/// <summary>
		/// Checks only the id count; row and column are left for GetFFBLocation to validate, and
		/// the id is then looked up as a PICU block.
		/// </summary>
		private static CyRsltOrErr<CyPkFFBLocation> GetPicuLocation(CyPkChip chip, int row, int col, int[] compIds)
		{
			if (compIds.Length != 1)
				return new CyRsltOrErr<CyPkFFBLocation>(new CyErr("Expected one compId for PICU location"));

			if (compIds[0] == -1) return null; // No locations for PICU in PSoC4. Ignore PICU when set_location command is supported for chips without P4HSIOM. 

			return GetFFBLocation(chip, CyPkFFBLocation.FFBType.PICU, row, col, compIds);
		}

		/// <summary>
		/// IO locations ignore row and column and take exactly two ids, port then pin. For example,
		/// [2, 5] converts port 2 to the chip's internal id and asks that port for box 5.
		/// </summary>
		private static CyRsltOrErr<CyPkIOBoxLocation> GetIoLocation(CyPkChip chip, int row, int col, int[] compIds)
		{
			CyDebug.SuppressUnused(row);
			CyDebug.SuppressUnused(col);

			if (compIds.Length != 2)
				return new CyRsltOrErr<CyPkIOBoxLocation>(new CyErr("Expected two values for IO location"));

			// Find port
			// The PCF file uses port number internal to the chip, not the name
			// so we must convert it to an external port number. 
			// (PSoC4 FB only -- LA port number values not affected)
			int port = chip.GetInternalPortId(compIds[0]);
			int pin = compIds[1];

			CyPkIOPort portObj;
			// Port and pin are bounds-checked before the lookup, so out-of-range values produce
			// the same "not present" error as absent ones instead of reaching GetPortAt or GetIo.
			if (port < 0 || port >= chip.PortCount)
				portObj = null;
			else
				portObj = chip.GetPortAt(port);

			if (portObj == null)
				return new CyRsltOrErr<CyPkIOBoxLocation>(new CyErr("Pin P{0}[{1}] not present", compIds[0], pin));

			// Find box
			CyPkIOBox box;
			CyPkChipParams @params = chip.Params;
			if (pin < 0 || pin >= @params.NumIoBoxesPerPort)
				box = null;
			else
				box = portObj.GetIo(pin);

			if (box == null)
				return new CyRsltOrErr<CyPkIOBoxLocation>(new CyErr("Pin P{0}[{1}] not present", compIds[0], pin));

			return new CyRsltOrErr<CyPkIOBoxLocation>(box.Location);
		}

		/// <summary>
		/// Fixed-function blocks are addressed only by kind and index, so both coordinates must be
		/// -1 and exactly one id is expected. The id's range is left to GetFFBAt, and a null result
		/// from it becomes the error.
		/// </summary>
		private static CyRsltOrErr<CyPkFFBLocation> GetFFBLocation(CyPkChip chip, CyPkFFBLocation.FFBType ffbType, int row, int col, int[] compIds)
		{
			if (row != -1 || col != -1)
				return new CyRsltOrErr<CyPkFFBLocation>(new CyErr("Row and column not valid for FFB"));

			if (compIds.Length != 1)
				return new CyRsltOrErr<CyPkFFBLocation>(new CyErr("Expected one compId for FFB location"));

			CyPkFixedFunctionBlockBox box = chip.GetFFBAt(ffbType, compIds[0]);
			if (box == null)
				return new CyRsltOrErr<CyPkFFBLocation>(new CyErr("FFB location \"{0},{1}\" not present", ffbType, compIds[0]));
			return new CyRsltOrErr<CyPkFFBLocation>(box.Location);
		}

		/// <summary>
		/// Combines several constraint files into one by text alone, without a chip or design. For
		/// a repeated component name the later file wins, and dont_use lines from every file are
		/// all kept. Returns CyErr.Ok, or an error naming the file and line where I/O or parsing
		/// failed.
		/// </summary>
		internal static CyErr MergePlacements(string outputFileName, params string[] inputFileNames)
		{
			CyErr result = CyErr.Ok;
			string currentInputFileName = "<none>";
			// The name and line counters live outside the try block so the catch handlers can
			// report where a failure happened.
			int currentLineNumber = 0;

			try
			{
				// Apply placement from all input files
				Dictionary<string, CySjPcfLineInfo> allLines = new Dictionary<string, CySjPcfLineInfo>();
				List<CySjPcfLineInfo> others = new List<CySjPcfLineInfo>();
				for (int i = 0; i < inputFileNames.Length; ++i)
				{
					currentInputFileName = inputFileNames[i];
					currentLineNumber = 0;
					using (StreamReader reader = new StreamReader(currentInputFileName))
					{
						string line;
						while ((line = reader.ReadLine()) != null)
						{
							++currentLineNumber;
							// Everything from the first '#' onward is removed before parsing,
							// wherever that character appears in the line.
							line = Regex.Replace(line, "#.*$", string.Empty); // strip comments
							line = line.Trim();
							if (line.Length == 0) continue;
							CySjPcfLineInfo info = new CySjPcfLineInfo(line);
							// dont_use lines carry no name to key on, so they go to a list and
							// keep their duplicates; every other command is keyed by component
							// name.
							if (info.Command != CySjPcfCommand.dont_use_location && info.Command != CySjPcfCommand.dont_use_io)
							{
								// If a.pcf and b.pcf both place "x", only the line from b.pcf
								// survives, because files are read in argument order.
								allLines[info.Name] = info; // Overwrite duplicated names
							}
							else
							{
								others.Add(info);
							}
						}
					}
				}

				// Write all placement to output file
				currentInputFileName = outputFileName;
				currentLineNumber = 0;
				using (StreamWriter writer = new StreamWriter(outputFileName))
				{
					// All dont_use lines are written before any placement line.
					foreach (CySjPcfLineInfo info in others)
						writer.WriteLine(info);
					foreach (CySjPcfLineInfo info in allLines.Values)
						writer.WriteLine(info);
				}
			}
			catch (IOException exc)
			{
				// Covers failures opening, reading or writing any of the files.
				result = new CyErr(exc, "Error at {0}:{1}: {2}", currentInputFileName, currentLineNumber, exc.Message);
			}
			catch (ArgumentException exc)
			{
				// An unknown command word makes Enum.Parse throw ArgumentException, which lands
				// here with the file and line of the bad text; a non-numeric argument raises
				// FormatException, which propagates to the caller.
				result = new CyErr(exc, "Error at {0}:{1}: {2}", currentInputFileName, currentLineNumber, exc.Message);
			}

			return result;
		}
		
		/// <summary>
		/// Rewrites one constraint file so its placements become hints. Duplicate names are
		/// collapsed as in MergePlacements, set_io and set_location become their hint forms, and
		/// other commands and dont_use lines are written unchanged.
		/// </summary>
		internal static CyErr ChangeToHint(string inputFileName, string outputFileName)
		{
			CyErr result = CyErr.Ok;
			int currentLineNumber = 0;

			try
			{
				// Apply placement from all input files
				Dictionary<string, CySjPcfLineInfo> allLines = new Dictionary<string, CySjPcfLineInfo>();
				List<CySjPcfLineInfo> others = new List<CySjPcfLineInfo>();

				currentLineNumber = 0;
				using (StreamReader reader = new StreamReader(inputFileName))
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						++currentLineNumber;
						line = Regex.Replace(line, "#.*$", string.Empty); // strip comments
						line = line.Trim();
						if (line.Length == 0) continue;
						CySjPcfLineInfo info = new CySjPcfLineInfo(line);
						if (info.Command != CySjPcfCommand.dont_use_location && info.Command != CySjPcfCommand.dont_use_io)
						{
							allLines[info.Name] = info; // Overwrite duplicated names
						}
						else
						{
							others.Add(info);
						}
					}
				}

				// Write all placement to output file
				inputFileName = outputFileName;
				// inputFileName was reassigned just above so that write errors name the output
				// file, as currentInputFileName does in MergePlacements.
				currentLineNumber = 0;
				using (StreamWriter writer = new StreamWriter(outputFileName))
				{
					foreach (CySjPcfLineInfo info in others)
						writer.WriteLine(info);
					foreach (CySjPcfLineInfo info in allLines.Values)
					{
						// Only the two firm placement commands are converted; a line that already
						// uses a hint command is written as it is.
						if (info.Command == CySjPcfCommand.set_io)
							info.Command = CySjPcfCommand.set_io_hint;
						else if (info.Command == CySjPcfCommand.set_location)
							info.Command = CySjPcfCommand.set_location_hint;
						writer.WriteLine(info);
					}
				}
			}
			catch (IOException exc)
			{
				// Errors are reported the same way as in MergePlacements, with the file and line
				// being processed.
				result = new CyErr(exc, "Error at {0}:{1}: {2}", inputFileName, currentLineNumber, exc.Message);
			}
			catch (ArgumentException exc)
			{
				result = new CyErr(exc, "Error at {0}:{1}: {2}", inputFileName, currentLineNumber, exc.Message);
			}

			return result;
		}
		#endregion

		#region CySjPcfLineInfo Class
		// --------------------------------------
		// CySjPcfLineInfo Class
		// --------------------------------------
		private class CySjPcfLineInfo
		{
			// ========================================
			// Constructors
			// ========================================
			public CySjPcfLineInfo()
			{
			}
			/// <summary>
			/// Parses one trimmed, comment-free line. The first token must match a CySjPcfCommand
			/// name exactly, followed by a component name except for dont_use commands, an optional
			/// non-numeric cell type, and integers for all remaining tokens. For example, tokens
			/// set_location, x, timercell, -1, -1, 2 give CompDef "timercell" and Args [-1, -1, 2].
			/// </summary>
			public CySjPcfLineInfo(string line)
			{
				int argIndex = 0;
				string[] sargs = CySjPcfReader.GetArgs(line);
				Command = (CySjPcfCommand)Enum.Parse(typeof(CySjPcfCommand), sargs[argIndex++]);
				if (Command != CySjPcfCommand.dont_use_location && Command != CySjPcfCommand.dont_use_io)
					Name = sargs[argIndex++];
				// A token that parses as an integer is taken as the first argument, which leaves
				// CompDef null.
				if (!CyBasic.IsParsableIntegerX(sargs[argIndex]))
					CompDef = sargs[argIndex++];
				// After this constructor Args is always set, though it may be empty.
				Args = new int[sargs.Length - argIndex];
				for (int i = 0; i < Args.Length; ++i)
					Args[i] = int.Parse(sargs[argIndex + i]);
			}

			// ========================================
			// Properties
			// ========================================
			public CySjPcfCommand Command { get; set; }
			public string Name { get; set; }
			public string CompDef { get; set; }
			public int[] Args { get; set; }

			// ========================================
			// Methods
			// ========================================
			public override string ToString()
			{
				// Writes the line back in the token order the constructor reads, quoting the name.
				// For example, Command set_location, Name x, CompDef timercell and Args [-1, -1,
				// 2] give set_location "x" timercell -1 -1 2.
				StringBuilder sb = new StringBuilder();
				sb.Append(Command);
				if (Command != CySjPcfCommand.dont_use_location && Command != CySjPcfCommand.dont_use_io)
				{
					sb.Append(" \"").Append(Name).Append('"');
				}
				// A null or empty CompDef is left out, matching lines that had no cell type token.
				if (!string.IsNullOrEmpty(CompDef))
				{
					sb.Append(' ').Append(CompDef);
				}
				// Args must be non-null here, so an instance made with the parameterless
				// constructor needs Args set before it is formatted.
				for (int i = 0; i < Args.Length; ++i)
				{
					sb.Append(' ').Append(Args[i]);
				}
				return sb.ToString();
			}
		}
		#endregion
	}
}
