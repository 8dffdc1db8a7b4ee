/*
 * Keeps resource requests in a list in insertion order, with helpers that create optional,
 * required or user requests from a type name. Adding arbitrary items, clearing and removing are
 * reachable only through the ICollection interface, because those members are implemented
 * explicitly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorleNo.Extensions.Gde
{
    public class CyResourceRequestSet : ICollection<CyResourceRequest>
    {
        /// <summary>
        /// Duplicates are not checked, so the same type can be requested several times.
        /// </summary>
        public void AddOptionalRequest(string resourceType)
        {
            m_resources.Add(new CyResourceRequest(resourceType, false, false));
        }

        public void AddRequiredRequest(string resourceType)
        {
            m_resources.Add(new CyResourceRequest(resourceType, true, false));
        }

        public void AddUserRequest(string resourceType)
        {
            m_resources.Add(new CyResourceRequest(resourceType, false, true));
        }

        /// <summary>
        /// Read-only; an index outside 0 to Count-1 throws ArgumentOutOfRangeException.
        /// </summary>
        public CyResourceRequest this [int idx]
        {
            get { return m_resources[idx]; }
        }

        public IEnumerator<CyResourceRequest> GetEnumerator()
        {
            return m_resources.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_resources.GetEnumerator();
        }

        void ICollection<CyResourceRequest>.Add(CyResourceRequest item)
        {
            m_resources.Add(item);
        }

        void ICollection<CyResourceRequest>.Clear()
        {
            m_resources.Clear();
        }

        /// <summary>
        /// CyResourceRequest does not override Equals, so Contains and Remove match only the same
        /// instance.
        /// </summary>
        bool ICollection<CyResourceRequest>.Contains(CyResourceRequest item)
        {
            return m_resources.Contains(item);
        }

        void ICollection<CyResourceRequest>.CopyTo(CyResourceRequest[] array, int arrayIndex)
        {
            m_resources.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return m_resources.Count; }
        }

        bool ICollection<CyResourceRequest>.IsReadOnly
        {
            get { return false; }
        }

        bool ICollection<CyResourceRequest>.Remove(CyResourceRequest item)
        {
            return m_resources.Remove(item);
        }

        private List<CyResourceRequest> m_resources = new List<CyResourceRequest>();
    }
}
