using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    // This is a node in the grpah (e.g. FSM state)
    public interface ICalroLiaFsmGraphNode 
    {
        /// <summary>
        /// Transitions leaving this node; following EndStates from each walks the graph.
        /// </summary>
        IEnumerable<ICalroLiaFsmGraphEdge> OutboundTransitions { get; }
    }
}
