/*
 * Defines the node kinds of an analog router graph, each built from a graph element. Switch nodes
 * turn register and field names into bit offsets through a block register map and keep the
 * resulting switch, mux, hardware and SAR info along with DSI and SAR-sequencer use counters.
 * Permute and mux nodes filter which bidirectional edges a route may leave by, based on the side
 * it entered from. GPIO nodes carry a port and pin, user IO and user SIO reference nodes report
 * themselves as logical, and SIO reference nodes link to their two GPIO nodes once every node
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using ConnElement = System.Collections.Generic.List<string>;
using ConnGrp = System.Collections.Generic.List<System.Collections.Generic.List<string>>;
using CmpMap = System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>;

using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Base;
using System.ComponentModel;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    [System.Diagnostics.DebuggerDisplay("Name={Name} Type={Type} EdgesIn={NumEdgesIn} EdgesOut={NumEdgesOut}")]
    class CyPkRtrSwitchNode : CyPkRtrNode, ICyAnalogCgSwitch
    {
        /// <summary>
        /// Takes the virtual flag from the graph switch itself and passes it to the full
        /// constructor.
        /// </summary>
        public CyPkRtrSwitchNode(CyAnalogGraphSwitch argNode, CyBlockRegMap regMap, bool useStructWrites = false)
            : this(argNode, regMap, argNode.IsVirtual, useStructWrites)
        {
        }
        /// <summary>
        /// For a non-virtual switch, chooses the info kind: mux info when the switch is a mux,
        /// single-register info when the set and clear registers are the same, otherwise
        /// four-register info built from the set, clear, status and hardware registers.
        /// </summary>
        public CyPkRtrSwitchNode(CyAnalogGraphSwitch argNode, CyBlockRegMap regMap, bool isVirtual, bool useStructWrites = false)
            : base(argNode, CyPkRtrNodeType.SWITCH)
        {
            IsDsiControlled = false;
            IsSarSeqControlled = false;
            IsVirtual = isVirtual;
            IsDsiControlled = argNode.IsDSIControlled;
            IsSarSeqControlled = argNode.IsSequencerControlled;
            GraphNode = argNode;
            Capabilities = argNode.Capabilities ?? new HashSet<String>();

            // Virtual switches skip all register lookups, so Info, HwInfo, SarRegInfo and SarInfo
            // stay null and no use counters are created.
            if (!IsVirtual)
            {
                if (IsSarSeqControlled) 
                {
                    SarInfo = new CyPkRtrSarSwitchInfo(argNode);
                }

                if (argNode.IsMux)
                {
                    // Item1 is the bit offset of the mux field and Item2 its value, which is
                    // narrowed to a byte for the mux info.
                    var args = GetMuxBitAndValue(argNode.SetRegister, argNode.SetBit, argNode.MuxVal, regMap);
                    Info = new CyAnalogMuxInfo(argNode.SetRegister, (int)args.Item1, (byte)args.Item2, useStructWrites);
                }
                else if (argNode.SetRegister == argNode.ClearRegister)
                {
                    Info = new CyAnalogSwitchInfo(argNode.SetRegister, (int)GetRegisterFieldIndex(argNode.SetRegister, argNode.SetBit, regMap), useStructWrites);
                }
                else
                {
                    Info = new CyAnalogSwitchInfo2(argNode.SetRegister, (int)GetRegisterFieldIndex(argNode.SetRegister, argNode.SetBit, regMap),
                                              argNode.ClearRegister, (int)GetRegisterFieldIndex(argNode.ClearRegister, argNode.ClearBit, regMap),
                                              argNode.StatusRegister, (int)GetRegisterFieldIndex(argNode.StatusRegister, argNode.StatusBit, regMap),
											  argNode.HwRegister, (int)GetRegisterFieldIndex(argNode.HwRegister, argNode.HwBit, regMap), useStructWrites);
                }
                // HwInfo is null when the graph switch names no hardware register.
                HwInfo = (string.IsNullOrEmpty(argNode.HwRegister)
                              ? null
                              : new CyAnalogSwitchInfo(argNode.HwRegister, (int)GetRegisterFieldIndex(argNode.HwRegister, argNode.HwBit, regMap), useStructWrites));
                // The SAR register and bit default to the hardware ones when no SAR register is
                // named and the switch is sequencer-controlled; SarRegInfo is always built without
                // struct writes.
                var reg = argNode.SarRegister;
                var field = argNode.SarBit;
                if (string.IsNullOrEmpty(reg) && argNode.IsSequencerControlled)
                {
                    reg = argNode.HwRegister;
                    field = argNode.HwBit;
                }
                SarRegInfo = (string.IsNullOrEmpty(reg)
                              ? null
                              : new CyAnalogSwitchInfo(reg, (int)GetRegisterFieldIndex(reg, field, regMap), false));

                // A DSI counter exists only for DSI-controlled switches, and RemoveDsiControlled
                // drops it again.
                if (IsDsiControlled)
                {
                    Counters[CyUseCounterType.DSI] = new CyUseCounter(Name, CyUseCounterType.DSI);
                }
                if (IsSarSeqControlled)
                {
                    Counters[CyUseCounterType.SARSEQ] = new CyUseCounter(Name, CyUseCounterType.SARSEQ);
                }
            }
        }

        /// <summary>
        /// Returns a numeric field name as the index itself, for example "5" gives 5. Otherwise it
        /// resolves the register, then the block instance named by the register's base name, then
        /// the field's offset. An empty name or an unknown field gives 0, which callers cannot tell
        /// apart from a real bit 0.
        /// </summary>
        private uint GetRegisterFieldIndex(string regName, string fieldName, CyBlockRegMap regMap)
        {
            uint index;
            if (uint.TryParse(fieldName, out index))
            {
                return index; // no need to convert to fieldname for value already in index bits
            }
            // Validation Check: can't check until after import from prior devices
            if (String.IsNullOrEmpty(regName) || String.IsNullOrEmpty(fieldName))
            {
                return 0;
            }

            CyRegister reg = (CyRegister)regMap.GetElementByFullName(regName);
            // E-Cad bug CddsBlock regMap.GetElementByFullName doesn't return CyBlockInst but return CyBlockElement instead
            CyBlockInst blockInst = (CyBlockInst)regMap.GetElementByFullName(reg.BaseName);  
            CyRegField field = blockInst.GetFieldByName(fieldName);
            if (field != null)
            {
                return (uint)field.Offset;
            }
            return 0; 
        }

        /// <summary>
        /// Resolves a mux field to its bit offset and value. A numeric field needs a numeric value,
        /// so "3" and "2" give (3, 2), while "3" and "A" give (0, 0). A named field takes a numeric
        /// value as is, or looks up the value by name in the block instance. Any failed lookup
        /// gives (0, 0).
        /// </summary>
        private Tuple<uint, uint> GetMuxBitAndValue(string regName, string fieldName, string fieldValName, CyBlockRegMap regMap)
        {
            uint index;
            uint val; 
            if (uint.TryParse(fieldName, out index))
            {
                // no need to convert to fieldname for value already in index bits
                // and the field value is in index form as well
                if (uint.TryParse(fieldValName, out val))
                {
                    return Tuple.Create(index, val);
                }
                else
                {
                    return Tuple.Create((uint)0 , (uint)0);
                }
            }

            CyRegister reg = (CyRegister)regMap.GetElementByFullName(regName);
            // E-Cad bug CddsBlock regMap.GetElementByFullName doesn't return CyBlockInst but return CyBlockElement instead
            CyBlockInst blockInst = (CyBlockInst)regMap.GetElementByFullName(reg.BaseName);
            CyRegField field = blockInst.GetFieldByName(fieldName);
            if (field != null)
            {
                if (uint.TryParse(fieldValName, out val))
                {
                    return Tuple.Create((uint)field.Offset, val);
                }
                else
                {
                    // Not a number, so find the field value name then

                    CyRegFieldValue fieldVal = blockInst.GetFieldValueByName(fieldValName);
                    if (fieldVal != null)
                    {
                        return Tuple.Create((uint)field.Offset, (uint)fieldVal.Value);
                    }
                    return Tuple.Create((uint)0, (uint)0);
                }
                
            }
             
            return Tuple.Create((uint)0, (uint)0); 
        }

        public bool IsVirtual { get; private set; }

        public bool IsDsiControlled { get; private set; }

        public bool IsSarSeqControlled { get; private set; }

        /// <summary>
        /// True for either pin-to-amuxbus or pin-to-SIO-vref switches.
        /// </summary>
        public bool IsSpecialIOSwitch { get { return IsPinAmuxbusSwitch || IsPinSioVrefSwitch; } }

        /// <summary>
        /// These flags are not set by the constructor, so they start false until set from outside.
        /// </summary>
        public bool IsCSDInternalSwitch { get ; set; }
        public bool IsAmuxbusSplitSwitch { get; set; }
        public bool IsPinAmuxbusSwitch { get; set; }
        public bool IsPinSioVrefSwitch { get; set; }

        public HashSet<string> Capabilities { get; private set; }

        /// <summary>
        /// Clears the DSI flag and removes the DSI use counter together, so the two stay in step.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RemoveDsiControlled()
        {
            IsDsiControlled = false;
            Counters.Remove(CyUseCounterType.DSI);
        }

        #region ICyAnalogCgSwitch Members

        public CyAnalogGraphSwitch GraphNode { get; private set; }

        public CyAnalogInfoBase Info { get; internal set; }
        #endregion

        public CyAnalogInfoBase HwInfo { get; internal set; }

        public CyAnalogInfoBase SarRegInfo { get; internal set; }

        public CyPkRtrSarSwitchInfo SarInfo { get; private set; }

        /// <summary>
        /// Returns the first edge that is not cameFrom, searching in-edges, then out-edges, then
        /// bidirectional edges. For a switch with two edges this is the edge on the far side. It
        /// returns null when cameFrom is the only edge.
        /// </summary>
        public CyPkRtrEdge TraverseSwitch(CyPkRtrEdge cameFrom)
        {
            foreach (var edges in new[] { m_inEdges, m_outEdges, m_bidirEdges })
            {
                foreach (var edge in edges)
                {
                    if (edge != cameFrom)
                    {
                        return edge;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Node form of the walk: returns the first neighbour across AllEdges that differs from
        /// cameFrom, or null when none does.
        /// </summary>
        public CyPkRtrNode TraverseSwitch(CyPkRtrNode cameFrom)
        {
            foreach (var edge in AllEdges)
            {
                var other = CyPkRtrEdge.GetOtherNode(edge, this);
                if (other != cameFrom)
                {
                    return other;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Marks each bidirectional edge whose far node is listed in the permute's ConnectLeft set as a
    /// left edge, so routes can be kept crossing from one side to the other.
    /// </summary>
    class CyPkRtrPermuteNode : CyPkRtrNode
    {
        readonly CyAnalogGraphPermute m_baseNode;
        readonly ISet<CyPkRtrEdge> m_leftEdges = new HashSet<CyPkRtrEdge>();

        public CyPkRtrPermuteNode(CyAnalogGraphPermute node)
            : base(node.Name, CyPkRtrNodeType.PERMUTE)
        {
            m_baseNode = node;
        }

        public override void AddBidirEdge(CyPkRtrEdge edge)
        {
            // The base registration comes first, then the edge is classified by its far node's
            // name.
            base.AddBidirEdge(edge);
            var other = CyPkRtrEdge.GetOtherNode(edge, this);
            if (m_baseNode.ConnectLeft.Contains(other.Name))
            {
                m_leftEdges.Add(edge);
            }
        }

        public override IEnumerable<CyPkRtrEdge> GetValidOutEdges(CyPkRtrEdge input)
        {
            // Entering from a non-left edge allows only left bidirectional edges out, and entering
            // from a left edge allows only non-left ones, while directed edges always pass. For
            // example, input from left edge L1 with candidates L2 (left) and R1 (not left) yields
            // only R1.
            bool returnLeft = !m_leftEdges.Contains(input);
            foreach (var edge in AvoidStupidVSWarnings(input))
            {
                if (!edge.IsBidir)
                {
                    yield return edge;
                }
                else
                {
                    if (m_leftEdges.Contains(edge) == returnLeft)
                    {
                        yield return edge;
                    }
                }
            }
        }

        /// <summary>
        /// Calls the base implementation from outside the iterator body, so GetValidOutEdges needs
        /// no direct base call inside its yield loop.
        /// </summary>
        IEnumerable<CyPkRtrEdge> AvoidStupidVSWarnings(CyPkRtrEdge input)
        {
            return base.GetValidOutEdges(input);
        }
    }
    /// <summary>
    /// Mux node that reuses the permute node type and the same side-based filter over m_leftEdges.
    /// </summary>
    class CyPkRtrMuxNode : CyPkRtrNode
    {
        CyAnalogGraphMux m_baseNode;
        readonly ISet<CyPkRtrEdge> m_leftEdges = new HashSet<CyPkRtrEdge>();

        public CyPkRtrMuxNode(CyAnalogGraphMux node)
            : base(node.Name, CyPkRtrNodeType.PERMUTE)
        {
            m_baseNode = node;
        }

        /// <summary>
        /// Overrides the base without calling it, so bidirectional edges are neither registered by
        /// the base nor tracked as left edges here.
        /// </summary>
        public override void AddBidirEdge(CyPkRtrEdge edge)
        {
  
        }

        /// <summary>
        /// Same rule as the permute node: the side of the input edge decides which side's
        /// bidirectional edges are returned.
        /// </summary>
        public override IEnumerable<CyPkRtrEdge> GetValidOutEdges(CyPkRtrEdge input)
        {
            bool returnLeft = !m_leftEdges.Contains(input);
            foreach (var edge in AvoidStupidVSWarnings(input))
            {
                if (!edge.IsBidir)
                {
                    yield return edge;
                }
                else
                {
                    if (m_leftEdges.Contains(edge) == returnLeft)
                    {
                        yield return edge;
                    }
                }
            }
        }

        IEnumerable<CyPkRtrEdge> AvoidStupidVSWarnings(CyPkRtrEdge input)
        {
            return base.GetValidOutEdges(input);
        }
    }

    /// <summary>
    /// GPIO terminal node that carries the port and pin numbers it was given.
    /// </summary>
    class CyPkRtrGPIONode : CyPkRtrNode
    {
        internal int Port { get; private set; }
        internal int Pin { get; private set; }

        internal CyPkRtrGPIONode(CyAnalogGraphTerm node, int port, int pin)
            : base(node, CyPkRtrNodeType.GPIO)
        {
            this.Port = port;
            this.Pin = pin;
        }

        /// <summary>
        /// Matches names such as "GPIO_P2_5", giving port 2 and pin 5. The pattern is not anchored,
        /// so it also matches inside a longer name.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex GPIO_EXP =
            new System.Text.RegularExpressions.Regex(@"GPIO_P(\d+)_(\d+)", System.Text.RegularExpressions.RegexOptions.Compiled);

        public static bool ParsePortPin(string gpioName, out int port, out int pin)
        {
            System.Text.RegularExpressions.Match match = GPIO_EXP.Match(gpioName);
            return GetPortPin(match, out port, out pin);
        }

        /// <summary>
        /// When there is no match, both port and pin are set to -1 and the result is false.
        /// </summary>
        private static bool GetPortPin(System.Text.RegularExpressions.Match match, out int port, out int pin)
        {
            bool success = match.Success;
            if (success)
            {
                success |= int.TryParse(match.Groups[1].Value, out port);
                success |= int.TryParse(match.Groups[2].Value, out pin);
            }
            else
            {
                port = pin = -1;
            }
            return success;
        }
    }

    /// <summary>
    /// IO cell node that reports itself as logical and is named after its cell.
    /// </summary>
    class CyPkRtrUSERIONode : CyPkRtrNode
    {
        internal CyPkIOCell IoCell { get; private set; }

        public override bool IsLogicalNode
        {
            get
            {
                return true;
            }
        }

        internal CyPkRtrUSERIONode(CyPkIOCell ioCell)
            : base(MakeName(ioCell), CyPkRtrNodeType.USERIO)
        {
            IoCell = ioCell;
        }

        /// <summary>
        /// Prefixes the cell name with the enum name, for example cell "P0_1" gives "USERIO P0_1".
        /// </summary>
        internal static string MakeName(CyPkIOCell ioCell)
        {
            return CyPkRtrNodeType.USERIO.ToString() + " " + ioCell.Name;
        }
    }

    /// <summary>
    /// SIO reference node that keeps the names of its two SIO pins until they can be resolved to
    /// GPIO nodes.
    /// </summary>
    class CyPkRtrSIORefNode : CyPkRtrNode
    {
        readonly string m_sio0Name;
        readonly string m_sio1Name;

        public CyPkRtrGPIONode GPIO0 { get; private set; }
        public CyPkRtrGPIONode GPIO1 { get; private set; }

        public CyPkRtrSIORefNode(CyAnalogGraphSIORef node)
            : base(node, CyPkRtrNodeType.SIOVREF)
        {
            m_sio0Name = node.SIO0;
            m_sio1Name = node.SIO1;
        }

        /// <summary>
        /// Must run after every node is in nodeDict. A missing name leaves node null, and a node
        /// that is not a GPIO node also gives null, so GPIO0 or GPIO1 may stay null.
        /// </summary>
        internal void HookupGPIONodes(IDictionary<string, CyPkRtrNode> nodeDict)
        {
            CyPkRtrNode node;
            nodeDict.TryGetValue(m_sio0Name, out node);
            GPIO0 = node as CyPkRtrGPIONode;
            nodeDict.TryGetValue(m_sio1Name, out node);
            GPIO1 = node as CyPkRtrGPIONode;
        }
    }

    /// <summary>
    /// User-level SIO reference node, logical like the user IO node and named after its SIO
    /// reference.
    /// </summary>
    class CyPkRtrUSERSIORefNode : CyPkRtrNode
    {
        public override bool IsLogicalNode
        {
            get
            {
                return true;
            }
        }

        public readonly CyPkSIORef SioRef;

        public CyPkRtrUSERSIORefNode(CyPkSIORef sioRef)
            : base(MakeName(sioRef), CyPkRtrNodeType.USERSIOVREF)
        {
            SioRef = sioRef;
        }

        /// <summary>
        /// Builds the node name from the reference name, for example "Ref0" gives "UserSIORef
        /// Ref0".
        /// </summary>
        public static string MakeName(CyPkSIORef sioRef)
        {
            return "UserSIORef " + sioRef.Name;
        }
    }
}
