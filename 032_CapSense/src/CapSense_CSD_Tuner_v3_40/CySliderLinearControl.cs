/*
 * Draws a linear slider as a row of sensor segments turned to 0, 90, 180 or 270 degrees. The
 * constructor settles which scan slots the segments use before AddSegmentsToPanel builds them.
 * RotateWidget lays the segments out at a 51-unit pitch, reversed for 180 and 270, and SetRegion
 * clips the control to that layout. The touch marker and the position readout are placed from the
 * shared Angle, Position, Resolution and ScaleFactor.
 */
using System;
using CapSense_CSD_v3_40;

namespace CapSense_CSD_Tuner_v3_40
{
  public class CySliderLinearControl : CyWidgetControl
  {
    #region Constants
    private const int SPACE_BETWEEN_SENSORS = 1;
    #endregion

    #region Internal variables
    private System.ComponentModel.IContainer components = null;
    #endregion

    #region Constructors
    public CySliderLinearControl()
    {
      InitializeComponent();        
    }
    
    /// <summary>
    /// Unlike the parameterless constructor, this one also fills the segment panel, so the slot
    /// list must be final before AddSegmentsToPanel runs at the end.
    /// </summary>
    public CySliderLinearControl(CyWidget widgets, System.Collections.Generic.List<CyScanSlot> listScanSlots) 
    {
      m_widget = widgets;
      m_listScanSlots = listScanSlots;
      
      InitializeComponent();
      
      // Linear and rotary touchpad sliders hide the numeric position readout; every other type
      // keeps the default value of m_showPosition.
      if ((widgets.m_type == CySensorType.TouchpadLinearSlider) ||
        (widgets.m_type == CySensorType.TouchpadRotary))
      {
          m_showPosition = false;
      }
      
      // Process Diplexing Slider widget
      if (m_widget is CySlider && (m_widget as CySlider).m_diplexing)
      {
          CySlider slider = m_widget as CySlider;
          // Each entry of cpIndex is an index into the original slot list, and segment i takes
          // slot cpIndex[i]; for example, indexes {2, 0, 1} give slots 2, 0, 1. An index outside
          // the original list throws ArgumentOutOfRangeException.
          int[] cpIndex = slider.GenerateDiplexIndexes();
          System.Collections.Generic.List<CyScanSlot> cpListScanSlots = new System.Collections.Generic.List<CyScanSlot>(cpIndex.Length);
          
          for (int i = 0; i < cpIndex.Length; i++)
          {
              cpListScanSlots.Add(m_listScanSlots[cpIndex[i]]);
          }
          m_listScanSlots = cpListScanSlots;
      }
      AddSegmentsToPanel();
    }

    #endregion

    #region Supported methods
    /// <summary>
    /// Maps Position onto pixels along the slider axis, using the width at 0 or 180 degrees and the
    /// height at 90 or 270. With width 200, Position 50 and Resolution 100 the result is 100. For
    /// no touch or a zero Resolution it returns -1 without dividing.
    /// </summary>
    protected int GetPositionX()
    {
      int PosX=-1;
        if((Resolution == 0) || (Position == NO_TOUCH))
            PosX=-1;
        else
        {
            int sw = (Angle%180 == 0)? this.Width: this.Height;
            PosX = (Int32)(sw*Position/Resolution);
        }

        return PosX;
    }
    
    protected override void SetMarkerPosition()
    {
      if (m_segmentList.Count != 0)
      {
        if (Position!=NO_TOUCH) 
        {
          int posX = GetPositionX();
          m_positionMarker.SuspendLayout();

          // The marker moves only along the axis and is clamped so that it stays inside the
          // control. At 180 and 270 the offset is measured from the far edge, so Width 200 and
          // posX 50 give a Left of 150 unless the clamp lowers it. Any other angle parks the
          // marker at the origin.
          switch (Angle)
          {
              case 0:
                  m_positionMarker.Left = System.Math.Min(posX, this.Width - m_positionMarker.Width);
                  break;
              case 90:
                  m_positionMarker.Top = System.Math.Min(posX, this.Height - m_positionMarker.Height);
                  break;
              case 180:
                  m_positionMarker.Left = System.Math.Min(this.Width - posX, this.Width - m_positionMarker.Width);
                  break;
              case 270:
                  m_positionMarker.Top = System.Math.Min(this.Height - posX, this.Height - m_positionMarker.Height);
                  break;
              default:
                  m_positionMarker.Left = 0;
                  m_positionMarker.Top = 0;
                  break;
          }

          m_positionMarker.ResumeLayout(true);
        }
        
        bool newVisible = (Position != NO_TOUCH);
        if(m_positionMarker.Visible != newVisible)
            m_positionMarker.Visible = newVisible;

        m_positionMarker.Refresh();
      }
    }

    /// <summary>
    /// Measures "100" in a 9-pixel bold font, so the box fits three digits whatever the current
    /// value. The text is centred on 25 scaled units across the strip, pushed to the far end at 180
    /// and 270, and offset by the first segment's Shift. At least one segment is needed. The base
    /// result is not used.
    /// </summary>
    protected override System.Drawing.PointF SetPositionTextCoord()
    {
      System.Drawing.PointF position = new System.Drawing.PointF();

      using (System.Drawing.Font font = new System.Drawing.Font(this.Font.FontFamily, 9.0f, 
        System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel))
      {
          System.Drawing.SizeF size;
          using (System.Drawing.Graphics g = this.CreateGraphics())
          {
              size = g.MeasureString("100", font);
          }
          switch (Angle)
          {
              case 0:
                  position.X = 0;
                  position.Y = 25*ScaleFactor - size.Height/2.0f;
                  break;
              case 90:
                  position.X = 25*ScaleFactor - size.Width/2.0f;
                  position.Y = 0;
                  break;
              case 180:
                  position.X = this.Width - size.Width;
                  position.Y = 25*ScaleFactor - size.Height/2.0f;
                  break;
              case 270:
                  position.X = 25*ScaleFactor - size.Width/2.0f;
                  position.Y = this.Height - size.Height;
                  break;
          }
      }
      position.X += m_segmentList[0].Shift.X;
      position.Y += m_segmentList[0].Shift.Y;
      base.SetPositionTextCoord();
      return position;
    }

    /// <summary>
    /// The rectangle is 50 units per segment with 1-unit gaps, so 4 segments give 3*51+50 = 203 by
    /// 75 units before scaling. Vertical angles swap the two sides. The last segment's own outline
    /// is added to the rectangle.
    /// </summary>
    public override void SetRegion()
    {
      bool horisontal = ((Angle%180) == 0);
      bool flipped = (Angle>90);

      int regionWidth = (m_segmentList.Count - 1) * 51 + 50;
      int regionHeight = 50 + 25;
      System.Drawing.Point pnt = new System.Drawing.Point(0, 0);
      
      // At 180 and 270 the rectangle starts 33 units along the axis. The swap below moves that
      // offset from X to Y for 270.
      if(flipped)
      {
        pnt.X = 33;
        pnt.Y = 0;
      }

      if (!horisontal)
      {
          int tmp = regionWidth;
          regionWidth = regionHeight;
          regionHeight = tmp;
          pnt.Y = pnt.X;
          pnt.X = 0;
      }
      pnt.X = (int)(pnt.X * ScaleFactor);
      pnt.Y = (int)(pnt.Y * ScaleFactor);
      regionWidth = (int)(regionWidth * ScaleFactor);
      regionHeight = (int)(regionHeight * ScaleFactor);

      CySensorControl sensor = m_segmentList[m_segmentList.Count - 1];
      // The path is cloned before it is moved to the segment's position, so the segment keeps its
      // path in local coordinates.
      System.Drawing.Drawing2D.GraphicsPath controlPath = (System.Drawing.Drawing2D.GraphicsPath) sensor.Path.Clone();
      controlPath.Transform(new System.Drawing.Drawing2D.Matrix(1, 0, 0, 1, sensor.Left, sensor.Top));
      
      System.Drawing.Region regR = new System.Drawing.Region(new System.Drawing.Rectangle(pnt.X, pnt.Y, regionWidth, regionHeight));
      regR.Union(new System.Drawing.Region(controlPath));
      
      this.Region = new System.Drawing.Region(regR.GetRegionData()); 
    }
    
    /// <summary>
    /// Angle is set first, so the base code sees the new value. Segment i goes to 51*i scaled
    /// units, or to the mirrored slot at 180 and 270: with 4 segments, segment 0 lands at 153. Any
    /// other angle rotates the segments but leaves their positions unchanged.
    /// </summary>
    public override void RotateWidget(int angle)
    {
        Angle = angle;
      for (int i = 0; i < m_segmentList.Count; i++)
      {
        m_segmentList[i].RotateSensor(angle);
      }
      switch (angle)
      {
          case 0:
              for (int i = 0; i < m_segmentList.Count; i++)
              {
                  m_segmentList[i].Left = (int)(51 * i * ScaleFactor);
                  m_segmentList[i].Top = 0;
              }
              break;
          case 90:
              for (int i = 0; i < m_segmentList.Count; i++)
              {
                  m_segmentList[i].Left = 0;
                  m_segmentList[i].Top = (int)(51 * i * ScaleFactor);
              }
              break;
          case 180:
              for (int i = 0; i < m_segmentList.Count; i++)
              {
                  m_segmentList[i].Left = (int)(51 * (m_segmentList.Count - i - 1) * ScaleFactor);
                  m_segmentList[i].Top = 0;
              }
              break;
          case 270:
              for (int i = 0; i < m_segmentList.Count; i++)
              {
                  m_segmentList[i].Left = 0;
                  m_segmentList[i].Top = (int)(51 * (m_segmentList.Count - i - 1) * ScaleFactor);
              }
              break;
      }
      
      base.RotateWidget(angle);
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
      this.SuspendLayout();
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.AutoSize = true;
        this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.BackColor = System.Drawing.Color.Transparent;
        this.Margin = new System.Windows.Forms.Padding(0);
        this.Name = "CySliderLinearControl";
        this.Size = new System.Drawing.Size(30, 30);
        this.ResumeLayout(false);
    }
    #endregion
    #endregion
  }
}
