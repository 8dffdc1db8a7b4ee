namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Device.FitLib.Tools;
    using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Device.FitterPSoC.Common.Mapped;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    internal sealed class CyPkStaRouteRc : CyPkStaRouteModelBase
    {
        /// <summary>
        /// Per-parameter delay table read from the "RouteRC" section of the timing info; the
        /// constructor copies the Late value of each entry it uses into the readonly fields below.
        /// </summary>
        private IDictionary<CyPkRouteRCParam, CyStaDelay> m_timing;
        /// <summary>
        /// Breadth-first work list of (driving jack, arrival delay) pairs; it exists only during
        /// ComputeJackDelays, which creates it and sets it back to null when the route is done.
        /// </summary>
        private Queue<CyNetInfo> m_queue;
        /// <summary>
        /// Wires already traversed in the current route, so that a wire reached again through
        /// another switch is reported as a routing cycle instead of being walked twice.
        /// </summary>
        private IDictionary<CyWire, bool> m_visited;
        /// <summary>
        /// Same dictionary object that ComputeJackDelays returns; TraverseWire writes arrival
        /// delays into it, and a driving jack already present when dequeued again signals a cycle.
        /// </summary>
        private IDictionary<CyJack, double> m_delays;
        /// <summary>
        /// Jack the current route starts from; TraverseWire and BuildChannelRCTree compare jacks
        /// against it so the source is never taken as an end point.
        /// </summary>
        private CyJack m_routeSource;
        /// <summary>
        /// Signal name used in cycle warnings; unlike the other per-route fields it is not cleared
        /// after a route, and it holds "&lt;null&gt;" when the source has no signal.
        /// </summary>
        private string m_signalName;
        /// <summary>
        /// Initial arrival delay given to the source jack at the start of every route.
        /// </summary>
        readonly double m_piInputBufDelay;
        /// <summary>
        /// Added when a channel reaches a pin or source connection, and returned by GetSwitchDelay
        /// for PIBUF jacks.
        /// </summary>
        readonly double m_piOutputBufDelay;
        /// <summary>
        /// Source resistance placed at the root of an RC subtree whose driving jack is a buffer.
        /// </summary>
        readonly double m_srcBufR;
        /// <summary>
        /// HC and HV switch resistance and capacitance, used at the root of a subtree whose driving
        /// jack is such a switch and is not marked NoSwitch.
        /// </summary>
        readonly double m_hcSwitchR;
        readonly double m_hcSwitchC;
        readonly double m_hvSwitchR;
        readonly double m_hvSwitchC;
        /// <summary>
        /// Horizontal channel R and C for a full-length wire; BuildChannelRCTree scales them by the
        /// wire's segment count relative to m_maxHorzWireLength.
        /// </summary>
        readonly double m_Rh;
        readonly double m_Ch;
        /// <summary>
        /// Vertical UDB wire R and C, used unscaled for wires of m_vertRouteLength positions.
        /// </summary>
        readonly double m_Rv;
        readonly double m_Cv;
        /// <summary>
        /// R and C for multi-switch DSI wires with two and three outputs; the constructor sets both
        /// pairs equal to the vertical values.
        /// </summary>
        readonly double m_Rv2;
        readonly double m_Cv2;
        readonly double m_Rv3;
        readonly double m_Cv3;
        /// <summary>
        /// Vertical channel R and C per 96-position section, multiplied by
        /// CyVchanInfo.LengthMultiplier.
        /// </summary>
        readonly double m_Rvc;
        readonly double m_Cvc;
        /// <summary>
        /// Constant added to every scaled Elmore delay, so each channel hop on a path adds it once.
        /// </summary>
        readonly double m_elmoreExtraFudge;
        /// <summary>
        /// Delay that replaces, rather than adds to, the accumulated delay of any jack for which
        /// IsDirectIntDrq is true.
        /// </summary>
        readonly double m_intDrqDelay;
        /// <summary>
        /// Full horizontal channel length in positions: 128 + 32 + 2 = 162, the same as
        /// CyHchanInfo.Length for a wire in a nonzero column.
        /// </summary>
        readonly int m_maxHorzWireLength;
        /// <summary>
        /// Column count of a horizontal channel, used both for channel lengths and for the column
        /// block in HorzWireJackValue.
        /// </summary>
        readonly int m_hcColumns;
        /// <summary>
        /// Position count of UDB and multi-switch DSI wires; positions run from 0 to 97, matching
        /// the 0 and 97 ends chosen in UdbDsiWireJackValue and ExpandRCWire.
        /// </summary>
        readonly int m_vertRouteLength;

        /// <summary>
        /// All electrical values come from the Late entries of the RouteRC table, while the channel
        /// geometry (128 columns, 98 vertical positions) is fixed here rather than read from timing
        /// data.
        /// </summary>
        public CyPkStaRouteRc(CyStaTimingInfo timing, CyPkDesignMapped design, TextWriter report)
            : base(design, report)
        {
            m_timing = timing.GetParamDict<CyPkRouteRCParam>("RouteRC");
            m_piInputBufDelay = m_timing[CyPkRouteRCParam.PI_Input].Late;
            m_piOutputBufDelay = m_timing[CyPkRouteRCParam.PI_Output].Late;
            m_srcBufR = m_timing[CyPkRouteRCParam.Source_R].Late;
            m_hcSwitchR = m_timing[CyPkRouteRCParam.HC_Switch_R].Late;
            m_hcSwitchC = m_timing[CyPkRouteRCParam.HC_Switch_C].Late;
            m_hvSwitchR = m_timing[CyPkRouteRCParam.HV_Switch_R].Late;
            m_hvSwitchC = m_timing[CyPkRouteRCParam.HV_Switch_C].Late;
            m_Rh = m_timing[CyPkRouteRCParam.Horz_R].Late;
            m_Ch = m_timing[CyPkRouteRCParam.Horz_C].Late;
            m_Rv = m_timing[CyPkRouteRCParam.Vert_R].Late;
            m_Cv = m_timing[CyPkRouteRCParam.Vert_C].Late;
            m_Rv2 = m_Rv;
            m_Cv2 = m_Cv;
            m_Rv3 = m_Rv;
            m_Cv3 = m_Cv;
            m_Rvc = m_timing[CyPkRouteRCParam.VC_R].Late;
            m_Cvc = m_timing[CyPkRouteRCParam.VC_C].Late;
            m_elmoreExtraFudge = m_timing[CyPkRouteRCParam.ElmoreExtraFudge].Late;
            m_intDrqDelay = m_timing[CyPkRouteRCParam.IntDrq].Late;
            m_hcColumns = 128;
            m_maxHorzWireLength = m_hcColumns + 32 + 2;
            m_vertRouteLength = 98;
        }

        /// <summary>
        /// Extra delay for crossing a switch from a jack of the given type; only PIBUF contributes
        /// (the output-buffer delay), and every other type returns 0.
        /// </summary>
        double GetSwitchDelay(JackType type)
        {
            switch (type)
            {
                case JackType.PIBUF:
                    return m_piOutputBufDelay;
                case JackType.INTERNALMUX:
                    return 0.0;
                case JackType.HSEGBUF:
                case JackType.VSEGBUF:
                    return 0.0;
                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// Runs one breadth-first route from source and returns the arrival delay recorded at each
        /// reached jack, including the source itself, which gets the input-buffer delay. If the
        /// source has no wire, a warning is raised and an empty map is returned. The shared fields
        /// are reinitialised on entry and cleared on exit.
        /// </summary>
        public override IDictionary<CyJack, double> ComputeJackDelays(CyJack source)
        {
            IDictionary<CyJack, double> result = new Dictionary<CyJack, double>();
            m_routeSource = source;
            m_visited = new CyDictionary<CyWire, bool>();
            m_queue = new Queue<CyNetInfo>();
            m_delays = result;
            // Captured once per route so that warnings raised deep inside the RC tree build can
            // name the signal.
            m_signalName = source.Signal != null ? source.Signal.Name : "<null>";

            DebugPrint("ROUTE SIGNAL: {0} Source=\"{1}\"", GetSignalName(source.Signal), source.Name);
            if (source.Wire != null)
            {
                // Every route starts at the PI_Input delay, whatever the type of the source jack.
                m_queue.Enqueue(new CyNetInfo(source, m_piInputBufDelay));
                this.DebugPrint("ENQUEUE: " + m_queue.Peek());
            }
            else
            {
                sta.InternalWarning(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName,
                    "Jack does not have connected wire: " + source.Name);
            }

            // Each dequeued wire may enqueue further jacks; jacks on already visited wires are
            // filtered before enqueueing and reported if they still arrive, so the loop ends once
            // no new wire is reached.
            while (m_queue.Count > 0)
            {
                CyNetInfo wireInfo = m_queue.Dequeue();
                this.DebugPrint("DEQUEUE: " + wireInfo);
                this.TraverseWire(wireInfo);
            }

            DebugPrint("ROUTE DONE" + Environment.NewLine);

            // Drops per-route references; the result stays reachable only through the returned
            // map.
            m_visited = null;
            m_queue = null;
            m_delays = null;
            m_routeSource = null;

            return result;
        }

        /// <summary>
        /// Handles one queued wire: checks whether its jack is an end point, detects cycles,
        /// records the arrival delay, then collects the jacks reached through the wire and enqueues
        /// them. The order matters, because end points must be recognised before they would be
        /// rejected as non-output jacks.
        /// </summary>
        void TraverseWire(CyNetInfo wireInfo)
        {
            var app = CyApp.GetCurrentApp();

            CyJack sourceJack = wireInfo.SourceJack;
            JackType sourceJackType = wireInfo.SourceType;

            CyWire sourceWire = wireInfo.Wire;
            WireType sourceWireType = GetWireType(sourceWire);

            double curDelay = wireInfo.Delay;

            // An input PI buffer other than the route source is an end point: its delay is
            // recorded and nothing beyond it is followed. An output PI buffer reached here is
            // reported instead.
            if (sourceJack != m_routeSource && sourceJackType == JackType.PIBUF)
            {
                if (sourceJack.IsInput)
                {
                    m_delays[sourceJack] = curDelay;
                }
                else
                {
                    sta.RouteFoundPIOutput(CyFitter.DsFitMsgMgr, app.ExecutableName, sourceJack.Name, GetSignalName(sourceJack.Signal));
                }
                return;
            }

            // Only output jacks drive a wire; reaching any other jack is reported and ends this
            // branch of the route.
            if (!sourceJack.IsOutput)
            {
                sta.RouteFoundInput(CyFitter.DsFitMsgMgr, app.ExecutableName, sourceJack.Name, GetSignalName(sourceJack.Signal));
                return;
            }

            // A driving jack that already has a delay was reached twice; it is reported as a cycle
            // and keeps its first, breadth-first delay.
            if (m_delays.ContainsKey(sourceJack))
            {
                sta.RoutingCycle(CyFitter.DsFitMsgMgr, app.ExecutableName, sourceJack.Name, GetSignalName(sourceJack.Signal));
                return;
            }

            // Recording happens before the wire check, so a jack reached on an already visited
            // wire still gets a delay entry before the cycle is reported.
            m_delays[sourceJack] = curDelay;

            if (m_visited.ContainsKey(sourceWire))
            {
                sta.RoutingCycle(CyFitter.DsFitMsgMgr, app.ExecutableName, sourceJack.Name, m_signalName);
                return;
            }
            m_visited[sourceWire] = true;

            // Figure out which RC model we should use, and what source position to use when generating it
            bool traverseChannel;
            // Buffers and HC/HV switches drive a channel and use the RC model. NONE and
            // INTERNALMUX use the local model, except on a DSIIN2 wire that holds a jack owned by
            // a CyPkDsiSwitch: that jack becomes the excitation point for the RC model, while the
            // delay already recorded stays under the original jack.
            switch (sourceJackType)
            {
                case JackType.PIBUF:
                case JackType.HSEGBUF:
                case JackType.VSEGBUF:
                // Traverse channel when source is a segmentation buffer.
                // Assuming that segmentation buffers jack positions are buffers' V positions in vertical channels
                // and buffers' H positions in horizontal channels.
                    traverseChannel = true;
                    break;
                case JackType.HCSWITCH:
                case JackType.HVSWITCH:
                    traverseChannel = true;
                    break;
                case JackType.NONE:
                case JackType.INTERNALMUX:
                    traverseChannel = false;
                    if (sourceWireType == WireType.DSIIN2)
                    {
                        foreach (CyJack jack in sourceWire)
                        {
                            CyPkDsiSwitch sw = jack.Owner as CyPkDsiSwitch;
                            if (sw != null)
                            {
                                // found connected DSI bus switch
                                sourceJack = jack;
                                traverseChannel = true;
                                break;
                            }
                        }
                    }
                    break;
                default:
                    traverseChannel = false;
                    break;
            }

            // Keyed by jack; Dictionary.Add throws ArgumentException if the same jack is collected
            // twice for one wire.
            var sinks = new Dictionary<CyJack, double>();

            // Derive the list of sinks from the source wire's connections
            if (traverseChannel && sourceWireType != WireType.INTERNAL && sourceWireType != WireType.NONE)
            {
                // Each yielded pair is a tree output jack and its Elmore delay from sourceJack,
                // which is added to the arrival delay; for example, a curDelay of 1.2 and an entry
                // of 0.3 give a swDelay of 1.5. Outputs that are not switch-box inputs are pin or
                // source connections and also get the PI output buffer delay.
                IEnumerable<KeyValuePair<CyJack, double>> rcDelays = this.ChannelRCDelay(sourceJack);
                // The RC computation uses one jack as the "excitation" for the wire.
                // Get the attached jacks and add them to the search queue.
                foreach (var kv in rcDelays)
                {
                    CyJack jack = kv.Key;
                    double swDelay = curDelay + kv.Value;

                    // An input jack of a switch box leads to other wires; far-side jacks whose
                    // wire was already visited are dropped here, before they are enqueued.
                    if (jack.IsInput && jack.Owner is CySwitchBox)
                    {
                        // connection is via a directional switch
                        foreach (CyJack sw in FindOtherSide(jack))
                        {
                            if (m_visited.ContainsKey(sw.Wire))
                            {
                                continue;
                            }

                            double swDelay2 = swDelay;
                            var jt = GetJackType(jack);
                            // The type tested is that of the near-side jack, and of the buffer
                            // types only PIBUF adds a nonzero value.
                            if (jt == JackType.PIBUF || jt == JackType.HSEGBUF || jt == JackType.VSEGBUF)
                            {
                                swDelay2 += GetSwitchDelay(jt);
                            }

                            sinks.Add(sw, swDelay2);
                        }
                    }
                    else
                    {
                        // must be pin or source connection
                        sinks.Add(jack, swDelay + m_piOutputBufDelay);
                    }
                }
            }
            else
            {
                // wire is actually a set of local connections. Make a (pessimistic) assumption and just route
                // through all of them.
                foreach (CyJack jack in sourceWire)
                {
                    // Local model: every jack on the wire is examined. A switch-box jack that is a
                    // directional output feeds into this wire and is not followed, while the
                    // source jack itself is skipped without a message.
                    JackType jackType = GetJackType(jack);

                    if (jack.Owner is CySwitchBox)
                    {
                        bool isDirectional = IsJackDirectional(jackType);
                        if (isDirectional && jack.Direction == CyDirection.OUT)
                        {
                            if (jack == sourceJack)
                            {
                                continue;
                            }
                            DebugPrint("   Not following through output switch {0}", jack.Name);
                        }
                        else
                        {
                            IList<CyJack> otherJacks = FindOtherSide(jack);
                            foreach (CyJack sw in otherJacks)
                            {
                                if (m_visited.ContainsKey(sw.Wire))
                                {
                                    continue;
                                }
                                    
                                // Crossing a local switch adds only GetSwitchDelay and no RC
                                // delay.
                                sinks.Add(sw, curDelay + GetSwitchDelay(jackType));
                            }
                        }
                    }
                    else if (jack != sourceJack)
                    {
                        // Any other output jack is a second driver on the wire and is reported,
                        // except on a DSIIN2 wire whose driving jack belongs to a box that carries
                        // nothing.
                        if (jack.Direction == CyDirection.OUT)
                        {
                            bool bogusDSI = sourceWireType == WireType.DSIIN2
                                && sourceJack.Owner is CyBox && ((CyBox) sourceJack.Owner).Carrying == null;
                            if(!bogusDSI)
                                sta.RouteFoundOutput(CyFitter.DsFitMsgMgr, app.ExecutableName, jack.Name, GetSignalName(sourceJack.Signal));
                        }
                        else
                        {
                            // Non-switch inputs are enqueued with the unchanged delay;
                            // TraverseWire then records them as end points or reports them.
                            sinks.Add(jack, curDelay);
                        }
                    }
                }
            }

            foreach (var kv in sinks)
            {
                // For a jack that IsDirectIntDrq accepts, the fixed IntDrq delay replaces the
                // accumulated value instead of being added to it.
                double newDelay = IsDirectIntDrq(kv.Key) ? m_intDrqDelay : kv.Value;
                CyNetInfo wi = new CyNetInfo(kv.Key, newDelay);
                DebugPrint("ENQUEUE: " + wi);
                m_queue.Enqueue(wi);
            }
        }

        /// <summary>
        /// Returns an empty string for a missing signal so that warning messages can still be
        /// built.
        /// </summary>
        static string GetSignalName(CySignal signal)
        {
            return signal != null ? signal.Name : string.Empty;
        }

        /// <summary>
        /// Immutable queue entry pairing a driving jack with its arrival delay; the jack type is
        /// computed once at construction, while Wire reads the jack's current wire on every access.
        /// </summary>
        sealed class CyNetInfo
        {
            readonly CyJack m_sourceJack;
            readonly JackType m_sourceType;
            readonly double m_delay;

            public CyJack SourceJack { get { return m_sourceJack; } }

            public JackType SourceType { get { return m_sourceType; } }

            public double Delay { get { return m_delay; } }

            public CyWire Wire { get { return m_sourceJack.Wire; } }

            public CyNetInfo(CyJack sourceJack, double delay)
            {
                m_sourceJack = sourceJack;
                m_sourceType = CyPkStaRouteRc.GetJackType(sourceJack);
                m_delay = delay;
            }

            public override string ToString()
            {
                // The doubled braces produce literal braces in the formatted text.
                return string.Format("{{WireInfo: wire=\"{0}\" src=\"{1}\" ({2}) delay={3}}}",
                    Wire.Name,
                    SourceJack.Name,
                    SourceType,
                    Delay);
            }
        }

        /// <summary>
        /// Builds the RC tree excited at source and yields, for each tree output, its jack and its
        /// Elmore delay scaled by 1e9 plus m_elmoreExtraFudge; for example, a Tdi of 2.5e-10 with a
        /// fudge of 0.1 yields 0.25 + 0.1 = 0.35. Because this is an iterator, nothing runs, not
        /// even the tree build, until the caller starts enumerating.
        /// </summary>
        IEnumerable<KeyValuePair<CyJack, double>> ChannelRCDelay(CyJack source)
        {
            JackType sourceJackType = GetJackType(source);

            // Fresh for each tree and separate from m_visited; it only stops recursion from
            // entering the same (wire, index) twice within this one tree.
            IDictionary<CyRCRouteWire, bool> visited = new Dictionary<CyRCRouteWire, bool>();
            var rcTree = this.BuildChannelRCTree(source, source, -1, -1, false, visited, 0);

            string treePrint = rcTree.Print();
            if (treePrint.Length > 0)
            {
                DebugPrint("Net model starting at \"{0}\":\n{1}", source.Name, treePrint);
            }

            // the rc tree model generates the waveform for when the signal starts at 1/2 Vd
            // in order to match the standard timing model delay computation
            // we should use 0.5 as the threshold.

            DebugPrint("OUTPUTS: name,min,elmore,max");

            foreach (var kv in rcTree.Outputs)
            {
                string outName = kv.Key;
                CyRCTreeOutput output = kv.Value;
                // Each output carries the jack it was created for in Data, as set by
                // CyRCTreeNodeOut in BuildChannelRCTree.
                var jack = (CyJack)output.Data;

                // TDmin = S * 0.693, TDmax = T - S

                double min, max;
                // The min and max delays are only printed for comparison; the value yielded to the
                // route is the Elmore delay.
                rcTree.GetDelay(outName, 0.5, out min, out max);
                min *= 1.0e+9;
                max *= 1.0e+9;
                double elmore = output.Tdi * 1.0e+9 + m_elmoreExtraFudge;

                DebugPrint("OUTPUT \"{0}\",{1},{2},{3}", jack.Name, min, elmore, max);

                KeyValuePair<CyJack, double> fo = new KeyValuePair<CyJack, double>(jack, elmore);
                yield return fo;
            }
        }


        /// <summary>
        /// Recursively builds the RC subtree seen from source on its wire. wireIdx tells apart the
        /// indexed instances of a DSI wire (-1 when none applies), a sourcePos of -1 means the
        /// position is computed from the wire's position function, and noSwitch leaves out switch
        /// capacitance and resistance at this root. It returns an output leaf for a reached input
        /// buffer, a zero CyRCTreeNodeC for an already visited key or an unknown wire type, and
        /// otherwise the combined tree for the wire.
        /// </summary>
        CyRCTreeNode1Port BuildChannelRCTree(CyJack routeSource, CyJack source, int wireIdx,
            int sourcePos, bool noSwitch, IDictionary<CyRCRouteWire, bool> visited, int depth)
        {
            // Indentation for the debug output only, one space per recursion level.
            var spaceArray = new char[depth];
            int x;
            for (x = 0; x < spaceArray.Length; ++x)
            {
                spaceArray[x] = ' ';
            }

            string indent = new string(spaceArray);

            JackType sourceJackType = GetJackType(source);
            bool sourceIsBuffer = IsJackBuffer(sourceJackType);
            WireType wireType = GetWireType(source.Wire);

            DebugPrint(indent + "SUBTREE source=\"{0}\" ({1})", source.Name, sourceJackType);

            // Input buffers other than the route source end the subtree as named outputs; these
            // are the points ChannelRCDelay later reports delays for.
            if (source != routeSource && source.IsInput && sourceIsBuffer)
            {
                DebugPrint(indent + "END SUBTREE : Created output for \"{0}\"", source.Name);
                return new CyRCTreeNodeOut(source.Name, source);
            }

            // avoid re-visiting root source / buffers that drive it
            var rcWireInfo = new CyRCRouteWire(source.Wire, wireIdx);
            // The key is (wire, index), so a DSI wire can be entered once per index; a revisit
            // becomes a zero CyRCTreeNodeC so the tree stays finite.
            if (visited.ContainsKey(rcWireInfo))
            {
                if(EnableRouteCycleWarning)
                {
                    var app = CyApp.GetCurrentApp();
                    sta.RoutingCycle(CyFitter.DsFitMsgMgr, app.ExecutableName, source.Name, m_signalName);
                }
                DebugPrint(indent + "END SUBTREE : Already visited wire \"{0}\"", rcWireInfo);
                return new CyRCTreeNodeC(0.0);
            }
            visited[rcWireInfo] = true;

            double baseR = 0.0;
            double baseC = 0.0;

            // compute wire length and parameters
            int length;
            bool directionalSwitchModel = false;
            bool oneSwitchModel = false;
            JackPositionFunc jackPosFunc;

            // Picks, per wire type, the number of positions, the function placing jacks along the
            // wire, and the total R and C spread over its segments.
            switch (wireType)
            {
                case WireType.UDB:
                    {
                        length = this.m_vertRouteLength;
                        jackPosFunc = UdbDsiWireJackValue;

                        baseR = m_Rv;
                        baseC = m_Cv;
                        break;
                    }

                case WireType.DSIIN2:
                case WireType.DSIOUT2:
                    {
                        directionalSwitchModel = true;

                        // A wireIdx of 0 or more means the wire is entered as one of a DSI
                        // switch's indexed wires and is modelled like a UDB wire; -1 means a
                        // one-position stub with zero R and C where every jack sits at position 0.
                        if (wireIdx >= 0)
                        {
                            // has more than one DSI switch
                            length = this.m_vertRouteLength;
                            jackPosFunc = UdbDsiWireJackValue;

                            baseR = m_Rv2;
                            baseC = m_Cv2;
                        }
                        else
                        {
                            length = 1;
                            jackPosFunc = jack => 0;
                            oneSwitchModel = true;
                        }
                        break;
                    }

                case WireType.DSIOUT3:
                    {
                        directionalSwitchModel = true;

                        if (wireIdx >= 0)
                        {
                            // actually has more than one DSI switch, 3 output DSI
                            length = this.m_vertRouteLength;
                            jackPosFunc = UdbDsiWireJackValue;

                            baseR = m_Rv3;
                            baseC = m_Cv3;
                        }
                        else
                        {
                            // Just one switch
                            length = 1;
                            jackPosFunc = jack => 0;
                            oneSwitchModel = true;
                        }
                        break;
                    }

                case WireType.HC:
                    {
                        var wireInfo = new CyHchanInfo(source.Wire, m_hcColumns);
                        DebugPrint(indent + " " + wireInfo);
                        length = wireInfo.Length;
                        jackPosFunc = j => HorzWireJackValue(j, wireInfo);
                        // Scaled by the wire's segments over a full wire's segments: a column-0
                        // wire has length 145, so R = Rh * 144 / 161, while a nonzero-column wire
                        // of length 162 gets the full Rh.
                        baseR = m_Rh * (length - 1) / (m_maxHorzWireLength - 1);
                        baseC = m_Ch * (length - 1) / (m_maxHorzWireLength - 1);
                        break;
                    }

                case WireType.VC:
                    {
                        var wireInfo = new CyVchanInfo(source.Wire, this.ChipParams);
                        DebugPrint(indent + " " + wireInfo);
                        length = wireInfo.Length;
                        jackPosFunc = j => VertWireJackValue(j, wireInfo);
                        // Scaled by the number of 96-position sections the vertical piece spans.
                        baseR = m_Rvc * wireInfo.LengthMultiplier;
                        baseC = m_Cvc * wireInfo.LengthMultiplier;
                        break;
                    }

                // An unknown wire type adds no outputs and contributes only a zero CyRCTreeNodeC
                // to the parent.
                default:
                    {
                        var app = CyApp.GetCurrentApp();
                        sta.InternalWarning(CyFitter.DsFitMsgMgr, app.ExecutableName,
                            string.Format(CultureInfo.InvariantCulture,
                                "Unknown wire type {0} for wire \"{1}\" in route for \"{2}\", ignoring.",
                                wireType, source.Wire.Name, source.Signal.Name)
                        );
                        return new CyRCTreeNodeC(0.0);
                    }
            }

            // Denominator for each piece's share of baseR and baseC: a piece spanning restPos
            // positions gets restPos / segments of the totals.
            int segments = length - 1;
            // Recursive calls pass the starting point computed by ExpandRCWire; only the top call
            // and records without a given start fall back to the position function.
            if (sourcePos == -1)
            {
                sourcePos = jackPosFunc(source);
            }

            DebugPrint(indent + " wire=\"{0}\" idx={1} ({2}) R={3} C={4} srcpos={5} len={6}",
                source.Wire.Name, wireIdx, wireType, baseR, baseC, sourcePos, length);

            // ExpandRCWire fills these with the jacks to recurse into and with jacks of
            // unrecognised types that end as plain outputs.
            var connectJacks = new List<CyJackRecord>();
            var unknownJacks = new List<CyJack>();
            // first, collect all associated jacks
            ExpandRCWire(source, directionalSwitchModel, oneSwitchModel, visited, jackPosFunc, connectJacks, unknownJacks);
            // sort by position in wire
            connectJacks.Sort();

            // group into left and right (up and down) jacks
            var leftJacks = new List<CyJackRecord>();
            var rightJacks = new List<CyJackRecord>();
            // A jack at exactly the source position goes to the right list.
            GroupJacks(sourcePos, connectJacks, leftJacks, rightJacks);

            if (VerboseLevel >= 4)
            {
                DebugPrint(indent + " {0} left/top jacks:", leftJacks.Count);
                foreach (CyJackRecord jr in leftJacks)
                {
                    DebugPrint(indent + "  {0} pos={1} srcpos={2} wireIdx={3}", jr.Jack.Name, jr.Position, jr.SrcPosition, jr.DsiWireIdx);
                }
                DebugPrint(indent + " {0} (source) pos={1}", source.Name, sourcePos);
                DebugPrint(indent + " {0} right/bottom jacks:", rightJacks.Count);
                foreach (CyJackRecord jr in rightJacks)
                {
                    DebugPrint(indent + "  {0} pos={1} srcpos={2} wireIdx={3}", jr.Jack.Name, jr.Position, jr.SrcPosition, jr.DsiWireIdx);
                }
            }

            // The left side is built from the far end (position 0) inward: each step adds the wire
            // piece since the previous jack with AddURCSegment, then joins that jack's subtree to
            // the tree so far with CyRCTreeNodeP. Example: sourcePos 10, left jacks at 3 and 7, 97
            // segments give pieces 3/97, the subtree at 3, 4/97, the subtree at 7, then 3/97 up to
            // the source.
            CyRCTreeNode1Port leftTree = new CyRCTreeNodeC(0.0);

            int havePos = 0;
            for (int jidx = 0; jidx < leftJacks.Count; ++jidx)
            {
                CyJackRecord jr = leftJacks[jidx];
                int restPos = jr.Position - havePos;

                if (restPos > 0)
                {
                    double ratio = (double)restPos / segments;
                    leftTree = AddURCSegment(leftTree, baseR * ratio, baseC * ratio, restPos, segments, indent);
                }

                CyRCTreeNode1Port subTree = this.BuildChannelRCTree(routeSource, jr.Jack,
                    jr.DsiWireIdx, jr.SrcPosition, jr.NoSwitch, visited, depth + 1);
                leftTree = new CyRCTreeNodeP(subTree, leftTree);
                havePos = jr.Position;
            }

            {
                int restPos = sourcePos - havePos;
                if (restPos > 0)
                {
                    double ratio = (double)restPos / segments;
                    leftTree = AddURCSegment(leftTree, baseR * ratio, baseC * ratio, restPos, segments, indent);
                }
            }

            DebugPrint(indent + " left/right split here. right side will be printed backwards (end to source)");

            CyRCTreeNode1Port rightTree = new CyRCTreeNodeC(0.0);
            // The right side mirrors this from the last position back to the source. Example:
            // length 98, source at 10 and one right jack at 40 give pieces 57/97 and 30/97, with
            // the subtree joined at 40.
            havePos = length - 1; // since we're going backwards, we're at the END

            for (int jidx = rightJacks.Count - 1; jidx >= 0; --jidx)
            {
                CyJackRecord jr = rightJacks[jidx];
                int restPos = havePos - jr.Position;

                if (restPos > 0)
                {
                    double ratio = (double)restPos / segments;
                    rightTree = AddURCSegment(rightTree, baseR * ratio, baseC * ratio, restPos, segments, indent);
                }

                CyRCTreeNode1Port subTree = this.BuildChannelRCTree(routeSource, jr.Jack,
                    jr.DsiWireIdx, jr.SrcPosition, jr.NoSwitch, visited, depth + 1);
                rightTree = new CyRCTreeNodeP(subTree, rightTree);
                havePos = jr.Position;
            }

            {
                int restPos = havePos - sourcePos;
                if (restPos > 0)
                {
                    double ratio = (double)restPos / segments;
                    rightTree = AddURCSegment(rightTree, baseR * ratio, baseC * ratio, restPos, segments, indent);
                }
            }

            // Both sides meet at the source position.
            CyRCTreeNode1Port cur = new CyRCTreeNodeP(leftTree, rightTree);

            // if I am not a buffer, insert my switch R here.
            if (!sourceIsBuffer && !noSwitch)
            {
                // Only HCSWITCH and HVSWITCH roots have a switch capacitance; NaN marks every
                // other type, which gets none.
                double c = double.NaN;
                switch (sourceJackType)
                {
                    case JackType.HCSWITCH:
                        c = m_hcSwitchC;
                        break;

                    case JackType.HVSWITCH:
                        c = m_hvSwitchC;
                        break;
                }

                if (!double.IsNaN(c))
                {
                    cur = new CyRCTreeNodeP(new CyRCTreeNodeC(c), cur);
                }
            }

            // at root, insert R source
            double srcR = -1.0;
            // Buffers get the buffer source resistance; a non-buffer root gets the HV switch
            // resistance for HVSWITCH and the HC switch resistance for any other type, and a
            // noSwitch root gets none, marked by -1.
            if (sourceIsBuffer)
            {
                srcR = m_srcBufR;
            }
            else if (!noSwitch)
            {
                if (sourceJackType == JackType.HCSWITCH)
                {
                    srcR = m_hcSwitchR;
                }
                else if (sourceJackType == JackType.HVSWITCH)
                {
                    srcR = m_hvSwitchR;
                }
                else
                {
                    srcR = m_hcSwitchR;
                }
            }
            if (srcR >= 0.0)
            {
                DebugPrint(indent + " Source resistance {0}", srcR);
                // The source resistance wraps the whole subtree, so every output beneath this root
                // sees it.
                cur = new CyRCTreeNodeWT(new CyRCTreeNodeR(srcR), cur);
            }

            // Unrecognised jacks are joined at the root, after the source resistance, as outputs
            // named after the jack.
            if (unknownJacks.Count > 0)
            {
                DebugPrint(indent + " {0} Extra/unrecognized jacks added as outputs:", unknownJacks.Count);
                foreach (CyJack unknj in unknownJacks)
                {
                    DebugPrint(indent + "  {0}", unknj.Name);
                    cur = new CyRCTreeNodeP(cur, new CyRCTreeNodeOut(unknj.Name, unknj));
                }
            }

            DebugPrint(indent + "END SUBTREE");

            return cur;
        }

        /// <summary>
        /// Collects the jacks of source's wire that the RC tree should recurse into, each with its
        /// position on this wire, the starting position on its own wire and a DSI index. isDsiWire
        /// selects DSI handling and isDsiStub the one-position case. Jacks whose (wire, index) key
        /// is already visited are left out, except non-switch jacks of a stub.
        /// </summary>
        void ExpandRCWire(CyJack source, bool isDsiWire, bool isDsiStub, IDictionary<CyRCRouteWire, bool> visited, JackPositionFunc jackPosFunc,
            List<CyJackRecord> outputJacks, List<CyJack> unknownJacks)
        {
            if (isDsiWire)
            {
                // The cast chain requires the wire to be owned by a CyPkBus whose owner sits at a
                // CyPkDsiLocation. rootPos is 0 on even rows and the last position, 97, on odd
                // rows.
                var root = (CyPkDsiLocation)((CyPkBus)source.Wire.Owner).Owner.Location;
                int rootPos = root.RowId % 2 == 0 ? 0 : m_vertRouteLength - 1;

                if (isDsiStub)
                {
                    // Stub: every jack sits at position 0 with NoSwitch set, and DSI switch jacks
                    // carry their wire index and start at the root end of their own wire.
                    foreach (CyJack jack in source.Wire)
                    {
                        var s = jack.Owner as CyPkDsiSwitch;

                        int jackWireIdx = -1;
                        int jackPos = 0;
                        if (s != null)
                        {
                            // DSIIN2 or DSIOUT2/3 routed to pass through DSI
                            jackWireIdx = GetDsiWireIdx(jack);
                            jackPos = rootPos;
                        }
                        else if (jack == source || (IsJackBuffer(GetJackType(jack)) && !jack.IsInput))
                        {
                            // skip original jack and lone DSI output buffers
                            continue;
                        }

                        var rcWireInfo = new CyRCRouteWire(jack.Wire, jackWireIdx);
                        if (s == null || !visited.ContainsKey(rcWireInfo))
                        {
                            outputJacks.Add(new CyJackRecord(jack, 0, jackPos, jackWireIdx, true/*dsiStub, position at 0 == nosw*/));
                        }
                    }
                }
                else
                {
                    // Multi-switch DSI wire: the source must be a DSI switch, otherwise nothing is
                    // collected.
                    CyPkDsiSwitch sourceDsi = source.Owner as CyPkDsiSwitch;
                    if (sourceDsi == null)
                    {
                        // should not happen
                        return;
                    }
                    // A jack index outside the MJack range has no other end, so the wire has
                    // nothing more to expand.
                    if (source.JackIdx < 0 || source.JackIdx >= sourceDsi.SwitchPattern.NumMJacks)
                    {
                        // Source is EXT or CNTL, so we have no other end. This is a one-jack wire.
                        // It is a stub so return.
                        return;
                    }

                    // add in pass-through stub
                    IList<CyJack> otherSide = FindOtherSide(source);

                    foreach (CyJack jack in otherSide)
                    {
                        // The starting point on the far wire is the source's position computed in
                        // the horizontal channel model of that far wire.
                        int wire1SrcPos = HorzWireJackValue(source, new CyHchanInfo(jack.Wire, m_hcColumns));
                        var rcWireInfo1 = new CyRCRouteWire(jack.Wire, -1);

                        int wire1Pos = jackPosFunc(jack);
                        if (!visited.ContainsKey(rcWireInfo1))
                        {
                            outputJacks.Add(new CyJackRecord(jack, wire1Pos, wire1SrcPos, -1));
                        }
                    }

                    var rcWireInfo2 = new CyRCRouteWire(source.Wire, -1);
                    if (!visited.ContainsKey(rcWireInfo2))
                    {
                        // The source is added again at the root end with index -1 and NoSwitch
                        // set, so the recursion enters the same wire as a stub under a different
                        // key.
                        outputJacks.Add(new CyJackRecord(source, rootPos, 0, -1, true/*passThru, position at 0 == nosw*/));
                    }
                }
            }
            else
            {
                foreach (CyJack jack in source.Wire)
                {
                    JackType jackType = GetJackType(jack);

                    // For HC and HV switch jacks, the far-side jacks become records; vcX is where
                    // the switch sits on the far wire, computed with the far wire type's position
                    // function applied to the near jack, and far DSI wires also get an index.
                    if (jackType == JackType.HCSWITCH || jackType == JackType.HVSWITCH)
                    {
                        // these will be attached to the octile around the jack
                        // so the RC view is equivalent.
                        IList<CyJack> otherSide = FindOtherSide(jack);
                        foreach (CyJack j in otherSide)
                        {
                            int vcX = 0;
                            WireType swWireType = GetWireType(j.Wire);
                            int vcWireIdx = -1;
                            // Any other far-wire type leaves vcX at 0 and the index at -1.
                            switch (swWireType)
                            {
                                case WireType.UDB:
                                    vcX = UdbDsiWireJackValue(jack);
                                    break;
                                case WireType.DSIIN2:
                                case WireType.DSIOUT2:
                                case WireType.DSIOUT3:
                                    vcX = UdbDsiWireJackValue(jack);
                                    vcWireIdx = GetDsiWireIdx(j);
                                    break;
                                case WireType.HC:
                                    vcX = HorzWireJackValue(jack, new CyHchanInfo(j.Wire, m_hcColumns));
                                    break;
                                case WireType.VC:
                                    vcX = VertWireJackValue(jack, new CyVchanInfo(j.Wire, this.ChipParams));
                                    break;
                            }

                            var rcWireInfo = new CyRCRouteWire(j.Wire, vcWireIdx);
                            int pos = jackPosFunc(j);
                            if (!visited.ContainsKey(rcWireInfo))
                            {
                                outputJacks.Add(new CyJackRecord(j, pos, vcX, vcWireIdx));
                            }
                        }
                    }
                    else if (!ReferenceEquals(jack, source))
                    {
                        // Buffers and internal muxes are followed only when they are inputs,
                        // starting at their own position; output ones are skipped.
                        if (jackType == JackType.PIBUF || jackType == JackType.HSEGBUF 
                            || jackType == JackType.VSEGBUF || jackType == JackType.INTERNALMUX)
                        {
                            int pos = jackPosFunc(jack);
                            if(jack.IsInput)
                                outputJacks.Add(new CyJackRecord(jack, pos, pos));
                        }
                        else
                        {
                            // Any other jack type ends the subtree as an output instead of being
                            // expanded.
                            unknownJacks.Add(jack);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps node with one CyRCTreeNodeURC piece of the given r and c; a zero length returns
        /// node unchanged, and the length values are otherwise used only in the debug line.
        /// </summary>
        CyRCTreeNode1Port AddURCSegment(CyRCTreeNode1Port node, double r, double c, int length, int totalLen, string indent)
        {
            if (length != 0)
            {
                DebugPrint("{0} URC len={1}/{2} R={3} C={4}", indent, length, totalLen, r, c);
                var urc = new CyRCTreeNodeURC(r, c);
                node = new CyRCTreeNodeWT(urc, node);
            }
            return node;
        }

        /// <summary>
        /// Clears both lists, then puts positions strictly below srcPos on the left and the rest on
        /// the right, keeping input order, so sorted input gives sorted lists.
        /// </summary>
        static void GroupJacks(int srcPos, ICollection<CyJackRecord> jacks, List<CyJackRecord> left, List<CyJackRecord> right)
        {
            left.Clear();
            right.Clear();

            foreach (CyJackRecord rec in jacks)
            {
                if (rec.Position < srcPos)
                {
                    left.Add(rec);
                }
                else
                {
                    right.Add(rec);
                }
            }
        }

        /// <summary>
        /// Maps a jack to an integer position along the wire being modelled; each wire type in
        /// BuildChannelRCTree supplies its own.
        /// </summary>
        delegate int JackPositionFunc(CyJack jack);

        /// <summary>
        /// One jack to recurse into: Position is its place on the wire being expanded and
        /// SrcPosition its starting point on its own wire.
        /// </summary>
        sealed class CyJackRecord : IComparable<CyJackRecord>
        {
            public CyJack Jack { get; private set; }
            public JackType JackType { get; private set; }

            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance",
                "CA1811:AvoidUncalledPrivateCode")]
            public bool IsBuffer { get; private set; }

            public int Position { get; private set; }

            public int SrcPosition { get; private set; }

            /// <summary>
            /// Index of DSI wire.
            /// </summary>
            public int DsiWireIdx { get; private set; }

            /// <summary>
            /// Whether this is a 'switch' that should not have any delay applied to it.
            /// Used for cases like DRQ/INT model jacks, where they connect directly to the segment.
            /// </summary>
            public bool NoSwitch { get; private set; }

            /// <summary>
            /// The cast of the wire's owner to CyCarrier throws InvalidCastException for any other
            /// owner type.
            /// </summary>
            public CyJackRecord(CyJack jack, int position, int srcPosition, int dsiWireIdx, bool noSwitch)
            {
                var owner = ((CyCarrier)jack.Wire.Owner).Owner;

                Jack = jack;
                JackType = CyPkStaRouteRc.GetJackType(jack);
                IsBuffer = CyPkStaRouteRc.IsJackBuffer(JackType);
                Position = position;
                SrcPosition = srcPosition;
                DsiWireIdx = dsiWireIdx;
                NoSwitch = noSwitch;
            }

            public CyJackRecord(CyJack jack, int position, int srcPosition, int dsiWireIdx)
                : this(jack, position, srcPosition, dsiWireIdx, false)
            {
            }

            /// <summary>
            /// Defaults to no DSI index (-1) and a switch that is modelled.
            /// </summary>
            public CyJackRecord(CyJack jack, int position, int srcPosition)
                : this(jack, position, srcPosition, -1, false)
            {
            }

            #region IComparable Members

            /// <summary>
            /// Orders by Position only; a null other sorts before any record, and List.Sort keeps
            /// no fixed order among equal positions.
            /// </summary>
            public int CompareTo(CyJackRecord other)
            {
                if (other == null)
                {
                    return 1;
                }
                return this.Position.CompareTo(other.Position);
            }

            #endregion
        }

        /// <summary>
        /// Visited key within one RC tree: the wire by reference identity plus an index, so one DSI
        /// wire entered under different indices counts as different wires.
        /// </summary>
        sealed class CyRCRouteWire : IEquatable<CyRCRouteWire>
        {
            public CyWire Wire { get; private set; }

            /// <summary>
            /// DSI wire index on DSI for horizontal DSI wires with connection switches on that wire.
            /// This index is <see cref="CyPkDsiSwitch.Jacks"/> index
            /// of the negative jack of the lower positive jack.
            /// </summary>
            public int Index { get; private set; }

            public CyRCRouteWire(CyWire wire, int index = -1)
            {
                this.Wire = wire;
                this.Index = index;
            }

            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance",
                "CA1811:AvoidUncalledPrivateCode")]
            public CyRCRouteWire(CyRCRouteWire o)
                : this(o.Wire, o.Index)
            {
            }

            #region IEquatable<CyRCRouteWire> Members

            public bool Equals(CyRCRouteWire o)
            {
                return (ReferenceEquals(o.Wire, this.Wire) && o.Index == this.Index);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(obj, this))
                {
                    return true;
                }

                if (ReferenceEquals(obj, null))
                {
                    return false;
                }
                var cast = obj as CyRCRouteWire;
                if (cast != null)
                {
                    return this.Equals((CyRCRouteWire)obj);
                }
                // Any object that is not a CyRCRouteWire falls back to reference equality, which
                // is false here because obj is not this.
                return base.Equals(obj);
            }

            public override int GetHashCode()
            {
                // Equals compares exactly the wire and the index, so equal keys always share this
                // hash.
                return this.Wire.GetHashCode() ^ this.Index;
            }

            public override string ToString()
            {
                // The index appears only when it is 0 or more.
                if (this.Index >= 0)
                {
                    return String.Format("{0};INDEX={1}", this.Wire.Name, this.Index);
                }
                return this.Wire.Name;
            }

            #endregion
        }

        /// <summary>
        /// Horizontal channel geometry derived from the wire's column: wires in column 0 are
        /// shorter and shifted so that their positions still end at length - 1.
        /// </summary>
        sealed class CyHchanInfo
        {
            /// <summary>
            /// Gets the horizontal channel wire.
            /// </summary>
            public CyWire Wire { get; private set; }

            /// <summary>
            /// Gets HC offset.
            /// </summary>
            public int Column { get { return this.Wire.TrackOffset; } }

            /// <summary>
            /// Gets the channel length.
            /// </summary>
            public int Length { get; private set; }

            /// <summary>
            /// Gets the channel offset.
            /// </summary>
            public int Offset { get; private set; }

            /// <summary>
            /// Column 0 gives length 128 + 16 + 1 = 145 with offset 17; any other column gives 128
            /// + 32 + 2 = 162 with offset 0.
            /// </summary>
            public CyHchanInfo(CyWire wire, int hcColumns)
            {
                var alc = wire.Owner;

                Wire = wire;

                if (Column == 0)
                {
                    Length = hcColumns + 16 + 1;
                    Offset = 17;
                }
                else
                {
                    Length = hcColumns + 32 + 2;
                    Offset = 0;
                }
            }

            public override string ToString()
            {
                return string.Format("hchan: wire={0} len={1} off={2}",
                    Wire.Name,
                    Length,
                    Offset);
            }
        }

        /// <summary>
        /// Vertical channel geometry derived from the wire's place in its track: how many
        /// 96-position sections it spans, the segmentation switches at its ends, and where its HV
        /// jacks start.
        /// </summary>
        sealed class CyVchanInfo
        {
            public CyWire Wire { get; private set; }

            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance",
                "CA1811:AvoidUncalledPrivateCode")]
            int Row { get { return this.Wire.TrackOffset; } }

            /// <summary>
            /// Length of vertical wire segment model, in segments (32-width H wire).
            /// </summary>
            public int Length { get; private set; }

            /// <summary>
            /// Number of 96-position sections, from 1 to 5; it scales m_Rvc and m_Cvc and sets
            /// Length.
            /// </summary>
            public int LengthMultiplier { get; private set; }

            /// <summary>
            /// Segmentation switch adjacent to this jack,
            /// or null if there are no more segmentation jacks on that side.
            /// </summary>
            public CyPkSegmentationSwitch TopSeg { get; private set; }

            /// <summary>
            /// The top segmentation switch is at position 0 and the bottom one at the last
            /// position.
            /// </summary>
            public int TopSegPos { get { return 0; } }

            /// <summary>
            /// Segmentation switch adjacent to this jack.
            /// </summary>
            public CyPkSegmentationSwitch BottomSeg { get; private set; }

            public int BottomSegPos { get { return this.Length - 1; } }

            /// <summary>
            /// Position of first HV jack (if present).
            /// This is not the middle of the wire.
            /// </summary>
            public int HVStartPos { get; private set; }

            public override string ToString()
            {
                return string.Format("vchan: wire={0} len={1} hvstart={2} topseg({3})=\"{4}\" bottomseg({5})=\"{6}\"",
                    this.Wire.Name,
                    this.Length,
                    this.HVStartPos,
                    this.TopSegPos, this.TopSeg != null ? this.TopSeg.Name : string.Empty,
                    this.BottomSegPos, this.BottomSeg != null ? this.BottomSeg.Name : string.Empty);
            }

            /// <summary>
            /// Expects the wire's owner to be a CyPkBus; the piece index is the wire's TrackOffset
            /// within its track.
            /// </summary>
            public CyVchanInfo(CyWire wire, CyPkChipParams chipParams)
            {
                this.Wire = wire;
                var bus = wire.Owner as CyPkBus;

                var sws = new List<CyWire>(bus.GetTrackAt(wire.TrackIdx));
                int idx = wire.TrackOffset;
                const int vcSegLength = 96;

                // Tracks alternate in groups of eight, so track 10 (10 / 8 = 1) falls in an odd
                // group. In even groups the first piece has no top switch, interior pieces sit
                // between switches idx - 1 and idx and span 5 sections, and HV jacks start at
                // position 1.
                if (wire.TrackIdx / 8 % 2 == 0)
                {
                    if (idx == 0)
                    {
                        LengthMultiplier = chipParams.UsesTopDSIRow ? 3 : 2;
                        TopSeg = null;
                        BottomSeg = bus.Switches[wire.TrackIdx][0];
                    }
                    else if ((chipParams.UsesBottomDSIRow && idx == sws.Count - 2)
                        || (!chipParams.UsesBottomDSIRow && idx == sws.Count - 1))
                    {
                        LengthMultiplier = chipParams.UsesBottomDSIRow ? 4 : 3;
                        TopSeg = bus.Switches[wire.TrackIdx][idx - 1];
                        BottomSeg = chipParams.UsesBottomDSIRow ? bus.Switches[wire.TrackIdx][idx] : null;
                    }
                    else if (chipParams.UsesBottomDSIRow && idx == sws.Count - 1)
                    {
                        LengthMultiplier = 1;
                        TopSeg = null;
                        BottomSeg = bus.Switches[wire.TrackIdx][idx-1];
                    }
                    else
                    {
                        LengthMultiplier = 5;
                        TopSeg = bus.Switches[wire.TrackIdx][idx-1];
                        BottomSeg = bus.Switches[wire.TrackIdx][idx];
                    }

                    this.HVStartPos = 1;
                }
                else
                {
                    // In odd groups the pieces nearest the top row are the short ones, and the
                    // last piece has no bottom switch.
                    if (chipParams.UsesTopDSIRow && idx == 0)
                    {
                        LengthMultiplier = 1;
                        TopSeg = bus.Switches[wire.TrackIdx][0];
                        BottomSeg = null;
                        this.HVStartPos = 1;
                    }
                    else if ((chipParams.UsesTopDSIRow && idx == 1)
                        || (!chipParams.UsesTopDSIRow && idx == 0))
                    {
                        LengthMultiplier = chipParams.UsesTopDSIRow ? 4 : 3;
                        TopSeg = chipParams.UsesTopDSIRow ? bus.Switches[wire.TrackIdx][idx - 1] : null;
                        BottomSeg = bus.Switches[wire.TrackIdx][idx];
                    }
                    else if (idx == sws.Count - 1)
                    {
                        LengthMultiplier = chipParams.UsesTopDSIRow ? 3 : 2;
                        TopSeg = bus.Switches[wire.TrackIdx][idx - 1];
                        BottomSeg = null;
                    }
                    else
                    {
                        LengthMultiplier = 5;
                        TopSeg = bus.Switches[wire.TrackIdx][idx - 1];
                        BottomSeg = bus.Switches[wire.TrackIdx][idx];
                    }

                    // HV jacks start at the last section here, e.g. 1 + 96 * 2 = 193 for a
                    // multiplier of 3.
                    this.HVStartPos = 1 + vcSegLength * (LengthMultiplier - 1);
                }

                // For example, 5 sections give 482 positions and 1 section gives 98.
                this.Length = LengthMultiplier * vcSegLength + 2;
            }
        }

        /// <summary>
        /// Segmentation switches at either end map to 0 or Length - 1, HV switches to HVStartPos
        /// plus the track index of j's wire, and anything else, including other segmentation
        /// switches, to that track index.
        /// </summary>
        static int VertWireJackValue(CyJack j, CyVchanInfo wireInfo)
        {
            var ss = j.Owner as CyPkSegmentationSwitch;
            if (ss != null)
            {
                if (ReferenceEquals(ss, wireInfo.BottomSeg))
                {
                    return wireInfo.BottomSegPos;
                }
                else if (ReferenceEquals(ss, wireInfo.TopSeg))
                {
                    return wireInfo.TopSegPos;
                }
            }

            var hvs = j.Owner as CyPkHVSwitch;
            if (hvs != null)
            {
                return wireInfo.HVStartPos + j.Wire.TrackIdx;
            }

            return j.Wire.TrackIdx;
        }

        /// <summary>
        /// Positions run: start, end, 16 positions, 128 columns, 16 positions. With offset 0 that
        /// gives start 0, end 1, leftV 17, rightV 145 and fin 161; offset 17 shifts all of them
        /// down by 17, so leftV is 0 and fin is 144, the last position of a 145-long wire.
        /// </summary>
        int HorzWireJackValue(CyJack j, CyHchanInfo wireInfo)
        {
            int start = -wireInfo.Offset;
            int end = start + 1;
            int leftV = end + 16;
            int rightV = leftV + m_hcColumns;
            int fin = rightV + 16;

            var ss = j.Owner as CyPkSegmentationSwitch;
            if (ss != null)
            {
                // Segmentation jacks 0 and 3 sit at the far end; any other index sits at start,
                // which is -17 for a column-0 wire.
                return j.JackIdx == 0 || j.JackIdx == 3 ? fin : start;
            }

            var hvs = j.Owner as CyPkHVSwitch;
            if (hvs != null)
            {
                // For example, a LEFT-side HV switch on track 35 in a nonzero column maps to 145 +
                // 35 % 16 = 148.
                int hvv = hvs.Location.Side == CyPkHVSwitchLocation.LEFT ? rightV : end;
                return hvv + j.Wire.TrackIdx % 16;
            }

            var hcs = j.Owner as CyPkHozChanSwitch;
            if (hcs != null)
            {
                // HC switch jacks take one position per jack index from leftV onward.
                return leftV + j.JackIdx;
            }

            return j.Wire.TrackIdx;
        }

        /// <summary>
        /// Positions on UDB and DSI wires range from 0 to 97: HC switches sit at track index + 1,
        /// UDB boxes at 0 on even rows and 97 on odd rows, jacks on a DSI bus at 0 for row 0 and 97
        /// otherwise, and anything else at its track index.
        /// </summary>
        int UdbDsiWireJackValue(CyJack j)
        {
            var hcs = j.Owner as CyPkHozChanSwitch;
            if (hcs != null)
            {
                return j.Wire.TrackIdx + 1;
            }

            // Reached only for non-HC-switch jacks; the cast requires the wire to be owned by a
            // CyPkBus.
            var bus = (CyPkBus) j.Wire.Owner;

            var box = j.Owner as CyBox;
            if (box != null && box.Location is CyPkUdbLocation)
            {
                var pt = (CyPkUdbLocation) box.Location;
                return (pt.RowId % 2 == 0) ? 0 : 97;
            }

            var dsi = bus.Owner as CyPkDsi;
            if (dsi != null)
            {
                return (dsi.Location.RowId == 0) ? 0 : 97;
            }

            return j.Wire.TrackIdx;           
        }

        /// <summary>
        /// Maps a DSI switch jack index to a wire index in three blocks: 0-47 and 48-79 alternate 0
        /// and 1 every two jacks, 80-127 cycle 0, 1, 2, and anything beyond gives -1. Example:
        /// JackIdx 85 gives 85 - 48 - 32 = 5, then 5 / 2 = 2 and 2 % 3 = 2; JackIdx 6 gives 3 % 2 =
        /// 1.
        /// </summary>
        int GetDsiWireIdx(CyJack jack)
        {
            // DSI wire index is MJack number.
            // Index+1 is MJack that that this switch drives

            var sw = (CyPkDsiSwitch)jack.Owner;
            int pos = jack.JackIdx;

            int len0 = 48;
            if (pos < len0)
            {
                return (pos / 2) % 2;
            }
            pos -= len0;
            int len1 = 32;
            if (pos < len1)
            {
                return (pos / 2) % 2;
            }
            pos -= len1;
            int len2 = 48;
            if (pos < len2)
            {
                return (pos / 2) % 3;
            }
            return -1;
        }
    }
}
