/*
 * Group with one flash widget structure per configured widget, in widget order. It is emitted as a
 * C array field sized by the instance's TOTAL_WIDGETS macro.
 */
using System.Text;

namespace CapSense.RegisterMap
{
    public class CyRegFlashWidgetList : CyRegGroupList<CyRegFlashWidget>
    {
        public CyRegFlashWidgetList(CyParameters parameters) : base(parameters)
        {
            BaseName = "WDGT_ARRAY";
            FieldName = "wdgtArray";

            ApiType = string.Format("{0}_{1}", m_instanceName, "FLASH_WD_STRUCT");

            Initialize();
        }

        public override string FullFieldName
        {
            // Instance "CapSense" gives "wdgtArray[CapSense_TOTAL_WIDGETS]".
            get { return string.Format("{0}[{1}_{2}]", FieldName, m_instanceName, "TOTAL_WIDGETS"); }
        }

        public override string ApiAddress
        {
            // Reports the parent's address rather than computing its own.
            get { return Parent.ApiAddress; }
        }

        protected override void Collect()
        {
            int size = m_widgets.Count;
            m_regGroups = new CyRegFlashWidget[size];

            for (int i = 0; i < size; i++)
            {
                CyWidget currWidget = m_widgets[i];
                m_regGroups[i] = new CyRegFlashWidget(m_parameters, currWidget);
                // Indexed field name such as "wdgtArray[2]", set before Append.
                m_regGroups[i].FieldName = string.Format("{0}[{1}]", FieldName, i);

                Append(m_regGroups[i]);
            }
        }

        public override void GenerateRegInit(StringBuilder writer, int indent)
        {
            writer.AppendIndentLine(indent, "{");
            foreach (CyRegFlashWidget widget in m_regGroups)
            {
                writer.AppendIndentFormatLine(indent + 4, "{{ /* {0} */", widget.Widget.Name);
                // Uses the body form, so this method writes each element's braces and widget-name
                // comment itself.
                widget.GenerateRegInitBody(writer, indent + 8);
                writer.AppendIndentLine(indent + 4, "},");
            }

            writer.AppendIndentLine(indent, "},");
        }
    }
}
