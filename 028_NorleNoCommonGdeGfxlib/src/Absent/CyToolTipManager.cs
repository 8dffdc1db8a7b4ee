using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Common.UI
{
    /// <summary>
    /// Shows a tooltip for a control once the mouse has rested: Start arms a timer, Update
    /// re-arms it when the mouse moved, and when it fires ShowingToolTip is asked for the text
    /// and place (it returns false to show nothing).
    /// </summary>
    public class CyToolTipManager : IDisposable
    {
        private const int RestDistance = 4;
        private readonly Control m_owner;
        private readonly Timer m_timer;
        private readonly ToolTip m_toolTip;
        private Point m_startPoint;

        public CyToolTipManager(Control owner)
        {
            m_owner = owner;
            m_toolTip = new ToolTip();
            m_timer = new Timer();
            m_timer.Interval = SystemInformation.MouseHoverTime;
            m_timer.Tick += Timer_Tick;
        }

        /// <summary>Asked when the timer fires; fills Text and Location and returns true to show.</summary>
        public Func<CyToolTipManager, bool> ShowingToolTip { get; set; }

        public string Text { get; set; }

        /// <summary>Where the tooltip shows, in screen coordinates.</summary>
        public Point Location { get; set; }

        public void Start(Point screenPoint)
        {
            m_startPoint = screenPoint;
            m_timer.Stop();
            m_timer.Start();
        }

        public void Stop()
        {
            m_timer.Stop();
        }

        /// <summary>Re-arms the timer when the mouse has left the resting area.</summary>
        public void Update(Point screenPoint)
        {
            if (Math.Abs(screenPoint.X - m_startPoint.X) > RestDistance ||
                Math.Abs(screenPoint.Y - m_startPoint.Y) > RestDistance)
            {
                HideToolTip(false);
                Start(screenPoint);
            }
        }

        /// <summary>Hides the tooltip; with stopTimer the pending one is cancelled too.</summary>
        public void HideToolTip(bool stopTimer)
        {
            if (stopTimer)
            {
                m_timer.Stop();
            }
            if (!m_owner.IsDisposed)
            {
                m_toolTip.Hide(m_owner);
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            m_timer.Stop();
            if (ShowingToolTip != null && ShowingToolTip(this) && !m_owner.IsDisposed)
            {
                m_toolTip.Show(Text, m_owner, m_owner.PointToClient(Location));
            }
        }

        public void Dispose()
        {
            m_timer.Dispose();
            m_toolTip.Dispose();
        }
    }
}
