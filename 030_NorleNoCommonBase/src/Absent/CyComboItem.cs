// Written from its callers (part 022's clock editors): an item of a combo box, a value shown as a text.
using System.Collections.Generic;

namespace NorleNo.Common.Base
{
    /// <summary>A combo box item: the value it stands for and the text it shows; two items are equal when their values are.</summary>
    public class CyComboItem<T>
    {
        public CyComboItem(T item, string text)
        {
            Item = item;
            Text = text;
        }

        public T Item { get; private set; }

        public T Value
        {
            get { return Item; }
        }

        public string Text { get; private set; }

        public string DisplayString
        {
            get { return Text; }
        }

        public override string ToString()
        {
            return Text;
        }

        public override bool Equals(object obj)
        {
            var other = obj as CyComboItem<T>;
            return other != null && EqualityComparer<T>.Default.Equals(Item, other.Item);
        }

        public override int GetHashCode()
        {
            return Item == null ? 0 : EqualityComparer<T>.Default.GetHashCode(Item);
        }
    }
}
