/*
 * Draws the FM system clock diagram: the clock controls placed by the designer part are registered
 * as possible inputs of the PLL and master clocks, and each paint pass draws connector lines
 * between them. Each line is colored with the owning control's enabled or disabled color,
 * according to what the shared clock model reports for its SignalId. Initialize must run before
 * the first paint, because every paint helper reads m_modelClone. Initialize also hands the same
 * model and editor manager to each child control and subscribes to ModelChanged, so any model
 * change repaints the whole diagram. Dispose unsubscribes and drops the model reference.
 */
using System;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using System.Windows.Forms;
using System.Drawing;
using NorleNo.Device.FitLib.DesignWideResources;
using System.Linq;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal partial class CyFMSysClksControl : CySysClksControlBase
    {

        /// <summary>
        /// Model shared by all paint helpers and child controls; it is null until Initialize, so
        /// painting before then would throw.
        /// </summary>
        private CyFmClockModel m_modelClone;
        ///////////////////////////////////////////////////////////////
        // constructor for Fm System resource control
        ///////////////////////////////////////////////////////////////
        public CyFMSysClksControl()
        {
            InitializeComponent();

            // The PLL accepts CLKHC and CLKMO as candidate inputs, while the master clock accepts
            // all five sources, the PLL among them.
            m_clkpllControl.AddPossibleInputClk(m_clkhcControl);
            m_clkpllControl.AddPossibleInputClk(m_clkmoControl);

            m_masterControl.AddPossibleInputClk(m_clklcControl);
            m_masterControl.AddPossibleInputClk(m_clkhcControl);
            m_masterControl.AddPossibleInputClk(m_clkmoControl);
            m_masterControl.AddPossibleInputClk(m_clksoControl);
            m_masterControl.AddPossibleInputClk(m_clkpllControl);
        }

        /// <summary>
        /// Detaches the ModelChanged handler so the model no longer calls back into a disposed
        /// control; a null model, when Initialize never ran, is skipped.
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
        /// Y of the shared horizontal line that DrawToFatLine draws to, 16 pixels below APB0's
        /// bottom edge; with the designer layout that is 374 + 74 + 16 = 464.
        /// </summary>
        protected override int FatLineY
        {
            get
            {
                return m_apb0Control.Bottom + 16;
            }
        }

        /// <summary>
        /// The horizontal bus lines are drawn first so the connectors drawn afterwards lie on top
        /// of them; base.OnPaint runs last.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            PaintHLines(e);
            CLKLCPaint(e);
            CLKHCPaint(e);
            CLKMOPaint(e);
            CLKSOPaint(e);
            CLKPLLPaint(e);
            CLKMasterPaint(e);
            CLKBasePaint(e);
            CLKABP0Paint(e);
            CLKABP1Paint(e);
            CLKSWDOGPaint(e);
            FRCKPaint(e);
            base.OnPaint(e);
        }

        /// <summary>
        /// Draws a 2-pixel line across the full control width at height y, colored by the model's
        /// enabled state for that control's signal.
        /// </summary>
        private void PaintClkLines(Graphics g, CyClkSourceControlBase clkControl, int y)
        {
            bool enabled = m_modelClone.GetClockEnabled(clkControl.SignalId);
            Color penColor = enabled ? clkControl.EnabledColor : clkControl.DisabledColor;

            using (Pen p = new Pen(penColor, 2))
            {
                g.DrawLine(p, 0, y, Width, y);
            }
        }

        /// <summary>
        /// The order of these four calls does not matter, since each line has its own Y.
        /// </summary>
        private void PaintHLines(PaintEventArgs e)
        {
            PaintClkLines(e.Graphics, m_clklcControl, CLKLCLineY);
            PaintClkLines(e.Graphics, m_clkhcControl, CLKHCLineY);
            PaintClkLines(e.Graphics, m_clkmoControl, CLKMOLineY);
            PaintClkLines(e.Graphics, m_clksoControl, CLKSOLineY);
        }

        /// <summary>
        /// The four bus lines stack 8 pixels apart, starting 8 below CLKMO's bottom; with the
        /// designer layout (3 + 148 = 151) they sit at 159 for CLKMO, 167 for CLKSO, 175 for CLKLC
        /// and 183 for CLKHC. All four follow CLKMO's Bottom, so moving or resizing CLKMO moves
        /// every bus line.
        /// </summary>
        private int CLKMOLineY
        {
            get
            {
                return m_clkmoControl.Bottom + 8;
            }
        }

        private int CLKSOLineY
        {
            get
            {
                return CLKMOLineY + 8;
            }
        }

        private int CLKLCLineY
        {
            get
            {
                return CLKSOLineY + 8;
            }
        }

        private int CLKHCLineY
        {
            get
            {
                return CLKLCLineY + 8;
            }
        }


        /// <summary>
        /// CLKMO runs down to its bus line and then up into both the master and the PLL controls.
        /// Each source passes its own final argument when drawing into the master (CLKMO -15, CLKSO
        /// 0, CLKLC 15, CLKHC 30) and into the PLL (CLKMO 0, CLKHC 15).
        /// </summary>
        private void CLKMOPaint(PaintEventArgs e)
        {
            bool clkmoEnabled = m_modelClone.GetClockEnabled(m_clkmoControl.SignalId);
            Color clkmoColor = clkmoEnabled ? m_clkmoControl.EnabledColor : m_clkmoControl.DisabledColor;

            CySysClksControlBase.DrawFromClockToLine(
                e.Graphics, clkmoColor, m_clkmoControl.Bounds, CLKMOLineY, 15);

            CySysClksControlBase.DrawFromLineToTopCenter(e.Graphics, clkmoColor,
                            m_masterControl.Bounds, CLKMOLineY, -15);

            CySysClksControlBase.DrawFromLineToTopCenter(e.Graphics, clkmoColor,
                            m_clkpllControl.Bounds, CLKMOLineY, 0);

        }

        /// <summary>
        /// CLKSO feeds only the master control, so it gets one connector from its bus line.
        /// </summary>
        private void CLKSOPaint(PaintEventArgs e)
        {
            bool clksoEnabled = m_modelClone.GetClockEnabled(m_clksoControl.SignalId);
            Color clksoColor = clksoEnabled ? m_clksoControl.EnabledColor : m_clksoControl.DisabledColor;

            CySysClksControlBase.DrawFromClockToLine(
                e.Graphics, clksoColor, m_clksoControl.Bounds, CLKSOLineY, 15);

            CySysClksControlBase.DrawFromLineToTopCenter(e.Graphics, clksoColor,
                            m_masterControl.Bounds, CLKSOLineY, 0);
        }

        /// <summary>
        /// CLKLC also feeds only the master control.
        /// </summary>
        private void CLKLCPaint(PaintEventArgs e)
        {
            bool clklcEnabled = m_modelClone.GetClockEnabled(m_clklcControl.SignalId);
            Color clklcColor = clklcEnabled ? m_clklcControl.EnabledColor : m_clklcControl.DisabledColor;

            CySysClksControlBase.DrawFromClockToLine(
                e.Graphics, clklcColor, m_clklcControl.Bounds, CLKLCLineY, 15);

            CySysClksControlBase.DrawFromLineToTopCenter(e.Graphics, clklcColor,
                            m_masterControl.Bounds, CLKLCLineY, 15);
        }

        /// <summary>
        /// CLKHC, like CLKMO, feeds both the master and the PLL.
        /// </summary>
        private void CLKHCPaint(PaintEventArgs e)
        {
            bool clkhcEnabled = m_modelClone.GetClockEnabled(m_clkhcControl.SignalId);
            Color clkhcColor = clkhcEnabled ? m_clkhcControl.EnabledColor : m_clkhcControl.DisabledColor;

            CySysClksControlBase.DrawFromClockToLine(
                e.Graphics, clkhcColor, m_clkhcControl.Bounds, CLKHCLineY, 15);

            CySysClksControlBase.DrawFromLineToTopCenter(e.Graphics, clkhcColor,
                            m_masterControl.Bounds, CLKHCLineY, 30);

            CySysClksControlBase.DrawFromLineToTopCenter(e.Graphics, clkhcColor,
                            m_clkpllControl.Bounds, CLKHCLineY, 15);

         }

        /// <summary>
        /// The whole PLL block, including its line to the master control, is drawn only when
        /// GetCanCount for the selected device is above zero; for a device with no CAN, nothing is
        /// painted here.
        /// </summary>
        private void CLKPLLPaint(PaintEventArgs e)
        {
            if (CyFmClockModel.GetCanCount(m_modelClone.DeviceQuery.SelectedDevice) > 0)
            {

                bool clkpllEnabled = m_modelClone.GetClockEnabled(m_clkpllControl.SignalId);
                Color clkpllColor = clkpllEnabled ? m_clkpllControl.EnabledColor : m_clkpllControl.DisabledColor;

                // Horizontal connector from the PLL to the master, 15 pixels below the PLL's top
                // edge, followed by the "CAN prescaler" label on the fat line.
                CySysClksControlBase.DrawLineLeftToRight(m_clkpllControl, m_masterControl,
                                clkpllColor, m_clkpllControl.Bounds.Top + 15, e.Graphics);

                base.DrawToFatLine(m_clkpllControl.Bounds, e.Graphics, FONT,
                                    clkpllColor, TEXT_COLOR, "CAN prescaler");
            }

        }

        /// <summary>
        /// The master output goes straight down into the base clock control.
        /// </summary>
        private void CLKMasterPaint(PaintEventArgs e)
        {
            bool masterEnabled = m_modelClone.GetClockEnabled(m_masterControl.SignalId);
            Color masterColor = masterEnabled ? m_masterControl.EnabledColor : m_masterControl.DisabledColor;

            CySysClksControlBase.DrawFromBottomClockToTopClock(e.Graphics, masterColor,
                            m_masterControl, m_baseControl, 0);
        }

        /// <summary>
        /// Base fans out to APB0 and APB1 with opposite offsets (-30 and 30) and is also labeled on
        /// the fat line with its own signal name.
        /// </summary>
        private void CLKBasePaint(PaintEventArgs e)
        {
            bool baseEnabled = m_modelClone.GetClockEnabled(m_baseControl.SignalId);
            Color baseColor = baseEnabled ? m_baseControl.EnabledColor : m_baseControl.DisabledColor;

            CySysClksControlBase.DrawFromBottomClockToTopClock(e.Graphics, baseColor,
                m_baseControl, m_apb0Control, -30);

            CySysClksControlBase.DrawFromBottomClockToTopClock(e.Graphics, baseColor,
                m_baseControl, m_apb1Control, 30);

            base.DrawToFatLine(m_baseControl.Bounds, e.Graphics, FONT, baseColor,
                               TEXT_COLOR, m_baseControl.SignalName);
        }

        private void CLKABP0Paint(PaintEventArgs e)
        {
            bool abp0Enabled = m_modelClone.GetClockEnabled(m_apb0Control.SignalId);
            Color abp0Color = abp0Enabled ? m_apb0Control.EnabledColor : m_apb0Control.DisabledColor;

            CySysClksControlBase.DrawLineLeftToRight(
                m_apb0Control, m_swdogControl, abp0Color, m_apb0Control.Bounds.Top + 15, e.Graphics);

            base.DrawToFatLine(m_apb0Control.Bounds, e.Graphics, FONT,
                               abp0Color, TEXT_COLOR, m_apb0Control.SignalName);
        }

        private void CLKABP1Paint(PaintEventArgs e)
        {
            bool abp1Enabled = m_modelClone.GetClockEnabled(m_apb1Control.SignalId);
            Color abp1Color = abp1Enabled ? m_apb1Control.EnabledColor : m_apb1Control.DisabledColor;

            base.DrawToFatLine(m_apb1Control.Bounds, e.Graphics, FONT,
                               abp1Color, TEXT_COLOR, m_apb1Control.SignalName);
        }

        private void CLKSWDOGPaint(PaintEventArgs e)
        {
            bool clkswdogEnabled = m_modelClone.GetClockEnabled(m_swdogControl.SignalId);
            Color clkswdogColor = clkswdogEnabled ? m_swdogControl.EnabledColor : m_swdogControl.DisabledColor;

            base.DrawToFatLine(m_swdogControl.Bounds, e.Graphics, FONT,
                               clkswdogColor, TEXT_COLOR, m_swdogControl.SignalName);
        }

        /// <summary>
        /// Skipped when Initialize hid the FRCK control or the device reports no MFT. The label is
        /// anchored at a point 20 pixels left of the control's bottom-right corner, through the
        /// point overload of DrawToFatLine.
        /// </summary>
        private void FRCKPaint(PaintEventArgs e)
        {
            if (m_frckControl.Visible && CyFMResourceFactory.GetMftCount(m_modelClone.DeviceQuery.SelectedDevice) > 0)
            {
                bool clkFRCKEnabled = m_modelClone.GetClockEnabled(m_frckControl.SignalId);
                Color clkFRCKColor = clkFRCKEnabled ? m_frckControl.EnabledColor : m_frckControl.DisabledColor;

                Point point = new Point(m_frckControl.Right - 20, m_frckControl.Bottom);
                base.DrawToFatLine(point, e.Graphics, FONT, clkFRCKColor, TEXT_COLOR, "MFT", false);
            }
        }

        /// <summary>
        /// Every child receives the same model and manager, so edits made in a child and the colors
        /// painted here come from one model.
        /// </summary>
        internal void Initialize(CyFmClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            m_modelClone = modelClone;
            
            m_clklcControl.Initialize(modelClone, dwrMgr);
            m_clkmoControl.Initialize(modelClone, dwrMgr);
            m_clkhcControl.Initialize(modelClone, dwrMgr);
            m_clksoControl.Initialize(modelClone, dwrMgr);
            m_clkpllControl.Initialize(modelClone, dwrMgr);
            m_masterControl.Initialize(modelClone, dwrMgr);
            m_baseControl.Initialize(modelClone, dwrMgr);
            m_apb0Control.Initialize(modelClone, dwrMgr);
            m_apb1Control.Initialize(modelClone, dwrMgr);
            m_swdogControl.Initialize(modelClone, dwrMgr);

            // The FRCK control is initialized only when the first entry in PossibleFRClkPads is
            // non-null; otherwise it is hidden, which also makes FRCKPaint draw nothing.
            if (m_modelClone.PossibleFRClkPads.FirstOrDefault() != null)
            {
                m_frckControl.Initialize(modelClone, dwrMgr);
            }
            else
            {
                m_frckControl.Visible = false;
            }

            // Subscribing last means no repaint is triggered while the children are still being
            // initialized.
            m_modelClone.ModelChanged += m_modelClone_ModelChanged;
        }

        /// <summary>
        /// Refresh invalidates and repaints at once, so every line color is recomputed from the
        /// model after each change.
        /// </summary>
        void m_modelClone_ModelChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// PerformDispose runs only on explicit disposal, before the designer components and the
        /// base class are disposed.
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
    }
}
