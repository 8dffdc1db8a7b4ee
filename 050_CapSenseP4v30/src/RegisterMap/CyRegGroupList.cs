/*
 * Base for register groups that are fixed arrays of child groups. A subclass's Collect fills
 * m_regGroups and appends each child. This class then offers indexing, a count and enumeration
 * over those children, and passes SetValues and GetValues on to them when asked to recurse.
 */
using System.Collections;
using System.Collections.Generic;

namespace CapSense_P4_v3_0.RegisterMap
{
    public abstract class CyRegGroupList<T> : CyRegGroup, IEnumerable<T>
            where T : CyRegGroup
    {
        /// <summary>
        /// The subclass's Collect sets this array. Until then it is null, so Count, the indexer and
        /// enumeration would throw.
        /// </summary>
        protected T[] m_regGroups;

        protected CyRegGroupList(CyParameters parameters)
            : base(parameters)
        {
        }

        public T this[int index]
        {
            get { return m_regGroups[index]; }
        }

        public int Count
        {
            get { return m_regGroups.Length; }
        }

        /// <summary>
        /// With recursive false, nothing is set here. With true, each child's parameterless
        /// SetValues is called in array order.
        /// </summary>
        protected override void SetValues(bool recursive)
        {
            if (recursive)
            {
                foreach (T regGroup in m_regGroups)
                {
                    regGroup.SetValues();
                }
            }
        }

        protected override void GetValues(bool recursive)
        {
            if (recursive)
            {
                foreach (T regGroup in m_regGroups)
                {
                    regGroup.GetValues();
                }
            }
        }

        #region IEnumerable<T> Members

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            // Explicit implementation, so foreach over a list (as in
            // CyRegFlashElectrodeList.GenerateRegInit) yields T directly from the backing array.
            return ((IEnumerable<T>)m_regGroups).GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_regGroups.GetEnumerator();
        }

        #endregion

    }
}
