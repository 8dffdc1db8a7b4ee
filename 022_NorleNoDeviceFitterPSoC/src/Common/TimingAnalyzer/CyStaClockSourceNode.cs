/*
 * Clock source node: a port-and-signal node whose settable ClockInfo replaces the base null, so
 * the inherited FullName reports the clock's netlist name.
 */
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal class CyStaClockSourceNode : CyStaNodeWithSignal
    {
        #region properties
        #region ClockInfo
        public override ICyClockInfoQuery ClockInfo
        {
            get;
            set;
        }
        #endregion
        #endregion

        #region constructors
        protected internal CyStaClockSourceNode()
        {
        }
        #endregion
    }
}
