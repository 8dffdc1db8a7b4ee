using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Immutable record of one cached item, stamped with the file write time it was loaded at. A
    /// different time on disk makes the entry stale.
    /// </summary>
    internal class CyFileSystemEntry<T>
    {
        public readonly DateTime LastModifiedTimeUtc;
        public readonly string CanonicalFileName;
        public readonly T SharedItem;
        public CyFileSystemEntry(DateTime lastModifiedTimeUtc, string canonicalFileName, T sharedItem)
        {
            LastModifiedTimeUtc = lastModifiedTimeUtc;
            CanonicalFileName = canonicalFileName;
            SharedItem = sharedItem;
        }
    }

    /// <summary>
    /// Provides a mechanism for efficient acquisition of clones of
    /// underlying SsModels.  It makes sure that file system changes
    /// are reflected in the sharted SsModel and thus if you keep
    /// it up to date with RfrMgrs you don't have to reload SsModels
    /// just to get clones.
    /// </summary>
    internal abstract class CyFileSystemEntryCache<T> where T: class,ICyCachedItem
    {
        /// <summary>
        /// Here as a sort of assert for thread safety reasons.
        /// </summary>
        private readonly object m_fileSystemLock;

        /// <summary>
        /// To protect the cache.
        /// </summary>
        protected readonly object m_cacheLock;

        /// <summary>
        /// The actual cache of information
        /// </summary>
        private readonly Dictionary<String, CyFileSystemEntry<T>> m_cache;

        #region Abstract template methods

        protected abstract CyErr _create(ICySsModelLoader fixer, MemoryStream ms, string canonicalFileName, out T item);
        protected abstract CyErr _clone(ICySsModelLoader fixer, T source, string canonicalFileName, out T clone);

        protected abstract ICySsModelLoader CreateSharedEntryLoader(string canonicalFileName);

        #endregion

        /// <summary>
        /// The file-system lock is shared by every cache built with the same object, so their disk
        /// reads are serialized. The cache lock belongs to this instance only.
        /// </summary>
        protected CyFileSystemEntryCache(object fileSystemLock)
        {
            m_fileSystemLock = fileSystemLock;
            m_cacheLock = new object();
            // Keys ignore case, so two spellings of the same path that differ only in case share
            // one entry.
            m_cache = new Dictionary<string, CyFileSystemEntry<T>>(CyStringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Clears all entries.
        /// </summary>
        public void FlushEntries()
        {
            List<string> entriesToFlush;
            lock (m_cacheLock)
            {
                // The keys are copied first because each flush removes an entry, and removing
                // while enumerating the dictionary would throw.
                entriesToFlush = new List<string>(m_cache.Keys);
                foreach (string canonicalFileName in entriesToFlush)
                {
                    _LockedFlushEntry(canonicalFileName);
                }
            }
        }

        /// <summary>
        /// Clears the caches relevant to files associated with components in the project
        /// specified by the "prj" argument.
        /// </summary>
        public void FlushEntries(ICyComponentManager prj)
        {
            List<string> entriesToFlush = new List<string>();
            lock (m_cacheLock)
            {
                // Matches are collected first and removed afterwards, so the dictionary is not
                // modified while it is being enumerated.
                foreach (var mapping in m_cache.Values)
                {
                    T sharedItem = mapping.SharedItem;

                    if (sharedItem.IsUsingProject(prj))
                    {
                        entriesToFlush.Add(mapping.CanonicalFileName);
                    }
                }

                foreach (string canonicalFileName in entriesToFlush)
                {
                    _LockedFlushEntry(canonicalFileName);
                }
            }
        }

        /// <summary>
        /// Removes the shared schematic from the cache as well as 
        /// disposing it.
        /// </summary>
        protected void _LockedFlushEntry(String canonicalFileName)
        {
            // The caller must hold m_cacheLock. The shared item is disposed here, so anyone still
            // holding the shared instance is left with a disposed object.
            CyFileSystemEntry<T> ent;
            if (m_cache.TryGetValue(canonicalFileName, out ent))
            {
                T sharedItem = ent.SharedItem;
                sharedItem.Dispose();
                m_cache.Remove(canonicalFileName);
            }
        }

        /// <summary>
        /// Provides a way for people to enumerate all items in the cache. THIS
        /// IS NOT THREAD SAFE!  You are responsible for locking the _cacheLock object.
        /// </summary>
        protected IEnumerable<CyFileSystemEntry<T>> CachedEntries
        {
            get { return m_cache.Values; }
        }

        /// <summary>
        /// Always reads and builds a fresh item from disk. The cache is neither consulted nor
        /// updated.
        /// </summary>
        internal CyRsltOrErr<T> CustomLoadItem(ICySsModelLoader loader, string canonicalFileName)
        {
            byte[] bytes;
            CyErr err = GetBytes(canonicalFileName, out bytes);

            if (err.IsOk)
            {
                T clone;
                err = Create(loader, bytes, canonicalFileName, true, out clone);
                if (err.IsOk)
                {
                    return new CyRsltOrErr<T>(clone);
                }
                return new CyRsltOrErr<T>(err);
            }
            return new CyRsltOrErr<T>(err);
        }

        /// <summary>
        /// Get an entry from the cache if it is there and has not expired.
        /// </summary>
        /// <param name="canonicalFileName">Absolute path to file of interest.</param>
        /// <param name="returnClone">If true a clone is returned, otherwise
        /// the shared instance is returned.</param>
        /// <returns>True if an item was in the cache and was not expired.</returns>
        public CyRsltOrErr<T> GetItem(string canonicalFileName, bool returnClone)
        {
            bool isExist = false;
            if (string.IsNullOrEmpty(canonicalFileName))
            {
                return new CyRsltOrErr<T>(new CyErr("null file name"));
            }

            // in best capse scenario we have the entry from the cache and
            // we can process it and return clone.
            CyFileSystemEntry<T> fileSystemEntry;
            // Only the lookup is done under the lock. The time check and any reload happen outside
            // it, so two threads can both reload the same file, and the later write simply
            // replaces the earlier one.
            lock (m_cacheLock)
            {
                m_cache.TryGetValue(canonicalFileName, out fileSystemEntry);
            }

            // If the time cannot be read, for example because the file is missing, the value is
            // passed on unchecked. When it is DateTime.MinValue, UpdateEntry loads nothing.
            DateTime lastModifiedUtc = GetLastModifiedTimeUtc(canonicalFileName);

            if (fileSystemEntry != null)
            {
                // Freshness is exact equality of write times. A file edited in any way that
                // changes its time, even to an older one, is reloaded.
                if (lastModifiedUtc == fileSystemEntry.LastModifiedTimeUtc)
                {
                    isExist = true;
                }
            }

            // A loader is created even on a cache hit, because cloning needs one too. For headers
            // it is null, since the header clone ignores it.
            ICySsModelLoader fixer = CreateSharedEntryLoader(canonicalFileName);
            if (!isExist)
            {
                // We need to update the cache so the model the user is asking for is up to date
                // so we can clone it
                CyRsltOrErr<CyFileSystemEntry<T>> rslt = UpdateEntry(fixer, lastModifiedUtc, canonicalFileName);
                if (rslt.IsNotOk)
                {
                    return new CyRsltOrErr<T>(rslt.Error);
                }
                // When UpdateEntry returns OK with no entry, which happens when the time is
                // MinValue, this is null and the code below dereferences it.
                fileSystemEntry = rslt.Value;
            }

            CyRsltOrErr<T> retVal;
            if (returnClone)
            {
                T sharedCloneSchem;
                // The clone's error is discarded. On failure the result carries a null item.
                Clone(fixer, fileSystemEntry.SharedItem, canonicalFileName, false, out sharedCloneSchem);
                retVal = new CyRsltOrErr<T>(sharedCloneSchem);
            }
            else
            {
                retVal = new CyRsltOrErr<T>(fileSystemEntry.SharedItem);
            }

            return retVal;
        }

        /// <summary>
        /// Does an update to a cache.  
        /// </summary>
        /// <param name="lastModifiedUtc">The last time the file was written in UTC, or
        /// DateTime.minvalue if you haven't checked.</param>
        /// <param name="canonicalFileName">A fully resolved file name.</param>
        /// <returns>true if an update was performed, false if the file
        /// name did not exist.</returns>
        private CyRsltOrErr<CyFileSystemEntry<T>> UpdateEntry(ICySsModelLoader fixer, DateTime lastModifiedUtc, string canonicalFileName)
        {
            CyFileSystemEntry<T> retVal = null;

            CyErr err = CyErr.Ok;
            if (lastModifiedUtc != DateTime.MinValue)
            {
                byte[] bytes = null;
                try
                {
                    lock (m_fileSystemLock)
                    {
                        err = GetBytes(canonicalFileName, out bytes);
                    }
                }
                catch (Exception exc)
                {
                    err = new CyErr(exc);
                }

                if (err.IsOk)
                {
                    T sharedItem;

                    err = Create(fixer, bytes, canonicalFileName, true, out sharedItem);

                    if (err.IsOk)
                    {
                        retVal = new CyFileSystemEntry<T>(lastModifiedUtc, canonicalFileName, sharedItem);

                        lock (m_cacheLock)
                        {
                            // Replacing an existing key drops the old entry without disposing it.
                            m_cache[canonicalFileName] = retVal;
                        }
                    }
                }
            }

            if (err.IsOk)
            {
                return new CyRsltOrErr<CyFileSystemEntry<T>>(retVal);
            }
            return new CyRsltOrErr<CyFileSystemEntry<T>>(err);
        }

        public CyErr Create(ICySsModelLoader fixer, byte[] bytes, string canonicalFileName, bool disentangle, out T item)
        {
            CyErr err = CyErr.Ok;
            item = null;
            // Distribution of change tickets is held while loading, so a partly built model does
            // not raise refresh events. It resumes when the using block ends.
            using (CyApp.GetCurrentApp().RfrMgr.SuspendDistributeTkts("CyFileSystemEntryCache.Create"))
            {
                try
                {
                    // The stream wraps the byte array without copying it and is closed once
                    // _create returns.
                    using (MemoryStream ms = new MemoryStream(bytes))
                    {
                        err = _create(fixer, ms, canonicalFileName, out item);
                    }

                    if (err.IsOk)
                    {
                        if (disentangle)
                        {
                            // Disentangle is applied only after a successful create. Shared cache
                            // entries always disentangle, while clones from GetItem never do.
                            item.Disentangle();
                        }
                    }
                }
                catch (Exception exc)
                {
                    err = new CyErr(exc);
                }
            }
            return err;
        }

        public CyErr Clone(ICySsModelLoader fixer, T source, string canonicalFileName, bool disentangle, out T item)
        {
            CyErr err = CyErr.Ok;
            item = null;
            using (CyApp.GetCurrentApp().RfrMgr.SuspendDistributeTkts("CyFileSystemEntryCache.Clone"))
            {
                try
                {
                    err = _clone(fixer, source, canonicalFileName, out item);

                    if (err.IsOk)
                    {
                        if (disentangle)
                        {
                            item.Disentangle();
                        }
                    }
                }
                catch (Exception exc)
                {
                    err = new CyErr(exc);
                }
            }
            return err;
        }

        protected virtual DateTime GetLastModifiedTimeUtc(string canonicalFileName)
        {
            DateTime fileSystemTime;
            // The error is ignored. Callers rely on the returned time alone to tell whether the
            // file exists.
            CyErr getErr = CyFile.GetLastWriteTimeUtc(canonicalFileName, out fileSystemTime);
            CyDebug.SuppressUnusedForDebug(getErr);
            return fileSystemTime;
        }

        protected virtual CyErr GetBytes(string canonicalFileName, out byte[] bytes)
        {
            CyErr err = CyErr.Ok;
            try
            {
                // All exceptions, such as a missing file or denied access, become a CyErr, and
                // bytes is then null.
                bytes = File.ReadAllBytes(canonicalFileName);
            }
            catch (Exception except)
            {
                bytes = null;
                err = new CyErr(except);
            }
            return err;
        }
    }

    internal class CySsModelCache<TModel>: CyFileSystemEntryCache<TModel> where TModel: CySsModel
    {
        public CySsModelCache(object fileSystemLock)
            : base(fileSystemLock)
        {

        }

        public void FlushEntries(string compName)
        {
            List<string> entriesToFlush = new List<string>();
            lock (m_cacheLock)
            {
                foreach (var mapping in CachedEntries)
                {
                    TModel sharedItem = mapping.SharedItem;

                    if (sharedItem.IsUsingComponent(compName))
                    {
                        entriesToFlush.Add(mapping.CanonicalFileName);
                    }
                }

                foreach (string canonicalFileName in entriesToFlush)
                {
                    _LockedFlushEntry(canonicalFileName);
                }
            }
        }

        protected override CyErr _create(ICySsModelLoader fixer, MemoryStream ms, string canonicalFileName, out TModel item)
        {
            CyErr err;
            // If the loaded model is not a TModel, the item becomes null while err can still
            // report OK.
            item = CySsModel.LoadFromStream(fixer, ms, canonicalFileName, out err) as TModel;
            return err;
        }

        protected override CyErr _clone(ICySsModelLoader fixer, TModel source, string canonicalFileName, out TModel item)
        {
            CyErr err;
            item = CySsModel.LoadUsingCloning(fixer, source, null, canonicalFileName, out err) as TModel;
            return err;
        }

        protected override ICySsModelLoader CreateSharedEntryLoader(string canonicalFileName)
        {
            CyNormalSsModelLoader n = new CyNormalSsModelLoader(canonicalFileName);
            return n;
        }
    }

    internal class CySsModelHeaderCache<THeader>: CyFileSystemEntryCache<THeader> where THeader: CySsModelHeader
    {
        public CySsModelHeaderCache(object fileSystemLock)
            : base(fileSystemLock)
        {

        }

        protected override CyErr _create(ICySsModelLoader fixer, MemoryStream ms, string canonicalFileName, out THeader item)
        {
            CyErr err;
            item = CySsModel.LoadHeaderFromStream(ms, canonicalFileName, out err) as THeader;
            return err;
        }

        protected override CyErr _clone(ICySsModelLoader fixer, THeader source, string canonicalFileName, out THeader clone)
        {
            // clone using reflection
            clone = (THeader)CyArchiver.DeepClone(source);
            return CyErr.Ok;
        }

        protected override ICySsModelLoader CreateSharedEntryLoader(string canonicalFileName)
        {
            // Headers are never loaded through a custom loader. The null this returns is passed on
            // to the header clone, which ignores it.
            Debug.Fail("Shouldn't be called for headers.");
            return null;
        }
    }

    public abstract class CyFileSystemCache<TModel, THeader>: ICyRfrReceivingClient where TModel: CySsModel where THeader: CySsModelHeader
    {
        /// <summary>
        /// One lock object per closed generic type, shared by its model and header caches, so their
        /// file reads take turns.
        /// </summary>
        static readonly object FileSystemLock;

        private CySsModelCache<TModel> m_modelCache;
        private CySsModelHeaderCache<THeader> m_headerCache;

        protected abstract bool RequiresRfrMgrBasedFlush { get; }

        static CyFileSystemCache()
        {
            FileSystemLock = new object();
        }

        /// <summary>
        /// Stars cache operation.  Starts listening to project modification events so that
        /// cache can be cleared as needed.
        /// </summary>
        protected CyFileSystemCache()
        {
            m_modelCache = new CySsModelCache<TModel>(FileSystemLock);
            m_headerCache = new CySsModelHeaderCache<THeader>(FileSystemLock);

            // Calls an abstract property from the base constructor, before any subclass
            // constructor body has run. Overrides must therefore return a constant.
            if (RequiresRfrMgrBasedFlush)
            {
                // If the project is closed, we must flush the cache of constructs associated with that
                // project.
                RfrMgr.RegisterAsReceivingClient(CyRfrMgrAction.kActionUnSelect, this, true);

                // if a project is open we need to clear out all loaded constructs that have to do with it.
                RfrMgr.RegisterAsReceivingClient(CyRfrMgrAction.kActionSelect, this, true);

                // When the active project closes, its entries are flushed by project, the same way
                // as select and unselect.
                RfrMgr.RegisterAsReceivingClient(CyRfrMgrAction.kActionCloseActiveProj, this, true);

                // If a symbol was saved, clear out the cache.
                RfrMgr.RegisterAsReceivingClient(CyRfrMgrAction.kActionSymModified, this, true);
            }
        }

        /// <summary>
        /// The following Acquire methods are based on the idea that there is a complete scheme for pulling
        /// Schematics and other constructs from the file system.  If you are thinking of using an Acquire,
        /// although we encourage you to please contact the DiVider Team to make sure a new usage is valid
        /// and appropriate as not following certain requirements can lead to delays in performance.  You
        /// can also subtly break editing and loading functionality that depends upon the Acquire methods.
        /// If you have questions, please contact the DiVider Team.
        /// </summary>
        /// <param name="canonicalFileName"></param>
        /// <returns></returns>
        public CyRsltOrErr<TModel> AcquireSharedModel(string canonicalFileName)
        {
            // Returns the shared cached instance. It is disposed on the next flush, so callers
            // must not change it or keep it.
            CyRsltOrErr<TModel> rslt = m_modelCache.GetItem(canonicalFileName, false);
            return rslt;
        }

        public CyRsltOrErr<THeader> AcquireSharedHeader(string canonicalFileName)
        {
            CyRsltOrErr<THeader> rslt = m_headerCache.GetItem(canonicalFileName, false);
            return rslt;
        }

        public CyRsltOrErr<TModel> AcquireUnsharedModel(string canonicalFileName)
        {
            // Returns a clone, so the caller can edit it without touching the shared entry.
            CyRsltOrErr<TModel> rslt = m_modelCache.GetItem(canonicalFileName, true);
            return rslt;
        }

        /// <summary>
        /// Generic acquire for models coming from the disk that have custom loaders.
        /// </summary>
        /// <param name="canonicalFileName">File to load.</param>
        /// <param name="loader">Custom loader to use.</param>
        /// <returns></returns>
        public CyRsltOrErr<TModel> AcquireCustomUnsharedModel(string canonicalFileName, ICySsModelLoader loader)
        {
            CyRsltOrErr<TModel> rslt = m_modelCache.CustomLoadItem(loader, canonicalFileName);
            return rslt;
        }

        public CyRsltOrErr<THeader> AcquireUnsharedHeader(string canonicalFileName)
        {
            CyRsltOrErr<THeader> rslt = m_headerCache.GetItem(canonicalFileName, true);
            return rslt;
        }

        /// <summary>
        /// Clears out every entry in the cache.
        /// </summary>
        public void FlushEntries()
        {
            m_modelCache.FlushEntries();
            m_headerCache.FlushEntries();
        }

        /// <summary>
        /// Clears out anything relating to the passed in project.
        /// </summary>
        /// <param name="prj"></param>
        public void FlushEntries(ICyComponentManager prj)
        {
            m_modelCache.FlushEntries(prj);
            m_headerCache.FlushEntries(prj);
        }

        /// <summary>
        /// Just want to be able to stick in different models for test purposes.
        /// </summary>
        /// <param name="modelCache"></param>
        /// <param name="headerCache"></param>
        internal void HookInUnitTestCache(CySsModelCache<TModel> modelCache, CySsModelHeaderCache<THeader> headerCache)
        {
            m_modelCache = modelCache;
            m_headerCache = headerCache;
        }

        #region Helper methods

        private CyRfrMgr RfrMgr
        {
            get { return CyApp.GetCurrentApp().RfrMgr; }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Method gets called when we receive a RfrMgr event
        /// </summary>
        /// <param name="rfrInfos"></param>
        void ICyRfrReceivingClient.ProcessTkt(List<ICyRfrTkt> rfrInfos)
        {
            // Only the first ticket chooses the action, and the whole batch is then handled as
            // that action. This assumes every ticket in a batch has the same action.
            ICyRfrTkt rfrInfo = rfrInfos[0];
            switch (rfrInfo.RfrAction)
            {
                case CyRfrMgrAction.kActionCloseActiveProj:
                case CyRfrMgrAction.kActionSelect:
                case CyRfrMgrAction.kActionUnSelect:
                    PurgeByProject(rfrInfos);
                    break;
                case CyRfrMgrAction.kActionSymModified:
                    PurgeBySymbol(rfrInfos);
                    break;
            }
        }

        /// <summary>
        /// Method gets called when a project is closed
        /// </summary>
        private void PurgeByProject(IEnumerable<ICyRfrTkt> rfrInfos)
        {
            foreach (var rfrInfo in rfrInfos)
            {
                // If the ticket's project is not an ICyComponentManager, prj is null and is still
                // passed to IsUsingProject.
                ICyComponentManager prj = LanlaToProject.GetAsProject(rfrInfo.Project) as ICyComponentManager;

                m_headerCache.FlushEntries(prj);
                m_modelCache.FlushEntries(prj);
            }
        }

        private void PurgeBySymbol(IEnumerable<ICyRfrTkt> rfrInfos)
        {
            foreach (ICyRfrTkt rfrInfo in rfrInfos)
            {
                string compName = rfrInfo.ComponentName;

                // Only models are flushed by component name. Cached headers stay until the file
                // time changes or a project flush happens.
                m_modelCache.FlushEntries(compName);
            }
        }

        #endregion
    }

    public class CySchematicCache: CyFileSystemCache<CySchematic, CySsModelHeader>
    {
        protected override bool RequiresRfrMgrBasedFlush
        {
            get { return true; }
        }
    }

    public class CySymbolCache: CyFileSystemCache<CySymbol, CySymbolHeader>
    {
        /// <summary>
        /// Symbols get no project or symbol flushes. They are refreshed only when their file time
        /// changes, or by an explicit FlushEntries.
        /// </summary>
        protected override bool RequiresRfrMgrBasedFlush
        {
            get { return false; }
        }
    }

    public class CySchematicMacroCache: CyFileSystemCache<CySchMacro, CySchMacroHeader>
    {
        protected override bool RequiresRfrMgrBasedFlush
        {
            get { return true; }
        }
    }
}
