/*
 * Group holding one electrode array per widget with ganged sensors, in widget order, and printing
 * them as a nested C initializer. Widgets without ganged sensors get no entry, so positions here
 * differ from widget indexes.
 */
using System.Collections.Generic;
using System.Text;

namespace CapSense.RegisterMap
{
    public class CyRegFlashElectrodeList : CyRegGroupList<CyRegFlashElectrodeArray>
    {
        public CyRegFlashElectrodeList(CyParameters parameters) : base(parameters)
        {
            BaseName = "ELTD_LIST_STRUCT";
            FieldName = "eltdList";

            ApiType = string.Format("{0}_{1}", m_instanceName, "FLASH_SNS_LIST_STRUCT");

            Initialize();
        }

        protected override void Collect()
        {
            List<CyWidget> gangedWidgets = new List<CyWidget>();
            foreach (CyWidget widget in m_widgets)
            {
                if (widget.HasGangedSensors)
                {
                    gangedWidgets.Add(widget);
                }
            }

            int size = gangedWidgets.Count;
            // Each array is held both in m_regGroups, for typed access, and in the group's
            // register list through Append, which drives layout.
            m_regGroups = new CyRegFlashElectrodeArray[size];
            for (int i = 0; i < size; i++)
            {
                CyWidget currWidget = gangedWidgets[i];
                m_regGroups[i] = new CyRegFlashElectrodeArray(m_parameters, currWidget);
                Append(m_regGroups[i]);
            }
        }

        public override void GenerateRegInit(StringBuilder writer, int indent)
        {
            writer.AppendIndentLine(indent, "{");
            foreach (CyRegFlashElectrodeArray widgetElectrodes in m_regGroups)
            {
                writer.AppendIndentFormatLine(indent + 4, "{{ /* {0} */", widgetElectrodes.Widget.Name);

                foreach (CyRegFlashElectrode electrode in widgetElectrodes)
                {
                    electrode.GenerateRegInit(writer, indent + 8);
                }

                writer.AppendIndentLine(indent + 4, "},");
            }

            writer.AppendIndentLine(indent, "},");
        }
    }
}
