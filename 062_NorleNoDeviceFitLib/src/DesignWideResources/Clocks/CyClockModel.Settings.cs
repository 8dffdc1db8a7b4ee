// Written from its callers (parts 022 and 033: the families' clock models): what the fitter and the API generator
// ask a clock model beyond its clocks, and the clocks' settings as the design-wide resources file keeps them (one
// section a kind of clock, in it one entry of settings a clock ID). Only the members the callers use.
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    public abstract partial class CyClockModel<T>
    {
        /// <summary>The clock domain of the clock; none by default.</summary>
        public virtual CyClockDomains GetClockDomain(string clkID)
        {
            return CyClockDomains.None;
        }

        /// <summary>Whether the clock drives its loads directly (no divider); not by default.</summary>
        public virtual bool GetClockIsDirectConnect(string clkID)
        {
            return false;
        }

        /// <summary>Whether the clock is synchronised to the master clock; not by default.</summary>
        public virtual bool GetClockSyncWithMasterClk(string clkID)
        {
            return false;
        }

        /// <summary>The dividers of the domain the design's clocks take; none by default.</summary>
        public virtual int GetCurrentDividerCountByDomain(CyClockDomains domain)
        {
            return 0;
        }

        /// <summary>The dividers the device has in the domain; none by default.</summary>
        public virtual int GetMaxDividersByDomain(CyClockDomains domain)
        {
            return 0;
        }

        /// <summary>Whether the name is kept for a clock of the device (the user may not give it); none by default.</summary>
        public virtual bool IsPreservedClockName(string clkname)
        {
            return false;
        }

        /// <summary>The clocks the user configures: all but the defaults the model makes for fixed functions.</summary>
        public IEnumerable<string> ConfigurableClockIDs
        {
            get
            {
                return m_clocks.Values.Where(clk => clk.Scope != CyClockScope.EACDefault && clk.Scope != CyClockScope.FixedFunctionDefault)
                    .Select(clk => clk.Id).ToList();
            }
        }

        /// <summary>The stored settings of the clock in the section; null when the file has none.</summary>
        public static CyDictionary<string, CyResourceEntry> GetSystemClkConfigDict(string clkID, string section, CyDWRDataEdit edit)
        {
            CyResourceEntry entry;
            if (edit.GoTo(section).IsOk && edit.GetValue(clkID, out entry).IsOk && entry.IsType<CyDictionary<string, CyResourceEntry>>())
            {
                return entry.GetValueAs<CyDictionary<string, CyResourceEntry>>();
            }
            return null;
        }

        /// <summary>
        /// Moves the section's settings of the instance (its GUID path, or a path below it) to the instance's new GUID
        /// path; whether any moved.
        /// </summary>
        public static bool _updateInstGuidKey(string oldInstGuidPath, string newInstGuidPath, CyDWRDataEdit edit, string section)
        {
            if (oldInstGuidPath == newInstGuidPath || !edit.GoTo(section).IsOk)
            {
                return false;
            }
            bool modified = false;
            foreach (string key in edit.Keys.ToList())
            {
                if (key == oldInstGuidPath || key.StartsWith(oldInstGuidPath + "/", System.StringComparison.Ordinal))
                {
                    CyResourceEntry entry;
                    edit.GetValue(key, out entry);
                    edit.Remove(key);
                    edit.SetValue(newInstGuidPath + key.Substring(oldInstGuidPath.Length), entry);
                    modified = true;
                }
            }
            return modified;
        }
    }
}

namespace NorleNo.Device.FitLib.DesignWideResources
{
    /// <summary>
    /// Reads and edits a model's stored settings, whose entries may hold sections of entries: <see cref="GoTo"/> moves to
    /// a section (a path of section names from the top, "/" between them), the other members work in it.
    /// </summary>
    public class CyDWRDataEdit
    {
        private CyDictionary<string, CyResourceEntry> m_current;

        public CyDWRDataEdit(CyDictionary<string, CyResourceEntry> data)
        {
            Data = data ?? new CyDictionary<string, CyResourceEntry>();
            m_current = Data;
        }

        /// <summary>The settings as a whole (the top section).</summary>
        public CyDictionary<string, CyResourceEntry> Data { get; private set; }

        /// <summary>Moves to the section of the path; an error (and no move) when the settings lack it.</summary>
        public CyErr GoTo(string path)
        {
            CyDictionary<string, CyResourceEntry> section = Data;
            foreach (string name in path.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                CyResourceEntry entry;
                if (!section.TryGetValue(name, out entry) || !entry.IsType<CyDictionary<string, CyResourceEntry>>())
                {
                    return new CyErr(string.Format("The settings have no section '{0}'.", path));
                }
                section = entry.GetValueAs<CyDictionary<string, CyResourceEntry>>();
            }
            m_current = section;
            return CyErr.Ok;
        }

        public IEnumerable<string> Keys
        {
            get { return m_current.Keys; }
        }

        public bool ContainsKey(string key)
        {
            return m_current.ContainsKey(key);
        }

        /// <summary>The entry of the key in the current section; an error when it has none.</summary>
        public CyErr GetValue(string key, out CyResourceEntry entry)
        {
            return m_current.TryGetValue(key, out entry) ? CyErr.Ok : new CyErr(string.Format("The settings have no entry '{0}'.", key));
        }

        public void SetValue(string key, CyResourceEntry entry)
        {
            m_current[key] = entry;
        }

        public bool Remove(string key)
        {
            return m_current.Remove(key);
        }
    }
}
