using System;
using System.ComponentModel;

namespace LIN_v5_0
{
    /// <summary>
    /// This enum defines the sort orders available for signals.
    /// </summary>
    public enum SignalsSortOrder
    {
        /// <summary>
        /// Description holds the text shown in the sort selector.
        /// </summary>
        [Description("No sort")]
        None,

        [Description("Sort by Names")]
        Name,

        [Description("Sort by Lengths")]
        Length,

        [Description("Sort by Types")]
        Type
    }
}
