using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    // This is an edge in the grpah
    public interface ICalroLiaFsmGraphEdge
    {
        /// <summary>
        /// An edge may end in several states.
        /// </summary>
        IEnumerable<ICalroLiaFsmGraphNode> EndStates { get; }
    }
}
