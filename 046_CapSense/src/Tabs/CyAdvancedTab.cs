/*
 * Hosts the advanced settings as a nested tab control whose pages wrap the general, CSD, CSX, ISX,
 * widget and scan-order editors, all built on the same CyParameters. A sensing-mode page is
 * removed once, at construction, if the device or settings do not support that mode. A page for a
 * supported mode stays, but its editor is disabled and an info panel is shown whenever no widget
 * of that mode exists. That state is refreshed by UpdateUI and by the parameters' import and
 * widget-layout events, and error checking gathers results from each sub-editor, every widget and
 * sensor, and the scan slots, prefixing each with its page title.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CapSense.Controls;

namespace CapSense.Tabs
{
    public partial class CyAdvancedTab : CyTabWrapper
    {
        #region Constructor & Destructor

        public CyAdvancedTab(CyParameters parameters)
            : base(parameters, "Advanced", Resources.AdvancedTabDisplayName)
        {
            // Must run first, because it creates the tab pages that the editors and info panels
            // are added to below.
            InitializeComponent();

            m_generalTab = new CyGeneralTab(m_parameters);
            m_csdTab = new CyCsdTab(m_parameters);
            m_csxTab = new CyCsxTab(m_parameters);
            m_isxTab = new CyIsxTab(m_parameters);
            m_widgetTab = new CyWidgetTab(m_parameters);
            m_scanOrderTab = new CyScanOrderTab(m_parameters);

            m_csdInfo = new CyInfoPanel();
            m_csdInfo.Image = Images.Info;
            m_csdInfo.LabelText = Resources.CsdSettingsDisabled;

            m_csxInfo = new CyInfoPanel();
            m_csxInfo.Image = Images.Info;
            m_csxInfo.LabelText = Resources.CsxSettingsDisabled;

            m_isxInfo = new CyInfoPanel();
            m_isxInfo.Image = Images.Info;
            m_isxInfo.LabelText = Resources.IsxSettingsDisabled;

            // Each mode page holds a Fill editor and a Top info panel. The editor is added before
            // the panel, so docking, which lays out from the last-added control, gives the panel
            // its top strip and the editor the rest.
            m_csdTab.Dock = DockStyle.Fill;
            m_csdInfo.Dock = DockStyle.Top;

            m_csxTab.Dock = DockStyle.Fill;
            m_csxInfo.Dock = DockStyle.Top;

            m_isxTab.Dock = DockStyle.Fill;
            m_isxInfo.Dock = DockStyle.Top;

            m_generalTabPage.Controls.Add(m_generalTab);

            m_csdTabPage.Controls.Add(m_csdTab);
            m_csdTabPage.Controls.Add(m_csdInfo);

            m_csxTabPage.Controls.Add(m_csxTab);
            m_csxTabPage.Controls.Add(m_csxInfo);

            m_isxTabPage.Controls.Add(m_isxTab);
            m_isxTabPage.Controls.Add(m_isxInfo);

            m_widgetTabPage.Controls.Add(m_widgetTab);

            m_scanOrderTabPage.Controls.Add(m_scanOrderTab);

            // A mode page is dropped when either the tool or the settings report the mode
            // unsupported. The page objects stay in their fields, so later code can still read
            // their Text.
            if (!m_toolQuery.IsCsdSupported || !m_settings.IsCsdSupported)
            {
                m_tabControl.TabPages.Remove(m_csdTabPage);
            }

            if (!m_toolQuery.IsIsxSupportedByDevice || !m_settings.IsIsxSupported)
            {
                m_tabControl.TabPages.Remove(m_isxTabPage);
            }

            if (!m_toolQuery.IsCsxSupported || !m_settings.IsCsxSupported)
            {
                m_tabControl.TabPages.Remove(m_csxTabPage);
            }

            // Import and layout changes both rerun only the three info-panel updates; this handler
            // does not refresh the sub-editors themselves.
            m_parameters.ParamsImported += new EventHandler(m_parameters_WidgetLayoutChanged);
            m_parameters.WidgetLayoutChanged += new EventHandler(m_parameters_WidgetLayoutChanged);
        }

        #endregion


        #region Override Methods

        public override void UpdateUI()
        {
            UpdateCsdInfoPanel();
            UpdateCsxInfoPanel();
            UpdateIsxInfoPanel();

            m_generalTab.UpdateUI();
            m_csdTab.UpdateUI();
            m_csxTab.UpdateUI();
            m_isxTab.UpdateUI();
            m_widgetTab.UpdateUI();
            m_scanOrderTab.UpdateUI();
        }

        /// <summary>
        /// Builds one flat error list, passing each page's current Text as the message prefix. A
        /// mode editor is validated only when widgets of that mode exist, which matches the times
        /// it is enabled.
        /// </summary>
        public override IEnumerable<NorleNo.Extensions.Common.CyCustErr> CheckControlsForErrors(string errMsgPrefix)
        {
            List<NorleNo.Extensions.Common.CyCustErr> errors = new List<NorleNo.Extensions.Common.CyCustErr>();

            errors.AddRange(m_generalTab.CheckControlsForErrors(m_generalTabPage.Text));

            if (m_settings.HasCsdWidgets)
            {
                errors.AddRange(m_csdTab.CheckControlsForErrors(m_csdTabPage.Text));
            }

            if (m_settings.HasCsxWidgets)
            {
                errors.AddRange(m_csxTab.CheckControlsForErrors(m_csxTabPage.Text));
            }

            if (m_settings.HasIsxWidgets)
            {
                errors.AddRange(m_isxTab.CheckControlsForErrors(m_isxTabPage.Text));
            }

            // Widget and sensor property errors are all reported against the widget page,
            // formatted as '<page> tab, <name> widget: <error>' or '<page> tab, <name> sensor:
            // <error>'.
            foreach (CyWidget widget in m_widgets)
            {
                foreach (string error in widget.Properties.GetErrors())
                {
                    errors.Add(new NorleNo.Extensions.Common.CyCustErr(
                        "{0} tab, {1} widget: {2}", m_widgetTabPage.Text, widget.Name, error));
                }
            }

            foreach (CyElectrode electrode in m_parameters.Electrodes)
            {
                foreach (string error in electrode.Properties.GetErrors())
                {
                    errors.Add(new NorleNo.Extensions.Common.CyCustErr(
                        "{0} tab, {1} sensor: {2}", m_widgetTabPage.Text, electrode.Name, error));
                }
            }

            // Scan-slot design rule checks are read only in dual-block mode, and only entries of
            // type Error become errors; other DRC types are dropped.
            if (m_parameters.IsDualBlock())
            {
                foreach (NorleNo.Extensions.Gde.CyDRCInfo_v1 drcInfo in m_parameters.ScanSlots.GetDRCs())
                {
                    if (drcInfo.Type == NorleNo.Extensions.Gde.CyDRCInfo_v1.CyDRCType_v1.Error)
                    {
                        errors.Add(new NorleNo.Extensions.Common.CyCustErr(
                            "{0} tab: {1}", m_scanOrderTabPage.Text, drcInfo.Message));
                    }
                }
            }

            return errors;
        }

        #endregion


        #region Private Methods

        private void m_parameters_WidgetLayoutChanged(object sender, EventArgs e)
        {
            UpdateCsdInfoPanel();
            UpdateCsxInfoPanel();
            UpdateIsxInfoPanel();
        }

        /// <summary>
        /// Enabled and Visible always get opposite values: with no CSD widgets the editor is greyed
        /// out and the explanatory panel appears above it, and once one exists the panel hides.
        /// </summary>
        private void UpdateCsdInfoPanel()
        {
            bool haveCsdWidgets = m_settings.HasCsdWidgets;
            m_csdTab.Enabled = haveCsdWidgets;
            m_csdInfo.Visible = !haveCsdWidgets;
        }

        /// <summary>
        /// Same rule as the CSD panel, keyed on CSX widgets.
        /// </summary>
        private void UpdateCsxInfoPanel()
        {
            bool haveCsxWidgets = m_settings.HasCsxWidgets;
            m_csxTab.Enabled = haveCsxWidgets;
            m_csxInfo.Visible = !haveCsxWidgets;
        }

        /// <summary>
        /// Same rule again, keyed on ISX widgets.
        /// </summary>
        private void UpdateIsxInfoPanel()
        {
            bool haveIsxWidgets = m_settings.HasIsxWidgets;
            m_isxTab.Enabled = haveIsxWidgets;
            m_isxInfo.Visible = !haveIsxWidgets;
        }

        #endregion
    }
}
