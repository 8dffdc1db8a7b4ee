/*
 * Shows a marquee progress window with no control box, minimize, maximize or help button, so the
 * user cannot close or cancel it. CloseDialog is the way to dismiss it, and it can be called from
 * a non-UI thread.
 */
using System;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;

namespace NorleNo.Gde.ComponentUpdateTool
{
    public partial class CyCompNonCancelableProgressForm : CyDialog, ICyProgressBar
    {
        public CyCompNonCancelableProgressForm()
        {
            InitializeComponent();
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            DoubleBuffered = false;

            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            HelpButton = false;

            m_progressBar.Style =  ProgressBarStyle.Marquee;
        }

        public void CloseDialog()
        {
            CyApp app = CyApp.GetCurrentApp();
            // When the app reports InvokeRequired, Close is marshalled through the app, and
            // EndInvoke blocks the caller until Close has run.
            if (app.InvokeRequired)
            {
                IAsyncResult ar = app.BeginInvoke(new MethodInvoker(Close));
                app.EndInvoke(ar);
            }
            else
            {
                Close();   
            }
        }
    }
}
