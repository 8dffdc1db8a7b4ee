/*
 * Builds the flash electrode records for one widget, one record per electrode in the widget's
 * electrode order. The widget is kept so that callers can label the generated block.
 */
using System.Collections.Generic;

namespace CapSense_P4_v3_0.RegisterMap
{
    public class CyRegFlashElectrodeArray : CyRegGroupList<CyRegFlashElectrode>
    {
        private readonly CyWidget m_widget;

        public CyRegFlashElectrodeArray(CyParameters parameters, CyWidget widget)
            : base(parameters)
        {
            m_widget = widget;

            ApiType = string.Format("{0}_{1}", m_instanceName, "FLASH_SNS_STRUCT");
            Description = string.Format("{0} FLASH electrodes array", widget.Name);
            Initialize();
        }

        public CyWidget Widget
        {
            get { return m_widget; }
        }

        protected override void Collect()
        {
            List<CyElectrode> electrodes = m_widget.Electrodes;

            // The array length equals the electrode count, and the index matches the widget's
            // electrode list. A widget with no electrodes gives an empty array.
            m_regGroups = new CyRegFlashElectrode[electrodes.Count];
            for (int i = 0; i < electrodes.Count; i++)
            {
                CyElectrode eltd = electrodes[i];
                m_regGroups[i] = new CyRegFlashElectrode(m_parameters, eltd);
                Append(m_regGroups[i]);
            }
        }

    }
}
