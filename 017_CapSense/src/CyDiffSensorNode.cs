/*
 * Diff node for one sensor. After checking that both sensors have the same name, it stores the
 * destination's property diff items computed against the source's properties and shows the sensor
 * name.
 */
using System;

namespace CapSense
{
    public class CyDiffSensorNode : CyDiffNodeBase
    {
        #region Fields

        private readonly String m_sensorName;

        #endregion Fields

        #region CyDiffSensorNode Constructor

        public CyDiffSensorNode(CySensor srcSensor, CySensor destSensor)
        {
            // Only the name is compared here, because the caller pairs sensors by index.
            if(srcSensor.Name != destSensor.Name)
                throw new ArgumentException("Sensors don't match");

            m_sensorName = destSensor.Name;

            var items = destSensor.Properties.GetDiffItems(srcSensor.Properties);

            foreach (var diffItem in items)
                m_subItems.Add(diffItem);
        }

        #endregion CyDiffSensorNode Constructor

        #region CyDiffSensorNode Properties

        public override string DisplayName
        {
            get { return m_sensorName; }
        }

        #endregion CyDiffSensorNode Properties
    }
}
