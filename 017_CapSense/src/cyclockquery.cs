/*
 * Works out which clock frequencies and dividers the CapSense settings can actually reach from the
 * high-frequency clock (HfClk). It fills unset requests, meaning values of zero or below, with
 * defaults, builds lists of suggested frequencies, and checks clock sources and frequencies to
 * produce errors, warnings and design-rule (DRC) entries. A CyClock is rebuilt from the tool query
 * each time the design updates, and most calculations go through it. A mod clock's actual value is
 * HfClk divided by a divider; sense and tx actual values are also divided by a chain divider that
 * comes from the actual mod clock. For that reason UpdateClockParams settles the mod clocks first,
 * then the sense and tx clocks, then each widget's values, then the suggestion lists. Any value
 * that cannot be reached is cached as -1.0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;

namespace CapSense
{
    /// <summary>
    /// Keeps the computed values in private fields declared at the end of the class. The Suggested*
    /// properties, except the ISX mod one, return the same list objects that the Update methods
    /// clear and refill in place, so a caller holding one of those lists sees its contents change.
    /// </summary>
    public class CyClockQuery
    {
        private readonly CyParameters m_parameters;
        /// <summary>
        /// Replaced when parameters are imported. Every fixup and check reads and writes through
        /// this reference, so it has to point at the Settings the parameters currently hold.
        /// </summary>
        private CySettings m_settings;
        /// <summary>
        /// Set only in the DesignUpdated handler, so it stays null until that event fires.
        /// UpdateClockParams and the validity checks depend on it. Some methods read
        /// m_parameters.ToolQuery directly instead of this field.
        /// </summary>
        private CyToolQuery m_toolQuery;

        public CyClockQuery(CyParameters parameters)
        {
            m_parameters = parameters;
            m_settings = parameters.Settings;

            // Reads Settings again after an import, so later fixups write into whatever Settings
            // object the parameters now hold rather than the one cached when this object was
            // built.
            m_parameters.ParamsImported += delegate
            {
                m_settings = m_parameters.Settings;
            };

            // The tool query must be refreshed before UpdateClock, because UpdateClock builds the
            // new CyClock from m_toolQuery. This handler is also the only place m_clock gets
            // assigned, so every member that uses m_clock needs this event to have fired at least
            // once.
            m_parameters.DesignUpdated += delegate
            {
                m_toolQuery = m_parameters.ToolQuery;
                UpdateClock();
            };
        }

        #region Public Clock Params

        public double HfClk
        {
            get { return m_clock.HfClk; }
        }

        public bool IsHfClkKnown
        {
            get { return m_clock.IsHfClkKnown; }
        }

        public double DefaultSenseClockFreq
        {
            get { return m_defaultSenseClockFreq; }
                
        }

        public List<double> SuggestedModClockFreqs
        {
            get { return m_suggestedModClockFreqs; }
        }

        public List<double> SuggestedIsxModClockFreqs
        {
            // Builds a new filtered list on each call, keeping only entries of at least 24000.
            // Unlike the other Suggested properties, changing the returned list does not touch the
            // cached one.
            get { return m_suggestedModClockFreqs.FindAll(delegate(double x) { return x >= 24000.0; }); }
        }

        public List<double> SuggestedSenseClockFreqs
        {
            get { return m_suggestedSenseClockFreqs; }
        }

        public List<double> SuggestedCsxTxClockFreqs
        {
            get { return m_suggestedCsxTxClockFreqs; }
        }

        public List<double> SuggestedIsxTxClockFreqs
        {
            get { return m_suggestedIsxTxClockFreqs; }
        }

        public double ActualCsdModClockFreq
        {
            get { return m_actualCsdModClockFreq; }
        }

        public double ActualCsdSenseClockFreq
        {
            get { return m_actualCsdSenseClockFreq; }
        }

        public double ActualCsdSenseClockAvgFreq
        {
            // Half of the cached CSD sense clock, computed the same way as a widget's
            // ActualAvgPrsSenseClockFreq. For example, 6000 gives 3000. When the sense clock is
            // unreachable, the -1.0 sentinel comes out here as -0.5.
            get { return (m_actualCsdSenseClockFreq / 2); }
        }

        public double ActualCsxModClockFreq
        {
            get { return m_actualCsxModClockFreq; }
        }

        public double ActualCsxTxClockFreq
        {
            get { return m_actualCsxTxClockFreq; }
        }

        public double ActualIsxModClockFreq
        {
            get { return m_actualIsxModClockFreq; }
        }
        
        #endregion

        /// <summary>
        /// Updates HF clock, and notifies if HF changes.
        /// </summary>
        private void UpdateClock()
        {
            // Starts from -1.0 when there is no previous clock, so the first clock with a
            // non-negative HfClk (including 0, since |−1 − 0| = 1) is counted as a change and
            // triggers a notification.
            double origHfClk = (m_clock != null) ? m_clock.HfClk : -1.0;

            // Replaces the clock object whole on every design update, so nothing from the previous
            // CyClock carries over.
            m_clock = new CyClock(m_toolQuery);

            double newHfClk = m_clock.HfClk;

            // HF clock change triggers editor form update
            if ((newHfClk >= 0) && (Math.Abs(origHfClk - newHfClk) > 1e-5))
                m_parameters.OnClockUpdated();
        }

        /// <summary>
        /// Updates clock params with fixups and actual values.
        /// </summary>
        public void UpdateClockParams()
        {
            // try defaults if HF known
            if (m_clock.IsHfClkKnown)
            {
                // mod
                if (m_settings.CsdModClockFreq <= 0)
                    m_settings.CsdModClockFreq = m_toolQuery.MaxModClockFreq;
                // This code runs only when HfClk is known; otherwise the whole method leaves
                // settings and cached actual values untouched. An unset mod request becomes the
                // tool's maximum, and the reachable value is computed before the tool query is
                // told about it, so the query gets the achieved frequency together with the sense
                // clock source.
                UpdateActualCsdModClockFreq();

                // configure query object with actual mod clock
                m_toolQuery.SetCsdClockParams(m_actualCsdModClockFreq, m_settings.CsdSenseClockSource);

                // mod
                if (m_settings.CsxModClockFreq <= 0)
                    m_settings.CsxModClockFreq = m_toolQuery.MaxModClockFreq;
                // Follows the same pattern as the CSD mod clock, so the CSX chain divider used
                // later for the tx clocks rests on the reachable CSX mod frequency.
                UpdateActualCsxModClockFreq();

                // configure query object with actual mod clock
                m_toolQuery.SetCsxClockParams(m_actualCsxModClockFreq, m_settings.CsxTxClockSource);

                // isx mod
                if (m_settings.IsxModClockFreq <= 0)
                    m_settings.IsxModClockFreq = m_toolQuery.MaxModClockFreq;
                // Writes the fixed-up ISX mod request back into settings, so the filter for
                // suggested ISX tx frequencies later compares against a positive value.
                UpdateActualIsxModClockFreq();

                // configure query object with actual mod clock
                m_toolQuery.SetIsxClockParams(m_settings.IsxModClockFreq);

                // Must run before the next line. It stores SelfTestSnsCapModClkActualDivider, and
                // the self-test sense clock calculation reads that divider to chain through the
                // mod clock.
                UpdateActualSelfTestSnsCapModClockFreq();
                // Works out the self-test sense clock divider and text from the mod divider just
                // stored.
                UpdateActualSelfTestSnsCapSnsClockFreq();

                // update defaults
                UpdateDefaultSenseClockFreq();

                // sense
                if (m_settings.CsdSenseClockFreq <= 0.0)
                    m_settings.CsdSenseClockFreq = m_defaultSenseClockFreq;
                // Runs after UpdateDefaultSenseClockFreq, so an unset common CSD sense clock takes
                // the fresh default and not the -1.0 the field starts with.
                UpdateActualCsdSenseClockFreq();

                // tx
                UpdateActualCsxTxClockFreq();

                // update using actual in widgets if changed
                bool bWriteData = false;
                // ORs together the fixup results so that one write covers every widget changed.
                // Each widget is fixed up before its actual values are recomputed, so those values
                // are derived from the filled-in requests.
                foreach (CyWidget wd in m_parameters.Widgets)
                {
                    // Returns true only when a sense or row sense value of zero or below was
                    // replaced.
                    bWriteData |= FixupWidgetClockFreqs(wd);
                    UpdateAllActualClockFreq(wd);
                }
                // Writes widget data at most once per pass, and only when at least one widget was
                // given a default.
                if (bWriteData) // write fixup data
                    m_parameters.SetWidgetDataXml();

                // suggested could now be different due to mod change
                UpdateSuggestedClockFreqs();
            }
        }

        /// <summary>
        /// Refreshes every actual clock value stored on one widget: sense, row sense, CSX tx and
        /// ISX tx. For ISX widgets that have a sensor list, it also refreshes each sensor's Lx
        /// clock.
        /// </summary>
        public void UpdateAllActualClockFreq(CyWidget widget)
        {
            UpdateActualWidgetSenseClockFreq(widget.Properties);
            UpdateActualWidgetRowSenseClockFreq(widget.Properties);
            UpdateActualWidgetCsxTxClockFreq(widget.Properties);
            UpdateActualWidgetIsxTxClockFreq(widget.Properties);

            // Only ISX widgets carry per-sensor Lx clocks. Each sensor's properties are cast to
            // CyIsxSensorProperties before the update.
            if (widget.Mode == CyESensingMode.ISX && widget.Sensors != null)
                foreach (CyIsxSensor isx in widget.Sensors)
                    UpdateActualSensorIsxLxClockFreq(isx.Properties as CyIsxSensorProperties);
        }

        #region Update Sense Clocks

        private void UpdateDefaultSenseClockFreq()
        {
            // Caches the default sense clock from the current CyClock. This value fills unset
            // common and per-widget sense clocks.
            m_defaultSenseClockFreq = m_clock.GetDefaultSenseClockFreq();
        }

        /// <summary>
        /// Replaces any sense or row sense request of zero or below with the cached default and
        /// reports whether anything changed. It does nothing while HfClk is unknown, so unset
        /// values stay unset until the clock can be resolved.
        /// </summary>
        public bool FixupWidgetClockFreqs(CyWidget widget)
        {
            bool bUpdated = false;

            // try fixup defaults if HF is known
            if (m_clock.IsHfClkKnown)
            {
                if (widget.Properties.SenseClockFreq <= 0.0)
                {
                    widget.Properties.SenseClockFreq = m_defaultSenseClockFreq;
                    bUpdated = true;
                }

                if (widget.Properties.RowSenseClockFreq <= 0.0)
                {
                    widget.Properties.RowSenseClockFreq = m_defaultSenseClockFreq;
                    bUpdated = true;
                }
            }

            return bUpdated;
        }

        #endregion

        /// <summary>
        /// Rebuilds all four suggestion lists. The tx lists are filtered against the mod clock
        /// settings, so this runs after the mod clocks are fixed up.
        /// </summary>
        private void UpdateSuggestedClockFreqs()
        {
            UpdateSuggestedModClockFreqs();
            UpdateSuggestedSenseClockFreqs();
            UpdateSuggestedCsxTxClockFreqs();
            UpdateSuggestedIsxTxClockFreqs();
        }

        public void UpdateSuggestedModClockFreqs()
        {
            // Clears and refills the existing list instead of making a new one, so references
            // handed out by SuggestedModClockFreqs stay valid and show the new contents.
            m_suggestedModClockFreqs.Clear();

            // use mod clock dividers and HfClk to determine valid list
            List<double> dFreqList = new List<double>(m_clock.GetSuggestedModClockFreqs());

            foreach (double f in dFreqList)
                m_suggestedModClockFreqs.Add(f);
        }

        public void UpdateSuggestedSenseClockFreqs()
        {
            // Refreshes the default sense clock first, so the default and the suggestion list
            // always come from the same CyClock.
            UpdateDefaultSenseClockFreq();

            m_suggestedSenseClockFreqs.Clear();

            // use dividers and HfClk to determine valid list
            List<double> dFreqList = new List<double>(m_clock.GetSuggestedSenseClockFreqs());

            foreach (double f in dFreqList)
                m_suggestedSenseClockFreqs.Add(f);
        }

        public void UpdateSuggestedCsxTxClockFreqs()
        {
            // Keeps only candidates at or below the CSX mod clock request, compared exactly with
            // no tolerance. For example, with a mod request of 6000 and candidates 3000, 6000 and
            // 12000, only 3000 and 6000 are kept.
            m_suggestedCsxTxClockFreqs.Clear();

            // use dividers and HfClk to determine valid list
            List<double> dFreqList = new List<double>(m_clock.GetSuggestedCsxTxClockFreqs());

            // limit freqs to mod clock
            foreach (double f in dFreqList)
                if (f <= m_settings.CsxModClockFreq)
                    m_suggestedCsxTxClockFreqs.Add(f);
        }

        public void UpdateSuggestedIsxTxClockFreqs()
        {
            // Applies the same mod clock limit as the CSX list, but against the ISX mod request
            // and the ISX candidate list.
            m_suggestedIsxTxClockFreqs.Clear();

            // use dividers and HfClk to determine valid list
            List<double> dFreqList = new List<double>(m_clock.GetSuggestedIsxTxClockFreqs());

            // limit freqs to mod clock
            foreach (double f in dFreqList)
                if (f <= m_settings.IsxModClockFreq)
                    m_suggestedIsxTxClockFreqs.Add(f);
        }

        #region Update Actual Clocks

        /// <summary>
        /// Caches the reachable CSD mod frequency. When the request is unset or HfClk is unknown,
        /// it caches -1.0 instead of the value echoed back by the Try method.
        /// </summary>
        public void UpdateActualCsdModClockFreq()
        {
            double actualFreq;

            if (TryGetActualModClockFreq(m_settings.CsdModClockFreq, out actualFreq))
                 m_actualCsdModClockFreq = actualFreq;
            else
                m_actualCsdModClockFreq = -1.0;
        }

        public void UpdateActualSelfTestSnsCapModClockFreq()
        {
            // Stores the reachable self-test mod frequency as text, "N/A" when it cannot be
            // computed. It writes the chosen divider straight into the settings field through the
            // out argument, and the self-test sense clock calculation reads that divider.
            m_settings.SelfTestSnsCapModClkActual = Convert2String(
                GetActualModClockFreq(
                    m_settings.SelfTestSnsCapModClk, 
                    out m_settings.SelfTestSnsCapModClkActualDivider));
        }

        /// <summary>
        /// Picks a power-of-two divider for the self-test sense clock and puts the resulting
        /// frequency in kHz in the out value. Example with a chain divider of 1 and HfClk 48000: a
        /// request of 375000 Hz becomes a 375 kHz target. If the helper returns 64, 48000/64 = 750,
        /// which is above the cap of max(90, 375) = 375, so the divider is doubled to 128 and the
        /// frequency becomes 375.
        /// </summary>
        public int GetTestSenseClockSnsCapDivider(int tstModClkDiv, out double snsClkFreq)
        {
            double dHfClk = m_parameters.ToolQuery.HfClkFreq;

            // sense clock minimum, in kHz
            double snsClkFreqMin = 45.0; // 45 kHz

            // sense frequency (Hz) -> convert to kHz in double precision
            int snsClkFreqInt = m_settings.SelfTestSnsCapSnsClk;
            // A setting of zero or below falls back to a device-specific default request, chosen
            // by IsCsdV2.
            if (snsClkFreqInt <= 0)
                snsClkFreqInt = m_parameters.ToolQuery.IsCsdV2 ? 375000 : 1500000;

            // Converts the request from Hz to kHz in floating point and raises it to the 45 kHz
            // floor, so a request of 20000 Hz is treated as 45 kHz.
            double snsClkFreqUser = (double)snsClkFreqInt / 1000;
            if (snsClkFreqUser < snsClkFreqMin)
                snsClkFreqUser = snsClkFreqMin;

            // uninitialized/not available
            if (dHfClk <= 0.0)
            {
                // HF clock unknown: use fallback frequency
                snsClkFreq = GetTestSnsClkFallbackFreq();
                // With no HfClk there is nothing to divide, so the method returns a fixed divider
                // of 4 and the variant's fallback frequency, not the user's request.
                return 4;
            }

            // The chain divider is multiplied by the self-test mod divider only when the sense
            // clock is chained to the modulator clock. Otherwise the mod divider plays no part.
            int chainDivider = CyClock.GetChainDivider(m_parameters.ToolQuery.IsCsdV2);
            if (m_parameters.ToolQuery.IsSenseClockChained)
                chainDivider *= tstModClkDiv; // additional chaining from modulator clock

            // actual sense freq limit, in kHz
            double mclkFreqLim = dHfClk / chainDivider;

            // Find the closest power of 2 divider for the sense clock
            int snsClkDiv = CyClockUtils.GetClosestPowerOfTwoDivider(
                snsClkFreqUser,     // target
                mclkFreqLim,        // maximum
                snsClkFreqMin,      // minimum
                snsClkFreqUser);    // Note: this is not a final target in this function; using it to prefer higher sense clock over lower

            // Use divider else use minimum frequency
            if (snsClkDiv >= 1)
            {
                // The frequency is worked out from the full division chain. For example, HfClk
                // 48000 with divider 8 and chain 2 gives a total of 16 and 3000 kHz.
                int totalDiv = snsClkDiv * chainDivider;
                snsClkFreq = dHfClk / totalDiv;

                // The cap is the larger of twice the floor (90) and the user's request, with a
                // 1e-5 tolerance. Only one halving is applied, so a result more than twice the cap
                // still ends above it.
                double snsClkFreqMax = Math.Max(snsClkFreqMin * 2, snsClkFreqUser);
                if (snsClkFreq > (snsClkFreqMax + 1e-5))
                {
                    snsClkDiv *= 2;
                    snsClkFreq = snsClkFreq / 2;
                }
                
            }
            else
            {
                // A divider below 1 is returned unchanged along with the fallback frequency, and
                // the caller stores that divider in settings as it is.
                snsClkFreq = GetTestSnsClkFallbackFreq();
            }
             
            return snsClkDiv;
        }

        /// <summary>
        /// Used both when HfClk is unknown and when no valid power-of-two divider exists. Non-V2
        /// devices get the higher value.
        /// </summary>
        private double GetTestSnsClkFallbackFreq() // 1.5 MHz or 400 kHz
        {
            if (!m_parameters.ToolQuery.IsCsdV2)
                return 1500.0;             // 1.5 MHz

            return 400.0;  // 400 kHz
        }

        /// <summary>
        /// A uint can only fail the second test by being 0. Zero means nothing reachable was
        /// computed, so it shows as "N/A", just as when HfClk is unknown.
        /// </summary>
        private string Convert2String(uint valueClockFreq)
        {
            if ((false == m_clock.IsHfClkKnown) || (valueClockFreq <= 0))
                return "N/A";

            return Convert.ToString(valueClockFreq);
        }

        public string Convert2String(double valueClockFreq)
        {
            // Rounds before converting; Math.Round uses banker's rounding by default, so 1499.5
            // gives 1500 and 2.5 gives 2. Values that round below zero make Convert.ToUInt32 throw
            // an OverflowException, so callers pass non-negative values.
            return Convert2String(Convert.ToUInt32(Math.Round(valueClockFreq)));
        }

        public void UpdateActualSelfTestSnsCapSnsClockFreq()
        {
            double snsClkFreq; // kHz
            // Uses the mod divider stored a moment earlier by
            // UpdateActualSelfTestSnsCapModClockFreq. The result is stored in kHz and turned into
            // Hz text, so 375 kHz becomes "375000". While HfClk is unknown the text is "N/A", even
            // though a fallback frequency was returned.
            m_settings.SelfTestSnsCapSnsClkActualDivider = GetTestSenseClockSnsCapDivider(m_settings.SelfTestSnsCapModClkActualDivider, out snsClkFreq);
            m_settings.SelfTestSnsCapSnsClkActual = Convert2String(snsClkFreq * 1000);
        }

        public void UpdateActualCsdSenseClockFreq()
        {
            double actualFreq;

            // Computed from the common CSD sense request in settings; -1.0 marks an unreachable
            // value. The CSD chain divider is involved, so this must come after the CSD mod clock
            // update.
            if (TryGetActualCsdSenseClockFreq(m_settings.CsdSenseClockFreq, out actualFreq))
                m_actualCsdSenseClockFreq = actualFreq;
            else
                m_actualCsdSenseClockFreq = -1.0;
        }

        public void UpdateActualCsxModClockFreq()
        {
            double actualFreq;
            // Same handling as the CSD mod clock, applied to the CSX mod request.
            if (TryGetActualModClockFreq(m_settings.CsxModClockFreq, out actualFreq))
                m_actualCsxModClockFreq = actualFreq;
            else
                m_actualCsxModClockFreq = -1.0;
        }

        public void UpdateActualCsxTxClockFreq()
        {
            double actualFreq;
            // Computed from the common CSX tx request. It relies on the CSX chain divider, so it
            // must run after the CSX mod clock has been updated.
            if (TryGetActualCsxTxClockFreq(m_settings.CsxCommonTxClockFreq, out actualFreq))
                m_actualCsxTxClockFreq = actualFreq;
            else
                m_actualCsxTxClockFreq = -1.0;
        }

        public void UpdateActualIsxModClockFreq()
        {
            double value = m_settings.IsxModClockFreq;
            // Falls back to the tool's maximum mod frequency for the calculation only. The setting
            // itself is not written back here.
            if (value <= 0)
                value = m_toolQuery.MaxModClockFreq;

            double actualFreq;
            if (TryGetActualModClockFreq(value, out actualFreq))
                m_actualIsxModClockFreq = actualFreq;
            else
                m_actualIsxModClockFreq = -1.0;
        }

        /// <summary>
        /// Lets a property editor recompute only the actual value tied to the property that
        /// changed. Returning false tells the caller that this property has no derived clock value.
        /// </summary>
        public bool UpdateActualWidgetProperty(CyWidgetProperties wp, CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.SenseClockFreq:
                    UpdateActualWidgetSenseClockFreq(wp);
                    break;
                case CyEPropertyId.RowSenseClockFreq:
                    UpdateActualWidgetRowSenseClockFreq(wp);
                    break;
                case CyEPropertyId.CsxTxClockFreq:
                    UpdateActualWidgetCsxTxClockFreq(wp);
                    break;
                case CyEPropertyId.IsxTxClockFreq:
                    UpdateActualWidgetIsxTxClockFreq(wp);
                    break;
                default:
                    return false; // no match
            }

            // matched, updated actual clock
            return true;
        }

        /// <summary>
        /// Only the ISX Lx clock property has a derived value at sensor level. The direct cast
        /// throws an InvalidCastException if the properties passed in are not ISX sensor
        /// properties.
        /// </summary>
        public bool UpdateActualSensorProperty(CySensorProperties sp, CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.IsxSnsLxClockFreq:
                    UpdateActualSensorIsxLxClockFreq((CyIsxSensorProperties)sp);
                    break;
                default:
                    return false; // no match
            }

            return true; // updated
        }

        public void UpdateActualWidgetSenseClockFreq(CyWidgetProperties wp)
        {
            double actualFreq;
            // On success it stores both the actual sense clock and its half, the average PRS
            // value. On failure it sets both to -1.0, so the two always change together.
            if (m_parameters.ClockQuery.TryGetActualCsdSenseClockFreq(wp.SenseClockFreq, out actualFreq))
            {
                wp.ActualSenseClockFreq = actualFreq;
                wp.ActualAvgPrsSenseClockFreq = actualFreq / 2;
            }
            else
            {
                wp.ActualSenseClockFreq = -1.0;
                wp.ActualAvgPrsSenseClockFreq = -1.0;
            }
        }

        public void UpdateActualWidgetRowSenseClockFreq(CyWidgetProperties wp)
        {
            double actualFreq;
            // Row sense clocks go through the same CSD sense divider and chain as column clocks;
            // only the requested value differs.
            if (m_parameters.ClockQuery.TryGetActualCsdSenseClockFreq(wp.RowSenseClockFreq, out actualFreq))
            {
                wp.ActualRowSenseClockFreq = actualFreq;
            }
            else
            {
                wp.ActualRowSenseClockFreq = -1.0;
            }
        }

        public void UpdateActualWidgetCsxTxClockFreq(CyWidgetProperties wp)
        {
            double actualFreq;
            // Stores the reachable tx clock from the widget's own CSX tx request, which still uses
            // the CSX chain divider.
            if (m_parameters.ClockQuery.TryGetActualCsxTxClockFreq(wp.CsxTxClockFreq, out actualFreq))
            {
                wp.ActualCsxTxClockFreq = actualFreq;
            }
            else
            {
                wp.ActualCsxTxClockFreq = -1.0;
            }
        }

        public void UpdateActualWidgetIsxTxClockFreq(CyWidgetProperties wp)
        {
            double actualFreq;
            // Uses the ISX divider and chain path, which depends on the cached actual ISX mod
            // frequency.
            if (m_parameters.ClockQuery.TryGetActualIsxTxClockFreq(wp.IsxTxClockFreq, out actualFreq))
            {
                wp.ActualIsxTxClockFreq = actualFreq;
            }
            else
            {
                wp.ActualIsxTxClockFreq = -1.0;
            }
        }

        public void UpdateActualSensorIsxLxClockFreq(CyIsxSensorProperties sp)
        {
            double actualFreq;
            // Lx clocks use the ISX tx divider path, so their reachable values follow the same
            // rules as widget ISX tx clocks.
            if (m_parameters.ClockQuery.TryGetActualIsxTxClockFreq(sp.IsxSnsLxClockFreq, out actualFreq))
            {
                sp.ActualIsxSnsLxClockFreq = actualFreq;

                // Common mode depends on Lx clocks so set when updating one
                if (sp.Sensor.Widget.IsEncoderDial)
                    sp.Sensor.Widget.Properties.ActualIsxTxClockFreq = Math.Min(
                        sp.Sensor.Widget.Sensors[0].Properties.GetClockFrequency(),
                        sp.Sensor.Widget.Sensors[1].Properties.GetClockFrequency());
            }
            else
            {
                sp.ActualIsxSnsLxClockFreq = -1.0;
            }
        }

        /// <summary>
        /// Get actual mod clock freq for a mod clock.
        /// </summary>
        /// <param name="modClkFreq">required mod clock freq (kHz)</param>
        /// <param name="actualFreq">actual (achievable) mod clock freq given HfClk (kHz)</param>
        private bool TryGetActualModClockFreq(double modClkFreq, out double actualFreq)
        {
            // Example: with HfClk 48000 and a request of 6000, a mod divider of 8 gives 48000/8 =
            // 6000 before rounding. Requests of zero or below, and an unknown HfClk, both drop to
            // the end and echo the request with false.
            if (modClkFreq > 0.0)
            {
                // get mod divider
                int modDiv = m_clock.GetModClockDivider(modClkFreq);

                // if mod divider is valid
                if (IsHfClkKnown && (modDiv >= 1))
                {
                    actualFreq = CyClockUtils.RoundClock(this.HfClk / modDiv);

                    return true;
                }
            }

            // use requested if specified or not possible to determine
            actualFreq = modClkFreq;

            return false;
        }

        /// <summary>
        /// Unlike the Try method, this falls back to the tool's maximum for an unset request and
        /// reports failure as 0 instead of false. It also hands back the divider it used.
        /// </summary>
        private uint GetActualModClockFreq(double modClkFreq, out int divider)
        {
            // The divider stays 0 when no positive request is available. It can be nonzero while
            // the returned frequency is 0, when HfClk is unknown.
            divider = 0;

            if (modClkFreq <= 0.0)
                modClkFreq = m_parameters.ToolQuery.MaxModClockFreq;
            
            double freq = 0.0;

            if (modClkFreq > 0.0)
            {
                // current divider
                divider = m_clock.GetModClockDivider(modClkFreq); // should be closest

                // if mod divider is valid
                if (IsHfClkKnown && (divider >= 1))
                    freq = CyClockUtils.RoundClock(this.HfClk / divider);
            }
            // Convert.ToUInt32 rounds the double to the nearest integer, choosing the even one on
            // a tie, so 5999.5 becomes 6000.
            return Convert.ToUInt32(freq);
        }

        /// <summary>
        /// Get actual sense clock freq for a sense clock.
        /// </summary>
        /// <param name="snsClkFreq">required sense clock freq (kHz)</param>
        /// <param name="actualFreq">actual (achievable) sense clock freq given HfClk (kHz)</param>
        private bool TryGetActualCsdSenseClockFreq(double snsClkFreq, out double actualFreq)
        {
            // Reachable value = HfClk / sense divider / CSD chain divider. For example, HfClk
            // 48000 with sense divider 8 and chain 2 gives 3000. The chain divider is taken from
            // the cached actual CSD mod frequency, so that value must be current.
            if (snsClkFreq > 0.0)
            {
                // dividers
                int snsDiv = GetCsdSenseClockDivider(snsClkFreq);

                // if sense divider is valid
                if (IsHfClkKnown && (snsDiv >= 1))
                {
                    int chainDiv = GetCsdChainDivider();
                    actualFreq = CyClockUtils.RoundClock(HfClk / snsDiv / chainDiv);

                    return true;
                }
            }

            // use requested if specified or not possible to determine
            actualFreq = snsClkFreq;

            return false;
        }

        private bool TryGetActualCsxTxClockFreq(double txClkFreq, out double actualFreq)
        {
            // Same shape as the sense clock calculation, but uses the CSX tx divider and the CSX
            // chain divider.
            if (txClkFreq > 0.0)
            {
                // dividers
                int txDiv = GetCsxTxClockDivider(txClkFreq);

                // if tx divider is valid
                if (IsHfClkKnown && (txDiv >= 1))
                {
                    int chainDiv = GetCsxChainDivider();
                    actualFreq = CyClockUtils.RoundClock(HfClk / txDiv / chainDiv);

                    return true;
                }
            }

            // use requested if specified or not possible to determine
            actualFreq = txClkFreq;

            return false;
        }

        public bool TryGetActualIsxTxClockFreq(double txClkFreq, out double actualFreq)
        {
            // Public because ISX sensor and widget code calls it through m_parameters.ClockQuery.
            // It uses the ISX chain divider taken from the actual ISX mod frequency.
            if (txClkFreq > 0.0)
            {
                // dividers
                int txDiv = GetIsxTxClockDivider(txClkFreq);

                // if tx divider is valid
                if (IsHfClkKnown && (txDiv >= 1))
                {
                    int chainDiv = GetIsxChainDivider();
                    actualFreq = CyClockUtils.RoundClock(HfClk / txDiv / chainDiv);

                    return true;
                }
            }

            // use requested if specified or not possible to determine
            actualFreq = txClkFreq;

            return false;
        }

        public bool TryGetActualWidgetClockFreq(CyWidget widget, out double actualFreq)
        {
            // Selects the request the same way GetWidgetClockDivider does. CSD and CSX use the
            // common setting when their common clock is enabled; ISX always uses the widget's own
            // tx request. Any other mode throws.
            switch (widget.Mode)
            {
                case CyESensingMode.CSD:
                    double snsFreq = m_settings.CsdCommonSenseClockEnable
                        ? m_settings.CsdSenseClockFreq : widget.Properties.SenseClockFreq;
                    if (this.TryGetActualCsdSenseClockFreq(snsFreq, out actualFreq))
                        return true;
                    break;
                case CyESensingMode.CSX:
                    double txFreq = m_settings.CsxCommonTxClockEnable
                        ? m_settings.CsxCommonTxClockFreq : widget.Properties.CsxTxClockFreq;
                    if (this.TryGetActualCsxTxClockFreq(txFreq, out actualFreq))
                        return true;
                    break;
                case CyESensingMode.ISX:
                    txFreq = widget.Properties.IsxTxClockFreq;
                    if (this.TryGetActualIsxTxClockFreq(txFreq, out actualFreq))
                        return true;
                    break;
                default:
                    throw new ArgumentException("TryGetActualWidgetClockFreq mode");
            }

            // actualFreq holds the requested frequency
            return false;
        }

        public bool TryGetActualWidgetRowClockFreq(CyWidget widget, out double actualFreq)
        {
            // Only CSD widgets have a separate row clock. For CSX and ISX the method sets -1.0 and
            // returns false without computing anything.
            switch (widget.Mode)
            {
                case CyESensingMode.CSD:
                    double snsFreq = m_settings.CsdCommonSenseClockEnable
                        ? m_settings.CsdSenseClockFreq : widget.Properties.RowSenseClockFreq;
                    if (this.TryGetActualCsdSenseClockFreq(snsFreq, out actualFreq))
                        return true;
                    return false;
                case CyESensingMode.CSX:
                case CyESensingMode.ISX:
                    // N/A
                    break;
                default:
                    throw new ArgumentException("TryGetActualWidgetRowClockFreq mode");
            }

            actualFreq = -1.0;
            return false;
        }

        #endregion

        /// <summary>
        /// Turns the cached actual mod frequency, not the request, back into a divider through the
        /// current CyClock.
        /// </summary>
        public int GetCsdModClockDivider()
        {
            return m_clock.GetModClockDivider(ActualCsdModClockFreq);
        }

        public int GetCsxModClockDivider()
        {
            return m_clock.GetModClockDivider(ActualCsxModClockFreq);
        }

        public int GetIsxModClockDivider()
        {
            return m_clock.GetModClockDivider(ActualIsxModClockFreq);
        }

        #region Common Dividers

        /// <summary>
        /// The chain divider depends on the actual CSD mod frequency. Any sense value derived from
        /// it is only correct once UpdateActualCsdModClockFreq has run.
        /// </summary>
        private int GetCsdChainDivider()
        {
            return m_clock.GetModClockChainDivider(ActualCsdModClockFreq);
        }

        private int GetCsxChainDivider()
        {
            return m_clock.GetModClockChainDivider(ActualCsxModClockFreq);
        }

        private int GetIsxChainDivider()
        {
            return m_clock.GetModClockChainDivider(ActualIsxModClockFreq);
        }
        #endregion

        #region Sense & Tx Dividers
 
        /// <summary>
        /// Divides out the chain first, so the returned divider is the sense divider on its own;
        /// the total division from HfClk is this times the chain divider.
        /// </summary>
        public int GetCsdSenseClockDivider(double snsClkFreq)
        {
            // chain
            int chainDiv = GetCsdChainDivider();

            return m_clock.GetSenseClockDivider(snsClkFreq, chainDiv);
        }

        /// <summary>
        /// Uses the common CSD sense request from settings. The source checks call it when the
        /// common sense clock is enabled.
        /// </summary>
        public int GetCsdSenseClockDivider()
        {
            return GetCsdSenseClockDivider(m_settings.CsdSenseClockFreq);
        }
        
        /// <summary>
        /// Uses the CSX chain divider from the actual CSX mod clock.
        /// </summary>
        private int GetCsxTxClockDivider(double txFreq)
        {
            // chain
            int chainDiv = GetCsxChainDivider();

            return m_clock.GetCsxTxClockDivider(txFreq, chainDiv);
        }

        public int GetCsxTxClockDivider()
        {
            return GetCsxTxClockDivider(m_settings.CsxCommonTxClockFreq);
        }

        /// <summary>
        /// Uses the ISX chain divider from the actual ISX mod clock.
        /// </summary>
        private int GetIsxTxClockDivider(double txFreq)
        {
            // chain
            int chainDiv = GetIsxChainDivider();

            return m_clock.GetCsxTxClockDivider(txFreq, chainDiv);
        }

        public int GetIsxTxClockDivider()
        {
            return GetIsxTxClockDivider(m_settings.CsxCommonTxClockFreq);
        }
        
        #endregion

        #region Get/Set Widget Clock Dividers

        /// <summary>
        /// Returns only the sense or tx divider, without the chain divider. The request is chosen
        /// the same way as in TryGetActualWidgetClockFreq, so a CSD widget under the common sense
        /// clock reports the common divider. Any other mode throws.
        /// </summary>
        public int GetWidgetClockDivider(CyWidget widget)
        {
            switch (widget.Mode)
            {
                case CyESensingMode.CSD:
                    double snsFreq = m_settings.CsdCommonSenseClockEnable
                        ? m_settings.CsdSenseClockFreq : widget.Properties.SenseClockFreq;
                    return m_clock.GetSenseClockDivider(snsFreq, GetCsdChainDivider());
                case CyESensingMode.CSX:
                    double txFreq = m_settings.CsxCommonTxClockEnable
                        ? m_settings.CsxCommonTxClockFreq : widget.Properties.CsxTxClockFreq;
                    return m_clock.GetCsxTxClockDivider(txFreq, GetCsxChainDivider());
                case CyESensingMode.ISX:
                    txFreq = widget.Properties.IsxTxClockFreq;
                    return m_clock.GetIsxTxClockDivider(txFreq, GetIsxChainDivider());
                default:
                    throw new ArgumentException("GetWidgetClockDivider mode");
            }
        }

        /// <summary>
        /// A CSD widget uses its row request, or the common request when the common clock is
        /// enabled. Widgets without a row clock report their main divider, so a caller always gets
        /// a usable value.
        /// </summary>
        public int GetWidgetRowClockDivider(CyWidget widget)
        {
            switch (widget.Mode)
            {
                case CyESensingMode.CSD:
                    double snsFreq = m_settings.CsdCommonSenseClockEnable
                        ? m_settings.CsdSenseClockFreq : widget.Properties.RowSenseClockFreq;
                    return m_clock.GetSenseClockDivider(snsFreq, GetCsdChainDivider());
                case CyESensingMode.CSX:
                case CyESensingMode.ISX:
                    // N/A - return actual of regular sense clock
                    return GetWidgetClockDivider(widget);
                default:
                    throw new ArgumentException("GetWidgetRowClockDivider mode");
            }
        }

        /// <summary>
        /// Converts a divider chosen in the editor back into a requested frequency: HfClk / divider
        /// / chain. For example, 48000 / 16 / 1 gives 3000. It does nothing when HfClk is unknown
        /// or the divider is 0.
        /// </summary>
        public void SetWidgetClockDivider(CyWidget widget, uint divider)
        {
            if (!m_clock.IsHfClkKnown)
                return;

            if (divider < 1)
                return;

            // Returns early when the divider is unchanged, so an existing request is not
            // overwritten by the rounded value the divider would produce.
            if (GetWidgetClockDivider(widget) == divider)
                return;

            // Only per-widget requests are written. When the common clock for the mode is enabled,
            // or the widget is an encoder dial, nothing is written.
            if (widget.IsCsd && !m_settings.CsdCommonSenseClockEnable)
            {
                widget.Properties.SenseClockFreq = CyClockUtils.RoundClock(m_clock.HfClk / divider / GetCsdChainDivider());
            }
            else if (widget.IsCsx && !m_settings.CsxCommonTxClockEnable)
            {
                widget.Properties.CsxTxClockFreq = CyClockUtils.RoundClock(m_clock.HfClk / divider / GetCsxChainDivider());
            }
            else if (widget.IsIsx && !widget.IsEncoderDial)
            {
                widget.Properties.IsxTxClockFreq = CyClockUtils.RoundClock(m_clock.HfClk / divider / GetIsxChainDivider());
            }
            // else no op
        }

        /// <summary>
        /// Only encoder dials take per-sensor dividers. Each sensor's Lx request becomes the actual
        /// ISX mod frequency divided by its divider, with no chain divider, so the array needs at
        /// least SensorCount entries.
        /// </summary>
        public void SetWidgetSensorsClockDividers(CyWidget widget, uint[] dividers)
        {
            if (widget.IsEncoderDial)
                for (int iSen = 0; iSen < widget.SensorCount; ++iSen)
                    ((CyIsxSensorProperties)widget.Sensors[iSen].Properties).IsxSnsLxClockFreq =
                        CyClockUtils.RoundClock(ActualIsxModClockFreq / dividers[iSen]);
        }

        /// <summary>
        /// Follows the same guards as SetWidgetClockDivider, but writes only the CSD row sense
        /// request, and only when the common sense clock is off.
        /// </summary>
        public void SetWidgetRowClockDivider(CyWidget widget, uint divider)
        {
            if (!m_clock.IsHfClkKnown)
                return;

            if (divider < 1)
                return;

            if (GetWidgetRowClockDivider(widget) == divider)
                return;

            if (widget.IsCsd && !m_settings.CsdCommonSenseClockEnable)
                widget.Properties.RowSenseClockFreq = CyClockUtils.RoundClock(m_clock.HfClk / divider / GetCsdChainDivider());
            // else no-op
        }

        /// <summary>
        /// Minimum mod divider based on HfClk frequency and max ModClk freq.
        /// </summary>
        public int GetMaxModClockDivider()
        {
            // Reads the tool query from the parameters instead of m_toolQuery, so it does not
            // depend on the DesignUpdated event having fired. Dividers are searched as powers of
            // two, aiming for the maximum mod frequency, within HfClk and the minimum mod
            // frequency.
            double dHfClk = m_parameters.ToolQuery.HfClkFreq;
            double dMaxModClk = m_parameters.ToolQuery.MaxModClockFreq;
            double dMinModClk = m_parameters.ToolQuery.MinModClockFreq;

            if ((dHfClk > 0.0) && (dMaxModClk > 0.0))
                return CyClockUtils.GetClosestPowerOfTwoDivider(dMaxModClk, dHfClk, dMinModClk, dMaxModClk);

            // Returns 1 when HfClk or the maximum mod frequency is unknown, so callers can always
            // divide by the result.
            return 1;
        }

        /// <summary>
        /// Determines mod clock freq based on HfClk.
        /// </summary>
        /// <returns>Mod clock frequency.</returns>
        public int GetModClockFrequency()
        {
            // For example, HfClk 48000 with a divider of 2 gives 24000. When HfClk is unknown the
            // divider is 1, so the unknown HfClk value itself is returned, rounded.
            return (int)Math.Round(m_parameters.ToolQuery.HfClkFreq / GetMaxModClockDivider());
        }

        public double GetModClockByDivider(int divider)
        {
            double dClk = m_parameters.ToolQuery.HfClkFreq;
            // Returns HfClk unchanged when HfClk or the divider is zero or below, so the result
            // can be 0 or negative.
            if ((dClk > 0.0) && (divider > 0))
                dClk = dClk / divider;
            
            return dClk;
        }
        
        #endregion

        #region Valid Clock Query

        public CyCustErr CheckValidCsdModClockFreq(double modClkFreq)
        {
            // Negative requests and an unknown HfClk pass as OK. Because the test is strictly
            // below zero, a request of exactly 0 still goes to the range check.
            if (!m_clock.IsHfClkKnown || modClkFreq < 0.0)
                return CyCustErr.OK; // OK, default or not available

            // check range
            return CyClockUtils.CheckValidFreq(modClkFreq, Resources.ModClockFreq,
                m_toolQuery.MinModClockFreq, m_toolQuery.MaxModClockFreq);
        }

        public CyCustErr CheckCsdModClockFreqMinRange(double modClkFreq)
        {
            // The recommended floor depends on the device variant, and the check applies only when
            // SmartSense is on. For example, on V2 a request of 5999.99 warns while 5999.999995
            // does not, because of the 1e-5 tolerance.
            double minRecommendedModClkFreq = m_parameters.ToolQuery.IsCsdV2
                ? 6000.0
                : 3000.0;

            if (m_settings.IsSmartSenseEnabled && modClkFreq < minRecommendedModClkFreq - 1e-5)
                return new CyCustErr(Resources.CsdModClockFreqWarningFmt, minRecommendedModClkFreq);

            return CyCustErr.OK;
        }

        public CyCustErr CheckValidCsxModClockFreq(double modClkFreq)
        {
            if (!m_clock.IsHfClkKnown || modClkFreq < 0.0)
                return CyCustErr.Ok; // OK, default or not available

            // check range
            return CyClockUtils.CheckValidFreq(modClkFreq, Resources.ModClockFreq,
                m_toolQuery.MinModClockFreq, m_toolQuery.MaxModClockFreq);
        }

        public CyCustErr CheckValidIsxModClockFreq(double modClkFreq)
        {
            // ISX takes its lower bound from MinIsxModClockFreq but shares the same upper bound as
            // the other mod clocks.
            if (!m_clock.IsHfClkKnown || modClkFreq < 0.0)
                return CyCustErr.Ok; // OK, default or not available

            // check range
            return CyClockUtils.CheckValidFreq(modClkFreq, Resources.ModClockFreq,
                m_toolQuery.MinIsxModClockFreq, m_toolQuery.MaxModClockFreq);
        }

        public CyCustErr CheckValidCsdSenseClockFreq(double snsClkFreq)
        {
             // Checks only the range of the requested value; the divider limits tied to the clock
             // source are checked separately.
             if (!m_clock.IsHfClkKnown || snsClkFreq < 0.0)
                return CyCustErr.Ok; // OK, default or not available

            // check range
            return CyClockUtils.CheckValidFreq(snsClkFreq, Resources.SenseClockFreq,
                m_toolQuery.MinSenseClockFreq, m_toolQuery.MaxSenseClockFreq);
        }

        public CyCustErr CheckValidCsxTxClockFreq(double txClkFreq)
        {
            if (!m_clock.IsHfClkKnown || txClkFreq < 0.0)
                return CyCustErr.Ok; // OK, default or not available

            // must be <= mod clock
            if ((m_settings.CsxModClockFreq > 0.0) && (txClkFreq > m_settings.CsxModClockFreq + 1e-5))
                return new CyCustErr(Resources.CsxTxClockLimitation);

            // check range also
            return CyClockUtils.CheckValidFreq(txClkFreq, Resources.TxClockFreq,
                m_toolQuery.MinCsxTxClockFreq, m_toolQuery.MaxCsxTxClockFreq);
        }

        public CyCustErr CheckValidIsxTxClockFreq(double txClkFreq)
        {
            if (!m_clock.IsHfClkKnown || txClkFreq < 0.0)
                return CyCustErr.Ok; // OK, default or not available

            // must be <= mod clock
            if ((m_settings.IsxModClockFreq > 0.0) && (txClkFreq > m_settings.IsxModClockFreq + 1e-5))
                return new CyCustErr(Resources.CsxTxClockLimitation);

            // check range also
            return CyClockUtils.CheckValidFreq(txClkFreq, Resources.TxClockFreq,
                m_toolQuery.MinIsxTxClockFreq, m_toolQuery.MaxIsxTxClockFreq);
        }

        public double GetMultiScanCsxTxClockFreq()
        {
            // A fixed tx request chosen by device variant. The method below turns it into the
            // reachable value.
            return m_toolQuery.IsCsdV2 ? 1000.0 : 300.0;
        }

        public double GetActualMultiScanCsxTxClockFreq()
        {
            double freq = GetMultiScanCsxTxClockFreq();
            double actualFreq;
            // Falls back to the fixed request when the tx clock cannot be resolved, so the result
            // is never -1.0.
            if (TryGetActualCsxTxClockFreq(freq, out actualFreq))
                return actualFreq;

            return freq;
        }

        public double GetMultiScanIsxTxClockFreq()
        {
            return m_toolQuery.IsCsdV2 ? 1000.0 : 300.0;
        }

        public double GetActualMultiScanIsxTxClockFreq()
        {
            double freq = GetMultiScanIsxTxClockFreq();
            double actualFreq;
            // Uses the ISX divider path, so the result can differ from the CSX value even though
            // the request is the same.
            if (TryGetActualIsxTxClockFreq(freq, out actualFreq))
                return actualFreq;

            return freq;
        }

        public bool IsSupportedCsdSenseClockSource(CyEClockSource clockSource)
        {
            // Direct and the PRS sources are allowed on every device. Ssc2 to Ssc5 are allowed
            // only on V2 devices without the SSC6to10 feature, and Ssc6, Ssc7, Ssc9 and Ssc10 only
            // on V2 devices that have it. Any other value throws.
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

        private static bool IsSscClockSource(CyEClockSource clockSource)
        {
            // Relies on the numeric order of the enum: any member whose value falls between Ssc2
            // and Ssc7, or between Ssc9 and Ssc10, counts as SSC.
            return (clockSource >= CyEClockSource.Ssc2 && clockSource <= CyEClockSource.Ssc7)
                || (clockSource >= CyEClockSource.Ssc9 && clockSource <= CyEClockSource.Ssc10);
        }

        private static bool IsPrsClockSource(CyEClockSource clockSource)
        {
            // PrsAuto is deliberately not counted here, so the PRS divider warning applies only to
            // the fixed 8 and 12 sources.
            return (clockSource == CyEClockSource.Prs8 || clockSource == CyEClockSource.Prs12);
        }

        public bool IsSupportedSmartSenseClockSource(CyEClockSource clockSource)
        {
            // The same as the PRS group, so any SSC source fails the SmartSense check on V2
            // devices.
            return clockSource == CyEClockSource.Direct 
                || clockSource == CyEClockSource.PrsAuto 
                || clockSource == CyEClockSource.Prs8  
                || clockSource == CyEClockSource.Prs12;
        }

        private int GetMinRequriedSscSenseClockDivider(CyEClockSource clockSource)
        {
            if (m_toolQuery.IsCsdV2SSC6to10)
                return 20;

            // On the SSC6to10 path the limit is fixed. Otherwise it grows with the source's offset
            // k from PrsAuto in the enum, as 2^k + 3; an offset of 3 gives 11.
            return (int)Math.Pow(2, (int)(clockSource - CyEClockSource.PrsAuto)) + 3;
        }

        private int GetMinRecommendedSscSenseClockDivider(CyEClockSource clockSource)
        {
            if (m_toolQuery.IsCsdV2SSC6to10)
                return 160;

            // The recommended limit follows the same idea: 160 fixed, or 2^k − 1, so an offset of
            // 3 gives 7.
            return (int)Math.Pow(2, (int)(clockSource - CyEClockSource.PrsAuto)) - 1;
        }

        private int GetMaxRecommendedPrsSenseClockDivider(CyEClockSource clockSource, CyEScanResolution resolution)
        {
            if (m_toolQuery.IsCsdV2)
                return (int)((Math.Pow(2, (int)resolution) - 1) / ((Math.Pow(2, (int)clockSource) - 1) * 2));

            // Non-V2 devices divide by a further 2. When the sense clock is not chained, the
            // result is scaled by the CSD mod divider: 4095 / 1020 × 2 = 8.03, which truncates to
            // 8.
            double maxDivider = (Math.Pow(2, (int)resolution) - 1) / ((Math.Pow(2, (int)clockSource) - 1) * 2 * 2);
            if (!m_toolQuery.IsSenseClockChained)
                maxDivider *= GetCsdModClockDivider();
            return (int)maxDivider;
        }

        private int GetMinRecommendedConvNum(CyEClockSource clockSource)
        {
            // For example, a source value of 3 gives 7, so conversion counts must be 7, 14, 21 and
            // so on.
            return (int)Math.Pow(2, (int)clockSource) - 1;
        }

        public CyCustErr CheckValidCsdSenseClockSource()
        {
            // Checks run in order and the first failure is returned: an unsupported source first,
            // then on V2 the SmartSense restriction, then the SSC divider floor.
            CyEClockSource clockSource = m_settings.CsdSenseClockSource;

            // Invalid for device
            if (!IsSupportedCsdSenseClockSource(clockSource))
                return new CyCustErr(Resources.CsdSenseClockSourceInvalid);

            if (m_toolQuery.IsCsdV2)
            {
                if (m_settings.IsSmartSenseEnabled && !IsSupportedSmartSenseClockSource(clockSource))
                    return new CyCustErr(Resources.SmartSenseSscClockSourceErr);

                // No checks on PRS - must be PrsAuto
                if (IsSscClockSource(clockSource))
                {
                    // Check sense clock minimum frequency
                    int minRequiredSenseClockDivider = GetMinRequriedSscSenseClockDivider(clockSource);
                    // With the common clock, only the shared divider is checked. Otherwise each
                    // CSD widget's column divider is checked, plus the row divider for 2D widgets,
                    // and the first widget that fails is named.
                    if (m_settings.CsdCommonSenseClockEnable)
                    {
                        if (GetCsdSenseClockDivider() < minRequiredSenseClockDivider)
                            return new CyCustErr(Resources.CsdSenseClockSourceErrorFmt, "CSD");
                    }
                    else
                    {
                        foreach (CyWidget w in m_parameters.Widgets.Where(w => w.IsCsd))
                        {
                            if (GetCsdSenseClockDivider(w.Properties.SenseClockFreq) < minRequiredSenseClockDivider)
                                return new CyCustErr(Resources.CsdSenseClockSourceErrorFmt, w.Name);
                            if (w.Is2D && GetCsdSenseClockDivider(w.Properties.RowSenseClockFreq) < minRequiredSenseClockDivider)
                                return new CyCustErr(Resources.CsdSenseClockSourceErrorFmt, w.Name);
                        }
                    }
                }
            }

            return CyCustErr.OK;
        }

        public CyCustErr GetCsdSenseClockSourceWarning()
        {
            CyCustErr err = CyCustErr.Ok;

            // SmartSense owns the clock choice, so no source warnings are raised while it is
            // enabled.
            if (m_settings.IsSmartSenseEnabled)
                return err;

            CyEClockSource clockSource = m_settings.CsdSenseClockSource;

            if (m_toolQuery.IsCsdV2 && IsSscClockSource(clockSource))
            {
                // Warn sense clock minimum frequency
                int minRecommendedSenseClockDivider = GetMinRecommendedSscSenseClockDivider(clockSource);
                // Compared with the recommended floor, not the required one, so a divider can pass
                // validation and still trigger this warning.
                if (m_settings.CsdCommonSenseClockEnable)
                {
                    if (GetCsdSenseClockDivider() < minRecommendedSenseClockDivider)
                        return new CyCustErr(Resources.CsdSenseClockSourceWarningFmt, "CSD");
                }
                else
                {
                    foreach (CyWidget w in m_parameters.Widgets.Where(w => w.IsCsd))
                    {
                        if (GetCsdSenseClockDivider(w.Properties.SenseClockFreq) < minRecommendedSenseClockDivider)
                            return new CyCustErr(Resources.CsdSenseClockSourceWarningFmt, w.Name);
                        if (w.Is2D && GetCsdSenseClockDivider(w.Properties.RowSenseClockFreq) < minRecommendedSenseClockDivider)
                            return new CyCustErr(Resources.CsdSenseClockSourceWarningFmt, w.Name);
                    }
                }

                // Warn conversions number
                int minRecommendedConvNum = GetMinRecommendedConvNum(clockSource);
                foreach (CyWidget w in m_parameters.Widgets.Where(w => w.IsCsd))
                {
                    // GetWidgetClockDivider respects the common clock setting, so the conversion
                    // count uses the divider the widget will actually run with.
                    int convNum = GetCsdConversionsNumber(w.Properties.ScanResolution, GetWidgetClockDivider(w));
                    // Warns when the count is below the minimum or not an exact multiple of it.
                    // With a minimum of 7, a count of 21 passes and 20 warns.
                    if (convNum < minRecommendedConvNum || (convNum % minRecommendedConvNum) != 0)
                        return new CyCustErr(Resources.CsdSenseClockSourceResolutionWarningFmt, w.Name);
                    if (w.Is2D)
                    {
                        int rowConvNum = GetCsdConversionsNumber(w.Properties.ScanResolution, GetWidgetRowClockDivider(w));
                        if (rowConvNum < minRecommendedConvNum || (rowConvNum % minRecommendedConvNum) != 0)
                            return new CyCustErr(Resources.CsdSenseClockSourceResolutionWarningFmt, w.Name);
                    }
                }
            }

            // Runs on any device, including non-V2, whenever a fixed PRS source is selected. Each
            // CSD widget's divider, and its row divider for 2D widgets, must not exceed a maximum
            // that depends on the widget's resolution.
            if (IsPrsClockSource(clockSource))
            {
                // Max divider limitation
                foreach (CyWidget w in m_parameters.Widgets.Where(w => w.IsCsd))
                {
                    int maxRecommendedSenseClockDivider = GetMaxRecommendedPrsSenseClockDivider(clockSource, w.Properties.ScanResolution);
                    if (GetWidgetClockDivider(w) > maxRecommendedSenseClockDivider)
                        return new CyCustErr(Resources.CsdSenseClockSourceWarningFmt, w.Name);
                    if (w.Is2D && GetWidgetRowClockDivider(w) > maxRecommendedSenseClockDivider)
                        return new CyCustErr(Resources.CsdSenseClockSourceWarningFmt, w.Name);
                }
            }

            return err;
        }

        public CyCustErr GetCsxTxClockSourceWarning()
        {
            CyCustErr err = CyCustErr.Ok;
            // CSX has only SSC warnings: a divider floor, then a conversion-count rule. There is
            // no PRS divider ceiling as there is for CSD.
            CyEClockSource clockSource = m_settings.CsxTxClockSource;

            if (m_toolQuery.IsCsdV2 && IsSscClockSource(clockSource))
            {
                // Warn tx clock minimum frequency
                int minRecommendedSenseClockDivider = GetMinRecommendedSscSenseClockDivider(clockSource);
                if (m_settings.CsxCommonTxClockEnable)
                {
                    if (GetCsxTxClockDivider() < minRecommendedSenseClockDivider)
                        return new CyCustErr(Resources.CsxTxClockSourceWarningFmt, "CSX");
                }
                else
                {
                    foreach (CyWidget w in m_parameters.Widgets.Where(w => w.IsCsx))
                    {
                        if (GetCsxTxClockDivider(w.Properties.CsxTxClockFreq) < minRecommendedSenseClockDivider)
                            return new CyCustErr(Resources.CsxTxClockSourceWarningFmt, w.Name);
                    }
                }

                // Warn conversions number
                int minRecommendedConvNum = GetMinRecommendedConvNum(clockSource);
                foreach (CyWidget w in m_parameters.Widgets.Where(w => w.IsCsx))
                {
                    // Takes the widget's conversion count as set, unlike CSD, where the count is
                    // derived from resolution and divider.
                    int convNum = w.Properties.NumConversions;
                    if (convNum < minRecommendedConvNum || (convNum % minRecommendedConvNum) != 0)
                        return new CyCustErr(Resources.CsxTxClockSourceNumConvWarningFmt, w.Name);
                }
            }

            return err;
        }

        private int GetCsdConversionsNumber(CyEScanResolution resolution, int snsClkDiv)
        {
            // On the SSC6to10 path, or at resolution _16, count = (2^res − 1) / divider with no
            // overhead; for example, a resolution value of 12 and divider 16 give 255.
            if (m_toolQuery.IsCsdV2SSC6to10 || resolution == CyEScanResolution._16)
                return (int)((Math.Pow(2, (int)resolution) - 1) / snsClkDiv);

            double modClkFreq = ActualCsdModClockFreq;
            // Overhead grows with the actual CSD mod frequency, with a 1e-5 tolerance at each
            // threshold. For example, resolution 12, divider 16 and a mod clock of 24000 give
            // overhead 3, so (4095 − 3 − 8) / 16 = 255.25, which truncates to 255. Here divider/2
            // is integer division.
            int overhead = (modClkFreq <= 12000.00001) ? 2 :
                (modClkFreq <= 24000.00001) ? 3 : 4;
            return (int)((Math.Pow(2, (int)resolution) - 1 - overhead - snsClkDiv / 2) / snsClkDiv);
        }

        public bool HasCsxTxClockSource()
        {
            // Selectable CSX tx sources exist only on V2 devices. Without them, the source checks
            // below always pass.
            return m_toolQuery.IsCsdV2;
        }

        public bool IsSupportedCsxTxClockSource(CyEClockSource clockSource)
        {
            // Prs8 and Prs12 are rejected for tx clocks even though CSD sense clocks accept them.
            // The SSC cases follow the same SSC6to10 split as the CSD sense source table.
            if (!HasCsxTxClockSource())
                return false;

            switch (clockSource)
            {
                //Prs clocks are currently supported only for csd
                case CyEClockSource.Direct:
                case CyEClockSource.PrsAuto:
                    return true;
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

        public CyCustErr CheckValidCsxTxClockSource()
        {
            // Non-V2 devices skip every tx source check and return OK. On V2, an unsupported
            // source is reported before the SSC divider floor.
            if (HasCsxTxClockSource())
            {
                CyEClockSource clockSource = m_settings.CsxTxClockSource;

                // Invalid for device
                if (!IsSupportedCsxTxClockSource(clockSource))
                    return new CyCustErr(Resources.CsxTxClockSourceInvalid);

                // No checks on PRS - must be PrsAuto
                if (IsSscClockSource(clockSource))
                {
                    // Check tx clock minimum frequency
                    int minRequiredTxClockDivider = GetMinRequriedSscSenseClockDivider(clockSource);
                    // With the common tx clock, only the shared divider is checked. Otherwise each
                    // CSX widget's own tx divider is checked, and the first widget that fails is
                    // named.
                    if (m_settings.CsxCommonTxClockEnable)
                    {
                        if (GetCsxTxClockDivider() < minRequiredTxClockDivider)
                            return new CyCustErr(Resources.CsxTxClockSourceErrorFmt, "CSX");
                    }
                    else
                    {
                        foreach (CyWidget w in m_parameters.Widgets.Where(w => w.IsCsx))
                        {
                            if (GetCsxTxClockDivider(w.Properties.CsxTxClockFreq) < minRequiredTxClockDivider)
                                return new CyCustErr(Resources.CsxTxClockSourceErrorFmt, w.Name);
                        }
                    }
                }
            }

            return CyCustErr.Ok;
        }

        public bool HasIsxTxClockSource()
        {
            // ISX follows the CSX rule: selectable tx sources exist only on V2 devices.
            return m_toolQuery.IsCsdV2;
        }

        public bool IsSupportedIsxTxClockSource(CyEClockSource clockSource)
        {
            if (!HasIsxTxClockSource())
                return false;

            // This table matches the CSX tx table exactly: Direct and PrsAuto are accepted, the
            // fixed PRS sources are refused, and the SSC sources follow the SSC6to10 split. Any
            // other value throws.
            switch (clockSource)
            {
                case CyEClockSource.Direct:
                case CyEClockSource.PrsAuto:
                    return true;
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

        #endregion

        #region GDE DRCs

        public IEnumerable<CyDRCInfo_v1> GetClockDRCs()
        {
            // This is an iterator, so nothing is checked until a caller enumerates it; the checks
            // then run against the settings as they are at that moment. Global checks for a mode
            // run only when widgets of that mode exist, and errors are prefixed with that mode's
            // settings name.
            if (m_settings.HasCsdWidgets)
            {
                // Global CSD ModClk DRC
                CyCustErr err = CheckValidCsdModClockFreq(m_settings.CsdModClockFreq);
                if (err.IsNotOk)
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                        string.Format("{0}: {1}", Resources.CsdSettings, err.Message));

                // Global CSD Clock Source DRC
                CyCustErr csdSourceErr = this.CheckValidCsdSenseClockSource();
                if (csdSourceErr.IsNotOk)
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                        string.Format("{0}: {1}", Resources.CsdSettings, csdSourceErr.Message));

                // Global CSD Sense Clock DRC
                if (m_settings.CsdCommonSenseClockEnable)
                {
                    CyCustErr senseErr = this.CheckValidCsdSenseClockFreq(m_settings.CsdSenseClockFreq);
                    if (senseErr.IsNotOk)
                        yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                            string.Format("{0}: {1}", Resources.CsdSettings, senseErr.Message));
                }
            }

            if (m_settings.HasCsxWidgets)
            {
                // Global CSX Mod DRC
                CyCustErr err = CheckValidCsxModClockFreq(m_settings.CsxModClockFreq);
                if (err.IsNotOk)
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                        string.Format("{0}: {1}", Resources.CsxSettings, err.Message));

                // Global CSX Tx Clock Source
                CyCustErr txSourceErr = this.CheckValidCsxTxClockSource();
                if (txSourceErr.IsNotOk)
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                        string.Format("{0}: {1}", Resources.CsxSettings, txSourceErr.Message));

                // Global CSX Tx Clock DRC
                if (m_settings.CsxCommonTxClockEnable)
                {
                    CyCustErr proxTxErr = this.CheckValidCsxTxClockFreq(m_settings.CsxCommonTxClockFreq);
                    if (proxTxErr.IsNotOk)
                        yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                            string.Format("{0}: {1}", Resources.CsxSettings, proxTxErr.Message));
                }
            }

            // Global ISX Mod DRC
            if (m_settings.HasIsxWidgets)
            {
                // ISX has only a global mod clock check; its tx clocks are checked per widget.
                CyCustErr err = CheckValidIsxModClockFreq(m_settings.IsxModClockFreq);
                if (err.IsNotOk)
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                        string.Format("{0}: {1}", Resources.IsxSettings, err.Message));
            }

            // Widget clock DRCs
            foreach (CyWidget wd in m_parameters.Widgets)
                foreach (CyDRCInfo_v1 drc in GetWidgetClockDRCs(wd))
                    yield return drc;
        }

        private IEnumerable<CyDRCInfo_v1> GetWidgetClockDRCs(CyWidget widget)
        {
                // CSD widget clocks are checked only when neither SmartSense nor the common sense
                // clock applies. Values of zero or below are skipped, because they mean the clock
                // is not set yet.
                if (widget.IsCsd && !m_settings.IsSmartSenseEnabled && !m_settings.CsdCommonSenseClockEnable)
                {
                    // Sense clocks. ignore volatile not set clock "0" value
                    if (widget.Properties.SenseClockFreq > 0.0)
                    {
                        CyDRCInfo_v1 drc_Norm = GetDrcErrorForWidgetProperty(widget.Properties, CyEPropertyId.SenseClockFreq);
                        if (drc_Norm != null) yield return drc_Norm;
                    }

                    if (widget.Is2D && (widget.Properties.RowSenseClockFreq > 0.0))
                    {
                        CyDRCInfo_v1 drc_Norm = GetDrcErrorForWidgetProperty(widget.Properties, CyEPropertyId.RowSenseClockFreq);
                        if (drc_Norm != null) yield return drc_Norm;
                    }
                }

                // A CSX widget's own tx clock is checked only when the common tx clock is off.
                if (widget.IsCsx && !m_settings.CsxCommonTxClockEnable)
                {
                    // Tx clock
                    if (widget.Properties.CsxTxClockFreq > 0.0)
                    {
                        CyDRCInfo_v1 drc_Norm = GetDrcErrorForWidgetProperty(widget.Properties, CyEPropertyId.CsxTxClockFreq);
                        if (drc_Norm != null) yield return drc_Norm;
                    }
                }

                // ISX widgets have no common tx clock, so every ISX widget with a positive tx
                // request is checked.
                if (widget.IsIsx)
                {
                    // Tx clock
                    if (widget.Properties.IsxTxClockFreq > 0.0)
                    {
                        CyDRCInfo_v1 drc_Norm = GetDrcErrorForWidgetProperty(widget.Properties, CyEPropertyId.IsxTxClockFreq);
                        if (drc_Norm != null) yield return drc_Norm;
                    }
                }
        }

        /// <summary>
        /// Turns a widget property error into a DRC error that names the widget and the property's
        /// display name. Returns null when the property is OK, and callers skip nulls.
        /// </summary>
        private static CyDRCInfo_v1 GetDrcErrorForWidgetProperty(CyWidgetProperties props, CyEPropertyId propId)
        {
            CyCustErr err = props.GetError(propId);

            if (err.IsNotOk)
            {
                string desc = string.Format(Resources.WidgetParamDrcFmt,
                    props.Widget.Name, props.GetPropertyDisplayName(propId), err.Message);
                
                return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, desc);
            }

            return null;
        }
        
        #endregion

        #region Private Vars

        /// <summary>
        /// Null until the first DesignUpdated event; it is replaced whole on each design update.
        /// </summary>
        private CyClock m_clock;

        /// <summary>
        /// Stays -1.0 until UpdateDefaultSenseClockFreq runs, which happens in UpdateClockParams
        /// and UpdateSuggestedSenseClockFreqs.
        /// </summary>
        private double m_defaultSenseClockFreq = -1.0; // kHz

        /// <summary>
        /// Created once and refilled in place by the UpdateSuggested methods, so references
        /// returned by the properties remain valid.
        /// </summary>
        private List<double> m_suggestedModClockFreqs = new List<double>();
        private List<double> m_suggestedSenseClockFreqs = new List<double>();
        private List<double> m_suggestedCsxTxClockFreqs = new List<double>();
        private List<double> m_suggestedIsxTxClockFreqs = new List<double>();

        /// <summary>
        /// -1.0 means unreachable or not yet computed; the Update methods store it whenever the
        /// matching Try method fails.
        /// </summary>
        private double m_actualCsdModClockFreq = -1.0;      // kHz
        private double m_actualCsdSenseClockFreq = -1.0;    // kHz
        private double m_actualCsxModClockFreq = -1.0;      // kHz
        private double m_actualCsxTxClockFreq = -1.0;       // kHz
        private double m_actualIsxModClockFreq = -1.0;      // kHz

        #endregion
    }
}
