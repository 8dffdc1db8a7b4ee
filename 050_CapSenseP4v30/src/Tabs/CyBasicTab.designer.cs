#pragma warning disable 1591

namespace CapSense_P4_v3_0.Tabs
{
    partial class CyBasicTab
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_cbCsdTuningMode.Format -= m_cbCsdTuningMode_Format;
                m_parameters.CsdTuningModeChanged -= m_parameters_CsdTuningModeChanged;
                m_parameters.CsdShieldPinCountChanged -= m_parameters_CsdShieldPinCountChanged;
                m_parameters.SlotLayoutChanged -= m_parameters_SlotLayoutChanged;
                m_parameters.WidgetLayoutChanged -= m_parameters_WidgetLayoutChanged;
                m_parameters.PinLayoutChanged -= m_parameters_PinLayoutChanged;
                m_parameters.AvailablePinCountChanged -= m_parameters_AvailablePinCountChanged;
                m_parameters.HelpLoaded -= m_parameters_HelpLoaded;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyBasicTab));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.m_cbCsdTuningMode = new System.Windows.Forms.ComboBox();
            this.m_lblCsdTuningMode = new System.Windows.Forms.Label();
            this.m_panelCsdTuning = new System.Windows.Forms.Panel();
            this.m_rowMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_tsMoveUpRowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_tsMoveDownRowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_tsDeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_dgvWidgetList = new CapSense_P4_v3_0.Controls.GarbeRiaGridView();
            this.m_colWidgetType = new CapSense_P4_v3_0.Controls.CyWidgetTypeColumn();
            this.m_colWidgetName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colSensingMode = new CapSense_P4_v3_0.Controls.CyComboBoxColumn();
            this.m_colColumnCount = new CapSense_P4_v3_0.Controls.CyNumericUpDownColumn();
            this.m_colColumnLabel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colRowCount = new CapSense_P4_v3_0.Controls.CyNumericUpDownColumn();
            this.m_colRowLabel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colFingerCap = new CapSense_P4_v3_0.Controls.CyComboBoxColumn();
            this.m_panelTop = new System.Windows.Forms.Panel();
            this.m_tsWidgetButtons = new System.Windows.Forms.ToolStrip();
            this.m_tsMoveUpButton = new System.Windows.Forms.ToolStripButton();
            this.m_tsMoveDownButton = new System.Windows.Forms.ToolStripButton();
            this.m_tsDeleteButton = new System.Windows.Forms.ToolStripButton();
            this.m_gbSensorsResources = new System.Windows.Forms.GroupBox();
            this.m_tsSensorsResources = new System.Windows.Forms.ToolStrip();
            this.m_lblCsdElectrodes = new System.Windows.Forms.ToolStripLabel();
            this.m_tsCsdElectrodes = new System.Windows.Forms.ToolStripLabel();
            this.m_lblCsxElectrodes = new System.Windows.Forms.ToolStripLabel();
            this.m_tsCsxElectrodes = new System.Windows.Forms.ToolStripLabel();
            this.m_lblPinsRequired = new System.Windows.Forms.ToolStripLabel();
            this.m_tsPinsRequired = new System.Windows.Forms.ToolStripLabel();
            this.m_lblPinsAvailable = new System.Windows.Forms.ToolStripLabel();
            this.m_tsPinsAvailable = new System.Windows.Forms.ToolStripLabel();
            this.m_panelScanOrderInfo = new CapSense_P4_v3_0.Controls.CyInfoPanel();
            this.m_panelCsdTuning.SuspendLayout();
            this.m_rowMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvWidgetList)).BeginInit();
            this.m_panelTop.SuspendLayout();
            this.m_tsWidgetButtons.SuspendLayout();
            this.m_gbSensorsResources.SuspendLayout();
            this.m_tsSensorsResources.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_cbCsdTuningMode
            // 
            resources.ApplyResources(this.m_cbCsdTuningMode, "m_cbCsdTuningMode");
            this.m_cbCsdTuningMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCsdTuningMode.FormattingEnabled = true;
            this.m_cbCsdTuningMode.Name = "m_cbCsdTuningMode";
            this.m_cbCsdTuningMode.Tag = "CsdTuningMode";
            this.m_cbCsdTuningMode.SelectedIndexChanged += new System.EventHandler(this.m_cbCsdTuningMode_SelectedIndexChanged);
            // 
            // m_lblCsdTuningMode
            // 
            resources.ApplyResources(this.m_lblCsdTuningMode, "m_lblCsdTuningMode");
            this.m_lblCsdTuningMode.Name = "m_lblCsdTuningMode";
            this.m_lblCsdTuningMode.Tag = "CsdTuningMode";
            // 
            // m_panelCsdTuning
            // 
            resources.ApplyResources(this.m_panelCsdTuning, "m_panelCsdTuning");
            this.m_panelCsdTuning.Controls.Add(this.m_cbCsdTuningMode);
            this.m_panelCsdTuning.Controls.Add(this.m_lblCsdTuningMode);
            this.m_panelCsdTuning.Name = "m_panelCsdTuning";
            this.m_panelCsdTuning.Tag = "";
            // 
            // m_rowMenu
            // 
            this.m_rowMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.m_rowMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsMoveUpRowMenuItem,
            this.m_tsMoveDownRowMenuItem,
            this.m_tsDeleteMenuItem});
            this.m_rowMenu.Name = "contextMenuStrip1";
            resources.ApplyResources(this.m_rowMenu, "m_rowMenu");
            this.m_rowMenu.Opening += new System.ComponentModel.CancelEventHandler(this.m_rowMenu_Opening);
            // 
            // m_tsMoveUpRowMenuItem
            // 
            this.m_tsMoveUpRowMenuItem.Image = global::CapSense_P4_v3_0.ResourceGen.MoveUpIcon;
            this.m_tsMoveUpRowMenuItem.Name = "m_tsMoveUpRowMenuItem";
            resources.ApplyResources(this.m_tsMoveUpRowMenuItem, "m_tsMoveUpRowMenuItem");
            this.m_tsMoveUpRowMenuItem.Click += new System.EventHandler(this.m_tsMoveUpRowMenuItem_Click);
            // 
            // m_tsMoveDownRowMenuItem
            // 
            this.m_tsMoveDownRowMenuItem.Image = global::CapSense_P4_v3_0.ResourceGen.MoveDownIcon;
            this.m_tsMoveDownRowMenuItem.Name = "m_tsMoveDownRowMenuItem";
            resources.ApplyResources(this.m_tsMoveDownRowMenuItem, "m_tsMoveDownRowMenuItem");
            this.m_tsMoveDownRowMenuItem.Click += new System.EventHandler(this.m_tsMoveDownRowMenuItem_Click);
            // 
            // m_tsDeleteMenuItem
            // 
            this.m_tsDeleteMenuItem.Image = global::CapSense_P4_v3_0.ResourceGen.DeleteIcon;
            this.m_tsDeleteMenuItem.Name = "m_tsDeleteMenuItem";
            resources.ApplyResources(this.m_tsDeleteMenuItem, "m_tsDeleteMenuItem");
            this.m_tsDeleteMenuItem.Click += new System.EventHandler(this.m_tsDeleteMenuItem_Click);
            // 
            // m_dgvWidgetList
            // 
            this.m_dgvWidgetList.AllowDrop = true;
            this.m_dgvWidgetList.AllowUserToDeleteRows = false;
            this.m_dgvWidgetList.AllowUserToResizeColumns = false;
            this.m_dgvWidgetList.AllowUserToResizeRows = false;
            this.m_dgvWidgetList.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_dgvWidgetList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.m_dgvWidgetList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_dgvWidgetList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_colWidgetType,
            this.m_colWidgetName,
            this.m_colSensingMode,
            this.m_colColumnCount,
            this.m_colColumnLabel,
            this.m_colRowCount,
            this.m_colRowLabel,
            this.m_colFingerCap});
            resources.ApplyResources(this.m_dgvWidgetList, "m_dgvWidgetList");
            this.m_dgvWidgetList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.m_dgvWidgetList.EnableHeadersVisualStyles = false;
            this.m_dgvWidgetList.MultiSelect = false;
            this.m_dgvWidgetList.Name = "m_dgvWidgetList";
            this.m_dgvWidgetList.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.m_dgvWidgetList.RowHeadersVisible = false;
            this.m_dgvWidgetList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.m_dgvWidgetList.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            this.m_dgvWidgetList.RowTemplate.Height = 24;
            this.m_dgvWidgetList.SkipCellMouseDown = false;
            this.m_dgvWidgetList.TabStop = false;
            this.m_dgvWidgetList.Tag = "";
            this.m_dgvWidgetList.RowIndexChanged += new System.EventHandler<CapSense_P4_v3_0.Controls.GarbeRiaGridViewRowIndexChangedEventArgs>(this.m_dgvWidgetList_RowIndexChanged);
            this.m_dgvWidgetList.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.m_dgvWidgetList_CellBeginEdit);
            this.m_dgvWidgetList.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_dgvWidgetList_CellEnter);
            this.m_dgvWidgetList.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.m_dgvWidgetList_CellPainting);
            this.m_dgvWidgetList.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_dgvWidgetList_CellValueChanged);
            this.m_dgvWidgetList.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_dgvWidgetList_CurrentCellDirtyStateChanged);
            this.m_dgvWidgetList.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_dgvWidgetList_RowEnter);
            this.m_dgvWidgetList.SelectionChanged += new System.EventHandler(this.m_dgvWidgetList_SelectionChanged);
            this.m_dgvWidgetList.UserAddedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.m_dgvWidgetList_UserAddedRow);
            this.m_dgvWidgetList.DragEnter += new System.Windows.Forms.DragEventHandler(this.m_dgvWidgetList_DragEnter);
            this.m_dgvWidgetList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_dgvWidgetList_KeyDown);
            this.m_dgvWidgetList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.m_dgvWidgetList_MouseDoubleClick);
            this.m_dgvWidgetList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_dgvWidgetList_MouseDown);
            // 
            // m_colWidgetType
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.m_colWidgetType.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.m_colWidgetType, "m_colWidgetType");
            this.m_colWidgetType.Name = "m_colWidgetType";
            this.m_colWidgetType.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // m_colWidgetName
            // 
            this.m_colWidgetName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.m_colWidgetName, "m_colWidgetName");
            this.m_colWidgetName.MaxInputLength = 16;
            this.m_colWidgetName.Name = "m_colWidgetName";
            this.m_colWidgetName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colSensingMode
            // 
            resources.ApplyResources(this.m_colSensingMode, "m_colSensingMode");
            this.m_colSensingMode.Name = "m_colSensingMode";
            this.m_colSensingMode.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // m_colColumnCount
            // 
            this.m_colColumnCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.m_colColumnCount, "m_colColumnCount");
            this.m_colColumnCount.Name = "m_colColumnCount";
            this.m_colColumnCount.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // m_colColumnLabel
            // 
            this.m_colColumnLabel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.m_colColumnLabel, "m_colColumnLabel");
            this.m_colColumnLabel.Name = "m_colColumnLabel";
            this.m_colColumnLabel.ReadOnly = true;
            this.m_colColumnLabel.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colColumnLabel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colRowCount
            // 
            this.m_colRowCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.m_colRowCount, "m_colRowCount");
            this.m_colRowCount.Name = "m_colRowCount";
            this.m_colRowCount.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // m_colRowLabel
            // 
            this.m_colRowLabel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.m_colRowLabel, "m_colRowLabel");
            this.m_colRowLabel.Name = "m_colRowLabel";
            this.m_colRowLabel.ReadOnly = true;
            this.m_colRowLabel.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colRowLabel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colFingerCap
            // 
            this.m_colFingerCap.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.m_colFingerCap, "m_colFingerCap");
            this.m_colFingerCap.Name = "m_colFingerCap";
            this.m_colFingerCap.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // m_panelTop
            // 
            this.m_panelTop.Controls.Add(this.m_panelCsdTuning);
            this.m_panelTop.Controls.Add(this.m_tsWidgetButtons);
            resources.ApplyResources(this.m_panelTop, "m_panelTop");
            this.m_panelTop.Name = "m_panelTop";
            // 
            // m_tsWidgetButtons
            // 
            resources.ApplyResources(this.m_tsWidgetButtons, "m_tsWidgetButtons");
            this.m_tsWidgetButtons.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_tsWidgetButtons.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.m_tsWidgetButtons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsMoveUpButton,
            this.m_tsMoveDownButton,
            this.m_tsDeleteButton});
            this.m_tsWidgetButtons.Name = "m_tsWidgetButtons";
            this.m_tsWidgetButtons.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // m_tsMoveUpButton
            // 
            this.m_tsMoveUpButton.Image = global::CapSense_P4_v3_0.ResourceGen.MoveUpIcon;
            resources.ApplyResources(this.m_tsMoveUpButton, "m_tsMoveUpButton");
            this.m_tsMoveUpButton.Name = "m_tsMoveUpButton";
            this.m_tsMoveUpButton.Tag = "WidgetMoveUp";
            this.m_tsMoveUpButton.Click += new System.EventHandler(this.m_tsButtonMoveUp_Click);
            // 
            // m_tsMoveDownButton
            // 
            this.m_tsMoveDownButton.Image = global::CapSense_P4_v3_0.ResourceGen.MoveDownIcon;
            resources.ApplyResources(this.m_tsMoveDownButton, "m_tsMoveDownButton");
            this.m_tsMoveDownButton.Name = "m_tsMoveDownButton";
            this.m_tsMoveDownButton.Tag = "WidgetMoveDown";
            this.m_tsMoveDownButton.Click += new System.EventHandler(this.m_tsButtonMoveDown_Click);
            // 
            // m_tsDeleteButton
            // 
            this.m_tsDeleteButton.Image = global::CapSense_P4_v3_0.ResourceGen.DeleteIcon;
            resources.ApplyResources(this.m_tsDeleteButton, "m_tsDeleteButton");
            this.m_tsDeleteButton.Name = "m_tsDeleteButton";
            this.m_tsDeleteButton.Tag = "WidgetDelete";
            this.m_tsDeleteButton.Click += new System.EventHandler(this.m_tsButtonDelete_Click);
            // 
            // m_gbSensorsResources
            // 
            this.m_gbSensorsResources.Controls.Add(this.m_tsSensorsResources);
            resources.ApplyResources(this.m_gbSensorsResources, "m_gbSensorsResources");
            this.m_gbSensorsResources.Name = "m_gbSensorsResources";
            this.m_gbSensorsResources.TabStop = false;
            // 
            // m_tsSensorsResources
            // 
            this.m_tsSensorsResources.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_tsSensorsResources.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.m_tsSensorsResources.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_lblCsdElectrodes,
            this.m_tsCsdElectrodes,
            this.m_lblCsxElectrodes,
            this.m_tsCsxElectrodes,
            this.m_lblPinsRequired,
            this.m_tsPinsRequired,
            this.m_lblPinsAvailable,
            this.m_tsPinsAvailable});
            resources.ApplyResources(this.m_tsSensorsResources, "m_tsSensorsResources");
            this.m_tsSensorsResources.Name = "m_tsSensorsResources";
            this.m_tsSensorsResources.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // m_lblCsdElectrodes
            // 
            this.m_lblCsdElectrodes.Name = "m_lblCsdElectrodes";
            resources.ApplyResources(this.m_lblCsdElectrodes, "m_lblCsdElectrodes");
            this.m_lblCsdElectrodes.Tag = "CsdElectrodes";
            // 
            // m_tsCsdElectrodes
            // 
            this.m_tsCsdElectrodes.Margin = new System.Windows.Forms.Padding(0, 1, 20, 2);
            this.m_tsCsdElectrodes.Name = "m_tsCsdElectrodes";
            resources.ApplyResources(this.m_tsCsdElectrodes, "m_tsCsdElectrodes");
            this.m_tsCsdElectrodes.Tag = "CsdElectrodes";
            // 
            // m_lblCsxElectrodes
            // 
            this.m_lblCsxElectrodes.Name = "m_lblCsxElectrodes";
            resources.ApplyResources(this.m_lblCsxElectrodes, "m_lblCsxElectrodes");
            this.m_lblCsxElectrodes.Tag = "CsxElectrodes";
            // 
            // m_tsCsxElectrodes
            // 
            this.m_tsCsxElectrodes.Margin = new System.Windows.Forms.Padding(0, 1, 20, 2);
            this.m_tsCsxElectrodes.Name = "m_tsCsxElectrodes";
            resources.ApplyResources(this.m_tsCsxElectrodes, "m_tsCsxElectrodes");
            this.m_tsCsxElectrodes.Tag = "CsxElectrodes";
            // 
            // m_lblPinsRequired
            // 
            this.m_lblPinsRequired.Name = "m_lblPinsRequired";
            resources.ApplyResources(this.m_lblPinsRequired, "m_lblPinsRequired");
            this.m_lblPinsRequired.Tag = "PinsRequired";
            // 
            // m_tsPinsRequired
            // 
            this.m_tsPinsRequired.Margin = new System.Windows.Forms.Padding(0, 1, 20, 2);
            this.m_tsPinsRequired.Name = "m_tsPinsRequired";
            resources.ApplyResources(this.m_tsPinsRequired, "m_tsPinsRequired");
            this.m_tsPinsRequired.Tag = "PinsRequired";
            // 
            // m_lblPinsAvailable
            // 
            this.m_lblPinsAvailable.Name = "m_lblPinsAvailable";
            resources.ApplyResources(this.m_lblPinsAvailable, "m_lblPinsAvailable");
            this.m_lblPinsAvailable.Tag = "PinsAvailable";
            // 
            // m_tsPinsAvailable
            // 
            this.m_tsPinsAvailable.Name = "m_tsPinsAvailable";
            resources.ApplyResources(this.m_tsPinsAvailable, "m_tsPinsAvailable");
            this.m_tsPinsAvailable.Tag = "PinsAvailable";
            // 
            // m_panelScanOrderInfo
            // 
            resources.ApplyResources(this.m_panelScanOrderInfo, "m_panelScanOrderInfo");
            this.m_panelScanOrderInfo.Image = ((System.Drawing.Image)(resources.GetObject("m_panelScanOrderInfo.Image")));
            this.m_panelScanOrderInfo.ImageX = 5;
            this.m_panelScanOrderInfo.LabelText = "";
            this.m_panelScanOrderInfo.MaxLabelHeight = 80;
            this.m_panelScanOrderInfo.MinHeight = 32;
            this.m_panelScanOrderInfo.Name = "m_panelScanOrderInfo";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_dgvWidgetList);
            this.Controls.Add(this.m_panelScanOrderInfo);
            this.Controls.Add(this.m_gbSensorsResources);
            this.Controls.Add(this.m_panelTop);
            this.DoubleBuffered = true;
            this.Name = "CyBasicTab";
            this.m_panelCsdTuning.ResumeLayout(false);
            this.m_panelCsdTuning.PerformLayout();
            this.m_rowMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvWidgetList)).EndInit();
            this.m_panelTop.ResumeLayout(false);
            this.m_panelTop.PerformLayout();
            this.m_tsWidgetButtons.ResumeLayout(false);
            this.m_tsWidgetButtons.PerformLayout();
            this.m_gbSensorsResources.ResumeLayout(false);
            this.m_gbSensorsResources.PerformLayout();
            this.m_tsSensorsResources.ResumeLayout(false);
            this.m_tsSensorsResources.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox m_cbCsdTuningMode;
        private System.Windows.Forms.Label m_lblCsdTuningMode;
        private System.Windows.Forms.ContextMenuStrip m_rowMenu;
        private System.Windows.Forms.ToolStripMenuItem m_tsMoveUpRowMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_tsMoveDownRowMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_tsDeleteMenuItem;
        private System.Windows.Forms.Panel m_panelCsdTuning;
        private Controls.GarbeRiaGridView m_dgvWidgetList;
        private System.Windows.Forms.Panel m_panelTop;
        private System.Windows.Forms.ToolStrip m_tsWidgetButtons;
        private System.Windows.Forms.ToolStripButton m_tsMoveUpButton;
        private System.Windows.Forms.ToolStripButton m_tsMoveDownButton;
        private System.Windows.Forms.ToolStripButton m_tsDeleteButton;
        private System.Windows.Forms.GroupBox m_gbSensorsResources;
        private System.Windows.Forms.ToolStrip m_tsSensorsResources;
        private System.Windows.Forms.ToolStripLabel m_lblCsdElectrodes;
        private System.Windows.Forms.ToolStripLabel m_tsCsdElectrodes;
        private System.Windows.Forms.ToolStripLabel m_lblCsxElectrodes;
        private System.Windows.Forms.ToolStripLabel m_tsCsxElectrodes;
        private System.Windows.Forms.ToolStripLabel m_lblPinsRequired;
        private System.Windows.Forms.ToolStripLabel m_tsPinsRequired;
        private System.Windows.Forms.ToolStripLabel m_lblPinsAvailable;
        private System.Windows.Forms.ToolStripLabel m_tsPinsAvailable;
        private Controls.CyInfoPanel m_panelScanOrderInfo;
        private Controls.CyWidgetTypeColumn m_colWidgetType;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colWidgetName;
        private Controls.CyComboBoxColumn m_colSensingMode;
        private Controls.CyNumericUpDownColumn m_colColumnCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colColumnLabel;
        private Controls.CyNumericUpDownColumn m_colRowCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colRowLabel;
        private Controls.CyComboBoxColumn m_colFingerCap;
    }
}
#pragma warning restore 1591
