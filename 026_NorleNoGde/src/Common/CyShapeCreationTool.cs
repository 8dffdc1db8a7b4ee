/*
 * Holds the state of one shape being created by dragging. StartCreation puts a preview shape on
 * the canvas foreground layer, Update and UpdateLocation scale or move it, and EndCreation either
 * keeps or discards it. CancelCreation removes the preview and resets every field. EndCreation
 * always calls it, so each creation leaves the tool idle.
 */
using System.Drawing;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Gde.Common
{
    // This contains base logic for tools which create graphical shapes.
    public class CyShapeCreationTool
    {
        private static CyShapeCreationTool m_instance = null;

        /// <summary>
        /// The preview being dragged; null whenever no creation is active.
        /// </summary>
        protected ICyGdeShape m_previewShape;

        private PointF m_location;

        /// <summary>
        /// The last raw drag delta passed to Update, reported through OverallScale. The preview
        /// itself is scaled by the adjusted delta.
        /// </summary>
        private PointF m_scaleTotalDelta;

        protected bool m_started;

        public static CyShapeCreationTool Instance
        {
            get { return m_instance ?? (m_instance = new CyShapeCreationTool()); }
        }

        protected ICyGdeShape Shape
        {
            get { return m_previewShape; }
            set { m_previewShape = value; }
        }

        protected PointF Location
        {
            get { return m_location; }
            set { m_location = value; }
        }

        public PointF OverallScale
        {
            get { return m_scaleTotalDelta; }
            protected set { m_scaleTotalDelta = value; }
        }

        protected bool Started
        {
            get { return m_started; }
        }

        protected CyShapeCreationTool()
        {
            m_previewShape = null;
            m_location = PointF.Empty;
            m_scaleTotalDelta = PointF.Empty;
            m_started = false;
        }

        public void StartCreation(CyCanvas canvas, PointF location, ICyGdeShape shape)
        {
            // A second start while one is active is ignored, and the first preview is kept.
            if (!m_started)
            {
                m_location = location;
                m_scaleTotalDelta = new PointF(0,0);
                m_previewShape = shape;

                // The moved item needs to be at the top layer instead of the item layer.
                canvas.Add(canvas.ForegroundLayer, new[] { m_previewShape.Shape });
                m_previewShape.Shape.EditStart(true);
                
                m_started = true;
            }
        }

        public void Update(PointF totalDelta, PointF adjustedTotalDelta)
        {
            if (m_started)
            {
                m_scaleTotalDelta = totalDelta;
                // Scales by the adjusted delta, with the location given to StartCreation passed
                // along as the reference point.
                m_previewShape.Shape.EditScaleTo(adjustedTotalDelta.X, adjustedTotalDelta.Y, m_location);
            }
        }

        public void UpdateLocation(PointF location)
        {
            if (m_started)
            {
                m_previewShape.Shape.EditMoveTo(location.X, location.Y);
            }
        }

        public virtual ICyGdeShape EndCreation(CyCanvas canvas)
        {
            ICyGdeShape createdShape = null;
            if (m_started)
            {
                var bounds = m_previewShape.Shape.EditPreviewDisplayBounds().Size;
                // A shape with zero width and zero height, such as a click with no drag, is
                // discarded; a 50 by 0 line still counts.
                if (bounds.Width != 0 || bounds.Height != 0)
                {
                    if (m_previewShape is CyGdePolylineShape)
                    {
                        var polyline = m_previewShape as CyGdePolylineShape;
                        polyline.RoundPoints();
                    }

                    // Move in the modification.
                    m_previewShape.Shape.EditCommit();

                    createdShape = m_previewShape;
                }
            }
            // Removes the preview from the canvas and resets the fields even for a kept shape,
            // whose z-order is then cleared.
            CancelCreation(canvas);

            if (createdShape != null)
            {
                createdShape.Shape.ClearZorder();
            }

            return createdShape;
        }

        public void CancelCreation(CyCanvas canvas)
        {
            // Calling this when nothing is started only resets the fields.
            if (m_started)
            {
                //
                // remove preview editing first
                //
                m_previewShape.Shape.EditCancel();

                canvas.Remove(new[] { m_previewShape.Shape });
            }

            m_previewShape = null;
            m_location = PointF.Empty;
            m_scaleTotalDelta = PointF.Empty;
            m_started = false;
        }
    }
}
