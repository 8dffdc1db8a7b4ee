namespace PRoC_UI_Programmer
{
	using System;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;

	/// <summary>
	/// Window placement of the main window, in the layout of the Windows API. The window is
	/// one of this program's forms, so the placement is read from and applied to it directly
	/// (there is no user32 under Mono).
	/// </summary>
	public static class Win32
	{
		// flags: the window returns to maximized state
		private const int WPF_RESTORETOMAXIMIZED = 2;
		// showCmd values
		private const int SW_SHOWNORMAL = 1;
		private const int SW_SHOWMAXIMIZED = 3;

		[StructLayout(LayoutKind.Sequential)]
		public struct POINT
		{
			public int X;
			public int Y;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct WINDOWPLACEMENT
		{
			public int length;
			public int flags;
			public int showCmd;
			public POINT ptMinPosition;
			public POINT ptMaxPosition;
			public RECT normalPosition;
		}

		public static bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT wp)
		{
			Form form = Control.FromHandle(hWnd) as Form;
			if (form == null)
			{
				return false;
			}
			bool maximized = form.WindowState == FormWindowState.Maximized;
			Rectangle r = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
			wp.flags = maximized ? WPF_RESTORETOMAXIMIZED : 0;
			wp.showCmd = maximized ? SW_SHOWMAXIMIZED : SW_SHOWNORMAL;
			wp.normalPosition = new RECT { Left = r.Left, Top = r.Top, Right = r.Right, Bottom = r.Bottom };
			return true;
		}

		public static bool SetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT wp)
		{
			Form form = Control.FromHandle(hWnd) as Form;
			if (form == null)
			{
				return false;
			}
			RECT r = wp.normalPosition;
			form.WindowState = FormWindowState.Normal;
			form.StartPosition = FormStartPosition.Manual;
			form.Bounds = Rectangle.FromLTRB(r.Left, r.Top, r.Right, r.Bottom);
			if (wp.showCmd == SW_SHOWMAXIMIZED)
			{
				form.WindowState = FormWindowState.Maximized;
			}
			return true;
		}
	}
}
