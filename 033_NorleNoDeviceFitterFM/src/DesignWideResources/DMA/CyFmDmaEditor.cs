/*
 * Shows the DMA channels of a CyFmDmaModel as rows in a CyFmDmaTV table and writes Enable checkbox
 * changes back to the model. Ids supplies one id per used channel, GetIdInfo fills each row's
 * columns from the model, and GetErrorMsg reports model errors on the Enable column only. The
 * constructor loads rows with table updates suspended, computes errors, then subscribes to
 * EnableChanged; Dispose removes that handler when called with wasUser true.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterFM.DesignWideResources.Chip;
using NorleNo.Common.Base;

#endregion

namespace NorleNo.Device.FitterFM.DesignWideResources.DMA
{
    public class CyFmDmaEditor : CyDWRTVEditor<CyFmDmaModel, CyFmDmaTV>
    {
        /// <summary>
        /// The tab caption is read from the model for the given device, and the lambda defers
        /// construction until it is invoked with a manager and framework; this is the only way to
        /// create the editor, since its constructor is private.
        /// </summary>
        public static Tuple<string, Image, CyDwrEditorCreator> GetSetupInfo(ICyDcDevice device)
        {
            string editorName = CyFmDmaModel.GetResourceName(device);
            return new Tuple<string, Image, CyDwrEditorCreator>(
                        editorName, 
                        FitLib.cyfitlib.DMAImage, 
                        (dwrMgr, fwk) => new CyFmDmaEditor(dwrMgr, fwk));
        }

        private CyFmDmaEditor(ICyResourceEditorMgr dwrMgr, NorleNo.Framework.NorleNoFramework framework)
            : base(dwrMgr, framework, CyResourceType.UDBGroup, new CyFmDmaTV(), FitLib.cyfitlib.DMAEmptyMessage)
        {
            InitializeData();
            DwrTv.EnableChanged += DwrDgv_EnableChanged;
        }

        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                DwrTv.EnableChanged -= DwrDgv_EnableChanged;
            }
            base.Dispose(wasUser);
        }
        
        /// <summary>
        /// Suspending updates around UpdateData(false) lets the table refresh once after all rows
        /// are filled, and errors are computed only after those rows exist.
        /// </summary>
        private void InitializeData()
        {
            DwrTv.SuspendUpdates();
            UpdateData(false);
            DwrTv.ResumeUpdates();
            UpdateErrors();
        }

        /// <summary>
        /// Ids are channel numbers as strings counting up from zero: NumDmaUsed 3 yields "0", "1",
        /// "2", and NumDmaUsed 0 yields no rows.
        /// </summary>
        protected override IEnumerable<string> Ids
        {
            get
            {
                for (int i = 0; i < ResModel.NumDmaUsed; i++)
                {
                    yield return i.ToString();
                }
            }
        }

        protected override void GetIdInfo(string id, Dictionary<string, object> info)
        {
            info.Add(CyFmDmaTV.COL_NAME_VECTOR, id);
            info.Add(CyFmDmaTV.COL_NAME_ENABLE, ResModel.GetEnabled(id));
            info.Add(CyFmDmaTV.COL_NAME_NAME, ResModel.GetDrqDescription(id));
        }

        /// <summary>
        /// Every column except Enable gets an empty message, so model errors are drawn only on the
        /// checkbox cell.
        /// </summary>
        protected override string GetErrorMsg(string id, string colName)
        {
            if (colName != CyFmDmaTV.COL_NAME_ENABLE)
                return string.Empty;

            return ResModel.GetErrorMsg(id);
        }

        #region Overrides
        
        public override Image ResourceImage
        {
            get { return FitLib.cyfitlib.DMAImage; }
        }

	public override string HelpTopic
	{
	    get { return "GDE/DMA_Editor.htm"; }
	} 

        #endregion

        #region Events

        protected override string GoToLocsColumnName
        {
            get { return CyFmDmaTV.COL_NAME_ENABLE; }
        }

        #region DWR Display Table Events

        /// <summary>
        /// Item1 is the channel id string and Item2 is the new checked state, passed straight to
        /// the model.
        /// </summary>
        private void DwrDgv_EnableChanged(object sender, CyValueEventArgs<Tuple<string, bool>> e)
        {
            ResModel.SetEnabled(e.Value.Item1, e.Value.Item2);
        }

        #endregion

        #endregion
    }
}
