/*
 * Tests the switched-capacitor filter component in three ways. P039_Host stands in for the IDE's
 * instance, design and terminal queries with a fixed 24 MHz clock, so the customizer's build step
 * (CustomizeAPIs) and check step (GetDRCs) can run on hand-set parameters. P039_IdeEditTests opens
 * the real parameter editor on an instance from the installed library and reads its coefficient
 * text and response chart. P039_CapacitorMapperTests maps biquads from BiquadMaker to capacitor
 * sets and checks the coefficients those sets give back. The host's Values dictionary is its only
 * parameter store; edits wait in m_pending until CommitParamExprs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using Steema.TeeChart;
using SwitchedCapFilter_v1_10;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// Plays the host's part where the IDE calls the customizer at build and check time (CustomizeAPIs,
    /// GetDRCs): the instance's parameters (text) and a 24 MHz clock on both clock terminals.
    /// </summary>
    public class P039_Host : ICyInstEdit_v1, ICyTerminalQuery_v1, IDralaLixQuery_v1, ICyDRCProviderArgs_v1
    {
        /// <summary>
        /// GetCommittedParam returns the text stored here, so tests set parameters by writing to
        /// this dictionary before calling the customizer; a name that is not a key throws
        /// KeyNotFoundException.
        /// </summary>
        public readonly Dictionary<string, string> Values = new Dictionary<string, string>
        {
            { "INSTANCE_NAME", "Filter_1" }, { "FilterSettings", "" }, { "DisplaySettings", "<Display=16827527>" }, { "Debug", "True" },
            { "ModBitEnabled", "False" }, { "ExternalClock", "False" }, { "FilterTypeLabel", "lp" }, { "SampleRate", "" },
            { "FilterType", "" }, { "PrimaryFrequency", "" }, { "UabClockFreq", "" },
        };
        private readonly Dictionary<string, string> m_pending = new Dictionary<string, string>();

        /// <summary>
        /// Builds FilterSettings as one &lt;name=value&gt; line per setting; for example
        /// ("BAND_PASS", 5, 2) gives &lt;pass_type=BAND_PASS&gt;, &lt;primary_freq=5&gt;,
        /// &lt;secondary_freq=2&gt;, &lt;sampleRateSource=AUTO&gt; and &lt;userSampleRate=100&gt;.
        /// </summary>
        public P039_Host(string passType, double primary, double secondary, string source = "AUTO", double userSampleRate = 100)
        {
            Values["FilterSettings"] = string.Format("<pass_type={0}>\n<primary_freq={1}>\n<secondary_freq={2}>\n<sampleRateSource={3}>\n<userSampleRate={4}>\n",
                passType, primary, secondary, source, userSampleRate);
        }

        public string InstanceName { get { return Values["INSTANCE_NAME"]; } }
        public string ComponentName { get { return "SwitchedCapFilter_v1_10"; } }
        public string SymbolFileName { get { return "SwitchedCapFilter_v1_10.cysym"; } }
        public string DefaultToolTipText { get { return ""; } }
        public string[] Cores { get { return new string[0]; } }
        public bool ContainsParam(string paramName) { return Values.ContainsKey(paramName); }
        public CyCompDevParam GetCommittedParam(string paramName)
        {
            string text = Values[paramName];
            // The same text fills the value, expression and display slots, typed as "String".
            return new CyCompDevParam(paramName, text, "", text, "String", text, "", "", "",
                true, false, false, false, false, 0, text, new string[0]);
        }
        public IEnumerable<string> GetParamNames() { return Values.Keys; }
        public ICyDeviceQuery_v1 DeviceQuery { get { return null; } }
        public IDralaLixQuery_v1 DesignQuery { get { return this; } }
        public ICyVoltageQuery_v1 VoltageQuery { get { return null; } }
        /// <summary>
        /// SetParamExpr only buffers; CommitParamExprs copies every buffered edit into Values and
        /// clears the buffer, so nothing changes before the commit and a later edit to the same
        /// name wins.
        /// </summary>
        public bool SetParamExpr(string paramName, string expr) { m_pending[paramName] = expr; return true; }
        public bool CommitParamExprs()
        {
            foreach (KeyValuePair<string, string> edit in m_pending)
                Values[edit.Key] = edit.Value;
            m_pending.Clear();
            return true;
        }
        public ICyTabbedParamEditor CreateTabbedParamEditor() { return null; }
        public void NotifyWhenDesignUpdates(DralaLixUpdated_v1 callback) { }
        public string CreateDesignPersistantPath(string path) { return path; }

        /// <summary>
        /// Every terminal, whatever its name or index, reports a single 24 MHz clock; the overload
        /// with an instance path forwards here.
        /// </summary>
        public List<CyClockData> GetClockData(string termName, int termIndex) { return new List<CyClockData> { new CyClockData(24, CyClockUnit.MHz) }; }
        public List<CyClockData> GetClockData(string instPath, string termName, int termIndex) { return GetClockData(termName, termIndex); }
        public CyClockData GetSourceClockData(CyClockData clock) { return null; }
        public IEnumerable<string> ClockIDs { get { return new string[0]; } }
        public string GetClockName(string clockId) { return clockId; }
        /// <summary>
        /// 24 with exponent 6 is 24 × 10^6 Hz, matching the terminal clock.
        /// </summary>
        public void GetClockActualFreq(string clockId, out double frequency, out byte exponent) { frequency = 24; exponent = 6; }
        public uint GetClockDivider(string clockId) { return 1; }
        public double GetClockPlusAccuracyPercent(string clockId) { return 0; }
        public ICyInstQuery_v1 InstQueryV1 { get { return this; } }
        public ICyTerminalQuery_v1 TermQueryV1 { get { return this; } }

        public static T Find<T>(Form form, string name) where T : Control
        {
            // Single throws unless exactly one control with this name exists anywhere under the
            // form.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>The gain curve the response chart shows: (frequency, gain) points.</summary>
        public static List<KeyValuePair<double, double>> GainCurve(Form form)
        {
            // The first series of the tcFrequencyDomain chart is taken as the gain, and the curve
            // pairs its X and Y values point by point.
            Steema.TeeChart.Styles.Series gain = Find<TChart>(form, "tcFrequencyDomain").Series.Cast<Steema.TeeChart.Styles.Series>().First();
            return Enumerable.Range(0, gain.Count).Select(i => new KeyValuePair<double, double>(gain.XValues[i], gain.YValues[i])).ToList();
        }
    }

    /// <summary>The customizer's build and check jobs, started on the class marked [CyCompDevCustomizer].</summary>
    [Collection("serial")]
    public class P039_CustomizerTests
    {
        private static CyCustomizer Customizer()
        {
            // The customizer is the one type carrying the attribute; Single fails if there are
            // none or several.
            Type type = typeof(CyCustomizer).Assembly.GetTypes().Single(t => t.IsDefined(typeof(CyCompDevCustomizerAttribute), false));
            return (CyCustomizer)Activator.CreateInstance(type);
        }

        [Fact]
        public void CustomizeAPIsWritesTheCapacitorsAsFractionsOfUnitsAndTheClockDivider()
        {
            P039_Host host = new P039_Host("BAND_PASS", 5, 2);
            // Appends a sampleRate line of 180 to the settings.
            host.Values["FilterSettings"] += "<sampleRate=180>\n";
            // The API customizer gets a copy of Values, so later changes to the host do not reach
            // it.
            var api = new CyAPICustomizer("Filter.c", "Filter_1.c", "", new Dictionary<string, string>(host.Values), CyCustBuildTypeEnum.PROJ_SOURCE);

            Dictionary<string, string> macros = ((ICyAPICustomize_v1)Customizer()).CustomizeAPIs(host, host, new[] { api }).Single().MacroDictionary;

            Assert.Equal("HIGH_Q", macros["FilterTopology"]);
            var caps = new GTCaps();
            foreach (var field in typeof(GTCaps).GetFields())
            {
                // Turns a GTCaps field name into its macro prefix: CPPP becomes GtCppp, CPP
                // becomes GtCpp, CP becomes GtCp, and C1 or CA stay as GtC1 and GtCA.
                string name = "Gt" + field.Name.Replace("PPP", "ppp").Replace("PP", "pp").Replace("CP", "Cp");
                // Each capacitor is written as a numerator over a denominator of 1 or 64, and the
                // quotient is stored back into caps.
                int denominator = int.Parse(macros[name + "Denominator"]);
                Assert.Contains(denominator, new[] { 1, 64 });
                field.SetValue(caps, double.Parse(macros[name + "Numerator"]) / denominator);
            }
            // The written capacitors give back the realised biquad.
            Assert.Equal(double.Parse(macros["UabBiquadDen2"]), caps.XferCoeffsHighQ()[4], 6);
            // 24 MHz / 4 is 6 MHz; dividing by 33 gives about 181.8 kHz, closer to 180 than 32
            // (187.5) or 34 (about 176.5).
            Assert.Equal("33", macros["ClockDivider"]);   // 24 MHz / 4 / 33: the nearest to 180 kHz
        }

        [Fact]
        public void GetDRCsWarnsOfALowOversamplingRatio()
        {
            // A user sample rate of 15 is less than ten times either frequency, 2 or 5.
            P039_Host host = new P039_Host("LOW_PASS", 2, 5, "USER", 15);
            host.Values["FilterSettings"] += "<sampleRate=15>\n";

            List<CyDRCInfo_v1> drcs = Customizer().GetDRCs(host).ToList();

            // Passes if any warning among the results mentions "under 10".
            Assert.Contains(drcs, d => d.Type == CyDRCInfo_v1.CyDRCType_v1.Warning && d.Message.Contains("under 10"));
        }
    }

    /// <summary>
    /// EditParams from the IDE: an instance made from the installation's library (components/) opens its
    /// customizer through the host (CyInst.LaunchInstParamEditor). The editor's instance has no clock
    /// yet, so the filter runs at the sample rate its settings hold (1 MHz).
    /// </summary>
    [Collection("serial")]
    public class P039_IdeEditTests : IDisposable
    {
        private readonly CyApp m_app;
        private readonly CyEditorInstBindContext m_ctx;
        private readonly CyInst m_inst;

        public P039_IdeEditTests()
        {
            // Points the automation executable path at the local file of the assembly holding
            // CyApp, converted from its code base URI.
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            // xUnit builds this class afresh for each test and calls Dispose after it, so every
            // test gets its own app, project, schematic and filter instance.
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            var project = new LanlaToProject("/tmp/p039/p039.cyprj");
            var sch = new CySchematic("Top", project, "/tmp/p039/top.cysch");
            m_ctx = new CyEditorInstBindContext(sch);
            // The component is looked up by name in the project's library, then created with its
            // symbol and inserted into the schematic, so the editor opens on a placed instance.
            CyComponentMaster master = project.Library.GetComponentMaster("SwitchedCapFilter_v1_10", null);
            m_inst = CyInst.Create(master, CyInst.CreateSymbol(master, project), sch, m_ctx);
            sch.InsertInst(m_inst);
        }

        public void Dispose()
        {
            m_app.Dispose();
        }

        private static double GainAt(List<KeyValuePair<double, double>> curve, double frequency)
        {
            // Takes the plotted point nearest to the frequency, with no interpolation.
            return curve.OrderBy(p => Math.Abs(p.Key - frequency)).First().Value;
        }

        private string Param(string name)
        {
            // Reads the committed value as text, for example "20 kHz".
            return Convert.ToString(m_inst.ActiveParams[name].ValueAsObject);
        }

        [Fact]
        public void ALowPassDesignShowsItsCapacitorsAndResponse()
        {
            string coefficients = null;
            List<KeyValuePair<double, double>> curve = null;
            // The values are read inside the editor before ok is clicked, while the editor still
            // shows them.
            P008_ParamEditTests.Edit(m_inst, m_ctx, editor =>
            {
                P039_Host.Find<TextBox>(editor, "textBoxPrimary").Text = "20";
                P039_Host.Find<TextBox>(editor, "textBoxSecondary").Text = "80";
                coefficients = P039_Host.Find<TextBox>(editor, "textBoxCoefficients").Text;
                curve = P039_Host.GainCurve(editor);
                P008_ParamEditTests.Click(editor, "ok");
            });

            Assert.Null(P008_ParamEditTests.Left);
            Assert.Equal("20 kHz", Param("PrimaryFrequency"));
            Assert.Contains("<primary_freq=20>", Param("FilterSettings"));
            Assert.Contains("C1, C2, C3, C4, CP, CPP, CPPP, CA, CB", coefficients);
            Assert.InRange(GainAt(curve, 2), -0.5, 0.5);          // pass band, dB
            Assert.InRange(GainAt(curve, 20), -4, -2);            // corner: -3 dB
            Assert.True(GainAt(curve, 50) < -15);                 // towards the notch at 80 kHz
        }

        [Fact]
        public void ABandPassDesignPeaksAtItsCentre()
        {
            List<KeyValuePair<double, double>> curve = null;
            P008_ParamEditTests.Edit(m_inst, m_ctx, editor =>
            {
                // The combo box index is the enum value of the band-pass type.
                P039_Host.Find<ComboBox>(editor, "comboBoxFilterType").SelectedIndex = (int)CyFilterPass.BAND_PASS;
                P039_Host.Find<TextBox>(editor, "textBoxPrimary").Text = "50";
                P039_Host.Find<TextBox>(editor, "textBoxSecondary").Text = "20";
                curve = P039_Host.GainCurve(editor);
                P008_ParamEditTests.Click(editor, "ok");
            });

            Assert.Equal("bp", Param("FilterTypeLabel"));
            // The peak must lie within 47 to 51 for a centre of 50, and 40 and 60, the edges of a
            // 20-wide band around it, must sit near -3 dB.
            Assert.InRange(curve.OrderByDescending(p => p.Value).First().Key, 47, 51);
            Assert.InRange(GainAt(curve, 40), -4, -2);            // band edges
            Assert.InRange(GainAt(curve, 60), -4, -2);
        }

        [Fact]
        public void ACornerTheCapacitorsCannotReachShowsTheMappersMessage()
        {
            string coefficients = null;
            P008_ParamEditTests.Edit(m_inst, m_ctx, editor =>
            {
                // 0.02 is entered; the coefficient text must explain that the design fails, and
                // cancel must leave PrimaryFrequency at its earlier 10 kHz.
                P039_Host.Find<TextBox>(editor, "textBoxPrimary").Text = "0.02";
                coefficients = P039_Host.Find<TextBox>(editor, "textBoxCoefficients").Text;
                P008_ParamEditTests.Click(editor, "cancel");
            });

            Assert.Contains("The filter cannot be realized.", coefficients);
            Assert.Contains("The capacitors cannot reach this frequency", coefficients);
            Assert.Equal("10 kHz", Param("PrimaryFrequency"));
        }
    }

    /// <summary>The capacitor mapping: realised coefficients, its limits and the modbit band-pass.</summary>
    public class P039_CapacitorMapperTests
    {
        private static List<double> Coefficients(Biquad b)
        {
            b.Normalize();
            b.Reverse();
            // Returns numerator 0 to 2 then denominator 1 and 2; index 3 and 4 are the denominator
            // terms that AssertRoundTrip and the gain check use.
            return new List<double> { b.Num0, b.Num1, b.Num2, b.Den1, b.Den2 };
        }

        // A capacitor step changes a product of two capacitors by at most about 1/64 of its size (its
        // smallest step), so the loop, damping and input products agree within that.
        private static void AssertRoundTrip(List<double> k, List<double> r)
        {
            // Compares the denominator at z = 1 (1 + D1 + D2), then 1 − D2, then N0, the numerator
            // at z = 1 and N0 − N2, each within 1/64; a ratio of 1.01 passes and 1.02 fails.
            Assert.InRange((1 + r[3] + r[4]) / (1 + k[3] + k[4]), 1 - 1 / 64.0, 1 + 1 / 64.0);
            Assert.InRange((1 - r[4]) / (1 - k[4]), 1 - 1 / 64.0, 1 + 1 / 64.0);
            // Numerator errors are scaled by the larger of |N0| and the numerator's value at z =
            // 1.
            double scale = Math.Max(Math.Abs(k[0]), Math.Abs(k[0] + k[1] + k[2]));
            Assert.InRange(Math.Abs(r[0] - k[0]) / scale, 0, 1 / 64.0);
            Assert.InRange(Math.Abs((r[0] + r[1] + r[2]) - (k[0] + k[1] + k[2])) / scale, 0, 1 / 64.0);
            Assert.InRange(Math.Abs((r[0] - r[2]) - (k[0] - k[2])) / scale, 0, 1 / 64.0);
        }

        [Theory]
        [InlineData("LP", 1000, 20000, 100000)]
        [InlineData("LP", 20000, 60000, 400000)]
        [InlineData("HP", 5000, 1000, 100000)]
        [InlineData("BP", 4000, 6000, 150000)]
        [InlineData("BS", 9000, 11000, 200000)]
        public void MappedCapacitorsGiveBackTheCoefficientsWithinTheGrid(string type, double f1, double f2, double fs)
        {
            Biquad b = type == "LP" ? BiquadMaker.MakeLowpass(f1, f2, fs) : type == "HP" ? BiquadMaker.MakeHighpass(f1, f2, fs)
                : type == "BP" ? BiquadMaker.MakeBandpass(f1, f2, fs) : BiquadMaker.MakeBandstop(f1, f2, fs);
            List<double> k = Coefficients(b);
            // Band-pass designs and any with D2 below zero need the high-Q network, so the low-Q
            // mapping is checked only for the others, and only its first result.
            bool highQ = type == "BP" || k[4] < 0;

            foreach (GTCaps caps in new CapacitorMapper().MapCapacitorsLowQ(k).Take(1).Where(c => !highQ))
                AssertRoundTrip(k, caps.XferCoeffsLowQ());
            GTCaps high = new CapacitorMapper().MapCapacitorsHighQ(k)[0];
            AssertRoundTrip(k, high.XferCoeffsHighQ());
            foreach (double c in new[] { high.C1, high.C2, high.C3, high.C4, high.CA, high.CB, high.CP, high.CPP, high.CPPP })
                Assert.Equal(c >= 1 ? Math.Round(c) : Math.Round(c * 64) / 64, c);
        }

        [Fact]
        public void PolesTheLowQNetworkCannotMakeAreRefused()
        {
            List<double> k = Coefficients(BiquadMaker.MakeBandpass(500, 45000, 100000));   // real poles either side of 0: B2 < 0
            Assert.True(k[4] < 0);

            var e = Assert.Throws<CapacitorMapperException>(() => new CapacitorMapper().MapCapacitorsLowQ(k));
            Assert.Contains("low-Q", e.Message);
            // The high-Q mapping must take the same coefficients without throwing.
            new CapacitorMapper().MapCapacitorsHighQ(k);
        }

        [Fact]
        public void TheModbitBandPassKeepsThePolesAndTheCentreGain()
        {
            List<double> k = Coefficients(BiquadMaker.MakeBandpass(4000, 6000, 150000));
            var mapper = new CapacitorMapper();

            GTCaps caps = mapper.ModbitHackHighQ(mapper.MapCapacitorsHighQ(k))[0];

            Assert.Equal(0, caps.CP);
            Assert.Equal(0, caps.CPPP);
            List<double> r = caps.XferCoeffsModbitableBandpass();
            // Denominator terms 3 and 4 match the high-Q transfer, so the poles are unchanged.
            Assert.Equal(caps.XferCoeffsHighQ().Skip(3), r.Skip(3));
            // w is the geometric centre √(4000·6000) ≈ 4899 Hz as radians per sample at 150 kHz,
            // about 0.205.
            double w = 2 * Math.PI * Math.Sqrt(4000 * 6000.0) / 150000;
            double re = r[0] + r[1] * Math.Cos(w) + r[2] * Math.Cos(2 * w), im = r[1] * Math.Sin(w) + r[2] * Math.Sin(2 * w);
            double den = Math.Sqrt(Math.Pow(1 + r[3] * Math.Cos(w) + r[4] * Math.Cos(2 * w), 2) + Math.Pow(r[3] * Math.Sin(w) + r[4] * Math.Sin(2 * w), 2));
            // The gain is |N|/|D| at e^(−jw), built from the cosine and sine sums, and must be
            // within 5% of 1.
            Assert.InRange(Math.Sqrt(re * re + im * im) / den, 0.95, 1.05);
        }
    }
}
