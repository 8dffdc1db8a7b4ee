/*
 * Kinds of source for a name; None is set to -1, so HwParam takes 0 and the rest count upward to
 * FsmStateReset at 14.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    [Guid("F544FF13-206A-4bed-B563-7DB9FAE5C2B1")]
    [CyTypeMapper]
    public enum CalroLiaNameSrc
    {
        None = -1,

        HwParam,
        Variable,
        Input,
        Output,
        Datapath,
        Conditional,
        Register,
        Count7,
        Fsm,
        CtrlReg,
        StatusReg,
        StatusIntReg,
        FsmState,
        FsmAssign,
        FsmStateReset,
    }
}
