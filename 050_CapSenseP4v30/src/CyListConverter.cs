using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CapSense_P4_v3_0
{
    //
    // List of valid values that can be entered by the user, without our validation
    // This is the best way to implement "also possible" list of values
    //
    // Note that "ExplicitControl" doesn't work in this case,
    // because there's no other way to specify this kind of list,
    // and the list cannot be kept up-to-date if the item is read-only
    // (e.g. clock frequency)
    //
    internal class CyListConverter<T> : DoubleConverter
    {
        /// <summary>
        /// Accepts a single provider or an array of them, as the grid passes when several objects
        /// are selected; with an array, only the first supplies lists. Returns null for a null
        /// context or any other instance type.
        /// </summary>
        private static ICyListProvider<T> GetInst(ITypeDescriptorContext context)
        {
            if (context == null) { return null; }

            ICyListProvider<T> inst = context.Instance as ICyListProvider<T>;

            if (inst == null)
            {
                ICyListProvider<T>[] list = context.Instance as ICyListProvider<T>[];
                if ((list != null) && (list.Length > 0)) { inst = list[0]; }
            }

            return inst;
        }

        /// <summary>
        /// Null when there is no provider or the property carries no CyPropertyIdAttribute;
        /// GetStandardValues then falls back to the base list.
        /// </summary>
        private static List<T> GetValueList(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                ICyListProvider<T> inst = CyListConverter<T>.GetInst(context);
                CyEPropertyId id = CyPropertyIdAttribute.GetPropertyId(context.PropertyDescriptor);

                if ((inst != null) && (id != CyEPropertyId.None))
                {
                    return inst.GetValueList(id);
                }
            }

            return null;
        }

        #region Overriden Methods

        /// <summary>
        /// Always true, so the grid always offers a drop-down, even when no list is found.
        /// </summary>
        public override Boolean GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(T));
        }

        public override Object ConvertTo(ITypeDescriptorContext context, 
											  System.Globalization.CultureInfo culture, 
											 Object value, 
											 Type destinationType)
        {
            return value.ToString();
        }

        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof(string));
        }

        public override Object ConvertFrom(ITypeDescriptorContext context, 
												System.Globalization.CultureInfo culture, 
												Object value)
        {
            Double val;

            // TryParse uses the current culture; text it rejects goes to the DoubleConverter base,
            // which raises its own error for unparsable input.
            if (Double.TryParse(value.ToString(), out val))
            {
                return val;
            }

            return base.ConvertFrom(context, culture, value);
        }

        #endregion
        
        /// <summary>
        /// The list is exclusive only when the provider says custom values are not allowed; free
        /// text is accepted when there is no provider or no property id.
        /// </summary>
        public override Boolean GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            //
            // Note: This is by design not to use explicit control.
            // The screenshots created for explicit/custom controls are misleading.
            // The displayed value is actually not refreshed in the property window.
            //
            if (context != null)
            {
                ICyListProvider<T> inst = CyListConverter<T>.GetInst(context);
                CyEPropertyId id = CyPropertyIdAttribute.GetPropertyId(context.PropertyDescriptor);

                if ((inst != null) && (id != CyEPropertyId.None))
                {
                    return (!inst.AllowsCustomValues(id));
                }
            }

            return false;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<T> list = CyListConverter<T>.GetValueList(context);

            if (list == null) { return base.GetStandardValues(context); }

            return new TypeConverter.StandardValuesCollection(list);
        }
    }
}
