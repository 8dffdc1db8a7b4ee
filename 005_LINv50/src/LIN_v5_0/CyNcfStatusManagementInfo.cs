/*
 * Holds the response error name and the fault state signal names, plus a string constant.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v5_0
{
    public class CyNcfStatusManagementInfo
    {
		[Description("response_error")]
        public string ResponseError;

        [Description("fault_state_signals")]
        public Collection<string> FaultStateSignals;

        /// <summary>
        /// A const is copied into calling code when it is compiled, so changing it requires
        /// rebuilding that code.
        /// </summary>
        public const string ERROR_RESPONSE_20 = "error_response";
    }
}
