/*
 * Editor panel for one clock source that cannot be disabled and whose only setting is what it is
 * trimmed with: None, or USB. Initialize decides from the model clone whether USB is valid and
 * whether the trim controls are shown. PutModelDataInEditor rebuilds the combo box from that
 * decision and selects the model's current value. PutEditorDataInModel sends the enable state and
 * the selected trim to ConfigureIMO.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal partial class CyMxS40IMOControl : NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClkSourceControl<CyMxS40ClockModel>
    {
        /// <summary>
        /// Set in Initialize and read by PutModelDataInEditor, so Initialize must run before the
        /// model is loaded into the editor.
        /// </summary>
        private bool m_isUsbValid;

        public CyMxS40IMOControl()
        {
            InitializeComponent();

            m_cboTrim.SelectedIndexChanged += new System.EventHandler(m_cboTrim_SelectedIndexChanged);
        }

        void PreformDispose()
        {
            m_cboTrim.SelectedIndexChanged -= new System.EventHandler(m_cboTrim_SelectedIndexChanged);
        }
        
        public override string SignalId
        {
            get { return "0A08FE05-F885-497B-A02E-BF29CD90D1E9"; }
        }

        public override string SignalName
        {
            get 
            {
                if (Model == null || !Model.IsKnownClockID(SignalId))
                {
                    return "?IMO?";
                }

                return Model.GetClockDisplayName(SignalId);
            }
        }

        /// <summary>
        /// Override the Title so it has frequency on it
        /// </summary>
        protected override string Title
        {
            get { return GetTitleWithFreq(); }
        }

        public override bool Disablable
        {
            // This source cannot be switched off from the editor.
            get { return false; }
        }

        public override Color EnabledColor
        {
            get { return Color.FromArgb(217, 108, 33); }
        }

        public override void Initialize(CyMxS40ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            // hide trim with if we have no USB
            CyMxS40ClockInfoIMO imoInfo = (CyMxS40ClockInfoIMO)modelClone.GetClockInfoQueryByID(SignalId);
            m_isUsbValid = CyMxS40ClockInfoIMO.IsUSBSupported(modelClone);
            // The trim controls stay visible when a trim other than NONE is already saved, even
            // without USB support, so that saved setting is still shown.
            m_lblTrim.Visible = m_cboTrim.Visible = (m_isUsbValid || (imoInfo.TrimmedWith != CyMxS40ClockInfoIMO.TrimWith.NONE));

            base.Initialize(modelClone, dwrMgr);
        }

        protected override void PutModelDataInEditor()
        {
            CyMxS40ClockInfoIMO imoInfo = (CyMxS40ClockInfoIMO)Model.GetClockInfoQueryByID(SignalId);
            CyMxS40ClockInfoIMO.TrimWith imoTrimmedWith = imoInfo.TrimmedWith;
            
            m_cboTrim.SuspendLayout();
            m_cboTrim.BeginUpdate();

            // Clearing first keeps repeated loads from duplicating items; BeginUpdate and
            // EndUpdate hold off redrawing while the list is rebuilt.
            m_cboTrim.Items.Clear();

            m_cboTrim.Items.Add(new CyComboItem<CyMxS40ClockInfoIMO.TrimWith>(CyMxS40ClockInfoIMO.TrimWith.NONE, "None"));

            // USB is offered when it is supported or when it is already the saved value, so
            // loading a USB setting always finds a matching item.
            if (m_isUsbValid || imoTrimmedWith == CyMxS40ClockInfoIMO.TrimWith.USB)
            {
                m_cboTrim.Items.Add(new CyComboItem<CyMxS40ClockInfoIMO.TrimWith>(CyMxS40ClockInfoIMO.TrimWith.USB, "USB"));
            }
            m_cboTrim.EndUpdate();
            
            m_cboTrim.ResumeLayout();

            // The enum's integer value is used as the list index, so it selects the right item
            // only when that value equals the item's position (None first, then USB). This
            // assignment also raises SelectedIndexChanged when the index changes.
            m_cboTrim.SelectedIndex = (int)imoTrimmedWith;
            // With only None in the list there is nothing to choose, so the box is disabled.
            m_cboTrim.Enabled = m_cboTrim.Items.Count > 1;

            m_lblAccuracy.Text = "Accuracy: " + GetAccuracyStr();

            base.PutModelDataInEditor();
        }

        protected override void PutEditorDataInModel()
        {
            Model.ConfigureIMO(ClockEnabled, TrimWith);
            base.PutEditorDataInModel();
        }

        private void m_cboTrim_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(System.EventArgs.Empty);
        }

        private CyMxS40ClockInfoIMO.TrimWith TrimWith
        {
            // Reads the enum value back from the selected combo item.
            get { return ((CyComboItem<CyMxS40ClockInfoIMO.TrimWith>)m_cboTrim.SelectedItem).Item; }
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
    }
}
