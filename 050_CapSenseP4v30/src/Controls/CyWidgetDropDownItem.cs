/*
 * A widget-type entry whose default sub key is always CyESensingMode.CSD; the public constructor
 * always makes it selectable. The single Empty entry has type None, empty text, the add-widget
 * icon and no sub items, and the editor never lists it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace CapSense_P4_v3_0.Controls
{
    public class CyWidgetDropDownItem : CyDropDownItem<CyEWidgetType, CyESensingMode>
    {
        /// <summary>
        /// Passing null to the params parameter passes a null array, so Empty.SubItems is null.
        /// </summary>
        private static CyWidgetDropDownItem EMPTY_ITEM = new CyWidgetDropDownItem(CyEWidgetType.None, false, String.Empty,
                                                                                  ResourceGen.AddWidgetIcon, null);

        private CyWidgetDropDownItem(CyEWidgetType type, bool selectable, string text, Image image,
                                     params CyWidgetDropDownSubItem[] subItems)
            : base(type, selectable, text, image, CyESensingMode.CSD, subItems)
        { }

        public CyWidgetDropDownItem(CyEWidgetType type, string text, Image image,
                                    params CyWidgetDropDownSubItem[] subItems)
            : this(type, true, text, image, subItems)
        { }

        public static CyWidgetDropDownItem Empty
        {
            get { return EMPTY_ITEM; }
        }

    }
}
