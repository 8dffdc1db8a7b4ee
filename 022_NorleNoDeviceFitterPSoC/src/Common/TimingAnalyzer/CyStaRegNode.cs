/*
 * Register node that stores its clock node, clock inversion, and setup and hold times in place of
 * the base defaults (null, false and zero), whose setters throw. CyStaNode.CreateRegNode fills all
 * of these at creation, while Recovery and Removal keep the base zero.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal class CyStaRegNode : CyStaNodeWithPort
    {
        #region properties
        #region AssociatedClock
        public override CyGraphNode<CyStaNode, CyStaEdge> AssociatedClock
        {
            get;
            set;
        }
        #endregion
        #region IsClockInverted
        public override bool IsClockInverted
        {
            get;
            set;
        }
        #endregion
        #region Setup
        public override double Setup
        {
            get;
            set;
        }
        #endregion
        #region Hold
        public override double Hold
        {
            get;
            set;
        }
        #endregion
        #endregion

        #region constructors
        protected internal CyStaRegNode()
        {
        }
        #endregion
    }
}
