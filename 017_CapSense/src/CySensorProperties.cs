/*
 * Supplies the property-grid view of one sensor: its IDAC value, scan time and logging settings,
 * read through the linked CySensor. FilterProperties hides the IDAC and scan-time rows when they
 * do not apply and marks them as runtime-tuned according to SmartSense, IDAC auto-calibration and
 * tuner state. CanGetStrategyFromPropId gives the same runtime decision when GetDiffItems compares
 * two property sets. The scan-time helpers turn the widget's resolution or conversion count and
 * the clock frequency chosen by GetClockFrequency into a time in microseconds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

using NorleNo.Extensions.Common;


namespace CapSense
{
    /// <summary>
    /// Sensor parameters
    /// </summary>
    public class CySensorProperties : CyProperties, ICyPostDeserialization
    {
        public CySensorProperties()
        {
        }

        public CySensorProperties(CySensor sensor)
        {
            // Most members dereference Sensor, so it must be set before they are used.
            Sensor = sensor;
        }

        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public CySensor Sensor { get; set; }

        [DisplayName("IDAC value")]
        [CyCategory("Sensor Parameters", 17)]
        [CyPropertyId(CyEPropertyId.Idac)]
        public CyIdac Idac
        {
            get
            {
                return Sensor.Idac;
            }
            set
            {
                // The setter copies into the sensor's existing CyIdac instead of replacing the
                // object.
                Sensor.Idac.SetValue(value);
            }
        }

        [Browsable(false)]
        public virtual bool HasIdac
        {
            get
            {
                // Non-CSD widgets always have an IDAC; CSD sensors show one only when the
                // compensation IDAC setting in m_settings is on.
                if (!Sensor.Widget.IsCsd) return true;
                return m_settings.CsdIdacCompEnable;
            }
        }

        /// <summary>
        /// Not serialized; it appears in the grid only in the tuner, where FilterProperties marks
        /// it runtime-tuned.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [DisplayName("Scan time (ms)")]
        [CyCategory("Sensor Parameters", 17)]
        [CyPropertyId(CyEPropertyId.SensorScanTime)]
        public string ScanTime { get; set; }

        #region Logging

        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public CySensorLogProperties Log { get; set; }

        #endregion Logging

        protected override System.ComponentModel.PropertyDescriptorCollection FilterProperties(System.ComponentModel.PropertyDescriptorCollection input)
        {
            // Without a sensor the mode and settings checks below cannot run, so every property
            // passes through unchanged.
            if (Sensor == null)
            {
                // no filtering possible
                return input;
            }

            PropertyDescriptorCollection res = new PropertyDescriptorCollection(null);

            foreach (PropertyDescriptor pd in input)
            {
                bool isRuntimeTuned = false;
                object FallbackValue = null;
                object UnmetDependencyValue = null;
                string overridePropDisplayName = null;

                // Properties with no special handling keep the default flags set above and are
                // added with them.
                CyEPropertyId id = CyPropertyIdAttribute.GetPropertyId(pd);
                switch (id)
                {
                    case CyEPropertyId.Idac:
                        {
                            // continue drops the row from the grid entirely.
                            if (!HasIdac) continue;

                            // The checks run in order: CSD with SmartSense, then IDAC
                            // auto-calibration for the sensor's mode, then the tuner, where the
                            // IDAC counts as runtime-tuned only when SyncRead is off.
                            if (Sensor.Mode == CyESensingMode.CSD && m_settings.IsSmartSenseEnabled)  // IDAC is runtime tuned for SmartSense only
                            {
                                isRuntimeTuned = true;
                            }
                            else if (m_settings.IsIdacAutoCalibrateEnabled(Sensor.Mode))
                            {
                                isRuntimeTuned = true;
                            }
                            else if (m_parameters.IsTuner)
                            {
                                isRuntimeTuned = !m_parameters.SyncRead;
                            }
                            // CyConst.C_IDAC_DEF is passed to ApplyAttributes as the value to use
                            // when a dependency is unmet.
                            UnmetDependencyValue = CyConst.C_IDAC_DEF;
                            // The same row is labelled "Compensation IDAC" for CSD sensors and
                            // "IDAC value" otherwise.
                            overridePropDisplayName = (Sensor.Mode == CyESensingMode.CSD) ? "Compensation IDAC" : "IDAC value";
                        }
                        break;
                    case CyEPropertyId.SensorScanTime:
                        {
                            // Scan time is shown only in the tuner.
                            if (!m_parameters.IsTuner) continue;
                            isRuntimeTuned = true;
                        }
                        break;
                }

                // ApplyAttributes turns the flags gathered above into a new descriptor, which
                // replaces the original row.
                PropertyDescriptor pdNew = ApplyAttributes(pd, isRuntimeTuned, FallbackValue, UnmetDependencyValue, overridePropDisplayName);

                res.Add(pdNew);
            }

            return res;
        }

        // continuous error check
        protected override CyCustErr GetPropertyError(CyEPropertyId propId)
        {
            CyCustErr err = CyCustErr.Ok;
            switch (propId)
            {
                case CyEPropertyId.Idac:
                    {
                        // The allowed IDAC range depends on the widget's mode and on whether the
                        // tool reports the CSDv2 block.
                        err = Idac.CheckValidValue(CyConst.R_IDAC(Sensor.Widget.Mode, m_parameters.ToolQuery.IsCsdV2));
                    }
                    break;
            }
            return err;
        }

        public override IEnumerable<CyDiffItem> GetDiffItems(CyProperties srcObj)
        {
            foreach (PropertyDescriptor pd in GetProperties())
            {
                bool isRuntime;
                // Only properties for which CanGetStrategyFromPropId returns true produce a diff
                // item, paired with the owners of that property in the source object and in this
                // one.
                CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(pd);
                // intercept to custom handling
                if (!CanGetStrategyFromPropId(propId, out isRuntime)) continue;

                // skip special cases, otherwise create new diff item
                yield return new CyDiffItem(srcObj.GetOwner(pd), this.GetOwner(pd), pd, isRuntime);
            }
        }

        public virtual bool CanGetStrategyFromPropId(CyEPropertyId propId, out bool isRuntime)
        {
            switch (propId)
            {
                case CyEPropertyId.Idac:
                    // This decision repeats the CSD SmartSense and auto-calibration checks of
                    // FilterProperties, without the tuner case.
                    isRuntime = (m_settings.IsIdacAutoCalibrateEnabled(Sensor.Mode) ||
                                (Sensor.Widget.IsCsd && m_settings.IsSmartSenseEnabled));                // IDAC is runtime tuned for SmartSense only
                    return true;

                case CyEPropertyId.SensorScanTime:
                    isRuntime = false;
                    return false;
            }
            // Scan time and all other properties produce no diff item.
            isRuntime = false;
            return false;
        }

        public virtual int GetResolution()
        {
            // CSD resolution comes from the widget's scan-resolution enum as a number; CSX and ISX
            // use the widget's conversion count.
            switch (Sensor.Mode)
            {
                case CyESensingMode.CSD:
                    return (int)Sensor.Widget.Properties.ScanResolution;
                case CyESensingMode.CSX:
                case CyESensingMode.ISX:
                    return Sensor.Widget.Properties.NumConversions;
            }
            // Any other mode is rejected with an exception.
            throw new ArgumentException("GetResolution mode");
        }

        public virtual double GetClockFrequency()
        {
            double val = 0;
            // Row electrodes of CSD sensors use the widget's row clock; ISX encoder-dial sensors
            // use the ISX Lx clock of the derived properties; all others use the widget clock. A
            // failed clock query leaves whatever value the query writes to val.
            if (this.Sensor is CyCsdSensor && (Sensor as CyCsdSensor).Electrode.Kind == CyEElectrodeKind.Row)
            {
                m_parameters.ClockQuery.TryGetActualWidgetRowClockFreq(Sensor.Widget, out val);
            }
            else
                if (this.Sensor is CyIsxSensor && Sensor.Widget.IsEncoderDial)
                {
                    // This branch relies on the object being a CyIsxSensorProperties.
                    val = (this as CyIsxSensorProperties).IsxSnsLxClockFreq;
                }
                else
                {
                    m_parameters.ClockQuery.TryGetActualWidgetClockFreq(Sensor.Widget, out val);
                }

            return val;
        }

        /// <summary>
        /// Calculate internal scan time if CSD has been customized with resolution and clock
        /// </summary>
        /// <returns>internal scan time in usec</returns>
        private static double CalculateCsdScanTime(CyEScanResolution resolution, double modClkFreq)
        {
            // A frequency at or near zero means no usable clock, so the time is reported as 0
            // instead of dividing by it.
            if (modClkFreq <= 0.00001)
                return 0;
            // For example, a resolution whose number is 12 and modClkFreq 6000 give 1000 * 4096 /
            // 6000 ≈ 682.7.
            return 1000.0 * Math.Pow(2, (int)resolution) / modClkFreq;
        }

        /// <summary>
        /// Calculate CSX or ISX scan time stored in appropriate properties
        /// </summary>
        /// <param name="txClkFreq">instance's clock</param>
        /// <returns>calculated scan time in usec</returns>
        private static double CalculateXScanTimeUsec(int numConversions, double txClkFreq)
        {
            if (txClkFreq <= 0.00001)
                return 0;
            // The product is an int but the division is by a double, so fractions are kept: 100
            // conversions at 2000 give 1000 * 100 / 2000 = 50.
            return 1000 * numConversions / txClkFreq;
        }

        /// <summary>
        /// Calculates the sensor's scan time in usec
        /// </summary>
        public virtual double CalculateScanTimeUsec()
        {
            double scanTime = 0;
            switch (Sensor.Mode)
            {
                case CyESensingMode.CSD:
                    // With SmartSense on outside the tuner, the CSD scan time stays 0.
                    if (m_parameters.IsTuner || !m_settings.IsSmartSenseEnabled)
                    {
                        scanTime = CalculateCsdScanTime(
                            Sensor.Widget.Properties.ScanResolution,
                            m_parameters.ClockQuery.ActualCsdModClockFreq);
                    }
                    break;
                case CyESensingMode.CSX:
                    // GetClockFrequency picks the clock that matches this sensor, such as the row
                    // clock for CSD rows or the Lx clock for ISX dials.
                    scanTime = CalculateXScanTimeUsec(Sensor.Widget.Properties.NumConversions, GetClockFrequency());
                    break;
                case CyESensingMode.ISX:
                    scanTime = CalculateXScanTimeUsec(Sensor.Widget.Properties.NumConversions, GetClockFrequency());
                    break;
                default:
                    throw new ArgumentException("CalculateScanTimeUsec mode");
            }
            if (m_settings.MultiFreqScanEnable)
            {
                // Multi-frequency scanning triples the time, so 50 becomes 150.
                scanTime = scanTime * 3;

            }
            return scanTime;
        }

        public virtual void ExecutePostDeserialization()
        {
            // Links the sensor back to this object after XML loading; Sensor is not serialized, so
            // it must already be assigned when this runs.
            Sensor.Properties = this;
        }
    }

    /// <summary>
    /// Holds a sensor's name and four logging flags, serialized under the element names given on
    /// each member.
    /// </summary>
    [System.Xml.Serialization.XmlType("SensorLog")]
    public class CySensorLogProperties
    {
        [System.Xml.Serialization.XmlElement("Name")]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlElement("Raw")]
        public bool Raw;

        [System.Xml.Serialization.XmlElement("Bsln")]
        public bool Bsln;

        [System.Xml.Serialization.XmlElement("Diff")]
        public bool Diff;

        [System.Xml.Serialization.XmlElement("SnsStatus")]
        public bool SnsStatus;

        public void RestoreDefaults()
        {
            // Clears all four flags and leaves Name as it is.
            Raw = false;
            Bsln = false;
            Diff = false;
            SnsStatus = false;
        }
    }
}
