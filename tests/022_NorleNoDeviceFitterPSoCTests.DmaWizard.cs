using System;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.P35.DMAWizard;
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
                Assert.Null(CyDMACapability.FromXML("DMA_1", "<DMACapability><Category", null, true, false, false, set, project));
                CyStsMsg notice = Assert.Single(set.Msgs);
                Assert.Equal("M0056", notice.MsgId);
                Assert.Equal(CyStsMsgType.ERROR, notice.MsgType);
                Assert.Equal(project, notice.ProjectID);
            }
        }
    }
}
