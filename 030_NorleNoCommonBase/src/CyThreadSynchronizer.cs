/*
 * Forwards every ISynchronizeInvoke member to the synchronizer given to the constructor, and adds
 * AsyncInvoke as a params shortcut for BeginInvoke.
 */
using System;
using System.ComponentModel;

namespace NorleNo.Common.Base
{
    public class CyThreadSynchronizer : ISynchronizeInvoke
    {
        private ISynchronizeInvoke m_synchronizer;
        public CyThreadSynchronizer(ISynchronizeInvoke synchronizer)
        {
            m_synchronizer = synchronizer;
        }

        /// <summary>
        /// Starts the call and drops the returned IAsyncResult, so the delegate's result can't be
        /// collected through EndInvoke.
        /// </summary>
        public void AsyncInvoke(Delegate method, params object[] args)
        {
            m_synchronizer.BeginInvoke(method, args);
        }

        #region ISynchronizeInvoke Members

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            return m_synchronizer.BeginInvoke(method, args);
        }

        public object EndInvoke(IAsyncResult result)
        {
            return m_synchronizer.EndInvoke(result);
        }

        public object Invoke(Delegate method, object[] args)
        {
            return m_synchronizer.Invoke(method, args);
        }

        /// <summary>
        /// Reports false, rather than throwing, when the wrapper was built around null.
        /// </summary>
        public bool InvokeRequired
        {
            get { return m_synchronizer != null && m_synchronizer.InvokeRequired; }
        }

        #endregion
    }
}
