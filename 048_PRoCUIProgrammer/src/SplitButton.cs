namespace UserControls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// A button with a drop-down part on its right edge. While SplitMenuStrip is set, a click on
	/// that part opens the menu under the button; a click elsewhere is an ordinary Click.
	/// </summary>
	public class SplitButton : Button
	{
		private const int SplitWidth = 12;

		private ContextMenuStrip m_splitMenuStrip;
		private bool m_fSplitClicked;

		public ContextMenuStrip SplitMenuStrip
		{
			get { return m_splitMenuStrip; }
			set
			{
				if (m_splitMenuStrip != value)
				{
					m_splitMenuStrip = value;
					Invalidate();
				}
			}
		}

		private Rectangle SplitRectangle
		{
			get { return new Rectangle(Width - SplitWidth, 0, SplitWidth, Height); }
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			m_fSplitClicked = m_splitMenuStrip != null && SplitRectangle.Contains(e.Location);
			base.OnMouseDown(e);
		}

		protected override void OnClick(EventArgs e)
		{
			if (m_fSplitClicked)
			{
				m_fSplitClicked = false;
				m_splitMenuStrip.Show(this, new Point(0, Height));
				return;
			}
			base.OnClick(e);
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			if (m_splitMenuStrip == null)
			{
				return;
			}
			Rectangle r = SplitRectangle;
			pevent.Graphics.DrawLine(SystemPens.ControlDark, r.Left, r.Top + 4, r.Left, r.Bottom - 5);
			int x = r.Left + r.Width / 2;
			int y = r.Top + r.Height / 2;
			Point[] arrow = { new Point(x - 3, y - 1), new Point(x + 4, y - 1), new Point(x, y + 3) };
			pevent.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, arrow);
		}
	}
}
