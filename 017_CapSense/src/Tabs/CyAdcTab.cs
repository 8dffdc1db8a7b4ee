/*
 * Edits the ADC settings through a channel-count spinner and two enum drop-downs, writing each
 * accepted change straight into the shared settings object. The constructor sizes the spinner from
 * a range that depends on CapSense support, fills both lists with enum values, and hides the
 * measure-mode pair when the full-range feature is off. UpdateUI pushes the stored values back
 * into the controls. A valid channel count stores the value, then refreshes the info icon, the ADC
 * pin alias and the schematic parameters, in that order.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense.Tabs
{
    /// <summary>
    /// Represents ADC tab.
    /// </summary>
    public class CyAdcTab : CyTabWrapper
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the CyAdcTab class.
        /// </summary>
        /// <param name="parameters">CyParameters instance.</param>
        public CyAdcTab(CyParameters parameters)
            : base(parameters, "ADC", Resources.AdcTabDisplayName)
        {
            // Must run first: every line below uses controls created here.
            InitializeComponent();

            // The limits are applied before the TextChanged handler is attached, so the range
            // check in that handler always sees the final Minimum and Maximum.
            CyRange r = CyConst.R_ADC_TOTAL_CHANNELS(m_settings.IsCapSenseSupported);
            m_numAdcTotalChannels.Minimum = r.Min;
            m_numAdcTotalChannels.Maximum = r.Max;
            m_numAdcTotalChannels.TextChanged += new EventHandler(m_numAdcTotalChannels_TextChanged);

            // The items are the enum values themselves, which is why the SelectedIndexChanged
            // handlers can cast SelectedItem straight back to the enum; the Format handlers only
            // change the displayed text.
            CyGuiExtensions.FillEnum(m_cbAdcResolution, typeof(CyEAdcResolution));
            CyGuiExtensions.FillEnum(m_cbAdcMeasureMode, typeof(CyEAdcMeasureModeType));

            // Hiding only affects visibility: the list is still filled and UpdateUI still selects
            // the stored mode.
            if (!m_parameters.IsFeatureSupported(CyEFeature.AdcFullRange))
            {
                CyGuiExtensions.HideControls(this, m_cbAdcMeasureMode, m_lblMeasureMode);
            }

            m_cbAdcResolution.Format += new ListControlConvertEventHandler(m_cbAdcResolution_Format);
            m_cbAdcMeasureMode.Format += new ListControlConvertEventHandler(m_cbAdcMeasureMode_Format);
        }

        #endregion // Construction

        #region CyTabWrapper Members

        /// <summary>
        /// Updates UI with actual data.
        /// </summary>
        public override void UpdateUI()
        {
            // Setting Text can raise TextChanged, which re-validates the value and writes it back
            // to the settings, along with the pin alias and schematic updates.
            m_numAdcTotalChannels.Text = m_settings.AdcTotalChannels.ToString();
            m_cbAdcResolution.SelectedItem = m_settings.AdcResolution;
            m_cbAdcMeasureMode.SelectedItem = m_settings.AdcMeasureMode;

            // Called explicitly because TextChanged does not fire when the text is already the
            // same.
            UpdateAdcTotalChannelsInfoIcon();
        }

        #endregion // CyTabWrapper Members

        #region Instance Fields

        private IContainer components;
        private Label m_lblAdcTotalChannels;
        private Label m_lblAdcResolution;
        private NumericUpDown m_numAdcTotalChannels;
        private ComboBox m_cbAdcResolution;
        /// <summary>
        /// Used as an information marker rather than an error (it never blinks), shown next to the
        /// channel-count spinner.
        /// </summary>
        private ErrorProvider m_infoProvider;
        private ComboBox m_cbAdcMeasureMode;
        private Label m_lblMeasureMode;

        #endregion // Instance Fields

        #region Methods
        
        private void UpdateAdcTotalChannelsInfoIcon()
        {
            // A count of 0 shows the ADC-disabled notice; any other count passes an empty string,
            // which removes the icon.
            string err = m_settings.AdcTotalChannels == 0 ? Resources.AdcDisabled : string.Empty;
            m_infoProvider.SetError(m_numAdcTotalChannels, err);
        }

        public void UpdatePinAlias()
        {
            // Public so that code outside this tab can refresh the ADC pin alias after pin
            // changes.
            m_parameters.Pins.SetAdcPinAlias();
        }
        
        private void m_cbAdcResolution_Format(object sender, ListControlConvertEventArgs e)
        {
            // e.ListItem is the enum value held in the list; e.Value becomes the text the combo
            // box displays.
            e.Value = CyFormat.AdcResolutionFormat((CyEAdcResolution)e.ListItem);
        }

        private void m_cbAdcMeasureMode_Format(object sender, ListControlConvertEventArgs e)
        {
            e.Value = CyFormat.AdcMeasureModeFormat((CyEAdcMeasureModeType)e.ListItem);
        }
        
        #endregion // Methods

        #region Event Handlers

        private void m_numAdcTotalChannels_TextChanged(object sender, EventArgs e)
        {
            // The field name passed for messages is the label text with colons and spaces trimmed
            // from both ends, e.g. "Total channels:" becomes "Total channels".
            bool isValid = ValidateNumeric(
                m_numAdcTotalChannels, (int)m_numAdcTotalChannels.Minimum, (int)m_numAdcTotalChannels.Maximum, m_lblAdcTotalChannels.Text.Trim(':', ' '));

            int totalChannels = 0;
            // Out-of-range or non-numeric text leaves the stored count unchanged. The settings are
            // written before the icon update because UpdateAdcTotalChannelsInfoIcon reads the
            // count from the settings, not from the control.
            if (int.TryParse(m_numAdcTotalChannels.Text, out totalChannels) && isValid)
            {
                m_settings.AdcTotalChannels = totalChannels;

                UpdateAdcTotalChannelsInfoIcon();
                UpdatePinAlias();
                m_parameters.SetSchematicParams();
            }
        }

        private void m_cbAdcResolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            // No range check is needed: DropDownList style limits the choice to the enum values
            // added by FillEnum.
            m_settings.AdcResolution = (CyEAdcResolution)m_cbAdcResolution.SelectedItem;
        }

        private void m_cbAdcMeasureMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_settings.AdcMeasureMode = (CyEAdcMeasureModeType)m_cbAdcMeasureMode.SelectedItem;
        }

        #endregion // Event Handlers

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_cbAdcResolution.Format -= new ListControlConvertEventHandler(m_cbAdcResolution_Format);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base class disposes its own resources after this tab's components.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyAdcTab));
            this.m_lblAdcTotalChannels = new System.Windows.Forms.Label();
            this.m_lblAdcResolution = new System.Windows.Forms.Label();
            this.m_numAdcTotalChannels = new System.Windows.Forms.NumericUpDown();
            this.m_cbAdcResolution = new System.Windows.Forms.ComboBox();
            this.m_infoProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.m_cbAdcMeasureMode = new System.Windows.Forms.ComboBox();
            this.m_lblMeasureMode = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_numAdcTotalChannels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_infoProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblAdcTotalChannels
            // 
            resources.ApplyResources(this.m_lblAdcTotalChannels, "m_lblAdcTotalChannels");
            this.m_lblAdcTotalChannels.Name = "m_lblAdcTotalChannels";
            this.m_lblAdcTotalChannels.Tag = "AdcTotalChannels";
            // 
            // m_lblAdcResolution
            // 
            resources.ApplyResources(this.m_lblAdcResolution, "m_lblAdcResolution");
            this.m_lblAdcResolution.Name = "m_lblAdcResolution";
            this.m_lblAdcResolution.Tag = "AdcResolution";
            // 
            // m_numAdcTotalChannels
            // 
            resources.ApplyResources(this.m_numAdcTotalChannels, "m_numAdcTotalChannels");
            this.m_numAdcTotalChannels.Name = "m_numAdcTotalChannels";
            this.m_numAdcTotalChannels.Tag = "AdcTotalChannels";
            // 
            // m_cbAdcResolution
            // 
            this.m_cbAdcResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbAdcResolution.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbAdcResolution, "m_cbAdcResolution");
            this.m_cbAdcResolution.Name = "m_cbAdcResolution";
            this.m_cbAdcResolution.Tag = "AdcResolution";
            this.m_cbAdcResolution.SelectedIndexChanged += new System.EventHandler(this.m_cbAdcResolution_SelectedIndexChanged);
            // 
            // m_infoProvider
            // 
            this.m_infoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.m_infoProvider.ContainerControl = this;
            resources.ApplyResources(this.m_infoProvider, "m_infoProvider");
            // 
            // m_cbAdcMeasureMode
            // 
            this.m_cbAdcMeasureMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbAdcMeasureMode.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbAdcMeasureMode, "m_cbAdcMeasureMode");
            this.m_cbAdcMeasureMode.Name = "m_cbAdcMeasureMode";
            this.m_cbAdcMeasureMode.Tag = "AdcMeasureMode";
            this.m_cbAdcMeasureMode.SelectedIndexChanged += new System.EventHandler(this.m_cbAdcMeasureMode_SelectedIndexChanged);
            // 
            // m_lblMeasureMode
            // 
            resources.ApplyResources(this.m_lblMeasureMode, "m_lblMeasureMode");
            this.m_lblMeasureMode.Name = "m_lblMeasureMode";
            this.m_lblMeasureMode.Tag = "AdcMeasureMode";
            // 
            // CyAdcTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_cbAdcMeasureMode);
            this.Controls.Add(this.m_lblMeasureMode);
            this.Controls.Add(this.m_numAdcTotalChannels);
            this.Controls.Add(this.m_cbAdcResolution);
            this.Controls.Add(this.m_lblAdcResolution);
            this.Controls.Add(this.m_lblAdcTotalChannels);
            this.DoubleBuffered = true;
            this.Name = "CyAdcTab";
            ((System.ComponentModel.ISupportInitialize)(this.m_numAdcTotalChannels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_infoProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Component Designer generated code
    }
}
