/*
 * Draws one PLD of a UDB in the device viewer and fills it from the carried block's configuration
 * bits. The drawing has input wires, eight product-term rows that make up an AND grid and an OR
 * grid, the OR gates, and one macrocell per output with its wiring. The constructor fixes the grid
 * geometry and places the nested macrocell shapes. UpdateUsed clears the AND/OR text arrays and
 * refills them, and marks which macrocells are used; DrawDetailed and GetProperties then read that
 * state. Non-top PLDs are rotated 180 degrees and some PLDs are mirrored, so a single layout
 * routine serves every position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    /// <summary>
    /// PLD number 0 is passed to the base as its own flag. It also decides whether macrocells are
    /// laid out from the left or the right edge.
    /// </summary>
    internal class CyDvUdbPldShape : CyDvUdbBoxBaseShape<CyPkLabBox>
    {
        #region Constructors

        /// <summary>
        /// numOutputs sizes the macrocell array, while the grids use the base's NumInputs and
        /// NumOutputs. If these two differ, the arrays stop matching.
        /// </summary>
        public CyDvUdbPldShape(int number, int numInputs, int numOutputs, bool isTop, RectangleF bounds)
            : base(numInputs, numOutputs, "PLD " + number, isTop, number == 0, bounds, GetStringFormat(isTop))
        {
            m_pldNumber = number;
            m_andArray = new string[PTERMS, NumInputs];
            m_orArray = new string[PTERMS, NumOutputs];

            int num_columns = NumInputs + NumOutputs;

            // Bottom-edge wire pitch: the box width split evenly over every input and output
            // column.
            m_stdWireSpacing = RegularBounds.Width / (float)(num_columns);
            // Grid cells share the width left after two gate columns and half a wire pitch per
            // output. For example, width 100 with 12 inputs and 4 outputs gives a pitch of 6.25
            // and a grid unit of (100-6-6-12.5)/16 = 4.71875.
            m_gridUnitSize = (RegularBounds.Width - GATE_SIZE - GATE_SIZE - NumOutputs * m_stdWireSpacing / 2.0f) / (float)(num_columns);

            // Macrocells together span the grid plus the gate column, split per output. With the
            // numbers above, each is (75.5+6)/4 = 20.375 wide and 50.9375 tall.
            float macroCellWidth = ((float)(NumInputs + NumOutputs) * m_gridUnitSize + 6.0f) / (float)NumOutputs;
            float macroCellHeight = 2.5f * macroCellWidth;

            float x;
            if (number != 0)
                x = RegularBounds.Right - PADDING - macroCellWidth;
            else
                x = RegularBounds.Left + PADDING;
            float y;
            // Macrocells sit above the eight product-term rows and the 12-unit gap, or below them
            // when not top. This matches the row that DrawDetailed wires them to.
            if (!m_isTop)
                y = RegularBounds.Top + 24.0f + 8.0f * m_gridUnitSize + 12.0f;
            else
                y = RegularBounds.Bottom - 24.0f - 8.0f * m_gridUnitSize - (12.0f + macroCellHeight);

            m_macrocells = new CyDvUdbPldMacroCellShape[numOutputs];
            // Shapes are created from the highest index down. PLD 0 steps right from its left
            // edge; every other PLD steps left from its right edge.
            for (int i = numOutputs - 1; i >= 0; --i)
            {
                RectangleF cell_bounds = new RectangleF(x, y, macroCellWidth, macroCellHeight);
                m_macrocells[i] = new CyDvUdbPldMacroCellShape(i, m_isTop, cell_bounds);

                x += (number == 0 ? macroCellWidth : -macroCellWidth);
            }

            if (!m_isTop)
            {
                PointF center = new PointF(AlignBounds.Left + AlignBounds.Width / 2.0f, AlignBounds.Top + AlignBounds.Height / 2.0f);
                RotateAt(180.0f, center);
            }
        }

        /// <summary>
        /// The label is centred horizontally and hugs the top edge for top PLDs, or the bottom edge
        /// otherwise.
        /// </summary>
        private static StringFormat GetStringFormat(bool isTop)
        {
            return new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = isTop ? StringAlignment.Near : StringAlignment.Far
            };
        }

        #endregion Constructors

        #region [Public] Properties

        /// <summary>
        /// Enumerates the base's jack shapes first, then the macrocells in index order.
        /// </summary>
        public override IEnumerable<CyShape> AllSubShapes
		{
			get
			{
				foreach (CyShape shape in m_jacks)
					yield return shape;

				foreach (CyShape shape in m_macrocells)
					yield return shape;
			}
		}

        #endregion

        #region Virtual methods

        /// <summary>
        /// Moves the origin to the centre, mirrors when top-ness and being PLD 0 disagree, rotates
        /// 180 for non-top, then moves back. Mirror and half-turn are each their own inverse and
        /// commute, so a second call with unchanged bounds restores the transform.
        /// </summary>
        protected virtual void TranslateAsNeeded(Graphics g)
        {
            PointF center = new PointF(RegularBounds.Left + RegularBounds.Width / 2.0f, RegularBounds.Top + RegularBounds.Height / 2.0f);
            g.TranslateTransform(center.X, center.Y);
            if (m_isTop != (m_pldNumber == 0))
                g.ScaleTransform(-1, 1);
            if (!m_isTop)
                g.RotateTransform(180.0f);
            g.TranslateTransform(-center.X, -center.Y);
        }

        protected override void DrawDetailed(PaintEventArgs e, CyStyle style)
        {
            DrawBasicInfoForDetailed(e, style);

            // Everything drawn after this is laid out as one upright orientation and turned by the
            // transform.
            TranslateAsNeeded(e.Graphics);

            Pen pen = IsUsed ? CyDvStyles.USED_DETAIL_STYLE.Outline : CyDvStyles.UNUSED_DETAIL_STYLE.Outline;
            Brush brush = IsUsed ? CyDvStyles.USED_DETAIL_STYLE.Fill : CyDvStyles.UNUSED_DETAIL_STYLE.Fill;

            int num_columns = NumInputs + NumOutputs;

            // Horizontal inset that centres the gate symbol inside the GATE_SIZE column.
            float offset = (GATE_SIZE - m_gridUnitSize / 2) / 2;

            float x = RegularBounds.Left + (float)m_stdWireSpacing / 2;
            float x_start = RegularBounds.Left + 3.0f + (float)m_gridUnitSize / 2;

            float y_end = RegularBounds.Bottom - 3.0f;
            float y;
            float y_start = RegularBounds.Bottom - 24.0f;
            // Draw input lines
            for (int i = 0; i < NumInputs; i++)
            {
                // Each input runs up from the bottom edge at its pitch position and jogs sideways
                // to its grid column centre. It then rises to the grid base at Bottom-24.
                e.Graphics.DrawLines(pen, new PointF[] { new PointF(x, RegularBounds.Bottom), new PointF(x, y_end), new PointF(x_start, y_end), new PointF(x_start, y_start) });
                x += (float)m_stdWireSpacing;
                x_start += (float)m_gridUnitSize;
                // The jogs are staggered upward by 18/(NumInputs-1) so their horizontal runs do
                // not overlap; the last input's jog is at Bottom-21.
                y_end -= 18.0f / (NumInputs - 1);
            }

            y_end = RegularBounds.Bottom - 24.0f;
            // Draw product terms x8
            for (int i = 0; i < PTERMS; i++)
            {
                x = RegularBounds.X + 3.0f;
                // Row 0 is the lowest product term, directly above Bottom-24, and each later row
                // sits one grid unit higher.
                y_end -= (float)m_gridUnitSize;
                for (int j = 0; j < NumInputs; j++)
                {
                    e.Graphics.DrawRectangle(pen, x, y_end, (float)m_gridUnitSize, (float)m_gridUnitSize);
                    x += (float)m_gridUnitSize;
                }
                // Draws the AND gate symbol between the two grids: a flat back, a right-half arc,
                // and stubs joining it to both grids.
                e.Graphics.DrawLine(pen, x + offset, y_end, x + offset, y_end + (float)m_gridUnitSize);
                e.Graphics.DrawArc(pen, x + offset - (float)m_gridUnitSize / 2, y_end, (float)m_gridUnitSize, (float)m_gridUnitSize, 270.0f, 180.0f);
                e.Graphics.DrawLine(pen, x, y_end + (float)m_gridUnitSize / 2, x + offset, y_end + (float)m_gridUnitSize / 2);
                e.Graphics.DrawLine(pen, x + GATE_SIZE - offset, y_end + (float)m_gridUnitSize / 2, x + GATE_SIZE, y_end + (float)m_gridUnitSize / 2);

                x += GATE_SIZE;
                for (int j = 0; j < NumOutputs; j++)
                {
                    e.Graphics.DrawRectangle(pen, x, y_end, (float)m_gridUnitSize, (float)m_gridUnitSize);
                    x += (float)m_gridUnitSize;
                }
            }

            //Draw AND array values
            y_end = RegularBounds.Bottom - 24.0f;
            // A 2-point font, so the marks fit inside cells only a few units wide.
            Font font = new Font(FontFamily.GenericSansSerif, 2, FontStyle.Regular);
            for (int i = 0; i < PTERMS; i++)
            {
                x = RegularBounds.X + 3.0f;
                y_end -= (float)m_gridUnitSize;
                for (int j = 0; j < NumInputs; j++)
                {
                    e.Graphics.DrawString(m_andArray[i, j], font, brush, x, y_end);
                    x += m_gridUnitSize;
                }
            }

            //Draw OR array values
            y_end = RegularBounds.Bottom - 24.0f;
            for (int i = 0; i < PTERMS; i++)
            {
                // Starts past the right edge of the OR grid and steps left before each draw.
                // Output 0 therefore lands in the rightmost OR cell.
                x = RegularBounds.X + 3.0f + (float)num_columns * m_gridUnitSize + 6.0f;
                y_end -= (float)m_gridUnitSize;
                for (int j = 0; j < NumOutputs; j++)
                {
                    x -= m_gridUnitSize;
                    e.Graphics.DrawString(m_orArray[i, j], font, brush, x, y_end);
                }
            }

            // y_end now holds the top of the last product-term row, so the OR gates are drawn just
            // above the grid.
            x = RegularBounds.X + 3.0f + GATE_SIZE + (float)NumInputs * m_gridUnitSize;
            float smallgridsize = m_gridUnitSize / 3.0f;
            for (int i = 0; i < NumOutputs; i++)
            {
                e.Graphics.DrawArc(pen, x, y_end - offset - (float)m_gridUnitSize / 2, (float)m_gridUnitSize, (float)m_gridUnitSize, 180.0f, 180.0f);
                e.Graphics.DrawArc(pen, x, y_end - offset - smallgridsize / 6, (float)m_gridUnitSize, smallgridsize, 180.0f, 180.0f);
                e.Graphics.DrawLine(pen, x + (float)m_gridUnitSize / 2, y_end - offset, x + (float)m_gridUnitSize / 2, y_end);
                // Each OR gate's output lead rises by an extra GATE_SIZE*i/NumOutputs, so
                // neighbouring leads end at different heights.
                e.Graphics.DrawLine(pen, x + (float)m_gridUnitSize / 2, y_end - GATE_SIZE + offset, x + (float)m_gridUnitSize / 2, y_end - GATE_SIZE - GATE_SIZE * i / NumOutputs);

                x += (float)m_gridUnitSize;
            }

            // Calculate macrocell dimensions
            float macroCellWidth = ((float)(NumInputs + NumOutputs) * m_gridUnitSize + 6.0f) / (float)NumOutputs;
            float macroCellHeight = 2.5f * macroCellWidth;

            // xStart is the centre of the first OR column, where the first macrocell's input wire
            // ends.
            float xStart = RegularBounds.X + 3.0f + GATE_SIZE + (int)NumInputs * m_gridUnitSize + m_gridUnitSize / 2;
            float xEnd = RegularBounds.Right - PADDING;
            x = RegularBounds.X + 3.0f;
            // Moves to the macrocell top edge, the same y the constructor uses for top PLDs.
            y_end -= 12.0f + macroCellHeight;
            for (int i = 1; i <= NumOutputs; ++i)
            {
                // Each macrocell's wires turn at an offset of GATE_SIZE*(N-i+1)/N above and below
                // it. For N=4 these are 6, 4.5, 3 and 1.5, so the runs never coincide.
                float temp_y_end = y_end - (GATE_SIZE * (NumOutputs - i + 1) / (float)NumOutputs);
                float temp_y_start = y_end + macroCellHeight + (GATE_SIZE * (NumOutputs - i + 1) / (float)NumOutputs);

                // Input wire: from the macrocell's bottom centre, down past its offset, across to
                // its OR column.
                e.Graphics.DrawLines(pen, new PointF[] { new PointF(x + macroCellWidth / 2, y_end + macroCellHeight), new PointF(x + macroCellWidth / 2, temp_y_start), new PointF(xStart, temp_y_start) });

                temp_y_start = RegularBounds.Bottom - (i - 1) * GATE_SIZE;
                float output_stdWireSpacing = m_stdWireSpacing / 2.0f;
                // Output wire: up from the macrocell and right to xEnd, down to a step i-1 gates
                // above the bottom, and left. It then exits through the bottom edge; both xEnd and
                // that last leg move left per macrocell.
                e.Graphics.DrawLines(pen, new PointF[] { new PointF(x + macroCellWidth / 2, y_end), new PointF(x + macroCellWidth / 2, temp_y_end), new PointF(xEnd, temp_y_end), new PointF(xEnd, temp_y_start), new PointF(xEnd - (i - 1) * output_stdWireSpacing, temp_y_start), new PointF(xEnd - (i - 1) * output_stdWireSpacing, RegularBounds.Bottom) });
                xEnd -= output_stdWireSpacing;

                xStart += (float)m_gridUnitSize;
                x += macroCellWidth;
            }

            // Applying the same self-inverse transform again undoes the one set at the start of
            // the draw.
            TranslateAsNeeded(e.Graphics);
        }

        #endregion Virtual methods

        #region Public Methods

        /// <summary>
        /// Resets all display state first, so any earlier AND/OR text or used macrocell is cleared
        /// even when nothing is now placed.
        /// </summary>
        public override void UpdateUsed(CyPkLabBox dvCarrier, ref SortedDictionary<string, CyNetInfo> nets)
        {
            base.UpdateUsed(dvCarrier, ref nets);

            for (int i = 0; i < m_andArray.GetLength(0); ++i)
                for (int j = 0; j < m_andArray.GetLength(1); ++j)
                    m_andArray[i, j] = "";

            for (int i = 0; i < m_orArray.GetLength(0); ++i)
                for (int j = 0; j < m_orArray.GetLength(1); ++j)
                    m_orArray[i, j] = "";

            for (int i = 0; i < m_macrocells.Length; ++i)
                m_macrocells[i].UpdateUsed(null);

            // If nothing is in the device.
            if ((dvCarrier == null) || (!dvCarrier.IsCarryingBlock))
            {
                IsUsed = false;
                return;
            }
            IsUsed = true;
            CyBlock theBlock = dvCarrier.CarriedAsBlock;
            foreach (CyLogObject o in theBlock)
            {
                CyPkMacroCell cell = o as CyPkMacroCell;
                if ((cell != null) && (cell.Location != null))
                    m_macrocells[(int)cell.Location.MacroCellId].UpdateUsed(cell);
            }

            // Sections are read in order: first PTERMS*NumInputs AND sections row by row, then
            // PTERMS OR sections. For 12 inputs that is sections 0-95 for AND and 96-103 for OR.
            CyConfigBits cfgbits = Carrier.GenerateBitStream();
            int b = 0;
            for (int i = 0; i < PTERMS; i++)
            {
                for (int j = 0; j < NumInputs; j++)
                {    
                    CyConfigBitsSection bits = cfgbits.GetSectionAt(b);
                    // The two bits per AND cell map to marks. Both set gives "0", only bit (1,0)
                    // gives "!*", only bit (0,0) gives "*", and neither leaves the cell blank.
                    if ((bits.GetBit(0,0) == true) && (bits.GetBit(1,0) == true))
                    {
                        m_andArray[i, j] = "0";
                    }
                    else if (bits.GetBit(1,0) == true)
                    {
                        m_andArray[i, j] = "!*";
                    }
                    else if (bits.GetBit(0,0) == true)
                    {
                        m_andArray[i, j] = "*";
                    }
                    ++b;
                }
            }

            for (int i = 0; i < PTERMS; i++)
            {
                // One section per product term; its bit j marks output j with "+".
                CyConfigBitsSection bits = cfgbits.GetSectionAt(b);
                for (int j = 0; j < NumOutputs; j++)
                {
                    m_orArray[i, j] = bits.GetBit(j, 0) ? "+" : "";
                }
                ++b;
            }
        }

        public override string GetProperties()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("Name: " + this.ResourceName);
            // Counts the used macrocells, then appends each used macrocell's details in index
            // order.
            sb.AppendLine("Macrocells Used:#" + MacrocellsUsedCount);
            for (int i = 0; i < m_macrocells.Length; ++i)
            {
                if (m_macrocells[i].IsUsed)
                {
                    sb.AppendLine(m_macrocells[i].GetProperties());
                }
            }

            return sb.ToString();
        }
        #endregion Public Methods

        #region Privates
        /// <summary>
        /// A label rectangle for one macrocell. It keeps the placed macrocell so it can report its
        /// equations, and switches between the used and unused styles.
        /// </summary>
        private class CyDvUdbPldMacroCellShape : CyLabledRectangleShape, ICyDvPropertiesElement
        {
            private readonly string Name;
            private readonly bool m_isTop;
            private CyPkMacroCell m_cell = null;
            /// <summary>
            /// Vertical text, shared by all instances because the field is static.
            /// </summary>
            private static StringFormat STR_FORMAT = new StringFormat(StringFormatFlags.DirectionVertical)
            {
                LineAlignment = StringAlignment.Center
            };

            public CyDvUdbPldMacroCellShape(int number, bool isTop, RectangleF bounds)
                : base(CyDvUtils.DeflateBorder(bounds), "Macrocell " + number, 4.5f, FontFamily.GenericSansSerif, STR_FORMAT, FontStyle.Regular)
            {
                m_isTop = isTop;
                Name = "Macrocell " + number;

                Selectable = true;
                CyDvStyles.SetObjectStyles(CyDvStyles.BLOCK_UNUSED_STYLE, this);
                if (!isTop)
                {
	                PointF center = new PointF(AlignBounds.Left + AlignBounds.Width/2.0f, AlignBounds.Top + AlignBounds.Height/2.0f);
	                RotateAt(180.0f, center);
				}
            }

            public bool IsUsed { get; private set; }

            public bool UpdateUsed(CyPkMacroCell cell)
            {
                // A null cell marks the shape unused. The property getters below read m_cell, so
                // they are only valid while IsUsed is true.
                IsUsed = ! (null == cell);
                m_cell = cell;

                CyStyle[] style = IsUsed ? CyDvStyles.BLOCK_USED_STYLE : CyDvStyles.BLOCK_UNUSED_STYLE;
                // In the used case this also writes White into the shared static USED_TEXT_COLOR,
                // which every other reader of it then sees.
                LabelColor = IsUsed ? (CyDvStyles.USED_TEXT_COLOR = Color.White) : CyDvStyles.UNUSED_TEXT_COLOR;

                CyDvStyles.SetObjectStyles(style, this);
                // Always returns true.
                return true;
            }

            public string GetProperties()
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(Name);
                if (IsUsed)
                {
                    // The StringWriter writes into the same builder, so the cell's own printout
                    // appears right after the name.
                    using (TextWriter writer = new StringWriter(sb))
                        m_cell.PrintUser(writer, new CyPrintStyle());
                    sb.AppendLine();
                    sb.AppendLine("\tOutput:");
                    sb.AppendLine(Output);
                    sb.AppendLine("\tInputs:");
                    sb.AppendLine(Inputs);
                    sb.AppendLine("Clock: " + Clock);
                    sb.AppendLine("Reset: " + Reset);
                    sb.AppendLine("Carry In: " + CarryIn);
                    sb.AppendLine("Carry Out: " + CarryOut);
                }

                return sb.ToString();
            }

            private string Output
            {
                get
                {
                    return "\t\t" + m_cell.Output.Name.Value;
                }
            }

            private string Inputs
            {
                get
                {
                    StringBuilder sb = new StringBuilder();
                    CySet<CySignal> signals = new CySet<CySignal>();

                    // The inputs are the main equation's signals (as the macrocell reports them), each listed once.
                    CyEqn mainEqn = m_cell.GetMainEqn();
                    if (mainEqn != null)
                        mainEqn.GatherSignals(signals);
                    foreach (CySignal signal in signals)
                    {
                        sb.Append("\t\t").AppendLine(signal.Name.Value);
                    }

                    return sb.ToString();
                }
            }

            private string Clock
            {
                get
                {
                    CyPolarity polarity;
                    CyEqn eqn = m_cell.GetClockEqn(out polarity);

                    if (eqn != null)
                        return string.Format("{0}{1}", eqn.IsWire(ref polarity).Name, m_cell.IsGlobalClock ? ":{Global Clock}" : "");

                    return "-";
                }
            }

            private string Reset
            {
                get
                {
                    CyPolarity polarity;
                    CyEqn eqn = m_cell.GetReset(out polarity);

                    if (eqn == null)
                        return "-";

                    // Reports the reset wire by name, or "-" when the cell has no reset equation.
                    return eqn.IsWire(ref polarity).Name.ToString();
                }
            }

            private string CarryIn
            {
                get
                {

                    if (m_cell.Cin == null)
                        return "-";

                    // Reports the carry-in signal by name, or "-" when there is none.
                    return m_cell.Cin.Name.ToString();
                }
            }

            private string CarryOut
            {
                get
                {
                    if (m_cell.Cout == null)
                        return "-";

                    return m_cell.Cout.Name.ToString();
                }
            }
        }

        /// <summary>
        /// Besides naming the PLD, this picks the mirroring in TranslateAsNeeded and the direction
        /// of macrocell placement. Index exposes it.
        /// </summary>
        private readonly int m_pldNumber;
        private CyDvUdbPldMacroCellShape[] m_macrocells;

        /// <summary>
        /// Text per product-term row and input: "", "*", "!*" or "0". The entries stay null until
        /// UpdateUsed first runs.
        /// </summary>
        private string[,] m_andArray;
        /// <summary>
        /// Text per product-term row and output: "+" or "".
        /// </summary>
        private string[,] m_orArray;

        private float m_stdWireSpacing;
        private float m_gridUnitSize;

        /// <summary>
        /// The number of product-term rows drawn, and the number of row sections read from the
        /// bitstream.
        /// </summary>
        private const int PTERMS = 8;
        private const float PADDING = 3.0f;
        /// <summary>
        /// Width of the gate column between the AND and OR grids. It is also the unit for the
        /// stagger of the output wires.
        /// </summary>
        private const float GATE_SIZE = 6.0f;

        private int MacrocellsUsedCount
        {
            get
            {
                int used = 0;
                foreach (CyDvUdbPldMacroCellShape shape in m_macrocells)
                {
                    if (shape.IsUsed)
                        ++used;
                }
                return used;
            }
        }
        #endregion
		public int Index
		{
			get { return m_pldNumber; }
		}
	}
}
