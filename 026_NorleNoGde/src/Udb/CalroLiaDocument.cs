// Written from their callers (the UDB items' shapes, 008's ICalroLiaShapeEditor): the UDB document
// (.cyudb), its editor, which configures the item of a double-clicked shape in a settings dialog
// (one undo step), and the factory the GDE plug-in registers for UDB files.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.GarreTec.Udb;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;
using NorleNo.Gde.Common;
using NorleNo.Gde.Schematic;

namespace NorleNo.Gde.Udb
{
    /// <summary>The settings of a UDB item: a property grid over a copy of the item, taken by the item on OK.</summary>
    public class CalroLiaSettingsDialog : Form
    {
        /// <summary>
        /// The grid edits the object it is given in place, so whatever is typed is already in that
        /// object before OK is pressed; Edit passes a copy, which is why Cancel leaves the real
        /// item untouched.
        /// </summary>
        public CalroLiaSettingsDialog(string title, object settings)
        {
            Text = title;
            ClientSize = new Size(420, 480);
            StartPosition = FormStartPosition.CenterParent;
            Grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = settings, ToolbarVisible = false };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            // With right-to-left flow the first control added sits at the right edge, so Cancel
            // ends up rightmost and OK to its left.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // WinForms docks controls in reverse order of the collection, so the bottom panel
            // added after the grid takes its strip first and the grid fills only what is left
            // above it.
            Controls.Add(Grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public PropertyGrid Grid { get; private set; }
    }

    /// <summary>The editor of a UDB document's sheet: a double-click on an item's shape configures the item.</summary>
    public class CalroLiaEditor : ValleRixEditor<ValleRixDocument<CalroLiaModel>, CalroLiaModel>, ICalroLiaShapeEditor
    {
        public CalroLiaEditor(NorleNoFramework framework, CySheet sheet, ValleRixDocument<CalroLiaModel> parent)
            : base(framework, sheet, parent, false, "GDE/UDB_Editor.htm")
        {
        }

        protected override void OnCanvasMouseDoubleClickHandler(CyCanvas canvas, MouseEventArgs e)
        {
            // Only a left double-click hits an item; any other button starts with no shape and
            // goes to the base handler.
            CyShape shape = e.Button == MouseButtons.Left ? canvas.GetItemAt((PointF)e.Location) : null;
            // The walk up the parent chain means a double-click on a child shape inside an item
            // still configures the item itself.
            while (shape != null && !(shape is ICyGdeConfigableShape<ICalroLiaShapeEditor>))
            {
                shape = shape.Parent;
            }
            if (shape != null)
            {
                ((ICyGdeConfigableShape<ICalroLiaShapeEditor>)shape).Configure(this);
                // The base handler is skipped once a shape has been configured, so a single
                // double-click never does both.
                return;
            }
            base.OnCanvasMouseDoubleClickHandler(canvas, e);
        }

        /// <summary>
        /// Shows the settings of a copy of the item; on OK the item takes them (pull), as one undo
        /// step, and the document is modified.
        /// </summary>
        private void Edit<T>(T item, string title, Action<T, T> pull) where T : CyCrate
        {
            // The dialog edits a copy, so a cancelled dialog needs no undo and leaves the item as
            // it was.
            var copy = (T)item.CopyForUndo();
            using (var dialog = new CalroLiaSettingsDialog(title, copy))
            {
                // Cancel or closing the dialog returns before any undo step, modified flag or
                // repaint.
                if (dialog.ShowDialog(DisplayControl.FindForm()) != DialogResult.OK)
                {
                    return;
                }
            }
            // The parent document provides the undo support; the item is announced before pull
            // changes it and closed afterwards, all inside one session scope, so the change is
            // recorded as a single undo step.
            IDrateZaupporter supporter = Parent;
            using (supporter.CreateUndoSessionScope())
            {
                supporter.StartingUndoableModify(item);
                pull(item, copy);
                supporter.FinishedUndoableModify();
            }
            // The modified flag and the repaint come only after the undo bookkeeping has finished.
            Model.SetIsModifiedState(true);
            Canvas.Invalidate();
        }

        public void EditDatapathReg(CalroLiaDatapath dp)
        {
            // For a datapath the direction is reversed: the edited copy pushes all of its
            // registers into the item.
            Edit(dp, "Datapath Configuration", (d, edited) => edited.PushAllRegisters(d));
        }

        /// <summary>
        /// Conditions, inputs and instructions all open the same whole-datapath dialog as the
        /// registers.
        /// </summary>
        public void EditDatapathCond(CalroLiaDatapath dp)
        {
            EditDatapathReg(dp);
        }

        public void EditDatapathInputs(CalroLiaDatapath dp)
        {
            EditDatapathReg(dp);
        }

        public void EditDatapathInstr(CalroLiaDatapath dp, CalroLiaInstruction instr)
        {
            EditDatapathReg(dp);
        }

        public void EditControlReg(CalroLiaControlReg cr)
        {
            Edit(cr, "Control Register", (c, edited) => c.PullConfig(edited));
        }

        public void EditStatusReg(CalroLiaStatusReg sr)
        {
            Edit(sr, "Status Register", (s, edited) => s.PullConfig(edited));
        }

        public void EditStatusIntReg(CalroLiaStatusIntReg si)
        {
            Edit(si, "Status Interrupt Register", (s, edited) => s.PullConfig(edited));
        }

        public void EditCount7(CalroLiaCount7 c7)
        {
            Edit(c7, "Count7", (c, edited) => c.PullConfig(edited));
        }

        public void EditFsmState(CalroLiaFsmState state)
        {
            Edit(state, "State", (s, edited) => s.PullConfig(edited));
        }

        public void EditFsmTransition(CalroLiaFsmTransition transition)
        {
            // The edited copy pushes its settings into the transition's shape, and the transition
            // then pulls them from that shape, so the new values reach the transition by way of
            // its shape.
            Edit(transition, "Transition", (t, edited) => { edited.PushConfig(t.Shape); t.PullConfig(t.Shape); });
        }
    }

    /// <summary>An open UDB file: one sheet, edited by a CalroLiaEditor.</summary>
    public class CalroLiaDocument : ValleRixDocument<CalroLiaModel>
    {
        /// <summary>
        /// The base is given the mode name, the file extension, the file-dialog filter and the
        /// shape preference.
        /// </summary>
        public CalroLiaDocument(NorleNoFramework framework)
            : base(framework, "UDB", ".cyudb", "UDB documents (*.cyudb)|*.cyudb", GarreTecShapePreferences.ShapePreference)
        {
        }

        protected override IValleRixSheetEditor CreateSheetEditor(CySheet sheet, CalroLiaModel model)
        {
            // Each sheet gets its own editor whose parent is this document, which is the undo
            // supporter that Edit uses.
            return new CalroLiaEditor(Framework, sheet, this);
        }

        protected override void DestroySheetEditor(IValleRixSheetEditor editor)
        {
            editor.Dispose();
        }
    }

    /// <summary>The factory of UDB documents (.cyudb), registered with the framework's document manager.</summary>
    public class CalroLiaEditorFactory : ValleRixDocumentFactory<CalroLiaModel>
    {
        public CalroLiaEditorFactory(NorleNoFramework framework) : base(framework)
        {
        }

        protected override string Mode { get { return "UDB"; } }
        protected override bool SupportsFindReplace { get { return false; } }
        protected override string FileTypeHandled { get { return "UDB"; } }
        protected override ICollection<string> Extensions { get { return new[] { ".cyudb" }; } }
        protected override bool MustBeInPrjToOpen { get { return false; } }

        protected override ValleRixDocument<CalroLiaModel> CreateDocument(CalroLiaModel model, string fileName, string canonicalName)
        {
            // The tab shows only the file name; for example, a path ending in "counter.cyudb"
            // gives the tab "counter.cyudb".
            var doc = new CalroLiaDocument(Framework);
            doc.Load(model);
            doc.TabText = System.IO.Path.GetFileName(fileName);
            return doc;
        }

        protected override CyRsltOrErr<CalroLiaModel> CreateNewModel(string fileName, string canonicalName)
        {
            string blockName;
            // The project and the block name both come from the canonical name, and the new model
            // is named after the block.
            var project = CySchematicEditorFactory.GetProject(canonicalName, out blockName);
            return new CyRsltOrErr<CalroLiaModel>(new CalroLiaModel(blockName, project, canonicalName));
        }

        /// <summary>The UDB document of the file, in the project of its folder.</summary>
        public override CyRsltOrErr<CalroLiaModel> LoadExistingModel(string canonicalName)
        {
            // A failed load is returned unchanged; on success the project is attached from the
            // file's location rather than taken from the file.
            CyRsltOrErr<CalroLiaModel> result = LoadExistingModel<CalroLiaModel>(canonicalName);
            if (result.IsOk)
            {
                string blockName;
                result.Value.Project = CySchematicEditorFactory.GetProject(canonicalName, out blockName);
                result.Value.PostDeserializeFixup();
                // The modified flag is cleared last, so the fixup after loading does not show up
                // as an unsaved edit.
                result.Value.SetIsModifiedState(false);
            }
            return result;
        }
    }
}
