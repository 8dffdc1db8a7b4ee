/*
 * Draws a radial slider as a ring of wedge segments clipped to a circle of 200 scaled units.
 * Sensor i's wedge starts at i*360/SensorCount minus 90 degrees, so sensor 0 begins at the top.
 * The marker angle is measured from that same start, and the position readout is centred in the
 * circle.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CapSense_CSD_v3_40;

namespace CapSense_CSD_Tuner_v3_40
{
  public class CySliderRadialControl : CyWidgetControl
  {

    #region Internal Variables
    private System.ComponentModel.IContainer components = null;
    #endregion

    #region Constructors
    public CySliderRadialControl()
    {
      InitializeComponent();
    }
    
    public CySliderRadialControl(CyWidget widgets, System.Collections.Generic.List<CyScanSlot> listScanSlots) : base(widgets, listScanSlots)
    {
      InitializeComponent();
    }
    #endregion

    #region Supported Methods
    #region Private
    /// <summary>
    /// With SensorCount 4, i = 1 gives 90 - 90 = 0 degrees.
    /// </summary>
    private float GetStartAngle(int i)
    {
      float step = 360.0f / SensorCount;
      step = i * step - 90.0f;
      return step;
    }
    #endregion
    #region Protected
    /// <summary>
    /// Adds 90 degrees to undo sensor 0's start of -90, then maps Position onto a full turn:
    /// Position 25 with Resolution 100 gives 90 + 90 = 180. For no touch or a zero Resolution it
    /// returns -1.
    /// </summary>
    protected float GetPositionX()
    {
      float PosX=-1;
        if((Resolution == 0) || (Position == NO_TOUCH))
            PosX=-1;
        else
        {
            PosX =  -GetStartAngle(0) + 360f * Position / Resolution;
        }

        return PosX;
    }
    
    protected override void SetMarkerPosition()
    {
      if (m_segmentList.Count != 0)
      {
        if (Position != NO_TOUCH)
        {
          float posX = GetPositionX();
          m_positionMarker.SetRadialAngle(posX);
        }
        m_positionMarker.Visible =(Position!=NO_TOUCH);
      }
    }

    protected override System.Drawing.PointF SetPositionTextCoord()
    {
      System.Drawing.PointF position = new System.Drawing.PointF();

      using (System.Drawing.Font font = new System.Drawing.Font(this.Font.FontFamily, 9.0f, 
        System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel))
      {
          System.Drawing.SizeF size;
          using (System.Drawing.Graphics g = this.CreateGraphics())
          {
              // The text is measured for the current Position, so it stays centred as the number
              // of digits changes.
              size = g.MeasureString(Position.ToString(), font);
          }
          position.X = this.Width/2 - size.Width/2.0f;
          position.Y = this.Height/2 - size.Height/2.0f;
      }
      base.SetPositionTextCoord();
      return position;
    }
    
    public override void RotateWidget(int ang)
    {
      // Each wedge sweeps 2 degrees less than its share, which leaves a gap between neighbours: 8
      // sensors give 45-degree steps and 43-degree wedges. A single segment is not reshaped here,
      // and ang only reaches the base method.
      if (m_segmentList.Count > 1)
      {
        float step = 360.0f / SensorCount;
        for (int i = 0; i < m_segmentList.Count; i++)
        {
          float startAng = GetStartAngle(i);  
          float sweepAngle = step - 2;
          m_segmentList[i].SetControlRegion(startAng, sweepAngle);
        } 
      }
      base.RotateWidget(ang);
    }
    
    public override void SetRegion()
    {
      System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
      gp.AddEllipse(0, 0, 200 * ScaleFactor, 200 * ScaleFactor);
      this.Region = new System.Drawing.Region(gp);
    }
    #endregion
    #endregion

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
        this.SuspendLayout();
        // 
        // CySliderRadialControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.AutoSize = true;
        this.Name = "RotarySlider";
        this.ResumeLayout(false);
    }
    #endregion //Component Designer generated code
  }
}
