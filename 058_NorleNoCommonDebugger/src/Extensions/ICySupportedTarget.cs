// Written from its callers (049's ICyTargetRequest): the absent debugger assembly. The target a
// request runs on; 049 only hands it on, so it declares no members.
namespace NorleNo.Common.Debugger.Extensions.Debugger
{
    public interface ICySupportedTarget
    {
    }
}
