/*
 * Collects flash electrode arrays only for widgets that have ganged sensors, and writes them out
 * as a nested C initializer. The output has an outer brace and one labelled inner brace block per
 * widget; each electrode record is written by its own GenerateRegInit.
 */
using System.Collections.Generic;
using System.Text;

namespace CapSense_P4_v3_0.RegisterMap
{
    public class CyRegFlashElectrodeList : CyRegGroupList<CyRegFlashElectrodeArray>
    {
        public CyRegFlashElectrodeList(CyParameters parameters)
            : base(parameters)
        {
            BaseName = "ELTD_LIST_STRUCT";
            FieldName = "eltdList";

            ApiType = string.Format("{0}_{1}", m_instanceName, "FLASH_SNS_LIST_STRUCT");

            Initialize();
        }

        protected override void Collect()
        {
            List<CyWidget> widgets = new List<CyWidget>();
            // Widgets keep their order in m_widgets, but those without ganged sensors are dropped.
            // So position i here is not the widget's overall index.
            foreach (CyWidget wd in m_widgets)
            {
                if (wd.HasGangedSensors)
                {
                    widgets.Add(wd);
                }
            }
            int widgetCount = widgets.Count;

            // If no widget has ganged sensors, the array is empty and the initializer is just "{"
            // followed by "},".
            m_regGroups = new CyRegFlashElectrodeArray[widgetCount];
            for (int i = 0; i < widgetCount; i++)
            {
                CyWidget wd = widgets[i];
                m_regGroups[i] = new CyRegFlashElectrodeArray(m_parameters, wd);
                Append(m_regGroups[i]);
            }
        }

        public override void GenerateRegInit(StringBuilder writer, int indent)
        {
            writer.AppendIndentLine(indent, "{");
            foreach (CyRegFlashElectrodeArray eltdArr in m_regGroups)
            {
                writer.AppendIndentFormatLine(indent + 4, "{{ /* {0} */", eltdArr.Widget.Name);
                // Walks the electrodes through the list's IEnumerable<T>. Records are indented
                // eight spaces past the outer brace.
                foreach (CyRegFlashElectrode eltd in eltdArr)
                {
                    eltd.GenerateRegInit(writer, indent + 8);
                }
                writer.AppendIndentLine(indent + 4, "},");
            }
            writer.AppendIndentLine(indent, "},");
        }
    }
}
