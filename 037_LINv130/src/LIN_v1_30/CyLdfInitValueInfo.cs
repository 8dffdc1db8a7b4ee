using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v1_30
{
    /// <summary>
    /// This class defines the initial value of a signal
    /// </summary>
    public class CyLdfInitValueInfo
    {
        /// <summary>
        /// Type of the init value
        /// </summary>
        [Description("Type")]
        public CyInitValueType Type;

        /// <summary>
        /// Value
        /// </summary>
        [Description("Value")]
        public Collection<int> Values;
   
    }
}
