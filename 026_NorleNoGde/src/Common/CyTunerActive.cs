/*
 * Tracks a set of active tuners in an object that can be used across a remoting boundary. The set
 * is created on the first add, so before that the count is zero and removals do nothing.
 */
using System;
using System.Collections.Generic;
using NorleNo.Extensions.Tuner;

namespace NorleNo.Gde.Common
{
    public class CyTunerActive : MarshalByRefObject
    {

        public void AddTuner(CyTunerProviderBase_v2 tuner)
        {
            if (null == m_activeTuners)
            {
               m_activeTuners = new HashSet<CyTunerProviderBase_v2>();
            }

            // Adding a tuner that is already in the set leaves the count unchanged.
            m_activeTuners.Add(tuner);
        }
        public void RemoveTuner(CyTunerProviderBase_v2 tuner)
        {
            if (null != m_activeTuners)
            {
                m_activeTuners.Remove(tuner);
            }
        }
        public int ActiveTunerCount
        {
            get
            {
                if (null == m_activeTuners)
                {
                    return 0;
                }

                return m_activeTuners.Count;
            }
        }

        /// <summary>
        /// Returning null gives the remoted object an unlimited lease.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            return null;
        }

        private HashSet<CyTunerProviderBase_v2> m_activeTuners = null;
        
    }
}
