/*
 * Register group whose children are all of one group type. They are also kept in a typed array, so
 * callers can index, count and enumerate them as T. Subclass Collect fills m_regGroups and Appends
 * the same objects for layout.
 */
using System.Collections;
using System.Collections.Generic;

namespace CapSense.RegisterMap
{
    public abstract class CyRegGroupList<T> : CyRegGroup, IEnumerable<T> where T : CyRegGroup
    {
        protected T[] m_regGroups;

        protected CyRegGroupList(CyParameters parameters) : base(parameters)
        {
        }

        public T this[int index]
        {
            // No range check here; a bad index throws from the array.
            get { return m_regGroups[index]; }
        }

        public int Count
        {
            get { return m_regGroups.Length; }
        }

        protected override void SetValues(bool recursive)
        {
            if (recursive)
            {
                // Non-recursive calls do nothing. Recursive calls run each child's public
                // SetValues, which recurses further.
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

        /// <summary>
        /// Hides the base enumerator, so foreach over a typed list yields T rather than CyRegItem.
        /// </summary>
        public new IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>) m_regGroups).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_regGroups.GetEnumerator();
        }
    }
}
