using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// Holds signals by name; names must be unique or Add and Create throw.
    /// </summary>
    internal class CyStaSigMgr : IEnumerable<CyStaSignal>
    {
        private const string GENERATED_NAME_FORMAT = "_NET{0}";

        #region FIELDS
        private CySigMgr m_mappedSigMgr;
        private int m_generatedNameIndex;
        private IDictionary<string, CyStaSignal> m_signals;
        /// <summary>
        /// The default identity function applies until the second constructor replaces it with the
        /// caller's fixName.
        /// </summary>
        private CyStaDesign.FixNameDelegate m_fixName = name => { return name; };
        #endregion

        #region METHODS
        /// <summary>
        /// Constructor.
        /// </summary>
        public CyStaSigMgr(CySigMgr mappedSigMgr)
        {
            m_mappedSigMgr = mappedSigMgr;
            m_signals = new Dictionary<string, CyStaSignal>();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CyStaSigMgr(IEnumerable<CySignal> signals, CyStaCompMgr compMgr, CySigMgr mappedSigMgr, CyStaDesign.FixNameDelegate fixName)
            : this(mappedSigMgr)
        {
            m_fixName = fixName;
            foreach (var mappedSig in signals)
            {
                // Analog signals are skipped unless they are analog clocks, and signals are only
                // created if they have a source or are constant.
                if ((!mappedSig.IsAnalog) || mappedSig.IsAnalogClock)
                {
                    if (mappedSig.Source != null || mappedSig.IsConstant)
                        this.Create(mappedSig, compMgr);
                }
            }
        }

        /// <summary>
        /// Add this to the collection.
        /// </summary>
        public void Add(CyStaSignal signal)
        {
            m_signals.Add(signal.Name, signal);
        }

        /// <summary>
        /// Remove from the collection.
        /// </summary>
        public void Remove(string name)
        {
            // The raw name is tried first and the fixed name second, so a caller may pass either
            // form.
            if (!m_signals.Remove(name))
            {
                name = m_fixName(name);
                m_signals.Remove(name);
            }
        }

        /// <summary>
        /// Create a signal with the given name.
        /// </summary>
        public CyStaSignal Create(string name)
        {
            // generate a name if appropriate
            if (string.IsNullOrEmpty(name))
                name = NextGeneratedName();

            // create and add to the collection
            CyStaSignal signal = CyStaSignal.pvt_Create(name);
            m_signals.Add(signal.Name, signal);
            return signal;
        }

        /// <summary>
        /// Creates a CyStaSignal object based on a CySignal object.
        /// A signal's source and targets must already exist in the CyStaCompMgr.
        /// </summary>
        /// <param name="mappedSig">The CySignal object that this CyStaSignal object is derived from.</param>
        /// <param name="compMgr">Holds collections of all of CyStaComp objects and CyStaPort objects in a timing graph.</param>
        /// <returns>The new CyStaSignal object that was constructed from the given CySignal object.</returns>
        public CyStaSignal Create(CySignal mappedSig, CyStaCompMgr compMgr)
        {
            CyStaSignal signal = CyStaSignal.pvt_Create(mappedSig, compMgr, this.m_fixName);
            m_signals.Add(signal.Name, signal);
            return signal;
        }

        /// <summary>
        /// Locate a signal by name.
        /// </summary>
        public CyStaSignal GetSignal(string name)
        {
            // Lookups always use the fixed form of the name, which matches how mapped signals are
            // stored.
            name = m_fixName(name);
            CyStaSignal signal;
            m_signals.TryGetValue(name, out signal);
            return signal;
        }
        #endregion

        #region ROUTINES
        /// <summary>
        /// Locate the next generated name that isn't already taken.
        /// </summary>
        private string NextGeneratedName()
        {
            string generatedName;
            do
            {
                // Increment the generated name index;
                generatedName = string.Format(GENERATED_NAME_FORMAT, m_generatedNameIndex++);
            }
            while (m_mappedSigMgr != null && m_mappedSigMgr.Locate(generatedName) != null);
            return generatedName;
        }
        #endregion

        #region IENUMERABLE INTERFACE
        /// <summary>
        /// Support for the IEnumerable interface.
        /// </summary>
        public IEnumerator<CyStaSignal> GetEnumerator()
        {
            return m_signals.Values.GetEnumerator();
        }

        /// <summary>
        /// Support for the IEnumerable interface.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
