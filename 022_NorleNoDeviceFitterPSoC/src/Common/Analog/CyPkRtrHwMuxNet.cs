using System;
using System.Collections.Generic;
using System.Diagnostics;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    // DebuggerDisplay used only for debugging, provides a more
    // informative printout of mux nets
    [DebuggerDisplay("Name={Name} IsMux={IsMux} NumConnections={NumConnections} NumMuxInputs={NumMuxInputs}")]
    internal class CyPkRtrHwMuxNet : CyPkRtrMuxNet
    {
        /// <summary>
        /// Hardware muxes are switched by DSI signals, so the control type is fixed here and is the
        /// name reported when a locked arm has no matching switch.
        /// </summary>
        public override CyUseCounterType MuxControlType { get { return CyUseCounterType.DSI; } }

        internal IEnumerable<CyPkRtrSwitchNode> AllHwSwitches { get { return m_hwControlledSwitches; } }
        /// <summary>
        /// One entry per mux input, indexed like m_muxInputs; entries stay null until a switch is
        /// assigned, and AddMuxInput and SetHwControlledSw pad the list so an index is always
        /// valid.
        /// </summary>
        protected List<CyPkRtrSwitchNode> m_hwControlledSwitches = new List<CyPkRtrSwitchNode>();

        //////////////////////////////////////////////////////////////////////////////////////////
        // CyPkRtrNet methods
        //////////////////////////////////////////////////////////////////////////////////////////
        public CyPkRtrHwMuxNet(CySignal sig) : base(sig) { }

        public override bool IsHwMux { get { return true; } }

        /// <summary>
        /// Default settings-only implementation. Can be overridden by derived classes.
        /// Describes the communication protocol expected by the physical mux.
        /// </summary>
        protected virtual bool SwitchMatchesControlType(CyPkRtrSwitchNode switchNode, CyPkRtrNet inputNet)
        {
            // The input net is ignored here; only the switch's own DSI-control flag decides the
            // match, so overrides can use the net.
            return switchNode.IsDsiControlled;
        }

        /// <summary>
        /// Collects the nodes of each unlocked arm that lie before its hardware-controlled switch,
        /// without duplicates, keeping the order they were first seen.
        /// </summary>
        protected override List<CyPkRtrNode> GatherNodesToMigrate()
        {
            List<CyPkRtrNode> nodesToMigrate = new List<CyPkRtrNode>();

            // Migrate nodes that aren't shared by another routed mux net
            for (int muxInputIdx = 0; muxInputIdx < m_muxInputs.Count; ++muxInputIdx)
            {
                if (!IsLockedMuxInput(muxInputIdx))
                {
                    List<CyPkRtrNode> roztorNodes = MuxedSolutions[muxInputIdx];
                    CyPkRtrNode hwControlledSwitch = GetHwControlledSwitch(muxInputIdx);

                    foreach (CyPkRtrNode roztorNode in roztorNodes)
                    {
                        // Do not put the PrimarySwitch aka HwControlledSwitch into these nodes ... 
                        // it will get handled by a different mechanism than other static mux switches
                        // because it needs special "connection mirroring" handling.
                        if (roztorNode == hwControlledSwitch) { break; }
                        
                        // Don't migrate nodes also used by another solution path.
                        // This was allowed because this net has already been fully routed
                        // with fixed assignments by an early step.
                        // That means we must be careful not to overwrite the shared routes!
                        // After this method, any non-hwControlledSwitches in these solution paths
                        // will be folded into GatherStaticMuxSwitches's locked switch segment.
                        if (!nodesToMigrate.Contains(roztorNode))
                        {
                            nodesToMigrate.Add(roztorNode);
                        }
                    }
                }
            }

            return nodesToMigrate;
        }

        /// <summary>
        /// Returns the switches that are set statically, while each arm's hardware-controlled
        /// switch goes into lastNodes at that arm's index so it is applied after the others.
        /// </summary>
        internal override List<CyPkRtrSwitchNode> GetStaticMuxSwitches(out List<List<CyPkRtrSwitchNode>> lastNodes)
        {
            // Get the base solution path, populated via MigrateToConnectSolution.
            // Should be the most efficient because a "switch" in this method
            // means a switch that selects between more than one input.
            List<CyPkRtrSwitchNode> muxSwitches = base.GetStaticMuxSwitches(out lastNodes);

            // Append the primary switch for each arm if there is one
            if (MuxedSolutions != null)
            {
                // Both bounds are checked because MuxedSolutions may hold fewer arms than
                // m_muxInputs.
                for (int muxInput = 0; muxInput < m_muxInputs.Count && muxInput < MuxedSolutions.Count; ++muxInput)
                {
                    List<CyPkRtrNode> roztorNodes = MuxedSolutions[muxInput];

                    // Walks from the end of the path toward the start, so switches are added to
                    // muxSwitches in reverse path order.
                    for (int s = roztorNodes.Count - 1; s >= 0; --s)
                    {
                        // Backtrace from input to output looking for switches.
                        if (roztorNodes[s].IsSwitch)
                        {
                            CyPkRtrSwitchNode switchNode = roztorNodes[s] as CyPkRtrSwitchNode;

                            // The primary switch is not dynamic so we need to add it to the
                            // static mix, but we send it to the last nodes so it is always last.
                            if (roztorNodes[s] == GetHwControlledSwitch(muxInput))
                            {
                                List<CyPkRtrSwitchNode> last = new List<CyPkRtrSwitchNode>() { switchNode };
                                // lastNodes comes from the base call and must already hold an
                                // entry for this arm index, or this assignment throws.
                                lastNodes[muxInput] = last;
                            }
                            else
                            {
                                muxSwitches.Add(switchNode);
                            }
                        }
                    }
                }
            }

            return muxSwitches;
        }

        /// <summary>
        /// Override method inherited from CyPkRtrNet.
        /// </summary>
        public override ICyAnalogCgSwitch GetSwitch(CyMuxSwitchLocation side, int id)
        {
            // Ids past the known inputs, or with no input, have no switch, so callers get null
            // instead of an exception.
            if (id >= m_muxInputs.Count) { return null; }
            if (m_muxInputs[id] == null) { return null; }

            // Only the sink side has a switch; the SOURCE side always returns null.
            if (side != CyMuxSwitchLocation.SOURCE) // We're connected to input id
            {
                // Return the switch that received our signal from input id
                return GetHwControlledSwitch(id);
            }
            return null;
        }

        /// <summary>
        /// Finds the switch on a locked arm that matches the control type and records it for that
        /// arm. Returns false when the arm has no input or no switch matches.
        /// </summary>
        public override bool PreprocessLockedMuxRoute(int lockedArm)
        {
            bool success = true;

            // Locked arm without an input
            if (LockedMuxInputs[lockedArm] == null) { return false; }

            CyPkRtrNet inputNet = GetMuxInput(lockedArm);

            // Find the dedicated switch for this arm by searching for a switch
            // that is supposed to be associated with this arm's control type.
            CyPkRtrSwitchNode hwControlledSwitch = null;
            List<CyPkRtrNode> roztorNodes = MuxedSolutions[lockedArm];
            // The search runs from the end of the path toward the start, so the matching switch
            // found last along the path wins.
            for (int s = roztorNodes.Count - 1; s >= 0; --s) // backtrace direction
            {
                if (roztorNodes[s].IsSwitch)
                {
                    CyPkRtrSwitchNode switchNode = roztorNodes[s] as CyPkRtrSwitchNode;
                    if (SwitchMatchesControlType(switchNode, inputNet))
                    {
                        hwControlledSwitch = switchNode;
                        break;
                    }
                }
            }

            if (hwControlledSwitch == null)
            {
                // couldn't find the switch
                apr.LockedHwMuxWrongSwitch(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, MuxInstName,
                                              inputNet.Name, MuxControlType.ToString());
                
                success = false;
            }

            // If hwControlledSwitch is null, that means this hw net couldn't be converted if it was actually routed.
            SetHwControlledSw(lockedArm, hwControlledSwitch);

            return success;
        }

        public override void AddMuxInput(CyPkRtrNet net, int idx)
        {
            base.AddMuxInput(net, idx);
            // Keeps the switch list at least as long as the input indices, so
            // GetHwControlledSwitch and the indexer work for the new arm.
            while (m_hwControlledSwitches.Count <= idx)
            {
                m_hwControlledSwitches.Add(null);
            }
        }

        /// <summary>
        /// Switches on locked arms are kept because they come from the fixed assignment made in
        /// PreprocessLockedMuxRoute.
        /// </summary>
        public void ClearHwControlledSwitches()
        {
            for (int muxInputIdx = 0; muxInputIdx < m_muxInputs.Count; ++muxInputIdx)
            {
                if (!IsLockedMuxInput(muxInputIdx))
                {
                    m_hwControlledSwitches[muxInputIdx] = null;
                }
            }
        }

        public CyPkRtrSwitchNode GetHwControlledSwitch(int inp)
        {
            // Indices past the end give null instead of throwing; negative indices still throw.
            if (m_hwControlledSwitches.Count > inp)
            {
                return m_hwControlledSwitches[inp];
            }
            return null;
        }

        public void SetHwControlledSw(int inp, CyPkRtrSwitchNode sw)
        {
            while (m_hwControlledSwitches.Count <= inp)
            {
                m_hwControlledSwitches.Add(null);
            }
            m_hwControlledSwitches[inp] = sw;
        }
    }
}
