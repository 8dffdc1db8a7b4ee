/*
 * Shows a clock that has no editable settings, only a fixed frequency label under the header.
 * PutModelDataInEditor reads the enabled state from the model, and PutEditorDataInModel adds
 * nothing to the base class transfer.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal class CyClklcControl : CyClkSourceControl<CyFmClockModel>
    {
        #region Overrides

        /// <summary>
        /// No child control holds a clock setting, so only the base transfer runs.
        /// </summary>
        override protected void PutEditorDataInModel()
        {
            // nothing to do
            base.PutEditorDataInModel();
        }

        #endregion

        #region Construction

        private void PreformDispose()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CyClklcControl()
        {
            InitializeComponent();
            // With only a label inside there is nothing to focus, so the control is taken out of
            // the tab order.
            TabStop = false;
        }

        /// <summary>
        /// There are no handlers to detach here, so only the designer components and the base
        /// control are released.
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

        #region Overrides

        protected override string DisabledText
        {
            get
            {
                return "Click header to enable the CLKLC";
            }
        }

        public override string SignalId
        {
            get
            {
                // Keep in sync with Spec
                return "63D5AA6B-B4BA-4DAC-9FDC-41333EAE1668";
            }
        }

        public override string SignalName
        {
            get
            {
                // Falls back to a placeholder name while no model is attached or the model does
                // not know this clock's ID.
                if (Model == null || !Model.IsKnownClockID(SignalId))
                    return "?CLKLC?";
                return Model.GetClockDisplayName(SignalId);
            }
        }

        /// <summary>
        /// Returns false, so the base class treats this clock as one that cannot be switched off.
        /// </summary>
        public override bool Disablable
        {
            get { return false; }
        }

        override public Color EnabledColor
        {
            get
            {
                return Color.CadetBlue;
            }
        }

        #endregion

        #region Data Transfer Overrides

        protected override void PutModelDataInEditor()
        {
            // Only the enabled state is carried into the editor; the label's text is not changed
            // from the model.
            ClockEnabled = Model.GetClockEnabled(SignalId);
            var clklc = Model.GetClockInfo<CyFMClockInfoCLKLC>("63D5AA6B-B4BA-4DAC-9FDC-41333EAE1668");
            base.PutModelDataInEditor();
        }

        #endregion

        #region Component Designer generated code

        private IContainer components;
        private Label label1;

        /// <summary>
        /// The frequency text is set once here and no other code in this control changes it.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Location = new Point(5, 44);
            this.label1.Name = "label1";
            this.label1.Size = new Size(141, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "Freq: 100 kHz ± 50%";
            // 
            // CyClklcControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.label1);
            this.Name = "CyClklcControl";
            this.Size = new Size(158, 112);
            this.Controls.SetChildIndex(this.label1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
