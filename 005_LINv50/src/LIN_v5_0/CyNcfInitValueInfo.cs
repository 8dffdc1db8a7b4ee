/*
 * Holds the kind of a signal's initial value and its values; unlike in CyLdfInitValueInfo, Type
 * here can be null.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v5_0
{
    public class CyNcfInitValueInfo
    {
        [Description("Type")]
        public CyInitValueType? Type;
        
		[Description("Value")]
        public Collection<int> Values;
    }
}
