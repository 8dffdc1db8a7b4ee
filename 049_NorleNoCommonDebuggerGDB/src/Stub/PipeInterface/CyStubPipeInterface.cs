/*
 * Declares a callback type that reports a CyErr, the caller's tag and returned data.
 */
using NorleNo.Common.Base;

namespace NorleNo.Common.Debugger.GDB.Stub.PipeInterface
{
    public delegate void ReturnedDataReply<Tdata, Ttag>(CyErr err, Ttag client, Tdata data);
}
