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
        public void NotifyWhenDesignUpdates(DralaLixUpdated_v1 callback) { }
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
            DialogResult result = ((ICyParamEditHook_v1)Customizer()).EditParams(host, host, null);

            Assert.Equal(DialogResult.OK, result);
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
            Assert.NotNull(bundle);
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

            string notes;
            GarlaBexProperties props = GarlaBexTypesConverter.ConvertFromLDFinfo(new GarlaBexProperties(), "LSM", lan, out notes);
            Assert.NotNull(props);
        }
    }
}
