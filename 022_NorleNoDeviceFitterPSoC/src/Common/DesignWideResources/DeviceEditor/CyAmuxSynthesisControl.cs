/*
 * Wraps the mux drawing control with a directions label and a tool strip holding Check All and
 * Uncheck All buttons, and exposes it as ICyAmuxSynthesisControl. The constructor is private, so
 * instances come only from Create. Selection, the change event and Locked are forwarded to the
 * inner control, and only the RTL name is kept here. The tool strip is shown and enabled only for
 * non-exclusive arms while the control is unlocked. Its state is re-checked after every UpdateMux
 * and every Locked assignment.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal class CyAmuxSynthesisControl : UserControl, ICyAmuxSynthesisControl
    {
        private ToolStrip m_toolStrip;
        private CyAmuxSynthesisControlInternal m_muxControl;
        private string m_muxRtlName;
        private Label m_directions;

        public static ICyAmuxSynthesisControl Create()
        {
            return new CyAmuxSynthesisControl();
        }

        private CyAmuxSynthesisControl()
        {
            // The fill control is added first, and the label and tool strip added after it claim
            // their top strips first. The fill control then takes the space left below them.
            m_muxControl = new CyAmuxSynthesisControlInternal();
            m_muxControl.Dock = DockStyle.Fill;
            Controls.Add(m_muxControl);

            m_directions = new Label();
            m_directions.Text = "Select the active channels.";
            m_directions.BackColor = SystemColors.Window;
            m_directions.TextAlign = ContentAlignment.BottomLeft;
            // Adds 5 pixels above the text. Together with bottom alignment, this pushes the
            // directions down toward the mux.
            m_directions.Padding = new Padding(
                m_directions.Padding.Left,
                m_directions.Padding.Top + 5,
                m_directions.Padding.Right,
                m_directions.Padding.Bottom);
            m_directions.Dock = DockStyle.Top;
            Controls.Add(m_directions);

            m_toolStrip = new ToolStrip();
            m_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            {
                // Selects every arm from 0 to ArmCount-1 in one call, so the change event fires
                // once rather than once per arm.
                var checkAllButton = new ToolStripButton("Check All", null, (sender, e) =>
                {
                    var arms = new List<int>();
                    for (int i = 0; i < m_muxControl.ArmCount; i++)
                    {
                        arms.Add(i);
                    }

                    m_muxControl.SetSelectedArmsAndRaiseEvent(arms);
                });

                checkAllButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
                m_toolStrip.Items.Add(checkAllButton);
            }
            m_toolStrip.Items.Add(new ToolStripSeparator());
            {
                var uncheckButton = new ToolStripButton("Uncheck All", null, (sender, e) =>
                {
                    // An empty list clears every arm, then raises a single change event.
                    m_muxControl.SetSelectedArmsAndRaiseEvent(new List<int>());
                });

                uncheckButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
                m_toolStrip.Items.Add(uncheckButton);
            }
            Controls.Add(m_toolStrip);
        }

        public bool Locked
        {
            get { return m_muxControl.Locked; }
            set
            {
                m_muxControl.Locked = value;
                UpdateToolStripState();
            }
        }

        private void UpdateToolStripState()
        {
            // Enabled and Visible are set from one condition: the arms must not be mutually
            // exclusive and the control must not be locked.
            m_toolStrip.Enabled = m_toolStrip.Visible = !m_muxControl.ArmsMutuallyExclusive && !Locked;
        }
        #region ICyAmuxSynthesisControl Members

        Control ICyAmuxSynthesisControl.Control
        {
            get { return this; }
        }

        /// <summary>
        /// Handlers are attached straight to the inner control, so the sender they receive is that
        /// inner control, not this wrapper.
        /// </summary>
        public event EventHandler SelectedArmIndexesChanged
        {
            add { m_muxControl.SelectedArmIndexesChanged += value; }
            remove { m_muxControl.SelectedArmIndexesChanged -= value; }
        }

        public IEnumerable<int> SelectedArmIndexes
        {
            get { return m_muxControl.SelectedArmIndexes; }
            set { m_muxControl.SelectedArmIndexes = value; }
        }

        public void UpdateMux(string muxRtlName, Dictionary<int, CyPair<string, Color>> arms, string mouthName, Color mouthColor, bool armsMutuallyExclusive)
        {
            // The name is stored even when the inner control finds nothing changed and skips its
            // rebuild.
            m_muxRtlName = muxRtlName;
            m_muxControl.UpdateMux(arms, mouthName, mouthColor, armsMutuallyExclusive);
            UpdateToolStripState();
        }

        public string MuxRtlName
        {
            get { return m_muxRtlName; }
        }
        #endregion
    }
}
