/*
 * Holds the components of the timing design by name and keeps a reverse map from each design
 * CyPort to the STA port created for it. Components and their ports register mappings when added
 * or created and drop them when removed, so LookupPort follows the current set. Names passed to
 * GetComp go through the same fix-name delegate used when building from a design. A set of comp
 * def names lets UniqueCompDefName hand out names not yet taken.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    #region CyStaCompMgr

    /// <summary>
    /// CyStaCompMgr - manages STA components. The manager can be iterated to obtain all managed components.
    /// </summary>
    internal class CyStaCompMgr : IEnumerable<CyStaComp>
    {
        #region Fields

        private IDictionary<string, CyStaComp> m_comps;
        /// <summary>
        /// Reverse map from design port to STA port. A CyPort maps to one STA port only, and
        /// mapping it a second time makes Add fail.
        /// </summary>
        private IDictionary<CyPort, CyStaPort> m_portMap;

        private CyStaDesign.FixNameDelegate m_fixName;
        /// <summary>
        /// Used as a set of names already taken; the values are always null.
        /// </summary>
        private IDictionary<string, Object> m_compDefNames;

        #endregion

        #region Methods

        #region Constructor(s)

        public CyStaCompMgr()
        {
            m_comps = new Dictionary<string, CyStaComp>();
            m_portMap = new Dictionary<CyPort, CyStaPort>();
            m_compDefNames = new Dictionary<string, Object>();

            // Identity by default, so names are looked up as given.
            m_fixName = (name) => name;
        }

        /// <summary>
        /// Each component is created with this manager as owner, so its ports enter m_portMap as
        /// they are made. fixName is stored so that GetComp fixes names the same way.
        /// </summary>
        public CyStaCompMgr(DralaLix design, CyStaDesign.FixNameDelegate fixName)
            : this()
        {
            m_fixName = fixName;

            foreach (CyComp comp in design.CompMgr)
            {
                CyStaComp staComp = CyStaComp.pvt_Create(comp, this, fixName);
                m_comps.Add(staComp.Name, staComp);
            }

            foreach (CyCompDef compDef in design.CompDefMgr)
            {
                m_compDefNames.Add(compDef.Name, null);
            }
        }

        #endregion

        /// <summary>
        /// Takes ownership of an existing component, such as one made with the copy constructor,
        /// and maps its ports. A duplicate component name makes Add fail before any port is mapped.
        /// </summary>
        public void Add(CyStaComp comp)
        {
            comp.CompMgr = this;
            m_comps.Add(comp.Name, comp);
            if (comp.CompDefName != null)
            {
                m_compDefNames[comp.CompDefName] = null;
            }
            foreach (CyStaPort port in comp.Ports.Values)
            {
                AddPortMapping(port);
            }
        }

        /// <summary>
        /// CompMgr is cleared even when the component was not held here, but ports are unmapped
        /// only when it was removed.
        /// </summary>
        public void Remove(CyStaComp comp)
        {
            comp.CompMgr = null;
            if (m_comps.Remove(comp.Name))
            {
                foreach (CyStaPort port in comp.Ports.Values)
                {
                    RemovePortMapping(port);
                }
            }
        }

        internal void AddPortMapping(CyStaPort port)
        {
            if (port.MappedPort != null)
            {
                m_portMap.Add(port.MappedPort, port);
            }
        }

        internal void RemovePortMapping(CyStaPort port)
        {
            if (port.MappedPort != null)
            {
                m_portMap.Remove(port.MappedPort);
            }
        }

        public CyStaPort LookupPort(CyPort port)
        {
            if (port == null)
            {
                return null;
            }

            CyStaPort staPort;
            m_portMap.TryGetValue(port, out staPort);
            return staPort;
        }

        public CyStaComp Create(CyComp comp)
        {
            CyStaComp staComp = CyStaComp.pvt_Create(comp, this, m_fixName);
            m_comps.Add(staComp.Name, staComp);
            return staComp;
        }

        public CyStaComp Create(String name, String compDefName)
        {
            return Create(name, compDefName, null);
        }

        public CyStaComp Create(String name, String compDefName, CyLocation location)
        {
            CyStaComp staComp = CyStaComp.pvt_Create(name, compDefName, location, this);
            m_comps.Add(staComp.Name, staComp);
            return staComp;
        }

        /// <summary>
        /// The name is fixed first, so a caller may pass the raw design name: with FixBrokenName,
        /// "a b" finds "a_b".
        /// </summary>
        public CyStaComp GetComp(string name)
        {
            name = m_fixName(name);

            CyStaComp comp;
            m_comps.TryGetValue(name, out comp);
            return comp;
        }

        /// <summary>
        /// Take prefix1, prefix2 and prefix3 as already present. Doubling tests 1, 2 and 4 and
        /// stops at 4. The search between 2 and 4 tests 3, finds it taken, and ends at 4, which is
        /// free and is returned as prefix4. The last loop steps upward until the name is free, so
        /// the result is never a name already in the set.
        /// </summary>
        public string UniqueCompDefName(string prefix)
        {
            // Find the smallest possible power-of-2 index at which the comp def name is not found
            int index = 1;
            while (m_compDefNames.ContainsKey(prefix + index))
            {
                index *= 2;
            }

            // Binary search between (index / 2) and (index) for the smallest index at which the name is not present
            int high = index;
            int low = Math.Max(index / 2, 1);
            while (high > low)
            {
                int mid = (high + low) / 2;
                if (m_compDefNames.ContainsKey(prefix + mid))
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }

            index = low;

            // In case duplicate power-of-2's occur in the set, i.e. prefix16, prefix17, prefix18, increment index until the name is not found
            while (m_compDefNames.ContainsKey(prefix + index))
            {
                index++;
            }

            // Recording the name keeps later calls from returning it again.
            m_compDefNames.Add(prefix + index, null);

            return prefix + index;
        }

        #region IEnumerable Interface Members

        public IEnumerator<CyStaComp> GetEnumerator()
        {
            return m_comps.Values.GetEnumerator();
        }

        #endregion

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }

    #endregion
}
