/*
 * Editor panel for a clock source that can be enabled or disabled but has no other settings.
 * Loading the model fills in only the accuracy label, and saving passes just the enable flag to
 * ConfigurePILO. The panel registers no event handlers, so PreformDispose has nothing to detach.
 */
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal partial class CyMxS40PILOControl : NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClkSourceControl<CyMxS40ClockModel>
    {
        public CyMxS40PILOControl()
        {
            InitializeComponent();
        }

        void PreformDispose()
        {
        }

        public override string SignalId
        {
            get { return "5B1637F6-006C-4FD5-94A0-99A2269F6E18"; }
        }

        public override string SignalName
        {
            get 
            {
                if (Model == null || !Model.IsKnownClockID(SignalId))
                {
                    // Placeholder name used while no model is attached or the model does not know
                    // this clock ID.
                    return "?PILO?";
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
            // This source can be switched off; DisabledText tells the user how to turn it back on.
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

        protected override void PutModelDataInEditor()
        {
            m_lblAccuracy.Text = "Accuracy: " + GetAccuracyStr();
            base.PutModelDataInEditor();
        }

        protected override void PutEditorDataInModel()
        {
            // Only the enable flag is written here; the base class then runs its own save step.
            Model.ConfigurePILO(ClockEnabled);
            base.PutEditorDataInModel();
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
