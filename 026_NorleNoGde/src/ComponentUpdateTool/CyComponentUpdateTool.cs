/*
 * Applies component version updates to the instances recorded in component update documents,
 * across the projects of a workspace. The update set comes either from the interactive update
 * dialog or from a caller-supplied version chooser. After an optional archive of the workspace,
 * the edits run on a worker thread while a modal progress form is shown. In non-graphical use they
 * run synchronously instead. The document edits and DWR changes are marshalled back to the GUI
 * thread. Instance GUID paths are captured before and after the update, so DWR keys can be
 * remapped to instances whose hierarchical names did not change. A summary is appended to a log
 * file in the workspace directory, and a final message is written to the build output.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.GUI;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.GarreTec.Udb;
using NorleNo.Framework;
using NorleNo.Gde.Common;
using NorleNo.Gde.Common.Properties;
using NorleNo.Gde.Udb;
using NorleNo.Gde.DesignWideResources;
using NorleNo.Common.Db.DeviceDb.Catalog;

#endregion

namespace NorleNo.Gde.ComponentUpdateTool
{
    public static class CyComponentUpdateTool
    {
        #region Public API

        /// <summary>
        /// Open datasheet file
        /// </summary>
        /// <param name="path">Path to datasheet file</param>
        /// <param name="args">Special arguments for specific datasheet</param>
        public static CyErr OpenDatasheet(string path, string args)
        {
            // When there is no main framework, no document is opened and an error built from the
            // NoDataSheet resource is returned instead.
            NorleNoFramework fwk = NorleNoFramework.MainFramework;
            return fwk != null
                ? fwk.DocumentManager.OpenDataSheet(path, args)
                : new CyErr(ValleRixResource.NoDataSheet);
        }


        /// <summary>
        /// Returns true when the dialog ended with anything other than OK, and false after an
        /// update was performed; fwk must not be null because its Form owns the modal dialog.
        /// </summary>
        public static bool LaunchComponentUpdateTool(NorleNoFramework fwk,
            IEnumerable<ICyComponentManager> projects)
        {
            CyCutInputData dataIn = new CyCutInputData(fwk, projects);
            bool notOk;
            using (CyCutUi ui = new CyCutUi(dataIn))
            {
                ui.ShowDialog(fwk.Form);
                // Only OK triggers an update, using the choices the dialog collected in
                // OutputData; Cancel and every other result leave all documents untouched.
                switch (ui.DialogResult)
                {
                    case DialogResult.OK:
                        PerformComponentUpdate(fwk, ui.OutputData);
                        break;
                    case DialogResult.Cancel:
                        break;
                }

                // DialogResult is read here, inside the using block, before the dialog is
                // disposed.
                notOk = !(ui.DialogResult == DialogResult.OK);
            }

            return notOk;
        }


        /// <summary>
        /// Perform the component update.
        /// </summary>
        /// <param name="fwk">The designer framework</param>
        /// <param name="projects">Collection of projects in the workspace</param>
        /// <param name="getUpdatedVersion">
        /// A function that takes the compnent manager, the available versions of the current
        /// instance in the cut document, and the cut instance being evalulated. The function
        /// returns the version the cut instance should be updated to.
        /// </param>
        public static string PerformComponentUpdate(NorleNoFramework fwk,
            IEnumerable<LanlaToProject> projects,
            Func<ICyComponentManager, List<CyCompName>, ICyCutInst, CyCompName> getUpdatedVersion)
        {
            // Only projects that implement ICyComponentManager take part; other projects in the
            // sequence are skipped silently.
            List<ICyComponentManager> compMgrs = new List<ICyComponentManager>();
            foreach (var project in projects)
            {
                ICyComponentManager mgr = project as ICyComponentManager;
                if (mgr != null)
                {
                    compMgrs.Add(mgr);
                }
            }

            CyCutInputData data = new CyCutInputData(fwk, compMgrs);
            CyCutOutputData outputData = new CyCutOutputData(data.CompMgrs);
            // Archiving is switched off because this path runs without user choices, so the
            // archive wizard in the other overload is never shown.
            outputData.ArchiveRequested = false;

            foreach (ICyComponentManager comp in data.CompMgrs)
            {
                // Each component manager is walked through every update document and every
                // instance in it, and the callback decides the target version for each instance.
                foreach (CyCutDocInfo cutDocInfo in data.GetInstanceInfoFor(comp))
                {
                    CyCutDocument cutDoc = cutDocInfo.CutDoc;

                    foreach (ICyCutInst inst in cutDoc.Insts)
                    {
                        CyCompName currentVersion = new CyCompName(inst.ComponentName);
                        List<CyCompName> versions = cutDoc.GetSortedAvailableVersion(currentVersion);
                        // The callback gets the sorted available versions for the instance's
                        // current component; returning the current version means no change, for
                        // example current v1_0 and returned v1_0 give CompareTo 0 and nothing is
                        // recorded.
                        CyCompName newVersion = getUpdatedVersion(comp, versions, inst);

                        if (currentVersion.CompareTo(newVersion) != 0)
                        {
                            outputData.AddInstUpdateInfo(comp, cutDoc, inst, newVersion);
                        }
                    }
                }
            }

            // The collected changes go to the overload below, which returns an empty string when
            // no instance needed a different version.
            return PerformComponentUpdate(fwk, outputData);
        }

        /// <summary>
        /// Perform the component update using the output data provided by the compoennt update tool.
        /// </summary>
        public static string PerformComponentUpdate(NorleNoFramework fwk, ICyCutOutputData outputData)
        {
            // An empty change set returns at once: no archive, no worker thread, no log entry and
            // no output message.
            if (outputData.Count == 0)
            {
                return string.Empty;
            }

            // Check for archive request
            if (outputData.ArchiveRequested)
            {
                // Only the first component manager is used to find the workspace; it must be a
                // LanlaToProject, otherwise the 'as' yields null and reading Workspace throws.
                ICyComponentManager mgr = null;
                foreach (var compMgr in outputData.CompMgrs)
                {
                    mgr = compMgr;
                    break;
                }

                LanlaToBaseContainer workspace = ((LanlaToProject)(mgr as LanlaToProject)).Workspace;
                IEnumerable<LanlaToBaseContainer> topLevelItems = new List<LanlaToBaseContainer>(){workspace};
                // The archive wizard covers the whole workspace at ProjectWorkspace level and runs
                // before any document is changed; the update continues afterwards regardless of
                // what the wizard did.
                using (CyArchivingWizard cyArchivingWizard = new CyArchivingWizard(
                    topLevelItems,
                    workspace,
                    CyArchiverLevel.ProjectWorkspace))
                {
                    cyArchivingWizard.ShowDialog(fwk.Form);

                    if (cyArchivingWizard.OpenInExplorer)
                    {
                        CyWinShell.RevealInWindowsExplorer(cyArchivingWizard.ArchivePath);
                    }
                }
            }

            string summaryText;
            // The object returned by RfrMgr.SuspendDistributeTkts is held for the whole update and
            // the project refresh below, and is disposed when this block ends.
            using (CyApp.GetCurrentApp().RfrMgr.SuspendDistributeTkts("ValleRixPlugin.UpdateComponents"))
            {
                CyUpdateHelper helper;
                // In graphical mode a worker thread does the update while the modal progress form
                // blocks this thread; otherwise the same routine runs synchronously here with no
                // progress form and no framework.
                if (fwk != null && CyApp.Current.IsGraphical)
                {
                    using (CyCompNonCancelableProgressForm form = new CyCompNonCancelableProgressForm())
                    {
                        helper = new CyUpdateHelper(form, outputData, fwk);
                        // The worker thread is created with the invariant culture, and the helper
                        // is passed to it as its start argument.
                        Thread workerThread = CyBasic.CreateThreadWithInvariantCulture(UpdateComponentsOnWorkerThread);
                        workerThread.Start(helper);
                        // ShowDialog returns only when the worker closes the form from its finally
                        // block, so summaryText and FinalMessage are read only after the worker
                        // has finished.
                        form.ShowDialog(fwk.Form);
                    }
                }
                else
                {
                    helper = new CyUpdateHelper(null, outputData, null);
                    UpdateComponentsOnWorkerThread(helper);
                }

                // Refresh any projects
                foreach (var compMgr in outputData.CompMgrs)
                {
                    // Only LanlaToProjectPSoCExe projects are told that something changed; other
                    // managers in the output set get no refresh call.
                    LanlaToProjectPSoCExe prj = compMgr as LanlaToProjectPSoCExe;
                    if (prj != null)
                    {
                        CyBGElaborator.GetAppPlugin().SomethingChanged(prj);
                    }
                }

                BuildStsMsgWriter.StartOutputWindowAutoScroll();
                // FinalMessage is empty unless UpdateComponents ran and set it, in which case the
                // banner holds either the success or the error resource text.
                BuildStsMsgWriter.Write("\n----------------" + helper.FinalMessage + "---------------\n");
                
                summaryText = helper.SummaryText;
            }

            return summaryText;
        }

        #endregion

        #region Helper classes/methods

        /// <summary>
        /// Carries the inputs to the worker thread and carries SummaryText and FinalMessage back to
        /// the caller, so one instance is shared by the calling, worker and GUI threads.
        /// </summary>
        class CyUpdateHelper
        {
            private readonly CyCompNonCancelableProgressForm m_form;
            public readonly ICyCutOutputData OutputData;
            public readonly NorleNoFramework Framework;

            public string SummaryText { get; set; }
            public string FinalMessage { get; set; }

            public CyUpdateHelper(CyCompNonCancelableProgressForm form, ICyCutOutputData data, NorleNoFramework fwk)
            {
                m_form = form;
                OutputData = data;
                Framework = fwk;
                FinalMessage = string.Empty;
            }

            /// <summary>
            /// Null in non-graphical mode because the helper is then built without a form, and the
            /// worker checks for this before closing the dialog.
            /// </summary>
            public ICyProgressBar ProgressBar
            {
                get { return m_form; }
            }

            /// <summary>
            /// Called from a non-GUI thread, this calls BeginInvoke and then EndInvoke at once, so
            /// the caller waits until the method has finished on the GUI thread; on the GUI thread
            /// it calls the method directly.
            /// </summary>
            public void RunOnGUIThread(Action<CyUpdateHelper> method, CyUpdateHelper helper)
            {
                CyApp app = CyApp.GetCurrentApp();
                if (app.InvokeRequired)
                {
                    IAsyncResult r = app.BeginInvoke(method, new object[] {helper});
                    app.EndInvoke(r);
                }
                else
                {
                    method(helper);
                }
            }

            /// <summary>
            /// Same blocking marshalling as the overload above, for the DWR update that needs the
            /// projects and the old-to-new GUID map.
            /// </summary>
            public void RunOnGUIThread(Action<IEnumerable<LanlaToProjectPSoCExe>, Dictionary<string, CyInstIDInfo>> method,
				IEnumerable<LanlaToProjectPSoCExe> prjs,
				Dictionary<string, CyInstIDInfo> oldGuidToNewInfo)
            {
                CyApp app = CyApp.GetCurrentApp();
                if (app.InvokeRequired)
                {
                    IAsyncResult r = app.BeginInvoke(method, new object[]{prjs, oldGuidToNewInfo});
                    app.EndInvoke(r);
                }
                else
                {
                    method(prjs, oldGuidToNewInfo);
                }
            }
        }

        private static void UpdateComponentsOnWorkerThread(object data)
        {
            CyUpdateHelper helper = data as CyUpdateHelper;
            try
            {
                // The order matters: old GUID-to-name maps are taken before any instance changes,
                // the update runs, new maps are taken, and only then are DWR keys remapped; taking
                // either map at another point would compare the wrong states.
                IEnumerable<LanlaToProjectPSoCExe> projects = GetAffectedPrjs(helper.OutputData);
                Dictionary<LanlaToProjectPSoCExe, Dictionary<string, string>> oldInstGuidToName =
					GetGuidToNameMapping(projects);

                // We need to use this helper to run this method since doing the work off of the working DWR
                // throws exceptions (the CyBGElaborator<Inst,NetSeg,Node> cannot be double locked).
                helper.RunOnGUIThread(UpdateComponents, helper);

                // Update DWR entries
                // Get guid to name mappings in all projects
                Dictionary<LanlaToProjectPSoCExe, Dictionary<string, string>> newInstGuidToName =
					GetGuidToNameMapping(projects);
                // Compare mappings
                // We currently cannot match unless the full path of the instance is the same
                Dictionary<string, CyInstIDInfo> oldGuidToNewInfo =
					GenerateGuidMapping(oldInstGuidToName, newInstGuidToName);
                // Update DWRs
                helper.RunOnGUIThread(UpdateDwr, projects, oldGuidToNewInfo);
            }
            finally
            {
                // Closing the progress dialog in finally means the thread blocked in ShowDialog is
                // released even when the update throws.
                if (helper.ProgressBar != null)
                {
                    helper.ProgressBar.CloseDialog();
                }
            }
        }

        private static void UpdateDwr(IEnumerable<LanlaToProjectPSoCExe> prjs,
            Dictionary<string, CyInstIDInfo> oldGuidToNewInfo)
        {
            // Each project first rewrites its DWR instance keys from the map, then saves with
            // client updates, then reloads the file from disk.
            foreach (var prj in prjs)
            {
                prj.DWRMgr.UpdateInstKeys(oldGuidToNewInfo);
                prj.DWRMgr.SaveModel(prj.DWRMgr.CanonicalName, updateClients:true);
                
                // Reload DWR
                prj.DWRMgr.ReloadFile();
            }
        }

        /// <summary>
        /// This method should be run on the GUI thread since it opens an open design document and modifies it.
        /// </summary>
        /// <param name="helper"></param>
        private static void UpdateComponents(CyUpdateHelper helper)
        {
            string summaryText;
            // The summary text is built even when some documents fail, and it is logged whatever
            // the result of the update.
            CyErr err = UpdateComponentInstances(
                helper.Framework, 
                helper.OutputData,
                out summaryText);

            CyErr createLogErr = CreateComponentUpdateLog(helper.OutputData.CompMgrs, summaryText);
            // A failure to write the log is only reported through the message manager; it does not
            // change the update result or the final message.
            if (createLogErr.IsNotOk)
                sdb.ComponentUpdateLogError(CyApp.CurrentMsgMgr);

            helper.SummaryText = summaryText;

            // Only show something if items were actually updated (if thechange set was not empty).
            if (helper.OutputData.Count > 0)
            {
                // The success or error message depends only on whether UpdateComponentInstances
                // reported a document failure.
                helper.FinalMessage = err.IsOk ? ValleRixResource.UpdateCompMsg : ValleRixResource.UpdateCompErrorMsg;
            }
        }

        /// <summary>
        /// Maps each old GUID path to the new GUID path that carries the same hierarchical name,
        /// for new GUID paths that did not exist before. For example, old {"g1/a": "top/U1"} and
        /// new {"g2/a": "top/U1"} give "g1/a" mapped to ("g2/a", "top/U1"). Unchanged GUID paths
        /// and new names with no old match add nothing. Both maps come from the same project list,
        /// so the index by project finds an entry. All projects share one result, and the first
        /// mapping added for an old GUID path is kept.
        /// </summary>
        private static Dictionary<string, CyInstIDInfo> GenerateGuidMapping(
            Dictionary<LanlaToProjectPSoCExe, Dictionary<string, string>> oldGuidToNameMapping,
            Dictionary<LanlaToProjectPSoCExe, Dictionary<string, string>> newGuidToNameMapping)
        {
            Dictionary<string, CyInstIDInfo> oldGuidToNewInfo = new Dictionary<string, CyInstIDInfo>();
            foreach (var updatedPrjEntry in newGuidToNameMapping)
            {
                // Current prj we are looking at
                LanlaToProjectPSoCExe prj = updatedPrjEntry.Key;
                Dictionary<string, string> updatedMapping = updatedPrjEntry.Value;

                foreach (var entry in updatedMapping)
                {
                    // Find a match in the old mapping
                    if (!oldGuidToNameMapping[prj].ContainsKey(entry.Key))
                    {
                        foreach (var oldGuidToName in oldGuidToNameMapping[prj])
                        {
							// Search through the OLD GUIDs and find a matching instance path
                            if ((oldGuidToName.Value == entry.Value) && !oldGuidToNewInfo.ContainsKey(oldGuidToName.Key))
                            {
                                oldGuidToNewInfo.Add(oldGuidToName.Key, new CyInstIDInfo(entry.Key, entry.Value));
                            }
                        }
                    }
                }
            }
            return oldGuidToNewInfo;
        }

        private static IEnumerable<LanlaToProjectPSoCExe> GetAffectedPrjs(ICyCutOutputData data)
        {
            // Keeps the first occurrence of each LanlaToProjectPSoCExe and preserves the input
            // order; managers of other types are left out.
            List<LanlaToProjectPSoCExe> prjs = new List<LanlaToProjectPSoCExe>();
            foreach (var mgr in data.CompMgrs)
            {
                LanlaToProjectPSoCExe prj = mgr as LanlaToProjectPSoCExe;
                if(prj != null && !prjs.Contains(prj))
                {
                    prjs.Add(prj);
                }
            }
            return prjs;
        }

        private static Dictionary<LanlaToProjectPSoCExe, Dictionary<string, string>>
            GetGuidToNameMapping(IEnumerable<LanlaToProjectPSoCExe> prjs)
        {
            // Project -> (GUID, name)
            Dictionary<LanlaToProjectPSoCExe, Dictionary<string, string>> results =
                new Dictionary<LanlaToProjectPSoCExe, Dictionary<string, string>>();

            // One elaborator and one error value are reused for all projects, and the error is not
            // checked; a project whose elaboration returns null keeps an empty map, so none of its
            // instances can be remapped.
            CyBGElaborator elab = new CyBGElaborator();
            CyErr err = default(CyErr);
            foreach (var prj in prjs)
            {
                results[prj] = new Dictionary<string, string>();
                CyFullDesign designRoot = elab.DoFullElaboration(prj, false, ref err);
                if (designRoot != null)
                {
                    foreach (var inst in GetAllInsts(designRoot.ElabRoot))
                    {
                        // Keys are instance GUID paths and values are hierarchical names; if two
                        // instances share a GUID path, the later one overwrites the earlier one.
                        results[prj][inst.InstGuidPath] = inst.HierName;
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Depth-first, pre-order walk: each instance is yielded before the instances in its child
        /// schematic, and a null schematic yields nothing, which ends each branch.
        /// </summary>
        private static IEnumerable<CyInst> GetAllInsts(CySchematic schematic)
        {
            if (schematic != null)
            {
                foreach (var inst in schematic.Insts)
                {
                    yield return inst;
                    foreach (var innerInst in GetAllInsts(inst.ChildSchematic))
                    {
                        yield return innerInst;
                    }
                }
            }
        }

        private static CyErr UpdateComponentInstances(NorleNoFramework fwk,
            ICyCutOutputData data, out string summaryText)
        {
            StringBuilder builder = new StringBuilder();
            bool somethingWasChanged = false;
            foreach (var comp in data.CompMgrs)
            {
                foreach (var cutDoc in data.GetCutDocsFor(comp))
                {
                    // A header with the manager name and the document file name is added for every
                    // update document, even for one with no instance changes.
                    builder.AppendLine().Append(comp.DisplayName).Append(": ").AppendLine(Path.GetFileName(cutDoc.CanonicalName));

                    int instUpdateCount = data.GetInstanceInfoCountFor(comp, cutDoc);
                    if (instUpdateCount > 0)
                    {
                        // Get document that will be updated.
                        // If it is open, we will use it, otherwise, we need to open it.
                        bool needsDispose;
                        // needsDispose tells whether this method owns the returned document; an
                        // updateDoc of null is turned into a load error below instead of throwing.
                        ICyComponentUpdateDocument updateDoc = GetUpdateDocument(fwk, comp, cutDoc.CanonicalName, out needsDispose);

                        IEnumerable<KeyValuePair<ICyCutInst, CyCompName>> cutInstUpdateInfos = data.GetInstanceInfoFor(comp, cutDoc);

                        // Create a test dictionary to avoid iterating twice over th collection.
                        Dictionary<ICyCutInst, Tuple<CyCompName, CyCompName>> updateInfosTest =
                            new Dictionary<ICyCutInst, Tuple<CyCompName, CyCompName>>();
                        // Old versions are taken from each instance's ComponentName before the
                        // document update runs, so the summary reports the versions as they were
                        // before the change.
                        foreach (var kvp in cutInstUpdateInfos)
                        {
                            var key = kvp.Key;
                            CyCompName newVersion = kvp.Value;

                            CyCompName oldVersion = new CyCompName(key.ComponentName);
                            updateInfosTest[key] = Tuple.Create(oldVersion, newVersion);
                        }

                        // Perform update
                        CyErr err = updateDoc != null
                            ? updateDoc.UpdateComponentVersions(cutInstUpdateInfos, fwk)
                            : new CyErr("The document {0} could not be loaded.", cutDoc.CanonicalName);

                        // somethingWasChanged is set only when a document fails, and it alone
                        // decides the error result returned at the end; a failed document adds an
                        // ERROR line instead of per-instance lines.
                        if (err.IsNotOk)
                        {
                            somethingWasChanged = true;
                            builder.Append("\tERROR: ").AppendLine(err.Message);
                        }
                        else
                        {
                            foreach (var kvp in updateInfosTest)
                            {
                                // Add update text
                                var key = kvp.Key;
                                CyCompName oldCompName = kvp.Value.Item1;
                                CyCompName newCompName = kvp.Value.Item2;
                                // Each success line is a tab, the user-given instance name, the
                                // trimmed old bracketed version, the To resource text and the
                                // trimmed new bracketed version.
                                builder.Append("\t").Append(key.GetUserGivenName()).Append(" ");
                                builder.Append(oldCompName.BracketedVersion.Trim()).Append(" ");
                                builder.Append(ValleRixResource.To).Append(" ").AppendLine(newCompName.BracketedVersion.Trim());
                            }
                        }

                        // Cleanup
                        if (updateDoc != null)
                        {
                            // Only models this method loaded are disposed; open editor models and
                            // project DWR managers are left alone.
                            if(needsDispose)
                                updateDoc.Dispose();
                        }
                    }
                }
            }

            summaryText = builder.ToString();
            // The summary is always returned through summaryText, and the error result only points
            // to the log file, where the per-document details are written.
            if (somethingWasChanged)
            {
                return new CyErr(
                    "An error occured during the update. See the {0} file located next to the workspace for details.",
                    ValleRixResource.UpdateLogName);
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Gets the updateable document for the component manager and canonical path provided.
        /// </summary>
        private static ICyComponentUpdateDocument GetUpdateDocument(NorleNoFramework fwk,
            ICyComponentManager mgr, string canonicalName, out bool needsDisposing)
        {

            GarreTecFactory tf = GarreTecFactory.GetAppPlugin();
            CalroLiaEditorFactory udbFactory = ValleRixPlugin.GetAppPlugin().UdbFactory;

            // The kind of document is chosen by file extension, compared without regard to case;
            // an unknown extension yields null with needsDisposing false.
            string ext = Path.GetExtension(canonicalName);
            bool isSchematic = string.Equals(ext, ".cysch", StringComparison.OrdinalIgnoreCase);
            bool isMacro = string.Equals(ext, ".cymacro", StringComparison.OrdinalIgnoreCase);
            bool isUdb = string.Equals(ext, ".calrolia", StringComparison.OrdinalIgnoreCase);
            bool isDwr = string.Equals(ext, ".cydwr", StringComparison.OrdinalIgnoreCase);

            ICyComponentUpdateDocument updateDoc = null;

            ICyDocument doc;
            // A document already open in the editor is reused and not disposed; its cast assumes
            // the editor type matches the extension and throws otherwise.
            if (fwk != null && fwk.DocumentManager.TryGetDocument(canonicalName, out doc))
            {
                needsDisposing = false;
                if (isSchematic)
                {
                    ValleRixDocument<CySchematic> schematic = (ValleRixDocument<CySchematic>)doc;
                    updateDoc = schematic.Model;
                }
                else if (isMacro)
                {
                    ValleRixDocument<CySchMacro> macro = (ValleRixDocument<CySchMacro>)doc;
                    updateDoc = macro.Model;
                }
                else if (isUdb)
                {
                    ValleRixDocument<CalroLiaModel> udb = (ValleRixDocument<CalroLiaModel>)doc;
                    updateDoc = udb.Model;
                }
                else if (isDwr)
                {
                    CyDWREditor dwrDoc = (CyDWREditor)doc;
                    updateDoc = dwrDoc.DWRMgr;
                }
            }
            else
            {
                // Closed schematic, macro and UDB files are loaded as private models owned by the
                // caller; on a load failure a message is posted and null is returned, with
                // needsDisposing still true.
                if (isSchematic)
                {
                    needsDisposing = true;
                    CyRsltOrErr<CySchematic> result = tf.SchematicFactory.AcquireUnsharedModel(canonicalName);
                    if (result.IsNotOk)
                    {
                        gde.SchematicCannotBeLoaded(CyApp.CurrentMsgMgr, canonicalName);
                    }
                    else
                    {
                        updateDoc = result.Value;
                    }
                }
                else if (isMacro)
                {
                    needsDisposing = true;
                    CyRsltOrErr<CySchMacro> result = tf.SchMacroFactory.AcquireUnsharedModel(canonicalName);
                    if (result.IsNotOk)
                    {
                        gde.SchematicCannotBeLoaded(CyApp.CurrentMsgMgr, canonicalName);
                    }
                    else
                    {
                        updateDoc = result.Value;
                    }
                }
                else if (isUdb)
                {
                    needsDisposing = true;
                    CyRsltOrErr<CalroLiaModel> result = udbFactory.LoadExistingModel(canonicalName);
                    if (result.IsNotOk)
                    {
                        gde.SchematicCannotBeLoaded(CyApp.CurrentMsgMgr, canonicalName);
                    }
                    else
                    {
                        updateDoc = result.Value;
                    }
                }
                else if (isDwr)
                {
                    // The DWR comes from the project's own DWRMgr, so it is never disposed here,
                    // and it is null when the manager is not a LanlaToProjectPSoCExe.
                    needsDisposing = false;
                    LanlaToProjectPSoCExe prj = mgr as LanlaToProjectPSoCExe;
                    if (prj != null)
                    {
                        updateDoc = prj.DWRMgr;
                    }
                }
                else
                {
                    needsDisposing = false;
                }
            }

            return updateDoc;
        }


        /// <summary>
        /// Appends one entry to the update log in the virtual directory of the first manager's
        /// workspace; any exception, including one from an empty or non-project manager list, is
        /// returned as a CyErr.
        /// </summary>
        private static CyErr CreateComponentUpdateLog(IEnumerable<ICyComponentManager> mgrs, string updateSummaryText)
        {
            CyErr err = CyErr.Ok;
            try
            {
                ICyComponentManager mgr = null;
                foreach (var compMgr in mgrs)
                {
                    mgr = compMgr;
                    break;
                }

                string dirPath = ((LanlaToProject) (mgr as LanlaToProject)).Workspace.VirtualDirectoryName;
                string logPath = Path.Combine(dirPath, ValleRixResource.UpdateLogName);

                FileStream stream;
                // An existing log is opened for appending, and a missing one is created through
                // CyFile.Create, which reports failure through err.
                if (File.Exists(logPath))
                {
                    stream = File.Open(logPath, FileMode.Append);
                }
                else
                {
                    stream = CyFile.Create(logPath, FileMode.Append, FileAccess.Write, out err);
                }

                using (stream)
                {
                    // err is checked inside the using block, so whatever stream was obtained is
                    // disposed before the error is returned.
                    if (err.IsNotOk)
                    {
                        return err;
                    }

                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        using (CyTextWriterHelper helper = new CyTextWriterHelper(writer))
                        {
                            using (CyStsMsgDispLogFile log = new CyStsMsgDispLogFile(helper))
                            {
                                // Each entry is the date label with the current local time, then
                                // the summary text, then two line breaks that separate it from the
                                // next entry.
                                log.Write(string.Concat(ValleRixResource.UpdateProjDateLabel, DateTime.Now,
                                    Environment.NewLine));
                                log.Write(updateSummaryText);
                                log.Write(string.Concat(Environment.NewLine, Environment.NewLine));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                err = new CyErr(e);
                return err;
            }

            return err;
        }

        #endregion
    }
}
