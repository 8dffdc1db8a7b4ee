/*
 * Shared vocabulary for the bitstream verifier. It holds enums for bit section kinds, switch
 * halves, segment buffer drive modes, relative positions, interrupt and timer mux inputs and UDB
 * clock choices. A static class adds fixed sizes, counts and byte offsets. Several constants equal
 * products or sums of others, as noted where they occur.
 */
namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    enum CyPkBVBitSectionType
    {
        HV,
        HC,
        Udb,
        DsiHC,
        DsiHV,
        IOPort, // Includes port config, port mux, port term bits .. basically all ioport config bits for one prt
        IOPinsConfig, // Includes Pins config, OE Ctrl bits
        FixedFunctionBlock, // FFB Timer
        DMAC,
        DMA,
        InterruptController,
        Unknown,
        Ignored, // Not a bitstream section but an object which do not have bitstream
    }

    enum CyPkBVHVSwitchHalfType
    {
        Left,
        Right,
    }

    /// <summary>
    /// Off is 0, so an unset field of this type reads as Off; Invalid comes last, at 5.
    /// </summary>
    enum CyPkBVSegBufMode
    {
        Off,
        DriveLeft,
        DriveRight,
        DriveUp,
        DriveDown,
        Invalid,
    }

    enum CyPkBVRelativePosition
    {
        Left,
        Right,
        Top,
        Bottom,
        DontCare,
    }

    /// <summary>
    /// The inputs of an interrupt mux: the fixed-function block, the DMA request and the two UDB
    /// terminal outputs (one of the InterruptNumMuxInputs select values each).
    /// </summary>
    enum CyPkIrqMuxInput
    {
        MUX_FFB = 0,
        MUX_DMA = 1,
        MUX_TERMOUT0 = 2,
        MUX_TERMOUT1 = 3,
    }

    enum CyPkBVHVType
    {
        A,
        B,
    }

    enum CyPkBVTimerMuxType
    {
        Reset,
        Enable,
        Capture,
        Kill,
    }

    /// <summary>
    /// Implicit numbering makes GClk0 through GClk7 equal 0 to 7, so each global clock's value is
    /// its number; ExtClk is 8 and BusClk is 9.
    /// </summary>
    enum CyPkBVUdbClocks
    {
        GClk0,

        GClk1,

        GClk2,

        GClk3,

        GClk4,

        GClk5,

        GClk6,

        GClk7,

        ExtClk,

        BusClk,
    }

    enum CyPkBVUdbClkEnMode
    {
        Off,
        On,
        PosEdge,
        Level,
    }

    static class CyPkBVConsts
    {
        public const byte ChipID = 0;
        /// <summary>
        /// 96 is HCNumTileRows (4) times HCTileNumHorizRoutes (24).
        /// </summary>
        public const int HCNumHorizRoutes = 96;
        /// <summary>
        /// 128 is HCNumTileCols (8) times HCTileNumVertRoutes (16).
        /// </summary>
        public const int HCNumVertRoutes = 128;
        public const int UdbNumJacks = 64;
        public const int HCNumTileCols = 8;
        public const int HCNumTileRows = 4;
        public const int HCTileNumHorizRoutes = 24;
        public const int HCTileNumVertRoutes = 16;
        public const int HCTileNumBytes = 4;
        public const int HCTileNumRegions = 8;

        public const int HVTileNumRegions = 8; 

        /// <summary>
        /// 96 is HVNumTileRows (4) times HVTileNumHorizRoutes (24). HVHalfNumHorizRoutes below has
        /// this same value, not half of it.
        /// </summary>
        public const int HVNumHorizRoutes = 96;
        public const int HVHalfNumHorizRoutes = 96;
        /// <summary>
        /// 32 is HVNumTileCols (2) times HVTileNumVertRoutes (16), and also twice
        /// HVHalfNumVertRoutes.
        /// </summary>
        public const int HVNumVertRoutes = 32;
        public const int HVHalfNumVertRoutes = 16;
        public const int HVHalfNumBytes = 16;
        public const int HVTileNumVertRoutes = 16;
        public const int HVTileNumHorizRoutes = 24;
        public const int HVNumTileRows = 4;
        public const int HVNumTileCols = 2;
        public const int HVTileNumBytes = 4;
        public const int HVLStartAddress = 0;
        public const int HVRStartAddress = 40;
        /// <summary>
        /// The drive-right start, 0x14, lies 4 above the drive-left start, 0x10.
        /// </summary>
        public const int HVHorizSegDriveLeftStartAddr = 0x10;
        public const int HVHorizSegDriveRightStartAddr = 0x14;
        /// <summary>
        /// The eight vertical segment offsets run from 96 to 110 in steps of 2. Each Offset2 is 4
        /// past its Offset1, drive-down is 2 past drive-up, and the right side is 8 past the left.
        /// </summary>
        public const int HVVertSegLeftDriveUpOffset1 = 96;
        public const int HVVertSegLeftDriveUpOffset2 = 100;
        public const int HVVertSegLeftDriveDownOffset1 = 98;
        public const int HVVertSegLeftDriveDownOffset2 = 102;
        public const int HVVertSegRightDriveUpOffset1 = 104;
        public const int HVVertSegRightDriveUpOffset2 = 108;
        public const int HVVertSegRightDriveDownOffset1 = 106;
        public const int HVVertSegRightDriveDownOffset2 = 110;
        public const int HVHorizSegBitstreamNumBytes = 24;
        public const int HVVSTileNumWires = 8;

        public const int TileSharedNumRows = 2;
        public const int TileUnsharedNumRows = 4;
        
        /// <summary>
        /// 16 jacks per UDB Lab
        /// </summary>
        public const int UdbLabNumJacks = 16;
        /// <summary>
        /// 12 input jacks per UDB Lab
        /// </summary>
        public const int UdbLabNumInputJacks = 12;
        /// <summary>
        /// 4 output jacks per UDB Lab
        /// </summary>
        public const int UdbLabNumOutputJacks = 4;

        /// <summary>
        /// Eight product terms at 24 bits each take 192 bits, which is 24 bytes at ByteNumBits of
        /// 8.
        /// </summary>
        public const int UdbLabNumProdTerms = 8;
        public const int UdbLabNumBitsPerProdTerm = 24;
        public const int UdbLabNumOrTerms = 4;
        public const int UdbLabNumBitsPerITerm = 2;
        public const int UdbLabNumBitsPerOrTerm = 8;
        public const int UdbLabNumEqns = 4;
        public const int UdbLabNumMacrocells = 4;
        /// <summary>
        /// The 6 input jacks and 6 output jacks make up these 12.
        /// </summary>
        public const int UdbDpNumJacks = 12;
        public const int UdbDpNumInputJacks = 6;
        public const int UdbDpNumOutputJacks = 6;
        /// <summary>
        /// UdbStatCtrlNumInputJacks (4), OutputJacks (8) and BiJacks (4) add up to these 16.
        /// </summary>
        public const int UdbStatCtrlNumJacks = 16;
        public const int UdbStatCtrlNumInputJacks = 4;
        public const int UdbStatCtrlNumOutputJacks = 8;
        public const int UdbStatCtrlNumBiJacks = 4;
        public const int UdbCount7Width = 7;
        public const int UdbClkRstNumJacks = 4;
        public const int UdbClkRstNumInputJacks = 4;
        public const int UdbNumLabs = 2;
        public const int UdbNumPiBuffers = 8;
        public const int PiBitStreamStartOffset = 64;
        public const int UdbPairNumUdbs = 2;
        public const int DsiNumInputPairs = 24;
        public const int DsiNumOutputPairs = 16;
        public const int DsiNumOutputTris = 16;
        /// <summary>
        /// 56 is DsiNumInputPairs (24) plus DsiNumOutputPairs (16) plus DsiNumOutputTris (16).
        /// </summary>
        public const int DsiNumConnections = 56;

        public const int UdbBitStreamNumBytes = 128;

        /// <summary>
        /// The timer has four muxes, one for each of the four CyPkBVTimerMuxType members, and each
        /// mux has four inputs.
        /// </summary>
        public const int FFBTimerNumMuxes = 4;
        public const int FFBTimerNumMuxInputs = 4;
        public const int FFBTimerRT0OffsetRev2 = 10;

        public const int GPIOPortBitStreamNumBytes = 7;
        public const int SIOPortBitStreamNumBytes = 6;

        /// <summary>
        /// IOConfigBitStreamWithDRNumBytes (10) is these 8 bytes plus the 2 extra bytes.
        /// IOConfigBitsPostPrtOffsetWithDR (11) is likewise 9 plus 2.
        /// </summary>
        public const int IOConfigBitStreamNumBytes = 8;
        public const int IOConfigBitStreamWithDRExtraBytes = 2;
        public const int IOConfigBitStreamWithDRNumBytes = 10;
        public const int IOConfigBitsPostPrtOffset = 9;
        public const int IOConfigBitStreamIgnoredBytes = 16;
        public const int IOConfigBitsPostPrtOffsetWithDR = 11;
        public const int OutputPortMuxBitStreamNumBits = 2;
        public const int OutputEnPortMuxBitStreamNumBits = 2;
        public const int IOConfigBypassOffset = 4;
        public const int IOConfigBieOffset = 5;
        public const int ByteNumBits = 8;

        public const int DmaNumJackCount = 3;
        public const int InterruptNumMuxInputs = 4;
        public const int DmaNumMuxInputs = 3;
        public const int DmaNumDrqTerminMuxInputs = 16;
        public const int DmaNumDrqTermoutMuxOutputs = 16;


        public const int AnalogNumAnaClk = 4;
    }
}
