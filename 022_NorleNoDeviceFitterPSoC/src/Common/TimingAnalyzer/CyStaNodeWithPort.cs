/*
 * Stores a real port in place of the base Port, which returns null and throws on set, so the
 * inherited Signal getter can reach the port's signal.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal class CyStaNodeWithPort : CyStaNode
    {
        #region properties
        #region Port
        public override CyStaPort Port
        {
            get;
            protected internal set;
        }
        #endregion
        #endregion

        #region constructors
        protected internal CyStaNodeWithPort()
        {
        }
        #endregion
    }
}
