/*
 * Drives the design-wide resources editor end to end. A stub PSoC 5 device is installed as the
 * only catalog entry, and a project for it is saved to a per-test temporary directory. The
 * project's .cydwr file is then opened in the IDE, and the clocks tab's editor is checked by type
 * name. A double click on one row opens a modal dialog, where 12 MHz is chosen. Finally the
 * project is reloaded from disk and its clock model must report that frequency. P022_PSoCDevice
 * answers the device, die and architecture interfaces with itself, so one object serves in every
 * role.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Framework;
using NorleNo.Gde.DesignWideResources;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>A PSoC device of the test's own, as the catalog hands it to the design-wide resources.</summary>
    class P022_PSoCDevice : CyDcDeviceParams, ICyDcDevice, ICyDcHardwareDie, ICyDcHardwareArchitecture
    {
        readonly string m_family;
        /// <summary>
        /// Only these four keys are present in Resources, so GetResource returns null for any other
        /// key.
        /// </summary>
        public P022_PSoCDevice(string family) { m_family = family; Resources[CyDevCatRsc.ProductMaxSpeedMHz] = new CyDcResource(67); Resources[CyDevCatRsc.IMO_FREQ] = new CyDcResource(24); Resources[CyDevCatRsc.MaxPLLFreqMHz] = new CyDcResource(67); Resources[CyDevCatRsc.SRAM_KB] = new CyDcResource(8); }
        /// <summary>
        /// Each role property returns this object, so the die, architecture and device parameters
        /// seen through any interface are the same instance.
        /// </summary>
        public CyDcDeviceParams DeviceParams { get { return this; } }
        public ICyDcHardwareDie HardwareDie { get { return this; } }
        public ICyDcHardwareArchitecture HardwareArchitecture { get { return this; } }
        public bool UsesDriverStyleApis { get { return false; } }
        public IEnumerable<ICyDcHardwareDie> HardwareDies { get { return new[] { this }; } }
        public string Name { get { return PartNumber; } }
        public string ArchMemberName { get { return PartNumber; } }
        /// <summary>
        /// The device declares no silicon revisions, and both mappings answer Unknown or -1.
        /// </summary>
        public CyDcSiliconRev GetReverseSiliconRevMapping(int value) { return CyDcSiliconRev.Unknown; }
        public IEnumerable<CyDcSiliconRev> SiliconRevisions { get { return new CyDcSiliconRev[0]; } }
        public int GetSiliconRevMapping(CyDcSiliconRev revision) { return -1; }
        public ICyDcDevice DefaultDevice { get { return this; } }
        public IEnumerable<ICyDcDevice> GetDevices() { return new[] { this }; }
        public IList<CyDcProcessor> AllProcessors { get { return UsableProcessors; } }
        /// <summary>
        /// UsableProcessors holds a single CM0_PLUS entry, so ProcessorType reads element 0 of that
        /// one-item list.
        /// </summary>
        public CyDcProcessorType ProcessorType { get { return UsableProcessors[0].Type; } }
        public ICyDcIpBlocks IpBlocks { get { return null; } }
        public readonly Dictionary<CyDevCatRsc, CyDcResource> Resources = new Dictionary<CyDevCatRsc, CyDcResource>();
        public CyDcResource GetResource(CyDevCatRsc rsc) { return Resources.TryGetValue(rsc, out CyDcResource r) ? r : null; }
        public string Family { get { return m_family; } }
        /// <summary>
        /// For the family "PSoC5" this gives "P022-PSoC5", which Name and ArchMemberName reuse.
        /// </summary>
        public string PartNumber { get { return "P022-" + m_family; } }
        /// <summary>
        /// Family checks are exact, case-sensitive string comparisons: "PSoC5" makes only IsPSoC5
        /// true.
        /// </summary>
        public bool IsPSoC3 { get { return m_family == "PSoC3"; } }
        public bool IsPSoC5 { get { return m_family == "PSoC5"; } }
        public bool IsPSoC4() { return m_family == "M0S8"; }
        public ICyDcMarketingSeries MarketingSeries { get; } = new P008_Series { Name = "TEST" };
        /// <summary>
        /// The package has one pin with a single pad, pad 0, that has no IO capability.
        /// </summary>
        public CyPinPackage PinPackage { get; } = new CyPinPackage(new[] { new CyPin("1", new[] { new CyPad(0, true, CyIOCapability.CY_IO_CAP_NONE, new CyFixedFunction[0]) }) });
        public uint GetSiliconID() { return 0; }
        public int GetSiliconRevMapping() { return -1; }
        public CyBlockRegMap RegisterMap { get { return null; } }
        public CyDcSiliconRev Revision { get { return CyDcSiliconRev.Production; } }
        public IList<CyDcProcessor> UsableProcessors { get; } = new[] { new CyDcProcessor(CyDcProcessorType.CM0_PLUS) };
    }

    /// <summary>
    /// A PSoC 5 project's design-wide resources opened in the IDE started with its plug-ins file (the PSoC fitter's plug-in
    /// registers the families' resource factories): the P35 clock editor is among the tabs; the IMO set to 12 MHz in the
    /// system clocks dialog is saved with the project, and the fitter's clock model reads it from the saved file.
    /// </summary>
    [Collection("serial")]
    public class P022_DwrEditorTests : IDisposable
    {
        readonly NorleNo.NorleNoApp m_app;
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each test instance writes to its
        /// own directory.
        /// </summary>
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "p022-dwr-" + Guid.NewGuid().ToString("N"));
        readonly P022_PSoCDevice m_device = new P022_PSoCDevice("PSoC5");

        public P022_DwrEditorTests()
        {
            // The app must exist before its plug-in's DeviceCatalog is replaced, and the directory
            // must exist before the test saves into it.
            P043_IdeTests.InstallForTest();
            m_app = NorleNo.NorleNoApp.CreateUnitTestApp(Path.Combine(Path.GetDirectoryName(typeof(CyApp).Assembly.Location), "..", "conf", "norleno.plugins"));
            CyDcPlugin.GetAppPlugin().DeviceCatalog = new P033_Catalog(m_device);
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            m_app.Dispose();
            // The delete is recursive so that the saved project and .cydwr files go with the
            // directory.
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void TheFamilysClockEditorIsShownAndAClockChangedThereReachesTheFitter()
        {
            const string Imo = "CEF43CFB-0213-49b9-B980-2FFAB81C5B47";
            // The .cydwr path below is built next to this project file, and the open at the next
            // step succeeds only if Save wrote it there.
            new LanlaToProjectPSoCExe(Path.Combine(m_dir, "Design.cyprj")) { SelectedDevice = m_device }.Save();
            CyErr err;
            string file = Path.Combine(m_dir, "Design.cydwr");
            NorleNoFramework framework = NorleNoFramework.MainFramework;
            Assert.True(framework.DocumentManager.OpenFile(file, out err), err.Message);
            ICyDocument doc;
            Assert.True(framework.DocumentManager.TryGetDocument(file, out doc));
            // Single() fails unless the editor holds exactly one tab control.
            ICyResourceEditor clocks = ((CyDWREditor)doc).Controls.OfType<CyDWRTabControl>().Single().GetEditor(NorleNo.Device.FitLib.cyfitlib.Clocks);
            Assert.Equal("CyP35ClockEditor", clocks.GetType().Name);

            // A double click on the IMO's row opens the system clocks dialog: 12 MHz chosen there, then OK.
            var tv = (CyDWRIDTV)clocks.GetType().GetProperty("DwrTv").GetValue(clocks);
            // The current cell selects the row whose double click opens the dialog; the same id is
            // looked up in the clock model at the end.
            tv.CurrentCell = tv.GetRow(Imo).Cells[0];
            Exception failure = null;
            // The dialog is modal, so the reflected OnDoubleClick call blocks until it closes. The
            // Windows Forms timer ticks on the same UI thread inside the dialog's message loop,
            // and its handler fills in and confirms the dialog every 50 ms until one is found.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal);
                    if (form != null)
                    {
                        // The timer is stopped first so a later tick cannot act on the dialog a
                        // second time.
                        timer.Stop();
                        try
                        {
                            var freq = (ComboBox)form.Controls.Find("m_freqComboBox", true).Single();
                            freq.SelectedItem = new CyFrequency(12, CyFrequency.MHZ_UNIT);
                            P008_ParamEditTests.Click(form, "cyOkButton1");
                        }
                        catch (Exception e)
                        {
                            // The failure is kept and the form closed so the blocking call returns
                            // instead of hanging; the assertion after the loop reports it.
                            failure = e;
                            form.Close();
                        }
                    }
                };
                timer.Start();
                // OnDoubleClick is protected, so it is invoked by reflection on the tree view.
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tv, new object[] { EventArgs.Empty });
            }
            Assert.Null(failure);
            // The document is saved and closed so the checks below see only what reached disk.
            doc.Save();
            framework.DocumentManager.CloseDocument(doc);

            // The fitter reads the project as saved.
            var project = (LanlaToProjectPSoCExe)LanlaToProject.Load(Path.Combine(m_dir, "Design.cyprj")).Value;
            var model = project.DWRMgr.GetResourceModel<ICyClockModel>(CyResourceType.Clock);
            // The expected value is 12 MHz expressed in Hz (12e6), compared to 3 decimal places.
            Assert.Equal(12e6, model.GetClockActualFreq(Imo).GetFrequencyIn(CyFrequency.HZ_UNIT), 3);
        }
    }
}
