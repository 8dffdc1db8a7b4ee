using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using System.Drawing;

namespace CapSense_P4_v3_0.Tabs
{
    /// <summary>
    /// This class extends the QT tab base to provide a wrapper around each of
    /// the tab contents. This allows them to share the same errors and help.
    /// </summary>
    public class CyTabWrapper : CyTabBase, ICyParamEditingControl
    {
        #region Public properties and constructors
        /// <summary>
        /// Window within which moving to another control shows its tip at once instead of waiting
        /// for the timer.
        /// </summary>
        private static readonly TimeSpan ONE_SECOND = new TimeSpan(0, 0, 1);

        /// <summary>
        /// This constructor is required for the designer to work.
        /// </summary>
        public CyTabWrapper()
            : base()
        {
        }

        /// <summary>
        /// This constructor is the main constructor for all of the QT tab user controls.
        /// It adds the tab name and display name.
        /// </summary>
        /// <param name="parameters">The parameters object.</param>
        /// <param name="tabName">The name of the tab being wrapped - to be used internally.</param>
        /// <param name="tabDisplayName">The display name of the tab being wrapped.</param>
        public CyTabWrapper(CyParameters parameters, string tabName, string tabDisplayName)
            : base(parameters)
        {
            m_tabName = tabName;
            m_tabDisplayName = tabDisplayName;
            m_toolTip = new ToolTip();
            // Long help texts stay visible for 32 seconds before the tooltip closes itself.
            m_toolTip.AutoPopDelay = 32000;
            m_toolTipTimer = new Timer();
            // The manual timer uses the tooltip's own delay so tips on disabled controls appear
            // after the same pause as normal ones.
            m_toolTipTimer.Interval = m_toolTip.AutomaticDelay;
            m_toolTipTimer.Tick += new EventHandler(m_toolTipTimer_Tick);

            // add some event handlers
            m_parameters.UpdateUI += new EventHandler(m_parameters_UpdateUI);
            // Help is attached only when resources arrive, so controls have no tips until
            // HelpLoaded fires.
            m_parameters.HelpLoaded += new EventHandler<CyResourceEventArgs>(m_parameters_HelpLoaded);

            
        }

        /// <summary>
        /// Overrides key processing to save and open config files
        /// </summary>
        /// <param name="msg">The window message.</param>
        /// <param name="keyData">The keys pressed.</param>
        /// <returns>True if the key was processed.</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Load Config (Ctrl+o)
            if (keyData == (Keys.O | Keys.Control))
            {
                // Passing null leaves the file choice to the parameters object; the key still goes
                // on to the base handler below.
                m_parameters.LoadConfigFromXml(null);
            }
            // Save Config (Ctrl+s)
            else if (keyData == (Keys.S | Keys.Control))
            {
                m_parameters.SaveConfigToXml(null);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // remove event handlers
                m_toolTipTimer.Tick -= new EventHandler(m_toolTipTimer_Tick);
                m_parameters.UpdateUI -= m_parameters_UpdateUI;
                // Removing these handlers stops the parameters object from keeping this page alive
                // after it closes.
                m_parameters.HelpLoaded -= m_parameters_HelpLoaded;
                // remove the event handlers
                UnassignHelp(Controls);
            }

            // Dispose now.
            base.Dispose(disposing);
        }
        /// <summary>
        /// The user control that should be added to the main tab control.
        /// </summary>
        public Control DisplayControl
        {
            get { return this; }
        }

        /// <summary>
        /// The internal name to use for this tab.
        /// </summary>
        public string TabName
        {
            get { return m_tabName; }
        }

        /// <summary>
        /// The tab display name to use.
        /// </summary>
        public string TabDisplayName
        {
            get { return m_tabDisplayName; }
        }

        /// <summary>
        /// This method is called when all of the errors are to be generated.
        /// </summary>
        /// <returns>Zero or more errors.</returns>
        public IEnumerable<CyCustErr> GetErrors()
        {
            // check for any control level errors
            foreach (CyCustErr err in CheckControlsForErrors(TabDisplayName))
            {
                yield return err;
            }

            // check for parameter errors in this tab
            foreach (string paramName in m_parameters.Inst.GetParamNames())
            {
                // get the parameter
                CyCompDevParam param = m_parameters.Inst.GetCommittedParam(paramName);

                // check for error
                if (param.TabName.Equals(TabName) && param.ErrorCount > 0)
                {
                    // Only committed parameters belonging to this tab's internal name are
                    // reported, so each error appears on exactly one tab.
                    foreach (string errMsg in param.Errors)
                        yield return new CyCustErr("{0} tab: {1}", TabDisplayName, errMsg);
                }
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// This method is used to setup help text for all controls on this tab.
        /// </summary>
        /// <param name="sender">This parameter is unused.</param>
        /// <param name="e">This parameter is unused.</param>
        private void m_parameters_HelpLoaded(object sender, CyResourceEventArgs e)
        {
            AssignHelp(e.Resources, Controls);
        }

        private void AssignHelp(CyResources resources, Control.ControlCollection controls)
        {
            foreach (Control ctl in controls)
            {
                resources.ApplyToControl(ctl, m_toolTip);
                // Handlers are added on each HelpLoaded, so a second load would attach duplicates
                // that UnassignHelp removes only once each.
                ctl.MouseMove += new MouseEventHandler(control_MouseMove);
                ctl.MouseLeave += new EventHandler(control_MouseLeave);
                if (ctl.Controls.Count > 0)
                {
                    AssignHelp(resources, ctl.Controls);
                }
                
            }
        }

        /// <summary>
        /// Unassign help handlers.
        /// </summary>
        /// <param name="controls">Control collection - recursive</param>
        private void UnassignHelp(Control.ControlCollection controls)
        {
            foreach (Control ctl in controls)
            {
                ctl.MouseMove -= new MouseEventHandler(control_MouseMove);
                ctl.MouseLeave -= new EventHandler(control_MouseLeave);
                if (ctl.Controls.Count > 0)
                {
                    UnassignHelp(ctl.Controls);
                }
            }
        }

        /// <summary>
        /// Show Tooltip
        /// </summary>
        private void ShowToolTip()
        {
            // only show manually if the control is disabled
            if (m_currentToolTipCtl != null && !m_currentToolTipCtl.Enabled)
            {
                // show it now
                string helpText = m_toolTip.GetToolTip(m_currentToolTipCtl);

                // position the tooltip right below the mouse cursor
                Point point = m_currentToolTipCtl.PointToClient(Cursor.Position);

                // add the cursor height, so that the tooltip is not blocked by the cursor
                point.Y = point.Y + this.Cursor.Size.Height;

                // show the tooltip
                m_toolTip.Show(helpText, m_currentToolTipCtl, point);
                m_toolTipTimer.Stop();
            }
        }

        /// <summary>
        /// Hide Tooltip
        /// </summary>
        private void HideToolTip()
        {
            if (m_currentToolTipCtl != null)
            {
                m_toolTip.Hide(m_currentToolTipCtl);
                // This timestamp is overwritten with MinValue just below, so a following tip
                // always waits for the timer.
                m_lastTipTime = DateTime.Now;
            }
            m_toolTipTimer.Stop();
            m_lastTipTime = DateTime.MinValue;
            m_currentToolTipCtl = null;
        }

        private void control_MouseMove(object sender, MouseEventArgs e)
        {
            // FindTagAtLocation picks the child under the cursor, which lets a container report
            // tips for the controls it holds.
            Control ctl = ((Control)sender).FindTagAtLocation(e.Location);
            if (ctl != null)
            {
                string tag = m_toolTip.GetToolTip(ctl);
                if (!string.IsNullOrEmpty(tag))
                {
                    // Repeated moves over the same control must not restart the timer, or the tip
                    // would never appear while the mouse moves.
                    if (m_currentToolTipCtl != ctl)
                    {
                        m_currentToolTipCtl = ctl;

                        // if last visible tip time was < than one second ago then show tip
                        // right away
                        if (DateTime.Now - m_lastTipTime < ONE_SECOND)
                        {
                            // show it now
                            ShowToolTip();
                        }
                        else
                        {
                            m_toolTipTimer.Start();
                        }
                    }
                }
            }
            else
            {
                // hide the tooltip
                HideToolTip();
            }
        }

        private void control_MouseLeave(object sender, EventArgs e)
        {
            Control ctl = (Control)sender;

            // only hide tip if they leave the last control
            if (m_currentToolTipCtl == ctl)
            {
                // if we are not in the client rectangle - hide the tip
                Point p = ctl.PointToClient(MousePosition);
                // MouseLeave also fires when the cursor enters a child, so the tip is hidden only
                // once the pointer really leaves the bounds.
                if (!(ctl.ClientRectangle.Contains(p)))
                {
                    // hide tool tips
                    HideToolTip();
                }
            }
        }

        void m_toolTipTimer_Tick(object sender, EventArgs e)
        {
            ShowToolTip();
        }
        #endregion

        #region Private members
        /// <summary>
        /// The internal name of this tab.
        /// </summary>
        private readonly string m_tabName;

        /// <summary>
        /// The display name used for this tab.
        /// </summary>
        private readonly string m_tabDisplayName;

        /// <summary>
        /// The tool tip used to present help text.
        /// </summary>
        private readonly ToolTip m_toolTip;
        private Control m_currentToolTipCtl;
        private Timer m_toolTipTimer;
        private DateTime m_lastTipTime = DateTime.MinValue;
        #endregion
    }
}
