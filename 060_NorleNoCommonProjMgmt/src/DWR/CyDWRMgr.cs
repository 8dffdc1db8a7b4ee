// Written from its callers (part 033): the project's design-wide resources manager, of which the
// project manager assembly is absent. Only the members the callers use.
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Common.ProjMgmt.DWR
{
    /// <summary>
    /// The design-wide resources of a project: one model of each resource type, the settings the project's
    /// design-wide resources file stores by section, the project that owns them and its selected device.
    /// </summary>
    public class CyDWRMgr : ICyResourceEditorMgr
    {
        private readonly List<ICyResourceModel> m_models = new List<ICyResourceModel>();
        private readonly Dictionary<CyResourceDWRKey, CyDictionary<string, CyResourceEntry>> m_data =
            new Dictionary<CyResourceDWRKey, CyDictionary<string, CyResourceEntry>>();
        private int m_groupDepth;

        /// <summary>The models the project's resource factories made.</summary>
        public IList<ICyResourceModel> AllModels
        {
            get { return m_models; }
        }

        /// <summary>The model of the resource type; null when the project has none of that type or kind.</summary>
        public T GetResourceModel<T>(CyResourceType type) where T : class
        {
            return m_models.Where(m => m.ResourceType == type).OfType<T>().FirstOrDefault();
        }

        /// <summary>The project whose design-wide resources these are (set by the project).</summary>
        public object Owner { get; set; }

        public T GetOwningProject<T>() where T : class
        {
            return Owner as T;
        }

        /// <summary>The design-wide resources file.</summary>
        public string CanonicalName { get; set; }

        /// <summary>The version of the file's data (older files are fixed up as they load).</summary>
        public int DataVersion { get; set; }

        public ICyDcDevice SelectedDevice { get; private set; }

        public void UpdateSelectedDevice(ICyDcDevice device)
        {
            SelectedDevice = device;
        }

        public CyStsMsgMgr MsgMgr
        {
            get { return CyApp.CurrentMsgMgr; }
        }

        /// <summary>Whether the settings changed since the file was read or written.</summary>
        public bool IsModified { get; private set; }

        public void SetIsModifiedState(bool modified)
        {
            IsModified = modified;
        }

        /// <summary>The settings stored under the section; false when the file has none.</summary>
        public bool TryGetAssociatedData(CyResourceDWRKey key, out CyDictionary<string, CyResourceEntry> data)
        {
            return m_data.TryGetValue(key, out data);
        }

        /// <summary>Stores the section's settings (a model's whole section is replaced) and marks the file changed.</summary>
        public void SetAssociatedData(CyResourceDWRKey key, CyDictionary<string, CyResourceEntry> data)
        {
            m_data[key] = data;
            SetIsModifiedState(true);
        }

        /// <summary>Several models' changes made as one (nested groups end with the outermost).</summary>
        public void BeginGroupingDataSets()
        {
            m_groupDepth++;
        }

        public void EndGroupingDataSets()
        {
            if (m_groupDepth > 0)
            {
                m_groupDepth--;
            }
        }

        /// <summary>A place in the design-wide resources editor: the resource's view and the item named.</summary>
        public CyDocLoc CreateDocLoc(string resourceName, string resourceInfo, string name)
        {
            return new CyDocLoc(CanonicalName, resourceName, resourceInfo, name);
        }

        public void GoToDocLocs(IEnumerable<CyDocLoc> locs)
        {
            NorleNoFramework framework = NorleNoFramework.MainFramework;
            if (framework != null)
            {
                foreach (CyDocLoc loc in locs)
                {
                    framework.DocLocMgr.GoTo(loc);
                }
            }
        }
    }
}
