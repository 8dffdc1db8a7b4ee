/*
 * Analog device model for this device family, which also serves as the adapter that answers
 * per-switch and per-block questions while the routing graph is built. It turns instances and
 * locations into routing names and wraps FFB locations in hierarchical form. It picks the
 * routing-graph file: the chip default, or a project-local file when the custom fitter options
 * name an architecture. UpdateDeviceEditorPath must run before BuildAdvRRGraph for that option to
 * take effect; it runs from InitializeDeviceInfo and when the editor is shown. When a hardware mux
 * is rerouted, the routes used by its other arms are blocked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NorleNo.CyAutomation;
using NorleNo.Framework;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Parasitics;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor;
using NorleNo.Common.ProjMgmt.Toolchains;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources
{
    using GetInstLocation = CyAnalogDeviceAdaptor.GetInstLocation;
    
    namespace DeviceEditor
    {
        class CyHobtoAnalogDeviceModel : CyAnalogDeviceModel, ICyAdvRRGraphAdapter
        {
            /// <summary>
            /// Architecture name taken from the custom fitter options by UpdateDeviceEditorPath;
            /// once non-null, BuildAdvRRGraph reads a project-local routing-graph file instead of
            /// the chip's default.
            /// </summary>
            private string m_archName;

            public CyHobtoAnalogDeviceModel(ICyResourceModelMgr dwrMgr)
                : base(dwrMgr)
            {
                
            }

            protected override ICyAutoDwrCategory CreateAutoModel()
            {
                return new CyAutoHobtoAnalogDeviceModel(NorleNoFramework.MainFramework, this);
            }

            /// <summary>
            /// Route editing needs either design results of type CyPkAnalogResultsDB or the debug
            /// results that CreateAnalogDebugRoutingResultsDB builds for this family.
            /// </summary>
            public override bool SupportsRouteEditing()
            {
                return RoutingResults is CyPkAnalogResultsDB || RoutingResults is CyHobtoAnalogDebugRoutingResultsDB;
            }

            /// <summary>
            /// FFB instances get "instance_terminal", pins get the GPIO name built from their port
            /// and bit, and every other instance gets its user-given name; termName is used only in
            /// the FFB case.
            /// </summary>
            protected internal override string GetAccessName(CyInst inst, string termName)
            {
                string instName = inst.GetUserGivenName();

                CyPkFFBLocation.FFBType ffbType; int intVal;
                if (CyAnalogDeviceAdaptor.IsFFB(inst, out ffbType, out intVal))
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", instName, termName);
                }
                int port, bit;
                if (CyAnalogDeviceAdaptor.IsPin(inst, out port, out bit))
                {
                    instName = CyAnalogGraphTerm.MakeGPIOName(port, bit);
                }
                return instName;
            }

            /// <summary>
            /// Instance locations come from GetInstP4Location, so FFB locations reach callers
            /// already in hierarchical form.
            /// </summary>
            protected internal override GetInstLocation GetInstLocation
            {
                get
                {
                    return this.GetInstP4Location;
                }
            }

            /// <summary>
            /// FFB locations take the name stored in the routing results plus "_portName", and
            /// return null when no name is stored. Any other location is taken to be an IO box; for
            /// example, port 2, IO 3 gives "GPIO_P2_3" whatever portName is.
            /// </summary>
            protected override string GetAdventName(CyPkLocation location, string portName)
            {
                if (location is CyPkFFBLocation)
                {
                    var rawAdvName = ((ICyPkAnalogRoutingResultsDB)RoutingResults).LocationToAdventName(location);
                    if (string.IsNullOrEmpty(rawAdvName))
                    {
                        return null;
                    }
                    return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", rawAdvName, portName);
                }
                var ioLoc = location as CyPkIOBoxLocation;
                return string.Format(CultureInfo.InvariantCulture, "GPIO_P{0}_{1}", ioLoc.PortId, ioLoc.IoId);
            }

            protected override string GetAdventName(CyComp comp, string portName)
            {
                // The name comes from the location of the cell that carries the component; a
                // location that is not a CyPkLocation yields null.
                var pkLoc = comp.Carrier.CarriedAsCell.Location as CyPkLocation;
                if (pkLoc != null)
                {
                    return GetAdventName(pkLoc, portName);
                }
                return null;
            }

            public override CyPkFFBLocation GetLockedLocation(string rtlName)
            {
                var ffbLoc = base.GetLockedLocation(rtlName);
                return CyHierarchicalFFBLocation.TryMakeFromFFBLoc(ffbLoc);
            }

            /// <summary>
            /// Same as the shared instance lookup, except that an FFB location is passed through
            /// CyHierarchicalFFBLocation.TryMakeFromFFBLoc.
            /// </summary>
            public CyPkLocation GetInstP4Location(CyPkChip chip, ICyResourceModelMgr mgr, CyInst inst)
            {
                var loc = CyAnalogDeviceAdaptor.GetInstPkLocation(chip, mgr, inst);
                var ffbLoc = loc as CyPkFFBLocation;
                if (ffbLoc != null)
                {
                    return CyHierarchicalFFBLocation.TryMakeFromFFBLoc(ffbLoc);
                }
                return loc;
            }

            /// <summary>
            /// No routing-graph wire is tied to a location constraint on this family.
            /// </summary>
            protected override CyAdvRRWire GetWireForConstraint(CyPkAnalogLocationCell cell)
            {
                return null;
            }

            /// <summary>
            /// Returns null when an architecture name is set but no owning project exists, since
            /// the project-local path cannot be formed without that project's directory.
            /// </summary>
            protected override CyAdvRRGraph BuildAdvRRGraph()
            {
                string rrgFilePath = MappedDesign.Chip.Params.AnalogRRGFile;
                if (m_archName != null)
                {
                    LanlaToProjectPSoCExe prjToRemove = DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>();
                    if (prjToRemove != null)
                    {
                        // Example: architecture "foo" resolves to codegentemp\foo-rrg.garberia under
                        // the project's virtual directory.
                        rrgFilePath = Path.Combine(prjToRemove.VirtualDirectoryName, "codegentemp\\" + m_archName + "-rrg.garberia");
                    }
                    else { return null; }
                }

                // The model itself is handed over as the adapter, so the ICyAdvRRGraphAdapter
                // members below answer the builder's questions about each vertex.
                var builder = new CyHobtoCyAdvRRGraphBuilder(this);
                return builder.BuildGraph(rrgFilePath);
            }

            protected override void InitializeDeviceInfo(ICyDcDevice device)
            {
                base.InitializeDeviceInfo(device);
                UpdateDeviceEditorPath();
            }

            /// <summary>
            /// Looks through the space-separated "Custom Fitter Options" for the first token
            /// starting with "-.fdspsoc4=" and stops at that token. Example: "-.fdspsoc4=foo" sets
            /// m_archName to "foo" and, if codegentemp\foo.cyarch exists under the project's
            /// virtual directory, makes it the DevPath. The architecture name is kept even when
            /// that file is missing, so BuildAdvRRGraph still switches to foo-rrg.garberia.
            /// </summary>
            internal void UpdateDeviceEditorPath()
            {
                LanlaToProjectPSoCExe prjToRemove = DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>();
                if (prjToRemove != null)
                {
                    var readOnlyProjSettings = prjToRemove.ReadonlyGlobalSettings;
                    var errOrCustomFitOpt = readOnlyProjSettings.GetPropertyAsString(CyPropertyPagesEnums.eCPP_FITTER, "Custom Fitter Options");
                    var customMappingParts = errOrCustomFitOpt.Value.Split(' ');
                    foreach (var str in customMappingParts)
                    {
                        if (str.StartsWith("-.fdspsoc4="))
                        {
                            
                            var fitterSettings = str.Substring(str.IndexOf("=") + 1);
                            m_archName = fitterSettings;
                            fitterSettings = Path.Combine(prjToRemove.VirtualDirectoryName, "codegentemp\\" +  fitterSettings + ".cyarch");
                            if (File.Exists(fitterSettings))
                            {
                                DevPath = fitterSettings;
                                return;
                            }
                            break;
                        }
                    }
                }
                
            }

            #region ICyAdvRRGraphAdapter Members

            /// <summary>
            /// data is read as the graph's switch node. Returns null when the node has no analog
            /// info or no register; mux info produces a mux-group description and anything else
            /// produces a switch-group description.
            /// </summary>
            CyADVSwitchRegisterInfo ICyAdvRRGraphAdapter.GetSwitchRegisterInfo(CyAdvRRSwitch sw, object data)
            {
                var p4Node = data as CyAnalogGraphSwitch;
                CyAnalogInfoBase analogInfo;
                var register = GetSwitchRegister(p4Node, out analogInfo);
                CyADVSwitchRegisterInfo switchInfo = null;
                if (analogInfo != null && register != null)
                {
                    var muxInfo = analogInfo as CyAnalogMuxInfo;
                    switchInfo = (muxInfo != null)
                    ? GetMuxGroupSwitchInfo(muxInfo, register)
                    : GetSwitchGroupSwitchInfo(analogInfo, register);
                }
                return switchInfo;
            }

            /// <summary>
            /// Wraps the node in a CyPkRtrSwitchNode over the device register map to get its analog
            /// info, then looks up that info's register in the same map.
            /// </summary>
            private CyRegister GetSwitchRegister(CyAnalogGraphSwitch p4ArgNode, out CyAnalogInfoBase analogInfo)
            {
                var chip = MappedDesign.Chip;
                var p4Switch = new CyPkRtrSwitchNode(p4ArgNode, chip.DeviceNode.RegisterMap, false);

                analogInfo = p4Switch.Info;
                if (analogInfo == null)
                {
                    return null;
                }
                return analogInfo.GetRegister(chip.DeviceNode.RegisterMap);
            }

            /// <summary>
            /// The mux value is shifted to the start bit, and the masks come from the register
            /// field that begins at that bit. Example: Val 2 and Bit 4 give value 0x20; a field
            /// mask of 0x70 gives clear mask 0xFFFFFF8F. With no field at that bit, the value mask
            /// is 0 and the clear mask is all ones.
            /// </summary>
            private static CyADVSwitchRegisterInfo GetMuxGroupSwitchInfo(CyAnalogMuxInfo muxInfo, CyRegister register)
            {
                uint val = muxInfo.Val;
                val <<= muxInfo.Bit;
                var field = register.GetFieldByStartBit(muxInfo.Bit);
                var valueMask = (field == null) ? 0u : field.Mask;
                var clearMask = ~valueMask;
                return new CyADVSwitchRegisterInfo(register.Name, register.Address, val, valueMask, clearMask, register.BitWidth, false);
            }

            /// <summary>
            /// analogInfo is read as a CyAnalogSwitchInfo for the set bit. Example: Bit 3 gives
            /// valueMask 0x08.
            /// </summary>
            private CyADVSwitchRegisterInfo GetSwitchGroupSwitchInfo(CyAnalogInfoBase analogInfo, CyRegister setRegister)
            {
                var switchInfo = analogInfo as CyAnalogSwitchInfo;
                var switchInfo2 = analogInfo as CyAnalogSwitchInfo2;
                CyRegister unsetRegister, statusRegister, hwRegister;
                uint valueMask = 1u << switchInfo.Bit;
                uint statusMask, unsetMask, hwMask;
                string hwName;
                uint hwAddr;
                // CyAnalogSwitchInfo2 has separate unset, status and hardware registers, each with
                // a one-bit mask. A missing hardware register is named "0" at address 0, but its
                // mask is still computed from HwBit.
                if (switchInfo2 != null)
                {
                    var chip = MappedDesign.Chip;
                    unsetRegister = switchInfo2.GetRegisterUnset(chip.DeviceNode.RegisterMap);
                    statusRegister = switchInfo2.GetRegisterStatus(chip.DeviceNode.RegisterMap);
                    hwRegister = switchInfo2.GetRegisterHardware(chip.DeviceNode.RegisterMap);
                    unsetMask = (uint)(1 << switchInfo2.ClearBit);
                    statusMask = (uint)(1 << switchInfo2.StatusBit);
                    hwMask = (uint)(1 << switchInfo2.HwBit);
                    hwName = (hwRegister == null) ? "0" : hwRegister.Name;
                    hwAddr = (hwRegister == null) ? 0 : hwRegister.Address;
                }
                else
                {
                    // Without separate registers, the set register also serves for status and
                    // unset. Continuing the Bit 3 example, the status mask is 0x08 and the unset
                    // mask is 0xFFFFFFF7, and no hardware register is described.
                    unsetRegister = statusRegister = setRegister;
                    statusMask = valueMask;
                    unsetMask = ~valueMask;
                    hwName = "0";
                    hwAddr = 0;
                    hwMask = 0;
                }
                // The status mask is passed twice, and the bit width is taken from the status
                // register.
                return new CyADVSwitchRegisterInfo(statusRegister.Name, statusRegister.Address, statusMask, statusMask,
                                                   setRegister.Name, setRegister.Address, valueMask,
                                                   unsetRegister.Name, unsetRegister.Address, unsetMask, 
                                                   hwName, hwAddr, hwMask, statusRegister.BitWidth, true);
            }


            /// <summary>
            /// For blocks other than "IO", the text after the last '.' is cut off before lookup.
            /// Example: "A.B.c" becomes "A.B", while IO terms are looked up by their full name.
            /// </summary>
            CyPkLocation ICyAdvRRGraphAdapter.GetLocation(CyAdvRRBlock block, object data)
            {
                var term = data as CyAnalogGraphTerm;
                string termName = term.Name;
                if (term.BlockName != "IO")
                {
                    termName = termName.Substring(0, termName.LastIndexOf('.'));
                }
                var loc = ((ICyPkAnalogRoutingResultsDB)RoutingResults).NodeToLocation(termName);
                return loc;
            }

            /// <summary>
            /// Every block is reported as verboten, whatever it is.
            /// </summary>
            bool ICyAdvRRGraphAdapter.IsVerboten(CyAdvRRBlock block, object data)
            {
                return true;
            }

            /// <summary>
            /// Only the node with this exact name counts as power or a voltage reference.
            /// </summary>
            bool ICyAdvRRGraphAdapter.IsPowerOrVRef(CyAdvRRBlock block, object data)
            {
                return ((CyAnalogGraphNode)data).Name == "SARMUX0.TEMP0.vssa_kelvin";
            }

            /// <summary>
            /// Hardware controllability is taken straight from the switch node's IsDSIControlled
            /// flag.
            /// </summary>
            bool ICyAdvRRGraphAdapter.IsHardwareControllable(CyAdvRRSwitch sw, object data)
            {
                var p4Sw = data as CyAnalogGraphSwitch;
                bool isDsiControlled = p4Sw.IsDSIControlled;
                return isDsiControlled;
            }

           

            #endregion

            /// <summary>
            /// No location constraint is supplied for any net on this family.
            /// </summary>
            protected override CyPkAnalogLocationCell GetMarsConstraintForNet(string netName)
            {
                return null;
            }

            /// <summary>
            /// Only hardware-controlled muxes are prepared. Every arm except the one being routed
            /// has its used route walked in order, and each wire and switch on it is blocked.
            /// Example: with three arms and RoutingMuxArm 1, arms 0 and 2 are walked.
            /// </summary>
            protected override void PrepareHwMuxReroute(CyRouteEditTransaction routeEditTransaction)
            {
                if (!routeEditTransaction.MuxInfo.IsHardwareControl())
                {
                    return;
                }

                int sourceMuxArm = routeEditTransaction.RoutingMuxArm;
                CyADVMuxInfo muxInfo = routeEditTransaction.MuxInfo;
                for (int argCount = 0; argCount < muxInfo.ArmCount; ++argCount)
                {
                    if (argCount == sourceMuxArm)
                    {
                        continue;
                    }
                    foreach (CyADVentName advEntity in muxInfo.GetUsedRoute(argCount))
                    {
                        // A vertex that is neither a wire nor a switch, such as a block, is left
                        // unblocked.
                        var vertex = AdvRRGraph.GetVertex<CyAdvRRVertex>(advEntity.Name);
                        if (vertex is CyAdvRRWire)
                        {
                            routeEditTransaction.MarkVertexAsBlocked(vertex);
                        }
                        else
                        {

                            var sw = vertex as CyAdvRRSwitch;
                            if (sw != null)
                            {
                                routeEditTransaction.MarkVertexAsBlocked(vertex);
                                if (sw.IsHardwareControllable)
                                {
                                    //If a pin is hwcontrolled, it must be the outermost switch. 
                                    //If the outermost switch is not in use (i.e. blocked), 
                                    //the wires outside of the switch should also be blocked,
                                    //that's equivalent to say that the wires used in this arm are blocked
                                    break;
                                }
                            }
                        }
                    }

                   
                }
            }

            /// <summary>
            /// Debug results are wrapped in this family's subclass, which SupportsRouteEditing also
            /// accepts.
            /// </summary>
            protected override ICyAnalogRoutingResultsDB CreateAnalogDebugRoutingResultsDB(ICyAnalogRoutingResultsDB designResults)
            {
                return new CyHobtoAnalogDebugRoutingResultsDB(designResults);
            }

            /// <summary>
            /// Snapshots of the nodes and edges are taken first, so the renames below run over
            /// fixed lists rather than the graph's live collections. Each node and edge name is
            /// replaced by its CyPkAnalogResultsDB.ConvertName form.
            /// </summary>
            protected override void UpdateToADventNames(CyRCGraph rcGraph)
            {
                var nodes = new List<CyHGraphNode<NodeData, EdgeData>>(rcGraph.Nodes);
                var edges = new List<CyHGraphEdge<NodeData, EdgeData>>(rcGraph.Edges);

                foreach (var n in nodes)
                {
                    var name = CyPkAnalogResultsDB.ConvertName(n.Data.Name);
                    rcGraph.UpdateNodeName(n.Data.Name, name);
                }

                foreach (var e in edges)
                {
                   var name = CyPkAnalogResultsDB.ConvertName(e.Data.Name);
                   rcGraph.UpdateEdgeName(e.Data.Name, name);
                }
            }

            /// <summary>
            /// A null base location is returned as null without calling TryMakeFromFFBLoc; any
            /// other location is converted to hierarchical form.
            /// </summary>
            internal override CyPkFFBLocation GetFFBLocation(string rtlName, CyComp comp)
            {
                var loc =  base.GetFFBLocation(rtlName, comp);
                if (loc == null)
                {
                    return null;
                }
                return CyHierarchicalFFBLocation.TryMakeFromFFBLoc(loc);
            }

        }
    }
}
