/*
 * Provides the base tab page for the component editor and reports the validation errors that
 * belong to its tab. GetErrors first gathers property-grid errors for the widget or gesture tab.
 * It then adds the error provider's messages for nested controls and the errors of visible
 * committed parameters whose tab name matches TabName. For the scan order tab it also adds one
 * error per empty complex scan slot. Derived tabs supply TabName and place their control errors on
 * m_errorProvider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Extensions.Common;

namespace CapSense_CSD_P4_v2_40
{
    public class CyTabWrapper : System.Windows.Forms.UserControl, NorleNo.Extensions.Common.ICyParamEditingControl
    {
        #region Constructors
        public CyTabWrapper()
        {

        }

        /// <summary>
        /// Only this constructor creates the error provider. The tab fills its host and scrolls
        /// when its content overflows.
        /// </summary>
        public CyTabWrapper(CyCSParameters packParams)
        {
            m_packParams = packParams;
            m_errorProvider = new System.Windows.Forms.ErrorProvider();
            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.AutoScroll = true;
            this.Dock = DockStyle.Fill;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Compared against each committed parameter's tab name in GetErrors. Derived tabs override
        /// it so that parameter errors are attributed to their page.
        /// </summary>
        public virtual string TabName { get { return "Empty"; } }
        #endregion
        #region ICyParamEditingControl Members
        public Control DisplayControl
        {
            get { return this; }
        }
        public IEnumerable<CyCustErr> GetErrors()
        {
            List<CyCustErr> errors = new List<CyCustErr>();

            // The widget and gesture tabs validate their property-grid objects directly, using the
            // widget list or only the enabled gesture properties. Each returned string becomes one
            // error.
            if (this is CyWidgetsTab)
            {
                CyWidgetPropertiesWrapper wrapper = new CyWidgetPropertiesWrapper(m_packParams);

                List<string> myErrors = new List<string>(CyPropertiesBaseWrapper.GetPropertyGridErrors(wrapper,
                                           new List<ICyPropertiesWrapper>(m_packParams.m_widgets.GetListWidgets(false).ToArray())));

                for (int i = 0; i < myErrors.Count; i++)
                {
                    errors.Add(new NorleNo.Extensions.Common.CyCustErr(myErrors[i]));
                }
            }
            else if (this is CyGesturesTab)
            {
                CyGesturePropertiesWrapper wrapperGesture = new CyGesturePropertiesWrapper(m_packParams);

                System.Collections.Generic.List<ICyPropertiesWrapper> gestures =
                    new System.Collections.Generic.List<ICyPropertiesWrapper>(m_packParams.m_settings.Gestures.GetEnabledGestureProperties());

                List<string> myErrors2 = new List<string>(CyPropertiesBaseWrapper.GetPropertyGridErrors(wrapperGesture, gestures));

                for (int i = 0; i < myErrors2.Count; i++)
                {
                    errors.Add(new NorleNo.Extensions.Common.CyCustErr(myErrors2[i]));
                }
            }
            
            errors.AddRange(CheckControlForErrors(this.Controls));

            // The parameter and scan-slot checks need the instance editor, so both are skipped
            // when it or the parameters object is missing.
            if (m_packParams != null && m_packParams.Edit != null)
            {                
                foreach (string prmName in m_packParams.Edit.GetParamNames())
                {
                    NorleNo.Extensions.Gde.CyCompDevParam prm = m_packParams.Edit.GetCommittedParam(prmName);
                    // Hidden parameters and parameters shown on other tabs are skipped, so each
                    // parameter error appears on the tab that displays it.
                    if (prm.IsVisible && prm.TabName == TabName && prm.ErrorCount > 0)
                    {
                        foreach (string lErr in prm.Errors)
                            errors.Add(new CyCustErr(lErr));
                    }
                }

                // Each empty complex scan slot adds one error, built from the EmptySensor resource
                // with the slot's header.
                if (TabName == "Scan Order")
                {
                    foreach (CyScanSlot iSlot in m_packParams.m_widgets.m_scanSlots.GetEmptyComplexScanSlot())
                        errors.Add(new CyCustErr(String.Format(CyCsResource.EmptySensor, iSlot.GenHeader())));
                }
            }

            return errors;
        }

        /// <summary>
        /// Walks the control tree depth-first and collects the provider's message for every control
        /// that has a non-empty one, listing parents before their children.
        /// </summary>
        private List<CyCustErr> CheckControlForErrors(Control.ControlCollection controls)
        {
            string error = String.Empty;
            List<CyCustErr> errors = new List<CyCustErr>();

            // A copy is walked: Mono's error provider adds its icon beside each control it is
            // asked about, which would grow the live collection without end.
            foreach (Control ctrl in controls.Cast<Control>().ToList())
            {
                error = m_errorProvider.GetError(ctrl);
                if (!String.IsNullOrEmpty(error))
                {
                    errors.Add(new CyCustErr(error));
                }
                if (ctrl.Controls.Count > 0)
                {
                    errors.AddRange(CheckControlForErrors(ctrl.Controls));
                }
            }

            return errors;
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// packParameters
        /// </summary>
        protected CyCSParameters m_packParams;
        /// <summary>
        /// errors container
        /// </summary>
        protected System.Windows.Forms.ErrorProvider m_errorProvider;
        #endregion
    }
}
