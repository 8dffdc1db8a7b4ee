/*
 * Draws a diagram of the low-frequency clock sources and the watchdog and RTC blocks they feed,
 * placing child clock controls and painting the wires between them. Initialize binds each child to
 * one shared model clone and registers which children may drive the LFCLK selector and the RTC
 * mux. It also subscribes to ModelChanged, so every model change calls Refresh and repaints the
 * whole diagram. OnPaint then runs per-source helpers that ask the model which clock currently
 * feeds LFCLK or the watchdog, and color each wire with that source's enabled or disabled color.
 * WCO and RTC parts appear only when the model reports that optional clock, RCOSC only for the
 * BLE2 block, and Dispose removes the model subscription.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyM0S8SrssLFSysClksControl : CySysClksControlBase
    {
        #region Fields

        /// <summary>
        /// Set only by Initialize and read by every paint helper, so the control must not paint
        /// before Initialize has run or these helpers dereference null.
        /// </summary>
        private CyM0S8ClockModel m_modelClone;
        /// <summary>
        /// Never added to Controls; it exists only as the "None" choice offered to the RTC mux.
        /// </summary>
        private CyRtcInputNoneControl m_rtcInputNone;

        #endregion

        #region Constructor

        public CyM0S8SrssLFSysClksControl()
        {
            InitializeComponent();

            // Created here rather than in InitializeComponent, so the designer never places it on
            // the surface.
            m_rtcInputNone = new CyRtcInputNoneControl();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Unsubscribing lets the model no longer hold this control through the handler, and stops
        /// Refresh calls after disposal.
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
        /// With the designer layout this is (131 + 254) / 2 = 192, halfway between the bottom of
        /// LFCLK and the top of the second watchdog, where the fork line runs.
        /// </summary>
        private int WDTInLineY { get { return (m_lfclkControl.Bottom + m_wdtControl2.Top) / 2; } }

        /// <summary>
        /// With the designer layout the mux bottom is 415 + 41 = 456, so the line sits at 463.
        /// </summary>
        protected override int FatLineY { get { return m_rtcMuxControl.Bottom + 7; } }

        private void ILOPaint(PaintEventArgs e)
        {
            string outputClockId = m_modelClone.GetSourceClockId(m_lfclkControl.SignalId);
            // The wire is lit only when LFCLK is enabled and its selected source is this ILO
            // control; otherwise it uses the ILO disabled color.
            Color inputColor = (m_lfclkControl.ClockEnabled && outputClockId == m_iloControl.SignalId) ? m_iloControl.EnabledColor : m_iloControl.DisabledColor;

            int iLOOutputY = m_iloControl.Bounds.Top + 15;
            // Despite the name this is an x coordinate, the horizontal center of LFCLK: 290 + 181
            // / 2 = 380 in the designer layout.
            int lFCLKControlHalfWidth = m_lfclkControl.Left + m_lfclkControl.Width / 2;
            DrawLineSegment(new Point(m_iloControl.Right, iLOOutputY), new Point(lFCLKControlHalfWidth, iLOOutputY), e.Graphics, inputColor, false);
            // The wire runs right from the ILO at y = 3 + 15 = 18 to x = 380, then down into the
            // top of LFCLK.
            DrawLineTopToBottom(iLOOutputY, m_lfclkControl.Top, inputColor, lFCLKControlHalfWidth, e.Graphics);
        }

        private void WCOPaint(PaintEventArgs e)
        {
            string outputClockId = m_modelClone.GetSourceClockId(m_lfclkControl.SignalId);
            Color inputColor = (m_lfclkControl.ClockEnabled && outputClockId == m_wcoControl.SignalId) ? m_wcoControl.EnabledColor : m_wcoControl.DisabledColor;

            int wCOOutputY = m_wcoControl.Bounds.Top + 15;
            // Enters LFCLK 20 pixels from its right edge (471 - 20 = 451 in the designer layout),
            // keeping it apart from the ILO entry at the center.
            int lFCLKControlDepature = m_lfclkControl.Right - 20;
            DrawLineSegment(new Point(m_wcoControl.Left, wCOOutputY), new Point(lFCLKControlDepature, wCOOutputY), e.Graphics, inputColor, false);
            DrawLineTopToBottom(wCOOutputY, m_lfclkControl.Top, inputColor, lFCLKControlDepature, e.Graphics);
        }

        private void RCOSCPaint(PaintEventArgs e)
        {
            string outputClockId = m_modelClone.GetSourceClockId(m_lfclkControl.SignalId);
            Color inputColor = (m_lfclkControl.ClockEnabled && outputClockId == m_rcoscControl.SignalId) ? m_rcoscControl.EnabledColor : m_rcoscControl.DisabledColor;

            int rcoscOutputY = m_rcoscControl.Top + 15;
            // Midpoint of the gap between RCOSC and LFCLK: 241 + (290 - 241) / 2 = 265 with the
            // designer layout.
            int separatorX = m_rcoscControl.Right + (m_lfclkControl.Left - m_rcoscControl.Right) / 2;
            // RCOSC sits lower than LFCLK's top, so its wire climbs to 15 pixels above LFCLK (y =
            // 28) before turning right toward the entry at LFCLK's left edge + 20 = 310.
            int lfClkTop = m_lfclkControl.Top - 15;
            int lFCLKControlDepature = m_lfclkControl.Left + 20;
            DrawLineSegment(new Point(m_rcoscControl.Right, rcoscOutputY), new Point(separatorX, rcoscOutputY), e.Graphics, inputColor, false);
            DrawLineSegment(new Point(separatorX, rcoscOutputY), new Point(separatorX, lfClkTop), e.Graphics, inputColor, false);
            DrawLineSegment(new Point(separatorX, lfClkTop), new Point(lFCLKControlDepature, lfClkTop), e.Graphics, inputColor, false);
            DrawLineTopToBottom(lfClkTop, m_lfclkControl.Top, inputColor, lFCLKControlDepature, e.Graphics);
        }

        private void LFCLKPaint(PaintEventArgs e)
        {
            string outputClockId = m_modelClone.GetSourceClockId(m_lfclkControl.SignalId);
            // This color covers only two cases: the ILO enabled color when LFCLK is enabled and
            // fed by the ILO, and the WCO enabled color in every other case.
            Color ilo_wcoColor = (m_lfclkControl.ClockEnabled && outputClockId == m_iloControl.SignalId) ? m_iloControl.EnabledColor : m_wcoControl.EnabledColor;

            int wdt1OffsetX = m_wdtControl1.Left + m_wdtControl1.Width / 2;

            // Midpoint between the second watchdog's right edge and the ISR control's left edge:
            // (484 + 551) / 2 = 517 in the designer layout; the branch to the third watchdog drops
            // from here.
            int wdt2OffsetOffsetX = (m_wdtIsrControl.Left + m_wdtControl2.Right) / 2;

            int wdt3OffsetX = m_wdtControl3.Left + m_wdtControl3.Width / 2;

            int midHorizontalLineY = WDTInLineY;
            // With the designer layout (254 + 329) / 2 = 291, between the tops of the second and
            // third watchdogs, where the branch turns toward the third one.
            int wdt2WDT3Y = (m_wdtControl2.Top + m_wdtControl3.Top) / 2;

            // The LFCLK output first runs down into the second watchdog; the fork at y = 192 then
            // branches left to the first watchdog and right, via y = 291, to the third.
            DrawFromBottomClockToTopClock(e.Graphics, ilo_wcoColor, m_lfclkControl, m_wdtControl2);

            // draw the "fork"
            DrawDot(new Point(m_wdtControl2.Left + m_wdtControl2.Width / 2, midHorizontalLineY), e.Graphics, ilo_wcoColor);
            DrawLineSegment(new Point(wdt1OffsetX, midHorizontalLineY), new Point(wdt2OffsetOffsetX, midHorizontalLineY), e.Graphics, ilo_wcoColor, false);
            DrawLineSegment(new Point(wdt2OffsetOffsetX, midHorizontalLineY), new Point(wdt2OffsetOffsetX, wdt2WDT3Y), e.Graphics, ilo_wcoColor, false);
            DrawLineSegment(new Point(wdt2OffsetOffsetX, wdt2WDT3Y), new Point(wdt3OffsetX, wdt2WDT3Y), e.Graphics, ilo_wcoColor, false);
            DrawFromLineToTopCenter(e.Graphics, ilo_wcoColor, m_wdtControl1.Bounds, midHorizontalLineY, 0, false);
            DrawFromLineToTopCenter(e.Graphics, ilo_wcoColor, m_wdtControl3.Bounds, wdt2WDT3Y, 0, false);

            // LFClk to PLL through "fork"
            if (m_modelClone.IsClkPresentOnDsi(CyM0S8ClockModel.ClkDsiSignal.DSI_IN1_PLL1))
            {
                // Fixed x of 20 where the LFClk label starts, to the left of the first watchdog.
                int level = 20;
                Point labelStart = new Point(level, midHorizontalLineY);
                DrawToFatLine(labelStart, e.Graphics, FONT, ilo_wcoColor, TEXT_COLOR, "LFClk", false);
                DrawDot(new Point(wdt1OffsetX, midHorizontalLineY), e.Graphics, ilo_wcoColor);
                // A 2-pixel line from the first watchdog's center (x = 137) left to the label at x
                // = 20, joined by the dot drawn just above.
                using (Pen p = new Pen(ilo_wcoColor, 2.0f))
                    e.Graphics.DrawLine(p, wdt1OffsetX, midHorizontalLineY, level, midHorizontalLineY);
            }

            if (m_modelClone.IsOptionalClockAvailable(CyOptionalClocks.WCO))
            {
                WdtOutputsPaint(e.Graphics);

                // The RTC mux selection is read from the model under the same id passed to the
                // mux's Initialize below.
                string inputClockId1 = m_modelClone.GetSourceClockId("94835B23-A1C6-4386-9A1F-A6C9073F9668");
                bool inputClockIdIsNone = (inputClockId1 == String.Empty);
                if (!inputClockIdIsNone)
                {
                    Point end = new Point((m_rtcMuxControl.Left + m_rtcMuxControl.Right) / 2, m_rtcMuxControl.Bottom);
                    // The RTC label is drawn from the bottom center of the mux, at x = (264 + 494)
                    // / 2 = 379 in the designer layout.
                    DrawToFatLine(end, e.Graphics, FONT, m_rtcMuxControl.EnabledColor, TEXT_COLOR, "RTC");
                }
            }
        }

        private void WdtOutputsPaint(Graphics g)
        {
            Color ilo_wcoColor;
            // The watchdog outputs are colored by the watchdog's own source, not LFCLK's: ILO or
            // WCO enabled color on a match, else the ILO disabled color.
            string inputClockIdWDT = m_modelClone.GetSourceClockId("9A908CA6-5BB3-4db0-B098-959E5D90882B");
            if (inputClockIdWDT == m_iloControl.SignalId)
                ilo_wcoColor = m_iloControl.EnabledColor;
            else if (inputClockIdWDT == m_wcoControl.SignalId)
                ilo_wcoColor = m_wcoControl.EnabledColor;
            else
                ilo_wcoColor = m_iloControl.DisabledColor;

            int fromWDT1Y = m_wdtControl1.Top + 15;
            // Halfway between the second watchdog's bottom and the mux top: (384 + 415) / 2 = 399
            // in the designer layout.
            int wdt2WDT3Y = (m_wdtControl2.Bottom + m_rtcMuxControl.Top) / 2;

            int wdt1YDepartureHorzPos = (m_wdtControl1.Right + m_wdtControl2.Left) / 2;
            int clkRtcX = (m_rtcMuxControl.Left + m_rtcMuxControl.Right) / 2;
            // The three mux entries sit 15 pixels apart around its center: 364, 379 and 394 in the
            // designer layout.
            int wdtDepartureX_1 = clkRtcX - 15;
            int wdtDepartureX_2 = clkRtcX + 15;
            int wdt3YDepartureHorzPos = (m_wdtControl2.Right + m_wdtControl3.Left) / 2;

            // The first watchdog's output leaves its right edge at y = 344, drops at x = 258 to y
            // = 399 and runs to the left mux entry; the third mirrors this from its left edge via
            // x = 500.
            DrawLineSegment(new Point(m_wdtControl1.Right, fromWDT1Y), new Point(wdt1YDepartureHorzPos, fromWDT1Y), g, ilo_wcoColor, false);
            DrawLineSegment(new Point(wdt1YDepartureHorzPos, fromWDT1Y), new Point(wdt1YDepartureHorzPos, wdt2WDT3Y), g, ilo_wcoColor, false);
            DrawLineSegment(new Point(wdt1YDepartureHorzPos, wdt2WDT3Y), new Point(wdtDepartureX_1, wdt2WDT3Y), g, ilo_wcoColor, false);

            DrawLineSegment(new Point(m_wdtControl3.Left, fromWDT1Y), new Point(wdt3YDepartureHorzPos, fromWDT1Y), g, ilo_wcoColor, false);
            DrawLineSegment(new Point(wdt3YDepartureHorzPos, fromWDT1Y), new Point(wdt3YDepartureHorzPos, wdt2WDT3Y), g, ilo_wcoColor, false);
            DrawLineSegment(new Point(wdt3YDepartureHorzPos, wdt2WDT3Y), new Point(wdtDepartureX_2, wdt2WDT3Y), g, ilo_wcoColor, false);

            DrawLineTopToBottom(wdt2WDT3Y, m_rtcMuxControl.Top, ilo_wcoColor, wdtDepartureX_1, g);
            // The second watchdog sits directly above the mux, so its output drops straight into
            // the center entry.
            DrawLineTopToBottom(m_wdtControl2.Bottom, m_rtcMuxControl.Top, ilo_wcoColor, clkRtcX, g);
            DrawLineTopToBottom(wdt2WDT3Y, m_rtcMuxControl.Top, ilo_wcoColor, wdtDepartureX_2, g);
        }
        #endregion

        /// <summary>
        /// Wires are drawn on this control's surface before the base paint; WCO and RCOSC wires
        /// appear only for the parts that Initialize set up.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            ILOPaint(e);

            if (m_modelClone.IsOptionalClockAvailable(CyOptionalClocks.WCO)) WCOPaint(e);

            LFCLKPaint(e);

            if (m_modelClone.IsBLE2Block) RCOSCPaint(e);

            base.OnPaint(e);
        }

        /// <summary>
        /// Order matters: each candidate input is registered before the selector or mux that offers
        /// it is initialized, and the event is subscribed last so no repaint runs during setup.
        /// </summary>
        internal void Initialize(CyM0S8ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            m_modelClone = modelClone;

            m_iloControl.Initialize(modelClone, dwrMgr);
            m_lfclkControl.AddPossibleInputClk(m_iloControl);

            m_wdtIsrControl.Initialize(modelClone, dwrMgr);

            m_rtcInputNone.Initialize(modelClone, dwrMgr);
            m_wdtControl1.Initialize("D09AF12C-2C44-4974-99B3-662843C5DC35", modelClone, dwrMgr);
            m_wdtControl2.Initialize("002F1065-3E80-4855-857A-F0028A50C622", modelClone, dwrMgr);
            m_wdtControl3.Initialize("6237B83A-0D23-454D-B9E0-FDDE55BDD181", modelClone, dwrMgr);

            if (modelClone.IsOptionalClockAvailable(CyOptionalClocks.WCO))
            {
                m_wcoControl.Initialize(modelClone, dwrMgr);
                m_lfclkControl.AddPossibleInputClk(m_wcoControl);

                // The "None" entry is added before the three watchdogs, so it comes first among
                // the mux's possible inputs.
                m_rtcMuxControl.AddPossibleInputClk(m_rtcInputNone);

                m_rtcMuxControl.AddPossibleInputClk(m_wdtControl1);
                m_rtcMuxControl.AddPossibleInputClk(m_wdtControl2);
                m_rtcMuxControl.AddPossibleInputClk(m_wdtControl3);

                m_rtcMuxControl.Initialize(modelClone, dwrMgr, "94835B23-A1C6-4386-9A1F-A6C9073F9668", "RTC_Sel");
            }
            else
            {
                // Without WCO the WCO and RTC mux controls stay in Controls but are hidden, and
                // the paint helpers skip their wires.
                m_wcoControl.Visible = false;
                m_rtcMuxControl.Visible = false;
            }

            // Compares the watchdog's current source id in the model with a fixed id; on a match
            // the WCO control is registered as an LFCLK input here as well.
            if (modelClone.GetSourceClockId("9A908CA6-5BB3-4db0-B098-959E5D90882B") == "238B4C77-851C-44d4-8040-C396F09E3440")
            {
                m_lfclkControl.AddPossibleInputClk(m_wcoControl);
            }

            if (modelClone.IsBLE2Block)
            {
                m_rcoscControl.Initialize(modelClone, dwrMgr);
                m_lfclkControl.AddPossibleInputClk(m_rcoscControl);
            }
            else
            {
                // RCOSC is removed from Controls rather than hidden, so it takes no part in layout
                // or painting.
                Controls.Remove(m_rcoscControl);
            }

            // Initialized last, after every possible input has been registered for it.
            m_lfclkControl.Initialize(modelClone, dwrMgr);

            m_modelClone.ModelChanged += m_modelClone_ModelChanged;
        }

        /// <summary>
        /// Refresh repaints at once, so wire colors follow every model change.
        /// </summary>
        void m_modelClone_ModelChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Model unsubscription runs only on explicit disposal, before the designer components and
        /// the base control are released.
        /// </summary>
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

        private void InitializeComponent()
        {
            this.m_rcoscControl = new CyRcoscControl();
            this.m_wdtIsrControl = new CyWDTISRControl();
            this.m_rtcMuxControl = new CyRtcSelMuxCtrl();
            this.m_wdtControl3 = new CyWdtControlLimited();
            this.m_wdtControl2 = new CyWdtControlFull();
            this.m_wdtControl1 = new CyWdtControlFull();
            this.m_wcoControl = new CyWcoControl();
            this.m_iloControl = new CyILOControl();
            this.m_lfclkControl = new CyLFCLKControl();
            this.SuspendLayout();
            //
            // m_rcoscControl
            //
            this.m_rcoscControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(113)))), ((int)(((byte)(196)))), ((int)(((byte)(237)))));
            this.m_rcoscControl.ClockEnabled = true;
            this.m_rcoscControl.DrawBackgroundGradient = true;
            this.m_rcoscControl.Location = new System.Drawing.Point(27, 69);
            this.m_rcoscControl.Name = "m_rcoscControl";
            this.m_rcoscControl.Size = new System.Drawing.Size(214, 62);
            this.m_rcoscControl.SpanTitle = false;
            this.m_rcoscControl.TabIndex = 10;
            //
            // m_wdtIsrControl
            //
            this.m_wdtIsrControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(108)))), ((int)(((byte)(33)))));
            this.m_wdtIsrControl.ClockEnabled = true;
            this.m_wdtIsrControl.DrawBackgroundGradient = true;
            this.m_wdtIsrControl.Location = new System.Drawing.Point(551, 167);
            this.m_wdtIsrControl.Name = "m_wdtIsrControl";
            this.m_wdtIsrControl.Size = new System.Drawing.Size(180, 79);
            this.m_wdtIsrControl.SpanTitle = false;
            this.m_wdtIsrControl.TabIndex = 9;
            //
            // m_rtcMuxControl
            //
            this.m_rtcMuxControl.CurrentColor = System.Drawing.Color.Thistle;
            this.m_rtcMuxControl.DrawEnabled = true;
            this.m_rtcMuxControl.Location = new System.Drawing.Point(264, 415);
            this.m_rtcMuxControl.Name = "m_rtcMuxControl";
            this.m_rtcMuxControl.Size = new System.Drawing.Size(230, 41);
            this.m_rtcMuxControl.TabIndex = 8;
            //
            // m_wdtControl3
            //
            this.m_wdtControl3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(122)))), ((int)(((byte)(54)))));
            this.m_wdtControl3.ClockEnabled = true;
            this.m_wdtControl3.DrawBackgroundGradient = true;
            this.m_wdtControl3.Location = new System.Drawing.Point(517, 329);
            this.m_wdtControl3.Name = "m_wdtControl3";
            this.m_wdtControl3.Size = new System.Drawing.Size(210, 130);
            this.m_wdtControl3.SpanTitle = false;
            this.m_wdtControl3.TabIndex = 7;
            //
            // m_wdtControl2
            //
            this.m_wdtControl2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(122)))), ((int)(((byte)(54)))));
            this.m_wdtControl2.ClockEnabled = true;
            this.m_wdtControl2.DrawBackgroundGradient = true;
            this.m_wdtControl2.Location = new System.Drawing.Point(274, 254);
            this.m_wdtControl2.Name = "m_wdtControl2";
            this.m_wdtControl2.Size = new System.Drawing.Size(210, 130);
            this.m_wdtControl2.SpanTitle = false;
            this.m_wdtControl2.TabIndex = 6;
            //
            // m_wdtControl1
            //
            this.m_wdtControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(122)))), ((int)(((byte)(54)))));
            this.m_wdtControl1.ClockEnabled = true;
            this.m_wdtControl1.DrawBackgroundGradient = true;
            this.m_wdtControl1.Location = new System.Drawing.Point(32, 329);
            this.m_wdtControl1.Name = "m_wdtControl1";
            this.m_wdtControl1.Size = new System.Drawing.Size(210, 130);
            this.m_wdtControl1.SpanTitle = false;
            this.m_wdtControl1.TabIndex = 5;
            //
            // m_wcoControl
            //
            this.m_wcoControl.AccuracyUnit = NorleNo.Device.FitLib.DesignWideResources.Clocks.CyUnit.Ppm;
            this.m_wcoControl.BackColor = System.Drawing.Color.CadetBlue;
            this.m_wcoControl.ClockEnabled = true;
            this.m_wcoControl.DrawBackgroundGradient = true;
            this.m_wcoControl.HighPower = true;
            this.m_wcoControl.Location = new System.Drawing.Point(517, 3);
            this.m_wcoControl.MinusAccuracyPercent = 0;
            this.m_wcoControl.Name = "m_wcoControl";
            this.m_wcoControl.PlusAccuracyPercent = 0;
            this.m_wcoControl.Size = new System.Drawing.Size(214, 127);
            this.m_wcoControl.SpanTitle = false;
            this.m_wcoControl.TabIndex = 4;
            //
            // m_iloControl
            //
            this.m_iloControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(204)))), ((int)(((byte)(88)))));
            this.m_iloControl.ClockEnabled = true;
            this.m_iloControl.DrawBackgroundGradient = true;
            this.m_iloControl.ForeColor = System.Drawing.Color.Black;
            this.m_iloControl.Location = new System.Drawing.Point(28, 3);
            this.m_iloControl.Name = "m_iloControl";
            this.m_iloControl.Size = new System.Drawing.Size(214, 60);
            this.m_iloControl.SpanTitle = false;
            this.m_iloControl.TabIndex = 1;
            //
            // m_lfclkControl
            //
            this.m_lfclkControl.BackColor = System.Drawing.Color.BurlyWood;
            this.m_lfclkControl.ClockEnabled = true;
            this.m_lfclkControl.DrawBackgroundGradient = true;
            this.m_lfclkControl.Location = new System.Drawing.Point(290, 43);
            this.m_lfclkControl.Name = "m_lfclkControl";
            this.m_lfclkControl.Size = new System.Drawing.Size(181, 88);
            this.m_lfclkControl.SpanTitle = false;
            this.m_lfclkControl.TabIndex = 3;
            //
            // CyM0S8SrssLFSysClksControl
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_rcoscControl);
            this.Controls.Add(this.m_wdtIsrControl);
            this.Controls.Add(this.m_rtcMuxControl);
            this.Controls.Add(this.m_wdtControl3);
            this.Controls.Add(this.m_wdtControl2);
            this.Controls.Add(this.m_wdtControl1);
            this.Controls.Add(this.m_wcoControl);
            this.Controls.Add(this.m_iloControl);
            this.Controls.Add(this.m_lfclkControl);
            this.MinimumSize = new System.Drawing.Size(758, 467);
            this.Name = "CyM0S8SrssLFSysClksControl";
            this.Size = new System.Drawing.Size(758, 467);
            this.ResumeLayout(false);
        }

        #region Member Variables

        private System.ComponentModel.IContainer components;
        private CyILOControl m_iloControl;
        private CyLFCLKControl m_lfclkControl;
        private CyWcoControl m_wcoControl;
        private CyWdtControlFull m_wdtControl1;
        private CyWdtControlFull m_wdtControl2;
        private CyWdtControlLimited m_wdtControl3;
        private CyRtcSelMuxCtrl m_rtcMuxControl;
        private CyWDTISRControl m_wdtIsrControl;
        private CyRcoscControl m_rcoscControl;

        #endregion
    }

    /// <summary>
    /// Placeholder source listed first in the RTC mux; it reports no model data and is always shown
    /// as enabled.
    /// </summary>
    internal class CyRtcInputNoneControl : CyClkSourceControl<CyM0S8ClockModel>
    {
        /// <summary>
        /// Returns the title, so any text display of this object reads "None".
        /// </summary>
        public override string ToString()
        {
            return Title;
        }

        public override Color EnabledColor
        {
            // Matches the RTC mux's designer CurrentColor, Thistle.
            get { return Color.Thistle; }
        }

        protected override string Title
        {
            get { return "None"; }
        }

        /// <summary>
        /// Marks itself enabled and clears any error text, because there is no model value to
        /// validate.
        /// </summary>
        protected override void PutModelDataInEditor()
        {
            ClockEnabled = true;
            SetErrorText(String.Empty, false);
        }
    }
}
