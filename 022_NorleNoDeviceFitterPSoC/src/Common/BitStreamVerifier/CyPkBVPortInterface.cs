using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    class CyPkBVPortInterface : CyPkBVChipResource
    {
        private CyPkBVWire m_sourceWire;
        private CyPkBVWire m_destWire;
        private CyPkBVJack m_destJack;
        private bool m_isEnabled;

        /// <summary>
        /// Starts disabled with no ends set; source and a destination must be assigned before
        /// enabling.
        /// </summary>
        public CyPkBVPortInterface(CyLocation location , string name, CyPkBVLog log) : base(location, name, log)
        {
            m_sourceWire = null;
            m_destJack = null;
            m_destWire = null;
            m_isEnabled = false;
        }

        /* get/set SourceWire
        *  Purpose: get/set the wire where the signal that stems from the source is being turned
        */
        public CyPkBVWire SourceWire
        {
            get
            {
                return m_sourceWire;
            }
            set
            {
                m_sourceWire=value;
            }
        }

        /* get/set DestinationWire
        *  Purpose: get/set the wire the source wire is connected to when this PI is enabled
        */
        public CyPkBVWire DestinationWire
        {
            get
            {
                return m_destWire;
            }
            set
            {
                m_destWire = value;
            }
        }

        /* get/set DestinationJack
        *  Purpose: get/set the jack the source wire is connected to when this PI is enabled
        */
        public CyPkBVJack DestinationJack
        {
            get
            {
                return m_destJack;
            }
            set
            {
                m_destJack = value;
            }
        }

        /* get/set IsEnabled
        *  Purpose: Mark this PI as enabled or disabled
        *  When this PI is enabled, this will connect the source wire to the destination wire/jack
        */
        public bool IsEnabled
        {
            get
            { 
                return m_isEnabled;
            }
            set
            {
                // Setting false is ignored, so once enabled the link cannot be turned off.
                if (value)
                {
                    m_isEnabled = value;
                    // The jack takes priority over the wire when both are set.
                    if (m_destJack != null)
                    {
                        // m_sourceWire must be set by now; a null source throws here.
                        m_sourceWire.Connect(m_destJack);
                    }
                    else if (m_destWire != null)
                    {
                        m_sourceWire.Connect(m_destWire);
                    }
                    else
                    {
                        // With no destination, a warning is logged, but IsEnabled is still true.
                        string msg = string.Format(CyPkBVResource.NoDestinationJackWireForPI, this.Name);
                        Log.WriteWarning(msg);
                    }

                }
            }
        }
    }
}
