/*
 * Keeps a named, ordered set of enum items, each with an identifier, an integer value and an
 * optional display name, and answers lookups between these three. CySimpleEnumSet owns a CyVector
 * of CySimpleEnumItem, and every lookup is a linear scan in insertion order, so when identifiers
 * or values repeat, the earliest item wins. The first item doubles as the set's default. Both
 * classes are serializable with a version number. The item's deserialization fixup derives the
 * default-display-name flag for archives older than version 2.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Duplicate identifiers or values are accepted when items are added; lookups by identifier,
    /// display name or value return the first match only.
    /// </summary>
    [CySerializable(Version = 1)]
    [Guid("BE5BB7A5-4C26-4561-8478-C64A7407A2EE")]
    [CyTypeMapper]
    public class CySimpleEnumSet {

        /// <summary>
        ///
        /// </summary>
        /// <param name="name"></param>
        /// <param name="symbolName"></param>
        public CySimpleEnumSet ( string name,  string symbolName ) {
            m_name = name;
            m_symbolName = symbolName;
            // Starts empty, so Count is 0, First is null, DefaultItemName is empty and NextIntVal
            // returns 1.
            m_items = new CyVector<CySimpleEnumItem>();
        }

        /// <summary>
        /// Sets no fields, so after this constructor alone the name, symbol name and item list are
        /// all null.
        /// </summary>
        protected CySimpleEnumSet (CyArchiver ar) {}
	    
        public string Name {
            get { return m_name; }
        }

        public string SymbolName {
            get { return m_symbolName; }
        }

        /// <summary>
        /// Returns the set's own vector, not a copy, so changes made through it change the set
        /// directly.
        /// </summary>
        public CyVector<CySimpleEnumItem> Items {
            get { return m_items; }
        }

        public int Count {
            get { return m_items.Count; }
        }

        /// <summary>
        /// Null for an empty set; otherwise the same item that DefaultItemName names.
        /// </summary>
        public CySimpleEnumItem First {
            get {
                CySimpleEnumItem item = null;
                if ( m_items.Count > 0 ) {
                    item = m_items[0];
                }
                return item;
            }
        }

        /// <summary>
        /// Gets the numeric value of the item whose IdName is itemName.
        /// If the item is not found returns false.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetValueForItem(string itemName, out int value) {
            // The match uses string.Equals, so it is ordinal and case-sensitive, and a null
            // itemName throws.
            bool ok = false;
            value = 0;
            
            foreach ( CySimpleEnumItem i in m_items ) {
                if ( itemName.Equals(i.IdName) ) {
                    ok = true;
                    value = i.Value;
                    break;
                }
            }
            return ok;
        }

        /// <summary>
        /// Given the name for display, return the name (identifier) for the enum item (set).
        /// </summary>
        /// <param name="displayName"></param>
        /// <param name="idName"></param>
        /// <returns></returns>
        public bool GetIdNameForDisplayName(string displayName, out string idName) {
            // Compares against DisplayName, which falls back to IdName, so an item with no display
            // name is also found by its identifier.
            idName = string.Empty;
            foreach (CySimpleEnumItem item in m_items) {
                if (displayName == item.DisplayName) {
                    idName = item.IdName;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps a display name back to its identifier, or returns the input unchanged when no item
        /// shows that name. For example, with item "A" displayed as "Alpha", "Alpha" gives "A" and
        /// "Beta" gives "Beta".
        /// </summary>
        public string ResolveDisplayName(string value) {
            string ret = string.Empty;
            if (!GetIdNameForDisplayName(value, out ret)) { 
                ret = value;
            }
            return ret;
        }

        /// <summary>
        /// Sets the DisplayName of the enum item whose IdName is idName to dpyName.
        /// If idName is not found returns false.
        /// </summary>
        /// <param name="idName"></param>
        /// <param name="dpyName"></param>
        /// <returns></returns>
        public bool SetDisplayName(string idName, string dpyName) {
            // Only the first item with that identifier changes. Passing null or empty makes the
            // item fall back to its IdName and flag itself as using the default.
            foreach (CySimpleEnumItem i in m_items) {
                if (i.IdName == idName) {
                    i.DisplayName = dpyName;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Given the id name of an enum display name, return its display name.
        /// </summary>
        /// <param name="idName"></param>
        /// <param name="dpyName"></param>
        /// <returns></returns>
        public bool GetDisplayName(string idName, out string dpyName) {
            // Yields the fallback-aware DisplayName, whereas GetRealDisplayName yields the stored
            // value, which may be empty or null.
            dpyName = string.Empty;
            foreach (CySimpleEnumItem i in m_items) {
                if (i.IdName == idName) {
                    dpyName = i.DisplayName;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Given the id name of an enum display name, return its real display name.
        /// </summary>
        /// <param name="idName"></param>
        /// <param name="realDisplayName"></param>
        /// <returns></returns>
        public bool GetRealDisplayName(string idName, out string realDisplayName) {
            realDisplayName = string.Empty;
            foreach (CySimpleEnumItem i in m_items) {
                if (i.IdName == idName) {
                    realDisplayName = i.RealDisplayName;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Given the id name of an enum display name, return if its display name is the default.
        /// </summary>
        /// <param name="idName"></param>
        /// <param name="isUsingDefaultDisplayName"></param>
        /// <returns></returns>
        public bool GetIsUsingDefaultDisplayName(string idName, out bool isUsingDefaultDisplayName) {
            foreach (CySimpleEnumItem item in m_items) {
                if (item.IdName == idName) {
                    isUsingDefaultDisplayName = item.IsUsingDefaultDisplayName;
                    return true;
                }
            }
            // The out value must be assigned on every path, so a missing identifier reports false
            // here as well as returning false.
            isUsingDefaultDisplayName = false;
            return false;
        }

        public bool IsKnownItem ( string name ) {
            bool ret = false;
            foreach ( CySimpleEnumItem i in m_items ) {
                // Unlike the == comparisons in the other lookups, calling Equals on the item's
                // IdName throws if that IdName is null.
                if ( i.IdName.Equals(name) ) {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        public CySimpleEnumItem GetItem(string idName) {
            foreach (CySimpleEnumItem item in m_items) {
                if (item.IdName == idName) {
                    return item;
                }
            }
            // Debug.Fail only acts in builds with DEBUG defined; otherwise a miss just returns
            // null.
            System.Diagnostics.Debug.Fail("Expected item with idName '"+ idName +"' not found.");
            return null;
        }

        public void AddItem ( string name, int value, CyVersion version ) {
            AddItem(name, value, version, string.Empty);
        }

        public void AddItem(string name, int value, string dpyName) {
            AddItem(name, value, new CyVersion(), dpyName);
        }

        public void AddItem(string name, int value, CyVersion version, string dpyName) {
            // Appends even if the name or value is already present, then rescans the whole set
            // through MarkConflicts.
            m_items.Add( new CySimpleEnumItem( name, value, dpyName ) );
            MarkConflicts();
        }

        public void AddItem ( string name, int value ) {
            AddItem( name, value, new CyVersion() );
        }

        public void AddItem ( string name ) {
            // One more than the largest current value. For example, values 0, 3 and 1 give 4; an
            // empty set or all-negative values give 1.
            int value = NextIntVal();
            AddItem(name, value, new CyVersion());
        }
        
        public bool RemoveItem ( string name ) {
            bool ok = false;
            CySimpleEnumItem item = null;
            // Only the first item with this identifier is removed; later duplicates stay.
            foreach ( CySimpleEnumItem i in m_items ) {
                if ( i.IdName.Equals(name) ) {
                    item = i;
                    break;
                }
            }
            if ( item != null ) {
                ok = m_items.Remove(item);
                MarkConflicts();
            }
            return ok;
        }

        public void SetValue ( string name, int value ) {
            CySimpleEnumItem item = null;
            // Does nothing if the identifier is absent, and updates only the first match.
            foreach ( CySimpleEnumItem i in m_items ) {
                if ( i.IdName.Equals(name) ) {
                    item = i;
                    break;
                }
            }
            if ( item != null ) {
                item.Value = value;
            }
        }

        public int NextIntVal () {
            int max = 0;
            foreach ( CySimpleEnumItem i in m_items ) {
                if ( i.Value > max ) {
                    max = i.Value;
                }
            }
            return max+1;
        }

        public void CopyItems ( CySimpleEnumSet src ) {
            foreach ( CySimpleEnumItem i in src.Items ) {
                // Passes the stored display name, possibly empty or null, so copies keep reporting
                // that they use the default name when the source did. Items go after the existing
                // ones.
                AddItem ( i.IdName, i.Value, i.Version, i.RealDisplayName );
            }
        }

        public CySimpleEnumSet CreateFullyQualifiedCopy(string prefix) {
            // Prefixes the set name and every item identifier but keeps the symbol name. For
            // example, prefix "U1_" turns set "Mode" with item "FAST" into "U1_Mode" with
            // "U1_FAST". Items are added straight to the vector, without MarkConflicts.
            CySimpleEnumSet es = new CySimpleEnumSet(string.Format("{0}{1}", prefix, m_name), m_symbolName);
            foreach (CySimpleEnumItem i in m_items) {
                es.m_items.Add(i.GetFullyQualifiedCopy(prefix));
            }
            return es;
        }
        
        public string BackMap ( int intVal ) {
            // Falls back to the number as text, so 7 with no matching item gives "7"; otherwise
            // the first item holding that value gives its identifier.
            string ret = intVal.ToString();
            foreach ( CySimpleEnumItem i in m_items ) {
                if ( i.Value == intVal ) {
                    ret = i.IdName;
                    break;
                }
            }
            return ret;
        }

        public string BackMap ( string intVal) {
            int ival;
            CyBasic.ParseIntegerStrict(intVal, out ival);
            return BackMap(ival);
        }

        public bool IsKnownValue ( int intVal ) {
            bool ret = false;
            foreach ( CySimpleEnumItem i in m_items ) {
                if ( i.Value == intVal ) {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        public bool IsKnownValue(string intVal) {
            int ival;
            CyBasic.ParseIntegerStrict(intVal, out ival);
            return IsKnownValue(ival);
        }
        
        public string DefaultItemName ( ) {
            string ret = "";
            if ( m_items.Count > 0 ) {
                // The first inserted item is the default, matching First.
                ret = m_items[0].IdName;
            }
            return ret;
        }

        /// <summary>
        /// ToString prints all of the elements.
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            sb.Append( "Name: " + Name + "\n" );
            foreach ( CySimpleEnumItem i in Items ) {
                sb.Append( i );
                sb.Append( "\n" );
            }
            return sb.ToString();
        }

        /// <summary>
        /// Clears the set.
        /// </summary>
        public void Clear() {
            m_items.Clear();
        }

        private void MarkConflicts() {
            // Maps each IdName to a list holding the value of its first occurrence; later items
            // with the same name take the continue branch and add nothing.
            CyDictionary<string,List<int>> names = new CyDictionary<string,List<int>>();
            foreach (CySimpleEnumItem item in m_items) {
                string idname = item.IdName;
                int val = item.Value;
                List<int> values;
                if (names.TryGetValue(idname, out values)) {
                    foreach ( int i in values ) {
                        if ( i != val ) {
                            break;
                        }
                    }

                    continue;
                }
                List<int> l = new List<int>();
                l.Add(val);
                names.Add(idname, l);
            }
        }

        [CyOnDeserializationFixup]
        private void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
        }

        private string m_name;
        private string m_symbolName;
        private CyVector<CySimpleEnumItem> m_items; 
    }

    /// <summary>
    /// Version 2 adds the default-display-name flag; the fixup below derives it for version-1
    /// archives.
    /// </summary>
    [CySerializable(Version = 2)]
    [Guid("48C05084-ABF9-4446-9BC8-F4253403C35E")]
    [CyTypeMapperAttribute]
    public class CySimpleEnumItem {

        /// <summary>
        /// 
        /// </summary>
        /// <param name="name"></param>
        public CySimpleEnumItem ( string name ) : this(name, 0) {}
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public CySimpleEnumItem ( string name, int value ) : this(name, value, string.Empty) {}

        /// <summary>
        /// CTOR allows the display name to be set.
        /// Note, may pass in null and it will be converted to empty string.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="dpyName"></param>
        public CySimpleEnumItem ( string name, int value, string dpyName ) {
            m_idName = name;
            m_value = value;
            m_displayName = dpyName;
            m_conflicted = false;
            m_version = new CyVersion();
            m_errorMsg = string.Empty;
            // A null or empty dpyName is stored as given, so RealDisplayName then returns it,
            // while the flag records that the identifier will be shown.
            m_usingDefaultDisplayName = string.IsNullOrEmpty(m_displayName);
        }

        protected CySimpleEnumItem (CyArchiver ar) {}
		
        public string IdName {
            get { return m_idName; }
        }

        /// <summary>
        /// Should be the pretty name.  If no display set, use the IdName.
        /// </summary>
        public string DisplayName {
            get {
                // Null or empty stored names fall back to the identifier, so this is only empty if
                // IdName is.
                return string.IsNullOrEmpty(m_displayName) ? m_idName : m_displayName;
            }
            set {
                m_displayName = value;
                m_usingDefaultDisplayName = string.IsNullOrEmpty(m_displayName);
            }
        }

        /// <summary>
        /// Returns the real value of the display name.  This "could" be null or emtpy string.
        /// If need a value that defaults to the idname if blank or null use DisplayName.
        /// </summary>
        public string RealDisplayName {
            get {
                return m_displayName;
            }
        }

        public int Value {
            get { return m_value; }
            set { m_value = value; }
        }
        
        public bool Conflicted {
            get { return m_conflicted; }
            set { m_conflicted = value; }
        }
        
        public CyVersion Version {
            get { return m_version; }
            set { m_version = value; }
        }
        
        public string ErrorMsg {
            get { return m_errorMsg; }
            set { m_errorMsg = value; }
        }

        public bool IsUsingDefaultDisplayName
        {
            get { return m_usingDefaultDisplayName; }
        }
        
	    public override string ToString() {
	        // For example, "FAST (Fast) 2", or "FAST (FAST) 2" when no display name is set.
	        return IdName +" ("+ DisplayName +") "+ Value;
	    }

        internal CySimpleEnumItem GetFullyQualifiedCopy(string prefix)
        {
            // Copies the effective DisplayName, so an item showing its identifier gets the
            // unprefixed identifier as a literal display name. The constructor would therefore set
            // the flag false, and the initializer restores it. For example, "FAST" with no display
            // name becomes "U1_FAST", displayed "FAST", still flagged as default.
            return new CySimpleEnumItem(
                string.Format("{0}{1}", prefix, m_idName), 
                m_value,
                DisplayName) {m_usingDefaultDisplayName = IsUsingDefaultDisplayName };
        }

        [CyOnDeserializationFixup]
        private void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            // Archives from version 1 carry no flag, so it is rebuilt from whether the stored
            // display name is null or empty, as the constructor does.
            if (oldCD.Version < 2)
            {
                m_usingDefaultDisplayName = string.IsNullOrEmpty(m_displayName);
            }
        }
        
        private string m_idName;
        private int m_value;
        private string m_displayName;
        private bool m_conflicted;
        private CyVersion m_version;
        private string m_errorMsg;
        private bool m_usingDefaultDisplayName;
    }
}
