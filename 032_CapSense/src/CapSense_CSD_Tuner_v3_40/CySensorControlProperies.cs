/*
 * Decides which property descriptors a property grid shows for a selected scan slot and for the
 * general settings. CySensorControlProperies supplies the slot and its widget's properties as
 * extra objects. Its ValidateProperties keeps only "Tuning" category entries that pass checks on
 * widget type, tuning method, the multiple-divider flag, current source and centroid status.
 * CyGeneralProperies supplies the settings object and hides the analog switch divider unless the
 * threshold tuner is used with a single divider. ValidateProperties on the sensor control reads
 * m_settings without a null check, so it must be assigned whenever m_scanSlot is.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CapSense_CSD_v3_40;

namespace CapSense_CSD_Tuner_v3_40
{
    //Custom properties of the SensorControl
    public class CySensorControlProperies: CyCsPropsFather
    {
        public CyScanSlot m_scanSlot = null;
        public CyCSSettings m_settings = null;
        /// <summary>
        /// With no slot assigned this returns an empty array; otherwise it returns the slot first,
        /// then its widget's properties object.
        /// </summary>
        public override Object[] GetAdditionalProperties()
        {
            if (m_scanSlot != null)
            {
                object widgetSpecs = (object)m_scanSlot.m_widget.GetWidgetProperties();
                List<Object> props = new List<Object>();
                props.Add(m_scanSlot);
                props.Add(widgetSpecs);
                return props.ToArray();
            }

            return new Object[0];
        }

        /// <summary>
        /// Builds a new collection instead of editing pb, so with no slot the grid shows nothing.
        /// </summary>
        public override System.ComponentModel.PropertyDescriptorCollection ValidateProperties(System.ComponentModel.PropertyDescriptorCollection pb)
        {
            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);

            if (m_scanSlot == null)
                return pdc;
            
            for (int i = 0; i < pb.Count; i++)
            {
                if( !pb[i].Category.Contains( "Tuning" ))//do not change properties of general page
                    continue;

                 // For proximity widgets only these two names get past this point, and later
                 // checks can still drop them, e.g. the divider when not in advanced or
                 // multiple-divider mode.
                 if (m_scanSlot.WidgetType == CySensorType.Proximity) //Only resolution and divider can be configured for Proximity sensors
                {
                    if (pb[i].DisplayName != "Scan Resolution" &&
                        pb[i].DisplayName != "Analog Switch Divider")
                        continue;
                 }

                // The divider stays visible only under the advanced tuner or with multiple
                // dividers enabled.
                if (m_settings.TuningMethod != CyTuningMethodOptions.AdvancedTuner && !m_settings.m_multipleASD)
                {
                    if (pb[i].DisplayName == "Analog Switch Divider")
                        continue;
                }

                if (m_settings.m_currentSource == CyCurrentSourceOptions.Internal)
                {
                    if (pb[i].DisplayName == "IDAC Value")
                        continue;
                }

                // Centroid widgets lose every property whose name contains Hysteresis or Debounce.
                if (CyCsConst.IsCentroid(m_scanSlot.WidgetType))
                {
                    if (pb[i].DisplayName.Contains("Hysteresis"))
                        continue;
                    if (pb[i].DisplayName.Contains("Debounce"))
                        continue;
                }

                pdc.Add(pb[i]);
            }

            return pdc;
        }


    }

    //Custom properties of the General Page
    public class CyGeneralProperies : CyCsPropsFather
    {
        public CyCSSettings m_settings = null;
        public override Object[] GetAdditionalProperties()
        {
            object[] props = { m_settings };

            return props;
        }
        
        /// <summary>
        /// Without settings the input is returned unchanged; otherwise the divider is shown only
        /// for the threshold tuner without multiple dividers.
        /// </summary>
        public override System.ComponentModel.PropertyDescriptorCollection ValidateProperties(System.ComponentModel.PropertyDescriptorCollection pb)
        {
            if (m_settings == null)
                return pb;

            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);

            for (int i = 0; i < pb.Count; i++)
            {
                if (m_settings.TuningMethod != CyTuningMethodOptions.ThresholdTuner || m_settings.m_multipleASD)
                {
                    if (pb[i].DisplayName == "Analog Switch Divider")
                        continue;
                }

                pdc.Add(pb[i]);
            }

            return pdc;

        }

        
    }

    public enum CySeriesKind
    {
        RAW,
        BASELINE,
        SIGNAL,
        ON_OFF
    }

}
