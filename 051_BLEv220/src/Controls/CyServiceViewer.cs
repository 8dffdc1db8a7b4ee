/*
 * Shows one GATT service's declaration, primary or secondary, and lets the user choose which other
 * services of the same GATT role it includes. ChangeService stores the service and parameters and
 * redraws the control. User edits are written into the CyServiceExt and saved through
 * SaveProfilesConfig. m_internalUpdate is set while the controls are filled from data, so the
 * handlers don't write anything back. After each redraw or change to the includes, the profile is
 * checked for circular includes, and any loop is flagged on the references label.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BLE_v2_20.Profiles;
using NorleNo.Extensions.Common;

namespace BLE_v2_20.Controls
{
    public partial class CyServiceViewer : UserControl
    {
        #region Private fields
        private CyServiceExt m_service;
        /// <summary>
        /// Set only inside UpdateUI; the handlers return early while it is set, so programmatic
        /// Checked and SetItemChecked calls aren't stored as edits.
        /// </summary>
        private bool m_internalUpdate = false;
        private readonly ErrorProvider m_errorProvider;
        private CyParameters m_parameters;
        #endregion

        #region Events
        /// <summary>
        /// Raised after the user changes the include list, once the new list is saved and checked.
        /// </summary>
        public EventHandler IncludedServicesChanged;
        #endregion

        #region Properties
        public CyParameters Parameters
        {
            get { return m_parameters; }
            set { m_parameters = value; }
        }
        #endregion

        #region Ctor
        public CyServiceViewer()
        {
            InitializeComponent();

            // The error provider belongs to this control and is set never to blink.
            m_errorProvider = new ErrorProvider(this);
            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// UpdateUI reads the profile through parameters whenever service is not null.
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
            // An Unknown declaration is shown as Primary; it isn't written back, because the
            // handlers skip during this update.
            if ((m_service.Declaration == CyEServiceDeclaration.Primary) || (m_service.Declaration == CyEServiceDeclaration.Unknown))
            {
                m_rbPrimary.Checked = true;
            }
            else
            {
                m_rbSecondary.Checked = true;
            }
            // The candidates are all services with this service's GATT role, minus the service
            // itself; index-- rechecks the item that moves into the removed slot.
            List<CyProfileTreeItem> services = Parameters.BleConfiguration.Profile.GetAllServices(m_service.GetGattRoleType());
            //Do not add self service service as reference for self
            for (int index = 0; index < services.Count; index++)
            {
                if (services[index].ID == m_service.ID)
                {
                    services.RemoveAt(index);
                    index--;
                }
            }

            m_chlbReferences.Items.Clear();
            for (int index = 0; index < services.Count; index++)
            {
                m_chlbReferences.Items.Add(services[index]);
            }

            // Only services whose IDs are in IncludedServices are ticked; a null or empty list
            // leaves every item unchecked.
            if (m_service.IncludedServices != null && m_service.IncludedServices.Count > 0)
            {
                for (int index = 0; index < m_chlbReferences.Items.Count; index++)
                {
                    CyServiceExt service = (CyServiceExt)m_chlbReferences.Items[index];
                    if (m_service.IncludedServices.Contains(service.ID))
                    {
                        m_chlbReferences.SetItemChecked(index, true);
                    }
                }
            }
            VerifyCircularServiceInclude();
            m_internalUpdate = false;
        }

        /// <summary>
        /// No checked services are stored as null rather than an empty list; for example, checked
        /// services with IDs 3 and 5 give IncludedServices [3, 5].
        /// </summary>
        private void SaveCheckedServices(List<CyServiceExt> checkedServices)
        {
            if (m_internalUpdate)
            {
                return;
            }

            if (checkedServices.Count == 0)
            {
                m_service.IncludedServices = null;
            }
            else
            {
                m_service.IncludedServices = new List<int>();
                for (int index = 0; index < checkedServices.Count; index++)
                {
                    m_service.IncludedServices.Add(checkedServices[index].ID);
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
            // The local copy keeps a handler removed between the null check and the call from
            // producing a null invocation.
            EventHandler tmpEvent = IncludedServicesChanged;
            if (tmpEvent != null)
            {
                tmpEvent(this, System.EventArgs.Empty);
            }
        }
        #endregion

        #region Control events
        private void m_rbType_CheckedChanged(object sender, EventArgs e)
        {
            // Switching fires CheckedChanged on both buttons; the one being unchecked is ignored,
            // so the declaration is written and saved once.
            if (((RadioButton)sender).Checked == false || m_internalUpdate)
            {
                return;
            }
            m_service.Declaration = m_rbPrimary.Checked ? CyEServiceDeclaration.Primary : CyEServiceDeclaration.Secondary;

            OnDataChanged();
        }

        /// <summary>
        /// ItemCheck fires before CheckedItems reflects the click, so the new set is built by hand;
        /// for example, with A checked and B being ticked, CheckedItems gives [A], and B is added
        /// to give [A, B].
        /// </summary>
        private void m_chlbReferences_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (m_internalUpdate) { return; }

            List<CyServiceExt> checkedServices = new List<CyServiceExt>();
            for (int i = 0; i < m_chlbReferences.CheckedItems.Count; i++)
            {
                checkedServices.Add((CyServiceExt)m_chlbReferences.CheckedItems[i]);
            }

            // handle item change state            
            if (e.CurrentValue == CheckState.Unchecked && e.NewValue == CheckState.Checked)
            {
                checkedServices.Add((CyServiceExt)m_chlbReferences.Items[e.Index]);
            }
            else if (e.CurrentValue == CheckState.Checked && e.NewValue == CheckState.Unchecked)
            {
                checkedServices.Remove((CyServiceExt)m_chlbReferences.Items[e.Index]);
            }
            // The IDs are saved first, so the circular check and the subscribers see the new list.
            SaveCheckedServices(checkedServices);
            VerifyCircularServiceInclude();
            OnIncludedServicesChanged();
        }
        #endregion
    }
}
