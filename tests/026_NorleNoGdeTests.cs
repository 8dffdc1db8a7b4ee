/*
 * Tests that drive the GDE plug-in's editors the way the IDE does. Each fixture creates an
 * unattended console app, initializes ValleRixPlugin into a new framework, and then makes or opens
 * documents through the plug-in's factories or the framework's document manager. User input is
 * played by calling the canvas's protected Control handlers (OnMouseX, OnDragDrop, OnKeyDown)
 * through reflection and by clicking framework commands such as Undo and Redo. Modal dialogs are
 * handled by 50 ms timers that poll Application.OpenForms while the blocking call runs.
 * P026_Placed is a shared fixture that places one component on a new schematic and exposes its
 * instance manager and build arguments to other tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Controls;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;
using NorleNo.Gde.Common;
using NorleNo.Gde.Schematic;
using NorleNo.Gde.Schematic.Symbolcatalog;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The graphical editor (ValleRixEditor) as the IDE makes it: the GDE plug-in is initialized in the
    /// framework, its schematic factory makes the document for a new schematic (008's model, 028's shapes),
    /// and the document makes the editor of its sheet. The test plays the user: mouse events on the
    /// editor's canvas, and the commands of the framework (Group, Undo, Redo).
    /// </summary>
    [Collection("serial")]
    public class P026_EditorTests : IDisposable
    {
        private readonly CyApp m_app;
        private readonly NorleNoFramework m_framework = new NorleNoFramework();
        private readonly CySchematicDocument m_doc;
        private readonly CySchematic m_sch;
        private readonly NorleNoCanvas m_canvas;
        /// <summary>
        /// A real, shown form gives the canvas a laid-out size, so that WorldToClient maps onto
        /// actual client coordinates.
        /// </summary>
        private readonly Form m_form = new Form { Size = new Size(900, 700) };

        public P026_EditorTests()
        {
            // The install folder is the one above bin/, where the settings schema is (dtd/).
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            // The app must exist before the plug-in is initialized into m_framework, and every
            // command the tests click is looked up in that framework.
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            CyPlugin.InitializePlugins(new ICyPlugin[] { new ValleRixPlugin() }, m_framework);
            CyErr err;
            // A new schematic is made through the plug-in's schematic factory. None of this
            // class's tests save, so the path only names the document.
            m_doc = (CySchematicDocument)((ICyEditorFactory)ValleRixPlugin.GetAppPlugin().SchematicFactory).NewFile("top.cysch", "/tmp/top.cysch", out err);
            Assert.True(err.IsOk);
            m_sch = m_doc.Model;
            // The first sheet's canvas receives every mouse event in this class.
            m_canvas = m_sch.SheetMgr[0].Canvas;
            // With the canvas filling the form and DoEvents pumping the layout and show messages,
            // the canvas is sized before the first mouse event.
            m_canvas.Dock = DockStyle.Fill;
            m_form.Controls.Add(m_doc.ActiveEditor.DisplayControl);
            m_form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            // Disposed in order: the form first, then the document, then the app.
            m_form.Dispose();
            m_doc.Dispose();
            m_app.Dispose();
        }

        /// <summary>
        /// Returns the crate. The tests keep its ShapeName and look the shape up again after each
        /// step instead of holding on to the shape object.
        /// </summary>
        private CyCrate Add(CyShape shape)
        {
            return m_sch.InsertShape((ICyGdeShape)shape);
        }

        private RectangleF Bounds(string name)
        {
            return m_sch.GetShape(name).EditBounds;
        }

        /// <summary>
        /// Converts the world point to rounded client pixels and calls the protected Control.On
        /// handler of that name through reflection, so the canvas's own handling runs without real
        /// input. For example, "Down" calls OnMouseDown with a click count of 1, and "DoubleClick"
        /// calls OnMouseDoubleClick with a count of 2.
        /// </summary>
        private void Mouse(string kind, PointF world, MouseButtons button)
        {
            PointF client = m_canvas.WorldToClient(world);
            MouseEventArgs e = new MouseEventArgs(button, kind == "DoubleClick" ? 2 : 1, (int)Math.Round(client.X), (int)Math.Round(client.Y), 0);
            typeof(Control).GetMethod("On" + (kind == "DoubleClick" ? "MouseDoubleClick" : "Mouse" + kind), BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(m_canvas, new object[] { e });
        }

        /// <summary>
        /// Hover, press, one move halfway, a move to the end, and release. Dragging from (130,130)
        /// to (160,154) passes through (145,142).
        /// </summary>
        private void Drag(PointF from, PointF to)
        {
            Mouse("Move", from, MouseButtons.None);
            Mouse("Down", from, MouseButtons.Left);
            Mouse("Move", new PointF((from.X + to.X) / 2, (from.Y + to.Y) / 2), MouseButtons.Left);
            Mouse("Move", to, MouseButtons.Left);
            Mouse("Up", to, MouseButtons.Left);
        }

        private void Click(CyCommandID id)
        {
            // Clicks the framework's command object, the same path a menu or toolbar click takes.
            m_framework.GetCommand(id).PerformClick();
        }

        [Fact]
        public void MovingTheSelectedShapesUndoesAndRedoes()
        {
            string a = Add(new CyGdeRectangleShape(new RectangleF(120, 120, 48, 24))).ShapeName;
            string b = Add(new CyGdeRectangleShape(new RectangleF(240, 120, 24, 24))).ShapeName;
            // Both rectangles are selected, so the drag below moves them together.
            m_canvas.SetSelectedItems(CySelectionTypes.REPLACE, new[] { m_sch.GetShape(a), m_sch.GetShape(b) });

            // Pressing inside a and dragging by (+30,+24) moves both shapes by that amount: a from
            // (120,120) to (150,144), and b from (240,120) to (270,144).
            Drag(new PointF(130, 130), new PointF(160, 154));
            Assert.Equal(new RectangleF(150, 144, 48, 24), Bounds(a));
            Assert.Equal(new RectangleF(270, 144, 24, 24), Bounds(b));

            // A single Undo returns both shapes, so the move of the whole selection is one undo
            // step.
            Click(CyCommandIDs.EditUndo);
            Assert.Equal(new RectangleF(120, 120, 48, 24), Bounds(a));
            Assert.Equal(new RectangleF(240, 120, 24, 24), Bounds(b));
            Click(CyCommandIDs.EditRedo);
            Assert.Equal(new RectangleF(150, 144, 48, 24), Bounds(a));
            Assert.Equal(new RectangleF(270, 144, 24, 24), Bounds(b));
        }

        [Fact]
        public void ResizingThroughAnEditHandleUndoesAndRedoes()
        {
            string a = Add(new CyGdeRectangleShape(new RectangleF(120, 120, 48, 24))).ShapeName;
            // Selecting one shape puts exactly one edit-handle shape on the canvas's foreground
            // layer.
            m_canvas.SetSelectedItems(CySelectionTypes.REPLACE, m_sch.GetShape(a));
            CyEditHandleShape handles = m_canvas.ForegroundLayer.Items.OfType<CyEditHandleShape>().Single();

            // (168,144) is a's bottom-right corner (120+48, 120+24). Dragging it to (216,168)
            // keeps the origin and gives a width of 96 and a height of 48.
            Drag(new PointF(168, 144), new PointF(216, 168));
            Assert.Equal(new RectangleF(120, 120, 96, 48), Bounds(a));
            // Releasing the mouse ends the handle's edit.
            Assert.False(handles.IsEditing);

            Click(CyCommandIDs.EditUndo);
            Assert.Equal(new RectangleF(120, 120, 48, 24), Bounds(a));
            Click(CyCommandIDs.EditRedo);
            Assert.Equal(new RectangleF(120, 120, 96, 48), Bounds(a));
        }

        [Fact]
        public void GroupingShapesUndoesAndRedoes()
        {
            string a = Add(new CyGdeRectangleShape(new RectangleF(120, 120, 48, 24))).ShapeName;
            string b = Add(new CyGdeRectangleShape(new RectangleF(240, 120, 24, 24))).ShapeName;
            m_canvas.SetSelectedItems(CySelectionTypes.REPLACE, new[] { m_sch.GetShape(a), m_sch.GetShape(b) });

            // Grouping replaces the two cartons with one composite that spans both: from X 120 to
            // 240+24=264 gives a width of 144, with a height of 24.
            Click(ValleRixPlugin.GroupShapesToolId);
            CyCarton group = m_sch.Cartons.Single();
            Assert.IsType<CyGdeCompositeShape>(group.Shape);
            Assert.Equal(new RectangleF(120, 120, 144, 24), group.Shape.EditBounds);

            Click(CyCommandIDs.EditUndo);
            // The names are sorted because the order of Cartons is not part of the expectation.
            Assert.Equal(new[] { a, b }, m_sch.Cartons.Select(c => c.ShapeName).OrderBy(n => n));
            Assert.Equal(new RectangleF(240, 120, 24, 24), Bounds(b));
            // Undo also gives back the two-shape selection the group was made from.
            Assert.Equal(2, m_canvas.SelectedShapesCount);
            Click(CyCommandIDs.EditRedo);
            // Redo brings back the group under the same shape name it had before the undo.
            Assert.Equal(group.ShapeName, m_sch.Cartons.Single().ShapeName);
            Assert.IsType<CyGdeCompositeShape>(m_sch.Cartons.Single().Shape);
        }

        [Fact]
        public void TextEditedInPlaceUndoesAndRedoes()
        {
            CyAnnotation note = new CyAnnotation("Hello", new PointF(120, 120), new Font(FontFamily.GenericSansSerif, 12), new StringFormat());
            CyStyle style = new CyStyle(new CyPen(Color.Black, 1f), new CySolidBrush(Color.Black));
            // The same style is set for every state the annotation takes.
            note.SetAllStyles(style, style, style, style, style, false);
            string name = Add(note).ShapeName;
            // A point 4 units inside the top-left corner of the note's bounds, so it hits the
            // text.
            PointF inside = new PointF(note.EditBounds.X + 4, note.EditBounds.Y + 4);

            // A hover and then a double-click on the text opens an edit box as a child control of
            // the canvas.
            Mouse("Move", inside, MouseButtons.None);
            Mouse("DoubleClick", inside, MouseButtons.Left);
            CyTextShapeEditBox box = m_canvas.Controls.OfType<CyTextShapeEditBox>().Single();
            // Two changes typed into the box; while it is open they form the box's own undo
            // history, not the schematic's.
            box.Text = "Hello world";
            box.Text = "Hello world!";
            // While the text is edited, Undo and Redo act on the edit box.
            Click(CyCommandIDs.EditUndo);
            Assert.Equal("Hello world", box.Text);
            Click(CyCommandIDs.EditRedo);
            Assert.Equal("Hello world!", box.Text);

            // A click away from the text ends the edit and commits it.
            Mouse("Down", new PointF(600, 500), MouseButtons.Left);
            Mouse("Up", new PointF(600, 500), MouseButtons.Left);
            // The click away removes the edit box from the canvas.
            Assert.Empty(m_canvas.Controls.OfType<CyTextShapeEditBox>());
            Assert.Equal("Hello world!", ((CyAnnotation)m_sch.GetShape(name)).DisplayText);

            // A single Undo goes from "Hello world!" straight back to "Hello", so the whole
            // in-place edit is one step on the schematic's stack.
            Click(CyCommandIDs.EditUndo);
            Assert.Equal("Hello", ((CyAnnotation)m_sch.GetShape(name)).DisplayText);
            Click(CyCommandIDs.EditRedo);
            Assert.Equal("Hello world!", ((CyAnnotation)m_sch.GetShape(name)).DisplayText);
        }
    }

    /// <summary>
    /// The rule of the editor's undo sessions (ValleRixSessionScope): a session begun with nothing
    /// selected starts from the selection the last step kept, so its undo selects that again.
    /// </summary>
    [Collection("serial")]
    public class P026_EditorUndoTests
    {
        private class Document : IValleRixDocument
        {
            public List<string> Selection = new List<string>();
            public readonly List<string> Restored = new List<string>();

            /// <summary>
            /// Returns a copy, so reassigning or changing Selection later does not alter what a
            /// session has already taken.
            /// </summary>
            public List<string> GetSelectedShapeIds(CySheet sheet) { return new List<string>(Selection); }

            public void SetActive(CySheet sheet, List<string> selectedShapeIds)
            {
                // A null selection is not recorded, so Restored lists only the selections that
                // were actually applied.
                if (selectedShapeIds != null)
                {
                    Restored.Add(string.Join(",", selectedShapeIds));
                }
            }
        }

        /// <summary>CommitMoveOnSelectedShapes: one session; each carton is pushed, then its previewed edit committed.</summary>
        private static void Commit(CyUndoStack<ValleRixUndoHelper> stack, ValleRixUndoHelper helper, Action<CyShape> edit, params CyShape[] shapes)
        {
            // A single scope around all the shapes, so their changes undo together as one step.
            using (ValleRixSessionScope.Create(stack, helper))
            {
                foreach (CyShape shape in shapes)
                {
                    // Per shape: start the edit, apply the edit as a preview, push the carton's
                    // undo object, then commit the edit.
                    shape.EditStart(false);
                    edit(shape);
                    stack.PushModify(((CyCarton)shape.Tag).UndoObj, helper);
                    shape.EditCommit();
                }
            }
        }

        [Fact]
        public void ASessionBegunWithNothingSelectedUndoesToTheLastStepsSelection()
        {
            // A schematic with no project is enough for the undo stack and the shapes.
            CySchematic sch = new CySchematic("Top", null, "top.cysch");
            CyUndoStack<ValleRixUndoHelper> stack = new CyUndoStack<ValleRixUndoHelper>(sch);
            Document doc = new Document();
            ValleRixUndoHelper helper = new ValleRixUndoHelper(doc, new CySheet("Page 1"));
            CyCrate a = sch.InsertShape(new CyGdeRectangleShape(new RectangleF(10, 10, 40, 20)));

            // First session with a selected: a moves from X 10 to 15.
            doc.Selection = new List<string> { a.ShapeName };
            Commit(stack, helper, s => s.EditMoveBy(5, 0), a.Shape);
            // Second session with nothing selected: a moves from 15 to 20.
            doc.Selection = new List<string>();
            Commit(stack, helper, s => s.EditMoveBy(5, 0), sch.GetShape(a.ShapeName));

            // Undoing the second session puts X back at 15. The last restored selection is a's
            // name alone, taken from the first step, because this session began with an empty
            // selection.
            stack.Undo();
            Assert.Equal(15f, sch.GetShape(a.ShapeName).EditBounds.X);
            Assert.Equal(a.ShapeName, doc.Restored[doc.Restored.Count - 1]);
        }
    }
}

namespace NorleNo.Tests
{
    using System.IO;
    using NorleNo.Common.ProjMgmt.Library;
    using NorleNo.Gde.Schematic;

    /// <summary>
    /// A schematic as the IDE makes it: the GDE plug-in registers its schematic factory with the
    /// framework's document manager, which makes a new schematic and opens a saved one. A LIN_v5_0
    /// of the installation's library is dropped on it; a double-click opens its customizer.
    /// </summary>
    [Collection("serial")]
    public class P026_SchematicTests : IDisposable
    {
        private readonly CyApp m_app;
        private readonly NorleNoFramework m_framework = new NorleNoFramework();
        /// <summary>
        /// A unique temp folder per fixture, so parallel runs or leftovers cannot collide over the
        /// file.
        /// </summary>
        private readonly string m_file = Path.Combine(Path.GetTempPath(), "p026-" + Guid.NewGuid().ToString("N"), "top.cysch");

        public P026_SchematicTests()
        {
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            CyPlugin.InitializePlugins(new ICyPlugin[] { new ValleRixPlugin() }, m_framework);
            // The document manager saves into this folder, so it has to exist first.
            Directory.CreateDirectory(Path.GetDirectoryName(m_file));
        }

        public void Dispose()
        {
            m_app.Dispose();
            // Deletes the saved schematic together with its folder.
            Directory.Delete(Path.GetDirectoryName(m_file), true);
        }

        /// <summary>The component of the catalog's tree dragged onto the canvas at the world point.</summary>
        private static CyInst DropFromCatalog(CySchematicDocument doc, string component, PointF world)
        {
            var catalog = ValleRixPlugin.GetAppPlugin().ComponentCatalog;
            // Looks the component up under the catalog's Default folder, the same tree the catalog
            // control shows.
            var node = (CyComponentTreeNode)CyComponentCatalogControl.FindNode(component, catalog.FindFolderNode(new[] { "Default" }).Nodes,
                CyComponentCatalogControl.IsComponentNode);
            NorleNoCanvas canvas = doc.Model.SheetMgr[0].Canvas;
            // DragEventArgs carries screen coordinates, so the world point goes to client and then
            // to screen coordinates of the canvas.
            Point screen = canvas.PointToScreen(Point.Round(canvas.WorldToClient(world)));
            var drop = new DragEventArgs(CyComponentCatalogControl.CreateDragData(node), 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.Copy);
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(canvas, new object[] { drop });
            // Single fails if the same component has already been placed on this document.
            return doc.Model.Insts.Single(i => i.ComponentName == component);
        }

        /// <summary>A double-click on the placed instance; the action runs on its customizer.</summary>
        private static void DoubleClick(CySchematicDocument doc, CyInst inst, Action<CyTabbedParamEditor> whileShown)
        {
            NorleNoCanvas canvas = doc.Model.SheetMgr[0].Canvas;
            // A point 60 right and 40 down from the instance's top-left corner, inside its symbol,
            // where the double-click lands.
            PointF client = canvas.WorldToClient(new PointF(inst.Shape.EditBounds.X + 60, inst.Shape.EditBounds.Y + 40));
            // The helper runs the action once the customizer is shown, during the blocking
            // double-click call, and is disposed afterwards.
            using (P008_ParamEditTests.WhenShown(whileShown))
            {
                typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(canvas,
                    new object[] { new MouseEventArgs(MouseButtons.Left, 2, (int)client.X, (int)client.Y, 0) });
            }
            Assert.Null(P008_ParamEditTests.Left);
        }

        [Fact]
        public void ComponentsDroppedFromTheCatalogOpenTheirCustomizersAndKeepTheirParametersThroughSaveAndReopen()
        {
            CyErr err;
            // A new schematic made through the framework's document manager, the same path as File
            // > New.
            CySchematicDocument doc = (CySchematicDocument)m_framework.DocumentManager.NewFile(m_file, out err);
            Assert.True(err.IsOK, err.Message);
            CyInst lin = DropFromCatalog(doc, "LIN_v5_0", new PointF(240, 240));
            CyInst capSense = DropFromCatalog(doc, "CapSense_P4_v7_0", new PointF(480, 240));
            // The first placed LIN is named LIN_1.
            Assert.Equal("LIN_1", lin.GetUserGivenName());

            // A double-click on an instance opens its customizer with the component's pages.
            DoubleClick(doc, lin, e =>
            {
                ((CheckBox)e.Controls.Find("checkBoxBusInactivity", true).Single()).Checked = true;
                P008_ParamEditTests.Click(e, "ok");
            });
            // Clicking OK committed the checked box to the instance's parameter.
            Assert.True(lin.ActiveParams["BusInactivityEnabled"].ValueAsBool);
            // Reopened, the editor shows the value; an out-of-range value: the component's error shows and nothing is committed.
            string errors = null;
            bool shown = false;
            // Reopening shows the committed value. An out-of-range baud rate makes OK show the
            // component's error text, and Cancel then closes the dialog without committing.
            DoubleClick(doc, lin, e =>
            {
                shown = ((CheckBox)e.Controls.Find("checkBoxBusInactivity", true).Single()).Checked;
                e.Controls.Find("comboBoxBaudRateSelection", true).Single().Text = "30000";
                P008_ParamEditTests.Click(e, "ok");
                errors = e.Controls.Find("errors", true).Single().Text;
                P008_ParamEditTests.Click(e, "cancel");
            });
            Assert.True(shown);
            Assert.Contains("The baud rate 30000 is above 20000 bps", errors);
            // The baud rate is still 19200 because OK failed and Cancel discarded the change.
            Assert.Equal(19200, lin.ActiveParams["BaudRate"].ValueAsInt);
            DoubleClick(doc, capSense, e =>
            {
                ((CheckBox)e.Controls.Find("m_chbSensorAutoResetEnable", true).Single()).Checked = true;
                P008_ParamEditTests.Click(e, "ok");
            });
            Assert.True(capSense.ActiveParams["SensorAutoResetEnable"].ValueAsBool);

            // Saves, closes and reopens through the document manager, so the checks below read the
            // file as written.
            doc.Save();
            m_framework.DocumentManager.CloseDocument(doc);
            Assert.True(m_framework.DocumentManager.OpenFile(m_file, out err), err.Message);
            ICyDocument reopened;
            Assert.True(m_framework.DocumentManager.TryGetDocument(m_file, out reopened));
            List<CyInst> again = ((CySchematicDocument)reopened).Model.Insts.ToList();
            // The names are sorted because the order of Insts is not part of the expectation.
            Assert.Equal(new[] { "CapSense_1", "LIN_1" }, again.Select(i => i.GetUserGivenName()).OrderBy(n => n).ToArray());
            CyInst linAgain = again.Single(i => i.ComponentName == "LIN_v5_0");
            Assert.True(linAgain.ActiveParams["BusInactivityEnabled"].ValueAsBool);
            Assert.Equal(19200, linAgain.ActiveParams["BaudRate"].ValueAsInt);
            Assert.True(again.Single(i => i.ComponentName == "CapSense_P4_v7_0").ActiveParams["SensorAutoResetEnable"].ValueAsBool);
        }

        /// <summary>A placed instance's tooltip and its context menu's items come from its customizer.</summary>
        [Fact]
        public void APlacedInstancesToolTipAndContextMenuComeFromItsCustomizer()
        {
            CyErr err;
            CySchematicDocument doc = (CySchematicDocument)m_framework.DocumentManager.NewFile(m_file, out err);
            CyInst ble = DropFromCatalog(doc, "BLE_v3_64", new PointF(240, 240));
            CyInst capSense = DropFromCatalog(doc, "CapSense_P4_v7_0", new PointF(480, 240));
            // The tooltip is built on request. It starts with the instance and component names,
            // and the customizer adds more text after them.
            ble.Shape.UpdateToolTipText();
            Assert.StartsWith("BLE_1 (BLE_v3_64)", ble.Shape.ToolTipText);
            Assert.True(ble.Shape.ToolTipText.Trim().Length > "BLE_1 (BLE_v3_64)".Length, ble.Shape.ToolTipText);

            NorleNoCanvas canvas = doc.Model.SheetMgr[0].Canvas;
            // The menu is built for the selection, so capSense is selected first.
            canvas.SetSelectedItems(CySelectionTypes.REPLACE, capSense.Shape);
            // GetShapePopupMenu is private, so it is called through reflection with the framework,
            // the selected shapes and an empty point.
            var menu = (CyPopupMenu)typeof(CySchematicEditor).GetMethod("GetShapePopupMenu", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(doc.ActiveEditor, new object[] { m_framework, canvas.SelectedShapes, Point.Empty });
            List<string> items = menu.CommandLinks.Cast<ActiproSoftware.UIStudio.Bar.BarCommandLink>().Select(l => l.Command.Text).ToList();
            // The customizer's two items come last in the menu.
            Assert.Equal(new[] { "Save reg map as xml menu item", "Save reg map as pdf menu item" }, items.Skip(items.Count - 2).ToArray());
        }

        /// <summary>A CapSense enumeration set through the edit object is read back as the member set.</summary>
        [Fact]
        public void AnEnumerationOfTheComponentIsReadBackAsSet()
        {
            CyErr err;
            CySchematicDocument doc = (CySchematicDocument)m_framework.DocumentManager.NewFile(m_file, out err);
            CyInst capSense = DropFromCatalog(doc, "CapSense_P4_v7_0", new PointF(480, 240));
            // The instance manager is disposed when the block ends. It supplies the edit object
            // the CapSense parameter wrapper works on.
            using (var mgr = new CyInstMgr(capSense, new CyEditorInstBindContext(doc.Model)))
            {
                var parameters = new CapSense.CyInstParameters(mgr.GetInstEditV1());
                // The tuning mode starts as Manual.
                Assert.Equal(CapSense.CyECsdTuningMode.Manual, parameters.GetValue<CapSense.CyECsdTuningMode>("CsdTuningMode"));
                // The enum value is set by its name as an expression and only takes effect after
                // CommitParamExprs.
                Assert.True(parameters.SetParamExpr("CsdTuningMode", CapSense.CyECsdTuningMode.SmartSenseAuto.ToString()) && parameters.CommitParamExprs());
                Assert.Equal(CapSense.CyECsdTuningMode.SmartSenseAuto, parameters.GetValue<CapSense.CyECsdTuningMode>("CsdTuningMode"));
            }
        }

        /// <summary>After a parameter edit, the design rule checks of the instances' customizers are the schematic's notices.</summary>
        [Fact]
        public void AfterAParameterEditTheCustomizersDrcsAreTheSchematicsNotices()
        {
            using (P026_Placed lin = new P026_Placed("LIN_v5_0"))
            {
                lin.Edit(e => P008_ParamEditTests.Click(e, "ok"));
                // The first OK raises no D0002 notice.
                Assert.DoesNotContain(lin.Doc.Model.NoticeSet.Msgs, m => m.MsgId == "D0002");
                // Auto baud-rate sync on a clock whose divider is under 75 (the instance has no clock yet).
                lin.Set("AutoBaudRateSync", "true");
                lin.Edit(e => P008_ParamEditTests.Click(e, "ok"));
                CyStsMsg drc = lin.Doc.Model.NoticeSet.Msgs.Single(m => m.MsgId == "D0002");
                Assert.StartsWith("LIN_1: ", drc.MsgText);
                Assert.Contains("75", drc.MsgText);
                Assert.Equal(CyStsMsgType.ERROR, drc.MsgType);
            }
        }

        /// <summary>A placed CapSense's symbol is drawn by its shape customizer, and drawn again in place after a parameter edit.</summary>
        [Fact]
        public void APlacedInstancesSymbolIsDrawnByItsShapeCustomizer()
        {
            using (P026_Placed capSense = new P026_Placed("CapSense_P4_v7_0"))
            {
                // Both lambdas read the instance's current shape on every call, so they see the
                // symbol as redrawn after an edit.
                Func<string[]> texts = () => capSense.Inst.Shape.Shapes.OfType<CyAnnotation>().Select(a => a.EditText).ToArray();
                Func<CyShape> header = () => capSense.Inst.Shape.Shapes.OfType<CyGdeRectangleShape>().First();
                // The default symbol shows the instance name and the title CapSense, on a pink
                // header.
                Assert.Equal(new[] { "CapSense_1", "CapSense" }, texts());
                Assert.Equal(Color.Pink.ToArgb(), ((SolidBrush)header().StyleNormal.Fill).Color.ToArgb());
                RectangleF placed = header().EditBounds;
                // The header sits where the instance was placed, past (200,200), not at the
                // origin.
                Assert.True(placed.X > 200 && placed.Y > 200, placed.ToString());

                // Switching from CapSense to ADC redraws the symbol with new texts and a new
                // header color. The header keeps exactly the bounds it had, so the redraw happens
                // in place.
                capSense.Set("IsCapSenseSupported", "false").Set("IsAdcSupported", "true");
                Assert.Equal(new[] { "CapSense_1", "ADC_CSD", "Vin", "ADC" }, texts());
                Assert.Equal(Color.FromArgb(0xFF, 0xFF, 0x80).ToArgb(), ((SolidBrush)header().StyleNormal.Fill).Color.ToArgb());
                Assert.Equal(placed, header().EditBounds);
            }
        }

        /// <summary>
        /// The wire tool (W) draws a wire from a LIN's tx terminal to a DFB's in_1; the DFB dragged away
        /// with rubber-banding keeps the wire joined to both terminals; Undo takes the move and its new
        /// wire back; saved and reopened, the wire is joined again.
        /// </summary>
        [Fact]
        public void AWireDrawnBetweenTwoTerminalsStaysJoinedWhenAnInstanceIsMoved()
        {
            CyErr err;
            CySchematicDocument doc = (CySchematicDocument)m_framework.DocumentManager.NewFile(m_file, out err);
            var editor = (CySchematicEditor)doc.ActiveEditor;
            NorleNoCanvas canvas = doc.Model.SheetMgr[0].Canvas;
            // A shown form gives the canvas a real size for mouse coordinates. closed records
            // whether the document manager has already closed doc, so that finally disposes the
            // document only when it has not.
            Form form = new Form { Size = new Size(900, 700) };
            bool closed = false;
            try
            {
                canvas.Dock = DockStyle.Fill;
                form.Controls.Add(doc.ActiveEditor.DisplayControl);
                form.Show();
                Application.DoEvents();
                // A single-click version of Mouse, for this test's own canvas.
                Action<string, PointF, MouseButtons> mouse = (kind, world, button) =>
                {
                    PointF client = canvas.WorldToClient(world);
                    typeof(Control).GetMethod("OnMouse" + kind, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(canvas,
                        new object[] { new MouseEventArgs(button, 1, (int)Math.Round(client.X), (int)Math.Round(client.Y), 0) });
                };
                var library = doc.Model.Project.Library;
                Assert.True(editor.PlaceComponent(library.GetComponentMaster("LIN_v5_0", null), new PointF(120, 120)).IsOK);
                Assert.True(editor.PlaceComponent(library.GetComponentMaster("DFB_v1_30", null), new PointF(360, 240)).IsOK);
                CyInst lin = doc.Model.Insts.Single(i => i.ComponentName == "LIN_v5_0");
                CyInst dfb = doc.Model.Insts.Single(i => i.ComponentName == "DFB_v1_30");
                // Finds a terminal shape by its annotation text, on whichever instance it is
                // given, including the one in the reopened document.
                Func<CyInst, string, CyTermShape> term = (inst, name) => inst.Shape.TermShapes.Single(t => t.Annotation.EditText == name);
                // The LIN's terminals in their canonical order.
                Assert.Equal(new[] { "rx", "tx", "inactive" }, lin.Terminals.Select(t => t.CanonicalName).ToArray());
                PointF tx = term(lin, "tx").ContactPoint, in1 = term(dfb, "in_1").ContactPoint;

                // The W key starts the wire tool.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(canvas, new object[] { new KeyEventArgs(Keys.W) });
                // A click on tx and then on in_1 draws the wire between them.
                foreach (PointF pt in new[] { tx, in1 })
                {
                    mouse("Move", pt, MouseButtons.None);
                    mouse("Down", pt, MouseButtons.Left);
                    mouse("Up", pt, MouseButtons.Left);
                }
                mouse("Down", in1, MouseButtons.Right);
                Func<PointF[]> ends = () => doc.Model.Wires.SelectMany(w => new[] { w.WireShape.Point1, w.WireShape.Point2 }).ToArray();
                // The wire drawn between the two terminals appears as two wires in the model. Only
                // tx and in_1 are connected; the DFB's clock is not.
                Assert.Equal(2, doc.Model.Wires.Count());
                Assert.True(term(lin, "tx").IsConnected && term(dfb, "in_1").IsConnected && !term(dfb, "clock").IsConnected);

                // The DFB dragged by its box, 60 right and 36 down: the wire is routed again to in_1's new place.
                canvas.SetSelectedItems(CySelectionTypes.REPLACE, dfb.Shape);
                // A grip 60 right and 6 down from the DFB's location, on its box.
                PointF grip = new PointF(dfb.Shape.Location.X + 60, dfb.Shape.Location.Y + 6);
                mouse("Move", grip, MouseButtons.None);
                mouse("Down", grip, MouseButtons.Left);
                // The DFB is dragged by (60,36) in two moves, so in_1's contact point moves by the
                // same amount.
                mouse("Move", new PointF(grip.X + 30, grip.Y + 18), MouseButtons.Left);
                mouse("Move", new PointF(grip.X + 60, grip.Y + 36), MouseButtons.Left);
                mouse("Up", new PointF(grip.X + 60, grip.Y + 36), MouseButtons.Left);
                PointF moved = term(dfb, "in_1").ContactPoint;
                Assert.Equal(new PointF(in1.X + 60, in1.Y + 36), moved);
                Assert.Contains(tx, ends());
                Assert.Contains(moved, ends());
                // No wire end is left at in_1's old place.
                Assert.DoesNotContain(in1, ends());
                // One chain: every point but the two terminals is where two segments meet.
                Assert.All(ends().Where(p => p != tx && p != moved), p => Assert.Equal(2, ends().Count(q => q == p)));
                Assert.True(term(dfb, "in_1").IsConnected);

                // A single Undo takes back both the move and the re-routed wire: in_1 is at its
                // old place again and there are still two wires.
                m_framework.GetCommand(CyCommandIDs.EditUndo).PerformClick();
                // The DFB is looked up again instead of using dfb from before the undo.
                Assert.Equal(in1, term(doc.Model.Insts.Single(i => i.ComponentName == "DFB_v1_30"), "in_1").ContactPoint);
                Assert.Contains(in1, ends());
                Assert.Equal(2, doc.Model.Wires.Count());

                // Saved and reopened, the wire is joined to the terminals again.
                doc.Save();
                m_framework.DocumentManager.CloseDocument(doc);
                closed = true;
                // Reopening reads the saved file, so the joins below come from what was written.
                Assert.True(m_framework.DocumentManager.OpenFile(m_file, out err), err.Message);
                ICyDocument reopened;
                Assert.True(m_framework.DocumentManager.TryGetDocument(m_file, out reopened));
                CySchematic again = ((CySchematicDocument)reopened).Model;
                Assert.Equal(2, again.Wires.Count());
                CyInst dfbAgain = again.Insts.Single(i => i.ComponentName == "DFB_v1_30");
                Assert.True(term(dfbAgain, "in_1").IsConnected && !term(dfbAgain, "clock").IsConnected);
            }
            finally
            {
                form.Dispose();
                if (!closed)
                {
                    doc.Dispose();
                }
            }
        }

        /// <summary>A DFB_v1_30 and a BLE_v3_64 placed the same way open their customizers with their own pages.</summary>
        [Theory]
        [InlineData("DFB_v1_30", "DFB_1")]
        [InlineData("BLE_v3_64", "BLE_1")]
        public void OtherComponentsOpenTheirCustomizersTheSameWay(string component, string name)
        {
            CyErr err;
            // The component is placed through the editor's PlaceComponent instead of by a drop
            // from the catalog.
            CySchematicDocument doc = (CySchematicDocument)m_framework.DocumentManager.NewFile(m_file, out err);
            var editor = (CySchematicEditor)doc.ActiveEditor;
            Assert.True(editor.PlaceComponent(doc.Model.Project.Library.GetComponentMaster(component, null), new PointF(240, 240)).IsOK);
            CyInst inst = doc.Model.Insts.Single();
            List<string> pages = null;
            // The action records the page names of the customizer and cancels, so the parameters
            // stay unchanged.
            using (P008_ParamEditTests.WhenShown(e =>
            {
                pages = e.Controls.Find("tabs", true).OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select(p => p.Text).ToList();
                P008_ParamEditTests.Click(e, "cancel");
            }))
            {
                // Opens the customizer directly through the editor; the call returns once the
                // dialog has closed.
                editor.EditInstParams(inst);
            }
            Assert.Equal(name, inst.GetUserGivenName());
            Assert.NotNull(pages);
            // More than one page is expected, and the page names appear in the failure message.
            Assert.True(pages.Count > 1, string.Join(",", pages));
        }
    }
}

namespace NorleNo.Tests
{
    [Collection("serial")]
    public class P026_SymbolParamTests
    {
        /// <summary>The symbol's parameter grid edits a parameter's validators through their proxy: the grid
        /// shows their count, and a new list set through the proxy becomes the parameter's own.</summary>
        [Fact]
        public void ValidatorProxyShowsCountAndReplacesTheParamDefsValidators()
        {
            // A parameter set over a schematic of a test project, whose type manager provides the
            // int type.
            var defs = new CyParamDefSet(new CySchematic("Top", new P008_Project(), "top.cysch"));
            CyExprTypeMgr types = defs.Project.AggTypeMgr;
            // Baud is an int with a default of 9600 and one validator.
            Assert.True(CyParamDef.Create(defs, "Baud", types.IntType, "9600", CyParamAttr.None, "Basic", "Misc", "",
                new[] { new CyParamValidator("$Baud <= 20000", "too high") }).IsOK);
            // The proxy works on the Baud definition itself, so the validators it sets become that
            // definition's own.
            var proxy = new NorleNo.Gde.Symbol.CySymParamVldEditProxy(types, defs["Baud"], null);
            var converter = new NorleNo.Gde.Symbol.CySymParamVldEditProxyTypeConverter();

            // The converter shows the count with a singular word; two validators give "2
            // Validator".
            Assert.Equal("1 Validator", converter.ConvertTo(null, null, proxy, typeof(string)));
            proxy.Validators = new CyVector<CyParamValidator>(new[]
                { new CyParamValidator("$Baud > 0", "too low"), new CyParamValidator("$Baud < 9", "x") });
            Assert.Equal(2, defs["Baud"].ValidatorCount);
            Assert.Equal("2 Validator", converter.ConvertTo(null, null, proxy, typeof(string)));
            // The count text cannot be converted back from a string.
            Assert.False(converter.CanConvertFrom(null, typeof(string)));
        }
    }
}

namespace NorleNo.Tests
{
    using System.IO;
    using NorleNo.Common.Base.Controls;
    using NorleNo.Common.ProjMgmt.Library;
    using NorleNo.Gde.Symbol;

    /// <summary>
    /// A component's symbol as the IDE makes it: the symbol factory of the GDE plug-in makes the
    /// document, the editor's Symbol Parameters command opens the parameter dialog, the user types a
    /// new parameter into its table and saves; an instance of the component placed on a schematic
    /// shows the parameter in its customizer.
    /// </summary>
    [Collection("serial")]
    public class P026_SymbolTests : IDisposable
    {
        private readonly CyApp m_app;
        private readonly NorleNoFramework m_framework = new NorleNoFramework();
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "p026-" + Guid.NewGuid().ToString("N"));

        public P026_SymbolTests()
        {
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            CyPlugin.InitializePlugins(new ICyPlugin[] { new ValleRixPlugin() }, m_framework);
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            m_app.Dispose();
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// A 50 ms WinForms timer polls Application.OpenForms for the first visible form of type T.
        /// Such timers tick only while messages are pumped, which the dialog's modal loop does
        /// during the blocking call. The timer stops itself before running the action, so the
        /// action runs once. If the form is still visible afterwards it is closed, so the blocking
        /// call returns. The caller disposes the timer with using.
        /// </summary>
        internal static Timer WhenShown<T>(Action<T> whileShown) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form != null && form.Visible)
                {
                    timer.Stop();
                    whileShown(form);
                    if (form.Visible)
                    {
                        form.Close();
                    }
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// All descendant controls, depth first, each parent before its children.
        /// </summary>
        private static IEnumerable<Control> All(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>Types the text into the cell, as the user does: the cell becomes current, is edited and left.</summary>
        private static void Type(CyParamDefTV tv, CyTableViewCell cell, string text)
        {
            // As the user does it: the cell becomes current, the edit starts with its text
            // selected, the inner editing control gets the text, and EndEdit commits it to the
            // table.
            tv.CurrentCell = cell;
            Assert.True(tv.BeginEdit(true));
            tv.EditingControl.EditingControl.Text = text;
            Assert.True(tv.EndEdit());
        }

        [Fact]
        public void AParameterAddedInTheSymbolsDialogShowsInThePlacedInstancesCustomizer()
        {
            string symFile = Path.Combine(m_dir, "Widget_v1_0.cysym");
            CyErr err;
            // A new symbol document made through the framework's document manager.
            var doc = (CySymbolDocument)m_framework.DocumentManager.NewFile(symFile, out err);
            Assert.True(err.IsOK, err.Message);
            using (WhenShown<CySymParamDefEditUI>(dialog =>
            {
                CyParamDefTV formals = All(dialog).OfType<CyParamDefTV>().First();
                // The last row is the empty placeholder, and typing a name there adds the
                // parameter.
                Type(formals, formals.Rows[formals.Rows.Count - 1].Cells[0], "Gain");
                // The new row is the last but the placeholder (after the symbol's built-in parameters).
                Type(formals, formals.Rows[formals.Rows.Count - 2].Cells[2], "42");
                ((Button)dialog.Controls.Find("m_cyOkButton", true).Single()).PerformClick();
            }))
            {
                // The Symbol Parameters command opens the dialog modally, and the timer's action
                // fills it in and clicks OK.
                m_framework.GetCommand(CySymbolEditor.SymbolParamsId).PerformClick();
            }
            Assert.Equal("42", doc.Model.ParamDefSet["Gain"].DefaultExpr);
            // The new parameter marks the symbol as modified. It is saved so the schematic below
            // finds the component in this folder.
            Assert.True(doc.IsModified);
            doc.Save();

            CyErr schErr;
            var sch = (NorleNo.Gde.Schematic.CySchematicDocument)m_framework.DocumentManager.NewFile(Path.Combine(m_dir, "top.cysch"), out schErr);
            var editor = (NorleNo.Gde.Schematic.CySchematicEditor)sch.ActiveEditor;
            // The component drawn in the project's folder is one of the project's components.
            Assert.True(editor.PlaceComponent(sch.Model.Project.Library.GetComponentMaster("Widget_v1_0", null), new PointF(240, 240)).IsOK);
            List<string> shown = null;
            using (P008_ParamEditTests.WhenShown(e =>
            {
                var grid = e.Controls.Find("params", true).OfType<DataGridView>().Single();
                // Each parameter row as name=value, so the check can look for Gain=42.
                shown = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "=" + r.Cells[1].Value).ToList();
                P008_ParamEditTests.Click(e, "cancel");
            }))
            {
                editor.EditInstParams(sch.Model.Insts.Single());
            }
            Assert.Contains("Gain=42", shown);
        }
    }
}

namespace NorleNo.Tests
{
    using System.IO;
    using NorleNo.Common.Db.GarreTec.Udb;
    using NorleNo.Gde.Udb;

    /// <summary>
    /// A UDB document as the IDE opens it (the GDE plug-in's UDB factory): a double-click on a
    /// datapath opens its configuration; an initial value changed there is one undo step, and is
    /// saved and read back when the document is opened again.
    /// </summary>
    [Collection("serial")]
    public class P026_UdbTests : IDisposable
    {
        private readonly CyApp m_app;
        private readonly NorleNoFramework m_framework = new NorleNoFramework();
        private readonly string m_file = Path.Combine(Path.GetTempPath(), "p026-" + Guid.NewGuid().ToString("N"), "Counter.cyudb");

        public P026_UdbTests()
        {
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            CyPlugin.InitializePlugins(new ICyPlugin[] { new ValleRixPlugin() }, m_framework);
            Directory.CreateDirectory(Path.GetDirectoryName(m_file));
        }

        public void Dispose()
        {
            m_app.Dispose();
            Directory.Delete(Path.GetDirectoryName(m_file), true);
        }

        private CalroLiaDocument Open()
        {
            CyErr err;
            Assert.True(m_framework.DocumentManager.OpenFile(m_file, out err), err.Message);
            ICyDocument doc;
            Assert.True(m_framework.DocumentManager.TryGetDocument(m_file, out doc));
            return (CalroLiaDocument)doc;
        }

        [Fact]
        public void ADatapathsInitialValueSetInItsConfigurationIsUndoneSavedAndReopened()
        {
            CyErr err;
            var doc = (CalroLiaDocument)m_framework.DocumentManager.NewFile(m_file, out err);
            Assert.True(err.IsOK, err.Message);
            // A datapath at (60,60) is added, saved and closed, so the test then works on a
            // reopened file.
            var dp = new CalroLiaDatapath(doc.Model, "dp", new CalroLiaDatapathShape(new PointF(60, 60)));
            doc.Model.AddDatapath(dp);
            doc.Save();
            m_framework.DocumentManager.CloseDocument(doc);

            doc = Open();
            dp = doc.Model.Datapaths.Single();
            // The register text of a new datapath shows 8'h00.
            Assert.Equal("8'h00", dp.Shape.Registers.GetText(0, 1));
            NorleNoCanvas canvas = doc.Model.SheetMgr[0].Canvas;
            // A point 4 units inside the datapath's bounds, where the double-click opens its
            // settings.
            PointF client = canvas.WorldToClient(new PointF(dp.Shape.EditBounds.X + 4, dp.Shape.EditBounds.Y + 4));
            using (P026_SymbolTests.WhenShown<CalroLiaSettingsDialog>(dialog =>
            {
                ((CalroLiaDatapath)dialog.Grid.SelectedObject).A0InitValueExpr = "8'h2A";
                dialog.AcceptButton.PerformClick();
            }))
            {
                typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(canvas,
                    new object[] { new MouseEventArgs(MouseButtons.Left, 2, (int)client.X, (int)client.Y, 0) });
            }
            Assert.Equal("8'h2A", doc.Model.Datapaths.Single().A0InitValueExpr);
            // The new value shows in both the model and the drawn register text.
            Assert.Equal("8'h2A", doc.Model.Datapaths.Single().Shape.Registers.GetText(0, 1));
            // Undo restores 8'h00, so the change made in the dialog was one step. Redo puts 8'h2A
            // back before saving.
            m_framework.GetCommand(CyCommandIDs.EditUndo).PerformClick();
            Assert.Equal("8'h00", doc.Model.Datapaths.Single().A0InitValueExpr);
            m_framework.GetCommand(CyCommandIDs.EditRedo).PerformClick();
            doc.Save();
            m_framework.DocumentManager.CloseDocument(doc);

            // The saved 8'h2A is read back as the value 42.
            Assert.Equal(42u, Open().Model.Datapaths.Single().A0InitValue.Value);
        }
    }
}

namespace NorleNo.Tests
{
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// A component of the installation's library (components/) placed on a new schematic of the IDE's
    /// document manager, as the component tests use it: the host's query and edit object for the
    /// instance (008's CyInstMgr, also the arguments of DRCs and API customization) and its customizer
    /// opened by the schematic editor.
    /// </summary>
    public sealed class P026_Placed : IDisposable
    {
        private readonly CyApp m_app;
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "p026-" + Guid.NewGuid().ToString("N"));
        public readonly NorleNoFramework Framework = new NorleNoFramework();
        public readonly CySchematicDocument Doc;
        public readonly CySchematicEditor Editor;
        public readonly CyInst Inst;
        public readonly CyEditorInstBindContext Ctx;
        public readonly CyInstMgr Mgr;

        /// <summary>
        /// Sets up a fresh app and framework, places one instance of the component at (240,240) on
        /// a new schematic in a unique folder, and builds a bind context and an instance manager
        /// over it. Single fails unless the schematic holds exactly that one instance.
        /// </summary>
        public P026_Placed(string component)
        {
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            CyPlugin.InitializePlugins(new ICyPlugin[] { new ValleRixPlugin() }, Framework);
            Directory.CreateDirectory(m_dir);
            CyErr err;
            Doc = (CySchematicDocument)Framework.DocumentManager.NewFile(Path.Combine(m_dir, "top.cysch"), out err);
            Editor = (CySchematicEditor)Doc.ActiveEditor;
            Assert.True(Editor.PlaceComponent(Doc.Model.Project.Library.GetComponentMaster(component, null), new PointF(240, 240)).IsOK);
            Inst = Doc.Model.Insts.Single();
            Ctx = new CyEditorInstBindContext(Doc.Model);
            Mgr = new CyInstMgr(Inst, Ctx);
        }

        /// <summary>Sets the parameter's expression on the instance (a value's invariant text).</summary>
        public P026_Placed Set(string name, object value)
        {
            // The value is turned into text with the invariant culture, so a double 1.5 becomes
            // "1.5" in any locale. A failed set fails the test with the returned message.
            CyErr err = Inst.SetParamExpr(name, Convert.ToString(value, CultureInfo.InvariantCulture), Ctx);
            Assert.True(err.IsOK, err.Message);
            return this;
        }

        public string Param(string name)
        {
            // The parameter's current value as invariant text.
            return Convert.ToString(Inst.ActiveParams[name].ValueAsObject, CultureInfo.InvariantCulture);
        }

        /// <summary>Opens the instance's customizer from the schematic editor; the action runs on it once shown.</summary>
        public void Edit(Action<CyTabbedParamEditor> whileShown)
        {
            using (P008_ParamEditTests.WhenShown(whileShown))
            {
                Editor.EditInstParams(Inst);
            }
            Assert.Null(P008_ParamEditTests.Left);
        }

        /// <summary>The arguments a design's build hands a customizer (that build is not in the IDE's), over the instance's query.</summary>
        public sealed class BuildArgs : NorleNo.Extensions.Gde.ICyAPICustomizeArgs_v2, NorleNo.Extensions.Gde.ICyLibraryCustomizeArgs_v1,
            NorleNo.Extensions.Gde.ICyProvidedBundleArgs_v1
        {
            /// <summary>
            /// InstQuery and TermQuery are the same instance manager, the v1 properties return
            /// those two, and APIFitterQuery is always null.
            /// </summary>
            public BuildArgs(CyInstMgr mgr, string bundleId = null) { InstQuery = mgr; TermQuery = mgr; BundleID = bundleId; }
            public NorleNo.Extensions.Gde.ICyInstQuery_v1 InstQuery { get; private set; }
            public NorleNo.Extensions.Gde.ICyTerminalQuery_v1 TermQuery { get; private set; }
            public NorleNo.Extensions.Gde.ICyAPIFitterQuery_v2 APIFitterQuery { get { return null; } }
            public NorleNo.Extensions.Gde.ICyInstQuery_v1 InstQuery_v1 { get { return InstQuery; } }
            public NorleNo.Extensions.Gde.ICyTerminalQuery_v1 TermQuery_v1 { get { return TermQuery; } }
            public string BundleID { get; private set; }
        }

        /// <summary>
        /// Each call builds new arguments over the same Mgr, with an optional bundle ID.
        /// </summary>
        public BuildArgs Args(string bundleId = null)
        {
            return new BuildArgs(Mgr, bundleId);
        }

        /// <summary>The names of the editor's pages.</summary>
        public static List<string> Pages(CyTabbedParamEditor editor)
        {
            // Finds the editor's "tabs" control and returns its page titles in tab order.
            return editor.Controls.Find("tabs", true).OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select(p => p.Text).ToList();
        }

        public void Dispose()
        {
            // The instance manager is disposed before the document and app it depends on, and the
            // folder is deleted last.
            Mgr.Dispose();
            Doc.Dispose();
            m_app.Dispose();
            Directory.Delete(m_dir, true);
        }
    }
}
