/*
 * Exception types thrown while reading serialized XML, all deriving from
 * CyXmlDeserializationException so callers can catch them together. Each type has a parameterless
 * constructor that uses a fixed message from MiroVikResources with depth 0. Each also has a
 * constructor that formats the found and expected values (or type and version) into a resource
 * format string and records the reader depth where the problem was seen.
 */
using System;

namespace NorleNo.Common.Base
{
	/// <summary>
	/// Base of every exception here; it carries only a message.
	/// </summary>
	public class CyXmlDeserializationException : ApplicationException
	{
		public CyXmlDeserializationException(string message) : base (message)
		{
		}
    }

    public class CyXmlUnexpectedElement : CyXmlDeserializationException
    {
        /// <summary>
        /// Reader depth at the failure, or 0 when the parameterless constructor was used.
        /// </summary>
        public int m_depth;
        
        public CyXmlUnexpectedElement() 
            : base( MiroVikResources.XmlUnexpectedElementDefault )
        {
            m_depth = 0;
        }
        
        public CyXmlUnexpectedElement(string found, string expected, int depth)
            : base( String.Format(MiroVikResources.XmlUnexpectedElementCustom, found, expected ) )
        {
            m_depth = depth;
        }
    }
    
	public class CyXmlUnexpectedType : CyXmlDeserializationException
	{
        public int m_depth;
        
        public CyXmlUnexpectedType() 
            : base(MiroVikResources.XmlUnexpectedTypeDefault)
        {
            m_depth = 0;
        }
        
        public CyXmlUnexpectedType(string found, string expected, int depth)
            : base( String.Format ( MiroVikResources.XmlUnexpectedTypeCustom, found, expected ) )
        {

            m_depth = depth;
        }
	}

    public class CyXmlIllFormedVersionException : CyXmlDeserializationException
    {
        public int m_depth;
        
        public CyXmlIllFormedVersionException()
            : base(MiroVikResources.XmlVersionInfoMalformedDefault)
        {
            m_depth = 0;
        }
        
        /// <summary>
        /// Thrown when the version attribute of a type element is present but does not parse as an
        /// integer; the raw text goes into the message.
        /// </summary>
        public CyXmlIllFormedVersionException( string type, string version, int depth )
            :  base( String.Format( MiroVikResources.XmlVersionInfoMalformedCustom, type, version ) )
        {
            m_depth = depth;
        }
    }

	public class CyXmlUnexpectedNodeType : CyXmlDeserializationException
	{
        public int m_depth;
        
        public CyXmlUnexpectedNodeType()
            : base(MiroVikResources.XmlUnexpectedNodeTypeDefault)
        {
            m_depth = 0;
        }
        
        public CyXmlUnexpectedNodeType(string found, string expected, int depth)
            : base(String.Format(MiroVikResources.XmlUnexpectedNodeTypeCustom, found, expected))
        {
            m_depth = depth;

        }

    }

	public class CyXmlUnknownVersion : CyXmlDeserializationException
	{
        public int m_depth;
        
        public CyXmlUnknownVersion()
            : base(MiroVikResources.XmlUnknownVersionDefault)
        {
            m_depth = 0;
        }

        /// <summary>
        /// Thrown when a version number parses but the reading type has no branch for it.
        /// </summary>
        public CyXmlUnknownVersion(string itemType, int version, int depth)
            : base(String.Format(MiroVikResources.XmlUnknownVersionCustom, itemType, version))
        {
            m_depth = depth;
        }

    }

    /// <summary>
    /// Unlike the others, it keeps depth private behind a read-only Depth property. It is thrown
    /// when a type lacks exactly one Guid attribute or its GUID does not map back to it.
    /// </summary>
    public class CyXmlInvalidGuidAttr : CyXmlDeserializationException
    {
        int m_depth;

        public int Depth
        {
            get { return m_depth; }
        }

        public CyXmlInvalidGuidAttr()
            : base(MiroVikResources.XmlInvalidGuidAttributeDefault)
        {
            m_depth = 0;
        }

        public CyXmlInvalidGuidAttr(string itemType, int depth)
            : base(String.Format(MiroVikResources.XmlInvalidGUIDAttributeCustom, itemType))
        {
            m_depth = depth;
        }

    }
}
