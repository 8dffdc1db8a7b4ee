/*
 * Runs a backtracking search over decisions kept in a doubly linked list. Solve walks the list
 * making each decision's next choice, and state a choice changes is recorded through
 * AddChangeRecord. Before each choice the manager snapshots the decision count and undo stack
 * height; a failing choice rolls both back, and an exhausted decision hands control to its
 * predecessor.
 */
using System.Collections.Generic;

namespace NorleNo.Common.Base {
    public class CyDecisionMgr {
        // FailureFirst (the analog sub-placer's name): each new decision is taken next, so a
        // search that must fail fails early; that is the depth-first order. Ok and Failed name
        // the two ends of a search the same way.
        public enum SearchOrder { DepthFirst, BreadthFirst, FailureFirst = DepthFirst };

        public enum Status { SolutionFound, Searching, Exhausted, Ok = SolutionFound, Failed = Exhausted };

        public CyDecisionMgr(SearchOrder order) {
            m_searchOrder = order;
            m_decisions = new List<CyDecision>();
            m_undoStack = new List<ICyChangeRecord>();
        }

        public void AddDecision(CyDecision decision) {
            if (m_decisions.Count == 0) {
                m_currentDecision = decision;
                m_lastDecision = decision;
            } else if (m_searchOrder == SearchOrder.DepthFirst) {
                decision.Link(m_currentDecision);
                if (m_lastDecision == m_currentDecision) {
                    m_lastDecision = decision;
                }
            } else {
                decision.Link(m_lastDecision);
                m_lastDecision = decision;
            }
            m_decisions.Add(decision);
        }

        public Status Solve() {
            m_status = Status.Searching;
            if (m_currentDecision == null)
                return Status.SolutionFound;
            do {
                // The backtrack count is never reset, so the 2500 limit spans this call and every
                // later FindNextSolution.
                if (m_backtracks > MAX_BACKTRACKS) {
                    m_status = Status.Exhausted;
                } else if (m_currentDecision.m_currentChoice < m_currentDecision.m_numChoices) {
                    Status status = MakeDecision(m_currentDecision);
                    if (status == Status.SolutionFound) {
                        status = CheckForRestrictedDecisions();
                    }

                    if (status == Status.SolutionFound) {
                        m_currentDecision = m_currentDecision.Next;
                        if (m_currentDecision == null)
                            m_status = Status.SolutionFound;
                    } else {
                        RestoreDecision(m_currentDecision);
                        m_backtracks++;
                    }
                } else if (m_currentDecision.Previous != null) {
                    // Resetting lets this decision start over when the search returns to it after
                    // its predecessor chooses again.
                    m_currentDecision.m_currentChoice = 0;
                    m_currentDecision = m_currentDecision.Previous;
                    RestoreDecision(m_currentDecision);
                } else {
                    m_status = Status.Exhausted;
                }
            } while (m_status == Status.Searching);


            return m_status;
        }

        /// <summary>
        /// Undoes the last decision's most recent choice and resumes Solve from there, so the next
        /// solution is sought from the deepest decision back.
        /// </summary>
        public Status FindNextSolution() {
            if (m_lastDecision == null)
                return Status.Exhausted;

            m_currentDecision = m_lastDecision;
            RestoreDecision(m_currentDecision);
            return Solve();
        }

        private Status MakeDecision(CyDecision decision) {
            // Snapshot that RestoreDecision rolls back to: with 3 decisions and 5 records,
            // anything added beyond those is removed.
            decision.m_lastDecision = m_decisions.Count;
            decision.m_undoStackPtr = m_undoStack.Count;
            return decision.MakeDecision(this);
        }

        private void RestoreDecision(CyDecision decision) {
            while (m_decisions.Count > decision.m_lastDecision) {
                CyDecision last = m_decisions[m_decisions.Count - 1];
                // Decisions added after the snapshot are unlinked newest first, moving
                // m_lastDecision back when it is removed.
                if (last == m_lastDecision)
                    m_lastDecision = last.Previous;
                last.Unlink();
                m_decisions.RemoveAt(m_decisions.Count - 1);
            }
            // Records are popped before Undo runs, newest first, so changes are reversed in the
            // opposite order.
            while (m_undoStack.Count > decision.m_undoStackPtr) {
                ICyChangeRecord record = m_undoStack[m_undoStack.Count - 1];
                m_undoStack.RemoveAt(m_undoStack.Count - 1);
                record.Undo();
            }
        }

        private Status CheckForRestrictedDecisions() {
            CyDecision decision = m_currentDecision.Next;
            // A forced choice restarts the scan just after the current decision, since it may
            // restrict others; its change records sit above the current snapshot, so undoing the
            // current decision undoes them too. An override must stop returning SolutionFound once
            // made, or this loop never ends.
            while (decision != null) {
                Status status = decision.MakeIfRestricted(this);
                if (status == Status.Exhausted)
                    return Status.Exhausted;
                else if (status == Status.SolutionFound)
                    decision = m_currentDecision.Next;
                else
                    decision = decision.Next;
            }
            return Status.SolutionFound;
        }

        public void AddChangeRecord(ICyChangeRecord change) {
            m_undoStack.Add(change);
        }

        public int Backtracks {
            get {
                return m_backtracks;
            }
        }

        private const int MAX_BACKTRACKS = 2500;
        private List<CyDecision> m_decisions;
        private List<ICyChangeRecord> m_undoStack;
        private CyDecision m_currentDecision;
        private CyDecision m_lastDecision;
        private SearchOrder m_searchOrder;
        private Status m_status;
        private int m_backtracks;
    }

    public abstract class CyDecision {
        public CyDecision Next {
            get {
                return m_next;
            }
        }

        public CyDecision Previous {
            get {
                return m_previous;
            }
        }

        public abstract CyDecisionMgr.Status MakeDecision(CyDecisionMgr myMgr);

        /// <summary>
        /// Splices the neighbours together but leaves this decision's own links unchanged.
        /// </summary>
        public void Unlink() {
            if (m_next != null) {
                m_next.m_previous = m_previous;
            }
            if (m_previous != null) {
                m_previous.m_next = m_next;
            }
        }

        /// <summary>
        /// Inserts this decision directly after the given one; a null argument leaves it unlinked.
        /// </summary>
        public void Link(CyDecision after) {
            if (after != null) {
                CyDecision next = after.m_next;
                this.m_next = next;
                this.m_previous = after;
                if (next != null)
                    next.m_previous = this;
                after.m_next = this;
            }
        }

        public virtual CyDecisionMgr.Status MakeIfRestricted(CyDecisionMgr myMgr) {
            return CyDecisionMgr.Status.Searching;
        }

        public int m_lastDecision;
        public int m_undoStackPtr;
        private CyDecision m_next;
        private CyDecision m_previous;

        /// <summary>
        /// Solve tries choices while m_currentChoice is below this; with zero the decision fails at
        /// its first visit and control steps back.
        /// </summary>
        public readonly int m_numChoices;
        public int m_currentChoice;

        protected CyDecision(int numChoices) {
            m_numChoices = numChoices;
            m_currentChoice = 0;
        }
    }
}
