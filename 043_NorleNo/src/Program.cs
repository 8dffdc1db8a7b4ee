using System;
using System.Threading;
using System.Windows.Forms;
using NorleNo.Common.Base;

namespace NorleNo
{
    /// <summary>The IDE's start: bin/NorleNo.exe [-nosplash] [-nographics] -f &lt;plug-ins file&gt; [options] [files].</summary>
    public static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            using (NorleNoApp app = NorleNoApp.CreateDynamicAttendedApp(args))
            {
                Run(app);
            }
        }

        /// <summary>Runs the main window until it closes; an exception the UI thread leaves unhandled opens the exception dialog.</summary>
        public static void Run(NorleNoApp app)
        {
            Application.ThreadException += ShowException;
            try
            {
                Application.Run(app.AppForm);
            }
            finally
            {
                Application.ThreadException -= ShowException;
            }
        }

        static void ShowException(object sender, ThreadExceptionEventArgs e)
        {
            using (CyExceptionCatcher catcher = new CyExceptionCatcher(e.Exception))
            {
                catcher.ShowDialog(CyApp.GetCurrentApp().AppForm);
            }
        }
    }
}
