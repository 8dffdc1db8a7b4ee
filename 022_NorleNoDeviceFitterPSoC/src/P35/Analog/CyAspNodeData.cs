/*
 * Holds the data of one node in the analog routing graph: a block (component terminal) node, or a
 * routing-structure node such as a switch group, mux group, wire cost, routing location or
 * pass-through. Each node keeps a dictionary from wire data to connection info, which the callers
 * supply and which this class can add to or read. One constructor builds structural nodes, keeping
 * impedance only for mux and switch groups and cost only for wire-cost nodes. The other builds
 * block nodes with their compdef, port, item index, GUID and ADVent name.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    class CyAspNodeData
    {
        public enum CyAspNodeDataType
        {
            Block,
            SwitchGroup,
            MuxGroup,
            WireCost,
            RoutingLocation,
            PassThru,
            /// <summary>The wire parser's name of a block node (a component's terminal: compdef, port, item).</summary>
            ComponentTerminal = Block,
        }

        public enum ImpedanceValues
        {
            Unknown,
            Low,
            High,
            Preferred
        }

        /// <summary>
        /// Unknown and Low both cost 1, High costs 3 and Preferred costs 0; any other value gives
        /// 0.
        /// </summary>
        public static int GetImpedanceCost(ImpedanceValues val)
        {
            int result = 0;
            switch (val)
            {
                case ImpedanceValues.Unknown:
                    result = IMPEDANCE_UNKNOWN_COST;
                    break;
                case ImpedanceValues.Low:
                    result = IMPEDANCE_LOW_COST;
                    break;
                case ImpedanceValues.High:
                    result = IMPEDANCE_HIGH_COST;
                    break;
                case ImpedanceValues.Preferred:
                    result = IMPEDANCE_PREFERRED_COST;
                    break;
            }

            return result;
        }

        public ImpedanceValues Imped { get { return m_imped; } }

        public double Cost { get { return m_cost; } }

        public int ItemIdx { get { return m_ItemIdx; } }

        public string CompdefName { get { return m_compdefName; } }

        public string PortName { get { return m_portName; } }

        public const int UNSET_PRIORITY = -1;

        public const int IMPEDANCE_UNKNOWN_COST = 1;
        public const int IMPEDANCE_LOW_COST = 1;
        public const int IMPEDANCE_HIGH_COST = 3;
        public const int IMPEDANCE_PREFERRED_COST = 0;
        readonly CyAspEdgeData m_commonOrStub;
        readonly string m_name;
        readonly CyAspNodeDataType m_type;
        readonly int m_ItemIdx;
        readonly string m_compdefName;
        readonly string m_portName;
        readonly CyGuid m_guid;
        readonly double m_cost;
        readonly ImpedanceValues m_imped;
        readonly string m_adventName;
        /// <summary>
        /// Both constructors replace this initial dictionary with the one passed in.
        /// </summary>
        CyDictionary<CyAspEdgeData, Device.FitterPSoC.Common.Analog.CyAnalogInfoBase> m_connections = new CyDictionary<CyAspEdgeData, Device.FitterPSoC.Common.Analog.CyAnalogInfoBase>();
        int m_pvt_useCount;

        /// <summary>
        /// Assigning by key replaces any earlier connection for the same wire.
        /// </summary>
        public void AddOrReplaceConnection(CyAspEdgeData wire, Device.FitterPSoC.Common.Analog.CyAnalogInfoBase connection)
        {
            m_connections[wire] = connection;
        }

        /// <summary>
        /// Returns null when the wire has no connection on this node.
        /// </summary>
        public Device.FitterPSoC.Common.Analog.CyAnalogInfoBase GetConnection(CyAspEdgeData wire)
        {
            Device.FitterPSoC.Common.Analog.CyAnalogInfoBase connection;
            if (m_connections.TryGetValue(wire, out connection))
            {
                return connection;
            }
            return null;
        }

        public IEnumerable<CyAspEdgeData> GetConnectedWires()
        {
            return m_connections.Keys;
        }

        /// <summary>
        /// Builds a non-block node with an empty GUID, no compdef or port, and item index 0.
        /// Impedance stays at its default Unknown unless the type is MuxGroup or SwitchGroup, and
        /// cost stays 0 unless the type is WireCost.
        /// </summary>
        public CyAspNodeData(string name, CyDictionary<CyAspEdgeData, Device.FitterPSoC.Common.Analog.CyAnalogInfoBase> connections, CyAspNodeDataType type, CyAspEdgeData commonOrStub, ImpedanceValues imped, double cost)
        {
            m_portName = null;
            m_ItemIdx = 0;
            m_compdefName = null;
            m_name = name;
            m_commonOrStub = commonOrStub;
            m_type = type;
            m_connections = connections;
            m_guid = new CyGuid(System.Guid.Empty);
            if (this.Type == CyAspNodeDataType.MuxGroup || this.Type == CyAspNodeDataType.SwitchGroup)
            {
                m_imped = imped;
            }
            if (this.Type == CyAspNodeDataType.WireCost)
            {
                m_cost = cost;
            }

        }

        /// <summary>
        /// Always of type Block with no common or stub wire; impedance stays Unknown and cost stays
        /// 0.
        /// </summary>
        public CyAspNodeData(string name, CyDictionary<CyAspEdgeData, Device.FitterPSoC.Common.Analog.CyAnalogInfoBase> connections, string compdefName, string portName, int id, CyGuid guid, string adventName)
        {
            m_name = name;
            m_commonOrStub = null;
            m_type = CyAspNodeDataType.Block;
            m_compdefName = compdefName;
            m_portName = portName; //{if alive then port/jack name;if dead then the port/jack name that used to live here.}
            m_guid = guid;
            m_ItemIdx = id;
            m_connections = connections;
            m_adventName = adventName; //{if alive then ADVent block name else null;}
        }


        public CyAspEdgeData CommonOrStub { get { return m_commonOrStub; } }

        public string Name { get { return m_name; } }

        public CyAspNodeDataType Type { get { return m_type; } }
        public CyGuid Guid { get { return m_guid; } }
        public string AdventName { get { return m_adventName; } }

        /// <summary>
        /// A plain counter; nothing in this class changes it.
        /// </summary>
        public int UseCount { get { return m_pvt_useCount; } set { m_pvt_useCount = value; } }

        //Exists for interface_semantics. Does not merely return positivity of UseCount.
        public int AtMostOneEdgeCount(CyHGraphNode<CyAspNodeData, CyAspEdgeData> node)
        {
            // Reads only the graph node that is passed in, not this object: 3 edges give 2, and a
            // node with no edges gives -1.
            int connectedByWires = node.Edges.Count - 1;
            return connectedByWires;
        }

        /// <summary>
        /// False as soon as any connection is mux info whose Val is 0; true otherwise, including
        /// when there are no connections.
        /// </summary>
        public bool IsMuxable
        {
            get
            {
                foreach (Device.FitterPSoC.Common.Analog.CyAnalogInfoBase connection in m_connections.Values)
                {
                    var muxConnection = connection as Device.FitterPSoC.Common.Analog.CyAnalogMuxInfo;
                    if (muxConnection != null && muxConnection.Val == 0)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
    }
}
