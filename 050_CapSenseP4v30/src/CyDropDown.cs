/*
 * Holds a drop-down's entries keyed by T, plus a default entry that only derived classes can set.
 */
using System.Collections.Generic;
using System.Windows.Forms;


namespace CapSense_P4_v3_0
{
    public class CyDropDown<T, S>
    {
        public CyDropDown()
        {
            Items = new Dictionary<T, CyDropDownItem<T, S>>();
        }

        public Dictionary<T, CyDropDownItem<T, S>> Items { get; private set; }

        public CyDropDownItem<T, S> DefaultItem { get; protected set; }
    }
}
