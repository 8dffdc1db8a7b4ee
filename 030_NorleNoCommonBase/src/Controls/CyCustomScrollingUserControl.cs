using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls
{
    /// <summary>
    /// A UserControl that scrolls over a content range whose origin need not be (0,0). The range
    /// is given in content units (world coordinates already scaled to pixels); ScrollOffset is its
    /// origin, AutoScrollPositionInWorld the content point shown at the client's top-left, and the
    /// centre positions say how far content narrower than the client is shifted to sit centred.
    /// </summary>
    public class CyCustomScrollingUserControl : UserControl
    {
        /// <summary>Tells by how much the scroll position moved.</summary>
        public class CyScrollEventArgs : EventArgs
        {
            public CyScrollEventArgs(Point delta)
            {
                Delta = delta;
            }

            public Point Delta { get; private set; }
        }

        private Rectangle m_range;
        private Point m_lastScrollPosition;

        public event EventHandler<CyScrollEventArgs> AutoScrollPositionChanged;

        public CyCustomScrollingUserControl()
        {
            AutoScroll = true;
        }

        /// <summary>The content point that lies at scroll position (0,0).</summary>
        public Point ScrollOffset
        {
            get { return m_range.Location; }
        }

        /// <summary>Sets the content range; the scroll bars cover its size.</summary>
        public void SetAutoScrollRange(Rectangle range)
        {
            m_range = range;
            AutoScrollMinSize = range.Size;
        }

        /// <summary>The content point shown at the client's top-left corner.</summary>
        public Point AutoScrollPositionInWorld
        {
            get { return new Point(ScrollOffset.X - AutoScrollPosition.X, ScrollOffset.Y - AutoScrollPosition.Y); }
            set
            {
                AutoScrollPosition = new Point(value.X - ScrollOffset.X, value.Y - ScrollOffset.Y);
                RaiseIfScrolled();
            }
        }

        /// <summary>Minus half the horizontal slack when the content is narrower than the client.</summary>
        public int HScrollCenterPosition
        {
            get { return Math.Min(0, (m_range.Width - ClientSize.Width) / 2); }
        }

        /// <summary>Minus half the vertical slack when the content is lower than the client.</summary>
        public int VScrollCenterPosition
        {
            get { return Math.Min(0, (m_range.Height - ClientSize.Height) / 2); }
        }

        /// <summary>
        /// Under Mono, content 0 long on a client smaller than a scroll bar leaves that bar's range at
        /// -1..-1, and the next layout then fails setting the hidden bar's value to 0: the range starts
        /// at 0 again before the scroll bars are laid out.
        /// </summary>
        protected override void AdjustFormScrollbars(bool displayScrollbars)
        {
            foreach (ScrollProperties bar in new ScrollProperties[] { VerticalScroll, HorizontalScroll })
            {
                if (bar.Maximum < 0)
                {
                    bar.Maximum = 0;
                    bar.Minimum = 0;
                }
            }
            base.AdjustFormScrollbars(displayScrollbars);
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            RaiseIfScrolled();
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            RaiseIfScrolled();
        }

        private void RaiseIfScrolled()
        {
            Point now = AutoScrollPosition;
            if (now != m_lastScrollPosition)
            {
                Point delta = new Point(now.X - m_lastScrollPosition.X, now.Y - m_lastScrollPosition.Y);
                m_lastScrollPosition = now;
                OnAutoScrollPositionChanged(new CyScrollEventArgs(delta));
            }
        }

        protected virtual void OnAutoScrollPositionChanged(CyScrollEventArgs e)
        {
            EventHandler<CyScrollEventArgs> handler = AutoScrollPositionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
