/*
 * Builds a Liberty-style timing cell from a timing graph, treating chosen graph nodes as the
 * cell's ports. The constructor puts a new PI node in front of each input and a new PO node after
 * each output, joined by zero-delay edges, and makes one pin per port. Each pin is stored in a map
 * keyed by the id of its new node. It then computes arrival times through a CyStaReport and
 * fetches four families of paths between the ports. Each path becomes a timing group on one pin,
 * related to another pin. The nested construct classes form a tree of groups and attributes that
 * GetLibModel writes out recursively.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;

#endregion Using Directives

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal class CyStaGraphModel
    {
        #region Generation of Liberty Model

        private String m_name;
        private CyStaGraph m_graph;
        /// <summary>
        /// Report over the same graph, created only once the port nodes exist; it supplies the
        /// endpoints, the node filter and the path fetches used by every arc step.
        /// </summary>
        private CyStaReport m_report;

        /// <summary>
        /// Root of the written tree; every pin is added to it as a child in creation order, inputs
        /// before outputs.
        /// </summary>
        private CyStaLibCell m_libCell;
        /// <summary>
        /// Keyed by the id of the PI node made for each input, not the id of the caller's node,
        /// because that is the id path endpoints carry; AddArc and FindPin read both maps.
        /// </summary>
        private IDictionary<int, CyStaLibPin> m_inputs;
        private IDictionary<int, CyStaLibPin> m_outputs;

        #region Constructor(s)

        /// <summary>
        /// Ports must be created before the report and GenerateLibModel run, so the new PI/PO nodes
        /// are already in the graph when paths are fetched and their ids are in the maps AddArc
        /// consults.
        /// </summary>
        public CyStaGraphModel(String name, CyStaGraph graph, IEnumerable<CyGraphNode<CyStaNode, CyStaEdge>> inputs, IEnumerable<CyGraphNode<CyStaNode, CyStaEdge>> outputs, ICollection<CyGraphNode<CyStaNode, CyStaEdge>> clocks)
        {
            m_name = name;
            m_graph = graph;

            m_libCell = new CyStaLibCell(m_name);
            m_inputs = new Dictionary<int, CyStaLibPin>();
            m_outputs = new Dictionary<int, CyStaLibPin>();

            foreach (CyGraphNode<CyStaNode, CyStaEdge> input in inputs)
            {
                KeyValuePair<int, CyStaLibPin> pair = CreateInputNode(input);
                // The test uses the caller's node, not the new PI node, so clocks must hold the
                // same node objects that were passed in inputs.
                if (clocks.Contains(input))
                {
                    pair.Value.AddAttr(new CyStaLibAttribute("clock", "true"));
                }
                m_inputs.Add(pair);
            }
            foreach (CyGraphNode<CyStaNode, CyStaEdge> output in outputs)
            {
                m_outputs.Add(CreateOutputNode(output));
            }

            m_report = new CyStaReport(graph, null);

            GenerateLibModel();
        }

        #endregion Constructor(s)

        #region Public Interface

        /// <summary>
        /// Writes the whole cell, including every arc added by the constructor and by AddPortDelay
        /// so far; calling it again after more AddPortDelay calls writes those arcs too.
        /// </summary>
        public void GetLibModel(ICyLibertyGenerator lib)
        {
            m_libCell.WriteLib(lib);
        }

        /// <summary>
        /// An arc of the type and sense given on the pin of that name, related to the pin of the other name,
        /// for a delay the graph does not hold (the models' clock-enable and reset delays); nothing when the
        /// cell has no such pins.
        /// </summary>
        public void AddPortDelay(String pinName, String type, String sense, Double delay, String relatedPinName)
        {
            CyStaLibPin pin = FindPin(pinName);
            CyStaLibPin relatedPin = FindPin(relatedPinName);
            if (pin != null && relatedPin != null)
            {
                pin.AddChild(new CyStaLibTiming(type, sense, delay, delay, relatedPin));
            }
        }

        /// <summary>
        /// Linear search by stored pin name, inputs before outputs, returning the first match or
        /// null. Stored names have leading dots trimmed and are made valid identifiers, so callers
        /// must pass that form.
        /// </summary>
        private CyStaLibPin FindPin(String name)
        {
            foreach (CyStaLibPin pin in m_inputs.Values)
            {
                if (pin.Name == name) return pin;
            }
            foreach (CyStaLibPin pin in m_outputs.Values)
            {
                if (pin.Name == name) return pin;
            }
            return null;
        }

        #endregion Public Interface

        #region Helper functions

        private void GenerateLibModel()
        {
            // Compute arrival time for all nodes for specific paths:
            m_report.CreateClockArrivalMap(false); // Just compute using latest times.

            // Each step appends timing groups to pins, so this order fixes the order in which arcs
            // appear under a pin when written.
            PropagationDelays();
            SetupAndHold();
            ClockToOutput();
            RecoveryAndRemoval();
        }

        private void PropagationDelays()
        {
            // Nodes on some path from an input port to an output port, narrowed by SetAllExceptOe;
            // the narrowing changes np's cached set, so it holds for both fetches below.
            CyStaNodeSet np = new CyStaNodeSet(m_graph, m_report.SourcePi, m_report.SinkPo, false);
            np.NodeSet.And(m_report.SetAllExceptOe);

            List<CyStaPath> rising = new List<CyStaPath>();
            // The two fetches differ only in the last flag; the shared list is cleared between
            // them so no path is turned into an arc twice.
            m_report.FetchSimple(np.NodeSet, np.Source, np.Sink, false, false, rising);
            AddCombinationalArcs(rising);
            rising.Clear();

            m_report.FetchSimple(np.NodeSet, np.Source, np.Sink, false, true, rising);
            AddCombinationalArcs(rising);
        }

        /// <summary>
        /// Each path yields one combinational arc on its last node's pin, related to its first
        /// node's pin, with the final arrival time as both rise and fall delay and no timing_sense
        /// attribute.
        /// </summary>
        private void AddCombinationalArcs(IEnumerable<CyStaPath> pathList)
        {
            foreach (CyStaPath path in pathList)
            {
                CyGraphNode<CyStaNode, CyStaEdge> srcNode = path.NodeList[0].StaNode;
                CyGraphNode<CyStaNode, CyStaEdge> sinkNode = path.NodeList[path.NodeList.Count - 1].StaNode;
                Double delay = path.ArrivalTime;

                AddArc("combinational", null, sinkNode.Id, srcNode.Id, delay);
            }
        }

        private void SetupAndHold()
        {
            CyStaNodeSet np = new CyStaNodeSet(m_graph, m_report.SourcePi, m_report.SinkRegD, false);
            np.NodeSet.And(m_report.SetAllExceptOe);

            List<CyStaPath> paths = new List<CyStaPath>();
            m_report.FetchTSU(np.NodeSet, np.Source, np.Sink, false, paths);

            // The foreach casts each element, so FetchTSU must fill the list with CyStaPathTsu
            // objects or the loop throws InvalidCastException.
            foreach (CyStaPathTsu path in paths)
            {
                CyGraphNode<CyStaNode, CyStaEdge> srcNode = path.NodeList[0].StaNode;
                CyGraphNode<CyStaNode, CyStaEdge> sinkNode = path.NodeList[path.NodeList.Count - 3].StaNode;
                // Setup keeps the arrival, clamped below at zero: an arrival of 1.5 gives 1.5, and
                // an arrival of -0.4 gives 0.
                Double delay = Math.Max(0, path.ArrivalTime);

                // The arc sits on the data input pin and is related to the sink clock, whose id
                // must be an input port's PI node or AddArc only warns; an inverted sink clock
                // selects the falling variant.
                AddArc(
                    path.IsSinkClockInverted ? "setup_falling" : "setup_rising",
                    null, srcNode.Id, path.SinkClock.Id, delay);
            }
            paths.Clear();

            m_report.FetchTSU(np.NodeSet, np.Source, np.Sink, true, paths);

            foreach (CyStaPathTsu path in paths)
            {
                CyGraphNode<CyStaNode, CyStaEdge> srcNode = path.NodeList[0].StaNode;
                CyGraphNode<CyStaNode, CyStaEdge> sinkNode = path.NodeList[path.NodeList.Count - 3].StaNode;
                // Hold negates the arrival before clamping: an arrival of -0.8 gives a hold of
                // 0.8, while any positive arrival gives 0.
                Double delay = Math.Max(0, -path.ArrivalTime);

                AddArc(
                    path.IsSinkClockInverted ? "hold_falling" : "hold_rising",
                    null, srcNode.Id, path.SinkClock.Id, delay);
            }
        }

        private void ClockToOutput()
        {
            // Unlike the other three steps, this node set is built with throughClocks set, which
            // is passed on to the fan-in and fan-out computation.
            CyStaNodeSet np = new CyStaNodeSet(m_graph, m_report.SourcePi, m_report.SinkTco, true);
            np.NodeSet.And(m_report.SetAllExceptOe);

            List<CyStaPath> paths = new List<CyStaPath>();
            m_report.FetchTCO(m_report.SetAllExceptOe, np.Source, np.Sink, false, paths);

            foreach (CyStaPathTco path in paths)
            {
                CyGraphNode<CyStaNode, CyStaEdge> srcNode = path.NodeList[0].StaNode;
                CyGraphNode<CyStaNode, CyStaEdge> sinkNode = path.NodeList[path.NodeList.Count - 1].StaNode;
                Double delay = Math.Max(0, path.ArrivalTime);

                // The arc goes on the pin at the path's end and is related to the pin at its
                // start. The edge type follows the source clock's inversion, and the delay is
                // clamped below at zero.
                AddArc(
                    path.IsSourceClockInverted ? "falling_edge" : "rising_edge",
                    null, sinkNode.Id, srcNode.Id, delay);
            }
            paths.Clear();

            // The second fetch uses the same type names, so one output pin may get several
            // rising_edge or falling_edge groups for the same related pin.
            m_report.FetchTCO(m_report.SetAllExceptOe, np.Source, np.Sink, true, paths);

            foreach (CyStaPathTco path in paths)
            {
                CyGraphNode<CyStaNode, CyStaEdge> srcNode = path.NodeList[0].StaNode;
                CyGraphNode<CyStaNode, CyStaEdge> sinkNode = path.NodeList[path.NodeList.Count - 1].StaNode;
                Double delay = Math.Max(0, path.ArrivalTime);

                AddArc(
                    path.IsSourceClockInverted ? "falling_edge" : "rising_edge",
                    null, sinkNode.Id, srcNode.Id, delay);
            }
        }

        private void RecoveryAndRemoval()
        {
            // Mirrors SetupAndHold, but the paths end at reset sinks; the loops below must again
            // receive CyStaPathTsu objects for their casts.
            CyStaNodeSet np = new CyStaNodeSet(m_graph, m_report.SourcePi, m_report.SinkRst, false);
            np.NodeSet.And(m_report.SetAllExceptOe);

            List<CyStaPath> paths = new List<CyStaPath>();
            m_report.FetchRecoveryOrRemoval(np.NodeSet, np.Source, np.Sink, false, paths);

            foreach (CyStaPathTsu path in paths)
            {
                CyGraphNode<CyStaNode, CyStaEdge> srcNode = path.NodeList[0].StaNode;
                CyGraphNode<CyStaNode, CyStaEdge> sinkNode = path.NodeList[path.NodeList.Count - 3].StaNode;
                Double delay = Math.Max(0, path.ArrivalTime);

                AddArc(
                    path.IsSinkClockInverted ? "recovery_falling" : "recovery_rising",
                    null, srcNode.Id, path.SinkClock.Id, delay);
            }
            paths.Clear();

            m_report.FetchRecoveryOrRemoval(np.NodeSet, np.Source, np.Sink, true, paths);

            foreach (CyStaPathTsu path in paths)
            {
                CyGraphNode<CyStaNode, CyStaEdge> srcNode = path.NodeList[0].StaNode;
                CyGraphNode<CyStaNode, CyStaEdge> sinkNode = path.NodeList[path.NodeList.Count - 3].StaNode;
                // Removal negates before clamping, like hold: an arrival of -1.2 gives 1.2, while
                // recovery above keeps a positive arrival as is.
                Double delay = Math.Max(0, -path.ArrivalTime);

                AddArc(
                    path.IsSinkClockInverted ? "removal_falling" : "removal_rising",
                    null, srcNode.Id, path.SinkClock.Id, delay);
            }
        }

        /// <summary>
        /// The new PI node copies the input's extension and feeds the input through a zero-delay
        /// edge. Paths from the port therefore start at a node keyed in m_inputs, and arrival times
        /// are unchanged. The pin is named from that extension.
        /// </summary>
        private KeyValuePair<int, CyStaLibPin> CreateInputNode(CyGraphNode<CyStaNode, CyStaEdge> input)
        {
            CyGraphNode<CyStaNode, CyStaEdge> node = m_graph.CreateNode();
            node.Data.Extension = input.Data.Extension;
            node.Data.Kind = CyStaNodeKind.PI;
            m_graph.CreateEdge(node, input, 0.0);

            CyStaLibPin pin = new CyStaLibPin(node.Data.Extension, CyDirection.INPUT);
            m_libCell.AddChild(pin);
            return new KeyValuePair<int, CyStaLibPin>(node.Id, pin);
        }

        private KeyValuePair<int, CyStaLibPin> CreateOutputNode(CyGraphNode<CyStaNode, CyStaEdge> output)
        {
            CyGraphNode<CyStaNode, CyStaEdge> node = m_graph.CreateNode();
            node.Data.Extension = output.Data.Extension;
            node.Data.Kind = CyStaNodeKind.PO;
            // The edge runs from the caller's output into the new PO node, so paths end on a node
            // keyed in m_outputs.
            m_graph.CreateEdge(output, node, 0.0);

            CyStaLibPin pin = new CyStaLibPin(node.Data.Extension, CyDirection.OUTPUT);
            m_libCell.AddChild(pin);
            return new KeyValuePair<int, CyStaLibPin>(node.Id, pin);
        }

        /// <summary>
        /// Resolves each id to a pin by checking inputs and then outputs, and appends a timing
        /// group on pin related to relatedPin, using value as both intrinsic rise and fall. If
        /// either id is not a port node, no arc is added and an internal warning names both ids,
        /// pin names, graph node names and the arc type.
        /// </summary>
        private void AddArc(String type, String sense, int pinId, int relatedPinId, Double value)
        {
            CyStaLibPin pin = null;
            CyStaLibPin relatedPin = null;

            // Because && short-circuits, relatedPin is not looked up when pinId fails, so the
            // warning then shows "null" for the related pin even when it is a port.
            if ((m_inputs.TryGetValue(pinId, out pin) || m_outputs.TryGetValue(pinId, out pin)) &&
                (m_inputs.TryGetValue(relatedPinId, out relatedPin) || m_outputs.TryGetValue(relatedPinId, out relatedPin)))
            {
                pin.AddChild(new CyStaLibTiming(type, sense, value, value, relatedPin));
            }
            else
            {
                CyApp app = CyApp.GetCurrentApp();
                sta.InternalWarning(CyFitter.DsFitMsgMgr, app.ExecutableName, String.Format(cystares.ErrorAddingArc,
                    relatedPinId, relatedPin == null ? "null" : relatedPin.Name,
                    m_graph.Nodes[relatedPinId].Data.FullName,
                    pinId, pin == null ? "null" : pin.Name, m_graph.Nodes[pinId].Data.FullName, type));
            }
        }

        #endregion Helper functions

        #region Internal Classes (Construction of Liberty)

        /// <summary>
        /// Anything that can write itself through an ICyLibertyGenerator; attributes and blocks
        /// derive from it.
        /// </summary>
        abstract private class CyStaLibConstruct
        {
            public abstract void WriteLib(ICyLibertyGenerator lib);
        }

        // Attribute Value: Container of attribute
        private class CyStaLibAttribute : CyStaLibConstruct
        {
            #region Constructor(s)

            public CyStaLibAttribute(String name, String value)
            {
                Name = name;
                Value = value;
            }

            public CyStaLibAttribute(String name, int value)
                : this(name, value.ToString())
            {
            }

            public CyStaLibAttribute(String name, bool value)
                : this(name, value ? "true" : "false")
            {
            }

            public CyStaLibAttribute(String name, CyDirection value)
                : this(name, GetDirection(value))
            {
            }

            #endregion Constructor(s)

            #region Static Function(s)

            /// <summary>
            /// Wraps the value in double quotes before storing it, because Value is written raw.
            /// </summary>
            public static CyStaLibAttribute StringAttribute(String name, String value)
            {
                return new CyStaLibAttribute(name, "\"" + value + "\"");
            }

            #endregion Static Function(s)

            #region Helper Function(s)

            /// <summary>
            /// Any direction other than INPUT and OUTPUT maps to "inout".
            /// </summary>
            private static String GetDirection(CyDirection dir)
            {
                switch (dir)
                {
                    case CyDirection.INPUT:
                        return "input";
                    case CyDirection.OUTPUT:
                        return "output";
                    default:
                        return "inout";
                }
            }

            #endregion Helper Function(s)

            public String Name { get; private set; }
            public String Value { get; private set; }

            public override void WriteLib(ICyLibertyGenerator lib)
            {
                // The value goes out exactly as stored, so any quoting must already be in it, as
                // StringAttribute and CyStaLibTiming's related_pin provide.
                lib.AttrRaw(Name, Value);
            }
        }

        // Group Value: Container of attributes and children
        private class CyStaLibBlock : CyStaLibConstruct
        {
            #region Constructor(s)

            public CyStaLibBlock(String type, String name)
                : this(type, name, null, null)
            {
            }

            public CyStaLibBlock(String type, String name, IEnumerable<CyStaLibAttribute> attrs, IEnumerable<CyStaLibBlock> children)
            {
                Type = type;
                // Leading dots are stripped before the identifier check, so ".q" and "q" yield the
                // same name, and FindPin compares against this result.
                name = name.TrimStart(new char[] { '.' });
                Name = CyLibertyGenerator.MakeValidIdentifier(name);

                m_attributes = new List<CyStaLibAttribute>();
                m_children = new List<CyStaLibBlock>();
            }

            #endregion Constructor(s)

            #region Public Interface

            public void AddAttr(CyStaLibAttribute attribute)
            {
                m_attributes.Add(attribute);
            }

            public void AddChild(CyStaLibBlock child)
            {
                m_children.Add(child);
            }

            public override void WriteLib(ICyLibertyGenerator lib)
            {
                lib.BeginGroup(Type, Name);
                WriteContents(lib);
                lib.EndGroup();
            }

            #endregion Public Interface

            /// <summary>
            /// All attributes are written before any child block, whatever order AddAttr and
            /// AddChild were called in.
            /// </summary>
            protected virtual void WriteContents(ICyLibertyGenerator lib)
            {
                foreach (CyStaLibAttribute attribute in Attributes)
                {
                    attribute.WriteLib(lib);
                }
                foreach (CyStaLibBlock child in Children)
                {
                    child.WriteLib(lib);
                }
            }

            #region Properties

            public String Type { get; private set; }
            public String Name { get; private set; }

            public IEnumerable<CyStaLibAttribute> Attributes { get { return m_attributes; } }
            public IEnumerable<CyStaLibBlock> Children { get { return m_children; } }

            #endregion Properties

            #region Member Variable(s)

            IList<CyStaLibAttribute> m_attributes;
            IList<CyStaLibBlock> m_children;

            #endregion Member Variable(s)
        }

        // Type: "cell"
        // Name: desired cell name
        private class CyStaLibCell : CyStaLibBlock
        {
            public CyStaLibCell(String name)
                : this(name, null, null)
            {
            }

            public CyStaLibCell(String name, IEnumerable<CyStaLibAttribute> attrs, IEnumerable<CyStaLibBlock> children)
                : base("cell", name, attrs, children)
            {
            }
        }

        // Type: "pin"
        // Name: pin name corresponding to CyStaNode extension
        // Always include "direction" attribute (value: "input", "output", "inout")
        private class CyStaLibPin : CyStaLibBlock
        {
            public CyStaLibPin(String name, CyDirection dir)
                : this(name, dir, null, null)
            {
            }

            public CyStaLibPin(String name, CyDirection dir, IEnumerable<CyStaLibAttribute> attrs, IEnumerable<CyStaLibBlock> children)
                : base("pin", name, attrs, children)
            {
                // Added in the constructor, so direction is always a pin's first attribute; a
                // clock attribute added later follows it.
                AddAttr(new CyStaLibAttribute("direction", dir));
            }
        }

        // Type: "timing"
        private class CyStaLibTiming : CyStaLibBlock
        {
            public CyStaLibTiming(String timing_type, double delay, CyStaLibPin related_pin)
                : this(timing_type, null, delay, delay, related_pin)
            {
            }

            public CyStaLibTiming(String timing_type, double intrinsic_rise, double intrinsic_fall, CyStaLibPin related_pin)
                : this(timing_type, null, intrinsic_rise, intrinsic_fall, related_pin)
            {
            }

            public CyStaLibTiming(String timing_type, String timing_sense, double intrinsic_rise, double intrinsic_fall, CyStaLibPin related_pin)
                : this(timing_type, timing_sense, intrinsic_rise, intrinsic_fall,
                    new CyStaLibPin[] { related_pin })
            {
            }

            public CyStaLibTiming(String timing_type, double delay, IEnumerable<CyStaLibPin> related_pin)
                : this(timing_type, null, delay, delay, related_pin)
            {
            }

            public CyStaLibTiming(String timing_type, double intrinsic_rise, double intrinsic_fall, IEnumerable<CyStaLibPin> related_pin)
                : this(timing_type, null, intrinsic_rise, intrinsic_fall, related_pin)
            {
            }

            /// <summary>
            /// Attributes are added in a fixed order: timing_type, then timing_sense only when not
            /// null, then related_pin, intrinsic_rise and intrinsic_fall.
            /// </summary>
            public CyStaLibTiming(String timing_type, String timing_sense, double intrinsic_rise, double intrinsic_fall, IEnumerable<CyStaLibPin> related_pin)
                : base("timing", String.Empty)
            {
                AddAttr(new CyStaLibAttribute("timing_type", timing_type));
                if (timing_sense != null)
                {
                    AddAttr(new CyStaLibAttribute("timing_sense", timing_sense));
                }

                // Related pin names are joined by single spaces inside one pair of quotes: pins a
                // and b give "a b".
                StringBuilder buffer = new StringBuilder("\"");
                bool first = true;
                foreach (CyStaLibPin pin in related_pin)
                {
                    if (first) first = false;
                    else buffer.Append(' ');

                    buffer.Append(pin.Name);
                }
                buffer.Append("\"");

                AddAttr(new CyStaLibAttribute("related_pin", buffer.ToString()));
                // Delays are written with exactly two decimals, so 0.5 becomes 0.50 and 2 becomes
                // 2.00.
                AddAttr(new CyStaLibAttribute("intrinsic_rise", String.Format("{0:0.00}", intrinsic_rise)));
                AddAttr(new CyStaLibAttribute("intrinsic_fall", String.Format("{0:0.00}", intrinsic_fall)));
            }
        }

        #endregion Internal Classes (Construction of Liberty)

        #endregion Generation of Liberty Model
    }
}
