/*
 * Renders a touchpad as a TeeChart heat map of Csx cells and draws Csd electrode bars by hand
 * along the bottom and left edges of the plot. The Csd bars, their labels and their hit rectangles
 * are drawn in the chart's after-draw handler. The setup methods fill the heat-map series with one
 * cell per Csx sensor, set axis ranges and Rx/Tx labels, build the colour palette and size the
 * chart and its margins. InitAxis must run before UpdateAxis does anything, because UpdateAxis
 * returns while the cached axes are null. A mouse click stores the selection in m_index,
 * m_rectClicked or m_selectedCsdRect, raises OnSensorSelected and refreshes the chart. The refresh
 * triggers the after-draw pass, which rebuilds m_csdRectangles and paints the highlight, so click
 * hit-testing always uses the rectangles from the previous draw.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CapSense.Tuner.Utils.DataStructures;
using Steema.TeeChart;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Drawing;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using System.Drawing.Drawing2D;

namespace CapSense.Tuner.Controls
{
    public partial class CyTouchpadViewControl:  UserControl
    {
        #region Heatmap methods

        /// <summary>
        /// Rebuilds the heat-map palette from DisplaySettings. Multicolor lets the series generate
        /// its own Pale colours; otherwise a stepped palette is built from m_colorPalette.
        /// </summary>
        public void UpdateHeatmapPalette()
        {
            int paletteMin = DisplaySettings.ColorRangeMinValue;
            int paletteMax = DisplaySettings.ColorRangeMaxValue;
            // The step splits the range into COLOR_PALETTE_LENGTH - 1 intervals so the first entry
            // sits at the minimum and the last at the maximum; for example, a range of 0..100 with
            // 11 entries gives a step of 10.
            double paletteStep = (double)(paletteMax - paletteMin) / (COLOR_PALETTE_LENGTH - 1);

            // Cleared before either branch so entries from an earlier call or the other mode are
            // not mixed in.
            m_heatMapSeries.ClearPalette();

            if (DisplaySettings.Multicolor)
            {
                // In multicolour mode the series derives its colours from PaletteMin and
                // PaletteStep instead of explicit entries.
                m_heatMapSeries.PaletteStyle = PaletteStyles.Pale;
                m_heatMapSeries.UsePaletteMin = true;
                m_heatMapSeries.PaletteMin = paletteMin;
                m_heatMapSeries.PaletteStep = paletteStep;
            }
            else
            {
                // Turned off so the explicit entries added below, not a generated range, decide
                // the colours.
                m_heatMapSeries.UsePaletteMin = false;

                // With no selected Csx widget or no Csx touchpads, the palette stays empty.
                if (SelectedCsxWidget == null || !m_hasCsxTouchpads)
                    return;

                // Entry i maps the threshold paletteMin + paletteStep * i to m_colorPalette[i], so
                // m_colorPalette must hold at least COLOR_PALETTE_LENGTH colours.
                for (int i = 0; i < COLOR_PALETTE_LENGTH; i++)
                    m_heatMapSeries.AddPalette(paletteMin + paletteStep * i, m_colorPalette[i]);
            }
        }

        /// <summary>
        /// Clears the heat-map series and adds one point per cell, with the column as X and the row
        /// as Z, both starting at 1 to match the axis minimum set in InitAxis. It runs when a Csx
        /// widget is selected or Csx touchpads exist.
        /// </summary>
        public void InitHeatmapSeries()
        {
            if (SelectedCsxWidget != null || m_hasCsxTouchpads)
            {
                m_heatMapSeries.Clear();

                // Outside the widget view, these three flags transform each cell's position:
                // yFlipped takes the widget's FlippedX and mirrors the column, and xFlipped takes
                // FlippedY and mirrors the row.
                bool xy = SelectedCsxWidget != null ? SelectedCsxWidget.FlippedXY : false;
                bool yFlipped = SelectedCsxWidget != null ? SelectedCsxWidget.FlippedX : false;
                bool xFlipped = SelectedCsxWidget != null ? SelectedCsxWidget.FlippedY : false;

                // These are the cell counts along the displayed axes, swapped when rows and
                // columns are exchanged; they are used only as the mirror bounds below.
                int xCellCount = SelectedCsxWidget != null ? (xy ? SelectedCsxWidget.RowCount : SelectedCsxWidget.ColumnCount) : m_xAxisCount;
                int yCellCount = SelectedCsxWidget != null ? (xy ? SelectedCsxWidget.ColumnCount : SelectedCsxWidget.RowCount) : m_yAxisCount;

                // Both clauses require SelectedCsxWidget to be null, so the loop bounds come from
                // m_xAxisCount and m_yAxisCount with no widget and from the widget's ColumnCount
                // and RowCount otherwise.
                int columnCount = !m_hasCsdTouchpads && SelectedCsxWidget == null || SelectedCsxWidget == null ? m_xAxisCount : SelectedCsxWidget.ColumnCount;
                int rowCount = !m_hasCsdTouchpads && SelectedCsxWidget == null || SelectedCsxWidget == null ? m_yAxisCount : SelectedCsxWidget.RowCount;

                for (int i = 1; i <= columnCount ; i++)
                {
                    for (int j = 1; j <= rowCount; j++)
                    {
                        int col = i;
                        int row = j;

                        // The widget view keeps the raw column and row layout; only the other view
                        // applies the swap and mirror transforms.
                        if (xy && !m_isWidgetViewControl)
                        {
                            col = j;
                            row = i;
                        }

                        // Mirrors within 1..xCellCount; with 4 cells, column 1 becomes 4 and
                        // column 4 becomes 1.
                        if (yFlipped && !m_isWidgetViewControl)
                        {
                            col = xCellCount - col + 1;
                        }

                        if (xFlipped && !m_isWidgetViewControl)
                        {
                            row = yCellCount - row + 1;
                        }

                        // The widget view adds cells with a null value, while the other view
                        // starts every cell at zero.
                        if (m_isWidgetViewControl)
                            m_heatMapSeries.Add(col, null, row);
                        else
                            m_heatMapSeries.Add(col, 0, row);
                    }
                }
            }
        }

        /// <summary>
        /// Caches the bottom and left axes as the X and Y axes, fixes both minimums at 1 to match
        /// the 1-based cells, and then applies counts and labels through UpdateAxis.
        /// </summary>
        public void InitAxis()
        {
            m_xAxis = m_chart.Axes.Bottom;
            m_yAxis = m_chart.Axes.Left;
        
            m_xAxis.Minimum = 1;
            m_yAxis.Minimum = 1;
            
            m_xAxis.MinimumOffset = 1;
            m_xAxis.MaximumOffset = 1;
            m_yAxis.MinimumOffset = 1;
            m_yAxis.MaximumOffset = 1;

            m_xAxis.AxisRect(); // If this line doesn't exist x-axis will be moved upward when YCsxCount > 6

            UpdateAxis();
        }

        /// <summary>
        /// Sets each axis maximum to its cell count + 1 and rebuilds the custom labels. It returns
        /// while InitAxis has not yet cached the axes.
        /// </summary>
        public void UpdateAxis()
        {
            if (m_xAxis == null || m_yAxis == null)
                return;

            int xAxisCount = 0;
            int yAxisCount = 0;

            // With no Csd touchpads and no selected Csx widget, the stored axis counts are used,
            // falling back to the Csx counts when they are zero.
            if (!m_hasCsdTouchpads && SelectedCsxWidget == null)
            {
                xAxisCount = m_xAxisCount == 0 ? XCsxCount  : m_xAxisCount;
                yAxisCount = m_yAxisCount == 0 ? YCsxCount : m_yAxisCount;
            }
            else if (m_isWidgetViewControl && SelectedCsxWidget != null)
            {
                xAxisCount = SelectedCsxWidget.ColumnCount;
                yAxisCount = SelectedCsxWidget.RowCount;
            }
            else
            {
                xAxisCount = XCsxCount;
                yAxisCount = YCsxCount;
            }

            // Cells span the integer positions 1..count+1, so each label placed at i + 1.5 sits
            // mid-cell; with 3 columns the axis runs 1..4 and the labels sit at 1.5, 2.5 and 3.5.
            m_xAxis.Maximum = xAxisCount + 1;
            m_yAxis.Maximum = yAxisCount + 1;

            m_xAxis.Labels.Items.Clear();
            m_yAxis.Labels.Items.Clear();
            // Reset to horizontal here; SetXAxisLabelsAnlge may rotate it again when cells are too
            // narrow.
            m_xAxis.Labels.Angle = 0;

            string xLabel;
            string yLabel;

            // Outside the widget view, the Rx and Tx prefixes swap when the widget exchanges rows
            // and columns; the widget view always shows Rx on X and Tx on Y.
            if (SelectedCsxWidget != null)
            {
                if (!m_isWidgetViewControl)
                {
                    xLabel = SelectedCsxWidget.FlippedXY ? "Tx" : "Rx";
                    yLabel = SelectedCsxWidget.FlippedXY ? "Rx" : "Tx";
                }
                else
                {
                    xLabel = "Rx";
                    yLabel = "Tx";
                }
            }
            else
            {
                xLabel = " ";
                yLabel = " ";
            }

            // Numbered labels are drawn only when Csx touchpads exist and either this is the
            // widget view or a Csx widget is selected.
            bool drawAxis = !m_isWidgetViewControl && m_hasCsxTouchpads && SelectedCsxWidget != null ||
                            m_hasCsxTouchpads && m_isWidgetViewControl;

            for (int i = 0; i < xAxisCount; i++)
            {
                int j;
                // j is the number shown on the label; outside the widget view, FlippedX reverses
                // it, so with XCsxCount 4 the labels read Rx3, Rx2, Rx1, Rx0 from left to right.
                if (SelectedCsxWidget == null || m_isWidgetViewControl)
                    j = i;
                else
                    j = SelectedCsxWidget.FlippedX ? XCsxCount - i - 1 : i;

                string value = drawAxis ? xLabel + j : " ";

                // Without a selected Csx widget every label is blanked, whatever drawAxis says.
                if (SelectedCsxWidget == null)
                    value = " ";

                m_xAxis.Labels.Items.Add(i + 1.5, value);
            }

            for (int i = 0; i < yAxisCount; i++)
            {
                int j;
                // Mirrored like the X labels, but bounded by yAxisCount, so with 3 rows and
                // FlippedY the labels read Tx2, Tx1, Tx0 from the bottom.
                if (SelectedCsxWidget == null || m_isWidgetViewControl)
                    j = i;
                else
                    j = SelectedCsxWidget.FlippedY ? yAxisCount - i - 1 : i;

                string value = drawAxis ? yLabel + j : " ";

                if (SelectedCsxWidget == null)
                    value = " ";

                m_yAxis.Labels.Items.Add(i + 1.5, value);
            }
        }
        #endregion Heatmap methods

        #region Heatmap calculation methods
        /// <summary>
        /// Method to set aspect ratio
        /// </summary>
        private void SetChartAspectRatio()
        {
            // Sizing is skipped while the chart has zero width or height.
            if (this.m_chart.Width == 0 || this.m_chart.Height == 0)
                return;

            // Margins are set in pixels below, so the unit is switched first.
            this.m_chart.Panel.MarginUnits = PanelMarginUnits.Pixels;

            // The larger of the Csd and Csx counts on each axis is used, so the plot fits
            // whichever grid is bigger.
            int xCount = XCsdCount > XCsxCount ? XCsdCount : XCsxCount;
            int yCount = YCsdCount > YCsxCount ? YCsdCount : YCsxCount;

            // The width of a sample label reserves room for the X-axis labels, and its height is
            // used for the Y direction below.
            SizeF xSize = m_chart.Graphics3D.MeasureString(m_chart.Graphics3D.Font, "Tx00");
            int xMax = (int)xSize.Width;

            SizeF ySize = m_chart.Graphics3D.MeasureString(m_chart.Graphics3D.Font, "Tx00");
            int yMax = (int)ySize.Height;

            SizeF touchpadAxisLabelSize = m_chart.Graphics3D.MeasureString(m_chart.Graphics3D.Font, "Row00");
            int touchpadAxisLabelWidth = (int)touchpadAxisLabelSize.Width;

            // The plot size is the cell size times the count plus label room and the axis offset;
            // for example, a 30-pixel sensor, 5 cells, a 28-pixel label and offset 1 give 179.
            int chartWidth = m_sensorWidth * xCount + xMax + m_chart.Axes.Bottom.MinimumOffset;
            int chartHeight = m_sensorHeight * yCount + yMax + m_chart.Axes.Left.MinimumOffset;

            // With Csd rows, the left margin holds one Csd bar (chartHeight / YCsdCount, the
            // thickness DrawCsdSensors uses) plus two label widths; with none it is twice the
            // label width.
            int leftMargin = YCsdCount != 0 ?
                chartHeight / YCsdCount + touchpadAxisLabelWidth * 2 : xMax * 2;
            int bottomMargin = XCsdCount != 0 ?
                chartWidth / XCsdCount + touchpadAxisLabelWidth * 2 : xMax * 2;

            // The widget view replaces both margins with fixed label-based widths, adding 5 pixels
            // on the left when there are more than 9 rows and Csd touchpads exist.
            if (m_isWidgetViewControl)
            {
                leftMargin = touchpadAxisLabelWidth;

                if (yCount > 9 && m_csdTouchpads.Count > 0)
                    leftMargin += 5;

                bottomMargin = touchpadAxisLabelWidth * 2;
            }
        
            int legendWidth = 0;
            // The widget view reserves 25 extra pixels of width.
            if (m_isWidgetViewControl)
            {
                legendWidth = 25;
            }

            // The parent and the chart get the same outer size; the + 2 and + 5 match the top and
            // right margins set below.
            m_chart.Parent.Height = chartHeight + bottomMargin + 2;
            m_chart.Parent.Width = chartWidth + leftMargin + 5 + legendWidth;

            m_chart.Width = chartWidth + leftMargin + 5 + legendWidth;
            m_chart.Height = chartHeight + bottomMargin + 2;
         
            m_chart.Panel.Width = chartWidth;
            m_chart.Panel.Height = chartHeight;
            m_chart.Panel.MarginTop = 2;
            m_chart.Panel.MarginRight = 5;
            m_chart.Panel.MarginLeft = leftMargin;
            m_chart.Panel.MarginBottom = bottomMargin;

            // Rotates the X labels when a sample label does not fit within one sensor cell.
            SetXAxisLabelsAnlge("Rx00");
        }

        /// <summary>
        /// Measures the sample label in a default ChartFont and rotates the X labels to 90 degrees
        /// when m_sensorWidth is narrower than the label; otherwise it keeps them at 0. The font is
        /// disposed after the measurement.
        /// </summary>
        public void SetXAxisLabelsAnlge(string defaultLabel)
        {
            if (m_xAxis != null)
            {
                using (ChartFont font = new ChartFont(m_chart.Chart))
                {
                    SizeF xSize = m_chart.Graphics3D.MeasureString(font, defaultLabel);
                    int xMax = (int)xSize.Width;
                    int angle = m_sensorWidth < xMax ? 90 : 0;
                    m_xAxis.Labels.Angle = angle;
                }
            }
        }

        /// <summary>
        /// Splits a flat sensor index into Point(X = index / YCsxCount, Y = index % YCsxCount);
        /// with YCsxCount 4, index 9 gives (2, 1). GetSensorByXY reverses this.
        /// </summary>
        public Point GetCellIndexes(int index)
        {
            return new Point(GetRow(index), GetColumn(index));
        }

        public int GetColumn(int index)
        {
            // Returns 0 instead of dividing when the Csx Y count is zero or negative.
            if (YCsxCount <= 0)
            {
                return 0;
            }
            return index % (YCsxCount);
        }

        public int GetRow(int index)
        {
            if (YCsxCount <= 0)
            {
                return 0;
            }
            return index / YCsxCount;
        }

        /// <summary>
        /// Moves the selection to the given sensor, either the matching Csd bar or the matching Csx
        /// cell, and repaints the chart. It raises no event.
        /// </summary>
        public void SelectTouchpadSensor(CySensor sensor)
        {
            if (sensor.Widget.IsCsd && SelectedCsdWidget != null)
            {
                // The Csd sensor list is treated as ColumnCount sensors of one kind followed by
                // the other kind, so indices past ColumnCount are shifted back below; with
                // ColumnCount 5, index 7 becomes bar 2.
                int index = SelectedCsdWidget.Sensors.IndexOf(sensor);

                CyCsdSensor csdSensor = sensor as CyCsdSensor;
                foreach (var item in m_csdRectangles)
                {
                    if (item.Kind == csdSensor.Electrode.Kind)
                    {
                        if (index >= SelectedCsdWidget.ColumnCount)
                        {
                            index -= SelectedCsdWidget.ColumnCount;
                        }
                        // Bars are matched by kind and index against the rectangles from the last
                        // draw, so nothing is selected if the chart has not been drawn yet.
                        if (item.Index == index)
                        {
                            SetSelectedCsdRect(item);
                            m_chart.Refresh();
                            break;
                        }
                    }
                }
            }
            else if (sensor.Widget.IsCsx && SelectedCsxWidget != null)
            {
                // A Csx sensor's position in the widget's list is also its heat-map point index,
                // and it becomes m_index, which the highlight pass reads.
                for (int i = 0; i < SelectedCsxWidget.Sensors.Count; i++)
                {
                    if (SelectedCsxWidget.Sensors[i] == sensor)
                    {
                        Point p = GetCellIndexes(i);
                        m_index = i;
                        CalcSelectedRect(m_index);
                        if (SelectedCsxWidget != null)
                        {
                            m_rectClicked = true;
                        }
                        m_chart.Refresh();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the flat index as x * YCsxCount + y; for example, (2, 1) with YCsxCount 4 gives
        /// sensor 9. It returns null when no widget is selected or the coordinates exceed the
        /// widget's column or row count.
        /// </summary>
        public CyCsxSensor GetSensorByXY(int x, int y)
        {
            if (SelectedCsxWidget != null)
            {
                if (x < SelectedCsxWidget.ColumnCount && y < SelectedCsxWidget.RowCount)
                    return SelectedCsxWidget.Sensors[(x * YCsxCount) + y] as CyCsxSensor;
            }
            return null;
        }

        /// <summary>
        /// Copies only the kind and index, because m_csdRectangles is rebuilt on every draw and the
        /// highlight pass finds the bar again by these two values.
        /// </summary>
        public void SetSelectedCsdRect(CyTouchpadRect item)
        {
            if (SelectedCsdWidget == null)
            {
                return;
            }
            m_rectClicked = true;
            m_selectedCsdRect.Kind = item.Kind;
            m_selectedCsdRect.Index = item.Index;
        }

        public void CalcSelectedRect(int index)
        {
            //Disable highlight at the insted on which value doesn't exist
            if (index >= 0 && m_heatMapSeries[(int)m_heatMapSeries.XValues[index], (int)m_heatMapSeries.ZValues[index]] >= 0)
            {
                // The cell bounds are normalised so Y is the top edge and the height is positive,
                // and the width is widened by one pixel; when the guard fails, the previous
                // rectangle stays.
                m_selectedRect = m_heatMapSeries.CellBounds(index);
                m_selectedRect = new Rectangle(m_selectedRect.X, m_selectedRect.Y - Math.Abs(m_selectedRect.Height), m_selectedRect.Width + 1,
                    Math.Abs(m_selectedRect.Height));
            }
        }
        #endregion Heatmap calculation methods

        #region Events handlers methods
        /// <summary>
        /// Hit-tests a click against the heat map first and then against the Csd bars. It records
        /// the selection, notifies listeners through OnSensorSelected and repaints.
        /// </summary>
        void m_chart_MouseClick(object sender, MouseEventArgs e)
        {
            //Detect previous clicked rectangle
            if (m_rectClicked && m_index >= 0)
            {
                // Remembers the last selected cell so HighlightSelectedCsxSensor can keep showing
                // it when this click misses the heat map.
                m_prevSelectedCsxSensorIndex = m_index;
            }

            // Clicked yields the index of the point under the mouse, and a negative value when no
            // cell is hit.
            m_index = m_heatMapSeries.Clicked(new Point(
                                                       e.X, e.Y));

            if (m_hasCsxTouchpads && SelectedCsxWidget != null && m_index >= 0)
            {
                m_rectClicked = true;
                CalcSelectedRect(m_index);
                Point pt = GetCellIndexes(m_index);
                // The cell is mapped back to a sensor through the same row and column split that
                // GetSensorByXY reverses.
                if (pt.X >= 0 && pt.Y >= 0)
                {
                    CyCsxSensor selected = GetSensorByXY(pt.X, pt.Y) as CyCsxSensor;

                    CySensorEventArgs args = new CySensorEventArgs(selected, CyESensorSelectAction.WidgetControl);
                    OnSensorSelected(this, args);
                }
            }
            else if (m_hasCsdTouchpads && SelectedCsdWidget != null)
            {
                // The Csd bars are hit-tested against the rectangles recorded during the last
                // draw; the first bar containing the point wins.
                foreach (CyTouchpadRect item in m_csdRectangles)
                {
                    if (item.Rectangle.Contains(e.X, e.Y))
                    {
                        SetSelectedCsdRect(item);
                        if (SelectedCsdWidget != null)
                        {
                            // The bar's kind and index pick the sensor from the widget's list of
                            // that electrode kind.
                            CyCsdSensor sens = SelectedCsdWidget.GetCsdSensors(item.Kind)[item.Index] as CyCsdSensor;
                            CySensorEventArgs args = new CySensorEventArgs(sens, CyESensorSelectAction.WidgetControl);
                            OnSensorSelected(this, args);
                            break;
                        }
                    }
                }
            }
            // The repaint runs the after-draw handler, which paints the new highlight.
            m_chart.Refresh();
        }
        #endregion Events handlers methods

        #region CSD methods
        /// <summary>
        /// Returns the pixel gap between the plot and the Csd bars. It is the width of a sample Rx
        /// label plus 4 when Csx axis labels need room (outside the widget view, or in the widget
        /// view with Csx touchpads); otherwise it is 5.
        /// </summary>
        public int GetCsdSensorOffset(Graphics3D g)
        {
            int offset;

            if (!m_isWidgetViewControl || ((m_isWidgetViewControl && m_csxTouchpads.Count > 0)))
            {
                using (ChartFont font = new ChartFont(m_chart.Chart))
                {
                    SizeF touchpadAxisLabelSize = g.MeasureString(font, "Rx00");
                    offset = (int)touchpadAxisLabelSize.Width + 4;
                }
            }
            else
                offset = 5;

            return offset;
        }

        /// <summary>
        /// Draws one bar per Csd column below the plot and one per Csd row left of it, fills and
        /// labels them, and refills m_csdRectangles for hit-testing and highlighting.
        /// </summary>
        public void DrawCsdSensors(Graphics3D g)
        {
            int offset = GetCsdSensorOffset(g);

            Rectangle chartRect = m_chart.Chart.ChartRect;
            
            m_csdRectangles.Clear();

            // Integer division leaves a remainder, which the loop hands out one pixel at a time to
            // the first bars; for example, 103 pixels over 5 bars gives 20 each, and the first
            // three get 21.
            int rectWidth = XCsdCount != 0 ? chartRect.Width / XCsdCount : 0;
            int rectWidthRemaining = chartRect.Width - rectWidth * XCsdCount;

            int left = chartRect.Left;
            int top = chartRect.Bottom;

            SizeF labelSize = g.MeasureString(m_xAxis.Labels.Font, "Rx00");
            // The bar labels rotate to vertical when a bar is no wider than a sample label.
            int xAngle = rectWidth <= labelSize.Width ? 90 : 0; 

            for (int i = 0; i < XCsdCount; i++)
            {
                int nextRectWidth = rectWidth;

                if (rectWidthRemaining > 0)
                {
                    nextRectWidth++;
                    rectWidthRemaining--;
                }

                if (i > 0)
                {
                    // Each bar after the first starts one pixel to the left, so neighbouring bars
                    // share a border line.
                    left = left - 1;
                }

                nextRectWidth++;

                // The last bar is stretched or shrunk so its right edge lands exactly on the
                // plot's right edge.
                if (i == XCsdCount - 1)
                    nextRectWidth += chartRect.Right - (left + nextRectWidth);

                // The bottom bars are rectWidth pixels tall and sit offset pixels below the plot.
                Rectangle rect = new Rectangle(left, top + offset, nextRectWidth, rectWidth);

                g.Rectangle(rect);

                Rectangle rectInner = new Rectangle(rect.X + 1, rect.Y + 1, rect.Width - 1, rect.Height - 1);

                // Without Csd touchpads or a selected Csd widget, the bars are greyed with the
                // disabled-sensor gradient.
                if (!m_hasCsdTouchpads || (SelectedCsdWidget == null))
                {
                    using (LinearGradientBrush brush = new LinearGradientBrush(new Point(rect.X, rect.Y),
                                                                               new Point(rect.Right, rect.Bottom),
                                                                               CyTunerConst.DisabledSensorColor, Color.Transparent))
                    {
                        using (Region region = new Region(rectInner))
                        {
                            g.FillRegion(brush, region);
                        }
                    }
                }

                if (m_colourRectangles && m_hasCsdTouchpads)
                {
                    using (LinearGradientBrush brush = new LinearGradientBrush(new Point(rect.X, rect.Y),
                                                                               new Point(rect.Right, rect.Bottom),
                                                                               CyTunerConst.UntouchedSensorColor,
                                                                               Color.Transparent))
                    {
                        using (Region region = new Region(rectInner))
                        {
                            g.FillRegion(brush, region);
                        }
                    }
                }

                // The label number; outside the widget view, FlippedX reverses it, so with 4 bars
                // the leftmost shows 3.
                int j;
                if (SelectedCsdWidget == null || m_isWidgetViewControl)
                    j = i;
                else
                    j = SelectedCsdWidget.FlippedX ? XCsdCount - i - 1 : i;

                if (SelectedCsdWidget != null && m_hasCsdTouchpads && !m_isWidgetViewControl)
                {
                    // Outside the widget view, a zero value is written in the bar while no Csd
                    // touch is active or position display is set to 0.
                    if ((!m_isWidgetViewControl && !m_isCsdTouched) || (DisplaySettings.TouchpadPositionDisplaying == 0 && !m_isWidgetViewControl))
                        AddZeroNumberToRectangle(rect, g);
                }

                // Bottom bars are recorded with the Row kind and left bars with the Column kind;
                // clicks and SelectTouchpadSensor match sensors on these kinds.
                CyTouchpadRect touchpadRect = new CyTouchpadRect(rect, CyEElectrodeKind.Row, j);
                m_csdRectangles.Add(touchpadRect);

                if (m_hasCsdTouchpads && SelectedCsdWidget != null)
                {
                    string value = m_isWidgetViewControl
                        ? "Col"
                        : SelectedCsdWidget.FlippedXY
                              ? "Row"
                              : "Col";

                    value = value + j;

                    // A rotated label is pushed down by its own width and centred using its
                    // height, because its footprint is turned 90 degrees.
                    int temp = (xAngle > 0 ? (int)labelSize.Width : 0);
                    int widthAxisLabels =  xAngle == 90 ?  (int)labelSize.Height : (int)labelSize.Width;
                    g.RotateLabel(left + rectWidth / 2 - widthAxisLabels / 2, 
                        rect.Y + rectWidth + 4 + temp, value, xAngle);
                }

                left = left + nextRectWidth;
            }

            // The left bars use the same remainder spreading as the bottom bars, applied to the
            // plot height.
            int rectHeight = YCsdCount != 0 ? chartRect.Height / YCsdCount : 0;
            int rectHeightRemaining = chartRect.Height - rectHeight * YCsdCount;

            // Each bar starts rectHeight - 1 pixels left of the plot and is shifted a further
            // offset pixels left when the rectangle is built.
            left = chartRect.Left - rectHeight + 1;
            top = chartRect.Top;

            for (int i = 0; i < YCsdCount; i++)
            {
                int nextrectHeight = rectHeight;

                if (rectHeightRemaining > 0)
                {
                    nextrectHeight++;
                    rectHeightRemaining--;
                }

                // Bars after the first overlap the previous one by a pixel and grow by one to make
                // up for it.
                if (i > 0)
                {
                    top = top - 1;
                    nextrectHeight++;
                }

                // The last bar ends exactly on the plot's bottom edge.
                if (i == YCsdCount - 1)
                    nextrectHeight += chartRect.Bottom - (top + nextrectHeight);

                if (SelectedCsdWidget != null && SelectedCsdWidget.FlippedXY)
                    rectWidth = nextrectHeight;

                Rectangle rect = new Rectangle(left - offset, top, rectHeight, nextrectHeight);

                g.Rectangle(rect);

                if (!m_hasCsdTouchpads || (SelectedCsdWidget == null))
                {
                    LinearGradientBrush brush = new LinearGradientBrush(new Point(rect.X, rect.Y),
                                                                        new Point(rect.Right, rect.Bottom),
                                                                        CyTunerConst.DisabledSensorColor,
                                                                        Color.Transparent);

                    g.FillRegion(brush, new Region(new Rectangle((rect.X + 1), rect.Y + 1, rect.Width - 1, rect.Height - 1)));
                }

                if (m_colourRectangles && m_hasCsdTouchpads)
                {
                    LinearGradientBrush brush = new LinearGradientBrush(new Point(rect.X, rect.Y),
                                                                        new Point(rect.Right, rect.Bottom),
                                                                        CyTunerConst.UntouchedSensorColor,
                                                                        Color.Transparent);

                    g.FillRegion(brush, new Region(new Rectangle((rect.X + 1), rect.Y + 1, rect.Width - 1, rect.Height - 1)));
                }

                // The bars are drawn from the top down, while k counts from the bottom, so with 4
                // bars the top one gets 3. Outside the widget view, FlippedY reverses this.
                int k = YCsdCount - i - 1;
                int j;
                if (SelectedCsdWidget == null || m_isWidgetViewControl)
                    j = k;
                else
                    j = SelectedCsdWidget.FlippedY ? YCsdCount - k - 1 : k;

                if (SelectedCsdWidget != null && m_hasCsdTouchpads && !m_isWidgetViewControl)
                {
                    if  ((!m_isWidgetViewControl && !m_isCsdTouched) || (DisplaySettings.TouchpadPositionDisplaying == 0 && !m_isWidgetViewControl))
                        AddZeroNumberToRectangle(rect, g);
                }

                CyTouchpadRect touchpadRect = new CyTouchpadRect(rect, CyEElectrodeKind.Column, j);
                m_csdRectangles.Add(touchpadRect);
                if (m_hasCsdTouchpads && SelectedCsdWidget != null)
                {
                    string value = m_isWidgetViewControl
                         ? "Row"
                         : SelectedCsdWidget.FlippedXY
                               ? "Col"
                               : "Row";
                    value = value + j;
                    SizeF labelSize1 = g.MeasureString(m_yAxis.Labels.Font, value);
                    // The label is right-aligned 4 pixels to the left of its bar and centred
                    // vertically on rectHeight.
                    g.TextOut(left - (int)labelSize1.Width - 4 - offset,
                        top + rectHeight / 2 - (int)labelSize1.Height / 2, value);
                }

                top = top + nextrectHeight;
            }
        }

        #region Test data
       
        /// <summary>
        /// Writes the zero-value text inside the rectangle, with the horizontal offset equal to
        /// half the spare width; the vertical offset is also taken from rect.Width.
        /// </summary>
        private void AddZeroNumberToRectangle(Rectangle rect, Graphics3D g)
        {
            SizeF textSize = g.MeasureString(m_chartFont, CyTunerConst.ZERO_VALUE);
            int offsetX = (rect.Width - (int)(textSize.Width)) / 2;
            int offsetY = (rect.Width - (int)textSize.Height) / 2;
            g.TextOut(m_chartFont, rect.X + offsetX, rect.Y + offsetY, CyTunerConst.ZERO_VALUE);
        }
        #endregion Test data

        #region Highlight
        /// <summary>
        /// Draws a 2-pixel frame in the selection colour around the selected Csx cell, but only
        /// while the heat-map signal box is checked and a current or previous click flag is set.
        /// </summary>
        private void HighlightSelectedCsxSensor(Graphics3D g)
        {
            if (SelectedCsxWidget == null)
                return;

            if ((m_rectClickedPreviousValue) || (m_rectClicked))
            {
                if (m_chbShowHeatMapSignal.Checked)
                {
                    // When the last click missed the heat map, the frame stays on the previously
                    // selected cell.
                    if (m_rectClicked && m_index < 0)
                    {
                        CalcSelectedRect(m_prevSelectedCsxSensorIndex);
                    }
                    else
                    {
                        CalcSelectedRect(m_index);
                    }
                    g.Pen.Color = CyTunerConst.SensorSelectedColor;
                    g.Pen.Width = 2;
                    // The transparent fill is inset by the pen width, so only the frame drawn next
                    // is visible.
                    g.FillRectangle(Brushes.Transparent, m_selectedRect.X + g.Pen.Width, m_selectedRect.Y + g.Pen.Width,
                        m_selectedRect.Width - g.Pen.Width, m_selectedRect.Height - g.Pen.Width);
                    g.Rectangle(m_selectedRect);
                }
            }
        }

        /// <summary>
        /// Highlights selected CSD Sensor During Touchpad Configuration
        /// </summary>
        /// <param name="g"></param>
        private void HighlightSelectedCsdSensor(Graphics3D g)
        {
            // Frames the Csd bar whose kind and index match the stored selection. It relies on
            // DrawCsdSensors having already rebuilt m_csdRectangles in the same draw pass.
            if (SelectedCsdWidget == null)
                return;
            if (m_rectClicked)
            {
                foreach (CyTouchpadRect item in m_csdRectangles)
                {
                    if (item.Kind == m_selectedCsdRect.Kind && item.Index == m_selectedCsdRect.Index)
                    {
                        g.Pen.Color = CyTunerConst.SensorSelectedColor;
                        g.Pen.Width = 2;
                        g.FillRectangle(Brushes.Transparent, item.Rectangle.X + g.Pen.Width, item.Rectangle.Y + g.Pen.Width,
                            item.Rectangle.Width - g.Pen.Width, item.Rectangle.Height - g.Pen.Width);
                        g.Rectangle(item.Rectangle);
                        break;
                    }
                }
            }
        }
     
        #endregion Highlight

        #endregion CSD methods

        /// <summary>
        /// Runs after each chart paint. The Csd bars are drawn first, so m_csdRectangles is current
        /// before the highlight passes look up the selected bar.
        /// </summary>
        void m_chart_AfterDraw(object sender, Graphics3D g)
        {
            DrawCsdSensors(g);
            if (!m_isWidgetViewControl)
            {
                if (m_hasCsxTouchpads)
                    HighlightSelectedCsxSensor(g);
                if (m_hasCsdTouchpads)
                    HighlightSelectedCsdSensor(g);
                // Outside the widget view, any stored Csd position packet is painted on top of the
                // bars and highlights.
                if (m_csdPosPacket != null)
                {
                    ProcessCSDPackets(m_csdPosPacket, g);
                }
            }

            // In the widget view with only Csx touchpads, the plot area is washed with the
            // untouched-sensor gradient, which runs from the control's origin to the plot's
            // bottom-right corner.
            if (m_isWidgetViewControl && !m_hasCsdTouchpads && m_hasCsxTouchpads)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(new Point(0, 0), 
                    new Point(m_chart.Chart.ChartRect.Right, m_chart.Chart.ChartRect.Bottom),
                    CyTunerConst.UntouchedSensorColor, Color.Transparent))
                {
                    m_chart.Graphics3D.FillRegion(brush,
                            new Region(new Rectangle(m_chart.Chart.ChartRect.Left, m_chart.Chart.ChartRect.Top,
                                                                m_chart.Chart.ChartRect.Width,
                                                                m_chart.Chart.ChartRect.Height)));
                }
            }
        }
    }
}
