using System;
using System.Threading;
using CapSense.Tuner.Forms;

namespace CapSense.Tuner.Utils
{
    /// <summary>
    /// Splash screen implementation.
    /// </summary>
    public class CySplashScreen
    {
        /// <summary>
        /// Splash screen thread.
        /// </summary>
        private Thread m_splashThread;

        /// <summary>
        /// Splash screen form instance.
        /// </summary>
        private CySplashScreenForm m_form;

        /// <summary>
        /// Show splash screen form.
        /// </summary>
        public void ShowSplashScreen()
        {
            // A second call while the thread reference is set does nothing, so only one splash
            // screen runs at a time.
            if (m_splashThread == null && m_form == null && Type.GetType("Mono.Runtime") != null)
            {
                // Mono's Windows Forms and GDI+ are not safe for a second UI thread: there the
                // splash shows on the caller's thread.
                m_form = new CySplashScreenForm();
                m_form.Show();
                m_form.Refresh();
            }
            else if (m_splashThread == null && m_form == null)
            {
                m_splashThread = new Thread(_showSplashScreen);
                // As a background thread the splash does not keep the process alive if the main
                // window exits first.
                m_splashThread.IsBackground = true;
                // Windows Forms needs a single-threaded apartment on the thread that shows the
                // form.
                m_splashThread.SetApartmentState(ApartmentState.STA);
                m_splashThread.Name = "Splash Screen";
                m_splashThread.Start();
            }
        }

        /// <summary>
        /// Update message in splash screen form.
        /// </summary>
        /// <param name="msg">New message.</param>
        public void SetMessage(string msg)
        {
            // Before the splash thread has created the form, messages are dropped.
            if (m_form != null)
            {
                if (m_form.InvokeRequired)
                {
                    // The form lives on the splash thread, so calls from other threads must go
                    // through BeginInvoke.
                    m_form.BeginInvoke(new Action<string>(m_form.SetStatusMessage), msg);
                }
                else
                {
                    m_form.SetStatusMessage(msg);
                }
            }
        }

        /// <summary>
        /// Close splash screen form.
        /// </summary>
        public void CloseSplashScreen()
        {
            if (m_form != null)
            {
                if (m_form.InvokeRequired)
                {
                    // Waits until the form is really disposed on its own thread before returning
                    // to the caller.
                    var iar = m_form.BeginInvoke(new Action(_closeSplashScreen));
                    using (var handle = iar.AsyncWaitHandle)
                    {
                        handle.WaitOne();
                    }
                }
                else
                {
                    _closeSplashScreen();
                }
            }
        }

        /// <summary>
        /// Show splash screen form.
        /// </summary>
        private void _showSplashScreen()
        {
            m_form = new CySplashScreenForm();
            // ShowDialog runs the message loop of the splash thread until the form is disposed.
            m_form.ShowDialog();
        }

        /// <summary>
        /// Close splash screen form
        /// </summary>
        private void _closeSplashScreen()
        {
            if (m_form != null)
            {
                m_form.Dispose();
                // Clearing both references lets a later ShowSplashScreen start a fresh thread.
                m_form = null;
                m_splashThread = null;
            }
        }
    }
}
