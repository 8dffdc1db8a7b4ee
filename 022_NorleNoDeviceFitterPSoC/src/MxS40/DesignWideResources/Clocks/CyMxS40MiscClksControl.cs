/*
 * Lays out five clock blocks (LFCLK, backup, timer, pump and SysTick) on a white scrolling panel,
 * and paints a labelled arrow into each block from each of its possible input clocks. The owning
 * system-clocks control is passed in at construction. Initialize builds the source lists from that
 * owner's source and HF clock controls, hands them and the shared model clone to each block, and
 * subscribes to ModelChanged. OnPaint reads those lists, so Initialize must run before the first
 * paint. Every model change calls Refresh, which repaints the arrows. A source is labelled only
 * when the model has clock info for its ID, and its colour follows the source's enabled state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources;

// ReSharper disable InconsistentNaming
namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40MiscClksControl : CySysClksControlBase
    {
        /// <summary>
        /// The x that Initialize moves the left column (LFCLK, timer, pump) to, replacing the
        /// designer's 156.
        /// </summary>
        private const int LFCLK_X = 150;
        /// <summary>
        /// The x for the right column (backup, SysTick), replacing the designer's 374.
        /// </summary>
        private const int SYSTICK_X = 450;
        /// <summary>
        /// Each input arrow starts this many pixels left of its block's left edge.
        /// </summary>
        private const int SRC_ARROW_LEN_X = 20;
        /// <summary>
        /// Vertical step between successive input labels on the same block.
        /// </summary>
        private const int SRC_LBL_Y_GAP = 20;

        private IContainer components;
        /// <summary>
        /// Internal, and also used as an input source for the backup and SysTick blocks.
        /// </summary>
        internal CyMxS40LFClkControl m_lfclkControl;
        internal CyMxS40BakClkControl m_bakclkControl;
        private CyMxS40SysTickControl m_systickControl;
        private CyMxS40PumpClkControl m_pumpClkControl;
        private CyMxS40TimerClkControl m_timerClkControl;
        /// <summary>
        /// Model shared with every child block; it is set to null again on dispose.
        /// </summary>
        private CyMxS40ClockModel m_modelClone;
        private CyMxS40SystemClocksControl m_systemClocksControl;
        /// <summary>
        /// Built in Initialize; its order sets the top-to-bottom order of the LFCLK input labels.
        /// </summary>
        private CyClkSourceControlBase[] m_lfclkSourceControls;
        /// <summary>
        /// Built in Initialize; it includes the timer and LFCLK blocks' own outputs as well as raw
        /// sources.
        /// </summary>
        private CyClkSourceControlBase[] m_systickSourceControls;

        #region Cleanup
        protected override void Dispose(bool disposing)
        {
            // Model unhooking happens only on a managed dispose, before the designer container and
            // base are disposed.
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

        private void InitializeComponent()
        {
            m_bakclkControl = new CyMxS40BakClkControl();
            m_lfclkControl = new CyMxS40LFClkControl();
            m_systickControl = new CyMxS40SysTickControl();
            m_pumpClkControl = new CyMxS40PumpClkControl();
            m_timerClkControl = new CyMxS40TimerClkControl();

            SuspendLayout();

            // m_bakclkControl
            m_bakclkControl.BackColor = Color.FromArgb(217, 150, 148);
            m_bakclkControl.ClockEnabled = true;
            m_bakclkControl.DrawBackgroundGradient = true;
            m_bakclkControl.Location = new Point(374, 22);
            m_bakclkControl.Name = "m_bakclkControl";
            m_bakclkControl.Size = new Size(154, 85);
            m_bakclkControl.SpanTitle = false;
            m_bakclkControl.TabIndex = 1;

            // m_lfclkControl
            m_lfclkControl.BackColor = Color.FromArgb(217, 150, 148);
            m_lfclkControl.ClockEnabled = true;
            m_lfclkControl.DrawBackgroundGradient = true;
            m_lfclkControl.Location = new Point(156, 22);
            m_lfclkControl.Name = "m_lfclkControl";
            m_lfclkControl.Size = new Size(154, 85);
            m_lfclkControl.SpanTitle = false;
            m_lfclkControl.TabIndex = 0;

            // m_systickControl
            m_systickControl.BackColor = Color.Thistle;
            m_systickControl.ClockEnabled = true;
            m_systickControl.DrawBackgroundGradient = true;
            m_systickControl.Location = new Point(374, 140);
            m_systickControl.Name = "m_systickControl";
            m_systickControl.Size = new Size(154, 85);
            m_systickControl.SpanTitle = false;
            m_systickControl.TabIndex = 29;

            // m_pumpClkControl
            m_pumpClkControl.BackColor = Color.FromArgb(157, 204, 88);
            m_pumpClkControl.ClockEnabled = true;
            m_pumpClkControl.DrawBackgroundGradient = true;
            m_pumpClkControl.Location = new Point(156, 320);
            m_pumpClkControl.Name = "m_pumpClkControl";
            m_pumpClkControl.Size = new Size(154, 151);
            m_pumpClkControl.SpanTitle = false;
            m_pumpClkControl.TabIndex = 28;

            // m_timerClkControl
            m_timerClkControl.BackColor = Color.FromArgb(206, 217, 0);
            m_timerClkControl.ClockEnabled = true;
            m_timerClkControl.DrawBackgroundGradient = true;
            m_timerClkControl.Location = new Point(156, 140);
            m_timerClkControl.Name = "m_timerClkControl";
            m_timerClkControl.Size = new Size(154, 147);
            m_timerClkControl.SpanTitle = false;
            m_timerClkControl.TabIndex = 27;

            AutoScaleMode = AutoScaleMode.Inherit;
            AutoScroll = true;
            BackColor = Color.White;
            Controls.Add(m_systickControl);
            Controls.Add(m_pumpClkControl);
            Controls.Add(m_timerClkControl);
            Controls.Add(m_bakclkControl);
            Controls.Add(m_lfclkControl);
            Name = "CyMxS40MiscClksControl";
            Size = new Size(906, 545);

            ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Stores the owner before building the child controls; Initialize and OnPaint later read
        /// its SourceClksControl and HFClksControl.
        /// </summary>
        public CyMxS40MiscClksControl(CyMxS40SystemClocksControl systemClocksControl)
        {
            m_systemClocksControl = systemClocksControl;
            InitializeComponent();
        }

        private void PerformDispose()
        {
            // Null check covers a control disposed without Initialize ever having run.
            if (m_modelClone != null)
            {
                // Unhooks the handler so the model no longer calls Refresh on a disposed control.
                m_modelClone.ModelChanged -= m_modelClone_ModelChanged;
            }
            m_modelClone = null;
        }

        internal void Initialize(CyMxS40ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            m_modelClone = modelClone;

            // LFCLK
            m_lfclkSourceControls = new CyClkSourceControlBase[]
            {
                m_systemClocksControl.SourceClksControl.m_iloControl, 
                m_systemClocksControl.SourceClksControl.m_piloControl,
                m_systemClocksControl.SourceClksControl.m_wcoControl,
                m_systemClocksControl.SourceClksControl.m_altlfControl
            };
            // Sources are ILO, PILO, WCO and ALTLF, in that order, which is also their label
            // order.
            m_lfclkControl.Initialize(modelClone, dwrMgr, m_lfclkSourceControls);
            
            // Only X is forced to the column; Y keeps its designer value.
            m_lfclkControl.Location = new Point (LFCLK_X, m_lfclkControl.Location.Y);
            // The backup clock can take WCO directly or the LFCLK block's output.
            CyClkSourceControlBase[] bakclkSourceControls = new CyClkSourceControlBase[] 
            { 
                m_systemClocksControl.SourceClksControl.m_wcoControl,
                m_lfclkControl
            };

            m_bakclkControl.Initialize(modelClone, dwrMgr, bakclkSourceControls);
            m_bakclkControl.Location = new Point(SYSTICK_X, m_bakclkControl.Location.Y);

            // TIME CLK
            ICyClkMuxInputControl[] timerSourceControls = new ICyClkMuxInputControl[]
            {
                m_systemClocksControl.HFClksControl.m_hfClkControls[0], // HFCLK[0], 
                m_systemClocksControl.SourceClksControl.m_imoControl // IMO
            };
            // Timer inputs are HFCLK[0] and IMO, typed as mux inputs rather than source controls.
            m_timerClkControl.Initialize(modelClone, dwrMgr, timerSourceControls);
            m_timerClkControl.Location = new Point(LFCLK_X, m_timerClkControl.Location.Y);

            // PUMP CLK
            m_pumpClkControl.Initialize(modelClone, dwrMgr);
            m_pumpClkControl.Location = new Point(LFCLK_X, m_pumpClkControl.Location.Y);

            // SYSTICK CLK
            m_systickSourceControls = new CyClkSourceControlBase[] {
                m_timerClkControl,
                m_systemClocksControl.SourceClksControl.m_imoControl,
                m_systemClocksControl.SourceClksControl.m_ecoControl,
                m_lfclkControl
            };
            // SysTick can be fed by the timer block, IMO, ECO or the LFCLK block.
            m_systickControl.Initialize(modelClone, dwrMgr, m_systickSourceControls);
            m_systickControl.Location = new Point(SYSTICK_X, m_systickControl.Location.Y);

            m_modelClone.ModelChanged += m_modelClone_ModelChanged;
            // Calls the handler directly with null arguments so the panel repaints once with the
            // current state; the handler ignores both arguments.
            m_modelClone_ModelChanged(null, null);
        }

        private void m_modelClone_ModelChanged(object sender, EventArgs e)
        {
            // Invalidates and repaints at once, which reaches OnPaint.
            Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            List<Tuple<string, Color>> srcLabelAndColors = new List<Tuple<string, Color>>();
            Graphics g = e.Graphics;
            
            int startPointX, line_y;
            ICyClockInfoQuery clientClkInfo;
            Color lineColor;
            string srcLabel;

            // LFCLK: Get the source (inputs) labels for LFCLK input mux            
            foreach (CyClkSourceControlBase source in m_lfclkSourceControls)
            {
                // Sources the model has no clock info for are left out, so the labels that remain
                // stack with no gaps.
                clientClkInfo = m_modelClone.GetClockInfoQueryByID(source.SignalId);
                if (clientClkInfo != null)
                {
                    srcLabelAndColors.Add(Tuple.Create(source.SignalName, source.ClockEnabled ? source.EnabledColor : source.DisabledColor));
                }
            }
            startPointX = m_lfclkControl.Left - SRC_ARROW_LEN_X;

            // The first label lines up with the y of the block's title-left point.
            Point p = GetTitleLeft(m_lfclkControl.Bounds);
            line_y = p.Y;// LFCLK

            // LFCLK: Draw input labels
            for (int i = 0; i < srcLabelAndColors.Count; i++)
            {
                DrawLineLeftToRightWithText(startPointX, m_lfclkControl.Left, srcLabelAndColors[i].Item2, line_y, srcLabelAndColors[i].Item1, CyDirection.RIGHT, g);
                // For example, three known sources are drawn at y, y+20 and y+40.
                line_y += SRC_LBL_Y_GAP;
            }

            // BACKUPCLK
            startPointX = m_bakclkControl.Left - SRC_ARROW_LEN_X;
            p = GetTitleLeft(m_bakclkControl.Bounds);
            line_y = p.Y;

            {
                /* parent clock */
                srcLabel = m_lfclkControl.SignalName;
                // The LFCLK arrow into the backup block is always drawn, with no model lookup.
                lineColor = m_lfclkControl.ClockEnabled ? m_lfclkControl.EnabledColor : m_lfclkControl.DisabledColor;
                DrawLineLeftToRightWithText(startPointX, m_bakclkControl.Left, lineColor, line_y, srcLabel, CyDirection.RIGHT, g);
            }

            CyClkSourceControlBase wcoSrcClk = m_systemClocksControl.SourceClksControl.m_wcoControl;

            clientClkInfo = m_modelClone.GetClockInfoQueryByID(wcoSrcClk.SignalId);
            // WCO gets a second arrow, one gap below, only when the model knows it.
            if (clientClkInfo != null)
            {
                /* parent clock */
                line_y += SRC_LBL_Y_GAP;
                srcLabel = wcoSrcClk.SignalName;
                lineColor = wcoSrcClk.ClockEnabled ? wcoSrcClk.EnabledColor : wcoSrcClk.DisabledColor;
                DrawLineLeftToRightWithText(startPointX, m_bakclkControl.Left, lineColor, line_y, srcLabel, CyDirection.RIGHT, g);
            }

            // Assumes at least one HF clock control exists; HFCLK[0] feeds both the timer and pump
            // labels.
            CyMxS40HfClkControl hf0ClkControl = m_systemClocksControl.HFClksControl.m_hfClkControls[0];

            {/* timer clock */
                srcLabel = hf0ClkControl.SignalName;
                // HFCLK[0] is always drawn in its enabled colour, whatever its state.
                lineColor = hf0ClkControl.EnabledColor;
                startPointX = m_timerClkControl.Left - SRC_ARROW_LEN_X;
                p = GetTitleLeft(m_timerClkControl.Bounds);
                line_y = p.Y;
                DrawLineLeftToRightWithText(startPointX, m_timerClkControl.Left, lineColor, line_y, srcLabel, CyDirection.RIGHT, g);
                {/* source clocks */
                    CyClkSourceControlBase imoSrcClk = m_systemClocksControl.SourceClksControl.m_imoControl;

                    /* parent clock (which is always IMO) */
                    line_y += SRC_LBL_Y_GAP;
                    // The second timer input is always IMO, drawn one gap below HFCLK[0].
                    srcLabel = imoSrcClk.SignalName; // name of IMO src clock
                    lineColor = imoSrcClk.ClockEnabled ? imoSrcClk.EnabledColor : imoSrcClk.DisabledColor;
                    DrawLineLeftToRightWithText(startPointX, m_timerClkControl.Left, lineColor, line_y, srcLabel, CyDirection.RIGHT, g);
                }
            }

            {/* systick clock */
                startPointX = m_systickControl.Left - SRC_ARROW_LEN_X;
                p = GetTitleLeft(m_systickControl.Bounds);
                line_y = p.Y;

                for (int i = 0; i < m_systickSourceControls.Length; i++)
                {
                    // Same filtering as LFCLK: y advances only after a label is actually drawn.
                    clientClkInfo = m_modelClone.GetClockInfoQueryByID(m_systickSourceControls[i].SignalId);

                    if (clientClkInfo != null)
                    {
                        srcLabel = m_systickSourceControls[i].SignalName;
                        lineColor = m_systickSourceControls[i].ClockEnabled ? m_systickSourceControls[i].EnabledColor : m_systickSourceControls[i].DisabledColor;
                        DrawLineLeftToRightWithText(startPointX, m_systickControl.Left, lineColor, line_y, srcLabel, CyDirection.RIGHT, g);
                        line_y += SRC_LBL_Y_GAP;
                    }
                }
            }

            {/* pump clock */
                // With more than one clock path the label names the whole range, e.g. NumClkPath 3
                // gives "PathMux0..2"; with one path or fewer it is HFCLK[0]'s name.
                srcLabel = m_modelClone.NumClkPath > 1 ? string.Format("{0}0..{1}", "PathMux", m_modelClone.NumClkPath - 1) : hf0ClkControl.SignalName;
                lineColor = hf0ClkControl.EnabledColor;
                startPointX = m_pumpClkControl.Left - SRC_ARROW_LEN_X;
                p = GetTitleLeft(m_pumpClkControl.Bounds);
                line_y = p.Y;
                // Ends at the timer block's left edge; after Initialize both blocks sit at
                // LFCLK_X.
                DrawLineLeftToRightWithText(startPointX, m_timerClkControl.Left, lineColor, line_y, srcLabel, CyDirection.RIGHT, g, true);
            }

            base.OnPaint(e);
        }
        #region Overrides of CyResourceControl
        /// <summary>
        /// Right edge of SysTick (the right column) and bottom of the pump block (the lowest block,
        /// 320+151 in the designer), each plus drawing padding.
        /// </summary>
        public override Size RequiredMinimumSize
        { get { return new Size(m_systickControl.Right + this.PaddingForDrawing, this.m_pumpClkControl.Bottom + this.PaddingForDrawing); } }
        #endregion
    }
}
// ReSharper restore InconsistentNaming
