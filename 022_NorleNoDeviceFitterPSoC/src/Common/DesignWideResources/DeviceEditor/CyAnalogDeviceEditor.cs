using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using System.Drawing.Printing;
using System.Threading;

using ActiproSoftware.UIStudio.Bar;

using Microsoft.Win32;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Framework;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;
using CyFitterMessages = NorleNo.Device.FitterPSoC.pft;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor{
using ReadOnlyColors = System.Collections.ObjectModel.ReadOnlyCollection<System.Drawing.Color>;
    /// <summary>
    /// This class contains all the logic for this design-wide resource editor.
    /// </summary>
    [CLSCompliant(false)]
    internal abstract class CyAnalogDeviceEditor<T> : CyZoomingResourceEditor<T>, ICyAnalogDeviceEditor, ICyADVColorStore,
        NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor.ICyZoomProxy, ICyUnitTestAnalogDeviceEditor, ICyCommandTarget where T : CyAnalogDeviceModel{
        #region Command IDs and colors
        private static readonly CyCommandID EditCompleteId = CyCommandID.ObtainID("Analog", "Complete");
        private static readonly CyCommandID EditCancelledId = CyCommandID.ObtainID("Analog", "Cancel");
        internal static readonly CyCommandID EnabledPopUpId = CyCommandID.ObtainID("Analog", "Enabled pop up");
        internal static readonly CyCommandID DisabledPopUpId = CyCommandID.ObtainID("Analog", "Disabled pop up");
        internal static readonly CyCommandID GoToInSchematicId = CyCommandID.ObtainID("Analog", "Go to in schematic");
        internal static readonly CyCommandID StartOhmMeterId = CyCommandID.ObtainID("Analog", "Start ohm meter");
        internal static readonly CyCommandID LockId = CyCommandID.ObtainID("Analog", "Lock");
        internal static readonly CyCommandID LockAllId = CyCommandID.ObtainID("Analog", "Lock all");
        internal static readonly CyCommandID UnlockAllId = CyCommandID.ObtainID("Analog", "Unlock all");
        internal static readonly CyCommandID EnabledRelocateId = CyCommandID.ObtainID("Analog", "Enabled relocate");
        internal static readonly CyCommandID DisabledRelocateId = CyCommandID.ObtainID("Analog", "Disabled relocate");
        internal static readonly CyCommandID GoToInPinEditorId = CyCommandID.ObtainID("Analog", "Go to in pin editor");
        internal static readonly CyCommandID RipUpId = CyCommandID.ObtainID("Analog", "Rip up");
        internal static readonly CyCommandID RerouteId = CyCommandID.ObtainID("Analog", "Re-route");
        internal static readonly CyCommandID RerouteMuxArmId = CyCommandID.ObtainID("Analog", "Re-route mux arm");
        internal static readonly CyCommandID LockMuxArmId = CyCommandID.ObtainID("Analog", "Lock mux arm");
        internal static readonly CyCommandID UnlockMuxArmId = CyCommandID.ObtainID("Analog", "Unlock mux arm");
        internal static readonly CyCommandID RipUpMuxId = CyCommandID.ObtainID("Analog", "Rip-up mux");
        internal static readonly CyCommandID ToggleSwitchStateId = CyCommandID.ObtainID("Analog", "Toggle switch state");
        internal static readonly CyCommandID AddSwitchBreakpointId = CyCommandID.ObtainID("Analog", "Add breakpoint");
        internal static readonly CyCommandID FilterLabelId = CyCommandID.ObtainID("Analog", "Filter label");
        internal static readonly CyCommandID FilterCompsId = CyCommandID.ObtainID("Analog", "Filter components");
        internal static readonly CyCommandID FilterPinsId = CyCommandID.ObtainID("Analog", "Filter pins");
        internal static readonly CyCommandID FilterMuxesId = CyCommandID.ObtainID("Analog", "Filter muxes");

        internal static readonly Color USED_COLOR = Color.Black;
        internal static readonly Color UNUSED_OUTLINE_COLOR = Color.FromArgb(176, 176, 176);
        internal static readonly Color UNUSED_FILL_COLOR = Color.White;
        internal static readonly Color UNUSED_TEXT_FILL_COLOR = UNUSED_OUTLINE_COLOR;
        internal static readonly Color SELECTED_INST_COLOR = Color.SteelBlue;
        internal static readonly Color UNKNOWN_STATE_COLOR = UNUSED_OUTLINE_COLOR;
        /// <summary>
        /// The key used to store the custom data in the owning project.
        /// </summary>
        private static readonly Guid CustomDataGuid = new Guid("237C8ED1-E161-4c9d-AF97-582EDA6D6952");
        #endregion
        #region Members for our gui control
        /// <summary>
        /// The control we return form Get.
        /// </summary>
        private Panel m_displayControl;
        /// <summary>
        /// All the color pallete control.
        /// </summary>
        private readonly ReadOnlyColors m_colors;
        /// <summary>
        /// The number of colors for each column.
        /// </summary>
        private readonly int m_colorsColumnCount;
        /// <summary>
        /// An index into the color collection to specify the next default color.
        /// </summary>
        private int m_colorIdx;
        /// <summary>
        /// Timer used to scroll after so many seconds.
        /// </summary>
        private System.Windows.Forms.Timer m_scrollTimer;
        /// <summary>
        /// Used to avoid saving the viewport when we are loadeding it.
        /// </summary>
        private bool m_suspendSaveViewPort;
        #endregion
        #region Members for print support
        /// <summary>
        /// A class used to help with all the printing.
        /// </summary>
        private readonly CyPrintDocumentHelper m_printHelper;
        /// <summary>
        /// Cached object used to print the ata in the grid.
        /// </summary>
        private CyTableView<CyTableViewNoSelect> m_printTable;
        #endregion
        #region Members for editor state
        /// <summary>
        /// True once the initialization of the display has been started.
        /// </summary>
        private bool m_initialized;
        /// <summary>
        /// The thread used to build the model and the display.
        /// </summary>
        private Thread m_initThread;
        /// <summary>
        /// The schematic model of the current device.
        /// </summary>
        private CySchematic m_model;
        /// <summary>
        /// Locations requested before the control was created.
        /// </summary>
        private IList<CyDocLoc> m_preLoadedGoTo;
        /// <summary>
        /// The links shown in the toolbar while editing.
        /// </summary>
        private BarCommandLink[] m_toolbarLinks;
        /// <summary>
        /// True if the editor is locked.
        /// </summary>
        private bool m_locked;
        /// <summary>
        /// True while the GUI is being updated from the model.
        /// </summary>
        private bool m_updating;
        /// <summary>
        /// True if another update was requested while updating.
        /// </summary>
        private bool m_anotherUpdateNeeded;
        #endregion

        /// <summary>
        /// Return the message that describes the build results.
        /// </summary>
        /// <param name="title">The message title.</param>
        /// <param name="time">The time of the build results.</param>
        protected abstract string GetBuildResultsMsg(string title, string time);
        /// <summary>
        /// The debugger provider whose breakpoints we follow.
        /// </summary>
        public ICyDebuggerProvider DebuggerProvider { get; set; }
        /// <summary>
        /// The control that displays the analog device.
        /// </summary>
        protected CyAnalogDeviceEditorControl ADVControl { get; private set; }

        /// <summary>
        /// Creates the needed design-wide reoriuce editor.
        /// </summary>
        /// <param name="dwrMgr">The catalog/resource manager who owns this editor.</param>
        /// <param name="framework">The active framework.</param>
        public CyAnalogDeviceEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, CyResourceType.DeviceChoice, framework)
        {
            m_printHelper = new CyPrintDocumentHelper(PrintPage);
            m_printHelper.BeginPrint = BeginPrint;
            m_printHelper.EndPrint = EndPrint;
            m_printHelper.Landscape = DWRSettings.PrintLandscape;
            m_printHelper.Margin = DWRSettings.Margins;
            // The paper name is left empty; only the stored width and height are used.
            m_printHelper.PaperSize = new PaperSize("", DWRSettings.PaperSize.Width,  DWRSettings.PaperSize.Height);
            m_printHelper.SetPapaerSource(DWRSettings.PaperSource);

            m_displayControl = new Panel();
            m_displayControl.Dock = DockStyle.Fill;

            // Obtain a readonly collection of default colors
            m_colors = JalvaLortripColorPicker.BrightColors;
            // The colour picker lays the palette out 10 colours to a column.
            m_colorsColumnCount = 10;

            InitCommands();
        }
        /// <summary>
        /// Create the commands of this editor and register their handlers.
        /// </summary>
        private void InitCommands() {
            CyButtonCommand cmd;
            CyUniqueID id;
            CyPopupButtonCommand popCmd;

            cmd = CyButtonCommand.Obtain(Framework, EditCompleteId, "Commit edit");
            cmd.CanCustomizeCreate = false;
            cmd.ToolTipText = "Click when edit operation is completed";
            BarCommandLink commitLink = cmd.CreateCommandLink(true);
            commitLink.DisplayStyle = BarCommandLinkDisplayStyle.ImageAndText;
            commitLink.Image = cyfitlib.CheckMarkImage;
            Framework.RegisterCommandHandler(EditCompleteId, this, EditCompleteClicked);

            cmd = CyButtonCommand.Obtain(Framework, EditCancelledId, "Cancel edit");
            cmd.CanCustomizeCreate = false;
            cmd.ToolTipText = "Click to cancel edit";
            BarCommandLink cancelLink = cmd.CreateCommandLink(true);
            cancelLink.DisplayStyle = BarCommandLinkDisplayStyle.ImageAndText;
            cancelLink.Image = cyfitlib.NoImage;
            Framework.RegisterCommandHandler(EditCancelledId, this, EditCancelledClicked);
            m_toolbarLinks = new BarCommandLink[] { commitLink, cancelLink };

            Framework.RegisterCommandHandler(CyCommandIDs.EditSelectAll, this, cmd_EditSelectAllExecute);
            Framework.RegisterCommandHandler(CyCommandIDs.EditCopy, this, cmd_EditCopyExecute);

            cmd = CyButtonCommand.Obtain(Framework, GoToInSchematicId, "Go to in schematic");
            cmd.CanCustomizeCreate = false;
            Framework.RegisterCommandHandler(GoToInSchematicId, this, cmd_GoToSchematicExecute);

            popCmd = CyPopupButtonCommand.Obtain(Framework, EnabledPopUpId, string.Empty);
            popCmd.CanCustomizeCreate = false;
            // An empty handler is registered so the enabled popup has a handler; the disabled
            // popup gets none.
            Framework.RegisterCommandHandler(EnabledPopUpId, this, delegate(object sender, CyCommandClickedEventArgs e) { });

            popCmd = CyPopupButtonCommand.Obtain(Framework, DisabledPopUpId, string.Empty);
            popCmd.CanCustomizeCreate = false;

            cmd = CyButtonCommand.Obtain(Framework, StartOhmMeterId, string.Empty);
            cmd.CanCustomizeCreate = false;
            Framework.RegisterCommandHandler(StartOhmMeterId, this, cmd_StartOhmMeterExecute);

            cmd = CyButtonCommand.Obtain(Framework, LockId, string.Empty);
            cmd.CanCustomizeCreate = false;
            cmd.CanCustomizeKeyboardShortcuts = false;
            Framework.RegisterCommandHandler(LockId, this, cmd_LockExecute);

            cmd = CyButtonCommand.Obtain(Framework, LockAllId, "Lock All");
            Framework.RegisterCommandHandler(LockAllId, this, cmd_LockAllExecute);
            cmd = CyButtonCommand.Obtain(Framework, UnlockAllId, "Unlock All");
            Framework.RegisterCommandHandler(UnlockAllId, this, cmd_UnlockAllExecute);

            cmd = CyButtonCommand.Obtain(Framework, EnabledRelocateId, string.Empty);
            cmd.CanCustomizeCreate = false;
            Framework.RegisterCommandHandler(EnabledRelocateId, this, cmd_EnabledRelocateExecute);

            cmd = CyButtonCommand.Obtain(Framework, DisabledRelocateId, string.Empty);
            cmd.CanCustomizeCreate = false;

            cmd = CyButtonCommand.Obtain(Framework, GoToInPinEditorId, "Go to in pin editor");
            cmd.CanCustomizeCreate = false;
            Framework.RegisterCommandHandler(GoToInPinEditorId, this, cmd_GoToPinEditorExecute);

            cmd = CyButtonCommand.Obtain(Framework, RipUpId, "Rip up");
            cmd.CanCustomizeCreate = false;
            Framework.RegisterCommandHandler(RipUpId, this, cmd_RipUpExecute);

            cmd = CyButtonCommand.Obtain(Framework, RerouteId, "Re-route");
            cmd.CanCustomizeCreate = false;
            Framework.RegisterCommandHandler(RerouteId, this, cmd_ReRouteExecute);

            cmd = CyButtonCommand.Obtain(Framework, RerouteMuxArmId, string.Empty);
            cmd.CanCustomizeCreate = false;
            Framework.RegisterCommandHandler(RerouteMuxArmId, this, cmd_ReRouteMuxArmExecute);

            cmd = CyButtonCommand.Obtain(Framework, LockMuxArmId, string.Empty);
            cmd.CanCustomizeCreate = false;
            Framework.RegisterCommandHandler(LockMuxArmId, this, cmd_LockMuxArmExecute);

            cmd = CyButtonCommand.Obtain(Framework, UnlockMuxArmId, string.Empty);
            cmd.CanCustomizeCreate = false;
            Framework.RegisterCommandHandler(UnlockMuxArmId, this, cmd_UnlockMuxArmExecute);

            cmd = CyButtonCommand.Obtain(Framework, RipUpMuxId, string.Empty);
            cmd.CanCustomizeCreate = false;
            Framework.RegisterCommandHandler(RipUpMuxId, this, cmd_RipUpMuxExecute);

            cmd = CyButtonCommand.Obtain(Framework, ToggleSwitchStateId, "Toggle Switch state");
            cmd.CanCustomizeCreate = false;
            Framework.RegisterCommandHandler(ToggleSwitchStateId, this, cmd_ToggleSwitchStateExecute);

            cmd = CyButtonCommand.Obtain(Framework, AddSwitchBreakpointId, string.Empty);
            cmd.CanCustomizeCreate = false;
            Framework.RegisterCommandHandler(AddSwitchBreakpointId, this, cmd_AddSwitchBreakpointExecute);

            CyLabelCommand labelCmd = CyLabelCommand.Obtain(Framework, FilterLabelId, "Display:");
            labelCmd.CanCustomizeCreate = false;
            labelCmd.ToolTipEnabled = false;

            cmd = CyButtonCommand.Obtain(Framework, FilterCompsId, "Components");
            cmd.CanCustomizeCreate = false;
            cmd.ToolTipText = "Show components in table";
            cmd.Checkable = true;
            cmd.Checked = true;
            Framework.RegisterCommandHandler(FilterCompsId, this, cmd_FilterCompsExecute);

            // The image strip is keyed by type name and GUID and added only when missing, because
            // command objects and strips are shared across editor instances.
            id = new CyUniqueID(GetType().Name, GetType().GUID, "Image for mux filtering cmd");
            if(!Framework.ImageStrips.ContainsKey(id)) {
                Framework.ImageStrips.Add(id, cyfitlib.MuxImage);
            }
            cmd = CyButtonCommand.Obtain(Framework, FilterMuxesId, "Muxes", 0, id);
            cmd.CanCustomizeCreate = false;
            cmd.ToolTipText = "Show muxes in table";
            cmd.Checkable = true;
            cmd.Checked = true;
            Framework.RegisterCommandHandler(FilterMuxesId, this, cmd_FilterMuxesExecute);

            id = new CyUniqueID(GetType().Name, GetType().GUID, "Image for pin filtering cmd");
            if(!Framework.ImageStrips.ContainsKey(id)) {
                Framework.ImageStrips.Add(id, cyfitlib.PinImage);
            }
            cmd = CyButtonCommand.Obtain(Framework, FilterPinsId, "Pins", 0, id);
            cmd.CanCustomizeCreate = false;
            cmd.ToolTipText = "Show pins in table";
            cmd.Checkable = true;
            cmd.Checked = true;
            Framework.RegisterCommandHandler(FilterPinsId, this, cmd_FilterPinsExecute);
        }
        /// <summary>
        /// Reset the filters on our table.
        /// </summary>
        /// <param name="suspendBounds">True to suspend bounds updates.</param>
        private void UpdateTableFilters(bool suspendBounds) {
            // The filter commands are read as BarButtonCommand; if they had not been registered in
            // InitCommands these casts would give null.
            BarButtonCommand compsCmd = Framework.GetCommand(FilterCompsId) as BarButtonCommand;
            BarButtonCommand mucCmd = Framework.GetCommand(FilterMuxesId) as BarButtonCommand;
            BarButtonCommand pinCmd = Framework.GetCommand(FilterPinsId) as BarButtonCommand;

            // Filter clicks come from outside an update pass, so they suspend and resume here in
            // reverse order. _updateDataFromModel passes false because it already holds the
            // suspension.
            if(suspendBounds) {
                ADVControl.SuspendComponentTableBoundsUpdates();
                ADVControl.SuspendComponentEventHandlers();
            }

            ADVControl.UpdateTableFilters(compsCmd.Checked, mucCmd.Checked, pinCmd.Checked);

            if(suspendBounds) {
                ADVControl.ResumeComponentEventHandlers();
                ADVControl.ResumeComponentTableBoundsUpdates();
            }
        }
        /// <summary>
        /// Release all resource being used.
        /// </summary>
        /// <param name="wasUser">True if the caller called code explicitly.</param>
        protected override void Dispose(bool wasUser) {
            if(wasUser) {

                StopScrollTimer();

                // Make sure the thread finishes up
                if(m_initThread != null && m_initThread.ThreadState == ThreadState.Running) {
                    try {
                        m_initThread.Join();
                    } catch(ThreadInterruptedException) {
                    }
                }

                // The model is disposed before the control that draws it.
                if(m_model != null) m_model.Dispose();

                m_printHelper.Dispose();
                
                if(DebuggerProvider != null) {
                    DebuggerProvider.BreakpointChanged -= DebuggerProvider_BreakpointChanged;
                }
                
                if(ADVControl != null) {
                    ADVControl.ScrollPostionChanged -= m_devEditorControl_ScrollPostionChanged;
                    ADVControl.Dispose();
                }
                m_displayControl.Dispose();

                // Every command handler registered for this editor in InitCommands is removed
                // together.
                Framework.UnregisterAllCommandHandlers(this);

            }
            base.Dispose(wasUser);
        }
        /// <summary>
        /// Called by the parent who created us when our editing tab is shown
        /// </summary>
        public override void Shown(){
            UpdateToolbarVisibility();
            try {
                // The flag is set before the thread starts, so showing the tab again during
                // loading does not start a second init thread.
                if(!m_initialized) {
                    m_initialized = true;
                    IgnoreModelUpdates = true;
                    IgnoreZoomUpdates = true;
                    CyProgressDisplay display = new CyProgressDisplay();
                    display.MessageText = "Loading analog configuration...";
                    display.Dock = DockStyle.Fill;
                    m_displayControl.Controls.Add(display);
                    m_displayControl.Refresh();
                    // The thread is created with the invariant culture, so any formatting or
                    // parsing done while the model is built does not depend on the user's locale.
                    m_initThread = CyBasic.CreateThreadWithInvariantCulture(InitializeControl);
                    // As a background thread it will not keep the process alive on exit.
                    m_initThread.IsBackground = true;
                    m_initThread.Name = "ADV Init";
                    m_initThread.Start(); // the display is created on another thread
                }
            } catch(Exception ex) {
                // On failure the progress display is replaced with the error text; base.Shown
                // still runs because of the finally block.
                ClearDisplayControl();
                CyCenteredTextControl ctc = new CyCenteredTextControl();
                ctc.Text = string.Format("A fatal error occurred opening this editor. {0}", ex);
                m_displayControl.Controls.Add(ctc);
            } finally {
                base.Shown();
            }
        }

        private void UpdateToolbarVisibility()
        {
            ((ICyAnalogDeviceEditor)this).UpdateToolbarVisibility();
        }

        void ICyAnalogDeviceEditor.UpdateToolbarVisibility()
        {
            if(Parent != null) {
                // The Commit/Cancel toolbar is shown only while the model is editing, and is
                // hidden otherwise.
                if(!ResModel.IsEditing) {
                    Parent.HideToolbar(this);
                } else {
                    Parent.DisplayToolbar(this);
                }
            }
        }

        /// <summary>
        /// Runs on the background "ADV Init" thread. Building the model can be slow, so it is kept
        /// off the GUI thread, and all exceptions are swallowed so the thread does not bring down
        /// the process.
        /// </summary>
        private void InitializeControl(){
            try {
                // Side effect - construct the model if its not there, this may take a while
                CySchematic model = this.Model;
                CreateADVControl();
            } catch(Exception) {
                //catch this exception so that the error does not propigate up.
                //If there was a ProjMgmt exception, it was already reported to the
                //error manager. If it was something else, it will be reported later.
            }
        }

        private void CreateADVControl()
        {
            CyApp app = CyApp.GetCurrentApp();

            // We need to create the control on our GUI thread
            if(app.InvokeRequired) {
                app.BeginInvoke(new MethodInvoker(CreateADVControl));
                return;
            }

            // With no ResModel the progress display stays in place and the editor has no control;
            // IsValid then turns off every command.
            if (ResModel != null)
            {
                ADVControl = new CyAnalogDeviceEditorControl(ResModel, Framework, this, DWRMgr, Model);
                ADVControl.Dock = DockStyle.Fill;
                // The tables are filled and the saved viewport applied before the control is added
                // to the panel, so it first appears already populated and positioned.
                UpdateDataFromModel();
                LoadViewPort();
                ADVControl.Readonly = Locked;
                ClearDisplayControl();
                m_displayControl.Controls.Add(ADVControl);
                ADVControl.ScrollPostionChanged += m_devEditorControl_ScrollPostionChanged;

                // Model and zoom updates were turned off in Shown before the thread started, and
                // are turned back on only now that the control exists to receive them.
                IgnoreModelUpdates = false;
                IgnoreZoomUpdates = false;
                if (CurrentlyShown)
                {
                    if (ZoomToPageMode)
                        ZoomToPage();
                    UpdateZoomDisplay();
                }
                m_initialized = true;
                // GoToLocs calls made before the control existed were stored and are replayed here
                // once. Only the latest request is kept.
                if (m_preLoadedGoTo != null)
                {
                    GoToLocs(m_preLoadedGoTo);
                    m_preLoadedGoTo = null;
                }

                //Need to catch breakpoints events
                CallaLio prjPlugin = CallaLio.GetAppPlugin();
                DebuggerProvider = prjPlugin.DebuggerProvider;
                // Breakpoints are shown once before subscribing; later changes arrive through the
                // event, which may be raised on another thread.
                ADVControl.UpdateBreakPoints();
                DebuggerProvider.BreakpointChanged += new EventHandler(DebuggerProvider_BreakpointChanged);

                ResModel.PostInitFitterDbData();

                ADVControl.Focus();
            }
        }

        private void DebuggerProvider_BreakpointChanged(object sender, EventArgs e)
        {
            CyApp app = CyApp.GetCurrentApp();

            // We need to update the control on our GUI thread
            if (app.InvokeRequired)
            {
                // The delegate is bound to ADVControl as it is now, so it must already be set
                // before this event can fire.
                app.BeginInvoke(new MethodInvoker(this.ADVControl.UpdateBreakPoints));
                return;
            }
            ADVControl.UpdateBreakPoints();
        }

        private void ClearDisplayControl()
        {
            // The children are copied to a list first, because disposing a control removes it from
            // the Controls collection being enumerated.
            List<Control> rgControls = new List<Control>();
            foreach (Control c in m_displayControl.Controls)
                rgControls.Add(c);
            foreach (Control c in rgControls)
                c.Dispose();
            m_displayControl.Controls.Clear();
        }
        #region Model Access
        /// <summary>
        /// Construct and validate the model for the current device
        /// </summary>
        public CySchematic Model {
            get {
                // Loaded lazily on first access, which may be on the init thread. Ticket
                // distribution stays suspended while the schematic is loaded and disentangled.
                if (m_model == null) {
                    CyErr schErr;
                    using (CyApp.GetCurrentApp().RfrMgr.SuspendDistributeTkts("CyAnalogDeviceEditor.Model")) {
                        ICySsModelLoader mgr = new CyAnalogEditorSchematicLoader(ResModel.Device, ResModel.DevPath);
                        m_model = (CySchematic)CySsModel.Load(ResModel.DevPath, mgr, out schErr);
                        // Disentangle runs on the loaded result straight away; a failed load
                        // reported only through schErr is not checked before this call.
                        m_model.Disentangle();
                    }
                }
                return m_model;
            }
        }
        #endregion Model Access
        #region Zoom To Selection Handling
        /// <summary>
        /// Return true if this zoom command is enabled for this editor
        /// </summary>
        /// <param name="id">The command to check</param>
        /// <returns>True if the command is supported</returns>
        public override bool IsZoomCommandValid(CyCommandID id) {
            if(id == NorleNoFramework.ViewZoomToSelection) {
                return IsSelectedEditor() &&
                    ADVControl != null &&
                    ADVControl.ZoomToSelectionValid;
            } else {
                return base.IsZoomCommandValid(id);
            }
        }
        /// <summary>
        /// Zooms into the currently selected terminals.
        /// </summary>
        public override void ZoomToSelection() {
            ADVControl.ZoomToSelection(MinZoomPercent, MaxZoomPercent);
            UpdateZoomDisplay();
            SaveViewPort();
        }
        #endregion Zoom To Selection Handling
        #region Zooming Customization
        /// <summary>
        /// Zooms to the page.
        /// </summary>
        protected override void _zoomToPage() {
            ADVControl.ZoomToPage(MinZoomPercent, MaxZoomPercent);
            UpdateZoomDisplay();
            SaveViewPort();
        }
        /// <summary>
        /// Property used to get and set the zoom scale.
        /// </summary>
        protected override float _zoomScale {
            // Returns 1.0 before the control exists, so zoom queries are safe during loading. The
            // setter assumes ADVControl already exists.
            get { return ADVControl == null ? 1.0f : ADVControl.ZoomScale; }
            set { ADVControl.ZoomScale = value; SaveViewPort(); }
        }
        /// <summary>
        /// Turns off the timer if its active
        /// </summary>
        private void StopScrollTimer() {
            // The Tick handler is detached and the timer disposed, not just disabled, because
            // StartScrollTimer always makes a new timer.
            if(m_scrollTimer != null) {
                m_scrollTimer.Enabled = false;
                m_scrollTimer.Tick -= m_scrollTimer_Tick;
                m_scrollTimer.Dispose();
                m_scrollTimer = null;
            }
        }
        /// <summary>
        /// Start the scroll timer to save the viewport sometime in the futre.
        /// </summary>
        private void StartScrollTimer() {
            m_scrollTimer = new System.Windows.Forms.Timer();
            m_scrollTimer.Interval = 500;
            m_scrollTimer.Tick += m_scrollTimer_Tick;
            m_scrollTimer.Enabled = true;
        }

        // ------------------------ Event Handlers
        /// <summary>
        /// DO not really scroll, but use a timer to sample much less often.
        /// </summary>
        /// <param name="sender">See documentation for m_devEditorControl_ScrollPostionChanged.</param>
        /// <param name="e">See documentation for m_devEditorControl_ScrollPostionChanged.</param>
        void m_devEditorControl_ScrollPostionChanged(object sender, CyCustomScrollingUserControl.CyScrollEventArgs e) {
            // Each scroll event restarts a 500 ms one-shot timer, so the viewport is saved once
            // the scrolling has paused instead of on every step.
            StopScrollTimer();
            StartScrollTimer();
        }
        /// <summary>
        /// Time to save the viewport.
        /// </summary>
        /// <param name="sender">Standard signature from framework, not used.</param>
        /// <param name="e">Standard signature from framework, not used.</param>
        void m_scrollTimer_Tick(object sender, EventArgs e) {
            // The timer is stopped first, so it acts as a one-shot and the save runs once for each
            // pause.
            StopScrollTimer(); // stop getting called
            SaveViewPort();
        }
        #endregion Zooming Customization
        #region ViewPort Persistence
        /// <summary>
        /// Save the current view port.
        /// </summary>
        private void SaveViewPort() {
            // Skipped while LoadViewPort is running, because setting ZoomScale and the
            // zoom-to-page state there would otherwise write back the values that are being read.
            if(!m_suspendSaveViewPort) {
                LanlaToProjectPSoCExe owningPrj = DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>();
                // The data is loaded as a writable copy and registered again, so the zoom and
                // scroll position are kept with the project.
                CyCustomAnalogDevData data = LoadCustomData(owningPrj, true);

                data.ScrollPositionInWorld = ScrollPositionInWorld;
                data.ZoomScale = ZoomScale;
                data.ZoomToPage = ZoomToPageMode;

                owningPrj.RegisterCustomData(CustomDataGuid, data);
            }
        }
        /// <summary>
        /// Load the saved viewport.
        /// </summary>
        private void LoadViewPort() {
            // The flag must be reset at the end; this method has no try/finally, so an exception
            // here would leave viewport saving switched off.
            m_suspendSaveViewPort = true;
            LanlaToProjectPSoCExe owningPrj = DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>();
            CyCustomAnalogDevData data = LoadCustomData(owningPrj, false);
            if(data != null) {
                // Zoom-to-page wins over the stored scale, because the page fit depends on the
                // current window size rather than on a saved number.
                if(data.ZoomToPage) {
                    ZoomToPage();
                } else {
                    ZoomScale = data.ZoomScale;
                }
                UpdateZoomDisplay();

                // The scroll position is applied after the zoom, since the zoom changes what the
                // world position maps to.
                ScrollPositionInWorld = data.ScrollPositionInWorld;
            }
            m_suspendSaveViewPort = false;
        }
        /// <summary>
        /// Get and set the scroll position.
        /// </summary>
        private Point ScrollPositionInWorld {
            get { return ADVControl == null ? Point.Empty : ADVControl.ScrollPositionInWorld; }
            set { if(ADVControl != null) ADVControl.ScrollPositionInWorld = value; }
        }
        #endregion ViewportPersistence
        void NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor.ICyZoomProxy.ZoomToRect(RectangleF clientRect) {
            ADVControl.ZoomTo(clientRect, MinZoomPercent, MaxZoomPercent);
            // The new scale is set through ZoomScale so the base class and the saved viewport see
            // the zoom just applied to the control.
            ZoomScale = ADVControl.ZoomScale;
            UpdateZoomDisplay();
        }

        #region ICyADVColorStore Members
        /// <summary>
        /// Get the next default color.
        /// </summary>
        private Color GetNextDefaultColor() {
            // Palette colours are handed out round-robin; with a 20-colour palette the 21st
            // request gets colour 0 again. An empty palette would make the modulo divide by zero.
            Color result = m_colors[m_colorIdx % m_colors.Count];
            m_colorIdx = (m_colorIdx + 1) % m_colors.Count;
            return result;
        }
        /// <summary>
        /// Return the read-only collection of colors.
        /// </summary>
        ReadOnlyColors ICyADVColorStore.Colors {
            // This call originates from ADVColorsControl, from within our
            // call chain. Since this is read-only, we don't have to use
            // our safety code to delay execution if we are on another thread.
            get { return m_colors; }
        }
        /// <summary>
        /// Get the number of colors per column.
        /// </summary>
        int ICyADVColorStore.ColorsColumnCount {
            get { return m_colorsColumnCount; }
        }
        /// <summary>
        /// Return the color to use when displaying the specified object.
        /// </summary>
        /// <param name="shape">The object in the schematic diagram.</param>
        /// <returns>The color to use when displaying the specified object.</returns>
        Color ICyADVColorStore.LoadSelectedColor(CyShape shape) {
            return CyAnalogDeviceAdaptor.CallMethod(
                ResModel,
                shape,
                LoadSelectedColor,
                LoadSelectedColor,
                ((ICyADVColorStore)this).LoadSelectedColor,
                Color.Empty);
        }
        /// <summary>
        /// Return the color to use when displaying the specified ADV instance.
        /// </summary>
        /// <param name="ffbInst">The ADV instance that is selected.</param>
        /// <returns>The color to use when displaying the specified object.</returns>
        private Color LoadSelectedColor(CyInst ffbInst){
            return SELECTED_INST_COLOR;
        }
        /// <summary>
        /// Return the color to use when displaying the specified ADV alias or
        /// switch.
        /// </summary>
        /// <param name="advName">The name of the ADV alias or switch.</param>
        /// <param name="isSwitch">True if 'advName' is a switch.</param>
        /// <returns>The color to use when displaying the specified object.</returns>
        private Color LoadSelectedColor(string advName, bool isSwitch) {
            string ultraName;
            ultraName = ResModel.AdvNameToUltraNetName(advName);
            return ((ICyADVColorStore)this).LoadSelectedColor(ultraName);
        }
        /// <summary>
        /// Return the color to use when displaying the specified ADV net.
        /// </summary>
        /// <param name="fsName">The name of the ADV net.</param>
        /// <returns>The color to use when displaying the specified object.</returns>
        Color ICyADVColorStore.LoadSelectedColor(string fsName) {
            // A null or empty name gets Color.Empty and is never stored.
            if(!string.IsNullOrEmpty(fsName)) {
                CyCustomAnalogDevData data = LoadCustomData(false);
                if (data.ComponentStates.ContainsKey(fsName)) {
                    return data.ComponentStates[fsName].Color;
                } else {
                    // A name with no stored state is given the next palette colour, which is saved
                    // straight away, so a lookup here can also change the project's custom data.
                    Color clr = GetNextDefaultColor();
                    ((ICyADVColorStore)this).SaveSelectedColor(fsName, clr);
                    return clr;
                }
            } else {
                return Color.Empty;
            }
        }
        /// <summary>
        /// Save the state of the specified item.
        /// </summary>
        /// <param name="fsName">The name of the object in the ADV component
        /// table.</param>
        /// <param name="color">The signal's color, or Color.Empty.</param>
        void ICyADVColorStore.SaveSelectedColor(string fsName, Color color) {
            LanlaToProjectPSoCExe owningPrj = DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>();
            CyCustomAnalogDevData data = LoadCustomData(owningPrj, true);

            data.ComponentStates[fsName] = new CyItemState(fsName, color);

            owningPrj.RegisterCustomData(CustomDataGuid, data);
        }
        #endregion
        #region Custom Data Access
        /// <summary>
        /// Load the custom data or get a new one.
        /// </summary>
        private CyCustomAnalogDevData LoadCustomData(bool forWrite) {
            LanlaToProjectPSoCExe owningPrj = DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>();
            return LoadCustomData(owningPrj, forWrite);
        }
        /// <summary>
        /// Load the custom data or get a new one.
        /// </summary>
        /// <param name="forWrite">true if the call is going to store it.</param>
        private CyCustomAnalogDevData LoadCustomData(LanlaToProjectPSoCExe owningPrj, bool forWrite) {
            // Read-only callers get the stored object or a fresh empty one. Writers always get a
            // new copy, which they then register, so any other holder of the stored instance does
            // not see half-finished changes.
            CyCustomAnalogDevData result = owningPrj.GetCustomData(CustomDataGuid) as CyCustomAnalogDevData;
            if(result == null) {
                result = new CyCustomAnalogDevData();
            } else if(forWrite) {
                // Make sure any old code cannot mess with us.
                result = new CyCustomAnalogDevData(result);
            }
            return result;
        }
        #endregion
        #region Print Support
        /// <summary>
        /// Get the settings for the IO editor.
        /// </summary>
        private static CyDWRSettings DWRSettings {
            get { return CyApp.AquireSettings<CyDWRSettings>(); }
        }
        /// <summary>
        /// Update the settings into the registry
        /// </summary>
        private void UpdateStoredPageSetupSettings() {
            // Everytime print settings are updated, save in the registry.
            DWRSettings.PrintLandscape = m_printHelper.Landscape;
            DWRSettings.Margins = m_printHelper.Margin;
            // PaperSize is stored as a plain Size; the constructor rebuilds it with an empty name.
            DWRSettings.PaperSize = new Size(m_printHelper.PaperSize.Width, m_printHelper.PaperSize.Height);
            DWRSettings.PaperSource = m_printHelper.PaperSource;
        }
        /// <summary>
        /// Can this resource editor print.
        /// </summary>
        public override bool CanPrint {
            get {
                return ADVControl != null;
            }
        }
        /// <summary>
        /// Called to setup the page setup.
        /// </summary>
        /// <param name="printDocName">The name to use in the dialog.</param>
        public override void PageSetup(string printDocName) {
            m_printHelper.PageSetup(printDocName);
            UpdateStoredPageSetupSettings();
        }
        /// <summary>
        /// Called to display a print preview for the resource. This will show the
        /// name of the resource and also be the foot print used by page setup.
        /// </summary>
        /// <param name="printDocName">The name to use in the dialog.</param>
        public override void PrintPreview(string printDocName) {
            // About to print, update the attributes to match.
            int pageCount = m_printHelper.CalculatePageCount();
            m_printHelper.PrintPreview(printDocName, @"understanding_norleno/framework/Print_Preview.htm", ADVControl, pageCount);
        }
        /// <summary>
        /// Called to display the print dialog for the resource.
        /// </summary>
        /// <param name="printDocName">The name to use in the dialog.</param>
        public override void Print(string printDocName) {
            int pageCount = m_printHelper.CalculatePageCount();
            m_printHelper.Print(printDocName, pageCount, 0);
            UpdateStoredPageSetupSettings();
        }
        /// <summary>
        /// Called once before printing. We can setup all the datastructures that
        /// are needed to make multipage printing efficient.
        /// </summary>
        ///<param name="sender">Not used.</param>
        ///<param name="e">Contains the event data.</param>
        private void BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e) {
            // We want to make use of the existing control but will create new instances
            // so they can be laid out in a grid for printing, if we do not actually
            // print, then thse can still be correctly painted even though they are not
            // parented.
            m_printTable = ADVControl.CreatePrintTable();
        }
        /// <summary>
        /// Called once for each page to print.
        /// </summary>
        /// ///<param name="sender">Not used.</param>
        /// <param name="numPrintedPages">The current number of preceeding pages.</param>
        /// <param name="e">The parameter has enough information to get the
        /// graphics and the page margins.</param>
        /// <returns>True if more pages to print and/or false if one is the last page
        /// of the sequence to print.</returns>
        private bool PrintPage(int numPrintedPages, System.Drawing.Printing.PrintPageEventArgs e) {
            // Do not change the signature as this is a delegate.
            if(numPrintedPages == 0) {
                // Page 0 prints the device diagram and prepares the table using the same printable
                // area. More pages follow only if the table has rows.
                RectangleF deviceArea = m_printHelper.GetPrintableArea(e);
                Model.SheetMgr.ActiveSheet.Canvas.Print(e.Graphics, deviceArea);
                // The table is set to the whole-pixel floor of the printable width so it never
                // draws past the page edge.
                m_printTable.Width = (int)Math.Floor(deviceArea.Width);
                m_printTable.BeginPrint(deviceArea);
                return m_printTable.Rows.Count > 0;
            } else {
                RectangleF deviceArea = m_printHelper.GetPrintableArea(e);
                // print the table
                return m_printTable.Print(numPrintedPages, e.Graphics, deviceArea);
            }
        }
        /// <summary>
        /// Called once when printing completes.
        /// </summary>
        /// ///<param name="sender">Not used.</param>
        /// <param name="e">Not used.</param>
        private void EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e) {
            // The table made in BeginPrint is disposed here, so each print job gets a new one.
            if(m_printTable != null) {
                m_printTable.Dispose();
                m_printTable = null;
            }
        }
        #endregion Print Support
        #region Undo Handling
        /// <summary>
        /// Gets a value indicating if the current editor currently allows for
        /// Undo/Redo commands to execute.
        /// </summary>
        public override bool IsUndoRedoValid {
            // Undo/redo is turned off during an edit, so the history cannot change under an edit
            // that is still open.
            get { return !ResModel.IsEditing; }
        }
        #endregion
        /// <summary>
        /// Complete the current editing action.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Not used.</param>
        private void EditCompleteClicked(object sender, CyCommandClickedEventArgs e) {
            if(ADVControl != null) ADVControl.CompleteEditingAction();
        }
        /// <summary>
        /// Cancel the current editing action.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Not used.</param>
        private void EditCancelledClicked(object sender, CyCommandClickedEventArgs e) {
            if(ADVControl != null) ADVControl.CancelEditingAction();
        }
        /// <summary>
        /// This must be called when the editor is no longer visible.
        /// </summary>
        public override void Hidden() {
            if(ADVControl != null) ADVControl.EditorHidden();
            base.Hidden();
        }
        /// <summary>
        /// This must be called when the parent is going away. Clean up any
        /// backpointers the child might be keeping in to the parent here.
        /// </summary>
        public override void ParentLeave() {
            if(ADVControl != null) ADVControl.EditorHidden();
            base.ParentLeave();
        }
        #region ICyCommandTarget Members

        public void Execute(EventHandler<CyCommandClickedEventArgs> handler, object sender, CyCommandClickedEventArgs e) {
            handler(sender, e);
        }

        /// <summary>
        /// Commands are enabled only once ADVControl and ResModel both exist and this editor is
        /// selected, so no handler runs against a null control.
        /// </summary>
        public bool IsValid(CyCommandID commandId) {
            // WARNING: if ADVControl is null and this method returns true, Framework BG may
            // crash the control calling methods on a null ADVControl reference
            if((ADVControl != null) && (ResModel != null) && IsSelectedEditor()) {
                // handle the cmds to Ultranet...
                if((commandId == GoToInSchematicId) ||
                    (commandId == EnabledPopUpId) ||
                    (commandId == StartOhmMeterId) ||
                    (commandId == LockId) ||
                    (commandId == LockAllId) ||
                    (commandId == UnlockAllId) ||
                    (commandId == EnabledRelocateId) ||
                    (commandId == GoToInPinEditorId) ||
                    (commandId == RipUpId) ||
                    (commandId == RerouteId) ||
                    (commandId == RerouteMuxArmId) ||
                    (commandId == LockMuxArmId) ||
                    (commandId == UnlockMuxArmId) ||
                    (commandId == RipUpMuxId) ||
                    (commandId == CyCommandIDs.EditCopy) ||
                    (commandId == ToggleSwitchStateId) ||
                    (commandId == AddSwitchBreakpointId) ||
                    (commandId == FilterCompsId) ||
                    (commandId == FilterMuxesId) ||
                    (commandId == FilterPinsId)) {
                    return true;
                } else if(commandId == CyCommandIDs.EditSelectAll) {
                    return ADVControl.SelectAllSupported;
                } else if(commandId == EditCompleteId || commandId == EditCancelledId) {
                    // Commit and Cancel apply only while the model is in an editing operation.
                    return ResModel.IsEditing;
                }
            }
            return false;
        }

        #endregion
        /// <summary>
        /// Return an enumeration over the commands that should be visible as
        /// toolbar commands while this results in ThisResultIsActive
        /// </summary>
        public override IEnumerable<BarCommandLink> ToolbarLinks {
            get { return m_toolbarLinks; }
        }
        /// <summary>
        /// Return the number of items above. Makes it easier to control the creation of the
        /// toobar (otherwise we would first count)
        /// </summary>
        public override int ToolbarLinksCount {
            get { return m_toolbarLinks.Length; }
        }
        /// <summary>
        /// The display object
        /// </summary>
        public override Control DisplayControl {
            get { return m_displayControl; }
        }
        /// <summary>
        /// Image that represents this resource type
        /// </summary>
        public override Image ResourceImage {
            get { return cyfitlib.AnalogImage; }
        }
        /// <summary>
        /// The help topic for this editor (maps to a URL in the main table of contents)
        /// </summary>
        public override string HelpTopic {
            get { return @"GDE/Device_Editor.htm"; }
        }
        /// <summary>
        /// This method requests that the resource display within this IResultDisplayer
        /// display the sections referred to by the indicated offsets into the underlying
        /// document, and to scroll the display so that they are visible.
        /// </summary>
        /// <param name="locations"></param>
        public override void GoToLocs(IList<CyDocLoc> locations) {
            // Requests that come before the control exists are kept and run when CreateADVControl
            // finishes.
            if(ADVControl == null) {
                m_preLoadedGoTo = locations;
            } else {
                ADVControl.GoToLocs(locations);
            }
        }
        /// <summary>
        /// This method requests that the resource display within this IResultDisplayer
        /// scroll so that the range of locations is visible on the display, if possible.
        /// Parameters can be either null (open upwards or downwards) or both sides
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        public override void GoToLocRange(CyDocLoc begin, CyDocLoc end) {
            // This control does not support this operation
        }
        /// <summary>
        /// Allow the underlying resource to highlight the indicated locations on its
        /// display.
        /// </summary>
        /// <param name="locations"></param>
        public override void ShowLocs(IList<CyDocLoc> locations) {
            // This control does not support highlighting
        }
        /// <summary>
        /// Allow the underlying resource to undo the effect of a previous ShowLocs
        /// call nested within this one.
        /// </summary>
        /// <param name="locations"></param>
        public override void HideLocs(IList<CyDocLoc> locations) {}
        /// <summary>
        /// Get and set the locking.
        /// </summary>
        public override bool Locked {
            get {
                return m_locked;
            }
            set {
                // The value is kept even before the control exists and is applied as Readonly when
                // the control is created.
                m_locked = value;
                if(ADVControl != null) ADVControl.Readonly = value;
            }
        }
        /// <summary>
        /// Commit the changes.
        /// </summary>
        public override void CommitChanges() {
        }
        /// <summary>
        /// Return true if there are unsaved changes.
        /// </summary>
        public override bool ContainsUncommitedChanges {
            get { return false; }
        }
        /// <summary>
        /// Used to update things if seomething has changed in the model.
        /// </summary>
        protected override void UpdateDataFromModel() {
            CyApp app = CyApp.GetCurrentApp();
            // We need to create the control on our GUI thread
            if(app.InvokeRequired) {
                app.BeginInvoke(new MethodInvoker(_updateDataFromModel));
            } else {
                _updateDataFromModel();
            }
        }
        /// <summary>
        /// Update the model to the GUI.
        /// </summary>
        protected virtual void _updateDataFromModel() {
            // Re-entrancy guard: a call that arrives while an update is running only sets
            // m_anotherUpdateNeeded, and the running pass repeats itself once at the end, so
            // several requests during one pass collapse into a single extra pass.
            if(!m_updating) {
                m_updating = true;
                LanlaToProjectPSoCExe owningPrj = DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>();
                // The copy is taken for writing because AddNet may add default colours to it; it
                // is registered back only when UpdateSignals reports a change.
                CyCustomAnalogDevData data = LoadCustomData(owningPrj, true);
                // The table selection is captured before the contents are destroyed and is put
                // back after rebuilding, so a model refresh keeps what the user had selected where
                // the rows still exist.
                CyTableViewMultiRowSelectState state = ADVControl.SaveState();
                // Bounds updates and event handlers stay suspended while every row is rebuilt;
                // they are resumed near the end, so the table does not lay itself out or raise
                // events once per added row.
                ADVControl.SuspendComponentTableBoundsUpdates();
                ADVControl.SuspendComponentEventHandlers();
                // Component info is rebuilt before the signals because the nets added by
                // UpdateSignals belong to the same tables that are cleared here.
                ADVControl.DistroyTableContents();
                UpdateBuildResultsMessage();
                UpdateComponentInfo();
                UpdatePinInfo();
                bool shouldRegisterNewCustomData = UpdateSignals(data);
                if(shouldRegisterNewCustomData) {
                    owningPrj.RegisterCustomData(CustomDataGuid, data);
                }
                ADVControl.SortComponents();
                ADVControl.UpdateDiagram();
                ADVControl.DataChanged();
                // False is passed here because this method already holds the suspension; passing
                // true would resume the handlers and bounds updates in the middle of the rebuild.
                UpdateTableFilters(false);
                ADVControl.ResumeComponentEventHandlers();
                ADVControl.RestoreState(state);
                List<string> pinOrPortList, componentList;
                ADVControl.GetCurrentSelection(out pinOrPortList, out componentList);
                // The selection is cleared only when neither pins/ports nor components remain
                // selected after the restore.
                if(pinOrPortList == null || pinOrPortList.Count == 0) {
                    if(componentList == null || componentList.Count == 0) {
                        ADVControl.ClearSelection();
                    }
                }
                UpdateToolbarVisibility();
                m_updating = false;
                // The flag is read only after m_updating is cleared, so the recursive call below
                // does a real update instead of just setting the flag again.
                if(m_anotherUpdateNeeded) {
                    m_anotherUpdateNeeded = false;
                    _updateDataFromModel();
                }
            } else {
                m_anotherUpdateNeeded = true;
            }
        }
        /// <summary>
        /// Update the information about signals (nets).
        /// </summary>
        /// <param name="data">The place to store the color information.</param>
        /// <returns>True if the data changed and needs to be registered.</returns>
        private bool UpdateSignals(CyCustomAnalogDevData data) {
            // Nets are only listed when both routing results and the mapped design exist;
            // otherwise no net rows are added and nothing is registered.
            bool result = false;
            if(ResModel.RoutingResults != null && ResModel.MappedDesign != null) {
                List<string> discrerpancyList = new List<string>();
                Dictionary<string, string> ultraNames = new Dictionary<string, string>();
                foreach(string netName in ResModel.RoutingResults.NetNames) {
                    string ultraName = ResModel.NetNameToUltraNetName(netName);
                    // A net whose ultra name differs is shown as both, for example "n1 (u1)"; when
                    // the names match, only the net name is shown.
                    string displayName = ultraName == netName ? netName : string.Format("{0} ({1})", netName, ultraName);
                    CySignal sig = ResModel.MappedDesign.SigMgr.Locate(netName);
                    if(sig != null) {
                        // Both the net name and its ultra name are recorded, so a later
                        // discrepancy entry under either spelling is not added a second time.
                        ultraNames[netName] = null;
                        ultraNames[ultraName] = null;
                        foreach(CyPort port in sig.Targets) {// Mapped design
                            ICyPkCellDevViewerHelper rcp = port.Comp as ICyPkCellDevViewerHelper;
                            if(rcp != null && rcp.IsValidForAnalogPlaceAndRoute) {// PK instance
                                string name = rcp.Name;
                                List<CyElabInfoDB.CyElabPathInfo> info = ResModel.ElabInfoDB.CreateElabPathInfo(name);
                                // Because |= is used, a single new colour anywhere during the pass
                                // is enough to make the caller re-register the custom data.
                                result |= AddNet(data, info, ultraName, displayName, "NET", false);
                                List<string> muxNames;
                                if(IsConnectedToMux(port.Signal.Name, out muxNames)) {
                                    foreach(string muxNet in muxNames) {
                                        ultraNames[muxNet] = null;
                                        result |= AddNet(data, info, muxNet, muxNet, "MUX", true);
                                    }
                                }
                            }
                        }
                    } else {
                        // A routed net with no matching signal in the mapped design is held back
                        // and added after the loop with empty instance info, unless one of the
                        // names recorded above already covers it.
                        discrerpancyList.Add(netName);
                    }
                }
                foreach(string name in discrerpancyList) {
                    if(!ultraNames.ContainsKey(name)) {
                        string unName = ResModel.NetNameToUltraNetName(name);
                        string displayName = unName == name ? name : string.Format("{0} ({1})", name, unName);
                        List<CyElabInfoDB.CyElabPathInfo> info = new List<CyElabInfoDB.CyElabPathInfo>();
                        result |= AddNet(data, info, unName, displayName, "NET", false);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Update the message that indicates how fresh the build results are.
        /// </summary>
        private void UpdateBuildResultsMessage() {
            switch(ResModel.Mode) {
                case CyAnalogDeviceMode.Design: {
                        string timeMessage = "Unavailable";
                        if(ResModel.HasBuildResults) {
                            DateTime writeTime = ResModel.PkDBLastWriteTime;
                            // DateTime.MinValue marks an unknown write time, so the message stays
                            // "Unavailable".
                            if(DateTime.MinValue != writeTime) {
                                // Converted to local time, for example "05 Mar 2021 14:07:09".
                                timeMessage = writeTime.ToLocalTime().ToString(@"dd MMM yyyy HH:mm:ss");
                            }
                        }
                        string message = GetBuildResultsMsg(cyp3fit.BuildResultsMsg, timeMessage);
                        ADVControl.SetBuildResults(ResModel.HasBuildResults, message);
                    }
                    break;
                case CyAnalogDeviceMode.Debug:
                    ADVControl.SetBuildResults(true, "Debugging: current device state");
                    break;
            }
        }
        /// <summary>
        /// Update information about the chip pins.
        /// </summary>
        private void UpdatePinInfo() {
            // For each pin
            foreach(CyPkIOCell pkCell in ResModel.AnalogIOCells) {
                // get the elab info
                int elabIdx;
                List<CyElabInfoDB.CyElabPathInfo> elabInfo = ResModel.ElabInfoDB.CreateElabPathInfo(pkCell.Name, true, out elabIdx);
                CyPkIOBoxLocation location = ResModel.GetPinLocation(pkCell);
                // add to control
                ADVControl.AddPin(elabInfo, location, elabIdx, pkCell.Name);
            }
        }
        /// <summary>
        /// Update information about the FFB a mux components.
        /// </summary>
        private void UpdateComponentInfo() {
            foreach(CyPkFFBCell pkCell in ResModel.AnalogFFBCells) {
                string n = pkCell.Name;
                List<CyElabInfoDB.CyElabPathInfo> info = ResModel.ElabInfoDB.CreateElabPathInfo(n);
                // Cells with no elaboration path info are not shown at all.
                if(info.Count > 0) {
                    CyPkFFBLocation loc = ResModel.GetFFBLocation(n, pkCell);
                    //need to check if it's a mux and add it as component or mux to be displayed in the Muxes table.
                    bool isFFB = false;
                    if(ResModel.RoutingResults != null) {
                        // A cell counts as a mux when the routing results list any mux info for
                        // it, and then it is not added as a component. Only the PLUS or NA side of
                        // each mux gets a row, so a differential mux shows up once.
                        foreach(KeyValuePair<string, CyADVentMuxInfo> muxInfo in ResModel.RoutingResults.GetAllMuxInfo(n)) {
                            isFFB = true;
                            string muxName = muxInfo.Key;
                            CyADVMuxInfo muxData = ResModel.GetMuxInfo(muxName);
                            if(muxData.Side == CyAMuxSide.PLUS || muxData.Side == CyAMuxSide.NA)
                                ADVControl.AddMux(info, muxData);
                        }
                    }
                    if(!isFFB)
                        ADVControl.AddFFBComponent(info, loc);
                }
            }
        }
        /// <summary>
        /// Given an ADV net name, add it to the control and update the color if needed.
        /// </summary>
        /// <param name="data">The custom data where the color is to be stored.</param>
        /// <param name="info">IP instance information for it.</param>
        /// <param name="ultraName">The ADV net name</param>
        /// <param name="displayName">A name to display in the lower right hand table</param>
        /// <param name="isMux">True if this net is a mux.</param>
        /// <returns>true if this effects the custom data.</returns>
        private bool AddNet(CyCustomAnalogDevData data, List<CyElabInfoDB.CyElabPathInfo> info, string ultraName, string displayName, string sigType, bool isMux) {
            // Add it to the drawable, find the default color of this item or add and save it as the default color
            bool result = false;
            List<string> fullPathItems = new List<string>();
            foreach(CyElabInfoDB.CyElabPathInfo inst in info) {
                fullPathItems.Add(inst.DisplayString);
            }
            fullPathItems.Add(displayName);
            Color clr = Color.Empty;
            if(data.ComponentStates.ContainsKey(ultraName)) {
                CyItemState storedState = data.ComponentStates[ultraName];
                clr = storedState.Color;
            } else {
                // An unseen net takes the next palette colour and stores it at once, so the same
                // net keeps its colour on later refreshes and after a reload.
                clr = GetNextDefaultColor();
                CyItemState storedState = new CyItemState(ultraName, clr);
                data.ComponentStates[ultraName] = storedState;
                result = true;
            }
            ADVControl.AddNet(fullPathItems, ultraName, sigType, isMux, clr);
            return result;
        }
        /// <summary>
        /// Returns whether or not there are mux arms connected to the specified net.
        /// </summary>
        /// <param name="fsName">The name of the FS net.</param>
        /// <param name="muxSignals">The typical args.</param>
        /// <returns>True if there are entries in muxSignals.</returns>
        private bool IsConnectedToMux(CyName fsName, out List<string> muxSignals) {
            muxSignals = new List<string>();
            // Every known mux is checked against this net; each match adds that mux's ultra name
            // for this net.
            foreach(string muxName in ResModel.MuxNames) {
                CyADVMuxInfo muxData = ResModel.GetMuxInfo(muxName);
                string ultraName;
                if(muxData.IsConnectedTo(fsName, out ultraName)) {
                    muxSignals.Add(ultraName);
                }
            }
            return muxSignals.Count > 0;
        }
        /// <summary>
        /// Attempts to get a stored color from the supplied set of FS names.
        /// </summary>
        /// <param name="data">The data to check for stored colors.</param>
        /// <param name="fsNames">The FS names of interest.</param>
        /// <param name="color">The out color.</param>
        /// <returns>True if first occurance of a color was found.</returns>
        private static bool GetStoredColor(CyCustomAnalogDevData data, IEnumerable<string> fsNames, out Color color) {
            // The first name in the enumeration order that has a stored state wins.
            foreach(string fsName in fsNames) {
                if(data.ComponentStates.ContainsKey(fsName)) {
                    CyItemState storedState = data.ComponentStates[fsName];
                    color = storedState.Color;
                    return true;
                }
            }
            color = Color.Empty;
            return false;
        }
        /// <summary>
        /// Update the model info from the GUI.
        /// </summary>
        protected override void UpdateErrorsFromModel() {
            // Not raleveant
        }


        void ICyUnitTestAnalogDeviceEditor.GetAdvInfo(out List<NorleNo.Device.FitterPSoC.Common.Analog.CyADVentName> wireAndSwitchNames,
                                                 out List<string> terminalConnections, out List<string> allAdvNames)
        {
            ICyUnitTestAnalogDeviceEditorControl ctrl = this.ADVControl;
            ctrl.GetWireAndSwitchNames(out wireAndSwitchNames, out terminalConnections, out allAdvNames);
        }

        void ICyUnitTestAnalogDeviceEditor.InitializeControl() {
            this.InitializeControl();
        }
        #region Command Handlers
        private void cmd_EditSelectAllExecute(object sender, CyCommandClickedEventArgs e) {
            ADVControl.SelectAll();
        }

        private void cmd_EditCopyExecute(object sender, CyCommandClickedEventArgs e) {
            ADVControl.CopyToClipboard();
        }

        private void cmd_GoToSchematicExecute(object sender, CyCommandClickedEventArgs e) {
            CyAdvGotoInfo gotoInfo = e.CommandLink.Tag as CyAdvGotoInfo;
            // A goto entry with no item cannot be located, so a message is reported under its
            // display name instead.
            if(gotoInfo.Item != null) {
                List<CyDocLoc> locs = new List<CyDocLoc>();
                locs.Add(gotoInfo.Item.CreateDocLoc());
                DWRMgr.GoToDocLocs(locs);
            } else {
                CyFitterMessages.ADVCannotGoToInstance(CyApp.CurrentMsgMgr, gotoInfo.DisplayName);
            }
        }

        private void cmd_StartOhmMeterExecute(object sender, CyCommandClickedEventArgs e) {
            CyAdvOhmMeterInfo ohmInfo = e.CommandLink.Tag as CyAdvOhmMeterInfo;
            ADVControl.StartOhmMeter(ohmInfo.Inst, ohmInfo.StartData);
        }

        private void cmd_LockExecute(object sender, CyCommandClickedEventArgs e) {
            CyAdvLockInfo lockInfo = e.CommandLink.Tag as CyAdvLockInfo;
            // Cleanup mode removes the ultranet lock from the nets instead of changing the lock on
            // the RTL names.
            if(lockInfo.DoUltranetCleanup) {
                ResModel.RemoveUltranetLockFromNet(lockInfo.NetNames);
            } else {
                ResModel.Lock(lockInfo.RtlNames, lockInfo.NetNames, lockInfo.DoLock);
            }
        }

        private void cmd_LockAllExecute(object sender, CyCommandClickedEventArgs e) {
            ADVControl.LockAll();
        }

        private void cmd_UnlockAllExecute(object sender, CyCommandClickedEventArgs e) {
            ADVControl.UnlockAll();
        }

        private void cmd_EnabledRelocateExecute(object sender, CyCommandClickedEventArgs e) {
            CyAdvRelocateInfo relocateInfo = e.CommandLink.Tag as CyAdvRelocateInfo;
            ResModel.Lock(relocateInfo.Location, relocateInfo.RtlName);
        }

        private void cmd_GoToPinEditorExecute(object sender, CyCommandClickedEventArgs e) {
            List<CyDocLoc> locs = e.CommandLink.Tag as List<CyDocLoc>;
            if(locs != null) {
                Framework.DocLocMgr.GoTo(locs);
            } else {
                // When the tag is not a location list it holds the instance name, which is used in
                // the error message.
                string instName = e.CommandLink.Tag as string;
                CyFitterMessages.ADVCannotGoToInstance(CyApp.CurrentMsgMgr, instName);
            }
        }

        private void cmd_RipUpExecute(object sender, CyCommandClickedEventArgs e) {
            string netName = e.CommandLink.Tag as string;
            ResModel.RipUpRoute(netName);
        }

        private void cmd_ReRouteExecute(object sender, CyCommandClickedEventArgs e) {
            string netName = e.CommandLink.Tag as string;
            ADVControl.ReRouteNet(netName);
        }

        private void cmd_ReRouteMuxArmExecute(object sender, CyCommandClickedEventArgs e) {
            CyAdvMuxArmInfo armInfo = e.CommandLink.Tag as CyAdvMuxArmInfo;
            ADVControl.ReRouteMux(armInfo.MuxInfo, armInfo.Arm);
        }

        private void cmd_LockMuxArmExecute(object sender, CyCommandClickedEventArgs e) {
            CyAdvMuxArmInfo armInfo = e.CommandLink.Tag as CyAdvMuxArmInfo;
            ResModel.LockMuxArm(armInfo.MuxInfo, armInfo.Arm);
        }

        private void cmd_UnlockMuxArmExecute(object sender, CyCommandClickedEventArgs e) {
            CyAdvMuxArmInfo armInfo = e.CommandLink.Tag as CyAdvMuxArmInfo;
            ResModel.UnlockMuxArm(armInfo.MuxInfo, armInfo.Arm);
        }

        private void cmd_RipUpMuxExecute(object sender, CyCommandClickedEventArgs e) {
            // The tag is either a whole mux, which rips up the entire mux, or one arm; any other
            // tag is ignored.
            if(e.CommandLink.Tag is CyADVMuxInfo) {
                CyADVMuxInfo muxInfo = e.CommandLink.Tag as CyADVMuxInfo;
                ResModel.RipUpMux(muxInfo.Name);
            } else if(e.CommandLink.Tag is CyAdvMuxArmInfo) {
                CyAdvMuxArmInfo armInfo = e.CommandLink.Tag as CyAdvMuxArmInfo;
                ResModel.RipUpMux(armInfo.MuxInfo, armInfo.Arm);
            }
        }

        private void cmd_ToggleSwitchStateExecute(object sender, CyCommandClickedEventArgs e) {
            CyAdvSwitchStateInfo switchInfo = e.CommandLink.Tag as CyAdvSwitchStateInfo;
            ResModel.SetSwitchState(switchInfo.SwitchAdvName, switchInfo.PerformOpen);
        }

        private void cmd_AddSwitchBreakpointExecute(object sender, CyCommandClickedEventArgs e) {
            CySwitchBreakpointInfo breakpointInfo = e.CommandLink.Tag as CySwitchBreakpointInfo;
            ResModel.AddBreakpoint(breakpointInfo.SwitchAdvName, breakpointInfo.SwitchOnState);
        }

        private void cmd_FilterCompsExecute(object sender, CyCommandClickedEventArgs e) {
            UpdateTableFilters(true);
        }

        private void cmd_FilterMuxesExecute(object sender, CyCommandClickedEventArgs e) {
            UpdateTableFilters(true);
        }

        private void cmd_FilterPinsExecute(object sender, CyCommandClickedEventArgs e) {
            UpdateTableFilters(true);
        }
        #endregion
    }
}
