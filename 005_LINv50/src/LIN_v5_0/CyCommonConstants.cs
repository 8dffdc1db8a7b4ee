namespace LIN_v5_0
{
    /// <summary>
    /// PROJ_SETTING_ARE_SAME is 0, the value a comparison returns when both settings match.
    /// </summary>
    public struct CyCommonConstants
    {
        public const int PROJ_SETTING_ARE_SAME = 0;

        /// <summary>
        /// J2602_ERR_INDEX is an index used for J2602 errors.
        /// </summary>
        public const int J2602_ERR_INDEX = 5;

        /// <summary>
        /// The TAB idex Frames.
        /// </summary>
        public const int TAB_IDEX_FRAMES = 2;
        /// <summary>
        /// The TAB idex Signals.
        /// </summary>
        public const int TAB_IDEX_SIGNALS = 3;
        /// <summary>
        /// A string representing the "N/A" option in various selectors.
        /// </summary>
        public const string STR_NOT_AVAILABLE = "N/A";
    }
}
