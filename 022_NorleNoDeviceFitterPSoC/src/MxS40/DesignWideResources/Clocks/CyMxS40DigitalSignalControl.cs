/*
 * Digital signal clock editor that builds its rows from the model's NumDigSig count and the shared
 * identifier list, and adds the model's info message as a tooltip after each refresh.
 */
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40DigitalSignalControl : CyHobtoDigitalSignalControl<CyMxS40ClockModel>
    {
        public override void Initialize(CyMxS40ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            // CyMxS40SourceClksControl only checks GUIDS[0] to decide whether this control is
            // initialized at all.
            Initialize(modelClone, dwrMgr, modelClone.NumDigSig, CyMxS40ClockInfoDigSig.GUIDS);
        }

        protected override void PutModelDataInEditor()
        {
            base.PutModelDataInEditor();
            // The info message is applied only while the error control has no text.
            if (string.IsNullOrEmpty(m_errControl.ErrorText))
            {
                string infoMsg = Model.GetInfoMsg(SignalId);
                if (!string.IsNullOrEmpty(infoMsg))
                {
                    SetToolTip(infoMsg);
                }
            }
        }
    }
}
