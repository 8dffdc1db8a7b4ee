/*
 * Turns requested clock frequencies for the CSD, CSX and ISX sensing modes into the frequencies
 * and dividers the clock can actually produce, and checks them for design rule errors. A CyClock
 * built from the tool query on each DesignUpdated event supplies the high-frequency clock (HfClk)
 * and the divider math. Mod clock actuals are derived from HfClk first, and the sense and TX
 * actuals are then derived through chain dividers that depend on those mod clock actuals. Results
 * are cached in fields that use -1.0 as a sentinel and in per-widget or per-sensor Actual*
 * properties; unset settings may be filled with defaults, and SetWidgetDataXml is called when
 * widget defaults are applied. The validation methods return CyCustErr values, which GetClockDRCs
 * gathers into DRC entries.
 */
namespace CapSense
{
    using NorleNo.Extensions.Common;
    using NorleNo.Extensions.Gde;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Holds no tool query or clock until the parameters raise DesignUpdated, so any member that
    /// reaches m_clock or m_toolQuery must not be called before that event.
    /// </summary>
    public class CyClockQuery
    {
        #region members

        /// <summary>
        /// Supplies the settings, tool query, widget list, import and design events, and the
        /// clock-updated notification; it is assigned once in the constructor.
        /// </summary>
        private readonly CyParameters m_parameters = null;
        /// <summary>
        /// Replaced with the parameters' Settings on each ParamsImported event, so imported values
        /// are used without rebuilding this object.
        /// </summary>
        private CySettings m_settings = null;
        /// <summary>
        /// Stays null until the first DesignUpdated event. The Check*, clock-source and multi-scan
        /// methods read device flags and frequency limits from it.
        /// </summary>
        private CyToolQuery m_toolQuery = null;
        /// <summary>
        /// Rebuilt from the tool query on every DesignUpdated event. Before that it is null, so
        /// HfClk, IsHfClkKnown and most Update, Try and Get methods would throw a
        /// NullReferenceException.
        /// </summary>
        private CyClock m_clock = null;

        /// <summary>
        /// Set by UpdateDefaultSenseClockFreq and -1.0 until then. It is used to fill CSD sense and
        /// row sense frequencies that are unset (0 or below).
        /// </summary>
        private double m_defaultSenseClockFreq = -1.0;

        /// <summary>
        /// These four lists keep the same instances for the life of the object. The Update* methods
        /// clear and refill them, so a caller that holds a list returned by a property sees it
        /// change.
        /// </summary>
        private List<double> m_suggestedModClockFreqs = new List<double>();
        private List<double> m_suggestedSenseClockFreqs = new List<double>();
        private List<double> m_suggestedCsxTxClockFreqs = new List<double>();
        private List<double> m_suggestedIsxTxClockFreqs = new List<double>();

        /// <summary>
        /// Actual frequencies derived from HfClk. A value of -1.0 means not yet computed, or that
        /// the last lookup failed: HfClk was unknown, the request was not positive, or the divider
        /// was below 1.
        /// </summary>
        private double m_actualCsdModClockFreq = -1.0;
        private double m_actualCsdSenseClockFreq = -1.0;
        private double m_actualCsxModClockFreq = -1.0;
        private double m_actualCsxTxClockFreq = -1.0;
        private double m_actualIsxModClockFreq = -1.0;

        #endregion

        /// <summary>
        /// Only caches the settings here. The tool query and the clock arrive with DesignUpdated,
        /// and ParamsImported swaps in newly imported settings.
        /// </summary>
        public CyClockQuery(CyParameters parameters)
        {
            this.m_parameters = parameters;
            this.m_settings = parameters.Settings;

            parameters.ParamsImported += (sender, e) =>
            {
                this.m_settings = this.m_parameters.Settings;
            };

            // The tool query must be refreshed before UpdateClock, because UpdateClock builds the
            // new CyClock from m_toolQuery.
            parameters.DesignUpdated += (sender, e) =>
            {
                this.m_toolQuery = this.m_parameters.ToolQuery;
                this.UpdateClock();
            };
        }

        #region public properties

        /// <summary>
        /// Both properties pass through to the current CyClock, so they throw if no DesignUpdated
        /// has occurred yet.
        /// </summary>
        public double HfClk { get { return m_clock.HfClk; } }
        public bool IsHfClkKnown { get { return m_clock.IsHfClkKnown; } }

        public double DefaultSenseClockFreq { get { return this.m_defaultSenseClockFreq; } }

        public List<double> SuggestedModClockFreqs { get { return this.m_suggestedModClockFreqs; } }
        /// <summary>
        /// FindAll returns a new list on each call, holding only the mod frequencies of 24000 or
        /// more. Unlike the other properties it is a snapshot that later updates do not change.
        /// </summary>
        public List<double> SuggestedIsxModClockFreqs { get { return this.m_suggestedModClockFreqs.FindAll(x => x >= 24000); } }
        public List<double> SuggestedSenseClockFreqs { get { return this.m_suggestedSenseClockFreqs; } }
        public List<double> SuggestedCsxTxClockFreqs { get { return this.m_suggestedCsxTxClockFreqs; } }
        public List<double> SuggestedIsxTxClockFreqs { get { return this.m_suggestedIsxTxClockFreqs; } }

        public double ActualCsdModClockFreq { get { return this.m_actualCsdModClockFreq; } }
        public double ActualCsdSenseClockFreq { get { return this.m_actualCsdSenseClockFreq; } }
        /// <summary>
        /// Half of the actual CSD sense frequency. When the actual value is the -1.0 sentinel this
        /// gives -0.5, so any negative result, not only -1.0, means unknown.
        /// </summary>
        public double ActualCsdSenseClockAvgFreq { get { return this.m_actualCsdSenseClockFreq / 2; } }
        public double ActualCsxModClockFreq { get { return this.m_actualCsxModClockFreq; } }
        public double ActualCsxTxClockFreq { get { return this.m_actualCsxTxClockFreq; } }
        public double ActualIsxModClockFreq { get { return this.m_actualIsxModClockFreq; } }

        #endregion

        /// <summary>
        /// Replaces the clock and raises OnClockUpdated only when the new HfClk is non-negative and
        /// differs from the previous one by more than FREQ_FUZZ. On the first call there is no
        /// previous clock, so the comparison is made against -1.0. A later DesignUpdated that
        /// leaves HfClk unchanged raises nothing.
        /// </summary>
        private void UpdateClock()
        {
            double oldHfClk = m_clock != null ? m_clock.HfClk : -1.0;
            this.m_clock = new CyClock(this.m_toolQuery);
            double newHfClk = m_clock.HfClk;
            if (newHfClk >= 0.0 && Math.Abs(oldHfClk - newHfClk) > CyClockUtils.FREQ_FUZZ)
            {
                this.m_parameters.OnClockUpdated();
            }
        }

        /// <summary>
        /// Does nothing while HfClk is unknown. Otherwise it defaults unset settings, recomputes
        /// every cached actual frequency and passes the mod clock values to the tool query. Mod
        /// clocks go first because the sense and TX actuals divide by chain dividers derived from
        /// the actual mod frequencies. The suggestion lists are refreshed last, because the CSX and
        /// ISX lists are filtered by the mod frequency settings that may have just been defaulted.
        /// </summary>
        public void UpdateClockParams()
        {
            if (this.m_clock.IsHfClkKnown)
            {
                // Update CSD mod clock
                if (m_settings.CsdModClockFreq <= 0)
                    m_settings.CsdModClockFreq = this.m_toolQuery.MaxModClockFreq;
                // Runs after the defaulting above, so the request is either the user's value or
                // MaxModClockFreq.
                this.UpdateActualCsdModClockFreq();
                // The tool query receives the divided, actual mod frequency rather than the
                // requested one, together with the CSD sense clock source.
                this.m_toolQuery.SetCsdClockParams(this.m_actualCsdModClockFreq, this.m_settings.CsdSenseClockSource);

                // Update CSX mod clock
                if (m_settings.CsxModClockFreq <= 0)
                    m_settings.CsxModClockFreq = this.m_toolQuery.MaxModClockFreq;
                this.UpdateActualCsxModClockFreq();
                this.m_toolQuery.SetCsxClockParams(this.m_actualCsxModClockFreq, this.m_settings.CsxTxClockSource);

                // Update ISX mod clock
                if (m_settings.IsxModClockFreq <= 0)
                    m_settings.IsxModClockFreq = this.m_toolQuery.MaxModClockFreq;
                this.UpdateActualIsxModClockFreq();
                m_toolQuery.SetIsxClockParams(m_settings.IsxModClockFreq);

                // Update sense clock frequencies
                this.UpdateDefaultSenseClockFreq();
                // UpdateDefaultSenseClockFreq runs just before this, so an unset common CSD sense
                // frequency (0 or below) takes the default for the current HfClk.
                if (m_settings.CsdSenseClockFreq <= 0)
                    m_settings.CsdSenseClockFreq = this.m_defaultSenseClockFreq;
                // Uses the CSD chain divider, which depends on the m_actualCsdModClockFreq
                // computed above.
                this.UpdateActualCsdSenseClockFreq();

                // Update CSX column TX clock frequencies
                this.UpdateActualCsxTxClockFreq();

                // Update widgets
                bool changed = false;
                // Each widget is fixed up before its actuals are recomputed, so a sense frequency
                // that was just defaulted gets an actual value in the same pass. The widget data
                // XML is written once after the loop, and only if some widget changed.
                foreach (CyWidget widget in this.m_parameters.Widgets)
                {
                    changed |= this.FixupWidgetClockFreqs(widget);
                    this.UpdateAllActualClockFreq(widget); // because this.ActualCsdModClockFreq might have changed
                }
                if (changed)
                    this.m_parameters.SetWidgetDataXml();

                // Update other info
                this.UpdateSuggestedClockFreqs();
            }
        }

        /// <summary>
        /// Recomputes all four widget-level actuals whatever the widget's mode. For an ISX widget
        /// with a sensor list, each sensor's LX clock is then recomputed. For an encoder dial, a
        /// successful sensor lookup overwrites the ActualIsxTxClockFreq that
        /// UpdateActualWidgetIsxTxClockFreq set just before.
        /// </summary>
        public void UpdateAllActualClockFreq(CyWidget widget)
        {
            this.UpdateActualWidgetSenseClockFreq(widget.Properties);
            this.UpdateActualWidgetRowSenseClockFreq(widget.Properties);
            this.UpdateActualWidgetCsxTxClockFreq(widget.Properties);
            this.UpdateActualWidgetIsxTxClockFreq(widget.Properties);

            if (widget.Mode == CyESensingMode.ISX && widget.Sensors != null)
            {
                // Each sensor's properties are converted with 'as', which gives null for any type
                // other than CyIsxSensorProperties.
                foreach (CyIsxSensor s in widget.Sensors)
                    this.UpdateActualSensorIsxLxClockFreq(s.Properties as CyIsxSensorProperties);
            }
        }

        /// <summary>
        /// Caches the clock's default sense frequency for the current HfClk.
        /// UpdateSuggestedSenseClockFreqs also calls this.
        /// </summary>
        private void UpdateDefaultSenseClockFreq()
        {
            this.m_defaultSenseClockFreq = this.m_clock.GetDefaultSenseClockFreq();
        }

        /// <summary>
        /// Replaces column and row sense frequencies of 0 or below with the cached default and
        /// reports whether anything changed, so the caller can write the widget data. Nothing
        /// changes while HfClk is unknown. Only the property values are tested, not the widget's
        /// mode, and the default must already be current; UpdateClockParams refreshes it before
        /// calling this.
        /// </summary>
        public bool FixupWidgetClockFreqs(CyWidget widget)
        {
            bool changed = false;
            if (this.m_clock.IsHfClkKnown)
            {
                // Sense clock
                if (widget.Properties.SenseClockFreq <= 0)
                {
                    widget.Properties.SenseClockFreq = this.m_defaultSenseClockFreq;
                    changed = true;
                }

                // Row sense clock
                if (widget.Properties.RowSenseClockFreq <= 0)
                {
                    widget.Properties.RowSenseClockFreq = this.m_defaultSenseClockFreq;
                    changed = true;
                }
            }
            return changed;
        }

        /// <summary>
        /// The mod list comes first. Next comes the sense list, which also refreshes the default
        /// sense frequency, and then the two TX lists.
        /// </summary>
        private void UpdateSuggestedClockFreqs()
        {
            this.UpdateSuggestedModClockFreqs();
            this.UpdateSuggestedSenseClockFreqs();
            this.UpdateSuggestedCsxTxClockFreqs();
            this.UpdateSuggestedIsxTxClockFreqs();
        }
        
        /// <summary>
        /// Copies the clock's suggestions into the existing list instance; the cast is an identity
        /// conversion from double.
        /// </summary>
        public void UpdateSuggestedModClockFreqs()
        {
            this.m_suggestedModClockFreqs.Clear();
            foreach (double freq in this.m_clock.GetSuggestedModClockFreqs())
            {
                double freqVal = (double) freq;
                this.m_suggestedModClockFreqs.Add(freqVal);
            }
        }

        /// <summary>
        /// Refreshes m_defaultSenseClockFreq as a side effect before copying the clock's suggested
        /// sense frequencies.
        /// </summary>
        public void UpdateSuggestedSenseClockFreqs()
        {
            this.UpdateDefaultSenseClockFreq();
            this.m_suggestedSenseClockFreqs.Clear();
            foreach (double freq in this.m_clock.GetSuggestedSenseClockFreqs())
            {
                double freqVal = (double)freq;
                this.m_suggestedSenseClockFreqs.Add(freqVal);
            }
        }

        /// <summary>
        /// Filters against the CsxModClockFreq setting rather than the actual mod frequency. With a
        /// setting of 6000, a suggestion of 8000 is dropped and 6000 is kept. A setting of 0 or
        /// below drops every positive suggestion.
        /// </summary>
        public void UpdateSuggestedCsxTxClockFreqs()
        {
            this.m_suggestedCsxTxClockFreqs.Clear();
            // Do not suggest TX clock frequencies that are greater than CSX mod clock
            foreach (double freq in this.m_clock.GetSuggestedCsxTxClockFreqs())
            {
                double freqVal = (double)freq;
                if (freqVal <= m_settings.CsxModClockFreq)
                    this.m_suggestedCsxTxClockFreqs.Add(freqVal);
            }
        }

        /// <summary>
        /// Same filter as the CSX list, using the IsxModClockFreq setting as the upper bound.
        /// </summary>
        public void UpdateSuggestedIsxTxClockFreqs()
        {
            this.m_suggestedIsxTxClockFreqs.Clear();
            // Do not suggest TX clock frequencies that are greater than ISX mod clock
            foreach (double freq in this.m_clock.GetSuggestedIsxTxClockFreqs()) {
                double freqVal = (double)freq;
                if (freqVal <= m_settings.IsxModClockFreq)
                    this.m_suggestedIsxTxClockFreqs.Add(freqVal);
            }
        }

        /// <summary>
        /// Stores the actual CSD mod frequency, or -1.0 when the lookup fails. The request value
        /// that the Try method returns on failure is not used here.
        /// </summary>
        public void UpdateActualCsdModClockFreq()
        {
            double actualFreq;
            if (this.TryGetActualModClockFreq(m_settings.CsdModClockFreq, out actualFreq))
                this.m_actualCsdModClockFreq = actualFreq;
            else
                this.m_actualCsdModClockFreq = -1.0;
        }

        /// <summary>
        /// Depends on the CSD chain divider, so it must follow UpdateActualCsdModClockFreq to use
        /// the current mod clock.
        /// </summary>
        public void UpdateActualCsdSenseClockFreq()
        {
            double actualFreq;
            if (this.TryGetActualCsdSenseClockFreq(m_settings.CsdSenseClockFreq, out actualFreq))
                this.m_actualCsdSenseClockFreq = actualFreq;
            else
                this.m_actualCsdSenseClockFreq = -1.0;
        }

        /// <summary>
        /// Same as the CSD mod update, but reads the CsxModClockFreq setting.
        /// </summary>
        public void UpdateActualCsxModClockFreq()
        {
            double actualFreq;
            if (this.TryGetActualModClockFreq(m_settings.CsxModClockFreq, out actualFreq))
                this.m_actualCsxModClockFreq = actualFreq;
            else
                this.m_actualCsxModClockFreq = -1.0;
        }

        /// <summary>
        /// Uses the common CSX TX frequency from settings, divided through the CSX chain divider,
        /// so it must follow UpdateActualCsxModClockFreq.
        /// </summary>
        public void UpdateActualCsxTxClockFreq()
        {
            double actualFreq;
            if (this.TryGetActualCsxTxClockFreq(m_settings.CsxCommonTxClockFreq, out actualFreq))
                this.m_actualCsxTxClockFreq = actualFreq;
            else
                this.m_actualCsxTxClockFreq = -1.0;
        }

        /// <summary>
        /// Same as the CSD mod update, but reads the IsxModClockFreq setting.
        /// </summary>
        public void UpdateActualIsxModClockFreq()
        { 
            double actualFreq;
            if (this.TryGetActualModClockFreq(m_settings.IsxModClockFreq, out actualFreq))
                this.m_actualIsxModClockFreq = actualFreq;
            else
                this.m_actualIsxModClockFreq = -1.0;
        }

        /// <summary>
        /// Sends one edited widget property to its matching actual-frequency update. It returns
        /// false for property ids that have no derived clock, which tells the caller that nothing
        /// was recomputed.
        /// </summary>
        public bool UpdateActualWidgetProperty(CyWidgetProperties wp, CyEPropertyId propId)
        {

            switch (propId)
            {
                case CyEPropertyId.SenseClockFreq:
                    this.UpdateActualWidgetSenseClockFreq(wp);
                    return true;
                case CyEPropertyId.RowSenseClockFreq:
                    this.UpdateActualWidgetRowSenseClockFreq(wp);
                    return true;
                case CyEPropertyId.CsxTxClockFreq:
                    this.UpdateActualWidgetCsxTxClockFreq(wp);
                    return true;
                case CyEPropertyId.IsxTxClockFreq:
                    this.UpdateActualWidgetIsxTxClockFreq(wp);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Handles only IsxSnsLxClockFreq. sp is cast directly, so for that id it must be
        /// CyIsxSensorProperties or the cast throws InvalidCastException.
        /// </summary>
        public bool UpdateActualSensorProperty(CySensorProperties sp, CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.IsxSnsLxClockFreq:
                    this.UpdateActualSensorIsxLxClockFreq((CyIsxSensorProperties)sp);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Writes the actual sense frequency and half of it as the average PRS frequency; on
        /// failure both become -1.0. The lookup goes through m_parameters.ClockQuery.
        /// </summary>
        public void UpdateActualWidgetSenseClockFreq(CyWidgetProperties wp)
        {
            double actualFreq;
            if (this.m_parameters.ClockQuery.TryGetActualCsdSenseClockFreq(wp.SenseClockFreq, out actualFreq))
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

        /// <summary>
        /// The row clock uses the same CSD sense divider and chain divider path as the column
        /// clock.
        /// </summary>
        public void UpdateActualWidgetRowSenseClockFreq(CyWidgetProperties wp)
        {
            double actualFreq;
            if (this.m_parameters.ClockQuery.TryGetActualCsdSenseClockFreq(wp.RowSenseClockFreq, out actualFreq))
                wp.ActualRowSenseClockFreq = actualFreq;
            else
                wp.ActualRowSenseClockFreq = -1.0;
        }

        /// <summary>
        /// Recomputes from the widget's own CSX TX frequency, even when the common TX clock is
        /// enabled.
        /// </summary>
        public void UpdateActualWidgetCsxTxClockFreq(CyWidgetProperties wp)
        {
            double actualFreq;
            if (this.m_parameters.ClockQuery.TryGetActualCsxTxClockFreq(wp.CsxTxClockFreq, out actualFreq))
            {
                wp.ActualCsxTxClockFreq = actualFreq;
            }
            else
            {
                wp.ActualCsxTxClockFreq = -1.0;
            }
        }

        /// <summary>
        /// Recomputes from the widget's own ISX TX frequency through the ISX chain divider.
        /// </summary>
        public void UpdateActualWidgetIsxTxClockFreq(CyWidgetProperties wp)
        {
            double actualFreq;
            if (this.m_parameters.ClockQuery.TryGetActualIsxTxClockFreq(wp.IsxTxClockFreq, out actualFreq))
            {
                wp.ActualIsxTxClockFreq = actualFreq;
            }
            else
            {
                wp.ActualIsxTxClockFreq = -1.0;
            }
        }

        /// <summary>
        /// ISX sensors share the ISX TX divider logic for their LX clock. For an encoder dial, a
        /// successful lookup also sets the widget's actual TX frequency to the lower of the first
        /// two sensors' GetClockFrequency results, so the dial needs at least two sensors. On
        /// failure only the sensor's value is reset to -1.0, and the widget's value is left as it
        /// is.
        /// </summary>
        public void UpdateActualSensorIsxLxClockFreq(CyIsxSensorProperties sp)
        {
            double actualFreq;
            if (this.m_parameters.ClockQuery.TryGetActualIsxTxClockFreq(sp.IsxSnsLxClockFreq, out actualFreq))
            {
                sp.ActualIsxSnsLxClockFreq = actualFreq;
                if (sp.Sensor.Widget.IsEncoderDial)
                {
                    sp.Sensor.Widget.Properties.ActualIsxTxClockFreq = Math.Min(
                        sp.Sensor.Widget.Sensors[0].Properties.GetClockFrequency(),
                        sp.Sensor.Widget.Sensors[1].Properties.GetClockFrequency());
                }
            }
            else
            {
                sp.ActualIsxSnsLxClockFreq = -1.0;
            }
        }

        /// <summary>
        /// Divides HfClk by the clock's integer divider and rounds with RoundClock; for example,
        /// HfClk 48000 with a divider of 4 gives 12000 before rounding. A request of 0 or below, an
        /// unknown HfClk, or a divider below 1 returns false, with actualFreq set to the unchanged
        /// request.
        /// </summary>
        private bool TryGetActualModClockFreq(double modClkFreq, out double actualFreq)
        {
            if (modClkFreq > 0)
            {
                int div = this.m_clock.GetModClockDivider(modClkFreq);
                if (this.IsHfClkKnown && div >= 1)
                {
                    actualFreq = CyClockUtils.RoundClock(this.HfClk / div);
                    return true;
                }
            }

            actualFreq = modClkFreq;
            return false;
        }

        /// <summary>
        /// Divides HfClk by both the sense divider and the CSD chain divider; for example, 48000 /
        /// 12 / 2 gives 2000 before rounding. The chain divider comes from the cached actual CSD
        /// mod frequency, so UpdateActualCsdModClockFreq must run first for a current result.
        /// </summary>
        private bool TryGetActualCsdSenseClockFreq(double snsClkFreq, out double actualFreq)
        {
            if (snsClkFreq > 0)
            {
                int senseDiv = this.GetCsdSenseClockDivider(snsClkFreq);
                if (this.IsHfClkKnown && senseDiv >= 1)
                {
                    int chainDiv = this.GetCsdChainDivider();
                    actualFreq = CyClockUtils.RoundClock(this.HfClk / senseDiv / chainDiv);

                    return true;
                }
            }

            actualFreq = snsClkFreq;
            return false;
        }

        /// <summary>
        /// Same pattern as the CSD sense lookup, with the CSX TX divider and the chain divider of
        /// the actual CSX mod clock.
        /// </summary>
        private bool TryGetActualCsxTxClockFreq(double txClkFreq, out double actualFreq)
        {
            if (txClkFreq > 0)
            {
                int txDiv = this.GetCsxTxClockDivider(txClkFreq);
                if (this.IsHfClkKnown && txDiv >= 1)
                {
                    int chainDiv = this.GetCsxChainDivider();
                    actualFreq = CyClockUtils.RoundClock(this.HfClk / txDiv / chainDiv);

                    return true;
                }
            }

            actualFreq = txClkFreq;
            return false;
        }


        /// <summary>
        /// Public, unlike the other Try lookups, and uses the chain divider of the actual ISX mod
        /// clock. Widget TX and sensor LX updates both go through it.
        /// </summary>
        public bool TryGetActualIsxTxClockFreq(double txClkFreq, out double actualFreq)
        {
            if (txClkFreq > 0)
            {
                int txDiv = this.GetIsxTxClockDivider(txClkFreq);
                if (this.IsHfClkKnown && txDiv >= 1)
                {
                    int chainDiv = this.GetIsxChainDivider();
                    actualFreq = CyClockUtils.RoundClock(this.HfClk / txDiv / chainDiv);

                    return true;
                }
            }

            actualFreq = txClkFreq;
            return false;
        }

        /**
         * Return whether found the actual clock frequency or not. If not found, 
         * actual frequency will be set to requested.
         */
        public bool TryGetActualWidgetClockFreq(CyWidget widget, out double actualFreq)
        {
            // The request depends on the mode. CSD takes the common sense frequency when it is
            // enabled, CSX takes the common TX frequency when it is enabled, and ISX always takes
            // the widget's own TX frequency. Any other mode throws.
            switch (widget.Mode)
            {
                case CyESensingMode.CSD:
                    double snsClkFreq = this.m_settings.CsdCommonSenseClockEnable ? this.m_settings.CsdSenseClockFreq : widget.Properties.SenseClockFreq;
                    if (this.TryGetActualCsdSenseClockFreq(snsClkFreq, out actualFreq)) return true;
                    actualFreq = snsClkFreq;
                    return false;

                case CyESensingMode.CSX:
                    double txClkFreq = this.m_settings.CsxCommonTxClockEnable ? this.m_settings.CsxCommonTxClockFreq : widget.Properties.CsxTxClockFreq;
                    if (this.TryGetActualCsxTxClockFreq(txClkFreq, out actualFreq)) return true;
                    actualFreq = txClkFreq;
                    return false;

                case CyESensingMode.ISX:
                    txClkFreq = widget.Properties.IsxTxClockFreq;
                    if (this.TryGetActualIsxTxClockFreq(txClkFreq, out actualFreq)) return true;
                    actualFreq = txClkFreq;
                    return false;

                default:
                    throw new ArgumentException("TryGetActualWidgetClockFreq mode");
            }
        }

        /**
         * Return whether found the actual clock frequency or not. If not found, 
         * actual frequency will be set to requested.
         */
        public bool TryGetActualWidgetRowClockFreq(CyWidget widget, out double actualFreq)
        {
            // Only CSD widgets have a separate row clock. CSX and ISX report false with -1.0, not
            // with the requested value as in a failed lookup.
            switch (widget.Mode)
            {
                case CyESensingMode.CSD:
                    double snsClkFreq = this.m_settings.CsdCommonSenseClockEnable ? this.m_settings.CsdSenseClockFreq : widget.Properties.RowSenseClockFreq;
                    if (this.TryGetActualCsdSenseClockFreq(snsClkFreq, out actualFreq)) return true;
                    actualFreq = snsClkFreq;
                    return false;

                case CyESensingMode.CSX:
                case CyESensingMode.ISX:
                    // CSX, ISX do not support row clock
                    actualFreq = -1.0;
                    return false;

                default:
                    throw new ArgumentException("TryGetActualWidgetRowClockFreq mode");
            }
        }

        #region public methods

        /// <summary>
        /// Mod dividers are computed from the cached actual frequencies, so they reflect the last
        /// UpdateActual* call rather than the current settings.
        /// </summary>
        public int GetCsdModClockDivider()
        {
            return this.m_clock.GetModClockDivider(this.ActualCsdModClockFreq);
        }

        public int GetCsxModClockDivider()
        {
            return this.m_clock.GetModClockDivider(this.ActualCsxModClockFreq);
        }

        public int GetIsxModClockDivider()
        {
            return this.m_clock.GetModClockDivider(this.ActualIsxModClockFreq);
        }


        /// <summary>
        /// Chain dividers are looked up from the cached actual mod frequencies, so every sense and
        /// TX divider and actual frequency below depends on those actuals being current.
        /// </summary>
        private int GetCsdChainDivider() { return this.m_clock.GetModClockChainDivider(this.ActualCsdModClockFreq); }
        private int GetCsxChainDivider() { return this.m_clock.GetModClockChainDivider(this.ActualCsxModClockFreq); }
        private int GetIsxChainDivider() { return this.m_clock.GetModClockChainDivider(this.ActualIsxModClockFreq); }


        /// <summary>
        /// The caller supplies the frequency; the overload without an argument uses the common CSD
        /// sense frequency from settings.
        /// </summary>
        public int GetCsdSenseClockDivider(double snsClkFreq)
        {
            int chFreqDiv = GetCsdChainDivider();
            return this.m_clock.GetSenseClockDivider(snsClkFreq, chFreqDiv);
        }

        public int GetCsdSenseClockDivider()
        {
            return this.GetCsdSenseClockDivider(this.m_settings.CsdSenseClockFreq); 
        }

        /// <summary>
        /// Combines the requested TX frequency with the CSX chain divider; the public overload uses
        /// the common CSX TX frequency.
        /// </summary>
        private int GetCsxTxClockDivider(double txFreq)
        {
            int chFreqDiv = GetCsxChainDivider();
            return this.m_clock.GetCsxTxClockDivider(txFreq, chFreqDiv);
        }

        public int GetCsxTxClockDivider()
        {
            return this.GetCsxTxClockDivider(this.m_settings.CsxCommonTxClockFreq);
        }

        /// <summary>
        /// Uses the ISX chain divider with the clock's CSX TX divider calculation.
        /// </summary>
        private int GetIsxTxClockDivider(double txFreq)
        {
            int chFreqDiv = GetIsxChainDivider();
            return this.m_clock.GetCsxTxClockDivider(txFreq, chFreqDiv);
        }

        public int GetIsxTxClockDivider()
        {
            return this.GetIsxTxClockDivider(this.m_settings.CsxCommonTxClockFreq);
        }

        /// <summary>
        /// Returns the divider for the widget's main clock and picks its request the same way
        /// TryGetActualWidgetClockFreq does. Unknown modes throw.
        /// </summary>
        public int GetWidgetClockDivider(CyWidget widget)
        {
            switch (widget.Mode)
            {
                case CyESensingMode.CSD:
                    double snsClkFreq = this.m_settings.CsdCommonSenseClockEnable ? this.m_settings.CsdSenseClockFreq : widget.Properties.SenseClockFreq;
                    return this.m_clock.GetSenseClockDivider(snsClkFreq, this.GetCsdChainDivider());

                case CyESensingMode.CSX:
                    double txClkFreq = this.m_settings.CsxCommonTxClockEnable ? this.m_settings.CsxCommonTxClockFreq : widget.Properties.CsxTxClockFreq;
                    return this.m_clock.GetCsxTxClockDivider(txClkFreq, this.GetCsxChainDivider());

                case CyESensingMode.ISX:
                    txClkFreq = widget.Properties.IsxTxClockFreq;
                    return this.m_clock.GetIsxTxClockDivider(txClkFreq, this.GetIsxChainDivider());

                default:
                    throw new ArgumentException("GetWidgetClockDivider mode");
            }
        }

        /// <summary>
        /// CSX and ISX have no row clock, so their row divider is the widget's main divider.
        /// </summary>
        public int GetWidgetRowClockDivider(CyWidget widget)
        {
            switch (widget.Mode)
            {
                case CyESensingMode.CSD:
                    double snsClkFreq = this.m_settings.CsdCommonSenseClockEnable ? this.m_settings.CsdSenseClockFreq : widget.Properties.RowSenseClockFreq;
                    return this.m_clock.GetSenseClockDivider(snsClkFreq, this.GetCsdChainDivider());

                case CyESensingMode.CSX:
                case CyESensingMode.ISX:
                    // CSX, ISX do not support row clock
                    return this.GetWidgetClockDivider(widget);

                default:
                    throw new ArgumentException("GetWidgetRowClockDivider mode");
            }
        }

        /// <summary>
        /// Turns a chosen divider back into a requested frequency, HfClk / divider / chain divider,
        /// rounded; for example, HfClk 48000 with divider 8 and chain divider 2 gives 3000. Nothing
        /// happens when HfClk is unknown, when the divider is 0, or when it equals the current
        /// divider.
        /// </summary>
        public void SetWidgetClockDivider(CyWidget widget, UInt32 divider)
        {
            if (!this.m_clock.IsHfClkKnown)
                return;

            if (divider < 1)
                return;

            int oldDiv = this.GetWidgetClockDivider(widget);
            if (oldDiv == divider)
                return;

            // Only per-widget values are written. A CSD or CSX widget that uses the common clock,
            // or an ISX encoder dial, keeps its frequency.
            if (widget.IsCsd && !this.m_settings.CsdCommonSenseClockEnable)
            {
                widget.Properties.SenseClockFreq = CyClockUtils.RoundClock(this.m_clock.HfClk / divider / this.GetCsdChainDivider());
            }
            else if (widget.IsCsx && !this.m_settings.CsxCommonTxClockEnable)
            {
                widget.Properties.CsxTxClockFreq = CyClockUtils.RoundClock(this.m_clock.HfClk / divider / this.GetCsxChainDivider());
            }
            else if (widget.IsIsx && !widget.IsEncoderDial)
            {
                widget.Properties.IsxTxClockFreq = CyClockUtils.RoundClock(this.m_clock.HfClk / divider / this.GetIsxChainDivider());
                
            } 
        }

        /// <summary>
        /// For encoder dials only, sets each sensor's LX frequency to the actual ISX mod frequency
        /// divided by that sensor's divider; for example, 24000 / 6 gives 4000 before rounding. The
        /// base is the mod clock rather than HfClk, and dividers needs at least SensorCount
        /// entries. Other widgets are ignored.
        /// </summary>
        public void SetWidgetSensorsClockDividers(CyWidget widget, UInt32[] dividers)
        {
            if (widget.IsEncoderDial) {
                for (int i = 0; i < widget.SensorCount; i++)
                {
                    var sp = (CyIsxSensorProperties)widget.Sensors[i].Properties;
                    sp.IsxSnsLxClockFreq = CyClockUtils.RoundClock(this.ActualIsxModClockFreq / dividers[i]);
                }
            }
        }

        /// <summary>
        /// Row counterpart of SetWidgetClockDivider. Only a CSD widget without the common sense
        /// clock gets a new RowSenseClockFreq; for CSX and ISX the early comparison uses the main
        /// divider.
        /// </summary>
        public void SetWidgetRowClockDivider(CyWidget widget, UInt32 divider)
        {
            if (!this.m_clock.IsHfClkKnown)
                return;

            if (divider < 1)
                return;

            int oldDiv = this.GetWidgetRowClockDivider(widget);
            if (oldDiv == divider)
                return;

            if (widget.IsCsd && !this.m_settings.CsdCommonSenseClockEnable)
            {
                widget.Properties.RowSenseClockFreq = CyClockUtils.RoundClock(this.m_clock.HfClk / divider / this.GetCsdChainDivider());
            }
        }

        // <summary>
        // Gets the maximum mod clock divider.
        // clk = 48 MHz, modClk = 12 MHZ, minModClk = 3 MHz, result = 4
        // </summary>
        public int GetMaxModClockDivider()
        {
            // Reads the tool query through m_parameters rather than the cached field. It returns 1
            // when the high-frequency or maximum mod frequency is not positive.
            double hfClk    = this.m_parameters.ToolQuery.HfClkFreq;
            double modClk   = this.m_parameters.ToolQuery.MaxModClockFreq;
            double minModClk = this.m_parameters.ToolQuery.MinModClockFreq;
            if (hfClk > 0f && modClk > 0f)
                return CyClockUtils.GetClosestPowerOfTwoDivider(modClk, hfClk, minModClk, modClk);
            return 1;
        }

        /// <summary>
        /// Skips validation and returns OK while HfClk is unknown or the request is negative, as
        /// the -1.0 sentinel is. A value of exactly 0 still goes to CheckValidFreq with the tool
        /// query's mod clock range.
        /// </summary>
        public CyCustErr CheckValidCsdModClockFreq(double modClkFreq)
        {
            if (!this.m_clock.IsHfClkKnown || modClkFreq < 0.0)
                return CyCustErr.OK;

            return CyClockUtils.CheckValidFreq(modClkFreq, Resources.ModClockFreq, this.m_toolQuery.MinModClockFreq, this.m_toolQuery.MaxModClockFreq);
        }

        /// <summary>
        /// Applies only when SmartSense is enabled. The floor is 6000 when IsCsdV2 is set and 3000
        /// otherwise, and a value under the floor by less than FREQ_FUZZ still passes.
        /// </summary>
        public CyCustErr CheckCsdModClockFreqMinRange(double modClkFreq)
        {
            double minModClkFreq = this.m_parameters.ToolQuery.IsCsdV2 ? 6000.0 : 3000.0;

            if (this.m_settings.IsSmartSenseEnabled && modClkFreq < minModClkFreq - CyClockUtils.FREQ_FUZZ)
                return new CyCustErr(Resources.CsdModClockFreqWarningFmt, minModClkFreq);

            return CyCustErr.OK;
        }

        /// <summary>
        /// Uses the same range as the CSD mod clock and the same skip rule for an unknown HfClk or
        /// a negative request.
        /// </summary>
        public CyCustErr CheckValidCsxModClockFreq(double modClkFreq)
        {
            if (!this.m_clock.IsHfClkKnown || modClkFreq < 0.0)
                return CyCustErr.Ok;

            return CyClockUtils.CheckValidFreq(modClkFreq, Resources.ModClockFreq, this.m_toolQuery.MinModClockFreq, this.m_toolQuery.MaxModClockFreq);
        }

        /// <summary>
        /// The lower bound is MinIsxModClockFreq instead of the shared minimum mod frequency.
        /// </summary>
        public CyCustErr CheckValidIsxModClockFreq(double modClkFreq)
        {
            if (!this.m_clock.IsHfClkKnown || modClkFreq < 0.0)
                return CyCustErr.Ok;

            return CyClockUtils.CheckValidFreq(modClkFreq, Resources.ModClockFreq, this.m_toolQuery.MinIsxModClockFreq, this.m_toolQuery.MaxModClockFreq);
        }


        /// <summary>
        /// Validates against the tool query's sense clock range; negative requests and an unknown
        /// HfClk pass unchecked.
        /// </summary>
        public CyCustErr CheckValidCsdSenseClockFreq(double snsClkFreq)
        {
            if (!this.m_clock.IsHfClkKnown || snsClkFreq < 0.0)
                return CyCustErr.Ok;

            return CyClockUtils.CheckValidFreq(snsClkFreq, Resources.SenseClockFreq, this.m_toolQuery.MinSenseClockFreq, this.m_toolQuery.MaxSenseClockFreq);
        }

        /// <summary>
        /// Besides the range check, a TX frequency more than FREQ_FUZZ above a positive
        /// CsxModClockFreq setting is an error. This limit is tested first, so its message wins
        /// over a range error.
        /// </summary>
        public CyCustErr CheckValidCsxTxClockFreq(double txClkFreq)
        {
            if (!this.m_clock.IsHfClkKnown || txClkFreq < 0.0)
                return CyCustErr.Ok;            

            if (m_settings.CsxModClockFreq > 0 && txClkFreq > m_settings.CsxModClockFreq + CyClockUtils.FREQ_FUZZ)
                return new CyCustErr(Resources.CsxTxClockLimitation);       

            return CyClockUtils.CheckValidFreq(txClkFreq, Resources.TxClockFreq, this.m_toolQuery.MinCsxTxClockFreq, this.m_toolQuery.MaxCsxTxClockFreq);
        }

        /// <summary>
        /// Same two-step check as CSX, with the IsxModClockFreq limit, the same limitation message
        /// and the ISX TX range.
        /// </summary>
        public CyCustErr CheckValidIsxTxClockFreq(double txClkFreq)
        {
            if (!this.m_clock.IsHfClkKnown || txClkFreq < 0.0)
                return CyCustErr.Ok;

            if (m_settings.IsxModClockFreq > 0 && txClkFreq > m_settings.IsxModClockFreq + CyClockUtils.FREQ_FUZZ)
                return new CyCustErr(Resources.CsxTxClockLimitation);

            return CyClockUtils.CheckValidFreq(txClkFreq, Resources.TxClockFreq, this.m_toolQuery.MinIsxTxClockFreq, this.m_toolQuery.MaxIsxTxClockFreq);
        }

        /// <summary>
        /// A fixed request that depends only on IsCsdV2.
        /// </summary>
        public double GetMultiScanCsxTxClockFreq()
        {
            return this.m_toolQuery.IsCsdV2 ? 1000.0 : 300.0;
        }

        /// <summary>
        /// When the lookup fails the result is the fixed request, not -1.0.
        /// </summary>
        public double GetActualMultiScanCsxTxClockFreq()
        {
            double requestedFreq = this.GetMultiScanCsxTxClockFreq();
            double actualFreq;
            return this.TryGetActualCsxTxClockFreq(requestedFreq, out actualFreq) ? actualFreq : requestedFreq;
        }

        public double GetMultiScanIsxTxClockFreq()
        {
            return this.m_toolQuery.IsCsdV2 ? 1000.0 : 300.0;
        }

        /// <summary>
        /// ISX counterpart, going through the ISX TX and chain dividers.
        /// </summary>
        public double GetActualMultiScanIsxTxClockFreq()
        {
            double requestedFreq = this.GetMultiScanIsxTxClockFreq();
            double actualFreq;
            return this.TryGetActualIsxTxClockFreq(requestedFreq, out actualFreq) ? actualFreq : requestedFreq;
        }

        /// <summary>
        /// Direct and the three PRS sources are accepted on every device. Ssc2 to Ssc5 need IsCsdV2
        /// without IsCsdV2SSC6to10, and the other SSC group needs both flags. Any value not listed
        /// throws ArgumentException.
        /// </summary>
        public bool IsSupportedCsdSenseClockSource(CyEClockSource clockSource)
        {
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
                    return this.m_toolQuery.IsCsdV2 && !this.m_toolQuery.IsCsdV2SSC6to10;

                case CyEClockSource.Ssc6:
                case CyEClockSource.Ssc7:
                case CyEClockSource.Ssc9:
                case CyEClockSource.Ssc10:
                    return this.m_toolQuery.IsCsdV2 && this.m_toolQuery.IsCsdV2SSC6to10;

                default:
                    throw new ArgumentException("clockSource");
            }
        }

        /// <summary>
        /// Lists all eight SSC members; the divider and conversion checks apply only to these
        /// sources.
        /// </summary>
        private static bool IsSscClockSource(CyEClockSource clockSource)
        {
            switch (clockSource)
            {
                case CyEClockSource.Ssc2:
                case CyEClockSource.Ssc3:
                case CyEClockSource.Ssc4:
                case CyEClockSource.Ssc5:
                case CyEClockSource.Ssc6:
                case CyEClockSource.Ssc7:
                case CyEClockSource.Ssc9:
                case CyEClockSource.Ssc10:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// PrsAuto is not counted, so only Prs8 and Prs12 trigger the PRS divider warning.
        /// </summary>
        private static bool IsPrsClockSource(CyEClockSource clockSource)
        {
            switch (clockSource)
            {
                case CyEClockSource.Prs8:
                case CyEClockSource.Prs12:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Unlike IsSupportedCsdSenseClockSource, returns false instead of throwing, and rejects
        /// every SSC source.
        /// </summary>
        public bool IsSupportedSmartSenseClockSource(CyEClockSource clockSource)
        {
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

        /// <summary>
        /// With IsCsdV2SSC6to10 the minimum is a flat 20. Otherwise it is 2^(v-1)+3 for the enum's
        /// integer value v; v = 4 gives 11.
        /// </summary>
        private int GetMinRequriedSscSenseClockDivider(CyEClockSource clockSource)
        {
            if (this.m_toolQuery.IsCsdV2SSC6to10)
            {
                return 20;
            }
            else
            {
                return (int)Math.Pow(2, (int)clockSource - 1) + 3;
            }
        }

        /// <summary>
        /// With IsCsdV2SSC6to10 the value is a flat 160. Otherwise it is 2^(v-1)-1 for the enum's
        /// integer value v; v = 4 gives 7.
        /// </summary>
        private int GetMinRecommendedSscSenseClockDivider(CyEClockSource clockSource)
        {
            if (this.m_toolQuery.IsCsdV2SSC6to10)
            {
                return 160;
            }
            else
            {
                return (int) Math.Pow(2, (int)clockSource - 1) - 1;
            }
        }

        /// <summary>
        /// Maximum divider for a PRS source: (2^r - 1) / ((2^s - 1) * 2) for resolution value r and
        /// source value s, truncated. For example, r = 10 and s = 8 give 1023 / 510, which
        /// truncates to 2. Without IsCsdV2, the quotient is multiplied by the CSD mod divider
        /// before truncation when the sense clock is not chained.
        /// </summary>
        private int GetMaxRecommendedPrsSenseClockDivider(CyEClockSource clockSource, CyEScanResolution resolution)
        {
            // maximum sense clock divider of resolution bits PRS
            if (this.m_toolQuery.IsCsdV2)
            {
                return
                    (int) ((Math.Pow(2.0, (double)resolution) - 1) /
                    ((Math.Pow(2.0, (double)clockSource) - 1) * 2));
            }
            else
            {
                // maximum sense clock divider of resolution bits PRS
                double senseClkDiv =
                    (Math.Pow(2.0, (double) resolution) - 1) /
                    ((Math.Pow(2.0, (double)clockSource) - 1) * 2);

                if (false == this.m_toolQuery.IsSenseClockChained)
                {
                    senseClkDiv *= GetCsdModClockDivider();
                }

                return (int)senseClkDiv;
            }
        }

        /// <summary>
        /// For example, an enum value of 4 gives 2^4 - 1 = 15. Callers require a conversion count
        /// that is at least this number and a multiple of it.
        /// </summary>
        private int GetMinRecommendedConvNum(CyEClockSource clockSource)
        {
            // min recommended number of conversions for widget; required to obtain correct sense clock source;
            // max resetion - 1
            return (int)Math.Pow(2, (int)clockSource) - 1;
        }

        /// <summary>
        /// Returns the first error it finds. It checks for an unsupported source, then, with
        /// IsCsdV2, for SmartSense combined with an SSC source, then for an SSC divider below the
        /// required minimum. The divider is checked once for the common sense clock, or for each
        /// CSD widget (and the row clock of 2D widgets) with the widget named in the message.
        /// Devices without IsCsdV2 stop after the support check.
        /// </summary>
        public CyCustErr CheckValidCsdSenseClockSource()
        {
            CyEClockSource csdSnsClkSrc = this.m_settings.CsdSenseClockSource;

            if (!this.IsSupportedCsdSenseClockSource(csdSnsClkSrc))
                return new CyCustErr(Resources.CsdSenseClockSourceInvalid);

            if (this.m_toolQuery.IsCsdV2)
            {
                if (this.m_settings.IsSmartSenseEnabled && !this.IsSupportedSmartSenseClockSource(csdSnsClkSrc))
                {
                    return new CyCustErr(Resources.SmartSenseSscClockSourceErr);
                }

                if (IsSscClockSource(csdSnsClkSrc))
                {
                    int minSenseClkDiv = GetMinRequriedSscSenseClockDivider(csdSnsClkSrc);

                    if (this.m_settings.CsdCommonSenseClockEnable)
                    {
                        int actDiv = GetCsdSenseClockDivider();

                        if (actDiv < minSenseClkDiv)
                            return new CyCustErr(Resources.CsdSenseClockSourceErrorFmt, "CSD");
                    }
                    else
                    {
                        foreach (CyWidget w in from w in this.m_parameters.Widgets where w.IsCsd select w)
                        {
                            int actDiv = GetCsdSenseClockDivider(w.Properties.SenseClockFreq);

                            if (actDiv < minSenseClkDiv)
                                return new CyCustErr(Resources.CsdSenseClockSourceErrorFmt, w.Name);

                            if (w.Is2D)
                            {
                                actDiv = GetCsdSenseClockDivider(w.Properties.RowSenseClockFreq);

                                if (actDiv < minSenseClkDiv)
                                    return new CyCustErr(Resources.CsdSenseClockSourceErrorFmt, w.Name);
                            }
                        }
                    }
                }
            }

            return CyCustErr.Ok;
        }

        /// <summary>
        /// Produces warnings only, and none while SmartSense is on. The SSC branch checks the
        /// recommended dividers and then the conversion counts, and the PRS branch checks each CSD
        /// widget's divider against its resolution-based maximum. The first warning found is
        /// returned.
        /// </summary>
        public CyCustErr GetCsdSenseClockSourceWarning()
        {
            CyCustErr err = CyCustErr.Ok;

            if (this.m_settings.IsSmartSenseEnabled)
                return err;

            CyEClockSource csdSnsClkSrc = this.m_settings.CsdSenseClockSource;

            if (this.m_toolQuery.IsCsdV2 && IsSscClockSource(csdSnsClkSrc))
            {
                int rlSenseClkDiv = GetMinRecommendedSscSenseClockDivider(csdSnsClkSrc);

                if (this.m_settings.CsdCommonSenseClockEnable)
                {
                    int actDiv = GetCsdSenseClockDivider();

                    if (actDiv < rlSenseClkDiv)
                        return new CyCustErr(Resources.CsdSenseClockSourceWarningFmt, "CSD");
                }
                else
                {
                    foreach (CyWidget w in from w in this.m_parameters.Widgets where w.IsCsd select w)
                    {
                        int actDiv = GetCsdSenseClockDivider(w.Properties.SenseClockFreq);

                        if (actDiv < rlSenseClkDiv)
                            return new CyCustErr(Resources.CsdSenseClockSourceWarningFmt, w.Name);

                        if (w.Is2D)
                        {
                            actDiv = GetCsdSenseClockDivider(w.Properties.RowSenseClockFreq);

                            if (actDiv < rlSenseClkDiv)
                                return new CyCustErr(Resources.CsdSenseClockSourceWarningFmt, w.Name);
                        }
                    }
                }

                // Conversion counts are checked in both common and per-widget modes, with dividers
                // from GetWidgetClockDivider. With minConv 15, counts of 15 and 30 pass, while 7
                // or 20 warn.
                int minConv = GetMinRecommendedConvNum(csdSnsClkSrc);

                foreach (CyWidget w in from w in this.m_parameters.Widgets where w.IsCsd select w)
                {
                    int convNum = GetCsdConversionsNumber(w.Properties.ScanResolution, GetWidgetClockDivider(w));

                    if (convNum < minConv || convNum % minConv != 0)
                    {
                        return new CyCustErr(Resources.CsdSenseClockSourceResolutionWarningFmt, w.Name);
                    }

                    if (w.Is2D)
                    {
                        convNum = GetCsdConversionsNumber(w.Properties.ScanResolution, GetWidgetRowClockDivider(w));

                        if (convNum < minConv || convNum % minConv != 0)
                        {
                            return new CyCustErr(Resources.CsdSenseClockSourceResolutionWarningFmt, w.Name);
                        }
                    }
                }
            }

            if (IsPrsClockSource(csdSnsClkSrc))
            {
                foreach (CyWidget w in from w in this.m_parameters.Widgets where w.IsCsd select w)
                {
                    // The maximum depends on each widget's scan resolution, so it is recomputed
                    // per widget, and the 2D row divider is held to the same limit.
                    int maxPrsSenseClockDiv = GetMaxRecommendedPrsSenseClockDivider(csdSnsClkSrc, w.Properties.ScanResolution);

                    int requestedSenseClockDiv = GetWidgetClockDivider(w);

                    if (requestedSenseClockDiv > maxPrsSenseClockDiv)
                        return new CyCustErr(Resources.CsdSenseClockSourceWarningFmt, w.Name);

                    if (w.Is2D)
                    {
                        int requestedSenseClockDiv2D = GetWidgetRowClockDivider(w);
                        if (requestedSenseClockDiv2D > maxPrsSenseClockDiv)
                            return new CyCustErr(Resources.CsdSenseClockSourceWarningFmt, w.Name);
                    }
                }
            }

            return err;
        }

        /// <summary>
        /// Follows the CSD warning, limited to IsCsdV2 with an SSC TX source. It checks the
        /// dividers against the recommended minimum, then each CSX widget's NumConversions, which
        /// must be at least the minimum conversion count and a multiple of it. Unlike the CSD
        /// warning, SmartSense does not exempt it.
        /// </summary>
        public CyCustErr GetCsxTxClockSourceWarning()
        {
            CyCustErr err = CyCustErr.Ok;

            CyEClockSource csxTxClkSrc = this.m_settings.CsxTxClockSource;

            if (this.m_toolQuery.IsCsdV2 && IsSscClockSource(csxTxClkSrc))
            {
                int rlSenseClkDiv = GetMinRecommendedSscSenseClockDivider(csxTxClkSrc);

                if (this.m_settings.CsxCommonTxClockEnable)
                {
                    int actDiv = GetCsxTxClockDivider();

                    if (actDiv < rlSenseClkDiv)
                        return new CyCustErr(Resources.CsxTxClockSourceWarningFmt, "CSX");
                }
                else
                {
                    foreach (CyWidget w in from w in this.m_parameters.Widgets where w.IsCsx select w)
                    {
                        int actDiv = GetCsxTxClockDivider(w.Properties.CsxTxClockFreq);

                        if (actDiv < rlSenseClkDiv)
                            return new CyCustErr(Resources.CsxTxClockSourceWarningFmt, w.Name);
                    }
                }
            }

            // Num Conv Checking
            if (this.m_toolQuery.IsCsdV2 && IsSscClockSource(csxTxClkSrc))
            {
                int minConv = GetMinRecommendedConvNum(csxTxClkSrc);

                foreach (CyWidget w in from w in this.m_parameters.Widgets where w.IsCsx select w)
                {
                    int convNum = w.Properties.NumConversions;

                    if (convNum < minConv || convNum % minConv != 0)
                    {
                        return new CyCustErr(Resources.CsxTxClockSourceNumConvWarningFmt, w.Name);
                    }

                }
            }

            return err;
        }

        /// <summary>
        /// Estimates the conversions for resolution value r and divider d. With IsCsdV2SSC6to10 or
        /// resolution _16 it is (2^r - 1) / d truncated; r = 8 and d = 5 give 51. Otherwise it
        /// first subtracts an overhead of 2, 3 or 4 (for an actual mod clock up to 12000, up to
        /// 24000, or above, each plus FREQ_FUZZ) and d/2 in integer division; r = 8 and d = 4 at
        /// 24000 give (255 - 3 - 2) / 4 = 62.
        /// </summary>
        private int GetCsdConversionsNumber(CyEScanResolution resolution, int snsClkDiv)
        {
            if (this.m_toolQuery.IsCsdV2SSC6to10 || resolution == CyEScanResolution._16)
            {
                return (int)((Math.Pow(2.0, (double)resolution) - 1) / (double)snsClkDiv);
            }
            else
            {
                double modClkFreq = this.ActualCsdModClockFreq;

                int dfltSnsClkDiv = 
                    (modClkFreq <= 12000.0 + CyClockUtils.FREQ_FUZZ) ? 2 : 
                    ((modClkFreq <= 24000.0 + CyClockUtils.FREQ_FUZZ) ? 3 : 4);

                return (int)((Math.Pow(2.0, (double)resolution) - 1 - dfltSnsClkDiv - (snsClkDiv / 2)) / (double)snsClkDiv);
            }
        }

        /// <summary>
        /// TX clock sources exist only when IsCsdV2 is set; without it, every source is reported as
        /// unsupported.
        /// </summary>
        public bool HasCsxTxClockSource()
        {
            return this.m_toolQuery.IsCsdV2;
        }

        /// <summary>
        /// Prs8 and Prs12 are never valid TX sources. The SSC groups follow the same device flags
        /// as the CSD sense source, and values not listed throw.
        /// </summary>
        public bool IsSupportedCsxTxClockSource(CyEClockSource clockSource)
        {
            if (!HasCsxTxClockSource())
                return false;

            switch (clockSource)
            {
                case CyEClockSource.Direct:
                case CyEClockSource.PrsAuto:
                    return true;

                case CyEClockSource.Ssc2:
                case CyEClockSource.Ssc3:
                case CyEClockSource.Ssc4:
                case CyEClockSource.Ssc5:
                    return this.m_toolQuery.IsCsdV2 && !this.m_toolQuery.IsCsdV2SSC6to10;

                case CyEClockSource.Ssc6:
                case CyEClockSource.Ssc7:
                case CyEClockSource.Ssc9:
                case CyEClockSource.Ssc10:
                    return this.m_toolQuery.IsCsdV2 && this.m_toolQuery.IsCsdV2SSC6to10;

                case CyEClockSource.Prs8:
                case CyEClockSource.Prs12:
                    return false;

                default:
                    throw new ArgumentException("clockSource");
            }
        }

        /// <summary>
        /// Without a TX clock source this passes at once. Otherwise it rejects an unsupported
        /// source and an SSC divider below the required minimum, for the common TX clock or for
        /// each CSX widget; there is no row check.
        /// </summary>
        public CyCustErr CheckValidCsxTxClockSource()
        {
            if (HasCsxTxClockSource())
            {
                CyEClockSource csxTxClkSrc = this.m_settings.CsxTxClockSource;

                if (!IsSupportedCsxTxClockSource(csxTxClkSrc))
                    return new CyCustErr(Resources.CsxTxClockSourceInvalid);

                if (IsSscClockSource(csxTxClkSrc))
                {
                    int minSenseClkDiv = GetMinRequriedSscSenseClockDivider(csxTxClkSrc);

                    if (this.m_settings.CsxCommonTxClockEnable)
                    {
                        int actDiv = GetCsxTxClockDivider();
                        if (actDiv < minSenseClkDiv)
                            return new CyCustErr(Resources.CsxTxClockSourceErrorFmt, "CSX");
                    }
                    else
                    {
                        foreach (CyWidget w in from w in this.m_parameters.Widgets where w.IsCsx select w)
                        {
                            int actDiv = GetCsxTxClockDivider(w.Properties.CsxTxClockFreq);
                            if (actDiv < minSenseClkDiv)
                                return new CyCustErr(Resources.CsxTxClockSourceErrorFmt, w.Name);
                        }
                    }
                }
            }

            return CyCustErr.Ok;
        }

        // ISX
        public bool HasIsxTxClockSource()
        {
            // ISX follows CSX here: a TX source exists only when IsCsdV2 is set.
            return this.m_toolQuery.IsCsdV2;
        }

        /// <summary>
        /// Uses the same acceptance rules as IsSupportedCsxTxClockSource, including throwing for
        /// values not listed.
        /// </summary>
        public bool IsSupportedIsxTxClockSource(CyEClockSource clockSource)
        {
            if (!HasIsxTxClockSource())
                return false;

            switch (clockSource)
            {
                case CyEClockSource.Direct:
                case CyEClockSource.PrsAuto:
                    return true;

                case CyEClockSource.Ssc2:
                case CyEClockSource.Ssc3:
                case CyEClockSource.Ssc4:
                case CyEClockSource.Ssc5:
                    return this.m_toolQuery.IsCsdV2 && !this.m_toolQuery.IsCsdV2SSC6to10;

                case CyEClockSource.Ssc6:
                case CyEClockSource.Ssc7:
                case CyEClockSource.Ssc9:
                case CyEClockSource.Ssc10:
                    return this.m_toolQuery.IsCsdV2 && this.m_toolQuery.IsCsdV2SSC6to10;

                case CyEClockSource.Prs8:
                case CyEClockSource.Prs12:
                    return false;

                default:
                    throw new ArgumentException("clockSource");
            }
        }

        #endregion

        #region DRC

        /// <summary>
        /// Yields Error entries lazily: first the mod clock, source and common-frequency checks for
        /// each sensing mode present in the design, then the per-widget frequency checks for every
        /// widget. Each message is prefixed with the mode's settings name. As an iterator, nothing
        /// runs until it is enumerated, and a caller that stops early skips the later checks.
        /// </summary>
        public IEnumerable<CyDRCInfo_v1> GetClockDRCs()
        {
            CyCustErr err;

            if (this.m_settings.HasCsdWidgets)
            {
                err = CheckValidCsdModClockFreq(m_settings.CsdModClockFreq);
                if (err.IsNotOk)
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, String.Format("{0}: {1}", Resources.CsdSettings, err.Message));

                err = CheckValidCsdSenseClockSource();
                if (err.IsNotOk)
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, String.Format("{0}: {1}", Resources.CsdSettings, err.Message));

                // The common frequency is checked here only when it is enabled; GetWidgetClockDRCs
                // checks the per-widget values only when it is off.
                if (this.m_settings.CsdCommonSenseClockEnable)
                {
                    err = CheckValidCsdSenseClockFreq(m_settings.CsdSenseClockFreq);
                    if (err.IsNotOk)
                        yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, String.Format("{0}: {1}", Resources.CsdSettings, err.Message));
                }
            }

            if (this.m_settings.HasCsxWidgets)
            {
                err = CheckValidCsxModClockFreq(m_settings.CsxModClockFreq);
                if (err.IsNotOk)
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, String.Format("{0}: {1}", Resources.CsxSettings, err.Message));

                err = CheckValidCsxTxClockSource();
                if (err.IsNotOk)
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, String.Format("{0}: {1}", Resources.CsxSettings, err.Message));

                if (this.m_settings.CsxCommonTxClockEnable)
                {
                    err = CheckValidCsxTxClockFreq(m_settings.CsxCommonTxClockFreq);
                    if (err.IsNotOk)
                        yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, String.Format("{0}: {1}", Resources.CsxSettings, err.Message));
                }
            }

            // ISX has no common TX clock, so only its mod frequency is checked at this level.
            if (this.m_settings.HasIsxWidgets)
            {
                err = CheckValidIsxModClockFreq(m_settings.IsxModClockFreq);
                if (err.IsNotOk)
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, String.Format("{0}: {1}", Resources.IsxSettings, err.Message));
            }

            foreach (CyWidget widget in this.m_parameters.Widgets)
            {
                foreach (CyDRCInfo_v1 drcErr in this.GetWidgetClockDRCs(widget))
                    yield return drcErr;
            }
        }

        /// <summary>
        /// Checks only per-widget values that are in use and positive: CSD sense and, for 2D
        /// widgets, row frequencies when neither SmartSense nor the common sense clock is on; CSX
        /// TX when the common TX clock is off; and ISX TX for any ISX widget. Values of 0 or below
        /// are skipped.
        /// </summary>
        private IEnumerable<CyDRCInfo_v1> GetWidgetClockDRCs(CyWidget widget)
        {
            CyDRCInfo_v1 drcErr;

            if (widget.IsCsd && !this.m_settings.IsSmartSenseEnabled && !this.m_settings.CsdCommonSenseClockEnable)
            {
                if (widget.Properties.SenseClockFreq > 0.0)
                {
                    drcErr = GetDrcErrorForWidgetProperty(widget.Properties, CyEPropertyId.SenseClockFreq);
                    if (drcErr != null)
                        yield return drcErr;
                }

                if (widget.Is2D && widget.Properties.RowSenseClockFreq > 0.0)
                {
                    drcErr = GetDrcErrorForWidgetProperty(widget.Properties, CyEPropertyId.RowSenseClockFreq);
                    if (drcErr != null)
                        yield return drcErr;
                }
            }

            if (widget.IsCsx && !this.m_settings.CsxCommonTxClockEnable && widget.Properties.CsxTxClockFreq > 0.0)
            {
                drcErr = GetDrcErrorForWidgetProperty(widget.Properties, CyEPropertyId.CsxTxClockFreq);
                if (drcErr != null)
                    yield return drcErr;
            }

            if (widget.IsIsx && widget.Properties.IsxTxClockFreq > 0.0)
            {
                drcErr = GetDrcErrorForWidgetProperty(widget.Properties, CyEPropertyId.IsxTxClockFreq);
                if (drcErr != null)
                    yield return drcErr;
            }
        }

        /// <summary>
        /// Asks the properties for their own error on the given property and wraps it with the
        /// widget name and the property's display name. It returns null when the property is OK,
        /// and callers then yield nothing.
        /// </summary>
        private static CyDRCInfo_v1 GetDrcErrorForWidgetProperty(CyWidgetProperties props, CyEPropertyId propId)
        {
            CyCustErr err = props.GetError(propId);
            if (err.IsNotOk)
            {
                string msg = string.Format(Resources.WidgetParamDrcFmt, props.Widget.Name, props.GetPropertyDisplayName(propId), err.Message);
                return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, msg);
            }
            return null;
        }

        #endregion
    }
}
