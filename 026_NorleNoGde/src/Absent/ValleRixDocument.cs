// Written from its callers (ValleRixEditor<,>, ValleRixSheetEditor<,>, ValleRixDocumentFactory<> and
// the schematic document that derives from it): the GDE's document, one model shown by one editor per
// sheet, with the undo stack the editors push on and the undo and redo of the Edit menu.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Containers;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using NorleNo.CyAutomation;
using NorleNo.Framework;

namespace NorleNo.Gde.Common
{
    /// <summary>Where a document shows a tab of its own beside its sheets' tabs.</summary>
    public enum CySpecialTabLocation
    {
        /// <summary>
        /// The only location there is: a document shows no tab beside its sheets' tabs, and
        /// SpecialTabLocation gives this by default.
        /// </summary>
        None,
    }

    /// <summary>
    /// Holds one model of type T and one editor for each of its sheets, keyed by the sheet object;
    /// exactly one editor at a time is the active one. Model, UndoStack and the active editor stay
    /// null until Load (through SetModel) runs. The undo, redo, print and undo-support members read
    /// the active editor without checking it.
    /// </summary>
    public abstract class ValleRixDocument<T> : ICyDocument, IValleRixDocument, IDrateZaupporter, ICyCommandTarget, IDisposable
        where T : CySsModel
    {
        /// <summary>
        /// Both command registrations and the unregistering in Dispose go through this framework,
        /// with the document as the target.
        /// </summary>
        protected readonly NorleNoFramework Framework;
        private readonly string m_mode;
        /// <summary>
        /// Filled only in SetModel, in the order SheetMgr.Sheets gives, and emptied only in
        /// RemoveModel. A sheet is found by reference, so another CySheet object with the same name
        /// finds nothing.
        /// </summary>
        private readonly Dictionary<CySheet, IValleRixSheetEditor> m_editors = new Dictionary<CySheet, IValleRixSheetEditor>();
        /// <summary>
        /// Null before the first SetActive and after RemoveModel; ICyCommandTarget.IsValid reports
        /// every command invalid while it is null.
        /// </summary>
        private IValleRixSheetEditor m_activeEditor;

        /// <summary>
        /// Only records settings and registers undo and redo; the model comes later through Load,
        /// so nothing here touches Model or UndoStack.
        /// </summary>
        protected ValleRixDocument(NorleNoFramework framework, string mode, string defaultSaveAsExt, string saveAsFilters, ICyShapePreferences shapePreference)
        {
            Framework = framework;
            m_mode = mode;
            DefaultSaveAsExt = defaultSaveAsExt;
            SaveAsFilters = saveAsFilters;
            ShapePreference = shapePreference;
            // Undo and redo of the model; an editor that edits text in place takes them itself
            // (WantsToHandleCmdInsteadOfParent) and the document then leaves them to it.
            framework.RegisterCommandHandler(CyCommandIDs.EditUndo, this, UndoClicked);
            // Both handlers act on whichever sheet editor is active when the command arrives, not
            // on a fixed one.
            framework.RegisterCommandHandler(CyCommandIDs.EditRedo, this, RedoClicked);
        }

        public string DefaultSaveAsExt { get; private set; }
        public string SaveAsFilters { get; private set; }
        public ICyShapePreferences ShapePreference { get; private set; }
        public T Model { get; private set; }
        public CyUndoStack<ValleRixUndoHelper> UndoStack { get; private set; }

        /// <summary>The editor of the sheet shown now.</summary>
        public IValleRixSheetEditor ActiveEditor
        {
            get { return m_activeEditor; }
        }

        /// <summary>The editors, one a sheet, in sheet order.</summary>
        public IEnumerable<IValleRixSheetEditor> Editors
        {
            get { return m_editors.Values; }
        }

        public bool IsEditorDisplayed(IValleRixSheetEditor editor)
        {
            // Compares references, so only the very editor object shown now counts; a null editor
            // is never displayed.
            return editor != null && ReferenceEquals(editor, m_activeEditor);
        }

        /// <summary>
        /// Called once per sheet from SetModel, after that sheet's canvas is set on the sheet and
        /// holds its shapes, so the new editor can find them through sheet.Canvas.
        /// </summary>
        protected abstract IValleRixSheetEditor CreateSheetEditor(CySheet sheet, T model);

        protected virtual void DestroySheetEditor(IValleRixSheetEditor editor)
        {
            // Default teardown: RemoveModel calls this for each editor before emptying the editor
            // table.
            editor.Dispose();
        }

        /// <summary>
        /// Takes the model: each sheet gets a canvas holding the shapes of its cartons and an editor;
        /// the first sheet's editor is shown.
        /// </summary>
        protected virtual void SetModel(T model)
        {
            // Model is set before the undo stack is built, and the stack is built from the same
            // model.
            Model = model;
            UndoStack = new CyUndoStack<ValleRixUndoHelper>(model);
            // A model with no sheets gets one, so the SetActive call at the end has a sheet at
            // index 0 to show.
            if (model.SheetMgr.Count == 0)
            {
                model.SheetMgr.Insert(new CySheet("Page 1"));
            }
            foreach (CySheet sheet in model.SheetMgr.Sheets)
            {
                // A new canvas for each sheet, docked to fill whatever control hosts it.
                NorleNoCanvas canvas = new NorleNoCanvas(Framework) { Dock = System.Windows.Forms.DockStyle.Fill };
                sheet.Canvas = canvas;
                // A sheet without a page gets an 1100 by 850 page whose inner rectangle keeps a
                // 25-unit margin on each side: 1100 - 2*25 = 1050 wide, 850 - 2*25 = 800 high.
                if (sheet.PageShape == null)
                {
                    sheet.PageShape = new CyGdePageShape(new RectangleF(0, 0, 1100, 850), new RectangleF(25, 25, 1050, 800));
                }
                // The page shape goes on the canvas's background layer, apart from the cartons'
                // own layers.
                canvas.Add(canvas.BackgroundLayer, sheet.PageShape);
                foreach (CyCarton carton in model.Cartons)
                {
                    // A carton joins only the canvas of its own sheet, and only when its shape is
                    // not on a canvas yet, so no shape is added twice; a carton whose Sheet is
                    // null matches no sheet and is left out.
                    if (ReferenceEquals(carton.Sheet, sheet) && carton.Shape != null && !carton.Shape.IsOnCanvas)
                    {
                        canvas.Add((int)carton.Layer, carton.Shape);
                    }
                }
                // The editor is made after its canvas is filled and is entered in the table before
                // InitializeSheetGraphics runs.
                IValleRixSheetEditor editor = CreateSheetEditor(sheet, model);
                m_editors.Add(sheet, editor);
                editor.InitializeSheetGraphics();
            }
            // The first sheet is shown with a null selection, which leaves selection untouched; on
            // this first call there is no previous editor to hide.
            SetActive(model.SheetMgr[0], null);
        }

        /// <summary>The document shows the model (its factory's call).</summary>
        internal void Load(T model)
        {
            // The factory's entry point: everything SetModel builds starts here.
            SetModel(model);
        }

        /// <summary>Drops the editors and the model.</summary>
        protected virtual void RemoveModel()
        {
            // Each editor is torn down through DestroySheetEditor before the table is cleared; the
            // undo stack is left as it is.
            foreach (IValleRixSheetEditor editor in m_editors.Values)
            {
                DestroySheetEditor(editor);
            }
            m_editors.Clear();
            m_activeEditor = null;
            // After this, CanonicalName and IsModified fall back to their no-model values.
            Model = null;
        }

        /// <summary>Shows the sheet's editor, with the shapes of the IDs selected.</summary>
        public void SetActive(CySheet sheet, List<string> selectedShapeIds)
        {
            IValleRixSheetEditor editor;
            // A null sheet, or one with no editor in the table, leaves the shown editor and the
            // selection unchanged.
            if (sheet == null || !m_editors.TryGetValue(sheet, out editor))
            {
                return;
            }
            // Hidden, Shown and OnActiveSheetChanged run only on a real switch; asking for the
            // shown sheet again only applies the selection.
            if (!ReferenceEquals(editor, m_activeEditor))
            {
                // Kept before the field is overwritten so OnActiveSheetChanged gets the old
                // editor; it is null on the first activation.
                IValleRixSheetEditor prevEditor = m_activeEditor;
                if (m_activeEditor != null)
                {
                    m_activeEditor.Hidden();
                }
                m_activeEditor = editor;
                editor.Shown();
                OnActiveSheetChanged(prevEditor, editor);
            }
            // Null means keep the current selection; any list, even an empty one, is passed on to
            // SetSelection.
            if (selectedShapeIds != null)
            {
                editor.SetSelection(selectedShapeIds);
            }
        }

        public List<string> GetSelectedShapeIds(CySheet sheet)
        {
            IValleRixSheetEditor editor;
            // A sheet with no editor gives null; a null sheet makes the dictionary lookup throw
            // ArgumentNullException.
            return m_editors.TryGetValue(sheet, out editor) ? editor.GetSelectedShapeIds() : null;
        }

        /// <summary>
        /// PreUndoRedo runs before the stack changes the model and PostUndoRedo after it, so the
        /// editor can prepare for and then take in the restored state.
        /// </summary>
        private void UndoClicked(object sender, CyCommandClickedEventArgs e)
        {
            m_activeEditor.PreUndoRedo();
            UndoStack.Undo();
            m_activeEditor.PostUndoRedo();
        }

        private void RedoClicked(object sender, CyCommandClickedEventArgs e)
        {
            m_activeEditor.PreUndoRedo();
            UndoStack.Redo();
            m_activeEditor.PostUndoRedo();
        }

        void ICyCommandTarget.Execute(EventHandler<CyCommandClickedEventArgs> handler, object sender, CyCommandClickedEventArgs e)
        {
            // Every registered handler runs directly on the caller's thread with the same sender
            // and arguments.
            handler(sender, e);
        }

        bool ICyCommandTarget.IsValid(CyCommandID commandId)
        {
            // Without a model or an active editor, or while the active editor claims the command
            // for itself, no command is valid here.
            if (Model == null || m_activeEditor == null || m_activeEditor.WantsToHandleCmdInsteadOfParent(commandId))
            {
                return false;
            }
            // Command IDs are compared by reference, so only the very objects registered in the
            // constructor match; any other command is reported invalid.
            if (ReferenceEquals(commandId, CyCommandIDs.EditUndo))
            {
                return UndoStack.CanUndo;
            }
            if (ReferenceEquals(commandId, CyCommandIDs.EditRedo))
            {
                return UndoStack.CanRedo;
            }
            return false;
        }

        /// <summary>Sets the document's properties from the bag, as one undo step.</summary>
        public void UpdateDocPropsAndUndoStack(CyPropBag docProps)
        {
            // The scope groups every push made inside it into one undo step, and PushModify runs
            // before Import so the step records the properties as they were before the change.
            using (ValleRixSessionScope.Create(UndoStack, m_activeEditor.UndoHelper))
            {
                UndoStack.PushModify(Model.DocProps, m_activeEditor.UndoHelper);
                Model.DocProps.Import(docProps);
            }
        }

        /// <summary>Sets a symbol's parameter definitions and enumeration types, as one undo step.</summary>
        public void UpdateParamDefsAndUndoStack(CyParamDefSet paramDefs, CyUndoVector<CySimpleEnumSet> types)
        {
            // Going through object lets the cast compile for any T; at run time it throws
            // InvalidCastException unless the model is a CySymbol.
            var symbol = (CySymbol)(object)Model;
            using (ValleRixSessionScope.Create(UndoStack, m_activeEditor.UndoHelper))
            {
                // Both snapshots are pushed before the new values are assigned, so one undo
                // restores the old definitions and types together.
                UndoStack.PushModify(symbol.ParamDefSet, m_activeEditor.UndoHelper);
                UndoStack.PushModify(symbol.UndoTypes, m_activeEditor.UndoHelper);
                symbol.ParamDefSet = paramDefs;
                symbol.UndoTypes = types;
            }
            // The modified flag is set after the undo scope has closed.
            Model.SetIsModifiedState(true);
        }

        /// <summary>Prints the shapes of a page, scaled to fit the printed page.</summary>
        public void PrintShapes(PrintPageEventArgs e, SizeF pageSize, PointF pageLocation, IEnumerable<CyShape> shapes)
        {
            Rectangle margins = e.MarginBounds;
            // The smaller ratio keeps the whole page inside the margins. For example, 800 by 1000
            // margins and an 1100 by 850 page give min(800/1100, 1000/850) = min(0.727, 1.176) =
            // 0.727.
            float scale = Math.Min(margins.Width / pageSize.Width, margins.Height / pageSize.Height);
            // GDI+ prepends each of these transforms, so a point is first shifted by
            // -pageLocation, then scaled, then moved to the margin corner. With pageLocation (25,
            // 25), world point (25, 25) lands exactly on (margins.Left, margins.Top).
            e.Graphics.TranslateTransform(margins.Left, margins.Top);
            e.Graphics.ScaleTransform(scale, scale);
            e.Graphics.TranslateTransform(-pageLocation.X, -pageLocation.Y);
            foreach (CyShape shape in shapes)
            {
                // Each shape draws within its largest display bounds, widened by ExpandForRefresh.
                shape.DrawTo(e.Graphics, CyGfxMethods.ExpandForRefresh(shape.MaxDisplayBounds));
            }
        }

        /// <summary>The world point under the mouse, shown in the status bar.</summary>
        public Point? StatusBarCoordinates { get; private set; }

        public void SetStatusBarCoordinates(Point worldPoint)
        {
            // Kept as a nullable value so ClearStatusBarCoordinates can show that no point is
            // under the mouse.
            StatusBarCoordinates = worldPoint;
        }

        public void ClearStatusBarCoordinates()
        {
            StatusBarCoordinates = null;
        }

        public void SetAsFocused()
        {
            // With no editor shown, nothing takes focus.
            if (m_activeEditor != null)
            {
                m_activeEditor.DisplayControl.Focus();
            }
        }

        #region IDrateZaupporter

        void IDrateZaupporter.StartingUndoableModify(CyShape shape)
        {
            // The shape's Tag must hold the CyCarton the shape belongs to; otherwise the cast
            // throws. The carton's undo object is snapshotted before the modify.
            UndoStack.PushModify(((CyCarton)shape.Tag).UndoObj, m_activeEditor.UndoHelper);
        }

        void IDrateZaupporter.StartingUndoableModify(ICyUndoObj undoObj)
        {
            UndoStack.PushModify(undoObj, m_activeEditor.UndoHelper);
        }

        /// <summary>
        /// Nothing is needed at the end: the snapshot pushed when the modify started already holds
        /// the state to go back to.
        /// </summary>
        void IDrateZaupporter.FinishedUndoableModify()
        {
        }

        IDisposable IDrateZaupporter.CreateUndoSessionScope()
        {
            // Gives GDE code the same one-step grouping that the document's own Update methods
            // use, tied to the active editor's undo helper.
            return ValleRixSessionScope.Create(UndoStack, m_activeEditor.UndoHelper);
        }

        bool IDrateZaupporter.IsInSession
        {
            get { return UndoStack.IsInSession; }
        }

        void IDrateZaupporter.PushRemove(ICyUndoObj undoObj)
        {
            // A removal is pushed as a Delete step carrying the model's modified flag from before
            // the change; an insert below is pushed the same way as a Do step.
            UndoStack.Push(CyUndoAction.Delete, undoObj, Model.IsModified, m_activeEditor.UndoHelper);
        }

        void IDrateZaupporter.PushInsert(ICyUndoObj undoObj)
        {
            UndoStack.Push(CyUndoAction.Do, undoObj, Model.IsModified, m_activeEditor.UndoHelper);
        }

        void IDrateZaupporter.PutAnnotationInEditMode(CyAnnotation annotation)
        {
            m_activeEditor.PutAnnotationInEditMode(annotation);
        }

        CySsModel IDrateZaupporter.Model
        {
            get { return Model; }
        }

        bool IDrateZaupporter.IsCommandValid(ICyGdeShape shape)
        {
            return m_activeEditor != null && m_activeEditor.IsCommandValid(shape);
        }

        void IDrateZaupporter.PublishNotices()
        {
            PublishNotices();
        }

        CyDocRestrictions IDrateZaupporter.GetRestrictions()
        {
            // No restriction ever applies to a document of this base type.
            return CyDocRestrictions.CY_RESTRICT_NONE;
        }

        void IDrateZaupporter.RestrictionsUpdated(bool clearCache)
        {
        }

        NorleNoFramework IDrateZaupporter.DesignerFramework
        {
            get { return Framework; }
        }

        bool IDrateZaupporter.AllowHyperLinkEditing
        {
            get { return true; }
        }

        #endregion

        #region ICyDocument

        /// <summary>
        /// The model's file name serves as the document's name; before Load both this and ShortName
        /// are null.
        /// </summary>
        public string CanonicalName { get { return Model == null ? null : Model.FileName; } }
        public string ShortName { get { return System.IO.Path.GetFileName(CanonicalName); } }
        public DateTime TimeStamp { get; private set; }
        /// <summary>
        /// False whenever there is no model.
        /// </summary>
        public bool IsModified { get { return Model != null && Model.IsModified; } }
        public bool IsReloadable { get { return false; } }
        public string Mode { get { return m_mode; } }
        public string TabText { get; set; }
        public virtual bool IsSaveAsMenuItemCurrentlyValid { get { return false; } }

        public void ReloadFile() { }

        /// <summary>Writes the model to its file.</summary>
        public void Save()
        {
            CyErr err;
            // Only a successful save clears the modified flag, stamps the local time and withdraws
            // the notices the save answers; on a false return nothing here changes.
            if (Model.Save(CanonicalName, true, out err))
            {
                Model.SetIsModifiedState(false);
                TimeStamp = DateTime.Now;
                PrugePostSaveNotices(Model);
            }
        }

        public bool ValidAsRecentFile() { return true; }
        public void SuspendMouseDownHandling() { }
        public void ResumeMouseDownHandling() { }
        /// <summary>The framework shows the active sheet's editor in its document area.</summary>
        public void ShowDoc(bool giveFocus)
        {
            // The framework is given the active editor's control; with no active editor it is
            // given nothing, though focus is still asked for.
            if (m_activeEditor != null)
            {
                Framework.ShowDocument(this, m_activeEditor.DisplayControl);
            }
            if (giveFocus)
            {
                SetAsFocused();
            }
        }
        /// <summary>
        /// Only the tab text changes; the model's file name, and so CanonicalName, stays the same.
        /// </summary>
        public void RenameDoc(string newName, bool canonical) { TabText = newName; }
        public CyAutoFwkSaveAsInfo GetSaveAsInfo() { return null; }
        public CyAutoFwkSaveAsInfo GetSaveAsInfo(string canonicalName) { return null; }
        public CyAutoErr SaveAs(CyAutoFwkSaveAsInfo info) { return null; }
        public void CloseDoc()
        {
            // The document is hidden first, then disposed, which unregisters its command handlers
            // and tears down the editors and model.
            Framework.HideDocument(this);
            Dispose();
        }
        public void RestrictionsUpdated(bool clearCache) { }
        public void OpenedInDocMgr() { }
        ICyAutoFwkDoc ICyDocument.CreateAutomationProxy() { return CreateAutomationProxy(); }

        /// <summary>The document's automation proxy; none for a plain GDE document.</summary>
        protected virtual ICyAutoFwkDoc CreateAutomationProxy() { return null; }

        #endregion

        #region What a kind of document adds

        /// <summary>The sheet whose editor is shown.</summary>
        public CySheet ActiveSheet
        {
            get
            {
                // Found by searching the table for the active editor; null when no editor is
                // active.
                foreach (KeyValuePair<CySheet, IValleRixSheetEditor> pair in m_editors)
                {
                    if (ReferenceEquals(pair.Value, m_activeEditor))
                    {
                        return pair.Key;
                    }
                }
                return null;
            }
        }

        /// <summary>The factory that makes documents of this kind.</summary>
        protected virtual ValleRixDocumentFactory<T> GetFactory() { return null; }

        protected virtual string SaveAsInitialDirectory { get { return string.Empty; } }
        protected virtual void OnBeforeFileNameChanged(T model) { }
        protected virtual void OnAfterFileNameChanged(T model) { }
        protected virtual void DocumentRenamed(T model, string oldCompName) { }

        /// <summary>After an edit of the document: its notices are checked again and published.</summary>
        protected virtual void PublishNotices() { }

        /// <summary>After a save: the notices the save answers are withdrawn.</summary>
        protected virtual void PrugePostSaveNotices(T model) { }

        protected virtual bool CanAddSheet { get { return false; } }
        protected virtual CySpecialTabLocation SpecialTabLocation { get { return CySpecialTabLocation.None; } }
        protected virtual string GetAddSheetDisplayName() { return "Page"; }
        protected virtual ICyAutoGdeSheet CreateAutomationSheetProxy(NorleNoFramework fwk, CySheet sheet, IValleRixSheetEditor editor) { return null; }

        /// <summary>The automation proxies of the sheets, in sheet order (a kind of document without them gives none).</summary>
        internal IEnumerable<ICyAutoGdeSheet> CreateAutomationSheetProxies(NorleNoFramework fwk)
        {
            // A null proxy is skipped, and the base CreateAutomationSheetProxy always returns
            // null, so a base document yields no proxies.
            foreach (KeyValuePair<CySheet, IValleRixSheetEditor> pair in m_editors)
            {
                ICyAutoGdeSheet proxy = CreateAutomationSheetProxy(fwk, pair.Key, pair.Value);
                if (proxy != null)
                {
                    yield return proxy;
                }
            }
        }
        protected virtual void OnSheetRenamed(CySheet sheet) { }
        protected virtual void OnSheetsReordered() { }
        protected virtual void OnActiveSheetChanged(IValleRixSheetEditor prevEditor, IValleRixSheetEditor editor) { }

        /// <summary>The preferences changed: each editor draws again.</summary>
        protected virtual void PerformUpdateFromPerferences()
        {
            foreach (IValleRixSheetEditor editor in m_editors.Values)
            {
                // Invalidate(true) also redraws the child controls of each editor's display
                // control.
                editor.DisplayControl.Invalidate(true);
            }
        }

        /// <summary>The shapes a location names ("shape" locations: by shape name), by sheet.</summary>
        protected IEnumerable<KeyValuePair<CySheet, List<CyShape>>> FindShapesForLocs(CyDocLoc loc)
        {
            // Runs lazily, sheet by sheet, matching carton shape names to loc.Item with an exact,
            // case-sensitive comparison; a sheet with no match is not yielded.
            foreach (CySheet sheet in m_editors.Keys)
            {
                List<CyShape> shapes = new List<CyShape>();
                foreach (CyCarton carton in Model.Cartons)
                {
                    if (ReferenceEquals(carton.Sheet, sheet) && carton.Shape != null && carton.ShapeName == loc.Item)
                    {
                        shapes.Add(carton.Shape);
                    }
                }
                if (shapes.Count > 0)
                {
                    yield return new KeyValuePair<CySheet, List<CyShape>>(sheet, shapes);
                }
            }
        }

        /// <summary>Shows the sheet of the first shape the locations name, with those shapes selected.</summary>
        protected virtual void GoToLocs(Dictionary<string, List<CyDocLoc>> locsByNamespace)
        {
            List<CyDocLoc> locs;
            // Only locations in the "shape" namespace are handled; with none of them present,
            // nothing changes.
            if (!locsByNamespace.TryGetValue("shape", out locs))
            {
                return;
            }
            foreach (CyDocLoc loc in locs)
            {
                // The first location that matches any shape picks the sheet. The selection passed
                // along is every "shape" location's Item, not only the ones on that sheet.
                foreach (KeyValuePair<CySheet, List<CyShape>> pair in FindShapesForLocs(loc))
                {
                    SetActive(pair.Key, locs.ConvertAll(l => l.Item));
                    return;
                }
            }
        }

        /// <summary>The shapes the locations name are selected (highlighted) or not.</summary>
        protected virtual void SetShapeHighlightState(IList<CyDocLoc> locations, bool showHighlight)
        {
            // When showHighlight is true, the matching shapes are added to each sheet canvas's
            // current selection.
            foreach (CyDocLoc loc in locations)
            {
                foreach (KeyValuePair<CySheet, List<CyShape>> pair in FindShapesForLocs(loc))
                {
                    if (showHighlight)
                    {
                        pair.Key.Canvas.SetSelectedItems(CySelectionTypes.ADD, pair.Value.ToArray());
                    }
                }
            }
        }
        #endregion

        protected virtual void Dispose(bool disposing)
        {
            // Handlers are unregistered before the model is removed, and only on an explicit
            // Dispose; Dispose(false) does nothing.
            if (disposing)
            {
                Framework.UnregisterAllCommandHandlers(this);
                RemoveModel();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because Dispose(true) has already done the teardown.
            GC.SuppressFinalize(this);
        }
    }
}
