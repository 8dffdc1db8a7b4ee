/*
 * Pairs a CyParamSet with a CySsModel; ICyInstHost.ParamEvaluationDocument returns one.
 */
namespace NorleNo.Common.Db.GarreTec
{
    public interface ICyParamsDocument
    {
        CyParamSet Params { get; }
        CySsModel SsModel { get; }
    }
}
