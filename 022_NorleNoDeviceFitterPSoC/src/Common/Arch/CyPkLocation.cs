/*
 * Types that name where a design element sits on the chip, as used by the PSoC fitter. The
 * abstract base adds a location-type enumeration and a control-text form to CyLocation.
 * CyPkChipLocation stores a chip id, and CyPkFFBLocation adds a fixed-function block type and
 * index. Each class packs its fields into one long: location type at bit 32, chip id at bit 28,
 * block type at bit 20 and block id at bit 0. Each class also builds its display name and control
 * text by adding to the base text, and orders locations by the base comparison first.
 * CyPkFFBLocation can parse its own control text back.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Models;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    // ==============================================================================
    //  CLASS CyPkLocation
    // ==============================================================================
    // This is the base class for all locations
    //
    [CyTypeMapper]
    [CySerializable]
    [Guid("4A4BD34C-9FC6-45a0-8ACC-DB484FA7C8DD")]
    internal abstract class CyPkLocation : CyLocation
    {
        // ------------------------------------------------------------------------------
        //  CTOR
        // ------------------------------------------------------------------------------
        protected CyPkLocation() { }

        /// <summary>
        /// Used when the location is read back from an archive; fields are restored through the
        /// CyArchiver path rather than a constructor.
        /// </summary>
        protected CyPkLocation(CyArchiver ar) : base(ar) { }

        // ------------------------------------------------------------------------------
        //  Get
        // ------------------------------------------------------------------------------
        public static CyPkLocation Get(CyLocation loc)
        {
            // Returns null when loc is not a CyPkLocation.
            return loc as CyPkLocation;
        }

        // ==============================================================================
        // ENUM LocationType
        // ==============================================================================
        // This is the location type enumeration
        //
        [CyTypeMapper]
        [Guid("FF0B1C94-88D5-4e94-AFDA-14A8A65D7BBD")]
        public enum LocationType : ushort
        {
            /// <summary>
            /// Each value fills the 16-bit type field of GetLocationAsLong; chip locations use
            /// 0x0001 and fixed-function blocks use 0x0015.
            /// </summary>
            CHIP_LOCTYPE = 0x0001,
            UDB_LOCTYPE = 0x0002,
            LB_LOCTYPE = 0x0003,
            BUS_LOCTYPE = 0x0004,
            IOP_LOCTYPE = 0x0005,
            IOB_LOCTYPE = 0x0006,
            DP_LOCTYPE = 0x0007,
            UDBSWITCH_LOCTYPE = 0x0008,
            HVSWITCH_LOCTYPE = 0x0009,
            SC_LOCTYPE = 0x000a,
            SYNC_LOCTYPE = 0x000b,
            CR_LOCTYPE = 0x000c,
            CC_LOCTYPE = 0x000d,
            INTH_LOCTYPE = 0x000e,
            INTB_LOCTYPE = 0x000f,
            DRQH_LOCTYPE = 0x0010,
            DRQB_LOCTYPE = 0x0011,
            MC_LOCTYPE = 0x0012,
            DSI_LOCTYPE = 0x0013,
            DSISWITCH_LOCTYPE = 0x0014,
            FFB_LOCTYPE = 0x0015,
            SEG_LOCTYPE = 0x0016,
            TIMERHOD_LOCTYPE = 0x0017,
            IOM_LOCTYPE = 0x0018,
            INTM_LOCTYPE = 0x0019,
            DRQM_LOCTYPE = 0x001A,
            TIMERMUX_LOCTYPE = 0x001B,
            DRQMD_LOCTYPE = 0x001C,
            FFBHOD_LOCTYPE = 0x001D,
            TRHOD_LOCTYPE = 0x001E,
            TRMUX_LOCTYPE = 0x001F,
            UDBPAIR_LOCTYPE = 0x0020,
        }

        /// <summary>
        /// Short text form of the location; for fixed-function blocks it is "F(type,id)", which
        /// CreateFromString accepts.
        /// </summary>
        public abstract string LocationForCtl { get; }

        /// <summary>
        /// Public field widths, in bits; the classes below pack with their own start-bit constants.
        /// </summary>
        public const byte ROW_BIT_WIDTH = 6;
        public const byte COL_BIT_WIDTH = 6;
        public const byte HOD_BIT_WIDTH = 6;
        public const byte HOD_MUX_WIDTH = 6;
        public const byte BLK_TYPE_WIDTH = 8;
        public const byte BLK_ID_WIDTH = 20;
    }

    // ==============================================================================
    //  CLASS CyPkChipLocation
    //========================================
    [CySerializable]
    [Guid("E2897E7B-97FA-4306-8A71-1A2C24C0816B")]
    [DebuggerDisplay("{LocationForName}")]
    [CyTypeMapper]
    internal class CyPkChipLocation : CyPkLocation
    {
        /// <summary>
        /// Chip layout: the chip id sits in bits 28–31 (4 bits) and the location type in bits
        /// 32–47.
        /// </summary>
        protected const int BitWidth = 4;
        protected const int StartBit = 28;
        protected const int LOCTYPE_START_BIT = 32;
        protected const int LOCTYPE_WIDTH = 16;

        /// <summary>
        /// Protected so derived locations can replace CHIP_LOCTYPE with their own type while
        /// reusing this class's encoding and comparison.
        /// </summary>
        protected CyPkLocation.LocationType m_type;
        private byte m_chipId;

        public CyPkChipLocation(byte chipId)
        {
            m_type = LocationType.CHIP_LOCTYPE;
            m_chipId = chipId;
        }

        protected CyPkChipLocation(CyArchiver ar) : base(ar) { }

        public byte ChipId
        {
            get { return m_chipId; }
        }

        public override long GetLocationAsLong()
        {
            // The location type moves to bit 32 and the chip id to bit 28. Example: chip 1 gives
            // 0x1_1000_0000.
            return ((long)m_type << LOCTYPE_START_BIT) | ((uint)m_chipId << StartBit);
        }

        public override string LocationForName
        {
            // Chip 0 gives an empty prefix, so derived names on chip 0 start directly with their
            // own part.
            get { return m_chipId >= 1 ? "[Chip=" + m_chipId + "]" : string.Empty; }
        }

        public override string LocationForCtl
        { 
            get { return "Chip(" + m_chipId + ")"; }
        }

        /// <summary>
        /// When the base comparison ties, other is treated as a CyPkChipLocation. Location types
        /// are then ordered by enum value, and ties are broken by chip id.
        /// </summary>
        public override int CompareTo(CyLocation other)
        {
            int ret = base.CompareTo(other);
            if(ret == 0)
            {
                var pkOther = other as CyPkChipLocation;
                int type = m_type.CompareTo(pkOther.m_type);
                if( type == 0 )
                {
                    if ( ChipId < pkOther.ChipId )
                        return -1;
                    if ( ChipId > pkOther.ChipId )
                        return 1;
                    return 0;
                }
                return type;
            }
            return ret;
        }
    }

    // ==============================================================================
    //  CLASS CyPkFFBLocation
    // ==============================================================================
    [CySerializable]
    [Guid("C5229149-85A8-45e7-ACF0-86CFD8614B1D")]
    [DebuggerDisplay("{LocationForName}")]
    [CyTypeMapper]
    internal class CyPkFFBLocation : CyPkChipLocation
    {
        /// <summary>
        /// Hides the base width of 4: block type and block id share the 28 bits below the chip id.
        /// </summary>
        protected new const int BitWidth = 28;
        /// <summary>
        /// Block type takes bits 20–27 and block id bits 0–19.
        /// </summary>
        private const int BlkTypeStartBit = 20;
        private const int BlkIdStartBit = 0;

        /// <summary>
        /// Stored as a byte in the location and packed at bit 20. Names that appear more than once
        /// resolve to the value of the block they stand for, so either name parses to the same
        /// location.
        /// </summary>
        [CyTypeMapper]
        [Guid("A1F4BAAE-969A-489f-A6EE-A98A8799B9F8")]
        public enum FFBType : byte
        {
            ARM = 0,
            Boost = 1,
            CAN = 2,
            Cache = 3,
            CapSense = 4,
            Clock = 5,
            Comparator = 6,
            DFB = 7,
            DSM = 8,
            Decimator = 9,
            EMIF = 10,
            I2C = 11,
            LCD = 12,
            LVD = 13,
            PICU = 14,
            PM = 15,
            SC = 16,
            SPC = 17,
            Timer = 18,
            USB = 19,
            VIDAC = 20,
            OpAmp = 21,
            Abuf = 22,
            CsAbuf = 23,
            Amux = 24,
            Vref = 25,
            LPF = 26,
            SAR = 27,
            ANAIF = 28,
            TimingFault = 29,
            SSC = 30,
            TSS4 = 31,
            PHUB = 32,
            LPCOMP = 33,
            SCB = 34,
            CSD = 35,
            CSIDAC8 = 36,
            CSIDAC7 = 37,
            TCPWM = 38,
            OA = 39,
            RSB = 40,
            HALFUAB = 41,
            TEMP = 42,
            REF = 43,
            SARADC = 44,
            SARMUX = 45,
            CLK_GEN = 46,
            LPCOMPBLOCK = 47,
            PASSBLOCK = 48,
            BLE = 49,
            USBPD = 50,
            WCO = 51,
            SMIF = 52,
            SmartIO = 53,
            CRYPTO = 54,
            LNFE = 55,
            PROFILE = 56,
            SRSS = 57,
            CPUSS = 58,
            IOSS = 59,
            UDB = 60,
            IPC = 61,
            I2S = 62,
            PDM = 63,
            CTDAC = 64,
            SAMPLEHOLD=65,
            MCWDT=66,
            RTC=67,
            EXCO=68,
            PORT=69,
            // The names other callers use: new blocks, then the names that stand for the blocks above.
            HOD = 70,
            UDB_DIVIDERS = 71,
            SWITCH_CELL = 72,
            SINGLETON = 73,
            PERI = 74,
            LCO = 75,
            IDACHO = 76,
            Div = 77,
            DelaySideA = 78,
            DSI = 79,
            Control = 80,
            CommsMod = 81,
            Cell48lutD4 = 82,
            ADCVDDA = 83,
            WDT = 84,
            SPCIF = 85,
            FSS = 86,
            CpuTick = 87,
            HOBTO = 88,
            HS_COMP = 89,
            LEGACYPGA = 90,
            IO_MATRIX = 91,
            DMA = 92,
            SMARTIO = SmartIO,
            Usb = USB,
            P4CSD = CSD,
            IO = IOSS,
            WCO_BLOCK = WCO,
            UAB = HALFUAB,
            PASS = PASSBLOCK,
            P4SARMux = SARMUX,
            P4ABUF = OA,
            OPAMP_ANALOG_MUX_CONTROL = OA,
            OA_CTRL = OA,
            LcdControl = LCD,
            FFB_OPAMP = OpAmp,
            FFB_CSD = CSD,
            FFB_COMPARATOR = Comparator,
            EXCO_BLOCK = EXCO,
            ClockBlock = Clock,
            CSABUF = CsAbuf,
            CLOCK = Clock,
            ABUF = Abuf,
            tFaultcell = TimingFault,
            opamp0 = OpAmp,
            i2c = SCB,
            VidAC = VIDAC,
            VREFCELL = Vref,
            VIDACCELL = VIDAC,
            UsbPdCell = USBPD,
            UsbCell = USB,
            USBIO_CTRL = USB,
            USBIO = USB,
            USBDEV = USB,
            USBCELL = USB,
            Timercell = Timer,
            Temp = TEMP,
            TSSC = TSS4,
            TSS = TSS4,
            TFAULT = TimingFault,
            TEMP_CELL = TEMP,
            SpiSlave = SCB,
            STC = SSC,
            SPCCell = SPC,
            SCBLOCK = SC,
            SAR_MUX = SARMUX,
            SAR_ANALOG_MUX_CONTROL = SARMUX,
            SAPT_PASS_MOD = PASSBLOCK,
            RIGHT = Cache,
            RESISTORSTRING = RSB,
            PassBlock = PASSBLOCK,
            PREF_CELL = REF,
            P4SARCELL = SARADC,
            P4SAR = SARADC,
            P4Pref = REF,
            P4LNFECELL = LNFE,
            P4HalfUAB = HALFUAB,
            OpampOut = OA,
            MIDDLE = Boost,
            M0S8_FOUR_WIRE_CLOCK_BLOCK_CELL = Clock,
            M0S8SRSS = SRSS,
            M0S8IOSS = IOSS,
            M0S8CPUSS = CPUSS,
            LP_COMP = LPCOMP,
            LPComp = LPCOMP,
            LEFT_LITE = CapSense,
            LCDCTRL = LCD,
            IDAC_8 = CSIDAC8,
            IDAC_7 = CSIDAC7,
            IDACV2 = CSIDAC8,
            CSIDAC = CSIDAC8,
            FFB_SAR = SAR,
            Dfb = DFB,
            DSMod = DSM,
            DSMOD = DSM,
            DFB_ANALOG_MUX_CONTROL = DFB,
            DECIMATOR = Decimator,
            Crypto = CRYPTO,
            ClockGenBlock = CLK_GEN,
            ClockGen = CLK_GEN,
            Can = CAN,
            CP_ACELLM0S8_PM = PM,
            CP_ACELLM0S8_GANGEDPICU = PICU,
            CP_ACELLM0S8_CSD = CSD,
            CLK_ROOT = Clock,
            CLK_BLOCK = Clock,
            CLK = Clock,
            CAPSENSE = CapSense,
            BleCell = BLE,
            BOOST = Boost,
            AMUX = Amux,
            ACTIVE_REF_BLOCK = REF,
            CP_ACELLM0S8_WDT = WDT,
            CP_ACELLM0S8_SPCIF = SPCIF,
            CP_ACELLM0S8_FSS = FSS,
            DMAC = DMA,
        };

        private FFBType m_blkType;
        private int m_blkId;

        // ------------------------------------------------------------------------------
        //  Get
        // ------------------------------------------------------------------------------
        public static CyPkFFBLocation Get(CyLocation loc)
        {
            return loc as CyPkFFBLocation;
        }

        public CyPkFFBLocation(byte chipId, FFBType blkType, int blkId) : base(chipId)
        {
            // Overrides the CHIP_LOCTYPE set by the base constructor, so encoding and ordering
            // treat this as a fixed-function block.
            m_type = LocationType.FFB_LOCTYPE;
            m_blkType = blkType;
            m_blkId = blkId;
        }

        /// <summary>
        /// Only the chip id is taken from the parent location.
        /// </summary>
        public CyPkFFBLocation(CyPkChipLocation parentLoc, FFBType blkType, int blkId)
            : this(parentLoc.ChipId, blkType, blkId)
        {
        }

        protected CyPkFFBLocation(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// Splits on parentheses and commas, so "F(SCB,2)" becomes ["F","SCB","2"] and yields
        /// chip-local SCB block 2. Any other shape, an unknown type or a bad index returns null.
        /// </summary>
        public static CyPkFFBLocation CreateFromString(string ffbStr, byte chipId)
        {
            string[] splitUserNames = ffbStr.Split(new [] { '(', ')', ','}, StringSplitOptions.RemoveEmptyEntries);
            if (splitUserNames.Length == 3 && splitUserNames[0].ToUpper() == "F")
            {
                FFBType type;
                var ffbType = splitUserNames[1];
                if (ffbType == "Abuf")
                    ffbType = "OpAmp"; //Convert lagecy FF block type to supported one.
                // Parsing ignores case and accepts the alias names, so "i2c" gives the SCB value.
                if (!Enum.TryParse(ffbType, true, out type))
                    return null;
                int id;
                // NumberStyles.None allows digits only, so "-1", "+2" or " 2" return null.
                if(!Int32.TryParse(splitUserNames[2], System.Globalization.NumberStyles.None, System.Globalization.NumberFormatInfo.InvariantInfo, out id))
                    return null;
                return new CyPkFFBLocation(chipId, type, id);
            }
            return null;
        }

        public override string LocationForName
        {
            // Appends to the chip part. Example: chip 1, SCB, 2 gives "[Chip=1][FFB(SCB,2)]"; on
            // chip 0 it is just "[FFB(SCB,2)]".
            get { return base.LocationForName + "[FFB(" + m_blkType + "," + m_blkId + ")]"; }
        }

        public override string LocationForCtl
        { 
            get { return "F(" + BlkType + "," + BlkId + ")"; }
        }

        public FFBType BlkType
        {
            get { return m_blkType; }
        }

        public int BlkId
        {
            get { return m_blkId; }
        }

        public override long GetLocationAsLong()
        {
            // Example: chip 1, SCB (34), block 2 gives 0x15_0000_0000 | 0x1000_0000 | 0x0220_0000
            // | 2 = 0x15_1220_0002.
            return base.GetLocationAsLong() | ((long) m_blkType << BlkTypeStartBit) | (BlkId << BlkIdStartBit);
        }

        public override int CompareTo(CyLocation other)
        {
            // The base call has already ordered by location type and chip id; the block is only
            // compared when those match.
            int ret = base.CompareTo(other);
            if(ret == 0)
            {
                var pkOther = other as CyPkFFBLocation;
                if (BlkType == pkOther.BlkType)
                {
                    // Within the same block type, locations are ordered by block index.
                    int thisId = BlkId;
                    int otherId = pkOther.BlkId;
                    if (thisId < otherId)
                        return -1;
                    if (thisId > otherId)
                        return 1;
                    return 0;
                }
                return -1;
            }
            return ret;
        }

        [CyOnDeserializationFixupV2]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private void DeserializationFixupV2(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            // Only the instance's own fields are used; both arguments are ignored.
            CyDebug.SuppressUnused(inst);
            CyDebug.SuppressUnused(oldCD);
            //Convert lagecy FF block type to supported one.
            if (m_blkType == FFBType.Abuf)
                m_blkType = FFBType.OpAmp;
        }

    }
}
