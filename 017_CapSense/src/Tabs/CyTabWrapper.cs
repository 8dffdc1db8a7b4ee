/*
 * Wraps a parameter tab as an editing control: it exposes the tab's name and display control,
 * gathers its errors, maps Ctrl+O and Ctrl+S to loading and saving the configuration, and shows
 * tooltips for disabled controls by hand. When help is loaded, AssignHelp applies the resources to
 * every nested control and hooks mouse handlers. Moving onto a control with a tip either shows the
 * tip at once or starts a timer whose tick shows it. Leaving the control or moving off tipped
 * controls hides the tip and clears the shared current-control and last-time state. Dispose
 * unhooks the handlers and events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense.Tabs
{
    public class CyTabWrapper : CyTabBase, ICyParamEditingControl
    {
        readonly string m_tabName;
        readonly string m_tabDisplayName;
        readonly ToolTip m_toolTip;
        Control m_currentToolTipCtl;
        private Timer m_toolTipTimer;
        private DateTime m_lastTipTime = DateTime.MinValue;
        private static readonly TimeSpan ONE_SECOND = new TimeSpan(0, 0, 1);
        
        /// <summary>
        /// This constructor creates no tooltip, no timer and no event subscriptions.
        /// </summary>
        public CyTabWrapper()
        { }

        public CyTabWrapper(CyParameters parameters, string tabName, string tabDisplayName) :
            base(parameters)
        {
            m_tabName = tabName;
            m_tabDisplayName = tabDisplayName;

            // create a ToolTip to be assigned to all FW Parameter Controls
            m_toolTip = new ToolTip();
            // The tip stays up for up to 32000 ms. The timer waits the ToolTip's AutomaticDelay
            // before the first manual show.
            m_toolTip.AutoPopDelay = 32000;
            m_toolTipTimer = new Timer();
            m_toolTipTimer.Interval = m_toolTip.AutomaticDelay;
            m_toolTipTimer.Tick += m_toolTipTimer_Tick;

            // These subscriptions are removed again in Dispose.
            m_parameters.UpdateUI += m_parameters_UpdateUI;
            m_parameters.HelpLoaded += m_parameters_HelpLoaded;
        }
        #region ICyTabWrapper Members
        public string TabName
        {
            get { return m_tabName; }
        }
        public string TabDisplayName
        {
            get { return m_tabDisplayName; }
        }
        public Control DisplayControl
        {
            get { return this; }
        }

        public IEnumerable<CyCustErr> GetErrors()
        {
            // Control-level errors come first, followed by one error per committed parameter error
            // on this tab.
            IEnumerator<CyCustErr> customErrorsEnum = CheckControlsForErrors(this.TabDisplayName).GetEnumerator();
            while (customErrorsEnum.MoveNext()) yield return customErrorsEnum.Current;

            // To properly color the GDE, more granularity may be required.
            // Descend through the tabs/controls and check for errors.
            // GDE seems to use this enumeration to color the FW tabs red, regardless
            // of the entire list, so the returned string may need to be controlled.
            foreach (string paramName in m_parameters.Inst.GetParamNames())
            {
                CyCompDevParam cdParam = m_parameters.Inst.GetCommittedParam(paramName);
                // Only committed parameters whose TabName equals this tab's name count. Each error
                // string becomes "<display name> tab: <error>".
                if (cdParam.TabName.Equals(this.TabName) && cdParam.ErrorCount > 0)
                {
                    foreach (string errStr in cdParam.Errors)
                    {
                        yield return new CyCustErr("{0} tab: {1}", this.TabDisplayName, errStr);
                    }
                }
            }
        }
        #endregion

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+O loads and Ctrl+S saves, each with a null argument. The key is still passed to
            // the base class, and its result is returned.
            if (keyData == (Keys.Control | Keys.O))
            {
                m_parameters.LoadConfigFromXml(null);
            }
            else if (keyData == (Keys.Control | Keys.S))
            {
                m_parameters.SaveConfigToXml(null);
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_toolTipTimer.Tick -= m_toolTipTimer_Tick;
                m_parameters.UpdateUI -= m_parameters_UpdateUI;
                m_parameters.HelpLoaded -= m_parameters_HelpLoaded;
                // This walks the same nested control tree as AssignHelp and removes the mouse
                // handlers it added.
                UnassignHelp(Controls);
            }

            base.Dispose(disposing);
        }
        private void m_parameters_HelpLoaded(object sender, CyResourceEventArgs e)
        {
            AssignHelp(e.Resources, Controls);
        }
        private void AssignHelp(CyResources resources,
            Control.ControlCollection controls)
        {
            // This recurses depth-first, so controls inside panels or groups also get resources
            // and handlers.
            foreach (Control ctl in controls)
            {
                resources.ApplyToControl(ctl, m_toolTip);
                ctl.MouseMove += control_MouseMove;
                ctl.MouseLeave += control_MouseLeave;

                if (ctl.Controls.Count > 0)
                {
                    AssignHelp(resources, ctl.Controls);
                }
            }
        }
        private void UnassignHelp(Control.ControlCollection controls)
        {
            foreach (Control ctl in controls)
            {
                ctl.MouseMove -= control_MouseMove;
                ctl.MouseLeave -= control_MouseLeave;

                if (ctl.Controls.Count > 0)
                {
                    UnassignHelp(ctl.Controls);
                }
            }
        }
        private void ShowToolTip()
        {
            // Only a disabled current control gets a manual show. For an enabled one this does
            // nothing, and the timer keeps running.
            if (m_currentToolTipCtl != null && !m_currentToolTipCtl.Enabled)
            {
                string tipStr = m_toolTip.GetToolTip(m_currentToolTipCtl);
                System.Drawing.Point pt = m_currentToolTipCtl.PointToClient(Cursor.Position);
                // The tip is moved down by the cursor's height so it appears below the pointer
                // rather than under it.
                pt.Y += Cursor.Size.Height;

                m_toolTip.Show(tipStr, m_currentToolTipCtl, pt);
                // Stopping the timer keeps later ticks from showing the tip again.
                m_toolTipTimer.Stop();
            }
        }
        private void HideToolTip()
        {
            if (m_currentToolTipCtl != null)
            {
                m_toolTip.Hide(m_currentToolTipCtl);
                m_lastTipTime = DateTime.Now;
            }
            m_toolTipTimer.Stop();
            // The current control and last-tip time are reset on every call, even when no control
            // was set.
            m_lastTipTime = DateTime.MinValue;
            m_currentToolTipCtl = null;
        }

        private void control_MouseMove(object sender, MouseEventArgs e)
        {
            Control ctl = ((Control)sender).FindTagAtLocation(e.Location);
            if (ctl != null)
            {
                if (!string.IsNullOrEmpty(m_toolTip.GetToolTip(ctl)))
                {
                    // This runs only when the pointer enters a different tipped control, so moving
                    // within the same control does not restart the timer.
                    if (m_currentToolTipCtl != ctl)
                    {
                        m_currentToolTipCtl = ctl;
                        // This is a crappy workaround to get around
                        // a tooltip problem: Tooltip shows, mouse moves within timer
                        // period, so tooltip automatically fades. Tooltip remains
                        // associated with current control. Mouse then moves
                        // to a control within same timer period, nothing is displayed.
                        // The delay needs to be minimized to create a seamless effect
                        // when moving between controls.
                        if ((DateTime.Now - m_lastTipTime).CompareTo(ONE_SECOND) < 0)
                        {
                            ShowToolTip();
                        }
                        else
                        {
                            // If no interactions with the tooltip in a while, allow
                            // the timer to handle things.
                            m_toolTipTimer.Start();
                        }
                    }
                }
            }
            else
            {
                // We've moved from a control to a label or something
                // without a tooltip
                HideToolTip();
            }
        }

        private void control_MouseLeave(object sender, EventArgs e)
        {
            Control ctl = ((Control)sender);
            // MouseLeave can fire while the pointer is still inside the control's area, for
            // example over a child control, so the tip is hidden only when the pointer is truly
            // outside the client rectangle.
            if (m_currentToolTipCtl == ctl)
            {
                System.Drawing.Point pt = ctl.PointToClient(Control.MousePosition);
                if (!ctl.ClientRectangle.Contains(pt))
                {
                    HideToolTip();
                }
            }
        }

        ///#####################################################################
        /// Help functionality
        ///#####################################################################

        private void m_toolTipTimer_Tick(object sender, EventArgs e)
        {
            // ShowToolTip stops the timer once it shows a tip, so a single tick shows the tip only
            // once.
            ShowToolTip();
        }
    }
}
