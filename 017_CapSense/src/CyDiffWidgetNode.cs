/*
 * Diff node for one widget. It requires matching name, type and sensing mode, and it collects the
 * widget's own property diff items. It then adds a child node for each sensor pair and each
 * gesture pair, both paired by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CapSense
{
    public class CyDiffWidgetNode : CyDiffNodeBase
    {
        #region Fields

        private readonly String m_widgetName;

        #endregion Fields

        #region CyDiffWidgetNode Constructor

        public CyDiffWidgetNode(CyWidget srcWidget, CyWidget destWidget)
        {
            if (srcWidget.Name != destWidget.Name || 
                srcWidget.Type != destWidget.Type ||
                srcWidget.Mode != destWidget.Mode)
                throw new ArgumentException("Widgets don't match");

            m_widgetName = destWidget.Name;

            foreach (var diffItem in destWidget.Properties.GetDiffItems(srcWidget.Properties))
                m_subItems.Add(diffItem);

            // When the sensor counts differ, no sensor nodes are added, so only the widget and
            // gesture properties are compared.
            if (srcWidget.Sensors.Count == destWidget.Sensors.Count)
            {
                for (var sensorIdx = 0; sensorIdx < srcWidget.Sensors.Count; sensorIdx++)
                {
                    var diffNode = new CyDiffSensorNode(srcWidget.Sensors[sensorIdx], destWidget.Sensors[sensorIdx]);
                    m_subNodes.Add(diffNode);
                }
            }

            // Gestures are compared only when the destination has them. Zip stops at the shorter
            // list, so with three source gestures and two destination gestures only the first two
            // pairs get nodes. Each pair must match by name, or the gesture node throws.
            if (destWidget.Properties.HasGestures)
            {
                var srcGestures = srcWidget.Properties.GetGestureProps();
                
                var destGestures = destWidget.Properties.GetGestureProps();
                
                m_subNodes.AddRange(srcGestures.Zip(destGestures, (src, dest) => new CyDiffGestureNode(src, dest)));
            }
        }
        #endregion CyDiffWidgetNode Constructor

        #region CyDiffWidgetNode Properties

        public override String DisplayName
        {
            get { return m_widgetName; }
        }

        #endregion CyDiffWidgetNode Properties
    }
}
