using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Collections.Generic;
using System.Windows.Forms.Design;
using CapSense_P4_v3_0.Controls;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// Edits a property of an <see cref="ICyCheckedListProvider"/> (the ganged pins of an
    /// electrode) in a drop-down checked list: the provider gives all items and the checked ones,
    /// and turns the checked ones back into the property's value.
    /// </summary>
    public class CyCheckedListEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            ICyCheckedListProvider list = context != null ? context.Instance as ICyCheckedListProvider : null;
            IWindowsFormsEditorService service = provider != null ?
                provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService : null;
            if (list == null || service == null)
                return value;

            CyEPropertyId id = CyPropertyIdAttribute.GetPropertyId(context.PropertyDescriptor);
            using (CyCheckedListView view = new CyCheckedListView())
            {
                view.SetEditor(service);
                view.SetItems(list.GetAllItems(id) ?? new string[0], list.GetCheckedItems(id) ?? new string[0]);
                view.Open();
                return list.ConvertCheckedItems(id, new List<string>(view.GetCheckedItems()));
            }
        }
    }

    /// <summary>Shows a list of strings as one comma-separated text.</summary>
    public class CyCheckedListConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            IEnumerable<string> items = value as IEnumerable<string>;
            if (destinationType == typeof(string) && items != null)
                return string.Join(", ", items);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
