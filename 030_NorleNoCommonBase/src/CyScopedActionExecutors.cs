/*
 * Defers an action until every open scope has closed. A shared counter tracks the nesting:
 * OpenScope or NewScope raises it, CloseScope lowers it, and the close that brings it to zero runs
 * the action. TryExecute runs the action only when no scope is open, while ForceExecute runs it
 * regardless. The generic base guards the counter with a lock, takes a state snapshot inside the
 * lock and runs the action outside it; CyScopedStateExecutor supplies that state as a settable
 * value.
 */
using System;

namespace NorleNo.Common.Base
{
    public abstract class CyScopedExecutorBase : ICyScopedAction
    {
        #region Data

        /// <summary>
        /// Nesting depth, shared by NewScope and the subclasses; each increment must be matched by
        /// one CloseScope, or no close will ever run the action.
        /// </summary>
        internal int m_counter = 0;
        private IDisposable m_disposableExitor;

        #endregion

        #region Init

        public abstract void OpenScope();

        public abstract void CloseScope();

        public abstract bool TryExecute();

        public abstract void ForceExecute();

        #endregion

        #region Constructors

        protected CyScopedExecutorBase()
        {
            // One handler is created per executor and every NewScope call returns it, so each
            // Dispose on it calls CloseScope once more.
            m_disposableExitor = new ScopeHandler(this);
        }

        #endregion

        #region Private classes

        private class ScopeHandler : IDisposable
        {
            private CyScopedExecutorBase m_parent;

            public ScopeHandler(CyScopedExecutorBase parent)
            {
                m_parent = parent;
            }

            void IDisposable.Dispose()
            {
                m_parent.CloseScope();
            }
        }

        #endregion

        #region Public functions

        public bool EmptyScope
        {
            get { return m_counter == 0; }
        }

        /// <summary>
        /// Meant for a using block: the counter goes up now, and Dispose on the returned handler
        /// calls CloseScope. Example: with two nested using blocks the counter reaches 2, and only
        /// the outer Dispose brings it back to 0 and runs the action.
        /// </summary>
        public IDisposable NewScope()
        {
            m_counter++;
            return m_disposableExitor;
        }

        #endregion
    }

    public class CyScopedExecutor : CyScopedExecutorBase
    {
        #region Data

        private Action m_action;

        #endregion

        #region Constructors

        public CyScopedExecutor(Action action)
        {
            m_action = action;
        }

        #endregion

        #region Public functions

        public override void OpenScope()
        {
            m_counter++;
        }

        /// <summary>
        /// Only the close that returns the count to zero runs the action; a close with no scope
        /// open takes the count below zero, and the action does not run.
        /// </summary>
        public override void CloseScope()
        {
            if (--m_counter == 0)
            {
                ForceExecute();
            }
        }

        public override bool TryExecute()
        {
            if (EmptyScope)
            {
                ForceExecute();
                return true;
            }

            return false;
        }

        public override void ForceExecute()
        {
            m_action();
        }

        #endregion
    }

    /// <summary>
    /// Adds a lock and a snapshot step: GetStateAndResetLocked is called only while the lock is
    /// held, and DoAction is called after the lock is released, so other threads can open and close
    /// scopes while the action runs.
    /// </summary>
    public abstract class CyScopedExecutorBase<T> : CyScopedExecutorBase
    {
        #region Init
        
        protected abstract T GetStateAndResetLocked();
        protected abstract void DoAction(T state);

        #endregion

        #region Data

        private readonly object m_syncHandle = new object();

        #endregion

        #region Protected members

        protected object SyncHandle
        {
            get { return m_syncHandle; }
        }

        #endregion

        #region Public functions

        public override void OpenScope()
        {
            lock (m_syncHandle)
            {
                // The hook fires only when the count goes from zero to one, that is, for the
                // outermost scope.
                if (++m_counter == 1)
                {
                    OnOuterScopeEnter();
                }
            }
        }

        public override void CloseScope()
        {
            bool doAction = false;
            T state = default(T);

            lock (m_syncHandle)
            {
                // The exit hook and the snapshot run under the same lock as the decrement, so no
                // other thread can change the count or the state between them.
                if (--m_counter == 0)
                {
                    OnOuterScopeExit();
                    doAction = true;
                    state = GetStateAndResetLocked();
                }
            }

            if (doAction)
            {
                DoAction(state);
            }
        }

        public override void ForceExecute()
        {
            T state;

            lock (m_syncHandle)
            {
                state = GetStateAndResetLocked();
            }

            DoAction(state);
        }

        public override bool TryExecute()
        {
            bool doAction = false;
            T state = default(T);

            lock (m_syncHandle)
            {
                if (EmptyScope)
                {
                    doAction = true;
                    state = GetStateAndResetLocked();
                }
            }

            if (doAction)
            {
                DoAction(state);
                return true;
            }

            return false;
        }

        #endregion

        #region Protected functions

        protected virtual void OnOuterScopeEnter()
        {
        }
        protected virtual void OnOuterScopeExit()
        {
        }

        #endregion
    }

    /// <summary>
    /// Keeps one value of type T that callers set between scopes and passes a snapshot of it to the
    /// action. With resetStateOnExit, each snapshot puts the value back to default(T) and sets
    /// IsStateInitialized to false.
    /// </summary>
    public class CyScopedStateExecutor<T> : CyScopedExecutorBase<T>
    {
        #region Data

        private T m_state;
        private bool m_hasState = false;
        private bool m_resetStateOnExit;
        private Action<T> m_action;

        #endregion

        #region Public properties

        public T State
        {
            get
            {
                T state;
                lock (SyncHandle)
                {
                    state = m_state;
                }

                return state;
            }
            set
            {
                lock (SyncHandle)
                {
                    m_state = value;
                    m_hasState = true;
                }
            }
        }

        public bool IsStateInitialized
        {
            get { return m_hasState; }
        }

        #endregion

        #region Constructors

        public CyScopedStateExecutor(Action<T> action, bool resetStateOnExit)
        {
            m_action = action;
            m_resetStateOnExit = resetStateOnExit;

            // Starts with default(T), with no state marked as set.
            ResetState();
        }

        #endregion

        #region Init

        protected override T GetStateAndResetLocked()
        {
            T state = m_state;
            if (m_resetStateOnExit)
            {
                // ResetState takes SyncHandle again while the caller already holds it; C# locks
                // are reentrant on the same thread, so this does not block.
                ResetState();
            }

            return state;
        }

        protected override void DoAction(T state)
        {
            m_action(state);
        }

        #endregion

        #region Public functions

        public void ResetState()
        {
            lock (SyncHandle)
            {
                m_hasState = false;
                m_state = default(T);
            }
        }

        #endregion
    }
}
