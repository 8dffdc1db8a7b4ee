/*
 * Shows the high-frequency and system clock tree as a WinForms control: boxes for IMO, external
 * clock, ECO, PLL0 with its source mux, HFCLK and SYSCLK, joined by painted connector lines.
 * Initialize must run after construction. It gives each child the cloned clock model and editor
 * manager, tells HFCLK and the PLL mux which source boxes feed them, and hides the ECO or PLL0
 * parts when the model reports them unavailable. OnPaint draws the connectors, coloured by enabled
 * state, plus stubs down to a shared "fat line" for signals present on DSI. Each ModelChanged
 * event recomputes the mux's drawn state and repaints, and Dispose unsubscribes.
 */
#region using

using System;
using System.Windows.Forms;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using System.Drawing;
using System.ComponentModel;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Common.Base;

#endregion

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyM0S8SrssLiteHFSysClksControl : CySysClksControlBase
    {
        #region Fields

        /// <summary>
        /// Set only by Initialize and cleared on dispose. OnPaint reads it without a null check, so
        /// Initialize must run before the first paint.
        /// </summary>
        CyM0S8ClockModel m_modelClone;

        private IContainer components = null;
        private CyM0S8ExtClkControl m_extclkControl;
        private CySYSCLKControl m_sysclkControl;
        private CyIMOControl m_imoControl;
        private CyHFCLKControl m_hfclkControl;
        private CyPll0Control m_pll0Control;
        private CyEcoSrssControl m_ecoControl;
        private CyMuxControl m_pll0SelMux;

        #endregion

        #region Constructor
        public CyM0S8SrssLiteHFSysClksControl()
        {
            InitializeComponent();
        }
        
        #endregion

        #region Delegated methods & Events

        /// <summary>
        /// Removes the ModelChanged handler, so a model that outlives this control stops calling
        /// back into it.
        /// </summary>
        private void PerformDispose()
        {
            if(m_modelClone != null)
            {
                m_modelClone.ModelChanged -= m_modelClone_ModelChanged;
            }

            m_modelClone = null;
        }

        /// <summary>
        /// Every AddPossibleInputClk call on HFCLK and on the mux comes before that control's own
        /// Initialize call. Callers must invoke this only once, because each call registers inputs
        /// again and adds another ModelChanged subscription.
        /// </summary>
        internal void Initialize(CyM0S8ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            m_modelClone = modelClone;
            m_imoControl.Initialize(modelClone, dwrMgr);
            m_extclkControl.Initialize(modelClone, dwrMgr);

            m_hfclkControl.AddPossibleInputClk(m_imoControl);
            m_hfclkControl.AddPossibleInputClk(m_extclkControl);

            if (modelClone.IsOptionalClockAvailable(CyOptionalClocks.ECO))
            {
                m_ecoControl.Initialize(modelClone, dwrMgr);
                m_hfclkControl.AddPossibleInputClk(m_ecoControl);

                // ECO is added to the mux before IMO, so it is the mux's first input. When PLL0 is
                // unavailable the mux still receives ECO but is hidden.
                m_pll0SelMux.AddPossibleInputClk(m_ecoControl);
            }
            else
            {
                m_ecoControl.Visible = false;
            }

            if(modelClone.IsOptionalClockAvailable(CyOptionalClocks.PLL0))
            {
                m_pll0SelMux.AddPossibleInputClk(m_imoControl);
                m_pll0SelMux.Initialize(modelClone, dwrMgr, "25052E45-97E1-4618-A621-47712D88CDFB", "PLL0_Sel");

                // The mux starts out drawn as disabled with the PLL-disabled text.
                // UpdatePllSelMuxEnabled only recomputes this on the first ModelChanged event.
                m_pll0SelMux.DrawEnabled = false;
                m_pll0SelMux.SetDisableText(cyp3fit.Mux_DisableText_PLLDisabled);

                m_pll0Control.Initialize(modelClone, dwrMgr);
                m_hfclkControl.AddPossibleInputClk(m_pll0Control);
            }
            else
            {
                m_pll0SelMux.Visible = false;
                m_pll0Control.Visible = false;
            }
            
            m_hfclkControl.Initialize(modelClone, dwrMgr);
            m_sysclkControl.Initialize(modelClone, dwrMgr);
            m_modelClone.ModelChanged += m_modelClone_ModelChanged;

        }

        #endregion

        #region Paint Rendering

        /// <summary>
        /// With the designer layout, SYSCLK's bottom is 374 + 88 = 462, so the fat line sits at y =
        /// 446.
        /// </summary>
        protected override int FatLineY
        {
            get { return m_sysclkControl.Bottom - 16; }
        }

        /// <summary>
        /// Connector lines and the DSI stubs are painted first. Base painting runs last. ECO and
        /// PLL lines are skipped when the model lacks those clocks.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            PaintLines(e);

            HFClkPaint(e);
            ImoClkPaint(e);
            ExtClkPaint(e);
            if(m_modelClone.IsOptionalClockAvailable(CyOptionalClocks.ECO))
            {
                EcoClkPaint(e);    
            }

            if (m_modelClone.IsOptionalClockAvailable(CyOptionalClocks.PLL0))
            {
                PLLPaint(e);    
            }

            base.OnPaint(e);
        }

        private void PaintLines(PaintEventArgs e)
        {
            Color color;

            // When SYSCLK is on DSI, a 2-pixel stub runs 30 px right from SYSCLK's right edge at
            // its top + 15. With the designer layout that is from x = 589 to 619 at y = 389, and
            // from there down to the fat line.
            if(m_modelClone.IsClkPresentOnDsi(CyM0S8ClockModel.ClkDsiSignal.SYSCLK))
            {
                int x = m_sysclkControl.Right + 30;
                int y = m_sysclkControl.Top + 15;
                Point cloc = new Point(x, y);
                DrawToFatLine(cloc, e.Graphics, FONT, m_sysclkControl.EnabledColor, TEXT_COLOR, m_sysclkControl.SignalName, false);

                using (Pen pen = new Pen(m_sysclkControl.EnabledColor, 2))
                {
                    e.Graphics.DrawLine(pen, m_sysclkControl.Right, y, x, y);
                }
            }

            // The colour returned for each source's horizontal line is reused for that source's
            // drop to the fat line.
            color = DrawFullHorizontalLine(e.Graphics, m_imoControl, ImoLineY);
            if(m_modelClone.IsClkPresentOnDsi(CyM0S8ClockModel.ClkDsiSignal.DSI_IN1_PLL1))
            {
                DrawFromLineToFatLine(e.Graphics, color, TEXT_COLOR, 60, ImoLineY, "IMO");
            }

            color = DrawFullHorizontalLine(e.Graphics, m_extclkControl, ExtClkLineY);
            if (m_modelClone.IsClkPresentOnDsi(CyM0S8ClockModel.ClkDsiSignal.DSI_IN2_PLL0))
            {
                DrawFromLineToFatLine(e.Graphics, color, TEXT_COLOR, 140, ExtClkLineY, "ExtClk");
            }

            if (m_modelClone.IsOptionalClockAvailable(CyOptionalClocks.ECO))
            {
                color = DrawFullHorizontalLine(e.Graphics, m_ecoControl, EcoLineY);
                if (m_modelClone.IsClkPresentOnDsi(CyM0S8ClockModel.ClkDsiSignal.DSI_IN3_DPLL))
                {
                    DrawFromLineToFatLine(e.Graphics, color, TEXT_COLOR, 30, EcoLineY, "ECO");
                }
            }
        }

        /// <summary>
        /// Computed from ECO's bounds even when ECO is hidden, so the IMO and external clock lines
        /// keep their positions. With the designer layout, ECO is at 3 + 135 + 15 = 153, IMO at 161
        /// and ExtClk at 169, each 8 px apart.
        /// </summary>
        private int EcoLineY
        {
            get { return m_ecoControl.Bottom + 15; }
        }

        private int ImoLineY
        {
            get { return EcoLineY+8; }
        }

        private int ExtClkLineY
        {
            get { return ImoLineY + 8; }
        }

        private void HFClkPaint(PaintEventArgs e)
        {
            Color color = m_hfclkControl.EnabledColor;
            DrawLineLeftToRight(m_hfclkControl, m_sysclkControl, color, m_hfclkControl.Bounds.Top + 15, e.Graphics);
        }

        private void ImoClkPaint(PaintEventArgs e)
        {
            // The x offsets -15, 0 and 15 used for ECO, IMO and ExtClk spread their entry points
            // across HFCLK's top edge so the drops do not overlap.
            InputClkPaint(e, m_imoControl, ImoLineY, 0);
        }

        private void ExtClkPaint(PaintEventArgs e)
        {
            InputClkPaint(e, m_extclkControl, ExtClkLineY, 15);
        }

        private void EcoClkPaint(PaintEventArgs e)
        {
            InputClkPaint(e, m_ecoControl, EcoLineY, -15);
        }
        
        private void PLLPaint(PaintEventArgs e)
        {
            InputClkToMuxPaint(e, m_ecoControl, m_pll0SelMux, -15, EcoLineY);
            InputClkToMuxPaint(e, m_imoControl, m_pll0SelMux, 0, ImoLineY);

            Color muxColor = m_pll0SelMux.DrawEnabled ? m_pll0SelMux.EnabledColor : m_pll0SelMux.DisabledColor;
            CySysClksControlBase.DrawFromBottomClockToTopClock(e.Graphics, muxColor, m_pll0SelMux, m_pll0Control, 0);

            // The PLL-to-HFCLK link is drawn only when the model reports PLL0 enabled. The
            // mux-to-PLL link is always drawn, in the mux's current drawn colour.
            bool pllEnabled = m_modelClone.GetClockEnabled(m_pll0Control.SignalId);
            if(pllEnabled)
            {
                int x = m_hfclkControl.Right - CySysClksControlBase.GetBottomCenter(m_hfclkControl.Bounds).X - 15;
                CySysClksControlBase.DrawFromBottomClockToTopClock(e.Graphics, m_pll0Control.EnabledColor, m_pll0Control, m_hfclkControl, x);
            }
        }

        /// <summary>
        /// Colour comes from the source control's ClockEnabled property, not from the model. Hidden
        /// sources, such as an unavailable ECO, get no line to the mux.
        /// </summary>
        private void InputClkToMuxPaint(PaintEventArgs e, CyClkSourceControlBase ctrl, CyMuxControl mux, int x, int y)
        {
            Color color = ctrl.ClockEnabled ? ctrl.EnabledColor : ctrl.DisabledColor;
            
            if (ctrl.Visible)
            {
                DrawFromLineToTopCenter(e.Graphics, color, mux.Bounds, y, x);    
            }       
        }

        private void InputClkPaint(PaintEventArgs e, CyClkSourceControlBase ctrl, int y, int x)
        {
            bool clockEnabled = m_modelClone.GetClockEnabled(ctrl.SignalId);

            Color color = clockEnabled ? ctrl.EnabledColor : ctrl.DisabledColor;

            CySysClksControlBase.DrawFromClockToLine(e.Graphics, color, ctrl.Bounds, y, 15);

            // Every source except ECO always drops to HFCLK. ECO drops only while the PLL0
            // control's ClockEnabled is false.
            if ((ctrl.SignalId != m_ecoControl.SignalId) || (!m_pll0Control.ClockEnabled))
            {
                DrawFromLineToTopCenter(e.Graphics, color, m_hfclkControl.Bounds, y, x);
            }
        }

        #endregion

        /// <summary>
        /// Refresh forces an immediate repaint, so the lines follow the recomputed mux state.
        /// </summary>
        void m_modelClone_ModelChanged(object sender, EventArgs e)
        {
            UpdatePllSelMuxEnabled();
            this.Refresh();
        }

        /// <summary>
        /// Acts only while the mux is visible, which is only when PLL0 is available. A disabled PLL
        /// disables the mux, with combined text if HFCLK and SYSCLK are also both disabled. An
        /// enabled PLL with both of those disabled shows the source-disabled text. Otherwise the
        /// mux is drawn enabled.
        /// </summary>
        private void UpdatePllSelMuxEnabled()
        {

            const string HFCLK_UUID = "AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171";
            const string SYSCLK_UUID = "A8C3204D-9BE8-4092-97CC-B0B247063044";
            const string PLL_UUID = "4A9DE5A6-9EF0-42af-BC8C-37DA5E390898";

            if (m_pll0SelMux.Visible)
            {
                // Counts as disabled only when HFCLK and SYSCLK are both disabled. One enabled
                // clock is enough to keep the source side active.
                bool hfClkDisabled = m_modelClone.GetClockInfoQueryByID(HFCLK_UUID).Enabled == false
                                     && m_modelClone.GetClockInfoQueryByID(SYSCLK_UUID).Enabled == false;
                bool pllDisabled = m_modelClone.GetClockInfoQueryByID(PLL_UUID).Enabled == false;

                if (pllDisabled)
                {
                    m_pll0SelMux.DrawEnabled = false;

                    string text = hfClkDisabled ? cyp3fit.Mux_DisableText_SourceAndPLLDisabled : cyp3fit.Mux_DisableText_PLLDisabled;

                    m_pll0SelMux.SetDisableText(text);
                }
                else
                {
                    if (hfClkDisabled)
                    {
                        m_pll0SelMux.DrawEnabled = false;
                        m_pll0SelMux.SetDisableText(cyp3fit.Mux_DisableText_SourceDisabled);
                    }
                    else
                    {
                        //PLL is enabled so the mux will be enabled

                        m_pll0SelMux.DrawEnabled = true;
                    }
                }
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// The model handler is removed before child components are disposed.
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

        /// <summary>
        /// The fixed positions here set the geometry used by FatLineY, EcoLineY and the paint
        /// offsets. The control's MinimumSize equals its size of 758 by 467.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pll0Control = new CyPll0Control();
            this.m_ecoControl = new CyEcoSrssControl();
            this.m_extclkControl = new CyM0S8ExtClkControl();
            this.m_sysclkControl = new CySYSCLKControl();
            this.m_imoControl = new CyIMOControl();
            this.m_hfclkControl = new CyHFCLKControl();
            this.m_pll0SelMux = new CyMuxControl();
            this.SuspendLayout();
            // 
            // m_pll0Control
            // 
            this.m_pll0Control.BackColor = Color.FromArgb(153, 122, 54);
            this.m_pll0Control.ClockEnabled = true;
            this.m_pll0Control.DrawBackgroundGradient = true;
            this.m_pll0Control.Location = new Point(384, 251);
            this.m_pll0Control.Name = "m_pll0Control";
            this.m_pll0Control.Size = new Size(205, 98);
            this.m_pll0Control.SpanTitle = false;
            this.m_pll0Control.TabIndex = 29;
            // 
            // m_ecoControl
            // 
            this.m_ecoControl.BackColor = Color.CadetBlue;
            this.m_ecoControl.ClockEnabled = true;
            this.m_ecoControl.DrawBackgroundGradient = true;
            this.m_ecoControl.Location = new Point(3, 3);
            this.m_ecoControl.Name = "m_ecoControl";
            this.m_ecoControl.Size = new Size(175, 135);
            this.m_ecoControl.SpanTitle = false;
            this.m_ecoControl.TabIndex = 2;
            // 
            // m_extclkControl
            // 
            this.m_extclkControl.AccuracyUnit = CyUnit.PERCENT;
            this.m_extclkControl.BackColor = Color.FromArgb(206, 217, 163);
            this.m_extclkControl.ClockEnabled = true;
            this.m_extclkControl.DrawBackgroundGradient = true;
            this.m_extclkControl.Location = new Point(409, 3);
            this.m_extclkControl.Name = "m_extclkControl";
            this.m_extclkControl.Size = new Size(185, 135);
            this.m_extclkControl.SpanTitle = false;
            this.m_extclkControl.TabIndex = 6;
            // 
            // m_sysclkControl
            // 
            this.m_sysclkControl.BackColor = Color.FromArgb(255, 213, 87);
            this.m_sysclkControl.ClockEnabled = true;
            this.m_sysclkControl.DrawBackgroundGradient = true;
            this.m_sysclkControl.Location = new Point(451, 374);
            this.m_sysclkControl.Name = "m_sysclkControl";
            this.m_sysclkControl.Size = new Size(138, 88);
            this.m_sysclkControl.SpanTitle = false;
            this.m_sysclkControl.TabIndex = 28;
            // 
            // m_imoControl
            // 
            this.m_imoControl.BackColor = Color.FromArgb(217, 108, 33);
            this.m_imoControl.ClockEnabled = true;
            this.m_imoControl.DrawBackgroundGradient = true;
            this.m_imoControl.Location = new Point(209, 3);
            this.m_imoControl.Name = "m_imoControl";
            this.m_imoControl.Size = new Size(168, 135);
            this.m_imoControl.SpanTitle = false;
            this.m_imoControl.TabIndex = 4;
            // 
            // m_hfclkControl
            // 
            this.m_hfclkControl.BackColor = Color.BurlyWood;
            this.m_hfclkControl.ClockEnabled = true;
            this.m_hfclkControl.DrawBackgroundGradient = true;
            this.m_hfclkControl.Location = new Point(209, 374);
            this.m_hfclkControl.Name = "m_hfclkControl";
            this.m_hfclkControl.Size = new Size(215, 88);
            this.m_hfclkControl.SpanTitle = false;
            this.m_hfclkControl.TabIndex = 24;
            // 
            // m_pll0SelMux
            // 
            this.m_pll0SelMux.CurrentColor = Color.Thistle;
            this.m_pll0SelMux.DrawEnabled = true;
            this.m_pll0SelMux.Location = new Point(396, 187);
            this.m_pll0SelMux.Name = "m_pll0SelMux";
            this.m_pll0SelMux.Size = new Size(180, 41);
            this.m_pll0SelMux.TabIndex = 30;
            // 
            // CyM0S8SrssLiteHFSysClksControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = Color.White;
            this.Controls.Add(this.m_pll0SelMux);
            this.Controls.Add(this.m_pll0Control);
            this.Controls.Add(this.m_ecoControl);
            this.Controls.Add(this.m_extclkControl);
            this.Controls.Add(this.m_sysclkControl);
            this.Controls.Add(this.m_imoControl);
            this.Controls.Add(this.m_hfclkControl);
            this.MinimumSize = new Size(758, 467);
            this.Name = "CyM0S8SrssLiteHFSysClksControl";
            this.Size = new Size(758, 467);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
