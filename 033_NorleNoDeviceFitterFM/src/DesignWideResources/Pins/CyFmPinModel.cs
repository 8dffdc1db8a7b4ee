/*
 * Pin model for these devices that supplies a CyFmPinGuidance as its fallback guidance. It also
 * rewrites each logical segment's guidance to the PlacePins phase, then raises a phase-change
 * event and publishes errors, in that order.
 */
using NorleNo.Framework;


using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;


using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using System.Diagnostics.CodeAnalysis;

namespace NorleNo.Device.FitterFM.DesignWideResources.Pins
{
    internal class CyFmPinModel : CyPinModel
    {
        protected ICyFallbackPinGuidance m_fallbackGuidance = null;

        public CyFmPinModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
        }

        protected override ICyFallbackPinGuidance FallbackGuidance
        {
            get
            {
                // The guidance object is created on first access and then reused. It holds this
                // model, so it reads its pin package and resource manager.
                if (m_fallbackGuidance == null)
                {
                    m_fallbackGuidance = new CyFmPinGuidance(this);
                }
                return m_fallbackGuidance;
            }
        }
        
        public override bool IsPins(string blockName)
        {
            return CySystemComponents.IsValidSystemComponent(blockName, CySystemComponents.Set.ExternalPins);
        }

        protected override void SetGuidanceData()
        {
            CyPinGuidanceCollection guidance;
            foreach (var logSeg in ContiguousLogicalSegments)
            {
                // Each segment's guidance is reset to PlacePins before the event below fires, so
                // listeners see the updated data.
                guidance = CyPinGuidanceCollection.SetPhases(logSeg.Guidance, CyGuidedPinPhase.PlacePins);
                logSeg.SetGuidanceData(guidance);
            }

            // Send changed event to ensure that bookmark indicators are updated
            OnCurrentPhaseChanged(new CyGuidedPinPhaseEventArgs(CyGuidedPinPhase.PlacePins, false));

            // publish any errors that might have occurred during guidance checking
            PublishErrors();
        }
    }
}
