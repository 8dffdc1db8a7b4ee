/*
 * Builds a start page with a link table in the left pane of a split container and an embedded web
 * browser in the right pane. Each clickable row stores a delegate and a data value, and a left
 * click on the row's text passes that value to the delegate. The delegate then navigates the
 * browser, raises a framework command, clones a kit workspace or opens a recent project. The table
 * is built lazily in OnLoad, so UpdateRecentPrjsList and the kit updates depend on PopulateTable
 * having run first. Kit rows are rebuilt when the add-in manager raises AddinsRefreshed, which the
 * refresh button beside the Kits row triggers through RefreshKits. Every bulk row change is
 * wrapped in SuspendBoundsUpdates/ResumeBoundsUpdates, and a nested call leaves resuming to the
 * caller that suspended.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.GUI.Properties;
using NorleNo.Framework;
using NorleNo.Framework.Properties;

namespace NorleNo.StartPage
{
    public class CyStartPageControl : UserControl
    {

        #region Constants

        /// <summary>
        /// These are const because NavigateError uses the getting-acquainted link as a switch case
        /// label, which must be a compile-time constant.
        /// </summary>
        private const string m_newThisVersionLink = @"http://www.vendor.example/whats-new-psoc-creator-42";
        private const string m_gettingAcquaintedLink = @"http://www.vendor.example/getting-started-psoc-4.1";
        private const string m_newsAndInformationLink = @"http://www.vendor.example/psoc-creator-start-page";

        #endregion

        #region Class Members

        /// <summary>
        /// These are computed once at type initialization from the install location, so
        /// CyApp.GetCurrentApp() must already return an app when this type is first touched.
        /// </summary>
        private static readonly string s_internalDocumentsDir = Path.Combine(CyApp.GetCurrentApp().InstallLocation, @"documentation", "internal");
        private static readonly string s_documentsDir = Path.Combine(CyApp.GetCurrentApp().InstallLocation, @"documentation");
        /// <summary>
        /// Local HTML pages in the internal documentation folder; the kits page is the data of the
        /// Kits sub-header row.
        /// </summary>
        private static readonly string s_psocCreatorLink = Path.Combine(s_internalDocumentsDir, "psoc_creator.html");
        private static readonly string s_kitsLink = Path.Combine(s_internalDocumentsDir, "kits.html");

        #endregion

        #region Private Members

        /// <summary>
        /// Designer container, disposed in Dispose only when it is non-null.
        /// </summary>
        private IContainer components;
        private SplitContainer splitContainer1;
        private Panel panel1;
        /// <summary>
        /// ActiveX browser docked in Panel2; its initial state is loaded from the resource file in
        /// InitializeComponent.
        /// </summary>
        private AxSHDocVw.AxWebBrowser m_webBrowser;
        private readonly NorleNoFramework m_framework;

        /// <summary>
        /// Created by InitTable on the first PopulateTable call; it stays null until the control
        /// has loaded.
        /// </summary>
        private CyStartPageTable m_table;
        /// <summary>
        /// Both header rows are recreated on every PopulateTable call and then refilled in place by
        /// UpdateKitsGUI and UpdateRecentPrjsList.
        /// </summary>
        private CyKitsRow m_kitsSubHeaderRow;
        private CyHeaderStartPageRow m_recentHeaderRow;

        #endregion

        /// <summary>
        /// PerformDispose runs first, while the browser and table still exist, so their event
        /// handlers are removed before components and the base control are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PerformDispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Panel1 of the split container is fixed at 260 pixels. panel1 is added after the split
        /// container, so under WinForms reverse z-order docking it takes its top strip first and
        /// the split container fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CyStartPageControl));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_webBrowser = new AxSHDocVw.AxWebBrowser();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_webBrowser)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.SystemColors.Window;
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.m_webBrowser);
            this.splitContainer1.Size = new System.Drawing.Size(1057, 599);
            this.splitContainer1.SplitterDistance = 260;
            this.splitContainer1.TabIndex = 22;
            this.splitContainer1.TabStop = false;
            // 
            // m_webBrowser
            // 
            this.m_webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_webBrowser.Enabled = true;
            this.m_webBrowser.Location = new System.Drawing.Point(0, 0);
            this.m_webBrowser.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_webBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_webBrowser.OcxState")));
            this.m_webBrowser.Size = new System.Drawing.Size(791, 597);
            this.m_webBrowser.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.MinimumSize = new System.Drawing.Size(833, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1057, 0);
            this.panel1.TabIndex = 24;
            // 
            // CyStartPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "CyStartPageControl";
            this.Size = new System.Drawing.Size(1057, 599);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_webBrowser)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Silent suppresses the browser's script error dialogs. The handlers subscribed here are
        /// removed again in PerformDispose. The table is not built here; OnLoad builds it.
        /// </summary>
        public CyStartPageControl(NorleNoFramework framework)
        {
            InitializeComponent();
            TabStop = false;

            m_webBrowser.Silent = true;
            m_framework = framework;
            m_webBrowser.NewWindow3 += m_webBrowser_NewWindow3;

            // The add-in manager may be absent, in which case kits are never refreshed through the
            // event.
            CyAddinManager pm = CyAddinManager.GetAppPlugin();
            if (pm != null)
            {
                pm.AddinsRefreshed += AddinsRefeshed;
            }
        }

        /// <summary>
        /// The table has a single read-only column that fills its whole width and cannot be resized
        /// or reordered.
        /// </summary>
        private void InitTable()
        {
            m_table = new CyStartPageTable();
            m_table.MouseClickedTable += m_table_MouseClickedTable;
            splitContainer1.Panel1.Controls.Add(m_table);

            var col = new CyTableViewColumn(100)
                {
                    FillWeight = 100,
                    Reorderable = false,
                    Resizable = false,
                    SizeMode = CyTableViewSizeMode.Fill,
                };
            col.Readonly = true;

            m_table.Columns.Add(col);
        }

        /// <summary>
        /// Rebuilds every row from scratch. Bounds updates stay suspended until the end, so layout
        /// is recalculated once rather than after each row. Empty-text rows act as spacers between
        /// sections.
        /// </summary>
        private void PopulateTable()
        {
            if (m_table == null)
            {
                InitTable();
            }

            m_table.SuspendBoundsUpdates();

            m_table.Rows.Clear();
            var learn = new CyHeaderStartPageRow("Learn");
            learn.Rows.Add(new CyClickableStartPageRow<string>("Getting Acquainted", SetWebpageUrl, m_gettingAcquaintedLink));
            m_table.Rows.Add(learn);
            m_table.Rows.Add(new CyStartPageRow(string.Empty));

            CyHeaderStartPageRow start = new CyHeaderStartPageRow("Start");
            // These two commands are raised synchronously, inside the click handler.
            start.Rows.Add(new CyClickableStartPageRow<CyCommandID>(Resource1.CreatNewPrjText, RaiseCommand, CallaLio.NewProjectId));
            start.Rows.Add(new CyClickableStartPageRow<CyCommandID>(Resource1.OpenExistingPrjText, RaiseCommand, CallaLio.OpenWkspId));

            // The example-design command goes through InvokeRaiseCommand, so it runs later from
            // the app's message queue, after the click handler has returned.
            start.Rows.Add(new CyClickableStartPageRow<CyCommandID>(Resource1.ExampleDesignText, InvokeRaiseCommand, CallaLio.ExampleDesignId));

            // The Kits row must exist before UpdateKitsGUI runs, because that method fills this
            // row's children.
            m_kitsSubHeaderRow = new CyKitsRow(Resource1.KitsTopicText, RefreshKits, SetWebpageUrl, s_kitsLink);
            start.Rows.Add(m_kitsSubHeaderRow);

            m_table.Rows.Add(start);
            m_table.Rows.Add(new CyStartPageRow(string.Empty));

            // Kits are filled here only if the add-ins are already loaded; otherwise the
            // AddinsRefreshed event fills them later. Updates are suspended at this point, so
            // UpdateKitsGUI leaves resuming to this method.
            var pm = CyAddinManager.GetAppPlugin();
            if (pm != null && pm.AreAddinsLoaded)
            {
                UpdateKitsGUI(pm.Kits);
            }

            m_recentHeaderRow = new CyHeaderStartPageRow("Recent");
            m_table.Rows.Add(m_recentHeaderRow);

            LanlaToSettings settings = CyApp.AquireSettings<LanlaToSettings>();
            // GetList is passed NumRecentFiles as the count of recent projects to list.
            UpdateRecentPrjsList(settings.RecentPrjs.GetList(DocumentManagerSettings.NumRecentFiles));

            m_table.Rows.Add(new CyStartPageRow(string.Empty));

            m_table.ResumeBoundsUpdates();
        }

        /// <summary>
        /// Only a left click on the contents area of a clickable row acts. Header rows, spacer rows
        /// and blank space beside the text do nothing, and the refresh button is handled by
        /// CyKitsCell.OnMouseClick instead.
        /// </summary>
        private void m_table_MouseClickedTable(object sender, CyTableViewMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            switch (e.Info.Type)
            {
                case CyTableViewBase.CyHitTestType.Contents:
                    {
                        var clickableRow = e.Info.Row as CyClickableStartPageRow;
                        if (clickableRow != null)
                        {
                            clickableRow.PerformClick();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Removes the handlers added in the constructor and InitTable. m_table is null when the
        /// control was never loaded.
        /// </summary>
        private void PerformDispose()
        {
            CyAddinManager pm = CyAddinManager.GetAppPlugin();
            if (pm != null)
            {
                pm.AddinsRefreshed -= AddinsRefeshed;
            }

            m_webBrowser.NewWindow3 -= m_webBrowser_NewWindow3;

            if (m_table != null)
            {
                m_table.MouseClickedTable -= m_table_MouseClickedTable;
            }
        }

        /// <summary>
        /// Any request to open a new window with a non-empty URL is cancelled and the URL opened in
        /// the default browser instead. If that fails, the error is reported through the app's
        /// message manager. An empty URL is left for the browser to handle.
        /// </summary>
        private void m_webBrowser_NewWindow3(object sender, AxSHDocVw.DWebBrowserEvents2_NewWindow3Event e)
        {
            if (!string.IsNullOrEmpty(e.bstrUrl))
            {
                e.cancel = true;
                CyErr err = CyWinShell.OpenUrlInDefaultBrowser(e.bstrUrl, 0);
                if (err.IsNotOk)
                {
                    CyBrowserMessages.CannotOpenWebpage(CyApp.CurrentMsgMgr, e.bstrUrl, err.Message);
                }
            }
        }

        /// <summary>
        /// When raised from a thread other than the app's UI thread, the update is posted to that
        /// thread with BeginInvoke, so the rows are changed there.
        /// </summary>
        private void AddinsRefeshed(object sender, EventArgs e)
        {
            CyApp currentApp = CyApp.GetCurrentApp();
            if (currentApp.InvokeRequired)
            {
                currentApp.BeginInvoke(new MethodInvoker(_addinsRefreshed));
            }
        }

        /// <summary>
        /// Runs on the UI thread after the post. IsDisposed is checked because the control may have
        /// been disposed before the posted call runs.
        /// </summary>
        private void _addinsRefreshed()
        {
            var pm = CyAddinManager.GetAppPlugin();
            if (pm != null && !IsDisposed)
            {
                UpdateKitsGUI(pm.Kits);
            }
        }

        /// <summary>
        /// Table state saved by RefreshKits and consumed once by the next UpdateKitsGUI call, which
        /// clears it.
        /// </summary>
        private CyTableViewNoSelectionState m_kitState;

        /// <summary>
        /// Runs when the refresh button is clicked. It clears the kit rows, shows the searching
        /// text and hides the button, then asks the add-in manager to reload. While the button is
        /// hidden, IsRefreshButtonHot is false, so further clicks do not reach this method. Results
        /// come back through AddinsRefreshed and UpdateKitsGUI.
        /// </summary>
        private void RefreshKits()
        {
            var pm = CyAddinManager.GetAppPlugin();

            m_table.SuspendBoundsUpdates();

            m_kitState = CyTableViewNoSelectionState.Save(m_table);

            m_kitsSubHeaderRow.Rows.Clear();
            m_kitsSubHeaderRow.Cells[0].Value = Resource1.SearchingForKitsText;
            m_kitsSubHeaderRow.DisplayRefreshButton = false;

            m_table.ResumeBoundsUpdates();

            pm.RefreshAddins();
        }

        /// <summary>
        /// Rebuilds the kit rows. It suspends and resumes bounds updates only when no caller has
        /// already suspended them. Kits with DisplayOnStartPage false are skipped.
        /// </summary>
        private void UpdateKitsGUI(IEnumerable<CyKitInfo> kits)
        {
            if (m_table == null)
            {
                return;
            }

            var resumeBoundsUpdate = !m_table.BoundsUpdatesSuspended;
            if (resumeBoundsUpdate)
            {
                m_table.SuspendBoundsUpdates();
            }

            m_kitsSubHeaderRow.Rows.Clear();
            
            foreach (var kit in kits)
            {
                if (kit.DisplayOnStartPage)
                {
                    CyStartPageRow kRow;
                    // A valid kit opens its documentation file in the browser. An invalid kit gets
                    // a plain grey row with a tooltip built from the application product name and
                    // the kit's version string.
                    if (kit.Valid)
                    {
                        kRow = new CyClickableStartPageRow<string>(kit.DisplayName, SetWebpageUrl, kit.DocFilePath);
                    }
                    else
                    {
                        kRow = new CyStartPageRow(kit.DisplayName);
                        kRow.Cells[0].ToolTipText = string.Format(Resource1.IncompatableKitToolTipFormatString,
                            Application.ProductName, kit.ProductVersionString);

                        kRow.DefaultCellStyle = new CyTableViewStyle();
                        kRow.DefaultCellStyle.ForeColor = SystemColors.GrayText;
                    }

                    m_kitsSubHeaderRow.Rows.Add(kRow);

                    // Workspace rows are added under every shown kit, valid or not; each one
                    // clones and opens its path, which is also shown as the tooltip.
                    foreach (string path in kit.Workspaces)
                    {
                        var pRow = new CyClickableStartPageRow<string>(Path.GetFileName(path), CloneAndOpenPrj, path);
                        pRow.Cells[0].ToolTipText = path;
                        kRow.Rows.Add(pRow);
                    }
                }
            }

            // Only direct kit rows are counted. For example, two kits that both have
            // DisplayOnStartPage false leave Count at 0, and the header reads NoKitsTopicText.
            m_kitsSubHeaderRow.Cells[0].Value = m_kitsSubHeaderRow.Rows.Count == 0
                ? Resource1.NoKitsTopicText
                : Resource1.KitsTopicText;
            m_kitsSubHeaderRow.DisplayRefreshButton = true;

            // When RefreshKits saved a state, Restore is called in place of ResumeBoundsUpdates.
            if (resumeBoundsUpdate)
            {
                if (m_kitState != null)
                {
                    m_kitState.Restore(m_table);
                }
                else
                {
                    m_table.ResumeBoundsUpdates();
                }
            }

            m_kitState = null;
        }

        /// <summary>
        /// Assumes PopulateTable has already run, because m_table and m_recentHeaderRow are used
        /// without null checks. The list is rebuilt in the order given.
        /// </summary>
        internal void UpdateRecentPrjsList(IEnumerable<string> recentPrjs)
        {
            var resumeBoundsUpdate = !m_table.BoundsUpdatesSuspended;
            if (resumeBoundsUpdate)
            {
                m_table.SuspendBoundsUpdates();
            }

            m_recentHeaderRow.Rows.Clear();
            foreach (string prjPath in recentPrjs)
            {
                // Doubling '&' is the usual escape for text drawn with mnemonic prefixes, so "A&B"
                // displays with its ampersand. The tooltip keeps the unescaped full path.
                var row = new CyClickableStartPageRow<string>(Path.GetFileName(prjPath).Replace("&", "&&"), OpenRecentProject, prjPath);
                row.Cells[0].ToolTipText = prjPath;
                m_recentHeaderRow.Rows.Add(row);

            }

            if (resumeBoundsUpdate)
            {
                m_table.ResumeBoundsUpdates();
            }
        }

        /// <summary>
        /// Used for the learn link, the kits page and kit documentation; the error handler is
        /// attached before each navigation.
        /// </summary>
        private void SetWebpageUrl(string url)
        {
            m_webBrowser.NavigateError += NavigateError;
            m_webBrowser.Navigate(url);
        }

        /// <summary>
        /// Only a failure of the getting-acquainted URL is handled: the browser falls back to the
        /// local quick start guide in the documentation folder. Errors for any other URL are left
        /// alone.
        /// </summary>
        private void NavigateError(object sender, AxSHDocVw.DWebBrowserEvents2_NavigateErrorEvent e)
        {
            var webBrowser = sender as AxSHDocVw.AxWebBrowser;
            if (webBrowser != null && e != null && e.uRL != null && !string.IsNullOrEmpty(e.uRL.ToString()))
            {
                switch (e.uRL.ToString())
                {
                    case m_gettingAcquaintedLink:
                        // The handler is removed before the fallback navigation starts.
                        webBrowser.NavigateError -= NavigateError;
                        webBrowser.Navigate(Path.Combine(s_documentsDir, "quick_start_guide.mht"));
                        break;
                }
            }
        }

        private void RaiseCommand(CyCommandID cmdId)
        {
            m_framework.RaiseCommand(cmdId);
        }

        /// <summary>
        /// The command's bool result is discarded because the call is only posted to the app's
        /// message queue.
        /// </summary>
        private void InvokeRaiseCommand(CyCommandID cmdId)
        {
            CyApp.Current.BeginInvoke(new Func<CyCommandID, bool>(m_framework.RaiseCommand), cmdId);
        }

        /// <summary>
        /// The workspace path travels in the command's Tag, which is where CloneAndOpenPrjClicked
        /// and OpenPrjClicked read it back.
        /// </summary>
        private void CloneAndOpenPrj(string path)
        {
            var cmd = m_framework.GetCommand(CyStartPagePlugin.CloneAndOpenPrjId);
            cmd.Tag = path;
            m_framework.RaiseCommand(cmd);
        }

        private void OpenRecentProject(string prjCanonicalPath)
        {
            var prjMgr = CallaLio.GetAppPlugin();
            prjMgr.RaiseRecentPrjCmd(prjCanonicalPath);
        }

        /// <summary>
        /// The cast requires Tag to hold a string; any other type throws.
        /// </summary>
        internal void OpenPrjClicked(CyCommandClickedEventArgs e)
        {
            string path = (string)e.Command.Tag;
            CallaLio prjMgr = CallaLio.GetAppPlugin();
            prjMgr.OpenKitWorkspace(path);
        }

        /// <summary>
        /// An invalid workspace is ignored without a message. Otherwise the user picks a
        /// destination folder, starting at the new-project default location, and Cancel does
        /// nothing.
        /// </summary>
        internal void CloneAndOpenPrjClicked(CyCommandClickedEventArgs e)
        {
            string path = (string)e.Command.Tag;
            CallaLio prjMgr = CallaLio.GetAppPlugin();
            if (prjMgr.IsKitWorkspaceValid(path))
            {
                string shortName = Path.GetFileName(path);
                CyFolderBrowserDialog fbd = new CyFolderBrowserDialog();
                fbd.Description = string.Format(Resource1.CloneKitFormatString, shortName);
                fbd.SelectedPath = CyApp.AquireSettings<CyNewProjectDialogSettings>().DefaultLocation;
                if (fbd.ShowDialog(this) == DialogResult.OK)
                {
                    prjMgr.CloneAndOpenKitWorkspace(path, fbd.SelectedPath);
                }
            }
        }

        /// <summary>
        /// Settings are fetched again on every access rather than cached.
        /// </summary>
        private static CyDocumentManagerSettings DocumentManagerSettings
        {
            get
            {
                return CyApp.AquireSettings<CyDocumentManagerSettings>();
            }
        }

        /// <summary>
        /// Picks a link by startup state. If the auto page is off, it takes the local page.
        /// Otherwise, while the count is 0 to 3, it takes the getting-acquainted link when no other
        /// install folder exists and the what's-new link when one does; from count 4 it takes the
        /// news link. Example: at count 3 a sibling folder exists, so what's-new is picked and the
        /// count becomes 4; the next load picks news.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            string makeSureIgnored;
            if (!DocumentManagerSettings.ShowAutoPageAtStartup)
            {
                makeSureIgnored = s_psocCreatorLink;
            }
            else
            {
                if (StartupPageViewCount > 3)
                {
                    makeSureIgnored = m_newsAndInformationLink;
                }
                else if (!OtherCreatorVersionsInstalled)
                {
                    makeSureIgnored = m_gettingAcquaintedLink;
                }
                else
                {
                    makeSureIgnored = m_newThisVersionLink;
                }
                StartupPageViewCount++; //this includes incorrectly counting when the user shuts off the autopage
            }

            // The browser always opens the getting-acquainted link, and the table is built only
            // now, on load.
            string link = m_gettingAcquaintedLink;
            SetWebpageUrl(link);

            PopulateTable();
        }

        /// <summary>
        /// True when the parent of AppDataPath contains any directory other than AppDataPath
        /// itself. Any exception, such as a missing or unreadable folder, yields false.
        /// </summary>
        private bool OtherCreatorVersionsInstalled
        {
            get
            {
                try
                {
                    string parentDir = Path.GetDirectoryName(CyApp.AppDataPath);
                    IEnumerable<string> siblingDirs = Directory.EnumerateDirectories(parentDir);
                    foreach (var directory in siblingDirs)
                    {
                        if (directory != CyApp.AppDataPath)
                        {
                            return true;
                        }
                    }
                }
                catch 
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Width of the left link pane; the designer sets it to 260.
        /// </summary>
        public int SplitterDistance
        {
            get
            {
                return splitContainer1.SplitterDistance;
            }
            set
            {
                splitContainer1.SplitterDistance = value;
            }
        }

        /// <summary>
        /// Read and incremented in OnLoad only when the auto page is enabled; its initial value
        /// comes from whoever sets it.
        /// </summary>
        public int StartupPageViewCount { get; set; }

        /// <summary>
        /// A tree-style table with no lines, headers or expand buttons, drawn in the message box
        /// font.
        /// </summary>
        private class CyStartPageTable : CyTableView<CyTableViewRowSelector>
        {
            public CyStartPageTable()
            {
                Dock = DockStyle.Fill;
                ShowLines = false;
                ShowRootLine = false;
                DrawFocusRect = false;
                ShowRootPlusMinus = false;
                Font = SystemFonts.MessageBoxFont;
                ColumnHeadersVisible = false;
                RowHeadersVisible = false;
                TabStop = true;
                RowSizeMode = CyTableViewSizeMode.Default;
                DefaultCellStyle.BorderStyle = ButtonBorderStyle.None;
                BackColor = SystemColors.Window;
            }

            /// <summary>
            /// Shows a hand cursor over a clickable row's text or over the visible refresh button,
            /// and otherwise defers to the base cursor logic.
            /// </summary>
            protected override void UpdateCursor(CyHitTestInfo info)
            {
                if (info.Type == CyHitTestType.Contents && info.Row is CyClickableStartPageRow)
                {
                    Cursor = Cursors.Hand;
                    CursorWasSetByTable = true;
                }
                else if (info.Type == CyHitTestType.Cell)
                {
                    var kitsCell = info.Cell as CyKitsCell;
                    if (kitsCell != null && kitsCell.IsRefreshButtonHot)
                    {
                        Cursor = Cursors.Hand;
                        CursorWasSetByTable = true;
                    }
                    else
                    {
                        base.UpdateCursor(info);
                    }
                }
                else
                {
                    base.UpdateCursor(info);
                }
                
            }

            /// <summary>
            /// Exposes the protected current hit info so cells can check it in OnMouseEnter.
            /// </summary>
            public CyHitTestInfo CurrentHitInfo
            {
                get
                {
                    return CurrentInfo;
                }
            }
        }

        /// <summary>
        /// Base for all rows: not selectable and holding one text cell. Empty text gives a spacer
        /// row.
        /// </summary>
        private class CyStartPageRow : CyTableViewRow
        {
            public CyStartPageRow(string text)
                : this(new CyTableViewTextCell(true, text))
            {
            }

            public CyStartPageRow(CyTableViewTextCell cell)
            {
                Selectable = false;
                Expanded = false;

                Cells.Add(cell);
            }
        }

        /// <summary>
        /// The header font is 1.3 times the message box font size, for example 9 pt becomes 11.7
        /// pt.
        /// </summary>
        private class CyHeaderStartPageRow : CyStartPageRow
        {
            public CyHeaderStartPageRow(string text)
                : base(text)
            {
                DefaultCellStyle = new CyTableViewStyle();
                DefaultCellStyle.Font = new Font(SystemFonts.MessageBoxFont.FontFamily,
                    SystemFonts.MessageBoxFont.Size * 1.3f);
            }

            /// <summary>
            /// The setter ignores its value. Even the base constructor's Expanded = false
            /// dispatches here, so headers start expanded and cannot collapse.
            /// </summary>
            public override bool Expanded
            {
                get
                {
                    return base.Expanded;
                }
                set
                {
                    base.Expanded = true;
                }
            }
        }

        /// <summary>
        /// PerformClick is what the table's click handler calls on a left click over the row's
        /// contents.
        /// </summary>
        private abstract class CyClickableStartPageRow : CyStartPageRow
        {
            public abstract void PerformClick();

            protected CyClickableStartPageRow(string text)
                : base(new CyClickableStartPageCell(text))
            {
            }

            protected CyClickableStartPageRow(CyClickableStartPageCell cell)
                : base(cell)
            {
            }
        }

        /// <summary>
        /// Draws its text underlined in the hot-track colour while the mouse is over the text
        /// itself, not over the whole cell.
        /// </summary>
        private class CyClickableStartPageCell : CyTableViewTextCell
        {
            private bool m_isHot;
            private bool IsHot
            {
                get
                {
                    return m_isHot;
                }
                set
                {
                    if (m_isHot != value)
                    {
                        m_isHot = value;
                        if (OwningTable != null)
                        {
                            OwningTable.Invalidate(this);
                        }
                    }
                }
            }

            public CyClickableStartPageCell(string text)
                : base(true, text)
            {
            }

            protected override void OnMouseEnter()
            {
                var startPageTable = OwningTable as CyStartPageTable;
                if (startPageTable != null && startPageTable.CurrentHitInfo != null)
                {
                    // If the mouse is moving from another element directly into 
                    // our area, we can go ahead and get hot right away.
                    if (startPageTable.CurrentHitInfo.Cell == this
                        && startPageTable.CurrentHitInfo.Type == CyTableViewBase.CyHitTestType.Contents)
                    {
                        IsHot = true;
                    }
                }

                base.OnMouseEnter();
            }

            /// <summary>
            /// Hot only while over the contents area; moving onto the blank part of the cell clears
            /// it.
            /// </summary>
            protected override void OnMouseMove(CyTableViewMouseEventArgs e)
            {
                IsHot = e.Info.Type == CyTableViewBase.CyHitTestType.Contents;
                base.OnMouseMove(e);
            }

            protected override void OnMouseLeave()
            {
                IsHot = false;
                base.OnMouseLeave();
            }

            /// <summary>
            /// The style is copied so the shared style stays unchanged, and the underlined font is
            /// disposed once drawing is done.
            /// </summary>
            protected override void DrawContents(Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style)
            {
                if (IsHot)
                {
                    using (var hotFont = new Font(style.Font, FontStyle.Underline))
                    {
                        var tempStyle = new CyTableViewStyle(style);
                        tempStyle.Font = hotFont;
                        tempStyle.ForeColor = SystemColors.HotTrack;
                        base.DrawContents(g, clipBounds, contentBounds, tempStyle);
                    }
                }
                else
                {
                    base.DrawContents(g, clipBounds, contentBounds, style);
                }
            }

            protected Rectangle TextBounds { get; set; }

            /// <summary>
            /// Measures the text with the inherited style. TextBounds starts at the content's
            /// top-left with the measured size, so 40-pixel-wide text in a 250-pixel column leaves
            /// a 40-pixel-wide hit area.
            /// </summary>
            protected override void SetContentBounds(int x, int y, int width, int height)
            {
                base.SetContentBounds(x, y, width, height);
                using (var graphics = OwningTable.CreateGraphics())
                {
                    var textInfo = new CyTableViewTextCell.CyTextInfo(graphics, Text, InheritedStyle, ContentBounds);
                    TextBounds = new Rectangle(ContentBounds.Location, textInfo.TextSize);
                }
            }

            /// <summary>
            /// Contents hits are limited to the text rectangle, which narrows both the hot state
            /// and the clickable area.
            /// </summary>
            public override bool IsHittingContents(Point pt)
            {
                return TextBounds.Contains(pt);
            }
        }

        /// <summary>
        /// Adds a refresh button drawn just right of the text; it lies outside TextBounds, so
        /// hovering the button does not make the text hot.
        /// </summary>
        private class CyKitsCell : CyClickableStartPageCell
        {
            private bool m_refreshButtonHot;
            private MethodInvoker m_refreshKits;
            private bool m_refreshButtonDisplayed = true;

            public CyKitsCell(string text, MethodInvoker refreshKits)
                : base(text)
            {
                m_refreshKits = refreshKits;
            }

            /// <summary>
            /// False whenever the button is hidden, even if the mouse is over its area.
            /// </summary>
            public bool IsRefreshButtonHot
            {
                get
                {
                    return m_refreshButtonHot && DisplayRefreshButton;
                }
            }

            /// <summary>
            /// Invalidates the cell even when the value is unchanged.
            /// </summary>
            public bool DisplayRefreshButton
            {
                get { return m_refreshButtonDisplayed; }
                set
                {
                    m_refreshButtonDisplayed = value;
                    if (OwningTable != null)
                    {
                        OwningTable.Invalidate(this);
                    }
                }
            }

            /// <summary>
            /// A square whose side is the content height. Example: text right edge 120 and content
            /// at Y 40 with height 20 gives (120, 40, 20, 20).
            /// </summary>
            private Rectangle CalcRefreshButtonBounds(Rectangle contentBounds)
            {
                var textBounds = TextBounds;

                //x is the right side of the text plus one extra height (height == width)
                //y is the top of the column cell, not the text because the image will
                //be the same height as the cell not the text.

                var buttonBounds = new Rectangle(textBounds.Right, contentBounds.Y,
                                                 contentBounds.Height, contentBounds.Height);
                return buttonBounds;

            }

            protected override void OnMouseMove(CyTableViewMouseEventArgs e)
            {
                // The location is converted with PointFromClient before testing against bounds
                // built from ContentBounds.
                var pt = OwningTable.PointFromClient(this, e.Location);
                Rectangle buttonBounds = CalcRefreshButtonBounds(ContentBounds);

                // Redraws only when the hot state changes.
                bool isHot = buttonBounds.Contains(pt);
                if (isHot != m_refreshButtonHot)
                {
                    m_refreshButtonHot = isHot;
                    if (OwningTable != null)
                    {
                        OwningTable.Invalidate(this);
                    }
                }

                base.OnMouseMove(e);
            }

            /// <summary>
            /// Clicking the button refreshes the kits. The table's own handler ignores this click
            /// because the button is not part of the contents area.
            /// </summary>
            protected override void OnMouseClick(CyTableViewMouseEventArgs e)
            {
                if (IsRefreshButtonHot)
                {
                    m_refreshKits();
                }

                base.OnMouseClick(e);
            }

            protected override void OnMouseLeave()
            {
                if (m_refreshButtonHot)
                {
                    m_refreshButtonHot = false;
                    if (OwningTable != null)
                    {
                        OwningTable.Invalidate(this);
                    }
                }

                base.OnMouseLeave();
            }

            /// <summary>
            /// The image is centred in the button square, so a 16x16 image in a 20x20 square is
            /// offset by 2 pixels on each side. It is drawn before the text.
            /// </summary>
            protected override void DrawContents(Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style)
            {
                if (DisplayRefreshButton)
                {
                    var refreshImage = Resource1.RefreshImage;
                    var buttonBounds = CalcRefreshButtonBounds(contentBounds);

                    //center the image
                    var imgBounds = new Rectangle(buttonBounds.X + (buttonBounds.Width - refreshImage.Width) / 2,
                                                  buttonBounds.Y + (buttonBounds.Height - refreshImage.Height) / 2,
                                                  refreshImage.Width, refreshImage.Height);
                    g.DrawImage(refreshImage, imgBounds);
                }

                base.DrawContents(g, clipBounds, contentBounds, style);
            }
        }

        /// <summary>
        /// Stores a handler and its data value; PerformClick passes the value to the handler.
        /// </summary>
        private class CyClickableStartPageRow<T> : CyClickableStartPageRow
        {
            private Action<T> m_clickHandler;
            private T m_data;

            public CyClickableStartPageRow(string text, Action<T> clickHandler, T data)
                : base(text)
            {
                m_clickHandler = clickHandler;
                m_data = data;
            }

            protected CyClickableStartPageRow(CyClickableStartPageCell cell, Action<T> clickHandler, T data)
                : base(cell)
            {
                m_clickHandler = clickHandler;
                m_data = data;
            }

            public override void PerformClick()
            {
                m_clickHandler.Invoke(m_data);
            }
        }

        /// <summary>
        /// The Kits sub-header: clicking its text opens the kits page, and its cell carries the
        /// refresh button.
        /// </summary>
        private class CyKitsRow : CyClickableStartPageRow<string>
        {
            public CyKitsRow(string text, MethodInvoker refreshKits, Action<string> clickHandler, string data)
                : base(new CyKitsCell(text, refreshKits), clickHandler, data)
            {
            }

            /// <summary>
            /// The cast always succeeds, because the constructor supplies a CyKitsCell as the only
            /// cell.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            public bool DisplayRefreshButton
            {
                get
                {
                    return ((CyKitsCell)Cells[0]).DisplayRefreshButton;
                }
                set
                {
                    ((CyKitsCell)Cells[0]).DisplayRefreshButton = value;
                }
            }
        }
    }
}
