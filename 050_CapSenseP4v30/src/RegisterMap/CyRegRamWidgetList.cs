/*
 * Builds one CyRegRamWidget group per widget in m_widgets order, writes their initializers as a
 * brace-enclosed list, and forwards runtime reads to each widget group.
 */
using System;
using System.Text;

namespace CapSense_P4_v3_0.RegisterMap
{
	public class CyRegRamWidgetList : CyRegGroupList<CyRegRamWidget>
	{
		public CyRegRamWidgetList(CyParameters parameters) : base(parameters)
		{
			BaseName = "WDGT_LIST_STRUCT";
			FieldName = "wdgtList";
			ApiType = String.Format("{0}_{1}", m_instanceName, "RAM_WD_LIST_STRUCT");
			SkipMacro = true;
			Initialize();
		}
		protected override void Collect()
		{
			int numWidgets = m_widgets.Count;
			m_regGroups = new CyRegRamWidget[numWidgets];
			for (int i = 0; i < numWidgets; ++i)
			{
				CyWidget widget = m_widgets[i];
				m_regGroups[i] = new CyRegRamWidget(m_parameters, widget);
				Append(m_regGroups[i]);
			}
		}
		/// <summary>
		/// Each widget becomes a brace block opened with its name as a C comment, with the body
		/// indented four more columns and a trailing comma, so the blocks form an array
		/// initializer.
		/// </summary>
		public override void GenerateRegInit(StringBuilder writer, int indent)
		{
			foreach (CyRegRamWidget regWidget in m_regGroups)
			{
				// "{{" is the format escape for a literal opening brace.
				writer.AppendIndentFormatLine(indent, "{{ /* {0} */", regWidget.Widget.Name);
				regWidget.GenerateRegInitBody(writer, indent + 4);
				writer.AppendIndentLine(indent, "},");
			}
		}

		public void GetRuntimeValues()
		{
			foreach (CyRegRamWidget regWidget in m_regGroups)
				regWidget.GetRuntimeValues();
		}
	}
}
