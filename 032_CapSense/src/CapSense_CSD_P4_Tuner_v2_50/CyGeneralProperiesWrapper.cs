/*
 * Validates the global sense and modulator clock dividers held in Parameters.m_settings, and hides
 * both rows when multiple analog switch dividers are enabled. The indexer maps a column to its
 * display name. For either divider it first checks the value against a range element chosen by CSD
 * IP block version, then checks the two dividers together only if the value is in range. Other
 * columns report nothing. FilterProperties passes every other descriptor through in its original
 * order.
 */
using System.Text;
using System.ComponentModel; //PropertyDescriptorCollection
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using System.Drawing; //Point, Size...

using CapSense_CSD_P4_v2_50;
using NorleNo.Extensions.UI;
using NorleNo.Extensions.Common;
using System.CodeDom;
using System.Windows.Forms;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    /// <summary>
    /// Wrapper over General properties to enable / disable properties and validate values.
    /// </summary>
    public class CyGeneralProperiesWrapper : CapSense_CSD_P4_v2_50.CyPropertiesBaseWrapper
    {
        public CyGeneralProperiesWrapper()
            : base()
        {
        }

        public CyGeneralProperiesWrapper(CapSense_CSD_P4_v2_50.CyCSParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Exposes the shared settings object as the single extra item, so the returned array
        /// always has length one.
        /// </summary>
        public override object[] GetAdditionalProperties()
        {
            object[] addReturn = new object[1];
            addReturn[0] = this.Parameters.m_settings;
            return addReturn;
        }

        public override string this[string columnName]
        {
            get
            {
                // Passed by ref to AddError, so it stays null unless a message is recorded, and a
                // null result means no error.
                StringBuilder error = null;

                switch (GetPropertyDisplayName(columnName))
                {
                    case "Sense clock divider":
                        CyCsElement divider = CyCsConst.C_SENSE_CLOCK_DIVIDER(Parameters.m_settings.IsCsdIpBlockVer0());
                        // A range failure is reported alone. The pairing rule below runs only for
                        // an in-range value, so each column gets at most one message.
                        if (!divider.CheckRange(Parameters.m_settings.AnalogSwitchDivider))
                        {
                            CyPropertySite.AddError(ref error, string.Format(CyCsResource.ValueLimitation, divider.m_min, divider.m_max));
                        }
                        else if (CyCSSettings.CheckAnalogDividerAndModulatorDividerRuleViolation(
                            !Parameters.m_settings.IsCsdIpBlockVer0(), Parameters.m_settings.AnalogSwitchDivider, Parameters.m_settings.ModulatorDivider))
                        {
                            // The pairing check reads both current dividers, so changing either
                            // one can raise or clear this message on both rows.
                            CyPropertySite.AddError(ref error, CyCsResource.MsgAnalogModulatorMultipleErr);
                        }

                        break;
                    case "Modulator clock divider":
                        CyCsElement modDivider = CyCsConst.C_MODULATOR_DIVIDER(Parameters.m_settings.IsCsdIpBlockVer0());
                        if (!modDivider.CheckRange(Parameters.m_settings.ModulatorDivider))
                        {
                            CyPropertySite.AddError(ref error, string.Format(CyCsResource.ValueLimitation, modDivider.m_min, modDivider.m_max));
                        }
                        else if (CyCSSettings.CheckAnalogDividerAndModulatorDividerRuleViolation(
                            !Parameters.m_settings.IsCsdIpBlockVer0(), Parameters.m_settings.AnalogSwitchDivider, Parameters.m_settings.ModulatorDivider))
                        {
                            CyPropertySite.AddError(ref error, CyCsResource.MsgAnalogModulatorMultipleErr);
                        }
                        break;
                }

                if (error != null)
                {
                    return error.ToString();
                }
                return null;
            }
        } /* this[string columnName] */

        public override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection pb)
        {
            // Without settings nothing can be decided, so the incoming collection is returned
            // unchanged with every row visible.
            if (this.Parameters.m_settings == null)
            {
                return pb;
            }

            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);

            for (int i = 0; i < pb.Count; i++)
            {
                // Hide Sensor Clock and Modulator Clock properties, if multiple analog switch dividers are enabled.
                if (Parameters.m_settings.m_multipleASD &&
                    ((pb[i].DisplayName == "Sense clock divider") || 
                    (pb[i].DisplayName == "Modulator clock divider")))
                {
                    // The sensor wrapper shows its per-slot divider rows when this same flag is
                    // set.
                    continue;
                }

                pdc.Add(pb[i]);
            }
            return pdc;
        } /* FilterProperties */
    } /* CyGeneralProperiesWrapper */
} /* namespace CapSense_CSD_P4_Tuner_v2_50 */
