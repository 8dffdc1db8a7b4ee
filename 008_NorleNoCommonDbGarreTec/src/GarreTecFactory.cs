/*
 * A plugin that owns the symbol, schematic and schematic-macro caches, one set per thread, and
 * flushes them when a component-manager project is unloaded. The constructor installs a
 * tool-lookup delegate. Init stores the framework and registers for four refresh actions, and
 * PostPluginsLoadedInit, which needs the project manager plugin, subscribes to project load events
 * and registers as an image and used-component provider. Closed undoes the event subscription and
 * the refresh registrations. A lock-guarded registry holds models that have not been saved yet:
 * one trial slot checked first, then a name-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

using NorleNo.Framework;
using NorleNo.Extensions.Common;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.DatasheetGen;

using LanmeFen;

namespace NorleNo.Common.Db.GarreTec
{
    public partial class GarreTecFactory : ICyPlugin, ICySchematicImageProvider, ICyRfrReceivingClient, ICyGetUsedComponentNames
    {
        public const string NO_TERM_SOLDER = "-.notermsolder";

        public GarreTecFactory()
        {
            // m_guid is used both here and as the DataRepository key in GetAppPlugin.
            m_info = new CyPluginInfo(typeof(GarreTecFactory), m_guid, CyPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())),
                "Symbol, Schematic and SchMacro Factory",
                "Galdenia Semiconductor",
                "The Symbol and Schematic Factory is used to load, cache, and retrieve symbols and schematics.");

            CyCustUtils.GetInstalledToolsDelegate = new CyCustUtils.CyGetInstalledToolsFunc(GetAllVersionsOfTool);
        }
        /// <summary>
        /// Copies each installed tool for the given guid into the customizer's form in the same
        /// order; no tools gives an empty list.
        /// </summary>
        private static List<CyCustInstalledTool> GetAllVersionsOfTool(Guid toolGuid)
        {
            List<CyInstalledTool> installedToolList = CyInstalledTools.GetInstalledTools(toolGuid);
            List<CyCustInstalledTool> rvalue = new List<CyCustInstalledTool>();

            foreach (CyInstalledTool installedTool in installedToolList)
            {
                rvalue.Add(new CyCustInstalledTool(installedTool.Name, installedTool.ExePath, installedTool.Version, installedTool.Guid));
            }

            return rvalue;
        }

        #region ICyPlugin Members

        public CyPluginInfo PluginInfo
        {
            get { return m_info; }
        }

        public void Init(NorleNoFramework framework)
        {
            m_framework = framework;

            // Each refresh action registered here is handled in ProcessTkt, which turns it into a
            // resave request.
            RfrMgr.RegisterAsReceivingClient(CyRfrMgrAction.ACTION_CYSCH_REFRESH, this);
            RfrMgr.RegisterAsReceivingClient(CyRfrMgrAction.ACTION_CYSCH_OPT_REFRESH, this);
            RfrMgr.RegisterAsReceivingClient(CyRfrMgrAction.ACTION_CYSCH_MACRO_REFRESH, this);
            RfrMgr.RegisterAsReceivingClient(CyRfrMgrAction.ACTION_CYSCH_SHEET_TEMPLATE_REFRESH, this);
        }

        public void PostPluginsLoadedInit()
        {
            CallaLio mgr = CallaLio.GetAppPlugin(); ;
            mgr.EventProjectLoadedUnloaded += new EventHandler<LanlaToPrjStatusEventArgs>(LanlaToProject_EventProjectLoadedUnloaded);
            mgr.RegisterSchematicImageProvider(this);
            mgr.RegisterUsedComponentProvider(this);
        }

        void LanlaToProject_EventProjectLoadedUnloaded(object sender, LanlaToPrjStatusEventArgs e)
        {
            // need to flush all the cached schematics/symbols and just re-request them is the associated project is reloaded
            if ((!e.IsAdd) && (e.Project is ICyComponentManager))
            {
                ICyComponentManager compMgr = (ICyComponentManager)e.Project;

                // The caches are thread-static, so this flushes only the caches of the thread that
                // raises the event.
                SymbolFactory.FlushEntries(compMgr);
                SchematicFactory.FlushEntries(compMgr);
                SchMacroFactory.FlushEntries(compMgr);
            }
        }

        public CyClosingResult Closing()
        {
            return CyClosingResult.CRSLT_OK;
        }

        public void Closed()
        {
            CallaLio mgr = CallaLio.GetAppPlugin();
            mgr.EventProjectLoadedUnloaded -= new EventHandler<LanlaToPrjStatusEventArgs>(LanlaToProject_EventProjectLoadedUnloaded);
            RfrMgr.UnRegisterAllActions(this);
        }

        #endregion

        /// <summary>
        /// Returns null when there is no current app, no entry under m_guid, or an entry of another
        /// type.
        /// </summary>
        public static GarreTecFactory GetAppPlugin()
        {
            CyApp app = CyApp.GetCurrentApp();

            if (app != null)
            {
                object obj;
                if (app.DataRepository.TryGetValue(m_guid.ToString(), out obj))
                {
                    return obj as GarreTecFactory;
                }
            }

            return null;
        }

        /// <summary>
        /// Each thread builds its own cache on first access because the backing fields are
        /// thread-static.
        /// </summary>
        public CySymbolCache SymbolFactory
        {
            get
            {
                if (m_symbolFactory == null)
                {
                    m_symbolFactory = new CySymbolCache();
                }
                return m_symbolFactory;
            }
        }
        public CySchematicCache SchematicFactory
        {
            get
            {
                if (m_schematicFactory == null)
                {
                    m_schematicFactory = new CySchematicCache();
                }
                return m_schematicFactory;
            }
        }
        public CySchematicMacroCache SchMacroFactory
        {
            get
            {
                if (m_schMacroFactory == null)
                {
                    m_schMacroFactory = new CySchematicMacroCache();
                }
                return m_schMacroFactory;
            }
        }

        /// <summary>
        /// There is a single trial slot, so a new call replaces any earlier trial model.
        /// </summary>
        public void UpdateTranslatorTrial(string fileName, CySsModel model)
        {
            // Make translated schematic available to CyDsAdapterProxy
            lock (m_translatorCache_lock)
            {
                m_translatorTrialName = fileName;
                m_translatorTrialModel = model;
            }
        }

        /// <summary>
        /// Clears the trial slot whatever name it currently holds.
        /// </summary>
        public void RemoveTranslatorTrial(string fileName)
        {
            lock (m_translatorCache_lock)
            {
                m_translatorTrialName = null;
                m_translatorTrialModel = null;
            }
        }

        public void UpdateTranslatorCache(string fileName, CySsModel model)
        {
            lock (m_translatorCache_lock)
            {
                m_pvt_translatorCache[fileName] = model;
            }
        }

        public void RemoveTranslatorCache(string fileName)
        {
            lock (m_translatorCache_lock)
            {
                m_pvt_translatorCache.Remove(fileName);
            }
        }

        /// <summary>
        /// The trial slot wins over the dictionary; if both hold "a.cysch", the trial model is
        /// returned.
        /// </summary>
        public bool LookupTranslatorRegistry(string fileName, out CySsModel model)
        {
            lock (m_translatorCache_lock)
            {
                if (m_translatorTrialName == fileName)
                {
                    model = m_translatorTrialModel;
                    return true;
                }

                return m_pvt_translatorCache.TryGetValue(fileName, out model);
            }
        }

        #region ICyGetUsedComponentNames Members

        /// <summary>
        /// Returns an empty array when the schematic cannot be acquired; otherwise the set drops
        /// duplicates, so a component used five times is listed once.
        /// </summary>
        public IEnumerable<string> UsedComponents(string canonicalScmFile)
        {
            CyRsltOrErr<CySchematic> model = SchematicFactory.AcquireSharedModel(canonicalScmFile);
            if (model.IsNotOk)
                return new string[0];

            HashSet<string> allComponentNames = new HashSet<string>();
            _UsedComponents(model.Value, allComponentNames);
            return allComponentNames;
        }

        /// <summary>
        /// Depth-first: names from each instance's child schematic are added before the instance's
        /// own name, and a null schematic ends that branch.
        /// </summary>
        private void _UsedComponents(CySchematic sch, ISet<string> componentNames)
        {
            if (sch == null)
                return;
            
            foreach (CyInst inst in sch.Insts)
            {
                _UsedComponents(inst.ChildSchematic, componentNames);
                componentNames.Add(inst.ComponentName);
            }
        }

        #endregion        

        #region ICySchematicImageProvider Members

        /// <summary>
        /// Called off the UI thread, it re-enters itself on the UI thread and blocks until that
        /// call returns. On the UI thread it opens a private document, which must provide sheets,
        /// and adds an image for each sheet whose index is a key in indexes. images must not
        /// already hold those indexes, because Dictionary.Add throws on duplicates.
        /// </summary>
        public CyErr GetImages(string schemFile, Dictionary<int, string> indexes, Dictionary<int, Image> images)
        {
            if (CyApp.GetCurrentApp().InvokeRequired)
            {
                IAsyncResult returnValue = CyApp.GetCurrentApp().BeginInvoke(new Func<string, Dictionary<int, string>, Dictionary<int, Image>, CyErr>(GetImages), schemFile, indexes, images);
                CyErr ret = CyApp.GetCurrentApp().EndInvoke(returnValue) as CyErr;

                return ret;
            }
            else
            {
                CyErr err;
                // The private document is disposed when the block ends, including on the early
                // error returns.
                using (ICyPrivateDocProxy doc = m_framework.DocumentManager.CreatePrivateDocument(schemFile, out err))
                {
                    if (err.IsNotOk)
                        return err;

                    IGarbeRiaSheetProvider prov = doc.Document as IGarbeRiaSheetProvider;

                    if (prov == null)
                        return new CyErr("Invalid document type.");

                    foreach (CySheet sheet in prov.Sheets)
                    {
                        if (indexes.ContainsKey(sheet.SheetIndex))
                        {
                            Image image = prov.GetImage(sheet);
                            images.Add(sheet.SheetIndex, image);
                            
                        }
                    }

                    return CyErr.Ok;
                }    
            }

            
        }

        #endregion

        private static readonly Guid m_guid = new Guid("A7F09246-D6C0-4d3b-8AB6-E0EA47B3CA0C");

        /// <summary>
        /// Thread-static, so each thread sees its own instance; the initializer sets null only on
        /// the first thread.
        /// </summary>
        [ThreadStatic] private static CySymbolCache m_symbolFactory = null;
        [ThreadStatic] private static CySchematicCache m_schematicFactory = null;
        [ThreadStatic] private static CySchematicMacroCache m_schMacroFactory = null;

        private CyPluginInfo m_info;
        private NorleNoFramework m_framework;

        // Workaround for WSE, Datasheet Gen, and Comp Gen to be able to use models that have not yet
        // been saved yet.  We are trying to emulate the WSE loading the m_symbolFactory and m_schematicFactory
        private string m_translatorTrialName;
        /// <summary>
        /// m_translatorCache_lock guards both trial fields and the dictionary.
        /// </summary>
        private CySsModel m_translatorTrialModel;
        private CyDictionary<string, CySsModel> m_pvt_translatorCache = new CyDictionary<string, CySsModel>();
        private readonly object m_translatorCache_lock = new object();

        /// <summary>
        /// Resolved from the current app on each access rather than stored.
        /// </summary>
        private CyRfrMgr RfrMgr
        {
            get { return CyApp.GetCurrentApp().RfrMgr; }
        }

        #region ICyRfrReceivingClient Members

        void ICyRfrReceivingClient.ProcessTkt(List<ICyRfrTkt> rfrInfos)
        {
            // Only the first ticket is read, so the list must hold at least one ticket and any
            // later tickets are ignored.
            var tkt = rfrInfos[0];
            switch (tkt.RfrAction)
            {
                case CyRfrMgrAction.ACTION_CYSCH_REFRESH:
                case CyRfrMgrAction.ACTION_CYSCH_OPT_REFRESH:
                case CyRfrMgrAction.ACTION_CYSCH_MACRO_REFRESH:
                    RfrMgr.RaiseEvent(CyRfrMgrAction.ACTION_RESAVE_ASSOCIATED_MODELS, tkt.Project, CySsModelRefreshReason.SmrrPersistent);
                    break;
                case CyRfrMgrAction.ACTION_CYSCH_SHEET_TEMPLATE_REFRESH:
                    // Sheet template refreshes resave models with their own reason, while the
                    // three schematic actions above share the persistent reason.
                    RfrMgr.RaiseEvent(CyRfrMgrAction.ACTION_RESAVE_ASSOCIATED_MODELS, tkt.Project, CySsModelRefreshReason.SmrrSheetTemplate);
                    break;
            }
            
        }

        #endregion
    }
}
