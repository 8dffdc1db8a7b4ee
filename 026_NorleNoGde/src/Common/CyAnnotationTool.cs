/*
 * Finishes an annotation drag by choosing between a box text and a point text, each built by a
 * factory the caller supplies. It always tears down the preview through the base class afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Gde.Common
{
    // This tool creates or edits an CyAnnotation.
    public class CyAnnotationTool : CyShapeCreationTool
    {
        private static CyAnnotationTool m_instance;

        public static CyAnnotationTool Instance
        {
            // Kept in its own static field, so this instance is separate from
            // CyShapeCreationTool.Instance.
            get { return m_instance ?? (m_instance = new CyAnnotationTool()); }
        }

        public ICyGdeShape EndCreation(Func<CyInteractionMode, RectangleF, ICyGdeShape> getCreationBoxTextShape, Func<CyInteractionMode, PointF, ICyGdeShape> getCreationPointTextShape, CyCanvas canvas)
        {
            CyAnnotation returnAnnotation = null;
            if (m_started)
            {
                //
                // get the scale
                //
                float xscale;
                float yscale;
                m_previewShape.Shape.GetScaleRatios(out xscale, out yscale);

                // The preview's pending edit is committed before its bounds and location are read
                // for the new annotation.
                m_previewShape.Shape.EditCommit();

                //
                // get min drag size
                //
                var dragsize = SystemInformation.DragSize;

                // A box is chosen when either scale ratio exceeds the system drag size in that
                // axis. With a 4 by 4 drag size, ratios of 10 and 1 give a box, while 2 and 3
                // leave a point text.
                if (dragsize.Width < Math.Abs(xscale) || SystemInformation.DragSize.Height < Math.Abs(yscale))
                {
                    // scale appers large enough, so make it a box text
                    returnAnnotation = (CyAnnotation)getCreationBoxTextShape(CyInteractionMode.CreatingAnnotation, m_previewShape.Shape.EditBounds);
                }
                else
                {
                    // leave it as a point size text
                    returnAnnotation = (CyAnnotation)getCreationPointTextShape(CyInteractionMode.CreatingAnnotation, m_previewShape.Shape.Location);
                }

                if (returnAnnotation != null)
                {
                    // The new annotation is placed at the preview's location. A null from the
                    // factory, or no started creation, makes the method return null after cleanup.
                    returnAnnotation.MoveTo(m_previewShape.Shape.Location);
                }
            }
            CancelCreation(canvas);
            return returnAnnotation;
        }
    }
}
