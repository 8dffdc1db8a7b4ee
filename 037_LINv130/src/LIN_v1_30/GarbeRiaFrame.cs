/*
 * Represents a frame of Length data bytes that owns a list of signals and draws itself as a grid
 * of byte and bit cells. Geometry comes from the owning GarbeRiaFramesSet. RecalculateVariables
 * sizes the frame from Owner.BitSize and lays out the cell rectangles from the current location,
 * SetFramePositions moves that location and re-places each signal, and Draw paints the grid first
 * and the signals on top. Adding or removing a signal sets or clears its Owner and FrameID, raises
 * SignalAdded or SignalRemoved, and asks the owner set to repaint. Event-triggered frames are
 * drawn in ETFramesColor with fainter signals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace LIN_v5_0
{
    public class GarbeRiaFrame : ICySignalContainer
    {
        #region Properties
        [Description("Data Frame Name")]
        [Category("DataFrame.Behavior")]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Each byte spans 8 bit cells, both in the layout and in the placement checks.
        /// </summary>
        [Description("Data Frame Length in bytes")]
        [Category("DataFrame.Behavior")]
        public int Length
        {
            get;
            set;
        }

        [Category("DataFrame.Behavior"), Description("Data Frame Index")]
        public int Index
        {
            get;
            set;
        }

        [Category("DataFrame.Behavior"), Description("Data Frame unique ID")]
        public int ID
        {
            get;
            private set;
        }

        [Category("DataFrame.Behavior"), Description("Data Frame Direction")]
        public DataFrameDirection Direction
        {
            get;
            set;
        }

        [Category("DataFrame.Behavior"), Description("Data Frame Type")]
        public DataFrameTypes Type
        {
            get;
            set;
        }

        [Category("DataFrame.Behavior"), Description("Owner DataFramesSet"), Browsable(false)]
        public GarbeRiaFramesSet Owner
        {
            get;
            private set;
        }
        
        #region Signal Collections
        /// <summary>
        /// List order is the drawing order, except that DrawSignals paints selected signals last.
        /// </summary>
        [Description("Associated Signals Collection")]
        [Category("DataFrame.Behavior")]
        public List<CySignal> SignalList
        {
            get;
            private set;
        }

        [Category("DataFrame.Behavior"), Description("Parent frame for Event-Triggered frame")]
        public string Association
        {
            get;
            set;
        }

        [Description("Associated Event-triggered frames")]
        [Category("DataFrame.Behavior")]
        public List<GarbeRiaFrame> ETFramesList
        {
            get;
            set;
        }
        #endregion

        #region Frame View
        [Category("DataFrame.Appearance"), Description("Data Frame Appearance")]
        public GarbeRiaFrameAppearance Appearance
        {
            get;
            set;
        }
        
        [Category("DataFrame.Appearance"), Description("Show Data Frame Name")]
        public bool ShowName
        {
            get;
            set;
        }

        [Category("DataFrame.Appearance"), Description("Data Frame Drawing Rectangle")]
        public Rectangle DrawRectangle
        {
            get { return m_drawRectangle; }
        }

        [Category("DataFrame.Appearance"), Description("Data Frame Name string Drawing Rectangle")]
        public Rectangle NameRectangle
        {
            get;
            private set;
        }

        [Category("DataFrame.Appearance"), Description("Show Bytes Names")]
        public bool ShowBytesNames
        {
            get;
            set;
        }

        [Category("DataFrame.Appearance"), Description("Array of Data Frame Bytes Drawing Rectangles")]
        public List<Rectangle> ByteRectangles
        {
            get;
            private set;
        }

        [Category("DataFrame.Appearance"), Description("Array of Data Frame Bytes Drawing Rectangles")]
        public List<Rectangle> ByteNamesRectangles
        {
            get;
            private set;
        }

        [Category("DataFrame.Appearance"), Description("Array of Data Frame Bits Drawing Rectangles")]
        public List<Rectangle> BitRectangles
        {
            get;
            private set;
        }
        #endregion
        #endregion

        #region Events and delegates
        public delegate void SingleSignalEventHandler(object sender, CySignal Signal);

        public event SingleSignalEventHandler SignalRemoved;

        public event SingleSignalEventHandler SignalAdded;
        #endregion

        #region Private fields
        private Rectangle m_drawRectangle = new Rectangle();

        /// <summary>
        /// One byte cell, 8 bits wide and one bit high, set by RecalculateVariables.
        /// </summary>
        private Size _ByteSize;
        private bool disposed = false;
        #endregion

        #region Constructors
        public GarbeRiaFrame(string name, int length, int id, GarbeRiaFramesSet owner) :
            this(name, length, id, owner, null)
        { }
        
        /// <summary>
        /// owner must not be null, because the constructor ends in RecalculateVariables, which
        /// reads Owner.BitSize. New frames are Unconditional and show both their name and their
        /// byte labels.
        /// </summary>
        public GarbeRiaFrame(string name, int length, int id, GarbeRiaFramesSet owner, GarbeRiaFrameAppearance appearance)
        {
            //init logic
            Name = name;
            Length = length;
            ID = id;
            Type = DataFrameTypes.Unconditional;
            Owner = owner;
            BitRectangles = new List<Rectangle>();
            ByteRectangles = new List<Rectangle>();
            ByteNamesRectangles = new List<Rectangle>();
            SignalList = new List<CySignal>();
            ETFramesList = new List<GarbeRiaFrame>();

            //init visual stuff
            ShowName = true;
            ShowBytesNames = true;

            if (appearance == null)
                Appearance = new GarbeRiaFrameAppearance();
            else
                Appearance = appearance;

            RecalculateVariables();
        }
        #endregion

        #region Dispose logic
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (Appearance != null)
                    {
                        Appearance.Dispose();
                        Appearance = null;
                    }
                    if (BitRectangles != null)
                    {
                        BitRectangles.Clear();
                        BitRectangles = null;
                    }

                    if (ByteRectangles != null)
                    {
                        ByteRectangles.Clear();
                        ByteRectangles = null;
                    }

                    if (ByteNamesRectangles != null)
                    {
                        ByteNamesRectangles.Clear();
                        ByteNamesRectangles = null;
                    }

                    if (SignalList != null)
                    {
                        foreach (CySignal sig in SignalList)
                        {
                            sig.Dispose();
                        }
                        SignalList.Clear();
                        SignalList = null;
                    }

                    this.disposed = true;
                }
            }
        }
        #endregion

        #region Functionality
        /// <summary>
        /// Rebuilds the layout from Owner.BitSize and the current location. With 20x20 bits and
        /// Length 2, the frame is 320x20, the two byte cells are 160x20 at x and x+160, and 16 bit
        /// cells step 20 pixels apart. Byte label rectangles sit above each byte by the label font
        /// height plus 5 and are added only when ShowBytesNames is set.
        /// </summary>
        internal void RecalculateVariables()
        {
            m_drawRectangle.Width = Owner.BitSize.Width * Length * 8;
            m_drawRectangle.Height = Owner.BitSize.Height;
            _ByteSize = new Size(Owner.BitSize.Width * 8, Owner.BitSize.Height);
            
            // Clearing first makes repeated calls replace the lists rather than append to them.
            BitRectangles.Clear();
            ByteRectangles.Clear();
            ByteNamesRectangles.Clear();

            Size ByteDelta = new Size(_ByteSize.Width, 0);
            Size BitDelta = new Size(Owner.BitSize.Width, 0);
            Size ByteNameDelta = new Size(0, (int)Appearance.ByteNameFont.GetHeight() + 5);
            Rectangle CurrentByteRectangle = new Rectangle(m_drawRectangle.Location, _ByteSize);
            Rectangle CurrentBitRectangle = new Rectangle(m_drawRectangle.Location, Owner.BitSize);

            int i;
            for (i = 0; i < Length; i++)
            {
                ByteRectangles.Add(new Rectangle(CurrentByteRectangle.Location, CurrentByteRectangle.Size));
                if (ShowBytesNames)
                    ByteNamesRectangles.Add(new Rectangle(CurrentByteRectangle.Location - ByteNameDelta, CurrentByteRectangle.Size));

                CurrentByteRectangle.Location += ByteDelta;
                int j;
                for (j = 0; j < 8; j++)
                {
                    BitRectangles.Add(new Rectangle(CurrentBitRectangle.Location, CurrentBitRectangle.Size));
                    CurrentBitRectangle.Location += BitDelta;
                }
            }
        }

        public void SetFramePositions(int framePosX, int framePosY, Rectangle nameRectangle)
        {
            SetFramePositions(new Point(framePosX, framePosY), nameRectangle);
        }

        /// <summary>
        /// Moves the frame and re-places every signal against the new location. The bit, byte and
        /// label rectangles keep the position from the last RecalculateVariables call, so that call
        /// is needed for the grid to follow. NameRectangle is stored only while ShowName is set.
        /// </summary>
        public void SetFramePositions(Point framePosition, Rectangle nameRectangle)
        {
            m_drawRectangle.Location = framePosition;

            if (ShowName)
                NameRectangle = nameRectangle;

            foreach (CySignal sig in SignalList)
                sig.RecalculateOffset();
        }

        /// <summary>
        /// Iterates over a copy because RemoveSignal edits SignalList. Locked signals are removed
        /// only when deleteLocked is true, and unlocked ones unless they are response-error
        /// signals. A locked response-error signal is therefore removed whenever deleteLocked is
        /// set.
        /// </summary>
        public void DeleteAllSignals(bool deleteLocked)
        {
            CySignal[] arrSignals = new CySignal[SignalList.Count];
            SignalList.CopyTo(arrSignals);
            for (int i = 0; i < arrSignals.Length; i++)
            {
                if (arrSignals[i].Locked)
                {
                    if (deleteLocked)
                        RemoveSignal(arrSignals[i]);
                }
                else
                {
                    if(arrSignals[i].Attribute != CySignalAttribute.RESPONSE_ERROR)
                        RemoveSignal(arrSignals[i]);
                }
            }
        }

        public bool AddSignal(params CySignal[] signal)
        {
            return AddSignal(true, signal);
        }
        
        /// <summary>
        /// Each non-null signal must end within the frame: in a 2-byte frame (16 bits), start bit
        /// 10 with 8 bits reaches 18 and is refused. A refusal returns false at once, so signals
        /// earlier in the same call stay added and the repaint is skipped. Only the end-of-frame
        /// bound is checked here, not overlap with other signals.
        /// </summary>
        public bool AddSignal(bool invalidateControl, params CySignal[] signal)
        {
            for (int i = 0; i < signal.Length; i++)
            {
                if (signal[i] != null)
                {
                    if (signal[i].Index + signal[i].LengthInBits > Length * 8)
                        return false;
                    
                    // Owner is set before RecalculateOffset, because the offset is measured from
                    // this frame's DrawRectangle.
                    signal[i].Owner = this;
                    signal[i].FrameID = this.ID;
                    signal[i].RecalculateOffset();
                    SignalList.Add(signal[i]);
                    OnSignalAdded(signal[i]);                   
                }
            }

            if (invalidateControl) Owner.Invalidate();

            return true;
        }

        public void RemoveSignal(List<CySignal> signalsList)
        {
            if (signalsList != null)
            {
                for(int i = 0; i < signalsList.Count; i++)
                {
                    RemoveSignal(signalsList[i]);
                }
            }
        }

        /// <summary>
        /// Detaches the signal (no owner, FrameID -1), clears the owner set's selection if it held
        /// this signal, raises SignalRemoved and repaints, once per signal. The signal itself is
        /// not disposed.
        /// </summary>
        public void RemoveSignal(CySignal signal)
        {
            if (signal != null)
            {
                signal.Owner = null;
                signal.FrameID = -1;
                SignalList.Remove(signal);
                if (Owner.SelectedSignal == signal)
                    Owner.SelectedSignal = null;
                OnSignalRemoved(signal);
                Owner.Invalidate();
            }
        }

        /// <summary>
        /// Matches the start bit exactly and returns the first hit or null; a bit inside a signal
        /// but not at its start finds nothing.
        /// </summary>
        public CySignal FindSignal(int index)
        {
            for (int i = 0; i < SignalList.Count; i++)
            {
                if (SignalList[i].Index == index)
                    return SignalList[i];            
            }
            return null;
        }

        /// <summary>
        /// Exact, case-sensitive name match that returns the first hit or null.
        /// </summary>
        public CySignal FindSignal(string name)
        {
            for (int i = 0; i < SignalList.Count; i++)
            {
                if (SignalList[i].Name == name)
                    return SignalList[i];
            }
            return null;
        } 
        #endregion

        #region Drawing methods
        public void Draw(Graphics g)
        {
            DrawFrame(g);
            DrawSignals(g);
        }

        /// <summary>
        /// Paints in layers: background, bit cells, byte borders over them with 1-based "Data n"
        /// labels, then the frame name with a colon. Event-triggered frames use ETFramesColor pens
        /// and a 7-point italic grey name instead.
        /// </summary>
        public void DrawFrame(Graphics g)
        {
            g.FillRectangle(Appearance.FillBrush, m_drawRectangle);
            
            Pen bitPen = (Type != DataFrameTypes.EventTriggered ) ? Appearance.BitPen : new Pen(CySignalDefaults.ETFramesColor);
           
            int i;
            for (i = 0; i < BitRectangles.Count; i++)
            {
                g.DrawRectangle(bitPen, BitRectangles[i]);
            }
            
            Pen bytePen;
            if (Type != DataFrameTypes.EventTriggered )
            {
                bytePen = Appearance.BorderPen;
            }
            else
            {
                bytePen = new Pen(CySignalDefaults.ETFramesColor);
                // The new pen copies the normal border pen's width, so both frame types draw byte
                // borders of the same weight.
                bytePen.Width = Appearance.BorderPen.Width;
            }
            for (int j = 0; j < ByteRectangles.Count; j++)
            {
                g.DrawRectangle(bytePen, ByteRectangles[j]);
                if (ShowBytesNames)
                    g.DrawString("Data " + (j + 1).ToString(), Appearance.ByteNameFont, Appearance.ByteNameBrush, ByteNamesRectangles[j], Appearance.ByteNameFormat);
            }
            if (ShowName)
            {
                string nameString = Name + ":";
                Font nameDrawFont;
                Brush nameDrawFontColor;
                if (Type != DataFrameTypes.EventTriggered)
                {
                    nameDrawFont = Appearance.NameFont;
                    nameDrawFontColor = Appearance.NameBrush;
                }
                else
                {
                    nameDrawFont = new Font(Appearance.NameFont.FontFamily, 7, FontStyle.Italic);
                    nameDrawFontColor = Brushes.Gray;
                }
                g.DrawString(nameString, nameDrawFont, nameDrawFontColor, NameRectangle, Appearance.NameFormat);
            }
        }

        /// <summary>
        /// Event-triggered frames draw signals at 40 points below the owner's opacity, but never
        /// below 5: 60 gives 20, 30 gives 5.
        /// </summary>
        public void DrawSignals(Graphics g)
        {
            List<CySignal> deferredDrawList = new List<CySignal>();
            int sigOpacity = 0;
            if (Type == DataFrameTypes.EventTriggered)
                sigOpacity = Math.Max(5, Owner.SignalsOpacity - 40);
            else
                sigOpacity = Owner.SignalsOpacity;

            // Selected signals are held back and drawn after the rest, so their selection outline
            // lies on top of neighbouring signals.
            foreach (CySignal signal in SignalList)
            {
                if (signal.IsSelected)
                {
                    deferredDrawList.Add(signal);
                    continue;
                }

                signal.Draw(g, sigOpacity, true);
            }

            foreach (CySignal signal in deferredDrawList)
            {
                signal.Draw(g, sigOpacity, true);
            }
        }
        #endregion
        public override string ToString()
        {
            return String.Format("Name: \"{0}\", Length: {1} byte(s), Direction: \"{2}\", Signal Count: {3}",
                                 Name, Length, Direction.ToString(), SignalList.Count);
        }
        #region event raisers
        /// <summary>
        /// Both raisers check for subscribers before invoking.
        /// </summary>
        private void OnSignalAdded(CySignal signal)
        {
            if (this.SignalAdded != null)
                SignalAdded(this, signal);
        }

        private void OnSignalRemoved(CySignal signal)
        {
            if (this.SignalRemoved != null)
                SignalRemoved(this, signal);
        }
        #endregion
    }
}
