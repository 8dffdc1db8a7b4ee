/*
 * Models one signal placed inside a LIN frame and draws it as a rectangle on the frame's bit grid.
 * The start bit (Index), length and type drive its geometry. RecalculateSize turns length into
 * width through BitSize, and RecalculateOffset places the signal relative to the owning
 * container's DrawRectangle, so both must run again after any of those inputs change. Placement
 * checks (CanChangeTypeAndLength) and placement warnings (GetWarnings) apply only while the owner
 * is a GarbeRiaFrame. Draw fills the rectangle, fits the name text inside it, and lines up status
 * icons leftwards from its right edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using System.ComponentModel;
using System.ComponentModel.Design;

using Galdenia.LINs.LINsControls.SignalContainers;

namespace LIN_v5_0
{
    public class CySignal : IDisposable, ICloneable
    {
        #region Private Fields
        /// <summary>
        /// Length in the unit set by m_type: bits for Scalar, bytes for ByteArray.
        /// </summary>
        private int m_length;

        private SignalTypes m_type;

        /// <summary>
        /// Start bit of the signal within the frame; the shorter constructors leave it at -1 until
        /// a position is given.
        /// </summary>
        private int m_index;

        //drawing stuff
        private Rectangle m_rectangle;
        private bool disposed = false;
        #endregion

        #region Properties
        #region Most Useful Properties
        [Category("Signal.Behavior"), Description("Signal Name")]
        public string Name
        {
            get;
            set;
        }

        [Category("Signal.Behavior"), Description("Signal Length")]
        public int Length
        {
            get
            {
                return m_length;
            }
            set
            {
                // Skips the size recalculation when the value is unchanged.
                if (m_length != value)
                {
                    m_length = value;
                    RecalculateSize();
                }
            }
        }

        [Category("Signal.Behavior"), Description("Signal Length in bits")]
        public int LengthInBits
        {
            get
            {
                // Converts bytes to bits for ByteArray, so 3 bytes read back as 24 bits.
                if (m_type == SignalTypes.ByteArray)
                    return m_length * 8;

                return m_length;
            }
            set
            {
                // Integer division drops leftover bits: setting 12 on a ByteArray signal stores a
                // Length of 1 byte.
                if (m_type == SignalTypes.ByteArray)
                    Length = value / 8;
                else
                    Length = value;
            }
        }
        
        [Category("Signal.Behavior"), Description("Signal Type")]
        public SignalTypes Type
        {
            get { return m_type; }
            set
            {
                // Unlike Length, the size is recalculated on every set, because the same Length
                // gives a width eight times larger for ByteArray.
                m_type = value;
                RecalculateSize();
            }
        }
        
        [Category("Signal.Behavior"), Description("Signal Attribute")]
        public CySignalAttribute Attribute
        {
            get;
            set;
        }

        [Category("Signal.Behavior"), Description("Locked")]
        public bool Locked
        {
            get;
            set;
        }

        [Category("Signal.Behavior"), Description("Signal ID")]
        public int ID
        {
            get;
            set;
        }

        [Category("Signal.Behavior"), Description("Signal ID")]
        public string Description
        {
            get;
            set;
        }

        [Category("Signal.Behavior"), Description("Signal Initial Value")]
        public int[] InitialValue
        {
            get;
            set;
        }

        [Category("Signal.Behavior"), Description("Offset in bits")]
        public int Index
        {
            get
            {
                return m_index;
            }
            set
            {
                // Warnings are refreshed for the new start bit, then the rectangle moves
                // BitSize.Width pixels per bit from the frame's left edge.
                m_index = value;
                GetWarnings();
                RecalculateOffset();
            }
        }
        #endregion

        #region Parents
        [ReadOnly(true), Category("Signal.Behavior"), Description("Owner ISignalContainer")]
        internal ICySignalContainer Owner
        {
            get;
            set;
        }

        [ReadOnly(true)]
        [Category("Signal.Behavior"), Description("Owner Frame ID")]
        internal int FrameID
        {
            get;
            set;
        }
        #endregion

        #region Additional Properties
        [ReadOnly(true)]
        [Category("Signal.Behavior"), Description("Is Signal Selected by user")]
        internal bool IsSelected
        {
            get;
            set;
        } 
        #endregion
        #endregion

        #region Drawing fields
        [Category("Signal.Appearance"), Description("Signal Appearance")]
        public CySignalAppearance Appearance
        {
            get;
            set;
        }

        [Category("Signal.Appearance"), Description("One bit area Size in points")]
        public Size BitSize
        {
            get;
            set;
        }

        [Category("Signal.Appearance"), Description("Signal Drawing Rectangle")]
        public Rectangle Rectangle
        {
            get
            {
                return m_rectangle;
            }
            set
            {
                m_rectangle = value;
            }
        }
        #endregion

        #region Warning System
        private string m_warnings = String.Empty;
        
        public string Warnings
        {
            get { return m_warnings; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Yields an unnamed 1-bit scalar with no owner and start bit -1.
        /// </summary>
        public CySignal() :
            this(string.Empty, 1, -1, null, null)
        { }

        public CySignal(string name, int length) :
            this(name, length, -1, null, null)
        { }

        public CySignal(string name, int length, CySignalAppearance appearance) :
            this(name, length, -1, null, appearance)
        { }

        public CySignal(string name, int length, int index, ICySignalContainer ownerFrame) :
            this(name, length, index, ownerFrame, null)
        { }

        /// <summary>
        /// Writes m_length, m_type and m_index directly, bypassing their setters. It then runs
        /// RecalculateSize, RecalculateOffset and GetWarnings once at the end, after BitSize, Owner
        /// and Appearance have been set, because those calls read them.
        /// </summary>
        public CySignal(string name, int length, int index, ICySignalContainer ownerFrame, CySignalAppearance appearance)
        {
            //init logic
            Name = name;
            m_length = length;
            m_type = SignalTypes.Scalar;
            Attribute = CySignalAttribute.USER_SIGNAL;
            ID = -1;
            Description = string.Empty;
            Locked = false;

            m_index = index;

            //init visual stuff
            BitSize = new Size(20, 20);
            Owner = ownerFrame;
            FrameID = -1;

            m_rectangle = new Rectangle();
            IsSelected = false;

            // A caller-supplied appearance is kept by reference, so several signals can share one
            // instance, and disposing any of them disposes it.
            if (appearance == null)
                Appearance = new CySignalAppearance();
            else
                Appearance = appearance;
            RecalculateSize();
            RecalculateOffset();
            GetWarnings();
        }
        #endregion

        #region Dispose logic
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The Appearance is disposed and cleared, and the flag turns later Dispose calls into
        /// no-ops.
        /// </summary>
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
                    this.disposed = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// MemberwiseClone makes a shallow copy: the clone shares Appearance, InitialValue and
        /// Owner with the original, while Rectangle and the numeric fields are copied.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }

        #region Service functionality
        /// <summary>
        /// Width is BitSize.Width per bit. With the default 20-pixel bit, a 3-bit scalar is 60 wide
        /// and a 2-byte array is 20*2*8 = 320 wide. Height is one pixel less than BitSize.Height.
        /// Changing BitSize later does not resize the signal until this runs again.
        /// </summary>
        private void RecalculateSize()
        {
            m_rectangle.Width = BitSize.Width * m_length;
            if (m_type == SignalTypes.ByteArray)
                m_rectangle.Width *= 8;
            m_rectangle.Height = BitSize.Height - 1;
        }

        /// <summary>
        /// With no owner the rectangle sits at the origin. With an owner DrawRectangle at (10, 50),
        /// start bit 5 and 20-pixel bits, the location is (110, 50).
        /// </summary>
        protected internal void RecalculateOffset()
        {
            if (Owner == null)
            {
                m_rectangle.Location = Point.Empty;
                return;
            }
            m_rectangle.Location = new Point(Owner.DrawRectangle.Location.X + BitSize.Width * m_index,
                                             Owner.DrawRectangle.Location.Y);
        }
        #endregion

        #region Drawing functionality
        public void Draw(Graphics g, int opacity, bool drawWarnings)
        {
            Draw(g, opacity, m_rectangle.Location, drawWarnings);
        }

        public void Draw(Graphics g, int opacity, Point location, bool drawWarnings)
        {
            // Keeps the stored size, but the location may be overridden by the caller.
            Rectangle shouldBeDrawn = new Rectangle(location, m_rectangle.Size);
            // Fill alpha comes from the opacity percentage and replaces the fill colour's own
            // alpha.
            using (SolidBrush SigBrush = new SolidBrush(Color.FromArgb(OpacityToAlpha(opacity),
                Appearance.FillBrush.Color)))
            {
                g.FillRectangle(SigBrush, shouldBeDrawn );
            }

            g.DrawRectangle(Appearance.BorderPen, shouldBeDrawn);
            
            //draw selection borders
            if (IsSelected)
            {
                // The selection outline is a 4-pixel, partly transparent pen around a rectangle
                // that starts 2 pixels up and left and is 5 pixels wider and taller.
                using (Pen selectionBorderPen = new Pen(Color.FromArgb(190, Color.RoyalBlue), 4))
                {
                    Rectangle selectionBorders = new Rectangle(shouldBeDrawn.X - 2, shouldBeDrawn.Y - 2, shouldBeDrawn.Width + 5, shouldBeDrawn.Height + 5);
                    g.DrawRectangle(selectionBorderPen, selectionBorders);
                }
            }

            string idString = ID.ToString();
            // The ID and a dot prefix the name only when the ID is 0 or more; the default ID of -1
            // shows the bare name.
            string nameString = ID >= 0 ? String.Format("{0}.{1}", idString, Name) : Name;
            SizeF textSize = g.MeasureString(nameString, Appearance.NameFont);
            // While the text plus the margin is wider than the signal, the loop cuts the string to
            // the counter's length and appends "...". The counter starts at Name.Length, so an ID
            // prefix makes the first pass cut deeper: "3.Speed" becomes "3.Spe...". Once the
            // counter drops to 3 or below, only the ID is shown, or "..." when there is none.
            int i = Name.Length;
            while (textSize.Width + (6) > m_rectangle.Width) //6 - DEF
            {
                nameString = nameString.Substring(0, i--) + "...";
                textSize = g.MeasureString(nameString, Appearance.NameFont);
                if (i <= 3)
                {
                    nameString = ID >= 0 ? idString : "...";
                    break;
                }
            }

            g.DrawString(nameString, Appearance.NameFont, Appearance.NameBrush, 
                            shouldBeDrawn, Appearance.NameFormat);

            // Icons come back in the order response error, J2602 status, lock, warning; this call
            // also refreshes the warning text.
            List<Image> icons = GetIconsAndWarnings(drawWarnings);

            //draw res error or J2602 status bits or Warning or Security
            if (icons != null && icons.Count > 0)
            {
                // Icons are laid out right to left from the rectangle's right edge, so the first
                // in the list is rightmost. Each icon's bottom sits 4 pixels below the top edge.
                int x = shouldBeDrawn.Right;
                int y = shouldBeDrawn.Top + 4;
                //draw symbols
                for (int i1 = 0; i1 < icons.Count; i1++)
                {
                    x = x - icons[i1].Width;
                    g.DrawImage(icons[i1], x, y - icons[i1].Height, icons[i1].Width, icons[i1].Height);
                }
            }
        }
        #endregion

        /// <summary>
        /// Maps a 0-100 percentage to a 0-255 alpha, truncating: 50 gives 127.
        /// </summary>
        private static int OpacityToAlpha(int opacityInPercent)
        {
            return (int)( (255.0) * opacityInPercent * 0.01);
        }

        public bool CanChangeTypeAndLength(SignalTypes desiredType, int desiredLengthInBits)
        {
            string tmp;
            return CanChangeTypeAndLength(desiredType, desiredLengthInBits, out tmp);

        }

        /// <summary>
        /// Reports whether the signal could take the given type and bit length at its current start
        /// bit, and fills reason from the first rule that fails. Response-error and J2602 status
        /// signals are always refused. The other checks run only when the owner is a GarbeRiaFrame,
        /// so with any other owner, or none, the answer is true.
        /// </summary>
        public bool CanChangeTypeAndLength(SignalTypes desiredType, int desiredLengthInBits, out string reason)
        {
            bool retVal = true;
            reason = string.Empty;

           
            GarbeRiaFrame frame = Owner as GarbeRiaFrame;
            if (this.Attribute == CySignalAttribute.RESPONSE_ERROR || this.Attribute == CySignalAttribute.J2602_STATUS)
            {
                retVal = false;
                reason = Properties.Resources.ErrSigAttr_SystemSignal.Replace("[SIGNAL_ATTR]", Attribute.ToString());
            }
            else if (frame != null)
            {
                // A byte array must start on a byte boundary: start bit 12 fails because 12 % 8 is
                // 4.
                if (desiredType == SignalTypes.ByteArray && (m_index % 8 != 0))
                {
                    retVal = false;
                    reason = Properties.Resources.ErrSigPlacement_ByteArrMustBeByteAlligned;
                }
                else if (((frame.Length * 8) - m_index) < desiredLengthInBits)
                {
                    retVal = false;
                    reason = Properties.Resources.ErrSigPlacement_EndOfFrame;
                }
                else
                {
                    // The neighbour is looked up from the bit after this signal's start. If a
                    // signal other than this one is found, the new end (start plus length) must
                    // not pass its start bit.
                    CySignal neighbour = GarbeRiaFramesSet.FindRightNeighboursSignal(frame, m_index + 1);

                    if (neighbour != null && !neighbour.Equals(this) && ((m_index + desiredLengthInBits) > neighbour.Index))
                    {
                        retVal = false;
                        reason = Properties.Resources.ErrSigPlacement_DoesntFitBetwNeighbors;                        
                    }
                }

            }
            return retVal;
        }

        /// <summary>
        /// Builds a fresh icon list on each call. The warning icon is added only when drawWarnings
        /// is set, but the warning text is recomputed either way.
        /// </summary>
        public List<Image> GetIconsAndWarnings(bool drawWarnings)
        {
            m_warnings = String.Empty;
            List<Image> retVat = new List<Image>();

            if(Attribute == CySignalAttribute.RESPONSE_ERROR)
            {
                retVat.Add(SignalContainerResMan.RE);
            }

            if (Attribute == CySignalAttribute.J2602_STATUS)
            {
                retVat.Add(SignalContainerResMan.J2602);
            }

            if (Locked)
            {
                retVat.Add(SignalContainerResMan.Symbol_Security);
            }

            //former: Warning
            GetWarnings();
            if (drawWarnings && !string.IsNullOrEmpty(m_warnings))
            {
                retVat.Add(SignalContainerResMan.Symbol_Warning);
            }
           
            return retVat;
        }

        /// <summary>
        /// Recomputes the warning text from scratch and returns it. It can be non-empty only for
        /// scalar signals inside a GarbeRiaFrame.
        /// </summary>
        public string GetWarnings()
        {
            m_warnings = String.Empty;

            GarbeRiaFrame frame = Owner as GarbeRiaFrame;

            /*
            A signal with a positive value between 2 and 8 inclusive should
            not straddle a byte boundary. If that’s the case, then a warning
            symbol is shown on the signal.
             */
            if (frame != null && m_type == SignalTypes.Scalar)
            {
                // The 9-16 bit range gets the same rule with a two-byte limit. Start bit 6 with 4
                // bits gives 6 + 4 = 10 > 8, a warning; start bit 10 with 12 bits gives 2 + 12 =
                // 14, no warning. Lengths of 1, or above 16, are never flagged.
                int l = LengthInBits;
                if (l >= 2 && l <= 8)
                {
                    if (((m_index % 8) + l) > 8)
                    {
                        m_warnings += Properties.Resources.WngScalar8Placement;
                    }
                }
                else if (l >= 9 && l <= 16)
                {
                    if (((m_index % 8) + l) > 16)
                    {
                        m_warnings += Properties.Resources.WngScalar16Placement;
                    }
                }
            }

            return m_warnings;
        }

        /// <summary>
        /// For display, a scalar shows the first element of InitialValue; other types show the
        /// first Length elements joined by ", ".
        /// </summary>
        public string GetInitialValueString()
        {
            string result = string.Empty;
            if (InitialValue != null)
            {
                if (Type == SignalTypes.Scalar)
                {
                    result = InitialValue[0].ToString();
                }
                else
                {
                    result = string.Empty;
                    for (int i = 0; i < Length; i++)
                    {
                        result += InitialValue[i] + ", ";
                    }
                    result = result.Remove(result.Length - 2);
                }
            }
            else
            {
                // With no stored values, a byte array shows Length zeros. Length 3 builds "000",
                // then "0, 0, 0, ", and trimming the last two characters gives "0, 0, 0".
                if (Type == SignalTypes.ByteArray)
                {
                    result = "0".PadLeft(Length, '0').Replace("0", "0, ");
                    result = result.Remove(result.Length - 2);
                }
                else
                {
                    result = "0";
                }
            }
            return result;
        }

        /// <summary>
        /// The unit follows the type: bits for Scalar, bytes otherwise. The warning line shows the
        /// result of the last GetWarnings or GetIconsAndWarnings call; it does not run a fresh
        /// check.
        /// </summary>
        public override string ToString()
        {
            string res = String.Format("Name: '{0}', Length: {1} {2}, Type: {3}",
                                   Name, Length, Type == SignalTypes.Scalar ? "bit(s)" : "byte(s)", Type);

            if (!String.IsNullOrEmpty(Description))
            {
                res += String.Format("\nSignal Description: \"{0}\"", Description);
            }

            if (!String.IsNullOrEmpty(m_warnings))
            {
                res += "\nWarning: " + m_warnings;
            }
            return res;
        }
    }
}
