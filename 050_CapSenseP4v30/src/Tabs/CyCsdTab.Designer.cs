namespace CapSense_P4_v3_0.Tabs
{
    partial class CyCsdTab
    {
        # region Local Members

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        # region Global

        private System.Windows.Forms.GroupBox m_gbScanSettings;
        private System.Windows.Forms.CheckBox m_chbCsdCommonSenseClockEnable;
        private System.Windows.Forms.ComboBox m_cbCsdSenseClockSource;
        private System.Windows.Forms.ComboBox m_cbCsdInactiveSensorConnection;
        private System.Windows.Forms.ComboBox m_cbCsdModClockFreq;
        private System.Windows.Forms.Label m_lblCsdSenseClockFreq;
        private System.Windows.Forms.Label m_lblCsdSenseClockSource;
        private System.Windows.Forms.Label m_lblCsdModClockFreq;

        # endregion

        # region Miscellaneous

        private System.Windows.Forms.CheckBox m_chbCsd2xEnable;
        private System.Windows.Forms.ComboBox m_cbCsdIdacConfig;
        private System.Windows.Forms.Label m_lblCsdIdacConfig;
        private System.Windows.Forms.CheckBox m_chbCsdIdacCompEnable;
        private System.Windows.Forms.CheckBox m_chbCsdIdacAutoCalibrateEnable;

        # endregion

        # region Shield

        private System.Windows.Forms.Label m_lblCsd0ShieldDelay;
        private System.Windows.Forms.ComboBox m_cbCsd0ShieldDelay;
        private System.Windows.Forms.Label m_lblCsd0TotalShieldCount;
        private System.Windows.Forms.CheckBox m_chbCsd1ShieldEnable;
        private System.Windows.Forms.CheckBox m_chbCsd0ShieldEnable;
        private System.Windows.Forms.GroupBox m_gbCsd0Shield;
        private System.Windows.Forms.Label m_lblCsdInactiveSensorConnection;
        private System.Windows.Forms.ComboBox m_cbCsd0ShieldPrechargeSource;
        private System.Windows.Forms.Label m_lblCsd0ShieldPrechargeSource;
        private System.Windows.Forms.NumericUpDown m_numCsd0TotalShieldCount;
        private System.Windows.Forms.CheckBox m_chbCsd0ShieldTankEnable;
        private System.Windows.Forms.GroupBox m_gbCsd1Shield;
        private System.Windows.Forms.Label m_lblCsd1TotalShieldCount;
        private System.Windows.Forms.CheckBox m_chbCsd1ShieldTankEnable;
        private System.Windows.Forms.Label m_lblCsd1ShieldDelay;
        private System.Windows.Forms.Label m_lblCsd1ShieldPrechargeSource;
        private System.Windows.Forms.NumericUpDown m_numCsd1TotalShieldCount;
        private System.Windows.Forms.ComboBox m_cbCsd1ShieldDelay;
        private System.Windows.Forms.ComboBox m_cbCsd1ShieldPrechargeSource;
        private System.Windows.Forms.Label m_lblSplitter;
        private System.Windows.Forms.Panel m_panelMisc;
        private System.Windows.Forms.Label m_txtActualCsdModClockFreq;
        private System.Windows.Forms.Label m_lblActualCsdModClockFreq;
        private System.Windows.Forms.Label m_txtActualCsdSenseClockFreq;
        private System.Windows.Forms.Label m_lblActualCsdSenseClockFreq;
        private System.Windows.Forms.ComboBox m_cbCsd0ShieldSwitchRes;
        private System.Windows.Forms.Label m_lblCsd0ShieldSwitchRes;
        private System.Windows.Forms.ComboBox m_cbCsdSenseClockFreq;

        # endregion

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyCsdTab));
            this.m_chbCsd1ShieldEnable = new System.Windows.Forms.CheckBox();
            this.m_chbCsd0ShieldEnable = new System.Windows.Forms.CheckBox();
            this.m_gbCsd0Shield = new System.Windows.Forms.GroupBox();
            this.m_cbCsd0ShieldSwitchRes = new System.Windows.Forms.ComboBox();
            this.m_lblCsd0ShieldSwitchRes = new System.Windows.Forms.Label();
            this.m_numCsd0TotalShieldCount = new System.Windows.Forms.NumericUpDown();
            this.m_chbCsd0ShieldTankEnable = new System.Windows.Forms.CheckBox();
            this.m_lblCsd0TotalShieldCount = new System.Windows.Forms.Label();
            this.m_cbCsd0ShieldPrechargeSource = new System.Windows.Forms.ComboBox();
            this.m_cbCsd0ShieldDelay = new System.Windows.Forms.ComboBox();
            this.m_lblCsd0ShieldDelay = new System.Windows.Forms.Label();
            this.m_lblCsd0ShieldPrechargeSource = new System.Windows.Forms.Label();
            this.m_chbCsd2xEnable = new System.Windows.Forms.CheckBox();
            this.m_chbCsdIdacCompEnable = new System.Windows.Forms.CheckBox();
            this.m_chbCsdIdacAutoCalibrateEnable = new System.Windows.Forms.CheckBox();
            this.m_gbScanSettings = new System.Windows.Forms.GroupBox();
            this.m_cbCsdSenseClockFreq = new System.Windows.Forms.ComboBox();
            this.m_lblSplitter = new System.Windows.Forms.Label();
            this.m_txtActualCsdSenseClockFreq = new System.Windows.Forms.Label();
            this.m_lblActualCsdSenseClockFreq = new System.Windows.Forms.Label();
            this.m_txtActualCsdModClockFreq = new System.Windows.Forms.Label();
            this.m_lblActualCsdModClockFreq = new System.Windows.Forms.Label();
            this.m_cbCsdInactiveSensorConnection = new System.Windows.Forms.ComboBox();
            this.m_lblCsdModClockFreq = new System.Windows.Forms.Label();
            this.m_lblCsdInactiveSensorConnection = new System.Windows.Forms.Label();
            this.m_lblCsdSenseClockSource = new System.Windows.Forms.Label();
            this.m_cbCsdSenseClockSource = new System.Windows.Forms.ComboBox();
            this.m_cbCsdModClockFreq = new System.Windows.Forms.ComboBox();
            this.m_chbCsdCommonSenseClockEnable = new System.Windows.Forms.CheckBox();
            this.m_lblCsdSenseClockFreq = new System.Windows.Forms.Label();
            this.m_gbCsd1Shield = new System.Windows.Forms.GroupBox();
            this.m_chbCsd1ShieldTankEnable = new System.Windows.Forms.CheckBox();
            this.m_numCsd1TotalShieldCount = new System.Windows.Forms.NumericUpDown();
            this.m_lblCsd1TotalShieldCount = new System.Windows.Forms.Label();
            this.m_lblCsd1ShieldPrechargeSource = new System.Windows.Forms.Label();
            this.m_lblCsd1ShieldDelay = new System.Windows.Forms.Label();
            this.m_cbCsd1ShieldDelay = new System.Windows.Forms.ComboBox();
            this.m_cbCsd1ShieldPrechargeSource = new System.Windows.Forms.ComboBox();
            this.m_panelMisc = new System.Windows.Forms.Panel();
            this.m_cbCsdIdacConfig = new System.Windows.Forms.ComboBox();
            this.m_lblCsdIdacConfig = new System.Windows.Forms.Label();
            this.m_gbCsd0Shield.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numCsd0TotalShieldCount)).BeginInit();
            this.m_gbScanSettings.SuspendLayout();
            this.m_gbCsd1Shield.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numCsd1TotalShieldCount)).BeginInit();
            this.m_panelMisc.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_chbCsd1ShieldEnable
            // 
            resources.ApplyResources(this.m_chbCsd1ShieldEnable, "m_chbCsd1ShieldEnable");
            this.m_chbCsd1ShieldEnable.Name = "m_chbCsd1ShieldEnable";
            this.m_chbCsd1ShieldEnable.Tag = "Csd1ShieldEnable";
            this.m_chbCsd1ShieldEnable.UseVisualStyleBackColor = true;
            this.m_chbCsd1ShieldEnable.CheckedChanged += new System.EventHandler(this.m_chbCsd1ShieldEnable_CheckedChanged);
            // 
            // m_chbCsd0ShieldEnable
            // 
            resources.ApplyResources(this.m_chbCsd0ShieldEnable, "m_chbCsd0ShieldEnable");
            this.m_chbCsd0ShieldEnable.Name = "m_chbCsd0ShieldEnable";
            this.m_chbCsd0ShieldEnable.Tag = "Csd0ShieldEnable";
            this.m_chbCsd0ShieldEnable.UseVisualStyleBackColor = true;
            this.m_chbCsd0ShieldEnable.CheckedChanged += new System.EventHandler(this.m_chbCsd0ShieldEnable_CheckedChanged);
            // 
            // m_gbCsd0Shield
            // 
            this.m_gbCsd0Shield.Controls.Add(this.m_cbCsd0ShieldSwitchRes);
            this.m_gbCsd0Shield.Controls.Add(this.m_lblCsd0ShieldSwitchRes);
            this.m_gbCsd0Shield.Controls.Add(this.m_numCsd0TotalShieldCount);
            this.m_gbCsd0Shield.Controls.Add(this.m_chbCsd0ShieldTankEnable);
            this.m_gbCsd0Shield.Controls.Add(this.m_lblCsd0TotalShieldCount);
            this.m_gbCsd0Shield.Controls.Add(this.m_cbCsd0ShieldPrechargeSource);
            this.m_gbCsd0Shield.Controls.Add(this.m_cbCsd0ShieldDelay);
            this.m_gbCsd0Shield.Controls.Add(this.m_lblCsd0ShieldDelay);
            this.m_gbCsd0Shield.Controls.Add(this.m_lblCsd0ShieldPrechargeSource);
            resources.ApplyResources(this.m_gbCsd0Shield, "m_gbCsd0Shield");
            this.m_gbCsd0Shield.Name = "m_gbCsd0Shield";
            this.m_gbCsd0Shield.TabStop = false;
            // 
            // m_cbCsd0ShieldSwitchRes
            // 
            this.m_cbCsd0ShieldSwitchRes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsd0ShieldSwitchRes.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsd0ShieldSwitchRes, "m_cbCsd0ShieldSwitchRes");
            this.m_cbCsd0ShieldSwitchRes.Name = "m_cbCsd0ShieldSwitchRes";
            this.m_cbCsd0ShieldSwitchRes.Tag = "CsdShieldSwitchRes";
            this.m_cbCsd0ShieldSwitchRes.SelectedIndexChanged += new System.EventHandler(this.m_cbCsd0ShieldSwitchRes_SelectedIndexChanged);
            // 
            // m_lblCsd0ShieldSwitchRes
            // 
            resources.ApplyResources(this.m_lblCsd0ShieldSwitchRes, "m_lblCsd0ShieldSwitchRes");
            this.m_lblCsd0ShieldSwitchRes.Name = "m_lblCsd0ShieldSwitchRes";
            this.m_lblCsd0ShieldSwitchRes.Tag = "CsdShieldSwitchRes";
            // 
            // m_numCsd0TotalShieldCount
            // 
            resources.ApplyResources(this.m_numCsd0TotalShieldCount, "m_numCsd0TotalShieldCount");
            this.m_numCsd0TotalShieldCount.Name = "m_numCsd0TotalShieldCount";
            this.m_numCsd0TotalShieldCount.Tag = "Csd0TotalShieldCount";
            this.m_numCsd0TotalShieldCount.ValueChanged += new System.EventHandler(this.m_numCsdTotalShieldCount_ValueChanged);
            // 
            // m_chbCsd0ShieldTankEnable
            // 
            resources.ApplyResources(this.m_chbCsd0ShieldTankEnable, "m_chbCsd0ShieldTankEnable");
            this.m_chbCsd0ShieldTankEnable.Name = "m_chbCsd0ShieldTankEnable";
            this.m_chbCsd0ShieldTankEnable.Tag = "Csd0ShieldTankEnable";
            this.m_chbCsd0ShieldTankEnable.UseVisualStyleBackColor = true;
            this.m_chbCsd0ShieldTankEnable.CheckedChanged += new System.EventHandler(this.m_chbCsd0ShieldTankEnable_CheckedChanged);
            // 
            // m_lblCsd0TotalShieldCount
            // 
            resources.ApplyResources(this.m_lblCsd0TotalShieldCount, "m_lblCsd0TotalShieldCount");
            this.m_lblCsd0TotalShieldCount.Name = "m_lblCsd0TotalShieldCount";
            this.m_lblCsd0TotalShieldCount.Tag = "Csd0TotalShieldCount";
            // 
            // m_cbCsd0ShieldPrechargeSource
            // 
            this.m_cbCsd0ShieldPrechargeSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsd0ShieldPrechargeSource.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsd0ShieldPrechargeSource, "m_cbCsd0ShieldPrechargeSource");
            this.m_cbCsd0ShieldPrechargeSource.Name = "m_cbCsd0ShieldPrechargeSource";
            this.m_cbCsd0ShieldPrechargeSource.Tag = "Csd0ShieldPrechargeSource";
            this.m_cbCsd0ShieldPrechargeSource.SelectedIndexChanged += new System.EventHandler(this.m_cbCsd0ShieldPrechargeSource_SelectedIndexChanged);
            // 
            // m_cbCsd0ShieldDelay
            // 
            this.m_cbCsd0ShieldDelay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsd0ShieldDelay.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsd0ShieldDelay, "m_cbCsd0ShieldDelay");
            this.m_cbCsd0ShieldDelay.Name = "m_cbCsd0ShieldDelay";
            this.m_cbCsd0ShieldDelay.Tag = "Csd0ShieldDelayV1";
            this.m_cbCsd0ShieldDelay.SelectedIndexChanged += new System.EventHandler(this.m_cbCsd0ShieldDelay_SelectedIndexChanged);
            // 
            // m_lblCsd0ShieldDelay
            // 
            resources.ApplyResources(this.m_lblCsd0ShieldDelay, "m_lblCsd0ShieldDelay");
            this.m_lblCsd0ShieldDelay.Name = "m_lblCsd0ShieldDelay";
            this.m_lblCsd0ShieldDelay.Tag = "Csd0ShieldDelayV1";
            // 
            // m_lblCsd0ShieldPrechargeSource
            // 
            resources.ApplyResources(this.m_lblCsd0ShieldPrechargeSource, "m_lblCsd0ShieldPrechargeSource");
            this.m_lblCsd0ShieldPrechargeSource.Name = "m_lblCsd0ShieldPrechargeSource";
            this.m_lblCsd0ShieldPrechargeSource.Tag = "Csd0ShieldPrechargeSource";
            // 
            // m_chbCsd2xEnable
            // 
            resources.ApplyResources(this.m_chbCsd2xEnable, "m_chbCsd2xEnable");
            this.m_chbCsd2xEnable.Name = "m_chbCsd2xEnable";
            this.m_chbCsd2xEnable.Tag = "Csd2xEnable";
            this.m_chbCsd2xEnable.UseVisualStyleBackColor = true;
            this.m_chbCsd2xEnable.CheckedChanged += new System.EventHandler(this.m_chbCsd2xEnable_CheckedChanged);
            // 
            // m_chbCsdIdacCompEnable
            // 
            resources.ApplyResources(this.m_chbCsdIdacCompEnable, "m_chbCsdIdacCompEnable");
            this.m_chbCsdIdacCompEnable.Name = "m_chbCsdIdacCompEnable";
            this.m_chbCsdIdacCompEnable.Tag = "CsdIdacCompEnable";
            this.m_chbCsdIdacCompEnable.UseVisualStyleBackColor = true;
            this.m_chbCsdIdacCompEnable.CheckedChanged += new System.EventHandler(this.m_chbCsdIdacCompEnable_CheckedChanged);
            // 
            // m_chbCsdIdacAutoCalibrateEnable
            // 
            resources.ApplyResources(this.m_chbCsdIdacAutoCalibrateEnable, "m_chbCsdIdacAutoCalibrateEnable");
            this.m_chbCsdIdacAutoCalibrateEnable.Name = "m_chbCsdIdacAutoCalibrateEnable";
            this.m_chbCsdIdacAutoCalibrateEnable.Tag = "CsdIdacAutoCalibrateEnable";
            this.m_chbCsdIdacAutoCalibrateEnable.UseVisualStyleBackColor = true;
            this.m_chbCsdIdacAutoCalibrateEnable.CheckedChanged += new System.EventHandler(this.m_chbCsdIdacAutoCalibrateEnable_CheckedChanged);
            // 
            // m_gbScanSettings
            // 
            this.m_gbScanSettings.Controls.Add(this.m_cbCsdSenseClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblSplitter);
            this.m_gbScanSettings.Controls.Add(this.m_txtActualCsdSenseClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblActualCsdSenseClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_txtActualCsdModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblActualCsdModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_cbCsdInactiveSensorConnection);
            this.m_gbScanSettings.Controls.Add(this.m_lblCsdModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_lblCsdInactiveSensorConnection);
            this.m_gbScanSettings.Controls.Add(this.m_lblCsdSenseClockSource);
            this.m_gbScanSettings.Controls.Add(this.m_cbCsdSenseClockSource);
            this.m_gbScanSettings.Controls.Add(this.m_cbCsdModClockFreq);
            this.m_gbScanSettings.Controls.Add(this.m_chbCsdCommonSenseClockEnable);
            this.m_gbScanSettings.Controls.Add(this.m_lblCsdSenseClockFreq);
            resources.ApplyResources(this.m_gbScanSettings, "m_gbScanSettings");
            this.m_gbScanSettings.Name = "m_gbScanSettings";
            this.m_gbScanSettings.TabStop = false;
            // 
            // m_cbCsdSenseClockFreq
            // 
            this.m_cbCsdSenseClockFreq.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsdSenseClockFreq, "m_cbCsdSenseClockFreq");
            this.m_cbCsdSenseClockFreq.Name = "m_cbCsdSenseClockFreq";
            this.m_cbCsdSenseClockFreq.Tag = "CsdSenseClockFreq";
            this.m_cbCsdSenseClockFreq.EnabledChanged += new System.EventHandler(this.m_cbCsdSenseClockFreq_EnabledChanged);
            this.m_cbCsdSenseClockFreq.TextChanged += new System.EventHandler(this.m_cbCsdSenseClockFreq_TextChanged);
            // 
            // m_lblSplitter
            // 
            resources.ApplyResources(this.m_lblSplitter, "m_lblSplitter");
            this.m_lblSplitter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_lblSplitter.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_lblSplitter.Name = "m_lblSplitter";
            // 
            // m_txtActualCsdSenseClockFreq
            // 
            resources.ApplyResources(this.m_txtActualCsdSenseClockFreq, "m_txtActualCsdSenseClockFreq");
            this.m_txtActualCsdSenseClockFreq.Name = "m_txtActualCsdSenseClockFreq";
            this.m_txtActualCsdSenseClockFreq.Tag = "CsdSenseClockActualFreq";
            // 
            // m_lblActualCsdSenseClockFreq
            // 
            resources.ApplyResources(this.m_lblActualCsdSenseClockFreq, "m_lblActualCsdSenseClockFreq");
            this.m_lblActualCsdSenseClockFreq.Name = "m_lblActualCsdSenseClockFreq";
            this.m_lblActualCsdSenseClockFreq.Tag = "CsdSenseClockActualFreq";
            // 
            // m_txtActualCsdModClockFreq
            // 
            resources.ApplyResources(this.m_txtActualCsdModClockFreq, "m_txtActualCsdModClockFreq");
            this.m_txtActualCsdModClockFreq.Name = "m_txtActualCsdModClockFreq";
            this.m_txtActualCsdModClockFreq.Tag = "CsdModClockActualFreq";
            // 
            // m_lblActualCsdModClockFreq
            // 
            resources.ApplyResources(this.m_lblActualCsdModClockFreq, "m_lblActualCsdModClockFreq");
            this.m_lblActualCsdModClockFreq.Name = "m_lblActualCsdModClockFreq";
            this.m_lblActualCsdModClockFreq.Tag = "CsdModClockActualFreq";
            // 
            // m_cbCsdInactiveSensorConnection
            // 
            this.m_cbCsdInactiveSensorConnection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsdInactiveSensorConnection.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsdInactiveSensorConnection, "m_cbCsdInactiveSensorConnection");
            this.m_cbCsdInactiveSensorConnection.Name = "m_cbCsdInactiveSensorConnection";
            this.m_cbCsdInactiveSensorConnection.Tag = "CsdInactiveSensorConnection";
            this.m_cbCsdInactiveSensorConnection.SelectedIndexChanged += new System.EventHandler(this.m_cbCsdInactiveSensorConnection_SelectedIndexChanged);
            // 
            // m_lblCsdModClockFreq
            // 
            resources.ApplyResources(this.m_lblCsdModClockFreq, "m_lblCsdModClockFreq");
            this.m_lblCsdModClockFreq.Name = "m_lblCsdModClockFreq";
            this.m_lblCsdModClockFreq.Tag = "CsdModClockFreq";
            // 
            // m_lblCsdInactiveSensorConnection
            // 
            resources.ApplyResources(this.m_lblCsdInactiveSensorConnection, "m_lblCsdInactiveSensorConnection");
            this.m_lblCsdInactiveSensorConnection.Name = "m_lblCsdInactiveSensorConnection";
            this.m_lblCsdInactiveSensorConnection.Tag = "CsdInactiveSensorConnection";
            // 
            // m_lblCsdSenseClockSource
            // 
            resources.ApplyResources(this.m_lblCsdSenseClockSource, "m_lblCsdSenseClockSource");
            this.m_lblCsdSenseClockSource.Name = "m_lblCsdSenseClockSource";
            this.m_lblCsdSenseClockSource.Tag = "CsdSenseClockSource";
            // 
            // m_cbCsdSenseClockSource
            // 
            this.m_cbCsdSenseClockSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsdSenseClockSource.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsdSenseClockSource, "m_cbCsdSenseClockSource");
            this.m_cbCsdSenseClockSource.Name = "m_cbCsdSenseClockSource";
            this.m_cbCsdSenseClockSource.Tag = "CsdSenseClockSource";
            this.m_cbCsdSenseClockSource.SelectedIndexChanged += new System.EventHandler(this.m_cbCsdSenseClockSource_SelectedIndexChanged);
            // 
            // m_cbCsdModClockFreq
            // 
            this.m_cbCsdModClockFreq.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsdModClockFreq, "m_cbCsdModClockFreq");
            this.m_cbCsdModClockFreq.Name = "m_cbCsdModClockFreq";
            this.m_cbCsdModClockFreq.Tag = "CsdModClockFreq";
            this.m_cbCsdModClockFreq.EnabledChanged += new System.EventHandler(this.m_cbCsdModClockFreq_EnabledChanged);
            this.m_cbCsdModClockFreq.TextChanged += new System.EventHandler(this.m_cbCsdModClockFreq_TextChanged);
            // 
            // m_chbCsdCommonSenseClockEnable
            // 
            resources.ApplyResources(this.m_chbCsdCommonSenseClockEnable, "m_chbCsdCommonSenseClockEnable");
            this.m_chbCsdCommonSenseClockEnable.Name = "m_chbCsdCommonSenseClockEnable";
            this.m_chbCsdCommonSenseClockEnable.Tag = "CsdCommonSenseClockEnable";
            this.m_chbCsdCommonSenseClockEnable.UseVisualStyleBackColor = true;
            this.m_chbCsdCommonSenseClockEnable.CheckedChanged += new System.EventHandler(this.m_chbCsdCommonSenseClockEnable_CheckedChanged);
            // 
            // m_lblCsdSenseClockFreq
            // 
            resources.ApplyResources(this.m_lblCsdSenseClockFreq, "m_lblCsdSenseClockFreq");
            this.m_lblCsdSenseClockFreq.Name = "m_lblCsdSenseClockFreq";
            this.m_lblCsdSenseClockFreq.Tag = "CsdSenseClockFreq";
            // 
            // m_gbCsd1Shield
            // 
            resources.ApplyResources(this.m_gbCsd1Shield, "m_gbCsd1Shield");
            this.m_gbCsd1Shield.Controls.Add(this.m_chbCsd1ShieldTankEnable);
            this.m_gbCsd1Shield.Controls.Add(this.m_numCsd1TotalShieldCount);
            this.m_gbCsd1Shield.Controls.Add(this.m_lblCsd1TotalShieldCount);
            this.m_gbCsd1Shield.Controls.Add(this.m_lblCsd1ShieldPrechargeSource);
            this.m_gbCsd1Shield.Controls.Add(this.m_lblCsd1ShieldDelay);
            this.m_gbCsd1Shield.Controls.Add(this.m_cbCsd1ShieldDelay);
            this.m_gbCsd1Shield.Controls.Add(this.m_cbCsd1ShieldPrechargeSource);
            this.m_gbCsd1Shield.Name = "m_gbCsd1Shield";
            this.m_gbCsd1Shield.TabStop = false;
            // 
            // m_chbCsd1ShieldTankEnable
            // 
            resources.ApplyResources(this.m_chbCsd1ShieldTankEnable, "m_chbCsd1ShieldTankEnable");
            this.m_chbCsd1ShieldTankEnable.Name = "m_chbCsd1ShieldTankEnable";
            this.m_chbCsd1ShieldTankEnable.Tag = "Csd1ShieldTankEnable";
            this.m_chbCsd1ShieldTankEnable.UseVisualStyleBackColor = true;
            this.m_chbCsd1ShieldTankEnable.CheckedChanged += new System.EventHandler(this.m_chbCsd1ShieldTankEnable_CheckedChanged);
            // 
            // m_numCsd1TotalShieldCount
            // 
            resources.ApplyResources(this.m_numCsd1TotalShieldCount, "m_numCsd1TotalShieldCount");
            this.m_numCsd1TotalShieldCount.Name = "m_numCsd1TotalShieldCount";
            this.m_numCsd1TotalShieldCount.Tag = "Csd1TotalShieldCount";
            this.m_numCsd1TotalShieldCount.ValueChanged += new System.EventHandler(this.m_numCsdTotalShieldCount_ValueChanged);
            // 
            // m_lblCsd1TotalShieldCount
            // 
            resources.ApplyResources(this.m_lblCsd1TotalShieldCount, "m_lblCsd1TotalShieldCount");
            this.m_lblCsd1TotalShieldCount.Name = "m_lblCsd1TotalShieldCount";
            this.m_lblCsd1TotalShieldCount.Tag = "Csd1TotalShieldCount";
            // 
            // m_lblCsd1ShieldPrechargeSource
            // 
            resources.ApplyResources(this.m_lblCsd1ShieldPrechargeSource, "m_lblCsd1ShieldPrechargeSource");
            this.m_lblCsd1ShieldPrechargeSource.Name = "m_lblCsd1ShieldPrechargeSource";
            this.m_lblCsd1ShieldPrechargeSource.Tag = "Csd1ShieldPrechargeSource";
            // 
            // m_lblCsd1ShieldDelay
            // 
            resources.ApplyResources(this.m_lblCsd1ShieldDelay, "m_lblCsd1ShieldDelay");
            this.m_lblCsd1ShieldDelay.Name = "m_lblCsd1ShieldDelay";
            this.m_lblCsd1ShieldDelay.Tag = "Csd1ShieldDelayV1";
            // 
            // m_cbCsd1ShieldDelay
            // 
            this.m_cbCsd1ShieldDelay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsd1ShieldDelay.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsd1ShieldDelay, "m_cbCsd1ShieldDelay");
            this.m_cbCsd1ShieldDelay.Name = "m_cbCsd1ShieldDelay";
            this.m_cbCsd1ShieldDelay.Tag = "Csd1ShieldDelayV1";
            this.m_cbCsd1ShieldDelay.SelectedIndexChanged += new System.EventHandler(this.m_cbCsd1ShieldDelay_SelectedIndexChanged);
            // 
            // m_cbCsd1ShieldPrechargeSource
            // 
            this.m_cbCsd1ShieldPrechargeSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsd1ShieldPrechargeSource.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsd1ShieldPrechargeSource, "m_cbCsd1ShieldPrechargeSource");
            this.m_cbCsd1ShieldPrechargeSource.Name = "m_cbCsd1ShieldPrechargeSource";
            this.m_cbCsd1ShieldPrechargeSource.Tag = "Csd1ShieldPrechargeSource";
            this.m_cbCsd1ShieldPrechargeSource.SelectedIndexChanged += new System.EventHandler(this.m_cbCsd1ShieldPrechargeSource_SelectedIndexChanged);
            // 
            // m_panelMisc
            // 
            this.m_panelMisc.Controls.Add(this.m_cbCsdIdacConfig);
            this.m_panelMisc.Controls.Add(this.m_lblCsdIdacConfig);
            this.m_panelMisc.Controls.Add(this.m_chbCsdIdacAutoCalibrateEnable);
            this.m_panelMisc.Controls.Add(this.m_chbCsdIdacCompEnable);
            this.m_panelMisc.Controls.Add(this.m_chbCsd2xEnable);
            resources.ApplyResources(this.m_panelMisc, "m_panelMisc");
            this.m_panelMisc.Name = "m_panelMisc";
            // 
            // m_cbCsdIdacConfig
            // 
            this.m_cbCsdIdacConfig.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsdIdacConfig.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbCsdIdacConfig, "m_cbCsdIdacConfig");
            this.m_cbCsdIdacConfig.Name = "m_cbCsdIdacConfig";
            this.m_cbCsdIdacConfig.Tag = "CsdIdacConfig";
            this.m_cbCsdIdacConfig.SelectedIndexChanged += new System.EventHandler(this.m_cbCsdIdacConfig_SelectedIndexChanged);
            // 
            // m_lblCsdIdacConfig
            // 
            resources.ApplyResources(this.m_lblCsdIdacConfig, "m_lblCsdIdacConfig");
            this.m_lblCsdIdacConfig.Name = "m_lblCsdIdacConfig";
            this.m_lblCsdIdacConfig.Tag = "CsdIdacConfig";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_panelMisc);
            this.Controls.Add(this.m_chbCsd1ShieldEnable);
            this.Controls.Add(this.m_gbScanSettings);
            this.Controls.Add(this.m_chbCsd0ShieldEnable);
            this.Controls.Add(this.m_gbCsd1Shield);
            this.Controls.Add(this.m_gbCsd0Shield);
            this.DoubleBuffered = true;
            this.Name = "CyCsdTab";
            this.m_gbCsd0Shield.ResumeLayout(false);
            this.m_gbCsd0Shield.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numCsd0TotalShieldCount)).EndInit();
            this.m_gbScanSettings.ResumeLayout(false);
            this.m_gbScanSettings.PerformLayout();
            this.m_gbCsd1Shield.ResumeLayout(false);
            this.m_gbCsd1Shield.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numCsd1TotalShieldCount)).EndInit();
            this.m_panelMisc.ResumeLayout(false);
            this.m_panelMisc.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
