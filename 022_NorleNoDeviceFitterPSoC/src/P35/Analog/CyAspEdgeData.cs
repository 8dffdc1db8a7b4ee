/*
 * Holds data for one analog routing wire: a name fixed at construction, plus a settable
 * non-barrier name, a pass-through stub flag and an ADVent name, which start as null, false and
 * null.
 */
namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    class CyAspEdgeData
    {
        readonly string m_name;
        string m_asNonBarrier;
        bool m_isPassThruStub;
        string m_ADVentName;

        public string Name { get { return m_name; } }
        public CyAspEdgeData(string name)
        {
            m_name = name;
        }

        public string AsNonBarrier { get { return m_asNonBarrier; } set { m_asNonBarrier = value; } }
        public bool IsPassThruStub { get { return m_isPassThruStub; } set { m_isPassThruStub = value; } }
        public string ADVentName { get { return m_ADVentName; } set { m_ADVentName = value; } }
    }
}
