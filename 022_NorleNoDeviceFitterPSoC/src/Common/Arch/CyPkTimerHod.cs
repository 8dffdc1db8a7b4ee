/*
 * Wraps a fixed-function block box as a hod so timer hardware can take part in hod building,
 * wiring and backend output. Initialize creates its child hods and buses, and ConnectWire links
 * wires to the box's jacks. Bitstream and header generation are handed to the cell the box
 * carries, with empty results when it carries none.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [Guid("902F9B50-9CE2-4406-A19F-9F1EF910C2B8")]
    [CySerializable]
    [DebuggerDisplay("Name={Name}")]
    [CyTypeMapper]
    class CyPkTimerHod : CyHod, ICyPhysicalBitstreamGenerator
    {
        #region Properties
        private CyPkFixedFunctionBlockBox m_timer;
        public CyPkFixedFunctionBlockBox Timer
        {
            get { return m_timer; }
            set { m_timer = value; }
        }
        #endregion

        #region Serialization
        protected CyPkTimerHod(CyArchiver ar)
            : base(ar)
        {
        }
        public CyPkTimerHod(CyHod owner, CyPkTimerHodLocation loc, CyPkFixedFunctionBlockBox timer)
            : base(owner, loc)
        {
            m_timer = timer;
        }

        #endregion

        public CyPkTimerHodLocation Location
        {
            // Casts the base location, so the hod must have been built with a CyPkTimerHodLocation
            // or this read throws.
            get { return (CyPkTimerHodLocation)m_location; }
        }

        #region CyHod
        public override void Initialize()
        {
            CreateHodsAndBuses();
        }
        #endregion

        #region Connectivity Members

        internal void ConnectWire(string subtype, CyWire cyWire)
        {
            // Wiring goes through the timer box's own jacks, looked up by subtype, not through the
            // hod itself.
            m_timer.GetOwnedJackAt(subtype, -1).ConnectToWire(cyWire);
        }

        #endregion // Connectivity Members

        #region Backend Support
        public CyConfigBits GeneratePhysicalBitstream()
        {
            if (m_timer.IsCarryingCell)
            {
                // The carried cell must implement ICyPhysicalBitstreamGenerator, because the
                // as-cast yields null otherwise.
                return (m_timer.Carrying as ICyPhysicalBitstreamGenerator).GeneratePhysicalBitstream();
            }

            return new CyConfigBits();
        }

        internal void GenerateHeader(System.Collections.Generic.Dictionary<string, string> cgDict)
        {
            if (m_timer.IsCarryingCell)
            {
                // An empty box leaves cgDict untouched.
                m_timer.GenerateHeader(cgDict);
            }
        }
        #endregion

    } // class CyPkTimerHod
} // namespace NorleNo.Device.FitterPSoC.Common.Arch
