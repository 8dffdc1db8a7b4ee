/*
 * A WinForms user control that shows a device's shapes on a zoomable canvas, next to a signal
 * list, a toolbar and a read-only properties box. The constructor builds the designer controls and
 * shows a loading message with the main split view hidden. It then wires the canvas mouse
 * handlers, the context menu and a listener on the shared settings object. The first Shown call
 * fills the canvas from the model's chip shapes, loads build results into the signal list and
 * reveals the view. The signal list calls back into DrawSignals. The rats-nest and wire-detail
 * toggles on both the toolbar and the context menu only write settings, and the settings handler
 * keeps both sets of check marks in step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Framework;
using System.Drawing;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Base;
using System.Xml.XPath;
using System.ComponentModel;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    internal class CyDigitalDeviceViewerControl : System.Windows.Forms.UserControl
    {
        #region events

        #endregion

        #region member variables

        /// <summary>
        /// Set by Shown so the canvas is filled from the model only once; Setup starts it at false.
        /// </summary>
        private bool m_initialized;

        /// <summary>
        /// Supplies the minimum and maximum zoom percent for Ctrl-drag rectangle zoom, and is told
        /// to refresh its zoom display after such a zoom.
        /// </summary>
        private readonly ICyDvZoomable m_zoomable;

        private CyDeviceModel m_model;
        private CyDvSignalListbox m_signalList;

        private NorleNoCanvas m_canvasDisplay;

        /// <summary>
        /// Lines that DrawSignals added to the canvas on its last call, kept so the next call can
        /// remove exactly those shapes before drawing new ones.
        /// </summary>
        private List<CyShape> m_ratsNestShapes;


        /// <summary>
        /// Non-null only between a Ctrl+left MouseDown on the canvas and the next MouseUp.
        /// </summary>
        private CySelectionRectangle m_selectRect;

        #region Context Menu
        /// <summary>
        /// Context-menu twins of the toolbar items; each shares its click handler with its toolbar
        /// counterpart, so a handler that needs to know which item was clicked must compare sender.
        /// </summary>
        private ToolStripMenuItem m_ratsNest;
        private ToolStripMenuItem m_showAllWires;
        private ToolStripMenuItem m_showUsedWires;
        private ToolStripMenuItem m_showSelectedWires;
        private ToolStripMenuItem m_showAllSignals;
        private ToolStripMenuItem m_hideAllSignals;
        #endregion

        #endregion


        #region Public

        /// <summary>
        /// Passes straight through to the canvas, so it is only usable after Setup and before
        /// Cleanup nulls the canvas.
        /// </summary>
        internal float ZoomScale
        {
            get { return m_canvasDisplay.ZoomScale; }
            set { m_canvasDisplay.ZoomScale = value; }
        }

        /// <summary>
        /// InitializeComponent must run first because ShowEmptyControl and Setup use designer
        /// fields such as m_splitMainView, m_btnRatsNest and the wire menu items. The split view
        /// stays hidden until Shown.
        /// </summary>
        public CyDigitalDeviceViewerControl(CyDeviceModel model, NorleNo.Framework.NorleNoFramework framework, ICyDvZoomable zoomable)
        {

            this.InitializeComponent();
            m_model = model;
            m_zoomable = zoomable;
            ShowEmptyControl(CyDvResource.EmptyCanvasMessageLoading);
            Setup(framework);
        }
        #endregion

        #region Setup
        /// <summary>
        /// SetupCanvas runs first because it builds the context menu, and the last line here writes
        /// to m_ratsNest, which that menu creates. The settings subscription made here is removed
        /// in Cleanup.
        /// </summary>
        private void Setup(NorleNoFramework framework)
        {
            SetupCanvas(framework);
            SetupSignalList();

            CyDvSettings settings = CyApp.AquireSettings<CyDvSettings>();
            settings.PropertyChanged += settings_PropertyChanged;

            m_ratsNestShapes = new List<CyShape>();
            m_initialized = false;
            // m_ratsNest was already set in SetupContextMenuStrip; this assignment mainly brings
            // the toolbar button into line with the stored setting.
            m_ratsNest.Checked = m_btnRatsNest.Checked = settings.DisplayRatsNest;
        }

        private void SetupCanvas(NorleNoFramework framework)
        {
            // The canvas is built in code rather than by the designer, and fills the left panel of
            // the main split.
            m_canvasDisplay = new NorleNoCanvas(framework, 100, RectangleF.Empty, 0);
            m_canvasDisplay.Parent = m_splitMainView.Panel1;
            m_canvasDisplay.Dock = DockStyle.Fill;
            m_canvasDisplay.AutoScroll = true;
            m_canvasDisplay.ShowShadowSelection = false;

            m_canvasDisplay.BackColor = Color.White;
            m_canvasDisplay.MouseClick += m_canvasDisplay_MouseClick;
            m_canvasDisplay.MouseUp += m_canvasDisplay_MouseUp;
            m_canvasDisplay.MouseMove += m_canvasDisplay_MouseMove;
            m_canvasDisplay.MouseDown += m_canvasDisplay_MouseDown;

            m_canvasDisplay.ContextMenuStrip = SetupContextMenuStrip();
        }

        /// <summary>
        /// Also replaces the designer texts of the toolbar items with resource strings, then
        /// creates six menu items bound to the same handlers as their toolbar counterparts.
        /// UpdateWireDetailCheckState must come after the items exist because it writes their
        /// Checked state.
        /// </summary>
        private ContextMenuStrip SetupContextMenuStrip()
        {
            ContextMenuStrip menu = new ContextMenuStrip();

            m_menuAllWires.Text = CyDvResource.ShowAllWires;
            m_menuUsedWires.Text = CyDvResource.ShowUsedWires;
            m_menuSelectedWires.Text = CyDvResource.ShowSelectedWires;
            m_btnRatsNest.Text = CyDvResource.RatsNest;
            m_btnShowAll.Text = CyDvResource.ShowAllSignals;
            m_btnHideAll.Text = CyDvResource.HideAllSignals;

            m_ratsNest = new ToolStripMenuItem(CyDvResource.RatsNest, null, m_btnRatsNest_Click);
            m_showAllWires = new ToolStripMenuItem(CyDvResource.ShowAllWires, null, m_menuAllWires_Click);
            m_showUsedWires = new ToolStripMenuItem(CyDvResource.ShowUsedWires, null, m_menuUsedWires_Click);
            m_showSelectedWires = new ToolStripMenuItem(CyDvResource.ShowSelectedWires, null, m_menuSelectedWires_Click);
            m_showAllSignals = new ToolStripMenuItem(CyDvResource.ShowAllSignals, null, m_btnShowAllSignals_Click);
            m_hideAllSignals = new ToolStripMenuItem(CyDvResource.HideAllSignals, null, m_btnHideAllSignals_Click);
            // CheckOnClick makes the item flip its own Checked before m_btnRatsNest_Click reads
            // it.
            m_ratsNest.CheckOnClick = true;
            CyDvSettings settings = CyApp.AquireSettings<CyDvSettings>();
            m_ratsNest.Checked = settings.DisplayRatsNest;

            UpdateWireDetailCheckState(settings);

            menu.Items.Add(m_ratsNest);
            // Adding the text "-" to a drop-down's item collection produces a separator in
            // WinForms.
            menu.Items.Add("-");
            menu.Items.Add(m_showAllWires);
            menu.Items.Add(m_showUsedWires);
            menu.Items.Add(m_showSelectedWires);
            menu.Items.Add("-");
            menu.Items.Add(m_showAllSignals);
            menu.Items.Add(m_hideAllSignals);

            return menu;
        }

        private void SetupSignalList()
        {
            // The list gets DrawSignals as its callback, so changes to the signal list redraw the
            // canvas.
            m_signalList = new CyDvSignalListbox(DrawSignals);
            m_signalList.Parent = m_splitSideView.Panel1;
            m_signalList.Dock = DockStyle.Fill;
        }
        #endregion
        #region Cleanup
        /// <summary>
        /// Detaches every click handler from both the toolbar items and the menu items, and removes
        /// the settings subscription so later settings changes no longer reach this control. The
        /// canvas is then cleared, disposed and nulled. Members that touch the canvas, such as
        /// ZoomScale, ZoomToFit and DrawSignals, must not run after this. A second call skips the
        /// canvas block because of the null check.
        /// </summary>
        public void Cleanup()
        {
            m_btnShowAll.Click -= m_btnShowAllSignals_Click;
            m_btnHideAll.Click -= m_btnHideAllSignals_Click;
            m_btnRatsNest.Click -= m_btnRatsNest_Click;
            m_menuAllWires.Click -= m_menuAllWires_Click;
            m_menuUsedWires.Click -= m_menuUsedWires_Click;
            m_menuSelectedWires.Click -= m_menuSelectedWires_Click;

            m_ratsNest.Click -= m_btnRatsNest_Click;
            m_showAllWires.Click -= m_menuAllWires_Click;
            m_showUsedWires.Click -= m_menuUsedWires_Click;
            m_showSelectedWires.Click -= m_menuSelectedWires_Click;
            m_showAllSignals.Click -= m_btnShowAllSignals_Click;
            m_hideAllSignals.Click -= m_btnHideAllSignals_Click;

            CyDvSettings settings = CyApp.AquireSettings<CyDvSettings>();
            settings.PropertyChanged -= settings_PropertyChanged;
            if (m_canvasDisplay != null)
            {

                m_canvasDisplay.MouseClick -= m_canvasDisplay_MouseClick;
                m_canvasDisplay.MouseUp -= m_canvasDisplay_MouseUp;
                m_canvasDisplay.MouseMove -= m_canvasDisplay_MouseMove;
                m_canvasDisplay.MouseDown -= m_canvasDisplay_MouseDown;

                m_canvasDisplay.Clear();
                m_canvasDisplay.Dispose();
                m_canvasDisplay = null;
            }
        }
        #endregion

        #region Load
        #endregion

        #region Zoom

        /// <summary>
        /// Fits the whole drawing into view, with the zoom kept between the two given bounds.
        /// </summary>
        internal void ZoomToFit(float minZoom, float maxZoom)
        {
            m_canvasDisplay.ZoomToFit(minZoom, maxZoom);
        }
        #endregion
        #region Update
        /// <summary>
        /// Counts nesting so the canvas is only suspended on the outermost call. For example,
        /// Suspend, then Suspend again (count 2) leaves the canvas suspended; one Resume brings the
        /// count to 1 and it stays suspended; the next Resume reaches 0 and the canvas resumes.
        /// </summary>
        private void SuspendRendering()
        {
            m_suspendCount++;
            if (m_suspendCount == 1)
                m_canvasDisplay.SuspendRendering();
        }
        /// <summary>
        /// Each call must pair with an earlier SuspendRendering; only the call that brings the
        /// count back to zero resumes the canvas.
        /// </summary>
        private void ResumeRendering()
        {
            m_suspendCount--;
            if (m_suspendCount == 0)
                m_canvasDisplay.ResumeRendering();
        }

        /// <summary>
        /// Reloads fitter data. If that load reports success, or force is set, the chip shapes are
        /// updated from the mapped design's build results and the returned nets, keyed by name,
        /// replace the signal list's contents. With force false and a failed load, nothing changes.
        /// </summary>
        public void UpdateUsedItems(bool force)
        {
            bool ok = m_model.LoadFitterData();
            if (force || ok)
            {
                SortedDictionary<string, CyNetInfo> nets;
                m_model.DvChip.UpdateWithBuildResults(m_model.MappedDesign.Chip, out nets);
                m_signalList.UpdateNetList(nets);
            }
        }

        /// <summary>
        /// Runs its body only once, so later Shown calls do nothing. force is passed as true so the
        /// signal list is filled even when the fitter data load reports failure. ZoomToFit runs
        /// after rendering resumes and without explicit zoom bounds.
        /// </summary>
        internal void Shown()
        {
            if (!m_initialized)
            {
                SuspendRendering();
                m_initialized = true;
                m_canvasDisplay.Clear();
                foreach (CyShape shape in m_model.DvChip.AllShapes)
                {
                    m_canvasDisplay.Add(shape);
                }
                UpdateUsedItems(force: true);
                m_splitMainView.Visible = true;
                ResumeRendering();
                m_canvasDisplay.ZoomToFit();
            }
        }

        /// <summary>
        /// Adds a centered message control to the same parent as the main split view and hides the
        /// split. The message control is not kept in a field; Shown only makes the split visible
        /// again.
        /// </summary>
        private void ShowEmptyControl(string message)
        {
            CyCenteredTextControl empty = new CyCenteredTextControl();
            empty.Text = message;
            empty.Parent = m_splitMainView.Parent;
            m_splitMainView.Visible = false;
        }

        /// <summary>
        /// Callback from the signal list. It first removes every rats-nest line left by the
        /// previous call, then draws new lines or changes selection depending on the current
        /// setting. All canvas changes happen inside one rendering suspension, followed by an
        /// invalidate.
        /// </summary>
        private void DrawSignals(CyDvSignalDrawArgs args)
        {
            SuspendRendering();
            foreach (CyShape shape in m_ratsNestShapes)
                m_canvasDisplay.Remove(shape);
            m_ratsNestShapes.Clear();

            CyShape newshape;
            CyDvSettings settings = CyApp.AquireSettings<CyDvSettings>();
            // When the rats nest is on, each net draws one straight line from its source to each
            // sink, styled with the style paired with that net. For example, a net with one source
            // and three sinks gives three lines. A net whose source is null draws nothing.
            if (settings.DisplayRatsNest)
            {
                foreach (CyPair<CyNetInfo, CyStyle> tuple in args.Nets)
                {
                    if (tuple.First.Source != null)
                    {
                        foreach (CyShape shape in tuple.First.Sinks)
                        {
                            newshape = new CyPolylineShape(tuple.First.Source.Location, shape.Location);
                            newshape.SetAllStyles(tuple.Second);
                            m_ratsNestShapes.Add(newshape);
                            m_canvasDisplay.Add(newshape);
                        }
                    }
                }
                // With rats-nest lines shown, these nets are deselected on the chip, whatever
                // args.IsSelected says.
                m_model.DvChip.ToggleSelection(args.Nets, false);
            }
            else
            {
                // Without the rats nest, the nets' selection on the chip follows the flag passed
                // by the signal list.
                m_model.DvChip.ToggleSelection(args.Nets, args.IsSelected);
            }
            m_canvasDisplay.Invalidate();
            ResumeRendering();
        }

        /// <summary>
        /// Clears all six wire-detail check marks, then checks the toolbar and menu pair matching
        /// the stored level. A level outside the three listed cases leaves all six unchecked.
        /// </summary>
        private void UpdateWireDetailCheckState(CyDvSettings settings)
        {
            m_showAllWires.Checked = m_menuAllWires.Checked = m_showUsedWires.Checked = m_menuUsedWires.Checked = m_showSelectedWires.Checked = m_menuSelectedWires.Checked = false;
            switch (settings.WireDisplayLevel)
            {
                case CyDvSettings.WireDetailLevel.ALL_WIRES:
                    m_showAllWires.Checked = true;
                    m_menuAllWires.Checked = true;
                    break;
                case CyDvSettings.WireDetailLevel.USED_WIRES:
                    m_showUsedWires.Checked = true;
                    m_menuUsedWires.Checked = true;
                    break;
                case CyDvSettings.WireDetailLevel.SELECTED_WIRES:
                    m_showSelectedWires.Checked = true;
                    m_menuSelectedWires.Checked = true;
                    break;
            }
        }
        #endregion

        #region Events
        #region non ui
        /// <summary>
        /// Called when a settings property changes. Other property names are ignored.
        /// </summary>
        private void settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CyApp app = CyApp.GetCurrentApp();
            // If called off the application's UI thread, re-posts itself there with BeginInvoke
            // and returns at once. The real work then runs later on that thread.
            if (app.InvokeRequired)
            {
                app.BeginInvoke(new EventHandler<PropertyChangedEventArgs>(settings_PropertyChanged), sender, e);
                return;
            }
            CyDvSettings settings = CyApp.AquireSettings<CyDvSettings>();
            // Rats-nest change: syncs both toggles, then erases and redraws every signal inside
            // one rendering suspension so the list's redraw goes through DrawSignals under the new
            // setting.
            if (e.PropertyName == "DisplayRatsNest")
            {
                m_ratsNest.Checked = m_btnRatsNest.Checked = settings.DisplayRatsNest;
                SuspendRendering();
                m_signalList.EraseAll();
                m_ratsNest.Checked = m_btnRatsNest.Checked = settings.DisplayRatsNest;
                m_signalList.RedrawAll();
                ResumeRendering();
            }
            else if (e.PropertyName == "WireDisplayLevel")
            {
                // Wire-level change: the check marks are updated and the canvas is invalidated so
                // it repaints at the new level.
                UpdateWireDetailCheckState(settings);
                m_canvasDisplay.Invalidate();
            }
        }
        #endregion

        #region context menu

        private void m_btnRatsNest_Click(object sender, EventArgs e)
        {
            CyDvSettings settings = CyApp.AquireSettings<CyDvSettings>();
            // The toolbar button and the menu item both run this handler. Only the clicked one has
            // flipped its Checked state, so sender picks which one to read. The other one is then
            // synced by settings_PropertyChanged.
            settings.DisplayRatsNest = sender == m_btnRatsNest ? m_btnRatsNest.Checked : m_ratsNest.Checked;
        }

        /// <summary>
        /// The wire-level handlers only write the setting; check marks and repaint follow from
        /// settings_PropertyChanged.
        /// </summary>
        private void m_menuAllWires_Click(object sender, EventArgs e)
        {
            CyDvSettings settings = CyApp.AquireSettings<CyDvSettings>();
            settings.WireDisplayLevel = CyDvSettings.WireDetailLevel.ALL_WIRES;
        }

        private void m_menuUsedWires_Click(object sender, EventArgs e)
        {
            CyDvSettings settings = CyApp.AquireSettings<CyDvSettings>();
            settings.WireDisplayLevel = CyDvSettings.WireDetailLevel.USED_WIRES;
        }

        private void m_menuSelectedWires_Click(object sender, EventArgs e)
        {
            CyDvSettings settings = CyApp.AquireSettings<CyDvSettings>();
            settings.WireDisplayLevel = CyDvSettings.WireDetailLevel.SELECTED_WIRES;
        }

        /// <summary>
        /// Checking every signal inside one suspension lets the resulting redraws render together
        /// when the outermost resume runs.
        /// </summary>
        private void m_btnShowAllSignals_Click(object sender, EventArgs e)
        {
            SuspendRendering();
            m_signalList.SelectAllCheckBoxes();
            ResumeRendering();
        }

        private void m_btnHideAllSignals_Click(object sender, EventArgs e)
        {
            SuspendRendering();
            m_signalList.UnSelectAllCheckBoxes();
            ResumeRendering();
        }
        #endregion
        #region canvas

        /// <summary>
        /// Extends the selection rectangle only while Ctrl and the left button are held and a
        /// rectangle has been started.
        /// </summary>
        private void m_canvasDisplay_MouseMove(object sender, MouseEventArgs e)
        {
            if ((((Control.ModifierKeys == Keys.Control) && (e.Button == MouseButtons.Left))))
            {
                if (m_selectRect != null)
                {
                    m_selectRect.UpdateCurrentStopClientPt(e.Location);
                }
            }
        }

        /// <summary>
        /// A new rectangle starts only if none is active, so a second MouseDown before MouseUp
        /// keeps the original start point.
        /// </summary>
        private void m_canvasDisplay_MouseDown(object sender, MouseEventArgs e)
        {
            if ((((Control.ModifierKeys == Keys.Control) && (e.Button == MouseButtons.Left))))
            {
                if (m_selectRect == null)
                {
                    m_selectRect = new CySelectionRectangle(m_canvasDisplay);
                    m_selectRect.StartAtClientPt(e.Location);
                }
            }
        }

        /// <summary>
        /// Any active rectangle is ended and cleared on MouseUp, even if Ctrl was released during
        /// the drag.
        /// </summary>
        private void m_canvasDisplay_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_selectRect != null)
            {
                RectangleF rect = m_selectRect.StopAtClientPt(e.Location);
                // Zooms only when Ctrl and the left button are still held and both sides of the
                // rectangle are non-zero. A Ctrl-click with no drag gives a zero-size rectangle
                // and leaves the zoom unchanged.
                if ((((Control.ModifierKeys == Keys.Control) && (e.Button == MouseButtons.Left)) && (!CyBasic.FloatEquals(rect.Height, 0f) && !CyBasic.FloatEquals(rect.Width, 0f))))
                {

                    m_canvasDisplay.ZoomTo(rect, m_zoomable.MinZoomPercent, m_zoomable.MaxZoomPercent);
                    m_zoomable.UpdateZoomDisplay();
                }
                m_selectRect = null;
            }
        }

        /// <summary>
        /// Hit-tests the click in world coordinates, because both the shape lookup and the net
        /// lookup use them. Clicking empty space changes nothing. Otherwise the hit shape becomes
        /// the only selection, with the change event suspended and resumed around the call. The
        /// properties box is filled if the shape can describe itself. If the shape holds nets, the
        /// net under the click point is selected in the signal list.
        /// </summary>
        private void m_canvasDisplay_MouseClick(object sender, MouseEventArgs e)
        {
            PointF loc = m_canvasDisplay.ClientToWorld(e.Location);
            CyShape shape = m_canvasDisplay.GetItemAtWorld(loc);
            if (shape != null)
            {
                // manually let only the one shapes selected shape change event fire
                m_canvasDisplay.SuspendSelectedShapesChangedEvent();
                m_canvasDisplay.SetSelectedItems(CySelectionTypes.ForceReplacement, shape);
                m_canvasDisplay.ResumeSelectedShapesChangedEvent();
                m_canvasDisplay.Invalidate();
                ICyDvPropertiesElement props = shape as ICyDvPropertiesElement;
                if (props != null)
                    m_txtProperties.Text = props.GetProperties();

                ICyDvNetContainer container = shape as ICyDvNetContainer;
                if (container != null)
                {
                    string net = container.GetNetAtPosition(loc.X, loc.Y);
                    m_signalList.SetSelected(net);
                }
            }
        }
        #endregion
        #endregion

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Cleanup only runs when disposing and the designer container exists.
            if (disposing && (components != null))
            {
                Cleanup();
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code

        #region member variables

        private System.ComponentModel.IContainer components;
        private SplitContainer m_splitMainView;
        private GroupBox m_grpProperties;
        private TextBox m_txtProperties;
        private ToolStrip m_toolStrip;
        private ToolStripButton m_btnRatsNest;
        private ToolStripButton m_btnShowAll;
        private ToolStripButton m_btnHideAll;
        private ToolStripSplitButton m_btnWireDetail;
        private ToolStripMenuItem m_menuAllWires;
        private ToolStripMenuItem m_menuUsedWires;
        private ToolStripMenuItem m_menuSelectedWires;
        /// <summary>
        /// Nesting depth of SuspendRendering calls; the canvas renders normally only while this is
        /// zero.
        /// </summary>
        private int m_suspendCount;
        private SplitContainer m_splitSideView;
        private ToolTip m_toolTip;
        private ToolStripSeparator toolStripSeparator1;
        #endregion

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyDigitalDeviceViewerControl));
            this.m_splitMainView = new SplitContainer();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_btnShowAll = new System.Windows.Forms.ToolStripButton();
            this.m_btnHideAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnRatsNest = new System.Windows.Forms.ToolStripButton();
            this.m_btnWireDetail = new System.Windows.Forms.ToolStripSplitButton();
            this.m_menuAllWires = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuUsedWires = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuSelectedWires = new System.Windows.Forms.ToolStripMenuItem();
            this.m_splitSideView = new System.Windows.Forms.SplitContainer();
            this.m_grpProperties = new System.Windows.Forms.GroupBox();
            this.m_txtProperties = new System.Windows.Forms.TextBox();
            this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_splitMainView.Panel2.SuspendLayout();
            this.m_splitMainView.SuspendLayout();
            this.m_toolStrip.SuspendLayout();
            this.m_splitSideView.Panel2.SuspendLayout();
            this.m_splitSideView.SuspendLayout();
            this.m_grpProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_splitMainView
            // 
            this.m_splitMainView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitMainView.Location = new System.Drawing.Point(0, 0);
            this.m_splitMainView.Name = "m_splitMainView";
            // 
            // m_splitMainView.Panel2
            // 
            this.m_splitMainView.Panel2.Controls.Add(this.m_toolStrip);
            this.m_splitMainView.Panel2.Controls.Add(this.m_splitSideView);
            this.m_splitMainView.Size = new System.Drawing.Size(624, 546);
            this.m_splitMainView.SplitterDistance = 431;
            this.m_splitMainView.TabIndex = 0;
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_btnShowAll,
            this.m_btnHideAll,
            this.toolStripSeparator1,
            this.m_btnRatsNest,
            this.m_btnWireDetail});
            this.m_toolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_toolStrip.Name = "m_toolStrip";
            this.m_toolStrip.Size = new System.Drawing.Size(189, 27);
            this.m_toolStrip.TabIndex = 0;
            this.m_toolStrip.Text = "toolStrip1";
            // 
            // m_btnShowAll
            // 
            this.m_btnShowAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_btnShowAll.Image = global::NorleNo.Device.FitLib.cyfitlib.CheckAllImage;
            this.m_btnShowAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnShowAll.Name = "m_btnShowAll";
            this.m_btnShowAll.Size = new System.Drawing.Size(23, 24);
            this.m_btnShowAll.Text = "Show All Signals";
            this.m_btnShowAll.Click += new System.EventHandler(this.m_btnShowAllSignals_Click);
            // 
            // m_btnHideAll
            // 
            this.m_btnHideAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_btnHideAll.Image = global::NorleNo.Device.FitLib.cyfitlib.UncheckAllImage;
            this.m_btnHideAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnHideAll.Name = "m_btnHideAll";
            this.m_btnHideAll.Size = new System.Drawing.Size(23, 24);
            this.m_btnHideAll.Text = "Hide All Signals";
            this.m_btnHideAll.Click += new System.EventHandler(this.m_btnHideAllSignals_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // m_btnRatsNest
            // 
            this.m_btnRatsNest.CheckOnClick = true;
            this.m_btnRatsNest.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_btnRatsNest.Image = global::NorleNo.Device.FitLib.cyfitlib.wires_ratsnest;
            this.m_btnRatsNest.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRatsNest.Name = "m_btnRatsNest";
            this.m_btnRatsNest.Size = new System.Drawing.Size(23, 24);
            this.m_btnRatsNest.Text = "Rats Nest";
            this.m_btnRatsNest.Click += new System.EventHandler(this.m_btnRatsNest_Click);
            // 
            // m_btnWireDetail
            // 
            this.m_btnWireDetail.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.m_btnWireDetail.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuAllWires,
            this.m_menuUsedWires,
            this.m_menuSelectedWires});
            this.m_btnWireDetail.Image = ((System.Drawing.Image)(resources.GetObject("m_btnWireDetail.Image")));
            this.m_btnWireDetail.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnWireDetail.Name = "m_btnWireDetail";
            this.m_btnWireDetail.Size = new System.Drawing.Size(100, 24);
            this.m_btnWireDetail.Text = "Wire Detail";
            // 
            // m_menuAllWires
            // 
            this.m_menuAllWires.Name = "m_menuAllWires";
            this.m_menuAllWires.Size = new System.Drawing.Size(176, 24);
            this.m_menuAllWires.Text = "All Wires";
            this.m_menuAllWires.Click += new System.EventHandler(this.m_menuAllWires_Click);
            // 
            // m_menuUsedWires
            // 
            this.m_menuUsedWires.Name = "m_menuUsedWires";
            this.m_menuUsedWires.Size = new System.Drawing.Size(176, 24);
            this.m_menuUsedWires.Text = "Used Wires";
            this.m_menuUsedWires.Click += new System.EventHandler(this.m_menuUsedWires_Click);
            // 
            // m_menuSelectedWires
            // 
            this.m_menuSelectedWires.Name = "m_menuSelectedWires";
            this.m_menuSelectedWires.Size = new System.Drawing.Size(176, 24);
            this.m_menuSelectedWires.Text = "Selected Wires";
            this.m_menuSelectedWires.Click += new System.EventHandler(this.m_menuSelectedWires_Click);
            // 
            // m_splitSideView
            // 
            this.m_splitSideView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_splitSideView.Location = new System.Drawing.Point(0, 28);
            this.m_splitSideView.Name = "m_splitSideView";
            this.m_splitSideView.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_splitSideView.Panel2
            // 
            this.m_splitSideView.Panel2.Controls.Add(this.m_grpProperties);
            this.m_splitSideView.Size = new System.Drawing.Size(189, 518);
            this.m_splitSideView.SplitterDistance = 239;
            this.m_splitSideView.TabIndex = 0;
            // 
            // m_grpProperties
            // 
            this.m_grpProperties.Controls.Add(this.m_txtProperties);
            this.m_grpProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_grpProperties.Location = new System.Drawing.Point(0, 0);
            this.m_grpProperties.Name = "m_grpProperties";
            this.m_grpProperties.Size = new System.Drawing.Size(189, 275);
            this.m_grpProperties.TabIndex = 0;
            this.m_grpProperties.TabStop = false;
            this.m_grpProperties.Text = "Properties";
            // 
            // m_txtProperties
            // 
            this.m_txtProperties.BackColor = System.Drawing.SystemColors.Control;
            this.m_txtProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_txtProperties.Location = new System.Drawing.Point(3, 18);
            this.m_txtProperties.Multiline = true;
            this.m_txtProperties.Name = "m_txtProperties";
            this.m_txtProperties.ReadOnly = true;
            this.m_txtProperties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.m_txtProperties.Size = new System.Drawing.Size(183, 254);
            this.m_txtProperties.TabIndex = 0;
            // 
            // CyDigitalDeviceViewerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_splitMainView);
            this.Name = "CyDigitalDeviceViewerControl";
            this.Size = new System.Drawing.Size(624, 546);
            this.m_splitMainView.Panel2.ResumeLayout(false);
            this.m_splitMainView.Panel2.PerformLayout();
            this.m_splitMainView.ResumeLayout(false);
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.m_splitSideView.Panel2.ResumeLayout(false);
            this.m_splitSideView.ResumeLayout(false);
            this.m_grpProperties.ResumeLayout(false);
            this.m_grpProperties.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }

    #region CyDvSignalDrawArgs
    /// <summary>
    /// Carries the nets to draw, each paired with its style, plus a selection flag from the signal
    /// list to DrawSignals. DrawSignals reads IsSelected only when the rats nest is off.
    /// </summary>
    internal class CyDvSignalDrawArgs
    {
        public readonly IEnumerable<CyPair<CyNetInfo, CyStyle>> Nets;
        public readonly bool IsSelected;


        public CyDvSignalDrawArgs(IEnumerable<CyPair<CyNetInfo, CyStyle>> nets, bool selected)
        {
            this.IsSelected = selected;
            this.Nets = nets;
        }
    }
    #endregion



}
