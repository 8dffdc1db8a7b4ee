/*
 * Edits one GATT service's declaration type and the list of other services it includes.
 * ChangeService stores the service and parameters, then loads the radio buttons and a checked list
 * of every other service with the same GATT role. The m_internalUpdate flag is raised during that
 * load so the control event handlers do not write back. User changes go from the handlers into the
 * service object and then through Parameters.SaveProfilesConfig. Checking a reference also re-runs
 * the circular-include check and raises IncludedServicesChanged. Parameters must be set before a
 * service is shown, because loading and every save go through it.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using BLE_v3_10.Profiles;
using NorleNo.Extensions.Common;

namespace BLE_v3_10.Controls
{
    public partial class CyServiceViewer : UserControl
    {
        #region Members

        private CyServiceExt m_service = null;
        /// <summary>
        /// Set while UpdateUI loads the controls from the service, so the CheckedChanged and
        /// ItemCheck handlers ignore these programmatic changes instead of saving them.
        /// </summary>
        private bool m_internalUpdate = false;
        private readonly ErrorProvider m_errorProvider;
        private CyParameters m_parameters = null;

        /// <summary>
        /// Public delegate field, raised after the user checks or unchecks a referenced service.
        /// </summary>
        public EventHandler IncludedServicesChanged = null;

        #endregion

        #region Properties

        public CyParameters Parameters
        {
            get { return m_parameters; }
            set { m_parameters = value; }
        }

        #endregion

        public CyServiceViewer()
        {
            InitializeComponent();
            m_errorProvider = new ErrorProvider(this);
            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public void ChangeService(CyServiceExt service, CyParameters parameters)
        {
            m_service = service;
            m_parameters = parameters;
            UpdateUI();
        }
        
        private void UpdateUI()
        {
            if (m_service == null)
            {
                return;
            }
            m_internalUpdate = true;
            // NonApplicable is shown as Primary; the Secondary button is checked only for other
            // declarations.
            if (m_service.Declaration == CyEServiceDeclaration.Primary 
                || m_service.Declaration ==  CyEServiceDeclaration.NonApplicable)
            {
                m_rbPrimary.Checked = true;
            }
            else
            {
                m_rbSecondary.Checked = true;
            }
            List<CyProfileTreeItem> allServices = Parameters.BleConfiguration.Profile.GetAllServices(m_service.GetGattRoleType());
            // Removes the edited service so it cannot include itself; the index steps back after a
            // removal so the element that moves into slot i is also tested.
            for (int i = 0; i < allServices.Count; i++)
            {
                if (allServices[i].ID == m_service.ID)
                {
                    allServices.RemoveAt(i);
                    i--;
                }
            }
            m_chlbReferences.Items.Clear();
            for (int i = 0; i < allServices.Count; i++)
            {
                m_chlbReferences.Items.Add(allServices[i]);
            }
            if (m_service.IncludedServices != null && m_service.IncludedServices.Count > 0)
            {
                int size = m_chlbReferences.Items.Count;
                for (int i = 0; i < size; i++)
                {
                    // Items are cast back to CyServiceExt so their IDs can be compared with the
                    // stored list of included service IDs.
                    CyServiceExt service = (CyServiceExt)m_chlbReferences.Items[i];
                    if (m_service.IncludedServices.Contains(service.ID))
                    {
                        m_chlbReferences.SetItemChecked(i, true);
                    }
                }
            }
            VerifyCircularServiceInclude();
            m_internalUpdate = false;
        }

        private void SaveCheckedServices(List<CyServiceExt> checkedServices)
        {
            if (m_internalUpdate)
            {
                return;
            }
            // An empty selection is stored as null rather than an empty list, which the
            // null-or-empty test in UpdateUI accepts.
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
            // A non-OK result puts the loop error icon on the references label; an empty string
            // clears it.
            m_errorProvider.SetError(m_lblReferences, err.IsOK ? string.Empty : ResourceGen.ServiceIncludeLoopError);
        }

        private void OnIncludedServicesChanged()
        {
            EventHandler h = IncludedServicesChanged;
            if (h != null)
            {
                h(this, EventArgs.Empty);
            }
        }

        private void m_rbType_CheckedChanged(object sender, EventArgs e)
        {
            // Switching type fires CheckedChanged on both buttons, and only the button becoming
            // checked goes on, so the declaration is saved once.
            if (!((RadioButton)sender).Checked || m_internalUpdate)
            {
                return;
            }
            m_service.Declaration = (m_rbPrimary.Checked) ? CyEServiceDeclaration.Primary : CyEServiceDeclaration.Secondary;
            OnDataChanged();
        }

        private void m_chlbReferences_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (m_internalUpdate)
            {
                return;
            }
            // ItemCheck fires before the list applies the new state, so CheckedItems still holds
            // the old set; the item at e.Index is added or removed by hand to build the set as it
            // will be.
            List<CyServiceExt> checkedList = new List<CyServiceExt>();
            for (int i = 0; i < m_chlbReferences.CheckedItems.Count; i++)
            {
                checkedList.Add((CyServiceExt)m_chlbReferences.CheckedItems[i]);
            }
            if (e.CurrentValue == CheckState.Unchecked && e.NewValue == CheckState.Checked)
            {
                checkedList.Add((CyServiceExt)m_chlbReferences.Items[e.Index]);
            }
            else if (e.CurrentValue == CheckState.Checked && e.NewValue == CheckState.Unchecked)
            {
                checkedList.Remove((CyServiceExt)m_chlbReferences.Items[e.Index]);
            }
            // The service is saved before the loop check runs against it and before listeners are
            // notified.
            SaveCheckedServices(checkedList);
            VerifyCircularServiceInclude();
            OnIncludedServicesChanged();
        }
    }
}
