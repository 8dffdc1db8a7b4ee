using System.Diagnostics;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// An edge in the device graph.
    /// </summary>
    [DebuggerDisplay("delay={MinDelay},{MaxDelay} signal={m_signalName}")]
    internal class CyStaEdge
    {
        #region PROPERTIES
        #region MinDelay
        /// <summary>
        /// Delay in ns for operating min.
        /// </summary>
        public double MinDelay
        {
            get;
            set;
        }
        #endregion

        #region MaxDelay
        /// <summary>
        /// Delay in ns for operating max.
        /// </summary>
        public double MaxDelay
        {
            get;
            set;
        }
        #endregion

        #region Delay
        /// <summary>
        /// Get the overall delay as an object.
        /// </summary>
        public CyStaDelay Delay { get { return new CyStaDelay(MinDelay, MaxDelay); } }
        #endregion

        #region SignalName
        /// <summary>
        /// Name of the signal that transits this edge.
        /// </summary>
        public string SignalName
        {
            // Set by CyStaSignal.AddEdge and cleared to null when the target port is removed.
            get;
            set;
        }
        #endregion
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Constructor.
        /// </summary>
        public CyStaEdge(double delay)
        {
            // A single delay gives equal min and max, for example 1.5 ns gives 1.5 and 1.5.
            MinDelay = delay;
            MaxDelay = delay;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CyStaEdge(double minDelay, double maxDelay)
        {
            // The order of min and max is not checked here.
            MinDelay = minDelay;
            MaxDelay = maxDelay;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CyStaEdge(double minDelay, double maxDelay, string signalName)
            : this(minDelay, maxDelay)
        {
            SignalName = signalName;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public CyStaEdge(CyStaEdge obj)
        {
            // Copies the field values; graph links are not part of the edge.
            this.MinDelay = obj.MinDelay;
            this.MaxDelay = obj.MaxDelay;
            this.SignalName = obj.SignalName;
        }
        #endregion
    }
}
