/*
 * Holds one CyRegFlashWidget group per widget, in widget order, and emits them as a single C array
 * initializer with one braced block per widget.
 */
using System.Linq;

namespace CapSense_P4_v3_0.RegisterMap
{
    public class CyRegFlashWidgetList : CyRegGroupList<CyRegFlashWidget>
    {
        public CyRegFlashWidgetList(CyParameters parameters)
            : base(parameters)
        {
            BaseName = "WDGT_ARRAY";
            FieldName = "wdgtArray";
            ApiType = string.Format(
                "{0}_{1}", this.m_instanceName, "FLASH_WD_STRUCT");

            this.Initialize();
        }

        public override string FullFieldName
        {
            get
            {
                // With instance name Inst, this yields wdgtArray[Inst_TOTAL_WIDGETS].
                return string.Format(
                    "{0}[{1}_{2}]", this.FieldName, this.m_instanceName, "TOTAL_WIDGETS");
            }
        }

        /// <summary>
        /// The list has no address of its own and reports its parent's address instead.
        /// </summary>
        public override string ApiAddress { get { return this.Parent.ApiAddress; } }

        protected override void Collect()
        {
            var len = m_widgets.Count;
            m_regGroups = new CyRegFlashWidget[len];
            for (int i = 0; i < len; i++)
            {
                var widget = m_widgets[i];
                m_regGroups[i] = new CyRegFlashWidget(m_parameters, widget);
                // Each entry is addressed as wdgtArray[i], using its position in the widget list.
                m_regGroups[i].FieldName = string.Format("{0}[{1}]", FieldName, i);
                this.Append(m_regGroups[i]);
            }
        }

        public override void GenerateRegInit(System.Text.StringBuilder writer, int indent)
        {
            writer.AppendIndentLine(indent, "{");
            foreach (var item in m_regGroups)
            {
                // Doubled braces escape to a literal brace, and the widget name is written as a C
                // comment before that widget's body.
                writer.AppendIndentFormatLine(indent + 4, "{{ /* {0} */", item.Widget.Name);
                item.GenerateRegInitBody(writer, indent + 8);
                writer.AppendIndentLine(indent + 4, "},");
            }
            writer.AppendIndentLine(indent, "},");
        }
    }
}
