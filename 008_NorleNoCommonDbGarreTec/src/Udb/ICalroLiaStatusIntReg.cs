using System.Runtime.CompilerServices;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    // The status interrupt register, a subclass of the control/status
    // register, except with an extra interrupt alias.
    public interface ICalroLiaStatusIntReg : ICalroLiaCtrlStatReg<CalroLiaStatusIntBit>
    {
        // Terminal alias; same access rules as Count7's.
        GarreTecName InterruptAlias { get; }
        void SetInterruptAlias(string name);
    }
}
