/*
 * Shows one GATT service's declaration, primary or secondary, and lets the user choose which other
 * services of the same GATT role it includes. ChangeService stores the service and parameters,
 * then UpdateUI fills the radio buttons and checked list while m_internalUpdate suppresses the
 * change handlers. User edits write straight into the service and save the profiles config through
 * Parameters. After each include change, a circular-include check shows its result on the
 * references label, and IncludedServicesChanged is raised.
 */
using System;
using System.Windows.Forms;
using BLE_PDL_v2_10.Profiles;
using NorleNo.Extensions.Common;

namespace BLE_PDL_v2_10.Controls
{
    public partial class CyServiceViewer : UserControl
    {
        #region Members
        private CyServiceExt m_service = null;
        /// <summary>
        /// This flag is true while UpdateUI sets controls, so the handlers ignore the events those
        /// settings raise instead of writing them back into the service.
        /// </summary>
        private bool m_internalUpdate = false;
        private readonly ErrorProvider m_errorProvider = null;
        private CyParameters m_parameters;
        /// <summary>
        /// Raised after the user checks or unchecks an included service.
        /// </summary>
        public EventHandler IncludedServicesChanged;

        public CyParameters Parameters
        {
            set { m_parameters = value; }
            get { return m_parameters; }
        }
        #endregion

        #region Constructor

        public CyServiceViewer()
        {
            InitializeComponent();
            m_errorProvider = new ErrorProvider(this);
            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        /// <summary>
        /// The parameters are needed before UpdateUI, which reads the profile through them.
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
            if(m_service == null)
            {
                return;
            }
            m_internalUpdate = true;
            // An undefined declaration is shown as primary.
            if((m_service.Declaration == CyEServiceDeclaration.Primary) || (m_service.Declaration == CyEServiceDeclaration.Undefined))
            {
                m_rbPrimary.Checked = true;
            }
            else
            {
                m_rbSecondary.Checked = true;
            }
            // Candidates are limited to services of the edited service's GATT role type.
            var references = Parameters.BleConfiguration.Profile.GetAllServices(m_service.GetGattRoleType());
            // Remove itself from the list
            for(int i = 0; i < references.Count; i++)
            {
                if (references[i].ID == m_service.ID)
                {
                    references.RemoveAt(i);
                    // Stepping back after RemoveAt re-examines the element that shifted into this
                    // index, so every entry with the service's own ID is removed.
                    i--;
                }
            }

            m_chlbReferences.Items.Clear();
            for(int i = 0; i < references.Count; i++)
            {
                m_chlbReferences.Items.Add(references[i]);
            }

            // A null or empty IncludedServices leaves every item unchecked.
            if((m_service.IncludedServices != null) && (m_service.IncludedServices.Count > 0))
            {
                for(int i = 0; i < m_chlbReferences.Items.Count; i++)
                {
                    var service = (CyServiceExt)m_chlbReferences.Items[i];
                    if(m_service.IncludedServices.Contains(service.ID))
                    {
                        m_chlbReferences.SetItemChecked(i, true);
                    }
                }
            }
            VerifyCircularServiceInclude();
            m_internalUpdate = false;
        }

        private void SaveCheckedServices(System.Collections.Generic.List<CyServiceExt> checkedServices)
        {
            if(m_internalUpdate)
            {
                return;
            }
            // No checked services is stored as null rather than an empty list, matching the null
            // check in UpdateUI.
            if(checkedServices.Count == 0)
            {
                m_service.IncludedServices = null;
            }
            else
            {
                // The list is rebuilt from the checked services' IDs in the order given.
                m_service.IncludedServices = new System.Collections.Generic.List<int>();
                for(int i = 0; i < checkedServices.Count; i++)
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
        #endregion

        #region Private Methods
        private void VerifyCircularServiceInclude()
        {
            var error = Parameters.BleConfiguration.Profile.VerifyCircularServiceInclude(m_service);
            // An empty string clears the error icon; any failure shows the loop message on the
            // references label.
            m_errorProvider.SetError(m_lblReferences, error.IsOK ? String.Empty : ResourceGen.ServiceIncludeLoopError);
        }

        private void OnIncludedServicesChanged()
        {
            var handler = IncludedServicesChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Event handlers

        private void m_rbType_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons raise this event on a switch; the button being unchecked returns
            // here, so each switch writes and saves once.
            if (!((RadioButton) sender).Checked || m_internalUpdate)
            {
                return;
            }
            m_service.Declaration = m_rbPrimary.Checked ? CyEServiceDeclaration.Primary : CyEServiceDeclaration.Secondary;
            OnDataChanged();
        }

        /// <summary>
        /// ItemCheck fires before the item's state changes, so CheckedItems still holds the old
        /// selection and the pending change is applied by hand. For example, with A checked,
        /// checking B gives [A] from CheckedItems, and B is then added to make [A, B].
        /// </summary>
        private void m_chlbReferences_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if(m_internalUpdate)
            {
                return;
            }
            var checkedServices = new System.Collections.Generic.List<CyServiceExt>();
            for(int i = 0; i < m_chlbReferences.CheckedItems.Count; i++)
            {
                checkedServices.Add((CyServiceExt) m_chlbReferences.CheckedItems[i]);
            }
            if((e.CurrentValue == CheckState.Unchecked) && (e.NewValue == CheckState.Checked))
            {
                checkedServices.Add((CyServiceExt) m_chlbReferences.Items[e.Index]);
            }
            else if ((e.CurrentValue == CheckState.Checked) && (e.NewValue == CheckState.Unchecked))
            {
                checkedServices.Remove((CyServiceExt)m_chlbReferences.Items[e.Index]);
            }
            // Saving comes first so the circular check and the event listeners see the new include
            // list.
            SaveCheckedServices(checkedServices);
            VerifyCircularServiceInclude();
            OnIncludedServicesChanged();
        }
        #endregion

        #region Utils
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }
        #endregion
    }
}
