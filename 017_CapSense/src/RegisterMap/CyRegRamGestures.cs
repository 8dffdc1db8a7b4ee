/*
 * Builds the gesture configuration section of a CapSense register map for one widget and moves
 * values between its registers and the widget's gesture settings. The constructor stores the
 * widget's gesture data, whether the widget is 2D, and an upper-case name prefix, then calls
 * Initialize. Collect creates each register with a size, an upper-case register name and a
 * camel-case field name, and appends it. Some registers get fixed values or macro text instead of
 * settings. SetValues copies settings into the registers and GetValues copies register values back
 * into m_gestures and m_settings; both pick X/Y settings for a 2D widget and single-position
 * settings for a 1D widget.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense.RegisterMap
{
    /// <summary>
    /// Ram section of CapSense CSD Register Map
    /// </summary>
    public class CyRegRamGestures : CyRegWidgetBase
    {
        /// <summary>
        /// Data for gestures
        /// </summary>
        private readonly CyGestures m_gestures;
        /// <summary>
        /// True if widget is 2D, false if 1D
        /// </summary>
        private readonly bool m_is2d;


        /// <summary>
        /// Constructor. Inits data, collects.
        /// </summary>
        public CyRegRamGestures(CyParameters parameters, CyWidget widget)
            : base(parameters, widget)
        {
            // The section uses the same naming pairing as each register below: an upper-case name
            // ("TMG_CONFIG_STRUCT") and a camel-case field name ("gestures").
            BaseName = "TMG_CONFIG_STRUCT";
            FieldName = "gestures";
            // The API type is the instance name joined to the structure name with an underscore.
            // For example, an m_instanceName of "CS" gives "CS_TMG_CONFIG_STRUCT", the same text
            // that SizeReg's sizeof macro wraps.
            ApiType = String.Format("{0}_{1}", m_instanceName, "TMG_CONFIG_STRUCT");
            // The section sets SkipMacro, as every register below with explicit Macro text does.
            SkipMacro = true;
            // Both values are read once, here. m_is2d is a bool copy, so a later change to
            // Widget.Is2D does not change which settings SetValues and GetValues pick for this
            // instance.
            m_gestures = Widget.Gestures;
            m_is2d = Widget.Is2D;
            // Upper-casing the widget name gives the middle part of the macro names built in
            // Collect. For example, a widget named "Touchpad0" gives "TOUCHPAD0". In this class
            // the prefix is used only by the DTPanDebounce, ResolutionX and ResolutionY macros.
            m_regNamePrefix = Widget.Name.ToUpper();
            // Initialize runs last, after m_gestures, m_is2d and m_regNamePrefix are assigned.
            // Collect reads m_is2d and m_regNamePrefix and SetValues reads m_gestures, so any call
            // that reaches them must come after these fields are set.
            Initialize();
        }
 

        #region Fields
        #region Common
        /// <summary>
        /// Structure size reg accessor
        /// </summary>
        public CyRegister SizeReg { get; private set; }
        #endregion
        #region Pan
        /// <summary>
        /// PanActiveDistanceX register accessor
        /// </summary>
        public CyRegister PanActiveDistanceX { get; private set; }
        /// <summary>
        /// PanActiveDistanceY register accessor
        /// </summary>
        public CyRegister PanActiveDistanceY { get; private set; }
        #endregion
        #region Zoom
        /// <summary>
        /// ZoomActiveDistanceX register accessor
        /// </summary>
        public CyRegister ZoomActiveDistanceX { get; private set; }
        /// <summary>
        /// ZoomActiveDistanceY register accessor
        /// </summary>
        public CyRegister ZoomActiveDistanceY { get; private set; }
        #endregion
        #region Flick
        /// <summary>
        /// xSTFlickActiveDistanceX register accessor
        /// </summary>
        public CyRegister FlickActiveDistanceX { get; private set; }
        /// <summary>
        /// ySTFlickActiveDistanceY register accessor
        /// </summary>
        public CyRegister FlickActiveDistanceY { get; private set; }
        #endregion
        #region Scroll
        #region ST
        /// <summary>
        /// xSTScrollThreshold1X register accessor
        /// </summary>
        public CyRegister STScrollThreshold1X { get; private set; }
        /// <summary>
        /// xSTScrollThreshold2X register accessor
        /// </summary>
        public CyRegister STScrollThreshold2X { get; private set; }
        /// <summary>
        /// xSTScrollThreshold3X register accessor
        /// </summary>
        public CyRegister STScrollThreshold3X { get; private set; }
        /// <summary>
        /// xSTScrollThreshold4X register accessor
        /// </summary>
        public CyRegister STScrollThreshold4X { get; private set; }
        /// <summary>
        /// ySTScrollThreshold1Y register accessor
        /// </summary>
        public CyRegister STScrollThreshold1Y { get; private set; }
        /// <summary>
        /// ySTScrollThreshold2Y register accessor
        /// </summary>
        public CyRegister STScrollThreshold2Y { get; private set; }
        /// <summary>
        /// ySTScrollThreshold3Y register accessor
        /// </summary>
        public CyRegister STScrollThreshold3Y { get; private set; }
        /// <summary>
        /// ySTScrollThreshold4Y register accessor
        /// </summary>
        public CyRegister STScrollThreshold4Y { get; private set; }

        /// <summary>
        /// ySTScrollStep1 register accessor
        /// </summary>
        public CyRegister STScrollStep1 { get; private set; }
        /// <summary>
        /// ySTScrollStep2 register accessor
        /// </summary>
        public CyRegister STScrollStep2 { get; private set; }
        /// <summary>
        /// ySTScrollStep3 register accessor
        /// </summary>
        public CyRegister STScrollStep3 { get; private set; }
        /// <summary>
        /// ySTScrollStep4 register accessor
        /// </summary>
        public CyRegister STScrollStep4 { get; private set; }

        /// <summary>
        /// STScrollDebounce register accessor
        /// </summary>
        public CyRegister STScrollDebounce { get; private set; }
        #endregion
        #region DT
        /// <summary>
        /// xDTScrollThreshold1X register accessor
        /// </summary>
        public CyRegister DTScrollThreshold1X { get; private set; }
        /// <summary>
        /// xDTScrollThreshold2X register accessor
        /// </summary>
        public CyRegister DTScrollThreshold2X { get; private set; }
        /// <summary>
        /// xDTScrollThreshold3X register accessor
        /// </summary>
        public CyRegister DTScrollThreshold3X { get; private set; }
        /// <summary>
        /// xDTScrollThreshold4X register accessor
        /// </summary>
        public CyRegister DTScrollThreshold4X { get; private set; }
        /// <summary>
        /// yDTScrollThreshold1Y register accessor
        /// </summary>
        public CyRegister DTScrollThreshold1Y { get; private set; }
        /// <summary>
        /// yDTScrollThreshold2Y register accessor
        /// </summary>
        public CyRegister DTScrollThreshold2Y { get; private set; }
        /// <summary>
        /// yDTScrollThreshold3Y register accessor
        /// </summary>
        public CyRegister DTScrollThreshold3Y { get; private set; }
        /// <summary>
        /// yDTScrollThreshold4Y register accessor
        /// </summary>
        public CyRegister DTScrollThreshold4Y { get; private set; }

        /// <summary>
        /// yDTScrollStep1 register accessor
        /// </summary>
        public CyRegister DTScrollStep1 { get; private set; }
        /// <summary>
        /// yDTScrollStep2 register accessor
        /// </summary>
        public CyRegister DTScrollStep2 { get; private set; }
        /// <summary>
        /// yDTScrollStep3 register accessor
        /// </summary>
        public CyRegister DTScrollStep3 { get; private set; }
        /// <summary>
        /// yDTScrollStep4 register accessor
        /// </summary>
        public CyRegister DTScrollStep4 { get; private set; }

        /// <summary>
        /// DTScrollDebounce register accessor
        /// </summary>
        public CyRegister DTScrollDebounce { get; private set; }
        /// <summary>
        /// DTScrollToZoomDebounce register accessor
        /// </summary>
        public CyRegister DTScrollToZoomDebounce { get; private set; }
        #endregion
        #endregion
        #region Inertia
        #region ST
        /// <summary>
        /// xSTInScrActiveDistanceX register accessor
        /// </summary>
        public CyRegister STInScrActiveDistanceX { get; private set; }
        /// <summary>
        /// ySTInScrActiveDistanceY register accessor
        /// </summary>
        public CyRegister STInScrActiveDistanceY { get; private set; }
        /// <summary>
        /// STInScrCountLevel register accessor
        /// </summary>
        public CyRegister STInScrCountLevel { get; private set; }
        #endregion
        #region DT
        /// <summary>
        /// xDTInScrActiveDistanceX register accessor
        /// </summary>
        public CyRegister DTInScrActiveDistanceX { get; private set; }
        /// <summary>
        /// yDTInScrActiveDistanceY register accessor
        /// </summary>
        public CyRegister DTInScrActiveDistanceY { get; private set; }
        /// <summary>
        /// DTInScrCountLevel register accessor
        /// </summary>
        public CyRegister DTInScrCountLevel { get; private set; }
        #endregion
        #endregion
        #region Edge Swipe
        /// <summary>
        /// xSTESActiveDistanceX register accessor
        /// </summary>
        public CyRegister EdgeSwipeActiveDistance { get; private set; }
        /// <summary>
        /// STESTopAngleThreshold register accessor
        /// </summary>
        public CyRegister TopAngleThreshold { get; private set; }
        /// <summary>
        /// STESBottomAngleThreshold register accessor
        /// </summary>
        public CyRegister BottomAngleThreshold { get; private set; }
        /// <summary>
        /// STESWidthOfDisambiguation register accessor
        /// </summary>
        public CyRegister WidthOfDisambiguation { get; private set; }
        #endregion
        #region Debounce
        #region Pan
        /// <summary>
        /// ST Pan Debounce
        /// </summary>
        public CyRegister STPanDebounce { get; private set; }
        /// <summary>
        /// DT Pan Debounce
        /// </summary>
        public CyRegister DTPanDebounce { get; private set; }
        #endregion
        #region Zoom
        /// <summary>
        /// DTZoomDebounce register accessor
        /// </summary>
        public CyRegister DTZoomDebounce { get; private set; }
        /// <summary>
        /// DTPanToZoomDebounce register accessor
        /// </summary>
        public CyRegister DTPanToZoomDebounce { get; private set; }
        #endregion
        #region Rotate
        /// <summary>
        /// RotateDebounce register accessor
        /// </summary>
        public CyRegister RotateDebounce { get; private set; }
        #endregion
        /// <summary>
        /// Completed Debounce register accessor
        /// </summary>
        public CyRegister CompletedDebounce { get; private set; }
        #endregion
        #region Multi-Touch General
        #region Click Detector
        /// <summary>
        /// DoubleClickRadius register accessor
        /// </summary>
        public CyRegister DoubleClickRadius { get; private set; }
        /// <summary>
        /// ClickRadiusX register acessor
        /// </summary>
        public CyRegister ClickRadiusX { get; private set; }
        /// <summary>
        /// ClickRadiusY register accessor
        /// </summary>
        public CyRegister ClickRadiusY { get; private set; }
        /// <summary>
        /// SettlingTimeout register accessor
        /// </summary>
        public CyRegister SettlingTimeout { get; private set; }
        #endregion
        #region Max Scale
        /// <summary>
        /// ResolutionX register accessor
        /// </summary>
        public CyRegister ResolutionX { get; private set; }
        /// <summary>
        /// ResolutionY register accessor
        /// </summary>
        public CyRegister ResolutionY { get; private set; }
        /// <summary>
        /// FlickSampleTime register accessor
        /// </summary>
        public CyRegister FlickSampleTime { get; private set; }
        /// <summary>
        /// EdgeSwipeTimeout register accessor
        /// </summary>
        public CyRegister EdgeSwipeTimeout { get; private set; }
        #endregion
        #region Timeout
        #region Click Detector
        /// <summary>
        /// DTClickTimeoutMax register accessor
        /// </summary>
        public CyRegister DTClickTimeoutMax { get; private set; }
        /// <summary>
        /// DTClickTimeoutMin register accessor
        /// </summary>
        public CyRegister DTClickTimeoutMin { get; private set; }
        /// <summary>
        /// STClickTimeoutMax register accessor
        /// </summary>
        public CyRegister STClickTimeoutMax { get; private set; }
        /// <summary>
        /// STClickTimeoutMin register accessor
        /// </summary>
        public CyRegister STClickTimeoutMin { get; private set; }
        /// <summary>
        /// STDoubleClickTimeoutMax register accessor
        /// </summary>
        public CyRegister STDoubleClickTimeoutMax { get; private set; }
        /// <summary>
        /// STDoubleClickTimeoutMin register accessor
        /// </summary>
        public CyRegister STDoubleClickTimeoutMin { get; private set; }
        #endregion
        #endregion
        #endregion
        #region ICD
        /// <summary>
        /// GroupMask register accessor
        /// </summary>
        public CyRegister GroupMask { get; private set; }
        /// <summary>
        /// Group1Start register accessor
        /// </summary>
        public CyRegister Group1Start { get; private set; }
        /// <summary>
        /// Group1End register accessor
        /// </summary>
        public CyRegister Group1End { get; private set; }
        /// <summary>
        /// Group2Start register accessor
        /// </summary>
        public CyRegister Group2Start { get; private set; }
        /// <summary>
        /// Group2End register accessor
        /// </summary>
        public CyRegister Group2End { get; private set; }
        /// <summary>
        /// Group3Start register accessor
        /// </summary>
        public CyRegister Group3Start { get; private set; }
        /// <summary>
        /// Group3End register accessor
        /// </summary>
        public CyRegister Group3End { get; private set; }
        /// <summary>
        /// Group4Start accessor
        /// </summary>
        public CyRegister Group4Start { get; private set; }
        /// <summary>
        /// Group4End accessor
        /// </summary>
        public CyRegister Group4End { get; private set; }
        #endregion
        #endregion

        #region Methods

        /// <summary>
        /// Create all registers
        /// </summary>
        protected override void Collect()
        {
            // The size register has no Value. Its macro is a C sizeof expression over the
            // instance's TMG_CONFIG_STRUCT type, and HostAccess is read-only. Neither SetValues
            // nor GetValues refers to it, so the macro text alone describes it.
            SizeReg = new CyRegister(CyERegSize.UInt8, "SIZE", "size")
            {
                Macro = String.Format("sizeof({0}_TMG_CONFIG_STRUCT)", m_instanceName),
                SkipMacro = true,
                HostAccess = CyEAccess.RO
            };
            // Registers are added in the order of these Append calls, so moving a block changes
            // where its registers sit relative to the others in the section.
            Append(SizeReg);

            // Both pan distances are fixed at 8 and are not linked to any gesture setting.
            // SetValues and GetValues never touch them, so changing the settings leaves them at 8.
            PanActiveDistanceX = new CyRegister(CyERegSize.UInt8, "PAN_ACTIVE_DISTANCE_X", "panActiveDistanceX");
            PanActiveDistanceX.Value = 8;
            // The "{0}u" format appends a C unsigned-literal suffix to the value, so 8 becomes the
            // macro text "8u". The macro is built from Value just after it is set, so it reflects
            // 8.
            PanActiveDistanceX.Macro = String.Format("{0}u", PanActiveDistanceX.Value);
            PanActiveDistanceX.SkipMacro = true;
            Append(PanActiveDistanceX);
            // The Y distance mirrors the X one with the same fixed 8 and "8u" macro, for 1D and 2D
            // widgets alike.
            PanActiveDistanceY = new CyRegister(CyERegSize.UInt8, "PAN_ACTIVE_DISTANCE_Y", "panActiveDistanceY");
            PanActiveDistanceY.Value = 8;
            PanActiveDistanceY.Macro = String.Format("{0}u", PanActiveDistanceY.Value);
            PanActiveDistanceY.SkipMacro = true;
            Append(PanActiveDistanceY);

            // The zoom distances get no value here. SetValues fills X from the X threshold (2D) or
            // the single threshold (1D), and fills Y from the Y threshold (2D) or 0 (1D).
            ZoomActiveDistanceX = new CyRegister(CyERegSize.UInt8, "DTZM_XPOS_TH", "zoomActiveDistanceX");
            Append(ZoomActiveDistanceX);
            ZoomActiveDistanceY = new CyRegister(CyERegSize.UInt8, "DTZM_YPOS_TH", "zoomActiveDistanceY");
            Append(ZoomActiveDistanceY);

            // The register names of the flick pair differ in form ("STFK_POS_TH" against
            // "STFK_YPOS_TH"), but SetValues treats them as an X/Y pair like the zoom registers.
            FlickActiveDistanceX = new CyRegister(CyERegSize.UInt8, "STFK_POS_TH", "flickActiveDistanceX");
            Append(FlickActiveDistanceX);
            FlickActiveDistanceY = new CyRegister(CyERegSize.UInt8, "STFK_YPOS_TH", "flickActiveDistanceY");
            Append(FlickActiveDistanceY);

            // Four one-finger scroll thresholds are appended for X, then four for Y. SetValues
            // fills the Y ones only for a 2D widget and writes 0 to them otherwise.
            STScrollThreshold1X = new CyRegister(CyERegSize.UInt8, "STSL_XPOS_TH1", "stScrollThreshold1X");
            Append(STScrollThreshold1X);
            STScrollThreshold2X = new CyRegister(CyERegSize.UInt8, "STSL_XPOS_TH2", "stScrollThreshold2X");
            Append(STScrollThreshold2X);
            STScrollThreshold3X = new CyRegister(CyERegSize.UInt8, "STSL_XPOS_TH3", "stScrollThreshold3X");
            Append(STScrollThreshold3X);
            STScrollThreshold4X = new CyRegister(CyERegSize.UInt8, "STSL_XPOS_TH4", "stScrollThreshold4X");
            Append(STScrollThreshold4X);
            STScrollThreshold1Y = new CyRegister(CyERegSize.UInt8, "STSL_YPOS_TH1", "stScrollThreshold1Y");
            Append(STScrollThreshold1Y);
            STScrollThreshold2Y = new CyRegister(CyERegSize.UInt8, "STSL_YPOS_TH2", "stScrollThreshold2Y");
            Append(STScrollThreshold2Y);
            STScrollThreshold3Y = new CyRegister(CyERegSize.UInt8, "STSL_YPOS_TH3", "stScrollThreshold3Y");
            Append(STScrollThreshold3Y);
            STScrollThreshold4Y = new CyRegister(CyERegSize.UInt8, "STSL_YPOS_TH4", "stScrollThreshold4Y");
            Append(STScrollThreshold4Y);

            // The scroll steps have no axis. SetValues and GetValues move them for 1D and 2D
            // widgets alike.
            STScrollStep1 = new CyRegister(CyERegSize.UInt8, "STSL_SCROLL_STEP1", "stScrollStep1");
            Append(STScrollStep1);
            STScrollStep2 = new CyRegister(CyERegSize.UInt8, "STSL_SCROLL_STEP2", "stScrollStep2");
            Append(STScrollStep2);
            STScrollStep3 = new CyRegister(CyERegSize.UInt8, "STSL_SCROLL_STEP3", "stScrollStep3");
            Append(STScrollStep3);
            STScrollStep4 = new CyRegister(CyERegSize.UInt8, "STSL_SCROLL_STEP4", "stScrollStep4");
            Append(STScrollStep4);

            // One debounce count is kept for one-finger scroll, fed from
            // OneFingerScroll.F1_Scroll_Debounce.
            STScrollDebounce = new CyRegister(CyERegSize.UInt8, "STSL_DEBOUNCE", "stScrollDebounce");
            Append(STScrollDebounce);

            // The two-finger scroll thresholds repeat the one-finger layout (four X, then four Y)
            // and the same 2D/1D rule, drawing on TwoFingerScroll settings.
            DTScrollThreshold1X = new CyRegister(CyERegSize.UInt8, "DTSL_XPOS_TH1", "dtScrollThreshold1X");
            Append(DTScrollThreshold1X);
            DTScrollThreshold2X = new CyRegister(CyERegSize.UInt8, "DTSL_XPOS_TH2", "dtScrollThreshold2X");
            Append(DTScrollThreshold2X);
            DTScrollThreshold3X = new CyRegister(CyERegSize.UInt8, "DTSL_XPOS_TH3", "dtScrollThreshold3X");
            Append(DTScrollThreshold3X);
            DTScrollThreshold4X = new CyRegister(CyERegSize.UInt8, "DTSL_XPOS_TH4", "dtScrollThreshold4X");
            Append(DTScrollThreshold4X);
            DTScrollThreshold1Y = new CyRegister(CyERegSize.UInt8, "DTSL_YPOS_TH1", "dtScrollThreshold1Y");
            Append(DTScrollThreshold1Y);
            DTScrollThreshold2Y = new CyRegister(CyERegSize.UInt8, "DTSL_YPOS_TH2", "dtScrollThreshold2Y");
            Append(DTScrollThreshold2Y);
            DTScrollThreshold3Y = new CyRegister(CyERegSize.UInt8, "DTSL_YPOS_TH3", "dtScrollThreshold3Y");
            Append(DTScrollThreshold3Y);
            DTScrollThreshold4Y = new CyRegister(CyERegSize.UInt8, "DTSL_YPOS_TH4", "dtScrollThreshold4Y");
            Append(DTScrollThreshold4Y);

            // The two-finger scroll steps are axis-free, like their one-finger counterparts.
            DTScrollStep1 = new CyRegister(CyERegSize.UInt8, "DTSL_SCROLL_STEP1", "dtScrollStep1");
            Append(DTScrollStep1);
            DTScrollStep2 = new CyRegister(CyERegSize.UInt8, "DTSL_SCROLL_STEP2", "dtScrollStep2");
            Append(DTScrollStep2);
            DTScrollStep3 = new CyRegister(CyERegSize.UInt8, "DTSL_SCROLL_STEP3", "dtScrollStep3");
            Append(DTScrollStep3);
            DTScrollStep4 = new CyRegister(CyERegSize.UInt8, "DTSL_SCROLL_STEP4", "dtScrollStep4");
            Append(DTScrollStep4);

            // This debounce comes from TwoFingerScroll.F2_Scroll_Debounce.
            DTScrollDebounce = new CyRegister(CyERegSize.UInt8, "DTSL_DEBOUNCE", "dtScrollDebounce");
            Append(DTScrollDebounce);

            // The scroll-to-zoom debounce is placed among the scroll registers but is filled from
            // TwoFingerZoom.F2_Zoom_ScrollZoomDebounce, not from a scroll setting.
            DTScrollToZoomDebounce = new CyRegister(CyERegSize.UInt8, "DTZM_SCROLL_ZOOM_DEBOUNCE", "dtScrollToZoomDebounce");
            Append(DTScrollToZoomDebounce);

            // The inertial-scroll distances use "STSL_XPOS_TH" and "STSL_YPOS_TH" with no number
            // suffix. This keeps them apart from the numbered scroll thresholds
            // "STSL_XPOS_TH1".."TH4" appended above.
            STInScrActiveDistanceX = new CyRegister(CyERegSize.UInt8, "STSL_XPOS_TH", "stInScrActiveDistanceX");
            Append(STInScrActiveDistanceX);
            STInScrActiveDistanceY = new CyRegister(CyERegSize.UInt8, "STSL_YPOS_TH", "stInScrActiveDistanceY");
            Append(STInScrActiveDistanceY);

            // The count level is stored as UInt8. GetValues reads it back as a
            // CyEInertialScrollCountLevelOptions value, not as int.
            STInScrCountLevel = new CyRegister(CyERegSize.UInt8, "STSL_COUNT_LEVEL", "stInScrCountLevel");
            Append(STInScrCountLevel);

            // The two-finger inertial registers follow the one-finger set: the X/Y distances use
            // the 2D/1D rule, and the count level is read back as the same enum type.
            DTInScrActiveDistanceX = new CyRegister(CyERegSize.UInt8, "DTSL_XPOS_TH", "dtInScrActiveDistanceX");
            Append(DTInScrActiveDistanceX);
            DTInScrActiveDistanceY = new CyRegister(CyERegSize.UInt8, "DTSL_YPOS_TH", "dtInScrActiveDistanceY");
            Append(DTInScrActiveDistanceY);
            DTInScrCountLevel = new CyRegister(CyERegSize.UInt8, "DTSL_COUNT_LEVEL", "dtInScrCountLevel");
            Append(DTInScrCountLevel);

            // The edge-swipe registers have no axis split. SetValues copies the OneFingerEdgeSwipe
            // distance, the two angle thresholds and the disambiguation width directly for any
            // widget.
            EdgeSwipeActiveDistance = new CyRegister(CyERegSize.UInt8, "STES_POS_TH", "edgeSwipeActiveDistance");
            Append(EdgeSwipeActiveDistance);
            TopAngleThreshold = new CyRegister(CyERegSize.UInt8, "STES_TOP_ANGLE_TH", "topAngleThreshold");
            Append(TopAngleThreshold);
            BottomAngleThreshold = new CyRegister(CyERegSize.UInt8, "STES_BOTTOM_ANGLE_TH", "bottomAngleThreshold");
            Append(BottomAngleThreshold);
            WidthOfDisambiguation = new CyRegister(CyERegSize.UInt8, "STES_DISAM_AREA_WIDTH", "widthOfDisambiguation");
            Append(WidthOfDisambiguation);

            // The one-finger pan debounce is fixed at 3 (macro "3u") and is not driven by any
            // setting in SetValues or GetValues.
            STPanDebounce = new CyRegister(CyERegSize.UInt8, "ST_PAN_DEBOUNCE", "stPanDebounce");
            STPanDebounce.Value = 3;
            STPanDebounce.Macro = String.Format("{0}u", STPanDebounce.Value);
            STPanDebounce.SkipMacro = true;
            Append(STPanDebounce);
            // The two-finger pan debounce has no Value of its own. Its macro names another macro
            // built from the instance name, the widget prefix and "DTZM_DEBOUNCE". For example,
            // "CS" and "TOUCHPAD0" give "CS_TOUCHPAD0_DTZM_DEBOUNCE". HostAccess is read-only.
            DTPanDebounce = new CyRegister(CyERegSize.UInt8, "DT_PAN_DEBOUNCE", "dtPanDebounce")
            {
                Macro = String.Format("{0}_{1}_DTZM_DEBOUNCE", m_instanceName, m_regNamePrefix),
                SkipMacro = true,
                HostAccess = CyEAccess.RO
            };
            Append(DTPanDebounce);

            // The zoom debounce is filled by SetValues from TwoFingerZoom.F2_Zoom_Debounce. Its
            // register name "DTZM_DEBOUNCE" is the suffix used by the DTPanDebounce macro above.
            DTZoomDebounce = new CyRegister(CyERegSize.UInt8, "DTZM_DEBOUNCE", "dtZoomDebounce");
            Append(DTZoomDebounce);
            // The pan-to-zoom debounce is fixed at 3 with macro "3u" and is read-only to the host.
            // Neither SetValues nor GetValues changes it.
            DTPanToZoomDebounce = new CyRegister(CyERegSize.UInt8, "DT_PAN_TO_ZOOM_DEBOUNCE", "dtPanToZoomDebounce");
            DTPanToZoomDebounce.Value = 3;
            DTPanToZoomDebounce.Macro = String.Format("{0}u", DTPanToZoomDebounce.Value);
            DTPanToZoomDebounce.SkipMacro = true;
            DTPanToZoomDebounce.HostAccess = CyEAccess.RO;
            Append(DTPanToZoomDebounce);

            // The rotate debounce takes OneFingerRotate.F1_Rotate_RotateDebounce for both 1D and
            // 2D widgets.
            RotateDebounce = new CyRegister(CyERegSize.UInt8, "STRT_ROTATE_DEBOUNCE", "rotateDebounce");
            Append(RotateDebounce);

            // The completed debounce is fixed at 0. The "{0}u" format turns it into "0u", the same
            // text ResolutionY uses as its 1D macro.
            CompletedDebounce = new CyRegister(CyERegSize.UInt8, "COMPLETED_DEBOUNCE", "completedDebounce");
            CompletedDebounce.Value = 0;
            CompletedDebounce.Macro = String.Format("{0}u", CompletedDebounce.Value);
            CompletedDebounce.SkipMacro = true;
            Append(CompletedDebounce);

            // The click displacement limits are UInt8. SetValues fills ClickRadiusY only for a 2D
            // widget and writes 0 to it otherwise.
            DoubleClickRadius = new CyRegister(CyERegSize.UInt8, "STDC_MAX_RADIUS_DISPLACEMENT", "doubleClickRadius");
            Append(DoubleClickRadius);
            ClickRadiusX = new CyRegister(CyERegSize.UInt8, "STSC_XMAX_POS_DISPLACEMENT", "clickRadiusX");
            Append(ClickRadiusX);
            ClickRadiusY = new CyRegister(CyERegSize.UInt8, "STSC_YMAX_POS_DISPLACEMENT", "clickRadiusY");
            Append(ClickRadiusY);
            // From here the registers are UInt16. The settling time is the only value in this
            // section taken from m_settings rather than from the gesture data.
            SettlingTimeout = new CyRegister(CyERegSize.UInt16, "DT_SETTLING_TIME", "settlingTimeout");
            Append(SettlingTimeout);
            // The X resolution macro adds "X_" only for a 2D widget. With "CS" and "TOUCHPAD0", a
            // 2D widget gives "CS_TOUCHPAD0_X_RESOLUTION" and a 1D widget gives
            // "CS_TOUCHPAD0_RESOLUTION".
            ResolutionX = new CyRegister(CyERegSize.UInt16, "GES_X_RESOLUTION", "resolutionX")
            {
                Macro = String.Format("{0}_{1}_{2}RESOLUTION", m_instanceName, m_regNamePrefix, m_is2d ? "X_" : string.Empty),
                SkipMacro = true
            };
            Append(ResolutionX);
            // A 2D widget gets a macro name such as "CS_TOUCHPAD0_Y_RESOLUTION". A 1D widget gets
            // the literal "0u", which matches the 0 that SetValues writes to this register for 1D.
            ResolutionY = new CyRegister(CyERegSize.UInt16, "GES_Y_RESOLUTION", "resolutionY")
            {
                Macro = m_is2d ? String.Format("{0}_{1}_Y_RESOLUTION", m_instanceName, m_regNamePrefix) : "0u",
                SkipMacro = true
            };
            Append(ResolutionY);
            // The flick sample interval and edge-swipe timeout are UInt16 and are copied straight
            // from the flick and edge-swipe settings.
            FlickSampleTime = new CyRegister(CyERegSize.UInt16, "STFK_MAX_SAMPLE_INTERVAL", "flickSampleTime");
            Append(FlickSampleTime);
            EdgeSwipeTimeout = new CyRegister(CyERegSize.UInt16, "STES_TIMEOUT_INTERVAL", "edgeSwipeTimeout");
            Append(EdgeSwipeTimeout);

            // Two-finger click durations (max, then min) are appended before the one-finger ones.
            // SetValues and GetValues pair each with its F2_ or F1_ Click setting by name.
            DTClickTimeoutMax = new CyRegister(CyERegSize.UInt16, "DTSC_MAX_TOUCH_DURATION", "dtClickTimeoutMax");
            Append(DTClickTimeoutMax);
            DTClickTimeoutMin = new CyRegister(CyERegSize.UInt16, "DTSC_MIN_TOUCH_DURATION", "dtClickTimeoutMin");
            Append(DTClickTimeoutMin);
            STClickTimeoutMax = new CyRegister(CyERegSize.UInt16, "STSC_MAX_TOUCH_DURATION", "stClickTimeoutMax");
            Append(STClickTimeoutMax);
            STClickTimeoutMin = new CyRegister(CyERegSize.UInt16, "STSC_MIN_TOUCH_DURATION", "stClickTimeoutMin");
            Append(STClickTimeoutMin);

            // The double-click interval limits come from Click.F1_Click_MaxTouchInterval and
            // F1_Click_MinTouchInterval.
            STDoubleClickTimeoutMax = new CyRegister(CyERegSize.UInt16, "STDC_MAX_TOUCH_INTERVAL", "stDoubleClickTimeoutMax");
            Append(STDoubleClickTimeoutMax);
            STDoubleClickTimeoutMin = new CyRegister(CyERegSize.UInt16, "STDC_MIN_TOUCH_INTERVAL", "stDoubleClickTimeoutMin");
            Append(STDoubleClickTimeoutMin);

            // The group registers from here to the end are UInt8 constants with macros and
            // SkipMacro set. SetValues and GetValues do not refer to any of them, so they keep
            // these values.
            GroupMask = new CyRegister(CyERegSize.UInt8, "GROUP_MASK", "groupMask");
            GroupMask.Value = 0xF0;
            GroupMask.Macro = String.Format("{0}u", GroupMask.Value);
            GroupMask.SkipMacro = true;
            Append(GroupMask);
            // The start and end values are written as hex literals, but "{0}u" formats them in
            // decimal. For example, 0x28 gives the macro text "40u" and 0x29 gives "41u".
            Group1Start = new CyRegister(CyERegSize.UInt8, "GROUP1_START", "group1Start");
            Group1Start.Value = 0x28;
            Group1Start.Macro = String.Format("{0}u", Group1Start.Value);
            Group1Start.SkipMacro = true;
            Append(Group1Start);
            Group1End = new CyRegister(CyERegSize.UInt8, "GROUP1_END", "group1End");
            Group1End.Value = 0x29;
            Group1End.Macro = String.Format("{0}u", Group1End.Value);
            Group1End.SkipMacro = true;
            Append(Group1End);
            // Group 2 is set the same way: 0x30 formats as "48u" and 0x3F as "63u".
            Group2Start = new CyRegister(CyERegSize.UInt8, "GROUP2_START", "group2Start");
            Group2Start.Value = 0x30;
            Group2Start.Macro = String.Format("{0}u", Group2Start.Value);
            Group2Start.SkipMacro = true;
            Append(Group2Start);
            Group2End = new CyRegister(CyERegSize.UInt8, "GROUP2_END", "group2End");
            Group2End.Value = 0x3F;
            Group2End.Macro = String.Format("{0}u", Group2End.Value);
            Group2End.SkipMacro = true;
            Append(Group2End);
            // Group 3: 0x48 formats as "72u" and 0x49 as "73u".
            Group3Start = new CyRegister(CyERegSize.UInt8, "GROUP3_START", "group3Start");
            Group3Start.Value = 0x48;
            Group3Start.Macro = String.Format("{0}u", Group3Start.Value);
            Group3Start.SkipMacro = true;
            Append(Group3Start);
            Group3End = new CyRegister(CyERegSize.UInt8, "GROUP3_END", "group3End");
            Group3End.Value = 0x49;
            Group3End.Macro = String.Format("{0}u", Group3End.Value);
            Group3End.SkipMacro = true;
            Append(Group3End);
            // Group 4: 0x90 formats as "144u" and 0x9F as "159u", both within UInt8 range.
            Group4Start = new CyRegister(CyERegSize.UInt8, "GROUP4_START", "group4Start");
            Group4Start.Value = 0x90;
            Group4Start.Macro = String.Format("{0}u", Group4Start.Value);
            Group4Start.SkipMacro = true;
            Append(Group4Start);
            Group4End = new CyRegister(CyERegSize.UInt8, "GROUP4_END", "group4End");
            Group4End.Value = 0x9F;
            Group4End.Macro = String.Format("{0}u", Group4End.Value);
            Group4End.SkipMacro = true;
            Append(Group4End);
        }

        /// <summary>
        /// Sets register values from settings.
        /// </summary>
        protected override void SetValues(bool recursive)
        {
            // Each axis-aware register takes the X-specific setting for a 2D widget and the
            // single-position setting for a 1D widget. For example, a 1D widget with
            // F2_Zoom_PosThreshold 10 puts 10 into ZoomActiveDistanceX.
            ZoomActiveDistanceX.SetValue(m_is2d ? m_gestures.TwoFingerZoom.F2_Zoom_XPosThreshold : m_gestures.TwoFingerZoom.F2_Zoom_PosThreshold);
            // A 1D widget has no Y setting, so 0 is written to each Y register instead.
            ZoomActiveDistanceY.SetValue(m_is2d ? m_gestures.TwoFingerZoom.F2_Zoom_YPosThreshold : 0);

            FlickActiveDistanceX.SetValue(m_is2d ? m_gestures.OneFingerFlick.F1_Flick_XPosThreshold : m_gestures.OneFingerFlick.F1_Flick_PosThreshold);
            FlickActiveDistanceY.SetValue(m_is2d ? m_gestures.OneFingerFlick.F1_Flick_YPosThreshold : 0);

            // The four thresholds keep their index: the setting with suffix 1 goes to the register
            // with suffix 1, and so on, on both X and Y.
            STScrollThreshold1X.SetValue(m_is2d ? m_gestures.OneFingerScroll.F1_Scroll_XPosThreshold1 : m_gestures.OneFingerScroll.F1_Scroll_PosThreshold1);
            STScrollThreshold2X.SetValue(m_is2d ? m_gestures.OneFingerScroll.F1_Scroll_XPosThreshold2 : m_gestures.OneFingerScroll.F1_Scroll_PosThreshold2);
            STScrollThreshold3X.SetValue(m_is2d ? m_gestures.OneFingerScroll.F1_Scroll_XPosThreshold3 : m_gestures.OneFingerScroll.F1_Scroll_PosThreshold3);
            STScrollThreshold4X.SetValue(m_is2d ? m_gestures.OneFingerScroll.F1_Scroll_XPosThreshold4 : m_gestures.OneFingerScroll.F1_Scroll_PosThreshold4);
            STScrollThreshold1Y.SetValue(m_is2d ? m_gestures.OneFingerScroll.F1_Scroll_YPosThreshold1 : 0);
            STScrollThreshold2Y.SetValue(m_is2d ? m_gestures.OneFingerScroll.F1_Scroll_YPosThreshold2 : 0);
            STScrollThreshold3Y.SetValue(m_is2d ? m_gestures.OneFingerScroll.F1_Scroll_YPosThreshold3 : 0);
            STScrollThreshold4Y.SetValue(m_is2d ? m_gestures.OneFingerScroll.F1_Scroll_YPosThreshold4 : 0);

            // The steps and the debounce are copied for any widget, with no 2D test.
            STScrollStep1.SetValue(m_gestures.OneFingerScroll.F1_Scroll_ScrollStep1);
            STScrollStep2.SetValue(m_gestures.OneFingerScroll.F1_Scroll_ScrollStep2);
            STScrollStep3.SetValue(m_gestures.OneFingerScroll.F1_Scroll_ScrollStep3);
            STScrollStep4.SetValue(m_gestures.OneFingerScroll.F1_Scroll_ScrollStep4);

            STScrollDebounce.SetValue(m_gestures.OneFingerScroll.F1_Scroll_Debounce);

            // The two-finger thresholds follow the same X-or-single and Y-or-zero choice as the
            // one-finger thresholds above.
            DTScrollThreshold1X.SetValue(m_is2d ? m_gestures.TwoFingerScroll.F2_Scroll_XPosThreshold1 : m_gestures.TwoFingerScroll.F2_Scroll_PosThreshold1);
            DTScrollThreshold2X.SetValue(m_is2d ? m_gestures.TwoFingerScroll.F2_Scroll_XPosThreshold2 : m_gestures.TwoFingerScroll.F2_Scroll_PosThreshold2);
            DTScrollThreshold3X.SetValue(m_is2d ? m_gestures.TwoFingerScroll.F2_Scroll_XPosThreshold3 : m_gestures.TwoFingerScroll.F2_Scroll_PosThreshold3);
            DTScrollThreshold4X.SetValue(m_is2d ? m_gestures.TwoFingerScroll.F2_Scroll_XPosThreshold4 : m_gestures.TwoFingerScroll.F2_Scroll_PosThreshold4);
            DTScrollThreshold1Y.SetValue(m_is2d ? m_gestures.TwoFingerScroll.F2_Scroll_YPosThreshold1 : 0);
            DTScrollThreshold2Y.SetValue(m_is2d ? m_gestures.TwoFingerScroll.F2_Scroll_YPosThreshold2 : 0);
            DTScrollThreshold3Y.SetValue(m_is2d ? m_gestures.TwoFingerScroll.F2_Scroll_YPosThreshold3 : 0);
            DTScrollThreshold4Y.SetValue(m_is2d ? m_gestures.TwoFingerScroll.F2_Scroll_YPosThreshold4 : 0);

            DTScrollStep1.SetValue(m_gestures.TwoFingerScroll.F2_Scroll_ScrollStep1);
            DTScrollStep2.SetValue(m_gestures.TwoFingerScroll.F2_Scroll_ScrollStep2);
            DTScrollStep3.SetValue(m_gestures.TwoFingerScroll.F2_Scroll_ScrollStep3);
            DTScrollStep4.SetValue(m_gestures.TwoFingerScroll.F2_Scroll_ScrollStep4);

            DTScrollDebounce.SetValue(m_gestures.TwoFingerScroll.F2_Scroll_Debounce);

            // The scroll-to-zoom debounce comes from the zoom settings even though it sits in the
            // scroll group of registers.
            DTScrollToZoomDebounce.SetValue(m_gestures.TwoFingerZoom.F2_Zoom_ScrollZoomDebounce);

            // The inertial distances use the ScrollInt settings, which are separate from the four
            // numbered scroll thresholds. The count level is copied without the 2D test.
            STInScrActiveDistanceX.SetValue(m_is2d ? m_gestures.OneFingerScroll.F1_ScrollInt_XPosThreshold : m_gestures.OneFingerScroll.F1_ScrollInt_PosThreshold);
            STInScrActiveDistanceY.SetValue(m_is2d ? m_gestures.OneFingerScroll.F1_ScrollInt_YPosThreshold : 0);
            STInScrCountLevel.SetValue(m_gestures.OneFingerScroll.F1_ScrollInt_CountLevel);
            DTInScrActiveDistanceX.SetValue(m_is2d ? m_gestures.TwoFingerScroll.F2_ScrollInt_XPosThreshold : m_gestures.TwoFingerScroll.F2_ScrollInt_PosThreshold);
            DTInScrActiveDistanceY.SetValue(m_is2d ? m_gestures.TwoFingerScroll.F2_ScrollInt_YPosThreshold : 0);
            DTInScrCountLevel.SetValue(m_gestures.TwoFingerScroll.F2_ScrollInt_CountLevel);

            // The edge-swipe and rotate values need no axis choice and go in unchanged.
            EdgeSwipeActiveDistance.SetValue(m_gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_PosThreshold);
            TopAngleThreshold.SetValue(m_gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_TopAngleThreshold);
            BottomAngleThreshold.SetValue(m_gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_BottomAngleThreshold);
            WidthOfDisambiguation.SetValue(m_gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_DisamRegionWidth);

            DTZoomDebounce.SetValue(m_gestures.TwoFingerZoom.F2_Zoom_Debounce);

            RotateDebounce.SetValue(m_gestures.OneFingerRotate.F1_Rotate_RotateDebounce);

            // For a 2D widget, DoubleClickRadius takes F1_Click_MaxDisplacement and ClickRadiusX
            // takes the X displacement. For a 1D widget they take F1_Click_MaxRadius and
            // F1_Click_MaxPosDisplacement, and ClickRadiusY gets 0.
            DoubleClickRadius.SetValue(m_is2d ? m_gestures.Click.F1_Click_MaxDisplacement : m_gestures.Click.F1_Click_MaxRadius);
            ClickRadiusX.SetValue(m_is2d ? m_gestures.Click.F1_Click_XMaxPosDisplacement : m_gestures.Click.F1_Click_MaxPosDisplacement);
            ClickRadiusY.SetValue(m_is2d ? m_gestures.Click.F1_Click_YMaxPosDisplacement : 0);
            // The settling time comes from the shared m_settings, not from m_gestures.
            SettlingTimeout.SetValue(m_settings.TwoFingerSettlingTime);

            // The resolutions come from the widget's position limits: MaxXPosition and
            // MaxYPosition for 2D, or MaxPosition and 0 for 1D. GetValues has no statement for
            // these two registers, so they flow only from widget to register.
            ResolutionX.SetValue(m_is2d ? Widget.Properties.MaxXPosition : Widget.Properties.MaxPosition);
            ResolutionY.SetValue(m_is2d ? Widget.Properties.MaxYPosition : 0);
            FlickSampleTime.SetValue(m_gestures.OneFingerFlick.F1_Flick_MaxSampleInterval);
            EdgeSwipeTimeout.SetValue(m_gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_TimeoutInterval);

            // The click durations and double-click intervals need no axis choice. Each register
            // gets the setting whose name matches its two-finger or one-finger role.
            DTClickTimeoutMax.SetValue(m_gestures.Click.F2_Click_TwoFingerMaxTouchDuration);
            DTClickTimeoutMin.SetValue(m_gestures.Click.F2_Click_TwoFingerMinTouchDuration);
            STClickTimeoutMax.SetValue(m_gestures.Click.F1_Click_OneFingerMaxTouchDuration);
            STClickTimeoutMin.SetValue(m_gestures.Click.F1_Click_OneFingerMinTouchDuration);

            STDoubleClickTimeoutMax.SetValue(m_gestures.Click.F1_Click_MaxTouchInterval);
            STDoubleClickTimeoutMin.SetValue(m_gestures.Click.F1_Click_MinTouchInterval);
        }

        /// <summary>
        /// Gets register values into settings.
        /// </summary>
        protected override void GetValues(bool recursive)
        {
            // Register values flow back into settings, split by the same 2D flag. Each GetValue
            // call receives the setting's current value as its argument. In the 1D branch only the
            // X registers are read, so the zeros that SetValues put into the Y registers never
            // reach a setting.
            if (m_is2d)
            {
                m_gestures.TwoFingerZoom.F2_Zoom_XPosThreshold = ZoomActiveDistanceX.GetValue<int>(m_gestures.TwoFingerZoom.F2_Zoom_XPosThreshold);
                m_gestures.TwoFingerZoom.F2_Zoom_YPosThreshold = ZoomActiveDistanceY.GetValue<int>(m_gestures.TwoFingerZoom.F2_Zoom_YPosThreshold);
                m_gestures.OneFingerFlick.F1_Flick_XPosThreshold = FlickActiveDistanceX.GetValue<int>(m_gestures.OneFingerFlick.F1_Flick_XPosThreshold);
                m_gestures.OneFingerFlick.F1_Flick_YPosThreshold = FlickActiveDistanceY.GetValue<int>(m_gestures.OneFingerFlick.F1_Flick_YPosThreshold);

                m_gestures.OneFingerScroll.F1_Scroll_XPosThreshold1 = STScrollThreshold1X.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_XPosThreshold1);
                m_gestures.OneFingerScroll.F1_Scroll_XPosThreshold2 = STScrollThreshold2X.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_XPosThreshold2);
                m_gestures.OneFingerScroll.F1_Scroll_XPosThreshold3 = STScrollThreshold3X.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_XPosThreshold3);
                m_gestures.OneFingerScroll.F1_Scroll_XPosThreshold4 = STScrollThreshold4X.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_XPosThreshold4);
                m_gestures.OneFingerScroll.F1_Scroll_YPosThreshold1 = STScrollThreshold1Y.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_YPosThreshold1);
                m_gestures.OneFingerScroll.F1_Scroll_YPosThreshold2 = STScrollThreshold2Y.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_YPosThreshold2);
                m_gestures.OneFingerScroll.F1_Scroll_YPosThreshold3 = STScrollThreshold3Y.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_YPosThreshold3);
                m_gestures.OneFingerScroll.F1_Scroll_YPosThreshold4 = STScrollThreshold4Y.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_YPosThreshold4);
            }
            else
            {
                // For a 1D widget, the X registers feed the single-position settings, matching the
                // 1D source choice in SetValues.
                m_gestures.TwoFingerZoom.F2_Zoom_PosThreshold = ZoomActiveDistanceX.GetValue<int>(m_gestures.TwoFingerZoom.F2_Zoom_PosThreshold);
                m_gestures.OneFingerFlick.F1_Flick_PosThreshold = FlickActiveDistanceX.GetValue<int>(m_gestures.OneFingerFlick.F1_Flick_PosThreshold);

                m_gestures.OneFingerScroll.F1_Scroll_PosThreshold1 = STScrollThreshold1X.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_PosThreshold1);
                m_gestures.OneFingerScroll.F1_Scroll_PosThreshold2 = STScrollThreshold2X.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_PosThreshold2);
                m_gestures.OneFingerScroll.F1_Scroll_PosThreshold3 = STScrollThreshold3X.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_PosThreshold3);
                m_gestures.OneFingerScroll.F1_Scroll_PosThreshold4 = STScrollThreshold4X.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_PosThreshold4);
            }
                // The one-finger steps and debounce are read for any widget, outside both 2D
                // branches.
                m_gestures.OneFingerScroll.F1_Scroll_ScrollStep1 = STScrollStep1.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_ScrollStep1);
                m_gestures.OneFingerScroll.F1_Scroll_ScrollStep2 = STScrollStep2.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_ScrollStep2);
                m_gestures.OneFingerScroll.F1_Scroll_ScrollStep3 = STScrollStep3.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_ScrollStep3);
                m_gestures.OneFingerScroll.F1_Scroll_ScrollStep4 = STScrollStep4.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_ScrollStep4);

                m_gestures.OneFingerScroll.F1_Scroll_Debounce = STScrollDebounce.GetValue<int>(m_gestures.OneFingerScroll.F1_Scroll_Debounce);
            // The two-finger thresholds follow the same split: X and Y settings for 2D,
            // single-position settings from the X registers for 1D.
            if (m_is2d)
            {
                m_gestures.TwoFingerScroll.F2_Scroll_XPosThreshold1 = DTScrollThreshold1X.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_XPosThreshold1);
                m_gestures.TwoFingerScroll.F2_Scroll_XPosThreshold2 = DTScrollThreshold2X.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_XPosThreshold2);
                m_gestures.TwoFingerScroll.F2_Scroll_XPosThreshold3 = DTScrollThreshold3X.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_XPosThreshold3);
                m_gestures.TwoFingerScroll.F2_Scroll_XPosThreshold4 = DTScrollThreshold4X.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_XPosThreshold4);
                m_gestures.TwoFingerScroll.F2_Scroll_YPosThreshold1 = DTScrollThreshold1Y.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_YPosThreshold1);
                m_gestures.TwoFingerScroll.F2_Scroll_YPosThreshold2 = DTScrollThreshold2Y.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_YPosThreshold2);
                m_gestures.TwoFingerScroll.F2_Scroll_YPosThreshold3 = DTScrollThreshold3Y.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_YPosThreshold3);
                m_gestures.TwoFingerScroll.F2_Scroll_YPosThreshold4 = DTScrollThreshold4Y.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_YPosThreshold4);
            }
            else
            {
                m_gestures.TwoFingerScroll.F2_Scroll_PosThreshold1 = DTScrollThreshold1X.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_PosThreshold1);
                m_gestures.TwoFingerScroll.F2_Scroll_PosThreshold2 = DTScrollThreshold2X.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_PosThreshold2);
                m_gestures.TwoFingerScroll.F2_Scroll_PosThreshold3 = DTScrollThreshold3X.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_PosThreshold3);
                m_gestures.TwoFingerScroll.F2_Scroll_PosThreshold4 = DTScrollThreshold4X.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_PosThreshold4);
            }

                // The two-finger steps, scroll debounce and scroll-to-zoom debounce are read back
                // without a 2D test.
                m_gestures.TwoFingerScroll.F2_Scroll_ScrollStep1 = DTScrollStep1.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_ScrollStep1);
                m_gestures.TwoFingerScroll.F2_Scroll_ScrollStep2 = DTScrollStep2.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_ScrollStep2);
                m_gestures.TwoFingerScroll.F2_Scroll_ScrollStep3 = DTScrollStep3.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_ScrollStep3);
                m_gestures.TwoFingerScroll.F2_Scroll_ScrollStep4 = DTScrollStep4.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_ScrollStep4);

                m_gestures.TwoFingerScroll.F2_Scroll_Debounce = DTScrollDebounce.GetValue<int>(m_gestures.TwoFingerScroll.F2_Scroll_Debounce);

                m_gestures.TwoFingerZoom.F2_Zoom_ScrollZoomDebounce = DTScrollToZoomDebounce.GetValue<int>(m_gestures.TwoFingerZoom.F2_Zoom_ScrollZoomDebounce);

                // Inertial distances: 2D reads both axes into the ScrollInt X/Y settings, and 1D
                // reads only the X register into F1_ScrollInt_PosThreshold.
                if (m_is2d)
                {
                    m_gestures.OneFingerScroll.F1_ScrollInt_XPosThreshold = STInScrActiveDistanceX.GetValue<int>(m_gestures.OneFingerScroll.F1_ScrollInt_XPosThreshold);
                    m_gestures.OneFingerScroll.F1_ScrollInt_YPosThreshold = STInScrActiveDistanceY.GetValue<int>(m_gestures.OneFingerScroll.F1_ScrollInt_YPosThreshold);
                }
                else
                {
                    m_gestures.OneFingerScroll.F1_ScrollInt_PosThreshold = STInScrActiveDistanceX.GetValue<int>(m_gestures.OneFingerScroll.F1_ScrollInt_PosThreshold);
                }
                // The count level is read with the enum type as the type argument, so the setting
                // receives a CyEInertialScrollCountLevelOptions value rather than an int.
                m_gestures.OneFingerScroll.F1_ScrollInt_CountLevel = STInScrCountLevel.GetValue<CyEInertialScrollCountLevelOptions>(m_gestures.OneFingerScroll.F1_ScrollInt_CountLevel);

            // The two-finger inertial distances use the same 2D/1D split, and their count level is
            // read back as the same enum type.
            if (m_is2d)
            {
                m_gestures.TwoFingerScroll.F2_ScrollInt_XPosThreshold = DTInScrActiveDistanceX.GetValue<int>(m_gestures.TwoFingerScroll.F2_ScrollInt_XPosThreshold);
                m_gestures.TwoFingerScroll.F2_ScrollInt_YPosThreshold = DTInScrActiveDistanceY.GetValue<int>(m_gestures.TwoFingerScroll.F2_ScrollInt_YPosThreshold);
            }
            else
            {
                m_gestures.TwoFingerScroll.F2_ScrollInt_PosThreshold = DTInScrActiveDistanceX.GetValue<int>(m_gestures.TwoFingerScroll.F2_ScrollInt_PosThreshold);
            }
                m_gestures.TwoFingerScroll.F2_ScrollInt_CountLevel = DTInScrCountLevel.GetValue<CyEInertialScrollCountLevelOptions>(m_gestures.TwoFingerScroll.F2_ScrollInt_CountLevel);

                // The edge-swipe, zoom-debounce and rotate-debounce settings are read back
                // directly, with no axis choice.
                m_gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_PosThreshold = EdgeSwipeActiveDistance.GetValue<int>(m_gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_PosThreshold);
                m_gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_TopAngleThreshold = TopAngleThreshold.GetValue<int>(m_gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_TopAngleThreshold);
                m_gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_BottomAngleThreshold = BottomAngleThreshold.GetValue<int>(m_gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_BottomAngleThreshold);
                m_gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_DisamRegionWidth = WidthOfDisambiguation.GetValue<int>(m_gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_DisamRegionWidth);

                m_gestures.TwoFingerZoom.F2_Zoom_Debounce = DTZoomDebounce.GetValue<int>(m_gestures.TwoFingerZoom.F2_Zoom_Debounce);

                m_gestures.OneFingerRotate.F1_Rotate_RotateDebounce = RotateDebounce.GetValue<int>(m_gestures.OneFingerRotate.F1_Rotate_RotateDebounce);

                // For a 2D widget, ClickRadiusX and ClickRadiusY go to the X/Y displacement
                // settings and DoubleClickRadius goes to F1_Click_MaxRadius. For a 1D widget,
                // ClickRadiusX goes to F1_Click_MaxPosDisplacement and DoubleClickRadius to
                // F1_Click_MaxDisplacement.
                if (m_is2d)
                {
                    m_gestures.Click.F1_Click_XMaxPosDisplacement = ClickRadiusX.GetValue<int>(m_gestures.Click.F1_Click_XMaxPosDisplacement);
                    m_gestures.Click.F1_Click_YMaxPosDisplacement = ClickRadiusY.GetValue<int>(m_gestures.Click.F1_Click_YMaxPosDisplacement);
                    m_gestures.Click.F1_Click_MaxRadius = DoubleClickRadius.GetValue<int>(m_gestures.Click.F1_Click_MaxRadius);
                }
                else
                {
                    m_gestures.Click.F1_Click_MaxPosDisplacement = ClickRadiusX.GetValue<int>(m_gestures.Click.F1_Click_MaxPosDisplacement);
                    m_gestures.Click.F1_Click_MaxDisplacement = DoubleClickRadius.GetValue<int>(m_gestures.Click.F1_Click_MaxDisplacement);
                }
                // The settling time is read with byte as the type argument, unlike the int reads
                // around it, and is stored into m_settings.
                m_settings.TwoFingerSettlingTime = SettlingTimeout.GetValue<byte>(m_settings.TwoFingerSettlingTime);

                // The flick interval, edge-swipe timeout and the click duration and interval
                // limits are read back one-to-one into the settings they came from in SetValues.
                m_gestures.OneFingerFlick.F1_Flick_MaxSampleInterval = FlickSampleTime.GetValue<int>(m_gestures.OneFingerFlick.F1_Flick_MaxSampleInterval);
                m_gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_TimeoutInterval = EdgeSwipeTimeout.GetValue<int>(m_gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_TimeoutInterval);

                m_gestures.Click.F2_Click_TwoFingerMaxTouchDuration = DTClickTimeoutMax.GetValue<int>(m_gestures.Click.F2_Click_TwoFingerMaxTouchDuration);
                m_gestures.Click.F2_Click_TwoFingerMinTouchDuration = DTClickTimeoutMin.GetValue<int>(m_gestures.Click.F2_Click_TwoFingerMinTouchDuration);
                m_gestures.Click.F1_Click_OneFingerMaxTouchDuration = STClickTimeoutMax.GetValue<int>(m_gestures.Click.F1_Click_OneFingerMaxTouchDuration);
                m_gestures.Click.F1_Click_OneFingerMinTouchDuration = STClickTimeoutMin.GetValue<int>(m_gestures.Click.F1_Click_OneFingerMinTouchDuration);

                m_gestures.Click.F1_Click_MaxTouchInterval = STDoubleClickTimeoutMax.GetValue<int>(m_gestures.Click.F1_Click_MaxTouchInterval);
                m_gestures.Click.F1_Click_MinTouchInterval = STDoubleClickTimeoutMin.GetValue<int>(m_gestures.Click.F1_Click_MinTouchInterval);
        }
        #endregion
    }
}
