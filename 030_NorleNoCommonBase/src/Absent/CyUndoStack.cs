using System;
using System.Collections.Generic;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Kept with each undo entry (e.g. the sheet and selection of an editor); the stack calls it
    /// while it undoes or redoes that entry, so the owner can bring its view back to that state.
    /// </summary>
    public interface ICyUndoHelper
    {
        void DoingUndoInsert();
        void DoingUndoRemove();
        void DoingUndoModify();
        void DoingUndoStartSession();
        void DoingUndoStopSession();
    }

    /// <summary>
    /// A document's undo and redo of changes to the undoable objects (ICyUndoObj) of its host.
    /// An insertion (INSERT, Add, Do, cyCreateNew) is undone by the object's UndoInsert and redone
    /// by its UndoRemove, a removal the other way round, and a modification by UndoModify of a copy
    /// of the object taken before the change (PushModify takes it); each returns what the next
    /// redo or undo of that entry uses. The entries pushed between StartSession and StopSession
    /// are undone and redone as one step; a new entry clears the redo steps.
    /// </summary>
    public class CyUndoStack<T> where T : class, ICyUndoHelper
    {
        private class CyUndoEntry
        {
            public CyUndoAction Action;
            public ICyUndoObj Obj;
            public bool IsModified;
            public T Data;
        }

        private class CyUndoStep
        {
            public readonly List<CyUndoEntry> Entries = new List<CyUndoEntry>();
            public bool IsSession;
            public T StartData;
            public T StopData;
        }

        private readonly ICyUndoHost m_host;
        private readonly List<CyUndoStep> m_undo = new List<CyUndoStep>();
        private readonly List<CyUndoStep> m_redo = new List<CyUndoStep>();
        private CyUndoStep m_session;
        private int m_sessionDepth;

        public CyUndoStack(ICyUndoHost host)
        {
            m_host = host;
        }

        public bool IsInSession
        {
            get { return m_sessionDepth > 0; }
        }

        public int UndoCount
        {
            get { return m_undo.Count; }
        }

        public int RedoCount
        {
            get { return m_redo.Count; }
        }

        public bool CanUndo
        {
            get { return m_undo.Count > 0; }
        }

        public bool CanRedo
        {
            get { return m_redo.Count > 0; }
        }

        /// <summary>The helper of the last undo step (for a session, the one kept when it stopped).</summary>
        public T PeekAtData()
        {
            if (m_undo.Count == 0)
            {
                return null;
            }
            CyUndoStep step = m_undo[m_undo.Count - 1];
            if (step.IsSession)
            {
                return step.StopData ?? step.StartData;
            }
            return step.Entries[0].Data;
        }

        /// <summary>A nested start only counts; the outermost session makes the step.</summary>
        public void StartSession(T data)
        {
            if (m_sessionDepth++ == 0)
            {
                m_session = new CyUndoStep { IsSession = true, StartData = data };
            }
        }

        /// <summary>
        /// Ends the session; the step keeps updateStopData(data) (or data) for its redo. A session
        /// into which nothing was pushed leaves no step.
        /// </summary>
        public void StopSession(T data, Func<T, T> updateStopData)
        {
            if (m_sessionDepth == 0 || --m_sessionDepth > 0)
            {
                return;
            }
            CyUndoStep step = m_session;
            m_session = null;
            if (step.Entries.Count > 0)
            {
                step.StopData = (data != null && updateStopData != null) ? updateStopData(data) : data;
                m_undo.Add(step);
            }
        }

        public void Push(CyUndoAction action, ICyUndoObj obj, T data)
        {
            Push(action, obj, true, data);
        }

        /// <summary>
        /// Records a change to obj; isModified is the host's modified state before the change:
        /// undoing an entry made while the host was unmodified does not mark the host modified.
        /// </summary>
        public void Push(CyUndoAction action, ICyUndoObj obj, bool isModified, T data)
        {
            CyUndoEntry entry = new CyUndoEntry { Action = action, Obj = obj, IsModified = isModified, Data = data };
            m_redo.Clear();
            if (m_session != null)
            {
                m_session.Entries.Add(entry);
            }
            else
            {
                CyUndoStep step = new CyUndoStep();
                step.Entries.Add(entry);
                m_undo.Add(step);
            }
        }

        /// <summary>Records obj as it is now, before the caller changes it.</summary>
        public void PushModify(ICyUndoObj obj, T data)
        {
            Push(CyUndoAction.MODIFY, obj.CopyForUndo(), true, data);
        }

        public void Undo()
        {
            if (m_undo.Count == 0)
            {
                return;
            }
            CyUndoStep step = m_undo[m_undo.Count - 1];
            m_undo.RemoveAt(m_undo.Count - 1);
            for (int i = step.Entries.Count - 1; i >= 0; i--)
            {
                Apply(step.Entries[i], true);
            }
            if (step.IsSession && step.StartData != null)
            {
                step.StartData.DoingUndoStartSession();
            }
            m_redo.Add(step);
        }

        public void Redo()
        {
            if (m_redo.Count == 0)
            {
                return;
            }
            CyUndoStep step = m_redo[m_redo.Count - 1];
            m_redo.RemoveAt(m_redo.Count - 1);
            foreach (CyUndoEntry entry in step.Entries)
            {
                Apply(entry, false);
            }
            if (step.IsSession && step.StopData != null)
            {
                step.StopData.DoingUndoStopSession();
            }
            m_undo.Add(step);
        }

        /// <summary>After a save: undoing any step now leaves the host modified.</summary>
        public void SetAllModified()
        {
            foreach (List<CyUndoStep> steps in new[] { m_undo, m_redo })
            {
                foreach (CyUndoStep step in steps)
                {
                    foreach (CyUndoEntry entry in step.Entries)
                    {
                        entry.IsModified = true;
                    }
                }
            }
        }

        public void Clear()
        {
            m_undo.Clear();
            m_redo.Clear();
            m_session = null;
            m_sessionDepth = 0;
        }

        private void Apply(CyUndoEntry entry, bool undo)
        {
            ICyUndoObj result;
            switch (entry.Action)
            {
                case CyUndoAction.MODIFY:
                    if (entry.Data != null)
                    {
                        entry.Data.DoingUndoModify();
                    }
                    result = entry.Obj.UndoModify(m_host);
                    break;
                case CyUndoAction.REMOVE:
                    if (entry.Data != null)
                    {
                        entry.Data.DoingUndoRemove();
                    }
                    result = undo ? entry.Obj.UndoRemove(m_host) : entry.Obj.UndoInsert(m_host);
                    break;
                default:
                    if (entry.Data != null)
                    {
                        entry.Data.DoingUndoInsert();
                    }
                    result = undo ? entry.Obj.UndoInsert(m_host) : entry.Obj.UndoRemove(m_host);
                    break;
            }
            if (result != null)
            {
                entry.Obj = result;
            }
            if ((!undo || entry.IsModified) && m_host != null)
            {
                m_host.SetIsModified(entry.Obj);
            }
        }
    }

    /// <summary>
    /// Makes the entries pushed while it lives one undo step: starts a session on creation and
    /// stops it, with StopSessionData (updated through UpdateStopSessionDataAfterStop), on Dispose.
    /// </summary>
    public class CySessionScope<T> : IDisposable where T : class, ICyUndoHelper
    {
        private readonly CyUndoStack<T> m_undoStack;
        private bool m_disposed;

        protected CySessionScope(CyUndoStack<T> undoStack, T startSessionData)
        {
            m_undoStack = undoStack;
            StopSessionData = startSessionData;
            undoStack.StartSession(startSessionData);
        }

        public virtual T StopSessionData { get; set; }

        protected Func<T, T> UpdateStopSessionDataAfterStop { get; set; }

        public void Dispose()
        {
            if (!m_disposed)
            {
                m_disposed = true;
                m_undoStack.StopSession(StopSessionData, UpdateStopSessionDataAfterStop);
            }
        }
    }
}
