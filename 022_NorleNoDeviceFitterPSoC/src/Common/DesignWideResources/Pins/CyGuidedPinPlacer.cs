/*
 * Computes pin-placement guidance. It judges how well each bonded pad, or run of pads, suits a
 * candidate IO cell or ordered sequence of IO cells, and reduces all checks to one CyGuidedPinData
 * per pad collection. The constructor precomputes the checks that depend only on pad and IO
 * (reserved pads, supply voltage, USB rules, IO capabilities, forced port). It also records which
 * fixed-function-block (FFB) ports each IO reaches and builds per-port constraints from fixed IO
 * locations. It then infers which FFB instances fixed pins imply. Location-dependent checks run
 * per query in GetCollectionGuidance, and PrioritizeGuidance ranks Invalid over HardConstraint
 * over preferred over SoftConstraint. SetLocationOverrides temporarily swaps the
 * location-dependent state and hands back a disposable that restores it, while the switch-count
 * and preferred-connection memos persist for the object's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using cyfitlib = NorleNo.Device.FitLib.cyfitlib;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapper;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins
{
	/// <summary>
	/// Splits its state into parts fixed at construction (precomputed per pad/IO guidance,
	/// IO-to-FFB connections, memo caches) and parts rebuilt whenever location overrides change
	/// (port-wide constraints, implied placements, consumed locations).
	/// </summary>
	class CyGuidedPinPlacer
	{
		#region Fields

		private readonly CyPkPinModel m_pinModel;
		private readonly CyPkAnalogMgr m_analogMgr;
		private readonly CyPkDesignMapped m_mapDesign;
		/// <summary>
		/// The IO cells whose (pad, io) guidance is precomputed. Any IO later passed to a query
		/// must be in this set, because the precomputed dictionaries are read with the indexer,
		/// which throws KeyNotFoundException for a missing key.
		/// </summary>
		private readonly IEnumerable<CyPkIOCell> AllIOs;

		/// <summary>
		/// One constraint object per port, indexed by port number, holding the fixed IOs already
		/// placed on that port. It is replaced, not mutated, by SetLocationOverrides, and multi-IO
		/// queries work on a clone.
		/// </summary>
		IList<CyPkPortWideConstraint> m_portWideConstraints;
		/// <summary>
		/// Passed into every CanAdd call so port-wide settings per IO are computed once. It is
		/// never cleared, so it outlives override changes.
		/// </summary>
		Dictionary<CyPkIOCell, IList<CyPortWideSetting>> m_portWideSettingsCache = new Dictionary<CyPkIOCell, IList<CyPortWideSetting>>();
		/// <summary>
		/// For each FFB cell, the candidate instance indices implied by connected IOs that have a
		/// location. Item1 is the instance index, Item2 is true when that pin fixes the instance
		/// (digital: no routed DSI path exists; analog: the cell requires a dedicated pin), and
		/// Item3 is the IO that implies it.
		/// </summary>
		Dictionary<CyPkCell, IEnumerable<Tuple<int, bool, CyPkIOCell>>> m_impliedPlacements;
		/// <summary>
		/// Maps an FFB location to the cell occupying it. An entry comes either from the cell's
		/// explicit location or from a single unambiguous filtered implied placement.
		/// </summary>
		Dictionary<CyLocation, CyPkFFBCell> m_consumedLocations;
		/// <summary>
		/// Memo for PreferredConnectionExists, keyed by (FFB type name, signal name).
		/// </summary>
		Dictionary<Tuple<string, string>, bool> m_preferredConnections;
		/// <summary>
		/// Keyed by (FFB type name, instance index, port definition name). The value maps each pad
		/// to the switch count returned by the analog manager. Index -1 is used when no instance is
		/// chosen.
		/// </summary>
		Dictionary<Tuple<string, int, string>, Dictionary<CyPad, int>> m_ffbSwitchCounts;
		/// <summary>
		/// The smallest value in the matching m_ffbSwitchCounts map, or -1 when that map is empty.
		/// </summary>
		Dictionary<Tuple<string, int, string>, int> m_minFFBSwitchCounts;
		//precomputed guidance
		Dictionary<CyPad, CyGuidedPinData> m_reservedPadGuidance;
		Dictionary<Tuple<CyPad, CyPkIOCell>, CyGuidedPinData> m_minSupplyGuidance;
		/// <summary>
		/// Entries exist only for IO pin pads, the same condition under which GetCollectionGuidance
		/// reads them.
		/// </summary>
		Dictionary<Tuple<CyPad, CyPkIOCell>, CyGuidedPinData> m_ioCapGuidance;
		Dictionary<Tuple<CyPad, CyPkIOCell>, CyGuidedPinData> m_usbIOGuidance;
		Dictionary<Tuple<CyPad, CyPkIOCell>, CyGuidedPinData> m_ioForcedPortConstraintGuidance;
		//the FFBS/Non-FFBS that this IO is connected to
		Dictionary<CyPkIOCell, List<CyPort>> m_ffbsForIO;
		/// <summary>
		/// Ports connected to each IO that do not belong to an FFB cell. They are checked for
		/// routability instead of for a specific FFB instance.
		/// </summary>
		Dictionary<CyPkIOCell, List<CyPort>> m_nonFfbsForIO;

		/// <summary>
		/// Upper bound of the index i in the "dw{i}_tr_in"/"dw{i}_tr_out" signal names tried by
		/// DmaTriggerConnectionExists. The value -1 is stored when the IP block has no hardware
		/// instance, which disables that check.
		/// </summary>
		private readonly int m_numDatawire;
		/// <summary>
		/// Consulted by GetLocation before a cell's own fixed location; null means no overrides.
		/// </summary>
		private IDictionary<CyPkCell, CyLocation> m_locationOverrides;

		private bool HasAnalog { get { return m_analogMgr != null; } }

		#endregion

		/// <summary>
		/// The switch-count caches must exist before PopulateFFBPlacements, because analog implied
		/// placements call GetBestSwitchCount. m_locationOverrides is assigned just before
		/// PopulateFFBPlacements, which reads it through GetLocation.
		/// </summary>
		internal CyGuidedPinPlacer(CyPkDesignMapped mappedDesign, CyPkPinModel pinModel, CyPkAnalogMgr analogMgr, IEnumerable<CyPkIOCell> allIOs, IDictionary<CyPkCell, CyLocation> locationOverrides=null)
		{
			m_mapDesign = mappedDesign;
			m_pinModel = pinModel;
			m_analogMgr = analogMgr;
			AllIOs = allIOs;

			m_portWideConstraints = GatherPortWideConstraints(AllIOs);

			GatherFFBIOConnections(AllIOs, out m_ffbsForIO, out m_nonFfbsForIO);
			m_preferredConnections = new Dictionary<Tuple<string, string>, bool>();
			m_ffbSwitchCounts = new Dictionary<Tuple<string, int, string>, Dictionary<CyPad, int>>();
			m_minFFBSwitchCounts = new Dictionary<Tuple<string, int, string>, int>();
			ComputeStaticGuidance();

			m_locationOverrides = locationOverrides;
			PopulateFFBPlacements();

			var dw = mappedDesign.Chip.DeviceNode.IpBlocks.GetIPBlockInfo("m4cpuss");
			if (dw.HwCount > 0)
			{
				// int.Parse throws if the parameter text is not an integer.
				m_numDatawire = int.Parse(dw.GetParameterValueDie(0, "DW.NR"));
			}
			else
			{
				m_numDatawire = -1;
			}
		}

		/// <summary>
		/// Fills the placement-independent guidance tables for every bonded port-pin pad crossed
		/// with every IO in AllIOs. Work and memory therefore grow as pads times IOs, and non-port
		/// pads get no entries.
		/// </summary>
		private void ComputeStaticGuidance()
		{
			m_reservedPadGuidance = new Dictionary<CyPad, CyGuidedPinData>();
			m_minSupplyGuidance = new Dictionary<Tuple<CyPad, CyPkIOCell>, CyGuidedPinData>();
			m_usbIOGuidance = new Dictionary<Tuple<CyPad, CyPkIOCell>, CyGuidedPinData>();
			m_ioCapGuidance = new Dictionary<Tuple<CyPad, CyPkIOCell>, CyGuidedPinData>();
			m_ioForcedPortConstraintGuidance = new Dictionary<Tuple<CyPad, CyPkIOCell>, CyGuidedPinData>();
			foreach (var pad in m_pinModel.PinPackage.BondedPads)
			{
				if (pad.IsPortPin)
				{
					// Reservation depends only on the pad, so it is keyed by pad alone; a failure
					// becomes a HardConstraint.
					m_reservedPadGuidance[pad] = CyGuidedPinPlacerUtils.CheckReserved(pad, m_pinModel.DWRMgr).GetGuidanceFromErr(CyGuidedPinState.HardConstraint);
					foreach (var io in AllIOs)
					{
						var key = Tuple.Create(pad, io);
						m_minSupplyGuidance[key] = CheckMinSupplyVoltage(pad, io, m_pinModel.DWRMgr).GetGuidanceFromErr(CyGuidedPinState.HardConstraint);
						// USB violations map to Invalid, unlike the other precomputed checks,
						// which map failures to HardConstraint.
						m_usbIOGuidance[key] = CheckUSBPinRestrictions(pad,io, m_mapDesign.Chip.DeviceNode).GetGuidanceFromErr(CyGuidedPinState.Invalid);

						if (pad.IsIoPinPad) 
						{
							m_ioCapGuidance[key] = GetIOCapGuidance(pad.IOCapabilities, io.RequiredCapabilities,pad.Name).GetGuidanceFromErr(CyGuidedPinState.HardConstraint);
							m_ioForcedPortConstraintGuidance[key] = GetIOForcedPortConstraint(pad, io).GetGuidanceFromErr(CyGuidedPinState.HardConstraint);							
						}
					}
				}
			}
		}

		/// <summary>
		/// Saves the four location-dependent fields, then rebuilds the constraints and FFB
		/// placements under the new overrides. Static guidance and IO connection maps are
		/// untouched. Disposing the returned object puts the saved references back, so nested calls
		/// restore correctly only when disposed in reverse order.
		/// </summary>
		public IDisposable SetLocationOverrides(IDictionary<CyPkCell, CyLocation> newOverrides)
		{
			var oldOverrides = m_locationOverrides;
			var oldConstraints = m_portWideConstraints;
			var oldImplied = m_impliedPlacements;
			var oldConsumed = m_consumedLocations;
			m_locationOverrides = newOverrides;
			m_portWideConstraints = GatherPortWideConstraints(AllIOs);
			PopulateFFBPlacements();
			return new CyDispose<object>(unused => 
			{
				m_locationOverrides = oldOverrides;
				m_portWideConstraints = oldConstraints;
				m_impliedPlacements = oldImplied;
				m_consumedLocations = oldConsumed;
			});
		}

		/// <summary>
		/// For each bonded pad, builds a collection of segment.Length pads starting there and
		/// evaluates it against the segment. IOs are paired with pads by position, so segment[i] is
		/// judged on collection.Pads[i].
		/// </summary>
		public CyPinGuidanceCollection GetGuidance(params CyPkIOCell[] segment)
		{
			var allGuidance = new CyPinGuidanceCollection(false);

			foreach (var pad in m_pinModel.PinPackage.BondedPads )
			{
				var collection = CyGuidedPinData.GetCollection(segment.Length, pad, m_pinModel.PinPackage);
				allGuidance.AddGuidance(new CyPinGuidance( collection, GetCollectionGuidance(collection, segment)));
			}
			return allGuidance;
		}

		/// <summary>
		/// Evaluates one IO against only the given pin locations, converting each location to its
		/// pad by port id and IO id.
		/// </summary>
		internal CyPinGuidanceCollection GetGuidance(CyPkIOCell io, IEnumerable<CyPkIOBoxLocation> padsToCheck)
		{
			var allGuidance = new CyPinGuidanceCollection(false);

			foreach (var portPin in padsToCheck)
			{
				var pad = m_pinModel.PinPackage.GetPad(portPin.PortId, (int)portPin.IoId);
				var collection = CyGuidedPinData.GetCollection(1, pad, m_pinModel.PinPackage);
				allGuidance.AddGuidance(new CyPinGuidance(collection, GetCollectionGuidance(collection, new[]{io})));
			}

			return allGuidance;
		}

		/// <summary>
		/// An override wins. Otherwise a fixed cell yields its own location and an unfixed one
		/// yields null, which callers treat as unplaced.
		/// </summary>
		private CyLocation GetLocation(CyPkCell cell)
		{
			CyLocation loc;
			if (m_locationOverrides == null || !m_locationOverrides.TryGetValue(cell, out loc))
			{
				loc = cell.IsFixed ? cell.Location : null;
			}

			return loc;
		}

		/// <summary>
		/// LCD, SmartIO and CLK_GEN return true. GatherFFBIOConnections skips connections to these
		/// types, so they never produce FFB reachability guidance.
		/// </summary>
		internal static bool IsFFBConnectionEnforcedByCapabilities(CyPkFFBLocation.FFBType ffbType)
		{
			switch (ffbType)
			{
				case CyPkFFBLocation.FFBType.LCD:
				case CyPkFFBLocation.FFBType.SmartIO:
				case CyPkFFBLocation.FFBType.CLK_GEN:
					return true;
			}

			return false;
		}

		/// <summary>
		/// Follows the feedback, output-enable, input and analog-terminal ports of each IO to every
		/// connected port. Ports on FFB cells go to ffbsForIO, with analog mux cells looked through
		/// to the non-mux FFB ports behind them. All other ports go to nonFfbsForIO. An IO with no
		/// connections gets no entry, which GetFFBPadGuidance treats as empty.
		/// </summary>
		private void GatherFFBIOConnections(IEnumerable<CyPkIOCell> schematicIOs, out Dictionary<CyPkIOCell, List<CyPort>> ffbsForIO, out Dictionary<CyPkIOCell, List<CyPort>> nonFfbsForIO)
		{
			ffbsForIO = new Dictionary<CyPkIOCell, List<CyPort>>();
			nonFfbsForIO = new Dictionary<CyPkIOCell, List<CyPort>>();
		
			foreach (var io in schematicIOs)
			{
				foreach (var port in GetRelevantPorts(io))
				{
					foreach (var connection in AllConnections(port))
					{
						// An input port's signal targets can include the port itself, so that case
						// is skipped.
						if (connection == port) continue;
						var ffbCell = connection.Comp as CyPkFFBCell;
						if (ffbCell != null)
						{
							if (!IsFFBConnectionEnforcedByCapabilities(ffbCell.FFBType))
							{
								var targets = new List<CyPort>();
								var analogMux = ffbCell as ICyPkAnalogMuxCell;
								if (analogMux == null)
								{
									targets.Add(connection);
								}
								else
								{
									// For a mux, only FFB ports on the far side of the
									// passed-through signals are kept; further muxes are not
									// followed.
									foreach (var signal in analogMux.PassThrough(connection))
									{
										foreach (CyPort target in signal.Targets)
										{
											if (target.Comp is CyPkFFBCell && !(target.Comp is ICyPkAnalogMuxCell))
											{
												targets.Add(target);
											}
										}
									}
								}

								foreach (var target in targets)
								{
									ffbsForIO.AddToList(io, target);
								}
							}
						}
						else
						{
							nonFfbsForIO.AddToList(io, connection);
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates one constraint entry per port (NumPorts of them), then adds each placed IO at
		/// its pin. Only IOs with IsFixed set count, so an override given for an unfixed IO does
		/// not enter these constraints.
		/// </summary>
		private List<CyPkPortWideConstraint> GatherPortWideConstraints(IEnumerable<CyPkIOCell> schematicIOs)
		{
			var constraints = new List<CyPkPortWideConstraint>();
			var l = m_mapDesign.Chip.Params.NumPorts;
			CyPkPortWideConstraint.EnsureConstraintsForPort(constraints, m_pinModel, l);
			
			foreach(var io in schematicIOs)
			{
				var loc = GetLocation(io);
				if (io.IsFixed && loc != null)
				{
					// An IO location is cast to CyPkIOBoxLocation; any other location type throws
					// InvalidCastException.
					var boxLoc = (CyPkIOBoxLocation)loc;
					var port = boxLoc.RealPortId;
					constraints[port].Add(io, boxLoc.IoId);
				}
			}

			return constraints;
		}

		/// <summary>
		/// Rebuilds both placement maps from scratch over every FFB cell in the design. An
		/// explicitly located FFB always consumes its location. An unlocated one consumes an
		/// implied location only when exactly one implied tuple is filtered. If several cells
		/// resolve to the same location, the last one written keeps it.
		/// </summary>
		private void PopulateFFBPlacements()
		{
			m_impliedPlacements = new Dictionary<CyPkCell, IEnumerable<Tuple<int, bool, CyPkIOCell>>>();
			m_consumedLocations = new Dictionary<CyLocation, CyPkFFBCell>();
			foreach (var comp in ((DralaLix)m_mapDesign).CompMgr)
			{
				var ffb = comp as CyPkFFBCell;
				if (ffb != null)
				{
					var implied = ComputeImpliedPlacements(ffb);
					m_impliedPlacements[ffb] = implied;

					Tuple<int, bool, CyPkIOCell> implicitPlacement = null;
					foreach (var tuple in implied)
					{
						var filtered = tuple.Item2;
						if (filtered)
						{
							// The first filtered tuple becomes the candidate.
							if (implicitPlacement == null)
							{
								implicitPlacement = tuple;
							}
							else if (implicitPlacement != null)
							{
								// A second filtered tuple makes the choice ambiguous. For example,
								// filtered indices 2 and 3 leave nothing consumed.
								implicitPlacement = null;
								break;
							}
						}
					}

					var location = GetLocation(ffb);
					if (location == null)
					{
						if (implicitPlacement != null)
						{
							m_consumedLocations[new CyPkFFBLocation(m_mapDesign.Chip.Location.ChipId, ffb.FFBType, implicitPlacement.Item1)] = ffb;
						}
					}
					else
					{
						m_consumedLocations[location] = ffb;
					}
				}
			}
		}

		/// <summary>
		/// The list copy is shallow. Only the requested port's constraint is cloned, so Add during
		/// a multi-IO query cannot alter m_portWideConstraints, while other ports still share their
		/// objects.
		/// </summary>
		private List<CyPkPortWideConstraint> CloneConstraintsForPort(int portNum)
		{
			var constraints = new List<CyPkPortWideConstraint>(m_portWideConstraints);
			if (constraints[portNum] != null)
			{
				constraints[portNum] = constraints[portNum].Clone();
			}
			return constraints;
		}

		/// <summary>
		/// Answers whether any pad on any pin of the package carries the given FFB signal as a
		/// required function. The search stops at the first match and the result is memoized per
		/// (FFB, signal).
		/// </summary>
		bool PreferredConnectionExists(string ffb, string signal)
		{
			var key = Tuple.Create(ffb, signal);

			bool doesExist;
			if (!m_preferredConnections.TryGetValue(key, out doesExist))
			{
				var exists = false;
				foreach (var pin in m_pinModel.PinPackage.Pins)
				{
					foreach (var pad in pin.Pads)
					{
						if (pad.HasRequiredFunctions(ffb, signal))
						{
							exists = true;
							break;
						}
					}
					if (exists)
					{
						break;
					}
				}
				doesExist = exists;
				m_preferredConnections.Add(key, doesExist);
			}
			return doesExist;
		}

		/// <summary>
		/// Loads the pad-to-switch-count map lazily into the shared cache and returns this pad's
		/// count, or -1 when the pad does not appear in the map.
		/// </summary>
		int GetSwitchCount(CyPkFFBCell cell, int ffbIdx, CyPortDef portDef, CyPad pad)
		{
			var tuple = new Tuple<string, int, string>(cell.FFBType.ToString(), ffbIdx, portDef.Name);
			var dict = m_ffbSwitchCounts.GetOrCreateEntry(tuple, () => m_analogMgr.GetSwitchesToPins(cell, ffbIdx, portDef));

			int count = 0;
			if (!dict.TryGetValue(pad, out count))
			{
				return -1;
			}
			return count;
		}

		/// <summary>
		/// Smallest switch count over all pads, memoized. For example, counts {P0[1]: 2, P0[3]: 1}
		/// give 1, and an empty map gives -1.
		/// </summary>
		int GetBestSwitchCount(CyPkFFBCell cell, int ffbIdx, CyPortDef portDef)
		{
			var tuple = new Tuple<string, int, string>(cell.FFBType.ToString(), ffbIdx, portDef.Name);
			
			int count;
			if (!m_minFFBSwitchCounts.TryGetValue(tuple, out count))
			{
                var dict = m_ffbSwitchCounts.GetOrCreateEntry(tuple, () => m_analogMgr.GetSwitchesToPins(cell, ffbIdx, portDef));
				count = dict.Count > 0 ? dict.Values.Min() : -1;
				m_minFFBSwitchCounts.Add(tuple, count);
			}
			return count;
		}
		#region API

		/// <summary>
		/// Builds the guidance for a single pad
		/// </summary>
		/// <param name="pad"></param>
		/// <param name="io"></param>
		/// <returns></returns>
		public CyGuidedPinData GetGuidanceForPad(CyPad pad, CyPkIOCell io)
		{
			// Wraps the pad in a one-pad collection so it goes through the same checks as
			// GetGuidance.
			var collection = new CyPadCollection(pad, m_pinModel.PinPackage);
			return GetCollectionGuidance(collection, new []{io});
		}

		/// <summary>
		/// Port restrictions are checked first and end the evaluation with Invalid on failure. Then
		/// each pad/IO pair collects up to nine checks, three for any pad plus six more for IO pin
		/// pads. Pads and IOs are paired by index.
		/// </summary>
		private CyGuidedPinData GetCollectionGuidance(CyPadCollection collection, IList<CyPkIOCell> ioList)
		{
			//resolved hard and soft guidance
			//apply types in some priority, so that hard always choose all guidance, and soft/weak constraints may be added
			var constraintError = CyGuidedPinPlacerUtils.CheckPortRestrictions(collection, ioList.Count, m_pinModel.PinPackage);
			if (constraintError.IsNotOk)
			{
				return new CyGuidedPinData(CyGuidedPinState.Invalid, constraintError.Message, false, phase: CyGuidedPinPhase.UserIntent);
			}
			var guidedData = new List<CyGuidedPinData>(collection.Pads.Count * 9);
			var port = collection.Pads[0].Port;
			// A single-IO query never adds to the constraints, so it reads the shared list
			// directly. Multi-IO queries get a clone of the first pad's port so earlier IOs of the
			// segment constrain later ones.
			var constraints = ioList.Count > 1 ? CloneConstraintsForPort(port) : m_portWideConstraints;
			for (int i = 0; i < collection.Pads.Count; i++)
			{
				var pad = collection.Pads[i];
				var io = ioList[i];
				guidedData.Add(GetMinVoltageGuidance(pad,io));
				guidedData.Add(GetReservedPinGuidance(pad, io));
				guidedData.Add(GetFixedLocationGuidance(pad, io));
					
				if (pad.IsIoPinPad)
				{
					guidedData.Add(GetUSBIOGuidance(pad, io));
					guidedData.Add(GetIOCapGuidance(pad, io));
					guidedData.Add(GetPortWideConstraintGuidance(pad, io, constraints, ioList.Count,m_portWideSettingsCache));
					guidedData.Add(GetFFBPadGuidance(pad, io));
					guidedData.Add(GetMaxFreqGuidance(pad, io));
					guidedData.Add(GetOutputCurrentCapGuidance(pad, io));
					guidedData.Add(GetIOForcedPortGuidance(pad, io));
				}
			}
			// On ties GetHigherPriority keeps the earlier entry, so the order of the checks above
			// decides which message is shown among equal-ranked results.
			return PrioritizeGuidance(guidedData.ToArray());
		}

		private CyGuidedPinData GetFixedLocationGuidance(CyPad pad, CyPkIOCell io)
		{
			// A Smart IO fixing is a hard constraint, whereas a control-file fixing below is only
			// a soft one.
			if (io.FixedBySmartIo)
			{
				var partLoc = (CyPkIOBoxLocation)GetLocation(io);
				// Both port and pin must match; a message would name the fixed pin, for example
				// P2[5].
				var err = pad.Port != partLoc.PortId || pad.PortPin != partLoc.IoId
							  ? new CyErr("{0} has been fixed to P{1}[{2}] by a Smart IO.",io.Name, partLoc.PortId, partLoc.IoId)
							  : CyErr.Ok;
				return err.GetGuidanceFromErr(CyGuidedPinState.HardConstraint);
			}

			return CheckCtrlFileFixedLocation(pad, io).GetGuidanceFromErr(CyGuidedPinState.SoftConstraint);
		}

		private CyErr CheckCtrlFileFixedLocation(CyPad pad, CyPkIOCell io)
		{
			// With no forced placement in the control file, every pad passes.
			var partLoc = CyPkMapInternal.GetForcedPlacementFromCtrlFile(io, m_mapDesign.Chip );
			if (partLoc != null)
			{
				if (partLoc.PortId != pad.Port || partLoc.IoId != pad.PortPin)
				{
					return new CyErr("{0} has been fixed to {1} by a control file.", io.Name, partLoc.LocationForCtl);
				}
			}

			return CyErr.Ok;
		}

		private CyGuidedPinData GetUSBIOGuidance(CyPad pad, CyPkIOCell io)
		{
			return m_usbIOGuidance[Tuple.Create(pad, io)];
		}

		private CyGuidedPinData GetMinVoltageGuidance(CyPad pad, CyPkIOCell io)
		{
			return m_minSupplyGuidance[Tuple.Create(pad, io)];
		}

		private CyGuidedPinData GetReservedPinGuidance(CyPad pad, CyPkIOCell io)
		{
			// An IO fixed by the user as burned skips the reservation check. The returned OK is
			// marked preferred, so in GetHigherPriority it outranks plain OK and SoftConstraint
			// results.
			if (!io.FixedByUserBurned)
			{
                return m_reservedPadGuidance[pad];
			}

			return new CyGuidedPinData(CyGuidedPinState.OK, CyErr.Ok.Message, true, phase: CyGuidedPinPhase.UserIntent);
		}

		private CyGuidedPinData GetIOCapGuidance(CyPad pad,CyPkIOCell io)
		{
			return m_ioCapGuidance[Tuple.Create(pad, io)];
		}

		private CyGuidedPinData GetIOForcedPortGuidance(CyPad pad, CyPkIOCell io)
		{
			return m_ioForcedPortConstraintGuidance[Tuple.Create(pad, io)];
		}

		/// <summary>
		/// Applies only to MxS40 devices with a maximum frequency set. USBIO pads fail above 16 for
		/// outputs or above 50 for inputs. Other pads fail above 200. In (100, 200] only CAN
		/// passes, and in (80, 100] only DSI, SMARTIO_ASYNC and CAN pass. In (50, 80] CMOSDIODE
		/// also passes, anything in [1, 50] passes, and below 1 CAN and GPIO fail. For example, 90
		/// on a CMOSDIODE pad fails.
		/// </summary>
		private CyGuidedPinData GetMaxFreqGuidance(CyPad pad, CyPkIOCell io)
		{
            var err = CyErr.Ok;
            var device = m_mapDesign.Chip.DeviceNode;
            if (device.IsMxS40() && io.IsMaxFrequencySet)
			{
				var inconsistent = false;
				var v = io.MaxFrequency;
				if (pad.Function == CyPadType.USBIO)
				{
					// && binds tighter than ||, so each direction is checked against its own
					// limit.
					inconsistent = v > 16 && io.IsOutputUsed || v > 50 && io.IsInputUsed;
				}
				else if (v > 200)
				{
					inconsistent = true;
				}
				else if (v > 100)
				{
					inconsistent = pad.Function != CyPadType.CAN;
				}
				else if (v > 80)
				{
					inconsistent = pad.Function != CyPadType.DSI && pad.Function != CyPadType.SMARTIO_ASYNC && pad.Function != CyPadType.CAN;
				}
				else if (v > 50)
				{
					inconsistent = pad.Function != CyPadType.DSI && pad.Function != CyPadType.SMARTIO_ASYNC && pad.Function != CyPadType.CMOSDIODE && pad.Function != CyPadType.CAN;
				}
				else if (v >= 1)
				{
					inconsistent = false;
				}
				else
				{
					inconsistent = pad.Function == CyPadType.CAN || pad.Function == CyPadType.GPIO;
				}

                if (inconsistent)
                {
                    err = new CyErr(cyp3fit.IncompatibleIOFrequency, io.Name, io.MaxFrequency);
                }
            } 

            return err.GetGuidanceFromErr(CyGuidedPinState.HardConstraint);
		}

        /// <summary>
        /// The limit defaults to 8, is 5 for SLOWSTRONG pads and 16 for CAN pads. Only strictly
        /// greater values fail, so 8 on a default pad passes and 9 fails.
        /// </summary>
        private CyGuidedPinData GetOutputCurrentCapGuidance(CyPad pad, CyPkIOCell io)
        {
            var err = CyErr.Ok;

            if (io.IsOutputCurrentCapSet)
            {
                //check max ratings
                var max = 8;
                switch (pad.Function)
                {
                    case CyPadType.SLOWSTRONG:
                        max = 5;
                        break;
                    case CyPadType.CAN:
                        max = 16;
                        break;
                }

                if (io.OutputCurrentCap > max)
                {
                    err = new CyErr(cyp3fit.IncompatibleIOOutputCurrentCap, io.Name, io.OutputCurrentCap, max);
                }
            }
            return err.GetGuidanceFromErr(CyGuidedPinState.HardConstraint);
        }

        /// <summary>
        /// Passes when every required bit is present in the physical capabilities. On failure it
        /// names the first missing capability in the order Enum.GetValues returns them. For
        /// example, required A|B with physical A reports B. The generic mismatch text remains only
        /// if no single value is found missing.
        /// </summary>
        public static CyErr GetIOCapGuidance(CyIOCapability physicalCaps, CyIOCapability requiredCaps, string assignment)
		{
			if ((physicalCaps & requiredCaps) != requiredCaps)
			{
				var err = new CyErr("Capabilities Mismatch");
				foreach (var cap in Enum.GetValues(typeof(CyIOCapability)))
				{
					var c = (CyIOCapability)cap;
					if ((requiredCaps & c) == c && 
						(physicalCaps & c) != c)
					{
                        err = new CyErr(
							String.Format(
								"Invalid pin assignment {0}. This pin does not support {1}.",
								assignment, c));
						break;
					}
				}
				return err;
			}
			return CyErr.Ok;
		}

		public static CyErr GetIOForcedPortConstraint(CyPad pad, CyPkIOCell io)
		{
			// Only the port number is compared; any pin on the forced port passes.
			var ffbLoc = io.ForcedPortLocation;
			if (ffbLoc != null && ffbLoc.BlkId != pad.Port)
			{
				return new CyErr(string.Format(cyfitlib.PinGuidanceMessage_ForcedPortConstrained, io.Name, ffbLoc.BlkId)) ;
			}

			return CyErr.Ok;
		}

        /// <summary>
        /// Finds the device's USB block by trying three IP block names in turn, keeping the version
        /// of the first two or an FS flag for the third. With none present the version stays -1 and
        /// the non-FS rules apply. Only USBIO pads are restricted, and an IO requiring a USB
        /// capability passes at once.
        /// </summary>
        public static CyErr CheckUSBPinRestrictions(CyPad pad, ICyPkIOCell io, ICyDcDevice device)
        {
            var usbIpBlockType = -1;
            var isFs = false;
            var usbIpBlock = device.IpBlocks.GetIPBlockInfo("P3_USB");
            if (usbIpBlock != null && usbIpBlock.HwCount > 0)
            {
                usbIpBlockType = usbIpBlock.Version;
            }
            else
            {
                usbIpBlock = device.IpBlocks.GetIPBlockInfo("m0s8usbdss");
                if (usbIpBlock != null && usbIpBlock.HwCount > 0)
                {
                    usbIpBlockType = usbIpBlock.Version;
                }
                else
                {
					usbIpBlock = device.IpBlocks.GetIPBlockInfo("mxusbfs");
					if ( usbIpBlock != null && usbIpBlock.HwCount > 0 )
					{
						isFs = true;
					}
				}
            }

            var requiredCaps = io.RequiredCapabilities;
            var driveMode = io.DriveMode;
            var slew = io.Slew;
            var uses_oe = io.UsesOE;
            if (pad.Function == CyPadType.USBIO)
            {
                if ((requiredCaps & CyIOCapability.USB_High_Speed) == CyIOCapability.USB_High_Speed ||
                    (requiredCaps & CyIOCapability.USBIO) == CyIOCapability.USBIO)
                {
                    return CyErr.Ok;
                }

                if (isFs)
                {
                    if (driveMode == CyPkIOCell.DriveModes.OPEN_DRAIN_HI || driveMode == CyPkIOCell.DriveModes.OPEN_DRAIN_LO)
                    {
                        return new CyErr(cyp3fit.DWR_PinError_InvalidUSBDriveModeMxS40);
                    }
                }
                else
                {
                    // Example: RES_PULL_UP passes with block version 2 or more but fails with
                    // version 1 or with no block found (-1).
                    switch (driveMode)
                    {
                        case CyPkIOCell.DriveModes.HI_Z_ANALOG:
                        case CyPkIOCell.DriveModes.HI_Z_DIGITAL:
                        case CyPkIOCell.DriveModes.RES_PULL_UP:
                            if (usbIpBlockType < 2)
                            {
                                return new CyErr(cyp3fit.DWR_PinError_InvalidUSBDriveModeP35);
                            }
                            
                            break;
                        // These modes fail for every version; the version only selects the
                        // message.
                        case CyPkIOCell.DriveModes.RES_PULL_DOWN:
                        case CyPkIOCell.DriveModes.OPEN_DRAIN_HI:
                        case CyPkIOCell.DriveModes.RES_PULL_UP_DOWN:
                            if (usbIpBlockType < 2)
                            {
                                return new CyErr(cyp3fit.DWR_PinError_InvalidUSBDriveModeP35);
                            }
                            else
                            {
                                return new CyErr(cyp3fit.DWR_PinError_InvalidUSBDriveModeM0S8);
                            }
                        case CyPkIOCell.DriveModes.OPEN_DRAIN_LO:
                        case CyPkIOCell.DriveModes.CMOS_OUT:
                            break;
                        default:
                            return new CyErr(cyp3fit.DWR_PinError_InvalidUSBDriveModeP35);
                    }
                }

                // Checked for both FS and non-FS blocks: only FAST slew passes, and then only
                // without output enable.
                switch (slew)
                {
                    case CyPkIOCell.SlewSetting.SLOW:
                        return new CyErr(cyp3fit.DWR_PinError_InvalidUSBSlewRate);
                    case CyPkIOCell.SlewSetting.FAST:
						if (uses_oe)
						{
							return new CyErr(cyp3fit.DWR_PinError_InvalidUSBOE);
						}
						break;
                    default:
                        return new CyErr(cyp3fit.DWR_PinError_InvalidUSBSlewRate);
				}
            }
            return CyErr.Ok;
        }

		/// <summary>
		/// Fails when the IO voltage exceeds the pad's parsed supply voltage, compared with
		/// CyBasic.CompareDoubles. For example, an IO at 3.3 on a 1.8 supply fails. A null pad, a
		/// missing system model or an unparsable supply value passes.
		/// </summary>
		internal static CyErr CheckMinSupplyVoltage(CyPad pad, ICyPkIOCell io, ICyResourceModelMgr mgr)
		{
			var sysModel = mgr.GetResourceModel<CySystemModel>(CyResourceType.System);

			if (pad != null && sysModel != null)
			{
				var min = sysModel.GetParsedPinSupplyVoltageFor(pad);
				var iov = io.IOVoltage;
				if (min.IsOk && CyBasic.CompareDoubles(iov, min.Value) > 0)
				{
					return new CyErr(cyp3fit.IncompatibleIOVoltages, io.Name, iov, min.Value);
				}
			}
			return CyErr.Ok;
		}

		CyGuidedPinData GetPortWideConstraintGuidance(CyPad pad, CyPkIOCell io, IList<CyPkPortWideConstraint> constraints, int numIOs, Dictionary<CyPkIOCell, IList<CyPortWideSetting>> cache)
		{
			// A rejection by the port's constraint is a hard constraint for this pad.
			var err = constraints[pad.Port].CanAdd(io, pad.PortPin, cache);
			if (err.IsNotOk)
			{
				return new CyGuidedPinData(CyGuidedPinState.HardConstraint, err.Message, false, phase: CyGuidedPinPhase.UserIntent);
			}
			//IO's have an order now, so we need to indicate that the scenario has been "explored", but don't let all IO's be updated until all permutations have been explored
			//so, this will indicate to the kernel that we can build this design, but kernel won't update the current state of the graph until all guidance has been explored
			if (numIOs > 1)
			{
				constraints[pad.Port].Add(io, pad.PortPin);
			}
			return new CyGuidedPinData(CyGuidedPinState.OK, cyfitlib.PinGuidanceMessage_Generic, false, phase: CyGuidedPinPhase.UserIntent);
		}

		/// <summary>
		/// Downstream, AllConnections yields nothing for a null port or a port with no signal, so
		/// absent terminals add no connections.
		/// </summary>
		private static IList<CyPort> GetRelevantPorts(CyPkIOCell io)
		{
			var compDef = io.MyCompDef;
			return new[]
			{
				io.GetPort(compDef.FB),
				io.GetPort(compDef.Oe),
				io.GetPort(compDef.Input),
				io.GetPort(compDef.AnalogTerminal),
			};
		}

		/// <summary>
		/// Non-FFB connections yield OK when the pad can route that signal type. Otherwise they
		/// yield Invalid, unless the port is a DMA request cell with a trigger path. Each FFB
		/// connection is tested against candidate instances: the fixed location, else placements
		/// implied by other IOs, else -1 for any instance. The first OK candidate wins, else the
		/// best-ranked failure is kept. The results are combined by PrioritizeGuidance, which
		/// returns generic OK when the list is empty.
		/// </summary>
		private CyGuidedPinData GetFFBPadGuidance(CyPad pad, CyPkIOCell io)
		{
			var results = new List<CyGuidedPinData>();

			List<CyPort> ffbPorts;
			List<CyPort> nonFfbPorts;
			m_ffbsForIO.TryGetValue(io, out ffbPorts);
			m_nonFfbsForIO.TryGetValue(io, out nonFfbPorts);

			ffbPorts = ffbPorts ?? new List<CyPort>();
			nonFfbPorts = nonFfbPorts ?? new List<CyPort>();

			foreach (var nonFfbPort in nonFfbPorts)
			{
				if (nonFfbPort.SignalType == CySignalType.DIGITAL && pad.HasIoCapability(CyIOCapability.RouteSignal))
				{
					var msg = string.Format(cyfitlib.PinGuidanceMessage_RoutableDigital, nonFfbPort.Comp.Name,
						nonFfbPort.Name);
					results.Add(new CyGuidedPinData(CyGuidedPinState.OK, msg, false, phase: CyGuidedPinPhase.UserIntent));
				}
				else if (nonFfbPort.SignalType == CySignalType.ANALOG && pad.HasIoCapability(CyIOCapability.RouteAnalog))
				{
					var msg = string.Format(cyfitlib.PinGuidanceMessage_RoutableAnalog, nonFfbPort.Comp.Name,
						nonFfbPort.Name);
					results.Add(new CyGuidedPinData(CyGuidedPinState.OK, msg, false, phase: CyGuidedPinPhase.UserIntent));
				}
				else if(!(nonFfbPort.Comp is CyPkDrqCell) || !DmaTriggerConnectionExists(pad, nonFfbPort))
				{
					var msg = string.Format(Device.FitLib.cyfitlib.PinGuidanceMessage_Unreachable, nonFfbPort.Comp.Name, nonFfbPort.Name);
					results.Add(new CyGuidedPinData(CyGuidedPinState.Invalid, msg, false, phase: CyGuidedPinPhase.UserIntent));
				}
			}

			foreach (var ffbPort in ffbPorts)
			{
				var ffbCell = (CyPkFFBCell)ffbPort.Comp;
				CyLocation loc;
				IEnumerable<Tuple<int, bool, CyPkIOCell>> inferredPlacements;
				if ((loc = GetLocation(ffbCell)) != null)
				{
					// A located FFB has exactly one candidate and no constraining IO.
					inferredPlacements = new[] { Tuple.Create(((CyPkFFBLocation)loc).BlkId, false, (CyPkIOCell)null) };
				}
				else
				{
					inferredPlacements = GetImpliedPlacements(ffbCell);
				}

				// If every implied candidate comes from this same IO, it is replaced by -1 (any
				// instance). This guarantees at least one candidate survives the skip below, so a
				// result is always added.
				if (inferredPlacements.Count(p => p.Item3 != io) == 0)
				{
					inferredPlacements = new[] { Tuple.Create(-1, false, (CyPkIOCell)null) };
				}

				CyGuidedPinData bestNotFoundData = null; 
				foreach (var inferredPlacement in inferredPlacements)
				{
					var ffbIdx = inferredPlacement.Item1;
					var uh = inferredPlacement.Item3;
					if (uh == io)
					{
						continue;
					}

					//check if pad can be driven from this
					var digital = ffbPort.Signal.SignalType == CySignalType.DIGITAL;
					var data = digital
								   ? GetDigitalFFBGuidance(pad, ffbPort, ffbIdx)
								   : GetAnalogFFBGuidance(pad, ffbCell, ffbPort.PortDef, ffbIdx);

                    if (data.State == CyGuidedPinState.OK)
                    {
                        bestNotFoundData = data;
                        break;
                    }

                    // When an unfixed FFB fails on a candidate implied by another IO, the pad is
                    // retried with any instance. If that works better, the failure is relabelled
                    // as caused by the other IO: Invalid becomes HardConstraint, and
                    // SoftConstraint keeps its state with a message naming that IO.
                    if (!ffbCell.IsFixed && uh != null)
                    {
                        if (data.State == CyGuidedPinState.Invalid || data.State == CyGuidedPinState.SoftConstraint)
                        {
                            var baseP4 = digital
                                         ? GetDigitalFFBGuidance(pad, ffbPort, -1)
                                         : GetAnalogFFBGuidance(pad, ffbCell, ffbPort.PortDef, -1);
                            var implicitLoc = new CyPkFFBLocation(0, ffbCell.FFBType, ffbIdx);
                            if (data.State == CyGuidedPinState.Invalid && baseP4.State != CyGuidedPinState.Invalid)
                            {
                                var msg = string.Format(cyfitlib.PinGuidanceMessage_ConstrainedByOtherInvalid, ffbCell.FFBType, ffbPort.Name, uh.DisplayName, implicitLoc.LocationForName);
                                data = new CyGuidedPinData(CyGuidedPinState.HardConstraint, msg, baseP4.IsPreferred, phase: CyGuidedPinPhase.UserIntent);
                            }
                            else if (data.State == CyGuidedPinState.SoftConstraint && baseP4.State == CyGuidedPinState.OK)
                            {
                                var msg = string.Format(Device.FitLib.cyfitlib.PinGuidanceMessage_ConstrainedByOtherNotRecommended, ffbCell.FFBType, ffbPort.Name, uh.DisplayName, implicitLoc.LocationForName);
                                data = new CyGuidedPinData(CyGuidedPinState.SoftConstraint, msg, baseP4.IsPreferred, phase: CyGuidedPinPhase.UserIntent);
                            }
                        }
                    }

                    // Keeps the first result, replaces Invalid with HardConstraint, and replaces
                    // anything not Soft with SoftConstraint. For example, candidates yielding
                    // Invalid, Hard, Soft end on Soft, while Hard followed by Invalid stays Hard.
                    if (bestNotFoundData == null ||
                        (bestNotFoundData.State == CyGuidedPinState.Invalid && data.State == CyGuidedPinState.HardConstraint) ||
                        (bestNotFoundData.State != CyGuidedPinState.SoftConstraint  && data.State == CyGuidedPinState.SoftConstraint))
                    {
                        bestNotFoundData = data;
                    }
                }
	
				results.Add(bestNotFoundData);
			}

			return PrioritizeGuidance(results.ToArray());
		}

		/// <summary>
		/// With m_numDatawire = 2 and a Drq port, it tries CPUSS signals "dw0_tr_in" and
		/// "dw1_tr_in", returning true on the first reachable one. Ports other than Drq or Termout
		/// return false.
		/// </summary>
		private bool DmaTriggerConnectionExists(CyPad pad, CyPort port)
		{
			if (m_numDatawire > 0)
			{
				var dmac = (CyPkDrqCell)port.Comp;
				string connection;
				if (port.PortDef == dmac.MyCompDef.Drq)
				{
					connection = "tr_in";
				}
				else if (port.PortDef == dmac.MyCompDef.Termout)
				{
					connection = "tr_out";
				}
				else
				{
					return false;
				}
				for (var i = 0; i < m_numDatawire; ++i)
				{
					var signal = string.Format("dw{0}_{1}", i, connection);
					if (TriggerConnectionExists(pad, CyPkFFBLocation.FFBType.CPUSS.ToString(), signal))
					{
						return true;
					}
				}
			}
			return false;
		} 

		/// <summary>
		/// Returns the precomputed list, or an empty sequence for an FFB not seen by
		/// PopulateFFBPlacements.
		/// </summary>
		public IEnumerable<Tuple<int, bool, CyPkIOCell>> GetImpliedPlacements(CyPkFFBCell ffb)
		{
			IEnumerable<Tuple<int, bool, CyPkIOCell>> impliedPlacements;
			if (m_impliedPlacements.TryGetValue(ffb, out impliedPlacements))
			{
				return impliedPlacements;
			}
			return Enumerable.Empty<Tuple<int, bool, CyPkIOCell>>();
		}

		/// <summary>
		/// Collects digital and analog implied placements over all ports. AddRange enumerates the
		/// lazy iterators immediately, so locations are read under the overrides current at this
		/// call.
		/// </summary>
		private IEnumerable<Tuple<int, bool, CyPkIOCell>> ComputeImpliedPlacements(CyPkFFBCell ffb)
		{
			var results = new List<Tuple<int, bool, CyPkIOCell>>();
			foreach (var port in ffb.Ports)
			{
				results.AddRange(GetImpliedPlacementsDigital(port));
				if (m_analogMgr != null)
				{
					results.AddRange(GetImpliedPlacementsAnalog(port));
				}
			}

			return results;
		}

		/// <summary>
		/// Skips tuples implied by currentIO. It returns the first filtered tuple's index and IO at
		/// once. Otherwise it returns the first candidate's index, which a later one replaces only
		/// while the kept index is negative, or -1 with a null IO when none exist.
		/// </summary>
		private int GetImpliedPlacement(CyPkFFBCell ffb, CyPkIOCell currentIO, out CyPkIOCell constrainingIO)
		{
			var value = -1;
			constrainingIO = null;
			IEnumerable<Tuple<int, bool, CyPkIOCell>> implied;
			if (m_impliedPlacements.TryGetValue(ffb, out implied))
			{
				foreach (var tuple in implied)
				{
					var idx = tuple.Item1;
					var filtered = tuple.Item2;
					var io = tuple.Item3;
					if (io == currentIO) continue;
					if (filtered)
					{
						constrainingIO = io;
						return idx;
					}
					if (value < 0)
					{
						value =  idx;
						constrainingIO = io;
					}
				}
			}

			return value;
		}	  


		/// <summary>
		/// For each connected IO that has a location, lists every instance of this FFB type that
		/// the pad at that location reaches for this signal and that passes IsValidFFBPlacement.
		/// All tuples from this port share one filter flag, which is true when the type has no
		/// routed DSI connection for the signal.
		/// </summary>
		private IEnumerable<Tuple<int, bool, CyPkIOCell>> GetImpliedPlacementsDigital(CyPort ffbPort)
		{
			var ffbType = ((CyPkFFBCell) ffbPort.Comp).FFBType;
			
			if (ffbPort.SignalType == CySignalType.DIGITAL)
			{
				foreach (var connection in AllConnections(ffbPort))
				{
					var io = connection.Comp as CyPkIOCell;
					var padLoc = io != null ? GetLocation(io) : null;
					//skip direct connections
					if (connection == ffbPort || padLoc == null)
					{
						continue;
					}
					var padLocation = padLoc as CyPkIOBoxLocation;
					var pad = m_pinModel.PinPackage.GetPad(padLocation.RealPortId, (int) padLocation.IoId);
					var filter = !AllowRoutedSignals(ffbType.ToString(), -1, ffbPort.Name);
					foreach (var fixedBlock in
								pad.GetAllFFBsFromPad(ffbType.ToString(), ffbPort.Name, true))
					{
						if (IsValidFFBPlacement((CyPkFFBCell)ffbPort.Comp, fixedBlock.Inst).IsOk)
						{
							yield return Tuple.Create(fixedBlock.Inst, filter, io);
						}
					}
				}
			}
		}

		private bool AllowRoutedSignals(string ffbType, int ffbIndex, string signal, int signalIdx=-1)
		{
			// With an instance index, the chip is asked about that instance; with -1, the overload
			// without an instance is used.
			if (ffbIndex >= 0)
			{
				return m_mapDesign.Chip.FFBDSIConnectionExists(ffbType, ffbIndex, signal, signalIdx);
			}

			if (m_mapDesign.Chip.FFBDSIConnectionExists(ffbType, signal, signalIdx))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only cells implementing ICyDedicatedPinUser that need more than Accepts contribute. For
		/// each located IO, the analog manager picks the nearest instance given the best switch
		/// count, and the tuple is filtered only when the cell Requires a dedicated pin. IOs with
		/// no nearest instance are skipped.
		/// </summary>
		private IEnumerable<Tuple<int, bool, CyPkIOCell>> GetImpliedPlacementsAnalog(CyPort ffbPort)
		{
			if (ffbPort.SignalType == CySignalType.ANALOG && HasAnalog)
			{
				var ffbCell = (CyPkFFBCell)ffbPort.Comp;
				var guidanceInterface = ffbPort.Comp as ICyDedicatedPinUser;
				if (guidanceInterface != null)
				{
					var requirement = guidanceInterface.NeedsDedicatedPin(ffbPort.PortDef);
					if (requirement != CyDedicatedPinNeed.Accepts)
					{
						foreach (var connection in AllConnections(ffbPort))
						{
							var io = connection.Comp as CyPkIOCell;
							var padLoc = io != null ? GetLocation(io) : null;

							//skip direct connections
							if (connection == ffbPort || padLoc == null)
							{
								continue;
							}
							var closestSwitch = GetBestSwitchCount(ffbCell, -1, ffbPort.PortDef);
							var implicitPlacement = m_analogMgr.NearestOfType(closestSwitch, padLoc, io.MyCompDef.AnalogTerminal, ffbCell.FFBType, ffbPort.PortDef);
							if (implicitPlacement == null)
							{
								continue;
							}
							yield return Tuple.Create(implicitPlacement.BlkId, requirement == CyDedicatedPinNeed.Requires, io);
						}
					}
				}
			}
		}

		/// <summary>
		/// Tries each valid signal index, since permutable terminals can use several, and each FFB
		/// instance reachable from the pad. The first valid instance not consumed by another cell
		/// returns a preferred direct OK. Afterwards, a routed DSI path on a routing-capable pad,
		/// or a trigger path, gives OK, or SoftConstraint when some package pad offers the signal
		/// directly. Failing both, the result is a consumed-by-other hard constraint, else an
		/// invalid assignment, else unreachable.
		/// </summary>
		private CyGuidedPinData GetDigitalFFBGuidance(CyPad pad, CyPort port, int ffbIdx)
		{
			var ffbCell = (CyPkFFBCell)port.Comp;
			var ffbType = ffbCell.FFBType.ToString();
			var signal = port.PortDef.Name;
			var signalIdx = port.PortDef.IsWide ? port.Offset : -1;
			var permutable = ffbCell as ICyPermutableTerminal;
			var indices = (permutable != null) ? permutable.GetValidIndices(port.PortDef, signalIdx) : new[] { port.Offset };
			CyGuidedPinData cumulative = null;
			CyGuidedPinData ffbAssignError = null;

         
			foreach (var index in indices)
			{
				foreach (var ffb in pad.GetAllFFBsFromPad(ffbType, signal, true, ffbIdx, index))
				{
					var loc = new CyPkFFBLocation(0, ffbCell.FFBType, ffb.Inst);
					var error = IsValidFFBPlacement(ffbCell, ffb.Inst);
					if (error.IsOk)
					{
						CyPkFFBCell cell;
						if (m_consumedLocations.TryGetValue(loc, out cell) && cell != ffbCell)
						{
							CyPkIOCell io;
							GetImpliedPlacement(cell, null, out io);
							string name = (io != null ? io.Name : cell.Name);
							var msg = string.Format(Device.FitLib.cyfitlib.PinGuidanceMessage_FFBUsedByOther,ffbCell.Name, ffbType, ffb.Inst, cell.Name, name);
							cumulative = new CyGuidedPinData(CyGuidedPinState.HardConstraint, msg, true, phase: CyGuidedPinPhase.UserIntent);
						}
						else
						{
							return DirectConnectionPinData(ffbType, signal);
						}
					}
					else
					{
						ffbAssignError = error.GetGuidanceFromErr(CyGuidedPinState.Invalid);
					}
				}
			}

			// && binds tighter than ||, so a trigger connection alone is enough even on a pad
			// without RouteSignal.
			if (AllowRoutedSignals(ffbType, ffbIdx, signal, signalIdx) && (pad.HasIoCapability(CyIOCapability.RouteSignal)) ||
				TriggerConnectionExists(pad, ffbType, signal))
			{
				var msg = string.Format(cyfitlib.PinGuidanceMessage_RoutableDigital, ffbType, signal);
				var state = PreferredConnectionExists(ffbType, signal) ? CyGuidedPinState.SoftConstraint : CyGuidedPinState.OK;
				return new CyGuidedPinData(state, msg, false, phase:CyGuidedPinPhase.UserIntent);
			}
			return cumulative ?? ffbAssignError ?? UnreachablePinData(ffbType, signal);
		}

        /// <summary>
        /// Only cells implementing ICyConstrainedPlacement can reject an instance; all others
        /// accept every instance.
        /// </summary>
        private CyErr IsValidFFBPlacement(CyPkFFBCell ffb, int inst)
        {
            var constrained = ffb as ICyConstrainedPlacement;
            if (constrained != null)
            {
                return constrained.IsValidPlacement(inst);
            }

            return CyErr.Ok;
        }

		private CyGuidedPinData DirectConnectionPinData(string ffbType, string signalName)
		{
			var msg = string.Format(Device.FitLib.cyfitlib.PinGuidanceMessage_Direct, ffbType, signalName);
			return new CyGuidedPinData(CyGuidedPinState.OK, msg, true, phase: CyGuidedPinPhase.UserIntent);
		}

		private CyGuidedPinData UnreachablePinData(string ffbType, string signalName)
		{
			var msg = string.Format(Device.FitLib.cyfitlib.PinGuidanceMessage_Unreachable, ffbType, signalName);
			return new CyGuidedPinData(CyGuidedPinState.Invalid, msg, false, phase: CyGuidedPinPhase.UserIntent);
		}

		/// <summary>
		/// PASS trigger inputs are accepted directly. Otherwise, for each PERI "tr_io" pad
		/// function, a "tr_io_input" pad is the source and the target signal the sink; any other
		/// tr_io function is the sink with the target as source. The chip then decides whether
		/// triggers connect them.
		/// </summary>
		bool TriggerConnectionExists(CyPad pad, string ffb, string signalName)
		{
			var target = new CyFixedFunction(ffb, -1, signalName);
			foreach (var ff in pad.FixedFunctions)
			{
				if (IsPermittedPASSTriggerFunction(ff, ffb, signalName))
				{
					return true;
				}

				if (ff.FFB == "PERI" && ff.Signal.StartsWith("tr_io"))
				{
					CyFixedFunction source;
					CyFixedFunction sink;
					if (ff.Signal == "tr_io_input")
					{
						source = ff;
						sink = target;
					}
					else
					{
						source = target;
						sink = ff;
					}

					if (m_mapDesign.Chip.FFBsConnectThroughTriggers(source, sink))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// True only when the FFB name parses as an FFBType, the signal is a PASS input, and the
		/// pad function is PASSBLOCK "tr_gen_trig_in".
		/// </summary>
		bool IsPermittedPASSTriggerFunction(CyFixedFunction padFF, string targetFFB, string signalName)
		{
			CyPkFFBLocation.FFBType targetFFBType;
			var verify = Enum.TryParse(targetFFB, out targetFFBType);
			return verify && 
				   CyPkMapInternal.IsPassInput(targetFFBType, signalName) &&
				   padFF.FFB == CyPkFFBLocation.FFBType.PASSBLOCK.ToString() && 
				   padFF.Signal == "tr_gen_trig_in";
		}

		/// <summary>
		/// Without an analog manager, or on a BURNED pin, it returns generic OK. A pad absent from
		/// the switch map is Invalid. A pad matching the minimum switch count is a preferred direct
		/// OK, and any other reachable pad is SoftConstraint. For example, minimum 1 and this pad 3
		/// gives SoftConstraint.
		/// </summary>
		private CyGuidedPinData GetAnalogFFBGuidance(CyPad pad, CyPkFFBCell ffb, CyPortDef port, int index)
		{
			if (!HasAnalog)
			{
				return new CyGuidedPinData(CyGuidedPinState.OK, Device.FitLib.cyfitlib.PinGuidanceMessage_Generic, false, phase: CyGuidedPinPhase.UserIntent);
			}

			var switchSignal = m_analogMgr.GetPortForGuidance(ffb, port);
			var state = m_analogMgr.GetGPIOAvailability(pad.Port, pad.PortPin);
			if (state == CyPkAnalogUtils.PinState.BURNED)
			{
				return new CyGuidedPinData(CyGuidedPinState.OK, Device.FitLib.cyfitlib.PinGuidanceMessage_Generic, false, phase: CyGuidedPinPhase.UserIntent);
			}

			var closestSwitch = GetSwitchCount(ffb, index, switchSignal,pad);
			var ffbName = ffb.FFBType.ToString();
			var sigName = switchSignal.Name;
			if (closestSwitch >= 0)
			{
				var minimumSwitch = GetBestSwitchCount(ffb, index, switchSignal);
				if (minimumSwitch == closestSwitch)
				{
					var msg = string.Format(Device.FitLib.cyfitlib.PinGuidanceMessage_Direct, ffbName, sigName);
					return new CyGuidedPinData(CyGuidedPinState.OK, msg, true, phase: CyGuidedPinPhase.UserIntent);
				}
				else
				{
					var msg = string.Format(cyfitlib.PinGuidanceMessage_RoutableAnalog, ffbName, sigName);
					return new CyGuidedPinData(CyGuidedPinState.SoftConstraint, msg, false, phase: CyGuidedPinPhase.UserIntent);
				}
			}
			var msg2 = string.Format(Device.FitLib.cyfitlib.PinGuidanceMessage_Unreachable, ffbName, sigName);
			return new CyGuidedPinData(CyGuidedPinState.Invalid, msg2, false, phase: CyGuidedPinPhase.UserIntent);
		}

		/// <summary>
		/// Analog and input ports return every target of their signal. Other ports return the
		/// signal's source, if any. A null port or a port without a signal yields nothing.
		/// </summary>
		public static IEnumerable<CyPort> AllConnections(CyPort port)
		{
			if (port != null && port.Signal != null)
			{
				var signal = port.Signal;
				var isMuxType = port.SignalType == CySignalType.ANALOG;
				if (isMuxType || port.Direction == CyDirection.INPUT)
				{
					return signal.Targets;
				}
				return signal.Source == null ? Enumerable.Empty<CyPort>() : new[] { signal.Source };
			}
			return Enumerable.Empty<CyPort>();
		}

		/// <summary>
		/// Builds for most relevant state out of a range of constraints
		/// </summary>
		/// <param name="guidedData"></param>
		/// <returns></returns>
		public static CyGuidedPinData PrioritizeGuidance(params CyGuidedPinData[] guidedData)
		{
			// A left fold over GetHigherPriority that starts from the first element, which is
			// compared with itself harmlessly. On ties the earlier entry survives, and an empty
			// array gives generic OK.
			if (guidedData.Length == 0)
			{
				return new CyGuidedPinData(CyGuidedPinState.OK, Device.FitLib.cyfitlib.PinGuidanceMessage_Generic, false, phase: CyGuidedPinPhase.UserIntent);
			}

			var prio = guidedData[0];
			foreach (var guidedPinData in guidedData)
			{
				prio = GetHigherPriority(prio, guidedPinData);
			}
			return prio;
		}

		/// <summary>
		/// The checks run in rank order, so a preferred OK beats a SoftConstraint. For example,
		/// (Soft, preferred OK) returns the preferred OK, and two plain OKs return whichever has a
		/// non-generic message, else the first.
		/// </summary>
		private static CyGuidedPinData GetHigherPriority(CyGuidedPinData data0, CyGuidedPinData data1)
		{
			//hard state case trumps anything
			if (data0.State == CyGuidedPinState.Invalid) return data0;
			if (data1.State == CyGuidedPinState.Invalid) return data1;

			//hard constraint - 2nd priority
			if (data0.State == CyGuidedPinState.HardConstraint) return data0;
			if (data1.State == CyGuidedPinState.HardConstraint) return data1;

			//computed guidance preferred > OK
			if (data0.IsPreferred) return data0;
			if (data1.IsPreferred) return data1;

			//soft constraint state checks
			if (data0.State == CyGuidedPinState.SoftConstraint) return data0;
			if (data1.State == CyGuidedPinState.SoftConstraint) return data1;

			//ensure we return the non-default message, this should maybe be factored into state, but we use default info messages in a lot of places
			if (data0.Details != Device.FitLib.cyfitlib.PinGuidanceMessage_Generic) return data0;
			if (data1.Details != Device.FitLib.cyfitlib.PinGuidanceMessage_Generic) return data1;

			return data0;
		}

		#endregion
	}
}
