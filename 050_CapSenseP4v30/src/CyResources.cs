/*
 * Holds customizable text in five string dictionaries: parameter descriptions, property
 * descriptions, help entries, and captions for flash and RAM registers. Text arrives from a CSV
 * file, a flat dictionary or the embedded RESX resources. CSV and dictionary input is a stream of
 * name/value records in which a SHEET record switches the dictionary that the records after it go
 * into. Lookups return null for missing keys, and help text falls back to parameter text. The
 * Apply methods push the text onto WinForms tooltips and onto register map items that still lack a
 * description.
 */
using CapSense_P4_v3_0.Properties;
using CapSense_P4_v3_0.RegisterMap;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.IO;
using System.Resources;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace CapSense_P4_v3_0
{
    public class CyResources
    {
        /// <summary>
        /// A record whose name equals this tag is not stored; its value names the resource type for
        /// the records that follow it.
        /// </summary>
        private const String SHEET_TAG = "SHEET";

        /// <summary>
        /// NONE is the starting type; SetResource has no case for it, so records read before any
        /// valid SHEET record are dropped.
        /// </summary>
        private enum CyEResourceType
        {
            NONE,
            PARAMETERS,
            PROPERTIES,
            HELP,
            REGFLASH,
            REGRAM
        }

        private readonly Dictionary<String, String> m_params = new Dictionary<String, String>();
        private readonly Dictionary<String, String> m_properties = new Dictionary<String, String>();
        private readonly Dictionary<String, String> m_help = new Dictionary<String, String>();
        private readonly Dictionary<String, String> m_regFlash = new Dictionary<String, String>();
        private readonly Dictionary<String, String> m_regRam = new Dictionary<String, String>();

        /// <summary>
        /// Set by each Load method after it finishes; a load that throws part way leaves it
        /// unchanged.
        /// </summary>
        public Boolean Loaded { get; private set; }

        private void LoadRecord(IList<String> record, ref CyEResourceType type)
        {
            // Records with fewer than two fields or an empty name are skipped without changing the
            // current type.
            if (record.Count < 2) { return; }

            String name = record[0];
            String desc = record[1];

            if (String.IsNullOrEmpty(name)) { return; }

            if (name == SHEET_TAG)
            {
                CyEResourceType newType;
                // Enum.TryParse here is case-sensitive, so "HELP" switches to HELP, but "Help" or
                // an unknown name keeps the previous type, and the records after it keep going to
                // the previous dictionary.
                if (Enum.TryParse<CyEResourceType>(desc, out newType))
                {
                    type = newType;
                }

                return;
            }

            SetResource(type, name, desc);
        }

        /// <summary>
        /// Loads customizable resources from the specified CSV file.
        /// </summary>
        /// <param name="csvFilePath">The file path.</param>
        public void LoadFromCsvFile(String csvFilePath)
        {
            CyEResourceType currType = CyEResourceType.NONE;

            // FileShare.ReadWrite lets the file be read while another process has it open for
            // writing.
            using (FileStream fs = new FileStream(csvFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // ASCII decoding turns any non-ASCII byte into '?', so descriptions in the CSV
                // survive unchanged only if they are plain ASCII.
                using (StreamReader sr = new StreamReader(fs, Encoding.ASCII))
                {
                    while (true)
                    {
                        IList<String> record = CyCsvFile.GetNextRecord(sr);
                        // A null record marks the end of input.
                        if (record == null) { break; }
                        LoadRecord(record, ref currType);
                    }
                }
            }

            Loaded = true;
        }

        /// <summary>
        /// Each pair becomes a two-field record, so a "SHEET" key switches type as it does in a
        /// CSV; because keys are unique, at most one switch happens, and pairs enumerated before it
        /// are dropped under NONE.
        /// </summary>
        public void LoadFromDictionary(IDictionary<String, String> dictionary)
        {
            CyEResourceType currType = CyEResourceType.NONE;

            foreach (KeyValuePair<String, String> pair in dictionary)
            {
                List<String> record = new List<String>();
                record.Add(pair.Key);
                record.Add(pair.Value);
                LoadRecord(record, ref currType);
            }
            Loaded = true;
        }

        private void LoadResx(ResourceManager mgr, CyEResourceType type)
        {
            // Resources come from the current UI culture, loaded if needed and falling back to
            // parent cultures; each value is stored through ToString.
            ResourceSet rs = mgr.GetResourceSet(CultureInfo.CurrentUICulture, true, true);

            foreach (DictionaryEntry kvp in rs)
            {
                SetResource(type, kvp.Key.ToString(), kvp.Value.ToString());
            }
        }

        /// <summary>
        /// Loads customizable resources from embedded resource files (RESX).
        /// </summary>
        public void LoadFromResx()
        {
            // No RESX source feeds PARAMETERS, so parameter descriptions exist only after a CSV or
            // dictionary load.
            LoadResx(HelpGen.ResourceManager, CyEResourceType.HELP);
            LoadResx(PropertyGen.ResourceManager, CyEResourceType.PROPERTIES);
            LoadResx(RegFlashGen.ResourceManager, CyEResourceType.REGFLASH);
            LoadResx(RegRamGen.ResourceManager, CyEResourceType.REGRAM);
            Loaded = true;
        }

        /// <summary>
        /// Inserts the key-value pair of a resource item into the dictionary
        /// that belongs to the given resource type.
        /// </summary>
        private void SetResource(CyEResourceType type, String key, String value)
        {
            // Type NONE matches no case, which is how records outside any sheet are discarded.
            switch (type)
            {
                case CyEResourceType.PARAMETERS: m_params.Set(key, value); return;
                case CyEResourceType.PROPERTIES: m_properties.Set(key, value); return;
                case CyEResourceType.HELP: m_help.Set(key, value); return;
                case CyEResourceType.REGFLASH: m_regFlash.Set(key, value); return;
                case CyEResourceType.REGRAM: m_regRam.Set(key, value); return;
            }
        }

        #region Parameters

        public IEnumerable<String> GetParamNames()
        {
            return m_params.Keys;
        }

        public String GetParamDescription(String paramName)
        {
            if (!m_params.ContainsKey(paramName)) { return null; }
            return m_params[paramName];
        }

        #endregion


        #region Control Help

        /// <summary>
        /// A non-empty help entry wins; a missing or empty one falls back to the parameter
        /// description, which may itself be null.
        /// </summary>
        public String GetHelpResource(String tag)
        {
            if (m_help.ContainsKey(tag))
            {
                String help = m_help[tag];
                if (!String.IsNullOrEmpty(help)) { return m_help[tag]; }
            }

            return GetParamDescription(tag);
        }

        public void ApplyToControl(Control control, ToolTip toolTip)
        {
            // The control's Tag string is the lookup key; a non-string Tag is ignored.
            String help = control.Tag as String;

            if (help != null)
            {
                help = GetHelpResource(help);
                // An empty lookup leaves any existing tooltip in place.
                if (!String.IsNullOrEmpty(help)) { toolTip.SetToolTip(control, help); }
            }
        }

        public void ApplyToToolStripItem(ToolStripItem toolStripItem)
        {
            String help = toolStripItem.Tag as String;

            if (help != null)
            {
                help = GetHelpResource(help);
                if (!String.IsNullOrEmpty(help)) { toolStripItem.ToolTipText = help; }
            }
        }

        #endregion

        #region Properties

        public String GetPropertyDescription(CyEPropertyId propId)
        {
            // The key is the enum member name, e.g. CyEPropertyId.None looks up "None".
            String key = propId.ToString();
            if (!m_properties.ContainsKey(key)) { return null; }
            return m_properties[key];
        }

        #endregion

        #region Help Dictionary

        public IEnumerable<String> GetHelpItemNames()
        {
            return m_help.Keys;
        }

        public String GetHelpItem(String key)
        {
            if (!m_help.ContainsKey(key)) { return null; }
            return m_help[key];
        }

        #endregion

        #region RegFlash Caption

        public IEnumerable<String> GetRegFlashItemNames()
        {
            return m_regFlash.Keys;
        }

        public String GetRegFlashItemDescription(String regName)
        {
            if (m_regFlash.ContainsKey(regName)) { return m_regFlash[regName]; }
            return null;
        }

        #endregion

        #region RegRam Caption

        public IEnumerable<String> GetRegRamItemNames()
        {
            return m_regRam.Keys;
        }

        public String GetRegRamItemDescription(String regName)
        {
            if (m_regRam.ContainsKey(regName)) { return m_regRam[regName]; }
            return null;
        }

        #endregion

        #region Register Map

        public void ApplyToRegFlash(CyRegFlash regFlash)
        {
            ApplyToRegGroup(m_regFlash, regFlash);
        }

        public void ApplyToRegRam(CyRegRam regRam)
        {
            ApplyToRegGroup(m_regRam, regRam);
        }

        /// <summary>
        /// Applies RAM captions to any register group, not only to a whole CyRegRam.
        /// </summary>
        public void ApplyToRamGegGroup(CyRegGroup regGroup)
        {
            ApplyToRegGroup(m_regRam, regGroup);
        }

        private static void ApplyToRegGroup(IDictionary<String, String> resDict, CyRegGroup regGroup)
        {
            foreach (var reg in regGroup)
            {
                ApplyToRegItem(resDict, reg);
            }
        }

        private static void ApplyToRegItem(IDictionary<String, String> resDict, CyRegItem reg)
        {
            String name = reg.GenericName;

            // Only items with a generic name and no description yet are filled, so a description
            // already set is never overwritten, and an empty resource string leaves it null.
            if (name != null && reg.Description == null && resDict.ContainsKey(name))
            {
                String desc = resDict[name];
                if (!String.IsNullOrEmpty(desc)) { reg.Description = desc; }
            }

            // Registers pass the same dictionary to their bit fields, and nested groups recurse,
            // so the whole tree shares one caption table.
            if (reg is CyRegister)
            {
                CyRegister r = reg as CyRegister;

                if (r.BitFieldList != null)
                {
                    foreach (var bf in r.BitFieldList)
                    {
                        ApplyToRegBitField(resDict, bf);
                    }
                }
            }
            else if (reg is CyRegGroup)
            {
                CyRegGroup g = reg as CyRegGroup;

                foreach (var bf in g)
                {
                    ApplyToRegItem(resDict, bf);
                }
            }
        }

        private static void ApplyToRegBitField(IDictionary<String, String> resDict, CyRegBitField bf)
        {
            // Bit fields are matched on Name, whereas registers and groups are matched on
            // GenericName.
            String name = bf.Name;

            if (name != null && bf.Description == null && resDict.ContainsKey(name))
            {
                String desc = resDict[name];
                if (!String.IsNullOrEmpty(desc)) { bf.Description = desc; }
            }
        }

        #endregion
    }
}
