/*
 * Supplies the shared base for sheet editors in a graphic design environment. Its static helpers
 * give every state of a shape one registered style, snap sizes and points to grids, and find or
 * create a symbol document before running a caller-supplied generator on its editor. The generic
 * subclass ties an editor to a framework, a sheet and a parent document, and shows it through a
 * panel docked to fill its host. It answers command validity only while the parent displays it and
 * builds its undo helper lazily. Subclasses supply selection, printing, undo/redo hooks and
 * show/hide handling.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Framework;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common;
using System.IO;
using NorleNo.Common.Base.RubberBandRouter;
using NorleNo.Extensions.Common;
using NorleNo.Gde.Symbol;
using NorleNo.Gde.Common.Properties;

namespace NorleNo.Gde.Common
{
    public abstract class ValleRixSheetEditor
    {
        #region static declarations

        /// <summary>
        /// GenerateSymbol calls this with the symbol editor it opened or created; a not-OK result
        /// is written to the current message manager rather than thrown.
        /// </summary>
        public delegate CyErr CyGenSymbolDel(CySymbolEditor editor);

        public delegate void RbrRouterCallback(CyRbrRoute route);

        #endregion


        protected ValleRixSheetEditor()
        {
        }

        #region Standard GDE style declarations

        /// <summary>
        /// Black pen of width 0 with no brush; SetupShapeStyle registers it as the editing style
        /// unless the caller asks to reuse the normal style.
        /// </summary>
        public static readonly CyStyle EditingStlye = new CyStyle( new Pen(Color.Black, 0), null);

        public static readonly CyCommandID PropertiesId = CyCommandID.ObtainID(ValleRixResource.ShapeCategory, ValleRixResource.Properties);
        public static readonly CyCommandID ShapeId = CyCommandID.ObtainID(ValleRixResource.ShapeCategory, ValleRixResource.Shape);

        private static CyUniqueID m_dataSheetImageId;

        /// <summary>
        /// Guards the lazy creation below so concurrent first reads of DataSheetImageId all get the
        /// same instance.
        /// </summary>
        private static readonly object m_lazyLock = new object();

        /// <summary>
        /// Built on first read from the plugin's type name and plugin GUID, then cached for the
        /// life of the process.
        /// </summary>
        public static CyUniqueID DataSheetImageId
        {
            get
            {
                lock (m_lazyLock)
                {
                    if (m_dataSheetImageId == null)
                    {
                        m_dataSheetImageId = new CyUniqueID(
                            typeof(ValleRixPlugin).Name,
                            ValleRixPlugin.GetAppPlugin().PluginInfo.Guid,
                            "data sheet images"
                        );
                    }
                    return m_dataSheetImageId;
                }
            }
        }

        #endregion

        /// <summary>
        /// Runs SetupShapeStyle and then SetupShapeOther, so it styles the shape and also marks it
        /// editable.
        /// </summary>
        [Obsolete("Use SetupShapeStyle and SetupShapeOther instead.")]
        public static void SetupShape(CyShape shape, Pen currentPen, Brush currentBrush, bool useNormalStyleForEditing, CyArtSupplies artS)
        {
            SetupShapeStyle(shape, currentPen, currentBrush, useNormalStyleForEditing, artS);
            SetupShapeOther(shape);
        }

        /// <summary>
        /// Registers one style from the given pen and brush and assigns that same registered style
        /// to the disabled, active, selected and normal states. A null pen stays null in the style.
        /// </summary>
        protected static void SetupShapeStyle(CyShape shape, Pen currentPen, Brush currentBrush, bool useNormalStyleForEditing, CyArtSupplies artS)
        {
            CyPen pen = currentPen == null ? null : new CyPen(currentPen);
            var style = artS.RegisterStyle(new CyStyle(pen, CyBrush.GetBrush(currentBrush)));
            shape.StyleDisabled = style;
            shape.StyleActive = style;
            shape.StyleSelected = style;
            shape.StyleNormal = style;
            // Editing either gets the registered shared EditingStlye or reuses the normal style
            // assigned just above.
            if (!useNormalStyleForEditing)
            {
                shape.StyleEditing = artS.RegisterStyle(EditingStlye);
            }
            else
            {
                shape.StyleEditing = shape.StyleNormal;
            }
        }

        protected static void SetupShapeOther(CyShape shape)
        {
            shape.Editable = true;
        }

        /// <summary>
        /// Rounds each dimension to a whole number of grid units. For example, width 13 on grid 6
        /// gives 13/6 ≈ 2.17, which rounds to 2, so the width becomes 12. Math.Round sends
        /// midpoints to the even value, so 9/6 = 1.5 becomes 2 (12) and 15/6 = 2.5 also becomes 2
        /// (12). A gridUnit of 0 yields NaN components.
        /// </summary>
        public static SizeF GetGriddedSize(SizeF size, float gridUnit)
        {
            float w = (float)Math.Round(size.Width / gridUnit);
            float h = (float)Math.Round(size.Height / gridUnit);
            return new SizeF(w * gridUnit, h * gridUnit);
        }

        /// <summary>
        /// Ignores any per-sheet grid and always snaps to a grid of 6.
        /// </summary>
        public static PointF ForceAdjustForGrid(PointF pt)
        {
            return CyGfxMethods.GetNearestGridPoint(6f, pt);
        }

        #region Symbol Generation

        /// <summary>
        /// Finds the symbol file for a component beside the component's symbol directory. It reuses
        /// an open document, opens the file from disk, or creates a new one. It then runs the
        /// generator on the document's active editor, focuses the document and saves it.
        /// </summary>
        public static void GenerateSymbol(NorleNoFramework fmk, string canonicalName, ICyComponentManager proj, CyGenSymbolDel generateSymbol)
        {
            CySymbolEditor editor;
            ValleRixDocument<CySymbol> doc;

            bool existsOnDisk = false;
            // Name is the component file name without its extension plus the symbol extension,
            // combined below with the symbol directory.
            string displayName = Path.GetFileNameWithoutExtension(canonicalName) + CyComponentRepTypeInfo.GetFileExtension(CyComponentRepTypeEnum.SYMBOL);
            CyErr err;
            // Check to see if a symbol has already been generated for this component.
            string fullFileName;
            DralaZaelector path;
            err = proj.Library.GetComponentSelector(canonicalName, out path, out fullFileName);
            var parent = CyLibrary.GetFileDir(fullFileName, CyComponentRepTypeEnum.SYMBOL, path, proj);
            string fileName = Path.Combine(parent, displayName);

            var docMgr = fmk.DocumentManager;
            // Locates the project container for the symbol directory by its canonical absolute
            // path; the existence check below searches inside it.
            LanlaToBaseContainer projItem = ((ICyBaseContainer)proj).FindItemByCanonicalName<LanlaToComponent>(CyAbsPath.Convert(parent).Value, false);
            // Existence is judged from the project's item tree, searched by display name through
            // all subdirectories, not from the file system.
            if (null != projItem.FindItemByDisplayName<LanlaToItem>(fileName, SearchOption.AllDirectories, true))
            {
                existsOnDisk = true;
            }
            if (existsOnDisk)
            {
                ICyDocument openDoc;
                // A document the manager already has open is reused as is, so unsaved edits in it
                // are what the generator sees.
                if(docMgr.TryGetDocument(fileName, out openDoc))
                {
                    doc = openDoc as ValleRixDocument<CySymbol>;
                    editor = doc.ActiveEditor as CySymbolEditor;
                }
                else
                {
                    // Open the file on disk.
                    docMgr.OpenFile(fileName, out err);
                    // An open failure is reported through the message manager, and the document is
                    // then looked up again by file name.
                    if (err.IsNotOk)
                    {
                        gde.ErrorOpeningFile(CyApp.CurrentMsgMgr, fileName, err.Message);
                    }
                    docMgr.TryGetDocument(fileName, out openDoc);
                    doc = openDoc as ValleRixDocument<CySymbol>;
                    editor = doc.ActiveEditor as CySymbolEditor;
                }
            }
            else
            {
                // Create the file on disk
                ValleRixPlugin gde = ValleRixPlugin.GetAppPlugin();
                // After creating the file, the new document is fetched from the document manager,
                // and the project explorer is refreshed when that plugin is loaded.
                gde.CreateNewSymbolOnDisk(fileName,
                    null,
                    proj,
                    projItem,
                    null);
                ICyDocument openDoc;
                docMgr.TryGetDocument(fileName, out openDoc);
                doc = openDoc as ValleRixDocument<CySymbol>;
                editor = doc.ActiveEditor as CySymbolEditor;
                CallaLio proj2 = CallaLio.GetAppPlugin();
                if (proj2 != null)
                {
                    proj2.ExplorerWindow.UpdateView();
                }
            }

            // Runs on all three paths; its error only produces a message and does not stop the
            // focus and save steps.
            err = generateSymbol(editor);
            if (err.IsNotOk)
            {
                CyApp.CurrentMsgMgr.Write("Error creating symbol -- {0}\n", err.Message);
            }
            doc.SetAsFocused();




            // Short-circuit: a new symbol is always saved, while the save dialog is shown only for
            // an existing symbol and saves only on YES.
            if (!existsOnDisk || ValleRixPlugin.GetAppPlugin().GenerateSymbolSaveDialog(CyApp.CurrentMsgMgr) == CyStsMsgDisp.CyDialogResult.YES)
            {
                docMgr.SaveDoc(doc);
            }
        }

        #endregion
    }



    public abstract class ValleRixSheetEditor<Tdoc, Tmodel>
        : ValleRixSheetEditor, IValleRixSheetEditor, IDisposable, ICyCommandTarget
        where Tdoc : ValleRixDocument<Tmodel>
        where Tmodel : CySsModel
    {
        protected readonly NorleNoFramework Framework;
        protected readonly CySheet Sheet;

        protected readonly Tdoc Parent;
        /// <summary>
        /// Read through Parent on every access, so it follows whatever model the parent document
        /// holds.
        /// </summary>
        protected Tmodel Model { get { return this.Parent.Model; } }

        protected readonly Panel DisplayControl;

        private ValleRixUndoHelper m_undoHelper;

        protected ValleRixSheetEditor(NorleNoFramework framework, CySheet sheet, Tdoc parent)
        {
            this.Framework = framework;
            this.Sheet = sheet;
            this.Parent = parent;

            // The panel fills its host; subclasses put their drawing surface inside it and expose
            // it through IValleRixSheetEditor.DisplayControl.
            this.DisplayControl = new Panel();
            this.DisplayControl.Dock = DockStyle.Fill;
        }

        protected abstract bool SupportsPrinting { get; }
        protected abstract void Print(System.Drawing.Printing.PrintPageEventArgs e);

        public abstract List<string> GetSelectedShapeIds();
        public abstract void SetSelection(IEnumerable<string> shapeIDs);
    
        public abstract void Hidden();
        public abstract void Shown();
        public abstract bool IsCommandValid(ICyGdeShape shape);
        public abstract void PutAnnotationInEditMode(CyAnnotation annotation);
        public abstract Rectangle SelectionScreenBounds { get; }
        public abstract bool SelectionIsEmpty { get; }
        public abstract void PreUndoRedo();
        public abstract void PostUndoRedo();
        public abstract void UpdateZoom();
        public abstract void InitializeSheetGraphics();
        public abstract bool WantsToHandleCmdInsteadOfParent(CyCommandID id);
        public abstract void ClearSelection();
        public abstract void GoTo(List<CyShape> shapes);
        public abstract void BeginPasteOperation(IEnumerable<ICyPastable> pasteItems);

        #region dispose pattern

        /// <summary>
        /// Receives true from Dispose() and false from the finalizer; the base version does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool wasUser) { }

        public void Dispose()
        {
            this.Dispose(true);
            // Once disposed explicitly, the finalizer is suppressed so Dispose(false) does not
            // also run.
            GC.SuppressFinalize(this);
        }

        ~ValleRixSheetEditor()
        {
            this.Dispose(false);
        }

        #endregion

        /// <summary>
        /// Commands run synchronously on the calling thread by invoking the handler directly.
        /// </summary>
        void ICyCommandTarget.Execute(EventHandler<CyCommandClickedEventArgs> handler, object sender, CyCommandClickedEventArgs e) { handler.Invoke(sender, e); }

        bool ICyCommandTarget.IsValid(CyCommandID commandId)
        {
            // An editor the parent is not currently displaying rejects every command, so hidden
            // editors cannot handle commands meant for the visible one.
            if (!this.Parent.IsEditorDisplayed(this)) return false;
            return IsValid(commandId);
        }
        /// <summary>
        /// Default rejects all commands; subclasses override to enable theirs.
        /// </summary>
        protected virtual bool IsValid(CyCommandID commandId) { return false; }

        /// <summary>
        /// The explicit interface members forward to the protected abstract members, so outside
        /// callers reach printing and the panel only through IValleRixSheetEditor.
        /// </summary>
        bool IValleRixSheetEditor.SupportsPrinting { get { return this.SupportsPrinting; } }

        void IValleRixSheetEditor.Print(System.Drawing.Printing.PrintPageEventArgs e)
        {
            this.Print(e);
        }

        Control IValleRixSheetEditor.DisplayControl { get { return this.DisplayControl; } }

        /// <summary>
        /// Created on first access from Parent and Sheet and reused afterward, so all undo entries
        /// for this editor share one helper.
        /// </summary>
        public ValleRixUndoHelper UndoHelper
        {
            get
            {
                if (this.m_undoHelper == null)
                {
                    this.m_undoHelper = new ValleRixUndoHelper(this.Parent, this.Sheet);
                }
                return this.m_undoHelper;
            }
        }

        public virtual Image TabImage { get { return null; } }

        /// <summary>
        /// Defaults: no enable/disable support, and both calls do nothing unless a subclass
        /// overrides them.
        /// </summary>
        public virtual bool SupportsEnableDisableSheet{get {return false;}}
        public virtual void DisableSheet() {}
        public virtual void EnableSheet(){}

        public abstract string HelpTopic { get; }

    }
}
