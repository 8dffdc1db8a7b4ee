/*
 * Adapts the shared analog device editor to M0S8 chips: it names instances and locations, turns
 * flat FFB locations into hierarchical ones, and builds the advanced routing-resource graph used
 * for route editing. BuildAdvRRGraph picks a graph file and hands it to CyM0S8CyAdvRRGraphBuilder.
 * That builder loads the file, feeds its wires, switches, terms, SIO refs and edges into a generic
 * builder, and hands each element's raw object back to the model through ICyAdvRRGraphAdapter for
 * locations and switch register encodings. m_archName is state shared between
 * UpdateDeviceEditorPath, which runs from InitializeDeviceInfo, and BuildAdvRRGraph, so the custom
 * graph file is only used if the path update ran first. CyAutoPSoC4AnalogDeviceModel takes a
 * one-time snapshot of FFB locations by type and block id for automation queries.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor;
using System.Collections.Generic;
using NorleNo.Device.FitterPSoC.Common.Analog;
using System.IO;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.CyAutomation;
using NorleNo.Framework;
using NorleNo.Common.Db.DeviceDb.Parasitics;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.DeviceEditor
{
    /// <summary>
    /// Device model for M0S8 analog routing; it is also the adapter that the graph builder calls
    /// back into for each wire, switch and block.
    /// </summary>
    class CyM0S8AnalogDeviceModel : CyAnalogDeviceModel, ICyAdvRRGraphAdapter
    {
        /// <summary>
        /// Custom arch name taken from the "Custom Fitter Options" assembler setting; it stays null
        /// unless an option with the expected prefix was found, and a non-null value sends
        /// BuildAdvRRGraph to the generated codegentemp graph file.
        /// </summary>
        private string m_archName;

        public CyM0S8AnalogDeviceModel(ICyResourceModelMgr dwrMgr) : base(dwrMgr)
        {}

        protected override CyAutomation.ICyAutoDwrCategory CreateAutoModel()
        {
            return new CyAutoPSoC4AnalogDeviceModel(NorleNoFramework.MainFramework, this);
        }

        /// <summary>
        /// Route editing works only on the placement results DB or on the debug DB built by
        /// CreateAnalogDebugRoutingResultsDB; any other results type disables it.
        /// </summary>
        public override bool SupportsRouteEditing()
        {
            return (RoutingResults is CyPkAnalogResultsDB) || (RoutingResults is CyM0S8AnalogDebugRoutingResultsDB);
        }

        /// <summary>
        /// For an FFB instance this returns the user name plus "_" and the terminal, for example
        /// "Amp" and "out" give "Amp_out". For a pin it returns the GPIO name built from the IO
        /// address and block id, dropping termName. Any other instance gets its user name alone.
        /// </summary>
        protected internal override string GetAccessName(CyInst inst, string termName)
        {
            string instName = inst.GetUserGivenName();

            CyPkFFBLocation.FFBType ffbType;
            int blkId;
            if (CyAnalogDeviceAdaptor.IsFFB(inst, out ffbType, out blkId))
            {
                return instName + "_" + termName;
            }

            int ioAddress;
            if (CyAnalogDeviceAdaptor.IsPin(inst, out ioAddress, out blkId))
            {
                instName = CyAnalogGraphTerm.MakeGPIOName(ioAddress, blkId);
            }

            return instName;
        }

        /// <summary>
        /// Hands the base adaptor GetInstP4Location as a delegate, so every location lookup gets
        /// the hierarchical FFB conversion.
        /// </summary>
        protected internal override CyAnalogDeviceAdaptor.GetInstLocation GetInstLocation
        {
            get
            {
                return GetInstP4Location;
            }
        }

        /// <summary>
        /// For an FFB this asks the routing results for its name and appends the port, returning
        /// null when no name is known. Any other location is cast to an IO box and named from its
        /// port and pin, for example PortId 2 and IoId 5 give "GPIO_P2_5"; portName is not used on
        /// that path.
        /// </summary>
        protected override string GetAdventName(CyPkLocation location, string portName)
        {
            if (location is CyPkFFBLocation)
            {
                string adventName = ((ICyPkAnalogRoutingResultsDB)RoutingResults).LocationToAdventName(location);
                if (string.IsNullOrEmpty(adventName))
                {
                    return null;
                }

                return string.Format("{0}_{1}", adventName, portName);
            }

            CyPkIOBoxLocation p4Location = (CyPkIOBoxLocation)location;
            return string.Format("GPIO_P{0}_{1}", p4Location.PortId, p4Location.IoId);
        }

        protected override string GetAdventName(CyComp comp, string portName)
        {
            // The "as" cast yields null when the carried cell's location is not a CyPkLocation,
            // and then no name is produced.
            CyPkLocation loc = comp.Carrier.CarriedAsCell.Location as CyPkLocation;
            return loc == null ? null : GetAdventName(loc, portName);
        }

        public override CyPkFFBLocation GetLockedLocation(string rtlName)
        {
            // Resolves through the base lookup first, then converts the result to the hierarchical
            // FFB form used elsewhere in this model.
            CyPkFFBLocation p0Loc = base.GetLockedLocation(rtlName);
            return CyHierarchicalFFBLocation.TryMakeFromFFBLoc(p0Loc);
        }
        
        /// <summary>
        /// Non-FFB locations such as IO boxes are returned unchanged; only FFB locations are
        /// converted.
        /// </summary>
        public CyPkLocation GetInstP4Location(CyPkChip chip, ICyResourceModelMgr mgr, CyInst inst)
        {
            CyPkLocation p0Loc = CyAnalogDeviceAdaptor.GetInstPkLocation(chip, mgr, inst);
            CyPkFFBLocation p0FFB = p0Loc as CyPkFFBLocation;
            return p0FFB == null ? p0Loc : CyHierarchicalFFBLocation.TryMakeFromFFBLoc(p0FFB);
        }

        /// <summary>
        /// Returns null for every cell, so no wire is reported for a constraint.
        /// </summary>
        protected override CyAdvRRWire GetWireForConstraint(CyPkAnalogLocationCell cell)
        {
            return null;
        }

        protected override CyAdvRRGraph BuildAdvRRGraph()
        {
            // By default, the graph comes from the chip's own file. When a custom arch name has
            // been found, its generated "-rrg.garberia" file in codegentemp is used instead, and
            // without an owning project no graph is built.
            string rrgFile = MappedDesign.Chip.Params.AnalogRRGFile;
            // Example: an arch name "abc" makes the path
            // <VirtualDirectoryName>\codegentemp\abc-rrg.garberia.
            if (m_archName != null)
            {
                LanlaToProjectPSoCExe project = DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>();
                if (project != null)
                {
                    rrgFile = Path.Combine(project.VirtualDirectoryName, @"codegentemp\" + m_archName + @"-rrg.garberia");
                }
                else
                {
                    return null;
                }
            }
            CyM0S8CyAdvRRGraphBuilder rrgBuilder = new CyM0S8CyAdvRRGraphBuilder(this);
            // Returns null when the chosen file fails to load.
            return rrgBuilder.BuildGraph(rrgFile);
        }

        protected override void InitializeDeviceInfo(ICyDcDevice device)
        {
            // The base setup runs before the path update, and the update may set m_archName, which
            // changes the file that a later BuildAdvRRGraph reads.
            base.InitializeDeviceInfo(device);
            UpdateDeviceEditorPath();
        }

        /// <summary>
        /// Splits the options on single spaces and takes only the first one that starts with the
        /// prefix. m_archName is set even if the .cyarch file is missing, but DevPath changes only
        /// when the file exists. Example: "-.fdspsoc4=abc" gives archName "abc" and checks
        /// codegentemp\abc.cyarch.
        /// </summary>
        internal void UpdateDeviceEditorPath()
        {
            LanlaToProjectPSoCExe project = DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>();
            if (project != null)
            {
                var props = project.ReadonlyGlobalSettings;
                var propVal = props.GetPropertyAsString(CyPropertyPagesEnums.PATHS_ASSEMBLER, "Custom Fitter Options");
                string[] customOpts = propVal.Value.Split(new[] {' '});
                foreach (string opt in customOpts)
                {
                    if (opt.StartsWith("-.fdspsoc4="))
                    {
                        // IndexOf finds the first '=', which ends the prefix, so everything after
                        // it is kept, including any later '='.
                        string archName = opt.Substring(opt.IndexOf("=") + 1);
                        m_archName = archName;
                        archName = Path.Combine(project.VirtualDirectoryName, @"codegentemp\" + archName + ".cyarch");
                        if (File.Exists(archName))
                        {
                            DevPath = archName;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The data object is the CyAnalogGraphSwitch attached when the vertex was added. Mux info
        /// produces a field encoding and any other info produces set, clear and status registers.
        /// The result is null when either the info or its register cannot be resolved.
        /// </summary>
        CyADVSwitchRegisterInfo ICyAdvRRGraphAdapter.GetSwitchRegisterInfo(CyAdvRRSwitch sw, object data)
        {
            CyAnalogGraphSwitch p4ArgNode = data as CyAnalogGraphSwitch;
            CyAnalogInfoBase analogInfo;
            CyRegister setRegister = GetSwitchRegister(sw, p4ArgNode, out analogInfo);
            CyADVSwitchRegisterInfo retVal = null;
            if (analogInfo != null && setRegister != null)
            {
                CyAnalogMuxInfo muxInfo = analogInfo as CyAnalogMuxInfo;
                retVal = muxInfo != null ? GetMuxGroupSwitchInfo(muxInfo, setRegister)
                            : GetSwitchGroupSwitchInfo(analogInfo, setRegister);
            }
            return retVal;
        }

        private CyRegister GetSwitchRegister(CyAdvRRSwitch sw, CyAnalogGraphSwitch p4ArgNode, out CyAnalogInfoBase analogInfo)
        {
            CyPkChip p4Chip = MappedDesign.Chip;
            // Wraps the graph switch in a router node over the chip's register map; its Info
            // selects which register encodes the switch.
            CyPkRtrSwitchNode node = new CyPkRtrSwitchNode(p4ArgNode, p4Chip.DeviceNode.RegisterMap);
            analogInfo = node.Info;
            return analogInfo != null ? analogInfo.GetRegister(p4Chip.DeviceNode.RegisterMap) : null;
        }

        /// <summary>
        /// Shifts the mux value to the field's start bit, and uses the mask of the field that
        /// starts at that bit as the set mask, or 0 if there is no such field. Example: Val 2 and
        /// Bit 4 give check 0x20; if the field covers bits 4 to 5, set is 0x30 and clear is
        /// 0xFFFFFFCF.
        /// </summary>
        private static CyADVSwitchRegisterInfo GetMuxGroupSwitchInfo(CyAnalogMuxInfo muxInfo, CyRegister register)
        {
            uint checkValue = muxInfo.Val;
            checkValue <<= muxInfo.Bit;
            CyRegField field = register.GetFieldByStartBit(muxInfo.Bit);
            uint setMask = field == null ? 0u : field.Mask;
            uint clearMask = ~setMask;

            return new CyADVSwitchRegisterInfo(register.Name, register.Address, checkValue,
                                             setMask, clearMask, register.BitWidth, false);;
        }

        /// <summary>
        /// Handles two layouts. CyAnalogSwitchInfo2 names separate unset, status and hardware
        /// registers, each with its own bit. The plain layout uses one register for setting,
        /// clearing and status.
        /// </summary>
        private CyADVSwitchRegisterInfo GetSwitchGroupSwitchInfo(CyAnalogInfoBase analogInfo, CyRegister setRegister)
        {
            CyAnalogSwitchInfo switchInfo = analogInfo as CyAnalogSwitchInfo;
            CyAnalogSwitchInfo2 switchInfo2 = analogInfo as CyAnalogSwitchInfo2;

            CyRegister clearRegister;
            CyRegister statusRegister;
            CyRegister hwRegister;
            uint setValue = 1u << switchInfo.Bit;
            uint checkValue;
            uint clearValue;
            string hwRegName;
            uint hwRegAddr;
            uint hwRegMask;

            if (switchInfo2 != null)
            {
                CyPkChip p4Chip = MappedDesign.Chip;
                clearRegister = switchInfo2.GetRegisterUnset(p4Chip.DeviceNode.RegisterMap);
                statusRegister = switchInfo2.GetRegisterStatus(p4Chip.DeviceNode.RegisterMap);
                hwRegister = switchInfo2.GetRegisterHardware(p4Chip.DeviceNode.RegisterMap);
                clearValue = 1u << switchInfo2.ClearBit;
                checkValue = 1u << switchInfo2.StatusBit;
                uint hwBitValue = 1u << switchInfo2.HwBit;
                // When there is no hardware register, the name becomes "0" and the address 0, but
                // the mask still carries the hardware bit.
                hwRegName = hwRegister == null ? "0" : hwRegister.Name;
                hwRegAddr = hwRegister == null ? 0u : hwRegister.Address;
                hwRegMask = hwBitValue;
            }
            else
            {
                // Example: Bit 3 gives set 0x8, check 0x8 and clear 0xFFFFFFF7, all on the set
                // register.
                clearRegister = statusRegister = setRegister;
                checkValue = setValue;
                clearValue = ~setValue;
                hwRegName = "0";
                hwRegAddr = 0u;
                hwRegMask = 0u;
            }

            return new CyADVSwitchRegisterInfo(statusRegister.Name, statusRegister.Address, checkValue, checkValue,
                                             setRegister.Name, setRegister.Address, setValue, clearRegister.Name,
                                             clearRegister.Address, clearValue, hwRegName, hwRegAddr, hwRegMask,
                                             statusRegister.BitWidth, true);
        }

        #region ICyAdvRRGraphAdapter Members

        /// <summary>
        /// For terms outside the "IO" block, the last dot-separated segment is removed before the
        /// routing lookup, so "A.B.c" looks up "A.B". IO terms are looked up by their full name.
        /// </summary>
        CyPkLocation ICyAdvRRGraphAdapter.GetLocation(CyAdvRRBlock block, object data)
        {
            CyAnalogGraphTerm term = data as CyAnalogGraphTerm;
            string blockName = term.Name;
            if (term.BlockName != "IO")
            {
                blockName = blockName.Substring(0, blockName.LastIndexOf('.'));
            }
            CyPkLocation location = ((ICyPkAnalogRoutingResultsDB)RoutingResults).NodeToLocation(blockName);
            return location;
        }

        bool ICyAdvRRGraphAdapter.IsVerboten(CyAdvRRBlock block, object data)
        {
            // Every block is reported as verboten, whatever its data.
            return true;
        }

        bool ICyAdvRRGraphAdapter.IsPowerOrVRef(CyAdvRRBlock block, object data)
        {
            // Only the one node with this exact name counts as power or a voltage reference.
            return ((CyAnalogGraphNode)data).Name == "SARMUX0.TEMP0.vssa_kelvin";
        }

        bool ICyAdvRRGraphAdapter.IsHardwareControllable(CyAdvRRSwitch sw, object data)
        {
            CyAnalogGraphSwitch s = data as CyAnalogGraphSwitch;
            bool retVal = s.IsDSIControlled;
            return retVal;
        }

        #endregion

        protected override CyPkAnalogLocationCell GetMarsConstraintForNet(string netName)
        {
            return null;
        }

        /// <summary>
        /// Runs only for hardware-controlled muxes. For each arm other than the active one, it
        /// walks that arm's used route and blocks its wires and switches so the edit cannot reuse
        /// them. The walk stops after blocking the first hardware-controllable switch. Vertices
        /// that are neither wires nor switches, including names not found in the graph, are
        /// skipped.
        /// </summary>
        protected override void PrepareHwMuxReroute(CyRouteEditTransaction routeEditTransaction)
        {
            if (!routeEditTransaction.MuxInfo.IsHardwareControl())
            {
                return;
            }
            int activeArm = routeEditTransaction.RoutingMuxArm;
            CyADVMuxInfo muxInfo = routeEditTransaction.MuxInfo;
            for (int arm = 0; arm < muxInfo.ArmCount; arm++)
            {
                if (arm == activeArm)
                {
                    continue;
                }
                foreach (CyADVentName name in muxInfo.GetUsedRoute(arm))
                {
                    CyAdvRRVertex vertex = AdvRRGraph.GetVertex<CyAdvRRVertex>(name.Name);
                    if (vertex is CyAdvRRWire)
                    {
                        routeEditTransaction.MarkVertexAsBlocked(vertex);
                        continue;
                    }
                    CyAdvRRSwitch otherSw = vertex as CyAdvRRSwitch;
                    if (otherSw != null)
                    {
                        routeEditTransaction.MarkVertexAsBlocked(vertex);
                        if (otherSw.IsHardwareControllable)
                        {
                            break;
                        }
                    }
                }
            }
        }

        protected override ICyAnalogRoutingResultsDB CreateAnalogDebugRoutingResultsDB(ICyAnalogRoutingResultsDB designResults)
        {
            // The debug DB wraps the design's results, and SupportsRouteEditing accepts it as an
            // editable results type.
            ICyAnalogRoutingResultsDB retVal = new CyM0S8AnalogDebugRoutingResultsDB(designResults);
            return retVal;
        }

        protected override void UpdateToADventNames(CyRCGraph rcGraph)
        {
            // Copies the nodes and edges into lists so that the renames made inside the loops run
            // over a fixed set of items.
            IEnumerable<CyHGraphNode<NodeData, EdgeData>> nodeItr = new List<CyHGraphNode<NodeData, EdgeData>>(rcGraph.Nodes);
            IEnumerable<CyHGraphEdge<NodeData, EdgeData>> edgeItr = new List<CyHGraphEdge<NodeData, EdgeData>>(rcGraph.Edges);

            foreach (var node in nodeItr)
            {
                string newName = CyPkAnalogResultsDB.ConvertName(node.Data.Name);
                rcGraph.UpdateNodeName(node.Data.Name, newName);
            }

            foreach (var edge in edgeItr)
            {
                string newName = CyPkAnalogResultsDB.ConvertName(edge.Data.Name);
                rcGraph.UpdateEdgeName(edge.Data.Name, newName);
            }
        }

        internal override CyPkFFBLocation GetFFBLocation(string rtlName, CyComp comp)
        {
            CyPkFFBLocation p0Loc = base.GetFFBLocation(rtlName, comp);
            // Returns null before the conversion when the base lookup finds nothing.
            if (p0Loc == null)
            {
                return null;
            }
            return CyHierarchicalFFBLocation.TryMakeFromFFBLoc(p0Loc);
        }
    }

    /// <summary>
    /// Turns an analog routing-graph file into a CyAdvRRGraph; the adapter it is given receives
    /// each element's raw object for later queries.
    /// </summary>
    class CyM0S8CyAdvRRGraphBuilder
    {
        public CyM0S8CyAdvRRGraphBuilder(ICyAdvRRGraphAdapter adapter)
        {
            m_adapter = adapter;
        }

        public CyAdvRRGraph BuildGraph(string xmlFileName)
        {
            // A load error makes BuildGraph return null, and BuildAdvRRGraph passes that null on.
            CyRsltOrErr<CyAnalogGraph> p4Graph = CyPkAnalogRrg.LoadAnalogGraph(xmlFileName, null);
            if (p4Graph.IsNotOk)
            {
                return null;
            }
            CyAnalogGraph analogGraph = p4Graph.Value;

            CyAdvRRGraphBuilder builder = new CyAdvRRGraphBuilder(m_adapter);

            // Every name goes through ConvertName, so the edge endpoints added below match the
            // vertex names added here.
            foreach (CyAnalogGraphWire wire in analogGraph.Wires.Values)
            {
                string convertedName = CyPkAnalogResultsDB.ConvertName(wire.Name);
                builder.AddWireVertex(convertedName);
            }

            foreach (CyAnalogGraphSwitch analogSwitch in analogGraph.Switches.Values)
            {
                string convertedName = CyPkAnalogResultsDB.ConvertName(analogSwitch.Name);
                // The raw switch object is stored as vertex data and later comes back to the
                // adapter's GetSwitchRegisterInfo and IsHardwareControllable.
                builder.AddSwitchVertex(convertedName, analogSwitch.FwControl, analogSwitch);
            }

            foreach (CyAnalogGraphTerm term in analogGraph.Terms.Values)
            {
                string termName = CyPkAnalogResultsDB.ConvertName(term.Name);
                builder.AddBlockVertex(termName, term);
            }
            
            foreach (CyAnalogGraphSIORef sior in analogGraph.SIORefs.Values)
            {
                string sior_name = CyPkAnalogResultsDB.ConvertName(sior.Name);
                // SIO refs are added as block vertices, the same way terms are.
                builder.AddBlockVertex(sior_name, sior);
            }

            foreach (CyAnalogGraphEdge edge in analogGraph.Edges)
            {
                string convertedNode1Name = CyPkAnalogResultsDB.ConvertName(edge.Node1.Name);
                string convertedNode2Name = CyPkAnalogResultsDB.ConvertName(edge.Node2.Name);
                builder.AddEdge(convertedNode1Name, convertedNode2Name);
            }

            return builder.BuildGraph();
        }

        private readonly ICyAdvRRGraphAdapter m_adapter;


    }

    class CyAutoPSoC4AnalogDeviceModel : CyAutoAnalogDeviceModel, ICyAutoDwrCategoryHobtoAnalog
    {
        /// <summary>
        /// Maps FFB type to block id to location. It is filled once in the constructor, so later
        /// changes to the chip are not reflected.
        /// </summary>
        private readonly Dictionary<CyPkFFBLocation.FFBType, Dictionary<int, CyPkFFBLocation>> Locations;
        
        public CyAutoPSoC4AnalogDeviceModel(NorleNoFramework fmk, CyM0S8AnalogDeviceModel resModel) 
            : base(fmk, resModel)
        {
            CyPkFFBLocation.FFBType[] locationTypes = 
                {
                    CyPkFFBLocation.FFBType.LPCOMP, 
                    CyPkFFBLocation.FFBType.CSD,
                    CyPkFFBLocation.FFBType.CSIDAC8,
                    CyPkFFBLocation.FFBType.CSIDAC7,
                    CyPkFFBLocation.FFBType.OA,
                    CyPkFFBLocation.FFBType.RSB,
                    CyPkFFBLocation.FFBType.HALFUAB,
                    CyPkFFBLocation.FFBType.TEMP,
                    CyPkFFBLocation.FFBType.REF,
                    CyPkFFBLocation.FFBType.SARADC,
                    CyPkFFBLocation.FFBType.LNFE,
                };
            Locations = new Dictionary<CyPkFFBLocation.FFBType, Dictionary<int, CyPkFFBLocation>>();
            foreach (CyPkFFBLocation.FFBType type in locationTypes)
            {
                var instances = resModel.MappedDesign.Chip.GetFFBsOfType(type);
                Dictionary<int, CyPkFFBLocation> blkMap = new Dictionary<int, CyPkFFBLocation>();
                foreach (CyPkFixedFunctionBlockBox box in instances)
                {
                    // Dictionary.Add throws if two boxes of the same type share a BlkId.
                    blkMap.Add(box.Location.BlkId, box.Location);
                }
                // A type with no instances on the chip still gets an empty map, so GetValidFfbs
                // still lists it.
                Locations.Add(type, blkMap);
            }
        }

        #region Overrides of CyAutoAnalogDeviceModel

        protected override object GetFfbLocation(CyPkFFBLocation.FFBType ffbType, int index)
        {
            // Throws KeyNotFoundException when the type or block id is not in the snapshot.
            return Locations[ffbType][index];
        }

        #endregion

        #region ICyAutoDwrCategoryHobtoAnalog Members

        public CyAutoErr GetValidFfbs(out IList<string> ffbTypes)
        {
            List<string> _locations = new List<string>();
            // The out list is assigned even when SafeCall reports an error, and may then be partly
            // filled.
            CyAutoErr retVal = SafeCall(delegate()
            {
                foreach (CyPkFFBLocation.FFBType type in Locations.Keys)
                {
                    _locations.Add(type.ToString());
                }
                return CyAutoErr.Ok;
            });
            ffbTypes = _locations;
            return retVal;
        }

        public CyAutoErr GetValidInstances(string ffbType, out IList<int> indicies)
        {
            List<int> _locations = new List<int>();
            CyAutoErr retVal = SafeCall(delegate()
            {
                GetAnalogModel();
                // Enum.Parse is case-sensitive, and an unknown type name throws inside the
                // SafeCall delegate.
                CyPkFFBLocation.FFBType type = (CyPkFFBLocation.FFBType)Enum.Parse(typeof(CyPkFFBLocation.FFBType), ffbType);
                foreach (CyPkFFBLocation loc in Locations[type].Values)
                {
                    _locations.Add(loc.BlkId);
                }
                return CyAutoErr.Ok;
            });
            indicies = _locations;
            return retVal;
        }

        public CyAutoErr GetLocation(string ffbType, int index, out object location)
        {
            object _location = null;
            CyAutoErr retVal = SafeCall(delegate()
            {
                CyPkFFBLocation.FFBType type = (CyPkFFBLocation.FFBType)Enum.Parse(typeof(CyPkFFBLocation.FFBType), ffbType);
                // index is a block id, matching the keys returned by GetValidInstances, not a
                // position in a list.
                _location = Locations[type][index];
                return CyAutoErr.Ok;
            });
            location = _location;
            return retVal;
        }

        #endregion
    }
}
