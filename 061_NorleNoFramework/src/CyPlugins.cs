using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace NorleNo.Framework
{
    public enum CyClosingResult
    {
        Ok,
        CRCancel,
        CanClose = Ok,
        AllowClosing = Ok,
        CRSLT_OK = Ok,
    }

    /// <summary>
    /// Starts and stops a program's plug-ins: each is kept in the current application's data
    /// repository under its GUID (where the plug-ins' GetAppPlugin finds it), initialized in list
    /// order, then told that all are loaded; closing runs in reverse order.
    /// </summary>
    public static class CyPlugin
    {
        public static void InitializePlugins(IEnumerable<ICyPlugin> plugins)
        {
            InitializePlugins(plugins, null);
        }

        public static void InitializePlugins(IEnumerable<ICyPlugin> plugins, NorleNoFramework framework)
        {
            List<ICyPlugin> list = new List<ICyPlugin>(plugins);
            IDictionary<string, object> repository = NorleNo.Common.Base.CyApp.GetCurrentApp().DataRepository;
            foreach (ICyPlugin plugin in list)
            {
                // A plug-in may keep itself there in its Init (the Keil toolchain does).
                plugin.Init(framework);
                if (!repository.ContainsKey(plugin.PluginInfo.Guid.ToString()))
                {
                    repository[plugin.PluginInfo.Guid.ToString()] = plugin;
                }
            }
            foreach (ICyPlugin plugin in list)
            {
                plugin.PostPluginsLoadedInit();
            }
        }

        public static void ClosePlugins(IEnumerable<ICyPlugin> plugins)
        {
            List<ICyPlugin> list = new List<ICyPlugin>(plugins);
            list.Reverse();
            NorleNo.Common.Base.CyApp app = NorleNo.Common.Base.CyApp.GetCurrentApp();
            foreach (ICyPlugin plugin in list)
            {
                plugin.Closing();
                plugin.Closed();
                if (app != null)
                {
                    app.DataRepository.Remove(plugin.PluginInfo.Guid.ToString());
                }
            }
        }
    }

    /// <summary>The add-in manager plug-in; a program without add-ins has none to load.</summary>
    public partial class CyAddinManager : ICyPlugin
    {
        private static readonly Guid m_guid = new Guid("{C3A1E0B2-54F7-4E2B-8D0C-6A9F1B2E3D47}");

        /// <summary>The add-in manager kept in the current application; null when not loaded.</summary>
        public static CyAddinManager GetAppPlugin()
        {
            object mgr;
            NorleNo.Common.Base.CyApp app = NorleNo.Common.Base.CyApp.GetCurrentApp();
            return app != null && app.DataRepository.TryGetValue(m_guid.ToString(), out mgr) ? mgr as CyAddinManager : null;
        }

        public CyAddinManager()
        {
            PluginInfo = new CyPluginInfo(typeof(CyAddinManager), m_guid, CyPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())),
                "Add-in Manager", "Galdenia", "Loads add-ins");
        }

        public CyPluginInfo PluginInfo { get; private set; }
        public void Init(NorleNoFramework framework) { }
        public void PostPluginsLoadedInit() { RefreshAddins(); }
        public CyClosingResult Closing() { return CyClosingResult.Ok; }
        public void Closed() { }

        private List<CyKitInfo> m_kits = new List<CyKitInfo>();

        /// <summary>Raised, off the UI thread, once the add-ins have been looked for again.</summary>
        public event EventHandler AddinsRefreshed;

        public bool AreAddinsLoaded { get; private set; }

        /// <summary>The kits installed in the install folder's kits folder.</summary>
        public IEnumerable<CyKitInfo> Kits
        {
            get { return m_kits; }
        }

        /// <summary>Looks for the add-ins again in the background; AddinsRefreshed tells when done.</summary>
        public void RefreshAddins()
        {
            // The folder is read here: a console program may have ended its application before the search runs.
            string installLocation = NorleNo.Common.Base.CyApp.GetCurrentApp().InstallLocation;
            System.Threading.ThreadPool.QueueUserWorkItem(state =>
            {
                m_kits = ReadKits(installLocation);
                AreAddinsLoaded = true;
                AddinsRefreshed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public partial class CyAddinManager
    {
        /// <summary>The kits of &lt;install&gt;/kits: each folder is a kit of that name, its workspaces the .cywrk files in it.</summary>
        public static List<CyKitInfo> ReadKits()
        {
            return ReadKits(NorleNo.Common.Base.CyApp.GetCurrentApp().InstallLocation);
        }

        static List<CyKitInfo> ReadKits(string installLocation)
        {
            var kits = new List<CyKitInfo>();
            string dir = Path.Combine(installLocation, "kits");
            foreach (string kitDir in Directory.Exists(dir) ? Directory.GetDirectories(dir).OrderBy(d => d, StringComparer.Ordinal) : Enumerable.Empty<string>())
            {
                var kit = new CyKitInfo { DisplayName = Path.GetFileName(kitDir), Valid = true, DisplayOnStartPage = true };
                kit.Workspaces.AddRange(Directory.GetFiles(kitDir, "*.cywrk", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal));
                kits.Add(kit);
            }
            return kits;
        }
    }

    /// <summary>A development kit an add-in brings: its documentation and example workspaces.</summary>
    public class CyKitInfo
    {
        public string DisplayName { get; set; }
        public bool DisplayOnStartPage { get; set; }
        /// <summary>Whether this version of the product can use the kit.</summary>
        public bool Valid { get; set; }
        public string ProductVersionString { get; set; }
        public string DocFilePath { get; set; }
        public List<string> Workspaces { get; } = new List<string>();
    }

    /// <summary>A plug-in the framework loads: Init, PostPluginsLoadedInit once all are loaded, Closing, Closed.</summary>
    public interface ICyPlugin
    {
        CyPluginInfo PluginInfo { get; }
        void Init(NorleNoFramework framework);
        void PostPluginsLoadedInit();
        CyClosingResult Closing();
        void Closed();
    }

    /// <summary>A plug-in's identity.</summary>
    public class CyPluginInfo
    {
        public CyPluginInfo(Type type, Guid guid, Version version, string name, string company, string description)
        {
            Type = type;
            Guid = guid;
            Version = version;
            Name = name;
            Company = company;
            Description = description;
        }

        public Type Type { get; private set; }
        public Guid Guid { get; private set; }
        public Version Version { get; private set; }
        public string Name { get; private set; }
        public string Company { get; private set; }
        public string Description { get; private set; }

        public static Version GetAssemblyVersion(Assembly assembly)
        {
            return assembly.GetName().Version;
        }
    }

    /// <summary>Names a framework resource (an image strip, a window) by owner, GUID and description.</summary>
    public class CyUniqueID : IEquatable<CyUniqueID>
    {
        public CyUniqueID(string name, Guid guid, string description)
        {
            Name = name;
            Guid = guid;
            Description = description;
        }

        public string Name { get; private set; }
        public Guid Guid { get; private set; }
        public string Description { get; private set; }

        public bool Equals(CyUniqueID other)
        {
            return other != null && Guid == other.Guid && Name == other.Name && Description == other.Description;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CyUniqueID);
        }

        public override int GetHashCode()
        {
            return Guid.GetHashCode();
        }
    }

    /// <summary>The framework's image strips by ID; a command's icon is an index in one of them.</summary>
    public class CyImageStripDirectory : Dictionary<CyUniqueID, Bitmap>
    {
        /// <summary>Every editor of a kind registers the same strip under one ID; the last one stands.</summary>
        public new void Add(CyUniqueID id, Bitmap strip)
        {
            this[id] = strip;
        }
    }

    /// <summary>A node of the options dialog's tree: a heading, or a heading with its page.</summary>
    public class CyOptionsTreeNode : TreeNode
    {
        public CyOptionsTreeNode(string name, string helpFile) : this(name, null, helpFile)
        {
        }

        public CyOptionsTreeNode(string name, Control page, string helpFile) : base(name)
        {
            Page = page;
            HelpFile = helpFile;
        }

        public Control Page { get; private set; }
        public string HelpFile { get; private set; }
    }
}
