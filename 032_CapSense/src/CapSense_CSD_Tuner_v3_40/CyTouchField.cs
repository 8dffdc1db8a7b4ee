/*
 * Draws a two-dimensional touch field into a PictureBox. A background bitmap holds a grid or a
 * matrix of dots, and a transparent foreground bitmap holds the marker at the current touch.
 * Widget 0 gives the X axis and widget 1 the Y axis, and their flip flags mirror or swap the axes.
 * ReCreateBmp rebuilds both bitmaps and the pixel scales on load and on each resize. OnPaint only
 * redraws the foreground through DrawPoint, which relies on ReCreateBmp having run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CapSense_CSD_v3_40;

namespace CapSense_CSD_Tuner_v3_40
{
  public class CyTouchField : UserControl
  {
    #region Constants
    private const int POINT_RADIUS = 3;
    private const int BUTTON_MARGIN = 3;
    #endregion

    #region Internal variables
    private System.Windows.Forms.PictureBox pictureBoxMain;
    private System.Collections.Generic.List<CyWidget> m_widget = null;
    private System.Collections.Generic.List<CyScanSlot> m_listX = null;
    private System.Collections.Generic.List<CyScanSlot> m_listY = null;

    private System.ComponentModel.IContainer components = null;

    private Bitmap m_backBmp;
    private Bitmap m_foreBmp;

    private Bitmap m_imageBmp;

    private int m_leftShift;
    private int m_rightShift;
    private int m_topShift;
    private int m_bottomShift;
    private float m_scaleX;
    private float m_scaleY;
    #endregion

    #region Constructors
    public CyTouchField(System.Collections.Generic.List<CyWidget> widget, System.Collections.Generic.List<CyScanSlot> listX, System.Collections.Generic.List<CyScanSlot> listY)
    {
      m_widget = widget;
      m_listX = listX;
      m_listY = listY;

      InitializeComponent();
    }

    #endregion

    #region Properties
    /// <summary>
    /// The field has 100 by 100 cells unless widget 0 is a touchpad, which uses its column and row
    /// resolutions, or a matrix button, which uses its column and row counts. The axes are swapped
    /// when FlipXY is set.
    /// </summary>
    private System.Drawing.Point Resolution
    {
      get
      {
        System.Drawing.Point resolution = new Point(100, 100);
        if (m_widget[0] is CyTouchPad)
        {
          resolution.Y = (m_widget[0] as CyTouchPad).m_rowResolution;
          resolution.X = (m_widget[0] as CyTouchPad).m_colResolution;
        }
        else if (m_widget[0] is CyMatrixButton)
        {
          resolution.Y = (m_widget[0] as CyMatrixButton).m_rowCount;
          resolution.X = (m_widget[0] as CyMatrixButton).m_colCount;
        }
        return SwitchFlip(resolution);
      }
    }

    private System.Drawing.Point Count
    {
      get
      {
        System.Drawing.Point count = new Point(2, 2);
        if (m_widget[0] is CyTouchPad)
        {
          count.Y = (m_widget[0] as CyTouchPad).m_rowCount;
          count.X = (m_widget[0] as CyTouchPad).m_colCount;
        }
        else if (m_widget[0] is CyMatrixButton)
        {
          count.Y = (m_widget[0] as CyMatrixButton).m_rowCount;
          count.X = (m_widget[0] as CyMatrixButton).m_colCount;
        }
        return SwitchFlip(count);
      }
    }

    /// <summary>
    /// True for both Touchpad and MatrixButton widgets, which get the grid and the round marker
    /// image; any other type gets the dot matrix.
    /// </summary>
    public bool IsTouchPad
    {
      get
      {
        return (m_widget[0].m_type == CySensorType.MatrixButton)
            || (m_widget[0].m_type == CySensorType.Touchpad);
      }
    }

    /// <summary>
    /// A value of 65535 on either widget marks no touch and is returned unchanged. Otherwise the
    /// position is swapped for FlipXY, then mirrored per axis: with Resolution.X 100, an X of 10
    /// becomes 100 - 10 - 1 = 89.
    /// </summary>
    public System.Drawing.Point Pos
    {
      get
      {
        System.Drawing.Point pos = new Point(65535, 65535);
        pos = new Point((int)m_widget[0].m_position, (int)m_widget[1].m_position);
        if ((m_widget[0].m_position == 65535) || (m_widget[1].m_position == 65535))
          return pos;
        pos = SwitchFlip(pos);
        if (FlipX)
          pos.X = Resolution.X - pos.X - 1;
        if (FlipY)
          pos.Y = Resolution.Y - pos.Y - 1;
        return pos;
      }
    }

    public int LeftShift
    {
      get { return m_leftShift; }
      set { m_leftShift = value; }
    }

    public int RightShift
    {
      get { return m_rightShift; }
      set { m_rightShift = value; }
    }

    public int TopShift
    {
      get { return m_topShift; }
      set { m_topShift = value; }
    }

    public int BottomShift
    {
      get { return m_bottomShift; }
      set { m_bottomShift = value; }
    }

    public bool FlipX
    {
      get { return m_widget[0].m_fliped; }
    }
    public bool FlipY
    {
      get { return m_widget[1].m_fliped; }
    }
    public bool FlipXY
    {
      get { return m_widget[0].m_flipedXY; }
    }

    #endregion
    

    #region Supported methods
    private void CyTouchField_Load(object sender, EventArgs e)
    {
      ReCreateBmp();
    }

    /// <summary>
    /// Exchanges X and Y when widget 0 is flipped diagonally, so sizes and positions follow the
    /// same swap.
    /// </summary>
    private System.Drawing.Point SwitchFlip(System.Drawing.Point p)
    {
      System.Drawing.Point pnt = p;
      if (FlipXY)
      {
        pnt.X = p.Y;
        pnt.Y = p.X;
      }
      return pnt;
    }

    public void ReCreateBmp()
    {
      // Pixels per cell inside the four shifts: width 220, shifts of 10 on each side and
      // Resolution.X 100 give an m_scaleX of 2.
      m_scaleX = (float)(this.Width - LeftShift - RightShift) / Resolution.X;
      m_scaleY = (float)(this.Height - TopShift - BottomShift) / Resolution.Y;

      // The marker image is a circle 6 cells wide (twice POINT_RADIUS) on both sides, sized from
      // m_scaleX alone. Bitmap throws if a side comes out as 0, so each cell must be at least one
      // sixth of a pixel.
      m_imageBmp = new Bitmap((int)(6 * this.m_scaleX), (int)(6 * this.m_scaleX));
      using (Graphics g = Graphics.FromImage(m_imageBmp))
      {
        g.SmoothingMode = SmoothingMode.AntiAlias;
        if (IsTouchPad)
        {
          g.FillEllipse(Brushes.OrangeRed, 0, 0, m_imageBmp.Width, m_imageBmp.Height);
        }
      }
      m_foreBmp = new Bitmap(this.Width, this.Height);
      m_backBmp = new Bitmap(this.Width, this.Height);

      // The foreground sits as Image over the background image, so clearing it to transparent
      // erases only the marker.
      pictureBoxMain.Image = m_foreBmp;

      pictureBoxMain.BackgroundImage = m_backBmp;
      using (Graphics g = Graphics.FromImage(m_backBmp))
      {
        g.Clear(Color.Transparent);
        if (IsTouchPad)
        {
          // Grid lines are drawn every 10 cells, offset by the shifts; no line is drawn at 0 or at
          // Resolution.
          for (int i = 10; i < Resolution.X; i += 10)
            g.DrawLine(Pens.Gray, i * m_scaleX + LeftShift, TopShift, i * m_scaleX + LeftShift, m_backBmp.Height - BottomShift);
          for (int i = 10; i < Resolution.Y; i += 10)
            g.DrawLine(Pens.Gray, LeftShift, i * m_scaleY + TopShift, m_backBmp.Width - RightShift, i * m_scaleY + TopShift);
        }
        else
        {
          // The dot matrix rescales to the whole control and ignores the shifts. It draws
          // Resolution+1 dots per axis because both loops include the upper bound, and each dot is
          // inset by POINT_RADIUS pixels inside its cell.
          m_scaleX = (float)this.Width / (float)Resolution.X;
          m_scaleY = (float)this.Height / (float)Resolution.Y;
          System.Drawing.Point p = Pos;

          for (int x = 0; x <= Resolution.X; x++)
            for (int y = 0; y <= Resolution.Y; y++)
            {
              g.FillEllipse(Brushes.LightGreen, x * m_scaleX + POINT_RADIUS, y * m_scaleY + POINT_RADIUS, m_scaleX - 2 * POINT_RADIUS, m_scaleY - 2 * POINT_RADIUS);
            }
        }
      }
      DrawPoint();
    }

    /// <summary>
    /// Clears the foreground, then draws the marker unless X holds 65535. The touchpad image's
    /// top-left sits POINT_RADIUS cells back on each axis, which centres the image on the point;
    /// other types fill the cell with a dot.
    /// </summary>
    private void DrawPoint()
    {
      using (Graphics g = Graphics.FromImage(m_foreBmp))
      {
        g.Clear(Color.Transparent);
        System.Drawing.Point p = Pos;
        if (p.X != 65535)
        {
          if (IsTouchPad)
            g.DrawImage(m_imageBmp, p.X * m_scaleX - POINT_RADIUS * m_scaleX, p.Y * m_scaleY - POINT_RADIUS * m_scaleY);
          else
            g.FillEllipse(Brushes.Salmon, p.X * m_scaleX + POINT_RADIUS, p.Y * m_scaleY + POINT_RADIUS, m_scaleX - 2 * POINT_RADIUS, m_scaleY - 2 * POINT_RADIUS);
        }
      }
    }

    private void CyTouchField_SizeChanged(object sender, EventArgs e)
    {
      RedrawAll();
    }

    public void RedrawAll()
    {
      ReCreateBmp();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      DrawPoint();
    }

    #region Component Designer generated code
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
        components = null;
      }
      base.Dispose(disposing);
    }


    private void InitializeComponent()
    {
        this.pictureBoxMain = new System.Windows.Forms.PictureBox();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMain)).BeginInit();
        this.SuspendLayout();
        // 
        // pictureBoxMain
        // 
        this.pictureBoxMain.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pictureBoxMain.Location = new System.Drawing.Point(0, 0);
        this.pictureBoxMain.Margin = new System.Windows.Forms.Padding(0);
        this.pictureBoxMain.Name = "pictureBoxMain";
        this.pictureBoxMain.Size = new System.Drawing.Size(66, 42);
        this.pictureBoxMain.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.pictureBoxMain.TabIndex = 0;
        this.pictureBoxMain.TabStop = false;
        // 
        // CyTouchField
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.Controls.Add(this.pictureBoxMain);
        this.Margin = new System.Windows.Forms.Padding(0);
        this.Name = "CyTouchField";
        this.Size = new System.Drawing.Size(66, 42);
        this.Load += new System.EventHandler(this.CyTouchField_Load);
        this.SizeChanged += new System.EventHandler(this.CyTouchField_SizeChanged);
        ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMain)).EndInit();
        this.ResumeLayout(false);

    }
    #endregion

    #endregion
  }
}
