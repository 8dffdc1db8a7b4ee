/*
 * Exposes cut output in three levels: component managers, the cut documents of each manager, and
 * instance-to-component-name pairs for each document.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Gde.ComponentUpdateTool
{
    public interface ICyCutOutputData
    {
        bool ArchiveRequested { get; }
        int Count { get; }
        IEnumerable<ICyComponentManager> CompMgrs { get; }
        IEnumerable<CyCutDocument> GetCutDocsFor(ICyComponentManager mgr);

        int GetInstanceInfoCountFor(ICyComponentManager mgr, CyCutDocument cutDoc);

        /// <summary>
        /// Takes the same manager and document pair as GetInstanceInfoCountFor and pairs each cut
        /// instance with a component name.
        /// </summary>
        IEnumerable<KeyValuePair<ICyCutInst, CyCompName>>
            GetInstanceInfoFor(ICyComponentManager mgr, CyCutDocument cutDoc);
    }
}
