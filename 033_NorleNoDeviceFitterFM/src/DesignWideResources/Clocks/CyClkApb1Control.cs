/*
 * Edits one divided clock in the clock model through a single combo box that lists each divider in
 * CyFMClockInfoCLKAPB1.DIVIDERS with the frequency it would give from the clock's source.
 * PutModelDataInEditor fills the list from the model and selects the stored divider. A selection
 * change raises OnEditorDataChanged. PutEditorDataInModel writes the header's enabled state and
 * the chosen divider back through ConfigureAPB1. The change handler is attached in the constructor
 * and detached when the control is disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal class CyClkApb1Control : CyClkSourceControl<CyFmClockModel>
    {
        #region Changed Handlers

        /// <summary>
        /// Any divider change, including the selection made while PutModelDataInEditor loads the
        /// list, tells the editor that its data changed.
        /// </summary>
        private void m_divComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        #endregion

        #region Overrides

        override protected void PutEditorDataInModel()
        {
            // Needs a selected CyComboItem<uint>; its Item is the raw divider, passed along with
            // the header's enabled state.
            Model.ConfigureAPB1(ClockEnabled
                , /* divider */((CyComboItem<uint>)m_divComboBox.SelectedItem).Item);

            base.PutEditorDataInModel();
        }

        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public CyClkApb1Control()
        {
            InitializeComponent();

            m_divComboBox.SelectedIndexChanged += new EventHandler(m_divComboBox_SelectedIndexChanged);
       }

        private void PreformDispose()
        {
            // Delegates compare by target and method, so this new delegate removes the one added
            // in the constructor.
            m_divComboBox.SelectedIndexChanged -= new EventHandler(m_divComboBox_SelectedIndexChanged);
        }

        /// <summary>
        /// Handlers are detached before the designer components and the base control are released.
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
                return "Click header to enable PCLK1";
            }
        }

        public override string SignalId
        {
            get
            {
                // Keep in sync with Spec
                return "53D5F46C-0C11-46A8-846A-68DC93FC8703";
            }
        }

        public override string SignalName
        {
            get
            {
                // Falls back to a placeholder name while no model is attached or the model does
                // not know this clock's ID.
                if (Model == null || !Model.IsKnownClockID(SignalId))
                    return "?PCLK1?";
                return Model.GetClockDisplayName(SignalId);
            }
        }

        /// <summary>
        /// True lets the header switch this clock off, and ClockEnabled is then sent to the model
        /// with the divider.
        /// </summary>
        public override bool Disablable
        {
            get { return true; }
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
            // Uses the same ID that SignalId returns; the clock named by SrcClkID supplies the
            // period that every divider label is computed from.
            var c = Model.GetClockInfo<CyFMClockInfoCLKAPB1>("53D5F46C-0C11-46A8-846A-68DC93FC8703");
            var src = Model.GetClockInfo<CyClockInfo>(c.SrcClkID);

            m_divComboBox.Items.Clear();
            m_divComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_divComboBox.DropDownWidth = 100;

            foreach (var div in CyFMClockInfoCLKAPB1.DIVIDERS)
            {
                // Example: a source period that gives 40 MHz with divider 4 becomes 10 MHz. The
                // value then goes through ToPeriodfs and PeriodToFreq, so the label shows the
                // frequency derived back from that period rather than the raw quotient.
                var f = CyFrequency.PeriodToFreq(src.ActualPeriod);
                f = new CyFrequency(f.FreqValue / div, f.Unit);
                f = CyFrequency.PeriodToFreq(f.ToPeriodfs());
                m_divComboBox.Items.Add(new CyComboItem<uint>(div, string.Format("/{0} = {1}", div, f)));

                // Selects the entry matching the stored divider; if none matches, the list keeps
                // no selection after Clear.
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
            this.m_divComboBox.Size = new Size(112, 24);
            this.m_divComboBox.TabIndex = 2;
            // 
            // CyClkApb1Control
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.m_divComboBox);
            this.Name = "CyClkApb1Control";
            this.Size = new Size(125, 74);
            this.Controls.SetChildIndex(this.m_divComboBox, 0);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
