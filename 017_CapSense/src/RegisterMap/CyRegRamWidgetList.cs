/*
 * Builds one CyRegRamWidget per widget, in widget order, and appends each to the list. It can emit
 * the list's C initializer, with every widget's body wrapped in braces and labelled with the
 * widget name, and it forwards runtime read-back to each widget group.
 */
using System.Text;

namespace CapSense.RegisterMap
{
    public class CyRegRamWidgetList : CyRegGroupList<CyRegRamWidget>
    {
        public CyRegRamWidgetList(CyParameters parameters)
            : base(parameters)
        {
            BaseName = "RAM_WD_LIST_STRUCT";
            FieldName = "wdgtList";
            ApiType = string.Format("{0}_{1}", m_instanceName, "RAM_WD_LIST_STRUCT");
            SkipMacro = true;
            Initialize();
        }

        protected override void Collect()
        {
            int widgetCount = m_widgets.Count;
            m_regGroups = new CyRegRamWidget[widgetCount];
            for (int i = 0; i < widgetCount; ++i)
            {
                CyWidget widget = m_widgets[i];
                m_regGroups[i] = new CyRegRamWidget(m_parameters, widget);
                Append(m_regGroups[i]);
            }
        }

        public override void GenerateRegInit(StringBuilder writer, int indent)
        {
            foreach (CyRegRamWidget reg in m_regGroups)
            {
                writer.AppendIndentFormatLine(indent, "{{ /* {0} */", reg.Widget.Name);
                reg.GenerateRegInitBody(writer, indent + 4);
                writer.AppendIndentLine(indent, "},");
            }
        }

        /// <summary>
        /// Each widget refreshes its own runtime values in list order.
        /// </summary>
        public void GetRuntimeValues()
        {
            foreach (CyRegRamWidget reg in m_regGroups)
            {
                reg.GetRuntimeValues();
            }
        }
    }
}
