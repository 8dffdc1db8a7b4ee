/*
 * Supplies one sensor's row data to a log through ICyLogger: GetColumnNames gives the header
 * entries and GetValues gives the matching numbers. Both read the sensor's Log flags and the
 * register block's counts in the same order (raw, baseline, diff, status), so the nth name lines
 * up with the nth value. The register block passed to the constructor is only read here, and
 * values come from its current Value fields each time GetValues is enumerated.
 */
using System.Collections.Generic;
using CapSense.RegisterMap;

namespace CapSense.Tuner.Utils
{
    /// <summary>
    /// CapSense sensor data logger.
    /// </summary>
    public class CySensorLogger : ICyLogger
    {
        /// <summary>
        /// Sensor.
        /// </summary>
        private readonly CySensor m_sensor;

        /// <summary>
        /// Sensor register block.
        /// </summary>
        private readonly CyRegRamSensor m_regSensor;

        /// <summary>
        /// Initializes a CySensorLogger instance.
        /// </summary>
        /// <param name="sensor">Sensor.</param>
        /// <param name="regSensor">Sensor register block.</param>
        public CySensorLogger(CySensor sensor, CyRegRamSensor regSensor)
        {
            m_sensor = sensor;
            m_regSensor = regSensor;
        }

        /// <summary>
        /// Gets sensor.
        /// </summary>
        public CySensor Sensor
        {
            get { return m_sensor; }
        }

        /// <summary>
        /// Gets supported sensor status or not.
        /// </summary>
        public bool HasSnsStatus
        {
            // CSX touchpad sensors report no per-sensor status, so both the status column and the
            // status value are left out for them.
            get { return !m_sensor.Widget.IsCsxTouchpad; }
        }

        #region Interface implementation

        /// <summary>
        /// Gets log column names.
        /// </summary>
        /// <returns>Sensor log columns names.</returns>
        public IEnumerable<string> GetColumnNames()
        {
            // Raw registers may hold several elements. A single element gives one column, and a
            // longer list gives one entry per element, so the column count equals the number of
            // raw values GetValues emits.
            if (Sensor.Properties.Log.Raw)
            {
                if (m_regSensor.Raw.Count == 1)
                {
                    yield return
                        string.Format(
                            "{0}_{1}",
                            "Raw",
                            Sensor.Name);
                }
                else
                {
                    for (int i = 0; i < m_regSensor.Raw.Count; i++)
                    {
                        yield return
                            string.Format(
                                "{0}_{1}",
                                "Raw",
                                Sensor.Name);
                    }
                }
            }

            // Baseline follows the same one-column-per-element rule as raw, so that the two
            // enumerations stay the same length.
            if (Sensor.Properties.Log.Bsln)
            {
                if (m_regSensor.Bsln.Count == 1)
                {
                    yield return
                        string.Format(
                            "{0}_{1}",
                            "Bsln",
                            Sensor.Name);
                }
                else
                {
                    for (int i = 0; i < m_regSensor.Bsln.Count; i++)
                    {
                        yield return
                            string.Format(
                                "{0}_{1}",
                                "Bsln",
                                Sensor.Name);
                    }
                }
            }

            if (Sensor.Properties.Log.Diff)
            {
                yield return
                    string.Format(
                        "{0}_{1}",
                        "Diff",
                        Sensor.Name);
            }

            // This test must match the one in GetValues exactly, or the status value would land
            // under the wrong column.
            if (HasSnsStatus && Sensor.Properties.Log.SnsStatus)
            {
                yield return string.Format("{0}_{1}", "Status", Sensor.Name);
            }
        }

        /// <summary>
        /// Gets sensor values.
        /// </summary>
        /// <returns>Sensor values.</returns>
        public IEnumerable<uint> GetValues()
        {
            // Values are emitted in the same order and with the same conditions as GetColumnNames:
            // every raw element, then every baseline element, then diff, then status.
            if (Sensor.Properties.Log.Raw)
            {
                for (int i = 0; i < m_regSensor.Raw.Count; i++)
                {
                    yield return m_regSensor.Raw[i].Value;
                }
            }

            if (Sensor.Properties.Log.Bsln)
            {
                for (int i = 0; i < m_regSensor.Bsln.Count; i++)
                {
                    yield return m_regSensor.Bsln[i].Value;
                }
            }

            if (Sensor.Properties.Log.Diff)
            {
                yield return m_regSensor.Diff.Value;
            }

            if (HasSnsStatus && Sensor.Properties.Log.SnsStatus)
            {
                // For ordinary sensors the status is just 1 when active and 0 when inactive.
                uint snsValue = (Sensor.IsActive) ? 1U : 0;
                if (Sensor.Widget.IsProximity)
                {
                    // Proximity sensors pack two flags into one number: bit 1 holds the active
                    // state and bit 0 the proximity-active state. For example, active and
                    // proximity-active gives 2 | 1 = 3, proximity-active alone gives 1, and
                    // neither gives 0.
                    snsValue = ((Sensor.IsActive) ? 2U : 0) | (Sensor.IsProxActive ? 1U : 0);
                }

                yield return snsValue;
            }
        }

        #endregion
    }
}
