/*
 * Defines two design-wide clock descriptions: Clk_AltSysTick, a mux clock whose default input is
 * the source named Clk_LF, and Clk_PumpPeri, a clock on the source named Clk_Peri whose on/off
 * state and settings follow the pump clock. Clk_PumpPeri has no editable state of its own. Its
 * solve step looks up Clk_Pump in the clock model. In Manual pump mode it copies the pump clock's
 * PeriDivider and turns itself on only when the pump clock selects it as source. In the automatic
 * modes it takes its target frequency and tolerances from the pump clock's target range. Both
 * classes give the editor a copy through CloneForEditor.
 */
using System.Diagnostics;

using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using static NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClockInfo;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    /// <summary>
    /// Mux clock with fixed GUID, name and netlist name; its default source is the ID paired with
    /// the name Clk_LF, and it adds no state beyond its base.
    /// </summary>
    internal class CyMxS40ClockInfoAltSysTickClk : NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks.CyMxS40ClockInfoMux
    {
        public CyMxS40ClockInfoAltSysTickClk()
            : base(GUID, NAME, NETLIST_NAME, "1BBDCBF8-BEDC-475F-91D6-B7000D3ACFC0", "Clk_LF")
        {
        }

        /// <summary>
        /// The name and netlist name are set again after the base constructor has read the stored
        /// config, so the fixed constants are the final values whatever the config held.
        /// </summary>
        public CyMxS40ClockInfoAltSysTickClk(CyDictionary<string, CyResourceEntry> config)
            : base(GUID, NAME, NETLIST_NAME, "1BBDCBF8-BEDC-475F-91D6-B7000D3ACFC0", "Clk_LF", config)
        {
            m_name.Value = NAME;
            m_netlistName.Value = NETLIST_NAME;
        }

        /// <summary>
        /// Protected copy constructor; its only caller here is CloneForEditor, which uses it to
        /// build the editor's copy.
        /// </summary>
        protected CyMxS40ClockInfoAltSysTickClk(CyMxS40ClockInfoAltSysTickClk src)
            :base(src)
        {
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyMxS40ClockInfoAltSysTickClk(this);
        }

        public override string GetToolTip()
        {
            return cyp3fit.MxS40ClockToolTipAltSysTickClk;
        }

        public const string GUID = "43B2A111-B593-448F-A298-491D36F976AF";
        /// <summary>
        /// ID is the same string as GUID, so callers can look this clock up by either constant.
        /// </summary>
        public const string ID = GUID; // the name the model gives it
        public const string NAME = "Clk_AltSysTick";
        private const string NETLIST_NAME = "AltSysTickClk";
    }

    /// <summary>
    /// Shows the ToString() text in the debugger; the clock's source ID is fixed to the one paired
    /// with Clk_Peri.
    /// </summary>
    [DebuggerDisplay( "{ToString()}" )]
    internal class CyMxS40ClockInfoPumpPeri : CyClockInfo2NamedSource
    {
        // No CyMxS40ClockInfoPumpPeri(CyDictionary<string, CyResourceEntry> config) constructor because all fields are fixed and set in constructor

        public CyMxS40ClockInfoPumpPeri()
            : base(GUID, NAME, NETLIST_NAME,
                   "2FB4EC85-8328-4C5A-9ED9-8B63060178EB", "Clk_Peri",
                   CyClockScope.DesignWide,
                   24d, 6, false, string.Empty, string.Empty)
        {
            // The clock starts on reset and is on by default; PerformSolve can later turn it off,
            // depending on how the pump clock is set.
            StartOnReset = true;
            Enabled = true;
        }

        public override bool RequiresSolving
        {
            get { return true; }
        }

        /// <summary>
        /// Other clocks can use this one as a design-wide or local source only while it is on.
        /// </summary>
        public override bool IsValidExistingDesignWideClkSrc
        {
            get { return Enabled; }
        }

        public override bool IsValidExistingLocalClkSrc
        {
            get { return Enabled; }
        }

        public override bool ShowInDWR
        {
            get
            {
                return Enabled;
            }
        }

        /// <summary>
        /// A disabled pump-peri clock reports zero dividers used, so it adds nothing to the divider
        /// count while switched off.
        /// </summary>
        public override int NumDividersUsed
        {
            get
            {
                return Enabled ? base.NumDividersUsed : 0;
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor, so Enabled and StartOnReset go back to true; of
        /// the source's state, only Divider is carried over.
        /// </summary>
        public CyMxS40ClockInfoPumpPeri(CyMxS40ClockInfoPumpPeri src)
            : this()
        {
            Divider = src.Divider;
        }

        public override CyClockInfo CloneForEditor()
        {
            CyMxS40ClockInfoPumpPeri clone = new CyMxS40ClockInfoPumpPeri(this);
            return clone;
        }

        /// <summary>
        /// Sets the divider directly, without changing the mode or Enabled.
        /// </summary>
        public void SetDivider(uint newDiv)
        {
            Divider = newDiv;
        }


        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            // No DRCs. Enabled determined by DRCs on pump clock, so we know we can assume it's configured properly
        }

        /// <summary>
        /// Sets this clock up from Clk_Pump's current settings and then hands off to the base
        /// solve. If the pump clock is missing or off, this clock is turned off. In Manual mode its
        /// state depends on whether the pump clock picked it as source.
        /// </summary>
        protected override void PerformSolve(ICyClockModel model)
        {
            // Enabled is based on the provided solve of source clock    

            CyMxS40ClockInfoPumpClk pumpClk = model.GetClockInfoQueryByID(CyMxS40ClockInfoPumpClk.GUID) as CyMxS40ClockInfoPumpClk;

            if (pumpClk != null && pumpClk.Enabled)
            {
                if (pumpClk.SelectionMode == CyMxS40ClockInfoPumpClk.PumpClockMode.Manual)
                {
                    if (pumpClk.SrcClkID == CyMxS40ClockInfoPumpPeri.GUID)
                    {
                        // The pump clock chose this clock by hand. It takes the pump clock's
                        // PeriDivider as its own divider and is switched on.
                        DeriveType = CyClockDeriveType.PLL;    

                        Divider = pumpClk.PeriDivider;
                        Enabled = true;
                    }
                    else
                    {
                        // In Manual mode, if the pump clock picked any other source, this clock is
                        // switched off.
                        Enabled = false;
                    }
                }
                else
                {
                    // In the automatic modes Enabled is left as it is; the pump clock's own solve
                    // sets it. The target comes from the pump range. For example, HighPerformance
                    // gives a 24 MHz target with 10 percent on each side.
                    DeriveType = CyClockDeriveType.Accuracy;

                    bool preferHigh;
                    CyClkRange validRange;
                    CyMxS40ClockInfoPumpClk.GetTargetFrequencyRange(pumpClk.SelectionMode, out preferHigh, out validRange);
                    DesiredFrequency = CyFrequency.PeriodToFreq( validRange.Period );
                    PlusTolerancePercent = validRange.PlusPercent;
                    MinusTolerancePercent = validRange.MinusPercent;
                }
            }
            else
            {
                Enabled = false;
            }

            // The base solve runs after every branch, including the ones that turned the clock
            // off.
            base.PerformSolve( model );
        }

        public const string GUID = "8AF878A3-9701-44BB-864C-92E241DEEFC9";
        public const string NAME = "Clk_PumpPeri";
        private const string NETLIST_NAME = "PumpClkPeri";
    }
}
