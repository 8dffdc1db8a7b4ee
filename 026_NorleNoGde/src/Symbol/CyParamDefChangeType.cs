/*
 * Names the three kinds of change to a parameter definition.
 */
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.UI;

namespace NorleNo.Gde.Symbol
{
    public enum CyParamDefChangeType
    {
        NameChange,
        TypeChange,
        ValueChange
    }
}
