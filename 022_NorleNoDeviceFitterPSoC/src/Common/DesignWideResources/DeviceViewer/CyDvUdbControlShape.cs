using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    /// <summary>
    /// This class draws the outer boundary for udb control in device viewer. 
    /// </summary>
    internal class CyDvUdbControlShape : CyDvUdbBoxBaseShape<CyPkControl>
    {
        #region Properties
        #region OperatingMode

        /// <summary>
        /// The different modes of the control.
        /// </summary>
        public enum OperatingMode
        {
            UNUSED      = 0x0,
            CONTROL     = 0x1,
            COUNT7      = 0x2,
            PARALLEL_OUT = 0x3,
        }

        /// <summary>
        /// Gets or sets the operating mode of the control block.
        /// </summary>
        private OperatingMode Mode { get; set; }
        #endregion // Mode
        #endregion // Properties

        #region Constructors
        /// <summary>
        /// Constructs the UDB control shape instance.
        /// </summary>
        /// <param name="numOutputs">The total number of outputs.</param>
        /// <param name="isTop">Indicates if this control is a top or bottom control.</param>
        /// <param name="bounds">The bounds for this shape</param>
        public CyDvUdbControlShape(int numOutputs, bool isTop, RectangleF bounds)
            : base(0, numOutputs, CyDvResource.Control, isTop, true, bounds, STR_FORMAT)
        {
            Mode = OperatingMode.UNUSED;
        }
        #endregion

        #region Drawing


        /// <summary>
        /// Override that draws the detailed view for the udb control block.
        /// </summary>
        /// <param name="e">The graphics object to draw on.</param>
        /// <param name="style">The style to draw in.</param>
        protected override void DrawDetailed(PaintEventArgs e, CyStyle style)
        {
            DrawBasicInfoForDetailed(e, style);
            // draw the detailed description for each block when zoomed in
            RectangleF detailArea = RegularBounds;
            // The pen follows whether the block is used, so an unused block's detail is drawn in
            // the unused outline style.
            Pen pen = IsUsed ? CyDvStyles.USED_DETAIL_STYLE.Outline : CyDvStyles.UNUSED_DETAIL_STYLE.Outline;

            float x = detailArea.X + 1.2f;
            // Each of the three sub-blocks gets a sixth of the height plus a small margin, and
            // consecutive blocks are two block heights apart, leaving a gap between them.
            float blockHeight = detailArea.Height / 6 + 1.2f;
            // A top control stacks its blocks upward from the bottom edge, while a bottom control
            // stacks them downward from the top edge.
            float y = m_isTop ? (detailArea.Bottom - blockHeight) : detailArea.Top;
            float yInc = m_isTop ? 2 * -blockHeight : 2 * blockHeight;

            // When the control is unused all three modes are drawn as a legend; once a mode is
            // set, only that block is drawn, but its slot keeps the same position.
            if (Mode == OperatingMode.UNUSED || Mode == OperatingMode.CONTROL)
            {
                DrawControl(e.Graphics, pen, x, y, detailArea.Width, blockHeight);
            }
            // The offset advances even when the block above was skipped, so every mode always
            // lands in the same slot.
            y += yInc;

            if (Mode == OperatingMode.UNUSED || Mode == OperatingMode.PARALLEL_OUT)
            {
                DrawParallelOut(e.Graphics, pen, x, y, detailArea.Width, blockHeight);
            }
            y += yInc;

            if (Mode == OperatingMode.UNUSED || Mode == OperatingMode.COUNT7)
            {
                DrawCount7(e.Graphics, pen, x, y, detailArea.Width, blockHeight);
            }
        }

        /// <summary>
        /// Draws the control block.
        /// </summary>
        /// <param name="g">The graphics object to draw to.</param>
        /// <param name="pen">The pen to draw with.</param>
        /// <param name="x">The x coorindate to draw at.</param>
        /// <param name="y">The y corrdiante to draw at.</param>
        /// <param name="width">The width of the block to draw.</param>
        /// <param name="height">The height of the block to draw.</param>
        private void DrawControl(Graphics g, Pen pen, float x, float y, float width, float height)
        {
            // Taken before DrawDetailRect shrinks the height, so the wire stub is a fifth of the
            // full slot height, not of the shrunk box.
            float inputHeight = height / 5;
            DrawDetailRect(g, "Control:", x, width, ref y, ref height);
            if (m_isTop)
            {

                // A used top control runs its output wires down to the bottom of the aligned
                // bounds so they meet the routing below; an unused one only shows a short stub.
                float outputHeight = Mode == OperatingMode.UNUSED ? inputHeight : AlignBounds.Bottom - (y + height - inputHeight);
                g.DrawRectangle(pen, x, y, width, height - inputHeight);// input rect
                DrawWires(g, pen, x, y + height - inputHeight, width, outputHeight);  // ouput wires
            }
            else
            {
                // For a bottom control the wires run upward, so this length is measured to the top
                // of the aligned bounds and passed to DrawWires as a negative height.
                float outputHeight = Mode == OperatingMode.UNUSED ? inputHeight : y + inputHeight - AlignBounds.Top;
                g.DrawRectangle(pen, x, y + inputHeight, width, height - inputHeight);  // output rect
                DrawWires(g, pen, x, y + inputHeight, width, -outputHeight); // input wire
            }
        }

        /// <summary>
        /// Draws the parallel out block.
        /// </summary>
        /// <param name="g">The graphics to draw to.</param>
        /// <param name="pen">The pen used to draw.</param>
        /// <param name="x">The x coordiante to draw at.</param>
        /// <param name="y">The ycorridnate to draw at.</param>
        /// <param name="width">The width to draw at.</param>
        /// <param name="height">The height to draw at.</param>
        private void DrawParallelOut(Graphics g, Pen pen, float x, float y, float width, float height)
        {
            DrawDetailRect(g, "Parallel Out:", x, width, ref y, ref height);
            // Inputs start near the label edge of the box and step 0.125 per output away from it,
            // so each horizontal input line sits at its own height and the lines do not overlap.
            float inputY = m_isTop ? y + height / 5 : y + height * 4 / 5;
            float inputInc = 0.125f * (m_isTop ? -1 : 1);

            // Outputs are spaced evenly across the full width and centred in their slots; with 8
            // outputs over a width of 80, the step is 10 and the first output sits at X+5.
            // NumOutputs must be nonzero.
            float step = RegularBounds.Width / NumOutputs;
            float outputX = RegularBounds.X + step / 2;
            float outputEndY;
            if (m_isTop)
            {
                // A used block carries its outputs to the edge of the aligned bounds, while an
                // unused block stops them at the edge of its own detail box.
                outputEndY = Mode == OperatingMode.UNUSED ? (y + height) : AlignBounds.Bottom;
            }
            else
            {
                outputEndY = Mode == OperatingMode.UNUSED ? y : AlignBounds.Top;
            }
            for (int i = 0; i < NumOutputs; ++i)
            {
                g.DrawLines(pen, new PointF[]{
                        new PointF(x, inputY),
                        new PointF(outputX, inputY),
                        new PointF(outputX, outputEndY),
                        });
                outputX += step;
                inputY += inputInc;
            }
        }

        /// <summary>
        /// Draws the count 7 box.
        /// </summary>
        /// <param name="g">The graphics to draw to.</param>
        /// <param name="pen">The pen to draw with.</param>
        /// <param name="x">The x coordinate to draw at.</param>
        /// <param name="y">The y coordinate to draw at.</param>
        /// <param name="width">The width to draw with.</param>
        /// <param name="height">The height to draw with.</param>
        private void DrawCount7(Graphics g, Pen pen, float x, float y, float width, float height)
        {
            float inputHeight = height / 5;
            DrawDetailRect(g, "Count7:", x, width, ref y, ref height);
            if (m_isTop)
            {

                float outHeight = Mode == OperatingMode.UNUSED ? (inputHeight) : AlignBounds.Bottom - (y + height - inputHeight);
                g.DrawRectangle(pen, x, y, width, height - inputHeight);// input rect
                DrawWires(g, pen, x, y + height - inputHeight, width, outHeight);  // ouput wires
            }
            else
            {
                float outHeight = Mode == OperatingMode.UNUSED ? (inputHeight) : y + (inputHeight) - AlignBounds.Top;
                g.DrawRectangle(pen, x, y + inputHeight, width, height - inputHeight); // output rect
                DrawWires(g, pen, x, y + inputHeight, width, -outHeight); // input wire
            }
        }

        /// <summary>
        /// Draws the detail box around a detailed block.
        /// </summary>
        /// <param name="g">The graphics object to draw to.</param>
        /// <param name="text">The text to draw.</param>
        /// <param name="x">The x coordiante to draw at.</param>
        /// <param name="width">The width of the block.</param>
        /// <param name="y">The y coordinate. This gets set to the shrunk y</param>
        /// <param name="height">The height of the block. This gets set to the shrunk height.</param>
        private void DrawDetailRect(Graphics g, string text, float x, float width, ref float y, ref float height)
        {
            // The label reserves 6 units, at the top of the slot for a top control and at the
            // bottom for a bottom control. That is why y moves only for the top case, while height
            // always shrinks by 6.
            float textOffset = m_isTop ? y : y + height - 6;
            // The label and the outline box appear only in the unused legend view. A used block
            // shows only its wiring.
            if(Mode == OperatingMode.UNUSED)
                g.DrawString(text, CyDvStyles.BLOCK_DETAIL_FONT, CyDvStyles.BLOCK_DETAIL_BRUSH, x, textOffset);
            if (m_isTop)
                y += 6;

            height -= 6;
            if (Mode == OperatingMode.UNUSED)
                g.DrawRectangle(CyDvStyles.BLOCK_DETAIL_PEN, x, y, width, height);
        }
        #endregion

        #region GlobalResource specific overrides.

        /// <summary>
        /// Updates the shape based off of which signals are used. 
        /// </summary>
        /// <param name="dvCarrier">The devie viewer carrier object.</param>
        public override void UpdateUsed(CyPkControl dvCarrier, ref SortedDictionary<string, CyNetInfo> nets)
        {
            // The base call sets IsUsed, and the mode below depends on it.
            base.UpdateUsed(dvCarrier, ref nets);


            // A used cell is Count7 or parallel-out if its carried cell has that type; any other
            // used cell is treated as a plain control.
            if (IsUsed)
            {
                // get the cell.
                if (dvCarrier.CarriedAsCell as CyPkCount7Cell != null)
                {
                    Mode = OperatingMode.COUNT7;
                    return;
                }
                else if (dvCarrier.CarriedAsCell as CyPkControlPOCell != null)
                {
                    Mode = OperatingMode.PARALLEL_OUT;
                    return;
                }
                else
                {
                    Mode = OperatingMode.CONTROL;
                    return;
                }
            }
            Mode = OperatingMode.UNUSED;
        }


        #endregion

        #region GetProperties

        /// <summary>
        /// Gets the format properties to display in a tool tip.
        /// </summary>
        /// <returns>The properties to display.</returns>
        public override string GetProperties()
        {
            StringBuilder builder = new StringBuilder();

            // instance name
            builder.AppendLine(string.Format("{0}: Name ={1}", Name, CyDvUtils.PrintPortAndGenerics(Carrier)));
            builder.AppendLine();

            // primitive information     
            string signalList, displaySignalList;
            int inputCount, outputCount;
            GetSignals(out signalList, out displaySignalList, out inputCount, out outputCount);
            builder.AppendFormat("Outputs: #{0}:{1}", outputCount, displaySignalList);
            builder.AppendLine();

            // add mapping information
            if (Mode == OperatingMode.COUNT7)
            {
                CyPkCount7Cell cell = Carrier.CarriedAsCell as CyPkCount7Cell;
                string clock = "-", reset = "-", 
                    load = "-", enable = "-";
                if(cell != null)
                {
                    clock = GetGlockSignalName(cell);
                    reset = GetResetSignalName(cell);
                    load = GetLoadSignalName(cell);
                    enable = GetEnableSignalName(cell);
                }            


                builder.Append("Clock: ").AppendLine(clock);
                builder.Append("Reset: ").AppendLine(reset);
                builder.Append("Load: ").AppendLine(load);
                builder.Append("Enable: ").AppendLine(enable);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Gets the clock signal name for the cell.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <returns>The name of the clock signal.</returns>
        private static string GetGlockSignalName(CyPkCount7Cell cell)
        {
            CyPolarity polarity;
            CySignal signal = cell.GetClock(out polarity);
            if (signal == null)
                return "-";

            return signal.Name.Value;
        }

        /// <summary>
        /// Gets the reset signal name for the cell.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <returns>The name of the reset signal.</returns>
        private static string GetResetSignalName(CyPkCount7Cell cell)
        {
            CyPolarity polarity;
            CySignal signal = cell.GetReset(out polarity);
            if (signal == null)
                return "-";
            return signal.Name.Value;
        }

        /// <summary>
        /// Gets the load signal name for the cell.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <returns>The name of the load signal.</returns>
        private static string GetLoadSignalName(CyPkCount7Cell cell)
        {
            if (cell.Load == null)
                return "-";
            return cell.Load.Name.Value;
        }

        /// <summary>
        /// Gets the enable signal name for the cell.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <returns>The name of the enable signal.</returns>
        private static string GetEnableSignalName(CyPkCount7Cell cell)
        {
            CySignal signal = cell.Enable;
            if (signal == null)
                return "-";
            return signal.Name.Value;
        }
        #endregion
    }
}
