using System.ComponentModel;

namespace LIN_v5_0
{
    /// <summary>
    /// This enum is defining the transmission type of a frame. Can be Unconditional or Event-Triggered
    /// for more information please visit LIN Tools documentation - PROPERTIES - FRAMES.
    /// </summary>
    public enum DataFrameTypes
    { 
        /// <summary>
        /// Unconditional
        /// </summary>
        [Description("Unconditional")]
        Unconditional,
        /// <summary>
        /// Event-Triggered
        /// </summary>
        [Description("Event-Triggered")]
        EventTriggered
    };

    /// <summary>
    /// This enum is defining the Publish type of a frame. Can be Publish or Subscribe
    /// for more information please visit LIN Tools documentation - PROPERTIES - FRAMES.
    /// </summary>
    public enum DataFrameDirection
    {
        /// <summary>
        /// Publish
        /// </summary>
        [Description("Publish")]
        Publish,
        /// <summary>
        /// Subscribe
        /// </summary>
        [Description("Subscribe")]
        Subscribe,
    };
}
