using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.GdeGfxlib;
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    internal static class CyDvUtils
    {
    #region Public CyDvUtils

        /// <summary>
        /// A constant that signifies that there is no name. So when piecing together the fill string,
        /// it can be checked for.
        /// </summary>
        internal const String UNKNOWN_NAME = "-";

        internal static String PrintPortAndGenerics(CyBox box)
        {
            StringBuilder sb = new StringBuilder();
            using (TextWriter writer = new StringWriter(sb))
            {
                if (box.IsCarryingCell)
                {
                    CyCell cell = box.CarriedAsCell;
                    if (null != cell)
                    {
                        CyPrintStyle style = new CyPrintStyle(0, CyPrintStyleLevel.PRIVATE_PARAM);
                        cell.Print(writer, style);
                    }
                }
                if (box.IsCarryingBlock)
                {
                    CyBlock block = box.CarriedAsBlock;
                    if (null != block)
                    {
                        foreach (CyLogObject log in block)
                        {
                            log.Print(writer, new CyPrintStyle());
                        }
                    }
                }
            }
            // Printers write bare "\n"; this turns it into the platform line ending so the
            // properties panel shows each item on its own line.
            sb.Replace("\n", Environment.NewLine);
            return sb.ToString();
        }

        internal static String GetToolWindowText(CySignal signal)
        {
            if (null == signal)
            {
                return String.Empty;
            }

            StringBuilder sb = new StringBuilder();
            using (TextWriter writer = new StringWriter(sb))
            {
                signal.Print(writer, new CyPrintStyle());
            }
            return sb.ToString();
        }

        internal static String GetToolWindowText(CyCarrier carrier)
        {
            if (null == carrier)
            {
                return String.Empty;
            }

            StringBuilder sb = new StringBuilder();
            using (TextWriter writer = new StringWriter(sb))
            {
                carrier.Print(writer, new CyPrintStyle());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Will print the right text to the tool window for this element
        /// </summary>
        internal static String GetToolWindowText(CyCell cell)
        {
            if (null == cell)
            {
                return String.Empty;
            }

            StringBuilder sb = new StringBuilder();
            using (TextWriter writer = new StringWriter(sb))
            {
                cell.Print(writer, new CyPrintStyle());
            }
            return sb.ToString();
        }
        /// <summary>
        /// Will deflate the passed-in Bounds by 0.6 points all around
        /// </summary>
        internal static RectangleF DeflateBorder(RectangleF bounds)
        {
            // Half the border is moved in on each side and the whole border taken off width and
            // height. With BLOCK_BORDER 1.2, a box at (0,0) sized 30x30 becomes (0.6,0.6) sized
            // 28.8x28.8, so a 1.2-wide pen centred on the edge stays inside the original box.
            RectangleF ret = new RectangleF(bounds.Left + CyDvStyles.BLOCK_BORDER / 2f, bounds.Top + CyDvStyles.BLOCK_BORDER / 2f,
                                                       bounds.Width - CyDvStyles.BLOCK_BORDER, bounds.Height - CyDvStyles.BLOCK_BORDER);
            return ret;
        }

        /// <summary>
        /// Get the zoom level of the canvas
        /// </summary>
        internal static Single GetZoomLevel(CyShape shape, PaintEventArgs e)
        {
            Single zoom = 0.0f;

            CyCanvas canvas = shape.Canvas;

            // Shapes that are not on a canvas yet are resolved by walking up the parent chain to
            // the first ancestor that has one.
            while (null == canvas)
            {
                shape = shape.Parent;
                if (shape == null)
                {
                    // In case a canvas is not available, get them from paint event transform elements directly
                    float[] tranElements = e.Graphics.Transform.Elements;
                    // With no canvas, the scale is read from the Graphics matrix: elements 0 and 3
                    // are the x and y scale, and the larger one is used.
                    zoom = Math.Max(tranElements[0],tranElements[3]);
                    return zoom;
                }

                canvas = shape.Canvas;
            }

            // Effective zoom is the canvas zoom times the page-unit scale, so a zoom of 2 with a
            // page scale of 1.5 gives 3.
            return canvas.ZoomScale * canvas.PageUnitScale.X;
        }


        /// <summary>
        /// Create an injack or an outjack.
        /// </summary>
        /// <param name="x">The center of the circle in the x coordinate.</param>
        /// <param name="y">The center of the circle in the y coordinate.</param>
        /// <param name="name">Mouse-over tooltip for this shape.</param>
        /// <returns>The jack to add to a wire bundle.</returns>
        internal static CyShape CreateConnect(float x, float y, String name)
        {
            CyQDEllipseShape shape = new CyQDEllipseShape(new PointF(x, y), CyDvStyles.SWITCH_SIZE, CyDvStyles.SWITCH_SIZE);
            shape.SetAllStyles(CyDvStyles.JACK_STYLE);
            shape.ToolTipText = name;
            return shape;
        }


        /// <summary>
        /// Create a diamond shaped line to anchor a wire bundle.
        /// </summary>
        /// <param name="x">The x center of the diamond.</param>
        /// <param name="y">The y center of the diamond.</param>
        internal static CyShape CreateTerminal(float x, float y, String name)
        {
            // The diamond's vertices lie 1.5 units out from the centre, the same as SWITCH_SIZE,
            // so terminals and switch jacks match in size.
            PointF[] points = new PointF[]
            {
                new PointF(x-1.5f,y),
                new PointF(x,y - 1.5f),
                new PointF(x + 1.5f,y),
                new PointF(x, y + 1.5f)
            };
            CyQDPolygonShape ret = new CyQDPolygonShape(points);
            ret.SetAllStyles(CyDvStyles.JACK_STYLE);
            ret.ToolTipText = name;
            return ret;
        }
    #endregion
    }

    /// <summary>
    /// This class is a container for an array of the CyDvElementShapes that are of the generic type.
    /// </summary>
    internal abstract class CyDvElementContainer<T,U> where T : CyCarrier where U : CyCarrier
    {
        /// <summary>
        /// cheap lil container to hold all the shapes of this type
        /// </summary>
        public CyDvElementShape<U>[] Elements { get; protected set; }
        /// <summary>
        /// Update the used flag for this object based on what it is carrying. This should be the same as
        /// element ? !element.IsEmpty() : false but we do it this way because this allows recursive decent
        /// should we change the model anywhere along the way...
        /// </summary>
        public abstract void UpdateUsed(T carrier, ref SortedDictionary<String, CyNetInfo> nets);

        public void ToggleSelection(IEnumerable<CyPair<CyNetInfo,CyStyle>> nets, bool select)
        {
            // Slots may be null for places with no shape, so each is checked before it is used.
            foreach (CyDvElementShape<U> shape in Elements)
            {
                if (null != shape)
                    shape.ToggleSelection(nets, select);
            }
        }
    }
}
