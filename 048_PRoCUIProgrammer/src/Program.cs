namespace PRoC_UI_Programmer
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Starts the programmer's main window.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
