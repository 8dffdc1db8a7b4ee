/*
 * Derives CapSense clock settings from the high-frequency clock (HfClk) reported by the design. It
 * fills in missing modulator, sense and Tx frequencies with defaults and turns each requested
 * frequency into an integer divider. From that divider it computes the rounded frequency the
 * hardware would actually produce, and it caches those results plus suggested-frequency lists for
 * the UI. The constructor hooks parameter events: settings are refreshed on import, and a new
 * clock object is built on each design update. Sense and Tx dividers depend on a chain divider
 * taken from the cached actual modulator frequency, so modulator values must be updated first.
 * Validation methods and GetClockDRCs turn out-of-range frequencies and unsupported clock sources
 * into error entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using System.Xml.Linq;

namespace CapSense_P4_v3_0
{
    //-------------------------------------------------------------------------
    // CyClockQuery Class
    //
    public class CyClockQuery
    {
        /// <summary>
        /// Two frequencies closer than this count as equal; used to decide whether HfClk changed
        /// and whether a Tx frequency exceeds or matches another.
        /// </summary>
        private const double FREQ_TOLERANCE = 1e-05;

        /// <summary>
        /// Source of settings, tool query, widget list and change events; fixed for the object's
        /// lifetime, unlike the settings and tool query references that are replaced on events.
        /// </summary>
        private readonly CyParameters m_parameters;
        
        // settings (XML)
        private CySettings m_settings;

        // design parameters (.cysch)
        private ICyToolQuery m_toolQuery;

        // clocking resource and constraint queries
        private CyClock m_clock;
        /// <summary>
        /// Set only by UpdateDefaultSenseClockFreq from the clock object, so it stays at its
        /// initial value until UpdateClockParams or UpdateSuggestedSenseClockFreqs has run.
        /// </summary>
        private double m_defaultSenseClockFreq = -1; // -1 means uninitialized

        // suggested clock values
        private List<double> m_suggestedModClockFreqs = new List<double>();
        /// <summary>
        /// The Suggested properties hand out these same list instances, which are cleared and
        /// refilled in place, so a caller holding a reference sees new contents after each update.
        /// </summary>
        private List<double> m_suggestedSenseClockFreqs = new List<double>();
        private List<double> m_suggestedTxClockFreqs = new List<double>();

        // Actual frequency calculated from settings and constraints
        // These values are kept cached for simpler logic elsewhere
        private double m_actualCsdModClockFreq = -1; // -1 means uninitialized
        /// <summary>
        /// Each cached actual value changes only in its own UpdateActual method; on a failed
        /// computation it is set back to -1 rather than to the requested value.
        /// </summary>
        private double m_actualCsdSenseClockFreq = -1;
        private double m_actualCsxModClockFreq = -1;
        private double m_actualCsxTxClockFreq = -1;

        //---------------------------------------------------------------------
        // CyClockQuery constructors
        //
        public CyClockQuery(CyParameters parameters)
        {
            // The settings reference is captured now and swapped whenever parameters are imported,
            // because import supplies a new settings object.
            m_parameters = parameters;
            m_settings = parameters.Settings;

            m_parameters.ParamsImported += delegate
            {
                m_settings = m_parameters.Settings;
            };

            // This handler is the only place m_toolQuery and m_clock are assigned, so
            // clock-dependent members rely on a design update having occurred first.
            m_parameters.DesignUpdated += delegate
            {
                m_toolQuery = m_parameters.ToolQuery;
                // Rebuilding the clock object after refreshing the tool query lets it read the
                // current design; UpdateClock also decides whether to raise the clock-updated
                // notification.
                UpdateClock();
            };
        }

        //---------------------------------------------------------------------
        // Property: HfClk - clock frequency value in MHz
        //
        public double HfClk
        {
            // Forwarded from the current clock object, so the value can change after each design
            // update.
            get { return m_clock.HfClk; }
        }

        //---------------------------------------------------------------------
        // Property: IsHfClkKnown
        //
        public bool IsHfClkKnown
        {
            get { return m_clock.IsHfClkKnown; }
        }

        //---------------------------------------------------------------------
        // Property: DefaultSenseClockFreq
        //
        public double DefaultSenseClockFreq
        {
            get { return m_defaultSenseClockFreq; }
        }

        //---------------------------------------------------------------------
        // Property: SuggestedModClockFreqs
        //
        public List<double> SuggestedModClockFreqs
        {
            // Refilled by UpdateSuggestedModClockFreqs; the list keeps its previous contents until
            // that runs.
            get { return m_suggestedModClockFreqs; }
        }

        //---------------------------------------------------------------------
        // Property: SuggestedSenseClockFreqs
        //
        public List<double> SuggestedSenseClockFreqs
        {
            get { return m_suggestedSenseClockFreqs; }
        }

        //---------------------------------------------------------------------
        // Property: SuggestedTxClockFreqs
        //
        public List<double> SuggestedTxClockFreqs
        {
            get { return m_suggestedTxClockFreqs; }
        }

        //---------------------------------------------------------------------
        // Property: ActualCsdModClockFreq
        //
        // If a -1 value is returned, the actual clock is too low and CapSense
        // can not be configured.
        //
        public double ActualCsdModClockFreq
        {
            get { return m_actualCsdModClockFreq; }
        }

        //---------------------------------------------------------------------
        // Property: ActualCsdSenseClockFreq
        //
        // If a -1 value is returned, the actual clock is too low and CapSense
        // can not be configured.
        //
        public double ActualCsdSenseClockFreq
        {
            get { return m_actualCsdSenseClockFreq; }
        }

        //---------------------------------------------------------------------
        // Property: ActualCsxModClockFreq
        //
        // If a -1 value is returned, the actual clock is too low and CapSense
        // can not be configured.
        //
        public double ActualCsxModClockFreq
        {
            get { return m_actualCsxModClockFreq; }
        }

        //---------------------------------------------------------------------
        // Property: ActualCsxTxClockFreq
        //
        // If a -1 value is returned, the actual clock is too low and CapSense
        // can not be configured.
        //
        public double ActualCsxTxClockFreq
        {
            get { return m_actualCsxTxClockFreq; }
        }

        //---------------------------------------------------------------------
        // UpdateClock
        //
        private void UpdateClock()
        {
            // A missing previous clock is treated as -1, so the first known HfClk counts as a
            // change: e.g. -1 to 24 differs by 25, well above the tolerance, and the event fires.
            double hfClk1 = m_clock != null ? m_clock.HfClk : -1;
            m_clock = new CyClock(m_toolQuery);
            double hfClk2 = m_clock.HfClk;

            // A negative new HfClk (unknown) never raises the event, and a tiny drift such as 48
            // to 48.000001 stays within tolerance and is ignored.
            if (hfClk2 >= 0 &&
                Math.Abs(hfClk1 - hfClk2) > FREQ_TOLERANCE)
            {
                m_parameters.OnClockUpdated();
            }
        }

        //---------------------------------------------------------------------
        // UpdateClockParams
        //
        public void UpdateClockParams()
        {
            // With HfClk unknown nothing is computed, so settings, cached actual frequencies and
            // suggestion lists keep their previous values.
            if (!m_clock.IsHfClkKnown)
                return;

            // Update generated clock properties. The UI fixup is done elsewhere,
            // after this call.
            {
                // Modulator Clock.
                if (m_settings.CsdModClockFreq <= 0)
                    m_settings.CsdModClockFreq = m_toolQuery.MaxModClockFreq;
                // Must run before the sense and Tx steps, because the chain dividers they use are
                // read from ActualCsdModClockFreq and ActualCsxModClockFreq.
                UpdateActualCsdModClockFreq();
                // Passes the nominal, possibly just defaulted, CSD modulator frequency and the
                // sense clock source to the tool query.
                m_toolQuery.SetCsdClockParams(m_settings.CsdModClockFreq, m_settings.CsdSenseClockSource);
                
                // A non-positive CSX modulator frequency is replaced by the tool query's maximum,
                // the same rule as for CSD.
                if (m_settings.CsxModClockFreq <= 0)
                    m_settings.CsxModClockFreq = m_toolQuery.MaxModClockFreq;
                UpdateActualCsxModClockFreq();
                m_toolQuery.SetCsxClockParams(m_settings.CsxModClockFreq, m_settings.CsxTxClockSource);

                // Sense Clock.
                UpdateDefaultSenseClockFreq();
                // The default is computed first so that a non-positive common sense frequency can
                // be replaced by it.
                if (m_settings.CsdSenseClockFreq <= 0)
                    m_settings.CsdSenseClockFreq = m_defaultSenseClockFreq;
                UpdateActualCsdSenseClockFreq();

                // Tx clock.
                UpdateActualCsxTxClockFreq();
            }

            // Update widget clock properties
            bool paramChanged = false;
            // Per widget: unset sense and row sense frequencies get the default first, then actual
            // sense, row sense and Tx values are recomputed from the possibly updated nominal
            // values.
            foreach (var widget in m_parameters.Widgets)
            {
                // The |= operator runs the fixup for every widget and keeps the flag true once any
                // widget was changed.
                paramChanged |= FixupWidgetClockFreqs(widget);
                UpdateActualWidgetSenseClockFreq(widget.Properties);
                UpdateActualWidgetRowSenseClockFreq(widget.Properties);
                UpdateActualWidgetTxClockFreq(widget.Properties);
            }

            // SetParams is called only when at least one widget received a default frequency.
            if (paramChanged)
                m_parameters.SetParams();

            // Used to update UI labels and property editor
            UpdateSuggestedClockFreqs();
        }
        
        //---------------------------------------------------------------------
        // UpdateDefaultSenseClockFreq
        //
        private void UpdateDefaultSenseClockFreq()
        {
            // The default comes from the current clock object, so it tracks the latest HfClk.
            m_defaultSenseClockFreq = m_clock.GetDefaultSenseClockFreq();
        }

        //---------------------------------------------------------------------
        // FixupWidgetClockFreqs
        //
        // Returns true if there was a change
        //
        public bool FixupWidgetClockFreqs(CyWidget widget)
        {
            // Only non-positive sense and row sense frequencies are replaced, and only while HfClk
            // is known; the Tx frequency is never touched here.
            bool ret = false;

            if (m_clock.IsHfClkKnown)
            {
                if (widget.Properties.SenseClockFreq <= 0)
                {
                    widget.Properties.SenseClockFreq = m_defaultSenseClockFreq;
                    ret = true;
                }

                if (widget.Properties.RowSenseClockFreq <= 0)
                {
                    widget.Properties.RowSenseClockFreq = m_defaultSenseClockFreq;
                    ret = true;
                }
            }

            return ret;
        }

        //---------------------------------------------------------------------
        // UpdateSuggestedClockFreqs
        //
        private void UpdateSuggestedClockFreqs()
        {
            // Runs all three refreshes; the sense refresh also updates the default sense
            // frequency.
            UpdateSuggestedModClockFreqs();
            UpdateSuggestedSenseClockFreqs();
            UpdateSuggestedTxClockFreqs();
        }
        
        //---------------------------------------------------------------------
        // UpdateSuggestedModClockFreqs
        //
        public void UpdateSuggestedModClockFreqs()
        {
            // Clearing first leaves only candidates from the current clock object, without
            // duplicates from earlier calls.
            m_suggestedModClockFreqs.Clear();
            foreach (double freq in m_clock.GetSuggestedModClockFreqs())
            {
                m_suggestedModClockFreqs.Add(freq);
            }
        }

        //---------------------------------------------------------------------
        // UpdateSuggestedSenseClockFreqs
        //
        public void UpdateSuggestedSenseClockFreqs()
        {
            // Needed to set refresh combo UI.
            UpdateDefaultSenseClockFreq();

            m_suggestedSenseClockFreqs.Clear();
            foreach (double freq in m_clock.GetSuggestedSenseClockFreqs())
            {
                m_suggestedSenseClockFreqs.Add(freq);
            }
        }

        //---------------------------------------------------------------------
        // UpdateSuggestedTxClockFreqs
        //
        public void UpdateSuggestedTxClockFreqs() 
        {
            // Tx candidates above the CSX modulator frequency are dropped: candidates 100, 200 and
            // 300 with CsxModClockFreq 250 leave 100 and 200.
            m_suggestedTxClockFreqs.Clear();
            foreach (double freq in m_clock.GetSuggestedTxClockFreqs())
            {
                if (freq <= m_settings.CsxModClockFreq)
                {
                    m_suggestedTxClockFreqs.Add(freq);
                }
            }
        }

        //---------------------------------------------------------------------
        // UpdateActualCsdModClockFreq
        //
        public void UpdateActualCsdModClockFreq()
        {
            double actualFreq;
            // Failure stores -1 instead of the requested value that TryGetActualModClockFreq
            // echoes back.
            if (TryGetActualModClockFreq(m_settings.CsdModClockFreq, out actualFreq))
            {
                m_actualCsdModClockFreq = actualFreq;
            }
            else
            {
                m_actualCsdModClockFreq = -1;
            }
        }
        
        //---------------------------------------------------------------------
        // UpdateActualCsdSenseClockFreq
        //
        public void UpdateActualCsdSenseClockFreq()
        {
            double actualFreq;
            // The common CSD sense frequency is converted through the sense divider and the CSD
            // chain divider.
            if (TryGetActualCsdSenseClockFreq(m_settings.CsdSenseClockFreq, out actualFreq))
            {
                m_actualCsdSenseClockFreq = actualFreq;
            }
            else
            {
                m_actualCsdSenseClockFreq = -1;
            }
        }
        
        //---------------------------------------------------------------------
        // UpdateActualCsxModClockFreq
        //
        public void UpdateActualCsxModClockFreq()
        {
            double actualFreq;
            // Same conversion as the CSD modulator, using the CSX modulator setting.
            if (TryGetActualModClockFreq(m_settings.CsxModClockFreq, out actualFreq))
            {
                m_actualCsxModClockFreq = actualFreq;
            }
            else
            {
                m_actualCsxModClockFreq = -1;
            }
        }
        
        //---------------------------------------------------------------------
        // UpdateActualCsxTxClockFreq
        //
        public void UpdateActualCsxTxClockFreq()
        {
            double actualFreq;
            // Uses the CSX chain divider, so ActualCsxModClockFreq should already be current.
            if (TryGetActualCsxTxClockFreq(m_settings.CsxTxClockFreq, out actualFreq))
            {
                m_actualCsxTxClockFreq = actualFreq;
            }
            else
            {
                m_actualCsxTxClockFreq = -1;
            }
        }

        //---------------------------------------------------------------------
        // UpdateActualWidgetProperty
        //
        public bool UpdateActualWidgetProperty(CyWidgetProperties wp, CyEPropertyId propId)
        {
            // Returns true only for the three clock properties, after refreshing the matching
            // actual value; any other property id leaves the widget untouched.
            switch (propId)
            {
                case CyEPropertyId.SenseClockFreq:
                    UpdateActualWidgetSenseClockFreq(wp);
                    return true;
                case CyEPropertyId.RowSenseClockFreq:
                    UpdateActualWidgetRowSenseClockFreq(wp);
                    return true;
                case CyEPropertyId.TxClockFreq:
                    UpdateActualWidgetTxClockFreq(wp);
                    return true;
            }

            return false;
        }

        //---------------------------------------------------------------------
        // UpdateActualWidgetSenseClockFreq
        //
        public void UpdateActualWidgetSenseClockFreq(CyWidgetProperties wp)
        {
            double actualFreq;
            // The widget's own sense frequency is used even when a common sense clock is enabled;
            // failure stores -1.
            if (m_parameters.ClockQuery.TryGetActualCsdSenseClockFreq(wp.SenseClockFreq, out actualFreq))
            {
                wp.ActualSenseClockFreq = actualFreq;
            }
            else
            {
                wp.ActualSenseClockFreq = -1;
            }
        }

        //---------------------------------------------------------------------
        // UpdateActualWidgetRowSenseClockFreq
        //
        public void UpdateActualWidgetRowSenseClockFreq(CyWidgetProperties wp)
        {
            double actualFreq;
            // Same conversion as the sense frequency, applied to the row sense setting.
            if (m_parameters.ClockQuery.TryGetActualCsdSenseClockFreq(wp.RowSenseClockFreq, out actualFreq))
            {
                wp.ActualRowSenseClockFreq = actualFreq;
            }
            else
            {
                wp.ActualRowSenseClockFreq = -1;
            }
        }

        //---------------------------------------------------------------------
        // UpdateActualWidgetTxClockFreq
        //
        public void UpdateActualWidgetTxClockFreq(CyWidgetProperties wp)
        {
            double actualFreq;
            // Failure stores -1 instead of the nominal Tx frequency.
            if (m_parameters.ClockQuery.TryGetActualCsxTxClockFreq(wp.TxClockFreq, out actualFreq))
            {
                wp.ActualTxClockFreq = actualFreq;
            }
            else
            {
                wp.ActualTxClockFreq = -1;
            }
        }

        //---------------------------------------------------------------------
        // TryGetActualModClockFreq
        //
        // Returns true if the actual mod clock freq is OK.
        // Otherwise returns false and actual set to input (for debugging).
        //
        private bool TryGetActualModClockFreq(double modClkFreq, out double actualFreq)
        {
            // Mod clock freq will be disabled when -1.
            if (modClkFreq > 0)
            {
                // The clock object maps the requested frequency to an integer divider of HfClk.
                int divider = m_clock.GetModClockDivider(modClkFreq);
                // An unknown HfClk or a divider below 1 fails and returns the request unchanged.
                if (IsHfClkKnown && divider >= 1)
                {
                    // Rounded to two decimals: HfClk 24 with divider 7 gives 3.428… and is stored
                    // as 3.43.
                    actualFreq = Math.Round(HfClk / divider, 2);
                    return true;
                }
            }

            actualFreq = modClkFreq;
            return false;
        }

        //---------------------------------------------------------------------
        // TryGetActualCsdSenseClockFreq
        //
        // Returns true if the actual clock freq is OK.
        // Returns false if the actual clock freq is unknown.
        //
        private bool TryGetActualCsdSenseClockFreq(double snsClkFreq, out double actualFreq)
        {
            if (snsClkFreq > 0)
            {
                // The sense divider is computed relative to the CSD chain divider, so both depend
                // on the cached actual CSD modulator frequency.
                int snsClkdivider = GetCsdSenseClockDivider(snsClkFreq);
                if (IsHfClkKnown && snsClkdivider >= 1)
                {
                    int chainDivider = GetCsdChainDivider();
                    // Both divisions are floating point: HfClk 48, sense divider 4 and chain
                    // divider 2 give 6.00.
                    actualFreq = Math.Round(HfClk / snsClkdivider / chainDivider, 2);
                    return true;
                }
            }

            actualFreq = snsClkFreq;
            return false;
        }

        //---------------------------------------------------------------------
        // TryGetActualCsxTxClockFreq
        //
        // Returns true if the actual tx clock freq is OK.
        // Returns false if the actual tx clock freq is unknown.
        // 
        private bool TryGetActualCsxTxClockFreq(double txClkFreq, out double actualFreq)
        {
            if (txClkFreq > 0)
            {
                // The Tx divider is computed relative to the CSX chain divider.
                int txClkdivider = GetCsxTxClockDivider(txClkFreq);
                if (IsHfClkKnown && txClkdivider >= 1)
                {
                    int chainDivider = GetCsxChainDivider();
                    // Example: HfClk 48, Tx divider 8 and chain divider 3 give 2.00 after
                    // rounding.
                    actualFreq = Math.Round(HfClk / txClkdivider / chainDivider, 2);
                    return true;
                }
            }

            actualFreq = txClkFreq;
            return false;
        }

        //---------------------------------------------------------------------
        // TryGetActualWidgetClockFreq
        //
        // Returns true if the actual widget clock freq is OK.
        // Returns false if the actual widget clock freq is unknown.
        //
        public bool TryGetActualWidgetClockFreq(CyWidget widget, out double actualFreq)
        {
            switch (widget.Mode)
            {
                case CyESensingMode.CSD:
                    // An enabled common sense clock overrides the widget's own frequency.
                    double snsClkFreq = m_settings.CsdCommonSenseClockEnable ? m_settings.CsdSenseClockFreq : widget.Properties.SenseClockFreq;
                    if (TryGetActualCsdSenseClockFreq(snsClkFreq, out actualFreq))
                    {
                        return true;
                    }
                    // On failure the caller gets the nominal frequency that was selected.
                    actualFreq = snsClkFreq;
                    return false;
                case CyESensingMode.CSX:
                    // An enabled common Tx clock overrides the widget's own Tx frequency.
                    double txClkFreq = m_settings.CsxCommonTxClockEnable ? m_settings.CsxTxClockFreq : widget.Properties.TxClockFreq;
                    if (TryGetActualCsxTxClockFreq(txClkFreq, out actualFreq))
                    {
                        return true;
                    }
                    actualFreq = txClkFreq;
                    return false;
                default:
                    // Any sensing mode other than CSD or CSX throws.
                    throw new ArgumentException("mode");
            }
        }

        //---------------------------------------------------------------------
        // TryGetActualWidgetRowClockFreq
        //
        // Returns true if the actual widget row clock freq is OK.
        // Returns false if the actual widget row clock freq is unknown.
        // 
        public bool TryGetActualWidgetRowClockFreq(CyWidget widget, out double actualFreq)
        {
            switch (widget.Mode)
            {
                case CyESensingMode.CSD:
                    // Same selection as for the sense clock, but with the widget's row sense
                    // frequency.
                    double snsClkFreq = m_settings.CsdCommonSenseClockEnable ? m_settings.CsdSenseClockFreq : widget.Properties.RowSenseClockFreq;
                    if (TryGetActualCsdSenseClockFreq(snsClkFreq, out actualFreq))
                    {
                        return true;
                    }
                    actualFreq = snsClkFreq;
                    return false;
                case CyESensingMode.CSX:
                    // CSX widgets have no row clock here, so the result is always false with -1.
                    actualFreq = -1;
                    return false;
                default:
                    throw new ArgumentException("mode");
            }
        }

        //-----------------------------------------------------------------------
        // GetCsdModClockDivider
        //
        public int GetCsdModClockDivider()
        {
            // Uses the cached actual frequency, not the nominal setting, so a cached -1 is what
            // the clock object receives.
            return m_clock.GetModClockDivider(ActualCsdModClockFreq);
        }

        //-----------------------------------------------------------------------
        // GetCsxModClockDivider
        //
        public int GetCsxModClockDivider()
        {
            return m_clock.GetModClockDivider(ActualCsxModClockFreq);
        }

        //-----------------------------------------------------------------------
        // GetCsdChainDivider
        // 
        // Divider between the Ilo and the Modulator rate clocks.
        //
        // -1 means N/A
        public int GetCsdChainDivider()
        {
            // Like the divider getters, this reads the cached actual modulator frequency, so it is
            // only current after UpdateActualCsdModClockFreq.
            return m_clock.GetModClockChainDivider(ActualCsdModClockFreq);
        }

        //-----------------------------------------------------------------------
        // GetCsxChainDivider
        // 
        // Divider between the Ilo and the Modulator rate clocks.
        //
        // -1 means N/A
        public int GetCsxChainDivider()
        {
            return m_clock.GetModClockChainDivider(ActualCsxModClockFreq);
        }

        //-----------------------------------------------------------------------
        // GetCsdSenseClockDivider
        // 
        // -1 means N/A
        private int GetCsdSenseClockDivider(double snsClkFreq)
        {
            // The chain divider is looked up on each call, so the result follows the latest cached
            // modulator frequency.
            int chainDivider = GetCsdChainDivider();
            return m_clock.GetSenseClockDivider(snsClkFreq, chainDivider);
        }

        //-----------------------------------------------------------------------
        // GetCsdSenseClockDivider
        // 
        // -1 means N/A
        public int GetCsdSenseClockDivider()
        {
            // Uses the common CSD sense frequency from settings.
            return GetCsdSenseClockDivider(m_settings.CsdSenseClockFreq);
        }
 
        //-----------------------------------------------------------------------
        // GetCsxTxClockDivider
        // 
        // -1 means N/A
        private int GetCsxTxClockDivider(double txFreq)
        {
            // The chain divider is looked up on each call, following the latest cached CSX
            // modulator frequency.
            int chainDivider = GetCsxChainDivider();
            return m_clock.GetTxClockDivider(txFreq, chainDivider);
        }

        //-----------------------------------------------------------------------
        // GetCsxTxClockDivider
        // 
        // -1 means N/A
        public int GetCsxTxClockDivider()
        {
            // Uses the common CSX Tx frequency from settings.
            return GetCsxTxClockDivider(m_settings.CsxTxClockFreq);
        }

        //-------------------------------------------------------------------------
        // GetWidgetClockDivider
        //
        // Used for displaying widget clock divider in UI
        //
        public int GetWidgetClockDivider(CyWidget widget)
        {
            switch (widget.Mode)
            {
                case CyESensingMode.CSD:
                    double snsClkFreq = m_settings.CsdCommonSenseClockEnable ? m_settings.CsdSenseClockFreq : widget.Properties.SenseClockFreq;
                    // Frequency selection matches TryGetActualWidgetClockFreq, so the displayed
                    // divider and the actual frequency agree.
                    return m_clock.GetSenseClockDivider(snsClkFreq, GetCsdChainDivider());
                case CyESensingMode.CSX:
                    double txClkFreq = m_settings.CsxCommonTxClockEnable ? m_settings.CsxTxClockFreq : widget.Properties.TxClockFreq;
                    return m_clock.GetTxClockDivider(txClkFreq, GetCsxChainDivider());
                default:
                    throw new ArgumentException("mode");
            }
        }

        //-------------------------------------------------------------------------
        // GetWidgetRowClockDivider
        //
        // Used for displaying widget clock divider in UI
        //
        public int GetWidgetRowClockDivider(CyWidget widget)
        {
            switch (widget.Mode)
            {
                case CyESensingMode.CSD:
                    double snsClkFreq = m_settings.CsdCommonSenseClockEnable ? m_settings.CsdSenseClockFreq : widget.Properties.RowSenseClockFreq;
                    return m_clock.GetSenseClockDivider(snsClkFreq, GetCsdChainDivider());
                case CyESensingMode.CSX:
                    // A CSX widget's row divider is its Tx divider.
                    return GetWidgetClockDivider(widget);
                default:
                    throw new ArgumentException("mode");
            }
        }

        //-------------------------------------------------------------------------
        // SetWidgetClockDivider
        //
        // Sets sense clock freq based on the clock divider.
        //
        public void SetWidgetClockDivider(CyWidget widget, uint divider)
        {
            // Requests are ignored while HfClk is unknown, and a divider of 0 is rejected below.
            if (!m_clock.IsHfClkKnown)
                return;

            if (divider < 1)
                return;

            int oldDivider = GetWidgetClockDivider(widget);
            // The int and uint are compared as long, so an old divider of -1 never matches and the
            // frequency gets rewritten.
            if (oldDivider == divider)
                return;

            // With a common clock enabled nothing is written. Otherwise the frequency is HfClk /
            // divider / chain divider: HfClk 48, divider 3 and chain 2 give 8.00.
            if (widget.IsCsd && !m_settings.CsdCommonSenseClockEnable)
            {
                widget.Properties.SenseClockFreq = Math.Round(m_clock.HfClk / divider / GetCsdChainDivider(), 2);
            }
            else if (widget.IsCsx && !m_settings.CsxCommonTxClockEnable)
            {
                // Same formula for a CSX widget's Tx frequency, using the CSX chain divider.
                widget.Properties.TxClockFreq = Math.Round(m_clock.HfClk / divider / GetCsxChainDivider(), 2);
            }
        }

        //-------------------------------------------------------------------------
        // SetWidgetRowClockDivider
        //
        // Sets sense clock freq based on the clock divider.
        //
        public void SetWidgetRowClockDivider(CyWidget widget, uint divider)
        {
            if (!m_clock.IsHfClkKnown)
                return;

            if (divider < 1)
                return;

            // For CSX widgets this compares against the Tx divider, but no CSX value is written
            // below.
            int oldDivider = GetWidgetRowClockDivider(widget);
            if (oldDivider == divider)
                return;

            if (widget.IsCsd && !m_settings.CsdCommonSenseClockEnable)
            {
                // Only a CSD widget's row frequency is set; CSX widgets are left unchanged.
                widget.Properties.RowSenseClockFreq = Math.Round(m_clock.HfClk / divider / GetCsdChainDivider(), 2);
            }
        }

        //-------------------------------------------------------------------------
        // CheckValidCsdModClockFreq
        //
        public CyCustErr CheckValidCsdModClockFreq(double modClkFreq)
        {
            // An unknown HfClk also passes; otherwise the value is range-checked against the tool
            // query's modulator limits.
            if (!m_clock.IsHfClkKnown || modClkFreq < 0)          // -1 means disabled, so always OK
                return CyCustErr.OK;

            return CyClockUtils.CheckValidFreq(modClkFreq, ResourceGen.ModClockFreq,
                m_toolQuery.MinModClockFreq, m_toolQuery.MaxModClockFreq);
        }

        //-------------------------------------------------------------------------
        // CheckValidCsxModClockFreq
        //
        public CyCustErr CheckValidCsxModClockFreq(double modClkFreq)
        {
            if (!m_clock.IsHfClkKnown || modClkFreq < 0)          // -1 means always OK
                return CyCustErr.Ok;

            return CyClockUtils.CheckValidFreq(modClkFreq, ResourceGen.ModClockFreq,
                m_toolQuery.MinModClockFreq, m_toolQuery.MaxModClockFreq);
        }

        //-------------------------------------------------------------------------
        // CheckValidCsdSenseClockFreq
        //
        public CyCustErr CheckValidCsdSenseClockFreq(double snsClkFreq)
        {
            // A known HfClk and a non-negative value are range-checked against the tool query's
            // sense clock limits.
            if (!m_clock.IsHfClkKnown || snsClkFreq < 0)          // -1 means always OK
                return CyCustErr.Ok;

            return CyClockUtils.CheckValidFreq(snsClkFreq, ResourceGen.SenseClockFreq,
                m_toolQuery.MinSenseClockFreq, m_toolQuery.MaxSenseClockFreq);
        }

        //-------------------------------------------------------------------------
        // CheckValidCsxTxClockFreq
        //
        public CyCustErr CheckValidCsxTxClockFreq(double txClkFreq)
        {
            if (!m_clock.IsHfClkKnown || txClkFreq < 0)          // -1 means always OK
                return CyCustErr.Ok;

            // Tx may not exceed the CSX modulator frequency by more than the tolerance: with
            // modulator 300, 300.000005 passes and 300.1 fails. The check is skipped when the
            // modulator frequency is not positive.
            if (m_settings.CsxModClockFreq > 0 &&
                txClkFreq > m_settings.CsxModClockFreq + FREQ_TOLERANCE)
                return new NorleNo.Extensions.Common.CyCustErr(ResourceGen.CsxTxClockLimitation);

            double actualTxFreq;
            // With multi-frequency scan, the Tx frequency's actual value must match the actual
            // value of the fixed multi-scan frequency. The error message shows the nominal
            // multi-scan value.
            if (m_settings.MultiFreqScanEnable && TryGetActualCsxTxClockFreq(txClkFreq, out actualTxFreq))
            {
                double multiScanTxClkFreq = GetActualMultiScanCsxTxClockFreq();
                if (Math.Abs(actualTxFreq - multiScanTxClkFreq) >= FREQ_TOLERANCE)
                {
                    double nominalMultiScanTxClkFreq = GetMultiScanCsxTxClockFreq();
                    return new NorleNo.Extensions.Common.CyCustErr(ResourceGen.TxClockMultiScanFreqFmt,
                        CyClockUtils.FormatClockFrequency(nominalMultiScanTxClkFreq));
                }
            }
            
            // The range check runs only after the modulator and multi-scan rules have passed.
            return CyClockUtils.CheckValidFreq(txClkFreq, ResourceGen.TxClockFreq, 
                m_toolQuery.MinTxClockFreq, m_toolQuery.MaxTxClockFreq);
        }

        //-------------------------------------------------------------------------
        // GetMultiScanCsxTxClockFreq
        //
        // This frequency is used to tune the clock divider for multiple frequency scan support.
        // Value is specified in the CapSense Datasheet.
        //
        public double GetMultiScanCsxTxClockFreq()
        {
            // The value depends only on whether the device reports IsCsdV2.
            return m_toolQuery.IsCsdV2 ? 1000 : 300;
        }

        //-------------------------------------------------------------------------
        // GetActualMultiScanCsxTxClockFreq
        //
        public double GetActualMultiScanCsxTxClockFreq()
        {
            double multiScanClkFreq = GetMultiScanCsxTxClockFreq();
            double actualMultiScanTxClkFreq;
            // Falls back to the nominal value when no actual frequency can be computed, such as
            // while HfClk is unknown.
            if (TryGetActualCsxTxClockFreq(multiScanClkFreq, out actualMultiScanTxClkFreq))
            {
                return actualMultiScanTxClkFreq;
            }
            return multiScanClkFreq;
        }

        //-------------------------------------------------------------------------
        // IsSupportedCsdSenseClockSource
        //
        // Returns true if this sense clock source is supported. Note this may
        // be different from IsValid because not all range supported protoypes support
        // an analog/spread spectrum source in CSD mode.
        //
        public bool IsSupportedCsdSenseClockSource(CyEClockSource clockSource)
        {
            // Direct and PRS sources are always accepted. SSC groups depend on the device flags:
            // Ssc2–Ssc5 require the IsCsdV2SSC6to10 flag to be off, Ssc6, Ssc7, Ssc9 and Ssc10
            // require it on. Any other value throws.
            switch (clockSource)
            {
                case CyEClockSource.Direct:
                case CyEClockSource.PrsAuto:
                case CyEClockSource.Prs8:
                case CyEClockSource.Prs12:
                    return true;
                case CyEClockSource.Ssc2:
                case CyEClockSource.Ssc3:
                case CyEClockSource.Ssc4:
                case CyEClockSource.Ssc5:
                    return m_toolQuery.IsCsdV2 && !m_toolQuery.IsCsdV2SSC6to10;
                case CyEClockSource.Ssc6:
                case CyEClockSource.Ssc7:
                case CyEClockSource.Ssc9:
                case CyEClockSource.Ssc10:
                    return m_toolQuery.IsCsdV2 && m_toolQuery.IsCsdV2SSC6to10;
                default:
                    throw new ArgumentException("clockSource");
            }
        }

        //-------------------------------------------------------------------------
        // IsSupportedSmartSenseClockSource
        //
        public bool IsSupportedSmartSenseClockSource(CyEClockSource clockSource)
        {
            // SmartSense accepts only the direct and PRS sources; every other value, SSC included,
            // returns false without throwing.
            switch (clockSource)
            {
                case CyEClockSource.Direct:
                case CyEClockSource.PrsAuto:
                case CyEClockSource.Prs8:
                case CyEClockSource.Prs12:
                    return true;
                default:
                    return false;
            }
        }

        //-------------------------------------------------------------------------
        // CheckValidCsdSenseClockSource
        //
        public CyCustErr CheckValidCsdSenseClockSource()
        {
            // The general source check comes first, so an unsupported source reports that error
            // instead of the SmartSense one.
            if (!IsSupportedCsdSenseClockSource(m_settings.CsdSenseClockSource))
            {
                return new CyCustErr(ResourceGen.CsdSenseClockSourceInvalid);
            }
            // The SmartSense restriction applies only on IsCsdV2 devices with SmartSense enabled.
            if (m_toolQuery.IsCsdV2 && m_settings.IsSmartSenseEnabled && !IsSupportedSmartSenseClockSource(m_settings.CsdSenseClockSource))
            {
                return new CyCustErr(ResourceGen.SmartSenseSscClockSourceErr);
            }

            return CyCustErr.Ok;
        }

        //-------------------------------------------------------------------------
        // HasCsxTxClockSource
        //
        public bool HasCsxTxClockSource()
        {
            // Only IsCsdV2 devices have a selectable Tx clock source.
            return m_toolQuery.IsCsdV2;
        }
        
        //-------------------------------------------------------------------------
        // IsSupportedCsxTxClockSource
        //
        public bool IsSupportedCsxTxClockSource(CyEClockSource clockSource)
        {
            // Without a Tx source every value returns false, including values that would otherwise
            // throw below.
            if (!HasCsxTxClockSource())
                return false;

            switch (clockSource)
            {
                case CyEClockSource.Direct:
                case CyEClockSource.PrsAuto:
                    return true;
                // Fixed-length PRS sources are never accepted for Tx, unlike for the CSD sense
                // clock.
                case CyEClockSource.Prs8:
                case CyEClockSource.Prs12:
                    return false;
                case CyEClockSource.Ssc2:
                case CyEClockSource.Ssc3:
                case CyEClockSource.Ssc4:
                case CyEClockSource.Ssc5:
                    return m_toolQuery.IsCsdV2 && !m_toolQuery.IsCsdV2SSC6to10;
                case CyEClockSource.Ssc6:
                case CyEClockSource.Ssc7:
                case CyEClockSource.Ssc9:
                case CyEClockSource.Ssc10:
                    return m_toolQuery.IsCsdV2 && m_toolQuery.IsCsdV2SSC6to10;
                default:
                    throw new ArgumentException("clockSource");
            }
        }

        //-------------------------------------------------------------------------
        // CheckValidCsxTxClockSource
        //
        public CyCustErr CheckValidCsxTxClockSource()
        {
            // Devices without a Tx clock source always pass this check.
            if (HasCsxTxClockSource() && !IsSupportedCsxTxClockSource(m_settings.CsxTxClockSource))
            {
                return new CyCustErr(ResourceGen.CsxTxClockSourceInvalid);
            }
            return CyCustErr.Ok;
        }

        //-------------------------------------------------------------------------
        // GetClockDRCs
        //
        // DRC errors include inconsistent, incomplete and invalid constraints.
        //
        public IEnumerable<CyDRCInfo_v1> GetClockDRCs()
        {
            // This is a lazy iterator, so the checks run during enumeration and see the settings
            // as they are at that moment.
            CyCustErr err;

            // Check CSD modulator clock freq
            if (m_settings.HasCsdWidgets)
            {
                // Each failing check yields a separate error prefixed with the CSD settings label;
                // all checks run even after an earlier failure.
                err = CheckValidCsdModClockFreq(m_settings.CsdModClockFreq);
                if (err.IsNotOk)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                        string.Format("{0}: {1}", ResourceGen.CsdSettings, err.Message));
                }
                err = CheckValidCsdSenseClockSource();
                if (err.IsNotOk)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                        string.Format("{0}: {1}", ResourceGen.CsdSettings, err.Message));
                }
                // The common sense frequency is checked only when it is in use; per-widget
                // frequencies are covered by GetWidgetClockDRCs.
                if (m_settings.CsdCommonSenseClockEnable)
                {
                    err = CheckValidCsdSenseClockFreq(m_settings.CsdSenseClockFreq);
                    if (err.IsNotOk)
                    {
                        yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                            string.Format("{0}: {1}", ResourceGen.CsdSettings, err.Message));
                    }
                }
            }

            // Check CSX modulator clock freq
            if (m_settings.HasCsxWidgets)
            {
                err = CheckValidCsxModClockFreq(m_settings.CsxModClockFreq);
                if (err.IsNotOk)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                        string.Format("{0}: {1}", ResourceGen.CsxSettings, err.Message));
                }
                err = CheckValidCsxTxClockSource();
                if (err.IsNotOk)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                        string.Format("{0}: {1}", ResourceGen.CsxSettings, err.Message));
                }

                // The common Tx frequency is checked only when enabled; otherwise each CSX
                // widget's own value is checked per widget.
                if (m_settings.CsxCommonTxClockEnable)
                {
                    err = CheckValidCsxTxClockFreq(m_settings.CsxTxClockFreq);
                    if (err.IsNotOk)
                    {
                        yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                        string.Format("{0}: {1}", ResourceGen.CsxSettings, err.Message));
                    }
                }
            }

            // Check clock for each widget
            foreach (var widget in m_parameters.Widgets)
            {
                // Widget errors follow the global ones, in widget order.
                foreach (var drcErr in GetWidgetClockDRCs(widget))
                {
                    yield return drcErr;
                }
            }
        }

        //-------------------------------------------------------------------------
        // GetWidgetClockDRCs
        //
        // Gets DRC errors from clock parameter property values for the given widget.
        //
        private IEnumerable<CyDRCInfo_v1> GetWidgetClockDRCs(CyWidget widget)
        {
            CyDRCInfo_v1 drcErr;

            // Per-widget sense clocks are disabled when Common CSD Sense Clock option is checked.
            // Per-widget sense clocks are disabled when SmartSense is enabled.
            if (widget.IsCsd && !m_settings.IsSmartSenseEnabled && !m_settings.CsdCommonSenseClockEnable)
            {
                // Non-positive frequencies are skipped and produce no error here.
                if (widget.Properties.SenseClockFreq > 0)
                {
                    drcErr = GetDrcErrorForWidgetProperty(widget.Properties, CyEPropertyId.SenseClockFreq);
                    if (drcErr != null)
                        yield return drcErr;
                }

                // The row sense frequency is checked only for 2D widgets.
                if (widget.Is2D && widget.Properties.RowSenseClockFreq > 0)
                {
                    drcErr = GetDrcErrorForWidgetProperty(widget.Properties, CyEPropertyId.RowSenseClockFreq);
                    if (drcErr != null)
                        yield return drcErr;
                }
            }

            // Per-widget tx clocks are disabled when Common Tx Clock option is checked.
            if (widget.IsCsx && !m_settings.CsxCommonTxClockEnable && widget.Properties.TxClockFreq > 0)
            {
                drcErr = GetDrcErrorForWidgetProperty(widget.Properties, CyEPropertyId.TxClockFreq);
                if (drcErr != null)
                    yield return drcErr;
            }
        }

        //-------------------------------------------------------------------------
        // GetDrcErrorForWidgetProperty
        //
        private static CyDRCInfo_v1 GetDrcErrorForWidgetProperty(CyWidgetProperties props, CyEPropertyId propId)
        {
            // The error comes from the widget properties' own validation; an OK result yields
            // null, which callers skip.
            CyCustErr err = props.GetError(propId);
            if (err.IsNotOk)
            {
                string msg = string.Format(ResourceGen.WidgetParamDrcFmt,
                    props.Widget.Name, props.GetPropertyDisplayName(propId), err.Message);
                return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, msg);
            }
            return null;
        }

    }

}  // namespace CapSense_P4_v3_0
