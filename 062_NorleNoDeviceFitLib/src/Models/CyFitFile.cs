// Written from its callers (parts 033 and 022): the fit file, the fitter's results that the IDE reads back
// (resource usage, pins, interrupts, DMA, clocks), kept as named sections of one XML file.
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

        private const string InterruptsSection = "Interrupts";
        private const string DmaSection = "DMA";
        private const string ClockSection = "Clocks";
        private const string PinsSection = "Pins";

        protected CyFitFile()
        {
        }

        /// <summary>The interrupt each interrupt instance was placed on, by instance name.</summary>
        public static CyErr WriteInterrupts(string filePath, CyDictionary<string, int> interrupts)
        {
            return WriteToFitFile(filePath, InterruptsSection, new System.Collections.Generic.Dictionary<string, int>(interrupts));
        }

        /// <summary>Each DMA instance's channel and priority, by instance name.</summary>
        public static CyErr WriteDma(string filePath, CyDictionary<string, CyPair<int, int>> dma)
        {
            return WriteToFitFile(filePath, DmaSection, ToPairs(dma));
        }

        /// <summary>Where each clock was placed, by clock name.</summary>
        public static CyErr WriteClock(string filePath, CyDictionary<string, NorleNo.Common.Db.GarreTec.CyClockPlacement> clocks)
        {
            return WriteToFitFile(filePath, ClockSection, new System.Collections.Generic.Dictionary<string, NorleNo.Common.Db.GarreTec.CyClockPlacement>(clocks));
        }

        /// <summary>The pins each pin instance was placed on: by instance, by terminal, the port and the pin.</summary>
        public static CyErr WritePins(string filePath, CyDictionary<string, CyDictionary<string, CyPair<int, int>>> pins)
        {
            var plain = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.KeyValuePair<int, int>>>();
            foreach (var pin in pins)
            {
                plain[pin.Key] = ToPairs(pin.Value);
            }
            return WriteToFitFile(filePath, PinsSection, plain);
        }

        /// <summary>Pairs as the serializer writes them (a key and a value).</summary>
        private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.KeyValuePair<int, int>> ToPairs(CyDictionary<string, CyPair<int, int>> pairs)
        {
            var plain = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.KeyValuePair<int, int>>();
            foreach (var pair in pairs)
            {
                plain[pair.Key] = new System.Collections.Generic.KeyValuePair<int, int>(pair.Value.First, pair.Value.Second);
            }
            return plain;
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
                if (IsArchived(value == null ? typeof(T) : value.GetType()))
                {
                    // A type the project's archiver stores (the fitter's database, the analog routing results) is kept as its archive.
                    using (var stream = new MemoryStream())
                    {
                        CyArchiver.CreateAndSerialize(stream, value);
                        sectionElement.Value = Convert.ToBase64String(stream.ToArray());
                    }
                }
                else
                {
                    using (XmlWriter writer = sectionElement.CreateWriter())
                    {
                        new DataContractSerializer(typeof(T)).WriteObject(writer, value);
                    }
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
                if (!sectionElement.HasElements)
                {
                    // A section of text is an archive (whatever type the caller reads it as).
                    using (var stream = new MemoryStream(Convert.FromBase64String(sectionElement.Value)))
                    {
                        return new CyRsltOrErr<T>((T)CyArchiver.CreateAndDeserialize(stream));
                    }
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

        private const string ELAB_INFO_SECTION = "ElabInfo";

        /// <summary>The design's instances as the fitter elaborated them (the section ElabInfo).</summary>
        public static CyRsltOrErr<NorleNo.Common.Db.GarreTec.CyElabInfoDB> ReadElabInfo(string filePath)
        {
            return ReadFromFitFile<NorleNo.Common.Db.GarreTec.CyElabInfoDB>(filePath, ELAB_INFO_SECTION);
        }

        private static bool IsArchived(Type type)
        {
            return type.IsDefined(typeof(CySerializableAttribute), true);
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
