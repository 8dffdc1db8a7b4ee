using System.ComponentModel;

namespace CapSense.Tuner.Preferences
{
    /// <summary>
    /// Description holds the text shown to the user; the member name is used only in code.
    /// </summary>
    public enum CyETouchpadValueType
    {
        [Description("Current")]
        CURRENT,

        [Description("Max hold")]
        MAX_HOLD,

        [Description("Min hold")]
        MIN_HOLD,
        
        /// <summary>
        /// Is being shown in the Widget Detail View tab.
        /// </summary>
        [Description("Max-Min")]
        MAX_MIN,
        
        /// <summary>
        /// Is being shown in the Widget Detail View tab.
        /// </summary>
        [Description("Average")]
        AVERAGE,
    }

    /// <summary>
    /// The first member, zero, is the default.
    /// </summary>
    public enum CyETouchpadDataType
    {
        /// <summary>
        ///     Default one.
        /// </summary>
        [Description("Diff count")]
        DIFF_COUNT,

        [Description("Raw count")]
        RAW_COUNT,

        [Description("Baseline")]
        BASELINE
    }

    /// <summary>
    /// The first member, zero, is the default display mode.
    /// </summary>
    public enum CyETouchpadDisplayMode
    {
        /// <summary>
        ///     Default one.
        /// </summary>
        [Description("CsxTouch reporting")]
        TOUCH_REPORTING,

        [Description("Line drawing")]
        LINE_DRAWING,

        [Description("CsxTouch traces")]
        TOUCH_TRACES,
    }

    /// <summary>
    /// Selects which sensing method's touches are drawn.
    /// </summary>
    public enum CyETouchPositionDisplaying
    {
        /// <summary>
        ///     Default one.
        /// </summary>
        [Description("Display only CSX")]
        DISPLAY_CSX_TOUCH_POSITION,

        [Description("Display only CSD")]
        DISPLAY_CSD_TOUCH_POSITION,

        [Description("Display both")]
        DISPLAY_BOTH
    }

    /// <summary>
    /// Order must match the column order of the touches grid.
    /// </summary>
    public enum CyEDgvTouchesColumns
    {
        NAME,
        X,
        Y,
        Z,
    }
}
