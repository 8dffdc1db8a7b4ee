using System;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// Issue 19: the PSoC 3/5 clock table (the class is internal: made as its editor makes it): a user's choice of a
    /// clock's domain or placement goes to the editor as a change of that clock; the table's own refresh does not.
    /// </summary>
    [Collection("serial")]
    public class P022_P35ClockTableTests
    {
        [Fact]
        public void AUsersDomainOrPlacementIsReportedForItsClockARefreshIsNot()
        {
            var tv = (NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClockTV)Activator.CreateInstance(Type.GetType(
                "NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks.CyP35ClockTV, NorleNo.Device.FitterPSoC", true));
            var changes = new System.Collections.Generic.List<string>();
            EventHandler<EventArgs> record = (sender, e) =>
            {
                Func<string, object> get = name => e.GetType().GetProperty(name).GetValue(e);
                changes.Add(get("ClockID") + "=" + Convert.ToInt32(get(e.GetType().Name.Contains("Domain") ? "Domain" : "Placement")));
            };
            foreach (string name in new[] { "DomainChanged", "PlacementChanged" })
            {
                System.Reflection.EventInfo ev = tv.GetType().GetEvent(name);
                ev.AddEventHandler(tv, Delegate.CreateDelegate(ev.EventHandlerType, record.Target, record.Method));
            }
            tv.SetupColumns();
            var info = new System.Collections.Generic.Dictionary<string, object>
            {
                { "Color", System.Drawing.Color.Black }, { "CanEditPlacement", true }, { "CanEditDomain", true },
                { "ClockDomain", "Digital" }, { "PlacementColName", "Placed" },
            };
            tv.UpdateData(new[] { new System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.Dictionary<string, object>>("clk1", info) });
            Assert.Empty(changes);   // the table's own refresh

            NorleNo.Common.Base.Controls.CyTableViewRow row = tv.GetRow("clk1");
            row.Cells["ClockDomain"].Value = "Analog";
            row.Cells["PlacementColName"].Value = "UnPlaced";
            Assert.Equal(new[] { "clk1=" + (int)NorleNo.Common.Db.GarreTec.CyClockDomains.Analog,
                "clk1=" + (int)NorleNo.Common.Db.GarreTec.CyClockPlacement.UnPlaced }, changes);
        }
    }

    /// <summary>
    /// Issue 19: the PSoC 4 clock table (internal, made as its editor makes it) shows each clock's domain in a read-only
    /// column of its own, third, between the name and the frequencies; the frequencies are set in a monospace font.
    /// </summary>
    [Collection("serial")]
    public class P022_HobtoClockTableTests
    {
        [Fact]
        public void AClocksDomainShowsReadOnlyBesideItsName()
        {
            var tv = (NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClockTV)Activator.CreateInstance(Type.GetType(
                "NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks.CyHobtoClockTV, NorleNo.Device.FitterPSoC", true), true);
            tv.SetupColumns();
            var info = new System.Collections.Generic.Dictionary<string, object> { { "ClockName", "HFCLK" }, { "ClockDomain", "Digital" } };
            tv.UpdateData(new[] { new System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.Dictionary<string, object>>("hfclk", info) });

            NorleNo.Common.Base.Controls.CyTableViewRow row = tv.GetRow("hfclk");
            Assert.Equal(2, tv.Columns["ClockDomain"].Index);
            Assert.True(tv.Columns["ClockDomain"].Readonly);
            Assert.IsType<NorleNo.Common.Base.Controls.CyTableViewTextCell>(row.Cells["ClockDomain"]);
            Assert.Equal("Digital", row.Cells["ClockDomain"].Value);
            Assert.Equal("HFCLK", row.Cells["ClockName"].Value);
            Assert.Equal(System.Drawing.FontFamily.GenericMonospace.Name, row.Cells["ActualFreq"].Style.Font.FontFamily.Name);
        }
    }
}
