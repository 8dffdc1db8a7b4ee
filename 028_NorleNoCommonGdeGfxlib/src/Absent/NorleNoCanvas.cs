// Written from its callers (026's graphical editor; 022 and 033 make it too): the canvas an editor
// of the IDE shows a sheet on, and the rubber-band rectangle that selects or zooms on it.
using System;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Framework;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>A canvas that belongs to an editor of the IDE framework.</summary>
    public class NorleNoCanvas : CyCanvas
    {
        public NorleNoCanvas(NorleNoFramework framework)
        {
            Framework = framework;
        }

        public NorleNoCanvas(NorleNoFramework framework, int splitThreshold, RectangleF pageBounds, int border)
            : base(splitThreshold, pageBounds, border)
        {
            Framework = framework;
        }

        public NorleNoFramework Framework { get; private set; }

        private Action<RectangleF> m_zoomToRect;
        private Action<RectangleF> m_selectToRect;
        private CySelectionRectangle m_dragRect;
        private Point m_dragStart;

        /// <summary>A drag with the left button and Ctrl held hands the client rectangle dragged out to the action (the editor zooms to it).</summary>
        public void EnableZoomToRect(Action<RectangleF> zoomToRect)
        {
            m_zoomToRect = zoomToRect;
        }

        /// <summary>A Ctrl drag no longer zooms (the editor that enabled it is closing).</summary>
        public void DisableZoomToRect()
        {
            m_zoomToRect = null;
        }

        /// <summary>A drag with the left button from a place no shape covers hands the world rectangle dragged out to the action (the editor selects what it holds).</summary>
        public void EnableSelectToRect(Action<RectangleF> selectToRect)
        {
            m_selectToRect = selectToRect;
        }

        /// <summary>Whether a zoom rectangle is being dragged out.</summary>
        public bool IsZooming { get; private set; }

        /// <summary>Whether a selection rectangle is being dragged out.</summary>
        public bool IsSelecting { get; private set; }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                IsZooming = m_zoomToRect != null && (ModifierKeys & Keys.Control) != 0;
                IsSelecting = !IsZooming && m_selectToRect != null && GetItemAt(e.Location) == null;
                if (IsZooming || IsSelecting)
                {
                    m_dragStart = e.Location;
                    m_dragRect = new CySelectionRectangle(this);
                    m_dragRect.StartAtClientPt(e.Location);
                    return;
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (IsZooming || IsSelecting)
            {
                m_dragRect.UpdateCurrentStopClientPt(e.Location);
                return;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (IsZooming || IsSelecting)
            {
                RectangleF world = m_dragRect.StopAtClientPt(e.Location);
                bool zooming = IsZooming;
                IsZooming = IsSelecting = false;
                if (zooming)
                {
                    m_zoomToRect(RectangleF.FromLTRB(Math.Min(m_dragStart.X, e.X), Math.Min(m_dragStart.Y, e.Y),
                        Math.Max(m_dragStart.X, e.X), Math.Max(m_dragStart.Y, e.Y)));
                }
                else
                {
                    m_selectToRect(world);
                }
                return;
            }
            base.OnMouseUp(e);
        }
    }

    /// <summary>
    /// The rectangle the user drags out on a canvas: it starts at a world point, follows the mouse in
    /// client points, and gives the world rectangle it covers when it stops.
    /// </summary>
    public class CySelectionRectangle
    {
        private readonly CyCanvas m_canvas;
        private PointF m_startWorld;
        private Rectangle m_lastDrawn = Rectangle.Empty;

        public CySelectionRectangle(CyCanvas canvas)
        {
            m_canvas = canvas;
        }

        public void StartAtWorldPt(PointF worldPt)
        {
            m_startWorld = worldPt;
        }

        public void StartAtClientPt(PointF clientPt)
        {
            m_startWorld = m_canvas.ClientToWorld(clientPt);
        }

        /// <summary>Redraws the rectangle from the start to the client point.</summary>
        public void UpdateCurrentStopClientPt(PointF clientPt)
        {
            Erase();
            m_lastDrawn = m_canvas.RectangleToScreen(Rectangle.Round(ClientRect(clientPt)));
            ControlPaint.DrawReversibleFrame(m_lastDrawn, Color.Black, FrameStyle.Dashed);
        }

        /// <summary>Erases the rectangle and gives the world rectangle from the start to the client point.</summary>
        public RectangleF StopAtClientPt(PointF clientPt)
        {
            Erase();
            PointF stopWorld = m_canvas.ClientToWorld(clientPt);
            return RectangleF.FromLTRB(Math.Min(m_startWorld.X, stopWorld.X), Math.Min(m_startWorld.Y, stopWorld.Y),
                Math.Max(m_startWorld.X, stopWorld.X), Math.Max(m_startWorld.Y, stopWorld.Y));
        }

        private RectangleF ClientRect(PointF clientPt)
        {
            PointF start = m_canvas.WorldToClient(m_startWorld);
            return RectangleF.FromLTRB(Math.Min(start.X, clientPt.X), Math.Min(start.Y, clientPt.Y),
                Math.Max(start.X, clientPt.X), Math.Max(start.Y, clientPt.Y));
        }

        private void Erase()
        {
            if (!m_lastDrawn.IsEmpty)
            {
                ControlPaint.DrawReversibleFrame(m_lastDrawn, Color.Black, FrameStyle.Dashed);
                m_lastDrawn = Rectangle.Empty;
            }
        }
    }
}
