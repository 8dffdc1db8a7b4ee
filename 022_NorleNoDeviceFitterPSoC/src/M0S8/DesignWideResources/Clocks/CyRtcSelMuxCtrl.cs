/*
 * Clock-mux editor that replaces itself with a gray notice when the RTC select signal can't be
 * edited. Initialize runs the base setup, then sets m_enabled from the components resource model
 * and the RTC select clock info. While m_enabled is false, PutModelDataInEditor skips the base
 * refresh, because the child controls have been cleared.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Components;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyRtcSelMuxCtrl : CyMuxControl
    {
        /// <summary>
        /// Starts true, so any refresh before Initialize behaves like the base class.
        /// </summary>
        bool m_enabled = true;

        protected override void PutModelDataInEditor()
        {
            if (m_enabled)
            {
                base.PutModelDataInEditor();
            }
        }

        public override void Initialize(CyHobtoClockModel modelClone, ICyResourceEditorMgr dwrMgr, string signalId, string name)
        {
            base.Initialize(modelClone, dwrMgr, signalId, name);

            var rtcQueryInfo = (CyM0S8ClockInfoRTC_Sel)modelClone.GetClockInfoQueryByID(SignalId);

            var compsModel = dwrMgr.GetResourceModel<DralaZaModel>(CyResourceType.DESIGN_WIDE_RESOURCE_COMPONENTS);
            var selectedBootVersion = compsModel.GetSelectedBootVersion();
            // Enabled when no boot version is selected, when the selected one is 5.0 or later, or
            // when SrcClkID is non-empty; for example, version 4.x with an empty SrcClkID disables
            // it.
            m_enabled = (null == selectedBootVersion) ||
                        selectedBootVersion.Version.CompareTo(new CyVersion(5, 0)) >= 0 ||
                        rtcQueryInfo.SrcClkID != "";

            if (!m_enabled)
            {
                Controls.Clear();
                CurrentColor = Color.Gray;
                var message = new CyCenteredTextControl();
                message.Text = cyp3fit.SysClkEditorDisabedTextAlleMexVersion5;
                message.Dock = DockStyle.Fill;
                message.Font = Font;
                message.BackColor = Color.Transparent;
                Controls.Add(message);
            }
        }
    }
}
