/*
 * Checks and filters the properties shown for a selected CapSense widget.
 * CyBaseFilterPropertiesWrapper passes descriptors through unchanged and checks the adaptive
 * filter coefficients and movement thresholds against each other and against fixed ranges.
 * CyWidgetPropertiesWrapper's string indexer maps a column name to its display name and runs
 * checks in this order: type-specific checks, then the shared filter checks, then finger
 * threshold, hysteresis and noise checks whose ranges depend on the widget resolution. All
 * messages collect in one StringBuilder. Its FilterProperties hides descriptors based on whether
 * the selected object is a button, slider, touchpad or matrix button.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace CapSense_CSD_P4_v2_40
{
    public class CyBaseFilterPropertiesWrapper : CyPropertiesBaseWrapper
    {
        public CyBaseFilterPropertiesWrapper(CyCSParameters parameters) : base(parameters) { }

        #region Overrides

            #region Properties
        /// <summary>
        /// Returns the incoming collection as is, so every descriptor stays visible.
        /// CyWidgetPropertiesWrapper overrides this to hide some of them.
        /// </summary>
        public override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection pb)
        {
            return pb;
        }

            #endregion

        #endregion
       
        /// <summary>
        /// Adds messages to err only when the column's display name is one of the six filter names;
        /// any other name falls to the default case and adds nothing, so it is safe to call for
        /// every column.
        /// </summary>
        public void GatherAdaptiveFilterPropertiesErrors(ref StringBuilder err, string columnName)
        {
            CyCsElement tmpInfo;
            object tmpValue = GetPropertyValue(columnName);
            string propertyName = GetPropertyDisplayName(columnName);

            switch (propertyName)
            {
                case "Max filter coefficient":
                case "Min filter coefficient":
                case "Divisor":
                    byte minCoeff, maxCoeff, divisor;
                    // All three sibling values are read on every call because the cross-field
                    // rules need them. If TryParse fails, including for values above 255, it
                    // leaves the out value at 0, so the comparisons below then see 0.
                    byte.TryParse(GetPropertyValue("Min filter coefficient").ToString(), out minCoeff);
                    byte.TryParse(GetPropertyValue("Max filter coefficient").ToString(), out maxCoeff);
                    byte.TryParse(GetPropertyValue("Divisor").ToString(), out divisor);

                    // Editing Max triggers both rules below, Divisor triggers only the divisor
                    // rule, and Min triggers only the min/max rule.
                    bool tmpFlag1 = propertyName == "Divisor";
                    bool tmpFlag2 = propertyName == "Min filter coefficient";
                    bool tmpFlag3 = propertyName == "Max filter coefficient";

                    bool tmpMinMaxFlag = tmpFlag2 || tmpFlag3;
                    bool tmpDivCoeffFlag = tmpFlag1 || tmpFlag3;
                    // Check flag coefficients check
                    if (tmpDivCoeffFlag)
                    {
                        // The divisor must be strictly greater than Max. For example, min 4, max 8
                        // and divisor 8 fails here (8 <= 8), while min 4 against max 8 passes the
                        // next rule.
                        if (divisor <= maxCoeff)
                        {
                            CyPropertySite.AddError(ref err, CyCsResource.MsgErrorDivisorDependency);
                        }
                    }                   
                    // Check min max coefficients.
                    if (tmpMinMaxFlag)
                    {
                        if (minCoeff >= maxCoeff)
                        {
                            CyPropertySite.AddError(ref err, CyCsResource.MsgMaxFilterCoefficientDependency);
                        }
                    }

                    // The range used matches the edited field, so each field is checked against
                    // its own limits.
                    if (tmpFlag1)
                    {
                        tmpInfo = CyCsConst.C_ADAPTIVE_FILTER_DIVISOR;
                    }
                    else if (tmpFlag3)
                    {
                        tmpInfo = CyCsConst.C_ADAPTIVE_FILTER_COEFF_MAX;
                    }
                    else if(tmpFlag2)
                    {
                        tmpInfo = CyCsConst.C_ADAPTIVE_FILTER_COEFF_MIN;
                    }
                    else
                    {
                        tmpInfo = CyCsConst.C_ADAPTIVE_FILTER_COEFF_MIN;
                    }

                    // Check valid value.
                    if (!tmpInfo.CheckRange(tmpValue, false))
                    {
                        CyPropertySite.AddError(ref err, string.Format(CyCsResource.ValueLimitation, tmpInfo.m_min, tmpInfo.m_max));
                    }

                    break;
                // The thresholds must be strictly ordered: Large > Little > No. For example, Large
                // 10 with Little 10 fails the first rule, and Little 10 with No 5 passes the
                // second.
                case "Large movement threshold":
                case "Little movement threshold":
                case "No movement threshold":
                    byte largeThreshold, littleThreshold, noThreshold;
                    byte.TryParse(GetPropertyValue("Large movement threshold").ToString(), out largeThreshold);
                    byte.TryParse(GetPropertyValue("Little movement threshold").ToString(), out littleThreshold);
                    byte.TryParse(GetPropertyValue("No movement threshold").ToString(), out noThreshold);

                    bool tmpFlag4 = propertyName == "Large movement threshold";
                    bool tmpFlag5 = propertyName == "Little movement threshold";
                    bool tmpFlag6 = propertyName == "No movement threshold";

                    // Check flag.
                    if (tmpFlag4 || tmpFlag5)
                    {
                        // Check Larger threshold > little threshold.
                        if (largeThreshold <= littleThreshold)
                        {
                            CyPropertySite.AddError(ref err, CyCsResource.MsgErrorLargeMovementThresholdDependency);
                        }
                    }
                    
                    // This rule runs only when No or Large is edited. Editing Little runs only the
                    // Large/Little rule above.
                    if (tmpFlag6 || tmpFlag4)
                    {
                        // Check little threshold >  no movement threshold.
                        if (noThreshold >= littleThreshold)
                        {
                            CyPropertySite.AddError(ref err, CyCsResource.MsgErrorLittleMovementThresholdDependency);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public class CyWidgetPropertiesWrapper : CyBaseFilterPropertiesWrapper
    {
         #region Constructors        
         public CyWidgetPropertiesWrapper(CyCSParameters parameters) : base(parameters) { }
         #endregion

         #region Overrides

             #region Properties
         /// <summary>
         /// Returns the messages for one column, or null when none were added. err starts null and
         /// is passed by ref to every check, so all messages land in one builder.
         /// </summary>
         public override string this[string columnName]
         {
             get
             {
                 StringBuilder err = null;
                 string propertyName = GetPropertyDisplayName(columnName);
                 // The resolution is read once here; every resolution-dependent range and limit
                 // below is built from it.
                 CyWidgetResolution resolution = Parameters.m_settings.m_widgetResolution;
                 object tmpValue = GetPropertyValue(columnName);
                 CyCsElement info;
                
                 switch (propertyName)
                 {
                     // Only sliders are checked here. The settings object supplies the message,
                     // and a null or empty result means no error.
                     case "Diplexing":
                     case "Number of Sensor Elements":
                         if(SelectedObject is CySlider)
                         { 
                            string message = Parameters.m_settings.GetDiplexingError(SelectedObject as CySlider);
                            if(!string.IsNullOrEmpty(message))
                            {
                                CyPropertySite.AddError(ref err, message);
                            }
                         }
                         break;
                     case "Scan resolution":
                         if (SelectedObject is CyWidget && Parameters.m_settings.ScanResolutionNotSupported(SelectedObject as CyWidget))
                         {
                             // The message includes the bit values for the 8 and 16 resolution
                             // types and the device part number.
                             CyPropertySite.AddError(ref err, string.Format(CyCsResource.ScanResolutionError,
                                                 CyCsConst.GetResolutionBitsValue(CyScanResolutionType._8),
                                 CyCsConst.GetResolutionBitsValue(CyScanResolutionType._16),
                             Parameters.m_settings.GetDevicePartNumber()));
                         }
                         break;
                     case "Cross coupling threshold":
                         // The allowed range depends on the resolution, and the message reports
                         // the name, min, max and resolution cast to int.
                         info = CyCsConst.C_ADV_CROSS_COUPLING_THRESHOLD(resolution);
                         if (!info.CheckRange(tmpValue, false))
                         {                             
                             CyPropertySite.AddError(ref err, string.Format(CyCsResource.PropertiesWidgetResolutionError,
                                 propertyName, info.m_min, info.m_max, (int)resolution));
                         }
                         break;
                     case "Virtual sensor threshold":
                         info = CyCsConst.C_ADV_VIRTUAL_SENSOR_THRESHOLD(resolution);
                         if (!info.CheckRange(tmpValue, false))
                         {
                             CyPropertySite.AddError(ref err, string.Format(CyCsResource.PropertiesWidgetResolutionError,
                                 propertyName, info.m_min, info.m_max, (int)resolution));
                         }
                         break;
                     case "Penultimate threshold":
                         info = CyCsConst.C_ADV_PENULTIMATE_THRESHOLD(resolution);
                         if (!info.CheckRange(tmpValue, false))
                         {
                             CyPropertySite.AddError(ref err, string.Format(CyCsResource.PropertiesWidgetResolutionError,
                                 propertyName, info.m_min, info.m_max, (int)resolution));
                         }
                         break;
                     default:
                         break;
                 }

                 // This runs for every column after the switch, so any filter messages follow the
                 // type-specific ones.
                 GatherAdaptiveFilterPropertiesErrors(ref err, columnName);

                 // This is the shared ceiling for the sum of finger threshold and hysteresis, used
                 // by both branches below.
                 int limit = CyCsConst.C_HYSTERESIS_AND_FT_LIMIT(resolution);
                 // These branches match with Contains rather than equality, and the finger
                 // threshold test comes first.
                 if (propertyName.Contains("Finger threshold (FT)"))
                 {
                     ushort hysteresis;
                     ushort finger;
                     info = CyCsConst.C_FINGER_THRESHOLD(resolution);
                     
                     ushort.TryParse(GetPropertyValue("Hysteresis").ToString(), out hysteresis);
                     ushort.TryParse(tmpValue.ToString(), out finger);

                     // When hysteresis is 0, FT is checked against its own range; if it is in
                     // range, the else-if still runs the sum check. When hysteresis is nonzero,
                     // only the sum check runs.
                     if (hysteresis == 0 && !info.CheckRange((object)finger))
                     {
                         CyPropertySite.AddError(ref err, string.Format(CyCsResource.PropertiesWidgetResolutionError,
                                propertyName, info.m_min, info.m_max, (int)resolution));
                     }
                     else if (finger + hysteresis > limit)
                     {
                         CyPropertySite.AddError(ref err, string.Format(CyCsResource.FtPlusHysteresisError, limit, (int)resolution));
                     }
                 }
                 else if (propertyName.Contains("Hysteresis"))
                 {
                     ushort hysteresis;
                     ushort finger;

                     // The same sum rule is checked from the hysteresis side, so editing either
                     // field reports the conflict.
                     ushort.TryParse(tmpValue.ToString(), out hysteresis);
                     ushort.TryParse(GetPropertyValue("Finger threshold (FT)").ToString(), out finger);

                     if (finger + hysteresis > limit)
                     {
                         CyPropertySite.AddError(ref err, string.Format(CyCsResource.FtPlusHysteresisError, limit, (int)resolution));
                     }
                 }
                 else if (propertyName.Contains("Noise threshold"))
                 {
                     info = CyCsConst.C_NOISE_THRESHOLD(resolution);
                     // CheckRange is called here without the second argument used elsewhere.
                     if (!info.CheckRange(tmpValue))
                     {
                         CyPropertySite.AddError(ref err, string.Format(CyCsResource.PropertiesWidgetResolutionError,
                                propertyName, info.m_min, info.m_max, (int)resolution));
                     }
                 }

                 // A null return means no check added a message.
                 return (err == null) ? null : err.ToString();
             }
         }

            #endregion

            #region Methods

        /// <summary>
        /// With nothing selected, this returns an empty array. Otherwise the selected object comes
        /// first, followed by its own additional properties.
        /// </summary>
        public override object[] GetAdditionalProperties()
         {
             if(SelectedObject == null)
             {
                 return new object[]{};
             }
             List<object> properties = new List<object>();
             properties.Add(SelectedObject);
             properties.AddRange(SelectedObject.GetAdditionalProperties());
             return properties.ToArray();
         }

            #endregion

         #region Properties
        public override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection pb)
        {
            // A new collection is built instead of trimming pb. With nothing selected, the result
            // is empty rather than the full input.
            PropertyDescriptorCollection filteredPD = new PropertyDescriptorCollection(null);
            PropertyDescriptorCollection attribute = pb;
            if (SelectedObject != null)
            {
                // Each descriptor is kept unless a type-specific rule hits continue; kept
                // descriptors keep their input order.
                for (int i = 0; i < attribute.Count; i++)
                {
                    if (SelectedObject is CyButton)
                    {
                        CyButton button = SelectedObject as CyButton;
                        // For a generic button, only "Scan resolution" survives. For other
                        // buttons, "Number of dedicated sensor elements" is shown only for
                        // proximity sensors.
                        if (button.m_type == CySensorType.Generic && attribute[i].DisplayName != "Scan resolution")
                        {
                            // Generic sensors does not require advanced properties.
                            continue;
                        }
                        else if (attribute[i].DisplayName == "Number of dedicated sensor elements" && button.m_type != CySensorType.Proximity)
                        {
                            // Hide advanced properties from standard buttons.
                            continue;
                        }
                    }
                    else if(SelectedObject is CySlider)
                    {
                        CySlider slider = SelectedObject as CySlider;
                        // Sliders never show Hysteresis or Debounce, and radial sliders also drop
                        // Diplexing.
                        if ((attribute[i].DisplayName == "Diplexing" && slider.m_type == CySensorType.SliderRadial) ||
                             attribute[i].DisplayName == "Hysteresis")
                        {
                            continue;
                        }
                        else if(attribute[i].DisplayName == "Debounce")
                        {
                            continue;
                        }
                    }
                    else if (SelectedObject is CyTouchPad)
                    {
                        CyTouchPad touchpad = SelectedObject as CyTouchPad;
                        // Touchpads hide every debounce name except "Completed debounce", anything
                        // containing "Hysteresis", and the finger and noise thresholds.
                        if ((attribute[i].DisplayName.Contains("Debounce") && attribute[i].DisplayName != "Completed debounce") ||
                            attribute[i].DisplayName.Contains("Hysteresis") || attribute[i].DisplayName == "Finger threshold (FT)" || 
                            attribute[i].DisplayName == "Noise threshold")
                        {
                            continue;
                        }
                        else if(touchpad.IsTrackpadGesture && attribute[i].DisplayName == "Position Noise Filter")
                        {
                            continue;
                        }
                    }
                    else if (m_selectedObject is CyMatrixButton)
                    {
                        // Matrix buttons hide the finger and noise thresholds, Hysteresis and any
                        // name containing "API resolution".
                        if (attribute[i].DisplayName == "Finger threshold (FT)" ||
                           attribute[i].DisplayName == "Noise threshold" ||
                           attribute[i].DisplayName == "Hysteresis" ||
                           attribute[i].DisplayName.Contains("API resolution"))
                        {
                            continue;
                        }
                    }
                    // Objects of any type not matched above keep all descriptors.
                    filteredPD.Add(attribute[i]);
                }
            }
            return filteredPD;
        }

            #endregion

         #endregion       
    }
}
