using System;
using System.Collections.Generic;
using System.Xml;

using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.P35
{
    namespace Analog
    {
        [CyXmlElementName(XML_ELEMENT_NAME)]
        internal class CyAnalogWireDefinesParser
        {
            public const string XML_ELEMENT_NAME = "WireDefines";

	        /// <summary>
	        /// The map belongs to the CyAnalogChip and is shared with it. Entries added here are
	        /// meant for the chip to see, so this field must not be given its own copy.
	        /// </summary>
	        private CyDictionary<string, string> m_ADVentNames;	// this is a pass through from CyAnalogChip
	        // all possible names of wires, e.g. Vdd, Vssa, etc... values are count of that name
	        private CyDictionary<string, int> m_wireNames = new CyDictionary<string, int>();

            // Constructor
            public CyAnalogWireDefinesParser() { }

	        /// <summary>
	        /// validates that given name exists, also increments count of number of times this name is used
	        /// </summary>
	        /// <param name="wirename">the name of the wire to increment count for</param>
	        /// <returns></returns>
	        public bool ValidateName( string wirename )
	        {
		        // Validate name and check if it is indeed added
		        if ( !m_wireNames.ContainsKey(wirename) )
			        return false;

		        // by incrementing we can keep track of how many instances of a name there are
		        m_wireNames[wirename] = m_wireNames[wirename] + 1;
		
		        return true;
	        }

	        /// <summary>
	        /// after parsing, ensures that all names that were brought in actually got consumed, if
	        /// not there is an error as this shouldn't happen
	        /// </summary>
	        /// <returns></returns>
	        public bool ValidateAllNamesAreUsed()
	        {
		        bool bUsed = true;

		        // Every name that is still at 0 gets reported, not just the first one, so all
		        // unused names show up in one pass.
		        foreach (string name in m_wireNames.Keys)
		        {
			        if ( m_wireNames[name] == 0 )
			        {
				        apr.UnusedWireName( CyFitter.DsFitMsgMgr, CyApp.GetCurrentApp().ExecutableName, name );
				        bUsed = false;
			        }
		        }

		        return bUsed;
	        }

            /// <summary>
            /// Constructor is called to instantiate the parser.
            /// </summary>
            /// <param name="p">needed for creating components</param>
            /// <param name="r">current xml element to extract info from</param>
            /// <param name="parent">parent to fill in</param>
	        protected CyAnalogWireDefinesParser( CyXmlParser p, XmlReader r, Object parent )
                : this()
            {
                CyDebug.SuppressUnused(p);
                CyDebug.SuppressUnused(r);

                // With a null parent, this test fails and then parent.GetType() throws
                // NullReferenceException rather than this exception.
                if ( !(parent is CyAnalogChip) )
                {
                    throw new Exception( string.Format("Unexpected parent '{0}'.",
                                                       parent.GetType().Name) );
                }

		        // The shared map is captured here at construction, so WireDef children added later
		        // write straight into the chip's own dictionary.
		        m_ADVentNames = ((CyAnalogChip)parent).ADVentNames;
	        }

            /// <summary>
            /// ChildAddedHandler is called when an external Component is created in current XmlElement.
            /// </summary>
            /// <param name="p">needed for adding more components</param>
            /// <param name="obj">component that was just added</param>
            /// <param name="element">name of the component</param>
	        /// <returns></returns>
            [CyXmlChildAddedHandler]
            protected bool ChildAddedHandler(CyXmlParser p, Object obj, string element)
            {
		        string name;
		        string ADVentName;

                CyDebug.SuppressUnused(p);

                switch ( element )
                {
                    case CyAnalogWireDefParser.XML_ELEMENT_NAME:
				        name = ((CyAnalogWireDefParser)obj).Name;
				        // A repeated WireDef name resets its use count to 0 and replaces its
				        // ADVentName, so only the last definition counts.
				        m_wireNames.AddOrReplace( name, 0 );
				        ADVentName = ((CyAnalogWireDefParser)obj).ADVentName;
				        // The ADVentName may be null when the attribute is missing, and it is
				        // stored that way.
				        m_ADVentNames.AddOrReplace( name, ADVentName );
				        break;
		            default:
			            throw new Exception(string.Format("Unexpected element '{0}'.", element));
		        }
		        return true;
	        }
        }

	    [CyXmlElementName(XML_ELEMENT_NAME)]
	    internal class CyAnalogWireDefParser
	    {
		    public const string XML_ELEMENT_NAME = "WireDef";

		    private string m_Name;
		    public string Name { get { return m_Name; } }
		    private string m_ADVentName;
		    public string ADVentName { get { return m_ADVentName; } }
		
            // Constructor
            public CyAnalogWireDefParser() { }

		    protected CyAnalogWireDefParser(CyXmlParser p, XmlReader r, Object parent)
                : this()
            {
                CyDebug.SuppressUnused(p);
                CyDebug.SuppressUnused(r);
                if ( !(parent is CyAnalogWireDefinesParser) )
                {
                    throw new Exception( string.Format("Unexpected parent '{0}'.",
                                                       parent.GetType().Name) );
                }
            }

            [CyXmlChildAddedHandler]
            protected bool ChildAddedHandler(CyXmlParser p, Object obj, string element)
            {
                CyDebug.SuppressUnused(p);
                CyDebug.SuppressUnused(obj);
                CyDebug.SuppressUnused(element);
                // No children specified for this parser.
                return true;
            }

            [CyXmlAttrMapper]
            public bool AttrHandler(CyXmlParser p, XmlReader r)
            {
                CyDebug.SuppressUnused(p);
                switch ( r.Name )
                {
                    case "Name":
                        m_Name = r.Value;
                        break;
                    case "ADVentName":
                        m_ADVentName = r.Value;
                        break;
                    default:
                        // Only Name and ADVentName are accepted on a WireDef, and any other
                        // attribute fails the whole parse.
                        throw new Exception(string.Format("Unexpected attribute '{0}'.", r.Name));
                }
                return true;
            }
        }

        [CyXmlElementName(XML_ELEMENT_NAME)]
        internal class CyAnalogNodeParser
        {
            /// <summary>
            /// Returns the chip-wide wire map, not a per-node one, so wires are shared across
            /// nodes.
            /// </summary>
            public CyDictionary<string, CyAspEdgeData> AnalogWires 
            { 
                get 
                { 
                    return m_parent.AnalogWires; 
                } 
            }

	        public List<CyAspEdgeData> Wires
	        {
		        get { return m_wires; }
	        }

            public const string XML_ELEMENT_NAME = "Item";

            private CyAspEdgeData			m_commonOrStub;

            private string					m_name;
		    private string					m_adventName;
            private CyAspNodeData.CyAspNodeDataType	m_type;
            private List<CyAspEdgeData>	    m_wires = new List<CyAspEdgeData>();
            private string					m_compdefName;
            private CyDictionary<CyAspEdgeData, CyAnalogInfoBase> m_connections = new CyDictionary<CyAspEdgeData, CyAnalogInfoBase>();
            private CyAnalogChip			m_parent;
            private string					m_portName;			// needed to build CyAspNodeData for component terms
            private int						m_itemId = -1;		// needed to build CyAspNodeData for component terms
            private string					m_guid = "";        // guid, needed to reconstruct CyGuid
		    private CyAspNodeData.ImpedanceValues	m_ival;			// Impedance value for the Node
		    private double					m_cost;				// cost for going through this node

            // Constructor
            public CyAnalogNodeParser() { }

	        /// <summary>
	        /// called by the pieces of the switch/mux parsers, e.g.
	        ///   <Connection> 
	        ///     <Contains Type=Mux... and call to this function later to attach them to the current node
	        /// </summary>
	        /// <param name="wire">the wire from which this connection is coming</param>
	        /// <param name="connection">the mux/switch which is the connection</param>
	        public void AddConnection(CyAspEdgeData wire, CyAnalogInfoBase connection)
	        {
		        m_connections.AddOrReplace(wire, connection);
	        }

            /// <summary>
            /// called to really add wire in a CyAspNodeData object
            /// </summary>
            /// <param name="wire"></param>
	        public void AddWire(CyAspEdgeData wire, bool isCommonOrStub)
            {
		        m_wires.Add(wire);
		        // Only the last Wire flagged IsCommonOrStub is kept. If none is flagged,
		        // m_commonOrStub stays null and is passed that way into the non-terminal
		        // CyAspNodeData.
		        if ( isCommonOrStub )
			        m_commonOrStub = wire;
            }

		
            /// <summary>
            /// Constructor is called to instantiate the parser.
            /// </summary>
            /// <param name="p">needed for creating components</param>
            /// <param name="r">current xml element to extract info from</param>
            /// <param name="parent">parent to fill in</param>
            protected CyAnalogNodeParser(CyXmlParser p, XmlReader r, Object parent)
                : this()
            {
                CyDebug.SuppressUnused(p);
                CyDebug.SuppressUnused(r);
                if ( !(parent is CyAnalogChip) )
                {
                    throw new Exception( string.Format("Unexpected parent '{0}'.",
                                                       parent.GetType().Name) );
                }
		        m_parent = (CyAnalogChip)parent;
            }

            [CyXmlAttrMapper]
            public bool AttrHandler(CyXmlParser p, XmlReader r)
            {
                CyDebug.SuppressUnused(p);

                switch ( r.Name )
		        {
			        case "Name":
				        m_name = r.Value;
				        break;
			        case "Type":
				        // Enum.Parse is case-sensitive here and throws on a name that is not a
				        // member of the enum.
				        m_type = (CyAspNodeData.CyAspNodeDataType)Enum.Parse( typeof(CyAspNodeData.CyAspNodeDataType), r.Value );
				        break;
			        case "CompDefName":
				        m_compdefName = r.Value;
				        break;
                    case "PortName":
                        m_portName = r.Value;
                        break;
                    case "ItemIndex":
                        m_itemId = Int32.Parse(r.Value);
                        break;
                    case "Guid":
                        m_guid = r.Value;
                        break;
			        case "Cost":
				        m_cost = Double.Parse(r.Value);
				        break;
			        case "Imped":
				        m_ival = (CyAspNodeData.ImpedanceValues)Enum.Parse(typeof(CyAspNodeData.ImpedanceValues), r.Value);
				        break;
			        case "ADVentName":
				        m_adventName = r.Value;
				        break;
		        }

		        return true;
            }

            [CyXmlChildAddedHandler]
            protected bool ChildAddedHandler(CyXmlParser p, Object obj, string element)
            {
                CyDebug.SuppressUnused(p);

                switch ( element )
		        {
			        // CreateWire runs when the Wire child is added to this node, which happens
			        // after its own Switch and Mux children have already been added through
			        // AddConnection. Both paths go through CtorWire, so they end up on the same
			        // shared edge.
			        case CyAnalogWireParser.XML_ELEMENT_NAME:
				        ((CyAnalogWireParser)obj).CreateWire();
				        break;
			        default:
				        throw new Exception(string.Format("Unexpected element '{0}'.", element));
		        }

		        return true;
            }

	        internal CyAspNodeData CreateNode()
	        {
		        // The component-terminal form is used only when the Type is ComponentTerminal and
		        // PortName, CompDefName and ItemIndex were all given. Otherwise, even a
		        // ComponentTerminal node falls back to the general form, which carries no port or
		        // item data.
		        if ( m_type == CyAspNodeData.CyAspNodeDataType.ComponentTerminal 
			        && m_portName != null && m_compdefName != null && m_itemId != -1 )
		        {
                    // The Guid attribute is optional. When it is absent, Guid.Empty is used. When
                    // it is present but malformed, new Guid throws.
                    if (m_guid != "")
                    {
                        return new CyAspNodeData(m_name, m_connections, m_compdefName, m_portName, m_itemId, new CyGuid(new Guid(m_guid)), m_adventName);
                    }
                    else
                    {
                        return new CyAspNodeData(m_name, m_connections, m_compdefName, m_portName, m_itemId, new CyGuid(Guid.Empty), m_adventName);
                    }
                }
		        else
		        {
			        // The ADVentName attribute is only passed in the component-terminal form, so
			        // it is dropped here.
			        return new CyAspNodeData( m_name, m_connections, m_type, m_commonOrStub, m_ival, m_cost );
		        }
	        }
        }

        [CyXmlElementName(XML_ELEMENT_NAME)]
        internal class CyAnalogWireParser
        {
            public const string XML_ELEMENT_NAME = "Wire";

	        private CyAnalogNodeParser		m_parent;
            private string					m_name;
	        private bool					m_isCommonOrStub = false;
	        private string					m_asNonBarrier;

            // Constructor
            public CyAnalogWireParser() { }
	
	        /// <summary>
	        /// shared function to pull wire out of map, create if needed, also sets the AsNonBarrier name
	        /// </summary>
	        /// <param name="name"></param>
	        /// <returns></returns>
	        private CyAspEdgeData CtorWire( string name )
	        {
		        CyAspEdgeData wire;	
		        // Wires are shared across all nodes of the chip through the parent's AnalogWires
		        // map, so two nodes naming the same wire get the same CyAspEdgeData object, and
		        // that shared edge is what joins the nodes in the routing graph.
		        if ( !m_parent.AnalogWires.TryGetValue( name, out wire ) )
		        {
			        wire = new CyAspEdgeData( name );
			        m_parent.AnalogWires.Add(name, wire);
		        }
        		
		        // AsNonBarrier is only written when the attribute was present, so a wire seen
		        // first without it keeps a value set by any other Wire element with the same name.
		        if ( m_asNonBarrier != null )
		        {
			        wire.AsNonBarrier = m_asNonBarrier;
		        }

		        return wire;
	        }

            /// <summary>
            /// called by the Mux and Switch parsers in order to attach a connection to this wire
            /// </summary>
            /// <param name="connection"></param>
            public void AddConnection( CyAnalogInfoBase connection )
            {
		        // Called once per Switch or Mux child. Each call looks up the wire by m_name, so
		        // the Name attribute must already be set, which holds because attributes are read
		        // before children.
		        m_parent.AddConnection( CtorWire(m_name), connection );
            }

            /// <summary>
            /// called by the parent Node parser to make the wire
            /// </summary>
	        public void CreateWire()
	        {
		        // A Wire element without a Name attribute leaves m_name null, and using it as the
		        // key for the AnalogWires map throws.
		        m_parent.AddWire( CtorWire(m_name), m_isCommonOrStub );
	        }
		
            /// <summary>
            /// Constructor is called to instantiate the parser.
            /// </summary>
            /// <param name="p">needed for creating components</param>
            /// <param name="r">current xml element to extract info from</param>
            /// <param name="parent">parent to fill in</param>
            protected CyAnalogWireParser(CyXmlParser p, XmlReader r, Object parent)
                : this()
            {
                CyDebug.SuppressUnused(p);
                CyDebug.SuppressUnused(r);
                if ( !(parent is CyAnalogNodeParser) )
                {
                    throw new Exception( string.Format("Unexpected parent '{0}'.",
                                                       parent.GetType().Name) );
                }
		        m_parent = (CyAnalogNodeParser)parent;
	        }

            [CyXmlChildAddedHandler]
            protected bool ChildAddedHandler(CyXmlParser p, Object obj, string element)
            {
                CyDebug.SuppressUnused(p);

                switch ( element )
                {
                    case CyAnalogSwitchParser.XML_ELEMENT_NAME:
				        AddConnection( ((CyAnalogSwitchParser)obj).CreateSwitch() );
				        break;
                    case CyAnalogMuxParser.XML_ELEMENT_NAME:
				        AddConnection( ((CyAnalogMuxParser)obj).CreateMux() );
				        break;
                    default:
                        throw new Exception(string.Format("Unexpected element '{0}'.", element));
                }
                return true;
            }

            [CyXmlAttrMapper]
            public bool AttrHandler(CyXmlParser p, XmlReader r)
            {
                CyDebug.SuppressUnused(p);

	            switch ( r.Name )
	            {
		            case "Name":
			            m_name = r.Value;
			            break;
		            case "IsCommonOrStub":
                        // XmlConvert accepts only "true", "false", "1" or "0" and throws on
                        // anything else, including "True".
                        m_isCommonOrStub = XmlConvert.ToBoolean( r.Value );
			            break;
		            case "AsNonBarrier":
			            m_asNonBarrier = r.Value;
			            break;
		            // Unknown attributes on a wire are ignored as well.
		            default:
			            break;
	            }

                return true;
            }
        }

        [CyXmlElementName(XML_ELEMENT_NAME)]
        internal class CyAnalogSwitchParser
        {
            public const string XML_ELEMENT_NAME = "SwitchInfo";

	        private string		m_blockName;	// BlockName attribute value
	        private string		m_regName;		// RegisterName attribute value
	        /// <summary>
	        /// This stays at -1 when the Bit attribute is absent, and that -1 is passed on
	        /// unchanged to CyAnalogSwitchInfo.
	        /// </summary>
	        private int			m_bit = -1;		// Bit attribute value bit mask

            // Constructor
            public CyAnalogSwitchParser() { }
		
            /// <summary>
            /// Constructor is called to instantiate the parser.
            /// </summary>
            /// <param name="p">needed for creating components</param>
            /// <param name="r">current xml element to extract info from</param>
            /// <param name="parent">parent to fill in</param>
            protected CyAnalogSwitchParser(CyXmlParser p, XmlReader r, Object parent)
                : this()
            {
                CyDebug.SuppressUnused(p);
                CyDebug.SuppressUnused(r);
                if ( !(parent is CyAnalogWireParser) )
                {
                    throw new Exception( string.Format("Unexpected parent '{0}'.",
                                                       parent.GetType().Name) );
                }
            }

	        /// <summary>
	        /// called by the wire parser's ChildAddeHandler to create the object
	        /// and attach it to the appropriate Wire
	        /// </summary>
	        /// <returns></returns>
	        public CyAnalogSwitchInfo CreateSwitch()
	        {
		        // The register key is the block and register names joined by an underscore. For
		        // example, BlockName "SAR0" with RegisterName "CSR1" gives "SAR0_CSR1". A missing
		        // attribute contributes an empty part, so the example would give "SAR0_" when
		        // RegisterName is absent.
		        return new CyAnalogSwitchInfo( m_blockName + "_" + m_regName, m_bit, false );
	        }

            [CyXmlChildAddedHandler]
            protected bool ChildAddedHandler(CyXmlParser p, Object obj, string element)
            {
                CyDebug.SuppressUnused(p);
                CyDebug.SuppressUnused(obj);
                CyDebug.SuppressUnused(element);
                // No children specified for this parser.
                return true;
            }

            [CyXmlAttrMapper]
            public bool AttrHandler(CyXmlParser p, XmlReader r)
            {
                CyDebug.SuppressUnused(p);
                switch ( r.Name )
                {
		            case "BlockName":
			            m_blockName = r.Value;
			            break;
		            case "RegisterName":
			            m_regName = r.Value;
			            break;
                    case "Bit":
			            m_bit = Int32.Parse(r.Value);
			            break;
                    default:
                        throw new Exception(string.Format("Unexpected attribute '{0}'.", r.Name));
                }
                return true;
            }
        }

        [CyXmlElementName(XML_ELEMENT_NAME)]
        internal class CyAnalogMuxParser
        {
            public const string XML_ELEMENT_NAME = "MuxInfo";

	        private string		m_blockName;				// BlockName attribute value
	        private string		m_regName;					// RegisterName attribute value
	        private int			m_bit = -1;					// Bit attribute value bit mask
	        /// <summary>
	        /// Byte.MaxValue marks a missing MuxValue. Because of that, a MuxValue of 255 in the
	        /// XML cannot be told apart from no value at all.
	        /// </summary>
	        private byte		m_muxValue = Byte.MaxValue;	// MuxValue attribute value

            // Constructor
            public CyAnalogMuxParser() { }

	        public CyAnalogMuxInfo CreateMux()
	        {
		        // The key is formed the same way as for switches, block and register names joined
		        // by "_", so a switch and a mux on the same register share one key.
		        return new CyAnalogMuxInfo( m_blockName + "_" + m_regName, m_bit, m_muxValue, false );
	        }

            protected CyAnalogMuxParser(CyXmlParser p, XmlReader r, Object parent)
                : this()
            {
                CyDebug.SuppressUnused(p);
                CyDebug.SuppressUnused(r);
                if ( !(parent is CyAnalogWireParser) )
                {
                    throw new Exception( string.Format("Unexpected parent '{0}'.",
                                                       parent.GetType().Name) );
                }
            }

            [CyXmlChildAddedHandler]
            protected bool ChildAddedHandler(CyXmlParser p, Object obj, string element)
            {
                CyDebug.SuppressUnused(p);
                CyDebug.SuppressUnused(obj);
                CyDebug.SuppressUnused(element);
                // No children specified for this parser.
                return true;
            }

            [CyXmlAttrMapper]
            public bool AttrHandler(CyXmlParser p, XmlReader r)
            {
                CyDebug.SuppressUnused(p);
                switch ( r.Name )
                {
		            case "MuxValue":
			            // Byte.Parse throws on values outside 0 to 255.
			            m_muxValue = Byte.Parse(r.Value);
			            break;
		            case "BlockName":
			            m_blockName = r.Value;
			            break;
		            case "RegisterName":
			            m_regName = r.Value;
			            break;
                    case "Bit":
			            m_bit = Int32.Parse(r.Value);
			            break;
                    default:
                        throw new Exception(string.Format("Unexpected attribute '{0}'.", r.Name));
                }
                return true;
            }
        }
    }
}
