// Written from its callers (the editor's DrawWire mode and CyWireToolState, which nothing started): the
// schematic editor's wire tool. W starts it; a click starts a wire at the grid point (a terminal's contact
// point is on the grid), the wire follows the mouse as a Manhattan preview, and a second click ends it:
// its segments join the schematic as one undo step. Escape or a right click leaves the tool. The
// schematic editor bands wires (rubber-banding) when its instances move.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Gde.Common;

namespace NorleNo.Gde.Schematic
{
    public partial class CySchematicEditor<TDoc, TModel>
    {
        private CyWireToolState m_wireState = CyWireToolState.Initial;
        private PointF m_wireStart;
        private readonly List<CyShape> m_wirePreview = new List<CyShape>();

        protected override bool RbrEditorSupportsRubberBanding
        {
            get { return true; }
        }

        protected override void OnCanvasKeyDownHandler(CyCanvas canvas, KeyEventArgs e)
        {
            if (e.KeyData == Keys.W)
            {
                InteractionMode = CyInteractionMode.DrawWire;
            }
            else if (e.KeyData == Keys.Escape && InteractionMode == CyInteractionMode.DrawWire)
            {
                EndWireTool();
            }
            else
            {
                base.OnCanvasKeyDownHandler(canvas, e);
            }
        }

        protected override void OnCanvasMouseDownHandler(CyCanvas canvas, MouseEventArgs e)
        {
            if (InteractionMode != CyInteractionMode.DrawWire)
            {
                base.OnCanvasMouseDownHandler(canvas, e);
                return;
            }
            if (e.Button == MouseButtons.Right)
            {
                EndWireTool();
                return;
            }
            PointF pt = ValleRixSheetEditor.ForceAdjustForGrid(canvas.ClientToWorld(e.Location));
            if (m_wireState != CyWireToolState.Started)
            {
                m_wireStart = pt;
                m_wireState = CyWireToolState.Started;
                return;
            }
            RemoveWirePreview();
            if (pt != m_wireStart)
            {
                AddWire(ManhattanPoints(m_wireStart, pt));
            }
            m_wireState = CyWireToolState.Completed;
        }

        protected override void OnCanvasMouseMoveHandler(NorleNoCanvas canvas, MouseEventArgs e)
        {
            base.OnCanvasMouseMoveHandler(canvas, e);
            if (InteractionMode == CyInteractionMode.DrawWire && m_wireState == CyWireToolState.Started)
            {
                RemoveWirePreview();
                var preview = new CyRbrWirePreviewShape(ManhattanPoints(m_wireStart,
                    ValleRixSheetEditor.ForceAdjustForGrid(canvas.ClientToWorld(e.Location))), Color.Black);
                preview.EditStart(true);
                canvas.Add((int)CyCanvasLayer.PreviewLayer, preview);
                m_wirePreview.Add(preview);
            }
        }

        /// <summary>Across, then down: the points of a wire from start to end.</summary>
        private static List<PointF> ManhattanPoints(PointF start, PointF end)
        {
            var points = new List<PointF> { start };
            PointF corner = new PointF(end.X, start.Y);
            if (corner != start && corner != end)
            {
                points.Add(corner);
            }
            points.Add(end);
            return points;
        }

        /// <summary>The wire's segments join the schematic, named as one net, as one undo step.</summary>
        private void AddWire(List<PointF> points)
        {
            string name = null;
            for (int i = 1; name == null; i++)
            {
                name = "Net_" + i;
                foreach (CyWire wire in Parent.Model.Wires)
                {
                    if (wire.WireShape.Label != null && wire.WireShape.Label.EditText == name)
                    {
                        name = null;
                        break;
                    }
                }
            }
            using (ValleRixSessionScope.Create(Parent.UndoStack, UndoHelper))
            {
                for (int i = 1; i < points.Count; i++)
                {
                    CyWire wire = RbrAddWireToModel(points[i - 1], points[i], name, CyTermType.cyDigital);
                    Parent.UndoStack.Push(CyUndoAction.cyCreateNew, wire.UndoObj, Model.IsModified, UndoHelper);
                }
            }
            Parent.Model.MakeConnUpToDate();
            Canvas.Invalidate();
        }

        private void RemoveWirePreview()
        {
            foreach (CyShape shape in m_wirePreview)
            {
                if (shape.IsOnCanvas)
                {
                    shape.EditCancel();
                    Canvas.Remove(shape);
                }
            }
            m_wirePreview.Clear();
        }

        private void EndWireTool()
        {
            RemoveWirePreview();
            m_wireState = CyWireToolState.Initial;
            ResetInteractionModeToReady(true);
        }
    }
}
