/*
 * Keeps a map from port name to vera node for VeraNodeHandler. The first node registered for a
 * name stays. Lookups of an unknown name return null, and PortNames exposes the map's keys.
 */
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    partial class VeraNodeHandler
    {
        private CyDictionary<string, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>
            m_analogPortsToNodes
            = new CyDictionary<string, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
        #region ICyAnalogBox Members

        public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> GetVeraNode(string portname)
        {
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> ret;
            if (m_analogPortsToNodes.TryGetValue(portname, out ret))
                return ret;
            return null;
        }

        /// <summary>
        /// Returns false and keeps the existing node when the port name is already registered.
        /// </summary>
        public bool AddVeraNode(string portname, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            if (m_analogPortsToNodes.ContainsKey(portname))
                return false;
            m_analogPortsToNodes.Add(portname, node);
            return true;
        }

        public ICollection<string> PortNames
        {
            get { return m_analogPortsToNodes.Keys; }
        }
        #endregion
    }
}
