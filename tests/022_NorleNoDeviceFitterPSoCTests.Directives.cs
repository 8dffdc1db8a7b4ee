using System;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib.DesignWideResources.Directives;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// Issue 19: the PSoC placement directives as the family's model checks them (the model is internal: made as the
    /// resource factories make it): a signal goes to a UDB's A or B side or an analog global, a component to a fixed
    /// block of a type the chip knows (the legacy Abuf read as OpAmp), written as the fitter reads it.
    /// </summary>
    [Collection("serial")]
    public class P022_PlaceDirectiveTests
    {
        [Fact]
        public void ADirectiveIsCheckedByItsKindAgainstThePSoCsBlocks()
        {
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            using (CyApp.CreateConsoleUnattendedApp(new string[0]))
            {
                var model = (CyPlaceDirModel)Activator.CreateInstance(Type.GetType(
                    "NorleNo.Device.FitterPSoC.Common.DesignWideResources.Directives.CyPkPlaceDirModel, NorleNo.Device.FitterPSoC", true),
                    new object[] { new CyDWRMgr() });
                Func<CyPlaceDirectiveType, string, CyErr> check = (type, value) => model.Validate(new CyPlaceDirective("x", type, value));

                Assert.True(check(CyPlaceDirectiveType.Signal, "U(0,1)A").IsOk);
                Assert.True(check(CyPlaceDirectiveType.Signal, "B(AGL,7)").IsOk);
                Assert.Contains("Malformed force signal spec", check(CyPlaceDirectiveType.Signal, "U(0,1)C").Message);

                Assert.True(check(CyPlaceDirectiveType.Normal, "F(Timer,3)").IsOk);
                Assert.True(check(CyPlaceDirectiveType.Normal, "F(Abuf,0)").IsOk);
                CyErr err = check(CyPlaceDirectiveType.Normal, "F(Widget,0)");   // the form is right, the block type unknown
                Assert.Contains("Malformed fixed function block spec", err.Message);
                Assert.Contains("Timer", err.Message);
                Assert.False(check(CyPlaceDirectiveType.Normal, "U(1)").IsOk);
            }
        }

        /// <summary>
        /// The directives tab as the families' factories make it (062's editor over the PSoC model): a directive the model
        /// refuses shows why on its place; the place the user enters instead is stored and checked again.
        /// </summary>
        [Fact]
        public void APlaceEnteredInTheDirectivesTabIsStoredAndChecked()
        {
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            using (CyApp.CreateConsoleUnattendedApp(new string[0]))
            {
                var mgr = new CyDWRMgr();
                var model = (CyPlaceDirModel)Activator.CreateInstance(Type.GetType(
                    "NorleNo.Device.FitterPSoC.Common.DesignWideResources.Directives.CyPkPlaceDirModel, NorleNo.Device.FitterPSoC", true),
                    new object[] { mgr });
                mgr.AllModels.Add(model);
                mgr.SetAssociatedData(CyResourceDWRKey.PlacementDirectives,
                    new CyDictionary<string, CyResourceEntry> { { "Timer_1", new CyResourceEntry("Normal:F(Widget,0)") } });
                model.ReloadDesign(null);   // the stored directives checked, as when the project's design is read

                using (var editor = (CyPlaceDirEditor)CyPlaceDirEditor.SetupInfo.Item3(mgr, null))
                {
                    CyTableViewRow row = editor.DwrTv.GetRow("Timer_1");
                    CyTableViewCell place = row.Cells[CyPlaceDirEditor.CyPlaceDirTV.ValueColName];
                    Assert.Equal("F(Widget,0)", place.Value);
                    Assert.Contains("Malformed fixed function block spec", place.ErrorText);

                    place.Value = "F(Timer,3)";
                    Assert.Equal("F(Timer,3)", model.Directives.Single().Value);
                    Assert.Equal(string.Empty, editor.DwrTv.GetRow("Timer_1").Cells[CyPlaceDirEditor.CyPlaceDirTV.ValueColName].ErrorText);
                    Assert.True(mgr.IsModified);
                }
            }
        }
    }
}
