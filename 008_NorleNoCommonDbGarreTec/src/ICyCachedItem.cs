/*
 * Disposable item with a per-project IsUsingProject check and a Disentangle method.
 */
using System;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    public interface ICyCachedItem : IDisposable
    {
        bool IsUsingProject(ICyComponentManager prj);

        void Disentangle();
    }
}
