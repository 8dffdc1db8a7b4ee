using System;
using System.ComponentModel;

namespace LIN_v5_0
{
    /// <summary>
    /// This enum is defining the columns of the DataGridView control that are used by LIN Tool to represent LIN frames.
    /// </summary>
    public enum CyDgvColumnsOffsets
    {
        /// <summary>
        /// Comment: Index
        /// </summary>
        [Description("Index")]
        INDEX,
        /// <summary>
        /// Comment: Name
        /// </summary>
        [Description("Name")]
        NAME,
        /// <summary>
        /// Comment: Default ID
        /// </summary>
        [Description("Default ID")]
        DEFAULT_ID,
        /// <summary>
        /// Comment: Message ID
        /// </summary>
        [Description("Message ID")]
        MESSAGE_ID,
        /// <summary>
        /// Comment: Direction
        /// </summary>
        [Description("Direction")]
        DIRECTION,
        /// <summary>
        /// Comment: Length
        /// </summary>
        [Description("Length")]
        LENGTH,
        /// <summary>
        /// Comment: Type
        /// </summary>
        [Description("Type")]
        TYPE,
        /// <summary>
        /// Comment: Association
        /// </summary>
        [Description("Association")]
        ASSOCIATION,
    }
}
