using System.ComponentModel;

using System.Collections.ObjectModel;

namespace LIN_v1_30
{
    /// <summary>
    /// This class defines NodeAttributesInfo in LDF
    /// </summary>
    public class CyLdfNodeInfo
    {
        ///<summary>
        /// Node Name
        /// </summary>
        [Description("node_name")]
        public string NodeName;

        /// <summary>
        /// LIN protocol
        /// </summary>
        [Description("LIN_protocol")]
        public string LINProtocol;

        /// <summary>
        /// Configured NAD
        /// </summary>

        [Description("configured_NAD")]
        public int? ConfiguredNAD;

        /// <summary>
        /// Initial NAD
        /// </summary>

        [Description("initial_NAD")]
        public int? InitialNAD;

        /// <summary>
        /// Product Id
        /// </summary>

        [Description("product_id")]
        public CyLdfProductId ProductId;

        /// <summary>
        /// Response error
        /// </summary>
        [Description("response_error")]
        public string ResponseError;

        ///<summary>
        /// Fault state signals
        /// </summary>
        [Description("fault_state_signals")]
        public Collection<string> FaultStateSignals;


        /// <summary>
        /// P2min
        /// </summary>
        [Description("P2_min")]
        public decimal? P2Min;

        /// <summary>
        /// STMin
        /// </summary>
        [Description("ST_min")]
        public decimal? STMin;

        /// <summary>
        /// N_As_timeout time in ms
        /// </summary>

        [Description("N_As_timeout")]
        public int? N_As_timeout;

        /// <summary>
        /// N_Cr_timeout in ms
        /// </summary>

        [Description("N_Cr_timeout")]
        public int? N_Cr_timeout;

        /// <summary>
        /// Collection of frame_name message_id
        /// </summary>
        [Description("configurable_frames")]
        public Collection<CyLdfConfigurableFrameInfo> ConfigurableFrames;
    }
}
