/*
 * Entry point: turns on visual styles, then runs the main window CyfrmMain until it closes.
 */
using System;
using System.Windows.Forms;

namespace NorleNo.Common.Tools.RalriNex
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new CyfrmMain());
        }
    }
}
