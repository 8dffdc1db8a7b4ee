/*
 * Defines the port types of the timing design. CyStaPortDef is a fixed name, direction and type
 * within a comp def. CyStaPort belongs to a component, may be mapped to a design CyPort, can be
 * connected to one signal and one graph node, and carries the jacks used to find its routing. Its
 * PortDef string names the definition it came from, which can differ from its own name.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{

    /// <summary>
    /// CyStaPortDef  - a component definition port, which has a name, direction, and data type.
    /// </summary>
    internal class CyStaPortDef
    {
        #region Properties

        public string Name { get; private set; }
        public CyDirection Direction { get; private set; }
        public string Type { get; private set; }

        #endregion

        #region Methods

        internal CyStaPortDef(string name, CyDirection direction, string type)
        {
            Name = name;
            Direction = direction;
            Type = type;
        }

        public override string ToString()
        {
            // For example, "clk : Input std_ulogic".
            return Name + " : " + Direction + " " + Type;
        }

        #endregion
    }

    /// <summary>
    /// CyStaPort - a port of an STA component, which may be connected to a signal and mapped to a design port.
    /// </summary>
    internal class CyStaPort
    {
        #region Properties

        public string Name { get; private set; }

        /// <summary>
        /// Component name, a dot, then port name, as in "u1.data_3"; only the port name once the
        /// port is detached from its component.
        /// </summary>
        public string QualifiedName
        {
            get
            {
                if (Comp == null)
                {
                    return Name;
                }
                return string.Format("{0}.{1}", Comp.Name, Name);
            }
        }

        public string PortDef { get; set; }
        public int Offset { get; set; }
        public CyStaSignal Signal { get; set; }
        public CyDirection Direction { get; set; }
        public CyPort MappedPort { get; set; }
        public CyGraphNode<CyStaNode, CyStaEdge> Node { get; set; }
        public CyStaComp Comp { get; internal set; }
        public IList<CyJack> Jacks { get; private set; }

        #endregion

        #region Methods

        #region Constructor(s)

        /// <summary>
        /// The clone keeps the source's mapping but not its signal or graph node. It shares the
        /// same Jacks list object instead of copying it.
        /// </summary>
        internal CyStaPort(CyStaPort o, CyStaComp owner)
        {
            Name = o.Name;
            PortDef = o.PortDef;
            Offset = o.Offset;
            Direction = o.Direction;
            MappedPort = o.MappedPort;
            Comp = owner;
            Jacks = o.Jacks;
        }

        /// <summary>
        /// The given name replaces the CyPort's name, while PortDef and Offset still follow the
        /// CyPort.
        /// </summary>
        internal CyStaPort(CyStaComp comp, CyPort port, string name)
            : this(comp, name, port.Direction)
        {
            MappedPort = port;
            PortDef = port.PortDef.Name;
            Offset = port.Offset;
        }

        internal CyStaPort(CyStaComp comp, CyPort port)
            : this(comp, port.Name, port.Direction)
        {
            MappedPort = port;
            PortDef = port.PortDef.Name;
            Offset = port.Offset;
        }

        /// <summary>
        /// Offset is -1 and PortDef equals the name, since there is no design port to take them
        /// from.
        /// </summary>
        internal CyStaPort(CyStaComp comp, string name, CyDirection direction)
        {
            Name = name;
            PortDef = name;
            Offset = -1;
            Comp = comp;
            Direction = direction;
            Jacks = new List<CyJack>();
        }

        #endregion

        public override string ToString()
        {
            return QualifiedName;
        }

        #endregion
    }
}
