/*
 * Editor for whether the watchdog interrupt handler is auto generated or user provided, chosen by
 * two radio buttons and stored through Model.ConfigureWdtIsr. Initialize first records whether the
 * selected boot version is usable, then runs the base setup. PutModelDataInEditor loads the radio
 * state, picks the disabled-text message and derives ClockEnabled, writing the model straight back
 * when that flag changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Components;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
	internal class CyWDTISRControl : CyClkSourceControl<CyM0S8ClockModel>
	{
        /// <summary>
        /// Returned by DisabledText; replaced with WdtIsrDisabledText once the boot version is
        /// known to be valid.
        /// </summary>
        string m_disableReason = cyp3fit.SysClkEditorDisabedTextAlleMexVersion5;
        /// <summary>
        /// True when no boot version is selected or the selected one is 5.0 or later; set in
        /// Initialize.
        /// </summary>
        bool m_bootVersionValid;

        private IContainer components;
        private RadioButton m_radByUser;
        private RadioButton m_radByCreator;

        #region Constructors

        public CyWDTISRControl()
        {
            InitializeComponent();
            // Only the creator button is hooked: the two radios share a container, so checking
            // either one also flips this one's Checked state.
            m_radByCreator.CheckedChanged += (sender, e) => OnEditorDataChanged(EventArgs.Empty);
        }

        #endregion

        #region Overriden properties
        
        public override string SignalId
        {
            // Constant id, so every instance edits the same clock entry.
            get { return "BBDA22A0-AAD6-4AD0-B78B-036251C15373"; }
        }

        protected override string Title
        {
            get
            {
                if (Model == null || !Model.IsKnownClockID(SignalId))
                {
                    return "?WDT ISR?";
                }

                return Model.GetClockDisplayName(SignalId);
            }
        }

        public override bool Disablable
        {
            get { return false; }
        }

        protected override string DisabledText
        {
            get { return m_disableReason; }
        }

        public override Color EnabledColor
        {
            get { return Color.FromArgb(217, 108, 33); }
        }
        #endregion

        #region Overriden methods

        protected override void PutEditorDataInModel()
        {
            Model.ConfigureWdtIsr(m_radByCreator.Checked);
            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            var clockInfo = (CyM0S8ClockInfoWdtIsr) Model.GetClockInfoQueryByID(SignalId);

            if (clockInfo != null)
            {
                if (clockInfo.GenerateIsr)
                {
                    m_radByCreator.Checked = true;
                }
                else
                {
                    m_radByUser.Checked = true;
                }
            }

            if (m_bootVersionValid)
            {
                m_disableReason = cyp3fit.WdtIsrDisabledText;
            }

            // A valid boot version forces the control enabled; otherwise it is enabled only while
            // GenerateIsr is set, so an older version with GenerateIsr false turns it off. A
            // changed flag is pushed to the model at once.
            bool oldValue = ClockEnabled;

            ClockEnabled = (m_bootVersionValid || clockInfo.GenerateIsr);

            if (oldValue != ClockEnabled)
            {
               PutEditorDataInModel();
            }

            // The base refresh is skipped while disabled.
            if (ClockEnabled)
            {
                base.PutModelDataInEditor();    
            }
        }

        public override void Initialize(CyM0S8ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            var compsModel = dwrMgr.GetResourceModel<DralaZaModel>(CyResourceType.DESIGN_WIDE_RESOURCE_COMPONENTS);
            CyCompName selectedBootVersion = compsModel.GetSelectedBootVersion();
            // Computed before base.Initialize, so the flag is ready for any later
            // PutModelDataInEditor.
            m_bootVersionValid = (null == selectedBootVersion) ||
                                  selectedBootVersion.Version.CompareTo(new CyVersion(5, 0)) >= 0;
            base.Initialize(modelClone, dwrMgr);
        }
        #endregion

        #region Dispose

        private void PreformDispose()
        {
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

        #endregion

        #region Component layout

        /// <summary>
        /// The two SetChildIndex calls put the creator button at the front of the z-order, above
        /// the user button.
        /// </summary>
        private void InitializeComponent()
        {
            m_radByCreator = new RadioButton();
            m_radByUser = new RadioButton();
            SuspendLayout();

            m_radByCreator.AutoSize = true;
            m_radByCreator.BackColor = Color.Transparent;
            m_radByCreator.ForeColor = Color.Black;
            m_radByCreator.Location = new Point(5, 32);
            m_radByCreator.Name = "m_radByCreator";
            m_radByCreator.Size = new Size(100, 20);
            m_radByCreator.TabIndex = 4;
            m_radByCreator.Text = "Auto generated";

            m_radByUser.AutoSize = true;
            m_radByUser.BackColor = Color.Transparent;
            m_radByUser.ForeColor = Color.Black;
            m_radByUser.Location = new Point(5, 52);
            m_radByUser.Name = "m_radByUser";
            m_radByUser.Size = new Size(100, 20);
            m_radByUser.TabIndex = 5;
            m_radByUser.Text = "User provided";

            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(m_radByCreator);
            Controls.Add(m_radByUser);
            Name = "CyWDTISRControl";
            Size = new Size(181, 80);
            Controls.SetChildIndex(m_radByUser, 0);
            Controls.SetChildIndex(m_radByCreator, 0);
            ResumeLayout(false);
        }

        #endregion
    }
}
