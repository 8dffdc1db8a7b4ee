using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    // This is the control register and the status register.
    // Both consist of multiple bits.
    // Eventually the status intterrupt register may become
    // subclassed, so that is why this is an interface.
    public interface ICalroLiaCtrlStatReg<T>
    {
        // Inst name
        GarreTecName InstName { get; }
        void SetInstName(string name);

        // The bits
        int BitCount { get; }
        IEnumerable<T> Bits { get; }
        /// <summary>
        /// count is passed separately from bits, so BitCount can be set apart from how many items
        /// the sequence holds.
        /// </summary>
        void SetAllBits(IEnumerable<T> bits, int count);

        /// <summary>
        /// Commits edits made through the setters above as one step.
        /// </summary>
        void PushComplete();
    }
}
