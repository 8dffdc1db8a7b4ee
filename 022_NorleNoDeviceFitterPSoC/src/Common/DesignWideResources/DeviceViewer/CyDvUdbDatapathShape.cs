/*
 * Draws a detailed schematic of a UDB datapath inside a device-viewer shape and builds the text
 * shown in its property view. DrawDetailed lays out a vertical stack of blocks relative to
 * RegularBounds: the input/output mux row, then mask, shift, ALU, and the A0/A1, D0/D1 and F0/F1
 * register rows. Every position is mirrored by m_isTop, so a top-row shape grows upward from its
 * bottom edge and a bottom-row shape grows downward from its top edge. Connection lines, "8"
 * bus-width marks, junction dots and two eight-wire buses are drawn over the stack, and the base
 * class's DrawWires adds the pin band. GetProperties combines IsUsed, Carrier and the base's
 * GetSignals with a Clock property that asks the carried datapath cell for its clock signal.
 */
using NorleNo.Common.GdeGfxlib;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using System.Windows.Forms;
using System.Drawing;
using NorleNo.Common.Db;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    internal class CyDvUdbDatapathShape : CyDvUdbBoxBaseShape<NorleNo.Common.Db.DeviceDb.Arch.CyBox>
    {
        #region Population

        /// <summary>
        /// Fixes the resource kind to Datapath and passes the base's STR_FORMAT, so only the pin
        /// counts, the row flag and the bounds differ between instances.
        /// </summary>
        public CyDvUdbDatapathShape(int numInputs, int numOutputs, bool isTop, RectangleF bounds) 
            : base(numInputs, numOutputs, 
                CyDvResource.Datapath,
                isTop, true, bounds, 
                CyDvUdbBoxBaseShape<NorleNo.Common.Db.DeviceDb.Arch.CyBox>.STR_FORMAT)
        {
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Draws the base info first, then the schematic in the used or unused palette, so a
        /// datapath with no carrier is still drawn in full but with the unused style.
        /// </summary>
        protected override void DrawDetailed(PaintEventArgs e, CyStyle style)
        {
            this.DrawBasicInfoForDetailed(e, style);

            Pen p = this.IsUsed ? CyDvStyles.USED_DETAIL_STYLE.Outline : CyDvStyles.UNUSED_DETAIL_STYLE.Outline;
            Brush b = this.IsUsed ? CyDvStyles.USED_DETAIL_STYLE.Fill : CyDvStyles.UNUSED_DETAIL_STYLE.Fill;
            Font f1 = new Font(FontFamily.GenericSansSerif, 2, FontStyle.Regular);

            RectangleF r = this.RegularBounds;

            // One horizontal unit is the width per pin. For example, a width of 48 with 8 inputs
            // and 4 outputs gives a unit of 4, which puts left40 6 in from each side, left30 12
            // in, and the ALU's wide edge 8 in.
            float unit = r.Width / (NumInputs + NumOutputs);

            float left40 = r.Left + 1.5f * unit;
            float right40 = r.Right - 1.5f * unit;
            float left30 = r.Left + 3 * unit;
            float right30 = r.Right - 3 * unit;

            // The first 6 units at the near edge are kept free for the pin band drawn by
            // DrawWires. With r.Top = 0 and a bottom-row shape this gives: mux 6, mask 18, shift
            // 24, ALU 60 (notch 54, narrow edge 30), A0 78, A1 84, D0 96, D1 102, F0 114, F1 120.
            float muxTop = this.m_isTop ? r.Bottom - 6 - 6 : r.Top + 6;
            float maskTop = this.m_isTop ? muxTop - 12 : muxTop + 12;
            float shiftTop = this.m_isTop ? maskTop - 6 : maskTop + 6;
            // The top and bottom offsets differ (30 against 36, and 24 against 18 for A0) because
            // a rectangle's y is always its upper edge. A 6-high box stacked upward therefore
            // needs 6 more, and the ALU spans 30 in both orientations.
            float aluTop = this.m_isTop ? shiftTop - 30 : shiftTop + 36;
            float aluLeft = r.Left + 2 * unit;
            float aluRight = r.Right - 2 * unit;
            float aluThird = (aluRight - aluLeft) / 3;
            float aluNotch = this.m_isTop ? aluTop + 6 : aluTop - 6;
            float aluBottom = this.m_isTop ? shiftTop : shiftTop + 6;

            float topA0 = this.m_isTop ? aluTop - 24 : aluTop + 18;
            float topA1 = this.m_isTop ? topA0 - 6 : topA0 + 6;
            float topD0 = this.m_isTop ? topA1 - 12 : topA1 + 12;
            float topD1 = this.m_isTop ? topD0 - 6 : topD0 + 6;
            float topF0 = this.m_isTop ? topD1 - 12 : topD1 + 12;
            float topF1 = this.m_isTop ? topF0 - 6 : topF0 + 6;

            // The ALU outline runs along its wide edge at aluTop, with a notch 6 deep cut into the
            // middle third toward the shift block, then tapers to the narrower left30..right30
            // edge at aluBottom.
            PointF[] points = new PointF[8];
            points[0] = new PointF(aluLeft, aluTop);
            points[1] = new PointF(aluLeft + aluThird, aluTop);
            points[2] = new PointF(aluLeft + aluThird, aluNotch);
            points[3] = new PointF(aluLeft + 2 * aluThird, aluNotch);
            points[4] = new PointF(aluLeft + 2 * aluThird, aluTop);
            points[5] = new PointF(aluRight, aluTop);
            points[6] = new PointF(right30, aluBottom);
            points[7] = new PointF(left30, aluBottom);
            SizeF size = e.Graphics.MeasureString("ALU", f1);
            // The ALU label is centred horizontally on the wide edge and vertically between
            // shiftTop and aluTop.
            e.Graphics.DrawString("ALU", f1, b, (aluRight + aluLeft - size.Width) / 2, (shiftTop + aluTop - size.Height) / 2);
            e.Graphics.DrawPolygon(p, points);

            size = e.Graphics.MeasureString("Shift", f1);
            e.Graphics.DrawString("Shift", f1, b, (right30 + left30 - size.Width) / 2, shiftTop + (6 - size.Height) / 2);
            e.Graphics.DrawRectangle(p, left30, shiftTop, right30 - left30, 6);

            size = e.Graphics.MeasureString("Mask", f1);
            e.Graphics.DrawString("Mask", f1, b, (right30 + left30 - size.Width) / 2, maskTop + (6 - size.Height) / 2);
            e.Graphics.DrawRectangle(p, left30, maskTop, right30 - left30, 6);

            size = e.Graphics.MeasureString("A0", f1);
            e.Graphics.DrawString("A0", f1, b, (right40 + left40 - size.Width) / 2, topA0 + (6 - size.Height) / 2);
            e.Graphics.DrawRectangle(p, left40, topA0, right40 - left40, 6);

            size = e.Graphics.MeasureString("A1", f1);
            e.Graphics.DrawString("A1", f1, b, (right40 + left40 - size.Width) / 2, topA1 + (6 - size.Height) / 2);
            e.Graphics.DrawRectangle(p, left40, topA1, right40 - left40, 6);

            size = e.Graphics.MeasureString("D0", f1);
            e.Graphics.DrawString("D0", f1, b, (right40 + left40 - size.Width) / 2, topD0 + (6 - size.Height) / 2);
            e.Graphics.DrawRectangle(p, left40, topD0, right40 - left40, 6);

            size = e.Graphics.MeasureString("D1", f1);
            e.Graphics.DrawString("D1", f1, b, (right40 + left40 - size.Width) / 2, topD1 + (6 - size.Height) / 2);
            e.Graphics.DrawRectangle(p, left40, topD1, right40 - left40, 6);

            size = e.Graphics.MeasureString("F0", f1);
            e.Graphics.DrawString("F0", f1, b, (right40 + left40 - size.Width) / 2, topF0 + (6 - size.Height) / 2);
            e.Graphics.DrawRectangle(p, left40, topF0, right40 - left40, 6);

            size = e.Graphics.MeasureString("F1", f1);
            e.Graphics.DrawString("F1", f1, b, (right40 + left40 - size.Width) / 2, topF1 + (6 - size.Height) / 2);
            e.Graphics.DrawRectangle(p, left40, topF1, right40 - left40, 6);

            // A thin pen is used for internal connections. gap splits the register width into
            // twelve columns, and columns 2 to 10 carry the vertical links.
            Pen p2 = new Pen(p.Color, 0.4f);
            float gap = (right40 - left40) / 12;

            // g trims each segment by the 0.5 radius of the junction circles centred at row + 3,
            // so lines stop at the circle outlines. For a bottom row g is -0.5, so the D1-to-D0
            // link runs from topD1 + 2.5 to topD0 + 3.5.
            float g = this.m_isTop ? 0.5f : -0.5f;
            e.Graphics.DrawLine(p2, left40 + 2 * gap, topF1 + 3, left40 + 2 * gap, topA0 + 3 - g);

            e.Graphics.DrawLine(p2, left40 + 3 * gap, topF1 + 3, left40 + 3 * gap, topA1 + 3 - g);

            e.Graphics.DrawLine(p2, left40 + 4 * gap, topD1 + 3 + g, left40 + 4 * gap, topD0 + 3 - g);
            e.Graphics.DrawLine(p2, left40 + 4 * gap, topD0 + 3 + g, left40 + 4 * gap, topA1 + 3 - g);
            e.Graphics.DrawLine(p2, left40 + 4 * gap, topA1 + 3 + g, left40 + 4 * gap, topA0 + 3 - g);
            e.Graphics.DrawLine(p2, left40 + 4 * gap, topA0 + 3 + g, left40 + 4 * gap, aluTop);

            e.Graphics.DrawLine(p2, left40 + 5 * gap, topD1 + 3 + g, left40 + 5 * gap, topA1 + 3);

            e.Graphics.DrawLine(p2, left40 + 7 * gap, topD0 + 3 + g, left40 + 7 * gap, topA0 + 3);

            e.Graphics.DrawLine(p2, left40 + 8 * gap, topA1 + 3 + g, left40 + 8 * gap, aluTop);

            e.Graphics.DrawLine(p2, left40 + 9 * gap, topF0 + 3 + g, left40 + 9 * gap, topA0 + 3);

            e.Graphics.DrawLine(p2, left40 + 10 * gap, topF1 + 3 + g, left40 + 10 * gap, topA1 + 3);

            // Each bus mark is a short diagonal ±gap/3 across a link, placed 9 below a bottom-row
            // register or 3 above a top-row one, with an "8" drawn beside it at offset p3.
            float slashStart = (this.m_isTop ? -3 : 9) + gap / 3;
            float slashEnd = (this.m_isTop ? -3 : 9) - gap / 3;
            float p3 = this.m_isTop ? -3 : 9;
            Font f2 = new Font(FontFamily.GenericSansSerif, 1.5f, FontStyle.Regular);
            e.Graphics.DrawLine(p, left40 + 1.66f * gap, topD1 + slashStart, left40 + 2.33f * gap, topD1 + slashEnd);
            e.Graphics.DrawString("8", f2, b, left40 + 2.1f * gap, topD1 + p3);
            e.Graphics.DrawLine(p, left40 + 2.66f * gap, topD1 + slashStart, left40 + 3.33f * gap, topD1 + slashEnd);
            e.Graphics.DrawString("8", f2, b, left40 + 3.1f * gap, topD1 + p3);
            e.Graphics.DrawLine(p, left40 + 3.66f * gap, topA1 + slashStart, left40 + 4.33f * gap, topA1 + slashEnd);
            e.Graphics.DrawString("8", f2, b, left40 + 4.1f * gap, topA1 + p3);
            e.Graphics.DrawLine(p, left40 + 4.66f * gap, topA1 + slashStart, left40 + 5.33f * gap, topA1 + slashEnd);
            e.Graphics.DrawString("8", f2, b, left40 + 5.1f * gap, topA1 + p3);
            e.Graphics.DrawLine(p, left40 + 6.66f * gap, topA1 + slashStart, left40 + 7.33f * gap, topA1 + slashEnd);
            e.Graphics.DrawString("8", f2, b, left40 + 7.1f * gap, topA1 + p3);
            e.Graphics.DrawLine(p, left40 + 7.66f * gap, aluTop + slashStart, left40 + 8.33f * gap, aluTop + slashEnd);
            e.Graphics.DrawString("8", f2, b, left40 + 8.1f * gap, aluTop + p3);
            e.Graphics.DrawLine(p, left40 + 8.66f * gap, topD1 + slashStart, left40 + 9.33f * gap, topD1 + slashEnd);
            e.Graphics.DrawString("8", f2, b, left40 + 9.1f * gap, topD1 + p3);
            e.Graphics.DrawLine(p, left40 + 9.66f * gap, topD1 + slashStart, left40 + 10.33f * gap, topD1 + slashEnd);
            e.Graphics.DrawString("8", f2, b, left40 + 10.1f * gap, topD1 + p3);

            // The junction markers are 1-unit circles centred on the middle of each row (row top +
            // 3) at the link columns. Filled and outlined circles are chosen one by one per
            // junction.
            e.Graphics.FillEllipse(b, left40 + 2 * gap - 0.5f, topF1 + 3 - 0.5f, 1, 1);
            e.Graphics.FillEllipse(b, left40 + 2 * gap - 0.5f, topF0 + 3 - 0.5f, 1, 1);
            e.Graphics.DrawEllipse(p, left40 + 2 * gap - 0.5f, topA0 + 3 - 0.5f, 1, 1);
            e.Graphics.FillEllipse(b, left40 + 3 * gap - 0.5f, topF1 + 3 - 0.5f, 1, 1);
            e.Graphics.FillEllipse(b, left40 + 3 * gap - 0.5f, topF0 + 3 - 0.5f, 1, 1);
            e.Graphics.DrawEllipse(p, left40 + 3 * gap - 0.5f, topA1 + 3 - 0.5f, 1, 1);
            e.Graphics.DrawEllipse(p, left40 + 4 * gap - 0.5f, topD1 + 3 - 0.5f, 1, 1);
            e.Graphics.DrawEllipse(p, left40 + 4 * gap - 0.5f, topD0 + 3 - 0.5f, 1, 1);
            e.Graphics.DrawEllipse(p, left40 + 4 * gap - 0.5f, topA1 + 3 - 0.5f, 1, 1);
            e.Graphics.DrawEllipse(p, left40 + 4 * gap - 0.5f, topA0 + 3 - 0.5f, 1, 1);
            e.Graphics.DrawEllipse(p, left40 + 5 * gap - 0.5f, topD1 + 3 - 0.5f, 1, 1);
            e.Graphics.FillEllipse(b, left40 + 5 * gap - 0.5f, topA1 + 3 - 0.5f, 1, 1);
            e.Graphics.DrawEllipse(p, left40 + 7 * gap - 0.5f, topD0 + 3 - 0.5f, 1, 1);
            e.Graphics.FillEllipse(b, left40 + 7 * gap - 0.5f, topA0 + 3 - 0.5f, 1, 1);
            e.Graphics.DrawEllipse(p, left40 + 8 * gap - 0.5f, topA1 + 3 - 0.5f, 1, 1);
            e.Graphics.FillEllipse(b, left40 + 8 * gap - 0.5f, topA0 + 3 - 0.5f, 1, 1);
            e.Graphics.DrawEllipse(p, left40 + 9 * gap - 0.5f, topF0 + 3 - 0.5f, 1, 1);
            e.Graphics.FillEllipse(b, left40 + 9 * gap - 0.5f, topD0 + 3 - 0.5f, 1, 1);
            e.Graphics.FillEllipse(b, left40 + 9 * gap - 0.5f, topA0 + 3 - 0.5f, 1, 1);
            e.Graphics.DrawEllipse(p, left40 + 10 * gap - 0.5f, topF1 + 3 - 0.5f, 1, 1);
            e.Graphics.FillEllipse(b, left40 + 10 * gap - 0.5f, topD1 + 3 - 0.5f, 1, 1);
            e.Graphics.FillEllipse(b, left40 + 10 * gap - 0.5f, topA1 + 3 - 0.5f, 1, 1);

            // Uses the same band height as the status shape (one sixth of the height plus 1.2).
            // For r.Height = 60, height is 11.2, so fix is 26.56 and fix2 is about 25.87 from the
            // near edge.
            float height = r.Height / 6 + 1.2f;
            float fix = height * 2 + (height - 6) * 4 / 5;
            float fix2 = height * 2 + (height - 6) * 2 / 3;

            float top7 = this.m_isTop ? 
                r.Bottom - fix : 
                r.Top + fix;
            float top8 = this.m_isTop ? 
                r.Bottom - fix2 :
                r.Top + fix2;         

            int i;

            float fix7 = this.m_isTop ? -0.125f : 0.125f;
            float onain = left40 + 8 * gap;
            float convey = left40 + 10 * gap;
            // Draws two eight-wire buses with their strands 0.125 apart, stepping away from the
            // near edge. The top7 bus runs from column 8 to the right edge. The top8 bus runs from
            // column 10 to the right edge and drops to aluTop, and convey moves 0.125 left each
            // strand so the eight vertical legs do not overlap.
            for (i = 0; i < 8; i++)
            {
                e.Graphics.DrawLine(p, onain, top7, r.Right, top7);
                e.Graphics.DrawLine(p, convey, top8, r.Right, top8);
                e.Graphics.DrawLine(p, convey, top8, convey, aluTop);
                convey -= 0.125f;
                top7 += fix7;
                top8 += fix7;
            }

            // The mux row is split into equal halves, with the Input Mux label centred in the left
            // half and the Output Mux label centred in the right half.
            float width, width2;
            width = r.Width / 2;
            width2 = r.Width / 2;
            size = e.Graphics.MeasureString("Input Mux", f1);
            e.Graphics.DrawString("Input Mux", f1, b,
                (r.Left + r.Left + width - size.Width) / 2,
                (muxTop + muxTop + 6 - size.Height) / 2);
            e.Graphics.DrawRectangle(p, r.Left, muxTop, width, 6);
            size = e.Graphics.MeasureString("Output Mux", f1);
            e.Graphics.DrawString("Output Mux", f1, b,
                (r.Right + r.Left + width - size.Width) / 2,
                (muxTop + muxTop + 6 - size.Height) / 2);
            e.Graphics.DrawRectangle(p, r.Left + width, muxTop, width2, 6);

            // The 6-high pin band sits at the near edge: r.Bottom - 6 for a top-row shape and
            // r.Top for a bottom-row shape, directly outside muxTop.
            if (this.m_isTop)
            {
                this.DrawWires(e.Graphics, p, 
                    r.X, r.Bottom - 6, r.Width, 6);
            }
            else
            {
                this.DrawWires(e.Graphics, p, 
                    r.X, r.Top, r.Width, 6);
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Adds the name with ports and generics only when used, then the output count and names,
        /// the input count and names, and the clock, each on its own line.
        /// </summary>
        public override string GetProperties()
        {
            System.Text.StringBuilder props = new System.Text.StringBuilder();
            
            props.Append("Datapath: ");
            if (this.IsUsed)
            {
                props.Append("Name =").AppendLine(CyDvUtils.PrintPortAndGenerics(this.Carrier));
            }
            props.AppendLine();
            
            string outputs;
            string inputs;
            int numInputs;
            int numOutputs;
            this.GetSignals(out inputs, out outputs, out numInputs, out numOutputs);
            
            props.AppendFormat("Outputs: #{0}:{1}", numOutputs, outputs);
            props.AppendLine();
            
            props.AppendFormat("Inputs: #{0}:{1}", numInputs, inputs);
            props.AppendLine();
            
            props.Append("Clock: ").AppendLine(this.Clock);
            
            return props.ToString();
        }

        /// <summary>
        /// Returns the name of the clock signal of the carried datapath cell, or "-" when the shape
        /// is unused or the cell reports no clock.
        /// </summary>
        private string Clock
        {
            get
            {
                if (this.IsUsed)
                {
                    CyPkDatapathCell dcell = this.Carrier.CarriedAsCell as CyPkDatapathCell;

                    CyPolarity polarity;
                    CySignal clock = dcell.GetClock(out polarity);
                    if (clock != null)
                    {
                        return clock.Name.Value;
                    }
                }
                return "-";
            }
        }

        #endregion
    }
}
