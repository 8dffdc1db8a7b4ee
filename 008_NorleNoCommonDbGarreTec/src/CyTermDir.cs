using NorleNo.Common.Base;
using System;
using System.Runtime.InteropServices;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// NEVER is 3; the first three values are the real directions.
    /// </summary>
    [CyTypeMapper]
    [Guid("8BCFC930-A536-426e-A26B-F24A025C84F6")]
    public enum CyTermDir
    {
        INPUT,
        OUTPUT,
        INOUT,
        NEVER,
        // The analog routing graph's names (022's ARRG writer): one value each with the names above.
        InputOnly = INPUT,
        OutputOnly = OUTPUT,
        BiDirect = INOUT,
        Unknown = NEVER,
        // The PSoC 3/5 clock model's names (a clock's consumers by their terminals' directions).
        IN = INPUT, OUT = OUTPUT, NONE = NEVER,
    }
}
