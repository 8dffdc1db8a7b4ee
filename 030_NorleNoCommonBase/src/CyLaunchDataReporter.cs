/*
 * Collects launch, close and debugger-session times for one run of the app, together with machine
 * specs captured when the object is built. It then writes them as one indented XML document and
 * queues the UTF-8 bytes under a fixed tag through LanmeFen.GarbeRiaTool.Queue. Callers set
 * LaunchStTime, LaunchEndTime and CloseTime and call AddToDebuggerTimes for each session before
 * calling ReportCollectedData. The reporting level is read once in the constructor, and a level
 * below 1 makes ReportCollectedData write and queue nothing.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

namespace NorleNo.Common.Base
{
    public class CyLaunchDataReporter
    {
        public CyLaunchDataReporter()
        {
            m_debuggerInfo = new CyVector<debugger_use>();

            // Captured once here, so a later change to CyApp.ReportingLevel does not affect
            // whether this instance reports.
            m_reportingLevel = CyApp.ReportingLevel;

            // Collect machine specs
            m_specs = new machine_specs();
            m_specs.CPUName = LanmeFen.CySystemInfo.CPUDescription;
            m_specs.CPUSpeedInMHZ = LanmeFen.CySystemInfo.CPUSpeed;
            m_specs.RAMInMB = LanmeFen.CySystemInfo.Memory;
            m_specs.OSName = LanmeFen.CySystemInfo.OSName;
            m_specs.OSVersion = LanmeFen.CySystemInfo.OSInfo;
            m_specs.OSLanguage = LanmeFen.CySystemInfo.OSLanguage;
            m_specs.DotNETVersion = LanmeFen.CySystemInfo.ActiveDotNetVersion;
        }

		/// <summary>
		/// Its public fields are what XmlSerializer writes as child elements of each debugger_use
		/// element; open and close already hold UTC text made by AddToDebuggerTimes.
		/// </summary>
		public class debugger_use
		{
			public string open;
			public string close;
			public Guid project_id;
		}

		/// <summary>
		/// Filled once in the constructor and serialized as a single machine_specs element, with
		/// one child element per field.
		/// </summary>
		public class machine_specs
		{
			public string CPUName;
			public UInt32 CPUSpeedInMHZ;
			public UInt64 RAMInMB;
			public string OSName;
			public string OSVersion;
			public string OSLanguage;
			public string DotNETVersion;
		}

        public void ReportCollectedData()
        {

            // Do not report if below reporting level
            if (m_reportingLevel < 1)
            {
                return;
            }

            // Gives 24-hour text to the second with no zone marker, which is why every time is
            // converted to UTC before formatting.
            const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

            const string XML_VERSION = "3";
            const string CREATOR_VERSION = "creator_version";
            const string ROOT_ELT = "launch_close_data";

            const string LAUNCH_ST_TIME = "launch_start_time";
            const string LAUNCH_END_TIME = "launch_end_time";
            const string CLOSE_TIME = "close_time";
            const string DEBUG_TIMES = "debugger_times";
            const string SSN_ID = "session_id";
            const string PRJ_ID = "project_id";

            const string QUEUE_TAG = "Creator_launchClose_v3";

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;

            StringWriter stringWriter = new StringWriter();
            using (XmlWriter w = XmlWriter.Create(stringWriter, settings))
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // An empty prefix mapped to an empty namespace stops XmlSerializer from adding its
                // xsi/xsd namespace declarations to each nested element.
                ns.Add("", "");

                w.WriteStartDocument();

                w.WriteStartElement(ROOT_ELT);
                w.WriteAttributeString("version", XML_VERSION);

                // creator_version is written only when a current app exists; its value is
                // AppVersion, a space, then the trimmed AppVersionText.
                CyApp app = CyApp.GetCurrentApp();
                if (app != null)
                {
                    w.WriteElementString(CREATOR_VERSION, app.AppVersion.ToString() + " " + app.AppVersionText.Trim());
                }

                // Environment variables and machine specs
                string ssnId = Environment.GetEnvironmentVariable("CY_PC_SESSION_ID");
                // The session_id element is left out when the environment variable is not set.
                if (ssnId != null)
                {
                    w.WriteElementString(SSN_ID, ssnId);
                }         

                // Times that were never set are still written, using DateTime's default value.
                w.WriteElementString(LAUNCH_ST_TIME, LaunchStTime.ToUniversalTime().ToString(DATE_FORMAT));
                w.WriteElementString(LAUNCH_END_TIME, LaunchEndTime.ToUniversalTime().ToString(DATE_FORMAT));
                w.WriteElementString(CLOSE_TIME, CloseTime.ToUniversalTime().ToString(DATE_FORMAT));

                // The debugger_times wrapper is written only when at least one session was added;
                // each entry becomes one debugger_use element, in the order it was added.
                if (m_debuggerInfo.Count != 0)
                {
                    w.WriteStartElement(DEBUG_TIMES);

                    XmlSerializer debuggerSerializer = new XmlSerializer(typeof(debugger_use), "");
                    foreach (debugger_use x in m_debuggerInfo)
                    {
                        debuggerSerializer.Serialize(w, x, ns);
                    }

                    w.WriteEndElement();
                }


                XmlSerializer machineSpecsSerializer = new XmlSerializer(typeof(machine_specs), "");
                machineSpecsSerializer.Serialize(w, m_specs, ns);


                // Close out root node
                w.WriteEndElement();

                // Closing flushes the writer, so stringWriter.ToString() below sees the complete
                // document, including the end of the root element.
                w.Close();
                
                UTF8Encoding encoding = new UTF8Encoding();
                LanmeFen.GarbeRiaTool.Queue(encoding.GetBytes(stringWriter.ToString()), QUEUE_TAG);
            }

        }

        /// <summary>
        /// Both times are converted to UTC text now, in the same format the report uses. Entries
        /// are only appended, and nothing checks that endTime follows stTime.
        /// </summary>
        public void AddToDebuggerTimes(DateTime stTime, DateTime endTime, Guid projectID)
        {
            const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

            debugger_use debuggerUse = new debugger_use();

            debuggerUse.open = stTime.ToUniversalTime().ToString(DATE_FORMAT);
            debuggerUse.close = endTime.ToUniversalTime().ToString(DATE_FORMAT);
            debuggerUse.project_id = projectID;

            m_debuggerInfo.Add(debuggerUse);
        }

        public DateTime LaunchStTime
        {
            get { return m_launchStTime; }
            set { m_launchStTime = value; }
        }

        public DateTime LaunchEndTime
        {
            get { return m_launchEndTime; }
            set { m_launchEndTime = value; }
        }

        public DateTime CloseTime
        {
            get { return m_closeTime; }
            set { m_closeTime = value; }
        }

        int m_reportingLevel;

        DateTime m_launchStTime;
        DateTime m_launchEndTime;
        DateTime m_closeTime;

        CyVector<debugger_use> m_debuggerInfo;
        machine_specs m_specs;

    }
}
