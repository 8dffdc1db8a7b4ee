/*
 * Shows one service's declaration type and which other services of the same GATT role it includes,
 * and writes user edits back to that service. ChangeService binds the service and parameters and
 * rebuilds the controls. While rebuilding, m_internalUpdate is set so the handlers ignore the
 * events raised by changes made in code. Each change to a check mark rebuilds the full list of
 * included service IDs, saves the profile configuration, checks again for circular includes and
 * raises IncludedServicesChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using BLE_v3_64.Profiles;

namespace BLE_v3_64.Controls
{
    public partial class CyServiceViewer : UserControl
    {
        #region Members

        private CyServiceExt m_service;
        /// <summary>
        /// True only during UpdateUI, so the radio button and list handlers skip events raised by
        /// changes made in code.
        /// </summary>
        private bool m_internalUpdate;
        private readonly ErrorProvider m_errorProvider;
        private CyParameters m_parameters;
        #endregion

        #region Properties
        public CyParameters Parameters
        {
            get { return m_parameters; }
            set { m_parameters = value; }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised after each user change to the included services, once the change has been saved
        /// and checked for loops.
        /// </summary>
        public EventHandler IncludedServicesChanged;
        #endregion

        # region Constructor
        public CyServiceViewer()
        {
            InitializeComponent();
            
            m_errorProvider = new ErrorProvider(this);
            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }
  

        #endregion
        #region Public methods
        /// <summary>
        /// Nothing is shown until this is called; UpdateUI returns early while the service is null.
        /// </summary>
        public void ChangeService(CyServiceExt service, CyParameters parameters)
        {
            m_service = service;
            m_parameters = parameters;
            UpdateUI();
        }
        #endregion

        #region Private methods

        private void UpdateUI()
        {
            if (m_service == null)
            {
                return;
            }

            m_internalUpdate = true;

            // Service type
            if (m_service.Declaration == CyEServiceDeclaration.Primary || m_service.Declaration == CyEServiceDeclaration.NA)
            {
                // A service whose declaration is NA is shown as primary.
                m_rbPrimary.Checked = true;
            }
            else
            {
                m_rbSecondary.Checked = true;
            }

            // Services
            List<CyProfileTreeItem> services = Parameters.BleConfiguration.Profile.GetAllServices(m_service.GetGattRoleType());

            // remove itself
            for (int i = 0; i < services.Count; i++)
            {
                // The service cannot include itself; the i-- makes the loop test the element that
                // shifts into slot i after a removal.
                if (services[i].ID == m_service.ID)
                {
                    services.RemoveAt(i);
                    i--;
                }
            }

            m_chlbReferences.Items.Clear();
            for (int i = 0; i < services.Count; i++)
            {
                m_chlbReferences.Items.Add(services[i]);
            }

            // Both a null list and an empty list mean the service includes nothing, and then no
            // item is checked.
            if (m_service.IncludedServices != null && m_service.IncludedServices.Count > 0)
            {
                for (int i = 0; i < m_chlbReferences.Items.Count; i++)
                {
                    CyServiceExt service = (CyServiceExt)m_chlbReferences.Items[i];
                    if (m_service.IncludedServices.Contains(service.ID))
                    {
                        m_chlbReferences.SetItemChecked(i, true);
                    }

                }
            }

            // Shows an error on the references label if the current includes form a loop.
            VerifyCircularServiceInclude();

            m_internalUpdate = false;
        }

        private void SaveCheckedServices(List<CyServiceExt> checkedServices)
        {
            if (m_internalUpdate)
            {
                return;
            }
            
            // An empty selection stores null rather than an empty list, which UpdateUI treats the
            // same way; otherwise the IDs are stored in the order given.
            if (checkedServices.Count == 0)
            {
                m_service.IncludedServices = null;
            }
            else
            {
                m_service.IncludedServices = new List<int>();
                for (int i = 0; i < checkedServices.Count; i++)
                {
                    m_service.IncludedServices.Add(checkedServices[i].ID);
                }
            }

            OnDataChanged();
        }
        
        private void OnDataChanged()
        {
            Parameters.SaveProfilesConfig();
        }
 
        private void VerifyCircularServiceInclude()
        {
            CyCustErr err = Parameters.BleConfiguration.Profile.VerifyCircularServiceInclude(m_service);
            m_errorProvider.SetError(m_lblReferences, err.IsOK ? string.Empty : ResourceGen.ServiceIncludeLoopError);
        }

        private void OnIncludedServicesChanged()
        {
            EventHandler handler = IncludedServicesChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Events handlers

        /// <summary>
        /// Service type changed
        /// </summary>
        private void m_rbType_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton type = (RadioButton)sender;
            // CheckedChanged fires on both the button being cleared and the button being set;
            // acting only on the newly checked one saves once per switch.
            if (!type.Checked || m_internalUpdate)
            {
                return;
            }

            m_service.Declaration = m_rbPrimary.Checked ? CyEServiceDeclaration.Primary : CyEServiceDeclaration.Secondary;

            OnDataChanged();
        }

        /// <summary>
        /// Service referenced services changed
        /// </summary>
        private void m_chlbReferences_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before CheckedItems reflects the click, so the handler copies the
            // current checks and applies the pending change itself.
            if (m_internalUpdate)
            {
                return;
            }

            List<CyServiceExt> selectedItems = new List<CyServiceExt>();
            for (int i = 0; i < m_chlbReferences.CheckedItems.Count; i++)
            {
                selectedItems.Add((CyServiceExt)m_chlbReferences.CheckedItems[i]);
            }

            // For example, if A is checked and the user checks B, CheckedItems holds only A, and B
            // is added here to give A and B.
            if (e.CurrentValue == CheckState.Unchecked && e.NewValue == CheckState.Checked)
            {
                // Add item
                selectedItems.Add((CyServiceExt)m_chlbReferences.Items[e.Index]);
            }
            else if(e.CurrentValue == CheckState.Checked && e.NewValue == CheckState.Unchecked)
            {
                // Remove item
                selectedItems.Remove((CyServiceExt)m_chlbReferences.Items[e.Index]);
            }


            SaveCheckedServices(selectedItems);

            // Runs after the save, because the loop check reads the included services just written
            // to the service.
            VerifyCircularServiceInclude();
            OnIncludedServicesChanged();
        }
        
        #endregion
        

  
        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
