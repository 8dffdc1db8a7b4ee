using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using LIN_v5_0;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// Plays the host's part for the LIN customizer: the instance's parameters with the types its
    /// symbol gives them (edits are committed by converting the expression to that type), the
    /// design's clocks and the device, and a tabbed editor that shows the pages and closes.
    /// </summary>
    public class P005_Host : ICyInstEdit_v1, ICyTerminalQuery_v1, IDralaLixQuery_v1, ICyDeviceQuery_v1,
        ICyDRCProviderArgs_v1, ICyProvidedBundleArgs_v1, ICyTabbedParamEditor
    {
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>
        {
            { "INSTANCE_NAME", "LIN_1" }, { "AutoErrorSignal", false }, { "Lin22", true }, { "Lin20", false },
            { "Lin13", false }, { "SaeJ2602", false }, { "Iso17987", false }, { "BusInactivityEnabled", false },
            { "BusInactivityThreshold", (ushort)4000 }, { "BreakThreshold", 11.0 }, { "MultipleInstSupport", false },
            { "InterfaceNumber", (ushort)1 }, { "LINFileSource", (byte)0 }, { "LINFileVersionMaj", (byte)0 },
            { "LINFileVersionMin", (byte)0 }, { "LINFileVersionSub", (byte)0 }, { "BaudRate", (ushort)19200 },
            { "AutoBaudRateSync", false }, { "Frames", "" }, { "Signals", "" }, { "Transparency", (byte)0 },
            { "TlEnabled", false }, { "TlInitialNad", (byte)1 }, { "TlBufLenTx", (ushort)8 }, { "TlBufLenRx", (ushort)8 },
            { "TlBufLenMax", (ushort)8 }, { "TlApiFormat", false }, { "CsEnabled", false }, { "CsSupplierId", (ushort)0x7FFF },
            { "CsFunctionId", (ushort)0xFFFF }, { "CsVariant", (byte)0 }, { "Services01", (byte)0 },
        };
        private readonly Dictionary<string, string> m_pending = new Dictionary<string, string>();
        public uint ClockDivider = 100;
        public readonly List<string> Pages = new List<string>();
        public readonly List<ICyParamEditingControl> Controls = new List<ICyParamEditingControl>();
        public Action<Form> WhileShown;

        public string InstanceName { get { return (string)Values["INSTANCE_NAME"]; } }
        public string ComponentName { get { return "LIN_v5_0"; } }
        public string SymbolFileName { get { return "LIN_v5_0.cysym"; } }
        public string DefaultToolTipText { get { return ""; } }
        public string[] Cores { get { return new string[0]; } }
        public bool ContainsParam(string paramName) { return Values.ContainsKey(paramName); }
        public CyCompDevParam GetCommittedParam(string paramName)
        {
            object value;
            if (!Values.TryGetValue(paramName, out value))
                return null;
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            return new CyCompDevParam(paramName, text, "", text, value.GetType().Name, text, "", "", "",
                true, false, false, false, false, 0, value, new string[0]);
        }
        public IEnumerable<string> GetParamNames() { return Values.Keys; }
        public ICyDeviceQuery_v1 DeviceQuery { get { return this; } }
        public IDralaLixQuery_v1 DesignQuery { get { return this; } }
        public ICyVoltageQuery_v1 VoltageQuery { get { return null; } }

        public bool SetParamExpr(string paramName, string expr) { m_pending[paramName] = expr; return true; }
        public bool CommitParamExprs()
        {
            foreach (KeyValuePair<string, string> edit in m_pending)
                Values[edit.Key] = Convert.ChangeType(edit.Value, Values[edit.Key].GetType(), CultureInfo.InvariantCulture);
            m_pending.Clear();
            return true;
        }
        public ICyTabbedParamEditor CreateTabbedParamEditor() { return this; }
        public DralaLixUpdated_v1 DesignUpdated;
        public void NotifyWhenDesignUpdates(DralaLixUpdated_v1 callback) { DesignUpdated = callback; }
        public string CreateDesignPersistantPath(string path) { return path; }

        public List<CyClockData> GetClockData(string termName, int termIndex) { return new List<CyClockData> { new CyClockData(24, CyClockUnit.MHz) }; }
        public List<CyClockData> GetClockData(string instPath, string termName, int termIndex) { return GetClockData(termName, termIndex); }
        public CyClockData GetSourceClockData(CyClockData clock) { return null; }

        public IEnumerable<string> ClockIDs { get { return new[] { "clk0", "clk1" }; } }
        public string GetClockName(string clockId) { return clockId == "clk1" ? InstanceName + "_IntClk" : "BUS_CLK"; }
        public void GetClockActualFreq(string clockId, out double frequency, out byte exponent) { frequency = 24; exponent = 6; }
        public uint GetClockDivider(string clockId) { return clockId == "clk1" ? ClockDivider : 1; }
        public double GetClockPlusAccuracyPercent(string clockId) { return 0; }

        public bool SiliconRevisionAvailable { get { return false; } }
        public int SiliconRevision { get { return 0; } }
        public bool DeviceFamilyAvailable { get { return true; } }
        public string DeviceFamily { get { return "PSoC4"; } }
        public bool IsPSoC3 { get { return false; } }
        public bool IsPSoC4 { get { return true; } }
        public bool IsPSoC5 { get { return false; } }
        public bool IsTSG4 { get { return false; } }
        public bool PartNumberAvailable { get { return false; } }
        public string PartNumber { get { return ""; } }
        public string Architecture { get { return "PSoC4"; } }
        public string ArchFamilyMember { get { return "PSoC4A"; } }
        public bool JTagIDAvailable { get { return false; } }
        public uint JTagID { get { return 0; } }
        public int GetResourcePinCount(string resource, int blockIndex, string function) { return 0; }
        public IEnumerable<Tuple<string, CyCompDevTermType>> GetPinFixedFunctionConnections(int port, int pin) { return new Tuple<string, CyCompDevTermType>[0]; }
        public int GetFeatureVersion(string feature) { return 1; }
        public int GetFeatureCount(string feature) { return 2; }
        public int GetFeatureCountDie(string feature) { return 2; }
        public int GetFeatureParameter(string feature, string parameter) { return 1; }
        public ICyPSoC3DeviceInfoQuery_v1 PSoC3DeviceInfoQueryV1 { get { return null; } }
        public ICyPSoC4DeviceInfoQuery_v1 PSoC4DeviceInfoQueryV1 { get { return null; } }
        public ICyPSoC5DeviceInfoQuery_v1 PSoC5DeviceInfoQueryV1 { get { return null; } }

        public ICyInstQuery_v1 InstQueryV1 { get { return this; } }
        public ICyTerminalQuery_v1 TermQueryV1 { get { return this; } }
        public ICyInstQuery_v1 InstQuery_v1 { get { return this; } }
        public ICyTerminalQuery_v1 TermQuery_v1 { get { return this; } }
        public string BundleID { get; set; }

        public bool UseBigEditor { get; set; }
        public Func<CyCompDevParam, bool> ParamFilter { get; set; }
        public void AddCustomPage(string title, ICyParamEditingControl control, CyParamExprDelegate paramChanged, params string[] paramNames)
        {
            Pages.Add(title);
            Controls.Add(control);
        }
        public void AddDefaultPage(string title, params string[] paramNames) { Pages.Add(title); }
        public void ShowCustomPage(string title) { }
        public void HideCustomPage(string title) { }
        public void AddControl(Control control) { }
        public DialogResult ShowDialog()
        {
            using (Form form = new Form { Width = 900, Height = 700 })
            {
                TabControl tabs = new TabControl { Dock = DockStyle.Fill };
                for (int i = 0; i < Controls.Count; i++)
                {
                    TabPage page = new TabPage(Pages[i]);
                    page.Controls.Add(Controls[i].DisplayControl);
                    tabs.TabPages.Add(page);
                }
                form.Controls.Add(tabs);
                form.Shown += (s, e) =>
                {
                    foreach (TabPage page in tabs.TabPages)
                    {
                        tabs.SelectedTab = page;
                        Application.DoEvents();
                    }
                    if (WhileShown != null)
                        WhileShown(form);
                    form.DialogResult = DialogResult.OK;
                };
                return form.ShowDialog();
            }
        }

        public void SetFrames(params CyFrameInfo[] frames) { Values["Frames"] = CySerializeDeserializeObject.SerializeObject(frames, true); }
        public void SetSignals(params CySignalInfo[] signals) { Values["Signals"] = CySerializeDeserializeObject.SerializeObject(signals, true); }

        public static string DataFile(string name, [CallerFilePath] string here = "")
        {
            return Path.Combine(Path.GetDirectoryName(here), "data", "005_LINv50", name);
        }
    }

    /// <summary>The jobs the host starts on the class marked [CyCompDevCustomizer].</summary>
    [Collection("serial")]
    public class P005_CustomizerTests
    {
        private static CyCustomizer Customizer()
        {
            Type type = typeof(CyCustomizer).Assembly.GetTypes().Single(t => t.IsDefined(typeof(CyCompDevCustomizerAttribute), false));
            return (CyCustomizer)Activator.CreateInstance(type);
        }

        [Fact]
        public void CustomizeAPIsFillsTheMacrosFromFramesAndSignals()
        {
            P005_Host host = new P005_Host();
            host.SetFrames(new CyFrameInfo("Status", 0, 0x10, 2) { m_direction = CyFrameDirection.SUBSCRIBE });
            host.SetSignals(new CySignalInfo("Speed", 16, CySignalType.SCALAR, 0x10, 0) { m_defaultValue = new[] { 0 } });
            Dictionary<string, string> macros = new Dictionary<string, string>();
            CyAPICustomizer api = new CyAPICustomizer("LIN.c", "LIN_1.c", "", macros, CyCustBuildTypeEnum.PROJ_SOURCE);

            List<CyAPICustomizer> result = Customizer().CustomizeAPIs(host, host, new[] { api }).ToList();

            Assert.Same(api, result.Single());
            Assert.Contains("l_u16 l_u16_rd_Speed", api.MacroDictionary["l_u16_rd"]);
            Assert.DoesNotContain("l_u16_wr_Speed", api.MacroDictionary["l_u16_wr"]);
        }

        [Fact]
        public void EditParamsShowsTheTabsAndWritesAnEditBack()
        {
            P005_Host host = new P005_Host();
            string divider = null, baudRate = null;
            host.WhileShown = form =>
            {
                ((CheckBox)form.Controls.Find("checkBoxBusInactivity", true).Single()).Checked = true;
                host.DesignUpdated(host, host);
                divider = form.Controls.Find("labelDividerField", true).Single().Text;
                baudRate = form.Controls.Find("labelActualBaudRateField", true).Single().Text;
            };
            DialogResult result = ((ICyParamEditHook_v1)Customizer()).EditParams(host, host, null);

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("100", divider);
            Assert.Equal("1500000", baudRate);
            Assert.Equal(true, host.Values["BusInactivityEnabled"]);
            Assert.Equal(new[] { "General", "Bit rate switching", "Frames", "Signals", "Transport layer", "Configuration services", "Built-in mode" }, host.Pages);
        }

        [Fact]
        public void GetDRCsReportsAnUnplacedResponseErrorSignalAndASmallClockDivider()
        {
            P005_Host host = new P005_Host();
            host.Values["AutoErrorSignal"] = true;
            host.Values["AutoBaudRateSync"] = true;
            host.ClockDivider = 50;

            List<CyDRCInfo_v1> drcs = Customizer().GetDRCs(host).ToList();

            Assert.Equal(2, drcs.Count);
            Assert.All(drcs, drc => Assert.Equal(CyDRCInfo_v1.CyDRCType_v1.Error, drc.Type));
            Assert.Contains("Response_Error", drcs[0].Message);
            Assert.Contains("75", drcs[1].Message);
        }

        [Fact]
        public void GetDRCsAcceptsAPlacedResponseErrorSignalAndADividerOf75()
        {
            P005_Host host = new P005_Host();
            host.Values["AutoErrorSignal"] = true;
            host.Values["AutoBaudRateSync"] = true;
            host.ClockDivider = 75;
            host.SetFrames(new CyFrameInfo("Status", 0, 0x10, 1));
            host.SetSignals(new CySignalInfo("RespErr", 1, CySignalType.SCALAR, 0, 0) { m_attribute = CySignalAttribute.RESPONSE_ERROR },
                new CySignalInfo("Other", 8, CySignalType.SCALAR, -1, 0));

            Assert.Empty(Customizer().GetDRCs(host));

            host.SetSignals(new CySignalInfo("RespErr", 1, CySignalType.SCALAR, -1, 0) { m_attribute = CySignalAttribute.RESPONSE_ERROR });
            Assert.Contains("RespErr", Customizer().GetDRCs(host).Single().Message);
        }

        [Fact]
        public void PropertyBundleOfInterfaceOneHoldsTheDesignWideFiles()
        {
            P005_Host host = new P005_Host();
            host.Values["InterfaceNumber"] = (ushort)1;
            host.BundleID = "LIN_IFC1";

            Assert.Equal(new[] { "LIN_IFC1", "LIN" }, Customizer().GetProvidedBundleIDs(host).ToArray());
            CyPropertyBundleData bundle = Customizer().GetPropertyBundle(host);
            Assert.Contains("#include \"LIN_1.h\"", (string)bundle.Values["LIN_DWC_H"]);
            Assert.Contains("LIN_DWC.h", (string)bundle.Values["LIN_DWC_C"]);
            Assert.Equal((ushort)1, bundle.Values["ifcNumber"]);

            host.Values["InterfaceNumber"] = (ushort)2;
            Assert.Equal(new[] { "LIN" }, Customizer().GetProvidedBundleIDs(host).ToArray());
            Assert.False(Customizer().GetPropertyBundle(host).Values.ContainsKey("LIN_DWC_C"));
        }
    }

    /// <summary>Importing an LDF file: lexer, parser, tree walk and conversion into the settings.</summary>
    public class P005_ImportTests
    {
        [Fact]
        public void AnLdfFileIsParsedAndItsSlaveImported()
        {
            object parsed = new object();
            List<GarlaBexFileError> errors = new GarlaBexFileParser().CheckSyntaxAndParse(File.ReadAllText(P005_Host.DataFile("lights.ldf")), GarlaBexFileType.LDF, ref parsed);

            Assert.Empty(errors.Select(e => e.m_message));
            CyLdfLANInfo lan = (CyLdfLANInfo)parsed;
            Assert.Equal("CEM", lan.Master);
            Assert.Equal(new[] { "LSM", "RSM" }, lan.Slaves);
            Assert.Equal(19.2m, lan.LINSpeed);
            Assert.Equal(4, lan.Signals.Count);
            Assert.Equal(3, lan.Frames.Count);

            Assert.Equal(new[] { "LSM", "RSM" }, lan.Signals[0].SubscribedBy);
            Assert.Equal(CyInitValueType.ARRAY, lan.Signals[3].InitValue.Type);
            Assert.Equal(new[] { 0, 8 }, lan.Frames[1].SignalOffset);
            CyLdfNodeInfo lsm = lan.NodesAttributes.Single();
            Assert.Equal(0x4A4F, lsm.ProductId.SupplierId);
            Assert.Equal(new[] { "CEM_Frm1", "LSM_Frm1" }, lsm.ConfigurableFrames.Select(f => f.FrameName));

            string notes;
            GarlaBexProperties props = GarlaBexTypesConverter.ConvertFromLDFinfo(new GarlaBexProperties(), "LSM", lan, out notes);
            Assert.Equal(new[] { "CEM_Frm1", "LSM_Frm1" }, props.m_propertiesFrames.m_frames.Select(f => f.m_name));
            Assert.Equal(CyFrameDirection.SUBSCRIBE, props.m_propertiesFrames.m_frames[0].m_direction);
            Assert.Equal(CySignalAttribute.RESPONSE_ERROR, props.m_propertiesSignals.m_signals.Single(x => x.m_signalName == "LSMerror").m_attribute);
            Assert.Equal((ushort)0x4A4F, props.m_propertiesConfigServices.m_supplierID);
        }

        [Fact]
        public void EverySectionOfALin21DescriptionIsRead()
        {
            object parsed = new object();
            List<GarlaBexFileError> errors = new GarlaBexFileParser().CheckSyntaxAndParse(File.ReadAllText(P005_Host.DataFile("full.ldf")), GarlaBexFileType.LDF, ref parsed);

            Assert.Empty(errors.Select(e => e.m_message));
            CyLdfLANInfo lan = (CyLdfLANInfo)parsed;
            CyLdfEventTriggeredFrameInfo et = lan.EventTriggeredFrames.Single();
            Assert.Equal("Collision", et.CollisionResolvingScheduleTable);
            Assert.Equal(new[] { "LSM_Frm1", "RSM_Frm1" }, et.Frames);
            Assert.Equal(new[] { "LeftIntLightsSwitch" }, lan.NodesAttributes[0].FaultStateSignals);
            Assert.Equal(1000, lan.NodesAttributes[0].N_As_timeout);
            Assert.Null(lan.NodesAttributes[1].ProductId.Variant);
        }

        [Fact]
        public void AnNcfFileIsParsedAndItsNodeImported()
        {
            object parsed = new object();
            List<GarlaBexFileError> errors = new GarlaBexFileParser().CheckSyntaxAndParse(File.ReadAllText(P005_Host.DataFile("lsm.ncf")), GarlaBexFileType.NCF, ref parsed);

            Assert.Empty(errors.Select(e => e.m_message));
            CyNcfNodeInfo node = ((CyNcfInfo)parsed).Nodes.Single();
            Assert.Equal("LSM", node.Name);
            Assert.Equal(new[] { 0xB0, 0xB2 }, node.Diagnostic.SupporSid);
            Assert.Equal("LSMerror", node.StatusManagement.ResponseError);
            Assert.Equal(new[] { CyFrameDirection.PUBLISH, CyFrameDirection.SUBSCRIBE }, node.Frames.Select(f => f.Kind).ToArray());

            string notes;
            GarlaBexProperties props = GarlaBexTypesConverter.ConvertFromNCFinfo(new GarlaBexProperties(), node, out notes);
            Assert.Equal(3, props.m_propertiesSignals.m_signals.Length);
            Assert.Equal(0x10, props.m_propertiesTransportLayer.m_initialNad);
        }

        [Fact]
        public void EverySectionOfAnNcfIsRead()
        {
            object parsed = new object();
            List<GarlaBexFileError> errors = new GarlaBexFileParser().CheckSyntaxAndParse(File.ReadAllText(P005_Host.DataFile("full.ncf")), GarlaBexFileType.NCF, ref parsed);

            Assert.Empty(errors.Select(e => e.m_message));
            CyNcfNodeInfo node = ((CyNcfInfo)parsed).Nodes.Single();
            Assert.Equal(new[] { "9.6", "19.2" }, node.General.Bitrate.Birates);
            Assert.Equal("0x21 0x22", node.Diagnostic.NAD);
            CyNcfFrameInfo frame = node.Frames.Single();
            Assert.Equal("ETF1", frame.EventTriggeredFrame);
            Assert.Equal(32, frame.Signals[0].InitValue.Values.Single());
            Assert.Equal("TempEnc", frame.Signals[0].EncodingName);
            Assert.Equal(new[] { "Temp", "RSMerror" }, node.StatusManagement.FaultStateSignals);
        }

        [Fact]
        public void AnExportedNcfReadsBack()
        {
            object parsed = new object();
            new GarlaBexFileParser().CheckSyntaxAndParse(File.ReadAllText(P005_Host.DataFile("lsm.ncf")), GarlaBexFileType.NCF, ref parsed);
            string notes;
            GarlaBexProperties props = GarlaBexTypesConverter.ConvertFromNCFinfo(new GarlaBexProperties(), ((CyNcfInfo)parsed).Nodes[0], out notes);
            List<string> exportNotes;
            string text = GarlaBexFileParser.ConvertNCFInfoToString(GarlaBexTypesConverter.ConvertToNCFInfo(props, out exportNotes));

            object again = new object();
            Assert.Empty(new GarlaBexFileParser().CheckSyntaxAndParse(text, GarlaBexFileType.NCF, ref again));
            CyNcfNodeInfo node = ((CyNcfInfo)again).Nodes.Single();
            Assert.Equal(new[] { "LSM_Frm1", "CEM_Frm1" }, node.Frames.Select(f => f.Name).ToArray());
            Assert.Equal(new[] { "LeftIntLightsSwitch", "LSMerror" }, node.Frames[0].Signals.Select(x => x.Name).ToArray());
            Assert.Equal("LSMerror", node.StatusManagement.ResponseError);
        }

        private static List<GarlaBexFileError> ParseLdf(string text, out CyLdfLANInfo lan)
        {
            object parsed = new object();
            List<GarlaBexFileError> errors = new GarlaBexFileParser().CheckSyntaxAndParse(text, GarlaBexFileType.LDF, ref parsed);
            lan = (CyLdfLANInfo)parsed;
            return errors;
        }

        private const string Header = "LIN_description_file; LIN_protocol_version = \"2.0\"; LIN_language_version = \"2.0\"; LIN_speed = 19200 kbps;\n" +
            "Nodes { Master: M, 5 ms, 0 ms; Slaves: S; }\n";
        private const string Body = "Signals { a: 8, 0, S, M; r: 1, 0, S, M; }\nFrames { F1: 0x10, S, 2 { a, 0; r, 8; } }\nSchedule_tables { T { F1 delay 10 ms; } }\n";

        [Fact]
        public void LinTwoZeroConfigurableFramesCarryTheirMessageIds()
        {
            CyLdfLANInfo lan;
            Assert.Empty(ParseLdf(Header + Body + "Node_attributes { S { LIN_protocol = \"2.0\"; configured_NAD = 2; product_id = 1, 2; response_error = r;\n" +
                "configurable_frames { F1 = 0x1234; } } }\n" +
                "Event_triggered_frames { E: 0x3A, F1; }", out lan));

            CyLdfNodeInfo node = lan.NodesAttributes.Single();
            Assert.Equal(2, node.ConfiguredNAD);
            Assert.Equal(0x1234, node.ConfigurableFrames.Single().MessageId);
            Assert.Null(node.ProductId.Variant);
            Assert.Equal(new[] { "F1" }, lan.EventTriggeredFrames.Single().Frames);
            Assert.Equal(0x3A, lan.EventTriggeredFrames.Single().Frame_Id);
        }

        [Fact]
        public void AWideResponseErrorSignalAndAnOversizedInitialValueAreRefused()
        {
            CyLdfLANInfo lan;
            List<GarlaBexFileError> errors = ParseLdf(Header + Body + "Node_attributes { S { LIN_protocol = \"2.0\"; configured_NAD = 2; product_id = 1, 2; response_error = a;\n" +
                "configurable_frames { F1 = 1; } } }", out lan);

            Assert.Equal("Response error signal 'a' must have length = 1 bit.", errors.Single().m_message);

            errors = ParseLdf(Header + "Signals { a: 4, 16, S, M; r: 1, 0, S, M; }\nFrames { F1: 0x10, S, 2 { a, 0; r, 8; } }\n" +
                "Schedule_tables { T { F1 delay 10 ms; } }\nNode_attributes { S { LIN_protocol = \"2.0\"; configured_NAD = 2; product_id = 1, 2;\n" +
                "response_error = r; configurable_frames { F1 = 1; } } }", out lan);
            Assert.Equal("The initial value of signal 'a' (frame 'F1') doesn't fit into its size.", errors.Single().m_message);
        }

        [Fact]
        public void MissingSectionsAndSyntaxErrorsAreReportedWithTheirPlace()
        {
            CyLdfLANInfo lan;
            List<GarlaBexFileError> errors = ParseLdf(Header + "Frames { F1: 0x10, S, 1 { a, 0; } }\nSchedule_tables { T { F1 delay 10 ms; } }\n", out lan);
            Assert.Contains("signal_def struct is absent", errors.Select(e => e.m_message));

            errors = ParseLdf(Header + "Signals { a: 8 0, S, M; }\n", out lan);
            GarlaBexFileError error = errors.First(e => e.m_lineNumber > 0);
            Assert.Equal(3, error.m_lineNumber);
        }
    }
}
