/*
 * Base class for a device timing model. It holds the device database, operating condition and
 * report writer, and the timing graph that derived models build. Subclasses supply the default
 * clock, timing parameter setup, graph building, design transforms and liberty models, and decide
 * which comp defs and ports are ignored. The static helpers add graph nodes for a component's
 * internal points and join each port node to them with a zero-weight edge whose direction follows
 * the port's direction.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Placer;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// CyStaModel - abstract super class for STA device models.
    /// </summary>
    internal abstract class CyStaModel
    {
        #region Abstract Members

        public abstract CyGraphNode<CyStaNode, CyStaEdge> DefaultClock { get; }
        public abstract string MasterClockId { get; }

        public abstract CyErr InitTimingParams();
        public abstract CyErr Build();
        public abstract CyStaDesignTransform CreateDesignTransform(CyStaDesign design);
        public abstract ICyStaLibertyModel CreateLibertyModel(ICyLibertyGenerator libFile, CyStaDesign design);
        public abstract IEnumerable<string> IgnoredCompDefs();
        public abstract bool IsIgnoredComp(string compDefName);
        public abstract bool IsIgnoredPort(CyStaPort staPort);
        protected abstract bool IsIgnoredPort(CyPort port);
        protected abstract CyErr AddSignalRoutes();
        protected abstract void CreateComponent(CyStaComp comp);

        #endregion

        #region Properties

        public int VerboseLevel { get; set; }
        public bool EnableRouteCycleWarning { get; set; }
        public CyStaCondition OperatingCondition { get; protected set; }
        public CyStaGraph Graph { get; protected set; }

        protected TextWriter ReportFile { get; private set; }

        /// <summary>
        /// Messages go through the fitter's shared message manager and are tagged with the running
        /// executable's name.
        /// </summary>
        protected static CyStsMsgMgr MsgMgr { get { return CyFitter.DsFitMsgMgr; } }
        protected static string ExeName { get { return CyApp.GetCurrentApp().ExecutableName; } }

        protected CyPkDB DB { get; set; }

        #endregion

        #region Methods

        #region Constructor(s)

        protected CyStaModel(CyPkDB db, CyStaCondition condition, TextWriter rptFile)
        {
            DB = db;
            OperatingCondition = condition;
            ReportFile = rptFile;
        }

        #endregion

        /// <summary>
        /// Returns no clock name by default; derived models may override this.
        /// </summary>
        public virtual string GetFFBClockName(CyPort clock)
        {
            return null;
        }

        /// <summary>
        /// Explicit jacks on the STA port take precedence and are returned as a new list. Otherwise
        /// the jacks come from the box carrying the mapped component. A missing box or component
        /// raises an internal warning and gives an empty list, so the result is never null.
        /// </summary>
        protected ICollection<CyJack> GetOwnedJacksForPort(CyStaPort port)
        {
            ICollection<CyJack> jacks = null;
            if (port.Jacks.Count != 0)
            {
                jacks = new List<CyJack>(port.Jacks);
            }
            else if (port.MappedPort != null)
            {
                CyPort mappedPort = port.MappedPort;
                CyComp comp = mappedPort.Comp;
                if (comp != null)
                {
                    CyBox box = CyStaGraph.FindCarrier(comp) as CyBox;
                    if (box != null)
                    {
                        jacks = box.GetOwnedJacksForPort(mappedPort);
                    }
                    else
                    {
                        sta.InternalWarning(MsgMgr, ExeName, string.Format(cystares.NoBoxFoundForComp, comp.Name));
                    }
                }
                else
                {
                    sta.InternalWarning(MsgMgr, ExeName, string.Format(cystares.NoCompForPort, port.QualifiedName));
                }
            }
            return jacks ?? new List<CyJack>();
        }

        /// <summary>
        /// Leading dots are stripped, so ".q" and "q" give the same key. The node name carries
        /// "._", unlike port nodes from CreatePortNodes, which carry "." alone. A name already in
        /// portMap makes Add fail.
        /// </summary>
        internal static CyGraphNode<CyStaNode, CyStaEdge> CreateInternalPortNode(CyStaGraph graph, CyStaComp comp,
            string name, IDictionary<string, CyGraphNode<CyStaNode, CyStaEdge>> portMap)
        {
            name = name.TrimStart('.');
            CyGraphNode<CyStaNode, CyStaEdge> node = graph.CreateNode(comp, "._" + name);
            portMap.Add(name, node);
            return node;
        }

        /// <summary>
        /// Works like CreateInternalPortNode but makes a register node with the given setup and
        /// hold times.
        /// </summary>
        internal static CyGraphNode<CyStaNode, CyStaEdge> CreateInternalPortRegNode(CyStaGraph graph, CyStaComp comp,
            string name, IDictionary<string, CyGraphNode<CyStaNode, CyStaEdge>> portMap, double setup, double hold)
        {
            name = name.TrimStart('.');
            CyGraphNode<CyStaNode, CyStaEdge> node = graph.CreateRegNode(comp, null, "._" + name, null, false, setup, hold);
            portMap.Add(name, node);
            return node;
        }

        /// <summary>
        /// Ports are matched to internal nodes by PortDef, so all bits of a wide port join the same
        /// internal node. Ports whose PortDef is absent from the map, or maps to null, get no node
        /// and no edge.
        /// </summary>
        internal static void CreatePortNodes(CyStaGraph graph,
            IDictionary<string, CyGraphNode<CyStaNode, CyStaEdge>> portMap, CyStaComp comp)
        {
            foreach (CyStaPort port in comp.Ports.Values)
            {
                CyGraphNode<CyStaNode, CyStaEdge> internalNode;
                if (portMap.TryGetValue(port.PortDef, out internalNode) && internalNode != null)
                {
                    if (port.Node == null)
                    {
                        graph.CreateNode(comp, port, "." + port.Name);
                    }

                    // Inputs feed the internal node and outputs are fed by it, both with weight
                    // 0.0. Ports of any other direction get no edge.
                    if (port.Direction == CyDirection.Input)
                    {
                        graph.CreateEdge(port.Node, internalNode, 0.0);
                    }
                    else if (port.Direction == CyDirection.Output)
                    {
                        graph.CreateEdge(internalNode, port.Node, 0.0);
                    }
                }
            }
        }

        #endregion
    }
}
