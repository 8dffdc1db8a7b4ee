/*
 * Models a net routed through a SAR mux whose switches are driven by the SAR sequencer. A plus mux
 * and a minus mux share one CyP4SarmuxMinusInfo, which holds both muxes and the CommonVNeg list.
 * Input indexes below NumMuxInputs address the net's own inputs, and higher indexes address
 * CommonVNeg. The router's per-input MuxedSolutions are split into static and sequencer-switched
 * parts and turned into ADV node lists. Locked routes are parsed from text entries. Most members
 * read SarMuxMinusInfo without a null check, so it must be set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    [System.Diagnostics.DebuggerDisplay("Name={Name} IsMux={IsMux} NumConnections={NumConnections} NumMuxInputs={NumMuxInputs}")]
    class CyP4RtrSarMuxNet : CyPkRtrHwMuxNet
    {
        /// <summary>
        /// The mask holds one flag per mux input, true where that input is differential. It is
        /// indexed by input number, so it needs at least NumMuxInputs entries.
        /// </summary>
        public CyP4RtrSarMuxNet(CySignal sig, bool[] differentialMask)
            : base(sig)
        {
            IsDifferentialInput = differentialMask;
        }

        #region Properties

        /// <summary>
        /// The same object is shared by the plus and minus SAR muxes of one pair.
        /// </summary>
        public CyP4SarmuxMinusInfo SarMuxMinusInfo { get; set; }

        public override CyUseCounterType MuxControlType
        {
            get
            {
                return CyUseCounterType.SARSEQ;
            }
        }

        public bool[] IsDifferentialInput
        {
            get;
            private set;
        }
        #endregion

        #region overrides

        protected override List<CyPkRtrNode> GatherNodesToMigrate()
        {
            // no need to migrate nodes since a sarmux has no static node
            return new List<CyPkRtrNode>();
        }

        /// <summary>
        /// Indexes at or past NumMuxInputs map into CommonVNeg; for example, with NumMuxInputs 4,
        /// ix 5 returns CommonVNeg[1].
        /// </summary>
        public override CyPkRtrNet GetMuxInput(int ix)
        {
            if (ix < NumMuxInputs)
            {
                return base.GetMuxInput(ix);
            }
            else
            {
                return (ix < NumMuxInputs) ? null : SarMuxMinusInfo.CommonVNeg[ix - NumMuxInputs];
            }
        }

        /// <summary>
        /// Uses the same index split as GetMuxInput but writes instead of reads.
        /// </summary>
        public void ReplaceMuxInput(int idx, CyPkRtrNet newInput)
        {
            if (idx < NumMuxInputs)
            {
                m_muxInputs[idx] = newInput;
            }
            else
            {
                SarMuxMinusInfo.CommonVNeg[idx - NumMuxInputs] = newInput;
            }
        }

        /// <summary>
        /// For each hardware-controlled switch i, lastNodes[i] receives the switches to set last:
        /// the controlled switch itself and any SAR-auto switch met before it. Every other switch
        /// in the solution is added to the static list. MuxedSolutions must not have more entries
        /// than m_hwControlledSwitches, because both are indexed by i.
        /// </summary>
        internal override List<CyPkRtrSwitchNode> GetStaticMuxSwitches(out List<List<CyPkRtrSwitchNode>> lastNodes)
        {
            // Get the static switches from the base.
            List<CyPkRtrSwitchNode> staticSwitches = base.GetStaticMuxSwitches(out lastNodes);

            // There may be hw-controlled switches with no other static switches

            while (lastNodes.Count < m_hwControlledSwitches.Count)
            {
                // Padding ensures that lastNodes[i] exists for each hardware-controlled switch
                // before the loop below assigns it.
                lastNodes.Add(new List<CyPkRtrSwitchNode>());
            }

            if (MuxedSolutions == null)
            {
                return staticSwitches;
            }

            for (int i = 0; i < MuxedSolutions.Count; ++i)
            {
                CyPkRtrSwitchNode switchCell = m_hwControlledSwitches[i];
                List<CyPkRtrNode> solution = MuxedSolutions[i];

                List<CyPkRtrSwitchNode> putAtEnd = new List<CyPkRtrSwitchNode>();
                // Once the controlled switch has been seen, later SAR-auto switches go to the
                // static list. For example, the solution [auto A, controlled S, auto B] yields
                // putAtEnd [A, S] and static B.
                bool sawSwitch = false;
                for (int j = 0; j < solution.Count; j++)
                {
                    CyPkRtrNode node = solution[j];
                    if (node.IsSwitch)
                    {
                        CyPkRtrSwitchNode swNode = node as CyPkRtrSwitchNode;
                        // If this is the switch controlled by 
                        // the hw, put it at the b=end only if
                        // we do not see a switch sel in between.
                        if (node == switchCell)
                        {
                            putAtEnd.Add(swNode);
                            sawSwitch = true;
                        }
                        else if (swNode.SarInfo != null && swNode.SarInfo.IsSarAuto && !sawSwitch)
                        {
                            putAtEnd.Add(swNode);
                        }
                        else
                        {
                            staticSwitches.Add(swNode);
                        }
                    }
                }
                lastNodes[i] = putAtEnd;
            }
            return staticSwitches;
        }

        /// <summary>
        /// Builds one ADV node list per mux input from the last-switch groups of
        /// GetStaticMuxSwitches.
        /// </summary>
        internal override CyVector<CyVector<CyPkADVNode>> GetDynamicSwitchesForADV()
        {
            List<List<CyPkRtrSwitchNode>> lastNodes;
            GetStaticMuxSwitches(out lastNodes);

            CyVector<CyVector<CyPkADVNode>> adBits = new CyVector<CyVector<CyPkADVNode>>();

            for (int i = 0; i < NumMuxInputs; i++)
            {
                var a = new CyVector<CyPkADVNode>();

                // Special case for the MINUS sarmux - these
                // don't have switches for the static connections,
                // just for a sel that chooses one of them. Not
                // for unique signals though.

                if (this == SarMuxMinusInfo.MinusMux && !IsDifferentialInput[i] && !IsTempMinusInput(i) && SarMuxMinusInfo.CommonVNeg != null)
                {
                    // Non-differential, non-temperature inputs of the minus mux all share one
                    // select switch, the hardware-controlled switch at index NumMuxInputs.
                    var sw = GetHwControlledSwitch(NumMuxInputs);
                    if (sw != null)
                    {
                        var node = new CyPkADVNode(sw.Name, sw.NodeType);
                        a.Add(node);
                    }
                }
                else
                {
                    foreach (var s in lastNodes[i])
                    {
                        var node = new CyPkADVNode(s.Name, s.NodeType);
                        a.Add(node);
                    }
                }
                adBits.Add(a);
            }
            return adBits;
        }

        internal override System.Collections.Generic.List<string> GetADVArmList()
        {
            // Minus sarmuxes get two arm connections - the connection to
            // one of the unique signals, and the connection to ground.

            if (this == SarMuxMinusInfo.MinusMux)
            {
                // Each non-differential input contributes the name of CommonVNeg[0], and each
                // differential input contributes its own net. Null nets are skipped, so the list
                // can be shorter than NumMuxInputs.
                var temp = new List<string>();
                for (int i = 0; i < NumMuxInputs; ++i)
                {
                    CyPkRtrNet inNet;
                    if (!IsDifferentialInput[i])
                    {
                        inNet = SarMuxMinusInfo.CommonVNeg[0];
                    }
                    else
                    {
                        inNet = GetMuxInput(i);
                    }
                    if (inNet != null)
                    {
                        temp.Add(inNet.Name);
                    }
                }
                return temp;
            }
            return base.GetADVArmList();
        }

        /// <summary>
        /// The base muxed routing is discarded and rebuilt with one path per input. Minus-mux
        /// inputs that are neither differential nor temperature inputs all take the last solution.
        /// Inputs past MuxedSolutions.Count get an empty path.
        /// </summary>
        public override void GatherRouterResults(out CyVector<CyPkADVNode> staticRouting, out CyVector<CyVector<CyPkADVNode>> muxedRouting)
        {
            base.GatherRouterResults(out staticRouting, out muxedRouting);

            // Set up for sarmuxes: replace the multiple solution
            // we have with the contents of the requested solution,

            muxedRouting = new CyVector<CyVector<CyPkADVNode>>();
            // With no MuxedSolutions, muxedRouting stays empty while staticRouting keeps the base
            // result.
            if (MuxedSolutions != null)
            {
                for (int i = 0; i < NumMuxInputs; i++)
                {
                    List<CyPkRtrNode> s;
                    if (MuxedSolutions.Count > i)
                    {
                        if (this == SarMuxMinusInfo.MinusMux && !IsDifferentialInput[i] && !IsTempMinusInput(i))
                        {
                            s = MuxedSolutions[MuxedSolutions.Count - 1];
                        }
                        else
                        {
                            s = MuxedSolutions[i];
                        }
                    }
                    else
                    {
                        s = new List<CyPkRtrNode>();
                    }
                    CyPkRtrMuxNet.ConvertPathForADV(s, ref staticRouting, ref muxedRouting);
                }
            }

            // Inform the muxcell of the csa block we're associated with.

            CyP4SarMuxCell muxCell = MuxCell as CyP4SarMuxCell;
            if (muxCell != null)
            {
                muxCell.BlockIndex = AssociatedSarIdx();
            }
        }

        /// <summary>
        /// Returns true when the plus mux input at the same index has a connection whose block name
        /// starts with TEMP and whose own name ends with temp. Such inputs keep their own routing
        /// on the minus side.
        /// </summary>
        internal bool IsTempMinusInput(int inputId)
        {
            var plusMux = SarMuxMinusInfo.PlusMux;
            var signal = plusMux.GetMuxInput(inputId);
            if (signal != null)
            {
                foreach (var conn in signal.Connections)
                {
                    string blockName = CyPkAnalogRrg.GetBlockName(conn.Name);
                    if (blockName.StartsWith("TEMP") && conn.Name.EndsWith("temp"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Accepts only sequencer-controlled, non-auto switches whose SAR role (VPlus, VMinus or
        /// VNegSel) matches the kind of input net.
        /// </summary>
        protected override bool SwitchMatchesControlType(CyPkRtrSwitchNode switchNode, CyPkRtrNet inputNet)
        {
            if (!switchNode.IsSarSeqControlled)
            {
                return false;
            }

            // We don't expect to see any SARMUX automatic switches as part
            // of the legal routing - those never get activated by the 
            // CSA sequencer

            if (switchNode.SarInfo.IsSarAuto)
            {
                return false;
            }
            if (switchNode.SarInfo.IsSarVPlus && inputNet.IsSarMuxVPlusInput)
            {
                return true;
            }
            if (switchNode.SarInfo.IsSarVMinus && inputNet.IsSarMuxVMinusInput)
            {
                return true;
            }
            if (switchNode.SarInfo.IsSarVNegSel && inputNet.IsSarMuxCommonNeg)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parses entries such as "2,P(route)": the text before '(' gives the input index 2 and the
        /// id "P", and the rest is the route. Malformed entries report InvalidLockedRoute and
        /// return false. Entries meant for the other mux return true without being stored.
        /// </summary>
        protected override bool ProcessLockedRoute(string entry, Dictionary<string, CyPkRtrNode> nodeDict)
        {
            string[] tokens = entry.Split('(');
            if (tokens.Length != 2)
            {
                apr.InvalidLockedRoute(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, MuxNetName);
                return false;
            }
            string[] muxInputTokens = tokens[0].Split(',');
            if (muxInputTokens.Length != 2)
            {
                apr.InvalidLockedRoute(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, MuxNetName);
                return false;
            }
            
            bool isMinus = (SarMuxMinusInfo != null) && (SarMuxMinusInfo.MinusMux != this);

            // PET id that specifies which mux this lock is for.
            // "N" means plus mux (masquerading as normal mux)
            // "P" means minus mux
            string id = muxInputTokens[1].Trim();
            
            // Look at the PET ID, and ignore entries we don't want.
            if ((id == "P" && isMinus == false) || (id != "P" && isMinus == true))
            {
                return true;
            }

            int muxInputIndex = 0;
            if (!int.TryParse(muxInputTokens[0].Trim(), out muxInputIndex))
            {
                apr.InvalidLockedRoute(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, MuxNetName);
                return false;
            }

            // For example, with NumMuxInputs 4, a non-differential entry with index 1 is stored at
            // slot 4.
            if (isMinus == false && !IsDifferentialInput[muxInputIndex])
            {
                // Plus mux (as opposed to minus mux) must not process the differential routes here
                // This is signaled by abusing the index to be one higher than last index

                muxInputIndex = NumMuxInputs;
            }

            string route = tokens[1].Trim();
            List<CyPkRtrNode> solution = GetNodeList(nodeDict, route);
            // LockedMuxInputs is padded with nulls so that the target slot exists before
            // assignment.
            while (LockedMuxInputs.Count <= muxInputIndex)
            {
                LockedMuxInputs.Add(null);
            }
            LockedMuxInputs[muxInputIndex] = solution;
            return true;
        }

        /// <summary>
        /// Scans the signal targets of both the plus and the minus mux for a cell placed at a
        /// SARADC FFB location, and returns its block id. When none is found it returns 0, the same
        /// value as block 0.
        /// </summary>
        public int AssociatedSarIdx()
        {
            CyP4RtrSarMuxNet[] sarMuxen = { SarMuxMinusInfo.PlusMux, SarMuxMinusInfo.MinusMux };
            foreach (CyP4RtrSarMuxNet net in sarMuxen)
            {
                foreach (CyPort p in net.Signal.Targets)
                {
                    CyHOBTOCell hobto = p.Comp as CyHOBTOCell;
                    CyPkFFBLocation loc = (hobto != null ? hobto.Location : null) as CyPkFFBLocation;
                    if (loc != null)
                    {
                        if (loc.BlkType == CyPkFFBLocation.FFBType.SARADC)
                        {
                            return loc.BlkId;
                        }
                    }
                }
            }
            return 0;
        }

        #endregion
    }
}
