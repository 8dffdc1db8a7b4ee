namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// A node with dynamic signal assignment.
    /// </summary>
    /// <remarks>
    /// This is used to help model CY_PIN_GLOB_OR, CY_PIN_GLOB_AND,
    /// and CY_PIN_GLOB_XOR, which can choose the value of their signal
    /// based on the value of other devices.
    /// </remarks>
    internal class CyStaNodeWithSignal : CyStaNodeWithPort
    {
        #region fields
        private CyStaSignal m_signal;
        #endregion

        #region properties
        #region Signal
        /// <summary>
        /// The override takes priority over the port's signal, but only while it is not null.
        /// </summary>
        public override CyStaSignal Signal
        {
            get
            {
                // default to our assigned signal (or the port's)
                return m_signal ?? base.Signal;
            }
            // Storing a signal here does not change the port's own signal or the signal's target
            // map.
            set
            {
                // this object is associated with a port that is
                // independent of the signal so we can override the
                // signals as we see fit
                m_signal = value;
            }
        }
        #endregion
        #endregion

        #region constructors
        protected internal CyStaNodeWithSignal()
        {
        }
        #endregion
    }
}
