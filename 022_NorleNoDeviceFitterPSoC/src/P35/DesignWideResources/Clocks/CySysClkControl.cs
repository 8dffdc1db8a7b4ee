/*
 * Draws the P35 system clock tree as a diagram. Child controls for each clock sit at fixed
 * positions, and this control paints the colored wires between them from a shared clock model. The
 * constructor records which sources may feed the PLL and the master clock, and gives the IMO and
 * USB controls references to their sources. Initialize hands the same model and editor manager to
 * every child, then subscribes to ModelChanged so any change repaints the whole diagram. A wire
 * into a clock takes its source's enabled color only when that clock is enabled and the model
 * names this source as its source.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;

using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    /// <summary>
    /// Wires are painted on this control's own surface, so the child clock controls cover them
    /// wherever they overlap.
    /// </summary>
    internal class CySysClkControl : CySysClksControlBase
    {
        public CySysClkControl()
        {
            InitializeComponent();

            // The PLL may take the IMO, the digital signal or the crystal as input.
            m_pllControl.AddPossibleInputClk(m_imoControl);
            m_pllControl.AddPossibleInputClk(m_digSigControl);
            m_pllControl.AddPossibleInputClk(m_xtalControl);

            // The master clock may take the same three inputs plus the PLL output.
            m_masterClock.AddPossibleInputClk(m_pllControl);
            m_masterClock.AddPossibleInputClk(m_imoControl);
            m_masterClock.AddPossibleInputClk(m_digSigControl);
            m_masterClock.AddPossibleInputClk(m_xtalControl);

            // These two references match the wires drawn into the IMO by DigSigPaint and
            // XtalPaint.
            m_imoControl.DigSig = m_digSigControl;
            m_imoControl.Xtal = m_xtalControl;

            // These two references match the wires drawn into the USB clock by PllPaint and
            // ImoPaint.
            m_usbClock.PLL = m_pllControl;
            m_usbClock.IMO = m_imoControl;
        }

        /// <summary>
        /// Detaches the ModelChanged handler so later model changes no longer call Refresh on this
        /// control. The null check lets this run even if Initialize never did.
        /// </summary>
        private void PerformDispose()
        {
            if(m_modelClone != null)
            {
                m_modelClone.ModelChanged -= m_modelClone_ModelChanged;
            }

            m_modelClone = null;
        }

        protected override int FatLineY
        {
            get
            {
                // With the designer layout this is 351 + 98 + 15 = 464, which lies inside the
                // control's 485-pixel height.
                return m_busClock.Bottom + 15;
            }
        }

        /// <summary>
        /// The watch crystal's wire starts 10 pixels right of the ILO's right edge, at the watch
        /// control's bottom. This keeps it apart from the ILO wire, which leaves from the ILO's
        /// bottom center.
        /// </summary>
        private void Xtal32kHzPaint(PaintEventArgs e)
        {
            Boolean enabled = m_modelClone.GetClockEnabled(m_watchControl.SignalId);
            // When disabled, both the label and the wire use the clock's disabled color; the other
            // paint methods follow the same pattern.
            Color textColor = enabled ? TEXT_COLOR : m_watchControl.DisabledColor;
            Color color = enabled ? m_watchControl.EnabledColor : m_watchControl.DisabledColor;
            Point p = new Point(m_iloControl.Right + 10, m_watchControl.Bottom);
            DrawToFatLine(p, e.Graphics, FONT, color, textColor, m_watchControl.SignalName, false);
        }

        private void IloPaint(PaintEventArgs e)
        {
            Boolean enabled = m_modelClone.GetClockEnabled(m_iloControl.SignalId);
            Color textColor = enabled ? TEXT_COLOR : m_iloControl.DisabledColor;
            Color color = enabled ? m_iloControl.EnabledColor : m_iloControl.DisabledColor;
            Point p = GetBottomCenter(m_iloControl.Bounds);
            DrawToFatLine(p, e.Graphics, FONT, color, textColor, m_iloControl.SignalName, false);
        }

        /// <summary>
        /// Draws three PLL wires: down to the fat line, across to the master clock 15 pixels below
        /// the PLL's top, and, when present, down into the USB clock.
        /// </summary>
        private void PllPaint(PaintEventArgs e)
        {
            Boolean enabled = m_modelClone.GetClockEnabled(m_pllControl.SignalId);
            Boolean masterClockEnabled = m_modelClone.GetClockEnabled(m_masterClock.SignalId);
            string sourcePLLId = m_modelClone.GetSourceClockId(m_masterClock.SignalId);

            Color textColor = enabled ? TEXT_COLOR : m_pllControl.DisabledColor;
            Color color = enabled ? m_pllControl.EnabledColor : m_pllControl.DisabledColor;
            // The PLL-to-master wire lights up only when the master clock is enabled and its model
            // source is the PLL.
            Color pllColor = (masterClockEnabled && (sourcePLLId == m_pllControl.SignalId)) ? m_pllControl.EnabledColor : m_pllControl.DisabledColor;

            DrawToFatLine(m_pllControl.Bounds, e.Graphics, FONT, color, textColor, m_pllControl.SignalName);
            DrawLineLeftToRight(m_pllControl, m_masterClock, pllColor, m_pllControl.Bounds.Top + 15, e.Graphics);

            // The USB clock is queried only when the model knows its ID; otherwise no PLL-to-USB
            // wire is drawn.
            if(m_modelClone.IsKnownClockID(m_usbClock.SignalId))
            {
                Boolean usbEnabled = m_modelClone.GetClockEnabled(m_usbClock.SignalId);
                string sourceId = m_modelClone.GetSourceClockId(m_usbClock.SignalId);

                Color usbColor = ((usbEnabled) && (sourceId == m_pllControl.SignalId)) ? m_pllControl.EnabledColor : m_pllControl.DisabledColor;

                DrawFromBottomClockToTopClock(e.Graphics, usbColor, m_pllControl, m_usbClock, 15);
            }
        }

        /// <summary>
        /// Draws three full-width horizontal buses for the digital signal, the IMO and the crystal.
        /// OnPaint calls this first, so every connector drawn later lies on top of these buses.
        /// </summary>
        private void PaintLines(PaintEventArgs e)
        {
            Color color;
            bool enabled;

            enabled = m_modelClone.GetClockEnabled(m_digSigControl.SignalId);
            color = enabled ? m_digSigControl.EnabledColor : m_digSigControl.DisabledColor;
            using (Pen p = new Pen(color, 2))
            {
                e.Graphics.DrawLine(p, 0, DigSigLineY, Width, DigSigLineY);
            }

            enabled = m_modelClone.GetClockEnabled(m_imoControl.SignalId);
            color = enabled ? m_imoControl.EnabledColor : m_imoControl.DisabledColor;
            using (Pen p = new Pen(color, 2))
            {
                e.Graphics.DrawLine(p, 0, IMOLineY, Width, IMOLineY);
            }

            enabled = m_modelClone.GetClockEnabled(m_xtalControl.SignalId);
            color = enabled ? m_xtalControl.EnabledColor : m_xtalControl.DisabledColor;
            using (Pen p = new Pen(color, 2))
            {
                e.Graphics.DrawLine(p, 0, XtalLineY, Width, XtalLineY);
            }
        }

        private int IMOLineY
        {
            get
            {
                // With the designer layout the IMO sits at y 3 with height 140, so this is 143 +
                // 27 = 170.
                return m_imoControl.Bounds.Bottom + 27;
            }
        }

        /// <summary>
        /// Drops the IMO onto its bus and labels it on the fat line. It then branches from the bus
        /// down to the master clock and the PLL, each lit only when that clock selects the IMO.
        /// </summary>
        private void ImoPaint(PaintEventArgs e)
        {
            bool imoEnabled = m_modelClone.GetClockEnabled(m_imoControl.SignalId);
            bool pllEnabled = m_modelClone.GetClockEnabled(m_pllControl.SignalId);
            bool busEnabled = m_modelClone.GetClockEnabled(m_masterClock.SignalId);
            string sourcePLLId = m_modelClone.GetSourceClockId(m_pllControl.SignalId);
            Color pllColor = ((pllEnabled) && (sourcePLLId == m_imoControl.SignalId)) ? m_imoControl.EnabledColor : m_imoControl.DisabledColor;
            Color imoColor = imoEnabled ? m_imoControl.EnabledColor : m_imoControl.DisabledColor;
            Color textColor = imoEnabled ? TEXT_COLOR : m_imoControl.DisabledColor;

            string sourceBusId = m_modelClone.GetSourceClockId(m_masterClock.SignalId);
            Color busColor = ((busEnabled) && (sourceBusId == m_imoControl.SignalId)) ? m_imoControl.EnabledColor : m_imoControl.DisabledColor;

            DrawFromClockToLine(e.Graphics, imoColor, m_imoControl.Bounds, IMOLineY, 15);
            DrawFromLineToFatLine(e.Graphics, imoColor, textColor, m_xtalControl.Bounds.Left + 15, IMOLineY, m_imoControl.SignalName);
            // Offset 0 places the IMO drops between the crystal drops (-15) and the digital-signal
            // drops (+15) on the same target.
            DrawFromLineToTopCenter(e.Graphics, busColor, m_masterClock.Bounds, IMOLineY, 0);
            DrawFromLineToTopCenter(e.Graphics, pllColor, m_pllControl.Bounds, IMOLineY, 0);

            // When fault recovery is on, a dashed line joins the IMO's left edge and the crystal's
            // right edge, 15 pixels above the IMO's bottom. With the designer layout the arrow
            // sits at x 238. The line runs from x 263 to 248, shortened by the arrow's 10-pixel
            // size.
            if(m_modelClone.GetXtalQuery().EnableFaultRecovery)
            {
                using(Pen p = new Pen(imoColor, 2))
                {
                    p.DashStyle = DashStyle.Dash;
                    Rectangle r = m_imoControl.Bounds;
                    Point start = new Point(r.Left, m_imoControl.Bounds.Bottom - 15);
                    Point end = new Point(m_xtalControl.Bounds.Right, start.Y);
                    DrawArrow(e.Graphics, end, imoColor, CyDirection.dRight, 10);
                    end.X += 10;
                    e.Graphics.DrawLine(p, start, end);
                }
            }

            if(m_modelClone.IsKnownClockID(m_usbClock.SignalId))
            {
                Boolean usbEnabled = m_modelClone.GetClockEnabled(m_usbClock.SignalId);
                string sourceId = m_modelClone.GetSourceClockId(m_usbClock.SignalId);

                // The IMOx2 flag selects between the two USB paths. At most one of them is lit,
                // and only when the USB clock is enabled and sourced from the IMO.
                Color imoOneToX = (usbEnabled) && (sourceId == m_imoControl.SignalId) && (!m_usbClock.IMOx2) ? m_imoControl.EnabledColor : m_imoControl.DisabledColor;
                Color imoTwo = (usbEnabled) && (sourceId == m_imoControl.SignalId) && (m_usbClock.IMOx2) ? m_imoControl.EnabledColor : m_imoControl.DisabledColor;

                // Offsets -40 and -10 separate the two parallel arrows into the USB clock.
                DrawFromBottomClockToTopClock(e.Graphics, imoOneToX, m_imoControl, m_usbClock, -40, "IMOx1");
                DrawFromBottomClockToTopClock(e.Graphics, imoTwo, m_imoControl, m_usbClock, -10, "IMOx2");
            }
        }

        private int XtalLineY
        {
            get
            {
                // This bus runs 8 pixels above the IMO bus: y 162 with the designer layout.
                return IMOLineY - 8;
            }
        }

        /// <summary>
        /// Crystal wires run to its bus and fat-line label, drop to the PLL and the master clock at
        /// offset -15, and go straight across to the IMO 15 pixels below the crystal's top.
        /// </summary>
        private void XtalPaint(PaintEventArgs e)
        {
            bool xtalEnabled = m_modelClone.GetClockEnabled(m_xtalControl.SignalId);
            bool soucePLL = m_modelClone.GetClockEnabled(m_pllControl.SignalId);
            bool souceIMO = m_modelClone.GetClockEnabled(m_imoControl.SignalId);
            bool souceBus = m_modelClone.GetClockEnabled(m_masterClock.SignalId);

            string sourcePLLId = m_modelClone.GetSourceClockId(m_pllControl.SignalId);
            string sourceIMOId = m_modelClone.GetSourceClockId(m_imoControl.SignalId);
            string sourceBusId = m_modelClone.GetSourceClockId(m_masterClock.SignalId);

            Color xtalColor = xtalEnabled ? m_xtalControl.EnabledColor : m_xtalControl.DisabledColor;
            Color textColor = xtalEnabled ? TEXT_COLOR : m_xtalControl.DisabledColor;
            Color xtalToPLLColor = (soucePLL && (sourcePLLId == m_xtalControl.SignalId)) ? m_xtalControl.EnabledColor : m_xtalControl.DisabledColor;
            Color xtalToIMOColor = (souceIMO && (sourceIMOId == m_xtalControl.SignalId)) ? m_xtalControl.EnabledColor : m_xtalControl.DisabledColor;
            Color xtalToBusColor = (souceBus && (sourceBusId == m_xtalControl.SignalId)) ? m_xtalControl.EnabledColor : m_xtalControl.DisabledColor;

            DrawFromClockToLine(e.Graphics, xtalColor, m_xtalControl.Bounds, XtalLineY, 15);
            // The fat-line label is anchored 10 pixels left of the USB clock's left edge.
            DrawFromLineToFatLine(e.Graphics, xtalColor, textColor, m_usbClock.Bounds.Left - 10, XtalLineY, m_xtalControl.SignalName);
            DrawFromLineToTopCenter(e.Graphics, xtalToPLLColor, m_pllControl.Bounds, XtalLineY, -15);
            DrawFromLineToTopCenter(e.Graphics, xtalToBusColor, m_masterClock.Bounds, XtalLineY, -15);
            DrawLineLeftToRight(m_xtalControl, m_imoControl, xtalToIMOColor, m_xtalControl.Bounds.Top + 15, e.Graphics);
        }

        private int DigSigLineY
        {
            get
            {
                // This bus runs 8 pixels below the IMO bus: y 178 with the designer layout.
                return IMOLineY + 8;
            }
        }

        /// <summary>
        /// Mirrors XtalPaint for the digital signal, using drops at offset +15. Instead of a bus
        /// branch, it feeds the IMO with a direct line from its own left edge into the IMO's right
        /// edge.
        /// </summary>
        private void DigSigPaint(PaintEventArgs e)
        {
            bool digSigEnabled = m_modelClone.GetClockEnabled(m_digSigControl.SignalId);
            bool soucePLL = m_modelClone.GetClockEnabled(m_pllControl.SignalId);
            bool souceIMO = m_modelClone.GetClockEnabled(m_imoControl.SignalId);
            bool souceBus = m_modelClone.GetClockEnabled(m_masterClock.SignalId);

            string sourcePLLId = m_modelClone.GetSourceClockId(m_pllControl.SignalId);
            string sourceIMOId = m_modelClone.GetSourceClockId(m_imoControl.SignalId);
            string sourceBusId = m_modelClone.GetSourceClockId(m_masterClock.SignalId);

            Color digSigColor = digSigEnabled ? m_digSigControl.EnabledColor : m_digSigControl.DisabledColor;
            Color digSigToPLLColor = (soucePLL && (sourcePLLId == m_digSigControl.SignalId)) ? m_digSigControl.EnabledColor : m_digSigControl.DisabledColor;
            Color digSigToIMOColor = (souceIMO && (sourceIMOId == m_digSigControl.SignalId)) ? m_digSigControl.EnabledColor : m_digSigControl.DisabledColor;
            Color digSigToBusColor = (souceBus && (sourceBusId == m_digSigControl.SignalId)) ? m_digSigControl.EnabledColor : m_digSigControl.DisabledColor;

            DrawFromClockToLine(e.Graphics, digSigColor, m_digSigControl.Bounds, DigSigLineY, 15);

            using (Pen p = new Pen(digSigToIMOColor, 2))
            {
                // With the designer layout the line starts at x 552 and the arrow sits at x 511.
                // After the 10-pixel shift the line ends at x 521.
                Point start = new Point(m_digSigControl.Bounds.Left, m_digSigControl.Bounds.Top + 15);
                Point end = new Point(m_imoControl.Bounds.Right, start.Y);
                DrawArrow(e.Graphics, end, digSigToIMOColor, CyDirection.dRight, 10);
                end.X += 10;
                e.Graphics.DrawLine(p, start, end);
            }

            DrawFromLineToTopCenter(e.Graphics, digSigToPLLColor, m_pllControl.Bounds, DigSigLineY, 15);
            DrawFromLineToTopCenter(e.Graphics, digSigToBusColor, m_masterClock.Bounds, DigSigLineY, 15);
        }

        /// <summary>
        /// The master clock's fat-line wire leaves 15 pixels in from its left edge. Its arrow into
        /// the bus clock uses the master's own color with no source check.
        /// </summary>
        private void MasterClockPaint(PaintEventArgs e)
        {
            Boolean enabled = m_modelClone.GetClockEnabled(m_masterClock.SignalId);
            Color color = enabled ? m_masterClock.EnabledColor : m_masterClock.DisabledColor;
            Color arrowColor = color;
            Color textColor = enabled ? TEXT_COLOR : m_masterClock.DisabledColor;
            Point p = new Point(m_masterClock.Bounds.Left + 15, m_masterClock.Bounds.Bottom);
            DrawToFatLine(p, e.Graphics, FONT, color, textColor, m_masterClock.SignalName, false);
            DrawFromBottomClockToTopClock(e.Graphics, arrowColor, m_masterClock, m_busClock, 0);
        }

        private void BusClockPaint(PaintEventArgs e)
        {
            // The enabled state is read by this fixed ID string, not by a child control's
            // SignalId.
            Boolean enabled = m_modelClone.GetClockEnabled("75C2148C-3656-4d8a-846D-0CAE99AB6FF7");
            Color color = enabled ? m_busClock.EnabledColor : m_busClock.DisabledColor;
            Color textColor = enabled ? TEXT_COLOR : m_busClock.DisabledColor;
            Point p = GetBottomCenter(m_busClock.Bounds);
            // The label gets " (CPU)" appended to the bus clock's signal name.
            DrawToFatLine(p, e.Graphics, FONT, color, textColor, m_busClock.SignalName + " (CPU)", false);

        }

        /// <summary>
        /// Wires into the USB clock are drawn by PllPaint and ImoPaint; this method draws nothing.
        /// </summary>
        private void USBClockPaint(PaintEventArgs e)
        {
            CyDebug.SuppressUnused(e);
        }

        /// <summary>
        /// Buses are painted first so connectors overlay them; the base paint runs after all custom
        /// drawing.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            PaintLines(e);
            Xtal32kHzPaint(e);
            IloPaint(e);
            PllPaint(e);
            ImoPaint(e);
            XtalPaint(e);
            DigSigPaint(e);
            MasterClockPaint(e);
            BusClockPaint(e);
            USBClockPaint(e);
            
            base.OnPaint(e);
        }

        /// <summary>
        /// Must run before the control first paints, because every paint method reads m_modelClone.
        /// Each child receives the same model instance. Calling it again adds a second ModelChanged
        /// handler, which PerformDispose removes only once.
        /// </summary>
        internal void Initialize(CyP35ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            m_modelClone = modelClone;

            m_watchControl.Initialize(modelClone, dwrMgr);
            m_digSigControl.Initialize(modelClone, dwrMgr);
            m_iloControl.Initialize(modelClone, dwrMgr);
            m_xtalControl.Initialize(modelClone, dwrMgr);
            m_imoControl.Initialize(modelClone, dwrMgr);
            m_pllControl.Initialize(modelClone, dwrMgr);
            m_masterClock.Initialize(modelClone, dwrMgr);
            m_busClock.Initialize(modelClone, dwrMgr);
            m_usbClock.Initialize(modelClone, dwrMgr);

            // Subscribing last means no repaint is triggered while the children are still being
            // initialized.
            m_modelClone.ModelChanged += m_modelClone_ModelChanged;
        }

        /// <summary>
        /// Refresh repaints at once, so the wire colors follow each model change.
        /// </summary>
        void m_modelClone_ModelChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            // When disposing is false, neither the handler nor the components are touched.
            if (disposing)
            {
                PerformDispose();
            }
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Every child gets equal minimum and maximum sizes, so its Bounds stay fixed. The pixel
        /// offsets in the paint methods depend on these positions.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_imoControl = new CyIMOControl();
            this.m_pllControl = new CyPllControl();
            this.m_xtalControl = new CyXtalControl();
            this.m_watchControl = new CyXtalOscControl();
            this.m_digSigControl = new CyDigitalGlobalControl();
            this.m_usbClock = new CyUSBClkControl();
            this.m_masterClock = new CyMasterClock();
            this.m_busClock = new CyBusControl();
            this.m_iloControl = new CyIloControl();
            this.SuspendLayout();
            this.m_imoControl.BackColor = Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(108)))), ((int)(((byte)(33)))));
            this.m_imoControl.ClockEnabled = true;
            this.m_imoControl.DigSig = null;
            this.m_imoControl.DrawBackgroundGradient = true;
            this.m_imoControl.ForeColor = Color.Black;
            this.m_imoControl.Location = new Point(263, 3);
            this.m_imoControl.MaximumSize = new Size(248, 140);
            this.m_imoControl.MinimumSize = new Size(248, 140);
            this.m_imoControl.Name = "m_imoControl";
            this.m_imoControl.Size = new Size(248, 140);
            this.m_imoControl.SpanTitle = false;
            this.m_imoControl.TabIndex = 166;
            this.m_imoControl.Xtal = null;
            this.m_pllControl.BackColor = Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(122)))), ((int)(((byte)(54)))));
            this.m_pllControl.ClockEnabled = true;
            this.m_pllControl.DrawBackgroundGradient = true;
            this.m_pllControl.ForeColor = Color.Black;
            this.m_pllControl.Location = new Point(331, 197);
            this.m_pllControl.MaximumSize = new Size(200, 123);
            this.m_pllControl.MinimumSize = new Size(200, 123);
            this.m_pllControl.Name = "m_pllControl";
            this.m_pllControl.Size = new Size(200, 123);
            this.m_pllControl.SpanTitle = false;
            this.m_pllControl.TabIndex = 167;
            this.m_xtalControl.BackColor = Color.CadetBlue;
            this.m_xtalControl.ClockEnabled = true;
            this.m_xtalControl.DrawBackgroundGradient = true;
            this.m_xtalControl.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_xtalControl.ForeColor = Color.Black;
            this.m_xtalControl.Location = new Point(3, 3);
            this.m_xtalControl.MaximumSize = new Size(235, 140);
            this.m_xtalControl.MinimumSize = new Size(235, 140);
            this.m_xtalControl.Name = "m_xtalControl";
            this.m_xtalControl.Size = new Size(235, 140);
            this.m_xtalControl.SpanTitle = false;
            this.m_xtalControl.TabIndex = 169;
            this.m_watchControl.BackColor = Color.CadetBlue;
            this.m_watchControl.ClockEnabled = true;
            this.m_watchControl.DrawBackgroundGradient = true;
            this.m_watchControl.ForeColor = Color.Black;
            this.m_watchControl.Location = new Point(29, 191);
            this.m_watchControl.MaximumSize = new Size(190, 85);
            this.m_watchControl.MinimumSize = new Size(190, 85);
            this.m_watchControl.Name = "m_watchControl";
            this.m_watchControl.Size = new Size(190, 85);
            this.m_watchControl.SpanTitle = false;
            this.m_watchControl.TabIndex = 170;
            this.m_digSigControl.BackColor = Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(217)))), ((int)(((byte)(163)))));
            this.m_digSigControl.ClockEnabled = true;
            this.m_digSigControl.DrawBackgroundGradient = true;
            this.m_digSigControl.ForeColor = Color.Black;
            this.m_digSigControl.Location = new Point(552, 3);
            this.m_digSigControl.MaximumSize = new Size(201, 124);
            this.m_digSigControl.MinimumSize = new Size(201, 124);
            this.m_digSigControl.Name = "m_digSigControl";
            this.m_digSigControl.Size = new Size(201, 124);
            this.m_digSigControl.SpanTitle = false;
            this.m_digSigControl.TabIndex = 171;
            this.m_usbClock.BackColor = Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(164)))), ((int)(((byte)(131)))));
            this.m_usbClock.ClockEnabled = true;
            this.m_usbClock.DrawBackgroundGradient = true;
            this.m_usbClock.ForeColor = Color.Black;
            this.m_usbClock.IMO = null;
            this.m_usbClock.Location = new Point(249, 355);
            this.m_usbClock.MaximumSize = new Size(161, 94);
            this.m_usbClock.MinimumSize = new Size(161, 94);
            this.m_usbClock.Name = "m_usbClock";
            this.m_usbClock.PLL = null;
            this.m_usbClock.Size = new Size(161, 94);
            this.m_usbClock.SpanTitle = false;
            this.m_usbClock.TabIndex = 173;
            this.m_masterClock.BackColor = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(248)))), ((int)(((byte)(171)))));
            this.m_masterClock.ClockEnabled = true;
            this.m_masterClock.DrawBackgroundGradient = true;
            this.m_masterClock.ForeColor = Color.Black;
            this.m_masterClock.Location = new Point(553, 197);
            this.m_masterClock.MaximumSize = new Size(200, 135);
            this.m_masterClock.MinimumSize = new Size(200, 135);
            this.m_masterClock.Name = "m_masterClock";
            this.m_masterClock.Size = new Size(200, 135);
            this.m_masterClock.SpanTitle = false;
            this.m_masterClock.TabIndex = 175;
            this.m_busClock.BackColor = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(213)))), ((int)(((byte)(87)))));
            this.m_busClock.ClockEnabled = true;
            this.m_busClock.DrawBackgroundGradient = true;
            this.m_busClock.ForeColor = Color.Black;
            this.m_busClock.Location = new Point(596, 351);
            this.m_busClock.MaximumSize = new Size(157, 98);
            this.m_busClock.MinimumSize = new Size(157, 98);
            this.m_busClock.Name = "m_busClock";
            this.m_busClock.Size = new Size(157, 98);
            this.m_busClock.SpanTitle = false;
            this.m_busClock.TabIndex = 177;
            this.m_iloControl.BackColor = Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(204)))), ((int)(((byte)(88)))));
            this.m_iloControl.ClockEnabled = true;
            this.m_iloControl.DrawBackgroundGradient = true;
            this.m_iloControl.ForeColor = Color.Black;
            this.m_iloControl.Location = new Point(29, 310);
            this.m_iloControl.MaximumSize = new Size(140, 140);
            this.m_iloControl.MinimumSize = new Size(140, 140);
            this.m_iloControl.Name = "m_iloControl";
            this.m_iloControl.Size = new Size(140, 140);
            this.m_iloControl.SpanTitle = false;
            this.m_iloControl.TabIndex = 178;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_imoControl);
            this.Controls.Add(this.m_pllControl);
            this.Controls.Add(this.m_xtalControl);
            this.Controls.Add(this.m_watchControl);
            this.Controls.Add(this.m_digSigControl);
            this.Controls.Add(this.m_usbClock);
            this.Controls.Add(this.m_masterClock);
            this.Controls.Add(this.m_busClock);
            this.Controls.Add(this.m_iloControl);
            this.MinimumSize = new Size(758, 485);
            this.Name = "CySysClkControl";
            this.Size = new Size(758, 485);
            this.ResumeLayout(false);
        }
        private IContainer components;
        private CyIMOControl m_imoControl;
        private CyPllControl m_pllControl;
        private CyXtalControl m_xtalControl;
        private CyXtalOscControl m_watchControl;
        private CyDigitalGlobalControl m_digSigControl;
        private CyUSBClkControl m_usbClock;
        private CyMasterClock m_masterClock;
        private CyBusControl m_busClock;
        private CyIloControl m_iloControl;

        /// <summary>
        /// Holds the model shared by all children; it is null before Initialize and again after
        /// disposal.
        /// </summary>
        private CyP35ClockModel m_modelClone;
        
    }
}
