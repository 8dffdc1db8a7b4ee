/*
 * Top of the diff tree. It pairs source and destination widgets by list position and adds one
 * widget diff node per pair, so both lists must be in the same order. Its display name is a fixed
 * marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CapSense
{
    public class CyDiffRootNode : CyDiffNodeBase
    {
        #region CyDiffNodeRoot Constructor

        public CyDiffRootNode(CyWidgetData srcWidgets, CyWidgetData destWidgets)
        {
            if (srcWidgets.Count != destWidgets.Count)
                throw new ArgumentException("Widget count differs in source and destination");

            // Replaces the list the base constructor created. A mismatched widget pair throws from
            // the widget node constructor.
            m_subNodes = new List<CyDiffNodeBase>();

            for (var widgetIndex = 0; widgetIndex < destWidgets.Count; widgetIndex++)
            {
                var srcWidget = srcWidgets[widgetIndex];
                var destWidget = destWidgets[widgetIndex];
                var diffNode = new CyDiffWidgetNode(srcWidget, destWidget);

                m_subNodes.Add(diffNode);
            }
        }

        #endregion CyDiffNodeRoot Constructor

        #region CyDiffNodeRoot Properties

        public override string DisplayName
        {
            get { return "--ROOT--"; }
        }

        #endregion
    }
}
