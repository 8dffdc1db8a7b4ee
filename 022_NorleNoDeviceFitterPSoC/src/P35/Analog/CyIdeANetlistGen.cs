/*
 * Produces two SPICE netlists, one for LTspice and one for NGspice, from the routed analog design
 * held by a CyVeraMgr. GenerateAll works on a clone of MyRC and links routing-graph nodes and
 * edges to it through CyIdeaSam. It then collects, for each net, the nodes to trace, the user
 * names and the switch names, applies the switch settings, and prunes the clone. Finally it prints
 * each tool's file. Analog mux nets are folded under the mux name, and their switches get control
 * names instead of being listed as static. The nested printer writes fixed subcircuit text and
 * then the generated statements, through a nested wrapper that opens and closes the file.
 */
namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    using System;
    using System.IO;
    using System.Text;
    using System.Collections.Generic;

    using NorleNo.Common.Base;
    using NorleNo.Common.ProjMgmt.Model;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Common.Db.DeviceDb.Parasitics;

    using NorleNo.Device.FitLib;
    using NorleNo.Device.FitLib.Tools;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Device.FitterPSoC.Common.Mapped;
    using NorleNo.Device.FitterPSoC.Common.Analog;

    /// <summary>
    /// Holds only the manager passed in and, after GenerateAll starts, the working graph MySNL,
    /// which every later method reads and changes; the private methods therefore depend on
    /// GenerateAll's call order.
    /// </summary>
    internal class CyIdeANetlistGen
    {
        #region Accessors

        private CyVeraMgr MyVeraMgr { get; set; }
        /// <summary>
        /// Set by GenerateAll from MyRC.Clone(); all later switch setting, pruning, resistor
        /// merging and SPICE text generation act on this object.
        /// </summary>
        private CyRCGraph MySNL { get; set; }

        #endregion Accessors

        #region Infrastructure

        public CyIdeANetlistGen(CyVeraMgr veraMgr)
        {
            MyVeraMgr = veraMgr;
        }

        public void GenerateAll()
        {
            MySNL = MyVeraMgr.MyRC.Clone();
            MySNL.AttachVrefVoltForSpice();

            // Map stores SNLNode and SNLEdge on routing-graph node data, and HandleRouteInfo
            // dereferences both, so mapping has to come before route handling.
            var mapper = new CyIdeaSam(MyVeraMgr, MySNL);
            mapper.Map();

            Dictionary<string, string> chipUserNameMap;
            Dictionary<string, List<string>> netNodesForTrace;
            // Route handling also sets switches, prunes and merges resistors on MySNL, so both
            // netlists below are written from the same reduced graph.
            HandleRouteInfo(out chipUserNameMap, out netNodesForTrace);  

            // Each tool gets its own pass with a fresh statement generator, and its own output
            // path from the tool-specific option.
            BuildPrintNetlists(CySupportedSpiceTool.LTspice, netNodesForTrace, chipUserNameMap);
            BuildPrintNetlists(CySupportedSpiceTool.NGspice, netNodesForTrace, chipUserNameMap);
        }

        /// <summary>
        /// Mux handling runs first because its switch list and signal map feed GatherRouteInfo,
        /// which uses them to group mux nets and to keep mux-controlled edges out of the static
        /// list.
        /// </summary>
        private void HandleRouteInfo(out Dictionary<string, string> chipUserNameMap,
                                     out Dictionary<string, List<string>> netNodesForTrace)
        {
            Dictionary<CyVeraNet, string> muxSignalMap;
            List<string> muxSwitches;
            SpecialHandleAmux(out muxSwitches, out muxSignalMap);

            List<string> staticSwitches;
            GatherRouteInfo(muxSwitches, muxSignalMap, out chipUserNameMap, out staticSwitches, out netNodesForTrace);
            ApplyRouteInfo(staticSwitches, muxSwitches, netNodesForTrace);
        }

        /// <summary>
        /// Builds one SPICE text block per trace entry by calling GetBatchSpice with the pump state
        /// and Vdda voltage. It then collects the probe calls for the chip-to-user name map and the
        /// nodes with fewer than two connections, and hands everything to the printer. The same
        /// generator instance goes to the batch calls and to the printer, which also uses it for
        /// the extra-connection statements.
        /// </summary>
        private void BuildPrintNetlists(CySupportedSpiceTool tool,
                                        Dictionary<string, List<string>> netNodesForTrace,
                                        Dictionary<string, string> userChipNameMap)
        {
            var generator = new CyNetlistStatementGenerator();
            var netlistSpice = new List<string>();
            var data = string.Empty;
            // Blocks appear in the dictionary's enumeration order; data is overwritten by each
            // call before it is added.
            foreach (var pair in netNodesForTrace)
            {
                MySNL.GetBatchSpice(tool, IsPumpOn, VddaVolt, pair.Key, pair.Value, generator, out data);
                netlistSpice.Add(data);
            }

            var userNameDef = MySNL.GetBatchCyProbeCalls(userChipNameMap, generator);
            var oneConnNodes = MySNL.GetSpiceNodesLessTwoConns();

            var outputFilePath = GetOutputFilePath(tool);
            var netlist = new CyNetlistPrinter(outputFilePath,
                                               MyVeraMgr.BuildItems,
                                               generator,
                                               userNameDef,
                                               netlistSpice,
                                               oneConnNodes);
            netlist.PrintAll(tool);
        }

        /// <summary>
        /// Returns null for any tool value other than the two handled cases.
        /// </summary>
        private string GetOutputFilePath(CySupportedSpiceTool tool)
        {
            switch (tool)
            {
                case CySupportedSpiceTool.LTspice:
                    return MyVeraMgr.Options.AnalogLTspiceFileName;
                case CySupportedSpiceTool.NGspice:
                    return MyVeraMgr.Options.AnalogngspiceFileName;
            }

            return null;
        }

        /// <summary>
        /// True only when Vdda is strictly below the chip's DisableAnalogGlobalPumpVoltage: with a
        /// threshold of 2.7, a Vdda of 1.8 gives true, while 3.3 or exactly 2.7 gives false.
        /// </summary>
        private bool IsPumpOn
        {
            get
            {
                var chip = MyVeraMgr.Design.Chip;
                if (VddaVolt < chip.Params.DisableAnalogGlobalPumpVoltage)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Read from the chip's system model on every access; IsPumpOn reads it again for its own
        /// comparison.
        /// </summary>
        private double VddaVolt
        {
            get
            {
                var chip = MyVeraMgr.Design.Chip;
                return chip.SystemModel.GetVoltageConfigurationVdda();
            }
        }

        /// <summary>
        /// Runs three steps in fixed order: set both switch lists and clean, prune to the traced
        /// nodes, then merge resistors. It returns the first failing CyErr without running the
        /// later steps. Merging runs only when both earlier steps succeed, and the value returned
        /// then is the prune result.
        /// </summary>
        private CyErr ApplyRouteInfo(IEnumerable<string> staticSwitches,
                                     IEnumerable<string> muxSwitches,
                                     Dictionary<string, List<string>> netNodesForTrace)
        {
            var err = MySNL.SetSwitchesAndClean(staticSwitches, muxSwitches);
            if (err.IsNotOk)
            {
                return err;
            }

            // Flattens every trace list into one; a node listed under more than one trace key is
            // added once per key.
            var nodeList = new List<string>();
            foreach (var value in netNodesForTrace.Values)
            {
                nodeList.AddRange(value);
            }

            err = MySNL.Prune(nodeList);
            if (err.IsNotOk)
            {
                return err;
            }

            MySNL.MergeResistors();
            return err;
        }

        /// <summary>
        /// Walks every net's route once and fills three results: trace node lists keyed by net or
        /// mux name, chip node names mapped to user names, and the edge names of switch-capable
        /// nodes that are not mux switches. Block nodes and switch-capable nodes are checked
        /// separately, so one route node can feed both. SNLNode on block nodes is dereferenced
        /// without a check, so Map must have set it.
        /// </summary>
        private void GatherRouteInfo(List<string> muxSwitches, Dictionary<CyVeraNet, string> muxSignalMap,
                                     out Dictionary<string, string> chipUserNameMap,
                                     out List<string> staticSwitches,
                                     out Dictionary<string, List<string>> netNodesForTrace)
        {
            chipUserNameMap = new Dictionary<string, string>();
            staticSwitches = new List<string>();
            netNodesForTrace = new Dictionary<string, List<string>>();

            foreach (var aNet in MyVeraMgr.NetMgr.AllNets)
            {
                // Nets of an analog mux are keyed by the mux name, so they share one trace list:
                // the eye, nose, mouth and arm nets of a mux named AMux_1 all land under AMux_1.
                // Other nets use their own name.
                var net = muxSignalMap.ContainsKey(aNet) ? muxSignalMap[aNet] : aNet.Name;
                if (!netNodesForTrace.ContainsKey(net))
                {
                    netNodesForTrace.Add(net, new List<string>());
                }

                foreach (var node in aNet.Route.Nodes)
                {
                    if (node.Data.IsBlock)
                    {
                        var nodeName = node.Data.SNLNode.Data.Name;
                        // Keeps each node name once per trace key; Contains is a linear search
                        // over the list.
                        if (!netNodesForTrace[net].Contains(nodeName))
                        {
                            netNodesForTrace[net].Add(nodeName);
                        }

                        GatherChipUserNamesMap(node, chipUserNameMap);
                    }
                    
                    // Only switch-capable nodes with a linked SNL edge count. An edge already in
                    // muxSwitches is never added here, so each edge name ends up in at most one of
                    // the two lists.
                    if (node.Data.IsApiAble && node.Data.SNLEdge != null)
                    {
                        var edge = node.Data.SNLEdge.Data.Name;
                        if (!muxSwitches.Contains(edge) && !staticSwitches.Contains(edge))
                        {
                            staticSwitches.Add(edge);
                        }
                    }
               }
            }
        }

        /// <summary>
        /// Records a user name for a block node's chip node the first time that chip node is seen.
        /// Later route nodes with the same chip node are ignored, and so are boxes whose carried
        /// object is not a CyCell.
        /// </summary>
        private static void GatherChipUserNamesMap(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node,
                                                   Dictionary<string, string> nameMap)
        {
           var nodeName = node.Data.SNLNode.Data.Name;
            if (nameMap.ContainsKey(nodeName))
            {
                return;
            }

            var carrying = node.Data.Box.Carrying as CyCell;
            if (carrying == null)
            {
                return;
            }

            // IO cells use the bare cell name; other cells append the port, so cell myopamp on
            // port vplus gives myopamp_vplus.
            var keyVal = (carrying is CyPkIOCell) ? carrying.Name.Value :
                                                    carrying.Name.Value + "_" + node.Data.AspNodeData.PortName;

            nameMap.Add(nodeName, keyVal);
        }

        /// <summary>
        /// For each analog mux, maps its nets to the mux name. Then, for each arm index from 0 to
        /// MuxinWidth minus 1, it tags the outer and inner arm switch edges with that arm's control
        /// name and collects their edge names in muxSwitches. Both switches of one arm get the same
        /// control name.
        /// </summary>
        private void SpecialHandleAmux(out List<string> muxSwitches, out Dictionary<CyVeraNet, string> muxSignalMap)
        {
            muxSwitches = new List<string>();
            muxSignalMap = new Dictionary<CyVeraNet, string>();

            foreach (var amux in MyVeraMgr.NetMgr.Muxes)
            {
                GroupAmuxSignals(amux, muxSignalMap);

                for (var i = 0; i < amux.AmuxCell.MuxinWidth; i++)
                {
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> outerSwitchNode = null;
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> innerSwitchNode = null;
                    // If GetArmSwitch throws for the outer switch, the inner one is never fetched
                    // and both stay null, so the arm is skipped; if only the inner call throws,
                    // the outer switch is still tagged.
                    try
                    {
                        outerSwitchNode = amux.GetArmSwitch(CyMuxSwitchLocation.OUTER, i);
                        innerSwitchNode = amux.GetArmSwitch(CyMuxSwitchLocation.INNER, i);
                    }
                    catch
                    {
                        //some arm not connected
                    }

                    var amuxCtrl = GetAmuxControlName(amux.AmuxCell, i);

                    if (outerSwitchNode != null)
                    {
                        AttachAmuxCtrl(outerSwitchNode, muxSwitches, amuxCtrl);
                    }

                    if (innerSwitchNode != null)
                    {
                        AttachAmuxCtrl(innerSwitchNode, muxSwitches, amuxCtrl);
                    }
                }
            }
        }

        /// <summary>
        /// Eye, Nose and Mouth are added without a check, so Dictionary.Add throws if any of them
        /// is already a key, whether from this mux or an earlier one. Arms are guarded, and an arm
        /// net already mapped keeps its first mux name.
        /// </summary>
        private static void GroupAmuxSignals(CyVeraMux mux, Dictionary<CyVeraNet, string> muxSignalMap)
        {
            muxSignalMap.Add(mux.Eye, mux.Name);
            muxSignalMap.Add(mux.Nose, mux.Name);
            muxSignalMap.Add(mux.Mouth, mux.Name);
            foreach (var arm in mux.Arms)
            {
                if (!muxSignalMap.ContainsKey(arm))
                {
                    muxSignalMap.Add(arm, mux.Name);
                }
            }
        }

        /// <summary>
        /// Lists the switch's SNL edge name only once, but passes the control name to the edge on
        /// every call, so an edge reached from several arms receives each arm's control. SNLEdge is
        /// dereferenced unchecked and must have been set by Map.
        /// </summary>
        private static void AttachAmuxCtrl(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> switchNode,
                                           List<String> muxSwitches, string amuxCtrl)
        {
            var edge = switchNode.Data.SNLEdge;
            if (!muxSwitches.Contains(edge.Data.Name))
            {
                muxSwitches.Add(edge.Data.Name);
            }
            edge.Data.AddAmuxCtrl(amuxCtrl);
        }

        /// <summary>
        /// Builds cy_&lt;name&gt;_chan_&lt;index&gt;. For a hardware-controlled cell every
        /// _primitive is removed first, so AMux_1_primitive at arm 2 gives cy_AMux_1_chan_2;
        /// without hardware control the suffix stays, giving cy_AMux_1_primitive_chan_2.
        /// </summary>
        private static string GetAmuxControlName(CyPkAmuxCell amuxCell, int armIdx)
        {
           
                string amuxName = amuxCell.Name;
                if (amuxCell.IsHardwareControl && amuxCell.Name.Value.Contains("_primitive"))
                {
                    amuxName = amuxName.Replace("_primitive", "");                
                }
                return "cy_" + amuxName + "_chan_" + armIdx;
           
        }
        #endregion Infrastructure

        #region Nested Classes

        /// <summary>
        /// Writes one netlist file from precomputed text lists. It owns a CyNetlistFile, and every
        /// write goes through MyOutput, which has a writer only after StartPrinting succeeds.
        /// </summary>
        private class CyNetlistPrinter
        {
            #region private members

            private CyNetlistFile m_output;
            private readonly List<string> m_cyprobes;
            private readonly List<string> m_detailedNetlist;
            private readonly List<string> m_oneConnNodes;
            private readonly CyNetlistStatementGenerator m_statementGenerator;

            #endregion private members

            private TextWriter MyOutput
            {
                get { return m_output.NetListFileStream; }
            }

            public CyNetlistPrinter(string outputFileName,
                                    CyPathDictionary<CyBuildItem> buildItems,
                                    CyNetlistStatementGenerator statementGenerator,
                                    List<string> cyprobes,
                                    List<string> detailedNetlist,
                                    List<string> oneConnNodes)
            {
                m_output = new CyNetlistFile(outputFileName, buildItems);
                m_statementGenerator = statementGenerator;

                m_cyprobes = cyprobes;
                m_detailedNetlist = detailedNetlist;
                m_oneConnNodes = oneConnNodes;
            }

            /// <summary>
            /// Writes nothing if opening fails. The fixed subcircuit and model definitions are
            /// written before the generated statements, and the switch model comes before cy_or
            /// because cy_or uses cy_sw_model.
            /// </summary>
            public void PrintAll(CySupportedSpiceTool supportedTool)
            {
                if (m_output.StartPrinting() != 0)
                {
                    return;
                }

                PrintHeadComments();

                PrintCyProbe();
                PrintSwitchModel(supportedTool);
                PrintLogicOrModel();

                PrintUserNameDefs();

                PrintParasiticRoute();

                PrintExtraConnections();

                m_output.StopPrinting();
            }

            private void PrintHeadComments()
            {
                const string HEAD = @"
*********************************************************************************
* SPICE netlist.
*********************************************************************************
* All Galdenia supplied names start with 'cy_'.
*
* Chip analog access points are named cy_<BLOCKNAME>index_<termname>, as in cy_OPAMP0_vplus.
* User design terminals are named <instname>_<termname>, as in myopamp_vplus.
*********************************************************************************";
                WriteLine(HEAD, true);
            }

            private void PrintCyProbe()
            {
                const string CY_PROBE_SUB_CKT = @"* purpose: associate user name with circuit node.
.subckt cy_probe user_name chip_name
Rshunt user_name chip_name 1e-6
* prevent floating node
Rx user_name 0 1G
.ends cy_probe";

                WriteLine(CY_PROBE_SUB_CKT, true);
            }

            /// <summary>
            /// Writes no switch model for a tool value other than the two handled cases. The two
            /// texts differ only in the switch model type and in how the r parameter is declared,
            /// following each simulator's syntax.
            /// </summary>
            private void PrintSwitchModel(CySupportedSpiceTool supportedTool)
            {
                switch (supportedTool)
                {
                    case CySupportedSpiceTool.LTspice:
                        const string LTSWITCH_SUB_CKT = @"* purpose: provide dynamically configurable switch. 
.model cy_sw_model VSWITCH
.subckt cy_sw n1 n2 ctl PARAMS: r=0
Ssw n1 mid ctl 0 cy_sw_model
Rei mid n2 {r}
* prevent floating node
Rx mid 0 1G
.ends cy_sw";
                        WriteLine(LTSWITCH_SUB_CKT, true);
                        break;
                    case CySupportedSpiceTool.NGspice:
                        const string NGSWITCH_SUB_CKT = @"* purpose: provide dynamically configurable switch. 
.model cy_sw_model sw
.subckt cy_sw n1 n2 ctl r=0
Ssw n1 mid ctl 0 cy_sw_model
Rei mid n2 {r}
* prevent floating node
Rx mid 0 1G
.ends cy_sw";
                        WriteLine(NGSWITCH_SUB_CKT, true);
                        break;
                }
            }

            private void PrintLogicOrModel()
            {
                const string LOGICOR_SUB_CKT = @"* purpose: help to create a simple Or logic.
.subckt cy_or n1 n2 ctl
S1 n1 n2 ctl 0 cy_sw_model
Rpd n2 0 1k
.ends cy_or";
                WriteLine(LOGICOR_SUB_CKT, true);
            }

            private void PrintUserNameDefs()
            {
                WriteLine(@"* User names.", false);
                foreach (var userNameDef in m_cyprobes)
                {
                    WriteLine(userNameDef, false);
                }
                WriteLine(string.Empty, false);
            }

            private void PrintParasiticRoute()
            {
                WriteLine(@"* Detailed netlist.", true);
                foreach (var netlist in m_detailedNetlist)
                {
                    WriteLine(netlist, false);
                }
                WriteLine(string.Empty, false);
            }

            /// <summary>
            /// Skips the whole section, heading included, when the list is empty. Otherwise each
            /// node gets one statement built from resistor data with the node, "0" and "1G".
            /// </summary>
            private void PrintExtraConnections()
            {
                if (m_oneConnNodes.Count == 0)
                {
                    return;
                }

                WriteLine(@"* purpose: remove 'less than 2 connections at node x' error messages.", false);
                foreach (var nodeItem in m_oneConnNodes)
                {
                    WriteLine(m_statementGenerator.GetStatement(m_statementGenerator.GetResisterData(nodeItem, "0", "1G").GetAllData), false);
                }
            }

            /// <summary>
            /// Every printer write goes through here; extraEmptyLine adds a blank line after the
            /// statement to separate sections.
            /// </summary>
            private void WriteLine(string statement, bool extraEmptyLine)
            {
                MyOutput.WriteLine(statement);

                if (extraEmptyLine)
                {
                    MyOutput.WriteLine();
                }
            }
        }

        /// <summary>
        /// Opens the netlist file, writes a timestamp line, registers the file as a build item, and
        /// later closes it. m_isStarted ties StopPrinting to a successful StartPrinting, so closing
        /// runs at most once per start.
        /// </summary>
        private sealed class CyNetlistFile : IDisposable
        {
            #region private memebers

            private const string GENERATED_SOURCE_FOLDER = "SPICE";

            private readonly string m_netlistFileName;

            /// <summary>
            /// m_netlistFileWrapper is the StreamWriter on the file; m_netlistFile wraps it in
            /// CyTextWriterHelper and is the writer returned by NetListFileStream.
            /// </summary>
            private TextWriter m_netlistFileWrapper;
            private TextWriter m_netlistFile;

            private bool m_isStarted;

            private readonly CyPathDictionary<CyBuildItem> m_buildItems;

            #endregion

            #region Infrastructure

            public CyNetlistFile(string fileName, CyPathDictionary<CyBuildItem> buildItems)
            {
                m_netlistFileName = fileName;
                m_buildItems = buildItems;

                m_netlistFileWrapper = null;
                m_netlistFile = null;
                m_isStarted = false;
            }

            #endregion

            #region Methods

            /// <summary>
            /// Returns 0 on success and 1 on failure, after reporting through the fit message
            /// manager. FileMode.Create truncates an existing file, and FileShare.ReadWrite lets
            /// others open it while it is written. ASCII encoding writes any non-ASCII character as
            /// a question mark. The build item under the SPICE folder is added only after both
            /// steps succeed.
            /// </summary>
            public int StartPrinting()
            {
                try
                {
                    // Create/open the file.
                    var fileHandle = new FileStream(m_netlistFileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                    m_netlistFileWrapper = new StreamWriter(fileHandle, Encoding.ASCII);
                }
                catch (Exception ex)
                {
                    bse.UnableToOpenFileForRead(CyFitter.DsFitMsgMgr, m_netlistFileName,
                                                ex.Message);
                    return 1;
                }

                try
                {
                    // Write information to the file.
                    m_netlistFile = new CyTextWriterHelper(m_netlistFileWrapper);
                    var genWhen = String.Format("* Netlist file generated at: {0}", DateTime.Now.ToString());
                    m_netlistFile.WriteLine(genWhen);
                }
                catch (Exception ex)
                {
                    bse.InternalError(CyFitter.DsFitMsgMgr, CyApp.GetCurrentApp().ExecutableName, ex.Message);
                    CyFitter.DsFitMsgMgr.WriteLine(ex.ToString());
                    return 1;
                }

                var buildItem = new CyBuildItem(CyBuildType.NONE, GENERATED_SOURCE_FOLDER, false);
                m_buildItems.Add(m_netlistFileName, buildItem);

                m_isStarted = true;

                return 0;
            }

            /// <summary>
            /// Disposes the helper before the StreamWriter it wraps, then clears m_isStarted. A
            /// repeat call, or a call without a successful start, does nothing and returns 0. If
            /// disposal throws, it reports the error, returns 1 and leaves m_isStarted set.
            /// </summary>
            public int StopPrinting()
            {
                if (m_isStarted)
                {
                    try
                    {
                        m_netlistFile.Dispose();
                        m_netlistFileWrapper.Dispose();
                    }
                    catch (Exception ex)
                    {
                        bse.InternalError(CyFitter.DsFitMsgMgr, CyApp.GetCurrentApp().ExecutableName, ex.Message);
                        CyFitter.DsFitMsgMgr.WriteLine(ex.ToString());
                        return 1;
                    }
                    m_isStarted = false;
                }
                return 0;
            }

            #endregion

            /// <summary>
            /// Null until StartPrinting creates the helper.
            /// </summary>
            public TextWriter NetListFileStream
            {
                get { return m_netlistFile; }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// The finalizer passes false and closes nothing, since the writers may already have
            /// been finalized by then; only an explicit Dispose closes the file.
            /// </summary>
            private void Dispose(bool wasUser)
            {
                if (wasUser)
                {
                    StopPrinting();
                }
            }

            ~CyNetlistFile()
            {
                Dispose(false);
            }
        }
        #endregion Nested Classes
    }
}
