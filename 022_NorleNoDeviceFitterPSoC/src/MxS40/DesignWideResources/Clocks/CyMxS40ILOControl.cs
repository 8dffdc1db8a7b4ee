/*
 * Editor panel for one clock source in the design-wide clock editor, showing the model's accuracy
 * and a run-in-hibernate check box. Initialize sizes the panel before calling the base
 * initialization. PutModelDataInEditor copies model values into the controls, and
 * PutEditorDataInModel sends the enable flag and the check box state back through ConfigureILO.
 * Any change to the check box is reported as an editor data change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal partial class CyMxS40ILOControl : NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClkSourceControl<CyMxS40ClockModel>
    {
        public CyMxS40ILOControl()
        {
            InitializeComponent();

            // Every toggle of the check box is forwarded as an editor data change, including one
            // made while model values are being loaded; PreformDispose removes this handler.
            m_cbRunInHibernation.CheckedChanged += new System.EventHandler(m_cbRunInHibernation_CheckedChanged);
        }

        void PreformDispose()
        {
            m_cbRunInHibernation.CheckedChanged -= new System.EventHandler(m_cbRunInHibernation_CheckedChanged);
        }

        public override string SignalId
        {
            get { return "86410BAB-C607-4C16-A245-8987C7D5B200"; }
        }

        public override string SignalName
        {
            get 
            {
                // Falls back to a placeholder when no model is attached yet or the model does not
                // know this clock ID.
                if (Model == null || !Model.IsKnownClockID(SignalId))
                {
                    return "?ILO?";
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
            get { return true; }
        }

        protected override string DisabledText
        {
            get { return "Click header to enable"; }
        }

        public override Color EnabledColor
        {
            get { return Color.FromArgb(157, 204, 88); }
        }
        
        public override void Initialize(CyMxS40ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            // Without a backup domain, the check box is hidden and the panel ends 11 pixels below
            // the accuracy label; otherwise the panel ends 8 pixels below the check box.
            if (modelClone.BackupDomainPresent)
            {
                Size = new Size(Size.Width, m_cbRunInHibernation.Bottom + 8);
            }
            else
            {
                m_cbRunInHibernation.Visible = false;
                Size = new Size(Size.Width, m_lblAccuracy.Bottom + 11);
            }
            
            base.Initialize(modelClone, dwrMgr);
        }

        protected override void PutModelDataInEditor()
        {
            m_lblAccuracy.Text = "Accuracy: " + GetAccuracyStr();
            CyMxS40ClockInfoILO iloInfo = (CyMxS40ClockInfoILO)Model.GetClockInfoQueryByID(SignalId);
            // Setting Checked raises CheckedChanged only when the value actually differs.
            RunInHibernation = iloInfo.RunInHibernation;
            base.PutModelDataInEditor();
        }

        protected override void PutEditorDataInModel()
        {
            // Writes the enable state and the hibernate choice in one call, before the base save
            // step runs.
            Model.ConfigureILO(ClockEnabled, RunInHibernation);
            base.PutEditorDataInModel();
        }

        private void m_cbRunInHibernation_CheckedChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(System.EventArgs.Empty);
        }

        private bool RunInHibernation
        {
            get { return m_cbRunInHibernation.Checked; }
            set { m_cbRunInHibernation.Checked = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handler is detached only on an explicit dispose, before the designer
                // components and the base class are released.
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
