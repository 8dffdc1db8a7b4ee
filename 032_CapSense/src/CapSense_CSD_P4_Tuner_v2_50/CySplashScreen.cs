/*
 * Shows a splash form on its own background STA thread, so it can paint and take status text while
 * the caller is busy. The static fields are shared across threads. A new thread starts only when
 * none is recorded, and closing clears both fields on the splash thread so a later show starts
 * afresh.
 */
using System.Windows.Forms;
using System.Threading;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public static class CySplashScreen
    {

        #region Private fields

        private static Thread m_splashThread = null;
        private static CySplashScreenForm m_form = null;

        #endregion


        #region Public methods

        public static void ShowSplashScreen()
        {
            if (m_splashThread == null)
            {
                m_splashThread = new Thread(_showSplashScreen);
                m_splashThread.IsBackground = true;
                // Windows Forms needs a single-threaded apartment, and IsBackground stops the
                // thread from keeping the process alive.
                m_splashThread.SetApartmentState(ApartmentState.STA);
                m_splashThread.Name = "Splash Screen";
                m_splashThread.Start();
            }
        }

        private static void _showSplashScreen()
        {
            m_form = new CySplashScreenForm();
            m_form.ShowDialog();
        }

        public static void SetMessage(string text)
        {
            // The local copy keeps the null check and the call on one reference while another
            // thread may clear m_form. Text sent before the form exists is dropped.
            CySplashScreenForm form = m_form;
            if (form != null)
            {
                form.SetText(text);
            }
        }

        public static void CloseSplashScreen()
        {
            if (m_form != null)
            {
                if (m_form.InvokeRequired)
                {
                    // Runs the close on the splash thread and blocks until it finishes, so the
                    // fields are cleared when this returns.
                    var res = m_form.BeginInvoke(new MethodInvoker(_closeSplashScreen));
                    using (System.Threading.WaitHandle mutex = res.AsyncWaitHandle)
                    {
                        mutex.WaitOne();
                    }
                }
                else
                {
                    _closeSplashScreen();
                }
            }
        }

        private static void _closeSplashScreen()
        {
            if (m_form != null)
            {
                m_form.Dispose();
                m_form = null;
                m_splashThread = null;
            }
        }
        #endregion

    } //CySplashScreen
} //namespace CapSense_CSD_P4_Tuner_v2_50
