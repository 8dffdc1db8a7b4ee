/*
 * Draws a block element as a box whose label is sized to fit, with a row of jacks along one side
 * and a short wire for each jack, and restyles those wires from a carrier's signals. The
 * constructor sets Side and NumJacks and then lays out wires and jacks using the same stepping
 * from GetWirePoints, so wire i, terminal jack i and routed jack i share an index. UpdateUsed
 * gives each wire the used or unused route style, ToggleSelection overrides that style for
 * matching nets, and pvt_Draw filters wires by style against the user's wire display level.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    // T is the type of the carrier
    [DebuggerDisplay("{Name} Side={Side}")]
    abstract class CyDvBlockElementShape<T> : CyDvElementShape<T> where T : CyBox
    {
        #region Implementation Variables

        // The picture for the carrier itself, facing the block this element is connected to
        private CyShape[] m_jacksTerminal;
        // The picture for the carrier itself, facing the rest of the elements
        private CyShape[] m_jacksRouted;
        // the wire in between the routed and terminal shape
        private CyVirtualShape[] m_wires;

        #endregion

        #region Public Properties

        /// <summary>
        /// Count of jacks and wires; every per-jack array is sized to it, and signal keys from a
        /// carrier are used directly as positions in those arrays.
        /// </summary>
        public readonly int NumJacks;
        public CyPinLocation Side { get; private set; }

        #endregion

        #region Constructor

        protected CyDvBlockElementShape(string name, CyPinLocation side, int jacks, RectangleF bounds)
            : base(name, bounds, GetFontSize(bounds), GetStringFormat(bounds))
        {
            // Side and NumJacks must be set before the layout calls, because GetWirePoints reads
            // both; CreateWires and CreateJacks are virtual, so an override runs before any
            // derived constructor body and cannot rely on fields that body sets.
            Side = side;
            NumJacks = jacks;

            CreateWires();
            CreateJacks();
        }

        // find a font size that will work with rectangle
        private static float GetFontSize(RectangleF bounds)
        {
            // Half the width after a 2.4 margin, held between 1 and 9: a width of 10 gives 3.8, a
            // width of 30 gives 9, and a width of 3 gives 1.
            return Math.Min(Math.Max(1f, (bounds.Width - 2.4f) / 2), 9f);
        }

        // get a string format that will work in the bounds given
        private static StringFormat GetStringFormat(RectangleF bounds)
        {
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            // Text runs vertically only when the box is strictly taller than wide; a square box
            // keeps horizontal text.
            if (bounds.Width < bounds.Height)
            {
                sf.FormatFlags = StringFormatFlags.DirectionVertical;
            }

            return sf;
        }

        #endregion

        #region CyVirtualShape Overrides

        public override IEnumerable<CyShape> AllSubShapes
        {
            get
            {
                // Only the terminal jacks are exposed as sub-shapes; routed jacks and wires are
                // not enumerated here.
                foreach (CyShape shape in m_jacksTerminal)
                {
                    yield return shape;
                }
            }
        }

        public override RectangleF pvt_CalcEditBounds()
        {
            // With at least one jack, the bounds grow to take in the first routed jack, which is
            // placed 30 units past the side's edge; with no jacks the base result is used.
            if (m_jacksRouted != null && m_jacksRouted.Length > 0)
            {
                return RectangleF.Union(RegularBounds, m_jacksRouted[0].AlignBounds);
            }
            return base.pvt_CalcEditBounds();
        }

        public override RectangleF pvt_CalcDisplayBounds(NorleNo.Common.GdeGfxlib.CyStyle style)
        {
            // Same widening as pvt_CalcEditBounds, so edit and display bounds both cover the jack
            // offset.
            if (m_jacksRouted != null && m_jacksRouted.Length > 0)
            {
                return RectangleF.Union(RegularBounds, m_jacksRouted[0].AlignBounds);
            }
            return base.pvt_CalcDisplayBounds(style);
        }

        public override void pvt_Draw(System.Windows.Forms.PaintEventArgs e, CyStyle style)
        {
            // The box is drawn first so the wires are painted on top of it.
            DrawGeneric(e, style);

            var settings = CyApp.AquireSettings<CyDvSettings>();
            bool drawAll = settings.WireDisplayLevel == CyDvSettings.WireDetailLevel.ALL_WIRES;
            bool drawSel = settings.WireDisplayLevel == CyDvSettings.WireDetailLevel.USED_WIRES;

            float zoomFactor = CyDvUtils.GetZoomLevel(this,e);
            foreach (CyVirtualShape virtShape in m_wires)
            {
                // Since && binds tighter than ||, a wire is drawn at ALL_WIRES, at USED_WIRES when
                // it is not unused, or at any level when its style is neither the used nor the
                // unused route style, which is how wires restyled by ToggleSelection appear at
                // SELECTED_WIRES; for example, at SELECTED_WIRES a wire in USED_ROUTE_STYLE is
                // skipped.
                if (drawAll ||
                    (drawSel && virtShape.Style != CyDvStyles.UNUSED_ROUTE_STYLE ||
                    (virtShape.Style != CyDvStyles.UNUSED_ROUTE_STYLE && virtShape.Style != CyDvStyles.USED_ROUTE_STYLE)))
                {
                    virtShape.Draw(e, zoomFactor);
                }
            }
        }

        #endregion

        #region CyDvElementShape<T> Overrides

        public override void UpdateUsed(T carrier, ref SortedDictionary<String, CyNetInfo> nets)
        {
            base.UpdateUsed(carrier, ref nets);
            List<CyVirtualShape> used = new List<CyVirtualShape>();
            List<CyVirtualShape> notUsed = new List<CyVirtualShape>();

            // A jack counts as used when the carrier owns a signal at that index; the two style
            // calls below then overwrite every wire, clearing any selection style set earlier by
            // ToggleSelection.
            for (int i = 0; i < this.NumJacks; i++)
            {
                if (carrier.GetOwnedJackSignal(i) == null)
                {
                    notUsed.Add(m_wires[i]);
                }
                else
                {
                    used.Add(m_wires[i]);
                }
            }

            CyDvStyles.SetObjectStyle(CyDvStyles.UNUSED_ROUTE_STYLE, notUsed);
            CyDvStyles.SetObjectStyle(CyDvStyles.USED_ROUTE_STYLE, used);
        }

        public override string GetProperties()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(this.Name);

            if (this.Carrier != null)
            {
                sb.AppendLine(CyDvUtils.PrintPortAndGenerics(this.Carrier));
                sb.AppendLine();
            }

            // get the all the nets we may use
            SortedDictionary<string, CyNetInfo> nets = new SortedDictionary<string, CyNetInfo>();
            this.GatherNets(ref nets);

            // Net names come out in key order because the dictionary is sorted: two nets give a
            // "Signals: #2:" line followed by each name on its own tab-indented line.
            sb.AppendFormat("Signals: #{0}:", nets.Count).AppendLine();

            foreach (string netName in nets.Keys)
            {
                sb.Append("\t").AppendLine(netName);
            }

            return sb.ToString();
        }

        protected override CyShape GetJack(int jack)
        {
            // We want to select the outer shape so we can allow routing/un-routing
            return m_jacksRouted[jack];
        }

        public override void ToggleSelection(IEnumerable<CyPair<CyNetInfo, CyStyle>> nets, bool select)
        {
            if (this.Carrier != null)
            {
                // Each signal's key is taken as a jack index, so it must be below NumJacks; for
                // every net whose name matches, selecting gives the wire that net's style and
                // activates both jacks, while deselecting restores USED_ROUTE_STYLE and
                // deactivates them. With no carrier, nothing changes.
                foreach (KeyValuePair<int, CySignal> signal in this.Carrier.GetSignalList())
                {
                    foreach (CyPair<CyNetInfo, CyStyle> net in nets)
                    {
                        if (signal.Value.Name.Value == net.First.Name)
                        {
                            m_wires[signal.Key].Style = select ? net.Second : CyDvStyles.USED_ROUTE_STYLE;
                            m_jacksRouted[signal.Key].pvt_Active = select;
                            m_jacksTerminal[signal.Key].pvt_Active = select;
                        }
                    }
                }
            }
        }

        #endregion

        #region Virtual Methods

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected virtual void CreateWires()
        {
            // Wire i runs from a point on the box edge to a point 30 units beyond it; CreateJacks
            // repeats the same stepping, so its loop must stay in step with this one.
            m_wires = new CyVirtualShape[NumJacks];
            float x1, x2, y1, y2, dX, dY;
            GetWirePoints(out x1, out x2, out y1, out y2, out dX, out dY);

            // draw the wires (starts at the edge for the rotated images)
            for (int i = 0; i < NumJacks; i++)
            {
                // The step is added before each wire is made, so wires sit at interior fractions
                // of the side and never on its corners.
                x1 += dX;
                y1 += dY; // the outer (routed) wire
                x2 += dX;
                y2 += dY; // the inner (terminal) wire

                m_wires[i] = new CyVirtualPolyLineShape(CyDvStyles.UNUSED_ROUTE_STYLE, new PointF(x1, y1), new PointF(x2, y2));
            }
        }

        protected virtual void CreateJacks()
        {
            m_jacksRouted = new CyShape[NumJacks];
            m_jacksTerminal = new CyShape[NumJacks];
            float x1, x2, y1, y2, dX, dY;
            GetWirePoints(out x1, out x2, out y1, out y2, out dX, out dY);

            for (int i = 0; i < NumJacks; i++)
            {
                x1 += dX;
                y1 += dY; // the outer (routed) wire
                x2 += dX;
                y2 += dY; // the inner (terminal) wire

                // Routed jacks sit at the offset point (x2, y2) and terminal jacks on the box edge
                // at (x1, y1), both named J followed by the index.
                m_jacksRouted[i] = CyDvUtils.CreateTerminal(x2, y2, "J" + i);
                m_jacksTerminal[i] = CyDvUtils.CreateConnect(x1, y1, "J" + i);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        private void GetWirePoints(out float x1, out float x2, out float y1, out float y2, out float dx, out float dy)
        {
            // Both points start at the top-left corner; each case moves one coordinate onto the
            // Side's edge, puts the other 30 units past it, and sets a step along that edge. The
            // step splits the side into NumJacks + 1 gaps: a width of 40 with 3 jacks gives dx 10,
            // so jacks land at Left + 10, 20 and 30. A Side outside the four cases leaves both
            // steps at zero, so every jack lands on the corner.
            y2 = y1 = this.AlignBounds.Top;
            x2 = x1 = this.AlignBounds.Left;
            dx = dy = 0;

            // find the offsets and direction to draw the wires/jacks
            switch (Side)
            {
                case CyPinLocation.TOP:
                    y1 = this.AlignBounds.Bottom;
                    y2 = this.AlignBounds.Bottom + 30f;
                    dx = this.AlignBounds.Width / (NumJacks + 1);
                    break;

                case CyPinLocation.BOTTOM:
                    y1 = this.AlignBounds.Top;
                    y2 = this.AlignBounds.Top - 30f;
                    dx = this.AlignBounds.Width / (NumJacks + 1);
                    break;

                case CyPinLocation.LEFT:
                    x1 = this.AlignBounds.Left;
                    x2 = this.AlignBounds.Left - 30f;
                    dy = this.AlignBounds.Height / (NumJacks + 1);
                    break;

                case CyPinLocation.RIGHT:
                    x1 = this.AlignBounds.Right;
                    x2 = this.AlignBounds.Right + 30f;
                    dy = this.AlignBounds.Height / (NumJacks + 1);
                    break;
            }
        }

        #endregion
    }

}
