#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Mapped;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// Route timing model for one device family: a breadth-first walk over wires from a signal
    /// source, which records the latest arrival delay per jack and reports routing rule violations
    /// through the fitter message manager.
    /// </summary>
    internal sealed class CyPkStaRouteModel : CyPkStaRouteModelBase
    {
        #region WireInfo


        /// <summary>
        /// Queue entry for the walk: a jack driving a wire, the arrival time at that jack, the last
        /// buffer passed, switches since that buffer, the wire it came from, and whether the path
        /// has crossed a DSI output boundary.
        /// </summary>
        private class WireInfo
        {
            private readonly CyJack m_sourceJack;
            private readonly JackType m_sourceType;
            private readonly WireType m_wireType;
            private readonly double m_delay;
            private readonly CyJack m_buffer;
            private readonly int m_switchCount;
            private readonly CyWire m_prevWire;
            private readonly bool m_pastDsi;

            public CyJack SourceJack { get { return m_sourceJack; } }
            public JackType SourceType { get { return m_sourceType; } }
            public WireType WireType { get { return m_wireType; } }
            public double Delay { get { return m_delay; } }
            public CyJack Buffer { get { return m_buffer; } }
            public int SwitchCount { get { return m_switchCount; } }
            public CyWire PrevWire { get { return m_prevWire; } }
            public CyWire Wire { get { return m_sourceJack.Wire; } }
            public bool PastDsi { get { return m_pastDsi; } }

            public WireInfo(CyJack sourceJack, double delay, CyJack buffer, CyWire prevWire, int switchCount, bool pastDsi)
            {
                m_sourceJack = sourceJack;
                // Jack and wire types are fixed at construction, so later lookups in the delay
                // tables use the values captured here.
                m_sourceType = GetJackType(sourceJack);
                m_wireType = GetWireType(sourceJack.Wire);
                m_buffer = buffer;
                m_switchCount = switchCount;
                m_prevWire = prevWire;
                m_delay = delay;
                m_pastDsi = pastDsi;
            }

            public override string ToString()
            {
                return String.Format("{{WireInfo: wire=\"{0}\" src=\"{1}\" ({2}) delay={3} buffer=\"{4}\" swCnt={5}}}",
                    Wire.Name,
                    SourceJack.Name, SourceType,
                    Delay,
                    Buffer.Name,
                    SwitchCount);
            }
        }


        #endregion

        #region Members

        /// <summary>
        /// A buffer reached after more than this many switches since the previous buffer is
        /// reported, but the walk still continues.
        /// </summary>
        private const int MAX_SWITCHES_BETWEEN_BUFFERS = 4;  
        /// <summary>
        /// Only fanout counts above this value are reported, so a fanout of exactly 4 passes.
        /// </summary>
        private const int MAX_FANOUT = 4;                    

        private IDictionary<CyPkRouteParam, CyStaDelay> m_timing;
        private IDictionary<WireType, double> m_wireDelay;
        private IDictionary<JackType, double> m_switchDelay;
        private Queue<WireInfo> m_queue;
        private IDictionary<CyWire, bool> m_visited;
        private IDictionary<CyJack, double> m_delays;
        private IDictionary<CyJack, IList<string>> m_fanout;
        private CyJack m_routeSource;

        #endregion

        #region Construction

        public CyPkStaRouteModel(CyStaTimingInfo timing, CyPkDesignMapped mappedDesign, TextWriter report)
           : base(mappedDesign, report)
        {
            m_timing = timing.GetParamDict<CyPkRouteParam>("Route");
            InitTimingParams();
        }

        private void InitTimingParams()
        {
            m_wireDelay = new CyDictionary<WireType, double>();

            // Every WireType and JackType that TraverseWire can look up must have an entry here,
            // or the dictionary lookup throws; INTERNAL wires and INTERNALMUX switches add no
            // delay.
            m_wireDelay[WireType.UDB] = m_timing[CyPkRouteParam.Vert_Route_Delay].Late;
            m_wireDelay[WireType.DSIIN2] = m_timing[CyPkRouteParam.Vert_DSI_Input_Pair].Late;
            m_wireDelay[WireType.DSIOUT2] = m_timing[CyPkRouteParam.Vert_DSI_Output_Pair].Late;
            m_wireDelay[WireType.DSIOUT3] = m_timing[CyPkRouteParam.Vert_DSI_Output_Triplet].Late;
            m_wireDelay[WireType.HC] = m_timing[CyPkRouteParam.Horz_Route_Delay].Late;
            m_wireDelay[WireType.VC] = m_timing[CyPkRouteParam.VC_Route_Delay].Late;
            m_wireDelay[WireType.INTERNAL] = 0;

            m_switchDelay = new CyDictionary<JackType, double>();

            m_switchDelay[JackType.PIBUF] = m_timing[CyPkRouteParam.PI_Output].Late;
            m_switchDelay[JackType.HSEGBUF] = m_timing[CyPkRouteParam.HS_Buffer_Delay].Late;
            m_switchDelay[JackType.VSEGBUF] = m_timing[CyPkRouteParam.VS_Buffer_Delay].Late;
            m_switchDelay[JackType.HCSWITCH] = m_timing[CyPkRouteParam.HC_Switch_Delay].Late;
            m_switchDelay[JackType.HVSWITCH] = m_timing[CyPkRouteParam.HV_Switch_Delay].Late;
            m_switchDelay[JackType.INTERNALMUX] = 0;
        }

        #endregion

        #region Methods

        #region ComputeJackDelays

        //
        // Trace from source to sink, adding up segment delays.
        //  - For each wire/jack traversed, if the jack has no delay recorded yet, add it.
        //  - When routing is complete, return the map of jacks to delays
        //
        public override IDictionary<CyJack, double> ComputeJackDelays(CyJack source)
        {
            // The caller receives this same dictionary, while m_delays is cleared at the end, so
            // the result stays valid after the per-route state is released.
            IDictionary<CyJack, double> delays = new Dictionary<CyJack, double>();

            // Route-instance ivars, so WireInfo doesn't need to keep passing them
            m_routeSource = source;
            // Per-route state is rebuilt on every call, so no visited wires or fanout carry over
            // from an earlier signal.
            m_visited = new CyDictionary<CyWire, bool>();
            m_queue = new Queue<WireInfo>();
            m_delays = delays;
            m_fanout = new Dictionary<CyJack, IList<string>>();

            DebugPrint("ROUTE SIGNAL: {0} Source=\"{1}\"", GetSignalName(source.Signal), source.Name);

            //
            // Add start node on queue, then process queue
            //
            m_queue.Enqueue(new WireInfo(source, m_timing[CyPkRouteParam.PI_Input].Late, source, null, 0, false));
            DebugPrint("ENQUEUE: " + m_queue.Peek().ToString());

            // Breadth-first order: each wire is expanded only by the first entry that reaches it,
            // so later arrivals at an already-visited wire record their jack delay but do not push
            // it further.
            while (m_queue.Count != 0)
            {
                WireInfo wireInfo = m_queue.Dequeue();
                DebugPrint("DEQUEUE: " + wireInfo.ToString());

                TraverseWire(wireInfo);
            }

            // Fanout is reported only after the whole route has been walked, because buffers
            // collect targets from many wires.
            ReportFanout();
            DebugPrint("ROUTE DONE" + Environment.NewLine);

            m_visited = null;
            m_queue = null;
            m_delays = null;
            m_fanout = null;
            m_routeSource = null;

            return delays;
        }

        #endregion

        #region ReportFanout

        private void ReportFanout()
        {
            CyApp app = CyApp.GetCurrentApp();
            
            int fanout;
            foreach (KeyValuePair<CyJack, IList<string>> pair in m_fanout)
            {
                fanout = pair.Value.Count;

                if (fanout > MAX_FANOUT)
                {
                    sta.RouteTooMuchFanout(CyFitter.DsFitMsgMgr, app.ExecutableName, 
                                                      GetSignalName(pair.Key.Signal), pair.Key.Name, fanout, MAX_FANOUT);
                }

                // With verbose level 3 or above, every buffer's fanout list is written, not just
                // the ones that exceed the limit.
                if (fanout > MAX_FANOUT || VerboseLevel >= 3)
                {
                    Report.WriteLine("Fanout from \"{0}\" is {1}:", pair.Key.Name, pair.Value.Count);
                    
                    foreach (string targetName in pair.Value)
                    {
                        Report.Write("   {0}", targetName);
                        Report.WriteLine();
                    }

                    Report.WriteLine();
                }
            }
        }

        #endregion

        #region TraverseWire

        //
        // Traverse a wire to all connected jacks, with the following details:
        //
        // 1) buffer->input, switches->input:
        //      a) Add switch delay to latest delay
        //      b) Add wire delay computed for wire type (add load factors) [wire is same name as source of final switch]
        //      c) enqueue switch-to-wire-offset
        //
        // 2) For new wires, add drivers to list, scan wire for switches that are outputs:
        //      a) Set wire's latest delay to new max
        //      b) Enqueue all buffer and switch outputs
        //
        private void TraverseWire(WireInfo wireInfo)
        {
            CyApp app = CyApp.GetCurrentApp();

            CyJack currSource = wireInfo.SourceJack;
            JackType sourceType = wireInfo.SourceType;
            bool sourceIsBuffer = IsJackBuffer(sourceType);
            CyWire wire = wireInfo.Wire;
            WireType wireType = wireInfo.WireType;

            double latestTime = wireInfo.Delay; // Arrival times of incoming signal
            bool isDsiOut2 = (wireType == WireType.DSIOUT2 || wireType == WireType.DSIOUT3);
            bool pastDsi = wireInfo.PastDsi;


            // The count is checked only when arriving at a buffer, since reaching a buffer resets
            // the count to zero.
            if (sourceIsBuffer && wireInfo.SwitchCount > MAX_SWITCHES_BETWEEN_BUFFERS)
            {
                sta.RouteTooManySwitches(CyFitter.DsFitMsgMgr, app.ExecutableName,
                                                  GetSignalName(currSource.Signal),
                                                  wireInfo.SwitchCount, wireInfo.Buffer.Name,
                                                  currSource.Name, MAX_SWITCHES_BETWEEN_BUFFERS);
            }
            
            // Another PI buffer ends the path: if it is an input, its arrival time is the result
            // for that sink; if it is an output, it is reported. The route source itself is
            // excluded, so the walk can start from a PI buffer.
            if (currSource != m_routeSource && sourceType == JackType.PIBUF)
            {
                if (currSource.IsInput)
                {
                    //
                    // Record PI input's longest arrival delay in mapping
                    //
                    m_delays[currSource] = latestTime;
                    return;
                }
                else
                {
                    sta.RouteFoundPIOutput(CyFitter.DsFitMsgMgr, app.ExecutableName,
                        currSource.Name, GetSignalName(currSource.Signal));
                    return;
                }
            }

            // A buffer that cannot drive onward is an unexpected input, and the path stops there.
            if (sourceIsBuffer && !currSource.IsOutput)
            {
                sta.RouteFoundInput(CyFitter.DsFitMsgMgr, app.ExecutableName, currSource.Name, GetSignalName(currSource.Signal));
                return;
            }

            //
            // Net cycle? If so, stop traversing this path
            //
            if (m_delays.ContainsKey(currSource))
            {
                if (sourceIsBuffer)
                {
                    sta.RoutingCycle(CyFitter.DsFitMsgMgr,
                                            app.ExecutableName, currSource.Name, GetSignalName(currSource.Signal));
                }
                return;
            }

            //
            // New wire: record maximum arrival time (to this jack, not necessarily 
            // full fanout arrival time for the wire--see note below) add up driving 
            // jacks, and fanout jacks with neutral switch delay
            //
            m_delays[currSource] = latestTime;

            if (m_visited.ContainsKey(wire))
            {
                return;
            }
            m_visited[wire] = true;


            double loadDelay = m_wireDelay[wireType];

            //
            // Keep track of directional buffer outputs separately:
            // Don't add them to the fanout count no matter where they 
            // are, and don't enqueue them unless they're on the wire
            // we came in on.
            //
            List<KeyValuePair<CyJack, JackType>> bufOutputs = new List<KeyValuePair<CyJack, JackType>>();
            int fanoutCount = 0;


            JackType useType;
            bool isBufOutput;
            bool pastDsi_t;
            IList<CyJack> fanoutJacks;
            bool isDsiOut;
            CyBox box;
            CyJack fanoutJack;
            JackType fanoutType;
            double newLatestTime;
            CyJack newSource;
            int switchCount;
            bool newPastDsi;
            WireInfo newWireInfo;

            foreach (CyJack jack in wire)
            {
                useType = GetJackType(jack);
                isBufOutput = jack != currSource && jack.Direction != CyDirection.OUTPUT 
                              && IsJackBuffer(useType);

                // The DSI boundary is crossed when a DSI output pair or triplet wire reaches a
                // jack owned by a different owner than the source, and the flag sticks for the
                // rest of that path.
                pastDsi_t = pastDsi || ((isDsiOut2 && jack.Owner != currSource.Owner));

                //
                // Record buffer outputs separately, as well as if past DSI point,
                // where we should not add it to total fanout load
                //
                if (isBufOutput && !pastDsi_t)
                {
                    AddFanout(wireInfo.Buffer, jack.Name);
                }

                //
                // Fanout--in & out switch thru switch box
                //
                if (jack.Owner is CySwitchBox)
                {
                    bool isDir = IsJackDirectional(useType);

                    //
                    // A route query will check timing for all directional 
                    // outputs, which is unnecessary and affects report.
                    // Ignore if not same wire as answering nets.
                    //
                    // However, if we are at a directional switch here, it's
                    // because there's no buffer pulling the signal along--it
                    // is often a PI output coming in that is analyzed first
                    // because of node priority.  In this case, we don't care
                    // about directional wires, so we don't ignore them.
                    //
                    if (jack != currSource && isDir && jack.Direction == CyDirection.OUTPUT)
                    {
                        DebugPrint("   Not following through output switch {0}", jack.Name);
                        continue;
                    }
                    
                    fanoutJacks = FindOtherSide(jack);

                    foreach (CyJack other in fanoutJacks)
                    {
                        if (!m_visited.ContainsKey(other.Wire))
                        {
                            // Buffers and loads past the DSI boundary do not add to the wire's
                            // load; only non-buffer switches before the boundary count.
                            if (!IsJackBuffer(useType) && !pastDsi_t)
                            {
                                fanoutCount++;
                            }

                            bufOutputs.Add(new KeyValuePair<CyJack, JackType>(other, useType));
                        }
                        else if (other.Wire != wireInfo.PrevWire)
                        {
                            // A net cycle is when there is more than 1 path between switches/buffers.
                     
                            sta.RoutingCycle(CyFitter.DsFitMsgMgr,
                                app.ExecutableName, other.Name, GetSignalName(other.Signal));
                        }
                    }
                }
                else
                {
                    //
                    // Fanout (explicitly not on incoming wire)--out switches and all other jacks
                    //
                    if (jack != currSource)
                    {
                        if (jack.Direction == CyDirection.OUTPUT)
                        {
                            // Fanout wire error check & report
                            isDsiOut = (wireType == WireType.DSIIN2);
                            box = currSource.Owner as CyBox;

                            // On a DSIIN2 wire, an output is left unreported only when the source
                            // is owned by a CyBox whose Carrying is null; every other output is
                            // reported.
                            if (!isDsiOut || (box == null || box.Carrying != null))
                            {
                                sta.RouteFoundOutput(CyFitter.DsFitMsgMgr,
                                         app.ExecutableName, jack.Name, GetSignalName(currSource.Signal));
                            }
                        }
                        else
                        {
                            if (!IsJackBuffer(useType) && !pastDsi_t)
                            {
                                fanoutCount++;
                            }

                            bufOutputs.Add(new KeyValuePair<CyJack, JackType>(jack, useType));
                        }
                    }
                }
            }

            //
            // All DSI Output triplets will have the PIBUF at this node, and don't
            // go through it, so treat as buffer.  We already added DSI_IO2's, the
            // only true fanout (DSI_IO2's entire route is output only).
            //
            if (isDsiOut2)
            {
                AddFanout(wireInfo.Buffer, "PIBUF on " + wire.Name);
            }


            //
            // Get delay for wire so far (includes wire/track and source switch), 
            // then add in the delay due to the fanout load presented
            //
            double loadFactor = GetLoadFactor(wireType, sourceIsBuffer);
            // For example, a 1.0 base wire delay with 3 counted loads at 0.2 each gives a load
            // delay of 1.6, and this is shared by every branch leaving the wire.
            loadDelay += fanoutCount * loadFactor;

            DebugPrint("   type={0} TrackIdx={4} TrackOffset={5} baseDelay={1} load={2}x{3}",
                wireType, m_wireDelay[wireType], fanoutCount, loadFactor, wire.TrackIdx, wire.TrackOffset);

            //
            // Put new wires and buffers on queue, setting the time including the
            // delay of the switch that connects it
            //
            foreach (KeyValuePair<CyJack, JackType> pair in bufOutputs)
            {
                fanoutJack = pair.Key;
                fanoutType = pair.Value;

                if (fanoutJack == currSource) continue;

                // This uses the arrival time at this wire's source, not the per-jack delay, plus
                // the loaded wire delay and the delay of the switch or buffer type.
                newLatestTime = wireInfo.Delay + loadDelay + m_switchDelay[fanoutType];

                if (IsDirectIntDrq(fanoutJack))
                {
                    // A direct IntDrq target gets a fixed time. Subtracting the PI buffer delay
                    // keeps the total at IntDrq after that delay is added again when the PI input
                    // is reached.
                    newLatestTime = m_timing[CyPkRouteParam.IntDrq].Late - m_switchDelay[JackType.PIBUF];
                }

                // A buffer restarts the switch count and becomes the new reference buffer; a plain
                // switch keeps the previous buffer and adds one to the count.
                if (IsJackBuffer(fanoutType))
                {
                    switchCount = 0;
                    newSource = fanoutJack;
                }
                else
                {
                    switchCount = wireInfo.SwitchCount;
                    switchCount++;
                    newSource = wireInfo.Buffer;
                }

                newPastDsi = pastDsi || ((isDsiOut2 && fanoutJack.Owner != currSource.Owner));

                // After the DSI boundary, only internal muxes and PI buffers are expected. Any
                // other jack is reported as an internal error and is not queued.
                if (newPastDsi && fanoutType != JackType.INTERNALMUX && fanoutType != JackType.PIBUF)
                {
                    pft.InternalError(CyFitter.DsFitMsgMgr, app.ExecutableName,
                                           string.Format(cystares.JackNotExpectedPastDsi, currSource.Name));
                    continue;
                }

                newWireInfo = new WireInfo(fanoutJack, newLatestTime, newSource, wire, switchCount, newPastDsi);

                m_queue.Enqueue(newWireInfo);
                DebugPrint("   ENQUEUE: " + newWireInfo.ToString());
            }
        }

        #endregion

        #region AddFanout

        /// <summary>
        /// Adds a target name under a buffer; the same name can appear more than once if it is
        /// reached again.
        /// </summary>
        private void AddFanout(CyJack jack, string target)
        {
            IList<string> targets;

            if (m_fanout.TryGetValue(jack, out targets))
            {
                targets.Add(target);
            }
            else
            {
                m_fanout.Add(jack, new List<string> { target });
            }
        }

        #endregion

        #region GetLoadFactor

        /// <summary>
        /// This is the per-load delay added for each counted fanout. It depends on whether the wire
        /// is driven by a buffer or by a mux; wire types not listed add no load.
        /// </summary>
        private double GetLoadFactor(WireType type, bool srcIsBuffer)
        {
            switch (type)
            {
                case WireType.UDB:
                case WireType.DSIIN2:
                case WireType.DSIOUT2:
                case WireType.DSIOUT3:
                    return m_timing[srcIsBuffer ? CyPkRouteParam.Vert_Route_Load_From_Buf : CyPkRouteParam.Vert_Route_Load_From_Mux].Late;
                case WireType.HC:
                    return m_timing[srcIsBuffer ? CyPkRouteParam.Horz_Route_Load_From_Buf : CyPkRouteParam.Horz_Route_Load_From_Mux].Late;
                case WireType.VC:
                    return m_timing[srcIsBuffer ? CyPkRouteParam.VC_Route_Load_From_Buf : CyPkRouteParam.VC_Route_Load_From_Mux].Late;

                default:
                    return 0;
            }
        }

        #endregion

        #region GetSignalName

        /// <summary>
        /// Unnamed signals show as an empty name in messages, so a null signal never causes a
        /// failure.
        /// </summary>
        private static string GetSignalName(CySignal signal)
        {
            if (signal == null)
            {
                return string.Empty;
            }

            return signal.Name;
        }

        #endregion

        #endregion
    }
}
