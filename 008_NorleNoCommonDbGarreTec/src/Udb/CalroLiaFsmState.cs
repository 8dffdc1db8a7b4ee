namespace NorleNo.Common.Db.GarreTec.Udb
{
    using NorleNo.Common.Base;
    using NorleNo.Common.Base.Containers;
    using NorleNo.Common.GdeGfxlib;
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    /* This class is used to store all data associated with a state in a Udb Fsm
	 */

    // "CalroLiaFsmState" 931445EB-DDFF-462f-8A1B-104785A4166B
    [CyTypeMapper]
    [Guid("931445EB-DDFF-462f-8A1B-104785A4166B")]
    [CySerializable(Version=2)]
    public class CalroLiaFsmState : CalroLiaItem<CalroLiaFsmState>, ICalroLiaNamedEntity, ICyDocLocCreator, ICalroLiaFsmState, ICalroLiaFsmGraphNode
    {
        // names of new state and state machine.
        public const string DEFAULT_STATE_PREFIX = "State_";
        public const string DEFAULT_MACHINE_PREFIX = "StateMachine_";

        public static readonly GarreTecName UnknownEffectiveName = new GarreTecName("<unknown>");

        public const string FSM_NO_START_STATE = "<unknown>";// would be unavailable for inferring from encodings
        public const string FSM_MULTIPLE_START_STATES = "<multiple>";// for failing to infer due to multiple encodings = 0

        public const uint FSM_RESET_STATE_ENCODING = 0; // the state encoding assigned to a state machine's reset state

        #region Constructors and Serialization

        protected CalroLiaFsmState(CyArchiver ar) : base(ar) { }

        // this is the only constructor we ever use
        public CalroLiaFsmState(CalroLiaModel model, string stateName, bool isStartState, CalroLiaFsmStateShape shape)
            : base(shape, model)
        {
            // guid
            m_uniqueId = Guid.NewGuid().ToString();

            // ensure shape exists, although we could lazy-init, since non-null shape is necessary
            ShapeName = model.GetAvailableShapeName();

            // name
            m_stateName = new GarreTecName(stateName);

            // user machine name
            m_userMachineName = new GarreTecName(DEFAULT_MACHINE_PREFIX + "1");

            // derived machine name
            m_derivedMachineName = UnknownEffectiveName;

            // is it a start state?  what is it reset like?
            m_isStartState = isStartState;
            // New states get a reset condition that is constant false.
            m_resetCondition = new CalroLiaExpr(this, "1'b0", CalroLiaNameSrc.FsmStateReset);

            // expressions
            m_exprs = new CyVector<CalroLiaNamedExpr>();

            // transitions
            m_inboundTransitionIds = new CyHashSet<string>();
            m_outboundTransitionIds = new CyHashSet<string>();
            m_outboundTransitionsInOrder = new CyVector<string>();

            // assignment display
            m_showAssignments = true;

            // xlate/encoding
            m_encoding = new CyVerilogInt(1, 0);

            // Keeps the expression text matching the initial one-bit zero encoding, so both agree
            // until the user edits either.
            m_encodingExpr = m_encoding.ToString(CyVerilogInt.CyFormat.Bin);
        }

        /* DUplication constructor */

        public CalroLiaFsmState(CalroLiaFsmState src) : base(src)
        {
            // guid
            m_uniqueId = src.m_uniqueId;

            // name
            m_stateName = new GarreTecName(src.m_stateName);

            // user machine name
            m_userMachineName = new GarreTecName(src.m_userMachineName);

            // derived machine name
            m_derivedMachineName = UnknownEffectiveName;

            // is it a start state?
            m_isStartState = src.m_isStartState;

            // expressions
            m_exprs = new CyVector<CalroLiaNamedExpr>(src.m_exprs.Count);
            // Each assignment is re-parented to the copy so it does not refer back to the source
            // state.
            foreach (CalroLiaNamedExpr expr in src.m_exprs)
                m_exprs.Add(new CalroLiaNamedExpr(expr, this));

            // transitions
            m_inboundTransitionIds = new CyHashSet<string>();
            m_outboundTransitionIds = new CyHashSet<string>();
            m_outboundTransitionsInOrder = new CyVector<string>();
            // Copying from the ordered list fills both collections from one source, so they hold
            // the same ids; inbound ids are left empty for connectivity extraction to refill.
            foreach (string transitionId in src.m_outboundTransitionsInOrder)
            {
                m_outboundTransitionIds.Add(transitionId);
                m_outboundTransitionsInOrder.Add(transitionId);
            }

            // xlate/encoding
            m_encoding = new CyVerilogInt(src.m_encoding.Width, src.m_encoding.RawValue);

            m_encodingExpr = src.m_encodingExpr;
        }

        /* Serialization call-backs */

        [CyOnBeforeSerializationV2()]
        void OnBeforeSerialize(CyArchiver ar)
        {
            if (UdbModel != null)
            {
                //ensure that in the case we end up using a deprecated encodings SHORT UDB binding, we don't totally break downward compatibility
                m_encoding.Width = Encoding.Width;
                m_encoding.Value = Encoding.RawValue;
                // The marker object is written only when the expression uses interpolation or the
                // state has no model, so older readers stop on data they cannot represent
                // faithfully.
                if (InterpolationUsed(m_encodingExpr))
                {
                    m_breakCreator30 = new CyBreakCreator30(); // for OpenSource Compatibility
                    CyDebug.SuppressUnusedForDebug(m_breakCreator30);
                }
                else
                    m_breakCreator30 = null; // for open source compatibility
            }
            else
            {
                m_breakCreator30 = new CyBreakCreator30(); // for OpenSource Compatibility
            }
        }

        [CyOnDeserializationFixupV2()]
        void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            // Files older than version 2 held only the integer; the expression is rebuilt from it
            // in binary, for example width 2 and value 1 gives the binary form of that width.
            if (oldCD.Version < 2)
            {
                m_encodingExpr = m_encoding.ToString(CyVerilogInt.CyFormat.Bin);
            }
        }

        #endregion

        #region Internal Operations

        // update ui and what not when internal changes are made and need to be propagated
        protected void OnDataChanged()
        {
            // Every data change is mirrored onto the shape so the drawing stays in sync with the
            // model.
            PushConfig(Shape);
        }

        #endregion
#region ICalroLiaNamedEntity Members

        /* 
         * this is part of the udb object model ensuring hdl names are really valid
         */
        void ICalroLiaNamedEntity.CreateLegalHdlNames(CalroLiaModel model)
        {
            // An empty name first gets the default prefix, then the availability check below
            // renames it if that clashes with another HDL name.
            if (String.IsNullOrEmpty(StateName.CanonicalName))
                SetStateName(DEFAULT_STATE_PREFIX);
            if (!model.IsAvailableHdlName(StateName.BaseName))
                SetStateName(model.GetAvailableHdlName(CySsModel.GetPrefix(StateName.BaseName), 0));
            if (String.IsNullOrEmpty(UserMachineName.CanonicalName))
                SetUserMachineName(DEFAULT_MACHINE_PREFIX);
            if (!model.IsAvailableHdlName(UserMachineName.BaseName))
                SetUserMachineName(model.GetAvailableHdlName(CySsModel.GetPrefix(UserMachineName.BaseName)));
        }

        /* 
         * get a list of hdl names, key part of the udb object model to track names.
         */
        IEnumerable<CalroLiaHdlName> ICalroLiaNamedEntity.GetHdlNames()
        {
            // generate names
            yield return new CalroLiaHdlName(StateName, CalroLiaNameSrc.FsmState, true);
            // A start state also claims its machine name, so that name must be unique among HDL
            // names too.
            if (IsStartState)
                yield return new CalroLiaHdlName(EffectiveMachineName, CalroLiaNameSrc.FsmState, true);
            foreach (CalroLiaNamedExpr expr in Expressions)
                yield return new CalroLiaHdlName(expr.Name, CalroLiaNameSrc.FsmAssign, true);
        }

        bool ICalroLiaNamedEntity.IsSelected
        {
            get { return Shape.Selected; }
        }
#endregion

        public CalroLiaFsmStateShape Shape
        {
            get { return GdeShape.Shape as CalroLiaFsmStateShape; }
        }

        public string UniqueId
        {
            get { return m_uniqueId; }
            // Writes are ignored; the id changes only at construction or paste fixup.
            set { }
        }

        #region State Name

        // Accessors
        public GarreTecName StateName { get { return m_stateName; } }

        // note that naming does not automatically cause recompilation of anything
        public void SetStateName(string name)
        {
            m_stateName = GarreTecName.CreateWithNewBaseName(m_stateName, name);
            OnDataChanged();
        }

        #endregion

        #region State Machine Name

        // returns START state machine name for start states, derived machine name for all other states.
        public GarreTecName EffectiveMachineName
        {
            // Start states report the name the user typed; other states report the name derived
            // from their machine, which stays "<unknown>" until set.
            get { return m_isStartState ? m_userMachineName : m_derivedMachineName; }
        }
        // returns the user machine name (no effect for non-start states. just shows current value, does not calculate, etc)
        public GarreTecName UserMachineName { get { return m_userMachineName; } }
        public void SetUserMachineName(string name)
        {
            m_userMachineName = GarreTecName.CreateWithNewBaseName(m_userMachineName, name);
            OnDataChanged();
        }

        // returns derived machine name (no effect for start states. just shows current value. does not calculate, etc)
        public GarreTecName DerivedMachineName { get { return m_derivedMachineName; } }
        public void SetDerivedMachineName(string name)
        {
            m_derivedMachineName = GarreTecName.CreateWithNewBaseName(DerivedMachineName, name);
            OnDataChanged();
        }

        /* did the user select this is a start state? */
        public bool IsStartState
        {
            get { return m_isStartState; }
            set { m_isStartState = value; OnDataChanged(); }
        }

        #endregion

        #region Reset State

        public CalroLiaExpr ResetCondition // condition which causes a state to be reset if it's a reset state, null if not reset state
        {
            get { return m_resetCondition; }
            set
            {
                // copy to avoid obnoxious validation issues when user is spamming our in-progress thickified exprssion
                m_resetCondition = 
                    value == null ? 
                        value : 
                        new CalroLiaExpr(this, value.Expression, CalroLiaNameSrc.FsmStateReset);
            }
        }
        #endregion

        #region Assignments

        public bool ShowAssignments
        {
            get { return m_showAssignments; }
            set { m_showAssignments = value; PushConfig(Shape); }
        }

        // this corresponds to assignments which happen on exit of this state
        public IEnumerable<CalroLiaNamedExpr> Expressions { get { return m_exprs; } }
        public int ExpressionCount { get { return m_exprs.Count; } }

        public void SetExpressions(IEnumerable<CalroLiaNamedExpr> exprs)
        {
            // Assignments are rebuilt with this state as owner; an empty sequence leaves no
            // assignments.
            m_exprs = new CyVector<CalroLiaNamedExpr>();
            foreach (CalroLiaNamedExpr expr in exprs)
                m_exprs.Add(new CalroLiaNamedExpr(this, expr.Name.CanonicalName, expr.Expression, expr.Src));
            OnDataChanged();
        }
        #endregion

        /// <summary>
        /// convenience for things like matching trees and putting in order
        /// does not represent all transitions, just ones which also create 
        /// an assignment
        /// </summary>
        public IEnumerable<string> OutboundTransitionIdsInOrder
        {
            get { return m_outboundTransitionsInOrder; }
        }
        public void SetInboundTransitions(IEnumerable<string> inboundTransitions)
        {
            m_inboundTransitionIds.Clear();
            m_inboundTransitionIds.UnionWith(inboundTransitions);
        }
        public void SetOutboundTransitionOrder(IEnumerable<string> outboundTransitionsInOrder)
        {
            // The new order may only name transitions already known to this state; in release
            // builds the assert is gone and unknown ids are stored as given.
            Debug.Assert(m_outboundTransitionIds.IsSupersetOf(outboundTransitionsInOrder));
            m_outboundTransitionsInOrder.Clear();
            m_outboundTransitionsInOrder.AddRange(outboundTransitionsInOrder);
        }
        
        #region ICalroLiaFsmState

        public void PushConfig(ICalroLiaFsmState dst)
        {
            dst.SetStateName(StateName.CanonicalName);
            dst.UniqueId = UniqueId;
            dst.IsStartState = IsStartState;
            dst.ResetCondition = ResetCondition;
            dst.SetUserMachineName(UserMachineName.CanonicalName);
            // The destination receives the effective name, which is the user name for start states
            // and the derived name otherwise.
            dst.SetDerivedMachineName(EffectiveMachineName.CanonicalName);
            dst.SetExpressions(Expressions);
            dst.EncodingExpr = EncodingExpr;
            dst.SetOutboundTransitionOrder(m_outboundTransitionsInOrder);
            dst.ShowAssignments = ShowAssignments;
            // Must come last so the destination sees a complete configuration before it updates.
            dst.PushComplete();
        }
        public void PullConfig(ICalroLiaFsmState src)
        {
            SetStateName(src.StateName.CanonicalName);
            IsStartState = src.IsStartState;
            // Reset condition and user machine name are taken only for start states; for other
            // states the current values here are kept.
            if (IsStartState)
            {
                ResetCondition = src.ResetCondition;
                SetUserMachineName(src.UserMachineName.CanonicalName);
            }
            SetExpressions(src.Expressions);
            EncodingExpr = src.EncodingExpr;
            SetOutboundTransitionOrder(src.OutboundTransitionIdsInOrder);
            ShowAssignments = src.ShowAssignments;
            OnDataChanged();
        }
        public void PushComplete() { /* needed for the ui to know when it can update and not destroy */ }

        #endregion

        #region ICalroLiaFsmGraphNode members - connectivity assist
        // don't want these clients to touch without forcing sync of connectivity which these udb layer functions
        // are responsbile for, so they are explicited.
        IEnumerable<ICalroLiaFsmGraphEdge> ICalroLiaFsmGraphNode.OutboundTransitions
        {
            get
            {
                foreach (CalroLiaFsmTransition trans in OutboundTransitions)
                    yield return trans;
            }
        }

        public void ConnectivityExtractionBegin()
        {
            // Only inbound ids are cleared at the start of extraction; outbound ids and their
            // order survive, which keeps the order the user set for transitions that still exist.
            m_inboundTransitionIds.Clear();
        }
        public void ConnectivityExtractionNotifyInboundTransition(CalroLiaFsmTransition trans)
        {
            m_inboundTransitionIds.Add(trans.UniqueId);
        }
        public void ConnectivityExtractionNotifyOutboundTransition(CalroLiaFsmTransition trans)
        {
            // The hash set guards against duplicates, so notifying the same transition twice
            // leaves the order list unchanged and the first notification fixes its position.
            if (!m_outboundTransitionIds.Contains(trans.UniqueId))
            {
                m_outboundTransitionIds.Add(trans.UniqueId);
                m_outboundTransitionsInOrder.Add(trans.UniqueId);
            }
        }
        #endregion

        public IEnumerable<CalroLiaFsmTransition> OutboundTransitions
        {
            get
            {
                foreach (string uniqueId in m_outboundTransitionsInOrder)
                {
                    CalroLiaFsmTransition trans = UdbModel.GetTransitionByUniqueId(uniqueId);
                    // Ids that no longer resolve, or whose transition no longer starts at this
                    // state, are skipped, so this can yield fewer items than the ordered id list
                    // holds.
                    if (trans != null && trans.IsValidStartState(UniqueId))
                        yield return trans;
                }
            }
        }

        public IEnumerable<CalroLiaFsmTransition> InboundTransitions
        {
            get
            {
                // Unlike the outbound list, ids are not filtered here, so a stale id yields null.
                foreach (string id in InboundTransitionIds)
                    yield return UdbModel.GetTransitionByUniqueId(id);
            }
        }

        public IEnumerable<string> InboundTransitionIds
        {
            get { return m_inboundTransitionIds; }
        }

        #region Serialized Member Variables

        string m_uniqueId;
        GarreTecName m_stateName;
        GarreTecName m_userMachineName;
        GarreTecName m_derivedMachineName;            // same as m_machineName for start state, derived for non-start
        bool m_isStartState;
        CalroLiaExpr m_resetCondition;                 // None == no reset condition
        bool m_showAssignments;

        CyVector<CalroLiaNamedExpr> m_exprs;

        readonly CyVerilogInt m_encoding;
        string m_encodingExpr;
        // For instances where an older generation of our tool which doesn't respect
        // the fact that we've changed the datatype in the UDB file would read this file,
        // we have blocked the effect of this identifier
        // unless you're using a deprecated binding of encodings to the UDB
        object m_breakCreator30;
        #endregion

        #region Backpointers

        readonly CyHashSet<string> m_inboundTransitionIds;
        readonly CyHashSet<string> m_outboundTransitionIds;
        readonly CyVector<string> m_outboundTransitionsInOrder;

        #endregion

        #region Duplication

        public override ICyUndoObj CopyForUndo()
        {
            return new CalroLiaFsmState(this);
        }
        #endregion

        #region Deletion

        public override void RemoveFromHost(ICyUndoHost host)
        {
            // The host must be the model; any other host fails the assert and then throws on the
            // null model.
            CalroLiaModel model = (host as CalroLiaModel); Debug.Assert(model != null);
            model.RemoveFsmState(this);
        }

        #endregion

        #region Paste

        protected override CyErr _pasteIntoTarget(ICyPasteTarget tgt, CyNameChangeMap nameMap, CyPasteType type)
        {
            CyErr err = base._pasteIntoTarget(tgt, nameMap, type);

            if (err.IsOK)
            {
                // Fixup runs before the state is added so the id clash check compares against
                // states already in the model.
                PostDeserializeFixup(CyFixup.Paste);
                UdbModel.AddFsmState(this);
            }

            return err;
        }

        #endregion

        internal void PostDeserializeFixup(CyFixup type)
        {
            if (type == CyFixup.Load)
            {
                // On load, ids in the ordered list whose transition no longer exists in the model
                // are dropped, then the hash set is rebuilt from the surviving ordered list so
                // both collections hold exactly the same ids.
                foreach (string backPtr in m_outboundTransitionIds)
                {
                    if (UdbModel.GetTransitionByUniqueId(backPtr) == null)
                        m_outboundTransitionsInOrder.Remove(backPtr);
                }
                m_outboundTransitionIds.Clear();
                m_outboundTransitionIds.UnionWith(m_outboundTransitionsInOrder);
            }
            // A pasted state keeps its source's unique id, so it gets a fresh GUID only when that
            // id is already in the model; otherwise two states would share an id and transition
            // lookups would resolve to the wrong one.
            if (type == CyFixup.Paste && UdbModel.GetStateByUniqueId(UniqueId) != null)
                m_uniqueId = Guid.NewGuid().ToString();
            OnDataChanged();
        }

        public string EncodingExpr
        {
            // Always returned in normalized binary form, whatever form was stored.
            get { return CyVerilogInt.NormalizeVerilogInt(m_encodingExpr, CyVerilogInt.CyFormat.Bin); }
            set { m_encodingExpr = value; OnDataChanged(); }
        }

        public CyVerilogInt Encoding
        {
            // Computed from the expression on each read, so it reflects interpolation at the time
            // of the call.
            get { return InterpolateAndCreateInt(m_encodingExpr); }
        }
    }
}
