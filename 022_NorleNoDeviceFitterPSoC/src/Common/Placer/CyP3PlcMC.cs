/*
 * Wraps a packed macrocell as content the placer can put into a UDB, and sums up what it uses as
 * id-indexed bit sets. Init marks each product term of the macrocell's main equation and every
 * signal those terms read. The clock, external-clock, routed-clock, input-need and name queries
 * pass through to the wrapped macrocell, with fixed defaults when it is null. Init must run before
 * Inputs or Pterms are read, since both stay null until then.
 */
namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    using System.IO;
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Device.FitterPSoC.Common.Mapped;

    internal class CyP3PlcMC : CyP3PlcUDBContent
    {
        #region Constructors

        /// <summary>
        /// The macrocell is kept in its own field; the base gets null and FixedBy.NONE.
        /// </summary>
        public CyP3PlcMC(CyPkMacroCell mc) 
            : base(null, CyP3PlcBlock.FixedBy.NONE)
        {
            m_mc = mc;
        }

        #endregion

        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
            CyEqn a = m_mc.GetMainEqn();

            // Both sets are sized from the id maps' MaxId and indexed by the ids those maps
            // assign, so the same maps must be used wherever these sets are compared.
            m_ptermSet = new CyBitSet(pterms.MaxId);
            m_inputSet = new CyBitSet(signals.MaxId);

            // With no main equation both sets stay empty rather than null.
            if (a != null)
            {
                foreach (CyPterm p in a.Pterms)
                {
                    m_ptermSet[pterms[p]] = true;
                    foreach (CySignal s in p.Signals)
                    {
                        // A signal read by several terms sets one bit, so with terms A&B and A&C
                        // the input set holds A, B and C.
                        m_inputSet[signals[s]] = true;
                    }
                }
            }
        }

        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            ((CyLogObject)MC).PrintUser(dst, style);
        }

        #region Accessors

        public CyPkMacroCell MC
        {
            get { return m_mc; }
        }

        public CyBitSet Inputs
        {
            get { return m_inputSet; }
        }

        public CyBitSet Pterms
        {
            get { return m_ptermSet; }
        }

        public CyPkLabLocation Location
        {
            get { return (CyPkLabLocation)m_location; }
            set { m_location = value; }
        }

        public CyP3PlcLab Owner
        {
            get { return (CyP3PlcLab)m_owner; }
            set { m_owner = value; }
        }

        public string Group
      	{
        	get { return m_group; }
            set { m_group = value; }
        }

        public override bool IsMC
        {
            get { return true; }
        }

        /// <summary>
        /// Gives null, not an empty bag, when there is no macrocell.
        /// </summary>
        public override CyBag<CySignal> RCInNeeded()
        {
            if (MC != null)
            {
                return (MC.RCInNeeded());
            }
            return null;
        }

        public override bool ExtClkUsed
        {
            get
            {
                if (MC != null)
                {
                    return (MC.ExtClkUsed);
                }
                return false;
            }
        }

        public override bool RoutedClockUsed
        {
            get
            {               
                if (MC != null)
                {
                    return (MC.RoutedClockUsed);
                }
                return false;
            }
        }

        public override CySignal GetClock(out CyPolarity pol)
        {
            CyEqn clockEqn = null;
            CySignal clock = null;

            // This default is what is returned when there is no macrocell.
            pol = CyPolarity.NONINVERTING;
            if (MC != null)
            {
                clockEqn = MC.GetClockEqn(out pol);                
                if (clockEqn != null)
                {
                    // This call overwrites the polarity that GetClockEqn set, so whenever a clock
                    // equation exists the caller gets the polarity reported here.
                    clock = clockEqn.IsWire(out pol);                  
                }
            }
            return clock;
        }
      
		 /// <summary>
		 /// Falls back to the base name when no macrocell is wrapped.
		 /// </summary>
		 public override string CarriedName()
        {
            if (MC != null)
            {
                return MC.Name;
            }
            return base.CarriedName();
        }

        #endregion

        #region Fields

        private CyPkMacroCell m_mc;
        private CyBitSet m_ptermSet;
        private CyBitSet m_inputSet;
        private string m_group;
 

        #endregion
    }
}
