/*
 * Gives a P35 IO port one output, one input and one output-enable jack per pin by assigning
 * pinsPerPort-sized arrays to the inherited jack fields.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStreamVerifier;
using NorleNo.Device.FitterPSoC.P35.Mapped;

namespace NorleNo.Device.FitterPSoC.P35.BitStreamVerifier
{
    internal class CyP3BVIOPort : CyPkBVIOPort
    {
        /// <summary>
        /// Output jacks get Output direction, while input and output-enable jacks stay NotSet.
        /// Names follow the pin index, so pin 3 gets io_ojack_3, io_ijack_3 and io_oejack_3. A
        /// pinsPerPort of zero leaves all three arrays empty.
        /// </summary>
        public CyP3BVIOPort(CyLocation location, string name, int pinsPerPort,
            CyPkBVLog log)
            : base(location, name, pinsPerPort, log)
        {
            m_ojacks = new CyPkBVJack[pinsPerPort];
            for (int i = 0; i < m_ojacks.Length; i++)
            {
                m_ojacks[i] = new CyPkBVJack(this, "io_ojack_" + i, CyDirection.Output, Log);
            }

            m_ijacks = new CyPkBVJack[pinsPerPort];
            for (int i = 0; i < m_ijacks.Length; i++)
            {
                m_ijacks[i] = new CyPkBVJack(this, "io_ijack_" + i, CyDirection.NotSet, Log);
            }

            m_oejacks = new CyPkBVJack[pinsPerPort];
            for (int i = 0; i < m_oejacks.Length; i++)
            {
                m_oejacks[i] = new CyPkBVJack(this, "io_oejack_" + i, CyDirection.NotSet, Log);
            }

        }
    }

}
