/*
 * Drives the analog device view: a schematic canvas of device shapes, a tree table of components,
 * muxes, pins and nets, and a property area below it. The constructor hooks every canvas shape to
 * this control and builds lookup maps from shape keywords (adv names, location keys, style
 * associates and the three wounding tag kinds). It then hands those maps to a default controller
 * and a route-editing controller. Canvas and table events go to whichever controller is current,
 * and UpdateController is the single place that switches between the two. Shape styles are
 * computed from the model's used, locked, active and known-state answers together with reserved
 * keywords on the shapes. Dispose reverses the hookups made at construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;
using System.Xml.Serialization;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using CyElabPathInfo = NorleNo.Common.Db.GarreTec.CyElabInfoDB.CyElabPathInfo;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    /// <summary>
    /// Acts as the schematic's editor supporter while refusing every editing and undo request, and
    /// exposes a second interface used to query keyword and name mapping.
    /// </summary>
    class CyAnalogDeviceEditorControl : UserControl, IDrateZaupporter, ICyUnitTestAnalogDeviceEditorControl
    {
        /// <summary>
        /// Tree table whose rows carry CyAdvRow* entries in Tag; the context menu, filters and lock
        /// commands all switch on those entries.
        /// </summary>
        private CyTableView<CyTableViewMultiRowSelector> m_tableView;
        /// <summary>
        /// Placeholder that SetBuildResults shows in m_tabAreaPanel in place of the table and
        /// toolbar when there are no build results.
        /// </summary>
        private CyCenteredTextControl m_noBuildResultsCtrl;
        private CyToolBar m_tableToolbar;

        private CyAnalogDeviceModel ResModel { get; set; }
        private CySchematic Model { get; set; }
        private ICyResourceEditorMgr DWRMgr { get; set; }

        private PropertyGrid m_pGrid;
        private SplitterPanel m_propertiesArea;
        private ICyAmuxSynthesisControl m_muxSynthControl;

        /// <summary>
        /// Assigned only in InitializeCanvas, so it stays 0 when the schematic was already using a
        /// canvas; the default controller gets whatever value it holds at construction.
        /// </summary>
        private int RatsNestLayerKey;
        private NorleNoFramework m_framework;
        /// <summary>
        /// Created lazily by the ShapePreference getter and disposed in PerformDispose if it was
        /// created.
        /// </summary>
        private CyAnalogDevicePreferences m_prefs;
        private Metafile m_lockImage;
        /// <summary>
        /// The annotation tagged BUILD_RESULTS_TAG; if several shapes carry the tag, the last one
        /// scanned wins, and it stays null when none does.
        /// </summary>
        private CyAnnotation m_buildResultsShape;

        /// <summary>
        /// Maps each non-reserved keyword to every shape that Apply visits under the tagged shape;
        /// UpdateShapeStyles restyles these associates when the keyword equals an adv name.
        /// </summary>
        private Dictionary<string, List<CyShape>> m_styleMap;
        /// <summary>
        /// Maps a wounding name (the keyword with its "w:", "wo:" or "wn:" prefix removed) to the
        /// shapes carrying it, whichever prefix was used.
        /// </summary>
        private Dictionary<string, List<CyShape>> m_woundingMap;

        /// <summary>
        /// Per-shape sets of wounding names split by prefix; UpdateShapesVisibleState removes
        /// entries from the "and" sets as it works, so they are consumed by that single pass.
        /// </summary>
        private Dictionary<CyShape, HashSet<string>> m_orWoundingTagMap;
        private Dictionary<CyShape, HashSet<string>> m_andWoundingTagMap;
        private Dictionary<CyShape, HashSet<string>> m_notWoundingTagMap;

        /// <summary>
        /// Adv name to shapes; both controllers receive this same dictionary instance, so it must
        /// be filled before they are constructed.
        /// </summary>
        private Dictionary<string, List<CyShape>> m_advNameToShapesMap;
        /// <summary>
        /// Location key to instance shape; filled with Add, so two instance shapes with the same
        /// location key throw during construction.
        /// </summary>
        private Dictionary<string, CyInstShape> m_locToInstShapesMap;

        private CyAdvDefaultController m_defaultController;
        private CyRouteEditingController m_routeEditingController;
        /// <summary>
        /// Receives all canvas and table input; change it only through UpdateController so the old
        /// controller is told to relinquish control.
        /// </summary>
        private ICyAdvController m_currentController;

        internal readonly ICyAnalogDeviceEditor ParentEditor;
        /// <summary>
        /// The parent editor doubles as the color store.
        /// </summary>
        internal ICyADVColorStore ColorStore { get { return ParentEditor; } }

        private Cursor m_ohmCursor;

        #region Constants

        /// <summary>
        /// Shape keywords this control interprets itself; together with keywords starting with the
        /// prefixes below they count as reserved and never enter m_styleMap.
        /// </summary>
        private const string REMVOE_SHAPE_TAG = "RemoveShape";
        private const string BREAKPOINT_ENABLED_SHAPE_TAG = "BPEnabled";
        private const string BREAKPOINT_DISABLED_SHAPE_TAG = "BPDisabled";

        /// <summary>
        /// "w:" hides a shape once every named element is absent, "wo:" hides it as soon as any
        /// named element is absent, and "wn:" hides it when the named element exists.
        /// </summary>
        private const string AND_WOUNDING_PREFIX = "w:";
        private const string OR_WOUNDING_PREFIX = "wo:";
        private const string NOT_WOUNDING_PREFIX = "wn:";

        private const string UPDATE_OUTLINE_TAG = "UpdateOutline";
        private const string UPDATE_FILL_TAG = "UpdateFill";
        private const string INVERT_FILL_TAG = "InvertFill";
        private const string INVERT_OUTLINE_TAG = "InvertOutline";
        private const string LOCK_PLACEMENT_TAG = "Lock";
        private const string BUILD_RESULTS_TAG = "BuildResultsTime";
        private const string IS_DIGITAL_TAG = "Digital";
        private const string REMOVE_IF_PSOC3_TAG = "RemoveIfPSoC3";

        /// <summary>
        /// Also a reserved prefix, so wire-proxy keywords are neither style associates nor wounding
        /// tags.
        /// </summary>
        internal const string WIRE_PROXY_PREFIX = "wire:";

        /// <summary>
        /// Exact-match reserved keywords checked by IsReseveredTag.
        /// </summary>
        private static readonly HashSet<string> RESERVED_TAGS =
            new HashSet<string>
            {
                UPDATE_OUTLINE_TAG,
                UPDATE_FILL_TAG,
                INVERT_FILL_TAG,
                INVERT_OUTLINE_TAG,
                LOCK_PLACEMENT_TAG,
                BUILD_RESULTS_TAG,
                IS_DIGITAL_TAG,
                REMVOE_SHAPE_TAG,
                BREAKPOINT_ENABLED_SHAPE_TAG,
                BREAKPOINT_DISABLED_SHAPE_TAG,
                REMOVE_IF_PSOC3_TAG
            };

        /// <summary>
        /// Reserved prefixes; they differ by their second character, so a keyword matches at most
        /// one of the wounding prefixes.
        /// </summary>
        private static readonly string[] RESERVED_TAG_PREFIXES = new[] { AND_WOUNDING_PREFIX, OR_WOUNDING_PREFIX, NOT_WOUNDING_PREFIX, WIRE_PROXY_PREFIX};

        private const string COMP_FILTER = "CompFilter";
        private const string MUX_FILTER = "MuxFilter";
        private const string PIN_FILTER = "PinFilter";

        /// <summary>
        /// Keys into the table's image list for mux and pin rows.
        /// </summary>
        private const string MUX_TABLE_IMAGE_KEY = "MUX";
        private const string PIN_TABLE_IMAGE_KEY = "PIN";

        /// <summary>
        /// Column names; CreateRow builds cells in the order name, lock, color, type, which must
        /// match the order InitCompTableColumns adds the columns.
        /// </summary>
        private const string NAME_COL = "Name";
        private const string COLOR_COL = "Color";
        private const string TYPE_COL = "Type";
        private const string LOCK_COL = "Lock";

        #endregion

        /// <summary>
        /// Builds only the designer layout; the model, canvas, table and controllers stay unset, so
        /// members that use them need the other constructor.
        /// </summary>
        public CyAnalogDeviceEditorControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets up the canvas and table, hooks the shapes, builds the keyword maps and computes
        /// initial visibility, then creates the two controllers. Those steps must stay in this
        /// order because the controllers take the finished maps.
        /// </summary>
        public CyAnalogDeviceEditorControl(CyAnalogDeviceModel resModel, NorleNoFramework framework, ICyAnalogDeviceEditor parent, ICyResourceEditorMgr dwrMgr, CySchematic model)
        {
            InitializeComponent();

            ParentEditor = parent;

            // Cursor built from embedded resource bytes and handed to the default controller;
            // disposed in PerformDispose.
            m_ohmCursor = new Cursor(new MemoryStream(cyfitlib.OhmCursor));

            Model = model;

            m_propertiesArea = splitContainer2.Panel2;

            // Lock overlay image drawn by DrawLock over locked shapes; disposed in PerformDispose.
            using (var ms = new MemoryStream(cyfitlib.LockEMF))
            {
                m_lockImage = new Metafile(ms);
            }

            ResModel = resModel;
            m_framework = framework;
            DWRMgr = dwrMgr;

            m_nothingSelectedPropMsg.Font = DefaultFont;
            m_nothingSelectedPropMsg.Text = "Select a single item to view its properties.";

            Model.EditorSupporter = this; //Not using the canvas in the schematic, so it won't get set for free.

            // Only when the schematic isn't already using a canvas does InitializeCanvas switch it
            // on, strip the page shape and add the rats-nest layer.
            if (!Model.SheetMgr.IsUseCanvas)
            {
                InitializeCanvas();
            }

            // Tooltip text is computed when it is needed, through SetToolTip.
            Canvas.CalcToolTipOnTheFlyHandler = this.SetToolTip;
            Canvas.EnableZoomToRect(ParentEditor.ZoomToRect);

            m_verticalSplitContainer.Panel1.Controls.Add(Canvas);

            // The property grid, the mux synthesis control and the nothing-selected message all
            // fill the same panel, so which one shows depends on z-order; bringing the message to
            // the front makes it the initial view.
            m_pGrid = new PropertyGrid();
            m_pGrid.Dock = DockStyle.Fill;

            m_propertiesArea.Controls.Add(m_pGrid);

            m_muxSynthControl = CyAmuxSynthesisControl.Create();
            m_muxSynthControl.Control.Dock = DockStyle.Fill;

            m_propertiesArea.Controls.Add(m_muxSynthControl.Control);

            m_propertiesArea.Controls.Add(m_nothingSelectedPropMsg);

            m_nothingSelectedPropMsg.BringToFront();

            // Created here but not parented until SetBuildResults reports that no results exist.
            m_noBuildResultsCtrl = new CyCenteredTextControl();
            m_noBuildResultsCtrl.Font = DefaultFont;
            m_noBuildResultsCtrl.Dock = DockStyle.Fill;
            m_noBuildResultsCtrl.Text =
                "Build the associated project to view the analog place and route results.";

            // Must run before the SelectionChanged subscription below, because m_tableView is
            // created inside it.
            InitializeTable();

            Canvas.MouseClick += this.Canvas_MouseClick;
            Canvas.MouseMove += this.Canvas_MouseMove;
            m_tableView.Selection.SelectionChanged += this.m_tableview_SelectionChanged;
            m_muxSynthControl.SelectedArmIndexesChanged += this.m_muxSynthControl_SelectedArmIndexesChanged;

            // Rendering is suspended so that hooking shapes, building maps and changing visibility
            // do not repaint the canvas once per change.
            Canvas.SuspendRendering();

            InitializeShapes();
            // Must precede UpdateShapesVisibleState, which reads the wounding maps built here.
            InitShapeAssociations();
            UpdateShapesVisibleState();

            Canvas.ResumeRendering();

            m_defaultController = new CyAdvDefaultController(ResModel, m_tableView, Canvas, m_nothingSelectedPropMsg,
                m_pGrid, m_muxSynthControl, m_advNameToShapesMap, m_locToInstShapesMap, ColorStore, m_ohmCursor,
                framework, DWRMgr, this, RatsNestLayerKey, m_prefs.WireSize);

            m_routeEditingController = new CyRouteEditingController(ResModel, Canvas, this, m_advNameToShapesMap, parent, m_verticalSplitContainer);

            m_currentController = m_defaultController;
        }

        #region Init Methods
        /// <summary>
        /// Rebuilds every keyword and name map from scratch in one pass over the canvas's top-level
        /// shapes.
        /// </summary>
        private void InitShapeAssociations()
        {
            m_styleMap = new Dictionary<string, List<CyShape>>();
            m_woundingMap = new Dictionary<string, List<CyShape>>();

            m_orWoundingTagMap = new Dictionary<CyShape, HashSet<string>>();
            m_andWoundingTagMap = new Dictionary<CyShape, HashSet<string>>();
            m_notWoundingTagMap = new Dictionary<CyShape, HashSet<string>>();

            m_advNameToShapesMap = new Dictionary<string, List<CyShape>>();
            m_locToInstShapesMap = new Dictionary<string, CyInstShape>();

            foreach (var shape in Canvas.Shapes)
            {
                CyAnalogDeviceAdaptor.CyShapeType type;

                // The out parameter tells whether the shape is an instance, wire or other kind;
                // shapes with no adv name are left out of the name map but still have their
                // keywords scanned.
                string advName = CyAnalogDeviceAdaptor.GetAdvName(shape, out type);
                //if adv name is not an empty string insert into the dictionary
                if (!string.IsNullOrEmpty(advName))
                {
                    m_advNameToShapesMap.AddToList(advName, shape);
                }

                // Instance shapes are indexed by their chip location; shapes whose location can't
                // be resolved are left out of the location map.
                if (type == CyAnalogDeviceAdaptor.CyShapeType.Instance)
                {
                    CyInstShape instShape = shape as CyInstShape;
                    CyPkChip chip = ResModel.MappedDesign.Chip;
                    var loc = ResModel.GetInstLocation(chip, ResModel.DWRMgr, instShape.Instance);
                    if (loc != null)
                    {
                        m_locToInstShapesMap.Add(CyAnalogDeviceAdaptor.GetLocKey(loc), instShape);
                    }
                }

                // Each non-empty keyword is tested against all three wounding prefixes, then
                // sorted into style associates or the build-results marker.
                foreach (string keyword in shape.Keywords.Where(keyword => !string.IsNullOrEmpty(keyword)))
                {
                    ProcessWoundingTag(AND_WOUNDING_PREFIX, keyword, shape, m_andWoundingTagMap);
                    ProcessWoundingTag(OR_WOUNDING_PREFIX, keyword, shape, m_orWoundingTagMap);
                    ProcessWoundingTag(NOT_WOUNDING_PREFIX, keyword, shape, m_notWoundingTagMap);

                    // Reserved keywords never become style associates; of those, only
                    // BUILD_RESULTS_TAG has any effect here.
                    if (!IsReseveredTag(keyword))
                    {
                        shape.Apply(subShape => m_styleMap.AddToList(keyword, subShape));
                    }
                    else if (keyword.Equals(BUILD_RESULTS_TAG))
                    {
                        // The cast yields null if a non-annotation shape carries the tag.
                        m_buildResultsShape = shape as CyAnnotation;
                    }
                }
            }
        }

        /// <summary>
        /// For prefix "wo:" and keyword "wo:abc", the name "abc" is added to the shape's set in
        /// tagMap, and the shape is listed under "abc" in m_woundingMap.
        /// </summary>
        private void ProcessWoundingTag(string prefix, string keyword, CyShape shape, IDictionary<CyShape, HashSet<string>> tagMap)
        {
            if (keyword.StartsWith(prefix))
            {
                string wTag = keyword.Substring(prefix.Length, keyword.Length - prefix.Length);
                tagMap.AddToList(shape, wTag);
                m_woundingMap.AddToList(wTag, shape);
            }
        }

        /// <summary>
        /// True for an exact reserved keyword such as "Lock" or for any keyword with a reserved
        /// prefix such as "wire:x"; a plain keyword such as "myTag" returns false.
        /// </summary>
        private bool IsReseveredTag(string keyword)
        {
            if (RESERVED_TAGS.Contains(keyword)) return true;
            return RESERVED_TAG_PREFIXES.Any(prefix => keyword.StartsWith(prefix));
        }
        #endregion

        /// <summary>
        /// Undoes the constructor's hookups: controller and cursor disposal, event unsubscription,
        /// and clearing EditorSupporter on every shape, the schematic and the page shape. The
        /// canvas belongs to the active sheet, so it is removed from the panel here but not
        /// disposed.
        /// </summary>
        private void PerformDispose()
        {
            m_ohmCursor.Dispose();
            m_routeEditingController.Dispose();

            Canvas.CalcToolTipOnTheFlyHandler = null;
            Canvas.DisableZoomToRect();
            Canvas.MouseClick -= this.Canvas_MouseClick;
            Canvas.MouseMove -= this.Canvas_MouseMove;
            m_tableView.Selection.SelectionChanged -= this.m_tableview_SelectionChanged;
            m_muxSynthControl.SelectedArmIndexesChanged -= this.m_muxSynthControl_SelectedArmIndexesChanged;
            m_verticalSplitContainer.Panel1.Controls.Remove(Canvas);
            foreach (var shape in Canvas.Shapes)
            {
                shape.Paint -= this.shape_Paint;
                ICyGdeShape gdeShape = shape as ICyGdeShape;
                if (gdeShape != null)
                {
                    gdeShape.EditorSupporter = null;
                }
            }

            Model.EditorSupporter = null;

            CySheet sheet = Model.SheetMgr.ActiveSheet;
            sheet.PageShape.Paint -= this.shape_Paint;
            sheet.PageShape.EditorSupporter = null;

            if (m_prefs != null)
            {
                m_prefs.Dispose();
            }

            m_lockImage.Dispose();
            m_lockedMap.Clear();
        }

        /// <summary>
        /// Subscribes shape_Paint so locked shapes get their overlay, and gives each gde shape this
        /// control and the framework. Then asks the schematic to refresh shapes from preferences
        /// and to recompute solder dots.
        /// </summary>
        private void InitializeShapes()
        {
            foreach (CyShape shape in Canvas.Shapes)
            {
                shape.Paint += this.shape_Paint;
                ICyGdeShape gdeShape = shape as ICyGdeShape;

                if (gdeShape != null)
                {
                    gdeShape.EditorSupporter = this;
                    gdeShape.Framework = m_framework;
                }
            }
            
            Model.UpdateAllShapesFromPreferences();
            Model.UpdateSolderDots();
        }

        /// <summary>
        /// Captures the table's selection state so RestoreState can reapply it, for example after
        /// the rows are rebuilt.
        /// </summary>
        public CyTableViewMultiRowSelectState SaveState()
        {
            return CyTableViewMultiRowSelectState.Save(m_tableView);
        }

        public void RestoreState(CyTableViewMultiRowSelectState state)
        {
            state.Restore(m_tableView);
        }

        private void InitializeTable()
        {
            m_tableView = new CyTableView<CyTableViewMultiRowSelector>(new CyTableContextMenuDisplayer(m_framework, this));
            m_tableView.AllowSelectionOfHiddenRows = true;
            m_tableView.RowHeadersVisible = false;
            m_tableView.Dock = DockStyle.Fill;
            m_tableView.CurrentCellRequired = false;
            m_tableView.Images.AddImage(MUX_TABLE_IMAGE_KEY, cyfitlib.MuxImage);
            m_tableView.Images.AddImage(PIN_TABLE_IMAGE_KEY, cyfitlib.PinImage);
            // Row identity comes from the chain of names, so a row keeps its identity across
            // rebuilds as long as its name path stays the same.
            m_tableView.MakeId = RowIdMaker;

            InitCompTableColumns(m_tableView);

            m_tableView.CellValueChanged += this.m_componentTableView_CellValueChanged;

            m_tableToolbar = new CyToolBar(m_framework);
            m_tableToolbar.Dock = DockStyle.Top;

            BarCommand cmd = m_framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.FilterLabelId);
            m_tableToolbar.CommandLinks.Add(cmd.CreateCommandLink());

            // Add filter commands to table
            cmd = m_framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.FilterCompsId);
            m_tableToolbar.CommandLinks.Add(cmd.CreateCommandLink());

            cmd = m_framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.FilterMuxesId);
            BarCommandLink link = cmd.CreateCommandLink();
            link.BeginAGroup = true;
            link.DisplayStyle = BarCommandLinkDisplayStyle.ImageAndText;
            m_tableToolbar.CommandLinks.Add(link);

            cmd = m_framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.FilterPinsId);
            link = cmd.CreateCommandLink();
            link.BeginAGroup = true;
            link.DisplayStyle = BarCommandLinkDisplayStyle.ImageAndText;
            m_tableToolbar.CommandLinks.Add(link);
        }

        /// <summary>
        /// Walks from the row up to the root, prepending the separator and then the name. For
        /// "Net1" under "Comp" on Windows (separator ';'), the first step gives "Net1;" and the
        /// second gives "Comp;Net1;".
        /// </summary>
        private static string RowIdMaker(CyTableViewRow row)
        {
            StringBuilder sb = new StringBuilder();
            for (CyTableViewRow currentRow = row; currentRow != null; currentRow = currentRow.ParentRow)
            {
                sb.Insert(0, Path.PathSeparator);
                sb.Insert(0, currentRow.Cells[NAME_COL].Value.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Used for both the live table and the print table, so any column change affects both. The
        /// lock column is visible only when the model supports route editing, and its header
        /// drop-down carries the lock, unlock and cleanup commands.
        /// </summary>
        private void InitCompTableColumns(CyTableViewBase table)
        {
            CyTableViewColumn nameColumn = new CyTableViewColumn();
            nameColumn.Name = NAME_COL;
            nameColumn.SortAutomatically = true;
            nameColumn.Readonly = true;
            CyTableViewColumnHeaderCell nameCell = new CyTableViewColumnHeaderCell(cyp3fit.Name);
            nameColumn.HeaderCell = nameCell;
            nameColumn.SizeMode = CyTableViewSizeMode.Fixed;
            table.Columns.Add(nameColumn);

            CyTableViewColumn lockedColumn = new CyTableViewColumn();
            lockedColumn.Visible = ResModel.SupportsRouteEditing();
            lockedColumn.Name = LOCK_COL;
            lockedColumn.SortAutomatically = false;
            CyTableViewSplitColumnHeaderCell lockedCell = new CyTableViewSplitColumnHeaderCell();
            lockedCell.Text = cyp3fit.Locked;
            lockedCell.Items.Add(cyp3fit.LockAll, null, (sender, e) => LockAll());
            lockedCell.Items.Add(cyp3fit.UnlockAll, null, (sender, e) => UnlockAll());
            lockedCell.Items.Add(new ToolStripSeparator());
            lockedCell.Items.Add("Lock selection", null,
                                 (sender, e) => LockSelection());
            lockedCell.Items.Add("Unlock selection", null,
                                 (sender, e) => UnlockSelection());
            lockedCell.Items.Add(new ToolStripSeparator());

            // Route locks are cleaned only when the dialog returns OK, using the items the user
            // chose in it.
            lockedCell.Items.Add("Cleanup ...", null, (sender, e) =>
            {
                using (CyLockingCleanup dlg = new CyLockingCleanup(ResModel))
                {
                    switch (dlg.ShowDialog(this))
                    {
                        case DialogResult.OK:
                            ResModel.CleanupRouteLocks(dlg.CleanupItems);
                            break;
                    }
                }
            });

            lockedColumn.HeaderCell = lockedCell;
            lockedColumn.SizeMode = CyTableViewSizeMode.AutoSizeToAllCells;
            table.Columns.Add(lockedColumn);

            CyTableViewColumn colorColumn = new CyTableViewColumn();
            colorColumn.Name = COLOR_COL;
            colorColumn.SortAutomatically = false;
            colorColumn.HeaderCell = new CyTableViewColumnHeaderCell(cyp3fit.Color);
            colorColumn.SizeMode = CyTableViewSizeMode.AutoSizeToAllCells;
            table.Columns.Add(colorColumn);

            CyTableViewColumn typeColumn = new CyTableViewColumn();
            typeColumn.Readonly = true;
            typeColumn.Name = TYPE_COL;
            typeColumn.SortAutomatically = false;
            typeColumn.HeaderCell = new CyTableViewColumnHeaderCell(cyp3fit.Type);
            typeColumn.SizeMode = CyTableViewSizeMode.AutoSizeToAllCells;
            table.Columns.Add(typeColumn);
        }

        /// <summary>
        /// The color column exists only on net rows, because only AddNet asks CreateRow for a color
        /// cell. A change there is copied to every row of the same fitter signal, saved in the
        /// color store, and the signal's route shapes are restyled. A lock-column change locks or
        /// unlocks just the edited row.
        /// </summary>
        private void m_componentTableView_CellValueChanged(object sender, CyTableViewCellEventArgs e)
        {
            if (e.Cell.ColumnIndex == m_tableView.Columns[COLOR_COL].Index)
            {
                CyTableViewColorCell colorCell = e.Cell as CyTableViewColorCell;
                CyAdvRowFitterSignalEntry advInfo = e.Cell.OwningRow.Tag as CyAdvRowFitterSignalEntry;

                // Detached while sibling rows get the new color, so those programmatic changes
                // don't re-enter this handler.
                m_tableView.CellValueChanged -= this.m_componentTableView_CellValueChanged;

                foreach (var row in GetAssociatedFitterSignalRows(m_tableView, advInfo.FitterSignalName))
                {
                    ((CyTableViewColorCell)row.Cells[COLOR_COL]).Color = colorCell.Color;
                }

                m_tableView.CellValueChanged += this.m_componentTableView_CellValueChanged;

                // Suspended so restyling every switch and wire on the route causes one repaint
                // instead of many.
                Canvas.SuspendRendering();
                ColorStore.SaveSelectedColor(advInfo.FitterSignalName, colorCell.Color);
                UpdateRouteShapesStyles(advInfo.FitterSignalName);

                Canvas.ResumeRendering();
            }
            else if (e.Cell.ColumnIndex == m_tableView.Columns[LOCK_COL].Index)
            {
                LockRows(new[] { e.Cell.OwningRow }, ((CyTableViewCheckBoxCell)e.Cell).Checked);
            }
        }

        /// <summary>
        /// Applies to the selected rows themselves, not their descendants; LockAll uses
        /// LockRowsAtOrBelow instead.
        /// </summary>
        private void UnlockSelection()
        {
            LockRows(m_tableView.Selection.SelectedItems, false);
        }
        private void LockSelection()
        {
            LockRows(m_tableView.Selection.SelectedItems, true);
        }

        /// <summary>
        /// Gathers the names CyAdvTableSelectionController.GetRtlNames reports for each top-level
        /// row, removing duplicates, and passes only those names, with no fitter signal names, to
        /// the model.
        /// </summary>
        internal void UnlockAll()
        {
            List<string> selected = new List<string>();
            foreach (CyTableViewRow row in m_tableView.Rows)
            {
                foreach (string ultra in CyAdvTableSelectionController.GetRtlNames(row))
                {
                    if (!selected.Contains(ultra))
                    {
                        selected.Add(ultra);
                    }
                }
            }

            ResModel.UnlockAll(selected);
        }

        /// <summary>
        /// Starts from the top-level rows and relies on LockRowsAtOrBelow to collect names for each
        /// row's subtree.
        /// </summary>
        internal void LockAll()
        {
            LockRowsAtOrBelow(m_tableView.Rows, true);
        }

        /// <summary>
        /// Rows tagged with an instance entry contribute their RTL name and rows tagged with a
        /// fitter-signal entry contribute the signal name; any other tag is ignored. Duplicates are
        /// dropped with a linear Contains check before one model call.
        /// </summary>
        private void LockRows(IEnumerable<CyTableViewRow> rows, bool locked)
        {
            List<string> rtlNames = new List<string>();
            List<string> fitterSignalNames = new List<string>();
            foreach (CyTableViewRow row in rows)
            {
                CyAdvRowInstEntry instEntry = row.Tag as CyAdvRowInstEntry;
                if (instEntry != null)
                {
                    if (!rtlNames.Contains(instEntry.RtlName))
                    {
                        rtlNames.Add(instEntry.RtlName);
                    }
                }
                else
                {
                    CyAdvRowFitterSignalEntry fsEntry = row.Tag as CyAdvRowFitterSignalEntry;
                    if (fsEntry != null && !fitterSignalNames.Contains(fsEntry.FitterSignalName))
                    {
                        fitterSignalNames.Add(fsEntry.FitterSignalName);
                    }
                } 
            }

            ResModel.Lock(rtlNames, fitterSignalNames, locked);
        }

        /// <summary>
        /// Same as LockRows, except that the names come from CyAdvTableSelectionController, which
        /// reports RTL and fitter signal names per row rather than reading the row's own tag.
        /// </summary>
        private void LockRowsAtOrBelow(IEnumerable<CyTableViewRow> rows, bool locked)
        {
            List<string> rtlNames = new List<string>();
            List<string> fitterSignalNames = new List<string>();
            foreach (CyTableViewRow row in rows)
            {
                foreach (string ultra in CyAdvTableSelectionController.GetRtlNames(row))
                {
                    if (!rtlNames.Contains(ultra))
                    {
                        rtlNames.Add(ultra);
                    }
                }

                foreach (string fitterSignalName in CyAdvTableSelectionController.GetFsNames(row))
                {
                    if (!fitterSignalNames.Contains(fitterSignalName))
                    {
                        fitterSignalNames.Add(fitterSignalName);
                    }
                }
            }

            ResModel.Lock(rtlNames, fitterSignalNames, locked);
        }

        /// <summary>
        /// Answered by the current controller, although SelectAll below always calls the default
        /// controller.
        /// </summary>
        public bool SelectAllSupported 
        {
            get { return m_currentController.SelectAllSupported; }
        }

        /// <summary>
        /// Read from the default controller even while route editing is active.
        /// </summary>
        public void GetCurrentSelection(out List<string> rtlNames, out List<string> fsNames)
        {
            m_defaultController.GetCurrentSelection(out rtlNames, out fsNames);
        }

        /// <summary>
        /// Switching back to the default controller first makes the route-editing controller
        /// relinquish control before the new selection is applied.
        /// </summary>
        public void SetSelection(List<string> rtlNames, List<string> fsNames)
        {
            UpdateController(m_defaultController);
            m_defaultController.Select(rtlNames, fsNames);
        }

        public void ClearSelection()
        {
            UpdateController(m_defaultController);
            m_defaultController.ClearSelection();
        }

        public void SelectAll()
        {
            m_defaultController.SelectAll();
        }

        public void EditorHidden()
        {
            m_currentController.EditorHidden();
        }

        /// <summary>
        /// The current controller sees the change before any switch, so a route-editing controller
        /// handles the new data before it relinquishes. The lock column is refreshed because
        /// route-editing support can change with the data.
        /// </summary>
        public void DataChanged()
        {
            m_currentController.DataChanged();
            UpdateController(m_defaultController);
            m_tableView.Columns[LOCK_COL].Visible = ResModel.SupportsRouteEditing();
        }

        /// <summary>
        /// No-op when the requested controller is already current. The field is reassigned before
        /// RelinquishControl runs, so during that call m_currentController already points at the
        /// new controller. The new controller then receives the mouse position in client
        /// coordinates.
        /// </summary>
        private void UpdateController(ICyAdvController newController)
        {
            if (m_currentController != newController)
            {
                ICyAdvController oldController = m_currentController;
                m_currentController = newController;
                oldController.RelinquishControl();
                m_currentController.TakeControl(PointToClient(MousePosition));
            }
        }

        /// <summary>
        /// Stores the chosen arms for this mux in the model, returns to the default controller and
        /// restarts the ohm meter so it reflects the new arms.
        /// </summary>
        void m_muxSynthControl_SelectedArmIndexesChanged(object sender, EventArgs e)
        {
            //record in model
            ResModel.SetActiveArms(m_muxSynthControl.MuxRtlName, m_muxSynthControl.SelectedArmIndexes);
            UpdateController(m_defaultController);
            m_defaultController.RestartOhmMeter();
        }

        void m_tableview_SelectionChanged(object sender, CyTableViewMultiSelectionEventArgs<CyTableViewRow> e)
        {
            m_currentController.TableSelectionChanged(e);
        }

        /// <summary>
        /// Mouse moves made while zooming or panning aren't forwarded, so those gestures don't
        /// count as diagram input.
        /// </summary>
        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (!Canvas.IsZooming && !Canvas.IsPanning)
            {
                m_currentController.DiagramMouseMove(e);
            }
        }

        private void Canvas_MouseClick(object sender, MouseEventArgs e)
        {
            if (!Canvas.IsZooming && !Canvas.IsPanning)
            {
                m_currentController.DiagramMouseClick(e);
            }
        }

        /// <summary>
        /// Route editing starts by making the route-editing controller current, then handing it the
        /// net.
        /// </summary>
        internal void ReRouteNet(string netName)
        {
            UpdateController(m_routeEditingController);
            m_routeEditingController.ReRouteNet(netName);
        }

        internal void ReRouteMux(CyADVMuxInfo muxInfo, int arm)
        {
            UpdateController(m_routeEditingController);
            m_routeEditingController.ReRouteMux(muxInfo, arm);
        }

        /// <summary>
        /// The edit is committed while the route-editing controller is still current; switching
        /// back afterwards makes it relinquish control.
        /// </summary>
        internal void CompleteEditingAction()
        {
            m_routeEditingController.CompleteEditingAction();

            UpdateController(m_defaultController);
        }

        /// <summary>
        /// Cancelling is just the switch back, so whatever the route-editing controller leaves
        /// undone is left to its RelinquishControl.
        /// </summary>
        internal void CancelEditingAction()
        {
            UpdateController(m_defaultController);
        }

        /// <summary>
        /// Turns on the canvas for the schematic's sheet, copies the page's normal fill color to
        /// the canvas background, removes the page shape and adds the rats-nest layer whose key the
        /// default controller receives.
        /// </summary>
        private void InitializeCanvas()
        {
            Rectangle bounds = new Rectangle(-12 * 72, -12, 24 * 71, 24 * 83);

            Model.SheetMgr.SetIsUseCanvas(true, bounds);

            Model.SetupCanvas();

            CySheet sheet = Model.SheetMgr.ActiveSheet;

            sheet.PageShape.UpdateFromPreferences();
            SolidBrush backBrush = sheet.PageShape.StyleNormal.Fill as SolidBrush;

            Canvas.BackColor = backBrush.Color;

            //Remove the background shape, because we don't want a border, which the background uses the border style preference
            Canvas.Remove(sheet.PageShape);
            Canvas.UsingPageBorderLayout = false;
            Canvas.ShowShadowSelection = false;

            RatsNestLayerKey = Canvas.AddLayer("RATS NEST", false).LayerKey;
        }

        /// <summary>
        /// Read from the schematic's active sheet on every access rather than cached.
        /// </summary>
        private NorleNoCanvas Canvas
        {
            get 
            {
                CySheet sheet = Model.SheetMgr.ActiveSheet;
                return sheet.Canvas;
            }
        }

        internal void ZoomTo(RectangleF clientRect, float minZoomPercent, float maxZoomPercent)
        {
            Canvas.ZoomTo(clientRect, minZoomPercent, maxZoomPercent);
        }

        /// <summary>
        /// Filled by UpdateCachedLockedValues; shapes without an entry, or with false, get no lock
        /// overlay when they paint.
        /// </summary>
        private readonly Dictionary<CyShape, bool> m_lockedMap = new Dictionary<CyShape,bool>();

        /// <summary>
        /// Runs after each hooked shape paints and draws the lock image over shapes cached as
        /// locked.
        /// </summary>
        private void shape_Paint(object sender, PaintEventArgs e)
        {
            CyShape shape = sender as CyShape;

            if (m_lockedMap.ContainsKey(shape) && m_lockedMap[shape])
            {
                DrawLock(e, shape);
            }
        }

        /// <summary>
        /// Finds the first visible subshape tagged LOCK_PLACEMENT_TAG and draws the lock as a
        /// square of its smaller side, centered in its bounds; 40 wide by 20 high gives a 20 by 20
        /// image in the middle. Nothing is drawn if no visible subshape carries the tag.
        /// </summary>
        private void DrawLock(PaintEventArgs e, CyShape shape)
        {
            CyShape lockPlacementShape = null;
            shape.Apply(delegate(CyShape s)
            {

                if (lockPlacementShape == null && s.Visible && s.ContainsKeyword(LOCK_PLACEMENT_TAG))
                {
                    lockPlacementShape = s;
                }
            });

            if (lockPlacementShape != null)
            {
                RectangleF rect = lockPlacementShape.EditBounds;

                float minBounds = Math.Min(rect.Width, rect.Height);
                RectangleF imageBounds = new RectangleF(rect.X, rect.Y, minBounds, minBounds); //enforce square by using the smaller of the width and height
                imageBounds = CyBasic.AlignRectOnRect(imageBounds, rect, ContentAlignment.MiddleCenter);

                e.Graphics.DrawImage(m_lockImage, imageBounds);
            }
        }

        /// <summary>
        /// Full refresh in a fixed order: back to the default controller, clear the selection,
        /// rebuild the lock cache, restyle every shape, then set the background by mode. The
        /// closing Invalidate repaints lock overlays, which are drawn only in paint handlers.
        /// </summary>
        internal void UpdateDiagram()
        {
            UpdateController(m_defaultController);
            Canvas.SuspendRendering();

            Canvas.ClearSelectedItems();

            UpdateCachedLockedValues();

            UpdateShapesStyles();

            switch (ResModel.Mode)
            {
                case CyAnalogDeviceMode.Design:
                    {
                        // Design mode takes the background from the page styles supplied by the
                        // shape preferences, reading the fill of the style at index 3 as a solid
                        // brush.
                        ICyShapePreferences pref = ((IDrateZaupporter)this).ShapePreference;
                        CyStyle[] styles = pref.GetPageStyles(Canvas.ArtSupplies);

                        //background
                        SolidBrush canvasFill = styles[3].Fill as SolidBrush;
                        Canvas.BackColor = canvasFill.Color;
                        break;
                    }

                case CyAnalogDeviceMode.Debug:
                    // Debug mode uses a fixed background; any other mode keeps the current one.
                    Canvas.BackColor = Color.LemonChiffon;
                    break;
            }


            Canvas.ResumeRendering();
            Canvas.Invalidate();
        }

        /// <summary>
        /// Only shapes with a subshape tagged LOCK_PLACEMENT_TAG that is visible at the time of the
        /// call get an entry, holding the model's locked answer for that shape.
        /// </summary>
        private void UpdateCachedLockedValues()
        {
            m_lockedMap.Clear();
            foreach (var shape in Canvas.Shapes)
            {
                CyShape lockPlacementShape = null;
                shape.Apply(delegate(CyShape s)
                {

                    if (lockPlacementShape == null && s.Visible && s.ContainsKeyword(LOCK_PLACEMENT_TAG))
                    {
                        lockPlacementShape = s;
                    }
                });

                if (lockPlacementShape != null)
                {
                    m_lockedMap[shape] = ResModel.Locked(shape);
                }
            }
        }

        /// <summary>
        /// Instance shapes have their default tooltip turned off so the model's info text is used;
        /// when the model has no info, the tooltip is cleared.
        /// </summary>
        private void SetToolTip(CyShape shape)
        {
            CyInstShape instShape = shape as CyInstShape;
            if (instShape != null)
            {
                instShape.UseDefaultToolTip = false;
            }

            var info = ResModel.GetInfo(shape);
            if (info == null)
            {
                shape.ToolTipText = null;
                return;
            }

            shape.ToolTipText = info.ToString();
        }

        /// <summary>
        /// Runs once at construction. Shapes the model lacks are hidden and push their wounding
        /// effect onto tagged shapes. Shapes that exist apply "wn:" tags and hide their
        /// remove-tagged subshapes. With "w:A" and "w:B" a shape hides only after both A and B are
        /// missing; with "wo:A" and "wo:B" either one missing hides it.
        /// </summary>
        private void UpdateShapesVisibleState()
        {
            foreach (CyShape shape in Canvas.Shapes)
            {
                string advName = CyAnalogDeviceAdaptor.GetAdvName(shape);

                if (!ResModel.Exists(shape))
                {
                    shape.Visible = false;
                    // An "or" tag for this name hides the associate outright; otherwise the name
                    // is struck from the associate's "and" set, which hides it once the set is
                    // empty.
                    UpdateAssociates(m_woundingMap, advName, s =>
                    {
                        if (m_orWoundingTagMap.ContainsKey(s) && m_orWoundingTagMap[s].Contains(advName))
                        {
                            s.Visible = false;
                        }
                        else if (m_andWoundingTagMap.ContainsKey(s))
                        {
                            m_andWoundingTagMap[s].Remove(advName);
                            if (m_andWoundingTagMap[s].Count == 0)
                            {
                                s.Visible = false;
                            }
                        }
                    });
                }
                else
                {
                    if (!string.IsNullOrEmpty(advName))
                    {
                        UpdateAssociates(m_woundingMap, advName, s =>
                        {
                            // The "&=" can only hide: an associate already hidden by an earlier
                            // rule stays hidden even when it has no "not" tag for this name.
                            s.Visible &= m_notWoundingTagMap.ContainsKey(s) ? !m_notWoundingTagMap[s].Contains(advName) : true;
                        });
                    }

                    shape.Apply(subShape =>
                    {
                        if (subShape.ContainsKeyword(REMVOE_SHAPE_TAG))
                        {
                            subShape.Visible = false;
                        }

                        // Subshapes tagged REMOVE_IF_PSOC3_TAG are hidden when the selected device
                        // passes the CyDcUtils device check.
                        if (subShape.ContainsKeyword(REMOVE_IF_PSOC3_TAG))
                        {
                            var deviceDetails = ResModel.DWRMgr.SelectedDevice;
                            if (CyDcUtils.IsPSoC3(deviceDetails))
                            {
                                subShape.Visible = false;
                            }
                        }
                    });
                }
            }

            // Solder dots are recomputed after visibility changes.
            Model.UpdateSolderDots();
        }

        /// <summary>
        /// Calls the delegate on each shape listed under the key; a missing key does nothing.
        /// </summary>
        private void UpdateAssociates(Dictionary<string, List<CyShape>> map, string key, CyShape.CyApplyToDelegate del)
        {
            List<CyShape> shapeList;
            if (map.TryGetValue(key, out shapeList))
            {
                foreach (CyShape shape in shapeList)
                {
                    del(shape);
                }
            }
        }

        /// <summary>
        /// Updates the build-results annotation, then swaps the table and toolbar, or the
        /// placeholder, into the tab area. The panel is rebuilt only when the wanted controls
        /// aren't already parented, so repeated calls don't churn the layout.
        /// </summary>
        internal void SetBuildResults(bool resultsExist, string resultsMsg)
        {
            if (m_buildResultsShape != null)
            {
                m_buildResultsShape.SetEditText(resultsMsg);
                m_buildResultsShape.Evaluate(Model);
            }

            if (resultsExist)
            {
                if (m_tableView.Parent == null || m_tableToolbar.Parent == null)
                {
                    m_tabAreaPanel.SuspendLayout();
                    m_tabAreaPanel.Controls.Clear();
                    // The fill-docked table is added before the top-docked toolbar so the toolbar
                    // takes the top strip and the table fills the rest.
                    m_tabAreaPanel.Controls.Add(m_tableView);
                    m_tabAreaPanel.Controls.Add(m_tableToolbar);
                    m_tabAreaPanel.ResumeLayout();
                    m_tableToolbar.PerformLayout();
                }
            }
            else
            {
                if (m_noBuildResultsCtrl.Parent == null)
                {
                    m_tabAreaPanel.SuspendLayout();
                    m_tabAreaPanel.Controls.Clear();
                    m_tabAreaPanel.Controls.Add(m_noBuildResultsCtrl);
                    m_tabAreaPanel.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Restyles only the switch and wire shapes on the signal's used route, then tells the
        /// current controller styles changed.
        /// </summary>
        private void UpdateRouteShapesStyles(string fsName)
        {
            foreach (var entry in ResModel.GetUsedRouteByFitterSignal(fsName))
            {
                switch (entry.Type)
                {
                    case CyADVentNameType.Switch:
                        _updateShapesStyles(entry.Name, CyAnalogDeviceAdaptor.CyShapeType.Instance);
                        break;

                    case CyADVentNameType.Wire:
                        _updateShapesStyles(entry.Name, CyAnalogDeviceAdaptor.CyShapeType.Wire);
                        break;
                }
            }

            m_currentController.StylesUpdated();
        }

        private void _updateShapesStyles(string advName, CyAnalogDeviceAdaptor.CyShapeType type)
        {
            if (m_advNameToShapesMap.ContainsKey(advName))
            {
                // A fresh associate set per adv name, so style associates are updated once for
                // this name even when several shapes share it.
                Dictionary<string, string> alreadyUpdatedAssociates = new Dictionary<string, string>();
                foreach (var shape in m_advNameToShapesMap[advName])
                {
                    UpdateShapeStyles(Canvas, shape, type, advName, alreadyUpdatedAssociates);
                }
            }
        }

        private void UpdateShapesStyles()
        {
            CyCanvas canvas = Canvas;
            // One associate set shared across the whole pass, so associates of an adv name are
            // restyled once even if many shapes carry that name.
            Dictionary<string, string> alreadyUpdatedAssociates = new Dictionary<string, string>();
            foreach (var shape in canvas.Shapes)
            {
                CyAnalogDeviceAdaptor.CyShapeType type;
                string advName = CyAnalogDeviceAdaptor.GetAdvName(shape, out type);
                if (!string.IsNullOrEmpty(advName))
                {
                    UpdateShapeStyles(canvas, shape, type, advName, alreadyUpdatedAssociates);
                } 
            }

            m_currentController.StylesUpdated();
        }

        /// <summary>
        /// Gathers the color, used state and known state from the color store and model, then
        /// delegates to the full overload.
        /// </summary>
        internal void UpdateShapeStyles(CyCanvas canvas, CyShape shape, CyAnalogDeviceAdaptor.CyShapeType type, string advName, Dictionary<string, string> alreadyUpdatedAssociates)
        {
            var color = ColorStore.LoadSelectedColor(shape);
            var used = ResModel.Used(shape);
            var stateKnown = ResModel.IsStateKnown(shape);

            UpdateShapeStyles(canvas, shape, type, advName, color, used, stateKnown, alreadyUpdatedAssociates);
        }

        /// <summary>
        /// Shapes with any custom keyword are left alone. Digital-only subshapes follow the model's
        /// digital flag. The shape's subshapes get styles built from the used, locked and active
        /// state, and style associates keyed by this adv name are restyled as basic shapes, once
        /// per associate set.
        /// </summary>
        internal void UpdateShapeStyles(CyCanvas canvas, CyShape shape, CyAnalogDeviceAdaptor.CyShapeType type, string advName, Color color, bool used, bool stateKnown, Dictionary<string, string> alreadyUpdatedAssociates)
        {
            bool useDefault = false;
            foreach (string keyword in shape.Keywords)
            {
                if (!IsReseveredTag(keyword))
                {
                    useDefault = true;
                    break;
                }
            }

            if (useDefault) return; // skip wounding tag shapes, and any other shapes with custom non-reserved keywords

            var isDigital = ResModel.IsDigital(shape);
            shape.Apply(s =>
                {
                    if (s.ContainsKeyword(IS_DIGITAL_TAG))
                    {
                        s.Visible = isDigital;
                    }
                });

            var locked = ResModel.Locked(shape);
            var active = ResModel.IsActive(shape);

            // Active and editing are merged, so while the model is editing every used shape gets
            // the active fill.
            shape.Apply(s => _updateShapeStyles(canvas.ArtSupplies, s, used, locked, active || ResModel.IsEditing, stateKnown, color, type, m_prefs.WireSize));

            if (!alreadyUpdatedAssociates.ContainsKey(advName))
            {
                // Associates are styled as Basic so the wire-only outline rules don't apply to
                // them.
                UpdateAssociates(m_styleMap, advName, subShape =>
                    subShape.Apply(s =>
                        _updateShapeStyles(canvas.ArtSupplies, s, used, locked, active || ResModel.IsEditing, stateKnown, color, CyAnalogDeviceAdaptor.CyShapeType.Basic, m_prefs.WireSize)));

                // The dictionary serves as a set; the value is unused.
                alreadyUpdatedAssociates.Add(advName, null);
            }
        }

        /// <summary>
        /// Outlines depend on used while fills depend on used and active, so a used but inactive
        /// shape gets the used outline with the unused fill. Index 4 holds the selected style,
        /// indexes 1 and 3 the normal style, index 0 whichever matches the current selection, and
        /// index 2 keeps the editing style.
        /// </summary>
        private static void _updateShapeStyles(CyArtSupplies artSupplies, CyShape shape, bool used, bool locked, bool active, bool stateKnown, Color selectedColor, CyAnalogDeviceAdaptor.CyShapeType type, float wireSize)
        {
            var normalStyle = new CyStyle(GetUpdatedNormalOutline(shape, type, used, locked, wireSize), GetUpdatedNormalFill(shape, used && active, stateKnown));
            var selectedStyle = new CyStyle(GetUpdatedSelectedOutline(shape, type, used, locked, selectedColor, wireSize), GetUpdatedSelectedFill(shape, selectedColor, used && active, stateKnown));

            var styles = new CyStyle[5];
            // The styles kept are the instances RegisterStyle returns, not the locally built ones.
            styles[4] = artSupplies.RegisterStyle(selectedStyle);
            styles[1] = styles[3] = artSupplies.RegisterStyle(normalStyle);
            styles[0] = shape.Selected ? styles[4] : styles[3];
            styles[2] = shape.StyleEditing;

            shape.SetAllStyles(styles);
        }

        /// <summary>
        /// With UPDATE_FILL_TAG the fill is the unknown-state color first, else the selected color
        /// when used, else the unused color (a separate one for text shapes). With INVERT_FILL_TAG
        /// it is black or white contrasting with the selected color. Other shapes keep their
        /// current normal fill.
        /// </summary>
        private static Brush GetUpdatedSelectedFill(CyShape shape, Color selectedColor, bool used, bool stateKnown)
        {
            Brush fill = shape.StyleNormal.Fill;
            if (shape.ContainsKeyword(UPDATE_FILL_TAG))
            {
                if (!stateKnown)
                {
                    fill = new SolidBrush(CyAnalogDeviceEditor<CyAnalogDeviceModel>.UNKNOWN_STATE_COLOR);
                }
                else if (used)
                {
                    fill = new SolidBrush(selectedColor);
                }
                else
                {
                    bool isTextShape = shape is CyTextShape;
                    Color color = isTextShape ? CyAnalogDeviceEditor<CyAnalogDeviceModel>.UNUSED_TEXT_FILL_COLOR : CyAnalogDeviceEditor<CyAnalogDeviceModel>.UNUSED_FILL_COLOR;
                    fill = new SolidBrush(color);
                }
            }
            else if (shape.ContainsKeyword(INVERT_FILL_TAG))
            {
                Color color = GetContrastingColor(selectedColor);
                fill = new SolidBrush(color);
            }
            return fill;
        }

        /// <summary>
        /// With UPDATE_FILL_TAG the fill takes the state color. With INVERT_FILL_TAG it takes that
        /// color inverted to black or white when used, so text over a used fill contrasts with it.
        /// Other shapes keep their fill.
        /// </summary>
        private static Brush GetUpdatedNormalFill(CyShape shape, bool used, bool stateKnown)
        {
            Brush fill = shape.StyleNormal.Fill;
            if (shape.ContainsKeyword(UPDATE_FILL_TAG))
            {
                Color color = _getUpdatedNormalFillColor(shape, used, stateKnown);
                fill = new SolidBrush(color);
            }
            else if (shape.ContainsKeyword(INVERT_FILL_TAG))
            {
                Color color = _getUpdatedNormalFillColor(shape, used, stateKnown);
                if (used)
                {
                    color = GetContrastingColor(color);
                }

                fill = new SolidBrush(color);
            }
            return fill;
        }

        /// <summary>
        /// Unknown state outranks used: a shape whose state isn't known gets the unknown color even
        /// if it is used.
        /// </summary>
        private static Color _getUpdatedNormalFillColor(CyShape shape, bool used, bool stateKnown)
        {
            if (!stateKnown)
            {
                return CyAnalogDeviceEditor<CyAnalogDeviceModel>.UNKNOWN_STATE_COLOR;
            }
            if (used)
            {
                return CyAnalogDeviceEditor<CyAnalogDeviceModel>.USED_COLOR;
            }
            else
            {
                bool isTextShape = shape is CyTextShape;
                Color color = isTextShape ? CyAnalogDeviceEditor<CyAnalogDeviceModel>.UNUSED_TEXT_FILL_COLOR : CyAnalogDeviceEditor<CyAnalogDeviceModel>.UNUSED_FILL_COLOR;
                return color;
            }
        }

        /// <summary>
        /// Tagged shapes and wires get a cloned pen in the selected color, so the existing style's
        /// pen isn't changed in place. Used, unlocked wires are redrawn with a 70 percent hatch of
        /// that color on white, keeping the line caps. Wire width is twice the wire size, so 1.5
        /// becomes 3.
        /// </summary>
        internal static Pen GetUpdatedSelectedOutline(CyShape shape, CyAnalogDeviceAdaptor.CyShapeType type, bool used, bool locked, Color selectedColor, float wireSize)
        {
            Pen outline = shape.StyleSelected.Outline;
            if (shape.ContainsKeyword(UPDATE_OUTLINE_TAG) || type == CyAnalogDeviceAdaptor.CyShapeType.Wire)
            {
                outline = (Pen)outline.Clone();
                outline.Color = selectedColor;
                if (type == CyAnalogDeviceAdaptor.CyShapeType.Wire)
                {
                    if (used && !locked)
                    {
                        LineCap startCap = outline.StartCap;
                        LineCap endCap = outline.EndCap;
                        var pattern = new HatchBrush(HatchStyle.Percent70, selectedColor, Color.White);
                        outline = new Pen(pattern) {StartCap = startCap, EndCap = endCap};
                    }
                    outline.Width = wireSize * 2;
                }
            }
            else if (shape.ContainsKeyword(INVERT_OUTLINE_TAG))
            {
                outline = (Pen)outline.Clone();
                Color color = GetContrastingColor(selectedColor);
                outline.Color = color;
            }
            return outline;
        }

        /// <summary>
        /// Same rules as the selected outline, but with the used or unused outline color and width
        /// equal to the wire size. An inverted outline on a used shape contrasts with the used
        /// color.
        /// </summary>
        private static Pen GetUpdatedNormalOutline(CyShape shape, CyAnalogDeviceAdaptor.CyShapeType type, bool used, bool locked, float wireSize)
        {
            Pen outline = shape.StyleNormal.Outline;
            if (shape.ContainsKeyword(UPDATE_OUTLINE_TAG) || type == CyAnalogDeviceAdaptor.CyShapeType.Wire)
            {
                outline = (Pen)outline.Clone();
                outline.Color = used ? CyAnalogDeviceEditor<CyAnalogDeviceModel>.USED_COLOR : CyAnalogDeviceEditor<CyAnalogDeviceModel>.UNUSED_OUTLINE_COLOR;
                if (type == CyAnalogDeviceAdaptor.CyShapeType.Wire)
                {
                    if (used && !locked)
                    {
                        LineCap startCap = outline.StartCap;
                        LineCap endCap = outline.EndCap;
                        var pattern = new HatchBrush(HatchStyle.Percent70, outline.Color, Color.White);
                        outline = new Pen(pattern) { StartCap = startCap, EndCap = endCap };
                    }
                    outline.Width = wireSize;
                }
            }
            else if (shape.ContainsKeyword(INVERT_OUTLINE_TAG))
            {
                outline = (Pen)outline.Clone();
                Color color = used ? GetContrastingColor(CyAnalogDeviceEditor<CyAnalogDeviceModel>.USED_COLOR) : CyAnalogDeviceEditor<CyAnalogDeviceModel>.UNUSED_OUTLINE_COLOR;
                outline.Color = color;
            }
            return outline;
        }

        /// <summary>
        /// Uses HSL brightness: pure red (255,0,0) gives (255+0)/2/255 = 0.5 and so black, while
        /// navy (0,0,128) gives about 0.25 and so white.
        /// </summary>
        private static Color GetContrastingColor(Color color)
        {
            float b = color.GetBrightness();
            if (b < 0.5) return Color.White;
            return Color.Black;
        }

        public bool ZoomToSelectionValid
        {
            get { return Canvas.SelectedShapesCount > 0; }
        }

        /// <summary>
        /// Unions the display bounds of the selected shapes in world coordinates and converts them
        /// to client coordinates before zooming.
        /// </summary>
        public void ZoomToSelection(float minZoomPercent, float maxZoomPercent)
        {
            RectangleF bounds = CyShape.UnionMaxDisplayBounds(Canvas.SelectedShapes);
            RectangleF clientRect = Canvas.WorldToClient(bounds);
            Canvas.ZoomTo(clientRect, minZoomPercent, maxZoomPercent);
        }

        public void ZoomToPage(float minZoomPercent, float maxZoomPercent)
        {
            Canvas.ZoomToFit(minZoomPercent, maxZoomPercent);
        }

        public float ZoomScale
        {
            get { return Canvas.ZoomScale; }
            set { Canvas.ZoomScale = value; }
        }

        public Point ScrollPositionInWorld
        {
            get { return Canvas.AutoScrollPositionInWorld; }
            set { Canvas.AutoScrollPositionInWorld = value; }
        }

        /// <summary>
        /// Subscriptions are forwarded straight to the canvas, so handlers are attached to the
        /// canvas, not to this control.
        /// </summary>
        public event EventHandler<CyCustomScrollingUserControl.CyScrollEventArgs> ScrollPostionChanged
        {
            add { Canvas.AutoScrollPositionChanged += value; }
            remove { Canvas.AutoScrollPositionChanged -= value; }
        }

        #region IDrateZaupporter Members
        /// <summary>
        /// The view offers no undo, sessions or document editing: these members throw
        /// NotSupportedException, IsCommandValid answers false and hyperlink editing is off.
        /// </summary>
        void IDrateZaupporter.StartingUndoableModify(CyShape shape)
        {
            throw new NotSupportedException();
        }

        void IDrateZaupporter.StartingUndoableModify(ICyUndoObj undoObj)
        {
            throw new NotSupportedException();
        }

        void IDrateZaupporter.FinishedUndoableModify()
        {
            throw new NotSupportedException();
        }

        IDisposable IDrateZaupporter.CreateUndoSessionScope()
        {
            throw new NotSupportedException();
        }

        bool IDrateZaupporter.IsInSession
        {
            get { throw new NotSupportedException(); }
        }

        void IDrateZaupporter.PushRemove(ICyUndoObj undoObj)
        {
            throw new NotSupportedException();
        }

        void IDrateZaupporter.PushInsert(ICyUndoObj undoObj)
        {
            throw new NotSupportedException();
        }

        void IDrateZaupporter.PutAnnotationInEditMode(CyAnnotation annotation)
        {
            throw new NotSupportedException();
        }

        CySsModel IDrateZaupporter.Model
        {
            get { throw new NotSupportedException(); }
        }

        bool IDrateZaupporter.IsCommandValid(ICyGdeShape shape)
        {
            return false;
        }

        void IDrateZaupporter.PublishNotices()
        {
            throw new NotSupportedException();
        }

        CyDocRestrictions IDrateZaupporter.GetRestrictions()
        {
            throw new NotSupportedException();
        }

        void IDrateZaupporter.RestrictionsUpdated(bool clearCache)
        {
            throw new NotSupportedException();
        }

        NorleNoFramework IDrateZaupporter.DesignerFramework
        {
            get { return m_framework; }
        }

        /// <summary>
        /// Creates the preferences on first request; PerformDispose disposes them.
        /// </summary>
        ICyShapePreferences IDrateZaupporter.ShapePreference
        {
            get
            {
                if (m_prefs == null)
                {
                    m_prefs = new CyAnalogDevicePreferences(Model);
                }
                return m_prefs;
            }
        }

        bool IDrateZaupporter.AllowHyperLinkEditing
        {
            get { return false; }
        }
        #endregion


        /// <summary>
        /// True only when the signal is routed and at least one switch or wire on its route has a
        /// shape in this diagram; AddNet uses this to decide whether a net row can be locked.
        /// </summary>
        private bool RouteExistsInDiagram(string fsName)
        {
            if (ResModel.IsRouted(fsName))
            {
                foreach (var entry in ResModel.GetUsedRouteByFitterSignal(fsName))
                {
                    switch (entry.Type)
                    {
                        case CyADVentNameType.Switch:
                        case CyADVentNameType.Wire:
                            if (m_advNameToShapesMap.ContainsKey(entry.Name))
                            {
                                return true;
                            }
                            break;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns to the default controller before starting, which ends any route edit in
        /// progress.
        /// </summary>
        public void StartOhmMeter(CyInst inst, CyOhmData startData)
        {
            UpdateController(m_defaultController);
            m_defaultController.StartOhmMeter(inst, startData);
        }

        /// <summary>
        /// Brackets bulk row changes so the table doesn't recompute bounds for each row; pair every
        /// call with ResumeComponentTableBoundsUpdates.
        /// </summary>
        internal void SuspendComponentTableBoundsUpdates()
        {
            m_tableView.SuspendBoundsUpdates();
        }

        internal void ResumeComponentTableBoundsUpdates()
        {
            m_tableView.ResumeBoundsUpdates();
        }

        /// <summary>
        /// Detaches the table handlers during a rebuild. Resume subscribes them again without
        /// checking, so an unmatched Resume subscribes twice and each event runs twice.
        /// </summary>
        internal void SuspendComponentEventHandlers()
        {
            m_tableView.CellValueChanged -= this.m_componentTableView_CellValueChanged;
            m_tableView.Selection.SelectionChanged -= this.m_tableview_SelectionChanged;
        }

        internal void ResumeComponentEventHandlers()
        {
            m_tableView.CellValueChanged += this.m_componentTableView_CellValueChanged;
            m_tableView.Selection.SelectionChanged += this.m_tableview_SelectionChanged;
        }

        internal void SortComponents()
        {
            m_tableView.Sort(m_tableView.Columns[NAME_COL], CyTableViewSortDirection.Ascending);
        }

        /// <summary>
        /// The current cell is cleared before the rows are removed, so the table holds no cell from
        /// a deleted row.
        /// </summary>
        internal void DistroyTableContents()
        {
            m_tableView.CurrentCell = null;
            m_tableView.Rows.Clear();
        }

        /// <summary>
        /// Builds the four cells in column order. Net rows get an editable color cell using the
        /// store's palette, and other rows a read-only text cell. Lockable rows get a checkbox
        /// shown disabled while read-only, and others an empty read-only text cell.
        /// </summary>
        private CyTableViewRow CreateRow(string name, bool displayColor, Color color, string type, CheckState lockedState, bool isLockable)
        {
            CyTableViewCell colorCell;
            if (!displayColor)
            {
                colorCell = new CyTableViewTextCell(false) { Readonly = true };
            }
            else
            {
                var cell = new CyTableViewColorCell(color);
                cell.MoreColorsHandler = ((IWin32Window owner, Color initialColor) => m_framework.PromptForCustomColor(owner, initialColor));
                cell.Colors = new ReadOnlyCollection<Color>(ColorStore.Colors);
                cell.ColorsColumnCount = ColorStore.ColorsColumnCount;
                colorCell = cell;
            }

            CyTableViewCell lockedCell;
            if (isLockable)
            {
                // Checked and Indeterminate both give a checked box; Indeterminate also sets the
                // indeterminate flag.
                bool locked = lockedState == CheckState.Unchecked ? false : true;
                var cell = new CyTableViewCheckBoxCell(false, locked) {CheckStateIndeterminate = lockedState == CheckState.Indeterminate};
                cell.CellStyle = new CyTableViewStyle();
                cell.CellStyle.ShowDisabledOnReadonly = true;
                lockedCell = cell;
            }
            else
            {
                lockedCell = new CyTableViewTextCell(false) {Readonly = true};
            }
            return new CyTableViewRow(new[]
            {
                new CyTableViewTextCell(false, name),
                lockedCell,
                colorCell,
                new CyTableViewTextCell(false, type)
            });
        }

        /// <summary>
        /// Without an elaboration database the pin becomes one root row named by its RTL name.
        /// Otherwise the path is walked level by level, reusing rows by display name: missing
        /// parent levels become component rows, and the last level becomes the pin row. If a
        /// parent's RTL name can't be built, the pin is added flat at the root and the walk stops.
        /// </summary>
        internal void AddPin(List<CyElabPathInfo> info, CyPkIOBoxLocation loc, int index, string pinRtlName)
        {
            bool locked;
            if (ResModel.ElabInfoDB == null)
            {
                locked = ResModel.LockedInternally(pinRtlName);
                // The path list must have at least one element, because its last entry supplies
                // the pin's path, block and GUID path.
                AddPin(pinRtlName, info[info.Count - 1].InstPath, loc, m_tableView.Rows,
                    info[info.Count - 1].BlockName, index, pinRtlName, info[info.Count - 1].InstGuidPath, locked);
            }
            else
            {
                var rows = m_tableView.Rows; // initial parent is the root
                CyTableViewRow parent = null;
                foreach (var pathInfo in info)
                {
                    string displayName = pathInfo.DisplayString;
                    string blockName = pathInfo.BlockName;
                    var instName = pathInfo.InstPath;
                    string instGuidPath = pathInfo.InstGuidPath;

                    CyTableViewRow groupRow = GetAssociatedRowByName(displayName, rows);

                    if (groupRow == null)
                    {
                        // only add the loc if this is the last element of the 
                        // instGuid path i.e. the pin component
                        if (info[info.Count - 1] == pathInfo)
                        {
                            locked = ResModel.LockedInternally(pinRtlName);
                            groupRow = AddPin(displayName, instName, loc, rows, blockName, index, pinRtlName, instGuidPath, locked);
                        }
                        else
                        {
                            // For annoations we can't get always get a ultra name because it could be in the wrong
                            // hierarchy level, the annotation may point to a project that has been deleted or renamed.
                            string rtlName = CyAnalogDeviceModel.CreateRtlName(ResModel.ElabInfoDB, pathInfo.InstGuidPath,
                                pathInfo.RtlNameSuffix);
                            // Set the IOBox location to null since the loc passed in is the loc for the specified pin
                            // and not associated with this component. At the next level down the loc will be the correct location.
                            // If there is no ultra name we need to break out.
                            if (string.IsNullOrEmpty(rtlName))
                            {
                                locked = ResModel.LockedInternally(pinRtlName);
                                AddPin(pinRtlName, info[info.Count-1].InstPath, loc, m_tableView.Rows,
                                       info[info.Count-1].BlockName, index, pinRtlName, 
                                       info[info.Count-1].InstGuidPath, locked);
                                break;
                            }

                            locked = ResModel.LockedInternally(rtlName);
                            groupRow = AddFFBComponent(displayName, instName, null, rows, blockName, rtlName, locked);
                        }
                    }

                    // Descends into the found or created row, so the next level is searched among
                    // its children.
                    parent = groupRow;
                    rows = parent.Rows;
                }
            }
        }

        /// <summary>
        /// The pin row can be locked only when it has an I/O location and a non-empty GUID path.
        /// </summary>
        private CyTableViewRow AddPin(string name, IEnumerable<string> instPath, CyPkIOBoxLocation loc, CyTableViewRowCollection owningRowCollection, string blockName, int index, string rtlName, string guidPath, bool isLocked)
        {
            CheckState state = isLocked ? CheckState.Checked : CheckState.Unchecked;
            CyTableViewRow row = CreateRow(name, false, Color.Empty, blockName, state, loc != null && !string.IsNullOrEmpty(guidPath));
            row.Tag = new CyAdvRowPinEntry(loc, instPath, index, rtlName);
            row.ImageIndex = m_tableView.Images.IndexOfKey(PIN_TABLE_IMAGE_KEY);
            owningRowCollection.Add(row);

            return row;
        }

        /// <summary>
        /// Walks the path like AddPin, reusing rows by display name. Only the last element receives
        /// the location, so only the component's own row can be locked, while parent rows created
        /// here can't. A last-level row that already exists is reused unchanged.
        /// </summary>
        internal void AddFFBComponent(List<CyElabPathInfo> info, CyPkFFBLocation loc)
        {
            var rows = m_tableView.Rows; // initial parent is the root
            CyTableViewRow parent = null;
            foreach (var pathInfo in info)
            {
                // selectively set the location, only the last item corresponds to directly
                // to the ffb shape. 
                var tmpLoc = info[info.Count - 1] == pathInfo ? loc : null;
                string displayName = pathInfo.DisplayString;
                string blockName = pathInfo.BlockName;
                var instName = pathInfo.InstPath;

                CyTableViewRow groupRow = GetAssociatedRowByName(displayName, rows);

                if (groupRow == null)
                {
                    // For annoations we can't get always get a ultra name because it could be in the wrong
                    // hierarchy level, the annotation may point to a project that has been deleted or renamed.
                    string rtlName = CyAnalogDeviceModel.CreateRtlName(ResModel.ElabInfoDB, pathInfo.InstGuidPath,
                                                                       pathInfo.RtlNameSuffix);

                    bool locked = ResModel.LockedInternally(rtlName);
                    groupRow = AddFFBComponent(displayName, instName, tmpLoc, rows, blockName, rtlName, locked);
                }

                parent = groupRow;
                rows = parent.Rows;
            }
        }

        /// <summary>
        /// Lockable only when a location is given.
        /// </summary>
        private CyTableViewRow AddFFBComponent(string name, IEnumerable<string> instPath, CyPkFFBLocation loc, CyTableViewRowCollection owningRowCollection, string blockName, string rtlName, bool isLocked)
        {
            CheckState state = isLocked ? CheckState.Checked : CheckState.Unchecked;
            CyTableViewRow row = CreateRow(name, false, Color.Empty, blockName, state, loc != null);
            row.Tag = new CyAdvRowFFBEntry(loc, instPath, rtlName);
            owningRowCollection.Add(row);

            return row;
        }

        /// <summary>
        /// All but the last path element become or reuse parent rows. The mux row itself is always
        /// created fresh, never looked up by name, and since it gets no location it can't be
        /// locked. Its tag is then replaced by a mux entry. The path needs at least one element;
        /// with exactly one, the mux row lands at the root.
        /// </summary>
        internal void AddMux(List<CyElabPathInfo> info, CyADVMuxInfo muxInfo)
        {
            var rows = m_tableView.Rows; // initial parent is the root
            CyTableViewRow parent = null;

            for (int i = 0; i < info.Count - 1; i++)
            {
                var pathInfo = info[i];
                string displayName = pathInfo.DisplayString;
                string blockName = pathInfo.BlockName;
                var instName = pathInfo.InstPath;

                CyTableViewRow groupRow = GetAssociatedRowByName(displayName, rows);

                if (groupRow == null)
                {
                    // For annoations we can't get always get a ultra name because it could be in the wrong
                    // hierarchy level, the annotation may point to a project that has been deleted or renamed.
                    string rtlName = CyAnalogDeviceModel.CreateRtlName(ResModel.ElabInfoDB, pathInfo.InstGuidPath,
                                                                       pathInfo.RtlNameSuffix);

                    bool locked = ResModel.LockedInternally(rtlName);
                    groupRow = AddFFBComponent(displayName, instName, null, rows, blockName, rtlName, locked);
                }

                parent = groupRow;
                rows = parent.Rows;
            }

            bool muxLocked = ResModel.LockedInternally(muxInfo.Name);
            var pInfo = info[info.Count - 1];
            CyTableViewRow muxRow = AddFFBComponent(pInfo.DisplayString, pInfo.InstPath, null, rows,
                                                          pInfo.BlockName, muxInfo.Name, muxLocked);
            muxRow.Tag = new CyAdvRowMuxEntry(pInfo.InstPath, muxInfo.Name, muxInfo.InstName);

            muxRow.ImageIndex = m_tableView.Images.IndexOfKey(MUX_TABLE_IMAGE_KEY);
        }

        /// <summary>
        /// Every missing level of the name path becomes a row for the same signal, with the same
        /// color and lock state. This is why a color edit is copied to all rows with that signal
        /// name. Rows that already exist are reused without updating their lock state.
        /// </summary>
        internal void AddNet(IEnumerable<string> instNamePath, string ultraName, string type, bool isMux, Color color)
        {
            var rows = m_tableView.Rows; // initial parent is the root
            CyTableViewRow parent = null;
            foreach (var entry in instNamePath)
            {
                CyTableViewRow groupRow = GetAssociatedRowByName(entry, rows);

                if (groupRow == null)
                {
                    CheckState lockState;

                    CyAnalogDeviceAdaptor.CyLockedState fsLockState = ResModel.NetLockedInternally(ultraName);
                    // Fully locked maps to checked, partially locked to indeterminate, and
                    // anything else to unchecked.
                    switch (fsLockState)
                    {
                        case CyAnalogDeviceAdaptor.CyLockedState.FullyLocked:
                            lockState = CheckState.Checked;
                            break;

                        case CyAnalogDeviceAdaptor.CyLockedState.PartiallyLocked:
                            lockState = CheckState.Indeterminate;
                            break;

                        case CyAnalogDeviceAdaptor.CyLockedState.NotLocked:
                            lockState = CheckState.Unchecked;
                            break;

                        default:
                            lockState = CheckState.Unchecked;
                            break;
                    }

                    var fsRouted = RouteExistsInDiagram(ultraName);
                    groupRow = AddNet(entry, ultraName, type, isMux, rows, color, lockState, fsRouted);
                    // A signal with no routed shape in the diagram gets a row that can't be locked
                    // and is drawn disabled when read-only.
                    if (!fsRouted)
                    {
                        if (groupRow.DefaultCellStyle == null)
                        {
                            groupRow.DefaultCellStyle = new CyTableViewStyle();
                        }
                        groupRow.DefaultCellStyle.ShowDisabledOnReadonly = true;
                    }
                }

                parent = groupRow;
                rows = parent.Rows;
            }
        }

        private CyTableViewRow AddNet(string displayName, string ultraName, string type, bool isMux, CyTableViewRowCollection owningRowCollection, Color color, CheckState state, bool isLockable)
        {
            CyTableViewRow row = CreateRow(displayName, true, color, type, state, isLockable);
            row.Tag = new CyAdvRowFitterSignalEntry(isMux, ultraName);
            owningRowCollection.Add(row);

            return row;
        }

        /// <summary>
        /// Lazily yields every row in the table, at any depth, tagged with this fitter signal.
        /// </summary>
        private IEnumerable<CyTableViewRow> GetAssociatedFitterSignalRows(CyTableViewBase tableView, string fsName)
        {
            foreach (CyTableViewRow row in tableView.GetAllRows())
            {
                CyAdvRowFitterSignalEntry entry = row.Tag as CyAdvRowFitterSignalEntry;
                if (entry != null && entry.FitterSignalName == fsName)
                {
                    yield return row;
                }
            }
        }

        /// <summary>
        /// Searches only the given collection, not descendants, and returns the first row whose
        /// name matches exactly, or null.
        /// </summary>
        private CyTableViewRow GetAssociatedRowByName(string name, CyTableViewRowCollection rows)
        {
            foreach (CyTableViewRow row in rows)
            {
                string columnName = row.Cells[NAME_COL].Value.ToString();
                if (name == columnName)
                {
                    return row;
                }
            }

            return null;
        }

        #region ICyUnitTestAnalogDeviceEditorControl Members

        bool ICyUnitTestAnalogDeviceEditorControl.IsWireProxy(string keyword)
        {
            return keyword.StartsWith(WIRE_PROXY_PREFIX);
        }

        /// <summary>
        /// Strips the first matching reserved prefix, so "wo:X" gives "X". A reserved keyword such
        /// as "Lock", or a bare "wire:", gives the empty string, and a plain keyword comes back
        /// unchanged.
        /// </summary>
        string ICyUnitTestAnalogDeviceEditorControl.GetAssociatedAdvNameFromKeyword(string keyword)
        {
            string advName = string.Empty;
            foreach (string prefix in RESERVED_TAG_PREFIXES)
            {
                if (keyword.StartsWith(prefix))
                {
                    advName = keyword.Remove(0, prefix.Length);
                    break;
                }
            }

            if (string.IsNullOrEmpty(advName) && !IsReseveredTag(keyword))
            {
                advName = keyword;
            }

            return advName;
        }

        /// <summary>
        /// Collects the distinct adv names of all top-level shapes, visible or not. For visible
        /// shapes it lists the wire and switch names the adaptor reports, which may repeat, plus
        /// distinct "signal=access" pairs from the visible terminals of FFB and port-pin instances,
        /// such as "sigA=portX".
        /// </summary>
        void ICyUnitTestAnalogDeviceEditorControl.GetWireAndSwitchNames(out List<CyADVentName> wireAndSwitchNames, out List<string> terminalConnections, out List<string> allAdvNames)
        {
            List<CyADVentName> names = new List<CyADVentName>();
            List<string> connections = new List<string>();
            allAdvNames = new List<string>();
            foreach (CyShape shape in Canvas.Shapes)
            {
                string advName = CyAnalogDeviceAdaptor.GetAdvName(shape);
                if (!string.IsNullOrEmpty(advName) && !allAdvNames.Contains(advName))
                {
                    allAdvNames.Add(advName);
                }

                if (shape.Visible)
                {
                    CyAnalogDeviceAdaptor.CallMethod<bool>(ResModel, shape, delegate(CyInst inst)
                    {
                        CyPkFFBLocation.FFBType ffbType;
                        int index;
                        int port;
                        bool isFfb = CyAnalogDeviceAdaptor.IsFFB(inst, out ffbType, out index);
                        bool isPortPin = CyAnalogDeviceAdaptor.IsPortPin(ResModel.DWRMgr, inst, out port, out index);
                        if (isFfb || isPortPin)
                        {
                            foreach (CyTerminal term in inst.Terminals)
                            {
                                string accessName = ResModel.GetAccessName(inst, term.BaseName);
                                if (term.Connectable != null && term.Connectable.Visible &&
                                    !string.IsNullOrEmpty(accessName))
                                {
                                    string connection = string.Format("{0}={1}", term.SigSeg.Signal.BaseName,
                                        accessName);
                                    if (!connections.Contains(connection))
                                    {
                                        connections.Add(connection);
                                    }

                                }
                            }
                        }

                        return false;
                    }, delegate(string advName, bool isSwitch)
                           {
                               CyADVentNameType type = isSwitch ? CyADVentNameType.Switch : CyADVentNameType.Wire;
                               names.Add(new CyADVentName(advName, type));
                               return true;
                           }, netName => false, false);
                }
            }

            wireAndSwitchNames = names;
            terminalConnections = connections;
        }

        #endregion

        /// <summary>
        /// First collects instances of the given component whose parameters match none of the
        /// exclusions; an exclusion {"Mode":"Fixed"} skips instances whose Mode reads "Fixed". It
        /// then sets the new expression on those that have the parameter, inside one rendering
        /// suspension, and brings the schematic up to date.
        /// </summary>
        internal void UpdateParamValueInAllInstanceOf(string blockName, string paramName, string newExpression, Dictionary<string, string> exclusions)
        {
            List<CyInst> canvasInstances = new List<CyInst>();
            foreach (CyShape shape in Canvas.Shapes)
            {
                CyInstShape instShape = shape as CyInstShape;
                if (instShape != null && instShape.Instance.ComponentName == blockName)
                {
                    bool addInst = true;
                    foreach (var exclusion in exclusions)
                    {
                        var result = instShape.Instance.GetParamValue<string>(exclusion.Key);
                        if (result.IsOk && result.Value == exclusion.Value)
                        {
                            addInst = false;
                            break;
                        }
                    }
                    if (addInst)
                    {
                        canvasInstances.Add(instShape.Instance);
                    }
                }
            }

            Canvas.SuspendRendering();
            foreach (CyInst inst in canvasInstances)
            {
                if (inst.ContainsParam(paramName))
                {
                    ICyRestrictedParamAccess param = inst;
                    param.SetParamExprAndRebind(paramName, newExpression);
                }
            }
            Canvas.ResumeRendering();

            Model.MakeAllUpToDate(null);
        }

        /// <summary>
        /// Matches instances by user-given name and updates the named parameter only when its
        /// current value reads successfully and differs, so unchanged or unreadable values are left
        /// alone. The schematic is then brought up to date.
        /// </summary>
        internal void UpdateParamValues(Dictionary<string, CyPair<string, string>> paramInfos)
        {
            List<CyInst> canvasInstances = new List<CyInst>();
            foreach (CyShape shape in Canvas.Shapes)
            {
                CyInstShape instShape = shape as CyInstShape;
                if (instShape != null && paramInfos.ContainsKey(instShape.Instance.GetUserGivenName()))
                {
                    canvasInstances.Add(instShape.Instance);
                }
            }

            Canvas.SuspendRendering();
            foreach (CyInst inst in canvasInstances)
            {
                var pair = paramInfos[inst.GetUserGivenName()];
                var paramName = pair.First;
                var newExpression = pair.Second;

                if (inst.ContainsParam(paramName))
                {
                    var result = inst.GetParamValue<string>(paramName);
                    if (result.IsOk && result.Value != newExpression)
                    {
                        ICyRestrictedParamAccess param = inst;
                        param.SetParamExprAndRebind(paramName, newExpression);
                    }
                }
            }
            Canvas.ResumeRendering();

            Model.MakeAllUpToDate(null);
        }

        #region Printing

        /// <summary>
        /// Builds a separate, unselectable copy of the table for printing. It shares the image list
        /// and uses the same columns, all auto-sized except the name column, which fills and wraps.
        /// All rows are copied and then expanded.
        /// </summary>
        internal CyTableView<CyTableViewNoSelect> CreatePrintTable()
        {
            CyTableView<CyTableViewNoSelect> printTable = new CyTableView<CyTableViewNoSelect>();

            printTable.Dock = DockStyle.None;

            printTable.ShowLines = false;
            printTable.ShowRootLine = false;
            printTable.RowSizeMode = CyTableViewSizeMode.AutoSizeToAllCells;
            printTable.RowHeadersVisible = false;
            printTable.CurrentCellRequired = false;

            printTable.Images = m_tableView.Images;

            printTable.SuspendBoundsUpdates();

            InitCompTableColumns(printTable);

            foreach (CyTableViewColumn col in printTable.Columns)
            {
                col.SizeMode = CyTableViewSizeMode.AutoSizeToAllCells;
            }

            printTable.Columns[COLOR_COL].Readonly = true;

            printTable.Columns[NAME_COL].SizeMode = CyTableViewSizeMode.Fill; // Fill will work with out widening
            // A style is created when the column has none, so LineWrap can be set on it.
            printTable.Columns[NAME_COL].DefaultCellStyle = printTable.Columns[NAME_COL].DefaultCellStyle == null ? new CyTableViewStyle() : printTable.Columns[NAME_COL].DefaultCellStyle;
            printTable.Columns[NAME_COL].DefaultCellStyle.LineWrap = true;

            CopyRows(printTable.Rows, m_tableView.Rows);

            printTable.ResumeBoundsUpdates();
            printTable.ExpandAll();

            return printTable;
        }

        /// <summary>
        /// Rebuilds each row from its cell types rather than its tag: a color cell means a color is
        /// shown, and a checkbox means the row is lockable, with indeterminate taking precedence
        /// over checked. Tags aren't copied. Recurses into child rows, so depth follows the tree.
        /// </summary>
        private void CopyRows(CyTableViewRowCollection dest, CyTableViewRowCollection source)
        {
            foreach (CyTableViewRow row in source)
            {
                // add root-level row to destination table
                string name = row.Cells[NAME_COL].Value.ToString();
                bool displayColor = row.Cells[COLOR_COL] is CyTableViewColorCell;
                Color color = displayColor ? ((CyTableViewColorCell)row.Cells[COLOR_COL]).Color : Color.Empty;
                string type = row.Cells[TYPE_COL].Value.ToString();
                bool isLockable = row.Cells[LOCK_COL] is CyTableViewCheckBoxCell;
                bool isLocked = isLockable ? ((CyTableViewCheckBoxCell)(row.Cells[LOCK_COL])).Checked : false;
                bool indeterminateLock = isLockable ? ((CyTableViewCheckBoxCell)(row.Cells[LOCK_COL])).CheckStateIndeterminate : false;
                CheckState lockState;
                if (indeterminateLock)
                {
                    lockState = CheckState.Indeterminate;
                }
                else
                {
                    lockState = isLocked ? CheckState.Checked : CheckState.Unchecked;
                }

                CyTableViewRow newRow = CreateRow(name, displayColor, color, type, lockState, isLockable);
                newRow.ImageIndex = row.ImageIndex;
                newRow.MinHeight = newRow.Height; // The min height should be calculated after adding the row to the table, which happens when adding to the collection.
                newRow.DefaultCellStyle = row.DefaultCellStyle;
                if (row.Readonly)
                {
                    newRow.Readonly = row.Readonly;
                }

                dest.Add(newRow);

                CopyRows(newRow.Rows, row.Rows);
            }
        }

        #endregion

        #region Go To

        /// <summary>
        /// Locations without a file location, or whose file location doesn't parse as an RTL name,
        /// are skipped.
        /// </summary>
        internal void GoToLocs(IList<CyDocLoc> locations)
        {
            foreach (var loc in locations)
            {
                string name;
                if (!string.IsNullOrEmpty(loc.FileLoc))
                {
                    if (CyAnalogDeviceModel.TryParseRtlNameResInfo(loc.FileLoc, out name))
                    {
                        GotoRtlName(name);
                    }
                }
            }
        }

        /// <summary>
        /// Returns to the default controller and selects the RTL name along with its associated
        /// fitter signals.
        /// </summary>
        private void GotoRtlName(string rtlName)
        {
            UpdateController(m_defaultController);
            m_defaultController.SelectIncludingAssociatedFsNames(new List<string>{rtlName});
        }

        #endregion

        #region Copy

        /// <summary>
        /// Puts both a metafile and a bitmap on the clipboard, opened against the canvas handle.
        /// The bitmap is set with a device context from a high-quality graphics object, and that
        /// context is released after the clipboard closes.
        /// </summary>
        internal void CopyToClipboard()
        {
            Metafile metafile = Canvas.GenerateMetafile();

            Bitmap bitmap = Canvas.GenerateBitmap();

            using (Graphics g = Canvas.CreateGraphics())
            {
                CyBasic.MakeHighQualityForPrinting(g);

                CyClipboard.Open(Canvas.Handle);
                CyClipboard.SetClipboardData(metafile);

                IntPtr hdc = g.GetHdc();
                CyClipboard.SetClipboardData(bitmap, hdc);

                CyClipboard.Close();

                g.ReleaseHdc();
            }
        }

        #endregion

        #region Locked Checkbox Column

        /// <summary>
        /// The getter reads only the lock column, while the setter also disables the lock header's
        /// drop-down and locks the mux synthesis control.
        /// </summary>
        internal bool Readonly
        {
            get { return m_tableView.Columns[LOCK_COL].Readonly; }
            set
            {
                CyTableViewColumn column = m_tableView.Columns[LOCK_COL];
                column.Readonly = value;
                ((CyTableViewSplitColumnHeaderCell) column.HeaderCell).DropDownEnabled = !value;
                m_muxSynthControl.Locked = value;
            }
        }

        #endregion

        #region Filtering

        /// <summary>
        /// The first pass hides every component, pin and mux row, marks those the filters allow,
        /// and shows every net row. The second pass shows each marked row, all its ancestors and
        /// its whole subtree. With components off and muxes on, a mux inside component C is marked
        /// and C is shown again as its parent; with components on and muxes off, showing C's
        /// subtree shows the mux too.
        /// </summary>
        internal void UpdateTableFilters(bool displayComponents, bool displayMuxes, bool displayPins)
        {
            List<CyTableViewRow> rowsToMark = new List<CyTableViewRow>();
            foreach (var row in m_tableView.GetAllRows())
            {
                var entry = row.Tag as CyAdvRowEntry;
                switch (entry.Type)
                {
                    case CyAdvRowEntryType.FFB:
                        row.Visible = false;
                        if (displayComponents)
                        {
                            rowsToMark.Add(row);
                        }
                        break;

                    case CyAdvRowEntryType.Pin:
                        row.Visible = false;
                        if (displayPins)
                        {
                            rowsToMark.Add(row);
                        }                        
                        break;

                    case CyAdvRowEntryType.Mux:
                        row.Visible = false;
                        if (displayMuxes)
                        {
                            rowsToMark.Add(row);
                        }
                        break;

                    case CyAdvRowEntryType.Net:
                    case CyAdvRowEntryType.MuxNet:
                        row.Visible = true;
                        break;
                }
            }

            // FESTORY-1059: deal with the entire hiearachy of the components
            // with to keep the components from disappearing
            foreach (var row in rowsToMark)
            {
                for (CyTableViewRow parent = row; parent != null; parent = parent.ParentRow)
                {
                    parent.Visible = true;
                }

                MakeSubRowsVisible(row);
            }
        }

        /// <summary>
        /// Recursively shows the row and every row below it.
        /// </summary>
        private void MakeSubRowsVisible(CyTableViewRow row)
        {
            row.Visible = true;
            foreach (var subRow in row.Rows)
            {
                MakeSubRowsVisible(subRow);
            }
        }

        #endregion
        
        #region Locations

        // make breakpoint shapes visible/invisible
        internal void UpdateBreakPoints()
        {
            // Sorts switch instance shapes into those with no breakpoints, those with at least one
            // enabled breakpoint, and those whose breakpoints are all disabled. Each group then
            // gets its marker subshapes shown or hidden; other shapes are untouched.
            Canvas.SuspendRendering();
            var instOnBreakPoints = new List<CyShape>();
            var instOnEnabledBreakPoints = new List<CyShape>();
            var instOnDisabledBreakPoints = new List<CyShape>();

            // fill in all shapes that are instances that have a breakpoint on them
            foreach (var shape in Canvas.Shapes)
            {
                var instShape = shape as CyInstShape;
                if (instShape != null && ResModel.IsSwitch(instShape.Instance.ComponentName))
                {
                    var advShapeName = CyAnalogDeviceAdaptor.GetAdvName(instShape);
                    var breakpoints = ResModel.GetBreakpoints(advShapeName);
                    if (breakpoints == null || breakpoints.Count == 0)
                    {
                        instOnBreakPoints.Add(instShape);
                    }
                    else
                    {
                        bool enabled = false;
                        foreach (var breakpoint in breakpoints)
                        {
                            // A single enabled breakpoint is enough to show the enabled marker.
                            enabled |= breakpoint.Enabled;
                        }

                        if (enabled)
                        {
                            instOnEnabledBreakPoints.Add(instShape);
                        }
                        else
                        {
                            instOnDisabledBreakPoints.Add(instShape);
                        }
                    }
                }
            }

            // Set the appropriate breakpoint shapes visibility
            foreach (var shape in instOnBreakPoints)
            {
                // With no breakpoints, both markers are hidden; only subshapes currently visible
                // are checked.
                shape.Apply(delegate(CyShape subShape)
                {
                    if (subShape.Visible)
                    {
                        if (subShape.ContainsKeyword(BREAKPOINT_DISABLED_SHAPE_TAG) ||
                            subShape.ContainsKeyword(BREAKPOINT_ENABLED_SHAPE_TAG))
                        {
                            subShape.Visible = false;
                        }
                    }
                });
            }
            foreach (var shape in instOnEnabledBreakPoints)
            {
                // A subshape carrying both tags ends visible here, since the enabled check runs
                // second.
                shape.Apply(delegate(CyShape subShape)
                {
                    if (subShape.ContainsKeyword(BREAKPOINT_DISABLED_SHAPE_TAG))
                    {
                        subShape.Visible = false;
                    }
                    if (subShape.ContainsKeyword(BREAKPOINT_ENABLED_SHAPE_TAG))
                    {
                        subShape.Visible = true;
                    }
                });
            }
            foreach (var shape in instOnDisabledBreakPoints)
            {
                // A subshape carrying both tags ends hidden here, since the enabled check runs
                // second.
                shape.Apply(delegate(CyShape subShape)
                {
                    if (subShape.ContainsKeyword(BREAKPOINT_DISABLED_SHAPE_TAG))
                    {
                        subShape.Visible = true;
                    }
                    if (subShape.ContainsKeyword(BREAKPOINT_ENABLED_SHAPE_TAG))
                    {
                        subShape.Visible = false;
                    }
                });
            }

            Canvas.ResumeRendering();
            Canvas.Invalidate();
        }

        /// <summary>
        /// Sets each subshape's active style to its selected or normal style, the two kept in the
        /// slots _updateShapeStyles fills.
        /// </summary>
        internal static void UpdateStyleForSelection(IEnumerable<CyShape> shapes, bool selected)
        {
            foreach (CyShape shape in shapes)
            {
                if (selected)
                {
                    shape.Apply(delegate(CyShape s)
                        {
                            s.StyleActive = s.StyleSelected;
                        });
                }
                else
                {
                    shape.Apply(delegate(CyShape s)
                    {
                        s.StyleActive = s.StyleNormal;
                    });
                }
            }
        }
        #endregion

        #region Context Menu Creation

        /// <summary>
        /// Builds the table's context menu from the row's entry type and appends the diagram links
        /// to every menu.
        /// </summary>
        class CyTableContextMenuDisplayer : CyTableViewContextMenuDisplayer
        {
            private CyAnalogDeviceEditorControl m_advControl;
            private NorleNoFramework m_framework;

            public CyTableContextMenuDisplayer(NorleNoFramework framework, CyAnalogDeviceEditorControl advControl)
            {
                m_advControl = advControl;
                m_framework = framework;
            }

            protected override ContextMenuStrip GetContextMenu(CyTableViewMouseEventArgs e)
            {
                List<BarCommandLink> links = null;

                CyTableViewRow row = e.Info.Row;
                if (row != null)
                {
                    CyAdvRowEntry rowEntry = e.Info.Row.Tag as CyAdvRowEntry;
                    if (rowEntry != null)
                    {
                        switch (rowEntry.Type)
                        {
                            case CyAdvRowEntryType.Pin:
                                {
                                    CyAdvRowInstEntry advInfo = (CyAdvRowInstEntry)rowEntry;
                                    links = m_advControl.m_defaultController.CreatePinComponentContextMenuLinks(m_advControl.DWRMgr, advInfo.RtlName);
                                }
                                break;

                            case CyAdvRowEntryType.FFB:
                                {
                                    CyAdvRowInstEntry advInfo = (CyAdvRowInstEntry)rowEntry;
                                    links = m_advControl.m_defaultController.CreateFfbComponentContextMenuLinks(advInfo.RtlName);
                                }
                                break;

                            case CyAdvRowEntryType.Net:
                                {
                                    CyAdvRowFitterSignalEntry advInfo = (CyAdvRowFitterSignalEntry)rowEntry;
                                    links = m_advControl.m_defaultController.CreateNetContextMenuLinks(advInfo.FitterSignalName);
                                }
                                break;

                            case CyAdvRowEntryType.Mux:
                                {
                                    CyAdvRowMuxEntry advInfo = (CyAdvRowMuxEntry)rowEntry;
                                    links = m_advControl.m_defaultController.CreateMuxContextMenuLinks(advInfo.RtlName, advInfo.InstName);
                                }
                                break;

                            case CyAdvRowEntryType.MuxNet:
                                {
                                    CyAdvRowFitterSignalEntry advInfo = (CyAdvRowFitterSignalEntry)rowEntry;
                                    string rtlName;
                                    // For a mux net row, the mux's RTL name and instance come from
                                    // the routing results for the row's signal.
                                    CyADVentMuxInfo muxInfo = m_advControl.ResModel.RoutingResults.GetMuxInfoFromSignalName(advInfo.FitterSignalName, out rtlName);
                                    links = m_advControl.m_defaultController.CreateMuxContextMenuLinks(rtlName, muxInfo.InstName);
                                }
                                break;
                        }
                    }
                }

                // Rows with no entry, or clicks outside any row, still get the diagram links.
                if (links == null)
                {
                    links = new List<BarCommandLink>();
                }

                links.AddRange(m_advControl.m_defaultController.CreateDiagramContextMenuLinks());

                var menu = CyAdvDefaultController.CreatePopupMenu(m_framework, links);
                // The menu is shown here at the click location, and null is returned instead of a
                // menu.
                menu.Show(m_advControl.m_tableView, e.Location);

                return null;
            }
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private SplitContainer m_verticalSplitContainer;
        private SplitContainer splitContainer2;
        private ToolStrip toolStrip1;
        private ToolStripLabel toolStripLabel1;
        private CyBugFixPanel m_tabAreaPanel;
        private CyCenteredTextControl m_nothingSelectedPropMsg;

        /// <summary>
        /// PerformDispose runs only on explicit disposal, before the designer components and the
        /// base control are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PerformDispose();
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a vertical split whose left panel later receives the canvas and whose
        /// right panel keeps its size on resize. The right panel holds a horizontal split, with the
        /// table area on top and a "Properties" strip plus the property area below.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_verticalSplitContainer = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.m_tabAreaPanel = new NorleNo.Common.Base.Controls.CyBugFixPanel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.m_nothingSelectedPropMsg = new NorleNo.Common.Base.Controls.CyCenteredTextControl();
            this.m_verticalSplitContainer.Panel2.SuspendLayout();
            this.m_verticalSplitContainer.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_verticalSplitContainer
            // 
            this.m_verticalSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_verticalSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_verticalSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.m_verticalSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.m_verticalSplitContainer.Name = "m_verticalSplitContainer";
            // 
            // m_verticalSplitContainer.Panel2
            // 
            this.m_verticalSplitContainer.Panel2.Controls.Add(this.splitContainer2);
            this.m_verticalSplitContainer.Size = new System.Drawing.Size(537, 493);
            this.m_verticalSplitContainer.SplitterDistance = 158;
            this.m_verticalSplitContainer.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.m_tabAreaPanel);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.toolStrip1);
            this.splitContainer2.Size = new System.Drawing.Size(375, 493);
            this.splitContainer2.SplitterDistance = 303;
            this.splitContainer2.TabIndex = 0;
            // 
            // m_tabAreaPanel
            // 
            this.m_tabAreaPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tabAreaPanel.Location = new System.Drawing.Point(0, 0);
            this.m_tabAreaPanel.Name = "m_tabAreaPanel";
            this.m_tabAreaPanel.Size = new System.Drawing.Size(371, 299);
            this.m_tabAreaPanel.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.CanOverflow = false;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.ShowItemToolTips = false;
            this.toolStrip1.Size = new System.Drawing.Size(371, 23);
            this.toolStrip1.Stretch = true;
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripLabel1.Size = new System.Drawing.Size(76, 20);
            this.toolStripLabel1.Text = "Properties";
            // 
            // m_nothingSelectedPropMsg
            // 
            this.m_nothingSelectedPropMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_nothingSelectedPropMsg.Location = new System.Drawing.Point(0, 0);
            this.m_nothingSelectedPropMsg.Name = "m_nothingSelectedPropMsg";
            this.m_nothingSelectedPropMsg.Size = new System.Drawing.Size(371, 317);
            this.m_nothingSelectedPropMsg.TabIndex = 0;
            // 
            // CyAnalogDeviceEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_verticalSplitContainer);
            this.Name = "CyAnalogDeviceEditorControl";
            this.Size = new System.Drawing.Size(537, 493);
            this.m_verticalSplitContainer.Panel2.ResumeLayout(false);
            this.m_verticalSplitContainer.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
