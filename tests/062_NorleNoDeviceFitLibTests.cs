/*
 * Checks CyClockModel.SolveClocks through a minimal clock and model. Each test clock derives its
 * period from its source's actual period times its divider. A clock with no source uses its own
 * frequency instead. Accuracy is taken from the reference clock. Errors are recorded on the clock
 * and clear its solution. Each test runs inside a console app whose app data lives in a fresh temp
 * directory.
 */
using System;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The clock models' solve (CyClockModel.SolveClocks, which every family's model calls): each clock is solved after
    /// the clock it runs from and takes its accuracy; a missing source or a cycle of sources is the clocks' error. The
    /// families' clock models stand on 008's elaboration, not built yet: the clocks here divide their source.
    /// </summary>
    [Collection("serial")]
    public class P062_ClockSolveTests
    {
        class Clock : CyClockInfo
        {
            public string Error;
            readonly double m_freqMHz;

            /// <summary>
            /// The clock's id and the source id stand in for both the id and the name fields. The
            /// divider and source go through the defaults object.
            /// </summary>
            public Clock(string id, string src, uint divider, double freqMHz = 0, double accuracy = 0)
                : base(id, id, id, accuracy, accuracy, new CyClockInfoDefaults(id, id, true, CyClockScope.SYSTEM_CLOCK,
                    CyClockDeriveType.AUTO, divider, 0, CyFrequency.MHZ_UNIT, src, src, 0, 0), "plus_acc", "minus_acc")
            {
                m_freqMHz = freqMHz;
            }

            protected override void PerformSolve(ICyClockModel model)
            {
                ICyClockInfoQuery src = HasSrcClk ? model.GetClockInfoQueryByID(SrcClkID) : null;
                // For example, IMO at 24 MHz with divider 1 feeds HFCLK with divider 2 at 12 MHz,
                // which feeds SYSCLK with divider 4 at 3 MHz, since the period scales by each
                // divider.
                double period = src != null ? src.ActualPeriod * Divider : new CyFrequency(m_freqMHz, CyFrequency.MHZ_UNIT).ToPeriodfs();
                SetSolution(SrcClkID, SrcClkName, Divider, period, CyClockWaveform.Square);
            }

            protected override void UpdateCalculatedAccuracy(ICyClockModel model)
            {
                SetAccuracyBasedOnRefClk(this, model);
            }

            protected override void SetError(ICyClockModel model, string msg, CyClkSolutionParts partsToClear)
            {
                // The message is kept so tests can read it, and the requested solution parts are
                // cleared, which leaves the actual period at 0.
                Error = msg;
                ClearSolution(partsToClear);
            }

            public override CyClockInfo CloneForEditor()
            {
                return this;
            }
        }

        class Model : CyClockModel<Clock>
        {
            public Model(params Clock[] clocks) : base(null, null)
            {
                foreach (Clock c in clocks)
                {
                    // Clocks are keyed by their Id, the name sources refer to.
                    m_clocks.Add(c.Id, c);
                }
            }

            public override CyClockModel<Clock> CloneForEditor() { return this; }
            public override string DividerSourceClockId { get { return "IMO"; } }
        }

        static void WithApp(Action run)
        {
            // A fresh GUID directory per call keeps the app data of separate runs apart. It is
            // deleted after the run even when the body throws.
            string dir = Path.Combine(Path.GetTempPath(), "p062-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                using (CyApp.CreateConsoleUnattendedApp(new[] { "-.appdatapath", dir }))
                {
                    run();
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void EachClockIsSolvedAfterItsSourceAndTakesItsAccuracy()
        {
            WithApp(() =>
            {
                // Listed sinks first: the solve orders them by their sources.
                var model = new Model(new Clock("SYSCLK", "HFCLK", 4), new Clock("HFCLK", "IMO", 2), new Clock("IMO", null, 1, 24, 2));
                model.SolveClocks();
                // The comparison allows for rounding at 3 decimal places.
                Assert.Equal(new CyFrequency(12, CyFrequency.MHZ_UNIT).ToPeriodfs(), model.GetClockActualPeriod("HFCLK"), 3);
                // Spacing in the frequency text is normalized so only the value and unit are
                // compared.
                Assert.Equal("3 MHz", model.GetClockActualFreq("SYSCLK").ToString().Replace("  ", " ").Trim());
                // IMO's ±2% accuracy carries down the chain to HFCLK and SYSCLK.
                Assert.Equal(2, model.GetClockPlusAccuracyPercent("SYSCLK"));
                Assert.Equal(2, model.GetClockMinusAccuracyPercent("HFCLK"));
            });
        }

        [Fact]
        public void AMissingSourceOrACycleOfSourcesIsTheClocksError()
        {
            WithApp(() =>
            {
                Clock a = new Clock("A", "B", 2), b = new Clock("B", "A", 2), lost = new Clock("LOST", "NOWHERE", 2);
                var model = new Model(a, b, lost, new Clock("IMO", null, 1, 24));
                model.SolveClocks();
                Assert.Contains("cycle [", a.Error);
                // Both clocks in the cycle get the same message. The clock whose source does not
                // exist names both itself and that source, and IMO, outside both faults, still
                // solves.
                Assert.Equal(a.Error, b.Error);
                Assert.Equal(0, model.GetClockActualPeriod("A"));
                Assert.Contains("'NOWHERE' of 'LOST' was not found", lost.Error);
                Assert.Equal(0, model.GetClockActualPeriod("LOST"));
                Assert.NotEqual(0, model.GetClockActualPeriod("IMO"));
            });
        }

        [Fact]
        public void ARemovedClockLeavesTheClocksItFedWithoutASource()
        {
            WithApp(() =>
            {
                Clock hfclk = new Clock("HFCLK", "IMO", 2);
                var model = new Model(hfclk, new Clock("IMO", null, 1, 24));
                model.SolveClocks();
                // Removing a source does not remove the clocks it fed. HFCLK keeps naming IMO,
                // gets the not-found error and loses its period. A second removal of the now
                // unknown id fails.
                Assert.True(model.RemoveClock("IMO").IsOk);
                Assert.False(model.IsKnownClockID("IMO"));
                Assert.Contains("'IMO' of 'HFCLK' was not found", hfclk.Error);
                Assert.Equal(0, model.GetClockActualPeriod("HFCLK"));
                Assert.True(model.RemoveClock("IMO").IsNotOk);
            });
        }
    }
}
