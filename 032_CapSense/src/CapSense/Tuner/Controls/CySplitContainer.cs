/*
 * Stacks four hosted controls vertically in nested horizontal splitters. The top splitter's first
 * pane holds the first control and its second pane holds the middle splitter; the middle
 * splitter's second pane holds the bottom splitter, which holds the third and fourth controls. A
 * narrow left strip holds one collapse/expand button per section. Each button click flips that
 * button's state, and CollapseExpandButtonClicked then sets every pane's collapsed flag from the
 * four button states, lines the buttons up with their sections and raises ButtonClick. Splitter
 * moves and left-strip resizes also reposition the buttons.
 */
#region NameSpaces


using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion // NameSpaces

namespace CapSense.Tuner.Controls
{
    /// <summary>
    /// Panel which has 4 sections, two sections are arranged vertically on the left side,
    /// and two sections are arranged horizontally below those sections
    /// </summary>
    public partial class CySplitContainer : UserControl
    {
        #region Fields

        Control m_panel1Control;
        Control m_panel2Control;
        Control m_panel3Control;
        Control m_panel4Control;

        #endregion // Fields

        #region Events

        /// <summary>
        /// Raised after each pass of CollapseExpandButtonClicked. The sender is the clicked button,
        /// or Panel1Button when the pass comes from a left-strip resize.
        /// </summary>
        public event EventHandler<EventArgs> ButtonClick;

        #endregion // Events

        #region Constructors

        public CySplitContainer()
        {
            InitializeComponent();

            Panel1Button = new CyCollapseExpandButton();
            Panel1Button.Description = TunerResources.SensorDataChartTitle;
            Panel2Button = new CyCollapseExpandButton();
            Panel2Button.Description = TunerResources.SensorSignalChartTitle;
            Panel3Button = new CyCollapseExpandButton();
            Panel3Button.Description = TunerResources.SensorStatusChartTitle;
            Panel4Button = new CyCollapseExpandButton();
            Panel4Button.Description = TunerResources.PositionChartTitle;

            m_leftPanel.Controls.AddRange(new Control[] { Panel1Button, Panel2Button, Panel3Button, Panel4Button });

            // Only Panel1Button gets a fixed top; the tops of the other three come from the
            // Update...ButtonPosition methods.
            Panel1Button.Left = 2;
            Panel2Button.Left = 2;
            Panel3Button.Left = 2;
            Panel4Button.Left = 2;
            Panel1Button.Top = 2;

            Panel1Button.Click += CollapseExpandButtonClicked;
            Panel2Button.Click += CollapseExpandButtonClicked;
            Panel3Button.Click += CollapseExpandButtonClicked;
            Panel4Button.Click += CollapseExpandButtonClicked;

            m_topSplitContainer.SplitterMoved += m_topSplitContainer_SplitterMoved;
            m_middleSplitContainer.SplitterMoved += m_middleSplitContainer_SplitterMoved;
            m_bottomSplitContainer.SplitterMoved += m_bottomSplitContainer_SplitterMoved;

            // Passing Panel1Button straight to the handler does not toggle its state, because
            // toggling happens only in OnClick. A resize therefore just reapplies the current
            // states and moves the buttons that are anchored to the strip's bottom.
            m_leftPanel.SizeChanged += delegate(object sender, EventArgs e)
            {
                CollapseExpandButtonClicked(Panel1Button, EventArgs.Empty);
            };
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Each assignment adds the value to the top splitter's first pane; the other three setters
        /// target their own fixed panes the same way.
        /// </summary>
        public Control Panel1Control
        {
            get { return m_panel1Control; }
            set
            {
                m_panel1Control = value;
                m_topSplitContainer.Panel1.Controls.Add(m_panel1Control);
            }
        }

        public Control Panel2Control
        {
            get { return m_panel2Control; }
            set
            {
                m_panel2Control = value;
                m_middleSplitContainer.Panel1.Controls.Add(m_panel2Control);
            }
        }

        public Control Panel3Control
        {
            get { return m_panel3Control; }
            set
            {
                m_panel3Control = value;
                m_bottomSplitContainer.Panel1.Controls.Add(m_panel3Control);
            }
        }

        public Control Panel4Control
        {
            get { return m_panel4Control; }
            set
            {
                m_panel4Control = value;
                m_bottomSplitContainer.Panel2.Controls.Add(m_panel4Control);
            }
        }

        public CyCollapseExpandButton Panel1Button { get; set; }
        public CyCollapseExpandButton Panel2Button { get; set; }
        public CyCollapseExpandButton Panel3Button { get; set; }
        public CyCollapseExpandButton Panel4Button { get; set; }

        public bool IsPanel1Collapsed
        {
            get { return m_topSplitContainer.Panel1Collapsed; }
        }

        /// <summary>
        /// A section counts as collapsed if its own pane or any pane enclosing it is collapsed. For
        /// example, the second section is hidden whenever the top splitter's second pane is.
        /// </summary>
        public bool IsPanel2Collapsed
        {
            get { return m_topSplitContainer.Panel2Collapsed || m_middleSplitContainer.Panel1Collapsed; }
        }

        public bool IsPanel3Collapsed
        {
            get
            {
                return m_topSplitContainer.Panel2Collapsed || m_middleSplitContainer.Panel2Collapsed ||
                    m_bottomSplitContainer.Panel1Collapsed;
            }
            // A set keeps the fourth section's current state and goes through
            // UpdateSplitterDistance, which clicks buttons as needed and re-divides the heights.
            set { UpdateSplitterDistance(value, IsPanel4Collapsed); }
        }

        public bool IsPanel4Collapsed
        {
            get
            {
                return m_topSplitContainer.Panel2Collapsed || m_middleSplitContainer.Panel2Collapsed ||
                    m_bottomSplitContainer.Panel2Collapsed;
            }
            set { UpdateSplitterDistance(IsPanel3Collapsed, value); }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Clicks the third and fourth buttons through PerformClick where their collapsed state
        /// differs from the arguments. It then picks splitter distances from the control's Height
        /// by case and realigns the lower two buttons. A disabled button does not toggle, so the
        /// requested state may not be reached.
        /// </summary>
        public void UpdateSplitterDistance(bool panel3Collapsed, bool panel4Collapsed)
        {
            if (IsPanel3Collapsed != panel3Collapsed)
                Panel3Button.PerformClick();
            if (IsPanel4Collapsed != panel4Collapsed)
                Panel4Button.PerformClick();

            // Both lower sections collapsed: with Height 734 the top splitter splits at 734 / 2 =
            // 367 and the other two at 734 / 4 = 183.
            if (IsPanel3Collapsed && IsPanel4Collapsed)
            {
                m_topSplitContainer.SplitterDistance = Height / 2;
                m_middleSplitContainer.SplitterDistance = Height / 4;
                m_bottomSplitContainer.SplitterDistance = Height / 4;
            }
            else if (IsPanel3Collapsed)
            {
                // Only the third section collapsed: Height 734 gives 244 for the top and middle
                // splitters, while the bottom splitter splits at half of its own height.
                m_topSplitContainer.SplitterDistance = Height / 3;
                m_middleSplitContainer.SplitterDistance = Height / 3;
                m_bottomSplitContainer.SplitterDistance = m_bottomSplitContainer.Height / 2;
            }
            else if (IsPanel4Collapsed)
            {
                m_topSplitContainer.SplitterDistance = Height / 3;
                m_middleSplitContainer.SplitterDistance = Height / 3;
                m_bottomSplitContainer.SplitterDistance = Height / 4;
            }
            else
            {
                // All distances are fractions of the whole control's Height, not of each
                // splitter's own container; for Height 734 each is 183.
                m_topSplitContainer.SplitterDistance = Height / 4;
                m_middleSplitContainer.SplitterDistance = Height / 4;
                m_bottomSplitContainer.SplitterDistance = Height / 4;
            }

            UpdatePanel3ButtonPosition();
            UpdatePanel4ButtonPosition();
        }

        #endregion // Methods

        #region Private methods

        /// <summary>
        /// If the first section is collapsed, the button sits 2 px under Panel1Button. If sections
        /// 2 to 4 are all collapsed, it is stacked up from the strip's bottom, with each lower
        /// button taking its height plus 2; for example, a 734-high strip and 16-high buttons give
        /// 734 - 18 - 18 - 18 = 680. Otherwise it sits 4 px below the top splitter's bar.
        /// </summary>
        private void UpdatePanel2ButtonPosition()
        {
            if (IsPanel1Collapsed)
            {
                Panel2Button.Top = Panel1Button.Bottom + 2;
            }
            else if (m_topSplitContainer.Panel2Collapsed)
            {
                Panel2Button.Top = m_leftPanel.Height - (Panel4Button.Height + 2) - (Panel3Button.Height + 2) -
                    (Panel2Button.Height + 2);
            }
            else
            {
                Panel2Button.Top = m_topSplitContainer.Top + m_topSplitContainer.SplitterDistance + 4;
            }
        }

        private void UpdatePanel3ButtonPosition()
        {
            if (m_middleSplitContainer.Panel1Collapsed)
            {
                Panel3Button.Top = Panel2Button.Bottom + 2;
            }
            else if (m_middleSplitContainer.Panel2Collapsed)
            {
                Panel3Button.Top = m_leftPanel.Height - (Panel4Button.Height + 2) - (Panel3Button.Height + 2);
            }
            else
            {
                Panel3Button.Top = m_topSplitContainer.Panel2.Top + m_middleSplitContainer.SplitterDistance + 4;
            }
        }

        /// <summary>
        /// Checks Panel2Collapsed first, so the button is pinned to the strip's bottom whenever the
        /// fourth section is collapsed, even if the third is collapsed too.
        /// </summary>
        private void UpdatePanel4ButtonPosition()
        {
            if (m_bottomSplitContainer.Panel2Collapsed)
            {
                Panel4Button.Top = m_leftPanel.Height - (Panel4Button.Height + 2);
            }
            else if (m_bottomSplitContainer.Panel1Collapsed)
            {
                Panel4Button.Top = Panel3Button.Bottom + 2;
            }
            else
            {
                // The offsets add up through the nesting: the top of the top splitter's second
                // pane, then the top of the middle splitter's second pane within it, then the
                // bottom splitter's distance.
                Panel4Button.Top = m_topSplitContainer.Panel2.Top + m_middleSplitContainer.Panel2.Top +
                    m_bottomSplitContainer.SplitterDistance + 4;
            }
        }

        /// <summary>
        /// A splitter move can shift every button for the sections below it, so each handler
        /// updates only the buttons under its own splitter.
        /// </summary>
        private void m_topSplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            UpdatePanel2ButtonPosition();
            UpdatePanel3ButtonPosition();
            UpdatePanel4ButtonPosition();
        }

        private void m_middleSplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            UpdatePanel3ButtonPosition();
            UpdatePanel4ButtonPosition();
        }

        private void m_bottomSplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            UpdatePanel4ButtonPosition();
        }

        private void CollapseExpandButtonClicked(object sender, EventArgs e)
        {
            // By the time Click reaches this handler, the clicked button's OnClick has already
            // flipped its State, so these reads see the new state.
            bool panel1Collapsed = Panel1Button.State == CyCollapseExpandButton.CyEButtonState.Collapsed;
            bool panel2Collapsed = Panel2Button.State == CyCollapseExpandButton.CyEButtonState.Collapsed;
            bool panel3Collapsed = Panel3Button.State == CyCollapseExpandButton.CyEButtonState.Collapsed;
            bool panel4Collapsed = Panel4Button.State == CyCollapseExpandButton.CyEButtonState.Collapsed;

            m_topSplitContainer.Panel1Collapsed = panel1Collapsed;
            // The top splitter's second pane holds sections 2 to 4, so it collapses only when all
            // three are collapsed; likewise the middle splitter's second pane holds sections 3 and
            // 4. A SplitContainer keeps at most one pane collapsed, so setting one flag to true
            // clears the other; when both are requested, the later assignment wins, inside a pane
            // that is already hidden.
            m_topSplitContainer.Panel2Collapsed = panel2Collapsed && panel3Collapsed && panel4Collapsed;
            m_middleSplitContainer.Panel2Collapsed = panel3Collapsed && panel4Collapsed;
            m_middleSplitContainer.Panel1Collapsed = panel2Collapsed;
            m_bottomSplitContainer.Panel1Collapsed = panel3Collapsed;
            m_bottomSplitContainer.Panel2Collapsed = panel4Collapsed;

            UpdatePanel2ButtonPosition();
            UpdatePanel3ButtonPosition();
            UpdatePanel4ButtonPosition();

            // At least one panel must stay expanded
            Panel1Button.Enabled = !panel2Collapsed || !panel3Collapsed || !panel4Collapsed;
            // Each Enabled rule is the same test for a different button: it turns off only when
            // the other three sections are all collapsed. For example, with sections 1, 3 and 4
            // collapsed, Panel2Button is disabled.
            Panel2Button.Enabled = !panel1Collapsed || !panel3Collapsed || !panel4Collapsed;
            Panel3Button.Enabled = !panel1Collapsed || !panel2Collapsed || !panel4Collapsed;
            Panel4Button.Enabled = !panel1Collapsed || !panel2Collapsed || !panel3Collapsed;

            // ButtonClick subscribers run while layout is suspended, so any layout changes they
            // make are applied together at ResumeLayout.
            SuspendLayout();
            Refresh();
            OnButtonClickEvent(sender, EventArgs.Empty);
            ResumeLayout();
        }

        private void OnButtonClickEvent(object sender, EventArgs e)
        {
            // Copied to a local so the null check and the call use the same delegate.
            EventHandler<EventArgs> handler = ButtonClick;
            if (handler != null)
                handler(sender, e);
        }

        #endregion // Private methods

        #region CyCollapseExpandButton

        /// <summary>
        /// A PictureBox used as a two-state toggle. Each click while enabled swaps State and the
        /// image, and the tooltip combines the action a click would perform with Description. It
        /// starts Expanded, showing the collapse image.
        /// </summary>
        public class CyCollapseExpandButton : PictureBox
        {
            private Image m_collapseImage;
            private Image m_expandImage;
            private ToolTip m_toolTip;
            private string m_description;

            public CyEButtonState State { get; private set; }

            public string Description
            {
                get { return m_description; }
                set
                {
                    m_description = value;
                    UpdateToolTip();
                }
            }

            public CyCollapseExpandButton()
            {
                m_collapseImage = TunerImages.CollapseChart;
                m_expandImage = TunerImages.ExpandChart;
                m_toolTip = new ToolTip();
                // The box is sized once from the collapse image.
                Size = new Size(m_collapseImage.Width, m_collapseImage.Height);
                Image = m_collapseImage;
                State = CyEButtonState.Expanded;
            }

            /// <summary>
            /// Goes through OnClick, so a click from code toggles the button when it is enabled and
            /// raises Click just as a mouse click does.
            /// </summary>
            public void PerformClick()
            {
                OnClick(EventArgs.Empty);
            }

            protected override void OnClick(EventArgs e)
            {
                // A disabled button keeps its state but still raises Click below, so
                // CySplitContainer's handler runs either way.
                if (Enabled)
                {
                    switch (State)
                    {
                        case CyEButtonState.Collapsed:
                            State = CyEButtonState.Expanded;
                            Image = m_collapseImage;
                            break;
                        case CyEButtonState.Expanded:
                            State = CyEButtonState.Collapsed;
                            Image = m_expandImage;
                            break;
                    }
                    UpdateToolTip();
                }
                base.OnClick(e);
            }

            protected override void OnMouseEnter(EventArgs e)
            {
                base.OnMouseEnter(e);
                Cursor = Cursors.Hand;
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);
                Cursor = Cursors.Default;
            }

            /// <summary>
            /// A collapsed button offers Expand and an expanded one offers Collapse, each followed
            /// by the description text.
            /// </summary>
            private void UpdateToolTip()
            {
                switch (State)
                {
                    case CyEButtonState.Collapsed:
                        m_toolTip.SetToolTip(this, string.Format("{0} {1}", TunerResources.Expand, m_description));
                        break;
                    case CyEButtonState.Expanded:
                        m_toolTip.SetToolTip(this, string.Format("{0} {1}", TunerResources.Collapse, m_description));
                        break;
                }
            }

            public enum CyEButtonState
            {
                Collapsed = 0,
                Expanded = 1,
            }
        }

        #endregion // CyCollapseExpandButton
    }
}
