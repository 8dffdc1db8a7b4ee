/*
 * Builds one CyRegRamSensor per sensor, walking widgets in order and each widget's sensors by
 * index. It then forwards runtime read-back to every entry.
 */
using System;

namespace CapSense.RegisterMap
{
    public class CyRegRamSensorList : CyRegGroupList<CyRegRamSensor>
    {
        public CyRegRamSensorList(CyParameters parameters)
            : base(parameters)
        {
            BaseName = "RAM_SNS_LIST_STRUCT";
            FieldName = "snsList";
            ApiType = string.Format("{0}_{1}", m_instanceName, "RAM_SNS_LIST_STRUCT");
            SkipMacro = true;
            Initialize();
        }

        protected override void Collect()
        {
            // The sensor total across m_widgets must equal m_parameters.Sensors.Count. More
            // sensors would overrun the array, and fewer would leave null slots that
            // GetRuntimeValues dereferences.
            m_regGroups = new CyRegRamSensor[m_parameters.Sensors.Count];
            int index = 0;
            foreach (var widget in m_widgets)
            {
                for (int i = 0; i < widget.Sensors.Count; ++i)
                {
                    CySensor sensor = widget.Sensors[i];
                    CyRegRamSensor reg = new CyRegRamSensor(m_parameters, sensor);
                    // This replaces the constructor's plain field name with a widget-indexed one.
                    // For example, the third sensor of widget "Slider0" becomes "slider0[2u]".
                    reg.FieldName = string.Format("{0}[{1}u]", widget.Name.ToLowerInvariant(), i);
                    Append(reg);
                    m_regGroups[index++] = reg;
                }
            }
        }

        public void GetRuntimeValues()
        {
            foreach (CyRegRamSensor regRamSensor in m_regGroups)
            {
                regRamSensor.GetRuntimeValues();
            }
        }
    }
}
