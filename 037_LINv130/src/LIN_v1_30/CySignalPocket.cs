using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using LIN_v1_30.Properties;

namespace LIN_v1_30
{
    // Class extends UserControl and provides method to work with a set of LIN signals.
    // User can add a new signal via Properties Dialog or sort it through a signal control panel (Sort Combo).
    public class CySignalPocket : UserControl, ICySignalContainer
    {
        // Signal Pocket Control Events:
        // Triggered when the signal under the mouse cursor changes.
        public event EventHandler SignalAtCursorChanged;

        // Triggered when the selected signal changes.
        public event EventHandler SelectedSignalChanged;

        // Triggered when signal pocket signal's list is updated.
        public event EventHandler UpdateLegend;

        // Triggered when signal pocket signal's list is updated.
        public event PropertyChangedEventHandler PropertyChanged;

        // Defines the appearance of the signal by default (color, fonts).
        [DescriptionAttribute("Default Signals Appearance"),
        CategoryAttribute("SignalPocket.Appearance")]
        public CySignalAppearance DefaultSignalAppearance { get; set; }

        // First Data Frame TopLeft offset.
        [CategoryAttribute("SignalPocket.Appearance"),
        DescriptionAttribute("First Data Frame Top\\Left offset")]
        public Point Offset { get { return m_offset; } }

        // Blanc Vertical Space between two Frames (10 pt default value).
        [CategoryAttribute("SignalPocket.Appearance"),
        DescriptionAttribute("Blanc Vertical Space between two Frames")]
        public int SpaceBtwSignals { get { return m_spaceBtwSignals; } }

        // One bit square size in points (Square 20x20 pt is default value).
        [CategoryAttribute("SignalPocket.Appearance"),
        DescriptionAttribute("One bit area Size in points")]
        public Size BitSize { get { return m_bitSize; } }

        /// <summary>
        /// This is DrawBody's client area, not the whole control.
        /// </summary>
        [Category("DataFrame.Appearance"),
        DescriptionAttribute("Data Frame Drawing Rectangle")]
        public Rectangle DrawRectangle { get { return DrawBody.ClientRectangle; } }

        // Show/Hide Pocket Tooltips.
        [DescriptionAttribute("Show DataFrames and Signals Tips"),
        CategoryAttribute("SignalPocket.Appearance")]
        public bool ShowToolTips { get; set; }

        // Associated Signal Collection.
        [DescriptionAttribute("Associated Signals Collection"),
        CategoryAttribute("SignalPocket.Behavior")]
        public List<CySignal> SignalList { get { return m_signalList; } }

        // Associated Signal.
        [Browsable(false)]
        public CySignal SignalAtCursor { get { return m_signalAtCursor; } }
        /// <summary>
        /// Selection flags are always reset on the old signal and set on the new one, even when the
        /// same signal is assigned again. The redraw and SelectedSignalChanged only happen when the
        /// reference actually changes.
        /// </summary>
        public CySignal SelectedSignal
        {
            get { return m_selectedSignal; }
            set
            {
                bool raiseEvent = false;

                // The comparison must run before m_selectedSignal is overwritten below, or a
                // change could never be detected.
                if (m_selectedSignal != value)
                {
                    raiseEvent = true;
                }

                // Old object invalidation.
                if (m_selectedSignal != null)
                {
                    m_selectedSignal.IsSelected = false;
                }
                
                // New object invalidation.
                if (value != null)
                {
                    value.IsSelected = true;
                }

                m_selectedSignal = value;

                if (raiseEvent)
                {
                    // This event triggers Pocket Control Redraw:
                    DrawBody.Invalidate();

                    // Selected Signal Changed Handling Event is fired if necessary:
                    OnSelectedSignalChanged();
                }
            }
        }

        // Defines Signal Pocket Focus Status.
        [CategoryAttribute("SignalPocket.Behavior")]
        public bool IsFocused
        {
            get { return m_isFocused; }
            set
            {
                if (m_isFocused != value)
                {
                    m_isFocused = value;

                    // Redraws all frames.
                    DrawBody.Invalidate();
                }
            }
        }

        [CategoryAttribute("SignalPocket.Behavior")]
        public CySignalContainer SignalContainer
        {
            get
            {
                return m_signalContainer;
            }
            set
            {
                m_signalContainer = value;
                // A new container re-applies the buffer limit and scroll steps for the current
                // client size.
                RecalculateVariables();
            }
        }

        [CategoryAttribute("SignalPocket.Behavior")]
        public SignalsSortOrder SortOrder
        {
            get
            {
                return m_sortOrder;
            }
            set
            {
                // Assigning the current order again returns early, so this setter never flips the
                // direction. Only Sort and User_Sort toggle ascending/descending on a repeated
                // order.
                if (m_sortOrder == value)
                {
                    return;
                }

                m_sortOrder = value;
                // Invalidates all signals Y positions.
                Sort(m_sortOrder);
            }
        }

        /// <summary>
        /// Starts true, so the first Sort call that repeats the current order flips it to false.
        /// </summary>
        private bool m_sortOrderDescending = true;

        // Creates a pocket without a signal container.
        public CySignalPocket()
            : this(null)
        {
        }

        // Creates and initializes the pocket with the specified signal container.
        public CySignalPocket(CySignalContainer signalContainer)
        {
            InitializeComponent();

            DrawBody.AutoScroll = true;
            DrawBody.AllowDrop = true;

            // The first signal is inset by one bit in both directions, at (20, 20).
            BackColor = Color.PaleGoldenrod;

            m_bitSize = new Size(20, 20);
            m_offset = new Point(m_bitSize.Width, m_bitSize.Height);
            m_spaceBtwSignals = 10;
            ShowToolTips = true;
            m_isFocused = false;
            _MouseLocation = new Point();
            _IsLeftButton = false;
            _IsDragged = false;
            _DraggedSignal = null;
            // Drops stay refused until the first DragOver computes a real result.
            _DropResult = SignalDropResults.ErrOutOfFrame;

            _ToolTip = new CyControlBasedToolTip();
            _ToolTip.DrawFlags = CyControlBasedToolTip.CyDrawingMethods.FADE_RIGHT;
            _ToolTipControl = new CySignalFrameToolTipControl();
            _ToolTip.SetAssociatedControl(_ToolTipControl);
            _ToolTipOffset = new Size(15, 15);

            m_signalContainer = signalContainer;
            m_signalAtCursor = null;
            m_selectedSignal = null;
            m_signalList = new List<CySignal>();

            DefaultSignalAppearance = new CySignalAppearance();

            // BufferedGraphicsManager.Current is the context shared by the whole application
            // domain. The MaximumBuffer set in RecalculateVariables applies to every user of it.
            _BuffContext = BufferedGraphicsManager.Current;
            RecalculateVariables();

            // All input and painting handlers belong to DrawBody, so their coordinates are
            // DrawBody client coordinates.
            DrawBody.Paint += new PaintEventHandler(OnDrawBody_Paint);
            DrawBody.MouseLeave += new EventHandler(On_MouseLeave);
            DrawBody.MouseMove += new MouseEventHandler(On_MouseMove);
            DrawBody.MouseDown += new MouseEventHandler(On_MouseDown);
            DrawBody.MouseUp += new MouseEventHandler(On_MouseUp);
            DrawBody.MouseDoubleClick += new MouseEventHandler(On_MouseDoubleClick);
            DrawBody.DragDrop += new DragEventHandler(On_DragDrop);
            DrawBody.DragEnter += new DragEventHandler(On_DragEnter);
            DrawBody.DragOver += new DragEventHandler(On_DragOver);
            DrawBody.DragLeave += new EventHandler(On_DragLeave);
        }

        // Creates buffer area by its size and up and down arrows shift step.
        private void RecalculateVariables()
        {
            // Buffer Maximum Size:
            _BuffContext.MaximumBuffer = new Size(DrawBody.ClientSize.Width + 1, DrawBody.ClientSize.Height + 1);

            // Calculate the scroll bars Shifting Steps:
            int yStepY = m_bitSize.Height + m_spaceBtwSignals;
            // Vertical steps move one row: small 20 + 10 = 30, large 120. Horizontal steps are 20
            // and 80.
            int yStepX = m_bitSize.Width; // For a better understanding.

            // Vertical:
            DrawBody.VerticalScroll.LargeChange = yStepY * 4;
            DrawBody.VerticalScroll.SmallChange = yStepY;

            // Horizontal:
            DrawBody.HorizontalScroll.LargeChange = yStepX * 4;
            DrawBody.HorizontalScroll.SmallChange = yStepX;
        }

        // Recalculate Signals Y offset if any frame is added\removed\resized.
        public void RecalculateOffsets()
        {
            // Expects one frame at least will be available.
            Size lastFrameSize = new Size();
            // Signals are stacked vertically from the offset with a pitch of bit height plus
            // spacing. With 20 and 10, the third signal sits at Y = 20 + 2 * 30 = 80.
            Point offsetPosition = new Point(m_offset.X, m_offset.Y);

            // Signals.
            foreach (CySignal signal in m_signalList)
            {
                // Only the location changes. Each signal keeps its own size.
                signal.Rectangle = new Rectangle(offsetPosition, signal.Rectangle.Size);
                offsetPosition.Y += m_bitSize.Height + m_spaceBtwSignals;

                if (signal.Rectangle.Right > lastFrameSize.Width)
                {
                    lastFrameSize.Width = signal.Rectangle.Right;
                }
                // An empty list leaves the extent at zero, so the scroll area becomes just one bit
                // size.
                if (signal.Rectangle.Bottom > lastFrameSize.Height)
                {
                    lastFrameSize.Height = signal.Rectangle.Bottom;
                }
            }

            // Updates Pocket Auto-Scroll Area:
            DrawBody.AutoScrollMinSize = lastFrameSize + m_bitSize;

            // Pocket has changed - Redraw.
            DrawBody.Invalidate();
        }

        // User_AddSignal() creates a new signal by its properties and adds it into the pocket.
        // Input:  A signal isn't specified, blank signal will be added.
        // Output: Returns True in case of success; False otherwise.
        public bool User_AddSignal()
        {
            // An empty name leaves the dialog's own default name in place.
            return User_AddSignal(String.Empty);
        }

        // User_AddSignal() creates a new signal by its properties and adds it into the pocket.
        // Input:  Signal name is specified - the dialog will be initialized
        //          by this very name.
        // Output: Returns True in case of success; False otherwise.
        public bool User_AddSignal(string signalName)
        {
            bool added = false;
            CySignalsPropertiesDialog signalPropsDialog;
            
            /* Get Frame Container Free Signal IDs. */
            if (m_signalContainer != null)
            {
                // With a container, the dialog receives all of its signals. Without one, it gets
                // none.
                signalPropsDialog =
                    new CySignalsPropertiesDialog(m_signalContainer.GetAllSignals());
            }
            else
            {
                signalPropsDialog = new CySignalsPropertiesDialog();
            }
            
            if (!String.IsNullOrEmpty(signalName))
            {
                signalPropsDialog.SignalName = signalName;
            }

            DialogResult dRes = signalPropsDialog.ShowDialog();
            if (dRes == DialogResult.OK)
            {
                CySignal newSignal = new CySignal();
                signalPropsDialog.GetSignalProperies(newSignal);
                // AddSignal positions the new rectangle before ScrollToSignal needs it. The setter
                // then selects it and raises SelectedSignalChanged.
                AddSignal(newSignal);
                ScrollToSignal(newSignal);
                SelectedSignal = newSignal;

                this.Focus();
                added = true;
            }

            return added;
        }

        // User_DeleteSelectedSignal() - Deletes the selected signal from the frame.
        // Returns True in case of success; False otherwise.
        public bool User_DeleteSelectedSignal()
        {
            bool deleted = false;

            if (m_selectedSignal != null)
            {
                DeleteSelectedSignal();
                deleted = true;
            }

            return deleted;
        }

        // User_DeleteAllSignals() - Deletes all signals from the pocket after confirmation.
        // Returns True in case of success; False otherwise.
        public bool User_DeleteAllSignals()
        {
            bool deleted = false;

            // An empty pocket returns false without asking.
            if (m_signalList.Count > 0)
            {
                DialogResult dRes = MessageBox.Show(
                    Resources.AskDeleteSignalsFromPocket,
                    Resources.CaptWarning,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                if (dRes == DialogResult.Yes)
                {
                    // False keeps signals with the RESPONSE_ERROR attribute.
                    DeleteAllSignals(false);
                    deleted = true;
                }
            }

            return deleted;
        }

        // User_EditSignalProperties() - Allows the user to edit signal properties.
        // Input:  Signal to edit.
        // Output: Returns True in case of success; False otherwise.
        public bool User_EditSignalProperties(CySignal signal)
        {
            bool edited = false;

            // Only signals held by this pocket can be edited. The hover tooltip is hidden before
            // the modal dialog opens.
            if (signal != null && m_signalList.Contains(signal))
            {
                _ToolTip.Hide(this);

                CySignalsPropertiesDialog signalPropsDialog;
                if (m_signalContainer != null)
                {
                    signalPropsDialog =
                        new CySignalsPropertiesDialog(signal,
                        m_signalContainer.GetAllSignals());
                }
                else
                {
                    signalPropsDialog =
                        new CySignalsPropertiesDialog(signal);
                }

                DialogResult dRes = signalPropsDialog.ShowDialog();
                if (dRes == DialogResult.OK)
                {
                    // Properties are written into the existing instance, so other references to it
                    // stay valid. The legend updates only on OK.
                    signalPropsDialog.GetSignalProperies(signal);
                    DrawBody.Invalidate();

                    edited = true;
                    OnUpdateLegend();
                }
            }

            return edited;
        }

        // User_Sort() Sorts the pocket by different parameters.
        public void User_Sort(SignalsSortOrder order)
        {
            Sort(order);
        }

        // AddSignal() - Adds a new Signal into the Pocket immediately after its declaration:
        // Input: New Signal Data.
        public void AddSignal(CySignal signal)
        {
            AddSignal(signal, true);
        }

        // AddSignal() - Adds a new Signal into the Pocket immediately after its declaration:
        // Input: New Signal Data; update flag (True for signal placement rechecking).
        public void AddSignal(CySignal signal, bool update)
        {
            AddSignal(signal, m_signalList.Count, update);
        }

        // AddSignal() - Adds a new Signal into the Pocket immediately after its declaration:
        // Input: New Signal Data; destination index; update flag.
        public void AddSignal(CySignal signal, int dstSignalIndex, bool update)
        {
            // A negative index or a null signal is ignored. An index above Count makes List.Insert
            // throw ArgumentOutOfRangeException.
            if (signal != null && dstSignalIndex >= 0)
            {
                signal.Index = dstSignalIndex;
                signal.Owner = this;

                // FrameID and ID of -1 mark a signal that sits in no frame.
                signal.FrameID = -1; // Invalidates signal ID.
                signal.ID = -1;

                m_signalList.Insert(dstSignalIndex, signal);

                // Passing false lets a caller insert several signals and recalculate positions
                // once.
                if (update)
                {
                    RecalculateOffsets();
                    OnUpdateLegend();
                }
            }
        }

        // Auto-Scrolls the Pocket to the specified Signal:
        public void ScrollToSignal(CySignal signal)
        {
            if (signal != null)
            {
                // Reset scroll position:
                DrawBody.AutoScrollPosition = new Point(0, 0);

                // Create temp control:
                Control tempCtrl = new Control();
                tempCtrl.Size = signal.Rectangle.Size;
                DrawBody.Controls.Add(tempCtrl);
                tempCtrl.SendToBack();
                tempCtrl.Location = new Point(signal.Rectangle.Location.X - signal.Rectangle.Width / 2 +
                                this.ClientRectangle.Width / 2,
                                signal.Rectangle.Location.Y + signal.Rectangle.Height / 2 +
                                this.ClientRectangle.Height / 2);

                // Scroll to it!
                DrawBody.ScrollControlIntoView(tempCtrl);

                // Remove temp control:
                DrawBody.Controls.Remove(tempCtrl);
                tempCtrl.Dispose();
            }
        }

        // Removes all signals of the specified list from the Pocket.
        public void RemoveSignal(List<CySignal> signalsList)
        {
            if (signalsList != null)
            {
                // Every removal recalculates positions and redraws, once per item.
                for (int i = 0; i < signalsList.Count; i++)
                {
                    RemoveSignal(signalsList[i]);
                }
            }
        }

        // RemoveSignal() - Removes the specified signal from the Pocket.
        public void RemoveSignal(CySignal signal)
        {
            if (signal != null)
            {
                // Owner is cleared even if the signal is not in this pocket. The signal is not
                // disposed, so another container can take it.
                signal.Owner = null;

                if (m_signalList.Contains(signal))
                {
                    m_signalList.Remove(signal);
                }

                // Pocket selected signal changed: reset
                if (signal == m_selectedSignal)
                {
                    // Going through the setter clears IsSelected and raises SelectedSignalChanged.
                    SelectedSignal = null;
                }

                // Update Signal Offsets:
                RecalculateOffsets();
            }
        }

        // DeleteSignals() - Removes signals of the specified attribute.
        public void DeleteSignals(CySignalAttribute signalAttribute)
        {
            List<CySignal> signalList = CySignalSearch.FindSignals(m_signalList, signalAttribute);

            if (signalList != null)
            {
                // Remove signals from frame:
                RemoveSignal(signalList);
            }
        }

        // DeleteSelectedSignal() - Deletes selected Signal from the Pocket.
        public void DeleteSelectedSignal()
        {
            // Unlike RemoveSignal, this disposes the signal and bypasses the setter, raising the
            // selection event directly.
            if (m_selectedSignal != null)
            {
                m_signalList.Remove(m_selectedSignal);
                m_selectedSignal.Dispose();
                m_selectedSignal = null;

                RecalculateOffsets();

                // Fire SelectionChanged Event:
                OnSelectedSignalChanged();

                // Update Control Legend:
                OnUpdateLegend();
            }
        }

        // Removes all Signals from the Pocket.
        public void DeleteAllSignals(bool forceDeleteAll)
        {
            bool selectedChanged = false;

            List<CySignal> signalList = new List<CySignal>();

            // Dispose items:
            foreach (CySignal item in m_signalList)
            {
                // The selection is dropped whenever any signal was flagged selected, including one
                // that is kept.
                if (item.IsSelected)
                {
                    selectedChanged = true;
                }

                if (!forceDeleteAll && 
                    item.Attribute == CySignalAttribute.RESPONSE_ERROR)
                {
                    // by request: do not delete this signal.
                    signalList.Add(item);
                }
                else
                {
                    item.Dispose();
                }
            }

            // The list is cleared only after the loop, because changing it inside foreach would
            // throw.
            m_signalList.Clear();

            // Add the rest signals of the pocket (if necessary):
            if (signalList != null && signalList.Count > 0)
            {
                // Kept signals return in their original order, and RecalculateOffsets restacks
                // them from the top.
                m_signalList.AddRange(signalList);
            }

            RecalculateOffsets();

            if (selectedChanged)
            {
                m_selectedSignal = null;

                // Fire SelectionChanged Event:
                OnSelectedSignalChanged();
            }

            // Update Control Legend:
            OnUpdateLegend();
        }

        // Sort() Sorts the signals by different parameters.
        public void Sort(SignalsSortOrder order)
        {
            // Reselecting the same order inverts the direction, and picking a new order always
            // starts with the flag false. For example Name, then Name, then Name gives false,
            // true, false.
            SignalsSortOrder oldSortOrder = m_sortOrder;
            m_sortOrder = order;

            // Calculate Sort Order Descending if sort buttons reselected
            // so we'll have differents sorts result for 2 conditions, the same:
            // If Sort Button Was Pressed Twice Sorting Will Be Used With Inverted Flag.
            if (oldSortOrder == m_sortOrder)
            {
                m_sortOrderDescending = !m_sortOrderDescending;
            }
            else
            {
                m_sortOrderDescending = false;
            }

            // Keep quick-sort descending state to restore it after the sort.
            bool descending = CySignalComparator.Descending;
            CySignalComparator.Descending = m_sortOrderDescending;

            switch (order)
            {
                case SignalsSortOrder.Name:
                    // The previous order becomes the tie-breaker. Name after Type sorts by name
                    // then type, otherwise by name then length. Length and Type follow the same
                    // pattern.
                    if (oldSortOrder == SignalsSortOrder.Type)
                    {
                        m_signalList.Sort(CySignalComparator.ByNameType);
                    }
                    else
                    {
                        m_signalList.Sort(CySignalComparator.ByNameLength);
                    }
                    RecalculateOffsets();
                    break;
                case SignalsSortOrder.Length:
                    if (oldSortOrder == SignalsSortOrder.Type)
                    {
                        m_signalList.Sort(CySignalComparator.ByLengthType);
                    }
                    else
                    {
                        m_signalList.Sort(CySignalComparator.ByLengthName);
                    }
                    RecalculateOffsets();
                    break;
                case SignalsSortOrder.Type:
                    if (oldSortOrder == SignalsSortOrder.Length)
                    {
                        m_signalList.Sort(CySignalComparator.ByTypeLength);
                    }
                    else
                    {
                        m_signalList.Sort(CySignalComparator.ByTypeName);
                    }
                    RecalculateOffsets();
                    break;
                // None still records the order and direction flag, but leaves the list and
                // positions untouched.
                case SignalsSortOrder.None:
                    break;
            }

            // Restore quick-sort descending state.
            CySignalComparator.Descending = descending;
        }

        public void Sort(SignalsSortOrder order, bool descending)
        {
        }

        // Redraws all items in the pocket body.
        private void OnDrawBody_Paint(object sender, PaintEventArgs e)
        {
            RedrawAll(e.Graphics);
        }

        // Composition paint by double buffering.
        private void RedrawAll(Graphics g)
        {
            // Disposing important:
            if (_BuffGrafx != null)
            {
                _BuffGrafx.Dispose();
                _BuffGrafx = null;
            }

            // Initialization:
            _BuffGrafx = _BuffContext.Allocate(g, DrawBody.ClientRectangle);

            // Translate autoscrolling coordinates:
            _BuffGrafx.Graphics.TranslateTransform(DrawBody.AutoScrollPosition.X, DrawBody.AutoScrollPosition.Y);
            
            // Clear back-buffer:
            _BuffGrafx.Graphics.Clear(DrawBody.BackColor);

            // Signals.
            foreach (CySignal signal in m_signalList)
            {
                signal.Draw(_BuffGrafx.Graphics, 100, true);
            }

            // Dragged over signal:
            if (_IsDragged && _DraggedSignal != null)
            {
                // The dragged copy follows the last mouse position in content coordinates.
                _DraggedSignal.Draw(_BuffGrafx.Graphics, 100, _MouseLocation, false);
            }

            // Border:
            Rectangle borderRectangle = new Rectangle(
                    (int)_BuffGrafx.Graphics.VisibleClipBounds.X,
                    (int)_BuffGrafx.Graphics.VisibleClipBounds.Y,
                    (int)_BuffGrafx.Graphics.VisibleClipBounds.Width,
                    (int)_BuffGrafx.Graphics.VisibleClipBounds.Height);

            if (m_isFocused)
            {
                ControlPaint.DrawBorder(_BuffGrafx.Graphics, borderRectangle, Color.Gray, ButtonBorderStyle.Solid);
            }
            else
            {
                ControlPaint.DrawBorder(_BuffGrafx.Graphics, borderRectangle, Color.LightGray, ButtonBorderStyle.Solid);
            }

            // Draw the previously rendered buffer:
            _BuffGrafx.Render(g);
        }

        // Hides a tool tip "on mouse leave" event.
        private void On_MouseLeave(object sender, EventArgs e)
        {
            _ToolTip.Hide(this);
            _ToolTipSignal = null;
        }

        // Mouse over the pocket control.
        // Pay attention: here the coordinates of the mouse cursor aren't equal to drawing coordinates!
        private void On_MouseMove(object sender, MouseEventArgs e)
        {
            // AutoScrollPosition is zero or negative when scrolled, so subtracting it turns a
            // DrawBody client point into content coordinates. With the view scrolled 60 down (Y =
            // -60), a mouse at y = 10 maps to content y = 70.
            Point lastLocation = e.Location - (Size)DrawBody.AutoScrollPosition;

            // Moves of up to 2 px on either axis are ignored, which avoids hit-testing and tooltip
            // work on every tiny move. _MouseLocation is only updated when the move is larger.
            if (!IsPointsAreNeighbours(_MouseLocation, lastLocation, 2, 2))
            {
                // A drag starts only while the left button is held after pressing on a signal and
                // the mouse has moved more than 2 px. DoDragDrop runs the drag loop until the drop
                // or cancel.
                if (_IsLeftButton && _DraggedSignal != null)
                {
                    _IsDragged = true;
                    DrawBody.DoDragDrop(_DraggedSignal, DragDropEffects.Move);
                }
                else
                {
                    _MouseLocation = lastLocation;
                    FindItemsAtCursor(lastLocation);
                    HighLightItemsAtCursor();
                    // The tooltip is placed from the raw event location, not from the scrolled
                    // content point.
                    ShowMouseToolTip(e.Location);
                }
            }
        }

        // Mouse DOWN over the Pocket Draw Body.
        private void On_MouseDown(object sender, MouseEventArgs e)
        {
            // This mirrors the SelectedSignal setter without calling it. A left click on empty
            // space clears the selection, and the event fires after the redraw request.
            bool selChanged = false;

            if (e.Button == MouseButtons.Left)
            {
                _IsLeftButton = true;
                Point lastLocation = e.Location - (Size)DrawBody.AutoScrollPosition;
                _DraggedSignal = FindSignalAtLocation(lastLocation);

                // Invalidate Change Event!
                if (m_selectedSignal != _DraggedSignal)
                {
                    selChanged = true;
                }

                // Invalidate Selection Of Current Signals:
                if (m_selectedSignal != null)
                {
                    m_selectedSignal.IsSelected = false;
                }

                m_selectedSignal = _DraggedSignal;
                if (m_selectedSignal != null)
                {
                    m_selectedSignal.IsSelected = true;
                }

                DrawBody.Invalidate();
            }

            if (selChanged)
            {
                OnSelectedSignalChanged();
            }
        }

        // Mouse UP over the Pocket Draw Body.
        private void On_MouseUp(object sender, MouseEventArgs e)
        {
            _IsLeftButton = false;
            _IsDragged = false;
        }

        // Mouse DOUBLE CLICK over the Pocket Draw Body.
        private void On_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Shows SignalProperty dialog with the specified signal:
            if (m_selectedSignal != null)
            {
                User_EditSignalProperties(m_selectedSignal);
            }
        }

        // DragOver Event is fired when the dragged signal is dragging into the Pocket.
        private void On_DragOver(object sender, DragEventArgs e)
        {
            // DragEventArgs carries screen coordinates. They are converted to DrawBody client
            // coordinates and then to content coordinates like mouse moves.
            Point screenCoordinates = DrawBody.PointToClient(new Point(e.X, e.Y));
            Point lastLocation = screenCoordinates - (Size)DrawBody.AutoScrollPosition;

            // The drag threshold is 1 px, finer than the 2 px used for plain mouse moves.
            if (!IsPointsAreNeighbours(_MouseLocation, lastLocation, 1, 1))
            {
                // Must run before CheckDropPossibility, which reads the m_signalAtCursor set here.
                FindItemsAtCursor(lastLocation);

                // Check and update drag object - A Hack: Do not know why this is sometimes
                //  either NULL or wrong:
                if (e.Data.GetDataPresent(typeof(CySignal)))
                {
                    _DraggedSignal = e.Data.GetData(typeof(CySignal)) as CySignal;
                    _DropResult = CheckDropPossibility(_DraggedSignal);
                }
                else
                {
                    _DropResult = SignalDropResults.ErrUnknownObject;
                }

                // Validate Drop Request:
                // Pay attention: 'e.Effect' may be not accepted if '_IsDragged' wasn't
                //  initializes at the time of drag creation for this control (not sent):
                switch (_DropResult)
                {
                    case SignalDropResults.Ok:
                        // Good.
                        e.Effect = DragDropEffects.Move;
                        break;
                    default:
                        // drop isn't possible -> do nothing:
                        e.Effect = DragDropEffects.None;
                        break;
                }

                // Invalidate Tooltip:
                _ToolTip.Hide(this);

                // Invalidate Cursor Position:
                _MouseLocation = lastLocation;

                // Redraw:
                InvalidateDraggedRegion();
            }
        }

        // DragDrop Event is fired when the mouse button is released.
        private void On_DragDrop(object sender, DragEventArgs e)
        {
            bool selChanged = false;

            if (e.Data.GetDataPresent(typeof(CySignal)))
            {
                // Hides tooltip:
                _ToolTip.Hide(this);

                _DraggedSignal = e.Data.GetData(typeof(CySignal)) as CySignal;

                // It considers drag point instead of frame drop point:
                switch (_DropResult)
                {
                    case SignalDropResults.Ok:

                        // Selection (SelectionChanged-Event):
                        if (m_selectedSignal != _DraggedSignal)
                        {
                            selChanged = true;
                        }
                        if (m_selectedSignal != null)
                        {
                            m_selectedSignal.IsSelected = false;
                        }

                        // Remove dragged signal from its owner:
                        ICySignalContainer signalOwner = _DraggedSignal.Owner;
                        // Detaching from the owner first means a signal dropped back into this
                        // pocket is removed and then re-appended at the end. If it was selected,
                        // that removal clears the selection through the setter.
                        if (signalOwner != null)
                        {
                            signalOwner.RemoveSignal(_DraggedSignal);
                        }

                        // Distribute Signals:
                        AddSignal(_DraggedSignal); // Pocket control
                        ScrollToSignal(_DraggedSignal);
                        
                        _DraggedSignal.IsSelected = true; // Selection.
                        _DraggedSignal.ID = -1; // Drop Signal's id.
                        m_selectedSignal = _DraggedSignal;
                        this.Focus();

                        // Pocket Redraw:
                        this.Invalidate();

                        break;
                }
            }

            // Invalidate Drag Info:
            _IsLeftButton = false;
            _IsDragged = false;
            _DraggedSignal = null;
            if (selChanged)
            {
                OnSelectedSignalChanged();
            }
        }

        // On_DragEnter Event is fired when the mouse drag pointer enters into the pocket area.
        private void On_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(CySignal)))
            {
                e.Effect = DragDropEffects.Move;

                // Setting this makes RedrawAll draw the floating copy of the dragged signal.
                _IsDragged = true;
                _DraggedSignal = e.Data.GetData(typeof(CySignal)) as CySignal;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        // On_DragLeave Event is fired when the mouse drag pointer leaves the pocket.
        private void On_DragLeave(object sender, EventArgs e)
        {
            // Invalidate Drag Info:
            _ToolTip.Hide(this);
            _IsDragged = false;
            _DraggedSignal = null;

            // Redraw:
            InvalidateDraggedRegion();
        }
        #region Private - Pocket Data Display

        // Find all the items at mouse cursor while mouse moves on the pocket control.
        private void FindItemsAtCursor(Point mouseLocation)
        {
            CySignal tmpSignal = FindSignalAtLocation(mouseLocation);

            // Updated:
            if (tmpSignal != m_signalAtCursor)
            {
                m_signalAtCursor = tmpSignal;

                // Fire SignalAtCursorChanged Event:
                OnSignalAtCursorChanged();
            }
        }

        // Find a Signal with the specified coordinates.
        private CySignal FindSignalAtLocation(Point location)
        {
            // The first signal in list order whose rectangle contains the point wins. Stacked rows
            // do not overlap while the spacing is not negative.
            for (int counter = 0; counter < m_signalList.Count; counter++)
            {
                if (m_signalList[counter].Rectangle.Contains(location))
                {
                    return m_signalList[counter];
                }
            }

            return null;
        }

        private static bool IsPointsAreNeighbours(Point point1, Point point2, Size delta)
        {
            return IsPointsAreNeighbours(point1, point2, delta.Width, delta.Height);
        }

        // To Escape Much More Mouse_Over Events for A New Position is Too Small:
        private static bool IsPointsAreNeighbours(Point point1, Point point2, int deltaX, int deltaY)
        {
            // Bounds are inclusive. With delta 2, a move from x = 10 to x = 12 still counts as
            // neighbouring, while x = 13 does not.
            if (point1.X > point2.X + deltaX ||
                point1.X < point2.X - deltaX ||
                point1.Y > point2.Y + deltaY ||
                point1.Y < point2.Y - deltaY)
            {
                return false;
            }

            return true;
        }
        #endregion

        // Check a possibility of dropping at As Maximum a Single Signal Frame.
        // Returns SignalDropResults.Ok success otherwise returns an error code
        //  (it is suitable for the most siutations).
        private SignalDropResults CheckDropPossibility(CySignal draggedSignal)
        {
            // Signal Dragged As Drop Check Position Order:
            // Check Drop In A Single Signal Pocket: we have reached the max limit:
            if (m_signalAtCursor != null && 
                !m_signalAtCursor.Equals(draggedSignal))
            {
                return SignalDropResults.ErrPlaceIsNotFree;
            }

            return SignalDropResults.Ok;
        }

        #region Private - ToolTip Visualization

        private void ShowMouseToolTip(int xPos, int yPos)
        {
            ShowMouseToolTip(new Point(xPos, yPos));
        }

        // Shows a message "on mouse pointer hover" if the mouse pointer is placed in the bit cell.
        private void ShowMouseToolTip(Point position)
        {
            if (ShowToolTips)
            {
                CySignal signalAtCursor = SignalAtCursor;

                // The tooltip is only re-shown when the hovered signal changes. Leaving every
                // signal just hides it.
                if (signalAtCursor == _ToolTipSignal)
                {
                    // no changes.
                    return;
                }

                _ToolTip.Hide(this);
                _ToolTipSignal = signalAtCursor;

                // Update Tooltip:
                if (signalAtCursor != null)
                {
                    _ToolTipControl.Associate(signalAtCursor, null);
                    _ToolTip.Show(this, position + _ToolTipOffset, 6000);
                }
            }
        }
        #endregion

        // Highlights all the items (select color, background color, e.t.c.) which are at the mouse cursor.
        private void HighLightItemsAtCursor()
        {
        }

        // Invalidates the region under dragging. Signal Pocket Control:
        private void InvalidateDraggedRegion()
        {
            DrawBody.Invalidate();
        }

        #region Events Firing:

        // SignalAtCursorChanged event occurs while mouse pointer moves over the pocket control.
        private void OnSignalAtCursorChanged()
        {
            if (SignalAtCursorChanged != null)
            {
                SignalAtCursorChanged(this, new EventArgs());
            }
        }

        // SelectedSignalChanged event occurs after a signal deletion, selection.
        private void OnSelectedSignalChanged()
        {
            // Fire SelectedSignalChanged Event:
            if (SelectedSignalChanged != null)
            {
                SelectedSignalChanged(this, new EventArgs());
            }
        }

        // Updates Pocket Control Legend:
        //  It doesn't work correctly if I use a syncronous method call OnUpdateLegend().
        private void OnUpdateLegend()
        {
            // UpdateLegend Event:
            if (UpdateLegend != null)
            {
                // The handler runs asynchronously on a thread-pool thread, so it must marshal to
                // the UI thread itself. BeginInvoke on a delegate requires a single target.
                UpdateLegend.BeginInvoke(this, new EventArgs(), null, null);
            }

            // PropertyChanged Event
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(""));
            }
        }
        #endregion Events Firing.

        #region Private Fields:

        // Associated with LIN Frame.
        private Size m_bitSize;
        private Point m_offset;
        private int m_spaceBtwSignals;

        private CySignal m_signalAtCursor; // Active Under Mouse Frame.
        private CySignal m_selectedSignal;
        private List<CySignal> m_signalList;
        private bool m_isFocused;
        private SignalsSortOrder m_sortOrder;

        private CySignalContainer m_signalContainer;
        #endregion
        #region Private Fields. Pocket Extended Data Members:

        private BufferedGraphicsContext _BuffContext; // Buffering data context.
        private BufferedGraphics _BuffGrafx; // Buffering context.
        private Point _MouseLocation;
        private bool _IsLeftButton;
        private bool _IsDragged;
        private SignalDropResults _DropResult;
        private CySignal _DraggedSignal;
        private CyControlBasedToolTip _ToolTip;
        private CySignalFrameToolTipControl _ToolTipControl;
        private Size _ToolTipOffset;
        private CySignal _ToolTipSignal;
        #endregion

        // Clean Up Any Resources Being Used.
        protected override void Dispose(bool disposing)
        {
            // Releases the last back buffer allocated by RedrawAll.
            if (disposing)
            {
                // Disposing important:
                if (_BuffGrafx != null)
                {
                    _BuffGrafx.Dispose();
                    _BuffGrafx = null;
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private IContainer components;
        private Panel panTrash;
        private Panel panTop;
        private ImageList imgLstButtons16;
        private ToolTip toolTip_Main;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripSplitButton toolStripSplitButton1;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripButton toolStripButton3;
        private CySignalPocketBody DrawBody;
        private ToolStripSeparator toolStripSeparator1;

        /// <summary>
        /// The top panel and toolbar are created hidden, so only DrawBody is visible. DrawBody
        /// fills what the top-docked panel leaves.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CySignalPocket));
            this.imgLstButtons16 = new ImageList(this.components);
            this.panTrash = new Panel();
            this.panTop = new Panel();
            this.toolTip_Main = new ToolTip(this.components);
            this.toolStrip1 = new ToolStrip();
            this.toolStripButton1 = new ToolStripButton();
            this.toolStripButton2 = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripSplitButton1 = new ToolStripSplitButton();
            this.toolStripMenuItem1 = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripMenuItem();
            this.toolStripMenuItem3 = new ToolStripMenuItem();
            this.toolStripButton3 = new ToolStripButton();
            this.DrawBody = new CySignalPocketBody();
            this.panTop.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgLstButtons16
            // 
            this.imgLstButtons16.ImageStream = (ImageListStreamer)resources.GetObject("imgLstButtons16.ImageStream");
            this.imgLstButtons16.TransparentColor = Color.Transparent;
            this.imgLstButtons16.Images.SetKeyName(0, "Add16");
            this.imgLstButtons16.Images.SetKeyName(1, "Delete16");
            this.imgLstButtons16.Images.SetKeyName(2, "SortAtoZ16");
            this.imgLstButtons16.Images.SetKeyName(3, "Bars16");
            this.imgLstButtons16.Images.SetKeyName(4, "SortTypes16");
            this.imgLstButtons16.Images.SetKeyName(5, "RecycleBin16");
            // 
            // panTrash
            // 
            this.panTrash.BackgroundImage = (Image)resources.GetObject("panTrash.BackgroundImage");
            this.panTrash.Location = new Point(3, 2);
            this.panTrash.Name = "panTrash";
            this.panTrash.Size = new Size(32, 32);
            this.panTrash.TabIndex = 1;
            this.panTrash.Visible = false;
            // 
            // panTop
            // 
            this.panTop.Controls.Add(this.panTrash);
            this.panTop.Dock = DockStyle.Top;
            this.panTop.Enabled = false;
            this.panTop.Location = new Point(0, 0);
            this.panTop.Name = "panTop";
            this.panTop.Size = new Size(253, 36);
            this.panTop.TabIndex = 3;
            this.panTop.Visible = false;
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = Color.Transparent;
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new Size(32, 32);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripButton1,
                this.toolStripButton2,
                this.toolStripSeparator1,
                this.toolStripSplitButton1,
                this.toolStripButton3});
            this.toolStrip1.Location = new Point(0, 40);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(253, 39);
            this.toolStrip1.TabIndex = 5;
            this.toolStrip1.Visible = false;
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = (Image)resources.GetObject("toolStripButton1.Image");
            this.toolStripButton1.ImageTransparentColor = Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new Size(36, 36);
            this.toolStripButton1.Text = "toolStripButton1";
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = (Image)resources.GetObject("toolStripButton2.Image");
            this.toolStripButton2.ImageTransparentColor = Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new Size(36, 36);
            this.toolStripButton2.Text = "toolStripButton2";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 39);
            // 
            // toolStripSplitButton1
            // 
            this.toolStripSplitButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButton1.DropDownItems.AddRange(new ToolStripItem[] {
                this.toolStripMenuItem1,
                this.toolStripMenuItem2,
                this.toolStripMenuItem3});
            this.toolStripSplitButton1.Image = (Image)resources.GetObject("toolStripSplitButton1.Image");
            this.toolStripSplitButton1.ImageTransparentColor = Color.Magenta;
            this.toolStripSplitButton1.Name = "toolStripSplitButton1";
            this.toolStripSplitButton1.Size = new Size(48, 36);
            this.toolStripSplitButton1.Text = "toolStripSplitButton1";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Image = (Image)resources.GetObject("toolStripMenuItem1.Image");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(179, 22);
            this.toolStripMenuItem1.Text = "toolStripMenuItem1";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Image = (Image)resources.GetObject("toolStripMenuItem2.Image");
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new Size(179, 22);
            this.toolStripMenuItem2.Text = "toolStripMenuItem2";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Image = (Image)resources.GetObject("toolStripMenuItem3.Image");
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new Size(179, 22);
            this.toolStripMenuItem3.Text = "toolStripMenuItem3";
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.Alignment = ToolStripItemAlignment.Right;
            this.toolStripButton3.BackgroundImage = (Image)resources.GetObject("toolStripButton3.BackgroundImage");
            this.toolStripButton3.BackgroundImageLayout = ImageLayout.Center;
            this.toolStripButton3.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Enabled = false;
            this.toolStripButton3.Image = (Image)resources.GetObject("toolStripButton3.Image");
            this.toolStripButton3.ImageTransparentColor = Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.RightToLeft = RightToLeft.No;
            this.toolStripButton3.Size = new Size(36, 36);
            // 
            // DrawBody
            // 
            this.DrawBody.BackgroundImageLayout = ImageLayout.Zoom;
            this.DrawBody.Dock = DockStyle.Fill;
            this.DrawBody.Location = new Point(0, 36);
            this.DrawBody.Name = "DrawBody";
            this.DrawBody.Size = new Size(253, 268);
            this.DrawBody.TabIndex = 6;
            // 
            // CySignalPocket
            // 
            this.Controls.Add(this.DrawBody);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.panTop);
            this.Name = "SignalPocket";
            this.Size = new Size(253, 304);
            this.panTop.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
