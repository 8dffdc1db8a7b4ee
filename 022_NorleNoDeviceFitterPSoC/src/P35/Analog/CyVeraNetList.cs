/*
 * List of nets that can also be enumerated as their routes. It can be sorted by route cost and
 * printed as one group.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    [CLSCompliant(false)]
    internal class CyVeraNetList : List<CyVeraNet>, ICyCacheable<CyVeraNetList>, IEnumerable<CyVeraRoute>
    {
        private const int INIT_SIZE = 7;

        public CyVeraNetList()
            : base(INIT_SIZE)
        {}

        public CyVeraNetList(int size)
            : base(size)
        {}

        #region ICyCacheable Members

        public void RecycleClean(CyVeraCache cache)
        {
            Clear();
        }

        CyVeraNetList m_next = null;
        public CyVeraNetList RecycleNext 
        {
            get { return m_next; }
            set { m_next = value; }
        }
        #endregion

        public List<CyVeraNet> Items { get { return this; } }

        /// <summary>
        /// Returns the list itself through its IEnumerable&lt;CyVeraRoute&gt; view, which yields
        /// each net's Route lazily.
        /// </summary>
        public IEnumerable<CyVeraRoute> Routes { get { return this; } }

        IEnumerator<CyVeraRoute> IEnumerable<CyVeraRoute>.GetEnumerator()
        {
            foreach (CyVeraNet net in this)
            {
                yield return net.Route;
            }
        }

        /// <summary>
        /// Append writes the braces literally. Example: two nets with legs a and b give "{{  a || b
        /// }}", and an empty list gives "{{  }}".
        /// </summary>
        public string GetLegsAsGroup()
        {
            StringBuilder buffer = new StringBuilder();
            string join = " ";
            buffer.Append("{{ ");

            foreach (CyVeraNet net in this)
            {
                buffer.AppendFormat("{0}{1}", join, net.Route.GetLegsAsGroup());
                join = " || ";
            }
            buffer.Append(" }}");

            return buffer.ToString();
        }

        /// <summary>
        /// The comparison is reversed, so the costliest route comes first.
        /// </summary>
        static private int ReverseCompareRouteCost(CyVeraNet net1, CyVeraNet net2)
        {
            if (net1.Route.Cost > net2.Route.Cost) return -1;
            if (net1.Route.Cost < net2.Route.Cost) return 1;
            return 0;
        }

        /// <summary>
        /// Costs are recomputed for the given phase before sorting. Nets with equal cost may swap
        /// places because List.Sort is not stable.
        /// </summary>
        public void SortByRouteCost(CyVeraPhase phase)
        {
            foreach (CyVeraRoute route in Routes)
            {
                route.CalculateCost(phase);
            }
            Sort(ReverseCompareRouteCost);
        }
    }
}
