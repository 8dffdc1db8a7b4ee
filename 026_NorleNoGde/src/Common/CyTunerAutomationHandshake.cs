using System;
using System.Threading;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Tuner;

namespace NorleNo.Gde.Common
{
    /// <summary>
    /// This class facilitates the handshake between it, Automation, and a forked off thread.
    /// 
    /// The general sequence goes something like:
    /// 1) The Automation script requests that we go and load a tuner
    /// 2) This allocates an instance of the class, and in essence returns an instance of 'ICyTunerLoading' - a request object for loading
    /// the tuner.  The Automation script is blocked when this completes.
    /// 3) This kicks off the asynchronous code (spawns a thread, whatever it may be) which is responsible for finally acquiring
    /// the load of the tuner.  It will call 'TunerLoadedAndReadyForAutomation' when it is completed.
    /// 4) Then the script will attempt to acquire the tuner (a call to Acquire).  Since there is a semaphore involved, the main script is
    /// blocked until it is available.
    /// 
    /// </summary>
    internal class CyTunerAutomationHandshake : MarshalByRefObject, ICyTunerLoading, IDisposable
    {
        #region ICyTunerLoading Members

        /// <summary>
        /// Returning null gives this remoted object an infinite lease, so it is not collected while
        /// the script still holds its proxy.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            return null;
        }

        public ICyTunerLoading PrepareToLoadTuner()
        {
            this.StateTransition(State.Prepared);

            return this;
        }

        public void TunerLoadedAndReadyForAutomation(CyTunerProviderBase_v2 tuner)
        {
            // The tuner is stored before the release so the waiting script finds it set. The
            // semaphore holds at most one count, so a second call before an acquire throws.
            this.StateTransition(State.ReadyForAutomation, tuner);
            m_signal.Release();
        }

        CyTunerProviderBase_v2 ICyTunerLoading.AcquireTunerForAutomation()
        {
            // Blocks with no timeout until TunerLoadedAndReadyForAutomation releases.
            m_signal.WaitOne();
            var t = m_tuner;

            // Moving to None also clears m_tuner, so the tuner is copied out first.
            StateTransition(State.None);

            return t;
        }

        #endregion

        [System.Diagnostics.Conditional("Debug")]
        private void CheckState(State expected)
        {
            lock (this.m_lock)
            {
            }
        }
        /// <summary>
        /// tuner defaults to null, so every transition except ReadyForAutomation drops the held
        /// tuner.
        /// </summary>
        private void StateTransition(State state, CyTunerProviderBase_v2 tuner = null)
        {
            lock (this.m_lock)
            {
                this.m_state = state;
                this.m_tuner = tuner;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_signal != null)
                {
                    m_signal.Dispose();
                }
                m_signal = null;
                m_tuner = null;
            }
        }

        ~CyTunerAutomationHandshake()
        {
            Dispose(false);
        }

        #region Fields

        private enum State
        {
            None,
            Prepared,
            ReadyForAutomation
        }

        /// <summary>
        /// Starts at zero, so the first acquire always waits for a release.
        /// </summary>
        private Semaphore m_signal = new Semaphore(0, 1);
        private readonly object m_lock = new object();
        
        private CyTunerProviderBase_v2 m_tuner;
        private State m_state;
        #endregion
    }
}
