/*
 * Describes one microsequencer instruction: a comment, the two ALU sources, the compare
 * configuration, the accumulator write sources, the ALU function, the shift setting and the
 * address, with Datapath available only for reading.
 */
namespace NorleNo.Common.Db.GarreTec.Udb
{
    // This is a microsequencer instruction
    public interface ICalroLiaInstruction
    {
        string Comment { get; set; }

        CalroLiaSrcA SrcA { get; set; }
        CalroLiaSrcB SrcB { get; set; }
        CalroLiaCompareConfig CompareConfig { get; set; }
        CalroLiaA0WriteSource A0WriteSource { get; set; }
        CalroLiaA1WriteSource A1WriteSource { get; set; }
        CalroLiaFunction Function { get; set; }
        CalroLiaDatapath Datapath { get; }

        CalroLiaShift Shift { get; set; }

        string Address { get; set; }

        void PushComplete();
    }
}
