/*
 * Undo object and disposable with AcceptOwner, RejectOwner and a CyCarton.
 */
using System;

namespace NorleNo.Common.Db.GarreTec
{
    using NorleNo.Common.Base;

    public interface ICyS3Owner : ICyUndoObj, IDisposable
    {
        void AcceptOwner();
        void RejectOwner();
        CyCarton Carton { get; }
    }
}
