/*
 * Describes a PSoC 3 debug target for the shared debugger framework. CyPSoC3Debugger supplies the
 * PSoC 3 backend and frontend, and turns matching unsupported transport targets into CyPSoC3Target
 * objects. CyPSoC3Hardware passes the base class the static 8051-style address spaces and a
 * register table built at construction. It also maps backend address strings and raw hardware
 * addresses to debugger addresses, with extra handling for bit-addressable memory and XDATA. The
 * small register classes each keep a single byte image of a debug or power register, edited
 * through bit masks. Their Value arrays are what get written to the device, and their ParseValue
 * or Parse methods rebuild the image from a byte that was read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.Transport;
using NorleNo.Common.Debugger;
using NorleNo.Common.Debugger.ARM;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.PSoC.Debugger.PSoC3
{
    /// <summary>
    /// Debugger entry point for PSoC 3 devices; the device test and the target refinement both rely
    /// on CyDcUtils.IsPSoC3 against the device catalog.
    /// </summary>
    internal class CyPSoC3Debugger : CyDebugger
    {
        private const string GUID = "{8AE022F1-6002-4b72-BB07-B2A56D27B75A}";

        public CyPSoC3Debugger(bool isGraphical) : base(isGraphical) { }

        public override ICyDebuggerBackend CreateBackend()
        {
            return new CyPsoc3Backend();
        }

        public override ICyDebuggerFrontend CreateFrontend()
        {
            return new CyPsocFrontend();
        }

        /// <summary>
        /// Replaces, in place, each CyUnsupportedTarget whose silicon ID matches the PSoC 3 pattern
        /// and whose catalog entry is PSoC 3; other targets are left untouched. An empty list
        /// returns at once.
        /// </summary>
        public override void TryRefineTargets(System.Collections.Generic.IList<ICyTransportTarget> targets)
        {
            if (targets.Count == 0)
                return;

            // The first target's channel decides JTAG for the whole list, so all targets are
            // treated as sharing one transport.
            bool isJtag = targets[0].Channel.IsTransportActive<ICyJtagChannel>();

            for (int i = 0; i < targets.Count; i++)
            {
                // On JTAG the list position is passed as the target id; on any other transport the
                // id is -1.
                int id = isJtag ? i : -1;
                // The mask keeps bits 0-11 and 20-27 and ignores the rest. For example, 0x1E028069
                // & 0x0FF00FFF = 0x0E000069, which matches.
                if ((targets[i] is CyUnsupportedTarget) && (targets[i].SiliconID & 0x0FF00FFFu) == 0x0E000069u)
                {
                    // A null catalog entry, or one that is not PSoC 3, leaves the unsupported
                    // target in the list.
                    ICyDcDevice deviceInfo = ((ICyDcContainer)CyDcPlugin.GetAppPlugin().DeviceCatalog).GetDevice(targets[i].SiliconID);
                    if (deviceInfo != null && CyDcUtils.IsPSoC3(deviceInfo))
                        targets[i] = new CyPSoC3Target(targets[i].Channel, id, targets[i].SiliconID);
                }
            }
        }

        public override bool IsSupported(ICyDcDevice device)
        {
            return CyDcUtils.IsPSoC3(device);
        }
    }

    /// <summary>
    /// Hardware description handed to the ARM-based debugger core: address spaces, the register
    /// table, the debug and power registers, and address translation rules for the 8051-style core.
    /// </summary>
    public class CyPSoC3Hardware : CyArmHardware, ICyPSoC35Hardware
    {
        #region Address Space Defintions

        /// <summary>
        /// The address spaces are static, so every CyPSoC3Hardware instance shares the same
        /// objects, including any limits added to them at run time.
        /// </summary>
        internal static readonly CyAddressSpace MEM_DATA = new CyAddressSpace(
            resource.MemoryData,
            resource.MemoryDataDesc,
            0x80,
            0x0,
            0x00050000);

        internal static readonly CyAddressSpace MEM_IDATA = new CyAddressSpace(
            resource.MemoryIdata,
            resource.MemoryIdataDesc,
            0x100,
            0x0,
            0x00050000);

        internal static readonly CyAddressSpace MEM_PDATA = new CyAddressSpace(
            resource.MemoryPdata,
            resource.MemoryPdataDesc,
            0x100,
            0x00FE0000,
            0x0);

        /// <summary>
        /// Code space carries a RESET limit over 0 to 0x10000. The constructor also passes the base
        /// class a code range of 0 to MEM_CODE.Size.
        /// </summary>
        internal static readonly CyAddressSpace MEM_CODE = new CyAddressSpace(
            resource.MemoryCode,
            resource.MemoryCodeDesc,
            0x10000,
            0x00FF0000,
            0x00100000,
            new CyAddressSpaceLimit(0, 0x10000, CyAddressSpaceLimit.CyLimitTypes.RESET));

        internal static readonly CyAddressSpace MEM_BIT = new CyAddressSpace(
            resource.MemoryBit,
            resource.MemoryBitDesc,
            0x80,
            0x01000000,
            0x03000000,
            false);

        internal static readonly CyAddressSpace MEM_SFR = new CyAddressSpace(
            resource.MemorySfr,
            resource.MemorySfrDesc,
            0x80,
            0x02000000,
            0x00050180);

        internal static readonly CyAddressSpace MEM_SFR_BIT = new CyAddressSpace(
            resource.MemorySfr,
            resource.MemorySfrDesc,
            0x400,
            0x02000400,
            0x02000400,
            false);

        internal static readonly CyAddressSpace MEM_XDATA = new CyAddressSpace(
            resource.MemoryXdata,
            resource.MemoryXdataDesc,
            0x01000000,
            0x00010000,
            0x0);

        internal static readonly CyAddressSpace MEM_XDATA_EXTEND = new CyAddressSpace(
            resource.MemoryXdata,
            resource.MemoryXdataDesc,
            0x01000000,
            0x01000000,
            0x0,
            false);

        /// <summary>
        /// Order of the array handed to the base constructor.
        /// </summary>
        private static readonly CyAddressSpace[] ADDRESS_SPACES = new[]
        {
            MEM_DATA,
            MEM_IDATA,
            MEM_PDATA,
            MEM_CODE,
            MEM_BIT,
            MEM_SFR,
            MEM_SFR_BIT,
            MEM_XDATA,
            MEM_XDATA_EXTEND
        };

        #endregion

        #region Register Addresses

        /// <summary>
        /// Register addresses are debugger-side addresses. IDATA_ADDRESS is the base that SFR
        /// offsets are added to in GetRegisters.
        /// </summary>
        internal const uint TC_ADDRESS = 0x00050200;
        private const uint DBG_ENABLED_REG = 0x000046E8;
        private const uint SI_REV_REG = 0x000046EC;

        internal const int BIT_DATA_ADDRESS = 0x00050020;
        internal const int IDATA_ADDRESS = 0x00050100;

        /// <summary>
        /// Matches the position of "pc", which GetRegisters adds first.
        /// </summary>
        private const int PC_INDEX = 0;

        #endregion

        #region Instance Variables
        // Registers
        public CyPsoc3DebugPortRegister DebugPortRegister { get; private set; }

        // Interfaces
        private ICyDebugControlRegister m_debugControlRegister = null;
        /// <summary>
        /// Each interface gets its own object. The transfer size register is a separate
        /// CyPsoc3DebugPortRegister from DebugPortRegister, so bit changes on one are not seen on
        /// the other.
        /// </summary>
        private ICyPowerModeControlRegister m_powerModeControlRegister = null;
        private ICyDebugXferSizeRegister m_debugTransferSizeRegister = null;

        #endregion

        #region ICyPSoC35Hardware Members

        public CyRegister DebugEnabledRegister { get; private set; }

        /// <summary>
        /// Returns a fresh one-byte array on every call, so callers may modify it without affecting
        /// later reads.
        /// </summary>
        public byte[] CordEnable { get { return new byte[] { 0x10 }; } }

        #endregion

        /// <summary>
        /// Builds the register table once per instance through GetRegisters and passes big-endian
        /// encoding, MEM_XDATA and the silicon revision register address to the base.
        /// </summary>
        public CyPSoC3Hardware() : base(GetRegisters(), ADDRESS_SPACES, MEM_XDATA, "c8051", 0x000, GarbeRiaEncoding.BigEndian,
                                               SI_REV_REG, new CyPair<CyAddressSpace, CyAddrRange>(MEM_CODE, new CyAddrRange(0, MEM_CODE.Size)))
        {

            m_debugControlRegister = new CyPsoc3DebugControlRegister();
            m_powerModeControlRegister = new CyPsoc3PowerModeControlRegister();
            m_debugTransferSizeRegister = new CyPsoc3DebugPortRegister();

            DebugPortRegister = new CyPsoc3DebugPortRegister();
            // An 8-bit register with an empty group name, at DBG_ENABLED_REG.
            DebugEnabledRegister = new CyRegister(String.Empty, "DebugEnable", DBG_ENABLED_REG, 8);
        }

        #region ICyArmHardware Members

        public override CyPortAcquireData PortAcquireData
        {
            // Always reports the PSOC3_TEST acquire mode.
            get { return CyPortAcquireData.PSOC3_TEST; }
        }

        public override ICyDebugControlRegister DebugControlRegister
        {
            get { return m_debugControlRegister; }
        }

        public ICyPowerModeControlRegister PowerModeControlRegister
        {
            get { return m_powerModeControlRegister; }
        }

        public override ICyDebugXferSizeRegister DebugTransferSizeRegister
        {
            get { return m_debugTransferSizeRegister; }
        }

        /// <summary>
        /// Limits are added to the shared static MEM_XDATA, so they affect every instance until
        /// UnApplyRdlLimits removes the same limit objects.
        /// </summary>
        protected override void ApplyRdlLimits(IEnumerable<CyAddressSpaceLimit> limits)
        {
            foreach (CyAddressSpaceLimit limit in limits)
            {
                MEM_XDATA.AddLimit(limit);
            }
        }

        /// <summary>
        /// Undoes ApplyRdlLimits by removing each given limit from MEM_XDATA. It should be given
        /// the same limits that were applied.
        /// </summary>
        protected override void UnApplyRdlLimits(IEnumerable<CyAddressSpaceLimit> limits)
        {
            foreach (CyAddressSpaceLimit limit in limits)
            {
                MEM_XDATA.RemoveLimit(limit);
            }
        }

        #endregion

        #region Register Defintions

        /// <summary>
        /// Builds the register list in display order. Registers mapped to SFRs sit at IDATA_ADDRESS
        /// plus the SFR offset; for example, acc at 0x00050100 + 0xE0 = 0x000501E0.
        /// </summary>
        private static CyRegister[] GetRegisters()
        {
            CyVector<CyRegister> registers = new CyVector<CyRegister>();

            // The 16-bit pc is added first so that it sits at PC_INDEX 0. Its address is
            // 0x00050100 + 0x14E = 0x0005024E.
            registers.Add(CyArmHardware.CreateSingleFieldRegister("pc", IDATA_ADDRESS + 0x14E, 16, "Current PC value on reads, new PC value for writes. The CPU must be halted to read or write the PC otherwise reads will return 0, and writes will have no affect"));

            // r0 to r7 are single bytes at 0x00050000 to 0x00050007, one per loop pass.
            for (uint byteIndex = 0; byteIndex < 8; byteIndex++)
                registers.Add(CyArmHardware.CreateSingleFieldRegister("r" + byteIndex, 0x00050000 + byteIndex, 8, String.Empty));

            registers.Add(CyArmHardware.CreateSingleFieldRegister("acc", IDATA_ADDRESS + 0xE0, 8, "Accumulator"));
            registers.Add(CyArmHardware.CreateSingleFieldRegister("b", IDATA_ADDRESS + 0xF0, 8, "B Register"));
            registers.Add(CyArmHardware.CreateSingleFieldRegister("sp", IDATA_ADDRESS + 0x81, 8, "Stack Pointer: It always points to last valid stack byte"));

            CyDictionary<string, CyRegField> fields = new CyDictionary<string, CyRegField>();
            CyRegField field = null;
            // CyRegField takes the high bit, then the low bit: single-bit flags pass the same bit
            // twice, and RS below spans bits 4 down to 3.
            field = new CyRegField("P", 0, 0, CyRegisterAccess.ReadOnly, null, "Parity Flag");
            fields.Add(field.Name, field);
            field = new CyRegField("F1", 1, 1, CyRegisterAccess.ReadOnly, null, "General Purpose Flag 1");
            fields.Add(field.Name, field);
            field = new CyRegField("OV", 2, 2, CyRegisterAccess.ReadOnly, null, "Overflow Flag");
            fields.Add(field.Name, field);


            // Named values for the two-bit RS field; for example, a raw value of 2 is displayed as
            // "Bank 2".
            CyDictionary<string, CyRegFieldValue> valuesMap0 = new CyDictionary<string, CyRegFieldValue>();
            CyRegFieldValue value = null;
            value = new CyRegFieldValue("Bank 0", 0, "data address 0x00-0x07."); valuesMap0.Add(value.Name, value);
            value = new CyRegFieldValue("Bank 1", 1, "data address 0x08-0x0F."); valuesMap0.Add(value.Name, value);
            value = new CyRegFieldValue("Bank 2", 2, "data address 0x10-0x17."); valuesMap0.Add(value.Name, value);
            value = new CyRegFieldValue("Bank 3", 3, "data address 0x18-0x1F."); valuesMap0.Add(value.Name, value);
            field = new CyRegField("RS", 4, 3, CyRegisterAccess.ReadOnly, valuesMap0, "Register Bank Select");
            fields.Add(field.Name, field);
            field = new CyRegField("F0", 5, 5, CyRegisterAccess.ReadOnly, null, "General Purpose Flag 0");
            fields.Add(field.Name, field);
            field = new CyRegField("AC", 6, 6, CyRegisterAccess.ReadOnly, null, "Auxiliary Carry Flag");
            fields.Add(field.Name, field);
            field = new CyRegField("CY", 7, 7, CyRegisterAccess.ReadOnly, null, "Carry Flag");
            fields.Add(field.Name, field);
            // psw is built from the fields dictionary filled above, with all eight bits read-only.
            registers.Add(new CyRegister(String.Empty, "psw", IDATA_ADDRESS + 0xD0, 8, fields, String.Empty, false));

            // GPIO registers come in triples per port: data, pin read and select. Ports 1 and 12
            // place their select register apart from the other two.
            registers.Add(CreateGpio(0, IDATA_ADDRESS + 0x80));

            registers.Add(CyArmHardware.CreateSingleFieldRegister("dpl", IDATA_ADDRESS + 0x82, 8, "Lower Byte of DPTR0 register"));
            registers.Add(CyArmHardware.CreateSingleFieldRegister("dph", IDATA_ADDRESS + 0x83, 8, "Upper Byte of DPTR0 register"));
            registers.Add(CyArmHardware.CreateSingleFieldRegister("dpl1", IDATA_ADDRESS + 0x84, 8, "Lower Byte of DPTR1 register"));
            registers.Add(CyArmHardware.CreateSingleFieldRegister("dph1", IDATA_ADDRESS + 0x85, 8, "Upper Byte of DPTR1 register"));

            // A new dictionary is created for each multi-field register, so psw's fields do not
            // leak into dps or ie.
            fields = new CyDictionary<string, CyRegField>();

            CyDictionary<string, CyRegFieldValue> valuesMap3 = new CyDictionary<string, CyRegFieldValue>();
            value = new CyRegFieldValue("0", 0, "Select DPTR0"); valuesMap3.Add(value.Name, value);
            value = new CyRegFieldValue("1", 1, "Select DPTR1"); valuesMap3.Add(value.Name, value);
            // dps exposes only bit 0 as "sel", with values 0 and 1 naming DPTR0 and DPTR1.
            field = new CyRegField("sel", 0, 0, CyRegisterAccess.ReadOnly, valuesMap3, String.Empty);
            fields.Add(field.Name, field);
            registers.Add(new CyRegister(String.Empty, "dps", IDATA_ADDRESS + 0x86, 8, fields, String.Empty, false));

            registers.Add(CreateGpird(0, IDATA_ADDRESS + 0x89));
            registers.Add(CreateGpioSel(0, IDATA_ADDRESS + 0x8A));

            registers.Add(CreateGpio(1, IDATA_ADDRESS + 0x90));
            registers.Add(CreateGpird(1, IDATA_ADDRESS + 0x91));

            registers.Add(CyArmHardware.CreateSingleFieldRegister("dpx", IDATA_ADDRESS + 0x93, 8, "During MOVX instruction using DPTR0 register, the most significant part of address XRAMADDR[23:16] is always equal to DPX0(0x93) contents."));
            registers.Add(CyArmHardware.CreateSingleFieldRegister("dpx1", IDATA_ADDRESS + 0x95, 8, "During MOVX instruction using DPTR1 register, the most significant part of address XRAMADDR[23:16] is always equal to DPX1(0x95) contents."));

            registers.Add(CreateGpio(2, IDATA_ADDRESS + 0x98));
            registers.Add(CreateGpird(2, IDATA_ADDRESS + 0x99));
            registers.Add(CreateGpioSel(2, IDATA_ADDRESS + 0x9A));

            registers.Add(CyArmHardware.CreateSingleFieldRegister("p2", IDATA_ADDRESS + 0xA0, 8, "During MOVX using R0 or R1 register, XRAMADDR[15:8] is always equal to P2(0xA0) contents."));
            registers.Add(CyArmHardware.CreateSingleFieldRegister("cpuclk_div", IDATA_ADDRESS + 0xA1, 8, String.Empty));
            registers.Add(CreateGpioSel(1, IDATA_ADDRESS + 0xA2));

            fields = new CyDictionary<string, CyRegField>();
            // ie exposes only bit 0, and it is read-write, unlike the psw and dps fields.
            field = new CyRegField("ea", 0, 0, CyRegisterAccess.ReadWrite, null, "Enable Interrupt Controller at logic high");
            fields.Add(field.Name, field);
            registers.Add(new CyRegister(String.Empty, "ie", IDATA_ADDRESS + 0xA8, 8, fields, String.Empty, false));

            registers.Add(CreateGpio(3, IDATA_ADDRESS + 0xB0));
            registers.Add(CreateGpird(3, IDATA_ADDRESS + 0xB1));
            registers.Add(CreateGpioSel(3, IDATA_ADDRESS + 0xB2));

            registers.Add(CreateGpio(4, IDATA_ADDRESS + 0xC0));
            registers.Add(CreateGpird(4, IDATA_ADDRESS + 0xC1));
            registers.Add(CreateGpioSel(4, IDATA_ADDRESS + 0xC2));

            registers.Add(CreateGpio(5, IDATA_ADDRESS + 0xC8));
            registers.Add(CreateGpird(5, IDATA_ADDRESS + 0xC9));
            registers.Add(CreateGpioSel(5, IDATA_ADDRESS + 0xCA));

            registers.Add(CreateGpio(6, IDATA_ADDRESS + 0xD8));
            registers.Add(CreateGpird(6, IDATA_ADDRESS + 0xD9));
            registers.Add(CreateGpioSel(6, IDATA_ADDRESS + 0xDA));

            registers.Add(CreateGpio(12, IDATA_ADDRESS + 0xE8));
            registers.Add(CreateGpird(12, IDATA_ADDRESS + 0xE9));
            registers.Add(CyArmHardware.CreateSingleFieldRegister("mxax", IDATA_ADDRESS + 0xEA, 8, "During MOVX using R0 or R1 register, XRAMADDR[23:16] is always equal to MAXA(0xEA) contents."));
            registers.Add(CreateGpioSel(12, IDATA_ADDRESS + 0xF2));

            registers.Add(CreateGpio(15, IDATA_ADDRESS + 0xF8));
            registers.Add(CreateGpird(15, IDATA_ADDRESS + 0xF9));
            registers.Add(CreateGpioSel(15, IDATA_ADDRESS + 0xFA));

            // Returns the registers as a plain array for the base constructor.
            return registers.ToArray();
        }

        /// <summary>
        /// Produces "gpio" plus the port number; for example, CreateGpio(12, ...) is named
        /// "gpio12", and its description points at GPIO12_SEL.
        /// </summary>
        private static CyRegister CreateGpio(uint i, uint addr)
        {
            return CyArmHardware.CreateSingleFieldRegister("gpio" + i, addr, 8, "The data written to this register specifies the high or low state for GPIO pin if the corresponding bit of GPIO" + i + "_SEL register is set to high");
        }

        /// <summary>
        /// Produces the read-only pin state register name, such as "gpird3" for port 3.
        /// </summary>
        private static CyRegister CreateGpird(uint i, uint addr)
        {
            return CyArmHardware.CreateSingleFieldRegister("gpird" + i, addr, 8, "This register contains the pin state values of Port" + i + " pins");
        }

        /// <summary>
        /// Produces the select register name, such as "gpio5_sel" for port 5.
        /// </summary>
        private static CyRegister CreateGpioSel(uint i, uint addr)
        {
            return CyArmHardware.CreateSingleFieldRegister("gpio" + i + "_sel", addr, 8, "This register is used to select each bit of the GPIO" + i + " register to set the output data state for the corresponding pin of Port" + i + ".");
        }

        #endregion

        /// <summary>
        /// Lets the base parse the string first and returns its error unchanged. On success the
        /// address may be rebuilt: bit spaces become a byte offset plus a bit tag, and other
        /// strings keep any text after a space as a tag.
        /// </summary>
        public override CyErr CreateAddressFromBackend(string beAddress, out CyDebugAddress address)
        {
            CyErr err = base.CreateAddressFromBackend(beAddress, out address);
            if (!err.IsOk)
                return err;

            //correct the bads
            if ((address.BackendAddress >= MEM_SFR_BIT.DebuggerAddress) &&
                (address.BackendAddress <= (MEM_SFR_BIT.DebuggerAddress + MEM_SFR_BIT.Size)))
            {
                // In the SFR bit range, the bit position is the low four bits of the backend
                // address, and the offset is the parsed offset divided by 8.
                int bitPosition = (int)(address.BackendAddress & 0xF);
                address = new CyDebugAddress(address.AddressSpace, address.Offset / 8, String.Format(resource.BitMemoryTag, bitPosition));
            }
            else if ((address.BackendAddress >= MEM_BIT.DebuggerAddress) &&
                (address.BackendAddress <= (MEM_BIT.DebuggerAddress + MEM_BIT.Size)))
            {
                // Bit memory: the bit comes from the address modulo 8 and the byte from the
                // distance to the base divided by 8. For example, base + 19 gives offset 2, bit 3,
                // because the base is a multiple of 8.
                int bitPosition = (int)(address.BackendAddress % 8);
                uint offset = (uint)(address.BackendAddress - MEM_BIT.DebuggerAddress) / 8;
                address = new CyDebugAddress(address.AddressSpace, offset, String.Format(resource.BitMemoryTag, bitPosition));
            }
            else
            {
                // Check for bit tag
                string tag = String.Empty;
                // Strings without a space keep the base result as is.
                if (beAddress.Contains(" "))
                {
                    // The tag includes the leading space. For example, "abc .3" yields the tag "
                    // .3".
                    tag = beAddress.Substring(beAddress.IndexOf(' '));
                    if (tag != String.Empty && err.IsOk)
                        address = new CyDebugAddress(address.AddressSpace, address.Offset, tag);
                }
            }

            // Reaches Ok only after the base call succeeded, since failure returned earlier.
            return CyErr.Ok;
        }

        /// <summary>
        /// Falls back to XDATA when the base cannot map the address but it lies in XDATA's
        /// half-open hardware range. Any other failure is returned unchanged.
        /// </summary>
        public override CyErr CreateAddressFromHardware(uint hwAddress, out CyDebugAddress address)
        {
            CyErr err = base.CreateAddressFromHardware(hwAddress, out address);
            if (err.IsNotOk &&
                (MEM_XDATA.HardwareAddress <= hwAddress) &&
                ((MEM_XDATA.HardwareAddress + MEM_XDATA.Size) > hwAddress))
            {
                // The offset is relative to XDATA's hardware base; for example, HardwareAddress +
                // 0x20 becomes offset 0x20.
                address = new CyDebugAddress(MEM_XDATA, (uint)(hwAddress - MEM_XDATA.HardwareAddress));
                return CyErr.Ok;
            }
            return err;
        }
    }

    #region Interface Implementations

    /// <summary>
    /// Byte image of the debug control register, with bits 0-3 for enable, halt, step and timers,
    /// and constant upper bits 0xB0.
    /// </summary>
    public class CyPsoc3DebugControlRegister : ICyDebugControlRegister
    {
        private const uint ADDRESS = 0x00050220;

        /// <summary>
        /// The constructor and ParseValue both start from this, so bits 4-7 always read back as
        /// 0xB0.
        /// </summary>
        private const byte INITIAL_VALUE = 0xB0;
        private const int REGISTER_SIZE = 1;
        /// <summary>
        /// Each ENABLE constant is one bit, and its MASK is the complement used to clear that bit.
        /// </summary>
        private const byte TIMERS_ENABLE = 0x08;
        private const byte TIMERS_MASK = 0xF7;
        private const byte STEP_ENABLE = 0x04;
        private const byte STEP_MASK = 0xFB;
        private const byte HALT_ENABLE = 0x02;
        private const byte HALT_MASK = 0xFD;
        private const byte DBG_ENABLE_ENABLE = 0x01;
        private const byte DBG_ENABLE_MASK = 0xFE;

        private byte m_value;

        public CyPsoc3DebugControlRegister()
        {
            this.m_value = INITIAL_VALUE;
        }

        #region ICyDebugControlRegister Members

        public uint Address
        {
            get { return ADDRESS; }
        }

        public byte[] Value
        {
            get
            {
                // While Step is set, the emitted byte also carries the halt bit, without changing
                // m_value. For example, m_value 0xB4 is sent as 0xB6.
                return Step ? new byte[] { (byte)(this.m_value | HALT_ENABLE) } :
                               new byte[] { this.m_value };
            }
        }

        public bool Step
        {
            get { return (m_value & STEP_ENABLE) > 0; }
            // Setters only flip their own bit and leave the rest of m_value as it was.
            set
            {
                m_value = (byte)(value ? (m_value | STEP_ENABLE) :
                                        (m_value & STEP_MASK));
            }
        }

        public bool Halt
        {
            get { return (m_value & HALT_ENABLE) > 0; }
            set
            {
                m_value = (byte)(value ? (m_value | HALT_ENABLE) :
                                        (m_value & HALT_MASK));
            }
        }

        public bool Enable
        {
            get { return (m_value & DBG_ENABLE_ENABLE) > 0; }
            set
            {
                m_value = (byte)(value ? (m_value | DBG_ENABLE_ENABLE) :
                                        (m_value & DBG_ENABLE_MASK));
            }
        }

        /// <summary>
        /// Accepts only a one-byte array. The image is reset to 0xB0, and the read byte is merged
        /// only if it is at most 0x07, so 0x05 gives 0xB5. A byte such as 0x09 leaves 0xB0 but
        /// still returns true.
        /// </summary>
        public bool ParseValue(byte[] data)
        {
            if (data.Length == REGISTER_SIZE)
            {
                this.m_value = INITIAL_VALUE;

                if (data[0] <= 0x07)
                {
                    this.m_value |= data[0];
                }
            }

            return (data.Length == REGISTER_SIZE);
        }
        #endregion
    }

    /// <summary>
    /// Byte image of the debug port register. Transfer size is bits 1-2, address increment bit 3,
    /// turn cycles bits 4-5, clear write error bit 6 and the write error flag bit 7.
    /// </summary>
    public class CyPsoc3DebugPortRegister : ICyDebugXferSizeRegister, ICyDebugInterfaceRegister
    {
        private const byte XFER_SIZE_MASK = 0xF9;
        private const byte ADDR_INC_ENABLE = 0x08;
        private const byte ADDR_INC_MASK = 0xF7;
        private const byte TURN_CYCLE_MASK = 0xCF;
        private const byte CLR_WR_ERR_ENABLE = 0x40;
        private const byte CLR_WR_ERR_MASK = 0xDF;
        private const byte WR_ERR_SET = 0x80;

        private byte m_value;

        /// <summary>
        /// Starts from an all-zero image through Reset.
        /// </summary>
        public CyPsoc3DebugPortRegister()
        {
            Reset();
        }

        #region ICyDebugXferSizeRegister Members

        // Flags
        public bool WriteDataError { get { return (this.m_value & WR_ERR_SET) > 0; } }
        /// <summary>
        /// Reports bit 6 of the image. The flag is part of what Value sends.
        /// </summary>
        public bool ClearWriteDataError
        {
            get { return (this.m_value & CLR_WR_ERR_ENABLE) > 0; }
            set
            {
                this.m_value = (byte)(value ? (this.m_value | CLR_WR_ERR_ENABLE) : (this.m_value & CLR_WR_ERR_MASK));
            }
        }

        /// <summary>
        /// The two-bit field is read by shifting right 4 and masking with 3. Setting 2 clears bits
        /// 4-5 and then ORs in 0x20.
        /// </summary>
        public CyTurnAroundTime TurnCycles
        {
            get { return (CyTurnAroundTime)((this.m_value >> 4) & 0x03); }
            set
            {
                this.m_value = (byte)((this.m_value & TURN_CYCLE_MASK) | ((byte)value << 4));
            }
        }

        public bool AddrIncrement
        {
            get { return (this.m_value & ADDR_INC_ENABLE) > 0; }
            set
            {
                this.m_value = (byte)(value ? (this.m_value | ADDR_INC_ENABLE) : (this.m_value & ADDR_INC_MASK));
            }
        }

        /// <summary>
        /// Uses bits 1-2. For example, setting a size whose enum value is 1 clears them with 0xF9
        /// and ORs in 0x02.
        /// </summary>
        public GarbeRiaTransferSize TransferSize
        {
            get { return (GarbeRiaTransferSize)((this.m_value >> 1) & 0x03); }
            set
            {
                this.m_value = (byte)((this.m_value & XFER_SIZE_MASK) | ((byte)value << 1));
            }
        }

        #endregion

        #region ICyDebugInterfaceRegister Members

        /// <summary>
        /// Always reports a DP rather than an AP access, at interface register address 0x01.
        /// </summary>
        public bool APnDP
        {
            get { return false; }
        }

        public byte Address { get { return 0x01; } }

        public byte[] Value { get { return new byte[] { this.m_value }; } }


        #endregion

        /// <summary>
        /// Clears every bit, which gives transfer size and turn cycles of 0 and all flags off.
        /// </summary>
        public void Reset()
        {
            m_value = 0;
        }

        /// <summary>
        /// Accepts a single byte only if none of the bits in 0xBE are set, that is, only bits 0 and
        /// 6 may be set. For example, 0x41 is stored and 0x80 is rejected with the old image kept.
        /// </summary>
        public bool ParseValue(byte[] value)
        {
            bool ok = (value.Length == 1) && ((value[0] & 0xBE) == 0x00);

            if (ok)
            {
                this.m_value = value[0];
            }

            return ok;
        }
    }

    /// <summary>
    /// Fixed reset and resume byte values for the debug reset register address. Each getter returns
    /// a fresh array.
    /// </summary>
    public class CyPsoc3DebugResetRegister : ICyDebugResetRegister
    {
        private const uint ADDRESS = 0x00050250;
        private const byte RESET_VALUE = 0x01;
        private const byte RESUME_VALUE = 0x00;

        #region ICyDebugResetRegister Members

        public uint Address
        {
            get { return ADDRESS; }
        }

        public byte[] ResetValue
        {
            get { return new byte[] { RESET_VALUE }; }
        }

        public byte[] ResumeValue
        {
            get
            {
                byte[] value = new byte[] { RESUME_VALUE };
                return value;
            }
        }

        #endregion
    }

    /// <summary>
    /// Byte image of the power mode control register. The low bits and bit 4 are only read back,
    /// and wake, reset and halt are bits 5-7.
    /// </summary>
    public class CyPsoc3PowerModeControlRegister : ICyPowerModeControlRegister
    {
        private const uint ADDRESS = 0x00050214;

        /// <summary>
        /// Bit 3 set, so Clock reads true until a parsed value clears it.
        /// </summary>
        private const byte INITIAL_VALUE = 0x08;
        private const int REGISTER_SIZE = 1;
        private const byte WAKE_ENABLE = 0x20;
        private const byte WAKE_MASK = 0xDF;
        private const byte RESET_ENABLE = 0x40;
        private const byte RESET_MASK = 0xBF;
        private const byte HALT_ENABLE = 0x80;
        private const byte HALT_MASK = 0x7F;

        private byte m_value;

        public CyPsoc3PowerModeControlRegister()
        {
            this.m_value = INITIAL_VALUE;
        }

        #region ICyPowerModeControlRegister Members

        public uint Address
        {
            get { return ADDRESS; }
        }

        public byte[] Value
        {
            get { return new byte[] { this.m_value }; }
        }

        public bool Clock
        {
            get { return (this.m_value & 0x08) == 0x08; }
        }

        public uint Size
        {
            get { return 1; }
        }

        public bool IsSleeping
        {
            // True only when both low bits are set; 0x01 or 0x02 alone reads as not sleeping.
            get { return (m_value & 0x03) == 0x03; }
        }

        public bool IsTransitioning
        {
            get { return (m_value & 0x10) == 0x10; }
        }

        public bool Reset
        {
            get { return (m_value & RESET_ENABLE) == RESET_ENABLE; }
            set
            {
                m_value = (byte)(value ? (m_value | RESET_ENABLE) :
                                        (m_value & RESET_MASK));
            }
        }

        public bool Wake
        {
            get { return (m_value & WAKE_ENABLE) == WAKE_ENABLE; }
            set
            {
                m_value = (byte)(value ? (m_value | WAKE_ENABLE) :
                                        (m_value & WAKE_MASK));
            }
        }

        public bool Halt
        {
            get { return (m_value & HALT_ENABLE) == HALT_ENABLE; }
            set
            {
                m_value = (byte)(value ? (m_value | HALT_ENABLE) :
                                        (m_value & HALT_MASK));
            }
        }

        /// <summary>
        /// Stores any single byte as read, without checking its bits. Arrays of other lengths leave
        /// the image unchanged and return false.
        /// </summary>
        public bool Parse(byte[] data)
        {
            bool valid = data.Length == REGISTER_SIZE;

            if (valid)
            {
                this.m_value = data[0];
            }

            return valid;
        }
        #endregion
    }

    #endregion
}
