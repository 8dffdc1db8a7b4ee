/*
 * Base shape for a crossbar switch box in the device viewer. Vertical (M) and horizontal (N) wires
 * are spaced 3 units apart and centred in the bounds, with a dot at each crosspoint that can
 * connect. The constructor builds the dots from the switch patterns, and derived shapes supply
 * m_wires. UpdateUsed colors wires by whether the carrier has a signal on that jack and dots by
 * whether the pattern marks them, then styles the box. Selection, hit testing and the tooltip read
 * the same signal list by jack key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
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
    internal abstract class CyDvSwitchboxBaseShape : CyDvElementShape<CySwitchBox>, ICyDvNetContainer
    {

        /// <summary>
        /// Keyed as pattern * (NJackCount * MJackCount) + row * MJackCount + column; only
        /// crosspoints that can connect have entries.
        /// </summary>
        protected Dictionary<int, CyVirtualShape> m_switches;
        /// <summary>
        /// Indexed by jack key; never allocated in this class.
        /// </summary>
        protected CyVirtualShape[] m_wires;

        #region Constructors

        /// <summary>
        /// Jack counts must be set before CreateSwitches, because WireStartX, WireStartY and the
        /// key formula read them.
        /// </summary>
        protected CyDvSwitchboxBaseShape(int numMJacks, int numNJacks,
                                         IList<CySwitchPattern> switchPatterns, string name, RectangleF bounds)
            : base(name, bounds, 15, new StringFormat())
        {
            MJackCount = numMJacks;
            NJackCount = numNJacks;
            LabelText = String.Empty;

            CreateSwitches(switchPatterns);
        }

        /// <summary>
        /// Each pattern's columns are shifted right by the M jacks of the patterns before it, so
        /// several patterns sit side by side on one grid. With M = 32 and N = 96, pattern 1, row 2,
        /// column 5 gets key 1 * 3072 + 2 * 32 + 5 = 3141. Dictionary.Add throws if a key repeats.
        /// </summary>
        private void CreateSwitches(IList<CySwitchPattern> switchPatterns)
        {
            m_switches = new Dictionary<int, CyVirtualShape>();

            int totalMJacks = 0;
            for (int i = 0; i < switchPatterns.Count; i++)
            {
                float posY = WireStartY;

                for (int j = 0; j < NJackCount; ++j)
                {
                    foreach (int k in switchPatterns[i].GetRowConnectionPoints(j))
                    {
                        float posX = WireStartX + 3.0f * (totalMJacks + k);
                        CyVirtualShape shape = new CyVirtualEllipseShape(CyDvStyles.UNUSED_ROUTE_STYLE, true, 
                            new RectangleF(posX-0.75f, posY-0.75f, 1.5f, 1.5f));
                        m_switches.Add(i * (NJackCount * MJackCount) + j * MJackCount + k, shape);
                    }
                    posY += 3.0f;
                }
                totalMJacks += switchPatterns[i].NumMJacks;
            }
        }


        #endregion

        #region Element Properties

        /// <summary>
        /// Switch boxes expose no jack shapes.
        /// </summary>
        protected override CyShape GetJack(int jack)
        {
            return null;
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Drawing order is box, crosspoints, then wires. Since &amp;&amp; binds tighter than ||:
        /// ALL_WIRES draws all, USED_WIRES draws anything not in the unused style, and any level
        /// draws parts carrying a style other than used or unused.
        /// </summary>
        public override void pvt_Draw(PaintEventArgs e, CyStyle style)
        {
            DrawGeneric(e, style);

            CyDvSettings settings = CyApp.AquireSettings<CyDvSettings>();
            bool displayAllWires = settings.WireDisplayLevel == CyDvSettings.WireDetailLevel.ALL_WIRES;
            bool displayUsedWires = settings.WireDisplayLevel == CyDvSettings.WireDetailLevel.USED_WIRES;

            float zoomLevel = CyDvUtils.GetZoomLevel(this, e);

            foreach (var shape in m_switches.Values)
            {
                if(displayAllWires || displayUsedWires && shape.Style != CyDvStyles.UNUSED_ROUTE_STYLE ||
                    shape.Style != CyDvStyles.UNUSED_ROUTE_STYLE && shape.Style != CyDvStyles.USED_ROUTE_STYLE)
                    shape.Draw(e, zoomLevel);
            }

            foreach (var wire in m_wires)
            {
                if (displayAllWires || displayUsedWires && wire.Style != CyDvStyles.UNUSED_ROUTE_STYLE ||
                    wire.Style != CyDvStyles.UNUSED_ROUTE_STYLE && wire.Style != CyDvStyles.USED_ROUTE_STYLE)
                    wire.Draw(e, zoomLevel);
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// IsUsed is OR-ed, so a used state set by the base call is kept. The box style is chosen
        /// after both passes.
        /// </summary>
        public override void UpdateUsed(CySwitchBox carrier, ref SortedDictionary<string, CyNetInfo> nets)
        {
            base.UpdateUsed(carrier, ref nets);
            IsUsed |= UpdateUsedWires();
            UpdateUsedSwitches();

            CyStyle[] boxStyle = IsUsed ? CyDvStyles.SW_BOX_USED_STYLE : CyDvStyles.SW_BOX_UNUSED_STYLE;
            CyDvStyles.SetObjectStyles(boxStyle, this);
        }

        /// <summary>
        /// Default mapping: the wire index equals the signal key. Returns true when any wire
        /// carries a signal.
        /// </summary>
        protected virtual bool UpdateUsedWires()
        {
            List<CyVirtualShape> used = new List<CyVirtualShape>();
            List<CyVirtualShape> unused = new List<CyVirtualShape>();
            CyDictionary<int, CySignal> signals = Carrier.GetSignalList();
            for (int i = 0; i < m_wires.Length; ++i)
            {
                if (signals.ContainsKey(i))
                    used.Add(m_wires[i]);
                else
                    unused.Add(m_wires[i]);
            }
            CyDvStyles.SetObjectStyle(CyDvStyles.UNUSED_ROUTE_STYLE, unused);
            CyDvStyles.SetObjectStyle(CyDvStyles.USED_ROUTE_STYLE, used);
            return used.Count > 0;
        }

        /// <summary>
        /// Columns come from the Carrier's pattern for every box, while marks come from box k's own
        /// pattern. The dictionary indexer throws KeyNotFoundException if box k has no dot for that
        /// key.
        /// </summary>
        protected virtual void UpdateUsedSwitches()
        {
            List<CyVirtualShape> used = new List<CyVirtualShape>();
            List<CyVirtualShape> unused = new List<CyVirtualShape>();
            IList<CySwitchBox> boxes = ContainedSwitchBoxes;

            for (int k = 0; k < boxes.Count; k++)
            {
                for (int j = 0; j < NJackCount; ++j)
                {
                    foreach (int i in Carrier.SwitchPattern.GetRowConnectionPoints(j))
                    {
                        CyVirtualShape posX = m_switches[(k * NJackCount * MJackCount) + (j * MJackCount) + i];
                        if (boxes[k].SwitchPattern.IsMarked(j, i))
                            used.Add(posX);
                        else
                            unused.Add(posX);
                    }
                }
            }
            CyDvStyles.SetObjectStyle(CyDvStyles.UNUSED_ROUTE_STYLE, unused);
            CyDvStyles.SetObjectStyle(CyDvStyles.USED_ROUTE_STYLE, used);
        }

        #endregion

        #region Net Photo

        /// <summary>
        /// Only parts carrying one of the nets are touched, so deselecting restores the used style.
        /// </summary>
        public override void ToggleSelection(IEnumerable<CyPair<CyNetInfo, CyStyle>> nets, bool select)
        {
            int i;
            CySwitchBox carrier;
            CyDictionary<int, CySignal> signals;

            IList<CySwitchBox> boxes = ContainedSwitchBoxes;
            for (int k = 0; k < boxes.Count; k++)
            {
                carrier = boxes[k];
                signals = carrier.GetSignalList();
                foreach (var kvp in signals)
                {
                    foreach (var pair in nets)
                    {
                        if (pair.First.Name == kvp.Value.Name.Value)
                        {
                            i = kvp.Key;
                            // For key i in box k the wire is at k * MJackCount + i; with the
                            // single default box this is just i.
                            m_wires[k * MJackCount + i].Style = select ? pair.Second : CyDvStyles.USED_ROUTE_STYLE;
                            // Keys at or above MJackCount are horizontal jacks in row i -
                            // MJackCount. Only marked crosspoints in that row are recolored, using
                            // the pattern-0 keys.
                            if (i >= MJackCount)
                            {
                                foreach (int n in carrier.SwitchPattern.GetRowConnectionPoints(i - MJackCount))
                                {
                                   if (carrier.SwitchPattern.IsMarked(i - MJackCount, n))
                                        m_switches[(i - MJackCount) * MJackCount + n].Style =
                                            select ? pair.Second : CyDvStyles.USED_ROUTE_STYLE;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// j is offset by MJackCount so it is both the horizontal wire index and its signal key.
        /// Example: y = WireStartY + 3.2 gives 3.95 / 3 ≈ 1.3, so j = MJackCount + 1. A vertical
        /// hit within 0.75 wins; the result is null when neither wire matches or no signal is
        /// there.
        /// </summary>
        public virtual string GetNetAtPosition(float x, float y)
        {
            int i = (int)((x - WireStartX + 0.75f) / 3.0f);
            int j = (int)((y - WireStartY + 0.75f) / 3.0f) + MJackCount;

            CySignal result = null;

            if (0 <= i && i < MJackCount && m_wires[i].Bounds.X - .75f < x && x < m_wires[i].Bounds.X + .75f)
                Carrier.GetSignalList().TryGetValue(i, out result);

            if (result == null && (MJackCount <= j) && j < MJackCount + NJackCount && 
                m_wires[j].Bounds.Y - .75f < y && y < m_wires[j].Bounds.Y + .75f)
                Carrier.GetSignalList().TryGetValue(j, out result);

            return result == null ? null : result.Name.Value;
        }

        #endregion

        #region Tooltip

        /// <summary>
        /// Tooltip text: name, counts of vertical and horizontal jacks with signals, and the sorted
        /// distinct signal names. Every key not below NumMJacks counts as horizontal.
        /// </summary>
        public override string GetProperties()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Name: " + Name);

            int numNJacks = 0, numVWires = 0;
            CyVector<string> signals = new CyVector<string>();
            CyDictionary<int, CySignal> sigList = Carrier.GetSignalList();
            foreach (var kvp in sigList)
            {
                if (!signals.Contains(kvp.Value.Name))
                    signals.Add(kvp.Value.Name);

                if (IsMJack(kvp.Key))
                    numVWires++;
                else
                    numNJacks++;
            }

            sb.AppendLine("Horizontal Wires Used: " + numNJacks);
            sb.AppendLine("Vertical Wires Used: " + numVWires);
            sb.AppendLine("Signal Count: " + signals.Count);

            if (signals.Count > 0)
            {
                signals.Sort();
                sb.AppendLine("Signal(s):");
                for (int i = 0; i < signals.Count; i++)
                    sb.AppendLine("    " + signals[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Distinct signal names, in the order the signal list yields them.
        /// </summary>
        public override CyVector<string> GetSignals()
        {
            CyDictionary<int, CySignal> sigList = Carrier.GetSignalList();
            CyVector<string> signals = new CyVector<string>();
            foreach (var kvp in sigList)
                if (!signals.Contains(kvp.Value.Name))
                    signals.Add(kvp.Value.Name);
            return signals;
        }

        #endregion

        #region Nets

        protected override void GatherNets(ref SortedDictionary<string, CyNetInfo> nets)
        {
            GatherNets_PassThrough(ref nets);
        }

        #endregion

        /// <summary>
        /// M jacks are keys 0..NumMJacks-1, and the NumNJacks N jacks follow directly after them.
        /// </summary>
        protected bool IsMJack(int jack) {return Carrier.SwitchPattern.NumMJacks > jack;}
        protected bool IsNJack(int jack) { return Carrier.SwitchPattern.NumMJacks <= jack && (jack - Carrier.SwitchPattern.NumMJacks) < Carrier.SwitchPattern.NumNJacks; }

        /// <summary>
        /// Centres the columns, whose span is (MJackCount - 1) * 3. For width 100 and 32 jacks the
        /// span is 93, so the first column sits 3.5 from the left edge.
        /// </summary>
        protected float WireStartX { get { return RegularBounds.Left + (RegularBounds.Width - ((MJackCount - 1) * 3.0f)) / 2.0f; } }
        protected float WireStartY { get { return RegularBounds.Top + (RegularBounds.Height - ((NJackCount - 1) * 3.0f)) / 2.0f; } }

        /// <summary>
        /// Box list walked by index k in update and selection code; by default it holds only
        /// Carrier.
        /// </summary>
        protected virtual IList<CySwitchBox> ContainedSwitchBoxes { get { return new CySwitchBox[] { this.Carrier }; } }

        /// <summary>
        /// Grid size used for layout, key formulas and range checks.
        /// </summary>
        public readonly int MJackCount;
        public readonly int NJackCount;
    }
}
