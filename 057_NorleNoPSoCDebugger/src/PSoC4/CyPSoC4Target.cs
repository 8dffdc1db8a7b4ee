/*
 * Defines the debugger target for M0S8 devices and the address map it uses to adjust memory
 * accesses. The constructor looks the device up in the catalog by GaldeniaSiliconID, builds a
 * CyPSoC4AddrMap from the UDB register block, and records the WDT_DISABLE_KEY address when the
 * s8srsslt IP block is present. The AdjustMemRead and AdjustMemWrite overrides force accesses that
 * fall in the UDB 8-, 16- or 32-bit windows to that width. PostResetInitialize writes the watchdog
 * disable value after the base reset handling. Without a catalog entry, both the map and the
 * register address stay unset and the overrides change nothing.
 */
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Debugger;
using NorleNo.Common.Debugger.ARM;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Transport;

namespace NorleNo.PSoC.Debugger.PSoC4
{
    /// <summary>
    /// ARM Cortex M0 PSoC4 device target definition.
    /// </summary>
    public class CyPSoC4Target : CyArmTarget
    {
        #region fields

        private const uint WDT_DISABLE_VALUE = 0xACED_8865;

        private CyPSoC4AddrMap m_addrMap;

        /// <summary>
        /// Address of WDT_DISABLE_KEY, or 0 when the catalog has no such register or no s8srsslt
        /// block; 0 makes PostResetInitialize skip the write.
        /// </summary>
        private uint m_srssltWdtDisableReg;
        
        #endregion

        #region constructors
        
        /// <summary>
        /// The base receives -1 as the handle, so the target starts without one, and the catalog
        /// lookup uses GaldeniaSiliconID rather than siliconID.
        /// </summary>
        public CyPSoC4Target(ICyTransportChannel channel, uint siliconID, uint galdeniaSiliconID)
           : base(channel, -1, siliconID, galdeniaSiliconID, new CyPSoC4Hardware(), 0) 
        { 
            m_addrMap = null;

            ICyDcCatalog catalog = CyDcPlugin.GetAppPlugin().DeviceCatalog;
            ICyDcDevice device = catalog.GetDevice(GaldeniaSiliconID);
            if (device != null)
            {
                m_addrMap = new CyPSoC4AddrMap(device);

                // See about WDT_DISABLE_KEY in the RM
                if (device.IpBlocks.GetIPBlockInfo("s8srsslt").HwCount != 0)
                {
                    var reg = device.RegisterMap.GetElementByFullName("WDT_DISABLE_KEY") as CyRegister;
                    if (reg != null)
                        m_srssltWdtDisableReg = reg.Address; 
                }
            }
        }
        #endregion

        #region ICyPSoCTarget

        public override CyErr GetSiliconRevision(out CyDcSiliconRev revision)
        {
            // Any failure of the reverse mapping is reported as the catalog error and the
            // underlying CyErr is dropped; revision holds whatever the mapping left in it.
            if (GetReverseSiliconRevMapping(out revision).IsNotOk)
            {
                return new CyErr(resource.TargetNotInCatalog);
            }

            return CyErr.Ok;
        }

        #endregion

        #region CyArmV6mTarget overrides

        /// <summary>
        /// Windows are checked W8, then W16, then W32, and the first match wins. Each window is
        /// half-open: with W8Addr 0x1000 and W8Size 0x100, address 0x10FF is forced to 8 bits and
        /// 0x1100 is not. Outside all windows, forceReadSize keeps the value the caller set.
        /// </summary>
        protected override void AdjustMemRead(uint addr, ref CyArmV6mTarget.CyForcedAccess forceReadSize)
        {
            if (m_addrMap != null)
            {
                if (addr >= m_addrMap.W8Addr && addr < m_addrMap.W8Addr + m_addrMap.W8Size)
                {
                    forceReadSize = CyForcedAccess.Size8;
                }
                else if (addr >= m_addrMap.W16Addr && addr < m_addrMap.W16Addr + m_addrMap.W16Size)
                {
                    forceReadSize = CyForcedAccess.Size16;
                }
                else if (addr >= m_addrMap.W32Addr && addr < m_addrMap.W32Addr + m_addrMap.W32Size)
                {
                    forceReadSize = CyForcedAccess.Size32;
                }
            }
        }

        protected override void AdjustMemWrite(ref uint addr, byte[] buf, ref CyArmV6mTarget.CyForcedAccess forceWriteSize)
        {
            // Only addresses in 0x40000000..0x5FFFFFFF inclusive are changed; anywhere else, addr
            // and forceWriteSize pass through untouched. addr goes by reference into
            // GetForcedWriteBytes, so any change it makes reaches the caller.
            if (m_addrMap != null && addr >= m_addrMap.PeripheralStart && addr <= m_addrMap.PeripheralEnd)
            {
                if (addr >= m_addrMap.W8Addr && addr < m_addrMap.W8Addr + m_addrMap.W8Size)
                {
                    forceWriteSize = CyForcedAccess.Size8;
                    buf = GetForcedWriteBytes(ref addr, buf, (uint)forceWriteSize);
                }
                else if (addr >= m_addrMap.W16Addr && addr < m_addrMap.W16Addr + m_addrMap.W16Size)
                {
                    forceWriteSize = CyForcedAccess.Size16;
                    buf = GetForcedWriteBytes(ref addr, buf, (uint)forceWriteSize);
                }
                else if (addr >= m_addrMap.W32Addr && addr < m_addrMap.W32Addr + m_addrMap.W32Size)
                {
                    forceWriteSize = CyForcedAccess.Size32;
                    buf = GetForcedWriteBytes(ref addr, buf, (uint)forceWriteSize);
                }
                else
                {
                    // A peripheral address outside the UDB windows keeps the caller's forced size
                    // but is still handed to GetForcedWriteBytes with a width of 4 bytes.
                    buf = GetForcedWriteBytes(ref addr, buf, sizeof(uint));
                }
            }
        }

        #endregion

        #region ICyTarget overrides

        public override CyErr PostResetInitialize()
        {
            // The base reset handling must succeed first; if it fails, its error is returned as is
            // and the watchdog write is skipped.
            CyErr includeResetHaltResult = base.PostResetInitialize();
            if (includeResetHaltResult.IsNotOk)
            {
                return includeResetHaltResult;
            }

            // The write result replaces the base result, so a failed write makes the whole call
            // fail.
            if (m_srssltWdtDisableReg != 0)
            {
                //This register causes to turn-off internal WDT, to ensure debugger can work correctly and device will not reset unexpectedly 
                includeResetHaltResult = this.WriteMem(m_srssltWdtDisableReg, CyDebugUtil.GetBytes(WDT_DISABLE_VALUE));
            }

            return includeResetHaltResult;
        }

        #endregion
    }

    /// <summary>
    /// Holds the UDB access windows read from the catalog register map. When the device has no UDB
    /// block, every address and size stays 0, so each window is empty and the target forces no
    /// access size.
    /// </summary>
    internal class CyPSoC4AddrMap
    {
        #region constructors

        public CyPSoC4AddrMap(ICyDcDevice device)
        {
            const string UDB_REG_NAME = "UDB";
            const string UDB_W8_REG_NAME = "UDB_W8";
            const string UDB_W16_REG_NAME = "UDB_W16";
            const string UDB_W32_REG_NAME = "UDB_W32";

            var udbBlk = device.RegisterMap.GetElementByFullName(UDB_REG_NAME);
            if (udbBlk != null)
            {
                var udb_w8 = udbBlk.GetElementByFullName(UDB_W8_REG_NAME);
                W8Addr = udb_w8.Address;
                W8Size = udb_w8.Size;

                var udb_w16 = udbBlk.GetElementByFullName(UDB_W16_REG_NAME);
                W16Addr = udb_w16.Address;
                W16Size = udb_w16.Size;

                var udb_w32 = udbBlk.GetElementByFullName(UDB_W32_REG_NAME);
                W32Addr = udb_w32.Address;
                W32Size = udb_w32.Size;
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// Fixed peripheral range checked by AdjustMemWrite; both ends are inclusive.
        /// </summary>
        public ulong PeripheralStart { get { return 0x4000_0000; } }

        public ulong PeripheralEnd {  get { return 0x5FFF_FFFF; } }

        public ulong W8Addr { get; private set; }

        public ulong W16Addr { get; private set; }

        public ulong W32Addr { get; private set; }

        public ulong W8Size { get; private set; }

        public ulong W16Size { get; private set; }

        public ulong W32Size { get; private set; }

        #endregion
    }
}
