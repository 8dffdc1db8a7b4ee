/*
 * Holds the port interfaces of one DSI channel's PI: 24 for input pairs, 16 for output pairs and
 * 16 for output tris. Each is named from its group prefix, index and the tile name. All 56 are
 * also gathered into one array in that same order, which the channel pairs index by index with its
 * 56 connection wires. The group sizes and order here must therefore stay in step with the
 * channel's wire groupings.
 */
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    internal class CyPkBVDsiChannelPiTile : CyPkBVPiTile
    {
        public CyPkBVDsiChannelPiTile(CyLocation location, string name, CyPkBVLog log)
            : base(location, name, log)
        {
            {
                // Input pairs
                m_inputPairsPi = new CyPkBVPortInterface[24];
                ConstructPi(m_inputPairsPi, "input_pairs");
            }

            {
                // Output pairs
                m_outputPairsPi = new CyPkBVPortInterface[16];
                ConstructPi(m_outputPairsPi, "output_pairs");
            }
            {
                // Output tris
                m_outputTrisPi = new CyPkBVPortInterface[16];
                ConstructPi(m_outputTrisPi, "output_tris");
            }
            {
                // All
                m_allPi = new CyPkBVPortInterface[56];
                int nextIdx = 0;
                // Concatenate returns the next free index, giving 24, then 40, then 56, which
                // exactly fills m_allPi.
                nextIdx = Concatenate(m_allPi, m_inputPairsPi, nextIdx);
                nextIdx = Concatenate(m_allPi, m_outputPairsPi, nextIdx);
                nextIdx = Concatenate(m_allPi, m_outputTrisPi, nextIdx);
            }        
        }

        // Getters
        public CyPkBVPortInterface[] InputPairsPi
        {
            get { return m_inputPairsPi; }
        }

        public CyPkBVPortInterface[] OutputPairsPi
        {
            get { return m_outputPairsPi; }
        }

        public CyPkBVPortInterface[] OutputTrisPi
        {
            get { return m_outputTrisPi; }
        }

        public CyPkBVPortInterface[] AllPortInterfaces
        {
            get { return m_allPi; }
        }

        private CyPkBVPortInterface[] m_inputPairsPi;
        private CyPkBVPortInterface[] m_outputPairsPi;
        private CyPkBVPortInterface[] m_outputTrisPi;
        private CyPkBVPortInterface[] m_allPi;
    }
}
