/*
 * Draws a UDB status-cell shape in the device viewer, tracks which configuration its carrier is
 * in, and builds its property text. UpdateUsed sets Mode from the type of the carried cell or
 * block. DrawDetailed then stacks five bands of one height from the near edge: when unused it
 * outlines all five variants, and otherwise it draws only the band that matches Mode. Each band
 * helper first calls DrawDetailRect, which reserves a 6-unit label strip and shrinks y and height
 * by ref, so the helpers draw inside what remains. GetSignals sorts jacks into inputs and outputs
 * according to the resource Name, and Clock reads the clock from the carried status cell or from a
 * sync cell of the carried block.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    internal class CyDvUdbStatusShape : CyDvUdbBoxBaseShape<CyPkStatus>
    {
        #region Population

        /// <summary>
        /// Passes zero outputs to the base. Mode starts as UNUSED, so every variant is drawn until
        /// UpdateUsed sets a specific mode.
        /// </summary>
        public CyDvUdbStatusShape(int numInputs, bool isTop, RectangleF bounds)
            : base(numInputs, 0, CyDvResource.StatusCell, isTop, true, bounds, CyDvUdbBoxBaseShape<NorleNo.Common.Db.DeviceDb.Arch.CyBox>.STR_FORMAT)
        {
            this.Mode = OperatingMode.UNUSED;
        }

        #endregion
        
        #region Drawing

        /// <summary>
        /// Divisor of the shape height that gives each band its height. DrawDetailed stacks five
        /// bands of that size.
        /// </summary>
        public const int BLOCKS = 6;
        /// <summary>
        /// Vertical step between successive parallel-input wire rows, so the wire for each input is
        /// visibly separate.
        /// </summary>
        public const float PARALEL_IO_WIRE_SEP = 0.125f;

        /// <summary>
        /// UNUSED draws every band in outline with its label. Each other value selects the one band
        /// to draw.
        /// </summary>
        public enum OperatingMode
        {
            UNUSED,
            STATUS,
            STATUSI,
            SYNC,
            COUNT7,
            PARALLEL_IN          
        };

        private OperatingMode Mode { get; set; } 

        protected override void DrawDetailed(PaintEventArgs e, CyStyle style)
        {
            this.DrawBasicInfoForDetailed(e, style);

            RectangleF r = this.RegularBounds;
            Pen p = this.IsUsed ? CyDvStyles.USED_DETAIL_STYLE.Outline : CyDvStyles.UNUSED_DETAIL_STYLE.Outline;

            float top;

            // For r.Height = 60, blockheight is 11.2. A top-row shape starts at r.Bottom - 11.2
            // and direction is negative, so the bands climb upward. A bottom-row shape starts at
            // r.Top and moves down.
            float blockheight = r.Height / BLOCKS + 1.2f;
            top = this.m_isTop ?
                r.Bottom - blockheight :
                r.Top;
            float direction = this.m_isTop ? -blockheight : blockheight;

            // If normal mode or in status... then
            if (this.Mode == OperatingMode.UNUSED || this.Mode == OperatingMode.STATUS)
            {
                this.DrawStatus(e.Graphics, p, r.X, top, r.Width, blockheight);
            }
            top += direction;

            // If normal mode or in statusi... then
            if (this.Mode == OperatingMode.UNUSED || this.Mode == OperatingMode.STATUSI)
            {
                this.DrawStatusI(e.Graphics, p, r.X, top, r.Width, blockheight);
            }
            top += direction;    

            if (this.Mode == OperatingMode.UNUSED || this.Mode == OperatingMode.PARALLEL_IN)
            {
                this.DrawParallelIn(e.Graphics, p, r.X, top, r.Width, blockheight);
            }
            top += direction;


            if (this.Mode == OperatingMode.UNUSED || this.Mode == OperatingMode.SYNC)
            {
               this.DrawSync(e.Graphics, p, r.X, top, r.Width, blockheight);
            }
            top += direction;

            if (this.Mode == OperatingMode.UNUSED || this.Mode == OperatingMode.COUNT7)
            {
                this.DrawCount7(e.Graphics, p, r.X, top, r.Width, blockheight);
            }
        }

        private void DrawStatus(Graphics g, Pen pen, float x, float y, float width, float height)
        {
            // adjustheight is a fifth of the full band and is taken before DrawDetailRect shrinks
            // height, so it is computed from the band as passed in.
            float adjustheight = height / 5;

            this.DrawDetailRect(g, "Status:", x, width, ref y, ref height);

            // Bottom rectangle
            float nearlocation, wire;
            if (this.m_isTop)
            {
                // When in use, the wire length reaches from the box to AlignBounds.Bottom. When
                // unused, it is only adjustheight, so the stub stays inside the band.
                nearlocation = this.Mode == OperatingMode.UNUSED ? adjustheight : (this.AlignBounds.Bottom - ((y + height) - adjustheight));

                g.DrawRectangle(pen, x, y, width, height - adjustheight);                
                this.DrawWires(g, pen, x, y + height - adjustheight, width, nearlocation);

            }
            else
            {         
                // In a bottom-row shape the wires go toward the top edge, so the length is passed
                // as a negative value to DrawWires.
                wire = this.Mode == OperatingMode.UNUSED ? adjustheight : (y + adjustheight - this.AlignBounds.Top);

                g.DrawRectangle(pen, x, y + adjustheight, width, height - adjustheight);
                this.DrawWires(g, pen, x, y + adjustheight, width, -wire);
            }
        }

        private void DrawStatusI(Graphics g, Pen pen, float x, float y, float width, float height)
        {
            // narrowwidth is the width per input. The extra vertical line one narrowwidth in sets
            // the first input column apart from the rest of the box.
            float narrowwidth = this.RegularBounds.Width / this.NumInputs;
            float adjustheight = height / 5;

            this.DrawDetailRect(g, "StatusI:", x, width, ref y, ref height);
            float wire;

            //Bottom rectangle
            if (this.m_isTop)
            {
                float real = this.Mode == OperatingMode.UNUSED ? adjustheight : (this.AlignBounds.Bottom - ((y + height) - adjustheight));
                g.DrawRectangle(pen, x, y, width, height - adjustheight);                
                this.DrawWires(g, pen, x, y + height - adjustheight, width, real);              
                g.DrawLine(pen, x + narrowwidth, y, x + narrowwidth, y + height - adjustheight);
                           
            }
            else
            {
                wire = this.Mode == OperatingMode.UNUSED ? adjustheight : (y + adjustheight - this.AlignBounds.Top);
                g.DrawRectangle(pen, x, y + adjustheight, width, height - adjustheight);
                this.DrawWires(g, pen, x, y + adjustheight, width, -wire);
                g.DrawLine(pen, x + narrowwidth, y + adjustheight, x + narrowwidth, y + height);
            }
        }

        private void DrawParallelIn(Graphics g, Pen pen, float x, float y, float width, float height)
        {
            float narrowwidth = this.RegularBounds.Width / this.NumInputs;
            this.DrawDetailRect(g, "Parallel In:", x, width, ref y, ref height);
        
            // top1 and top2 are the first rows of two line sets placed toward the far side of the
            // band. A top-row shape uses h/5 and h/3 from y; a bottom-row shape uses 4h/5 and
            // 2h/3.
            float top1 = this.m_isTop ?
                y + height / 5 :
                y + height * 4 / 5;

            float top2 = this.m_isTop ?
                y + height / 3 :
                y + height * 2 / 3;

            float wire = this.m_isTop ? -PARALEL_IO_WIRE_SEP : PARALEL_IO_WIRE_SEP;

            float left;
            float top;

            left = this.RegularBounds.X + narrowwidth / 2;

            // When in use, the vertical input wires run to the aligned outer edge of the shape.
            // When unused, they stop at the band edge.
            if (this.m_isTop)
            {
                top = this.Mode == OperatingMode.UNUSED ? y + height : this.AlignBounds.Bottom;               
            }
            else
            {
                top = this.Mode == OperatingMode.UNUSED ? y : this.AlignBounds.Top;
            }

            // For each input, this draws a vertical wire at the column centre from the top2 row to
            // the edge, a full-width line at top1, and a short line from the left side to the
            // column at top2, then steps both rows by 0.125 toward the near edge.
            for (int i = 0; i < this.NumInputs; i++)
            {
                g.DrawLine(pen, left, top2, left, top);
                g.DrawLine(pen, x, top1, x + width, top1);
                g.DrawLine(pen, x, top2, left, top2);
                left += narrowwidth;
                top1 += wire;
                top2 += wire;
            }
        }

        private void DrawSync(Graphics g, Pen pen, float x, float y, float width, float height)
        {
            this.DrawDetailRect(g, "Sync:", x, width, ref y, ref height);

            float narrowwidth = this.RegularBounds.Width / this.NumInputs;

            // legnth is a third of what remains after a narrowwidth square, and top2 is the upper
            // edge of the row of sync squares.
            float legnth = (height - narrowwidth) / 3;
            float shortlength = narrowwidth / 4;
            float top1 = this.m_isTop ?
                y + 2 * legnth + narrowwidth / 2 :
                y + height - 2 * legnth - narrowwidth / 2;
            float top2 = this.m_isTop ?
                y + 2 * legnth :
                y + legnth;

            float left, left2, left3;
            float top3, top4, top5, top6;
            float top;

            left = x;
            left2 = x + narrowwidth / 2;
            left3 = x + width - narrowwidth  / 2;
            top3 = this.m_isTop ?
                top2 - shortlength : top2 + narrowwidth + shortlength;
            top4 = this.m_isTop ? 
                top2 : top2 + narrowwidth;
            top5 = this.m_isTop ?
                top2 + narrowwidth :
                top2;
            top6 = this.m_isTop ?
                top2 :
                top2 + narrowwidth;

            if (this.m_isTop)
            {
                top = this.Mode == OperatingMode.UNUSED ? y + height : this.AlignBounds.Bottom;                
            }
            else
            {
                top = this.Mode == OperatingMode.UNUSED ? y : this.AlignBounds.Top;
            }
            float leftover;

            for (int j = 0; j < (this.NumInputs); j++)
            {
                // The tap row is staggered by j % 4, so columns 0 to 3 sit 1 to 4 half-lengths
                // from the squares, and the pattern repeats every four inputs.
                leftover = this.m_isTop ? 
                    top2 - ((j % 4) + 1) * legnth / 2 :
                    top2 + narrowwidth + ((j % 4) + 1) * legnth / 2;

                //Draw the wire
                g.DrawLine(pen, left2, leftover, left2, top6);
                g.DrawLine(pen, left2, top5, left2, top);
                // Integer division with the zero outputs passed by the constructor gives half the
                // inputs: 8 inputs give columns 0 to 3, and 7 inputs give columns 0 to 2. Only
                // these columns get the horizontal tap and the arrow head.
                if (j < ((this.NumInputs + this.NumOutputs) / 2))
                {
                    g.DrawLine(pen, left2, leftover, left2 + width / 2, leftover);
                    g.DrawLine(pen, left2 - shortlength, top3, left2, top4);
                    g.DrawLine(pen, left2 + shortlength, top3, left2, top4);
                }

                //Draw the sync rectangle
                g.DrawRectangle(pen, left, top2, narrowwidth, narrowwidth);

                //Draw the line
                g.DrawLine(pen, left, top1 - shortlength, left + shortlength, top1);

                g.DrawLine(pen, left + shortlength, top1, left, top1+ shortlength);

                left += narrowwidth;
                left2 += narrowwidth;
            }
        }

        private void DrawCount7(Graphics g, Pen pen, float x, float y, float width, float height)
        {
            this.DrawDetailRect(g, "Count7:", x, width, ref y, ref height);

            float narrowwidth = this.RegularBounds.Width / this.NumInputs;
            // legnth is a signed step of height / (NumInputs + 4), negative for a bottom-row
            // shape. Each input's L-shaped wire starts one step further from the band edge than
            // the one before.
            float legnth = this.m_isTop ?
                height / (this.NumInputs + 4) :
                -height / (this.NumInputs + 4);
            float starty1 = this.m_isTop ?
                y + legnth :
                y + height + legnth;
            float startx1;
            float bottom;

            startx1 = this.RegularBounds.X + narrowwidth / 2;
            if (this.m_isTop)
            {
                bottom = this.Mode == OperatingMode.UNUSED ? y + height : this.AlignBounds.Bottom;                
            }
            else
            {
                bottom = this.Mode == OperatingMode.UNUSED ? y : this.AlignBounds.Top;
            }

            for(int i = 0; i < this.NumInputs; i++)
            {
                // The vertical leg runs to the outer edge, or to the band edge when unused, and
                // the horizontal leg runs to the right side of the band.
                g.DrawLine(pen, startx1, starty1, startx1, bottom);
                g.DrawLine(pen, startx1, starty1, x + width, starty1);
                startx1 += narrowwidth / 1;
                starty1 += legnth;
            }

        }

        /// <summary>
        /// The label and dashed outline appear only in UNUSED mode, but 6 units are always
        /// reserved. A top-row shape moves y down 6 so the label sits above the box. A bottom-row
        /// shape keeps y and puts the label in the last 6 units. Callers then use the updated y and
        /// height.
        /// </summary>
        private void DrawDetailRect(Graphics g, string text, float x, float width, ref float y, ref float height)
        {
            float start = this.m_isTop ? y : y + height - 6;
            if (this.Mode == OperatingMode.UNUSED)
            {
                g.DrawString(text, CyDvStyles.BLOCK_DETAIL_FONT, CyDvStyles.BLOCK_DETAIL_BRUSH, x, start);
            }

            if (this.m_isTop)
            {
                y = y + 6;
            }
            height = height - 6;

            if (this.Mode == OperatingMode.UNUSED)
            {
                g.DrawRectangle(CyDvStyles.BLOCK_DETAIL_PEN, x, y, width, height);
            }
        }

        #endregion

        #region update

        /// <summary>
        /// Calls the base first so that IsUsed reflects the new carrier. A used carrier defaults to
        /// STATUS. Parallel-in, StatusI and Count7 cells and sync blocks switch Mode, and any other
        /// carried object stays STATUS.
        /// </summary>
        public override void UpdateUsed(CyPkStatus dvCarrier, ref SortedDictionary<string, CyNetInfo> nets)
        {
            base.UpdateUsed(dvCarrier, ref nets);

            if (this.IsUsed)
            {
                this.Mode = OperatingMode.STATUS;

                if (dvCarrier.IsCarryingCell)
                {
                    if (dvCarrier.CarriedAsCell is CyPkStatusPICell)
                    {
                        this.Mode = OperatingMode.PARALLEL_IN;
                    }
                    else if (dvCarrier.CarriedAsCell is CyPkStatusICell)
                    {
                        this.Mode = OperatingMode.STATUSI;
                    }
                    else if (dvCarrier.CarriedAsCell is CyPkStatusCount7Cell)
                    {
                        this.Mode = OperatingMode.COUNT7;
                    }
                }
                else if (dvCarrier.IsCarryingBlock)
                {
                    if(dvCarrier.CarriedAsBlock is CyPkSyncBlock)
                    {
                        this.Mode = OperatingMode.SYNC;
                    }
                }                
            }
            else
            {
                this.Mode = OperatingMode.UNUSED;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// A sync block prints its name and its ports and generics on separate lines. A plain
        /// status cell omits the outputs line, and a parallel-in cell omits the clock line.
        /// </summary>
        public override string GetProperties()
        {

            System.Text.StringBuilder props = new System.Text.StringBuilder();
            if (this.Name != CyDvResource.StatusSyncBlock)
            {
                props.AppendLine(string.Format("{0}: Name ={1}", this.Name, CyDvUtils.PrintPortAndGenerics(this.Carrier)));
            }
            else
            {
                props.AppendLine(string.Format("{0}: ", this.Name));
                props.AppendLine(CyDvUtils.PrintPortAndGenerics(this.Carrier));
            }
            props.AppendLine();

            string inputs;
            string outputs;
            int numInputs;
            int numOutputs;

            this.GetSignals(out inputs, out outputs, out numInputs, out numOutputs);
            props.AppendFormat("Inputs: #{0}:{1}", numInputs, inputs);
            props.AppendLine();
            if (this.Name != CyDvResource.StatusCell)
            {
                props.AppendFormat("Outputs: #{0}:{1}", numOutputs, outputs);
                props.AppendLine();
            }

            if (this.Name != CyDvResource.StatusParInCell)
            {
                props.AppendLine("Clock: " + this.Clock);
            }

            return props.ToString();
        }

        /// <summary>
        /// Skips jacks with no signal. Bidirectional jacks are classified by resource Name. For
        /// StatusI, the jacks with an index below OwnedJackCount - 1 are inputs and the rest are
        /// outputs: with 8 jacks, indices 0 to 6 are inputs and 7 is an output. Jacks that are
        /// neither input/output nor input are not listed.
        /// </summary>
        protected override void GetSignals(out CyVector<string> outputs, out CyVector<string> inputs)
        {
            outputs = new CyVector<string>();
            inputs = new CyVector<string>();
            int numBidirects = this.Carrier.OwnedJackCount - 1;

            foreach (CyJack joj in this.Carrier)
            {
                if (joj.Signal != null)
                {
                    if (joj.IsInputOutput)
                    {
                        if (this.Name == CyDvResource.StatusCell ||
                            this.Name == CyDvResource.StatusCount7Cell ||
                            this.Name == CyDvResource.StatusParInCell)
                        {
                            inputs.Add(joj.Signal.Name.ToString());
                        }
                        else if (this.Name == CyDvResource.StatusICell)
                        {
                            if (joj.JackIdx < numBidirects)
                            {
                                inputs.Add(joj.Signal.Name.ToString());
                            }
                            else
                            {
                                outputs.Add(joj.Signal.Name.ToString());
                            }
                        }
                        else if (this.Name == CyDvResource.StatusSyncBlock)
                        {
                            outputs.Add(joj.Signal.Name.ToString());
                        }
                    }
                    else if (joj.IsInput)
                    {
                        inputs.Add(joj.Signal.Name.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// STATUS and STATUSI read the clock of the carried status cell. SYNC returns the first
        /// sync cell in the carried block that has a clock. Every other mode, and a missing clock,
        /// gives "-".
        /// </summary>
        private string Clock
        {
            get
            {
                switch (this.Mode)
                {
                    case OperatingMode.STATUS:
                    case OperatingMode.STATUSI:
                        CyPkStatusCell scell = this.Carrier.Carrying as CyPkStatusCell;
                        if (scell != null)
                        {
                            CyPolarity polarity;
                            CySignal clock = scell.GetClock(out polarity);
                            if (clock != null)
                            {
                                return clock.Name.Value;
                            }
                        }
                        break;
                    case OperatingMode.SYNC:
                        CyPkSyncBlock sync = this.Carrier.Carrying as CyPkSyncBlock;
                        foreach (CyLogObject olo in sync)
                        {
                            CyPkSyncCell scell2 = olo as CyPkSyncCell;
                            if (scell2 != null)
                            {
                                CyPolarity polarity;
                                CySignal clock = scell2.GetClock(out polarity);
                                if (clock != null)
                                {
                                    return clock.Name.Value;
                                }
                            }
                        }
                        break;
                }
                return "-";
            }
        }

        #endregion

    }
}
