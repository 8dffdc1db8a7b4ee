/*
 * Shows capacitive touchpad widgets on a TeeChart chart: a color-grid heat map of sensor values,
 * plus point and line series that trace touches. The constructors split the widgets into CSD and
 * CSX lists. They pick the selected widget of each kind, restoring it by name from the display
 * settings or falling back to the first one, and copy that widget's maximum positions into the
 * settings before the designer controls are built. InitChart must be called after construction; it
 * sets up the axes, derives the position-to-cell scale factors and creates the touch series, the
 * heat map series and the palette. The X/Y count properties resolve the grid size from the
 * selected widgets, swapping rows and columns for flipped widgets outside the single-widget view,
 * and fall back to stored axis counts or the first touchpad.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CapSense.Tuner.Preferences;
using CapSense.Tuner.Utils;
using CapSense.Tuner.Utils.DataStructures;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;

namespace CapSense.Tuner.Controls
{
	public partial class CyTouchpadViewControl : UserControl
    {
        #region Variable declaration

        public const int THUMB_CELL_SIDE_SIZE = 20;

        /// <summary>
        /// Number of entries in the heat map gradient built by InitHeatmapPalette; the gradient
        /// step divides by this length minus one, so it must stay above 1.
        /// </summary>
        private const int COLOR_PALETTE_LENGTH = 32;

	    /// <summary>
	    /// Starts at MAX_TOUCH_HISTORY, so it begins at 5.
	    /// </summary>
	    private int m_zoomCount = MAX_TOUCH_HISTORY;

	    private bool m_isCsdTouched;

		private double m_scaleX = 1F;

		private double m_scaleY = 1F;

		/// <summary>
		/// One color per touch line series; InitTouchSeries indexes this array for i below
		/// MAX_TOUCH_HISTORY, so it must hold at least that many entries.
		/// </summary>
		private Color[] m_touchColors = { Color.Salmon, Color.DodgerBlue, Color.Goldenrod, Color.DarkGreen, Color.Pink };

		private List<CyChartSensorPacketArray> m_heatmapHistory = new List<CyChartSensorPacketArray>();

		/// <summary>
		/// Starts at -1, which is outside any valid list index.
		/// </summary>
		private int m_prevSelectedCsxSensorIndex = -1;

		private CyTouchpadRect m_selectedCsdRect = new CyTouchpadRect();
		public List<CyTouchpadRect> m_csdRectangles =  new List<CyTouchpadRect>();
		private bool m_colourRectangles = true;

	    private List<CyWidget> m_csdTouchpads;

        private List<CyWidget> m_csxTouchpads;

		/// <summary>
		/// Number of line series InitTouchSeries creates, each taking the color at the same index
		/// in m_touchColors.
		/// </summary>
		const int MAX_TOUCH_HISTORY = 5;

	    /// <summary>
	    /// Nullable; stays null until a value is assigned.
	    /// </summary>
	    private decimal? m_tempMinValue = null;

	    private decimal? m_tempMaxValue = null;

	    /// <summary>
	    /// Each key maps to a queue of ints. The clear methods empty every queue but keep the keys,
	    /// and they check for null before doing so.
	    /// </summary>
	    private Dictionary<int, Queue<int>> m_pointColorsIds;

		private Dictionary<int, Queue<int>> m_linePointsColorsIds;

	    /// <summary>
	    /// True only when the single-widget constructor is used; in that mode the count properties
	    /// return the widget's raw ColumnCount and RowCount without applying FlippedXY.
	    /// </summary>
	    private bool m_isWidgetViewControl = false;

        private Panel m_pnlChart;

        private CyGestureMonitor m_gestureMonitor;

        private List<int> m_touchesIds;

        private Color[] m_colorPalette;

        private int m_sensorWidth;

        private int m_sensorHeight;

        private Axis m_xAxis;

        private Axis m_yAxis;

        private int m_xAxisCount;

        private int m_yAxisCount;

        private ChartFont m_chartFont;

        /// <summary>
        /// Readonly, so it can only be set in the constructors, which set it when at least one CSX
        /// touchpad was collected; the count properties use it to choose their fallback widget.
        /// </summary>
        private readonly bool m_hasCsxTouchpads;

        private readonly bool m_hasCsdTouchpads;

        /// <summary>
        /// Replaced by a new list on each InitTouchSeries call. ClearTouchSeries and
        /// ClearAllTouchPoints iterate it without a null check, so InitChart or InitTouchSeries
        /// must run first.
        /// </summary>
        private List<Line> m_touchLineSeries;

        public List<int> m_sensorValuesMin;
        public List<int> m_sensorValuesMax;
        public List<int> m_sensorValuesAve;
        public List<int> m_sensorValuesMaxMin;
        public List<List<int>> m_sensorValuesAveSamp;

        private int m_index;

        public bool m_rectClicked;
        public bool m_rectClickedPreviousValue;
        public System.Drawing.Rectangle m_selectedRect;

        private CyChartPositionPacket m_csdPosPacket;

        #endregion

        #region Controls

        private IContainer components;
        private TChart m_chart;
        private ColorGrid m_heatMapSeries;
        private Points m_touchPointSeries;
        private Points m_touchPoint;
        private PropertyGrid m_propGridSettings;
        private DataGridView m_dgvCsxTouches;
        private GroupBox m_gbHeatMapSettings;
        private NumericUpDown m_numColorRangeMax;
        private NumericUpDown m_numColorRangeMin;
        private Label m_lblColorRangeMax;
        private Label m_lblColorRangeMin;
        private Label m_lblColorRange;
        private CheckBox m_chbMulticolor;
        private CheckBox m_chbShowHeatMapSignal;
        private GroupBox m_gbTouchReport;
        private SplitContainer m_splitContainerMain;
        private GroupBox m_gbDisplaySetting;
        private TextBox m_txtbNumberOfSamples;
        private Label numberOfSamples;
        private ComboBox m_cmbbValueType;
        private Label label3;
        private ComboBox m_cmbbDataType;
        private Label label1;
        private ComboBox m_cmbbDisplayMode;
        private Label label2;
        private GroupBox m_widgetSettingsGrpb;
        private Label label5;
        private Label label4;
        private TextBox m_txtbTxCount;
        private TextBox m_txtbRxCount;
        private Label m_csxTouches;
        private Label m_csdTouch;
        private DataGridView m_dgvCsdTouches;
        private ComboBox m_cmbbTouchPositionDisplaying;
        private GroupBox m_gpWidgetSelection;
        private ComboBox m_cmbbxCsxWidgets;
        private ComboBox m_cmbbxCsdWidgets;
        private Label m_lblCSX;
        private Label m_lblCSD;
        private Label m_lblTouchPosition;
        private CheckBox m_chbFlipXYCSX;
        private CheckBox m_chbFlipYCSX;
        private CheckBox m_chbFlipXCSX;
        private CheckBox m_chbFlipXYCSD;
        private CheckBox m_chbFlipYCSD;
        private CheckBox m_chbFlipXCSD;
        private GroupBox m_gbForButton;
        private ToolStripButton m_btnZoomOut;
        private ToolStripButton m_btnZoomIn;
        private ToolStrip m_toolStrip;
        private ToolTip m_toolTip;
        private ErrorProvider m_errorProvider;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private SplitContainer m_splitContainerLeft;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn m_colName;
        private DataGridViewTextBoxColumn m_colCoordX;
        private DataGridViewTextBoxColumn m_colCoordY;
        private DataGridViewTextBoxColumn m_colCoordZ;

        #endregion

        #region Public properties

        /// <summary>
        /// Ratio of grid columns to the CSX widget's maximum X position, set in InitChart; it stays
        /// 1 when no CSX widget is selected. For example, 8 columns with MaxXPosition 255 gives
        /// about 0.031.
        /// </summary>
        public double ScaleX
        {
            get { return m_scaleX; }
        }

        /// <summary>
        /// Set in InitChart from YCsxCount and the CSX widget's MaxYPosition; it stays 1 when no
        /// CSX widget is selected.
        /// </summary>
        public double ScaleY
        {
            get { return m_scaleY; }
        }

        public Axis XAxis
        {
            get
            {
                return m_xAxis;
            }
            set
            {
                m_xAxis = value;
            }
        }

		public Axis YAxis
        {
            get
            {
                return m_yAxis;
            }
            set
            {
                m_yAxis = value;
            }
        }

        /// <summary>
        /// Null until InitHeatmapPalette runs, and replaced by a new array each time it does.
        /// </summary>
        public Color[] ColorPalette
        {
            get
            {
                return m_colorPalette;
            }
        }

	    /// <summary>
	    /// Returns the live dictionary rather than a copy, so callers change the control's tracking
	    /// state directly.
	    /// </summary>
	    public Dictionary<int, Queue<int>> PointColorsIds
	    { get { return m_pointColorsIds; } }

		public Dictionary<int, Queue<int>> LinePointsColorsIds
		{ get { return m_linePointsColorsIds; } }

        public ComboBox ComboCsxWidgets
        { get { return m_cmbbxCsxWidgets; } }

        public ComboBox ComboCsdWidgets
        { get { return m_cmbbxCsdWidgets; } }

        public ComboBox ComboTouchPositionDisplaying
        { get { return m_cmbbTouchPositionDisplaying; } }

        public string TouchpadName { get; set; }

        public CyWidget SelectedCsdWidget { get; set; }

        public CyWidget SelectedCsxWidget { get; set; }

        public ComboBox ComboDisplayMode
        { get { return m_cmbbDisplayMode; } }

        public ComboBox ComboDataType
        { get { return m_cmbbDataType; } }

        public ComboBox ComboValueType
        { get { return m_cmbbValueType; } }

        public CheckBox ChbFlipXCSD
        {
            get { return m_chbFlipXCSD; }
        }

        public CheckBox ChbFlipYCSD
        {
            get { return m_chbFlipYCSD; }
        }

        public CheckBox ChbFlipXYCSD
        {
            get { return m_chbFlipXYCSD; }
        }

        public CheckBox ChbFlipXCSX
        {
            get { return m_chbFlipXCSX; }
        }

        public CheckBox ChbFlipYCSX
        {
            get { return m_chbFlipYCSX; }
        }

        public CheckBox ChbFlipXYCSX
        {
            get { return m_chbFlipXYCSX; }
        }

        public List<Line> TouchLineSeries { get { return m_touchLineSeries; } }

        /// <summary>
        /// Assigned once by a constructor. The constructors also write the selected widget names
        /// and maximum axis positions back into this object, so the caller's settings instance
        /// reflects the selection.
        /// </summary>
        public CyTouchpadDisplaySettings DisplaySettings { get; private set; }

        public List<CyWidget> CsdTouchpads { get { return m_csdTouchpads; } }

        public List<CyWidget> CsxTouchpads { get { return m_csxTouchpads; } }

		public CyTouchpadRect SelectedCsdRectangle { get { return m_selectedCsdRect; } }

        private CyETouchpadViewControlMode TouchpadControlMode { get; set; }

        public event EventHandler<CySensorEventArgs> SensorSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Checks run in a fixed order: single-widget view first, then CSX-only selection when CSD
        /// touchpads exist, then the CSD widget, then the CSX widget, then the stored axis count,
        /// then the first touchpad. For example, outside widget view with only a CSX widget
        /// selected that is flipped with 4 rows and 6 columns, and CSD touchpads present, the
        /// result is 4.
        /// </summary>
        public int XCsdCount
        {
		    get
		    {
		        // In single-widget view the count is returned unflipped, with the CSD widget
		        // preferred over the CSX widget.
		        if (m_isWidgetViewControl)
		        {
                    // Check and return X-Count for CSD Mode
		            if (SelectedCsdWidget != null)
		            {
		                return SelectedCsdWidget.ColumnCount;
		            }

                    // Check and return X-Count for CSX Mode
		            if (SelectedCsxWidget != null)
		            {
		                return SelectedCsxWidget.ColumnCount;
		            }
		        }

				// Case when both touchpads should be displayed on one control and CSX widget was selected
                if (SelectedCsxWidget != null && SelectedCsdWidget == null && m_hasCsdTouchpads)
                {
					// Return X-Count as column count
                    return SelectedCsxWidget.FlippedXY == false ? SelectedCsxWidget.ColumnCount : SelectedCsxWidget.RowCount;
                }

                // Case when both touchpads should be displayed on one control and CSD widget was selected
                if (SelectedCsdWidget != null)
                {
					// Return X-Count as column count
                    return SelectedCsdWidget.FlippedXY == false ? SelectedCsdWidget.ColumnCount : SelectedCsdWidget.RowCount;
                }

                // Check and return X-Count for CSX Mode
                if (SelectedCsxWidget != null)
                {
                    return SelectedCsxWidget.FlippedXY == false ? SelectedCsxWidget.ColumnCount : SelectedCsxWidget.RowCount;
                }

                // Check and return X-Count for CSD-Mode
		        if (SelectedCsdWidget == null && m_xAxisCount != 0)
		        {
                    return m_xAxisCount;
		        }

			    // Last resort: uses the first CSD touchpad if any exist, otherwise the first CSX
			    // touchpad; the List indexer throws if the chosen list is empty.
			    return m_hasCsdTouchpads ? m_csdTouchpads[0].ColumnCount : m_csxTouchpads[0].ColumnCount;
		    }
	    }
		
		/// <summary>
		/// Mirrors XCsdCount in the same check order but returns rows, which become columns when
		/// the chosen widget has FlippedXY set.
		/// </summary>
		public int YCsdCount
        {
            get
            {
                if (m_isWidgetViewControl)
                {
                    // Check and return Y-Count for CSD Mode
                    if (SelectedCsdWidget != null)
                    {
                        return SelectedCsdWidget.RowCount;
                    }

                    // Check and return Y-Count for CSX Mode
                    if (SelectedCsxWidget != null)
                    {
                        return SelectedCsxWidget.RowCount;
                    }
                }

                // Case when both touchpads should be displayed on one control and CSX widget was selected
                if (SelectedCsxWidget != null && SelectedCsdWidget == null && m_hasCsdTouchpads)
                {
					// Return Y-Count as row count
                    return SelectedCsxWidget.FlippedXY == false ? SelectedCsxWidget.RowCount : SelectedCsxWidget.ColumnCount;
                }

                // Case when both touchpads should be displayed on one control and CSD widget was selected
                if (SelectedCsdWidget != null)
                {
					// Return Y-Count as row count
                    return SelectedCsdWidget.FlippedXY == false ? SelectedCsdWidget.RowCount : SelectedCsdWidget.ColumnCount;
                }

                // Check and return Y-Count for CSX Mode
                if (SelectedCsxWidget != null)
                {
                    return SelectedCsxWidget.FlippedXY == false ? SelectedCsxWidget.RowCount : SelectedCsxWidget.ColumnCount;
                }

                // Check and return Y-Count for CSD-Mode
                if (SelectedCsdWidget == null && m_yAxisCount != 0)
                {
                    return m_yAxisCount;
                }

			    return m_hasCsdTouchpads ? m_csdTouchpads[0].RowCount : m_csxTouchpads[0].RowCount;
            }
        }

        /// <summary>
        /// Same cascade as XCsdCount with the CSX widget preferred. A lone CSD selection is used
        /// when CSX touchpads exist; otherwise a selected CSX widget wins, then a CSD widget, then
        /// the stored axis count, then the first touchpad.
        /// </summary>
        public int XCsxCount
        {
            get
            {
                if (m_isWidgetViewControl)
                {
					// Check and return X-Count for CSX Mode
                    if (SelectedCsxWidget != null)
                    {
                        return SelectedCsxWidget.ColumnCount;
                    }

                    //Check and return X-Count for CSD Mode
                    if (SelectedCsdWidget != null)
                    {
                        return SelectedCsdWidget.ColumnCount;
                    }
                }

                // Case when both touchpads should be displayed on one control and CSD widget was selected
                if (SelectedCsdWidget != null && SelectedCsxWidget == null && m_hasCsxTouchpads)
                {
                    // Return X-Count as column count
                    return SelectedCsdWidget.FlippedXY == false ? SelectedCsdWidget.ColumnCount : SelectedCsdWidget.RowCount;
                }

                // Case when both touchpads should be displayed on one control and CSX widget was selected
                if (m_hasCsxTouchpads && SelectedCsxWidget != null)
                {
                    // Return X-Count as column count
                    return SelectedCsxWidget.FlippedXY == false ? SelectedCsxWidget.ColumnCount : SelectedCsxWidget.RowCount;
                }

                // Case when both touchpads should be displayed on one control and CSD widget was selected
                if (SelectedCsdWidget != null)
                {
					// Return X-Count as column count
                    return SelectedCsdWidget.FlippedXY == false ? SelectedCsdWidget.ColumnCount : SelectedCsdWidget.RowCount;
                }

                //Check and return X-Count for CSX Mode
                if (SelectedCsxWidget == null && m_xAxisCount != 0)
                {
                    return m_xAxisCount;
                }

			    // The fallback prefers the first CSX touchpad and uses the CSD list only when
			    // there are no CSX touchpads; an empty chosen list makes the indexer throw.
			    return m_hasCsxTouchpads ? m_csxTouchpads[0].ColumnCount : m_csdTouchpads[0].ColumnCount;
            }
        }

        /// <summary>
        /// Row counterpart of XCsxCount; a flipped widget contributes its ColumnCount instead of
        /// its RowCount.
        /// </summary>
        public int YCsxCount
        {
            get
            {
                if (m_isWidgetViewControl)
                {
					// Check and return Y-Count for CSX Mode
                    if (SelectedCsxWidget != null)
                    {
                        return SelectedCsxWidget.RowCount;
                    }

                    // Check and return Y-Count for CSD Mode
                    if (SelectedCsdWidget != null)
                    {
                        return SelectedCsdWidget.RowCount;
                    }
                }

				// Case when both touchpads should be displayed on one control and CSD widget was selected
                if (SelectedCsdWidget != null && SelectedCsxWidget == null && m_hasCsxTouchpads)
                {
                    // Return Y-Count as row count
                    return SelectedCsdWidget.FlippedXY == false ? SelectedCsdWidget.RowCount : SelectedCsdWidget.ColumnCount;
                }

                // Case when both touchpads should be displayed on one control and CSX widget was selected
                if (m_hasCsxTouchpads && SelectedCsxWidget != null)
                {
                    // Return Y-Count as row count
                    return SelectedCsxWidget.FlippedXY == false ? SelectedCsxWidget.RowCount : SelectedCsxWidget.ColumnCount;
                }

                // Case when both touchpads should be displayed on one control and CSD widget was selected
                if (SelectedCsdWidget != null)
                {
                    // Return Y-Count as row count
                    return SelectedCsdWidget.FlippedXY == false ? SelectedCsdWidget.RowCount : SelectedCsdWidget.ColumnCount;
                }

                //Check and return Y-Count for CSX Mode
                if (SelectedCsxWidget == null && m_yAxisCount != 0)
                {
                    return m_yAxisCount;
                }

				return m_hasCsxTouchpads ? m_csxTouchpads[0].RowCount : m_csdTouchpads[0].RowCount;
            }
        }

        public TChart Chart
        {
            get { return m_chart; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the independent view of all touchpad widgets.
        /// </summary>
        /// <param name="Settings">Session settings</param>
        /// <param name="touchpadWidgetsData">Exemplar, containing CSX or CSD touchpad widgets</param>
        public CyTouchpadViewControl(
            CyTouchpadDisplaySettings Settings,
            CyWidgetData touchpadWidgetsData)
            : this(Settings, touchpadWidgetsData, CyETouchpadViewControlMode.Independent)
        {
        }

        /// <summary>
        /// Constructor for the embedded view of a single touchpad widget.
        /// </summary>
        /// <param name="Settings">Session settings</param>
        /// <param name="touchpadWidgetData">Exemplar, containing CSX or CSD touchpad widget</param>
        public CyTouchpadViewControl(
            CyTouchpadDisplaySettings Settings,
            CyWidget touchpadWidgetData)
            : this(Settings, touchpadWidgetData, CyETouchpadViewControlMode.Embedded)
        {
        }

        /// <summary>
        /// Constructor for the view of all touchpad widgets.
        /// </summary>
        /// <param name="Settings">Session settings</param>
        /// <param name="touchpadWidgetsData">Exemplar, containing CSX or CSD touchpad widgets</param>
        /// <param name="controlMode">Control's Mode: Embedded(for widget on canvas), Independent ()</param>
        public CyTouchpadViewControl(
            CyTouchpadDisplaySettings Settings,
            CyWidgetData touchpadWidgetsData,
            CyETouchpadViewControlMode controlMode)
	    {
            this.TouchpadControlMode = controlMode;

            this.DisplaySettings = Settings;
            // The list constructor always builds the combined view, so the count properties apply
            // FlippedXY swapping.
            m_isWidgetViewControl = false;
            m_sensorHeight = 50;
            m_sensorWidth = 52;

            m_csdTouchpads    = new List<CyWidget>();
            m_csxTouchpads    = new List<CyWidget>();

            // The two checks are independent, so a widget flagged as both CSD and CSX touchpad is
            // added to both lists.
            for (int i = 0; i < touchpadWidgetsData.Count; i++)
            {
                if (touchpadWidgetsData[i].IsCsdTouchpad)
                {
                    m_csdTouchpads.Add(touchpadWidgetsData[i]);
                }

                if (touchpadWidgetsData[i].IsCsxTouchpad)
                {
                    m_csxTouchpads.Add(touchpadWidgetsData[i]);
                }
            }

            m_hasCsdTouchpads = m_csdTouchpads.Count > 0;
            m_hasCsxTouchpads = m_csxTouchpads.Count > 0;
	        // Restores the CSX selection. A null stored name selects the first widget and records
	        // its name; a matching name selects that widget. A name that matches nothing and is
	        // not empty falls back to the first widget. An empty name that matches nothing leaves
	        // the selection null.
	        if (m_csxTouchpads.Count > 0)
	        {
	            if (DisplaySettings.SelectedCsxWidgetName == null)
	            {
	                SelectedCsxWidget = m_csxTouchpads[0];
	                DisplaySettings.SelectedCsxWidgetName = m_csxTouchpads[0].Name;
	            }
	            else
	            {
                    // Find returns null when no widget has the stored name, which the next check
                    // handles.
                    SelectedCsxWidget = m_csxTouchpads.Find(x => x.Name.Equals(DisplaySettings.SelectedCsxWidgetName));
	                if ((SelectedCsxWidget == null && m_hasCsxTouchpads) && (!String.Equals(DisplaySettings.SelectedCsxWidgetName, String.Empty)))
	                {
	                    SelectedCsxWidget = m_csxTouchpads[0];
	                    DisplaySettings.SelectedCsxWidgetName = SelectedCsxWidget.Name;
	                }
	            }
	        }
	        else
	        {
	            SelectedCsxWidget = null;
	        }

	        if (m_csdTouchpads.Count > 0)
	        {
	            if (DisplaySettings.SelectedCsdWidgetName == null)
	            {
	                SelectedCsdWidget = m_csdTouchpads[0];
	                DisplaySettings.SelectedCsdWidgetName = m_csdTouchpads[0].Name;
	            }
	            else
	            {
	                // Same restore rules as for CSX, applied to the CSD list and the stored CSD
	                // widget name.
	                SelectedCsdWidget = m_csdTouchpads.Find(x => x.Name.Equals(DisplaySettings.SelectedCsdWidgetName));
	                if ((SelectedCsdWidget == null && m_hasCsdTouchpads) && (!String.Equals(DisplaySettings.SelectedCsdWidgetName, String.Empty)))
	                {
	                    SelectedCsdWidget = m_csdTouchpads[0];
	                    DisplaySettings.SelectedCsdWidgetName = SelectedCsdWidget.Name;
	                }
	            }
	        }
	        else
	        {
	            SelectedCsdWidget = null;
	        }
            
            // Maximum positions are reset to 0 for any mode with no selected widget, so stale
            // values from an earlier session are not kept.
            DisplaySettings.CsxMaxXAxisPos = SelectedCsxWidget != null ? SelectedCsxWidget.Properties.MaxXPosition : 0;
            DisplaySettings.CsxMaxYAxisPos = SelectedCsxWidget != null ? SelectedCsxWidget.Properties.MaxYPosition : 0;
            DisplaySettings.CsdMaxXAxisPos = SelectedCsdWidget != null ? SelectedCsdWidget.Properties.MaxXPosition : 0;
            DisplaySettings.CsdMaxYAxisPos = SelectedCsdWidget != null ? SelectedCsdWidget.Properties.MaxYPosition : 0;

            // m_chart only exists after InitializeComponent, so the chart styling below must come
            // after this call.
            InitializeComponent();

            m_chart.Dock = DockStyle.Fill;
            // Centers grid lines between cells and hides the axis lines, so the grid lines outline
            // the heat map cells.
            m_chart.Axes.Left.Grid.Centered = true;
            m_chart.Axes.Left.AxisPen.Color = Color.Transparent;
            m_chart.Axes.Bottom.Grid.Centered = true;
            m_chart.Axes.Bottom.AxisPen.Color = Color.Transparent;
	    }

        /// <summary>
        /// Constructor for widget drawned on design canvas.
        /// </summary>
        /// <param name="Settings">Session settings</param>
        /// <param name="touchpadWidgetData">Exemplar, containing CSX or CSD touchpad widget</param>
        /// <param name="controlMode">Control's Mode: Embedded(for widget on canvas), Independent ()</param>
        public CyTouchpadViewControl(
            CyTouchpadDisplaySettings Settings,
            CyWidget touchpadWidgetData, 
            CyETouchpadViewControlMode controlMode)
        {
            // Embedded constructor for a single widget; it leaves both axis counts at 0.
            this.TouchpadControlMode = controlMode;
            this.DisplaySettings = Settings;

            // This view uses square 50 by 50 sensor sizes, while the list constructor uses 52 wide
            // by 50 high.
            m_sensorHeight = 50;
            m_sensorWidth = 50;

            // Writes into the settings object the caller passed, so the embedded view always
            // starts with a single-color heat map shown.
            this.DisplaySettings.Multicolor = false;
            this.DisplaySettings.ShowHeatMap = true;

            m_isWidgetViewControl = true;

            this.TouchpadName = touchpadWidgetData.Name;

            m_csdTouchpads = new List<CyWidget>();
            m_csxTouchpads = new List<CyWidget>();

            // The widget goes into at most one list per flag, and the has-touchpad flags below
            // follow from these lists.
            if (touchpadWidgetData.IsCsdTouchpad)
            {
                m_csdTouchpads.Add(touchpadWidgetData);
            }

            if (touchpadWidgetData.IsCsxTouchpad)
            {
                m_csxTouchpads.Add(touchpadWidgetData);
            }

            m_hasCsdTouchpads = m_csdTouchpads.Count > 0;
            m_hasCsxTouchpads = m_csxTouchpads.Count > 0;

            // Selection follows the widget's sensing Mode rather than the touchpad flags; only the
            // maximum positions of that mode are written, and the other mode's values are left as
            // they were.
            if (touchpadWidgetData.Mode == CyESensingMode.CSD)
            {
                this.SelectedCsdWidget = touchpadWidgetData;
                this.SelectedCsxWidget = null;

                DisplaySettings.CsdMaxXAxisPos = touchpadWidgetData.Properties.MaxXPosition;
                DisplaySettings.CsdMaxYAxisPos = touchpadWidgetData.Properties.MaxYPosition;
            }

            if (touchpadWidgetData.Mode == CyESensingMode.CSX)
            {
                this.SelectedCsxWidget = touchpadWidgetData;
                this.SelectedCsdWidget = null;

                DisplaySettings.CsxMaxXAxisPos = touchpadWidgetData.Properties.MaxXPosition;
                DisplaySettings.CsxMaxYAxisPos = touchpadWidgetData.Properties.MaxYPosition;
            }

            // Called after the selection and settings are filled in, the same order as in the list
            // constructor.
            InitializeComponent();

            m_chart.Dock = DockStyle.Fill;
            m_chart.Axes.Left.Grid.Centered = true;
            m_chart.Axes.Left.AxisPen.Color = Color.Transparent;
            m_chart.Axes.Bottom.Grid.Centered = true;
            m_chart.Axes.Bottom.AxisPen.Color = Color.Transparent;
        }

        #endregion
        
        #region Public methods

        /// <summary>
        /// Initializes control.
        /// </summary>
        public void InitChart()
        {
            // InitAxis runs first because m_xAxis and m_yAxis are read further down.
            InitAxis();

            if (this.SelectedCsxWidget != null)
            {
                // Divides grid columns by the widget's maximum X position, and uses 1 when that
                // maximum is 0 to avoid dividing by zero.
                m_scaleX = this.SelectedCsxWidget.Properties.MaxXPosition > 0 ? this.XCsxCount / (double)this.SelectedCsxWidget.Properties.MaxXPosition : 1;
                m_scaleY = this.SelectedCsxWidget.Properties.MaxXPosition > 0 ? this.YCsxCount / (double)this.SelectedCsxWidget.Properties.MaxYPosition : 1;
            }
            
            // Touch series are created before the heat map series.
            this.InitTouchSeries();
            this.InitHeatmapSeries();

            // Axis labels and the palette are set up only when a CSX widget is selected or in
            // single-widget view; otherwise labels are hidden and ColorPalette is not rebuilt
            // here.
            if ((this.SelectedCsxWidget != null && m_hasCsxTouchpads) || m_isWidgetViewControl)
            {
                m_xAxis.Labels.Visible = true;
                m_yAxis.Labels.Visible = true;

                this.InitHeatmapPalette();
            }
            else
            {
                m_xAxis.Labels.Visible = false;
                m_yAxis.Labels.Visible = false;
            }

            // Redraws the chart once after all series and axes are configured.
            m_chart.Refresh();
        }

        /// <summary>
        /// Initializes collection of touch series.
        /// </summary>
        public void InitTouchSeries()
        {
            // Builds a fresh list of MAX_TOUCH_HISTORY line series attached to the chart, one
            // color each.
            m_touchLineSeries = new List<Line>();

            for (int i = 0; i < MAX_TOUCH_HISTORY; i++)
            {
                Line series = new Line(m_chart.Chart);
                series.Color = m_touchColors[i];
                // With ordering set to None, points stay in the order they were added, so a touch
                // trace can move backwards in X instead of being re-sorted.
                series.XValues.Order = ValueListOrder.None;
                m_touchLineSeries.Add(series);
            }

            // Empties the point series so no touch markers remain after the line series are
            // rebuilt.
            m_touchPointSeries.Clear();
        }

        /// <summary>
        /// Clears touch tracking series.
        /// </summary>
        public void ClearTouchSeries()
        {
            // Empties every line series but keeps the series themselves, so their colors and chart
            // membership survive.
            for (int i = 0; i < m_touchLineSeries.Count; i++)
            {
                m_touchLineSeries[i].Clear();
            }

            m_touchPointSeries.Clear();
            m_touchPoint.Clear();
        }

        /// <summary>
        /// Clears touch tracking collection.
        /// </summary>
        public void ClearTouchTrackingCollections()
        {
            // Empties each queue but keeps the keys; the dictionaries themselves are not changed,
            // so iterating Keys while clearing values is allowed.
            if (m_pointColorsIds != null)
            {
                foreach (var key in m_pointColorsIds.Keys)
                {
                    m_pointColorsIds[key].Clear();
                }
            }

            if (m_linePointsColorsIds != null)
            {
                foreach (var key in m_linePointsColorsIds.Keys)
                {
                    m_linePointsColorsIds[key].Clear();
                }
            }
        }

        /// <summary>
        /// Clears all touch points
        /// </summary>
        public void ClearAllTouchPoints()
        {
            // Does the work of ClearTouchTrackingCollections and ClearTouchSeries together,
            // resetting both the tracking queues and the drawn touch series.
            if ((m_pointColorsIds != null) && (m_pointColorsIds.Count > 0))
            {
                foreach (var key in m_pointColorsIds.Keys)
                {
                    m_pointColorsIds[key].Clear();
                }
            }

            m_touchPointSeries.Clear();
            m_touchPoint.Clear();

            if ((m_linePointsColorsIds != null) && (m_linePointsColorsIds.Count > 0))
            {
                foreach (var key in m_linePointsColorsIds.Keys)
                {
                    m_linePointsColorsIds[key].Clear();
                }
            }

            for (int i = 0; i < m_touchLineSeries.Count; i++)
            {
                m_touchLineSeries[i].Clear();
            }
        }

        /// <summary>
        /// Clears heat map series.
        /// </summary>
        public void ClearHeatmapSeries()
        {
            // Sets every cell value to 0 instead of removing points, so the grid keeps its number
            // of cells and only its values reset.
            for (int i = 0; i < m_heatMapSeries.YValues.Count; i++)
            {
                m_heatMapSeries.YValues[i] = 0;
            }
        }

        /// <summary>
        /// Initializes color palette.
        /// </summary>
        public void InitHeatmapPalette()
        {
            m_colorPalette = new Color[COLOR_PALETTE_LENGTH];

            for (int i = 0; i < COLOR_PALETTE_LENGTH; i++)
            {
                // Integer steps from white to pure green: i=0 gives red and blue 255 (white), i=16
                // gives 255*16/31=131, so 124, and i=31 gives 0 (pure green). Green stays at 255
                // for every entry.
                int red = 255 - (255 * i / (COLOR_PALETTE_LENGTH - 1));
                int green = 255;
                int blue = 255 - (255 * i / (COLOR_PALETTE_LENGTH - 1));

                m_colorPalette[i] = Color.FromArgb(255, red, green, blue);
            }

            // Switches the ColorGrid to color cells from its palette instead of a start-to-end
            // color range.
            m_heatMapSeries.UsePalette = true;
            m_heatMapSeries.UseColorRange = false;

            // Applies the freshly built palette through UpdateHeatmapPalette, which must run after
            // m_colorPalette is filled.
            this.UpdateHeatmapPalette();
        }

        #endregion
    }
}
