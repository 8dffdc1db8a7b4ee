/*
 * Hosts one editor per high-frequency root, plus the fast, peri and slow divider editors, and
 * draws the wiring between them. Initialize stacks the HF editors and initializes the three
 * divider editors. It then subscribes to the model clone's ModelChanged event and runs the handler
 * once. Each model change fetches the clock paths and takes path colors from the system clocks
 * control's muxes view. It pushes combo items into every HF editor, caches label/color pairs and
 * repaints. OnPaint draws the incoming paths from the cached pairs, then fixed lines between the
 * editors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal partial class CyMxS40HfCpuClkControl : CySysClksControlBase
    {
        /// <summary>
        /// Path labels start at x=50, arrows at 90, the bus at 120, and the HF editors at 150.
        /// </summary>
        const int TEXT_X = 50;
        const int ARROW_START_X = TEXT_X + 40;
        const int BUS_X = ARROW_START_X + 30;
        const int HFCLK_X = BUS_X + 30;

        CyMxS40ClockModel m_modelClone;
        CyMxS40SystemClocksControl m_systemClocksControl;
        List<ICyClockInfoQuery> m_sourcesOfHFClk;
        /// <summary>
        /// Kept in root index order. Element 0 anchors the drawing and the last element bounds
        /// RequiredMinimumSize, so painting needs at least one.
        /// </summary>
        internal List<CyMxS40HfClkControl> m_hfClkControls = new List<CyMxS40HfClkControl>();
        Color[] m_colorOfRootPath;
        List<Tuple<string[], Color>> m_strColorPairs;

        /// <summary>
        /// The model-change handler asks this control's MuxesControl for path colors.
        /// </summary>
        public CyMxS40HfCpuClkControl(CyMxS40SystemClocksControl systemClocksControl) : base()
        {
            m_systemClocksControl = systemClocksControl;
            InitializeComponent();
        }

        private void PerformDispose()
        {
            if (m_modelClone != null)
                m_modelClone.ModelChanged -= new EventHandler(m_modelClone_ModelChanged);
            m_modelClone = null;
        }

        /// <summary>
        /// Call this before painting. A second call would add a second set of HF editors and a
        /// second subscription.
        /// </summary>
        internal void Initialize(CyMxS40ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            m_modelClone = modelClone;

            int y = PaddingForDrawing;
            for (int i = 0; i < modelClone.NumHfRoot; i++ )
            {
                CyMxS40HfClkControl control = new CyMxS40HfClkControl();
                control.Initialize(modelClone, dwrMgr, i, modelClone.HFClkDisablable(i), modelClone.IsHFClkCsvPresent(i));
                control.Location = new Point(HFCLK_X, y);
                control.TabIndex = i;

                Controls.Add(control);
                m_hfClkControls.Add(control);

                // Each editor goes 6 px below the previous one: if the first ends at y=100, the
                // second starts at 106.
                y = control.Bottom + 6;
            }
            m_fastControl.Initialize(modelClone, dwrMgr);
            m_periControl.Initialize(modelClone, dwrMgr);
            m_slowControl.Initialize(modelClone, dwrMgr);

            m_modelClone.ModelChanged += new EventHandler(m_modelClone_ModelChanged);
            // The direct call fills the combo items, colors and label pairs for the starting
            // state.
            m_modelClone_ModelChanged(null, null);
        }

        void m_modelClone_ModelChanged(object sender, EventArgs e)
        {
            // Fetched first, because the combo items, colors and label pairs are all indexed by
            // path number.
            m_sourcesOfHFClk = m_modelClone.GetClockPaths();
            m_colorOfRootPath = m_systemClocksControl.MuxesControl.GetColorOfRootPaths();

            var hfClkClockIds = GetHFClkMuxComboItems(m_sourcesOfHFClk);
        
            foreach (CyMxS40HfClkControl control in m_hfClkControls)
            {
                control.PutModelDataInEditor(hfClkClockIds);
            }

            m_strColorPairs = GetStrColorPairsOfSources();

            this.Refresh();
        }

        /// <summary>
        /// Builds one item per clock path, labelled with the root path name followed by its actual
        /// frequency in brackets. sourceClocks must hold at least NumClkPath entries.
        /// </summary>
        CyComboItem<ICyClockInfoQuery>[] GetHFClkMuxComboItems(List<ICyClockInfoQuery> sourceClocks)
        {
            List<CyComboItem<ICyClockInfoQuery>> hfClkClockIds = new List<CyComboItem<ICyClockInfoQuery>>();
            for (int i = 0; i < m_modelClone.NumClkPath; i++)
            {
                ICyClockInfoQuery info = sourceClocks[i];

                CyFrequency freq = m_modelClone.GetClockActualFreq(info.Id);

                string value = string.Format("{0} ({1})", CyMxS40ClockInfoHFCLK.GetRootPathName(i), freq);
                hfClkClockIds.Add(new CyComboItem<ICyClockInfoQuery>(info, value));
            }
            return hfClkClockIds.ToArray();
        }

        /// <summary>
        /// Builds one pair per fetched path: a two-line label of name and frequency, with the color
        /// at the same index. The color array must therefore be at least as long as the path list.
        /// </summary>
        List<Tuple<string[], Color>> GetStrColorPairsOfSources()
        {
            List<Tuple<string[], Color>> pairs = new List<Tuple<string[], Color>>();
            for (int i = 0; i < m_sourcesOfHFClk.Count; i++)
            {
                string[] strs = new string[] 
                { 
                    string.Format("{0}\r\n({1})", CyMxS40ClockInfoHFCLK.GetRootPathName(i), m_modelClone.GetClockActualFreq(m_sourcesOfHFClk[i].Id))
                };
                pairs.Add(Tuple.Create(strs, m_colorOfRootPath[i]));
            }
            return pairs;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            DrawFromSources(g);
            DrawMisc(g);

            base.OnPaint(e);
        }

        void DrawFromSources(Graphics g)
        {
            // Built here if a paint comes before any model change.
            if (m_strColorPairs == null)
                m_strColorPairs = GetStrColorPairsOfSources();

            // The bus starts 40 px below the top of the first HF editor and fans out to every HF
            // editor.
            DrawFromPreviousTab(g, m_strColorPairs, TEXT_X, ARROW_START_X, BUS_X, m_hfClkControls[0].Top + 40, CySysClksControlBase.BUS_COLOR, m_hfClkControls.ToArray());
        }

        /// <summary>
        /// The branch dot sits midway, less 5 px. For example, a title edge at 300 and a fast
        /// editor left at 417 give x=(300+417-10)/2=353. From there a line drops to the peri
        /// editor's title row and runs right into it.
        /// </summary>
        void DrawMisc(Graphics g)
        {
            Point titleLocation;

            Point point1, point2, point3;

            Color lineColor = m_hfClkControls[0].EnabledColor;

            titleLocation = CySysClksControlBase.GetTitleRight(m_hfClkControls[0].Bounds);

            //from m_hfClkControls--fastClock
            DrawLineLeftToRight(titleLocation.X, m_fastControl.Left, lineColor, titleLocation.Y, g, false);

            //from m_fastControl--periClock
            point1 = new Point((titleLocation.X + m_fastControl.Left - 10) / 2, titleLocation.Y);
            point3 = GetTitleLeft(m_periControl.Bounds);
            point2 = new Point(point1.X, point3.Y);

            DrawDot(point1, g, lineColor);
            DrawLineSegment(point1, point2, g, lineColor, false);
            DrawLineLeftToRight(point2.X, point3.X, lineColor, point2.Y, g, false);

            //From m_periControl to m_slowControl
            titleLocation = GetTitleRight(m_periControl.Bounds);
            DrawLineLeftToRight(titleLocation.X, m_slowControl.Left, m_periControl.EnabledColor, titleLocation.Y, g, false);

        }

        /// <summary>
        /// Width runs to the slow editor's right edge plus padding. Height uses the larger of the
        /// last HF editor's bottom and the slow editor's bottom, plus padding.
        /// </summary>
        public override Size RequiredMinimumSize
        {
            get
            {
                return new Size
                (
                    m_slowControl.Right + PaddingForDrawing, 
                    Math.Max(m_hfClkControls[m_hfClkControls.Count - 1].Bottom, m_slowControl.Bottom) + PaddingForDrawing
                );
            }
        }

        /// <summary>
        /// The model handler is detached and the clone released only when disposing is true.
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
    }
}
