using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    [System.Diagnostics.DebuggerDisplay("Name={Name}, CyJack={Jack.Name}, CyJackSignal={Jack.Signal.Name}")]
    internal class CyPkBVJack
    {
        public const string InputJackPrefix = "in";
        public const string OutputJackPrefix = "out";
        public const string InOutJackPrefix = "inout";

        /// <summary>
        /// Wire connected to this jack.
        /// </summary>
		private CyPkBVWire m_connectedWire;        

        /// <summary>
        /// Direction of the jack.
        /// </summary>
        private CyDirection m_direction;

        /// <summary>
        /// Jack name.
        /// </summary>
        private string m_name;

        /// <summary>
        /// Container which took this jack in its constructor.
        /// </summary>
        private CyPkBVChipResource m_owner;

        /// <summary>
        /// Signal which was propagated.
        /// </summary>
        private CySignal m_signal;

        /// <summary>
        /// Jacks that this jack is connected to.
        /// The jack is key and the wires are value.  The
        /// wire array (value) is used to show the path of
        /// routed and associate this jack with its propogating
        /// signal.
        /// </summary>
        private CyDictionary<CyPkBVJack, CyPkBVWire[]> m_connectedJackRoutes;

        /// <summary>
        /// Jack for .cydwr file.
        /// </summary>
        private CyJack m_cyjack;

        /// <summary>
        /// If false, the jack is not connected to anymore wires, for
        /// converting CyDirection.INOUT to CyDirection.OUT.
        /// </summary>
        private bool m_enable;

        private CyPkBVLog m_log;

        /// <summary>
        /// The jack starts enabled, with no connected wire and no routes.
        /// </summary>
        public CyPkBVJack(CyPkBVChipResource owner, string name, CyDirection direction, CyPkBVLog log)
        {
            m_owner = owner;
            m_name = name;
            m_direction = direction;
            m_enable = true;
            m_connectedJackRoutes = new CyDictionary<CyPkBVJack, CyPkBVWire[]>();
            m_log = log;
        }

        /// <summary>
        /// The owner's location is appended so jacks with the same name in different blocks stay
        /// distinct in the log.
        /// </summary>
        public string Name { get { return m_name + Owner.Location.LocationForName; } }

        public CyDirection Direction { get { return m_direction; } }
        public CyPkBVWire ConnectedWire
        {
            get
            {
                //imitate chip if jack is disabled
                if (!IsEnabled)
                    return null;

                return m_connectedWire;
            }
            set { m_connectedWire = value; }
        }

        public CySignal PropagatedSignal
        {
            get { return m_signal; }
            set { m_signal = value; }
        }

        public ICollection<CyPkBVJack> ConnectedJacks
        {
            get
            {
                return m_connectedJackRoutes.Keys;
            }
        }

        public CyDictionary<CyPkBVJack, CyPkBVWire[]> ConnectedJackRoutes
        {
            get
            {
                return m_connectedJackRoutes;
            }
        }

        public CyJack Jack
        {
            get { return m_cyjack; }
            set 
            {                 
                m_cyjack = value;
            }
        }

        /// <summary>
        /// To support change in direction from inout -> out we did not 
        /// disconnect this jack from the connected wire.  So when setting
        /// is IsEnabled to false, set the connected wire to null.  This
        /// does not affect the routing at all.  This is used to simulate
        /// disabled jacks.
        /// </summary>
        public bool IsEnabled
        {
            get { return m_enable; }
            set 
            { 
                m_enable = value;
                if (!m_enable)
                {
                    //don't report that jacks were enabled if it was 
                    //constructed with the same settings.
                    if (m_connectedWire != null)
                        m_connectedWire.ConnectedJack = null;
                }
                else
                {
                    // Re-enabling re-attaches the wire to this jack and logs the enable.
                    if (m_connectedWire != null)
                        m_connectedWire.ConnectedJack = this;
                    string prnt = String.Format(CyPkBVResource.EnabledJack, Name);
                    Log.WriteInfo(prnt);
                }
            }
        }


        public CyPkBVChipResource Owner { get { return m_owner; } }

        public CyPkBVLog Log { get { return m_log; } }

        public static void ConstructJacks(CyPkBVJack[] jacks, CyPkBVChipResource owner, 
            string blockName, CyDirection direction, CyPkBVLog log)
        {
            string prefix = GetPrefixFromDirection(direction);

            //Creating jacks
            for (int i = 0; i < jacks.Length; i++)
            {
                // Example: block "port", direction IN and index 3 give the name "port:in3".
                string jackName = String.Format("{0}:{1}{2}", blockName, prefix, i.ToString());
                jacks[i] = new CyPkBVJack(owner, jackName, direction, log);
            }
        }

        /// <summary>
        /// Creates a new wire if the jack has not been connected yet
        /// like when hsiom is disabled until it is overwritten 
        /// when iom bitstream is parsed. This new wire is not added to 
        /// verifier (not ideal).  Otherwise it connects the jack to p
        /// roper wire.
        /// </summary>
        public void Connect(CyPkBVWire wire)
        {
            // While disabled, only the wire is stored and the wire is not told about this jack.
            // Enabling it later through IsEnabled completes the link.
            if (IsEnabled)
                wire.Connect(this);
            else
                m_connectedWire = wire;            
        }


        private static string GetPrefixFromDirection(CyDirection direction)
        {
            switch (direction)
            {
                case CyDirection.IN:
                    return InputJackPrefix;
                case CyDirection.OUT:
                    return OutputJackPrefix;
                case CyDirection.INOUT:
                    return InOutJackPrefix;
            }
            // Any direction other than IN, OUT or INOUT gets no prefix.
            return string.Empty;
        }

        public override string ToString()
        {
            return m_name;
        }

        public void pvt_ClearConnectedJacks()
        {
            m_connectedJackRoutes.Clear();
        }
        //sets connected jacks and routes
        public CyErr pvt_PropagateSignal(CySignal signal, bool isUnitTest)
        {
            CyErr err = CyErr.Ok;

    
            // A null signal is propagated only in unit tests. Otherwise a null signal leaves the
            // stored signal and routes unchanged.
            if (signal != null || isUnitTest)
            {
                CyPkBVWire wire = ConnectedWire;                
                if (wire != null)
                {
                    PropagatedSignal = signal;
                    if (signal != null)
                    {
                        String prnt = String.Format(CyPkBVResource.FoundSignalOnJack, signal.Name.ToString(), Name);
                        Log.WriteLine(prnt);
                    }
                    // The existing route map is replaced with whatever the wire reaches from this
                    // jack.
                    m_connectedJackRoutes = wire.PropagateSignal(signal, out err);                    
                }
            }

            if (signal != null)
                Log.WriteConnectedJackLog(m_connectedJackRoutes);

            return err;
        }

        public CyErr PropagateSignal()
        {
            CyErr err = CyErr.Ok;
            try
            {
                // A jack that was never mapped to a design jack only logs a warning and returns
                // Ok.
                if (m_cyjack != null)
                {
                    CySignal signal = m_cyjack.Signal;
                    err = pvt_PropagateSignal(signal, false);
                }
                else
                {
                    String prnt = String.Format(CyPkBVResource.NoJackAssociated, Name);
                    Log.WriteWarning(prnt);
                }
            }
            catch (Exception ex)
            {
                // Exceptions become an error result instead of escaping, so the callers' loops
                // keep running.
                err = new CyErr(ex);
            }
            return err;
        }

        public CyErr VerifySignal()
        {
            CyErr err = CyErr.Ok;
            try
            {
                if (m_cyjack != null)
                {
                    CySignal prj_signal = m_cyjack.Signal;
                    CySignal bv_signal = this.PropagatedSignal as CySignal;                    
                    // A mismatch is only logged and does not turn the result into an error.
                    Log.CheckSignalMismatch(prj_signal, bv_signal, Name, Owner.Name);                    
                }
                else
                {
                    String prnt = String.Format(CyPkBVResource.NoJackAssociated, Name);
                    Log.WriteWarning(prnt);
                }
            }
            catch (Exception ex)
            {
                err = new CyErr(ex);
            }
            return err;
        }
    }
}
