using System.ComponentModel;

namespace LIN_v5_0
{
    /// <summary>
    /// Role of a signal; Description gives the text shown in the tool.
    /// </summary>
    public enum CySignalAttribute
    {
        /// <summary> Comment: A signal used to set/get user data from a slave node.</summary>
        [Description("User signal")]
        USER_SIGNAL,
        /// <summary>
        /// Comment: A signal tells if there's response error.  Every LIN response has a 
        /// corresponding DataResponseError variable which should be checked by the user to verify 
        /// whether or not the preceeding data transmission was successful.  If 0, the data size was 
        /// correct.  Otherwise the preceeding data frame was not correct.  It is the responsibility 
        /// of the user to to take any necessary actions when an error occurs.
        /// </summary>
        [Description("Response error")]
        RESPONSE_ERROR, 
        /// <summary>
        /// Comment: A status byte associated with the J2602 protocol.
        /// </summary>
        [Description("J2602 status")]
        J2602_STATUS
    }
}
