/*
 * Sensor property set for a sensor that has an Lx clock frequency. It holds a configured frequency
 * and an actual frequency, and decides which property-grid entries appear depending on tuner mode,
 * read syncing, IDAC auto-calibration and whether the widget is an encoder dial. The clock query
 * in the parameters supplies the effective clock and a list of suggested frequencies. Scan time is
 * derived from the widget's conversion count and that clock.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace CapSense
{		
    public class CyIsxSensorProperties : CySensorProperties, ICyListProvider<Double>
    {
        #region Constructor(s)

        /// <summary>
        /// Creates its own sensor object. The other constructor instead takes the sensor through
        /// the base class.
        /// </summary>
        public CyIsxSensorProperties()
        {
            Sensor = new CyIsxSensor();
        }

        public CyIsxSensorProperties(CySensor sensor)
            : base(sensor)
        {
        }

        #endregion

        #region Properties

        [XmlElement("IsxSnsLxClockFreq")]
        [DisplayName("Lx clock frequency (kHz)")]
        [CyDefaultValue(1000d)]
        [CyCategory("Sensor Parameters", 17)]
        [TypeConverter(typeof(CyListConverter<Double>))]
        [CyPropertyId(CyEPropertyId.IsxSnsLxClockFreq)]
        [Browsable(true)]
        public double IsxSnsLxClockFreq { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasIsxSnsLxClockFreq { get { return true; } }

        [XmlIgnore]
        [DisplayName("Actual Lx clock frequency (kHz)")]
        [CyDefaultValue(1000d)]
        [CyCategory("Sensor Parameters", 17)]
        [CyPropertyId(CyEPropertyId.ActualIsxSnsLxClockFreq)]
        public double ActualIsxSnsLxClockFreq { get; set; }

        /// <summary>
        /// Follows HasIsxSnsLxClockFreq, so it is true whenever that flag is true.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool HasActualIsxTxClockFreq { get { return HasIsxSnsLxClockFreq; } }

		#endregion

        #region Base class overrides

        [Browsable(false)]
        public override bool HasIdac { get { return true; } }

        /// <summary>
        /// Builds a new collection rather than editing the input. A descriptor is kept only when
        /// its case sets addToCollection, so any property id not named in the switch is dropped. A
        /// case that uses continue drops the descriptor before attributes are applied. With no
        /// sensor, the input is returned unchanged.
        /// </summary>
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            if (Sensor == null) return input;

            PropertyDescriptorCollection coll = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor pd in input)
            {
                bool hide = false;
                bool addToCollection = false;
                object runtimeDescription = null;
                object runtimeDefaultValue = null;
                string tunerLabel = null;
                var propId = CyPropertyIdAttribute.GetPropertyId(pd);

                switch (propId)
                {
                    case CyEPropertyId.Idac:
                        {
                            if (!HasIdac)
                            {
                                continue;
                            }

                            // IDAC is hidden while auto-calibration is on for the sensor's mode.
                            // In the tuner it is also hidden when reads are not synchronised.
                            // Outside the tuner it stays visible but its description is replaced
                            // with the auto-calibration note.
                            hide = m_settings.IsIdacAutoCalibrateEnabled(Sensor.Mode);
                            if (m_parameters.IsTuner)
                            {
                                hide = hide || !m_parameters.SyncRead;
                            }
                            else
                            {
                                runtimeDescription = Resources.IdacAutoCalibrated;
                            }

                            // IDAC, the Lx frequency and the actual frequency are listed only for
                            // encoder-dial widgets.
                            addToCollection = Sensor.Widget.IsEncoderDial;
                            runtimeDefaultValue = CyConst.C_IDAC_DEF;
                            tunerLabel = "IDAC value";
                            break;
                        }
                    case CyEPropertyId.SensorScanTime:
                        {
                            // Scan time is listed only in the tuner, and there it is always
                            // hidden.
                            if (!m_parameters.IsTuner)
                            {
                                continue;
                            }

                            hide = true;
                            addToCollection = true;
                            break;
                        }
                    case CyEPropertyId.IsxSnsLxClockFreq:
                        {
                            if (m_parameters.IsTuner)
                            {
                                // In the tuner the frequency is hidden when reads are
                                // unsynchronised or auto-calibration is on. Outside the tuner,
                                // hide stays false.
                                hide = !m_parameters.SyncRead || m_settings.IsIdacAutoCalibrateEnabled(Sensor.Mode);
                            }
                            addToCollection = Sensor.Widget.IsEncoderDial;
                            break;
                        }
                    case CyEPropertyId.ActualIsxSnsLxClockFreq:
                        {
                            hide = true;
                            // The actual frequency is always hidden. It is kept only for encoder
                            // dials outside the tuner.
                            addToCollection = Sensor.Widget.IsEncoderDial && !m_parameters.IsTuner;
                            break;
                        }                                            
                }

                // Attributes are applied to every descriptor that reaches this point, even when
                // the result is then discarded.
                var cpd = ApplyAttributes(pd, hide, runtimeDescription, runtimeDefaultValue, tunerLabel);
                if (addToCollection)
                {
                    coll.Add(cpd);
                }
            }

            return coll;
        }

        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
            // The Tx and Lx clock ids share one range. All other ids fall back to the base range.
            if (propId == CyEPropertyId.IsxTxClockFreq ||
                propId == CyEPropertyId.IsxSnsLxClockFreq)
            {
                return CyConst.R_ISX_LX_CLOCK;
            }

            return base.GetPropertyRange(propId);
        }

        public override bool CanGetStrategyFromPropId(CyEPropertyId propId, out bool isRuntime)
        {
            if (propId == CyEPropertyId.IsxSnsLxClockFreq)
            {
                // For the Lx frequency, isRuntime is true only in the tuner with auto-calibration
                // on. The actual frequency reports false, so no strategy is derived for it.
                isRuntime = m_parameters.IsTuner && m_settings.IsIdacAutoCalibrateEnabled(Sensor.Mode);
                return true;
            }
            else if (propId == CyEPropertyId.ActualIsxSnsLxClockFreq)
            {
                isRuntime = false;
                return false;
            }
            return base.CanGetStrategyFromPropId(propId, out isRuntime);
        }

        public override Int32 GetResolution()
        {
            // Resolution is the widget's conversion count.
            return Sensor.Widget.Properties.NumConversions; 
        }

        public override Double GetClockFrequency()
        {
            double ret = 0;
            // Encoder dials look up the actual clock from this sensor's configured Lx frequency.
            // Other widgets look it up from the widget. The Try result is ignored, and whatever
            // the query writes out is returned.
            if (Sensor.Widget.IsEncoderDial)
            {
                m_parameters.ClockQuery.TryGetActualIsxTxClockFreq(this.IsxSnsLxClockFreq, out ret);
            }
            else
            {
                m_parameters.ClockQuery.TryGetActualWidgetClockFreq(Sensor.Widget, out ret);
            }          
            return ret;
        }

        /// <summary>
        /// Calculates the scan time, in usec, of the X-axis portion of the widget
        /// </summary>
        private static Double CalculateXScanTimeUsec(Int32 numConversions, Double txClkFreq)
        {
            // Frequencies at or below the threshold, including zero, return 0 instead of dividing.
            // The frequency is in kHz, so 1000 × conversions / kHz gives microseconds: 100
            // conversions at 1000 kHz gives 1000 × 100 / 1000 = 100 µs.
            if (txClkFreq > 1e-05)
            {
                return (1000.0 * numConversions) / txClkFreq;
            }
            return 0.0;
        }

        /// <summary>
        /// Calculates the total scan time, in usec, of the widget
        /// </summary>
        public override Double CalculateScanTimeUsec()
        {
            // The whole scan time is just the X-axis time, computed from the widget's conversion
            // count and GetClockFrequency.
            return CalculateXScanTimeUsec(Sensor.Widget.Properties.NumConversions, GetClockFrequency()); 
        }

        #endregion

        #region ICyListProvider<double>

        List<double> ICyListProvider<double>.GetValueList(CyEPropertyId propId)
        {
            // Only the Lx frequency gets a list of suggested values. Every other id returns null.
            if (propId == CyEPropertyId.IsxSnsLxClockFreq)
            {
                return m_parameters.ClockQuery.SuggestedIsxTxClockFreqs;
            }
            return null;
        }

        public bool AllowsCustomValues(CyEPropertyId propId)
        {
            // Custom values are allowed only for the Lx frequency, so a typed value need not come
            // from the suggested list.
            if (propId == CyEPropertyId.IsxSnsLxClockFreq)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
