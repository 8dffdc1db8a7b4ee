/*
 * Adds a start page to the framework and routes its commands. In graphical apps,
 * PostPluginsLoadedInit creates the start page tool window, registers an image strip, and adds a
 * Start Page item under View > Other Windows. It also creates two hidden project commands and
 * registers all three command IDs with this plugin as their target. Handlers on two settings
 * objects refresh the window's recent-project list when the list or the number of recent files
 * changes. Init must run first, because PostPluginsLoadedInit uses the stored framework. Closed
 * removes the handlers and saves the window layout only if the window's control was ever built.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt;
using NorleNo.Framework;
using NorleNo.Framework.Properties;
using NorleNo.StartPage.Properties;

namespace NorleNo.StartPage
{
    public class CyStartPagePlugin : ICyPlugin, ICyCommandTarget
    {
        /// <summary>
        /// Identifies the plugin. GetAppPlugin also uses this value's string form as the key into
        /// the app's data repository.
        /// </summary>
        private static readonly Guid m_guid = new Guid("{BD4649AB-DA6B-4d04-A663-C722B8BF99DB}");
        private const string m_name = "Start Page";

        private static readonly CyCommandID m_viewStartPageId = CyCommandID.ObtainID("View", "Start Page");

        /// <summary>
        /// Internal so other start page code in the assembly can refer to the two project command
        /// IDs.
        /// </summary>
        internal static readonly CyCommandID OpenPrjId = CyCommandID.ObtainID("Start Page", "Open Prj");
        internal static readonly CyCommandID CloneAndOpenPrjId = CyCommandID.ObtainID("Start Page", "Clone/Open Prj");

        /// <summary>
        /// Picks an image from the ViewImages strip that PostPluginsLoadedInit registers under the
        /// plugin's "Command Images" key.
        /// </summary>
        private const int m_viewStartPageImageIndex = 3; // 0 based index

        private CyPluginInfo m_info;
        private CyStartPageToolWindow m_startpage;
        private NorleNoFramework m_framework;
        private LanlaToSettings m_settings;

        #region Properties

        public CyPluginInfo PluginInfo { get { return m_info; } }

        private static CyStartPageSettings StartPageSettings
        {
            get
            {
                return CyApp.AquireSettings<CyStartPageSettings>();
            }
        }

        private static CyDocumentManagerSettings DocumentManagerSettings
        {
            get
            {
                return CyApp.AquireSettings<CyDocumentManagerSettings>();
            }
        }

        #endregion

        public CyStartPagePlugin()
        {
            m_info = new CyPluginInfo(GetType(), m_guid, CyPluginInfo.GetAssemblyVersion(System.Reflection.Assembly.GetAssembly(GetType())), m_name, "Contoso Devices",
                "Adds a start page to the framework.");
        }

        public void Init(NorleNoFramework framework)
        {
            m_framework = framework;
        }

        public void PostPluginsLoadedInit()
        {
            // The settings are kept in a field so Closed can detach the same handler. Closed
            // therefore expects this method to have run.
            m_settings = CyApp.AquireSettings<LanlaToSettings>();
            m_settings.PropertyChanged += settings_PropertyChanged;
            DocumentManagerSettings.PropertyChanged += Default_PropertyChanged;

            // Nothing with a UI is built outside graphical mode, so m_startpage stays null there.
            if (CyApp.GetCurrentApp().IsGraphical)
            {
                // This key ties the image strip to the Start Page button, which then selects image
                // 3 from it.
                CyUniqueID uid = new CyUniqueID(PluginInfo.Name, PluginInfo.Guid, "Command Images");
                m_framework.ImageStrips.Add(uid, Resource1.ViewImages);

                // build the start page window
                m_startpage = new CyStartPageToolWindow(m_framework, new CyUniqueID(m_name, m_guid, m_name), m_name);

                CyButtonCommand bc = CyButtonCommand.Obtain(m_framework, m_viewStartPageId, "&Start Page", m_viewStartPageImageIndex, uid);

                // The project commands have no text and cannot be created or bound to keyboard
                // shortcuts through customization. They are reached only by command ID.
                CyButtonCommand openPrjBtn = CyButtonCommand.Obtain(m_framework, OpenPrjId, String.Empty);
                openPrjBtn.CanCustomizeCreate = false;
                openPrjBtn.CanCustomizeKeyboardShortcuts = false;
                CyButtonCommand cloneAndOpenPrjBtn = CyButtonCommand.Obtain(m_framework, CloneAndOpenPrjId, String.Empty);
                cloneAndOpenPrjBtn.CanCustomizeCreate = false;
                cloneAndOpenPrjBtn.CanCustomizeKeyboardShortcuts = false;

                // The links nest from the inside out: Start Page goes into Other Windows, that
                // goes into View, and View goes into this menu bar, which the framework then
                // merges into its own menus.
                CyMenuBar mb = new CyMenuBar("Start Page Menu");
                CyPopupButtonCommand view = (CyPopupButtonCommand)m_framework.GetCommand(NorleNoFramework.MenuViewId);
                ActiproSoftware.UIStudio.Bar.BarPopupButtonLink linkView = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(view);
                CyPopupButtonCommand popmenu = CyPopupButtonCommand.Obtain(m_framework, NorleNoFramework.MenuOtherWindowsId, "Oth&er Windows");
                ActiproSoftware.UIStudio.Bar.BarPopupButtonLink link = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(popmenu);

                link.CommandLinks.Add(bc.CreateCommandLink());
                linkView.CommandLinks.Add(link);
                mb.CommandLinks.Add(linkView);
                m_framework.RequestMenuMerge(mb);

                // Each handler is registered with this plugin as its target. IsValid below accepts
                // exactly these three IDs.
                m_framework.RegisterCommandHandler(m_viewStartPageId, this, ViewStartPageClicked);
                m_framework.RegisterCommandHandler(OpenPrjId, this, OpenPrjClicked);
                m_framework.RegisterCommandHandler(CloneAndOpenPrjId, this, CloneAndOpenPrjClicked);
            }
        }

        private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The null check covers non-graphical mode, where no window exists but this handler is
            // still attached.
            if (e.PropertyName == "NumRecentFiles" && m_startpage != null)
            {
                m_startpage.UpdateRecentPrjsList(); // settings have now updated, so this will pick up any changes
            }
        }

        private void settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Here the IsGraphical check stands in for a null check, because m_startpage is
            // created only under that same condition.
            if (e.PropertyName == "RecentPrjs")
            {
                CyApp app = CyApp.GetCurrentApp();

                if (app.IsGraphical)
                {
                    m_startpage.UpdateRecentPrjsList(); // settings have now updated, so this will pick up any changes
                }
            }
        }

        public CyClosingResult Closing()
        {
            // The start page never blocks the application from closing.
            return CyClosingResult.AllowClosing;
        }

        public void Closed()
        {
            // destroy the plugin
            m_settings.PropertyChanged -= settings_PropertyChanged;
            DocumentManagerSettings.PropertyChanged -= Default_PropertyChanged;

            // Checking WasOpened first matters because the window's SplitterDistance and
            // StartupPageViewCount getters would build the control just to read it. Layout is
            // saved only for a control that actually existed.
            if (m_startpage != null && m_startpage.WasOpened())
            {
                StartPageSettings.SplitterDistance = m_startpage.SplitterDistance;
                StartPageSettings.StartupPageViewCount = m_startpage.StartupPageViewCount;
            }
        }

        public void ShowStartPage()
        {
            // Null sender and args are acceptable here because ViewStartPageClicked ignores both.
            ViewStartPageClicked(null, null);
        }

        public void CloseStartPage()
        {
            m_startpage.Close();
        }

        private void ViewStartPageClicked(object sender, CyCommandClickedEventArgs e)
        {
            m_startpage.UserActivate();
        }

        private void OpenPrjClicked(object sender, CyCommandClickedEventArgs e)
        {
            m_startpage.OpenPrjClicked(e);
        }

        private void CloneAndOpenPrjClicked(object sender, CyCommandClickedEventArgs e)
        {
            m_startpage.CloneAndOpenPrjClicked(e);
        }

        /// <summary>
        /// Returns null when there is no current app, when no entry exists under the GUID string,
        /// or when the stored object is not a CyStartPagePlugin, since the "as" cast yields null.
        /// </summary>
        public static CyStartPagePlugin GetAppPlugin()
        {
            object settingObj;

            CyApp app = CyApp.GetCurrentApp();
            if (app != null)
            {
                if (app.DataRepository.TryGetValue(m_guid.ToString(), out settingObj))
                {
                    return settingObj as CyStartPagePlugin;
                }
            }

            return null;
        }

        #region ICyCommandTarget Members

        public void Execute(EventHandler<CyCommandClickedEventArgs> handler, object sender, CyCommandClickedEventArgs e)
        {
            // Runs the handler that was registered for the command, passing the sender and args
            // through unchanged.
            handler(sender, e);
        }

        /// <summary>
        /// Returns true only for the View Start Page, Open Prj and Clone/Open Prj IDs. Every other
        /// command is rejected.
        /// </summary>
        public bool IsValid(CyCommandID commandId)
        {
            if (commandId == m_viewStartPageId)
            {
                return true;
            }

            if (commandId == OpenPrjId)
            {
                return true;
            }

            if (commandId == CloneAndOpenPrjId)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
