using System;
using System.IO;
using System.Reflection;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The timing analyzer's delays (early:late pairs, CyStaDelay) and the Liberty model it writes a design's
    /// cells with for the timer (CyLibertyGenerator: groups, pins and timing arcs). Internal: called as the
    /// timing models call them, through reflection.
    /// </summary>
    public class P022_TimingModelTests
    {
        static readonly Assembly Fitter = Assembly.Load("NorleNo.Device.FitterPSoC");
        static readonly Type Delay = Fitter.GetType("NorleNo.Device.FitterPSoC.Common.TimingAnalyzer.CyStaDelay", true);
        static readonly Type Liberty = Fitter.GetType("NorleNo.Device.FitterPSoC.Common.TimingAnalyzer.CyLibertyGenerator", true);

        static object D(string earlyLate) { return Activator.CreateInstance(Delay, earlyLate); }
        static object Op(object d, string name, object arg) { return Delay.GetMethod(name).Invoke(d, new[] { arg }); }

        [Fact]
        public void DelaysKeepTheWorstCaseRange()
        {
            Assert.Equal("2.000:5.000", D("5:2").ToString());
            Assert.Equal("12.000:15.000", Op(D("10:12"), "Add", D("2:3")).ToString());
            // the remainder's early bound takes the other's late bound and its late bound the other's early one
            Assert.Equal("7.000:10.000", Op(D("10:12"), "Subtract", D("2:3")).ToString());
            Assert.Equal("0.000:3.000", Op(D("1:5"), "SubtractAndClamp", D("2:3")).ToString());
            Assert.Equal("-4.000:-2.000", Op(D("2:4"), "Scale", -1.0).ToString());
            Assert.Equal("3.000", D("3:3.0000000001").ToString());
        }

        [Fact]
        public void TimingArcsAreWrittenForEarlyAndLateDelays()
        {
            var text = new StringWriter();
            var lib = (ICyLibertyGenerator)Liberty.GetMethod("Create").Invoke(null, new object[] { text });
            MethodInfo arc = Liberty.GetMethod("GenTimingArc", new[] { typeof(ICyLibertyGenerator), typeof(string), typeof(string), Delay, Delay, typeof(string) });
            lib.BeginLibrary("design");
            lib.BeginGroup("cell", "dff");
            lib.BeginGroup("pin", "q");
            arc.Invoke(null, new object[] { lib, "rising_edge", "clk", D("1.5:2.25"), D("1.5:2.25"), null });
            arc.Invoke(null, new object[] { lib, "combinational", "d", D("0.5"), D("0.5"), "positive_unate" });
            lib.EndLibrary();

            string[] lines = text.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("library (design) {", lines[0]);
            Assert.Equal("        pin (q) {", lines[2]);
            // a pair whose early and late differ gives one arc for each; equal ones give one arc
            Assert.Equal(3, Array.FindAll(lines, l => l.Trim() == "timing () {").Length);
            Assert.Equal(new[] { "intrinsic_rise : 1.500;", "intrinsic_rise : 2.250;", "intrinsic_rise : 0.500;" },
                Array.ConvertAll(Array.FindAll(lines, l => l.Contains("intrinsic_rise")), l => l.Trim()));
            Assert.Equal("                timing_sense : positive_unate;", Array.Find(lines, l => l.Contains("timing_sense")));
            Assert.Equal("                related_pin : \"clk\";", Array.Find(lines, l => l.Contains("related_pin")));
            // the library closes every group still open: three arcs, the pin, the cell and itself
            Assert.Equal("}", lines[lines.Length - 1]);
            Assert.Equal(6, Array.FindAll(lines, l => l.Trim() == "}").Length);
        }
    }
}
