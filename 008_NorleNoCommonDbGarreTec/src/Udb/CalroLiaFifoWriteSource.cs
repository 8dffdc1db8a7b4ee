/*
 * FIFO write sources numbered 1 to 3, so no member has the value 0.
 */
namespace NorleNo.Common.Db.GarreTec.Udb
{
    public enum CalroLiaFifoWriteSource
    {
        ALU = 1,
        A0 = 2,
        A1 = 3,
    }
}
