/*
 * Exercises the schematic model and the code around it: undo and redo of shape edits, saving and
 * loading a schematic, parameter validators, finding a component's customizer, the device query
 * over a family, and a library component's parameter editor. Small local classes implement the
 * interfaces the model asks for. P008_Project and P008_BindContext answer for the project,
 * P008_ParamContext resolves parameter names, and the family, series, block and device classes
 * answer for a device catalog. The editor tests drive a real Windows Forms dialog from a timer.
 * WhenShown starts the timer, each tick looks for the shown editor, runs the test's action and
 * closes whatever the action left open, and disposing the returned Shown rethrows any failure. All
 * test classes share the "serial" collection, so xUnit runs none of them in parallel with another.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using Xunit;

namespace NorleNo.Tests
{
    [Collection("serial")]
    public class P008_ModelUndoTests
    {
        /// <summary>
        /// What 026's editor does for a move: the carton's undo object is copied before the move;
        /// undoing puts the shape back where it was, redoing moves it again.
        /// </summary>
        [Fact]
        public void MovingAShapeUndoesAndRedoes()
        {
            // A null project is enough for shape editing; nothing here consults a library or a
            // component manager.
            var sch = new CySchematic("Top", null, "top.cysch");
            CyCrate crate = sch.InsertShape(new CyGdeRectangleShape(new RectangleF(10, 10, 40, 20)));
            // A shape's Tag is its carton. The copy is taken before the move, so it holds the old
            // position, X 10.
            ICyUndoObj before = ((CyCarton)crate.Shape.Tag).UndoObj.CopyForUndo();
            crate.Shape.MoveBy(5, 0);

            // Undoing from the snapshot returns the object that redoes the move.
            ICyUndoObj redo = before.UndoModify(sch);
            // The snapshot gives back the carton it restored, and Assert.Single shows that no
            // second carton was added.
            CyCarton live = ((ICyS3Owner)before).Carton;
            Assert.Equal(10f, live.Shape.EditBounds.X);
            Assert.Single(sch.GetAllSortedCartons(true));

            redo.UndoModify(sch);
            // Redo moves the shape again: 10 plus 5 gives 15.
            Assert.Equal(15f, sch.GetAllSortedCartons(true)[0].Shape.EditBounds.X);
        }

        /// <summary>
        /// Grouping as 026 does it: each original is removed (a Delete step), the group inserted (a
        /// Do step); undoing both, in reverse, brings the originals back and takes the group out.
        /// </summary>
        [Fact]
        public void GroupingShapesUndoesAndRedoes()
        {
            var sch = new CySchematic("Top", null, "top.cysch");
            CyCrate a = sch.InsertShape(new CyGdeRectangleShape(new RectangleF(0, 0, 10, 10)));
            CyCrate b = sch.InsertShape(new CyGdeEllipseShape(new RectangleF(20, 0, 10, 10)));
            // Each original leaves the schematic first, as a Delete step would.
            a.RemoveFromHost(sch);
            b.RemoveFromHost(sch);
            // The group holds clones of the two shapes, not the removed shapes themselves, so a
            // and b remain available to be restored.
            CyCrate group = sch.InsertShape(new CyGdeCompositeShape(new CyShape[] { (CyShape)a.Shape.Clone(), (CyShape)b.Shape.Clone() }));
            Assert.Single(sch.GetAllSortedCartons(true));

            // Undo runs the steps in reverse: the group's insert is undone first, then b's
            // removal, then a's.
            group.UndoInsert(sch);
            b.UndoRemove(sch);
            a.UndoRemove(sch);
            // Shape names are sorted, so the order in which the originals come back does not
            // affect the check.
            Assert.Equal(new[] { a.ShapeName, b.ShapeName }, sch.GetAllSortedCartons(true).Select(c => c.ShapeName).OrderBy(n => n));

            // Redo repeats the steps forward: the originals leave again and the same group carton
            // comes back, which Assert.Same checks.
            a.UndoInsert(sch);
            b.UndoInsert(sch);
            group.UndoRemove(sch);
            Assert.Same(group, sch.GetAllSortedCartons(true).Single());
        }
    }

    [Collection("serial")]
    public class P008_ModelFileTests
    {
        /// <summary>A schematic saved with its shapes loads back with the same shapes, names and places.</summary>
        [Fact]
        public void SchematicShapesSaveAndLoadBack()
        {
            // Each run gets a unique file name in the temp folder, and the finally block deletes
            // the file even when an assertion fails.
            string path = Path.Combine(Path.GetTempPath(), "p008-" + Guid.NewGuid().ToString("N") + ".cysch");
            try
            {
                var sch = new CySchematic("Top", null, path);
                sch.InsertShape(new CyGdeRectangleShape(new RectangleF(10, 20, 30, 40)));
                sch.InsertShape(new CyGdeArcShape(new RectangleF(0, 0, 20, 20), 0, 90));
                CyErr err;
                // If saving fails, err's message becomes the assertion's message.
                Assert.True(sch.Save(path, true, out err), err.Message);

                byte[] md5;
                bool readOnly;
                // Load returns the base model type, which is cast here to the schematic that was
                // saved; md5 and readOnly are not checked.
                var loaded = (CySchematic)CySsModel.Load(path, out md5, out readOnly, out err);
                Assert.True(err.IsOK, err.Message);
                Assert.Equal("Top", loaded.CompName);
                List<CyCarton> cartons = loaded.GetAllSortedCartons(true);
                // Shapes are named Shape_1 and Shape_2 in insertion order, so Shape_1 is the
                // rectangle.
                Assert.Equal(new[] { "Shape_1", "Shape_2" }, cartons.Select(c => c.ShapeName).OrderBy(n => n));
                CyShape rect = cartons.Single(c => c.ShapeName == "Shape_1").Shape;
                Assert.IsType<CyGdeRectangleShape>(rect);
                Assert.Equal(new RectangleF(10, 20, 30, 40), rect.EditBounds);
                // Loading sets each shape's Tag back to its carton, as insertion does.
                Assert.Same(cartons[0], cartons[0].Shape.Tag);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }

    /// <summary>The project, as the project manager (not built) hands it to the model.</summary>
    class P008_Project : ICyComponentManager
    {
        /// <summary>
        /// The type manager is created once per instance, so every caller of the same project
        /// object gets the same one; the parameter test takes its int type from it.
        /// </summary>
        public CyExprTypeMgr AggTypeMgr { get; } = new CyExprTypeMgr("p008");
        public CyLibrary Library { get { return null; } }
        /// <summary>
        /// Each call returns a new, empty selector, and the file name overload ignores its
        /// argument.
        /// </summary>
        public DralaZaelector GetSelector() { return new DralaZaelector(); }
        public DralaZaelector GetSelector(string fileName) { return GetSelector(); }
        public LanlaToProject Project { get { return null; } }
        public string DisplayName { get { return "p008"; } }
        public string VirtualName { get { return null; } }
        public NorleNo.Common.ProjMgmt.Library.ComponentState.DralaZatateMap ComponentStateMap { get { return null; } }
        public IDralaLixTypeCache DesignTypeCache { get { return null; } }
        /// <summary>
        /// This is the only writable member; every other member gives a fixed answer, mostly null.
        /// </summary>
        public bool BatchUpdateInProgress { get; set; }
    }

    class P008_BindContext : CyInstBindContext
    {
        /// <summary>
        /// Each bind context owns its own project, so its AggTypeMgr is the same object on every
        /// call to that context.
        /// </summary>
        readonly P008_Project m_project = new P008_Project();
        public override CyLibrary Library { get { return null; } }
        public override DralaZaelector ComponentSelector { get { return m_project.GetSelector(); } }
        public override CyExprTypeMgr AggTypeMgr { get { return m_project.AggTypeMgr; } }
        public override ICyComponentManager ComponentManager { get { return m_project; } }
        public override string[] ElabInstNamePath { get { return null; } }
    }

    /// <summary>Names resolve to the parameters of the set.</summary>
    class P008_ParamContext : ICyExprContext
    {
        readonly CyParamSet m_params;
        public P008_ParamContext(CyParamSet set) { m_params = set; }

        public CyExprItem Lookup(string name, CyExprTypeMgr typeMgr, out ICyExprContext newCtx)
        {
            // Lookups never switch context, so nested names resolve against the same set.
            newCtx = this;
            // Leading '$' characters are trimmed, so "$Baud" in a validator resolves to the
            // parameter Baud. A name not in the set gives null.
            CyParam p = m_params[name.TrimStart('$')];
            return p == null ? null : p.Value;
        }

        /// <summary>
        /// The context knows no functions and no enum names: a function call returns null and an
        /// enum name is an empty string.
        /// </summary>
        public CyExprItem CallFunction(string name, CyExprTypeMgr typeMgr, params CyExprItem[] args) { return null; }
        public string GetEnumName(string enumType, int enumValue) { return string.Empty; }
    }

    [Collection("serial")]
    public class P008_ParameterTests
    {
        static CyErr Evaluate(string baud)
        {
            var sch = new CySchematic("Top", new P008_Project(), "top.cysch");
            var defs = new CyParamDefSet(sch);
            CyExprTypeMgr types = defs.Project.AggTypeMgr;
            // Baud is an int whose default expression is the text passed in. The validator checks
            // "$Baud <= 20000", and its message puts the value in through `=$Baud`.
            Assert.True(CyParamDef.Create(defs, "Baud", types.IntType, baud, CyParamAttr.None, "Basic", "Misc", "",
                new[] { new CyParamValidator("$Baud <= 20000", "Baud `=$Baud` is too high") }).IsOK);
            var values = new CyParamSet();
            // The value is left null, so the evaluated value comes from the definition's default,
            // the text passed in.
            values.Add(new CyParam(defs["Baud"], null));
            var ctx = new P008_ParamContext(values);
            // The same context is passed for both expression contexts, so validator names resolve
            // through P008_ParamContext.
            return values.EvaluateParams(ctx, ctx, defs, new P008_BindContext());
        }

        /// <summary>A parameter's validator is an expression over the parameters; a failing one reports its message, interpolated.</summary>
        [Fact]
        public void ValidatorReportsAValueOutOfRange()
        {
            // 9600 passes the check; 30000 fails it because 30000 is greater than 20000.
            Assert.True(Evaluate("9600").IsOK);
            CyErr err = Evaluate("30000");
            Assert.True(err.IsNotOK);
            // The reported message has the value filled in and a period added: "Baud 30000 is too
            // high.".
            Assert.Contains("Baud 30000 is too high.", err.Message);
        }
    }
}

namespace P008_Comp_v1_0
{
    /// <summary>A component's customizer, as a component part ships it.</summary>
    [CyCompDevCustomizer]
    public class CyCustomizer : ICyDRCProvider_v1
    {
        /// <summary>
        /// Always yields exactly one DRC, an error with the text "checked", whatever the arguments
        /// are; the test passes null for them.
        /// </summary>
        public IEnumerable<CyDRCInfo_v1> GetDRCs(ICyDRCProviderArgs_v1 args)
        {
            yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, "checked");
        }
    }
}

namespace NorleNo.Tests
{
    [Collection("serial")]
    public class P008_CustomizerTests
    {
        /// <summary>The host finds the component's customizer by its namespace and hands out the hooks it implements.</summary>
        [Fact]
        public void CustomizerOfAComponentIsFoundAndItsHooksHandedOut()
        {
            CyInstCustomizerProvider prv;
            // The lookup goes by the component name P008_Comp_v1_0, which is also the namespace
            // holding CyCustomizer with its CyCompDevCustomizer attribute.
            Assert.True(CyInst.GetCustomizerProvider(new CyCompName("P008_Comp_v1_0"), new P008_BindContext(), out prv).IsOK);
            Assert.True(prv.HasCustomizer);
            Assert.NotNull(prv.GetDRCProvider_v1());
            // CyCustomizer implements only the DRC interface, so no parameter edit hook is handed
            // out.
            Assert.Null(prv.GetParamEditHook_v1());
            Assert.Equal("checked", prv.GetDRCProvider_v1().GetDRCs(null).Single().Message);

            // A name with no customizer still gives an ok result; HasCustomizer simply reports
            // false.
            Assert.True(CyInst.GetCustomizerProvider(new CyCompName("P008_None_v1_0"), new P008_BindContext(), out prv).IsOK);
            Assert.False(prv.HasCustomizer);
        }
    }
}

namespace NorleNo.Tests
{
    using NorleNo.Common.Db.DeviceDb.Catalog;

    /// <summary>The device catalog's answers, as the catalog (not built) hands them in.</summary>
    class P008_Family : ICyDcMarketingFamily
    {
        public string Name { get { return "PSoC 4100"; } }
        public string LegacyName { get { return "PSoC4"; } }
        /// <summary>
        /// Series is a public list that the test fills, and MarketingSeries exposes that same list.
        /// </summary>
        public List<ICyDcMarketingSeries> Series = new List<ICyDcMarketingSeries>();
        public IEnumerable<ICyDcMarketingSeries> MarketingSeries { get { return Series; } }
    }

    class P008_Series : ICyDcMarketingSeries
    {
        public string Name { get; set; }
        public ICyDcMarketingFamily MarketingFamily { get; set; }
        public ICyDcDevice DefaultDevice { get; set; }
        /// <summary>
        /// A series counts as having devices exactly when a default device is set.
        /// </summary>
        public bool HasValidDevices { get { return DefaultDevice != null; } }
        public bool SupportsComponentWhitelist { get { return false; } }
    }

    class P008_IpBlock : ICyHardwareIPBlock, ICyDcIpBlocks
    {
        public int Version { get; set; }
        /// <summary>
        /// Fixed answers: one device, one hardware block, and instance number 0.
        /// </summary>
        public int DeviceCount { get { return 1; } }
        public int HwCount { get { return 1; } }
        public string GetParameterValue(string parameter) { return string.Empty; }
        public string GetParameterValueDie(string parameter) { return string.Empty; }
        public IEnumerable<int> InstanceNumbers { get { return new[] { 0 }; } }
        /// <summary>
        /// Whatever feature is asked for, the block answers with itself, so every feature reports
        /// this block's Version.
        /// </summary>
        public ICyHardwareIPBlock GetIPBlockInfo(string feature) { return this; }
    }

    class P008_Device : ICyDcDevice
    {
        public ICyDcIpBlocks IpBlocks { get; set; }
        public ICyDcMarketingSeries MarketingSeries { get; set; }
        public CyDcDeviceParams DeviceParams { get { return null; } }
        public bool IsPSoC3 { get { return false; } }
        public bool IsPSoC5 { get { return false; } }
        /// <summary>
        /// Of the three family checks, only this method form returns true.
        /// </summary>
        public bool IsPSoC4() { return true; }
        public CyDcResource GetResource(CyDevCatRsc rsc) { return null; }
        public string PartNumber { get { return "CY8C4125"; } }
        public ICyDcHardwareDie HardwareDie { get { return null; } }
        public CyPinPackage PinPackage { get { return null; } }
        public uint GetSiliconID() { return 0; }
        public int GetSiliconRevMapping() { return -1; }
        public NorleNo.Common.Base.CyBlockRegMap RegisterMap { get { return null; } }
        public CyDcSiliconRev Revision { get { return default(CyDcSiliconRev); } }
        public IList<CyDcProcessor> UsableProcessors { get { return null; } }
        public string Family { get { return "PSoC4"; } }
    }

    [Collection("serial")]
    public class P008_DeviceQueryTests
    {
        /// <summary>
        /// With only a family selected, a customizer's device query answers for the family, and a
        /// feature's version is the highest among the series' default devices.
        /// </summary>
        [Fact]
        public void DeviceQueryAnswersForTheSelectedFamily()
        {
            var family = new P008_Family();
            // Builds two series, S1 and S3, each with a default device whose block has version 1
            // or 3. Each device points back at its series, and each series points at the family.
            foreach (int version in new[] { 1, 3 })
            {
                var dev = new P008_Device { IpBlocks = new P008_IpBlock { Version = version } };
                var series = new P008_Series { Name = "S" + version, MarketingFamily = family, DefaultDevice = dev };
                dev.MarketingSeries = series;
                family.Series.Add(series);
            }
            // Only a family is set on the selector; no device is chosen.
            ICyDeviceQuery_v1 query = new CyDeviceQuery(new DralaZaelector { DeviceFamily = family });

            Assert.Equal("PSoC4", query.DeviceFamily);
            Assert.True(query.IsPSoC4);
            Assert.False(query.IsPSoC3);
            // With no device chosen, no part number is available.
            Assert.False(query.PartNumberAvailable);
            // Since P008_IpBlock ignores the feature name, the result is the larger of the two
            // series' versions: 3 rather than 1.
            Assert.Equal(3, query.GetFeatureVersion("m0s8csd"));
        }
    }
}

namespace NorleNo.Tests
{
    using System.Windows.Forms;

    /// <summary>
    /// The host's parameter edit: a LIN_v5_0 instance made from the installation's library opens
    /// its customizer through CyInst.LaunchInstParamEditor; the host's tabbed editor shows its pages.
    /// </summary>
    [Collection("serial")]
    public class P008_ParamEditTests : IDisposable
    {
        private readonly CyApp m_app;
        private readonly CySchematic m_sch;
        private readonly CyEditorInstBindContext m_ctx;
        private readonly CyInst m_inst;

        public P008_ParamEditTests()
        {
            // Sets the same override path as the elaboration tests, before the app is created.
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            var project = new LanlaToProject("/tmp/p008/p008.cyprj");
            m_sch = new CySchematic("Top", project, "/tmp/p008/top.cysch");
            m_ctx = new CyEditorInstBindContext(m_sch);
            CyComponentMaster master = project.Library.GetComponentMaster("LIN_v5_0", null);
            // The instance is created with the editor bind context that the tests later pass to
            // Edit.
            m_inst = CyInst.Create(master, CyInst.CreateSymbol(master, project), m_sch, m_ctx);
            m_sch.InsertInst(m_inst);
        }

        public void Dispose()
        {
            m_app.Dispose();
        }

        /// <summary>The errors an editor the action left open showed.</summary>
        internal static string Left;

        /// <summary>The timer of <see cref="WhenShown"/>; disposed, it throws what the action threw (the editor is closed first, so no test hangs on it).</summary>
        internal sealed class Shown : IDisposable
        {
            /// <summary>
            /// A Windows Forms timer ticks on this thread's message loop, so it fires while the
            /// editor launch is pumping messages. It checks every 50 ms.
            /// </summary>
            internal readonly Timer Timer = new Timer { Interval = 50 };
            /// <summary>
            /// The tick sets this when the action throws; it stays null otherwise.
            /// </summary>
            internal Exception Failure;

            public void Dispose()
            {
                // The timer is disposed first so it cannot tick again. ExceptionDispatchInfo then
                // rethrows the action's exception with its original stack trace.
                Timer.Dispose();
                if (Failure != null)
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(Failure).Throw();
            }
        }

        /// <summary>The action runs on the parameter editor once it is shown (an editor it leaves open is closed).</summary>
        internal static Shown WhenShown(Action<CyTabbedParamEditor> whileShown)
        {
            // Left is cleared for each edit, so a value from an earlier edit cannot be read as
            // this one's.
            Left = null;
            Shown shown = new Shown();
            Timer timer = shown.Timer;
            timer.Tick += delegate
            {
                // Finds the first visible parameter editor among the open forms. If none is shown
                // yet, the tick does nothing and the next tick tries again.
                CyTabbedParamEditor editor = Application.OpenForms.OfType<CyTabbedParamEditor>().FirstOrDefault(f => f.Visible);
                if (editor != null)
                {
                    // The timer is stopped before the action runs, so the action runs once even if
                    // it takes longer than a tick.
                    timer.Stop();
                    // An exception thrown in a tick would reach the message loop instead of the
                    // test, so it is kept in Failure for Dispose to rethrow.
                    try { whileShown(editor); }
                    catch (Exception ex) { shown.Failure = ex; }
                    // An editor that is still visible with no DialogResult was left open by the
                    // action, for example after a refused ok. Its error text is kept in Left and
                    // it is closed, so the launch call returns.
                    if (editor.Visible && editor.DialogResult == DialogResult.None)
                    {
                        Left = editor.Controls.Find("errors", true).Single().Text;
                        editor.Close();
                    }
                }
            };
            // The timer starts before the editor is launched, so an early tick can already find
            // it.
            timer.Start();
            return shown;
        }

        /// <summary>Opens the instance's customizer; the action runs on the editor once it is shown.</summary>
        internal static void Edit(CyInst inst, CyInstBindContext ctx, Action<CyTabbedParamEditor> whileShown)
        {
            // When the using block ends, the editor has closed; the timer is disposed and whatever
            // the action threw is rethrown, failing the test at this point.
            using (WhenShown(whileShown))
            {
                CyInstCustomizerProvider prv = new CyInstCustomizerProvider();
                // The provider is filled through ref, and its parameter edit hook is what
                // LaunchInstParamEditor receives.
                Assert.True(inst.GetCustomizerProvider(ctx, ref prv).IsOK);
                CyInst.LaunchInstParamEditor(inst, ctx, null, prv.GetParamEditHook_v1(), null, null);
            }
        }

        /// <summary>
        /// The name must match exactly one Button anywhere under the form; Single throws otherwise.
        /// </summary>
        internal static void Click(Form form, string name)
        {
            ((Button)form.Controls.Find(name, true).Single()).PerformClick();
        }

        [Fact]
        public void AChangeOnTheComponentsPageIsCommittedOnOk()
        {
            List<string> pages = null;
            Edit(m_inst, m_ctx, editor =>
            {
                pages = editor.Controls.Find("tabs", true).OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select(p => p.Text).ToList();
                ((System.Windows.Forms.CheckBox)editor.Controls.Find("checkBoxBusInactivity", true).Single()).Checked = true;
                Click(editor, "ok");
            });
            // Null here means ok closed the editor, so the timer's tick did not have to.
            Assert.Null(Left);
            // The tab texts were read while the editor was shown, in tab order.
            Assert.Equal(new[] { "General", "Bit rate switching", "Frames", "Signals", "Transport layer", "Configuration services", "Built-in mode" }, pages);
            // Ok committed the change, so the instance's parameter is now true.
            Assert.True(m_inst.ActiveParams["BusInactivityEnabled"].ValueAsBool);

            bool shown = false;
            // A second edit reads the checkbox back from the committed value and then cancels.
            Edit(m_inst, m_ctx, editor =>
            {
                shown = ((System.Windows.Forms.CheckBox)editor.Controls.Find("checkBoxBusInactivity", true).Single()).Checked;
                Click(editor, "cancel");
            });
            Assert.True(shown);
        }

        [Fact]
        public void AnOutOfRangeValueShowsItsErrorAndIsNotCommitted()
        {
            string errors = null;
            Edit(m_inst, m_ctx, editor =>
            {
                // The out-of-range value is typed into the combo box's text, as a user would type
                // it.
                editor.Controls.Find("comboBoxBaudRateSelection", true).Single().Text = "30000";
                Click(editor, "ok");
                // Ok is refused for the bad value, so the editor stays open and its errors control
                // holds the message; the action then cancels the editor itself.
                errors = editor.Controls.Find("errors", true).Single().Text;
                Click(editor, "cancel");
            });
            Assert.Contains("The baud rate 30000 is above 20000 bps", errors);
            // The baud rate is still 19200, so nothing from the refused edit was kept.
            Assert.Equal(19200, m_inst.ActiveParams["BaudRate"].ValueAsInt);
        }
    }
}
