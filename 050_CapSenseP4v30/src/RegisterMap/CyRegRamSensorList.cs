/*
 * Builds one CyRegRamSensor group for every sensor of every widget, keeps them in m_regGroups, and
 * forwards bulk runtime reads to each of them.
 */
using System;
using NorleNo.Extensions.Gde;

namespace CapSense_P4_v3_0.RegisterMap
{
	public class CyRegRamSensorList : CyRegGroupList<CyRegRamSensor>
	{
		public CyRegRamSensorList(CyParameters parameters) : base(parameters)
		{
			BaseName = "SNS_LIST_STRUCT";
			FieldName = "snsList";
			ApiType = String.Format("{0}_{1}", m_instanceName, "RAM_SNS_LIST_STRUCT");
			SkipMacro = true;
			Initialize();
		}

		protected override void Collect()
		{
			// The index runs across widgets without resetting, so entries are ordered by widget,
			// then by sensor index within the widget.
			m_regGroups = new CyRegRamSensor[m_parameters.Sensors.Count];
			int index = 0;
			int sensorCount;
			foreach (CyWidget widget in m_widgets)
			{
				sensorCount = widget.Sensors.Count;
				for (int i = 0; i < sensorCount; i++)
				{
					CySensor sensor = widget.Sensors[i];
					CyRegRamSensor sensorReg = new CyRegRamSensor(m_parameters, sensor);
					// For example, sensor 2 of widget "Button0" gets the field name "button0[2u]".
					sensorReg.FieldName = String.Format("{0}[{1}u]", widget.Name.ToLowerInvariant(), i);
					Append(sensorReg);
					m_regGroups[index++] = sensorReg;
				}
			}
		}

		public void GetRuntimeValues()
		{
			foreach (CyRegRamSensor regSensor in m_regGroups)
				regSensor.GetRuntimeValues();
		}
	}
}
