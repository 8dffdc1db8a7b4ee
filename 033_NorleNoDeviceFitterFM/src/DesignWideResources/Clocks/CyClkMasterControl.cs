/*
 * Provides an editor panel for a master clock whose only setting is which input clock feeds it.
 * Candidate inputs are registered through AddPossibleInputClk. PutModelDataInEditor rebuilds the
 * combo box from them and selects the one whose SignalId equals the source ID stored in the model.
 * PutEditorDataInModel writes the selected input's ID and name back through the model. The
 * selection-changed handler is attached in the constructor and detached in PreformDispose, which
 * Dispose calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using System.Diagnostics.CodeAnalysis;



namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal partial class CyClkMasterControl : CyClkSourceControl<CyFmClockModel>
    {
        protected override string DisabledText
        {
            get { return "Click header to enable the Master Clock"; }
        }

        public override string SignalId
        {
            get { return "4777399F-0D21-4383-AE66-117DD4E153A8"; }
        }

        public override string SignalName
        {
            // Returns the placeholder both when no model is attached and when the model does not
            // recognise this control's ID.
            get { return Model == null ? "?Master?" : (Model.IsKnownClockID(this.SignalId) ? Model.GetClockDisplayName(this.SignalId) : "?Master?"); }
        }


        public override bool Disablable
        {
            get { return false; }
        }

        public override Color EnabledColor
        {
            get { return Color.MediumPurple; }
        }

        protected override void PutEditorDataInModel()
        {

            // When nothing is selected, InputClockId and InputClockName both yield empty strings,
            // so an empty source is written rather than an exception being raised.
            Model.ConfigureMastrerClk(InputClockId, InputClockName);

            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            // The literal is the same string that SignalId returns, so this reads the control's
            // own clock record.
            var info = Model.GetClockInfo<CyFMClockInfoCLKMaster>("4777399F-0D21-4383-AE66-117DD4E153A8");

            // Clearing first stops repeated loads from duplicating items, but it also drops the
            // selection until a match is found below.
            m_srcComboBox.Items.Clear();
            m_srcComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_srcComboBox.DropDownWidth = 200;

            // Items appear in registration order. If several inputs share the matching ID, the
            // last one stays selected; if none matches, nothing is selected.
            foreach (ICyClkMuxInputControl possibleSrc in m_possibleInputClks)
            {
                // Every registered input must also derive from CyClkSourceControlBase, or this
                // cast throws.
                CyClkSourceControlBase possibleSrcClk = (CyClkSourceControlBase) possibleSrc;
                m_srcComboBox.Items.Add(new CyComboItem<CyClkSourceControlBase>(possibleSrcClk, possibleSrcClk.ToString()));
                if (possibleSrcClk.SignalId == info.SrcClkID)
                    m_srcComboBox.SelectedIndex = m_srcComboBox.Items.Count - 1;
            }

            base.PutModelDataInEditor();
        }

        /// <summary>
        /// A list of clocks that may be the input to this control.
        /// </summary>
        readonly List<ICyClkMuxInputControl> m_possibleInputClks = new List<ICyClkMuxInputControl>();

        /// <summary>
        /// Duplicate registrations are ignored. A new input shows up only at the next
        /// PutModelDataInEditor.
        /// </summary>
        public void AddPossibleInputClk(ICyClkMuxInputControl clk)
        {
            if (!m_possibleInputClks.Contains(clk))
                m_possibleInputClks.Add(clk);
        }

        public CyClkMasterControl()
        {
            InitializeComponent();

            m_srcComboBox.SelectedIndexChanged += new EventHandler(m_srcComboBox_SelectedIndexChanged);            
        }

        private void PreformDispose()
        {
            m_srcComboBox.SelectedIndexChanged -= new EventHandler(m_srcComboBox_SelectedIndexChanged);
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private string InputClockId
        {
            get
            {
                // Yields the empty string when nothing is selected.
                if (m_srcComboBox.SelectedItem != null)
                    return ((CyComboItem<CyClkSourceControlBase>)m_srcComboBox.SelectedItem).Item.SignalId;
                else
                    return string.Empty;
            }
            // Selects the first item with a matching ID, or clears the selection when no item
            // matches.
            set
            {
                foreach (CyComboItem<CyClkSourceControlBase> item in m_srcComboBox.Items)
                {
                    if (item.Item.SignalId == value)
                    {
                        m_srcComboBox.SelectedItem = item;
                        return;
                    }
                }

                //didn't find it, so set it to nothing
                m_srcComboBox.SelectedItem = null;
            }
        }


        private string InputClockName
        {
            get { return (m_srcComboBox.SelectedItem == null) ? string.Empty : ((CyComboItem<CyClkSourceControlBase>)m_srcComboBox.SelectedItem).Item.SignalName; }
        }

        /// <summary>
        /// Also fires when PutModelDataInEditor sets the selection, so loading reports a change
        /// too.
        /// </summary>
        void m_srcComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }
	}
}
