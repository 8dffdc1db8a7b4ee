/*
 * An abstract WinForms control edits a clock whose only setting is which input feeds its mux. Each
 * subclass supplies a signal ID, a fallback name, a color and ConfigureMux, which writes the
 * chosen source into the model. Initialize stores the candidate input controls before base
 * initialization. PutModelDataInEditor lists the candidates that are enabled in the model, plus
 * the current source, selects the current source and shows its frequency. PutEditorDataInModel
 * passes a known selected source to ConfigureMux.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal abstract class CyMxS40MuxBoxControl : CyClkSourceControl<CyMxS40ClockModel>
    {
        /// <summary>
        /// Candidate sources set by Initialize. Each one is cast to ICyClkMuxInputControl while
        /// loading, so each element must implement that interface.
        /// </summary>
        private CyClkSourceControlBase[] m_inputControls;

        /// <summary>
        /// These three values come from the subclass constructor and do not change afterwards.
        /// </summary>
        private readonly string SIGNAL_ID;
        private readonly string UNKNOWN_NAME;
        private readonly System.Drawing.Color ENABLED_COLOR;

        #region Designer Controls
        private System.ComponentModel.IContainer components;
        private Label m_freqLabel;
        protected ComboBox m_cboMux;
        #endregion

        /// <summary>
        /// Called only with an ID the model knows, together with the model's display name for it.
        /// </summary>
        protected abstract void ConfigureMux(string srcID, string srcName);

        public CyMxS40MuxBoxControl(string signalId, string unknownName, System.Drawing.Color enabledColor)
        {
            InitializeComponent();
            SIGNAL_ID = signalId;
            UNKNOWN_NAME = unknownName;
            ENABLED_COLOR = enabledColor;

            m_cboMux.SelectedIndexChanged += new EventHandler(EditorDataChangeHandler);
        }

        private void PreformDispose()
        {
             m_cboMux.SelectedIndexChanged -= EditorDataChangeHandler;
        }

        public void Initialize(CyMxS40ClockModel modelClone, ICyResourceEditorMgr dwrMgr, CyClkSourceControlBase[] inputControls)
        {
            m_inputControls = inputControls;

            base.Initialize(modelClone, dwrMgr);
        }

        public override string SignalId
        {
            get
            {
                return SIGNAL_ID;
            }
        }

        public override string SignalName
        {
            get
            {
                return (Model != null) && Model.IsKnownClockID(SignalId) ? Model.GetClockDisplayName(SignalId) : UNKNOWN_NAME;
            }
        }

        public override System.Drawing.Color EnabledColor
        {
            get
            {
                return ENABLED_COLOR;
            }
        }

        /// <summary>
        /// Filters the candidates before filling the combo. For example, take inputs A (enabled), B
        /// (disabled but the current source) and C (disabled): the list shows A and B, and B is
        /// selected.
        /// </summary>
        protected override void PutModelDataInEditor()
        {
            var config = (CyClockInfo)Model.GetClockInfoQueryByID(SignalId);

            List<ICyClkMuxInputControl> inputControls = new List<ICyClkMuxInputControl>();

            foreach (ICyClkMuxInputControl inputControl in m_inputControls)
            {
                ICyClockInfoQuery info = Model.GetClockInfoQueryByID(inputControl.SignalId);
                // The current source is kept even when disabled or unknown to the model, so the
                // existing selection can still be shown.
                if ((info != null && info.Enabled) || inputControl.SignalId == config.SrcClkID)
                {
                    inputControls.Add(inputControl);
                }
            }
            // Update mux items
            List<CyComboItem<ICyClkMuxInputControl>> muxList = new List<CyComboItem<ICyClkMuxInputControl>>();
            // Item text is only the input's signal name.
            foreach (ICyClkMuxInputControl ctl in inputControls)
            {
                string itemText = string.Format("{0}", ctl.SignalName);
                muxList.Add(new CyComboItem<ICyClkMuxInputControl>(ctl, itemText));
            }
            m_cboMux.Items.Clear();
            m_cboMux.Items.AddRange(muxList.ToArray());
            var handle = m_cboMux.Handle;  // Make sure handle is created
            // If no listed input matches the source, the combo keeps no selection after Clear.
            foreach (CyComboItem<ICyClkMuxInputControl> item in m_cboMux.Items)
            {
                if (item.Item.SignalId == config.SrcClkID)
                {
                    m_cboMux.SelectedItem = item;
                    break;
                }
            }
            // Unlike the high-frequency control, this text has no "Freq:" prefix.
            m_freqLabel.Text = CyClockInfo.GetFreqAccuracyStr(Model.GetClockInfoQueryByID(SignalId), "0.###", "0.###");
            base.PutModelDataInEditor();
        }

        /// <summary>
        /// The model's own ID and display name are used, not the input control's, and sources the
        /// model does not know are skipped. The base call always runs.
        /// </summary>
        protected override void PutEditorDataInModel()
        {
            CyComboItem<ICyClkMuxInputControl> item = (CyComboItem<ICyClkMuxInputControl>)m_cboMux.SelectedItem;
            if (item != null)
            {
                var signalModel = item.Item;

                //Make sure model knows about source, in the case of unknown source
                if (Model.IsKnownClockID(signalModel.SignalId) == true)
                {
                    var clkInfo = Model.GetClockInfoQueryByID(signalModel.SignalId);
                    ConfigureMux(clkInfo.Id, clkInfo.DisplayName);
                }                
            }        
             base.PutEditorDataInModel();
        }

        private void EditorDataChangeHandler(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_freqLabel = new System.Windows.Forms.Label();
            this.m_cboMux = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // m_freqLabel
            // 
            this.m_freqLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.m_freqLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_freqLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_freqLabel.ForeColor = System.Drawing.Color.Black;
            this.m_freqLabel.Location = new System.Drawing.Point(3, 58);
            this.m_freqLabel.Name = "m_freqLabel";
            this.m_freqLabel.Size = new System.Drawing.Size(141, 17);
            this.m_freqLabel.TabIndex = 4;
            this.m_freqLabel.Text = "? MHz";
            this.m_freqLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_cboMux
            // 
            this.m_cboMux.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.m_cboMux.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboMux.FormattingEnabled = true;
            this.m_cboMux.Location = new System.Drawing.Point(6, 31);
            this.m_cboMux.Name = "m_cboMux";
            this.m_cboMux.Size = new System.Drawing.Size(138, 24);
            this.m_cboMux.TabIndex = 3;
            // 
            // CyMxS40MuxBoxControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_freqLabel);
            this.Controls.Add(this.m_cboMux);
            this.Name = "CyMxS40MuxBoxControl";
            this.Size = new System.Drawing.Size(154, 85);
            this.ResumeLayout(false);

        }

        #endregion
    }

    /// <summary>
    /// Mux box whose choice is stored through ConfigureSysTick, drawn in Thistle.
    /// </summary>
    internal class CyMxS40SysTickControl : CyMxS40MuxBoxControl
    {
        public CyMxS40SysTickControl()
            : base("43B2A111-B593-448F-A298-491D36F976AF", "?AltSysTickClk?", System.Drawing.Color.Thistle)
        { }

        protected override void ConfigureMux(string srcID, string srcName)
        {
            Model.ConfigureSysTick(srcID, srcName);
        }
    }

    /// <summary>
    /// Mux box whose choice is stored through ConfigureLfClk.
    /// </summary>
    internal class CyMxS40LFClkControl : CyMxS40MuxBoxControl
    {
        public CyMxS40LFClkControl()
            : base("1BBDCBF8-BEDC-475F-91D6-B7000D3ACFC0", "?LFClk?", System.Drawing.Color.FromArgb(217, 150, 148))
        { }

        protected override void ConfigureMux(string srcID, string srcName)
        {
            Model.ConfigureLfClk(srcID, srcName);
        }
    }

    /// <summary>
    /// Mux box whose choice is stored through ConfigureBakClk, sharing the low-frequency control's
    /// color.
    /// </summary>
    internal class CyMxS40BakClkControl : CyMxS40MuxBoxControl
    {
        public CyMxS40BakClkControl()
            : base("9409D4F0-F30E-4F72-8632-37B364B69CCA", "?BakClk?", System.Drawing.Color.FromArgb(217, 150, 148))
        { }

        protected override void ConfigureMux(string srcID, string srcName)
        {
            Model.ConfigureBakClk(srcID, srcName);
        }
    }
}
