/*
 * Builds a low-frequency clock page as a Windows Forms user control. Designer-placed child
 * controls cover the ILO, WCO, LF clock, watchdog, ISR, three timers and two selector muxes, and
 * OnPaint draws the lines that connect them. Initialize binds every child to one shared clock
 * model and uses the model and the selected device to decide which children are wired up and which
 * are hidden. OnPaint reads source selections and enable flags back from that model to colour each
 * line, so Initialize must run before the first paint. ModelChanged events refresh the WDT mux's
 * enabled look and repaint, and Dispose detaches that handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyM0S8SrssLiteLFSysClksControl : CySysClksControlBase
    {
        /// <summary>
        /// Model handed in by Initialize and shared by the paint code and the change handler; it
        /// stays null until Initialize runs.
        /// </summary>
        private CyM0S8ClockModel m_modelClone;
        /// <summary>
        /// Control that stands for the RTC mux's "no input" choice; it is never added to Controls
        /// and is used only as a mux candidate.
        /// </summary>
        private CyRtcInputNoneControl m_rtcInputNone;

        public CyM0S8SrssLiteLFSysClksControl()
        {
            InitializeComponent();
            m_rtcInputNone = new CyRtcInputNoneControl();
        }

        #region IDispose overrides

        private void PerformDispose()
        {
            // Unsubscribing keeps the model from calling back into this control after disposal;
            // the null check covers a control that was never initialized.
            if (m_modelClone != null)
                m_modelClone.ModelChanged -= m_modelClone_ModelChanged;
            m_modelClone = null;
        }

        #endregion

        internal void Initialize(CyM0S8ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            m_modelClone = modelClone;

            // The watchdog control is bound first and always, whatever the device supports.
            m_wdtControl.Initialize("0C5A9DA2-ABCF-49C5-BDF2-461FB7FBA6E1", m_modelClone, dwrMgr);

            m_lfclkControl.AddPossibleInputClk(m_iloControl);
            // The WCO is offered as an LF clock input only when the model's current source for
            // that signal equals the given ID; this is decided once, here, and not revisited on
            // later model changes.
            if (modelClone.GetSourceClockId("9A908CA6-5BB3-4db0-B098-959E5D90882B")
                == "238B4C77-851C-44d4-8040-C396F09E3440")
            {
                m_lfclkControl.AddPossibleInputClk(m_wcoControl);
            }
            // Both candidate inputs are added before the LF clock control's own Initialize call;
            // the WDT and RTC muxes below follow the same order.
            m_lfclkControl.Initialize(modelClone, dwrMgr);

            m_iloControl.Initialize(modelClone, dwrMgr);

            // The result of this optional-clock check decides whether the WCO control is bound or
            // hidden, and it also gates the whole timer section below.
            bool wcoAvailable = modelClone.IsOptionalClockAvailable(CyOptionalClocks.IMO_X1);
            if(wcoAvailable)
            {
                m_wcoControl.Initialize(modelClone, dwrMgr);
            }
            else
            {
                m_wcoControl.Visible = false;
            }

            // Timers, the ISR and both muxes are set up only when the WCO check passed and the
            // selected device supports WDT; otherwise all six controls are hidden.
            if (wcoAvailable && CyP4CompDefWcoCell.SupportsWDT(dwrMgr.SelectedDevice))
            {
                m_wdtIsrControl.Initialize(modelClone, dwrMgr);

                m_timerControl1.Initialize("D09AF12C-2C44-4974-99B3-662843C5DC35", modelClone, dwrMgr);
                m_timerControl2.Initialize("002F1065-3E80-4855-857A-F0028A50C622", modelClone, dwrMgr);
                m_timerControl3.Initialize("6237B83A-0D23-454D-B9E0-FDDE55BDD181", modelClone, dwrMgr);

                m_wdtMuxControl.AddPossibleInputClk(m_iloControl);
                m_wdtMuxControl.AddPossibleInputClk(m_wcoControl);
                m_wdtMuxControl.Initialize(modelClone, dwrMgr,
                    "6FEFBF8B-CD68-4A03-9B3B-AF12F4DEFE3F", "Timer_Sel");
                // The "none" control is initialized before it is added, so the RTC mux receives a
                // bound input like the three timers.
                m_rtcInputNone.Initialize(modelClone, dwrMgr);
                m_rtcMuxControl.AddPossibleInputClk(m_rtcInputNone);
                m_rtcMuxControl.AddPossibleInputClk(m_timerControl1);
                m_rtcMuxControl.AddPossibleInputClk(m_timerControl2);
                m_rtcMuxControl.AddPossibleInputClk(m_timerControl3);
                m_rtcMuxControl.Initialize(modelClone, dwrMgr,
                    "94835B23-A1C6-4386-9A1F-A6C9073F9668", "RTC_Sel");
                // Sets the WDT mux's drawn state from the current model before any change event
                // arrives.
                UpdateTimerMuxEnabled();
            }
            else
            {
                m_wdtIsrControl.Visible = false;

                m_timerControl1.Visible = false;
                m_timerControl2.Visible = false;
                m_timerControl3.Visible = false;
                m_wdtMuxControl.Visible = false;
                m_rtcMuxControl.Visible = false;
            }

            // Subscribing last means no ModelChanged handling runs while the child controls are
            // still being set up.
            m_modelClone.ModelChanged += m_modelClone_ModelChanged;
        }

        protected override int FatLineY
        {
            get
            {
                // With the designer layout, the RTC mux bottom is 415 + 41 = 456, so the line sits
                // at y = 463, just inside the 467-pixel height.
                return m_rtcMuxControl.Bottom + 7;
            }
        }

        private int IloLineY
        {
            get
            {
                // With the designer layout, the WCO bottom is 3 + 127 = 130 and the LF clock
                // bottom is 43 + 88 = 131, giving 131 + 8 = 139.
                return Math.Max(m_wcoControl.Bottom, m_lfclkControl.Bottom) + 8;
            }
        }

        private int LfClkLineY
        {
            get
            {
                // Each output line sits 8 pixels below the previous one, so LfClk is 147 and the
                // Wco property gives 155 in the designer layout.
                return IloLineY + 8;
            }
        }

        private int WcoLineY
        {
            get
            {
                return LfClkLineY + 8;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // DSI line from ILO to LF clock.
            string lfclkSourceClockId = m_modelClone.GetSourceClockId(m_lfclkControl.SignalId);
            // The ILO-to-LF-clock segment lights only if the LF clock is enabled and the model
            // reports the ILO as its source; otherwise it uses the ILO's disabled colour.
            bool iloEnabledAndSelected = m_lfclkControl.ClockEnabled &&
                (lfclkSourceClockId == m_iloControl.SignalId);
            Color iloToLfclkColor = iloEnabledAndSelected ?
                m_iloControl.EnabledColor : m_iloControl.DisabledColor;
            Color dsiColor = m_lfclkControl.ClockEnabled ? m_lfclkControl.EnabledColor : m_lfclkControl.DisabledColor;

            // The line leaves the ILO 15 pixels below its top (y = 18 in the designer layout) and
            // drops into the LF clock at its centre, 290 + 181 / 2 = 380.
            int iloLineY = m_iloControl.Bounds.Top + 15;
            int lfclkCenterX = m_lfclkControl.Left + m_lfclkControl.Width / 2;
            DrawLineSegment(new Point(m_iloControl.Right, iloLineY),
                new Point(lfclkCenterX, iloLineY), e.Graphics, iloToLfclkColor, false);
            DrawLineTopToBottom(iloLineY, m_lfclkControl.Top,
                iloToLfclkColor, lfclkCenterX, e.Graphics, false);

            // Full output lines from each clock.
            DrawFullHorizontalLine(e.Graphics, m_lfclkControl, LfClkLineY);
            
            // The ILO and WCO output lines are drawn only for devices that support WDT; the LF
            // clock line is always drawn.
            if (CyP4CompDefWcoCell.SupportsWDT(m_modelClone.DeviceQuery.SelectedDevice))
            {
                DrawFullHorizontalLine(e.Graphics, m_iloControl, IloLineY);
                DrawFullHorizontalLine(e.Graphics, m_wcoControl, WcoLineY);
            }

            // WDT input lines.
            // LF clock to Watchdog.
            InputClkPaint(e.Graphics, m_lfclkControl, m_wdtControl, LfClkLineY, 0);

            if (CyP4CompDefWcoCell.SupportsWDT(m_modelClone.DeviceQuery.SelectedDevice))
            {
                // The WCO line enters the WDT mux 15 pixels right of the point where the ILO line
                // enters, so the two inputs do not overlap.
                InputClkPaint(e.Graphics, m_iloControl, m_wdtMuxControl, IloLineY, 0);
                InputClkPaint(e.Graphics, m_wcoControl, m_wdtMuxControl, WcoLineY, 15);
                
                    TimerInputsPaint(e.Graphics);
                    TimerOutputsPaint(e.Graphics);
                
                // RTC DSI output to Fat Line, else RTC signal has to paint its own path.
                if (m_modelClone.GetSourceClockId("94835B23-A1C6-4386-9A1F-A6C9073F9668") != "")
                {
                    Point end = new Point((m_rtcMuxControl.Left + m_rtcMuxControl.Right) / 2,
                        m_rtcMuxControl.Bottom);
                    DrawToFatLine(end, e.Graphics, FONT,
                        m_rtcMuxControl.EnabledColor, TEXT_COLOR, "RTC", false);
                }
            }

            // Right side from ILO to LFCLK
            if (m_modelClone.IsClkPresentOnDsi(CyM0S8ClockModel.ClkDsiSignal.DSI_IN1_PLL1))
            {
                // The x position is half the watchdog's left edge, 32 / 2 = 16 in the designer
                // layout, with the colour following the LF clock's enabled state.
                DrawFromLineToFatLine(e.Graphics, dsiColor, TEXT_COLOR,
                    m_wdtControl.Left / 2, LfClkLineY, "ILO");
            }

            base.OnPaint(e);
        }

        /// <summary>
        /// Draws a source clock's drop onto its horizontal line at y, then from that line into the
        /// top centre of the destination shifted by x.
        /// </summary>
        private void InputClkPaint(Graphics g, CyClkSourceControlBase srcCtrl, UserControl dstCtrl,
            int y, int x)
        {
            // The colour comes from the model's enabled flag for the source signal, not from the
            // control's own ClockEnabled property.
            bool clkEnabled = m_modelClone.GetClockEnabled(srcCtrl.SignalId);
            Color color = clkEnabled ? srcCtrl.EnabledColor : srcCtrl.DisabledColor;
            DrawFromClockToLine(g, color, srcCtrl.Bounds, y, 15);
            DrawFromLineToTopCenter(g, color, dstCtrl.Bounds, y, x);
        }

        private void TimerInputsPaint(Graphics g)
        {
            // Timers: ILO or WCO clock selected by the WDT mux to the Timer section
            string wdtSelectedClockId = m_modelClone.GetSourceClockId(m_wdtMuxControl.SignalId);
            Color input2nMinus1RtcColor;
            // The colour follows the WDT mux selection: the ILO or WCO enabled colour when one is
            // selected, otherwise the ILO's disabled colour.
            if (wdtSelectedClockId == m_iloControl.SignalId)
            {
                input2nMinus1RtcColor = m_iloControl.EnabledColor;
            }
            else if (wdtSelectedClockId == m_wcoControl.SignalId)
            {
                input2nMinus1RtcColor = m_wcoControl.EnabledColor;
            }
            else
            {
                input2nMinus1RtcColor = m_iloControl.DisabledColor;
            }

            // With the designer layout, the watchdog bottom is 297 and Timer 1's top is 329, so
            // bottomY is 254 + (297 − 329) / 2 = 238 and wdtbottomY is (297 + 329) / 2 = 313.
            int bottomY = m_timerControl2.Top + (m_wdtControl.Bottom - m_timerControl1.Top) / 2;
            int wdtbottomY = (m_wdtControl.Bottom + m_timerControl1.Top) / 2;

            int timer1CenterX = (m_timerControl1.Left + m_timerControl1.Right) / 2;
            // timer2CenterX and timer3CenterX are gap midpoints between neighbouring timers, 258
            // and 500 in the designer layout, while timer1CenterX (137) and timer3MiddleX (622)
            // are real control centres.
            int timer2CenterX = (m_timerControl1.Right + m_timerControl2.Left) / 2;
            int timer3CenterX = (m_timerControl2.Right + m_timerControl3.Left) / 2;
            int timer3MiddleX = (m_timerControl3.Left + m_timerControl3.Right) / 2;

            // WDT mux to Timer 2
            DrawFromBottomClockToTopClock(g, input2nMinus1RtcColor, m_wdtMuxControl, m_timerControl2, 0);

            // Distribution towards Timer 1 and Timer 3
            DrawLineSegment(new Point(timer1CenterX, wdtbottomY), new Point(timer2CenterX, wdtbottomY),
                g, input2nMinus1RtcColor, false);
            DrawLineSegment(new Point(timer2CenterX, wdtbottomY), new Point(timer2CenterX, bottomY), g,
                input2nMinus1RtcColor, false);

            DrawLineSegment(new Point(timer2CenterX, bottomY), new Point(timer3CenterX, bottomY), g,
                input2nMinus1RtcColor, false);
            DrawLineSegment(new Point(timer3CenterX, bottomY), new Point(timer3CenterX, wdtbottomY), g,
                input2nMinus1RtcColor, false);
            DrawLineSegment(new Point(timer3CenterX, wdtbottomY), new Point(timer3MiddleX, wdtbottomY), g,
                input2nMinus1RtcColor, false);
            // The junction dot lands at x = (258 + 500) / 2 = 379 on bottomY.
            DrawDot(new Point((timer2CenterX + timer3CenterX) / 2, bottomY), g, input2nMinus1RtcColor);

            // Into Timer 1 and Timer 3
            DrawLineTopToBottom(wdtbottomY, m_timerControl1.Top,
                input2nMinus1RtcColor, timer1CenterX, g, false);
            DrawLineTopToBottom(wdtbottomY, m_timerControl3.Top,
                input2nMinus1RtcColor, timer3MiddleX, g, false);
        }

        private void TimerOutputsPaint(Graphics g)
        {
            // Timer outputs to the RTC mux, colored by the clock selected by the WDT mux
            string wdtSelectedClockId = m_modelClone.GetSourceClockId(m_wdtMuxControl.SignalId);
            Color input2nMinus1RtcColor;
            if (wdtSelectedClockId == m_iloControl.SignalId)
            {
                input2nMinus1RtcColor = m_iloControl.EnabledColor;
            }
            else if (wdtSelectedClockId == m_wcoControl.SignalId)
            {
                input2nMinus1RtcColor = m_wcoControl.EnabledColor;
            }
            else
            {
                input2nMinus1RtcColor = m_iloControl.DisabledColor;
            }

            // Timer 1 and Timer 3 outputs leave 15 pixels below Timer 1's top, 344 in the designer
            // layout; the shared bottomY is (384 + 415) / 2 = 399.
            int topAlignmentY = m_timerControl1.Top + 15;
            int bottomY = (m_timerControl2.Bottom + m_rtcMuxControl.Top) / 2;

            int timer1TapRightX = (m_timerControl1.Right + m_timerControl2.Left) / 2;
            int rtcMuxCenterX = (m_rtcMuxControl.Left + m_rtcMuxControl.Right) / 2;
            // The three RTC mux entry points are spaced 15 pixels apart around the mux centre:
            // 364, 379 and 394 in the designer layout.
            int rtcMuxMinusOneX = rtcMuxCenterX - 15;
            int rtcMuxPlusOneX = rtcMuxCenterX + 15;
            int timer3TapLeftX = (m_timerControl2.Right + m_timerControl3.Left) / 2;

            DrawLineSegment(new Point(m_timerControl1.Right, topAlignmentY),
                new Point(timer1TapRightX, topAlignmentY),
                g, input2nMinus1RtcColor, false);
            DrawLineSegment(new Point(timer1TapRightX, topAlignmentY), new Point(timer1TapRightX, bottomY),
                g, input2nMinus1RtcColor, false);

            DrawLineSegment(new Point(timer1TapRightX, bottomY), new Point(rtcMuxMinusOneX, bottomY),
                g, input2nMinus1RtcColor, false);

            DrawLineSegment(new Point(m_timerControl3.Left, topAlignmentY), new Point(timer3TapLeftX, topAlignmentY),
                g, input2nMinus1RtcColor, false);
            DrawLineSegment(new Point(timer3TapLeftX, topAlignmentY), new Point(timer3TapLeftX, bottomY),
                g, input2nMinus1RtcColor, false);
            DrawLineSegment(new Point(timer3TapLeftX, bottomY),new Point(rtcMuxPlusOneX, bottomY),
                g, input2nMinus1RtcColor, false);

            // RTC MUX to Timer 1 output.
            DrawLineTopToBottom(bottomY, m_rtcMuxControl.Top,
                input2nMinus1RtcColor, rtcMuxMinusOneX, g, false);
            // RTC MUX to Timer 2 output.
            DrawLineTopToBottom(m_timerControl2.Bottom, m_rtcMuxControl.Top,
                input2nMinus1RtcColor, rtcMuxCenterX, g, false);
            // RTC MUX to Timer 3 output.
            DrawLineTopToBottom(bottomY, m_rtcMuxControl.Top,
                input2nMinus1RtcColor, rtcMuxPlusOneX, g, false);
        }

        /// <summary>
        /// Every model change recomputes the WDT mux's drawn state and then repaints synchronously,
        /// so the line colours track the new selections.
        /// </summary>
        private void m_modelClone_ModelChanged(object sender, EventArgs e)
        {
            UpdateTimerMuxEnabled();
            Refresh();
        }

        private void UpdateTimerMuxEnabled()
        {
            // A hidden WDT mux, as on devices without the timer section, is left untouched.
            if (m_wdtMuxControl.Visible)
            {
                // The mux is drawn as enabled if either of the two identified clocks is enabled;
                // the second ID is the same one the LF clock source check in Initialize compares
                // against.
                m_wdtMuxControl.DrawEnabled = m_modelClone.GetClockInfoQueryByID("D231CDB6-1E83-48bf-9FBA-0584D07512BE").Enabled ||
                    m_modelClone.GetClockInfoQueryByID("238B4C77-851C-44d4-8040-C396F09E3440").Enabled;
            }
        }

        #region Dispose override

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed
        /// otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The model handler is detached only on explicit disposal, before the designer
            // components are released.
            if (disposing) PerformDispose();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Designer container released in Dispose; designer child controls are listed below it.
        /// </summary>
        private IContainer components;
        private CyILOControl m_iloControl;
        private CyWcoControl m_wcoControl;
        private CyLFCLKControl m_lfclkControl;
        private CyWdtControlLimited m_wdtControl;
        private CyWDTISRControl m_wdtIsrControl;
        private CyRtcSelMuxCtrl m_rtcMuxControl;
        /// <summary>
        /// Timer 3 uses the limited watchdog control type, while Timers 1 and 2 use the full type.
        /// </summary>
        private CyWdtControlLimited m_timerControl3;
        private CyWdtControlFull m_timerControl2;
        private CyWdtControlFull m_timerControl1;
        private CyMuxControl m_wdtMuxControl;

		/// <summary>
		/// Fixed positions and sizes set here are the coordinates that the paint methods' worked
		/// numbers are based on; moving a child changes where every connecting line falls.
		/// </summary>
		private void InitializeComponent()
        {
			this.m_wdtMuxControl = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyMuxControl();
			this.m_rtcMuxControl = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyRtcSelMuxCtrl();
			this.m_timerControl3 = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyWdtControlLimited();
			this.m_timerControl2 = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyWdtControlFull();
			this.m_timerControl1 = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyWdtControlFull();
			this.m_wdtIsrControl = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyWDTISRControl();
			this.m_wdtControl = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyWdtControlLimited();
			this.m_wcoControl = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyWcoControl();
			this.m_iloControl = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyILOControl();
			this.m_lfclkControl = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyLFCLKControl();
			this.SuspendLayout();
			// 
			// m_wdtMuxControl
			// 
			this.m_wdtMuxControl.CurrentColor = System.Drawing.Color.Thistle;
			this.m_wdtMuxControl.DrawEnabled = true;
			this.m_wdtMuxControl.Location = new System.Drawing.Point(264, 167);
			this.m_wdtMuxControl.Name = "m_wdtMuxControl";
			this.m_wdtMuxControl.Size = new System.Drawing.Size(230, 41);
			this.m_wdtMuxControl.TabIndex = 35;
			// 
			// m_rtcMuxControl
			// 
			this.m_rtcMuxControl.CurrentColor = System.Drawing.Color.Thistle;
			this.m_rtcMuxControl.DrawEnabled = true;
			this.m_rtcMuxControl.Location = new System.Drawing.Point(264, 415);
			this.m_rtcMuxControl.Name = "m_rtcMuxControl";
			this.m_rtcMuxControl.Size = new System.Drawing.Size(230, 41);
			this.m_rtcMuxControl.TabIndex = 34;
			// 
			// m_timerControl3
			// 
			this.m_timerControl3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(122)))), ((int)(((byte)(54)))));
			this.m_timerControl3.ClockEnabled = true;
			this.m_timerControl3.DrawBackgroundGradient = true;
			this.m_timerControl3.Location = new System.Drawing.Point(517, 329);
			this.m_timerControl3.Name = "m_timerControl3";
			this.m_timerControl3.Size = new System.Drawing.Size(210, 130);
			this.m_timerControl3.SpanTitle = false;
			this.m_timerControl3.TabIndex = 33;
			// 
			// m_timerControl2
			// 
			this.m_timerControl2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(122)))), ((int)(((byte)(54)))));
			this.m_timerControl2.ClockEnabled = true;
			this.m_timerControl2.DrawBackgroundGradient = true;
			this.m_timerControl2.Location = new System.Drawing.Point(274, 254);
			this.m_timerControl2.Name = "m_timerControl2";
			this.m_timerControl2.Size = new System.Drawing.Size(210, 130);
			this.m_timerControl2.SpanTitle = false;
			this.m_timerControl2.TabIndex = 32;
			// 
			// m_timerControl1
			// 
			this.m_timerControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(122)))), ((int)(((byte)(54)))));
			this.m_timerControl1.ClockEnabled = true;
			this.m_timerControl1.DrawBackgroundGradient = true;
			this.m_timerControl1.Location = new System.Drawing.Point(32, 329);
			this.m_timerControl1.Name = "m_timerControl1";
			this.m_timerControl1.Size = new System.Drawing.Size(210, 130);
			this.m_timerControl1.SpanTitle = false;
			this.m_timerControl1.TabIndex = 31;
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
			this.m_wdtIsrControl.TabIndex = 30;
			// 
			// m_wdtControl
			// 
			this.m_wdtControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(122)))), ((int)(((byte)(54)))));
			this.m_wdtControl.ClockEnabled = true;
			this.m_wdtControl.DrawBackgroundGradient = true;
			this.m_wdtControl.Location = new System.Drawing.Point(32, 167);
			this.m_wdtControl.Name = "m_wdtControl";
			this.m_wdtControl.Size = new System.Drawing.Size(210, 130);
			this.m_wdtControl.SpanTitle = false;
			this.m_wdtControl.TabIndex = 9;
			// 
			// m_wcoControl
			// 
			this.m_wcoControl.AccuracyUnit = NorleNo.Device.FitLib.DesignWideResources.Clocks.CyUnit.kHz;
			this.m_wcoControl.BackColor = System.Drawing.Color.CadetBlue;
			this.m_wcoControl.ClockEnabled = true;
			this.m_wcoControl.DrawBackgroundGradient = true;
			this.m_wcoControl.HighPower = true;
			this.m_wcoControl.Location = new System.Drawing.Point(517, 3);
			this.m_wcoControl.MinusAccuracyPercent = 0D;
			this.m_wcoControl.Name = "m_wcoControl";
			this.m_wcoControl.PlusAccuracyPercent = 0D;
			this.m_wcoControl.Size = new System.Drawing.Size(214, 127);
			this.m_wcoControl.SpanTitle = false;
			this.m_wcoControl.TabIndex = 3;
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
			this.m_lfclkControl.TabIndex = 2;
			// 
			// CyM0S8SrssLiteLFSysClksControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.m_wdtMuxControl);
			this.Controls.Add(this.m_rtcMuxControl);
			this.Controls.Add(this.m_timerControl3);
			this.Controls.Add(this.m_timerControl2);
			this.Controls.Add(this.m_timerControl1);
			this.Controls.Add(this.m_wdtIsrControl);
			this.Controls.Add(this.m_wdtControl);
			this.Controls.Add(this.m_wcoControl);
			this.Controls.Add(this.m_iloControl);
			this.Controls.Add(this.m_lfclkControl);
			this.MinimumSize = new System.Drawing.Size(758, 467);
			this.Name = "CyM0S8SrssLiteLFSysClksControl";
			this.Size = new System.Drawing.Size(758, 467);
			this.ResumeLayout(false);

        }

        #endregion
    }
}
