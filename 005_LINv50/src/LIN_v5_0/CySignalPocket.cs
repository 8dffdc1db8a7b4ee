using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;


namespace LIN_v5_0
{
    /// <summary>
    /// Provides containing for Signal objects. 
    /// </summary>
    public partial class CySignalPocket : UserControl, ICySignalContainer
    {
        #region Attributes

        #region Private Attributes

        /// <summary>
        /// Size of the bit.
        /// </summary>
        private Size m_bitSize;

        /// <summary>
        /// Point of the upper left corner of the first signal in the pocket.
        /// </summary>
        private Point m_offset;

        /// <summary>
        /// Amount of blank pixels between the two signals in X dimension.
        /// </summary>
        private int m_spaceBtwSignals;

        /// <summary>
        /// Signal, which is in a mouse cursor on the current moment.
        /// </summary>
        private CySignal m_signalAtCursor;

        /// <summary>
        /// Signal, which is selected in pocket on current moment.
        /// </summary>
        private CySignal m_selectedSignal;

        /// <summary>
        /// Collection of the signals, that are in the current signal pocket.
        /// </summary>
        private List<CySignal> m_signalList;

        private SignalsSortOrder m_sortOrder = SignalsSortOrder.None;
        private bool m_sortOrderDescending = true;

        /// <summary>
        /// User Control gotten focus.
        /// </summary>
        private bool m_isFocused;

        /// <summary>
        /// Returns container that is associated with a current pocket.
        /// </summary>
        private CySignalContainer m_signalContainer;

        #region helper variables

        private BufferedGraphicsContext _BuffContext;

        private BufferedGraphics _BuffGrafx;

        private Point _MouseLocation;

        private bool _IsLeftButton;

        private bool _IsDragged;

        private SignalDropResults _DropResult;

        /// <summary>
        /// Signal, that is dragged on current moment or siignal,
        /// that caused the DragDrop Event
        /// </summary>
        private CySignal _DraggedSignal;

        private CyControlBasedToolTip _ToolTip;
        private CySignalFrameToolTipControl _ToolTipControl;
        private Size _ToolTipOffset;
        private CySignal _ToolTipSignal;

        #endregion

        #endregion

        #endregion


        #region Public Properties

        #region Appearances

        /// <summary>
        /// It is a part of Shared Signal Frame appearance.
        /// 
        /// 
        /// If signal will be added from byte array legend, this appearance 
        /// will be assigned to the signal.
        /// It will not be changed until the User change it's properties.
        /// 
        /// </summary>
        [Category("SignalPocket.Appearance")]
        [Description("Default Signals Appearance")]
        public CySignalAppearance DefaultSignalAppearance { get; set; }


        /// <summary>
        /// First Data Frame Top\Left offset
        /// </summary>
        [Category("SignalPocket.Appearance")]
        [Description("First Data Frame Top\\Left offset")]
        public Point Offset { get { return m_offset; } }


        /// <summary>
        /// Blanc Vertical Space between two Frames
        /// </summary>
        [Category("SignalPocket.Appearance")]
        [Description("Blanc Vertical Space between two Frames")]
        public int SpaceBtwSignals { get { return m_spaceBtwSignals; } }


        /// <summary>
        /// One bit area Size in points
        /// </summary>
        [Category("SignalPocket.Appearance")]
        [Description("One bit area Size in points")]
        public Size BitSize { get { return m_bitSize; } }


        [Category("DataFrame.Appearance")]
        [Description("Data Frame Drawing Rectangle")]
        public Rectangle DrawRectangle { get { return DrawBody.ClientRectangle; } }


        [Category("SignalPocket.Appearance")]
        [Description("Show DataFrames and Signals Tips")]
        public bool ShowToolTips { get; set; }

        #endregion


        #region Behavior

        [Category("SignalPocket.Behavior")]
        [Description("Associated Signals Collection")]
        public List<CySignal> SignalList { get { return m_signalList; } }


        [Browsable(false)]
        public CySignal SignalAtCursor { get { return m_signalAtCursor; } }


        public CySignal SelectedSignal
        {
            get { return m_selectedSignal; }
            set
            {
                // The change event and repaint only fire when the reference actually changes.
                // IsSelected flags are still rewritten on every set, which keeps the flags
                // consistent with the field even when the same signal is set again.
                bool doEvent = false;
                if(!(m_selectedSignal == value))
                    doEvent = true;
                if(m_selectedSignal != null)
                    m_selectedSignal.IsSelected = false;
                if(value != null)
                    value.IsSelected = true;
                m_selectedSignal = value;
                if(doEvent)
                {
                    DrawBody.Invalidate();
                    OnSelectedSignalChanged();
                }
            }
        }
        
        [Category("SignalPocket.Behavior")]
        public bool IsFocused
        {
            get { return m_isFocused; }
            set
            {
                if( m_isFocused != value )
                {
                    m_isFocused = value;
                    DrawBody.Invalidate();
                }
            }
        }


        [Category("SignalPocket.Behavior")]
        public CySignalContainer SignalContainer 
        {
            get { return m_signalContainer; }
            set 
            { 
                m_signalContainer = value;
                RecalculateVariables();
            }
        }

        [Category("SignalPocket.Behavior")]
        public SignalsSortOrder SortOrder
        {
            get { return m_sortOrder; }
            set 
            { 
                // Setting the same order is ignored. User_Sort calls Sort directly, so calling it
                // repeatedly with one order toggles the direction.
                if(m_sortOrder == value ) return;
                m_sortOrder = value;
                Sort(m_sortOrder);
            }
        }
        #endregion

        #endregion


        #region Events

        /// <summary>
        /// Occurs when node under cursor is changed.
        /// </summary>
        public event System.EventHandler SignalAtCursorChanged;
        private void OnSignalAtCursorChanged()
        {
            if(SignalAtCursorChanged != null)
                SignalAtCursorChanged(this, new EventArgs());
        }


        /// <summary>
        /// Occurs when selected node is changed.
        /// </summary>
        public event System.EventHandler SelectedSignalChanged;
        private void OnSelectedSignalChanged()
        {
            if (SelectedSignalChanged != null)
                SelectedSignalChanged(this, new EventArgs());
        }


        /// <summary>
        /// Occurs when Signal is changed or deleted
        /// </summary>
        public event System.EventHandler UpdateLegend;
        private void OnUpdateLegend()
        {
            if (UpdateLegend != null)
                UpdateLegend(this, new EventArgs());

            // An empty property name in PropertyChangedEventArgs means that all properties may
            // have changed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(""));
        }


        /// <summary>
        /// Occurs when the value of a property is changed 
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion
       

        #region Constructors

        /// <summary>
        /// CySignalPocket Constructor.
        /// 
        /// Calls CySignalPocket(CySignalContainer) constructor passing null 
        /// as a parameter.
        /// </summary>
        public CySignalPocket()
            : this(null)
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="signalContainer"></param>
        public CySignalPocket(CySignalContainer signalContainer)
            : base()
        {
            #region Component Initialization

            InitializeComponent();
            DrawBody.AutoScroll = true;
            DrawBody.AllowDrop = true;
            BackColor = Color.PaleGoldenrod;

            #endregion

            #region Appearance Initialization

            // Bit cells are 20 by 20 pixels. The first signal is offset by one bit in each
            // direction, and rows are separated by a 10 pixel gap.
            m_bitSize = new Size(20, 20);// fix point pixelate bug
            m_offset = new Point(m_bitSize.Width, m_bitSize.Height);
            m_spaceBtwSignals = 10;
            ShowToolTips = true;

            #endregion

            #region Variables Initialization

            m_isFocused = false;
            _MouseLocation = new Point();
            _IsLeftButton = false;
            _IsDragged = false;
            _DraggedSignal = null;
            _DropResult = SignalDropResults.ErrOutOfFrame;
            _ToolTip = new CyControlBasedToolTip();
            _ToolTip.DrawFlags = CyControlBasedToolTip.CyDrawingMethods.FADE_RIGHT;
            _ToolTipControl = new CySignalFrameToolTipControl();
            _ToolTip.SetAssociatedControl(_ToolTipControl);
            _ToolTipOffset = new Size(15, 15);
            // The container may be null. The add and edit dialogs then use the constructors
            // without a container, and dropping a signal needs a container.
            m_signalContainer = signalContainer;
            m_signalAtCursor = null;
            m_selectedSignal = null;
            m_signalList = new List<CySignal>();
            DefaultSignalAppearance = new CySignalAppearance();
            _BuffContext = BufferedGraphicsManager.Current;


            #endregion

            RecalculateVariables();


            #region Event Handlers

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

            #endregion
        }

        #endregion


        #region Private Methods

        #region Initialization

        /// <summary>
        /// Recalculates all variables in the appropriate way.
        /// 
        /// Should be invoked at paint problems.
        /// </summary>
        private void RecalculateVariables()
        {
            // buffer context
            _BuffContext.MaximumBuffer = new Size(DrawBody.ClientSize.Width + 1,
                                                  DrawBody.ClientSize.Height + 1);

            // scrolling properties
            int vertMaxSize = m_bitSize.Height + m_spaceBtwSignals;
            // Scrolling steps through one signal row vertically, which is the bit height plus the
            // gap, and one bit horizontally. A large change is four steps. With the defaults, that
            // is 30 and 120 pixels vertically, and 20 and 80 pixels horizontally.
            int hoztMaxSize = m_bitSize.Width;
            DrawBody.VerticalScroll.LargeChange = 4*vertMaxSize;
            DrawBody.VerticalScroll.SmallChange = vertMaxSize;
            DrawBody.HorizontalScroll.LargeChange = 4*hoztMaxSize;
            DrawBody.HorizontalScroll.SmallChange = hoztMaxSize;
        }

        #endregion


        /// <summary>
        /// Calculates the positions of all signals and places them artificially one 
        /// below the other, and after that calculates the area size of the signal pocket.
        /// Can be invoked after pocket rebuilt.
        /// </summary>
        public void RecalculateOffsets()
        {
            Size area = new Size(0, 0);
            // Signals are stacked in list order starting at m_offset. Each one sits one bit height
            // plus the gap below the previous one, and keeps its own size. With the defaults, tops
            // fall at 20, 50, 80, and so on.
            Point startP = new Point(m_offset.X, m_offset.Y);
            foreach (CySignal signal in m_signalList)
            {
                signal.Rectangle = new Rectangle(startP, signal.Rectangle.Size);

                startP.Y += (m_bitSize.Height + m_spaceBtwSignals);

                if (signal.Rectangle.Right > area.Width)
                    area.Width = signal.Rectangle.Right;
                if (signal.Rectangle.Bottom > area.Height)
                    area.Height = signal.Rectangle.Bottom;
            }

            // One extra bit of width and height is added past the furthest signal edge, so the
            // last signal is not flush with the scroll limit.
            DrawBody.AutoScrollMinSize = area + m_bitSize;
            DrawBody.Invalidate();
        }


        /// <summary>
        /// Shows add signal dialog to user.
        /// 
        /// If user confirms it, creates a new signal and adds it to a pocket.
        /// </summary>
        /// <returns>True if dialog confirmed and signal is added, otherwise false</returns>
        public bool User_AddSignal()
        {
            return User_AddSignal(string.Empty);
        }


        /// <summary>
        /// Shows add signal dialog to user for signal with specified name.
        /// </summary>
        /// <param name="signalName"></param>
        /// <returns>True if dialog confirmed and signal is added, otherwise false</returns>
        public bool User_AddSignal(string signalName)
        {
            bool ret = false;

            CySignalsPropertiesDialog dialog;
            if(m_signalContainer != null)
                dialog = new CySignalsPropertiesDialog(m_signalContainer.GetAllSignals(), m_signalContainer.IsLIN13Compatibility, m_signalContainer.IsJ2602Compliance);
            else
                dialog = new CySignalsPropertiesDialog(false, false);
            // A null or empty name leaves the dialog's own default name in place.
            if( !string.IsNullOrEmpty(signalName) )
                dialog.SignalName = signalName;
            
            DialogResult re = dialog.ShowDialog();

            if (re == DialogResult.OK)
            {
                CySignal newSignal = new CySignal();
                dialog.GetSignalProperies(newSignal);
                AddSignal(newSignal);
                ScrollToSignal(newSignal);
                SelectedSignal = newSignal;
                Focus();
                ret = true;
            }

            dialog.Dispose();
            return ret;
        }


        public bool User_DeleteSelectedSignal()
        {
            bool ret = false;

            if(SelectedSignal != null)
            {
                DeleteSelectedSignal();
                ret = true;
            }

            return ret;
        }


        public bool User_DeleteAllSignals()
        {
            bool ret = false;

            if(m_signalList.Count > 0 )
            {
                DialogResult re = MessageBox.Show(Properties.Resources.AskDeleteSignalsFromPocket,
                                                  Properties.Resources.CaptWarning,
                                                  MessageBoxButtons.YesNo,
                                                  MessageBoxIcon.Warning,
                                                  MessageBoxDefaultButton.Button1);

                if(re == DialogResult.Yes)
                {
                    DeleteAllSignals(false);
                    ret = true;
                }
            }

            return ret;
        }


        public bool User_EditSignalProperties(CySignal signal)
        {
            bool ret = false;

            if (signal != null && m_signalList.Contains(signal))
            {
                // The hover tooltip is hidden before the modal dialog opens, so it does not stay
                // over the dialog.
                _ToolTip.Hide(this);
                CySignalsPropertiesDialog dialog;
                if (m_signalContainer != null)
                    dialog = new CySignalsPropertiesDialog(signal, m_signalContainer.GetAllSignals(), m_signalContainer.IsLIN13Compatibility, m_signalContainer.IsJ2602Compliance);
                else
                    dialog = new CySignalsPropertiesDialog(signal, false, false);

                DialogResult re = dialog.ShowDialog();

                if (re == DialogResult.OK)
                {
                    dialog.GetSignalProperies(signal);
                    DrawBody.Invalidate();
                    ret = true;
                    OnUpdateLegend();
                }
                dialog.Dispose();
            }

            return ret;
        }


        public void User_Sort(SignalsSortOrder order)
        {
            Sort(order);
        }


        #endregion


        #region Public Methods

        #region Signals Management

        /// <summary>
        /// Adds a signal to the end of the signal pocket.
        /// By default recalculates offsets and invokes legend update.
        /// </summary>
        /// <param name="signal">Signal</param>
        public void AddSignal(CySignal signal)
        {
            AddSignal(signal, true);
        }

        /// <summary>
        /// Adds a signal to the end of the signal pocket.
        /// If update parameter is true, recalculates offsets and invokes legend update.
        /// </summary>
        /// <param name="signal">Signal</param>
        /// <param name="update">True for update, false for sustain current ordering</param>
        public void AddSignal(CySignal signal, bool update)
        {
            AddSignal(signal, m_signalList.Count, update);
        }

        /// <summary>
        /// Adds a signal to the end of the signal pocket.
        /// If update parameter is true, recalculates offsets and invokes legend update.
        /// </summary>
        /// <param name="signal">Signal</param>
        /// <param name="dstSignalIndex">Destination index</param>
        /// <param name="update">True for update, false for sustain current ordering</param>
        public void AddSignal(CySignal signal, int dstSignalIndex, bool update)
        {
            if (signal != null && dstSignalIndex >= 0)
            {
                // Inserting into the pocket detaches the signal from any frame, so FrameID and ID
                // are set to -1 and the pocket becomes the owner. An index past Count makes
                // List.Insert throw. A negative index or a null signal is ignored without any
                // action.
                signal.Index = dstSignalIndex;
                signal.Owner = this;
                signal.FrameID = -1;
                signal.ID = -1;

                m_signalList.Insert(dstSignalIndex, signal);

                // With update set to false, the caller must call RecalculateOffsets and raise the
                // legend update after a batch of adds. Until then, positions are stale.
                if (update)
                {
                    RecalculateOffsets();
                    OnUpdateLegend();
                }
            }
        }


        /// <summary>
        /// Scrolls pocket area to the specified signal.
        /// </summary>
        /// <param name="signal">CySignal</param>
        public void ScrollToSignal(CySignal signal)
        {
            if (signal != null)
            {
                // The scroll position is reset first, so the temporary control's location is taken
                // in unscrolled content coordinates.
                DrawBody.AutoScrollPosition = new Point(0, 0);

                // This is a throwaway child control placed around the signal so that
                // ScrollControlIntoView can do the scrolling. The control is removed and disposed
                // at once.
                Control c = new Control();
                c.Size = signal.Rectangle.Size;
                DrawBody.Controls.Add(c);
                c.SendToBack();
                // The offset by half the client size makes the scroll bring the signal roughly to
                // the centre of the view rather than to an edge.
                c.Location = new Point(signal.Rectangle.Location.X - signal.Rectangle.Width / 2 + ClientRectangle.Width / 2,
                                       signal.Rectangle.Location.Y + signal.Rectangle.Height / 2 + ClientRectangle.Height / 2);
                DrawBody.ScrollControlIntoView(c);
                DrawBody.Controls.Remove(c);
                c.Dispose();
            }
        }


        /// <summary>
        /// Removes signals from the pocket. 
        /// Does not dispose it.
        /// </summary>
        /// <param name="signalsList">Signals List</param>
        public void RemoveSignal(List<CySignal> signalsList)
        {
            if (signalsList != null)
            {
                for (int i = 0; i < signalsList.Count; i++)
                    RemoveSignal(signalsList[i]);
            }
        }


        /// <summary>
        /// Removes signal from the pocket, 
        /// but does not dispose a signal.
        /// </summary>
        /// <param name="signal">Signal to remove</param>
        public void RemoveSignal(CySignal signal)
        {
            if (signal != null)
            {
                // Ownership is cleared even if the signal is not in this pocket. Clearing the
                // selection goes through the setter, so SelectedSignalChanged fires. No legend
                // update is raised here.
                signal.Owner = null;
                if (m_signalList.Contains(signal))
                    m_signalList.Remove(signal);
                if (signal == m_selectedSignal)
                    SelectedSignal = null;

                RecalculateOffsets();
            }
        }


        /// <summary>
        /// Finds and deletes all signals of the specified attribute.
        /// Signals do not diposed.
        /// </summary>
        /// <param name="signalAttribute">Attribute to search for</param>
        public void DeleteSignals(CySignalAttribute signalAttribute)
        {
            List<CySignal> foundSignals = CySignalSearch.FindSignals(m_signalList, signalAttribute);
            if (foundSignals != null)
                RemoveSignal(foundSignals);
        }


        /// <summary>
        /// Deletes all byte array signals.
        /// Does not dispose signals being removed.
        /// </summary>
        public void DeleteByteArraySignals()
        {
            // The loop walks backwards because RemoveSignal shrinks the list during the walk.
            for (int i = m_signalList.Count - 1; i >= 0; i--)
            {
                if (m_signalList[i].Type == SignalTypes.ByteArray)
                {
                    RemoveSignal(m_signalList[i]);
                }
            }
        }

        
        public void DeleteSelectedSignal()
        {
            if (m_selectedSignal != null)
            {
                m_signalList.Remove(m_selectedSignal);
                // Unlike RemoveSignal, this disposes the signal. It also fires the
                // selection-changed event directly, because the field is cleared without using the
                // setter.
                m_selectedSignal.Dispose();
                m_selectedSignal = null;

                RecalculateOffsets();
                OnSelectedSignalChanged();
                OnUpdateLegend();
            }
        }


        /// <summary>
        /// Removes all signals from list and disposes it
        /// </summary>
        public void DeleteAllSignals(bool forceDeleteAll)
        {
            bool fireSegnalChanged = false;
            List<CySignal> notDeleted = new List<CySignal>();

            foreach (CySignal signal in m_signalList)
            {
                if (signal.IsSelected)
                    fireSegnalChanged = true;

                // Unless forceDeleteAll is set, signals with the RESPONSE_ERROR attribute survive.
                // They are kept in their original relative order, and every other signal is
                // disposed.
                if (!forceDeleteAll && signal.Attribute == CySignalAttribute.RESPONSE_ERROR)
                    notDeleted.Add(signal);
                else
                    signal.Dispose();
            }

            m_signalList.Clear();
            if (notDeleted != null && notDeleted.Count > 0)
                m_signalList.AddRange(notDeleted);

            RecalculateOffsets();
            // A selected signal triggers the selection reset even if that signal is one of the
            // kept RESPONSE_ERROR signals.
            if (fireSegnalChanged)
            {
                m_selectedSignal = null;
                OnSelectedSignalChanged();
            }
            OnUpdateLegend();
        }


        public void Sort(SignalsSortOrder order)
        {
            // Choosing the same order again flips the direction. A new order always starts
            // ascending. When the previous order was Type, or Length when sorting by Type, it
            // becomes the secondary key.
            SignalsSortOrder currentOrder = m_sortOrder;
            m_sortOrder = order;
            if (currentOrder == m_sortOrder)
                m_sortOrderDescending = !m_sortOrderDescending;
            else
                m_sortOrderDescending = false;
            // CySignalComparator.Descending is shared static state. It is set only for this sort
            // and restored afterwards, so other users of the comparator are not affected.
            bool oldSortDirection = CySignalComparator.Descending;
            CySignalComparator.Descending = m_sortOrderDescending;
            switch (order)
            {
                case SignalsSortOrder.Name:
                    if( currentOrder == SignalsSortOrder.Type )
                        m_signalList.Sort(CySignalComparator.ByNameType);
                    else
                        m_signalList.Sort(CySignalComparator.ByNameLength);
                    RecalculateOffsets();
                    break;
                case SignalsSortOrder.Length:
                    if (currentOrder == SignalsSortOrder.Type)
                        m_signalList.Sort(CySignalComparator.ByLengthType);
                    else
                        m_signalList.Sort(CySignalComparator.ByLengthName);
                    RecalculateOffsets();
                    break;
                case SignalsSortOrder.Type:
                    if (currentOrder == SignalsSortOrder.Length)
                        m_signalList.Sort(CySignalComparator.ByTypeLength);
                    else
                        m_signalList.Sort(CySignalComparator.ByTypeName);
                    RecalculateOffsets();
                    break;
                case SignalsSortOrder.None: break;
                default: break;
            }
            CySignalComparator.Descending = oldSortDirection;
        }
        public void Sort(SignalsSortOrder order, bool descending)
        {
        }

        #endregion


        #region Redrawing

        #endregion

        #endregion


        #region Event Handlers

        #region Pocket Events

        /// <summary>
        /// Handles all events that invoke redrawing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDrawBody_Paint(object sender, PaintEventArgs e)
        {
            RedrawAll(e.Graphics);
        }


        /// <summary>
        /// Redraws all data on the buffer grafx and rednders it
        /// on the specified grafx.
        /// </summary>
        /// <param name="g">Output grafics</param>
        private void RedrawAll(Graphics g)
        {
            // A new back buffer is allocated on every paint to match the current client size. The
            // previous buffer is disposed first so graphics handles do not leak.
            if (_BuffGrafx != null)
            {
                _BuffGrafx.Dispose();
                _BuffGrafx = null;
            }
            _BuffGrafx = _BuffContext.Allocate(g, DrawBody.ClientRectangle);
            // Signals are drawn in content coordinates. Translating by the negative scroll offset
            // places them where they are visible, so the same rectangles work for hit testing and
            // painting.
            _BuffGrafx.Graphics.TranslateTransform(DrawBody.AutoScrollPosition.X, DrawBody.AutoScrollPosition.Y);
            _BuffGrafx.Graphics.Clear(DrawBody.BackColor);

            // signals
            foreach (CySignal signal in m_signalList)
            {
                signal.Draw(_BuffGrafx.Graphics, 100, true);
            }

            // dragged signal
            if (_IsDragged && _DraggedSignal != null)
            {
                // The dragged copy is drawn at the last recorded mouse location, which is in
                // content coordinates. That location is updated in On_DragOver.
                _DraggedSignal.Draw(_BuffGrafx.Graphics, 100, _MouseLocation, false);
            }

            // focus and background
            Rectangle rect = new Rectangle((int)_BuffGrafx.Graphics.VisibleClipBounds.X,
                                           (int)_BuffGrafx.Graphics.VisibleClipBounds.Y,
                                           (int)_BuffGrafx.Graphics.VisibleClipBounds.Width,
                                           (int)_BuffGrafx.Graphics.VisibleClipBounds.Height);
            if (m_isFocused)
            {
                // A darker border shows that the pocket has focus. A lighter border shows that it
                // does not.
                ControlPaint.DrawBorder(_BuffGrafx.Graphics, rect, Color.Gray, ButtonBorderStyle.Solid);
            }
            else
            {
                ControlPaint.DrawBorder(_BuffGrafx.Graphics, rect, Color.LightGray, ButtonBorderStyle.Solid);
            }

            _BuffGrafx.Render(g);
        }


        private void On_MouseLeave(object sender, EventArgs e)
        {
            _ToolTip.Hide(this);
            // Clearing the remembered signal makes the tooltip show again when the cursor
            // re-enters over the same signal.
            _ToolTipSignal = null;
        }


        private void On_MouseMove(object sender, MouseEventArgs e)
        {
            // Mouse coordinates are client coordinates. Subtracting AutoScrollPosition, which is
            // zero or negative, turns them into content coordinates, the same space as signal
            // rectangles. For example, at scroll (0, -40) a client point (10, 5) maps to content
            // point (10, 45).
            Point newMouseLocation = e.Location - (Size)DrawBody.AutoScrollPosition;
            // Moves of two pixels or less in either axis are ignored. This keeps jitter from
            // starting a drag or re-running hit testing on every mouse event.
            if( !IsPointsAreNeighbours(_MouseLocation, newMouseLocation, 2, 2) )
            {
                if( _IsLeftButton && _DraggedSignal != null )
                {
                    _IsDragged = true;
                    // DoDragDrop blocks until the drop finishes. The pocket is itself a drop
                    // target, so dropping back into it runs On_DragDrop during this call.
                    DrawBody.DoDragDrop(_DraggedSignal, DragDropEffects.Move);
                }
                else
                {
                    _MouseLocation = newMouseLocation;  
                    FindItemsAtCursor(newMouseLocation);
                    HighLightItemsAtCursor();
                    ShowMouseToolTip(e.Location);
                }
            }
        }


        private void On_MouseDown(object sender, MouseEventArgs e)
        {
            bool eventFiredSelectedFrameChanged = false;
            if (e.Button == MouseButtons.Left)
            {
                _IsLeftButton = true;
                Point p = e.Location - (Size)DrawBody.AutoScrollPosition;
                _DraggedSignal = FindSignalAtLocation(p);

                // This sets the selection directly instead of using the SelectedSignal setter, so
                // the event can be raised once at the end. Clicking empty space clears the
                // selection and sets the drag source to null.
                if (m_selectedSignal != _DraggedSignal)
                    eventFiredSelectedFrameChanged = true;

                if (m_selectedSignal != null)
                    m_selectedSignal.IsSelected = false;
                m_selectedSignal = _DraggedSignal;
                if (m_selectedSignal != null)
                    m_selectedSignal.IsSelected = true;

                DrawBody.Invalidate();
            }

            if (eventFiredSelectedFrameChanged)
                OnSelectedSignalChanged();
        }


        private void On_MouseUp(object sender, MouseEventArgs e)
        {
            _IsLeftButton = false;
            _IsDragged = false;
        }


        private void On_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if( m_selectedSignal != null )
                User_EditSignalProperties(m_selectedSignal);
        }
       
        
        private void On_DragOver(object sender, DragEventArgs e)
        {
            Point BodyCursorLocation = DrawBody.PointToClient(new Point(e.X, e.Y));
            Point newMouseLocation = BodyCursorLocation - (Size)DrawBody.AutoScrollPosition;
            // The drag-over threshold is one pixel, finer than the two pixels used for mouse
            // moves, so drop feedback follows the cursor more closely.
            if (!IsPointsAreNeighbours(_MouseLocation, newMouseLocation, 1, 1))
            {
                FindItemsAtCursor(newMouseLocation);

                if (e.Data.GetDataPresent(typeof(CySignal)))
                {
                    _DraggedSignal = e.Data.GetData(typeof(CySignal)) as CySignal;
                    _DropResult = CheckDropPossibility(_DraggedSignal);
                }
                else
                    _DropResult = SignalDropResults.ErrUnknownObject;

                switch (_DropResult)
                {
                    case SignalDropResults.Ok:
                        e.Effect = DragDropEffects.Move;
                        break;
                    default:
                        e.Effect = DragDropEffects.None;
                        break;
                }
                _ToolTip.Hide(this);

                _MouseLocation = newMouseLocation;  
                InvalidateDraggedRegion();
            }
        }


        private void On_DragDrop(object sender, DragEventArgs e)
        {
            bool eventFiredSelectedFrameChanged = false;
            if (e.Data.GetDataPresent(typeof(CySignal)))
            {
                _ToolTip.Hide(this);

                _DraggedSignal = e.Data.GetData(typeof(CySignal)) as CySignal;

                if (_DropResult == SignalDropResults.Ok)
                {
                    // The selection change is only recorded here. The event fires after the drag
                    // state is cleared at the end of the handler.
                    if (m_selectedSignal != _DraggedSignal)
                        eventFiredSelectedFrameChanged = true;

                    if (m_selectedSignal != null)
                        m_selectedSignal.IsSelected = false;
                    ICySignalContainer previousOwner = _DraggedSignal.Owner;
                    // The drop branch hands the move to the container and does not insert the
                    // signal here itself. The signal's previous owner is read first, while Owner
                    // still names the source. m_signalContainer must be set here, because a pocket
                    // built with the parameterless constructor has no container.
                    m_signalContainer.MoveSignalToPocket();
                    ScrollToSignal(_DraggedSignal);
                    _DraggedSignal.IsSelected = true;
                    _DraggedSignal.ID = -1;
                    m_selectedSignal = _DraggedSignal;
                    Focus();
                    Invalidate();
                }
            }
            // Drag state is cleared even when the drop was refused or the data was not a CySignal.
            _IsLeftButton = false;
            _IsDragged = false;
            _DraggedSignal = null;

            if (eventFiredSelectedFrameChanged)
                OnSelectedSignalChanged();
        }


        private void On_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(CySignal)))
            {
                e.Effect = DragDropEffects.Move;
                _IsDragged = true;
                _DraggedSignal = e.Data.GetData(typeof(CySignal)) as CySignal;
            }
            else
                e.Effect = DragDropEffects.None;
        }


        private void On_DragLeave(object sender, EventArgs e)
        {
            _ToolTip.Hide(this);

            _IsDragged = false;
            _DraggedSignal = null;
            InvalidateDraggedRegion();
        }
        #endregion


        #region Drawing Helpers

        /// <summary>
        /// Finds items at mouseLocation point and assigns it to Signal Map.
        /// </summary>
        /// <param name="mouseLocation"></param>
        private void FindItemsAtCursor(Point mouseLocation)
        {
            CySignal signal = FindSignalAtLocation(mouseLocation);
            if (signal != m_signalAtCursor)
            {
                m_signalAtCursor = signal;
                OnSignalAtCursorChanged();
            }
        }


        /// <summary>
        /// Checks all signals and finds one containing the specified location
        /// </summary>
        /// <param name="location">Location point</param>
        /// <returns>CySignal</returns>
        private CySignal FindSignalAtLocation(Point location)
        {
            foreach (CySignal signal in m_signalList)
                if (signal.Rectangle.Contains(location))
                    return signal;
            return null;
        }
        

        /// <summary>
        /// Determines whether points are neighbours. 
        /// 
        /// For example:
        ///     Point1: 0, 0
        ///     Point2: 1, 1
        ///     Size: 1, 1
        /// Method will return true, because Point2 is neighbour of the Point1,
        /// 
        /// But if the Size is:
        ///     Size: 0, 0
        /// Method will return false, because Point2 is not neighbour of the Point1
        /// </summary>
        /// <param name="point1">Source point</param>
        /// <param name="point2">Target point</param>
        /// <param name="delta">Delta size</param>
        /// <returns>True if points are neighbours, otherwise false</returns>
        private static bool IsPointsAreNeighbours(Point point1, Point point2, Size delta)
        {
            return IsPointsAreNeighbours(point1, point2, delta.Width, delta.Height);
        }


        /// <summary>
        /// Determines whether points are neighbours
        /// 
        /// For example:
        ///     Point1: 0, 0
        ///     Point2: 1, 1
        ///     Size: 1, 1
        /// Result will be true, because Point2 is neighbour of the Point1,
        /// 
        /// But if the width and height are deactivated by the param:
        ///     Size: 0, 0
        /// result will be false, because Point2 is not neighbour of the Point1
        /// </summary>
        /// <param name="point1">Source point</param>
        /// <param name="point2">Target point</param>
        /// <param name="deltaX">Delta size in X dimension</param>
        /// <param name="deltaY">Delta size in Y dimension</param>
        /// <returns>True if points are neighbours, otherwise false</returns>
        private static bool IsPointsAreNeighbours(Point point1, Point point2, int deltaX, int deltaY)
        {
            if (point1.X > point2.X + deltaX ||
                point1.X < point2.X - deltaX ||
                point1.Y > point2.Y + deltaY ||
                point1.Y < point2.Y - deltaY)
                return false;
            else
                return true;
        }


        private SignalDropResults CheckDropPossibility(CySignal draggedSignal)
        {
            // A drop is allowed on empty space, or over the dragged signal itself so that it can
            // be dropped back onto its own position. Any other signal under the cursor blocks the
            // drop.
            if (m_signalAtCursor == null || m_signalAtCursor.Equals(draggedSignal))
                return SignalDropResults.Ok;
            else
                return SignalDropResults.ErrPlaceIsNotFree;
        }


        private void ShowMouseToolTip(int xPos, int yPos)
        {
            ShowMouseToolTip(new Point(xPos, yPos));
        }


        private void ShowMouseToolTip(Point position)
        {
            if (ShowToolTips)
            {
                CySignal signalAtCursor = SignalAtCursor;
                // The tooltip is only re-shown when the signal under the cursor changes. This
                // avoids flicker while the mouse moves within one signal. It hides after six
                // seconds.
                if (signalAtCursor == _ToolTipSignal) return;

                _ToolTip.Hide(this);
                _ToolTipSignal = signalAtCursor;

                if (signalAtCursor != null)
                {
                    _ToolTipControl.Associate(signalAtCursor, null);
                    _ToolTip.Show(this, position + _ToolTipOffset, 6000);
                }
            }
        }
        

        private void HighLightItemsAtCursor()
        {}


        private void InvalidateDraggedRegion()
        {
            DrawBody.Invalidate();
        }


        #endregion


        #region Common Methods 

        #endregion
            
        #endregion
    }   
}
