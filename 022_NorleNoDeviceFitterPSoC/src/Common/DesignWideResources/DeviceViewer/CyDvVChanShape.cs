using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    /// <summary>
    /// This class represents a vertical channel inside the vertical pld array block.
    /// </summary>
    internal class CyDvVChanShape : CyDvElementShape<CyPkBus>, ICyDvNetContainer
    {
        #region Members

        /// <summary>
        /// Keeps track of the 16 by 2 wires that make up the switches
        /// that are inside the vchans in UDB chips.
        /// </summary>
        private CyVirtualShape[] m_wires;

        /// <summary>
        /// The row index of this shape.
        /// </summary>
        private readonly int m_row;

        /// <summary>
        /// The channel (column) number of this shape.
        /// </summary>
        private readonly int m_chanNumber;

        #region Constants
        /// <summary>
        /// The number of wires in a vchan, counting both the wires going left
        /// and the wires going right.
        /// </summary>
        private const int WIRE_COUNT = 32;
        #endregion

        #endregion

        #region Constructors/Initializers

        /// <summary>
        /// Constructs the <see cref="CyDvVChanShape"/> instance.
        /// </summary>
        /// <param name="row">The row index of this shape.</param>
        /// <param name="col">The column index of this shape.</param>
        /// <param name="bounds">The bounds of this shape.</param>
        public CyDvVChanShape(int row, int col, RectangleF bounds)
            : base("Vertical Channel#" + col, bounds, 15, new StringFormat())
        {
            m_row = row;
            m_chanNumber = col;
            LabelText = string.Empty;
            CreateWires();
        }
        #endregion
        #region Drawing


        /// <summary>
        /// Creates the wires that are in the vertical channel block.
        /// This method is only applicable when the vchan is a part of the UDB pld array block.
        /// </summary>
        protected void CreateWires()
        {
            m_wires = new CyVirtualShape[WIRE_COUNT];
            // 32 wires spaced 3 apart span 93 units, so the group is centred horizontally in the
            // channel.
            float x = AlignBounds.Left + (AlignBounds.Width - 93) / 2;
            for (int i = 0; i < WIRE_COUNT; i++)
            {
                m_wires[i] = new CyVirtualPolyLineShape(CyDvStyles.UNUSED_ROUTE_STYLE, new PointF[] {
                    new PointF(x, AlignBounds.Top),
                    new PointF(x, AlignBounds.Bottom),
                });
                x += 3;
            }
        }
        #endregion

        #region Updating/Hooking

        /// <summary>
        /// Updates the shape based off of which signals are used. 
        /// </summary>
        /// <param name="dvCarrier">The devie viewer carrier object.</param>
        /// <param name="topLeft">The hv switch that is located to the top left of this v-chan.</param>
        /// <param name="topRight">The hv switch that is located to the top right of this v-chan.</param>
        /// <param name="botLeft">The hv switch that is located to the bottom left of this v-chan.</param>
        /// <param name="botRight">The hv switch that is located to the bottom right of this v-chan.</param>
        public void UpdateUsed(CyPkBus dvCarrier, CyPkHVSwitch topLeft, CyPkHVSwitch topRight,
            CyPkHVSwitch botLeft, CyPkHVSwitch botRight, ref SortedDictionary<string, CyNetInfo> nets)
        {
            base.UpdateUsed(dvCarrier, ref nets);

            TopHvLeft = topLeft;
            TopHvRight = topRight;
            BotHvLeft = botLeft;
            BotHvRight = botRight;

            List<CyVirtualShape> used = new List<CyVirtualShape>();
            List<CyVirtualShape> unused = new List<CyVirtualShape>();

            // each wire represents to individual wires. one goes all 
            // the way to the left, the other all the way to the right.
            int mid = m_wires.Length / 2;
            CyDictionary<int, CySignal> topLeftSignals = TopHvLeft.GetSignalList();
            CyDictionary<int, CySignal> topRightSignals = TopHvRight.GetSignalList();
            CyDictionary<int, CySignal> botLeftSignals = BotHvLeft.GetSignalList();
            CyDictionary<int, CySignal> botRightSignals = BotHvRight.GetSignalList();
            for (int i = 0; i < mid; ++i)
            {
                CyDictionary<int, CySignal> left;
                CyDictionary<int, CySignal> right;
                // Indices 0–7 are looked up in the top switches and 8–15 in the bottom switches.
                if (i < 8)
                {
                    left = topLeftSignals;
                    right = topRightSignals;
                }
                else
                {
                    left = botLeftSignals;
                    right = botRightSignals;
                }
                if (left.ContainsKey(i))
                    used.Add(m_wires[i]);
                else
                    unused.Add(m_wires[i]);
                if (right.ContainsKey(i))
                    used.Add(m_wires[i + mid]);
                else
                    unused.Add(m_wires[i + mid]);
            }

            // update the used flag and set up the appropriate styles
            IsUsed = used.Count > 0;

            // The unused styles are applied before the used ones, and every wire lands in exactly
            // one of the two lists.
            CyDvStyles.SetObjectStyle(CyDvStyles.UNUSED_ROUTE_STYLE, unused);
            CyDvStyles.SetObjectStyle(CyDvStyles.USED_ROUTE_STYLE, used);
            CyStyle[] boxStyle = IsUsed ? CyDvStyles.SW_BOX_USED_STYLE : CyDvStyles.SW_BOX_UNUSED_STYLE;
            // The box style follows the same used flag as the wires, so the channel outline is
            // highlighted whenever any wire is used.
            CyDvStyles.SetObjectStyles(boxStyle, new CyShape[] { this });
        }

        #endregion

        #region Overrides

        /// <summary>
        /// This method derives from CyShape, and is the key draw method for this shape.
        /// Here is where the shape draws itself to the device viewer window.
        /// </summary>
        /// <param name="e">The paint event args passed in from the device viewer window.</param>
        /// <param name="style">The style to determine this shape's rendering.</param>
        public override void pvt_Draw(PaintEventArgs e, CyStyle style)
        {
            DrawGeneric(e, style);


            CyDvSettings settings = CyApp.AquireSettings<CyDvSettings>();
            bool all = settings.WireDisplayLevel == CyDvSettings.WireDetailLevel.ALL_WIRES;
            bool used = settings.WireDisplayLevel == CyDvSettings.WireDetailLevel.USED_WIRES;
            float zoom = CyDvUtils.GetZoomLevel(this, e);
            foreach (CyVirtualShape wire in m_wires)
            {
                // Wires whose style is neither the used nor the unused route style are net
                // selections, so they are always drawn, whatever the wire display level.
                if (all || (used && wire.Style != CyDvStyles.UNUSED_ROUTE_STYLE) ||
                    (wire.Style != CyDvStyles.UNUSED_ROUTE_STYLE && wire.Style != CyDvStyles.USED_ROUTE_STYLE))
                    wire.Draw(e, zoom);
            }
        }

        /// <summary>
        /// Overridden to return null, since this class does not have any jacks.
        /// </summary>
        /// <param name="jack">Ignored.</param>
        /// <returns>Null always.</returns>
        protected override CyShape GetJack(int jack)
        {
            // Returning null is the rule, since this shape exposes no connection points.
            return null;
        }

        /// <summary>
        /// This method is called to select or deselect objects inside the vchans.
        /// </summary>
        /// <param name="nets">The object that needs to be highlighted.</param>
        /// <param name="select">Indicates whether this obejct needs to be selected or deselected.</param>
        public override void ToggleSelection(IEnumerable<CyPair<CyNetInfo, CyStyle>> nets, bool select)
        {
            // wires a columns of switches
            for (int i = 0; i < WIRE_COUNT; ++i)
            {
                // select wires that connect to the current net
                var switchSigs = Carrier.Switches[i][m_row].GetSignalList();
                foreach (var sig in switchSigs)
                {
                    foreach (var item in nets)
                    {
                        string name = item.First.Name;
                        if (name == sig.Value.Name.Value)
                        {
                            // Deselecting always falls back to the used route style, because only
                            // wires that carry a signal can match a net.
                            m_wires[i].Style = select ? item.Second : CyDvStyles.USED_ROUTE_STYLE;
                        }
                    }
                }
            }
        }
        #endregion

        #region Net selection

        /// <summary>
        /// Gets the signal at the provided x, y coordinate.
        /// </summary>
        /// <param name="x">The x coordinate of the net.</param>
        /// <param name="y">The y coordinate of the net.</param>
        /// <returns>The signal at this coordinate, or null if no signal can be found.</returns>
        public string GetNetAtPosition(float x, float y)
        {
            // these are vertical and will split the difference
            int wire = (int)((x - m_wires[0].Bounds.X + 0.6f) / 3);
            CySignal foundSignal = null;
            if (0 <= wire && wire < WIRE_COUNT && m_wires[wire].Bounds.X - 0.6f < x && x < m_wires[wire].Bounds.X + 0.6f)
            {
                // from the wire, get the switch 
                CyDictionary<int, CySignal> switchSigs = Carrier.Switches[wire][m_row].GetSignalList();
                // Only the signal at key 0 of the switch is reported, and a missing key leaves the
                // result null.
                switchSigs.TryGetValue(0, out foundSignal);
            }
            return foundSignal == null ? null : foundSignal.Name.Value;
        }

        #endregion

        #region Properties/GetProperties

        /// <summary>
        /// Override to get the hv switch that is located to the top left of this vchan.
        /// </summary>
        public CyPkHVSwitch TopHvLeft { get; private set; }

        /// <summary>
        /// Override to get the hv switch that is located to the top right of this vchan.
        /// </summary>
        public CyPkHVSwitch TopHvRight { get; private set; }

        /// <summary>
        /// Override to get the hv switch that is located to the bottom left of this vchan.
        /// </summary>
        public CyPkHVSwitch BotHvLeft { get; private set; }

        /// <summary>
        /// Override to get the hv switch that is located to the bottom right of this vchan.
        /// </summary>
        public CyPkHVSwitch BotHvRight { get; private set; }

        /// <summary>
        /// Override to get the properties that will show up in the tool tip 
        /// when the mouse hovers over this shape.
        /// </summary>
        /// <returns>The property/properties that needs to be shown in the tool tip.</returns>
        public override string GetProperties()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine("Name: " + Name);
            CyVector<string> signals = GetSignals();
            builder.AppendLine("Signal Count: #" + signals.Count);
            if (signals.Count > 0)
            {
                // Sorting keeps the tooltip order stable between hovers.
                signals.Sort();

                builder.AppendLine("Signals:");
                foreach (string s in signals)
                {
                    builder.AppendLine("    " + s);
                }
            }

            return builder.ToString();
        }
        #endregion

        #region Signals/GatherNets
        public override CyVector<string> GetSignals()
        {
            CyPkSegmentationSwitch[][] switches = Carrier.Switches;
            CyVector<string> names = new CyVector<string>();
            for (int i = 0; i < switches.Length; ++i)
            {
                for (int j = 0; j < switches[i].Length; ++j)
                {
                    CyDictionary<int, CySignal> signals = switches[i][j].GetSignalList();
                    foreach (var sig in signals)
                    {
                        // The same net can pass through many switches, so names are de-duplicated.
                        // The Contains check makes this quadratic in the number of names.
                        if (!names.Contains(sig.Value.Name.Value))
                            names.Add(sig.Value.Name.Value);
                    }
                }
            }
            return names;
        }


        /// <summary>
        /// The channel adds no nets of its own and passes collection straight through.
        /// </summary>
        protected override void GatherNets(ref SortedDictionary<string, CyNetInfo> nets)
        {
            GatherNets_PassThrough(ref nets);
        }
        #endregion
    }
}
