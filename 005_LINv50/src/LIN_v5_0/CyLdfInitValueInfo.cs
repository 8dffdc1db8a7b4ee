using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v5_0
{
    /// <summary>
    /// Предназначен для хранения информации об инициализационном значении сигнала.
    /// </summary>
    public class CyLdfInitValueInfo
    {
        /// <summary>
        /// Not nullable, so a missing type takes the enum's default value.
        /// </summary>
        [Description("Type")]
        public CyInitValueType Type;
        
		[Description("Value")]
        public Collection<int> Values;
    }
}
