// Written from its callers (CySchematicEditor and the schematic document): the editor of a
// schematic's sheet, over the GDE editor. It places library components (a drop, AddInst) and
// opens a placed instance's customizer (a double-click, LaunchInstParamEditor) or its tuner (Launch Tuner);
// a selected instance's context menu has its customizer's items.
using System;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Extensions.Gde;
using NorleNo.Framework;
using NorleNo.Gde.Common;

namespace NorleNo.Gde.Schematic
{
    public partial class CySchematicEditor<TDoc, TModel> : ValleRixEditor<TDoc, TModel>
        where TDoc : ValleRixDocument<TModel>
        where TModel : CySchematic
    {
        /// <summary>The schematic the editor shows (its sheet's automation lists its instances).</summary>
        internal TModel Schematic
        {
            get { return Model; }
        }

        public CySchematicEditor(LanlaToProject project, NorleNoFramework framework, CySheet sheet, TDoc parent, bool isReadOnly)
            : base(framework, sheet, parent, isReadOnly, "GDE/Schematic_Editor.htm")
        {
            Project = project;
            parent.Model.EditInstParamDelegate = EditInstParams;
            framework.RegisterCommandHandler(CySchematicEditorFactory.LaunchTunerId, this, LaunchTunerClicked);
            Canvas.AllowDrop = true;
            Canvas.DragEnter += delegate(object sender, DragEventArgs e)
            {
                e.Effect = e.Data.GetDataPresent(typeof(CyComponentMaster)) ? DragDropEffects.Copy : DragDropEffects.None;
            };
            Canvas.DragDrop += delegate(object sender, DragEventArgs e)
            {
                CyComponentMaster master = e.Data.GetData(typeof(CyComponentMaster)) as CyComponentMaster;
                if (master != null)
                {
                    PlaceComponent(master, Canvas.ClientToWorld(Canvas.PointToClient(new Point(e.X, e.Y))));
                }
            };
        }

        /// <summary>The project the schematic belongs to.</summary>
        public LanlaToProject Project { get; private set; }

        private CyEditorInstBindContext BindContext
        {
            get { return new CyEditorInstBindContext(Parent.Model); }
        }

        /// <summary>
        /// A component of the library dropped at the world point: a new instance of it, inserted as
        /// one undo step; its customizer opens when the component asks for that on a drop.
        /// </summary>
        public CyErr PlaceComponent(CyComponentMaster master, PointF worldPt)
        {
            TModel model = Parent.Model;
            CySymbol symbol = CyInst.CreateSymbol(master, model.Project);
            CyInst inst = CyInst.Create(master, symbol, model, BindContext);
            return CySchematicEditor.AddInst(inst, model, symbol, null, worldPt, CySchematicEditor.CyInstPlacementType.SetLocationTo,
                false, Parent, Canvas, BindContext, Framework);
        }

        /// <summary>Opens the instance's customizer (or the host's parameter editor), as one undo step.</summary>
        public void EditInstParams(CyInst inst)
        {
            CyInstCustomizerProvider provider = new CyInstCustomizerProvider();
            inst.GetCustomizerProvider(BindContext, ref provider);
            CySchematicEditor.LaunchInstParamEditor(inst, true, provider.GetParamEditHook_v1(), Parent, BindContext, Framework);
            Canvas.Invalidate();
        }

        /// <summary>The context menu of one selected instance ends with the items its customizer adds.</summary>
        protected override void GetShapeEditorSpecifiedPopupMenu(ref CyPopupMenu popupMenu)
        {
            CyShape[] selected = Canvas.SelectedShapes;
            CyInst inst = selected.Length == 1 && selected[0] is CyInstShape ? ((CyInstShape)selected[0]).Instance : null;
            if (inst == null)
            {
                return;
            }
            foreach (NorleNo.Extensions.Gde.CyContextMenuItem_v1 item in inst.GetContextMenuItems(BindContext))
            {
                NorleNo.Extensions.Gde.CyContextMenuItem_v1 picked = item;
                BarButtonCommand command = new BarButtonCommand("Schematic", item.Text, item.Text);
                command.Click += delegate
                {
                    CyErr err = inst.ClickContextMenuItem(picked, BindContext);
                    if (err.IsNotOk)
                    {
                        CyApp.CurrentMsgMgr.WriteLine(err.Message);
                    }
                };
                popupMenu.CommandLinks.Add(command.CreateCommandLink());
            }
        }

        /// <summary>Launch Tuner acts on one selected instance (the menu enables it when the component has a tuner).</summary>
        protected override bool IsValid(CyCommandID commandId)
        {
            if (commandId == CySchematicEditorFactory.LaunchTunerId)
            {
                return Canvas.SelectedShapesCount == 1 && Canvas.SelectedShapes[0] is CyInstShape;
            }
            return base.IsValid(commandId);
        }

        /// <summary>The instance menu's Launch Tuner: the selected instance's tuner opens, on its own thread.</summary>
        private void LaunchTunerClicked(object sender, CyCommandClickedEventArgs e)
        {
            CyInstShape shape = Canvas.SelectedShapesCount == 1 ? Canvas.SelectedShapes[0] as CyInstShape : null;
            if (shape != null)
            {
                NorleNo.Gde.Tuner.CyTunerStartup.StartTuner(shape.Instance);
            }
        }

        /// <summary>A double-click on a placed instance opens its customizer.</summary>
        protected override void OnCanvasMouseDoubleClickHandler(CyCanvas canvas, MouseEventArgs e)
        {
            CyShape shape = e.Button == MouseButtons.Left ? canvas.GetItemAt((PointF)e.Location) : null;
            while (shape != null && !(shape is CyInstShape))
            {
                shape = shape.Parent;
            }
            CyInst inst = shape == null ? null : ((CyInstShape)shape).Instance;
            if (inst != null)
            {
                EditInstParams(inst);
                return;
            }
            base.OnCanvasMouseDoubleClickHandler(canvas, e);
        }
    }
}
