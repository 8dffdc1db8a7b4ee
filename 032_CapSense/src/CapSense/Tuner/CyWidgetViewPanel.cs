using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense.Tuner
{
    /// <summary>
    /// Lays out one group box per widget in a single-column table; each box holds an icon with the
    /// widget name and a flow panel of that widget's frames.
    /// </summary>
    public class CyWidgetViewPanel : TableLayoutPanel
    {
        #region Fields

        // Field to store widget frame control elements
        private List<CyWidgetFrameControl> m_frameControls;

        // Default visibility for control frames
        private bool m_controlsDefaultVisibility = false;

        #endregion // Fields

        #region Constructors

        public CyWidgetViewPanel(bool controlsDefaultVisibility)
        {
            AutoScroll = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_controlsDefaultVisibility = controlsDefaultVisibility;
        }

        public CyWidgetViewPanel(List<CyWidgetFrameControl> frameControls, bool controlsDefaultVisibility)
            : this(controlsDefaultVisibility)
        {
            WidgetFrameControls = frameControls;
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Acts on the frame's grandparent, which is the group box once SetWidgetFrameControls has
        /// put the frame in a flow panel, so the whole widget group is shown or hidden.
        /// </summary>
        public void SetVisibility(CyWidgetFrameControl frameControl, bool isVisible)
        {
            frameControl.Parent.Parent.Visible = isVisible;
        }

        public bool GetVisibility(CyWidgetFrameControl frameControl)
        {
            return frameControl.Parent.Parent.Visible;
        }

        #endregion // Methods

        #region Properties

        public List<CyWidgetFrameControl> WidgetFrameControls
        {
            get { return m_frameControls; }
            set
            {
                m_frameControls = value;
                SetWidgetFrameControls();
            }
        }

        #endregion // Properties

        #region Private methods

        private void SetWidgetFrameControls()
        {
            string previousName = string.Empty;
            FlowLayoutPanel flowPanel = null;
            int row = 0;

            SuspendLayout();
            // Every assignment rebuilds the table from row 0, removing the group boxes of the
            // previous list.
            Controls.Clear();

            foreach (CyWidgetFrameControl frameControl in m_frameControls)
            {
                string widgetName = frameControl.WidgetControl.Widget.Name;
                // A group starts only at a visible frame whose widget name differs from the
                // previous group's, so one widget's frames must be adjacent in the list; a frame
                // that is not visible joins the current flow panel, if there is one.
                if (previousName != widgetName && frameControl.Visible)
                {
                    GroupBox groupBox = new GroupBox();
                    groupBox.AutoSize = true;
                    groupBox.Dock = DockStyle.Top;
                    groupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    groupBox.Padding = new Padding(3, 10, 3, 3);
                    groupBox.Visible = m_controlsDefaultVisibility;
                    frameControl.Parent = groupBox;

                    Panel icon = GetGroupBoxIcon(frameControl.WidgetControl.WidgetType, widgetName);
                    groupBox.Name = widgetName;
                    icon.Top = groupBox.Top;
                    icon.Left = groupBox.Left + 10;
                    groupBox.Controls.Add(icon);

                    Label diagonalLabel = null;
                    if (frameControl.WidgetControl.WidgetType == CyEWidgetType.Touchpad)
                    {
                        diagonalLabel = new Label();
                        diagonalLabel.Text = CyTunerConst.WIDGET_DIAGONAL_TEXT;
                        diagonalLabel.Top = icon.Bottom + 5;
                        diagonalLabel.Left = icon.Left;
                        diagonalLabel.AutoSize = true;
                        diagonalLabel.Font = new Font(icon.Font, FontStyle.Regular);
                        groupBox.Controls.Add(diagonalLabel);
                    }

                    flowPanel = new FlowLayoutPanel();
                    flowPanel.AutoSize = true;
                    // In a touchpad group the flow panel is placed by hand below the diagonal
                    // label (label bottom + 3) instead of filling the box.
                    if (diagonalLabel != null)
                    {
                        flowPanel.Top = diagonalLabel.Bottom + 3;
                        flowPanel.Left = groupBox.Left + 5;
                    }
                    else
                    {
                        flowPanel.Dock = DockStyle.Fill;
                    }
                    groupBox.Controls.Add(flowPanel);

                    Controls.Add(groupBox, 0, row++);
                    previousName = widgetName;
                }

                if (flowPanel != null)
                {
                    flowPanel.SuspendLayout();
                    flowPanel.Controls.Add(frameControl);
                    flowPanel.ResumeLayout();
                }
                // Shows the frame's group box, whatever default visibility the box was created
                // with.
                SetVisibility(frameControl, true);
            }

            ResumeLayout();
        }

        private static Panel GetGroupBoxIcon(CyEWidgetType widgetType, string widgetName)
        {
            Bitmap image = null;
            switch (widgetType)
            {
                case CyEWidgetType.Button:
                    image = TunerImages.Button;
                    break;
                case CyEWidgetType.LinearSlider:
                    image = TunerImages.LinearSlider;
                    break;
                case CyEWidgetType.RadialSlider:
#if !CAPSENSE_P4_V3_0
                case CyEWidgetType.EncoderDial:
#endif
                    image = TunerImages.RadialSlider;
                    break;
                case CyEWidgetType.Touchpad:
                    image = TunerImages.Touchpad;
                    break;
                case CyEWidgetType.MatrixButtons:
                    image = TunerImages.MatrixButtons;
                    break;
                case CyEWidgetType.Proximity:
                    image = TunerImages.Proximity;
                    break;
            }

            PictureBox pictureBox = new PictureBox();
            pictureBox.Image = image;
            // Every widget type that reaches here needs a case above; any other leaves image null,
            // and this line throws.
            pictureBox.Size = image.Size;

            Label nameLabel = new Label();
            nameLabel.Text = widgetName;
            nameLabel.AutoSize = true;
            nameLabel.Location = new Point(pictureBox.Left + pictureBox.Width, pictureBox.Top);

            int textWidth = TextRenderer.MeasureText(nameLabel.Text, nameLabel.Font).Width;

            Panel panel = new Panel();
            // Width is image plus measured text plus 5, e.g. 24 + 60 + 5 = 89; height is the
            // taller of image and label.
            panel.Size = new Size(pictureBox.Width + textWidth + 5, Math.Max(pictureBox.Height, nameLabel.Height));
            panel.Controls.Add(pictureBox);
            panel.Controls.Add(nameLabel);
            return panel;
        }

        #endregion // Private methods
    }
}
