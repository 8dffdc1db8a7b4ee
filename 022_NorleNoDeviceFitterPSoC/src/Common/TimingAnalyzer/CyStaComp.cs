/*
 * Represents one component of the timing design: a name, a comp def name, an optional location,
 * ports keyed by port name, and a map of generics. Components built from a mapped CyComp take its
 * name through the fix-name delegate, keep only its digital and clock ports, and turn each
 * property into a formatted literal. Ports created from a mapped CyPort are registered with the
 * owning CyStaCompMgr, so the manager can find the STA port for a design port. CompMgr must
 * therefore be set before such ports are created. PrintDot writes the component as a Graphviz
 * cluster.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Placer;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    #region CyStaComp

    /// <summary>
    /// CyStaComp - a mapped STA component, which has a name and ports.
    /// </summary>
    internal class CyStaComp
    {
        #region Fields

        /// <summary>
        /// Keyed by port name. Bits of a wide port use keys of the form base_offset, which
        /// GetPort(baseName, offset) rebuilds.
        /// </summary>
        private IDictionary<string, CyStaPort> m_ports;
        private IDictionary<string, string> m_generics;

        private string m_libCellName;

        #endregion

        #region Properties

        public string Name { get; private set; }
        public string CompDefName { get; set; }
        /// <summary>
        /// Falls back to CompDefName while no lib cell name has been set; setting null restores the
        /// fallback.
        /// </summary>
        public string LibCellName { get { return m_libCellName ?? CompDefName; } set { m_libCellName = value; } }
        public CyLocation Location { get; private set; }

        public IDictionary<string, CyStaPort> Ports { get { return m_ports; } }
        public IDictionary<string, string> Generics { get { return m_generics; } }

        public CyComp MappedComp { get; set; }

        #endregion

        #region Properties

        internal CyStaCompMgr CompMgr { get; set; }

        #endregion

        #region Methods
        #region Constructor(s)

        /// <summary>
        /// Gives the copy its own port table: each port is cloned with this copy as its owner.
        /// Signals, graph nodes and CompMgr are not carried over, so the copy starts unconnected
        /// and unmanaged. Reading o.LibCellName copies the resolved value, so a source with no lib
        /// cell name gives the copy its CompDefName as a fixed lib cell name.
        /// </summary>
        public CyStaComp(CyStaComp o)
        {
            m_ports = new Dictionary<string, CyStaPort>();
            foreach (KeyValuePair<string, CyStaPort> pair in o.Ports)
            {
                m_ports.Add(pair.Key, new CyStaPort(pair.Value, this));
            }
            m_generics = new Dictionary<string, string>(o.Generics);
            Name = o.Name;
            CompDefName = o.CompDefName;
            m_libCellName = o.LibCellName;
            Location = o.Location;
            MappedComp = o.MappedComp;
        }

        /// <summary>
        /// The chained constructor sets CompMgr before any port is made, so every port created here
        /// is entered in the manager's port map. Location stays null when no carrier is found for
        /// the mapped component.
        /// </summary>
        protected CyStaComp(CyComp comp, CyStaCompMgr mgr, CyStaDesign.FixNameDelegate fixName)
            : this(fixName(comp.Name), comp.CompDef.Name, null, mgr)
        {
            MappedComp = comp;
            CyCarrier carrier = CyStaGraph.FindCarrier(comp);
            if (carrier != null)
            {
                Location = carrier.Location;
            }

            foreach (CyPort port in comp.Ports)
            {
                // Only digital and clock ports take part in timing; other ports of the mapped
                // component get no STA port.
                if (port.PortDef.IsDigital || port.PortDef.IsClockPort)
                {
                    GetOrCreatePort(port);
                }
            }
            foreach (CyProp prop in comp.PropSet)
            {
                Object val = prop.GetAs<object>();
                // Each property becomes a generic keyed by property name; two properties with the
                // same name would make Add fail.
                Generics.Add(prop.Name, CyPkVh2Gen.FormatLit(val));
            }
        }

        protected CyStaComp(String name, String compDefName, CyLocation location, CyStaCompMgr mgr)
        {
            m_ports = new Dictionary<string, CyStaPort>();
            m_generics = new Dictionary<string , string>();
            Name = name;
            CompDefName = compDefName;
            Location = location;
            CompMgr = mgr;
        }

        internal static CyStaComp pvt_Create(CyComp comp, CyStaCompMgr mgr, CyStaDesign.FixNameDelegate fixName)
        {
            return new CyStaComp(comp, mgr, fixName);
        }

        internal static CyStaComp pvt_Create(String name, String compDefName, CyLocation location, CyStaCompMgr mgr)
        {
            return new CyStaComp(name, compDefName, location, mgr);
        }

        #endregion

        /// <summary>
        /// Returns the existing port of the same name if there is one, so a second call with the
        /// same CyPort neither replaces it nor registers it again. A new port is mapped to its
        /// CyPort only when the component has a manager.
        /// </summary>
        public CyStaPort GetOrCreatePort(CyPort port)
        {
            CyStaPort staPort;
            if (!m_ports.TryGetValue(port.Name, out staPort))
            {
                staPort = new CyStaPort(this, port);
                m_ports.Add(staPort.Name, staPort);
                if (CompMgr != null)
                {
                    CompMgr.AddPortMapping(staPort);
                }
            }
            return staPort;
        }

        /// <summary>
        /// Keyed and named by name instead of the CyPort's own name, while PortDef and Offset still
        /// come from the CyPort.
        /// </summary>
        public CyStaPort GetOrCreatePort(CyPort port, string name)
        {
            CyStaPort staPort;
            if (!m_ports.TryGetValue(name, out staPort))
            {
                staPort = new CyStaPort(this, port, name);
                m_ports.Add(staPort.Name, staPort);
                if (CompMgr != null)
                {
                    CompMgr.AddPortMapping(staPort);
                }
            }
            return staPort;
        }

        /// <summary>
        /// Creates an unmapped port with offset -1. No manager registration is made, since
        /// AddPortMapping ignores ports without a mapped port anyway.
        /// </summary>
        public CyStaPort GetOrCreatePort(string name, CyDirection direction)
        {
            CyStaPort staPort;
            if (!m_ports.TryGetValue(name, out staPort))
            {
                staPort = new CyStaPort(this, name, direction);
                m_ports.Add(staPort.Name, staPort);
            }
            return staPort;
        }

        /// <summary>
        /// Clearing Comp detaches the port, so its QualifiedName loses the component prefix. An
        /// unknown name does nothing.
        /// </summary>
        public void RemovePort(string name)
        {
            CyStaPort port;
            if (m_ports.TryGetValue(name, out port))
            {
                port.Comp = null;
                m_ports.Remove(name);
                if (port.MappedPort != null && CompMgr != null)
                {
                    CompMgr.RemovePortMapping(port);
                }
            }
        }

        public CyStaPort GetPort(String name)
        {
            CyStaPort port;
            if (name == null || !Ports.TryGetValue(name, out port))
            {
                return null;
            }
            return port;
        }

        /// <summary>
        /// Looks up one bit of a wide port: baseName "data" with offset 3 finds the port named
        /// data_3. Returns null when the name is null or no such port exists.
        /// </summary>
        public CyStaPort GetPort(String baseName, int offset)
        {
            CyStaPort port;
            if (baseName == null || !Ports.TryGetValue(baseName + "_" + offset, out port))
            {
                return null;
            }
            return port;
        }

        /// <summary>
        /// Returns null both when no such port exists and when the port has no signal.
        /// </summary>
        public CyStaSignal GetSignal(String portName)
        {
            CyStaPort port = GetPort(portName);
            if (port == null)
            {
                return null;
            }

            return port.Signal;
        }

        public CyStaSignal GetSignal(String portName, int offset)
        {
            CyStaPort port = GetPort(portName, offset);
            if (port == null)
            {
                return null;
            }

            return port.Signal;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Writes a DOT subgraph labelled with the escaped component name, holding one node per
        /// port. Each node is identified by the port's qualified name and labelled with the short
        /// port name. The {{ in the format string yields a single brace.
        /// </summary>
        internal void PrintDot(TextWriter writer, string prefix, string indent)
        {
            string escName = CyStaGraph.EscapeForDot(Name);

            writer.Write(prefix);
            writer.WriteLine("subgraph \"{0}\" {{", escName);
            writer.WriteLine("{0}{1}label=\"{2}\"; style=filled; color=lightgrey", prefix, indent, escName);

            foreach (CyStaPort port in Ports.Values)
            {
                string qPortName = CyStaGraph.EscapeForDot(port.QualifiedName);
                string portName = CyStaGraph.EscapeForDot(port.Name);
                writer.WriteLine("{0}{1}\"{2}\" [label=\"{3}\"];", prefix, indent, qPortName, portName);
            }

            writer.Write(prefix);
            writer.WriteLine("}");
        }

        #endregion
    }

    #endregion

}
