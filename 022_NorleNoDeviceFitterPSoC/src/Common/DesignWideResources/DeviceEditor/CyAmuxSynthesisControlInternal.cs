/*
 * Draws an analog mux as a table with one check box or radio button per arm, a header row and the
 * common-terminal label. A Paint handler then draws the gray trapezoid, the colored arm stubs, the
 * mouth line and the arm index labels. UpdateMux rebuilds all child controls, but only when
 * HasChanged finds a difference from the stored arms, mouth name, mouth color and exclusivity. For
 * each arm it records a getter and a setter delegate, indexed by arm number, and
 * SelectedArmIndexes reads and writes checks through these without knowing the control type.
 * UpdateMux must run before SelectedArmIndexes is used, since the delegate arrays are created
 * there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor 
{
    internal class CyAmuxSynthesisControlInternal : UserControl
    {
        private const int MUX_WIDTH = 80;
        private const int ARM_LENGTH = 20;
        private const int EXTRA_MUX_SPACE = 20;
        private const int SPACER = 5;
        private const int ARM_PEN_WIDTH = 3;

        private bool m_armsMutuallyExclusive;
        private int m_armCount;
        private readonly object m_lock = new object();
        /// <summary>
        /// These hold one entry per arm, indexed by arm number. Each entry is a closure over the
        /// arm's CheckBox or RadioButton, so readers and writers don't need to know which control
        /// type is in use.
        /// </summary>
        private IsCheckedDelegate[] m_checkedStates;
        private SetCheckedStateDelegate[] m_setCheckedDelegates;
        /// <summary>
        /// Set while SelectedArmIndexes assigns checks, so that the many per-control CheckedChanged
        /// events don't each raise SelectedArmIndexesChanged.
        /// </summary>
        private bool m_suspendCheckedStateChangedChecks;
        private Dictionary<int, CyPair<string, Color>> m_armData;
        private Color m_mouthColor;
        private bool m_locked;

        private string m_mouthName;

        private IContainer components;

        private delegate bool IsCheckedDelegate();
        private delegate void SetCheckedStateDelegate(bool isChecked);

        public int ArmCount { get { return m_armCount; } }
        public bool ArmsMutuallyExclusive { get { return m_armsMutuallyExclusive; } }

        public CyAmuxSynthesisControlInternal()
        {
            InitializeComponent();
            AutoScroll = true;
            // Double buffering reduces flicker when the custom-painted mux is redrawn. AutoScroll
            // lets a mux taller than the view be scrolled.
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A single child means UpdateMux has placed its layout panel, and that panel is
            // re-centered whenever the control is resized.
            if (Controls.Count == 1)
            {
                AutoScroll = false;
                Controls[0].Location = GetLoctionToCenter(Controls[0]);
                AutoScroll = true;
            }
        }

        private Point GetLoctionToCenter(Control control)
        {
            // Clamping stops a panel larger than the client area from getting a negative
            // coordinate. A centered X of -50 becomes 0, which keeps the top-left corner reachable
            // by scrolling.
            Rectangle rect = CyBasic.CenterRectOnRect(control.Bounds, ClientRectangle);
            rect.X = Math.Max(0, rect.X);
            rect.Y = Math.Max(0, rect.Y);
            return rect.Location;
        }

        public bool Locked
        {
            get { return m_locked; }
            set
            {
                if (m_locked != value)
                {
                    m_locked = value;

                    // m_armData stays null until the first UpdateMux, so before that no arm
                    // controls exist and only the flag changes.
                    if (m_armData != null)
                    {
                        // The selection is copied into a list first because the getter is lazy and
                        // would otherwise read the controls only later.
                        var list = new List<int>(SelectedArmIndexes);
                        UpdateMux(m_armData, m_mouthName, m_mouthColor, m_armsMutuallyExclusive);
                        SelectedArmIndexes = list;
                    }
                }
            }
        }

        /// <summary>
        /// The arms must be keyed 0 to Count-1, because each arm is looked up by its loop index and
        /// a missing key throws.
        /// </summary>
        public void UpdateMux(Dictionary<int, CyPair<string, Color>> arms, string mouthName, Color mouthColor, bool armsMutuallyExclusive)
        {
            bool hasChanged = HasChanged(arms, mouthName, mouthColor, armsMutuallyExclusive);
            if (!hasChanged)
            {
                return;
            }
            // Clearing removes the previous panel, along with the Paint handler attached to it.
            Controls.Clear();
            m_armData = arms;
            m_armCount = arms.Count;
            m_armsMutuallyExclusive = armsMutuallyExclusive;

            m_checkedStates = new IsCheckedDelegate[m_armCount];
            m_setCheckedDelegates = new SetCheckedStateDelegate[m_armCount];

            m_mouthName = mouthName;
            m_mouthColor = mouthColor;

            var layoutPanel = new TableLayoutPanel();
            layoutPanel.BackColor = Color.Transparent;
            layoutPanel.AutoSize = true;
            layoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // There are five columns: a 5-pixel spacer, the arm controls sized to fit, an 80-pixel
            // gap where the trapezoid is painted, the common label sized to fit, and another
            // spacer.
            layoutPanel.ColumnCount = 5;
            layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, SPACER));
            layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, MUX_WIDTH));
            layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, SPACER));

            if (m_armsMutuallyExclusive)
            {
                for (int i = 0; i < m_armCount; i++)
                {
                    AddRadioButtonArm(i, layoutPanel);
                }
            }
            else
            {
                for (int i = 0; i < m_armCount; i++)
                {
                    AddCheckBoxArm(i, layoutPanel);
                }
            }

            // Row 0 is a 25-pixel header for the Channels and Common titles. Arm i sits in row
            // i+1, and a 25-pixel row closes the table.
            layoutPanel.RowCount = arms.Count + 2;
            layoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, SPACER * 5));
            for (int i = 0; i < arms.Count; i++)
            {
                layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
            layoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, SPACER * 5));

            var channelLabel = new Label();
            channelLabel.Text = "Channels";
            channelLabel.Font = new Font(channelLabel.Font, FontStyle.Underline);
            channelLabel.AutoSize = true;
            channelLabel.Anchor = AnchorStyles.Top;
            layoutPanel.Controls.Add(channelLabel, 1, 0);

            var commonLabel = new Label();
            commonLabel.Text = "Common";
            commonLabel.Font = new Font(commonLabel.Font, FontStyle.Underline);
            commonLabel.AutoSize = true;
            commonLabel.Anchor = AnchorStyles.Top;
            layoutPanel.Controls.Add(commonLabel, 3, 0);

            var muxRightSubHTerminalLabel = new Label();
            muxRightSubHTerminalLabel.Text = mouthName;
            muxRightSubHTerminalLabel.AutoSize = true;
            muxRightSubHTerminalLabel.Anchor = AnchorStyles.Left;
            // Centers the mouth label among the rows. With 3 arms, RowCount is 5 and the label
            // goes in row 2, the middle arm's row. With 4 arms, RowCount is 6, so the label goes
            // in row 2 and spans rows 2 and 3, which places it between the second and third arms.
            int muxCenterRow = (layoutPanel.RowCount - 1) / 2;
            layoutPanel.Controls.Add(muxRightSubHTerminalLabel, 3, muxCenterRow);
            if (layoutPanel.RowCount % 2 == 0)
            {
                layoutPanel.SetRowSpan(muxRightSubHTerminalLabel, 2);
            }

            AutoScroll = false;
            Controls.Add(layoutPanel);
            layoutPanel.Location = GetLoctionToCenter(layoutPanel);
            AutoScroll = true;

            // The labels are added after all arm controls, with the mouth label last, so in this
            // loop the last Label seen sets mouthY. Every other child is an arm control.
            layoutPanel.Paint += (sender, e) =>
            {
                var panel = sender as TableLayoutPanel;
                using (Pen blackPen = new Pen(Color.Black, 2))
                {
                    int armLeft = Int32.MaxValue;
                    int armRight = 0;
                    // The horizontal depth of the trapezoid. Its wide left side reaches ARM_LENGTH
                    // above the top arm and below the bottom arm, and its narrow right side spans
                    // the arms exactly.
                    int armExtraTop = 40;
                    int topAtArms = Int32.MaxValue;
                    int bottomAtArms = Int32.MinValue;
                    int mouthY = 0;
                    List<KeyValuePair<string, PointF>> armLines = new List<KeyValuePair<string, PointF>>();
                    foreach (Control c in panel.Controls)
                    {
                        if (c is Label)
                        {
                            mouthY = c.Top + c.Height / 2;
                            continue;
                        }

                        armLeft = Math.Min(c.Left, armLeft);
                        topAtArms = Math.Min(topAtArms, c.Top);
                        bottomAtArms = Math.Max(bottomAtArms, c.Bottom);
                        // All arms sit right-anchored in column 1, so the last arm's right edge
                        // plus the stub length gives the trapezoid's left side.
                        armRight = c.Right + ARM_LENGTH;
                        PointF armLeftPoint = new PointF(c.Right, c.Top + c.Height / 2);
                        PointF armRightPoint = new PointF(armLeftPoint.X + ARM_LENGTH, armLeftPoint.Y);
                        // Tag holds the arm index as an int. Its text is drawn as the arm label
                        // and parsed back to find the arm's color.
                        string armName = c.Tag.ToString();
                        int armIndex = int.Parse(armName);
                        Color armColor = m_armData[armIndex].Second;

                        using (var pen = new Pen(armColor, ARM_PEN_WIDTH))
                        {
                            e.Graphics.DrawLine(pen, armLeftPoint, armRightPoint);
                        }
                        armLines.Add(new KeyValuePair<string, PointF>(armName, armRightPoint));
                    }
                    using (var mouthPen = new Pen(m_mouthColor, ARM_PEN_WIDTH))
                    {
                        // The mouth line starts at the trapezoid's narrow side and extends
                        // ARM_LENGTH to the right at the mouth label's vertical middle.
                        e.Graphics.DrawLine(mouthPen, armRight + armExtraTop, mouthY, armRight + armExtraTop + ARM_LENGTH, mouthY);
                    }
                    PointF[] muxShape = new PointF[]{
                        new PointF(armRight, topAtArms - ARM_LENGTH),
                        new PointF(armRight + armExtraTop, topAtArms),
                        new PointF(armRight + armExtraTop, bottomAtArms),
                        new PointF(armRight, bottomAtArms + ARM_LENGTH)
                    };
                    e.Graphics.FillPolygon(Brushes.Gainsboro, muxShape);
                    e.Graphics.DrawPolygon(blackPen, muxShape);

                    StringFormat strFormat = new StringFormat();
                    strFormat.LineAlignment = StringAlignment.Center;
                    strFormat.Alignment = StringAlignment.Near;

                    // Index labels are drawn after the polygon is filled. They start at the stub
                    // ends, which lie on the trapezoid's left edge, so the fill would otherwise
                    // cover them.
                    foreach (KeyValuePair<string, PointF> armLine in armLines)
                    {
                        e.Graphics.DrawString(armLine.Key, DefaultFont, Brushes.Black, armLine.Value, strFormat);
                    }
                }
            };
        }

        /// <summary>
        /// Returns true on the first difference found in mouth name, mouth color, exclusivity, arm
        /// count, or any arm's key, label or color. Colors are compared with Color's equality,
        /// which also checks how the color was created, not only its ARGB value.
        /// </summary>
        private bool HasChanged(Dictionary<int, CyPair<string, Color>> arms, string mouthName, Color mouthColor, bool armsMutuallyExclusive)
        {
            if (mouthName != m_mouthName)
            {
                return true;
            }
            if (mouthColor != m_mouthColor)
            {
                return true;
            }
            if (armsMutuallyExclusive != m_armsMutuallyExclusive)
            {
                return true;
            }
            if (arms.Count != m_armCount)
            {
                return true;
            }

            foreach (var kvp in arms)
            {
                CyPair<string, Color> otherArmData;
                if (!m_armData.TryGetValue(kvp.Key, out otherArmData))
                {
                    return true;
                }
                if (kvp.Value.First != otherArmData.First)
                {
                    return true;
                }

                if (kvp.Value.Second != otherArmData.Second)
                {
                    return true;
                }
            }
            return false;
        }

        private void _addControl(Control c, int index, TableLayoutPanel layoutPanel)
        {
            // The arm goes in column 1 and row index+1, because row 0 is the header.
            layoutPanel.Controls.Add(c, 1, index + 1);
        }

        private void AddCheckBoxArm(int index, TableLayoutPanel layoutPanel)
        {
            var cBox = new CheckBox();
            cBox.Text = m_armData[index].First;
            cBox.CheckAlign = ContentAlignment.MiddleRight;
            cBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cBox.Tag = index;
            cBox.Margin = new Padding(1);
            cBox.AutoSize = true;
            // The enabled state is read from Locked only when the control is created.
            cBox.Enabled = !Locked;
            m_checkedStates[index] = () =>
            {
                return cBox.Checked;
            };
            m_setCheckedDelegates[index] = (isChecked) =>
            {
                cBox.Checked = isChecked;
            };
            _addControl(cBox, index, layoutPanel);
            cBox.CheckedChanged += CheckedChanged;
        }

        private void AddRadioButtonArm(int index, TableLayoutPanel layoutPanel)
        {
            var rButton = new RadioButton();
            rButton.Text = m_armData[index].First;
            rButton.CheckAlign = ContentAlignment.MiddleRight;
            rButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            rButton.Tag = index;
            rButton.Margin = new Padding(1);
            rButton.AutoSize = true;
            rButton.Enabled = !Locked;
            m_checkedStates[index] = () =>
            {
                return rButton.Checked;
            };
            m_setCheckedDelegates[index] = (isChecked) =>
            {
                rButton.Checked = isChecked;
            };
            _addControl(rButton, index, layoutPanel);
            rButton.CheckedChanged += CheckedChanged;
        }

        private void CheckedChanged(Object sender, EventArgs e)
        {
            if (!m_suspendCheckedStateChangedChecks)
            {
                OnSelectedArmIndexesChanged(e);
            }
        }

        public IEnumerable<int> SelectedArmIndexes
        {
            get
            {
                // Yields the checked arm indexes in ascending order, evaluated lazily each time
                // the sequence is enumerated.
                for (int index = 0; index < m_checkedStates.Length; index++)
                {
                    if (m_checkedStates[index]())
                    {
                        yield return index;
                    }
                }
            }
            set
            {
                m_suspendCheckedStateChangedChecks = true;
                // Every arm is cleared first, so arms missing from value end up unchecked. An
                // index outside 0 to ArmCount-1 throws.
                for (int i = 0; i < m_setCheckedDelegates.Length; i++)
                {
                    m_setCheckedDelegates[i](false);
                }
                int count = 0;
                foreach (var index in value)
                {
                    count++;
                    // In radio-button mode, checking one button unchecks the others in the same
                    // container, so only the last index listed stays selected.
                    m_setCheckedDelegates[index](true);
                }
                m_suspendCheckedStateChangedChecks = false;
            }
        }

        /// <summary>
        /// Applies the selection silently, then raises exactly one change event.
        /// </summary>
        public void SetSelectedArmsAndRaiseEvent(IEnumerable<int> srmIndexes)
        {
            SelectedArmIndexes = srmIndexes;
            OnSelectedArmIndexesChanged(EventArgs.Empty);
        }

        #region Events
        /// <summary>
        /// Handler add and remove are done under m_lock. The event is raised with this inner
        /// control as its sender.
        /// </summary>
        private event EventHandler m_selectedArmIndexesChanged;
        public event EventHandler SelectedArmIndexesChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_selectedArmIndexesChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_selectedArmIndexesChanged -= value;
                }
            }
        }

        protected virtual void OnSelectedArmIndexesChanged(EventArgs e)
        {
            CyBasic.RaiseEvent(m_selectedArmIndexesChanged, this, e);
        }

        #endregion Events

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the default size of 335 by 342 pixels and font-based scaling; layout is suspended
        /// while these properties are applied.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "CyAmuxSynthesisControl";
            Size = new Size(335, 342);
            ResumeLayout(false);
        }
    }
}
