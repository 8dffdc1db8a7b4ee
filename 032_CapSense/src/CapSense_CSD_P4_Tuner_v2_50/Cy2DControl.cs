/*
 * Presents a two-dimensional widget made of two linked widgets, such as a touchpad's columns and
 * rows, as one control. The constructor splits the scan slots between two linear slider controls
 * and builds a touch field that uses both. A 3×3 table holds the field in the centre, one slider
 * below it and the other to its left. The XY flip swaps those two cells, and the optional axis
 * labels go in the corners. Scale, location and flip settings are written to both widget models so
 * the two stay in step, and the sliders' segments are merged into the base SegmentList.
 */
using System;
using System.Windows.Forms;
using CapSense_CSD_P4_v2_50;
using System.Collections.Generic;
using System.Drawing;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public class Cy2DControl : CyWidgetControl
    {
        /// <summary>
        /// Index 0 holds the slider for the first widget and index 1 the slider for the second;
        /// UpdateSensorWidth, FlipPart and UpdateLayOut all rely on this order.
        /// </summary>
        private readonly List<CySliderLinearControl> m_sliders;
        private readonly CyTouchField m_field;
        private readonly CyWidget m_secondWidget;
        private TableLayoutPanel m_tableLayoutPanel;
        private PictureBox pbXAxisLabel;
        private PictureBox pbYAxisLabel;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Needs at least two widgets; any further entries are ignored. The implicit parameterless
        /// base constructor is used, so the base never builds its own segments; they come from the
        /// two sliders.
        /// </summary>
        public Cy2DControl(List<CyWidget> listWidgets, List<CyScanSlot> listScanSlots)
        {
            m_listScanSlots = listScanSlots;
            m_widget = listWidgets[0];
            m_secondWidget = listWidgets[1];
            InitializeComponent();
            InitializeTableLayoutPanel();

            List<CyScanSlot> lsc1 = new List<CyScanSlot>();
            List<CyScanSlot> lsc2 = new List<CyScanSlot>();
            
            for (int i = 0; i < m_listScanSlots.Count; i++)
            {
                // Slots are split by reference: those owned by the first widget go to lsc1, and
                // every other slot, whatever its owner, goes to lsc2.
                if (m_listScanSlots[i].m_widget == listWidgets[0])
                    lsc1.Add(m_listScanSlots[i]);
                else
                    lsc2.Add(m_listScanSlots[i]);
            }

            m_sliders = new List<CySliderLinearControl>();
            m_sliders.Add(new CySliderLinearControl(listWidgets[0], lsc1));
            m_sliders.Add(new CySliderLinearControl(listWidgets[1], lsc2));
           
            m_field = new CyTouchField(listWidgets, lsc1, lsc2);
            m_field.Dock = DockStyle.Fill;
            m_field.Cursor = CyGuiHelper.GetCustomCursor(QuameRaResources.openhand);
            
            // Runs only after both sliders exist, because it puts them in the table and rotates
            // them.
            UpdateLayOut();
            for (int i = 0; i < this.m_sliders.Count; i++)
            {
                // Merging both sliders' segments lets the inherited ScaleFactor setter rescale
                // every sensor of both axes.
                SegmentList.AddRange(m_sliders[i].SegmentList);
            }

            m_tableLayoutPanel.Controls.Add(m_field, 1, 1);
        }

        /// <summary>
        /// Returns true only when both widgets are touchpads and the first is a trackpad gesture.
        /// The axis with the larger resolution gets its sensors widened by the per-sensor width
        /// ratio times the scale, and the other axis is reset to the default width. With a ratio of
        /// 2 and a scale of 1, w = round(50 × 2) = 100.
        /// </summary>
        public bool UpdateSensorWidth()
        {
            if ((this.m_sliders[0].Widget is CyTouchPad) && (this.m_sliders[1].Widget is CyTouchPad))
            {
                if ((this.m_sliders[0].Widget as CyTouchPad).IsTrackpadGesture)
                {
                    int x = (this.m_sliders[0].Widget as CyTouchPad).GetResolution();
                    int y = (this.m_sliders[1].Widget as CyTouchPad).GetResolution();

                    int xSensors = this.m_sliders[0].ScanSlots.Count;
                    int ySensors = this.m_sliders[1].ScanSlots.Count;


                    double c = GetSensorWidthCoefficient(x, y, xSensors, ySensors);
                    c *= this.m_sliders[0].Widget.m_scaleFactor;
                    ushort w = (ushort)Math.Round(SLIDER_LINEAR_DEFAULT_WIDTH * c);

                    // When the resolutions are equal, maxIndex is 0, so the first slider gets w,
                    // which equals the default only if c × scale is 1.
                    int maxIndex = y > x ? 1 : 0;
                    int minIndex = maxIndex > 0 ? 0 : 1;
                   
                    foreach (var segment in this.m_sliders[minIndex].SegmentList)
                    {
                        segment.SensorWidth = SLIDER_LINEAR_DEFAULT_WIDTH;
                    }
                    foreach (var segment in this.m_sliders[maxIndex].SegmentList)
                    {
                        segment.SensorWidth = w;
                    }

                    return true;

                }
            }
            return false;
        }

        public CyTouchField TouchField
        {
            get { return m_field; }
        }
        
        #region PROPERTIES

        /// <summary>
        /// Stored in both widget models so that they agree. Reading uses only the first one.
        /// </summary>
        public bool FlipXY
        {
            set
            {
                this.m_widget.m_flipedXY = value;
                this.m_secondWidget.m_flipedXY = value;
            }
            get { return this.m_widget.m_flipedXY; }
        }
        public override float ScaleFactor
        {
            set
            {
                m_secondWidget.m_scaleFactor = value;
                base.ScaleFactor = value;
            }
            get { return base.ScaleFactor; }
        }

        public override Point SavedLocation
        {
            set
            {
                base.SavedLocation = value;
                m_secondWidget.m_location = value;
            }

            get { return base.SavedLocation; }
        }
#endregion
        
        /// <summary>
        /// Each slider clips itself to its segments, and the whole 2D control is then given a plain
        /// rectangle from its Bounds.
        /// </summary>
        public override void SetRegion()
        {
            for (int i = 0; i < m_sliders.Count; i++)
                m_sliders[i].SetRegion();
            this.Region = new Region(this.Bounds);
        }

        public override void UpdateState(bool mustUpdate)
        {
            for (int i = 0; i < m_sliders.Count; i++)
                m_sliders[i].UpdateState(mustUpdate);
            m_field.Refresh();
        }

        /// <summary>
        /// Only the refresh path does anything: it re-applies the current flip state to both axes.
        /// A real toggle (onlyUpdate false) is ignored, and the method always returns false.
        /// </summary>
        public override bool Flip(bool onlyUpdate)
        {
            if (onlyUpdate)
            {
                FlipPart(true, true);
                FlipPart(false, true);
                return false;
            }
            return false;
        }

        public void ClearTraces()
        {
            m_field.ClearTraces();
        }

        /// <summary>
        /// The condition is col XOR FlipXY. With no XY flip, col=true selects slider 0. After an XY
        /// flip, col=true selects slider 1. The field bitmap is then rebuilt to match.
        /// </summary>
        public void FlipPart(bool col, bool onlyUpdate)
        {
            if ((col && !FlipXY) || (FlipXY && !col))
              m_sliders[0].Flip(onlyUpdate);
            else
                m_sliders[1].Flip(onlyUpdate);
            m_field.ReCreateBmp();
        }

        /// <summary>
        /// Toggles the swap in both models, then rebuilds the field bitmap, the table placement and
        /// the region in that order, so the region is worked out from the new layout.
        /// </summary>
        public void MakeFlipXY()
        {
            FlipXY = !FlipXY;

            m_field.ReCreateBmp();
            UpdateLayOut();
            SetRegion();
        }

        /// <summary>
        /// Takes the sliders and labels out of the table first, so that adding them again cannot
        /// leave a control in two cells. The field at (1,1) stays where it is.
        /// </summary>
        public void UpdateLayOut()
        {
            SuspendLayout();

            for (int i = 0; i < m_sliders.Count; i++)
            {
                if (m_tableLayoutPanel.Controls.Contains(m_sliders[i]))
                    m_tableLayoutPanel.Controls.Remove(m_sliders[i]);
            }

            if (m_tableLayoutPanel.Controls.Contains(pbXAxisLabel))
                m_tableLayoutPanel.Controls.Remove(pbXAxisLabel);

            if (m_tableLayoutPanel.Controls.Contains(pbYAxisLabel))
                m_tableLayoutPanel.Controls.Remove(pbYAxisLabel);


            // When flipped, the first slider moves to the left column and is turned 90°, and the
            // second moves under the field and lies flat.
            if (FlipXY)
            {
                m_tableLayoutPanel.Controls.Add(m_sliders[1], 1, 2);
                m_tableLayoutPanel.Controls.Add(m_sliders[0], 0, 1);
                m_sliders[0].RotateWidget(90);
                m_sliders[1].RotateWidget(0);
            }
            else
            {
                m_tableLayoutPanel.Controls.Add(m_sliders[0], 1, 2);
                m_tableLayoutPanel.Controls.Add(m_sliders[1], 0, 1);
                m_sliders[0].RotateWidget(0);
                m_sliders[1].RotateWidget(90);
            }
      
            // Axis labels are made only for a trackpad gesture. The column-axis text turned 90°
            // goes at (2,2) and the row-axis text at (0,0). Otherwise the labels removed above
            // stay out of the table.
            var tp1 = m_sliders[0].Widget as CyTouchPad;
            if (tp1 != null && tp1.IsTrackpadGesture)
            {
                pbXAxisLabel = CreateAxisLabel(((CyTuningProperties)(tp1.m_propsCols)).ApiResolution.ToString(), 90);
                pbXAxisLabel.Cursor = CyGuiHelper.GetCustomCursor(QuameRaResources.openhand);
                pbYAxisLabel = CreateAxisLabel(((CyTuningProperties)(tp1.m_propsRows)).ApiResolution.ToString(), 0);
                pbYAxisLabel.Cursor = CyGuiHelper.GetCustomCursor(QuameRaResources.openhand);

                m_tableLayoutPanel.Controls.Add(pbXAxisLabel, 2, 2);
                m_tableLayoutPanel.Controls.Add(pbYAxisLabel, 0, 0);
            }

            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Each axis's width per sensor is its resolution divided by its sensor count, using
        /// integer division, and the result is larger ÷ smaller. With 200/10 = 20 and 100/10 = 10,
        /// k = 2. With 105/10 and 100/10, both are 10 and k = 1. A zero count or a zero smaller
        /// width gives 1.
        /// </summary>
        public static double GetSensorWidthCoefficient(int colResolution, int rowResolution, int colSensorCount, int rowSensorCount)
        {
            double k = 1.0;
            if (colSensorCount > 0 && rowSensorCount > 0)
            {
                double xWidthF = colResolution / colSensorCount;
                double yWidthF = rowResolution / rowSensorCount;
                
                if (yWidthF > 0 && xWidthF > yWidthF)
                    k = xWidthF / yWidthF;

                else if (xWidthF > 0 && yWidthF > xWidthF)
                {
                    k = yWidthF / xWidthF;
                }
            }

            return k;
        }

        /// <summary>
        /// Builds the 3×3 grid that fills the control and grows or shrinks with its content. The
        /// cell indexes used by the constructor and UpdateLayOut refer to this grid.
        /// </summary>
        private void InitializeTableLayoutPanel()
        {
            m_tableLayoutPanel = new TableLayoutPanel();
            SuspendLayout();
            m_tableLayoutPanel.AutoSize = true;
            m_tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_tableLayoutPanel.Dock = DockStyle.Fill;
            m_tableLayoutPanel.Location = new Point(0, 0);
            m_tableLayoutPanel.Size = new Size(6, 6);
            m_tableLayoutPanel.ColumnCount = 3;
            m_tableLayoutPanel.RowCount = 3;
            m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            m_tableLayoutPanel.RowStyles.Add(new RowStyle());
            Controls.Add(m_tableLayoutPanel);
            ResumeLayout(false);
            PerformLayout();
        }
        


        /// <summary>
        /// Renders the text into a bitmap, so a label turned 90° reads vertically. For 90 and 180
        /// the bitmap's width and height are swapped from the measured text. The origin is moved to
        /// the bitmap centre before rotating, and the text is drawn offset by half its measured
        /// size, so it stays centred after rotation. The PictureBox auto-sizes to the bitmap.
        /// </summary>
        private PictureBox CreateAxisLabel(string labelText, int rotateAngle)
        {
            Font f = new Font(SystemFonts.StatusFont, FontStyle.Regular);
            Size s = TextRenderer.MeasureText(labelText, f);
            Bitmap bitmap;

            var pictureBox = new PictureBox();
            if (rotateAngle == 90 || rotateAngle == 180)
            {
                bitmap = new Bitmap(s.Height, s.Width);
                pictureBox.Anchor = AnchorStyles.Left;
            }
            else
            {
                bitmap = new Bitmap(s.Width, s.Height);
                pictureBox.Anchor = AnchorStyles.Bottom;
            }

            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Transparent);
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                g.TranslateTransform(bitmap.Width / 2, bitmap.Height / 2);
                g.RotateTransform(rotateAngle);

                g.DrawString(labelText, f, Brushes.Black, -(s.Width / 2), -(s.Height / 2));
                g.ResetTransform();
            }

            pictureBox.Image = bitmap;
            pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;

            return pictureBox;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. The zero size is fine because the table's AutoSize sets the real size.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Cursor = Cursors.Default;
            this.Name = "Cy2DControl";
            this.Size = new Size(0, 0);
            this.ResumeLayout(false);
        }
    }
}
