/*
 * Exposes one sensor's IDAC value and scan time to the property grid and computes values derived
 * from its widget. FilterProperties and GetPropertyError decide the IDAC's visibility, read-only
 * state, label and validation. GetDiffItems and CanGetStrategyFromPropId pick which properties are
 * compared between two objects. CalculateScanTimeUsec picks a formula by sensing mode and, for CSX
 * and ISX, takes its clock from GetClockFrequency. Sensor is not serialized, so it must be
 * assigned before any member that reads it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using NorleNo.Extensions.Common;

namespace CapSense
{
    public class CySensorProperties : CyProperties, ICyPostDeserialization
    {
        #region Constructors

        public CySensorProperties()
        {
        }

        public CySensorProperties(CySensor sensor)
        {
            Sensor = sensor;
        }

        #endregion

        #region Properties

        [XmlIgnore, Browsable(false)]
        public CySensor Sensor { get; set; }

        [CyPropertyId(CyEPropertyId.Idac), DisplayName("IDAC value"), CyCategory("Sensor Parameters", 17)]
        public CyIdac Idac
        {
            get { return Sensor.Idac; }
            set { Sensor.Idac.SetValue(value); }
        }

        [Browsable(false)]
        public virtual bool HasIdac
        {
            // Widgets that are not CSD always report an IDAC; CSD widgets report one only while
            // CsdIdacCompEnable is set.
            get
            {
                if (!Sensor.Widget.IsCsd)
                    return true;
                return m_settings.CsdIdacCompEnable;
            }
        }

        [CyPropertyId(CyEPropertyId.SensorScanTime), DisplayName("Scan time (ms)"), XmlIgnore, CyCategory("Sensor Parameters", 17)]
        public string ScanTime { get; set; }

        [XmlIgnore, Browsable(false)]
        public CySensorLogProperties Log { get; set; }

        #endregion

        #region CyProperties Overrides

        /// <summary>
        /// Without a sensor the input is returned unfiltered. For the IDAC the first matching rule
        /// wins: it is read-only under CSD with SmartSense, then under IDAC auto-calibration for
        /// the sensor's mode, then in the tuner unless SyncRead is set. It is also relabeled
        /// "Compensation IDAC" for CSD and given C_IDAC_DEF as its custom value. Scan time is
        /// listed only in the tuner and is always read-only.
        /// </summary>
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            if (Sensor == null)
                return input;

            PropertyDescriptorCollection propertyDescriptorCollection = new PropertyDescriptorCollection(null);

            foreach (PropertyDescriptor propertyDescriptor in input)
            {
                bool isReadOnly = false;
                object defValue = null;
                object customValue = null;
                string overridenName = null;
                CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(propertyDescriptor);

                switch (propId)
                {
                    case CyEPropertyId.Idac:
                        if (!HasIdac)
                            continue;

                        if (Sensor.Mode == CyESensingMode.CSD && m_settings.IsSmartSenseEnabled)
                            isReadOnly = true;
                        else if (m_settings.IsIdacAutoCalibrateEnabled(Sensor.Mode))
                            isReadOnly = true;
                        else if (m_parameters.IsTuner)
                            isReadOnly = !m_parameters.SyncRead;

                        customValue = CyConst.C_IDAC_DEF;
                        overridenName = (Sensor.Mode == CyESensingMode.CSD) ? "Compensation IDAC" : "IDAC value";

                        break;
                    case CyEPropertyId.SensorScanTime:
                        if (!m_parameters.IsTuner)
                            continue;

                        isReadOnly = true;
                        break;
                }

                // defValue is not assigned anywhere in the loop, so null is passed for every
                // descriptor.
                PropertyDescriptor visProp = ApplyAttributes(propertyDescriptor, isReadOnly, defValue, customValue, overridenName);

                propertyDescriptorCollection.Add(visProp);
            }

            return propertyDescriptorCollection;
        }

        /// <summary>
        /// Validates the IDAC against the range R_IDAC gives for the widget's mode and for whether
        /// the tool reports CSD v2; other ids return Ok.
        /// </summary>
        protected override CyCustErr GetPropertyError(CyEPropertyId propId)
        {
            CyCustErr err = CyCustErr.Ok;

            switch (propId)
            {
                case CyEPropertyId.Idac:
                    err = Idac.CheckValidValue(CyConst.R_IDAC(Sensor.Widget.Mode, m_parameters.ToolQuery.IsCsdV2));
                    break;
            }

            return err;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Yields one CyDiffItem per grid property that CanGetStrategyFromPropId accepts, pairing
        /// the owner of that property in srcObj with its owner in this object.
        /// </summary>
        public override IEnumerable<CyDiffItem> GetDiffItems(CyProperties srcObj)
        {
            foreach (PropertyDescriptor pd in GetProperties())
            {
                bool isRuntime = false;
                CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(pd);
                if (CanGetStrategyFromPropId(propId, out isRuntime))
                {
                    yield return new CyDiffItem(srcObj.GetOwner(pd), GetOwner(pd), pd, isRuntime);
                }
            }
        }

        /// <summary>
        /// In this implementation only Idac is accepted. It is flagged as runtime when
        /// auto-calibration is on for the sensor's mode, or when the widget is CSD with SmartSense.
        /// Scan time and every other id return false with isRuntime set to false.
        /// </summary>
        public virtual bool CanGetStrategyFromPropId(CyEPropertyId propId, out bool isRuntime)
        {
            switch (propId)
            {
                case CyEPropertyId.Idac:
                    isRuntime = m_settings.IsIdacAutoCalibrateEnabled(Sensor.Mode) || (Sensor.Widget.IsCsd && m_settings.IsSmartSenseEnabled);
                    return true;
                case CyEPropertyId.SensorScanTime:
                    isRuntime = false;
                    return false;
            }

            isRuntime = false;
            return false;
        }

        /// <summary>
        /// CSD returns the widget's ScanResolution cast to int, and CSX and ISX return its
        /// NumConversions. Any other mode throws ArgumentException.
        /// </summary>
        public virtual int GetResolution()
        {
            switch (Sensor.Mode)
            {
                case CyESensingMode.CSD:    return (int)Sensor.Widget.Properties.ScanResolution;
                case CyESensingMode.CSX:
                case CyESensingMode.ISX:    return Sensor.Widget.Properties.NumConversions;
            }

            throw new System.ArgumentException("GetResolution mode");
        }

        /// <summary>
        /// Row electrodes of a CSD sensor take the widget's row clock. An ISX sensor on an encoder
        /// dial takes IsxSnsLxClockFreq from this object cast to CyIsxSensorProperties. Every other
        /// sensor takes the widget clock. actClk starts at 0.0, and a result of 0 yields a scan
        /// time of 0 in CalculateXScanTimeUsec.
        /// </summary>
        public virtual double GetClockFrequency()
        {
            double actClk = 0.0;
            if (Sensor is CyCsdSensor && ((Sensor as CyCsdSensor).Electrode.Kind == CyEElectrodeKind.Row))
                m_parameters.ClockQuery.TryGetActualWidgetRowClockFreq(Sensor.Widget, out actClk);
            else if (Sensor is CyIsxSensor && Sensor.Widget.IsEncoderDial)
                actClk = (this as CyIsxSensorProperties).IsxSnsLxClockFreq;
            else
                m_parameters.ClockQuery.TryGetActualWidgetClockFreq(Sensor.Widget, out actClk);

            return actClk;
        }

        // modClkFreq, resolution
        private static double CalculateCsdScanTime(CyEScanResolution resolution, double modClkFreq)
        {
            // Frequencies at or below 1e-5 return 0 instead of dividing by a near-zero value.
            if (modClkFreq <= 1e-5)
                return 0;

            // Example: if (int)resolution is 8 and modClkFreq is 6000, then 1000 * 256 = 256000,
            // and dividing by 6000 gives about 42.67.
            double numPrescClks = (1000 * System.Math.Pow(2, (int)resolution)); // convert to usecs, i.e. * 1000
            numPrescClks /= modClkFreq;

            return numPrescClks; // the time per slot
        }

        // numConversions, txClkFreq
        private static double CalculateXScanTimeUsec(int numConversions, double txClkFreq)
        {
            // Uses the same near-zero guard as the CSD formula.
            if (txClkFreq <= 1e-5)
                return 0;

            // Example: 100 conversions at a txClkFreq of 2000 give 100000 / 2000 = 50.
            double cycles = 1000 * numConversions; // convert to usecs, i.e. * 1000
            cycles /= txClkFreq;

            return cycles; // the time per slot
        }

        /// <summary>
        /// CSD uses the actual CSD modulator clock and is computed only in the tuner or when
        /// SmartSense is off; otherwise it stays 0. CSX and ISX use the conversion formula with the
        /// clock from GetClockFrequency, and other modes throw. With MultiFreqScanEnable the result
        /// is tripled, so 42.67 becomes 128.
        /// </summary>
        public virtual double CalculateScanTimeUsec()
        {
            double time = 0;
            switch (Sensor.Mode)
            {
                case CyESensingMode.CSD:
                    if (m_parameters.IsTuner || !m_settings.IsSmartSenseEnabled)
                        time = CalculateCsdScanTime(Sensor.Widget.Properties.ScanResolution, m_parameters.ClockQuery.ActualCsdModClockFreq);
                    break;
                case CyESensingMode.CSX:
                    time = CalculateXScanTimeUsec(Sensor.Widget.Properties.NumConversions, GetClockFrequency());
                    break;
                case CyESensingMode.ISX:
                    time = CalculateXScanTimeUsec(Sensor.Widget.Properties.NumConversions, GetClockFrequency());
                    break;
                default:
                    throw new System.ArgumentException("CalculateScanTimeUsec mode");
            }

            // scan each frequency
            if (m_settings.MultiFreqScanEnable)
                time *= 3;

            return time;
        }

        /// <summary>
        /// Dereferences Sensor, which is XmlIgnore, so Sensor has to be assigned before this runs;
        /// the call points the sensor's Properties back at this object.
        /// </summary>
        public virtual void ExecutePostDeserialization()
        {
            Sensor.Properties = this;
        }

        #endregion
    }
}
