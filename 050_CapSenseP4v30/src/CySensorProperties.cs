/***************************************************************************//**
* \file CySensorProps.cs
* \version 3.0
*
* \brief
*  This file contains the CySensorProperties class, which manages
*  the sensor properties in the property grid in the sensor component dialog.
*
*******************************************************************************/

using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using NorleNo.Extensions.Common;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// Exposes one sensor's IDAC setting to a property grid, reading and writing it through the
    /// wrapped sensor. FilterProperties rebuilds the descriptor list on each query. It drops the
    /// IDAC row when the sensor has no IDAC, and makes it read-only when smart sensing, IDAC
    /// auto-calibration or an unsynced tuner controls the value. GetPropertyError checks the value
    /// against the range for the widget's mode. GetMergeCandidates sorts the property into runtime
    /// or compile-time sets using the same auto-calibration and smart-sensing conditions.
    /// </summary>
    public class CySensorProperties : CyProperties
    {
        public CySensorProperties(CySensor sensor)
            : base()
        {
            // Every member dereferences Sensor, and only FilterProperties tolerates a null sensor,
            // returning its input unchanged.
            Sensor = sensor;
        }

        /// <summary>
        /// Hidden from the grid because it is the data source, not an editable row.
        /// </summary>
        [Browsable(false)]
        public CySensor Sensor { get; private set; }

        [DisplayName("IDAC value")]
        [Category("\tSensor Parameters")]
        [CyPropertyIdAttribute(CyEPropertyId.Idac)]
        public CyIdac Idac
        {
            get
            {
                return Sensor.Idac;
            }
            set
            {
                // Copies the value into the sensor's existing IDAC object rather than assigning a
                // new reference, so the getter keeps returning the same instance.
                Sensor.Idac.SetValue(value);
            }
        }

        [Browsable(false)]
        public bool HasIdac
        {
            get
            {
                // For CSD widgets the IDAC exists only when compensation IDAC is enabled in the
                // settings; any other widget always has one.
                if ( Sensor.Widget.IsCsd )
                {
                    return m_settings.CsdIdacCompEnable == true;
                }
                return true;
            }
        }

        public override string ObjectName
        {
            get { return Sensor.Name; }
        }

        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            // This shouldn't happen, but it does apparently
            if ( Sensor == null )
                return input;

            // A fresh collection is built so the IDAC descriptor can be left out or rebuilt with
            // new attributes without altering the input.
            PropertyDescriptorCollection propGridProperties = new PropertyDescriptorCollection(null);
            foreach ( PropertyDescriptor propPropGridProperty in input )
            {
                bool isReadOnly           = false;
                object hideAttribute      = null;
                object defaultAttribute   = null;

                // Get the id for the property
                CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(propPropGridProperty);
                // Only the IDAC row is adjusted; every other descriptor passes through with no
                // read-only flag, hide attribute or default.
                switch ( propId )
                {
                    case CyEPropertyId.Idac:
                        if ( !HasIdac )
                        {
                            // Skipping here removes the row from the grid entirely rather than
                            // showing it disabled.
                            continue;
                        }
                        // We don't want users changing this value when smart tuning is enabled.
                        // This applies only to CSD sensing.
                        if ( Sensor.Mode == CyESensingMode.CSD && m_settings.IsSmartSenseEnabled )
                        {
                            isReadOnly = true;
                        }
                        else if ( m_settings.IsIdacAutoCalibrateEnabled(Sensor.Mode) )
                        {
                            // Auto-calibration sets the IDAC for this sensing mode, so manual
                            // edits are blocked.
                            isReadOnly = true;
                        }
                        else if ( m_parameters.IsTuner )
                        {
                            // In the tuner the value is editable only while synchronous reading is
                            // on.
                            isReadOnly = !m_parameters.SyncRead;
                        }
                        defaultAttribute = CyConst.C_IDAC_DEF;
                        break;
                }

                // Set the read only attribute (if applicable)
                PropertyDescriptor Property = ApplyAttributes(propPropGridProperty, isReadOnly, hideAttribute,
                    defaultAttribute, null);

                propGridProperties.Add(Property);
            }

            return propGridProperties;
        }

        protected override CyCustErr GetPropertyError(CyEPropertyId propId)
        {
            CyCustErr err = CyCustErr.Ok;
            switch ( propId )
            {
                case CyEPropertyId.Idac:
                    // The valid range depends on the widget's sensing mode and on whether the tool
                    // reports a CSD v2 block.
                    err = Idac.CheckValidValue(CyConst.R_IDAC(Sensor.Widget.Mode, m_parameters.ToolQuery.IsCsdV2));
                    break;
            }
            return err;
        }

        public override IEnumerable<PropertyDescriptor> GetMergeCandidates(CyEMergeStrategy strategy)
        {
            foreach ( PropertyDescriptor pd in GetProperties() )
            {
                bool isRuntime = false;
                // Get the id for the property
                CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(pd);
                switch ( propId )
                {
                    case CyEPropertyId.Idac:
                        isRuntime = m_settings.IsIdacAutoCalibrateEnabled(Sensor.Mode) ||
                            ( Sensor.Widget.IsCsd && m_settings.IsSmartSenseEnabled );
                        break;
                }
                // A runtime IDAC is skipped for CompileTimeOnly, and every non-runtime property is
                // skipped for RuntimeOnly; any other strategy yields all properties. For example,
                // with auto-calibration on and RuntimeOnly, only the IDAC descriptor is returned.
                bool skip = ( isRuntime && strategy == CyEMergeStrategy.CompileTimeOnly ) ||
                            ( !isRuntime && strategy == CyEMergeStrategy.RuntimeOnly );
                if ( !skip )
                {
                    yield return pd;
                }
            }
        }
    }
}
