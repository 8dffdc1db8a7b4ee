/*
 * Expression context that carries a settable CyInstCustomizerProvider.
 */
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public interface ICyInstContextChain : ICyExprContext
    {
        CyInstCustomizerProvider InstCustomizerProvider{ get; set;}
    }
}
