// Written from its callers (part 033): the fit file, the fitter's results that the IDE reads back
// (resource usage, pins), kept as named sections of one XML file.
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitLib.Models
{
    /// <summary>Reads and writes the sections of a fit file; writing one section keeps the others.</summary>
    public class CyFitFile
    {
        private const string ROOT = "FitData";
        private const string SECTION = "Section";
        private const string NAME = "Name";

        protected CyFitFile()
        {
        }

        protected static CyErr WriteToFitFile<T>(string filePath, string section, T value)
        {
            try
            {
                XDocument doc = File.Exists(filePath) ? XDocument.Load(filePath) : new XDocument(new XElement(ROOT));
                XElement old = FindSection(doc, section);
                if (old != null)
                {
                    old.Remove();
                }
                XElement sectionElement = new XElement(SECTION, new XAttribute(NAME, section));
                using (XmlWriter writer = sectionElement.CreateWriter())
                {
                    new DataContractSerializer(typeof(T)).WriteObject(writer, value);
                }
                doc.Root.Add(sectionElement);
                doc.Save(filePath);
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                return new CyErr(e, "Unable to write section {0} of the fit file {1}: {2}", section, filePath, e.Message);
            }
        }

        protected static CyRsltOrErr<T> ReadFromFitFile<T>(string filePath, string section)
        {
            try
            {
                XElement sectionElement = FindSection(XDocument.Load(filePath), section);
                if (sectionElement == null || sectionElement.FirstNode == null)
                {
                    return new CyRsltOrErr<T>(new CyErr("The fit file {0} has no section {1}", filePath, section));
                }
                using (XmlReader reader = ((XElement)sectionElement.FirstNode).CreateReader())
                {
                    return new CyRsltOrErr<T>((T)new DataContractSerializer(typeof(T)).ReadObject(reader));
                }
            }
            catch (Exception e)
            {
                return new CyRsltOrErr<T>(new CyErr(e, "Unable to read section {0} of the fit file {1}: {2}", section, filePath, e.Message));
            }
        }

        private const string CLOCK_DOMAIN_SECTION = "ClockDomain";

        /// <summary>The clock domain the fitter gave each clock (by clock id).</summary>
        public static CyErr WriteClockDomain(string filePath, CyDictionary<string, NorleNo.Common.Db.GarreTec.CyClockDomains> domains)
        {
            return WriteToFitFile(filePath, CLOCK_DOMAIN_SECTION, new System.Collections.Generic.Dictionary<string, NorleNo.Common.Db.GarreTec.CyClockDomains>(domains));
        }

        public static CyRsltOrErr<CyDictionary<string, NorleNo.Common.Db.GarreTec.CyClockDomains>> ReadClockDomain(string filePath)
        {
            CyRsltOrErr<System.Collections.Generic.Dictionary<string, NorleNo.Common.Db.GarreTec.CyClockDomains>> read =
                ReadFromFitFile<System.Collections.Generic.Dictionary<string, NorleNo.Common.Db.GarreTec.CyClockDomains>>(filePath, CLOCK_DOMAIN_SECTION);
            return read.IsOk ? new CyRsltOrErr<CyDictionary<string, NorleNo.Common.Db.GarreTec.CyClockDomains>>(new CyDictionary<string, NorleNo.Common.Db.GarreTec.CyClockDomains>(read.Value))
                : new CyRsltOrErr<CyDictionary<string, NorleNo.Common.Db.GarreTec.CyClockDomains>>(read.Error);
        }

        private static XElement FindSection(XDocument doc, string section)
        {
            foreach (XElement element in doc.Root.Elements(SECTION))
            {
                if ((string)element.Attribute(NAME) == section)
                {
                    return element;
                }
            }
            return null;
        }
    }
}
