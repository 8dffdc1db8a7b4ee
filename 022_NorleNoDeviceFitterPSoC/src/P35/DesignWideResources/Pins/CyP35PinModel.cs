using System.Diagnostics.CodeAnalysis;

using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Pins
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Company Standard")]
    class CyP35PinModel : CyPkPinModel
    {
        public CyP35PinModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework) 
            : base(dwrMgr, framework)
        { }

        /// <summary>
        /// Supplies the family's constraint so each port also compares power-on reset state.
        /// </summary>
        internal override CyPkPortWideConstraint CreatePortWideConstraint(int portNum)
        {
            return (new CyP3PortWideConstraint(portNum));
        }

        /// <summary>
        /// This method sets the CyContiguousLogicalSegments Guidance data based on the Current Phase. 
        /// If any errors were detected, they are published to the Error Manager
        /// </summary>
        protected override void SetGuidanceData()
        {
            foreach (CyContiguousLogicalSegment item in ContiguousLogicalSegments)
            {
                // Every segment is forced to P2 regardless of the phase its guidance held before.
                CyPinGuidanceCollection guidanceCollection = CyPinGuidanceCollection.SetPhases(item.Guidance, CyGuidedPinPhase.P2);
                item.SetGuidanceData(guidanceCollection);
            }
            // No phase changes detected just the underly guidance changed
            OnCurrentPhaseChanged(new CyGuidedPinPhaseEventArgs(CyGuidedPinPhase.P2, false));

            // Errors are published only after all segments are updated and listeners notified.
            PublishErrors();
        }
    }
}
