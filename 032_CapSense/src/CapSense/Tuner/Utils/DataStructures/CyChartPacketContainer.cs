/*
 * Stores chart packets as a list of sensor-packet groups plus a flat list of widget position
 * packets. The constructor creates both lists empty, and because the setters are private, callers
 * fill them through the returned lists. The sensor filters keep the grouping by filtering each
 * group by name, so the result has one inner list per stored group. The name queries gather names
 * across all packets with duplicates removed.
 */
using System.Collections.Generic;
using System.Linq;

namespace CapSense.Tuner.Utils.DataStructures
{
    public class CyChartPacketContainer
    {
        public List<List<CyChartSensorPacket>> SensorPacketList { get; private set; }
        public List<CyChartPositionPacket> WidgetPacketList { get; private set; }

        public List<List<CyChartSensorPacket>> GetSensorPacketList(string sensorName)
        {
            List<List<CyChartSensorPacket>> output = new List<List<CyChartSensorPacket>>();
            // A sensor name found in no packet still gives one empty list per stored group; three
            // groups give three empty lists.
            SensorPacketList.ForEach(p =>  output.Add(p.Where(p1 => p1.SensorName == sensorName).ToList()));
            return output;
        }

        public List<List<CyChartSensorPacket>> GetSensorPacketListByWidget(string widgetName)
        {
            List<List<CyChartSensorPacket>> output = new List<List<CyChartSensorPacket>>();
            SensorPacketList.ForEach(p => output.Add(p.Where(p1 => p1.WidgetName == widgetName).ToList()));
            return output;
        }


        public List<CyChartPositionPacket> GetWidgetPacketList(string widgetName)
        {
            return WidgetPacketList.Where(p => p.WidgetName == widgetName).ToList();
        }

        public List<string> GetAllSensors()
        {
            return SensorPacketList.SelectMany(x => x).Select(p => p.SensorName).Distinct().ToList();
        }

        public List<string> GetAllWidgets()
        {
            return WidgetPacketList.Select(p => p.WidgetName).Distinct().ToList();
        }

        public CyChartPacketContainer()
        {
            SensorPacketList = new List<List<CyChartSensorPacket>>();
            WidgetPacketList = new List<CyChartPositionPacket>();
        }
    }
}
