using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CapSense_P4_v3_0.Controls;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense_P4_v3_0.Tabs
{
    /// <summary>
    /// Represents the Advanced tab.
    /// </summary>
    public class CyAdvancedTab : CyTabWrapper
    {
        #region Constructor

        /// <summary>
        /// Initializes the tab.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        public CyAdvancedTab(CyParameters parameters) :
            base(parameters, "Advanced", ResourceGen.AdvancedTabDisplayName)
        {
            // Must run first: it creates the tab pages that the sub-tabs are added to below.
            InitializeComponent();

            // Create the Controls.
            m_generalTab = new CyGeneralTab(m_parameters);
            m_csdTab = new CyCsdTab(m_parameters);
            m_csxTab = new CyCsxTab(m_parameters);
            m_widgetTab = new CyWidgetTab(m_parameters);
            m_scanOrderTab = new CyScanOrderTab(m_parameters);

            // Create the information panels.
            m_csdInfo = new CyInfoPanel();
            // Each info panel is shown only while its sensing method has no widgets (see
            // UpdateCsdInfoPanel and UpdateCsxInfoPanel).
            m_csdInfo.Image = ResourceGen.InfoIcon;
            m_csdInfo.LabelText = ResourceGen.CsdSettingsDisabled;
            m_csxInfo = new CyInfoPanel();
            m_csxInfo.Image = ResourceGen.InfoIcon;
            m_csxInfo.LabelText = ResourceGen.CsxSettingsDisabled;

            // Dock the information panels.
            m_csdTab.Dock = DockStyle.Fill;
            m_csdInfo.Dock = DockStyle.Top;
            m_csxTab.Dock = DockStyle.Fill;
            m_csxInfo.Dock = DockStyle.Top;

            // Add the Controls to the panels.
            m_generalTabPage.Controls.Add(m_generalTab);
            m_csdTabPage.Controls.Add(m_csdTab);
            // Add the info panel after the tab so that it is docked first. If the order is
            // swapped, the Fill tab is laid out first and the panel covers part of it.
            m_csdTabPage.Controls.Add(m_csdInfo);
            m_csxTabPage.Controls.Add(m_csxTab);
            // Same order as the CSD page: tab first, then panel.
            m_csxTabPage.Controls.Add(m_csxInfo);
            m_widgetTabPage.Controls.Add(m_widgetTab);
            m_scanOrderTabPage.Controls.Add(m_scanOrderTab);

            // Register event handlers.
            m_parameters.WidgetLayoutChanged +=
                m_parameters_WidgetLayoutChanged;
        }

        #endregion

        #region IDesignUpdate implementation

        /// <summary>
        /// Updates the UI from the parameters.
        /// </summary>
        public override void UpdateUI()
        {
            // The info panels are refreshed before the sub-tabs, so each sub-tab's Enabled state
            // is already current when the sub-tab updates.
            UpdateCsdInfoPanel();
            UpdateCsxInfoPanel();
            m_generalTab.UpdateUI();
            m_csdTab.UpdateUI();
            m_csxTab.UpdateUI();
            m_widgetTab.UpdateUI();
            m_scanOrderTab.UpdateUI();
        }

        #endregion

        #region IDesignCheck implementation

        /// <summary>
        /// Checks tab Controls for errors.
        /// </summary>
        /// <param name="errMsgPrefix">
        /// The error message prefix.
        /// </param>
        /// <returns>
        /// The errors.
        /// </returns>
        public override IEnumerable<CyCustErr> CheckControlsForErrors(
            string errMsgPrefix)
        {
            // Each error message is prefixed with the text of its own page, so the user can tell
            // which page to open.
            var errors = new List<CyCustErr>();

            // Check the General tab for errors.
            errors.AddRange(
                m_generalTab.CheckControlsForErrors(m_generalTabPage.Text));

            // Check the CSD tab for errors, if the component has any CSD
            // widgets.
            if (m_settings.HasCsdWidgets)
            {
                errors.AddRange(
                    m_csdTab.CheckControlsForErrors(m_csdTabPage.Text));
            }

            // Check the CSX tab for errors, if the component has any CSX
            // widgets.
            if (m_settings.HasCsxWidgets)
            {
                errors.AddRange(
                    m_csxTab.CheckControlsForErrors(m_csxTabPage.Text));
            }

            // Check widget properties for errors.
            foreach (var widget in m_widgets)
            {
                // Every widget is checked, whatever its sensing method. Each of its errors becomes
                // its own entry.
                foreach (var error in widget.Properties.GetErrors())
                {
                    errors.Add(new CyCustErr("{0} tab, {1} widget: {2}",
                        m_widgetTabPage.Text, widget.Name, error));
                }
            }

            // Check sensor properties of the current version for errors.
            foreach (var electrode in m_parameters.Electrodes)
            {
                // Each error becomes its own entry, prefixed with the Widget page text and the
                // sensor name.
                foreach (var error in electrode.Properties.GetErrors())
                {
                    errors.Add(new CyCustErr("{0} tab, {1} sensor: {2}",
                        m_widgetTabPage.Text, electrode.Name, error));
                }
            }

            // Check the dual block scan slots for errors, if it's a dual
            // block version of the component.
            if (m_parameters.IsDualBlock())
            {
                foreach (var drc in m_parameters.ScanSlots.GetDRCs())
                {
                    // Only DRCs of type Error are reported. Warnings and other types are dropped
                    // here.
                    if (drc.Type == CyDRCInfo_v1.CyDRCType_v1.Error)
                    {
                        errors.Add(new CyCustErr("{0} tab: {1}",
                            m_scanOrderTabPage.Text, drc.Message));
                    }
                }
            }

            // Empty when nothing failed; never null.
            return (errors);
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Responds to the widget layout changed event.
        /// </summary>
        /// <param name="sender">
        /// The event sender.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void m_parameters_WidgetLayoutChanged(object sender,
            EventArgs e)
        {
            // Recompute both panels, since a layout change can add or remove widgets of either
            // method.
            UpdateCsdInfoPanel();
            UpdateCsxInfoPanel();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Updates the CSD information panel.
        /// </summary>
        private void UpdateCsdInfoPanel()
        {
            // Disabling the tab and showing the notice always go together: the panel is visible
            // exactly when the tab is disabled.
            bool isActive = m_settings.HasCsdWidgets;
            m_csdTab.Enabled = isActive;
            m_csdInfo.Visible = !isActive;
        }

        /// <summary>
        /// Updates the CSX information panel.
        /// </summary>
        private void UpdateCsxInfoPanel()
        {
            bool isActive = m_settings.HasCsxWidgets;
            m_csxTab.Enabled = isActive;
            m_csxInfo.Visible = !isActive;
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Releases the unmanaged resources used and optionally releases the
        /// managed resources.
        /// </summary>
        /// <param name="disposing">
        /// Whether to release both the managed and unmanaged resources or only
        /// the unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Unregister event handlers.
            if (disposing)
            {
                m_parameters.WidgetLayoutChanged -=
                    m_parameters_WidgetLayoutChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region GUI
        /// <summary>
        /// The 'General' tab.
        /// </summary>
        private CyGeneralTab m_generalTab;

        /// <summary>
        /// The 'CSD' tab.
        /// </summary>
        private CyCsdTab m_csdTab;

        /// <summary>
        /// The 'CSX' tab.
        /// </summary>
        private CyCsxTab m_csxTab;

        /// <summary>
        /// The 'Widget' tab.
        /// </summary>
        private CyWidgetTab m_widgetTab;

        /// <summary>
        /// The 'Scan Order' tab.
        /// </summary>
        private CyScanOrderTab m_scanOrderTab;

        /// <summary>
        /// The CSD information panel.
        /// </summary>
        private CyInfoPanel m_csdInfo;

        /// <summary>
        /// The CSX information panel.
        /// </summary>
        private CyInfoPanel m_csxInfo;

        /// <summary>
        /// The container of the Controls.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The tab control.
        /// </summary>
        private System.Windows.Forms.TabControl m_tabControl;

        /// <summary>
        /// The 'General' tab page.
        /// </summary>
        private System.Windows.Forms.TabPage m_generalTabPage;

        /// <summary>
        /// The 'CSD' tab page.
        /// </summary>
        private System.Windows.Forms.TabPage m_csdTabPage;

        /// <summary>
        /// The 'CSX' tab page.
        /// </summary>
        private System.Windows.Forms.TabPage m_csxTabPage;

        /// <summary>
        /// The 'Widget' tab page.
        /// </summary>
        private System.Windows.Forms.TabPage m_widgetTabPage;

        /// <summary>
        /// The 'Scan Order' tab page.
        /// </summary>
        private System.Windows.Forms.TabPage m_scanOrderTabPage;

        /// <summary>
        /// Initializes the tab.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyAdvancedTab));
            this.m_tabControl = new System.Windows.Forms.TabControl();
            this.m_generalTabPage = new System.Windows.Forms.TabPage();
            this.m_csdTabPage = new System.Windows.Forms.TabPage();
            this.m_csxTabPage = new System.Windows.Forms.TabPage();
            this.m_widgetTabPage = new System.Windows.Forms.TabPage();
            this.m_scanOrderTabPage = new System.Windows.Forms.TabPage();
            this.m_tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tabControl
            // 
            this.m_tabControl.Controls.Add(this.m_generalTabPage);
            this.m_tabControl.Controls.Add(this.m_csdTabPage);
            this.m_tabControl.Controls.Add(this.m_csxTabPage);
            this.m_tabControl.Controls.Add(this.m_widgetTabPage);
            this.m_tabControl.Controls.Add(this.m_scanOrderTabPage);
            resources.ApplyResources(this.m_tabControl, "m_tabControl");
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.SelectedIndex = 0;
            // 
            // m_generalTabPage
            // 
            resources.ApplyResources(this.m_generalTabPage, "m_generalTabPage");
            this.m_generalTabPage.Name = "m_generalTabPage";
            // 
            // m_csdTabPage
            // 
            resources.ApplyResources(this.m_csdTabPage, "m_csdTabPage");
            this.m_csdTabPage.Name = "m_csdTabPage";
            // 
            // m_csxTabPage
            // 
            resources.ApplyResources(this.m_csxTabPage, "m_csxTabPage");
            this.m_csxTabPage.Name = "m_csxTabPage";
            // 
            // m_widgetTabPage
            // 
            resources.ApplyResources(this.m_widgetTabPage, "m_widgetTabPage");
            this.m_widgetTabPage.Name = "m_widgetTabPage";
            // 
            // m_scanOrderTabPage
            // 
            resources.ApplyResources(this.m_scanOrderTabPage, "m_scanOrderTabPage");
            this.m_scanOrderTabPage.Name = "m_scanOrderTabPage";
            // 
            // CyAdvancedTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tabControl);
            this.DoubleBuffered = true;
            this.Name = "CyAdvancedTab";
            this.m_tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
