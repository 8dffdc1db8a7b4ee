/*
 * Implements a generic canvas editor for a sheet document, and its constructor builds the editor's
 * whole runtime wiring. It takes a unique editor number from the plugin and uses it to make
 * per-instance tool command IDs. It then mounts the sheet's canvas and a vertical drawing palette
 * in the display control, and registers command handlers with the framework. It also builds
 * cursors from resource bitmaps and seeds the rubber-band routing state from the database
 * settings. Only after all of that does it hook the canvas input and shape events and initialise
 * the shapes. Later, mode changes go through the InteractionMode setter, which cancels any running
 * operation, adjusts selection and tooltips, and refreshes the cursor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.GarreTec.Properties;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;
using NorleNo.Gde.Common.Properties;
using Localization = NorleNo.Gde.Common.Properties.ValleRixResource;

namespace NorleNo.Gde.Common
{
    public partial class ValleRixEditor<Tdoc, Tmodel> : ValleRixSheetEditor<Tdoc, Tmodel>, ICyPasteHelperController, ICyZoomTarget
        where Tdoc : ValleRixDocument<Tmodel>
        where Tmodel : CySsModel
    {
        /// <summary>
        /// Exactly representable as a float: 1/64 is 0.015625, a power of two, so no rounding
        /// creeps in when it is compared or added.
        /// </summary>
        private const float CreationEpsilon = 1f / 64f; // 1/64
        private const float DefaultCreationSize = 1f;

        /// <summary>
        /// Set once in the constructor from the plugin's counter and appended to every tool command
        /// name, so two open editors never share a tool command ID.
        /// </summary>
        private readonly int m_editorID;

        /// <summary>
        /// Backing field for InteractionMode; the constructor writes it directly, so construction
        /// skips the setter's cancel, tooltip and cursor side effects.
        /// </summary>
        private CyInteractionMode m_interactionMode; // state going on in canvas editor
        private CySelectionRectangle m_selectionRect;
        private PointF m_mouseWorldLocation;
        private Point m_scrollLocation; // used for panning
        private CyRectangleF m_dragRect;
        private bool m_leftButtonDownHappenedInEditor;
        private Point m_mouseDownLoc;
        /// <summary>
        /// Accumulates across the moves of one interaction, so the whole displacement can be
        /// treated as one step rather than many small ones.
        /// </summary>
        private PointF m_moveTotalDelta; // total amount of move during a single interaction
        private Keys m_arrowKeysDown;
        private CyEditHandleShape m_globalHandles;
        /// <summary>
        /// Both pending-paste lists are created empty in the constructor, so code reading them does
        /// not need a null check.
        /// </summary>
        private List<ICyPastable> m_pendingPaste;
        private List<CyShape> m_pendingPasteShapes;
        private PointF m_pasteCentroid;
        private CyGdeBitmapShape m_selectedpic;
        private CyCrate m_crate;
        private bool m_propertiesToDisplay;
        private CyStatusBarMessageSection m_stausBarMessage;
        private CyDEPState m_depState;
        private CyAddElementsMode m_depAddMode;
        /// <summary>
        /// Initialised at declaration, so it exists before the constructor body and
        /// FillDesignPalette run.
        /// </summary>
        private List<BarCommandLink> m_designPaletteLinks = new List<BarCommandLink>();
        private CyRectangleF m_depDeadZoneRect = CyRectangleF.Empty;
        private CyToolBar m_designPalette;
        private CyCommandID m_rectangleToolId, m_ellipseToolId, m_lineToolId, m_annotationToolId, m_arcToolId,
            m_pictureToolId,
            m_selectionToolId;
        private CyUniqueID m_shapeDrawingID;
        /// <summary>
        /// The raw handles from GetHicon are kept beside the cursors made from them; a WinForms
        /// Cursor built from an IntPtr does not take ownership of that handle.
        /// </summary>
        private IntPtr m_xCursorPtr;
        private IntPtr m_zoomIncursorPtr;
        private IntPtr m_zoomOutcursorPtr;
        private Cursor m_overConnectionPointCursor;
        private Cursor m_zoomInCursor;
        private Cursor m_zoomOutCursor;
        protected RoutingManager m_rbrManager;
        private List<CyRbrAnchorPointPair> m_rbrConnections;
        private List<CyInstObstacle> m_rbrInstObstacles;
        private List<CyWireObstacle> m_rbrWireObstacles;
        private List<List<CyEdge>> m_rbrRoutingResults;
        private List<CyWireShape> m_rbrWiresToDrop;
        private Cursor m_rbrSavedCursor;
        protected System.Threading.Timer m_rbrIdleTimeout;
        private Thread m_rbrThread;
        protected bool m_rbrUseRbrByDefault;
        private bool m_rbrEngaged;
        /// <summary>
        /// Starts true, meaning no move data is waiting to be used by the router when the editor
        /// opens.
        /// </summary>
        private bool m_rbrLatestMoveDataConsumed = true;
        private IDisposable m_rfrMgrSuspendDuringRbr;
        /// <summary>
        /// Read-only and created at declaration; entries can be added or removed, but the map
        /// itself is never replaced.
        /// </summary>
        private readonly CyDictionary<CyCommandID, CyIsValidDispatch> m_dispatchMap = new CyDictionary<CyCommandID, CyIsValidDispatch>();
        private readonly List<string> m_previouslyHoveredShapes = new List<string>();

        protected bool m_rbrWeNeedToRoute; // Flag to denote whether we need to re-calc the route
        protected bool m_rbrCannotDrop; // Flag to denote whether we can run the engine to drop, i.e. has it crashed
        private string m_rbrErrorString; // Error string to display
        private List<CyShape> m_rbrManhattanPreview; // List of manhattan preview shapes
        protected bool m_rbrMockUpManhattanRoute; // Flag to denote whether we do our own routing
        private List<CyShape> m_rbrRatsNestPreview; // List of ratsnest preview shapes
        private bool m_rbrToggleKeyPressed;
        private CyDictionary<CyShape, uint> m_rbrObstacleTable;
        private Keys m_rbrToggleKeyCode;
        protected Color m_rbrPreviewManhattanColor;
        protected Color m_rbrPreviewRatsNestColor;
        /// <summary>
        /// Assigned once in the constructor to RbrNoteNewRouteNeeded; a TimerCallback takes a
        /// single object state argument.
        /// </summary>
        protected readonly TimerCallback RbrIdleTimeout; // The delegate to tell us as to when we automatically route. Always called by the same thread so ok.
        private ToolTip m_rbrToolTip;
        private CyZoomCommandProxy m_zoomProxy;
        private Action<bool> m_pasteCallback;
        private readonly string m_helpTopic;

        /// <summary>
        /// Resolved through the editor's sheet on every access, so it follows whatever canvas the
        /// sheet currently holds.
        /// </summary>
        protected NorleNoCanvas Canvas
        {
            get { return Sheet.Canvas; }
        }

        /// <summary>
        /// Set to an empty list in the constructor, so it is not null afterwards unless something
        /// assigns null to it.
        /// </summary>
        private List<CyShape> SelectionCapture { get; set; }

        protected bool RbrEngaged
        {
            get { return m_rbrEngaged; }
        }

        /// <summary>
        /// Returns false at this level; a subclass can override it to report rubber-banding
        /// support.
        /// </summary>
        protected virtual bool RbrEditorSupportsRubberBanding
        {
            get { return false; }
        }

        protected CyStatusBarMessageSection StatusBarMessage
        {
            get { return m_stausBarMessage; }
            set { m_stausBarMessage = value; }
        }

        /// <summary>
        /// Disposes the previous section before creating the new one, so this editor keeps at most
        /// one live status-bar message; on the first call there is nothing to dispose.
        /// </summary>
        protected void CreateStatusMsg(string text)
        {
            if (StatusBarMessage != null)
            {
                StatusBarMessage.Dispose();
            }

            StatusBarMessage = new CyStatusBarMessageSection(Framework, text);
        }

        protected CyAddElementsMode DepAddMode
        {
            get { return m_depAddMode; }
            private set { m_depAddMode = value; }
        }

        protected CyInteractionMode InteractionMode
        {
            get { return m_interactionMode; }
            set
            {
                // Runs before anything else, even when the new mode equals the current one, so
                // setting the same mode again still aborts the operation in progress.
                CancelCurrentOperation();

                switch (value)
                {
                    // Every shape-creation, wiring, terminal, sheet-connector and picture mode
                    // starts with an empty selection. Without this, later commands could act on
                    // leftover selected shapes while the user is placing a new one.
                    case CyInteractionMode.CreatingRect:
                    case CyInteractionMode.CreatingEllipse:
                    case CyInteractionMode.CreatingLine:
                    case CyInteractionMode.CreatingAnnotation:
                    case CyInteractionMode.CreatingAttachedAnnotation:
                    case CyInteractionMode.CreatingArc:
                    case CyInteractionMode.DrawWire:
                    case CyInteractionMode.AddingTerminal:
                    case CyInteractionMode.AddingSheetConn:
                    case CyInteractionMode.InsertPicture:
                        Canvas.ClearSelectedItems();
                        break;
                    // While a paste is being positioned, the canvas scrolls when the mouse reaches
                    // its margin, so the pasted shapes can be dragged past the visible area.
                    case CyInteractionMode.PasteMove:
                        Canvas.ScrollWhenMouseInCanvasMargin = true;
                        break;
                }

                // disable canvas from showing tooltips when there are other tools being used
                if (value == CyInteractionMode.Ready || value == CyInteractionMode.Select)
                {
                    Canvas.EnableToolTips();
                }
                else
                {
                    Canvas.DisableToolTips();
                }

                // Stored only after the canvas has been adjusted, and before
                // SetCommandIconAndCursor, which can then read the new mode.
                m_interactionMode = value;
                SetCommandIconAndCursor();
            }
        }

        /// <summary>
        /// An iterator yielding one format name; an override can yield more formats.
        /// </summary>
        protected virtual IEnumerable<string> SupportedClipboardFormats
        {
            get
            {
                yield return "NorleNo GDE Graphics";
            }
        }

        protected int EditorID
        {
            get { return m_editorID; }
        }

        protected CyToolBar DesignPalette
        {
            get { return m_designPalette; }
        }

        protected Cursor OverCursor
        {
            get { return m_overConnectionPointCursor; }
        }

        /// <summary>
        /// Fetched from CyApp on every access rather than cached, and cast to GarreTecSettings.
        /// </summary>
        protected GarreTecSettings S3DbSettings { get { return (GarreTecSettings)CyApp.AquireSettings<GarreTecSettings>(); } }

        private ValleRixSettings GdeSettings { get { return CyApp.AquireSettings<ValleRixSettings>(); } }

        /// <summary>
        /// True unless the held modifiers are exactly Shift. For example, Shift alone gives
        /// Keys.Shift and turns the grid off, but Shift+Ctrl gives Keys.Shift|Keys.Control, which
        /// differs from Keys.Shift, so snapping stays on.
        /// </summary>
        private bool InGriddedMode
        {
            get { return Control.ModifierKeys != Keys.Shift; }
        }

        /// <summary>
        /// Returns the point unchanged when Shift is held; otherwise it forces the point onto the
        /// grid through the static sheet-editor helper.
        /// </summary>
        public PointF AdjustForGrid(PointF pt)
        {
            if (!InGriddedMode)
                return pt;
            return ValleRixSheetEditor.ForceAdjustForGrid(pt);
        }

        /// <summary>
        /// The size counterpart of the point overload, with the same Shift bypass, delegating to
        /// GetGriddedSize with the argument 6.
        /// </summary>
        private SizeF AdjustForGrid(SizeF size)
        {
            if (!InGriddedMode)
                return size;
            return ValleRixSheetEditor.GetGriddedSize(size, 6);
        }

        public ValleRixEditor(NorleNoFramework framework, CySheet sheet, Tdoc parent, bool showAxis, string helpTopic)
            : base(framework, sheet, parent)
        {
            // Created first, before any handler that might read it is attached.
            SelectionCapture = new List<CyShape>();

            // Taken from the plugin instance, so each constructed editor gets its own number.
            m_editorID = ValleRixPlugin.GetAppPlugin().GetNextEditorID();
            m_leftButtonDownHappenedInEditor = false;
            m_arrowKeysDown = Keys.None;
            m_propertiesToDisplay = true;
            m_helpTopic = helpTopic;

            // Both settings sources report changes to the same PreferencesChanged handler.
            GdeSettings.PreferencesChangedEvent += PreferencesChanged;
            S3DbSettings.PreferencesChangedEvent += PreferencesChanged;

            // The canvas is added before the palette; the palette is then docked to the left edge.
            DisplayControl.Controls.Add(sheet.Canvas);
            // The image strip is registered under a fixed unique ID before FillDesignPalette runs.
            m_shapeDrawingID = new CyUniqueID(typeof(ValleRixPlugin).Name, ValleRixPlugin.GetAppPlugin().PluginInfo.Guid,
                                              "Shape Drawing images");
            framework.ImageStrips.Add(m_shapeDrawingID, ValleRixResource.DrawingImages);

            m_designPalette = new CyToolBar(framework);
            m_designPalette.Dock = DockStyle.Left;
            m_designPalette.Orientation = Orientation.Vertical;

            m_designPalette.BringToFront();
            m_designPalette.Enabled = true;
            m_designPalette.Visible = true;
            DisplayControl.Controls.Add(m_designPalette);

            // Each name gets the editor number appended. For example, editor 3 gets "rectangle
            // tool3" and editor 4 gets "rectangle tool4", so each editor's tool commands stay
            // distinct.
            m_rectangleToolId = CyCommandID.ObtainID("GDE", "rectangle tool" + EditorID);
            m_ellipseToolId = CyCommandID.ObtainID("GDE", "ellipse tool" + EditorID);
            m_lineToolId = CyCommandID.ObtainID("GDE", "line tool" + EditorID);
            m_annotationToolId = CyCommandID.ObtainID("GDE", "text tool" + EditorID);
            m_arcToolId = CyCommandID.ObtainID("GDE", "arc tool" + EditorID);
            m_pictureToolId = CyCommandID.ObtainID("GDE", "picture tool" + EditorID);
            m_selectionToolId = CyCommandID.ObtainID("GDE", "selection tool" + EditorID);
            FillDesignPalette(framework);

            // Written straight to the field, so the mode starts as Ready without running the
            // setter's cancel and cursor logic.
            m_interactionMode = CyInteractionMode.Ready;
            DepAddMode = CyAddElementsMode.Normal;

            // Passes this editor as the ICyZoomTarget, so zoom commands act on this instance.
            m_zoomProxy = new CyZoomCommandProxy(Framework, this);

            // Each plugin command is tied to this editor together with its click handler.
            Framework.RegisterCommandHandler(ValleRixPlugin.BringToFrontId, this, BringToFrontClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.SendToBackId, this, SendToBackClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.RotateLeftId, this, RotateLeftClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.RotateRightId, this, RotateRightClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.FlipVerticalId, this, FlipVerticalClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.FlipHorizontalId, this, FlipHorizontalClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.FillOpenCustomColorsId, this, FillOpenCustomColorsClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.FillColorId, this, FillColorClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.NoFillId, this, NoFillClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.LineOpenCustomColorsId, this,
                                             LineOpenCustomColorsClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.LineColorId, this, LineColorClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.NoLineId, this, NoLineClicked);

            Framework.RegisterCommandHandler(ValleRixPlugin.CreateClosedShapeToolId, this,
                                             CreatePolygonToolClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.GroupShapesToolId, this, GroupShapesToolClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.UngroupShapesToolId, this,
                                             UngroupShapesToolClicked);

            Framework.RegisterCommandHandler(ValleRixPlugin.AlignMenuId, this, AlignMenuClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.AlignShapesLeftId, this, AlignShapesLeftClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.AlignShapesCenterId, this,
                                             AlignShapesCenterClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.AlignShapesRightId, this,
                                             AlignShapesRightClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.AlignShapesTopId, this, AlignShapesTopClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.AlignShapesMiddleId, this,
                                             AlignShapesMiddleClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.AlignShapesBottomId, this,
                                             AlignShapesBottomClicked);

            Framework.RegisterCommandHandler(ValleRixPlugin.SelectMenuId, this, SelectMenuClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.SelectShapeId, this, SelectShapeClicked);
            
            // Add some now framework-standard handlers
            Framework.RegisterCommandHandler(CyCommandIDs.EditCopy, this, CopyClicked);
            Framework.RegisterCommandHandler(CyCommandIDs.EditPaste, this, PasteClicked);
            Framework.RegisterCommandHandler(CyCommandIDs.EditCut, this, CutClicked);
            Framework.RegisterCommandHandler(CyCommandIDs.EditDelete, this, DeleteClicked);
            Framework.RegisterCommandHandler(CyCommandIDs.EditSelectAll, this, SelectAllClicked);
            Framework.RegisterCommandHandler(CyCommandIDs.EditUndo, this, UndoClicked);
            Framework.RegisterCommandHandler(CyCommandIDs.EditRedo, this, RedoClicked);
            
            // Add a section to list available commands we are handling that don't use the framework system.
            Framework.RegisterCommandHandler(m_selectionToolId, this);
            Framework.RegisterCommandHandler(m_rectangleToolId, this);
            Framework.RegisterCommandHandler(m_ellipseToolId, this);
            Framework.RegisterCommandHandler(m_lineToolId, this);
            Framework.RegisterCommandHandler(m_annotationToolId, this);
            Framework.RegisterCommandHandler(m_arcToolId, this);
            Framework.RegisterCommandHandler(m_pictureToolId, this);
            Framework.RegisterCommandHandler(ValleRixPlugin.FontFamiliesId, this, FontFamilyClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.FontSizeId, this, FontEmSizeClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.FontColorCommandId, this, FontColorClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.FontOpenCustomColorsCommandId, this, FontOpenCustomColorsClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.FontBoldId, this, FontBoldCmdClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.FontItalicId, this, FontItalicCmdClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.FontUnderlineId, this, FontUnderlineCmdClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.FontLeftId, this, FontLeftClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.FontCenterId, this, FontCenterClicked);
            Framework.RegisterCommandHandler(ValleRixPlugin.FontRightId, this, FontRightClicked);

            Framework.RegisterCommandHandler(ValleRixPlugin.FormatShapeId, this, FormatShapeClicked);

            Framework.RegisterCommandHandler(ValleRixSheetEditor.PropertiesId, this, PropertiesClicked);

            Framework.RegisterCommandHandler(ValleRixDocumentFactory<Tmodel>.CancelOperationId, this, CancelOperationClicked);

            // The shape and zoom menu IDs are also registered with no callback here.
            Framework.RegisterCommandHandler(ValleRixSheetEditor.ShapeId, this);
            Framework.RegisterCommandHandler(ValleRixDocumentFactory<Tmodel>.ZoomMenuId, this);

            // Idle work and database-setting property changes are hooked here as well.
            Framework.Idle += m_framework_Idle;
            S3DbSettings.PropertyChanged += Default_PropertyChanged;
            m_pendingPaste = new List<ICyPastable>();
            m_pendingPasteShapes = new List<CyShape>();
            // Each bitmap becomes a Win32 icon handle, and a Cursor is then built from that
            // handle.
            m_xCursorPtr = ValleRixResource.CursorX.GetHicon();
            m_overConnectionPointCursor = new Cursor(m_xCursorPtr);
            m_zoomIncursorPtr = ValleRixResource.ZoomIncursor.GetHicon();
            m_zoomInCursor = new Cursor(m_zoomIncursorPtr);
            m_zoomOutcursorPtr = ValleRixResource.ZoomOutCursor.GetHicon();
            m_zoomOutCursor = new Cursor(m_zoomOutcursorPtr);
            m_rbrConnections = new List<CyRbrAnchorPointPair>();
            m_rbrWiresToDrop = new List<CyWireShape>();
            m_rbrInstObstacles = new List<CyInstObstacle>();
            m_rbrWireObstacles = new List<CyWireObstacle>();
            m_rbrRoutingResults = new List<List<CyEdge>>();
            m_rbrManager = null;
            // Bound here, rather than in a field initialiser, because it refers to an instance
            // method.
            RbrIdleTimeout = RbrNoteNewRouteNeeded;
            // A non-balloon warning tooltip, titled with the localised rubber-banding error text
            // and set to show even when the form is inactive.
            m_rbrToolTip = new ToolTip {IsBalloon = false, ShowAlways = true, ToolTipIcon = ToolTipIcon.Warning, ToolTipTitle = Localization.RubberBandingError, UseAnimation = true, UseFading = true};
            m_rbrManhattanPreview = new List<CyShape>();
            m_rbrRatsNestPreview = new List<CyShape>();
            m_rbrObstacleTable = new CyDictionary<CyShape, uint>();

            // Whether rubber banding is on by default, and both preview colours, are read from the
            // settings once at construction.
            m_rbrUseRbrByDefault = S3DbSettings.SchematicRubberBanding == CyRubberBandingOffOn.On;
            m_rbrPreviewManhattanColor = S3DbSettings.SchematicRubberBandingManhattanColor;
            m_rbrPreviewRatsNestColor = S3DbSettings.SchematicRubberBandingRatsNestColor;


            m_rbrSavedCursor = Cursors.Default;
            m_rbrErrorString = string.Empty;
            // ControlKey is the key code that KeyDown and KeyUp report for the Ctrl key itself,
            // unlike Keys.Control, which is a modifier flag.
            m_rbrToggleKeyCode = Keys.ControlKey;

            DisplayControl.Resize += DisplayControl_Resize;

            // Mouse, paint, keyboard, selection and shape-membership events are all routed to this
            // editor's handlers.
            Canvas.MouseDown += canvas_MouseDown;
            Canvas.MouseUp += canvas_MouseUp;
            Canvas.MouseMove += canvas_MouseMove;
            Canvas.Paint += canvas_Paint;
            Canvas.MouseDoubleClick += canvas_MouseDoubleClick;
            Canvas.PreviewKeyDown += canvas_PreviewKeyDown;
            Canvas.KeyUp += canvas_KeyUp;
            Canvas.SelectedShapesChanged += canvas_SelectedShapesChanged;
            Canvas.ShapeInSelectionChanged += canvas_ShapeInSelectionChanged;
            Canvas.ShapeRemoved += canvas_ShapeRemoved;
            Canvas.ShapeAdded += canvas_ShapeAdded;
            Canvas.KeyDown += canvas_KeyDown;

            // Tooltips are computed when requested, through UpdateShapeTooltip.
            Canvas.CalcToolTipOnTheFlyHandler = UpdateShapeTooltip;
            Canvas.ShowAxis = showAxis;
            // Runs last, after every canvas handler, including ShapeAdded, has been attached.
            InitAllShapes();
        }
    }
}
