/*
 * Writes the XML form of a static timing report through one XmlWriter. The constructor opens the
 * document with a stylesheet instruction and the root element, then writes project, build time,
 * device and a Condition block. The root stays open while sections and tables are added as nested
 * elements, and Close ends the document.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal class CyStaReportFormatterXml : CyStaReportFormatter
    {
        private XmlWriter XmlWr { get; set; }

        public CyStaReportFormatterXml(TextWriter outputStream, CyPkDB db, CyStaCondition condition)
            : base(outputStream)
        {
            // get the corner data from system data
            Dictionary<string, string> cornerData = GetConditionData(db);

            XmlWr = XmlWriter.Create(OutputStream);
            XmlWr.WriteStartDocument();
            XmlWr.WriteProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\"cystareport.xslt\"");
            // The root element is left open here and is closed by WriteEndDocument in Close, which
            // ends all still-open elements.
            XmlWr.WriteStartElement("stareport", "http://timing.example/xsd/cyp3timingreport");
            if (db.TopProject != null)
            {
                XmlWr.WriteElementString("Project", db.TopProject.VirtualName);
            }
            // Local time, with the K specifier appending the offset from UTC; a time two hours
            // ahead of UTC ends in +02:00.
            string format = "yyyy'-'MM'-'dd'T'HH':'mm':'ssK"; // ISO 8601
            XmlWr.WriteElementString("BuildTime", System.DateTime.Now.ToString(format));
            XmlWr.WriteElementString("Device", db.MappedDesign.Chip.DeviceNode.PartNumber);
            XmlWr.WriteElementString("DeviceRev", db.MappedDesign.Chip.DeviceNode.Revision.ToString());

            XmlWr.WriteStartElement("Condition");
            XmlWr.WriteElementString("Temperature", condition.Temperature.ToString());
            XmlWr.WriteElementString("Voltage", condition.CoreVoltage.ToString());
            XmlWr.WriteElementString("SpeedGrade", Convert.ToString(condition.SpeedGrade));
            foreach (KeyValuePair<string, string> pair in cornerData)
            {
                // Condition keys become element names directly, so each key must be a valid XML
                // name or XmlWriter throws.
                XmlWr.WriteElementString(pair.Key, pair.Value);
            }
            XmlWr.WriteEndElement();
        }

        // ------------------------------------------------------
        public override void BeginSection(String name, String description, int indent)
        {
            XmlWr.WriteStartElement("section");
            XmlWr.WriteAttributeString("name", name);
            // The description element is left out when it is empty or identical to the section
            // name, so the name is not repeated.
            if ((String.IsNullOrEmpty(description) == false) && (description != name))
            {
                XmlWr.WriteElementString("description", description);
            }
        }

        // ------------------------------------------------------
        public override void EndSection(int indent)
        {
            // Closes the most recently opened element, so each call must match a BeginSection and
            // any open table must be ended first; indent has no effect on XML output.
            XmlWr.WriteEndElement();
        }

        // ------------------------------------------------------
        public override void Close()
        {
            // The null check makes repeated Close calls harmless; the XmlWriter is closed before
            // the underlying stream is flushed.
            if (XmlWr != null)
            {
                XmlWr.WriteEndDocument();
                XmlWr.Close();
                XmlWr = null;
                OutputStream.Flush();
            }
        }

        // ------------------------------------------------------
        public override CyTableWriter CreateTableWriter(String tableType, bool allowSubTableTxt)
        {
            // The table writer shares XmlWr, so tables land inside whatever section is open; the
            // sub-table flag is not used here.
            CyTableWriter result = new CyTableWriterXml(XmlWr);
            result.TableType = tableType;
            return result;
        }
    }
}
