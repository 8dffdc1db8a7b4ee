/*
 * Builds the device-viewer drawings for two kinds of switch box. One is a horizontal-channel
 * switch drawn as a grid of vertical and horizontal route wires. The other is a DSI switch that
 * adds short bridge wires and connection jacks outside the box. Both fill the inherited m_wires
 * array from their constructors and start every wire in the unused-route style. The DSI shape then
 * restyles its bridge wires from the carrier box's signal list in UpdateUsedWires and from
 * selected nets in ToggleSelection, and its drawing filters them by the wire display setting. Its
 * wire, jack and track numbering share one layout: the first 80 columns in groups of four, then
 * the rest in groups of six.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    internal class CyDvHSwitchShape : CyDvSwitchboxBaseShape
    {
        /// <summary>
        /// Row fills the channel placeholder and col the switch number, so (2, 5) gives "Switch#5 @
        /// Horizontal Channel#2".
        /// </summary>
        private static string GetName(int row, int col)
        {
            return string.Format("Switch#{1} @ Horizontal Channel#{0}", row, col);
        }

        public CyDvHSwitchShape(CySwitchPattern switchPattern, int row, int col, RectangleF bounds)
            : base(128, 96, new[] { switchPattern }, GetName(row, col), bounds)
        {
            CreateWires();
        }

        private void CreateWires()
        {
            // Vertical wires come first, one per M jack, followed by one horizontal wire per N
            // jack; neighbouring wires are 3 units apart.
            m_wires = new CyVirtualShape[MJackCount + NJackCount];

            // dy is the distance from the top edge down to WireStartY and is used to stagger
            // neighbouring vertical wires.
            float x = WireStartX, y1 = WireStartY, y2 = WireStartY, dy = y2 - RegularBounds.Top;
            for (int i = 0; i < MJackCount; i++, x += 3)
            {
                // Even columns run from the top edge to dy short of the bottom, odd columns from
                // dy below the top to the bottom edge, so adjacent wires are offset by dy.
                m_wires[i] =
                    new CyVirtualPolyLineShape(CyDvStyles.UNUSED_ROUTE_STYLE,
                                               new PointF(x, (i & 1) != 0 ? RegularBounds.Top + dy : RegularBounds.Top),
                                               new PointF(x, (i & 1) != 0 ? RegularBounds.Bottom : RegularBounds.Bottom - dy));
            }

            for (int i = 0; i < NJackCount; i++, y1 += 3)
            {
                // Horizontal wire i spans the full width at WireStartY + 3*i.
                m_wires[MJackCount + i] = new CyVirtualPolyLineShape(CyDvStyles.UNUSED_ROUTE_STYLE, new PointF(RegularBounds.Left, y1), new PointF(RegularBounds.Right, y1));
            }
        }
    }

    /// <summary>
    /// Vertical wires reach past the top edge when the switch is in row 0 and past the bottom edge
    /// otherwise; bridge wires and jacks sit on that same side.
    /// </summary>
    internal class CyDvDsiSwitchShape : CyDvSwitchboxBaseShape
    {
        public bool IsTopDSI
        {
            get
            {
                return m_row == 0;
            }
        }

        private static string GetName(int row, int col, CyPkChipParams chipParams)
        {
            return string.Format("DSI-{0}", CyPkHozChanSwitch.GetHVCHardwareNumber((byte)row, (byte)col, chipParams.Device));
        }

        private int m_row;
        private int m_col;

        private CyVirtualShape[] m_bridgeWires;
        private CyShape[] m_jacks;

        public CyDvDsiSwitchShape(CySwitchPattern switchPattern, int row, int col, CyPkChipParams chipParams, RectangleF bounds)
            : base(128, 96, new[] { switchPattern }, GetName(row, col, chipParams), bounds)
        {
            m_row = row;
            m_col = col;
            CreateWires();
            CreateJacks();
        }

        private void CreateWires()
        {
            // Calculate number and placement of bridge wires
            m_bridgeWires = new CyVirtualShape[(PAIRED_WIRES / 2) + (MJackCount - PAIRED_WIRES) / 3];

            float ox = 20, oy = 10;
            // Bridge rows lie 20 (ox) and 10 (oy) units outside the box, above the top edge for
            // row 0 and below the bottom edge otherwise.
            float lowestTop = (m_row != 0) ? (RegularBounds.Bottom + ox) : (RegularBounds.Top - ox);
            float lowestBottom = (m_row != 0) ? (RegularBounds.Bottom + oy) : (RegularBounds.Top - oy);

            int bridgeWireCount = 0;

            // pairs
            for (int i = 0; i < PAIRED_WIRES; i += 4)
            {
                float x = WireStartX + i * 3, length = 6;
                m_bridgeWires[bridgeWireCount++] = new CyVirtualPolyLineShape(
                    CyDvStyles.UNUSED_ROUTE_STYLE,
                    new PointF(x, lowestTop), new PointF(x + length, lowestTop));
                x = WireStartX + (i + 1) * 3;
                length = 6;
                m_bridgeWires[bridgeWireCount++] = new CyVirtualPolyLineShape(
                    CyDvStyles.UNUSED_ROUTE_STYLE,
                    new PointF(x, lowestBottom), new PointF(x + length, lowestBottom));
            }

            // singles
            for (int i = PAIRED_WIRES; i < MJackCount; i += 6)
            {
                float x = WireStartX + i * 3, length = 12;
                m_bridgeWires[bridgeWireCount++] = new CyVirtualPolyLineShape(
                    CyDvStyles.UNUSED_ROUTE_STYLE,
                    new PointF(x, lowestTop), new PointF(x + length, lowestTop));
                x = WireStartX + (i + 1) * 3;
                length = 12;
                m_bridgeWires[bridgeWireCount++] = new CyVirtualPolyLineShape(
                    CyDvStyles.UNUSED_ROUTE_STYLE,
                    new PointF(x, lowestBottom), new PointF(x + length, lowestBottom));
            }

            m_wires = new CyVirtualShape[MJackCount + NJackCount];

            float x2 = WireStartX, y1 = WireStartY;
            for (int i = 0; i < MJackCount; i++)
            {
                float dy;
                // dy is how far a wire extends past the box: 30 reaches the jack row, 20 and 10
                // end on a bridge row. In paired groups, columns 4k and 4k+1 get 30, 4k+2 gets 20
                // and 4k+3 gets 10.
                if (i < PAIRED_WIRES)
                {
                    dy = (i & 2) == 0 ? 30 : ((i & 1) == 0) ? ox : oy;
                }
                else
                {
                    // This uses the absolute column, so 80 (80%6=2) and 81 get 30, 82 and 84 get
                    // 20, and 83 and 85 get 10, matching the bridges that start at columns 80 and
                    // 81.
                    dy = (i % 6 & 2) != 0 ? 30 : ((i & 1) == 0) ? ox : oy;
                }
                float dy2 = WireStartY - RegularBounds.Top;
                // For row 0 a wire runs from dy above the top edge to dy2 above the bottom;
                // otherwise it runs from WireStartY to dy below the bottom. y1 still equals
                // WireStartY here, because only the next loop advances it.
                float StartY = (m_row == 0) ? y1 - dy - dy2 : WireStartY;
                m_wires[i] = new CyVirtualPolyLineShape(CyDvStyles.UNUSED_ROUTE_STYLE, new PointF(x2, StartY), new PointF(x2, StartY + RegularBounds.Height + dy - dy2));
                x2 += 3;
            }

            for (int i = 0; i < NJackCount; i++, y1 += 3)
            {
                m_wires[MJackCount + i] = new CyVirtualPolyLineShape(CyDvStyles.UNUSED_ROUTE_STYLE, new PointF(RegularBounds.Left, y1), new PointF(RegularBounds.Right, y1));
            }
        }

        private void CreateJacks()
        {
            // There is one jack per bridge wire, placed 30 units outside the box at the bridge's
            // left end, where a dy=30 column ends. This needs CreateWires to have filled
            // m_bridgeWires first.
            m_jacks = new CyShape[m_bridgeWires.Length];
            float sep = RegularBounds.Width / (m_jacks.Length + 1), y = m_row != 0 ? RegularBounds.Bottom + 30 : RegularBounds.Top - 30, x = RegularBounds.Left;
            for (int i = 0; i < m_jacks.Length; i++)
            {
                x += sep;
                m_jacks[i] = CyDvUtils.CreateConnect(m_bridgeWires[i].Bounds.X, y, String.Concat("J", i));
            }
        }

        public override RectangleF pvt_CalcEditBounds()
        {
            // m_jacks stays null until the constructor has run CreateJacks, and the base bounds
            // are used until then. All jacks share one y, so the first jack is enough to stretch
            // the bounds out to the jack row.
            if (m_jacks == null)
            {
                return base.pvt_CalcEditBounds();
            }
            return RectangleF.Union(RegularBounds, m_jacks[0].AlignBounds);
        }

        public override RectangleF pvt_CalcDisplayBounds(CyStyle style)
        {
            if (m_jacks == null)
            {
                return base.pvt_CalcDisplayBounds(style);
            }
            return RectangleF.Union(RegularBounds, m_jacks[0].AlignBounds);
        }

        public override void pvt_Draw(PaintEventArgs e, CyStyle style)
        {
            // Bridge wires are drawn over the base shape. Every bridge is drawn in all-wires mode
            // and used ones in used-wires mode. A bridge carrying a highlight style (neither used
            // nor unused) is drawn in every mode.
            base.pvt_Draw(e, style);

            CyDvSettings settings = CyApp.AquireSettings<CyDvSettings>();
            bool isDisplayAll = settings.WireDisplayLevel == CyDvSettings.WireDetailLevel.ALL_WIRES;
            bool isDisplayUsed = (settings.WireDisplayLevel == CyDvSettings.WireDetailLevel.USED_WIRES);
            float zoomLevel = CyDvUtils.GetZoomLevel(this, e);

            foreach (CyVirtualShape wire in m_bridgeWires)
            {
                if (isDisplayAll || (isDisplayUsed && wire.Style != CyDvStyles.UNUSED_ROUTE_STYLE) || (wire.Style != CyDvStyles.UNUSED_ROUTE_STYLE && wire.Style != CyDvStyles.USED_ROUTE_STYLE))
                {
                    wire.Draw(e, zoomLevel);
                }
            }
        }

        protected override bool UpdateUsedWires()
        {
            List<CyVirtualShape> usedWires = new List<CyVirtualShape>();
            List<CyVirtualShape> unusedWires = new List<CyVirtualShape>();
            CyDictionary<int, CySignal> mjacks = ((CyBox)Carrier).GetSignalList();
            // Bridge i below 40 is used when M jack i*2-(i&1) carries a signal, so bridges 0-3
            // check jacks 0, 1, 4 and 5. From 40 on, bridges 40-43 check jacks 80, 81, 86 and 87,
            // which are the columns whose wires reach the jack row.
            for (int i = 0; i < m_bridgeWires.Length; i++)
            {
                bool isUsed = i < 40
                    ? mjacks.ContainsKey(i * 2 - (i & 1))
                    : mjacks.ContainsKey(PAIRED_WIRES + ((i - PAIRED_WIRES / 2) * 3) - 2 * (i & 1));
                if (isUsed)
                {
                    usedWires.Add(m_bridgeWires[i]);
                }
                else
                {
                    unusedWires.Add(m_bridgeWires[i]);
                }
            }

            CyDvStyles.SetObjectStyle(CyDvStyles.UNUSED_ROUTE_STYLE, unusedWires);
            CyDvStyles.SetObjectStyle(CyDvStyles.USED_ROUTE_STYLE, usedWires);

            return base.UpdateUsedWires();
        }

        public override void ToggleSelection(IEnumerable<CyPair<CyNetInfo, CyStyle>> nets, bool select)
        {
            base.ToggleSelection(nets, select);

            // Only jacks inside the M range map to bridges. A jack whose signal name matches a
            // selected net takes that net's style, or the used style when deselecting; if several
            // nets match, the last one wins.
            CyDictionary<int, CySignal> mjacks = ((CyBox)Carrier).GetSignalList();
            foreach (KeyValuePair<int, CySignal> kvp in mjacks)
            {
                int mjackNum = kvp.Key;
                if (mjackNum < MJackCount)
                {
                    foreach (CyPair<CyNetInfo, CyStyle> selectedNetInfo in nets)
                    {
                        if (selectedNetInfo.First.Name == kvp.Value.Name.Value)
                        {
                            int trackNum = GetTrackNumberForMJack(mjackNum);
                            m_bridgeWires[trackNum].Style = select ? selectedNetInfo.Second : CyDvStyles.USED_ROUTE_STYLE;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Columns below this index form groups of four with two bridges each; columns from here on
        /// form groups of six.
        /// </summary>
        private const int PAIRED_WIRES = 80;

        private static int GetTrackNumberForMJack(int mJack)
        {
            // Maps a jack to the bridge on its column group. For paired columns, jacks 4k and 4k+2
            // give bridge 2k, and 4k+1 and 4k+3 give 2k+1; for example 6 halves to 3, which is
            // odd, so it gives 2. From 80 on, jack 84 (offset 4, even) gives 40, 85 gives 41 and
            // 86 gives 42.
            int trackNumber = 0;
            if (mJack < PAIRED_WIRES)
            {
                if ((mJack & 1) == 0) // even
                {
                    trackNumber = (((mJack / 2) % 2) == 0) ? (mJack / 2) : (mJack / 2 - 1);
                }
                else // odd
                {
                    trackNumber = (((mJack / 2) % 2) == 0) ? (mJack / 2 + 1) : (mJack / 2);
                }
            }
            else
            {
                int singleBaseOffset = mJack - PAIRED_WIRES;

                trackNumber = (singleBaseOffset % 2) == 0 ? 40 + 2 * (singleBaseOffset / 6) : 41 + 2 * (singleBaseOffset / 6);
            }

            return trackNumber;
        }
    }
}
