/*
 * Describes one sub choice under an entry: the parent key, the sub key it selects, and its
 * picture.
 */
using System.Drawing;
using System.Windows.Forms;


namespace CapSense_P4_v3_0
{
    public class CyDropDownSubItem<T, S>
    {
        public CyDropDownSubItem(T key, S subKey, Image image)
        {
            Key = key;
            SubKey = subKey;
            Image = image;
        }

        public T Key { get; private set; }
        public S SubKey { get; private set; }
        public Image Image { get; private set; }
    }
}
