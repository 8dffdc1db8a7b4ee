using System;
using System.Collections.Generic;
using System.Linq;

namespace CapSense.Tuner.Utils.DataStructures
{
    /// <summary>
    /// Holder parsed from file sensor packet class.
    /// </summary>
    public class CyChartSensorPacket
    {
        /// <summary>
        /// Widget name.
        /// </summary>
        public string WidgetName { get; set; }

        /// <summary>
        /// Sensor name.
        /// </summary>
        public string SensorName { get; set; }

        /// <summary>
        /// Raw count.
        /// </summary>
        public System.Nullable<int> Raw { get; set; }

        /// <summary>
        /// Baseline count.
        /// </summary>
        public System.Nullable<int> Bsln { get; set; }

        /// <summary>
        /// Difference count.
        /// </summary>
        public System.Nullable<int> Diff { get; set; }

        /// <summary>
        /// Sensor status.
        /// </summary>
        public System.Nullable<double> Status { get; set; }

        /// <summary>
        /// Timestamp value.
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sensorName">Sensor name.</param>
        /// <param name="widgetName">Widget name.</param>
        /// <param name="timeStamp">Timestamp value.</param>
        public CyChartSensorPacket(string sensorName, string widgetName, DateTime timeStamp)
        {
            // Raw, Bsln, Diff and Status start as null until set by the caller.
            WidgetName = widgetName;
            SensorName = sensorName;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Get widget or sensor packet.
        /// </summary>
        /// <param name="name">Widget or sensor name.</param>
        /// <param name="isWidgetName">Defines weather <paramref name="name"/> is a widget name.</param>
        /// <param name="packetContainer">Sensor packet container.</param>
        /// <param name="isSensorChecked">Defines weather sensor is checked.</param>
        /// <returns>Array of charts packet data.</returns>
        public static List<CyChartSensorPacketArray> GetChartPacketArrayForSensor(
            string name,
            bool isWidgetName,
            CyChartPacketContainer packetContainer,
            bool isSensorChecked)
        {
            // Builds one chart entry for each sensor packet list returned by the container, in the
            // same order.
            List<CyChartSensorPacketArray> chartInfoArray = new List<CyChartSensorPacketArray>();

            // A widget name gives a list for each of its sensors; a sensor name uses the
            // container's per-sensor lookup.
            var sensorPacketsArr = isWidgetName
                                       ? packetContainer.GetSensorPacketListByWidget(name)
                                       : packetContainer.GetSensorPacketList(name);

            for (int i = 0; i < sensorPacketsArr.Count; i++)
            {
                var sensorPackets = sensorPacketsArr[i];
                var chartData = new CyChartSensorPacketArray();
                chartInfoArray.Add(chartData);

                // An unchecked sensor still gets lists of the same length, filled with nulls, so
                // the chart keeps one point per sample without drawing data.
                if (isSensorChecked)
                {
                    // Each list keeps one entry per packet, and nulls from the packets stay null.
                    chartData.Raw = sensorPackets.Select(p => p.Raw).ToList();
                    chartData.Bsln = sensorPackets.Select(p => p.Bsln).ToList();
                    chartData.Diff = sensorPackets.Select(p => p.Diff).ToList();
                    chartData.Status = sensorPackets.Select(p => p.Status).ToList();
                }
                else
                {
                    // Relies on the constructor having created empty lists to add to.
                    for (int p = 0; p < sensorPackets.Count; p++)
                    {
                        chartData.Raw.Add(null);
                        chartData.Bsln.Add(null);
                        chartData.Diff.Add(null);
                        chartData.Status.Add(null);
                    }
                }
            }

            return chartInfoArray;
        }

        /// <summary>
        /// CSD Sensor data type.
        /// </summary>
        public enum CyEChartSensorDataType : int
        {
            /// <summary>
            /// Raw value.
            /// </summary>
            Raw,
            /// <summary>
            /// Baseline value.
            /// </summary>
            Bsln,
            /// <summary>
            /// Difference value.
            /// </summary>
            Diff,
            /// <summary>
            /// Status value.
            /// </summary>
            Status
        }
    }
}
