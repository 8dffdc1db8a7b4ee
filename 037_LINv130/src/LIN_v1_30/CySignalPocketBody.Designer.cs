using System.Windows.Forms;

namespace LIN_v5_0
{
    public class CySignalPocketBody : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public CySignalPocketBody()
        {
            InitializeComponent();

            SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer |
                ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void WndProc(ref System.Windows.Forms.Message message)
        {
            switch(message.Msg)
            {
                // Scrolling messages
                case 0x0114: // Horizontal scroll.
                case 0x0115: // Vertical scroll.
                case 0x020A: // Mouse wheel.
                {
                    Invalidate(); // Causes to redraw the control.
                }
                break;
            }

            base.WndProc(ref message);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SignalPocketBody
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.DoubleBuffered = true;
            this.Name = "SignalPocketBody";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
