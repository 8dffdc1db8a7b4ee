/*
 * Draws a background grid of lines or dots over a clipped area and snaps points to that grid.
 * Spacing is kept in world units. Draw maps the clip rectangle and one grid cell through the
 * current Graphics transform, then resets the transform and draws in device space. The zoom scale
 * sets the detail: minor marks appear only when one scaled cell reaches MinimumDisplayPoints, and
 * major marks, every MajorSpacing cells, appear only when that many cells reach it. Setting Unit
 * or either spacing recomputes the point-based spacing fields.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace NorleNo.Common.GdeGfxlib
{
    [CyTypeMapper()]
    [Guid("BD2659BA-1871-40e7-A118-02E8123E9D69")]
    [CySerializable(Version=1)]
    public class CyGrid
    {
        /// <summary>
        /// Static, so setting MinimumDisplayPoints or using the three-argument constructor changes
        /// the threshold for every grid instance at once.
        /// </summary>
        protected static float m_min = 10;
        protected float m_horizontalSpacing, m_verticalSpacing;
        protected bool m_visible;
        protected bool m_lines;
        protected CyPen m_majorPen, m_minorPen;
        /// <summary>
        /// Fill brushes for the dot style; each color setter rebuilds its pen and brush together so
        /// that lines and dots share one color.
        /// </summary>
        private SolidBrush m_majorBrush, m_minorBrush;
        /// <summary>
        /// Dots are 2 units square and are shifted by half that size, so each dot is centred on its
        /// grid point.
        /// </summary>
        private const float m_dotSize = 2f;
        private const float m_halfDotSize = 1f;
        private GraphicsUnit m_unit;
        /// <summary>
        /// Number of cells between major marks: an index is major when it is a multiple of this
        /// value, so a value of zero makes Draw throw DivideByZeroException at the modulus.
        /// </summary>
        private int m_majorSpacing;
        /// <summary>
        /// Spacing expressed in points, derived from the raw spacing and m_unit by
        /// UpdateSpacingInPoints.
        /// </summary>
        private float m_hSpacingInPoints, m_vSpaceingInPoints;

        #region Properties

        public float MinimumDisplayPoints
        {
            get { return m_min; }
            set { m_min = value; }
        }

        public Color MajorPenColor
        {
            get
            {
                return m_majorPen.Pen.Color;
            }
            set
            {
                Trace.Assert(true, "MajorPen cannot equal null");
                // A new pen and a brush of the same color replace the old pair, so the line style
                // and the dot style stay consistent.
                m_majorPen = new CyPen(value);
                m_majorBrush = new SolidBrush(m_majorPen.Pen.Color);
            }
        }

        public Color MinorPenColor
        {
            get
            {
                return m_minorPen.Pen.Color;
            }
            set
            {
                Trace.Assert(true, "MinorPen cannot equal null");
                m_minorPen = new CyPen(value);
                m_minorBrush = new SolidBrush(m_minorPen.Pen.Color);
            }
        }

        public GraphicsUnit Unit
        {
            get
            {
                return m_unit;
            }
            set
            {
                m_unit = value;
                // Re-derives the point-based spacing from the new unit and the current spacing
                // values.
                this.UpdateSpacingInPoints();
            }
        }

        public float HorizontalSpacing
        {
            get
            {
                return m_horizontalSpacing;
            }
            set
            {
                m_horizontalSpacing = value;
                this.UpdateSpacingInPoints();
            }
        }

        public float VerticalSpacing
        {
            get
            {
                return m_verticalSpacing;
            }
            set
            {
                m_verticalSpacing = value;
                this.UpdateSpacingInPoints();
            }
        }

        public int MajorSpacing
        {
            get
            {
                return m_majorSpacing;
            }
            set
            {
                m_majorSpacing = value;
            }
        }

        public bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                m_visible = value;
            }
        }

        /// <summary>
        /// Dictates whether the grid is drawn as dots or as lines.
        /// </summary>
        public bool Lines
        {
            get
            {
                return m_lines;
            }
            set
            {
                m_lines = value;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves every field at its default value; this constructor creates no pens or brushes.
        /// </summary>
        private CyGrid(CyArchiver ar)
        {

        }

        /// <summary>
        /// Initializes a new instance of the CyGrid class of equidistant 20 point horizontal and vertical spacing.
        /// </summary>
        public CyGrid()
            : this(20, 20)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CyGrid class.
        /// </summary>
        /// <param name="hSpacing">The horizontal spacing in graphic units.</param>
        /// <param name="vSpacing">The vertical spacing in graphic units.</param>
        public CyGrid(int hSpacing, int vSpacing)
        {
            // The unit starts as Point, so the point-based copies can equal the raw spacing
            // without calling UpdateSpacingInPoints.
            m_unit = GraphicsUnit.Point;
            m_hSpacingInPoints = m_horizontalSpacing = hSpacing; // in points from here on
            m_vSpaceingInPoints = m_verticalSpacing = vSpacing;
            m_visible = false;
            m_majorSpacing = 5;
            // A pen width of 0 makes GDI+ draw one-pixel lines at any scale, and the alpha value
            // makes the grid translucent.
            m_majorPen = new CyPen(Color.FromArgb(65, Color.DarkGray), 0);
            m_majorBrush = new SolidBrush(Color.DarkGray);
            m_minorPen = new CyPen(Color.FromArgb(50, Color.LightGray), 0);
            m_minorBrush = new SolidBrush(Color.LightGray);
            m_lines = true;
        }

        public CyGrid(int hSpacing, int vSpacing, int min)
            : this(hSpacing, vSpacing)
        {
            // Overwrites the static threshold, which affects all other grids as well.
            m_min = min;
        }

        #endregion

        /// <summary>
        /// Draws the grid to the specified Graphics object.
        /// </summary>
        /// <param name="g">The Graphics object to draw the grid to.</param>
        /// <param name="clipRectangle">The clipping rectangle of the area to draw the grid in.</param>
        public void Draw(Graphics g, RectangleF clipRectangle, float scale)
        {
            // A hidden grid draws nothing and leaves the Graphics object unchanged.
            if (this.m_visible)
            {
                // Saved so that the reset transform and the changed smoothing and pixel-offset
                // modes are undone by Restore at the end.
                GraphicsState state = g.Save();

                Matrix m = g.Transform;
                g.SmoothingMode = SmoothingMode.None;
                g.PixelOffsetMode = PixelOffsetMode.None;
                // Drawing happens in device space; the original transform, kept in m, maps the
                // clip and spacing by hand, so line widths and dot sizes stay fixed in pixels.
                g.ResetTransform();
                // Nearest grid point to the clip's top-left corner; startOffset maps the gap
                // between the two into device units.
                PointF pStart = GetClosestGridPoint(clipRectangle.Location);
                RectangleF startOffset = CyGfxMethods.ApplyTransform(m,
                    new RectangleF(clipRectangle.X, clipRectangle.Y, pStart.X - clipRectangle.Left, pStart.Y - clipRectangle.Top));
                RectangleF clip = CyGfxMethods.ApplyTransform(m, clipRectangle);
                // One grid cell mapped to device space: its X and Y give the device position of
                // the world origin, and its Width gives the device spacing that all index
                // arithmetic below relies on.
                RectangleF offsetAdjustedClip = CyGfxMethods.ApplyTransform(m,
                    new RectangleF(0, 0, m_horizontalSpacing, m_verticalSpacing));

                float adjustedHSpacing = offsetAdjustedClip.Width; // because it's rectangular
                float scaledHSpacing = m_horizontalSpacing * scale;
                float scaledVSpacing = m_verticalSpacing * scale;
                // With spacing 20, scale 0.4 gives 8, which is below 10, so minor marks are hidden
                // while majors (8 × 5 = 40) show. Scale 0.05 gives 1 and 5, which hides
                // everything.
                bool displaySmallDetail = scaledHSpacing >= m_min && scaledVSpacing >= m_min;
                bool displayLargeDetail = scaledHSpacing * MajorSpacing >= m_min && scaledVSpacing * MajorSpacing >= m_min;
                if (displayLargeDetail)
                {
                    float clipRight = clip.X + startOffset.Width;
                    float clipBottom = clip.Y + startOffset.Height;
                    // Indices count cells from the mapped origin, and the cast truncates toward
                    // zero; for example, (95 − 5) / 20 = 4.5 gives 4. The loops run inclusive up
                    // to the end index.
                    int iStartX = (int)((clipRight - offsetAdjustedClip.X) / adjustedHSpacing);
                    int iStartY = (int)((clipBottom - offsetAdjustedClip.Y) / adjustedHSpacing);
                    int iEndX = (int)((clip.Right - offsetAdjustedClip.X) / adjustedHSpacing);
                    int iEndY = (int)((clip.Bottom - offsetAdjustedClip.Y) / adjustedHSpacing);

                    float curX, curY;
                    if (m_lines)
                    {
                        using (GraphicsPath majorPath = new GraphicsPath(), minorPath = new GraphicsPath())
                        {
                            for (int curXInt = iStartX; curXInt <= iEndX; curXInt++)
                            {
                                curX = curXInt * adjustedHSpacing + offsetAdjustedClip.X;

                                // Each grid line is either major or minor, never both, so minor
                                // lines are only added when small detail is visible.
                                if (curXInt % m_majorSpacing == 0)
                                {
                                    majorPath.AddLine(curX, clip.Top, curX, clip.Bottom);
                                    // Starting a new figure keeps each added line separate instead
                                    // of joining it to the previous one as a polyline.
                                    majorPath.StartFigure();
                                }
                                else if (displaySmallDetail)
                                {
                                    minorPath.AddLine(curX, clip.Top, curX, clip.Bottom);
                                    minorPath.StartFigure();
                                }
                            }

                            for (int curYInt = iStartY; curYInt <= iEndY; curYInt++)
                            {
                                curY = curYInt * adjustedHSpacing + offsetAdjustedClip.Y;

                                if (curYInt % m_majorSpacing == 0)
                                {
                                    majorPath.AddLine(clip.Left, curY, clip.Right, curY);
                                    majorPath.StartFigure();
                                }
                                else if (displaySmallDetail)
                                {
                                    minorPath.AddLine(clip.Left, curY, clip.Right, curY);
                                    minorPath.StartFigure();
                                }
                            }

                            g.DrawPath(this.m_majorPen.Pen, majorPath);
                            g.DrawPath(this.m_minorPen.Pen, minorPath);
                        }
                    }
                    else
                    {
                        float dotSize = m_dotSize;
                        float halfDotSize = m_halfDotSize;

                        int minorDotsCount = 0;
                        if (displaySmallDetail)
                            minorDotsCount = (iEndX - iStartX + 1) * (iEndY - iStartY + 1);

                        // Initial capacity is only an estimate; the list grows if more major dots
                        // are added.
                        List<RectangleF> majorDotsList = new List<RectangleF>((int)((clip.Width * clip.Height * 2) / (adjustedHSpacing * adjustedHSpacing * m_majorSpacing)));
                        RectangleF[] minorDotsArray = new RectangleF[minorDotsCount];

                        int minorIndex = 0;
                        bool isMajorValue = false;
                        for (int curXInt = iStartX; curXInt <= iEndX; curXInt++)
                        {
                            curX = curXInt * adjustedHSpacing + offsetAdjustedClip.X;
                            isMajorValue = curXInt % m_majorSpacing == 0;

                            for (int curYInt = iStartY; curYInt <= iEndY; curYInt++)
                            {
                                curY = curYInt * adjustedHSpacing + offsetAdjustedClip.Y;

                                // A major dot needs both indices to be multiples; with
                                // MajorSpacing 5, index pair (10, 15) is major, but (10, 12) gets
                                // only a minor dot.
                                if (isMajorValue && curYInt % m_majorSpacing == 0)
                                {
                                    majorDotsList.Add(new RectangleF(curX - halfDotSize, curY - halfDotSize,
                                          dotSize, dotSize));
                                }
                                // Every grid point, including major ones, gets a minor dot; minor
                                // dots are filled first, so major dots are painted over them.
                                if (displaySmallDetail)
                                {
                                    minorDotsArray[minorIndex] = new RectangleF(curX - halfDotSize, curY - halfDotSize,
                                   dotSize, dotSize);

                                    ++minorIndex;
                                }
                            }
                        }

                        // Each fill is skipped when it has no dots to draw.
                        if (minorDotsCount > 0)
                            g.FillRectangles(m_minorBrush, minorDotsArray);
                        if (majorDotsList.Count > 0)
                            g.FillRectangles(m_majorBrush, majorDotsList.ToArray());
                    }
                }
                
                g.Restore(state);
            }
        }

        /// <summary>
        /// Finds the closest grid point to a given coordinate.
        /// </summary>
        /// <param name="point">The target PointF coordinate to find the closest grid point to.</param>
        /// <returns>A PointF representing the closest grid point to the given coordinate.</returns>
        public PointF GetClosestGridPoint(PointF point)
        {
            // Snaps to the nearest multiple; with spacing 20, the point (27, 31) gives 1.35→1 and
            // 1.55→2, which returns (20, 40). Exact halves round to even, so 10/20 → 0.
            float x = (float)Math.Round(point.X / m_horizontalSpacing);
            float y = (float)Math.Round(point.Y / m_verticalSpacing);
            return new PointF(x * m_horizontalSpacing, y * m_verticalSpacing);
        }

        /// <summary>
        /// Calculates the point-based spacing of the dots
        /// based on the m_horizontalSpacing/m_verticalSpacing and m_unit.
        /// </summary>
        private void UpdateSpacingInPoints()
        {
            // Inch multiplies by 72 points per inch, so 0.25 in becomes 18 pt; any other unit
            // leaves the previous point values unchanged.
            switch (m_unit)
            {
                case GraphicsUnit.Inch:
                    m_hSpacingInPoints = m_horizontalSpacing * 72f;
                    m_vSpaceingInPoints = m_verticalSpacing * 72f;
                    break;
                case GraphicsUnit.Point:
                    m_hSpacingInPoints = m_horizontalSpacing;
                    m_vSpaceingInPoints = m_verticalSpacing;
                    break;
                default:
                    break;
            }
        }
    }
}
