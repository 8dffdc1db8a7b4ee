/*
 * One test feeds a truncated XML string to the DMA capability parser. It checks that the parser
 * returns null and posts a single error notice carrying the given project id. The other test
 * starts a unit-test IDE app and builds and saves a workspace whose PSoC 5 project holds one DMA
 * instance, then opens it. It drives the modal DMA wizard from a WinForms timer, because the
 * command that opens the wizard does not return while the wizard is shown. The wizard's private
 * controls are reached through reflection by field name, so renaming those fields breaks the test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitterPSoC.P35.DMAWizard;
using NorleNo.Framework;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>The DMA wizard's reading of a component's DMA capability file.</summary>
    public class P022_DmaCapabilityTests
    {
        [Fact]
        public void AMalformedCapabilityFileIsRefusedWithTheNoticeOfItsProject()
        {
            var mgr = new CyStsMsgMgr(CyStsMsgLevel.LEVEL_9, CyStsMsgType.ALL);
            using (var set = new CyStsMsgNoticeSet(mgr))
            {
                Guid project = Guid.NewGuid();
                // The string ends inside an unclosed element, so it is not well-formed XML; the
                // parser returns null rather than throwing and reports through the notice set.
                Assert.Null(CyDMACapability.FromXML("DMA_1", "<DMACapability><Category", null, true, false, false, set, project));
                // Assert.Single fails unless exactly one message was posted, and returns that
                // message for the checks below.
                CyStsMsg notice = Assert.Single(set.Msgs);
                Assert.Equal("M0056", notice.MsgId);
                Assert.Equal(CyStsMsgType.ERROR, notice.MsgType);
                Assert.Equal(project, notice.ProjectID);
            }
        }
    }

    /// <summary>
    /// The DMA wizard in the IDE (its plug-in added to the plug-ins file): a workspace whose PSoC 5 project holds a DMA
    /// component is open; the wizard opens from its command, and for the DMA, SRAM to SRAM with one transaction descriptor
    /// of 64 bytes, gives the code that configures the channel.
    /// </summary>
    [Collection("serial")]
    public class P022_DmaWizardTests : IDisposable
    {
        readonly NorleNo.NorleNoApp m_app;
        /// <summary>
        /// A new GUID in "N" format, 32 hex digits, gives each test instance its own folder, which
        /// Dispose deletes.
        /// </summary>
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "p022-dmaw-" + Guid.NewGuid().ToString("N"));

        public P022_DmaWizardTests()
        {
            // The plugins file is found relative to the test assembly's folder, one level up in
            // conf; the dtd folder beside conf is read below.
            string shipped = Path.Combine(Path.GetDirectoryName(typeof(CyApp).Assembly.Location), "..", "conf", "norleno.plugins");
            P043_IdeTests.InstallForTest();
            m_app = NorleNo.NorleNoApp.CreateUnitTestApp(shipped);
            // The test's install holds the capability files' schema, as the install does.
            File.Copy(Path.Combine(Path.GetDirectoryName(shipped), "..", "dtd", "cydmacapability.xsd"), Path.Combine(m_app.InstallLocation, "dtd", "cydmacapability.xsd"), true);
            // The schematic is saved into this subfolder later, and Save needs the folder to
            // exist.
            Directory.CreateDirectory(Path.Combine(m_dir, "TopDesign"));
        }

        public void Dispose()
        {
            // The app is disposed before the folder is deleted; the recursive delete removes the
            // saved workspace, project and schematic.
            m_app.Dispose();
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Reads private instance fields only; GetField returns null for an unknown name, so a
        /// misspelled field ends in a NullReferenceException.
        /// </summary>
        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void TheWizardOpensFromItsCommandAndGivesTheCodeOfTheDma()
        {
            var device = new P022_PSoCDevice("PSoC5");
            // The catalog is replaced by one holding only this device, so the project's selected
            // device is the one it knows.
            CyDcPlugin.GetAppPlugin().DeviceCatalog = new P033_Catalog(device);
            File.WriteAllText(Path.Combine(m_dir, "cy_dma_v1_0.cycomp"), "<component name='cy_dma_v1_0'><file type='VERILOG_SOURCE' name='cy_dma_v1_0.v'/>" +
                "<terminal name='drq' direction='input'/></component>");
            var project = new LanlaToProjectPSoCExe(Path.Combine(m_dir, "p.cyprj")) { SelectedDevice = device };
            string topFile = Path.Combine(m_dir, "TopDesign", "TopDesign.cysch");
            var top = new CySchematic("TopDesign", project, topFile);
            CyComponentMaster master = project.Library.GetComponentMaster("cy_dma_v1_0", null);
            top.InsertInst(CyInst.Create(master, CyInst.CreateSymbol(master, project), top, new CyEditorInstBindContext(top)));
            CyErr err;
            // err is only read when Save failed and set it; on success it may be null.
            Assert.True(top.Save(topFile, true, out err), err == null ? null : err.Message);
            project.TopComponent = (LanlaToComponent)project.AddPath(Path.GetDirectoryName(topFile));
            var wrkspc = new LanlaToWrkspc(Path.Combine(m_dir, "w.cywrk"));
            Assert.True(wrkspc.AddProject(project).IsOk);
            Assert.True(wrkspc.Save().IsOk);
            // Opens the saved workspace by its virtual name, as the IDE would.
            CallaLio.GetAppPlugin().OpenItem(wrkspc.VirtualName);

            string code = null;
            Exception failure = null;
            // A WinForms timer ticks on the UI thread, whose message loop the modal wizard keeps
            // running, so the handler finds and drives the wizard while RaiseCommand is still
            // waiting on it.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    // Ticks that come before the wizard is shown find no visible modal form and
                    // return, leaving the timer running.
                    Form wizard = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal);
                    if (wizard == null)
                    {
                        return;
                    }
                    // Stopped first, so a later tick cannot drive the same wizard again.
                    timer.Stop();
                    // Any exception, including a failed assertion, is kept rather than raised
                    // inside the tick handler; it is checked after the command returns.
                    try
                    {
                        var pages = Field<ActiproSoftware.Wizard.Wizard>(wizard, "m_wizardControl");
                        Assert.Equal(1, pages.SelectedIndex);   // the design analyzed: Getting Started
                        pages.SelectedIndex = 2;                // the global settings: SRAM to SRAM, one descriptor
                        pages.SelectedIndex = 3;
                        var tds = Field<CyTableViewBase>(wizard, "m_tdTable");
                        // The table is indexed as column, then row; the column indexes come from
                        // the wizard's own fields, and row 0 is the one descriptor.
                        tds[Field<int>(wizard, "m_lengthColIndex"), 0].Value = "64";
                        tds[Field<int>(wizard, "m_sourceColIndex"), 0].Value = "&src[0]";
                        tds[Field<int>(wizard, "m_dstColIndex"), 0].Value = "&dst[0]";
                        // Moving to the last page makes the wizard produce the code read below.
                        pages.SelectedIndex = 4;
                        code = Field<TextBox>(wizard, "m_generatedCodeTextBox").Text;
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                    // The wizard is closed whether or not the steps succeeded, so the modal loop
                    // ends and RaiseCommand can return.
                    wizard.Close();
                };
                timer.Start();
                Assert.True(NorleNoFramework.MainFramework.RaiseCommand(CyCommandID.ObtainID("Tools", "DMA Wizard")));
            }
            Assert.Null(failure);
            // The checked lines carry the values typed into the descriptor table: length 64,
            // source &src[0], destination &dst[0].
            Assert.Contains("cy_dma_v1_0_1_Chan = cy_dma_v1_0_1_DmaInitialize(cy_dma_v1_0_1_BYTES_PER_BURST", code);
            Assert.Contains("CyDmaTdSetConfiguration(cy_dma_v1_0_1_TD[0], 64, CY_DMA_DISABLE_TD, CY_DMA_TD_INC_SRC_ADR | CY_DMA_TD_INC_DST_ADR);", code);
            Assert.Contains("CyDmaTdSetAddress(cy_dma_v1_0_1_TD[0], LO16((uint32)&src[0]), LO16((uint32)&dst[0]));", code);
            Assert.Contains("CyDmaChEnable(cy_dma_v1_0_1_Chan, 1);", code);
        }
    }
}
