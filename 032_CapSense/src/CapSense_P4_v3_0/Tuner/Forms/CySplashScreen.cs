/*
 * Shows a borderless splash window while the tuner starts, lets callers update its status text,
 * and removes it on request. Under Mono the form is created and shown on the caller's thread.
 * Otherwise a background STA thread creates it and runs it modally, so it has its own message
 * loop. The static m_form and m_splashThread are shared between that thread and callers:
 * SetMessage and CloseSplashScreen reach the form only through m_form, and closing resets both
 * fields to null so ShowSplashScreen can run again.
 */
namespace CapSense_P4_v3_0.Tuner.Forms
{
    using System;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    public static class CySplashScreen
    {
        private static CySplashScreenForm m_form;
        
        private static Thread m_splashThread;

        public static void ShowSplashScreen()
        {
            // Both fields must be null, so a second call while a splash exists does nothing; a
            // non-null Mono.Runtime type identifies the Mono runtime.
            if (m_splashThread == null && m_form == null && Type.GetType("Mono.Runtime") != null)
            {
                // Mono's Windows Forms and GDI+ are not safe for a second UI thread: there the
                // splash shows on the caller's thread.
                m_form = new CySplashScreenForm();
                m_form.Show();
                // Refresh paints the form synchronously, so it appears even if the caller does not
                // return to a message loop for a while.
                m_form.Refresh();
            }
            else if (m_splashThread == null && m_form == null)
            {
                m_splashThread = new Thread(_showSplashScreen);
                // A background thread cannot keep the process alive if the splash is never closed.
                m_splashThread.IsBackground = true;
                // Windows Forms needs a single-threaded apartment on any thread that owns windows.
                m_splashThread.SetApartmentState(ApartmentState.STA);
                m_splashThread.Name = "Splash Screen";
                m_splashThread.Start();
            }
        }

        public static void SetMessage(string text)
        {
            // The local copy keeps the null check and the call on the same reference, even if the
            // splash thread nulls m_form in between; a message sent before the splash thread has
            // assigned m_form is dropped.
            var temp = m_form;
            if (temp != null)
            {
                temp.SetText(text);
            }
        }

       public static void CloseSplashScreen()
        {
            if (m_form != null)
            {
                // True when the caller is not the thread that created the form's handle, which is
                // the case for the threaded path.
                if (m_form.InvokeRequired)
                {
                    // The disposal is queued on the splash thread, and the caller blocks until
                    // that delegate has run, so the window is gone when this method returns.
                    IAsyncResult asyncResult = m_form.BeginInvoke(new MethodInvoker(_closeSplashScreen));
                    using (var waitHandle = asyncResult.AsyncWaitHandle)
                    {
                        waitHandle.WaitOne();
                    }
                }
                else
                {
                    // On the Mono path the form belongs to the caller's thread, so it is disposed
                    // directly.
                    _closeSplashScreen();
                }
            }
        }

        private static void _showSplashScreen()
        {
            m_form = new CySplashScreenForm();
            // ShowDialog blocks this thread and pumps its messages; the constructor runs here too,
            // so the form's handle belongs to this thread.
            m_form.ShowDialog();
        }

        private static void _closeSplashScreen()
        {
            if (m_form != null)
            {
                m_form.Dispose();
                m_form = null;
                // Clearing both fields lets a later ShowSplashScreen create a fresh splash.
                m_splashThread = null;
            }
        }
    }

    /// <summary>
    /// The splash window itself; its constructor overrides most of the designer settings made in
    /// InitializeComponent.
    /// </summary>
    public class CySplashScreenForm : Form
    {
        #region fields

        private System.ComponentModel.IContainer components;
        private Label m_lblStatus;

        #endregion

        #region ctors

        public CySplashScreenForm()
        {
            this.InitializeComponent();
            this.Icon = Tuner.TunerResources.capsense_tuner;
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ControlBox = false;
            this.DoubleBuffered = false;
            this.BackColor = SystemColors.ControlDark;

            this.BackgroundImage = Tuner.TunerResources.splash_screen;
            // The window takes the background image's size, replacing the designer's 457 by 295
            // client size.
            this.Size = this.BackgroundImage.Size;
            
            this.m_lblStatus.Text = String.Empty;
            this.m_lblStatus.AutoSize = true;
            this.m_lblStatus.BackColor = Color.Transparent;
            this.m_lblStatus.ForeColor = Color.White;
            this.m_lblStatus.Left = 10;
            // The label sits 10 pixels from the left and 10 from the bottom: for a 295-pixel-tall
            // image and a 13-pixel label, Top = 295 - 13 - 10 = 272.
            this.m_lblStatus.Top = this.Size.Height - m_lblStatus.Height - m_lblStatus.Left;
            
            // Creating the handle now lets InvokeRequired and BeginInvoke work before the form is
            // shown, from the thread that runs this constructor.
            this.CreateHandle();
        }

        #endregion

        #region methods

        /// <summary>
        ///  Changes label text
        /// </summary>
        /// <param name="text">message</param>
        public void SetText(String text)
        {
            if (this.InvokeRequired)
            {
                // Re-enters SetText on the form's thread without waiting for it to run.
                this.BeginInvoke(new Action<String>(this.SetText), text);
                return;
            }
            this.m_lblStatus.Text = text;
        }

        /// <summary>
        /// Refuses to close a form
        /// </summary>
        /// <param name="e">Information about event</param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // User attempts such as Alt+F4 are cancelled; closes for other reasons pass through.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Overrides the dispose method of the Windows.Form
        /// </summary>
        /// <param name="disposing">bool to select if it is needed to dispose the component</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CySplashScreenForm));
            this.m_lblStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_lblStatus
            // 
            this.m_lblStatus.AutoSize = true;
            this.m_lblStatus.BackColor = System.Drawing.Color.Transparent;
            this.m_lblStatus.ForeColor = System.Drawing.Color.White;
            this.m_lblStatus.Location = new System.Drawing.Point(11, 271);
            this.m_lblStatus.Name = "m_lblStatus";
            this.m_lblStatus.Size = new System.Drawing.Size(35, 13);
            this.m_lblStatus.TabIndex = 0;
            this.m_lblStatus.Text = "label1";
            // 
            // CySplashScreenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::CapSense_P4_v3_0.Tuner.TunerResources.splash_screen;
            this.ClientSize = new System.Drawing.Size(457, 295);
            this.Controls.Add(this.m_lblStatus);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CySplashScreenForm";
            this.Text = "cysplashform";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
