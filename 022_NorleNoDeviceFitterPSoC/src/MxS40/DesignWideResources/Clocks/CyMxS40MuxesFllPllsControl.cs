/*
 * Lays out and paints the panel between the source clocks and the root clock paths. It stacks one
 * FLL control and one control per PLL in a column, with one path mux per clock path to their left.
 * Initialize must run after construction and after the system clocks control's source controls
 * exist, because it collects those controls and hands them to every mux. Each model change
 * rebuilds the label and colour list for the connected sources and repaints. OnPaint then draws
 * the source bus into the muxes, and each mux's route through its FLL/PLL, or around it when that
 * block is disabled, out to the fat line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    #region Mux class

    internal class CyMxS40MuxesFllPllsControl : CySysClksControlBase
    {
        #region Class members

        /// <summary>
        /// Horizontal pixel positions for the source labels, the start of the arrows, the vertical
        /// bus and the mux column; the FLL/PLL column sits further right at FLLPLL_X.
        /// </summary>
        internal const int TEXT_X = 50;
        internal const int ARROW_START_X = 90;
        internal const int BUS_X = 120;
        internal const int PATHMUX_X   = 150;
        private const int FLLPLL_X   = 400;

        /// <summary>
        /// Set by Initialize, which subscribes to its ModelChanged event; PerformDispose
        /// unsubscribes and clears it.
        /// </summary>
        private CyMxS40ClockModel m_modelClone;
        private CyMxS40SystemClocksControl m_systemClocksControl;
        private CyClkSourceControlBase[] m_allSrcControls;
        private List<CyMxS40PathMuxControl> m_pathMuxControls = new List<CyMxS40PathMuxControl>();
        /// <summary>
        /// FLL at index 0, then PLL i at index i + 1, so clock path i runs through entry i whenever
        /// i is below Count.
        /// </summary>
        private List<CyClkSourceControl<CyMxS40ClockModel>> m_fllpllList;
        /// <summary>
        /// One entry per connected source: title and frequency strings plus line colour, rebuilt on
        /// each model change and read when painting.
        /// </summary>
        private List<Tuple<string[], Color>> m_strColorPairs = new List<Tuple<string[], Color>>();
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created in InitializeComponent; Initialize moves it and gives it a new tab index.
        /// </summary>
        internal CyMxS40FLLControl m_fllControl;

        #endregion

        #region Create and destroy

        public CyMxS40MuxesFllPllsControl(CyMxS40SystemClocksControl systemClocksControl)
        {
            m_systemClocksControl = systemClocksControl;
            InitializeComponent();
        }

        /// <summary>
        /// Detaches from the model's event so the model stops calling into a disposed control.
        /// </summary>
        private void PerformDispose()
        {
            if (m_modelClone != null)
            {
                m_modelClone.ModelChanged -= m_modelClone_ModelChanged;
            }

            m_modelClone = null;
        }

        /// <summary>
        /// Order matters: the FLL and PLLs must be placed before the muxes, because mux positions
        /// are taken from their bounds.
        /// </summary>
        internal void Initialize(CyMxS40ClockModel modelClone, NorleNo.Common.Db.DeviceDb.Catalog.ICyResourceEditorMgr dwrMgr)
        {
            m_modelClone = modelClone;

            // The source controls in this order are the mux candidates and the order in which
            // connected sources are listed on the left.
            m_allSrcControls = new CyClkSourceControlBase[] {
                m_systemClocksControl.SourceClksControl.m_imoControl,
                m_systemClocksControl.SourceClksControl.m_ecoControl,
                m_systemClocksControl.SourceClksControl.m_extclkControl,
                m_systemClocksControl.SourceClksControl.m_althfControl,
                m_systemClocksControl.SourceClksControl.m_iloControl,
                m_systemClocksControl.SourceClksControl.m_piloControl,
                m_systemClocksControl.SourceClksControl.m_wcoControl,
                m_systemClocksControl.SourceClksControl.m_altlfControl
            };

            // Moves the FLL from its designer position to the column at x 400; each PLL is then
            // stacked below it.
            m_fllControl.Location = new System.Drawing.Point(FLLPLL_X, 30);
            m_fllControl.TabIndex = 21;
            m_fllControl.Initialize(modelClone, dwrMgr);

            int VERT_SPACING = 30;

            int drawX = FLLPLL_X;
            int drawY = m_fllControl.Bottom;

            List<CyMxS40PLLControl> pllList = new List<CyMxS40PLLControl>();
            // Each PLL goes 30 px below the previous control's bottom, with tab indexes following
            // the FLL's 21 (PLL0 gets 22, PLL1 gets 23).
            for (int i = 0; i < modelClone.NumPll; i++)
            {
                CyMxS40PLLControl pllControl = new CyMxS40PLLControl();
                pllControl.Initialize(modelClone, dwrMgr, i);
                pllControl.Location = new System.Drawing.Point(drawX, drawY + VERT_SPACING);
                pllControl.TabIndex = m_fllControl.TabIndex + i + 1;
                Controls.Add(pllControl);
                pllList.Add(pllControl);

                drawY = pllControl.Bottom;
            }

            drawX = PATHMUX_X;

            m_fllpllList = new List<CyClkSourceControl<CyMxS40ClockModel>>();
            m_fllpllList.Add(m_fllControl);
            m_fllpllList.AddRange(pllList);

            // Create the mux clock controls
            for (int i = 0; i < modelClone.NumClkPath; i++)
            {
                CyMxS40PathMuxControl muxControl = new CyMxS40PathMuxControl();
                muxControl.Initialize(modelClone, dwrMgr, i, m_allSrcControls, m_systemClocksControl.SourceClksControl.m_digSigControl);

                // With one PLL (Count 2): mux 0 is centred on the FLL, mux 1 on PLL0, mux 2 sits 6
                // px below PLL0, and mux 3 sits 6 px below mux 2.
                if (i < m_fllpllList.Count)
                {
                    // Centres the mux vertically on the block's left edge, so the horizontal line
                    // drawn from the mux's middle meets the block.
                    drawY = GetLeftCenter(m_fllpllList[i].Bounds).Y - muxControl.Height / 2;
                }
                else if (i == m_fllpllList.Count)
                {
                    drawY = m_fllpllList[i - 1].Bottom + 6;
                }
                else
                {
                    drawY = m_pathMuxControls[i - 1].Bottom + 6;
                }

                muxControl.Location = new Point(drawX, drawY);
                muxControl.TabIndex = i;
                Controls.Add(muxControl);
                m_pathMuxControls.Add(muxControl);
            }

            // The handler is called once directly so the colour list is filled before the first
            // paint.
            m_modelClone.ModelChanged += m_modelClone_ModelChanged;
            m_modelClone_ModelChanged(null, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PerformDispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Collects the sources the model knows, then converts each into a label pair and a colour
        /// for the drawn bus.
        /// </summary>
        private void m_modelClone_ModelChanged(object sender, EventArgs e)
        {
            List<CyClkSourceControlBase> connectedSources = new List<CyClkSourceControlBase>();

            // All digital signals appear as a single entry, keyed on the first GUID in the group.
            if (m_modelClone.IsKnownClockID(CyMxS40ClockInfoDigSig.GUIDS[0]))
                connectedSources.Add(m_systemClocksControl.SourceClksControl.m_digSigControl);

            foreach (CyClkSourceControlBase control in m_allSrcControls)
            {
                if (m_modelClone.IsKnownClockID(control.SignalId))
                {
                    ICyClockInfoQuery info = m_modelClone.GetClockInfoQueryByID(control.SignalId);
                    connectedSources.Add(control);
                }
            }

            bool isDigSigEnabled = false;
            // The group is drawn in its enabled colour as soon as any one digital signal is
            // enabled.
            for (int i = 0; i < m_modelClone.NumDigSig; i++)
            {
                ICyClockInfoQuery info = m_modelClone.GetClockInfoQueryByID(CyMxS40ClockInfoDigSig.GUIDS[i]);
                if (info != null && info.Enabled)
                {
                    isDigSigEnabled = true;
                    break;
                }
            }

            m_strColorPairs.Clear();
            foreach (CyClkSourceControlBase info in connectedSources)
            {
                string[] titleFreq;
                Color color;
                if (info.SignalId == CyMxS40ClockInfoDigSig.GUIDS[0])
                {
                    // The group's label shows the signal range, e.g. "[1..4]" when NumDigSig is 4.
                    titleFreq = new string[] {
                        m_systemClocksControl.SourceClksControl.m_digSigControl.SignalName,
                        string.Format("[1..{0}]", m_modelClone.NumDigSig) };

                    color = isDigSigEnabled ? info.EnabledColor : info.DisabledColor;
                }
                else
                {
                    titleFreq = ((CyClkSourceControl<CyMxS40ClockModel>)info).GetTitleAndFreq();
                    // The frequency string is wrapped in parentheses for display.
                    titleFreq[1] = string.Format("({0})", titleFreq[1]);

                    color = info.ClockEnabled ? info.EnabledColor : info.DisabledColor;
                }

                m_strColorPairs.Add(new Tuple<string[], Color>(titleFreq, color));
            }

            Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            DrawFromSources(g);
            DrawAroundFLLPLL(g);

            base.OnPaint(e);
        }

        private void DrawFromSources(Graphics g)
        {
            // The bus begins 20 px below the top of the first mux, so at least one clock path must
            // exist.
            DrawFromPreviousTab(g,
                m_strColorPairs,
                TEXT_X, ARROW_START_X, BUS_X,
                m_pathMuxControls[0].Top + 20, BUS_COLOR,
                m_pathMuxControls.ToArray());
        }

        /// <summary>
        /// The fat line sits TEXT_X pixels inside the minimum width.
        /// </summary>
        protected override int FatLineX
        {
            get
            {
                return MinimumSize.Width - TEXT_X;
            }
        }

        private void DrawAroundFLLPLL(Graphics g)
        {
            Color color;
            int farX, farY, nearX, nearY;

            // Each mux line starts at the vertical middle of its right edge and uses the colour of
            // the mux's selected source.
            for (int i = 0; i < m_modelClone.NumClkPath; i++)
            {
                CyMxS40PathMuxControl muxControl = m_pathMuxControls[i];

                farX = muxControl.Right;
                farY = muxControl.Top + muxControl.Height / 2;
                color = muxControl.ColorOfSource;

                string labelName = CyMxS40ClockInfoHFCLK.GetRootPathName(i);

                if (i < m_fllpllList.Count)
                {
                    CyClkSourceControl<CyMxS40ClockModel> fllpllControl = m_fllpllList[i];

                    // Enabled: the line runs in the mux colour into the block's left side, then
                    // leaves its right side in the block's own colour.
                    if (fllpllControl.ClockEnabled)
                    {
                        nearX = fllpllControl.Left;
                        DrawLineLeftToRight(farX, nearX, color, farY, g);

                        color = fllpllControl.EnabledColor;
                        DrawToFatLineX(new Point(fllpllControl.Right, farY), g, color, labelName);
                    }
                    else
                    {
                        // Disabled: the line detours around the block in the mux colour. For the
                        // FLL at x 400 to 585 with top 30, it goes left to x 380, up to y 20,
                        // across to x 605 and back down.
                        const int EXTEND_LEFT = 20;
                        const int EXTEND_TALL = 10;

                        nearX = fllpllControl.Left - EXTEND_LEFT;
                        DrawLineSegment(new Point(farX, farY), new Point(nearX + 1, farY), g, color);
                        farX = nearX;
                        int nearY2 = fllpllControl.Top - EXTEND_TALL;
                        DrawLineSegment(new Point(farX, farY), new Point(farX, nearY2), g, color);
                        nearX = fllpllControl.Right + EXTEND_LEFT;
                        DrawLineSegment(new Point(farX - 1, nearY2), new Point(nearX + 1, nearY2), g, color);
                        DrawLineSegment(new Point(nearX, nearY2), new Point(nearX, farY), g, color);

                        DrawToFatLineX(new Point(nearX - 1, farY), g, color, labelName);
                    }
                }
                else
                {
                    // Paths beyond the FLL/PLL count go straight from the mux to the fat line.
                    DrawToFatLineX(new Point(farX, farY), g, color, labelName);
                }

            }
        }

        /// <summary>
        /// Mirrors the colour choice in DrawAroundFLLPLL: an enabled FLL/PLL's colour, otherwise
        /// the colour of the mux's source.
        /// </summary>
        internal Color[] GetColorOfRootPaths()
        {
            Color[] colors = new Color[m_modelClone.NumClkPath];
            for (int i = 0; i < m_modelClone.NumClkPath; i++)
            {
                CyMxS40PathMuxControl muxControl = m_pathMuxControls[i];
                Color color = muxControl.ColorOfSource;

                if (i < m_fllpllList.Count)
                {
                    CyClkSourceControl<CyMxS40ClockModel> fllpllControl = m_fllpllList[i];
                    if (fllpllControl.ClockEnabled)
                    {
                        color = fllpllControl.EnabledColor;
                    }
                }

                colors[i] = color;
            }

            return colors;
        }

        public override Size RequiredMinimumSize
        {
            get
            {
                // Height reaches the lower of the last mux and the last FLL/PLL; width is the
                // FLL's right edge plus BUS_X, e.g. 585 + 120 = 705, with padding added.
                int height = Math.Max(
                    m_pathMuxControls[m_pathMuxControls.Count - 1].Bottom,
                    m_fllpllList[m_fllpllList.Count - 1].Bottom);

                return new Size(m_fllControl.Right + BUS_X + PaddingForDrawing, height + PaddingForDrawing);
            }
        }

        private void InitializeComponent()
        {
            this.m_fllControl = new CyMxS40FLLControl();
            this.SuspendLayout();

            this.m_fllControl.BackColor = System.Drawing.Color.FromArgb(206, 217, 0);
            this.m_fllControl.ClockEnabled = true;
            this.m_fllControl.DrawBackgroundGradient = true;
            this.m_fllControl.Location = new System.Drawing.Point(388, 28);
            this.m_fllControl.Name = "m_fllControl";
            this.m_fllControl.Size = new System.Drawing.Size(185, 95);
            this.m_fllControl.SpanTitle = false;
            this.m_fllControl.TabIndex = 2;

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_fllControl);
            this.Name = "CyMxS40MuxesFllPllsControl";
            this.Size = new System.Drawing.Size(782, 571);
            this.ResumeLayout(false);
        }
    }
    #endregion
}
