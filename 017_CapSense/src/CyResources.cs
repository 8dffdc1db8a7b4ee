#region Namespaces

using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using CapSense.RegisterMap;
using NorleNo.Extensions.Common;

#endregion


namespace CapSense
{
    /// <summary>
    /// The class is used to obtain the tags and work with them
    /// or fast access.
    /// </summary>
    public class CyResources
    {
        #region Members
        
        /// <summary>
        /// A row whose first column equals this is a section row: its second column names the
        /// CyEResourceType that the following rows are stored under.
        /// </summary>
        private const string SHEET_TAG = "SHEET";

        private readonly Dictionary<string, string> m_params = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_properties = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_gestures = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_help = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_regFlash = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_regRam = new Dictionary<string, string>();

        /// <summary>
        /// The resourse file types
        /// </summary>
        private enum CyEResourceType { NONE, PARAMETERS, PROPERTIES, GESTURES, HELP, REGFLASH, REGRAM }

        #endregion

        #region Properties

        /// <summary>
        /// Is the recource database loaded
        /// </summary>
        public bool Loaded { get; private set; }

        #endregion

        #region Internal Functions
        /// <summary>
        /// Loads a record from the csv file
        /// </summary>
        /// <param name="record">The csv record</param>
        /// <param name="useAlt">Whether to use
        /// alternatives from the 4th column</param>
        /// <param name="type">The current resource type</param>
        private void LoadRecord(IList<string> record, bool useAlt, ref CyEResourceType type)
        {
            // Use alternatives from the 4th column
            if (useAlt && record.Count > 3 && !string.IsNullOrEmpty(record[3]) && record[0] != SHEET_TAG)
                record[1] = record[3];

            // Load the record
            LoadRecord(record, ref type);
        }

        /// <summary>
        /// Loads a record from the csv file
        /// </summary>
        /// <param name="record">The csv record</param>
        /// <param name="type">The current resource type</param>
        private void LoadRecord(IList<string> record, ref CyEResourceType type)
        {
            // Rows with fewer than two columns, or with an empty first column, are skipped without
            // changing the current section.
            if (record.Count < 2)
                return;
            string name = record[0];
            string value = record[1];

            if (string.IsNullOrEmpty(name))
                return;

            // Sheet tag specifies the current resource type
            if (name == SHEET_TAG)
            {
                CyEResourceType newType;
                // Enum.TryParse is case-sensitive here and also accepts numeric text, so "HELP" or
                // "4" switches to HELP while "help" does not. Numbers outside 0 to 6 also parse
                // and then match no case, so the rows after them are dropped. Text that does not
                // parse leaves the previous section in force.
                if (Enum.TryParse(value, out newType))
                    type = newType;
            }
            // Assign the tag resources
            else
                SetResource(type, name, value);
        }

        /// <summary>
        /// Loads the resource database from the resource stream
        /// </summary>
        /// <param name="stream">The source resource stream</param>
        /// <param name="useAlt">Use the alternatives from the 4th column
        /// if an item is not specified for the current product</param>
        private void LoadCsvFromStream(Stream stream, bool useAlt)
        {
            // Rows before the first SHEET row fall under NONE and are dropped, because SetResource
            // has no case for NONE.
            CyEResourceType type = CyEResourceType.NONE;
            // The ASCII decoder turns every byte above 127 into '?', so descriptions in the file
            // must be plain ASCII.
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            {
                IList<string> record;
                // With useAlt, a non-empty fourth column overwrites the second column in the
                // record before it is stored. SHEET rows keep their second column, so switching
                // sections is unaffected.
                while ((record = CyCsvFile.GetNextRecord(reader)) != null)
                    LoadRecord(record, useAlt, ref type);
            }

            // Set even when the stream held no usable rows. If reading throws, this is skipped,
            // but rows stored before the failure stay in the dictionaries.
            Loaded = true;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Loads the resource database from the specified csv file
        /// </summary>
        /// <param name="csvFilePath">The csv file path</param>
        /// <param name="useAlt">Use alternatives from the 4th column if the tag is not specified
        /// for the current product. If false, then the 3rd column is taken.</param>
        /// <returns></returns>
        public bool LoadCsvFromFile(string csvFilePath, bool useAlt)
        {
            // Any exception, whether from opening or from parsing, is reported only as false.
            try
            {
                // FileShare.ReadWrite lets the file be opened while another program holds it open
                // for writing.
                using (var fs = new FileStream(csvFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    LoadCsvFromStream(fs, useAlt);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the resource database from the dictionary of strings
        /// </summary>
        /// <param name="dictionary">The resource dictionary</param>
        public void LoadFromDictionary(IDictionary<string, string> dictionary)
        {
            CyEResourceType type = CyEResourceType.NONE;
            // A dictionary can hold the SHEET key only once, so the section changes at most once.
            // Entries enumerated before it fall under NONE and are dropped.
            foreach (var pair in dictionary)
                LoadRecord(new List<string> { pair.Key, pair.Value }, ref type);

            Loaded = true;
        }
        

        /// <summary>
        /// Sets the resource for the specified type and key
        /// </summary>
        /// <param name="type">The resource type</param>
        /// <param name="key">The resource key</param>
        /// <param name="value">The resource value</param>
        private void SetResource(CyEResourceType type, string key, string value)
        {
            // NONE and any number outside the named values have no case, so such rows are ignored.
            switch (type)
            {
                    
                case CyEResourceType.PARAMETERS:
                    m_params.Set(key, value);
                    return;
                
                case CyEResourceType.PROPERTIES:
                    m_properties.Set(key, value);
                    return;
                
                case CyEResourceType.GESTURES:
                    m_gestures.Set(key, value);
                    return;
                
                case CyEResourceType.HELP:
                    m_help.Set(key, value);
                    return;

                case CyEResourceType.REGFLASH:
                    m_regFlash.Set(key, value);
                    return;
                
                case CyEResourceType.REGRAM:
                    m_regRam.Set(key, value);
                    return;
            }
        }

        /// <summary>
        /// Gets all the param names
        /// </summary>
        /// <returns>The param name collection</returns>
        public IEnumerable<string> GetParamNames()
        {
            // The keys view is live. It reflects later loads, and enumerating it while a load
            // changes the dictionary throws InvalidOperationException.
            return m_params.Keys;
        }

        /// <summary>
        /// Gets the description of the parameter
        /// </summary>
        /// <param name="paramName">The parameter name</param>
        /// <returns>The parameter description (can be null)</returns>
        public string GetParamDescription(string paramName)
        {
            return m_params.ContainsKey(paramName) ? m_params[paramName] : null;
        }

        /// <summary>
        /// Gets the resoure by its tag
        /// </summary>
        /// <param name="tag">The tag</param>
        /// <returns>The resource value or null</returns>
        public string GetHelpResource(string tag)
        {
            // An empty help text counts as missing, so the parameter description is used instead.
            // That description may itself be null or empty.
            if (m_help.ContainsKey(tag) && !string.IsNullOrEmpty(m_help[tag]))
                return m_help[tag];

            // Try to get resource from the Params
            return GetParamDescription(tag);
        }

        /// <summary>
        /// Aplies help string to the control if it has the appropriate
        /// help tag.
        /// </summary>
        /// <param name="control">The control</param>
        /// <param name="toolTip">The tool tip object</param>
        public void ApplyToControl(Control control, ToolTip toolTip)
        {
            // Only string tags are looked up. Non-string tags, and tags that find no text, leave
            // any existing tool tip unchanged.
            string tag = control.Tag as string;
            if (tag != null)
            {
                string helpString = GetHelpResource(tag);
                if (!string.IsNullOrEmpty(helpString))
                    toolTip.SetToolTip(control, helpString);
            }
        }

        /// <summary>
        /// Aplies help string to the tool strip item if it has the appropriate
        /// help tag.
        /// </summary>
        /// <param name="toolStripItem">The tool strip item</param>
        public void ApplyToToolStripItem(ToolStripItem toolStripItem)
        {
            string tag = toolStripItem.Tag as string;
            if (tag != null)
            {
                string helpString = GetHelpResource(tag);
                if (!string.IsNullOrEmpty(helpString))
                    toolStripItem.ToolTipText = helpString;
            }
        }

        /// <summary>
        /// Gets the property description
        /// </summary>
        /// <param name="propId">The property id</param>
        /// <returns>The property description</returns>
        public string GetPropertyDescription(CyEPropertyId propId)
        {
            // The CSV key must match the enum member name exactly, since the dictionary uses the
            // default ordinal comparer. An undefined value turns into its number, e.g. "42", and
            // is looked up under that text.
            string propName = propId.ToString();
            return m_properties.ContainsKey(propName) ? m_properties[propName] : null;
        }

        /// <summary>
        /// Gets the gesture group description
        /// </summary>
        /// <param name="groupId">The group id</param>
        /// <returns>The gesture group description</returns>
        public string GetGestureGroupDescription(CyEGestureGroupId groupId)
        {
            string groupName = groupId.ToString();
            return m_gestures.ContainsKey(groupName) ? m_gestures[groupName] : null;
        }

        /// <summary>
        /// Gets all the help item names
        /// </summary>
        /// <returns>All the help item names</returns>
        public IEnumerable<string> GetHelpItemNames()
        {
            return m_help.Keys;
        }

        /// <summary>
        /// Gets the help item from the database
        /// </summary>
        /// <param name="key">The help item key</param>
        /// <returns>The help item</returns>
        public string GetHelpItem(string key)
        {
            return m_help.ContainsKey(key) ? m_help[key] : null;
        }

        /// <summary>
        /// Gets all the reg flash item names
        /// </summary>
        /// <returns>All the reg flash item names</returns>
        public IEnumerable<string> GetRegFlashItemNames()
        {
            return m_regFlash.Keys;
        }

        /// <summary>
        /// Gets the register map item from the database
        /// </summary>
        /// <param name="regName">The register name</param>
        /// <returns>The flash register map item description</returns>
        public string GetRegFlashItemDescription(string regName)
        {
            if (m_regFlash.ContainsKey(regName))
                return m_regFlash[regName];
            return null;
        }

        /// <summary>
        /// Gets all the reg ram item names
        /// </summary>
        /// <returns>All the reg ram item names</returns>
        public IEnumerable<string> GetRegRamItemNames()
        {
            return m_regRam.Keys;
        }

        /// <summary>
        /// Gets the register map item from the database
        /// </summary>
        /// <param name="regName">The register name</param>
        /// <returns>The ram register map item description</returns>
        public string GetRegRamItemDescription(string regName)
        {
            return m_regRam.ContainsKey(regName) ? m_regRam[regName] : null;
        }

        /// <summary>
        /// Replaces the descriptions of the register flash instances.
        /// </summary>
        /// <param name="regFlash">Registers to modify</param>
        public void ApplyToRegFlash(CyRegFlash regFlash)
        {
            ApplyToRegGroup(m_regFlash, regFlash);
        }
        
        /// <summary>
        /// Replaces the descriptions of the register ram instances.
        /// </summary>
        /// <param name="regRam">Registers to modify</param>
        public void ApplyToRegRam(CyRegRam regRam)
        {
            ApplyToRegGroup(m_regRam, regRam);
        }
        
        /// <summary>
        /// Replaces the descriptions of the register generic instances.
        /// </summary>
        /// <param name="regGroup">Registers to modify</param>
        public void ApplyToRamGegGroup(CyRegGroup regGroup)
        {
            // Uses the RAM descriptions for whatever group is passed in.
            ApplyToRegGroup(m_regRam, regGroup);
        }

        /// <summary>
        /// Replaces the descriptions of the instances in the register group.
        /// </summary>
        /// <param name="resDict">Descriptions parameters to apply</param>
        /// <param name="regGroup">Registers to modify</param>
        private static void ApplyToRegGroup(Dictionary<string, string> resDict, CyRegGroup regGroup)
        {
            // Only the members and their descendants are filled; the group passed in keeps its own
            // description.
            foreach (var reg in regGroup)
            {
                ApplyToRegItem(resDict, reg);
            }
        }

        /// <summary>
        /// Replaces the description of the instance.
        /// </summary>
        /// <param name="resDict">Descriptions parameters to apply</param>
        /// <param name="reg">Register to modify</param>
        private static void ApplyToRegItem(Dictionary<string, string> resDict, CyRegItem reg)
        {
            // Replace the register's description with the text from the resource dictionary.
            string regName = reg.GenericName;

            if (regName != null)
            {
                // Only missing descriptions are filled. A description already set, even to an
                // empty string, is kept, and empty resource texts never overwrite.
                if (reg.Description == null)
                {
                    if (resDict.ContainsKey(regName))
                    {
                        string desc = resDict[regName];
                        if (!string.IsNullOrEmpty(desc))
                            reg.Description = desc;
                    }

                }
            }

            // A leaf node "register"
            if (reg is CyRegister)
            {
                // Registers pass on to their bit fields and groups recurse into their members, so
                // the whole tree below the starting group is covered.
                var leaf = reg as CyRegister;
                if (leaf.BitFieldList != null)
                {
                    // Replace descriptions for all bit fields of the register.
                    foreach (var regBitField in leaf.BitFieldList)
                    {
                        ApplyToRegBitField(resDict, regBitField);
                    }
                }
            }
            // Internal node "group". Call the function recursively
            else if (reg is CyRegGroup)
            {
                foreach (var childReg in reg as CyRegGroup)
                {
                    ApplyToRegItem(resDict, childReg);
                }
            }
        }

        /// <summary>
        /// Replaces the descriptions of the bit fields in the register.
        /// </summary>
        /// <param name="resDict">Descriptions parameters to apply</param>
        /// <param name="bf">Bit field to modify</param>
        private static void ApplyToRegBitField(Dictionary<string, string> resDict, CyRegBitField bf)
        {
            // Bit fields are looked up by Name in the same dictionary that registers search by
            // GenericName. A bit field named like a register therefore gets that register's text.
            string name = bf.Name;

            if (name != null)
            {
                if (bf.Description == null)
                {
                    if (resDict.ContainsKey(name))
                    {
                        string desc = resDict[name];
                        if (!string.IsNullOrEmpty(desc))
                            bf.Description = desc;
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// CyResourceEventArgs class
    /// </summary>
    public class CyResourceEventArgs : EventArgs
    {
        public CyResources Resources { get; private set; }
        public CyResourceEventArgs(CyResources resources)
        {
            Resources = resources;
        }
    }
}
