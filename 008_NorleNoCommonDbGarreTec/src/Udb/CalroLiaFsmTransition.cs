/*
 * Represents one finite-state-machine transition: a transition expression, a list of named
 * expressions, a probability, and the ids of the states the transition leaves from and goes to.
 * The state-id sets are filled by connectivity extraction: ConnectivityExtractionBegin clears
 * them, then each notify call adds one state id, and the first-state properties resolve those ids
 * through UdbModel. Configuration moves between this object and an ICalroLiaTransition: PullConfig
 * copies it in and SetExpressions rebuilds the list, and both push the result on to the shape.
 * Paste and deserialization fixup give the transition a fresh id if its id is already registered,
 * then push its configuration to the shape.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Containers;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("9F69AE74-E687-48ed-A30B-107D6379AAE2")]
    [CySerializable(Version = 1)]
    public class CalroLiaFsmTransition : CalroLiaItem<CalroLiaFsmTransition>, ICalroLiaNamedEntity
                                      , ICyDocLocCreator , ICalroLiaFsmGraphEdge
    {
        /// <summary>
        /// GUID string used to find this transition through UdbModel.GetTransitionByUniqueId; the
        /// copy constructor keeps it, and paste fixup replaces it when it collides.
        /// </summary>
        private string m_uniqueId;
        private CalroLiaExpr m_transition;
        private CyVector<CalroLiaNamedExpr> m_exprs;
        private double m_transitionProbability;
        /// <summary>
        /// Both are sets, so notifying the same state twice stores its id once.
        /// </summary>
        private readonly CyHashSet<string> m_startStates;
        private readonly CyHashSet<string> m_endStates;

        /// <summary>
        /// Returns the first start state that was visited. Returns null if no start state
        /// was found via connectivity extraction.
        /// </summary>
        public CalroLiaFsmState FirstStartState
        {
            get
            {
                // The loop returns on its first element, so with several ids the result is
                // whichever id the set enumerates first.
                foreach(string stateUID in m_startStates)
                    return UdbModel.GetStateByUniqueId(stateUID);
                return null;
            }
        }

        /// <summary>
        /// Returns an iterable to 0 or more or the FSM state ids that specify the source of this transition.
        /// </summary>
        public IEnumerable<string> StartStateIds { get { return m_startStates; } }


        /// <summary>
        /// Returns the first end state that was visited. Returns null if no end state
        /// was found via connectivity extraction.
        /// </summary>
        public CalroLiaFsmState FirstEndState
        {
            get
            {
                foreach(string stateUID in m_endStates)
                    return UdbModel.GetStateByUniqueId(stateUID);
                return null;
            }
        }

        /// <summary>
        /// Returns an iterable to 0 or more or the FSM state ids that specify the target of this transition.
        /// </summary>
        public IEnumerable<string> EndStateIds { get { return m_endStates; } }

        /// <summary>
        /// Only hands the archiver to the base constructor; no field of this class is assigned
        /// here.
        /// </summary>
        protected CalroLiaFsmTransition(CyArchiver ar) : base(ar)
        {
        }

        public CalroLiaFsmTransition(string expr, CalroLiaFsmTransitionShape shape, CalroLiaModel model) : base(shape, model)
        {
            m_uniqueId = System.Guid.NewGuid().ToString();
            m_transition = new CalroLiaExpr(this, expr, CalroLiaNameSrc.FsmState);
            m_exprs = new CyVector<CalroLiaNamedExpr>();
            m_transitionProbability = 0.5;
            m_startStates = new CyHashSet<string>();
            m_endStates = new CyHashSet<string>();
        }

        /// <summary>
        /// Builds the undo copy, which keeps the same unique id so it stands for the same
        /// transition. The expressions are rebuilt with the copy as their owner. The state sets
        /// start empty and stay empty until a new connectivity extraction refills them.
        /// </summary>
        public CalroLiaFsmTransition(CalroLiaFsmTransition src) : base(src)
        {
            m_uniqueId = src.m_uniqueId;
            m_transition = new CalroLiaExpr(src.m_transition, this);
            m_exprs = new CyVector<CalroLiaNamedExpr>(src.m_exprs.Count);
            m_transitionProbability = 0.5;
            
            foreach(CalroLiaNamedExpr expr in src.m_exprs)
                m_exprs.Add(new CalroLiaNamedExpr(expr, this));

            m_startStates = new CyHashSet<string>();
            m_endStates = new CyHashSet<string>();
        }

        public string UniqueId { get { return m_uniqueId; } }

        /// <summary>
        /// Call this before the notify calls; otherwise ids from an earlier extraction stay in the
        /// sets alongside the new ones.
        /// </summary>
        public void ConnectivityExtractionBegin()
        {
            m_startStates.Clear();
            m_endStates.Clear();
        }

        public void ConnectivityExtractionNotifyStartState(CalroLiaFsmState state)
        {
            m_startStates.Add(state.UniqueId);
        }

        public void ConnectivityExtractionNotifyEndState(CalroLiaFsmState state)
        {
            m_endStates.Add(state.UniqueId);
        }

        public bool IsValidStartState(string startStateUniqueId)
        {
            return m_startStates.Contains(startStateUniqueId);
        }

        public CalroLiaFsmTransitionShape Shape { get { return GdeShape.Shape as CalroLiaFsmTransitionShape; } }

        /// <summary>
        /// Sends the expressions first, then the transition, and calls PushComplete last so the
        /// receiver knows the push is finished.
        /// </summary>
        public void PushConfig(ICalroLiaTransition dst)
        {
            dst.SetExpressions(Expressions);
            dst.Transition = Transition;
            dst.PushComplete();
        }

        /// <summary>
        /// SetExpressions already pushes to Shape, so Shape gets the configuration twice; both
        /// pushes already carry the new Transition because it is assigned first.
        /// </summary>
        public void PullConfig(ICalroLiaTransition src)
        {
            Transition = src.Transition;
            SetExpressions(src.Expressions);
            PushConfig(Shape);
        }

        public CalroLiaExpr Transition
        {
            get { return m_transition; }
            // Only the expression text is taken from value, and a new CalroLiaExpr owned by this
            // transition is built from it, so the caller's object is not shared.
            set { m_transition = new CalroLiaExpr(this, value.Expression, CalroLiaNameSrc.Fsm); }
        }

        public double TransitionProbability
        {
            get { return m_transitionProbability; }
            set { m_transitionProbability = value; }
        }

        public int ExpressionCount
        {
            get { return m_exprs.Count; }
        }

        public IEnumerable<CalroLiaNamedExpr> Expressions { get { return m_exprs; } }

        public void SetExpressions(IEnumerable<CalroLiaNamedExpr> exprs)
        {
            // Replaces the whole list. Each entry is rebuilt with this transition as owner, and an
            // empty input leaves an empty list that is still pushed to the shape.
            m_exprs = new CyVector<CalroLiaNamedExpr>();

            foreach(CalroLiaNamedExpr expr in exprs)
                m_exprs.Add(new CalroLiaNamedExpr(this, expr.Name.CanonicalName, expr.Expression, expr.Src));

            PushConfig(Shape);
        }

        /// <summary>
        /// Does nothing, so PushConfig can target another CalroLiaFsmTransition without any
        /// follow-up step.
        /// </summary>
        public void PushComplete() {}

        public override ICyUndoObj CopyForUndo()
        {
            return new CalroLiaFsmTransition(this);
        }

        public override void RemoveFromHost(ICyUndoHost host)
        {
            CalroLiaModel model = host as CalroLiaModel;

            // The host is cast without a check, so any host other than a CalroLiaModel ends in a null
            // reference.
            model.RemoveFsmTransition(this);
        }

        protected override CyErr _pasteIntoTarget(ICyPasteTarget tgt,
                                                CyNameChangeMap nameMap,
                                                CyPasteType type)
        {
            // The id fixup and the registration with the model happen only when the base paste
            // succeeds.
            CyErr err = base._pasteIntoTarget(tgt, nameMap, type);

            if(err.IsOK)
            {
                PostDeserializeFixup(CyFixup.Paste);
                UdbModel.AddFsmTransition(this);
            }

            return err;
        }

        /// <summary>
        /// On paste, creates a new unique id if the current one is already in use,
        /// then pushes the configuration to the shape.
        /// </summary>
        internal void PostDeserializeFixup(CyFixup type)
        {
            if(type == CyFixup.Paste)
            {
                // The lookup runs before this transition is registered. For example, if a
                // transition is copied and pasted into the same model, the original still holds
                // the id, so the pasted one gets a new GUID.
                CalroLiaFsmTransition trans = UdbModel.GetTransitionByUniqueId(UniqueId);

                if(trans != null)
                    m_uniqueId = System.Guid.NewGuid().ToString();
            }

            // Runs for every fixup type, not just paste.
            PushConfig(Shape);
        }

        #region ICalroLiaNamedEntity stuff

        void ICalroLiaNamedEntity.CreateLegalHdlNames(CalroLiaModel model) {}
        IEnumerable<CalroLiaHdlName> ICalroLiaNamedEntity.GetHdlNames()
        {
            // Yields one HDL name per named expression, each tagged with the source FsmAssign.
            foreach(CalroLiaNamedExpr expr in m_exprs)
                yield return new CalroLiaHdlName(expr.Name, CalroLiaNameSrc.FsmAssign, true);
        }

        bool ICalroLiaNamedEntity.IsSelected { get { return Shape.Selected; } }

        #endregion

        #region ICalroLiaFsmGraphEdge stuff

        IEnumerable<ICalroLiaFsmGraphNode> ICalroLiaFsmGraphEdge.EndStates
        {
            get
            {
                // Each end-state id is resolved again every time the sequence is enumerated, so
                // the result reflects the model's states at that moment.
                foreach(string stateId in m_endStates)
                    yield return UdbModel.GetStateByUniqueId(stateId);
            }
        }

        #endregion
    }
}
