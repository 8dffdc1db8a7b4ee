/*
 * Draws the high-frequency clock tree panel. Source boxes (IMO, EXTCLK, ECO and routed digital
 * signals) feed horizontal bus lines. Those buses drop into four selection muxes, and the muxes
 * feed HFCLK, then SYSCLK and HALFSYSCLK. Initialize must run first: it stores the model, picks
 * one of three ECO boxes, hides blocks the device lacks, registers each source as a mux input and
 * subscribes to ModelChanged so every model edit repaints. OnPaint then reads the model and
 * control visibility to colour each wire active or inactive, with bus positions chained from
 * control bottoms.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using Anchor=System.Windows.Forms.AnchorStyles;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyM0S8SrssHFSysClksControl : CySysClksControlBase
    {
        /// <summary>
        /// Horizontal gap between routed output labels: Routed2 sits one spacing right of Routed1,
        /// and the 110 and 165 offsets used for Routed3 and Routed4 are two and three spacings.
        /// </summary>
        private const int RoutedLinesSpacing = 55;
        /// <summary>
        /// Model shared with the child controls; it is null until Initialize and again after
        /// disposal, and every paint method reads it, so painting needs Initialize to have run.
        /// </summary>
        private CyM0S8ClockModel m_modelClone;
        /// <summary>
        /// Chosen in Initialize from the model's ECO flags; ECOLineY depends on it, so it is also
        /// null until then.
        /// </summary>
        private CyEcoControl m_ecoControl; // m_ecoSrssControl, m_ecoBleControl or m_ecoBle2Control

        /// <summary>
        /// Disposed in Dispose only when non-null.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// The four selectors share one row at y 187 in the designer layout; Direct_Sel is always
        /// initialized, while the other three are hidden when the model has no clock info for their
        /// id.
        /// </summary>
        private CyMuxControl m_directSelMux;
        private CyMuxControl m_pll1SelMux;
        private CyMuxControl m_pll0SelMux;
        private CyMuxControl m_dpllSelMux;
        private CySYSCLKControl m_sysclkControl;
        private CyHALFSYSCLKControl m_halfsysclkControl;
        private CyHFCLKControl m_hfclkControl;
        private CyDigitalSignalControl m_digSigControl;
        private CyM0S8ExtClkControl m_extclkControl;
        private CyIMOControl m_imoControl;
        private CyDPLLControl m_dpllControl;
        private CyPll0Control m_pll0Control;
        private CyPll1Control m_pll1Control;
        /// <summary>
        /// The three ECO variants sit at the same designer position and all start hidden;
        /// Initialize aliases one of them as m_ecoControl and shows only that one.
        /// </summary>
        private CyEcoBleControl m_ecoBleControl;
        private CyEcoBle2Control m_ecoBle2Control;
        private CyEcoSrssControl m_ecoSrssControl;

        /// <summary>
        /// Only builds the child controls; nothing is tied to a model until Initialize is called.
        /// </summary>
        public CyM0S8SrssHFSysClksControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Detaches the ModelChanged handler so the model's event no longer references this
        /// control, then drops the model; if Initialize never ran, the null check skips the
        /// unsubscription.
        /// </summary>
        private void PerformDispose()
        {
            if (m_modelClone != null)
                m_modelClone.ModelChanged -= m_modelClone_ModelChanged;
            m_modelClone = null;
        }

        /// <summary>
        /// Y of the fat line the routed outputs run to, 24 pixels above SYSCLK's bottom; with the
        /// designer layout that is 393 + 88 - 24 = 457.
        /// </summary>
        protected override int FatLineY { get { return m_sysclkControl.Bottom - 24; } }

        /// <summary>
        /// Bus lines are drawn before the per-block connectors, so later drops and dots paint over
        /// them, and base painting runs last. Most selector and optional-block drawing is gated by
        /// the same visibility and availability checks Initialize used to hide those boxes.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            PaintLines(e);

            HFCLKPaint(e);

            IMOPaint(e);
            DigSigPaint(e);
            DirectSelPaint(e);
            if (m_pll0SelMux.Visible)
                PLL0SelPaint(e);
            if (m_dpllSelMux.Visible)
                DPLLSelPaint(e);
            if (m_pll1SelMux.Visible)
                PLL1SelPaint(e);

            SYSCLKPaint(e);
            if (HasExtClk(m_modelClone))
                EXTCLKPaint(e);
            if (m_modelClone.IsOptionalClockAvailable(CyOptionalClocks.ECO))
                ECOPaint(e);
            if (m_modelClone.IsOptionalClockAvailable(CyOptionalClocks.PLL1))
                PLL1Paint(e);
            if (m_modelClone.IsOptionalClockAvailable(CyOptionalClocks.DPLL)) 
                DPLLPaint(e);
            if (m_modelClone.IsOptionalClockAvailable(CyOptionalClocks.PLL0))
                PLL0Paint(e);

            base.OnPaint(e);
        }

        /// <summary>
        /// Draws a 2-pixel line across the whole control width at y, in the colour
        /// GetBypassableMuxColor picks for that selector's output.
        /// </summary>
        private void PaintMuxLines(Graphics g, CyClkSourceControlBase clkControl, CyMuxControl muxCtrl, int y)
        {
            Color color = GetBypassableMuxColor(clkControl, muxCtrl);
            using (Pen p = new Pen(color, 2))
                g.DrawLine(p, 0, y, Width, y);
        }

        /// <summary>
        /// The output wire takes the PLL's colour only when the PLL box exists, is visible and is
        /// enabled in the model, since then the signal passes through it. Otherwise, including a
        /// null clkControl as for Direct_Sel, it takes the mux's enabled colour.
        /// </summary>
        private Color GetBypassableMuxColor(CyClkSourceControlBase clkControl, CyMuxControl muxCtrl)
        {
            bool clkVsbl = clkControl != null && clkControl.Visible && m_modelClone.GetClockEnabled(clkControl.SignalId);
            Color color = clkVsbl ? clkControl.EnabledColor : muxCtrl.EnabledColor;
            return color;
        }

        /// <summary>
        /// Draws each full-width bus: IMO always, the digital-signal bus only with routed output
        /// clocks, EXTCLK and ECO only when available, and one output bus per visible selector.
        /// </summary>
        private void PaintLines(PaintEventArgs e)
        {
            DrawFullHorizontalLine(e.Graphics, m_imoControl, IMOLineY);

            if (m_modelClone.HasRoutedOutputClocks)
                DrawFullHorizontalLine(e.Graphics, m_digSigControl, DigSigLineY);

            if (HasExtClk(m_modelClone))
                DrawFullHorizontalLine(e.Graphics, m_extclkControl, EXTCLKLineY);

            if (m_modelClone.IsOptionalClockAvailable(CyOptionalClocks.ECO))
                DrawFullHorizontalLine(e.Graphics, m_ecoControl, ECOLineY);

            if (m_directSelMux.Visible)
                PaintMuxLines(e.Graphics, null, m_directSelMux, DirectSelLineY);
            if (m_pll1SelMux.Visible)
                PaintMuxLines(e.Graphics, m_pll1Control, m_pll1SelMux, PLL1LineY);
            if (m_pll0SelMux.Visible)
                PaintMuxLines(e.Graphics, m_pll0Control, m_pll0SelMux, PLL0LineY);
            if (m_dpllSelMux.Visible)
                PaintMuxLines(e.Graphics, m_dpllControl, m_dpllSelMux, DPLLLineY);
        }

        /// <summary>
        /// Bus y positions chain in 8-pixel steps below the taller of the ECO and EXTCLK boxes.
        /// With the designer layout both bottoms are 138, giving ECO 146, IMO 154, EXTCLK 162 and
        /// DigSig 170.
        /// </summary>
        private int ECOLineY { get { return Math.Max(m_ecoControl.Bottom, m_extclkControl.Bottom) + 8; } }
        private int IMOLineY { get { return ECOLineY + 8; } }
        private int EXTCLKLineY { get { return IMOLineY + 8; } }
        private int DigSigLineY { get { return EXTCLKLineY + 8; } }
        /// <summary>
        /// Selector output buses start 8 pixels below the PLL boxes. Both PLL bottoms are 349 in
        /// the designer layout, so Direct_Sel is at 357, PLL1 at 365, PLL0 at 373 and DPLL at 381.
        /// </summary>
        private int DirectSelLineY { get { return Math.Max(Math.Max(m_pll0Control.Bottom, m_pll1Control.Bottom), m_pll1Control.Bottom) + 8; } }
        private int PLL1LineY { get { return DirectSelLineY + 8; } }
        private int PLL0LineY { get { return PLL1LineY + 8; } }
        private int DPLLLineY { get { return PLL0LineY + 8; } }
        /// <summary>
        /// Routed outputs start 30 pixels right of Direct_Sel's left edge, giving 30 with the
        /// designer layout; Routed2 to Routed4 then sit at 85, 140 and 195.
        /// </summary>
        private int RoutedLinesStartingX { get { return m_directSelMux.Bounds.Left + 30; } }

        /// <summary>
        /// Draws up to three inputs into HFCLK, landing at offsets -15, 0 and +15 from its top
        /// centre so they don't overlap. A wire takes its active colour only when the model's HFCLK
        /// source id matches that selector, or for PLL1 and PLL0 the PLL itself; otherwise it uses
        /// the disabled colour.
        /// </summary>
        private void HFCLKPaint(PaintEventArgs e)
        {
            string srcId = m_modelClone.GetSourceClockId(m_hfclkControl.SignalId);

            if (m_directSelMux.Enabled)
            {
                Color lineColor = m_directSelMux.SignalId == srcId ? m_directSelMux.EnabledColor : m_directSelMux.DisabledColor;
                DrawFromLineToTopCenter(e.Graphics, lineColor, m_hfclkControl.Bounds, DirectSelLineY, -15);
            }

            if (m_modelClone.IsOptionalClockAvailable(CyOptionalClocks.PLL1))
            {
                Color color = GetBypassableMuxColor(m_pll1Control, m_pll1SelMux);
                Color lineColor = m_pll1SelMux.SignalId == srcId || m_pll1Control.SignalId == srcId ? color : m_pll1SelMux.DisabledColor;
                DrawFromLineToTopCenter(e.Graphics, lineColor, m_hfclkControl.Bounds, PLL1LineY, 0);
            }

            if (m_modelClone.IsOptionalClockAvailable(CyOptionalClocks.PLL0))
            {
                Color color = GetBypassableMuxColor(m_pll0Control, m_pll0SelMux);
                Color lineColor = m_pll0SelMux.SignalId == srcId || m_pll0Control.SignalId == srcId ? color : m_pll0SelMux.DisabledColor;
                DrawFromLineToTopCenter(e.Graphics, lineColor, m_hfclkControl.Bounds, PLL0LineY, +15);
            }         

            DrawLineLeftToRight(m_hfclkControl, m_sysclkControl, m_hfclkControl.EnabledColor, m_hfclkControl.Bounds.Top + 15, e.Graphics);
        }

        /// <summary>
        /// Drops a source box onto its bus, coloured by whether the model enables that clock, then
        /// draws a drop from the bus into each visible selector at offset x. Each source passes its
        /// own x (ECO -15, IMO 0, EXTCLK 15, digital signals 30) so drops into one mux don't
        /// coincide. toDirectSel is false only for the digital signals, which RegisterMuxInputs
        /// also keeps out of Direct_Sel.
        /// </summary>
        private void InputClkPaint(PaintEventArgs e, CyClkSourceControlBase ctrl, int y, int x, bool toDirectSel)
        {
            bool ctrlClkEnabled = m_modelClone.GetClockEnabled(ctrl.SignalId);
            Color color = ctrlClkEnabled ? ctrl.EnabledColor : ctrl.DisabledColor;
            DrawFromClockToLine(e.Graphics, color, ctrl.Bounds, y, 15);

            if (toDirectSel)
                InputClkToMuxPaint(e, ctrl, m_directSelMux, x, y);
            if (m_pll1SelMux.Visible)
                InputClkToMuxPaint(e, ctrl, m_pll1SelMux, x, y);
            if (m_pll0SelMux.Visible)
                InputClkToMuxPaint(e, ctrl, m_pll0SelMux, x, y);
            if (m_dpllSelMux.Visible)
                InputClkToMuxPaint(e, ctrl, m_dpllSelMux, x, y);
        }

        /// <summary>
        /// A drop is coloured active only when the mux's current source id equals this source's id,
        /// and it is drawn only if the source box is visible.
        /// </summary>
        private void InputClkToMuxPaint(PaintEventArgs e, CyClkSourceControlBase ctrl, CyMuxControl mux, int x, int y)
        {
            string muxSrcId = m_modelClone.GetSourceClockId(mux.SignalId);
            Color color = (muxSrcId == ctrl.SignalId) ? ctrl.EnabledColor : ctrl.DisabledColor;
            if (ctrl.Visible)
                DrawFromLineToTopCenter(e.Graphics, color, mux.Bounds, y, x);
        }

        /// <summary>
        /// Connects a selector to the PLL below it. If the PLL box is visible, a line runs from the
        /// mux centre down to it; when that PLL is not ClockEnabled, a bypass path is added.
        /// Example: PLL1_Sel at (198,187,180,41) and PLL1 at (159,251,205,98) give centre 288, x1 =
        /// 364 + 10 = 374 and y1 = (228 + 251 - 10) / 2 = 234, so one segment runs from 374 to 288
        /// at y 234 and another from 234 down to the PLL1 bus. If the PLL box is hidden, the mux
        /// drops straight to its bus at offset Width - 30.
        /// </summary>
        private static void SecondaryClkMuxPaint(CyMuxControl mux, CyClkSourceControlBase clk, int clkLineY, Graphics g)
        {
            Color muxColor = mux.EnabledColor;
            if (clk.Visible)
            {
                Rectangle muxBounds = mux.Bounds;
                int muxCenterX = muxBounds.X + muxBounds.Width / 2;
                using (Pen p = new Pen(muxColor, 2))
                {
                    DrawLineTopToBottom(mux, clk, muxColor, muxCenterX, g);
                    if (!clk.ClockEnabled)
                    {
                        Rectangle cb = clk.Bounds;
                        int x1 = cb.Right + 10;
                        int x2 = muxCenterX;
                        int y1 = (muxBounds.Bottom + cb.Top - 10) / 2;
                        int y2 = y1;
                        g.DrawLine(p, x1, y1, x2, y2);
                        DrawDot(new Point(x2, y2), g, p.Color);
                        x2 = x1;
                        y2 = clkLineY;
                        g.DrawLine(p, x1, y1, x2, y2);
                        DrawDot(new Point(x2, y2), g, p.Color);
                    }
                }
            }
            else
                DrawFromClockToLine(g, mux.EnabledColor, mux.Bounds, clkLineY, mux.Width - 30);
        }

        private void IMOPaint(PaintEventArgs e)
        {
            InputClkPaint(e, m_imoControl, IMOLineY, 0, true);
        }

        private void EXTCLKPaint(PaintEventArgs e)
        {
            InputClkPaint(e, m_extclkControl, EXTCLKLineY, 15, true);
        }

        private void ECOPaint(PaintEventArgs e)
        {
            InputClkPaint(e, m_ecoControl, ECOLineY, -15, true);
        }

        /// <summary>
        /// The digital-signal drops are drawn only when the model has routed input clocks, the same
        /// check Initialize uses to hide the box.
        /// </summary>
        private void DigSigPaint(PaintEventArgs e)
        {
            if (m_modelClone.HasRoutedInputClocks)
                InputClkPaint(e, m_digSigControl, DigSigLineY, 30, false);
        }

        /// <summary>
        /// PLL0's output reaches its bus only while the PLL box is ClockEnabled; when it is not,
        /// SecondaryClkMuxPaint draws the bypass instead.
        /// </summary>
        private void PLL0Paint(PaintEventArgs e)
        {
            if (m_pll0Control.ClockEnabled)
                DrawFromClockToLine(e.Graphics, m_pll0Control.EnabledColor, m_pll0Control.Bounds, PLL0LineY, 15);
        }

        /// <summary>
        /// Besides its output, the DPLL gets a wire from the digital-signal bus. It runs down at
        /// the midpoint between the DPLL's right edge and the control width (777 and 782 in the
        /// designer layout, so x 779) to 15 pixels below the DPLL top, then left into the box. It
        /// is coloured active only when routed input clocks exist and the digital-signal box is
        /// ClockEnabled.
        /// </summary>
        private void DPLLPaint(PaintEventArgs e)
        {
            if (m_dpllControl.ClockEnabled)
                DrawFromClockToLine(e.Graphics, m_dpllControl.EnabledColor, m_dpllControl.Bounds, DPLLLineY, 15);

            Color color = m_modelClone.HasRoutedInputClocks && m_digSigControl.ClockEnabled ? m_digSigControl.EnabledColor : m_digSigControl.DisabledColor;
            int lineY = DigSigLineY;
            int midX = (m_dpllControl.Right + Width) / 2;
            using (Pen p = new Pen(color, 2))
            {
                e.Graphics.DrawLine(p, midX, lineY, midX, m_dpllControl.Top + 15);
                DrawDot(new Point(midX, lineY), e.Graphics, p.Color);
            }
            DrawLineRightToLeft(m_dpllControl.Right, midX, color, m_dpllControl.Top + 15, e.Graphics);
        }

        private void PLL1Paint(PaintEventArgs e)
        {
            if (m_pll1Control.ClockEnabled)
                DrawFromClockToLine(e.Graphics, m_pll1Control.EnabledColor, m_pll1Control.Bounds, PLL1LineY, 15);
        }

        /// <summary>
        /// Direct_Sel has no PLL behind it, so the null argument always yields the mux's enabled
        /// colour; Routed1 is drawn even when this mux is hidden.
        /// </summary>
        private void DirectSelPaint(PaintEventArgs e)
        {
            Color directSelMuxColor = GetBypassableMuxColor(null, m_directSelMux);
            if (m_directSelMux.Visible)
                DrawFromClockToLine(e.Graphics, directSelMuxColor, m_directSelMux.Bounds, DirectSelLineY, 30);

            DrawFromLineToFatLine(e.Graphics, directSelMuxColor, TEXT_COLOR, RoutedLinesStartingX, DirectSelLineY, "Routed1");
        }

        /// <summary>
        /// PLL1_Sel's output is labelled Routed2, one spacing right of Routed1, and uses the same
        /// PLL-or-mux colour as its wire into HFCLK.
        /// </summary>
        private void PLL1SelPaint(PaintEventArgs e)
        {
            SecondaryClkMuxPaint(m_pll1SelMux, m_pll1Control, PLL1LineY, e.Graphics);

            Color muxColor = GetBypassableMuxColor(m_pll1Control, m_pll1SelMux);
            DrawFromLineToFatLine(e.Graphics, muxColor, TEXT_COLOR, RoutedLinesStartingX + RoutedLinesSpacing, PLL1LineY, "Routed2");
        }

        private void PLL0SelPaint(PaintEventArgs e)
        {
            SecondaryClkMuxPaint(m_pll0SelMux, m_pll0Control, PLL0LineY, e.Graphics);

            Color muxColor = GetBypassableMuxColor(m_pll0Control, m_pll0SelMux);
            DrawFromLineToFatLine(e.Graphics, muxColor, TEXT_COLOR, RoutedLinesStartingX + 110, PLL0LineY, "Routed3");
        }

        private void DPLLSelPaint(PaintEventArgs e)
        {
            SecondaryClkMuxPaint(m_dpllSelMux, m_dpllControl, DPLLLineY, e.Graphics);

            Color muxColor = GetBypassableMuxColor(m_dpllControl, m_dpllSelMux);
            DrawFromLineToFatLine(e.Graphics, muxColor, TEXT_COLOR, RoutedLinesStartingX + 165, DPLLLineY, "Routed4");
        }

        /// <summary>
        /// SYSCLK's output goes to the fat line from the midpoint between SYSCLK and HALFSYSCLK, 15
        /// pixels below SYSCLK's top; with the designer layout that midpoint is (599 + 653) / 2 =
        /// 626. When the model treats HALFSYSCLK as a buffer, the wire stops at that midpoint
        /// instead of running into the HALFSYSCLK box.
        /// </summary>
        private void SYSCLKPaint(PaintEventArgs e)
        {
            Color color = m_sysclkControl.EnabledColor;
            int midX = (m_sysclkControl.Right + m_halfsysclkControl.Left) / 2;
            int lineY = m_sysclkControl.Top + 15;
            Point textPos = new Point(midX, lineY);
            DrawToFatLine(textPos, e.Graphics, FONT, m_sysclkControl.EnabledColor, TEXT_COLOR, m_sysclkControl.SignalName, false);

            if (m_modelClone.HalfSysClkIsBuffer)
            {
                using (Pen p = new Pen(color, 2))
                    e.Graphics.DrawLine(p, m_sysclkControl.Right, lineY, midX, lineY);
            }
            else
                DrawLineLeftToRight(m_sysclkControl, m_halfsysclkControl, color, lineY, e.Graphics);
        }

        /// <summary>
        /// Every source becomes a possible input of the DPLL, PLL1 and PLL0 selectors, even ones
        /// later hidden; Direct_Sel gets it only when forDirectSelToo is set.
        /// </summary>
        private void RegisterMuxInputs(ICyClkMuxInputControl src, bool forDirectSelToo)
        {
            if (forDirectSelToo)
                m_directSelMux.AddPossibleInputClk(src);
            m_dpllSelMux.AddPossibleInputClk(src);
            m_pll1SelMux.AddPossibleInputClk(src);
            m_pll0SelMux.AddPossibleInputClk(src);
        }

        /// <summary>
        /// EXTCLK counts as present only when the option is available and the model lists at least
        /// one pad; an empty pad list hides the box just like an unavailable option.
        /// </summary>
        private bool HasExtClk(CyM0S8ClockModel modelClone)
        {
            return modelClone.IsOptionalClockAvailable(CyOptionalClocks.EXTCLK) && modelClone.PossibleExtClkPads.Count > 0;
        }

        /// <summary>
        /// Must run once before the control paints. It chooses the ECO box, then initializes each
        /// available source and registers it with the selectors. Next it initializes the selectors
        /// that have clock info and adds the HFCLK candidates. After those candidates are in place
        /// it initializes HFCLK, SYSCLK and HALFSYSCLK, and it subscribes to ModelChanged last.
        /// </summary>
        internal void Initialize(CyM0S8ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            m_modelClone = modelClone;

            // Picks the SRSS ECO unless the ECO is inside the BLE block; in that case IsBLE2Block
            // picks the BLE or BLE2 variant.
            m_ecoControl =
                !modelClone.IsECOInternalToBLEBlock ? (CyEcoControl)m_ecoSrssControl :
                !modelClone.IsBLE2Block ? (CyEcoControl)m_ecoBleControl :
                (CyEcoControl)m_ecoBle2Control;

            m_imoControl.Initialize(modelClone, dwrMgr);
            RegisterMuxInputs(m_imoControl, true);

            if (m_modelClone.HasRoutedInputClocks)
            {
                m_digSigControl.Initialize(modelClone, dwrMgr);
                // Each inner clock of the digital-signal box is registered on its own, and none of
                // them with Direct_Sel.
                foreach (ICyClkMuxInputControl src in m_digSigControl.InnerClocks)
                    RegisterMuxInputs(src, false);
            }
            else
                m_digSigControl.Visible = false;

            if (HasExtClk(modelClone))
            {
                m_extclkControl.Initialize(modelClone, dwrMgr);
                RegisterMuxInputs(m_extclkControl, true);
            }
            else
                m_extclkControl.Visible = false;

            if (m_modelClone.IsOptionalClockAvailable(CyOptionalClocks.ECO))
            {
                m_ecoControl.Initialize(modelClone, dwrMgr);
                RegisterMuxInputs(m_ecoControl, true);
                // The chosen ECO box starts hidden from the designer, so it is shown here; the
                // other two stay hidden.
                m_ecoControl.Visible = true;
            }

            // Inputs were registered above, before each selector's Initialize call. A secondary
            // selector whose id has no clock info is hidden, which also turns off its paint path.
            m_directSelMux.Initialize(modelClone, dwrMgr, "13A80296-70D5-4f89-B0D3-510602484A50", "Direct_Sel");

            if (modelClone.GetClockInfoQueryByID("BA1FF31D-570B-4ee4-8086-5A1087FF2AD2") != null)
                m_pll1SelMux.Initialize(modelClone, dwrMgr, "BA1FF31D-570B-4ee4-8086-5A1087FF2AD2", "PLL1_Sel");
            else
                m_pll1SelMux.Visible = false;
            if (modelClone.GetClockInfoQueryByID("25052E45-97E1-4618-A621-47712D88CDFB") != null)
                m_pll0SelMux.Initialize(modelClone, dwrMgr, "25052E45-97E1-4618-A621-47712D88CDFB", "PLL0_Sel");
            else
                m_pll0SelMux.Visible = false;
            if (modelClone.GetClockInfoQueryByID("E08F1AEE-48D4-466e-B1C4-06141E81C5F4") != null)
                m_dpllSelMux.Initialize(modelClone, dwrMgr, "E08F1AEE-48D4-466e-B1C4-06141E81C5F4", "DPLL_Sel");
            else
                m_dpllSelMux.Visible = false;

            // HFCLK can always take Direct_Sel. Each available PLL adds both its selector and the
            // PLL itself as candidates, but for the DPLL only the selector is added.
            m_hfclkControl.AddPossibleInputClk(m_directSelMux);
            if (modelClone.IsOptionalClockAvailable(CyOptionalClocks.PLL1))
            {
                m_pll1Control.Initialize(modelClone, dwrMgr);
                m_hfclkControl.AddPossibleInputClk(m_pll1SelMux);
                m_hfclkControl.AddPossibleInputClk(m_pll1Control);
            }
            else
                m_pll1Control.Visible = false;

            if (modelClone.IsOptionalClockAvailable(CyOptionalClocks.PLL0))
            {
                m_pll0Control.Initialize(modelClone, dwrMgr);
                m_hfclkControl.AddPossibleInputClk(m_pll0SelMux);
                m_hfclkControl.AddPossibleInputClk(m_pll0Control);
            }
            else
                m_pll0Control.Visible = false;

            if (modelClone.IsOptionalClockAvailable(CyOptionalClocks.DPLL))
            {
                m_dpllControl.Initialize(modelClone, dwrMgr);
                m_hfclkControl.AddPossibleInputClk(m_dpllSelMux);
            }
            else
                m_dpllControl.Visible = false;

            m_hfclkControl.Initialize(modelClone, dwrMgr);
            m_sysclkControl.Initialize(modelClone, dwrMgr);
            m_halfsysclkControl.Initialize(modelClone, dwrMgr);

            m_modelClone.ModelChanged += m_modelClone_ModelChanged;
        }

        /// <summary>
        /// Any model change repaints the whole panel immediately through Refresh.
        /// </summary>
        private void m_modelClone_ModelChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Managed cleanup unsubscribes from the model before disposing the designer container and
        /// the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                PerformDispose();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_ecoBleControl = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyEcoBleControl();
            this.m_ecoBle2Control = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyEcoBle2Control();
            this.m_halfsysclkControl = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyHALFSYSCLKControl();
            this.m_directSelMux = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyMuxControl();
            this.m_pll1SelMux = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyMuxControl();
            this.m_pll0SelMux = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyMuxControl();
            this.m_dpllSelMux = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyMuxControl();
            this.m_sysclkControl = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CySYSCLKControl();
            this.m_hfclkControl = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyHFCLKControl();
            this.m_digSigControl = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyDigitalSignalControl();
            this.m_extclkControl = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyM0S8ExtClkControl();
            this.m_imoControl = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyIMOControl();
            this.m_ecoSrssControl = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyEcoSrssControl();
            this.m_dpllControl = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyDPLLControl();
            this.m_pll0Control = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyPll0Control();
            this.m_pll1Control = new NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyPll1Control();
            this.SuspendLayout();
            // 
            // m_ecoBleControl
            // 
            this.m_ecoBleControl.BackColor = System.Drawing.Color.CadetBlue;
            this.m_ecoBleControl.ClockEnabled = true;
            this.m_ecoBleControl.DrawBackgroundGradient = true;
            this.m_ecoBleControl.Location = new System.Drawing.Point(3, 3);
            this.m_ecoBleControl.Name = "m_ecoBleControl";
            this.m_ecoBleControl.Size = new System.Drawing.Size(180, 135);
            this.m_ecoBleControl.SpanTitle = false;
            this.m_ecoBleControl.TabIndex = 15;
            this.m_ecoBleControl.Visible = false;
            // 
            // m_ecoBle2Control
            // 
            this.m_ecoBle2Control.BackColor = System.Drawing.Color.CadetBlue;
            this.m_ecoBle2Control.ClockEnabled = true;
            this.m_ecoBle2Control.DrawBackgroundGradient = true;
            this.m_ecoBle2Control.Location = new System.Drawing.Point(3, 3);
            this.m_ecoBle2Control.Name = "m_ecoBle2Control";
            this.m_ecoBle2Control.Size = new System.Drawing.Size(180, 135);
            this.m_ecoBle2Control.SpanTitle = false;
            this.m_ecoBle2Control.TabIndex = 14;
            this.m_ecoBle2Control.Visible = false;
            // 
            // m_halfsysclkControl
            // 
            this.m_halfsysclkControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(248)))), ((int)(((byte)(171)))));
            this.m_halfsysclkControl.ClockEnabled = true;
            this.m_halfsysclkControl.DrawBackgroundGradient = true;
            this.m_halfsysclkControl.Location = new System.Drawing.Point(653, 393);
            this.m_halfsysclkControl.Name = "m_halfsysclkControl";
            this.m_halfsysclkControl.Size = new System.Drawing.Size(125, 88);
            this.m_halfsysclkControl.SpanTitle = false;
            this.m_halfsysclkControl.TabIndex = 13;
            // 
            // m_directSelMux
            // 
            this.m_directSelMux.CurrentColor = System.Drawing.Color.Thistle;
            this.m_directSelMux.DrawEnabled = true;
            this.m_directSelMux.Location = new System.Drawing.Point(0, 187);
            this.m_directSelMux.Name = "m_directSelMux";
            this.m_directSelMux.Size = new System.Drawing.Size(180, 41);
            this.m_directSelMux.TabIndex = 4;
            // 
            // m_pll1SelMux
            // 
            this.m_pll1SelMux.CurrentColor = System.Drawing.Color.Thistle;
            this.m_pll1SelMux.DrawEnabled = true;
            this.m_pll1SelMux.Location = new System.Drawing.Point(198, 187);
            this.m_pll1SelMux.Name = "m_pll1SelMux";
            this.m_pll1SelMux.Size = new System.Drawing.Size(180, 41);
            this.m_pll1SelMux.TabIndex = 5;
            // 
            // m_pll0SelMux
            // 
            this.m_pll0SelMux.CurrentColor = System.Drawing.Color.Thistle;
            this.m_pll0SelMux.DrawEnabled = true;
            this.m_pll0SelMux.Location = new System.Drawing.Point(396, 187);
            this.m_pll0SelMux.Name = "m_pll0SelMux";
            this.m_pll0SelMux.Size = new System.Drawing.Size(180, 41);
            this.m_pll0SelMux.TabIndex = 6;
            // 
            // m_dpllSelMux
            // 
            this.m_dpllSelMux.CurrentColor = System.Drawing.Color.Thistle;
            this.m_dpllSelMux.DrawEnabled = true;
            this.m_dpllSelMux.Location = new System.Drawing.Point(594, 187);
            this.m_dpllSelMux.Name = "m_dpllSelMux";
            this.m_dpllSelMux.Size = new System.Drawing.Size(180, 41);
            this.m_dpllSelMux.TabIndex = 7;
            // 
            // m_sysclkControl
            // 
            this.m_sysclkControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(213)))), ((int)(((byte)(87)))));
            this.m_sysclkControl.ClockEnabled = true;
            this.m_sysclkControl.DrawBackgroundGradient = true;
            this.m_sysclkControl.Location = new System.Drawing.Point(461, 393);
            this.m_sysclkControl.Name = "m_sysclkControl";
            this.m_sysclkControl.Size = new System.Drawing.Size(138, 88);
            this.m_sysclkControl.SpanTitle = false;
            this.m_sysclkControl.TabIndex = 12;
            // 
            // m_hfclkControl
            // 
            this.m_hfclkControl.BackColor = System.Drawing.Color.BurlyWood;
            this.m_hfclkControl.ClockEnabled = true;
            this.m_hfclkControl.DrawBackgroundGradient = true;
            this.m_hfclkControl.Location = new System.Drawing.Point(228, 393);
            this.m_hfclkControl.Name = "m_hfclkControl";
            this.m_hfclkControl.Size = new System.Drawing.Size(215, 88);
            this.m_hfclkControl.SpanTitle = false;
            this.m_hfclkControl.TabIndex = 11;
            // 
            // m_digSigControl
            // 
            this.m_digSigControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(217)))), ((int)(((byte)(0)))));
            this.m_digSigControl.ClockEnabled = true;
            this.m_digSigControl.DrawBackgroundGradient = true;
            this.m_digSigControl.Location = new System.Drawing.Point(577, 3);
            this.m_digSigControl.MaximumSize = new System.Drawing.Size(201, 135);
            this.m_digSigControl.MinimumSize = new System.Drawing.Size(201, 135);
            this.m_digSigControl.Name = "m_digSigControl";
            this.m_digSigControl.Size = new System.Drawing.Size(201, 135);
            this.m_digSigControl.SpanTitle = false;
            this.m_digSigControl.TabIndex = 3;
            // 
            // m_extclkControl
            // 
            this.m_extclkControl.AccuracyUnit = NorleNo.Device.FitLib.DesignWideResources.Clocks.CyUnit.Ppm;
            this.m_extclkControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(217)))), ((int)(((byte)(163)))));
            this.m_extclkControl.ClockEnabled = true;
            this.m_extclkControl.DrawBackgroundGradient = true;
            this.m_extclkControl.Location = new System.Drawing.Point(379, 3);
            this.m_extclkControl.MaximumSize = new System.Drawing.Size(185, 135);
            this.m_extclkControl.MinimumSize = new System.Drawing.Size(185, 135);
            this.m_extclkControl.Name = "m_extclkControl";
            this.m_extclkControl.Size = new System.Drawing.Size(185, 135);
            this.m_extclkControl.SpanTitle = false;
            this.m_extclkControl.TabIndex = 2;
            // 
            // m_imoControl
            // 
            this.m_imoControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(108)))), ((int)(((byte)(33)))));
            this.m_imoControl.ClockEnabled = true;
            this.m_imoControl.DrawBackgroundGradient = true;
            this.m_imoControl.Location = new System.Drawing.Point(198, 3);
            this.m_imoControl.Name = "m_imoControl";
            this.m_imoControl.Size = new System.Drawing.Size(168, 135);
            this.m_imoControl.SpanTitle = false;
            this.m_imoControl.TabIndex = 1;
            // 
            // m_ecoSrssControl
            // 
            this.m_ecoSrssControl.BackColor = System.Drawing.Color.CadetBlue;
            this.m_ecoSrssControl.ClockEnabled = true;
            this.m_ecoSrssControl.DrawBackgroundGradient = true;
            this.m_ecoSrssControl.Location = new System.Drawing.Point(3, 3);
            this.m_ecoSrssControl.Name = "m_ecoSrssControl";
            this.m_ecoSrssControl.Size = new System.Drawing.Size(180, 135);
            this.m_ecoSrssControl.SpanTitle = false;
            this.m_ecoSrssControl.TabIndex = 0;
            this.m_ecoSrssControl.Visible = false;
            // 
            // m_dpllControl
            // 
            this.m_dpllControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(240)))), ((int)(((byte)(50)))));
            this.m_dpllControl.ClockEnabled = true;
            this.m_dpllControl.DrawBackgroundGradient = true;
            this.m_dpllControl.Location = new System.Drawing.Point(612, 251);
            this.m_dpllControl.Name = "m_dpllControl";
            this.m_dpllControl.Size = new System.Drawing.Size(165, 93);
            this.m_dpllControl.SpanTitle = false;
            this.m_dpllControl.TabIndex = 10;
            // 
            // m_pll0Control
            // 
            this.m_pll0Control.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(122)))), ((int)(((byte)(54)))));
            this.m_pll0Control.ClockEnabled = true;
            this.m_pll0Control.DrawBackgroundGradient = true;
            this.m_pll0Control.Location = new System.Drawing.Point(384, 251);
            this.m_pll0Control.Name = "m_pll0Control";
            this.m_pll0Control.Size = new System.Drawing.Size(205, 98);
            this.m_pll0Control.SpanTitle = false;
            this.m_pll0Control.TabIndex = 9;
            // 
            // m_pll1Control
            // 
            this.m_pll1Control.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(204)))), ((int)(((byte)(88)))));
            this.m_pll1Control.ClockEnabled = true;
            this.m_pll1Control.DrawBackgroundGradient = true;
            this.m_pll1Control.Location = new System.Drawing.Point(159, 251);
            this.m_pll1Control.Name = "m_pll1Control";
            this.m_pll1Control.Size = new System.Drawing.Size(205, 98);
            this.m_pll1Control.SpanTitle = false;
            this.m_pll1Control.TabIndex = 8;
            // 
            // CyM0S8SrssHFSysClksControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_ecoBleControl);
            this.Controls.Add(this.m_ecoBle2Control);
            this.Controls.Add(this.m_halfsysclkControl);
            this.Controls.Add(this.m_directSelMux);
            this.Controls.Add(this.m_pll1SelMux);
            this.Controls.Add(this.m_pll0SelMux);
            this.Controls.Add(this.m_dpllSelMux);
            this.Controls.Add(this.m_sysclkControl);
            this.Controls.Add(this.m_hfclkControl);
            this.Controls.Add(this.m_digSigControl);
            this.Controls.Add(this.m_extclkControl);
            this.Controls.Add(this.m_imoControl);
            this.Controls.Add(this.m_ecoSrssControl);
            this.Controls.Add(this.m_dpllControl);
            this.Controls.Add(this.m_pll0Control);
            this.Controls.Add(this.m_pll1Control);
            this.MinimumSize = new System.Drawing.Size(782, 487);
            this.Name = "CyM0S8SrssHFSysClksControl";
            this.Size = new System.Drawing.Size(782, 487);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
