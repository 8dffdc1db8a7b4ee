/*
 * Edits the pump clock in a WinForms panel. PutModelDataInEditor reads the pump clock's mode,
 * source and divider from the model into three combo boxes, a numeric up-down and two read-only
 * labels, and PutEditorDataInModel writes them back through ConfigurePumpClk. Initialize must run
 * before the editor is filled, because it loads the legal divider list that the Divider setter
 * selects from. Every control change goes through EditorDataChangeHandler to OnEditorDataChanged,
 * which shows the source and divider editors only in Manual mode. In that mode it shows the
 * up-down for the Peri source and the divider list for any other source.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40PumpClkControl : CyClkSourceControl<CyMxS40ClockModel>
    {
        /// <summary>
        /// Two IDs stand for Peri: the frequency in its display text is read under PERI_CLOCK_ID,
        /// while the source item itself carries PERI_DWR_CLOCK_ID, and GetDivider, Divider and
        /// OnEditorDataChanged compare against that second ID.
        /// </summary>
        private const string PERI_CLOCK_ID = "2FB4EC85-8328-4C5A-9ED9-8B63060178EB";
        private const string PERI_DWR_CLOCK_ID = "8AF878A3-9701-44BB-864C-92E241DEEFC9";

        /// <summary>
        /// Filled by Initialize from the model clone's clock paths.
        /// </summary>
        List<ICyClockInfoQuery> m_pathClocks;

        /// <summary>
        /// Fixed ID under which the model stores this clock; SignalName, PutModelDataInEditor and
        /// the SourceId getter all look the clock up by it.
        /// </summary>
        public override string SignalId
        {
            get
            {
                return "14CA2D02-47B3-450D-8582-9F89752FD19F";
            }
        }

        public override string SignalName
        {
            get
            {
                // Falls back to a placeholder name while no model is attached or the model does
                // not know this ID.
                if (Model == null || !Model.IsKnownClockID(SignalId))
                    return "?PumpClk?";

                return Model.GetClockDisplayName(SignalId);
            }
        }

        public override System.Drawing.Color EnabledColor => System.Drawing.Color.FromArgb(0x9D, 0xCC, 0x58);

        protected override void PutModelDataInEditor()
        {
            CyMxS40ClockInfoPumpClk pumpClk = (CyMxS40ClockInfoPumpClk)Model.GetClockInfoQueryByID(SignalId);

            List<CyComboItem <string >> availableSourceClocks = new List<CyComboItem<string>>();

            List<CyComboItem<CyMxS40ClockInfoPumpClk.PumpClockMode>> thePumpClockModes = new List<CyComboItem<CyMxS40ClockInfoPumpClk.PumpClockMode>>();

            // The order of these items is the order shown in the mode list; when nothing is
            // selected, PumpMode reads as HighPerformance.
            thePumpClockModes.Add(new CyComboItem<CyMxS40ClockInfoPumpClk.PumpClockMode>(CyMxS40ClockInfoPumpClk.PumpClockMode.HighPerformance, "Auto - High Performance"));
            thePumpClockModes.Add(new CyComboItem<CyMxS40ClockInfoPumpClk.PumpClockMode>(CyMxS40ClockInfoPumpClk.PumpClockMode.LowPower, "Auto - Low Power"));
            thePumpClockModes.Add(new CyComboItem<CyMxS40ClockInfoPumpClk.PumpClockMode>(CyMxS40ClockInfoPumpClk.PumpClockMode.Manual, "Manual"));

            // Collects every ID already offered, so the pump clock's current source is appended
            // only when it is not among them.
            HashSet<string> clockIds = new HashSet<string>();

            List<ICyClockInfoQuery> paths = Model.GetClockPaths();

            // Each clock path becomes one source entry, labelled with its root path name and
            // actual frequency. With two paths the list holds two path entries, then Peri, then
            // the current source as a fourth entry when it is none of those.
            for (int i = 0; i < paths.Count; ++i)
            {
                ICyClockInfoQuery pathClock = paths[i];
                var pathClkFreq = Model.GetClockActualFreq(pathClock.Id);
                string displayName = string.Format("{0} ({1})", CyMxS40ClockInfoHFCLK.GetRootPathName(i), pathClkFreq);
                availableSourceClocks.Add(new CyComboItem<string>(pathClock.Id, displayName));

                clockIds.Add(pathClock.Id);
            }

            // add the perri clock
            var periClkFreq = Model.GetClockActualFreq(PERI_CLOCK_ID);
            string periDisplayName = string.Format("Peri ({0})", periClkFreq);
            availableSourceClocks.Add(new CyComboItem<string>(PERI_DWR_CLOCK_ID, periDisplayName));

            clockIds.Add(PERI_DWR_CLOCK_ID);

            //if the HFCLK is not in any paths, then we need to add it for now (v1)
            if (!clockIds.Contains(pumpClk.SrcClkID))
                availableSourceClocks.Add(new CyComboItem<string>(pumpClk.SrcClkID, pumpClk.SrcClkName));

            // Both lists are rebuilt on every call, which clears their selections; the code below
            // selects again.
            m_cboSelMode.Items.Clear();
            m_cboSelMode.Items.AddRange(thePumpClockModes.ToArray());

            // Reading Handle makes WinForms create the native combo box now, before its selection
            // is set further down.
            IntPtr forceHandleCreation = m_cboSelMode.Handle;

            m_cboSource.Items.Clear();
            m_cboSource.Items.AddRange(availableSourceClocks.ToArray());

            forceHandleCreation = m_cboSource.Handle;

            // The source is selected only when the model knows its ID; otherwise the source combo
            // stays without a selection after the Clear above.
            if (Model.IsKnownClockID(pumpClk.SrcClkID))
            {
                SourceId = pumpClk.SrcClkID;
            }

            // Selects the mode item whose enum equals the stored selection mode; if none matches,
            // the combo keeps no selection.
            foreach (CyComboItem<CyMxS40ClockInfoPumpClk.PumpClockMode> item in m_cboSelMode.Items)
            {
                if (item.Item == pumpClk.SelectionMode)
                {
                    m_cboSelMode.SelectedItem = item;
                    break;
                }
            }

            // Goes through the Divider setter so the up-down, the label and the divider list all
            // show the same value.
            Divider = GetDivider(pumpClk);

            m_freqLabel.Text = CyClockInfo.GetFreqAccuracyStr(Model.GetClockInfoQueryByID(SignalId), "0.###", "0.###");

            // The base call comes last, after every editor has been filled.
            base.PutModelDataInEditor();
        }

        /// <summary>
        /// For the Peri source the divider comes from the model's own setting for that clock ID;
        /// for any other source the pump clock's stored Divider is used.
        /// </summary>
        protected uint GetDivider(CyMxS40ClockInfoPumpClk clk)
        {
            if (clk.SrcClkID == PERI_DWR_CLOCK_ID)
                return Model.GetClockDivider(clk.SrcClkID);
            return clk.Divider;
        }

        /// <summary>
        /// In Manual mode the source and divider are written only when the model knows the selected
        /// source, so an unknown one leaves the model as it was. Any automatic mode is written as
        /// the mode alone.
        /// </summary>
        protected override void PutEditorDataInModel()
        {
            CyComboItem<string> srcClockItem = (CyComboItem<string>)m_cboSource.SelectedItem;

            if (PumpMode == CyMxS40ClockInfoPumpClk.PumpClockMode.Manual)
            {
                if (Model.IsKnownClockID(SourceId))
                {
                    // In Manual mode SourceId is this item's ID, so the lookup uses the ID that
                    // was just checked.
                    ICyClockInfoQuery srcClk = Model.GetClockInfoQueryByID(srcClockItem.Item);

                    Model.ConfigurePumpClk(srcClk.Id, srcClk.DisplayName, Divider);
                }
            }
            else
            {
                Model.ConfigurePumpClk(PumpMode);
            }

            base.PutEditorDataInModel();
        }

        /// <summary>
        /// All four editors report changes through one handler; PreformDispose removes the same
        /// four subscriptions.
        /// </summary>
        public CyMxS40PumpClkControl()
        {
            InitializeComponent();

            m_cboDiv.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;

            m_cboDiv.SelectedIndexChanged += EditorDataChangeHandler;
            m_cboSource.SelectedIndexChanged += EditorDataChangeHandler;
            m_cboSelMode.SelectedIndexChanged += EditorDataChangeHandler;

            m_upDownDiv.ValueChanged += EditorDataChangeHandler;
        }

        void PreformDispose()
        {
            m_cboDiv.SelectedIndexChanged -= EditorDataChangeHandler;
            m_cboSource.SelectedIndexChanged -= EditorDataChangeHandler;
            m_cboSelMode.SelectedIndexChanged -= EditorDataChangeHandler;

            m_upDownDiv.ValueChanged -= EditorDataChangeHandler;
        }

        /// <summary>
        /// Divider's setter can select only values already in the divider list, so the list is
        /// filled here before the base takes the model.
        /// </summary>
        public override void Initialize(CyMxS40ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            m_pathClocks = modelClone.GetClockPaths();

            foreach (uint pumpClkDiv in CyMxS40ClockInfoPumpClk.LegalHfclkDividers)
            {
                m_cboDiv.Items.Add(pumpClkDiv);
            }

            base.Initialize(modelClone, dwrMgr);
        }

        /// <summary>
        /// The base handling runs first. Visibility then follows the selected mode and, in Manual
        /// mode, the selected source.
        /// </summary>
        protected override void OnEditorDataChanged(EventArgs e)
        {
            base.OnEditorDataChanged(e);

            var mode = m_cboSelMode.SelectedItem as CyComboItem<CyMxS40ClockInfoPumpClk.PumpClockMode>;
            var source = m_cboSource.SelectedItem as CyComboItem<string>;

            if (mode != null && mode.Item == CyMxS40ClockInfoPumpClk.PumpClockMode.Manual)
            {
                
                //show the source selection combo, hide the source label
                m_lblDiv.Visible = m_lblSource.Visible = false;
                m_cboSource.Visible = true;

                // The Peri source takes any whole divider from 1 up in the up-down; other sources
                // take only the legal values in the divider list.
                if (source != null && source.Item == PERI_DWR_CLOCK_ID)
                {
                    //show numeric updown and hide dropdown list for Peri Control

                    m_upDownDiv.Visible = true;
                    m_cboDiv.Visible = false;
                }
                else
                {
                    //hide numeric updown and show dropdown list for by divider
                    m_cboDiv.Visible = true;
                    m_upDownDiv.Visible = false;
                }
            }
            else
            {
                // In automatic modes the source and divider are shown only as read-only labels.
                m_upDownDiv.Visible = m_cboDiv.Visible = m_cboSource.Visible = false;
                m_lblSource.Visible = m_lblDiv.Visible = true;
            }
        }

        private void EditorDataChangeHandler(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        /// <summary>
        /// In Manual mode the getter returns the selected combo item's ID. In other modes it asks
        /// the model for the source of this clock.
        /// </summary>
        protected string SourceId
        {
            get
            {
                if (PumpMode == CyMxS40ClockInfoPumpClk.PumpClockMode.Manual)
                {
                    var src = m_cboSource.SelectedItem as CyComboItem<string>;
                    if (src == null)
                    {
                        return string.Empty;
                    }
                    return src.Item;
                }
                else
                {
                    return Model.GetSourceClockId(SignalId);
                }
            }

            // The label text is always updated. The combo selection changes only when an item with
            // this ID is in the list.
            set 
            {
                m_lblSource.Text = Model.GetClockDisplayName(value);

                foreach (CyComboItem<string> item in m_cboSource.Items)
                {
                    if (item.Item == value)
                    {
                        m_cboSource.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        protected CyMxS40ClockInfoPumpClk.PumpClockMode PumpMode
        {
            get
            {
                var sel = m_cboSelMode.SelectedItem as CyComboItem<CyMxS40ClockInfoPumpClk.PumpClockMode>;

                if (sel == null)
                {
                    return CyMxS40ClockInfoPumpClk.PumpClockMode.HighPerformance;
                }

                return sel.Item;
            }
        }

        /// <summary>
        /// In automatic modes the getter parses the label, which the setter writes with
        /// value.ToString(), so the value round-trips: setting 4 gives the label "4", which reads
        /// back as 4.
        /// </summary>
        protected uint Divider
        {
            get 
            {
                if (PumpMode == CyMxS40ClockInfoPumpClk.PumpClockMode.Manual)
                {
                    if (SourceId == PERI_DWR_CLOCK_ID)
                    {
                        return (uint)m_upDownDiv.Value;
                    }
                    else
                    {
                        return (uint)m_cboDiv.SelectedItem;
                    }
                }
                else
                {
                    return uint.Parse(m_lblDiv.Text);
                }
            }
            // All three divider controls are written so that switching mode or source shows the
            // same value. The divider list's selection changes only when the value is one of its
            // legal items.
            set
            {
                // updateDown Div for Peri Control
                m_upDownDiv.Value = value;
                
                // Label Div for Pump Ctrl Auto
                m_lblDiv.Text = value.ToString();

                // cboDiv Div for Pump Ctrl Manual
                foreach (uint div in m_cboDiv.Items)
                {
                    if (div == value)
                    {
                        m_cboDiv.SelectedItem = div;
                        break;
                    }
                }
            }
        }

        #region Dispose Code
        /// <summary>
        /// Event handlers are unhooked before the designer components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PreformDispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer Code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        protected System.Windows.Forms.ComboBox m_cboDiv;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.Label m_lblDiv;
        protected System.Windows.Forms.Label m_lblSource;
        protected NorleNo.Common.Base.Controls.CyNumericUpDown m_upDownDiv;
        private System.Windows.Forms.Label m_freqLabel;
        protected System.Windows.Forms.ComboBox m_cboSource;
        protected System.Windows.Forms.ComboBox m_cboSelMode;

        /// <summary>
        /// m_cboDiv, m_upDownDiv and m_lblDiv share one spot, as do m_cboSource and m_lblSource;
        /// OnEditorDataChanged shows one control of each group at a time.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            m_cboDiv = new System.Windows.Forms.ComboBox();
            m_lblDiv = new System.Windows.Forms.Label();
            m_lblSource = new System.Windows.Forms.Label();
            m_upDownDiv = new NorleNo.Common.Base.Controls.CyNumericUpDown();
            m_freqLabel = new System.Windows.Forms.Label();
            m_cboSource = new System.Windows.Forms.ComboBox();
            m_cboSelMode = new System.Windows.Forms.ComboBox();
            SuspendLayout();
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.ForeColor = System.Drawing.Color.Black;
            label2.Location = new System.Drawing.Point(3, 66);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(56, 17);
            label2.TabIndex = 2;
            label2.Text = "Source:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.ForeColor = System.Drawing.Color.Black;
            label1.Location = new System.Drawing.Point(3, 98);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(56, 17);
            label1.TabIndex = 2;
            label1.Text = "Divider:";
            // 
            // m_cboSelMode
            // 
            m_cboSelMode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_cboSelMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_cboSelMode.FormattingEnabled = true;
            m_cboSelMode.Location = new System.Drawing.Point(6, 31);
            m_cboSelMode.Name = "m_cboSelMode";
            m_cboSelMode.Size = new System.Drawing.Size(138, 24);
            m_cboSelMode.TabIndex = 3;
            // 
            // m_cboDiv
            // 
            m_cboDiv.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_cboDiv.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_cboDiv.FormattingEnabled = true;
            m_cboDiv.Location = new System.Drawing.Point(50, 95);
            m_cboDiv.Name = "m_cboDiv";
            m_cboDiv.Size = new System.Drawing.Size(94, 24);
            m_cboDiv.TabIndex = 3;
            // 
            // m_lblDiv
            // 
            m_lblDiv.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_lblDiv.BackColor = System.Drawing.Color.Transparent;
            m_lblDiv.ForeColor = System.Drawing.Color.Black;
            m_lblDiv.Location = new System.Drawing.Point(50, 98);
            m_lblDiv.Name = "m_ldlDiv";
            m_lblDiv.Size = new System.Drawing.Size(94, 24);
            m_lblDiv.TabIndex = 3;
            m_lblDiv.Visible = false;
            // 
            // m_upDownDiv
            // 
            m_upDownDiv.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_upDownDiv.Location = new System.Drawing.Point(50, 95);
            m_upDownDiv.Name = "m_upDownDiv";
            m_upDownDiv.Size = new System.Drawing.Size(94, 24);
            m_upDownDiv.TabIndex = 3;
            m_upDownDiv.Increment = new decimal(1);
            m_upDownDiv.Minimum = new decimal(1);
            m_upDownDiv.UserMinimum = new decimal(1);
            m_upDownDiv.Visible = false;
            // 
            // m_freqLabel
            // 
            m_freqLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_freqLabel.BackColor = System.Drawing.Color.Transparent;
            m_freqLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            m_freqLabel.ForeColor = System.Drawing.Color.Black;
            m_freqLabel.Location = new System.Drawing.Point(3, 122);
            m_freqLabel.Name = "m_freqLabel";
            m_freqLabel.Size = new System.Drawing.Size(143, 15);
            m_freqLabel.TabIndex = 4;
            m_freqLabel.Text = "? MHz";
            m_freqLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lblSource
            // 
            m_lblSource.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_lblSource.BackColor = System.Drawing.Color.Transparent;
            m_lblSource.ForeColor = System.Drawing.Color.Black;
            m_lblSource.Location = new System.Drawing.Point(50, 66);
            m_lblSource.Name = "m_lblSource";
            m_lblSource.Size = new System.Drawing.Size(94, 24);
            m_lblSource.TabIndex = 3;
            // 
            // m_cboSource
            // 
            m_cboSource.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_cboSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_cboSource.FormattingEnabled = true;
            m_cboSource.Location = new System.Drawing.Point(50, 63);
            m_cboSource.Name = "m_cboMux";
            m_cboSource.Size = new System.Drawing.Size(94, 24);
            m_cboSource.TabIndex = 3;
            // 
            // CyMxS40PumpClkControl
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            Controls.Add(m_freqLabel);
            Controls.Add(m_cboSelMode);
            Controls.Add(m_lblSource);
            Controls.Add(m_cboSource);
            Controls.Add(m_cboDiv);
            Controls.Add(m_lblDiv);
            Controls.Add(m_upDownDiv);
            Controls.Add(label1);
            Controls.Add(label2);
            Name = "CyMxS40PumpClkControl";
            Size = new System.Drawing.Size(154, 151);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
