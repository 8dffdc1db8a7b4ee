/*
 * Collects conversion messages handed in through ICyPSoCConversionNotifier. On each design reload
 * it writes them to the resource manager's message output before the base reload runs. It then
 * clears the queue and, if requested, marks the project as modified.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Extensions.Gde;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DRC;
using NorleNo.Framework;
using NorleNo.Common.ProjMgmt.DWR;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.DRC
{
    internal class CyP35DRCModel : CyPkDRCModel, ICyPSoCConversionNotifier
    {
        private List<string> m_psocConverstionMessages = new List<string>();
        private bool m_markConverted;

        public CyP35DRCModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
        }

        #region ICyPSoCConverstionNotifier Members

        void ICyPSoCConversionNotifier.AppendToConverstionMessage(string message, bool markConverted)
        {
            m_psocConverstionMessages.Add(message);
            // Each call overwrites the flag, so the last message appended decides whether the
            // project is marked modified.
            m_markConverted = markConverted;
        }

        #endregion

        protected override void ReloadDesignInfo(CyFullDesign design)
        {
            PrintAllMessages();
            base.ReloadDesignInfo(design);
        }
        
        private void PrintAllMessages()
        {
            // With no manager attached, messages stay queued and are printed on a later reload.
            if (m_psocConverstionMessages.Count > 0 && DWRMgr != null)
            {
                 foreach (string msg in m_psocConverstionMessages)
                {
                    DWRMgr.MsgMgr.WriteLine(msg + System.Environment.NewLine);
                }
                // Clearing keeps the same messages from being printed again on the next reload.
                m_psocConverstionMessages.Clear();

                if (m_markConverted)
                {
                    // The modified state can only be set when the manager is the concrete
                    // CyDWRMgr.
                    CyDWRMgr dwrMgr = DWRMgr as CyDWRMgr;
                    if (dwrMgr != null)
                    {
                        dwrMgr.SetIsModifiedState(true);
                    }
                }
            }
        }
    }
}
