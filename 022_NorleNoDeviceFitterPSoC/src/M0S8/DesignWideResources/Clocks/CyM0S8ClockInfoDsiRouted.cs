using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    /// <summary>
    /// Base for the "Routed" clocks: each copies one source through the digital interconnect,
    /// either its mux input or a dedicated clock input, and takes that source's period unchanged.
    /// </summary>
    abstract class CyM0S8ClockInfoDsiRouted : CyHobtoClockInfo
    {
        #region DSI Indices
        // Refer to "EDD Configuration Info"->Clock Options MenuItem("YesNo2")->InputSignalResSrc Collection
        // Index of the muxed clocks ("Routed*")
        internal const int DSI_IDX_CLK_SRSS_DIRECT = 0;
        /// <summary>
        /// The index follows the order of the InputSignalResSrc collection named above, so
        /// reordering these constants breaks the mapping.
        /// </summary>
        internal const int DSI_IDX_CLK_SRSS_PLL1 = 1;
        internal const int DSI_IDX_CLK_SRSS_PLL0 = 2;
        internal const int DSI_IDX_CLK_SRSS_DPLL = 3;

        // Refer to "EDD Configuration Info"->Clock Options MenuItem("Routed*")->OutputSignalResSrc Collection
        internal const int DSI_IDX_CLK_SRSSLITE_HF = 0;
        internal const int DSI_IDX_CLK_SRSSLITE_IMO = 1;
        internal const int DSI_IDX_CLK_SRSSLITE_EXT = 2;
        internal const int DSI_IDX_CLK_SRSSLITE_ECO = 3;
        #endregion // DSI Indices

        #region local variables
        private readonly string m_srcIdMux;
        private readonly string m_srcIdClk;
        private readonly string m_srcNameMux;
        private readonly string m_srcNameClk;
        #endregion // local variables

        /// <summary>
        /// Defaults always point at the mux input, so a new clock starts on its selector source
        /// until Configure switches it.
        /// </summary>
        private static CyClockInfoDefaults CreateDefaults(string name, string srcId, string srcName)
        {
            return new CyClockInfoDefaults(name, name,
                true, NorleNo.Common.Db.GarreTec.CyClockScope.Local, NorleNo.Common.Db.GarreTec.CyClockDeriveType.SrcClkWaveform,
                0, 0, 0, srcId, srcName, 0, 0, false);
        }

        #region constructors/clone
        /// <summary>
        /// The base call gets the same name for both name arguments, and its defaults are built
        /// from the mux input only.
        /// </summary>
        protected CyM0S8ClockInfoDsiRouted(string clkID, string name, string srcIdMux, string srcNameMux, string srcIdClk, string srcNameClk)
            : base(clkID, name, name, 0, 0, CreateDefaults(name, srcIdMux, srcNameMux))
        {
            // The clock-input pair may be null, as on Routed1, and then Configure(true) leaves the
            // clock with no source.
            m_srcIdClk = srcIdClk;
            m_srcNameClk = srcNameClk;
            m_srcIdMux = srcIdMux;
            m_srcNameMux = srcNameMux;
        }

        protected CyM0S8ClockInfoDsiRouted(string clkID, string name, CyDictionary<string, CyResourceEntry> config,
            string srcIdMux, string srcNameMux, string srcIdClk, string srcNameClk)
            : base(clkID, name, name, config, CreateDefaults(name, srcIdMux, srcNameMux))
        {
            m_srcIdClk = srcIdClk;
            m_srcNameClk = srcNameClk;
            m_srcIdMux = srcIdMux;
            m_srcNameMux = srcNameMux;
        }

        /// <summary>
        /// The copy constructor used for editor clones must carry all four source fields, or a
        /// clone would lose its allowed sources.
        /// </summary>
        protected CyM0S8ClockInfoDsiRouted(CyM0S8ClockInfoDsiRouted src)
            : base(src)
        {
            m_srcIdClk = src.m_srcIdClk;
            m_srcIdMux = src.m_srcIdMux;

            m_srcNameClk = src.m_srcNameClk;
            m_srcNameMux = src.m_srcNameMux;
        }
        #endregion // constructors/clone

        // 1. Muxed (RoutedX) clock can not be used to feed RoutedX clock. However,
        //    it is allowed to use RoutedX as PDIV source for creating new RoutedX clock,
        //    which is basically a copy of source RoutedX 
        // 2. It can be connected to PDIV/clock input mux
        // 3. Muxed clock can be enabled only by the clock which source it is connected to
        // 4. Muxed clock must have at least 1 and maximum 1 enabled clock
        // 5. "Routed*" clock should not have source until it is connected to another clock
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            // Checks run in order and stop at the first that reports, so only one error is shown
            // per clock.
            if (DRC_Enabled(model)) return;

            if (DRC_ReferenceExists(model)) return;

            if (DRC_IsReferenceLegal(model)) return;

            if (DRC_ReferenceEnabled(model)) return;

            // DRC_ReferenceHasError reports its own error, so nothing more is added here.
            if(DRC_ReferenceHasError(model)) return; // AddClockLevelError set inside
        }

        /// <summary>
        /// The source is legal only if it equals the clock input or the mux input, and on failure
        /// the solved source is cleared as well as an error being reported.
        /// </summary>
        private bool DRC_IsReferenceLegal(CyHobtoClockModel model)
        {
            if(!(m_srcIdClk == SrcClkID // connected to specific input of clock input mux
                || m_srcIdMux == SrcClkID)) // connected to muxed clock
            {
                model.AddClockLevelError(this, cyp3fit.DWR_Error_ReferenceIllegal);
                // invalid source: can not be used to set output clock
                ClearSolution(CyClkSolutionParts.SolutionSrc);
                // Returning true stops the remaining checks in CheckDRCs.
                return true; 
            }
            return false;
        }

        #region override Solution functions
        public override void ResetSolution()
        {
            // Source must be default: can not be unknown
            ClearSolution(CyClkSolutionParts.SolutionSrc);
        }

        /// <summary>
        /// With no source found in the model, nothing is set and the previous solution stays.
        /// </summary>
        protected override void PerformSolve(ICyClockModel model)
        {
            ICyClockInfoQuery clk = model.GetClockInfoQueryByID(SrcClkID);
            // copying source settings
            if(clk != null)
            {
                // Divider 0 and the source's own period: the routed clock is an exact copy, so a
                // 20 ns source gives 20 ns here.
                SetSolution(SrcClkID, SrcClkName, 0, clk.ActualPeriod, CyClockWaveform.Default);
                // Desired is set to actual so that later accuracy checks never find a mismatch for
                // a plain copy.
                DesiredPeriod = ActualPeriod;
            }
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
        }
        #endregion // override Solution functions

        #region override DWR properties
        /// <summary>
        /// Routed clocks are hidden in the settings grid, and this returning true keeps them from
        /// failing the local-source check.
        /// </summary>
        public override bool ShowInDWR { get { return false; } }
        public override bool IsValidExistingLocalClkSrc { get { return true; } } // satisfy DRC
        #endregion // override DWR properties

        /// <summary>
        /// Picks between the two sources; true selects the dedicated clock input and false selects
        /// the mux input.
        /// </summary>
        public void Configure(bool fromClock)
        {
            SrcClkID = (fromClock) ? m_srcIdClk : m_srcIdMux;
            SrcClkName = (fromClock) ? m_srcNameClk : m_srcNameMux;
        }

        /// <summary>
        /// Determines whether the source of this clock has changed in Editor
        /// </summary>
        /// <param name="clk">This DIVIDER Clock as seen in the Editor</param>
        /// <returns>true if the source of the given clock in Editor is different from this clock</returns>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // Only the source ID or name counts as an edit, because period and divider are copied
            // from that source.
            return SrcClkID != clk.SrcClkID || SrcClkName != clk.SrcClkName;
        }
    }
}
