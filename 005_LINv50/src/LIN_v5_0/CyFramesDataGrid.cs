/*
 * Edits a LIN frame table in a WinForms DataGridView and keeps three things consistent with each
 * other: the grid rows, the combo-box lists in the association column, and an external array of
 * CySignalInfo. Grid events drive most of the logic. Key presses are filtered while typing,
 * committed values are normalized and clamped, and dirty combo-box and length cells are committed
 * at once. That lets read-only state, colors and the lists of unconditional frames
 * (FRAME_TYPE_RAWJ5_STRING) offered to event-triggered frames (FRAME_TYPE_ETSTAMP_STRING) be
 * rebuilt immediately. Associations are matched only by frame-name text, so renames are propagated
 * and duplicate names block association edits. Public methods add and remove frames and switch
 * J2602 compliance, which renumbers IDs from the NAD and moves the broadcast-range IDs to the end.
 * Setting GetSetSignalsSet snapshots default IDs per row, and reading it moves signals to the
 * changed IDs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace LIN_v5_0
{
    public partial class CyFramesDataGrid : UserControl
    {
        /// <summary>
        /// Raised from DGV_CellLeave with the left column's index as text, so the owner learns that
        /// a cell may have been edited.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Records whether OnCell_KeyPressName is attached to the editing control, so
        /// DgvEditingControlShowing adds it only once and detaches it when a column without key
        /// filtering starts editing.
        /// </summary>
        protected bool EventKeyPressHookedUp;
        /// <summary>
        /// Signals shared with the owner. Methods here detach a signal from its frame by setting
        /// m_frameID to -1, or move it to a renumbered frame ID. It is indexed without null checks
        /// whenever frames are subscribed, retyped, removed or renumbered, so it has to be assigned
        /// before such edits.
        /// </summary>
        private CySignalInfo[] _signals;
        /// <summary>
        /// Name captured in DGV_CellBeginEdit and compared in DGV_CellEndEdit to detect a rename,
        /// which must then be pushed into every association list.
        /// </summary>
        string _frameNameBeforRename = "";
        string _defaultIDValueBeforeChange = "";
        /// <summary>
        /// Snapshot of default IDs keyed by the row position stored in each row's Tag when the
        /// snapshot was taken. ReassignDefaultIDValues compares it with the current IDs to find
        /// frames whose ID changed.
        /// </summary>
        Dictionary<int, int> _oldDefaultIDDic;
        /// <summary>
        /// Last result of the duplicate-name check. It is refreshed on name edits, association
        /// edits and new rows.
        /// </summary>
        bool _thereAreDuplicatedFramesNames = false;
        bool _thereAreDuplicatedFramesIDs = false;
        /// <summary>
        /// Upper bound applied to the Default ID column in DgvCellValueChanged.
        /// SetDGVJ2602Compliance switches it between 0x3B and 0xFFFF.
        /// </summary>
        int _maxMvalueForDefaultID = 0x3B;
        /// <summary>
        /// Governs ID-cell coloring in ValidateFrameIDs, type unlocking for publishing frames, and
        /// the sorting and renumbering done in AddNewFrame and
        /// RecalculateIDValuesForJ2602Compliance.
        /// </summary>
        bool _J2602Compliance = false;
        /// <summary>
        /// Read only by ValidateFrameIDs, where values other than 110 and 111 make non-duplicate ID
        /// cells take the read-only color while compliance is on.
        /// </summary>
        int _initNAD = 1;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool AreDublictedFramesParam
        {
            get
            {
                // True when either ID column or the name column holds duplicates. Each check
                // repaints its own column as a side effect. Because || short-circuits, a duplicate
                // in the Default ID column leaves the Message ID and name columns without a fresh
                // repaint. The trailing ?: returns the same bool it tests.
                return (ValidateFrameIDs(CyFramesConstants.GRID_COLUMN_DEF_ID) || ValidateFrameIDs(CyFramesConstants.GRID_COLUMN_MSG_ID) ||
                        (CyDgvRun.ValidateColumnOnDuplicCells(CyFramesConstants.GRID_COLUMN_FRAME_NAME, true, CyFramesConstants.INVALID_CELL_COLOR)) ? true : false);
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int InitialNAD
        {
            // Stores the NAD for coloring only. Renumbering uses the NAD passed to
            // SetDGVJ2602Compliance, AddNewFrame or RecalculateIDValuesForJ2602Compliance.
            set
            {
                _initNAD = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool J2602Compliance
        {
            // Only stores the flag. Cell locks, the Default ID limit and renumbering change
            // through SetDGVJ2602Compliance instead.
            set
            {
                _J2602Compliance = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CySignalInfo[] GetSetSignalsSet
        {
            get
            {
                // Before handing out the array, every signal whose frame's Default ID changed
                // since the last snapshot is moved to the new ID, so the owner reads signals that
                // match the grid.
                ReassignDefaultIDValues();
                return _signals;
            }
            set
            {
                // The snapshot is taken before the array is replaced, so later ID changes can be
                // traced back through each row's Tag. It is skipped when CheckFramesSettings
                // fails, which leaves the earlier snapshot in place.
                SaveOldDefaultIDValues();
                _signals = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public UInt16 GetFramesRAMUsage
        {
            get
            {
                UInt16 framesRAMUssage = 0;
                // Sums the Length column over all rows and casts back to UInt16 after each
                // addition. For lengths 8, 4 and 2 the result is 14, and an empty grid gives 0.
                for (int i = 0; i < m_dgv.RowCount; i++)
                {
                    framesRAMUssage = (UInt16)(framesRAMUssage + Convert.ToUInt16(m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_LENGTH].Value));
                }
                return framesRAMUssage;
            }
        }

        public CyFramesDataGrid()
        {
            // The columns must exist before handlers use them and before FillComboboxes casts
            // them. The dictionary is created last so ReassignDefaultIDValues finds an empty map,
            // not null, even before any snapshot.
            InitializeComponent();
            InitializeEvent();
            FillComboboxes();
            _oldDefaultIDDic = new Dictionary<int, int>();
        }

        protected void InitializeEvent()
        {
            EventKeyPressHookedUp = false;
            // These handlers are attached in code; the begin-edit and end-edit handlers are wired
            // by InitializeComponent.
            m_dgv.CurrentCellDirtyStateChanged += new EventHandler(DgvCurrentCellDirtyStateChanged);
            m_dgv.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(DgvEditingControlShowing);
            m_dgv.CellValueChanged += new DataGridViewCellEventHandler(DgvCellValueChanged);
            m_dgv.DataError += new DataGridViewDataErrorEventHandler(DGV_DataError);
            m_dgv.CellLeave += new DataGridViewCellEventHandler(DGV_CellLeave);
        }

        private void DGV_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            // The column index is sent as the property name, so leaving the third column reports
            // "2".
            NotifyPropertyChanged(e.ColumnIndex.ToString());
        }

        void DGV_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
          // Having any DataError handler stops the grid from showing its default error dialog.
          // Here the failing row and column are only written to an attached debugger's log.
          Debugger.Log(0, "DataError->", "Row_" + e.RowIndex.ToString() + "Column_" + e.ColumnIndex.ToString());
        }

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                // Reasignes changed value to PropertyChanged delegate
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Commits combo-box and length edits as soon as a cell turns dirty, so the row's dependent
        /// cells update before the user leaves the cell. CommitEdit raises CellValueChanged, and
        /// values assigned below raise it again. DgvCellValueChanged only normalizes the name, ID
        /// and length columns, so assignments to type and association cells pass through it
        /// untouched.
        /// </summary>
        void DgvCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            //frame direction
            if (m_dgv.CurrentCell.ColumnIndex == CyFramesConstants.GRID_COLUMN_DIRECTION)
            {
                if (m_dgv.IsCurrentCellDirty)
                {
                    m_dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    // Each branch works on the row of the current cell, whose direction has just
                    // been committed.
                    string frameName = m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_FRAME_NAME].Value.ToString();
                    //set subscription frame
                    if (m_dgv.CurrentCell.Value.ToString() == CyFramesConstants.SUBSCRIBE_FRAME_TYPE)
                    {
                        //delete signals
                        int defMsgID = ConvertDefMsgIDFromObjectToInt(m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value);
                        // Switching to subscribe detaches any signal of this frame whose name also
                        // exists in a different frame, leaving the copy in the other frame.
                        // J2602_STATUS signals are never detached. Example: if "Speed" sits in
                        // frames 0x10 and 0x11 and frame 0x10 becomes subscribed, the copy in 0x10
                        // gets m_frameID -1.
                        string deleteSignals = string.Empty;
                        for (int i = 0; i < _signals.Length; i++)
                        {
                            if (_signals[i].m_frameID == defMsgID && _signals[i].m_attribute != CySignalAttribute.J2602_STATUS)
                            {
                                for (int k = 0; k < _signals.Length; k++)
                                {
                                    // The inner scan stops at the first other frame carrying the
                                    // same name, so each signal is listed and detached at most
                                    // once.
                                    if (_signals[k].m_frameID != _signals[i].m_frameID && _signals[k].m_signalName == _signals[i].m_signalName)
                                    {
                                        deleteSignals += _signals[i].m_signalName + ", ";
                                        _signals[i].m_frameID = -1;
                                        break;
                                    }
                                }
                            }
                        }
                        if (deleteSignals != string.Empty)
                        {
                            // Trims the trailing ", " left by the loop, so "A, B, " becomes "A, B"
                            // before it is shown.
                            deleteSignals = deleteSignals.Substring(0, deleteSignals.Length - 2);
                            MessageBox.Show(String.Format(Properties.Resources.WRG_MSG_DUPLICATED_SIGNALS, deleteSignals), "Information",
                                            MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                        }
                        //fill controls
                        m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].ReadOnly = true;
                        // A subscribed frame is neither retyped nor associated here: its type and
                        // association cells are locked, and the association falls back to the none
                        // entry.
                        m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                        m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].ReadOnly = true;
                        m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                        m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value = CyFramesConstants.ASSOCIATED_FRAME_NONE;
                        // An event-triggered frame that becomes subscribed is turned into an
                        // unconditional one, and the extra RemoveOldEventTrigFrameName call drops
                        // it from the event-triggered lists.
                        if (m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Value.ToString() == CyFramesConstants.FRAME_TYPE_ETSTAMP_STRING)
                        {
                            m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Value = CyFramesConstants.FRAME_TYPE_RAWJ5_STRING;
                            //delete associations
                            RemoveOldEventTrigFrameName(m_dgv.CurrentCell.RowIndex);
                        }
                        // Drops this frame's name from every event-triggered list whose direction
                        // now differs from it. RemoveOldEventTrigFrameName only removes names it
                        // finds, so repeating the call changes nothing further.
                        RemoveOldEventTrigFrameName(m_dgv.CurrentCell.RowIndex);
                        //set warning in "Associated ID" cell for ET frames
                        FindAndSetAllNotAssociatedFrames();

                        //set dgv styles
                        SetAssociatiotextColor(m_dgv.CurrentCell.RowIndex, CyFramesConstants.CELL_TEXT_COLOR_BLACK);
                    }
                    else //frame direction: Publish
                    {

                        if (m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].ToString() == CyFramesConstants.FRAME_TYPE_RAWJ5_STRING)
                        {
                            m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].ReadOnly = true;
                            m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                        }
                        // Publishing frames get an editable type cell again, except under J2602
                        // compliance, which keeps frame types locked.
                        if (!_J2602Compliance)
                        {
                            m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].ReadOnly = false;
                            m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                        }
                        //set warning in "Associated ID" cell for ET frames
                        FindAndSetAllNotAssociatedFrames();
                    }
                }
            }
            //frame type
            if (m_dgv.CurrentCell.ColumnIndex == CyFramesConstants.GRID_COLUMN_FRAME_TYPE)
            {
                if (m_dgv.IsCurrentCellDirty)
                {
                    // Commits the chosen type so the checks below read the new value rather than
                    // the previous one.
                    m_dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    //Unconditional
                    if (m_dgv.CurrentCell.Value.ToString() == CyFramesConstants.FRAME_TYPE_RAWJ5_STRING)
                    {
                        // An unconditional frame cannot pick an association itself but becomes a
                        // candidate. AddNewEventTrigFrameName offers it to every event-triggered
                        // frame of equal length and direction.
                        m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value = CyFramesConstants.ASSOCIATED_FRAME_NONE;
                        m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].ReadOnly = true;
                        m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                        //create Event-Triggered frame
                        AddNewEventTrigFrameName(m_dgv.CurrentCell.RowIndex);
                        FindAndSetAllNotAssociatedFrames();
                        SetAssociatiotextColor(m_dgv.CurrentCell.RowIndex, CyFramesConstants.CELL_TEXT_COLOR_BLACK);
                    }
                    else if (m_dgv.CurrentCell.Value.ToString() == CyFramesConstants.FRAME_TYPE_ETSTAMP_STRING)
                    {
                        //delete signal on unconditonal frame
                        int defMsgID = ConvertDefMsgIDFromObjectToInt(m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value);
                        // Turning a frame event-triggered detaches every signal that used its
                        // Default ID, and the user is told which ones.
                        string deleteSignals = string.Empty;
                        for (int i = 0; i < _signals.Length; i++)
                        {
                            // Unlike the subscribe case, no signal attribute is exempt here.
                            if (_signals[i].m_frameID == defMsgID)
                            {
                                deleteSignals += _signals[i].m_signalName + ", ";
                                _signals[i].m_frameID = -1;
                            }
                        }
                        if (deleteSignals != string.Empty)
                        {
                            deleteSignals = deleteSignals.Substring(0, deleteSignals.Length - 2);
                            MessageBox.Show(String.Format(Properties.Resources.WRG_MSG_SIGNALS_REMOVED, deleteSignals), "Information",
                                            MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                        }
                        // Rows that had this frame selected as their association fall back to
                        // none, because an event-triggered frame is never offered as an
                        // association target.
                        string frameName = m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_FRAME_NAME].Value.ToString();
                        for (int i = 0; i < m_dgv.Rows.Count; i++)
                        {
                            if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value.ToString() == frameName)
                            {
                                m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value = CyFramesConstants.ASSOCIATED_FRAME_NONE;
                            }
                        }
                        //darken the controls
                        m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].ReadOnly = false;
                        // The event-triggered frame can now choose an association and have its own
                        // length and direction edited.
                        m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                        m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_LENGTH].ReadOnly = false;
                        m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_LENGTH].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                        m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_DIRECTION].ReadOnly = false;
                        m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_DIRECTION].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                        // The row's type is now event-triggered, so RemoveOldEventTrigFrameName
                        // removes this frame's name from every list that still offers it.
                        RemoveOldEventTrigFrameName(m_dgv.CurrentCell.RowIndex);
                        //set warning in "Associated ID" cell for ET frames
                        FindAndSetAllNotAssociatedFrames();
                        // Uses red text when the association list holds only the none entry.
                        SetAssociatiotextColor(m_dgv.CurrentCell.RowIndex);
                    }
                }
            }
            //associated ID -----------------------
            if (m_dgv.CurrentCell.ColumnIndex == CyFramesConstants.GRID_COLUMN_ASSOCIATION)
            {
                if (m_dgv.IsCurrentCellDirty)
                {
                    m_dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    // The name chosen in this row's association combo box is matched against frame
                    // names to find the frame it refers to.
                    string newAssociatedName = m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value.ToString();
                    if (newAssociatedName != CyFramesConstants.ASSOCIATED_FRAME_NONE)
                    {
                        //remove Length and Direction from associatd frame
                        for (int i = 0; i < m_dgv.Rows.Count; i++)
                        {
                            // The chosen unconditional frame gets locked length and direction
                            // cells, so they stay equal to those of the event-triggered frame it
                            // was matched by.
                            if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_NAME].Value.ToString() == newAssociatedName)
                            {
                                m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_LENGTH].ReadOnly = true; ;
                                m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_LENGTH].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                                m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DIRECTION].ReadOnly = true;
                                m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DIRECTION].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                                break;
                            }
                        }
                        // Removes the chosen name from every other row's list, so one
                        // unconditional frame serves at most one event-triggered frame.
                        // FindAndSetAllNotAssociatedFrames then unlocks and re-offers any frame
                        // freed by the previous choice.
                        AddRemoveAccociatedFrame(m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value.ToString());
                        FindAndSetAllNotAssociatedFrames();
                    }
                    else
                    {
                        //not associated frames
                        FindAndSetAllNotAssociatedFrames();
                    }
                }
            }
            //if frame length is changed
            if (m_dgv.CurrentCell.ColumnIndex == CyFramesConstants.GRID_COLUMN_LENGTH)
            {
                if (m_dgv.IsCurrentCellDirty)
                {
                    m_dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    // Only a length change on an event-triggered frame moves its association;
                    // other frame types take the else branch.
                    if (m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Value.ToString() == CyFramesConstants.FRAME_TYPE_ETSTAMP_STRING)
                    {
                        //change frame length for associated frames
                        string associatedFrameName = m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value.ToString();
                        // An associated event-triggered frame first falls back to none. Its new
                        // length is then copied to the associated unconditional frame, which keeps
                        // the pair's lengths equal. That assignment re-enters DgvCellValueChanged
                        // and is clamped to 1..8 there.
                        if (associatedFrameName != CyFramesConstants.ASSOCIATED_FRAME_NONE)
                        {
                            //set associationframe in this conditional cell
                            m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value = CyFramesConstants.ASSOCIATED_FRAME_NONE;
                            //change unconditional length
                            for (int i = 0; i < m_dgv.Rows.Count; i++)
                            {
                                if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_NAME].Value.ToString() == associatedFrameName)
                                {
                                    m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_LENGTH].Value = m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_LENGTH].Value;
                                }
                            }
                        }
                        //repopulate comboboxes
                        int comboBoxItemCount = (m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.Count;
                        // Cuts the list back to its first entry, the none item that FillComboboxes
                        // placed at index 0. With four items, RemoveAt(1) runs three times.
                        if (comboBoxItemCount > 1)
                        {
                            for (int i = 0; i < comboBoxItemCount - 1; i++)
                            {
                                (m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.RemoveAt(1);
                            }
                        }
                        // The previous association is added back before it is selected, so the
                        // cell value is always an entry of its own list.
                        // FindAndSetAllNotAssociatedFrames then adds the free frames whose length
                        // now matches.
                        if (associatedFrameName != CyFramesConstants.ASSOCIATED_FRAME_NONE)
                        {
                            (m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.Add(associatedFrameName);
                            m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value = associatedFrameName;
                        }
                        FindAndSetAllNotAssociatedFrames();
                        SetAssociatiotextColor(m_dgv.CurrentCell.RowIndex); 
                    }
                    else
                    {
                        // An unconditional frame whose length changed leaves the lists of
                        // event-triggered frames of another length, then is re-offered to those
                        // that match.
                        RemoveOldEventTrigFrameName(m_dgv.CurrentCell.RowIndex);
                        FindAndSetAllNotAssociatedFrames();
                    }
                }
            }
        }

        void DgvEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Key filtering applies to the name, Default ID, Length and Message ID columns.
            if (m_dgv.CurrentCell.ColumnIndex == CyFramesConstants.GRID_COLUMN_FRAME_NAME ||
                m_dgv.CurrentCell.ColumnIndex == CyFramesConstants.GRID_COLUMN_DEF_ID ||
                m_dgv.CurrentCell.ColumnIndex == CyFramesConstants.GRID_COLUMN_LENGTH ||
                m_dgv.CurrentCell.ColumnIndex == CyFramesConstants.GRID_COLUMN_MSG_ID)
            {
                // Without the flag, every editing session in these columns would add another copy
                // of the handler to the editing control.
                if (!EventKeyPressHookedUp)
                {
                    e.Control.KeyPress += new KeyPressEventHandler(OnCell_KeyPressName);
                    EventKeyPressHookedUp = true;
                }
            }
            else
            {
                // Removing a delegate that is not attached does nothing, so this runs even when
                // the flag is already false.
                e.Control.KeyPress -= new KeyPressEventHandler(OnCell_KeyPressName);
                EventKeyPressHookedUp = false;
            }
        }

        void OnCell_KeyPressName(object sender, KeyPressEventArgs e)
        {
            if (m_dgv.CurrentCell.ColumnIndex == CyFramesConstants.GRID_COLUMN_FRAME_NAME)
            {
                bool allowUserInput = false;
                // SelectionStart is the caret position. Digits are refused at position 0, so names
                // cannot start with one. Once the caret passes MAX_FRAME_NAME_LENGTH, every key
                // including backspace is swallowed.
                int curPos = ((TextBox)sender).SelectionStart;
                if ((char.IsLetter(e.KeyChar) || e.KeyChar == '_' || e.KeyChar == (char)Keys.Back) ||
                    (char.IsDigit(e.KeyChar) && curPos > 0))
                    allowUserInput = true;

                if (!allowUserInput || curPos > CyFramesConstants.MAX_FRAME_NAME_LENGTH)
                {
                    e.Handled = true;
                }

            }
            if (m_dgv.CurrentCell.ColumnIndex == CyFramesConstants.GRID_COLUMN_LENGTH)
            {
                bool allowUserInput = false;
                int curPos = ((TextBox)sender).SelectionStart;
                // Digits, '_' and backspace pass this check. The length column also falls into the
                // next block, which accepts only digits and backspace, so '_' is refused there.
                if ((e.KeyChar == '_' || e.KeyChar == (char)Keys.Back) ||
                    (char.IsDigit(e.KeyChar)))
                    allowUserInput = true;

                if (!allowUserInput || curPos > CyFramesConstants.MAX_FRAME_NAME_LENGTH)
                {
                    e.Handled = true;
                    return;
                }
            }
            if (m_dgv.CurrentCell.ColumnIndex == CyFramesConstants.GRID_COLUMN_DEF_ID ||
                m_dgv.CurrentCell.ColumnIndex == CyFramesConstants.GRID_COLUMN_LENGTH ||
                m_dgv.CurrentCell.ColumnIndex == CyFramesConstants.GRID_COLUMN_MSG_ID)
            {
                string allowInput = "";
                string selText = ((DataGridViewTextBoxEditingControl)m_dgv.EditingControl).SelectedText;
                // The text checked is the Default ID cell's text when that column is edited and
                // the Message ID cell's text otherwise. EditedFormattedValue gives the text
                // currently in the editor, not the committed value.
                string editCellVal = (m_dgv.CurrentCell.ColumnIndex == CyFramesConstants.GRID_COLUMN_DEF_ID) ? m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].EditedFormattedValue.ToString() :
                                                                                                                m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_MSG_ID].EditedFormattedValue.ToString();
                if (selText != "")
                {
                    // Removing the selected text approximates what remains once the key replaces
                    // the selection. Replace removes every occurrence: selecting "1" in "0x11"
                    // leaves "0x".
                    allowInput = editCellVal.Replace(selText, "");
                }
                else
                {
                    allowInput = editCellVal;
                }

                bool allowUserInput = false;
                int curPos = ((TextBox)sender).SelectionStart;
                // Digits and backspace are always allowed. The checks below can allow the x prefix
                // and hex letters.
                if (char.IsDigit(e.KeyChar) || e.KeyChar == (char)Keys.Back)
                {
                    allowUserInput = true;
                }

                if (allowInput.Length > 0)
                {
                    if (allowInput[0] == '0')
                    {
                        // 'x' or 'X' is allowed only when the remaining text is exactly "0".
                        // Typing it after "0" gives "0x", while in "05" or "0x" it is refused.
                        if (e.KeyChar == 'X' || e.KeyChar == 'x')
                        {
                            allowUserInput = true;
                            if (allowInput.Contains("X") || allowInput.Contains("x") || allowInput == "" || allowInput.Length != 1)
                            {
                                allowUserInput = false;
                            }
                        }
                        // Hex letters are accepted once a lowercase "0x" is present. The key is
                        // upper-cased and then must lie between '@' and 'G', which admits A to F
                        // in either case: 'b' becomes 'B' and passes.
                        if (allowInput.Contains("0x"))
                        {
                            char tmp = char.ToUpper(e.KeyChar);
                            if ((tmp > '@') && (tmp < 'G')) //tmp == 'A' || tmp == 'B' || tmp == 'C' || tmp == 'D' || tmp == 'E' || tmp == 'F' )
                            {
                                allowUserInput = true;
                            }

                        }
                    }
                }

                // The caret limit reuses MAX_FRAME_NAME_LENGTH for the ID and length columns as
                // well.
                if (!allowUserInput || curPos > CyFramesConstants.MAX_FRAME_NAME_LENGTH)
                {
                    e.Handled = true;
                }
            }
        }

        void DgvCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {

            // Normalizes committed values per column. Assigning a cell here raises this event
            // again for the same cell, so each path ends in a value that is left unchanged on
            // re-entry. For example, "x1A" becomes "0x1A", which re-enters and is parsed and
            // reformatted.
            switch (e.ColumnIndex)
            {
                case CyFramesConstants.GRID_COLUMN_FRAME_NAME:
                    if (m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
                    {
                        // A cleared name gets DEFAULT_FRAME_NAME rather than staying null, which
                        // later ToString calls on this column rely on.
                        m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = CyFramesConstants.DEFAULT_FRAME_NAME;
                    }
                    break;
                case CyFramesConstants.GRID_COLUMN_DEF_ID:
                    string maxMvalue = "";
                    int inputID = 0;
                    // A cleared cell or a bare "0x" prefix becomes the integer 0.
                    if (m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null || m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == "0x")
                    {
                        m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
                    }
                    else
                        if (m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().ToUpper().StartsWith("X"))
                        {
                            // Input starting with x gets the missing leading zero, and re-entry
                            // then handles it as hex.
                            m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "0" + m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }
                        else
                        {
                            if (!m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Contains("0x"))
                            {
                                int testVal = 0;
                                // Decimal text that parses to 0, or does not parse at all, is
                                // replaced by "0x00". Processing then continues below with that
                                // hex text.
                                Int32.TryParse(m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out testVal);
                                if (testVal == 0)
                                {
                                    m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "0x00";
                                }
                            }

                            if (m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Contains("0x"))
                            {
                                // Convert.ToInt16 with base 16 accepts the 0x prefix, so "0x1A"
                                // gives 26.
                                inputID = Convert.ToInt16(m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), 16);
                                maxMvalue = "0x" + string.Format("{0:x}", 0x3B);
                            }
                            else
                            {
                                inputID = Convert.ToInt16(m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString());
                                maxMvalue = 0x3B.ToString();
                            }

                            // With the 0x3B limit, "0x40" (64) is replaced by "0x3b" and decimal
                            // "70" by "59". Values within range are rewritten through
                            // CyDgvRun.ConvertByteToHexFormat when hex and stored as int when
                            // decimal.
                            if (inputID > _maxMvalueForDefaultID)
                            {
                                m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = maxMvalue;
                            }
                            else
                            {
                                if (m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Contains("0x"))
                                {
                                    m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = CyDgvRun.ConvertByteToHexFormat(inputID);
                                }
                                else
                                    m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = inputID;
                            }
                        }

                    break;
                // Message IDs follow the same steps with a 16-bit range and "0x0000" as the zero
                // form.
                case CyFramesConstants.GRID_COLUMN_MSG_ID:
                    if (m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null || m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == "0x")
                    {
                        m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
                    }
                    else
                        if (m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().ToUpper().StartsWith("X"))
                        {
                            m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "0" + m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }
                        else
                        {
                            if (!m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Contains("0x"))
                            {
                                int testVal = 0;
                                Int32.TryParse(m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out testVal);
                                if (testVal == 0)
                                {
                                    m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "0x0000";
                                }
                            }
                            if (m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Contains("0x"))
                            {
                                inputID = Convert.ToInt32(m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), 16);
                                maxMvalue = "0x" + string.Format("{0:x}", 0xFFFF);
                            }
                            else
                            {
                                inputID = Convert.ToInt32(m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString());
                                maxMvalue = 0xFFFF.ToString();
                            }

                            // Decimal 70000 becomes "65535", and "0x1FFFF" (131071) becomes
                            // "0xffff".
                            if (inputID > 0xFFFF)
                            {
                                m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = maxMvalue;
                            }
                            else
                            {
                                if (m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Contains("0x"))
                                {
                                    m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = CyDgvRun.ConvertIntToHexFormat(inputID);
                                }
                                else
                                    m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = inputID;
                            }
                        }

                    break;
                case CyFramesConstants.GRID_COLUMN_LENGTH:
                    if (m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
                    {
                        // A cleared length becomes 1.
                        m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 1;
                    }
                    else
                    {
                        // Lengths are clamped to 1..8 and stored back as text, so "9" becomes "8"
                        // and "0" becomes "1"; values already in range are kept as entered.
                        inputID = Convert.ToInt16(m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
                        if (inputID < 0x01)
                        {
                            inputID = 1;
                            m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = inputID.ToString();
                        }
                        else if (inputID > 8)
                        {
                            inputID = 8;
                            m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = inputID.ToString();
                        }
                    }
                    break;
            }
            if (e.ColumnIndex == CyFramesConstants.GRID_COLUMN_FRAME_NAME)
            {
                // After a name edit, duplicates and name syntax are checked over the whole column,
                // and offending cells are colored.
                _thereAreDuplicatedFramesNames = CyDgvRun.ValidateColumnOnDuplicCells(e.ColumnIndex, true, CyFramesConstants.INVALID_CELL_COLOR);
                CheckFrameNames();
            }
            if (e.ColumnIndex == CyFramesConstants.GRID_COLUMN_DEF_ID || e.ColumnIndex == CyFramesConstants.GRID_COLUMN_MSG_ID)
            {
                // Either ID column is re-checked only when that column was edited.
                _thereAreDuplicatedFramesIDs = ValidateFrameIDs(e.ColumnIndex);
            }
        }

        /// <summary>
        /// Maps each ID to the first row holding it. A repeat colors both that first row and the
        /// current one as invalid, and the method returns true. Example: IDs 0x10, 0x11, 0x10 mark
        /// rows 0 and 2. Other cells are repainted, which clears earlier marks. Text containing
        /// "0x" is read as hex and anything else as decimal.
        /// </summary>
        public bool ValidateFrameIDs(int iColumnIndex)
        {
            bool thereAreDuplicatedIDs = false;
            int frameID = 0;
            Dictionary<int, int> dicT = new Dictionary<int, int>();
            for (int i = 0; i < m_dgv.Rows.Count; i++)
            {
                    if (m_dgv.Rows[i].Cells[iColumnIndex].Value.ToString().Contains("0x"))
                        frameID = Convert.ToInt32(m_dgv.Rows[i].Cells[iColumnIndex].Value.ToString(), 16);
                    else
                        frameID = Convert.ToInt32(m_dgv.Rows[i].Cells[iColumnIndex].Value);
                if (dicT.ContainsKey(frameID))
                {
                    m_dgv.Rows[dicT[frameID]].Cells[iColumnIndex].Style.BackColor = CyFramesConstants.INVALID_CELL_COLOR;
                    m_dgv.Rows[i].Cells[iColumnIndex].Style.BackColor = CyFramesConstants.INVALID_CELL_COLOR;
                    thereAreDuplicatedIDs = true;
                }
                else
                {
                    // Non-duplicate cells show the read-only color under J2602 compliance unless
                    // the stored NAD is 110 or 111, matching the locks SetDGVJ2602Compliance
                    // applies.
                    if (_J2602Compliance && _initNAD != 110 && _initNAD != 111)
                        m_dgv.Rows[i].Cells[iColumnIndex].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                    else
                        m_dgv.Rows[i].Cells[iColumnIndex].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                    dicT.Add(frameID, i);
                }
            }
            return thereAreDuplicatedIDs;
        }

        private void DGV_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.ColumnIndex == CyFramesConstants.GRID_COLUMN_FRAME_NAME)
            {
                // Keeps the name as it was before editing, so DGV_CellEndEdit can replace it in
                // the association lists.
                _frameNameBeforRename = m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
            }
            else if (e.ColumnIndex == CyFramesConstants.GRID_COLUMN_ASSOCIATION)
            {
                // A count of 1 means only the none entry is offered. The user is warned, but
                // editing still goes ahead.
                if ((m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.Count == 1)
                {
                    MessageBox.Show(LIN_v5_0.Properties.Resources.WRG_MSG_ASSOCIATED_LIST_EMPTY, "Warning",
                                                MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
                // Associations are matched by name text, so duplicate names would make a choice
                // ambiguous. The edit is cancelled until the names are unique.
                _thereAreDuplicatedFramesNames = CyDgvRun.ValidateColumnOnDuplicCells(CyFramesConstants.GRID_COLUMN_FRAME_NAME, true, CyFramesConstants.INVALID_CELL_COLOR);
                if (_thereAreDuplicatedFramesNames)
                {
                    MessageBox.Show(LIN_v5_0.Properties.Resources.WRG_MSG_DUBLICATED_FRAME_NAMES, "Warning",
                                                            MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    e.Cancel = true;
                }
                else
                {
                    // Invalid name syntax only triggers a warning and does not cancel the edit.
                    if (!CheckFrameNames())
                    {
                        MessageBox.Show(LIN_v5_0.Properties.Resources.WRG_MSG_WRONG_FRAME_NAMES, "Warning",
                                                                MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    }
                }
            }
            else if (e.ColumnIndex == CyFramesConstants.GRID_COLUMN_DEF_ID)
            {
                _defaultIDValueBeforeChange = m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
            }
        }

        private void DGV_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == CyFramesConstants.GRID_COLUMN_FRAME_NAME)
            {
                string frameNameAfterRename = m_dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                // Only a real rename is propagated. Ending an edit without changes leaves the
                // association lists as they are.
                if (frameNameAfterRename != _frameNameBeforRename)
                {
                    RenameOldFrameName(_frameNameBeforRename, frameNameAfterRename);
                }
            }
        }

        /// <summary>
        /// Fills the fixed combo-box items. The none entry must stay at index 0 of the association
        /// column, because other methods treat a count of 1 as an empty list and trim lists with
        /// RemoveAt(1).
        /// </summary>
        void FillComboboxes()
        {
            DataGridViewComboBoxColumn comboboxCell = (DataGridViewComboBoxColumn)m_dgv.Columns[CyFramesConstants.GRID_COLUMN_DIRECTION];
            comboboxCell.Items.Clear();
            ((DataGridViewComboBoxColumn)m_dgv.Columns[CyFramesConstants.GRID_COLUMN_DIRECTION]).Items.Add(CyFramesConstants.PUBLISH_FRAME_TYPE);
            ((DataGridViewComboBoxColumn)m_dgv.Columns[CyFramesConstants.GRID_COLUMN_DIRECTION]).Items.Add(CyFramesConstants.SUBSCRIBE_FRAME_TYPE);

            comboboxCell = (DataGridViewComboBoxColumn)m_dgv.Columns[CyFramesConstants.GRID_COLUMN_FRAME_TYPE];
            comboboxCell.Items.Clear();
            ((DataGridViewComboBoxColumn)m_dgv.Columns[CyFramesConstants.GRID_COLUMN_FRAME_TYPE]).Items.Add(CyFramesConstants.FRAME_TYPE_RAWJ5_STRING);
            ((DataGridViewComboBoxColumn)m_dgv.Columns[CyFramesConstants.GRID_COLUMN_FRAME_TYPE]).Items.Add(CyFramesConstants.FRAME_TYPE_ETSTAMP_STRING);

            ((DataGridViewComboBoxColumn)m_dgv.Columns[CyFramesConstants.GRID_COLUMN_ASSOCIATION]).Items.Add(CyFramesConstants.ASSOCIATED_FRAME_NONE);
        }

        /// <summary>
        /// Offers an unconditional frame's name to each event-triggered row that does not list it
        /// yet and has the same length and direction, compared as text. Example: frame "F1" with
        /// length 4 and publish direction is added to an event-triggered row with length "4" and
        /// publish, but not to one with length "2".
        /// </summary>
        void AddNewEventTrigFrameName(int rowNumber)
        {
            string frameName = m_dgv.Rows[rowNumber].Cells[CyFramesConstants.GRID_COLUMN_FRAME_NAME].Value.ToString();
            string frameLength = m_dgv.Rows[rowNumber].Cells[CyFramesConstants.GRID_COLUMN_LENGTH].Value.ToString();
            string frameDirection = m_dgv.Rows[rowNumber].Cells[CyFramesConstants.GRID_COLUMN_DIRECTION].Value.ToString();

            for (int i = 0; i < m_dgv.Rows.Count; i++)
            {
                if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Value.ToString() == CyFramesConstants.FRAME_TYPE_ETSTAMP_STRING)
                {
                    // The Contains check keeps a name from appearing twice in one list.
                    if (!(m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.Contains(frameName))
                    {
                        if ((m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_LENGTH].Value.ToString() == frameLength) &&
                            (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DIRECTION].Value.ToString() == frameDirection))
                        {
                            (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.Add(frameName);
                            (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Style.ForeColor = CyFramesConstants.CELL_TEXT_COLOR_BLACK;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Withdraws a frame's name from event-triggered lists that no longer fit it. The name is
        /// removed when the direction differs, the length differs (compared as numbers), or the
        /// frame itself is now event-triggered. Lists that still fit keep the name. It does not add
        /// names; FindAndSetAllNotAssociatedFrames does that.
        /// </summary>
        public void RemoveOldEventTrigFrameName(int rowIndex)
        {
            string frameName = m_dgv.Rows[rowIndex].Cells[CyFramesConstants.GRID_COLUMN_FRAME_NAME].Value.ToString();
            int frameLength = Convert.ToInt16(m_dgv.Rows[rowIndex].Cells[CyFramesConstants.GRID_COLUMN_LENGTH].Value);
            string frameDirection = m_dgv.Rows[rowIndex].Cells[CyFramesConstants.GRID_COLUMN_DIRECTION].Value.ToString();
            string frameType = m_dgv.Rows[rowIndex].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Value.ToString();

            for (int i = 0; i < m_dgv.Rows.Count; i++)
            {
                if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Value.ToString() == CyFramesConstants.FRAME_TYPE_ETSTAMP_STRING)
                {
                    if ((m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.Contains(frameName))
                    {
                        //check direction
                        if (frameDirection != m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DIRECTION].Value.ToString())
                        {
                            (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.Remove(frameName);
                        }
                        //check length
                        else if (frameLength != Convert.ToInt16(m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_LENGTH].Value))
                        {
                            (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.Remove(frameName);
                        }
                        //check type
                        else if (frameType == CyFramesConstants.FRAME_TYPE_ETSTAMP_STRING)
                        {
                            (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.Remove(frameName);
                        }
                        // Each row that listed the name has its text color refreshed, turning red
                        // when only none remains.
                        SetAssociatiotextColor(i);
                    }
                }
            }
        }

        /// <summary>
        /// Used after an association is chosen. None needs only a refresh, and a real name is
        /// withdrawn from every other list.
        /// </summary>
        void AddRemoveAccociatedFrame(string accociatedName)
        {
            if (accociatedName == CyFramesConstants.ASSOCIATED_FRAME_NONE)
            {
                FindAndSetAllNotAssociatedFrames();
            }
            else
            {
                for (int i = 0; i < m_dgv.Rows.Count; i++)
                {
                    // The row that selected the name keeps it. Every other row loses it, including
                    // rows whose lists never held it, where nothing is removed.
                    if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value.ToString() != accociatedName)
                    {
                        (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.Remove(accociatedName);
                    }
                }
            }
        }

        /// <summary>
        /// Re-offers free unconditional frames. Each publishing unconditional frame that no row has
        /// selected as its association gets its length and direction unlocked and is added to
        /// matching event-triggered lists. Subscribed unconditional frames are never offered here,
        /// and nothing is removed or locked.
        /// </summary>
        public void FindAndSetAllNotAssociatedFrames()
        {
            string accociatedFrameName = "";
            bool fillLenAndDir = true;
            for (int i = 0; i < m_dgv.Rows.Count; i++)
            {
                if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Value.ToString() == CyFramesConstants.FRAME_TYPE_RAWJ5_STRING)
                {
                    if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DIRECTION].Value.ToString() == CyFramesConstants.PUBLISH_FRAME_TYPE)
                    {
                        fillLenAndDir = true;
                        accociatedFrameName = m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_NAME].Value.ToString();
                        for (int j = 0; j < m_dgv.Rows.Count; j++)
                        {
                            // The whole grid is scanned for a row that selected this frame; any
                            // match keeps the frame locked.
                            if (accociatedFrameName == m_dgv.Rows[j].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value.ToString())
                            {
                                fillLenAndDir = false;
                            }
                        }
                        if (fillLenAndDir)
                        {
                            m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_LENGTH].ReadOnly = false;
                            m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_LENGTH].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                            m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DIRECTION].ReadOnly = false;
                            m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DIRECTION].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                            AddNewEventTrigFrameName(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the names of event-triggered frames whose association is none, joined with ", ".
        /// It also sets or clears each row's association ErrorText, so the grid flags those cells.
        /// Because CheckFramesSettings calls it, taking an ID snapshot refreshes these error marks
        /// too.
        /// </summary>
        public string GetAllNotAssociatedFrames()
        {
            string srting = "";
            for (int i = 0; i < m_dgv.Rows.Count; i++)
            {
                if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Value.ToString() == CyFramesConstants.FRAME_TYPE_ETSTAMP_STRING)
                {
                    if (srting != "")
                    {
                        srting += ", ";
                    }
                    if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value.ToString() == CyFramesConstants.ASSOCIATED_FRAME_NONE)
                    {
                        srting += m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_NAME].Value.ToString();
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].ErrorText = "This frame is not associated. Please associate or remove it from Frames list";
                    }
                    else
                    {
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].ErrorText = string.Empty;
                    }
                }
                else
                {
                    m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].ErrorText = string.Empty;
                }
            }
            return srting;
        }

        /// <summary>
        /// Replaces oldName by newName in every association list, keeping its position in the list.
        /// Rows that had oldName selected end up with newName selected.
        /// </summary>
        void RenameOldFrameName(string oldName, string newName)
        {
            int indexItem = 0;
            for (int i = 0; i < m_dgv.Rows.Count; i++)
            {
                if (!((m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.Contains(oldName)))
                {
                    continue;
                }
                else
                {
                    // The selection first falls back to none, then the item is replaced and
                    // selected again. That way the cell value never names an entry missing from
                    // its own list.
                    if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value.ToString() == oldName)
                    {
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value = CyFramesConstants.ASSOCIATED_FRAME_NONE;
                        indexItem = (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.IndexOf(oldName);
                        (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items[indexItem] = newName;
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value = newName;
                    }
                    else
                    {
                        indexItem = (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.IndexOf(oldName);
                        (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items[indexItem] = newName;
                    }
                }
            }
        }

        public int RemoveFrameFromList()
        {
            // Works on the row of the current cell, so the caller must make the frame to delete
            // current first.
            string selectedFrameName = m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_FRAME_NAME].Value.ToString();
            //unconditional
            if (m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Value.ToString() == CyFramesConstants.FRAME_TYPE_RAWJ5_STRING)
            {
                // Only an unconditional frame can be an association target, so only then are
                // references to it cleared and its name withdrawn from all lists.
                for (int i = 0; i < m_dgv.Rows.Count; i++)
                {
                    if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value.ToString() == selectedFrameName)
                    {
                        //change comboboxes#
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value = CyFramesConstants.ASSOCIATED_FRAME_NONE;
                        (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.Remove(selectedFrameName);
                    }
                    else if ((m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.Contains(selectedFrameName))
                    {
                        (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.Remove(selectedFrameName);
                    }
                }
            }

            //remove signals without frames
            for (int i = 0; i < _signals.Length; i++)
            {
                // Signals of the removed frame are detached. Locked signals also get the
                // J2602_STATUS attribute, so they stay exempt from the duplicate check done when a
                // frame becomes subscribed. The Default ID is read from the row, so this runs
                // before the row is removed.
                if (_signals[i].m_frameID == ConvertDefMsgIDFromObjectToInt(m_dgv.Rows[m_dgv.CurrentCell.RowIndex].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value))
                {
                    if (_signals[i].m_locked)
                    {
                        _signals[i].m_attribute = CySignalAttribute.J2602_STATUS;
                    }
                    _signals[i].m_frameID = -1;
                }
            }

            m_dgv.Rows.RemoveAt(m_dgv.CurrentCell.RowIndex);
            // Removing a row can free unconditional frames or change the lists, so free frames are
            // unlocked and re-offered.
            FindAndSetAllNotAssociatedFrames();
            // Returns the index of the row that the grid makes current after the removal.
            return m_dgv.CurrentCell.RowIndex;
        }

        public void SetDGVJ2602Compliance(int NADValue, bool J2602ComplianceEnabled)
        {
            _J2602Compliance = J2602ComplianceEnabled;
            if (_J2602Compliance)
            {
                // Sorting first makes the row positions used for renumbering match the final
                // order.
                SortJ2602BroadcastFrames();
            }
            // Under compliance with a NAD other than 110 or 111, the Default ID limit rises to
            // 0xFFFF. Rows whose Default ID lies below J2602_BROADCAST_FIRST_ID get locked ID
            // cells and an ID derived from the NAD. Rows in the broadcast range keep their IDs.
            if (_J2602Compliance && NADValue != 110 && NADValue != 111)
            {
                _maxMvalueForDefaultID = 0xFFFF;
                int newDefMsgID = 0;
                for (int i = 0; i < m_dgv.Rows.Count; i++)
                {
                    if (CyFramesConstants.J2602_BROADCAST_FIRST_ID >
                        (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString().Contains("0x") ?
                         Convert.ToInt32(m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString(), 16) :
                         Convert.ToInt32(m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value)))
                    {
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_MSG_ID].ReadOnly = _J2602Compliance;
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].ReadOnly = _J2602Compliance;
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_MSG_ID].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_MSG_ID].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;

                        // The low four bits of the NAD times four, plus the row position. For NAD
                        // 0x25 and row 1: 5 << 2 = 20, plus 1 gives 21, written as "0x15" in both
                        // ID columns.
                        newDefMsgID = ((NADValue & 0xF) << 0x2) + i;
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value = "0x" + String.Format("{0:X}", newDefMsgID);
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_MSG_ID].Value = "0x" + String.Format("{0:X}", newDefMsgID);
                    }
                }
            }
            else
            {
                // Otherwise both ID columns become editable at column level again with the default
                // color, and Default IDs above 0x3B are clamped to "0x3B".
                _maxMvalueForDefaultID = 0x3B;
                int IDval = 0;
                for (int i = 0; i < m_dgv.Rows.Count; i++)
                {
                    m_dgv.Columns[CyFramesConstants.GRID_COLUMN_DEF_ID].ReadOnly = false;
                    m_dgv.Columns[CyFramesConstants.GRID_COLUMN_MSG_ID].ReadOnly = false;
                    m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_MSG_ID].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                    m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                    // The text is parsed as hex whether or not it carries the prefix, so a plain
                    // "20" is read as 0x20 = 32.
                    IDval = Convert.ToInt32(m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString(),16);
                    if (IDval > 0x3B)
                    {
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value = "0x" + String.Format("{0:X}", 0x3B);
                    }
                }
            }
        }

        public void AddNewFrame(object[] frameParams, int NADValue)
        {
            int newDefMsgID = 0;
            // frameParams holds one value per grid column, indexed by the same column constants as
            // the cells.
            string associatedName = frameParams[CyFramesConstants.GRID_COLUMN_ASSOCIATION].ToString();
            string frameType = frameParams[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].ToString();

            //Event-Triggered frame
            if (frameType == CyFramesConstants.FRAME_TYPE_ETSTAMP_STRING && associatedName != CyFramesConstants.ASSOCIATED_FRAME_NONE)
            {
                //create
                frameParams[CyFramesConstants.GRID_COLUMN_ASSOCIATION] = CyFramesConstants.ASSOCIATED_FRAME_NONE;
                // The row is added with none selected, and only then is the wanted association put
                // into that row's own list and selected. This keeps the cell value inside its
                // list.
                m_dgv.Rows.Add(frameParams);
                (m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.Add(associatedName);
                m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value = associatedName;
            }
            else
            {
                m_dgv.Rows.Add(frameParams);
                // Frames that are not associated event-triggered frames get a locked association
                // cell.
                m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].ReadOnly = true;
                m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
            }
            // The create-number cell is never user-editable.
            m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_CREATE_NUMBER].ReadOnly = true;
            if (_J2602Compliance)
            {
                // A snapshot keyed by current positions is taken, broadcast-range frames are
                // sorted to the end, and signals are then remapped through each row's Tag.
                SaveOldDefaultIDValues();
                SortJ2602BroadcastFrames();
                ReassignDefaultIDValues();
            }
            if (_J2602Compliance && (NADValue != 110 && NADValue != 111))
            {
                // The ID comes from the last row's position after sorting. With NAD 0x25 and three
                // rows: 20 + 2 = 22, written as "0x16". A last row whose ID lies in the broadcast
                // range keeps its ID, but its cells are still locked below.
                newDefMsgID = ((NADValue & 0xF) << 0x2) + m_dgv.Rows.Count - 1;
                if (CyFramesConstants.J2602_BROADCAST_FIRST_ID >
                    (m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString().Contains("0x") ?
                     Convert.ToInt32(m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString(), 16) :
                     Convert.ToInt32(m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value)))
                {
                    m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value = "0x" + String.Format("{0:X}", newDefMsgID);
                    m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_MSG_ID].Value = "0x" + String.Format("{0:X}", newDefMsgID);
                }
                m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_MSG_ID].ReadOnly = _J2602Compliance;
                m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].ReadOnly = _J2602Compliance;
                m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_MSG_ID].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].ReadOnly = _J2602Compliance;
                m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
            }
            else if (_J2602Compliance && (NADValue == 110 || NADValue == 111))
            {
                // NADs 110 and 111 keep their IDs editable; only the frame type is locked.
                m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].ReadOnly = _J2602Compliance;
                m_dgv.Rows[m_dgv.Rows.Count - 1].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
            }
            // Duplicate names are marked immediately, so a copied frame shows up at once.
            _thereAreDuplicatedFramesNames = CyDgvRun.ValidateColumnOnDuplicCells(CyFramesConstants.GRID_COLUMN_FRAME_NAME, true, CyFramesConstants.INVALID_CELL_COLOR);
        }

        /// <summary>
        /// For each ID from J2602_BROADCAST_FIRST_ID up to 0x3B, in ascending order, the first row
        /// holding that ID is handed to CyDgvRun.MoveRow with the last row index as target. Rows
        /// with the same ID after that first one are not moved.
        /// </summary>
        public void SortJ2602BroadcastFrames()
        {
            //sort broadcast frames
            for (int iDefMsgID = CyFramesConstants.J2602_BROADCAST_FIRST_ID; iDefMsgID <= 0x3B; iDefMsgID++)
            {
                for (int y = 0; y < m_dgv.Rows.Count; y++)
                {
                    if (iDefMsgID ==
                        (m_dgv.Rows[y].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString().Contains("0x") ?
                        Convert.ToInt32(m_dgv.Rows[y].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString(), 16) :
                        Convert.ToInt32(m_dgv.Rows[y].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value)))
                    {
                        CyDgvRun.MoveRow(y, m_dgv.Rows.Count - 1, false);
                        break;
                    }
                }
            }
            // The first column is renumbered 0..n-1 so it matches the new row order.
            for (int i = 0; i < m_dgv.Rows.Count; i++)
            {
                m_dgv.Rows[i].Cells[0].Value = i;
            }
        }

        /// <summary>
        /// Renumbers the IDs of non-broadcast frames after the NAD or row order changed. Signals
        /// follow through ReassignDefaultIDValues. The second snapshot makes the next remap start
        /// from the new IDs, so signals are not moved twice. Example: NAD 3 gives rows 0 and 1 the
        /// IDs 0xC and 0xD.
        /// </summary>
        public void RecalculateIDValuesForJ2602Compliance(int NADValue)
        {
            if (_J2602Compliance)
            {
                SortJ2602BroadcastFrames();
            }
            if (_J2602Compliance && NADValue != 110 && NADValue != 111)
            {
                int newDefMsgID = 0;
                SaveOldDefaultIDValues();
                for (int i = 0; i < m_dgv.Rows.Count; i++)
                {
                    newDefMsgID = ((NADValue & 0xF) << 0x2) + i;
                    if (CyFramesConstants.J2602_BROADCAST_FIRST_ID >
                        (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString().Contains("0x") ?
                         Convert.ToInt32(m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString(), 16) :
                         Convert.ToInt32(m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value)))
                    {
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value = "0x" + String.Format("{0:X}", newDefMsgID);
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_MSG_ID].Value = "0x" + String.Format("{0:X}", newDefMsgID);
                    }
                }
                ReassignDefaultIDValues();
                SaveOldDefaultIDValues();
            }
        }

        public void SetAllCellStyles(bool J2602Compliance)
        {
            for (int i = 0; i < m_dgv.Rows.Count; i++)
            {
                // Uses | rather than ||, so the direction cell is read even when compliance alone
                // decides. Subscribed frames, and every frame under compliance, get locked type
                // and association cells.
                if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DIRECTION].Value.ToString() == CyFramesConstants.SUBSCRIBE_FRAME_TYPE | J2602Compliance)
                {
                    m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].ReadOnly = true;
                    m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                    m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].ReadOnly = true;
                    m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                }
                // Runs inside the loop, so the column's visibility changes only when the grid has
                // at least one row.
                m_dgv.Columns[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Visible = !J2602Compliance;

                // For each chosen association, the named frame's length and direction are locked,
                // as after an association edit.
                if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value.ToString() != CyFramesConstants.ASSOCIATED_FRAME_NONE)
                {
                    string associatedFrameName = m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Value.ToString();
                    if (associatedFrameName != CyFramesConstants.ASSOCIATED_FRAME_NONE)
                    {
                        //remove Length and Direction from associatd frame
                        for (int k = 0; k < m_dgv.Rows.Count; k++)
                        {
                            if (m_dgv.Rows[k].Cells[CyFramesConstants.GRID_COLUMN_FRAME_NAME].Value.ToString() == associatedFrameName)
                            {
                                m_dgv.Rows[k].Cells[CyFramesConstants.GRID_COLUMN_LENGTH].ReadOnly = true; ;
                                m_dgv.Rows[k].Cells[CyFramesConstants.GRID_COLUMN_LENGTH].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                                m_dgv.Rows[k].Cells[CyFramesConstants.GRID_COLUMN_DIRECTION].ReadOnly = true;
                                m_dgv.Rows[k].Cells[CyFramesConstants.GRID_COLUMN_DIRECTION].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                                break;
                            }
                        }
                    }
                }
            }
            // Unlocks and re-offers every unconditional frame that no row selected.
            FindAndSetAllNotAssociatedFrames();
        }

        /// <summary>
        /// Returns the names of all event-triggered frames joined with ", ".
        /// </summary>
        public string GetAllETFrameNames()
        {
            string frameList = string.Empty;
            for (int i = 0; i < m_dgv.Rows.Count; i++)
            {
                if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Value.ToString() == CyFramesConstants.FRAME_TYPE_ETSTAMP_STRING)
                {
                    frameList += m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_NAME].Value.ToString() + ", ";
                }
            }
            if (frameList != string.Empty)
            {
                // Cuts the string at the last comma, so "A, B, " becomes "A, B".
                int lastIndx = frameList.LastIndexOf(",");
                frameList = frameList.Remove(lastIndx);
            }
            return frameList;
        }

        public void SetJ2602ComplianceForETFrames(bool ET_J2602Compliance)
        {
            bool ETFramesRemoved = false;
            for (int i = 0; i < m_dgv.Rows.Count; i++)
            {
                // Enabling removes every event-triggered frame and locks all type cells. Disabling
                // unlocks the type cell of each publishing frame.
                if (ET_J2602Compliance)
                {
                    // A loop instead of an if, because removing row i shifts the next row into
                    // index i, which must be checked as well. Reaching the row count returns at
                    // once and skips the renumbering and column visibility below.
                    while (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Value.ToString() == CyFramesConstants.FRAME_TYPE_ETSTAMP_STRING)
                    {
                        // Marks the row's type cell as selected before calling
                        // RemoveFrameFromList.
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Selected = true;
                        RemoveFrameFromList();
                        ETFramesRemoved = true;
                        if (i == m_dgv.Rows.Count)
                            return;
                    }
                    m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].ReadOnly = true;
                    m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                }
                else
                {
                    if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DIRECTION].Value.ToString() == CyFramesConstants.PUBLISH_FRAME_TYPE)
                    {
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].ReadOnly = false;
                        m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_FRAME_TYPE].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                    };
                }
            }

            if (ETFramesRemoved)
            {
                // After removals, the first column is renumbered so it stays 0..n-1.
                for (int i = 0; i < m_dgv.Rows.Count; i++)
                {
                    m_dgv.Rows[i].Cells[0].Value = i;
                }
            }
            if (ET_J2602Compliance)
                m_dgv.Columns[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Visible = false;
            else
                m_dgv.Columns[CyFramesConstants.GRID_COLUMN_ASSOCIATION].Visible = true;
        }

        //called before writing component parameters
        public void EndEditCell()
        {
            // Commits the editor's text before the handler below is run for the current cell.
            m_dgv.EndEdit();
            if (m_dgv.CurrentCell != null)
            {
                DataGridViewCellEventArgs eArg = new DataGridViewCellEventArgs(m_dgv.CurrentCell.ColumnIndex, m_dgv.CurrentCell.RowIndex);
                // Runs the end-edit handler for the current cell so a pending rename reaches the
                // association lists. If the grid already ran it, the old name is gone from every
                // list and the repeat changes nothing.
                DGV_CellEndEdit(null, eArg);
            }
        }

        /// <summary>
        /// Records each row's current position in its Tag and maps that position to its Default ID.
        /// ReassignDefaultIDValues can then find a row's former ID after sorting or renumbering.
        /// </summary>
        private void SaveOldDefaultIDValues()
        {
            string warningMsg;
            // While frame settings are invalid, no snapshot is taken and the previous one stays in
            // effect.
            if (!CheckFramesSettings(out warningMsg))
                return;
            _oldDefaultIDDic = new Dictionary<int, int>();
            Int32 iDefMsgID = 0;
            for (int i = 0; i < m_dgv.Rows.Count; i++)
            {
                m_dgv.Rows[i].Tag = i;
                // Text starting with "0x" is read as hex and anything else as decimal.
                if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString().StartsWith("0x"))
                {
                    iDefMsgID = Convert.ToInt32(m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString(), 16);
                }
                else
                {
                    iDefMsgID = Convert.ToInt32(m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString());
                }
                _oldDefaultIDDic.Add(i, iDefMsgID);
            }
        }

        /// <summary>
        /// Moves signals from each row's former Default ID to its current one. Rows without a Tag,
        /// or with a Tag missing from the snapshot, are skipped.
        /// </summary>
        private void ReassignDefaultIDValues()
        {
            int i = 0;
            int oldDefID = 0;
            int newDefID = 0;
            // All moves are collected before any is applied. If two rows swap IDs 4 and 5,
            // applying moves at once would send the signals of 4 to 5 and then back to 4.
            Dictionary<int, int> _changedSignals = new Dictionary<int, int>();
            for (i = 0; i < m_dgv.Rows.Count; i++)
            {
                if (m_dgv.Rows[i].Tag != null)
                {
                    int oldTag = (int)m_dgv.Rows[i].Tag;
                    if (_oldDefaultIDDic.ContainsKey(oldTag))
                    {
                        oldDefID = _oldDefaultIDDic[oldTag];
                        if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString().StartsWith("0x"))
                        {
                            newDefID = Convert.ToInt32(m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString(), 16);
                        }
                        else
                        {
                            newDefID = Convert.ToInt32(m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString());
                        }
                        if (newDefID != oldDefID)
                        {
                            // Every signal still on the row's former ID is recorded with its new
                            // target.
                            for (int y = 0; y < _signals.Length; y++)
                            {
                                if (_signals[y].m_frameID == oldDefID)
                                {
                                    if (m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString().StartsWith("0x"))
                                    {
                                        _changedSignals.Add(y, Convert.ToInt32(m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString(), 16));
                                    }
                                    else
                                    {
                                        _changedSignals.Add(y, Convert.ToInt32(m_dgv.Rows[i].Cells[CyFramesConstants.GRID_COLUMN_DEF_ID].Value.ToString()));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The collected moves are applied in one pass after all rows were scanned.
            for (i = 0; i < _signals.Length; i++)
            {
                if (_changedSignals.ContainsKey(i))
                {
                    _signals[i].m_frameID = _changedSignals[i];
                }
            }
        }

        /// <summary>
        /// Converts a Default ID cell value to an int: "0x1A" gives 26 and "26" gives 26.
        /// </summary>
        private static int ConvertDefMsgIDFromObjectToInt(object defaultMsgIDcellValue)
        {
            if (defaultMsgIDcellValue.ToString().StartsWith("0x"))
            {
                return Convert.ToInt32(defaultMsgIDcellValue.ToString(), 16);
            }
            else
            {
                return Convert.ToInt32(defaultMsgIDcellValue.ToString());
            }
        }

        /// <summary>
        /// Colors the association text red when the list holds only the none entry, and black
        /// otherwise.
        /// </summary>
        void SetAssociatiotextColor(int rowIndex)
        {
            if ((m_dgv.Rows[rowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Items.Count == 1)
            {
                (m_dgv.Rows[rowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Style.ForeColor = CyFramesConstants.CELL_TEXT_COLOR_RED;
            }
            else
            {
                (m_dgv.Rows[rowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Style.ForeColor = CyFramesConstants.CELL_TEXT_COLOR_BLACK;
            }
        }

        /// <summary>
        /// Sets the association text color to the given color regardless of the list size.
        /// </summary>
        void SetAssociatiotextColor(int rowIndex, Color textColor)
        {
            (m_dgv.Rows[rowIndex].Cells[CyFramesConstants.GRID_COLUMN_ASSOCIATION] as DataGridViewComboBoxCell).Style.ForeColor = textColor;
        }

        /// <summary>
        /// Checks every name with CySignalNameValidator.ValidateName and colors failing cells,
        /// including their selection color. Cells of valid names are not recolored here.
        /// </summary>
        public bool CheckFrameNames()
        {
            bool areFrameNamesOk = true;
            for (int z = 0; z < m_dgv.Rows.Count; z++)
            {
                if (!CySignalNameValidator.ValidateName(m_dgv.Rows[z].Cells[CyFramesConstants.GRID_COLUMN_FRAME_NAME].Value.ToString()))
                {
                    m_dgv.Rows[z].Cells[CyFramesConstants.GRID_COLUMN_FRAME_NAME].Style.BackColor = CyFramesConstants.FRAME_NAME_TEXT_ERR_COLOR;
                    m_dgv.Rows[z].Cells[CyFramesConstants.GRID_COLUMN_FRAME_NAME].Style.SelectionBackColor = CyFramesConstants.FRAME_NAME_TEXT_ERR_COLOR;
                    areFrameNamesOk = false;
                }
            }
            return areFrameNamesOk;
        }

        /// <summary>
        /// Builds a combined warning. Unassociated event-triggered frames come first, then
        /// duplicates in either ID column or the names. Name syntax is checked only when no
        /// duplicates were found. Any warning text makes the result false.
        /// </summary>
        public bool CheckFramesSettings(out string warningMsg)
        {
            string notAssociatedFrames = GetAllNotAssociatedFrames();
            warningMsg = "";
            if (notAssociatedFrames != "")
            {
                warningMsg = "Next \"Event-triggered\" frames are not associated: " + notAssociatedFrames + ".\r\nPlease associate or remove them from Frames list to continue.\r\n\r\n";
            }
            if (AreDublictedFramesParam)
            {
                warningMsg += LIN_v5_0.Properties.Resources.WRG_MSG_DUBLICATED_PARAMS;
            }
            else
            {
                if (!CheckFrameNames())
                {
                    warningMsg += LIN_v5_0.Properties.Resources.WRG_MSG_WRONG_FRAME_NAMES;
                }
            }

            if (warningMsg != "")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Proposes "Frame" plus the smallest suffix from 1 to the row count that column 1 does not
        /// already hold. If all are taken, the row count plus one is used. Example: "Frame1" and
        /// "Frame3" give "Frame2", and an empty grid gives "Frame1".
        /// </summary>
        public string GenerateUniqFrameName()
        {
            string frameName = "Frame";
            List<string> frameNames = new List<string>();
            for (int i = 0; i < m_dgv.Rows.Count; i++)
			{
                frameNames.Add(  m_dgv.Rows[i].Cells[1].Value.ToString());
			}

            int unicSufix = 0;
            for (int i = 0; i < m_dgv.Rows.Count; i++)
			{
                unicSufix = i + 1;
                if(!frameNames.Contains(frameName + unicSufix))
                {
                    frameName += unicSufix;
                    return frameName;
                }
			}
            return frameName + (m_dgv.Rows.Count + 1).ToString();

        }

    }
}
