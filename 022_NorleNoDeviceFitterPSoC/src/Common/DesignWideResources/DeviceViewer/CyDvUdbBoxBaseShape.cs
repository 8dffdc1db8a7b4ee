/*
 * Draws a UDB box in the device viewer as a shape with a row of connection jacks along one edge,
 * one jack per input and output, and ties the carrier box's signals to those jacks. The
 * constructor sets the row flag and the jack counts, rotates bottom-row boxes by 180 degrees about
 * their center, and only then builds the jacks. Drawing picks a subclass's detailed rendering or
 * the generic one by zoom level. Net gathering, selection and the used state all read the
 * carrier's jacks or signals and turn jack indices into shapes through m_jacks.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    internal abstract class CyDvUdbBoxBaseShape<T> : CyDvElementShape<T>
        where T : CyBox
    {
        /// <summary>
        /// Horizontal step between neighbouring jacks in CreateJacks.
        /// </summary>
        protected const float WIRE_LENGTH = 6;
        protected const float SUBBLOCK_PADDING = 6;

        /// <summary>
        /// Lays text out vertically with each line centered; each closed generic type has one
        /// instance, shared by all of its shapes.
        /// </summary>
        protected static readonly StringFormat STR_FORMAT =
            new StringFormat(StringFormatFlags.DirectionVertical)
                {LineAlignment = StringAlignment.Center};

        /// <summary>
        /// Chooses the edge the jacks sit on and where the label is drawn; set before CreateJacks
        /// runs.
        /// </summary>
        protected bool m_isTop;
        /// <summary>
        /// Jack shapes in creation order; GetJack and ToggleSelection index straight into this
        /// array.
        /// </summary>
        protected CyShape[] m_jacks;
        public readonly int NumInputs;
        public readonly int NumOutputs;

        public CyDvUdbBoxBaseShape(int numInputs, int numOutputs, string name, bool isTop,
                                   bool inputJacksFirst, RectangleF bounds, StringFormat format)
            : base(name, bounds, 12, format)
        {
            m_isTop = isTop;
            NumInputs = numInputs;
            NumOutputs = numOutputs;
            if (!isTop)
            {
                // The center of AlignBounds, e.g. bounds at (10, 20) sized 40 by 100 give the
                // pivot (30, 70).
                PointF origin = new PointF(AlignBounds.Left + (AlignBounds.Width/2),
                                           AlignBounds.Top + (AlignBounds.Height/2));
                RotateAt(180, origin);
            }
            // CreateJacks reads m_isTop, NumInputs and NumOutputs, so it must run after they are
            // assigned above.
            CreateJacks(inputJacksFirst);
        }

        /// <summary>
        /// Places jacks left to right starting 3 units in from the left edge, one WIRE_LENGTH
        /// apart. With 2 inputs and 1 output and inputsFirst, Input0, Input1 and Output0 sit at
        /// Left+3, Left+9 and Left+15; otherwise the order is Output0, Input1, Input0, with each
        /// group in descending index.
        /// </summary>
        private void CreateJacks(bool inputsFirst)
        {
            int idx = 0;
            int numJacks = NumInputs + NumOutputs;

            // Top boxes get their jacks on the bottom edge of RegularBounds, other boxes on the
            // top edge.
            float top = m_isTop ? RegularBounds.Bottom : RegularBounds.Top;
            float currX = RegularBounds.Left + 3;

            m_jacks = new CyShape[numJacks];

            if (inputsFirst)
            {
                for (int currInput = 0; currInput < NumInputs; currInput++)
                {
                    m_jacks[idx++] = CyDvUtils.CreateConnect(currX, top, Name + "-Input" + currInput);
                    currX += WIRE_LENGTH;
                }
                for (int currOutput = 0; currOutput < NumOutputs; currOutput++)
                {
                    m_jacks[idx++] = CyDvUtils.CreateConnect(currX, top, Name + "-Output" + currOutput);
                    currX += WIRE_LENGTH;
                }
            }
            else
            {
                for (int currOutput = NumOutputs - 1; currOutput >= 0; currOutput--)
                {
                    m_jacks[idx++] = CyDvUtils.CreateConnect(currX, top, Name + "-Output" + currOutput);
                    currX += WIRE_LENGTH;
                }
                for (int currInput = NumInputs - 1; currInput >= 0; currInput--)
                {
                    m_jacks[idx++] = CyDvUtils.CreateConnect(currX, top, Name + "-Input" + currInput);
                    currX += WIRE_LENGTH;
                }
            }
        }

        /// <summary>
        /// Exposes only the jacks as sub-shapes; the box outline is not included.
        /// </summary>
        public override IEnumerable<CyShape> AllSubShapes
        {
            get
            {
                foreach (CyShape shape in m_jacks)
                {
                    yield return shape;
                }
            }
        }

        protected abstract void DrawDetailed(PaintEventArgs e, CyStyle style);

        /// <summary>
        /// Fills and outlines m_gpath only for the parts the style defines, then writes the label
        /// at 7.5 points in the label font's family. For a top box the text starts at the top-left
        /// corner; otherwise it starts twice the font size above the bottom edge, e.g. 15 units up.
        /// </summary>
        protected void DrawBasicInfoForDetailed(PaintEventArgs e, CyStyle style)
        {
            if (style.Fill != null)
            {
                e.Graphics.FillPath(style.Fill, m_gpath);
            }
            if (style.Outline != null)
            {
                e.Graphics.DrawPath(style.Outline, m_gpath);
            }

            using (SolidBrush textBrush = new SolidBrush(LabelColor))
            {
                using (Font stockFont = new Font(LabelFont.FontFamily, 7.5f))
                {
                    float x = AlignBounds.Left;
                    float y = m_isTop ? AlignBounds.Top : AlignBounds.Bottom - (2*stockFont.Size);

                    e.Graphics.DrawString(LabelText, stockFont, textBrush, x, y);
                }
            }
        }

        /// <summary>
        /// At zoom 1 or more the subclass draws the detailed view, e.g. 0.5 falls back to the
        /// generic drawing; hidden shapes draw nothing.
        /// </summary>
        public override void pvt_Draw(PaintEventArgs e, CyStyle style)
        {
            if (Visible)
            {
                float zoom = CyDvUtils.GetZoomLevel(this, e);

                if (zoom >= 1f)
                {
                    DrawDetailed(e, style);
                }
                else
                {
                    DrawGeneric(e, style);
                }
            }
        }

        /// <summary>
        /// Draws one vertical line per jack, spread evenly across RegularBounds and centered in
        /// each slot, from y down to y + height. A width of 60 with 3 wires gives spacing 20 and
        /// lines at X+10, X+30 and X+50. With no jacks the loop draws nothing.
        /// </summary>
        protected void DrawWires(Graphics g, Pen pen, float x, float y, float width,
                                 float height)
        {
            CyDebug.SuppressUnused(x);
            CyDebug.SuppressUnused(width);

            int numWires = NumOutputs + NumInputs;
            float spacing = RegularBounds.Width/numWires;
            float startWire = RegularBounds.X + (spacing/2);

            for (int currWire = 0; currWire < numWires; currWire++)
            {
                g.DrawLine(pen, startWire, y, startWire, y + height);
                startWire += spacing;
            }
        }

        public override void UpdateUsed(T dvCarrier, ref SortedDictionary<string, CyNetInfo> nets)
        {
            base.UpdateUsed(dvCarrier, ref nets);
            // The box counts as used as soon as its carrier has any signal at all.
            IsUsed = dvCarrier.GetSignalList().Count != 0;
        }

        /// <summary>
        /// jack is the position in m_jacks, which follows the order CreateJacks built.
        /// </summary>
        protected override CyShape GetJack(int jack)
        {
            return m_jacks[jack];
        }

        /// <summary>
        /// For every carrier signal whose name equals one of the given nets, sets the jack at that
        /// signal's key to active or inactive; other jacks keep their state, and nothing happens
        /// without a carrier.
        /// </summary>
        public override void ToggleSelection(IEnumerable<CyPair<CyNetInfo, CyStyle>> nets, bool select)
        {
            if (Carrier != null)
            {
                CyDictionary<int, CySignal> dict = Carrier.GetSignalList();

                foreach (KeyValuePair<int, CySignal> jack in dict)
                {
                    foreach (CyPair<CyNetInfo, CyStyle> pair in nets)
                    {
                        if (jack.Value.Name.Value == pair.First.Name)
                        {
                            m_jacks[jack.Key].pvt_Active = select;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each result string starts with a newline and then lists one tab-indented signal name per
        /// line; the counts come from the same lists.
        /// </summary>
        protected void GetSignals(out string inputs, out string outputs, out int numInputs, out int numOutputs)
        {
            StringBuilder inputString = new StringBuilder();
            inputString.AppendLine();
            StringBuilder outputString = new StringBuilder();
            outputString.AppendLine();

            CyVector<string> inputList;
            CyVector<string> outputList;
            // The helper returns outputs first, so the out arguments are given in that order here.
            GetSignals(out outputList, out inputList);

            numOutputs = outputList.Count;
            numInputs = inputList.Count;

            foreach (string str in outputList)
            {
                outputString.AppendLine("\t" + str);
            }
            foreach (string str in inputList)
            {
                inputString.AppendLine("\t" + str);
            }

            inputs = inputString.ToString();
            outputs = outputString.ToString();
        }

        /// <summary>
        /// Splits the carrier's named signals by jack direction; jacks without a signal are
        /// skipped.
        /// </summary>
        protected virtual void GetSignals(out CyVector<string> outputs, out CyVector<string> inputs)
        {
            outputs = new CyVector<string>();
            inputs = new CyVector<string>();

            foreach (CyJack jack in Carrier)
            {
                if (jack.Signal != null)
                {
                    if (jack.IsInput)
                    {
                        inputs.Add(((object) jack.Signal.Name).ToString());
                    }
                    else
                    {
                        outputs.Add(((object) jack.Signal.Name).ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Adds one entry per signal name to nets and wires this box's jack shapes into it. An
        /// input jack becomes the net's source and an output jack a sink. For any other direction
        /// the jack is the source when the box owns jacks for the signal's source port, and a sink
        /// otherwise. A carrier that is not a CyBox adds nothing.
        /// </summary>
        protected override void GatherNets(ref SortedDictionary<string, CyNetInfo> nets)
        {
            CyBox box = Carrier as CyBox;
            if (box != null)
            {
                foreach (CyJack jack in box)
                {
                    if (jack.Signal != null)
                    {
                        CyNetInfo netInfo;
                        // Entries already in the dictionary are reused, so every shape that meets
                        // the same signal name shares one CyNetInfo.
                        if (!nets.TryGetValue(jack.Signal.Name.Value, out netInfo))
                        {
                            netInfo = new CyNetInfo(jack.Signal.Name.Value);
                            nets.Add(netInfo.Name, netInfo);
                        }

                        if (jack.Direction == CyDirection.INPUT)
                        {
                            netInfo.Source = GetJack(jack.JackIdx);
                        }
                        else if (jack.Direction == CyDirection.OUTPUT)
                        {
                            netInfo.AddSink(GetJack(jack.JackIdx));
                        }
                        else
                        {
                            ICollection<CyJack> driverList = box.GetOwnedJacksForPort(jack.Signal.Source);
                            if (null != jack && driverList.Count > 0)
                            {
                                netInfo.Source = GetJack(jack.JackIdx);
                            }
                            else
                            {
                                netInfo.AddSink(GetJack(jack.JackIdx));
                            }
                        }
                    }
                }
            }
        }
    }
}
