/*****************************************************************************
CySchematicEditor.cs

  This file is formatted to be displayed with 120 width and 4-char tabs
  This file is formatted to display with 8-character tabs
******************************************************************************/

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Framework;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Gde.Common;
using NorleNo.Gde.Common.Properties;
using NorleNo.Gde.Tuner;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Tuner;


namespace NorleNo.Gde.Schematic
{
    /// <summary>
    /// Schematic editor bound to CySchematicDocument and CySchematic. Its instance members enable
    /// and disable one sheet, and its static helpers place dropped instances, apply tuner
    /// parameters, and open example projects, datasheets and web pages.
    /// </summary>
    public class CySchematicEditor : CySchematicEditor<CySchematicDocument, CySchematic>
    {
        public CySchematicEditor(LanlaToProject project, NorleNoFramework framework, CySheet sheet,
            CySchematicDocument parent)
            : base(project, framework, sheet, parent, false)
        {
        }

        #region Enable Disable Sheet Support

        public override void EnableSheet()
        {
            // The parent document does the work, given this editor's undo helper and its sheet.
            Parent.EnableSheet(UndoHelper, Sheet);
        }

        public override void DisableSheet()
        {
            // A text edit still in progress is committed first, so the typed text is not dropped
            // when the sheet is disabled.
            if (InteractionMode == CyInteractionMode.EditingTextShape)
            {
                AttemptCommitTextEdit();
            }

            // The mode is reset to Ready before the parent disables the sheet, so no interaction
            // mode stays active on it.
            InteractionMode = CyInteractionMode.Ready;
            Parent.DisableSheet(UndoHelper, Sheet);
        }

        /// <summary>
        /// Returning true tells callers that EnableSheet and DisableSheet are implemented here.
        /// </summary>
        public override bool SupportsEnableDisableSheet
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Instance Placement Support

        /// <summary>
        /// Called by AddInst after the dropped shape is positioned: it applies the instance styles
        /// and then makes the shape editable.
        /// </summary>
        private static void SetupInstShape(CyInstShape shape)
        {
            //Note : show alias will be set in the following function.
            CyInstShape.SetupStyles(shape);
            shape.Editable = true;
        }

        /// <summary>
        /// Chooses how AddInst uses the grid-snapped drop point: as the shape's location, or as the
        /// target for the top-left corner of its edit bounds.
        /// </summary>
        public enum CyInstPlacementType
        {
            SetLocationTo,
            SetTopLeftCornerTo
        }

        /// <summary>
        /// Opens the parameter editor for inst and brackets the edit with StartingUndoableModify
        /// and FinishedUndoableModify. An undo session of its own is opened only when
        /// handleUndoSession is true; AddInst passes false because it already holds a session.
        /// </summary>
        public static void LaunchInstParamEditor(CyInst inst, bool handleUndoSession,
            ICyParamEditHook_v1 customizer,
            IDrateZaupporter supporter,
            CyEditorInstBindContext bindContext,
            NorleNoFramework framework)
        {
            // Shared by both delegates: onStart sets it and onEnd disposes it, so the session
            // spans the whole edit.
            IDisposable scope = null;

            MethodInvoker onStart = delegate
            {
                if (handleUndoSession)
                {
                    scope = supporter.CreateUndoSessionScope();
                }

                supporter.StartingUndoableModify(inst);
            };

            // The modify is finished before the session is closed, and notices are published only
            // after both.
            MethodInvoker onEnd = delegate
            {
                supporter.FinishedUndoableModify();
                if (scope != null)
                {
                    scope.Dispose();
                }
                supporter.PublishNotices();
            };

            CyInst.LaunchInstParamEditor(inst, bindContext, framework, customizer, onStart, onEnd);
        }

        /// <summary>
        /// A null symbol always passes. Example: if the model's component is "X", the symbol's is
        /// "X" and canDropSelf is false, an error is returned; with canDropSelf true it is Ok.
        /// </summary>
        public static CyErr CanDropComponent(CySchematic model, CySymbol symbol,
            bool canDropSelf)
        {
            // See if symbol is the model (self placement)
            if (canDropSelf == false && symbol != null && symbol.CompName == model.CompName)
            {
                return new CyErr("Cannot instantiate a component inside its own implementation.");
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Drops inst into model at worldPt. It checks for self placement, asks for confirmation
        /// when the component has no implementation, inserts and snaps the instance, records the
        /// insert for undo, and may open the parameter editor, all inside one undo session.
        /// </summary>
        public static CyErr AddInst(CyInst inst, CySchematic model, CySymbol symbol, 
            string compCatalogPlacement,
            PointF worldPt, CyInstPlacementType placementType, bool canDropSelf, IDrateZaupporter supporter, 
            CyCanvas canvas, CyEditorInstBindContext bindContext, NorleNoFramework framework)
        {
            CyErr errRtn = CanDropComponent(model, symbol, canDropSelf);
            if (errRtn.IsNotOk)
            {
                return errRtn;
            }

            using (IDisposable scope = supporter.CreateUndoSessionScope())
            {
                CyComponentMaster master = model.Project.Library.GetComponentMaster(symbol.CompName,
                    model.Project.GetSelector(model.FileName));

                // Annotations skip this check. If the user cancels, the call returns the still-Ok
                // result from CanDropComponent and nothing is inserted.
                if (!symbol.IsAnnotation && !master.HasImplementationRep())
                {
                    CyStsMsgDisp.CyDialogResult rslt = gde.ConfirmComponentDrop(CyApp.CurrentMsgMgr, symbol.CompName);

                    if (rslt == CyStsMsgDisp.CyDialogResult.CANCEL)
                    {
                        return errRtn;
                    }
                }

                // Rendering and scroll updates are suspended while the instance is inserted, moved
                // and pushed to undo. They are resumed together before focus returns to the
                // canvas.
                canvas.SuspendRendering();
                canvas.SuspendScrollUpdate = true;
                canvas.ClearSelectedItems();

                #region Add to Model

                // Positioning and the undo push happen whatever this result is; only the parameter
                // editor below depends on it.
                errRtn = model.InsertInst(inst);

                #endregion

                #region Find Nearest Grid Point for Placement

                PointF newLoc = CyGfxMethods.GetNearestGridPoint(6, worldPt);

                switch (placementType)
                {
                case CyInstPlacementType.SetLocationTo:
                    inst.Shape.MoveTo(newLoc);
                    break;
                // The shape moves by the difference between the snapped target and its own snapped
                // top-left corner. Example: a target of (60,30) and a corner that snaps to (12,18)
                // give a move of (48,12).
                case CyInstPlacementType.SetTopLeftCornerTo:
                    PointF currentTopLeftPoint = CyGfxMethods.GetNearestGridPoint(6,
                        inst.Shape.EditBounds.Location);
                    PointF delta = CyShape.PointSubtract(newLoc, currentTopLeftPoint);
                    inst.Shape.MoveBy(delta.X, delta.Y);
                    break;
                // Any other value falls back to setting the location.
                default:
                    inst.Shape.MoveTo(newLoc);
                    break;
                }

                #endregion

                SetupInstShape(inst.Shape);

                // The insert is pushed only after the shape has been positioned and styled.
                supporter.PushInsert(inst);

                canvas.SuspendScrollUpdate = false;
                canvas.ResumeRendering();

                ((Control)canvas).Focus();

                // Exceptions from the customizer lookup or the parameter editor are caught and
                // ignored; the instance stays placed and the last errRtn is returned.
                try
                {
                    if (errRtn.IsOk)
                    {
                        CyInstCustomizerProvider customizerProvider = new CyInstCustomizerProvider();

                        // errRtn is overwritten here, so a failed customizer lookup becomes
                        // AddInst's result even though the instance was placed.
                        errRtn = inst.GetCustomizerProvider(bindContext, ref customizerProvider);
                        ICyParamEditHook_v1 paramEditHook = customizerProvider.GetParamEditHook_v1();
                        // The editor opens only when the provider gives a hook and that hook asks
                        // for editing on drop.
                        if (errRtn.IsOk && paramEditHook != null &&
                            paramEditHook.EditParamsOnDrop == true)
                        {
                            LaunchInstParamEditor(inst, false, paramEditHook, supporter, bindContext, framework);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return errRtn;
        }

        #endregion

        #region Tuner Extension Support

        /// <summary>
        /// Applies tuner parameters to instance instId in the schematic at editorPath. It first
        /// moves to the UI thread and opens the file if needed, then replaces the parameters inside
        /// an undo session and refreshes the schematic.
        /// </summary>
        private static void CommitTunerParams(string instId, string editorPath, CyTunerParams_v1 newParameters)
        {
            CyApp app = CyApp.GetCurrentApp();
            // Without the application or its form, the user is shown a message and the parameters
            // are dropped.
            if (app == null || app.AppForm == null)
            {
                MessageBox.Show(ValleRixResource.TunerCannotSave);
                return;
            }

            // Queues the same call on the UI thread and returns at once; the queued call finds
            // InvokeRequired false and carries on.
            if (app.InvokeRequired)
            {
                app.BeginInvoke(new Action<string, string, CyTunerParams_v1>(CommitTunerParams), instId, editorPath, newParameters);
                return;
            }

            CyErr err;

            ICyDocument doc;
            CyDocumentManager docMgr = NorleNoFramework.MainFramework.DocumentManager;
            docMgr.TryGetDocument(editorPath, out doc);
            // If the file is not open it is opened. An open error is reported but the lookup is
            // still retried; if doc stays null, the cast below yields null and nothing is changed.
            if (doc == null)
            {
                docMgr.OpenFile(editorPath, out err);
                if (err.IsNotOk)
                {
                    gde.ErrorOpeningFile(CyApp.CurrentMsgMgr, editorPath, err.Message);
                }

                docMgr.TryGetDocument(editorPath, out doc);
            }

            // Nothing happens if the document is not a schematic or if no instance has that GUID.
            CySchematicDocument schmDoc = doc as CySchematicDocument;
            if (schmDoc != null)
            {
                CySchematic schm = schmDoc.Model;
                CyInst inst = schm.GetInstByGuid(instId);
                if (inst != null)
                {
                    using (ValleRixSessionScope scope = ValleRixSessionScope.Create(schmDoc.UndoStack,
                        schmDoc.ActiveEditor.UndoHelper))
                    {
                        // The modify is pushed before the parameters change, so undo can bring
                        // back the earlier values.
                        schmDoc.UndoStack.PushModify(inst, schmDoc.ActiveEditor.UndoHelper);

                        CyParamSet set = new CyParamSet();
                        // The new values are imported against the master's parameter definitions
                        // and the instance's user-given name.
                        set.Import(newParameters, inst.SharedMaster.ParamDefSet, inst.GetUserGivenName());

                        CyEditorInstBindContext bindContext = new CyEditorInstBindContext(inst.Host);
                        inst.pvt_SetParams(set, bindContext, true);
                        // The schematic and its connectivity are refreshed inside the same undo
                        // session as the parameter change.
                        schm.MakeAllUpToDate(schmDoc);
                        schm.MakeConnUpToDate();
                    }
                }
            }
        }

        #endregion

        #region Example Projects

        /// <summary>
        /// Does nothing when the application is not graphical or inst is null. Otherwise it passes
        /// keywords built from the component name to the example project dialog.
        /// </summary>
        public static void OpenExamplePrjClicked(CyInst inst)
        {
            CallaLio prjMgr = CallaLio.GetAppPlugin();
            CyApp app = CyApp.GetCurrentApp();
            if (!app.IsGraphical)
            {
                return;
            }

            if (inst != null)
            {
                CyCompName comp = new CyCompName(inst.ComponentName);
                prjMgr.LaunchExampleProjectDialog(GetNameVariationsForExPrjDialog(inst));
            }
        }

        /// <summary>
        /// The keyword list comes from CyCompName.CreateKeywordList applied to the instance's
        /// component name.
        /// </summary>
        internal static IEnumerable<string> GetNameVariationsForExPrjDialog(CyInst selectedInst)
        {
            
            CyCompName name = new CyCompName(selectedInst.ComponentName);
            
            IEnumerable<string> result = name.CreateKeywordList();

            return result;
        }

        #endregion

        #region Data Sheet

        public static void ViewDataSheetAnotherApp(NorleNoFramework framework,
            CyInst inst, CyEditorInstBindContext bindContext)
        {
            string overridePath;
            
            // result may hold either a path or an error; it is passed on unchecked, together with
            // the override path.
            CyRsltOrErr<string> result = CyInst.GetDataSheetPath(bindContext, inst, out overridePath);

            framework.DocumentManager.OpenDataSheet(result, overridePath);
        }

        public static void OpenWebpage(string url)
        {
            // On failure, the URL and the error text are reported through the current
            // application's message manager.
            CyErr err = CyWinShell.OpenUrlInDefaultBrowser(url);
            if (err.IsNotOk)
            {
                bse.UnableToOpenUrl(CyApp.GetCurrentApp().MessageManager, url, err.Message);
            }
        }

        #endregion

    }
}
