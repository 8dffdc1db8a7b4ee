#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using NorleNo.Common.Base;
#if MEASURE_TOP_LOAD_TIME
#endif
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    [DebuggerDisplay("Name={Node1.Name + (IsBiDirectional ? \"<->\" : \"->\") + Node2.Name}")]
    public class CyAnalogGraphEdge
    {
        public readonly CyAnalogGraphNode Node1;
        public readonly CyAnalogGraphNode Node2;
        public readonly bool IsBiDirectional;

        public CyAnalogGraphEdge(CyAnalogGraphNode node1, CyAnalogGraphNode node2, bool bidir = true)
        {
            Node1 = node1;
            Node2 = node2;
            IsBiDirectional = bidir;
            node1.AddEdge(this, bidir ? CyDirection.Both : CyDirection.Output);
            node2.AddEdge(this, bidir ? CyDirection.Both : CyDirection.Input);
        }
    }

    [DebuggerDisplay("Name={Name} NodeType={NodeType} Resistance={Resistance} Capacatance={Capacatance}")]
    public abstract class CyAnalogGraphNode
    {
        #region constructor

        protected CyAnalogGraphNode()
        {
            Name = string.Empty;
        }

        #endregion

        #region public members

        public virtual string Name
        {
            get;
            protected set;
        }

        public int NumInEdges
        {
            get { return m_biDirEdges.Count + m_inEdges.Count; }
        }

        public int NumOutEdges
        {
            get { return m_biDirEdges.Count + m_outEdges.Count; }
        }

        public IEnumerable<CyAnalogGraphEdge> InputEdges
        {
            get
            {
                foreach (CyAnalogGraphEdge edge in m_inEdges)
                {
                    yield return edge;
                }

                foreach (CyAnalogGraphEdge edge in m_biDirEdges)
                {
                    yield return edge;
                }
            }
        }

        public IEnumerable<CyAnalogGraphEdge> OutputEdges
        {
            get
            {
                foreach (CyAnalogGraphEdge edge in m_outEdges)
                {
                    yield return edge;
                }

                foreach (CyAnalogGraphEdge edge in m_biDirEdges)
                {
                    yield return edge;
                }
            }
        }

        #endregion

        #region private members

        readonly List<CyAnalogGraphEdge> m_biDirEdges = new List<CyAnalogGraphEdge>();
        readonly List<CyAnalogGraphEdge> m_inEdges = new List<CyAnalogGraphEdge>();
        readonly List<CyAnalogGraphEdge> m_outEdges = new List<CyAnalogGraphEdge>();

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddEdge(CyAnalogGraphEdge edge, CyDirection dir)
        {
            switch (dir)
            {
                case CyDirection.Input:
                    m_inEdges.Add(edge);
                    break;
                case CyDirection.Output:
                    m_outEdges.Add(edge);
                    break;
                case CyDirection.Both:
                    m_biDirEdges.Add(edge);
                    break;
            }
        }

        // helper to parse byte
        protected internal static bool ParseByte(XmlReader r, out byte value)
        {
            uint temp;

            if (CyBasic.ParseUnsignedIntegerStrict(r.Value, out temp) && temp <= byte.MaxValue)
            {
                value = (byte)temp;
                return true;
            }

            value = 0;
            return false;
        }

        #endregion
    }


    // <Wire Name="PGA_1_Ref_to_Reference_Net">
    //    <Parasitic ID="0" Tap1="0" Tap2="1" Resistance="0.0" Capacatance="0.0"/>
    // </Wire>
    [DebuggerDisplay("Name={Name} Resistance={Resistance} Capacatance={Capacatance}")]
    [CyXmlElementName(XML_ELEMENT_NAME)]
    [CyXmlChildTypes(typeof(CyAnalogGraphWireParasitic))]
    public class CyAnalogGraphWire : CyAnalogGraphNode, ICyXmlChildAddedHandler, ICyXmlAttrMapper, ICyAnalogGraphVisitable
    {
        public const string XML_ELEMENT_NAME = "Wire";

        public ReadOnlyCollection<CyAnalogGraphWireParasitic> Parasitics
        {
            get { return new ReadOnlyCollection<CyAnalogGraphWireParasitic>(m_parasitics); }
        }

        public CyAnalogGraphWire(string name)
        {
            Name = name;
        }

        private readonly List<CyAnalogGraphWireParasitic> m_parasitics = new List<CyAnalogGraphWireParasitic>();

#region EditorBrowsable Never

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddParasitic(CyAnalogGraphWireParasitic parasitic)
        {
            m_parasitics.Add(parasitic);
        }

#endregion

        #region ICyAnalogGraphVisitable

        void ICyAnalogGraphVisitable.Visit(ICyAnalogGraphVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion


        #region XML Parse

        protected CyAnalogGraphWire(CyXmlParser p, XmlReader r, object parent)
        {
            CyDebug.SuppressUnused(p);
            CyDebug.SuppressUnused(r);
            CyDebug.SuppressUnused(parent);
        }

        // Parasitic <Parasitic ID="0" Tap1="0" Tap2="1" Resistance="0.0" Capacatance="0.0"/>
        [CyXmlChildAddedHandler]
        public bool ChildAddedHandler(CyXmlParser p, object child, string childElement)
        {
            if (CyAnalogGraphWireParasitic.XML_ELEMENT_NAME == childElement)
            {
                CyAnalogGraphWireParasitic parasitic = (CyAnalogGraphWireParasitic)child;
                m_parasitics.Add(parasitic);
            }
            else
            {
                CyXmlParser.AbortParser(p.Context, string.Format(CultureInfo.InvariantCulture, "Unexpected child element '{0}'.", childElement));
                return false;
            }

            return true;
        }

        // <Wire Name="PGA_1_Ref_to_Reference_Net">
        [CyXmlAttrMapper]
        public bool MapXmlAttribute(CyXmlParser p, XmlReader r)
        {
            switch (r.Name)
            {
                case "Name":
                    Name = r.Value;
                    break;
                default:
                    CyXmlParser.AbortParser(r, string.Format(CultureInfo.InvariantCulture, "Unexpected attribute '{0}'.", r.Name));
                    return false;
            }

            return true;
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [CyXmlCreateHandler]
        private static object CreateHandler(CyXmlParser p, XmlReader r, object parent)
        {
            return new CyAnalogGraphWire(p, r, parent);
        }

#endregion
    }


    // <Parasitic ID="0" Tap1="0" Tap2="1" Resistance="0.0" Capacatance="0.0"/>
    [DebuggerDisplay("Tap1={Tap1} Tap2={Tap2} Resistance={Resistance} Capacatance={Capacatance}")]
    [CyXmlElementName(XML_ELEMENT_NAME)]
    public class CyAnalogGraphWireParasitic : ICyXmlAttrMapper, ICyAnalogGraphVisitable
    {
	    public const string XML_ELEMENT_NAME = "Parasitic";

        private uint m_id;
        public uint ID
        {
            get { return m_id; }
        }

        private sbyte m_tap1;
	    public sbyte Tap1
	    {
		    get { return m_tap1; }
	    }

        private sbyte m_tap2;
        public sbyte Tap2
	    {
		    get { return m_tap2; }
	    }

        private double m_resistance;
        public double Resistance
	    {
		    get { return m_resistance; }
	    }

	    private double m_capacatance;
        public double Capacatance
	    {
		    get { return m_capacatance; }
	    }

        public CyAnalogGraphWireParasitic(uint id, sbyte tap1, sbyte tap2, double resistance, double capacatance)
        {
            m_id = id;
            m_tap1 = tap1;
            m_tap2 = tap2;
            m_resistance = resistance;
            m_capacatance = capacatance;
        }

        #region ICyAnalogGraphVisitable

        void ICyAnalogGraphVisitable.Visit(ICyAnalogGraphVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        #region XML Parse

        protected CyAnalogGraphWireParasitic(CyXmlParser p, XmlReader r, object parent)
        {
            CyDebug.SuppressUnused(p);
            CyDebug.SuppressUnused(r);
            CyDebug.SuppressUnused(parent);
        }

        // <Parasitic ID="0" Tap1="0" Tap2="1" Resistance="0.0" Capacatance="0.0"/>
        [CyXmlAttrMapper]
        public bool MapXmlAttribute(CyXmlParser p, XmlReader r)
        {
            uint temp;
            
            switch (r.Name)
            {
                case "ID":
                    if (!CyBasic.ParseUnsignedIntegerStrict(r.Value, out m_id))
                    {
                        CyXmlParser.AbortParser(r, string.Format(CultureInfo.InvariantCulture, "invalid uint '{0}'.", r.Name));
                        return false;
                    }
                    break;

                case "Tap1":
                    if (!CyBasic.ParseUnsignedIntegerStrict(r.Value, out temp))
                    {
                        CyXmlParser.AbortParser(r, string.Format(CultureInfo.InvariantCulture, "invalid uint '{0}'.", r.Name));
                        return false;
                    }
                    m_tap1 = (sbyte)temp;
                    break;

                case "Tap2":
                    if (!CyBasic.ParseUnsignedIntegerStrict(r.Value, out temp))
                    {
                        CyXmlParser.AbortParser(r, string.Format(CultureInfo.InvariantCulture, "invalid uint '{0}'.", r.Name));
                        return false;
                    }
                    m_tap2 = (sbyte)temp;
                    break;

                case "Resistance":
                    m_resistance = CyBasic.ParseDouble(r.Value);
                    break;

                case "Capacatance":
                    m_capacatance = CyBasic.ParseDouble(r.Value);
                    break;

                default:
                    CyXmlParser.AbortParser(r, string.Format(CultureInfo.InvariantCulture, "Unexpected attribute '{0}'.", r.Name));
                    return false;
            }

            return true;
        }

        [CyXmlCreateHandler]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private static object CreateHandler(CyXmlParser p, XmlReader r, object parent)
        {
            return new CyAnalogGraphWireParasitic(p, r, parent);
        }

#endregion
    }


    // <Term Name="PGA_1:Ref" Block="PGA" Index="1" Port="Ref" Direction="Inout" Wire="PGA_1_Ref_to_Reference_Net">
    //      <Parasitic ID="0" Tap1="0" Tap2="1" Resistance="0.0" Capacatance="0.0"/>
    // </Term>
    [CyXmlElementName(XML_ELEMENT_NAME)]
    [DebuggerDisplay("Name={Name} Direction={Direction} Resistance={Resistance} Capacatance={Capacatance}")]
    public class CyAnalogGraphTerm : CyAnalogGraphNode, ICyXmlAttrMapper, ICyAnalogGraphVisitable
    {
        public const string XML_ELEMENT_NAME = "Term";

        public CyAnalogGraphTerm(string name, string blockName, byte blockIdx, string portName, byte portBit, CyDirection direction, string wire)
        {
            Name = name;
            m_blockName = blockName;
            m_blockIndex = blockIdx;
            m_portName = portName;
            m_portBit = portBit;
            m_direction = direction;
            m_wire = wire;
        }

        public string BlockName
        {
            get { return m_blockName; }
        }
        private string m_blockName = string.Empty;

        public byte BlockIndex
        {
            get { return m_blockIndex; }
        }
        private byte m_blockIndex;

        public string PortName
        {
            get { return m_portName; }
        }
        private string m_portName = string.Empty;

        public byte PortBit
        {
            get { return m_portBit; }
        }
        private byte m_portBit;

        public CyDirection Direction
        {
            get { return m_direction; }
        }
        private CyDirection m_direction = CyDirection.Both;
        
        public string Wire
        {
            get { return m_wire; }
        }
        private string m_wire = string.Empty;

        #region ICyAnalogGraphVisitable

        void ICyAnalogGraphVisitable.Visit(ICyAnalogGraphVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        #region XML Parse

        protected CyAnalogGraphTerm(CyXmlParser p, XmlReader r, object parent)
        {
            CyDebug.SuppressUnused(p);
            CyDebug.SuppressUnused(r);
            CyDebug.SuppressUnused(parent);
        }

        // <Term Name="PGA_1:Ref" Block="PGA" Index="1" Port="Ref" Direction="Inout" Wire="PGA_1_Ref_to_Reference_Net">
        [CyXmlAttrMapper]
        public virtual bool MapXmlAttribute(CyXmlParser p, XmlReader r)
        {
            switch (r.Name)
            {
                case "Name":
                    Name = r.Value;
                    break;

                case "Block":
                    m_blockName = r.Value;
                    break;

                case "Index":
                    if (!ParseByte(r, out m_blockIndex))
                    {
                        CyXmlParser.AbortParser(r, string.Format("invalid byte '{0}'", r.Value));
                        return false;
                    }
                    break;

                case "Port":
                    m_portName = r.Value;
                    break;

                case "Bit":
                    if (!ParseByte(r, out m_portBit))
                    {
                        CyXmlParser.AbortParser(r, string.Format("invalid byte '{0}'", r.Value));
                        return false;
                    }
                    break;

                case "Direction":
                    if (!Enum.TryParse<CyDirection>(r.Value, out m_direction))
                    {
                        CyXmlParser.AbortParser(r, string.Format("invalid CyDirection '{0}'", r.Value));
                        return false;
                    }
                    break;

                case "Wire":
                    m_wire = r.Value;
                    break;

                default:
                    CyXmlParser.AbortParser(r, string.Format(CultureInfo.InvariantCulture, "Unexpected attribute '{0}'.", r.Name));
                    return false;
            }

            return true;
        }

        [CyXmlCreateHandler]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private static object CreateHandler(CyXmlParser p, XmlReader r, object parent)
        {
            return new CyAnalogGraphTerm(p, r, parent);
        }

        #endregion


        public static string MakeGPIOName(int port, int pin)
        {
            return String.Format("GPIO_P{0}_{1}", port, pin);
        }
    }


    [CyXmlElementName(XML_ELEMENT_NAME)]
    [DebuggerDisplay("Name={Name} Direction={Direction} Resistance={Resistance} Capacatance={Capacatance}")]
    public class CyAnalogGraphSIORef : CyAnalogGraphTerm, ICyXmlAttrMapper, ICyAnalogGraphVisitable
    {
        public const string XML_ELEMENT_NAME = "SIORef";

        public CyAnalogGraphSIORef(string name, string blockName, byte blockIdx, string portName, byte portBit, CyDirection direction, string wire, string sio0, string sio1)
            : base(name, blockName, blockIdx, portName, portBit, direction, wire)
        {
            SIO0 = sio0;
            SIO1 = sio1;
        }

        public string SIO0 {get; private set;}
        public string SIO1 { get; private set; }

        #region ICyAnalogGraphVisitable

        void ICyAnalogGraphVisitable.Visit(ICyAnalogGraphVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        #region XML Parse

        protected CyAnalogGraphSIORef(CyXmlParser p, XmlReader r, object parent)
            :base(p, r, parent)
        {
        }

        [CyXmlAttrMapper]
        public override bool MapXmlAttribute(CyXmlParser p, XmlReader r)
        {
            switch (r.Name)
            {
                case "SIO0":
                    SIO0 = r.Value;
                    break;

                case "SIO1":
                    SIO1 = r.Value;
                    break;

                default:
                    return base.MapXmlAttribute(p, r);
            }

            return true;
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [CyXmlCreateHandler]
        private static object CreateHandler(CyXmlParser p, XmlReader r, object parent)
        {
            return new CyAnalogGraphSIORef(p, r, parent);
        }

        #endregion
    }


    [DebuggerDisplay("Name={Name} OnResistance={OnResistance} OffResistance={OffResistance} Capacatance={Capacatance}")]
    [CyXmlElementName(XML_ELEMENT_NAME)]
    public class CyAnalogGraphSwitch : CyAnalogGraphNode, ICyXmlAttrMapper, ICyAnalogGraphVisitable
    {
        public const string XML_ELEMENT_NAME = "Switch";

        private string m_name;
        public HashSet<string> Capabilities { get; private set;}

        /// <summary>The capabilities a switch is built with from the architecture schematic (by name).</summary>
        public enum Control
        {
            DeepSleep,
        }

        public CyAnalogGraphSwitch(string name, string wire1, string wire2, HashSet<string> capabilities, bool isVirtual)
        {
            m_name = name;
            Wire1 = wire1;
            Wire2 = wire2;
            IsVirtual = isVirtual;
            Capabilities = capabilities;
        }

        public CyAnalogGraphSwitch(string name, string wire1, string wire2, HashSet<string> capabilities, string regName, string regBit)
            : this(name, wire1, wire2, capabilities, regName, regBit, regName, regBit, regName, regBit)
        {
        }

        public CyAnalogGraphSwitch(string name, string wire1, string wire2, HashSet<string> capabilities, string regName, string muxBit, string muxValue)
            : this(name, wire1, wire2, capabilities, regName, muxBit, regName, muxBit, regName, muxBit)
        {
            MuxVal = muxValue;
            IsMux = true;
        }

        public CyAnalogGraphSwitch(string name, string wire1, string wire2, HashSet<string> capabilities, string statusRegName, string statusRegBit, string setRegName, string setRegBit, string clearRegName, string clearRegBit)
        {
            Wire1 = wire1;
            Wire2 = wire2;
            m_name = name;
            Capabilities = capabilities;

            StatusRegister = statusRegName;
            StatusBit = statusRegBit;

            SetRegister = setRegName;
            SetBit = setRegBit;

            ClearRegister = clearRegName;
            ClearBit = clearRegBit;

            DsiControl = FwControl = HwRegister = HwBit = string.Empty;
        }

        public void SetHwControl(string hwRegName, string hwRegBit)
        {
            HwRegister = hwRegName;
            HwBit = hwRegBit;
        }

        public void SetDSIControl(string dsiCtrl)
        {
            DsiControl = dsiCtrl;
            IsDSIControlled = true;
        }

        public void SetSeqControl(string seqType, string seqDiffId, string seqPortPin, string seqMinusPortPin, string seqNegSel, string sarReg, string sarBit)
        {
            SarSeqType = seqType;
            SarSeqDiffId = seqDiffId;
            SarSeqPlusPortPin = seqPortPin;
            SarSeqMinusPortPin = seqMinusPortPin;
            SarSeqNegSel = seqNegSel;
            SarRegister = sarReg;
            SarBit = sarBit;
        }

        public string DsiControl { get; private set; }
        public string FwControl { get; set; }
        public string SarSeqType { get; private set; }
        public string SarSeqDiffId { get; private set; }
        public string SarSeqPlusPortPin { get; private set; }
        public string SarSeqMinusPortPin { get; private set; }
        public string SarSeqNegSel { get; private set; }
        public bool IsVirtual { get; private set; }
        
        public string Wire1 { get; private set; }
        public string Wire2 { get; private set; }

        public uint Wire1Tap { get; private set; }
        public uint Wire2Tap { get; private set; }

        public double OnResistance {get; private set;}
        public double OffResistance {get; private set;}

        public string StatusRegister { get; private set; }
        public string MuxVal { get; private set; }
        public bool IsMux { get; private set; }
        public string StatusBit { get; private set; }

        public string SetRegister { get; private set; }
        public string SetBit { get; private set; }

        public string ClearRegister { get; private set; }
        public string ClearBit { get; private set; }

        public string HwRegister { get; private set; }
        public string HwBit { get; private set; }

        public string SarRegister { get; private set; }
        public string SarBit { get; private set; }
        public bool IsDSIControlled { get; private set; }

        public bool IsSequencerControlled
        {
            get { return !string.IsNullOrEmpty(SarSeqType); }
        }

        public override string Name
        {
            get { return string.IsNullOrEmpty(m_name) ? GetSwitchName(Wire1, Wire2) : m_name; }
            protected set { m_name = value; }
        }

        #region Class Methods

        public static string GetSwitchName(string wire1, string wire2)
        {
            return wire1.CompareTo(wire2) < 0 ? wire1 + "_x_" + wire2 : wire2 + "_x_" + wire1;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetResistance(double rOn, double rOff)
        {
            OnResistance = rOn;
            OffResistance = rOff;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTapPoints(uint wire1, uint wire2)
        {
            Wire1Tap = wire1;
            Wire2Tap = wire2;
        }

        #endregion

        #region ICyAnalogGraphVisitable

        void ICyAnalogGraphVisitable.Visit(ICyAnalogGraphVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        #region XML Parse

        protected CyAnalogGraphSwitch(CyXmlParser p, XmlReader r, object parent)
        {
            CyDebug.SuppressUnused(p);
            CyDebug.SuppressUnused(r);
            CyDebug.SuppressUnused(parent);
            StatusBit = SetRegister = SetBit = ClearRegister = ClearBit = HwRegister = HwBit = SarRegister = SarBit = string.Empty;
        }

        // <Switch Name="tst_Wire_365_x_Wire_366" Wire1="Wire_365" Wire2="Wire_366" CapabilityList="Split" Reg="ABFCFG1_2" Bit="0" R_on="90.0" R_off="5.0E13"/>
        [CyXmlAttrMapper]
        public bool MapXmlAttribute(CyXmlParser p, XmlReader r)
        {
            switch (r.Name)
            {
                case "Name":
                    Name = r.Value;
                    break;
                case "Wire1":
                    Wire1 = r.Value;
                    break;
                case "Wire2":
                    Wire2 = r.Value;
                    break;
                case "CapabilityList":
                    {
                        string[] capabilityStrings = r.Value.Split(',');
                        Capabilities = new HashSet<string>(capabilityStrings);
                        break;
                    }

                case "Tap1":
                {
                    uint temp;
                    if (!CyBasic.ParseUnsignedIntegerStrict(r.Value, out temp))
                    {
                        CyXmlParser.AbortParser(r, string.Format(CultureInfo.InvariantCulture, "invalid uint '{0}'", r.Value));
                        return false;
                    }
                    Wire1Tap = temp;
                    break;
                }

                case "Tap2":
                {
                    uint temp;
                    if (!CyBasic.ParseUnsignedIntegerStrict(r.Value, out temp))
                    {
                        CyXmlParser.AbortParser(r, string.Format(CultureInfo.InvariantCulture, "invalid uint '{0}'", r.Value));
                        return false;
                    }
                    Wire2Tap = temp;
                    break;
                }

                case "Reg":
                    StatusRegister = SetRegister = ClearRegister = r.Value;
                    break;

                case "Bit":
                    SetBit = ClearBit = StatusBit = r.Value;
                    break;

                case "R_on":
                    OnResistance = CyBasic.ParseDouble(r.Value);
                    break;

                case "R_off":
                    OffResistance = CyBasic.ParseDouble(r.Value);
                    break;

                case "StatusReg":
                    StatusRegister = r.Value;
                    break;
                
                case "SetReg":
                    SetRegister = r.Value;
                    break;
                
                case "ClearReg":
                    ClearRegister = r.Value;
                    break;

                case "HwReg":
                    HwRegister = r.Value;
                    break;

                case "StatusBit":
                    StatusBit = r.Value;
                    break;

                case "SetBit":
                    SetBit = r.Value;
                    break;

                case "ClearBit":
                    ClearBit = r.Value;
                    break;

                case "HwBit":
                    HwBit = r.Value;
                    break;

                case "SarReg":
                    SarRegister = r.Value;
                    break;

                case "SarBit":
                    SarBit = r.Value;
                    break;

                case "MuxVal":
                    MuxVal = r.Value;
                    IsMux = true;
                    break;

                case "DsiControl":
                    DsiControl = r.Value;
                    IsDSIControlled = true;
                    break;

                case "FwControl":
                    FwControl = r.Value;
                    break;

                case "IsVirtual":
                    bool isVirtual;
                    bool.TryParse(r.Value, out isVirtual);
                    IsVirtual = isVirtual;
                    break;

                case "SARSEQ_TYPE":
                    SarSeqType = r.Value;
                    break;

                case "SARSEQ_DIFFID":
                    SarSeqDiffId = r.Value;
                    break;

                case "SARSEQ_PORTPIN":
                    SarSeqPlusPortPin = r.Value;
                    break;

                case "SARSEQ_MINUS_PORTPIN":
                    SarSeqMinusPortPin = r.Value;
                    break;

                case "SARSEQ_NEGSEL":
                    SarSeqNegSel = r.Value;
                    break;

                default:
                    CyXmlParser.AbortParser(r, string.Format("Unexpected attribute '{0}'.", r.Name));
                    return false;
            }

            return true;
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [CyXmlCreateHandler]
        private static object CreateHandler(CyXmlParser p, XmlReader r, object parent)
        {
            return new CyAnalogGraphSwitch(p, r, parent);
        }

        #endregion
    }
}
#pragma warning restore 1591
