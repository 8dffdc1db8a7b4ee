/*
 * Hosts the start page control in a tool window that floats by default and cannot become a
 * document. The control is created lazily, on the first activation or the first access from the
 * plugin. Only at that point does it read the saved splitter distance and view count. Whether the
 * window shows at startup follows the ShowStartPageAtStartup setting, and any change to the
 * document-manager settings re-applies that choice. The internal methods let the plugin forward
 * project commands, refresh the recent-project list, and ask whether the control was built.
 */
using System;
using System.Windows.Forms;

using ActiproSoftware.ComponentModel;
using ActiproSoftware.UIStudio.Dock;

using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt;
using NorleNo.Framework;
using NorleNo.Framework.Properties;
using NorleNo.StartPage.Properties;
using System.ComponentModel;

namespace NorleNo.StartPage
{
    public class CyStartPageToolWindow : CyToolWindow
    {
        private NorleNoFramework m_framework;
        private Lazy<CyStartPageControl> m_lazyControl;

        #region Property

        public int SplitterDistance { get { return m_lazyControl.Value.SplitterDistance; } }

        public int StartupPageViewCount { get { return m_lazyControl.Value.StartupPageViewCount; } }

        private static CyStartPageSettings StartPageSettings
        {
            get
            {
                return CyApp.AquireSettings<CyStartPageSettings>();
            }
        }

        private CyDocumentManagerSettings DocumentManagerSettings
        {
            get
            {
                return CyApp.AquireSettings<CyDocumentManagerSettings>();
            }
        }

        #endregion

        public CyStartPageToolWindow(NorleNoFramework framework, CyUniqueID key, string text)
            : base(framework, key, text)
        {
            m_framework = framework;
            AddHelp("understanding_norleno/framework/Framework_Description.htm");
            // Delays building the control until its value is first needed, so an unopened start
            // page costs nothing.
            m_lazyControl = new Lazy<CyStartPageControl>(CreateStartPageControl);

            CanBecomeDocument = DefaultableBoolean.False;
            GlobalDefaultDockInfo = new CyDefaultDockInfo(ToolWindowState.Floating);

            // This subscription is removed in Dispose, so the settings object does not keep a
            // reference to a disposed window.
            DocumentManagerSettings.PropertyChanged += Default_PropertyChanged;
        }

        private CyStartPageControl CreateStartPageControl()
        {
            // Restores the saved layout. The settings defaults are 257 for the splitter distance
            // and 0 for the view count.
            var control = new CyStartPageControl(m_framework)
                          {
                              SplitterDistance = StartPageSettings.SplitterDistance,
                              StartupPageViewCount = StartPageSettings.StartupPageViewCount,
                              Dock = DockStyle.Fill
                          };
            Controls.Add(control);
            return control;
        }

        protected override void OnActivating(TabbedMdiWindowEventArgs e)
        {
            // Forces the control to be created before activation proceeds, so the window has
            // content when it is shown.
            var v = m_lazyControl.Value; //force creation of control
            base.OnActivating(e);
        }

        public override bool AlwaysShowOnStart { get { return DocumentManagerSettings.ShowStartPageAtStartup; } }

        public override bool FocusOnStart { get { return true; } }

        /// <summary>
        /// Always the opposite of AlwaysShowOnStart, so the window is either shown or closed at
        /// startup, never left undecided.
        /// </summary>
        public override bool AlwaysCloseOnStart { get { return !DocumentManagerSettings.ShowStartPageAtStartup;} }

        /// <summary>
        /// Runs on every document-manager property change, not only ShowStartPageAtStartup, and
        /// each time it re-applies the visibility request.
        /// </summary>
        void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // make us show or hide based on the user setting
            if (DocumentManagerSettings.ShowStartPageAtStartup)
            {
                m_framework.RequestVisible(this);
            }
            else
            {
                m_framework.RemoveVisibleRequest(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DocumentManagerSettings.PropertyChanged -= Default_PropertyChanged;
            }
            base.Dispose(disposing);
        }

        #region API called by the external plugin

        internal void UpdateRecentPrjsList()
        {
            // Skips the refresh when the control was never built, so this does not create it.
            if (m_lazyControl.IsValueCreated)
            {
                LanlaToSettings settings = CyApp.AquireSettings<LanlaToSettings>();
                // Passes at most NumRecentFiles entries from the recent-projects list.
                m_lazyControl.Value.UpdateRecentPrjsList(settings.RecentPrjs.GetList(DocumentManagerSettings.NumRecentFiles));
            }
        }

        internal bool WasOpened()
        {
            return m_lazyControl.IsValueCreated;
        }


        /// <summary>
        /// Reading Value builds the control if it does not exist yet, so these commands work even
        /// before the window is activated.
        /// </summary>
        internal void OpenPrjClicked(CyCommandClickedEventArgs e)
        {
            m_lazyControl.Value.OpenPrjClicked(e);
        }

        internal void CloneAndOpenPrjClicked(CyCommandClickedEventArgs e)
        {
            m_lazyControl.Value.CloneAndOpenPrjClicked(e);
        }

        #endregion
    }
}
