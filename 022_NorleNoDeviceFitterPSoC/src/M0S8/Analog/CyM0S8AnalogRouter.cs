/*
 * Specializes the analog router for this chip family, adding routing for SAR mux cells and
 * pin-to-amuxbus configuration. While the base design is built, ProcessPort sorts each SAR mux
 * port into a per-mux SarMuxData record. ConstructDesign then checks those records and turns them
 * into linked plus and minus mux nets. During routing, sarmux nets take a custom path: RouteSarMux
 * pairs switches for the vplus and vminus inputs, routes the common-negative inputs, and then
 * routes both outputs. Other overrides adjust temperature-sensor minus inputs after placement,
 * track UAB switch reversal around each maze route, and set up CMOD/CSH amuxbus hookups and HSIOM,
 * SIO reference and DSI settings after routing succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    /// <summary>
    /// Router for this chip family: most work goes to CyPkAnalogRouter, and the overrides below add
    /// SAR mux handling and this chip's amuxbus and HSIOM rules.
    /// </summary>
    internal class CyM0S8AnalogRouter : CyPkAnalogRouter
    {
        #region Class Members

        /// <summary>
        /// The manager, typed for this chip. The base receives the same object, and keeping this
        /// reference gives access to chip-specific members such as StaticSwitchNeedsDigital,
        /// IsQuiet and the IO box lookups without casts.
        /// </summary>
        protected CyM0S8AnalogMgr m_mgr;
        /// <summary>
        /// The routing-resource graph, typed for this chip. It supplies SarmuxSpecialNodes (per-SAR
        /// switch sets, wires and forbidden edges), NodesForCounter and ReverseUABSwitches.
        /// </summary>
        protected CyM0S8AnalogRrg m_rrg;

        /// <summary>
        /// Collects the ports of one SAR mux cell while ports are processed. The input lists are
        /// positional: entry n holds the net on the port with offset n, and any offset that was
        /// never seen stays as a null slot.
        /// </summary>
        private class SarMuxData
        {
            public CyP4RtrSarMuxNet PlusOut { get; set; }

            public CyP4RtrSarMuxNet MinusOut { get; set; }

            /// <summary>
            /// Common-negative input nets, indexed by cmn_neg port offset. RouteSarMux maps entry i
            /// to minus-mux input index NumMuxInputs + i.
            /// </summary>
            public IList<CyPkRtrNet> CommonVminus { get; set; }

            /// <summary>
            /// Plus-side input nets by muxin_plus offset. ConstructDesign rejects a null slot, so
            /// every offset from 0 up to the highest one must be connected.
            /// </summary>
            public IList<CyPkRtrNet> PlusIns { get; private set; }

            /// <summary>
            /// Minus-side input nets by muxin_minus offset. Entry j is checked only when bit j of
            /// the cell's DifferentialMask is set.
            /// </summary>
            public IList<CyPkRtrNet> MinusIns { get; private set; }

            /// <summary>
            /// The cell's component name, used only to label error messages. Every port of the cell
            /// rewrites it with the same value.
            /// </summary>
            public string Name { get; set; }

            public SarMuxData()
            {
                PlusOut = null;
                MinusOut = null;
                CommonVminus = new List<CyPkRtrNet>();
                PlusIns = new List<CyPkRtrNet>();
                MinusIns = new List<CyPkRtrNet>();
                Name = null;
            }
        }

        /// <summary>
        /// Maps each SAR mux cell to its collected data. ProcessPort is the only writer, and
        /// ConstructDesign reads the dictionary after the base construction, so the entries must
        /// come from ports processed during that construction.
        /// </summary>
        private Dictionary<CyP4SarMuxCell, SarMuxData> m_sarMuxData;

        /// <summary>
        /// The UAB input node whose switches DoArchSpecificMazeRoute reversed during the current
        /// maze route. DoMazeRoute clears it before routing and reverses the same node's switches
        /// again afterwards.
        /// </summary>
        private CyPkRtrNode m_uabTerm;

        #endregion // Class Members

        #region Constructor

        /// <summary>
        /// Keeps typed references to the manager and graph that are also handed to the base router.
        /// </summary>
        protected CyM0S8AnalogRouter(CyM0S8AnalogMgr mgr, CyM0S8AnalogRrg rrg, CyPkAnalogPlacer placer) :
            base(mgr, rrg, placer)
        {
            m_mgr = mgr;
            m_rrg = rrg;
        }

        #endregion // Constructor

        #region Chip-Specific Routing

        /// <summary>
        /// Builds the routing nets. The base construction runs first, and the SAR mux records it
        /// leaves behind are then checked and turned into nets. The method returns false at the
        /// first mux that lacks an output, or that has an input with too few actual targets. That
        /// leaves later muxes unprocessed and some nets possibly already added.
        /// </summary>
        internal override bool ConstructDesign()
        {
            // Created afresh on each call so records from an earlier construction do not carry
            // over.
            m_sarMuxData = new Dictionary<CyP4SarMuxCell, SarMuxData>();
            bool ret = base.ConstructDesign();
            if (!ret)
            {
                return ret;
            }

            foreach (KeyValuePair<CyP4SarMuxCell, SarMuxData> kvp in m_sarMuxData)
            {
                CyP4SarMuxCell mux = kvp.Key;
                SarMuxData data = kvp.Value;

                // A mux needs both outputs. A missing plus output is reported first, and a missing
                // minus output is reported only when the plus output exists.
                if (data.PlusOut == null)
                {
                    apr.MuxHasNoMouth(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, data.Name + " plus");
                    return false;
                }
                else if (data.MinusOut == null)
                {
                    apr.MuxHasNoMouth(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, data.Name + " minus");
                    return false;
                }

                foreach (CyPkRtrNet plusIn in data.PlusIns)
                {
                    // A null slot means a muxin_plus offset had no port. An input whose signal has
                    // fewer than two actual targets is also rejected, because reaching only the
                    // mux itself gives nothing to route from.
                    if (plusIn == null || CyHOBTOCell.GetActualTargetCount(plusIn.Signal) < 2)
                    {
                        // A null slot has no net to name, so the message uses a fixed label
                        // instead.
                        string plusName = plusIn != null ? plusIn.Name : "Sarmux vplus";
                        apr.MuxNoConcrete(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, plusName);
                        return false;
                    }
                }

                // Index j lines up with bit j of DifferentialMask. Null minus slots and
                // non-differential channels are skipped, so a single-ended channel needs no minus
                // source.
                for (int j = 0; j < data.MinusIns.Count; j++)
                {
                    CyPkRtrNet minusIn = data.MinusIns[j];
                    if (minusIn != null && mux.DifferentialMask[j])
                    {
                        int cntMinus = CyHOBTOCell.GetActualTargetCount(minusIn.Signal);
                        if (cntMinus < 2)
                        {
                            // In quiet mode the message is suppressed, but the construction still
                            // fails.
                            if (!m_mgr.IsQuiet)
                            {
                                apr.MuxNoConcrete(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, minusIn.Name);
                            }
                            return false;
                        }
                    }
                }

                // Add the sarmux plus and minus nets
                m_nets.Add(data.PlusOut);
                // The output nets are added to m_nets only after both input checks pass for this
                // mux.
                m_nets.Add(data.MinusOut);

                // We don't want to route the minus separately
                data.MinusOut.IsRoutedByAnotherNet = true;

                // Both nets get their own info object holding the same plus net, minus net and
                // common-negative list. That lets either side find its partner; GetMuxSide and
                // RouteSarMux depend on this.
                data.PlusOut.SarMuxMinusInfo = new CyP4SarmuxMinusInfo(data.PlusOut, data.MinusOut, data.CommonVminus);
                data.MinusOut.SarMuxMinusInfo = new CyP4SarmuxMinusInfo(data.PlusOut, data.MinusOut, data.CommonVminus);
                // Inputs are appended in list order, so input i of the plus net and input i of the
                // minus net refer to the same channel offset. Null minus slots are passed as well,
                // which keeps that alignment.
                CreateSarMuxInputs(data.PlusOut, data.PlusIns);
                CreateSarMuxInputs(data.MinusOut, data.MinusIns);

            }

            return ret;
        }

        /// <summary>
        /// After the base correlation succeeds, each SAR mux with a minus output gets its
        /// temperature-sensor minus inputs rewritten. A false result from the base skips this step.
        /// </summary>
        protected override bool CorrelateWithPlacerResults(bool tentative)
        {
            bool ret = base.CorrelateWithPlacerResults(tentative);

            if (ret)
            {
                foreach (SarMuxData data in m_sarMuxData.Values)
                {
                    if (data.MinusOut != null)
                    {
                        HandleSarMuxTempSensor(data.MinusOut);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Fixes the sources of temperature-sensor minus inputs. It first looks for a net that has
        /// a port on the Vref cell with the matching Id. If that net exists, every temperature
        /// minus slot is pointed at it. If not, each such slot is tied to the SAR's VssaKelvin node
        /// and, when the plus side is locked, given a locked path through a sequencer-controlled
        /// switch.
        /// </summary>
        private void HandleSarMuxTempSensor(CyP4RtrSarMuxNet minusNet)
        {
            CyPkRtrNet tempSensor = null;
            int sarIdx = minusNet.AssociatedSarIdx();

            // The scan covers the minus-mux inputs and as many further indices as there are
            // common-negative entries. It stops at the first match because the loop condition
            // tests tempSensor.
            for (int i = 0; tempSensor == null && i < minusNet.NumMuxInputs + minusNet.SarMuxMinusInfo.CommonVNeg.Count; ++i)
            {
                CyPkRtrNet net = minusNet.GetMuxInput(i);
                foreach (CyPort port in net.DbPorts)
                {
                    var vcell = port.Comp as CyPkVrefCell;
                    if (vcell != null)
                    {
                        // The Guid is compared in upper case, so the lower-case text that
                        // Guid.ToString produces still matches the upper-case literal.
                        if (vcell.Id.Guid.ToString().ToUpperInvariant() == "27E55207-D708-4E0A-9CA9-208BEFB90B23")
                        {
                            // found the temp sensor
                            tempSensor = net;
                            // This break exits only the port loop. The outer loop then ends
                            // because tempSensor is no longer null.
                            break;
                        }
                    }
                }
            }

            // We assume that if one temp sensor minus input is connected to
            // the temp sensor net, all minus inputs should be sourced from
            // the temp sensor.
            for (int i = 0; i < minusNet.NumMuxInputs; i++)
            {
                CyPkRtrNet minusInput = minusNet.GetMuxInput(i);
                // Only slots that the minus net flags as temperature minus inputs are changed; all
                // other slots keep their inputs.
                if (minusNet.IsTempMinusInput(i))
                {
                    if (tempSensor != null)
                    {
                        minusNet.ReplaceMuxInput(i, tempSensor);
                    }
                    else if (!minusInput.Connections.Contains(m_rrg.SarmuxSpecialNodes[sarIdx].VssaKelvin))
                    {
                        // The Contains check keeps the VssaKelvin node from being added twice when
                        // correlation runs more than once.
                        minusInput.Connections.Add(m_rrg.SarmuxSpecialNodes[sarIdx].VssaKelvin);
                        // Locking goes ahead only when the plus input in this slot is locked and
                        // neither the minus slot nor the minus input is locked yet. Otherwise the
                        // slot keeps just the added connection, and routing decides the path
                        // later.
                        if (!minusNet.SarMuxMinusInfo.PlusMux.IsLockedMuxInput(i) ||
                            minusNet.IsLockedMuxInput(i) ||
                            minusInput.IsLocked)
                        {
                            continue;
                        }

                        // The wire on the VssaKelvin terminal is locked on the input, and the
                        // SAR's vminus wire is locked on the minus net, which fixes both ends of
                        // the path.
                        CyPkRtrNode portForVssaK = CyPkRtrNode.FindWireOnTerminal(m_rrg.SarmuxSpecialNodes[sarIdx].VssaKelvin);
                        minusInput.LockedNodes.Add(portForVssaK);
                        minusNet.LockedNodes.Add(m_rrg.SarmuxSpecialNodes[sarIdx].SarmuxVMinus);

                        CyPkRtrSwitchNode sarSwitch = null;
                        // Looks at the neighbours of that wire for a switch controlled by the SAR
                        // sequencer. The first one found is used, and if none exists no locked mux
                        // path is recorded.
                        foreach (CyPkRtrEdge edge in portForVssaK.AllEdges)
                        {
                            CyPkRtrSwitchNode switchNode = CyPkRtrEdge.GetOtherNode(edge, portForVssaK) as CyPkRtrSwitchNode;
                            if (switchNode != null && switchNode.IsSarSeqControlled)
                            {
                                sarSwitch = switchNode;
                                break;
                            }
                        }

                        if (sarSwitch != null)
                        {
                            // Pads with nulls so index i exists. For example, a Count of 1 with i
                            // = 3 adds three nulls before slot 3 is assigned.
                            while (minusNet.LockedMuxInputs.Count <= i)
                            {
                                minusNet.LockedMuxInputs.Add(null);
                            }
                            minusNet.LockedMuxInputs[i] = new List<CyPkRtrNode> { sarSwitch };

                            while (minusNet.MuxedSolutions.Count <= i)
                            {
                                minusNet.MuxedSolutions.Add(null);
                            }
                            // MuxedSolutions[i] and LockedMuxInputs[i] end up as the same list
                            // instance.
                            minusNet.MuxedSolutions[i] = minusNet.LockedMuxInputs[i];

                            minusNet.SetHwControlledSw(i, sarSwitch);

                            // The sequencer switch is claimed statically on the SARSEQ counter for
                            // this net and input.
                            ApplyToCounter(CyUseCounterType.SARSEQ, sarSwitch, minusNet, (counter) =>
                            {
                                counter.Add(minusNet, minusInput, sarSwitch, CyUseCounterExclusivity.STATIC);
                            });
                            // For SARSEQ, GetSecondaryCounters includes FW when the switch needs
                            // digital control and the net is not a CapSense net, or when the base
                            // adds FW. Only when FW is absent is the switch also registered on its
                            // FW counter, as dynamic at-most-one.
                            IEnumerable<CyUseCounterType> secondaryCounters = new HashSet<CyUseCounterType>(GetSecondaryCounters(CyUseCounterType.SARSEQ, sarSwitch, minusNet));
                            if (!secondaryCounters.Contains(CyUseCounterType.FW))
                            {
                                sarSwitch.Counters[CyUseCounterType.FW].Add(minusNet, minusInput, sarSwitch, CyUseCounterExclusivity.DYNAMIC_AT_MOST_ONE);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds mux inputs for a mux output port. For a SAR mux output, the base input creation
        /// is skipped, because ConstructDesign attaches those inputs through CreateSarMuxInputs.
        /// After that, the CapSense and codegen flags are carried from the inputs to the mux net.
        /// </summary>
        protected override void CreateMuxInputs(CyPort muxOutput)
        {
            // Extra processing is needed for the sarmux as we can only have one input per net
            if (!(muxOutput.Comp is CyP4SarMuxCell))
            {
                base.CreateMuxInputs(muxOutput);
            }

            CySignal muxOutputSignal = muxOutput.Signal;
            // The net registered for the output signal is taken as a mux net.
            var newMuxNet = NetsDict[muxOutputSignal] as CyPkRtrMuxNet;

            // HOBTO-3961 We need to propagate to the net if CapSense pin
            // is used in a mux. We can't track this down properly later.
            if (!newMuxNet.IsCapSenseNet)
            {
                // The flags are OR-ed over all inputs. For example, inputs with RequiresCodegen
                // false and true leave the mux net at true. The loop is skipped entirely for a net
                // already marked CapSense, so RequiresCodegen is not propagated in that case.
                for (int i = 0; i < newMuxNet.NumMuxInputs; ++i)
                {
                    CyPkRtrNet muxInput = newMuxNet.GetMuxInput(i);
                    newMuxNet.IsCapSenseNet |= muxInput.IsCapSenseNet;
                    newMuxNet.RequiresCodegen |= muxInput.RequiresCodegen;
                }
            }
        }

        /// <summary>
        /// SAR mux cell ports are recorded in m_sarMuxData instead of going to the base handling.
        /// For those ports the result is true, and netTieCount is left unchanged. All other ports
        /// are passed to the base.
        /// </summary>
        protected override bool ProcessPort(CyPort port, out bool isMuxOutput, ref int netTieCount)
        {
            bool noWarnings = true;

            CyComp comp = port.Comp;
            CySignal signal = port.Signal;
            if (comp.CompDef is CyP4CompDefSarMuxCell)
            {
                CyP4SarMuxCell sarCell = comp as CyP4SarMuxCell;
                // Creates the cell's record on its first port, so ports can arrive in any order.
                SarMuxData data = m_sarMuxData.GetOrCreateEntry(sarCell, () => new SarMuxData());
                data.Name = comp.Name;

                switch (port.PortDef.Name)
                {
                    // Either output port name produces the plus-side net.
                    case "vout_plus":
                    case "muxout_plus":
                        isMuxOutput = true;

                        // The plus net gets the cell's differential mask as an array and an
                        // instance name ending in _A. It then replaces the signal's entry in
                        // NetsDict, so later lookups by this signal find the SAR mux net.
                        CyP4RtrSarMuxNet plusNet = new CyP4RtrSarMuxNet(signal, sarCell.DifferentialMask.ToArray())
                        {
                            MuxInst = (comp as ICyPkAnalogMuxCell),
                            MuxInstName = comp.Name + "_CYAMUXSIDE_A",
                        };
                        data.PlusOut = plusNet;

                        NetsDict[signal] = plusNet;

                        break;

                    case "vout_minus":
                    case "muxout_minus":
                        isMuxOutput = true;

                        // Same as the plus side, except the instance name ends in _B and the net
                        // is stored as MinusOut.
                        CyP4RtrSarMuxNet minusNet = new CyP4RtrSarMuxNet(signal, sarCell.DifferentialMask.ToArray())
                        {
                            MuxInst = (comp as ICyPkAnalogMuxCell),
                            MuxInstName = comp.Name + "_CYAMUXSIDE_B",
                        };
                        data.MinusOut = minusNet;

                        NetsDict[signal] = minusNet;

                        break;

                    // For a common-negative input, the signal's net is flagged and stored by port
                    // offset. For example, offset 2 on an empty list adds three nulls and then
                    // fills slot 2.
                    case "cmn_neg":
                        isMuxOutput = false;

                        // Populate the input
                        NetsDict[signal].IsSarMuxCommonNeg = true;
                        while (data.CommonVminus.Count <= port.Offset)
                        {
                            data.CommonVminus.Add(null);
                        }
                        data.CommonVminus[port.Offset] = NetsDict[signal];

                        break;

                    // Same offset-indexed storage as cmn_neg, filling PlusIns and flagging the net
                    // as a vplus input.
                    case "muxin_plus":
                        isMuxOutput = false;

                        NetsDict[signal].IsSarMuxVPlusInput = true;
                        while (data.PlusIns.Count <= port.Offset)
                        {
                            data.PlusIns.Add(null);
                        }
                        data.PlusIns[port.Offset] = NetsDict[signal];

                        break;

                    // Same offset-indexed storage, filling MinusIns and flagging the net as a
                    // vminus input.
                    case "muxin_minus":
                        isMuxOutput = false;

                        NetsDict[signal].IsSarMuxVMinusInput = true;

                        while (data.MinusIns.Count <= port.Offset)
                        {
                            data.MinusIns.Add(null);
                        }

                        data.MinusIns[port.Offset] = NetsDict[signal];

                        break;

                    // Any other port on the SAR mux cell is neither stored nor treated as a mux
                    // output.
                    default:
                        isMuxOutput = false;
                        break;
                }
            }
            else
            {
                noWarnings = base.ProcessPort(port, out isMuxOutput, ref netTieCount);
            }

            return noWarnings;
        }

        /// <summary>
        /// After the base post-processing, CSD cell ports on the net decide two flags: a net
        /// becomes a CapSense net, or it is excluded from codegen. Each port is checked, so a
        /// single matching port is enough to set the flag.
        /// </summary>
        protected override void PostProcessNet(CyPkRtrNet net)
        {
            base.PostProcessNet(net);

            foreach (CyPort port in net.DbPorts)
            {
                CyHobtoCSDCell csdcell = port.Comp as CyHobtoCSDCell;
                CyHOBTOCompDefCSDCell cDef = m_mgr.MappedDesign.CompDefP4CSDCell;
                // Non-null only when the design's CSD definition is the v2 type. The v2-only port
                // checks below depend on it.
                CyHOBTOCompDefCSDv2Cell def2tmp = cDef as CyHOBTOCompDefCSDv2Cell;
                if (csdcell != null)
                {
                    if (csdcell.IsCapSense)
                    {
                        // On a CapSense cell, Shield always marks the net as CapSense, while Tx
                        // and Sense mark it only when GangedCsx is false.
                        if (port.PortDef == cDef.Shield || (!csdcell.GangedCsx && (port.PortDef == cDef.Tx || port.PortDef == cDef.Sense)))
                        {
                            net.IsCapSenseNet = true;
                        }
                        else if (port.PortDef == cDef.CMod || port.PortDef == cDef.CshTank || port.PortDef == cDef.AMuxA || port.PortDef == cDef.AMuxB ||
                            (def2tmp != null && (port.PortDef == def2tmp.DedicatedIO || port.PortDef == def2tmp.ShieldPad)))
                        {
                            net.RequiresCodegen = false;
                        }
                    }
                    // A v2 AdcChannel port clears RequiresCodegen whether or not the cell is
                    // CapSense.
                    if ((def2tmp != null) && (port.PortDef == def2tmp.AdcChannel))
                    {
                        net.RequiresCodegen = false;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the preferred source port to index 0 and keeps the others in their order. The
        /// preference order is: a port with OUTPUT direction (half-UAB inputs excluded), then the
        /// first CSD cell port, then the first fixed IO cell port, then an INPUT-direction port.
        /// For example, in [unfixed GPIO, CSD, fixed GPIO] with no OUTPUT port, the CSD port moves
        /// to the front. Lists with zero or one entry are left unchanged.
        /// </summary>
        protected override void ReorderForSource(List<CyPort> targets)
        {
            if (targets.Count > 1)
            {
                if (FindPreferredPort(targets, CyDirection.OUTPUT))
                {
                    return;
                }

                // Move things in priority order
                // => PRGIO is OUTPUT, GPIOs are UNKNOWNs
                // first try DSI sources
                for (int pass = 0; pass < 2; pass++)
                {
                    for (int j = 0; j < targets.Count; j++)
                    {
                        CyPort port = targets[j];
                        CyPkIOCell ioCell = port.Comp as CyPkIOCell;
                        CyHobtoCSDCell csdCell = port.Comp as CyHobtoCSDCell;

                        if (ioCell != null || csdCell != null)
                        {
                            // pass 0, we are looking for a DSI source: CYCSD
                            if (pass == 0)
                            {
                                // Pass 0 considers only CSD cell ports, so an IO cell is skipped
                                // here even if it is fixed.
                                if (csdCell == null)
                                {
                                    continue;
                                }
                            }
                            else if (pass == 1)
                            {
                                // second pass, we are looking for a locked GPIO
                                if (ioCell == null)
                                {
                                    // Pass 1 considers only IO cells that are fixed, which means
                                    // placed.
                                    continue;
                                }
                                else if (!ioCell.IsFixed)
                                {
                                    continue;
                                }
                            }
                            else if (ioCell == null)
                            {
                                continue;
                            }

                            // Make this the first target
                            if (j != 0)
                            {
                                // Remove-then-insert puts the port at the front and shifts the
                                // earlier entries down by one.
                                targets.RemoveAt(j);
                                targets.Insert(0, port);
                            }

                            return;
                        }
                    }
                }

                // The last fallback. Its result is ignored, and if no INPUT-direction port
                // qualifies, the list stays as it was.
                FindPreferredPort(targets, CyDirection.INPUT);
            }
        }

        /// <summary>
        /// Possibly reorder the passed-in targets so that the port with the given direction is first
        /// </summary>
        /// <returns>TRUE if we found it in the list</returns>
        private static bool FindPreferredPort(List<CyPort> targets, CyDirection dir)
        {
            for (int j = 0; j < targets.Count; j++)
            {
                CyPort port = targets[j];
                // Input ports of half-UAB cells are never picked, so a search for INPUT skips them
                // and moves on to the next port.
                if (!(port.Comp is CyP4HalfUabCell) || port.Direction != CyDirection.INPUT)
                {
                    if (port.Direction == dir)
                    {
                        if (j != 0)
                        {
                            targets.RemoveAt(j);
                            targets.Insert(0, port);
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The CMOD and CSH-tank pins are attached to the amuxbus only after all nets have routed
        /// successfully.
        /// </summary>
        protected override bool DoRoute(bool bailOnFailure, TextWriter log)
        {
            bool retval = base.DoRoute(bailOnFailure, log);

            if (retval)
            {
                HookupCmodCshToAmuxbus();
            }

            return retval;
        }

        /// <summary>
        /// On the first expansion from a UAB input node, its switches are reversed before the base
        /// handles the node. The node is remembered so DoMazeRoute can reverse them back once the
        /// route is done.
        /// </summary>
        protected override void DoArchSpecificMazeRoute(CyPkRtrNode node, bool first)
        {
            if (first && node.IsUABInput)
            {
                m_rrg.ReverseUABSwitches(node);
                m_uabTerm = node;
            }

            base.DoArchSpecificMazeRoute(node, first);
        }

        protected override bool DoMazeRoute(int nTargets, int nLocked, CyPkRtrNet primary, CyPkRtrNet secondary,
            bool saveResults, int? inputId, CyPkRtrLockedMode lockedMode, bool isHwMuxInput = false)
        {
            // Cleared first so that only a reversal made during this maze route gets undone
            // afterwards.
            m_uabTerm = null;

            bool ret = base.DoMazeRoute(nTargets, nLocked, primary, secondary, saveResults, inputId, lockedMode,
                isHwMuxInput);

            // Reverses the recorded node's switches again, whether the route succeeded or not.
            if (m_uabTerm != null)
            {
                m_rrg.ReverseUABSwitches(m_uabTerm);
            }

            return ret;
        }

        /// <summary>
        /// Hands the routed nets to the codegen manager in three groups: SAR mux nets, other mux
        /// nets, and all remaining nets, which include net ties. Pin amux register information is
        /// fixed up before the lists are built.
        /// </summary>
        protected internal override void PopulateCgNetMgr()
        {
            m_rrg.FixupPinAmuxRegisterInfo();

            List<ICyAnalogCgNet> cgNets = new List<ICyAnalogCgNet>();
            List<ICyAnalogCgMux> muxes = new List<ICyAnalogCgMux>();
            List<CyP4RtrSarMuxNet> sarmuxes = new List<CyP4RtrSarMuxNet>();
            foreach (CyPkRtrNet net in m_nets)
            {
                //Exclude net ties from the list of muxes
                if (net.IsMux && !net.IsNetTie)
                {
                    var sarMuxNet = net as CyP4RtrSarMuxNet;
                    if (sarMuxNet != null)
                    {
                        sarmuxes.Add(sarMuxNet);
                        continue;
                    }

                    muxes.Add(net as CyPkRtrMuxNet);
                }
                else
                {
                    cgNets.Add(net);
                }
            }

            // The three lists replace whatever the manager held before.
            m_mgr.Muxes = muxes;
            m_mgr.StaticNets = cgNets;
            m_mgr.SarMuxes = sarmuxes;
        }

        /// <summary>
        /// Lists the counters that conflict with a use of counterType on this node. For a switch
        /// that needs digital control on a non-CapSense net, FW yields DSI and SARSEQ, and DSI
        /// yields FW. DSI and SARSEQ always exclude each other. SARSEQ also inherits the
        /// secondaries of DSI except SARSEQ itself. The base results are appended last. The output
        /// can contain duplicates, which is why HandleSarMuxTempSensor puts it into a HashSet.
        /// </summary>
        protected override IEnumerable<CyUseCounterType> GetSecondaryCounters(CyUseCounterType counterType, CyPkRtrNode node, CyPkRtrNet primary)
        {
            CyPkRtrSwitchNode switchNode = node as CyPkRtrSwitchNode;
            if (switchNode != null && m_mgr.StaticSwitchNeedsDigital(switchNode) && !primary.IsCapSenseNet)
            {
                if (counterType == CyUseCounterType.FW)
                {
                    yield return CyUseCounterType.DSI;
                    yield return CyUseCounterType.SARSEQ;
                }
                else if (counterType == CyUseCounterType.DSI)
                {
                    yield return CyUseCounterType.FW;
                }
            }

            // DSI and SARSEQ are considered to be exclusive.
            if (counterType == CyUseCounterType.DSI)
            {
                yield return CyUseCounterType.SARSEQ;
            }
            if (counterType == CyUseCounterType.SARSEQ)
            {
                yield return CyUseCounterType.DSI;

                // The recursion goes only one level deep, because the DSI case never recurses.
                foreach (CyUseCounterType counter in GetSecondaryCounters(CyUseCounterType.DSI, node, primary))
                {
                    if (counter != CyUseCounterType.SARSEQ)
                    {
                        yield return counter;
                    }
                }
            }

            foreach (CyUseCounterType secondaryType in base.GetSecondaryCounters(counterType, node, primary))
            {
                yield return secondaryType;
            }

            yield break;
        }

        /// <summary>
        /// Blocks a path step that completes the sequence user IO, GPIO, GPIO wire, pin-amuxbus
        /// switch, in either direction, when that switch needs digital control and the pin's IO
        /// cell cannot provide a DSI for the amuxbus. Paths of three nodes or fewer, and steps that
        /// match neither direction, go straight to the base check.
        /// </summary>
        protected override bool IsValidForExpansion(List<CyPkRtrNode> prevPath, CyPkRtrNode candidate, CyPkRtrNet net, bool routingMuxInputs)
        {
            if (prevPath.Count > 2)
            {
                // See if the candidate connects a pin to the amuxbus
                CyPkRtrSwitchNode switchNode = null;
                CyPkRtrNode hvaWire = null;
                CyPkRtrGPIONode gpio = null;
                CyPkRtrUSERIONode userio = null;

                CyPkRtrSwitchNode currentSwitch = candidate as CyPkRtrSwitchNode;
                if (currentSwitch != null && currentSwitch.IsPinAmuxbusSwitch)
                {
                    // When the candidate is the switch, the last three path nodes are read
                    // backwards as wire, GPIO and user IO.
                    switchNode = candidate as CyPkRtrSwitchNode;
                    hvaWire = prevPath[prevPath.Count - 1];
                    gpio = prevPath[prevPath.Count - 2] as CyPkRtrGPIONode;
                    userio = prevPath[prevPath.Count - 3] as CyPkRtrUSERIONode;
                }
                else if (candidate.IsUserIO)
                {
                    // When the candidate is the user IO, the same pattern is read in the reverse
                    // order, ending at the switch three nodes back.
                    userio = candidate as CyPkRtrUSERIONode;
                    gpio = prevPath[prevPath.Count - 1] as CyPkRtrGPIONode;
                    hvaWire = prevPath[prevPath.Count - 2];
                    switchNode = prevPath[prevPath.Count - 3] as CyPkRtrSwitchNode;
                }

                // All four roles must match their types, and the middle wire must be a GPIO wire,
                // before the DSI rule applies.
                if (switchNode != null && hvaWire != null && hvaWire.IsGPIOWire && gpio != null && userio != null)
                {
                    if (m_mgr.StaticSwitchNeedsDigital(switchNode) && !m_mgr.DSIAvailableForAmuxbus(userio.IoCell))
                    {
                        return false;
                    }
                }
            }

            return base.IsValidForExpansion(prevPath, candidate, net, routingMuxInputs);
        }

        /// <summary>
        /// Configures pins for the amuxbus from the routed nets, skipping CapSense nets. Per net,
        /// it collects the switches to configure through HSIOM and the candidates for DSI control.
        /// It then sets HSIOM amuxbus and SIO reference selections and hooks up digital control. It
        /// returns false at the first HSIOM failure, and nets already processed keep their
        /// settings.
        /// </summary>
        public bool PopulatePinAmuxConnections()
        {
            foreach (CyPkRtrNet net in m_nets)
            {
                //Process regular net, non-captouch
                if (net.IsCapSenseNet)
                {
                    continue;
                }

                // So we don't configure the same IOCell multiple times
                var configuredIOCells = new HashSet<CyPkRtrSwitchNode>();
                var hwLockedSwitches = new HashSet<CyPkRtrSwitchNode>();

                var dsiCandidates = new HashSet<CyPkRtrSwitchNode>();

                foreach (CyPkRtrSwitchNode current in net.GetSwitches(false))
                {
                    // Static switches are configured only when the net needs codegen, but every
                    // one of them is a DSI candidate.
                    if (net.RequiresCodegen)
                    {
                        configuredIOCells.Add(current);
                    }

                    dsiCandidates.Add(current);
                }

                // Here, we populate both configured and HW controlled HOBTOs
                if (net.IsHwMux)
                {
                    var updateSolution = net as CyPkRtrHwMuxNet;
                    for (int i = 0; i < updateSolution.NumMuxInputs; i++)
                    {
                        CyPkRtrSwitchNode swNode = updateSolution.GetHwControlledSwitch(i);
                        if (swNode != null && swNode.IsSpecialIOSwitch)
                        {
                            configuredIOCells.Add(swNode);
                            hwLockedSwitches.Add(swNode);
                        }
                    }
                }
                else if (net.IsMux)
                {
                    var mux = net as CyPkRtrMuxNet;
                    List<List<CyPkRtrSwitchNode>> nodePaths;
                    mux.GetStaticMuxSwitches(out nodePaths);
                    foreach (var switches in nodePaths)
                    {
                        foreach (CyPkRtrSwitchNode swNode in switches)
                        {
                            if (swNode.IsPinAmuxbusSwitch)
                            {
                                dsiCandidates.Add(swNode);
                            }
                        }
                    }
                }

                foreach (CyPkRtrSwitchNode node in configuredIOCells)
                {
                    if (node.IsSpecialIOSwitch)
                    {
                        // A negative amuxbus id means the switch is not on a bus, and it is
                        // skipped.
                        int amuxBus = CyM0S8AnalogRrg.GetSwitchAmuxbusId(node);
                        if (amuxBus >= 0)
                        {
                            if (node.IsPinAmuxbusSwitch)
                            {
                                if (!ConfigureHSIOMForAmuxbus(node, amuxBus, hwLockedSwitches.Contains(node)))
                                {
                                    return false;
                                }
                            }
                            else if (node.IsPinSioVrefSwitch)
                            {
                                foreach (CyPkIOCell cell in m_mgr.LocateIOCellsForSIORefSwitch(node))
                                {
                                    // Bus 0 selects the VDDIO0 reference, and any other bus id
                                    // selects VDDIO1. This applies to every IO cell that the SIO
                                    // reference switch serves.
                                    cell.SioRefSelSetting = (amuxBus == 0) ? CyPkIOCell.SioRefSel.VDDIO0 : CyPkIOCell.SioRefSel.VDDIO1;
                                }
                            }
                        }
                    }
                }

                //Apply all the digital muxes to the DSI
                foreach (CyPkRtrSwitchNode node in dsiCandidates)
                {
                    // Digital control is hooked up only for pin-amuxbus switches that need digital
                    // control and are on a bus. The GPIO box and cell must also both be found.
                    if (m_mgr.StaticSwitchNeedsDigital(node) && node.IsPinAmuxbusSwitch)
                    {
                        int amuxBus = CyM0S8AnalogRrg.GetSwitchAmuxbusId(node);
                        if (amuxBus >= 0)
                        {
                            CyPkIOBox box;
                            CyPkIOCell gpioCell;
                            m_mgr.GetGPIOForSwitch(node, out box, out gpioCell);
                            if (box != null && gpioCell != null)
                            {
                                HookupDigitalControl(gpioCell);
                                // The placeholder bus is set only when the box has none yet
                                // (negative), so a bus set earlier in this method is kept.
                                if (box.AmuxbusIndex < 0)
                                {
                                    // We don't want to configure the amuxbus at this point.
                                    // This is just to ensure that static switches have some amuxbus assigned to them.
                                    box.AmuxbusIndex = 2;
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Sets the IO box's amuxbus for a pin switch. No box is reported as success without any
        /// change. For a placed IO cell, the method fails and reports an error when the switch
        /// needs digital control but DSI is not available for the cell. Unplaced cells, or boxes
        /// carrying something other than an IO cell, skip that check.
        /// </summary>
        protected virtual bool ConfigureHSIOMForAmuxbus(CyPkRtrSwitchNode switchNode, int amuxBus, bool dsiControlled)
        {
            CyPkIOBox box;
            int portId;
            int regId;

            m_mgr.LocateIOBoxForHSIOMSwitch(switchNode, out box, out portId, out regId);
            if (box == null) // vref controlled
            {
                return true;
            }

            var cell = box.Carrying as CyPkIOCell;
            if (cell != null)
            {
                if (cell.IsFixed)
                {
                    // The location is used only to build the GPIO name in the error message.
                    CyPkIOBoxLocation loc = (CyPkIOBoxLocation)cell.Location;
                    if (!m_mgr.DSIAvailableForAmuxbus(cell) && m_mgr.StaticSwitchNeedsDigital(switchNode))
                    {
                        apr.DigitalOutputBlocksAmuxSwitch(CyFitter.DsFitMsgMgr,
                            CyApp.Current.ExecutableName,
                            cell.Name,
                            CyAnalogGraphTerm.MakeGPIOName(loc.RealPortId, loc.IoId)
                            );
                        return false;
                    }
                }
            }

            box.AmuxbusIndex = amuxBus;

            return true;
        }

        /// <summary>
        /// Chooses how a pin's analog switch gets its digital control. The CSX crossbar is used
        /// when the device is not pre-HOBTO and the pin connects to an active CSDv1 capacitor port.
        /// Otherwise the control is the constant-one signal.
        /// </summary>
        private void HookupDigitalControl(CyPkIOCell ioCell)
        {
            // look for a CSDv1 cell to use to build a crossbar connector
            CyP4CSDv1Cell csdCell = FindCsdCintConnection(ioCell);

            // Only hookup CSXv2+ CSD Cint Connection
            if (!CyDcUtils.IsPreHobto(m_mgr.MappedDesign.Chip.DeviceNode) && csdCell != null)
            {
                HookupCsxControl(ioCell, csdCell);
            }
            else // just simple constant for the CMOD/CSH control
            {
                HookupConstDSI(ioCell);
            }
        }

        /// <summary>
        /// Drives the pin's input from the CSDv1 cell's enable port that matches the pin: CapHiEn
        /// for CMod and CapLoEn for CshTank. A pin on neither port returns without change and gets
        /// no constant fallback. If the port has no signal yet, a uniquely named internal signal is
        /// created and attached, so later calls reuse it.
        /// </summary>
        private void HookupCsxControl(CyPkIOCell ioCell, CyP4CSDv1Cell csx)
        {
            // crossbar connectors
            CyPortDef def = null;
            if (ioCell.AnalogTerminal == csx.CMod)
            {
                def = csx.MyCompDef.CapHiEn;
            }
            else if (ioCell.AnalogTerminal == csx.CshTank)
            {
                def = csx.MyCompDef.CapLoEn;
            }
            else
            {
                return;
            }

            CySignal input = csx.GetSignal(def);
            if (input == null)
            {
                CyName name = m_mgr.MappedDesign.NameMgr.GetUniqueName(csx.Name + "__" + def.Name);
                input = m_mgr.MappedDesign.SigMgr.Create(name, CySignalType.NON_OBSERVABLE_INTERNAL);
                csx.SetSignal(input, def);
            }

            // The OUTPUT analog-control flag is added with OR, which keeps any other flags the
            // cell already has.
            ioCell.HasRoutedAnalogControl |= CyPkIOCell.AnalogControl.OUTPUT;
            ioCell.Input = input;
        }

        /// <summary>
        /// Returns the first CSDv1 cell whose CMod or CshTank port is on the pin's analog terminal
        /// and whose Rx or Tx signal has more than one actual target. If there is no analog
        /// terminal or no such cell, it returns null.
        /// </summary>
        private CyP4CSDv1Cell FindCsdCintConnection(CyPkIOCell ioCell)
        {
            if (ioCell.AnalogTerminal != null)
            {
                // see if they are to the cmod or csh_tank pin of the CSDv1 program
                foreach (CyPort port in ioCell.AnalogTerminal.Targets)
                {
                    var csdCell = port.Comp as CyP4CSDv1Cell;

                    if (csdCell != null)
                    {
                        if (port.PortDef == csdCell.MyCompDef.CMod || port.PortDef == csdCell.MyCompDef.CshTank)
                        {
                            if (CyHOBTOCell.GetActualTargetCount(csdCell.Rx) > 1 || CyHOBTOCell.GetActualTargetCount(csdCell.Tx) > 1)
                            {
                                return csdCell;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// For a SAR mux net, every switch on its static paths that uses a DSI counter causes all
        /// switches sharing that counter to lose DSI capability on their pads. The pad is found
        /// through the HSIOM register and changed only when both ids are positive. Other hardware
        /// muxes use the base handling.
        /// </summary>
        protected override void HandleMuxHwControls(CyPkRtrHwMuxNet mux, Dictionary<KeyValuePair<int, int>, CyPkIOCell> iocellsByPort, Dictionary<CyCompDef, List<CyPkCell>> otherCells)
        {
            var sarMuxNet = mux as CyP4RtrSarMuxNet;
            if (sarMuxNet != null)
            {
                var padReg = m_mgr.MappedDesign.DB.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.PIN);

                List<List<CyPkRtrSwitchNode>> nodePaths;
                sarMuxNet.GetStaticMuxSwitches(out nodePaths);
                foreach (var switches in nodePaths)
                {
                    foreach (CyPkRtrSwitchNode swNode in switches)
                    {
                        int portId;
                        int pinId;
                        CyUseCounter counter;

                        // We don't want to lock DSI on pins that use muxes as DSI busses are currently limited to 2
                        // This is a HW2 requirement that doesn't matter in HW1
                        if (swNode.Counters.TryGetValue(CyUseCounterType.DSI, out counter))
                        {
                            foreach (CyPkRtrSwitchNode counterSwitchNode in m_rrg.NodesForCounter[counter])
                            {
                                m_mgr.GetPortPinFromHSIOMRegister(counterSwitchNode.Info, out portId, out pinId);
                                if (portId > 0 && pinId > 0)
                                {
                                    padReg.RemoveCapabilityForPad(portId, pinId, CyIOCapability.DSI);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                base.HandleMuxHwControls(mux, iocellsByPort, otherCells);
            }
        }

        /// <summary>
        /// After the base configuration, the pin's box gets the switch's amuxbus id, or 2 when the
        /// id is negative. The box is then marked as not burned.
        /// </summary>
        protected override void ConfigureIOForHwMux(int portNum, int pinNum, bool useOe, CySignal muxSig, CyPkRtrSwitchNode hwSwitch, IDictionary<KeyValuePair<int, int>, CyPkIOCell> ioCellsByPort)
        {
            base.ConfigureIOForHwMux(portNum, pinNum, useOe, muxSig, hwSwitch, ioCellsByPort);

            CyPkIOBox box = m_mgr.MappedDesign.Chip.GetBoxForIO(portNum, pinNum);
            int amuxBus = CyM0S8AnalogRrg.GetSwitchAmuxbusId(hwSwitch);
            box.AmuxbusIndex = amuxBus >= 0 ? amuxBus : 2;
            box.Burned = CyPkIOBox.BurnReason.NotBurned;
        }

        /// <summary>
        /// Connects a mux control signal to a non-IO block chosen by port number. At -2 it goes to
        /// the sole SAR cell's SwCtrl bit, but only for pin numbers up to 2. At -4 or -5 it goes to
        /// the sole pass-block cell's Ctb0 or Ctb1 data port, using the OE port when useOe is set
        /// and the output port otherwise. Any other port number changes nothing.
        /// </summary>
        protected override void ConfigureNonIOForHwMux(int portNum, int pinNum, bool useOe, CySignal sig, CyPkRtrSwitchNode hwSwitch, IDictionary<CyCompDef, List<CyPkCell>> otherCells)
        {
            if (portNum == -2)
            {
                var def = m_mgr.MappedDesign.CompDefP4SarCell;
                CyP4SarCell cell = GetOrCreateSoleCell(def, otherCells, name => new CyP4SarCell(m_mgr.MappedDesign, name));
                if (pinNum <= 2)
                {
                    cell.SetSignal(sig, cell.MyCompDef.SwCtrl, pinNum);
                }
            }
            else if (portNum == -4 || portNum == -5)
            {
                var def = m_mgr.MappedDesign.CompDefPassBlockCell;
                CyP4PassBlockCell cell = GetOrCreateSoleCell(def, otherCells, name => new CyP4PassBlockCell(m_mgr.MappedDesign, name));
                CyPortDef hboostPortDef;
                if (portNum == -4)
                {
                    hboostPortDef = useOe ? cell.MyCompDef.Ctb0DataOe : cell.MyCompDef.Ctb0DataOut;
                }
                else
                {
                    hboostPortDef = useOe ? cell.MyCompDef.Ctb1DataOe : cell.MyCompDef.Ctb1DataOut;
                }
                cell.SetSignal(sig, hboostPortDef, pinNum);
            }
        }

        /// <summary>
        /// Returns the first cell already listed for compDef. If there is none, it builds one with
        /// createCell, naming it uniquely from the given prefix or compDef's name plus "swctrl",
        /// and files it under the new cell's CompDef. Later calls with the same definition then get
        /// the same cell.
        /// </summary>
        protected T GetOrCreateSoleCell<T>(CyCompDef compDef, IDictionary<CyCompDef, List<CyPkCell>> otherCells, Func<CyName, T> createCell, string name = null) where T : CyPkCell
        {
            List<CyPkCell> existing;
            if (otherCells.TryGetValue(compDef, out existing) && existing.Count > 0)
            {
                return (T)existing[0];
            }

            string prefix = name ?? (compDef.Name + "swctrl");
            CyName cyName = m_mgr.MappedDesign.NameMgr.GetUniqueName(prefix);
            T cell = createCell(cyName);
            otherCells.AddToList(cell.CompDef, (CyPkCell)cell);
            return cell;
        }

        /// <summary>
        /// Drives a pin's input from the design's constant-one signal. It makes that signal
        /// constant if it is not yet, and creates a constant macrocell if it has no source.
        /// </summary>
        protected void HookupConstDSI(CyPkIOCell ioCell)
        {
            // connect the signal to constant
            CySignal input = m_mgr.MappedDesign.SigMgr.One;

            if (!input.IsConstant)
            {
                input.MakeConstant(true);
            }

            if (input.Source == null)
            {
                CyPkMapInternal.CreateConstMc(input, m_mgr.MappedDesign);
            }

            // Hook-up the input
            ioCell.HasRoutedAnalogControl |= CyPkIOCell.AnalogControl.OUTPUT;
            ioCell.Input = input;

            // And make sure the OE is ON (if the OUTPUT value wasn't routed -- previously it would have been!)
            if (ioCell.IsOutputUsed && !ioCell.OEVisible)
            {
                ioCell.SetOE(true);
            }
        }

        /// <summary>
        /// Handles each CSD cell in the design: the CMod net is hooked to amuxbus side 0 and the
        /// CshTank net to side 1. A side is hooked only when its signal has more than one actual
        /// target and a routed net exists for it.
        /// </summary>
        private void HookupCmodCshToAmuxbus()
        {
            foreach (CyComp comp in m_mgr.MappedDesign.CompMgr)
            {
                CyHobtoCSDCell csdCell = comp as CyHobtoCSDCell;
                if (csdCell != null)
                {
                    CyPkRtrNet cmodNet = null, cshNet = null;
                    if (csdCell.CMod != null && CyHOBTOCell.GetActualTargetCount(csdCell.CMod) > 1)
                    {
                        NetsDict.TryGetValue(csdCell.CMod, out cmodNet);
                    }
                    if (csdCell.CshTank != null && CyHOBTOCell.GetActualTargetCount(csdCell.CshTank) > 1)
                    {
                        NetsDict.TryGetValue(csdCell.CshTank, out cshNet);
                    }

                    if (cmodNet != null)
                    {
                        HookupSpecialCSDPinToAmuxbus(cmodNet, 0);
                    }
                    if (cshNet != null)
                    {
                        HookupSpecialCSDPinToAmuxbus(cshNet, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Searches the neighbours of the net's GPIO wires for a node on the requested amuxbus
        /// side, then adds it to the first static solution and to the static node set. The break
        /// leaves only the edge loop, so when several GPIO wires match, the match from the last one
        /// is used. With no match the net is unchanged.
        /// </summary>
        private void HookupSpecialCSDPinToAmuxbus(CyPkRtrNet net, int amuxbusSide)
        {
            CyPkRtrNode sidePartNode = null;
            foreach (CyPkRtrNode node in net.AllStaticNodes)
            {
                if (node.IsGPIOWire)
                {
                    foreach (CyPkRtrEdge edge in node.AllEdges)
                    {
                        CyPkRtrNode other = CyPkRtrEdge.GetOtherNode(edge, node);
                        int nodeAmuxbus = CyM0S8AnalogRrg.GetSwitchAmuxbusId(other);
                        if (nodeAmuxbus == amuxbusSide)
                        {
                            sidePartNode = other;
                            break;
                        }
                    }
                }
            }

            if (sidePartNode != null)
            {
                net.StaticSolutions[0].Add(sidePartNode);
                net.AllStaticNodes.Add(sidePartNode);
            }
        }

        /// <summary>
        /// Each input is appended at the current NumMuxInputs, so list entry n becomes mux input n
        /// when the net starts empty. For example, three entries become inputs 0, 1 and 2.
        /// </summary>
        private void CreateSarMuxInputs(CyP4RtrSarMuxNet output, IEnumerable<CyPkRtrNet> muxInputs)
        {
            foreach (CyPkRtrNet muxInput in muxInputs)
            {
                output.AddMuxInput(muxInput, output.NumMuxInputs);
            }
        }

        /// <summary>
        /// SAR mux nets get RouteSarMux and all other nets the base loop. The net passed in is
        /// treated as the plus side, and its minus partner is reached through SarMuxMinusInfo.
        /// </summary>
        protected override bool DoRouteNetInnerLoop(CyPkRtrNet net)
        {
            var sarMuxNet = net as CyP4RtrSarMuxNet;
            if (sarMuxNet == null)
            {
                return base.DoRouteNetInnerLoop(net);
            }

            return RouteSarMux(sarMuxNet);
        }

        /// <summary>
        /// Routes one SAR mux together with its minus side. For each plus input it picks a vplus
        /// switch, plus a vminus switch when the channel is differential or a temperature-minus
        /// channel. It then routes the common-negative inputs to vnegsel switches and maze-routes
        /// both outputs to the SAR's vplus and vminus wires. The new solutions replace the old ones
        /// only when every step succeeds, and any failure returns false.
        /// </summary>
        private bool RouteSarMux(CyP4RtrSarMuxNet plusNet)
        {
            CyP4SarmuxMinusInfo info = plusNet.SarMuxMinusInfo;
            CyP4RtrSarMuxNet minusNet = info.MinusMux;
            IList<CyPkRtrNet> commonVNeg = info.CommonVNeg;

            // We assume that cmn_neg is locked to the sarmux,
            // while the minus_out signal isn't locked at all
            int sarIdx = plusNet.AssociatedSarIdx();
            // Records, per input net, the nodes that this call's paths already use.
            // RouteToSarmuxSwitches uses it to favour those nodes slightly when the same net is
            // routed again.
            Dictionary<CyPkRtrNet, HashSet<CyPkRtrNode>> nodesUsedForNet = new Dictionary<CyPkRtrNet, HashSet<CyPkRtrNode>>();

            // Deal with the minus input first
            UpdateOccupancyCosts(minusNet, false);
            ClearRoutingForNet(minusNet);

            // These lists run in parallel with the mux indices. tmpLockedMuxInputs gets one path
            // per plus input. tmpMuxedSolutions gets one path per plus input and then one per
            // common-negative slot, so entry NumMuxInputs + i matches minus input index
            // NumMuxInputs + i.
            var tmpLockedMuxInputs = new List<List<CyPkRtrNode>>();
            var tmpMuxedSolutions = new List<List<CyPkRtrNode>>();

            // We don't want to route to VCENTER, even though it could provide
            //  a cheaper path to the vplus/vminus inputs
            bool vplusWasEnabled = m_rrg.SarmuxSpecialNodes[sarIdx].SarmuxVPlus.Enabled;
            // The enabled states are saved before both output wires are disabled. Only edges that
            // were enabled go into the forbidden list, so re-enabling them on exit restores the
            // previous state exactly.
            bool vminusWasEnabled = m_rrg.SarmuxSpecialNodes[sarIdx].SarmuxVMinus.Enabled;
            // Here also ban AMUX_REF
            List<CyPkRtrEdge> forbidden = m_rrg.SarmuxSpecialNodes[sarIdx].ForbiddenDependentEdges.Where(edge => edge.Enabled).ToList();

            // The CyDispose scopes run their delegates, with the value passed alongside, when the
            // using blocks exit. This restores the wires and edges on both normal exit and the
            // early return-false paths.
            using (new CyDispose<bool>((bool ignore) =>
            {
                m_rrg.SarmuxSpecialNodes[sarIdx].SarmuxVPlus.Enabled = vplusWasEnabled;
                m_rrg.SarmuxSpecialNodes[sarIdx].SarmuxVMinus.Enabled = vminusWasEnabled;
            }, false))
            {

                using (new CyDispose<IEnumerable<CyPkRtrEdge>>((IEnumerable<CyPkRtrEdge> toEnable) =>
                {
                    foreach (CyPkRtrEdge edge in toEnable)
                    {
                        edge.Enabled = true;
                    }
                }, forbidden))
                {

                    m_rrg.SarmuxSpecialNodes[sarIdx].SarmuxVPlus.Enabled = false;
                    m_rrg.SarmuxSpecialNodes[sarIdx].SarmuxVMinus.Enabled = false;

                    foreach (CyPkRtrEdge edge in forbidden)
                    {
                        edge.Enabled = false;
                    }

                    // For the inputs
                    for (int i = 0; i < plusNet.NumMuxInputs; ++i)
                    {
                        // A locked plus input keeps its existing plus path. Its minus path is
                        // copied only for differential or temperature-minus channels, and an empty
                        // list fills the slot otherwise to keep the indices aligned.
                        if (plusNet.IsLockedMuxInput(i))
                        {
                            tmpLockedMuxInputs.Add(new List<CyPkRtrNode>(plusNet.MuxedSolutions[i]));
                            tmpMuxedSolutions.Add((plusNet.IsDifferentialInput[i] || minusNet.IsTempMinusInput(i) ?
                                new List<CyPkRtrNode>(minusNet.MuxedSolutions[i]) : new List<CyPkRtrNode>()));
                            continue;
                        }

                        CyPkRtrNet vplusInput = plusNet.GetMuxInput(i);
                        CyPkRtrNet vminusInput = minusNet.GetMuxInput(i);

                        // If the plus mux input is a differential pair,
                        //  then it has a corresponding minus input as well
                        bool hasCorrespondingMinus = vminusInput != null && plusNet.IsDifferentialInput[i];
                        // Filled only for channels that need a minus switch.
                        Dictionary<CyPkRtrSwitchNode, Tuple<List<CyPkRtrNode>, double>> minusPaths = null;

                        // Stays set while the inputs below are routed and is cleared after the
                        // common-negative loop.
                        m_skipLockPinsOnBacktrace = true;

                        // Find routes that reach the switch-to-mux wires

                        // We only need those switches and nodes that are after 
                        // the ROUT wire, as the sarmux is hardwired to the mux input

                        var plusPaths = RouteToSarmuxSwitches(vplusInput,
                            m_rrg.SarmuxSpecialNodes[sarIdx].VPlusSwitches, nodesUsedForNet);
                        // Cheapest plus switch by adjusted cost, where switches that are not
                        // direct count double. It serves single-ended channels and the standalone
                        // alternative.
                        Tuple<CyPkRtrSwitchNode, double> plusCheapest = FindCheapestSwitch(plusPaths, sarIdx);

                        // A temperature-minus channel needs a minus switch even when the plus
                        // channel is not differential.
                        bool isDifferentialMinus = minusNet.IsTempMinusInput(i);

                        CyPkRtrSwitchNode plusSwitch = null, minusSwitch = null;

                        if (hasCorrespondingMinus || isDifferentialMinus)
                        {
                            minusPaths = RouteToSarmuxSwitches(vminusInput,
                                m_rrg.SarmuxSpecialNodes[sarIdx].VMinusSwitches, nodesUsedForNet);

                            // For example, plus switch A at cost 10 (direct) paired with
                            // non-direct switch B at 6, adjusted to 12, gives 22. If the cheapest
                            // plus costs 10 and the cheapest standalone vminus costs 8, the total
                            // of 18 wins below, and the pairing is dropped.
                            double bestCost = double.MaxValue;

                            // Find the cheapest switches for vplus and vminus
                            // where vplus and vminus are paired on the vout wire
                            foreach (var switches in plusPaths)
                            {
                                CyPkRtrSwitchNode plusSwitchCand = switches.Key;
                                double plusCost = switches.Value.Item2;
                                // Increase the cost of paths reaching through SarSeqControl,
                                // so that the algorithm prefers paths that connect through wires
                                plusCost = GetAdjustedCostForSarSeqSwitch(plusSwitchCand, plusCost, sarIdx);

                                // Only the Vout as there is one pair of switches for Vout-wire
                                // to connect to
                                CyPkRtrSwitchNode complementarySwitch = plusSwitchCand.SarInfo.PairedDifferentialSwitch;
                                if (complementarySwitch != null && minusPaths.ContainsKey(complementarySwitch))
                                {
                                    double minusCost = minusPaths[complementarySwitch].Item2;
                                    minusCost = GetAdjustedCostForSarSeqSwitch(complementarySwitch, minusCost, sarIdx);
                                    double totalCost = plusCost + minusCost;
                                    if (totalCost < bestCost)
                                    {
                                        bestCost = totalCost;
                                        minusSwitch = complementarySwitch;
                                        plusSwitch = plusSwitchCand;
                                    }
                                }
                            }

                            // Only standalone vminus switches count here. With none, the cost
                            // stays at double.MaxValue, and the sum cannot drop below bestCost.
                            Tuple<CyPkRtrSwitchNode, double> minusCheapest = FindCheapestSwitch(minusPaths, sarIdx,
                                (CyPkRtrSwitchNode node) => node.SarInfo.IsStandaloneVminus);

                            // If the cost is better to route to standalone vminus,
                            // use that instead of the complementary switch
                            double combinedCost = plusCheapest.Item2 + minusCheapest.Item2;
                            if (combinedCost < bestCost)
                            {
                                plusSwitch = plusCheapest.Item1;
                                minusSwitch = minusCheapest.Item1;
                            }
                        }
                        else
                        {
                            // Single-ended channels use the cheapest vplus switch and leave the
                            // minus switch unset.
                            plusSwitch = plusCheapest.Item1;
                            minusSwitch = null;
                        }

                        // Treat the switch as hardwired to the AMUX-REF, AMUX_VDDIOREF or RST
                        // in that it doesn't need to be specified in the XBB

                        // If minus switch is null that means there is no shared vout wire
                        if (plusSwitch == null || ((hasCorrespondingMinus || isDifferentialMinus) && minusSwitch == null))
                        {
                            // Fails when no vplus switch was reachable, or when a channel that
                            // needs a minus switch found neither a pair nor a standalone switch.
                            return false;
                        }

                        // The path runs from the input to the switch. It is recorded and its GPIOs
                        // locked in that order. After Reverse it starts at the switch, which is
                        // where AddSarBusAdditionalNodes puts the dependent nodes of the switch's
                        // far side.
                        List<CyPkRtrNode> nodePath = plusPaths[plusSwitch].Item1;
                        plusNet.SetHwControlledSw(i, plusSwitch);
                        nodesUsedForNet.AddRangeToList(vplusInput, nodePath);

                        LockGPIOsOnPath(nodePath);
                        nodePath.Reverse();
                        AddSarBusAdditionalNodes(nodePath, sarIdx);
                        tmpLockedMuxInputs.Add(nodePath);

                        if (hasCorrespondingMinus || isDifferentialMinus)
                        {
                            // The minus path is handled in the same way as the plus path and
                            // stored at the same index i in tmpMuxedSolutions.
                            List<CyPkRtrNode> secondPath = minusPaths[minusSwitch].Item1;
                            nodesUsedForNet.AddRangeToList(vminusInput, secondPath);
                            minusNet.SetHwControlledSw(i, minusSwitch);

                            LockGPIOsOnPath(secondPath);
                            secondPath.Reverse();
                            AddSarBusAdditionalNodes(secondPath, sarIdx);
                            tmpMuxedSolutions.Add(secondPath);
                        }
                        else
                        {
                            tmpMuxedSolutions.Add(new List<CyPkRtrNode>());
                        }

                        // Adjust cost to prefer different switch next time + 50
                        plusSwitch.AdjBaseCostPerIter(50);
                        if (hasCorrespondingMinus || isDifferentialMinus)
                        {
                            minusSwitch.AdjBaseCostPerIter(50);
                        }
                    }

                    // Process the common negative inputs
                    for (int i = 0; i < commonVNeg.Count; ++i)
                    {
                        CyPkRtrNet vInput = commonVNeg[i];
                        // For example, with 4 plus inputs, common-negative entry 1 becomes minus
                        // input 5.
                        int minusNetInputIdx = plusNet.NumMuxInputs + i;

                        // Empty or unconnected common-negative slots get an empty path and no
                        // switch, which keeps later indices aligned.
                        if (vInput != null && vInput.Connections.Count > 0)
                        {
                            // A locked slot keeps a copy of its existing minus path.
                            if (minusNet.IsLockedMuxInput(minusNetInputIdx))
                            {
                                tmpMuxedSolutions.Add(new List<CyPkRtrNode>(minusNet.MuxedSolutions[minusNetInputIdx]));
                            }
                            else
                            {
                                bool discoveredInputRoute = false;

                                // First see if the input is already connected to the same switch in vnegsel
                                HashSet<CyPkRtrNode> lockedNodes = new HashSet<CyPkRtrNode>();
                                // Looks for a minus input that is the same net. If its switch is a
                                // vnegsel switch, that switch and its path are reused. Otherwise
                                // the enabled nodes from its switch back to the start of its
                                // stored path are collected. Those are the switch and the
                                // dependent nodes placed before it, and the new route must avoid
                                // them.
                                for (int k = 0; k < minusNet.NumMuxInputs; k++)
                                {
                                    CyPkRtrNet mInput = minusNet.GetMuxInput(k);
                                    if (mInput == vInput)
                                    {
                                        CyPkRtrSwitchNode usedSwitch = minusNet.GetHwControlledSwitch(k);
                                        // Vnegsel itself
                                        if (usedSwitch.SarInfo.IsSarVNegSel)
                                        {
                                            minusNet.SetHwControlledSw(minusNetInputIdx, usedSwitch);
                                            tmpMuxedSolutions.Add(new List<CyPkRtrNode>(tmpMuxedSolutions[k]));
                                            discoveredInputRoute = true;
                                            break;
                                        }

                                        List<CyPkRtrNode> path = tmpMuxedSolutions[k];
                                        int pathIndex = path.IndexOf(usedSwitch);

                                        for (int j = pathIndex; j >= 0; j--)
                                        {
                                            CyPkRtrNode node = path[j];
                                            if (node.Enabled)
                                            {
                                                lockedNodes.Add(node);
                                            }
                                        }
                                    }
                                }

                                if (!discoveredInputRoute)
                                {
                                    // The collected nodes are disabled only for this search. All
                                    // of them were enabled when collected, so setting them to
                                    // enabled afterwards restores their state.
                                    foreach (CyPkRtrNode node in lockedNodes)
                                    {
                                        node.Enabled = false;
                                    }

                                    var paths = RouteToSarmuxSwitches(vInput,
                                        m_rrg.SarmuxSpecialNodes[sarIdx].VNegSelSwitches, nodesUsedForNet);

                                    // Reseting
                                    foreach (CyPkRtrNode node in lockedNodes)
                                    {
                                        node.Enabled = true;
                                    }

                                    Tuple<CyPkRtrSwitchNode, double> vNegSelCheapest = FindCheapestSwitch(paths, sarIdx);

                                    if (vNegSelCheapest == null)
                                    {
                                        return false;
                                    }

                                    // The vnegsel path is reversed, extended and GPIO-locked in
                                    // the same way as the input paths, but the order of the last
                                    // two steps differs.
                                    List<CyPkRtrNode> secondPath = paths[vNegSelCheapest.Item1].Item1;
                                    secondPath.Reverse();
                                    AddSarBusAdditionalNodes(secondPath, sarIdx);
                                    LockGPIOsOnPath(secondPath);
                                    tmpMuxedSolutions.Add(new List<CyPkRtrNode>(secondPath));

                                    minusNet.SetHwControlledSw(minusNetInputIdx, vNegSelCheapest.Item1);
                                }
                            }
                        }
                        else
                        {
                            // This is to keep the indexing consistent even when the muxed solutions
                            // aren't needed
                            tmpMuxedSolutions.Add(new List<CyPkRtrNode>());
                            minusNet.SetHwControlledSw(minusNetInputIdx, null);
                        }
                    } // Process rest of mux
                    // Cleared before leaving the scopes on the successful path; the early returns
                    // above leave it set.
                    m_skipLockPinsOnBacktrace = false;
                } // Exit using forbidden nodes
            } // Exit with minus VCENTER setting

            // The outputs are routed after both scopes exit, so the vplus and vminus wires are
            // enabled again. An output net with no connections is skipped.
            if (plusNet.Connections.Count > 0 && !RouteToSarmuxOutput(plusNet,
                m_rrg.SarmuxSpecialNodes[sarIdx].SarmuxVPlus))
            {
                return false;
            }

            if (minusNet.Connections.Count > 0 && !RouteToSarmuxOutput(minusNet,
                m_rrg.SarmuxSpecialNodes[sarIdx].SarmuxVMinus))
            {
                return false;
            }

            // The new per-channel solutions take effect only after both output routes succeed.
            plusNet.MuxedSolutions = tmpLockedMuxInputs;
            minusNet.MuxedSolutions = tmpMuxedSolutions;

            UpdateOccupancyCosts(minusNet, true);

            return true;
        }

        /// <summary>
        /// Picks the switch with the lowest adjusted cost among those that pass the filter. Ties go
        /// to the first switch seen, because the comparison is strict. With no candidates it
        /// returns a tuple of null and double.MaxValue, not null.
        /// </summary>
        private Tuple<CyPkRtrSwitchNode, double> FindCheapestSwitch(
            Dictionary<CyPkRtrSwitchNode, Tuple<List<CyPkRtrNode>, double>> switchPaths, int sarIdx,
            Predicate<CyPkRtrSwitchNode> filter = null)
        {
            Tuple<CyPkRtrSwitchNode, double> ret = new Tuple<CyPkRtrSwitchNode, double>(null, double.MaxValue);

            foreach (KeyValuePair<CyPkRtrSwitchNode, Tuple<List<CyPkRtrNode>, double>> pair in switchPaths)
            {
                CyPkRtrSwitchNode switchNode = pair.Key;
                if (filter != null && !filter(switchNode))
                {
                    continue;
                }
                double curCost = pair.Value.Item2;
                double adjCost = GetAdjustedCostForSarSeqSwitch(switchNode, curCost, sarIdx);
                if (adjCost < ret.Item2)
                {
                    ret = new Tuple<CyPkRtrSwitchNode, double>(switchNode, adjCost);
                }
            }

            return ret;
        }

        /// <summary>
        /// Maze-routes an output net from its SAR output wire to the net's connections. For a
        /// locked net, every locked node except that wire becomes a locked target, and routing is
        /// restricted to disallow other locked resources.
        /// </summary>
        private bool RouteToSarmuxOutput(CyP4RtrSarMuxNet sarmuxNet, CyPkRtrNode sarMuxWire)
        {
            CyPkRtrLockedMode lockedMode = CyPkRtrLockedMode.ALLOW;

            // Already asssociated
            int nLocked = 0;
            if (sarmuxNet.IsLocked)
            {
                lockedMode = CyPkRtrLockedMode.DISALLOW;
                foreach (CyPkRtrNode node in sarmuxNet.LockedNodes)
                {
                    if (node != sarMuxWire)
                    {
                        nLocked++;
                        SetTargetStatus(node, CyPkRtrTargetStatus.LOCKED);
                    }
                }
            }

            InitRoutingForMuxInput(null, sarmuxNet, new CyPkRtrNode[] { sarMuxWire }, true);
            bool retval = DoMazeRoute(sarmuxNet.Connections.Count, nLocked, sarmuxNet, sarmuxNet, true, null, lockedMode, true);
            if (!retval)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Occasionally we'll need to augment the last switch to sts_analog_wire section
        /// </summary>
        private void AddSarBusAdditionalNodes(List<CyPkRtrNode> path, int sarIdx)
        {
            // Fetched before the guard, although a short path does not use it.
            Dictionary<CyPkRtrNode, List<CyPkRtrNode>> dependentNodes = m_rrg.SarmuxSpecialNodes[sarIdx].DependentNodes;

            // A path with fewer than two nodes gives no neighbour to compare against, so nothing
            // is inserted.
            if (path == null || path.Count < 2)
            {
                return;
            }

            // This is the non-analog to analog part,
            CyPkRtrNode wireAnalogBit = path[0];
            CyPkRtrNode wireAnalogBitPlusOne = path[1];
            // Takes the first valid neighbour of the path's first node that is not path[1],
            // meaning the node on the other side of the switch. If there is none, the first node's
            // own dependencies are looked up.
            foreach (CyPkRtrEdge edge in wireAnalogBit.GetValidOutEdges(null))
            {
                CyPkRtrNode result = CyPkRtrEdge.GetOtherNode(edge, wireAnalogBit);
                if (result != wireAnalogBitPlusOne)
                {
                    wireAnalogBit = result;
                    break;
                }
            }

            List<CyPkRtrNode> dependencies;
            // The dependencies go in front of the path, so they come before the switch in the
            // stored solution.
            if (dependentNodes.TryGetValue(wireAnalogBit, out dependencies) && dependencies != null)
            {
                path.InsertRange(0, dependencies);
            }
        }

        /// <summary>
        /// For each GPIO node on the path, finds the user IO node next to it (the preceding one is
        /// preferred, the following one used otherwise). It then finds the edge joining the two and
        /// passes both to HandleIO. When several edges join them, the last one found is used.
        /// </summary>
        private void LockGPIOsOnPath(List<CyPkRtrNode> path)
        {
            for (int i = 0; i < path.Count; i++)
            {
                CyPkRtrNode node = path[i];
                if (node.IsGPIO)
                {
                    CyPkRtrUSERIONode ioNode;
                    if (i > 0 && path[i - 1].IsUserIO)
                    {
                        ioNode = path[i - 1] as CyPkRtrUSERIONode;
                    }
                    else
                    {
                        ioNode = path[i + 1] as CyPkRtrUSERIONode;
                    }
                    CyPkRtrEdge edgeGpioIo = null;
                    foreach (CyPkRtrEdge edge in node.AllEdges)
                    {
                        if ((edge.Node1 == ioNode) || (edge.Node2 == ioNode))
                        {
                            edgeGpioIo = edge;
                        }
                    }

                    if (edgeGpioIo != null)
                    {
                        HandleIO(ioNode, edgeGpioIo);
                    }
                }
            }
        }

        /// <summary>
        /// A SAR mux net is PLUS when its info names a different net as the minus mux. It is MINUS
        /// when it is that minus mux or has no info yet. Other muxes get their side from the base.
        /// </summary>
        protected override CyAMuxSide GetMuxSide(CyPkRtrMuxNet muxNet)
        {
            CyAMuxSide ret;
            var sarMuxNet = muxNet as CyP4RtrSarMuxNet;
            if (sarMuxNet != null)
            {
                var info = sarMuxNet.SarMuxMinusInfo;
                if (info != null && info.MinusMux != sarMuxNet)
                {
                    ret = CyAMuxSide.PLUS;
                }
                else
                {
                    ret = CyAMuxSide.MINUS;
                }
            }
            else
            {
                ret = base.GetMuxSide(muxNet);
            }

            return ret;
        }

        #region SARSEQ Methods

        /// <summary>
        /// Switches not directly on the SAR mux cost double. For example, 7 becomes 14, which
        /// favours paths through wires over sequencer-controlled switches.
        /// </summary>
        private double GetAdjustedCostForSarSeqSwitch(CyPkRtrSwitchNode switchNode, double curCost, int sarIdx)
        {
            if (!m_rrg.SarmuxSpecialNodes[sarIdx].SarMuxDirectSwitches.Contains(switchNode))
            {
                curCost *= 2;
            }
            return curCost;
        }

        /// <summary>
        /// Runs one maze search from a mux input toward a set of SAR switches. The result maps each
        /// reached switch to its path, from the input to that switch, and the path's cost. Switches
        /// that were not reached are missing from the map.
        /// </summary>
        private Dictionary<CyPkRtrSwitchNode, Tuple<List<CyPkRtrNode>, double>> RouteToSarmuxSwitches(CyPkRtrNet mxInput,
            ISet<CyPkRtrSwitchNode> targetSwitches, Dictionary<CyPkRtrNet, HashSet<CyPkRtrNode>> nodesUsedForNet,
            ISet<CyPkRtrNode> specialStartNodes = null)
        {
            HashSet<CyPkRtrNode> nodeSet;
            if (nodesUsedForNet.TryGetValue(mxInput, out nodeSet))
            {
                // This promotes sharing by a small amount
                foreach (CyPkRtrNode node in nodeSet)
                {
                    // The tiny discount only breaks ties in favour of nodes this net already uses.
                    // It is reversed with the same amount once the search is done.
                    node.AdjBaseCostPerNet(-0.000000002);
                }
            }

            foreach (CyPkRtrSwitchNode switchNode in targetSwitches)
            {
                // It could be already hardwired to something
                if (switchNode.Enabled)
                {
                    // Disabled switches are not targeted, and neither are switches already in the
                    // net's static nodes.
                    if (mxInput.AllStaticNodes == null ||
                        !mxInput.AllStaticNodes.Contains(switchNode))
                    {
                        SetTargetStatus(switchNode, CyPkRtrTargetStatus.TARGET);
                    }
                }
            }

            InitRoutingForMuxInput(mxInput, null, specialStartNodes, true);

            // Full backtrace is on only for this search, so Solutions can give a path for each
            // target reached.
            m_enableFullBackTrace = true;

            // The results are not saved to the net, and the return value is ignored. Which
            // switches were reached shows up only in Solutions.
            DoMazeRoute(targetSwitches.Count, 0, mxInput, mxInput, false, null, CyPkRtrLockedMode.ALLOW, true);

            m_enableFullBackTrace = false;

            // Every target switch is reset to NONE, including those never marked, so no target
            // status carries over to the next search.
            foreach (CyPkRtrSwitchNode switchNode in targetSwitches)
            {
                SetTargetStatus(switchNode, CyPkRtrTargetStatus.NONE);
            }

            Dictionary<CyPkRtrSwitchNode, Tuple<List<CyPkRtrNode>, double>> pathsToSwitches =
                new Dictionary<CyPkRtrSwitchNode, Tuple<List<CyPkRtrNode>, double>>();

            // Each solution ends at its switch and is keyed by it. A later solution for the same
            // switch replaces an earlier one.
            foreach (List<CyPkRtrNode> nodePath in Solutions)
            {
                CyPkRtrSwitchNode endingSw = nodePath[nodePath.Count - 1] as CyPkRtrSwitchNode;
                pathsToSwitches[endingSw] = Tuple.Create(nodePath, GetCurPathCost(endingSw));
            }

            if (nodesUsedForNet.TryGetValue(mxInput, out nodeSet))
            {
                foreach (CyPkRtrNode node in nodeSet)
                {
                    node.AdjBaseCostPerNet(0.000000002);
                }
            }

            return pathsToSwitches;
        }

        #endregion SARSEQ Methods

        #endregion // Chip-Specific Routing
    }
}
