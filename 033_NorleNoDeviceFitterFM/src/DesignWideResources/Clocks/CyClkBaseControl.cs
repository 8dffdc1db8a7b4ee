/*
 * Edits the divider of a clock that cannot be disabled, through one combo box that lists each
 * divider in CyFMClockInfoCLKBase.DIVIDERS with the frequency it yields from the source clock.
 * PutModelDataInEditor rebuilds that list from the model and selects the stored divider. Selection
 * changes raise OnEditorDataChanged. PutEditorDataInModel hands only the chosen divider to
 * ConfigureBaseClk.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal class CyClkBaseControl : CyClkSourceControl<CyFmClockModel>
    {
        #region Changed Handlers

        /// <summary>
        /// Fires for user picks and for the selection set while PutModelDataInEditor loads the
        /// list, so both reach the editor as a data change.
        /// </summary>
        private void m_divComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        #endregion

        #region Overrides

        override protected void PutEditorDataInModel()
        {
            // Unlike the disablable clocks, no enabled flag is passed here. The selection must be
            // a CyComboItem<uint>, whose Item is the divider.
            Model.ConfigureBaseClk(/* divider */((CyComboItem<uint>)m_divComboBox.SelectedItem).Item);

            base.PutEditorDataInModel();
        }

        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public CyClkBaseControl()
        {
            InitializeComponent();

            m_divComboBox.SelectedIndexChanged += new EventHandler(m_divComboBox_SelectedIndexChanged);
        }

        private void PreformDispose()
        {
            // Removes the constructor's subscription, since delegates with the same target and
            // method compare equal.
            m_divComboBox.SelectedIndexChanged -= new EventHandler(m_divComboBox_SelectedIndexChanged);
        }

        /// <summary>
        /// Handlers are detached first, then the designer components, then the base control.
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
                return "Click header to enable the Base Clock";
            }
        }

        public override string SignalId
        {
            get
            {
                // Keep in sync with Spec
                return "0208EEB9-AA27-4869-8125-B6747B18C2D3";
            }
        }

        public override string SignalName
        {
            get
            {
                // Falls back to a placeholder name while no model is attached or the model does
                // not know this clock's ID.
                if (Model == null || !Model.IsKnownClockID(SignalId))
                    return "?Base?";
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
                return Color.Orange;
            }
        }
        #endregion

        #region Data Transfer Overrides

        protected override void PutModelDataInEditor()
        {
            // Uses the same ID that SignalId returns; SrcClkID names the clock whose ActualPeriod
            // feeds every label below.
            var c = Model.GetClockInfo<CyFMClockInfoCLKBase>("0208EEB9-AA27-4869-8125-B6747B18C2D3");
            var src = Model.GetClockInfo<CyClockInfo>(c.SrcClkID);

            m_divComboBox.Items.Clear();
            m_divComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_divComboBox.DropDownWidth = 100;

            foreach (var div in CyFMClockInfoCLKBase.DIVIDERS)
            {
                // Example: a source at 40 MHz with divider 2 gives 20 MHz. Passing the result
                // through ToPeriodfs and PeriodToFreq makes the label show the frequency derived
                // back from that period.
                var f = CyFrequency.PeriodToFreq(src.ActualPeriod);
                f = new CyFrequency(f.FreqValue / div, f.Unit);
                f = CyFrequency.PeriodToFreq(f.ToPeriodfs());
                m_divComboBox.Items.Add(new CyComboItem<uint>(div, string.Format("/{0} = {1}", div, f)));

                // The stored divider picks the matching entry; with no match the list stays
                // unselected after Clear.
                if (c.Divider == div)
                    m_divComboBox.SelectedIndex = m_divComboBox.Items.Count - 1;
            }

            base.PutModelDataInEditor();
        }

        #endregion

        #region Component Designer generated code

        private IContainer components;
        private ComboBox m_divComboBox;

        private void InitializeComponent()
        {
            this.m_divComboBox = new ComboBox();
            this.SuspendLayout();
            // 
            // m_divComboBox
            // 
            this.m_divComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_divComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_divComboBox.FormattingEnabled = true;
            this.m_divComboBox.Location = new Point(3, 37);
            this.m_divComboBox.Name = "m_divComboBox";
            this.m_divComboBox.Size = new Size(180, 24);
            this.m_divComboBox.TabIndex = 2;
            // 
            // CyClkBaseControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.m_divComboBox);
            this.Name = "CyClkBaseControl";
            this.Size = new Size(193, 73);
            this.Controls.SetChildIndex(this.m_divComboBox, 0);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
