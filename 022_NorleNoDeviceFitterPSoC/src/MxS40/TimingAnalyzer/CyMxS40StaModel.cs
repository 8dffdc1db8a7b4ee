/*
 * Builds the static timing graph for MxS40 devices and reads register field bits out of
 * configuration sections. Component creation goes through CreateComponent: datapath cells get
 * extra per-port nodes, a fixed list of cells gets generic handling, and every other cell goes to
 * the base class. AddSignalRoutes first builds a route graph from the bitstream. It then parses
 * the design's .route and .pco files, loads the digital route architecture XML and computes
 * per-net delays with CyMxS40RouteModel. Signals whose targets still lack edges are then passed to
 * ConnectRoutedSignal, which resolves placed locations to components through a
 * location-to-component map. The static helpers chain GetConstrainedPorts into ExtractConfigBits,
 * which uses FindSection and CopyFromConfigSection to pack section words into 32-bit values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Placer;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.Router;
using System.Diagnostics;

namespace NorleNo.Device.FitterPSoC.MxS40.TimingAnalyzer
{
    internal class CyMxS40StaModel : CyPkStaModel
    {
        internal const string PEH_LIBRARY_PATH = "dev/psoc6/timing/timing_peh.v.garberia";
        internal const string SEH_LIBRARY_PATH = "dev/psoc6/timing/timing_seh.v.garberia";
        internal const string SEN_LIBRARY_PATH = "dev/psoc6/timing/timing_sen.v.garberia";

        /// <summary>
        /// Netlist and SDF resource paths for the UDB pair; the next pair serves the same role for
        /// the DSI.
        /// </summary>
        internal const string UDBP_NETLIST_PATH = "dev/psoc6/timing/timing_udbpair.v.garberia";
        internal const string UDBP_SDF_PATH = "dev/psoc6/timing/timing_udbpair.sdf.garberia";

        internal const string DSI_NETLIST_PATH = "dev/psoc6/timing/timing_dsipa.v.garberia";
        internal const string DSI_SDF_PATH = "dev/psoc6/timing/timing_dsipa.sdf.garberia";

        /// <summary>
        /// Read once at construction from the clock resource model's divider source clock and
        /// returned unchanged by MasterClockId.
        /// </summary>
        private readonly string m_masterClockId;

        /// <summary>
        /// Configuration bits handed to the liberty model in CreateLibertyModel and to the route
        /// graph built in AddSignalRoutes.
        /// </summary>
        private CyConfigBits m_bitstream;

        /// <summary>
        /// Shared file cache, passed along with the bitstream to both the liberty model and the
        /// route graph.
        /// </summary>
        private readonly CyStaFileCache m_fileCache;

        public CyMxS40StaModel(CyPkDB db, CyStaCondition condition, TextWriter rptFile, CyConfigBits bitstream, CyStaFileCache fileCache)
            : base(db, condition, rptFile)
        {
            m_bitstream = bitstream;
            // The DWR manager must already hold a clock resource model when this model is
            // constructed, because the master clock is fixed here.
            m_masterClockId = DB.DWRMgr.GetResourceModel<ICyClockModel>(CyResourceType.Clock).DividerSourceClockId;
            m_fileCache = fileCache;
        }

        /// <inheritdoc />
        public override CyGraphNode<CyStaNode, CyStaEdge> DefaultClock
        {
            // The bus clock node serves as the default clock for this device family.
            get { return ClkBus; }
        }

        /// <inheritdoc />
        public override string MasterClockId
        {
            get { return m_masterClockId; }
        }

        /// <summary>
        /// Initializes m_params for a design.
        /// This function will update CyStaModel.OperatingCondition if params were loaded
        /// successfully.
        /// </summary>
        public override CyErr InitTimingParams()
        {
            string message;
            // m_params is filled through the out parameter; message receives any loader text but
            // is not used further here.
            CyErr err = CyStaParamUtil.LoadTimingInfo(OperatingCondition, DB.MappedDesign.Chip.DeviceNode, out message, out m_params);

            if (err.IsOk)
            {
                // On success the requested condition is replaced by the one stored in the loaded
                // params, so later reads of OperatingCondition match the data actually in use.
                OperatingCondition = m_params.Condition;
            }

            return err;
        }

        public override ICyStaLibertyModel CreateLibertyModel(ICyLibertyGenerator libFile, CyStaDesign design)
        {
            CyPkChip chip = DB.MappedDesign.Chip;
            CyMxS40StaLibertyModel model = new CyMxS40StaLibertyModel(libFile, design, chip, Params, m_bitstream, m_fileCache);
            // Init runs before the model is returned, so callers always get an initialized liberty
            // model.
            model.Init();
            return model;
        }

        /// <summary>
        /// Allocates the StaComp-specific structures for a netlist element.
        /// Gives each PortDef exactly one corresponding ICyStaNode in its
        /// StaModel.Graph; sub-instances within custom cells are being removed through
        /// a design transform.
        /// </summary>
        /// <param name="comp">Component to create.</param>
        protected override void CreateComponent(CyStaComp comp)
        {
            // Datapaths need per-port nodes beyond the generic ones; the listed cells only need
            // generic handling; any other definition name falls back to the base implementation.
            switch (comp.CompDefName)
            {
                case "datapathcell":
                    CreateDatapath(comp);
                    break;

                case "macrocell":
                case "statuscell":
                case "statusicell":
                case "controlcell":
                case "synccell":
                case "count7cell":
                case "CLK_GEN":
                case "Clock":
                case "clockblockcell":
                case "drqcell":
                case "interrupt":
                case "iocell":
                case "logicalport":
                    CreateGenericFFB(comp);
                    break;

                default:
                    base.CreateComponent(comp);
                    break;
            }
        }

        /// <summary>
        /// Creates the busclk node first and marks it as a clock port, then runs the generic
        /// creation, and finally adds a node for each connected port that still has none. For
        /// example, a connected input with no node after those steps becomes a Target, and a
        /// connected output becomes a Source.
        /// </summary>
        private void CreateDatapath(CyStaComp comp)
        {
            // create node for busclk
            var busClk = comp.GetPort("busclk");
            var busClkNode = Graph.CreateNode(comp, busClk, "." + busClk.Name);
            busClkNode.Data.Kind = CyStaNodeKind.ClockPort;

            CreateGenericFFB(comp);

            // work through the remaining ports
            foreach (var port in comp.Ports.Values)
            {
                // datapaths have no cross-hierarchy connections, so targets are
                // exactly those instances with a connected signal:
                if (port.Signal != null && port.Node == null)
                {
                    // The Node check above skips ports that already received a node in an earlier
                    // step, such as busclk, so each port gets at most one node.
                    var node = Graph.CreateNode(comp, port, "." + port.Name);

                    if (port.Direction == CyDirection.Input ||
                            port.Direction == CyDirection.BiDir)
                    {
                        // Bidirectional ports are treated as targets, the same as inputs.
                        node.Data.Kind = CyStaNodeKind.Target;
                    }
                    else
                    {
                        node.Data.Kind = CyStaNodeKind.Source;
                    }
                }
            }
        }

        /// <summary>
        /// Ignores the D- and D+ pad ports of the USB block.
        /// </summary>
        protected override bool IsIgnoredPort(CyPort port)
        {
            const string COMPDEF_USBIO_CONTROL = "USB";

            var type = port.Comp.CompDef.Name;
            if (type == COMPDEF_USBIO_CONTROL)
            {
                // The component name was checked first, so this cast targets the USB definition
                // type that exposes the two pad port definitions.
                var pa = port.Comp.CompDef as CyCompDefMxS40UsbV1_0;
                if (port.PortDef.Name == pa.UsbDmPad.Name || port.PortDef.Name == pa.UsbDpPad.Name)
                {
                    // Only the D- and D+ pads are ignored; every other USB port is passed to the
                    // base check.
                    return true;
                }
            }

            return base.IsIgnoredPort(port);
        }

        /// <summary>
        /// Connects each target of the <paramref name="signal"/> source using the
        /// computed route delays.
        /// </summary>
        private CyErr ConnectRoutedSignal(CySignal signal, IDictionary<string, CyMxS40RouteModel.CyRouteDelays> routeDelays,
                                          IDictionary<CyLocation, CyStaComp> locToInst)
        {
            // Looks up the signal's computed delays by name and resolves the source instance's
            // placed location to a timing component. It checks that the component has the named
            // port with a signal of the same name. Every routed destination that resolves to a
            // port is then mapped to its delay, and an edge with that delay is added for each
            // non-ignored target that has an entry.
            CyPkChip chip = DB.MappedDesign.Chip;
            CyMxS40RouteModel.CyRouteDelays delays;
            if (!routeDelays.TryGetValue(signal.Name, out delays))
            {
                return new CyErr("No route found for {0}", signal.Name);
            }
            var src = delays.Source;
            // Lookup comp in placement result
            var inst = src.Inst;
            // A location lookup failure for the source aborts the whole signal and returns the
            // lookup error.
            var loc = CyPkSjPcfReader.GetLocation(chip, inst.Block, inst.Row, inst.Col, inst.CompId);
            if (loc.IsNotOk)
            {
                return loc.Error;
            }
            CyStaComp comp;
            CyStaPort port;
            CyStaSignal stsig;
            if (!locToInst.TryGetValue(loc.Value, out comp) ||
                    ((port = comp.GetPort(src.Name)) == null) ||
                    ((stsig = port.Signal) == null))
            {
                return new CyErr("{0}: Source not found: {1}", delays.Net, delays.Source);
            }
            
            // Double check that the signal is as expected
            if (signal.Name != stsig.Name)
            {
                return new CyErr("Route {0}: source {1} does not match {2}", delays.Net, stsig.Name, signal.Name);
            }

            // Maps each resolvable destination port to its routed delay, so targets can be matched
            // to delays by port.
            var portToDelay = new Dictionary<CyStaPort, CyStaDelay>();

            // For each target, there should be a corresponding port descr in delays.
            foreach (var ct in delays.Destinations)
            {
                var src1 = ct.Item1;
                var delay = ct.Item2;


                var inst1 = src1.Inst;
                
                var loc1 = CyPkSjPcfReader.GetLocation(chip, inst1.Block, inst1.Row, inst1.Col, inst1.CompId);
                // A location error on any destination aborts the signal, but a location or port
                // that simply cannot be found is skipped without error.
                if (loc1.IsNotOk)
                {
                    return loc1.Error;
                }
                
                CyStaComp comp1;
                if (locToInst.TryGetValue(loc1.Value, out comp1))
                {
                    var port1 = comp1.GetPort(src1.Name);
                    if (port1 != null)
                    {
                        // Dictionary.Add throws if two destinations resolve to the same port.
                        portToDelay.Add(port1, delay);
                    }
                }
            }

            // Targets with no entry in the delay map get no edge, yet the method still returns Ok,
            // so the caller will not retry them through the unrouted path.
            foreach (var tgt in stsig.Targets.Keys)
            {
                if (IsIgnoredPort(tgt))
                {
                    continue;
                }

                CyStaDelay delay;
                if (portToDelay.TryGetValue(tgt, out delay))
                {
                    Graph.CreateEdge(stsig.Source.Node, tgt.Node, delay, tgt);
                }
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Calls compile only when DEBUG_MXS40_STA is defined; otherwise the calls and their
        /// argument evaluation are removed.
        /// </summary>
        [Conditional("DEBUG_MXS40_STA")]
        private void Log(string fmt, params object[] args)
        {
            var sb = new StringBuilder();
            sb.AppendFormat(fmt, args);
            MsgMgr.WriteLine(sb.ToString());
        }

        /// <summary>
        /// Connects the routed signals
        /// </summary>
        protected override CyErr AddSignalRoutes()
        {
            // Sets up the route inputs in order and returns at the first failing step: the route
            // graph from the bitstream, the router's .route output, the macrocell .pco placements
            // and the digital route architecture XML. Then it computes delays and connects each
            // signal whose targets lack edges.
            CyPkChip chip = DB.MappedDesign.Chip;
            ICyDcDevice dcDevice = chip.DeviceNode;

            /* Create route graph from bitstream */
            CyMxS40GraphModel graph = new CyMxS40GraphModel();
            CyErr err = graph.Init(m_bitstream, DB.MappedDesign.Chip, m_fileCache);
            if (err.IsNotOk)
            {
                return err;
            }

            string routeFilename = CyStaSjInterface.GetDesignName(DB) + ".route";
            CySjRouterOutput sjOutput;
            err = CySjRouterOutput.ParseOutputFile(routeFilename, out sjOutput);
            if (err.IsNotOk)
            {
                return err;
            }

            string pcofile = CyStaSjInterface.GetDesignName(DB) + ".pco";
            // The .pco reader logs to the report file and records the locations of macrocell
            // placements only.
            CyMacrocellPcfReader pcoReader = new CyMacrocellPcfReader(Graph.StaDesign, pcofile);
            pcoReader.Log = ReportFile;
            err = pcoReader.Read();
            if (err.IsNotOk)
            {
                return err;
            }

            CyRouteGraph icg;
            // The stream is read inside a using block so it is disposed on every path, including
            // the early error returns.
            using (Stream stream = GarbeRiaFile.ReadFile(dcDevice.DeviceParams.DigitalRouteArchFile, out err))
            {
                if (err.IsNotOk)
                {
                    return err;
                }

                err = CyRouteGraph.LoadXml(stream, out icg);

                if (err.IsNotOk)
                {
                    return err;
                }
            }

            CyMxS40RouteModel routeModel = new CyMxS40RouteModel(sjOutput, icg, graph, dcDevice.DeviceParams, Params);
            {
                // Delays are keyed by net name, so ToDictionary throws if two computed delays
                // share a net name.
                var routeDelays = routeModel.ComputeDelays().ToDictionary(r => r.Net);
                var locToInst = new Dictionary<CyLocation, CyStaComp>();
                foreach (var comp in Graph.StaDesign.CompMgr)
                {
                    // Macrocells are left out here because their locations come from the .pco
                    // reader below.
                    if (comp.CompDefName == "macrocell" || comp.Location == null)
                    {
                        continue;
                    }

                    locToInst[comp.Location] = comp;
                }
                foreach (var kv in pcoReader.GetLocations())
                {
                    // .pco locations are added last, so they overwrite any component already
                    // stored at the same location.
                    locToInst[kv.Key] = kv.Value;
                }

                foreach (var signal in Graph.StaDesign.SigMgr)
                {
                    var ss = signal.MappedSignal;
                    if (ss == null)
                    {
                        // There's no mapped signal for edge flags etc.
                        if (signal.Source != null && signal.Source.Comp.CompDefName == COMPDEF_CLOCKRESET)
                        {
                            // Connect targets
                            foreach (var kv in signal.Targets)
                            {
                                var tgt = kv.Key;
                                var tns = kv.Value;
                                if (tns.Count > 0 || signal.Source.Node == null || tgt.Node == null)
                                {
                                    continue;
                                }
                                Graph.CreateEdge(signal.Source.Node, tgt.Node, 0, tgt);
                            }
                        }
                        continue;
                    }
                    // Skip any signals that won't actually be used in hardware
                    if ((!ss.IsDigital && !ss.IsGlobalSignal && !ss.IsAnalogClock) || ss.IsConstant ||
                        ss.IsExternalPin || ss.Targets.Count == 0)
                    {
                        if (VerboseLevel >= 3)
                        {
                            ReportFile.WriteLine("Ignoring signal \"{0}\"", ss.Name);
                        }

                        continue;
                    }

                    if (signal.Source == null || ss.Source == null)
                    {
                        if (signal.MappedSignal == null || !signal.MappedSignal.IsConstant)
                        {
                            sta.SignalNoSource(MsgMgr, ExeName, ss.Name);
                        }

                        continue;
                    }

                    // no need to check for a lookup error, since we checked already in CreateDesign
                    var fromNode = signal.Source.Node ?? Graph.GetNodeByPort(ss.Source);
                    if (fromNode == null)
                    {
                        if (!IsIgnoredPort(ss.Source))
                        {
                            sta.InternalWarning(MsgMgr, ExeName,
                                string.Format("Warning: no source node for \"{0}\" (\"{1}\")",
                                              ss.Name, ss.Source.QualifiedName));
                        }
                        continue;
                    }

                    // OK, edges exist for signal
                    var edgeNodes = new Dictionary<CyStaPort, CyGraphEdge<CyStaNode, CyStaEdge>>();
                    foreach (CyGraphEdge<CyStaNode, CyStaEdge> edge in fromNode.OutEdges)
                    {
                        if (edge.Sink.Data.Port != null)
                            edgeNodes[edge.Sink.Data.Port] = edge;
                    }


                    var missingTgts = false;
                    var missingPorts = new List<CyStaPort>();
                    foreach (CyStaPort tgt in signal.Targets.Keys)
                    {
                        if (IsIgnoredPort(tgt))
                        {
                            continue;
                        }

                        // Set for any non-ignored target, even one that already has an edge; it
                        // only gates the warning below.
                        missingTgts = true;
                        if (!edgeNodes.ContainsKey(tgt))
                        {
                            missingPorts.Add(tgt);
                        }
                    }
                    // When every relevant target already has an edge, nothing more is done for
                    // this signal.
                    if (missingPorts.Count == 0)
                    {
                        continue;
                    }

                    err = ConnectRoutedSignal(ss, routeDelays, locToInst);

                    // The routed path is tried first. ConnectUnroutedSignal runs only if that
                    // fails, and global signals are exempt from the warning even when both fail.
                    if (err.IsOk || ConnectUnroutedSignal(ss) || ss.IsGlobalSignal)
                    {
                        continue;
                    }

                    if (missingTgts)
                    {
                        sta.InternalWarning(MsgMgr, ExeName,
                                            string.Format("Signal {0} missing targets: {1}",
                                                          ss.Name, string.Join(", ", missingPorts.Select(t => t.QualifiedName))));
                    }
                }
                return CyErr.Ok;
            }
        }

        protected override CyPkStaRouteModelBase CreateRouteModel()
        {
            // No base route model is supplied; route delays come from the CyMxS40RouteModel built
            // in AddSignalRoutes.
            return null;
        }

        public override CyStaDesignTransform CreateDesignTransform(CyStaDesign design)
        {
            return new CyMxS40StaDesignTransform(this, design, DB);
        }

        /// <summary>
        /// Creates nothing for any component.
        /// </summary>
        protected override void CreateClocks(CyStaComp staComp)
        {
        }

        /// <summary>
        /// Packs the block's address range into words, then maps each bit of every register field
        /// to a lowercased key of prefix, register name, field name and bit index. For example, a
        /// register CTL at block address plus 8 with field EN at offset 3 and width 2 reads
        /// regVals[2] and sets "ctl_en[0]" from bit 3 and "ctl_en[1]" from bit 4.
        /// </summary>
        internal static Dictionary<string, bool> GetConstrainedPorts(IList<CyConfigBitsSection> orderedConfigBits, CyBlockInst blk,
                        string prefix = "")
        {
            uint[] regVals = ExtractConfigBits(orderedConfigBits, blk.Address, blk.Size);

            var retVal = new Dictionary<string, bool>();

            foreach (CyRegister reg in blk.Registers)
            {
                // The word index comes from the register's byte offset in the block divided by 4,
                // so registers are expected inside the block at 4-byte steps.
                uint regVal = regVals[(reg.Address - blk.Address) / 4];
                foreach (CyRegField field in reg.Fields)
                {
                    string fieldName = prefix + reg.Name + "_" + field.Name;
                    fieldName = fieldName.ToLowerInvariant();

                    int width = (int)field.Width;
                    int bit0 = (int)field.Offset;
                    for (int i = 0; i < width; i++)
                    {
                        retVal[string.Format("{0}[{1}]", fieldName, i)] = ((regVal & (1 << (bit0 + i))) != 0);
                    }
                }
            }

            return retVal;
        }

        internal static uint[] ExtractConfigBits(IList<CyConfigBitsSection> orderedConfigBits, uint start, uint byteCount)
        {
            // Rounds the byte count up to whole words, so 10 bytes give 3 words; bytes covered by
            // no section stay zero, and the whole buffer stays zero if no section contains start.
            var buf = new uint[(byteCount + 3) / 4];
            int secIndex = FindSection(orderedConfigBits, start);
            if (secIndex == -1)
            {
                return buf;
            }

            // Walks forward from the section containing start and stops at the first section that
            // begins at or past the end of the requested range.
            while (secIndex < orderedConfigBits.Count)
            {
                CyConfigBitsSection sec = orderedConfigBits[secIndex];
                uint secStart = sec.StartElement.Address + sec.Offset;
                uint secBytes = (uint)(sec.NumWords * sec.BytesPerWord);
                if (secStart >= start + byteCount)
                {
                    break;
                }

                // Example: start 0x100 with 0x20 bytes and a section at 0xF0 of 0x40 bytes gives
                // source offset 0x10, destination offset 0, and a count of min(0x30, 0x20) = 0x20.
                uint copySrcOffset = (secStart < start) ? (uint)((int)start - (int)secStart) : 0;
                uint copyDstOffset = secStart + copySrcOffset - start;
                uint copyByteCount = (uint)Math.Min(secBytes - copySrcOffset, byteCount - copyDstOffset);
                CopyFromConfigSection(sec, copySrcOffset, copyByteCount, buf, copyDstOffset);
                secIndex++;
            }

            return buf;
        }

        /// <summary>
        /// Find an entry in orderedConfigBits that includes the specified address
        /// </summary>
        internal static int FindSection(IList<CyConfigBitsSection> orderedConfigBits, uint address)
        {
            int lo = 0;
            int hi = orderedConfigBits.Count - 1;
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2;
                CyConfigBitsSection cbs = orderedConfigBits[mid];
                uint cbsStart = cbs.StartElement.Address + cbs.Offset;
                // The end is exclusive, so an address equal to cbsEnd belongs to the next section.
                uint cbsEnd = cbsStart + (uint)(cbs.NumWords * cbs.BytesPerWord);
                if (address < cbsStart)
                {
                    hi = mid - 1;
                }
                else if (address >= cbsEnd)
                {
                    lo = mid + 1;
                }
                else
                {
                    return mid;
                }
            }
            return -1;
        }

        internal static void CopyFromConfigSection(CyConfigBitsSection sec, uint srcOffset, uint numBytes, uint[] buf, uint dstOffset)
        {
            int bpw = sec.BytesPerWord; // Bytes per word
            int secBytes = sec.NumWords * bpw;
            // The destination word index is the byte offset rounded up to a whole word.
            int i = (int)(dstOffset + 3) / 4;
            if (srcOffset >= secBytes)
            {
                throw new ArgumentOutOfRangeException("srcOffset");
            }
            // Rejects a range that runs past the section's end or a byte count that is not a
            // multiple of 4.
            if (srcOffset + numBytes > secBytes || numBytes % 4 != 0)
            {
                throw new ArgumentOutOfRangeException("numBytes");
            }
            // Each output word combines 4 / bpw section words, read from the highest index down.
            // With bpw 1, bytes b0 to b3 become b3<<24 | b2<<16 | b1<<8 | b0, so the lowest index
            // lands in the low bits. With bpw 4 no shift happens and one section word is copied as
            // is.
            for (uint srcPos = srcOffset; srcPos < srcOffset + numBytes / bpw; srcPos += (uint)(4 / bpw))
            {
                uint value = 0;
                for (int j = 4 / bpw - 1; j>= 0; j--)
                {
                    if (bpw < 4)
                    {
                        value = value << (8 * bpw);
                    }
                    value = value | sec.GetWord((int)(srcPos + j));
                }
                buf[i++] = value;
            }
        }
        
        /// <summary>
        /// PCF reader that records only macrocell placements as location-to-component pairs and
        /// ignores IO settings, so AddSignalRoutes can resolve macrocell routes.
        /// </summary>
        private class CyMacrocellPcfReader : CySjPcfReader
        {
            readonly Dictionary<CyLocation, CyStaComp> m_locToInst = new Dictionary<CyLocation, CyStaComp>();
            
            public CyMacrocellPcfReader(CyStaDesign design, string filename)
                : base(design, filename) { }

            public IEnumerable<KeyValuePair<CyLocation, CyStaComp>> GetLocations()
            {
                return m_locToInst;
            }

            protected override void ApplySetIo(string[] args, CyStaComp comp)
            {
            }

            protected override void ApplySetLocation(string[] args, CyStaComp comp)
            {
                // Only macrocell location entries with exactly six arguments are used; every other
                // entry is ignored.
                if (comp.CompDefName != "macrocell" || args.Length != 6)
                {
                    return;
                }

                // Invariant culture keeps number parsing independent of locale; int.Parse throws
                // on malformed numbers.
                var fmt = NumberFormatInfo.InvariantInfo;
                int block = int.Parse(args[2], fmt);
                int row = int.Parse(args[3], fmt);
                int[] rc = { int.Parse(args[4], fmt), int.Parse(args[5], fmt) };
                var chip = (CyPkChip) comp.MappedComp.DB.MappedDesign.Chip;

                // Arguments 2 to 5 give the block, the row and a two-value array for the last
                // parameter. A location is stored only when the lookup succeeds, and a later entry
                // at the same location replaces an earlier one.
                var loc = CyPkSjPcfReader.GetLocation(chip, "macrocell", block, row, rc);
                if (loc.IsOk)
                {
                    m_locToInst[loc.Value] = comp;
                }
            }
        }
    }
}
