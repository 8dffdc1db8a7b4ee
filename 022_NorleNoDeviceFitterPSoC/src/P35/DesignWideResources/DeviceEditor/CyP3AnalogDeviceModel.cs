/*
 * Adapts the generic analog device model to a P3-family chip. It builds the routing graph from the
 * chip's analog hypergraph and keeps that hypergraph in m_arg. Adapter queries about switches,
 * blocks and locations are answered from the hypergraph node carried as each vertex's data. Names
 * are resolved from a location, component or instance to a box and then to that box's Vera node,
 * or through a fixed name table for reference and power instances. The choice between Vdda and
 * Vdda/2 ties together the routing results, display strings, access names and reroute preparation.
 * The location manager and the non-hardware switch set are built lazily and cached; members that
 * need m_arg read AdvRRGraph first to force the build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.CyAutomation;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.P35.Analog;
using NorleNo.Device.FitterPSoC.P35.Arch;
using NorleNo.Framework;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.DeviceEditor
{
    internal class CyP3AnalogDeviceModel : CyAnalogDeviceModel, ICyAdvRRGraphAdapter
    {
        public CyP3AnalogDeviceModel(ICyResourceModelMgr dwrMgr)
            : base(dwrMgr)
        {
        }

        /// <summary>
        /// Narrows the base results with an "as" cast, so this is null both when there are no
        /// results and when they are not the P35 kind; every property below that reads it checks
        /// for null first.
        /// </summary>
        protected ICyP35AnalogRoutingResultsDB RoutingResults
        {
            get
            {
                return base.RoutingResults as ICyP35AnalogRoutingResultsDB;
            }
        }

        protected override ICyAutoDwrCategory CreateAutoModel()
        {
            return new CyAutoPSoC3AnalogDeviceModel(NorleNoFramework.MainFramework, this);
        }

        /// <summary>
        /// Stores the builder's hypergraph in m_arg and maps it onto the design's boxes before the
        /// routing graph is built and returned.
        /// </summary>
        protected override CyAdvRRGraph BuildAdvRRGraph()
        {
            CyP3Chip chip = MappedDesign.Chip as CyP3Chip;
            CyP3AdvRRGraphBuilder builder =
                new CyP3AdvRRGraphBuilder(chip.AnalogGraph, this);
            m_arg = builder.ARG;
            CyARGMapper mapper = new CyARGMapper(MappedDesign);
            mapper.MapARGOntoBoxes(m_arg);

            return builder.BuildAdvRRGraph();
        }

        /// <summary>
        /// FFB locations are resolved through the chip's FFB table; every other location is handled
        /// as an IO box location and resolved through its port and IO index.
        /// </summary>
        protected override string GetAdventName(CyPkLocation location, string portName)
        {
            if (location is CyPkFFBLocation)
            {
                CyPkFFBLocation coord = location as CyPkFFBLocation;
                ICyAnalogBox box = MappedDesign.Chip.GetFFBAt(coord.BlkType, coord.BlkId) as ICyAnalogBox;
                return GetAdventNameFromBox(box, portName);
            }
            else
            {
                CyPkIOBoxLocation coord = location as CyPkIOBoxLocation;
                CyPkIOPort port = MappedDesign.Chip.GetPortAt(coord.PortId);
                ICyAnalogBox box = (CyP3IOBox)port.GetIo(coord.IoId);
                return GetAdventNameFromBox(box, portName);
            }
        }

        protected override string GetAdventName(CyComp comp, string portName)
        {
            ICyAnalogBox box = comp.Carrier as ICyAnalogBox;
            return GetAdventNameFromBox(box, portName);
        }

        /// <summary>
        /// Returns null when there is no box or the box has no Vera node for the port. Otherwise it
        /// returns the node's ADVent name.
        /// </summary>
        private string GetAdventNameFromBox(ICyAnalogBox box, string portName)
        {
            if (box != null)
            {
                // Reading AdvRRGraph is kept only for its side effect of running the graph build,
                // which assigns m_arg.
                if (m_arg == null) 
                {
                    // make sure that ARGs are built
                    CyAdvRRGraph graph = AdvRRGraph;
                }
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = box.GetVeraNode(portName);
                if (node != null)
                {
                    return node.Data.ADVentName;
                }
            }
            return null;
        }

        /// <summary>
        /// Hides Vref-type FFB locations from callers by turning them into null. Null and every
        /// other FFB type from the base pass through unchanged.
        /// </summary>
        internal override CyPkFFBLocation GetFFBLocation(string rtlName, CyComp comp)
        {
            CyPkFFBLocation loc = base.GetFFBLocation(rtlName, comp);

            if ((loc == null) || (loc.BlkType != CyPkFFBLocation.FFBType.Vref))
            {
                return loc;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Vref cells get extra handling after the base step, so the Vdda or Vdda/2 mux switch next
        /// to them is opened in the same transaction.
        /// </summary>
        protected override void HandleVertexFromPlacedComponent(CyComp comp, CyAdvRRVertex vertex, CyRouteEditTransaction editTransaction)
        {
            base.HandleVertexFromPlacedComponent(comp, vertex, editTransaction);

            if (comp is CyPkVrefCell)
            {
                MarkVddaOrHalfVdda(vertex, editTransaction);
            }
        }

        /// <summary>
        /// Blocks the Vdda switch only when both the Vdda and the Vdda/2 blocks are already
        /// blocked; if either block is still open, the switch is left as it is.
        /// </summary>
        protected override void FinishRerouteNetPreparation(CyRouteEditTransaction routeEditTransaction)
        {
            if (routeEditTransaction.IsVertexBlocked(AdvRRGraph.GetVertex<CyAdvRRBlock>(VddaADVentName)) && routeEditTransaction.IsVertexBlocked(AdvRRGraph.GetVertex<CyAdvRRBlock>(VddaOverTwoADVentName)))
            {
                routeEditTransaction.MarkVertexAsBlocked(AdvRRGraph.GetVertex<CyAdvRRSwitch>(VddaSwitchADVentName));
            }
        }

        /// <summary>
        /// Depth-first search over vertices, never entered twice thanks to the visited set. The
        /// search stops at the first switch it pops, and switches are never expanded. That switch
        /// and its neighbouring wires are marked visited and open only if the switch belongs to the
        /// Vdda v Vdda/2 mux group. Otherwise nothing is marked.
        /// </summary>
        private static void MarkVddaOrHalfVdda(CyAdvRRVertex vertex, CyRouteEditTransaction editTransaction)
        {
            HashSet<CyAdvRRVertex> visited = new HashSet<CyAdvRRVertex>() { vertex };
            Stack<CyAdvRRVertex> frontier = new Stack<CyAdvRRVertex>();
            frontier.Push(vertex);

            while (frontier.Count > 0)
            {
                CyAdvRRVertex current = frontier.Pop();
                {
                    CyAdvRRSwitch sw = current as CyAdvRRSwitch;
                    if (sw != null)
                    {
                        if (sw.MuxGroup == VddaVddaOverTwo)
                        {
                            editTransaction.SetIsVisited(sw, true);
                            editTransaction.MarkVertexAsOpen(sw);
                            foreach (CyAdvRRWire wire in sw.Neighbors)
                            {
                                editTransaction.SetIsVisited(wire, true);
                                editTransaction.MarkVertexAsOpen(wire);
                            }
                        }

                        // The return exits the whole search, so at most one switch is ever
                        // examined.
                        return;
                    }
                }

                foreach (CyAdvRRVertex neighbor in current.Neighbors)
                {
                    if (visited.Add(neighbor))
                    {
                        frontier.Push(neighbor);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty string when there are no P35 routing results, and otherwise the
        /// reference the comparator uses. Sar0VrefDisplayString and Sar1VrefDisplayString below do
        /// the same for the two SARs.
        /// </summary>
        internal string CompVrefDisplayString
        {
            get
            {
                if (RoutingResults == null)
                {
                    return string.Empty;
                }
                if (RoutingResults.IsVddaHalfUsedForComp)
                {
                    return "Vdda/2";
                }
                else
                {
                    return "Vdda";
                }
            }
        }
        internal string Sar0VrefDisplayString
        {
            get
            {
                if (RoutingResults == null)
                {
                    return string.Empty;
                }
                if (RoutingResults.IsVddaHalfUsedForSar0)
                {
                    return "Vdda/2";
                }
                else
                {
                    return "Vdda";
                }
            }
        }
        internal string Sar1VrefDisplayString
        {
            get
            {
                if (RoutingResults == null)
                {
                    return string.Empty;
                }
                if (RoutingResults.IsVddaHalfUsedForSar1)
                {
                    return "Vdda/2";
                }
                else
                {
                    return "Vdda";
                }
            }
        }

        /// <summary>
        /// Each read wraps CyAnalogDeviceAdaptor.GetInstPkLocation in a new delegate.
        /// </summary>
        protected internal override CyAnalogDeviceAdaptor.GetInstLocation GetInstLocation
        {
            get { return new CyAnalogDeviceAdaptor.GetInstLocation(CyAnalogDeviceAdaptor.GetInstPkLocation); }
        }

        /// <summary>
        /// True when no P35 routing results exist, so Vdda is the default. The Sar0 and Sar1
        /// variants below follow the same rule.
        /// </summary>
        private bool VddaUsedForComp
        {
            get { return (RoutingResults == null) || (!RoutingResults.IsVddaHalfUsedForComp); }
        }
        private bool VddaUsedForSar0
        {
            get { return (RoutingResults == null) || (!RoutingResults.IsVddaHalfUsedForSar0); }
        }
        private bool VddaUsedForSar1
        {
            get { return (RoutingResults == null) || (!RoutingResults.IsVddaHalfUsedForSar1); }
        }

        /// <summary>
        /// ADVent vertex names used for graph lookups and returned as access names. The mux group
        /// name is compared against switch mux groups, and the two VRef block names feed
        /// PowerLocations.
        /// </summary>
        private const string VddaADVentName = "VREF_Vdda";
        private const string VddaOverTwoADVentName = "VREF_half_Vdda";
        private const string VddaSwitchADVentName = "comp_vref_vdda_x_comp_vref_vdda_0256";
        private const string VddaVddaOverTwo = "Vdda v Vdda/2 Mux";
        private const string VRefBlockName = "VRef Block Vdda";
        private const string VRefBlockVddaOverTwoName = "VRef Block Vdda/2";

        /// <summary>
        /// IO box instances get a name from their port, FFB instances get their user name joined to
        /// the terminal name, and everything else is looked up by user name in the table below. Any
        /// name not in that table gives null.
        /// </summary>
        protected internal override string GetAccessName(CyInst inst, string termName)
        {
            CyPkChip chip = MappedDesign.Chip;
            CyPkLocation location = this.GetInstLocation(chip, DWRMgr, inst);
            if (location is CyPkIOBoxLocation)
            {
                CyPkIOBoxLocation ioBoxLoc = location as CyPkIOBoxLocation;

                int realPortId = chip.GetRealPortId(ioBoxLoc.PortId);
                if (realPortId == 12) // SIO12
                {
                    // Pins on this port are named in pairs. For example, IoId 5 gives pairNum 2
                    // and "SIO_P12_45", and IoId 4 gives the same name.
                    int pairNum = ioBoxLoc.IoId / 2;
                    return string.Format("SIO_P12_{0}{1}", 2 * pairNum, (2 * pairNum) + 1);
                }
                else
                {
                    // On a regular port only the analog terminal has an access name; every other
                    // terminal returns null.
                    if (termName == "analog_term")
                    {
                        // if it is not SIO and regular port then the access is accoring
                        // to instance name which we made to coincide with how users could
                        // access it.
                        return inst.GetUserGivenName();
                    }
                    return null;
                }
            }
            else if (location is CyPkFFBLocation)
            {
                return inst.GetUserGivenName() + "_" + termName;
            }
            switch (inst.GetUserGivenName())
            {
                // These three instances resolve to either the Vdda or the half-Vdda vertex,
                // depending on the SAR0, SAR1 or comparator routing result. With no routing
                // results they resolve to Vdda.
                case "VrefComp_5":
                    if (!VddaUsedForSar0)
                    {
                        return VddaOverTwoADVentName;
                    }
                    return VddaADVentName;
                case "VrefComp_8":
                    if (!VddaUsedForSar1)
                    {
                        return VddaOverTwoADVentName;
                    }
                    return VddaADVentName;
                case "VrefComp_16":
                    if (!VddaUsedForComp)
                    {
                        return VddaOverTwoADVentName;
                    }
                    return VddaADVentName;
                case "Vdda":
                    return "VREF_Vdda_pin";
                case "VrefComp_2":
                case "VrefComp_3":
                case "VrefComp_7":
                case "VrefComp_9":
                case "VrefComp_11":
                case "VrefComp_12":
                case "VrefComp_13":
                case "VrefComp_14":
                case "VrefComp_18":
                case "VrefComp_19":
                case "VrefComp_20":
                case "VrefComp_21":
                    return "VREF_1.024V";
                case "VrefComp_17":
                    return "VREF_0.256V";
                case "VrefComp_1":
                case "VrefComp_4":
                case "VrefComp_10":
                case "VrefComp_22":
                    return "VREF_1.2V";
                case "Vssa":
                case "Vssa_1":
                case "Vssa_2":
                case "Vssa_3":
                case "Vssa_4":
                case "Vssa_5":
                case "Vssa_6":
                case "Vssa_7":
                case "Vssa_8":
                    return "VREF_Vssa";
                case "SIO14_4_Vccd":
                case "SIO14_4_Vccd_1":
                case "SIO14_4_Vccd_2":
                case "SIO14_4_Vccd_3":
                    return "VREF_Vccd";
                case "Vddd_1":
                    return "VREF_Vddd_pin";
                case "Vbat":
                    return "VREF_Vbat_pin";
                default:
                    return null;
            }
        }

        #region ICyAdvRRGraphAdapter Members

        /// <summary>
        /// Returns null when there is no mapped design. The data is expected to be this switch's
        /// hypergraph node.
        /// </summary>
        CyADVSwitchRegisterInfo ICyAdvRRGraphAdapter.GetSwitchRegisterInfo(CyAdvRRSwitch sw, object data)
        {
            if (MappedDesign == null) return null;

            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> realData = data as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;

            // Currently we only have simple muxes for analog, so the accumulated value == value from this dataap

            byte muxValue = 0;
            // ORs the shifted value of every switch in the same mux group into one byte. For
            // example, values 1 at bit 0 and 2 at bit 2 give 0x01 | 0x08 = 0x09.
            foreach (CyAdvRRSwitch switch2 in AdvRRGraph.GetSwitchesForMuxGroup(realData.Data.AspNodeData.Name))
            {
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> nodeData =
                    switch2.Data as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;

                CyAnalogInfoBase info = nodeData.Data.Parent.GetConnection(nodeData.Data.CommonApiEdge);
                muxValue |= (byte)(((CyAnalogMuxInfo)info).Val << info.Bit);
            }

            CyAnalogInfoBase baseInfo = realData.Data.Parent.GetConnection(realData.Data.CommonApiEdge);

            CyRegister reg = baseInfo.GetRegister(MappedDesign.Chip.DeviceNode.RegisterMap);

            // A mux entry contributes its shifted value and clears lastChance. A plain switch
            // contributes a single set bit and keeps lastChance true; for example, bit 3 gives val
            // 0x08 and a complement of 0xF7. Any other info type leaves val at 0 with lastChance
            // true.
            byte val = 0;
            bool lastChance = true;
            if (baseInfo is CyAnalogMuxInfo)
            {
                val = (byte)(((CyAnalogMuxInfo)baseInfo).Val << baseInfo.Bit);
                lastChance = false;
            }
            else if (baseInfo is CyAnalogSwitchInfo)
            {
                val = (byte)(1 << baseInfo.Bit);
                lastChance = true;
            }

            // When the group adds up to zero, this switch's own value is used instead.
            if (muxValue == 0)
            {
                muxValue = val;
            }
            return new CyADVSwitchRegisterInfo(reg.FullName, reg.Address, val, muxValue, (byte)~val, reg.BitWidth, lastChance);
        }

        /// <summary>
        /// Returns null for cells whose place is Auto. Otherwise the wire is found through the
        /// ADVent name on the first edge of the place's node.
        /// </summary>
        protected override CyAdvRRWire GetWireForConstraint(CyPkAnalogLocationCell cell)
        {
            CyVeraLocMgrBase locMgr = GetLocMgr();

            CyVeraPlace place = locMgr.GuidToPlace(cell.Guid);
            if (place == CyVeraPlace.Auto)
            {
                return null;
            }
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> veraNode = locMgr.PlaceToNode(place);
            CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge = veraNode.Edges[0];

            return AdvRRGraph.GetVertex<CyAdvRRWire>(edge.Data.ADVentName);
        }

        /// <summary>
        /// Created once, on first use, from m_arg and initialised before use. Later calls reuse it
        /// even if m_arg changes.
        /// </summary>
        private CyVeraLocMgrBase GetLocMgr()
        {
            if (m_myLocMgr == null)
            {
                if (m_arg == null) 
                {
                    // make sure that ARGs are built
                    CyAdvRRGraph graph = AdvRRGraph;
                }
                m_myLocMgr = new CyVeraLocMgrBase(m_arg);
                m_myLocMgr.Initialize();
            }
            return m_myLocMgr;
        }

        /// <summary>
        /// Returns the first location cell among the net's targets whose place is neither ZZZ nor
        /// Auto. It returns null when there is no design, the net is unknown, or no target
        /// qualifies.
        /// </summary>
        protected override CyPkAnalogLocationCell GetMarsConstraintForNet(string netName)
        {
            if (MappedDesign != null)
            {
                CySignal signal = MappedDesign.SigMgr.Locate(netName);
                if (signal == null)
                {
                    return null;
                }
                foreach (CyPort target in signal.Targets)
                {
                    CyPkAnalogLocationCell cell = target.Comp as CyPkAnalogLocationCell;
                    if (cell != null)
                    {
                        CyVeraPlace place = GetLocMgr().GuidToPlace(cell.Guid);
                        if (place != CyVeraPlace.ZZZ 
                         && place != CyVeraPlace.Auto)
                        {
                            return cell;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when the node has no box. Otherwise it returns the box's location, which is
        /// also null if that location is not a CyPkLocation.
        /// </summary>
        CyPkLocation ICyAdvRRGraphAdapter.GetLocation(CyAdvRRBlock block, object data)
        {
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> realData = data as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
            if (realData.Data.Box == null) return null;

            return realData.Data.Box.Location as CyPkLocation;
        }

        bool ICyAdvRRGraphAdapter.IsVerboten(CyAdvRRBlock block, object data)
        {
            return CyVeraNetMgr.IsNodeVerboten(data as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>);
        }

        /// <summary>
        /// Decides by exact match of the node name against PowerLocations.
        /// </summary>
        bool ICyAdvRRGraphAdapter.IsPowerOrVRef(CyAdvRRBlock block, object data)
        {
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> realData = data as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
            return PowerLocations.Contains(realData.Data.Name);
        }

        /// <summary>
        /// Cache of switches that belong to IDAC and opamp nodes. It stays null until the first
        /// IsHardwareControllable call.
        /// </summary>
        private ISet<CyAdvRRSwitch> m_nonHardwareSwitches = null;

        /// <summary>
        /// Builds the set on the first call from the IDAC and opamp nodes found in m_arg and reuses
        /// it afterwards. A switch counts as hardware controllable only if it is not in the set.
        /// </summary>
        bool ICyAdvRRGraphAdapter.IsHardwareControllable(CyAdvRRSwitch sw, object data)
        {
            if (m_nonHardwareSwitches == null)
            {
                m_nonHardwareSwitches = new HashSet<CyAdvRRSwitch>();

                CyVeraNodeFinder finder = new CyVeraNodeFinder(m_arg);

                foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in finder.IdacNodes)
                {
                    CyAdvRRSwitch vertex = AdvRRGraph.GetVertex<CyAdvRRSwitch>(node.Data.ADVentName);
                    m_nonHardwareSwitches.Add(vertex);
                }

                foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in finder.OpampNodes)
                {
                    CyAdvRRSwitch vertex = AdvRRGraph.GetVertex<CyAdvRRSwitch>(node.Data.ADVentName);
                    m_nonHardwareSwitches.Add(vertex);
                }
            }
            return !m_nonHardwareSwitches.Contains(sw);
        }

        #endregion

        /// <summary>
        /// Wraps the design results in a debug results database. If they are not the P35 kind, the
        /// cast passes null to the wrapper.
        /// </summary>
        protected override ICyAnalogRoutingResultsDB CreateAnalogDebugRoutingResultsDB(ICyAnalogRoutingResultsDB designResults)
        {
            ICyP35AnalogRoutingResultsDB dominoResults = designResults as ICyP35AnalogRoutingResultsDB;
            return new CyP35AnalogDebugRoutingResultsDB(dominoResults);
        }

        /// <summary>
        /// Both fields start null. m_arg is set by BuildAdvRRGraph, and m_myLocMgr is set lazily by
        /// GetLocMgr.
        /// </summary>
        CyVeraLocMgrBase m_myLocMgr = null;
        CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> m_arg = null;

        #region Data Members
        /// <summary>
        /// Node names that IsPowerOrVRef reports as power or voltage reference blocks.
        /// </summary>
        private static readonly ISet<String> PowerLocations = new HashSet<String>()
        {
            VRefBlockName,
            VRefBlockVddaOverTwoName,
            "Location vref6",
            "VRef Block 1.024v",
            "VRef Block 0.256v",
        };
        #endregion

        /// <summary>
        /// Blocks every switch that is not hardware controllable, so a hardware mux reroute can
        /// only pass through switches that can be set in hardware.
        /// </summary>
        protected override void PrepareHwMuxReroute(CyRouteEditTransaction editTransaction)
        {
            foreach (CyAdvRRSwitch sw in AdvRRGraph.GetAllVertices<CyAdvRRSwitch>())
            {
                if (!sw.IsHardwareControllable)
                {
                    editTransaction.MarkVertexAsBlocked(sw);
                }
            }
        }
    }
}
