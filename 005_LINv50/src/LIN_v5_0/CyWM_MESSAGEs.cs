namespace LIN_v5_0
{
    /// <summary>
    /// Structure that holds common windows Messages ID
    /// </summary>
    public struct CyWM_Messages
    {
        /// <summary>
        /// Windows Message ID for horizontal scroll
        /// </summary>
        public const int WM_HSCROLL         = 0x0114;
        /// <summary>
        /// Windows Message ID for vertical scroll
        /// </summary>
        public const int WM_VSCROLL         = 0x0115;
        /// <summary>
        /// Windows Message for mouse wheel rotate
        /// </summary>
        public const int WM_MOUSEWHEEL      = 0x020A;

    }
}
