/*
 * Models an analog routing net that multiplexes several input nets onto one output. It keeps one
 * routed node path per input in MuxedSolutions, next to the static paths held by the base net.
 * Inputs are registered by index with AddMuxInput, and locked arms are parsed from the mux cell's
 * locked_mux_route property in PopulateLockedNodes. After routing, MigrateCommonToMuxOut moves the
 * nodes chosen by a subclass out of the muxed routes and into the static solution. Switch queries
 * then split switches into static ones and per-input dynamic ones, and GetSwitch picks an arm's
 * outer or inner switch from the tail of its route. The firmware-controlled subclass migrates only
 * the prefix shared by all arms, while the tie subclass treats every input as always active and
 * migrates whole routes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Text;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Extensions.Gde;
using enumNodeType = NorleNo.Device.FitterPSoC.Common.Analog.CyPkRtrNodeType;
namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    /// <summary>
    /// Abstract base for mux nets; subclasses choose the control type, how a locked arm is
    /// preprocessed and which muxed nodes migrate to the static path.
    /// </summary>
    [DebuggerDisplay("Name={" + "Name} IsMux={" + "IsMux} NumConnections={" + "NumConnections} NumMuxInputs={" + "NumMuxInputs}")]
    [DebuggerDisplay("Name={" + "Name} IsMux={" + "IsMux} NumConnections={" + "NumConnections} NumMuxInputs={" + "NumMuxInputs}")]
    abstract class CyPkRtrMuxNet: CyPkRtrNet, ICyAnalogCgMux
    {
        #region " ICyAnalogCgMux Interface Members "

        #region Properties

        public abstract CyUseCounterType MuxControlType { get; }
        public override bool IsMux { get { return true; } }
        /// <summary>
        /// True when there is no mux cell, otherwise whatever the cell reports; the firmware
        /// subclass uses it to decide whether every switch on an arm counts as dynamic and whether
        /// locked arms need preprocessing.
        /// </summary>
        public virtual bool OnlyOneInputActive
        {
            get
            {
                return MuxCell == null || MuxCell.OnlyOneInputActive;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// One slot per mux input id; AddMuxInput pads with null so a high index can be set before
        /// lower ones, so readers must tolerate null entries.
        /// </summary>
        protected List<CyPkRtrNet> m_muxInputs;
        /// <summary>
        /// Per-arm locked node lists filled from the locked_mux_route property; a null or missing
        /// entry means that arm is not locked.
        /// </summary>
        public List<List<CyPkRtrNode>> LockedMuxInputs;
        /// <summary>
        /// Nodes moved out of the muxed routes by MigrateCommonToMuxOut, in the order they were
        /// moved; stays null until something migrates.
        /// </summary>
        public List<CyPkRtrNode> MigratedPath;
        public bool[] LastWireAbsorbed;

        #region Methods

        /// <summary>
        /// Called for a locked arm; false tells the caller the arm cannot be used as locked.
        /// </summary>
        public abstract bool PreprocessLockedMuxRoute(int lockedArm);

        #endregion

        #region Helpers

        /// <summary>
        /// Returns the nodes MigrateCommonToMuxOut should move from every muxed route into the
        /// static solution; an empty list means nothing migrates.
        /// </summary>
        protected abstract List<CyPkRtrNode> GatherNodesToMigrate();
        #endregion

        /// <summary>
        /// Bounds-checked lookup: ids past the end of LockedMuxInputs count as unlocked instead of
        /// throwing.
        /// </summary>
        public bool IsLockedMuxInput(int inputId)
        {
            return (LockedMuxInputs != null && LockedMuxInputs.Count > inputId &&
                    LockedMuxInputs[inputId] != null);
        }

        /// <summary>
        /// Checks only ids below NumMuxInputs, so locked entries recorded for higher arms are not
        /// seen here.
        /// </summary>
        public bool ContainsLockedInput
        {
            get
            {
                for (int i = 0; i < NumMuxInputs; i++)
                {
                    if (IsLockedMuxInput(i))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        protected CyPkRtrMuxNet(CySignal sig)
            : base(sig)
        {
            m_muxInputs = new List<CyPkRtrNet>();
            LockedMuxInputs = new List<List<CyPkRtrNode>>();
        }

        /// <summary>
        /// IsMux is always true for this class, so the result depends on IsNetTie: a tie net yields
        /// nothing, and any other mux net yields just itself.
        /// </summary>
        public override IEnumerable<ICyAnalogCgMux> Muxes
        {
            get
            {
                if (IsMux && !IsNetTie)
                    yield return this;
            }
        }

        /// <summary>
        /// Yields the base net's switches first, then the switches GetStaticMuxSwitches classifies
        /// as static, dropping virtual ones and any without Info. Special IO switches are dropped
        /// only when skipSpecialIOSwitches is set. The per-input dynamic switches returned through
        /// lastSwitches are not yielded here.
        /// </summary>
        public override IEnumerable<CyPkRtrSwitchNode> GetSwitches(bool skipSpecialIOSwitches)
        {
            foreach (CyPkRtrSwitchNode switchNode in GetSwitchesAvoidWarnings(skipSpecialIOSwitches))
                yield return switchNode;

            List<List<CyPkRtrSwitchNode>> lastSwitches;

            List<CyPkRtrSwitchNode> switches = GetStaticMuxSwitches(out lastSwitches);
            foreach (CyPkRtrSwitchNode node in switches)
            {
                if (!node.IsVirtual && node.Info != null)
                {
                    bool isPinAmux = node.IsSpecialIOSwitch;

                    if (!isPinAmux || !skipSpecialIOSwitches)
                        yield return node;
                }
            }
        }

        /// <summary>
        /// Wraps the base call in a plain method so the iterator above can enumerate the base
        /// class's switches.
        /// </summary>
        IEnumerable<CyPkRtrSwitchNode> GetSwitchesAvoidWarnings(bool skipAmux)
        {
            return base.GetSwitches(skipAmux);
        }

        public ICyPkAnalogMuxCell MuxCell
        {
            get
            {
                return MuxInst;
            }
        }


        public ICyAnalogCgNet Guts { get { return this; } }

        /// <summary>
        /// True for any switch type other than SINGLE, which is the case where GetSwitch's INNER
        /// switch also counts as an arm's controlling switch.
        /// </summary>
        public bool IsDoubleSwitching
        {
            get
            {
                bool result = MuxInst.MuxSwitchType != CyPkAmuxCell.SwitchType.SINGLE;
                return result;
            }
        }

        /// <summary>
        /// Counts slots, including null padding slots, not just connected inputs.
        /// </summary>
        public int NumMuxInputs
        {
            get
            {
                return m_muxInputs.Count;
            }
        }

        /// <summary>
        /// Routed path for each mux input, indexed by input
        /// </summary>
        public List<List<CyPkRtrNode>> MuxedSolutions { get; set; }

        #region Fields

        public ICyPkAnalogMuxCell MuxInst { get; set; }
        public string MuxInstName { get; set; }
        /// <summary>
        /// Name used in locked-route messages: the mux cell's name prefixed with Amux:: when a cell
        /// exists, else the net's own name.
        /// </summary>
        protected string MuxNetName
        {
            get
            {
                if (MuxCell == null)
                {
                    return Name;
                }
                return "Amux::" + MuxCell.Name;
            }
        }
        #endregion

        #region ICyAnalogCgMux members

        #region Method

        /// <summary>
        /// Finds an arm's controlling switch by walking its route from the end backwards over
        /// non-virtual switches: OUTER takes the first one met and INNER takes the second. For a
        /// route [w1, s1, w2, s2, w3], OUTER gives s2 and INNER gives s1. Any other side value
        /// leaves the skip count at -1 and behaves like OUTER. Returns null when id is past the
        /// inputs, when the amux cell uses the EMPTY API, when the input or route is null, or when
        /// the route has too few switches.
        /// </summary>
        public virtual ICyAnalogCgSwitch GetSwitch(CyMuxSwitchLocation side, int id)
        {
            if (id >= m_muxInputs.Count)
                return null;
            var pkamuxCell = this.MuxCell as CyPkAmuxCell;
            // An EMPTY-API amux cell reports no controlling switch for any arm.
            if (pkamuxCell != null && pkamuxCell.ApiType == CyPkAmuxCell.enumAmuxCellApi.EMPTY)
            {
                return null;
            }
            List<CyPkRtrNode> amRoutes = MuxedSolutions[id];
            CyPkRtrNet input = m_muxInputs[id];
            if (input == null || amRoutes == null)
                return null;
            int numsToSkip = -1;
            if (side == CyMuxSwitchLocation.OUTER)
                numsToSkip = 0;
            else if (side == CyMuxSwitchLocation.INNER)
                numsToSkip = 1;
            CyPkRtrSwitchNode switchRes = null;
            int i;
            CyPkRtrNode node;
            for (i = amRoutes.Count - 1; i >= 0; i--)
            {
                node = amRoutes[i];
                if (node.IsSwitch && !(node as CyPkRtrSwitchNode).IsVirtual)
                    if (numsToSkip > 0)
                        numsToSkip--;
                    else
                    {
                        switchRes = (node as CyPkRtrSwitchNode);
                        break;
                    }
            }
            // With DOUBLE_STATIC switching, an inner switch that another arm's route also contains
            // cannot select this arm alone, so it is discarded.
            bool mustBeUnique = side == CyMuxSwitchLocation.INNER &&
                                 MuxCell != null &&
                                 MuxCell.MuxSwitchType == CyPkAmuxCell.SwitchType.DOUBLE_STATIC;
            if (mustBeUnique)              
            {
                for (int otherIndex = 0; otherIndex < MuxedSolutions.Count; otherIndex++)
                    if (otherIndex != id && MuxedSolutions[otherIndex].Contains(switchRes))
                        switchRes = null;
            }
            return switchRes;
        }

        #endregion

        /// <summary>
        /// Extends the base population with locked arms. The property is read only when the base
        /// step succeeded and a mux cell exists, and a missing property means no arm is locked.
        /// </summary>
        public override bool PopulateLockedNodes(Dictionary<string, CyPkRtrNode> nodeDict)
        {
            bool basePop = base.PopulateLockedNodes(nodeDict);

            if (!basePop || MuxCell == null)
                return basePop;

            CyProp prop = MuxCell.PropSet.Locate("locked_mux_route");
            if (prop == null)
                return true;
            string routes = prop.GetAs<CyName>().Value;
            // Entries are closed by ')', so "0(X)1(Y)" splits into "0(X" and "1(Y". Each non-blank
            // piece goes to ProcessLockedRoute, and the first failure stops parsing with false.
            string[] splitRoutes = routes.Split(new char[] { ')' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string route in splitRoutes)
            {
                if (!string.IsNullOrEmpty(route.Trim()) && !ProcessLockedRoute(route, nodeDict))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Parses one "arm(nodes" piece: there must be exactly one '(', and the text before it must
        /// parse as an integer below NumMuxInputs. The node text is resolved through GetNodeList
        /// and stored at that arm, replacing any earlier entry for the same arm.
        /// </summary>
        protected virtual bool ProcessLockedRoute(string entry, Dictionary<string, CyPkRtrNode> nodeDict)
        {
            string[] leftSplit = entry.Split(new char[] { '(' });
            if (leftSplit.Length != 2)
            {
                apr.InvalidLockedRoute(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, MuxNetName);
                return false;
            }

            int arm;
            if (!int.TryParse(leftSplit[0].Trim(), out arm) || arm >= NumMuxInputs)
            {
                apr.InvalidLockedRoute(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, MuxNetName);
                return false;
            }
            string right = leftSplit[1].Trim();

            List<CyPkRtrNode> arms = GetNodeList(nodeDict, right);

            // Pad with null (unlocked) so the arm index is valid even when lower arms have no
            // lock.
            while (LockedMuxInputs.Count <= arm)
                LockedMuxInputs.Add(null);

            LockedMuxInputs[arm] = arms;

            return true;
        }

        /// <summary>
        /// Puts net at slot idx, padding lower slots with null and overwriting whatever was there.
        /// The same net may be added at several indices, which GetInputIds accounts for. Also
        /// records this mux on the input and merges the input's required capabilities into this
        /// net.
        /// </summary>
        public virtual void AddMuxInput(CyPkRtrNet net, int idx)
        {
            while (m_muxInputs.Count <= idx)
                m_muxInputs.Add(null);
            m_muxInputs[idx] = net;
            net.InputForMuxes.Add(this);
            AddCapabilitiesForInput(net);
        }

        public virtual void AddCapabilitiesForInput(CyPkRtrNet net)
        {
            CapabilitiesRequired.UnionWith(net.CapabilitiesRequired);
        }

        /// <summary>
        /// No bounds check: ix must be below NumMuxInputs, and the result can be a null padding
        /// slot.
        /// </summary>
        public virtual CyPkRtrNet GetMuxInput(int ix)
        {
            return m_muxInputs[ix];
        }

        /// <summary>
        /// Yields every slot holding this exact input, compared by reference, in ascending order;
        /// yields nothing when the net is not an input.
        /// </summary>
        public IEnumerable<int> GetInputIds(CyPkRtrNet input)
        {
            int count = m_muxInputs.Count;
            for (int ix = 0; ix < count; ++ix)
            {
                if (m_muxInputs[ix] == input)
                {
                    yield return ix;
                }
            }
        }

        /// <summary>
        /// Runs every check even after one fails, and the apr calls are skipped when isQuiet is
        /// set. It fails when the signal has fewer than two targets, when an input that is itself a
        /// mux has no connections (unless this net is routed by another net), or when an input that
        /// needs routing has no connection. As a side effect, any routed input that has non-IO
        /// nodes clears IsAllUnfixedIOs.
        /// </summary>
        public override bool CheckForValidConnections(bool isQuiet)
        {
            bool allValidConnections = true;
            if (Signal.NumTargets < 2 && IsMux)
            {
                if (!isQuiet)
                    apr.MuxHasNoMouth(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, Name);
                allValidConnections = false;
            }

            foreach(CyPkRtrNet muxAtt in m_muxInputs)
            {
                if (muxAtt != null && !IsRoutedByAnotherNet && muxAtt.IsMux && !ReferenceEquals(muxAtt, this) && muxAtt.Connections.Count == 0)
                {
                    if (!isQuiet)
                        apr.MuxIsInterconnected(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, (muxAtt as CyPkRtrMuxNet).MuxInstName, MuxInstName, Name);
                    allValidConnections = false;
                }
            }

            for (int ix = 0; ix < NumMuxInputs; ++ix)
            {
                CyPkRtrNet input = GetMuxInput(ix);
                // A fresh dictionary is passed for each input, so nothing carries over between
                // inputs.
                if (CyPkAnalogRouter.MuxInputNeedsRouting(input, this, new Dictionary<CyPkRtrNet, int>()))
                {
                    if (input.Connections.Count == 0)
                    {
                        if (!isQuiet)
                            apr.MuxNoConcrete(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, input.Name);
                        allValidConnections = false;
                    }
                    if (input.HasNonIOs())
                    {
                        IsAllUnfixedIOs = false;
                    }
                }
            }
            // The base check sits first in the expression, so it always runs whatever the local
            // result.
            return (base.CheckForValidConnections(isQuiet) && allValidConnections);
        }

        /// <summary>
        /// Adds each non-null input's first connection to sources and its signal targets to ports.
        /// Then it adds this net's first direct connection to targets and its own signal targets to
        /// ports, so at least one direct connection is expected.
        /// </summary>
        protected override void GatherForRouteFailed(StringBuilder ports, string indent, StringBuilder targets, StringBuilder sources)
        {
            base.GatherForRouteFailed(ports, indent, targets, sources);

            foreach (CyPkRtrNet mux in m_muxInputs)
            {
                if (mux == null)
                    continue;

               if (mux.Connections.Count >= 1)
                {
                    sources.AppendLine(indent + mux.Connections[0].Name);
                    foreach (CyPort port in mux.Signal.Targets)
                        ports.AppendLine(indent + port.Name);
                }
            }

            targets.AppendLine(indent + m_directConnects[0].Name);
            foreach (CyPort port in Signal.Targets)
                ports.AppendLine(indent + port.Name);
        }
        #endregion

        /// <summary>
        /// The base fills staticRouting; its muxed output is replaced by one converted route per
        /// entry of MuxedSolutions, in order.
        /// </summary>
        public override void GatherRouterResults(out CyVector<CyPkADVNode> staticRouting,
                                             out CyVector<CyVector<CyPkADVNode>> muxedRouting)
        {
            base.GatherRouterResults(out staticRouting, out muxedRouting);

            muxedRouting = new CyVector<CyVector<CyPkADVNode>>();
            if (MuxedSolutions != null)
            {
                for (int ix = 0; ix < MuxedSolutions.Count; ix++)
                {
                    List<CyPkRtrNode> route = MuxedSolutions[ix];
                    ConvertPathForADV(route, ref staticRouting, ref muxedRouting);
                }
            }

            //Some muxes may have empty muxed routes, so pad with an empty route per missing input.
            while (muxedRouting.Count < NumMuxInputs)
            {
                muxedRouting.Add(new CyVector<CyPkADVNode>());
            }
        }

        /// <summary>
        /// Converts one route: keeps only nodes that IsNodeValidForADV accepts, drops repeats by
        /// name within this route, and appends the result to muxedRouting. If staticRouting is
        /// still empty, it is seeded with this route's first signal-type node. For a route [w1,
        /// sigA, sigB] it becomes [sigA], and later routes leave it alone once it holds a node.
        /// </summary>
        protected static void ConvertPathForADV(List<CyPkRtrNode> route, ref CyVector<CyPkADVNode> staticRouting, ref CyVector<CyVector<CyPkADVNode>> muxedRouting)
        {
            HashSet<string> nodeNames = new HashSet<string>();
            var advRoute = new CyVector<CyPkADVNode>();
            foreach (CyPkRtrNode node in route)
            {
                if (CyPkRtrNode.IsNodeValidForADV(node) && !nodeNames.Contains(node.Name))
                {
                    advRoute.Add(new CyPkADVNode(node.Name, node.NodeType));
                    nodeNames.Add(node.Name);
                }
            }
            muxedRouting.Add(advRoute);

            if (staticRouting.Count == 0)
            {
                for (int ix = 0; ix < advRoute.Count; ++ix)
                {
                    CyPkADVNode node = advRoute[ix];
                    if (node.Type == enumNodeType.NODE_TYPE_SIGNAL)
                    {
                        staticRouting.Add(node);
                        break;
                    }
                }
            }
        }


        #region ADV Methods

        /// <summary>
        /// Base classification: every switch in AllStaticNodes is static, and lastNodes gets one
        /// empty list per input slot so callers can index it by input id. Subclasses add each
        /// input's dynamic switches to lastNodes.
        /// </summary>
        internal virtual List<CyPkRtrSwitchNode> GetStaticMuxSwitches(out List<List<CyPkRtrSwitchNode>> lastNodes)
        {
            List<CyPkRtrSwitchNode> staticMuxAdditionalSwitches = new List<CyPkRtrSwitchNode>();
            lastNodes = new List<List<CyPkRtrSwitchNode>>();
            while (lastNodes.Count < m_muxInputs.Count)
                lastNodes.Add(new List<CyPkRtrSwitchNode>());

            if (AllStaticNodes != null)
            {
                foreach (CyPkRtrNode node in AllStaticNodes)
                {
                    if (node.IsSwitch)
                        staticMuxAdditionalSwitches.Add(node as CyPkRtrSwitchNode);
                }
            }
            return staticMuxAdditionalSwitches;
        }

        /// <summary>
        /// Builds one vector per input holding the name and type of that input's dynamic switches.
        /// It relies on lastSwitches having at least NumMuxInputs entries, which the base
        /// classification provides.
        /// </summary>
        internal virtual CyVector<CyVector<CyPkADVNode>> GetDynamicSwitchesForADV()
        {
            List<List<CyPkRtrSwitchNode>> lastSwitches;
            GetStaticMuxSwitches(out lastSwitches);

            CyVector<CyVector<CyPkADVNode>> result = new CyVector<CyVector<CyPkADVNode>>();
            for (int ix = 0; ix < NumMuxInputs; ix++)
            {
                CyVector<CyPkADVNode> inputSwitches = new CyVector<CyPkADVNode>();
                foreach (CyPkRtrSwitchNode switchNode in lastSwitches[ix])
                {
                    CyPkADVNode node = new CyPkADVNode(switchNode.Name, switchNode.NodeType);
                    inputSwitches.Add(node);
                }
                result.Add(inputSwitches);
            }
            return result;
        }

        /// <summary>
        /// Edits the muxed routes in place, so MuxedSolutions must already hold them. Nodes from
        /// GatherNodesToMigrate become a new static solution, are added to AllStaticNodes, are
        /// removed from every muxed route and replace MigratedPath.
        /// </summary>
        public void MigrateCommonToMuxOut()
        {
            List<CyPkRtrNode> migrationNodes = new List<CyPkRtrNode>();
            migrationNodes.AddRange(GatherNodesToMigrate());
            if (migrationNodes.Count > 0)
            {
                if (AllStaticNodes == null)
                {
                    AllStaticNodes = new HashSet<CyPkRtrNode>();
                }
                if (StaticSolutions == null)
                {
                    StaticSolutions = new List<List<CyPkRtrNode>>();
                }
                StaticSolutions.Add(migrationNodes);
                foreach (CyPkRtrNode node in migrationNodes)
                {
                    if (!AllStaticNodes.Contains(node))
                        AllStaticNodes.Add(node);
                    foreach (List<CyPkRtrNode> ms in MuxedSolutions)
                    {
                        ms.Remove(node);
                    }
                }
                MigratedPath = migrationNodes;
            }

            // Second pass: a route whose first node is already static loses that node, which is
            // appended to MigratedPath. Only the first node of each route is checked, and only
            // once.
            if (AllStaticNodes != null)
            {
                foreach (List<CyPkRtrNode> route in MuxedSolutions)
                {
                    if (route == null || route.Count == 0)
                        continue;

                    CyPkRtrNode first = route[0];
                    if (AllStaticNodes.Contains(first))
                    {
                        route.Remove(first);
                        if (MigratedPath == null)
                        {
                            MigratedPath = new List<CyPkRtrNode>();
                        }
                        MigratedPath.Add(first);
                    }
                }
            }
        }

        /// <summary>
        /// Skips null slots, so a name's position matches its input id only when no lower slot is
        /// empty.
        /// </summary>
        internal virtual List<string> GetADVArmList()
        {
            List<string> armNames = new List<string>();
            for (int ix = 0; ix < NumMuxInputs; ++ix)
            {
                CyPkRtrNet input = GetMuxInput(ix);
                if (input == null)
                    continue;
                armNames.Add(input.Name);
            }
            return armNames;
        }
        #endregion

        #region DEBUG
        /// <summary>
        /// Debug dump for one input, using its first id (0 when muxIn is not an input). The source
        /// is muxIn's first static node or else the route's last node, and the destination is this
        /// net's first static node or else the route's first node.
        /// </summary>
        public void PrintMuxSwitchAnalysis(TextWriter writer, CyPkRtrNet muxIn, List<CyPkRtrSwitchNode> dynamicSwitches)
        {
            HashSet<CyPkRtrSwitchNode> openSwitches = new HashSet<CyPkRtrSwitchNode>();
            HashSet<CyPkRtrSwitchNode> closedSwitches = new HashSet<CyPkRtrSwitchNode>();
            int routeId = 0;
            foreach (int ix in GetInputIds(muxIn))
            {
                routeId = ix;
                break;
            }
            List<CyPkRtrNode> route = MuxedSolutions[routeId];
            GatherOpenClosedSwitches(route, closedSwitches, openSwitches, dynamicSwitches);
            CyPkRtrNode src = muxIn.StaticSolutions != null && muxIn.StaticSolutions.Count > 0
                ? muxIn.StaticSolutions[0][0]
                : route[route.Count - 1];
            CyPkRtrNode src2 = StaticSolutions != null && StaticSolutions.Count > 0 ? StaticSolutions[0][0] : route[0];
            writer.WriteLine();
            writer.WriteLine("Switches for Mux Route {0} to {1}", src.Name, src2.Name);
            PrintOpenClosed(closedSwitches, openSwitches, writer);
            writer.WriteLine();
        }
        /// <summary>
        /// Adds the overuse counts of every muxed route to the base count.
        /// </summary>
        public override int OverusedNodes()
        {
            int result = base.OverusedNodes();
            if (MuxedSolutions != null)
            {
                foreach (List<CyPkRtrNode> swList in MuxedSolutions)
                {
                    result += OverusedInNet(swList);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a point-to-point node list for one input. It takes the route of the input's first
        /// id (0 if it has none), reversed, and extends it through RouteToBeginning with muxIn's
        /// static solutions when it has any.
        /// </summary>
        public List<CyPkRtrNode> MuxP2PSegments(CyPkRtrNet muxIn)
        {
            int ordinal = 0;
            foreach (int ix in GetInputIds(muxIn))
            {
                ordinal = ix;
                break;
            }
            List<CyPkRtrNode> segments = new List<CyPkRtrNode>(MuxedSolutions[ordinal]);
            segments.Reverse();
            List<CyPkRtrNode> result = muxIn.StaticSolutions == null || muxIn.StaticSolutions.Count == 0
                ? new List<CyPkRtrNode>(segments) :
                 RouteToBeginning(segments, muxIn.StaticSolutions);
            if (StaticSolutions != null && StaticSolutions.Count > 0)
            {
                //Route from the end result closest to the static muxing network output
                //to one of the static routing solutions.
                CyPkRtrNode last = result[result.Count - 1];
                List<CyPkRtrNode> unroutedSegments = null;
                // unroutedSegments is reassigned for each static solution, so the value used below
                // comes from the last solution in the list; a positive index keeps the nodes
                // before last in that solution.
                for (int ix = 0; ix < StaticSolutions.Count; ++ix)
                {
                    int indexOf = StaticSolutions[ix].IndexOf(last);
                    if (indexOf <= 0)
                    {
                        //Not found or already at the start, so there is nothing further to route
                        unroutedSegments = new List<CyPkRtrNode>();
                    }
                    else if (indexOf > 0)
                    {
                        unroutedSegments = StaticSolutions[ix].GetRange(0, indexOf);
                    }
                }
                if (unroutedSegments.Count > 0)
                {
                    List<CyPkRtrNode> targetSegments = RouteToBeginning(unroutedSegments, StaticSolutions);
                    targetSegments.Reverse();
                    result.AddRange(targetSegments);
                }
            }
            // If the list ends on a GPIO wire, the GPIO nodes joined to it by bidirectional edges
            // are appended.
            CyPkRtrNode activeEnd = result[result.Count - 1];
            if (activeEnd.IsGPIOWire)
            {
                foreach (CyPkRtrEdge edge in activeEnd.BidirEdges)
                {
                    CyPkRtrNode node = CyPkRtrEdge.GetOtherNode(edge, activeEnd);
                    if (node.IsGPIO)
                        result.Add(node);
                }
            }
            return result;
        }

        #endregion

    }
    /// <summary>
    /// Firmware-controlled mux: each input's dynamic switches are found near the end of its muxed
    /// route, and only the prefix shared by all unlocked arms migrates to the static path.
    /// </summary>
    [DebuggerDisplay("Name={" + "Name} IsMux={" + "IsMux} NumConnections={" + "NumConnections} NumMuxInputs={" + "NumMuxInputs}")]
    class CyPkRtrFwMuxNet : CyPkRtrMuxNet
    {
        #region " ICyAnalogCgMux Interface Members "

        #region Properties

        public override CyUseCounterType MuxControlType { get { return CyUseCounterType.FW; } }
        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// With only one input active there is nothing to preprocess. Otherwise the arm must be
        /// locked, and the last switch on its muxed route, virtual ones included, is stored in
        /// LastSwitch[lockedArm]. When the route has no switch, apr.LockedRouteShort is called,
        /// null is stored and false is returned.
        /// </summary>
        public override bool PreprocessLockedMuxRoute(int lockedArm)
        {
            if (OnlyOneInputActive)
                return true;

            bool pullInputIn = true;
            if (LockedMuxInputs[lockedArm] == null)
                return false;

            CyPkRtrSwitchNode lastSwitch = null;
            foreach (CyPkRtrNode node in MuxedSolutions[lockedArm])
            {
                if (node.IsSwitch)
                    lastSwitch = node as CyPkRtrSwitchNode;
            }

            if (lastSwitch == null)
            {
                CyPkRtrNet input = m_muxInputs[lockedArm];
                apr.LockedRouteShort(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, Name, input.Name);
                pullInputIn = false;
            }
            while (LastSwitch.Count <= lockedArm)
                LastSwitch.Add(null);
            LastSwitch[lockedArm] = lastSwitch;

            return pullInputIn;
        }

        #endregion

        /// <summary>
        /// Indexed by arm and padded with null, so arms never preprocessed read as null.
        /// </summary>
        internal List<CyPkRtrSwitchNode> LastSwitch { get; private set; }

        public CyPkRtrFwMuxNet(CySignal sig)
            : base(sig)
        {
            LastSwitch = new List<CyPkRtrSwitchNode>();
        }

        #region Helpers

        /// <summary>
        /// First records each route's last non-virtual switch, and nothing migrates if any route
        /// has none. Then it steps an index from 0 and collects the node at that index while every
        /// present, unlocked arm holds the very same node there and none has reached its last
        /// switch. For A=[n1,n2,sA,...] and B=[n1,n2,sB,...] it returns [n1,n2].
        /// </summary>
        protected override List<CyPkRtrNode> GatherNodesToMigrate()
        {
            List<CyPkRtrNode> lastNodes = new List<CyPkRtrNode>();
            foreach (List<CyPkRtrNode> val in MuxedSolutions)
            {
                if (val == null)
                    continue;

                CyPkRtrNode last = null;
                for (int i = val.Count - 1; i >= 0; i--)
                {
                    if (val[i].IsSwitch && !((CyPkRtrSwitchNode)val[i]).IsVirtual)
                    {
                        last = val[i];
                        break;
                    }
                }
                /*If we don't have any switches, we don't want to migrate any wires this step... This shouldn't happen*/
                if (last == null)
                    return new List<CyPkRtrNode>();
                
                lastNodes.Add(last);
            }

            List<CyPkRtrNode> migrationNodes = new List<CyPkRtrNode>();

            // done stays true while the next index may still be shared; anyActive ends the loop
            // once no arm took part at the current index.
            bool done = true;
            bool anyActive = true;
            int startingIndex = 0;
            while (done && anyActive != false)
            {
               anyActive = false;

                CyPkRtrNode common = null;
                for (int resolutionIx = 0; resolutionIx < NumMuxInputs; resolutionIx++)
                {
                    // A locked arm is skipped at index 0 but stops the scan at any later index, so
                    // when an arm is locked at most the first node can migrate.
                    if (IsLockedMuxInput(resolutionIx))
                    {
                        anyActive = true;
                        if (startingIndex == 0)
                            continue;
                        done = false;
                        break;
                    }
                    else if (m_muxInputs[resolutionIx] != null && MuxedSolutions.Count > resolutionIx && MuxedSolutions[resolutionIx] != null)
                    {
                        List<CyPkRtrNode> route = MuxedSolutions[resolutionIx];
                        // A route shorter than the index ends the shared prefix.
                        if (startingIndex >= route.Count)
                        {
                            done = false;
                            break;
                        }
                        else
                        {
                            anyActive = true;
                            // Reaching an arm's last switch stops migration, so each arm keeps its
                            // controlling switch on the muxed side.
                            if (ReferenceEquals(route[startingIndex], lastNodes[resolutionIx]))
                            {
                                done = false;
                                break;
                            }
                            else if (common == null)
                            {
                                common = route[startingIndex];
                            }
                            else if (!ReferenceEquals(route[startingIndex], common))
                            {
                                done = false;
                                break;
                            }
                        }
                    }
                }
                // A node is kept only if the whole pass over the arms agreed. common stays null
                // when only locked arms were seen, and then nothing is added for that index.
                if (done && common != null)
                {
                    migrationNodes.Add(common);
                }
                startingIndex++;
            }
            return migrationNodes;
        }
        #endregion

        #region ADV Methods

        /// <summary>
        /// Splits the switches on each muxed route into static ones and per-input dynamic ones. For
        /// an EMPTY-API amux cell every switch is static and no arm gets dynamic ones. When only
        /// one input is active, every switch on an arm is dynamic for that arm. Otherwise a switch
        /// is dynamic only when it is the arm's OUTER switch, or its INNER one under double
        /// switching, and every other switch is static.
        /// </summary>
        internal override List<CyPkRtrSwitchNode> GetStaticMuxSwitches(out List<List<CyPkRtrSwitchNode>> lastNodes)
        {
            List<CyPkRtrSwitchNode> staticMuxAdditionalSwitches = base.GetStaticMuxSwitches(out lastNodes);
            if (MuxedSolutions == null)
                return staticMuxAdditionalSwitches;

            CyPkAmuxCell amc = MuxCell as CyPkAmuxCell;
            if (amc != null && amc.ApiType == CyPkAmuxCell.enumAmuxCellApi.EMPTY)
            {
                for (int ix = 0; ix < MuxedSolutions.Count; ++ix)
                {
                    List<CyPkRtrNode> route = MuxedSolutions[ix];
                    staticMuxAdditionalSwitches.AddRange(from sw in route where sw.IsSwitch select (CyPkRtrSwitchNode) sw);
                }

            }
            else
            {
                if (OnlyOneInputActive)
                {
                    for (int ix = 0; ix < MuxedSolutions.Count; ix++)
                    {
                        List<CyPkRtrNode> route = MuxedSolutions[ix];

                        List<CyPkRtrSwitchNode> lastSwitches = new List<CyPkRtrSwitchNode>();
                        foreach (CyPkRtrNode node in route)
                        {
                            if (node.IsSwitch)
                                lastSwitches.Add(node as CyPkRtrSwitchNode);
                        }
                        while (lastNodes.Count <= ix)
                            lastNodes.Add(new List<CyPkRtrSwitchNode>());
                        lastNodes[ix] = lastSwitches;
                    }
                }
                else
                {
                    for (int ix = 0; ix < MuxedSolutions.Count; ix++)
                    {
                        List<CyPkRtrNode> route = MuxedSolutions[ix];

                        // Walks backwards, so each arm's dynamic list holds its outer switch
                        // before its inner one.
                        for (int nodeIx = route.Count - 1; nodeIx >= 0; --nodeIx)
                        {
                            if (route[nodeIx].IsSwitch)
                            {
                                CyPkRtrSwitchNode sw = route[nodeIx] as CyPkRtrSwitchNode;
                                bool isDoubleMuxed = MuxCell.MuxSwitchType != CyPkAmuxCell.SwitchType.SINGLE;
                                if (sw == GetSwitch(CyMuxSwitchLocation.OUTER, ix) ||
                                    (isDoubleMuxed && sw == GetSwitch(CyMuxSwitchLocation.INNER, ix)))
                                {
                                    while (lastNodes.Count <= ix)
                                    {
                                        lastNodes.Add(new List<CyPkRtrSwitchNode>());
                                    }
                                    lastNodes[ix].Add(sw);
                                }
                                else
                                    staticMuxAdditionalSwitches.Add(sw);
                            }
                        }
                    }
                }
            }
            return staticMuxAdditionalSwitches;
        }

        #endregion
    }

    /// <summary>
    /// Net tie: treated as a mux whose inputs are always all active, but it reports no mux through
    /// Muxes and does not take on its inputs' capabilities.
    /// </summary>
    [DebuggerDisplay("Name={" + "Name} IsMux={" + "IsMux} NumConnections={" + "NumConnections} NumMuxInputs={" + "NumMuxInputs}")]
    class CyPkRtrTieNet : CyPkRtrMuxNet
    {
        #region " ICyAnalogCgMux Interface Members "

        #region Properties

        public override CyUseCounterType MuxControlType { get { return CyUseCounterType.FW; } }
        #endregion

        #endregion

        public CyPkRtrTieNet(CySignal sig) : base(sig) { }

        public override bool IsNetTie
        {
            get
            {
                return true;
            }
        }

        public override bool OnlyOneInputActive { get { return true; } }

        /// <summary>
        /// Locked arms need no preprocessing for a tie, so every arm is accepted.
        /// </summary>
        public override bool PreprocessLockedMuxRoute(int lockedArm)
        {
            return true;
        }

        public override void AddCapabilitiesForInput(CyPkRtrNet net)
        {
        }

        /// <summary>
        /// Migrates every node of every muxed route except those already in the first input's
        /// static nodes; when that input or its static set is missing, all nodes migrate.
        /// MigrateCommonToMuxOut then moves them into this net's static path and removes them from
        /// the muxed routes.
        /// </summary>
        protected override List<CyPkRtrNode> GatherNodesToMigrate()
        {
            List<CyPkRtrNode> result = new List<CyPkRtrNode>();

            bool inputsOK = m_muxInputs != null && m_muxInputs.Count > 0
                && m_muxInputs[0] != null && m_muxInputs[0].AllStaticNodes != null;

            if (MuxedSolutions != null)
            {
                foreach (List<CyPkRtrNode> val in MuxedSolutions)
                {
                    foreach (CyPkRtrNode n in val)
                    {
                        if (inputsOK && m_muxInputs[0].AllStaticNodes.Contains(n))
                        {
                            continue;
                        }
                        result.Add(n);
                    }
                }
            }

            return result;
        }
    }
}
