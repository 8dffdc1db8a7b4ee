/*
 * Defines the vertex kinds of the routing graph. An abstract base holds the typed name, the
 * numeric id, an opaque data object, the adapter and a neighbor list, and CyAdvRRBlock,
 * CyAdvRRSwitch and CyAdvRRWire derive from it. The subclasses ask the adapter for device-specific
 * facts on first read, passing the vertex itself and its Data, and then cache the answer so later
 * reads don't call the adapter again. Neighbors are added one direction at a time through
 * AddNeighbor; the builder calls it on both ends of an edge.
 */
using System.Collections.Generic;
using System.Text;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
#region CyAdvRRVertex
    internal abstract class CyAdvRRVertex
    {
        private readonly object m_data;
        private readonly ICyAdvRRGraphAdapter m_adapter;
        private readonly CyADVentName m_nameObject;
        private readonly List<CyAdvRRVertex> m_neighbors;
        private readonly int m_vertexId;

        protected CyAdvRRVertex(string adventName, CyADVentNameType type, int vertexId, object data, ICyAdvRRGraphAdapter adapter)
        {
            m_nameObject = new CyADVentName(adventName, type);
            m_data = data;
            m_adapter = adapter;
            m_neighbors = new List<CyAdvRRVertex>();
            m_vertexId = vertexId;
        }

        public string ADVentName
        {
            get { return m_nameObject.Name; }
        }

        public CyADVentNameType Type
        {
            get { return m_nameObject.Type; }
        }

        public CyADVentName CyAdventName
        {
            get { return m_nameObject; }
        }

        public int VertexId
        {
            get { return m_vertexId; }
        }

        public int NumberOfNeighbors
        {
            get
            {
                return m_neighbors.Count;
            }
        }

        /// <summary>
        /// Yields the neighbors one by one instead of returning the list, so callers cannot add to
        /// or remove from it. If the list is changed while this is being enumerated, List raises
        /// InvalidOperationException.
        /// </summary>
        public IEnumerable<CyAdvRRVertex> Neighbors
        {
            get
            {
                foreach (CyAdvRRVertex vertex in m_neighbors)
                {
                    yield return vertex;
                }
            }
        }

        /// <summary>
        /// Nothing checks for duplicates, so adding the same vertex twice lists it twice and counts
        /// it twice in NumberOfNeighbors.
        /// </summary>
        public void AddNeighbor(CyAdvRRVertex vertex)
        {
            m_neighbors.Add(vertex);
        }

        /// <summary>
        /// Builds text such as "A (full type name); Neighbors = 2 (B, C)". The comma goes before
        /// every neighbor except the first.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ADVentName);
            sb.Append(string.Format(" ({0})", GetType()));
            sb.Append(string.Format("; Neighbors = {0} (", NumberOfNeighbors));
            for (int i = 0; i < m_neighbors.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(m_neighbors[i].ADVentName);
            }
            sb.Append(")");
            return sb.ToString();
        }

        public object Data
        {
            get { return m_data; }
        }

        protected ICyAdvRRGraphAdapter Adapter
        {
            get { return m_adapter; }
        }
    }
#endregion

#region CyAdvRRBlock
    internal class CyAdvRRBlock : CyAdvRRVertex
    {
        private CyPkLocation m_location;
        /// <summary>
        /// This separate flag, rather than a null check on the value, makes whatever GetLocation
        /// returns get cached. That includes a null or default result, so the adapter is called at
        /// most once per block.
        /// </summary>
        private bool m_locationInitialized;
        /// <summary>
        /// In these nullable flags, null means the adapter has not been asked yet. After the first
        /// read they hold the cached answer.
        /// </summary>
        private bool? m_isVrefOrPower;
        private bool? m_isVerboten;
        public CyAdvRRBlock(string adventName, int vertexId, object data, ICyAdvRRGraphAdapter adapter) : base(adventName, CyADVentNameType.Block, vertexId, data, adapter)
        {
        }

        public CyPkLocation Location
        {
            get
            {
                if (!m_locationInitialized)
                {
                    m_locationInitialized = true;
                    m_location = Adapter.GetLocation(this, Data);
                }
                return m_location;
            }
        }

        public bool IsVRefOrPower
        {
            get
            {
                if (!m_isVrefOrPower.HasValue)
                {
                    m_isVrefOrPower = Adapter.IsPowerOrVRef(this, Data);
                }
                return m_isVrefOrPower.Value;
            }
        }

        public bool IsVerboten
        {
            get
            {
                if (!m_isVerboten.HasValue)
                {
                    m_isVerboten = Adapter.IsVerboten(this, Data);
                }
                return m_isVerboten.Value;
            }
        }
    }
#endregion

#region CyAdvRRSwitch
    internal class CyAdvRRSwitch : CyAdvRRVertex
    {
        private readonly string m_muxGroup;
        private CyADVSwitchRegisterInfo m_registerInfo;
        private bool? m_isHWControllable;
        public CyAdvRRSwitch(string adventName, int vertexId, string muxGroup, object data, ICyAdvRRGraphAdapter adapter) : base(adventName, CyADVentNameType.Switch, vertexId, data, adapter)
        {
            m_muxGroup = muxGroup;
        }

        public CyADVSwitchRegisterInfo SwitchRegisterInfo
        {
            // The ?? only caches a non-null result. If the adapter returns null, it is asked again
            // on the next read.
            get { return m_registerInfo ?? (m_registerInfo = Adapter.GetSwitchRegisterInfo(this, Data)); }
        }

        public string MuxGroup
        {
            get { return m_muxGroup; }
        }

        /// <summary>
        /// A null or empty mux group both count as not being in a group.
        /// </summary>
        public bool IsInMuxGroup
        {
            get { return !string.IsNullOrEmpty(m_muxGroup); }
        }

        public bool IsHardwareControllable
        {
            get
            {
                if (!m_isHWControllable.HasValue)
                {
                    m_isHWControllable = Adapter.IsHardwareControllable(this, Data);
                }
                return m_isHWControllable.Value;
            }
        }
    }
#endregion
    
#region CyAdvRRWire
    internal class CyAdvRRWire : CyAdvRRVertex
    {
        /// <summary>
        /// The builder creates wires with null Data, so adapter calls for a wire would receive
        /// null.
        /// </summary>
        public CyAdvRRWire(string adventName, int vertexId, object data, ICyAdvRRGraphAdapter adapter) : base(adventName, CyADVentNameType.Wire, vertexId, data, adapter)
        {
        }
    }
#endregion
}
