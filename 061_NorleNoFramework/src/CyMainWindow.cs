// Written from 043's application (NorleNoApp): the IDE's main window and the plug-ins it loads. The
// window holds the main menu and tool bar the framework makes, the status bar and the docked tool
// windows (on the ActiproSoftware.UIStudio.Dock stand-in); the plug-ins come from the plug-ins file
// given with -f.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ActiproSoftware.ComponentModel;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using LanmeFen;
using NorleNo.Common.Base;
using NorleNo.CyAutomation;

namespace NorleNo.Framework
{
    public partial class NorleNoFramework : IDisposable
    {
        public static readonly CyCommandID FileId = CyCommandID.ObtainID("File", "File");
        public static readonly CyCommandID FileExitId = CyCommandID.ObtainID("File", "Exit");
        public static readonly CyCommandID EditId = CyCommandID.ObtainID("Edit", "Edit");
        public static readonly CyCommandID ViewId = CyCommandID.ObtainID("View", "View");
        public static readonly CyCommandID MenuViewId = ViewId;
        public static readonly CyCommandID MenuOtherWindowsId = CyCommandID.ObtainID("View", "Other Windows");
        /// <summary>The Tools menu's id (a plug-in merges its command into that menu, e.g. 022's DMA wizard).</summary>
        public static readonly CyCommandID MenuToolsId = CyCommandID.ObtainID("Tools", "Tools");

        private const string PluginFileFlag = "-f";

        private readonly List<ICyPlugin> m_plugins = new List<ICyPlugin>();
        private readonly List<CyToolWindow> m_toolWindows = new List<CyToolWindow>();
        private GarbeRiaTool.MonitorHandle m_queueMonitor;
        private MenuStrip m_menuStrip;
        private ToolStripStatusLabel m_statusLabel;
        private TabControl m_toolWindowTabs;
        private bool m_closedRaised;

        /// <summary>The application's framework (the one its main window belongs to).</summary>
        public static NorleNoFramework MainFramework { get; set; }

        /// <summary>The main window.</summary>
        public Form Form { get; private set; }

        public DockManager DockManager { get; private set; }

        /// <summary>The session's launch and close times, reported when the window closes.</summary>
        public CyLaunchDataReporter DataReporter { get; } = new CyLaunchDataReporter();

        /// <summary>What the registration dialog says is collected.</summary>
        public string DataCollectionInfo
        {
            get { return "Launch and close times of the application and the facts of this computer (processor, memory, operating system)."; }
        }

        public CyAutoHost AutomationHost { get; } = new CyAutoHost();

        /// <summary>The tool windows made for this framework.</summary>
        public IEnumerable<CyToolWindow> ToolWindows
        {
            get { return m_toolWindows; }
        }

        /// <summary>The perspective (tool window arrangement) in use; null between perspectives.</summary>
        public string CurrentPerspective { get; private set; }

        /// <summary>Raised once the plug-ins of the plug-ins file are loaded and initialized.</summary>
        public event EventHandler ConfigFilePluginsLoaded;

        /// <summary>Raised when the main window has closed (or, never shown, when the framework is disposed).</summary>
        public event FormClosedEventHandler Closed;

        private void CreateMainWindow()
        {
            // File, Edit and View come before Help.
            BarCommandLinkCollection first = new BarCommandLinkCollection();
            BarPopupButtonLink file = AddPopup(first, FileId, "&File");
            // New and Open ask for a file of a kind a plug-in's editor factory handles; Save writes the shown document.
            CyButtonCommand newFile = CyButtonCommand.Obtain(this, FileNewId, "&New...");
            newFile.Click += (sender, e) => AskForFile(new SaveFileDialog(), name => DocumentManager.NewFile(name, out m_fileErr) != null);
            CyButtonCommand open = CyButtonCommand.Obtain(this, FileOpenId, "&Open...");
            open.Click += (sender, e) => AskForFile(new OpenFileDialog(), name => DocumentManager.OpenFile(name, out m_fileErr));
            CyButtonCommand save = CyButtonCommand.Obtain(this, FileSaveId, "&Save");
            save.Click += (sender, e) =>
            {
                if (m_documentTabs.SelectedTab != null)
                {
                    DocumentManager.SaveDoc((ICyDocument)m_documentTabs.SelectedTab.Tag);
                }
            };
            CyButtonCommand exit = CyButtonCommand.Obtain(this, FileExitId, "E&xit");
            exit.Click += (sender, e) => Form.Close();
            file.CommandLinks.AddRange(new[] { newFile.CreateCommandLink(), open.CreateCommandLink(), save.CreateCommandLink(), exit.CreateCommandLink() });
            BarPopupButtonLink edit = AddPopup(first, EditId, "&Edit");
            foreach (CyCommandID id in new[] { CyCommandIDs.EditUndo, CyCommandIDs.EditRedo, CyCommandIDs.EditCut, CyCommandIDs.EditCopy,
                CyCommandIDs.EditPaste, CyCommandIDs.EditDelete, CyCommandIDs.EditSelectAll })
            {
                edit.CommandLinks.Add(GetCommand(id).CreateCommandLink());
            }
            BarPopupButtonLink view = AddPopup(first, ViewId, "&View");
            view.CommandLinks.AddRange(ViewToolbar.CommandLinks.ConvertAll(link => link.Command.CreateCommandLink()));
            // View > Other Windows, where plug-ins add their windows' entries.
            AddPopup(view.CommandLinks, MenuOtherWindowsId, "Oth&er Windows");
            MainMenu.CommandLinks.InsertRange(0, first);

            Form = new Form { Text = CyApp.GetCurrentApp() != null ? CyApp.GetCurrentApp().AppText : "NorleNo", Size = new Size(1024, 720) };
            DockManager = new DockManager { HostContainerControl = Form };
            m_toolWindowTabs = new TabControl { Dock = DockStyle.Bottom, Height = 200, Visible = false };
            Splitter splitter = new Splitter { Dock = DockStyle.Bottom };
            StatusStrip status = new StatusStrip();
            m_statusLabel = new ToolStripStatusLabel();
            status.Items.Add(m_statusLabel);
            ToolStrip toolStrip = new ToolStrip();
            foreach (BarCommandLink link in ViewToolbar.CommandLinks)
            {
                BarCommand command = link.Command;
                ToolStripButton button = new ToolStripButton(command.Text) { DisplayStyle = ToolStripItemDisplayStyle.Text };
                button.Click += (sender, e) => command.PerformClick();
                toolStrip.Items.Add(button);
            }
            m_menuStrip = new MenuStrip();
            // The document area fills what the bars and tool windows leave.
            m_documentTabs = new TabControl { Dock = DockStyle.Fill, BackColor = SystemColors.AppWorkspace };
            m_documentTabs.SelectedIndexChanged += (sender, e) => SelectedDocumentChanged?.Invoke(this,
                new CyDocumentChangedEventArgs(m_documentTabs.SelectedTab == null ? null : m_documentTabs.SelectedTab.Tag as ICyDocument));
            Form.Controls.AddRange(new Control[] { m_documentTabs,
                splitter, m_toolWindowTabs, status, toolStrip, m_menuStrip });
            Form.MainMenuStrip = m_menuStrip;
            BuildMenu();
            Form.FormClosing += Form_FormClosing;
            Form.FormClosed += (sender, e) => RaiseClosed(e);
        }

        public static readonly CyCommandID FileNewId = CyCommandID.ObtainID("File", "New");
        public static readonly CyCommandID FileOpenId = CyCommandID.ObtainID("File", "Open");
        public static readonly CyCommandID FileSaveId = CyCommandID.ObtainID("File", "Save");

        private TabControl m_documentTabs;

        /// <summary>Another document was brought to the front of the document area.</summary>
        public event EventHandler<CyDocumentChangedEventArgs> SelectedDocumentChanged;
        private CyErr m_fileErr;

        /// <summary>Asks for a file of the kinds the registered editor factories handle, then makes or opens it; a failure is reported.</summary>
        private void AskForFile(FileDialog dialog, Func<string, bool> action)
        {
            using (dialog)
            {
                dialog.Filter = string.Join("|", System.Linq.Enumerable.Select(DocumentManager.EditorFactories, f => f.Filter));
                if (dialog.ShowDialog(Form) == DialogResult.OK && !action(dialog.FileName))
                {
                    CyApp.GetCurrentApp().MessageManager.WriteLine(m_fileErr.Message);
                }
            }
        }

        /// <summary>Shows the document's view in a tab of the document area (nothing without a main window).</summary>
        public void ShowDocument(ICyDocument doc, Control view)
        {
            if (m_documentTabs == null)
            {
                return;
            }
            foreach (TabPage open in m_documentTabs.TabPages)
            {
                if (ReferenceEquals(open.Tag, doc))
                {
                    m_documentTabs.SelectedTab = open;
                    return;
                }
            }
            TabPage page = new TabPage(doc.ShortName) { Tag = doc };
            view.Dock = DockStyle.Fill;
            page.Controls.Add(view);
            m_documentTabs.TabPages.Add(page);
            m_documentTabs.SelectedTab = page;
        }

        /// <summary>The document's tab closes.</summary>
        public void HideDocument(ICyDocument doc)
        {
            if (m_documentTabs == null)
            {
                return;
            }
            foreach (TabPage open in m_documentTabs.TabPages)
            {
                if (ReferenceEquals(open.Tag, doc))
                {
                    m_documentTabs.TabPages.Remove(open);
                    return;
                }
            }
        }

        /// <summary>The menu strip shows the main menu as it stands (plug-ins merge into it).</summary>
        private void BuildMenu()
        {
            m_menuStrip.Items.Clear();
            foreach (BarCommandLink link in MainMenu.CommandLinks)
            {
                m_menuStrip.Items.Add(CreateMenuItem(link));
            }
        }

        private ToolStripItem CreateMenuItem(BarCommandLink link)
        {
            BarCommand command = link.Command;
            ToolStripMenuItem item = new ToolStripMenuItem(link.Text);
            BarPopupButtonLink popup = link as BarPopupButtonLink;
            if (popup == null)
            {
                item.Click += (sender, e) => command.PerformClick();
                return item;
            }
            item.Enabled = popup.Enabled != DefaultableBoolean.False;
            item.DropDownItems.Add(new ToolStripSeparator());
            // The entries are made when the popup opens, so they show the commands' state of that moment.
            item.DropDownOpening += (sender, e) =>
            {
                UpdateCommandValidity();
                item.DropDownItems.Clear();
                foreach (BarCommandLink child in popup.CommandLinks)
                {
                    if (child.BeginGroup && item.DropDownItems.Count > 0)
                    {
                        item.DropDownItems.Add(new ToolStripSeparator());
                    }
                    ToolStripItem childItem = CreateMenuItem(child);
                    childItem.Enabled &= child.Command.Enabled && child.Enabled != DefaultableBoolean.False;
                    childItem.Text = child.Text;
                    if (child.Command.Checked && childItem is ToolStripMenuItem)
                    {
                        ((ToolStripMenuItem)childItem).Checked = true;
                    }
                    item.DropDownItems.Add(childItem);
                }
            };
            return item;
        }

        /// <summary>The status bar shows the latest message.</summary>
        internal void UpdateStatusBar()
        {
            if (m_statusLabel != null)
            {
                m_statusLabel.Text = StatusBarMessages.Count > 0 ? StatusBarMessages[StatusBarMessages.Count - 1].Text : string.Empty;
            }
        }

        /// <summary>Each plug-in is asked whether the application may close; one that refuses keeps it open.</summary>
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (ICyPlugin plugin in m_plugins)
            {
                if (plugin.Closing() == CyClosingResult.CRCancel)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void RaiseClosed(FormClosedEventArgs e)
        {
            DataReporter.CloseTime = DateTime.UtcNow;
            m_closedRaised = true;
            if (Closed != null)
            {
                Closed(this, e);
            }
        }

        /// <summary>
        /// Loads the plug-ins the plug-ins file (-f) names, one a line as "Namespace.Type, Assembly"
        /// (blank lines and lines starting with # are skipped), from the application's bin folder. A
        /// plug-in that can't be loaded is reported and left out. The others are initialized in file order.
        /// </summary>
        public void LoadPlugins()
        {
            CyApp app = CyApp.GetCurrentApp();
            int flag = Array.IndexOf(app.CommandLineArgs, PluginFileFlag);
            if (flag >= 0 && flag + 1 < app.CommandLineArgs.Length)
            {
                string pluginsFile = app.CommandLineArgs[flag + 1];
                string binFolder = Path.GetDirectoryName(typeof(NorleNoFramework).Assembly.Location);
                try
                {
                    foreach (string line in File.ReadAllLines(pluginsFile))
                    {
                        string name = line.Trim();
                        if (name.Length == 0 || name.StartsWith("#"))
                        {
                            continue;
                        }
                        CySplashScreen.SetMessage("Loading " + name);
                        try
                        {
                            string[] parts = name.Split(',');
                            // A plug-in may live in a program's assembly (bin/<Assembly>.exe).
                            string file = parts.Length < 2 ? null : Path.Combine(binFolder, parts[1].Trim() + ".dll");
                            if (file != null && !File.Exists(file))
                            {
                                file = Path.ChangeExtension(file, ".exe");
                            }
                            Type type = file == null ? null : Assembly.LoadFrom(file).GetType(parts[0].Trim(), true);
                            if (type == null)
                            {
                                throw new TypeLoadException("\"Namespace.Type, Assembly\" expected.");
                            }
                            m_plugins.Add((ICyPlugin)Activator.CreateInstance(type));
                        }
                        catch (Exception ex)
                        {
                            app.MessageManager.WriteLine(string.Format("The plug-in \"{0}\" could not be loaded: {1}", name, ex.Message));
                        }
                    }
                }
                catch (IOException ex)
                {
                    app.MessageManager.WriteLine(string.Format("The plug-ins file \"{0}\" could not be read: {1}", pluginsFile, ex.Message));
                }
            }
            CyPlugin.InitializePlugins(m_plugins, this);
            AutomationHost.Start(this, app.CommandLineArgs);
            BuildMenu();
            if (ConfigFilePluginsLoaded != null)
            {
                ConfigFilePluginsLoaded(this, EventArgs.Empty);
            }
        }

        /// <summary>The loaded plug-ins, in load order.</summary>
        public IEnumerable<ICyPlugin> Plugins
        {
            get { return m_plugins; }
        }

        internal void AddToolWindow(CyToolWindow toolWindow)
        {
            m_toolWindows.Add(toolWindow);
            toolWindow.DockManager = DockManager;
        }

        /// <summary>The tool window is docked in the main window.</summary>
        public void RequestVisible(CyToolWindow toolWindow)
        {
            if (toolWindow.Page == null)
            {
                toolWindow.Page = new TabPage(toolWindow.Text);
                toolWindow.Dock = DockStyle.Fill;
                toolWindow.Page.Controls.Add(toolWindow);
                m_toolWindowTabs.TabPages.Add(toolWindow.Page);
            }
            m_toolWindowTabs.Visible = true;
        }

        /// <summary>The tool window leaves the main window.</summary>
        public void RemoveVisibleRequest(CyToolWindow toolWindow)
        {
            if (toolWindow.Page != null)
            {
                m_toolWindowTabs.TabPages.Remove(toolWindow.Page);
                toolWindow.Page.Controls.Remove(toolWindow);
                toolWindow.Page.Dispose();
                toolWindow.Page = null;
            }
            m_toolWindowTabs.Visible = m_toolWindowTabs.TabPages.Count > 0;
        }

        /// <summary>Whether a saved layout names a window no plug-in has made yet: the framework saves no layouts.</summary>
        public bool UnknownToolWindowStatePreservationInfoExistsFor(CyUniqueID id)
        {
            return false;
        }

        internal void SelectToolWindow(CyToolWindow toolWindow)
        {
            m_toolWindowTabs.SelectedTab = toolWindow.Page;
        }

        public void StartNewPerspective(string name)
        {
            CurrentPerspective = name;
        }

        public void EndCurrentPerspective()
        {
            CurrentPerspective = null;
        }

        /// <summary>Sends the usage data spooled by earlier sessions in the background.</summary>
        public void StartDataToolQueueMonitor()
        {
            m_queueMonitor = GarbeRiaTool.CreateQueueMonitor();
            GarbeRiaTool.StartQueueMonitor(m_queueMonitor);
        }

        public void StopDataToolQueueMonitor()
        {
            if (m_queueMonitor != null && m_queueMonitor.IsAlive)
            {
                m_queueMonitor.Stop(1000);
            }
            m_queueMonitor = null;
        }

        /// <summary>Closes the plug-ins (in reverse order) and reports the session; once.</summary>
        public void pvt_Close()
        {
            if (m_plugins.Count > 0)
            {
                CyPlugin.ClosePlugins(m_plugins);
                m_plugins.Clear();
                DataReporter.ReportCollectedData();
            }
        }

        public void Dispose()
        {
            if (!m_closedRaised)
            {
                RaiseClosed(new FormClosedEventArgs(CloseReason.None));
            }
            Form.Dispose();
            DockManager.Dispose();
        }
    }

    /// <summary>A docked window of the IDE (the output window, the start page).</summary>
    public class CyToolWindow : ToolWindow
    {
        public CyToolWindow(NorleNoFramework framework, CyUniqueID key, string text)
        {
            Framework = framework;
            ID = key;
            Key = key.Name;
            Text = text;
            framework.AddToolWindow(this);
        }

        public NorleNoFramework Framework { get; private set; }
        public CyUniqueID ID { get; private set; }
        internal TabPage Page { get; set; }

        /// <summary>Whether the window is docked in the main window.</summary>
        public bool Active
        {
            get { return Page != null; }
        }

        public virtual bool FocusOnStart { get; set; }
        public virtual bool AlwaysCloseOnStart { get; set; }
        public virtual bool AlwaysShowOnStart { get; set; }

        /// <summary>Where the window goes when first shown (the framework docks every tool window as a tab).</summary>
        public CyDefaultDockInfo GlobalDefaultDockInfo { get; set; }

        /// <summary>The help topics of the window, under the help file.</summary>
        public List<string> HelpTopics { get; } = new List<string>();

        public void AddHelp(string topic)
        {
            HelpTopics.Add(topic);
        }

        /// <summary>The user asked for the window (its menu entry): it is shown with the focus.</summary>
        public void UserActivate()
        {
            Activate(true);
        }

        /// <summary>Docks the window and brings it to the front, with the focus if asked.</summary>
        public void Activate(bool focus)
        {
            Framework.RequestVisible(this);
            Framework.SelectToolWindow(this);
            if (focus)
            {
                Focus();
            }
        }

        public void Close()
        {
            Framework.RemoveVisibleRequest(this);
        }
    }

    /// <summary>Where a tool window goes when it has no saved place: its state, or a dock area and how it joins it.</summary>
    public class CyDefaultDockInfo
    {
        public CyDefaultDockInfo(ToolWindowState state)
        {
            State = state;
        }

        public CyDefaultDockInfo(string dock, DockOperationType operation)
        {
            Dock = dock;
            Operation = operation;
        }

        public ToolWindowState State { get; private set; }
        public string Dock { get; private set; }
        public DockOperationType Operation { get; private set; }
    }

    /// <summary>The splash screen shown while the IDE loads its plug-ins, with the step being done.</summary>
    public static class CySplashScreen
    {
        private static Form s_form;
        private static Label s_message;

        public static void ShowSplashScreen()
        {
            if (s_form != null)
            {
                return;
            }
            CyApp app = CyApp.GetCurrentApp();
            s_form = new Form
            {
                FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.CenterScreen, Size = new Size(420, 200),
                ShowInTaskbar = false, TopMost = true, BackColor = Color.White
            };
            Label title = new Label { Dock = DockStyle.Fill, Text = app != null ? app.AppText : string.Empty, TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(FontFamily.GenericSansSerif, 18f) };
            s_message = new Label { Dock = DockStyle.Bottom, Height = 30, TextAlign = ContentAlignment.MiddleLeft };
            s_form.Controls.AddRange(new Control[] { title, s_message });
            s_form.Show();
            Application.DoEvents();
        }

        /// <summary>The step shown under the title; nothing while no splash screen is up.</summary>
        public static void SetMessage(string message)
        {
            if (s_form != null)
            {
                s_message.Text = message;
                Application.DoEvents();
            }
        }

        public static void CloseSplashScreen()
        {
            if (s_form != null)
            {
                s_form.Close();
                s_form.Dispose();
                s_form = null;
            }
        }
    }

    /// <summary>The IDE's help: its file, under the install folder.</summary>
    public class CyDocumentationPlugin
    {
        public const string HelpFileLeafPath = @"docs/norleno.chm";

        private const string PluginGuid = "6F3A2C1E-9B4D-4E7A-8C21-5D0B7E9F4A13";

        /// <summary>The application's documentation plug-in (made on first use); null without an application.</summary>
        public static CyDocumentationPlugin GetAppPlugin()
        {
            CyApp app = CyApp.GetCurrentApp();
            return app == null ? null : app.GetFromDataRepository(PluginGuid, () => new CyDocumentationPlugin());
        }
    }
}
