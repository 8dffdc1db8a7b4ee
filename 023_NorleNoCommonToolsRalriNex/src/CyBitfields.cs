/*
 * Gives each named ALU and ALU status configuration field an integer constant, counting up from 0
 * in declaration order, with NONE last.
 */
namespace NorleNo.Common.Tools.RalriNex
{
    public enum CyBitfields
    {
        /// <summary>
        /// Only this member has an explicit value, and each later one is one more than the one
        /// before, so inserting or reordering members shifts every value after it.
        /// </summary>
        ALU_OP = 0,
        ALU_SRC_A,
        ALU_SRC_B,
        ALU_SHFT_OP,
        ALU_ACC0_SRC,
        ALU_ACC1_SRC,
        ALU_FEEDBACK,
        ALU_CI_SEL,
        ALU_SI_SEL,
        ALU_CMP_SEL,
        /// <summary>
        /// The CFG6, CFG7 and CFG8 members form three consecutive runs in that order.
        /// </summary>
        ALU_STAT_CFG6_CMPB,
        ALU_STAT_CFG6_CMPA,
        ALU_STAT_CFG6_CIB,
        ALU_STAT_CFG6_CIA,
        ALU_STAT_CFG6_C1MASK_EN,
        ALU_STAT_CFG6_C0MASK_EN,
        ALU_STAT_CFG6_AMASK_EN,
        ALU_STAT_CFG6_DEFSI,
        ALU_STAT_CFG6_SI_SELB,
        ALU_STAT_CFG6_SI_SELA,
        ALU_STAT_CFG7_A0SRC,
        ALU_STAT_CFG7_SHIFT_DIR,
        ALU_STAT_CFG7_PIDYN,
        ALU_STAT_CFG7_MSBSI,
        ALU_STAT_CFG7_FIFO1_INSEL,
        ALU_STAT_CFG7_FIFO0_INSEL,
        ALU_STAT_CFG7_MSBEN,
        ALU_STAT_CFG7_MSBVAL,
        ALU_STAT_CFG7_MSBCC,
        ALU_STAT_CFG7_FBCC,
        ALU_STAT_CFG7_CMP1CC,
        ALU_STAT_CFG7_CMP0CC,
        ALU_STAT_CFG8_UNUSED1,
        ALU_STAT_CFG8_FIFO_SYNC,
        ALU_STAT_CFG8_UNUSED2,
        ALU_STAT_CFG8_FIFO1_DYN,
        ALU_STAT_CFG8_FIFO0_DYN,
        ALU_STAT_CFG8_FIFO_CLK1,
        ALU_STAT_CFG8_FIFO_CLK0,
        ALU_STAT_CFG8_FIFO_CLK,
        ALU_STAT_CFG8_FIFO_CAP,
        ALU_STAT_CFG8_FIFO_EDGE,
        ALU_STAT_CFG8_FIFO_ASYNC,
        ALU_STAT_CFG8_EXT_CRCPRS,
        ALU_STAT_CFG8_WRK16_CONCAT,
        /// <summary>
        /// NONE gets value 45, one past the last field, so it equals the count of members above it.
        /// </summary>
        NONE
    }
}
