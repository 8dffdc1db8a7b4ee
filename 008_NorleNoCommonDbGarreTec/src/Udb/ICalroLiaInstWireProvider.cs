using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    // This is a component item that has instance wires
    public interface ICalroLiaInstWireProvider : ICalroLiaComponentItem
    {
        /// <summary>
        /// Maps wire names to the names they connect to.
        /// </summary>
        Dictionary<string, GarreTecName> Wires { get; }
    }
}
