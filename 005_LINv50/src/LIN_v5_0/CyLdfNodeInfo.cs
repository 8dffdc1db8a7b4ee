/*
 * Holds the attributes of one node: protocol, configured and initial NAD, product id, response
 * error, fault state signals, timing values and configurable frames.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v5_0
{
    public class CyLdfNodeInfo
    {
        [Description("node_name")]
        public string NodeName;

        [Description("LIN_protocol")]
        public string LINProtocol;

        /// <summary>
        /// Being nullable, an absent NAD stays distinct from a NAD of zero.
        /// </summary>
        [Description("configured_NAD")]
        public int? ConfiguredNAD;

        [Description("initial_NAD")]
        public int? InitialNAD;

        [Description("product_id")]
        public CyLdfProductId ProductId;

        [Description("response_error")]
        public string ResponseError;
        
		[Description("fault_state_signals")]
        public Collection<string> FaultStateSignals;

        /// <summary>
        /// The P2 and ST minimums are decimals, while the two timeouts below are whole numbers.
        /// </summary>
        [Description("P2_min")]
        public decimal? P2Min;

        [Description("ST_min")]
        public decimal? STMin;

        [Description("N_As_timeout")]
        public int? N_As_timeout;

        [Description("N_Cr_timeout")]
        public int? N_Cr_timeout;
        
		[Description("configurable_frames")]
        public Collection<CyLdfConfigurableFrameInfo> ConfigurableFrames;
    }
}
