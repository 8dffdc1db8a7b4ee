/*
 * Lists the signals a datapath input can drive: three instruction-address select bits, loads among
 * the data registers, FIFOs, accumulators and ALU output, and shift in. Each member carries a
 * Description with help text and a CyEnumDisplayName label.
 */
using System.ComponentModel;
using NorleNo.Common.Base;
using System.Runtime.InteropServices;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    //! Mapper for Datapath SI enum.
    [Guid("badb9176-e6f1-4d16-bf08-ad1f5c5cdf7b")]
    [CyTypeMapper]
    public enum CalroLiaDpInputItem 
    { 
        /// <summary>
        /// NONE has the value 0, so a default-initialized field of this type reads as unused rather
        /// than as a real setting.
        /// </summary>
        [Description("This datapath inbput is not used. Datapath inputs can be used to control instruction selection, register loads, and shift in.")]
        [CyEnumDisplayName("None")] NONE, // This is a special value, NOT a valid setting

        /// <summary>
        /// The three CS_ADDR members hold 1, 2 and 3 in order, and each one selects a single bit of
        /// the instruction address.
        /// </summary>
        [Description("Instruction address select, bit 0. System will use 1'b0 if value is not set.")]
        [CyEnumDisplayName("INSTR_ADDR[0]")] CS_ADDR_0,

        [Description("Instruction address select, bit 1. System will use 1'b0 if value is not set.")]
        [CyEnumDisplayName("INSTR_ADDR[1]")] CS_ADDR_1,

        [Description("Instruction address select, bit 2. System will use 1'b0 if value is not set.")]
        [CyEnumDisplayName("INSTR_ADDR[2]")] CS_ADDR_2,

        /// <summary>
        /// From here on the values run from 4 through 12, ending with SI.
        /// </summary>
        [Description("Load data register 0 with the value from FIFO 0.")]
        [CyEnumDisplayName("Load D0 with F0")] D0_F0,

        [Description("Load data register 1 with the value from FIFO 1.")]
        [CyEnumDisplayName("Load D1 with F1")] D1_F1,

        [Description("Load FIFO 0 with the value of accumulator 0.")]
        [CyEnumDisplayName("Load F0 with A0")] F0_A0,

        [Description("Load FIFO 0 with the value of accumulator 1.")]
        [CyEnumDisplayName("Load F0 with A1")] F0_A1,

        [Description("Load FIFO 0 with the value of ALUout.")]
        [CyEnumDisplayName("Load F0 with ALUout")] F0_ALUout,

        [Description("Load FIFO 1 with the value of accumulator 0.")]
        [CyEnumDisplayName("Load F1 with A0")] F1_A0,

        [Description("Load FIFO 1 with the value of accumulator 1.")]
        [CyEnumDisplayName("Load F1 with A1")] F1_A1,

        [Description("Load FIFO 1 with the value of ALUout.")]
        [CyEnumDisplayName("Load F1 with ALUout")] F1_ALUout,

        [Description("Shift in.")]
        [CyEnumDisplayName("Shift In")] SI
    }
}
