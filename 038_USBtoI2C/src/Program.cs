using System;
using System.Windows.Forms;

namespace USBtoI2C
{
    static class Program
    {
        /// <summary>The Bridge Control Panel; a first argument is a script file to load (MainForm reads it).</summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
