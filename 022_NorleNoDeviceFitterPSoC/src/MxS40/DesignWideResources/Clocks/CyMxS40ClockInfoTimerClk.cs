/*
 * Describes the timer clock. Its source is either the ID paired with the name IMO or HFCLK 0, and
 * it has a timer divider plus a separate HF0 divider that applies only to the HFCLK 0 source. The
 * editor sets every field at once through Configure. The checks enforce the allowed sources, a
 * timer divider from 1 to 256 and an HF0 divider from {1, 2, 4, 8}, stopping at the first problem.
 * Solving multiplies the source period by both dividers and records the result.
 */
using System.Collections.Generic;
using System.Drawing.Design;

using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using static NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClockInfo;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40ClockInfoTimerClk : NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks.CyMxS40ClockInfo
    {
        public CyMxS40ClockInfoTimerClk()
            : base(GUID, NAME, NETLIST_NAME, 0, 0, CreateDefaults())
        {            
        }

        /// <summary>
        /// The HF0 divider is read back from the stored config under the key hf0_div; the other
        /// fields come from the base constructor.
        /// </summary>
        public CyMxS40ClockInfoTimerClk(CyDictionary<string, CyResourceEntry> config)
            : base(GUID, config, CreateDefaults())
        {
            m_name.Value = NAME;
            m_netlistName.Value = NETLIST_NAME;
            m_hf0_div.InitValueFromStoredValue(config);
        }

        /// <summary>
        /// The clone gets its own HF0 divider property built from the source's.
        /// </summary>
        private CyMxS40ClockInfoTimerClk(CyMxS40ClockInfoTimerClk src)
            : base(src)
        {
            m_hf0_div = new CyClockInfoUIntProperty(src.m_hf0_div);
        }

        /// <summary>
        /// By default the clock is on and uses the source paired with the name IMO, with divider 1.
        /// </summary>
        private static CyClockInfoDefaults CreateDefaults()
        {
            return new CyClockInfoDefaults( NAME,
                                            NETLIST_NAME,
                                            true,
                                            CyClockScope.DWRInternal,
                                            CyClockDeriveType.Divider,
                                            1,
                                            0,
                                            CyClockInfo.INVALID_CLK_ID,
                                            "0A08FE05-F885-497B-A02E-BF29CD90D1E9",
                                            "IMO",
                                            0.0,
                                            0.0,
                                            false);
        }

        /// <summary>
        /// Runs only for an enabled clock and stops at the first check that returns true.
        /// DRC_IsReferenceLegal shows that true means an error was added and the solution cleared.
        /// The HF0 divider is checked even when the source is IMO.
        /// </summary>
        protected override void CheckDRCs( CyHobtoClockModel model, CyElabInfo info )
        {
            if ( Enabled )
            {
                if ( DRC_ReferenceExists( model ) )
                {
                    return;
                }
                else if ( DRC_ReferenceEnabled( model ) )
                {
                    return;
                }
                else if ( DRC_IsReferenceLegal( model ) )
                {
                    return;
                }
                else if ( DRC_ReferenceHasError( model ) )
                {
                    return;
                }
                else if ( DRC_LegalClkDivider( model, 1u, MAX_DIV ) )
                {
                    return;
                }
                else if (DRC_LegalClkDivider( model, HF0Div, LegalHF0Dividers ))
                {
                    return;
                }
                else if ( DRC_LegalDesiredFreqForPowerMode( model ) )
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Any source other than the IMO-paired ID or HFCLK 0 adds an error, clears the actual
        /// frequency and returns true, which stops the later checks.
        /// </summary>
        protected bool DRC_IsReferenceLegal( CyHobtoClockModel model )
        {
            // TimerClk can only have HFCLK or IMO
            if ( SrcClkID != "0A08FE05-F885-497B-A02E-BF29CD90D1E9" && SrcClkID != CyMxS40ClockInfoHFCLK.GUIDS[0] )
            {
                model.AddClockLevelError( this, cyp3fit.DWR_Error_ReferenceIllegal );
                ClearSolution( CyClkSolutionParts.ActualFreq );
                return true;
            }
            return false;
        }

        public override void ResetSolution()
        {
            ClearSolution( CyClkSolutionParts.ActualFreq );
        }

        /// <summary>
        /// Example: with HFCLK 0 at a 10 ns period, Divider 4 and HF0Div 2, the period is 10 × 4 ×
        /// 2 = 80 ns. With the IMO source only Divider applies. If the source is not found, nothing
        /// is recorded.
        /// </summary>
        protected override void PerformSolve( ICyClockModel model )
        {
            ICyClockInfoQuery src = model.GetClockInfoQueryByID( SrcClkID );

            if ( src != null )
            {
                double period = src.ActualPeriod * Divider;

                if ( SrcClkID == CyMxS40ClockInfoHFCLK.GUIDS[0] )
                {
                    period *= HF0Div;
                }

                SetSolution( SrcClkID, SrcClkName, Divider, period, CyClockWaveform.NamedConstant );

                // DesiredPeriod is set to the solved period.
                DesiredPeriod = ActualPeriod;
            }
        }

        protected override void UpdateCalculatedAccuracy( ICyClockModel model )
        {
            SetAccuracyBasedOnRefClk( this, model );
        }

        /// <summary>
        /// Sets all editor fields in one call; the DRCs check their ranges later rather than here.
        /// </summary>
        public void Configure(bool enabled, string srcID, string srcName, uint hf0Div, uint timerDiv)
        {
            Enabled = enabled;
            SrcClkID = srcID;
            SrcClkName = srcName;
            HF0Div = hf0Div;
            Divider = timerDiv;
        }

        /// <summary>
        /// Returns true if Enabled, the source, either divider or the source name differs. The cast
        /// throws if clk is a different clock type.
        /// </summary>
        public override bool DidDWREditorChange( CyClockInfo clk )
        {
            CyMxS40ClockInfoTimerClk that = ( CyMxS40ClockInfoTimerClk )clk;

            bool retVal = Enabled == clk.Enabled &&
                          SrcClkID == clk.SrcClkID &&
                          SrcClkName == clk.SrcClkName &&
                          Divider == clk.Divider &&
                          HF0Div == that.HF0Div;

            return !retVal;
        }

        public static readonly uint[] LegalHF0Dividers = new uint[] { 1u, 2u, 4u, 8u };

        /// <summary>
        /// The setter is private, so outside the constructors only Configure changes it.
        /// </summary>
        public uint HF0Div
        {
            get { return m_hf0_div.Value; }
            private set { m_hf0_div.Value = value; }
        }

        /// <summary>
        /// Builds a new list on each read: the base properties, then hf0_div.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                List<ICyClockInfoProperty> props = new List<ICyClockInfoProperty>( base.ConfigProperties );
                props.Add( m_hf0_div );
                return props;
            }
        }

        public override string GetToolTip()
        {
            return cyp3fit.MxS40ClockToolTipTimerClk;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyMxS40ClockInfoTimerClk(this);
        }

        public const string GUID = "C6FE41CF-98FF-4698-8F2D-2E52D350A99C";
        public const string ID = GUID; // the name the model gives it
        public const string NAME = "Clk_Timer";
        private const string NETLIST_NAME = "TimerClk";

        private const string CLK_KEY_HF0_DIV = "hf0_div";

        public const uint MIN_DIV = 1U;
        public const uint MAX_DIV = 256U;

        private CyClockInfoUIntProperty m_hf0_div = new CyClockInfoUIntProperty( CLK_KEY_HF0_DIV, 1 );
    }
}
