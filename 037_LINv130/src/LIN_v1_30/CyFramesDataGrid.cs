/*
 * Keeps an editable grid of frame rows consistent while the user edits it, and ties those rows to
 * an external array of signal records. Columns are always addressed by position: 0 index, 1 name,
 * 2 default ID, 3 message ID, 4 direction, 5 length, 6 type, 7 association. Grid events do most of
 * the work. Key presses are filtered per column. Combo edits are committed at once, so direction,
 * type, length and association changes spread into read-only flags, colors, signal assignments and
 * the per-row association lists. Value changes clamp and normalize numbers and recheck duplicates.
 * Callers add and remove rows through AddNewFrame and RemoveFrameFromList, apply compliance
 * through the NAD-based methods, and exchange the signal array through GetSetSignalsSet, whose
 * setter snapshots default IDs so that the getter can carry later ID edits over to the signals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace LIN_v1_30
{
    public partial class CyFramesDataGrid : UserControl
    {
        /// <summary>
        /// Records whether OnCell_KeyPressName is attached to the current editing control, so
        /// DgvEditingControlShowing adds it only once and removes it when a column without key
        /// filtering is edited.
        /// </summary>
        protected bool EventKeyPressHookedUp;

        /// <summary>
        /// Raised each time a cell is left, with the column index as the property name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Refreshed from the duplicate-name check on column 1 when a name changes, a row is added,
        /// or an association cell starts editing.
        /// </summary>
        private bool _thereAreDuplicatedFramesNames;
        private bool _thereAreDuplicatedFramesIDs;

        /// <summary>
        /// Written only through J2602Compliance. Together with the NAD value it decides whether IDs
        /// are computed and locked, and whether event-triggered frames may exist.
        /// </summary>
        private bool _J2602Compliance;

        /// <summary>
        /// True when default IDs, message IDs or frame names are duplicated. The checks recolor
        /// cells as they run, and the || chain stops at the first hit, so when column 2 has a
        /// duplicate, column 3 and the names are not rechecked or recolored in that call.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool AreDublictedFramesParam
        {
            get
            {
                return ValidateFrameIDs(2) || ValidateFrameIDs(3) || CyDgvRun.ValidateColumnOnDuplicCells(1, true, CyFramesConstants.INVALID_CELL_COLOR);
            }
        }

        /// <summary>
        /// Only stored here; ValidateFrameIDs reads it to pick the color of non-duplicate ID cells,
        /// while the ID-computing methods take NAD as a parameter instead.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int InitialNAD{ set { _initNAD = value; } }

        /// <summary>
        /// Setting it changes no rows by itself; SetJ2602ComplianceForETFrames,
        /// SetDGVJ2602Compliance, AddNewFrame and the Direction branch of
        /// DgvCurrentCellDirtyStateChanged read it when they run.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool J2602Compliance{ set { _J2602Compliance = value; } }

        /// <summary>
        /// Name captured in DGV_CellBeginEdit and compared with the committed name in
        /// DGV_CellEndEdit to decide whether the association lists need renaming.
        /// </summary>
        private string _frameNameBeforRename = "";
        private string _defaultIDValueBeforeChange = "";

        /// <summary>
        /// Signal records shared with the caller. This control rewrites their m_frameID in place:
        /// -1 when a signal is detached from its frame, or a new default ID when a frame's ID
        /// changes.
        /// </summary>
        private CySignalInfo[] _signals;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CySignalInfo[] GetSetSignalsSet
        {
            // Before the array is returned, ReassignDefaultIDValues moves the signals of each row
            // from its snapshotted default ID to its current one, so ID edits made since the
            // setter ran are carried over.
            get
            {
                ReassignDefaultIDValues();
                return _signals;
            }
            // The default-ID snapshot is taken before the new array is stored, and the getter
            // compares against this snapshot.
            set{ SaveOldDefaultIDValues();   _signals = value; }
        }

        /// <summary>
        /// Adds the length cells of all rows, e.g. lengths 8, 2 and 4 give 14. Convert.ToUInt16
        /// accepts both numbers and digit strings, and the cells can hold either.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public  ushort GetFramesRAMUsage
        {
            get
            {
                ushort ramAmount = 0;
                for (int indx = 0; indx < DGV.RowCount; indx++)
                {
                    ramAmount += Convert.ToUInt16(DGV.Rows[indx].Cells[5].Value);
                }
                return ramAmount;
            }
        }


        /// <summary>
        /// Upper bound for a typed default ID; SetDGVJ2602Compliance switches it between 59 and
        /// 65535.
        /// </summary>
        private int _maxMvalueForDefaultID = 59;
        /// <summary>
        /// Read by ValidateFrameIDs and set through InitialNAD.
        /// </summary>
        int _initNAD = 1;

        #region Form events

        /// <summary>
        /// InitializeComponent has to run first, because InitializeEvent and FillComboboxes reach
        /// into DGV and its columns.
        /// </summary>
        public CyFramesDataGrid()
        {
            InitializeComponent();
            
            InitializeEvent();
            FillComboboxes();
            // Starts empty, so ReassignDefaultIDValues finds no old IDs until
            // SaveOldDefaultIDValues has taken a snapshot.
            _oldDefaultIDDic = new Dictionary<int, int>();
        }

        #endregion

        #region General event functions

        /// <summary>
        /// Attaches the handlers the designer does not wire: dirty-state commits, editing-control
        /// setup, value normalization, error logging and cell-leave notification.
        /// </summary>
        protected void InitializeEvent()
        {
            EventKeyPressHookedUp = false;


            DGV.CurrentCellDirtyStateChanged += new EventHandler(DgvCurrentCellDirtyStateChanged);
            DGV.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(DgvEditingControlShowing);
            DGV.CellValueChanged += new DataGridViewCellEventHandler(DgvCellValueChanged);
            DGV.DataError += new DataGridViewDataErrorEventHandler(DGV_DataError);
            DGV.CellLeave += new DataGridViewCellEventHandler(DGV_CellLeave);
        }

        /// <summary>
        /// Reports the index of the column being left as text; e.g. leaving a length cell raises
        /// PropertyChanged with "5".
        /// </summary>
        private void DGV_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            NotifyPropertyChanged(e.ColumnIndex.ToString());
        }

        /// <summary>
        /// Because a handler is attached, the grid does not show its own error dialog for bad cell
        /// values. The failing row and column are only written to an attached debugger.
        /// </summary>
        private void DGV_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            System.Diagnostics.Debugger.Log(0, "DataError->", "Row_" + e.RowIndex.ToString() + "Column_" + e.ColumnIndex.ToString());
        }
        #endregion

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #region CurrentCellDirtyStateChanged

        /// <summary>
        /// Commit changes of direction, type, association and length cells
        /// and update dependent cells and lists of associated frames
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DgvCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Each branch first checks IsCurrentCellDirty and then commits at once. This makes a
            // combo choice take effect as soon as it is picked, not when the cell is left, so the
            // dependent cells are updated right away.
            if (DGV.CurrentCell.ColumnIndex == 4)
            {
                #region Direction changed
                if (DGV.IsCurrentCellDirty)
                {
                    DGV.CommitEdit(DataGridViewDataErrorContexts.Commit);

                    DGV.Rows[DGV.CurrentCell.RowIndex].Cells[1].Value.ToString();
                    // On Subscribe, a signal on this frame's default ID is detached when its name
                    // also appears on a signal of another frame. For example, a signal named on
                    // both 0x10 and 0x11 is detached from 0x10 when frame 0x10 becomes a
                    // subscriber.
                    if (DGV.CurrentCell.Value.ToString() == "Subscribe")
                    {
                        int defMsgID = ConvertDefMsgIDFromObjectToInt(DGV.Rows[DGV.CurrentCell.RowIndex].Cells[2].Value);
                        string signalNamesBefRemoved = string.Empty;
                        for (int i = 0; i < _signals.Length; i++)
                        {
                            // Signals with the J2602_STATUS attribute stay on the frame even when
                            // their name repeats elsewhere.
                            if (_signals[i].m_frameID == defMsgID && _signals[i].m_attribute != CySignalAttribute.J2602_STATUS)
                            {
                                for (int j = 0; j < _signals.Length; j++)
                                {
                                    if (_signals[j].m_frameID != _signals[i].m_frameID && _signals[j].m_signalName == _signals[i].m_signalName)
                                    {
                                        signalNamesBefRemoved = signalNamesBefRemoved + _signals[i].m_signalName + ", ";
                                        // Setting -1 leaves the signal with no frame. The break
                                        // ends the inner search at the first match in another
                                        // frame, so each signal is listed at most once.
                                        _signals[i].m_frameID = -1;
                                        break;
                                    }
                                }
                            }
                        }

                        if (signalNamesBefRemoved != string.Empty)
                        {
                            // Drops the trailing ", " left by the loop, e.g. "A, B, " becomes "A,
                            // B".
                            signalNamesBefRemoved = signalNamesBefRemoved.Substring(0, signalNamesBefRemoved.Length - 2);
                            MessageBox.Show(string.Format(Properties.Resources.WRG_MSG_DUPLICATED_SIGNALS, signalNamesBefRemoved),
                                            "Information",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Information,
                                            MessageBoxDefaultButton.Button1);
                        }

                        // A subscribed frame can be neither typed nor associated, so both cells
                        // are locked and the association is reset to None.
                        DGV.Rows[DGV.CurrentCell.RowIndex].Cells[6].ReadOnly = true;
                        DGV.Rows[DGV.CurrentCell.RowIndex].Cells[6].Style.BackColor =CyFramesConstants.READ_ONLY_CELL_COLOR;
                        DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7].ReadOnly = true;
                        DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                        DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7].Value = "None";
                        // An event-triggered subscriber is turned back into Unconditional, and its
                        // name is pulled from the association lists of other rows.
                        if (DGV.Rows[DGV.CurrentCell.RowIndex].Cells[6].Value.ToString() == "Event-Triggered")
                        {
                            DGV.Rows[DGV.CurrentCell.RowIndex].Cells[6].Value = "Unconditional";
                            RemoveOldEventTrigFrameName(DGV.CurrentCell.RowIndex);
                        }
                        RemoveOldEventTrigFrameName(DGV.CurrentCell.RowIndex);
                        // The rescan only considers Publish rows, so this subscriber is no longer
                        // offered to event-triggered frames. Unconditional published frames that
                        // nothing references anymore are unlocked and offered again.
                        FindAndSetAllNotAssociatedFrames();
                        SetAssociatiotextColor(DGV.CurrentCell.RowIndex, CyFramesConstants.CELL_TEXT_COLOR_BLACK);
                    } 
                    else
                    {
                        if (DGV.Rows[DGV.CurrentCell.RowIndex].Cells[6].ToString() == "Unconditional")
                        {
                            DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7].ReadOnly = true;
                            DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7].Style.BackColor =CyFramesConstants.READ_ONLY_CELL_COLOR;
                        }
                        // Back to Publish: the type cell is reopened only when compliance is off,
                        // because compliance mode keeps the type locked.
                        if (!_J2602Compliance)
                        {
                            DGV.Rows[DGV.CurrentCell.RowIndex].Cells[6].ReadOnly = false;
                            DGV.Rows[DGV.CurrentCell.RowIndex].Cells[6].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                        }
                        FindAndSetAllNotAssociatedFrames();
                    }
                }
                #endregion
            }

            if (DGV.CurrentCell.ColumnIndex == 6)
            {
                #region Type changed
                if (DGV.IsCurrentCellDirty)
                {
                    DGV.CommitEdit(DataGridViewDataErrorContexts.Commit);

                    // Unconditional: the frame can no longer have an association of its own. It
                    // becomes a candidate in the lists of event-triggered frames with the same
                    // length and direction.
                    if (DGV.CurrentCell.Value.ToString() == "Unconditional")
                    {
                        DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7].Value = "None";
                        DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7].ReadOnly = true;
                        DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7].Style.BackColor =CyFramesConstants.READ_ONLY_CELL_COLOR;
                        AddNewEventTrigFrameName(DGV.CurrentCell.RowIndex);
                        FindAndSetAllNotAssociatedFrames();
                        SetAssociatiotextColor(DGV.CurrentCell.RowIndex, CyFramesConstants.CELL_TEXT_COLOR_BLACK);
                    }
                    else if (DGV.CurrentCell.Value.ToString() == "Event-Triggered")
                    {
                        // need remove signals
                        int defMsgID = ConvertDefMsgIDFromObjectToInt(DGV.Rows[DGV.CurrentCell.RowIndex].Cells[2].Value);
                        string signalNamesBefRemoved = string.Empty;
                        // Matches on default ID alone, unlike the Subscribe branch, so every
                        // signal of this frame is detached and reported.
                        for (int i = 0; i < _signals.Length; i++)
                        {
                            if (_signals[i].m_frameID == defMsgID)
                            {
                                signalNamesBefRemoved = signalNamesBefRemoved + _signals[i].m_signalName + ", ";
                                _signals[i].m_frameID = -1;
                            }
                        }
                        if (signalNamesBefRemoved != string.Empty)
                        {
                            signalNamesBefRemoved = signalNamesBefRemoved.Substring(0, signalNamesBefRemoved.Length - 2);
                            MessageBox.Show(string.Format(Properties.Resources.WRG_MSG_SIGNALS_REMOVED, signalNamesBefRemoved),
                                            "Information",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Information,
                                            MessageBoxDefaultButton.Button1);
                        }

                        // frames associated with this frame lose their association
                        string associatedName = DGV.Rows[DGV.CurrentCell.RowIndex].Cells[1].Value.ToString();
                        // Rows are linked only by name, so every association cell equal to this
                        // row's name is cleared, because this row is no longer unconditional.
                        for (int i = 0; i < DGV.Rows.Count; i++)
                        {
                            if (DGV.Rows[i].Cells[7].Value.ToString() == associatedName)
                            {
                                DGV.Rows[i].Cells[7].Value = "None";
                            }
                        }

                        // The row now chooses its own association, so its association, length and
                        // direction cells open up.
                        DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7].ReadOnly = false;
                        DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                        DGV.Rows[DGV.CurrentCell.RowIndex].Cells[5].ReadOnly = false;
                        DGV.Rows[DGV.CurrentCell.RowIndex].Cells[5].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                        DGV.Rows[DGV.CurrentCell.RowIndex].Cells[4].ReadOnly = false;
                        DGV.Rows[DGV.CurrentCell.RowIndex].Cells[4].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                        // Now that the row is event-triggered, RemoveOldEventTrigFrameName takes
                        // its name out of every association list. The one-argument
                        // SetAssociatiotextColor then turns its text red while its own list holds
                        // only None.
                        RemoveOldEventTrigFrameName(DGV.CurrentCell.RowIndex);
                        FindAndSetAllNotAssociatedFrames();
                        SetAssociatiotextColor(DGV.CurrentCell.RowIndex);
                    }
                }
                #endregion
            }

            if (DGV.CurrentCell.ColumnIndex == 7)
            {
                #region Associated frame changed
                if (DGV.IsCurrentCellDirty)
                {
                    DGV.CommitEdit(DataGridViewDataErrorContexts.Commit);

                    string newAccociatedName = DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7].Value.ToString();
                    // Choosing a frame locks that frame's length and direction, so it keeps
                    // matching the event-triggered frame tied to it. The loop stops at the first
                    // row with the chosen name.
                    if (newAccociatedName != "None")
                    {
                        for (int i = 0; i < DGV.Rows.Count; i++)
                        {
                            if (DGV.Rows[i].Cells[1].Value.ToString() == newAccociatedName)
                            {
                                DGV.Rows[i].Cells[5].ReadOnly = true;
                                DGV.Rows[i].Cells[5].Style.BackColor =CyFramesConstants.READ_ONLY_CELL_COLOR;
                                DGV.Rows[i].Cells[4].ReadOnly = true;
                                DGV.Rows[i].Cells[4].Style.BackColor =CyFramesConstants.READ_ONLY_CELL_COLOR;
                                break;
                            }
                        }

                        // Removes the chosen name from the list of every row that has not selected
                        // it, so one unconditional frame serves one association. The rescan then
                        // unlocks and re-offers the frame chosen before, if nothing else
                        // references it.
                        AddRemoveAccociatedFrame(DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7].Value.ToString());
                        FindAndSetAllNotAssociatedFrames();
                    } 
                    else
                    {
                        // Choosing None only needs the rescan, which releases the frame that was
                        // chosen before.
                        FindAndSetAllNotAssociatedFrames();
                    }
                }
                #endregion
            }

            // Length matters for association, because an event-triggered frame only lists
            // unconditional frames with the same length and direction.
            if (DGV.CurrentCell.ColumnIndex == 5)
            {
                #region DataLegnth changed
                if (DGV.IsCurrentCellDirty)
                {
                    DGV.CommitEdit(DataGridViewDataErrorContexts.Commit);

                    // An event-triggered frame whose length changes loses its association and has
                    // its list rebuilt, but it keeps the frame it was associated with.
                    if (DGV.Rows[DGV.CurrentCell.RowIndex].Cells[6].Value.ToString() == "Event-Triggered")
                    {
                        string curAccociatedName = DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7].Value.ToString();

                        if (curAccociatedName != "None")
                        {
                            // The value is set to None before the list is trimmed, so it stays
                            // inside the item list while items are removed. The formerly
                            // associated frame is given the new length so that it still matches.
                            DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7].Value = "None";
                            for (int i = 0; i < DGV.Rows.Count; i++)
                            {
                                if (DGV.Rows[i].Cells[1].Value.ToString() == curAccociatedName)
                                {
                                    DGV.Rows[i].Cells[5].Value = DGV.Rows[DGV.CurrentCell.RowIndex].Cells[5].Value;
                                }
                            }
                        }

                        // Trims the list down to its first item, None, by removing index 1
                        // repeatedly; e.g. None, F1, F2 (count 3) takes two removals.
                        int temp = (DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7] as DataGridViewComboBoxCell).Items.Count;

                        if (temp > 1)
                        {
                            for (int i = 0; i < (temp - 1); i++)
                            {
                                (DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7] as DataGridViewComboBoxCell).Items.RemoveAt(1);
                            }
                        }

                        // The old association is put back as the only candidate and selected
                        // again, so it survives the length change.
                        if (curAccociatedName != "None")
                        {
                            (DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7] as DataGridViewComboBoxCell).Items.Add(curAccociatedName);
                            DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7].Value = curAccociatedName;
                        }

                        // Adds the unconditional frames that match the new length and recolors the
                        // association text.
                        FindAndSetAllNotAssociatedFrames();
                        SetAssociatiotextColor(DGV.CurrentCell.RowIndex);
                    } 
                    else
                    {
                        // A frame that is not event-triggered is dropped from lists whose length
                        // no longer matches, then offered to lists whose length now does.
                        RemoveOldEventTrigFrameName(DGV.CurrentCell.RowIndex);
                        FindAndSetAllNotAssociatedFrames();
                    }
                }
                #endregion
            }
        }

        #endregion

        #region KeyPress

        /// <summary>
        /// KeyPress event hooking and unhooking;
        /// Enable keypress event depending on edited column
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DgvEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Columns 1, 2, 3 and 5 are text columns filtered by OnCell_KeyPressName. The flag
            // stops the handler from being added twice, and editing any other column detaches it
            // and clears the flag.
            if (DGV.CurrentCell.ColumnIndex == 1 || DGV.CurrentCell.ColumnIndex == 2 || DGV.CurrentCell.ColumnIndex == 5 || DGV.CurrentCell.ColumnIndex == 3)
            {
                if (!EventKeyPressHookedUp)
                {
                    e.Control.KeyPress += OnCell_KeyPressName;
                    EventKeyPressHookedUp = true;
                }
            

            }
            else
            {
                e.Control.KeyPress -= OnCell_KeyPressName;
                EventKeyPressHookedUp = false;
            }
        }

        private void OnCell_KeyPressName(object sender, KeyPressEventArgs e)
        {
            // Names accept letters, underscore and backspace anywhere, and digits only after the
            // first position; e.g. typing 1 into an empty name is blocked, while Frame1 is
            // allowed.
            if (DGV.CurrentCell.ColumnIndex == 1)
            {
                bool validKey = false;
                int selectedTextBegin = (sender as TextBox).SelectionStart;
                if (char.IsLetter(e.KeyChar) || e.KeyChar == '_' || e.KeyChar == (char)8 || (char.IsDigit(e.KeyChar) && selectedTextBegin > 0))
                {
                    validKey = true;
                }

                // Once the caret is past position 29, every key is swallowed, backspace included.
                if (!validKey || (selectedTextBegin > 29))
                {
                    // disables keypress
                    e.Handled = true;
                }
            }

            // Length accepts digits, underscore and backspace. Any other key is swallowed, and the
            // method returns before the hex checks below.
            if (DGV.CurrentCell.ColumnIndex == 5)
            {
                bool validKey = false;
                int selectedTextBegin = (sender as TextBox).SelectionStart;
                if (e.KeyChar == '_' || e.KeyChar == (char)8 || char.IsDigit(e.KeyChar))
                {
                    validKey = true;
                }

                if (!validKey || (selectedTextBegin > 29))
                {
                    // disables keypress
                    e.Handled = true;
                    return;
                }
            }

            
            // ID columns accept decimal digits and backspace; once the text starts with 0x, hex
            // letters are accepted as well.
            if (DGV.CurrentCell.ColumnIndex == 2 || DGV.CurrentCell.ColumnIndex == 5 || DGV.CurrentCell.ColumnIndex == 3)
            {
                string fullWord = "";
                string selectedText = (DGV.EditingControl as DataGridViewTextBoxEditingControl).SelectedText;
                string fullText =   DGV.CurrentCell.ColumnIndex == 2?DGV.Rows[DGV.CurrentCell.RowIndex].Cells[2].EditedFormattedValue.ToString():DGV.Rows[DGV.CurrentCell.RowIndex].Cells[3].EditedFormattedValue.ToString();

                // A typed key replaces the selection, so the selected text is taken out of the
                // current text first. The checks below then look at what would remain.
                if (selectedText != "" && selectedText != null)
                {
                    fullWord = fullText.Replace(selectedText, "");
                }
                else
                {
                    fullWord = fullText;
                }

                bool validKey = false;
                int selectedTextBegin = (sender as TextBox).SelectionStart;
                if (Char.IsDigit(e.KeyChar) || e.KeyChar == (char)8)
                {
                    validKey = true;
                }

                // x is allowed only when the remaining text is exactly 0, so 0 followed by x gives
                // 0x, and a second x is refused.
                if (fullWord.Length > 0 && fullWord[0] == '0')
                {
                    if (e.KeyChar == 'X' || e.KeyChar == 'x')
                    {
                        validKey = true;
                        if (fullWord.Contains("X") || fullWord.Contains("x") || fullWord == "" || fullWord.Length != 1)
                        {
                            validKey = false;
                        }

                    }

                    // After 0x, the letters A to F are allowed in either case. The upper-cased key
                    // must fall strictly between @ and G.
                    if (fullWord.Contains("0x"))
                    {
                        char c = char.ToUpper(e.KeyChar);
                        if (c > '@' && c < 'G')
                        {
                            validKey = true;
                        }
                    }

                }

                // Blocks every key not marked valid, and any key once the caret is past position
                // 29. Each column's MaxInputLength caps the text as well.
                if (!validKey || (selectedTextBegin > 29))
                {
                    // disables keypress
                    e.Handled = true;
                }
            }
        }
        #endregion

        #region CellValueChanged

        /// <summary>
        /// Cell value validation depending on custom rules;
        /// Validation of duplicated frame names and IDs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DgvCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Normalizes a value after it changes. An empty name gets a placeholder, IDs are
            // cleaned and clamped, and length is kept in 1..8. Names or IDs are then rechecked for
            // duplicates.
            int tempInt;

            switch (e.ColumnIndex)
            {
                case 1:/// Frame Name
                    if (DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
                    {
                        // An emptied name gets the placeholder Frame_N, so the many ToString calls
                        // on column 1 never meet null.
                        DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "Frame_N";
                    }

                    break;
                case 2:/// Default ID

                    string maxSymbValueString = "";
                    int defaultIDValue = 0;

                    // Empty text or a bare 0x becomes 0. Text starting with x gets a leading 0,
                    // e.g. x1A becomes 0x1A.
                    if (DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null ||
                        DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == "0x")
                    {
                        DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
                    }
                    else if (DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().ToUpper().StartsWith("X"))
                    {
                        DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "0" + DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    }
                    else
                    {
                        // Decimal text that fails to parse or parses to 0 is replaced by 0x00,
                        // e.g. 00 becomes 0x00.
                        if (!DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Contains("0x"))
                        {
                            tempInt = 0;
                            Int32.TryParse(DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out tempInt);
                            if (tempInt == 0)
                            {
                                DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "0x00";
                            }
                        }

                        // A value above _maxMvalueForDefaultID is replaced by 59, written in the
                        // base of the input. While the limit is 59, 0x3C (60) becomes 0x3b and 70
                        // becomes 59.
                        if (DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Contains("0x"))
                        {
                            defaultIDValue = Convert.ToInt16(DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), 16);
                            maxSymbValueString = "0x" + string.Format("{0:x}", 59);
                        }
                        else
                        {
                            defaultIDValue = Convert.ToInt16(DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString());
                            maxSymbValueString = 59.ToString();
                        }

                        if (defaultIDValue > _maxMvalueForDefaultID)
                        {
                            DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = maxSymbValueString;
                        }
                        else
                        {
                            // A hex value in range is rewritten through
                            // CyDgvRun.ConvertByteToHexFormat, and a decimal one is stored as an
                            // int, so the cell keeps the base the user typed.
                            if (DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Contains("0x"))
                            {
                                DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = CyDgvRun.ConvertByteToHexFormat(defaultIDValue);
                            }
                            else
                            {
                                DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = defaultIDValue;
                            }
                        }
                    }
                    break;
                case 3:/// Message ID
                    // Message IDs get the same cleaning as default IDs, with 0x0000 as the zero
                    // form and a fixed limit of 65535; e.g. 70000 becomes 65535.
                    if (DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null ||
                        DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == "0x")
                    {
                        DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
                    }
                    else if (DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().ToUpper().StartsWith("X"))
                    {
                        DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "0" + DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    }
                    else
                    {
                        if (!DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Contains("0x"))
                        {
                            tempInt = 0;
                            Int32.TryParse(DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out tempInt);
                            if (tempInt == 0)
                            {
                                DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "0x0000";
                            }
                        }
                        int intValue = 0;
                        string maxSymbValueString2 = "";
                        if (DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Contains("0x"))
                        {
                            intValue = Convert.ToInt32(DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), 16);
                            maxSymbValueString2 = "0x" + string.Format("{0:x}", 65535);
                        }
                        else
                        {
                            intValue = Convert.ToInt32(DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString());
                            maxSymbValueString2 = 65535.ToString();
                        }

                        if (intValue > 65535)
                        {
                            DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = maxSymbValueString2;
                        }
                        else
                        {
                            // A hex value in range goes through CyDgvRun.ConvertIntToHexFormat,
                            // and a decimal one stays an int.
                            if (DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Contains("0x"))
                            {
                                DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = CyDgvRun.ConvertIntToHexFormat(intValue);
                            }
                            else
                            {
                                DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = intValue;
                            }
                        }
                    }
                    break;
                case 5:/// data length
                    // Length is clamped to 1..8, e.g. 0 becomes 1 and 9 becomes 8, and a cleared
                    // cell becomes 1.
                    if (DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
                    {
                        DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 1;
                    }
                    else
                    {
                        tempInt = Convert.ToInt16(DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
                        if (tempInt < 1)
                        {
                            tempInt = 1;
                            DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = tempInt.ToString();
                        }
                        else if (tempInt > 8)
                        {
                            tempInt = 8;
                            DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = tempInt.ToString();
                        }
                    }
                    break;
            }

            // A rename can create or resolve a clash with any row, so duplicates and naming rules
            // are rechecked over the whole column.
            if (e.ColumnIndex == 1)
            {
                _thereAreDuplicatedFramesNames = CyDgvRun.ValidateColumnOnDuplicCells(e.ColumnIndex, true,CyFramesConstants.INVALID_CELL_COLOR);
                CheckFrameNames();
            }

            // An ID change rechecks only the column that was edited.
            if (e.ColumnIndex == 2 || e.ColumnIndex == 3)
            {
                _thereAreDuplicatedFramesIDs = ValidateFrameIDs(e.ColumnIndex);
            }
        }

        /// <summary>
        /// Parses each row's value in the column, as hex when it contains 0x and as decimal
        /// otherwise, and maps each value to the first row holding it. A repeat paints that first
        /// row and the current row as invalid; e.g. 0x10 and 16 collide. Other cells get the
        /// read-only color under compliance with an NAD other than 110 and 111, and the default
        /// color otherwise. Returns true if any repeat was found.
        /// </summary>
        public bool ValidateFrameIDs(int iColumnIndex)
        {
            bool result = false;
            int iValue = 0;

            Dictionary<int, int> iValues = new Dictionary<int, int>();
            for (int iRowNum1 = 0; iRowNum1 < DGV.Rows.Count; iRowNum1++)
            {
                if (DGV.Rows[iRowNum1].Cells[iColumnIndex].Value.ToString().Contains("0x"))
                {
                    iValue = Convert.ToInt32(DGV.Rows[iRowNum1].Cells[iColumnIndex].Value.ToString(), 16);
                }
                else
                {
                    iValue = Convert.ToInt32(DGV.Rows[iRowNum1].Cells[iColumnIndex].Value);
                }
               
                if (iValues.ContainsKey(iValue))
                {
                    DGV.Rows[iValues[iValue]].Cells[iColumnIndex].Style.BackColor =CyFramesConstants.INVALID_CELL_COLOR;
                    DGV.Rows[iRowNum1].Cells[iColumnIndex].Style.BackColor = CyFramesConstants.INVALID_CELL_COLOR;
                    result = true;
                }
                else
                {
                    if (_J2602Compliance && _initNAD != 110 && _initNAD != 111)
                    {
                            DGV.Rows[iRowNum1].Cells[iColumnIndex].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                    }
                    else
                    {
                        DGV.Rows[iRowNum1].Cells[iColumnIndex].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                    }
                    iValues.Add(iValue, iRowNum1);
                }
            }
            return result;
        }
        #endregion

        #region CellBeginEdit

        /// <summary>
        /// Save cell value before any changes. This value is then used in DGV_CellEndEdit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DGV_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // The saved name is compared with the committed one in DGV_CellEndEdit to detect a
            // rename.
            if (e.ColumnIndex == 1)
            {
                _frameNameBeforRename = DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
            }

            // Checking for empty associated frames list
            else if (e.ColumnIndex == 7)
            {
                // if no Frames available
                if ((DGV.Rows[DGV.CurrentCell.RowIndex].Cells[7] as DataGridViewComboBoxCell).Items.Count == 1)
                {
                    // A list with a count of 1 holds only None, meaning no unconditional frame
                    // fits this row's length and direction. The warning is shown, but editing goes
                    // on.
                    MessageBox.Show(Properties.Resources.WRG_MSG_ASSOCIATED_LIST_EMPTY,
                                    "Warning",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning,
                                    MessageBoxDefaultButton.Button1);
                }

                // Associations link rows by name, so editing is cancelled while names are
                // duplicated. Invalid names below only raise a warning.
                _thereAreDuplicatedFramesNames = CyDgvRun.ValidateColumnOnDuplicCells(1, true,CyFramesConstants.INVALID_CELL_COLOR);
                if (_thereAreDuplicatedFramesNames)
                {
                    MessageBox.Show(Properties.Resources.WRG_MSG_DUBLICATED_FRAME_NAMES,
                                    "Warning",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning,
                                    MessageBoxDefaultButton.Button1);
                    
                    e.Cancel = true;
                    return;
                }

                if (!CheckFrameNames())
                {
                    MessageBox.Show(Properties.Resources.WRG_MSG_WRONG_FRAME_NAMES,
                                    "Warning",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning,
                                    MessageBoxDefaultButton.Button1);
                }
            }
            else if (e.ColumnIndex == 2)
            {
                // Keeps the default ID as text from before editing starts.
                _defaultIDValueBeforeChange = DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
            }

        }

        #endregion

        #region CellEndEdit

        /// <summary>
        /// Process name changes in frame
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DGV_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Only column 1 needs work when editing ends: a changed name is carried into every
            // association list and selection.
            if (e.ColumnIndex == 1)
            {
                string frameNamAfterRenam = DGV.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                if (frameNamAfterRenam != _frameNameBeforRename)
                {
                    RenameOldFrameName(_frameNameBeforRename, frameNamAfterRenam);
                }
                
            }
        }

        #endregion

        /// <summary>
        /// Column 4 offers Publish and Subscribe, and column 6 offers Unconditional and
        /// Event-Triggered. Column 7 starts with None alone, so an association list with a count of
        /// 1 has no candidates; SetAssociatiotextColor and DGV_CellBeginEdit rely on this rule.
        /// Frame names are added later to each row's own cell list.
        /// </summary>
        private void FillComboboxes()
        {
            DataGridViewComboBoxColumn cub1;
            cub1 = (DataGridViewComboBoxColumn)DGV.Columns[4];
            cub1.Items.Clear();

            (DGV.Columns[4] as DataGridViewComboBoxColumn).Items.Add("Publish");
            (DGV.Columns[4] as DataGridViewComboBoxColumn).Items.Add("Subscribe");

            cub1 = (DataGridViewComboBoxColumn)DGV.Columns[6];
            cub1.Items.Clear();

            (DGV.Columns[6] as DataGridViewComboBoxColumn).Items.Add("Unconditional");
            (DGV.Columns[6] as DataGridViewComboBoxColumn).Items.Add("Event-Triggered");

            (DGV.Columns[7] as DataGridViewComboBoxColumn).Items.Add("None");
        }

        /// <summary>
        /// Offers this row's name to every event-triggered row that does not list it yet and has
        /// the same length and direction text. For example, an unconditional 4-byte Publish frame
        /// is offered only to 4-byte Publish event-triggered frames. The association text of those
        /// rows turns black, because their lists now have a candidate.
        /// </summary>
        private void AddNewEventTrigFrameName(int rowNumber)
        {
            string frameName = DGV.Rows[rowNumber].Cells[1].Value.ToString();
            string frameDataLength = DGV.Rows[rowNumber].Cells[5].Value.ToString();
            string curFrameDirection = DGV.Rows[rowNumber].Cells[4].Value.ToString();

            for (int i = 0; i < DGV.Rows.Count; i++)
            {
                if (
                    DGV.Rows[i].Cells[6].Value.ToString() == "Event-Triggered" &&
                    !(DGV.Rows[i].Cells[7] as DataGridViewComboBoxCell).Items.Contains(frameName) &&
                    DGV.Rows[i].Cells[5].Value.ToString() == frameDataLength &&
                    (DGV.Rows[i].Cells[4].Value.ToString()) == curFrameDirection
                    )
                {
                    (DGV.Rows[i].Cells[7] as DataGridViewComboBoxCell).Items.Add(frameName);
                    (DGV.Rows[i].Cells[7] as DataGridViewComboBoxCell).Style.ForeColor =CyFramesConstants.CELL_TEXT_COLOR_BLACK;
                }
            }
        }


        /// <summary>
        /// For each event-triggered row whose list contains this row's name, the name is removed if
        /// the direction differs, if the length differs (compared as numbers), or if this row is
        /// itself event-triggered. The text color of each such row is then refreshed, and turns red
        /// when only None is left.
        /// </summary>
        public void RemoveOldEventTrigFrameName(int rowIndex)
        {
            string frameName = DGV.Rows[rowIndex].Cells[1].Value.ToString();
            int frameDataLength = Convert.ToInt16(DGV.Rows[rowIndex].Cells[5].Value);
            string framecurFrameDirection = DGV.Rows[rowIndex].Cells[4].Value.ToString();
            string curFrameType = DGV.Rows[rowIndex].Cells[6].Value.ToString();

            for (int i = 0; i < DGV.Rows.Count; i++)
            {
                if (DGV.Rows[i].Cells[6].Value.ToString() == "Event-Triggered" &&
                    (DGV.Rows[i].Cells[7] as DataGridViewComboBoxCell).Items.Contains(frameName))
                {
                    if (framecurFrameDirection != DGV.Rows[i].Cells[4].Value.ToString())
                    {
                        (DGV.Rows[i].Cells[7] as DataGridViewComboBoxCell).Items.Remove(frameName);
                    }
                    else if (frameDataLength != Convert.ToInt16(DGV.Rows[i].Cells[5].Value))
                    {
                        (DGV.Rows[i].Cells[7] as DataGridViewComboBoxCell).Items.Remove(frameName);
                    }
                    else if (curFrameType == "Event-Triggered")
                    {
                        (DGV.Rows[i].Cells[7] as DataGridViewComboBoxCell).Items.Remove(frameName);
                    }

                    SetAssociatiotextColor(i);

                }
            }

        }

        /// <summary>
        /// None only triggers a rescan. Any other name is removed from the list of every row whose
        /// current value is not that name, so only the row that selected it still offers it.
        /// </summary>
        private void AddRemoveAccociatedFrame(string accociatedName)
        {
            if (accociatedName == "None")
            {
                FindAndSetAllNotAssociatedFrames();
                return;
            }
            for (int i = 0; i < DGV.Rows.Count; i++)
            {
                if (DGV.Rows[i].Cells[7].Value.ToString() != accociatedName)
                {
                    (DGV.Rows[i].Cells[7] as DataGridViewComboBoxCell).Items.Remove(accociatedName);
                }

            }
        }

        /// <summary>
        /// Finds unconditional Publish rows whose name is not the value of any association cell. It
        /// unlocks their length and direction and offers them to matching event-triggered rows
        /// through AddNewEventTrigFrameName. Referenced rows are left alone, so their cells stay
        /// locked. Each candidate row scans all rows.
        /// </summary>
        public void FindAndSetAllNotAssociatedFrames()
        {
            string name = "";
            bool NotPresent = true;
            for (int i = 0; i < DGV.Rows.Count; i++)
            {
                if (DGV.Rows[i].Cells[6].Value.ToString() == "Unconditional" && DGV.Rows[i].Cells[4].Value.ToString() == "Publish")
                {
                    NotPresent = true;
                    name = DGV.Rows[i].Cells[1].Value.ToString();
                    for (int j = 0; j < DGV.Rows.Count; j++)
                    {
                        if (name == DGV.Rows[j].Cells[7].Value.ToString())
                        {
                            NotPresent = false;
                        }
                    }
                    if (NotPresent)
                    {
                        DGV.Rows[i].Cells[5].ReadOnly = false;
                        DGV.Rows[i].Cells[5].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                        DGV.Rows[i].Cells[4].ReadOnly = false;
                        DGV.Rows[i].Cells[4].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                        AddNewEventTrigFrameName(i);
                    }
                }
            }
        }

        /// <summary>
        /// Joins the names of event-triggered rows whose association is None with ", ", e.g. "ET1,
        /// ET2". An empty string means every event-triggered row is associated.
        /// </summary>
        public string GetAllNotAssociatedFrames()
        {
            string allFalseAssociated = "";
            for (int i = 0; i < DGV.Rows.Count; i++)
            {
                if (DGV.Rows[i].Cells[6].Value.ToString() == "Event-Triggered")
                {
                    if (DGV.Rows[i].Cells[7].Value.ToString() == "None")
                    {
                        if (allFalseAssociated != "")
                        {
                            allFalseAssociated = allFalseAssociated + ", ";
                        }
                        allFalseAssociated = allFalseAssociated + DGV.Rows[i].Cells[1].Value.ToString();
                    }
                }
            }
            return allFalseAssociated;
        }

        /// <summary>
        /// Replaces the old name in every association list. When a row has it selected, the value
        /// goes to None first, then the item is swapped and the new name selected, so the value
        /// never falls outside the list. Only the first matching item in each list is replaced.
        /// </summary>
        private void RenameOldFrameName(string oldName, string newName)
        {
            int itemIndex = 0;
            for (int i = 0; i < DGV.Rows.Count; i++)
            {
                if ((DGV.Rows[i].Cells[7] as DataGridViewComboBoxCell).Items.Contains(oldName))
                {
                    if (DGV.Rows[i].Cells[7].Value.ToString() == oldName)
                    {
                        DGV.Rows[i].Cells[7].Value = "None";
                        itemIndex = (DGV.Rows[i].Cells[7] as DataGridViewComboBoxCell).Items.IndexOf(oldName);
                        (DGV.Rows[i].Cells[7] as DataGridViewComboBoxCell).Items[itemIndex] = newName;
                        DGV.Rows[i].Cells[7].Value = newName;
                    }
                    else
                    {
                        itemIndex = (DGV.Rows[i].Cells[7] as DataGridViewComboBoxCell).Items.IndexOf(oldName);
                        (DGV.Rows[i].Cells[7] as DataGridViewComboBoxCell).Items[itemIndex] = newName;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the row of the current cell. If that row is unconditional, rows that selected it
        /// go back to None and its name leaves every list. Signals whose m_frameID equals its
        /// default ID are detached. All row data is read before DGV.Rows.RemoveAt, and the rescan
        /// afterwards re-offers any freed frames. Returns the row index of the new current cell.
        /// </summary>
        public int RemoveFrameFromList()
        {
            string frameName = DGV.Rows[DGV.CurrentCell.RowIndex].Cells[1].Value.ToString();


            if (DGV.Rows[DGV.CurrentCell.RowIndex].Cells[6].Value.ToString() == "Unconditional")
            {
                for (int i = 0; i < DGV.Rows.Count; i++)
                {
                    if (DGV.Rows[i].Cells[7].Value.ToString() == frameName)
                    {
                        DGV.Rows[i].Cells[7].Value = "None";
                        (DGV.Rows[i].Cells[7] as DataGridViewComboBoxCell).Items.Remove(frameName);
                    }
                    else if ((DGV.Rows[i].Cells[7] as DataGridViewComboBoxCell).Items.Contains(frameName))
                    {
                        (DGV.Rows[i].Cells[7] as DataGridViewComboBoxCell).Items.Remove(frameName);
                    }
                }
            }

            for (int i = 0; i < _signals.Length; i++)
            {
                if (_signals[i].m_frameID == ConvertDefMsgIDFromObjectToInt(DGV.Rows[DGV.CurrentCell.RowIndex].Cells[2].Value))
                {
                    _signals[i].m_frameID = -1;
                }
            }

            DGV.Rows.RemoveAt(DGV.CurrentCell.RowIndex);
            FindAndSetAllNotAssociatedFrames();

            return DGV.CurrentCell.RowIndex;
        }

        /// <summary>
        /// Under compliance with an NAD other than 110 and 111, both ID columns are locked and
        /// recomputed as 4 * (NAD &amp; 0x0F) + row index, and the default-ID limit becomes 65535.
        /// Otherwise the limit is 59, the ID columns are reopened with default colors, and any
        /// default ID above 59 becomes 0x3B. That check reads the ID as hexadecimal, with or
        /// without the 0x prefix.
        /// </summary>
        public void SetDGVJ2602Compliance(int NADValue)
        {
            int IdValue = 0;
            int tempIntValue = 0;
            if (_J2602Compliance && NADValue != 110 && NADValue != 111)
            {
                _maxMvalueForDefaultID = 65535;
                IdValue = 0;
                for (int i = 0; i < DGV.Rows.Count; i++)
                {
                    DGV.Rows[i].Cells[3].ReadOnly = _J2602Compliance;
                    DGV.Rows[i].Cells[2].ReadOnly = _J2602Compliance;
                    DGV.Rows[i].Cells[3].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                    DGV.Rows[i].Cells[2].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                    DGV.Rows[i].Cells[3].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                    DGV.Rows[i].Cells[2].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                    // E.g. NAD 0x25 gives 4 * 5 = 20, so rows 0 and 3 get 0x14 and 0x17; the hex
                    // is upper case without padding.
                    IdValue = 4 * (NADValue & 0x0F) + i;


                    DGV.Rows[i].Cells[2].Value = "0x" + string.Format("{0:X}", IdValue);
                    DGV.Rows[i].Cells[3].Value = "0x" + string.Format("{0:X}", IdValue);
                }
            }
            else
            {
                _maxMvalueForDefaultID = 59;

                for (int i = 0; i < DGV.Rows.Count; i++)
                {
                    DGV.Columns[2].ReadOnly = false;
                    DGV.Columns[3].ReadOnly = false;
                    DGV.Rows[i].Cells[3].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                    DGV.Rows[i].Cells[2].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                    tempIntValue = Convert.ToInt32(DGV.Rows[i].Cells[2].Value.ToString(), 16);
                    if (tempIntValue > 59)
                    {
                        DGV.Rows[i].Cells[2].Value = "0x" + string.Format("{0:X}", 59);
                    }
                }
            }
        }

        /// <summary>
        /// frameParams holds one value per column, in column order. An event-triggered row with an
        /// association is added with None first; the name goes into its own list before being
        /// selected, so the value is in the list when set. Other rows get a locked association
        /// cell. The index cell is always locked.
        /// </summary>
        public void AddNewFrame(object[] frameParams, int NADValue)
        {
            int IdValue = 0;
            string accociatedFrame = frameParams[7].ToString();
            string curFrameType = frameParams[6].ToString();

            if (curFrameType == "Event-Triggered" && accociatedFrame != "None")
            {
                frameParams[7] = "None";
                DGV.Rows.Add(frameParams);
                (DGV.Rows[DGV.Rows.Count - 1].Cells[7] as DataGridViewComboBoxCell).Items.Add(accociatedFrame);
                DGV.Rows[DGV.Rows.Count - 1].Cells[7].Value = accociatedFrame;
            }
            else
            {
                DGV.Rows.Add(frameParams);
                DGV.Rows[DGV.Rows.Count - 1].Cells[7].ReadOnly = true;
                DGV.Rows[DGV.Rows.Count - 1].Cells[7].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
            }
            DGV.Rows[DGV.Rows.Count - 1].Cells[0].ReadOnly = true;
            // The new row's ID uses its index, Count - 1, in the formula of SetDGVJ2602Compliance.
            // With NAD 0x25, a third row gets 20 + 2 = 22, shown as 0x16. Its ID and type cells
            // are then locked.
            if (_J2602Compliance && NADValue != 110 && NADValue != 111)
            {
                IdValue = 4 * (NADValue & 0x0F) + DGV.Rows.Count - 1;
                DGV.Rows[DGV.Rows.Count - 1].Cells[2].Value = "0x" + string.Format("{0:X}", IdValue);
                DGV.Rows[DGV.Rows.Count - 1].Cells[3].Value = "0x" + string.Format("{0:X}", IdValue);
                DGV.Rows[DGV.Rows.Count - 1].Cells[3].ReadOnly = _J2602Compliance;
                DGV.Rows[DGV.Rows.Count - 1].Cells[2].ReadOnly = _J2602Compliance;
                DGV.Rows[DGV.Rows.Count - 1].Cells[3].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                DGV.Rows[DGV.Rows.Count - 1].Cells[2].Style.BackColor =CyFramesConstants.READ_ONLY_CELL_COLOR;
                DGV.Rows[DGV.Rows.Count - 1].Cells[6].ReadOnly = _J2602Compliance;
                DGV.Rows[DGV.Rows.Count - 1].Cells[6].Style.BackColor =CyFramesConstants.READ_ONLY_CELL_COLOR;
            }
            else if (_J2602Compliance)
            {
                // With compliance on and NAD 110 or 111, only the type is locked, and the IDs stay
                // editable.
                if (NADValue == 110 || NADValue == 111)
                {
                    DGV.Rows[DGV.Rows.Count - 1].Cells[6].ReadOnly = _J2602Compliance;
                    DGV.Rows[DGV.Rows.Count - 1].Cells[6].Style.BackColor =CyFramesConstants.READ_ONLY_CELL_COLOR;
                }
            } 

            // A new row can repeat an existing name, so the names are checked for duplicates
            // again.
            _thereAreDuplicatedFramesNames = CyDgvRun.ValidateColumnOnDuplicCells(1, true, CyFramesConstants.INVALID_CELL_COLOR);
        }

        /// <summary>
        /// Recomputes both ID columns with the formula of SetDGVJ2602Compliance, leaving read-only
        /// flags and colors alone. Does nothing outside compliance or for NAD 110 and 111.
        /// </summary>
        public void RecalculateIDValuesForJ2602Compliance(int NADValue)
        {
            if (_J2602Compliance && NADValue != 110 && NADValue != 111)
            {
                int IdValue = 0;
                for (int i = 0; i < DGV.Rows.Count; i++)
                {
                    IdValue = 4 * (NADValue & 0x0F) + i;
                    DGV.Rows[i].Cells[2].Value = "0x" + string.Format("{0:X}", IdValue);
                    DGV.Rows[i].Cells[3].Value = "0x" + string.Format("{0:X}", IdValue);
                }
            }
        }

        /// <summary>
        /// Rebuilds the locks over all rows. Subscribers get a locked type and association, and
        /// every frame named in an association cell gets a locked length and direction. The final
        /// rescan then unlocks and offers the unconditional published frames that nothing
        /// references.
        /// </summary>
        public void SetAllCellStyles()
        {
            for (int curRow = 0; curRow < DGV.Rows.Count; curRow++)
            {

                if (DGV.Rows[curRow].Cells[4].Value.ToString() == "Subscribe")
                {
                    DGV.Rows[curRow].Cells[6].ReadOnly = true;
                    DGV.Rows[curRow].Cells[6].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                    DGV.Rows[curRow].Cells[7].ReadOnly = true;
                    DGV.Rows[curRow].Cells[7].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                }

                if (DGV.Rows[curRow].Cells[7].Value.ToString() != "None")
                {
                    string str = DGV.Rows[curRow].Cells[7].Value.ToString();
                    if (str != "None")
                    {
                        for (int i = 0; i < DGV.Rows.Count; i++)
                        {
                            if (DGV.Rows[i].Cells[1].Value.ToString() == str)
                            {
                                DGV.Rows[i].Cells[5].ReadOnly = true;
                                DGV.Rows[i].Cells[5].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                                DGV.Rows[i].Cells[4].ReadOnly = true;
                                DGV.Rows[i].Cells[4].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                                break;
                            }
                        }
                    }
                }
            }
            FindAndSetAllNotAssociatedFrames();
        }

        /// <summary>
        /// Joins the event-triggered names with ", ". Cutting at the last comma drops the trailing
        /// separator, e.g. "A, B, " becomes "A, B".
        /// </summary>
        public string GetAllETFrameNames()
        {
            string result = string.Empty;

            for (int curRow = 0; curRow < DGV.Rows.Count; curRow++)
            {
                if (DGV.Rows[curRow].Cells[6].Value.ToString() == "Event-Triggered")
                {
                    result = result + DGV.Rows[curRow].Cells[1].Value.ToString() + ", ";
                }
            }

            if (result != string.Empty)
            {
                int lastchar = result.LastIndexOf(",");
                result = result.Remove(lastchar);

            }
            return result;

        }

        /// <summary>
        /// With compliance on, every event-triggered row is removed and every remaining type cell
        /// locked. With it off, published rows get an editable type. After removals the index
        /// column is renumbered from 1. The association column is hidden under compliance and shown
        /// otherwise.
        /// </summary>
        public void SetJ2602ComplianceForETFrames()
        {
            bool framesDeleted = false;
            for (int curRow = 0; curRow < DGV.Rows.Count; curRow++)
            {

                // ET frame should be deleted from list
                if (_J2602Compliance)
                {
                    // A while loop is needed because each removal shifts the next row into curRow,
                    // and that row may be event-triggered too. The return ends the method when the
                    // removed row was the last one.
                    while (DGV.Rows[curRow].Cells[6].Value.ToString() == "Event-Triggered")
                    {
                        // RemoveFrameFromList acts on the row of DGV.CurrentCell.
                        DGV.Rows[curRow].Cells[6].Selected = true;
                        RemoveFrameFromList();
                        framesDeleted = true;
                        if (curRow == DGV.Rows.Count)
                        {
                            return;
                        }
                    }

                    DGV.Rows[curRow].Cells[6].ReadOnly = true;
                    DGV.Rows[curRow].Cells[6].Style.BackColor = CyFramesConstants.READ_ONLY_CELL_COLOR;
                }
                else if (DGV.Rows[curRow].Cells[4].Value.ToString() == "Publish")
                {
                    DGV.Rows[curRow].Cells[6].ReadOnly = false;
                    DGV.Rows[curRow].Cells[6].Style.BackColor = CyFramesConstants.DEFAULT_CELL_COLOR;
                }
            }

            if (framesDeleted)
            {
                for (int i = 0; i < DGV.Rows.Count; i++)
                {
                    // E.g. after removing the second of three rows, the indices become 1 and 2.
                    DGV.Rows[i].Cells[0].Value = i + 1;
                }
            }
            if (_J2602Compliance)
            {
                DGV.Columns[7].Visible = false;
            }
            else
            {
                DGV.Columns[7].Visible = true;
            }
        }

        /// <summary>
        /// Commits any pending edit, then calls DGV_CellEndEdit directly for the current cell, so
        /// the rename handling also runs at this point.
        /// </summary>
        public void EndEditCell()
        {
            DGV.EndEdit();
            if (DGV.CurrentCell != null)
            {
                DataGridViewCellEventArgs args = new DataGridViewCellEventArgs(DGV.CurrentCell.ColumnIndex, DGV.CurrentCell.RowIndex);
                DGV_CellEndEdit(null, args);
            }
        }

        /// <summary>
        /// Maps a row's snapshot position, stored in its Tag, to its default ID at the time of the
        /// last snapshot.
        /// </summary>
        private Dictionary<int, int> _oldDefaultIDDic;

        /// <summary>
        /// No snapshot is taken while CheckFramesSettings reports a problem, so the previous one
        /// stays. Otherwise each row's Tag is set to its position and its default ID recorded; e.g.
        /// row 2 holding 0x1A maps 2 to 26.
        /// </summary>
        private void SaveOldDefaultIDValues()
        {
            string warning;
            if (!CheckFramesSettings(out warning))
            {
                return;
            }

            _oldDefaultIDDic = new Dictionary<int, int>();
            int intValFrameID = 0;
            for (int i = 0; i < DGV.Rows.Count; i++)
            {
                DGV.Rows[i].Tag = i;
                if (DGV.Rows[i].Cells[2].Value.ToString().StartsWith("0x"))
                {
                   intValFrameID = Convert.ToInt32(DGV.Rows[i].Cells[2].Value.ToString(),16);
                }
                else
                {
                    intValFrameID = Convert.ToInt32(DGV.Rows[i].Cells[2].Value.ToString());
                }
                _oldDefaultIDDic.Add(i, intValFrameID);
            }
        }

        /// <summary>
        /// For each row tagged by the last snapshot whose default ID differs from the recorded one,
        /// every signal on the old ID is mapped to the row's current ID. Rows added later have no
        /// Tag and are skipped. Tags stay with their rows, so removing other rows does not disturb
        /// the mapping.
        /// </summary>
        private void ReassignDefaultIDValues()
        {
            
            int tagVal = 0;
            int valBefore = 0;
            int valAfter = 0;

            Dictionary<int, int> oldIDconnID = new Dictionary<int, int>();

            for (int i = 0; i < DGV.Rows.Count; i++)
            {
                if (DGV.Rows[i].Tag != null)
                {
                    tagVal = (int)DGV.Rows[i].Tag;
                    if (_oldDefaultIDDic.ContainsKey(tagVal))
                    {

                        valBefore = _oldDefaultIDDic[tagVal];

                        if (DGV.Rows[i].Cells[2].Value.ToString().StartsWith("0x"))
                        {
                            valAfter = Convert.ToInt32(DGV.Rows[i].Cells[2].Value.ToString(),16);
                        }
                        else
                        {
                            valAfter = Convert.ToInt32(DGV.Rows[i].Cells[2].Value.ToString());
                        }
                        

                        // Only rows with a changed ID contribute, so signals of untouched frames
                        // keep their IDs.
                        if (valAfter != valBefore)
                        {
                            for (int j = 0; j < _signals.Length; j++)
                            {
                                if (_signals[j].m_frameID == valBefore)
                                {
                                    if (DGV.Rows[i].Cells[2].Value.ToString().StartsWith("0x"))
                                    {
                                        oldIDconnID.Add(j, Convert.ToInt32(DGV.Rows[i].Cells[2].Value.ToString(), 16));
                                    }
                                    else
                                    {
                                        oldIDconnID.Add(j, Convert.ToInt32(DGV.Rows[i].Cells[2].Value.ToString()));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Changes are applied only after all rows are scanned. If ID 5 became 6 and ID 6
            // became 7, signals on 5 end on 6 and signals on 6 end on 7, instead of all reaching
            // 7.
            for (int i = 0; i < _signals.Length; i++)
            {
                if (oldIDconnID.ContainsKey(i))
                {
                    _signals[i].m_frameID = oldIDconnID[i];
                }
            }
        }

        /// <summary>
        /// Reads a default-ID cell as hex when it starts with 0x and as decimal otherwise; e.g.
        /// 0x1A and 26 both give 26.
        /// </summary>
        private static int ConvertDefMsgIDFromObjectToInt(object defaultMsgIDcellValue)
        {
            if (defaultMsgIDcellValue.ToString().StartsWith("0x"))
            {
                return Convert.ToInt32(defaultMsgIDcellValue.ToString(), 16);
            }

            return Convert.ToInt32(defaultMsgIDcellValue.ToString());
        }

        /// <summary>
        /// Red text when the association list holds only None, and black once it has at least one
        /// candidate.
        /// </summary>
        private void SetAssociatiotextColor(int rowIndex)
        {

            if ((DGV.Rows[rowIndex].Cells[7] as DataGridViewComboBoxCell).Items.Count == 1)
            {
                (DGV.Rows[rowIndex].Cells[7] as DataGridViewComboBoxCell).Style.ForeColor = CyFramesConstants.CELL_TEXT_COLOR_RED;
            }
            else
            {
                (DGV.Rows[rowIndex].Cells[7] as DataGridViewComboBoxCell).Style.ForeColor = CyFramesConstants.CELL_TEXT_COLOR_BLACK;
            }
        }

        /// <summary>
        /// Sets the association text color directly, whatever the list holds.
        /// </summary>
        private void SetAssociatiotextColor(int rowIndex, Color textColor)
        {
            (DGV.Rows[rowIndex].Cells[7] as DataGridViewComboBoxCell).Style.ForeColor = textColor;
        }

        /// <summary>
        /// Paints each name rejected by CySignalNameValidator.ValidateName in the error color,
        /// selection color included. Returns false if any name was rejected. Names that pass are
        /// not repainted here.
        /// </summary>
        public bool CheckFrameNames()
        {
            bool res = true;
            for (int rowIndex = 0; rowIndex < DGV.Rows.Count; rowIndex++)
            {
                if (!CySignalNameValidator.ValidateName(DGV.Rows[rowIndex].Cells[1].Value.ToString()))
                {
                    DGV.Rows[rowIndex].Cells[1].Style.BackColor = CyFramesConstants.FRAME_NAME_TEXT_ERR_COLOR;
                    DGV.Rows[rowIndex].Cells[1].Style.SelectionBackColor = CyFramesConstants.FRAME_NAME_TEXT_ERR_COLOR;
                    res = false;
                }
            }
            return res;
        }

        /// <summary>
        /// Gathers every problem into one message: first the unassociated event-triggered frames,
        /// then either the duplicate warning or, only when there are no duplicates, the
        /// invalid-name warning. Returns true only when the message stays empty. Cells are
        /// recolored as part of the duplicate check.
        /// </summary>
        public bool CheckFramesSettings(out string warningMsg)
        {
            string AllFalseAssociated = GetAllNotAssociatedFrames();
            warningMsg = "";
            if (AllFalseAssociated != "")
            {
                warningMsg = "Next \"Event-triggered\" frames are not associated: " + AllFalseAssociated + ".\r\nPlease associate or remove them from Frames list to continue.\r\n\r\n";

            }

            if (AreDublictedFramesParam)
            {
               warningMsg = warningMsg + Properties.Resources.WRG_MSG_DUBLICATED_PARAMS;
            }
            else if (!CheckFrameNames())
            {
               warningMsg = warningMsg + Properties.Resources.WRG_MSG_WRONG_FRAME_NAMES;
            }

            if (warningMsg != "")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first FrameN, with N from 1 to the row count, that no row uses, and
        /// otherwise Frame followed by count + 1. Since n rows cannot use all n + 1 candidates, the
        /// result is never a name already in the grid. E.g. Frame1 and Frame3 give Frame2, and
        /// Frame1 and Frame2 give Frame3.
        /// </summary>
        public string GenerateUniqFrameName()
        {
            string frameName = "Frame";
            List<string> frameNames = new List<string>();
            for (int i = 0; i < DGV.Rows.Count; i++)
            {
                frameNames.Add(DGV.Rows[i].Cells[1].Value.ToString());
            }

            int temp = 0;
            for (int i = 0; i < DGV.Rows.Count; i++)
            {
                temp = i + 1;
                if (!frameNames.Contains(frameName + temp))
                {
                    frameName = frameName + temp;
                    return frameName;
                }
            }

            return frameName + (DGV.Rows.Count + 1).ToString();
        }

        /// <summary>
        /// Disposes the designer's component container, which holds the error provider, before the
        /// base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
