/*
 * Stores user-scoped .NET application settings in one XML file, user.config under
 * CyApp.AppDataPath, nested as usersettings, then group (keyed by settings group name), then
 * setting (keyed by setting name), then value text. Reads open the file shared read-only and load
 * it through an XmlReader that validates it against an XSD under the install location. Writes open
 * it exclusively with retries, load it, edit the XmlDocument and rewrite the same stream from the
 * start. A missing or unparsable file reads as empty, so each user-scoped property falls back to
 * its default. Upgrade and GetPreviousVersion find user.config in the nearest lower
 * version-numbered sibling folder and copy a group or read one value from it.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Implements IApplicationSettingsProvider, so the settings system can call Reset, Upgrade and
    /// GetPreviousVersion as well as the get/set pair; application-scoped properties are neither
    /// read nor written here.
    /// </summary>
    public class CyLocalFileSettingsProvider : SettingsProvider, IApplicationSettingsProvider
    {
        #region Private constants

        // these constants are used to control retry behavior
        private const int MAX_FILE_RETRIES = 200;
        /// <summary>
        /// Milliseconds between open attempts. With 200 attempts and no wait after the last one, a
        /// locked file is given up on after about 199 × 10 ms, roughly 2 s.
        /// </summary>
        private const int FILE_RETRY_DELAY = 10;
        /// <summary>
        /// Namespace of every element in the file; the XSD is registered under it, and every XPath
        /// query binds it to the NSPREFIX prefix.
        /// </summary>
        private const string NAMESPACE = "http://galdenia.com/xsd/cylocalfilesettingsprovider";
        /// <summary>
        /// Used both for the current settings file and when probing version folders for an earlier
        /// copy.
        /// </summary>
        private const string FILENAME = "user.config";
        /// <summary>
        /// Prefix bound to NAMESPACE in each XmlNamespaceManager. The XPath builders emit it, so
        /// queries match only namespaced elements, which are what Create and SetValue produce.
        /// </summary>
        private const string NSPREFIX = "de";

        #endregion

        #region Private fields
        
        /// <summary>
        /// Full path AppDataPath/user.config, set in the constructor; every read and write uses it,
        /// and GetPreviousPath takes the version folder from its parent directory.
        /// </summary>
        private readonly string LocalSettingsPath; // path for the config file - surprisingly, this never changes 
        #endregion

        #region Public properties

        /// <summary>
        /// Gets or Sets the name of the currently running application.
        /// </summary>
        /// <value></value>
        /// <returns>A <see cref="T:System.String"></see> containing the name of the currently running application.
        /// </returns>
        public override string ApplicationName
        {
            // The reported name is always the WinForms product name; the empty setter ignores any
            // value assigned by the settings infrastructure.
            get { return Application.ProductName; }
            set { /* do nothing */ }
        }

        #endregion

        #region Public Methods and Constructor

        public CyLocalFileSettingsProvider()
        {
            // Needs CyApp.AppDataPath when the provider is constructed; the folder need not exist
            // yet because the write paths create it.
            LocalSettingsPath = Path.Combine(CyApp.AppDataPath, FILENAME);
        }

        /// <summary>
        /// Initializes with the specified values.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="config"></param>
        public override void Initialize(string name, NameValueCollection config)
        {
            // The name argument is ignored; the base provider is registered under the current
            // app's product name instead.
            base.Initialize(CyApp.GetCurrentApp().ProductName, config);
        }

        /// <summary>
        /// Returns the collection of settings property values for the specified application instance and settings property group.
        /// </summary>
        /// <param name="context">A <see cref="T:System.Configuration.SettingsContext"></see> describing the current application use.</param>
        /// <param name="collection">A <see cref="T:System.Configuration.SettingsPropertyCollection"></see> containing the settings property group whose values are to be retrieved.</param>
        /// <returns>
        /// A <see cref="T:System.Configuration.SettingsPropertyValueCollection"></see> containing the values for the specified settings property group.
        /// </returns>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            XmlDocument doc = null;
            // A load is attempted only when the file exists; a failed open, a file still locked
            // after all retries, or an XmlException all make LoadFile return null.
            if (File.Exists(LocalSettingsPath))
            {
                doc = LoadFile(LocalSettingsPath);
            }
            // An empty root stands in for an absent or unreadable file, so the group lookup below
            // finds nothing and no property gets a stored value.
            if (doc == null)
            {
                doc = new XmlDocument();
                doc.AppendChild(doc.CreateElement("usersettings", NAMESPACE));
            }
            // The manager must share doc's NameTable and bind the prefix, or the prefixed XPath
            // cannot resolve.
            var mgr = new XmlNamespaceManager(doc.NameTable);
            mgr.AddNamespace(NSPREFIX, NAMESPACE);

            // The context's group name is spliced between double quotes, e.g. group UserPrefs
            // gives /de:usersettings/de:group[@name = "UserPrefs"].
            string groupXPath = GetGroupXPath((string)context["GroupName"]);
            XmlElement groupElement = (XmlElement)doc.SelectSingleNode(groupXPath, mgr);
            // A null element (no such group) gives an empty group whose indexer returns null for
            // every name.
            var group = new CySettingsGroup(groupElement);
            foreach (SettingsProperty prop in collection)
            {
                // Application-scoped properties are left out of the returned collection entirely.
                if (IsUserScoped(prop))
                {
                    SettingsPropertyValue res = new SettingsPropertyValue(prop);
                    // Null means the setting is not stored; SerializedValue then stays unset and
                    // the property's default applies.
                    var value = group[res.Name];
                    if (value != null)
                    {
                        res.SerializedValue = value;
                    }

                    // Every user-scoped property gets an entry, whether or not a stored value was
                    // found.
                    values.Add(res);
                }
            }
            return values;
        }

        /// <summary>
        /// Sets the values of the specified group of property settings.
        /// </summary>
        /// <param name="context">A <see cref="T:System.Configuration.SettingsContext"></see> describing the current application usage.</param>
        /// <param name="collection">A <see cref="T:System.Configuration.SettingsPropertyValueCollection"></see> representing the group of property settings to set.</param>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            CyErr result;
            // An existing file is edited in place under one exclusive handle, so no other writer
            // can change it between load and save.
            if (CyFile.Exists(LocalSettingsPath, out result))
            {
                using (var stream = OpenWithRetry(LocalSettingsPath, FileAccess.ReadWrite))
                {
                    // If the file cannot be opened within the retries, or its content does not
                    // load, nothing is written and no error is raised.
                    if (stream != null)
                    {
                        var doc = LoadStream(LocalSettingsPath, stream);
                        if (doc != null)
                        {
                            _setPropertyValue(context, collection, doc);
                            // Saves back into the same stream, truncated first, so the lock taken
                            // for reading is held through the write.
                            SaveToStream(doc, stream);
                        }
                    }
                }
            }
            else
            {
                // No file yet: build the document in memory, create the folder if needed, and let
                // XmlDocument.Save create the file.
                var doc = Create(LocalSettingsPath);
                _setPropertyValue(context, collection, doc);

                string dirpath = Path.GetDirectoryName(LocalSettingsPath);
                if (!Directory.Exists(dirpath))
                {
                    Directory.CreateDirectory(dirpath);
                }
                doc.Save(LocalSettingsPath);
            }
        }

        /// <summary>
        /// Writes only properties that are both user-scoped and dirty; a dirty value whose
        /// SerializedValue is null is skipped, so its earlier stored text remains.
        /// </summary>
        private static void _setPropertyValue(SettingsContext context, SettingsPropertyValueCollection collection, XmlDocument doc)
        {
            foreach (SettingsPropertyValue val in collection)
            {
                if (IsUserScoped(val.Property) && val.IsDirty)
                {
                    if (val.SerializedValue != null)
                    {
                        // The serialized value is stored as its ToString text under the context's
                        // group name.
                        SetValue(val.SerializedValue.ToString(), (string)context["GroupName"], val.Name, doc);
                    }
                }
            }
        }

        /// <summary>
        /// Gives /de:usersettings; the builders below nest on top of it.
        /// </summary>
        private static string GetRootXPath()
        {
            return "/" + NSPREFIX + ":" + "usersettings";
        }
        private static string GetGroupXPath(string groupName)
        {
            return GetRootXPath() + "/" + NSPREFIX + ":group[@name = \"" + groupName + "\"]";
        }

        private static string GetSettingXPath(string groupName, string settingName)
        {
            return GetGroupXPath(groupName) + "/" + NSPREFIX + ":setting[@name = \"" + settingName + "\"]";
        }
        /// <summary>
        /// Appends /de:value; GetValue reads the first such element of one setting.
        /// </summary>
        private static string GetValueXPath(string groupName, string settingName)
        {
            return GetSettingXPath(groupName, settingName) + "/" + NSPREFIX + ":value";
        }

        /// <summary>
        /// Read access opens an existing file shared with other readers; any other access opens or
        /// creates it read-write with no sharing, giving the caller exclusive use until the stream
        /// is disposed.
        /// </summary>
        private static Stream OpenWithRetry(string path, FileAccess access)
        {
            try
            {
                // Only writers create the folder; for a reader a missing folder raises an
                // IOException, caught below, and null is returned.
                if (access != FileAccess.Read)
                {
                    string dir = Path.GetDirectoryName(path);
                    if (dir != null) Directory.CreateDirectory(dir); // first, make sure the directory exists
                }
                // Each UnauthorizedAccessException costs one attempt; after 200 failed attempts
                // the loop ends and null is returned.
                for(int i=0; i<MAX_FILE_RETRIES; i++)
                {
                    try
                    {
                        return new FileStream(path,
                            access == FileAccess.Read ? FileMode.Open : FileMode.OpenOrCreate,
                            access == FileAccess.Read ? FileAccess.Read : FileAccess.ReadWrite,
                            access == FileAccess.Read ? FileShare.Read : FileShare.None);
                    }
                    catch (UnauthorizedAccessException) // it is already in use
                    {
                        if (i != (MAX_FILE_RETRIES - 1))
                        {
                            // Joining the current thread with a timeout blocks it for
                            // FILE_RETRY_DELAY ms; no wait follows the final attempt.
                            Thread.CurrentThread.Join(FILE_RETRY_DELAY);
                        }
                    }
                }
            }
            catch (IOException) // could not create it
            {
            }
            // Reached when every attempt failed or an IOException ended the attempts at once;
            // callers treat null as cannot open and skip their work.
            return null;
        }

        private static void SaveToStream(XmlDocument doc, Stream stream)
        {
            // Rewinding and truncating first keeps a shorter new document from leaving the tail of
            // the old content after it.
            stream.Seek(0L, SeekOrigin.Begin);
            stream.SetLength(0L);
            doc.Save(stream);
        }

        /// <summary>
        /// Builds an in-memory document holding only the namespaced usersettings root; nothing
        /// reaches disk until a caller saves it.
        /// </summary>
        private static XmlDocument Create(string path)
        {
            var doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("usersettings", NAMESPACE));
            return doc;
        }

        /// <summary>
        /// Parses the stream with schema validation and whitespace ignored; an XmlException from
        /// malformed content makes it return null instead of throwing.
        /// </summary>
        private static XmlDocument LoadStream(string path, Stream stream)
        {
            try
            {
                var schemaSet = new XmlSchemaSet();
                // The XSD is looked up as dtd/cylocalfilesettingsprovider.xsd under the install
                // location on every load.
                var installLocation = CyApp.GetCurrentApp().InstallLocation;
                var pathToXSD = Path.Combine(installLocation, Path.Combine("dtd", "cylocalfilesettingsprovider.xsd"));
                schemaSet.Add(NAMESPACE, pathToXSD);

                var settings = new XmlReaderSettings
                                   {
                                       IgnoreWhitespace = true,
                                       ValidationType = ValidationType.Schema,
                                       Schemas = schemaSet,
                                   };

                // XmlReaderSettings.CloseInput defaults to false, so disposing the reader leaves
                // the caller's stream open for SaveToStream.
                using (var reader = XmlReader.Create(stream, settings))
                {
                    var doc = new XmlDocument();
                    doc.Load(reader);
                    return doc;
                }
            }
            catch (XmlException)
            {
                // fall through -> return null
            }
            return null;
        }

        /// <summary>
        /// Opens the file shared read-only with retries and returns null when it cannot be opened
        /// or parsed; the stream is closed before returning.
        /// </summary>
        private static XmlDocument LoadFile(string path)
        {
            using (Stream stream = OpenWithRetry(path, FileAccess.Read))
            {
                if (stream != null)
                {
                    return LoadStream(path, stream);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the text of the first de:value under the given group and setting, or null if any
        /// level of that path is missing.
        /// </summary>
        private static object GetValue(string group, string name, XmlDocument doc, IXmlNamespaceResolver resolver)
        {
            var navigator = doc.CreateNavigator();
            XPathNavigator valueNavigator = navigator.SelectSingleNode(GetValueXPath(group, name), resolver);
            if (valueNavigator != null)
            {
                return valueNavigator.Value;
            }
            return null;
        }

        /// <summary>
        /// Lazily yields immediate element children whose Name, the qualified name, equals name;
        /// text nodes and deeper descendants are skipped.
        /// </summary>
        private static IEnumerable<XmlElement> GetChildElementsByTagName(XmlNode parent, string name)
        {
            XmlNode child = parent.FirstChild;
            while (child != null)
            {
                if ((child.NodeType == XmlNodeType.Element) && (child.Name == name))
                {
                    yield return (XmlElement)child;
                }
                child = child.NextSibling;
            }
        }

        /// <summary>
        /// Returns the first matching child. GetAttribute gives an empty string for a missing
        /// attribute, so an empty nameAttrValue also matches elements with no name attribute.
        /// </summary>
        private static XmlElement GetChildElementByTagNameAndNameAttr(XmlNode parent, string name, string nameAttrValue)
        {
            foreach (XmlElement elem in GetChildElementsByTagName(parent, name))
            {
                if (elem.GetAttribute("name") == nameAttrValue)
                {
                    return elem;
                }
            }
            return null;
        }

        /// <summary>
        /// Find-or-create walk from the root through group, setting and value; each new element is
        /// created in NAMESPACE so later XPath queries can find it.
        /// </summary>
        private static void SetValue(string value, string group, string name, XmlDocument doc)
        {
            XmlElement root = doc.DocumentElement;

            // Plain child walks are used here instead of XPath, so no namespace manager is needed.
            XmlElement groupElem = GetChildElementByTagNameAndNameAttr(root, "group", group);
            if (groupElem == null)
            {
                groupElem = doc.CreateElement("group", NAMESPACE);
                groupElem.SetAttribute("name", group);
                root.AppendChild(groupElem);
            }

            XmlElement settingElem = GetChildElementByTagNameAndNameAttr(groupElem, "setting", name);
            if (settingElem == null)
            {
                settingElem = doc.CreateElement("setting", NAMESPACE);
                settingElem.SetAttribute("name", name);
                groupElem.AppendChild(settingElem);
            }

            XmlElement valueElem = null;
            // Only the first existing value element is reused; any further value elements stay as
            // they are.
            foreach (XmlElement val in GetChildElementsByTagName(settingElem, "value"))
            {
                valueElem = val;
                break;
            }
            if (valueElem == null)
            {
                valueElem = doc.CreateElement("value", NAMESPACE);
                settingElem.AppendChild(valueElem);
            }
            else
            {
                valueElem.RemoveAll(); // XmlElement cannot have two 'text' children
            }

            value = ReplaceInvalidXmlChars(value);
            valueElem.AppendChild(doc.CreateTextNode(value));
        }

        /// <summary>
        /// XML text cannot contain certain characters, so we replace the 
        /// invalid ones with '?' (which also happens to be what XmlReader
        /// returns for invalid characters, so we don't risk generating
        /// true mismatches).
        /// </summary>
        private static string ReplaceInvalidXmlChars(string input)
        {
            char[] contents = input.ToCharArray();
            // Works on single UTF-16 code units, so the result always has the same length as the
            // input.
            for (int i = 0; i < contents.Length; ++i)
            {
                if (!IsValidXmlChar(contents[i]))
                {
                    contents[i] = '?';
                }
            }
            return new string(contents);
        }

        private static bool IsValidXmlChar(char c)
        {
            // Accepts tab, LF, CR, 0x20 to 0xD7FF and 0xE000 to 0xFFFD; rejects other controls
            // below 0x20, every surrogate code unit 0xD800 to 0xDFFF, and 0xFFFE and 0xFFFF.
            return ((c >= 0x20) && /* control */
                    (c <= 0xD7FF)  /* surrogate */
                ) || (((c == '\t') || (c == '\n') || (c == '\r')) || /* ws */
                      ((c >= 0xE000) && /* surrogate */
                       (c <= 0xFFFD)));
        }

        /// <summary>
        /// A property counts as user-scoped only if its attribute dictionary has a
        /// UserScopedSettingAttribute key.
        /// </summary>
        private static bool IsUserScoped(SettingsProperty prop)
        {
            return prop.Attributes.ContainsKey(typeof(UserScopedSettingAttribute));
        }

        /// <summary>
        /// Returns the user.config path in the highest-versioned sibling folder below the current
        /// one, or an empty string when the current folder name is not a version or no sibling
        /// qualifies.
        /// </summary>
        private static string GetPreviousPath(string currentPath)
        {
            string currentDir = Path.GetDirectoryName(currentPath);
            string result = "";
            if (PathEndingInVersionComparer.IsVersionDirectory(currentDir))
            {
                string parent = Path.GetDirectoryName(currentDir);
                String[] versionDirs;
                // A failed directory listing leaves the result empty, which callers treat as no
                // previous version.
                CyErr err = CyDirectory.GetDirectories(parent, out versionDirs);
                if (err.IsOK)
                {
                    IComparer<string> comparer = new PathEndingInVersionComparer();
                    String highestFoundSoFar = null;
                    // Example: current folder 2.1 with siblings 1.0, 1.5, 2.0 and 3.0, where only
                    // 1.0 and 1.5 hold user.config. 3.0 is not lower, 2.0 has no file, and 1.5
                    // beats 1.0, so .../1.5/user.config is returned.
                    foreach (string candDir in versionDirs)
                    {
                        string candFile = Path.Combine(candDir, FILENAME);
                        if (comparer.Compare(candDir, currentDir) < 0)
                        {
                            // highestFoundSoFar advances only when the candidate's file exists, so
                            // a folder without user.config never hides a lower one that has it.
                            if ((highestFoundSoFar == null) || (comparer.Compare(candDir, highestFoundSoFar) > 0))
                            {
                                if (File.Exists(candFile))
                                {
                                    result = candFile;
                                    highestFoundSoFar = candDir;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Loads the value of the specified settings property for the most recently used
        /// version to run this application.
        /// </summary>
        /// <param name="context">A <see cref="T:System.Configuration.SettingsContext"></see> describing the current application use.</param>
        /// <param name="property">A <see cref="T:System.Configuration.SettingsProperty"></see> representing the property for which the application wants the most recently used version.</param>
        /// <returns>
        /// A <see cref="T:System.Configuration.SettingsPropertyValue"></see> containing the last used value for the specified application settings property.
        /// </returns>
        public SettingsPropertyValue GetPreviousVersion(SettingsContext context, SettingsProperty property)
        {
            // An empty path skips loading; a previous file that cannot be opened or parsed also
            // leaves val null.
            string previousPath = GetPreviousPath(LocalSettingsPath);
            var val = string.IsNullOrEmpty(previousPath) ? null : LoadFile(previousPath);
            // Returns null, not an empty value, when there is no previous file, the property is
            // not user-scoped, or the group or setting is missing there.
            if (val != null && IsUserScoped(property))
            {
                // The manager must use the previous document's own NameTable.
                XmlNamespaceManager nsMgr = new XmlNamespaceManager(val.NameTable);
                nsMgr.AddNamespace(NSPREFIX, NAMESPACE);
                SettingsPropertyValue res = new SettingsPropertyValue(property);
                object obj = GetValue((string)context["GroupName"], res.Name, val, nsMgr);
                if (obj != null)
                {
                    res.SerializedValue = obj;
                    return res;
                }
            }
            return null;
        }

        #region IApplicationSettingsProvider Members

        /// <summary>
        /// Removes the whole group element for the context's group and rewrites the file; a missing
        /// file, a failed open or load, or an absent group leaves the file untouched.
        /// </summary>
        public void Reset(SettingsContext context)
        {
            if (File.Exists(LocalSettingsPath))
            {
                using (Stream stream = OpenWithRetry(LocalSettingsPath, FileAccess.ReadWrite))
                {
                    if (stream != null)
                    {
                        var doc = LoadStream(LocalSettingsPath, stream);
                        if (doc != null)
                        {
                            XmlNamespaceManager mgr = new XmlNamespaceManager(doc.NameTable);
                            mgr.AddNamespace(NSPREFIX, NAMESPACE);
                            string groupXPath = GetGroupXPath((string)context["GroupName"]);
                            XPathNavigator nav = doc.CreateNavigator();
                            XPathNavigator groupNav = nav.SelectSingleNode(groupXPath, mgr);
                            if (groupNav != null)
                            {
                                // The group goes with all its settings, so the next
                                // GetPropertyValues returns defaults for the whole group.
                                groupNav.DeleteSelf();
                                SaveToStream(doc, stream);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like Reset but deletes only the named settings in the group; names with no matching
        /// setting are ignored, and the file is rewritten whenever the group exists, even if
        /// nothing was removed.
        /// </summary>
        internal void ResetSettings(SettingsContext context, params string[] settings)
        {
            if (File.Exists(LocalSettingsPath))
            {
                using (Stream stream = OpenWithRetry(LocalSettingsPath, FileAccess.ReadWrite))
                {
                    if (stream != null)
                    {
                        var doc = LoadStream(LocalSettingsPath, stream);
                        if (doc != null)
                        {
                            XmlNamespaceManager mgr = new XmlNamespaceManager(doc.NameTable);
                            mgr.AddNamespace(NSPREFIX, NAMESPACE);
                            string groupName = (string)context["GroupName"];
                            XPathNavigator nav = doc.CreateNavigator();
                            XPathNavigator groupNav = nav.SelectSingleNode(GetGroupXPath(groupName), mgr);
                            if (groupNav != null)
                            {
                                foreach (string s in settings)
                                {
                                    // The setting XPath is absolute from the document root, so
                                    // evaluating it from groupNav still finds the node under this
                                    // group.
                                    XPathNavigator setting = groupNav.SelectSingleNode(GetSettingXPath(groupName, s), mgr);
                                    if (setting != null)
                                    {
                                        setting.DeleteSelf();
                                    }
                                }
                                SaveToStream(doc, stream);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the value of all user settings from the most recently used version of 
        /// this application and marks the current user settings property group as having
        /// been migrated.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="properties"></param>
        public void Upgrade(SettingsContext context, SettingsPropertyCollection properties)
        {
            // Nothing happens unless an earlier version's user.config is found and loads.
            string previousPath = GetPreviousPath(LocalSettingsPath);
            if (!string.IsNullOrEmpty(previousPath))
            {
                var docPrev = LoadFile(previousPath);
                if (docPrev != null)
                {
                    var mgrPrev = new XmlNamespaceManager(docPrev.NameTable);
                    mgrPrev.AddNamespace(NSPREFIX, NAMESPACE);
                    CyErr result;
                    // If the current file exists, the group is replaced in place under an
                    // exclusive handle; otherwise a fresh document gets the copied group and is
                    // saved as a new file.
                    if (CyFile.Exists(LocalSettingsPath, out result))
                    {
                        using (Stream stream = OpenWithRetry(LocalSettingsPath, FileAccess.ReadWrite))
                        {
                            if (stream != null)
                            {
                                var doc = LoadStream(LocalSettingsPath, stream);
                                if (doc != null)
                                {
                                    _upgrade(context, docPrev, mgrPrev, doc);
                                    SaveToStream(doc, stream);
                                }
                            }
                        }
                    }
                    else
                    {
                        var doc = Create(LocalSettingsPath);
                        _upgrade(context, docPrev, mgrPrev, doc);
                        string dirpath = Path.GetDirectoryName(LocalSettingsPath);
                        if (!Directory.Exists(dirpath))
                        {
                            Directory.CreateDirectory(dirpath);
                        }
                        doc.Save(LocalSettingsPath);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the current group first and then appends a deep copy of the previous version's
        /// group. If the previous file lacks the group, the current group is still removed, which
        /// leaves that group at its defaults.
        /// </summary>
        private static void _upgrade(SettingsContext context, XmlDocument docPrev, XmlNamespaceManager mgrPrev, XmlDocument doc)
        {
            XmlNamespaceManager mgr = new XmlNamespaceManager(doc.NameTable);
            mgr.AddNamespace(NSPREFIX, NAMESPACE);
            var root = doc.DocumentElement;
            string groupXPath = GetGroupXPath((string)context["GroupName"]);
            XmlNode thisGroup = root.SelectSingleNode(groupXPath, mgr);
            if (thisGroup != null)
            {
                root.RemoveChild(thisGroup);
            }
            XmlNode groupPrev = docPrev.SelectSingleNode(groupXPath, mgrPrev);
            if (groupPrev != null)
            {
                // ImportNode is needed because a node owned by docPrev cannot be appended to doc;
                // true copies the settings and values beneath it.
                root.AppendChild(doc.ImportNode(groupPrev, true));
            }
        }

        #endregion

        #endregion

        #region private classes

        /// <summary>
        /// Read-only snapshot of one group element, mapping setting name to the text of that
        /// setting's first value element.
        /// </summary>
        private class CySettingsGroup : IEnumerable<KeyValuePair<string, string>>
        {
            #region Private fields

            private IDictionary<string, string> m_settings;
            #endregion

            #region Public Properties

            /// <summary>
            /// Name attribute of the group element; stays null when built from a null element.
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// Returns null for a setting that is not present instead of throwing.
            /// </summary>
            public string this[string settingName]
            {
                get
                {
                    string setting;
                    m_settings.TryGetValue(settingName, out setting);
                    return setting;
                }
            }

            #endregion

            /// <summary>
            /// Pairs come in the dictionary's own enumeration order, which carries no meaning.
            /// </summary>
            public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
            {
                return m_settings.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// The map is built once here; later changes to the XML element are not reflected.
            /// </summary>
            public CySettingsGroup(XmlElement element)
            {
                m_settings = new Dictionary<string, string>();
                
                if (element != null)
                {
                    Name = element.GetAttribute("name");

                    // A setting with no value element or an empty name attribute is skipped, only
                    // its first value is read, and a later setting with the same name overwrites
                    // an earlier one.
                    foreach (XmlElement elem in GetChildElementsByTagName(element, "setting"))
                    {
                        foreach (XmlElement innerElem in GetChildElementsByTagName(elem, "value"))
                        {
                            string settingName = elem.GetAttribute("name");
                            if (settingName.Length == 0)
                            {
                                break;
                            }
                            m_settings[settingName] = innerElem.InnerText;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Orders paths by the dotted version number that forms their last segment; GetPreviousPath
        /// uses it to find the nearest earlier version folder.
        /// </summary>
        private class PathEndingInVersionComparer : IComparer<string>
        {
            #region Private constants

            private static string VERSIONPATTERN = @"^[0-9]+\.[0-9]+(?:\.[0-9]+)*$";

            #endregion

            #region Static interface

            /// <summary>
            /// True when the last path segment is a version name; a path ending in a separator
            /// gives an empty file name, which does not match.
            /// </summary>
            public static bool IsVersionDirectory(string directoryPath)
            {
                string filename = Path.GetFileName(directoryPath);
                return filename != null && Regex.IsMatch(filename, VERSIONPATTERN);
            }

            #endregion

            #region IComparer<string> members

            /// <summary>
            /// Compares the paths pointed at by to strings
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns>negative, zero or positive as the version numbers ending the two paths compare</returns>
            public int Compare(string x, string y)
            {
                // Only the last segment of each path is compared; parent folders play no part.
                string filex = Path.GetFileName(x);
                string filey = Path.GetFileName(y);
                // Equal last segments, including two nulls, are equal without parsing.
                if (filex == filey)
                {
                    return 0;
                }
                // A null segment sorts before any non-null one.
                if (filex == null)
                {
                    return -1;
                }
                if (filey == null)
                {
                    return 1;
                }
                string[] xparts = filex.Split('.');
                string[] yparts = filey.Split('.');
                for (int i = 0; i < Math.Min(xparts.Length, yparts.Length); ++i)
                {
                    int xnum;
                    // Parts compare numerically, so 1.10 ranks above 1.9 because 10 > 9.
                    // NumberStyles.None accepts only digits; a part that does not parse, including
                    // one beyond int range, counts as 0, since TryParse sets its out value to 0 on
                    // failure.
                    int.TryParse(xparts[i], NumberStyles.None, CultureInfo.InvariantCulture, out xnum);
                    int ynum;
                    int.TryParse(yparts[i], NumberStyles.None, CultureInfo.InvariantCulture, out ynum);
                    if (xnum != ynum)
                    {
                        return xnum.CompareTo(ynum);
                    }
                }
                // When all shared parts are equal, the longer version is higher: 1.2 sorts before
                // 1.2.0 because 2 parts is fewer than 3.
                return xparts.Length.CompareTo(yparts.Length);
            }

            #endregion
        }

        #endregion
    }
}
