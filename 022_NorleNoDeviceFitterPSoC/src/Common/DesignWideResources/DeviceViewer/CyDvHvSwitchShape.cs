/*
 * Draws an HV switch block in the device viewer as two switch boxes, left and right, laid over one
 * grid of 32 vertical and 96 horizontal wires, plus the dots for the segmentation switches that
 * split the channels at this block. The base constructor builds the crosspoint dots, and this
 * constructor then adds the wires and segmentation dots. UpdateUsed later attaches both boxes and
 * the V and H channel data and recolors everything. Wires and dots are found only by their
 * position in arrays, so UpdateUsedSwitches, ToggleSelection and GetRow must walk the channels in
 * the same order the dots were created.
 */
using System.Collections.Generic;
using System.Drawing;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;



using CySwitchBox = NorleNo.Common.Db.DeviceDb.Arch.CySwitchBox;
using CySwitchPattern = NorleNo.Common.Db.DeviceDb.Arch.CySwitchPattern;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;

using System.Windows.Forms;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    internal class CyDvHvSwitchShape : CyDvSwitchboxBaseShape
    {
        #region Constructors

        /// <summary>
        /// Left switch box, box 0 in ContainedSwitchBoxes; its signal key i maps straight to
        /// m_wires[i]. It is null until UpdateUsed runs.
        /// </summary>
        public CyPkHVSwitch HvLeft { get; private set; }

        /// <summary>
        /// Right switch box, box 1; its signal key i maps to m_wires[i + 112].
        /// </summary>
        public CyPkHVSwitch HvRight { get; private set; }

        /// <summary>
        /// Vertical channel whose Switches rows are picked through GetRow; the update and selection
        /// code checks it for null.
        /// </summary>
        public CyPkBus VChan { get; private set; }

        /// <summary>
        /// Horizontal channel; each of its Switches arrays is indexed by m_col. It is read in
        /// UpdateUsedSwitches and ToggleSelection, so UpdateUsed must set it first.
        /// </summary>
        public CyPkBus HChan { get; private set; }


        /// <summary>
        /// + binds tighter than &amp;, so the letter follows the parity of row + col: (2,3) sums to
        /// 5, which is odd, giving "HV A (2,3)"; (2,2) gives "HV B (2,2)".
        /// </summary>
        static string GetName(int row, int col) {

            string chrs;
            if ((row + col & 1) == 0)
                chrs = "B";
            else
                chrs = "A";
            return string.Format("HV {0} ({1},{2})", chrs, row, col);
        }

        /// <summary>
        /// The index k of each box is used as an offset: k * 112 for wires and k * NJackCount *
        /// MJackCount for crosspoint keys.
        /// </summary>
        protected override IList<CySwitchBox> ContainedSwitchBoxes { get { return new CySwitchBox[] { this.HvLeft, this.HvRight }; } }


        /// <summary>
        /// The base builds the crosspoint dots before these fields are set; the DSI flags must be
        /// stored before CreateSegmentationSwitches reads them.
        /// </summary>
        public CyDvHvSwitchShape(IList<CySwitchPattern> switchPatterns, int row, int col,
            bool isDsi,  bool usesTopDsi, RectangleF bounds)
            : base(32, 96, switchPatterns, GetName(row, col), bounds) 
        {
            m_row = row;
            m_col = col;
            m_isDsi = isDsi;
            m_usesTopDsi = usesTopDsi;

            CreateWires();
            CreateSegmentationSwitches();
        }

        private void CreateWires() 
        {
            // 224 slots: 0..111 belong to the left box (16 vertical, then 96 left-half horizontal)
            // and 112..223 to the right box (16 vertical, then 96 right-half horizontal), so a
            // box's signal key is also the offset inside its half.
            m_wires = new CyVirtualShape[MJackCount + NJackCount + NJackCount]; 
            float posX = WireStartX;
            float posY = WireStartY;
 
            // Columns 0..15 fill slots 0..15; columns 16..31 go to slot 96 + j, that is 112..127,
            // which is the start of the right half.
            for (int j = 0; j < MJackCount; ++j)
            {
                CyStyle style = CyDvStyles.UNUSED_ROUTE_STYLE;
                CyVirtualShape shape = new CyVirtualPolyLineShape(style, 
                    new PointF[] { new PointF(posX, RegularBounds.Top), new PointF(posX, RegularBounds.Bottom) });
                if (j < MJackCount / 2)
                    m_wires[j] = shape;
                else
                    m_wires[NJackCount + j] = shape;

                posX += 3.0f;
            }

            // Each horizontal row is split at the centre into a left piece at slot 16 + j and a
            // right piece at slot 128 + j, one piece for each box.
            float middle = RegularBounds.Left + RegularBounds.Width / 2f;
            for (int j = 0; j < NJackCount; ++j) {
                m_wires[MJackCount/2 + j] = new CyVirtualPolyLineShape(CyDvStyles.UNUSED_ROUTE_STYLE, 
                        new PointF[] { new PointF(RegularBounds.Left, posY), new PointF(middle, posY) });

                m_wires[MJackCount + NJackCount + j] = new CyVirtualPolyLineShape(CyDvStyles.UNUSED_ROUTE_STYLE,
                        new PointF[] { new PointF(middle, posY), new PointF(RegularBounds.Right, posY) });

                posY += 3.0f;
            }
        }

        /// <summary>
        /// Dots are added in a fixed order: the vertical-channel dots first, then 96
        /// horizontal-channel dots down the centre line. Other methods reach them only by this
        /// order.
        /// </summary>
        private void CreateSegmentationSwitches()
        {
            m_segmentationSwitches = new List<CyVirtualShape>();

            float posX = WireStartX, posY;
            CyVirtualShape shape;
            for (int j = 0; j < MJackCount; ++j, posX += 3.0f)
            {
                // Columns alternate in blocks of eight: 0-7 top, 8-15 bottom, 16-23 top, 24-31
                // bottom. A DSI block in row 0 keeps only the bottom dots and other rows keep only
                // the top ones, so a DSI block gets 16 vertical dots instead of 32.
                if ((j / 8) % 2 != 0)
                    posY = RegularBounds.Bottom;
                else
                    posY = RegularBounds.Top;

                // if is DSI then only draw top or bottom switch (opposite of HV)
                if (m_isDsi && ((m_row == 0) != (CyBasic.CompareFloats(posY, RegularBounds.Bottom) == 0)))
                    continue;

                shape = new CyVirtualEllipseShape(CyDvStyles.UNUSED_ROUTE_STYLE, true, 
                    new RectangleF(posX-0.75f, posY-0.75f, 1.5f, 1.5f));
                m_segmentationSwitches.Add(shape);
            }

            // Same centre as the split point of the horizontal wires in CreateWires.
            posX = (RegularBounds.Left + RegularBounds.Right) / 2.0f;
            posY = WireStartY;
            for (int j = 0; j < NJackCount; ++j)
            {
                shape = new CyVirtualEllipseShape(CyDvStyles.UNUSED_ROUTE_STYLE, true, 
                    new RectangleF(posX-0.75f, posY-0.75f, 1.5f, 1.5f));
                m_segmentationSwitches.Add(shape);
                posY += 3.0f;
            }
        }

        #endregion

        #region Drawing

        /// <summary>
        /// The base draws the box, crosspoints and wires; segmentation dots go on top, using the
        /// same three-way visibility test.
        /// </summary>
        public override void pvt_Draw(PaintEventArgs e, CyStyle style)
        {
            base.pvt_Draw(e, style);

            CyDvSettings settings = CyApp.AquireSettings<CyDvSettings>();
            bool displayAllWires = settings.WireDisplayLevel == CyDvSettings.WireDetailLevel.ALL_WIRES;
            bool displayUsedWires = settings.WireDisplayLevel == CyDvSettings.WireDetailLevel.USED_WIRES;
            float zoomLevel = CyDvUtils.GetZoomLevel(this, e);

            foreach (var shape in m_segmentationSwitches)
            {
                // && binds tighter than ||: draw everything at ALL_WIRES, anything not in the
                // unused style at USED_WIRES, and at any level a dot carrying a highlight style.
                if(displayAllWires || displayUsedWires && shape.Style != CyDvStyles.UNUSED_ROUTE_STYLE ||
                    shape.Style != CyDvStyles.UNUSED_ROUTE_STYLE && shape.Style != CyDvStyles.USED_ROUTE_STYLE)
                    shape.Draw(e, zoomLevel);
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// Both boxes and channels must be stored before the base call, because the base runs
        /// UpdateUsedWires and UpdateUsedSwitches, which read them. The left box is the one passed
        /// to the base.
        /// </summary>
        public void UpdateUsed(CyPkHVSwitch dvCarrierL, CyPkHVSwitch dvCarrierR, 
            CyPkBus vChannel, CyPkBus hChannel, ref SortedDictionary<string, CyNetInfo> nets)
        {
            HChan = hChannel;
            VChan = vChannel;

            HvLeft = dvCarrierL;
            HvRight = dvCarrierR;

            base.UpdateUsed(dvCarrierL, ref nets);
        }

        /// <summary>
        /// Example: a right-box signal on key 20, a horizontal jack, lights slot 20 + 112 = 132,
        /// the right piece of horizontal row 4. Returns true if either box carries any signal.
        /// </summary>
        protected override bool UpdateUsedWires()
        {
            List<CyVirtualShape> used = new List<CyVirtualShape>();
            List<CyVirtualShape> unused = new List<CyVirtualShape>();
            int numSigs = m_wires.Length / 2;


            CyDictionary<int, CySignal> leftWireLookUp = HvLeft.GetSignalList();
            CyDictionary<int, CySignal> rightWireLookUp = HvRight.GetSignalList();

            for (int i = 0; i < numSigs; ++i)
            {
                if (leftWireLookUp.ContainsKey(i))
                    used.Add(m_wires[i]);
                else
                    unused.Add(m_wires[i]);

                if (rightWireLookUp.ContainsKey(i))
                    used.Add(m_wires[i + numSigs]);
                else
                    unused.Add(m_wires[i + numSigs]);
            }
            CyDvStyles.SetObjectStyle(CyDvStyles.UNUSED_ROUTE_STYLE, unused);
            CyDvStyles.SetObjectStyle(CyDvStyles.USED_ROUTE_STYLE, used);
            return used.Count > 0;
        }

        /// <summary>
        /// A segmentation switch counts as used when its pattern marks point (0,0) or (1,1).
        /// </summary>
        protected override void UpdateUsedSwitches()
        {
            base.UpdateUsedSwitches();

            List<CyVirtualShape> used = new List<CyVirtualShape>();
            List<CyVirtualShape> unused = new List<CyVirtualShape>();

            // c walks m_segmentationSwitches in creation order: first the vertical entries GetRow
            // does not skip, then one entry per HChan.Switches array.
            int c = 0;
            if (VChan != null)
            {
                for (int n = 0; n < VChan.Switches.Length; ++n)
                {
                    int m;
                    if (!GetRow(n, out m))
                    {
                        CyPkSegmentationSwitch carrier = VChan.Switches[n][m];
                        CyVirtualShape shape = m_segmentationSwitches[c++];
                        if (carrier.SwitchPattern.IsMarked(0, 0) || carrier.SwitchPattern.IsMarked(1, 1))
                            used.Add(shape);
                        else
                            unused.Add(shape);
                    }    
                }
            }
            // Each horizontal array contributes its entry at this block's column.
            foreach (var arr in HChan.Switches)
            {
                CyPkSegmentationSwitch carrier = arr[m_col];
                CyVirtualShape shape = m_segmentationSwitches[c++];
                if (carrier.SwitchPattern.IsMarked(0, 0) || carrier.SwitchPattern.IsMarked(1, 1))
                    used.Add(shape);
                else
                    unused.Add(shape);
            }
            CyDvStyles.SetObjectStyle(CyDvStyles.UNUSED_ROUTE_STYLE, unused);
            CyDvStyles.SetObjectStyle(CyDvStyles.USED_ROUTE_STYLE, used);
        }

        #endregion

        #region Net Photo

        /// <summary>
        /// Selecting applies each net's style, and deselecting restores the used style. Wires and
        /// crosspoints are matched by signal name in both boxes; a segmentation dot is recolored
        /// only when it is marked and one of its signals matches.
        /// </summary>
        public override void ToggleSelection(IEnumerable<CyPair<CyNetInfo, CyStyle>> nets, bool select)
        {
            int switchCount = 0;
            int numSigs = m_wires.Length / 2;
            foreach (CyPair<CyNetInfo, CyStyle> pair in nets)
            {
                IList<CySwitchBox> boxes = ContainedSwitchBoxes;
                CySwitchBox carrier;
                CyDictionary<int, CySignal> signals;
                for (int k = 0; k < boxes.Count; k++)
                {
                    carrier = boxes[k];
                    signals = carrier.GetSignalList();
                    foreach (var kvp in signals)
                    {
                        if (kvp.Value.Name.Value == pair.First.Name)
                        {
                            int i = kvp.Key;
                            // Slot k * 112 + key, matching the two-half layout built in
                            // CreateWires.
                            m_wires[k * numSigs + i].Style = select ? pair.Second : CyDvStyles.USED_ROUTE_STYLE;

                            // color the switches that are use
                            int n = i - boxes[k].SwitchPattern.NumMJacks;
                            if (n >= 0)
                            {
                                foreach (int w in this.Carrier.SwitchPattern.GetRowConnectionPoints(n))
                                {
                                    if (boxes[k].SwitchPattern.IsMarked(n, w))
                                    {
                                        // Same key formula as CreateSwitches: box k, row n, column
                                        // w.
                                        var shape = m_switches[(k * NJackCount * MJackCount) + (n * MJackCount) + w];
                                        shape.Style = select ? pair.Second : CyDvStyles.USED_ROUTE_STYLE;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (VChan != null)
            {
                for (int i = 0; i < VChan.Switches.Length; ++i)
                {
                    int row;
                    if (!GetRow(i, out row))
                    {
                        CyPkSegmentationSwitch carrier = VChan.Switches[i][row];
                        CyDictionary<int, CySignal> signals = carrier.GetSignalList();
                        if (carrier.SwitchPattern.IsMarked(0, 0) || carrier.SwitchPattern.IsMarked(1, 1))
                        {
                            foreach (var kvp in signals)
                            {
                                foreach (CyPair<CyNetInfo, CyStyle> pair in nets)
                                {
                                    if (pair.First.Name == kvp.Value.Name.Value)
                                        m_segmentationSwitches[switchCount].Style = select ? pair.Second : CyDvStyles.USED_ROUTE_STYLE;
                                }
                            }
                        }
                        // Counted for every vertical entry that is not skipped, marked or not, so
                        // the index stays in step with creation order.
                        ++switchCount;
                    }
                }
            }
            foreach (CyPkSegmentationSwitch[] arr in HChan.Switches)
            {
                CyDictionary<int, CySignal> signals = arr[m_col].GetSignalList();
                if (arr[m_col].SwitchPattern.IsMarked(0, 0) || arr[m_col].SwitchPattern.IsMarked(1, 1))
                {
                    foreach (var kvp in signals)
                    {
                        foreach (CyPair<CyNetInfo, CyStyle> pair in nets)
                        {
                            if (pair.First.Name == kvp.Value.Name.Value)
                                m_segmentationSwitches[switchCount].Style = select ? pair.Second : CyDvStyles.USED_ROUTE_STYLE;
                        }
                    }
                }
                // Counted for every horizontal array, again to stay in step with creation order.
                ++switchCount;
            }
        }

        /// <summary>
        /// Snaps the point to column i and row j on the 3-unit grid. Column i below 16 selects the
        /// left box, otherwise the right. A vertical wire within 0.75 is tried first, then a
        /// horizontal one.
        /// </summary>
        public override string GetNetAtPosition(float x, float y)
        {
            int row, col, switchRow, rowJack;

            int halfMJacks = MJackCount / 2;
            // Example: x = WireStartX + 50.5 gives 51.25 / 3 ≈ 17.08, so i = 17: right half, wire
            // slot 113, right-box key 1.
            int i = (int)((x - WireStartX + 0.75f) / 3.0f);
            int j = (int)((y - WireStartY + 0.75f) / 3.0f);
            CySwitchBox carrier;
            if (i < MJackCount / 2)
            {
                row = i;
                col = i;

                // Left horizontal pieces sit at slots 16 + j, which are also the left box's N-jack
                // keys.
                switchRow = j + halfMJacks;
                rowJack = j + halfMJacks;
                carrier = HvLeft;
            }
            else
            {
                // Right vertical wires are at slots 112..127, so i + 96 maps column 16 to slot
                // 112. Right horizontal pieces start at slot 128.
                row = i + NJackCount;
                col = i - halfMJacks;

                switchRow = j + MJackCount + NJackCount;
                rowJack = j + halfMJacks;
                carrier = HvRight;
            }

            CySignal result = null;

            if (0 <= i && i < MJackCount && m_wires[row].Bounds.X - .75f < x && x < m_wires[row].Bounds.X + .75f)
                carrier.GetSignalList().TryGetValue(col, out result);

            if (result == null && (0 <= j) && j < NJackCount &&
                m_wires[switchRow].Bounds.Y - .75f < y && y < m_wires[switchRow].Bounds.Y + .75f)
                carrier.GetSignalList().TryGetValue(rowJack, out result);

            return result == null ? null : result.Name.Value;
        }

        /// <summary>
        /// Returns true when entry i of VChan should be skipped; otherwise row indexes
        /// VChan.Switches[i]. Example: m_row 3, i 10, top DSI used: block 1 is odd, so row = 4 / 2
        /// = 2, which becomes 3 for a DSI block. Only DSI blocks skip; in row 0 the even blocks are
        /// skipped, matching the bottom-only dots.
        /// </summary>
        private bool GetRow(int i, out int row)
        {
            bool skipBT = false;

            row = m_usesTopDsi && ((i / 8) & 1) == 1 ? 
                (m_row + 1) / 2 : 
                m_row / 2;

            if (m_isDsi && row > 0)
                row += 1;

            if (m_isDsi)
            {
                // DSIs align with switches so there is no straightforward way to tell which switches are for the DSI 
                // or if are for the HV.
                if (row == 0 && ((i / 8) & 1) == 0 || VChan == null || row == VChan.Switches[i].Length)
                {
                    skipBT = true;
                }
            }
            return skipBT;
        }

        #endregion

    /// <summary>
    /// m_row feeds GetRow and the DSI dot choice; m_col picks this block's entry in each
    /// HChan.Switches array.
    /// </summary>
    private readonly int m_row;
    private readonly int m_col;

    /// <summary>
    /// DSI flags read by CreateSegmentationSwitches and GetRow.
    /// </summary>
    private readonly bool m_isDsi;
    private bool m_usesTopDsi;

    /// <summary>
    /// Segmentation dots in creation order; their position is the only link to the channel switches
    /// they show.
    /// </summary>
    private List<CyVirtualShape> m_segmentationSwitches;
    }
}
