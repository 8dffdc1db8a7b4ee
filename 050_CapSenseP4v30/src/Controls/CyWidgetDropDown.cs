/*
 * Defines the widget-type list for the widget type column: each widget type maps to an entry whose
 * sub items are the sensing modes offered for it. The constructor copies the static ALL_ITEMS
 * table into Items keyed by widget type and makes the non-selectable Empty entry the default. The
 * tables are static, so every CyWidgetDropDown holds the same item objects, and a SubKey set on an
 * item through one editor shows through all of them.
 */
using System.Windows.Forms;


namespace CapSense_P4_v3_0.Controls
{
    #region Items

    public class CyWidgetDropDown : CyDropDown<CyEWidgetType, CyESensingMode>
    {
        /// <summary>
        /// Two sub items mean the editor shows two pictures for this widget type; single-entry
        /// arrays show one.
        /// </summary>
        private static readonly CyWidgetDropDownSubItem[] BUTTON_ITEMS = new []
        {
            new CyWidgetDropDownSubItem(CyEWidgetType.Button, CyESensingMode.CSD),
            new CyWidgetDropDownSubItem(CyEWidgetType.Button, CyESensingMode.CSX),
        };

        private static readonly CyWidgetDropDownSubItem[] LINEARSLIDER_ITEMS = new []
        {
            new CyWidgetDropDownSubItem(CyEWidgetType.LinearSlider, CyESensingMode.CSD),
        };

        private static readonly CyWidgetDropDownSubItem[] RADIALSLIDER_ITEMS = new []
        {
            new CyWidgetDropDownSubItem(CyEWidgetType.RadialSlider, CyESensingMode.CSD),
        };

        private static readonly CyWidgetDropDownSubItem[] MATRIXBUTTONS_ITEMS = new []
        {
            new CyWidgetDropDownSubItem(CyEWidgetType.MatrixButtons, CyESensingMode.CSD),
            new CyWidgetDropDownSubItem(CyEWidgetType.MatrixButtons, CyESensingMode.CSX),
        };

        private static readonly CyWidgetDropDownSubItem[] TOUCHPAD_ITEMS = new []
        {
            new CyWidgetDropDownSubItem(CyEWidgetType.Touchpad, CyESensingMode.CSD),
            new CyWidgetDropDownSubItem(CyEWidgetType.Touchpad, CyESensingMode.CSX),
        };

        private static readonly CyWidgetDropDownSubItem[] PROXIMITY_ITEMS = new []
        {
           new CyWidgetDropDownSubItem(CyEWidgetType.Proximity, CyESensingMode.CSD),
        };

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each widget type may appear only once in
        /// ALL_ITEMS.
        /// </summary>
        public CyWidgetDropDown()
        {
            foreach (var item in ALL_ITEMS)
            {
                Items.Add(item.Key, item);
            }
            DefaultItem = CyWidgetDropDownItem.Empty;
        }

        /// <summary>
        /// Static field initializers run in textual order, so this table must stay below the
        /// sub-item arrays it references, or it would capture nulls.
        /// </summary>
        private static readonly CyWidgetDropDownItem[] ALL_ITEMS = new []
        {
            CyWidgetDropDownItem.Empty,
            new CyWidgetDropDownItem(CyEWidgetType.Button, ResourceGen.Button, ResourceGen.ButtonIcon, BUTTON_ITEMS),
            new CyWidgetDropDownItem(CyEWidgetType.LinearSlider, ResourceGen.LinearSlider, ResourceGen.LinearSliderIcon,
                                     LINEARSLIDER_ITEMS),
            new CyWidgetDropDownItem(CyEWidgetType.RadialSlider, ResourceGen.RadialSlider, ResourceGen.RadialSliderIcon,
                                     RADIALSLIDER_ITEMS),
            new CyWidgetDropDownItem(CyEWidgetType.MatrixButtons, ResourceGen.MatrixButtons, ResourceGen.MatrixButtonsIcon,
                                     MATRIXBUTTONS_ITEMS),
            new CyWidgetDropDownItem(CyEWidgetType.Touchpad, ResourceGen.Touchpad, ResourceGen.TouchpadIcon,
                                     TOUCHPAD_ITEMS),
            new CyWidgetDropDownItem(CyEWidgetType.Proximity, ResourceGen.Proximity, ResourceGen.ProximityIcon,
                                     PROXIMITY_ITEMS),
        };
        
    }
    #endregion
}
