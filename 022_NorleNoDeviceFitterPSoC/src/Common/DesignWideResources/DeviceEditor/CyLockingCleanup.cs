/*
 * Dialog that lists nets whose locked route information can no longer be applied and lets the user
 * pick which ones to remove. The constructor fills a checked list from the model, and the toolbar
 * buttons check or clear every entry. After the dialog closes, the caller reads the chosen names
 * from CleanupItems.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using NorleNo.Common.Base.Controls;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal partial class CyLockingCleanup : CyDialog
    {
        #region Constructors
        
        public CyLockingCleanup(CyAnalogDeviceModel model)
        {
            m_model = model;
            this.InitializeComponent();
            this.AddHelp("GDE/Locked_Route_Cleanup.htm");
            m_msgLabel.Text = "The nets listed below have locked route information that can no longer be applied. "
                + "Do you want to remove this information for the selected nets?";
            m_checkAllToolStripButton.Click += new EventHandler(m_selectAllToolStripButton_Click);
            m_uncheckAllToolStripButton.Click += new EventHandler(m_deselectAllToolStripButton_Click);

            // Ordinary orphaned nets start unchecked, while the ultra nets added after them start
            // checked, so by default only the ultra nets are selected for removal.
            foreach (string net in m_model.GetAllOrphanedLockedNets())
            {
                m_orphanedRouteList.Items.Add(net, false);
            }
            foreach (string net in m_model.GetAllOrphanedLockedUltraNets())
            {
                m_orphanedRouteList.Items.Add(net, true);
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Evaluated lazily, so the checked items are read from the list box when the caller
        /// enumerates and reflect the state at that moment; the cast to string holds because only
        /// strings are added.
        /// </summary>
        public IEnumerable<string> CleanupItems
        {
            get
            {
                foreach (string s in m_orphanedRouteList.CheckedItems)
                {
                    yield return s;
                }
            }
        }
        #endregion

        #region Private Members

        private void m_selectAllToolStripButton_Click(object sender, EventArgs e)
        {
            this.CheckAll();
        }

        private void m_deselectAllToolStripButton_Click(object sender, EventArgs e)
        {
            this.UnCheckAll();
        }

        /// <summary>
        /// Called by the toolbar handler, and public so callers can check every entry without the
        /// toolbar.
        /// </summary>
        public void CheckAll()
        {
            for (int i = 0; i < m_orphanedRouteList.Items.Count; i++)
            {
                m_orphanedRouteList.SetItemChecked(i, true);
            }
        }

        public void UnCheckAll()
        {
            for (int i = 0; i < m_orphanedRouteList.Items.Count; i++)
            {
                m_orphanedRouteList.SetItemChecked(i, false);
            }
        }

        #endregion

        #region Private Member Variables
        
        private CyAnalogDeviceModel m_model;
        
        #endregion
        #region Private Member Functions

        /// <summary>
        /// Releases the designer's component container before the base form disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Private Member Functions
    }
}
