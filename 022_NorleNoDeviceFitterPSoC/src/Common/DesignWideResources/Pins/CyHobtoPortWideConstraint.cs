/*
 * Tracks the signals that pins placed in one port share port-wide, and checks whether a further
 * pin still fits. Add records each CyPkIOCell's output enable paired with whether it is
 * registered, its port adapter output, and those of its clock, clock-enable and reset signals that
 * count as routed digital signals. CanAdd checks a candidate cell against these lists and rejects
 * it when the port already holds four output-enable pairs and the cell would bring a new one.
 * GetSettings turns a cell's slew, hysteresis, port adapter and synchronous clocking into
 * CyPortWideSetting entries, each naming the setting, its value and the pin that causes it.
 */
using System;
using System.Collections.Generic;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins
{
    /// <summary>
    /// Extends the base port-wide constraint with output-enable, port adapter and routed
    /// clock/enable/reset tracking; cells that are not CyPkIOCell get only the base handling plus
    /// slew and hysteresis settings.
    /// </summary>
    class CyHobtoPortWideConstraint : CyPkPortWideConstraint
    {
        #region Constants

        /// <summary>
        /// These strings become the DisplayName of each CyPortWideSetting that GetSettings emits,
        /// so they identify the same setting across different pins of one port.
        /// </summary>
        protected const string SETTING_SLEW                = "Slew Rate";
        protected const string SETTING_PA                  = "Port Adapter Signal";
        protected const string SETTING_INCLK               = "Input Clock";
        protected const string SETTING_INCLK_POL           = "Input Clock Polarity";
        protected const string SETTING_INCLK_EN            = "Input Clock Enable";
        protected const string SETTING_INCLK_EN_POL        = "Input Clock Enable Polarity";
        protected const string SETTING_INCLK_EN_MODE       = "Input Clock Enable Mode";
        protected const string SETTING_IN_RESET            = "Input Reset";
        protected const string SETTING_IN_RESET_POL        = "Input Reset Polarity";
        protected const string SETTING_OUT_CLOCK           = "Output Clock";
        protected const string SETTING_OUT_CLOCK_POL       = "Output Clock Polarity";
        protected const string SETTING_OUT_CLOCK_EN        = "Output Clock Enable";
        protected const string SETTING_OUT_CLOCK_EN_POL    = "Output Clock Enable Polarity";
        protected const string SETTING_OUT_CLOCK_EN_MODE   = "Output Clock Enable Mode";
        protected const string SETTING_OUT_RESET           = "Output Reset";
        protected const string SETTING_OUT_RESET_POL       = "Output Reset Polarity";
        protected const string SETTING_INPUT_HYSTERESIS    = "Input Hysteresis";
        
        /// <summary>
        /// Checked only in CanAdd; Add itself appends without looking at this limit.
        /// </summary>
        private const int MAX_OE_SIGNALS = 4;
        private const int MAX_PORTWIDE_DSI_SIGNALS = 4;

        #endregion


        #region Instance data

        /// <summary>
        /// Each entry pairs an output-enable signal with whether it is registered; Tuple equality
        /// compares both parts, so the same signal used once registered and once unregistered takes
        /// two entries.
        /// </summary>
        private List<Tuple<CySignal, bool>> m_oeSignals;
        // collection of in-clocks, in-clk-enables, in-resets, out-clocks, out-clk-enables, out-resets
        private List<CySignal> m_dsiSignals;
        /// <summary>
        /// Holds the PaOut of the most recently added cell that had a non-empty one, since each
        /// such Add overwrites it.
        /// </summary>
        private CySignal m_pa;

        #endregion


        #region Constructors / Initialization

        /// <summary>
        /// Starts with no port adapter signal and empty output-enable and routed-signal lists.
        /// </summary>
        internal CyHobtoPortWideConstraint(int portNum)
            :base(portNum)
        {
            Reset();
        }

        /// <summary>
        /// Builds new lists from the other instance's lists, so adding to the copy does not change
        /// the original; the CySignal and tuple entries themselves are shared.
        /// </summary>
        internal CyHobtoPortWideConstraint(CyHobtoPortWideConstraint other)
            : base(other)
        {            
            m_pa = other.m_pa;
            m_dsiSignals = new List<CySignal>(other.m_dsiSignals);
            m_oeSignals = new List<Tuple<CySignal, bool>>(other.m_oeSignals);
        }


        /// <summary>
        /// Returns a copy through the copy constructor, so its lists can grow independently of this
        /// instance.
        /// </summary>
        internal override CyPkPortWideConstraint Clone()
        {
            return new CyHobtoPortWideConstraint(this);
        }

        /// <summary>
        /// Gives the constructor fresh empty lists; after it, Add and CanAdd can run without a null
        /// check on the lists.
        /// </summary>
        private void Reset()
        {
            m_pa = null;
            m_oeSignals = new List<Tuple<CySignal, bool>>();
            m_dsiSignals = new List<CySignal>();
        }

        #endregion


        #region Add / CanAdd methods


        /// <summary>
        /// Calls the base Add first, then folds this cell's signals into the port-wide lists,
        /// skipping any already present so that pins sharing a signal add it once.
        /// </summary>
        internal override void Add(ICyPkIOCell cell, int portIndex)
        {
            base.Add(cell, portIndex);

            var hobCell = cell as CyPkIOCell;
            if (hobCell != null)
            {
                // The polarities read here are discarded; only the signals are needed to track
                // port-wide usage.
                CyPolarity pol;
                
                CySignal inClk = hobCell.GetInClock(out pol);
                CySignal inClkEn = hobCell.InClkEnable;
                CySignal inReset = hobCell.GetInReset(out pol);

                CySignal outClk = hobCell.GetOutClock(out pol);
                CySignal outClkEn = hobCell.OutClkEnable;
                CySignal outReset = hobCell.GetOutReset(out pol);

                CySignal oe = hobCell.GetOE(out _);
                if (!IsNullOrEmpty(oe))
                {
                    // The registered flag is part of the key, so this pair matches CanAdd's check,
                    // which builds the same tuple.
                    bool syncOE = IsSyncOE(hobCell);
                    var tuple = Tuple.Create(oe, syncOE);
                    if (!m_oeSignals.Contains(tuple))
                        m_oeSignals.Add(tuple);
                }

                // A cell without a port adapter output leaves the earlier m_pa in place rather
                // than clearing it.
                if (!IsNullOrEmpty(hobCell.PaOut))
                    m_pa = hobCell.PaOut;

                // IsDSISignal compares against m_pa, so the update of m_pa above also keeps this
                // cell's port adapter signal out of m_dsiSignals.
                if (IsDSISignal(inClk, hobCell) && !m_dsiSignals.Contains(inClk))
                    m_dsiSignals.Add(inClk);
                if (IsDSISignal(inClkEn, hobCell) && !m_dsiSignals.Contains(inClkEn))
                    m_dsiSignals.Add(inClkEn);
                if (IsDSISignal(inReset, hobCell) && !m_dsiSignals.Contains(inReset))
                    m_dsiSignals.Add(inReset);
                if (IsDSISignal(outClk, hobCell) && !m_dsiSignals.Contains(outClk))
                    m_dsiSignals.Add(outClk);
                if (IsDSISignal(outClkEn, hobCell) && !m_dsiSignals.Contains(outClkEn))
                    m_dsiSignals.Add(outClkEn);
                if (IsDSISignal(outReset, hobCell) && !m_dsiSignals.Contains(outReset))
                    m_dsiSignals.Add(outReset);
            }
        }

        /// <summary>
        /// Adds this class's entries after the base settings, each tagged with the cell name as its
        /// cause.
        /// </summary>
        protected override IList<CyPortWideSetting> GetSettings(ICyPkIOCell cell)
        {
            IList<CyPortWideSetting> settings = base.GetSettings(cell);


            // Slew is reported only for pins that use their output, and hysteresis only for SIO
            // pins that use their input.
            if (cell.IsOutputUsed)
                settings.Add(new CyPortWideSetting(SETTING_SLEW, cell.Slew.ToString(), cell.Name));
            if (cell.IsInputUsed && cell.IsSIO)
                settings.Add(new CyPortWideSetting(SETTING_INPUT_HYSTERESIS, cell.SioHystSetting.ToString(), cell.Name));
            var hobCell = cell as CyPkIOCell;
            if (hobCell != null)
            {
                // pa out
                if (!IsNullOrEmpty(hobCell.PaOut))
                {                                       
                    settings.Add(new CyPortWideSetting(SETTING_PA, hobCell.PaOut.Name, hobCell.Name));
                }
                
                // Input settings
                if (IsSyncInput(hobCell))
                {                    
                    CyPolarity pol;                    
                    // pol is read straight after each Get call because the next Get call
                    // overwrites it; the clock polarity must be recorded before GetInReset runs.
                    CySignal inClk = hobCell.GetInClock(out pol);                    
                    if (!IsNullOrEmpty(inClk))
                    {
                        settings.Add(new CyPortWideSetting(SETTING_INCLK, inClk.Name, hobCell.Name));
                        settings.Add(new CyPortWideSetting(SETTING_INCLK_POL, pol.ToString(), hobCell.Name));

                        CySignal inClkEn = hobCell.InClkEnable;
                        // The enable entry is always added once an input clock exists, with a null
                        // value when there is no enable, so a pin without an enable still
                        // contributes a setting.
                        string InClkEnName = IsNullOrEmpty(inClkEn) ? null : inClkEn.Name.Value;
                        settings.Add(new CyPortWideSetting(SETTING_INCLK_EN, InClkEnName, hobCell.Name));

                        // Polarity and mode are reported only when an enable signal is present.
                        if (!IsNullOrEmpty(inClkEn))
                        {
                            settings.Add(new CyPortWideSetting(SETTING_INCLK_EN_POL, hobCell.InClkEnablePolarity.ToString(), hobCell.Name));
                            settings.Add(new CyPortWideSetting(SETTING_INCLK_EN_MODE, hobCell.InEnableMode.ToString(), hobCell.Name));
                        }

                        // Reset follows the same pattern as the enable: a name entry (possibly
                        // null) always, and a polarity entry only when a reset exists.
                        CySignal inReset = hobCell.GetInReset(out pol);
                        string inResetName = IsNullOrEmpty(inReset) ? null : inReset.Name.Value;                        
                        settings.Add(new CyPortWideSetting(SETTING_IN_RESET, inResetName, hobCell.Name));
                        if (!IsNullOrEmpty(inReset))
                        {
                            settings.Add(new CyPortWideSetting(SETTING_IN_RESET_POL, pol.ToString(), hobCell.Name));
                        }
                    }
                }
                // Output settings
                if (IsSyncOutput(hobCell) || IsSyncOE(hobCell))
                {
                    // Output clocking is reported when either the output data or the output enable
                    // is registered, since both depend on the output clock.
                    CyPolarity pol;
                    CySignal outClk = hobCell.GetOutClock(out pol);
                    if (!IsNullOrEmpty(outClk))
                    {
                        settings.Add(new CyPortWideSetting(SETTING_OUT_CLOCK, outClk.Name, hobCell.Name));
                        settings.Add(new CyPortWideSetting(SETTING_OUT_CLOCK_POL, pol.ToString(), hobCell.Name));

                        CySignal outClkEn = hobCell.OutClkEnable;
                        string outClkEnName = IsNullOrEmpty(outClkEn) ? null : outClkEn.Name.Value;
                        settings.Add(new CyPortWideSetting(SETTING_OUT_CLOCK_EN, outClkEnName, hobCell.Name));

                        if (!IsNullOrEmpty(outClkEn))
                        {
                            settings.Add(new CyPortWideSetting(SETTING_OUT_CLOCK_EN_POL, hobCell.OutClkEnablePolarity.ToString(), hobCell.Name));
                            settings.Add(new CyPortWideSetting(SETTING_OUT_CLOCK_EN_MODE, hobCell.OutEnableMode.ToString(), hobCell.Name));
                        }

                        CySignal outReset = hobCell.GetOutReset(out pol);
                        string outResetName = IsNullOrEmpty(outReset) ? null : outReset.Name.Value;
                        settings.Add(new CyPortWideSetting(SETTING_OUT_RESET, outResetName, hobCell.Name));
                        if (!IsNullOrEmpty(outReset))
                        {
                            settings.Add(new CyPortWideSetting(SETTING_OUT_RESET_POL, pol.ToString(), hobCell.Name));
                        }
                    }                    
                }                
            }
            return settings;
        }


        /// <summary>
        /// Runs the base check first and returns its error unchanged; only when the base allows the
        /// cell are the output-enable limits applied here.
        /// </summary>
        internal override CyErr CanAdd(ICyPkIOCell cell, int portIndex, Dictionary<CyPkIOCell, IList<CyPortWideSetting>> settingsCache = null)
        {
            CyErr err = base.CanAdd(cell, portIndex, settingsCache);
            if (err.IsNotOk)
                return err;

            var hobCell = cell as CyPkIOCell;
            if (hobCell != null)
            {
                // The limit is tested only once four pairs exist; for example, with four distinct
                // pairs already stored, a cell whose output-enable/registered pair matches one of
                // them passes, while a cell bringing a fifth pair is rejected.
                if (m_oeSignals.Count >= MAX_OE_SIGNALS)
                {
                    CySignal oe = hobCell.GetOE(out _);
                    if (!IsNullOrEmpty(oe))
                    {
                        bool syncOE = IsSyncOE(hobCell);
                        var tuple = Tuple.Create(oe, syncOE);
                        if (!m_oeSignals.Contains(tuple))
                        {
                            string msg = $"Cannot add pin {hobCell.Name} with {(syncOE ? "registered" : "unregistered")} output enable \"{oe.Name}\" to port {PortNum}, which already has {MAX_OE_SIGNALS} output enable signals routed to other pins";
                            return new CyErr(msg);
                        }
                    }
                }

                var newDSISignals = new HashSet<CySignal>();
                CyPolarity pol;
                CySignal inClk = hobCell.GetInClock(out pol);
                CySignal inClkEn = hobCell.InClkEnable;
                CySignal inReset = hobCell.GetInReset(out pol);
                CySignal outClk = hobCell.GetOutClock(out pol);
                CySignal outClkEn = hobCell.OutClkEnable;
                CySignal outReset = hobCell.GetOutReset(out pol);

                if (IsDSISignal(inClk, hobCell) && !m_dsiSignals.Contains(inClk))
                    newDSISignals.Add(inClk);
                if (IsDSISignal(inClkEn, hobCell) && !m_dsiSignals.Contains(inClkEn))
                    newDSISignals.Add(inClkEn);
                if (IsDSISignal(inReset, hobCell) && !m_dsiSignals.Contains(inReset))
                    newDSISignals.Add(inReset);
                if (IsDSISignal(outClk, hobCell) && !m_dsiSignals.Contains(outClk))
                    newDSISignals.Add(outClk);
                if (IsDSISignal(outClkEn, hobCell) && !m_dsiSignals.Contains(outClkEn))
                    newDSISignals.Add(outClkEn);
                if (IsDSISignal(outReset, hobCell) && !m_dsiSignals.Contains(outReset))
                    newDSISignals.Add(outReset);

                if (newDSISignals.Count + m_dsiSignals.Count > MAX_PORTWIDE_DSI_SIGNALS)
                {
                    var sb = string.Empty;
                    foreach (CySignal dsi in newDSISignals)
                    {
                        sb = dsi.Name;
                        break;
                    }

                    // for now, don't return an error, since the error functionality only works if routing is enabled as well
                    string msg = $"Cannot add pin {hobCell.Name} with routed portwide signal \"{sb}\" to port {PortNum}, which already has {MAX_PORTWIDE_DSI_SIGNALS} routed portwide signals";
                }                    
            }

            // Reaching here means the base check passed and the output-enable limit allowed the
            // cell.
            return CyErr.Ok;
        }

        /// <summary>
        /// Counts a signal as routed port-wide only when it is non-empty, digital, not a global
        /// clock and not a port adapter signal.
        /// </summary>
        private bool IsDSISignal(CySignal sig, CyPkIOCell ioCell)
        {
            if (IsNullOrEmpty(sig))
                return false;

            if (!sig.IsDigital)
                return false;

            if (sig.IsGlobalClock)
                return false;

            // Excludes both the port adapter signal already recorded for the port and this cell's
            // own PaOut, which may not be recorded yet when called from CanAdd.
            if (sig == m_pa || sig == ioCell.PaOut)
                return false;

            return true;
        }
        #endregion
    }
    
    /// <summary>
    /// One named port-wide setting, its value as a string, and the name of the pin that causes it.
    /// </summary>
    class CyPortWideSetting {
    
        #region Fields
        internal readonly string DisplayName;
        internal readonly string Value;
        internal readonly string Cause;
        #endregion
            
        #region Constructor
        internal CyPortWideSetting(string displayName, string value, string cause)
        {
            DisplayName = displayName;
            Value = value;
            Cause = cause;
        }

        /// <summary>
        /// Copies all three fields; since they are immutable strings, the copy is independent of
        /// the source.
        /// </summary>
        internal CyPortWideSetting(CyPortWideSetting other)
            : this(other.DisplayName, other.Value, other.Cause)
        { }
        
        #endregion
        
            
        /// <summary>
        /// Compares with ordinary string equality, so two null values are compatible and a null and
        /// a non-null value are not.
        /// </summary>
        internal virtual bool CompatibleWith(string otherValue)
        {
            return otherValue == Value;
        }
    }
}
