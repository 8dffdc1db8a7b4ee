/*
 * Shows a two-dimensional touch widget as a 3 by 3 table: a touch field in the centre cell, one
 * linear slider along the bottom, one along the left edge, and optional axis value labels in
 * opposite corners. Both sliders are built from the same widget, and their segments are merged
 * into this control's Segments collection. FlipXY is stored on the widget and decides which slider
 * sits on which edge and how each is rotated. UpdateLayout re-places every child from that flag
 * and ShowAxesLabels. Each flip redraws the field bitmap, lays out again and resets the region, in
 * that order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

namespace CapSense.Tuner
{
    public class Cy2DControl : CyWidgetControl
    {
        /// <summary>
        /// Index 0 is the column slider and index 1 the row slider; the methods below index them
        /// directly, and the list only ever holds these two.
        /// </summary>
        private readonly List<CyLinearSliderControl> m_sliders;
        private readonly CyTouchField m_field;

        private TableLayoutPanel m_tableLayoutPanel;
        private PictureBox m_pbXAxisLabel;
        private PictureBox m_pbYAxisLabel;
        private IContainer components;

        #region Initialize

        /// <summary>
        /// Uses the parameterless base constructor and assigns Widget afterwards, so the widget is
        /// set before the touch field and sliders are created from it.
        /// </summary>
        public Cy2DControl(CyWidget widget) :
            base()
        {
            this.InitializeComponent();
            this.Widget = widget;

            // create supported user controls
            m_field = new CyTouchField(widget);
            m_field.Dock = DockStyle.Fill;

            // create layout container
            m_tableLayoutPanel = new TableLayoutPanel();

            // suspend layout
            SuspendLayout();

            // configure container
            m_tableLayoutPanel.AutoSize = true;
            m_tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_tableLayoutPanel.Dock = DockStyle.Fill;
            m_tableLayoutPanel.Location = new Point(0, 0);
            m_tableLayoutPanel.Size = new Size(6, 6);
            m_tableLayoutPanel.ColumnCount = 3;
            m_tableLayoutPanel.RowCount = 3;
            m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            // add container to user control
            Controls.Add(m_tableLayoutPanel);

            // resume layout
            ResumeLayout(false);
            PerformLayout();

            // The touch field takes the centre cell; sliders and labels fill the surrounding cells
            // in UpdateLayout.
            m_tableLayoutPanel.Controls.Add(m_field, 1, 1);    // column, row

            int sensor0Count = 0;
            int sensor1Start = 270;

            m_sliders = new List<CyLinearSliderControl>();
            m_sliders.Add(new CyLinearSliderControl(widget, CyEElectrodeKind.Column, sensor0Count));
            m_sliders.Add(new CyLinearSliderControl(widget, CyEElectrodeKind.Row, sensor1Start));

            // Unify segments in one collection to make easy them to select from widget control level.
            foreach (CyLinearSliderControl item in m_sliders)
            {
                Segments.AddRange(item.Segments);
            }

            // Runs last because it indexes m_sliders, which is filled only just above.
            UpdateLayout();
        }

        #endregion

        #region Properties

        public CyTouchField TouchField
        {
            get { return m_field; }
        }

        /// <summary>
        /// Reads and writes the widget's flag directly, so the swap state is kept on the widget.
        /// </summary>
        public bool FlipXY
        {
            get { return Widget.FlippedXY; }
            set { Widget.FlippedXY = value; }
        }

        /// <summary>
        /// Read only by UpdateLayout, so a change takes effect at the next layout pass.
        /// </summary>
        public bool ShowAxesLabels { get; set; }

        public override float ScaleFactor
        {
            get { return Widget.ScaleFactor; }

            // Writes both the widget's scale and the base control's scale, so the two stay equal.
            set
            {
                Widget.ScaleFactor = value;
                base.ScaleFactor = value;
            }
        }

        #endregion

        public override void SetRegion()
        {
            // Each slider recomputes its own region before this control's region is reset.
            for (int i = 0; i < m_sliders.Count; i++)
            {
                m_sliders[i].SetRegion();
            }

            // Because controls are positioned automatically we set region to full control size
            Region = new Region(Bounds);
        }

        /// <summary>
        /// Passes the update to both sliders, then redraws the touch field.
        /// </summary>
        public override void UpdateState(bool mustUpdate)
        {
            for (int i = 0; i < m_sliders.Count; i++)
            {
                m_sliders[i].UpdateState(mustUpdate);
            }
            m_field.Refresh();
        }

        /// <summary>
        /// Only the update path does work, reapplying the flip to both axes through FlipPart; both
        /// paths return false.
        /// </summary>
        public override bool Flip(bool onlyUpdate)
        {
            if (onlyUpdate)
            {
                FlipPart(true, true);
                FlipPart(false, true);

                return false;
            }
            else
            {
                return false;
            }
        }

        public void FlipPart(bool col, bool onlyUpdate)
        {
            // Picks slider 0 when col differs from FlipXY. Unswapped, a column request goes to
            // slider 0; swapped, it goes to slider 1, because the sliders have traded edges.
            if ((col && !FlipXY) || (FlipXY && !col))
            {
                m_sliders[0].Flip(onlyUpdate);
            }
            else
            {
                m_sliders[1].Flip(onlyUpdate);
            }

            // The field bitmap is rebuilt without swapping its dimensions, then layout and region
            // are redone for the flipped slider.
            m_field.ReCreateBmp(false);

            UpdateLayout();
            SetRegion();
        }

        public void MakeFlipXY()
        {
            // The setter writes Widget.FlippedXY, so UpdateLayout below reads the new value.
            FlipXY = !FlipXY;

            // The sliders trade angles along with their edges.
            int tmp = m_sliders[0].Angle;
            m_sliders[0].Angle = m_sliders[1].Angle;
            m_sliders[1].Angle = tmp;

            // true - flip width and height to update bitmap
            m_field.ReCreateBmp(true);

            UpdateLayout();
            SetRegion();
        }

        #region Helpers

        public void UpdateLayout()
        {
            // Every slider and label is removed before being added back, so no control ends up in
            // two cells after a swap.
            SuspendLayout();

            // remove sliders
            for (int i = 0; i < m_sliders.Count; i++)
            {
                if (m_tableLayoutPanel.Controls.Contains(m_sliders[i]))
                {
                    m_tableLayoutPanel.Controls.Remove(m_sliders[i]);
                }
            }

            // remove axes labels
            if (m_tableLayoutPanel.Controls.Contains(m_pbXAxisLabel)) {
                m_tableLayoutPanel.Controls.Remove(m_pbXAxisLabel);
            }
            if (m_tableLayoutPanel.Controls.Contains(m_pbYAxisLabel)) {
                m_tableLayoutPanel.Controls.Remove(m_pbYAxisLabel);
            }

            // add sliders
            if (FlipXY)
            {
                // Swapped: slider 1 runs along the bottom at 0 degrees and slider 0 stands on the
                // left, turned 270 degrees.
                m_tableLayoutPanel.Controls.Add(m_sliders[1], 1, 2);
                m_tableLayoutPanel.Controls.Add(m_sliders[0], 0, 1);
                
                m_sliders[0].RotateWidget(270);
                m_sliders[1].RotateWidget(0);
            }
            else
            {
                // Default: slider 0 runs along the bottom at 0 degrees and slider 1 stands on the
                // left, turned 270 degrees.
                m_tableLayoutPanel.Controls.Add(m_sliders[0], 1, 2);
                m_tableLayoutPanel.Controls.Add(m_sliders[1], 0, 1);

                m_sliders[0].RotateWidget(0);
                m_sliders[1].RotateWidget(270);
            }

            // add axes labels
            if (ShowAxesLabels) {
                // Both label texts come from slider 0's widget properties. New picture boxes are
                // made on each pass: the X label is turned 90 degrees into the bottom-right cell,
                // and the Y label sits unturned in the top-left cell.
                string labelText;

                labelText = m_sliders[0].Widget.Properties.MaxXPosition.ToString();
                m_pbXAxisLabel = CreateAxisLabel(labelText, 90);

                labelText = m_sliders[0].Widget.Properties.MaxYPosition.ToString();
                m_pbYAxisLabel = CreateAxisLabel(labelText, 0);

                m_tableLayoutPanel.Controls.Add(m_pbXAxisLabel, 2, 2);
                m_tableLayoutPanel.Controls.Add(m_pbYAxisLabel, 0, 0);
            }

            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Updates sensor width to achieve more accurate position as X or Y resolution is greater than sensor count.
        /// </summary>
        /// <returns>True if sensor width was changed, false otherwise.</returns>
        public bool UpdateSensorWidth()
        {
            // For now we support width adjustment only for CSD 2D widget.
            if (m_sliders[0].Widget.Type == CyEWidgetType.LinearSlider && m_sliders[1].Widget.Type == CyEWidgetType.LinearSlider)
            {
                // Column resolution is read from slider 0's widget and row resolution from slider
                // 1's.
                int cols = m_sliders[0].Widget.Properties.MaxXPosition;
                int rows = m_sliders[1].Widget.Properties.MaxYPosition;

                int colSensors = m_sliders[0].Sensors.Count;
                int rowSensors = m_sliders[1].Sensors.Count;

                double coef = GetSensorWidthCoefficient(cols, rows, colSensors, rowSensors);
                coef = coef * m_sliders[0].Widget.ScaleFactor;

                // Example: resolutions 100 and 50 over 5 sensors each give steps of 20 and 10 per
                // sensor, so the coefficient is 2 and, at scale 1, the width is 100.
                ushort baseValue = (ushort)Math.Round(50d * coef);

                // The slider picked by the larger raw resolution gets the computed width and the
                // other keeps 50. In the example above rows 50 do not exceed cols 100, so slider
                // 0's segments become 100 wide.
                int segBaseIdx = rows > cols ? 1 : 0;
                int segCurIdx = segBaseIdx > 0 ? 0 : 1;

                foreach (CySensorControl segment in m_sliders[segCurIdx].Segments)
                {
                    segment.SensorWidth = 50;
                }
                foreach (CySensorControl segment in m_sliders[segBaseIdx].Segments)
                {
                    segment.SensorWidth = baseValue;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Calculates coefficient which can be used to recalculate sensor width to improve position resolution.
        /// </summary>
        /// <param name="colResolution">The number of allowed values in a column.</param>
        /// <param name="rowResolution">The number of allowed values in a row.</param>
        /// <param name="colSensorCount">The number of sensors in a column.</param>
        /// <param name="rowSensorCount">The number of sensors in a row.</param>
        public static double GetSensorWidthCoefficient(int colResolution, int rowResolution, int colSensorCount, int rowSensorCount)
        {
            // Stays 1 when either sensor count is zero or negative, when the steps per sensor are
            // equal, or when the smaller step is not positive.
            double coef = 1;
            if ((colSensorCount > 0) && (rowSensorCount > 0))
            {
                double rx = (double)colResolution / colSensorCount;
                double ry = (double)rowResolution / rowSensorCount;

                // Divides the larger step per sensor by the smaller one, so the result is never
                // below 1; 120 over 6 and 40 over 4 give steps of 20 and 10, so the coefficient is
                // 2.
                if (ry > 0 && rx > ry)
                {
                    coef = rx / ry;
                }
                else if (rx > 0 && ry > rx)
                {
                    coef = ry / rx;
                }
            }

            return coef;
        }

        /// <summary>
        /// Create control which contains bitmap with Resolution text aligned accordingly with rotateAngle.
        /// </summary>
        private static PictureBox CreateAxisLabel(string labelText, int rotateAngle) {
            PictureBox pbLabel = new PictureBox();

            using (Font font = new Font(SystemFonts.StatusFont, FontStyle.Regular)) {
                Size textSize = TextRenderer.MeasureText(labelText, font);
                // For 90 and 180 degrees the bitmap swaps width and height, taking the text height
                // as its width.
                var tmpBmp = new Bitmap(rotateAngle == 90 || rotateAngle == 180 ? textSize.Height : textSize.Width, rotateAngle == 90 || rotateAngle == 180 ? textSize.Width : textSize.Height);

                // Turned labels hug the left edge of their cell; unturned ones hug the bottom.
                pbLabel.Anchor = rotateAngle == 90 || rotateAngle == 180 ? AnchorStyles.Left : AnchorStyles.Bottom;

                using (var gfx = Graphics.FromImage(tmpBmp)) {
                    gfx.Clear(Color.Transparent);
                    gfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    // Rotating about the bitmap centre and drawing at minus half the text size
                    // keeps the text centred after rotation.
                    gfx.TranslateTransform(tmpBmp.Width / 2, tmpBmp.Height / 2);
                    gfx.RotateTransform(rotateAngle);
                    gfx.DrawString(labelText, font, Brushes.Black, -(textSize.Width / 2), -(textSize.Height / 2));
                    gfx.ResetTransform();
                }

                // The picture box keeps the bitmap; the using block releases only the font.
                pbLabel.Image = tmpBmp;
                // AutoSize sizes the box to the label bitmap.
                pbLabel.SizeMode = PictureBoxSizeMode.AutoSize;
            }

            return pbLabel;
        }

        #endregion

        #region Misc

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container, if one exists, before the base disposal.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Cy2DControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Name = "Cy2DControl";
            this.Size = new Size(0, 0);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
