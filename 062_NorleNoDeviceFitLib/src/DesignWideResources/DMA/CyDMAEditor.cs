// Written from its callers (the PSoC 3/5, PSoC 4 and MxS40 resource factories, the MxS40 DMA editor): the DMA tab of
// the design-wide resources editor, a row per DMA instance of the design with its priority and the channel the last
// build gave it. Where the family lets the user choose (SetupInfoEditable), a priority chosen is stored in the model;
// else (SetupInfoReadonly) the table only shows them.
using System;
using System.Collections.Generic;
using System.Drawing;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources.DMA
{
    public class CyDMAEditor : CyDWRTVEditor<CyDMAModel, CyDMATV>
    {
        public static Tuple<string, Image, CyDwrEditorCreator> SetupInfoEditable
        {
            get { return new Tuple<string, Image, CyDwrEditorCreator>(cyfitlib.DMA, cyfitlib.DMAImage, (dwrMgr, fwk) => new CyDMAEditor(dwrMgr, fwk, new CyDMATV(true))); }
        }

        public static Tuple<string, Image, CyDwrEditorCreator> SetupInfoReadonly
        {
            get { return new Tuple<string, Image, CyDwrEditorCreator>(cyfitlib.DMA, cyfitlib.DMAImage, (dwrMgr, fwk) => new CyDMAEditor(dwrMgr, fwk, new CyDMATV(false))); }
        }

        protected CyDMAEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework, CyDMATV dwrTv)
            : base(dwrMgr, framework, CyResourceType.DMA, dwrTv, cyfitlib.DMAEmptyMessage)
        {
            if (ResModel != null)
            {
                DwrTv.Priorities = ResModel.PriorityInfo.GetValidPriorities();
            }
            DwrTv.PriorityChanged += DwrTv_PriorityChanged;
            UpdateDataFromModel();
        }

        protected override IEnumerable<string> Ids
        {
            get { return ResModel != null ? ResModel.InstIDs : new string[0]; }
        }

        /// <summary>The instance's name, its priority and its channel (unassigned until a build gives it one).</summary>
        protected override void GetIdInfo(string id, Dictionary<string, object> info)
        {
            NorleNo.Common.Db.GarreTec.CyInst inst = ResModel.GetInstance(id);
            info[CyDMATV.InstanceNameColName] = inst != null ? inst.HierName : id;
            info[CyDMATV.PriorityColName] = ResModel.GetPriority(id);
            int channel = ResModel.GetChannelValue(id);
            info[CyDMATV.ChannelNumColName] = channel == -1 ? cyfitlib.UnassignedBuildRequired : channel.ToString();
        }

        protected override string GetErrorMsg(string id, string colName)
        {
            return colName == CyDMATV.PriorityColName ? ResModel.GetErrorMsg(id) : string.Empty;
        }

        protected override string GoToLocsColumnName
        {
            get { return CyDMATV.PriorityColName; }
        }

        public override Image ResourceImage
        {
            get { return cyfitlib.DMAImage; }
        }

        public override string HelpTopic
        {
            get { return "GDE/DMA_Editor.htm"; }
        }

        /// <summary>The device's default priority is stored as no choice.</summary>
        private void DwrTv_PriorityChanged(object sender, CyValueEventArgs<Tuple<string, CyPriority>> e)
        {
            int priority = e.Value.Item2.Priority;
            ResModel.SetPriority(e.Value.Item1, new CyPriority(priority, priority == ResModel.PriorityInfo.Default));
        }

        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                DwrTv.PriorityChanged -= DwrTv_PriorityChanged;
            }
            base.Dispose(wasUser);
        }
    }
}
