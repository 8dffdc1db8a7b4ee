/*
 * Hosts six configuration sub-tabs (general, CSD, CSX, ISX, widget, scan order) inside one tab
 * control and routes UI refresh and error checking through them. The sensing-mode pages are
 * removed at construction when either the tool query or the settings report that mode as
 * unsupported. On the pages that remain, an info panel replaces editing whenever no widget of that
 * mode exists. That panel state is recomputed on UpdateUI and whenever parameters are imported or
 * the widget layout changes. The handlers attached for those two events are detached again in
 * Dispose.
 */
using CapSense.Controls;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CapSense.Tabs
{
	public partial class CyAdvancedTab : CyTabWrapper
	{
		#region Member Fields

		CyGeneralTab m_generalTab;
		CyCsdTab m_csdTab;
		CyCsxTab m_csxTab;
		CyIsxTab m_isxTab;
		CyWidgetTab m_widgetTab;
		CyScanOrderTab m_scanOrderTab;

		CyInfoPanel m_csdInfo;
		CyInfoPanel m_csxInfo;
		CyInfoPanel m_isxInfo;
		
		#endregion


		#region Construction

		/// <summary>
		/// InitializeComponent must run first, because it creates the tab pages that the sub-tabs
		/// and info panels are added to below.
		/// </summary>
		public CyAdvancedTab(CyParameters parameters)
			: base(parameters, "Advanced", Resources.AdvancedTabDisplayName)
		{
			InitializeComponent();

			m_generalTab = new CyGeneralTab(m_parameters);
			m_csdTab = new CyCsdTab(m_parameters);
			m_csxTab = new CyCsxTab(m_parameters);
			m_isxTab = new CyIsxTab(m_parameters);
			m_widgetTab = new CyWidgetTab(m_parameters);
			m_scanOrderTab = new CyScanOrderTab(m_parameters);

			// The info panels start out visible; UpdateUI or a layout event later decides whether
			// each one is shown.
			m_csdInfo = new CyInfoPanel
			{
				Image = Images.Info,
				LabelText = Resources.CsdSettingsDisabled
			};
			m_csxInfo = new CyInfoPanel
			{
				Image = Images.Info,
				LabelText = Resources.CsxSettingsDisabled
			};
			m_isxInfo = new CyInfoPanel
			{
				Image = Images.Info,
				LabelText = Resources.IsxSettingsDisabled
			};
			
			// Dock controls

			m_csdTab.Dock = DockStyle.Fill;
			m_csdInfo.Dock = DockStyle.Top;

			m_csxTab.Dock = DockStyle.Fill;
			m_csxInfo.Dock = DockStyle.Top;

			m_isxTab.Dock = DockStyle.Fill;
			m_isxInfo.Dock = DockStyle.Top;

			// Add controls to tab pages

			m_generalTabPage.Controls.Add(m_generalTab);

			// The fill control is added before the top-docked panel. WinForms docks from the back
			// of the collection, so the panel claims the top strip and the sub-tab fills what is
			// left.
			m_csdTabPage.Controls.Add(m_csdTab);
			m_csdTabPage.Controls.Add(m_csdInfo);

			m_csxTabPage.Controls.Add(m_csxTab);
			m_csxTabPage.Controls.Add(m_csxInfo);

			m_isxTabPage.Controls.Add(m_isxTab);
			m_isxTabPage.Controls.Add(m_isxInfo);

			m_widgetTabPage.Controls.Add(m_widgetTab);
			m_scanOrderTabPage.Controls.Add(m_scanOrderTab);

			// Removed pages are never added back. Their sub-tab controls are still refreshed by
			// UpdateUI.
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

			// Both events share one handler, so importing parameters refreshes the info panels the
			// same way a layout change does.
			m_parameters.ParamsImported += m_parameters_WidgetLayoutChanged;
			m_parameters.WidgetLayoutChanged += m_parameters_WidgetLayoutChanged;
		}

		#endregion


		#region Updaters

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

		#endregion


		#region CheckControlsForErrors

		/// <summary>
		/// Every message is prefixed with the owning page's Text, e.g. "&lt;page&gt; tab,
		/// &lt;widget&gt; widget: &lt;message&gt;". A sensing-mode sub-tab is checked only while
		/// widgets of that mode exist, so a disabled sub-tab contributes no errors.
		/// </summary>
		public override IEnumerable<CyCustErr> CheckControlsForErrors(string errMsgPrefix)
		{
			var errs = new List<CyCustErr>();

			errs.AddRange(m_generalTab.CheckControlsForErrors(m_generalTabPage.Text));

			if (m_settings.HasCsdWidgets)
			{
				errs.AddRange(m_csdTab.CheckControlsForErrors(m_csdTabPage.Text));
			}

			if (m_settings.HasCsxWidgets)
			{
				errs.AddRange(m_csxTab.CheckControlsForErrors(m_csxTabPage.Text));
			}

			if (m_settings.HasIsxWidgets)
			{
				errs.AddRange(m_isxTab.CheckControlsForErrors(m_isxTabPage.Text));
			}

			foreach (CyWidget widget in m_widgets)
			{
				foreach (string msg in widget.Properties.GetErrors())
				{
					errs.Add(new CyCustErr("{0} tab, {1} widget: {2}", m_widgetTabPage.Text, widget.Name, msg));
				}

				foreach (CySensor sensor in widget.Sensors)
				{
					foreach (string msg in sensor.Properties.GetErrors())
					{
						errs.Add(new CyCustErr("{0} tab, {1} widget, {2} sensor: {3}", m_widgetTabPage.Text, widget.Name, sensor.Name, msg));
					}
				}
			}

			// Electrodes come from the parameters rather than from the widgets, and their messages
			// are labelled as sensors.
			foreach (var el in m_parameters.Electrodes)
			{
				foreach (var msg in el.Properties.GetErrors())
				{
					errs.Add(new CyCustErr("{0} tab, {1} sensor: {2}", m_widgetTabPage.Text, el.Name, msg));
				}
			}
			// Scan-slot rule checks apply only to dual-block configurations, and only entries of
			// type Error are reported; other types are dropped.
			if (m_parameters.IsDualBlock())
			{
				foreach (var drc in m_parameters.ScanSlots.GetDRCs())
				{
					if (drc.Type == CyDRCInfo_v1.CyDRCType_v1.Error)
					{
						errs.Add(new CyCustErr("{0} tab: {1}", m_scanOrderTabPage.Text, drc.Message));
					}
				}
			}
			return errs;
		}

		#endregion


		#region Event Handlers

		private void m_parameters_WidgetLayoutChanged(object sender, EventArgs e)
		{
			UpdateCsdInfoPanel();
			UpdateCsxInfoPanel();
			UpdateIsxInfoPanel();
		}

		#endregion


		#region Updaters

		/// <summary>
		/// With no CSD widgets the sub-tab is greyed out and the explanatory panel is shown; the
		/// CSX and ISX updaters below follow the same rule.
		/// </summary>
		private void UpdateCsdInfoPanel()
		{
			bool enabled = m_settings.HasCsdWidgets;

			m_csdTab.Enabled = enabled;
			m_csdInfo.Visible = !enabled;
		}

		private void UpdateCsxInfoPanel()
		{
			bool enabled = m_settings.HasCsxWidgets;

			m_csxTab.Enabled = enabled;
			m_csxInfo.Visible = !enabled;
		}

		private void UpdateIsxInfoPanel()
		{
			bool enabled = m_settings.HasIsxWidgets;

			m_isxTab.Enabled = enabled;
			m_isxInfo.Visible = !enabled;
		}

		#endregion


		#region IDisposable members

		/// <summary>
		/// The parameters object keeps handler references, so unsubscribing here stops it from
		/// calling into a disposed tab.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_parameters.ParamsImported -= m_parameters_WidgetLayoutChanged;
				m_parameters.WidgetLayoutChanged -= m_parameters_WidgetLayoutChanged;
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#endregion
	}
}
