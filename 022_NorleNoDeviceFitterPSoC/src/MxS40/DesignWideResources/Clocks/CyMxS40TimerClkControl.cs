/*
 * Edits the timer clock in a WinForms panel: its source, an HF0 divider and a timer divider from 1
 * to 256. The source is picked from the mux input controls passed to Initialize, and the HF0
 * divider from a fixed legal list. Initialize must run before the model data is shown, since it
 * stores those input controls and fills the HF0 list that PutModelDataInEditor selects from.
 * PutModelDataInEditor rebuilds the source list from the model, and PutEditorDataInModel writes
 * every value back through ConfigureTimerClk. Edits in the three controls call
 * OnEditorDataChanged.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40TimerClkControl : CyClkSourceControl<CyMxS40ClockModel>
    {
        /// <summary>
        /// Candidate sources. Initialize sets them, and they are filtered against the model each
        /// time the editor is filled.
        /// </summary>
        private ICyClkMuxInputControl[] m_inputControls;
        /// <summary>
        /// The range set on the timer divider up-down in the constructor. TimerDiv's setter must
        /// stay inside it, or the NumericUpDown rejects the value.
        /// </summary>
        private const uint MIN_TMR_DIV = 1;
        private const uint MAX_TMR_DIV = 256;

        public CyMxS40TimerClkControl()
        {
            InitializeComponent();

            m_numericTmrDiv.Minimum = MIN_TMR_DIV;
            m_numericTmrDiv.Maximum = MAX_TMR_DIV;

            m_numericTmrDiv.ValueChanged += EditorDataChangeHandler;
            m_cboMux.SelectedIndexChanged += EditorDataChangeHandler;
            m_cboHF0Div.SelectedIndexChanged += EditorDataChangeHandler;
        }

        void PreformDispose()
        {
            m_numericTmrDiv.ValueChanged -= EditorDataChangeHandler;
            m_cboMux.SelectedIndexChanged -= EditorDataChangeHandler;
            m_cboHF0Div.SelectedIndexChanged -= EditorDataChangeHandler;
        }

        /// <summary>
        /// The HF0 list is filled before the base takes the model, because the HF0Div setter can
        /// only select values already in it.
        /// </summary>
        public void Initialize(CyMxS40ClockModel modelClone, ICyResourceEditorMgr dwrMgr, ICyClkMuxInputControl[] inputControls)
        {
            m_inputControls = inputControls;

            foreach (uint legalHf0Divider in CyMxS40ClockInfoTimerClk.LegalHF0Dividers)
            {
                m_cboHF0Div.Items.Add(legalHf0Divider);
            }

            base.Initialize(modelClone, dwrMgr);
        }

        #region Base class overrides

        public override string SignalId
        {
            get
            {
                return "C6FE41CF-98FF-4698-8F2D-2E52D350A99C";
            }
        }

        public override string SignalName
        {
            get
            {
                if (Model == null || !Model.IsKnownClockID(SignalId))
                    return "?TimerClk?";

                return Model.GetClockDisplayName(SignalId);
            }
        }

        /// <summary>
        /// Marks this clock as one that can be switched off; PutEditorDataInModel passes the base's
        /// ClockEnabled on to the model.
        /// </summary>
        public override bool Disablable
        {
            get
            {
                return true;
            }
        }

        public override System.Drawing.Color EnabledColor
        {
            get
            {
                return System.Drawing.Color.FromArgb(0xCE, 0xD9, 0x00);
            }
        }

        protected override void PutModelDataInEditor()
        {
            CyMxS40ClockInfoTimerClk timerClk = (CyMxS40ClockInfoTimerClk)Model.GetClockInfoQueryByID(SignalId);

            List<ICyClkMuxInputControl> availableSourceClocks = new List<ICyClkMuxInputControl>();

            foreach (ICyClkMuxInputControl inputControl in m_inputControls)
            {
                ICyClockInfoQuery srcClk = Model.GetClockInfoQueryByID(inputControl.SignalId);

                // Input controls whose signal the model does not know are left out.
                if (srcClk == null)
                    continue;

                // A source is offered when it is enabled, or when it is the timer clock's current
                // source even though disabled, so the existing choice stays visible.
                if (srcClk.Enabled || srcClk.Id == timerClk.SrcClkID)
                {
                    availableSourceClocks.Add(inputControl);
                }
            }

            List < CyComboItem<ICyClkMuxInputControl >> items = new List<CyComboItem < ICyClkMuxInputControl >> ();

            foreach (ICyClkMuxInputControl inputControl in availableSourceClocks)
            {
                string displayName = string.Format("{0}", inputControl.SignalName);

                items.Add(new CyComboItem<ICyClkMuxInputControl>(inputControl, displayName));
            }

            m_cboMux.Items.Clear();
            m_cboMux.Items.AddRange(items.ToArray());

            // Reading Handle creates the native combo box before the selection below is set.
            IntPtr forceHandleCreation = m_cboMux.Handle;

            // The current source is selected only when the model knows its ID; otherwise the
            // rebuilt list has no selection.
            if (Model.IsKnownClockID(timerClk.SrcClkID))
            {
                foreach (CyComboItem<ICyClkMuxInputControl> item in m_cboMux.Items)
                {
                    if (item.Item.SignalId == timerClk.SrcClkID)
                    {
                        m_cboMux.SelectedItem = item;
                        break;
                    }
                }
            }

            HF0Div = timerClk.HF0Div;
            var selMux = (CyComboItem<ICyClkMuxInputControl>)m_cboMux.SelectedItem;
            // The HF0 divider can be edited only while the selected source is the first HFCLK ID;
            // for any other source, or with no selection, the combo and its label are disabled.
            m_cboHF0Div.Enabled = selMux != null && selMux.Item.SignalId == CyMxS40ClockInfoHFCLK.GUIDS[0];
            m_lblHF0Div.Enabled = m_cboHF0Div.Enabled;

            TimerDiv = timerClk.Divider;

            m_freqLabel.Text = CyClockInfo.GetFreqAccuracyStr(Model.GetClockInfoQueryByID(SignalId), "0.###", "0.###");

            base.PutModelDataInEditor();
        }

        /// <summary>
        /// Nothing is written when no source is selected or the model does not know it; the base
        /// call still runs.
        /// </summary>
        protected override void PutEditorDataInModel()
        {
            CyComboItem<ICyClkMuxInputControl> srcMux = (CyComboItem<ICyClkMuxInputControl>) m_cboMux.SelectedItem;

            if (srcMux != null && Model.IsKnownClockID(srcMux.Item.SignalId))
            {
                ICyClockInfoQuery srcClk = Model.GetClockInfoQueryByID(srcMux.Item.SignalId);

                Model.ConfigureTimerClk(ClockEnabled, srcClk.Id, srcClk.DisplayName, HF0Div, TimerDiv);
            }

            base.PutEditorDataInModel();
        }

        #endregion

        private void EditorDataChangeHandler(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The getter casts the selected item, because the list holds only uint dividers. The
        /// setter leaves the selection unchanged when the value is not in the list.
        /// </summary>
        protected uint HF0Div
        {
            get { return (uint) m_cboHF0Div.SelectedItem; }

            set
            {
                foreach (uint hf0Div in m_cboHF0Div.Items)
                {
                    if (hf0Div == value)
                    {
                        m_cboHF0Div.SelectedItem = hf0Div;
                        break;
                    }
                }
            }
        }

        protected uint TimerDiv
        {
            get { return (uint)m_numericTmrDiv.Value; }
            set { m_numericTmrDiv.Value = value; }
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
        private System.Windows.Forms.Label m_lblHF0Div;
        private System.Windows.Forms.Label m_freqLabel;
        protected System.Windows.Forms.ComboBox m_cboMux;
        protected System.Windows.Forms.ComboBox m_cboHF0Div;
        private System.Windows.Forms.Label m_lblTmrDiv;
        private System.Windows.Forms.NumericUpDown m_numericTmrDiv;

        private void InitializeComponent()
        {
            m_lblHF0Div = new System.Windows.Forms.Label();
            m_freqLabel = new System.Windows.Forms.Label();
            m_cboMux = new System.Windows.Forms.ComboBox();
            m_cboHF0Div = new System.Windows.Forms.ComboBox();
            m_lblTmrDiv = new System.Windows.Forms.Label();
            m_numericTmrDiv = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(m_numericTmrDiv)).BeginInit();
            SuspendLayout();
            // 
            // m_lblHF0Div
            // 
            m_lblHF0Div.AutoSize = true;
            m_lblHF0Div.BackColor = System.Drawing.Color.Transparent;
            m_lblHF0Div.ForeColor = System.Drawing.Color.Black;
            m_lblHF0Div.Location = new System.Drawing.Point(3, 64);
            m_lblHF0Div.Name = "m_lblHF0Div";
            m_lblHF0Div.Size = new System.Drawing.Size(58, 17);
            m_lblHF0Div.TabIndex = 11;
            m_lblHF0Div.Text = "HF0Div:";
            // 
            // m_freqLabel
            // 
            m_freqLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_freqLabel.BackColor = System.Drawing.Color.Transparent;
            m_freqLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            m_freqLabel.ForeColor = System.Drawing.Color.Black;
            m_freqLabel.Location = new System.Drawing.Point(3, 120);
            m_freqLabel.Name = "m_freqLabel";
            m_freqLabel.Size = new System.Drawing.Size(143, 15);
            m_freqLabel.TabIndex = 15;
            m_freqLabel.Text = "? MHz";
            m_freqLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_cboMux
            // 
            m_cboMux.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_cboMux.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_cboMux.FormattingEnabled = true;
            m_cboMux.Location = new System.Drawing.Point(6, 31);
            m_cboMux.Name = "m_cboMux";
            m_cboMux.Size = new System.Drawing.Size(138, 24);
            m_cboMux.TabIndex = 10;
            // 
            // m_cboHF0Div
            // 
            m_cboHF0Div.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_cboHF0Div.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_cboHF0Div.FormattingEnabled = true;
            m_cboHF0Div.Location = new System.Drawing.Point(65, 61);
            m_cboHF0Div.Name = "m_cboHF0Div";
            m_cboHF0Div.Size = new System.Drawing.Size(79, 24);
            m_cboHF0Div.TabIndex = 12;
            // 
            // m_lblTmrDiv
            // 
            m_lblTmrDiv.AutoSize = true;
            m_lblTmrDiv.BackColor = System.Drawing.Color.Transparent;
            m_lblTmrDiv.ForeColor = System.Drawing.Color.Black;
            m_lblTmrDiv.Location = new System.Drawing.Point(3, 94);
            m_lblTmrDiv.Name = "m_lblTmrDiv";
            m_lblTmrDiv.Size = new System.Drawing.Size(57, 17);
            m_lblTmrDiv.TabIndex = 13;
            m_lblTmrDiv.Text = "TmrDiv:";
            // 
            // m_numericTmrDiv
            // 
            m_numericTmrDiv.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_numericTmrDiv.Location = new System.Drawing.Point(65, 92);
            m_numericTmrDiv.Name = "m_numericTmrDiv";
            m_numericTmrDiv.Size = new System.Drawing.Size(79, 22);
            m_numericTmrDiv.TabIndex = 14;
            // 
            // CyMxS40TimerClkControl
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            Controls.Add(m_numericTmrDiv);
            Controls.Add(m_freqLabel);
            Controls.Add(m_cboMux);
            Controls.Add(m_cboHF0Div);
            Controls.Add(m_lblTmrDiv);
            Controls.Add(m_lblHF0Div);
            Name = "CyMxS40TimerClkControl";
            Size = new System.Drawing.Size(154, 147);
            ((System.ComponentModel.ISupportInitialize)(m_numericTmrDiv)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
