/*
 * Hosts a signal editor made of three child views: a pocket of unplaced signals, a set of data
 * frames that hold placed signals, and a legend, all driven by one tool strip. The constructor
 * runs the designer layout first, then links each child back to this control, records the children
 * in a fixed list, sets up printing, subscribes to focus and selection events, and finally makes
 * the pocket the focused container. Which view counts as focused is tracked from the children's
 * Enter and Leave events, and most tool strip actions are sent to that view by checking its exact
 * runtime type. When a signal is selected in one view, the selection in the other view is cleared.
 * Every user edit raises PropertyChanged with an empty name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Collections.Generic;

using LIN_v1_30.ToolStrip;

namespace LIN_v1_30
{
    /// <summary>
    /// Composite editor control; its public fields SignalPocket, DataFramesSet and Legend are the
    /// live child views, so outside code can reach them directly as well as through the methods
    /// here.
    /// </summary>
    public class CySignalContainer : UserControl
    {
        #region Private members

        /// <summary>
        /// The view that add, delete, properties and sort actions apply to; it is written only
        /// through the FoccusedContainer setter, which also refreshes button states, and a null
        /// value makes those actions return without doing anything.
        /// </summary>
        private object m_focusedContainer = null;
        /// <summary>
        /// Filled once in the constructor as frames set, pocket, legend; GetAllSignals walks it in
        /// that order, so signals placed in frames come before pocket signals in its result.
        /// </summary>
        private List<object> m_internalSignalContainers = null;
        /// <summary>
        /// Mirrors whether the legend panel of splitContainersLegend is expanded; starts true to
        /// match the checked Show Legend button.
        /// </summary>
        private bool m_showLegend = true;

        // Workaround
        private object _PrevFoccusedContainer = null;
        /// <summary>
        /// Prints only the frames set and the legend; the pocket is never added to its printable
        /// list.
        /// </summary>
        private CySignalsPrintEngine _SignalsPrintHelper;

        /// <summary>
        /// Cached types compared with == against GetType(), so only these exact classes match and a
        /// subclass instance would be ignored by every type dispatch in this class.
        /// </summary>
        private Type _DataFramesSetType = typeof(GarbeRiaFramesSet);
        private Type _SignalPocketType = typeof(CySignalPocket);

        /// <summary>
        /// Created on the first Find click, kept and reused for later clicks, and disposed in
        /// Dispose because it is not part of components.
        /// </summary>
        private CyFindSignalsForm _FindSignalsForm = null;

        #endregion // Private members

        #region Designer members

        /// <summary>
        /// Designer component container; released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainersLegend;
        private System.Windows.Forms.SplitContainer splitSignalContainers;
        private System.Windows.Forms.GroupBox gbSignalPocket;
        private System.Windows.Forms.ToolStrip tsSignal;
        private System.Windows.Forms.ToolStripButton butAddSignal;
        private System.Windows.Forms.ToolStripButton butDeleteSignal;
        private System.Windows.Forms.ToolStripButton butDeleteAllSignals;
        private System.Windows.Forms.ToolStripSeparator tsSignalSeparator1;
        private System.Windows.Forms.ToolStripButton butSignalProperties;
        private System.Windows.Forms.ToolStripButton butFindSignal;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton butSort;
        private System.Windows.Forms.ToolStripMenuItem butSortByName;
        private System.Windows.Forms.ToolStripMenuItem butSortByLength;
        private System.Windows.Forms.ToolStripMenuItem butSortByTypes;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripButton butRenumberSignals;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton butAutoFill;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton butMoveSignalToPocket;
        private System.Windows.Forms.ToolStripButton butMoveAllSignalsToPocket;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton butShowETFrames;
        private System.Windows.Forms.ToolStripButton butShowLegend;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripLabel labSignalTransparency;
        /// <summary>
        /// Its Value is a transparency percentage; signal opacity is computed as 100 minus this
        /// value.
        /// </summary>
        private LIN_v1_30.ToolStrip.JalvaLortripTrackBar trbTransparency;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton butPageSetup;
        private System.Windows.Forms.ToolStripButton butPrintPreview;
        private System.Windows.Forms.ToolStripButton butPrint;
        /// <summary>
        /// Public child view; the constructor sets its SignalContainer back to this control after
        /// the designer has set it to null.
        /// </summary>
        public CySignalPocket SignalPocket;
        private System.Windows.Forms.GroupBox gbFramesSignals;
        /// <summary>
        /// Public child view holding the frames; it is the only target of renumber and
        /// move-to-pocket actions, whichever view has focus.
        /// </summary>
        public GarbeRiaFramesSet DataFramesSet;
        private System.Windows.Forms.GroupBox gbLegend;
        /// <summary>
        /// Public legend view; it is listed as an internal container but matches neither dispatch
        /// type, so focus, selection and signal queries skip it.
        /// </summary>
        public CySignalLegend Legend;
        private System.Windows.Forms.ToolStripPanel BottomToolStripPanel;
        private System.Windows.Forms.ToolStripPanel TopToolStripPanel;
        private System.Windows.Forms.ToolStripPanel RightToolStripPanel;
        private System.Windows.Forms.ToolStripPanel LeftToolStripPanel;
        private System.Windows.Forms.ToolStripContentPanel ContentPanel;

        #endregion // Designer members

        #region PropertyChanged event

        /// <summary>
        /// Raised after user edits with an empty property name, which by the INotifyPropertyChanged
        /// convention means all properties may have changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion // PropertyChanged event

        #region CySignalContainer initialization and disposing

        /// <summary>
        /// The order matters: the child views must exist (InitializeComponent) before they are
        /// linked, listed or subscribed, and the buttons must be wired before the initial focus
        /// call refreshes their Enabled states.
        /// </summary>
        public CySignalContainer()
        {
            InitializeComponent();

            // Set the internal containers and the relations
            this.SignalPocket.SignalContainer = this;
            // The designer sets SignalContainer to null, so these links are only valid from this
            // point on.
            this.DataFramesSet.SignalContainer = this;
            this.Legend.Initialize(this, this.DataFramesSet, this.SignalPocket);

            // N.B internal frames set must be placed before the signal pocket
            m_internalSignalContainers = new List<object>();
            // Kept in the order stated above; GetAllSignals and the selection sync both iterate
            // this list.
            m_internalSignalContainers.Add(this.DataFramesSet);
            m_internalSignalContainers.Add(this.SignalPocket);
            m_internalSignalContainers.Add(this.Legend);

            // Initialize Printing feature
            _SignalsPrintHelper = new CySignalsPrintEngine();
            // The pocket is left out, so printing covers the frames and the legend only.
            _SignalsPrintHelper.PrintableObjects = new List<object>();
            _SignalsPrintHelper.PrintableObjects.Add(this.DataFramesSet);
            _SignalsPrintHelper.PrintableObjects.Add(this.Legend);

            // Subscribe on internal containers events
            this.SubscribeInternalContainersEvents();

            // Initialize the control tool strip
            this.InitializeControlTools();

            // Set default focus container
            m_focusedContainer = _PrevFoccusedContainer = this.SignalPocket; // Set default value
            // Here the pocket is both the previous and the new container, so the handler first
            // clears its IsFocused, then sets it again, then assigns FoccusedContainer; that
            // assignment runs EnableDisableControls and gives the buttons their starting state.
            OnInternalContainer_Enter(this.SignalPocket, null);
        }

        /// <summary>
        /// Connects each tool strip item to its handler; butAutoFill gets no handler and is hidden
        /// by the designer.
        /// </summary>
        private void InitializeControlTools()
        {
            // Subscribe for events
            this.butAddSignal.Click += OnButAddSignal_Click;
            this.butDeleteSignal.Click += OnButDeleteSignal_Click;
            this.butDeleteAllSignals.Click += OnButDeleteAllSignals_Click;

            this.butShowETFrames.CheckedChanged += OnButShowETFrames_CheckedChanged;
            this.butShowLegend.CheckedChanged += OnButShowLegend_CheckedChanged;

            this.butSignalProperties.Click += OnButSignalProperties_Click;
            this.butMoveSignalToPocket.Click += ObButMoveSignalToPocket_Click;
            this.butMoveAllSignalsToPocket.Click += OnButMoveAllSignalsToPocket_Click;
            this.butRenumberSignals.Click += OnButRenumberSignals_Click;          

            // Every slider move goes straight to DataFramesSet.SignalsOpacity; see
            // OnTrbTransparency_ValueChanged.
            this.trbTransparency.ValueChanged += OnTrbTransparency_ValueChanged;
            
            this.butPageSetup.Click += OnButPageSetup_Click;
            this.butPrintPreview.Click += OnButPrintPreview_Click;
            this.butPrint.Click += OnButPrint_Click;

            this.butSortByName.Click += OnButSortByName_Click;
            this.butSortByLength.Click += OnButSortByLength_Click;
            this.butSortByTypes.Click += OnButSortByTypes_Click;

            this.butFindSignal.Click += OnButFindSignal_Click;
        }

        /// <summary>
        /// The find form is disposed here by hand because it was created outside the designer and
        /// is not tracked by components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
           
            if (disposing)
            {
                if (_FindSignalsForm != null)
                {
                    _FindSignalsForm.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion // CySignalContainer initialization and disposing

        #region Private manager routines

        /// <summary>
        /// The handler is read once per check; passing an empty info string marks the whole signal
        /// source as changed rather than one property.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Only the frames set and the pocket get Enter/Leave and SelectedSignalChanged handlers;
        /// the legend is skipped by the type check.
        /// </summary>
        private void SubscribeInternalContainersEvents()
        {
            foreach (object obj in m_internalSignalContainers)
            {
                Type objType = obj.GetType();
                if (objType == _DataFramesSetType || objType == _SignalPocketType)
                {
                    System.Windows.Forms.Control ctrl = obj as System.Windows.Forms.Control;
                    if (obj != null)
                    {
                        // Workaround
                        ctrl.Enter += OnInternalContainer_Enter;
                        ctrl.Leave += OnInternalContainer_Leave;

                        if (objType == _DataFramesSetType)
                        {
                            GarbeRiaFramesSet frames = obj as GarbeRiaFramesSet;
                            // Both views share one selection handler, which keeps at most one of
                            // them holding a selected signal.
                            frames.SelectedSignalChanged += OnInternalContainer_SelectedSignalChanged;
                        }
                        else if (objType == _SignalPocketType)
                        {
                            CySignalPocket signalPocket = obj as CySignalPocket;
                            signalPocket.SelectedSignalChanged += OnInternalContainer_SelectedSignalChanged;
                        }
                    }
                }
            }

        }

        // Workaround
        private void OnInternalContainer_Enter(object sender, EventArgs e)
        {

            // Uncheck previous container which doesn't get Leave event (happen the same during form closing)
            if (_PrevFoccusedContainer != null)
            {
                // Clears the focus flag of the view recorded by the last Leave, since that view's
                // flag is not reset when it loses focus.
                if (_PrevFoccusedContainer.GetType() == _DataFramesSetType)
                {
                    GarbeRiaFramesSet frames = _PrevFoccusedContainer as GarbeRiaFramesSet;
                    frames.IsFocused = false;
                }
                else if (_PrevFoccusedContainer.GetType() == _SignalPocketType)
                {
                    CySignalPocket pocket = _PrevFoccusedContainer as CySignalPocket;
                    pocket.IsFocused = false;
                }
            }

            // Focus new container
            if (sender != null)
            {
                // Marks the entered view as focused; a sender of any other type still becomes
                // FoccusedContainer but gets no flag set.
                if (sender.GetType() == _DataFramesSetType)
                {
                    GarbeRiaFramesSet frames = sender as GarbeRiaFramesSet;
                    frames.IsFocused = true;
                }
                else if (sender.GetType() == _SignalPocketType)
                {
                    CySignalPocket pocket = sender as CySignalPocket;
                    pocket.IsFocused = true;
                }
            }

            // Set focus
            FoccusedContainer = sender;
        }

        // Workaround
        private void OnInternalContainer_Leave(object sender, EventArgs e)
        {
            // Only records the sender; the actual unfocusing happens in OnInternalContainer_Enter.
            _PrevFoccusedContainer = sender;
        }

        /// <summary>
        /// Called from the FoccusedContainer setter on every assignment, even when the value did
        /// not change.
        /// </summary>
        private void OnFoccusedContainer_Changed()
        {
            EnableDisableControls();
        }

        // Sync. between signal containers (SignalPocket and DataFramesSet)
        private void OnInternalContainer_SelectedSignalChanged(object sender, EventArgs e)
        {
            // Detect if to sync and which signal should be sysnchronized
            bool sync = false;
            // Sync runs only when the sender now has a selection; clearing a selection in one view
            // leaves the other view's selection as it is.
            if (sender != null)
            {
                if (sender.GetType() == _DataFramesSetType)
                {
                    GarbeRiaFramesSet frames = sender as GarbeRiaFramesSet;
                    sync = (frames.SelectedSignal != null);
                }
                else if (sender.GetType() == _SignalPocketType)
                {
                    CySignalPocket pocket = sender as CySignalPocket;
                    sync = (pocket.SelectedSignal != null);
                }
            }

            // Synchronize
            if (sync)
            {
                // For each view other than the sender, the signal's IsSelected flag is cleared
                // before SelectedSignal is nulled, so the old signal does not stay marked as
                // selected. Example: selecting in the pocket clears the frames-set selection; the
                // legend matches neither type and is not touched.
                foreach (Object containerItem in m_internalSignalContainers)
                {
                    if (containerItem != sender)
                    {
                        if (containerItem.GetType() == _DataFramesSetType)
                        {
                            GarbeRiaFramesSet containerFrames = containerItem as GarbeRiaFramesSet;
                            if (containerFrames.SelectedSignal != null)
                            {
                                containerFrames.SelectedSignal.IsSelected = false;
                            }
                            containerFrames.SelectedSignal = null;
                        }
                        else if (containerItem.GetType() == _SignalPocketType)
                        {
                            CySignalPocket containerPocket = containerItem as CySignalPocket;
                            if (containerPocket.SelectedSignal != null)
                            {
                                containerPocket.SelectedSignal.IsSelected = false;
                            }
                            containerPocket.SelectedSignal = null;
                        }
                    }
                }
            }
            // Runs whether or not a sync happened, because the set of selected signals may have
            // changed either way.
            EnableDisableControls();
        }

        /// <summary>
        /// Sets button states from the focused view and its selected signal; if nothing is focused,
        /// no button changes. Example: frames focused, selected signal with attribute J2602_STATUS:
        /// Properties is enabled, while Delete and Move-to-pocket are disabled. Pocket focused with
        /// three signals: Sort is enabled and both move buttons are disabled.
        /// </summary>
        private void EnableDisableControls()
        {
            if (m_focusedContainer != null)
            {
                Type type = m_focusedContainer.GetType();
                CySignal signal = null;

                if (type == _DataFramesSetType)
                {
                    GarbeRiaFramesSet frames = m_focusedContainer as GarbeRiaFramesSet;
                    signal = frames.SelectedSignal;
    
                    // With no frames selection this leaves butMoveSignalToPocket as it was; the
                    // later null-signal branch then disables it.
                    if (frames.SelectedSignal != null)
                    {
                        this.butMoveSignalToPocket.Enabled = (signal.Attribute != CySignalAttribute.J2602_STATUS);
                    }

                    // Move-all depends only on whether the frames set holds any signals, not on
                    // the selection.
                    if (frames.GetSignalsCount() > 0)
                    {
                        this.butMoveAllSignalsToPocket.Enabled = true;
                    }
                    else
                    {
                        this.butMoveAllSignalsToPocket.Enabled = false;
                    }

                    // Sorting applies only to the pocket, so it is disabled while the frames set
                    // has focus.
                    this.butSort.Enabled = false;
                }
                else if (type == _SignalPocketType)
                {
                    CySignalPocket pocket = m_focusedContainer as CySignalPocket;
                    signal = pocket.SelectedSignal;

                    // An empty pocket disables Sort.
                    if (pocket.SignalList.Count > 0)
                    {
                        this.butSort.Enabled = true;
                    }
                    else
                    {
                        this.butSort.Enabled = false;
                    }

                    this.butMoveSignalToPocket.Enabled = false;
                    this.butMoveAllSignalsToPocket.Enabled = false;
                }

                // Signals with the J2602_STATUS or RESPONSE_ERROR attribute can be inspected but
                // not deleted here.
                if (signal != null)
                {
                    this.butSignalProperties.Enabled = true;
                    this.butDeleteSignal.Enabled = (signal.Attribute != CySignalAttribute.J2602_STATUS && signal.Attribute != CySignalAttribute.RESPONSE_ERROR);
                }
                else
                {
                    this.butSignalProperties.Enabled = false;
                    this.butDeleteSignal.Enabled = false;
                    this.butMoveSignalToPocket.Enabled = false;
                }
            }
        }

        #endregion // Private manager routines

        #region Private implementation

        /// <summary>
        /// New signals always go into the pocket, even when the frames set has focus. The name is
        /// "Signal" plus the lowest free number, e.g. "Signal2" when Signal0, Signal1 and Signal3
        /// exist.
        /// </summary>
        private void OnButAddSignal_Click(Object sender, EventArgs e)
        {
            if (m_focusedContainer == null)
            {
                return;
            }

            Type type = m_focusedContainer.GetType();
            String signalName = "Signal" + GetNextSignalPostfix();
            // Add to signal pocket
            if (type == _SignalPocketType)
            {
                CySignalPocket pocket = m_focusedContainer as CySignalPocket;
                pocket.User_AddSignal(signalName);
            }
            else if (type == _DataFramesSetType)
            {
                this.SignalPocket.User_AddSignal(signalName);
            }

            // Marks the signal source as changed so that listeners can react to the edit.
            NotifyPropertyChanged(""); // Dirty signal source
        }

        /// <summary>
        /// Deletes the focused view's selected signal; the Delete button is disabled for protected
        /// attributes by EnableDisableControls.
        /// </summary>
        private void OnButDeleteSignal_Click(Object sender, EventArgs e)
        {
            if (m_focusedContainer == null)
            {
                return;
            }

            Type type = m_focusedContainer.GetType();
            if (type == _SignalPocketType)
            {
                CySignalPocket pocket = m_focusedContainer as CySignalPocket;
                pocket.User_DeleteSelectedSignal();
            }
            else if (type == _DataFramesSetType)
            {
                GarbeRiaFramesSet frames = m_focusedContainer as GarbeRiaFramesSet;
                frames.User_DeleteSelectedSignal();
            }

            NotifyPropertyChanged("");

        }

        /// <summary>
        /// Clears every signal from the focused view only; the other view is left unchanged.
        /// </summary>
        private void OnButDeleteAllSignals_Click(Object sender, EventArgs e)
        {

            if (m_focusedContainer == null)
            {
                return;
            }

            Type type = m_focusedContainer.GetType();
            if (type == _SignalPocketType)
            {
                CySignalPocket pocket = m_focusedContainer as CySignalPocket;
                pocket.User_DeleteAllSignals();
            }
            else if (type == _DataFramesSetType)
            {
                GarbeRiaFramesSet frames = m_focusedContainer as GarbeRiaFramesSet;
                frames.User_DeleteAllSignals();
            }

            NotifyPropertyChanged("");

        }

        /// <summary>
        /// Pushes the button's new checked state through the ShowETFrames property, which forwards
        /// it to the frames set.
        /// </summary>
        private void OnButShowETFrames_CheckedChanged(Object sender, EventArgs e)
        {
            ShowETFrames = this.butShowETFrames.Checked;
        }

        /// <summary>
        /// The ShowLegend setter collapses or expands the legend panel.
        /// </summary>
        private void OnButShowLegend_CheckedChanged(Object sender, EventArgs e)
        {
            ShowLegend = this.butShowLegend.Checked;
        }

        /// <summary>
        /// Opens the property editor for the focused view's current selection; this raises
        /// PropertyChanged even if the user makes no change.
        /// </summary>
        private void OnButSignalProperties_Click(Object sender, EventArgs e)
        {
            if (m_focusedContainer == null)
            {
                return;
            }

            Type type = m_focusedContainer.GetType();
            if (type == _SignalPocketType)
            {
                CySignalPocket pocket = m_focusedContainer as CySignalPocket;
                pocket.User_EditSignalProperties(pocket.SelectedSignal);
            }
            else if (type == _DataFramesSetType)
            {
                GarbeRiaFramesSet frames = m_focusedContainer as GarbeRiaFramesSet;
                frames.User_EditSignalProperties(frames.SelectedSignal);
            }

            NotifyPropertyChanged("");

        }

        /// <summary>
        /// Always acts on the frames set, whichever view has focus.
        /// </summary>
        private void OnButRenumberSignals_Click(Object sender, EventArgs e)
        {
            this.DataFramesSet.User_RenumberSignals();
            NotifyPropertyChanged("");
        }

        /// <summary>
        /// Moves the frames-set selection into the pocket; the button is enabled only for a
        /// selected signal whose attribute is not J2602_STATUS.
        /// </summary>
        private void ObButMoveSignalToPocket_Click(Object sender, EventArgs e)
        {
            this.DataFramesSet.User_MoveSelectedSignalToPocket(this.SignalPocket);
            NotifyPropertyChanged("");
        }

        /// <summary>
        /// Empties every frame into the pocket.
        /// </summary>
        private void OnButMoveAllSignalsToPocket_Click(Object sender, EventArgs e)
        {
            this.DataFramesSet.User_MoveAllSignalsToPocket(this.SignalPocket);
            NotifyPropertyChanged("");
        }

        

        /// <summary>
        /// Converts transparency to opacity; with the designer's Maximum of 90 the opacity never
        /// drops below 10, and the initial Value of 20 gives 80, the same as DataFramesSet's
        /// designer value.
        /// </summary>
        private void OnTrbTransparency_ValueChanged(Object sender, EventArgs e)
        {
            this.DataFramesSet.SignalsOpacity = 100 - this.trbTransparency.Value;
        }

        /// <summary>
        /// Printing calls pass straight to the print engine, which was built with the frames set
        /// and the legend.
        /// </summary>
        private void OnButPageSetup_Click(Object sender, EventArgs e)
        {
            this._SignalsPrintHelper.ShowPageSetupDialog();
        }

        private void OnButPrintPreview_Click(Object sender, EventArgs e)
        {
            this._SignalsPrintHelper.ShowPrintPreviewDialog();
        }

        private void OnButPrint_Click(Object sender, EventArgs e)
        {
            this._SignalsPrintHelper.ShowPrintDialog();
        }

        /// <summary>
        /// The three sort handlers differ only in the order they pass to SortPocketSignals.
        /// </summary>
        private void OnButSortByName_Click(Object sender, EventArgs e)
        {
            SortPocketSignals(SignalsSortOrder.Name);
        }

        private void OnButSortByLength_Click(Object sender, EventArgs e)
        {
            SortPocketSignals(SignalsSortOrder.Length);
        }

        private void OnButSortByTypes_Click(Object sender, EventArgs e)
        {
            SortPocketSignals(SignalsSortOrder.Type);
        }

        /// <summary>
        /// Shown modally with this control as owner; the same form instance is reused for later
        /// searches.
        /// </summary>
        private void OnButFindSignal_Click(Object sender, EventArgs e)
        {

            if (_FindSignalsForm == null){
                _FindSignalsForm = new CyFindSignalsForm(this);
            }
            _FindSignalsForm.ShowDialog(this);
        }

        #endregion // Private implementation

        #region Public control state properties

        /// <summary>
        /// Returns the live list, not a copy, so changes made by callers affect GetAllSignals and
        /// the selection sync.
        /// </summary>
        public List<object> InternalSignalContainers
        {
            get { return m_internalSignalContainers; }
        }

        /// <summary>
        /// Every assignment refreshes button states, so outside code that sets it gets the same
        /// refresh as a focus change.
        /// </summary>
        public object FoccusedContainer
        {
            get
            {
                return m_focusedContainer;
            }
            set
            {
                m_focusedContainer = value;
                OnFoccusedContainer_Changed();
            }

        }

        /// <summary>
        /// Stored as transparency on the track bar: setting 70 writes Value 30, and reading returns
        /// 100 - 30 = 70. When the track bar raises ValueChanged, the same value is forwarded to
        /// the frames set.
        /// </summary>
        public int SignalsOpacity
        {
            get
            {
                return (100 - this.trbTransparency.Value);
            }
            set
            {
                this.trbTransparency.Value = (100 - value);
            }
        }

        /// <summary>
        /// Updates the panel only on an actual change; the Show Legend button's checked state is
        /// not updated from here.
        /// </summary>
        public bool ShowLegend
        {
            get
            {
                return m_showLegend;
            }
            set
            {
                if (value != m_showLegend)
                {
                    m_showLegend = value;
                    this.splitContainersLegend.Panel2Collapsed = !value; // Show or hide legend
                }
            }
        }

        /// <summary>
        /// Backed by the frames set itself, so there is no local copy to keep in step.
        /// </summary>
        public bool ShowETFrames
        {
            get
            {
                return this.DataFramesSet.ShowETFrames;
            }
            set
            {
                if (value != this.DataFramesSet.ShowETFrames)
                {
                    this.DataFramesSet.ShowETFrames = value;
                }
            }
        }

        #endregion // Public control state properties

        #region Public Manipulate Signals API routines

        /// <summary>
        /// Searches both views for RESPONSE_ERROR signals. If any exist, only the first is
        /// considered: it is moved to the pocket when its owner is a frame whose direction is not
        /// SLAVE_TO_MASTER, and otherwise nothing happens. If none exist, a new scalar signal named
        /// Response_Error is created in the pocket.
        /// </summary>
        public void AddRESignal()
        {
            List<CySignal> signals = CySignalSearch.FindSignals(GetAllSignals(), CySignalAttribute.RESPONSE_ERROR);
            if (signals != null && signals.Count != 0)
            {
                CySignal signal = signals[0];
                GarbeRiaFrame frame = signal.Owner as GarbeRiaFrame;
                if (frame != null && frame.Direction != GarlaBexFrameTypes.SLAVE_TO_MASTER)
                {
                    this.DataFramesSet.MoveSignal(signal, this.SignalPocket);
                }
            }
            else
            {
                CySignal errorSignal = new CySignal("Response_Error", 1);
                errorSignal.Type = SignalTypes.Scalar;
                errorSignal.Attribute = CySignalAttribute.RESPONSE_ERROR;
                this.SignalPocket.AddSignal(errorSignal);
            }
        }

        /// <summary>
        /// Same as the overload below, but the list of removed signals is thrown away.
        /// </summary>
        public void AddJ2602Signals()
        {
            List<CySignal> removedSignals;
            AddJ2602Signals(out removedSignals);
        }

        /// <summary>
        /// Adds J2602 signals to the signal pocket
        /// </summary>
        /// <param name="removedSignals">
        /// This parameter contains signals which was removed
        /// </param>
        public void AddJ2602Signals(out List<CySignal> removedSignals)
        {
            // This empty list is replaced by the frames set's out argument on the next line, so
            // the caller receives whatever list the frames set produces.
            removedSignals = new List<CySignal>();

            // Signals removed from frames while adding J2602 signals are added to the pocket
            // below, so they stay in the model.
            this.DataFramesSet.AddJ2602Signals(out removedSignals);

            if (removedSignals != null)
            {
                for (int item = 0; item < removedSignals.Count; item++)
                {
                    this.SignalPocket.AddSignal(removedSignals[item]);
                }
            }


        }

        /// <summary>
        /// Removes all J2602 signals from the list of signals
        /// </summary>
        public void DeleteJ2602Signals()
        {
            // Removes J2602_STATUS signals from the frames set only; any in the pocket are left in
            // place.
            this.DataFramesSet.DeleteSignals(CySignalAttribute.J2602_STATUS);
        }

        /// <summary>
        /// Response-error signals can be in either view, so both are cleared.
        /// </summary>
        public void DeleteRESignal()
        {
            this.DataFramesSet.DeleteSignals(CySignalAttribute.RESPONSE_ERROR);
            this.SignalPocket.DeleteSignals(CySignalAttribute.RESPONSE_ERROR);
        }

        /// <summary>
        /// Gathers the pocket's list and the frames set's signals into a new list; the legend
        /// contributes nothing, and an empty model gives an empty list.
        /// </summary>
        public List<CySignal> GetAllSignals()
        {
            List<CySignal> signals = new List<CySignal>();
            if (m_internalSignalContainers != null)
            {
                foreach (Object obj in m_internalSignalContainers)
                {
                    Type objType = obj.GetType();
                    if (objType == _SignalPocketType)
                    {
                        CySignalPocket pocket = obj as CySignalPocket;
                        signals.AddRange(pocket.SignalList);
                    }
                    else if (objType == _DataFramesSetType)
                    {
                        GarbeRiaFramesSet frameSet = obj as GarbeRiaFramesSet;
                        signals.AddRange(frameSet.GetAllSignals());
                    }
                }
            }
            return signals;
        }

        /// <summary>
        /// Returns the smallest non-negative number not taken by a name of the form
        /// "Signal&lt;n&gt;". Names that have this prefix but an unparsable rest, such as "SignalA"
        /// or a bare "Signal", are ignored. With no such names the result is "0".
        /// </summary>
        public String GetNextSignalPostfix()
        {
            List<CySignal> signals = GetAllSignals();
            String signalName;
            int number;

            List<int> numbersList = new List<int>();
            for (int count = 0; count < signals.Count; count++)
            {
                if (signals[count].Name.StartsWith("Signal"))
                {
                    signalName = signals[count].Name.Substring("Signal".Length);
                    if (Int32.TryParse(signalName, out number))
                    {
                        numbersList.Add(number);
                    }
                }
            }

            // Ascending order lets a single pass find the first gap.
            numbersList.Sort();
            int lastOccupied = -1;
            for (int item = 0; item < numbersList.Count; item++)
            {
                // A jump of more than one past the last seen number means a gap. Example
                // [0,0,1,4]: lastOccupied goes -1, 0, 0, 1, then 4 > 2, so "2" is returned;
                // duplicates do not trigger a gap.
                if (numbersList[item] > (lastOccupied + 1))
                {
                    return (lastOccupied + 1).ToString();
                }
                lastOccupied = numbersList[item];
            }
            return (lastOccupied + 1).ToString();
        }

        /// <summary>
        /// Does nothing unless the pocket is the focused view; the Sort button is enabled only in
        /// that case.
        /// </summary>
        public void SortPocketSignals(SignalsSortOrder order)
        {
            if (m_focusedContainer == null)
            {
                return;
            }

            Type type = m_focusedContainer.GetType();
            if (type == _SignalPocketType)
            {
                CySignalPocket pocket = m_focusedContainer as CySignalPocket;
                pocket.User_Sort(order);
            }
        }

        #endregion // Public Manipulate Signals API routines

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: the tool strip sits above a horizontal split with signal views on top
        /// and the legend below; the top half is split again into the pocket on the left and frames
        /// on the right. The track bar runs to a Maximum of 90 starting at 20, and the Auto Fill
        /// and Print Preview buttons are hidden.
        /// </summary>
        private void InitializeComponent()
        {
            CySignalAppearance pocketSignalAppearance = new CySignalAppearance();
            System.Drawing.StringFormat pocketNameFormat = new System.Drawing.StringFormat();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CySignalContainer));
            GarbeRiaFrameAppearance frameAppearance = new GarbeRiaFrameAppearance();
            System.Drawing.StringFormat frameByteNameFormat = new System.Drawing.StringFormat();
            System.Drawing.StringFormat frameNameFormat = new System.Drawing.StringFormat();
            CySignalAppearance framesSignalAppearance = new CySignalAppearance();
            System.Drawing.StringFormat framesSignalNameFormat = new System.Drawing.StringFormat();
            this.BottomToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.TopToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.RightToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.LeftToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.ContentPanel = new System.Windows.Forms.ToolStripContentPanel();
            this.splitContainersLegend = new System.Windows.Forms.SplitContainer();
            this.splitSignalContainers = new System.Windows.Forms.SplitContainer();
            this.Legend = new CySignalLegend();
            this.gbLegend = new System.Windows.Forms.GroupBox();
            this.SignalPocket = new CySignalPocket();
            this.tsSignal = new System.Windows.Forms.ToolStrip();
            this.butAddSignal = new System.Windows.Forms.ToolStripButton();
            this.butDeleteSignal = new System.Windows.Forms.ToolStripButton();
            this.butDeleteAllSignals = new System.Windows.Forms.ToolStripButton();
            this.tsSignalSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.butSignalProperties = new System.Windows.Forms.ToolStripButton();
            this.butFindSignal = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.butSort = new System.Windows.Forms.ToolStripDropDownButton();
            this.butSortByName = new System.Windows.Forms.ToolStripMenuItem();
            this.butSortByLength = new System.Windows.Forms.ToolStripMenuItem();
            this.butSortByTypes = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.butRenumberSignals = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.butAutoFill = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.butMoveSignalToPocket = new System.Windows.Forms.ToolStripButton();
            this.butMoveAllSignalsToPocket = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.butShowETFrames = new System.Windows.Forms.ToolStripButton();
            this.butShowLegend = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.labSignalTransparency = new System.Windows.Forms.ToolStripLabel();
            this.trbTransparency = new LIN_v1_30.ToolStrip.JalvaLortripTrackBar();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.butPageSetup = new System.Windows.Forms.ToolStripButton();
            this.butPrintPreview = new System.Windows.Forms.ToolStripButton();
            this.butPrint = new System.Windows.Forms.ToolStripButton();
            this.gbSignalPocket = new System.Windows.Forms.GroupBox();
            this.DataFramesSet = new GarbeRiaFramesSet();
            this.gbFramesSignals = new System.Windows.Forms.GroupBox();
            this.splitContainersLegend.Panel1.SuspendLayout();
            this.splitContainersLegend.Panel2.SuspendLayout();
            this.splitContainersLegend.SuspendLayout();
            this.splitSignalContainers.Panel1.SuspendLayout();
            this.splitSignalContainers.Panel2.SuspendLayout();
            this.splitSignalContainers.SuspendLayout();
            this.gbLegend.SuspendLayout();
            this.tsSignal.SuspendLayout();
            this.gbSignalPocket.SuspendLayout();
            this.gbFramesSignals.SuspendLayout();
            this.SuspendLayout();
            // 
            // BottomToolStripPanel
            // 
            this.BottomToolStripPanel.BackColor = System.Drawing.Color.Transparent;
            this.BottomToolStripPanel.Location = new System.Drawing.Point(0, 0);
            this.BottomToolStripPanel.Name = "BottomToolStripPanel";
            this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.BottomToolStripPanel.Size = new System.Drawing.Size(0, 0);
            // 
            // TopToolStripPanel
            // 
            this.TopToolStripPanel.Location = new System.Drawing.Point(0, 0);
            this.TopToolStripPanel.Name = "TopToolStripPanel";
            this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.TopToolStripPanel.Size = new System.Drawing.Size(0, 0);
            // 
            // RightToolStripPanel
            // 
            this.RightToolStripPanel.BackColor = System.Drawing.Color.Transparent;
            this.RightToolStripPanel.Location = new System.Drawing.Point(0, 0);
            this.RightToolStripPanel.Name = "RightToolStripPanel";
            this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.RightToolStripPanel.Size = new System.Drawing.Size(0, 0);
            // 
            // LeftToolStripPanel
            // 
            this.LeftToolStripPanel.BackColor = System.Drawing.Color.Transparent;
            this.LeftToolStripPanel.Location = new System.Drawing.Point(0, 0);
            this.LeftToolStripPanel.Name = "LeftToolStripPanel";
            this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.LeftToolStripPanel.Size = new System.Drawing.Size(0, 0);
            // 
            // ContentPanel
            // 
            this.ContentPanel.BackColor = System.Drawing.Color.Transparent;
            this.ContentPanel.Size = new System.Drawing.Size(851, 691);
            // 
            // splitContainersLegend
            // 
            this.splitContainersLegend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainersLegend.Location = new System.Drawing.Point(0, 25);
            this.splitContainersLegend.Name = "splitContainersLegend";
            this.splitContainersLegend.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainersLegend.Panel1.Controls.Add(this.splitSignalContainers);
            this.splitContainersLegend.Panel2.Controls.Add(this.gbLegend);
            this.splitContainersLegend.Panel2.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.splitContainersLegend.Size = new System.Drawing.Size(851, 691);
            this.splitContainersLegend.SplitterDistance = 444;
            this.splitContainersLegend.TabIndex = 11;
            // 
            // splitSignalContainers
            // 
            this.splitSignalContainers.BackColor = System.Drawing.Color.Transparent;
            this.splitSignalContainers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitSignalContainers.Location = new System.Drawing.Point(0, 0);
            this.splitSignalContainers.Name = "splitSignalContainers";
            this.splitSignalContainers.Panel1.Controls.Add(this.gbSignalPocket);
            this.splitSignalContainers.Panel1.Padding = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.splitSignalContainers.Panel1MinSize = 120;
            this.splitSignalContainers.Panel2.Controls.Add(this.gbFramesSignals);
            this.splitSignalContainers.Panel2.Padding = new System.Windows.Forms.Padding(0, 5, 5, 0);
            this.splitSignalContainers.Panel2MinSize = 120;
            this.splitSignalContainers.Size = new System.Drawing.Size(851, 444);
            this.splitSignalContainers.SplitterDistance = 215;
            this.splitSignalContainers.TabIndex = 10;
            // 
            // Legend
            // 
            this.Legend.AllowOnSignalChanged = true;
            this.Legend.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.Legend.ColorAllLine = false;
            this.Legend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Legend.Group = CySignalLegend.CySignalsGroups.LOCATION;
            this.Legend.Location = new System.Drawing.Point(3, 16);
            this.Legend.Name = "Legend";
            this.Legend.Size = new System.Drawing.Size(835, 219);
            this.Legend.TabIndex = 0;
            // 
            // gbLegend
            // 
            this.gbLegend.Controls.Add(this.Legend);
            this.gbLegend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbLegend.Location = new System.Drawing.Point(5, 0);
            this.gbLegend.Name = "gbLegend";
            this.gbLegend.Size = new System.Drawing.Size(841, 238);
            this.gbLegend.TabIndex = 7;
            this.gbLegend.TabStop = false;
            this.gbLegend.Text = "Legend";
            // 
            // SignalPocket
            // 
            this.SignalPocket.AllowDrop = true;
            this.SignalPocket.AutoScroll = true;
            this.SignalPocket.BackColor = System.Drawing.Color.PaleGoldenrod;
            pocketSignalAppearance.NameFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            pocketNameFormat.Alignment = System.Drawing.StringAlignment.Center;
            pocketNameFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            pocketNameFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            pocketNameFormat.Trimming = System.Drawing.StringTrimming.Character;
            pocketSignalAppearance.NameFormat = pocketNameFormat;
            this.SignalPocket.DefaultSignalAppearance = pocketSignalAppearance;
            this.SignalPocket.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SignalPocket.IsFocused = false;
            this.SignalPocket.Location = new System.Drawing.Point(3, 16);
            this.SignalPocket.Name = "SignalPocket";
            this.SignalPocket.SelectedSignal = null;
            this.SignalPocket.ShowToolTips = true;
            this.SignalPocket.SignalContainer = null;
            this.SignalPocket.Size = new System.Drawing.Size(204, 420);
            this.SignalPocket.SortOrder = SignalsSortOrder.None;
            this.SignalPocket.TabIndex = 0;
            // 
            // tsSignal
            // 
            this.tsSignal.BackColor = System.Drawing.Color.Transparent;
            this.tsSignal.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsSignal.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butAddSignal,
            this.butDeleteSignal,
            this.butDeleteAllSignals,
            this.tsSignalSeparator1,
            this.butSignalProperties,
            this.butFindSignal,
            this.toolStripSeparator1,
            this.butSort,
            this.toolStripSeparator9,
            this.butRenumberSignals,
            this.toolStripSeparator5,
            this.butAutoFill,
            this.toolStripSeparator6,
            this.butMoveSignalToPocket,
            this.butMoveAllSignalsToPocket,
            this.toolStripSeparator4,
            this.butShowETFrames,
            this.butShowLegend,
            this.toolStripSeparator7,
            this.labSignalTransparency,
            this.trbTransparency,
            this.toolStripSeparator8,
            this.butPageSetup,
            this.butPrintPreview,
            this.butPrint});
            this.tsSignal.Location = new System.Drawing.Point(0, 0);
            this.tsSignal.Name = "tsSignal";
            this.tsSignal.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsSignal.Size = new System.Drawing.Size(851, 25);
            this.tsSignal.TabIndex = 13;
            // 
            // butAddSignal
            // 
            this.butAddSignal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butAddSignal.Image = ((System.Drawing.Image)(resources.GetObject("butAddSignal.Image")));
            this.butAddSignal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butAddSignal.Name = "butAddSignal";
            this.butAddSignal.Size = new System.Drawing.Size(23, 22);
            this.butAddSignal.Text = "&Add Signal";
            // 
            // butDeleteSignal
            // 
            this.butDeleteSignal.BackColor = System.Drawing.Color.Transparent;
            this.butDeleteSignal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butDeleteSignal.Image = ((System.Drawing.Image)(resources.GetObject("butDeleteSignal.Image")));
            this.butDeleteSignal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butDeleteSignal.Name = "butDeleteSignal";
            this.butDeleteSignal.Size = new System.Drawing.Size(23, 22);
            this.butDeleteSignal.Text = "&Delete Signal";
            // 
            // butDeleteAllSignals
            // 
            this.butDeleteAllSignals.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butDeleteAllSignals.Image = ((System.Drawing.Image)(resources.GetObject("butDeleteAllSignals.Image")));
            this.butDeleteAllSignals.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butDeleteAllSignals.Name = "butDeleteAllSignals";
            this.butDeleteAllSignals.Size = new System.Drawing.Size(23, 22);
            this.butDeleteAllSignals.Text = "Delete &All Signals";
            // 
            // tsSignalSeparator1
            // 
            this.tsSignalSeparator1.Name = "tsSignalSeparator1";
            this.tsSignalSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // butSignalProperties
            // 
            this.butSignalProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butSignalProperties.Image = ((System.Drawing.Image)(resources.GetObject("butSignalProperties.Image")));
            this.butSignalProperties.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butSignalProperties.Name = "butSignalProperties";
            this.butSignalProperties.Size = new System.Drawing.Size(23, 22);
            this.butSignalProperties.Text = "Signal &Properties";
            // 
            // butFindSignal
            // 
            this.butFindSignal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butFindSignal.Image = ((System.Drawing.Image)(resources.GetObject("butFindSignal.Image")));
            this.butFindSignal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butFindSignal.Name = "butFindSignal";
            this.butFindSignal.Size = new System.Drawing.Size(23, 22);
            this.butFindSignal.Text = "&Find Signal";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // butSort
            // 
            this.butSort.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butSortByName,
            this.butSortByLength,
            this.butSortByTypes});
            this.butSort.Image = ((System.Drawing.Image)(resources.GetObject("butSort.Image")));
            this.butSort.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butSort.Name = "butSort";
            this.butSort.Size = new System.Drawing.Size(29, 22);
            this.butSort.Text = "&Sort Signals";
            // 
            // butSortByName
            // 
            this.butSortByName.Image = ((System.Drawing.Image)(resources.GetObject("butSortByName.Image")));
            this.butSortByName.Name = "butSortByName";
            this.butSortByName.Size = new System.Drawing.Size(152, 22);
            this.butSortByName.Text = "Sort By &Names";
            // 
            // butSortByLength
            // 
            this.butSortByLength.Image = ((System.Drawing.Image)(resources.GetObject("butSortByLength.Image")));
            this.butSortByLength.Name = "butSortByLength";
            this.butSortByLength.Size = new System.Drawing.Size(152, 22);
            this.butSortByLength.Text = "Sort By &Lengths";
            // 
            // butSortByTypes
            // 
            this.butSortByTypes.Image = ((System.Drawing.Image)(resources.GetObject("butSortByTypes.Image")));
            this.butSortByTypes.Name = "butSortByTypes";
            this.butSortByTypes.Size = new System.Drawing.Size(152, 22);
            this.butSortByTypes.Text = "Sort By &Types";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
            // 
            // butRenumberSignals
            // 
            this.butRenumberSignals.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butRenumberSignals.Image = ((System.Drawing.Image)(resources.GetObject("butRenumberSignals.Image")));
            this.butRenumberSignals.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butRenumberSignals.Name = "butRenumberSignals";
            this.butRenumberSignals.Size = new System.Drawing.Size(23, 22);
            this.butRenumberSignals.Text = "toolStripButton1";
            this.butRenumberSignals.ToolTipText = "Renumber Signals ID's";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // butAutoFill
            // 
            this.butAutoFill.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butAutoFill.Image = ((System.Drawing.Image)(resources.GetObject("butAutoFill.Image")));
            this.butAutoFill.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butAutoFill.Name = "butAutoFill";
            this.butAutoFill.Size = new System.Drawing.Size(23, 22);
            this.butAutoFill.Text = "Auto F&ill Frames";
            this.butAutoFill.Visible = false;
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator6.Visible = false;
            // 
            // butMoveSignalToPocket
            // 
            this.butMoveSignalToPocket.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butMoveSignalToPocket.Image = ((System.Drawing.Image)(resources.GetObject("butMoveSignalToPocket.Image")));
            this.butMoveSignalToPocket.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butMoveSignalToPocket.Name = "butMoveSignalToPocket";
            this.butMoveSignalToPocket.Size = new System.Drawing.Size(23, 22);
            this.butMoveSignalToPocket.Text = "Move Signal to the &Unplaced Signals";
            // 
            // butMoveAllSignalsToPocket
            // 
            this.butMoveAllSignalsToPocket.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butMoveAllSignalsToPocket.Image = ((System.Drawing.Image)(resources.GetObject("butMoveAllSignalsToPocket.Image")));
            this.butMoveAllSignalsToPocket.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butMoveAllSignalsToPocket.Name = "butMoveAllSignalsToPocket";
            this.butMoveAllSignalsToPocket.Size = new System.Drawing.Size(23, 22);
            this.butMoveAllSignalsToPocket.Text = "Move All Signals to the Unplaced Signals";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // butShowETFrames
            // 
            this.butShowETFrames.Checked = true;
            this.butShowETFrames.CheckOnClick = true;
            this.butShowETFrames.CheckState = System.Windows.Forms.CheckState.Checked;
            this.butShowETFrames.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butShowETFrames.Image = ((System.Drawing.Image)(resources.GetObject("butShowETFrames.Image")));
            this.butShowETFrames.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butShowETFrames.Name = "butShowETFrames";
            this.butShowETFrames.Size = new System.Drawing.Size(23, 22);
            this.butShowETFrames.Text = "Show/Hide Event-triggered frames";
            // 
            // butShowLegend
            // 
            this.butShowLegend.Checked = true;
            this.butShowLegend.CheckOnClick = true;
            this.butShowLegend.CheckState = System.Windows.Forms.CheckState.Checked;
            this.butShowLegend.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butShowLegend.Image = ((System.Drawing.Image)(resources.GetObject("butShowLegend.Image")));
            this.butShowLegend.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butShowLegend.Name = "butShowLegend";
            this.butShowLegend.Size = new System.Drawing.Size(23, 22);
            this.butShowLegend.Text = "Show/Hide Legend";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // labSignalTransparency
            // 
            this.labSignalTransparency.Name = "labSignalTransparency";
            this.labSignalTransparency.Size = new System.Drawing.Size(113, 22);
            this.labSignalTransparency.Text = "Signals Transparency:";
            // 
            // trbTransparency
            // 
            this.trbTransparency.AutoSize = false;
            this.trbTransparency.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.trbTransparency.Image = ((System.Drawing.Image)(resources.GetObject("trbTransparency.Image")));
            this.trbTransparency.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.trbTransparency.Maximum = 90;
            this.trbTransparency.Name = "trbTransparency";
            this.trbTransparency.Padding = new System.Windows.Forms.Padding(1);
            this.trbTransparency.Size = new System.Drawing.Size(100, 20);
            this.trbTransparency.Text = "trackBarEx1";
            this.trbTransparency.Value = 20;
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // butPageSetup
            // 
            this.butPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butPageSetup.Image = ((System.Drawing.Image)(resources.GetObject("butPageSetup.Image")));
            this.butPageSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butPageSetup.Name = "butPageSetup";
            this.butPageSetup.Size = new System.Drawing.Size(23, 22);
            this.butPageSetup.Text = "Page Setup";
            // 
            // butPrintPreview
            // 
            this.butPrintPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butPrintPreview.Image = ((System.Drawing.Image)(resources.GetObject("butPrintPreview.Image")));
            this.butPrintPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butPrintPreview.Name = "butPrintPreview";
            this.butPrintPreview.Size = new System.Drawing.Size(23, 22);
            this.butPrintPreview.Text = "Print Preview";
            this.butPrintPreview.Visible = false;
            // 
            // butPrint
            // 
            this.butPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butPrint.Image = ((System.Drawing.Image)(resources.GetObject("butPrint.Image")));
            this.butPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butPrint.Name = "butPrint";
            this.butPrint.Size = new System.Drawing.Size(23, 22);
            this.butPrint.Text = "&Print";
            // 
            // gbSignalPocket
            // 
            this.gbSignalPocket.Controls.Add(this.SignalPocket);
            this.gbSignalPocket.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbSignalPocket.Location = new System.Drawing.Point(5, 5);
            this.gbSignalPocket.Name = "gbSignalPocket";
            this.gbSignalPocket.Size = new System.Drawing.Size(210, 439);
            this.gbSignalPocket.TabIndex = 6;
            this.gbSignalPocket.TabStop = false;
            this.gbSignalPocket.Text = "Unplaced Signals";
            // 
            // DataFramesSet
            // 
            this.DataFramesSet.AllowDrop = true;
            this.DataFramesSet.AutoScroll = true;
            this.DataFramesSet.AutoScrollMinSize = new System.Drawing.Size(20, 20);
            this.DataFramesSet.BackColor = System.Drawing.Color.PaleGoldenrod;
            frameAppearance.ByteNameFont = new System.Drawing.Font("Times New Roman", 8F);
            frameByteNameFormat.Alignment = System.Drawing.StringAlignment.Center;
            frameByteNameFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            frameByteNameFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            frameByteNameFormat.Trimming = System.Drawing.StringTrimming.Character;
            frameAppearance.ByteNameFormat = frameByteNameFormat;
            frameAppearance.NameFont = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
            frameNameFormat.Alignment = System.Drawing.StringAlignment.Near;
            frameNameFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            frameNameFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            frameNameFormat.Trimming = System.Drawing.StringTrimming.Character;
            frameAppearance.NameFormat = frameNameFormat;
            this.DataFramesSet.DefaultFrameAppearance = frameAppearance;
            framesSignalAppearance.NameFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            framesSignalNameFormat.Alignment = System.Drawing.StringAlignment.Center;
            framesSignalNameFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            framesSignalNameFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            framesSignalNameFormat.Trimming = System.Drawing.StringTrimming.Character;
            framesSignalAppearance.NameFormat = framesSignalNameFormat;
            this.DataFramesSet.DefaultSignalAppearance = framesSignalAppearance;
            this.DataFramesSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataFramesSet.DrawFocusBorder = true;
            this.DataFramesSet.IsFocused = false;
            this.DataFramesSet.Location = new System.Drawing.Point(3, 16);
            this.DataFramesSet.Name = "DataFramesSet";
            this.DataFramesSet.Offset = new System.Drawing.Point(20, 20);
            this.DataFramesSet.SelectedSignal = null;
            this.DataFramesSet.ShowETFrames = true;
            this.DataFramesSet.ShowToolTips = true;
            this.DataFramesSet.SignalContainer = null;
            this.DataFramesSet.SignalsOpacity = 80;
            this.DataFramesSet.Size = new System.Drawing.Size(621, 420);
            this.DataFramesSet.TabIndex = 0;
            // 
            // gbFramesSignals
            // 
            this.gbFramesSignals.Controls.Add(this.DataFramesSet);
            this.gbFramesSignals.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbFramesSignals.Location = new System.Drawing.Point(0, 5);
            this.gbFramesSignals.Name = "gbFramesSignals";
            this.gbFramesSignals.Size = new System.Drawing.Size(627, 439);
            this.gbFramesSignals.TabIndex = 1;
            this.gbFramesSignals.TabStop = false;
            this.gbFramesSignals.Text = "Frames && Signals relations";
            // 
            // CySignalContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainersLegend);
            this.Controls.Add(this.tsSignal);
            this.Name = "CySignalContainer";
            this.Size = new System.Drawing.Size(851, 716);
            this.splitContainersLegend.Panel1.ResumeLayout(false);
            this.splitContainersLegend.Panel2.ResumeLayout(false);
            this.splitContainersLegend.ResumeLayout(false);
            this.splitSignalContainers.Panel1.ResumeLayout(false);
            this.splitSignalContainers.Panel2.ResumeLayout(false);
            this.splitSignalContainers.ResumeLayout(false);
            this.gbLegend.ResumeLayout(false);
            this.tsSignal.ResumeLayout(false);
            this.tsSignal.PerformLayout();
            this.gbSignalPocket.ResumeLayout(false);
            this.gbFramesSignals.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion // Component Designer generated code
    }
}
