/*
 * Tracks what the pins already placed on one port share, so a candidate pin can be refused if it
 * would push the port past its limits. CanAdd checks a cell against the recorded state, and Add
 * then records the cell; Add does not recheck the limits, so CanAdd must be called first. Add
 * records each output-enable signal with whether it is registered, the port adapter signal, and
 * every routed clock, clock-enable and reset signal. GetSettings adds a cell's M0S8 port-wide
 * values to the base-class list. Clone copies the recorded state into new sets.
 */
using System;
using System.Collections.Generic;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;


namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Pins
{
    /// <summary>
    /// Common PortWide settings which apply to an entire port of pins.
    /// </summary>
    internal class CyM0S8PortWideConstraint : CyPkPortWideConstraint
    {
        #region Setting Names
        /// <summary>
        /// These names become the labels of the CyPortWideSetting entries that GetM0S8Settings
        /// yields, each paired with a value string and the cell name.
        /// </summary>
        private const string SETTING_SLEW = "Slew Rate";
        private const string SETTING_PA = "Port Adapter Signal";
        private const string SETTING_INCLK = "Input Clock";
        private const string SETTING_INCLK_POL = "Input Clock Polarity";
        private const string SETTING_INCLK_EN = "Input Clock Enable";
        private const string SETTING_INCLK_EN_POL = "Input Clock Enable Polarity";
        private const string SETTING_INCLK_EN_MODE = "Input Clock Enable Mode";
        private const string SETTING_IN_RESET = "Input Reset";
        private const string SETTING_IN_RESET_POL = "Input Reset Polarity";
        private const string SETTING_OUT_CLOCK = "Output Clock";
        private const string SETTING_OUT_CLOCK_POL = "Output Clock Polarity";
        private const string SETTING_OUT_CLOCK_EN = "Output Clock Enable";
        private const string SETTING_OUT_CLOCK_EN_POL = "Output Clock Enable Polarity";
        private const string SETTING_OUT_CLOCK_EN_MODE = "Output Clock Enable Mode";
        private const string SETTING_OUT_RESET = "Output Reset";
        private const string SETTING_OUT_RESET_POL = "Output Reset Polarity";
        private const string SETTING_INPUT_HYSTERESIS = "Input Hysteresis";
        #endregion

        #region Enum Constants
        /// <summary>
        /// The limit is counted in distinct (signal, registered) pairs per port and is enforced
        /// only in CanAdd.
        /// </summary>
        private const int MAX_OE_SIGNALS = 4;
        /// <summary>
        /// The limit is counted in distinct signals that pass IsDSISignal; CanAdd rejects a cell
        /// whose new signals would push the total above it.
        /// </summary>
        private const int MAX_PORTWIDE_DSI_SIGNALS = 4;
        #endregion

        /// <summary>
        /// Each pair holds an output-enable signal and whether it is registered, so one signal used
        /// both registered and unregistered fills two slots.
        /// </summary>
        private ISet<Tuple<CySignal, bool>> m_oeSignals;
        /// <summary>
        /// This is a set, so a clock, enable or reset signal shared by several pins on the port
        /// counts once.
        /// </summary>
        private ISet<CySignal> m_dsiSignals;
        /// <summary>
        /// Holds the port adapter signal of the last added cell that had one, and is null until
        /// then; IsDSISignal leaves it out of the routed count.
        /// </summary>
        private CySignal m_pa;

        #region Constructor(s)

        /// <summary>
        /// Constructor
        /// </summary>
        internal CyM0S8PortWideConstraint(int portNum) :
            base(portNum)
        {
            // The port starts with no recorded signals, so the first CanAdd passes both limit
            // checks.
            Reset();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        internal CyM0S8PortWideConstraint(CyM0S8PortWideConstraint other) :
            base(other)
        {
            // New sets are built so that cells added to the copy leave this object's sets
            // unchanged.
            m_pa = other.m_pa;
            m_dsiSignals = new HashSet<CySignal>(other.m_dsiSignals);
            m_oeSignals = new HashSet<Tuple<CySignal, bool>>(other.m_oeSignals);
        }
        #endregion

        
        /// <summary>
        /// Clone ourselves
        /// </summary>
        internal override CyPkPortWideConstraint Clone()
        {
            return new CyM0S8PortWideConstraint(this);
        }

        /// <summary>
        /// Clear all entries
        /// </summary>
        private void Reset()
        {
            m_pa = null;
            m_oeSignals = new HashSet<Tuple<CySignal, bool>>();
            m_dsiSignals = new HashSet<CySignal>();
        }
        
        /// <summary>
        /// Add a new cell
        /// </summary>
        internal override void Add(ICyPkIOCell cell, int portIndex)
        {
            // The base bookkeeping runs first; the recording below only applies to cells that are
            // CyPkIOCell instances.
            base.Add(cell, portIndex);

            CyPkIOCell ioc = cell as CyPkIOCell;
            if (ioc != null)
            {
                CyPolarity pol;
                CySignal m_inClock = ioc.GetInClock(out pol);
                CySignal m_inClkEn = ioc.InClkEnable;
                CySignal m_inReset = ioc.GetInReset(out pol);

                CySignal m_outClock = ioc.GetOutClock(out pol);
                CySignal m_outClkEn = ioc.OutClkEnable;
                CySignal m_outReset = ioc.GetOutReset(out pol);

                bool syncOe;
                CySignal oe = ioc.GetOE(out syncOe);
                // Adding a pair that is already present has no effect on the set, so another pin
                // with the same enable uses no extra slot.
                if (!CyPkPortWideConstraint.IsNullOrEmpty(oe))
                {
                    bool isSync = CyPkPortWideConstraint.IsSyncOE(ioc);
                    Tuple<CySignal, bool> newTuple = new Tuple<CySignal, bool>(oe, isSync);
                    m_oeSignals.Add(newTuple);
                }

                // m_pa is updated before the routed checks below and keeps only the latest
                // non-empty value; a later cell with a different one replaces it.
                if (!CyPkPortWideConstraint.IsNullOrEmpty(ioc.PaOut))
                {
                    m_pa = ioc.PaOut;
                }

                // Each of the six control signals is kept only if IsDSISignal accepts it; a signal
                // another pin already brought is absorbed by the set.
                if (IsDSISignal(m_inClock, ioc))
                {
                    m_dsiSignals.Add(m_inClock);
                }

                if (IsDSISignal(m_inClkEn, ioc))
                {
                    m_dsiSignals.Add(m_inClkEn);
                }

                if (IsDSISignal(m_inReset, ioc))
                {
                    m_dsiSignals.Add(m_inReset);
                }

                if (IsDSISignal(m_outClock, ioc))
                {
                    m_dsiSignals.Add(m_outClock);
                }

                if (IsDSISignal(m_outClkEn, ioc))
                {
                    m_dsiSignals.Add(m_outClkEn);
                }

                if (IsDSISignal(m_outReset, ioc))
                {
                    m_dsiSignals.Add(m_outReset);
                }
            }
        }


        /// <summary>
        /// Get all the settings that we know of
        /// </summary>
        protected override IList<CyPortWideSetting> GetSettings(ICyPkIOCell cell)
        {
            // The lazy sequence runs once here and is copied into a list, so the caller gets a
            // fixed snapshot.
            return new List<CyPortWideSetting>(GetM0S8Settings(cell));
        }

        private IEnumerable<CyPortWideSetting> GetM0S8Settings(ICyPkIOCell cell)
        {
            // The base-class settings come first, then the M0S8 entries in a fixed order.
            foreach (CyPortWideSetting setting in BaseGetSettings(cell))
            {
                yield return setting;
            }

            // Slew is reported only for pins that drive an output, and hysteresis only for SIO
            // pins whose input is used.
            if (cell.IsOutputUsed)
            {
                yield return new CyPortWideSetting(SETTING_SLEW, cell.Slew.ToString(), cell.Name);
            }

            if (cell.IsInputUsed && cell.IsSIO)
            {
                yield return new CyPortWideSetting(SETTING_INPUT_HYSTERESIS, cell.SioHystSetting.ToString(), cell.Name);
            }

            CyPkIOCell ioc = cell as CyPkIOCell;
            if (ioc != null)
            {
                foreach (CyPortWideSetting setting in BaseGetSettings(ioc))
                {
                    yield return setting;
                }

                if (!CyPkPortWideConstraint.IsNullOrEmpty(ioc.PaOut))
                {
                    yield return new CyPortWideSetting(SETTING_PA, ioc.PaOut.Name, ioc.Name);
                }

                // The input clock entries appear only for a synchronous input that has a non-empty
                // clock; the enable and reset entries under it depend on that clock.
                if (CyPkPortWideConstraint.IsSyncInput(ioc))
                {
                    CyPolarity pol;
                    CySignal m_inClock = ioc.GetInClock(out pol);
                    if (!CyPkPortWideConstraint.IsNullOrEmpty(m_inClock))
                    {
                        yield return new CyPortWideSetting(SETTING_INCLK, m_inClock.Name, ioc.Name);
                        yield return new CyPortWideSetting(SETTING_INCLK_POL, pol.ToString(), ioc.Name);

                        CySignal inClkEnable = ioc.InClkEnable;
                        // With no enable signal, the setting is still yielded with a null value,
                        // and the polarity and mode entries are left out.
                        string inClkEnableStr = CyPkPortWideConstraint.IsNullOrEmpty(inClkEnable) ? null : inClkEnable.Name;
                        yield return new CyPortWideSetting(SETTING_INCLK_EN, inClkEnableStr, ioc.Name);
                        if (!CyPkPortWideConstraint.IsNullOrEmpty(inClkEnable))
                        {
                            yield return new CyPortWideSetting(SETTING_INCLK_EN_POL, ioc.InClkEnablePolarity.ToString(), ioc.Name);
                            yield return new CyPortWideSetting(SETTING_INCLK_EN_MODE, ioc.InEnableMode.ToString(), ioc.Name);
                        }

                        CySignal inReset = ioc.GetInReset(out pol);
                        yield return new CyPortWideSetting(SETTING_IN_RESET, inReset.ToString(), ioc.Name);
                        if (!CyPkPortWideConstraint.IsNullOrEmpty(inReset))
                        {
                            yield return new CyPortWideSetting(SETTING_IN_RESET_POL, pol.ToString(), ioc.Name);
                        }
                    }
                }

                // Either a synchronous output or a synchronous output enable brings in the output
                // clock entries, with the same null-enable handling as the input side.
                if (CyPkPortWideConstraint.IsSyncOutput(ioc) || CyPkPortWideConstraint.IsSyncOE(ioc))
                {
                    CyPolarity outPolarity;
                    CySignal outClock = ioc.GetOutClock(out outPolarity);
                    if (!CyPkPortWideConstraint.IsNullOrEmpty(outClock))
                    {
                        yield return new CyPortWideSetting(SETTING_OUT_CLOCK, outClock.Name, ioc.Name);
                        yield return new CyPortWideSetting(SETTING_OUT_CLOCK_POL, outPolarity.ToString(), ioc.Name);

                        CySignal outClkEnable = ioc.OutClkEnable;
                        string outClkEnableStr = CyPkPortWideConstraint.IsNullOrEmpty(outClkEnable) ? null : outClkEnable.Name;
                        yield return new CyPortWideSetting(SETTING_OUT_CLOCK_EN, outClkEnableStr, ioc.Name);
                        if (!CyPkPortWideConstraint.IsNullOrEmpty(outClkEnable))
                        {
                            yield return new CyPortWideSetting(SETTING_OUT_CLOCK_EN_POL, ioc.OutClkEnablePolarity.ToString(), ioc.Name);
                            yield return new CyPortWideSetting(SETTING_OUT_CLOCK_EN_MODE, ioc.OutEnableMode.ToString(), ioc.Name);
                        }

                        CySignal outReset = ioc.GetOutReset(out outPolarity);
                        yield return new CyPortWideSetting(SETTING_OUT_RESET, outReset.Name, ioc.Name);
                        if (!CyPkPortWideConstraint.IsNullOrEmpty(outReset))
                        {
                            yield return new CyPortWideSetting(SETTING_OUT_RESET_POL, outPolarity.ToString(), ioc.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// base.GetSettings reaches the base implementation, not the override above, so calling it
        /// through here does not recurse.
        /// </summary>
        private IEnumerable<CyPortWideSetting> BaseGetSettings(ICyPkIOCell ioCell)
        {
            return base.GetSettings(ioCell);
        }
        
        /// <summary>
        /// Check and see if these signals can be added to this port wide constraint
        /// </summary>
        internal override CyErr CanAdd(ICyPkIOCell cell, int portIndex, Dictionary<CyPkIOCell, IList<CyPortWideSetting>> cache = null)
        {
            // First check the base class as it does checks for mismatched port types
            CyErr baseStatus = base.CanAdd(cell, portIndex, cache);
            if (baseStatus.IsNotOk)
            {
                return baseStatus;
            }

            // The checks below need CyPkIOCell members; other cell types are accepted once the
            // base check passes.
            CyPkIOCell ioCell = cell as CyPkIOCell;
            if (ioCell != null)
            {
                // Do checks for a valid amount of OE error signals per port
                bool outputSync;
                CySignal oe = ioCell.GetOE(out outputSync);
                // The OE limit is tested only when four pairs are already stored. Example: with
                // four pairs stored, a cell whose OE is (S, registered) passes if that pair is
                // among them, and fails if it is not, for instance when only (S, unregistered) is
                // stored.
                if (m_oeSignals.Count >= MAX_OE_SIGNALS && !CyPkPortWideConstraint.IsNullOrEmpty(oe))
                {
                    bool isSync = CyPkPortWideConstraint.IsSyncOE(ioCell);
                    Tuple<CySignal, bool> newTuple = new Tuple<CySignal, bool>(oe, isSync);
                    if (!m_oeSignals.Contains(newTuple))
                    {
                        string errorMsg = string.Format("Cannot add pin {0} with {1} output enable \"{2}\" to port {3}, which already has {4} output enable signals routed to other pins",
                            ioCell.Name, isSync ? "registered" : "unregistered", oe.Name, PortNum, MAX_OE_SIGNALS);
                        return new CyErr(errorMsg);
                    }
                }

                // Do checks for the max amount of DSI signals per port
                HashSet<CySignal> newDsiSignals = new HashSet<CySignal>();
                CyPolarity pol;

                // These are the same six signals that Add records; each one counts here only if it
                // is routed and not already on the port.
                CySignal m_inClock = ioCell.GetInClock(out pol);
                CySignal m_inClkEn = ioCell.InClkEnable;
                CySignal m_inReset = ioCell.GetInReset(out pol);

                CySignal m_outClock = ioCell.GetOutClock(out pol);
                CySignal m_outClkEn = ioCell.OutClkEnable;
                CySignal m_outReset = ioCell.GetOutReset(out pol);

                if (IsDSISignal(m_inClock, ioCell) && !m_dsiSignals.Contains(m_inClock))
                    newDsiSignals.Add(m_inClock);

                if (IsDSISignal(m_inClkEn, ioCell) && !m_dsiSignals.Contains(m_inClkEn))
                    newDsiSignals.Add(m_inClkEn);

                if (IsDSISignal(m_inReset, ioCell) && !m_dsiSignals.Contains(m_inReset))
                    newDsiSignals.Add(m_inReset);

                if (IsDSISignal(m_outClock, ioCell) && !m_dsiSignals.Contains(m_outClock))
                    newDsiSignals.Add(m_outClock);

                if (IsDSISignal(m_outClkEn, ioCell) && !m_dsiSignals.Contains(m_outClkEn))
                    newDsiSignals.Add(m_outClkEn);

                if (IsDSISignal(m_outReset, ioCell) && !m_dsiSignals.Contains(m_outReset))
                    newDsiSignals.Add(m_outReset);

                // Example: with three signals stored, two new ones make 5 > 4 and the cell is
                // rejected, while one new one makes 4 and it is accepted.
                if ((newDsiSignals.Count + m_dsiSignals.Count) > MAX_PORTWIDE_DSI_SIGNALS)
                {
                    string newSig = string.Empty;
                    // Only the first new signal in the set's enumeration order is named in the
                    // message.
                    foreach (CySignal newSignal in newDsiSignals)
                    {
                        newSig = newSignal.Name;
                        break;
                    }

                    string errorMsg = string.Format("Cannot add pin {0} with routed portwide signal \"{1}\" to port {2}, which already has {3} routed portwide signals",
                        ioCell.Name, newSig, PortNum, MAX_PORTWIDE_DSI_SIGNALS);
                    return new CyErr(errorMsg);
                }
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// check to see if the signal is a valid CY DSI signal, must be a digital routed signal
        /// </summary>
        private bool IsDSISignal(CySignal sig, CyPkIOCell ioCell)
        {
            // A signal counts as routed only if it is non-empty, digital, not a global clock, and
            // not a port adapter signal, whether the port's stored one or the cell's own.
            if (CyPkPortWideConstraint.IsNullOrEmpty(sig))
                return false;

            if (!sig.IsDigital)
                return false;

            if (sig.IsGlobalClock)
                return false;

            if (sig == m_pa || sig == ioCell.PaOut)
                return false;

            return true;
        }
    }
}
