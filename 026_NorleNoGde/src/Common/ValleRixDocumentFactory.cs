using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;
using NorleNo.Framework.FindReplace;
using NorleNo.Common;
using NorleNo.Gde.Common.Properties;

namespace NorleNo.Gde.Common
{
	/// <summary>
	/// Factory responsible for creating <c>CyFxDocument</c> objects. Handles loading and saving them.
	/// </summary>
    public abstract class ValleRixDocumentFactory<T> : ICyEditorFactory, IDisposable where T : CySsModel
	{
		#region Static Members

        /// <summary>
        /// Built lazily by DrawingShapedImageID so the plugin lookup runs on first use, not during
        /// static initialization of the class.
        /// </summary>
        private static CyUniqueID m_drawingShapesImageId = null;
        public static readonly CyCommandID CancelOperationId = CyCommandID.ObtainID(ValleRixResource.GdeCategory, ValleRixResource.CancelOperation);
        public static readonly CyCommandID MoveUpId = CyCommandID.ObtainID(ValleRixResource.GdeCategory, ValleRixResource.MoveUp);
        public static readonly CyCommandID MoveDownId = CyCommandID.ObtainID(ValleRixResource.GdeCategory, ValleRixResource.MoveDown);
        public static readonly CyCommandID MoveLeftId = CyCommandID.ObtainID(ValleRixResource.GdeCategory, ValleRixResource.MoveLeft);
        public static readonly CyCommandID MoveRightId = CyCommandID.ObtainID(ValleRixResource.GdeCategory, ValleRixResource.MoveRight);
        public static readonly CyCommandID ZoomMenuId = CyCommandID.ObtainID(ValleRixResource.GdeViewCategory, ValleRixResource.Zoom);
        public static readonly CyCommandID AddPageId = CyCommandID.ObtainID(ValleRixResource.SheetCategory, ValleRixResource.AddPage);
        public static readonly CyCommandID DeletePageId = CyCommandID.ObtainID(ValleRixResource.SheetCategory, ValleRixResource.DeletePage);
        public static readonly CyCommandID RenamePageId = CyCommandID.ObtainID(ValleRixResource.SheetCategory, "Rename Page");

        public static CyUniqueID DrawingShapedImageID
        {
            get
            {
                if (m_drawingShapesImageId == null)
                {
                    // The id is built from the plugin type name and guid, so every factory type,
                    // whatever its T, gets an equal id; the ContainsKey checks in the constructor
                    // rely on that equality to add the shared image strip once.
                    m_drawingShapesImageId = new CyUniqueID(typeof(ValleRixPlugin).Name, ValleRixPlugin.GetAppPlugin().PluginInfo.Guid, "Shape Drawing images");
                }

                return m_drawingShapesImageId;
            }
        }

        public static CyUniqueID AddPageImageId
        {
            get
            {
                return CySheet.AddPageImageId;
            }
        }

        public static CyUniqueID RenamePageImageId
        {
            get
            {
                return CySheet.RenamePageImageId;
            }
        }

        public static CyUniqueID DeletePageImageId
        {
            get
            {
                return CySheet.DeletePageImageId;
            }
        }
		#endregion

		#region Members

        protected readonly NorleNoFramework Framework;

        protected abstract string Mode { get; }

        protected abstract bool SupportsFindReplace { get; }

        protected abstract string FileTypeHandled { get; }

        protected abstract ICollection<string> Extensions { get; }

        protected abstract bool MustBeInPrjToOpen { get; }

        protected abstract ValleRixDocument<T> CreateDocument(T model, string fileName, string canonicalName);

        protected abstract CyRsltOrErr<T> CreateNewModel(string fileName, string canonicalName);

        public abstract CyRsltOrErr<T> LoadExistingModel(string canonicalName);
		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name='framework'>The designer framework</param>
        protected ValleRixDocumentFactory(NorleNoFramework framework)
        {
			// A null framework is accepted and leaves the factory with no mode, commands or images
			// registered; Framework stays null, so the interface members that use it must not be
			// called on such an instance.
			Framework = framework;
            if (framework != null)
            {
                // Register new mode.
                Framework.RegisterNewMode(Mode);

                // Handle GDE-specific drawing shape commands.
                // For now, we've got a single bar to be shared among different GDEs (see Plugin.cs). Note that this must be loaded by all editors that can create design patterns,
                // or not all shapes will be drawn.
                if (!framework.ImageStrips.ContainsKey(DrawingShapedImageID))
                {
                    framework.ImageStrips.Add(DrawingShapedImageID, ValleRixResource.DrawingImages);
                }

                if (!framework.ImageStrips.ContainsKey(AddPageImageId))
                {
                    framework.ImageStrips.Add(AddPageImageId, ValleRixResource.AddSchematicPageImage);
                }

                if (!framework.ImageStrips.ContainsKey(RenamePageImageId))
                {
                    framework.ImageStrips.Add(RenamePageImageId, ValleRixResource.RenameSchematicPageImage);
                }

                if (!framework.ImageStrips.ContainsKey(DeletePageImageId))
                {
                    framework.ImageStrips.Add(DeletePageImageId, ValleRixResource.DeleteSchematicPageImage);
                }

                // The Cancel Operation button works across all schematic editors.
                var cancelCmd = CyButtonCommand.Obtain(Framework, CancelOperationId, ValleRixResource.CancelOperation);
                // Escape is fixed as the cancel shortcut in this mode, so the command is kept out
                // of user customization of creation and shortcuts.
                cancelCmd.CanCustomizeCreate = false;
                cancelCmd.CanCustomizeKeyboardShortcuts = false;
                cancelCmd.KeyboardShortcuts.Add(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(Mode, Keys.None, Keys.Escape));

                // Common buttons for sheets.
                CyButtonCommand.Obtain(Framework, AddPageId, ValleRixResource.AddPage, 0, AddPageImageId);
                CyButtonCommand.Obtain(Framework, DeletePageId, ValleRixResource.DeletePage, 0, DeletePageImageId);
                CyButtonCommand.Obtain(Framework, RenamePageId, ValleRixResource.RenamePage, 0, RenamePageImageId);

                // Tell framework to show formatting, view and drawing tools for this mode/tab.
                ValleRixPlugin plugin = ValleRixPlugin.GetAppPlugin();
                // Each toolbar is requested for this mode only, so the toolbars appear just while
                // a document of this editor type is active.
                Framework.RequestVisible(Mode, new[] { plugin.FormattingToolbar });
                Framework.RequestVisible(Mode, new[] { plugin.ShapeFormattingToolbar });
                Framework.RequestVisible(Mode, new[] { Framework.ViewToolbar });
			}
		}
		#endregion


		#region ICyEditorFactory Members

        bool ICyEditorFactory.SupportsFindReplace
        {
            get
            {
                return SupportsFindReplace;
            }
        }

        ICyFindReplaceDoc ICyEditorFactory.CreateFindReplaceProxyDoc(string canonicalFileName)
        {
            // If it's in the document manager already, return it.  No need to make a proxy.
            ICyDocument doc;
            // An open document is returned as is so find and replace works on its unsaved state;
            // the result is null if that document does not implement ICyFindReplaceDoc.
            if (Framework.DocumentManager.TryGetDocument(canonicalFileName, out doc))
            {
                return doc as ICyFindReplaceDoc;
            }
            
            return new CyFindReplaceGdeProxy(canonicalFileName, Framework);
        }

        /// <summary>
        /// Supplies the filter for the Open File dialog.
        /// </summary>
        string ICyEditorFactory.Filter
        {
            get
            {
                ICyEditorFactory factory = this;
                string myFilter = String.Empty;

                // Get the combined extensions of supported file types.
                foreach (string ext in factory.Extensions)
                {
                    // Each extension is expected to include its dot, for example ".a" and ".b"
                    // give "*.a;*.b;".
                    myFilter += "*" + ext + ";";
                }

                // Drops the trailing separator. With no extensions the string is empty and
                // Substring throws, so Extensions must hold at least one entry.
                myFilter = myFilter.Substring(0, myFilter.Length - 1);

                // Convert to a filter format.
                return factory.FileTypeHandled + "s (" + myFilter + ")|" + myFilter;
            }
        }

        /// <summary>
		/// Open a document from the given file on disk.
		/// </summary>
		/// <param name="filename">Name of file to open</param>
		/// <param name="document">A Main Document if succesful, else null</param>
		/// <param name="err">A CyErr value which is Ok if this succeeds</param>
		/// <returns>True if succeeds</returns>
        bool ICyEditorFactory.OpenFile(string filename, out ICyDocument document, out CyErr err)
        {
            // Set first so every failure path, including the catch, leaves document null; err is
            // set on every return.
            document = null;

            try
            {
                CyApp plugin = CyApp.GetCurrentApp();

                //Create a canonical name. This is the unambiguous name for a given file, and api's will attempt to use these names.
                string canonicalFileName = plugin.PathUtil.CreateCanonical(filename, plugin.InstallLocation, out err);
                // Relative paths are resolved against the install location; a path that cannot be
                // made canonical stops the open with that error.
                if (err.IsNotOK) return false;

                // The project check runs before loading, so a file outside any project is refused
                // without reading it.
                if (MustBeInPrjToOpen && !ContainedInPrj(canonicalFileName))
                {
                    err = new CyErr(ValleRixResource.NotInAPrj);
                    return false;
                }

                // load the model
                CyRsltOrErr<T> modelRslt = LoadExistingModel(canonicalFileName);
                if (modelRslt.IsNotOk)
                {
                    err = modelRslt.Error;
                    return false;
                }

                // The document keeps both the name as given and the canonical name; the canonical
                // one is used for lookups and loading.
                ValleRixDocument<T> gdeDoc = CreateDocument(modelRslt.Value, filename, canonicalFileName);
                document = gdeDoc;

                return true;
            }
            catch (Exception ex)
            {
                // Any exception becomes an error result, so callers only ever see false and an
                // error, never a throw.
                err = new CyErr("Error loading {0}: {1}", filename, ex.Message);
                return false;
            }
        }

        /// <summary>
		/// Not supported. GDE types don't use templates.
		/// </summary>
        bool ICyEditorFactory.NewFileFromTemplate(string filename, string templateFile, out ICyDocument document, out CyErr err)
        {
            err = new CyErr("Should never be called. This class does not support creating new files from templates.");
            document = null;
            return false;
        }

        /// <summary>
        /// This method is called when a file is created from the Toolbox.
        /// </summary>
        ICyDocument ICyEditorFactory.NewFile(string filename, string canonicalName, out CyErr err)
        {
            err = CyErr.Ok;
            CyRsltOrErr<T> modelRslt = CreateNewModel(filename, canonicalName);
            if (modelRslt.IsNotOk)
            {
                err = modelRslt.Error;
                return null;
            }

            // A successful result with a null model means the user cancelled creation; null is
            // returned with err still Ok, so callers must treat a null document with an Ok error
            // as a cancel, not a failure.
            if (modelRslt.Value == null)
            {
                return null; //User has just cancelled out of making a new component panel
            }
            
            ValleRixDocument<T> doc = CreateDocument(modelRslt.Value, filename, canonicalName);

            return doc;
        }

        /// <summary>
        /// The file extension or type this plugin handles.
        /// </summary>
        string ICyEditorFactory.FileTypeHandled
        {
            get
            {
                return FileTypeHandled;
            }
        }

        /// <summary>
        /// Gets the file extensions this instance of the factory handles.
        /// </summary>
        IEnumerable<string> ICyEditorFactory.Extensions
        {
            get
            {
                return Extensions;
            }
        }

        /// <summary>
        /// None of our extensions are user editable.
        /// </summary>
        event EventHandler ICyEditorFactory.ExtensionsHandledChanged
        {
            add { }
            remove { }
        }

        bool ICyEditorFactory.ProvidesDefaultFilter
        {
            get { return false; }
        }

        // Only projects that contain fx files are allowed to open those files in this editor.
        private static bool ContainedInPrj(string canonicalName)
        {
            // See if the file belongs to a project.
            LanlaToPrjFactory projFactory = LanlaToPrjFactory.GetAppPlugin();
            // A path no project claims is refused.
            CyRsltOrErr<LanlaToProject> projRslt = projFactory.GetProjectInstanceFromPath(canonicalName);
            if (projRslt.IsOK) // means project file belongs to project... we're done
            {
                CallaLio prjMgr = CallaLio.GetAppPlugin();
                // The file is refused only when its project is in the current workspace and has no
                // item for this path; with no workspace, or a project outside it, belonging to the
                // project is enough.
                if (prjMgr.CurrentWrkspc != null && prjMgr.CurrentWrkspc.ContainsProject(projRslt.Value) && projRslt.Value.FindItemByCanonicalName<LanlaToFile>(CyAbsPath.Convert(canonicalName).Value, false) == null)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        protected static CyErr GetPrjDataToCreateNewModelFrom(string canonicalName, out string blockName, out ICyComponentManager compMgr)
        {
            // Both outputs are set first so they hold defined values on every error return.
            blockName = string.Empty; compMgr = null;

            LanlaToPrjFactory projFactory = LanlaToPrjFactory.GetAppPlugin();

            CyRsltOrErr<LanlaToProject> projRslt = projFactory.GetProjectInstanceFromPath(canonicalName);
            if (projRslt.IsNotOK)
            {
                return projRslt.Error;
            }

            CyErr err;
            blockName = LanlaToPrjFactory.GetComponentName(projRslt.Value, canonicalName, out err);
            if (err.IsNotOK)
            {
                return err;
            }
            // Null when the project does not implement ICyComponentManager, even though the
            // returned error is Ok.
            compMgr = projRslt.Value as ICyComponentManager;

            return CyErr.Ok;
        }

        protected static CyRsltOrErr<Tmodel> LoadExistingModel<Tmodel>(string canonicalName) where Tmodel : CySsModel
        {
            byte[] savedMultiModel;
            bool isMultiModelOutOfDate;
            CyErr err;

            // The cast yields null when the file holds a model of another type, which the null
            // check below turns into an error.
            Tmodel model = CySsModel.Load(canonicalName, out savedMultiModel, out isMultiModelOutOfDate, out err) as Tmodel;
            if (err.IsNotOK)
            {
                return new CyRsltOrErr<Tmodel>(err);
            }

            if (model == null)
            {
                return new CyRsltOrErr<Tmodel>(new CyErr("Unable to load file: {0}.", canonicalName));
            }

            // A freshly loaded model is marked unmodified so opening a file does not show it as
            // dirty.
            model.SetIsModifiedState(false);

            return new CyRsltOrErr<Tmodel>(model);
        }
		#endregion


		#region Disposing Code

		/// <summary>
		/// Finalizer. Executes when the garbage collector determines
		/// that an unreferenced ValleRixDocumentFactory object can be reclaimed.
		/// </summary>
		~ValleRixDocumentFactory()
		{
			Dispose(false);
		}


		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		/// <param name="wasUser">
		/// Indicating whether or not the user decided to close the object.
		/// </param>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Dispose not called by finalizer thread.")]
		protected virtual void Dispose(bool wasUser)
		{
		}
		#endregion
	} //ValleRixDocumentFactory
} //namespace NorleNo.Gde.Common
