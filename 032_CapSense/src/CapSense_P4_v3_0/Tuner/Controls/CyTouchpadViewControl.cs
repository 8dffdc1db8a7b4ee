using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CapSense_P4_v3_0.Tuner.Preferences;
using CapSense_P4_v3_0.Tuner.Utils;
using CapSense_P4_v3_0.Tuner.Utils.DataStructures;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace CapSense_P4_v3_0.Tuner.Controls
{
    /// <summary>
    /// Control widget for visual displaying of touchpad data.
    /// </summary>
    public partial class CyTouchpadViewControl: UserControl
    {
        #region Public Constants

        /// <summary>
        /// Side size of the cell of custom touchpad thumb control (image) if the widget has CSD sensor type.
        /// </summary>
        public const int THUMB_CELL_SIDE_SIZE = 30;

        #endregion

        #region Private Constants

        /// <summary> Max. amount of supported touches (touch points). </summary>
        private const int MAX_TOUCH_COUNT = 3;

        /// <summary> Available number from color palette at adding heat map color. </summary>
        private const int COLOR_PALETTE_LENGTH = 32;

        /// <summary> Position value that marks an undefined touch. </summary>
        private const int UNDEFINED_TOUCH_POSITION = 65535;

        #endregion

        #region Private Properties

        /// <summary> Touch points colors. </summary>
        private readonly Color[] m_touchColors = {
            Color.Salmon,
            Color.DodgerBlue,
            Color.Goldenrod};

        /// <summary> Available colors from color palette. </summary>
        private Color[] m_colorPalette;

        /// <summary> Reference to axis X of chart. </summary>
        private Axis m_xAxis;

        /// <summary> Reference to axis Y of chart. </summary>
        private Axis m_yAxis;

        /// <summary> List of multiple line series that represent the traces of touches. </summary>
        private List<Line> m_touchLineSeries;

        /// <summary> Extra data for chart. </summary>
        private List<CyChartPacket> m_heatmapHistory = new List<CyChartPacket>();

        /// <summary> Scaling index for X axis. </summary>
        private double m_scaleX = 1.0;

        /// <summary> Scaling index for Y axis. </summary>
        private double m_scaleY = 1.0;

        /// <summary> Contains list of min data sensor values for statistics calculation. </summary>
        private List<int> m_sensorValuesMin;

        /// <summary> Contains list of max data sensor values for statistics calculation. </summary>
        private List<int> m_sensorValuesMax;

        /// <summary> Contains list of average data sensor values for statistics calculation. </summary>
        private List<int> m_sensorValuesAve;

        /// <summary> Contains list of max minus min data sensor values for statistics calculation. </summary>
        private List<int> m_sensorValuesMaxMin;

        /// <summary> Contains list of sampled average data sensor values for statistics calculation. </summary>
        private List<List<int>> m_sensorValuesAveSamp;

        /// <summary> Index of the filled palette cell in the heat map. </summary>
        private int m_index;

        /// <summary> Flag that indication the mouse-click on the touchpad sensor CapSense® CSD. </summary>
        private bool m_rectClicked;

        /// <summary> Rectangle to highlight the filled palette cell in the heat map. </summary>
        private Rectangle m_selectedRect;

        /// <summary> Containing information of the selected touchpad sensor CapSense® CSD. </summary>
        private CyTouchpadRect m_selectedCsdRect = new CyTouchpadRect();

        /// <summary> List of touchpad sensors rectangles for CapSense® CSD. </summary>
        private List<CyTouchpadRect> m_csdRectangles = new List<CyTouchpadRect>();

        #endregion

        #region Events

        /// <summary> Occurs when sensor is selected. </summary>
        public event EventHandler<CySensorEventArgs> SensorSelected;

        #endregion

        #region Public Properties

        /// <summary> Get or set reference to touchpad widget. </summary>
        public CyWidget TouchpadWidget { get; private set; }

        /// <summary> Get or set touchpad diplay settings. </summary>
        public CyTouchpadDisplaySettings DisplaySettings { get; private set; }
        #endregion

        #region Private Properties

        /// <summary>
        /// Get count of columns
        /// </summary>
        private int XCount
        {
            get
            {
                return DisplaySettings.Rotate90 ? DisplaySettings.TxCount : DisplaySettings.RxCount;
            }
        }

        /// <summary>
        /// Get count of rows
        /// </summary>
        private int YCount
        {
            get
            {
                return DisplaySettings.Rotate90 ? DisplaySettings.RxCount : DisplaySettings.TxCount;
            }
        }

        #endregion

        /// <summary>
        /// Get chart.
        /// </summary>
        public TChart Chart
        {
            get
            {
                return m_chart;
            }
        }

        /// <summary>
        /// Show values near points
        /// </summary>
        public bool ShowValues
        {
            get
            {
                return m_heatMapSeries.Marks.Visible;
            }

            set
            {
                m_heatMapSeries.Marks.Visible = value;
            }
        }

        #region Constructors

        /// <summary> Create instance of new control. </summary>
        public CyTouchpadViewControl(bool isCsx)
        {
            DisplaySettings = new CyTouchpadDisplaySettings();
            InitializeComponent();

            // Specify some style features
            m_chart.Axes.Left.Grid.Centered = true;
            m_chart.Axes.Left.AxisPen.Color = Color.Transparent;
            m_chart.Axes.Bottom.Grid.Centered = true;
            m_chart.Axes.Bottom.AxisPen.Color = Color.Transparent;
        }

        #endregion

        #region Overrides

        /// <summary> On load event processing. </summary>
        /// <param name="e">Event parameters.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Init Display mode combo box
            m_cmbbDisplayMode.DataSource = EnumHelper.ToList<CyETouchpadDisplayMode>(typeof(CyETouchpadDisplayMode));
            m_cmbbDisplayMode.DisplayMember = "Value";

            // Init Data type combo box
            m_cmbbDataType.DataSource = EnumHelper.ToList<CyETouchpadDataType>(typeof(CyETouchpadDataType));
            m_cmbbDataType.DisplayMember = "Value";

            // Init Value type combo box
            m_cmbbValueType.DataSource = EnumHelper.ToList<CyETouchpadValueType>(typeof(CyETouchpadValueType));
            m_cmbbValueType.DisplayMember = "Value";
        }
        #endregion

        #region Chart and series initialization

        /// <summary> Initialize chart </summary>
        private void InitChart()
        {
            // Values are shown on cells only while the chart sits inside this control's own split
            // panel. When the chart is moved into another parent, the marks are hidden. Restoring
            // it through OwnChartControl turns them back on.
            m_chart.ParentChanged += (param0, param1) =>
                                     ShowValues = m_chart.Parent != null && m_chart.Parent.Parent.Parent is CyTouchpadViewControl;

            InitAxis();

            // These scales convert firmware positions to cell units. They are computed once per
            // Init, so the Rx/Tx counts and max positions must already be set.
            m_scaleX = (double)DisplaySettings.RxCount / DisplaySettings.MaxXAxisPos;
            m_scaleY = (double)DisplaySettings.TxCount / DisplaySettings.MaxYAxisPos;

            InitTouchSeries();
            InitHeatmapSeries();

            if (TouchpadWidget.IsCsx)
            {
                m_xAxis.Labels.Visible = true;
                m_yAxis.Labels.Visible = true;
                InitHeatmapPalette();
                InitHeatmapSeries();
            }
            else
            {
                m_xAxis.Labels.Visible = false;
                m_yAxis.Labels.Visible = false;
            }

            m_chart.Refresh();
        }

        /// <summary> Initialize and create touch series. </summary>
        private void InitTouchSeries()
        {
            m_touchLineSeries = new List<Line>();
            for (int i = 0; i < MAX_TOUCH_COUNT; i++)
            {
                Line lineSeries = new Line(m_chart.Chart);
                lineSeries.Color = m_touchColors[i];
                // Traces must keep arrival order, so X values are left unsorted. Otherwise a line
                // would zigzag by X instead of following the finger.
                lineSeries.XValues.Order = ValueListOrder.None;
                m_touchLineSeries.Add(lineSeries);
            }

            // The point series is emptied once the per-touch line series have been created.
            m_touchPointSeries.Clear();
        }

        /// <summary>  Clear touch series. </summary>
        private void ClearTouchSeries()
        {
            for (int i = 0; i < m_touchLineSeries.Count; i++)
            {
                m_touchLineSeries[i].Clear();
            }

            m_touchPointSeries.Clear();
            m_touchPoint.Clear();
        }

        /// <summary>  Clear heatmap series. </summary>
        private void ClearHeatmapSeries()
        {
            for (int i = 0; i < m_heatMapSeries.YValues.Count; i++)
            {
                m_heatMapSeries.YValues[i] = 0;
            }
        }

        /// <summary> Initialize heat map palette. </summary>
        private void InitHeatmapPalette()
        {
            m_colorPalette = new Color[COLOR_PALETTE_LENGTH];
            for (int i = 0; i < COLOR_PALETTE_LENGTH; i++)
            {
                // This gives a linear ramp from white at i = 0 to pure green (0, 255, 0) at i =
                // 31. The integer division is done after the multiply, so no steps are lost.
                int blueColor = 255 - (255*i/31);
                int greenColor = 255;
                int redColor = 255 - (255*i/31);
                m_colorPalette[i] = Color.FromArgb(0xFF, redColor, greenColor, blueColor);
            }

            m_heatMapSeries.UsePalette = true;
            m_heatMapSeries.UseColorRange = false;
            UpdateHeatmapPalette();
        }

        /// <summary> Update heat map palette. </summary>
        private void UpdateHeatmapPalette()
        {
            int minPaletteValue = DisplaySettings.ColorRangeMinValue;
            int maxPaletteValue = DisplaySettings.ColorRangeMaxValue;

            // Calculate step
            double paletteStep = (maxPaletteValue - minPaletteValue) / 31.0;

            m_heatMapSeries.ClearPalette();

            // Depending on chosen setting , valueding colors to color pallete
            // via palette
            if (DisplaySettings.Multicolor)
            {
                m_heatMapSeries.PaletteStyle = PaletteStyles.Pale;
                m_heatMapSeries.UsePaletteMin = true;
                m_heatMapSeries.PaletteMin = minPaletteValue;
                m_heatMapSeries.PaletteStep = paletteStep;
            }
            else
            {
                m_heatMapSeries.UsePaletteMin = false;

                // Skip color palette update if the widget has CapSense® CSD type
                if (TouchpadWidget.IsCsd)
                {
                    return;
                }

                for (int i = 0; i < COLOR_PALETTE_LENGTH; i++)
                {
                    m_heatMapSeries.AddPalette(minPaletteValue + paletteStep * i, m_colorPalette[i]);
                }
            }
        }

        /// <summary> Initialize heat map series. </summary>
        private void InitHeatmapSeries()
        {
            // Active heat map series for CapSense® Matrix Buttons
            if (TouchpadWidget.IsCsx)
            {
                m_heatMapSeries.Clear();

                // Init values from top-left corner to bottom-right corner
                bool rotate = DisplaySettings.Rotate90;
                bool flipX = DisplaySettings.FlipX;
                bool flipY = DisplaySettings.FlipY;

                // These are the counts along the displayed axes after rotation, and the flips
                // below mirror against them. For example, with 4 columns shown and FlipX set, x 1
                // becomes 4 - 1 + 1 = 4 and x 4 becomes 1.
                int rxCountAbs = rotate ? DisplaySettings.TxCount : DisplaySettings.RxCount;
                int txCountAbs = rotate ? DisplaySettings.RxCount : DisplaySettings.TxCount;

                // Cells are added in sensor order, Rx outer and Tx inner. Cell index k therefore
                // matches TouchpadWidget.Sensors[k], and GetRow/GetColumn rely on this.
                for (int i = 1; i <= DisplaySettings.RxCount; i++)
                {
                    for (int j = 1; j <= DisplaySettings.TxCount; j++)
                    {
                        int x = i;
                        int y = j;
                        if (rotate)
                        {
                            x = j;
                            y = i;
                        }
                        if (flipX)
                        {
                            x = rxCountAbs - x + 1;
                        }
                        if (flipY)
                        {
                            y = txCountAbs - y + 1;
                        }
                        // The ColorGrid takes (x, value, z). The value starts at zero and is
                        // overwritten per index in ProcessHeatmapPackets.
                        m_heatMapSeries.Add(x, 0, y);
                    }
                }
            }
        }

        /// <summary> Initialize axis. </summary>
        private void InitAxis()
        {
            // Init values
            m_xAxis = m_chart.Axes.Bottom;
            m_yAxis = m_chart.Axes.Left;
            m_xAxis.Minimum = 1;
            m_yAxis.Minimum = 1;
            m_xAxis.MinimumOffset = 1;
            m_xAxis.MaximumOffset = 1;
            m_yAxis.MinimumOffset = 1;
            m_yAxis.MaximumOffset = 1;

            UpdateAxis();
        }

        /// <summary> Update axis values and names. </summary>
        private void UpdateAxis()
        {
            // The axis maximum is count + 1, because cells run from 1 to count + 1.
            m_xAxis.Maximum = XCount + 1;
            m_yAxis.Maximum = YCount + 1;

            m_xAxis.Labels.Items.Clear();
            m_yAxis.Labels.Items.Clear();
            // The labels are rotated 90 degrees, so long Rx/Tx names fit under narrow columns.
            m_xAxis.Labels.Angle = 90;

            string xLabel = (DisplaySettings.Rotate90) ? "Tx" : "Rx";
            string yLabel = (DisplaySettings.Rotate90) ? "Rx" : "Tx";

            bool isCsx = TouchpadWidget.IsCsx;
            for (int i = 0; i < XCount; i++)
            {
                // With a flip, the leftmost column is labelled with the highest sensor number,
                // matching the mirrored cells.
                int pos = DisplaySettings.FlipX ? XCount - i - 1 : i;
                string labelX = isCsx ? xLabel + pos : " ";
                // Labels are placed at i + 1.5, which is the middle of cell i, because cells span
                // [i + 1, i + 2] on axes that start at 1.
                m_xAxis.Labels.Items.Add(i + 1.5, labelX);
            }
            for (int i = 0; i < YCount; i++)
            {
                int pos = DisplaySettings.FlipY ? YCount - i - 1 : i;
                string labelY = isCsx ? yLabel + pos : " ";
                m_yAxis.Labels.Items.Add(i + 1.5, labelY);
            }
        }
        #endregion

        #region Bee Chart func

        /// <summary> Update graph view to set chart aspect ratio. </summary>
        private void SetChartAspectRatio()
        {
            // If widget has zero sizes, method will send exception, calculating % aspect ratio.
            if (m_chart.Width == 0 || m_chart.Height == 0)
            {
                return;
            }

            double minMargin = 0.030;
            double marginInPercent = minMargin*100;

            // Ratio (width / height)
            double aspectRatio = (m_chart.Width / (double)m_chart.Height) * (YCount / (double)XCount);

            m_chart.Panel.MarginUnits = PanelMarginUnits.Percent;

            if (aspectRatio >= 1)
            {
                m_chart.Panel.MarginLeft = 100 * (1 - ((1 - (minMargin * 2)) / aspectRatio))/2;
                m_chart.Panel.MarginRight = m_chart.Panel.MarginLeft;
                m_chart.Panel.MarginTop = marginInPercent;
                m_chart.Panel.MarginBottom = marginInPercent;
            }
            else
            {
                aspectRatio = 1 / aspectRatio;
                m_chart.Panel.MarginTop = 100 * (1 - ((1 - (minMargin * 2)) / aspectRatio)) / 2;
                m_chart.Panel.MarginBottom = m_chart.Panel.MarginTop;
                m_chart.Panel.MarginLeft = marginInPercent;
                m_chart.Panel.MarginRight = marginInPercent;
            }

            // The extra margins for CSD leave room for the row rectangles on the left and the
            // column rectangles below.
            if (TouchpadWidget != null && TouchpadWidget.IsCsd)
            {
                m_chart.Panel.MarginLeft += 8;
                m_chart.Panel.MarginBottom += 17;
            }
        }

        /// <summary> Convert index point on the heat map to point cell (column, row). </summary>
        /// <param name="index">Index point on the heat map.</param>
        /// <returns>Corresponded point cell (column, row). </returns>
        private Point GetCellIndexes(int index)
        {
            // The Point holds (row, column), not (x, y). GetSensorByXY expects the same order.
            return new Point(GetRow(index), GetColumn(index));
        }

        /// <summary> Get column number by index point on the heat map. </summary>
        /// <param name="index">Index point on the heat map.</param>
        /// <returns>Corresponded column.</returns>
        private int GetColumn(int index)
        {
            // Cells are stored row-major with YCount cells per row. For example, with YCount 4,
            // index 6 is row 1, column 2. GetSensorByXY applies the inverse, x * YCount + y.
            return index % YCount;
        }

        /// <summary> Get row number by index point on the heat map. </summary>
        /// <param name="index">Index point on the heat map.</param>
        /// <returns>Corresponded row.</returns>
        private int GetRow(int index)
        {
            return index / YCount;
        }

        /// <summary>
        /// Select touchpad sensor.
        /// </summary>
        /// <param name="sensor">Touchpad sensor.</param>
        public void SelectTouchpadSensor(CySensor sensor)
        {
            switch (TouchpadWidget.Mode)
            {
                case CyESensingMode.CSD:
                    var index = TouchpadWidget.Sensors.IndexOf(sensor);
                    var csdSensor = sensor as CyCsdSensor;
                    foreach (var item in m_csdRectangles)
                    {
                        if (item.Kind == csdSensor.Electrode.Kind)
                        {
                            // CSD sensors list the columns first and then the rows. Subtracting
                            // ColumnCount turns a row sensor's list index into its index among the
                            // RX rectangles.
                            if (index >= TouchpadWidget.ColumnCount)
                            {
                                index -= TouchpadWidget.ColumnCount;
                            }
                            if (item.Index == index)
                            {
                                SetSelectedCsdRect(item);
                                m_chart.Refresh();
                                break;
                            }
                        }
                    }
                    break;
                case CyESensingMode.CSX:
                    for (int i = 0; i < TouchpadWidget.Sensors.Count; i++)
                    {
                        if (TouchpadWidget.Sensors[i] == sensor)
                        {
                            Point pos = GetCellIndexes(i);
                            m_index = i;
                            CalcSelectedRect(m_index);
                            m_rectClicked = true;
                            m_chart.Refresh();
                            return;
                        }
                    }
                    break;
            }
        }

        /// <summary> Get CSX sensor with coordinates. </summary>
        /// <param name="x">X coordination of the sensor.</param>
        /// <param name="y">Y coordination of the sensor.</param>
        /// <returns>Corresponded CSX sensor.</returns>
        private CyCsxSensor GetSensorByXY(int x, int y)
        {
            // The index must be below Sensors.Count. It is only valid when YCount matches the
            // order used in InitHeatmapSeries.
            return TouchpadWidget.Sensors[x * YCount + y] as CyCsxSensor;
        }

        /// <summary> Set the selected touchpad sensor of CapSense® CSD. </summary>
        /// <param name="item">Touchpad sensor for setting.</param>
        private void SetSelectedCsdRect(CyTouchpadRect item)
        {
            m_rectClicked = true;
            m_selectedCsdRect.Kind = item.Kind;
            m_selectedCsdRect.Index = item.Index;
        }

        /// <summary> Calculate index of the selected rectangle. </summary>
        /// <param name="index">Index of the selected rectangle.</param>
        private void CalcSelectedRect(int index)
        {
            if (index >= 0)
            {
                m_selectedRect = m_heatMapSeries.CellBounds(index);
                // CellBounds may report a negative height. Here it is normalised to a top-left
                // rectangle one pixel taller and wider, so the highlight frame covers the cell
                // border.
                m_selectedRect = new Rectangle(m_selectedRect.X, m_selectedRect.Y - Math.Abs(m_selectedRect.Height) + 1, m_selectedRect.Width + 1, Math.Abs(m_selectedRect.Height));
            }
        }
        #endregion

        #region Event handlers

        /// <summary> Chart MouseClick event handler. </summary>
        /// <param name="sender">Chart</param>
        /// <param name="e">Mouse event args.</param>
        private void m_chart_MouseClick(object sender, MouseEventArgs e)
        {
            // Get click position and check against heat map cells
            // Redraw chart if clicked point is on the heat map cell

            if (TouchpadWidget.IsCsx)
            {
                m_index = m_heatMapSeries.Clicked(new Point(e.X, e.Y));
                m_rectClicked = true;
                CalcSelectedRect(m_index);
                Point pos = GetCellIndexes(m_index);
                // Clicked returns a negative index when the click misses every cell. That gives a
                // negative row, so no sensor is looked up.
                if (pos.X >= 0 && pos.Y >= 0)
                {
                    var csxSensor = GetSensorByXY(pos.X, pos.Y);
                    var args = new CySensorEventArgs(csxSensor, CyESensorSelectAction.WidgetControl);

                    OnSensorSelected(this, args);
                }
            }
            else
            {
                foreach (var item in m_csdRectangles)
                {
                    if (item.Rectangle.Contains(e.X, e.Y))
                    {
                        SetSelectedCsdRect(item);
                        var csdSensor = TouchpadWidget.GetCsdSensors(item.Kind)[item.Index] as CyCsdSensor;
                        var args = new CySensorEventArgs(csdSensor, CyESensorSelectAction.WidgetControl);

                        OnSensorSelected(this, args);
                        break;
                    }
                }
            }

            m_chart.Refresh();
        }

        /// <summary> Action for events, when chart finished drawing. </summary>
        /// <param name="sender">Chart</param>
        /// <param name="g">Graphics3D of drawing chart.</param>
        private void m_chart_AfterDraw(object sender, Graphics3D g)
        {
            if (TouchpadWidget.IsCsx)
            {
                HighlightSelectedCsxSensor(g);
            }
            else
            {
                DrawCsdSensors(g);
                HighlightSelectedCsdSensor(g);
            }
        }

        /// <summary> Highlight selected CapSense® CSX Sensor. </summary>
        /// <param name="g">Graphics3D of drawing chart.</param>
        private void HighlightSelectedCsxSensor(Graphics3D g)
        {
            // The rectangle is recalculated on every draw, so the highlight follows the cell after
            // a resize or rotation.
            if (m_rectClicked)
            {
                CalcSelectedRect(m_index);
                g.Pen.Color = CyTunerConst.SensorSelectedColor;
                g.Pen.Width = 2;
                // FillRectangle is used to avoid highlighting of elements in data grid with the same touch key selected in "Sensor scan enable" group box
                g.FillRectangle(Brushes.Transparent, m_selectedRect.X + g.Pen.Width, m_selectedRect.Y + g.Pen.Width,
                                m_selectedRect.Width - g.Pen.Width, m_selectedRect.Height - g.Pen.Width);
                g.Rectangle(m_selectedRect);
            }
        }

        /// <summary> Draw CapSense® CSD Sensors. </summary>
        /// <param name="g">Graphics3D of drawing chart.</param>
        private void DrawCsdSensors(Graphics3D g)
        {
            var chartRect = m_chart.Chart.ChartRect;

            // The list is rebuilt on every draw, so click hit-testing always uses the rectangles
            // of the last paint.
            m_csdRectangles.Clear();

            //Draw columns
            var widthColumn = chartRect.Width / XCount;
            var additionalWidth = chartRect.Width - (widthColumn * XCount);

            var left = chartRect.Left;
            var top = chartRect.Bottom;

            for (var i = 0; i < XCount; i++)
            {
                var addedWidth = widthColumn;
                if (additionalWidth > 0)
                {
                    addedWidth++;
                    additionalWidth--;
                }
                // Every column after the first starts one pixel to the left and is one pixel
                // wider, so neighbouring rectangles share a border line instead of drawing two.
                if (i > 0)
                {
                    left--;
                    addedWidth++;
                }

                // The column rectangles are drawn below the chart area, with widthColumn as their
                // height. Their squares sit under the plot, and the labels are rotated below them.
                var rect = new Rectangle(left, top, addedWidth, widthColumn);

                g.Rectangle(rect);

                var pos = DisplaySettings.FlipX ? XCount - i - 1 : i;
                var csdRect = new CyTouchpadRect(rect, CyEElectrodeKind.Column, pos);
                m_csdRectangles.Add(csdRect);

                var str = DisplaySettings.Rotate90 ? "Y" : "X";
                str += pos;
                var size = g.MeasureString(m_xAxis.Labels.Font, str);

                g.RotateLabel(left + widthColumn / 2 - (int)size.Height / 2, top + widthColumn + (int)size.Width + 4, str, 90);
                left += addedWidth;
            }

            //Draw rows
            var heightRow = chartRect.Height / YCount;
            var additionalHeight = chartRect.Height - (heightRow * YCount);
            // The row rectangles sit to the left of the chart area, widthColumn wide. The "+ 1"
            // makes them share the left border with the plot.
            left = chartRect.Left - widthColumn + 1;
            top = chartRect.Top;

            for (var i = 0; i < YCount; i++)
            {
                var addedHeight = heightRow;
                if (additionalHeight > 0)
                {
                    addedHeight++;
                    additionalHeight--;
                }
                if (i > 0)
                {
                    top--;
                    addedHeight++;
                }

                var rect = new Rectangle(left, top, widthColumn, addedHeight);

                g.Rectangle(rect);

                // Rows are drawn from the top, but their index counts from the bottom, so the top
                // row gets YCount - 1 unless FlipY reverses it.
                var indx = YCount - i - 1;
                var pos = DisplaySettings.FlipY ? YCount - indx - 1 : indx;
                var csdRect = new CyTouchpadRect(rect, CyEElectrodeKind.Row, pos);
                m_csdRectangles.Add(csdRect);

                var str = DisplaySettings.Rotate90 ? "X" : "Y";
                str += pos;
                var size = g.MeasureString(m_yAxis.Labels.Font, str);

                g.TextOut(left - (int)size.Width - 4, top + widthColumn / 2 - (int)size.Height / 2, str);

                top += addedHeight;
            }
        }

        /// <summary> Highlight selected CapSense® CSD Sensor. </summary>
        /// <param name="g">Graphics3D of drawing chart.</param>
        private void HighlightSelectedCsdSensor(Graphics3D g)
        {
            if (m_rectClicked)
            {
                foreach (var item in m_csdRectangles)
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
        #endregion

        #region Public methods

        /// <summary> Initialize control widget. </summary>
        /// <param name="touchpadWidget">Reference touchpad widget.</param>
        public void Init(CyWidget touchpadWidget)
        {
            TouchpadWidget = touchpadWidget;
            m_chart.MouseClick += m_chart_MouseClick;
            m_chart.AfterDraw += m_chart_AfterDraw;

            // The counts must be filled in before InitChart, because XCount, YCount and the scales
            // are read from DisplaySettings.
            DisplaySettings.RxCount = TouchpadWidget.ColumnCount;
            DisplaySettings.TxCount = TouchpadWidget.RowCount;
            DisplaySettings.MaxXAxisPos = TouchpadWidget.Properties.MaxXPosition;
            DisplaySettings.MaxYAxisPos = TouchpadWidget.Properties.MaxYPosition;

            if (TouchpadWidget.IsCsx)
                DisplaySettings.ShowHeatMap = true;

            // Fill UI Controls (display settings)
            m_propGridSettings.SelectedObject = DisplaySettings;
            m_heatmapHistory.Clear();
            // The statistics lists are nulled here and rebuilt lazily by UpdateStatistics on the
            // next packet.
            ResetStatistics();

            InitChart();
            InitDgvTouches();

            // Init widget settings controls
            m_txtbRxCount.Text = DisplaySettings.RxCount.ToString();
            m_txtbRxCount.Enabled = false;
            m_txtbTxCount.Text = DisplaySettings.TxCount.ToString();
            m_txtbTxCount.Enabled = false;

            m_txtbNumberOfSamples.Text = DisplaySettings.NumberOfSamples.ToString();
            m_chbFlipX.Checked = DisplaySettings.FlipX;
            m_chbFlipY.Checked = DisplaySettings.FlipY;
            m_chbRotate.Checked = DisplaySettings.Rotate90;
            m_chbShowHeatMap.Checked = DisplaySettings.ShowHeatMap;
            m_numColorRangeMin.Value = DisplaySettings.ColorRangeMinValue;
            m_numColorRangeMax.Value = DisplaySettings.ColorRangeMaxValue;
        }

        /// <summary>
        /// Add control in widget.
        /// </summary>
        public void OwnChartControl()
        {
            // This puts the chart back into this control's split panel. It also triggers
            // ParentChanged, which turns value marks back on.
            splitContainer1.Panel1.Controls.Add(m_chart);
        }

        /// <summary> Initialize DataGrindView for Touches </summary>
        private void InitDgvTouches()
        {
            for (int i = 0; i < MAX_TOUCH_COUNT; i++)
            {
                // Fill LeftColumn (Touch Ids)
                int index = m_dgvTouches.Rows.Add();
                m_dgvTouches.Rows[index].Cells[0].Value = "Touch " + (i + 1);
            }
        }

        /// <summary> Clear DB data from data grid view. </summary>
        private void ClearDgvTouches()
        {
            // Clear DGV Touches
            for (int i = 0; i < MAX_TOUCH_COUNT; i++)
            {
                m_dgvTouches[1, i].Value = "";
                m_dgvTouches[2, i].Value = "";
            }
        }

        /// <summary> Show data base information in the data grid view. </summary>
        /// <param name="points">List of data base packets.</param>
        private void FillDgvTouches(List<Point?> points)
        {
            ClearDgvTouches();
            // At most MAX_TOUCH_COUNT rows exist, so extra points are ignored.
            for (int i = 0; i < Math.Min(MAX_TOUCH_COUNT, points.Count); i++)
            {
                Point? touch = points[i];
                if (touch != null)
                {
                    // The grid shows PosY in the "X" column and PosX in the "Y" column, matching
                    // the swapped point built in ProcessTouchPackets.
                    m_dgvTouches[1, i].Value = points[i].Value.Y;
                    m_dgvTouches[2, i].Value = points[i].Value.X;
                }
            }
        }

        /// <summary> Process new data packets. </summary>
        /// <param name="posPackets">List of position packets.</param>
        /// <param name="heatMapPackets">List of chart packets.</param>
        public void ProcessNewPackets(List<CyPositionPacket> posPackets, List<CyChartPacket> heatMapPackets)
        {
            ProcessTouchPackets(posPackets);
            ProcessHeatmapPackets(heatMapPackets);

            m_chart.Invalidate();
        }

        /// <summary> Process touch packets </summary>
        /// <param name="posPackets">List of position packets.</param>
        private void ProcessTouchPackets(List<CyPositionPacket> posPackets)
        {
            // Reset touches if mode is reporting
            if (DisplaySettings.DisplayMode == CyETouchpadDisplayMode.TOUCH_REPORTING)
            {
                m_touchPointSeries.Clear();
                m_touchPoint.Clear();
            }

            for (int ind = 0; ind < posPackets.Count; ind++)
            {
                // In TOUCH_REPORTING mode only the last packet of the batch is drawn, because the
                // earlier ones would be cleared anyway.
                if (ind < posPackets.Count - 1 && DisplaySettings.DisplayMode == CyETouchpadDisplayMode.TOUCH_REPORTING) continue;
                CyPositionPacket item = posPackets[ind];

                var inputTouchPointsList = new List<Point?>();
                if (!item.HasPosX || !item.HasPosY)
                {
                    // A packet without X or Y lists blanks the touch grid and contributes no
                    // points.
                    FillDgvTouches(new List<Point?>());
                    continue;
                }
                // Only indexes present in both lists are used, so mismatched list lengths cannot
                // index past either list.
                int touchCount = Math.Min(item.PosX.Count, item.PosY.Count);
                for (int i = 0; i < touchCount; i++)
                {
                    // A null position or the value UNDEFINED_TOUCH_POSITION means that touch slot
                    // is empty. In LINE_DRAWING mode this ends its trace, so the next contact
                    // starts a new line instead of joining the old one.
                    if (item.PosX[i] == null || item.PosY[i] == null || item.PosX[i].Value == UNDEFINED_TOUCH_POSITION || item.PosY[i].Value == UNDEFINED_TOUCH_POSITION)
                    {
                        switch (DisplaySettings.DisplayMode)
                        {
                            case CyETouchpadDisplayMode.LINE_DRAWING:
                                m_touchLineSeries[i].Clear();
                                break;
                            case CyETouchpadDisplayMode.TOUCH_REPORTING:
                                break;
                            case CyETouchpadDisplayMode.TOUCH_TRACES:
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        // A null entry is still added so that list positions stay aligned with
                        // touch ids in FillDgvTouches.
                        inputTouchPointsList.Add(null);
                        continue;
                    }

                    // The grid row shows the Y position in the "X" column and the X position in
                    // the "Y" column (see FillDgvTouches), so the point is built with the
                    // coordinates swapped on purpose.
                    inputTouchPointsList.Add(new Point(item.PosY[i].Value, item.PosX[i].Value));

                    // The firmware position is scaled into cell units. PosY is scaled by m_scaleX,
                    // that is RxCount / MaxXAxisPos, and PosX by m_scaleY. For example, with
                    // RxCount 8 and MaxXAxisPos 100, a PosY of 50 gives 50 * 0.08 = 4.0 cells.
                    double xValue = (item.PosY[i].Value) * m_scaleX;
                    double yValue = (item.PosX[i].Value) * m_scaleY;
                    var transformedValue = new PointF((float)xValue, (float)yValue);
                    transformedValue = ApplyTransform(transformedValue);

                    switch (DisplaySettings.DisplayMode)
                    {
                        case CyETouchpadDisplayMode.TOUCH_REPORTING:
                        case CyETouchpadDisplayMode.TOUCH_TRACES:
                            // Only the final packet of a batch gets a visible label. Earlier
                            // packets only leave coloured dots, which form the trace.
                            if (ind == posPackets.Count - 1)
                            {
                                m_touchPointSeries.Marks.Visible = false;
                                // The series gets (Y, X) of the transformed point, which undoes
                                // the swap made when the point was built. m_touchPoint keeps only
                                // the newest labelled point, while m_touchPointSeries accumulates
                                // unlabelled ones.
                                m_touchPointSeries.Add(transformedValue.Y, transformedValue.X, GetTouchPointLabel(i, item.PosY[i].Value, item.PosX[i].Value), m_touchColors[i]);
                                m_touchPoint.Clear();
                                m_touchPoint.Add(transformedValue.Y, transformedValue.X, GetTouchPointLabel(i, item.PosY[i].Value, item.PosX[i].Value), m_touchColors[i]);
                            }
                            else
                            {
                                m_touchPointSeries.Add(transformedValue.Y, transformedValue.X, "", m_touchColors[i]);
                            }
                            break;
                        case CyETouchpadDisplayMode.LINE_DRAWING:
                            // Each touch id has its own Line series, so traces of different
                            // fingers are never connected. Index i must stay below
                            // MAX_TOUCH_COUNT.
                            m_touchLineSeries[i].Add(transformedValue.Y, transformedValue.X);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                // Show calculated x/y
                FillDgvTouches(inputTouchPointsList);
            }
        }

        /// <summary> Process heat map packets. </summary>
        /// <param name="heatMapPackets">List of chart packets.</param>
        private void ProcessHeatmapPackets(List<CyChartPacket> heatMapPackets)
        {
            // Check if heat map is enable and new values are available
            if (heatMapPackets.Count <= 0 || !DisplaySettings.ShowHeatMap)
            {
                return;
            }
            // The history is capped at NumberOfSamples entries by dropping the oldest. For
            // example, with a limit of 10, holding 8 and adding 5 removes the first 3.
            m_heatmapHistory.AddRange(heatMapPackets);
            if (m_heatmapHistory.Count > DisplaySettings.NumberOfSamples)
            {
                m_heatmapHistory.RemoveRange(0, m_heatmapHistory.Count - DisplaySettings.NumberOfSamples);
            }

            // update statistics for every packet
            List<int> datasetForStats = null;
            // Every packet in the batch updates the statistics. Only the last one is kept as the
            // "current" dataset.
            for (int i = 0; i < heatMapPackets.Count; i++)
            {
                // Choose requested value (RAW/Diff/Baseline)
                CyChartPacket item = heatMapPackets[i];
                switch (DisplaySettings.DataType)
                {
                    case CyETouchpadDataType.RAW_COUNT:
                        datasetForStats = ConvertNullableToList(item.Raw);
                        break;
                    case CyETouchpadDataType.DIFF_COUNT:
                        datasetForStats = ConvertNullableToList(item.Diff);
                        break;
                    case CyETouchpadDataType.BASELINE:
                        datasetForStats = ConvertNullableToList(item.Bsln);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                UpdateStatistics(datasetForStats, ref m_sensorValuesMin, ref m_sensorValuesMax, ref m_sensorValuesAve, ref m_sensorValuesMaxMin, ref m_sensorValuesAveSamp);
            }

            List<int> dataset = null;
            switch (DisplaySettings.ValueType)
            {
                case CyETouchpadValueType.CURRENT:
                    // update with latest packet
                    dataset = datasetForStats;
                    break;
                case CyETouchpadValueType.MAX_HOLD:
                    dataset = m_sensorValuesMax;
                    break;
                case CyETouchpadValueType.MIN_HOLD:
                    dataset = m_sensorValuesMin;
                    break;
                case CyETouchpadValueType.MAX_MIN:
                    dataset = m_sensorValuesMaxMin;
                    break;
                case CyETouchpadValueType.AVERAGE:
                    dataset = m_sensorValuesAve;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Dataset is null when the chosen data kind is missing from the packet, or when there
            // are no statistics yet. The cells then keep their previous values.
            if (dataset == null)
            {
                return;
            }

            // Prevent invalid update on change display mode in CapSense® CSD
            if (TouchpadWidget.IsCsd)
            {
                return;
            }

            // Update heatmap points
            for (int i = 0; i < dataset.Count; i++)
            {
                m_heatMapSeries.YValues[i] = dataset[i];
            }
        }

        /// <summary> Updates statistics. </summary>
        ///
        /// <param name="newDataSet">   Incoming data packets from a chart.</param>
        /// <param name="statsDataSetMin">   Dataset containing current minimum values.</param>
        /// <param name="statsDataSetMax">   Dataset containing current maximum values.</param>
        /// <param name="statsDataSetAve">   Dataset containing current average values.</param>
        /// <param name="statsDataSetMaxMin">   Dataset containing current maximum and minimum values.</param>
        /// <param name="sensorValuesSamp">  Dataset containing samples for calculating average </param>
        private void UpdateStatistics(List<int> newDataSet, ref List<int> statsDataSetMin
                                    , ref List<int> statsDataSetMax, ref List<int> statsDataSetAve
                                    , ref List<int> statsDataSetMaxMin
                                    , ref List<List<int>> sensorValuesSamp)
        {
            // A null or empty dataset leaves all statistics unchanged.
            if (newDataSet == null || newDataSet.Count == 0)
                return;

            // The lists are created on first use after ResetStatistics. This is why they are
            // passed by ref.
            if (statsDataSetMin == null)
                statsDataSetMin = new List<int>();

            if (statsDataSetMax == null)
                statsDataSetMax = new List<int>();

            if (statsDataSetMaxMin == null)
                statsDataSetMaxMin = new List<int>();

            if (statsDataSetAve == null)
                statsDataSetAve = new List<int>();

            if (sensorValuesSamp == null)
                sensorValuesSamp = new List<List<int>>();

            // Check if display should show Average value
            if (DisplaySettings.ValueType == CyETouchpadValueType.AVERAGE)
            {
                // The sample window is trimmed to NumberOfSamples - 1 before the new sample is
                // added, so it never holds more than NumberOfSamples datasets. The "Count > 0"
                // guard stops the loop when the limit is zero or negative.
                while (sensorValuesSamp.Count > 0 && sensorValuesSamp.Count >= DisplaySettings.NumberOfSamples)
                {
                    sensorValuesSamp.RemoveAt(0);
                }

                // The list is stored by reference. Every stored sample must have at least as many
                // entries as the newest one, because the average reads index i from each.
                sensorValuesSamp.Add(newDataSet);
            }

            for (int i = 0; i < newDataSet.Count; i++)
            {
                int minStat = 0;
                int maxStat = 0;

                // Update min
                if (statsDataSetMin.Count < (i + 1))
                {
                    statsDataSetMin.Add(newDataSet[i]);
                    minStat = newDataSet[i];
                }
                else
                {
                    if (statsDataSetMin[i] > newDataSet[i])
                    {
                        statsDataSetMin[i] = newDataSet[i];
                        minStat = newDataSet[i];
                    }
                    else
                        minStat = statsDataSetMin[i];
                }

                // Update max
                if (statsDataSetMax.Count < (i + 1))
                {
                    statsDataSetMax.Add(newDataSet[i]);
                    maxStat = newDataSet[i];
                }
                else
                {
                    if (statsDataSetMax[i] < newDataSet[i])
                    {
                        statsDataSetMax[i] = newDataSet[i];
                        maxStat = newDataSet[i];
                    }
                    else
                        maxStat = statsDataSetMax[i];                    
                }

                // Update difference between maximum and minimum
                if (statsDataSetMaxMin.Count < (i + 1))
                {
                    statsDataSetMaxMin.Add(maxStat - minStat);
                }
                else
                {
                    statsDataSetMaxMin[i] = maxStat - minStat;
                }

                // Update average
                if (DisplaySettings.ValueType == CyETouchpadValueType.AVERAGE)
                {
                    int newValue = 0;

                    // The sum is an int. Many large samples could overflow it.
                    for (int j = 0; j < sensorValuesSamp.Count; j++)
                    {
                        var sensorValuesNew = sensorValuesSamp[j];
                        newValue += sensorValuesNew[i];
                    }

                    if (statsDataSetAve.Count < (i + 1))
                    {
                        // This is integer division, so the average truncates toward zero. For
                        // example, samples 3, 4 and 4 give 11 / 3 = 3.
                        statsDataSetAve.Add(newValue/sensorValuesSamp.Count);
                    }
                    else
                    {
                        statsDataSetAve[i] = newValue/sensorValuesSamp.Count;
                    }
                }
            }
        }

        /// <summary> Resets the statistics. </summary>
        public void ResetStatistics()
        {
            m_sensorValuesMin = null;
            m_sensorValuesMax = null;
            m_sensorValuesAve = null;
            m_sensorValuesMaxMin = null;
            m_sensorValuesAveSamp = null;
        }
        #endregion

        #region Private Methods

        /// <summary> Transform coordinates of point. </summary>
        /// <param name="point">Point for transformation.</param>
        /// <returns>Transformed point.</returns>
        private PointF ApplyTransform(PointF point)
        {
            // Rotation runs first, then the flips, then the shift by one, and this order matters.
            // After a rotate the flips mirror the already swapped components. Point.Y is mirrored
            // against XCount and Point.X against YCount because the point holds (row-axis,
            // column-axis) values that the caller later adds as (Y, X). For example, with XCount 8
            // and a point of X 2.0, Y 3.0 under FlipX alone, Y becomes 8 - 3 = 5, and the result
            // is X 3.0, Y 6.0.
            if (DisplaySettings.Rotate90)
            {
                float temp = point.X;
                point.X = point.Y;
                point.Y = temp;
            }
            if (DisplaySettings.FlipX)
            {
                point.Y = XCount - point.Y;
            }
            if (DisplaySettings.FlipY)
            {
                point.X = YCount - point.X;
            }
            // The axes start at 1 (see InitAxis), so a zero-based scaled position is shifted by
            // one to land inside the plotted range.
            point.X += 1;
            point.Y += 1;

            return point;
        }

        /// <summary> Get touch coordinate label. </summary>
        /// <param name="id">Id of the touch.</param>
        /// <param name="xCoord">X coordinate of the touch.</param>
        /// <param name="yCoord">Y coordinate of the touch.</param>
        ///<returns>Coordinate label.</returns>
        private string GetTouchPointLabel(int id, int xCoord, int yCoord)
        {
            // The label lists yCoord before xCoord, matching the swapped order of the touch grid.
            return String.Format("ID_{0} ({1}; {2})", id, yCoord, xCoord);
        }

        /// <summary> Convert a list of nullable integers to a list of integers </summary>
        /// <param name="inputList">List of nullable integers to be converted.</param>
        /// <returns>List of converted integers.</returns>
        private List<int> ConvertNullableToList(List<int?> inputList)
        {
            if (inputList == null)
                return null;


            List<int> resultList = new List<int>(inputList.Count);
            for (int i = 0; i < inputList.Count; i++)
            {
                resultList.Add(GetValue(inputList[i]));
            }

            return resultList;
        }

        /// <summary>  Get safe values instead of nullable. </summary>
        /// <param name="value">Nullable value of the touch.</param>
        /// <returns>Safe value of the touch.</returns>
        private int GetValue(int? value)
        {
            // Missing readings count as 0 in statistics and on the heat map.
            return (value != null) ? value.Value : 0;
        }
        #endregion

        #region UI events handlers

        private void m_btnClear_Click(object sender, EventArgs e)
        {
            ClearTouchSeries();
            ClearHeatmapSeries();
            ClearDgvTouches();
        }

        private void m_chart_SizeChanged(object sender, EventArgs e)
        {
            SetChartAspectRatio();
        }

        #endregion

        #region UI Settings events handlers

        /// <summary> On sensor selected </summary>
        /// <param name="sender">Object endow this method.</param>
        /// <param name="args">CySensorEventArgs</param>
        /// <remarks>Event can be launched by chart on mouse click by some sensor or User Control</remarks>
        protected void OnSensorSelected(object sender, CySensorEventArgs args)
        {
            var handler = SensorSelected;
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        private void m_cmbbDisplayMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue is a KeyValuePair built by EnumHelper.ToList, whose key is the enum
            // value.
            DisplaySettings.DisplayMode = (CyETouchpadDisplayMode)((KeyValuePair<int, string>)m_cmbbDisplayMode.SelectedValue).Key;

            // Check if line traces created
            if (m_touchLineSeries != null)
            {
                // Clear all
                ClearTouchSeries();
            }
        }

        private void m_cmbbDataType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Min, max and average are reset, because values of different data types must not be
            // mixed.
            DisplaySettings.DataType = (CyETouchpadDataType)((KeyValuePair<int, string>)m_cmbbDataType.SelectedValue).Key;
            ResetStatistics();

            // Check if line traces created
            if (m_touchLineSeries != null)
            {
                // Clear all
                ClearTouchSeries();
            }
        }

        private void m_cmbbValueType_SelectedIndexChanged(object sender, EventArgs e)
        {
            DisplaySettings.ValueType = (CyETouchpadValueType)((KeyValuePair<int, string>)m_cmbbValueType.SelectedValue).Key;
            // Switching the value type restarts the statistics. The average window only collects
            // samples while AVERAGE is selected.
            ResetStatistics();
        }

        private void m_txtbNumberOfSamples_TextChanged(object sender, EventArgs e)
        {
            short numberOfSamples;
            // Text that does not parse as a short, including an empty box, leaves the previous
            // sample count in place.
            if (short.TryParse(m_txtbNumberOfSamples.Text, out numberOfSamples))
            {
                DisplaySettings.NumberOfSamples = numberOfSamples;
            }
        }

        private void m_txtbNumberOfSamples_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and control keys such as backspace are accepted, so a negative number
            // cannot be typed.
            e.Handled = !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar);
        }

        private void m_chbFlipX_CheckedChanged(object sender, EventArgs e)
        {
            DisplaySettings.FlipX = m_chbFlipX.Checked;
            RefreshHeatMap();
        }

        private void m_chbFlipY_CheckedChanged(object sender, EventArgs e)
        {
            DisplaySettings.FlipY = m_chbFlipY.Checked;
            RefreshHeatMap();
        }

        private void m_chbRotate_CheckedChanged(object sender, EventArgs e)
        {
            DisplaySettings.Rotate90 = m_chbRotate.Checked;
            RefreshHeatMap();
        }

        /// <summary>
        /// Flip and rotate change cell order, axis labels and the column/row counts, so all three
        /// are rebuilt together.
        /// </summary>
        private void RefreshHeatMap()
        {
            UpdateAxis();
            // The cells are recreated with zero values. They stay blank until the next heat map
            // packet arrives.
            InitHeatmapSeries();
            SetChartAspectRatio();
        }

        private void m_chbShowHeatMap_CheckedChanged(object sender, EventArgs e)
        {
            DisplaySettings.ShowHeatMap = m_chbShowHeatMap.Checked;
            m_heatMapSeries.Visible = DisplaySettings.ShowHeatMap;
            ResetStatistics();
        }

        private void m_chbMulticolor_CheckedChanged(object sender, EventArgs e)
        {
            DisplaySettings.Multicolor = m_chbMulticolor.Checked;
            UpdateHeatmapPalette();
        }

        private void m_numColorRangeMin_ValueChanged(object sender, EventArgs e)
        {
            // Only CSX widgets store the new minimum. The palette is still refreshed with the
            // stored value.
            if (TouchpadWidget.IsCsx)
            {
                DisplaySettings.ColorRangeMinValue = Convert.ToInt16(m_numColorRangeMin.Value);
            }

            UpdateHeatmapPalette();
            ResetStatistics();
        }

        private void m_numColorRangeMax_ValueChanged(object sender, EventArgs e)
        {
            // The value comes from a NumericUpDown with a maximum of 300, so it fits in a short.
            DisplaySettings.ColorRangeMaxValue = Convert.ToInt16(m_numColorRangeMax.Value);
            if (TouchpadWidget.IsCsx)
            {
                UpdateHeatmapPalette();
            }
            ResetStatistics();
        }
        #endregion
    }
}
