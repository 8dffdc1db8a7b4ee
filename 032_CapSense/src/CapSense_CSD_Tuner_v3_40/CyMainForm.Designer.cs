using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Styles;
using System.Reflection;
using CapSense_CSD_v3_40;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Extensions.Tuner;
using NorleNo.Extensions.Common;
using UIFramework.Product4.WinForms;
using ActiproSoftware.UIStudio.TabStrip;
using UIFramework.Product2.WinForms;

namespace CapSense_CSD_Tuner_v3_40
{
    partial class CyMainForm : Form
    {
        #region Extendded Tab
        CyFrmAdvanced m_frmAdvanced = new CyFrmAdvanced();
        CyRelationsControl m_relationsControl = new CyRelationsControl();
        CyFrmValidationReport m_frmValReport = new CyFrmValidationReport();

        int m_waited = 0;
        int m_postWaited = 0;

        uint m_packetsIndex = 0;
        volatile uint m_prev_packets_count1 = 0;
        uint m_prev_packets_count2 = 0;
        volatile uint m_packetsPerSecond = 0;
        CyValidationStage m_validationStage = CyValidationStage.stoped;
        int m_valLogIndex = 0;
        bool m_keyWasPressed = false;

        List<TreeNode> m_widgetPosNodes = new List<TreeNode>();
        #endregion

        bool m_updatingCheckBoxes = false;
        CySensorControlProperies m_sensorPropertiesObj = new CySensorControlProperies();
        CyGeneralProperies m_generalPropertiesObj = new CyGeneralProperies();
        CyCSTunerParameters m_packParams = null;
        List<TreeNode> m_chartsNodesList = new List<TreeNode>();
        System.ComponentModel.IContainer components = null;
        List<CySensorControl> m_sensorsControls = new List<CySensorControl>();
        bool updateChartScanReslution = true;
        int m_max_lineHeight = 0;
        Point m_lastLoc = default(Point);
        bool m_isDragMode = false;

        #region Constructor/Destructor

        public CyMainForm(ICyTunerCommApi_v2 comm, CyCSTunerParameters packParams)
		{
			InitializeComponent();

            m_pSchematic = new CyPanelScematic();
            m_pSchematic.Dock = DockStyle.Fill;
            m_pSchematic.AutoScroll = true;
            splitContainer.Panel1.Controls.Add(m_pSchematic);
            m_pSchematic.BringToFront();
            m_pSchematic.BackColor = Color.Transparent;
            
            m_pressHerePointer = new GaldeNiaHerePointer();
            m_pSchematic.Controls.Add(m_pressHerePointer);
            m_pressHerePointer.Visible = false;

            tsTuningTab.SendToBack();

            m_comm = new CyComunication(comm);
            tsbStop.Enabled = false;
            tsbRevertParameters.Enabled = false;

            propertiesSensor.SelectedObject = m_sensorPropertiesObj;
            propertiesGeneral.SelectedObject = m_generalPropertiesObj;

            UpdateValue(0);

            tChartGraphing.Series.Add(fastLineSignal);
            var m_emptyBitmap = new Bitmap(iconsList.ImageSize.Width, iconsList.ImageSize.Height);
            iconsList.Images.Add(m_emptyBitmap);
            tsbStart.ToolTipText = string.Format("{0} ({1})", tsbStart.ToolTipText, tsmiStart.ShortcutKeyDisplayString);
            tsbStop.ToolTipText = string.Format("{0} ({1})", tsbStop.ToolTipText, tsmiStop.ShortcutKeyDisplayString);
            tsbConfiguration.ToolTipText = string.Format("{0} ({1})", tsbConfiguration.Text, tsmiConfiguration.ShortcutKeyDisplayString);
            tsbEnableLogging.ToolTipText = string.Format("{0} ({1})", tsbEnableLogging.Text, tsmiEnableLogging.ShortcutKeyDisplayString);
            tsbAcquireValidationData.ToolTipText = string.Format("{0} ({1})", tsbAcquireValidationData.ToolTipText, tsmiAcquireValidationData.ShortcutKeyDisplayString);
            tsbHowDoIFixThis.ToolTipText = string.Format("{0} ({1})", tsbHowDoIFixThis.ToolTipText, tsmiHowDoIFixThis.ShortcutKeyDisplayString);
            tsbValidationAdvanced.ToolTipText = string.Format("{0} ({1})", tsbValidationAdvanced.ToolTipText, tsmiValidationAdvancedProperties.ShortcutKeyDisplayString);

            for (int i = 0; i < m_cmsWidgetControl.Items.Count;i++)
            {
                m_cmsWidgetControl.Items[i].Click += new EventHandler(m_miOperation_Click);
            }


            Load += new EventHandler(CyMainForm_Load);

            propertiesSensor.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid1_PropertyValueChanged);
            propertiesGeneral.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid1_PropertyValueChanged);
            tabsMain.SelectionChanged += new TabStripPageEventHandler(tabsMain_SelectionChanged);
            tsbHowDoIFixThis.Click += new EventHandler(tsmiHowDoIFixThis_Click);
            FormClosed += new FormClosedEventHandler(CyMainForm_FormClosed);
            m_relationsControl.m_pSchematic = m_pSchematic;

            this.m_packParams = packParams;
            this.m_packParams.m_updateStatusEvent += new EventHandler(UpdateFormStatus);
            
            timerPrintMessage.Start();
            timerFleshingElements.Start();
        }
        #endregion

        #region Event Handlers

        void tabsMain_SelectionChanged(object sender, TabStripPageEventArgs e)
        {
            this.timerUpdateGUI_Tick(sender, null);
        }

        public void UpdateFormStatus(object sender, EventArgs e)
        {
            var writer = this.m_packParams.m_tuningLog;

            this.m_treeViewGraphing.BackColor =  writer != null ? Color.LightGray : Color.White;
            this.tsbEnableLogging.Checked = writer == null ? false : true;
            this.tsmiEnableLogging.Checked = writer == null ? false : true;
            this.btnDefineLogFileName.Enabled = writer == null;
            this.cbAppendLogData.Enabled = writer == null;
            this.tsGraphingTab.Enabled = writer == null;
        }

        void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (m_packParams.m_settings.TuningMethod == CyTuningMethodOptions.IDAC)
            {
                if (e.ChangedItem.Label.EndsWith("Scan Resolution"))
                {
                    updateChartScanReslution = true;
                    UpdateMaxValue();
                }
                if (e.ChangedItem.Label.EndsWith("Hysteresis") || e.ChangedItem.Label.EndsWith("Finger Threshold (FT)") || e.ChangedItem.Label.EndsWith("Noise Threshold"))
                {
                    UpdateLines();
                }
                tsbRevertParameters.Enabled = true;
                m_packParams.SetCommitParams(null, null);
                if (propertiesSensor.SelectedObject != null && propertiesSensor.SelectedObject is CySensorControlProperies)
                {
                    m_comm.m_sensorWrite = (propertiesSensor.SelectedObject as CySensorControlProperies).m_scanSlot;
                    if (m_packParams.m_settings.Configuration == CyChannelConfig.FULL_CSD)
                    {
                        if (m_comm.m_sensorWrite.Channel == CyChannelNumber.CHANNEL_0)
                        {
                            int index = m_packParams.m_generator.m_listSSCh0.IndexOf(m_comm.m_sensorWrite);
                            if (m_packParams.m_generator.m_listSSCh1.Count > index && index > -1)
                                m_packParams.m_generator.m_listSSCh1[index].m_analogSwitchDivider = m_comm.m_sensorWrite.m_analogSwitchDivider;
                        }
                        else
                        {
                            int index = m_packParams.m_generator.m_listSSCh1.IndexOf(m_comm.m_sensorWrite);
                            if (m_packParams.m_generator.m_listSSCh0.Count > index && index > -1)
                                m_packParams.m_generator.m_listSSCh0[index].m_analogSwitchDivider = m_comm.m_sensorWrite.m_analogSwitchDivider;
                        }
                    }
                    m_comm.MakeWrite = m_comm.MakeWrite == CyMakeWrite.One_Sensor && !m_comm.m_isRunning ? CyMakeWrite.One_Sensor : CyMakeWrite.Impacted;
                }
                (s as PropertyGrid).Refresh();
            }
        }

        void m_miOperation_Click(object sender, EventArgs e)
        {
            if (m_cmsWidgetControl.SourceControl != null && m_cmsWidgetControl.SourceControl is CyWidgetFrameControl)
            {
                CyWidgetFrameControl ctrl = m_cmsWidgetControl.SourceControl as CyWidgetFrameControl;
                if (sender == m_miSendToBack)
                    ctrl.SendToBack();
                else if (sender == m_miBringToFront)
                    ctrl.BringToFront();
                else if (sender == m_miZoomIn)
                    ctrl.Zoom(-0.1f);
                if (ctrl.m_widget is Cy2DControl)
                {
                    if (sender == m_miFlipColsAxes)
                        (ctrl.m_widget as Cy2DControl).FlipPart(true, false);
                    else if (sender == m_miFlipRowsAxes)
                        (ctrl.m_widget as Cy2DControl).FlipPart(false, false);
                    else if (sender == m_miFlipColsRowsAxes)
                        (ctrl.m_widget as Cy2DControl).MakeFlipXY();
                    ctrl.SetRegion();
                }
                else
                {
                    if (sender == m_miRotateClockwise)
                        ctrl.m_widget.RotateWidgetAddToAngle(90);
                    else if (sender == m_miRotateCounterclockwise)
                        ctrl.m_widget.RotateWidgetAddToAngle(-90);
                    else if (sender == m_miFlip)
                        ctrl.m_widget.Flip(false);

                    ctrl.SetRegion();
                }
                ctrl.Invalidate();
            }
            
        }

        void m_cmsWidgetControl_Opening(object sender, CancelEventArgs e)
        {
            if (m_packParams.m_tunProps != null && m_packParams.m_tunProps.m_isValidationMode)
                e.Cancel = true;
            for (int i = 0; i < m_cmsWidgetControl.Items.Count; i++)
            {
                m_cmsWidgetControl.Items[i].Visible = true;
            }
            if (m_cmsWidgetControl.SourceControl != null && m_cmsWidgetControl.SourceControl is CyWidgetFrameControl)
            {
                var widget = (m_cmsWidgetControl.SourceControl as CyWidgetFrameControl).m_widget;
                bool widgetIsLinear = widget is CySliderLinearControl || widget is CySliderRadialControl;
                bool widgetIsLinearSimple = widget is CySliderLinearControl;
                bool isWidget2DControl = widget is Cy2DControl;

                m_miRotateClockwise.Visible = widgetIsLinearSimple;
                m_miRotateCounterclockwise.Visible = widgetIsLinearSimple;
                m_miFlip.Visible = widgetIsLinear;
                m_miFlipColsAxes.Visible = isWidget2DControl;
                m_miFlipRowsAxes.Visible = isWidget2DControl;
                m_miFlipColsRowsAxes.Visible = isWidget2DControl;
                m_miZoomIn.Visible = false;
                m_miZoomOut.Visible = false;
            }
        }

        void CyMainForm_Load(object sender, EventArgs e)
        {
            LoadNewData();

            m_defProps = m_packParams.Serialize(m_packParams);

            SetPropertyGridSplitterPosition(propertiesGeneral, 130);
            SetPropertyGridSplitterPosition(propertiesSensor, 130);
        }


        private void SetPropertyGridSplitterPosition(PropertyGrid propertyGrid, int position)
        {
            Type type = propertyGrid.GetType();
            FieldInfo fi = type.GetField("gridView", BindingFlags.NonPublic | BindingFlags.Instance);
            Object obj = fi.GetValue(propertyGrid);
            Type type2 = obj.GetType();
            type2.InvokeMember("MoveSplitterTo", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, null, obj, new object[] { position });
        }

        #endregion

        #region Panel 1 - Graph / Form Extendded

        private string m_defProps = string.Empty;
        #endregion

        #region Panel 2 - Menu

        private void ChangeStatus(object sender, EventArgs e)
        {
            if (sender != null && m_comm.m_isRunning)
                return; // Firstly please stop it
            m_comm.StartStopReading(sender != null);
            timerUpdateGUI.Enabled = m_comm.m_isRunning;
            timerSpeedUpdate.Enabled = m_comm.m_isRunning;

            tsbStart.Enabled = !m_comm.m_isRunning;
            tsbStop.Enabled = m_comm.m_isRunning;
            tsbConfiguration.Enabled = !m_comm.m_isRunning;
            tsmiLoadSettingsFromFile.Enabled = !m_comm.m_isRunning;
            tsbStatus.Text = m_comm.m_isRunning ? QuameRaResources.strRunning : QuameRaResources.strStopped;
            tsbStatus.BackColor = m_comm.m_isRunning ? Color.LightGreen : Color.Red;
            tssbSpeedValue.Text = m_comm.m_isRunning ? tssbSpeedValue.Text : string.Empty;
            tsTuningTab.Enabled = !m_comm.m_isRunning;
            pDebugging.Enabled = !m_comm.m_isRunning;

            if (tsbEnableLogging.Checked || !m_comm.m_isRunning)
                m_packParams.StartStopTuningLogWriter(m_comm.m_isRunning, m_treeViewGraphing, m_chartsNodesList);

            if (!m_comm.m_isRunning)
            {
                m_pSchematic.Enabled = true;
                splitCSide.Enabled = true;
            }
            tsmiStart.Enabled = tsbStart.Enabled;
            tsmiStop.Enabled = tsbStop.Enabled;
            tsmiConfiguration.Enabled = tsbConfiguration.Enabled;
        }
        #endregion
    }
}
