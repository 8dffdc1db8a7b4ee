/*
 * Describes one drop-down entry: its key, text, image, whether it may be chosen, and optional sub
 * items. SubKey alone stays writable and starts equal to DefaultSubKey, so the editor can record a
 * chosen sub key while DefaultSubKey keeps the constructor's value.
 */
using System.Drawing;
using System.Windows.Forms;


namespace CapSense_P4_v3_0
{
    public class CyDropDownItem<T, S>
    {
        public CyDropDownItem(T key, bool selectable, string text, Image image, S subKey, params CyDropDownSubItem<T, S>[] subItems)
        {
            Key = key;
            Selectable = selectable;
            Text = text;
            Image = image;
            SubKey = subKey;
            DefaultSubKey = subKey;
            SubItems = subItems;
        }

        public T Key { get; private set; }
        public bool Selectable { get; private set; }
        public string Text { get; private set; }
        public Image Image { get; private set; }
        public S SubKey { get; set; }
        public S DefaultSubKey { get; private set; }
        public CyDropDownSubItem<T, S>[] SubItems { get; private set; }
    }
}
