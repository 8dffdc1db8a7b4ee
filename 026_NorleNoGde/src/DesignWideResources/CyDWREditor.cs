/*
 * Hosts the design-wide resources of one file in a document window, with a manager obtained at
 * creation that supplies the model, the resource editors and the change events. The window shows
 * the tab control holding the editors, or a centered message when no device is selected or no
 * editors exist. Manager events drive the undo stack: a pre-modify event pushes an entry recording
 * which tab was displayed, and a model load replaces the stack. Undo, redo and print commands are
 * registered with the framework and enabled according to the displayed editor. Location requests
 * are grouped by namespace and routed to the matching editor. A second class exposes the editor to
 * automation by mapping categories to resource types and wrapping undo and redo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.CyAutomation;
using NorleNo.Framework;
using NorleNo.Gde.Common.Properties;

namespace NorleNo.Gde.DesignWideResources
{
    /// <summary>
    /// Document window for design-wide resources that also acts as the parent its resource editors
    /// call back into for selection, focus and toolbar state.
    /// </summary>
    public class CyDWREditor : CyDocumentWindow, ICyLocDocument, ICyResouceEditorParent
    {
        /// <summary>
        /// Assigned only through DWRMgr, whose setter keeps the event subscriptions in step with
        /// this field.
        /// </summary>
        private CyDWRMgr m_mgr;
        private CyDWRTabControl m_control;

        /// <summary>
        /// Replaced each time a manager is assigned and each time the model reports a load, so undo
        /// history never spans two loaded models.
        /// </summary>
        private CyUndoStack<CyDWRUndoHelper> m_undoStack;
        private CyCenteredTextControl m_msgControl;
        /// <summary>
        /// Records whether the framework last reported this document as selected, so ParentLeave is
        /// sent only on an actual switch away.
        /// </summary>
        private bool m_isSelectedDoc;

        public CyDWRMgr DWRMgr
        {
            get { return m_mgr; }
            // Handlers are detached from the old manager before the field changes, so a replaced
            // manager stops calling into this window; assigning null, as Dispose does, only
            // detaches. A new manager gets a fresh undo stack and the view is rebuilt for its
            // currently selected device.
            protected set
            {
                if (m_mgr != null)
                {
                    m_mgr.ModelLoaded -= m_mgr_ModelLoaded;
                    m_mgr.DataChanging -= m_mgr_DataChanging;
                    m_mgr.DataChanged -= m_mgr_DataChanged;
                    m_mgr.SelectedDeviceChanged -= m_mgr_SelectedDeviceChanged;
                    m_mgr.DataSaving -= m_mgr_DataSaving;
                }

                m_mgr = value;

                if (m_mgr != null)
                {
                    UndoStack = new CyUndoStack<CyDWRUndoHelper>(m_mgr);

                    m_mgr.ModelLoaded += m_mgr_ModelLoaded;
                    m_mgr.DataChanging += m_mgr_DataChanging;
                    m_mgr.DataChanged += m_mgr_DataChanged;
                    m_mgr.SelectedDeviceChanged += m_mgr_SelectedDeviceChanged;
                    m_mgr.DataSaving += m_mgr_DataSaving;

                    UpdateDisplayedEditors(m_mgr.SelectedDevice);
                }
            }
        }

        /// <summary>
        /// Commits the displayed editor's pending edits before the manager writes, so changes still
        /// held in the editor's controls are included in the saved model.
        /// </summary>
        private void m_mgr_DataSaving(object sender, EventArgs e)
        {
            if (m_control.DisplayedEditor != null && m_control.DisplayedEditor.ContainsUncommitedChanges)
            {
                m_control.DisplayedEditor.CommitChanges();
            }
        }

        /// <summary>
        /// A freshly loaded model may have a different read-only state, so restrictions are re-read
        /// with the cache cleared.
        /// </summary>
        private void m_mgr_ModelLoaded(object sender, EventArgs e)
        {
            RestrictionsUpdated(true);
        }

        /// <summary>
        /// An entry is pushed only when an editor is displayed, because CyDWRUndoHelper's
        /// constructor reads the displayed editor's name and undo object and would fail without
        /// one.
        /// </summary>
        private void m_mgr_DataChanging(object sender, GarbeRiaChangeEventArgs e)
        {
            if (e.DataChangeType == CyDWRChangeType.ModelModifyPre && m_control.DisplayedEditor != null)
            {
                UndoStack.PushModify(DWRMgr.UndoObj, new CyDWRUndoHelper(m_control));
            }
        }

        /// <summary>
        /// A model load discards all undo history by replacing the stack; entries from the previous
        /// model would not apply to the new data.
        /// </summary>
        private void m_mgr_DataChanged(object sender, GarbeRiaChangeEventArgs e)
        {
            if (e.DataChangeType == CyDWRChangeType.ModelLoad)
            {
                UndoStack = new CyUndoStack<CyDWRUndoHelper>(m_mgr);
            }
        }

        private void m_mgr_SelectedDeviceChanged(object sender, CyDeviceEventArgs e)
        {
            UpdateDisplayedEditors(e.Device);
        }

        /// <summary>
        /// Save As is never offered for this document type.
        /// </summary>
        public override bool IsSaveAsMenuItemCurrentlyValid
        {
            get { return false; }
        }

        /// <summary>
        /// Clearing Controls first means exactly one child is shown afterwards: the tab control
        /// when editors exist, or the message control for no device or no editors.
        /// </summary>
        private void UpdateDisplayedEditors(ICyDcDevice selectedDevice)
        {
            Controls.Clear();
            if (selectedDevice == null)
            {
                m_control.ClearAllRegisterdResourceEditors();
                m_msgControl.Text = ValleRixResource.NoDeviceSelected;
                Controls.Add(m_msgControl);
                return;
            }

            // Editors are created for this file's canonical name and copied to a list so the count
            // check and both uses below work on the same set.
            List<ICyResourceEditor> editors = new List<ICyResourceEditor>(DWRMgr.CreateResourceEditors(CanonicalName));
            if (editors.Count > 0)
            {
                m_control.ReplaceDisplayedEditors(editors);
                foreach (ICyResourceEditor editor in editors)
                {
                    // Setting Parent lets each editor call back into IsSelectedEditor,
                    // IsFocusedEditor and the toolbar methods of this window.
                    editor.Parent = this;
                }
                Controls.Add(m_control);
            }
            else
            {
                m_control.ClearAllRegisterdResourceEditors();
                m_msgControl.Text = ValleRixResource.NoDWREditors;
                Controls.Add(m_msgControl);
            }
        }

        /// <summary>
        /// Returns an empty array when no editor is displayed, so callers can always enumerate the
        /// result.
        /// </summary>
        public override IEnumerable<StatusBarPanel> StatusPanels
        {
            get
            {
                return m_control.DisplayedEditor == null ? new StatusBarPanel[0] : m_control.DisplayedEditor.StatusPanels;
            }
        }

    /// <summary>
    /// Private, so instances come from CreateEditor, which assigns the manager afterwards; until
    /// then m_mgr is null. The command handlers and the selection subscription made here are
    /// removed in Dispose.
    /// </summary>
    private CyDWREditor(NorleNoFramework framework, string shortName, string canonicalName)
            : base(framework)
        {
            m_control = new CyDWRTabControl(Framework, Mode);
            m_msgControl = new CyCenteredTextControl();

            // Associates this window with its help topic.
            AddHelp("GDE/Design-Wide_Resources.htm");

            m_mgr = null;
            m_undoStack = null;
            ShortName = shortName;
            CanonicalName = canonicalName;

            RegisterCommandHandlers();

            Framework.SelectedDocumentChanged += m_framework_SelectedDocumentChanged;
        }

        /// <summary>
        /// Returns null and disposes the partly built window when the manager cannot be obtained or
        /// its read-only state cannot be queried; err then holds the reason. The read-only flag
        /// itself is discarded here, and restrictions are computed without clearing the cache.
        /// </summary>
        public static CyDWREditor CreateEditor(NorleNoFramework framework, string canonicalName, out CyErr err)
        {
            // The short name is the file-name part of the path, for example a canonical name of
            // C:\proj\design.cydwr gives design.cydwr.
            CyDWREditor ret = new CyDWREditor(framework, Path.GetFileName(canonicalName), canonicalName);
            ret.DWRMgr = LanlaToProjectPSoCExe.GetDWRMgr(ret.CanonicalName, out err);

            if (err.IsNotOK)
            {
                ret.Dispose();
                return null;
            }

            bool isReadonly;
            err = ret.DWRMgr.IsModelReadonly(out isReadonly);
            if (err.IsNotOK)
            {
                ret.Dispose();
                return null;
            }

            ret.RestrictionsUpdated(false);

            return ret;
        }

        /// <summary>
        /// Teardown detaches commands and the selection event before disposing the tab control, so
        /// no handler runs against a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnregisterCommandHandlers();

                Framework.SelectedDocumentChanged -= m_framework_SelectedDocumentChanged;

                m_control.Dispose();
                m_control = null;

                m_undoStack = null;
                // The manager is kept in a local because assigning null through DWRMgr clears the
                // field while detaching its event handlers.
                CyDWRMgr t_mgr = DWRMgr;
                DWRMgr = null;

                //allows for reopening of file with same name but different content
                if (t_mgr != null && t_mgr.IsModified)
                {
                    t_mgr.ResetInMemoryData();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Becoming selected calls ParentEnter on every editor; another document becoming selected
        /// calls ParentLeave only if this one was selected, so unrelated switches between other
        /// documents send nothing.
        /// </summary>
        void m_framework_SelectedDocumentChanged(object sender, CyDocumentChangedEventArgs e)
        {
            if (Equals(e.Document))
            {
                m_isSelectedDoc = true;
                foreach (ICyResourceEditor editor in m_control.ResourceEditors)
                {
                    editor.ParentEnter();
                }
            }
            else if (m_isSelectedDoc)
            {
                m_isSelectedDoc = false;
                foreach (ICyResourceEditor editor in m_control.ResourceEditors)
                {
                    editor.ParentLeave();
                }
            }
        }

        public override bool ValidAsRecentFile()
        {
            // Both this and TimeStamp defer entirely to the manager, so they require one to be
            // assigned.
            return DWRMgr.ValidAsRecentFile();
        }

        public override DateTime TimeStamp
        {
            get { return DWRMgr.TimeStamp; }
        }

        /// <summary>
        /// Counts uncommitted edits in the displayed editor as modifications, so the document reads
        /// as modified before those edits reach the manager.
        /// </summary>
        public override bool IsModified
        {
            get
            {
                return (DWRMgr.IsModified || (m_control != null && m_control.DisplayedEditor != null &&
                                              m_control.DisplayedEditor.ContainsUncommitedChanges));
            }
        }

        /// <summary>
        /// Saves when the document is modified, the file is missing, or the file's last write time
        /// was read and differs from TimeStamp. An empty canonical name goes to Save As instead. On
        /// success the undo entries are marked modified and restrictions are re-read; a failure
        /// without a lock shows the error, and a locked file reports nothing here.
        /// </summary>
        public override void Save()
        {
            DateTime lastWriteTime;

            CyDWRMgr t_mgr = DWRMgr;

            CyErr err = t_mgr.GetModelLastWriteTime(out lastWriteTime);
            // True only means the write time could be read; whether it differs is tested in the
            // condition below.
            bool dataChanged = err.IsOk;

            if (IsModified || !File.Exists(CanonicalName) || (dataChanged && !lastWriteTime.Equals(TimeStamp)))
            {
                if (!String.IsNullOrEmpty(CanonicalName))
                {
                    bool fileLocked;
                    err = t_mgr.SaveModel(CanonicalName, true, out fileLocked);

                    if (err.IsOk && !fileLocked)
                    {
                        //don't dispose the current undo stack because undo/redo with any ICyCustomizer, for example, a display, should still work
                        UndoStack.SetAllModified();

                        RestrictionsUpdated(true);
                    }
                    else if (!fileLocked)
                    {
                        gde.SaveFailed(CyApp.CurrentMsgMgr, err.Message);
                    }
                }
                else
                {
                    Framework.DocumentManager.SaveAs(this);
                }
            }
        }

        /// <summary>
        /// The parameterless form returns no info; the overload builds info carrying only the given
        /// file name.
        /// </summary>
        public override CyAutoFwkSaveAsInfo GetSaveAsInfo()
        {
            return null;
        }

        public override CyAutoFwkSaveAsInfo GetSaveAsInfo(string canonicalName)
        {
            CyAutoFwkSaveAsInfo dwrInfo = new CyAutoFwkSaveAsInfo { FileName = canonicalName };
            return dwrInfo;
        }

        public override string Mode
        {
            get { return CyDWREditorFactory.Mode; }
        }

        /// <summary>
        /// Always reports not reloadable; the setter still passes its value to the base, but that
        /// stored value never changes what this getter returns.
        /// </summary>
        public override bool IsReloadable
        {
            get
            {
                return false;
            }
            protected set
            {
                base.IsReloadable = value;
            }
        }

        /// <summary>
        /// Intentionally empty, matching IsReloadable being false.
        /// </summary>
        public override void ReloadFile()
        {
            ;
        }

        /// <summary>
        /// Only the read-only flag is handled here, by locking or unlocking the tab control; the
        /// base call then handles the remaining restrictions.
        /// </summary>
        public override void RestrictionsUpdated(bool clearCache)
        {
            CyDocRestrictions res = Framework.DocumentManager.GetRestrictions(this, clearCache);

            //Check to see if the contents of the project can be saved.  If not, then lock the dialog.
            //This is only true if the file is read-only.
            if ((res & CyDocRestrictions.IsReadOnly) == CyDocRestrictions.IsReadOnly)
            {
                m_control.Locked = true;
            }
            else
            {
                m_control.Locked = false;
            }
            base.RestrictionsUpdated(clearCache);
        }

        protected override ICyAutoFwkDoc CreateAutomationProxy()
        {
            return new CyAutoDwrDoc(Framework, this);
        }

        /// <summary>
        /// Each handler is registered against this window; UnregisterCommandHandlers removes them
        /// all in one call rather than one by one.
        /// </summary>
        private void RegisterCommandHandlers()
        {
            Framework.RegisterCommandHandler(CyCommandIDs.EditUndo, this, UndoClicked);
            Framework.RegisterCommandHandler(CyCommandIDs.EditRedo, this, RedoClicked);

            Framework.RegisterCommandHandler(CyCommandIDs.FilePrint, this, PrintClicked);
            Framework.RegisterCommandHandler(CyCommandIDs.FilePrintPreview, this, PrintPreviewClicked);
            Framework.RegisterCommandHandler(CyCommandIDs.PrintPageSetup, this, PrintPageSetupClicked);
        }

        private void UnregisterCommandHandlers()
        {
            Framework.UnregisterAllCommandHandlers(this);
        }

        /// <summary>
        /// Undo and redo need the stack to have entries and, when an editor is displayed, that
        /// editor to allow undo and redo. The print commands need a displayed editor that can
        /// print, because their handlers and PrintDocumentName dereference it.
        /// </summary>
        public override bool IsValid(CyCommandID commandId)
        {
            if (commandId == CyCommandIDs.EditUndo)
            {
                return ((m_control.DisplayedEditor == null || m_control.DisplayedEditor.IsUndoRedoValid) && UndoStack.UndoCount > 0);
            }
            else if (commandId == CyCommandIDs.EditRedo)
            {
                return ((m_control.DisplayedEditor == null || m_control.DisplayedEditor.IsUndoRedoValid) && UndoStack.RedoCount > 0);
            }
            else if (commandId == CyCommandIDs.FilePrint ||
                commandId == CyCommandIDs.FilePrintPreview ||
                commandId == CyCommandIDs.PrintPageSetup)
            {
                return (m_control.DisplayedEditor != null && m_control.DisplayedEditor.CanPrint);
            }
            return base.IsValid(commandId);
        }

        private CyUndoStack<CyDWRUndoHelper> UndoStack
        {
            get { return m_undoStack; }
            set { m_undoStack = value; }
        }

        private void UndoClicked(object sender, CyCommandClickedEventArgs e)
        {
            UndoStack.Undo();
        }

        private void RedoClicked(object sender, CyCommandClickedEventArgs e)
        {
            UndoStack.Redo();
        }

        /// <summary>
        /// Returns false instead of calling the stack when it is empty, so automation can report an
        /// error rather than attempt an undo with nothing to undo.
        /// </summary>
        internal bool Undo()
        {
            if (UndoStack.UndoCount > 0)
            {
                UndoStack.Undo();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirror of Undo for the redo side of the stack.
        /// </summary>
        internal bool Redo()
        {
            if (UndoStack.RedoCount > 0)
            {
                UndoStack.Redo();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Falls back to ShortName when there is no canonical name. For example C:\proj\a.cydwr
        /// with a displayed resource named Clocks gives "C:\proj\a.cydwr [Clocks]".
        /// </summary>
        private string PrintDocumentName
        {
            get
            {
                string document = (String.IsNullOrEmpty(CanonicalName)) ? ShortName : CanonicalName;
                return String.Format("{0} [{1}]", document, m_control.DisplayedEditor.ResourceName);
            }
        }

        private void PrintClicked(object sender, CyCommandClickedEventArgs e)
        {
            m_control.DisplayedEditor.Print(PrintDocumentName);
        }

        private void PrintPreviewClicked(object sender, CyCommandClickedEventArgs e)
        {
            m_control.DisplayedEditor.PrintPreview(PrintDocumentName);
        }

        private void PrintPageSetupClicked(object sender, CyCommandClickedEventArgs e)
        {
            m_control.DisplayedEditor.PageSetup(PrintDocumentName);
        }

        /// <summary>
        /// Locations are grouped by namespace, keeping their order within each group; locations in
        /// namespaces A, B, A give A with the first and third and B with the second. Each group
        /// that has an editor switches the displayed tab in turn, so the tab left showing is the
        /// last matching group enumerated. Groups with no editor are skipped.
        /// </summary>
        public void GoToLocs(IList<CyDocLoc> locations)
        {
            //separate the locations by namespace
            CyDictionary<string, IList<CyDocLoc>> nsLocs = new CyDictionary<string, IList<CyDocLoc>>();
            foreach (CyDocLoc loc in locations)
            {
                if (!nsLocs.ContainsKey(loc.NameSpace))
                {
                    nsLocs.Add(loc.NameSpace, new List<CyDocLoc>());
                }

                nsLocs[loc.NameSpace].Add(loc);
            }

            foreach (KeyValuePair<string, IList<CyDocLoc>> entry in nsLocs)
            {
                //find the appropriate editor
                ICyResourceEditor editor = m_control.GetEditor(entry.Key);

                if (editor != null)
                {
                    //tab is controlled by editor
                    m_control.SetDisplayedEditor(editor.ResourceName);

                    //they will know what to do with the locations
                    editor.GoToLocs(entry.Value);
                }

                //else do not select that tab
            }
        }

        /// <summary>
        /// Only the beginning location's namespace selects the editor; the whole range is then
        /// passed to that editor.
        /// </summary>
        public void GoToLocRange(CyDocLoc begin, CyDocLoc end)
        {
            ICyResourceEditor editor = m_control.GetEditor(begin.NameSpace);

            if (editor != null)
            {
                //tab is controlled by editor
                m_control.SetDisplayedEditor(editor.ResourceName);

                //they will know what to do with the locations
                editor.GoToLocRange(begin, end);
            }
        }

        /// <summary>
        /// Uses the same grouping as GoToLocs but never changes the displayed tab; each matching
        /// editor only marks its own locations.
        /// </summary>
        public void ShowLocs(IList<CyDocLoc> locations)
        {
            //this editor does not implemnet this method... instead its editors do
            {
                CyDictionary<string, IList<CyDocLoc>> nsLocs = new CyDictionary<string, IList<CyDocLoc>>();
                foreach (CyDocLoc loc in locations)
                {
                    if (!nsLocs.ContainsKey(loc.NameSpace))
                    {
                        nsLocs.Add(loc.NameSpace, new List<CyDocLoc>());
                    }

                    nsLocs[loc.NameSpace].Add(loc);
                }

                foreach (KeyValuePair<string, IList<CyDocLoc>> entry in nsLocs)
                {
                    //find the appropriate editor
                    ICyResourceEditor editor = m_control.GetEditor(entry.Key);

                    if (editor != null)
                    {
                        //tab is controlled by editor
                        //they will know what to do with the locations
                        editor.ShowLocs(entry.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of ShowLocs, with the same grouping and the same rule of leaving the
        /// displayed tab unchanged.
        /// </summary>
        public void HideLocs(IList<CyDocLoc> locations)
        {
            //this editor does not implemnet this method... instead its editors do
            {
                CyDictionary<string, IList<CyDocLoc>> nsLocs = new CyDictionary<string, IList<CyDocLoc>>();
                foreach (CyDocLoc loc in locations)
                {
                    if (!nsLocs.ContainsKey(loc.NameSpace))
                    {
                        nsLocs.Add(loc.NameSpace, new List<CyDocLoc>());
                    }

                    nsLocs[loc.NameSpace].Add(loc);
                }

                foreach (KeyValuePair<string, IList<CyDocLoc>> entry in nsLocs)
                {
                    //find the appropriate editor
                    ICyResourceEditor editor = m_control.GetEditor(entry.Key);

                    if (editor != null)
                    {
                        //tab is controlled by editor
                        //they will know what to do with the locations
                        editor.HideLocs(entry.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Intentionally empty; nothing is cleared here.
        /// </summary>
        public void ClearSelections()
        {

        }

        /// <summary>
        /// True only while this document is selected in the framework and the given editor is the
        /// displayed one.
        /// </summary>
        public bool IsSelectedEditor(ICyResourceEditor editor)
        {
            return m_isSelectedDoc && ReferenceEquals(m_control.DisplayedEditor, editor);
        }

        /// <summary>
        /// Same test as IsSelectedEditor, but it uses keyboard focus within this window instead of
        /// document selection.
        /// </summary>
        public bool IsFocusedEditor(ICyResourceEditor editor)
        {
            return ContainsFocus && ReferenceEquals(m_control.DisplayedEditor, editor);
        }

        /// <summary>
        /// Acts only for the selected editor and only when it has toolbar links; it toggles the tab
        /// control's displayed toolbar, which may be null.
        /// </summary>
        public void HideToolbar(ICyResourceEditor editor)
        {
            if (IsSelectedEditor(editor) && editor.ToolbarLinksCount > 0)
            {
                CyToolBar tb = m_control.DisplayedToolbar;
                if (tb != null)
                {
                    tb.Visible = false;
                }
            }
        }

        public void DisplayToolbar(ICyResourceEditor editor)
        {
            if (IsSelectedEditor(editor) && editor.ToolbarLinksCount > 0)
            {
                CyToolBar tb = m_control.DisplayedToolbar;
                if (tb != null)
                {
                    tb.Visible = true;
                }
            }
        }
        /// <summary>
        /// Captures, at the moment an entry is pushed, the displayed tab's resource name and that
        /// editor's undo object. Undoing a modification restores both, so the user is returned to
        /// the tab where the change was made. The constructor requires a displayed editor.
        /// </summary>
        private class CyDWRUndoHelper : ICyUndoHelper
        {
            private CyDWRTabControl m_control;
            private string m_displayedResEditorName;
            private Object m_displayedResEditorUndoHelperObj;

            #region Constructors


            public CyDWRUndoHelper(CyDWRTabControl control)
            {
                m_control = control;
                m_displayedResEditorName = m_control.DisplayedEditor.ResourceName;
                m_displayedResEditorUndoHelperObj = m_control.DisplayedEditor.UndoHelperObj;
            }

            #endregion
            #region Interface ICyUndoHelper

            public void DoingUndoInsert()
            {
                // The insert, remove and session callbacks need no tab restoration and do nothing.
                ;
            }

            public void DoingUndoRemove()
            {
                ;
            }

            public void DoingUndoModify()
            {
                //set editor
                m_control.SetDisplayedEditor(m_displayedResEditorName);
                // Runs after SetDisplayedEditor, so the saved object goes to the restored editor
                // instead of whichever tab happened to be showing.
                m_control.DisplayedEditor.UndoHelperObj = m_displayedResEditorUndoHelperObj;
            }

            public void DoingUndoStartSession()
            {
                ;
            }

            public void DoingUndoStopSession()
            {
                ;
            }

            #endregion
        }
    }

    /// <summary>
    /// Automation view of a CyDWREditor that exposes resource categories and undo and redo as calls
    /// returning CyAutoErr.
    /// </summary>
    public class CyAutoDwrDoc : CyAutoFwkDoc, ICyAutoDwrDoc
    {
        public CyAutoDwrDoc(NorleNoFramework fwk, CyDWREditor dwrEditor)
            : base(fwk, dwrEditor)
        {
        }

        protected CyDWREditor GetDwrEditor()
        {
            // The as-cast yields null when the wrapped document is not a CyDWREditor.
            return GetDocument() as CyDWREditor;
        }

        protected CyDWRMgr GetDwrMgr()
        {
            return GetDwrEditor().DWRMgr;
        }
        /// <summary>
        /// Work runs inside SafeCall; the result goes through the local _model because C# does not
        /// allow an out parameter to be used inside a lambda. Categories not listed in the switch
        /// return an error and leave model at its default.
        /// </summary>
        public CyAutoErr GetCategory<T>(CyAutoDwrCategory type, out T model)
            where T : class, ICyAutoDwrCategory
        {
            T _model = default(T);

            var retVal = SafeCall(
                () =>
                {
                    switch (type)
                    {
                        case CyAutoDwrCategory.ClockingDesign:
                            return _getResourceModel<T>(GetDwrMgr(), type, CyResourceType.Clocking, out _model);
                        case CyAutoDwrCategory.Clocks:
                            return _getResourceModel<T>(GetDwrMgr(), type, CyResourceType.FastClock, out _model);
                        case CyAutoDwrCategory.ClocksUse:
                            return _getResourceModel<T>(GetDwrMgr(), type, CyResourceType.Miscellaneous, out _model);
                        case CyAutoDwrCategory.ClocksOutput:
                            return _getResourceModel<T>(GetDwrMgr(), type, CyResourceType.ExternalClock, out _model);
                        case CyAutoDwrCategory.ClocksInput:
                            return _getResourceModel<T>(GetDwrMgr(), type, CyResourceType.SystemClock, out _model);
                        case CyAutoDwrCategory.Bus:
                            return _getResourceModel<T>(GetDwrMgr(), type, CyResourceType.Bus, out _model);
                        case CyAutoDwrCategory.DMA:
                            return _getResourceModel<T>(GetDwrMgr(), type, CyResourceType.DMADepth, out _model);
                        case CyAutoDwrCategory.CapacitiveSense:
                            return _getResourceModel<T>(GetDwrMgr(), type, CyResourceType.CapacitiveSenseCSD, out _model);
                        case CyAutoDwrCategory.Power:
                            return
                                _getResourceModel<T>(GetDwrMgr(), type, CyResourceType.SimpleDevicePowerSettings,
                                    out _model);
                        case CyAutoDwrCategory.Interrupts:
                            return _getResourceModel<T>(GetDwrMgr(), type, CyResourceType.Interrupts, out _model);
                        default:
                            _model = default(T);
                            return
                                new CyAutoErr(
                                    "This method does not currently support models of type {0}.",
                                    typeof(T).ToString());
                    }

                }
            );
            model = _model;
            return retVal;
        }

        /// <summary>
        /// Fails at three points: the manager has no model for the resource type, the model builds
        /// no automation object, or that object is not of type T. For example, asking for a T that
        /// the built object does not implement makes the as-cast yield null and returns the
        /// invalid-cast error naming both the category and T.
        /// </summary>
        private static CyAutoErr _getResourceModel<T>(CyDWRMgr mgr, CyAutoDwrCategory autoResType, CyResourceType resType, out T model)
            where T : class, ICyAutoDwrCategory
        {
            ICyResourceModel trResourceModel = mgr.GetResourceModel(resType);
            if (trResourceModel == null)
            {
                model = default(T);
                return new CyAutoErr("No resource model exists of type {0}.", typeof(T).ToString());
            }

            ICyAutoDwrCategory res = trResourceModel.CreateAutoModel();

            if (res == null)
            {
                model = default(T);
                return new CyAutoErr("This method does not currently support models of type {0}.", typeof(T).ToString());
            }

            model = res as T;

            if (model == null)
            {
                return new CyAutoErr("Invalid cast. The {0} model cannot be cast to type {1}.",
                                            autoResType.ToString(), typeof(T).ToString());
            }
            return CyAutoErr.Ok;
        }
        /// <summary>
        /// Reports an error instead of failing when the undo stack is empty, using the editor's
        /// boolean Undo.
        /// </summary>
        public CyAutoErr Undo()
        {

            var retVal = SafeCall(
                () =>
                {
                    CyDWREditor dwrEd = GetDwrEditor();
                    if (!dwrEd.Undo())
                    {
                        return new CyAutoErr("There is no entry on the undo stack to undo.");
                    }
                    else
                    {
                        return CyAutoErr.Ok;
                    }

                }
            );
            return retVal;
        }
        /// <summary>
        /// Mirror of Undo, using the editor's boolean Redo and the redo stack.
        /// </summary>
        public CyAutoErr Redo()
        {
            var retVal = SafeCall(
                () =>
                {
                    CyDWREditor dwrEd = GetDwrEditor();
                    if (!dwrEd.Redo())
                    {
                        return new CyAutoErr("There is no entry on the redo stack to redo.");
                    }
                    else
                    {
                        return CyAutoErr.Ok;
                    }

                }
            );
            return retVal;
        }

        /// <summary>
        /// No text encoding is reported for this document.
        /// </summary>
        public override System.Text.Encoding FileEncoding { get { return null; } }
    }
}
