using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml;

namespace NorleNo.Common.Base
{
    /// <summary>The XML element name a type is read from and written as.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public class CyXmlElementNameAttribute : Attribute
    {
        public CyXmlElementNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>The element's attributes are set on the properties of the same name (case ignored).</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public class CyXmlUseDefaultAttrMapperAttribute : Attribute
    {
    }

    /// <summary>Marks the ICyXmlChildContentHandler method that reads a node's child content.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CyXmlChildContentHandlerAttribute : Attribute
    {
    }

    /// <summary>
    /// Reads the child content of a node: one piece per call. True asks for another call, false
    /// ends the node's content.
    /// </summary>
    public interface ICyXmlChildContentHandler
    {
        bool ChildContentHandler(CyXmlParser p, XmlReader r);
    }

    /// <summary>
    /// Builds an object tree from XML: the root element makes an object of the root type through
    /// its parsing constructor (CyXmlParser, XmlReader, object parent); its attributes are mapped
    /// onto properties when the type asks for the default mapper; then its child content handler
    /// reads the content.
    /// </summary>
    public class CyXmlParser
    {
        private readonly Type m_rootType;

        public CyXmlParser(Type rootType, object context)
        {
            m_rootType = rootType;
            Context = context;
        }

        /// <summary>Data the node handlers share, e.g. a value converter.</summary>
        public object Context { get; private set; }

        public object RootNode { get; private set; }

        public void Load(XmlReader r)
        {
            r.MoveToContent();
            RootNode = CreateNode(m_rootType, r, null);
        }

        private object CreateNode(Type type, XmlReader r, object parent)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new Type[] { typeof(CyXmlParser), typeof(XmlReader), typeof(object) }, null);
            if (ctor == null)
            {
                throw new CyXmlDeserializationException(string.Format("{0} has no parsing constructor.", type.Name));
            }
            object node = ctor.Invoke(new object[] { this, r, parent });
            if (type.IsDefined(typeof(CyXmlUseDefaultAttrMapperAttribute), false) && r.HasAttributes)
            {
                MapAttributes(node, r);
            }
            bool empty = r.IsEmptyElement;
            ICyXmlChildContentHandler handler = node as ICyXmlChildContentHandler;
            if (!empty && handler != null)
            {
                while (!r.EOF && handler.ChildContentHandler(this, r))
                {
                }
            }
            return node;
        }

        private static void MapAttributes(object node, XmlReader r)
        {
            for (bool more = r.MoveToFirstAttribute(); more; more = r.MoveToNextAttribute())
            {
                PropertyInfo prop = node.GetType().GetProperty(r.LocalName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
                if (prop != null && prop.CanWrite)
                {
                    TypeConverter cvt = TypeDescriptor.GetConverter(prop.PropertyType);
                    prop.SetValue(node, cvt.ConvertFromInvariantString(r.Value), null);
                }
            }
            r.MoveToElement();
        }
    }
}

namespace NorleNo.Common.Base.Xml
{
    /// <summary>
    /// Keeps the elements a reader does not know, so that writing the object back loses nothing.
    /// </summary>
    public class CyXmlMiscSerializer
    {
        private readonly List<XmlNode> m_nodes = new List<XmlNode>();
        private readonly XmlDocument m_doc = new XmlDocument();

        /// <summary>Takes the node the reader is on and moves past it.</summary>
        public void AddData(XmlReader reader)
        {
            XmlNode node = m_doc.ReadNode(reader);
            if (node != null && node.NodeType == XmlNodeType.Element)
            {
                m_nodes.Add(node);
            }
        }

        public void WriteData(XmlWriter writer)
        {
            foreach (XmlNode node in m_nodes)
            {
                node.WriteTo(writer);
            }
        }
    }
}
