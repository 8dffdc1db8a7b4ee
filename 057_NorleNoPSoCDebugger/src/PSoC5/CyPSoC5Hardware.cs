/*
 * Describes PSoC5 hardware for the debugger: one address space whose code limit covers
 * 0x00000000..0x0003FFFF, matching the 256K CODE_SIZE, the debug-enable and silicon revision
 * registers, and fixed internal register addresses. CyPsoc5DebugResetRegister supplies the address
 * and byte values for a debug reset. CyPsoc5PowerModeControlRegister keeps a one-byte copy of the
 * power mode control register. Parse loads that copy from a device read, the Reset, Wake and Halt
 * setters change single bits, and Value returns the byte to write back.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Debugger;
using NorleNo.Common.Debugger.ARM;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Transport;

namespace NorleNo.PSoC.Debugger.PSoC5
{
    /// <summary>
    /// hardware model for PSoC5
    /// </summary>
    public class CyPSoC5Hardware : CyArmV6mHardware, ICyPSoC35Hardware
    {
        #region constants

        private static readonly CyAddressSpace[] ADDRESS_SPACES = {
                                                                   new CyAddressSpace(
                                                                       resource.HardwareMemoryTitle,
                                                                       resource.HardwareMemoryDesc,
                                                                       0xffffffff,
                                                                       0x00000000,
                                                                       0x00000000,
                                                                       new CyAddressSpaceLimit[] {
                                                                                                  new CyAddressSpaceLimit(0x00000000, 0x0003FFFF, CyAddressSpaceLimit.CyLimitTypes.CODE),
                                                                                              }),
                                                               };

        /// <summary>
        /// Six breakpoint register addresses 4 bytes apart; the watchpoint list below has four
        /// addresses 16 bytes apart.
        /// </summary>
        private static readonly uint[] BREAK_POINT_REGISTERS =
        {
            0xE0002008, 0xE000200C, 0xE0002010, 0xE0002014, 0xE0002018, 0xE000201C
        };
        private static readonly uint[] WATCH_POINT_REGISTERS =
        {
            0xE0001020, 0xE0001030, 0xE0001040, 0xE0001050
        };

        private const uint CODE_SIZE = 0x00040000;  // 256K
        private const uint DBG_ENABLED_REG = 0x400046E8;

        internal const uint TEST_MODE_REG = 0x50203;

        // Silicon revision of DAP mode.
        private const uint SI_REV_REG = DBG_ENABLED_REG + 4;
        /// <summary>
        /// LP_TEST_MODE_REG is TEST_MODE_REG plus 0x40000000 (0x40000000 + 0x50203 = 0x40050203),
        /// and SI_REV_REG above works out to 0x400046E8 + 4 = 0x400046EC.
        /// </summary>
        internal const uint LP_TEST_MODE_REG = 0x40050203;
        internal const uint LP_DEVICE_ID_REG = 0x4008001C;
        internal const uint CPU_RESET_REG = 0x4008000C;
        #endregion
        
        #region attributes

        private ICyPowerModeControlRegister m_powerModeControlRegister;

        #endregion

        #region constructors

        /// <summary>
        /// Each instance gets its own power mode register copy starting at its initial value, and
        /// DebugEnabledRegister points at DBG_ENABLED_REG under the name DebugEnable.
        /// </summary>
        public CyPSoC5Hardware()
            : base(ADDRESS_SPACES, SI_REV_REG, 0, CODE_SIZE)
        {
            m_powerModeControlRegister = new CyPsoc5PowerModeControlRegister();
            DebugEnabledRegister = new CyRegister(string.Empty, "DebugEnable", DBG_ENABLED_REG, 8, null, null, false);
        }

        #endregion

        #region properties

        public override CyPortAcquireData PortAcquireData { get { return CyPortAcquireData.NONE; } }

        public ICyPowerModeControlRegister PowerModeControlRegister { get { return m_powerModeControlRegister; } }

        public CyRegister DebugEnabledRegister { get; private set; }

        /// <summary>
        /// Returns a new one-byte array on each get, so a caller that changes it does not affect
        /// later reads.
        /// </summary>
        public byte[] CordEnable { get { return new byte[] { 0x10 }; } }

        #endregion
    }

    /// <summary>
    /// Fixed description of a one-byte debug reset register; ResetValue and ResumeValue each build
    /// a new array, holding 0x1 and 0x0.
    /// </summary>
    public class CyPsoc5DebugResetRegister : ICyDebugResetRegister
    {
        #region constants

        private const uint ADDRESS = 0x50250;

        private const byte RESET_VALUE = 0x1;
        private const byte RESUME_VALUE = 0x0;

        #endregion

        #region constructors

        public CyPsoc5DebugResetRegister() { }

        #endregion

        #region FIELDS

        public uint Address { get { return ADDRESS; } }

        public byte[] ResetValue { get { return new byte[] { RESET_VALUE }; } }

        public byte[] ResumeValue
        {
            get
            {
                byte[] buf = new byte[sizeof(byte)];
                buf[0] = RESUME_VALUE;
                return buf;
            }
        }

        #endregion
    }

    /// <summary>
    /// Only a cached byte: nothing here reads or writes the device, so it mirrors the hardware only
    /// after Parse and changes it only when a caller writes Value to Address.
    /// </summary>
    public class CyPsoc5PowerModeControlRegister : ICyPowerModeControlRegister
    {
        #region constants

        private const uint ADDRESS = 0x40050214;

        /// <summary>
        /// 0x08 is the bit Clock reports, so a new instance has Clock true and Reset, Wake, Halt,
        /// IsTransitioning and IsSleeping false.
        /// </summary>
        private const byte INITIAL_VALUE = 0x08;
        private const int REGISTER_SIZE = sizeof(byte);

        private const byte WAKE_ENABLE = 0x20;
        /// <summary>
        /// Each mask is the complement of its enable bit (0x20/0xDF, 0x40/0xBF, 0x80/0x7F), so
        /// clearing one flag keeps every other bit.
        /// </summary>
        private const byte WAKE_MASK = 0xDF;
        private const byte RESET_ENABLE = 0x40;
        private const byte RESET_MASK = 0xBF;
        private const byte HALT_ENABLE = 0x80;
        private const byte HALT_MASK = 0x7F;

        #endregion

        #region constructors

        public CyPsoc5PowerModeControlRegister()
        {
            m_value = INITIAL_VALUE;
        }

        #endregion

        #region fields
        
        private byte m_value;
        
        #endregion

        #region ICyPowerModeControlRegister Members

        public uint Address { get { return ADDRESS; } }

        public byte[] Value { get { return new[] { m_value }; } }

        public bool Clock { get { return (m_value & 0x08) == 0x08; } }

        public uint Size { get { return (uint)REGISTER_SIZE; } }

        /// <summary>
        /// True only when the low three bits equal 3: 0x0B gives 0x03 and counts as sleeping, while
        /// 0x0F gives 0x07 and does not.
        /// </summary>
        public bool IsSleeping { get { return (m_value & 0x07) == 0x03; } }

        public bool IsTransitioning { get { return (m_value & 0x10) == 0x10; } }

        //default value is false, but reset value should be set to true to simulate hardware
        public bool Reset 
        {
            get
            {
                return (m_value & RESET_ENABLE) == RESET_ENABLE;
            }

            // Setting true ORs the bit in and false ANDs with the mask; starting from 0x08, Reset
            // = true gives 0x48, Halt = true then gives 0xC8, and Reset = false then gives 0x88.
            set
            {
                if (value)
                {
                    m_value = (byte)(m_value | RESET_ENABLE);
                }
                else
                {
                    m_value = (byte)(m_value & RESET_MASK);
                }
            }

        }

        //default value is false, but wake value should be set to true to simulate hardware
        public bool Wake 
        {
            get
            {
                return (m_value & WAKE_ENABLE) == WAKE_ENABLE;
            }

            set
            {
                if (value)
                {
                    m_value = (byte)(m_value | WAKE_ENABLE);
                }
                else
                {
                    m_value = (byte)(m_value & WAKE_MASK);
                }
            }
        }

        //default value is false, and halt value should be set to false to simulate hardware when target starts
        public bool Halt 
        {
            get
            {
                return (m_value & HALT_ENABLE) == HALT_ENABLE;
            }

            set
            {
                if (value)
                {
                    m_value = (byte)(m_value | HALT_ENABLE);
                }
                else
                {
                    m_value = (byte)(m_value & HALT_MASK);
                }
            }
        }

        /// <summary>
        /// Accepts exactly one byte; any other length leaves the cached value untouched and returns
        /// false, and a null array throws NullReferenceException.
        /// </summary>
        public bool Parse(byte[] data)
        {
            bool success = data.Length == REGISTER_SIZE;
            if (success)
            {
                m_value = data[0];
            }
            return success;
        }

        #endregion
    }
}
