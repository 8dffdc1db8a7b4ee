/*
 * Shows a dialog for configuring system clocks and hands a model clone and a resource editor
 * manager to the hosted clock control at construction.
 */
using System.Windows.Forms;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    internal partial class CySystemClocksEditorLeopardBaseDie : CyBigDialog
    {
        private CyP35ClockModel m_modelClone;

        private ICyResourceEditorMgr m_dwrMgr;

        private CySystemClocksEditorLeopardBaseDie()
            : this(null, null, false)
        {
        }

        public CySystemClocksEditorLeopardBaseDie(CyP35ClockModel modelClone,
            ICyResourceEditorMgr dwrMgr, bool locked)
            : base("GDE/Built-in_Clock_Editor.htm")
        {
            this.InitializeComponent();
            // A locked design disables the whole clock control and adds a read-only marker to the
            // title.
            this.m_systemClksEditor.Enabled = !locked;
            if (locked)
            {
                this.Text = "Configure System Clocks [Read Only]";
            }
            m_modelClone = modelClone;
            m_dwrMgr = dwrMgr;

            // Runs last, after the model and manager fields are set, because Initialize receives
            // them.
            UpdateDisplayedDataFromModel();
        }

        private void PerformDispose()
        {
            
        }

        private void UpdateDisplayedDataFromModel()
        {
            m_systemClksEditor.Initialize(this.m_modelClone, this.m_dwrMgr);
        }
    }
}
