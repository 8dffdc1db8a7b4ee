/*
 * Gathers statistics from a fitter run and turns them into one XML document that is queued as
 * UTF-8 bytes through GarbeRiaTool. CollectDbData copies clock, system and placement settings from
 * the design-wide resource models, and pin and high-voltage switch usage from the mapped chip,
 * into fields. The Record methods add or overwrite the results the fitter reports, and
 * ReportCollectedData only reads those fields, so it must come last. Each optional section is
 * written only when its field is non-null, so parts never collected are left out of the document
 * rather than written empty. Each public entry point returns early when the reporter is disabled,
 * except under a unit test, where data is still gathered and the XML is built but nothing is
 * queued.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using System.IO;
using NorleNo.Device.FitLib.DesignWideResources.Directives;
using System.Xml.Serialization;
using LanmeFen;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Model;
using System.Xml;

namespace NorleNo.Device.FitterPSoC
{

    /// <summary>
    /// Carries CySerializable and a fixed Guid, as each nested record class does; the nested
    /// classes are plain public-field holders, which is what lets XmlSerializer write them without
    /// extra mapping.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [System.Runtime.InteropServices.Guid("C5C092ED-D883-46c1-9ED9-2EECCE98B938")]
    public class CyP3DataReporter
    {
        #region constants

        // xml items
        private const string XML_VERSION = "3";
        private const string CREATOR_VERSION = "creator_version";

        /// <summary>
        /// Name of the document's root element; design_info and fitter_results are written as its
        /// two section children after the header elements.
        /// </summary>
        private const string ROOT_ELEMENT = "fitter_info";

        private const string PRJ_ID = "project_id";
        private const string WKS_ID = "workspace_id";
        private const string SSN_ID = "session_id";
        private const string BLD_ID = "build_id";
        /// <summary>
        /// Element name for the run's time stamp, which ReportCollectedData converts to UTC and
        /// formats with DATE_FORMAT.
        /// </summary>
        private const string BLD_TIME = "build_time";

        private const string DSN_INFO = "design_info";
        // clocks
        private const string CLK_CFG = "clock_cfg";
        private const string PLACE_DIR = "placement_directives";

        private const string FIT_RESULT = "fitter_results";

        private const string RES_USE = "resources_used";

        private const string ROUTE_USE = "routing_usage";
        private const string CHANNELS = "channels";
        private const string SWITCHES = "hv_switches";

        private const string ROUTE_ITER = "router_iterations";

        private const string STA_CLK = "sta_clocks";

        private const string PLACER_USED = "placer";

        /// <summary>
        /// Uses 24-hour HH and no zone suffix, so the text carries no offset and is only meaningful
        /// because ReportCollectedData converts to UTC first.
        /// </summary>
        private const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Tag passed with every queued document to GarbeRiaTool.Queue.
        /// </summary>
        private const string QUEUE_TAG = "Creator_fitter_v3";
        #endregion

        #region constructors
        /// <summary>
        /// Reads CyApp.ReportingLevel once here, so later changes to the app's level do not reach
        /// this reporter. Only the exact string "1" in CYDATATOOL_DISABLE disables it; values such
        /// as "true" or "01" leave it enabled, and the Disabled setter can still change the state
        /// afterwards.
        /// </summary>
        internal CyP3DataReporter(CyPkDB db)
        {
            m_db = db;
            // Channels is the only collection created up front, because RecordRoutingChannelUsage
            // indexes into it directly instead of creating it lazily as the other Record methods
            // do with their lists.
            m_channels = new CyDictionary<string, channel>();
            m_reportingLevel = CyApp.ReportingLevel;

            if (Environment.GetEnvironmentVariable("CYDATATOOL_DISABLE") == "1")
            {
                Disabled = true;
            }
        }

        /// <summary>
        /// Takes an archiver but reads nothing from it, so every field keeps its default: m_db and
        /// m_channels are null, the reporting level is 0 and Disabled is false.
        /// </summary>
        protected CyP3DataReporter(CyArchiver ar)
        {
            NorleNo.Common.Base.CyDebug.SuppressUnused(ar);
        }
        #endregion

        /// <summary>
        /// Checked at the start of every collect and record method and again before queueing;
        /// turning it on does not clear data already gathered.
        /// </summary>
        public bool Disabled
        {
            get { return m_disabled; }
            set { m_disabled = value; }
        }

        #region methods

        /// <summary>
        /// Builds the whole report in memory from the fields filled so far and queues it; timeStamp
        /// is the only value passed in. The early return is skipped under a unit test, so tests get
        /// the XML built even when the reporter is disabled or at a level below 2.
        /// </summary>
        public void ReportCollectedData(DateTime timeStamp)
        {
            if (Disabled || m_reportingLevel < 2)
            {
                if (!CyApp.GetCurrentApp().IsUnitTest)
                {
                    return;
                }
            }
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.Indent = true;

            XmlSerializerNamespaces xmlns = new XmlSerializerNamespaces();
            // Mapping an empty prefix to an empty namespace keeps XmlSerializer from adding its
            // default xsi and xsd namespace declarations to each serialized fragment.
            xmlns.Add("", "");
            string xml;

            using (StringWriter stringWriter = new StringWriter())
            {

                using (XmlWriter writer = XmlWriter.Create(stringWriter, writerSettings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement(ROOT_ELEMENT);
                    // The version attribute on the root marks the layout of the document written
                    // below.
                    writer.WriteAttributeString("version", XML_VERSION);

                    // version number
                    CyApp app = CyApp.GetCurrentApp();
                    if (app != null)
                    {
                        // Written as the numeric version, a space, then the trimmed version text;
                        // the element is skipped entirely when there is no current app.
                        writer.WriteElementString(CREATOR_VERSION, app.AppVersion.ToString() + " " + app.AppVersionText.Trim());
                    }

                    // header info
                    if (m_db.TopProject != null)
                    {
                        // Casts the top project to LanlaToProject to read its data reporter ID, so
                        // a top project of another type throws here. Without a top project the
                        // literal UNKNOWN is written, so project_id is always present.
                        writer.WriteElementString(PRJ_ID, ((LanlaToProject)m_db.TopProject).DataReporterProjectID.ToString());
                    }
                    else
                    {
                        writer.WriteElementString(PRJ_ID, "UNKNOWN");
                    }
                    // Session and build IDs come only from the environment, and their elements are
                    // omitted when the variables are unset; a variable that is set but empty still
                    // writes an empty element.
                    string session = Environment.GetEnvironmentVariable("CY_PC_SESSION_ID");
                    string build = Environment.GetEnvironmentVariable("CY_PC_BUILD_ID");
                    if (session != null)
                    {
                        writer.WriteElementString(SSN_ID, session);
                    }
                    if (build != null)
                    {
                        writer.WriteElementString(BLD_ID, build);
                    }
                    // A stamp of local or unspecified kind is shifted to UTC before formatting: in
                    // a zone two hours ahead of UTC, a local 14:05:09 is written with 12:05:09 as
                    // its time part.
                    writer.WriteElementString(BLD_TIME, timeStamp.ToUniversalTime().ToString(DATE_FORMAT));

                    // design info
                    writer.WriteStartElement(DSN_INFO);

                    // Clocks
                    if (m_clocks != null)
                    {
                        writer.WriteStartElement(CLK_CFG);
                        // Each Serialize call writes one element named after the nested type, here
                        // clock, with one child element per public field, all inside the clock_cfg
                        // wrapper.
                        XmlSerializer ser = new XmlSerializer(typeof(clock), "");

                        foreach (clock aclock in m_clocks)
                        {
                            ser.Serialize(writer, aclock, xmlns);
                        }

                        writer.WriteEndElement();
                    }

                    // system configuration
                    if (m_cfg != null)
                    {
                        XmlSerializer ser = new XmlSerializer(typeof(system_cfg), "");
                        // system_cfg is written directly under design_info without a wrapper
                        // element; fields that stayed null are omitted by the serializer.
                        ser.Serialize(writer, m_cfg, xmlns);
                    }

                    // placement directives
                    if (m_placedirs != null)
                    {
                        writer.WriteStartElement(PLACE_DIR);
                        XmlSerializer ser = new XmlSerializer(typeof(directive), "");

                        foreach (directive dir in m_placedirs)
                        {
                            ser.Serialize(writer, dir, xmlns);
                        }

                        writer.WriteEndElement();
                    }
                    // Closes design_info, so that fitter_results, opened next, is its sibling
                    // under the root rather than its child.
                    writer.WriteEndElement();

                    writer.WriteStartElement(FIT_RESULT);

                    // summary
                    if (m_packingSummary != null)
                    {
                        // Present only after RecordPackingSummary has been called at least once.
                        XmlSerializer ser = new XmlSerializer(typeof(pld_packing_summary), "");
                        ser.Serialize(writer, m_packingSummary, xmlns);
                    }

                    // pin
                    if (m_pinCounts != null)
                    {
                        // Present only after CollectDbData has run at reporting level 2 or higher.
                        XmlSerializer ser = new XmlSerializer(typeof(pinout), "");
                        ser.Serialize(writer, m_pinCounts, xmlns);
                    }


                    // resource usage
                    if (m_resources != null)
                    {
                        // resources_used holds one resource element per RecordResource call, in
                        // call order.
                        writer.WriteStartElement(RES_USE);
                        XmlSerializer ser = new XmlSerializer(typeof(resource), "");

                        foreach (resource res in m_resources)
                        {
                            ser.Serialize(writer, res, xmlns);
                        }

                        writer.WriteEndElement();
                    }

                    // routing info
                    // channels
                    writer.WriteStartElement(ROUTE_USE);
                    // routing_usage is always written, even when empty. The main constructor
                    // creates m_channels, so the channels wrapper normally appears even when no
                    // channel was recorded.
                    if (m_channels != null)
                    {
                        writer.WriteStartElement(CHANNELS);
                        XmlSerializer ser = new XmlSerializer(typeof(channel), "");

                        // Channels are written in the dictionary's enumeration order; busID and
                        // trackOffset become attributes and wires_used becomes a child element.
                        foreach (channel chann in m_channels.Values)
                        {
                            ser.Serialize(writer, chann, xmlns);
                        }
                        writer.WriteEndElement();
                    }

                    // hv switches
                    if (m_switches != null)
                    {
                        writer.WriteStartElement(SWITCHES);
                        XmlSerializer ser = new XmlSerializer(typeof(hv_switch), "");

                        foreach (hv_switch sw in m_switches)
                        {
                            ser.Serialize(writer, sw, xmlns);
                        }
                        writer.WriteEndElement();
                    }

                    // Closes routing_usage and leaves fitter_results open. router_iterations is
                    // always written next and is 0 when RecordRouterIterations was never called.
                    writer.WriteEndElement();

                    // router iterations
                    writer.WriteElementString(ROUTE_ITER, m_routerIterations.ToString());

                    // sta clocks
                    if (m_staClocks != null)
                    {
                        writer.WriteStartElement(STA_CLK);
                        XmlSerializer ser = new XmlSerializer(typeof(sta_clock), "");

                        // sta_clock has only attribute fields, so each entry is an empty element
                        // carrying max_freq and violation.
                        foreach (sta_clock clk in m_staClocks)
                        {
                            ser.Serialize(writer, clk, xmlns);
                        }
                        writer.WriteEndElement();
                    }

                    // Always written as the enum member name; without a RecordUsedPlacer call the
                    // field holds its default, CY_PLACER, the member with value 0.
                    writer.WriteElementString(PLACER_USED, m_usedPlacer.ToString());

                    // Closes fitter_results and then the root; the number of end calls must match
                    // the start calls above, or the document comes out malformed.
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    // The flush is needed before reading the StringWriter, because the XmlWriter
                    // may still hold buffered output until it is flushed or disposed.
                    writer.Flush();
                    xml = stringWriter.ToString();
                }
            }

            // Second gate: the XML above is built under a unit test even when disabled or below
            // level 2, but it is queued only when the reporter is enabled at level 2 or higher.
            if (!Disabled && m_reportingLevel >= 2)
            {
                UTF8Encoding xEncoding = new System.Text.UTF8Encoding();
                // Encodes the finished string as UTF-8 and queues the bytes under QUEUE_TAG.
                GarbeRiaTool.Queue(xEncoding.GetBytes(xml), QUEUE_TAG);
            }
        }

        /// <summary>
        /// Returns null in two ways: with err set when the archiver throws
        /// CySerializationException, or with err still Ok when the stream holds an object of
        /// another type, because of the as cast. Other exception types are not caught here.
        /// </summary>
        public static CyP3DataReporter Deserialize(Stream stream, out CyErr err)
        {
            CyP3DataReporter dr = null;
            err = CyErr.Ok;
            try
            {

                dr = (CyArchiver.CreateAndDeserialize(stream) as CyP3DataReporter);
            }
            catch (CySerializationException ex)
            {
                err = new CyErr(ex);
            }

            return dr;
        }

        /// <summary>
        /// Copies the database-derived sections into fields, so m_db's resource models and mapped
        /// design must already be filled in. Each call replaces the earlier copies. Unlike the
        /// Record methods, it also needs reporting level 2 or higher, even under a unit test.
        /// </summary>
        public void CollectDbData()
        {
            if (Disabled && !CyApp.GetCurrentApp().IsUnitTest)
            {
                return;
            }

            if (m_reportingLevel >= 2)
            {
                CollectClockData();
                CollectSystemCfgData();
                CollectPlaceDirData();
                CollectPinoutData();
                CollectHVSwitchData();
            }
        }

        /// <summary>
        /// Replaces any earlier summary rather than adding to it, so only the last call's four
        /// counts are reported.
        /// </summary>
        public void RecordPackingSummary(int pldCount, int mcCount, int inputCount, int ptermCount)
        {
            if (Disabled && !CyApp.GetCurrentApp().IsUnitTest)
            {
                return;
            }

            m_packingSummary = new pld_packing_summary();
            m_packingSummary.plds = pldCount;
            m_packingSummary.macrocells = mcCount;
            m_packingSummary.inputs = inputCount;
            m_packingSummary.pterms = ptermCount;
        }

        /// <summary>
        /// Appends one entry per call, so recording the same clock twice gives two entries; both
        /// values are kept as the strings given and written as attributes.
        /// </summary>
        public void RecordStaClock(string maxFreq, string violation)
        {
            if (Disabled && !CyApp.GetCurrentApp().IsUnitTest)
            {
                return;
            }

            if (m_staClocks == null)
            {
                m_staClocks = new CyVector<sta_clock>();
            }

            sta_clock sc = new sta_clock();
            sc.max_freq = maxFreq;
            sc.violation = violation;
            m_staClocks.Add(sc);

        }

        /// <summary>
        /// Overwrites the stored count, so the last call wins.
        /// </summary>
        public void RecordRouterIterations(int iterations)
        {
            if (Disabled && !CyApp.GetCurrentApp().IsUnitTest)
            {
                return;
            }

            m_routerIterations = iterations;
        }

        /// <summary>
        /// Member names reach the report through ToString, so renaming a member changes the text
        /// written to the placer element.
        /// </summary>
        [CyTypeMapper]
        [System.Runtime.InteropServices.Guid("B624DB7F-1385-4fff-8347-E70432A7C9F9")]
        public enum CyPlacerAlgorithm
        {
            CY_PLACER,
            SJ_PLACER,
            SJ_PLACER_WITH_CY_PACKER,
            CY_PLACER_FALLBACK,
            CY_PLACER_EXTERNAL,
            CY_PLACER_NONE
        }

        public void RecordUsedPlacer(CyPlacerAlgorithm placer)
        {
            if (Disabled && !CyApp.GetCurrentApp().IsUnitTest)
            {
                return;
            }

            m_usedPlacer = placer;
        }

        /// <summary>
        /// Appends without merging, so recording the same name twice gives two resource entries,
        /// each with its own used and max values.
        /// </summary>
        public void RecordResource(string name, int used, int max)
        {
            if (Disabled && !CyApp.GetCurrentApp().IsUnitTest)
            {
                return;
            }

            if (m_resources == null)
            {
                m_resources = new CyVector<resource>();
            }

            resource res = new resource();
            res.name = name;
            res.used = used;
            res.max = max;
            m_resources.Add(res);
        }

        /// <summary>
        /// Counts one wire per call on the channel identified by bus and track. For example, calls
        /// with (3, 12), (3, 12) and (12, 3) give the channel 3_12 a wires_used of 2 and the
        /// channel 12_3 a wires_used of 1.
        /// </summary>
        public void RecordRoutingChannelUsage(int busID, int trackOffset)
        {
            if (Disabled && !CyApp.GetCurrentApp().IsUnitTest)
            {
                return;
            }

            // The underscore keeps pairs such as (1, 23) and (12, 3) apart, since they map to
            // "1_23" and "12_3" rather than to the same text.
            string key = busID.ToString() + "_" + trackOffset.ToString();
            if (!m_channels.ContainsKey(key))
            {
                channel newchannel = new channel();
                newchannel.busID = busID;
                newchannel.trackOffset = trackOffset;
                m_channels.Add(key, newchannel);
            }

            // A new channel starts with wires_used at 0, so its first call leaves it at 1.
            m_channels[key].wires_used++;
        }
        #endregion

        #region internal methods

        /// <summary>
        /// Builds one clock record per ID in ClockIDs order from the clocks model. When the model
        /// is missing, the list stays empty, and the report still gets an empty clock_cfg element
        /// because the list is non-null.
        /// </summary>
        private void CollectClockData()
        {
            CyP35ClockModel clk = m_db.DWRMgr.GetResourceModel<CyP35ClockModel>(CyResourceType.Clocks);
            m_clocks = new CyVector<clock>();
            if (clk != null)
            {
                foreach (string clockid in clk.ClockIDs)
                {
                    clock c = new clock();
                    c.enabled = clk.GetClockEnabled(clockid);
                    c.can_set_start_on_reset = clk.GetCanSetStartOnReset(clockid);
                    c.start_on_reset = clk.GetStartedOnReset(clockid);
                    c.desired_placement = clk.GetDesiredClockPlacement(clockid);
                    c.actual_placement = clk.GetActualClockPlacement(clockid);
                    c.scope = clk.GetClockScope(clockid);
                    c.derive_type = clk.GetClockDeriveType(clockid);
                    c.desired_period = clk.GetClockDesiredPeriod(clockid);
                    c.actual_period = clk.GetClockActualPeriod(clockid);
                    c.is_divided = clk.GetClockIsDividedClock(clockid);
                    c.divider = clk.GetClockDivider(clockid);
                    c.is_direct_connect = clk.GetClockIsDirectConnect(clockid);
                    c.plus_accuracy = clk.GetClockPlusAccuracyPercent(clockid);
                    c.minus_accuracy = clk.GetClockMinusAccuracyPercent(clockid);
                    c.plus_tolerance = clk.GetClockPlusTolerancePercent(clockid);
                    c.minus_tolerance = clk.GetClockMinusTolerancePercent(clockid);
                    c.check_tolerance = clk.GetClockCheckTolerance(clockid);
                    c.tolerance_used = clk.GetClockIsToleranceUsed(clockid);
                    c.sync_bus = clk.GetClockSyncWithMasterClk(clockid);
                    c.has_source = clk.HasSourceClockID(clockid);

                    c.actual_domain = clk.GetClockDomain(clockid);
                    // When no solved domain comes back, only has_solved_domain is set (to false);
                    // solved_domain and domain_can_be_either keep their defaults, so readers must
                    // check the flag first.
                    CyClockDomainInfo domainInfo = clk.GetClockSolvedDomainInfo(clockid);
                    if (domainInfo != null)
                    {
                        c.has_solved_domain = true;
                        c.solved_domain = domainInfo.Domain;
                        c.domain_can_be_either = domainInfo.DomainCanBeEither;
                    }
                    else
                    {
                        c.has_solved_domain = false;
                    }

                    m_clocks.Add(c);
                }
            }
        }

        /// <summary>
        /// Keeps only the nine listed system keys, matched by exact name, and ignores the others.
        /// Fields whose key is absent stay null and are left out of the XML.
        /// </summary>
        private void CollectSystemCfgData()
        {
            CySystemModel cfg = m_db.DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.System);
            m_cfg = new system_cfg();
            foreach (KeyValuePair<string, CySystemDataInfo> pair in cfg.DataPairs)
            {
                string name = pair.Key;
                CySystemDataInfo data = pair.Value;
                switch (name)
                {
                    case "CYDEV_CONFIGURATION_MODE":
                        m_cfg.cfg_mode = data.Value;
                        break;

                    case "CYDEV_CONFIGURATION_ECC":
                        m_cfg.cfg_ecc = data.Value;
                        break;

                    case "CYDEV_INSTRUCT_CACHE_ENABLED":
                        m_cfg.instruct_cache_enable = data.Value;
                        break;

                    case "CYDEV_ECC_ENABLE":
                        m_cfg.ecc_enable = data.Value;
                        break;

                    case "CYDEV_CONFIG_FASTBOOT_ENABLED":
                        m_cfg.fast_imo_enable = data.Value;
                        break;

                    case "CYDEV_CONFIGURATION_CLEAR_SRAM":
                        m_cfg.cfg_clear_sram = data.Value;
                        break;

                    case "CYDEV_PROTECTION_ENABLE":
                        m_cfg.device_protect_enable = data.Value;
                        break;

                    case "CYDEV_DEBUGGING_XRES":
                        m_cfg.dbg_xres = data.Value;
                        break;

                    case "CYDEV_DEBUGGING_DPS":
                        m_cfg.dbg_dps = data.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// Copies each placement directive's type and value in model order; a missing model leaves
        /// an empty list, which still writes an empty placement_directives element.
        /// </summary>
        private void CollectPlaceDirData()
        {
            CyPlaceDirModel dirs = m_db.DWRMgr.GetResourceModel<CyPlaceDirModel>(CyResourceType.PlaceDir);
            m_placedirs = new CyVector<directive>();
            if (dirs != null)
            {
                foreach (CyPlaceDirective dir in dirs.Directives)
                {
                    directive datadir = new directive();
                    datadir.dir_type = dir.Type;
                    datadir.dir_value = dir.Value;

                    m_placedirs.Add(datadir);
                }
            }
        }

        /// <summary>
        /// Walks every IO box of every present port and counts each used pin once. A pin used for
        /// both input and output counts as digital_io, input only as digital_in, output only as
        /// digital_out, and analog only when no digital side is used; a cell with digital and
        /// analog use counts as digital.
        /// </summary>
        private void CollectPinoutData()
        {
            m_pinCounts = new pinout();
            CyPkChip chip = m_db.MappedDesign.Chip;
            for (int portId = 0; portId < chip.Params.NumPorts; portId++)
            {
                CyPkIOPort port = chip.GetPortAt(portId);
                if (port != null)
                {
                    for (int ioId = 0; ioId < chip.Params.NumIoBoxesPerPort; ioId++)
                    {
                        CyPkIOBox io = port.GetIo(ioId);
                        // Burned boxes and boxes that carry no cell are skipped, so they count in
                        // no category.
                        if (io.Burned == CyPkIOBox.BurnReason.NotBurned && io.IsCarryingCell)
                        {
                            CyPkIOCell cell = io.Carrying as CyPkIOCell;
                            if (cell.IsInputUsed && cell.IsOutputUsed)
                            {
                                m_pinCounts.digital_io++;
                            }
                            else if (cell.IsInputUsed)
                            {
                                m_pinCounts.digital_in++;
                            }
                            else if (cell.IsOutputUsed)
                            {
                                m_pinCounts.digital_out++;
                            }
                            else if (cell.UsesAnalog)
                            {
                                m_pinCounts.analog++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a fresh list and fills it through FindHVSwitchData, beginning at the chip.
        /// </summary>
        private void CollectHVSwitchData()
        {
            m_switches = new CyVector<hv_switch>();
            FindHVSwitchData(m_db.MappedDesign.Chip);
        }

        /// <summary>
        /// Recurses depth-first: a Hod carrier passes each owned carrier down, and a box carrier is
        /// recorded only when it is a CyPkHVSwitch. Other carriers add nothing, and the list
        /// follows the traversal order.
        /// </summary>
        void FindHVSwitchData(NorleNo.Common.Db.DeviceDb.Arch.CyCarrier carrier)
        {
            if (carrier.IsHod)
            {
                foreach (var owned in ((CyHod)carrier).Owned)
                {
                    FindHVSwitchData(owned);
                }
            }
            else if (carrier.IsBox)
            {
                CyPkHVSwitch hv = carrier as CyPkHVSwitch;
                if (hv != null)
                {
                    hv_switch sw = new hv_switch();
                    sw.rowID = hv.Location.RowId;
                    sw.colID = hv.Location.ColId;
                    // The side is stored as the text from SIDE_TO_STRING, so it is written as a
                    // readable attribute rather than a number.
                    sw.side = NorleNo.Common.Db.DeviceDb.Arch.CyLocation.SIDE_TO_STRING(hv.Location.Side);
                    sw.switches_used = hv.SwitchUseCount;
                    m_switches.Add(sw);
                }
            }
        }

        #endregion

        #region external classes

        /// <summary>
        /// One clock's settings as read from the clocks model; solved_domain and
        /// domain_can_be_either are meaningful only when has_solved_domain is true.
        /// </summary>
        [CyTypeMapper]
        [CySerializable]
        [System.Runtime.InteropServices.Guid("2CE19E49-1BF3-4096-B707-6B0280B6238A")]
        public class clock
        {
            public bool enabled;
            public bool can_set_start_on_reset;
            public bool start_on_reset;
            public CyClockPlacement desired_placement;
            public CyClockPlacement actual_placement;
            public CyClockScope scope;
            public CyClockDeriveType derive_type;
            public double desired_period;
            public double actual_period;
            public bool is_divided;
            public uint divider;
            public bool is_direct_connect;
            public double plus_accuracy;
            public double minus_accuracy;
            public double plus_tolerance;
            public double minus_tolerance;
            public bool check_tolerance;
            public bool tolerance_used;
            public bool sync_bus;
            public bool has_source;
            public CyClockDomains actual_domain;
            public bool has_solved_domain;
            public CyClockDomains solved_domain;
            public bool domain_can_be_either;

            public clock()
            {
            }

            protected clock(CyArchiver ar)
            {
                NorleNo.Common.Base.CyDebug.SuppressUnused(ar);
            }
        }

        /// <summary>
        /// Values of the system settings kept by CollectSystemCfgData, stored as the strings the
        /// system model gives; fields whose key was absent stay null.
        /// </summary>
        [CyTypeMapper]
        [CySerializable]
        [System.Runtime.InteropServices.Guid("D915E1EC-ACC1-4445-919E-7BD14303F401")]
        public class system_cfg
        {
            public string cfg_mode;
            public string cfg_ecc;
            public string instruct_cache_enable;
            public string ecc_enable;
            public string fast_imo_enable;
            public string cfg_clear_sram;
            public string device_protect_enable;
            public string dbg_xres;
            public string dbg_dps;

            public system_cfg()
            {
            }

            protected system_cfg(CyArchiver ar)
            {
                NorleNo.Common.Base.CyDebug.SuppressUnused(ar);
            }
        }

        [CyTypeMapper]
        [CySerializable]
        [System.Runtime.InteropServices.Guid("A54DF558-D491-4de4-9D4F-A10C7F1797EB")]
        public class directive
        {
            public CyPlaceDirectiveType dir_type;
            public string dir_value;

            public directive()
            {
            }

            protected directive(CyArchiver ar)
            {
                NorleNo.Common.Base.CyDebug.SuppressUnused(ar);
            }
        }

        /// <summary>
        /// Packing counts, stored exactly as passed to RecordPackingSummary.
        /// </summary>
        [CyTypeMapper]
        [CySerializable]
        [System.Runtime.InteropServices.Guid("550620CA-4742-429a-B3F6-1AD9A5BB1AAF")]
        public class pld_packing_summary
        {
            public int plds;
            public int macrocells;
            public int inputs;
            public int pterms;

            public pld_packing_summary()
            {
            }

            protected pld_packing_summary(CyArchiver ar)
            {
                NorleNo.Common.Base.CyDebug.SuppressUnused(ar);
            }
        }

        /// <summary>
        /// Pin counts by use; CollectPinoutData counts each pin in exactly one of these four
        /// fields.
        /// </summary>
        [CyTypeMapper]
        [CySerializable]
        [System.Runtime.InteropServices.Guid("DA9320E2-164E-43fb-8B79-A463DDD72C0E")]
        public class pinout
        {
            public int digital_in;
            public int digital_out;
            public int digital_io;
            public int analog;

            public pinout()
            {
            }

            protected pinout(CyArchiver ar)
            {
                NorleNo.Common.Base.CyDebug.SuppressUnused(ar);
            }
        }

        /// <summary>
        /// One RecordResource call; used and max are stored as given, with no check that used stays
        /// within max.
        /// </summary>
        [CyTypeMapper]
        [CySerializable]
        [System.Runtime.InteropServices.Guid("D3F9AB6E-A3A7-4b29-81D8-9F938DC71E9B")]
        public class resource
        {
            public string name;
            public int used;
            public int max;

            public resource()
            {
            }

            protected resource(CyArchiver ar)
            {
                NorleNo.Common.Base.CyDebug.SuppressUnused(ar);
            }
        }

        [CyTypeMapper]
        [CySerializable]
        [System.Runtime.InteropServices.Guid("BCBFD8B6-A4E4-4e7b-A8E2-983E6245F282")]
        public class channel
        {
            /// <summary>
            /// Marked as XML attributes so that the bus and track appear on the channel element,
            /// while wires_used is written as a child element.
            /// </summary>
            [XmlAttribute]
            public int busID;
            [XmlAttribute]
            public int trackOffset;
            public int wires_used;

            public channel()
            {
            }

            protected channel(CyArchiver ar)
            {
                NorleNo.Common.Base.CyDebug.SuppressUnused(ar);
            }
        }

        [CyTypeMapper]
        [CySerializable]
        [System.Runtime.InteropServices.Guid("0ABFBB50-5B6C-4c98-BDFD-D41548FD5875")]
        public class hv_switch
        {
            /// <summary>
            /// Row, column and side become attributes locating the switch; switches_used is written
            /// as a child element.
            /// </summary>
            [XmlAttribute]
            public byte rowID;
            [XmlAttribute]
            public byte colID;
            [XmlAttribute]
            public string side;
            public int switches_used;

            public hv_switch()
            {
            }

            protected hv_switch(CyArchiver ar)
            {
                NorleNo.Common.Base.CyDebug.SuppressUnused(ar);
            }
        }

        [CyTypeMapper]
        [CySerializable]
        [System.Runtime.InteropServices.Guid("9EE55F9A-772F-443b-A844-DA4934213351")]
        public class sta_clock
        {
            [XmlAttribute]
            public string max_freq;
            [XmlAttribute]
            public string violation;

            public sta_clock()
            {
            }

            protected sta_clock(CyArchiver ar)
            {
                NorleNo.Common.Base.CyDebug.SuppressUnused(ar);
            }
        }

        #endregion

        #region internal variables
        /// <summary>
        /// Can only be set through the constructor's environment check or the Disabled setter.
        /// </summary>
        private bool m_disabled = false;
        /// <summary>
        /// Copied once at construction; 2 is the lowest level at which data is collected from the
        /// database and the report is queued.
        /// </summary>
        private int m_reportingLevel;
        private CyPkDB m_db;
        private CyVector<clock> m_clocks;
        private system_cfg m_cfg;
        private CyVector<directive> m_placedirs;
        private pld_packing_summary m_packingSummary;
        private pinout m_pinCounts;
        private CyVector<resource> m_resources;
        /// <summary>
        /// Keyed by "busID_trackOffset", so each bus and track pair has exactly one entry.
        /// </summary>
        private CyDictionary<string, channel> m_channels;
        private CyVector<hv_switch> m_switches;
        private CyVector<sta_clock> m_staClocks;
        /// <summary>
        /// Stays 0 unless RecordRouterIterations is called, and is always written to the report.
        /// </summary>
        private int m_routerIterations;
        private CyPlacerAlgorithm m_usedPlacer;
        #endregion
    }
}
