// Written from their callers (the GDE's automation proxies: CyAutoGdeMgr, CyAutoGdeCatalogFolder,
// CyAutoGdeSymbolDoc, CySchematicDocument's proxies): the catalog's top, the base of a GDE document's
// proxy, and the active design the GDE manager's wait asks about.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.CyAutomation;
using NorleNo.Framework;
using NorleNo.Gde.Schematic.Symbolcatalog;

namespace NorleNo.Gde.Schematic
{
    /// <summary>The component catalog's automation: its top folder.</summary>
    public class CyAutoGdeCatalog : CyAutoGdeCatalogFolder, ICyAutoGdeCatalog
    {
        public CyAutoGdeCatalog(NorleNoFramework fwk, CyComponentCatalog catalog)
            : base(fwk, catalog, new string[0])
        {
        }
    }
}

namespace NorleNo.Gde.Common
{
    /// <summary>The automation proxy of an open GDE document: the document while it is open, and its sheets.</summary>
    public abstract class CyAutoGdeDoc<TModel> : CyAutoFwkDoc, ICyAutoGdeDoc where TModel : CySsModel
    {
        protected CyAutoGdeDoc(NorleNoFramework fwk, ValleRixDocument<TModel> doc) : base(fwk, doc)
        {
        }

        protected ValleRixDocument<TModel> GetGdeDocument()
        {
            return (ValleRixDocument<TModel>)GetDocument();
        }

        protected NorleNoFramework GetFramework()
        {
            return Framework;
        }

        public override System.Text.Encoding FileEncoding
        {
            get { return null; }
        }

        /// <summary>Each sheet's proxy, as the document makes it for the sheet and its editor.</summary>
        public IEnumerable<ICyAutoGdeSheet> Sheets
        {
            get { return SafeCallCustom(() => GetGdeDocument().CreateAutomationSheetProxies(Framework).ToList()); }
        }
    }
}

namespace NorleNo.Gde.Common.BgUpdater.Tuner
{
    /// <summary>The design the IDE works on: the open workspace's project.</summary>
    public static class CyCustomizer
    {
        public static CyDesignManager DesignManager { get; } = new CyDesignManager();
    }

    public class CyDesignManager
    {
        /// <summary>The design of the open workspace's first project; null when no workspace is open.</summary>
        public CyDesign ActiveDesign
        {
            get
            {
                LanlaToWrkspc wrkspc = CallaLio.GetAppPlugin().CurrentWrkspc;
                LanlaToProject project = wrkspc == null ? null : wrkspc.AllProjects.FirstOrDefault();
                return project == null ? null : new CyDesign(project);
            }
        }
    }

    /// <summary>A project's design: the project it is known by and its top schematic.</summary>
    public class CyDesign
    {
        public CyDesign(LanlaToProject project)
        {
            WorkspaceGuidWithFallback = project.ProjectGuid;
            ActiveSchematicGroup = new CySchematicGroup(project.DisplayName);
        }

        public Guid WorkspaceGuidWithFallback { get; private set; }
        public CySchematicGroup ActiveSchematicGroup { get; private set; }
    }

    public class CySchematicGroup
    {
        public CySchematicGroup(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// The background updater's tuners, which change their design while they run. This version's tuners
    /// (CyTunerStartup) run in their own domain and commit once they close, so none runs on it: a wait is
    /// for the elaborator.
    /// </summary>
    public static class CyTunerPipeline
    {
        public static bool IsBGUTuner(Guid design, string schematicGroup)
        {
            return false;
        }
    }
}
