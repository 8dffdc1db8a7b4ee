/*
 * Declares generic callback shapes that report a CyErr and the caller's tag, plus a source-line
 * table or other returned data.
 */
using C = NorleNo.Common.Base;

namespace NorleNo.Common.Debugger.GDB.MI
{
    public delegate void GetSourceLinesReply<Ttag>(C.CyErr err, Ttag client, C.CyDictionary<string, C.CyPair<ulong, int>[]> sourceLines);
    public delegate void NoReturnReply<Ttag>(C.CyErr err, Ttag client);
    public delegate void ReturnedDataReply<Tdata, Ttag>(C.CyErr err, Ttag client, Tdata data);
}
