// Written from its callers (the editor ValleRixEditor<,>, its document factory and sheet editor):
// the GDE plug-in. Init makes the drawing commands every GDE editor registers its handlers on, and
// the formatting tool bars the factories ask the framework to show.
using System;
using System.Reflection;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;
using NorleNo.Gde.Common.Properties;

namespace NorleNo.Gde.Common
{
    /// <summary>
    /// Plug-in object the framework loads. Init must run first: it keeps the framework and builds
    /// the shared commands and tool bars. PostPluginsLoadedInit then registers the document
    /// factories, and it only does that when Init got a non-null framework. The static command IDs
    /// are shared by every GDE editor, and each editor registers its handlers on them.
    /// </summary>
    public class ValleRixPlugin : ICyPlugin, ICyCommandTarget
    {
        /// <summary>
        /// Key under which GetAppPlugin looks this plug-in up in the application's DataRepository,
        /// in its ToString form. It also identifies the plug-in in PluginInfo.
        /// </summary>
        private static readonly Guid m_guid = new Guid("{6E0B7A52-3C9D-4F1E-A8B4-2D5F9C71E036}");

        public const string InteractionModeGroup = "GDE interaction mode";

        /// <summary>
        /// Each GDE command ID is obtained from the "GDE" category plus a name. AddButtons uses
        /// id.Name as the button text, so the name given here for tool bar buttons is the label the
        /// user sees.
        /// </summary>
        public static readonly CyCommandID BringToFrontId = CyCommandID.ObtainID("GDE", "Bring To Front");
        public static readonly CyCommandID SendToBackId = CyCommandID.ObtainID("GDE", "Send To Back");
        public static readonly CyCommandID RotateLeftId = CyCommandID.ObtainID("GDE", "Rotate Left");
        public static readonly CyCommandID RotateRightId = CyCommandID.ObtainID("GDE", "Rotate Right");
        public static readonly CyCommandID FlipVerticalId = CyCommandID.ObtainID("GDE", "Flip Vertical");
        public static readonly CyCommandID FlipHorizontalId = CyCommandID.ObtainID("GDE", "Flip Horizontal");
        public static readonly CyCommandID CreateClosedShapeToolId = CyCommandID.ObtainID("GDE", "Create Closed Shape");
        public static readonly CyCommandID GroupShapesToolId = CyCommandID.ObtainID("GDE", "Group Shapes");
        public static readonly CyCommandID UngroupShapesToolId = CyCommandID.ObtainID("GDE", "Ungroup Shapes");
        /// <summary>
        /// Align and Select are menu IDs. Init obtains them as popup button commands rather than
        /// plain buttons.
        /// </summary>
        public static readonly CyCommandID AlignMenuId = CyCommandID.ObtainID("GDE", "Align");
        public static readonly CyCommandID AlignShapesLeftId = CyCommandID.ObtainID("GDE", "Align Left");
        public static readonly CyCommandID AlignShapesCenterId = CyCommandID.ObtainID("GDE", "Align Center");
        public static readonly CyCommandID AlignShapesRightId = CyCommandID.ObtainID("GDE", "Align Right");
        public static readonly CyCommandID AlignShapesTopId = CyCommandID.ObtainID("GDE", "Align Top");
        public static readonly CyCommandID AlignShapesMiddleId = CyCommandID.ObtainID("GDE", "Align Middle");
        public static readonly CyCommandID AlignShapesBottomId = CyCommandID.ObtainID("GDE", "Align Bottom");
        public static readonly CyCommandID SelectMenuId = CyCommandID.ObtainID("GDE", "Select");
        public static readonly CyCommandID SelectShapeId = CyCommandID.ObtainID("GDE", "Select Shape");
        public static readonly CyCommandID FormatShapeId = CyCommandID.ObtainID("GDE", "Format Shape");
        public static readonly CyCommandID FillColorId = CyCommandID.ObtainID("GDE", "Fill Color");
        public static readonly CyCommandID FillOpenCustomColorsId = CyCommandID.ObtainID("GDE", "Fill Custom Colors");
        public static readonly CyCommandID NoFillId = CyCommandID.ObtainID("GDE", "No Fill");
        public static readonly CyCommandID LineColorId = CyCommandID.ObtainID("GDE", "Line Color");
        public static readonly CyCommandID LineOpenCustomColorsId = CyCommandID.ObtainID("GDE", "Line Custom Colors");
        public static readonly CyCommandID NoLineId = CyCommandID.ObtainID("GDE", "No Line");
        public static readonly CyCommandID FontFamiliesId = CyCommandID.ObtainID("GDE", "Font Family");
        public static readonly CyCommandID FontSizeId = CyCommandID.ObtainID("GDE", "Font Size");
        public static readonly CyCommandID FontColorCommandId = CyCommandID.ObtainID("GDE", "Font Color");
        public static readonly CyCommandID FontOpenCustomColorsCommandId = CyCommandID.ObtainID("GDE", "Font Custom Colors");
        public static readonly CyCommandID FontBoldId = CyCommandID.ObtainID("GDE", "Bold");
        public static readonly CyCommandID FontItalicId = CyCommandID.ObtainID("GDE", "Italic");
        public static readonly CyCommandID FontUnderlineId = CyCommandID.ObtainID("GDE", "Underline");
        public static readonly CyCommandID FontLeftId = CyCommandID.ObtainID("GDE", "Align Text Left");
        public static readonly CyCommandID FontCenterId = CyCommandID.ObtainID("GDE", "Center Text");
        public static readonly CyCommandID FontRightId = CyCommandID.ObtainID("GDE", "Align Text Right");

        /// <summary>
        /// These two IDs use the "Project" category, so the Update Components item goes under a
        /// Project menu merged into the main menu, not onto the GDE tool bars.
        /// </summary>
        public static readonly CyCommandID ProjectMenuId = CyCommandID.ObtainID("Project", "Project");
        public static readonly CyCommandID UpdateComponentsId = CyCommandID.ObtainID("Project", "Update Components");

        /// <summary>
        /// Counter behind GetNextEditorID. It starts at 0, so the first editor gets 1.
        /// </summary>
        private int m_nextEditorID;
        /// <summary>
        /// Set by Init even when null, so PostPluginsLoadedInit can tell a windowed application
        /// from a console one.
        /// </summary>
        private NorleNoFramework m_framework;

        public ValleRixPlugin()
        {
            // The version comes from the assembly holding the runtime type, so it follows the
            // built assembly rather than a fixed string.
            PluginInfo = new CyPluginInfo(typeof(ValleRixPlugin), m_guid, CyPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())),
                "Graphical Design Editor", "Galdenia", "Draws schematics and symbols");
        }

        public CyPluginInfo PluginInfo { get; private set; }

        /// <summary>The font tool bar, shown while a GDE document is active.</summary>
        public CyToolBar FormattingToolbar { get; private set; }

        /// <summary>The line, fill and arrangement tool bar, shown while a GDE document is active.</summary>
        public CyToolBar ShapeFormattingToolbar { get; private set; }

        /// <summary>The tuners open in this application.</summary>
        public CyTunerActive ActiveTuners { get; } = new CyTunerActive();

        /// <summary>The plug-in kept in the current application under its GUID; null when not loaded.</summary>
        public static ValleRixPlugin GetAppPlugin()
        {
            // The lookup goes through the current application's data repository, not a static
            // instance, so each application sees its own plug-in.
            object plugin;
            CyApp app = CyApp.GetCurrentApp();
            // Null is returned in three cases: there is no current app, nothing is stored under
            // the GUID string, or the stored object is not a ValleRixPlugin (because of the
            // as-cast below).
            if (app != null && app.DataRepository.TryGetValue(m_guid.ToString(), out plugin))
            {
                return plugin as ValleRixPlugin;
            }
            return null;
        }

        /// <summary>Each editor gets its own number, so the tool commands of two editors stay apart.</summary>
        public int GetNextEditorID()
        {
            // Pre-increment, so the values are 1, 2, 3 and so on for successive editors, and 0 is
            // never handed out.
            return ++m_nextEditorID;
        }

        /// <summary>
        /// Must run before PostPluginsLoadedInit, which relies on m_framework having been set here.
        /// </summary>
        public void Init(NorleNoFramework framework)
        {
            // Assigned before the null check on purpose. Later calls then see null and skip all
            // window work.
            m_framework = framework;
            if (framework == null)
            {
                // A console program (callalio, the fitters) has no window: no tool bars or commands.
                return;
            }
            // Links appear in the order they are added: the font family and size combo boxes
            // first, then the style and alignment buttons, then the font colour split button.
            FormattingToolbar = new CyToolBar(framework);
            FormattingToolbar.CommandLinks.Add(CyComboBoxCommand.Obtain(framework, FontFamiliesId, "Font").CreateCommandLink());
            FormattingToolbar.CommandLinks.Add(CyComboBoxCommand.Obtain(framework, FontSizeId, "Font Size").CreateCommandLink());
            // The custom colours command is added as a plain button through AddButtons, so its
            // label is its ID name.
            AddButtons(framework, FormattingToolbar, FontBoldId, FontItalicId, FontUnderlineId, FontLeftId, FontCenterId, FontRightId,
                FontOpenCustomColorsCommandId);
            // Split button: presumably one part applies the current colour and the other picks a
            // new one. The picking is handled by whichever editor registers on FontColorCommandId.
            FormattingToolbar.CommandLinks.Add(CyColorSplitButtonCommand.Obtain(framework, FontColorCommandId, "Font Color").CreateCommandLink());

            ShapeFormattingToolbar = new CyToolBar(framework);
            // The line and fill colour split buttons lead this tool bar, ahead of the plain
            // buttons that follow.
            ShapeFormattingToolbar.CommandLinks.Add(CyColorSplitButtonCommand.Obtain(framework, LineColorId, "Line Color").CreateCommandLink());
            ShapeFormattingToolbar.CommandLinks.Add(CyColorSplitButtonCommand.Obtain(framework, FillColorId, "Fill Color").CreateCommandLink());
            AddButtons(framework, ShapeFormattingToolbar, NoLineId, LineOpenCustomColorsId, NoFillId, FillOpenCustomColorsId,
                BringToFrontId, SendToBackId, RotateLeftId, RotateRightId, FlipVerticalId, FlipHorizontalId,
                GroupShapesToolId, UngroupShapesToolId, CreateClosedShapeToolId, FormatShapeId,
                AlignShapesLeftId, AlignShapesCenterId, AlignShapesRightId, AlignShapesTopId, AlignShapesMiddleId, AlignShapesBottomId,
                SelectShapeId);
            // These commands are obtained but given no tool bar link here. Obtaining them makes
            // them exist in the framework, so editors can link to them or handle them.
            CyPopupButtonCommand.Obtain(framework, AlignMenuId, "Align");
            CyPopupButtonCommand.Obtain(framework, SelectMenuId, "Select");
            // The sheet editor's Properties and Shape commands are also created here. Their labels
            // come from the resource strings rather than from an ID name.
            CyButtonCommand.Obtain(framework, ValleRixSheetEditor.PropertiesId, ValleRixResource.Properties);
            CyButtonCommand.Obtain(framework, ValleRixSheetEditor.ShapeId, ValleRixResource.Shape);

            // Project > Update Components...: the component update tool over the open workspace's projects.
            CyMenuBar menu = new CyMenuBar("GDE");
            // The cast assumes a popup button command's link is a BarPopupButtonLink. That type is
            // needed so the Update Components item can be nested under Project.
            BarPopupButtonLink project = (BarPopupButtonLink)CyPopupButtonCommand.Obtain(framework, ProjectMenuId, "&Project").CreateCommandLink();
            project.CommandLinks.Add(CyButtonCommand.Obtain(framework, UpdateComponentsId, "&Update Components...").CreateCommandLink());
            menu.CommandLinks.Add(project);
            // The menu bar is handed to the framework to be merged into the main menu, rather than
            // shown on its own.
            framework.RequestMenuMerge(menu);
            // This plug-in is registered as the command target, so IsValid below decides when the
            // item is enabled. The lambda reads the current workspace at click time, so it uses
            // whatever workspace is open then.
            framework.RegisterCommandHandler(UpdateComponentsId, this, (sender, e) =>
                NorleNo.Gde.ComponentUpdateTool.CyComponentUpdateTool.LaunchComponentUpdateTool(framework, CallaLio.GetAppPlugin().CurrentWrkspc.AllProjects));
        }

        /// <summary>
        /// Runs the registered handler unchanged. For Update Components, that handler launches the
        /// tool.
        /// </summary>
        void ICyCommandTarget.Execute(EventHandler<CyCommandClickedEventArgs> handler, object sender, CyCommandClickedEventArgs e)
        {
            handler(sender, e);
        }

        /// <summary>
        /// Only Update Components can be valid, and only while a workspace is open. Any other
        /// command ID routed to this target reports false.
        /// </summary>
        bool ICyCommandTarget.IsValid(CyCommandID commandId)
        {
            return commandId == UpdateComponentsId && CallaLio.GetAppPlugin().CurrentWrkspc != null;
        }

        /// <summary>The tool window of the library's components, dragged from it onto a schematic.</summary>
        public NorleNo.Gde.Schematic.Symbolcatalog.CyComponentCatalog ComponentCatalog { get; private set; }

        /// <summary>The factory of schematic documents.</summary>
        public NorleNo.Gde.Schematic.CySchematicEditorFactory SchematicFactory { get; private set; }

        /// <summary>The factory of symbol documents.</summary>
        public NorleNo.Gde.Symbol.CySymbolEditorFactory SymbolFactory { get; private set; }

        /// <summary>The factory of the design-wide resources editor.</summary>
        public NorleNo.Gde.DesignWideResources.CyDWREditorFactory DwrFactory { get; private set; }

        /// <summary>The factory of UDB documents.</summary>
        public NorleNo.Gde.Udb.CalroLiaEditorFactory UdbFactory { get; private set; }

        /// <summary>
        /// Each ID becomes a button whose text is id.Name. The buttons are appended to the tool bar
        /// in the order the IDs are passed.
        /// </summary>
        private static void AddButtons(NorleNoFramework framework, CyToolBar toolbar, params CyCommandID[] ids)
        {
            foreach (CyCommandID id in ids)
            {
                toolbar.CommandLinks.Add(CyButtonCommand.Obtain(framework, id, id.Name).CreateCommandLink());
            }
        }

        /// <summary>
        /// The schematic, symbol, UDB and design-wide resources documents: File > New and File > Open make them through the factories (which find this plug-in kept);
        /// the component catalog, shown from the start.
        /// </summary>
        public void PostPluginsLoadedInit()
        {
            // With no framework (console use), nothing is created, and the factories and catalog
            // properties stay null.
            if (m_framework != null)
            {
                // Each factory is created and then registered straight away, so File > New and
                // File > Open can offer that document type. There are four in all: schematic,
                // symbol, UDB and design-wide resources.
                SchematicFactory = new NorleNo.Gde.Schematic.CySchematicEditorFactory(m_framework);
                m_framework.DocumentManager.RegisterEditorFactory(SchematicFactory);
                SymbolFactory = new NorleNo.Gde.Symbol.CySymbolEditorFactory(m_framework);
                m_framework.DocumentManager.RegisterEditorFactory(SymbolFactory);
                UdbFactory = new NorleNo.Gde.Udb.CalroLiaEditorFactory(m_framework);
                m_framework.DocumentManager.RegisterEditorFactory(UdbFactory);
                DwrFactory = new NorleNo.Gde.DesignWideResources.CyDWREditorFactory(m_framework);
                m_framework.DocumentManager.RegisterEditorFactory(DwrFactory);
                // The catalog is built over the installed library. It must exist before the
                // automation manager below, which is given it.
                ComponentCatalog = new NorleNo.Gde.Schematic.Symbolcatalog.CyComponentCatalog(m_framework,
                    NorleNo.Common.ProjMgmt.Library.CyLibrary.Installed);
                // Automation reaches the catalog and the elaborator's wait through the GDE manager.
                m_framework.AutomationApp.RegisterGdeMgr(new NorleNo.Gde.Common.CyAutoGdeMgr(m_framework, ComponentCatalog));
            }
        }
        /// <summary>
        /// Never blocks shutdown, and closing needs no cleanup.
        /// </summary>
        public CyClosingResult Closing() { return CyClosingResult.CanClose; }
        public void Closed() { }

        /// <summary>Asks whether a symbol that exists already is to be overwritten by the generated one.</summary>
        public CyStsMsgDisp.CyDialogResult GenerateSymbolSaveDialog(CyStsMsgMgr msgMgr)
        {
            // A Yes/No box, so only Yes maps to YES; every other answer gives NO.
            DialogResult answer = MessageBox.Show("The symbol exists already. Overwrite it with the generated symbol?",
                "Generate Symbol", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return answer == DialogResult.Yes ? CyStsMsgDisp.CyDialogResult.YES : CyStsMsgDisp.CyDialogResult.NO;
        }

        /// <summary>Writes a new, empty symbol of the project to the file and opens it.</summary>
        public void CreateNewSymbolOnDisk(string fileName, string templateFile, ICyComponentManager project, LanlaToBaseContainer parent, object options)
        {
            // The symbol is named after the file name without its directory or extension. For
            // example, a path ending in Adder plus an extension gives the name Adder.
            CySymbol symbol = new CySymbol(System.IO.Path.GetFileNameWithoutExtension(fileName), project, fileName);
            CyErr err;
            // The file is opened in an editor only when Save reports success. On failure, err is
            // dropped and nothing is opened.
            if (symbol.Save(fileName, true, out err))
            {
                m_framework.DocumentManager.OpenFile(fileName, out err);
            }
        }
    }
}
