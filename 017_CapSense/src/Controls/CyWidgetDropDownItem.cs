using System.Drawing;

namespace CapSense.Controls
{
    public partial class CyWidgetDropDownItem
    {
        public CyWidgetDropDownItem(CyEWidgetType type, bool selectable, string text, Image image, CyESensingMode mode,
            params CyWidgetDropDownSubItem[] subItems) :
            base(type, selectable, text, image, mode, subItems)
        {
            SubItems = subItems;
        }

        /// <summary>
        /// The sub-items, as the widget sub-items they were made from.
        /// </summary>
        public new CyWidgetDropDownSubItem[] SubItems { get; private set; }
    }
}
