/*
 * Declares plain enumerations, with no methods, that name configuration bitfields, the values some
 * of those fields display or take, the kind of a bit, and instance types. The instance-type
 * members carry Description attributes with lowercase text forms of their names, which
 * System.ComponentModel reflection can read back.
 */
namespace NorleNo.Common.Tools.RalriNex
{
    public enum ALU_STAT_CFG8_FIFO_SYNC_DISPLAY
    {
        NONE = 0,
        ADD = 1,
    }

    /// <summary>
    /// Holds the same two values, 0 and 1, as the display enum below but under different names; the
    /// two are distinct types, so converting between them needs an explicit cast.
    /// </summary>
    public enum ALU_STAT_CFG8_WRK16_CONCAT_CONSTANTS
    {
        SC_WRK16CAT_DSBL = 0x00,
        SC_WRK16CAT_ENBL = 0x01,
    }

    public enum ALU_STAT_CFG8_WRK16_CONCAT_DISPLAY
    {
        DSBL = 0x00,
        ENBL = 0x01,
    }

    public enum CyBitKind
    {
        CONSTANT = 0,
        DIGIT = 1,
    }

    /// <summary>
    /// Members run from 0 through 44 with no gaps, grouped as CFG6, CFG7 and CFG8 fields; NONE at
    /// 45 follows the last field, so inserting a field before it changes NONE's numeric value.
    /// </summary>
    public enum CyBitfield
    {
        ALU_OP = 0,
        ALU_SRC_A = 1,
        ALU_SRC_B = 2,
        ALU_SHFT_OP = 3,
        ALU_ACC0_SRC = 4,
        ALU_ACC1_SRC = 5,
        ALU_FEEDBACK = 6,
        ALU_CI_SEL = 7,
        ALU_SI_SEL = 8,
        ALU_CMP_SEL = 9,
        ALU_STAT_CFG6_CMPB = 10,
        ALU_STAT_CFG6_CMPA = 11,
        ALU_STAT_CFG6_CIB = 12,
        ALU_STAT_CFG6_CIA = 13,
        ALU_STAT_CFG6_C1MASK_EN = 14,
        ALU_STAT_CFG6_C0MASK_EN = 15,
        ALU_STAT_CFG6_AMASK_EN = 16,
        ALU_STAT_CFG6_DEFSI = 17,
        ALU_STAT_CFG6_SI_SELB = 18,
        ALU_STAT_CFG6_SI_SELA = 19,
        ALU_STAT_CFG7_A0SRC = 20,
        ALU_STAT_CFG7_SHIFT_DIR = 21,
        ALU_STAT_CFG7_PIDYN = 22,
        ALU_STAT_CFG7_MSBSI = 23,
        ALU_STAT_CFG7_FIFO1_INSEL = 24,
        ALU_STAT_CFG7_FIFO0_INSEL = 25,
        ALU_STAT_CFG7_MSBEN = 26,
        ALU_STAT_CFG7_MSBVAL = 27,
        ALU_STAT_CFG7_MSBCC = 28,
        ALU_STAT_CFG7_FBCC = 29,
        ALU_STAT_CFG7_CMP1CC = 30,
        ALU_STAT_CFG7_CMP0CC = 31,
        ALU_STAT_CFG8_UNUSED1 = 32,
        ALU_STAT_CFG8_FIFO_SYNC = 33,
        ALU_STAT_CFG8_UNUSED2 = 34,
        ALU_STAT_CFG8_FIFO1_DYN = 35,
        ALU_STAT_CFG8_FIFO0_DYN = 36,
        ALU_STAT_CFG8_FIFO_CLK1 = 37,
        ALU_STAT_CFG8_FIFO_CLK0 = 38,
        ALU_STAT_CFG8_FIFO_CLK = 39,
        ALU_STAT_CFG8_FIFO_CAP = 40,
        ALU_STAT_CFG8_FIFO_EDGE = 41,
        ALU_STAT_CFG8_FIFO_ASYNC = 42,
        ALU_STAT_CFG8_EXT_CRCPRS = 43,
        ALU_STAT_CFG8_WRK16_CONCAT = 44,
        NONE = 45,
    }
    
    public enum CyInstanceType
    {
        /// <summary>
        /// Every Description string is its member name in lowercase, and attribute lookups return
        /// that text rather than the enum name.
        /// </summary>
        [System.ComponentModel.Description("cy_psoc3_dp")]
        CY_PSOC3_DP = 0,
        [System.ComponentModel.Description("cy_psoc3_dp8")]
        CY_PSOC3_DP8 = 1,
        [System.ComponentModel.Description("cy_psoc3_dp16")]
        CY_PSOC3_DP16 = 2,
        [System.ComponentModel.Description("cy_psoc3_dp24")]
        CY_PSOC3_DP24 = 3,
        [System.ComponentModel.Description("cy_psoc3_dp32")]
        CY_PSOC3_DP32 = 4,
    }
}
