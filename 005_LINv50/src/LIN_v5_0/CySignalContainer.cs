/*
 * Hosts the signal editor: a pocket of unplaced signals, a frame set holding placed signals, and a
 * legend, all driven from one toolbar. The constructor registers the three child controls in
 * m_internalSignalContainers and hooks the focus and selection events of the pocket and the frame
 * set. Those handlers track which of the two has focus and clear the selection in one when the
 * other gets a selected signal. After each change, EnableDisableControls recomputes which toolbar
 * buttons are usable. Toolbar handlers send each command to the focused container, or straight to
 * the frame set or pocket, and then raise PropertyChanged. Public methods add, move or delete
 * special signals by attribute and find the next free "SignalN" name across all signals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;


namespace LIN_v5_0
{
    /// <summary>
    /// The main class is used to store all information about frames and signals in the project: when the signal is deleted from
    /// one of the containers it is removed from the whole list. Control ConsolidatedSignalsList is a reference to such list and
    /// it is used to manage signals within the overall configuration.
    /// </summary>
    /// <remarks>
    /// Component include three main controls:
    /// <list type="bullet">
    /// <item><see cref="GarbeRiaFramesSet" /> control is used to manage data from the frame.</item>
    /// <item><see cref="CySignalPocket" /> control is used to display all free signals which are not inserted in any frame.</item>
    /// <item><see cref="CySignalLegend" /> control is used to display information about all signals.</item>
    /// </list>
    /// </remarks>
    public partial class CySignalContainer : UserControl
    {
        #region private variables

        private bool m_isLIN13Compatibility;
        private bool m_IsJ2602Compliance = false;
        private GarlaBexParameters m_parameters;

        /// <summary>
        /// Exact runtime types used by every dispatch in this class; the comparisons use GetType()
        /// equality, so an instance of a subclass of either control matches neither branch and is
        /// skipped.
        /// </summary>
        private Type _DataFramesSetType = typeof(GarbeRiaFramesSet);
        private Type _SignalPocketType = typeof(CySignalPocket);

        /// <summary>
        /// Set through FoccusedContainer from the Enter handler; EnableDisableControls and the
        /// toolbar commands read it to decide where an action goes. It starts as SignalPocket.
        /// </summary>
        private object m_focusedContainer;
        /// <summary>
        /// Filled in the constructor with DataFramesSet, SignalPocket and Legend in that order; the
        /// Legend entry matches neither type test, so subscription, selection clearing and
        /// GetAllSignals all pass over it.
        /// </summary>
        private List<object> m_internalSignalContainers;

        /// <summary>
        /// Written by the Leave handler and read by the next Enter, so the container that lost
        /// focus gets its IsFocused flag cleared.
        /// </summary>
        private object _PrevFoccusedContainer;
        /// <summary>
        /// Starts true to match the checked legend button and the expanded lower panel set up by
        /// the designer, so the first change through ShowLegend is applied.
        /// </summary>
        private bool m_showLegend = true;

        private CySignalsPrintEngine _SignalsPrintHelper;
        /// <summary>
        /// Created on the first search and reused for later ones; the Dispose override in the
        /// designer part releases it.
        /// </summary>
        private CyFindSignalsForm _FindSignalsForm;

        #endregion
        #region public fields

        /// <summary>
        /// Control is applicable only to LIN 1.3
        /// </summary>
        public bool IsLIN13Compatibility
        {
            get { return m_isLIN13Compatibility; }
            set { m_isLIN13Compatibility = value; }
        }

        /// <summary>
        /// Control is applicable only to LIN 2.0 J2602-compliant
        /// </summary>
        public bool IsJ2602Compliance
        {
            get { return m_IsJ2602Compliance; }
            set { m_IsJ2602Compliance = value; }
        }

        /// <summary>
        /// InternalSignalContainers stores internal lists that store signals
        /// </summary>
        public List<object> InternalSignalContainers
        {
            // Returns the list itself rather than a copy, so entries a caller adds are walked by
            // GetAllSignals and by selection clearing.
            get { return m_internalSignalContainers; }
        }


        /// <summary>
        /// FoccusedContainer (if not null) contains referance to the CySignalPocket or to the GarbeRiaFramesSet control
        /// that contain focus
        /// </summary>
        public object FoccusedContainer
        {
            get { return m_focusedContainer; }
            set
            {
                m_focusedContainer = value;
                // Called on every assignment, even when the same container is assigned again, so
                // the button states are always recomputed.
                OnFoccusedContainer_Changed();
            }
        }

        /// <summary>
        /// Signal opacity
        /// </summary>
        public int SignalsOpacity
        {
            // Opacity is the inverse of the track bar's transparency value: with the designer's
            // Value of 20 the getter returns 80, and setting 30 moves the bar to 70. With the
            // bar's Maximum of 90, the lowest opacity it can represent is 10.
            get { return 100 - trbTransparency.Value; }
            set { trbTransparency.Value = 100 - value; }
        }

        /// <summary>
        /// ShowLegend sets/retrieves flag for legend visibility
        /// </summary>
        public bool ShowLegend
        {
            get { return m_showLegend; }
            set
            {
                // Applies only a real change; collapsing Panel2 of splitContainersLegend hides the
                // legend group and leaves the space to the pocket and frames.
                if (value != m_showLegend)
                {
                    m_showLegend = value;
                    splitContainersLegend.Panel2Collapsed = !value;
                }
            }
        }

        /// <summary>
        /// ShowETFrames sets/retrieves flag for ET frames visibility
        /// </summary>
        public bool ShowETFrames
        {
            get { return DataFramesSet.ShowETFrames; }
            set
            {
                // Forwards to the frame set, which owns the flag; the comparison avoids assigning
                // an unchanged value.
                if (value != DataFramesSet.ShowETFrames) DataFramesSet.ShowETFrames = value;
            }
        }
        #endregion

        #region  events
        /// <summary>
        /// PropertyChanged generated if any change occured in the data frames or in unplaced signals.
        /// </summary>
        /// <remarks>
        /// The user of the component may track the changes made by the user outside of the component by subscribing to the event.
        /// In such case the event will be generated even when the frame properties had been changed not inside the composer. 
        /// </remarks>
        /// <example>
        /// To subscribe an event you should create an even handler: <br/>
        /// <c>void component_PropertyChanged(object sendet, PropertyChangedEventArgs e);</c><br/>
        /// and link the event: <br/>
        /// <c>signalContainer.PropertyChanged += component_PropertyChanged;</c> <br/>
        /// Inside the event handler you just call the method that updates UI or variables inside your project:<br/>
        /// <c> void component_PropertyChanged(object sendet, PropertyChangedEventArgs e)</c> <br/>
        /// <c> {</c> <br/>
        /// <c>     // Call you update method that depends on the changes made with components.</c> <br/>
        /// <c> }</c> <br/>
        /// When propertyChanged is called the e parameter may not contain any additional information.  It means, that in same cases 
        /// e.PropertyInfo is empty.
        /// </example>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region constructor
        public CySignalContainer()
        {
            // Must run first because it creates SignalPocket, DataFramesSet, Legend and the
            // toolbar items that every later step uses.
            InitializeComponent();
            // Gives the pocket and the frame set a reference back to this container before the
            // legend is initialized with all three.
            SignalPocket.SignalContainer = this;
            DataFramesSet.SignalContainer = this;
            Legend.Initialize(this, DataFramesSet, SignalPocket);

            // The list has to be filled before SubscribeInternalContainersEvents, which walks it
            // to attach the focus and selection handlers.
            m_internalSignalContainers = new List<object>();
            m_internalSignalContainers.Add(DataFramesSet);
            m_internalSignalContainers.Add(SignalPocket);
            m_internalSignalContainers.Add(Legend);

            // Printing covers the frame set and the legend; the pocket is not added as a printable
            // object.
            _SignalsPrintHelper = new CySignalsPrintEngine();
            _SignalsPrintHelper.PrintableObjects = new List<object>();
            _SignalsPrintHelper.PrintableObjects.Add(DataFramesSet);
            _SignalsPrintHelper.PrintableObjects.Add(Legend);


            SubscribeInternalContainersEvents();

            InitializeControlTools();

            // Both focus fields start at the pocket. The following Enter call therefore clears and
            // then sets the pocket's IsFocused flag, leaving it true, and runs
            // EnableDisableControls once so the toolbar matches the pocket from the start.
            m_focusedContainer = _PrevFoccusedContainer = SignalPocket;
            OnInternalContainer_Enter(SignalPocket, null);
        }

        #endregion
        #region private void InitializeControlTools()
        private void InitializeControlTools()
        {
            // Wires each toolbar item to its handler; the three sort entries are menu items under
            // the butSort drop-down and each calls SortPocketSignals with its own order.
            butAddSignal.Click += new EventHandler(OnButAddSignal_Click);
            butDeleteSignal.Click += new EventHandler(OnButDeleteSignal_Click);
            butDuplicateSignal.Click += new EventHandler(OnButDuplicateSignal_Click);
            butDeleteAllSignals.Click += new EventHandler(OnButDeleteAllSignals_Click);
            butShowETFrames.CheckedChanged += new EventHandler(OnButShowETFrames_CheckedChanged);
            butShowLegend.CheckedChanged += new EventHandler(OnButShowLegend_CheckedChanged);
            butSignalProperties.Click += new EventHandler(OnButSignalProperties_Click);
            butMoveSignalToPocket.Click += new EventHandler(ObButMoveSignalToPocket_Click);
            butMoveAllSignalsToPocket.Click += new EventHandler(OnButMoveAllSignalsToPocket_Click);
            butRenumberSignals.Click += new EventHandler(OnButRenumberSignals_Click);
            trbTransparency.ValueChanged += new EventHandler(OnTrbTransparency_ValueChanged);
            butPageSetup.Click += new EventHandler(OnButPageSetup_Click);
            butPrintPreview.Click += new EventHandler(OnButPrintPreview_Click);
            butPrint.Click += new EventHandler(OnButPrint_Click);

            butSortByName.Click += new EventHandler(OnButSortByName_Click);
            butSortByLength.Click += new EventHandler(OnButSortByLength_Click);
            butSortByTypes.Click += new EventHandler(OnButSortByTypes_Click);
            butFindSignal.Click += new EventHandler(OnButFindSignal_Click);
        }
        #endregion
        #region public void SetGlobalParametersLink(GarlaBexParameters parameters)
        public void SetGlobalParametersLink(GarlaBexParameters parameters) { m_parameters = parameters; }
        #endregion

        #region private void NotifyPropertyChanged(string info)
        /// <summary>
        /// NotifyPropertyChanged is called whenever any changes were made to the communication frames
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
            }
        }
        #endregion
        #region private void SubscribeInternalContainersEvents()
        /// <summary>
        /// SubscribeInternalContainersEvents is used to link internal  events from user controls. These events are
        /// processed to make possible work with the control
        /// </summary>
        private void SubscribeInternalContainersEvents()
        {
            Type tmpType;
            foreach (object cnt in m_internalSignalContainers)
            {
                tmpType = cnt.GetType();
                // Only the frame set and the pocket get Enter, Leave and SelectedSignalChanged
                // handlers; the legend is skipped, so focusing it leaves FoccusedContainer
                // unchanged.
                if ((tmpType != _DataFramesSetType) && (tmpType != _SignalPocketType)) continue;

                Control otherControl = cnt as Control;
                if (cnt == null) continue;

                otherControl.Enter += new EventHandler(OnInternalContainer_Enter);
                otherControl.Leave += new EventHandler(OnInternalContainer_Leave);

                // The event is reached through the concrete type, so each branch casts before
                // attaching the same shared handler.
                if (tmpType == _DataFramesSetType)
                {
                    GarbeRiaFramesSet tmpDfSet = cnt as GarbeRiaFramesSet;
                    tmpDfSet.SelectedSignalChanged += new EventHandler(OnInternalContainer_SelectedSignalChanged);
                }
                else if (tmpType == _SignalPocketType)
                {
                    CySignalPocket tmpSignalPocket = cnt as CySignalPocket;
                    tmpSignalPocket.SelectedSignalChanged += new EventHandler(OnInternalContainer_SelectedSignalChanged);
                }
            }
        }
        #endregion

        #region private void OnInternalContainer_Enter(object sender, EventArgs e)
        /// <summary>
        /// OnInternalContainer_Enter event is used to recognize which container is focused
        /// </summary>
        /// <param name="sender">has type of CySignalPocket or GarbeRiaFramesSet</param>
        /// <param name="e">parameter is unused now</param>
        private void OnInternalContainer_Enter(object sender, EventArgs e)
        {
            // Clears the previous container's flag before setting the new one; when both are the
            // same control, as in the constructor, the flag ends up true.
            if (_PrevFoccusedContainer != null)
            {
                if (_PrevFoccusedContainer.GetType() == _DataFramesSetType)
                {
                    GarbeRiaFramesSet dfSet = _PrevFoccusedContainer as GarbeRiaFramesSet;
                    dfSet.IsFocused = false;
                }
                else if (_PrevFoccusedContainer.GetType() == _SignalPocketType)
                {
                    CySignalPocket signalPocket = _PrevFoccusedContainer as CySignalPocket;
                    signalPocket.IsFocused = false;
                }
            }

            if (sender != null)
            {
                if (sender.GetType() == _DataFramesSetType)
                {
                    GarbeRiaFramesSet dfSet = sender as GarbeRiaFramesSet;
                    dfSet.IsFocused = true;
                }
                else if (sender.GetType() == _SignalPocketType)
                {
                    CySignalPocket signalPocket = sender as CySignalPocket;
                    signalPocket.IsFocused = true;
                }
            }

            // Assigns through the property rather than the field so that EnableDisableControls
            // runs.
            FoccusedContainer = sender;
        }
        #endregion
        #region private void OnInternalContainer_Leave(object sender, EventArgs e)
        /// <summary>
        /// Called when either CySignalPocket or GarbeRiaFramesSet lost focus
        /// </summary>
        ///<param name="sender">has type of CySignalPocket or GarbeRiaFramesSet</param>
        /// <param name="e">unused parameter</param>
        private void OnInternalContainer_Leave(object sender, EventArgs e)
        {
            // Only records the sender. FoccusedContainer keeps pointing at the old container until
            // the next Enter, so focus-dependent commands still target it while focus is
            // elsewhere. The Enter handler relies on this Leave being raised before the new
            // container's Enter.
            _PrevFoccusedContainer = sender;
        }
        #endregion
        #region private void OnFoccusedContainer_Changed()
        private void OnFoccusedContainer_Changed()
        {
            EnableDisableControls();
        }
        #endregion

        #region private void OnInternalContainer_SelectedSignalChanged(object sender, EventArgs e)
        /// <summary>
        /// Called when selected signal is changed.  The method makes same domain signal should be deselected.
        /// </summary>
        private void OnInternalContainer_SelectedSignalChanged(object sender, EventArgs e)
        {
            // Stays false for a null sender or for a sender with no selected signal, so clearing a
            // selection never touches the other container.
            bool isSelected = false;

            if (sender != null)
            {
                if (sender.GetType() == _DataFramesSetType)
                {
                    GarbeRiaFramesSet dfSet = sender as GarbeRiaFramesSet;
                    isSelected = dfSet.SelectedSignal != null;
                }
                else if (sender.GetType() == _SignalPocketType)
                {
                    CySignalPocket signalPocket = sender as CySignalPocket;
                    isSelected = signalPocket.SelectedSignal != null;
                }
            }


            if (isSelected)
            {
                // For example, choosing a signal in the pocket while a frame signal is selected
                // clears that frame signal's IsSelected flag and nulls
                // DataFramesSet.SelectedSignal; the Legend entry matches neither type and is left
                // alone.
                foreach (object container in m_internalSignalContainers)
                {
                    if (container != sender)
                    {
                        if (container.GetType() == _DataFramesSetType)
                        {
                            GarbeRiaFramesSet dfSet = container as GarbeRiaFramesSet;
                            if (dfSet.SelectedSignal != null)
                            {
                                dfSet.SelectedSignal.IsSelected = false;
                            }
                            dfSet.SelectedSignal = null;
                        }
                        else if (container.GetType() == _SignalPocketType)
                        {
                            CySignalPocket signalPocket = container as CySignalPocket;
                            if (signalPocket.SelectedSignal != null)
                            {
                                signalPocket.SelectedSignal.IsSelected = false;
                            }
                            signalPocket.SelectedSignal = null;
                        }
                    }

                }
            }
            // Runs whether or not anything was selected, so the buttons also follow a deselection.
            EnableDisableControls();
        }
        #endregion
        #region private void EnableDisableControls()
        /// <summary>
        /// EnableDisableControls snables and disables controls depending on what was focused and what is selected
        /// </summary>
        private void EnableDisableControls()
        {
            // With no focused container the buttons keep whatever state they had.
            if (m_focusedContainer != null)
            {
                Type tmpType = m_focusedContainer.GetType();
                CySignal selSignal = null;
                if (tmpType == _DataFramesSetType)
                {
                    GarbeRiaFramesSet tmpDataFrames = m_focusedContainer as GarbeRiaFramesSet;
                    selSignal = tmpDataFrames.SelectedSignal;
                    // A frame signal with the J2602_STATUS attribute cannot be moved to the
                    // pocket; when no signal is selected, the else branch further down disables
                    // this button.
                    if (tmpDataFrames.SelectedSignal != null) butMoveSignalToPocket.Enabled = selSignal.Attribute != CySignalAttribute.J2602_STATUS;
                    if (tmpDataFrames.GetSignalsCount() > 0) butMoveAllSignalsToPocket.Enabled = true;
                    else butMoveAllSignalsToPocket.Enabled = true;
                    // Sorting applies only to the pocket, so it is off while the frame set has
                    // focus.
                    butSort.Enabled = false;
                }
                else if (tmpType == _SignalPocketType)
                {
                    CySignalPocket tmpSignalPocket = m_focusedContainer as CySignalPocket;
                    selSignal = tmpSignalPocket.SelectedSignal;
                    // Sort is offered only when the pocket holds at least one signal; both move
                    // buttons are off here because their source is always the frame set.
                    if (tmpSignalPocket.SignalList.Count > 0) butSort.Enabled = true;
                    else butSort.Enabled = false;
                    butMoveSignalToPocket.Enabled = false;
                    butMoveAllSignalsToPocket.Enabled = false;
                }

                // Delete and duplicate are refused for J2602_STATUS and RESPONSE_ERROR signals and
                // for locked ones, while properties stay available for any selected signal.
                if (selSignal != null)
                {
                    butSignalProperties.Enabled = true;
                    butDeleteSignal.Enabled = (selSignal.Attribute != CySignalAttribute.J2602_STATUS) && (selSignal.Attribute != CySignalAttribute.RESPONSE_ERROR) && selSignal.Locked == false;
                    butDuplicateSignal.Enabled = (selSignal.Attribute != CySignalAttribute.J2602_STATUS) && (selSignal.Attribute != CySignalAttribute.RESPONSE_ERROR) && selSignal.Locked == false;
                }
                else
                {
                    butSignalProperties.Enabled = false;
                    butDeleteSignal.Enabled = false;
                    butDuplicateSignal.Enabled = false;
                    butMoveSignalToPocket.Enabled = false;
                }
            }
        }
        #endregion

        #region private void OnButAddSignal_Click(object sender, EventArgs e)
        private void OnButAddSignal_Click(object sender, EventArgs e)
        {
            // Like the other focus-dependent commands, this does nothing until a container has
            // focus.
            if (m_focusedContainer == null) return;

            Type tmpType = m_focusedContainer.GetType();

            // The name is built before dispatch; for example, it is "Signal2" when Signal0,
            // Signal1 and Signal3 exist.
            string tmpSignalName = "Signal" + GetNextSignalPostfix();

            if (tmpType == _SignalPocketType)
            {
                CySignalPocket tmpSignalPocket = m_focusedContainer as CySignalPocket;
                tmpSignalPocket.User_AddSignal(tmpSignalName);
            }
            else if (tmpType == _DataFramesSetType)
            {
                // New signals always go to the pocket, even while the frame set has focus.
                SignalPocket.User_AddSignal(tmpSignalName);
            }

            // Raised after the command runs, whether or not the container changed anything.
            NotifyPropertyChanged("");
        }
        #endregion
        #region private void OnButDeleteSignal_Click(object sender, EventArgs e)
        private void OnButDeleteSignal_Click(object sender, EventArgs e)
        {
            if (m_focusedContainer == null) return;

            Type tmpType = m_focusedContainer.GetType();

            if (tmpType == _SignalPocketType)
            {
                CySignalPocket tmpSignalPocket = m_focusedContainer as CySignalPocket;
                tmpSignalPocket.User_DeleteSelectedSignal();
            }
            else if (tmpType == _DataFramesSetType)
            {
                GarbeRiaFramesSet dfSet = m_focusedContainer as GarbeRiaFramesSet;
                dfSet.User_DeleteSelectedSignal();
            }

            NotifyPropertyChanged("");
        }
        #endregion
        #region private void OnButDuplicateSignal_Click(object sender, EventArgs e)
        private void OnButDuplicateSignal_Click(object sender, EventArgs e)
        {
            // The frame set carries out the duplication with the pocket as its argument, whichever
            // container has focus. Focusing the pocket afterwards lets its Enter handler make it
            // the focused container.
            DataFramesSet.User_DuplicateSignal(SignalPocket);
            SignalPocket.Focus();
            NotifyPropertyChanged("");
        }
        #endregion
        #region private void OnButDeleteAllSignals_Click(object sender, EventArgs e)
        private void OnButDeleteAllSignals_Click(object sender, EventArgs e)
        {
            if (m_focusedContainer == null) return;

            Type tmpType = m_focusedContainer.GetType();

            if (tmpType == _SignalPocketType)
            {
                CySignalPocket tmpSignalPocket = m_focusedContainer as CySignalPocket;
                // Clears only the focused container; the other container keeps its signals.
                tmpSignalPocket.User_DeleteAllSignals();
            }
            else if (tmpType == _DataFramesSetType)
            {
                GarbeRiaFramesSet dfSet = m_focusedContainer as GarbeRiaFramesSet;
                dfSet.User_DeleteAllSignals();
            }

            NotifyPropertyChanged("");
        }
        #endregion

        #region private void OnButShowETFrames_CheckedChanged(object sender, EventArgs e)
        private void OnButShowETFrames_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the button's check state into ShowETFrames, which skips a value equal to the
            // frame set's current one.
            ShowETFrames = butShowETFrames.Checked;
        }
        #endregion
        #region private void OnButShowLegend_CheckedChanged(object sender, EventArgs e)
        private void OnButShowLegend_CheckedChanged(object sender, EventArgs e)
        {
            // ShowLegend ignores a value that matches m_showLegend, so the panel is only toggled
            // on a real change.
            ShowLegend = butShowLegend.Checked;
        }
        #endregion
        #region private void OnButSignalProperties_Click(object sender, EventArgs e)
        private void OnButSignalProperties_Click(object sender, EventArgs e)
        {
            if (m_focusedContainer == null) return;

            Type tmpType = m_focusedContainer.GetType();

            if (tmpType == _SignalPocketType)
            {
                CySignalPocket tmpSignalPocket = m_focusedContainer as CySignalPocket;
                // Each container edits its own SelectedSignal; the button is only enabled when the
                // focused container has one.
                tmpSignalPocket.User_EditSignalProperties(tmpSignalPocket.SelectedSignal);
            }
            else if (tmpType == _DataFramesSetType)
            {
                GarbeRiaFramesSet tmpDataFrames = m_focusedContainer as GarbeRiaFramesSet;
                tmpDataFrames.User_EditSignalProperties(tmpDataFrames.SelectedSignal);
            }

            NotifyPropertyChanged("");
        }
        #endregion

        #region private void OnButRenumberSignals_Click(object sender, EventArgs e)
        private void OnButRenumberSignals_Click(object sender, EventArgs e)
        {
            // Renumbering is always done by the frame set, regardless of focus.
            DataFramesSet.User_RenumberSignals();
            NotifyPropertyChanged("");
        }
        #endregion
        #region private void ObButMoveSignalToPocket_Click(object sender, EventArgs e)
        private void ObButMoveSignalToPocket_Click(object sender, EventArgs e)
        {
            MoveSignalToPocket();
        }

        /// <summary>
        /// Public so other code can move the frame set's selected signal to the pocket without the
        /// button; it raises PropertyChanged just as the button path does.
        /// </summary>
        public void MoveSignalToPocket()
        {
            DataFramesSet.User_MoveSelectedSignalToPocket(SignalPocket);
            NotifyPropertyChanged("");
        }
        #endregion
        #region private void OnButMoveAllSignalsToPocket_Click(object sender, EventArgs e)
        private void OnButMoveAllSignalsToPocket_Click(object sender, EventArgs e)
        {
            // Moves from the frame set to the pocket whichever container has focus; the button
            // itself is only enabled while the frame set has focus.
            DataFramesSet.User_MoveAllSignalsToPocket(SignalPocket);
            NotifyPropertyChanged("");
        }
        #endregion

        #region private void OnTrbTransparency_ValueChanged(object sender, EventArgs e)
        private void OnTrbTransparency_ValueChanged(object sender, EventArgs e)
        {
            // Same inversion as SignalsOpacity: a bar value of 20 gives the frame set an opacity
            // of 80.
            DataFramesSet.SignalsOpacity = 100 - trbTransparency.Value;
        }
        #endregion

        #region private void OnButPageSetup_Click(object sender, EventArgs e)
        private void OnButPageSetup_Click(object sender, EventArgs e)
        {
            // The print engine works on the frame set and legend registered in the constructor.
            _SignalsPrintHelper.ShowPageSetupDialog();
        }
        #endregion
        #region private void OnButPrintPreview_Click(object sender, EventArgs e)
        private void OnButPrintPreview_Click(object sender, EventArgs e)
        {
            _SignalsPrintHelper.ShowPrintPreviewDialog();
        }
        #endregion
        #region private void OnButPrint_Click(object sender, EventArgs e)
        private void OnButPrint_Click(object sender, EventArgs e)
        {
            _SignalsPrintHelper.ShowPrintDialog();
        }
        #endregion
        #region private void OnButSortByName_Click(object sender, EventArgs e)
        private void OnButSortByName_Click(object sender, EventArgs e)
        {
            SortPocketSignals(SignalsSortOrder.Name);
        }
        #endregion
        #region private void OnButSortByLength_Click(object sender, EventArgs e)
        private void OnButSortByLength_Click(object sender, EventArgs e)
        {
            SortPocketSignals(SignalsSortOrder.Length);
        }
        #endregion
        #region private void OnButSortByTypes_Click(object sender, EventArgs e)
        private void OnButSortByTypes_Click(object sender, EventArgs e)
        {
            SortPocketSignals(SignalsSortOrder.Type);
        }
        #endregion

        #region private void OnButFindSignal_Click(object sender, EventArgs e)
        private void OnButFindSignal_Click(object sender, EventArgs e)
        {
            // Created once and kept, so a second search reopens the same form.
            if(_FindSignalsForm == null)
            {
                _FindSignalsForm = new CyFindSignalsForm(this);
            }

            // Shown modally with this control as its owner; closing it does not discard the
            // instance.
            _FindSignalsForm.ShowDialog(this);
        }
        #endregion
        #region public void AddRESignal()
        public void AddRESignal()
        {
            // Searches every signal in both containers for the RESPONSE_ERROR attribute.
            List<CySignal> reSignalList = CySignalSearch.FindSignals(GetAllSignals(), CySignalAttribute.RESPONSE_ERROR);

            // When none exists, a scalar signal named Response_Error with that attribute is
            // created and placed in the pocket.
            if ((reSignalList == null) || (reSignalList.Count == 0))
            {
                CySignal signal = new CySignal("Response_Error", 1);
                signal.Type = SignalTypes.Scalar;
                signal.Attribute = CySignalAttribute.RESPONSE_ERROR;

                SignalPocket.AddSignal(signal);
            }
            else
            {
                // Only the first match is examined. If it sits in a frame whose direction is not
                // Publish, it is moved back to the pocket; one already in the pocket or in a
                // publishing frame stays where it is.
                CySignal signal = reSignalList[0];
                GarbeRiaFrame frame = signal.Owner as GarbeRiaFrame;
                if (frame != null)
                    if (frame.Direction != DataFrameDirection.Publish)
                        DataFramesSet.MoveSignal(signal, SignalPocket);
            }
        }
        #endregion
        #region public void AddJ2602Signals(out List<CySignal> removedSignals)
        /// <summary>
        /// Adds J2602 signals.
        /// </summary>
        public void AddJ2602Signals()
        {
            List<CySignal> removedSignals;

            // Overload for callers that do not need the displaced signals; the list is filled and
            // then dropped.
            AddJ2602Signals(out removedSignals);
        }


        public void AddJ2602Signals(out List<CySignal> removedSignals)
        {
            removedSignals = new List<CySignal>();

            // The frame set's out argument replaces the list created just above.
            DataFramesSet.AddJ2602Signals(out removedSignals);

            // Signals displaced by the J2602 signals are put in the pocket so they still appear in
            // GetAllSignals.
            if (removedSignals != null)
            {
                for (int i = 0; i < removedSignals.Count; ++i) SignalPocket.AddSignal(removedSignals[i]);
            }
        }
        #endregion
        #region public void DeleteByteArraySignals()
        public void DeleteByteArraySignals()
        {
            // Byte-array signals are removed from both containers.
            DataFramesSet.DeleteByteArraySignals();
            SignalPocket.DeleteByteArraySignals();
        }
        #endregion

        #region public void DeleteJ2602Signals()
        public void DeleteJ2602Signals()
        {
            // J2602 status signals are removed only from the frame set, while DeleteRESignal below
            // clears RESPONSE_ERROR signals from both containers.
            DataFramesSet.DeleteSignals(CySignalAttribute.J2602_STATUS);
        }
        #endregion
        #region public void DeleteRESignal()
        public void DeleteRESignal()
        {
            DataFramesSet.DeleteSignals(CySignalAttribute.RESPONSE_ERROR);
            SignalPocket.DeleteSignals(CySignalAttribute.RESPONSE_ERROR);
        }
        #endregion

        #region public List<CySignal> GetAllSignals()
        /// <summary>
        /// Returns reference to all signals in the project.
        /// </summary>
        /// <returns>Returns reference to all signals in the project.</returns>
        public List<CySignal> GetAllSignals()
        {
            // Builds a new list on each call, empty when no container has signals. It holds the
            // signal references: frame set signals first, then pocket signals, following the order
            // of m_internalSignalContainers.
            List<CySignal> allSignalList = new List<CySignal>();
            if (m_internalSignalContainers != null)
            {
                foreach (object cont in m_internalSignalContainers)
                {
                    Type tmpType = cont.GetType();

                    if (tmpType == _SignalPocketType)
                    {
                        CySignalPocket signalPocket = cont as CySignalPocket;
                        allSignalList.AddRange(signalPocket.SignalList);
                    }
                    else if (tmpType == _DataFramesSetType)
                    {
                        GarbeRiaFramesSet dfSet = cont as GarbeRiaFramesSet;
                        allSignalList.AddRange(dfSet.GetAllSignals());
                    }
                }
            }

            return allSignalList;
        }
        #endregion

        #region public string GetNextSignalPostfix()
        /// <summary>
        /// Searchs signal name with postfix and returns next available signal postfix.
        /// </summary>
        /// <returns>Returns next available signal postfix.</returns>
        public string GetNextSignalPostfix()
        {
            // Collects the integer suffixes of names starting with "Signal"; for example, Signal0,
            // Signal1 and Signal3 give 0, 1 and 3, while a name such as "SignalA" fails TryParse
            // and is ignored.
            List<CySignal> signalList = GetAllSignals();

            string strPostfix;
            int intPostfix;

            List<int> postfixCollection = new List<int>();
            for (int i = 0; i < signalList.Count; ++i)
            {
                if (!signalList[i].Name.StartsWith("Signal")) continue;

                strPostfix = signalList[i].Name.Substring("Signal".Length);
                if (int.TryParse(strPostfix, out intPostfix)) postfixCollection.Add(intPostfix);
            }

            // Sorting lets a single pass find the smallest unused suffix.
            postfixCollection.Sort();

            // The walk starts from -1. With 0, 1, 3 the check 3 > 2 returns "2"; with 0, 1, 2 the
            // loop ends and returns "3"; with no suffixes it returns "0". Repeated values such as
            // 0, 0 only reassign lastPostfix and do not count as gaps.
            int lastPostfix = -1;
            for (int i = 0; i < postfixCollection.Count; ++i)
            {
                if (postfixCollection[i] > lastPostfix + 1) return (lastPostfix + 1).ToString();
                else lastPostfix = postfixCollection[i];
            }

            return (lastPostfix + 1).ToString();
        }
        #endregion

        #region public void SortPocketSignals(SignalsSortOrder order)
        public void SortPocketSignals(SignalsSortOrder order)
        {
            // Sorts only when the pocket holds focus, which matches the rule that enables butSort.
            if (m_focusedContainer == null) return;

            Type tmpType = m_focusedContainer.GetType();

            if (tmpType == _SignalPocketType)
            {
                CySignalPocket tmpSignalPocket = m_focusedContainer as CySignalPocket;
                tmpSignalPocket.User_Sort(order);
            }
        }
        #endregion
    }
}
