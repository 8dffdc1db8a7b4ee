/*
 * Describes target requests. Run takes the target by reference and yields a CyErr plus output
 * bytes, CB exposes a callback of the same shape, and the generic variant adds a tag.
 */
using NorleNo.Common.Base;
using System.Diagnostics;
using NorleNo.Common.Debugger.GDB.MI.Private;

namespace NorleNo.Common.Debugger.GDB.Stub
{
    public delegate void CyTargetRequestFinished(byte[] data, CyErr err);
    public interface ICyTargetRequest
    {
        NorleNo.Common.Base.CyErr Run(ref NorleNo.Common.Debugger.Extensions.Debugger.ICySupportedTarget target, out byte[] data);
        CyTargetRequestFinished CB { get; }
    }

    public delegate void CyTargetRequestFinished2<T>(byte[] data, CyErr err, T tag);
}
