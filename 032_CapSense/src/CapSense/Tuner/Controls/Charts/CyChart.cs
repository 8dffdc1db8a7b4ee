/*
 * Hosts a TeeChart chart in a user control, styles its axes, legend and legend scroll bar, and
 * tracks the chart's line series. SeriesDicts holds one dictionary per series-name position,
 * mapping each sensor name to its FastLine. AddSeries creates one line per sensor and series name
 * and pads it with zero points so it lines up with existing data. RemoveSeries deletes those
 * lines, and RemoveExtraPoints trims old points to the X-axis window. SuspendInvalidate gates both
 * InvalidateChart and auto-repaint, so batches of point updates can be drawn once.
 * CySingleSeriesChart passes a one-name array, so it only ever uses SeriesDicts[0].
 */
using System.Collections.Generic;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Editors;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense.Tuner.Controls.Charts
{
  /// <summary>
  /// Cy Chart base class
  /// </summary>
  public class CyChart : UserControl
  {
    /// <summary>
    /// Pen width given to each new FastLine and pushed to existing ones by SeriesThickness; it
    /// stays 0 until assigned.
    /// </summary>
    private int m_seriesThickness;
    /// <summary>
    /// Legend scroll bar whose Active flag UpdateLegendScrollbarVisibility switches with series
    /// visibility.
    /// </summary>
    private LegendScrollBar m_legendScrollbar;
    /// <summary>
    /// Mirrors the bottom axis maximum and caps retained points in RemoveExtraPoints. It stays 0
    /// until XAxisMaximum is assigned, even though the constructor sets the axis to 500 directly.
    /// </summary>
    private int m_xAxisMaximum;
    private bool m_suspendInvalidate;
    private IContainer components;
    private Annotation annotationMaxLabel;
    public TChart m_chart;

    private static readonly Color[] CustomPalette =
      {
        Color.Black, 
        Color.FromArgb(0x44, 0x66, 0xa3), Color.FromArgb(0xf3, 0x9c, 0x35), 
        Color.FromArgb(0xf1, 0x4c, 0x14), Color.FromArgb(0x02, 0x9a, 0x4b), 
        Color.FromArgb(0xb7, 0x94, 0x00), Color.FromArgb(0x4e, 0x97, 0xa8), 
        Color.FromArgb(0x2b, 0x40, 0x6b), Color.FromArgb(0x96, 0x15, 0xff),
        Color.FromArgb(0x1d, 0x7b, 0x63), Color.FromArgb(0xb3, 0x08, 0x0e),
        Color.FromArgb(0xf2, 0xc0, 0x5d), Color.FromArgb(0x5d, 0xb7, 0x9e), 
        Color.FromArgb(0xff, 0x73, 0x00), Color.FromArgb(0x3b, 0x54, 0x8c),
        Color.FromArgb(0xff, 0x1a, 0x00), Color.FromArgb(0x28, 0x63, 0xaa),
        Color.FromArgb(0x42, 0xb3, 0x38), Color.FromArgb(0xf5, 0x81, 0x1c),
        Color.FromArgb(0x00, 0x64, 0x11), Color.FromArgb(0x02, 0xab, 0xea),
        Color.FromArgb(0xe6, 0x18, 0x0a), Color.FromArgb(0xa0, 0xd8, 0x91),
        Color.FromArgb(0x44, 0x66, 0xa3), Color.FromArgb(0xd5, 0x7a, 0x65), 
        Color.FromArgb(0x96, 0x95, 0xd9), Color.FromArgb(0x41, 0xa0, 0x8a), 
        Color.FromArgb(0xf1, 0x4c, 0x14), Color.FromArgb(0x56, 0x2c, 0x05), 
        Color.FromArgb(0x36, 0x50, 0xcb), Color.FromArgb(0xf3, 0x6b, 0x15), 
        Color.FromArgb(0x2b, 0x92, 0x7d), Color.FromArgb(0x70, 0x70, 0x70),
        Color.FromArgb(0xff, 0x66, 0x66), Color.FromArgb(0x22, 0xa6, 0x42),
        Color.FromArgb(0x44, 0x3e, 0xeb), Color.FromArgb(0xc3, 0x00, 0x00),
        Color.FromArgb(0x83, 0xcd, 0x25), Color.FromArgb(0xcc, 0x00, 0xff),
        Color.FromArgb(0x0c, 0x87, 0x6a), Color.FromArgb(0xe2, 0x4e, 0x21), 
        Color.FromArgb(0x66, 0xff, 0xcc),
        Color.FromArgb(0xff, 0x9f, 0x00), Color.FromArgb(0x00, 0x99, 0x99), Color.FromArgb(0x61, 0x2a, 0xff), 
        Color.FromArgb(0x1a, 0x75, 0x8a), Color.FromArgb(0x99, 0x00, 0x00), Color.FromArgb(0x2b, 0x40, 0x6b), 
        Color.FromArgb(0x63, 0xc0, 0x2e), Color.FromArgb(0xff, 0x64, 0x02), Color.FromArgb(0x99, 0x66, 0x99), 
        Color.FromArgb(0x5d, 0xb7, 0x9e), Color.FromArgb(0xf2, 0x08, 0x84), Color.FromArgb(0x00, 0x00, 0xd4), 
        Color.FromArgb(0xee, 0x00, 0x00), Color.FromArgb(0x1f, 0xb7, 0x14), Color.FromArgb(0xff, 0x46, 0x00), 
        Color.FromArgb(0xf3, 0x9c, 0x35), Color.FromArgb(0x4e, 0x97, 0xa8), Color.FromArgb(0xdd, 0x08, 0x06), 
        Color.FromArgb(0x1d, 0x7b, 0x63), Color.FromArgb(0x46, 0x00, 0xa5), Color.FromArgb(0x40, 0x40, 0x40), 
        Color.FromArgb(0x00, 0x1f, 0xd2), Color.FromArgb(0xe0, 0x02, 0x01), Color.FromArgb(0x1e, 0x66, 0x02), 
        Color.FromArgb(0xa4, 0xd0, 0xd9), Color.FromArgb(0x3d, 0x3b, 0x3c), Color.FromArgb(0x95, 0xdd, 0x31), 
        Color.FromArgb(0x9e, 0x00, 0x01), Color.FromArgb(0x45, 0xfd, 0xfd), Color.FromArgb(0xd1, 0x8e, 0x74), 
        Color.FromArgb(0x99, 0x99, 0xff), Color.FromArgb(0xa3, 0xda, 0x1b), Color.FromArgb(0x99, 0x33, 0x66), 
        Color.FromArgb(0x66, 0x00, 0x66), Color.FromArgb(0xff, 0x80, 0x80), Color.FromArgb(0x00, 0x66, 0xcc), 
        Color.FromArgb(0x00, 0x00, 0x80), Color.FromArgb(0xff, 0x00, 0xff), Color.FromArgb(0x00, 0xff, 0xff), 
        Color.FromArgb(0x80, 0x00, 0x00), Color.FromArgb(0x00, 0x80, 0x00), Color.FromArgb(0x00, 0x00, 0x80), 
        Color.FromArgb(0x00, 0x00, 0xff), Color.FromArgb(0x00, 0xcc, 0xff), Color.FromArgb(0xff, 0x99, 0xcc), 
        Color.FromArgb(0x5d, 0xa5, 0xa1), Color.FromArgb(0xc4, 0x53, 0x31), Color.FromArgb(0xe7, 0x96, 0x09), 
        Color.FromArgb(0x8c, 0x79, 0x51), Color.FromArgb(0x08, 0x65, 0x53), Color.FromArgb(0xf7, 0xd8, 0x7b), 
        Color.FromArgb(0x01, 0x64, 0x84), Color.FromArgb(0xcc, 0xff, 0xff), Color.FromArgb(0xcc, 0xcc, 0xff), 
        Color.FromArgb(0x00, 0xcc, 0xcc), Color.FromArgb(0x99, 0x99, 0x99), Color.FromArgb(0xff, 0xcc, 0x66), 
        Color.FromArgb(0xcc, 0xcc, 0xff), Color.FromArgb(0xff, 0x99, 0x99), Color.FromArgb(0x99, 0xcc, 0xff), 
        Color.FromArgb(0xcc, 0xff, 0xcc), Color.FromArgb(0xff, 0x99, 0x66), Color.FromArgb(0x99, 0xcc, 0xff), 
        Color.FromArgb(0x66, 0x99, 0x66), Color.FromArgb(0x99, 0x66, 0xcc), Color.FromArgb(0xcc, 0x66, 0x66), 
        Color.FromArgb(0x66, 0x99, 0xff), Color.FromArgb(0x82, 0x9b, 0xfe), Color.FromArgb(0x7c, 0xbc, 0x0d), 
        Color.FromArgb(0xfd, 0x85, 0x2f), Color.FromArgb(0x29, 0x38, 0xd6), Color.FromArgb(0x5a, 0x86, 0x00), 
        Color.FromArgb(0xd2, 0x46, 0x00), Color.FromArgb(0x5f, 0x71, 0x7b)
      };

    /// <summary>
    /// Default constructor
    /// </summary>
    public CyChart()
    {
      // Creates m_chart, so it must run before any other line here touches the chart.
      InitializeComponent();

      m_chart.Series.Clear();

      // Must exist before AddSeries, RemoveSeries or GetSeries run, since they index it without a
      // null check.
      SeriesDicts = new List<Dictionary<string, FastLine>>();

      // Layout is suspended on both the control and the chart so the settings below apply in one
      // pass, resumed at the end of the constructor.
      SuspendLayout();
      m_chart.SuspendLayout();

      m_chart.AutoRepaint = true;

      // Fonts and border

      m_chart.Walls.Back.Gradient.Visible = false;
      m_chart.Walls.Back.Color = Color.FromArgb(0xE8, 0xEE, 0xF7);

      // Set-up Y Axis.

      m_chart.Axes.Left.Minimum = 0;
      // Turning Automatic on after InitializeComponent's fixed 0 to 255 range lets the Y range
      // follow the data, with offsets padding both ends.
      m_chart.Axes.Left.Automatic = true;
      m_chart.Axes.Left.MinimumOffset = 10;
      m_chart.Axes.Left.MaximumOffset = 10;
      m_chart.Axes.Left.Grid.Centered = true;
      m_chart.Axes.Left.Grid.Color = Color.DimGray;
      m_chart.Axes.Left.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
      m_chart.Axes.Left.AxisPen.Visible = false;
      m_chart.Axes.Left.PositionUnits = PositionUnits.Percent;

      // Set-up X Axis.

      m_chart.Axes.Bottom.Minimum = 0;
      // The X window is fixed at 0..500 and not automatic, so later changes come only through
      // XAxisMaximum.
      m_chart.Axes.Bottom.Maximum = 500;
      m_chart.Axes.Bottom.Automatic = false;
      m_chart.Axes.Bottom.MinimumOffset = 0;
      m_chart.Axes.Bottom.MaximumOffset = 0;
      m_chart.Axes.Bottom.Grid.Centered = true;
      m_chart.Axes.Bottom.Grid.Color = Color.DimGray;
      m_chart.Axes.Bottom.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
      m_chart.Axes.Bottom.AxisPen.Visible = false;

      // Legend placeholder
      m_chart.Legend.Top = 5;
      // InitializeComponent hid the legend, so it is switched back on here and shows one entry per
      // series.
      m_chart.Legend.Visible = true;
      m_chart.Legend.Transparent = true;
      m_chart.Legend.Shadow.Visible = false;
      m_chart.Legend.Font.Color = Color.Black;

      m_chart.Legend.LegendStyle = LegendStyles.Series;

      // Adding this tool lets the legend scroll when there are more series than legend rows.
      m_legendScrollbar = new LegendScrollBar(m_chart.Chart)
      {
        AutoRepeat = true,
        MinThumbSize = 7,
        DrawStyle = ScrollBarDrawStyle.TeeChart3rdGenStyle
      };
      m_chart.Tools.Add(m_legendScrollbar);

      // The chart editor opens on double-click only when the feature set reports it as supported.
      if (CyFeatureSet.IsFeatureSupported(CyEFeature.ChartEditor))
        m_chart.DoubleClick += m_chart_DoubleClick;

      m_chart.ResumeLayout();
      ResumeLayout();
    }

    /// <summary>
    /// Get the main component in the control
    /// </summary>
    public TChart Chart
    {
      get { return m_chart; }
    }
    /// <summary>
    /// Series collection
    /// </summary>
    public List<Dictionary<string, FastLine>> SeriesDicts { get; set; }

    /// <summary>
    /// Chart X-axis maximum value
    /// </summary>
    public int XAxisMaximum
    {
      get
      {
        return m_xAxisMaximum;
      }
      set
      {
        // Both the field and the axis are updated, so the visible window and the trimming limit in
        // RemoveExtraPoints stay equal.
        m_xAxisMaximum = value;
        m_chart.Axes.Bottom.Maximum = value;
      }
    }

    /// <summary>
    /// Chart series 
    /// </summary>
    public SeriesCollection Series
    {
      get { return m_chart.Series; }
    }
    /// <summary>
    /// Series count
    /// </summary>
    public int SeriesCount
    {
      get { return m_chart.Series.Count; }
    }

    /// <summary>
    /// Title of the Y Axis
    /// </summary>
    public string AxisYTitle
    {
      get { return m_chart.Axes.Left.Title.Text; }
      set { m_chart.Axes.Left.Title.Text = value; }
    }
    /// <summary>
    /// Title of the X Axis
    /// </summary>
    public string AxisXTitle
    {
      get { return m_chart.Axes.Bottom.Title.Text; }
      set { m_chart.Axes.Bottom.Title.Text = value; }
    }

    /// <summary>
    /// Y-Axis maximum value
    /// </summary>
    public int YAxisMaximum
    {
      // The axis maximum is a double, so the cast truncates any fraction.
      get { return (int)m_chart.Axes.Left.Maximum; }
      set
      {
        m_chart.Axes.Left.Maximum = value;
      }
    }

    /// <summary>
    /// Thickness of the chart series
    /// </summary>
    public int SeriesThickness
    {
      get { return m_seriesThickness; }
      set
      {
        m_seriesThickness = value;
        // Only FastLine series get the new width; other series types are left as they are.
        foreach (Series item in Series)
        {
          if (item is FastLine)
          {
            (item as FastLine).LinePen.Width = m_seriesThickness; 
          }
        }
      }
    }

    /// <summary>
    /// Series added
    /// </summary>
    protected void AddSeries(string sensorName, string[] seriesNames)
    {
      // For each series-name index j, makes sure dictionary j exists and then adds a line for the
      // sensor. Starting empty with names A and B, j=0 adds dictionary 0 and j=1 adds dictionary
      // 1.
      for (int j = 0; j < seriesNames.Length; j++)
      {
        if (SeriesDicts.Count < seriesNames.Length)
        {
          SeriesDicts.Add(new Dictionary<string, FastLine>());
        }

        // A sensor already present at index j is skipped, so repeated calls never create a second
        // line for it.
        if (!SeriesDicts[j].ContainsKey(sensorName))
        {
          FastLine newLine = new FastLine(m_chart.Chart);

          // The title is the sensor name, a space, then the series name; GetSeriesSensorName
          // splits on the first space, so sensor names that contain spaces come back cut short.
          newLine.Title = sensorName + " " + seriesNames[j];
          newLine.Visible = false;
          newLine.ColorEach = false;
          // The colour is picked before the line is added, so it depends on the series count
          // before this addition.
          newLine.Color = GetFreeColor();

          m_chart.Series.Add(newLine);
          SeriesDicts[j].Add(sensorName, newLine);

          // Applies the current thickness so new lines match ones already updated by
          // SeriesThickness.
          newLine.LinePen.Width = m_seriesThickness;

          // Increase performance
          newLine.DrawAllPoints = false;
          // Unordered X values and unpainted nulls cut sorting and drawing work as points are
          // appended.
          newLine.XValues.Order = ValueListOrder.None;
          newLine.TreatNulls = TreatNullsStyle.DoNotPaint;

          // Fill the series with points that have a value of zero so that
          // the series are aligned properly in the chart
          if (m_chart.Series.Count > 0)
          {
            // Pads the new line with one transparent zero per point of the first series. If
            // Series[0] holds 120 points, the new line gets 120, so the next sample appended to
            // every line shares index 120.
            for (int i = 0, maxCount = m_chart.Series[0].Count; i <= maxCount - 1; i++)
            {
              newLine.Add(0d, Color.Transparent);
            }

            // Reverts the DrawAllPoints false set above once the padding is done.
            newLine.DrawAllPoints = true;
          }
        }
      }
    }

    /// <summary>
    /// Get sensor name of a series
    /// </summary>
    protected string GetSeriesSensorName(Series series)
    {
      // Returns the text before the first space. A title without a space makes IndexOf return -1,
      // and Substring then throws ArgumentOutOfRangeException.
      int spaceIndex = series.Title.IndexOf(' ');
      return series.Title.Substring(0, spaceIndex);
    }

    /// <summary>
    /// Remove series by sensor name
    /// </summary>
    public virtual void RemoveSeries(string sensorName)
    {
      // Walks backwards so RemoveAt(j) does not shift indices still to be visited. A non-empty
      // dictionary that lacks sensorName throws KeyNotFoundException.
      for (int j = SeriesDicts.Count - 1; j >= 0; j--)
      {
        if (SeriesDicts[j].Count > 0)
        {
          m_chart.Series.Remove(SeriesDicts[j][sensorName]);
          SeriesDicts[j].Remove(sensorName);

          if (SeriesDicts[j].Count == 0)
          {
            // Dropping an emptied dictionary shortens the list, and AddSeries will add a fresh one
            // at that index on its next call.
            SeriesDicts.RemoveAt(j);
          }
        }
      }
    }

    /// <summary>
    /// Clear all series
    /// </summary>
    public void ClearSeries()
    {
      // Chart series and dictionaries are cleared together so no dictionary keeps a line that has
      // left the chart.
      m_chart.Series.Clear();
      SeriesDicts.Clear();
    }

    /// <summary>
    /// Clear data on the series
    /// </summary>
    public virtual void ClearData()
    {
      // Removes only the points; the lines, their colours and the SeriesDicts entries remain.
      foreach (Series serie in m_chart.Series)
      {
        serie.Clear();
      }
    }

    /// <summary>
    /// Refresh the chart asynchronously
    /// </summary>
    public void InvalidateChart()
    {
      // Skipped while suspended; RefreshChart below ignores the flag and repaints immediately.
      if (!SuspendInvalidate)
      {
        m_chart.Invalidate();
      }
    }

    /// <summary>
    /// Refresh the chart synchronously
    /// </summary>
    public void RefreshChart()
    {
      m_chart.Refresh();
    }

    /// <summary>
    /// Remove excess points from the given series.
    /// </summary>
    public void RemoveExtraPoints(FastLine line)
    {
      // Keeps at most XAxisMaximum + 1 points, deleting the oldest from index 0. With 500 and 510
      // points, 9 are deleted, leaving 501 for X 0..500; with XAxisMaximum still 0, one point is
      // kept.
      if (line != null && line.Count > XAxisMaximum + 1)
      {
        line.Delete(0, line.Count - XAxisMaximum - 1, true);
      }
    }

    /// <summary>
    /// Suspend chart invalidation
    /// </summary>
    public bool SuspendInvalidate
    {
      get { return m_suspendInvalidate; }
      set
      {
        // Setting true stops repaints on the chart and its lines until it is set false again.
        m_suspendInvalidate = value;
        m_chart.AutoRepaint = !value;

        for (int j = 0; j < Series.Count; j++)
        {
          foreach (FastLine item in Series)
          {
            item.AutoRepaint = !value;
          }
        }
      }
    }

    /// <summary>
    /// Update the legend scrollbar visibility using series visibility
    /// </summary>
    public void UpdateLegendScrollbarVisibility()
    {
      bool oneVisible = false;

      // Stops at the first visible line; the scroll bar is needed only when the legend lists
      // something.
      foreach (FastLine item in Series)
      {
        if (item.Visible)
        {
          oneVisible = true;
          break;
        }
      }

      m_legendScrollbar.Active = oneVisible;

      // Reset the legend if hid all visible series
      if (!oneVisible)
        m_chart.Legend.FirstValue = 0;

      // Pulls the legend back when scrolling leaves fewer than MaxNumRows entries shown. With 12
      // items, 5 rows and FirstValue 10, only 2 remain, so FirstValue becomes 7 and shows items 7
      // to 11.
      if (m_chart.Legend.FirstValue > 0 && 
          m_chart.Legend.Items.Count - m_chart.Legend.FirstValue < m_chart.Legend.MaxNumRows)
      {
        m_chart.Legend.FirstValue = Math.Max(0, m_chart.Legend.Items.Count - m_chart.Legend.MaxNumRows);
      }
    }

    private void m_chart_DoubleClick(object sender, EventArgs e)
    {
      // Blocks until the user closes the editor, and any edits apply straight to m_chart.
      ChartEditor.ShowModal(m_chart.Chart);
    }

    protected Color GetFreeColor()
    {
      // The series count wraps modulo the palette length, so the first series gets Black, and
      // colours repeat once the count reaches the palette length.
      int usedCount = m_chart.Series.Count % CustomPalette.Length;
      return CustomPalette[usedCount];
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Initialize the component
    /// </summary>
    private void InitializeComponent()
    {
      m_chart = new TChart();
      annotationMaxLabel = new Annotation();
      SuspendLayout();
      // 
      // m_chart
      // 
      // Axes
      m_chart.Aspect.View3D = false;
      m_chart.Aspect.ZOffset = 0D;
      m_chart.Axes.Bottom.Automatic = false;
      m_chart.Axes.Bottom.AutomaticMaximum = false;
      m_chart.Axes.Bottom.AutomaticMinimum = false;
      m_chart.Axes.Bottom.Maximum = 1D;
      m_chart.Axes.Bottom.MaximumOffset = 51;
      m_chart.Axes.Bottom.Minimum = -1D;
      m_chart.Axes.Bottom.MinimumOffset = 51;
      m_chart.Axes.Left.Automatic = false;
      m_chart.Axes.Left.AutomaticMaximum = false;
      m_chart.Axes.Left.AutomaticMinimum = false;
      m_chart.Axes.Left.Maximum = 255D;
      m_chart.Axes.Left.MaximumOffset = 2;
      m_chart.Axes.Left.Minimum = 0D;
      m_chart.Axes.Left.MinimumOffset = 2;
      m_chart.Axes.Right.Automatic = false;
      m_chart.Axes.Right.AutomaticMaximum = false;
      m_chart.Axes.Right.AutomaticMinimum = false;
      m_chart.Axes.Right.AxisPen.Visible = false;
      m_chart.Axes.Right.Grid.Visible = false;
      m_chart.Axes.Right.Increment = 10D;
      m_chart.Axes.Right.Labels.Separation = 80;
      m_chart.Axes.Right.Maximum = 255D;
      m_chart.Axes.Right.MaximumOffset = 2;
      m_chart.Axes.Right.Minimum = 0D;
      m_chart.Axes.Right.MinimumOffset = 2;
      m_chart.Axes.Right.MinorTicks.Visible = false;
      m_chart.Axes.Right.Visible = false;
      m_chart.Axes.Top.Visible = false;
      m_chart.BackColor = Color.Transparent;
      m_chart.Cursor = Cursors.Default;
      m_chart.Dock = DockStyle.Fill;
      // Header
      m_chart.Header.Lines = new String[] { "" };
      m_chart.Header.Visible = false;
      // Legend
      m_chart.Legend.Visible = false;
      m_chart.Location = new Point(0, 0);
      m_chart.Name = "m_chart";
      // Panel
      m_chart.Panel.Bevel.Outer = BevelStyles.None;
      m_chart.Panel.Brush.Color = Color.FromArgb(0, 0xff, 0xff, 0xff);
      m_chart.Panel.MarginBottom = 1;
      m_chart.Panel.MarginLeft = 2;
      m_chart.Panel.MarginRight = 4;
      m_chart.Panel.MarginTop = 6;
      m_chart.Size = new Size(462, 319);
      m_chart.TabIndex = 4;
      m_chart.Tools.Add(annotationMaxLabel);
      // Walls
      m_chart.Walls.Back.Pen.Color = Color.FromArgb(0x80, 0x80, 0x80);
      // 
      // annotationMaxLabel
      // 
      annotationMaxLabel.AutoSize = true;
      annotationMaxLabel.Cursor = Cursors.HSplit;
      annotationMaxLabel.Left = 6;
      annotationMaxLabel.Shape.Bottom = -81;
      annotationMaxLabel.Shape.CustomPosition = true;
      annotationMaxLabel.Shape.Font.Brush.Color = Color.Gray;
      annotationMaxLabel.Shape.Left = 6;
      annotationMaxLabel.Shape.Right = 19;
      annotationMaxLabel.Shape.Shadow.Visible = true;
      annotationMaxLabel.Shape.Top = -100;
      annotationMaxLabel.Shape.Transparent = true;
      annotationMaxLabel.Top = -100;
      // 
      // CyChart
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(m_chart);
      Name = "CyChart";
      Size = new Size(462, 319);
      ResumeLayout(false);
    }
  }

  /// <summary>
  /// A chart that has a single data series.
  /// Use this chart for CapSense data visualization.
  /// </summary>
  public class CySingleSeriesChart : CyChart
  {
    /// <summary>
    /// Single-element name array passed to AddSeries, so each sensor gets exactly one line in
    /// SeriesDicts[0].
    /// </summary>
    private string[] m_sensorDataSeriesNames;

    /// <summary>
    /// Default constructor
    /// </summary>
    public CySingleSeriesChart()
      : this("Series1")
    {
    }

    /// <summary>
    /// Constructor with series name specified
    /// </summary>
    public CySingleSeriesChart(string seriesName)
    {
      m_sensorDataSeriesNames = new string[1];
      m_sensorDataSeriesNames[0] = seriesName;
      // Sets both the field and the bottom axis, so RemoveExtraPoints keeps 501 points here.
      XAxisMaximum = 500;
    }

    /// <summary>
    /// Series name
    /// </summary>
    public string SeriesName
    {
      get { return m_sensorDataSeriesNames[0]; }
      // Only affects series added later; existing line titles are not renamed.
      set { m_sensorDataSeriesNames[0] = value; }
    }

    /// <summary>
    /// Add a new series
    /// </summary>
    public virtual void AddSeries(string sensorName)
    {
      AddSeries(sensorName, m_sensorDataSeriesNames);
    }

    /// <summary>
    /// Get a series
    /// </summary>
    public FastLine GetSeries(string sensorName)
    {
      // Looks only in dictionary 0 and returns null when no series exist or the sensor is unknown.
      return SeriesDicts.Count > 0 && SeriesDicts[0].ContainsKey(sensorName)
        ? SeriesDicts[0][sensorName] : null;
    }

    /// <summary>
    /// Show a series
    /// </summary>
    public virtual void SetSeriesVisibility(string sensorName, bool isVisible)
    {
      FastLine series = GetSeries(sensorName);

      // An unknown sensor is ignored, but the legend and repaint steps below still run.
      if (series != null)
      {
        series.Visible = isVisible;
      }

      // Refreshes the legend scroll bar for the new visibility, then requests a repaint, which is
      // skipped while SuspendInvalidate is set.
      UpdateLegendScrollbarVisibility();
      InvalidateChart();
    }

    /// <summary>
    /// Initialize the component
    /// </summary>
    private void InitializeComponent()
    {
      SuspendLayout();
      // 
      // m_chart
      // 
      // Axes
      m_chart.Aspect.View3D = false;
      m_chart.Aspect.ZOffset = 0D;
      m_chart.Axes.Bottom.Automatic = false;
      m_chart.Axes.Bottom.AutomaticMaximum = false;
      m_chart.Axes.Bottom.AutomaticMinimum = false;
      m_chart.Axes.Bottom.AxisPen.Visible = false;
      m_chart.Axes.Bottom.Grid.Centered = true;
      m_chart.Axes.Bottom.Grid.Color = Color.DimGray;
      m_chart.Axes.Bottom.Maximum = 500;
      m_chart.Axes.Bottom.Minimum = 0;
      m_chart.Axes.Left.AxisPen.Visible = false;
      m_chart.Axes.Left.Grid.Centered = true;
      m_chart.Axes.Left.Grid.Color = Color.DimGray;
      m_chart.Axes.Left.MaximumOffset = 10;
      m_chart.Axes.Left.MinimumOffset = 10;
      m_chart.Axes.Right.Automatic = false;
      m_chart.Axes.Right.AutomaticMaximum = false;
      m_chart.Axes.Right.AutomaticMinimum = false;
      m_chart.Axes.Right.AxisPen.Visible = false;
      m_chart.Axes.Right.Grid.Visible = false;
      m_chart.Axes.Right.Increment = 10D;
      m_chart.Axes.Right.Labels.Separation = 80;
      m_chart.Axes.Right.Maximum = 255;
      m_chart.Axes.Right.MaximumOffset = 2;
      m_chart.Axes.Right.Minimum = 0D;
      m_chart.Axes.Right.MinimumOffset = 2;
      m_chart.Axes.Right.MinorTicks.Visible = false;
      m_chart.Axes.Right.Visible = false;
      m_chart.Axes.Top.Visible = false;
      // Header
      m_chart.Header.Lines = new String[] { "" };
      m_chart.Header.Visible = false;
      // Legend
      m_chart.Legend.LegendStyle = LegendStyles.Series;
      m_chart.Legend.Shadow.Visible = false;
      m_chart.Legend.Transparent = true;
      // Panel
      m_chart.Panel.Bevel.Outer = BevelStyles.None;
      m_chart.Panel.Brush.Color = Color.FromArgb(0, 0xff, 0xff, 0xff);
      m_chart.Panel.MarginBottom = 1;
      m_chart.Panel.MarginLeft = 2;
      m_chart.Panel.MarginRight = 4;
      m_chart.Panel.MarginTop = 6;
      // Walls
      m_chart.Walls.Back.Brush.Color = Color.FromArgb(0xE8, 0xEE, 0xF7);
      m_chart.Walls.Back.Brush.Gradient.Visible = false;
      m_chart.Walls.Back.Pen.Color = Color.FromArgb(0x80, 0x80, 0x80);
      // 
      // CySingleSeriesChart
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      Name = "CySingleSeriesChart";
      YAxisMaximum = 0;
      ResumeLayout(false);
    }
  }
}
