/*
 * Builds and holds timing-side component definitions, each a name, a set of single-bit port
 * definitions, and free-form attributes. CyStaCompDefMgr converts device comp defs by keeping only
 * digital and clock ports and splitting each wide port into one port def per bit, named base_0,
 * base_1 and so on, all typed std_ulogic. A bit count comes from the fixed width, else from the
 * width delegate given at construction, else from the macrocell rule, and otherwise is one.
 * Definitions are keyed by name, and RenameCompDef keeps the key and the Name property in step.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    #region CyStaCompDef

    /// <summary>
    /// CyStaCompDef - a component definition.
    /// </summary>
    internal class CyStaCompDef
    {
        #region Fields

        /// <summary>
        /// Keyed by port def name, so names are unique within one definition.
        /// </summary>
        private IDictionary<string, CyStaPortDef> m_portDefs;

        #endregion

        #region Properties

        public string Name { get; internal set; }
        public IEnumerable<CyStaPortDef> PortDefs { get { return m_portDefs.Values; } }

        public int NumPortDefs { get { return m_portDefs.Count; } }

        public IDictionary<string, string> Attributes { get; private set; }

        #endregion

        #region Methods

        #region Constructor(s)

        public CyStaCompDef(string name)
        {
            Name = name;
            m_portDefs = new Dictionary<string, CyStaPortDef>();
            Attributes = new Dictionary<string, string>();
        }

        #endregion

        /// <summary>
        /// A name already present makes Add fail, so a definition cannot hold two port defs with
        /// the same name.
        /// </summary>
        public CyStaPortDef AddPortDef(string name, CyDirection dir, string type)
        {
            CyStaPortDef portDef = new CyStaPortDef(name, dir, type);
            m_portDefs.Add(name, portDef);

            return portDef;
        }

        /// <summary>
        /// Returns null for an unknown name.
        /// </summary>
        public CyStaPortDef GetPortDef(string name)
        {
            CyStaPortDef pd = null;
            m_portDefs.TryGetValue(name, out pd);
            return pd;
        }

        public void RemovePortDef(string name)
        {
            m_portDefs.Remove(name);
        }

        #endregion
    }

    #endregion

    #region CyStaCompDefMgr

    /// <summary>
    /// CyStaCompDefMgr - manages STA component definitions.
    /// </summary>
    internal class CyStaCompDefMgr
    {
        #region Fields

        /// <summary>
        /// Keyed by comp def name, which RenameCompDef keeps equal to the definition's Name.
        /// </summary>
        private IDictionary<string, CyStaCompDef> m_compDefs;

        #endregion

        #region Properties

        public IEnumerable<CyStaCompDef> CompDefs { get { return m_compDefs.Values; } }

        #endregion

        #region Methods

        #region Constructor(s)

        public CyStaCompDefMgr()
        {
            m_compDefs = new Dictionary<string, CyStaCompDef>();
        }

        /// <summary>
        /// Converts each comp def using chipParams, which only switches on the macrocell width
        /// rule; no width delegate is set.
        /// </summary>
        public CyStaCompDefMgr(IEnumerable<CyCompDef> compDefs, CyPkChipParams chipParams)
            : this()
        {
            foreach (CyCompDef compDef in compDefs)
            {
                AddCompDef(compDef, chipParams);
            }
        }

        /// <summary>The width of a wide port that is not of fixed width, when the design gives one.</summary>
        private readonly Func<CyCompDef, CyPortDef, int> m_portDefWidth;

        public CyStaCompDefMgr(Func<CyCompDef, CyPortDef, int> portDefWidth)
            : this()
        {
            m_portDefWidth = portDefWidth;
        }

        /// <summary>
        /// Chip parameters are passed as null here, so the macrocell rule never applies and
        /// non-fixed wide ports take the delegate's width.
        /// </summary>
        public CyStaCompDefMgr(IEnumerable<CyCompDef> compDefs, Func<CyCompDef, CyPortDef, int> portDefWidth)
            : this(portDefWidth)
        {
            foreach (CyCompDef compDef in compDefs)
            {
                AddCompDef(compDef, null);
            }
        }

        #endregion

        public CyStaCompDef AddCompDef(string name)
        {
            CyStaCompDef compDef = new CyStaCompDef(name);
            m_compDefs.Add(name, compDef);
            return compDef;
        }

        /// <summary>
        /// A definition already present under the same name makes the final Add fail after all port
        /// defs have been built.
        /// </summary>
        public CyStaCompDef AddCompDef(CyCompDef compDef, CyPkChipParams chipParams)
        {
            string[] specialCells = new string[] { "amuxcell" };
            CyStaCompDef staCompDef = new CyStaCompDef(compDef.Name);

            foreach (CyPortDef portDef in compDef.PortDefs)
            {
                if (portDef.IsDigital || portDef.IsClockPort)
                {
                    if (portDef.IsWide)
                    {
                        int width = 1;
                        if (portDef.IsFixedWidth)
                        {
                            width = portDef.FixedWidth;
                        }
                        else if (m_portDefWidth != null)
                        {
                            width = m_portDefWidth(compDef, portDef);
                        }
                        else if (compDef.Name == "macrocell" && chipParams != null)
                        {
                            CyPkCompDefMacroCell macroCell = compDef as CyPkCompDefMacroCell;
                            // For a macrocell, the AP, AR and Clk port defs keep one bit and every
                            // other non-fixed wide port gets 12. If the comp def is not a
                            // CyPkCompDefMacroCell, all of its non-fixed wide ports get 12.
                            if (macroCell == null ||
                                (portDef != macroCell.AP && portDef != macroCell.AR && portDef != macroCell.Clk))
                            {
                                width = 12;
                            }
                        }
                        else if (Array.IndexOf(specialCells, compDef.Name) == -1)
                        {
                            width = 1;
                        }

                        // A fixed width of 4 on port "data" gives data_0, data_1, data_2 and
                        // data_3. A wide port left at width 1 still gets the suffixed name data_0,
                        // matching the keys GetPort(baseName, offset) builds.
                        for (int i = 0; i < width; i++)
                        {
                            staCompDef.AddPortDef(portDef.Name + "_" + i, portDef.Direction, "std_ulogic");
                        }
                    }
                    else
                    {
                        // Narrow ports keep their name without a suffix.
                        staCompDef.AddPortDef(portDef.Name, portDef.Direction, "std_ulogic");
                    }
                }
            }

            m_compDefs.Add(compDef.Name, staCompDef);
            return staCompDef;
        }

        public void RemoveCompDef(string name)
        {
            m_compDefs.Remove(name);
        }

        /// <summary>The comp def of the old name, under the new one (nothing when there is none).</summary>
        public void RenameCompDef(string oldName, string newName)
        {
            CyStaCompDef compDef;
            // Does nothing when the names are equal or the old name is unknown. A definition
            // already under newName is replaced, because the indexer overwrites.
            if (oldName != newName && m_compDefs.TryGetValue(oldName, out compDef))
            {
                m_compDefs.Remove(oldName);
                compDef.Name = newName;
                m_compDefs[newName] = compDef;
            }
        }

        /// <summary>
        /// Returns null for an unknown name.
        /// </summary>
        public CyStaCompDef GetCompDef(string name)
        {
            CyStaCompDef compDef;
            m_compDefs.TryGetValue(name, out compDef);
            return compDef;
        }

        #endregion
    }

    #endregion
}
