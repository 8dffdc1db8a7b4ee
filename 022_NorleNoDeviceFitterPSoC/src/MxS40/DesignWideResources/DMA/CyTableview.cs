using System;
using System.Collections.Generic;
using System.Drawing;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitLib.DesignWideResources.DMA;
using NorleNo.Device.FitLib.DesignWideResources.GlobalSignals;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.GlobalSignals;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Systems;
using NorleNo.Device.FitLib.DesignWideResources.Interrupts;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Chip;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer;
using NorleNo.Device.FitLib;
using NorleNo.Framework;
using cyfitlib=NorleNo.Device.FitLib.cyfitlib;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks;
 
 
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.DMA
{
    /// <summary>
    /// This table view adds a DMA block column and places it just before the channel number column.
    /// </summary>
    public class CyMxS40DMATV : CyDMATV
    {
        public const string DMABlockColName = "DMABlock";

        /// <summary>
        /// Constructor for the MxS40 DMA table view.
        /// </summary>
        public CyMxS40DMATV()
            : base(false)
        {
        }

        /// <summary>
        /// Sets up the columns to be displayed for in the CyDMATV.
        /// </summary>
        public override void SetupColumns()
        {
            base.SetupColumns();

            // base sorter
            CyDMAColumnComparer baseSorter = new CyDMAColumnComparer(DefaultComparer);

            // Removing the channel column and adding it back after the new column puts it last,
            // directly after the block column. CreateRow depends on this order when it inserts the
            // block cell second from last.
            CyTableViewColumn channelCol = Columns["ChannelNum"];
            Columns.Remove(channelCol);
            CyTableViewColumn col = new CyTableViewColumn();
            ((CyTableViewTextCell)col.HeaderCell).Text = cyp3fit.MxS40_DMAHeaderText_BlockNum;
            col.Readonly = true;
            col.Name = DMABlockColName;
            col.SizeMode = default(CyTableViewSizeMode);
            col.SortAutomatically = true;
            // The block column sorts with the same comparer wrapper as the base columns.
            col.Comparer = baseSorter.Compare;
            Columns.Add(col);
            Columns.Add(channelCol);
        }

        protected override CyTableViewRow CreateRow()
        {
            CyTableViewRow row = base.CreateRow();

            // Can't add a new cell in edit. Have to reconstruct the row. Add cell into known row and then
            // reconstruct the row with the newly added cell. A little wacky, but don't find other approach
            // that worked.
            List<CyTableViewCell> list = new List<CyTableViewCell>();
            list.AddRange(row.Cells);
            // The new text cell goes second from last, which lines it up with the block column
            // that SetupColumns puts before the channel column. If the column order changes, this
            // index has to change with it.
            list.Insert(list.Count - 1, new CyTableViewTextCell(false));
            // Building a new row from the extended cell list gives the row one cell for each
            // column.
            return new CyTableViewRow(list.ToArray());
        }
    }

}
namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.DMA
{
/// <summary>
/// Represents the editor used to provide a GUI for displaying channel/priority assignments in
/// a table view.
/// </summary>
public class CyMxS40DMAEditor : CyDMAEditor
{
    #region Static Members

    /// <summary>
    /// Gets the static setup information.
    /// </summary>
    public static Tuple<string,Image, CyDwrEditorCreator> SetupInfo
    {
        get
        {
            // The creator lambda is how the private constructor gets called. A new Tuple is
            // returned on every read.
            return new Tuple<string, Image, CyDwrEditorCreator>(
                cyfitlib.DMA,
                cyfitlib.DMAImage,
                (dwrMgr, fwk) => new CyMxS40DMAEditor(dwrMgr, fwk));
        }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor for the MxS40 DMA Editor.
    /// </summary>
    /// <param name="dwrMgr">The resource editor manager.</param>
    private CyMxS40DMAEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework)
        : base(dwrMgr, framework, new CyMxS40DMATV())
    {
    }

    #endregion

    #region Base Class Overrides

    /// <summary>
    /// Overriden to get the MxS40-specific information for each DMA instance (if displayed).
    /// </summary>
    /// <param name="id">DMA instance hier name.</param>
    /// <param name="info">Dictionary of column name to value to be added to.</param>
    protected override void GetIdInfo(string id, Dictionary<string, object> info)
    {
        base.GetIdInfo(id, info);

        // Both lookups cast ResModel to CyMxS40DMAModel and will throw if the editor is attached
        // to any other model type.
        int blockId = ((CyMxS40DMAModel) ResModel).GetBlockValue(id);
        int chanId = ((CyMxS40DMAModel)ResModel).GetChannelValue(id);
        // The base class may already have set ChannelNum, so an indexer overwrites it with the
        // channel within its block. A value of -1 means there is no fitter result yet, and the
        // unassigned text is shown instead.
        info["ChannelNum"] = chanId == -1 ? cyfitlib.UnassignedBuildRequired : chanId.ToString();
        // Add throws if the base class already wrote this key.
        info.Add(CyMxS40DMATV.DMABlockColName, blockId == -1 ? cyfitlib.UnassignedBuildRequired : blockId.ToString());
    }

    #endregion    

}
}
namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.DMA
{
    public class CyMxS40DMAModel : CyDMAModel
    {
        /// <summary>
        /// Constructor for the MxS40 DMA model.
        /// </summary>
        /// <param name="dwrMgr">The resource model manager.</param>
        public CyMxS40DMAModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            :base(dwrMgr, framework)
        {
        }

        /// <summary>
        /// Looks up fitter results by the instance hierarchical name first. If that fails, it tries
        /// the name with "_DW" appended. It returns null when the instance or both keys are
        /// missing.
        /// </summary>
        protected override CyPair<int, int> GetChannelAndPriorityData(string id)
        {
            // Determine instance name
            CyInst inst = GetInstance(id);
            if (inst != null)
            {
                string name = inst.HierName;
                CyPair<int, int> pair;
                // Attempt to retrieve name
                if(FitterResults.TryGetValue(name, out pair))
                {
                    return pair;
                }
                
                // Try attaching a '_DW' suffix
                foreach (string guidPath in FitterResults.Keys)
                {
                    if (guidPath == string.Format("{0}_DW", name))
                    {
                        return FitterResults[guidPath];
                    }
                }
            }
            return null;
        }

        public int GetBlockValue(string id)
        {
            CyPair<int,int> blockAndChannel = GetBlockAndChannel(id);
            return (blockAndChannel != null) ? blockAndChannel.First : -1;
        }

        /// <summary>
        /// Returns the channel within its block instead of the flat channel number the base class
        /// returns. Callers that want the flat number have to use base.GetChannelValue.
        /// </summary>
        public override int GetChannelValue(string guidPath)
        {
            CyPair<int, int> blockAndChannel = GetBlockAndChannel(guidPath);
            return (blockAndChannel != null) ? blockAndChannel.Second : -1;
        }

        private CyPair<int,int> GetBlockAndChannel(string id)
        {
            int dmaBlockNumber = -1;
            int channelNumber = -1;
            int channel = base.GetChannelValue(id);
            // A flat channel of -1, or no selected device, gives null, and the callers turn that
            // into -1.
            if (channel != -1 &&
                DWRMgr != null && DWRMgr.SelectedDevice != null)
            {
                // GetIPBlockInfo is assumed to return a non-null block, because HwCount is read
                // without a null check.
                ICyHardwareIPBlock dmaCommon = DWRMgr.SelectedDevice.IpBlocks.GetIPBlockInfo("m4cpuss");
                if (dmaCommon.HwCount > 0)
                {
                    // The channel count of die 0 is used as the size of every block. For example,
                    // with a CH_NR of 16, flat channel 21 becomes block 1, channel 5. A CH_NR of 0
                    // would throw on the division, and a value that is not numeric throws in
                    // int.Parse.
                    int chanNumForFirstBlock = int.Parse(dmaCommon.GetParameterValueDie(0, "DW.CH_NR"));
                    dmaBlockNumber = channel / chanNumForFirstBlock;
                    channelNumber = channel % chanNumForFirstBlock;
                    return new CyPair<int, int>(dmaBlockNumber, channelNumber);
                }
            }
            return null;
        }
    }
}
