using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v1_30
{
    /// <summary>
    /// This class defines diagnostic section
    /// </summary>
    public class CyNcfDiagnosticInfo
    {

        /// <summary>
        /// NAD
        /// </summary>
        [DescriptionAttribute("NAD")]
        public string NAD;

        /// <summary>
        /// Nad type
        /// </summary>
        [DescriptionAttribute("TYPE")]
        public string NADType;

        /// <summary>
        /// Diagnostic class
        /// </summary>
        [DescriptionAttribute("diagnostic_class")]
        public int? DiagnosticClass;


        /// <summary>
        /// P2min value
        /// </summary>
        [DescriptionAttribute("P2_min")]
        public decimal? P2min;

        /// <summary>
        /// STmin value
        /// </summary>
        [DescriptionAttribute("ST_min")]
        public decimal? STmin;

        /// <summary>
        /// SupporSid
        /// </summary>
        [DescriptionAttribute("support_sid")]
        public Collection<int> SupporSid;

        /// <summary>
        /// MaxMessageLength
        /// </summary>
        [DescriptionAttribute("max_message_length")]
        public int? MaxMessageLength;

    }
}
