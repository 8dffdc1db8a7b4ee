/*
 * Defines the permute, mux and mux-arm elements of an analog graph as read from XML, and a visitor
 * that writes a whole graph back out as XML. On reading, the parser creates each element through
 * its private static CreateHandler. It then passes each attribute to MapXmlAttribute, and child
 * content or finished child objects to ChildContentHandler or ChildAddedHandler; an unknown
 * attribute or child aborts the parse. Arms are parsed as separate objects and attached to their
 * mux in document order. On writing, Run opens the document and hands the visitor to the graph,
 * and each node kind is emitted sorted by name under its own section element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using System.Diagnostics;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    #region Nodes

    /// <summary>
    /// A routing node with a fixed capacity that joins a set of left-side names to a set of
    /// right-side names; both sets come from Left and Right child elements or from AddConnection.
    /// </summary>
    [CyXmlElementName(XML_ELEMENT_NAME)]
    [DebuggerDisplay("Name={Name} Inputs={Inputs} Outputs={Outputs} Capacity={Capacity}")]
    public class CyAnalogGraphPermute : CyAnalogGraphNode, ICyXmlChildContentHandler, ICyXmlAttrMapper, ICyAnalogGraphVisitable
    {
        /// <summary>
        /// These three names are matched exactly, case included, against element names by the
        /// parser and written by the XML visitor, so changing one affects both reading and writing.
        /// </summary>
        public const string XML_ELEMENT_NAME = "Permute";
        public const string XML_LEFT_ELEMENT_NAME = "Left";
        public const string XML_RIGHT_ELEMENT_NAME = "Right";

        #region Data
        /// <summary>
        /// Builds a permute in code with no connections; fill the sides through AddConnection
        /// afterwards.
        /// </summary>
        public CyAnalogGraphPermute(string name, CyDirection direction, uint capacity)
        {
            Name = name;
            m_direction = direction;
            m_capacity = capacity;
        }

        /// <summary>
        /// Set by the public constructor or by the Capacity attribute; a parsed permute without
        /// that attribute keeps 0 from the parser constructor.
        /// </summary>
        uint m_capacity;
        public uint Capacity { get { return m_capacity; } }

        /// <summary>
        /// INOUT is kept when a parsed element has no Direction attribute.
        /// </summary>
        CyDirection m_direction = CyDirection.INOUT;
        public CyDirection Direction { get { return m_direction; } }

        /// <summary>
        /// Connection names in the order they were added; duplicates are not filtered, and a Left
        /// or Right element without a Name attribute adds null.
        /// </summary>
        List<string> m_connectLeft = new List<string>();
        List<string> m_connectRight = new List<string>();

        /// <summary>
        /// Each read wraps the live list in a new read-only view, so callers see later additions
        /// but cannot change the lists themselves.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<string> ConnectLeft { get { return new System.Collections.ObjectModel.ReadOnlyCollection<string>(m_connectLeft); } }
        public System.Collections.ObjectModel.ReadOnlyCollection<string> ConnectRight { get { return new System.Collections.ObjectModel.ReadOnlyCollection<string>(m_connectRight); } }

        /// <summary>
        /// isLeft picks the list: true appends to the left side, false to the right side.
        /// </summary>
        internal void AddConnection(string name, bool isLeft)
        {
            if (isLeft)
                m_connectLeft.Add(name);
            else
                m_connectRight.Add(name);
        }


        #endregion

        #region Construction/Destruction
        #endregion

        #region Methods
        #endregion

        #region Parser
        /// <summary>
        /// Used only to seed the capacity when the parser builds the object; Name and Direction
        /// stay at their defaults until attributes are mapped.
        /// </summary>
        protected CyAnalogGraphPermute(uint capacity)
        {
            this.m_capacity = capacity;
        }

        void ICyAnalogGraphVisitable.Visit(ICyAnalogGraphVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Chains to capacity 0; the parser arguments are not used, and all real values arrive
        /// later through MapXmlAttribute and ChildContentHandler.
        /// </summary>
        protected CyAnalogGraphPermute(CyXmlParser p, XmlReader r, object parent)
            : this((uint)0)
        {
            CyDebug.SuppressUnused(p);
            CyDebug.SuppressUnused(r);
            CyDebug.SuppressUnused(parent);
        }

        /// <summary>
        /// Reads forward, skipping non-element nodes, and handles at most one child element per
        /// call. A Left or Right element adds its Name attribute to that side and returns true. For
        /// example, &lt;Right Name="w3"/&gt; appends "w3" to m_connectRight. Any other element
        /// returns false at once, and reaching the end of input also returns true.
        /// </summary>
        [CyXmlChildContentHandler]
        bool ICyXmlChildContentHandler.ChildContentHandler(CyXmlParser p, XmlReader r)
        {
            while (r.Read())
            {
                if (XmlNodeType.Element != r.NodeType)
                    continue;

                if (r.Name == XML_LEFT_ELEMENT_NAME)
                    m_connectLeft.Add(r.GetAttribute("Name"));
                else if (r.Name == XML_RIGHT_ELEMENT_NAME)
                    m_connectRight.Add(r.GetAttribute("Name"));
                else
                    return false; //look for closing element
                return true;
            }

            //end of file after close all children
            return true;
        }

        /// <summary>
        /// Called once per attribute with the reader on that attribute, so r.Name and r.Value are
        /// the attribute's name and text; virtual so a derived node can accept more attributes.
        /// </summary>
        [CyXmlAttrMapper]
        public virtual bool MapXmlAttribute(CyXmlParser p, XmlReader r)
        {
            switch (r.Name)
            {
                case "Name": Name = r.Value; break;
                case "Capacity": 
                    // On bad text the parser is aborted and false is returned, so the remaining
                    // attributes of this element are not relied on.
                    if (!CyBasic.ParseUnsignedIntegerStrict(r.Value, out m_capacity))
                    {
                        CyXmlParser.AbortParser(r, string.Format("invalid uint '{0}'.", r.Value));
                        return false;
                    }
                    break;
                case "Direction":
                    // Enum.TryParse with no ignoreCase argument is case-sensitive, so "inout"
                    // fails where "INOUT" succeeds; it also accepts numeric text, which maps to
                    // the member with that value.
                    if (!Enum.TryParse(r.Value, out m_direction))
                    {
                        CyXmlParser.AbortParser(r, string.Format("invalid CyDirection '{0}'", r.Value));
                        return false;
                    }
                    break;

                // Any attribute not named above aborts, so every new attribute must get its own
                // case here.
                default:
                    CyXmlParser.AbortParser(r, string.Format("Unexpected attribute '{0}'.", r.Name));
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reached through the CyXmlCreateHandler attribute rather than by name, which is why the
        /// uncalled-code warning is suppressed; the parent value arrives through CyXmlInheritVal.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [CyXmlCreateHandler]
        private static object CreateHandler(CyXmlParser p, XmlReader r, 
            [CyXmlInheritVal]object parent)
        {
            return new CyAnalogGraphPermute(p, r, parent);
        }
        #endregion
    }

    /// <summary>
    /// A selector node that drives one output from several arms; CyXmlChildTypes registers
    /// CyAnalogGraphMuxArm as the child type the parser builds for this element.
    /// </summary>
    [CyXmlElementName(XML_ELEMENT_NAME)]
    [CyXmlChildTypes(new Type[] { typeof(CyAnalogGraphMuxArm) })]
    [DebuggerDisplay("Name={Name} Inputs={Inputs} Outputs={Outputs} Capacity={Capacity}")]
    public class CyAnalogGraphMux : CyAnalogGraphNode, ICyXmlChildAddedHandler, ICyXmlAttrMapper, ICyAnalogGraphVisitable
    {
        public const string XML_ELEMENT_NAME = "Mux";

        #region Data
        // Bit and register of the selector setting; the Hw pair is optional, and an empty
        // m_hwRegister means no hardware control.
        byte m_bit;
        byte m_hwBit;
        string m_output = String.Empty;
        List<CyAnalogGraphMuxArm> m_arms = new List<CyAnalogGraphMuxArm>();
        string m_register = string.Empty;
        string m_hwRegister = string.Empty;

        // The hardware register and bit stay empty and 0, so a mux built here reports
        // IsHwControlled as false.
        public CyAnalogGraphMux(string name, string register, byte bit, string output)
        {
            this.Name = name;
            this.m_register = register;
            this.m_bit = bit;
            this.m_output = output;
        }

        public string Output { get { return m_output; } }

        // Returns the live list, so callers can add or remove arms directly; the XML visitor
        // writes them in this list's order.
        public List<CyAnalogGraphMuxArm> Arms { get { return m_arms; } }

        public string Register { get { return m_register; } }

        public byte Bit { get { return m_bit; } }

        // Depends only on HwReg: an element with HwBit but no HwReg still counts as not hardware
        // controlled.
        public bool IsHwControlled { get { return !String.IsNullOrEmpty(m_hwRegister); } }

        public string HwRegister { get { return m_hwRegister; } }

        public byte HwBit { get { return m_hwBit; } }

        #endregion

        #region Construction/Destruction
        #endregion

        #region Methods

        #endregion

        #region Parser

        void ICyAnalogGraphVisitable.Visit(ICyAnalogGraphVisitor visitor)
        {
            visitor.Visit(this);
        }

        // Leaves every field at its initializer; attributes and arms are filled in later by the
        // parser callbacks.
        protected CyAnalogGraphMux(CyXmlParser p, XmlReader r, object parent)
        {
            CyDebug.SuppressUnused(p);
            CyDebug.SuppressUnused(r);
            CyDebug.SuppressUnused(parent);
        }


        // Called after each child object is complete, so arms are appended in the order they
        // appear in the document.
        [CyXmlChildAddedHandler]
        public bool ChildAddedHandler(CyXmlParser p, object child, string childElement)
        {
            switch (childElement)
            {
                case CyAnalogGraphMuxArm.XML_ELEMENT_NAME:
                {
                    // The cast relies on the object built for an Arm element being a
                    // CyAnalogGraphMuxArm, which is what CyXmlChildTypes sets up.
                    CyAnalogGraphMuxArm arm = (CyAnalogGraphMuxArm)child; 
                    Arms.Add(arm);
                }
                break;
            
                default:
                    // No reader is passed to this handler, so the abort is reported against the
                    // parser's Context.
                    CyXmlParser.AbortParser(p.Context, string.Format("Unexpected child element '{0}'.", childElement));
                    return false;
            }

            return true;
        }

        // Each recognised attribute overwrites its field, and a repeated attribute leaves the last
        // value; Bit and HwBit abort the parse when ParseByte rejects the text.
        [CyXmlAttrMapper]
        public bool MapXmlAttribute(CyXmlParser p, XmlReader r)
        {
            switch (r.Name)
            {
                case "Name":
                    Name = r.Value;
                    break;
                case "Output":
                    m_output = r.Value;
                    break;
                case "Reg":
                    m_register = r.Value;
                    break;
                case "Bit":
                    if (!ParseByte(r, out m_bit))
                    {
                        CyXmlParser.AbortParser(r, string.Format("invalid byte '{0}'", r.Value));
                        return false;
                    }
                    break;
                // Any non-empty HwReg makes IsHwControlled true.
                case "HwReg":
                    m_hwRegister = r.Value;
                    break;
                case "HwBit":
                    if (!ParseByte(r, out m_hwBit))
                    {
                        CyXmlParser.AbortParser(r, string.Format("invalid byte '{0}'", r.Value));
                        return false;
                    }
                    break;

                default:
                    CyXmlParser.AbortParser(r, string.Format("Unexpected attribute '{0}'.", r.Name));
                    return false;
            }
            return true;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [CyXmlCreateHandler]
        private static object CreateHandler(CyXmlParser p, XmlReader r,
            [CyXmlInheritVal]object parent)
        {
            return new CyAnalogGraphMux(p, r, parent);
        }
        #endregion
    }

    /// <summary>
    /// One selectable input of a mux, with its select value, optional hardware value and on/off
    /// resistances; it is not a CyAnalogGraphNode, so it keeps its own name and calls ParseByte
    /// through that class.
    /// </summary>
    [CyXmlElementName(XML_ELEMENT_NAME)]
    [DebuggerDisplay("Name={Name} Value={Value} OnResistance={OnResistance} OffResistance={OffResistance}")]
    public class CyAnalogGraphMuxArm : ICyXmlAttrMapper, ICyAnalogGraphVisitable
    {
        public const string XML_ELEMENT_NAME = "Arm";
        
        public CyAnalogGraphMuxArm(string name, byte value, byte hwValue)
        {
            m_name = name;
            m_value = value;
            m_hwValue = hwValue;
        }

        /// <summary>
        /// Hardware value defaults to 0.
        /// </summary>
        public CyAnalogGraphMuxArm(string name, byte value)
            : this(name, value, (byte)0)
        {
        }

        #region Data

        /// <summary>
        /// Public fields sit beside read-only properties, so code can still assign these values
        /// directly.
        /// </summary>
        public string m_name = String.Empty;
        public string Name { get { return m_name; } }

        public byte m_value;
        public byte Value { get { return m_value; } }

        public byte m_hwValue;
        public byte HwValue { get { return m_hwValue; } }

        /// <summary>
        /// Both resistances stay 0 unless R_on and R_off are parsed or SetResistance is called.
        /// </summary>
        public double m_onResistance;
        public double OnResistance { get { return m_onResistance; } }

        public double m_offResistance;
        public double OffResistance { get { return m_offResistance; } }

        #endregion

        #region Construction/Destruction
        #endregion

        #region Methods

        /// <summary>
        /// Hidden from editor completion but still public; it overwrites both resistances at once.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetResistance(double rOn, double rOff)
        {
            m_onResistance = rOn;
            m_offResistance = rOff;
        }
        #endregion

        #region Parser

        void ICyAnalogGraphVisitable.Visit(ICyAnalogGraphVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Fields keep their initializers until attributes are mapped.
        /// </summary>
        protected CyAnalogGraphMuxArm(CyXmlParser p, XmlReader r, object parent)
        {
            CyDebug.SuppressUnused(p);
            CyDebug.SuppressUnused(r);
            CyDebug.SuppressUnused(parent);
        }

        [CyXmlAttrMapper]
        public bool MapXmlAttribute(CyXmlParser p, XmlReader r)
        {
            switch (r.Name)
            {
                case "Name":
                    m_name = r.Value;
                    break;
                case "Value":
                    if (!CyAnalogGraphNode.ParseByte(r, out m_value))
                    {
                        CyXmlParser.AbortParser(r, string.Format("invalid byte '{0}'", r.Value));
                        return false;
                    }
                    break;
                case "HwValue":
                    if (!CyAnalogGraphNode.ParseByte(r, out m_hwValue))
                    {
                        CyXmlParser.AbortParser(r, string.Format("invalid byte '{0}'", r.Value));
                        return false;
                    }
                    break;
                // Unlike Value and HwValue, the resistances have no abort branch here; the stored
                // number is whatever CyBasic.ParseDouble returns.
                case "R_on":
                    m_onResistance = CyBasic.ParseDouble(r.Value);                    
                    break;
                case "R_off":
                    m_offResistance = CyBasic.ParseDouble(r.Value);                    
                    break;
                default:
                    CyXmlParser.AbortParser(r, string.Format("Unexpected attribute '{0}'.", r.Name));
                    return false;
            }

            return true;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [CyXmlCreateHandler]
        private static object CreateHandler(CyXmlParser p, XmlReader r,
            [CyXmlInheritVal]object parent)
        {
            return new CyAnalogGraphMuxArm(p, r, parent);
        }
        #endregion
    }
    #endregion

    #region Visitor
    /// <summary>
    /// Writes a graph as XML by double dispatch: each node's Visit calls back into the overload for
    /// its own type.
    /// </summary>
    public class CyAnalogGraphXmlGenVisitor : ICyAnalogGraphVisitor
    {
        /// <summary>
        /// Both are set once in the constructor; the visitor writes to the writer but does not
        /// close it, so the caller keeps ownership.
        /// </summary>
        protected CyAnalogGraph Graph { get; private set; }
        protected XmlWriter Writer { get; private set; }
        /// <summary>
        /// Invariant culture for the graph version attribute.
        /// </summary>
        private readonly IFormatProvider m_format = CultureInfo.InvariantCulture;

        public CyAnalogGraphXmlGenVisitor(CyAnalogGraph graph, XmlWriter writer)
        {
            Graph = graph;
            Writer = writer;
        }

        /// <summary>
        /// The order matters: the document start must come before the root element,
        /// WriteEndDocument closes any elements still open, and Flush pushes buffered output to the
        /// target without closing it.
        /// </summary>
        public void Run()
        {
            Writer.WriteStartDocument();
            ((ICyAnalogGraphVisitable)Graph).Visit(this);
            Writer.WriteEndDocument();
            Writer.Flush();
        }

        /// <summary>
        /// Orders nodes by Name using string.CompareTo, which is culture-sensitive; sorting makes
        /// the output independent of the collections' enumeration order.
        /// </summary>
        private int NodeComparer(CyAnalogGraphNode a, CyAnalogGraphNode b)
        {
            return a.Name.CompareTo(b.Name);
        }

        #region Top
        /// <summary>
        /// Writes the root element with its version and schema attributes, then six sections in a
        /// fixed order: Wires, Terms, SIORefs, Switches, Permutes, Muxes. Each section element is
        /// written even when its collection is empty.
        /// </summary>
        void ICyAnalogGraphVisitor.Visit(CyAnalogGraph analogGraph)
        {
            Writer.WriteStartElement("ARRG", "http://schemas.example/xsd/cyanaloggraph");
            Writer.WriteAttributeString("version", analogGraph.Version.ToString(m_format));
            // Declares the xsi prefix so the following schemaLocation attribute can use it.
            Writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            Writer.WriteAttributeString("xsi", "schemaLocation", null, "http://schemas.example/xsd/cyanaloggraph.xsd");

            Writer.WriteStartElement("Wires");
            //extract wires then sort
            List<CyAnalogGraphWire> wireList = new List<CyAnalogGraphWire>(analogGraph.Wires.Values);
            // The values are copied into a list first so the sort does not touch the graph's own
            // collections.
            wireList.Sort(NodeComparer);
            foreach (ICyAnalogGraphVisitable ii in wireList)
                ii.Visit(this);
            Writer.WriteEndElement();

            Writer.WriteStartElement("Terms");
            
                //extract terms then sort
            List<CyAnalogGraphTerm> terminalList = new List<CyAnalogGraphTerm>(analogGraph.Terms.Values);
            terminalList.Sort(NodeComparer);                
            foreach (ICyAnalogGraphVisitable ii in terminalList)
                ii.Visit(this);
                Writer.WriteEndElement();

            Writer.WriteStartElement("SIORefs");
            //extract refs then sort
            List<CyAnalogGraphSIORef> refsList = new List<CyAnalogGraphSIORef>(analogGraph.SIORefs.Values);
            refsList.Sort(NodeComparer);
            foreach (ICyAnalogGraphVisitable ii in refsList)
                ii.Visit(this);
            Writer.WriteEndElement();

            Writer.WriteStartElement("Switches");
            //extract switches then sort
            List<CyAnalogGraphSwitch> switchesList = new List<CyAnalogGraphSwitch>(analogGraph.Switches.Values);
            switchesList.Sort(NodeComparer);
            foreach (ICyAnalogGraphVisitable ii in switchesList)
                ii.Visit(this);
            Writer.WriteEndElement();

            Writer.WriteStartElement("Permutes");
            //extract Permutes then sort
            List<CyAnalogGraphPermute> dynamicList = new List<CyAnalogGraphPermute>(analogGraph.Permutes.Values);
            dynamicList.Sort(NodeComparer);
            foreach (ICyAnalogGraphVisitable ii in dynamicList)
                ii.Visit(this);
            
            Writer.WriteEndElement();

            Writer.WriteStartElement("Muxes");
            //extract muxes then sort
            List<CyAnalogGraphMux> strucList = new List<CyAnalogGraphMux>(analogGraph.Muxes.Values);
            strucList.Sort(NodeComparer);
            foreach (ICyAnalogGraphVisitable ii in strucList)
                ii.Visit(this);
            Writer.WriteEndElement();
            
            // Closes the root element opened at the top of this method.
            Writer.WriteEndElement();
        }

        /// <summary>
        /// Parasitics keep their stored order, unlike the sorted top-level collections.
        /// </summary>
        void ICyAnalogGraphVisitor.Visit(CyAnalogGraphWire wire)
        {
            Writer.WriteStartElement("Wire");
            Writer.WriteAttributeString("Name", wire.Name);

            //parasitics are written in their original order
            List<CyAnalogGraphWireParasitic> parasiticList = new List<CyAnalogGraphWireParasitic>(wire.Parasitics);
            foreach (ICyAnalogGraphVisitable ii in parasiticList)
                ii.Visit(this);
            Writer.WriteEndElement();
        }

        void ICyAnalogGraphVisitor.Visit(CyAnalogGraphWireParasitic parasitic)
        {
            Writer.WriteStartElement("Parasitic");
            Writer.WriteAttributeString("Tap1", parasitic.Tap1.ToString());
            Writer.WriteAttributeString("Tap2", parasitic.Tap2.ToString());
            Writer.WriteAttributeString("Resistance", parasitic.Resistance.ToString());
            Writer.WriteAttributeString("Capacatance", parasitic.Capacatance.ToString());
            Writer.WriteEndElement();
        }

        /// <summary>
        /// Writes a terminal's name, block name and index, port name and bit, direction and wire.
        /// </summary>
        void ICyAnalogGraphVisitor.Visit(CyAnalogGraphTerm term)
        {
            Writer.WriteStartElement("Term");
            Writer.WriteAttributeString("Name", term.Name);
            Writer.WriteAttributeString("Block", term.BlockName);
            Writer.WriteAttributeString("Index", term.BlockIndex.ToString());
            Writer.WriteAttributeString("Port", term.PortName);
            Writer.WriteAttributeString("Bit", term.PortBit.ToString());
            Writer.WriteAttributeString("Direction", term.Direction.ToString());
            Writer.WriteAttributeString("Wire", term.Wire);
            Writer.WriteEndElement();
        }

        /// <summary>
        /// Same attributes as a terminal, plus the two SIO values.
        /// </summary>
        void ICyAnalogGraphVisitor.Visit(CyAnalogGraphSIORef sioRef)
        {
            Writer.WriteStartElement("SIORef");
            Writer.WriteAttributeString("Name", sioRef.Name);
            Writer.WriteAttributeString("Block", sioRef.BlockName);
            Writer.WriteAttributeString("Index", sioRef.BlockIndex.ToString());
            Writer.WriteAttributeString("Port", sioRef.PortName);
            Writer.WriteAttributeString("Bit", sioRef.PortBit.ToString());
            Writer.WriteAttributeString("Direction", sioRef.Direction.ToString());
            Writer.WriteAttributeString("Wire", sioRef.Wire);
			Writer.WriteAttributeString("SIO0", sioRef.SIO0);
            Writer.WriteAttributeString("SIO1", sioRef.SIO1);
            Writer.WriteEndElement();
        }

        /// <summary>
        /// Always writes the name, wires, taps and resistances; the remaining attributes depend on
        /// whether the switch is virtual and how it is controlled.
        /// </summary>
        void ICyAnalogGraphVisitor.Visit(CyAnalogGraphSwitch sw)
        {
            Writer.WriteStartElement("Switch");
            Writer.WriteAttributeString("Name", sw.Name);
            Writer.WriteAttributeString("Wire1", sw.Wire1);
            Writer.WriteAttributeString("Wire2", sw.Wire2);
            Writer.WriteAttributeString("Tap1", sw.Wire1Tap.ToString());
            Writer.WriteAttributeString("Tap2", sw.Wire2Tap.ToString());
            Writer.WriteAttributeString("R_on", sw.OnResistance.ToString());
            Writer.WriteAttributeString("R_off", sw.OffResistance.ToString());

            // only serialize the capability if it is not null and not an empty list
            if ((null != sw.Capabilities) && (0 < sw.Capabilities.Count))
            {
                // For example, capabilities "a" and "b" become CapabilityList="a,b".
                string commaSeparatedCapabilityList = String.Join(",", sw.Capabilities);

                Writer.WriteAttributeString("CapabilityList", commaSeparatedCapabilityList);
            }

            // A virtual switch gets only IsVirtual="true", with no register attributes; FwControl
            // below still applies to both kinds.
            if (!sw.IsVirtual)
            {
                // When set and clear use the same register, the compact Reg and Bit form is
                // written from the status fields; otherwise the three register and bit pairs are
                // written separately.
                if (sw.SetRegister == sw.ClearRegister)
                {
                    Writer.WriteAttributeString("Reg", sw.StatusRegister);
                    Writer.WriteAttributeString("Bit", sw.StatusBit);
                }
                else
                {
                    Writer.WriteAttributeString("StatusReg", sw.StatusRegister);
                    Writer.WriteAttributeString("StatusBit", sw.StatusBit);
                    Writer.WriteAttributeString("SetReg", sw.SetRegister);
                    Writer.WriteAttributeString("SetBit", sw.SetBit);
                    Writer.WriteAttributeString("ClearReg", sw.ClearRegister);
                    Writer.WriteAttributeString("ClearBit", sw.ClearBit);
                }

                if (sw.IsMux)
                    Writer.WriteAttributeString("MuxVal", sw.MuxVal);

                // The cases are: DSI control writes HwReg, HwBit and DsiControl. Sequencer control
                // with a SarRegister writes SarReg and SarBit instead of HwReg. Sequencer control
                // without one writes HwReg and HwBit. If both flags are set and a SarRegister
                // exists, both pairs appear.
                if (sw.IsDSIControlled || (sw.IsSequencerControlled && String.IsNullOrEmpty(sw.SarRegister)))
                {
                    Writer.WriteAttributeString("HwReg", sw.HwRegister);
                    Writer.WriteAttributeString("HwBit", sw.HwBit);
                }

                if (sw.IsSequencerControlled && !String.IsNullOrEmpty(sw.SarRegister))
                {
                    Writer.WriteAttributeString("SarReg", sw.SarRegister);
                    Writer.WriteAttributeString("SarBit", sw.SarBit);
                }

                if (sw.IsDSIControlled)
                {
                    Writer.WriteAttributeString("DsiControl", sw.DsiControl);
                }

                if (sw.IsSequencerControlled)
                {
                    Writer.WriteAttributeString("SARSEQ_TYPE", sw.SarSeqType);
                    Writer.WriteAttributeString("SARSEQ_DIFFID", sw.SarSeqDiffId);
                    Writer.WriteAttributeString("SARSEQ_PORTPIN", sw.SarSeqPlusPortPin);
                    // The minus port pin is optional and is left out when it is empty.
                    if (!String.IsNullOrEmpty(sw.SarSeqMinusPortPin))
                    {
                        Writer.WriteAttributeString("SARSEQ_MINUS_PORTPIN", sw.SarSeqMinusPortPin);
                    }
                    Writer.WriteAttributeString("SARSEQ_NEGSEL", sw.SarSeqNegSel);
                }
            }
            else
            {
                Writer.WriteAttributeString("IsVirtual", "true");
            }

            if (!String.IsNullOrEmpty(sw.FwControl))
                Writer.WriteAttributeString("FwControl", sw.FwControl);

            Writer.WriteEndElement();
        }

        /// <summary>
        /// Uses the same attribute and child element names the permute parser reads; all Left
        /// entries come before all Right entries, each side sorted on a copy so the permute's own
        /// lists keep their order.
        /// </summary>
        void ICyAnalogGraphVisitor.Visit(CyAnalogGraphPermute permute)
        {
            Writer.WriteStartElement("Permute");
            Writer.WriteAttributeString("Name", permute.Name);
            Writer.WriteAttributeString("Direction", permute.Direction.ToString());
            Writer.WriteAttributeString("Capacity", permute.Capacity.ToString());

            List<string> cLeft = new List<string>(permute.ConnectLeft);
            cLeft.Sort();
            foreach(string name in cLeft)
            {
                Writer.WriteStartElement("Left");
                Writer.WriteAttributeString("Name", name);
                Writer.WriteEndElement();
            }

            List<string> cRight = new List<string>(permute.ConnectRight);
            cRight.Sort();
            foreach (string name in cRight)
            {
                Writer.WriteStartElement("Right");
                Writer.WriteAttributeString("Name", name);
                Writer.WriteEndElement();
            }
    
            Writer.WriteEndElement();

        }

        /// <summary>
        /// Arms are written in their stored order, which is the order they were parsed or added.
        /// </summary>
        void ICyAnalogGraphVisitor.Visit(CyAnalogGraphMux mux)
        {
            Writer.WriteStartElement("Mux");
            Writer.WriteAttributeString("Name", mux.Name);
            Writer.WriteAttributeString("Output", mux.Output);
            Writer.WriteAttributeString("Reg", mux.Register);
            Writer.WriteAttributeString("Bit", mux.Bit.ToString());
            //don't sort arms, internally optimized
            foreach (ICyAnalogGraphVisitable ii in mux.Arms)
                ii.Visit(this);
            Writer.WriteEndElement();
        }

        /// <summary>
        /// Writes name, value and both resistances for each arm.
        /// </summary>
        void ICyAnalogGraphVisitor.Visit(CyAnalogGraphMuxArm arm)
        {
            Writer.WriteStartElement("Arm");
            Writer.WriteAttributeString("Name", arm.Name);
            Writer.WriteAttributeString("Value", arm.Value.ToString());
            Writer.WriteAttributeString("R_on", arm.OnResistance.ToString());
            Writer.WriteAttributeString("R_off", arm.OffResistance.ToString());
            Writer.WriteEndElement();
        }
        #endregion
    }

    #endregion
}
