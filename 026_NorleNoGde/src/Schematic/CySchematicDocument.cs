/*
 * Acts as the editing document for a schematic: it hooks the schematic model into application
 * services and keeps the on-screen styles and sheet properties in step with the model. When a
 * model is attached or detached, or its file name changes, the document registers or unregisters
 * it with the background elaborator plugin and posts or purges missing-font notices. After edits,
 * each instance's design rule checks are turned into notices under a private agent and published.
 * A settings listener restyles terminals, wires and sheet connectors when colour or size
 * preferences change. Sheet enable and disable run inside an undo session. CyAutoGdeParam exposes
 * one parameter to automation through a weak reference.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.GarreTec.Properties;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.CyAutomation;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using NorleNo.Framework;
using NorleNo.Gde.Common;
using NorleNo.Gde.Common.Properties;
using NorleNo.Gde.Tuner;

namespace NorleNo.Gde.Schematic
{
    /// <summary>
    /// This is the IU portion of the schematic document.  Encapsulates the presentation
    /// aspects of a schematic.
    /// </summary>
    public class CySchematicDocument : ValleRixDocument<CySchematic>, ICyComponentCatalogClient, ICySchematicDocument
    {
        #region Constructor
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="framework"></param>
        /// <param name="mode"></param>
        /// <param name="defaultSaveAsExt"></param>
        /// <param name="saveAsFilters"></param>
        public CySchematicDocument(NorleNoFramework framework, string mode, string defaultSaveAsExt, string saveAsFilters)
            : base(framework, mode, defaultSaveAsExt, saveAsFilters, GarreTecShapePreferences.ShapePreference)
        {
            // Subscribes for the document's whole lifetime. Dispose removes the handler again, and
            // the settings object is acquired from the application in both places.
            GarreTecSettings settings = CyApp.AquireSettings<GarreTecSettings>();
            settings.PropertyChanged += new PropertyChangedEventHandler(GarreTecSettings_PropertyChanged);
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // unhook from preferences
            if (disposing)
            {
                GarreTecSettings settings = CyApp.AquireSettings<GarreTecSettings>();
                // A fresh delegate still unsubscribes, because delegate equality compares target
                // and method.
                settings.PropertyChanged -= new PropertyChangedEventHandler(GarreTecSettings_PropertyChanged);
            }

            base.Dispose(disposing);
        }
        #endregion

        #region SetModel

        /// <summary>
        /// SetModel
        /// </summary>
        /// <param name="model"></param>
        protected override void SetModel(CySchematic model)
        {
            // A non-null SubstitutedFonts means fonts were replaced at load. The notice carries
            // ReplaceFont and is posted under MissingFontAgent, which is the agent RemoveModel and
            // PrugePostSaveNotices purge by.
            if (model.SubstitutedFonts != null)
            {
                gde.SchematicMissingFontFamily(
                    model.NoticeSet,
                    CySsModel.GetProjectId(model), // proj id
                    model.MissingFontAgent,
                    new CyDocLoc[0], // no particular object in schematic
                    model.SubstitutedFonts, model.ReplaceFont);
            }

            // The elaborator plugin may be absent. In that case the schematic is simply not
            // registered, and every later unregister is skipped the same way.
            CyBGElaborator elaborator = CyBGElaborator.GetAppPlugin();
            if (elaborator != null)
            {
                // Registration is keyed by file name, so OnBeforeFileNameChanged and
                // OnAfterFileNameChanged must re-key it whenever the name changes.
                elaborator.ElabSchMgr.RegisterSchematic(model.FileName, model);
            }

            base.SetModel(model);
        }
        #endregion

        #region RemoveModel

        /// <summary>
        /// RemoveModel
        /// </summary>
        protected override void RemoveModel()
        {
            // Model is read for the purge and the unregister, so both steps run before the base
            // call.
            Model.NoticeSet.Purge(null, Model.MissingFontAgent);

            CyBGElaborator elaborator = CyBGElaborator.GetAppPlugin();
            if (elaborator != null)
            {
                elaborator.ElabSchMgr.UnRegisterSchematic(Model.FileName, Model);
            }
            
            base.RemoveModel();
        }

        #endregion
        
        #region Create/Destroy SheetEditor

        /// <summary>
        /// CreateSheetEditor
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        protected override IValleRixSheetEditor CreateSheetEditor(CySheet sheet, CySchematic model)
        {
            // Each sheet gets its own editor, bound to the model's project, the framework, that
            // sheet and this document.
            IValleRixSheetEditor editor = new CySchematicEditor(model.Project.Project, Framework, sheet, this);
            return editor;
        }
        /// <summary>
        /// DestroySheetEditor
        /// </summary>
        /// <param name="editor"></param>
        protected override void DestroySheetEditor(IValleRixSheetEditor editor)
        {
            editor.Dispose();
        }
        #endregion

        #region VirtualOverridesOfGenericGde

        /// <summary>
        /// SaveAsInitialDirectory
        /// </summary>
        protected override string SaveAsInitialDirectory
        {
            get
            {
                // An empty string is returned here rather than a directory.
                return string.Empty;
            }
        }
        /// <summary>
        /// OnBeforeFileNameChanged
        /// </summary>
        /// <param name="schematic"></param>
        protected override void OnBeforeFileNameChanged(CySchematic schematic)
        {
            // unreg schematic with elaborator
            CyBGElaborator elaborator = CyBGElaborator.GetAppPlugin();
            // Unregisters under the old name before the change. OnAfterFileNameChanged registers
            // again under the new name, so the elaborator never holds a stale key.
            if (elaborator != null)
            {
                elaborator.ElabSchMgr.UnRegisterSchematic(schematic.FileName, schematic);
            }
        }

        /// <summary>
        /// OnAfterFileNameChanged
        /// </summary>
        /// <param name="schematic"></param>
        protected override void OnAfterFileNameChanged(CySchematic schematic)
        {
            // re-reg schematic with elaborator
            CyBGElaborator elaborator = CyBGElaborator.GetAppPlugin();
            if (elaborator != null)
            {
                elaborator.ElabSchMgr.RegisterSchematic(schematic.FileName, schematic);
            }
        }

        /// <summary>The agent of the notices of the instances' design rule checks.</summary>
        private readonly object m_drcAgent = new object();

        /// <summary>
        /// After an edit: the design rule checks of the instances' customizers replace those of the
        /// last check among the schematic's notices, which are published.
        /// </summary>
        protected override void PublishNotices()
        {
            // Drops every DRC notice from the previous pass first, so a check that no longer fails
            // does not linger.
            Model.NoticeSet.Purge(null, m_drcAgent);
            // One bind context is built per pass and shared by all instances' checks.
            CyEditorInstBindContext bindContext = new CyEditorInstBindContext(Model);
            foreach (CyInst inst in Model.Insts)
            {
                foreach (CyDRCInfo_v1 drc in inst.GetDRCs(bindContext))
                {
                    // The first text is prefixed with the instance's user-given name, while the
                    // second is the bare message. The type maps Error to ERROR and Warning to
                    // WARNING, and any other type falls through to INFORMATION.
                    CyApp.CurrentMsgMgr.ShowNotice(Model.NoticeSet, CySsModel.GetProjectId(Model), "sdb", "D0002",
                        inst.GetUserGivenName() + ": " + drc.Message, drc.Message, new CyDocLoc[0], m_drcAgent, CyStsMsgLevel.LEVEL_0,
                        drc.Type == CyDRCInfo_v1.CyDRCType_v1.Error ? CyStsMsgType.ERROR : drc.Type == CyDRCInfo_v1.CyDRCType_v1.Warning ? CyStsMsgType.WARNING : CyStsMsgType.INFORMATION);
                }
            }
            // Nothing reaches listeners until this publish, after both the purge and all the
            // additions.
            Model.NoticeSet.Publish(CyStsMsgNoticeReason.GDE);
        }

        /// <summary>
        /// PrugePostSaveNotices
        /// </summary>
        protected override void PrugePostSaveNotices(CySchematic schematic)
        {
            // Only the missing-font notices are removed after a save. DRC notices under m_drcAgent
            // stay.
            schematic.NoticeSet.Purge(null, schematic.MissingFontAgent);    
        }

        /// <summary>
        /// CanAddSheet
        /// </summary>
        protected override bool CanAddSheet
        {
            get { return true; }
        }

        /// <summary>
        /// SpecialTabLocation
        /// </summary>
        protected override CySpecialTabLocation SpecialTabLocation
        {
            get { return CySpecialTabLocation.None; }
        }

        /// <summary>
        /// DocumentRenamed
        /// </summary>
        /// <param name="oldCompName"></param>
        protected override void DocumentRenamed(CySchematic model, string oldCompName)
        {
            // Raises a NAME event for the project's marker with the old component name, an empty
            // string and false.
            CyApp.GetCurrentApp().RfrMgr.RaiseEvent(
                CyRfrMgrAction.NAME,
                model.Project.Project.GetAsMarker(),
                oldCompName,
                string.Empty,
                false);
        }

        #endregion
        
        #region GetFactory

        /// <summary>
        /// GetFactory
        /// </summary>
        /// <returns></returns>
        protected override ValleRixDocumentFactory<CySchematic> GetFactory()
        {
            return ValleRixPlugin.GetAppPlugin().SchematicFactory;
        }
        #endregion

        #region Preferences

        protected override void PerformUpdateFromPerferences()
        {
            // Solder dots are recomputed on the model before the base preference update runs.
            Model.UpdateSolderDots();
            base.PerformUpdateFromPerferences();
        }
        #endregion

        #region Touch

        /// <summary>
        /// IsSaveAsMenuItemCurrentlyValid
        /// </summary>
        public override bool IsSaveAsMenuItemCurrentlyValid
        {
            // Always false, so the Save As menu item is never valid for this document.
            get { return false; }
        }
        #endregion

        #region Add Sheet

        protected override string GetAddSheetDisplayName()
        {
            return ValleRixResource.SchematicString;
        }
        #endregion

        #region Automation

        protected override ICyAutoGdeSheet CreateAutomationSheetProxy(NorleNoFramework fwk, CySheet sheet, IValleRixSheetEditor editor)
        {
            // The editor is cast with as, so any editor that is not a CySchematicEditor reaches
            // the proxy as null.
            ICyAutoGdeSheet value = new CyAutoGdeSchematicSheet(fwk, sheet, editor as CySchematicEditor);
            return value;
        }
        #endregion

        #region Preferences hooks

        private void GarreTecSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CySchematic schematic = Model;

            // The first group covers terminal colours, terminal contact settings and three wire
            // properties. WireDotSize, AnalogWireColor and DigitalWireColor also appear in the
            // second test, so a change to any of them restyles terminals and then wires and sheet
            // connectors. A change to WireSize alone runs only the second block. Any property
            // named in neither list does nothing.
            if (e.PropertyName == "SchematicAnalogTerminalColor" ||
                e.PropertyName == "SchematicDigitalTerminalColor" ||
                e.PropertyName == "SchematicAnnotationTerminalColor" ||

                e.PropertyName == "SymbolAnalogTerminalColor" ||
                e.PropertyName == "SymbolDigitalTerminalColor" ||
                e.PropertyName == "SymbolAnnotationTerminalColor" ||

                e.PropertyName == "TerminalContactColor" ||
                e.PropertyName == "TerminalContactSize" ||
                e.PropertyName == "WireDotSize" ||
                e.PropertyName == "AnalogWireColor" ||
                e.PropertyName == "DigitalWireColor" ||
                e.PropertyName == "AnnotationWireColor")
            {
                // Top-level schematic terminals are handled first, then the terminals on every
                // instance.
                foreach (CySchematicTerminal term in schematic.Terminals)
                {
                    term.TermShape.SetupStyles();
                }
                
                foreach (CyInst inst in schematic.Insts)
                {
                    foreach (CyInstTerminal insttTerm in inst.Terminals)
                    {
                        insttTerm.TermShape.SetupStyles();
                    }
                }
            }
            if (e.PropertyName == "WireBusSize" ||
                e.PropertyName == "WireSize" ||
                e.PropertyName == "WireDotSize" ||
                e.PropertyName == "DigitalWireColor" ||
                e.PropertyName == "AnalogWireColor")
            {
                // Wires and sheet connectors are restyled together, since both depend on wire
                // width and colour.
                foreach (CyWire wire in schematic.Wires)
                {
                    wire.SetupStyles();
                }

                foreach (CySheetConn sheetConn in schematic.SheetConns)
                {
                    sheetConn.SheetConnShape.SetupStyles();
                }
            }
        }
        #endregion

        #region ICyCompCatalogClientMembers

        CyInstBindContext ICyComponentCatalogClient.CreateBindContext()
        {
            // Creates a new context over the current model on each call. Nothing is cached.
            return new CyEditorInstBindContext(Model);
        }
        #endregion

        #region Schematic Accessors

        CySchematic ICySchematicDocument.Schematic
        {
            get
            {
                return Model;
            }
        }

        #endregion

        #region Override Callbaks

        protected override void OnSheetRenamed(CySheet sheet)
        {
            // Only the page name depends on the sheet's name, so the page number is left alone.
            UpdateDocProp_ActiveSheetName(sheet);
            
            base.OnSheetRenamed(sheet);
        }
        
        protected override void OnActiveSheetChanged(IValleRixSheetEditor prevEditor, IValleRixSheetEditor editor)
        {
            CySheet sheet = ActiveSheet;
            // With no editor there is no active sheet to show, so the page properties keep their
            // previous values.
            if (editor != null)
            {
                UpdateDocProp_ActiveSheetName(sheet);
                UpdateDocProp_ActiveSheetNumber(sheet);
            }

            base.OnActiveSheetChanged(prevEditor, editor);
        }
        
        protected override void OnSheetsReordered()
        {
            CySheet sheet = ActiveSheet;
            if (sheet != null)
            {
                // Reordering changes the index but not the name, so only the page number is
                // refreshed.
                UpdateDocProp_ActiveSheetNumber(sheet);
            }

            base.OnSheetsReordered();
        }

        private void UpdateDocProp_ActiveSheetName(CySheet sheet)
        {
            // The lookup result is used without a null check, so the schematic's DocProps must
            // define Doc.PageName.
            ICyDocProp prop = Model.DocProps.Lookup("Doc.PageName");
            prop.Value = sheet.Name;
        }

        private void UpdateDocProp_ActiveSheetNumber(CySheet sheet)
        {
            ICyDocProp prop = Model.DocProps.Lookup("Doc.PageNumber");
            // The page number is one-based. For example, SheetIndex 0 shows as page 1 and
            // SheetIndex 2 as page 3.
            prop.Value = sheet.SheetIndex + 1;
        }
        
        /// <summary>
        /// Scroll to the shape in the schematic given a list of DocLocs.
        /// This function reconciles the shapes found with DocLocs that
        /// do not correspond to any shapes in the given schematic.
        /// </summary>
        /// <param name="locsByNamespace"></param>
        protected override void GoToLocs(Dictionary<string, List<CyDocLoc>> locsByNamespace)
        {
            List<CyDocLoc> locs;
            // Only the "shape" namespace is examined here. Other namespaces pass through untouched
            // in the copy made below.
            locsByNamespace.TryGetValue("shape", out locs);

            List<CyDocLoc> shapeWorklist = new List<CyDocLoc>();
            if (locs != null && locs.Count > 0)
            {
                foreach (CyDocLoc loc in locs)
                {
                    bool useDocLoc = false;
                    // A location is added once for each sheet entry that FindShapesForLocs returns
                    // for it. A location matching no shape in this schematic is left out of the
                    // worklist.
                    foreach (KeyValuePair<CySheet, List<CyShape>> kvp in FindShapesForLocs(loc))
                    {
                        List<CyShape> shapes = kvp.Value;
                        foreach (CyShape shape in shapes)
                        {
                            CyShape topMostShape = shape;
                            while (topMostShape.Parent != null)
                            {
                                topMostShape = topMostShape.Parent;
                            }
                        }

                        if (!useDocLoc)
                        {
                            shapeWorklist.Add(loc);
                        }
                    }
                }
            }

            // If no shape location matched, the base is not called at all, so locations in other
            // namespaces are not navigated either.
            if (shapeWorklist.Count > 0)
            {
                // Copies the caller's dictionary, so the caller's "shape" list is not replaced.
                Dictionary<string, List<CyDocLoc>> dict = new Dictionary<string, List<CyDocLoc>>(locsByNamespace);
                dict["shape"] = shapeWorklist;
                base.GoToLocs(dict);
            }
        }

        protected override void SetShapeHighlightState(IList<CyDocLoc> locations, bool showHighlight)
        {
            List<CyDocLoc> hilightWorklist = new List<CyDocLoc>();
            foreach (CyDocLoc loc in locations)
            {
                // Locations in other namespaces are dropped and never reach the base highlight
                // call.
                if (loc.NameSpace == "shape")
                {
                    // match shape to a shape in the schematic
                    foreach (KeyValuePair<CySheet, List<CyShape>> kvp in FindShapesForLocs(loc))
                    {
                        List<CyShape> shapes = kvp.Value;
                        foreach (CyShape shape in shapes)
                        {
                            CyShape topMostShape = shape;
                            while (topMostShape.Parent != null)
                            {
                                topMostShape = topMostShape.Parent;
                            }
                        }

                        // add docloc to worklist
                        hilightWorklist.Add(loc);
                    }
                }
            }

            // Skipped when nothing matched. The base highlight call never receives an empty list
            // from here.
            if (hilightWorklist.Count > 0)
            {
                base.SetShapeHighlightState(hilightWorklist, showHighlight);
            }
        }
        #endregion

        #region Sheet Enable/Disable

        internal void DisableSheet(ValleRixUndoHelper helper, CySheet sheet)
        {
            // The undo record is pushed before the sheet is disabled, all inside one session
            // scope, so undo sees a single operation.
            using (ValleRixSessionScope.Create(UndoStack, null))
            {
                UndoStack.Push(CyUndoAction.DO,
                               new CySheetUndoInfo(sheet.Name, CySheetUndoInfo.OperationType.Disable),
                               helper);
                sheet.DisableSheet();
            }
        }

        internal void EnableSheet(ValleRixUndoHelper helper, CySheet sheet)
        {
            // The dialog object computes the conflicts when it is constructed. It is disposed
            // whether or not it was shown.
            using (var dialog = new CyMergeDisabled(Model, sheet))
            {
                // Soft or hard conflicts need the user's decision. Cancelling leaves the sheet
                // disabled and pushes no undo record.
                if (dialog.SoftConflictsExist || dialog.HardConflictsExist)
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        PerformSheetEnable(helper, sheet, dialog.Renames);
                    }
                }
                else if (dialog.SilentRenamesExist)
                {
                    // Renames that need no decision are applied without showing the dialog.
                    PerformSheetEnable(helper, sheet, dialog.Renames);
                }
                else
                {
                    PerformSheetEnable(helper, sheet, new CyMergeInfo[] { });
                }
            }
        }

        private void PerformSheetEnable(ValleRixUndoHelper helper, 
                                        CySheet sheet, 
                                        IEnumerable<CyMergeInfo> mergeInfos)
        {
            using (ValleRixSessionScope.Create(UndoStack, null))
            {
                // The Enable undo record goes on the stack before any rename, inside the same
                // session as the renames and the enable.
                UndoStack.Push(CyUndoAction.DO,
                               new CySheetUndoInfo(sheet.Name, CySheetUndoInfo.OperationType.Enable),
                               helper);
                foreach (CyMergeInfo mergeInfo in mergeInfos)
                {
                    // Each conflicting item is renamed before EnableSheet, so the sheet's contents
                    // merge without name clashes.
                    mergeInfo.Item.ApplyMergeInfo(mergeInfo.NewName);
                }
                sheet.EnableSheet();
            }
        }

        #endregion

        #region Extensions

        protected override ICyAutoFwkDoc CreateAutomationProxy()
        {
            return new CyAutoGdeSchematicDoc(Framework, this);
        }


        #endregion
    }

    /// <summary>
    /// CyAutoGdeParam
    /// </summary>
    public class CyAutoGdeParam : CyAutoBase, ICyAutoGdeParam
    {
        /// <summary>
        /// CyAutoGdeParam
        /// </summary>
        /// <param name="p"></param>
        public CyAutoGdeParam(CyParam p)
        {
            // Holds the parameter only weakly. Once it is collected, GetParam fails with the
            // message below instead of keeping it alive.
            m_p = new WeakReference(p);
        }

        /// <summary>
        /// GetParam
        /// </summary>
        /// <returns></returns>
        private CyParam GetParam()
        {
            return Strong<CyParam>(m_p, "This parameter is not available.");
        }

        /// <summary>
        /// ParamName
        /// </summary>
        public string ParamName
        {
            get
            {
                // Every getter resolves the weak reference again on each call.
                return SafeCallCustom<string>(() =>
                {
                    return GetParam().CanonicalName;
                });
            }
        }

        /// <summary>
        /// Expression
        /// </summary>
        public string Expression
        {
            get 
            {
                return SafeCallCustom<string>(() =>
                {
                    return GetParam().Expression;
                });
            }
        }

        /// <summary>
        /// GetValue
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public CyAutoErr GetValue<T>(out T value)
        {
            // If the lambda does not reach the assignment, for example when the weak reference or
            // the cast fails, the out value stays default(T).
            T _value = default(T);
            CyAutoErr err = SafeCall(() =>
            {
                CyParam p = GetParam();
                // For C# automation we should return the native .NET type,
                // not only the primitive type expected from COM
                _value = (T)p.ValueAsObject;
                return CyAutoErr.Ok;
            });
            value = _value;
            return err;
        }

        /// <summary>
        /// weak ref to param
        /// </summary>
        private WeakReference m_p;
    }
}
