// Written from its callers (parts 033 and 026): the project's design-wide resources manager, of which the
// project manager assembly is absent. Only the members the callers use. The project's .cydwr file holds the
// settings by section: <DesignWideResources><Section name="..."><Entry key="..." value="..."/></Section></DesignWideResources>;
// an entry that holds entries of its own (a model's nested settings) has no value but its child Entry elements.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Common.ProjMgmt.DWR
{
    /// <summary>
    /// The design-wide resources of a project: one model of each resource type, the settings the project's
    /// design-wide resources file stores by section, the project that owns them and its selected device.
    /// </summary>
    public class CyDWRMgr : ICyResourceEditorMgr, ICyUndoHost, NorleNo.Common.ProjMgmt.Model.ICyComponentUpdateDocument
    {
        /// <summary>The device families' resource factories (each fitter registers its own).</summary>
        public static readonly List<ICyResourceFactory> ResourceFactories = new List<ICyResourceFactory>();

        public event EventHandler ModelLoaded;
        public event EventHandler DataSaving;
        public event EventHandler<GarbeRiaChangeEventArgs> DataChanging;
        public event EventHandler<GarbeRiaChangeEventArgs> DataChanged;
        public event EventHandler<CyDeviceEventArgs> SelectedDeviceChanged;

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

        public ICyResourceModel GetResourceModel(CyResourceType type)
        {
            return GetResourceModel<ICyResourceModel>(type);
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

        /// <summary>The selected device's family makes the models (a device no factory supports keeps the models there are).</summary>
        public void UpdateSelectedDevice(ICyDcDevice device)
        {
            if (ReferenceEquals(device, SelectedDevice))
            {
                return;
            }
            SelectedDevice = device;
            ICyResourceFactory factory = Factory;
            if (factory != null)
            {
                m_models.Clear();
                m_models.AddRange(factory.CreateModels(this));
            }
            SelectedDeviceChanged?.Invoke(this, new CyDeviceEventArgs(device));
        }

        private ICyResourceFactory Factory
        {
            get { return SelectedDevice == null ? null : ResourceFactories.FirstOrDefault(f => f.SupportsDevice(SelectedDevice)); }
        }

        /// <summary>The editors of the selected device's resources, in tab order; none without a device or a factory for it.</summary>
        public IEnumerable<ICyResourceEditor> CreateResourceEditors(string canonicalName)
        {
            ICyResourceFactory factory = Factory;
            if (factory == null)
            {
                return new ICyResourceEditor[0];
            }
            return factory.GetEditorInfos(SelectedDevice).Select(info => info.Item3(this, NorleNoFramework.MainFramework)).ToList();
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
            DataChanging?.Invoke(this, new GarbeRiaChangeEventArgs(CyDWRChangeType.ModelModifyPre));
            m_data[key] = data;
            SetIsModifiedState(true);
            DataChanged?.Invoke(this, new GarbeRiaChangeEventArgs(CyDWRChangeType.ModelModify));
        }

        /// <summary>When the file was read or written.</summary>
        public DateTime TimeStamp { get; private set; }

        public bool ValidAsRecentFile()
        {
            return File.Exists(CanonicalName);
        }

        /// <summary>Reads the file's settings (a file that is not there yet holds none).</summary>
        public CyErr LoadModel(string fileName)
        {
            CanonicalName = fileName;
            m_data.Clear();
            try
            {
                if (File.Exists(fileName))
                {
                    foreach (XElement section in XDocument.Load(fileName).Root.Elements("Section"))
                    {
                        CyResourceDWRKey key;
                        if (Enum.TryParse((string)section.Attribute("name"), out key))
                        {
                            m_data[key] = ReadEntries(section);
                        }
                    }
                    TimeStamp = File.GetLastWriteTime(fileName);
                }
            }
            catch (Exception e)
            {
                return new CyErr(e);
            }
            finally
            {
                IsModified = false;
                DataChanged?.Invoke(this, new GarbeRiaChangeEventArgs(CyDWRChangeType.ModelLoad));
                ModelLoaded?.Invoke(this, EventArgs.Empty);
            }
            return CyErr.Ok;
        }

        /// <summary>Writes the settings to the file; fileLocked when another program holds it.</summary>
        public CyErr SaveModel(string fileName, bool updateClients, out bool fileLocked)
        {
            fileLocked = false;
            DataSaving?.Invoke(this, EventArgs.Empty);
            var root = new XElement("DesignWideResources", m_data.OrderBy(p => p.Key.ToString(), StringComparer.Ordinal).Select(p =>
                new XElement("Section", new XAttribute("name", p.Key), WriteEntries(p.Value))));
            try
            {
                root.Save(fileName);
            }
            catch (IOException e)
            {
                fileLocked = File.Exists(fileName) && (File.GetAttributes(fileName) & FileAttributes.ReadOnly) == 0;
                return new CyErr(e);
            }
            catch (UnauthorizedAccessException e)
            {
                return new CyErr(e);
            }
            CanonicalName = fileName;
            TimeStamp = File.GetLastWriteTime(fileName);
            IsModified = false;
            return CyErr.Ok;
        }

        private static CyDictionary<string, CyResourceEntry> ReadEntries(XElement parent)
        {
            var entries = new CyDictionary<string, CyResourceEntry>();
            foreach (XElement entry in parent.Elements("Entry"))
            {
                entries[(string)entry.Attribute("key")] = entry.Attribute("value") == null
                    ? new CyResourceEntry(ReadEntries(entry)) : new CyResourceEntry((string)entry.Attribute("value"));
            }
            return entries;
        }

        private static IEnumerable<XElement> WriteEntries(CyDictionary<string, CyResourceEntry> entries)
        {
            return entries.Select(e => e.Value.IsType<CyDictionary<string, CyResourceEntry>>()
                ? new XElement("Entry", new XAttribute("key", e.Key), WriteEntries(e.Value.GetValueAs<CyDictionary<string, CyResourceEntry>>()))
                : new XElement("Entry", new XAttribute("key", e.Key), new XAttribute("value", e.Value.Value)));
        }

        public CyErr SaveModel(string fileName, bool updateClients)
        {
            bool fileLocked;
            return SaveModel(fileName, updateClients, out fileLocked);
        }

        public CyErr IsModelReadonly(out bool isReadonly)
        {
            isReadonly = File.Exists(CanonicalName) && (File.GetAttributes(CanonicalName) & FileAttributes.ReadOnly) != 0;
            return CyErr.Ok;
        }

        public CyErr GetModelLastWriteTime(out DateTime lastWriteTime)
        {
            lastWriteTime = File.Exists(CanonicalName) ? File.GetLastWriteTime(CanonicalName) : DateTime.MinValue;
            return File.Exists(CanonicalName) ? CyErr.Ok : new CyErr("{0} is not there.", CanonicalName);
        }

        /// <summary>The settings in memory are dropped: the file's are read again.</summary>
        public void ResetInMemoryData()
        {
            ReloadFile();
        }

        public void ReloadFile()
        {
            LoadModel(CanonicalName);
        }

        /// <summary>The settings kept under an instance's old GUID path are kept under its new one.</summary>
        public void UpdateInstKeys(Dictionary<string, NorleNo.Common.ProjMgmt.Model.CyInstIDInfo> oldGuidToNewInfo)
        {
            foreach (CyDictionary<string, CyResourceEntry> entries in m_data.Values)
            {
                foreach (string key in entries.Keys.ToList())
                {
                    foreach (var pair in oldGuidToNewInfo.Where(p => key.Contains(p.Key)))
                    {
                        entries[key.Replace(pair.Key, pair.Value.InstGuidPath)] = entries[key];
                        entries.Remove(key);
                        SetIsModifiedState(true);
                        break;
                    }
                }
            }
        }

        /// <summary>The design-wide components are instances of the family's components model; a project without one has none to update.</summary>
        public CyErr UpdateComponentVersions(IEnumerable<KeyValuePair<NorleNo.Common.ProjMgmt.Model.ICyCutInst, NorleNo.Common.ProjMgmt.Model.CyCompName>> updates,
            NorleNoFramework fwk)
        {
            var comps = GetResourceModel<NorleNo.Common.ProjMgmt.Model.ICyComponentUpdateDocument>(CyResourceType.DESIGNWIDE_COMPS);
            return comps == null ? CyErr.Ok : comps.UpdateComponentVersions(updates, fwk);
        }

        /// <summary>The manager stays the project's.</summary>
        void IDisposable.Dispose()
        {
        }

        /// <summary>The settings as they are now, for an undo step.</summary>
        public ICyUndoObj UndoObj
        {
            get { return new CyDWRUndoObj(this); }
        }

        void ICyUndoHost.SetIsModified(ICyUndoObj obj)
        {
            SetIsModifiedState(true);
        }

        /// <summary>A copy of the settings; undoing puts it back and keeps the settings it replaces for the redo.</summary>
        private sealed class CyDWRUndoObj : ICyUndoObj
        {
            private readonly CyDWRMgr m_mgr;
            private readonly Dictionary<CyResourceDWRKey, CyDictionary<string, CyResourceEntry>> m_data;

            public CyDWRUndoObj(CyDWRMgr mgr)
            {
                m_mgr = mgr;
                m_data = mgr.m_data.ToDictionary(p => p.Key, p => new CyDictionary<string, CyResourceEntry>(p.Value));
            }

            public ICyUndoObj UndoModify(ICyUndoHost host)
            {
                var current = new CyDWRUndoObj(m_mgr);
                m_mgr.m_data.Clear();
                foreach (var pair in m_data)
                {
                    m_mgr.m_data[pair.Key] = new CyDictionary<string, CyResourceEntry>(pair.Value);
                }
                m_mgr.SetIsModifiedState(true);
                m_mgr.DataChanged?.Invoke(m_mgr, new GarbeRiaChangeEventArgs(CyDWRChangeType.DataChanged));
                return current;
            }

            public ICyUndoObj CopyForUndo() { return new CyDWRUndoObj(m_mgr); }
            public ICyUndoObj UndoInsert(ICyUndoHost host) { return null; }
            public ICyUndoObj UndoRemove(ICyUndoHost host) { return null; }
            public void RemoveFromHost(ICyUndoHost host) { }
            public int UndoObjId { get; set; }
            public ICyUndoHost UndoHost { get; set; }
            public void SetIsModified() { m_mgr.SetIsModifiedState(true); }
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
