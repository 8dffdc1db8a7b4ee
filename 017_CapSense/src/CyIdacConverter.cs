using NorleNo.Extensions.Common;

namespace CapSense
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Converter for <see cref="CyIdac"/> properties.
    /// </summary>
    internal class CyIdacConverter : TypeConverter
    {
        #region IDAC converters
        /// <summary>
        /// Returns whether this object supports a standard set of values.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <returns>
        /// Always false.
        /// </returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        /// <summary>
        /// Returns whether this converter can convert an object of one type to the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="destinationType">A <see cref="T:System.Type"/> that represents the type you wish to convert to.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// 	<paramref name="destinationType"/> is null.
        /// </exception>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // String is the only extra target type this converter claims beyond the base.
            if (destinationType == typeof(String))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"/>. If a null reference is passed, the current culture is assumed.</param>
        /// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
        /// <param name="destinationType">The <see cref="T:System.Type"/> to convert the <paramref name="value"/> parameter to.</param>
        /// <returns>
        /// An <see cref="T:System.Object"/> that represents the converted value.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// 	<paramref name="destinationType"/> is null.
        /// </exception>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only a boxed int is formatted here. A CyIdac falls through to the base, which uses
            // its ToString.
            if (destinationType == typeof(String) && value is int)
            {
                return value.ToString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="sourceType">A <see cref="T:System.Type"/> that represents the type you wish to convert from.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the given object to the type of this converter, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
        /// <returns>
        /// An <see cref="T:System.Object"/> that represents the converted value.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// 	<paramref name="value"/> is null.
        /// </exception>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The current property value is read so that its frequency mode survives the edit.
            CyIdac current = null;

            if (context != null)
            {
                object propVal = context.PropertyDescriptor.GetValue(context.Instance);
                if (propVal is CyIdac)
                {
                    current = propVal as CyIdac;
                }
            }

            // Parsing happens first and the mode is restored afterwards, so the number of values
            // entered does not change the mode. A null value throws here.
            CyIdac parsed = CyIdac.FromString(value.ToString());

            if (current != null)
            {
                parsed.IsMultiFreqScan = current.IsMultiFreqScan;
            }

            return parsed;
        }

        /// <summary>
        /// Gets a value indicating whether getting properties is supported.
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <returns>true if the sub properties can be shown; otherwise, false.</returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // When the grid's instance is a CyIdac array, the first element decides.
            // Sub-properties appear only for multi-frequency values that are not read-only.
            CyIdac parent = context.PropertyDescriptor.GetValue(context.Instance) as CyIdac;
            if (parent == null)
            {
                CyIdac[] parents = context.Instance as CyIdac[];
                if (parents != null && parents.Length > 0)
                {
                    parent = parents[0];
                }
            }

            return parent != null && !context.PropertyDescriptor.IsReadOnly && parent.IsMultiFreqScan;
        }

        /// <summary>
        /// This array is shared by every wrapped child. The attribute makes a child edit refresh
        /// the parent's text in the grid.
        /// </summary>
        private static Attribute NOTIFY_ATTR = new NotifyParentPropertyAttribute(true);
        private static Attribute[] NOTIFY_ATTRS = new Attribute[] { NOTIFY_ATTR };

        /// <summary>
        /// Gets a collection of properties for the type of array specified by the value parameter, using the specified context and attributes.
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <param name="value">Object value.</param>
        /// <param name="attributes">An array of attributes.</param>
        /// <returns>A <see cref="T:System.ComponentModel.PropertyDescriptorCollection"/></returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
                                                                   object value,
                                                                   Attribute[] attributes)
        {
            // Each property of the value is wrapped so that it carries the notify attribute.
            PropertyDescriptorCollection col = TypeDescriptor.GetProperties(value, attributes);
            PropertyDescriptorCollection result = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor prop in col)
            {
                PropertyDescriptor pd = new CyCustomPropertyDescriptor(prop, NOTIFY_ATTRS);
                result.Add( pd );
            }
            return result;
        }
        #endregion
    }
}
