/*
 * Builds a design with two DMA channels and checks how the PSoC 3/5 DMA model stores and reports
 * channel priorities. The design comes from an inline component definition, and the model is
 * created through reflection because its type is not public. The base class supplies the app, a
 * freshly emptied project folder and the top schematic; the test places instances there,
 * elaborates them and reloads the model. It then sets one priority, resets it and overruns
 * another, checking what the manager stores and what the model reports.
 */
using System;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.DMA;
using NorleNo.Framework;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// Issue 19: the PSoC 3/5 DMA model as the design-wide resources run it (the class is internal: made as its factory
    /// makes it): a design of the test's own with two DMA channels, the model reloaded from it.
    /// </summary>
    [Collection("serial")]
    public class P022_DmaTests : P022_DesignTests
    {
        /// <summary>
        /// The base constructor writes this definition as the .cycomp file in the project folder,
        /// so the library finds the master by this name.
        /// </summary>
        public P022_DmaTests() : base("p022dma", "cy_dma_v1_0",
            "<component name='cy_dma_v1_0'><file type='VERILOG_SOURCE' name='cy_dma_v1_0.v'/>" +
            "<terminal name='drq' direction='input'/></component>")
        {
        }

        [Fact]
        public void OnlyAPriorityOtherThanTheDefaultIsStoredAndOneOutOfRangeIsReported()
        {
            CyComponentMaster master = m_project.Library.GetComponentMaster("cy_dma_v1_0", null);
            // Two instances of one master; each gets its own GUID path, which the model uses as
            // its key below.
            for (int i = 0; i < 2; i++)
            {
                m_top.InsertInst(CyInst.Create(master, CyInst.CreateSymbol(master, m_project), m_top, new CyEditorInstBindContext(m_top)));
            }
            var design = new CyFullDesign();
            CyErr err = design.ElaborateForUnitTest(m_top);
            Assert.True(err.IsOk, err.Message);
            var mgr = new CyDWRMgr();
            // The assertions below bear out how "0,7,2" is read: a channel left alone reports 2 as
            // its default, and 9 is reported as outside 0-7.
            mgr.UpdateSelectedDevice(new P022_MxS40Device(CyDcProcessorType.CM0_PLUS) { DmaPriorities = "0,7,2" });
            var model = (CyDMAModel)Activator.CreateInstance(Type.GetType(
                "NorleNo.Device.FitterPSoC.P35.DesignWideResources.DMA.CyP35DMAModel, NorleNo.Device.FitterPSoC", true), mgr, null);
            // The model must be reloaded from the elaborated design before its instances can be
            // prioritized or queried.
            model.ReloadDesign(design);
            CyInst[] insts = design.FindAllElabInsts().Where(CyDMAModel.IsDMAUnderstoodByDMAWizard).ToArray();
            Assert.Equal(2, insts.Length);
            string id = insts[0].InstGuidPath, other = insts[1].InstGuidPath;

            model.SetPriority(id, new CyPriority(5, false));
            Assert.False(model.GetPriority(id).IsDefault);
            Assert.Equal(5, model.GetPriorityByHierName(insts[0].HierName));   // as the mapper reads it
            Assert.True(model.GetPriority(other).IsDefault);
            Assert.Equal(2, model.GetPriority(other).Priority);

            // Setting the default value with the default flag removes the stored entry instead of
            // storing 2.
            model.SetPriority(id, new CyPriority(2, true));   // back to the default: the entry goes
            Assert.True(mgr.TryGetAssociatedData(CyResourceDWRKey.DMA_PRIORITY_KEY, out CyDictionary<string, CyResourceEntry> stored));
            Assert.False(stored.ContainsKey(id));
            Assert.True(model.GetPriority(id).IsDefault);

            // An out-of-range value is accepted here and only reported by the next ReloadDesign,
            // per instance, so the other instance's message stays empty.
            model.SetPriority(other, new CyPriority(9, false));
            model.ReloadDesign(design);
            Assert.Contains("outside the range 0-7", model.GetErrorMsg(other));
            Assert.Equal(string.Empty, model.GetErrorMsg(id));
            Assert.Equal(-1, model.GetChannelValue(id));   // no build has placed it
        }
    }
}
