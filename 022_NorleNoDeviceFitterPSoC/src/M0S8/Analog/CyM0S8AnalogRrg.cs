/*
 * Extends the M0S8 analog routing graph after the base class has built it. Switch nodes are
 * classified by register-name prefix and given capability strings such as "CSDn", "CMODn", "CSHn",
 * "CSHIELDn", "CSD_DEDICATEDn" and "Firmware". On devices with PASS, the class then gathers each
 * PASS's SAR mux wires and switches into SarmuxSpecialNodes and makes UAB input switches one-way.
 * AugmentGraph drives this in a fixed order and fills AmuxBlockingPins along the way. The cost and
 * restricted-terminal overrides tune routing. FixupPinAmuxRegisterInfo and ReverseUABSwitches are
 * separate entry points that rewrite pin switch register info and flip UAB switch edges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;

using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;

using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.Tools;

using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    /// <summary>
    /// Routing resource graph for M0S8 analog. All graph changes come from AugmentGraph and the
    /// base-class hooks overridden below.
    /// </summary>
    internal class CyM0S8AnalogRrg : CyPkAnalogRrg
    {
        /// <summary>
        /// The same manager object passed to the base constructor, kept with its M0S8 type so this
        /// class can call the HSIOM, CapSense, static-switch and DSI queries used below.
        /// </summary>
        protected CyM0S8AnalogMgr m_mgr = null;

        /// <summary>
        /// Pairs of IO cell name and GPIO name, or IO cell name and an empty string.
        /// PopulateCSDOnlySwitches clears and refills the list on every call.
        /// </summary>
        internal List<CyPair<string, string>> AmuxBlockingPins { get; private set; }

        /// <summary>
        /// One entry per SAR on the device. AugmentRrgWithSarmuxSpecialNodes indexes it by the PASS
        /// number parsed from node names.
        /// </summary>
        internal readonly CyP4SarmuxSpecialNodes[] SarmuxSpecialNodes;

        internal CyM0S8AnalogRrg(CyM0S8AnalogMgr mgr)
            : base(mgr)
        {
            m_mgr = mgr;
            AmuxBlockingPins = new List<CyPair<string, string>>();
            // When the device reports zero SARs the array is empty, so the later "Any(... ==
            // null)" checks find nothing to reject.
            SarmuxSpecialNodes = new CyP4SarmuxSpecialNodes[CyPkAnalogUtils.GetSarCount(mgr.MappedDesign.Chip.DeviceNode)];
            for (int i = 0; i < SarmuxSpecialNodes.Length; ++i)
            {
                SarmuxSpecialNodes[i] = new CyP4SarmuxSpecialNodes();
            }
        }

        /// <summary>
        /// Order matters here. The base graph must exist before its nodes can be walked. Switch
        /// flags and capabilities are set before PopulateCSDOnlySwitches adds "Firmware". SAR mux
        /// and UAB handling run only when the manager reports PASS.
        /// </summary>
        protected override void AugmentGraph()
        {
            base.AugmentGraph();

            foreach (CyPkRtrNode node in Nodes)
            {
                var switchNode = node as CyPkRtrSwitchNode;
                if (switchNode != null)
                {
                    // The four flags are stored on the node so later passes can read them without
                    // recomputing from register names.
                    switchNode.IsPinAmuxbusSwitch = IsPinAMuxbusSwitch(switchNode);
                    switchNode.IsPinSioVrefSwitch = IsPinSioVrefSwitch(switchNode);
                    switchNode.IsCSDInternalSwitch = IsCSDInternalSwitch(switchNode);
                    switchNode.IsAmuxbusSplitSwitch = IsAmuxbusSplitSwitch(switchNode);

                    if (switchNode.IsPinAmuxbusSwitch)
                    {
                        int portIndex, pinIndex;
                        // Decodes the GPIO port and pin that this HSIOM-controlled switch connects
                        // to, from its register info.
                        m_mgr.GetPortPinFromHSIOMRegister(switchNode.Info, out portIndex, out pinIndex);

                        // A negative index means the pin has no CapSense block, so no "CSD"
                        // capability is added for it.
                        int csdIndex = m_mgr.GetCapSenseForPin(portIndex, pinIndex);
                        if (csdIndex >= 0)
                        {
                            string capability = "CSD" + csdIndex;
                            switchNode.Capabilities.Add(capability);
                        }

                        // Only switches whose neighbour is an "amuxbusa" wire (id 0) are checked
                        // for dedicated CSD pad functions.
                        if (GetSwitchAmuxbusId(switchNode) == 0)
                        {
                            CyPad cfgPad = m_mgr.MappedDesign.Chip.DeviceNode.PinPackage.GetPad(portIndex, pinIndex);
                            if (cfgPad != null)
                            {
                                bool needsCsdSplitSwitch = false;
                                // Each CSD pad function adds its own capability, and any one of
                                // them also adds CSD_DEDICATED. For example, a pad with cmod and
                                // csh on CSD block 0 gets CSD0, CMOD0, CSH0 and CSD_DEDICATED0.
                                if (cfgPad.HasRequiredFunctions("CSD", "cmod"))
                                {
                                    switchNode.Capabilities.Add("CMOD" + csdIndex);
                                    needsCsdSplitSwitch = true;
                                }
                                if (cfgPad.HasRequiredFunctions("CSD", "csh"))
                                {
                                    switchNode.Capabilities.Add("CSH" + csdIndex);
                                    needsCsdSplitSwitch = true;
                                }
                                
                                if (cfgPad.HasRequiredFunctions("CSD", "shield_pad"))
                                {
                                    switchNode.Capabilities.Add("CSHIELD" + csdIndex);
                                    needsCsdSplitSwitch = true;
                                }
                                if (needsCsdSplitSwitch)
                                {
                                    switchNode.Capabilities.Add("CSD_DEDICATED" + csdIndex);
                                } 
                            }
                        }
                    }
                    else if (IsAmuxbusSplitSwitch(node) || IsCSDInternalSwitch(node))
                    {
                        // Split and CSD-internal switches get CSDn for every CSD block on the
                        // device. Those whose name contains "BY", and all split switches, also get
                        // the full dedicated set. With two CSD blocks, a split switch receives
                        // CSD0, CSD_DEDICATED0, CMOD0, CSH0, CSHIELD0 and the same four-plus-one
                        // for index 1.
                        int numCsds = CyPkAnalogUtils.GetCsdCount(m_mgr.MappedDesign.Chip.DeviceNode);
                        for (int csdIndex = 0; csdIndex < numCsds; ++csdIndex)
                        {
                            string capability = "CSD" + csdIndex.ToString();
                            switchNode.Capabilities.Add(capability);
                            if (node.Name.Contains("BY") || IsAmuxbusSplitSwitch(node))
                            {
                                switchNode.Capabilities.Add("CSD_DEDICATED" + csdIndex);
                                switchNode.Capabilities.Add("CMOD" + csdIndex);
                                switchNode.Capabilities.Add("CSH" + csdIndex);
                                switchNode.Capabilities.Add("CSHIELD" + csdIndex);
                            }
                        }
                    }
                }
                else if (node.IsWire && node.Name.Contains("UAB") && node.Name.EndsWith("_internal"))
                {
                    //This will prevent this wire from getting inserted back into
                    //the graph later on in CyAnalogGraphUpdate.Finish.
                    node.DoNotReinsert = true;
                }
            }
            // Runs after every switch has its capability list, so "Firmware" is appended to
            // switches already tagged above.
            PopulateCSDOnlySwitches();
            if (m_mgr.HasPASS)
            {
                // The boolean result is not checked here. Failures surface through the
                // InvalidGraph reports made inside the method.
                AugmentRrgWithSarmuxSpecialNodes();
                SetUABSwitchDirections();
            }
        }

        /// <summary>
        /// Scans all nodes once to fill each PASS's SarmuxSpecialNodes entry and to collect
        /// SAR-auto switches. It then checks that every entry has its four wires and pairs vplus
        /// with vminus switches by block and DiffID. Next it finds the two bridge switches per
        /// PASS, builds dependent paths through the sarbus wires, and records the edges those paths
        /// forbid. It returns false at the first inconsistency after reporting it.
        /// </summary>
        private bool AugmentRrgWithSarmuxSpecialNodes()
        {
            // The pattern is unanchored, so "PASS" followed by digits anywhere in a node name sets
            // the index. Names with no match use PASS 0.
            Regex passRegex = new Regex("PASS(\\d)+.*", RegexOptions.Compiled);
            HashSet<CyPkRtrSwitchNode> specialSarVminusSwitches = new HashSet<CyPkRtrSwitchNode>();
            int numPass = CyPkAnalogUtils.GetPassCount(m_mgr.MappedDesign.Chip.DeviceNode);
            
            // Per-PASS maps keyed by "block.DiffID", used only to pair vplus switches with vminus
            // switches.
            Dictionary<string, CyPkRtrSwitchNode>[] specialSarVPlus = new Dictionary<string, CyPkRtrSwitchNode>[numPass];
            Dictionary<string, CyPkRtrSwitchNode>[] specialSarVMinus = new Dictionary<string, CyPkRtrSwitchNode>[numPass];
            for (int passIndex = 0; passIndex < numPass; passIndex++)
            {
                specialSarVPlus[passIndex] = new Dictionary<string, CyPkRtrSwitchNode>();
                specialSarVMinus[passIndex] = new Dictionary<string, CyPkRtrSwitchNode>();
            }

            foreach (CyPkRtrNode node in Nodes)
            {
                Match passRegexMatch = passRegex.Match(node.Name);

                int passIndex = passRegexMatch.Success ? int.Parse(passRegexMatch.Groups[1].Value) : 0;

                // Wires are recognised by name suffix, tested in this order. A second wire with
                // the same suffix in the same PASS aborts the whole method.
                if (node.NodeType == CyPkRtrNodeType.Wire)
                {
                    if (node.Name.EndsWith("sarmux_vplus"))
                    {
                        if (SarmuxSpecialNodes[passIndex].SarmuxVPlus != null)
                        {
                            apr.InvalidGraph(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, "Duplicate sarmux_vplus wire");
                            return false;
                        }
                        SarmuxSpecialNodes[passIndex].SarmuxVPlus = node;
                    }
                    else if (node.Name.EndsWith("sarmux_vminus"))
                    {
                        if (SarmuxSpecialNodes[passIndex].SarmuxVMinus != null)
                        {
                            apr.InvalidGraph(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, "Duplicate sarmux_vminus wire");
                            return false;
                        }
                        SarmuxSpecialNodes[passIndex].SarmuxVMinus = node;
                    }
                    else if (node.Name.EndsWith("sarbus0"))
                    {
                        if (SarmuxSpecialNodes[passIndex].SarmuxSarBus0 != null)
                        {
                            apr.InvalidGraph(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, "Duplicate sarmux_sarbus0 wire");
                            return false;
                        }
                        SarmuxSpecialNodes[passIndex].SarmuxSarBus0 = node;
                    }
                    else if (node.Name.EndsWith("sarbus1"))
                    {
                        if (SarmuxSpecialNodes[passIndex].SarmuxSarBus1 != null)
                        {
                            apr.InvalidGraph(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, "Duplicate sarmux_sarbus1 wire");
                            return false;
                        }
                        SarmuxSpecialNodes[passIndex].SarmuxSarBus1 = node;
                    }
                }             
                else
                {
                    // A TEMP block terminal ending in "vssa_kelvin" is stored for its PASS. There
                    // is no duplicate check, so the last one found is kept.
                    if ((node).IsATerminal && CyPkAnalogRrg.GetBlockName(node.Name).StartsWith("TEMP") && node.Name.EndsWith("vssa_kelvin"))
                    {
                        SarmuxSpecialNodes[passIndex].VssaKelvin = node;
                    }
                    
                    var switchNode = node as CyPkRtrSwitchNode;
                    // Only SAR-sequencer-controlled switches with SarInfo are sorted. SAR-auto
                    // switches go to the bridge-candidate set; all others go into the per-PASS
                    // lists below.
                    if (switchNode != null && switchNode.IsSarSeqControlled)
                    {
                        CyPkRtrSarSwitchInfo info = switchNode.SarInfo;
                        if (info != null)
                        {
                            if (info.IsSarAuto)
                            {
                                specialSarVminusSwitches.Add(switchNode);
                            }
                            else
                            {
                                if (!switchNode.Name.ToLower().Contains("ctb"))
                                {
                                    // can not set SARMUX switches that are fed by the CTB
                                    // the DAC = 0 case should be covered for misrouting
                                    SarmuxSpecialNodes[passIndex].SarMuxDirectSwitches.Add(switchNode);
                                }
                                SarmuxSpecialNodes[passIndex].AllVplusVminusSwitches.Add(switchNode);
                                if (info.IsSarVPlus)
                                {
                                    SarmuxSpecialNodes[passIndex].VPlusSwitches.Add(switchNode);
                                    // A DiffID that is empty, whitespace or "0" leaves the switch
                                    // unpaired. Otherwise the key is the block name, a dot and the
                                    // DiffID, e.g. block B with DiffID 3 gives "B.3".
                                    // Dictionary.Add throws if that key already exists for this
                                    // PASS.
                                    if (!string.IsNullOrWhiteSpace(info.DiffID) && info.DiffID != "0")
                                    {
                                        string blockAndDiffId = CyPkAnalogRrg.GetBlockName(switchNode.Name) + "." + info.DiffID;
                                        specialSarVPlus[passIndex].Add(blockAndDiffId, switchNode);
                                    }
                                }
                                if (info.IsSarVMinus)
                                {
                                    SarmuxSpecialNodes[passIndex].VMinusSwitches.Add(switchNode);
                                    if (!string.IsNullOrWhiteSpace(info.DiffID) && info.DiffID != "0")
                                    {
                                        string blockAndDiffId = CyPkAnalogRrg.GetBlockName(switchNode.Name) + "." + info.DiffID;
                                        specialSarVMinus[passIndex].Add(blockAndDiffId, switchNode);
                                    }
                                }
                                if (info.IsSarVNegSel)
                                {
                                    SarmuxSpecialNodes[passIndex].VNegSelSwitches.Add(switchNode);
                                }
                            }
                        }
                    }
                } 
            }

            // Every SAR entry must have found all four wires. An empty array passes every check.
            if (SarmuxSpecialNodes.Any(s => s.SarmuxVPlus == null))
            {
                apr.InvalidGraph(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, "Could not find sarmux_vplus wire");
                return false;
            }
            if (SarmuxSpecialNodes.Any(s => s.SarmuxVMinus == null))
            {
                apr.InvalidGraph(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, "Could not find sarmux_vminus wire");
                return false;
            }
            if (SarmuxSpecialNodes.Any(s => s.SarmuxSarBus0 == null))
            {
                apr.InvalidGraph(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, "Could not find sarbus0 wire");
                return false;
            }
            if (SarmuxSpecialNodes.Any(s => s.SarmuxSarBus1 == null))
            {
                apr.InvalidGraph(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, "Could not find sarbus1 wire");
                return false;
            }

            // associate vplus and vminus switches by (block, diff id)
            for (int passIndex = 0; passIndex < specialSarVMinus.Length; passIndex++)
            {
                // Each vplus key must have a vminus switch with the same key, or the method fails.
                // Matched vminus entries are removed, so only unmatched vminus keys remain
                // afterwards.
                foreach (var kvp in specialSarVPlus[passIndex])
                {
                    string blockAndDiffId = kvp.Key;
                    CyPkRtrSwitchNode switchVPlus = kvp.Value;
                    CyPkRtrSwitchNode switchVMinus;
                    if (specialSarVMinus[passIndex].TryGetValue(blockAndDiffId, out switchVMinus))
                    {
                        SarmuxSpecialNodes[passIndex].AssocVPlusWithVMinus(switchVPlus, switchVMinus);
                        specialSarVMinus[passIndex].Remove(kvp.Key);
                    }
                    else
                    {
                        string msg = string.Format("Could not find associated vminus node for {0}", kvp.Value.Name);
                        apr.InvalidGraph(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, msg);
                        return false;
                    }
                }
                if (specialSarVMinus[passIndex].Count != 0)
                {
                    string unassociatedVminusSwitches = "";
                    foreach (string switchId in specialSarVMinus[passIndex].Keys)
                    {
                        unassociatedVminusSwitches += switchId + ", ";
                    }
                }

                // detect synchronized sequencing boundary switches
                CyPkRtrSwitchNode vplusSOBOr = null;
                CyPkRtrSwitchNode vminusSOBOr = null;
                // A SAR-auto switch with an out edge to this PASS's sarmux_vminus wire becomes the
                // vminus bridge; one reaching sarmux_vplus becomes the vplus bridge. If several
                // qualify, the last one enumerated wins.
                foreach (var node in specialSarVminusSwitches)
                {
                    if (node.IsSarSeqControlled) // always true
                    {
                        foreach (CyPkRtrEdge e in node.GetValidOutEdges(null))
                        {
                            CyPkRtrNode wire = CyPkRtrEdge.GetOtherNode(e, node);
                            if (wire == SarmuxSpecialNodes[passIndex].SarmuxVMinus)
                            {
                                vminusSOBOr = node;
                            }
                            else if (wire == SarmuxSpecialNodes[passIndex].SarmuxVPlus)
                            {
                                vplusSOBOr = node;
                            }
                        }
                    }
                }

                if (vplusSOBOr == null)
                {
                    apr.InvalidGraph(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, "could not find bridge switch to vplus & sarbus");
                    return false;
                }

                if (vminusSOBOr == null)
                {
                    apr.InvalidGraph(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, "could not find bridge switch to vminus & sarbus");
                    return false;
                }

                // sarbus switches that don't depend on other switches
                {
                    // Removing the bridges keeps them out of the bridge search in later PASS
                    // iterations and out of the switch scan below.
                    specialSarVminusSwitches.Remove(vplusSOBOr);
                    specialSarVminusSwitches.Remove(vminusSOBOr);

                    // Base paths are the vplus bridge followed by sarbus0, and the vminus bridge
                    // followed by sarbus1.
                    var sarbus0path = new List<CyPkRtrNode>();
                    var sarbus1path = new List<CyPkRtrNode>();
                    sarbus0path.Add(vplusSOBOr);
                    sarbus0path.Add(SarmuxSpecialNodes[passIndex].SarmuxSarBus0);
                    sarbus1path.Add(vminusSOBOr);
                    sarbus1path.Add(SarmuxSpecialNodes[passIndex].SarmuxSarBus1);

                    foreach (var node in Nodes)
                    {
                        if (node.IsSwitch)
                        {
                            var switchNode = node as CyPkRtrSwitchNode;
                            // Each remaining sequencer switch has its out-edge neighbours split
                            // into a sarbus wire (bridgeOr) and any other node (sosOr). When there
                            // are several of either kind, the last one seen is kept.
                            if (switchNode.IsSarSeqControlled && !sarbus0path.Contains(switchNode) && !sarbus1path.Contains(switchNode))
                            {
                                // 1. set x's bridging switch to sarbus1 to null
                                // 2. set x to sarbus2 switches
                                // 3. set x's SOS or to null
                                // 4. associate SOS or with sarbus2 path switches
                                CyPkRtrNode bridgeOr = null;
                                CyPkRtrNode sosOr = null;

                                foreach (var potentialWire in node.GetValidOutEdges(null))
                                {
                                    CyPkRtrNode wire = CyPkRtrEdge.GetOtherNode(potentialWire, switchNode);
                                    if (wire == SarmuxSpecialNodes[passIndex].SarmuxSarBus0 || wire == SarmuxSpecialNodes[passIndex].SarmuxSarBus1)
                                    {
                                        bridgeOr = wire;
                                    } 
                                    else
                                    {
                                        sosOr = wire;
                                    }
                                }

                                // Worked case for a SAR-auto switch S touching sarbus0 and wire W:
                                // [S] plus [vplusBridge, sarbus0] is reversed to [sarbus0,
                                // vplusBridge, S], then W is appended, and the path is stored
                                // under W. A non-auto switch stores [sarbus0, vplusBridge] under
                                // the sarbus wire itself, so switches on the same sarbus overwrite
                                // that entry with an identical path.
                                if (bridgeOr != null && sosOr != null)
                                {
                                    var dependentPath = new List<CyPkRtrNode>();
                                    if (switchNode.SarInfo.IsSarAuto)
                                    {
                                        // add switch end node to front of path list
                                        dependentPath.Add(node);
                                    }
                                    dependentPath.AddRange(bridgeOr == SarmuxSpecialNodes[passIndex].SarmuxSarBus0 ? sarbus0path : sarbus1path);
                                    dependentPath.Reverse();
                                    if (switchNode.SarInfo.IsSarAuto)
                                    {
                                        // add SOS to end of the wire path list
                                        dependentPath.Add(sosOr);
                                    }
                                    
                                    if (switchNode.SarInfo.IsSarAuto)
                                    {
                                        SarmuxSpecialNodes[passIndex].DependentNodes[sosOr] = dependentPath;
                                    }
                                    else
                                    {
                                        SarmuxSpecialNodes[passIndex].DependentNodes[bridgeOr] = dependentPath;
                                    }
                                }
                            }
                        }
                    }
                }

                // populate node specific forbidden edges
                foreach (var kvp in SarmuxSpecialNodes[passIndex].DependentNodes)
                {
                    CyPkRtrNode key = kvp.Key;
                    List<CyPkRtrNode> path = kvp.Value;
                    // For every dependent key node, each edge to a SAR-sequencer-controlled switch
                    // is added to this PASS's forbidden set.
                    foreach (CyPkRtrEdge edge in key.AllEdges)
                    {
                        CyPkRtrSwitchNode switchNode = CyPkRtrEdge.GetOtherNode(edge, key) as CyPkRtrSwitchNode;
                        if (switchNode != null && switchNode.IsSarSeqControlled)
                        {
                            SarmuxSpecialNodes[passIndex].ForbiddenDependentEdges.Add(edge);
                        }
                    }
                }
            }
            // Reached only when every PASS has passed all wire, pairing and bridge checks.
            return true;
        }

        /// <summary>
        /// Collects switches that must stay CSD-only and records amuxbus-blocking IO cells in
        /// AmuxBlockingPins. It then adds "Firmware" to every other switch node, which makes it the
        /// last step that adds capabilities in AugmentGraph.
        /// </summary>
        protected void PopulateCSDOnlySwitches()
        {
            // Collection of CSD only switches, i.e, switches not available for firmware
            HashSet<CyPkRtrSwitchNode> csdOnlySwitches = new HashSet<CyPkRtrSwitchNode>();

            // Starts from an empty list so repeated calls do not accumulate entries.
            if (AmuxBlockingPins == null)
            {
                AmuxBlockingPins = new List<CyPair<string, string>>();
            }
            else
            {
                AmuxBlockingPins.Clear();
            }

            HashSet<CyPkIOCell> seenAmuxBlockingIOCell = new HashSet<CyPkIOCell>();

            Dictionary<CyCompDef, List<CyPkCell>> compDefsToOmitFromQuietReport;
            ISet<CyPkIOCell> muxCarryingIOCells;
            // Returns a map from (port, pin) to IO cell, plus the set of IO cells that carry mux
            // routes. Step 2 uses that set.
            Dictionary<KeyValuePair<int, int>, CyPkIOCell> GPIOToIOCell = GatherIOCellsByPort(
                out compDefsToOmitFromQuietReport, out muxCarryingIOCells);

            // STEP 1: For each static, amuxbus connected GPIO, plumb any switches going to that GPIO to CSD.
            // This TEMPORARY behavior is to prevent incorrect codegen. Once static switches can codegen, this step can be removed.
            foreach (CyPkRtrNode node in Nodes)
            {
                var sw = node as CyPkRtrSwitchNode;

                // Null, non-special, or static-without-digital switches skip the GPIO checks.
                // Among them, CSDv2 Cmod/Csh pin switches are still made CSD-only.
                if (sw == null || !sw.IsSpecialIOSwitch || !m_mgr.StaticSwitchNeedsDigital(sw))
                {
                    if (m_mgr.IsCSDv2CmodCshPinSwitch(sw)) //Special switches aren't allowed to be CSD-only
                        csdOnlySwitches.Add(sw);
                    continue;
                }

                // A special IO switch that needs digital control but is not DSI controlled becomes
                // CSD-only without the GPIO checks below.
                if (!sw.IsDsiControlled && m_mgr.StaticSwitchNeedsDigital(sw))
                {
                    csdOnlySwitches.Add(sw);
                    continue;
                }

                int portIndex, pinIndex;
                m_mgr.GetPortPinFromHSIOMRegister(sw.Info, out portIndex, out pinIndex);

                KeyValuePair<int, int> gpioKey = new KeyValuePair<int, int>(portIndex, pinIndex);

                CyPkIOCell cell;
                // The remaining switches only count when their GPIO has an IO cell with both an
                // input and an analog terminal, and that input is not the signal manager's One
                // signal.
                if (!GPIOToIOCell.TryGetValue(gpioKey, out cell))
                    continue;

                if (cell.Input == null)
                    continue;
                if (cell.AnalogTerminal == null)
                    continue;

                if (cell.Input == ((DralaLix)m_mgr.MappedDesign).SigMgr.One)
                    continue;

                // Each blocking cell is reported once and only outside quiet mode. The switch
                // becomes CSD-only in both cases.
                if (!m_mgr.IsQuiet && !seenAmuxBlockingIOCell.Contains(cell))
                {
                    seenAmuxBlockingIOCell.Add(cell);
                    AmuxBlockingPins.Add(new CyPair<string, string>(
                        cell.Name,
                        CyAnalogGraphTerm.MakeGPIOName(portIndex, pinIndex)));
                }

                //We are reporting a fitter warning and setting the switch as csd only
                csdOnlySwitches.Add(sw);
            }

            // STEP 2:  For each CSD-only switch reported above, place a warning and set the amuxbus blocking GPIO dirty
            foreach (CyPkIOCell cell in muxCarryingIOCells)
            {
                // muxCarryingIOCells will contain both CSD-only switch GPIO cells as well as CSIN cells.
                // We should skip any GPIO cells that are not carrying routes or the CSIN cells.
                if (cell.AnalogTerminal == null)
                    continue;
                //NOTE: If DSI is available, we can use any GPIO. If this is changed to checked for switch availability, we need to take that into account.
                if (CyHOBTOCell.GetActualTargetCount(cell.AnalogTerminal) > 1 && !m_mgr.DSIAvailableForAmuxbus(cell))
                {
                    // A cell whose analog terminal has more than one actual target, without DSI
                    // available for amuxbus, is listed with an empty GPIO name. These entries are
                    // not deduplicated against those from step 1.
                    AmuxBlockingPins.Add(new CyPair<string, string>(cell.Name, string.Empty));
                }
            }

            // STEP 4 : Add only non-CSD-only switches to the capability list
            foreach (CyPkRtrNode node in Nodes)
            {
                var sw = node as CyPkRtrSwitchNode;
                if (sw == null)
                    continue;

                // if switch is not a CSD-switch, add the firmware capability
                if (!csdOnlySwitches.Contains(sw))
                {
                    // Every switch node outside the CSD-only set gets the firmware capability,
                    // whatever its other flags.
                    sw.Capabilities.Add("Firmware");
                }
            }
        }

        //DriverPin host control register base name for P4 Analog Fitter -> Need to override for PSOC-5.
        internal virtual string PortSelRegPrefix { get { return "HSIOM_PORT_SEL"; } }

        /// <summary>
        /// True when the switch's register name starts with PortSelRegPrefix, which is
        /// "HSIOM_PORT_SEL" unless overridden. A null node or null Info gives false.
        /// </summary>
        protected bool IsPinAMuxbusSwitch(CyPkRtrNode node)
        {
            var switchNode = node as CyPkRtrSwitchNode;

            return switchNode != null && switchNode.Info != null && switchNode.Info.RegName.StartsWith(PortSelRegPrefix);
        }

        /// <summary>
        /// The SIO vref, split and CSD-internal tests below work the same way, matching their own
        /// register-name prefix or suffix and returning false for a null node or Info.
        /// </summary>
        protected virtual bool IsPinSioVrefSwitch(CyPkRtrNode node)
        {
            var switchNode = node as CyPkRtrSwitchNode;

            return switchNode != null && switchNode.Info != null && switchNode.Info.RegName.StartsWith("GPIO_PRT") && switchNode.Info.RegName.EndsWith("SIO");
        }

        protected virtual bool IsAmuxbusSplitSwitch(CyPkRtrNode node)
        {
            var switchNode = node as CyPkRtrSwitchNode;

            return switchNode != null && switchNode.Info != null && switchNode.Info.RegName.StartsWith("HSIOM_AMUX_SPLIT");
        }

        protected virtual bool IsCSDInternalSwitch(CyPkRtrNode node)
        {
            var switchNode = node as CyPkRtrSwitchNode;

            return switchNode != null && switchNode.Info != null && switchNode.Info.RegName.StartsWith("CSD");
        }

        /// <summary>
        /// Supplies the HOBTO-specific port-wide constraint for port index i.
        /// </summary>
        protected override CyPkPortWideConstraint CreatePortWideConstraint(int i)
        {
            CyPkPortWideConstraint constraint = new CyHobtoPortWideConstraint(i);
            return constraint;
        }

        /// <summary>
        /// Scans every neighbour of a switch: "amuxbusa" gives 0 and "amuxbusb" gives 1. If both
        /// appear, the last edge examined decides. Non-switches and switches touching neither bus
        /// return -1.
        /// </summary>
        public static int GetSwitchAmuxbusId(CyPkRtrNode switchNode)
        {
            int amuxbusNum = -1;
            if (switchNode.IsSwitch)
            {
                foreach (CyPkRtrEdge edge in switchNode.AllEdges)
                {
                    CyPkRtrNode node = CyPkRtrEdge.GetOtherNode(edge, switchNode);
                    if (node.Name.StartsWith("amuxbusa"))
                    {
                        amuxbusNum = 0;
                    }
                    else if (node.Name.StartsWith("amuxbusb"))
                    {
                        amuxbusNum = 1;
                    }
                }
            }
            return amuxbusNum;
        }


        protected override void SetCustomWireCost(CyPkRtrNode wire)
        {
            // set M0S8 base cost to avoid using local or CSD muxing as 
            // routing resource if at all possible. These wires are 
            // basically switch-only wires
            int index = wire.Name.LastIndexOf('.');
            // The base name keeps the last dot, e.g. "X.amuxbusa" gives ".amuxbusa". A name
            // without a dot is used whole.
            string baseName = index >= 0 ? wire.Name.Substring(wire.Name.LastIndexOf('.')) : wire.Name;
            if (baseName.Contains("amuxbus"))
            {
                // amuxbus wires get a base cost of 100 and sarbus wires 37.5. All other wires keep
                // their existing cost.
                wire.BaseCost = Math.Max(1, 100);
            }
            else if (baseName.Contains("sarbus"))
            {
                wire.BaseCost = Math.Max(1, 37.5);
            }
        }

        protected override void SetCustomSwitchCost(CyPkRtrNode switchNode)
        {
            // set M0S8 base cost to avoid using local or CSD muxing D81
            // and D82 as a routing resource if at all possiblewhether
            // electrical or not. We need to allow this switch to be a part 
            // of the DSI Matrix Switch. This changed came with the creation
            //  of the UAB with P4 where D81 was now coonected.
            if (switchNode.Name.EndsWith("D81") || switchNode.Name.EndsWith("D82"))
            {
                // D81 and D82 switches have their base cost quartered, e.g. 4 becomes 1, before
                // the base override is applied.
                switchNode.BaseCost *= 0.25;
            }
            base.SetCustomSwitchCost(switchNode);
        }

        /// <summary>
        /// After the base handling, an output terminal's companion terminal is attached to
        /// termWire's AssociatedTerminals when that companion node exists. A missing companion is
        /// simply skipped.
        /// </summary>
        protected override void ProcessRestrictedTerm(CyPkRtrNode termWire, CyPkRtrNode outputTerm)
        {
            base.ProcessRestrictedTerm(termWire, outputTerm);

            if (outputTerm.Name.EndsWith(".vout1"))
            {
                // The companion name is the output name with "0" appended, e.g. "X.vout1" gives
                // "X.vout10".
                string swDiscNodeName = outputTerm.Name + "0";
                CyPkRtrNode swDiscTerm;
                bool nodeFound = TryGetNode(swDiscNodeName, out swDiscTerm);
                if (nodeFound) // This is true for some CTB ROW variants
                {
                    termWire.AssociatedTerminals.Add(swDiscTerm);
                }
            }
            else if (outputTerm.Name.EndsWith("IDAC0.iout"))
            {
                // Replace changes every "IDAC0" in the name to "IDAC1", giving the paired IDAC's
                // iout terminal.
                string swDiscNodeName = outputTerm.Name.Replace("IDAC0", "IDAC1");
                CyPkRtrNode swDiscTerm;
                if (TryGetNode(swDiscNodeName, out swDiscTerm))
                {
                    termWire.AssociatedTerminals.Add(swDiscTerm);
                }
            }
        }

        /// <summary>
        /// CSD terminals count as restricted only when the design's CSD comp def is the CSDv2 cell
        /// type and the node name ends with that cell's CompPlus or CompMinus name. Any vout1 or
        /// IDAC node, and UAB or SRSS nodes ending in "vout", are always restricted.
        /// </summary>
        protected override bool IsRestrictedTerm(CyPkRtrNode node)
        {
            CyHOBTOCompDefCSDv2Cell csdCell = m_mgr.MappedDesign.CompDefP4CSDCell as CyHOBTOCompDefCSDv2Cell;
            if (csdCell != null && node.Name.Contains("CSD"))
            {
                if (node.Name.EndsWith(csdCell.CompPlus.Name) || node.Name.EndsWith(csdCell.CompMinus.Name))
                {
                    return true;
                }
            }
            if (node.Name.EndsWith("vout1") ||
                node.Name.Contains("IDAC") ||
                (node.Name.Contains("UAB") && node.Name.EndsWith("vout")) ||
                (node.Name.Contains("SRSS") && node.Name.EndsWith("vout"))
                )
            {
                return true;
            }
            return false;
        }

        //Workaround for Bug 196056: M0S8: DSI Matrix influenced by HSIOM-controlled Switches
        //Problem: Inserted DSI Matrix influenced by expressions for HSIOM_PT_SEL/HSIOM_AMUX_SPLIT switches.
        //Solution: Assume Constant UDB Terminal Connectivity for the Logic Level needed for the switch (i.e. doesn't change anything).
        internal void FixupPinAmuxRegisterInfo()
        {
            // Visits each pin amuxbus switch and locates the IO box for its HSIOM switch. The
            // rewrite applies only when that box carries an IO cell.
            foreach (CyPkRtrNode node in Nodes)
            {
                var switchNode = node as CyPkRtrSwitchNode;
                if (switchNode != null && IsPinAMuxbusSwitch(switchNode))
                {
                    CyPkIOBox box;
                    int pinIndex;
                    int routinePadIndex;
                    m_mgr.LocateIOBoxForHSIOMSwitch(switchNode, out box, out pinIndex, out routinePadIndex);
                    var ioCell = (box != null ? box.Carrying: null) as CyPkIOCell;

                    if (ioCell != null)
                    {
                        bool oeInverted;
                        // A non-null result from GetOE means the cell has an output-enable signal.
                        // Only such cells have their switch info rewritten.
                        if (ioCell.GetOE(out oeInverted) != null)
                        {
                            // convert any DSI CONTROL inits into
                            // STATIC inits that can never be changed
                            var muxCompositeInfo = switchNode.Info as CyAnalogMuxInfo;
                            var muxCompositeHwInfo = switchNode.HwInfo as CyAnalogMuxInfo;

                            if (muxCompositeInfo != null)
                            {
                                // Info and HwInfo are each wrapped only if they are
                                // CyAnalogMuxInfo, with the fixed init value 1. Any other info
                                // type is left unchanged.
                                switchNode.Info = new CyAnalogInitValueMuxInfo(muxCompositeInfo, 1, m_mgr.UseStructWritesAtCodegen);
                            }

                            if (muxCompositeHwInfo != null)
                            {
                                switchNode.HwInfo = new CyAnalogInitValueMuxInfo(muxCompositeHwInfo, 1, m_mgr.UseStructWritesAtCodegen);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For half-UAB terminals matching X0 by suffix or X1 to X3 by substring, marks the node as
        /// a UAB input. Each neighbouring switch on its wire has its bidirectional edges replaced
        /// by edges running from the upstream wire to the switch and from the switch to the
        /// terminal wire.
        /// </summary>
        private void SetUABSwitchDirections()
        {
            var halfUab = m_mgr.MappedDesign.CompDefP4UabCell;

            //Setting direction of sw_UAB Switch based on terminal connections
            foreach (CyPkRtrNode node in Nodes)
            {
                var name = node.Name;
                if (name.Contains(CyPkFFBLocation.FFBType.HALFUAB.ToString()))
                {
                    if (name.EndsWith(halfUab.X0.Name) || name.Contains(halfUab.X1.Name) || name.Contains(halfUab.X2.Name) || name.Contains(halfUab.X3.Name))
                    {
                        //Setting terminal as part of the input path.
                        //This mainly to signify the terminals that are heads of other SW trees.
                        //These are the M0S8-Specific constraints for the lowest level of interconnect.
                        node.IsUABInput = true;

                        var termWire = CyPkRtrNode.FindWireOnTerminal(node);
                        var edgesToRemove = new List<CyPkRtrEdge>();
                        foreach (var edge in termWire.BidirEdges)
                        {
                            var curSwNode = CyPkRtrEdge.GetOtherNode(edge, termWire);
                            if (curSwNode == node || !curSwNode.IsSwitch)
                                continue;

                            // The first neighbour of the switch that is not the terminal wire is
                            // taken as the upstream wire.
                            CyPkRtrNode upWireNode = null;
                            CyPkRtrEdge upWirenextEdge = null;
                            foreach (var upWireEdge in curSwNode.BidirEdges)
                            {
                                var upWireNodeCandidate = CyPkRtrEdge.GetOtherNode(upWireEdge, curSwNode);
                                if (upWireNodeCandidate != termWire)
                                {
                                    upWireNode = upWireNodeCandidate;
                                    upWirenextEdge = upWireEdge;
                                    break;
                                }
                            }

                            // Old edges are collected and destroyed after the loop, because
                            // destroying them inside it would modify the BidirEdges collection
                            // while it is being enumerated.
                            edgesToRemove.Add(upWirenextEdge);
                            edgesToRemove.Add(edge);

                            CyPkRtrEdge.Create(upWireNode, curSwNode, false);
                            CyPkRtrEdge.Create(curSwNode, termWire, false);
                        }

                        foreach (CyPkRtrEdge removingEdge in edgesToRemove)
                        {
                            removingEdge.Destroy();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For the wire on the given terminal, every neighbouring switch other than the source has
        /// two edges reversed: the edge to the wire and the edge TraverseSwitch returns on the
        /// switch's other side. Reversal is deferred until after the scan so AllEdges is not
        /// changed during enumeration.
        /// </summary>
        internal void ReverseUABSwitches(CyPkRtrNode source)
        {
            var termWire = CyPkRtrNode.FindWireOnTerminal(source);
            var edgesToReverse = new List<CyPkRtrEdge>();
            foreach (var edge in termWire.AllEdges)
            {
                var curSwNode = CyPkRtrEdge.GetOtherNode(edge, termWire);
                if (curSwNode == source || !curSwNode.IsSwitch)
                    continue;

                var curSw = curSwNode as CyPkRtrSwitchNode;
                if (curSw == source)
                    continue;

                var oppositeEdge = curSw.TraverseSwitch(edge);
                edgesToReverse.Add(edge);
                edgesToReverse.Add(oppositeEdge);
            }

            foreach (CyPkRtrEdge removingEdge in edgesToReverse)
            {
                removingEdge.Reverse();
            }
        }
    }
}
