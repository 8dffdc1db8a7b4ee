/*
 * Factory delegate types that return parameter editors from an ICyInstEdit_v1; only the non-tabbed
 * one also receives a control.
 */
namespace NorleNo.Common.Db.GarreTec
{
    public delegate ICyExtendedParamEditor CyGetParamEditorDelegate(
        NorleNo.Extensions.Gde.ICyInstEdit_v1 editObj,
        NorleNo.Extensions.Common.ICyParamEditingControl control);

    public delegate ICyExtendedTabbedParamEditor CyGetTabbedParamEditorDelegate(
        NorleNo.Extensions.Gde.ICyInstEdit_v1 editObj);
}
