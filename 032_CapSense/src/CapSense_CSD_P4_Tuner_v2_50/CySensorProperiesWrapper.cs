/*
 * Validates and filters the grid rows for a selected CyScanSlot, using the slot's own sense and
 * modulator dividers instead of the global ones. The indexer applies a range check and then a
 * pairing check, reading values from the slot while the IP block version still comes from
 * Parameters.m_settings. FilterProperties keeps only descriptors whose category contains "Tuning".
 * It then drops rows by widget type, tuning method, the multiple-divider flag and IDAC count. Each
 * drop rule ends in continue, so the rules are independent and their order does not change the
 * result.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;

using CapSense_CSD_P4_v2_50;
using NorleNo.Extensions.UI;
using NorleNo.Extensions.Gde.Svg; //Location, etc...

namespace CapSense_CSD_P4_Tuner_v2_50
{
    /// <summary>
    /// Wrapper over Sensor Properties to enable / disable properties and validate values.
    /// </summary>
    public class CySensorProperiesWrapper : CyPropertiesBaseWrapper
    {
        public CySensorProperiesWrapper()
            : base()
        {
        }

        public CySensorProperiesWrapper(CyCSParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Returns null when the grid's selection is not a scan slot. Both members below treat that
        /// as nothing to validate or show.
        /// </summary>
        public CyScanSlot GetScanSlot()
        {
            return SelectedObject as CyScanSlot;
        }

        public override string this[string columnName]
        {
            get
            {
                StringBuilder error = null;

                // only validated object is CyScanSlot
                if (this.GetScanSlot() == null)
                {
                    // With no slot, an empty string is returned here, while a valid slot with no
                    // error yields null.
                    return string.Empty;
                }

                CyScanSlot slot = this.GetScanSlot();
                switch (GetPropertyDisplayName(columnName))
                {
                    case "Sense clock divider":
                        CyCsElement divider = CyCsConst.C_SENSE_CLOCK_DIVIDER(Parameters.m_settings.IsCsdIpBlockVer0());
                        // Out-of-range values get only the limit message. The pairing rule is
                        // checked for in-range values only.
                        if (!divider.CheckRange(slot.SenseClockDivider))
                        {
                            CyPropertySite.AddError(ref error, string.Format(CyCsResource.ValueLimitation, divider.m_min, divider.m_max));
                        }
                        else if (CyCSSettings.CheckAnalogDividerAndModulatorDividerRuleViolation(
                            !Parameters.m_settings.IsCsdIpBlockVer0(), slot.SenseClockDivider, slot.ModulatorDivider))
                        {
                            // The pairing check uses both slot dividers, so editing one can change
                            // the message shown for the other.
                            CyPropertySite.AddError(ref error, CyCsResource.MsgAnalogModulatorMultipleErr);
                        }

                        break;
                    case "Modulator clock divider":
                        CyCsElement modDivider = CyCsConst.C_MODULATOR_DIVIDER(Parameters.m_settings.IsCsdIpBlockVer0());
                        if (!modDivider.CheckRange(slot.ModulatorDivider))
                        {
                            CyPropertySite.AddError(ref error, string.Format(CyCsResource.ValueLimitation, modDivider.m_min, modDivider.m_max));
                        }
                        else if (CyCSSettings.CheckAnalogDividerAndModulatorDividerRuleViolation(
                            !Parameters.m_settings.IsCsdIpBlockVer0(), slot.SenseClockDivider, slot.ModulatorDivider))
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
            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);

            CyScanSlot slot = GetScanSlot();

            if (slot == null)
            {
                // Without a slot the grid receives an empty collection and shows no rows.
                return pdc;
            }

            // Read once before the loop. Both values come from global settings even though the
            // rows belong to one slot.
            CyTuningMethodOptions methodOption = Parameters.m_settings.TuningMethod;
            byte idacCount = Parameters.m_settings.IdacCount;

            for (int i = 0; i < pb.Count; i++)
            {
                // Descriptors outside the tuning category are never added, whatever their name.
                if (pb[i].Category.Contains("Tuning"))
                {
                    // Resolution column is Trackpad IP only gesture propery
                    if (!((slot.m_widget is CyTouchPad) && (slot.m_widget as CyTouchPad).IsTrackpadGesture) && 
                        pb[i].DisplayName.Contains("API resolution"))
                    {
                        // Reached for any widget other than a touchpad with IsTrackpadGesture set.
                        // Because the match is a substring match, any name containing the phrase
                        // is hidden.
                        continue;
                    }

                    // Hide controls that are not editable for proximity sensors
                    if (CySensorType.Proximity == slot.WidgetType && 
                        ((pb[i].DisplayName == "Finger threshold (FT)") ||
                        (pb[i].DisplayName == "Noise threshold") ||
                        (pb[i].DisplayName == "Hysteresis") ||
                        (pb[i].DisplayName == "Debounce")))
                    {
                        continue;
                    }
                    
                    // Divider rows appear only with the C_MATCHCLOCKS method or when multiple
                    // analog switch dividers are on. For example, another method with the flag off
                    // hides both rows. The general wrapper hides its global dividers exactly in
                    // the flag-on case.
                    if (methodOption != CyTuningMethodOptions.C_MATCHCLOCKS && 
                        !Parameters.m_settings.m_multipleASD &&
                        ((pb[i].DisplayName == "Sense clock divider") || 
                        (pb[i].DisplayName == "Modulator clock divider")))
                    {
                        continue;
                    }

                    // Uses Contains rather than equality, so any display name holding these words
                    // is hidden for centroid widgets.
                    if (CyCsConst.IsCentroid(slot.WidgetType) &&
                       (pb[i].DisplayName.Contains("Hysteresis") || pb[i].DisplayName.Contains("Debounce")))
                    {
                        continue;
                    }

                    // With one IDAC, the "Modulation IDAC" and "Compensation IDAC" rows are
                    // hidden. Otherwise the "Modulation IDAC " row is hidden instead; its trailing
                    // space makes it a different exact match.
                    if (idacCount == 1)
                    {
                        if (pb[i].DisplayName.Equals("Modulation IDAC"))
                        {
                            continue;
                        }

                        if (pb[i].DisplayName.Equals("Compensation IDAC"))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (pb[i].DisplayName.Equals("Modulation IDAC "))
                        {
                            continue;
                        }
                    }

                    // Touchpads hide FT and noise threshold, and matrix buttons also hide
                    // hysteresis. A row skipped by any earlier rule stays skipped.
                    if (slot.m_widget is CyTouchPad)
                    {
                        if (pb[i].DisplayName == "Finger threshold (FT)")
                        {
                            continue;
                        }

                        if (pb[i].DisplayName == "Noise threshold")
                        {
                            continue;
                        }
                    }
                    else if (slot.m_widget is CyMatrixButton)
                    {
                        if (pb[i].DisplayName == "Finger threshold (FT)" ||
                            pb[i].DisplayName == "Noise threshold" || 
                            pb[i].DisplayName == "Hysteresis")
                        {
                            continue;
                        }
                    }

                    // Only descriptors that pass every rule are added, in their original order.
                    pdc.Add(pb[i]);
                }
            }

            return pdc;
        } /* FilterProperties */
    } /* CySensorProperiesWrapper */
} /* namespace CapSense_CSD_P4_Tuner_v2_50 */
