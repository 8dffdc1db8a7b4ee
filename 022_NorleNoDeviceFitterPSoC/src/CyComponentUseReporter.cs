// Written from its caller (CyP3Fit: made with the project, silenced by the stats-off option, asked to collect
// and report once the fit is done): which components the project's design uses and how often, queued with
// the usage data (054's GarbeRiaTool) as the fitter's own report is, when the user's reporting level allows it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using LanmeFen;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Device.FitterPSoC
{
    public class CyComponentUseReporter
    {
        private const string XML_VERSION = "3";
        private const string ROOT_ELEMENT = "component_use";
        private const string QUEUE_TAG = "Creator_componentUse_v3";

        private readonly LanlaToProjectPSoCExe m_project;
        private readonly int m_reportingLevel;
        private readonly SortedDictionary<string, int> m_uses = new SortedDictionary<string, int>(StringComparer.Ordinal);

        public CyComponentUseReporter(LanlaToProjectPSoCExe project)
        {
            m_project = project;
            m_reportingLevel = CyApp.ReportingLevel;
            // As the fitter's data reporter: exactly "1" turns reporting off.
            Disabled = Environment.GetEnvironmentVariable("CYDATATOOL_DISABLE") == "1";
        }

        public bool Disabled { get; set; }

        /// <summary>Counts the instances of each component in the project's elaborated design.</summary>
        public void CollectComponentData()
        {
            m_uses.Clear();
            CyBGElaborator elaborator = CyBGElaborator.GetAppPlugin();
            CyElabInfo info = m_project == null || elaborator == null ? null : elaborator.GetElabResultsForProject(m_project);
            if (info == null || info.Design == null)
            {
                return;
            }
            foreach (CyInst inst in info.Design.FindAllElabInsts())
            {
                int count;
                m_uses.TryGetValue(inst.ComponentName, out count);
                m_uses[inst.ComponentName] = count + 1;
            }
        }

        /// <summary>Queues the counts as one XML report; nothing when disabled or below reporting level 2.</summary>
        public void ReportCollectedData()
        {
            if (Disabled || m_reportingLevel < 2)
            {
                return;
            }
            var stringWriter = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(stringWriter, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement(ROOT_ELEMENT);
                writer.WriteAttributeString("version", XML_VERSION);
                if (m_project != null)
                {
                    writer.WriteElementString("project_id", m_project.ProjectID.ToString());
                }
                foreach (KeyValuePair<string, int> use in m_uses)
                {
                    writer.WriteStartElement("component");
                    writer.WriteAttributeString("name", use.Key);
                    writer.WriteAttributeString("count", use.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            GarbeRiaTool.Queue(new UTF8Encoding().GetBytes(stringWriter.ToString()), QUEUE_TAG);
        }
    }
}
