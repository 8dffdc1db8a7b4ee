/*
 * Hosts any Windows Forms control inside a widget control. The constructor stores the hosted
 * control, points the base CustomWidgetControl at this instance and adds a sized panel.
 * OwnCustomControl later moves the hosted control into that panel. The overrides for rotation,
 * flipping, region and segments do nothing, and Flip returns false, so those calls leave this
 * widget unchanged.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CapSense.Tuner.Controls
{
    public class CyCustomWidgetControl : CyWidgetControl
    {
        public Panel m_panel;

        /// <summary>
        /// Gets or sets the hosted custom control.
        /// </summary>
        public Control CustomControl { get; set; }

        /// <summary>
        /// Creates custom widget control.
        /// </summary>
        /// <param name="widget">CyWidget.</param>
        /// <param name="customControl">Control.</param>
        public CyCustomWidgetControl(CyWidget widget, Control customControl)
            : base(widget)
        {
            this.CustomControl = customControl;
            this.CustomWidgetControl = this;

            // The panel grows by 20 pixels for each column and row over a fixed base; 3 columns
            // and 2 rows give 260 by 160.
            int width = widget.ColumnCount * 20 + 200;
            int height = widget.RowCount * 20 + 120;

            // create position display panel
            m_panel = new Panel();

            m_panel.Size = new Size(width, height);
            Controls.Add(m_panel);
        }

        public override void OwnCustomControl()
        {
            m_panel.Controls.Add(CustomWidgetControl.CustomControl);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        public override void SetRegion()
        {
        }

        public override void RotateWidget(int angle)
        {
        }

        public override bool Flip(bool onlyUpdate)
        {
            return false;
        }

        public override void RotateWidgetAddToAngle(int angle)
        {
        }

        protected override void AddSegmentsToPanel()
        {
        }

        #region Methods

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CyCustomWidgetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 13F);
            this.Name = "CyCustomWidgetControl";
            this.Size = new Size(0, 0);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
