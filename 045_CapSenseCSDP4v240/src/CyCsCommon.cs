using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace CapSense_CSD_P4_v2_40
{
    /// <summary>
    /// An object the property grid wrappers show: it names the objects whose properties the grid
    /// lists for it.
    /// </summary>
    public interface ICyPropertiesWrapper
    {
        object[] GetAdditionalProperties();
    }

    /// <summary>
    /// An object rebuilt from the saved configuration that needs its links to the root set again.
    /// </summary>
    public interface ICyCSPostSerialization
    {
        Boolean ExecutePostSerialization(Object root);
    }

    /// <summary>
    /// Site of the property grids: no container and no design mode. Also gathers the messages a
    /// wrapper reports for one property.
    /// </summary>
    public class CyPropertySite : ISite
    {
        public IComponent Component { get { return null; } }
        public IContainer Container { get { return null; } }
        public bool DesignMode { get { return false; } }
        public string Name { get; set; }

        public object GetService(Type serviceType)
        {
            return null;
        }

        /// <summary>
        /// Appends a message, starting the list on the first one; messages are separated by a
        /// space.
        /// </summary>
        public static void AddError(ref StringBuilder err, string message)
        {
            if (err == null)
                err = new StringBuilder();
            else if (err.Length > 0)
                err.Append(" ");
            err.Append(message);
        }
    }

    /// <summary>
    /// Shows and parses enum values by their Description texts (the member name where there is
    /// none).
    /// </summary>
    public class CyCsEnumConverter : EnumConverter
    {
        public CyCsEnumConverter(Type type)
            : base(type)
        {
        }

        public static string GetDescription(object value)
        {
            FieldInfo fi = value.GetType().GetField(value.ToString());
            if (fi != null)
            {
                DescriptionAttribute[] attrs =
                    (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attrs.Length > 0)
                    return attrs[0].Description;
            }
            return value.ToString();
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && value.GetType() == EnumType)
                return GetDescription(value);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                foreach (object item in Enum.GetValues(EnumType))
                {
                    if (GetDescription(item) == text)
                        return item;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
