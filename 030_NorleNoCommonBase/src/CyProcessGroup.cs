/*
 * Collects spawned processes so they can be ended together: AddProcess only stores each one, and
 * Close calls Kill on every stored process in the order they were added, without clearing the
 * list, then returns Ok.
 */
using System.Collections.Generic;

namespace NorleNo.Common.Base
{
    public class CyProcessGroup
    {
        #region Data

        private IList<CySpawner> m_procs;
        #endregion

        #region Constructors

        public CyProcessGroup()
        {
            m_procs = new List<CySpawner>();
        }

        #endregion

        #region Public functions

        public CyErr AddProcess(CySpawner p)
        {
            m_procs.Add(p);
            return CyErr.OK;
        }

        public CyErr Close()
        {
            foreach (CySpawner s in m_procs)
            {
                s.Kill();
            }
            return CyErr.Ok;
        }

        #endregion
    }
}
