/*
 * Turns touch position packets into drawings on the tuner chart: CSD touches become guide lines,
 * triangle markers and highlights over the sensor rectangles, and touch positions become points,
 * traces or lines. ProcessSingleCSDPacket and ProcessDualCSDPacket map raw sensor coordinates into
 * pixel space using the bounds of m_csdRectangles and the widget's flip flags, clamp the result,
 * then call the small drawing helpers in a fixed order: dashed lines first, then triangles, then
 * highlights. ProcessTouchPackets feeds chart series according to DisplaySettings.DisplayMode and
 * keeps per-Id queues of point indices, which persist between calls and cap each history at
 * DisplaySettings.NumberOfSamples.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Steema.TeeChart.Styles;

using CapSense.Tuner.Preferences;
using CapSense.Tuner.Utils.DataStructures;

using Transform = System.Drawing.Drawing2D.Matrix;
using Steema.TeeChart;
using System.Drawing.Drawing2D;
using Steema.TeeChart.Drawing;

namespace CapSense.Tuner.Controls
{
    public partial class CyTouchpadViewControl : UserControl
    {
        #region Handlers

        private void ProcessSingleCSDPacket(CyPosition pos, Graphics3D g)
        {
            // FlippedXY swaps which raw coordinate drives the horizontal axis; the divisor used
            // later swaps with it, so axis1Pos is divided by CsdMaxYAxisPos when flipped.
            int axis1Pos = SelectedCsdWidget.FlippedXY ? pos.PosY.Value : pos.PosX.Value;
            int axis2Pos = SelectedCsdWidget.FlippedXY ? pos.PosX.Value : pos.PosY.Value;

            // Horizontal extent comes from the first rectangle's Left and the Right of rectangle
            // ColumnCount - 1 (RowCount - 1 when flipped). Vertical extent runs from the Top of
            // rectangle ColumnCount (RowCount when flipped) to the Bottom of rectangle ColumnCount
            // + RowCount - 1, so m_csdRectangles must hold at least that many entries before this
            // method is called.
            int width = m_csdRectangles[SelectedCsdWidget.ColumnCount - 1].Rectangle.Right;                   
            int leftBound = m_csdRectangles[0].Rectangle.Left;
            int heightBound = m_csdRectangles[SelectedCsdWidget.RowCount - 1].Rectangle.Right;
            int bottom = m_csdRectangles[SelectedCsdWidget.ColumnCount + SelectedCsdWidget.RowCount - 1].Rectangle.Bottom;
                       
            int maxWidth = (!SelectedCsdWidget.FlippedXY ? width - leftBound : heightBound - leftBound);
            int maxHeight = (!SelectedCsdWidget.FlippedXY ? bottom - m_csdRectangles[SelectedCsdWidget.ColumnCount].Rectangle.Top : bottom - m_csdRectangles[SelectedCsdWidget.RowCount].Rectangle.Top);
            int posX = 0;

            // A zero maximum would divide by zero in the scaling below; nothing is drawn in that
            // case, though the rectangle lookups above have already run.
            if (DisplaySettings.CsdMaxXAxisPos == 0 || DisplaySettings.CsdMaxYAxisPos == 0)
                return;

            if (!SelectedCsdWidget.FlippedXY)
            {
                // Worked example: axis1Pos 50, CsdMaxXAxisPos 100, maxWidth 200, leftBound 10
                // gives 0.5 * 200 + 10 = 110; with FlippedX and width 210 it gives 210 - 100 = 110
                // measured from the right edge instead.
                posX = !SelectedCsdWidget.FlippedX ? ((int)((((double)axis1Pos / (double)DisplaySettings.CsdMaxXAxisPos) * maxWidth)) + leftBound) : (width - ((int)((((double)axis1Pos / (double)DisplaySettings.CsdMaxXAxisPos) * maxWidth))));
            }
            else
            {
                posX = SelectedCsdWidget.FlippedX ? heightBound - ((int)((((double)axis1Pos / (double)DisplaySettings.CsdMaxYAxisPos) * maxWidth))) : ((int)((((double)axis1Pos / (double)DisplaySettings.CsdMaxYAxisPos) * maxWidth)) + leftBound);
            }

            int posY = 0;
            if (!SelectedCsdWidget.FlippedXY)
            {
                // Unflipped Y is measured up from the bottom (bottom - scaled), so a raw 0 lands
                // on the bottom edge; FlippedY measures down from the top rectangle's Top instead.
                posY = SelectedCsdWidget.FlippedY ? ((m_csdRectangles[SelectedCsdWidget.ColumnCount].Rectangle.Top) + ((int)(((double)axis2Pos / DisplaySettings.CsdMaxYAxisPos) * maxHeight))) : ((bottom - (int)(((double)axis2Pos / DisplaySettings.CsdMaxYAxisPos) * maxHeight)));
            }
            else
            {
                posY = SelectedCsdWidget.FlippedY ? m_csdRectangles[SelectedCsdWidget.RowCount].Rectangle.Top + (int)(((double)axis2Pos / DisplaySettings.CsdMaxXAxisPos) * maxHeight) : (bottom - ((int)(((double)axis2Pos / DisplaySettings.CsdMaxXAxisPos) * maxHeight)));
            }

            // These extents of the first and last rectangles mark where the highlight lines start
            // and end, separately from the scaling bounds used above.
            int startYAxis = m_csdRectangles[0].Rectangle.Top;
            int endYAxis = m_csdRectangles[0].Rectangle.Bottom;
            int startXAxis = m_csdRectangles[m_csdRectangles.Count - 1].Rectangle.Left;
            int endXAxis = m_csdRectangles[m_csdRectangles.Count - 1].Rectangle.Right;

            // Clamping keeps the marker at least 3 pixels inside the bounds: posX 11 with
            // leftBound 10 gives -2, so posX becomes 13.
            int tempBetweenLeftAndX = posX - 3 - leftBound;
            if (tempBetweenLeftAndX < 0)
                posX -= tempBetweenLeftAndX;

            // The right bound depends on FlippedXY in the same way as maxWidth, so the clamp
            // matches the extent the position was scaled into.
            int tempBetweenRightAndX = ((!SelectedCsdWidget.FlippedXY) ? (posX + 3 - width) : (posX + 3 - heightBound));
            if (tempBetweenRightAndX > 0)
                posX -= tempBetweenRightAndX;

            int tempBetweenTopAndX = (!SelectedCsdWidget.FlippedXY) ? (posY - 3 - m_csdRectangles[SelectedCsdWidget.ColumnCount].Rectangle.Top) : (posY - 3 - m_csdRectangles[SelectedCsdWidget.RowCount].Rectangle.Top);

            if (tempBetweenTopAndX < 0)
                posY -= tempBetweenTopAndX;

            int tempBetweenBottomAndX = posY + 3 - bottom;

            if (tempBetweenBottomAndX > 0) 
                posY -= tempBetweenBottomAndX;

            // Dashed guide lines are drawn first because DrawCsdSinglePositionLines resets the pen
            // to width 1; the width is raised to 2 only afterwards, for the triangle.
            DrawCsdSinglePositionLines(g, startXAxis, endYAxis, posX, posY);

            g.Pen.Width = 2;
            DrawTriangleCsdTouch(g, posX, posY);
            Point topPoint = new Point(posX, startYAxis);
            Point bottomPoint = new Point(posX, endYAxis);

            Point leftPoint = new Point(startXAxis, posY);
            Point rightPoint = new Point(endXAxis, posY);

            // Sensor highlights come before position highlights, so position highlights are
            // painted over them.
            HighlightTouchedCSDSensors(g);
            HighlightTouchedCSDPositions(g, topPoint, bottomPoint, leftPoint, rightPoint);
        }

        /// <summary>
        /// Processes a dual csd touch packet.
        /// </summary>
        /// <param name="pos1">Left/top position.</param>
        /// <param name="pos2">Right/bottom position.</param>
        private void ProcessDualCSDPacket(CyPosition pos1, CyPosition pos2, Graphics3D g)
        {
            // The zero check comes first here, unlike the single-touch path, so a zero maximum
            // returns before any rectangle lookup.
            if (DisplaySettings.CsdMaxXAxisPos == 0 || DisplaySettings.CsdMaxYAxisPos == 0)
                return;

            // The first and other values are touch 1's horizontal and vertical coordinates, and
            // the third and fourth are touch 2's, after the same FlippedXY swap as the
            // single-touch path.
            int firstPoint = SelectedCsdWidget.FlippedXY ? pos1.PosY.Value : pos1.PosX.Value;
            int otherPoint = SelectedCsdWidget.FlippedXY ? pos1.PosX.Value : pos1.PosY.Value;

            int thirdPoint = SelectedCsdWidget.FlippedXY ? pos2.PosY.Value : pos2.PosX.Value;
            int fourthPoint = SelectedCsdWidget.FlippedXY ? pos2.PosX.Value : pos2.PosY.Value;

            int rightBound = m_csdRectangles[SelectedCsdWidget.ColumnCount - 1].Rectangle.Right + 0;
            int leftBound = m_csdRectangles[0].Rectangle.Left + 0;
            int heightBound = m_csdRectangles[SelectedCsdWidget.RowCount - 1].Rectangle.Right;
            int bottomBound = m_csdRectangles[SelectedCsdWidget.ColumnCount + SelectedCsdWidget.RowCount - 1].Rectangle.Bottom;

            // These two spans match maxWidth and maxHeight in ProcessSingleCSDPacket and are
            // scaled the same way for both touches.
            int draggableHeightWidth = !SelectedCsdWidget.FlippedXY ? rightBound - leftBound : heightBound - leftBound;
            int draggableHeightWidth1 = !SelectedCsdWidget.FlippedXY ? bottomBound - m_csdRectangles[SelectedCsdWidget.ColumnCount].Rectangle.Top : bottomBound - m_csdRectangles[SelectedCsdWidget.RowCount].Rectangle.Top;

            //////////////////////////////////////////////////////////////////////////
            int posX1 = 0;
            if (!SelectedCsdWidget.FlippedXY)
            {
                // Same mapping as the single-touch path, applied to touch 1's horizontal
                // coordinate.
                posX1 = !SelectedCsdWidget.FlippedX ? ((int)((((double)firstPoint / (double)DisplaySettings.CsdMaxXAxisPos) * draggableHeightWidth)) + leftBound) : (rightBound - ((int)((((double)firstPoint / (double)DisplaySettings.CsdMaxXAxisPos) * draggableHeightWidth))));
            }
            else
            {
                posX1 = SelectedCsdWidget.FlippedX ? heightBound - ((int)((((double)firstPoint / (double)DisplaySettings.CsdMaxYAxisPos) * draggableHeightWidth))) : ((int)((((double)firstPoint / (double)DisplaySettings.CsdMaxYAxisPos) * draggableHeightWidth)) + leftBound);
            }
            //////////////////////////////////////////////////////////////////////////
            int posX2 = 0;
            if (!SelectedCsdWidget.FlippedXY)
            {
                // Touch 2's horizontal coordinate uses the identical formula, so both touches
                // share one scale.
                posX2 = !SelectedCsdWidget.FlippedX ? ((int)((((double)thirdPoint / (double)DisplaySettings.CsdMaxXAxisPos) * draggableHeightWidth)) + leftBound) : (rightBound - ((int)((((double)thirdPoint / (double)DisplaySettings.CsdMaxXAxisPos) * draggableHeightWidth))));
            }
            else
            {
                posX2 = SelectedCsdWidget.FlippedX ? heightBound - ((int)((((double)thirdPoint / (double)DisplaySettings.CsdMaxYAxisPos) * draggableHeightWidth))) : ((int)((((double)thirdPoint / (double)DisplaySettings.CsdMaxYAxisPos) * draggableHeightWidth)) + leftBound);
            }
            //////////////////////////////////////////////////////////////////////////
            int posY1 = 0;
            if (!SelectedCsdWidget.FlippedXY)
            {
                // Touch 1's vertical coordinate is measured up from bottomBound unless FlippedY is
                // set.
                posY1 = SelectedCsdWidget.FlippedY ? ((m_csdRectangles[SelectedCsdWidget.ColumnCount].Rectangle.Top) + ((int)(((double)otherPoint / DisplaySettings.CsdMaxYAxisPos) * draggableHeightWidth1))) : ((bottomBound - (int)(((double)otherPoint / DisplaySettings.CsdMaxYAxisPos) * draggableHeightWidth1)));
            }
            else
            {
                posY1 = SelectedCsdWidget.FlippedY ? m_csdRectangles[SelectedCsdWidget.RowCount].Rectangle.Top + (int)(((double)otherPoint / DisplaySettings.CsdMaxXAxisPos) * draggableHeightWidth1) : (bottomBound - ((int)(((double)otherPoint / DisplaySettings.CsdMaxXAxisPos) * draggableHeightWidth1)));
            }
            ////////////
            int posY2 = 0;
            if (!SelectedCsdWidget.FlippedXY)
            {
                // Touch 2's vertical coordinate follows the same rule as touch 1.
                posY2 = SelectedCsdWidget.FlippedY ? ((m_csdRectangles[SelectedCsdWidget.ColumnCount].Rectangle.Top) + ((int)(((double)fourthPoint / DisplaySettings.CsdMaxYAxisPos) * draggableHeightWidth1))) : ((bottomBound - (int)(((double)fourthPoint / DisplaySettings.CsdMaxYAxisPos) * draggableHeightWidth1)));
            }
            else
            {
                posY2 = SelectedCsdWidget.FlippedY ? m_csdRectangles[SelectedCsdWidget.RowCount].Rectangle.Top + (int)(((double)fourthPoint / DisplaySettings.CsdMaxXAxisPos) * draggableHeightWidth1) : (bottomBound - ((int)(((double)fourthPoint / DisplaySettings.CsdMaxXAxisPos) * draggableHeightWidth1)));
            }
            //////////////////////////////////////////////////////////////////////////
            int startYAxis = m_csdRectangles[0].Rectangle.Top;
            int endYAxis = m_csdRectangles[0].Rectangle.Bottom;
            int startXAxis = m_csdRectangles[m_csdRectangles.Count - 1].Rectangle.Left;
            int endXAxis = m_csdRectangles[m_csdRectangles.Count - 1].Rectangle.Right;

            // Each of the four coordinates is clamped on its own to keep a 3-pixel margin inside
            // the bounds, exactly as in the single-touch path.
            int tempBetweenLeftAndX1 = posX1 - 3 - leftBound;
            int tempBetweenLeftAndX2 = posX2 - 3 - leftBound;

            if (tempBetweenLeftAndX1 < 0)
                posX1 -= tempBetweenLeftAndX1;
            if (tempBetweenLeftAndX2 < 0)
                posX2 -= tempBetweenLeftAndX2;

            int tempBetweenRightAndX1 = (!SelectedCsdWidget.FlippedXY) ? (posX1 + 3 - rightBound) : (posX1 + 3 - heightBound);
            int tempBetweenRightAndX2 = (!SelectedCsdWidget.FlippedXY) ? (posX2 + 3 - rightBound) : (posX2 + 3 - heightBound);

            if (tempBetweenRightAndX1 > 0)
                posX1 -= tempBetweenRightAndX1;
            if (tempBetweenRightAndX2 > 0)
                posX2 -= tempBetweenRightAndX2;

            int tempBetweenTopAndX1 = (!SelectedCsdWidget.FlippedXY) ? (posY1 - 3 - m_csdRectangles[SelectedCsdWidget.ColumnCount].Rectangle.Top) : (posY1 - 3 - m_csdRectangles[SelectedCsdWidget.RowCount].Rectangle.Top);
            int tempBetweenTopAndX2 = (!SelectedCsdWidget.FlippedXY) ? (posY2 - 3 - m_csdRectangles[SelectedCsdWidget.ColumnCount].Rectangle.Top) : (posY2 - 3 - m_csdRectangles[SelectedCsdWidget.RowCount].Rectangle.Top);

            if (tempBetweenTopAndX1 < 0)
                posY1 -= tempBetweenTopAndX1;

            if (tempBetweenTopAndX2 < 0)
                posY2 -= tempBetweenTopAndX2;

            int tempBetweenBottomAndX1 = posY1 + 3 - bottomBound;
            int tempBetweenBottomAndX2 = posY2 + 3 - bottomBound;

            if (tempBetweenBottomAndX1 > 0) 
                posY1 -= tempBetweenBottomAndX1;
            if (tempBetweenBottomAndX2 > 0)
                posY2 -= tempBetweenBottomAndX2;

            // The guide lines for both touches go down together, using the shared extents, before
            // the pen width is changed.
            DrawCsdDoublePositionLines(g, startXAxis, endYAxis, posX1, posY1, posX2, posY2);

            SetCsdTriangleTouchStyle(g);
            // Triangles go at all four combinations of the two horizontal and two vertical
            // positions, so a dual touch shows four markers.
            DrawTriangleCsdTouch(g, posX1, posY1);
            DrawTriangleCsdTouch(g, posX1, posY2);
            DrawTriangleCsdTouch(g, posX2, posY1);
            DrawTriangleCsdTouch(g, posX2, posY2);

            Point topPoint = new Point(posX1, startYAxis);
            Point bottomPoint = new Point(posX1, endYAxis);

            Point leftPoint = new Point(startXAxis, posY1);
            Point rightPoint = new Point(endXAxis, posY1);

            Point topPoint2 = new Point(posX2, startYAxis);
            Point bottomPoint2 = new Point(posX2, endYAxis);

            Point leftPoint2 = new Point(startXAxis, posY2);
            Point rightPoint2 = new Point(endXAxis, posY2);

            // Sensor highlights are drawn once, then each touch's row and column highlight is
            // drawn over them.
            HighlightTouchedCSDSensors(g);
            HighlightTouchedCSDPositions(g, topPoint, bottomPoint, leftPoint, rightPoint);
            HighlightTouchedCSDPositions(g, topPoint2, bottomPoint2, leftPoint2, rightPoint2);
        }

        /// <summary>
        /// Sets the pen to a dashed, one-pixel line in the CSD sensor color. Both line-drawing
        /// helpers call it before drawing, which undoes any width left by earlier triangle drawing.
        /// </summary>
        private void SetCsdPositionGraphicsStyle(Steema.TeeChart.Drawing.Graphics3D g)
        {
            g.Pen.Color = CyTunerConst.CSDSensorColor;
            g.Pen.Width = 1;
            g.Pen.Style = DashStyle.Dash;
        }

        /// <summary>
        /// Only the width changes; color and dash style stay as the pen last had them.
        /// </summary>
        private void SetCsdTriangleTouchStyle(Steema.TeeChart.Drawing.Graphics3D g)
        {
            g.Pen.Width = 2;
        }

        /// <summary>
        /// Draws a vertical segment from the touch down to yEnd and a horizontal segment from
        /// xStart across to the touch, forming an L that ties the marker to the axes.
        /// </summary>
        private void DrawCsdSinglePositionLines(Steema.TeeChart.Drawing.Graphics3D g, int xStart, int yEnd, int xPos, int yPos)
        {
            //Coordinates of Dotted bounds
            SetCsdPositionGraphicsStyle(g);
            g.Line(new Point(xPos, yPos), new Point(xPos, yEnd));
            g.Line(new Point(xStart, yPos), new Point(xPos, yPos));
        }

        /// <summary>
        /// Vertical lines start at the smaller y (tempY) and horizontal lines run to the larger x
        /// (tempX), so each line reaches both touches. Example: x 40 and 90, y 120 and 60 gives
        /// verticals from y 60 down to yEnd and horizontals from xStart to x 90.
        /// </summary>
        private void DrawCsdDoublePositionLines(Steema.TeeChart.Drawing.Graphics3D g, int xStart, int yEnd, int xPos1, int yPos1, int xPos2, int yPos2)
        {
            int tempX = Math.Max(xPos1, xPos2);
            int tempY = Math.Min(yPos1, yPos2);

            SetCsdPositionGraphicsStyle(g);
            g.Line(new Point(xPos1, tempY), new Point(xPos1, yEnd));
            // When both touches share a column or row, the second line would overlap the first
            // exactly, so it is skipped.
            if (xPos1 != xPos2)
                g.Line(new Point(xPos2, tempY), new Point(xPos2, yEnd));

            g.Line(new Point(xStart, yPos1), new Point(tempX, yPos1));
            if (yPos1 != yPos2)
                g.Line(new Point(xStart, yPos2), new Point(tempX, yPos2));
        }

        /// <summary>
        /// Builds a flat triangle with its tip 7 pixels below the position (larger y) and a
        /// 14-pixel-wide base 7 pixels above it, all at depth 0.
        /// </summary>
        private void DrawTriangleCsdTouch(Steema.TeeChart.Drawing.Graphics3D g, int xPos, int yPos)
        {
            //Coordinates for the touch triangles
            Triangle3D triangle3D = new Triangle3D();
            triangle3D.p0 = new Point3D(new Point(xPos, yPos + 7), 0);
            triangle3D.p1 = new Point3D(new Point(xPos - 7, yPos - 7), 0);
            triangle3D.p2 = new Point3D(new Point(xPos + 7, yPos - 7), 0);
            g.Triangle(triangle3D);
        }

        /// <summary>
        /// Processes touch packets.
        /// </summary>
        /// <param name="posPackets">Touches information.</param>
        private void ProcessTouchPackets(List<CyChartPositionPacket> posPackets)
        {
            // A null list returns before anything is cleared, so the chart keeps its current
            // contents; an empty list continues and reaches ClearCsxTouches at the end.
            if (posPackets == null)
                return;

            // Both Id-to-index queue maps are created on first use and persist across calls, which
            // lets NumberOfSamples trimming span many packets.
            if (m_pointColorsIds == null)
                m_pointColorsIds = new Dictionary<int, Queue<int>>();
            if (m_linePointsColorsIds == null)
                m_linePointsColorsIds = new Dictionary<int, Queue<int>>();

            // Collects Ids that produced a line point during this call; when empty, every
            // non-empty line series receives a trailing null entry at the end.
            List<int> processedIds = new List<int>();
                        
            // Each mode clears a different set: reporting clears both point series, traces clears
            // only the labelled m_touchPoint series, and line drawing clears only
            // m_touchPointSeries.
            if (DisplaySettings.DisplayMode == CyETouchpadDisplayMode.TOUCH_REPORTING)
            {
                m_touchPointSeries.Clear();
                m_touchPoint.Clear();
            }

            //Clears all touch data before showing traces
            if (DisplaySettings.DisplayMode == CyETouchpadDisplayMode.TOUCH_TRACES)
            {
                m_touchPoint.Clear();
            }

            //Clears all touch data before drawing
            if (DisplaySettings.DisplayMode == CyETouchpadDisplayMode.LINE_DRAWING)
            {
                m_touchPointSeries.Clear();
            }

            for (int i = 0; i < posPackets.Count; i++)
            {
                // In TOUCH_REPORTING only the last packet is handled, so only the newest positions
                // are shown; other modes walk every packet.
                if (!(i >= posPackets.Count - 1 || DisplaySettings.DisplayMode != CyETouchpadDisplayMode.TOUCH_REPORTING))
                    continue;

                CyChartPositionPacket positionPacket = posPackets[i];
                // Gets one entry per position, a CyPoint for a valid position or null otherwise,
                // so FillCsxTouches receives a list aligned with the packet's positions.
                List<CyPoint?> posPerLine = new List<CyPoint?>();

				// Skips to FillCsxTouches with an empty list when the packet has no positions.
				if (positionPacket.HasPos)
				{
					for (int j = 0, cnt = positionPacket.Positions.Count; j < cnt; j++)
					{
						CyPosition pos = positionPacket.Positions[j];

						//if ID exists
						//if ID is not equal 40
						if (!pos.Id.HasValue || pos.Id.Value == 40)
							continue;

						//PosX/Y/Z is valid
						if (pos.PosX.HasValue && pos.PosY.HasValue &&
							pos.PosZ.HasValue &&
							pos.PosX.Value != 65535 &&
							pos.PosY.Value != 65535 &&
							pos.PosZ.Value != 255)
						{
							// posPerLine keeps raw sensor values, while the chart series get the
							// scaled and transformed point computed next.
							posPerLine.Add(new CyPoint(pos.PosX.Value, pos.PosY.Value, (int) pos.PosZ.Value, (int) pos.Id.Value));							

							double posX = pos.PosX.Value * m_scaleX;
							double posY = pos.PosY.Value * m_scaleY;
							System.Drawing.PointF point = ApplyTransform(new System.Drawing.PointF((float)posX, (float)posY));

							switch (DisplaySettings.DisplayMode)
							{
								case CyETouchpadDisplayMode.TOUCH_REPORTING:
								case CyETouchpadDisplayMode.TOUCH_TRACES:
									if (i != posPackets.Count - 1)
									{
										// Colors cycle by Id: Id 7 with five colors picks index 7
										// % 5 = 2.
										int colorIndex = pos.Id.Value%m_touchColors.Count();
										m_touchPointSeries.Add(point.X, point.Y, "", m_touchColors[colorIndex]);
										break;
									}

									// Only the last packet's positions with Id from 0 to 39 get
									// labelled points; earlier packets in traces mode add
									// unlabelled points above.
									if (pos.Id.Value < 0 || pos.Id.Value >= 40)
										break;

									if (DisplaySettings.DisplayMode ==
										CyETouchpadDisplayMode.TOUCH_TRACES)
									{
										int index = pos.Id.Value%m_touchColors.Count();

										//Hide marks of the point series
										m_touchPointSeries.Marks.Visible = false;

										//Label name for each touch							
										this.m_touchPoint.Add(point.X, point.Y, GetTouchPointLabel(pos.Id.Value, pos.PosX.Value, pos.PosY.Value),
										m_touchColors[index]);

										// The index returned by Add is what the per-Id queue
										// stores, so later trimming can find this exact point.
										int pointIndex = m_touchPointSeries.Add(point.X, point.Y,GetTouchPointLabel(pos.Id.Value, pos.PosX.Value, pos.PosY.Value),
										m_touchColors[index]);

										if (!m_pointColorsIds.ContainsKey(pos.Id.Value))
											m_pointColorsIds.Add(pos.Id.Value, new Queue<int>());

										// Worked example with NumberOfSamples 3: the fourth point
										// for an Id dequeues the first index and moves that point
										// to (0, 0) instead of deleting it, so indices held in the
										// queues still refer to the same points.
										m_pointColorsIds[pos.Id.Value].Enqueue(pointIndex);

										if (m_pointColorsIds[pos.Id.Value].Count > DisplaySettings.NumberOfSamples)
										{
											int removedIndex = m_pointColorsIds[pos.Id.Value].Dequeue();

											// The stored index may exceed the series count after
											// m_touchPointSeries has been cleared, so it is only
											// touched when still in range.
											if (removedIndex < m_touchPointSeries.Count)
											{
												m_touchPointSeries[removedIndex].X = 0;
												m_touchPointSeries[removedIndex].Y = 0;
											}
										}
									}
									else
									{
										int index = pos.Id.Value%m_touchColors.Count();
										m_touchPointSeries.Marks.Visible = true;
										// In reporting mode the series was just cleared, so marks
										// can stay visible and each label belongs to a current
										// touch.
										m_touchPointSeries.Add(point.X, point.Y,GetTouchPointLabel(pos.Id.Value, pos.PosX.Value, pos.PosY.Value),m_touchColors[index]);
									}
									break;

								case CyETouchpadDisplayMode.LINE_DRAWING:
									int id = pos.Id.Value%m_touchColors.Count();
									//Show Marks property of the point
									m_touchPointSeries.Marks.Visible = true;
									m_touchPointSeries.Add(point.X, point.Y,GetTouchPointLabel(pos.Id.Value, pos.PosX.Value, pos.PosY.Value), m_touchColors[id]);

                                    int pointIndex1 = -1;

									// m_touchLineSeries is indexed by Id, so an Id with no
									// matching series adds nothing and pointIndex1 stays -1.
									if (pos.Id.Value < m_touchLineSeries.Count)
										pointIndex1 = m_touchLineSeries[pos.Id.Value].Add(point.X, point.Y);

									if (pointIndex1 < 0)
										break;

									if (!m_linePointsColorsIds.ContainsKey(pos.Id.Value))
										m_linePointsColorsIds.Add(pos.Id.Value, new Queue<int>());

									// Same trimming scheme as the traces queue, but the dropped
									// entry is set to null in its line series instead of moved.
									m_linePointsColorsIds[pos.Id.Value].Enqueue(pointIndex1);

									if (m_linePointsColorsIds.ContainsKey(pos.Id.Value))
									{
										if (m_linePointsColorsIds[pos.Id.Value].Count > DisplaySettings.NumberOfSamples)
										{
											if (m_touchLineSeries.Count > pos.Id.Value)
											{
												int removedIndex = m_linePointsColorsIds[pos.Id.Value].Dequeue();
												m_touchLineSeries[pos.Id.Value].SetNull(removedIndex);
											}
										}
									}

									// Every line series whose index is not an Id in this packet
									// gets a null entry, so series of absent touches also advance
									// with this packet.
									for (int k = 0; k < m_touchLineSeries.Count; k++)
									{
										if (!positionPacket.HasId(k))
											m_touchLineSeries[k].Add(null, null);
									}
									processedIds.Add(pos.Id.Value);        
									break;

								default:
									throw new ArgumentOutOfRangeException();
							}
							continue;
						}

						// A position with a missing or rejected coordinate reaches here; in line
						// drawing it clears the line series whose index equals this position's
						// place in the packet, and the other modes do nothing.
						switch (DisplaySettings.DisplayMode)
						{
							case CyETouchpadDisplayMode.LINE_DRAWING:
								if (j < m_touchLineSeries.Count)
									m_touchLineSeries[j].Clear();
								break;

							case CyETouchpadDisplayMode.TOUCH_REPORTING:
							case CyETouchpadDisplayMode.TOUCH_TRACES:
								break;

							default:
								throw new ArgumentOutOfRangeException();
						}

						// A null keeps posPerLine aligned with the packet's positions.
						posPerLine.Add(null);
					}
				}

                // Runs once per handled packet, after all of its positions are processed.
                FillCsxTouches(posPerLine);
            }
            if (processedIds.Count == 0)
	        {
		        for (int i = 0; i < m_touchLineSeries.Count; i++)
		        {
			        if (m_touchLineSeries[i].Count > 0)
				        m_touchLineSeries[i].Add(null, null);
		        }
	        }

            // An empty packet list means no current touches, so the CSX touch display is cleared.
            if (posPackets.Count == 0)
            {
                ClearCsxTouches();
            }
        }

        #endregion
    }
}
