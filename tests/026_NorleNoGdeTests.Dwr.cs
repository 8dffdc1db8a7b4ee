/*
 * Tests that a project's .cydwr, opened through the framework's document manager, shows the
 * editors of a test-only resource factory registered with the design-wide resources manager. Open
 * first saves a Design.cyprj beside the .cydwr, with or without a device, and then opens and casts
 * the document. The registered Family yields one Clocks editor whose label's Tag points back to
 * the editor, which is how the test reaches that editor from the tab page. The editor keeps its
 * value in the manager's associated data, so undo, save and reopen all act on that data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;
using NorleNo.Gde.Common;
using NorleNo.Gde.DesignWideResources;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// A project's .cydwr opened as the IDE opens it (the GDE plug-in's design-wide resources factory): the host
    /// shows the editors the device family's resource factory hands the project's manager, one tab each (the
    /// family editors come with 022; here one clock editor of the test's family); a setting changed is one undo
    /// step, saved to the file and read back. A project without a device shows the message instead of tabs.
    /// </summary>
    [Collection("serial")]
    public class P026_DwrTests : IDisposable
    {
        private readonly CyApp m_app;
        private readonly NorleNoFramework m_framework = new NorleNoFramework();
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "p026-dwr-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// One factory instance is held so that Dispose removes the same object the constructor
        /// added.
        /// </summary>
        private readonly Family m_family = new Family();

        public P026_DwrTests()
        {
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            CyPlugin.InitializePlugins(new ICyPlugin[] { new ValleRixPlugin() }, m_framework);
            // ResourceFactories is reached through the manager type, so the registration is shared
            // by the whole process and must be in place before any .cydwr is opened.
            CyDWRMgr.ResourceFactories.Add(m_family);
        }

        public void Dispose()
        {
            // The factory is removed before the app goes away, so no later test that opens a
            // .cydwr sees the extra Clocks tab.
            CyDWRMgr.ResourceFactories.Remove(m_family);
            m_app.Dispose();
            // Deletes the project and .cydwr files that Open wrote, together with the folder.
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Saves a fresh Design.cyprj whose SelectedDevice is looked up in the device catalog, or
        /// left null when device is null. It then opens Design.cydwr in the same folder and returns
        /// it as a CyDWREditor. The cast fails if the manager hands back any other document type.
        /// </summary>
        private CyDWREditor Open(string device)
        {
            new LanlaToProjectPSoCExe(Path.Combine(m_dir, "Design.cyprj"))
            {
                SelectedDevice = device == null ? null : CyDcPlugin.GetAppPlugin().DeviceCatalog.GetDevice(device)
            }.Save();
            CyErr err;
            string file = Path.Combine(m_dir, "Design.cydwr");
            Assert.True(m_framework.DocumentManager.OpenFile(file, out err), err.Message);
            ICyDocument doc;
            Assert.True(m_framework.DocumentManager.TryGetDocument(file, out doc));
            return (CyDWREditor)doc;
        }

        [Fact]
        public void TheFamilysEditorsAreShownAndASettingIsUndoneSavedAndReadBack()
        {
            // Family.SupportsDevice accepts every device, so any device the catalog knows gets the
            // Clocks editor.
            CyDWREditor doc = Open("FM0+_S6E1A1");
            // The tabs sit in a TabControl inside the single CyDWRTabControl. Exactly one page,
            // Clocks, is expected because Family yields one editor info.
            TabControl tabs = doc.Controls.OfType<CyDWRTabControl>().Single().Controls.OfType<TabControl>().Single();
            Assert.Equal(new[] { "Clocks" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));

            // The page's first control is the editor's DisplayControl label, and the constructor
            // put the editor in its Tag.
            var editor = (ClockEditor)tabs.TabPages[0].Controls[0].Tag;
            // Two separate sets of 24 and then 48; the single Undo below must bring back 24, so
            // each SetAssociatedData is one undo step.
            editor.SetFrequency("24");
            editor.SetFrequency("48");
            Assert.True(doc.IsModified);
            m_framework.GetCommand(CyCommandIDs.EditUndo).PerformClick();
            Assert.Equal("24", editor.Frequency);
            // Saves and closes so that the next Open reads the value from the file instead of from
            // the live manager.
            doc.Save();
            m_framework.DocumentManager.CloseDocument(doc);

            doc = Open("FM0+_S6E1A1");
            // A freshly opened document starts unmodified, and DisplayedEditor gives back the
            // Clocks editor with the saved 24.
            Assert.False(doc.IsModified);
            Assert.Equal("24", ((ClockEditor)doc.Controls.OfType<CyDWRTabControl>().Single().DisplayedEditor).Frequency);
        }

        [Fact]
        public void AProjectWithoutADeviceShowsThatNoneIsSelected()
        {
            // With no device there is no tab control at all. A single centered text control
            // carries the no-device message instead.
            CyDWREditor doc = Open(null);
            Assert.Equal(NorleNo.Gde.Common.Properties.ValleRixResource.NoDeviceSelected, doc.Controls.OfType<CyCenteredTextControl>().Single().Text);
        }

        /// <summary>
        /// A resource factory for any device that creates no models and offers one editor, named
        /// Clocks, with no image.
        /// </summary>
        private sealed class Family : ICyResourceFactory
        {
            public bool SupportsDevice(ICyDcDevice device) { return true; }
            public IEnumerable<ICyResourceModel> CreateModels(ICyResourceModelMgr dwrMgr) { return new ICyResourceModel[0]; }

            public IEnumerable<Tuple<string, Image, CyDwrEditorCreator>> GetEditorInfos(ICyDcDevice device)
            {
                // The creator gets the manager through its interface. It is cast to CyDWRMgr
                // because ClockEditor needs TryGetAssociatedData and SetAssociatedData.
                yield return Tuple.Create("Clocks", (Image)null, new CyDwrEditorCreator((mgr, fwk) => new ClockEditor((CyDWRMgr)mgr)));
            }
        }

        /// <summary>A family's clock editor: it keeps the clock's frequency in the manager's clock section.</summary>
        private sealed class ClockEditor : ICyResourceEditor
        {
            private readonly CyDWRMgr m_mgr;
            private readonly Label m_view = new Label();

            public ClockEditor(CyDWRMgr mgr)
            {
                m_mgr = mgr;
                // This back-reference lets the test go from the tab page's control to the editor.
                m_view.Tag = this;
            }

            public string Frequency
            {
                get
                {
                    CyDictionary<string, CyResourceEntry> data;
                    // Returns null until a SetFrequency has stored the clocks section; after that
                    // it reads the IMO entry's value.
                    return m_mgr.TryGetAssociatedData(CyResourceDWRKey.DesignWideClocks, out data) ? data["IMO"].Value : null;
                }
            }

            public void SetFrequency(string mhz)
            {
                // Each call replaces the whole clocks section with a new one-entry dictionary
                // instead of editing the existing entry.
                m_mgr.SetAssociatedData(CyResourceDWRKey.DesignWideClocks,
                    new CyDictionary<string, CyResourceEntry> { { "IMO", new CyResourceEntry(mhz) } });
            }

            public string ResourceName { get { return "Clocks"; } }
            public Control DisplayControl { get { return m_view; } }
            public ICyResouceEditorParent Parent { get; set; }
            public IEnumerable<ActiproSoftware.UIStudio.Bar.BarCommandLink> ToolbarLinks { get { yield break; } }
            public int ToolbarLinksCount { get { return 0; } }
            public IEnumerable<ActiproSoftware.UIStudio.Bar.StatusBarPanel> StatusPanels { get { yield break; } }
            /// <summary>
            /// Values go to the manager at once in SetFrequency, so nothing is ever left
            /// uncommitted and CommitChanges has nothing to do.
            /// </summary>
            public bool ContainsUncommitedChanges { get { return false; } }
            public void CommitChanges() { }
            public object UndoHelperObj { get; set; }
            public bool IsUndoRedoValid { get { return true; } }
            public bool CanPrint { get { return false; } }
            public void Print(string documentName) { }
            public void PrintPreview(string documentName) { }
            public void PageSetup(string documentName) { }
            public void Shown() { }
            public void ParentEnter() { }
            public void ParentLeave() { }
            public void GoToLocs(IList<CyDocLoc> locations) { }
            public void GoToLocRange(CyDocLoc begin, CyDocLoc end) { }
            public void ShowLocs(IList<CyDocLoc> locations) { }
            public void HideLocs(IList<CyDocLoc> locations) { }
            /// <summary>
            /// The label is the only resource the editor owns.
            /// </summary>
            public void Dispose() { m_view.Dispose(); }
        }
    }
}
