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
    /// Converter for <see cref="CyIdac"/> array.
    /// </summary>
    internal class CyIdacsConverter : TypeConverter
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
        /// Returns whether this converter can convert an object to the specified type, using the specified context.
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
            // A null entry adds no text. After the first item it still leaves a separator, so [a,
            // null, b] gives "32, , 32". A leading null leaves nothing.
            if (destinationType == typeof(String))
            {
                CyIdac[] idacs = value as CyIdac[];
                {
                    if (idacs != null)
                    {
                        StringBuilder result = new StringBuilder();
                        foreach (CyIdac idac in idacs)
                        {
                            if (result.Length > 0)
                            {
                                result.Append(", ");
                            }

                            if (idac != null)
                            {
                                result.Append(idac.ToString());
                            }
                        }

                        return result.ToString();
                    }
                }

                // A value that is not a CyIdac array is returned unchanged.
                return value;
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
            // Conversion works only when the edited instance is a CyElectrodeProperties. Otherwise
            // null is returned.
            CyElectrodeProperties properties = context.Instance as CyElectrodeProperties;
            if (properties == null)
            {
                return null;
            }

            // The parsed numbers are written into the CyIdac objects that Idacs returns.
            CyIdac[] result = properties.Idacs;
            string v = value.ToString();
            String[] strings = v.Split(',');
            // A single number sets all three channels of every non-null IDAC.
            if (strings.Length == 1)
            {
                int valInt;
                string s = strings[0];
                if (Int32.TryParse(s, out valInt))
                {
                    foreach (CyIdac idac in result)
                    {
                        if (idac != null)
                        {
                            idac.SetValue(valInt);
                        }
                    }
                }
            }
            else
            {
                // With several numbers, each IDAC takes Length values before moving to the next.
                // For example, with Length 3, "1,2,3,4" gives the first IDAC 1, 2, 3 and the
                // second IDAC 4 in channel 0.
                int arrIndex = 0;               // Index of CyIdac
                int freqIndex = 0;              // Index of freq in CyIdac
                foreach (string s in strings)
                {
                    int valInt;
                    if (arrIndex >= result.Length)
                    {
                        break;
                    }
                    // Entries that fail to parse are skipped without using up a position. A null
                    // IDAC takes no value and the index does not move past it.
                    if (Int32.TryParse(s, out valInt))
                    {
                        CyIdac current = result[arrIndex];
                        if (current != null)
                        {
                            current[freqIndex++] = valInt;
                            if (freqIndex >= current.Length)
                            {
                                freqIndex = 0;
                                arrIndex++;
                            }
                        }
                    }
                }
            }

            // Array.CopyTo copies references, so the returned array is new but shares its CyIdac
            // objects with Idacs.
            var resultClone = new CyIdac[result.Length];
            result.CopyTo(resultClone, 0);

            return resultClone;
        }

        /// <summary>
        /// Gets a value indicating whether getting properties is supported.
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <returns>true if the value holds at least one IDAC; otherwise, false.</returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // The value can expand whenever it holds at least one IDAC.
            CyIdac[] parents = context.PropertyDescriptor.GetValue(context.Instance) as CyIdac[];
            return parents != null && parents.Length > 0;
        }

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
            PropertyDescriptorCollection result = new PropertyDescriptorCollection(null);
            CyIdac[] parents = value as CyIdac[];
            // There is one child per array element, named after that CyIdac's Name. A null value
            // throws here.
            for (int i = 0; i < parents.Length; i++)
            {
                CyIdacPropertyDescriptor pd = new CyIdacPropertyDescriptor(parents[i], i);
                result.Add(pd);
            }
            return result;
        }

        /// <summary>
        /// Represents the <c>CyIdac</c>.
        /// </summary>
        private class CyIdacPropertyDescriptor : PropertyDescriptor
        {
            private CyIdac m_idac;
            private int m_index;

            /// <summary>
            /// A null idac throws here, because its Name is read for the base constructor.
            /// </summary>
            public CyIdacPropertyDescriptor( CyIdac idac, int index )
                : base(idac.Name, new Attribute[] { new NotifyParentPropertyAttribute(true) })
            {
                m_idac = idac;
                m_index = index;
            }

            public override Type PropertyType
            {
                get
                {
                    return typeof(CyIdac);
                }
            }

            public override Type ComponentType
            {
                get
                {
                    return typeof(CyIdac[]);
                }
            }

            /// <summary>
            /// The component is ignored. This always returns the CyIdac captured or last set.
            /// </summary>
            public override object GetValue(object component)
            {
                return m_idac;
            }

            /// <summary>
            /// The value must not be null. Channels are copied into the existing array element
            /// rather than replacing it. If the component is not a CyIdac array, only this
            /// descriptor's reference changes.
            /// </summary>
            public override void SetValue(object component, object value)
            {
                Type t = value.GetType();
                if  ( value is CyIdac )
                {
                    m_idac = value as CyIdac;
                    CyIdac[] parents = component as CyIdac[];
                    if ( parents != null )
                    {
                        parents[m_index].SetValue( m_idac );
                    }
                }
            }


            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override void ResetValue(object component)
            {
            }

            /// <summary>
            /// Read-only state follows the CyIdac's own flag, not the parent property.
            /// </summary>
            public override bool IsReadOnly
            {
                get
                {
                    return m_idac.IsReadonly;
                }
            }

            /// <summary>
            /// Values other than all 32 in the used channels count as changed, which the grid shows
            /// in bold.
            /// </summary>
            public override bool ShouldSerializeValue(object component)
            {
                return !m_idac.HasDefaultValue();
            }

            public override bool SupportsChangeEvents
            {
                get
                {
                    return true;
                }
            }
        }
        #endregion
    }
}
