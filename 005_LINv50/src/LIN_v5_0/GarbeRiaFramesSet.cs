/*
 * Draws a vertical stack of LIN data frames as rows of bit cells with their signals, and lets the
 * user select, drag, edit, delete, renumber and move signals to a pocket of unplaced signals.
 * Frames enter through AddDataFrame, which subscribes to their signal add and remove events,
 * attaches event-triggered frames under the main frame they name, and lays out every row with
 * RecalculateOffsets. Painting goes through a buffered graphics translated by the scroll position,
 * so all hit tests work in layout coordinates. Two shared flags steer the frame event handlers:
 * flag_SignalChanged holds back SignalChanged during batch edits so one event is raised at the
 * end, and _IsDragSignalLocall keeps signal IDs unchanged while a signal moves between frames. In
 * J2602 mode, AddJ2602Signals and RemoveRestOfAPINFO keep a locked 3-bit status signal at bits
 * 5..7 and copy the bits 0..4 layout of the first publish frame with ID 0..59 into every later
 * such frame.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LIN_v5_0
{
    /// <summary>
    /// User control that hosts the frame rows and serves as a printable surface through
    /// GetPrintableSize and the two Print overloads.
    /// </summary>
    public class GarbeRiaFramesSet : UserControl, ICyPrintable
    {
        #region Properties

        [Category("DataFrames.Appearance"),
        Description("Default Signals Appearance")]
        public CySignalAppearance DefaultSignalAppearance { get; set; }
        [Category("DataFrames.Appearance"),
        Description("Default Data Frame Appearance")]
        public GarbeRiaFrameAppearance DefaultFrameAppearance { get; set; }
        /// <summary>
        /// Top-left corner of the first frame's name column, in layout coordinates. Print moves it
        /// temporarily and then restores it.
        /// </summary>
        [Category("DataFrames.Appearance"),
        Description("First Data Frame Top\\Left offset")]
        public Point Offset
        {
            get { return m_offset; }
            set
            {
                // Equal values return early, because a change lays out every row again and
                // measures every frame name with a new Graphics.
                if (m_offset == value) return;
                m_offset = value;
                RecalculateVariables();
                RecalculateOffsets();
            }
        }
        /// <summary>
        /// Blank gap added below each row. It is only set in the constructor, and together with
        /// BitSize.Height it gives the row step: 20 + 20 = 40 pixels.
        /// </summary>
        [Category("DataFrames.Appearance"), Description("Blanc Vertical Space between two Frames"),
        DefaultValue(20)]
        public int SpaceBtwFrames { get; private set; }
        /// <summary>
        /// Alpha passed to the dragged signal while it is drawn under the cursor, and to the
        /// properties dialog. A change only repaints.
        /// </summary>
        [Category("DataFrames.Appearance"), Description("Signals Opacity")]
        public int SignalsOpacity
        {
            get { return m_signalsOpacity; }
            set
            {
                if (m_signalsOpacity == value) return;
                m_signalsOpacity = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Size of one bit cell. It is fixed at 20x20 in the constructor and used as the first
        /// offset, the row step, the scroll steps and the extra margin of AutoScrollMinSize.
        /// </summary>
        [Category("DataFrames.Appearance"), Description("One bit area Size in points")]
        public Size BitSize { get; private set; }
        [Category("DataFrames.Appearance"), Description("Show DataFrames and Signals Tips")]
        public bool ShowToolTips { get; set; }
        /// <summary>
        /// When false, event-triggered rows are not laid out, drawn or hit-tested. A toggle
        /// therefore lays the rows out again, since every later row moves up or down.
        /// </summary>
        [Category("DataFrames.Appearance"), Description("Show Event Triggered frames")]
        public bool ShowETFrames
        {
            get { return m_showETFrames; }
            set
            {
                if (m_showETFrames == value) return;
                m_showETFrames = value;
                RecalculateVariables();
                RecalculateOffsets();
            }
        }
        [Category("DataFrames.Appearance")]
        public bool DrawFocusBorder { get; set; }
        /// <summary>
        /// Holds only frames that are not event triggered. AddDataFrame sends event-triggered
        /// frames to ETDataFrameList instead. Signal counts, searches and ID numbering all walk
        /// this list.
        /// </summary>
        [Category("DataFrames.Behavior"),
        Description("Associated Data Frames Collection")]
        public List<GarbeRiaFrame> DataFrameList { get; private set; }
        [Category("DataFrames.Behavior"),
        Description("Associated ET Data Frames Collection")]
        public List<GarbeRiaFrame> ETDataFrameList { get; private set; }
        /// <summary>
        /// Frame under the mouse, updated by FindItemsAtCursor on mouse move and drag over. It can
        /// be an event-triggered frame, which CheckDropPossibility refuses as a drop target.
        /// </summary>
        [Browsable(false)]
        public GarbeRiaFrame FrameAtCursor { get; private set; }
        [Browsable(false)]
        public CySignal SignalAtCursor { get; private set; }
        /// <summary>
        /// The setter moves the IsSelected mark from the old signal to the new one, and raises
        /// SelectedSignalChanged only when the reference changes. Setting the same signal again
        /// still sets its IsSelected to true.
        /// </summary>
        [Browsable(false)]
        public CySignal SelectedSignal
        {
            get { return m_selectedSignal; }
            set
            {
                // needInvoke is decided before the field is overwritten, because afterwards both
                // references are equal.
                bool needInvoke = false;
                if (m_selectedSignal != value)
                    needInvoke = true;
                
                if (m_selectedSignal != null)
                    m_selectedSignal.IsSelected = false;
                
                if (value != null)
                    value.IsSelected = true;
                
                m_selectedSignal = value;

                if (needInvoke)
                    OnSelectedSignalChanged();
            }
        }
        /// <summary>
        /// ID given to the next signal that arrives without one, that is with a negative ID.
        /// OnDataFrames_SignalAdded, ShiftSignalsIDsLeft, RenumberAllSignalsIDs and
        /// CalculateNextSignalID keep it current.
        /// </summary>
        [Browsable(false)]
        public int NextSignalID { get; private set; }
        /// <summary>
        /// Index into BitRectangles of the frame under the cursor, or -1 when the cursor is over no
        /// bit cell.
        /// </summary>
        [Browsable(false)]
        public int BitIndexAtCursor { get; private set; }
        [Category("DataFrames.Behavior")]
        public bool IsFocused
        {
            get { return m_isFocused; }
            set
            {
                if (m_isFocused == value)
                    return;
                m_isFocused = value; Invalidate();
            }
        }
        /// <summary>
        /// Source of the J2602 and LIN 1.3 switches and of the signal list for duplicate-name
        /// checks. Paths that read IsJ2602Compliance through it, such as User_DeleteSelectedSignal,
        /// MoveSignal, On_DragDrop and RemoveRestOfAPINFO, need it to be non-null.
        /// </summary>
        [Category("DataFrames.Behavior")]
        public CySignalContainer SignalContainer
        {
            get { return m_signalContainer; }
            set
            {
                if (m_signalContainer == value)
                    return;
                m_signalContainer = value;
                // Only the scroll steps and the buffer size are refreshed. Row layout does not
                // depend on the container.
                RecalculateVariables();
            }
        }
        /// <summary>
        /// When false, every User_ method returns false at once, and mouse selection, drags, drops
        /// and the double-click edit are ignored.
        /// </summary>
        [Category("DataFrames.Behavior"),
         DefaultValue(true)]
        public bool AllowUserEdit { get; set; }

        #endregion

        #region Public Events

        public event EventHandler FrameAtCursorChanged;
        public event EventHandler SignalAtCursorChanged;
        public event EventHandler BitAtCursorChanged;
        public event EventHandler SelectedSignalChanged;
        /// <summary>
        /// Raised by OnSignalChanged only while flag_SignalChanged is false, after the
        /// event-triggered copies of the signals have been refreshed.
        /// </summary>
        public event EventHandler SignalChanged;
        /// <summary>
        /// Raised with an empty property name, which by the INotifyPropertyChanged convention means
        /// that any property may have changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public methods

        /// <summary>
        /// Parameterless constructor, usable by the designer. It leaves the signal container null
        /// until SignalContainer is set.
        /// </summary>
        public GarbeRiaFramesSet()
            : this(null)
        { }

        public GarbeRiaFramesSet(CySignalContainer signalContainer)
        {
            // Creates the components container that Dispose releases.
            InitializeComponent();
            AutoScroll = true;
            AllowDrop = true;
            BackColor = Color.PaleGoldenrod;
            BitSize = new Size(20, 20);
            // The first row starts one bit cell in from the top-left corner, at (20,20).
            m_offset = new Point(BitSize.Width, BitSize.Height);
            SpaceBtwFrames = 20;
            m_signalsOpacity = 80;
            ShowToolTips = true;
            m_isFocused = false;
            DrawFocusBorder = true;
            _MouseLocation = new Point();
            _IsLeftButton = false;
            _IsDragged = false;
            _IsDragSignalLocall = false;
            _DraggedSignal = null;
            // Starts as out-of-frame, so a drop that arrives before any DragOver has updated the
            // result is refused.
            _DropResult = SignalDropResults.ErrOutOfFrame;
            // A single tooltip with one shared content control is reused for every signal and
            // frame. ShowMouseToolTip re-associates the control each time.
            _ToolTip = new CyControlBasedToolTip();
            _ToolTip.DrawFlags = CyControlBasedToolTip.CyDrawingMethods.FADE_RIGHT;
            _ToolTipOffset = new Size(16, 16);
            _ToolTipControl = new CySignalFrameToolTipControl();
            _ToolTip.SetAssociatedControl(_ToolTipControl);
            m_signalContainer = signalContainer;

            FrameAtCursor = null;
            SignalAtCursor = null;
            m_selectedSignal = null;
            BitIndexAtCursor = -1;
            NextSignalID = 1;
            DataFrameList = new List<GarbeRiaFrame>();
            ETDataFrameList = new List<GarbeRiaFrame>();
            DefaultSignalAppearance = new CySignalAppearance();
            DefaultFrameAppearance = new GarbeRiaFrameAppearance();

            // Application-wide buffer context. RecalculateVariables sets its MaximumBuffer from
            // ClientSize, and RedrawAll allocates a buffer from it on every paint.
            _BuffContext = BufferedGraphicsManager.Current;
            // All drawing is done in OnPaint into a double buffer, which keeps the background
            // erase from flickering.
            SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer |
                ControlStyles.OptimizedDoubleBuffer,
                true);
            // Sets the scroll steps from BitSize and SpaceBtwFrames, so both must already be set
            // above.
            RecalculateVariables();

            // Mouse and drag handlers are wired once, for the life of the control.
            MouseLeave += this.On_MouseLeave;
            MouseMove += this.On_MouseMove;
            MouseDown += this.On_MouseDown;
            MouseUp += this.On_MouseUp;
            MouseDoubleClick += this.On_MouseDoubleClick;
            DragDrop += this.On_DragDrop;
            DragEnter += this.On_DragEnter;
            DragOver += this.On_DragOver;
            DragLeave += this.On_DragLeave;

            AllowUserEdit = true;
        }

        /// <summary>
        /// Lays out every row and sets the scroll extent. Worked example: with Offset (20,20) and a
        /// longest name 60 pixels wide, the name column is 70 pixels wide and bit cells start at x
        /// = 90. Rows are 40 pixels apart, so with one event-triggered frame under the first frame,
        /// that frame sits at y = 60 and the second main frame at y = 100.
        /// </summary>
        public void RecalculateOffsets()
        {
            // calculate the max width of frame's name
            Size maxNameSize = new Size(0, this.BitSize.Height);
            int width;
            Graphics graph = CreateGraphics();
            // Only main frame names are measured. Event-triggered rows reuse the same column, 5
            // pixels narrower.
            foreach (GarbeRiaFrame frame in this.DataFrameList)
            {
                width = (int)graph.MeasureString(frame.Name, frame.Appearance.NameFont).Width;
                if (width > maxNameSize.Width)
                    maxNameSize.Width = width;
            }
            // Ten pixels of padding after the longest name.
            maxNameSize.Width += 10; //add some blanc

            Rectangle nameRectangle = new Rectangle(m_offset, maxNameSize);
            // Bit cells begin at the right edge of the name column, on the same line.
            Point drawOffset = new Point(nameRectangle.Right, nameRectangle.Top);
            Size maxFrameSize = new Size();
            foreach (GarbeRiaFrame frame in this.DataFrameList)
            {
                // recalculate draw offsets
                frame.SetFramePositions(drawOffset, nameRectangle);
                // Positions are set before RecalculateVariables, and the frame's DrawRectangle is
                // read right after to grow the scroll extent.
                frame.RecalculateVariables();
                if (ShowETFrames)
                {
                    foreach (GarbeRiaFrame et in frame.ETFramesList)
                    {
                        // Each shown event-triggered frame takes its own row below its parent,
                        // which pushes every later row down by one row step.
                        drawOffset.Y += BitSize.Height + SpaceBtwFrames;
                        nameRectangle.Y = drawOffset.Y;
                        // The name rectangle is indented by 5 pixels, leaving room for the
                        // connector line that RedrawAll draws from the parent name.
                        et.SetFramePositions(drawOffset, new Rectangle(nameRectangle.X + 5,
                            nameRectangle.Y, nameRectangle.Width - 5, nameRectangle.Height));
                        et.RecalculateVariables();
                        if (et.DrawRectangle.Right > maxFrameSize.Width)
                            maxFrameSize.Width = et.DrawRectangle.Right;
                        if (et.DrawRectangle.Bottom > maxFrameSize.Height)
                            maxFrameSize.Height = et.DrawRectangle.Bottom;
                    }
                }
                drawOffset.Y += BitSize.Height + SpaceBtwFrames;
                nameRectangle.Y = drawOffset.Y;
                if (frame.DrawRectangle.Right > maxFrameSize.Width)
                    maxFrameSize.Width = frame.DrawRectangle.Right;
                if (frame.DrawRectangle.Bottom > maxFrameSize.Height)
                    maxFrameSize.Height = frame.DrawRectangle.Bottom;
            }
            // The scroll area reaches the furthest right and bottom edges of all drawn rows, plus
            // one bit cell of margin.
            this.AutoScrollMinSize = maxFrameSize + BitSize;
            Invalidate();
        }

        /// <summary>
        /// Scrolls so that the signal sits near the middle of the view. A temporary control is
        /// placed at a point derived from the signal rectangle and handed to ScrollControlIntoView,
        /// then removed and disposed. Scrolling first to (0,0) makes layout coordinates match
        /// client coordinates, so the signal's Rectangle can be used as a control location.
        /// </summary>
        public void ScrollToSignal(CySignal signal)
        {
            if (signal == null)
                return;

            AutoScrollPosition = new Point(0, 0);
            Control control = new Control();
            control.Size = signal.Rectangle.Size;
            this.Controls.Add(control);
            control.SendToBack();
            // Example: a signal at (200,100) of size 40x20 in a 300x200 client gives x = 200 - 20
            // + 150 = 330 and y = 100 + 10 + 100 = 210.
            control.Location = new Point(
                signal.Rectangle.Location.X - signal.Rectangle.Width / 2 + this.ClientRectangle.Width / 2,
                signal.Rectangle.Location.Y + signal.Rectangle.Height / 2 + this.ClientRectangle.Height / 2);
            ScrollControlIntoView(control);

            Controls.Remove(control);
            control.Dispose();
        }

        #region User* -- using these method to edit the Data Frames collection

        public bool User_AddSignal()
        { return User_AddSignal(string.Empty); }

        /// <summary>
        /// Sets flag_SignalChanged around a resource message box and returns false.
        /// </summary>
        public bool User_AddSignal(string signalName)
        {
            if (!AllowUserEdit)
                return false;

            bool result = false;
            flag_SignalChanged = true;

            System.Windows.Forms.MessageBox.Show(LIN_v5_0.Properties.Resources.WngNotImplemented);
            flag_SignalChanged = false;
            return result;
        }

        /// <summary>
        /// After a Yes answer, removes the selected signal from its owner. In J2602 mode, the
        /// same-named copies at the same index in later publish frames are removed first by
        /// RemoveRestOfAPINFO.
        /// </summary>
        public bool User_DeleteSelectedSignal()
        {
            if (!AllowUserEdit)
                return false;

            bool result = false;

            if (m_selectedSignal != null)
            {
                DialogResult dlgresult = MessageBox.Show(string.Format("{0}'{1}' ?",
                        LIN_v5_0.Properties.Resources.AskDeleteSelectedSignal,
                        m_selectedSignal.Name),
                    LIN_v5_0.Properties.Resources.CaptWarning, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                if (dlgresult == DialogResult.Yes)
                {
                    if (SignalContainer.IsJ2602Compliance)
                    {
                        RemoveRestOfAPINFO(m_selectedSignal);
                    }
                    DeleteSelectedSignal();
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Runs only when some main frame holds a signal and the dialog returns Yes.
        /// RenumberAllSignalsIDs suppresses SignalChanged, so the event is raised here afterwards.
        /// </summary>
        public bool User_RenumberSignals()
        {
            if (!AllowUserEdit)
                return false;

            bool result = false;

            if (GetSignalsCount() > 0)
            {
                using (CyRenumberSignalsDialog dialog = new CyRenumberSignalsDialog())
                {
                    DialogResult dlgResult = dialog.ShowDialog();
                    if (dlgResult == DialogResult.Yes)
                    {
                        RenumberAllSignalsIDs();
                        result = true;
                        OnSignalChanged();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Passes false, so locked signals such as the J2602 status signal and its copies stay in
        /// their frames.
        /// </summary>
        public bool User_DeleteAllSignals()
        {
            if (!AllowUserEdit)
                return false;

            bool result = false;

            if (GetSignalsCount() > 0)
            {
                DialogResult dlgresult = MessageBox.Show(
                    LIN_v5_0.Properties.Resources.AskDeleteSignalsFromFrames,
                    LIN_v5_0.Properties.Resources.CaptWarning, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                if (dlgresult == DialogResult.Yes)
                {
                    DeleteAllSignals(false);
                    Invalidate();
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Copies the selected signal, or the pocket's selected signal when this control has none,
        /// into a new signal added to the pocket. Fields are assigned one by one, and the bit Index
        /// is not among them. The pocket must be non-null whenever it is consulted or receives the
        /// copy.
        /// </summary>
        public bool User_DuplicateSignal(CySignalPocket pocket)
        {
            if (!AllowUserEdit)
                return false;

            bool result = false;
            // The control's own selection takes priority over the pocket's selection.
            CySignal signalToDup = (m_selectedSignal == null ? pocket.SelectedSignal : m_selectedSignal);

            if (signalToDup != null)
            {
                CySignal newSignal = new CySignal(string.Empty, 1);
                newSignal.Attribute = signalToDup.Attribute;
                newSignal.Name = signalToDup.Name;
                newSignal.ID = signalToDup.ID;
                newSignal.Length = signalToDup.Length;
                newSignal.Type = signalToDup.Type;
                newSignal.InitialValue = signalToDup.InitialValue;
                newSignal.Description = signalToDup.Description;
                newSignal.Appearance = signalToDup.Appearance;

                pocket.AddSignal(newSignal);
                pocket.SelectedSignal = newSignal;
                pocket.ScrollToSignal(newSignal);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// After a Yes answer, takes the selected signal out of its frame and places it in the
        /// pocket as the pocket's selection. The field is cleared directly, so this control raises
        /// no SelectedSignalChanged event.
        /// </summary>
        public bool User_MoveSelectedSignalToPocket(CySignalPocket pocket)
        {
            if (!AllowUserEdit)
                return false;

            bool result = false;

            if (m_selectedSignal != null)
            {
                CySignal signalToMove = m_selectedSignal;

                DialogResult dlgresult = MessageBox.Show(string.Format("{0}'{1}' to the Unplaced Signals?",
                        LIN_v5_0.Properties.Resources.AskMoveSignalToPocket,
                        m_selectedSignal.Name),
                    LIN_v5_0.Properties.Resources.CaptWarning, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                if (dlgresult == DialogResult.Yes)
                {
                    // Runs before the removal, while the signal still holds its old Index, so that
                    // J2602 copies at that index can still be found.
                    RemoveRestOfAPINFO(m_selectedSignal);
                    m_selectedSignal.Owner.RemoveSignal(m_selectedSignal);
                    m_selectedSignal = null;

                    pocket.AddSignal(signalToMove);
                    pocket.SelectedSignal = signalToMove;
                    pocket.ScrollToSignal(signalToMove);
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// After a Yes answer, moves every unlocked signal of every main frame into the pocket,
        /// then lays out the pocket once and raises a single SignalChanged.
        /// </summary>
        public bool User_MoveAllSignalsToPocket(CySignalPocket pocket)
        {
            if (!AllowUserEdit)
                return false;

            bool result = false;

            if (GetSignalsCount() > 0)
            {
                DialogResult dlgresult = MessageBox.Show(LIN_v5_0.Properties.Resources.AskMoveAllSignalsToPocket,
                    LIN_v5_0.Properties.Resources.CaptWarning, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                if (dlgresult == DialogResult.Yes)
                {
                    bool recalcPocketOffsets = false;
                    flag_SignalChanged = true;
                    foreach (GarbeRiaFrame frame in DataFrameList)
                    {
                        // The signals are copied to an array because RemoveSignal changes
                        // SignalList while the loop walks over it.
                        CySignal[] signals = new CySignal[frame.SignalList.Count];
                        frame.SignalList.CopyTo(signals);
                        for (int i = 0; i < signals.Length; i++)
                        {
                            CySignal signal = signals[i];
                            // Locked signals, such as the J2602 status signal and its copies, are
                            // left in place.
                            if (!signal.Locked)
                            {
                                frame.RemoveSignal(signal);
                                if (signal.IsSelected)
                                    recalcPocketOffsets = true;
                                // The false argument is passed for each signal, and
                                // pocket.RecalculateOffsets is called once after the loop.
                                pocket.AddSignal(signal, false);
                            }
                        }
                    }
                    result = true;
                    Invalidate();
                    // The flag is cleared before OnSignalChanged, which would otherwise return
                    // without doing anything.
                    flag_SignalChanged = false;
                    pocket.RecalculateOffsets();
                    OnSignalChanged();
                    // NOTE: because we move all unlocked signals from
                    // a Dataframe(s) to the Pocket, I decided to simply reset the SelectedSignal
                    // property to nothing selected ('m_selectedSignal = null'). The user does not
                    // lose any information here because all signals hold in a data frame are visible
                    // to user too. If he needs to find any signal in a data frame from which automatically
                    // pulled signal from pocket, he may always refer to that previously selected signal.
                    if (recalcPocketOffsets)
                    {
                        // The selection is cleared only when one of the moved signals was the
                        // selected one.
                        SelectedSignal = null;
                        OnSelectedSignalChanged();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the properties dialog for a signal that belongs to a main frame. Signals in
        /// event-triggered rows or in the pocket are not accepted. On OK the dialog writes its
        /// values back into the signal, and the control repaints and raises SignalChanged.
        /// </summary>
        public bool User_EditSignalProperties(CySignal signal)
        {
            if (!AllowUserEdit)
                return false;

            bool result = false;

            if (signal != null && GetAllSignals().Contains(signal))
            {
                _ToolTip.Hide(this);
                CySignalsPropertiesDialog dialog;
                // With a container, the dialog also receives all signals and the LIN 1.3 and J2602
                // switches. Without one, both switches are false.
                if (m_signalContainer!=null)
                    dialog = new CySignalsPropertiesDialog(signal, m_signalContainer.GetAllSignals(), m_signalContainer.IsLIN13Compatibility, m_signalContainer.IsJ2602Compliance);
                else
                    dialog = new CySignalsPropertiesDialog(signal, false, false);
                // The upper limit runs to the next signal or to the end of the frame. See
                // GetMaxLength.
                dialog.SignalMaximumLength = GetMaxLength(signal);

                //check if byte array is available
                if (dialog.SignalMaximumLength < 8 || (signal.Index % 8) != 0)
                {
                    string removeByteArray = SignalTypes.ByteArray.ToString();
                    if (dialog.AllowedTypes.Contains(removeByteArray))
                        dialog.AllowedTypes.Remove(removeByteArray);
                }

                dialog.SignalOpacity = SignalsOpacity;
                DialogResult dlgresult = dialog.ShowDialog();
                if (dlgresult == DialogResult.OK)
                {
                    dialog.GetSignalProperies(signal);
                    Invalidate();
                    OnSignalChanged();
                    result = true;
                }
                dialog.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Counts signals in main frames only. Event-triggered rows hold clones and are not
        /// counted.
        /// </summary>
        public int GetSignalsCount()
        {
            int count = 0;
            foreach (GarbeRiaFrame df in DataFrameList)
                count += df.SignalList.Count;
            return count;
        }

        /// <summary>
        /// Builds a new list on every call, in frame order and then in each frame's list order.
        /// Event-triggered rows are left out.
        /// </summary>
        public List<CySignal> GetAllSignals()
        {
            List<CySignal> signals = new List<CySignal>();
            foreach (GarbeRiaFrame df in DataFrameList)
                signals.AddRange(df.SignalList);
            return signals;
        }

        /// <summary>
        /// Deletes all signals and frames.
        /// </summary>
        public void DeleteAll()
        {
            // Locked signals are deleted too, before the frames themselves are cleared.
            DeleteAllSignals(true);
            DeleteAllFrames();
        }

        /// <summary>
        /// Clears frames collection.
        /// </summary>
        public void DeleteAllFrames()
        {
            // Neither relayouts nor repaints. A caller that needs a fresh view calls
            // RecalculateOffsets or Invalidate.
            DataFrameList.Clear();
            ETDataFrameList.Clear();
        }

        /// <summary>
        /// The removal goes through the signal's owner. When that owner is a main frame, its
        /// SignalRemoved handler shifts the higher IDs down and, unless suppressed, raises
        /// SignalChanged.
        /// </summary>
        public void DeleteSelectedSignal()
        {
            if (m_selectedSignal != null)
            {
                m_selectedSignal.Owner.RemoveSignal(m_selectedSignal);
                OnSelectedSignalChanged();
            }
        }

        /// <summary>
        /// Returns the signals that occupy any bit in the inclusive range startIndex..endIndex, or
        /// null (not an empty list) when there are none. For example, a signal at index 3 with
        /// length 4 covers bits 3..6, so it is found for the range 5..7.
        /// </summary>
        public static List<CySignal> FindSignalInRange(GarbeRiaFrame dataFrame, int startIndex, int endIndex)
        {
            List<CySignal> signals = new List<CySignal>();
            bool found = false;
            for (int i = 0; i < dataFrame.SignalList.Count; i++)
            {
                CySignal signal = dataFrame.SignalList[i];
                found = false;
                // Check that signal is not occupying out of range bits
                for (int bitIdx = 0; bitIdx < signal.LengthInBits; bitIdx++)
                    if (signal.Index + bitIdx >= startIndex && signal.Index + bitIdx <= endIndex)
                        found = true;
                if (found)
                    signals.Add(signal);
            }
            return signals.Count > 0 ? signals : null;
        }

        /// <summary>
        /// Returns null rather than an empty list when the frame holds no ByteArray signal.
        /// </summary>
        public static List<CySignal> FindByteArraySignals(GarbeRiaFrame dataFrame)
        {
            List<CySignal> signals = new List<CySignal>();
            for (int i = 0; i < dataFrame.SignalList.Count; i++)
            {
                CySignal signal = dataFrame.SignalList[i];
                if (signal.Type == SignalTypes.ByteArray)
                {
                    signals.Add(signal);
                }
            }
            return signals.Count > 0 ? signals : null;
        }

        /// <summary>
        /// Finds the signal with the smallest Index that is at least bitIndex. The search starts at
        /// the frame's bit-cell count, so signals indexed beyond the cells are ignored. With
        /// signals at 0, 8 and 16, bitIndex 5 yields the signal at 8.
        /// </summary>
        public static CySignal FindRightNeighboursSignal(GarbeRiaFrame dataFrame, int bitIndex)
        {
            CySignal result = null;
            int tmpStart = dataFrame.BitRectangles.Count;
            foreach (CySignal signal in dataFrame.SignalList)
            {
                if (signal.Index >= bitIndex && signal.Index < tmpStart)
                {
                    result = signal;
                    tmpStart = signal.Index;
                }
            }
            return result;
        }

        /// <summary>
        /// Same as the overload below, with the list of removed signals thrown away.
        /// </summary>
        public void AddJ2602Signals()
        {
            List<CySignal> removedSignals;
            AddJ2602Signals(out removedSignals);
        }
        /// <summary>
        /// Enforces the J2602 layout over the publish frames with ID 0..59, here called schedule
        /// frames, in four passes. Pass one gives each of them a locked 3-bit status signal at bits
        /// 5..7. Pass two takes the bits 0..4 signals of the first such frame as a template and
        /// unlocks them. Pass three copies the template into later schedule frames and removes
        /// exact copies from other frames. Pass four removes any other signal from bits 0..4 of
        /// later schedule frames. Every signal this method removes is reported in removedSignals,
        /// except the status signals and copies taken from frames that do not qualify.
        /// </summary>
        public void AddJ2602Signals(out List<CySignal> removedSignals)
        {
            // Default status name. When the first schedule frame already holds a single 3-bit
            // signal in bits 5..7, that signal's name replaces this one for all later frames.
            String reservedSignalName = "J2602_Status";
            int scheduleFrameCounter = 0;
            flag_SignalChanged = true;
            List<CySignal> bStatusSignalArray = new List<CySignal>();
            removedSignals = new List<CySignal>();
            bool foundDif;
            for (int k = 0; k < DataFrameList.Count; k++)
            {
                GarbeRiaFrame dataFrame = DataFrameList[k];
                if (dataFrame.Direction == DataFrameDirection.Publish && dataFrame.ID >= 0 && dataFrame.ID <= 59)
                {
                    scheduleFrameCounter++;
                    // Check J2602_Status signal exist in data frame
                    if (CySignalSearch.FindSignals(dataFrame.SignalList, CySignalAttribute.J2602_STATUS) == null)
                    {
                        // Check that signal is not occupy reserved bytes
                        // Check signals in reserved bytes
                        List<CySignal> signals = FindSignalInRange(dataFrame, 5, 7);
                        if (signals != null)
                        {
                            // A single 3-bit signal in bits 5..7 is adopted as the status signal
                            // when its name matches, and continue skips adding a new one. Any
                            // other occupant of those bits is removed.
                            if (signals.Count == 1 && signals[0].LengthInBits == 3)
                            {
                                if(scheduleFrameCounter == 1)
                                    reservedSignalName = signals[0].Name;

                                if (reservedSignalName == signals[0].Name)
                                {
                                    signals[0].Attribute = CySignalAttribute.J2602_STATUS;
                                    signals[0].Locked = true;
                                    continue;
                                }
                            }
                            removedSignals.AddRange(signals);
                            dataFrame.RemoveSignal(signals);
                        }
                        // The new signal is 3 bits long at Index 5, so it fills bits 5, 6 and 7.
                        CySignal signalToAdd = new CySignal(reservedSignalName, 3);
                        signalToAdd.Type = SignalTypes.Scalar;
                        signalToAdd.Attribute = CySignalAttribute.J2602_STATUS;
                        signalToAdd.Locked = true;
                        signalToAdd.Index = 5;
                        dataFrame.AddSignal(signalToAdd);
                    }
                    else
                    {
                        // Later frames that get a new status signal reuse the name found here.
                        reservedSignalName = CySignalSearch.FindSignals(dataFrame.SignalList,
                               CySignalAttribute.J2602_STATUS)[0].Name;
                    }
                }
                else
                {
                    // Frames outside the schedule set, such as subscribe frames or IDs above 59,
                    // lose any status signal.
                    List<CySignal> signals = CySignalSearch.FindSignals(dataFrame.SignalList, CySignalAttribute.J2602_STATUS);
                    if (signals != null)
                        dataFrame.RemoveSignal(signals);
                }
            }
            // The counter is reset, so that 1 again marks the first schedule frame.
            scheduleFrameCounter = 0;
            for (int k = 0; k < DataFrameList.Count; k++)
            {
                GarbeRiaFrame dataFrame = DataFrameList[k];
                if (dataFrame.Direction == DataFrameDirection.Publish && dataFrame.ID >= 0 && dataFrame.ID <= 59)
                {
                    scheduleFrameCounter++;
                    if (scheduleFrameCounter == 1)
                    {
                        // The template may be null when the first schedule frame has nothing in
                        // bits 0..4. With no schedule frame at all it stays the empty list from
                        // the start.
                        bStatusSignalArray = FindSignalInRange(dataFrame, 0, 4);
                        if (bStatusSignalArray != null)
                        {
                            foreach (CySignal bStatusSignal in bStatusSignalArray)
                            {
                                bStatusSignal.Locked = false;
                            }
                        }
                        // Only the first schedule frame supplies the template.
                        break;
                    }
                }
            }

            // Check reserved signals in frames
            foundDif = false;
            scheduleFrameCounter = 0;
            if (bStatusSignalArray != null)
            {
                for (int k = 0; k < DataFrameList.Count; k++)
                {
                    GarbeRiaFrame dataFrame = DataFrameList[k];
                    if (dataFrame.Direction == DataFrameDirection.Publish && dataFrame.ID >= 0 && dataFrame.ID <= 59)
                    {
                        scheduleFrameCounter++;
                        if (scheduleFrameCounter > 1)
                        {
                            for (int bStatusIdx = 0; bStatusIdx < bStatusSignalArray.Count; bStatusIdx++)
                            {
                                // Each template signal is checked over its own bit span. For
                                // example, index 0 with length 2 checks bits 0..1.
                                List<CySignal> signals = FindSignalInRange(dataFrame, bStatusSignalArray[bStatusIdx].Index, bStatusSignalArray[bStatusIdx].Index + bStatusSignalArray[bStatusIdx].LengthInBits - 1);
                                if (signals != null)
                                {
                                    // Check the signal is singular or belongs to J2602_Status
                                    if (signals.Count != 1)
                                    {
                                        removedSignals.AddRange(signals);
                                        dataFrame.RemoveSignal(signals);
                                        foundDif = true;
                                    }
                                    else
                                    {
                                        if (bStatusSignalArray[bStatusIdx].Index != signals[0].Index ||
                                            bStatusSignalArray[bStatusIdx].LengthInBits != signals[0].LengthInBits ||
                                            bStatusSignalArray[bStatusIdx].Name != signals[0].Name)
                                        {
                                            removedSignals.AddRange(signals);
                                            dataFrame.RemoveSignal(signals);
                                            foundDif = true;
                                        }
                                        else
                                        {
                                            // Reset on a match, since the flag carries over from
                                            // the previous template signal.
                                            foundDif = false;
                                            signals[0].Locked = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // An empty span also receives a copy.
                                    foundDif = true;
                                }
                                if (foundDif)
                                {
                                    // Copies take the template's name, length, type, index and
                                    // initial value. They are marked USER_SIGNAL and locked, so
                                    // On_MouseMove will not start a drag on them.
                                    CySignal signalToAdd = new CySignal(bStatusSignalArray[bStatusIdx].Name,
                                        bStatusSignalArray[bStatusIdx].LengthInBits);
                                    signalToAdd.Type = bStatusSignalArray[bStatusIdx].Type;
                                    signalToAdd.Attribute = CySignalAttribute.USER_SIGNAL;
                                    signalToAdd.Locked = true;
                                    signalToAdd.Index = bStatusSignalArray[bStatusIdx].Index;
                                    signalToAdd.InitialValue = bStatusSignalArray[bStatusIdx].InitialValue;
                                    dataFrame.AddSignal(signalToAdd);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Outside the schedule set, only exact copies of template signals (same
                        // index, length and name) are removed. Other signals stay.
                        for (int bStatusIdx = 0; bStatusIdx < bStatusSignalArray.Count; bStatusIdx++)
                        {
                            List<CySignal> signals = FindSignalInRange(dataFrame, bStatusSignalArray[bStatusIdx].Index, bStatusSignalArray[bStatusIdx].Index + bStatusSignalArray[bStatusIdx].LengthInBits - 1);
                            if (signals != null)
                            {
                                if (signals.Count == 1)
                                {
                                    if (bStatusSignalArray[bStatusIdx].Index == signals[0].Index &&
                                        bStatusSignalArray[bStatusIdx].LengthInBits == signals[0].LengthInBits &&
                                        bStatusSignalArray[bStatusIdx].Name == signals[0].Name)
                                    {
                                        dataFrame.RemoveSignal(signals);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Check reserved signals delete signals reserved bytes other than definite signal
            scheduleFrameCounter = 0;
            // Pass four: in later schedule frames, any bits 0..4 signal that matches no template
            // signal by index, length and name is removed.
            for (int k = 0; k < DataFrameList.Count; k++)
            {
                GarbeRiaFrame dataFrame = DataFrameList[k];
                if (dataFrame.Direction == DataFrameDirection.Publish && dataFrame.ID >= 0 && dataFrame.ID <= 59)
                {
                    scheduleFrameCounter++;
                    if (scheduleFrameCounter > 1)
                    {
                        List<CySignal> signals = FindSignalInRange(dataFrame, 0, 4);
                        if (signals != null)
                        {
                            for (int j = 0; j < signals.Count; j++)
                            {
                                foundDif = true;
                                // With a null template, nothing can match, so every signal found
                                // in bits 0..4 is removed.
                                if (bStatusSignalArray != null)
                                {
                                    for (int i = 0; i < bStatusSignalArray.Count; i++)
                                    {
                                        if (bStatusSignalArray[i].Index == signals[j].Index &&
                                            bStatusSignalArray[i].LengthInBits == signals[j].LengthInBits &&
                                            bStatusSignalArray[i].Name == signals[j].Name)
                                        {
                                            foundDif = false;
                                        }
                                    }
                                }
                                if (foundDif)
                                {
                                    removedSignals.Add(signals[j]);
                                    dataFrame.RemoveSignal(signals[j]);
                                }
                            }
                        }
                    }
                }
            }
            flag_SignalChanged = false;
        }

        /// <summary>
        /// Removes the byte array signals from the entire Data Frames.
        /// </summary>
        public void DeleteByteArraySignals()
        {
            flag_SignalChanged = true;
            for (int i = DataFrameList.Count - 1; i >= 0; i--)
            {
                GarbeRiaFrame dataFrame = DataFrameList[i];
                if (CySignalSearch.FindSignals(dataFrame.SignalList,
                        CySignalAttribute.USER_SIGNAL) != null)
                {
                    List<CySignal> byteArraySignals = FindByteArraySignals(dataFrame);
                    if (byteArraySignals != null)
                    {
                        dataFrame.RemoveSignal(byteArraySignals);
                    }
                }
            }
            flag_SignalChanged = false;
        }

        /// <summary>
        /// Removes every signal with the given attribute from each main frame. For J2602_STATUS,
        /// the bits 0..4 signals of each publish frame, whatever its ID, are also unlocked, which
        /// undoes the locks set by AddJ2602Signals.
        /// </summary>
        public void DeleteSignals(CySignalAttribute signalAttribute)
        {
            flag_SignalChanged = true;
            for (int i = 0; i < DataFrameList.Count; i++)
            {
                GarbeRiaFrame dataFrame = DataFrameList[i];
                List<CySignal> signals = CySignalSearch.FindSignals(dataFrame.SignalList, signalAttribute);
                if (signals != null)
                    dataFrame.RemoveSignal(signals);
                if (dataFrame.Direction == DataFrameDirection.Publish && signalAttribute == CySignalAttribute.J2602_STATUS)
                {
                    List<CySignal> bStatusArray = FindSignalInRange(dataFrame, 0, 4);
                    if (bStatusArray != null)
                    {
                        foreach (CySignal bStatusSignal in bStatusArray)
                            bStatusSignal.Locked = false;
                    }
                }
            }
            flag_SignalChanged = false;
        }

        /// <summary>
        /// Clears signals collection in each frame
        /// </summary>
        public void DeleteAllSignals(bool deleteLocked)
        {
            bool needInvoke = false;
            flag_SignalChanged = true;
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                // The selection check has to run before the frame is cleared, while the signals
                // are still listed.
                foreach (CySignal signal in frame.SignalList)
                {
                    if (signal.IsSelected && !signal.Locked)
                        needInvoke = true;
                }
                frame.DeleteAllSignals(deleteLocked);
            }
            flag_SignalChanged = false;
            OnSignalChanged();
            if (needInvoke)
            {
                m_selectedSignal = null;
                OnSelectedSignalChanged();
            }
        }

        /// <summary>
        /// creates new ID set in all frames
        /// </summary>
        public void RenumberAllSignalsIDs()
        {
            flag_SignalChanged = true;
            NextSignalID = 1;
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                frame.SignalList.Sort(new Comparison<CySignal>(CySignalComparator.ByIndex));
                foreach (CySignal signal in frame.SignalList)
                    signal.ID = NextSignalID++;
            }
            flag_SignalChanged = false;
            Invalidate();
        }

        /// <summary>
        /// Closes the gap left by a removed ID. With IDs 1, 2, 3, 4 and ID 2 removed, 3 becomes 2
        /// and 4 becomes 3, and NextSignalID goes from 5 to 4. Called from the SignalRemoved
        /// handler with the removed signal's ID.
        /// </summary>
        public void ShiftSignalsIDsLeft(int startID)
        {
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                frame.SignalList.Sort(new Comparison<CySignal>(CySignalComparator.ByIndex));
                foreach (CySignal signal in frame.SignalList)
                {
                    if (signal.ID >= startID)
                        signal.ID -= 1;
                }
            }
            // decrement next signal id also
            NextSignalID -= 1;
            Invalidate();
        }

        public void AddDataFrame(GarbeRiaFrame frame)
        {
            AddDataFrame(new GarbeRiaFrame[] { frame });
        }

        /// <summary>
        /// Main frames get this control's add and remove handlers and join DataFrameList.
        /// Event-triggered frames get no handlers, hide their byte names, center their names and
        /// join ETDataFrameList. Afterwards the event-triggered frames are linked and every row is
        /// laid out again.
        /// </summary>
        public void AddDataFrame(GarbeRiaFrame[] frames)
        {
            for (int i = 0; i < frames.Length; i++)
            {
                if (frames[i].Type != DataFrameTypes.EventTriggered)
                {
                    frames[i].SignalAdded += this.OnDataFrames_SignalAdded;
                    frames[i].SignalRemoved += this.OnDataFrames_SignalRemoved;
                    DataFrameList.Add(frames[i]);
                }
                else
                {
                    frames[i].ShowBytesNames = false;
                    frames[i].Appearance.NameFormat.Alignment = StringAlignment.Center;
                    ETDataFrameList.Add(frames[i]);
                }
            }
            ParseETFrames();
            RecalculateOffsets();
        }

        /// <summary>
        /// Sets signals of al ET frames
        /// </summary>
        private void ParseETFrames()
        {
            for (int i = 0; i < ETDataFrameList.Count; i++)
            {
                GarbeRiaFrame etFrame = ETDataFrameList[i];
                GarbeRiaFrame frame = FindFrameByName(etFrame.Association);
                if (frame != null)
                {
                    if (!frame.ETFramesList.Contains(etFrame))
                    {
                        CloneSignals(frame, etFrame);
                        frame.ETFramesList.Add(etFrame);
                    }
                }
            }
        }
        /// <summary>
        /// Replaces the destination's signals with clones of the source's signals. Clones are
        /// unselected, so the selection mark shows only on the real signal.
        /// </summary>
        private static void CloneSignals(GarbeRiaFrame srcFrame, GarbeRiaFrame dstFrame)
        {
            dstFrame.SignalList.Clear();
            for (int j = 0; j < srcFrame.SignalList.Count; j++)
            {
                CySignal signal = (CySignal)srcFrame.SignalList[j].Clone();
                signal.IsSelected = false;
                dstFrame.AddSignal(signal);
            }
        }

        /// <summary>
        /// Moves a signal to a new frame. Target frame and index must be specified beforehand.
        /// Valid if dstFrame is not null and dstSignalIndex is non-negative.
        /// </summary>
        /// <param name="signal">The signal to move</param>
        /// <param name="dstFrame">New dataframe</param>
        /// <param name="dstSignalIndex">New Bit index</param>
        public void MoveSignal(CySignal signal, GarbeRiaFrame dstFrame, int dstSignalIndex)
        {
            if (signal != null && dstFrame != null && dstSignalIndex >= 0)
            {
                // The owner may be a main frame or another signal container such as the pocket. A
                // signal with no owner is simply placed.
                ICySignalContainer signalOwner = signal.Owner;
                bool oldFlagStatus = flag_SignalChanged;

                if (signalOwner != null)
                {
                    // Removing rest of J2602 settings reserved bytes in the signal
                    if (SignalContainer.IsJ2602Compliance &&
                        (signal.Index != dstSignalIndex ||
                        signal.Owner != dstFrame))
                        RemoveRestOfAPINFO(signal);

                    // Hides the SignalChanged of the removal. The flag is restored before
                    // AddSignal, so the add raises one event for the whole move.
                    flag_SignalChanged = true; // do not invoke many handlers
                    signalOwner.RemoveSignal(signal);
                }

                signal.Index = dstSignalIndex;
                flag_SignalChanged = oldFlagStatus;
                dstFrame.AddSignal(true, signal);
            }
        }

        /// <summary>
        /// Acts only when the signal's owner is a frame. Its J2602 copies are removed first, then
        /// the signal goes to the pocket, and the selection is cleared if the moved signal was the
        /// selected one.
        /// </summary>
        public void MoveSignal(CySignal signal, CySignalPocket pocket)
        {
            bool SelectedStatus = false;

            GarbeRiaFrame srcFrame = signal.Owner as GarbeRiaFrame;
            if (srcFrame != null)
            {
                SelectedStatus = signal.IsSelected;
                RemoveRestOfAPINFO(signal);
                srcFrame.RemoveSignal(signal);
                pocket.AddSignal(signal);
            }

            if (SelectedStatus)
            {
                SelectedSignal = null;
                OnSelectedSignalChanged();
            }
        }

        #endregion

        /// <summary>
        /// Returns the first main frame with the given ID, or null. Event-triggered frames are not
        /// searched.
        /// </summary>
        public GarbeRiaFrame FindFrameByID(int id)
        {
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                if (frame.ID == id)
                    return frame;
            }
            return null;
        }

        public GarbeRiaFrame FindFrameByName(string name)
        {
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                if (frame.Name == name)
                    return frame;
            }
            return null;
        }

        /// <summary>
        /// Sets NextSignalID to one more than the highest ID. IDs 3 and 7 give 8, and no signals at
        /// all give 1.
        /// </summary>
        public void CalculateNextSignalID()
        {
            NextSignalID = 1;
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                foreach (CySignal signal in frame.SignalList)
                {
                    if (signal.ID > NextSignalID)
                        NextSignalID = signal.ID;
                }
            }
            if (NextSignalID != 1)
                NextSignalID++;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sizes the paint buffer one pixel larger than the client area and sets the scroll steps.
        /// One small step is one row (20 + 20 = 40 pixels down, or 20 pixels across), and one large
        /// step is four of them.
        /// </summary>
        private void RecalculateVariables()
        {
            _BuffContext.MaximumBuffer = new Size(ClientSize.Width + 1, ClientSize.Height + 1);
            int verticalStep = BitSize.Height + SpaceBtwFrames;
            int horizontalStep = BitSize.Width;
            VerticalScroll.LargeChange = verticalStep * 4;
            VerticalScroll.SmallChange = verticalStep;
            HorizontalScroll.LargeChange = horizontalStep * 4;
            HorizontalScroll.SmallChange = horizontalStep;
        }

        /// <summary>
        /// During a local drag the moved signal keeps its ID, so the IDs of the others are not
        /// shifted.
        /// </summary>
        private void OnDataFrames_SignalRemoved(Object sender, CySignal signal)
        {
            if (!_IsDragSignalLocall)
                ShiftSignalsIDsLeft(signal.ID);
            if (!flag_SignalChanged)
                OnSignalChanged();
        }

        /// <summary>
        /// An ID below zero marks an unnumbered signal, which takes NextSignalID. A higher ID
        /// raises NextSignalID to that value. For example, NextSignalID 5 and an added ID 9 leave
        /// NextSignalID at 9.
        /// </summary>
        private void OnDataFrames_SignalAdded(Object sender, CySignal signal)
        {
            if (!_IsDragSignalLocall)
            {
                if (signal.ID < 0)
                    signal.ID = NextSignalID++;
                else if (signal.ID > NextSignalID)
                    NextSignalID = signal.ID;
            }
            if (!flag_SignalChanged)
                OnSignalChanged();
        }

        /// <summary>
        /// Clones each main frame's signals into its attached event-triggered frames again, so
        /// their rows show the current layout.
        /// </summary>
        private void UpdateETSignals()
        {
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                foreach (GarbeRiaFrame et in frame.ETFramesList)
                    CloneSignals(frame, et);
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            RedrawAll(pe.Graphics);
        }

        /// <summary>
        /// Allocates a new buffer on every paint and shifts it by AutoScrollPosition, which is zero
        /// or negative, so frames drawn in layout coordinates land in the scrolled view. The
        /// dragged signal is drawn last, over the frames, and the focus border is drawn around the
        /// visible area.
        /// </summary>
        internal void RedrawAll(Graphics g)
        {
            if (_BuffGrafx != null)
            {
                _BuffGrafx.Dispose();
                _BuffGrafx = null;
            }
            _BuffGrafx = _BuffContext.Allocate(g, ClientRectangle);
            _BuffGrafx.Graphics.TranslateTransform(this.AutoScrollPosition.X, this.AutoScrollPosition.Y);
            _BuffGrafx.Graphics.Clear(BackColor);
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                frame.Draw(_BuffGrafx.Graphics);
                if (ShowETFrames)
                {
                    foreach (GarbeRiaFrame et in frame.ETFramesList)
                    {
                        et.Draw(_BuffGrafx.Graphics);
                        // Connector from the parent's name, 5 pixels in from its left edge, down
                        // to the middle of the child's name, then right to 5 pixels inside the
                        // child's name.
                        Point p0 = new Point(frame.NameRectangle.X + 5, frame.NameRectangle.Bottom);
                        Point p1 = new Point(p0.X, et.NameRectangle.Top + et.NameRectangle.Height / 2);
                        Point p2 = new Point(et.NameRectangle.Left + 5, p1.Y);
                        _BuffGrafx.Graphics.DrawLines(Pens.Gray, new Point[] { p0, p1, p2 });
                    }
                }
            }
            if (this._IsDragged && this._DraggedSignal != null)
                this._DraggedSignal.Draw(_BuffGrafx.Graphics, m_signalsOpacity, _MouseLocation, false);

            if (DrawFocusBorder)
            {
                // After the translation, VisibleClipBounds covers the visible part in layout
                // coordinates, so the border follows the view and not the top of the content.
                Rectangle visibleRectangle = new Rectangle(
                    (int)_BuffGrafx.Graphics.VisibleClipBounds.X,
                    (int)_BuffGrafx.Graphics.VisibleClipBounds.Y,
                    (int)_BuffGrafx.Graphics.VisibleClipBounds.Width,
                    (int)_BuffGrafx.Graphics.VisibleClipBounds.Height);
                if (m_isFocused)
                {
                    ControlPaint.DrawBorder(_BuffGrafx.Graphics, visibleRectangle,
                        Color.Gray, ButtonBorderStyle.Solid);
                }
                else
                {
                    ControlPaint.DrawBorder(_BuffGrafx.Graphics, visibleRectangle,
                        Color.LightGray, ButtonBorderStyle.Solid);
                }
            }
            _BuffGrafx.Render(g);
        }

        /// <summary>
        /// Returns the scroll extent from the last RecalculateOffsets, which covers every laid-out
        /// row.
        /// </summary>
        public SizeF GetPrintableSize()
        {
            return new SizeF(AutoScrollMinSize.Width, AutoScrollMinSize.Height);
        }

        public void Print(out Bitmap bmp, bool grayScale)
        {
            // clean-up some stuff before we print our screen
            Point ecran = m_offset;
            // Setting Offset lays out every row again, so AutoScrollMinSize below already reflects
            // the print offset of (0,15).
            this.Offset = new Point(0, 15);
            //---------------------------------

            bmp = new Bitmap(AutoScrollMinSize.Width, AutoScrollMinSize.Height);
            Graphics g = Graphics.FromImage(bmp);
            g.PageUnit = GraphicsUnit.Pixel;
            Print(g, grayScale);

            // restore some stuff we have modified for our screen
            this.Offset = ecran;
            //---------------------------------
            
            g.Dispose();
        }

        /// <summary>
        /// Draws frames and event-triggered rows directly onto the given surface, with no scroll
        /// shift, focus border or dragged signal. The three quality settings are saved first and
        /// put back afterwards.
        /// </summary>
        public void Print(Graphics g, bool grayScale)
        {
            #region // Graphics properties back-up before we print in a new surface
            InterpolationMode backup_InterpolationMode = g.InterpolationMode;
            PixelOffsetMode backup_PixelOffsetMode = g.PixelOffsetMode;
            SmoothingMode backup_SmoothingMode = g.SmoothingMode;
            //---------------------------------
            #endregion

            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                frame.Draw(g);
                if (ShowETFrames)
                {
                    foreach (GarbeRiaFrame et in frame.ETFramesList)
                    {
                        et.Draw(g);
                        Point p0 = new Point(frame.NameRectangle.X + 5, frame.NameRectangle.Bottom);
                        Point p1 = new Point(p0.X, et.NameRectangle.Top + et.NameRectangle.Height / 2);
                        Point p2 = new Point(et.NameRectangle.Left + 5, p1.Y);
                        g.DrawLines(Pens.Gray, new Point[] { p0, p1, p2 });
                    }
                }
            }

            #region Graphics restore
            g.InterpolationMode = backup_InterpolationMode;
            g.PixelOffsetMode = backup_PixelOffsetMode;
            g.SmoothingMode = backup_SmoothingMode;
            //---------------------------------
            #endregion

        }

        /// <summary>
        /// Scrolling and wheel messages force a full repaint, because all drawing depends on the
        /// current AutoScrollPosition.
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            switch (message.Msg)
            {
                case 0x114://WM_HSCROLL
                case 0x115://WM_VSCROLL
                case 0x20A://WM_MOUSEWHEEL
                    Invalidate();
                    break;
            }
            base.WndProc(ref message);
        }

        /// <summary>
        /// Forgetting the last tooltip items lets the same signal show its tooltip again when the
        /// mouse comes back.
        /// </summary>
        private void On_MouseLeave(object sender, EventArgs e)
        {
            _ToolTip.Hide(this);
            _ToolTipSignal = null;
            _ToolTipFrame = null;
        }

        private void On_MouseMove(object sender, MouseEventArgs e)
        {
            // Converts to layout coordinates. When scrolled 100 pixels down, AutoScrollPosition.Y
            // is -100, so a client y of 30 becomes 130.
            Point mouseLocation = e.Location - (Size)this.AutoScrollPosition;
            // Moves of 2 pixels or less from the last recorded point are ignored.
            if (!IsPointsAreNeighbours(_MouseLocation, mouseLocation, 2, 2))
            {
                // A press on an unlocked signal followed by a move starts a drag. DoDragDrop runs
                // the drag loop, so DragOver and DragDrop run before it returns.
                if (_IsLeftButton && _DraggedSignal != null && !_DraggedSignal.Locked && AllowUserEdit)
                {
                    _IsDragged = true;
                    this.DoDragDrop(_DraggedSignal, DragDropEffects.Move);
                }
                else
                {
                    _MouseLocation = mouseLocation;
                    FindItemsAtCursor(mouseLocation);
                    HighLightItemsAtCursor();
                    // The tooltip position uses client coordinates, not layout coordinates.
                    ShowMouseToolTip(e.Location);
                }
            }
        }

        private void On_MouseDown(object sender, MouseEventArgs e)
        {
            bool needInvoke = false;
            if (e.Button == MouseButtons.Left && AllowUserEdit)
            {
                _IsLeftButton = true;
                Point mouseLocation = e.Location - (Size)this.AutoScrollPosition;
                // Only main frame signals can be picked, so clones in event-triggered rows cannot
                // be selected or dragged. Pressing on empty space clears the selection.
                _DraggedSignal = FindSignalAtLocation(mouseLocation, false);
                if (m_selectedSignal != _DraggedSignal)
                    needInvoke = true;

                if (m_selectedSignal != null)
                    m_selectedSignal.IsSelected = false;

                m_selectedSignal = _DraggedSignal;

                if (_DraggedSignal != null)
                    m_selectedSignal.IsSelected = true;
                
                Invalidate();
            }
            
            if (needInvoke)
                OnSelectedSignalChanged();
        }

        private void On_MouseUp(object sender, MouseEventArgs e)
        {
            _IsLeftButton = false;
            _IsDragged = false;
        }

        private void On_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (m_selectedSignal != null && AllowUserEdit)
                User_EditSignalProperties(m_selectedSignal);
        }

        /// <summary>
        /// Converts the screen point to layout coordinates and, once the cursor has moved more than
        /// 1 pixel, updates the items under it and the drop result that DragDrop will later rely
        /// on.
        /// </summary>
        private void On_DragOver(object sender, DragEventArgs e)
        {
            Point point = this.PointToClient(new Point(e.X, e.Y));
            Point mouseLocation = point - (Size)this.AutoScrollPosition;
            if (!IsPointsAreNeighbours(_MouseLocation, mouseLocation, 1, 1) && AllowUserEdit)
            {
                FindItemsAtCursor(mouseLocation);
                if (e.Data.GetDataPresent(typeof(CySignal)))
                {
                    _DraggedSignal = e.Data.GetData(typeof(CySignal)) as CySignal;
                    // Passes the dragged signal to CheckDropPossibility, which tests it against
                    // the frame, bit and signal just found under the cursor.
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
                _MouseLocation = mouseLocation;
                InvalidateDraggedRegion();
            }
        }

        /// <summary>
        /// For a signal in bits 0..4 in J2602 mode, removes a same-named signal at the same index
        /// from schedule frames. Only frames that have a signal at that index are counted, and the
        /// first of them, normally the template frame, is skipped. m_signalContainer must be
        /// non-null.
        /// </summary>
        public void RemoveRestOfAPINFO(CySignal signal)
        {
            if (m_signalContainer.IsJ2602Compliance && signal.Index < 5)
            {
                int scheduleFrameCounter = 0;
                for (int i = 0; i < DataFrameList.Count; i++)
                {
                    GarbeRiaFrame dataFrame = DataFrameList[i];
                    if (dataFrame.Direction == DataFrameDirection.Publish && dataFrame.ID >= 0 && dataFrame.ID <= 59
                        && dataFrame.FindSignal(signal.Index) != null)
                    {
                        scheduleFrameCounter++;
                        if (scheduleFrameCounter > 1 && signal.Name == dataFrame.FindSignal(signal.Index).Name)
                        {
                            dataFrame.RemoveSignal(dataFrame.FindSignal(signal.Index));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the last DragOver judged the drop Ok. The move is then done with IDs
        /// kept, the J2602 layout is enforced again and IDs are renumbered, and the dropped signal
        /// becomes the selection. Drag state is cleared on every path.
        /// </summary>
        private void On_DragDrop(object sender, DragEventArgs e)
        {
            bool needInvoke = false;
            if (e.Data.GetDataPresent(typeof(CySignal)) && AllowUserEdit)
            {
                _ToolTip.Hide(this);
                _DraggedSignal = e.Data.GetData(typeof(CySignal)) as CySignal;

                if (_DropResult == SignalDropResults.Ok)
                {
                    if (m_selectedSignal != _DraggedSignal)
                        needInvoke = true;

                    if (m_selectedSignal != null)
                        m_selectedSignal.IsSelected = false;

                    // A FrameID of zero or more marks a signal coming from a frame, which keeps
                    // its ID. A signal from the pocket is numbered by the add handler.
                    if(_DraggedSignal.FrameID >= 0)
                        _IsDragSignalLocall = true;

                    MoveSignal(_DraggedSignal, FrameAtCursor, BitIndexAtCursor);
                    
                    if (SignalContainer.IsJ2602Compliance && _IsDragged)
                    {
                        _IsUpdatingJ2602signals = true;
                        // The J2602 layout is rebuilt after the move, because the move may have
                        // changed the template frame's bits 0..4 or left a copy behind.
                        AddJ2602Signals();
                        RenumberAllSignalsIDs();
                        _IsUpdatingJ2602signals = false;
                    }
                    _IsDragSignalLocall = false;

                    _DraggedSignal.IsSelected = true;
                    SelectedSignal = _DraggedSignal;
                    Focus();
                    Invalidate();
                }
            }
            _IsLeftButton = false;
            _IsDragged = false;
            _DraggedSignal = null;
            if (needInvoke)
                OnSelectedSignalChanged();
        }

        private void On_DragEnter(object sender, DragEventArgs e)
        {
            // Any payload other than a CySignal is refused on entry. For a signal, the drag flag
            // is set, so RedrawAll draws it under the cursor.
            if (e.Data.GetDataPresent(typeof(CySignal)) && AllowUserEdit)
            {
                e.Effect = DragDropEffects.Move;
                _IsDragged = true;
                _DraggedSignal = e.Data.GetData(typeof(CySignal)) as CySignal;
            }
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Clears the drag state, so the ghost signal disappears when the cursor leaves the
        /// control.
        /// </summary>
        private void On_DragLeave(object sender, EventArgs e)
        {
            _ToolTip.Hide(this);
            _IsDragged = false;
            _DraggedSignal = null;
            InvalidateDraggedRegion();
        }

        /// <summary>
        /// Order matters. The bit index is looked up in the newly found frame, and each change
        /// raises its own event.
        /// </summary>
        private void FindItemsAtCursor(Point mouseLocation)
        {
            GarbeRiaFrame tmpFrame = FindFrameAtLocation(mouseLocation);
            if (tmpFrame != FrameAtCursor)
            {
                FrameAtCursor = tmpFrame;
                OnFrameAtCursorChanged();
            }

            int tmpBitIndex = FindBitIndexAtLocation(tmpFrame, mouseLocation);
            if (tmpBitIndex != BitIndexAtCursor)
            {
                BitIndexAtCursor = tmpBitIndex;
                OnBitAtCursorChanged();
            }

            CySignal tmpSignal = FindSignalAtLocation(mouseLocation, true);
            if (tmpSignal != SignalAtCursor)
            {
                SignalAtCursor = tmpSignal;
                OnSignalAtCursorChanged();
            }
        }

        /// <summary>
        /// Each main frame is tested before its event-triggered rows. The first hit wins.
        /// </summary>
        private GarbeRiaFrame FindFrameAtLocation(Point location)
        {
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                if (frame.DrawRectangle.Contains(location))
                    return frame;
                if (ShowETFrames && frame.ETFramesList != null)
                {
                    foreach (GarbeRiaFrame et in frame.ETFramesList)
                    {
                        if (et.DrawRectangle.Contains(location))
                            return et;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The bit index is the position of the matching rectangle in BitRectangles. A null frame
        /// gives -1.
        /// </summary>
        private static int FindBitIndexAtLocation(GarbeRiaFrame parentFrame, Point location)
        {
            if (parentFrame != null)
            {
                for (int i = 0; i < parentFrame.BitRectangles.Count; i++)
                {
                    if (parentFrame.BitRectangles[i].Contains(location))
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// includeET is false for mouse presses, so the clones in event-triggered rows are hover
        /// targets for tooltips only.
        /// </summary>
        private CySignal FindSignalAtLocation(Point location, bool includeET)
        {
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                // check signals in all frames
                foreach (CySignal signal in frame.SignalList)
                {
                    if (signal.Rectangle.Contains(location))
                        return signal;
                }
                if (ShowETFrames & includeET && frame.ETFramesList != null)
                {
                    foreach (GarbeRiaFrame et in frame.ETFramesList)
                    {
                        foreach (CySignal signal in et.SignalList)
                        {
                            if (signal.Rectangle.Contains(location))
                                return signal;
                        }
                    }
                }
            }
            return null;
        }

        private static bool IsPointsAreNeighbours(Point point1, Point point2, Size delta)
        {
            return IsPointsAreNeighbours(point1, point2, delta.Width, delta.Height);
        }

        /// <summary>
        /// True when both axes differ by at most the delta. With a delta of 2, (10,10) and (12,9)
        /// are neighbours, while (10,10) and (13,10) are not.
        /// </summary>
        private static bool IsPointsAreNeighbours(Point point1, Point point2, int deltaX, int deltaY)
        {
            return !(point1.X > point2.X + deltaX || point1.X < point2.X - deltaX
                || point1.Y > point2.Y + deltaY || point1.Y < point2.Y - deltaY);
        }

        /// <summary>
        /// Runs ordered checks and returns the first failure. The checks are frame and bit, free
        /// place, direction, frame end, right neighbour, byte alignment, duplicate names and J2602
        /// reserved bits. Only Ok lets the drop happen.
        /// </summary>
        private SignalDropResults CheckDropPossibility(CySignal draggedSignal)
        {
            //look for correct frame and bit index
            if (FrameAtCursor == null || BitIndexAtCursor < 0
                || FrameAtCursor.Type == DataFrameTypes.EventTriggered)
                return SignalDropResults.ErrOutOfFrame;

            //look for free place for the signal
            if (SignalAtCursor != null && !SignalAtCursor.Equals(draggedSignal))
                return SignalDropResults.ErrPlaceIsNotFree;

            //check that signal of type response error moved to a frame of direction PUBLIC
            if (draggedSignal.Attribute == CySignalAttribute.RESPONSE_ERROR && FrameAtCursor.Direction != DataFrameDirection.Publish)
                return SignalDropResults.ErrNotAllowedFrameDirection;

            // signal is out of frame
            if (FrameAtCursor.Length * 8 - BitIndexAtCursor < draggedSignal.LengthInBits)
                return SignalDropResults.ErrReachedEndOfFrame;

            //check that signal not overwrite other signals
            CySignal neighbour = FindRightNeighboursSignal(FrameAtCursor, BitIndexAtCursor);
            // Dropping at bit 4 with length 6 when the next signal starts at 8 fails, because 4 +
            // 6 = 10 > 8. The dragged signal itself is not treated as a neighbour.
            if (neighbour != null && !neighbour.Equals(draggedSignal) && BitIndexAtCursor + draggedSignal.LengthInBits > neighbour.Index)
                return SignalDropResults.ErrDoesntFitBetweenNeighbours;

            // A ByteArray must start on a byte boundary. Bit 12 fails, because 12 % 8 = 4.
            if (draggedSignal.Type == SignalTypes.ByteArray && BitIndexAtCursor % 8 != 0)
                return SignalDropResults.ErrByteArrayMustBeByteAligned;

            List<CySignal> duplicatedSignals;
            // check none signals with the same name in current Data frame
            if (CySignalSearch.FindDuplicateNames(draggedSignal.Name, FrameAtCursor.SignalList, out duplicatedSignals) > 0)
            {

                // A same-named signal in the target frame blocks the drop unless it is the dragged
                // signal itself.
                foreach (CySignal signal in duplicatedSignals)
                {
                    if (draggedSignal != signal)
                        return SignalDropResults.ErrDupSignalsNamesInDataFrame;
                }
            }

            // We must not allow duplicate signals when dragging signals into PUBLIC schedule tables
            if (m_signalContainer != null && CySignalSearch.FindDuplicateNames(draggedSignal.Name,
                    m_signalContainer.GetAllSignals(), out duplicatedSignals) > 0)
            {
                // When dropping into a publish frame, a same-named signal in any subscribe frame
                // blocks the drop, unless it is the dragged signal.
                foreach (GarbeRiaFrame dataFrame in this.DataFrameList)
                {
                    // Check all subscriber signals
                    if (dataFrame.Direction == DataFrameDirection.Subscribe && FrameAtCursor.Direction == DataFrameDirection.Publish &&
                            dataFrame.FindSignal(draggedSignal.Name) != null)
                    {
                        if (dataFrame.FindSignal(draggedSignal.Name) != draggedSignal)
                        return SignalDropResults.ErrDupSignalsOverNonPublishFrame;
                    }
                }
            }

            // We must not allow duplicate signals when dragging signals into non-PUBLIC schedule tables
            if (m_signalContainer != null && CySignalSearch.FindDuplicateNames(draggedSignal.Name,
                    m_signalContainer.GetAllSignals(), out duplicatedSignals) > 0)
            {
                // When dropping into a frame that is not publish, another same-named signal that
                // already sits in a frame blocks the drop.
                foreach (CySignal signal in duplicatedSignals)
                {
                    if (draggedSignal != signal && FrameAtCursor.Direction != DataFrameDirection.Publish
                            && signal.FrameID >= 0)
                        return SignalDropResults.ErrDupSignalsOverNonPublishFrame;
                }
            }

            // In J2602 mode, bits 0..4 of later publish frames are refused, since they hold the
            // copies that AddJ2602Signals makes. indexOfFirstScheduleFrame is the 1-based list
            // position of the first publish frame, or 0 if there is none. It is compared with the
            // target's own Index.
            if (m_signalContainer != null && m_signalContainer.IsJ2602Compliance && BitIndexAtCursor < 5)
            {
                int indexOfFirstScheduleFrame = 0;

                // Find the first PUBLISH frame
                for (int i = 1; i <= DataFrameList.Count; i++)
                {
                    if (DataFrameList[i - 1].Direction == DataFrameDirection.Publish)
                    {
                        indexOfFirstScheduleFrame = i; break;
                    }
                }
                if (FrameAtCursor.Index > indexOfFirstScheduleFrame && FrameAtCursor.Direction == DataFrameDirection.Publish)
                {
                    return SignalDropResults.ErrPlaceIsNotFree;
                }
            }
            return SignalDropResults.Ok;
        }

        private void ShowMouseToolTip(int xPos, int yPos)
        {
            ShowMouseToolTip(new Point(xPos, yPos));
        }

        /// <summary>
        /// Shows the tooltip only when the signal or frame under the cursor has changed. It appears
        /// 16 pixels right of and below the cursor and stays up to 6000 milliseconds.
        /// </summary>
        private void ShowMouseToolTip(Point position)
        {
            if (ShowToolTips)
            {
                CySignal tmpSignal = SignalAtCursor;
                GarbeRiaFrame tmpFrame = FrameAtCursor;
                if (tmpSignal == _ToolTipSignal && tmpFrame == _ToolTipFrame)
                    return;
                _ToolTipSignal = tmpSignal;
                _ToolTipFrame = tmpFrame;
                _ToolTip.Hide(this);
                if (tmpSignal != null || tmpFrame != null)
                {
                     _ToolTipControl.Associate(tmpSignal, tmpFrame);
                    _ToolTip.Show(this, position + _ToolTipOffset, 6000);
                }
            }
        }

        private void HighLightItemsAtCursor()
        {
        }

        private void InvalidateDraggedRegion()
        {
            Invalidate();
        }

        /// <summary>
        /// Calculates a maximum possible length for specified signal.
        /// </summary>
        /// <param name="signal">research signal</param>
        /// <returns>Returns zero if signal does not have a parent.
        /// Returns maximum possible legth if search successful.</returns>
        private int GetMaxLength(CySignal signal)
        {
            int maxLength = 0;
            GarbeRiaFrame parentFrame = FindFrameByID(signal.FrameID);
            if (parentFrame != null)
            {
                maxLength = parentFrame.Length * 8 - signal.Index;
                CySignal neighbour = FindRightNeighboursSignal(parentFrame, signal.Index + 1);
                if (neighbour != null)
                    maxLength = neighbour.Index - signal.Index;
            }
            return maxLength;
        }

        #region Invocation  methods

        private void OnFrameAtCursorChanged()
        {
            if (FrameAtCursorChanged != null)
                FrameAtCursorChanged(this, new EventArgs());
        }

        private void OnBitAtCursorChanged()
        {
            if (BitAtCursorChanged != null)
                BitAtCursorChanged(this, new EventArgs());
        }

        private void OnSignalAtCursorChanged()
        {
            if (SignalAtCursorChanged != null)
                SignalAtCursorChanged(this, new EventArgs());
        }

        /// <summary>
        /// Repaints first, so the change of selection mark is shown before listeners run.
        /// </summary>
        private void OnSelectedSignalChanged()
        {
            Invalidate();
            if (SelectedSignalChanged != null)
                SelectedSignalChanged(this, new EventArgs());
        }

        /// <summary>
        /// Does nothing while a batch edit has the flag set. Otherwise it refreshes the
        /// event-triggered clones and then raises SignalChanged and PropertyChanged.
        /// </summary>
        private void OnSignalChanged()
        {
            if (flag_SignalChanged)
                return;
            UpdateETSignals();
            if (SignalChanged != null)
                SignalChanged(this, new EventArgs());
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(""));
        }

        #endregion

        #endregion

        #region Private variables

        private int m_signalsOpacity;
        private Point m_offset;
        private CySignal m_selectedSignal;
        private bool m_isFocused;
        /// <summary>
        /// Event-triggered rows are shown by default.
        /// </summary>
        private bool m_showETFrames=true;
        private bool _IsUpdatingJ2602signals = false;         //for private use

        #endregion

        #region CySignalContainer Accessors
        private CySignalContainer m_signalContainer;
        #endregion CySignalContainer Accessors

        #region Private variables for drawing functions

        /// <summary>
        /// Buffer context and the current paint buffer. The buffer is replaced on each paint and
        /// released in Dispose.
        /// </summary>
        private BufferedGraphicsContext _BuffContext;
        private BufferedGraphics _BuffGrafx;
        /// <summary>
        /// Last cursor point in layout coordinates. It serves both as the movement threshold
        /// reference and as the place where the dragged signal is drawn.
        /// </summary>
        private Point _MouseLocation;
        private bool _IsLeftButton;
        private bool _IsDragged;
        /// <summary>
        /// True during a drop of a signal that came from a frame. While it is set, the add and
        /// remove handlers leave IDs alone.
        /// </summary>
        private bool _IsDragSignalLocall;
        /// <summary>
        /// Verdict of the last DragOver, which the DragDrop handler checks.
        /// </summary>
        private SignalDropResults _DropResult;
        private CySignal _DraggedSignal;
        private CyControlBasedToolTip _ToolTip;
        private CySignalFrameToolTipControl _ToolTipControl;
        private Size _ToolTipOffset;
        /// <summary>
        /// While true, OnSignalChanged returns at once. Batch operations set it, do their work and
        /// raise one SignalChanged afterwards.
        /// </summary>
        private bool flag_SignalChanged;
        /// <summary>
        /// Signal and frame the tooltip currently shows, compared on each move to avoid showing it
        /// again.
        /// </summary>
        private CySignal _ToolTipSignal;
        private GarbeRiaFrame _ToolTipFrame;

        #endregion

        /// <summary>
        /// Releases the last paint buffer and the component container on a managed dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        private System.ComponentModel.IContainer components = null;
    }
}
