/*
 * Describes one FSM state: its name, a unique id, a start-state flag, user and derived machine
 * names, a reset condition, named expressions, an encoding expression and the order of its
 * outbound transitions.
 */
using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    public interface ICalroLiaFsmState
    {
        GarreTecName StateName { get; }
        /// <summary>
        /// Names are read as GarreTecName but set from a plain string through separate methods
        /// instead of property setters.
        /// </summary>
        void SetStateName(string name);
        string UniqueId { get; set; }

        bool IsStartState { get; set; }
        
        GarreTecName UserMachineName { get; }
        void SetUserMachineName(string name);

        GarreTecName DerivedMachineName { get; }
        void SetDerivedMachineName(string name);

        CalroLiaExpr ResetCondition { get; set; }

        IEnumerable<CalroLiaNamedExpr> Expressions { get; }
        int ExpressionCount { get; }
        void SetExpressions(IEnumerable<CalroLiaNamedExpr> exprs);

        string EncodingExpr { get; set; }

        IEnumerable<string> OutboundTransitionIdsInOrder { get; }
        void SetOutboundTransitionOrder(IEnumerable<string> outboundTransitionsInOrder);
        bool ShowAssignments { get; set; }

        void PushComplete();
    }
}
