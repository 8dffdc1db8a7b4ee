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

    /// <summary>The child elements a node holds: each type names its element with CyXmlElementName.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public class CyXmlChildTypesAttribute : Attribute
    {
        public CyXmlChildTypesAttribute(params Type[] types)
        {
            Types = types;
        }

        public Type[] Types { get; private set; }
    }

    /// <summary>Marks the static method (CyXmlParser, XmlReader, object parent) that makes a type's node.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CyXmlCreateHandlerAttribute : Attribute
    {
    }

    /// <summary>Marks the ICyXmlAttrMapper method that reads one attribute of a node.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CyXmlAttrMapperAttribute : Attribute
    {
    }

    /// <summary>Marks the ICyXmlChildAddedHandler method that takes a node's child once it is read.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CyXmlChildAddedHandlerAttribute : Attribute
    {
    }

    /// <summary>Marks a create handler's parent argument: the node made for the enclosing element.</summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class CyXmlInheritValAttribute : Attribute
    {
    }

    /// <summary>Reads the attribute the reader is on; false stops reading the node's attributes.</summary>
    public interface ICyXmlAttrMapper
    {
        bool MapXmlAttribute(CyXmlParser p, XmlReader r);
    }

    /// <summary>Takes a child node read from the element childElement; false ends the node's children.</summary>
    public interface ICyXmlChildAddedHandler
    {
        bool ChildAddedHandler(CyXmlParser p, object child, string childElement);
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
    /// its create handler or its parsing constructor (CyXmlParser, XmlReader, object parent); its
    /// attributes go to its attribute mapper, or onto properties when the type asks for the default
    /// mapper; then its child content handler reads the content, or each child element of its child
    /// types is read the same way and handed to its child-added handler. Made with a list of mapped types
    /// instead, the root and each child element is read as the type of the list its name gives. The
    /// attribute mapper and child-added handler are the interfaces' methods, or the methods marked with
    /// their attributes.
    /// </summary>
    public class CyXmlParser
    {
        private readonly Type m_rootType;
        private readonly Type[] m_mappedTypes;

        public CyXmlParser(Type rootType, object context)
        {
            m_rootType = rootType;
            Context = context;
        }

        public CyXmlParser(Type[] mappedTypes, object context)
        {
            m_mappedTypes = mappedTypes;
            Context = context;
        }

        /// <summary>Data the node handlers share, e.g. a value converter.</summary>
        public object Context { get; private set; }

        public object RootNode { get; private set; }

        public void Load(XmlReader r)
        {
            r.MoveToContent();
            Type rootType = m_rootType ?? Array.Find(m_mappedTypes, t => ElementName(t) == r.LocalName);
            if (rootType == null)
            {
                AbortParser(r, string.Format("Unexpected root element '{0}'.", r.LocalName));
            }
            RootNode = CreateNode(rootType, r, null);
        }

        /// <summary>
        /// Stops the parse: throws with the message, placed at the reader's line when the context
        /// is a reader.
        /// </summary>
        public static void AbortParser(object context, string message)
        {
            IXmlLineInfo line = context as IXmlLineInfo;
            if (line != null && line.HasLineInfo())
            {
                message = string.Format("({0},{1}): {2}", line.LineNumber, line.LinePosition, message);
            }
            throw new CyXmlDeserializationException(message);
        }

        /// <summary>
        /// Reads the element the reader is on into a node of the type, and leaves the reader past
        /// the element (or on the element after it that a content handler handed back).
        /// </summary>
        private object CreateNode(Type type, XmlReader r, object parent)
        {
            object node = MakeNode(type, r, parent);
            int depth = r.Depth;
            bool empty = r.IsEmptyElement;
            ICyXmlAttrMapper mapper = node as ICyXmlAttrMapper;
            Func<CyXmlParser, XmlReader, bool> mapAttr = mapper != null ? mapper.MapXmlAttribute
                : MarkedMethod<Func<CyXmlParser, XmlReader, bool>>(node, typeof(CyXmlAttrMapperAttribute));
            if (mapAttr != null && r.HasAttributes)
            {
                for (bool more = r.MoveToFirstAttribute(); more; more = r.MoveToNextAttribute())
                {
                    if (r.NamespaceURI != XmlnsUri && r.NamespaceURI != XsiUri && !mapAttr(this, r))
                    {
                        break;
                    }
                }
                r.MoveToElement();
            }
            else if (type.IsDefined(typeof(CyXmlUseDefaultAttrMapperAttribute), false) && r.HasAttributes)
            {
                MapAttributes(node, r);
            }
            ICyXmlChildContentHandler handler = node as ICyXmlChildContentHandler;
            CyXmlChildTypesAttribute childTypes = (CyXmlChildTypesAttribute)Attribute.GetCustomAttribute(type, typeof(CyXmlChildTypesAttribute), false);
            Type[] childTypeList = childTypes != null ? childTypes.Types : m_mappedTypes;
            if (empty)
            {
                r.Read();
            }
            else if (handler != null)
            {
                while (!r.EOF && handler.ChildContentHandler(this, r))
                {
                }
                SkipToEnd(r, depth);
            }
            else if (childTypeList != null)
            {
                ReadChildren(node, childTypeList, r, depth);
            }
            else
            {
                r.Skip();
            }
            return node;
        }

        private const string XmlnsUri = "http://www.w3.org/2000/xmlns/";
        private const string XsiUri = "http://www.w3.org/2001/XMLSchema-instance";

        private object MakeNode(Type type, XmlReader r, object parent)
        {
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.IsDefined(typeof(CyXmlCreateHandlerAttribute), false))
                {
                    return ((CreateHandlerDel)Delegate.CreateDelegate(typeof(CreateHandlerDel), m))(this, r, parent);
                }
            }
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new Type[] { typeof(CyXmlParser), typeof(XmlReader), typeof(object) }, null);
            if (ctor == null)
            {
                throw new CyXmlDeserializationException(string.Format("{0} has no parsing constructor.", type.Name));
            }
            return ctor.Invoke(new object[] { this, r, parent });
        }

        /// <summary>Reads the child elements of the node's element, each as the child type its name gives.</summary>
        private void ReadChildren(object node, Type[] childTypes, XmlReader r, int depth)
        {
            ICyXmlChildAddedHandler handler = node as ICyXmlChildAddedHandler;
            Func<CyXmlParser, object, string, bool> added = handler != null ? handler.ChildAddedHandler
                : MarkedMethod<Func<CyXmlParser, object, string, bool>>(node, typeof(CyXmlChildAddedHandlerAttribute));
            r.Read();
            while (!r.EOF)
            {
                if (r.NodeType == XmlNodeType.EndElement && r.Depth == depth)
                {
                    r.Read();
                    return;
                }
                if (r.NodeType != XmlNodeType.Element)
                {
                    r.Read();
                    continue;
                }
                if (r.Depth <= depth)
                {
                    return;
                }
                string name = r.LocalName;
                Type childType = Array.Find(childTypes, t => ElementName(t) == name);
                if (childType == null)
                {
                    AbortParser(r, string.Format("Unexpected child element '{0}'.", name));
                }
                object child = CreateNode(childType, r, node);
                if (added != null && !added(this, child, name))
                {
                    SkipToEnd(r, depth);
                    return;
                }
            }
        }

        /// <summary>The node's instance method marked with the attribute, as the delegate; null when none is.</summary>
        private static TDelegate MarkedMethod<TDelegate>(object node, Type attribute) where TDelegate : class
        {
            for (Type t = node.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.IsDefined(attribute, false))
                    {
                        return (TDelegate)(object)Delegate.CreateDelegate(typeof(TDelegate), node, m);
                    }
                }
            }
            return null;
        }

        private static string ElementName(Type type)
        {
            CyXmlElementNameAttribute attr = (CyXmlElementNameAttribute)Attribute.GetCustomAttribute(type, typeof(CyXmlElementNameAttribute), false);
            return attr != null ? attr.Name : type.Name;
        }

        /// <summary>Moves past the end of the element at the depth, unless the reader already left it.</summary>
        private static void SkipToEnd(XmlReader r, int depth)
        {
            while (!r.EOF && r.Depth > depth)
            {
                r.Read();
            }
            if (!r.EOF && r.NodeType == XmlNodeType.EndElement && r.Depth == depth)
            {
                r.Read();
            }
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
