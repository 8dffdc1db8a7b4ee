/*
 * Edits the master clock: a combo box picks the source from registered input clocks, and an
 * embedded CyFreqDividerControl sets either a divider or a desired frequency. AddPossibleInputClk
 * registers inputs, and PutModelDataInEditor rebuilds the combo from that registry while keeping
 * the current selection. m_inputId remembers the model's source ID even when no registered input
 * matches, so a write-back keeps it. PutEditorDataInModel picks the ConfigureMasterClk overload by
 * the divider control's mode.
 */
#region NAMESPACES

using System;
using System.ComponentModel;
using System.Drawing;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;

#endregion NAMESPACES

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    internal class CyMasterClock : CyClkSourceControl<CyP35ClockModel>
    {
        #region FIELDS
        /// <summary>
        /// Last ID given to SourceClockId; the getter returns it when the combo has no selection.
        /// </summary>
        String m_inputId;
        /// <summary>
        /// Registry of inputs with no duplicates; the combo is rebuilt from it on each model load.
        /// </summary>
        private List<ICyClkMuxInputControl> m_possibleInputClks = new List<ICyClkMuxInputControl>();

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ComboBox m_sourceComboBox;
        private CyFreqDividerControl m_freqDividerControl;
        #endregion FIELDS

        #region PROPERTIES

        public override String SignalId
        {
            get { return "61737EF6-3B74-48f9-8B91-F7473A442AE7"; }
        }

        public override String SignalName
        {
            get
            {
                if (Model == null || Model.IsKnownClockID(SignalId) == false)
                {
                    return "?MASTER?";
                }
                return Model.GetClockDisplayName(SignalId);
            }
        }

        public override Boolean Disablable
        {
            get { return false; }
        }

        public override Color EnabledColor
        {
            get { return Color.FromArgb(0xFF, 0xF0, 0x32); }
        }

        protected override String Title
        {
            get { return "Master Clock";  }
        }

        #endregion PROPERTIES

        #region STATE_MANAGEMENT
        protected override void PutEditorDataInModel()
        {
            // In desired-frequency mode the value and unit are written; otherwise the divider is.
            if (UseDesiredFrequency)
                Model.ConfigureMasterClk(SourceClockId, SourceClockName, DesiredFrequency.FreqValue, DesiredFrequency.Unit);
            else
                Model.ConfigureMasterClk(SourceClockId, SourceClockName, Divider);

            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            String modelSourceClockId = Model.GetSourceClockId(SignalId);
            // Set before the rebuild: the setter selects the matching current item, which the
            // rebuild below saves and restores. With no match, the selection is null and m_inputId
            // keeps the model's ID.
            SourceClockId = modelSourceClockId;

            // Only the active mode's value is loaded; the other keeps its previous value.
            if (Model.MasterUsingDivider == true)
            {
                UInt32 dividerVal = Model.GetClockDivider(SignalId);
                Divider = dividerVal;
            }
            else
            {
                CyFrequency desiredFreqEntry = Model.GetClockDesiredFreq(SignalId);
                DesiredFrequency = desiredFreqEntry;
            }

            UseDivider = Model.MasterUsingDivider;
            // The two modes are always set as opposites.
            UseDesiredFrequency = !UseDivider;

            // Clearing the items drops the selection, so it is saved first and reselected after
            // the items are re-added.
            Object sourcePreference = m_sourceComboBox.SelectedItem;
            m_sourceComboBox.Items.Clear();
            // Each registered input is cast to CyClkSourceControlBase, so an input of another type
            // throws here.
            foreach (CyClkSourceControlBase clk in m_possibleInputClks)
            {
                m_sourceComboBox.Items.Add(clk);
            }
            m_sourceComboBox.SelectedItem = sourcePreference;

            base.PutModelDataInEditor();
        }

        #endregion STATE_MANAGEMENT


        #region CREATION/DESTRUCTION

        public CyMasterClock()
        {
            InitializeComponent();

            m_freqDividerControl.ParentClock = this;
            // Defaults shown until the first model load.
            DesiredFrequency = new CyFrequency(24.0, 6);
            Divider = 1;

            m_sourceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_sourceComboBox.DropDownWidth = 200;
            // Items display their PrettyString, and Sorted orders them by that text.
            m_sourceComboBox.DisplayMember = "PrettyString";
            m_sourceComboBox.Sorted = true;

            m_sourceComboBox.SelectedIndexChanged += m_sourceComboBox_SelectedIndexChanged;

            // Both editors follow ClockEnabled through data binding.
            m_sourceComboBox.DataBindings.Add(new Binding("Enabled", this, "ClockEnabled"));
            m_freqDividerControl.DataBindings.Add(new Binding("Enabled", this, "ClockEnabled"));
        }

        private void PreformDispose()
        {
            m_sourceComboBox.SelectedIndexChanged -= m_sourceComboBox_SelectedIndexChanged;
        }

        #endregion CREATION/DESTRUCTION

        #region PUBLIC/PROTECTED MEMBERS

        public void AddPossibleInputClk(ICyClkMuxInputControl clk)
        {
            // Duplicates are rejected by Contains. A new input is also added to the combo at once,
            // so it can be picked before the next model load.
            if (!m_possibleInputClks.Contains(clk))
            {
                m_possibleInputClks.Add(clk);
                m_sourceComboBox.Items.Add(clk);
            }
        }

        #endregion PUBLIC/PROTECTED MEMBERS


        #region EVENT_HANDLERS

        private void m_sourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }
        #endregion EVENT_HANDLERS


        #region PRIVATE/PROTECTED MEMBERS

        private String SourceClockId
        {
            get
            {
                if (m_sourceComboBox.SelectedItem != null)
                {
                    return ((ICyClkMuxInputControl)(m_sourceComboBox.SelectedItem)).SignalId;
                }
                return m_inputId;
            }
            set
            {
                m_inputId = value;
                // Linear search by SignalId; the first match wins.
                foreach (ICyClkMuxInputControl clkInput in m_sourceComboBox.Items)
                {
                    if (clkInput.SignalId == value)
                    {
                        m_sourceComboBox.SelectedItem = clkInput;
                        return;
                    }
                }
                m_sourceComboBox.SelectedItem = null;
            }
        }

        private String SourceClockName
        {
            get
            {
                // Empty when nothing is selected, even if m_inputId holds an ID, so the name can
                // be blank while the ID is not.
                if (m_sourceComboBox.SelectedItem != null)
                {
                    return ((ICyClkMuxInputControl)(m_sourceComboBox.SelectedItem)).SignalName;
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// These wrappers forward to the divider control, which keeps the real state.
        /// </summary>
        private Boolean UseDesiredFrequency
        {
            get { return m_freqDividerControl.UseDesiredFrequency; }
            set { m_freqDividerControl.UseDesiredFrequency = value; }
        }

        private CyFrequency DesiredFrequency
        {
            get { return m_freqDividerControl.DesiredFrequency; }
            set { m_freqDividerControl.DesiredFrequency = value; }
        }

        private Boolean UseDivider
        {
            get { return m_freqDividerControl.UseDivider; }
            set { m_freqDividerControl.UseDivider = value; }
        }

        private UInt32 Divider
        {
            get { return m_freqDividerControl.Divider; }
            set { m_freqDividerControl.Divider = value; }
        }

        #endregion PRIVATE/PROTECTED MEMBERS


        #region MEMBER_VARIABLES

        protected override void Dispose(Boolean disposing)
        {
            // Unhooks the combo handler before the container and base control are disposed.
            if (disposing)
                PreformDispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.m_sourceComboBox = new System.Windows.Forms.ComboBox();
            this.m_freqDividerControl = new CyFreqDividerControl();
            this.SuspendLayout();
            this.m_sourceComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_sourceComboBox.FormattingEnabled = true;
            this.m_sourceComboBox.Location = new System.Drawing.Point(5, 36);
            this.m_sourceComboBox.Name = "m_sourceComboBox";
            this.m_sourceComboBox.Size = new System.Drawing.Size(187, 24);
            this.m_sourceComboBox.TabIndex = 0;
            this.m_freqDividerControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_freqDividerControl.BackColor = System.Drawing.Color.Transparent;
            this.m_freqDividerControl.ForeColor = System.Drawing.Color.Black;
            this.m_freqDividerControl.Divider = ((uint)(1u));
            this.m_freqDividerControl.Location = new System.Drawing.Point(3, 61);
            this.m_freqDividerControl.Name = "m_freqDividerControl";
            this.m_freqDividerControl.ParentClock = null;
            this.m_freqDividerControl.Size = new System.Drawing.Size(194, 71);
            this.m_freqDividerControl.TabIndex = 2;
            this.m_freqDividerControl.UseDesiredFrequency = true;
            this.m_freqDividerControl.UseDivider = false;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_freqDividerControl);
            this.Controls.Add(this.m_sourceComboBox);
            this.MaximumSize = new System.Drawing.Size(200, 135);
            this.MinimumSize = new System.Drawing.Size(200, 135);
            this.Name = "CyMasterClock";
            this.Size = new System.Drawing.Size(200, 135);
            this.Controls.SetChildIndex(this.m_sourceComboBox, 0);
            this.Controls.SetChildIndex(this.m_freqDividerControl, 0);
            this.ResumeLayout(false);
        }
        #endregion

        #endregion
    }
}
