/*
 * Lays out a list of data frames one row each, with a name column followed by a row of bit cells,
 * and places each event-triggered frame under the frame named by its Association. Painting goes
 * through a BufferedGraphics object translated by the scroll position, so layout works in scrolled
 * (virtual) coordinates. Mouse and drag-drop handlers track the frame, bit and signal under the
 * cursor, select signals, and move a signal to a new bit position once CheckDropPossibility
 * accepts the target. Signal IDs are numbered from 1 through NextSignalID, which the frames'
 * SignalAdded and SignalRemoved handlers keep up to date unless a local drag is running.
 * flag_SignalChanged holds back OnSignalChanged during bulk edits. OnSignalChanged copies signals
 * into the event-triggered frames again before raising SignalChanged and PropertyChanged, and
 * RecalculateOffsets must run again whenever frames, Offset or ShowETFrames change.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

#endregion

namespace LIN_v1_30
{
    /// <summary>
    /// List of Data Frames Class
    /// </summary>
    public class GarbeRiaFramesSet : UserControl, ICyPrintable
    {
        #region Variables

        #region Events

        /// <summary>
        /// Raised from FindItemsAtCursor only when the frame under the cursor differs from the
        /// previous one; the same change-only rule applies to the signal and bit events below.
        /// </summary>
        public event EventHandler FrameAtCursorChanged;
        public event EventHandler SignalAtCursorChanged;
        public event EventHandler BitAtCursorChanged;
        /// <summary>
        /// Raised through OnSelectedSignalChanged, which also invalidates the control so the
        /// selection highlight is redrawn.
        /// </summary>
        public event EventHandler SelectedSignalChanged;
        /// <summary>
        /// Raised by OnSignalChanged after the event-triggered frames have been updated; it is not
        /// raised while flag_SignalChanged is set.
        /// </summary>
        public event EventHandler SignalChanged;
        /// <summary>
        /// Raised with an empty property name, which by the INotifyPropertyChanged convention means
        /// any property may have changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Top-left corner of the first frame's name rectangle, in virtual coordinates; the
        /// constructor sets it to one bit size, (20,20).
        /// </summary>
        private Point m_offset;
		/// <summary>
		/// Opacity passed to the dragged signal's Draw call and to the properties dialog; the
		/// default is 80.
		/// </summary>
		private int m_signalsOpacity;
		/// <summary>
		/// The selected signal is also marked by its IsSelected flag; the SelectedSignal setter and
		/// On_MouseDown keep the two in step.
		/// </summary>
		private CySignal m_selectedSignal;
		/// <summary>
		/// Only picks the border colour in RedrawAll.
		/// </summary>
		private bool m_isFocused;
        /// <summary>
        /// Optional container, may be null; its signals are searched for duplicate names on drop
        /// and passed to the properties dialog.
        /// </summary>
        private CySignalContainer m_signalContainer;

        /// <summary>
        /// Shared context from BufferedGraphicsManager.Current; the buffer drawn from it is
        /// allocated again on every paint and disposed before the next one.
        /// </summary>
        private BufferedGraphicsContext _BuffContext = null;
        private BufferedGraphics _BuffGrafx = null;

        #region Drag&Drop support
        //current cursor location
        private Point _MouseLocation;
        //indicates that any pointer key is pressed 
        private bool _IsLeftButton;
        //indicates Drag and Drop operation
        private bool _IsDragged;
        /// <summary>
        /// indicates drag signal inside a data frame, using for:
        /// - auto renumber cause GarbeRiaFrame.SignalAdded event will not generate
        /// - #;pisPublish state will not be updated with CyAttachedFiles.SelectedFrameChanged()
        /// </summary>
        private bool _IsDragSignalLocall;
        //dropping possibility result
        private SignalDropResults _DropResult;
        //the dragged signal if exists
        private CySignal _DraggedSignal;

        /// <summary>
        /// Tooltip that hosts _ToolTipControl; ShowMouseToolTip shows it, and it is hidden on mouse
        /// leave, during drags and before the properties dialog opens.
        /// </summary>
        private CyControlBasedToolTip _ToolTip;
        private CySignalFrameToolTipControl _ToolTipControl;
        /// <summary>
        /// Added to the client cursor position so the tip appears 16 pixels right of and below the
        /// pointer.
        /// </summary>
        Size _ToolTipOffset;

        #endregion


        /// <summary>
        /// While true, OnSignalChanged returns at once; bulk operations set it around their loops
        /// so that each signal added or removed does not raise its own change notification.
        /// </summary>
        private bool flag_SignalChanged = false;
        /// <summary>
        /// Last signal and frame shown in the tooltip; ShowMouseToolTip compares against them so it
        /// does not show the same tip again on every mouse move.
        /// </summary>
        private CySignal _ToolTipSignal;
        private GarbeRiaFrame _ToolTipFrame;

        /// <summary>
        /// Created by InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a default signal appearance
        /// </summary>
        [Category("DataFrames.Appearance"), Description("Default Signals Appearance")]
        public CySignalAppearance DefaultSignalAppearance { get; set; }

        /// <summary>
        /// Gets or sets a default data frames appearance
        /// </summary>
        [Category("DataFrames.Appearance"), Description("Default Data Frame Appearance")]
        public GarbeRiaFrameAppearance DefaultFrameAppearance { get; set; }

        /// <summary>
        /// left\top offset of the firts Frame in the Frames List
        /// </summary>
        [Category("DataFrames.Appearance"), Description("First Data Frame Top\\Left offset")]
        public Point Offset
        {
            get { return m_offset; }
            set 
            {
                // Only a real change triggers work: the scroll steps are recomputed and every
                // frame is laid out again, and RecalculateOffsets then repaints.
                if (m_offset != value)
                {
                    m_offset = value;
                    RecalculateVariables(); 
                    RecalculateOffsets();
                }
            }
        }

        /// <summary>
        /// Gets or sets blanc spase between two Frames in the Loc.Offset direction
        /// </summary>
        [Category("DataFrames.Appearance"), Description("Blanc Vertical Space between two Frames"), DefaultValue(20)]
        public int SpaceBtwFrames { get; private set; }

        /// <summary>
        /// Gets or sets a opacity level of siglals 
        /// </summary>
        [Category("DataFrames.Appearance"), Description("Signals Opacity")]
        public int SignalsOpacity
        {
            get { return m_signalsOpacity; }
            set 
            {
                // Opacity only affects drawing, so a repaint is enough and no layout is needed.
                if (m_signalsOpacity != value)
                {
                    m_signalsOpacity = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the Width & Height of bit (for X - drawing scale)
        /// </summary>
        [Category("DataFrames.Appearance"), Description("One bit area Size in points")]
        public Size BitSize { get; private set; }

        /// <summary>
        /// Gets or sets show DataFrames and Signals Tips with mouse movement.
        /// </summary>
        [Category("DataFrames.Appearance"), Description("Show DataFrames and Signals Tips")]
        public bool ShowToolTips { get; set; }

        /// <summary>
        /// Gets or sets show Event Triggered dependent frames
        /// </summary>
        [Category("DataFrames.Appearance"), Description("Show Event Triggered frames")]
        public bool ShowETFrames
        {
            get { return m_showETFrames; }
            set
            {
                // Event-triggered frames take rows of their own only while shown, so switching
                // them changes every row below and needs a full layout.
                if (m_showETFrames != value)
                {
                    m_showETFrames = value;
                    RecalculateVariables();
                    RecalculateOffsets();
                }
            }
        }

        /// <summary>
        /// gets/sets a flag indidcating that focus will be showed
        /// </summary>
        [Category("DataFrames.Appearance")]
        public bool DrawFocusBorder
        {
            get;
            set;
        }

        /// <summary>
        /// Gets list of frames
        /// </summary>
        [Category("DataFrames.Behavior"), Description("Associated Data Frames Collection")]
        public List<GarbeRiaFrame> DataFrameList
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets of set list of ET frames.
        /// </summary>
        [Category("DataFrames.Behavior"), Description("Associated ET Data Frames Collection")]
        public List<GarbeRiaFrame> ETDataFrameList
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a frame at cursor or null
        /// </summary>
        [Browsable(false)]
        public GarbeRiaFrame FrameAtCursor
        {
            get;
            private set; 
        }

        /// <summary>
        /// Gets a signal at cursor or null
        /// </summary>
        [Browsable(false)]
        public CySignal SignalAtCursor
        {
            get;
            private set; 
        }

        /// <summary>
        /// Gets or sets selected signal
        /// </summary>
        [Browsable(false)]
        public CySignal SelectedSignal
        {
            get { return m_selectedSignal; }
            set 
            {
                // The event fires only for a different reference, but IsSelected is reset on the
                // old signal and set on the new one every time, so assigning the same signal marks
                // it selected again without an event.
                bool eventTrigger = false;
                if (m_selectedSignal != value)
                {
                    eventTrigger = true;
                }

                if (m_selectedSignal != null)
                {
                    m_selectedSignal.IsSelected = false;
                }
                if (value != null)
                {
                    value.IsSelected = true;
                }
                m_selectedSignal = value;

                if (eventTrigger)
                {
                    OnSelectedSignalChanged();
                }
            }
        }

        /// <summary>
        /// Gets a next free Signal ID;
        /// </summary>
        [Browsable(false)]
        public int NextSignalID
        {
            // Next ID to hand to a signal that arrives without one; kept consistent by
            // RenumberAllSignalsIDs, ShiftSignalsIDsLeft, CalculateNextSignalID and the
            // SignalAdded handler.
            get; private set;
        }

        /// <summary>
        /// Gets a bit index at cursor
        /// </summary>
        [Browsable(false)]
        public int BitIndexAtCursor
        {
            // -1 whenever the cursor is not over any bit rectangle of the frame under the cursor.
            get; private set;
        }

        /// <summary>
        /// Gets or sets focus status
        /// </summary>
        [Category("DataFrames.Behavior")]
        public bool IsFocused
        {
            get { return m_isFocused; }
            set 
            {
                if (m_isFocused != value)
                {
                    m_isFocused = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets/sets the container for signals
        /// </summary>
        [Category("DataFrames.Behavior")]
        public CySignalContainer SignalContainer
        {
            get { return m_signalContainer; }
            set 
            {
                // A new container only recomputes the scroll steps; frames are not laid out again.
                if (m_signalContainer != value)
                {
                    m_signalContainer = value;
                    RecalculateVariables();
                }
            }
        }

        /// <summary>
        /// Every User_ method, mouse selection, drag start, drag-over, drop and double-click
        /// editing check this flag first.
        /// </summary>
        [Category("DataFrames.Behavior"), DefaultValue(true)]
        public bool AllowUserEdit
        {
            get;
            set;
        }
        
        /// <summary>
        /// Event-triggered frames are shown by default.
        /// </summary>
        bool m_showETFrames = true;
        #endregion

        #region cCtors & Dtors

        /// <summary>
        /// The default constructor
        /// </summary>
        public GarbeRiaFramesSet()
            : this(null)
        {

        }
                
        /// <summary>
        /// The Constructor
        /// </summary>
        /// <param name="signalContainer">a signal container</param>
        public GarbeRiaFramesSet(CySignalContainer signalContainer)
        {

            // Runs first so that the components container exists before anything else is set up.
            InitializeComponent();

            this.AutoScroll = true;
            this.AllowDrop = true;
            this.BackColor = Color.PaleGoldenrod;
            this.BitSize = new Size(20, 20);
            // Places the first frame one bit cell in from the top-left corner, (20,20) with the
            // default bit size.
            m_offset = new Point(BitSize.Width, BitSize.Height);
            this.SpaceBtwFrames = 20;
            m_signalsOpacity = 80;
            this.ShowToolTips = true;
            m_isFocused = false;
            this.DrawFocusBorder = true;

            //#Drag&Drop#//
            this._MouseLocation = new Point();
            this._IsLeftButton = false;
            this._IsDragged = false;
            this._IsDragSignalLocall = false;

            this._DraggedSignal = null;
            // Starts as a rejection so that a drop is only carried out after a DragOver has set
            // _DropResult to Ok.
            this._DropResult = SignalDropResults.ErrOutOfFrame;

            this._ToolTip = new CyControlBasedToolTip();
            this._ToolTip.DrawFlags = CyControlBasedToolTip.CyDrawingMethods.FADE_RIGHT;
            this._ToolTipOffset = new Size(16, 16);
            this._ToolTipControl = new CySignalFrameToolTipControl();

            // The tooltip draws the signal/frame description control as its content.
            this._ToolTip.SetAssociatedControl(this._ToolTipControl);
            //#Drag&Drop#//

            this.m_signalContainer = signalContainer;

            this.FrameAtCursor = null;
            this.SignalAtCursor = null;
            m_selectedSignal = null;
            // No bit is under the cursor until the first mouse move.
            this.BitIndexAtCursor = -1;
            // IDs are numbered from 1.
            this.NextSignalID = 1;

            DataFrameList = new List<GarbeRiaFrame>();
            ETDataFrameList = new List<GarbeRiaFrame>();
            
            DefaultSignalAppearance = new CySignalAppearance();
            DefaultFrameAppearance = new GarbeRiaFrameAppearance();

            this._BuffContext = BufferedGraphicsManager.Current;
            // With UserPaint and AllPaintingInWmPaint all drawing happens in OnPaint, which fills
            // the whole buffer with BackColor itself, so the background is not erased as a
            // separate step.
            SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);

            // Only the scroll steps are set here; frame layout happens once frames are added
            // through AddDataFrame.
            RecalculateVariables();

            // Mouse handlers drive hover tracking, tooltips, selection and the start of a drag.
            this.MouseLeave += new EventHandler(On_MouseLeave);
            this.MouseMove += new MouseEventHandler(On_MouseMove);
            this.MouseDown += new MouseEventHandler(On_MouseDown);
            this.MouseUp += new MouseEventHandler(On_MouseUp);
            this.MouseDoubleClick += new MouseEventHandler(On_MouseDoubleClick);

            // Drag handlers accept CySignal data from any drag source and move the signal on drop.
            this.DragDrop += new DragEventHandler(On_DragDrop);
            this.DragEnter += new DragEventHandler(On_DragEnter);
            this.DragOver += new DragEventHandler(On_DragOver);
            this.DragLeave += new EventHandler(On_DragLeave);

            // Editing is enabled by default, matching the DefaultValue(true) attribute.
            AllowUserEdit = true;
        }


        #endregion

        #region Private methods
        /// <summary>
        /// Recalculates variables depending on UI elements such as ScrollBars etc.
        /// </summary>
        private void RecalculateVariables()
        {
            // Sets the context's maximum buffer one pixel larger than the client area, so a buffer
            // for ClientRectangle, as RedrawAll allocates, fits within it.
            _BuffContext.MaximumBuffer = new Size(this.ClientSize.Width + 1, this.ClientSize.Height + 1);

            //Recalc scroll bars
            int largeChangeY = (BitSize.Height + SpaceBtwFrames) * 4;
            // One vertical scroll step is one frame row, bit height plus the gap: 20 + 20 = 40
            // pixels with the defaults, and a large step is four rows, 160 pixels.
            int smallChangeY = (BitSize.Height + SpaceBtwFrames);


            // Horizontally a small step is one bit cell (20 pixels) and a large step is four cells
            // (80 pixels).
            int largeChangeX = BitSize.Width * 4;
            int smallChangeX = BitSize.Width;

            //Vertical Scroll Bar
            this.VerticalScroll.LargeChange = largeChangeY;
            this.VerticalScroll.SmallChange = smallChangeY;

            //Horizontal Scroll Bar
            this.HorizontalScroll.LargeChange = largeChangeX;
            this.HorizontalScroll.SmallChange = smallChangeX;


        }

        /// <summary>
        /// Recalculates rectangles offsets
        /// </summary>
        public void RecalculateOffsets()
        {
            //Calculate the max name rectangle size
            Size maxNameRectangleSize = new Size(0, BitSize.Height);
            // The name column is as wide as the widest regular frame name in that frame's font,
            // plus 10 pixels; event-triggered frame names are not measured. For example, a widest
            // name of 73 pixels gives a column 83 pixels wide.
            int nameSize;
            
            //create grafx to calculate strings:
            Graphics graf = this.CreateGraphics();
            

            //calculate frames names max length:
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                nameSize = (int)graf.MeasureString(frame.Name, frame.Appearance.NameFont).Width;
                
                if (nameSize > maxNameRectangleSize.Width)
                {
                    maxNameRectangleSize.Width = nameSize;
                }
            }
            maxNameRectangleSize.Width += 10;

            //offsets for first frame in the list:
            Rectangle nameRectangle = new Rectangle(m_offset, maxNameRectangleSize);
            // The bit cells start right after the name column, on the same row.
            Point bitRectangleLocation = new Point(nameRectangle.Right, nameRectangle.Top);

            // Collects the largest right and bottom edges of all placed frames, to size the
            // scrollable area.
            Size autoScrollSize = new Size();

            // Rows are handed out in list order, each regular frame followed by its
            // event-triggered frames when shown. With Offset (20,20), bit height 20 and gap 20,
            // frame A goes at y=20, its two event-triggered frames at 60 and 100, and the next
            // regular frame at 140.
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                //set availible values to the frame:
                frame.SetFramePositions(bitRectangleLocation, nameRectangle);
                // Called after SetFramePositions; the frame's DrawRectangle, read below for the
                // scroll extent, is used after this call.
                frame.RecalculateVariables();
                
                //add ET frames:
                if (ShowETFrames)
                {
                    foreach (GarbeRiaFrame etFrame in frame.ETFramesList)
                    {
                        bitRectangleLocation.Y = bitRectangleLocation.Y + (BitSize.Height + SpaceBtwFrames);
                        nameRectangle.Y = bitRectangleLocation.Y;
                        // Event-triggered frame names are indented 5 pixels and narrowed by 5
                        // pixels, so the bit cells stay aligned with the parent's; RedrawAll draws
                        // its connector lines into this indent.
                        etFrame.SetFramePositions(bitRectangleLocation, new Rectangle(nameRectangle.X + 5, nameRectangle.Y, nameRectangle.Width - 5, nameRectangle.Height));
                        etFrame.RecalculateVariables();
                        if (etFrame.DrawRectangle.Right > autoScrollSize.Width)
                        {
                            autoScrollSize.Width = etFrame.DrawRectangle.Right;
                        }
                        if (etFrame.DrawRectangle.Bottom > autoScrollSize.Height)
                        {
                            autoScrollSize.Height = etFrame.DrawRectangle.Bottom;
                        }
                    }
                }
                
                
                //calculate the next free frame position:
                bitRectangleLocation.Y = bitRectangleLocation.Y + (BitSize.Height + SpaceBtwFrames);
                // Moves to the next row only after the event-triggered rows, so the next regular
                // frame comes after them.
                nameRectangle.Y = bitRectangleLocation.Y;


                if (frame.DrawRectangle.Right > autoScrollSize.Width)
                {
                    autoScrollSize.Width = frame.DrawRectangle.Right;
                }
                if (frame.DrawRectangle.Bottom > autoScrollSize.Height)
                {
                    autoScrollSize.Height = frame.DrawRectangle.Bottom;
                }
                
            }

            // Adds one bit cell of margin past the farthest right and bottom edges.
            autoScrollSize += BitSize;
            // Setting AutoScrollMinSize makes the WinForms auto-scroll logic show scrollbars
            // whenever the content is larger than the client area.
            AutoScrollMinSize = autoScrollSize;

            Invalidate();
        }

        public void ScrollToSignal(CySignal signal)
        {
            if (signal != null)
            {
                // Scrolls back to the origin first, so that the signal's virtual rectangle
                // coordinates equal client coordinates when the temporary control is placed.
                this.AutoScrollPosition = new Point(0, 0);

                // A temporary child control the size of the signal is placed at a shifted position
                // and passed to ScrollControlIntoView, which scrolls just far enough to show it;
                // the control is then removed again.
                Control dummyControl = new Control();
                dummyControl.Size = signal.Rectangle.Size;
                this.Controls.Add(dummyControl);
                dummyControl.SendToBack();

                // Adds half the client size so the scroll that reveals the control leaves the
                // signal away from the edge. For a signal at y=1000, height 20, in a client 400
                // pixels tall, the control sits at y=1210, and revealing its bottom puts the
                // signal about 170 pixels from the top.
                dummyControl.Location =
                    new Point
                        (
                        signal.Rectangle.Location.X - signal.Rectangle.Width / 2 + ClientRectangle.Width / 2,
                        signal.Rectangle.Location.Y + signal.Rectangle.Height / 2 + ClientRectangle.Height / 2
                        );

                this.ScrollControlIntoView(dummyControl);

                // The control is removed and disposed right after scrolling, so it never stays
                // among the child controls.
                this.Controls.Remove(dummyControl);
                dummyControl.Dispose();
            }
        }

        #region User Operastions

        /// <summary>
        /// Adds a new signal the currently selected frame
        /// </summary>
        public bool User_AddSignal()
        {
            // Same as the overload below, with an empty name.
            return User_AddSignal(string.Empty);
        }

        /// <summary>
        /// Adds a new signal the currently selected frame
        /// </summary>
        /// <param name="signalName">Signal name</param>
        public bool User_AddSignal(string signalName)
        {
            if (!AllowUserEdit)
                return false;

            bool retValue = false;
            flag_SignalChanged = true;
            MessageBox.Show(Properties.Resources.WngNotImplemented);
            flag_SignalChanged = false;
            
            return retValue;
        }

        /// <summary>
        /// Deletes selected signal with user's confirmation
        /// </summary>
        public bool User_DeleteSelectedSignal()
        {
            if (!AllowUserEdit)
                return false;

            bool retValue = false;

            //ask user:
            if (m_selectedSignal != null)
            {
                DialogResult result;
                // The prompt is the resource text followed by the signal name in quotes and a
                // question mark; Yes is the default button.
                result = MessageBox.Show(string.Format("{0}'{1}' ?",
                                                       Properties.Resources.AskDeleteSelectedSignal,
                                                       m_selectedSignal.Name),
                                                       Properties.Resources.CaptWarning,
                                                       MessageBoxButtons.YesNo,
                                                       MessageBoxIcon.Exclamation,
                                                       MessageBoxDefaultButton.Button1);

                if (result == DialogResult.Yes)
                {
                    // If the owner is a frame registered through AddDataFrame, its SignalRemoved
                    // event reaches OnDataFrames_SignalRemoved, which shifts the later IDs down
                    // and raises SignalChanged.
                    DeleteSelectedSignal();
                    retValue = true;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Renumbers all signals IDs on frames with user's confirmation
        /// </summary>
        public bool User_RenumberSignals()
        {
            if (!AllowUserEdit)
                return false;

            bool retValue = false;

            // The renumber dialog is offered only when at least one regular frame holds a signal.
            if (GetSignalsCount() > 0)
            {
                using (CyRenumberSignalsDialog dialog = new CyRenumberSignalsDialog())
                {
                    DialogResult result = dialog.ShowDialog();

                    if (result == DialogResult.Yes)
                    {
                        // RenumberAllSignalsIDs holds back notifications while it works, so the
                        // change is reported once afterwards.
                        RenumberAllSignalsIDs();
                        retValue = true;
                        OnSignalChanged();
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Deletes all signals with user's confirmation
        /// </summary>
        public bool User_DeleteAllSignals()
        {
            if (!AllowUserEdit)
                return false;

            bool retValue = false;

            if (GetSignalsCount() > 0)
            {
                //ask user:
                DialogResult result;
                result = MessageBox.Show(Properties.Resources.AskDeleteSignalsFromFrames,
                                         Properties.Resources.CaptWarning,
                                         MessageBoxButtons.YesNo,
                                         MessageBoxIcon.Exclamation,
                                         MessageBoxDefaultButton.Button1);

                if (result == DialogResult.Yes)
                {
                    // false keeps locked signals, such as the J2602 status signals added by
                    // AddJ2602Signals.
                    DeleteAllSignals(false);
                    Invalidate();
                    retValue = true;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Moves signal to pocket with user's confirmation
        /// </summary>
        public bool User_MoveSelectedSignalToPocket(CySignalPocket pocket)
        {
            if (!AllowUserEdit)
                return false;

            bool retValue = false;

            if (m_selectedSignal != null)
            {
                // Kept in a local variable because the field is cleared before the signal is added
                // to the pocket.
                CySignal signal = m_selectedSignal;
                DialogResult result;
                result = MessageBox.Show(string.Format("{0}'{1}' to the Unplaced Signals?",
                                                       Properties.Resources.AskMoveSignalToPocket,
                                                       m_selectedSignal.Name),
                                                       Properties.Resources.CaptWarning,
                                                       MessageBoxButtons.YesNo,
                                                       MessageBoxIcon.Exclamation,
                                                       MessageBoxDefaultButton.Button1);

                if (result == DialogResult.Yes)
                {
                    // Removing from the owning frame first lets that frame's removal handling
                    // renumber IDs and report the change.
                    m_selectedSignal.Owner.RemoveSignal(m_selectedSignal);
                    // The field is cleared directly rather than through SelectedSignal, so no
                    // SelectedSignalChanged is raised here; the signal then becomes the pocket's
                    // selection.
                    m_selectedSignal = null;
                    pocket.AddSignal(signal);

                    // The pocket selects the moved signal and scrolls to it.
                    pocket.SelectedSignal = signal;
                    pocket.ScrollToSignal(signal);
                    retValue = true;
                }

            }

            return retValue;
        }

        /// <summary>
        /// Moves all signals to pocket with user's confirmation
        /// </summary>
        public bool User_MoveAllSignalsToPocket(CySignalPocket pocket)
        {
            if (!AllowUserEdit)
                return false;

            bool retValue = false;

            if (GetSignalsCount() > 0)
            {
                DialogResult result;
                result = MessageBox.Show(Properties.Resources.AskMoveAllSignalsToPocket,
                                                       Properties.Resources.CaptWarning,
                                                       MessageBoxButtons.YesNo,
                                                       MessageBoxIcon.Exclamation,
                                                       MessageBoxDefaultButton.Button1);

                if (result == DialogResult.Yes)
                {
                    bool isSelectedSignalRemoved = false;

                    // Held for the whole loop so the single OnSignalChanged after it is the only
                    // notification from this method; the per-removal ID shifting still runs.
                    flag_SignalChanged = true;
                    foreach (GarbeRiaFrame frame in DataFrameList)
                    {
                        // Works on a copy because RemoveSignal changes SignalList while it is
                        // being walked.
                        CySignal[] arr = new CySignal[frame.SignalList.Count];
                        frame.SignalList.CopyTo(arr);

                        for (int i = 0; i < arr.Length; i++)
                        {
                            CySignal signal = arr[i];
                            // Locked signals stay in their frames.
                            if (!signal.Locked)
                            {
                                frame.RemoveSignal(signal);
                                if (signal.IsSelected)
                                {
                                    isSelectedSignalRemoved = true;
                                }
                                // Signals are added one by one, and the pocket is laid out once
                                // after the loop.
                                pocket.AddSignal(signal, false);

                            }
                        }
                    }
                    retValue = true;
                    Invalidate();
                    // Must be cleared before OnSignalChanged, which would otherwise return at
                    // once.
                    flag_SignalChanged = false;

                    pocket.RecalculateOffsets();
                    OnSignalChanged();

                    // The selection is cleared only if one of the moved signals was the selected
                    // one.
                    if (isSelectedSignalRemoved)
                    {
                        SelectedSignal = null;
                        OnSelectedSignalChanged();
                    }
                }

            }

            return retValue;
        }

        /// <summary>
        /// Opens the signal properties dialog with user's confirmation
        /// </summary>
        public bool User_EditSignalProperties(CySignal signal)
        {
            if (!AllowUserEdit)
                return false;

            bool retValue = false;

            // GetAllSignals covers regular frames only, so the copies shown in event-triggered
            // frames cannot be edited.
            if (signal != null && GetAllSignals().Contains(signal))
            {
                // Hidden before the modal dialog so the tip does not stay on screen above it.
                _ToolTip.Hide(this);

                CySignalsPropertiesDialog dialog;

                // With a container present, the dialog also receives all of the container's
                // signals.
                if (SignalContainer != null)
                {
                    dialog = new CySignalsPropertiesDialog(signal, SignalContainer.GetAllSignals());
                }
                else
                {
                    dialog = new CySignalsPropertiesDialog(signal);
                }

                // The largest length that fits from the signal's start bit to the next signal or
                // to the end of the frame, from GetMaxLength.
                dialog.SignalMaximumLength = GetMaxLength(signal);

                // ByteArray is offered only when at least 8 bits are free and the signal starts on
                // a byte boundary. Index 12 gives 12 % 8 = 4, so it is removed; index 16 with 8
                // free bits keeps it.
                if ((dialog.SignalMaximumLength < 8) || ((signal.Index % 8) != 0))
                {
                    string byteArrayTypeStr = SignalTypes.ByteArray.ToString();
                    if (dialog.AllowedTypes.Contains(byteArrayTypeStr))
                    {
                        dialog.AllowedTypes.Remove(byteArrayTypeStr);
                    }
                }

                dialog.SignalOpacity = SignalsOpacity;

                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // Copies the edited values from the dialog back into the signal; the change is
                    // then repainted and reported.
                    dialog.GetSignalProperies(signal);

                    Invalidate();
                    OnSignalChanged();

                    retValue = true;
                }
            }
            return retValue;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a total number of signals in collection.
        /// </summary>
        public int GetSignalsCount()
        {
            // Counts regular frames only; the copies in event-triggered frames are not included.
            int count = 0;
            foreach (GarbeRiaFrame dataFrame in DataFrameList)
            {
                count += dataFrame.SignalList.Count;
            }
            return count;
        }

        /// <summary>
        /// Returns a one colleted list of all signals.
        /// </summary>
        public List<CySignal> GetAllSignals()
        {
            // Builds a new list on every call, so changing it does not change any frame.
            List<CySignal> allSignals = new List<CySignal>();
            foreach (GarbeRiaFrame dataFrame in DataFrameList)
            {
                allSignals.AddRange(dataFrame.SignalList);
            }
            return allSignals;
        }

        /// <summary>
        /// Deletes all signals and Frames
        /// </summary>
        public void DeleteAll()
        {
            // Signals go first, locked ones included, while the frames still exist; the frames are
            // then dropped without a layout or repaint.
            DeleteAllSignals(true);
            DeleteAllFrames();
        }

        /// <summary>
        /// Deletes all Frames
        /// </summary>
        public void DeleteAllFrames()
        {
            DataFrameList.Clear();
            ETDataFrameList.Clear();
        }

        /// <summary>
        /// Delete selected signal;
        /// </summary>
        public void DeleteSelectedSignal()
        {
            if (m_selectedSignal != null)
            {
                // Removal goes through the signal's own container, so its ID handling runs before
                // the selection event is raised.
                m_selectedSignal.Owner.RemoveSignal(m_selectedSignal);
                OnSelectedSignalChanged();
            }
        }


        /// <summary>
        /// Finds signals that have Index in the range of given values
        /// </summary>
        public static List<CySignal> FindSignalInRange(GarbeRiaFrame dataFrame, int startIndex, int endIndex)
        {
            // Matches on the start Index only, both bounds inclusive: for the range 0..7 a signal
            // starting at 6 is found, but one starting at 8 is not. A signal that starts before
            // startIndex but reaches into the range is also not found.
            List<CySignal> foundSignals = new List<CySignal>();
            for (int i = 0; i < dataFrame.SignalList.Count; i++)
            {
                CySignal signal = dataFrame.SignalList[i];
                if ((signal.Index >= startIndex) && (signal.Index <= endIndex))
                {
                    foundSignals.Add(signal);
                }
            }
            // Returns null rather than an empty list when nothing matches, and callers test for
            // null.
            if (foundSignals.Count <= 0)
            {
                return null;
            }
            return foundSignals;
        }

        /// <summary>
        /// Find closest signal to the right of a location
        /// </summary>
        public static CySignal FindRightNeighboursSignal(GarbeRiaFrame dataFrame, int bitIndex)
        {
            CySignal foundSignal = null;
            // Starts with the number of bit cells as the bound, so any signal at or beyond the
            // last cell is never returned; the result is the signal with the smallest Index at or
            // after bitIndex. With signals at 0, 8 and 16, bitIndex 5 gives the signal at 8, and
            // bitIndex 8 gives that same signal.
            int minSignalIndex = dataFrame.BitRectangles.Count;
            foreach (CySignal signal in dataFrame.SignalList)
            {
                if (signal.Index >= bitIndex && signal.Index < minSignalIndex)
                {
                    foundSignal = signal;
                    minSignalIndex = signal.Index;
                }
            }
            return foundSignal;
        }

        /// <summary>
        /// Adds new J2602 signals according to the direction:
        /// For publish frames ID from 0 to 59, add a 8-bit signal - J2602_Status (for frame with more than 8 bits, the extra bits need to be removed);
        /// For any other frames, remove J2602 signals. 
        /// </summary>
        public void AddJ2602Signals()
        {
            // Same as the overload below, with the list of removed signals discarded.
            List<CySignal> dummy;
            AddJ2602Signals(out dummy);
        }
        /// <summary>
        /// Adds new J2602 signals according to the direction.
        /// Remove bits shifted after the firts 8 in the publish frame have been removed
        /// </summary>
        public void AddJ2602Signals(out List<CySignal> removedSignals)
        {
            // Held for the whole pass and cleared at the end without a notification, so this
            // method reports no change itself.
            flag_SignalChanged = true;
            removedSignals = new List<CySignal>();

            for (int i = 0; i < DataFrameList.Count; i++)
            {
                GarbeRiaFrame frame = DataFrameList[i];
                // Master-direction frames with ID 0 to 59 get a status signal; every other frame
                // loses its status signals.
                if ((frame.Direction == DataFramePublishers.Master) && (frame.ID >= 0) && (frame.ID <= 59))
                {
                    // Added only when the frame has none yet, so calling this again does not add a
                    // second one.
                    if (CySignalSearch.FindSignals(frame.SignalList, CySignalAttribute.J2602_STATUS) == null)
                    {
                        // Any signal starting in bits 0 to 7 is removed to make room and handed
                        // back to the caller.
                        List<CySignal> removed = FindSignalInRange(frame, 0, 7);
                        if (removed != null)
                        {
                            removedSignals.AddRange(removed);
                            frame.RemoveSignal(removed);
                        }
                        // An 8-bit scalar signal at bit 0, locked so that DeleteAllSignals(false)
                        // and User_MoveAllSignalsToPocket keep it and it cannot be dragged.
                        CySignal signal = new CySignal("J2602_Status", 8);
                        signal.Type = SignalTypes.Scalar;
                        signal.Attribute = CySignalAttribute.J2602_STATUS;
                        signal.Locked = true;
                        signal.Index = 0;

                        frame.AddSignal(signal);
                    }
                }
                else
                {
                    List<CySignal> signals = CySignalSearch.FindSignals(frame.SignalList, CySignalAttribute.J2602_STATUS);
                    if (signals != null)
                    {
                        frame.RemoveSignal(signals);
                    }
                }
            }
            flag_SignalChanged = false;
        }

        /// <summary>
        /// Removes every signal with the given attribute from the regular frames; no change
        /// notification is raised at the end.
        /// </summary>
        public void DeleteSignals(CySignalAttribute signalAttribute)
        {
            flag_SignalChanged = true;
            
            for (int i = 0; i < DataFrameList.Count; i++)
            {
                GarbeRiaFrame frame = DataFrameList[i];
                List<CySignal> signals = CySignalSearch.FindSignals(frame.SignalList, signalAttribute);
                if (signals != null)
                {
                    frame.RemoveSignal(signals);
                }
            }
            flag_SignalChanged = false;
        }

        /// <summary>
        /// Deletes all signals
        /// </summary>
        public void DeleteAllSignals(bool deleteLocked)
        {
            bool selectedSignalWasRemoved = false;

            flag_SignalChanged = true;
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                // Checked before deleting: a selected signal that is not locked counts as removed,
                // so the selection is cleared afterwards.
                foreach (CySignal signal in frame.SignalList)
                {
                    if (signal.IsSelected && !signal.Locked)
                    {
                        selectedSignalWasRemoved = true;
                    }
                }
                frame.DeleteAllSignals(deleteLocked);
            }
            flag_SignalChanged = false;

            // One notification for the whole deletion, raised after the flag is cleared.
            OnSignalChanged();

            if (selectedSignalWasRemoved)
            {
                // The field is cleared directly, so the signal's IsSelected flag is not reset
                // here.
                m_selectedSignal = null;
                OnSelectedSignalChanged();
            }
        }
        
        /// <summary>
        /// Calculates a next ID for all signals staring from 1
        /// </summary>
        public void RenumberAllSignalsIDs()
        {
            flag_SignalChanged = true;
            // IDs run from 1 across frames in list order and within each frame by bit index. Frame
            // A with signals at bits 8 and 0 and frame B with one at bit 4 give A@0 → 1, A@8 → 2,
            // B@4 → 3, and NextSignalID ends at 4.
            NextSignalID = 1;
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                //sort for ID re-nimbering according bit index order
                frame.SignalList.Sort(new Comparison<CySignal>(CySignalComparator.ByIndex));
                foreach (CySignal signal in frame.SignalList)
                {
                    signal.ID = NextSignalID++;
                }
            }
            // No SignalChanged is raised here; User_RenumberSignals raises it after calling this
            // method.
            flag_SignalChanged = false;
            Invalidate();
        }

        /// <summary>
        /// Renumbers all signals greater or equals to the startID on -1 
        /// </summary>
        /// <param name="startID"></param>
        public void ShiftSignalsIDsLeft(int startID)
        {
            // Closes the gap left by a removed ID: with IDs 1 to 5 and ID 3 removed, 4 becomes 3,
            // 5 becomes 4, and NextSignalID drops from 6 to 5. Each frame's list is also re-sorted
            // by bit index.
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                frame.SignalList.Sort(new Comparison<CySignal>(CySignalComparator.ByIndex));
                foreach (CySignal signal in frame.SignalList)
                {
                    if (signal.ID >= startID)
                    {
                        signal.ID--;
                    }
                }
            }
            NextSignalID--;
            Invalidate();
        }

        /// <summary>
        /// Adds a new Data Frame
        /// </summary>
        /// <param name="frame"></param>
        public void AddDataFrame(GarbeRiaFrame frame)
        {
            // A single frame is handled as a one-element batch.
            AddDataFrame(new GarbeRiaFrame[] { frame });
        }

        /// <summary>
        /// Adds new Data Frames 
        /// </summary>
        /// <param name="frames"></param>
        public void AddDataFrame(GarbeRiaFrame[] frames)
        {
            for (int i = 0; i < frames.Length; i++)
            {
                // Regular frames get the ID-tracking handlers and join DataFrameList;
                // event-triggered frames join ETDataFrameList with byte names hidden and a centred
                // name, and get no handlers.
                if (frames[i].Type != DataFrameTypes.EventTriggered)
                {
                    frames[i].SignalAdded +=
                        new GarbeRiaFrame.SingleSignalEventHandler(OnDataFrames_SignalAdded);
                    frames[i].SignalRemoved +=
                        new GarbeRiaFrame.SingleSignalEventHandler(OnDataFrames_SignalRemoved);

                    DataFrameList.Add(frames[i]);
                }
                else
                {
                    frames[i].ShowBytesNames = false;
                    frames[i].Appearance.NameFormat.Alignment = StringAlignment.Center;

                    ETDataFrameList.Add(frames[i]);
                }
            }

            // Binding runs after the whole batch is added, so an event-triggered frame whose
            // parent is in the same batch is found; an unmatched one is tried again on each later
            // AddDataFrame call.
            ParseETFrames();

            // New frames change the name column width and the rows, so the whole list is laid out
            // again.
            RecalculateOffsets();
        }

        /// <summary>
        /// Bound ET frames to references frames (by name)
        /// </summary>
        private void ParseETFrames()
        {
            //bind ET frames:
            //search associated frames:
            for (int i = 0; i < ETDataFrameList.Count; i++)
            {
                GarbeRiaFrame etFrame = ETDataFrameList[i];
                // The parent is looked up by name among regular frames only; the Contains test
                // stops a frame from being bound twice when this runs again.
                GarbeRiaFrame assocFrame = this.FindFrameByName(etFrame.Association);
                if ((assocFrame != null) && (assocFrame.ETFramesList.Contains(etFrame) == false))
                {
                    // The event-triggered frame starts as a copy of its parent's signals.
                    CloneSignals(assocFrame, etFrame);
                    assocFrame.ETFramesList.Add(etFrame);
                }
                //ignore wrong associations
            }
        }

        private static void CloneSignals(GarbeRiaFrame srcFrame, GarbeRiaFrame dstFrame)
        {
            // Replaces the target's signals with clones, so the event-triggered frame mirrors its
            // parent each time this runs.
            dstFrame.SignalList.Clear();
            for (int i = 0; i < srcFrame.SignalList.Count; i++)
            {
                CySignal newSignal = (CySignal)srcFrame.SignalList[i].Clone();
                // A clone of the selected signal would otherwise also look selected in the
                // event-triggered row.
                newSignal.IsSelected = false;
                dstFrame.AddSignal(newSignal);
            }
        }

        /// <summary>
        /// Moves in the current collection
        /// </summary>
        public void MoveSignal(CySignal signal, GarbeRiaFrame dstFrame, int dstSignalIndex)
        {
            // Does nothing when the signal or frame is null or the index is negative.
            if ((signal != null) && (dstFrame != null) && (dstSignalIndex >= 0))
            {
                //keep signal inside - auto renumber, pisPublish will not be correct
                //ID will be update manually after drop
                ICySignalContainer prevContainer = signal.Owner;
                // The flag is saved and set only around the removal, so the removal raises no
                // notification, and it is restored before the add, whose handler can then report
                // the change once.
                bool prevSignalChangedValue = this.flag_SignalChanged;
                if (prevContainer != null)
                {
                    this.flag_SignalChanged = true;
                    prevContainer.RemoveSignal(signal);
                }
                // The new bit index is set while the signal is in no container.
                signal.Index = dstSignalIndex;
                this.flag_SignalChanged = prevSignalChangedValue;

                dstFrame.AddSignal(true, signal);
            }
        }

        /// <summary>
        /// Moves to the pocket from current container
        /// </summary>
        public void MoveSignal(CySignal signal, CySignalPocket pocket)
        {
            bool isSelectedSignalRemoved = false;

            // Only a signal owned by a frame is moved; any other owner leaves it untouched.
            GarbeRiaFrame prevFrame = signal.Owner as GarbeRiaFrame;
            if (prevFrame != null)
            {
                isSelectedSignalRemoved = signal.IsSelected;
                prevFrame.RemoveSignal(signal);
                pocket.AddSignal(signal);
            }

            if (isSelectedSignalRemoved)
            {
                SelectedSignal = null;
                OnSelectedSignalChanged();
            }
        }

        /// <summary>
        /// Find Data frame by its ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public GarbeRiaFrame FindFrameByID(int id)
        {
            // Returns the first regular frame with the ID, or null; event-triggered frames are not
            // searched.
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                if (frame.ID == id)
                {
                    return frame;
                }
            }
            return null;
        }

        /// <summary>
        /// Find Data frame by its name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public GarbeRiaFrame FindFrameByName(string name)
        {
            // Exact, case-sensitive name match, first regular frame wins; ParseETFrames relies on
            // this to find parents.
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                if (frame.Name == name)
                {
                    return frame;
                }
            }
            return null;
        }

        /// <summary>
        /// Calculates the next free Signal ID.
        /// </summary>
        public void CalculateNextSignalID()
        {
            // Becomes the highest existing ID plus one: IDs 2, 5 and 3 give 6, and no signals
            // leaves 1.
            NextSignalID = 1;
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                foreach (CySignal signal in frame.SignalList)
                {
                    //find greater ID
                    if (signal.ID > NextSignalID)
                    {
                        NextSignalID = signal.ID;
                    }
                }
            }
            if (NextSignalID != 1)
            {
                NextSignalID++;
            }
        }

        #endregion

        #region Private Events Handlers
        private void OnDataFrames_SignalRemoved(object sender, CySignal signal)
        {
            //renumber when not drag&drop operation:
            //final - as we keep signal inside as operate with its index
            if (!_IsDragSignalLocall)
            {
                // Outside a local drag the later IDs move down to close the gap; during a drop the
                // IDs are left as they are.
                ShiftSignalsIDsLeft(signal.ID);
            }
            // Bulk operations that set the flag report once themselves instead.
            if (!flag_SignalChanged)
            {
                OnSignalChanged();
            }
        }

        private void OnDataFrames_SignalAdded(object sender, CySignal signal)
        {
            //when not drag&drop operation:
            //final - cause keep inside as operate with index
            if (!_IsDragSignalLocall)
            {
                //assign an ID for a new signal as it was added to the external container
                if (signal.ID < 0)
                {
                    // A negative ID means none is assigned yet, so the signal takes the next free
                    // ID and the counter advances.
                    signal.ID = this.NextSignalID++;
                }
                else if(signal.ID > NextSignalID)
                {
                    // A signal that already has an ID above the counter raises the counter to that
                    // ID.
                    NextSignalID = signal.ID;
                }
            }

            if (!flag_SignalChanged)
            {
                OnSignalChanged();
            }

        }

        private void UpdateETSignals()
        {
            // Copies each parent's signals into its event-triggered frames again, so those rows
            // match the parent after any change.
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                foreach (GarbeRiaFrame etFrame in frame.ETFramesList)
                {
                    CloneSignals(frame, etFrame);
                }
            }
        }

        #endregion

        #endregion

        #region Overriden methods

        protected override void OnPaint(PaintEventArgs pe)
        {
            // All drawing is done in RedrawAll through an off-screen buffer.
            RedrawAll(pe.Graphics);
        }

        internal void RedrawAll(Graphics g)
        {
            //Buffered graphics are no longer cached. According to specification:
            //BufferedGraphics is single-use: Once disposed, it cannot be reused.
            if (_BuffGrafx != null)
            {
                _BuffGrafx.Dispose();
                _BuffGrafx = null;
            }

            // The buffer covers the client rectangle of the target Graphics and is rendered to it
            // at the end.
            _BuffGrafx = _BuffContext.Allocate(g, ClientRectangle);
            // AutoScrollPosition is zero or negative when scrolled, so shifting by it draws frames
            // laid out in virtual coordinates at their visible place.
            _BuffGrafx.Graphics.TranslateTransform(this.AutoScrollPosition.X, this.AutoScrollPosition.Y);
            _BuffGrafx.Graphics.Clear(this.BackColor);

            //DRAW
            Point pointLoc1, pointLoc2, pointLoc3;
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                //frame itself
                frame.Draw(_BuffGrafx.Graphics);
                //ET frames - draw association lines:
                if (ShowETFrames)
                {
                    foreach (GarbeRiaFrame etFrame in frame.ETFramesList)
                    {
                        etFrame.Draw(_BuffGrafx.Graphics);

                        //draw reference lines:
                        pointLoc1 = new Point(frame.NameRectangle.X + 5, frame.NameRectangle.Bottom);
                        // The connector runs down from 5 pixels inside the parent's name rectangle
                        // to the middle of the event-triggered name, then across to 5 pixels
                        // inside it; given the 5-pixel indent from layout, that last stretch is 5
                        // pixels long.
                        pointLoc2 = new Point(pointLoc1.X, etFrame.NameRectangle.Top + (etFrame.NameRectangle.Height / 2));
                        pointLoc3 = new Point(etFrame.NameRectangle.Left + 5, pointLoc2.Y);

                        _BuffGrafx.Graphics.DrawLines(Pens.Gray, new Point[] { pointLoc1, pointLoc2, pointLoc3 });
                    }
                }
            }
            //draw dragging object if necessary
            if (_IsDragged && _DraggedSignal != null)
            {
                // During a drag the signal is drawn at the current virtual mouse position with the
                // set opacity.
                _DraggedSignal.Draw(_BuffGrafx.Graphics, m_signalsOpacity, _MouseLocation, false);
            }

            //draw border around the control
            {
                if (DrawFocusBorder)
                {
                    // VisibleClipBounds is in the translated coordinates, so the border follows
                    // the visible area, not the top-left of the content.
                    Rectangle visibleClipRect = new Rectangle(
                        (int)_BuffGrafx.Graphics.VisibleClipBounds.X,
                        (int)_BuffGrafx.Graphics.VisibleClipBounds.Y,
                        (int)_BuffGrafx.Graphics.VisibleClipBounds.Width,
                        (int)_BuffGrafx.Graphics.VisibleClipBounds.Height
                        );
                    if (m_isFocused)
                    {
                        ControlPaint.DrawBorder(_BuffGrafx.Graphics, visibleClipRect, Color.Gray, ButtonBorderStyle.Solid);
                    }
                    else
                    {
                        ControlPaint.DrawBorder(_BuffGrafx.Graphics, visibleClipRect, Color.LightGray, ButtonBorderStyle.Solid);
                    }
                }

                // Copies the finished frame to the screen in one step.
                _BuffGrafx.Render(g);
            }
        }

        #region ICyPrintable Members

        /// <summary>
        /// Gets printable size.
        /// </summary>
        public SizeF GetPrintableSize()
        {
            // The printable area is the whole laid-out content, including the one-cell margin
            // added in RecalculateOffsets.
            Size sz = AutoScrollMinSize;
            return new SizeF(sz.Width, AutoScrollMinSize.Height);
        }

        #region Print                       


        public void Print(out Bitmap bmp, bool grayScale)
        {
            // The offset is changed through the property so the content is laid out again for
            // printing; the bitmap is sized from the new AutoScrollMinSize and the old offset is
            // restored afterwards, which lays the content out again.
            Point tmpOffset = m_offset;
            Offset = new Point(0, 15);

            bmp = new Bitmap(this.AutoScrollMinSize.Width, this.AutoScrollMinSize.Height);
            Graphics grafx = Graphics.FromImage(bmp);            
            grafx.PageUnit = GraphicsUnit.Pixel;
            Print(grafx, grayScale);
            
            Offset = tmpOffset;

            grafx.Dispose();
            return;
        }

        /// <summary>
        /// Draws frames, event-triggered rows and connectors straight to the given Graphics without
        /// the background, scroll shift, dragged signal or border, then restores the saved quality
        /// settings.
        /// </summary>
        public void Print(Graphics g, bool grayScale)
        {
            // The caller's interpolation, pixel offset and smoothing modes are saved so they can
            // be put back after drawing.
            System.Drawing.Drawing2D.InterpolationMode prevInterpolation = g.InterpolationMode;
            System.Drawing.Drawing2D.PixelOffsetMode prevPixelOffsetMode = g.PixelOffsetMode;
            System.Drawing.Drawing2D.SmoothingMode prevSmoothing = g.SmoothingMode;

            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            Point pointLoc1, pointLoc2, pointLoc3;
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                //frame itself
                frame.Draw(g);
                //ET frames - draw association lines:
                if (ShowETFrames)
                {
                    foreach (GarbeRiaFrame etFrame in frame.ETFramesList)
                    {
                        etFrame.Draw(g);

                        //draw reference lines:
                        pointLoc1 = new Point(frame.NameRectangle.X + 5, frame.NameRectangle.Bottom);
                        pointLoc2 = new Point(pointLoc1.X, etFrame.NameRectangle.Top + (etFrame.NameRectangle.Height / 2));
                        pointLoc3 = new Point(etFrame.NameRectangle.Left + 5, pointLoc2.Y);

                        g.DrawLines(Pens.Gray, new Point[] { pointLoc1, pointLoc2, pointLoc3 });
                    }
                }
            }

            g.InterpolationMode = prevInterpolation;
            g.PixelOffsetMode = prevPixelOffsetMode;
            g.SmoothingMode = prevSmoothing;

        }

    #endregion

        #endregion

        protected override void WndProc(ref Message message)
        {
            switch (message.Msg)
            {
                // Scroll and wheel messages change AutoScrollPosition, which shifts all painting,
                // so the whole control is repainted; the base handler then does the scrolling
                // itself.
                case (int)Win32.WindowMessages.WM_VSCROLL:
                case (int)Win32.WindowMessages.WM_HSCROLL:
                case (int)Win32.WindowMessages.WM_MOUSEWHEEL:
                    Invalidate();
                    break;
                default:
                    break;
            }

            base.WndProc(ref message);
        }
        #endregion

        #region Event Handlers
        private void On_MouseLeave(object sender, EventArgs e)
        {
            // The remembered items are reset so the tip shows again when the cursor comes back to
            // the same item.
            _ToolTip.Hide(this);

            _ToolTipSignal = null;
            _ToolTipFrame = null;
        }

        private void On_MouseMove(object sender, MouseEventArgs e)
        {
            // Converts to virtual coordinates: client (50,30) with AutoScrollPosition (0,-200)
            // becomes (50,230).
            Point virtualLoc = e.Location - (Size)this.AutoScrollPosition;

            //GDI - is very slow function and it causes flickering
            //InvokePaint raised a lot of times - we should optimize it
            if (!IsPointsAreNeighbours(_MouseLocation, virtualLoc, 2, 2))
            {
                //check if need to perform Drag&Drop
                if (_IsLeftButton && (_DraggedSignal != null) && (_DraggedSignal.Locked == false) && AllowUserEdit)
                {
                    // A drag starts only with the left button held over an unlocked signal after
                    // the cursor moves more than 2 pixels; DoDragDrop does not return until the
                    // drag ends.
                    _IsDragged = true;
                    this.DoDragDrop(_DraggedSignal, DragDropEffects.Move);
                }
                else
                {
                    // Without a drag, the hover state and tooltip are updated; the tooltip uses
                    // client coordinates.
                    _MouseLocation = virtualLoc;
                    FindItemsAtCursor(virtualLoc);

                    HighLightItemsAtCursor();
                    ShowMouseToolTip(e.Location);
                }
            }
        }

        private void On_MouseDown(object sender, MouseEventArgs e)
        {
            bool eventTrigger = false;

            // Only the left button with editing allowed selects; pressing on empty space finds no
            // signal and clears the selection.
            if ((e.Button == MouseButtons.Left) && AllowUserEdit)
            {
                _IsLeftButton = true;
                Point virtualLoc = e.Location - (Size)this.AutoScrollPosition;
                // Event-triggered copies are excluded, so they can be neither selected nor
                // dragged.
                _DraggedSignal = FindSignalAtLocation(virtualLoc, false);
                if (m_selectedSignal != _DraggedSignal)
                {
                    eventTrigger = true;
                }
                if (m_selectedSignal != null)
                {
                    m_selectedSignal.IsSelected = false;
                }
                // Written to the field directly, so the event is raised once at the end of this
                // handler.
                m_selectedSignal = _DraggedSignal;
                if (_DraggedSignal != null)
                {
                    m_selectedSignal.IsSelected = true;
                }

                Invalidate();
            }

            if (eventTrigger)
            {
                OnSelectedSignalChanged();
            }
        }

        private void On_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends any pending drag start.
            _IsLeftButton = false;
            _IsDragged = false;
        }

        private void On_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Uses the selection set by the MouseDown that came before the double-click.
            if ((m_selectedSignal != null) && AllowUserEdit)
            {
                User_EditSignalProperties(m_selectedSignal);
            }
        }
        
        private void On_DragOver(object sender, DragEventArgs e)
        {
            // Drag coordinates are in screen space, so they are converted to client and then to
            // virtual coordinates.
            Point mouseLoc = PointToClient(new Point(e.X, e.Y));
            Point virtualLoc = mouseLoc - (Size)this.AutoScrollPosition;
            // Checked again only after the cursor moves more than 1 pixel.
            if (!IsPointsAreNeighbours(_MouseLocation, virtualLoc, 1, 1) && AllowUserEdit)
            {
                FindItemsAtCursor(virtualLoc);

                //check a dragged data
                if (e.Data.GetDataPresent(typeof(CySignal)))
                {
                    // The signal may come from any drag source that offers CySignal data.
                    _DraggedSignal = e.Data.GetData(typeof(CySignal)) as CySignal;
                    _DropResult = CheckDropPossibility(_DraggedSignal);
                }
                else
                {
                    _DropResult = SignalDropResults.ErrUnknownObject;
                }

                //check if we can show the drop cursor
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
                _MouseLocation = virtualLoc;
                // Repaints so the dragged signal follows the cursor.
                InvalidateDraggedRegion();
            }
        }

        private void On_DragDrop(object sender, DragEventArgs e)
        {
            bool eventTrigger = false;

            if (e.Data.GetDataPresent(typeof(CySignal)) && AllowUserEdit)
            {
                _ToolTip.Hide(this);
                _DraggedSignal = e.Data.GetData(typeof(CySignal)) as CySignal;

                //Perform drop operation
                if (_DropResult == SignalDropResults.Ok)
                {
                    //loose the selection of other signals
                    if (m_selectedSignal != _DraggedSignal)
                    {
                        eventTrigger = true;
                    }
                    if (m_selectedSignal != null)
                    {
                        m_selectedSignal.IsSelected = false;
                    }

                    //it's neccesary to execute RenumberAllSignalsIDs manually
                    if (_DraggedSignal.FrameID >= 0) 
                    {
                        _IsDragSignalLocall = true;
                    }
                    // The target frame and bit come from the hover state set during DragOver.
                    MoveSignal(_DraggedSignal, FrameAtCursor, BitIndexAtCursor);
                    _IsDragSignalLocall = false;
                    _DraggedSignal.IsSelected = true;
                    SelectedSignal = _DraggedSignal;
                    // Focus moves to this control after a drop.
                    Focus();
                    Invalidate();
                }
            }

            // Drag state is reset whether or not the drop was carried out.
            _IsLeftButton = false;
            _IsDragged = false;
            _DraggedSignal = null;

            if (eventTrigger)
            {
                OnSelectedSignalChanged();
            }
        }

        private void On_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(CySignal)) && AllowUserEdit)
            {
                // Only CySignal data is accepted; anything else shows the no-drop cursor.
                e.Effect = DragDropEffects.Move;
                _IsDragged = true;
                _DraggedSignal = e.Data.GetData(typeof(CySignal)) as CySignal;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void On_DragLeave(object sender, EventArgs e)
        {
            // Leaving the control ends the drag display and repaints without the dragged signal.
            _ToolTip.Hide(this);
            _IsDragged = false;
            _DraggedSignal = null;
            InvalidateDraggedRegion();
        }
        #endregion

        #region Private methods

        private void FindItemsAtCursor(Point mouseLocation)
        {
            // Frame, bit and signal are updated separately, each raising its event only on change;
            // the bit is searched within the frame just found.
            GarbeRiaFrame frameAtCursor = FindFrameAtLocation(mouseLocation);
            if (frameAtCursor != FrameAtCursor)
            {
                FrameAtCursor = frameAtCursor;
                OnFrameAtCursorChanged();
            }

            int bitIndexAtCursor = FindBitIndexAtLocation(frameAtCursor, mouseLocation);
            if (bitIndexAtCursor != BitIndexAtCursor)
            {
                BitIndexAtCursor = bitIndexAtCursor;
                OnBitAtCursorChanged();
            }

            // Event-triggered copies are included so hovering them still shows their tooltip.
            CySignal signalAtCursor = FindSignalAtLocation(mouseLocation, true);
            if (signalAtCursor != SignalAtCursor)
            {
                SignalAtCursor = signalAtCursor;
                OnSignalAtCursorChanged();
            }
        }

        private GarbeRiaFrame FindFrameAtLocation(Point location)
        {
            // Each regular frame is tested before its own event-triggered frames, and the first
            // hit is returned.
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                if (frame.DrawRectangle.Contains(location))
                {
                    return frame;
                }
                if (ShowETFrames)
                {
                    if (frame.ETFramesList != null)
                    {
                        foreach (GarbeRiaFrame etFrame in frame.ETFramesList)
                        {
                            if (etFrame.DrawRectangle.Contains(location))
                            {
                                return etFrame;
                            }
                        }
                    }
                }
            }

            return null;
        }


        private static int FindBitIndexAtLocation(GarbeRiaFrame parentFrame, Point location)
        {
            if (parentFrame != null)
            {
                // Linear search over the frame's bit cells; -1 when there is no frame or no cell
                // contains the point.
                for (int i = 0; i < parentFrame.BitRectangles.Count; i++)
                {
                    if (parentFrame.BitRectangles[i].Contains(location))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// The first signal whose rectangle contains the point is returned.
        /// </summary>
        private CySignal FindSignalAtLocation(Point location, bool includeET)
        {
            foreach (GarbeRiaFrame frame in DataFrameList)
            {
                foreach (CySignal signal in frame.SignalList)
                {
                    if (signal.Rectangle.Contains(location))
                    {
                        return signal;
                    }
                }

                if (ShowETFrames)
                {
                    if (includeET)
                    {
                        if (frame.ETFramesList != null)
                        {
                            foreach (GarbeRiaFrame etFrame in frame.ETFramesList)
                            {
                                foreach (CySignal signal in etFrame.SignalList)
                                {
                                    if (signal.Rectangle.Contains(location))
                                    {
                                        return signal;
                                    }
                                }
                            }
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
        /// True when both |dx| ≤ deltaX and |dy| ≤ deltaY, bounds inclusive: with 2,2, (10,10) and
        /// (12,9) are neighbours, (13,10) are not.
        /// </summary>
        private static bool IsPointsAreNeighbours(Point point1, Point point2, int deltaX, int deltaY)
        {
            if (point1.X > (point2.X + deltaX))
            {
                return false;
            }
            if (point1.X < (point2.X - deltaX))
            {
                return false;
            }
            if (point1.Y > (point2.Y + deltaY))
            {
                return false;
            }
            if (point1.Y < (point2.Y - deltaY))
            {
                return false;
            }

            return true;
        }


        #region Dragging Support

        private SignalDropResults CheckDropPossibility(CySignal draggedSignal)
        {
            //out of frame
            if ((FrameAtCursor == null) || (BitIndexAtCursor < 0) || (FrameAtCursor.Type == DataFrameTypes.EventTriggered))
            {
                return SignalDropResults.ErrOutOfFrame;
            }

            //place is not free
            if ((SignalAtCursor != null) && !SignalAtCursor.Equals(draggedSignal))
            {
                return SignalDropResults.ErrPlaceIsNotFree;
            }

            //Is not allowed direction Master -> Slave
            if (draggedSignal.Attribute == CySignalAttribute.RESPONSE_ERROR)
            {
                if (FrameAtCursor.Direction != DataFramePublishers.Master)
                {
                    return SignalDropResults.ErrNotAllowedFrameDirection;
                }
            }

            //Attention!: we can't check all occupied bits cause frames are not in safe mode - we can have overlapping signals.

            //move signal that connot be placed in the end of the frame:
            {
                // The bits left in the frame must cover the signal: a 2-byte frame has 16 bits, so
                // at bit 12 only 4 remain and an 8-bit signal is rejected.
                if ((FrameAtCursor.Length * 8 - BitIndexAtCursor) < draggedSignal.LengthInBits)
                {
                    return SignalDropResults.ErrReachedEndOfFrame;
                }
            }

            //search right signal and test that our signal is not outside of frame
            CySignal rightNeighbour = FindRightNeighboursSignal(FrameAtCursor, BitIndexAtCursor);
            if (rightNeighbour != null && rightNeighbour.Equals(draggedSignal) == false)
            {
                // With a neighbour at bit 10, an 8-bit signal dropped at bit 4 would end at 12,
                // past 10, so it is rejected.
                if ((BitIndexAtCursor + draggedSignal.LengthInBits) > rightNeighbour.Index)
                {
                    return SignalDropResults.ErrDoesntFitBetweenNeighbours;
                }
            }
                

            // Byte arrays must start on a multiple of 8.
            if ((draggedSignal.Type == SignalTypes.ByteArray) && ((BitIndexAtCursor % 8) != 0))
            {
                return SignalDropResults.ErrByteArrayMustBeByteAligned;
            }


            //finding signals with the same name
            List<CySignal> dupSignalsDataFrame;
            //finding in the data frame:
            if (CySignalSearch.FindDuplicateNames(draggedSignal.Name, FrameAtCursor.SignalList, out dupSignalsDataFrame) > 0)
            {
                //ok - it's allowed to place the same signal in the same deataFrame
                foreach (CySignal sig in dupSignalsDataFrame)
                {
                    if (draggedSignal != sig)
                    {
                        return SignalDropResults.ErrDupSignalsNamesInDataFrame;
                    }
                }
            }
            //finding in signal container:
            if (m_signalContainer != null)
            {
                // A same-named signal elsewhere in the container blocks the drop unless the target
                // frame is Master-direction.
                if (CySignalSearch.FindDuplicateNames(draggedSignal.Name, m_signalContainer.GetAllSignals(), out dupSignalsDataFrame) > 0)
                {
                    foreach (CySignal sig in dupSignalsDataFrame)
                    {
                        //1. only NOT publish frames les signals ovrwrite existing ones
                        if (draggedSignal != sig && FrameAtCursor.Direction != DataFramePublishers.Master)
                        {
                            return SignalDropResults.ErrDupSignalsOverNonPublishFrame;
                        }
                    }
                }
            }

            return SignalDropResults.Ok;
        }

        private void ShowMouseToolTip(int xPos, int yPos)
        {
            ShowMouseToolTip(new Point(xPos, yPos));
        }
        private void ShowMouseToolTip(Point position)
        {
            if (ShowToolTips)
            {
                CySignal newSignalAtCursor = this.SignalAtCursor;
                GarbeRiaFrame newFrameAtCursor = this.FrameAtCursor;

                // Nothing changes while the cursor stays over the same signal and frame.
                if ((newSignalAtCursor == _ToolTipSignal) && (newFrameAtCursor == _ToolTipFrame))
                {
                    return;
                }
                else
                {
                    _ToolTipSignal = newSignalAtCursor;
                    _ToolTipFrame = newFrameAtCursor;

                    // The old tip is hidden first; a new one is shown only when there is a signal
                    // or frame under the cursor.
                    _ToolTip.Hide(this);
                    if ((_ToolTipSignal != null) || (_ToolTipFrame != null))
                    {
                        _ToolTipControl.Associate(_ToolTipSignal, _ToolTipFrame);
                        _ToolTip.Show(this, position + _ToolTipOffset, 6000);
                    }
                }
            }
        }

        private void HighLightItemsAtCursor()
        {
        }

        private void InvalidateDraggedRegion()
        {
            // The whole control is repainted, not just the area around the dragged signal.
            Invalidate();
        }
        #endregion

        /// <summary>
        /// finds a maximum signal length depending on its bit position and frame end and right neigbour signal
        /// </summary>
        private int GetMaxLength(CySignal signal)
        {
            // The frame is looked up by the signal's FrameID among regular frames; 0 is returned
            // when none is found.
            int signalLength = 0;
            GarbeRiaFrame signalFrame = FindFrameByID(signal.FrameID);

            if (signalFrame != null)
            {
                // Bits from the signal's start to the end of the frame, or to the next signal's
                // start if there is one. In a 4-byte (32-bit) frame, a signal at bit 8 gets 24
                // bits, or 12 if the next signal starts at bit 20.
                signalLength = signalFrame.Length * 8 - signal.Index;
                // Searching from Index + 1 keeps the signal itself out of the result.
                CySignal rightNeighbour = FindRightNeighboursSignal(signalFrame, signal.Index + 1); //max length depends on closest right neighbor zignal (if exists)
                if (rightNeighbour != null)
                {
                    signalLength = rightNeighbour.Index - signal.Index;
                }
            }

            return signalLength;
        }
        #endregion

        #region Trigger Events

        private void OnFrameAtCursorChanged()
        {
            if (FrameAtCursorChanged != null)
            {
                FrameAtCursorChanged(this, new EventArgs());
            }
        }

        private void OnBitAtCursorChanged()
        {
            if (BitAtCursorChanged != null)
            {
                BitAtCursorChanged(this, new EventArgs());
            }
        }
        private void OnSignalAtCursorChanged()
        {
            if (SignalAtCursorChanged != null)
            {
                SignalAtCursorChanged(this, new EventArgs());
            }
        }

        private void OnSelectedSignalChanged()
        {
            // Repaints even when nobody is subscribed, so the selection highlight always updates.
            Invalidate();
            if (SelectedSignalChanged != null)
            {
                SelectedSignalChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Should be called only when signal is [re]moved from a Data frame, not from the container
        /// </summary>
        private void OnSignalChanged()
        {
            // Bulk operations suppress notifications this way and then call this method once after
            // clearing the flag.
            if (flag_SignalChanged)
                return;

            //update ET frames
            UpdateETSignals();

            if (SignalChanged != null)
            {
                // Raised through the delegate's BeginInvoke, so this method does not wait for the
                // handlers to finish.
                SignalChanged.BeginInvoke(this, new EventArgs(), null, null);
            }

            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(""));
            }
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The last paint buffer is disposed together with the control.
                if (_BuffGrafx != null)
                {
                    _BuffGrafx.Dispose();
                    _BuffGrafx = null;
                }
                if (components != null) components.Dispose();
            }

            //Call base UserControl class                      
            base.Dispose(disposing);
        }
        #endregion

        #region Init
        /// <summary>
        /// Only creates the components container; the rest of the setup is in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
