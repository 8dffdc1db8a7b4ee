/*
 * Routing timing parameter names: pin interface input and output, then delay and load names for
 * vertical, VC and horizontal routes, and buffer and switch delays.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal enum CyPkRouteParam
    {
        /// <summary>
        /// Declaration order sets the ordinals: PI_Input is 0 and IntDrq is 19, so the six load
        /// names below take 20 through 25.
        /// </summary>
        PI_Input,
        PI_Output,
        Vert_Route_Delay,
        Vert_DSI_Input_Pair,
        Vert_DSI_Output_Pair,
        Vert_DSI_Output_Triplet,
        Vert_HC_Switch_Load,
        Vert_PI_Buffer_Load,
        VC_Route_Delay,
        VC_HV_Switch_Load,
        VC_VS_Buffer_Load,
        Horz_Route_Delay,
        Horz_Switch_Load,
        Horz_Buffer_Load,
        Horz_Route_Load,
        HS_Buffer_Delay,
        VS_Buffer_Delay,
        HC_Switch_Delay,
        HV_Switch_Delay,
        IntDrq,
        // The names the newer models read from the timing parameter file.
        Horz_Route_Load_From_Buf,
        /// <summary>
        /// Each route kind below has a From_Buf and a From_Mux entry, in that order.
        /// </summary>
        Horz_Route_Load_From_Mux,
        VC_Route_Load_From_Buf,
        VC_Route_Load_From_Mux,
        Vert_Route_Load_From_Buf,
        Vert_Route_Load_From_Mux,
    }
}
