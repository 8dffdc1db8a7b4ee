// Written from its callers (022's fitter, bitstream and clock model, 060's project): reads one entry of a file that
// keeps several named entries, as the fit file keeps the fitter's results: an XML document whose root holds
// <Section Name="..."> elements, each the data-contract serialization of one value.
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace NorleNo.Common.Base
{
    public static class CyMultiArchiver
    {
        public const string ROOT = "FitData";
        public const string SECTION = "Section";
        public const string NAME = "Name";

        /// <summary>Reads the entry of that name from the archive in the stream; the error when it has none or it is not a T.</summary>
        public static CyErr ReadEntry<T>(Stream archive, string name, out T value)
        {
            value = default(T);
            try
            {
                XElement entry = FindEntry(XDocument.Load(archive), name);
                if (entry == null || entry.FirstNode == null)
                {
                    return new CyErr("The archive has no entry {0}.", name);
                }
                using (XmlReader reader = ((XElement)entry.FirstNode).CreateReader())
                {
                    value = (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
                }
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                return new CyErr(e, "Unable to read the entry {0}: {1}", name, e.Message);
            }
        }

        /// <summary>Reads the entry of that name from the archive file; the error when the file cannot be read or holds none.</summary>
        public static CyErr GetFileSection<T>(string fileName, string name, out T value)
        {
            value = default(T);
            try
            {
                using (Stream archive = File.OpenRead(fileName))
                {
                    return ReadEntry(archive, name, out value);
                }
            }
            catch (Exception e)
            {
                return new CyErr(e, "Unable to read {0}: {1}", fileName, e.Message);
            }
        }

        /// <summary>The entry element of that name; null when the document has none.</summary>
        public static XElement FindEntry(XDocument doc, string name)
        {
            foreach (XElement element in doc.Root.Elements(SECTION))
            {
                if ((string)element.Attribute(NAME) == name)
                {
                    return element;
                }
            }
            return null;
        }
    }
}
