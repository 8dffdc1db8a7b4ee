/*
 * Holds diagnostic settings: the NAD text and its type, a nullable class, P2 and ST minimums,
 * supported service ids and a maximum message length.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v5_0
{
    public class CyNcfDiagnosticInfo
    {
        /// <summary>
        /// The NAD is kept as a string, unlike the integer NADs in CyLdfNodeInfo.
        /// </summary>
        [Description("NAD")]
        public string NAD;

        [Description("TYPE")]
        public string NADType;
        
		[Description("diagnostic_class")]
        public int? DiagnosticClass;

        [Description("P2_min")]
        public decimal? P2min;

        [Description("ST_min")]
        public decimal? STmin;

        [Description("support_sid")]
        public Collection<int> SupporSid;

        [Description("max_message_length")]
        public int? MaxMessageLength;
    }
}
