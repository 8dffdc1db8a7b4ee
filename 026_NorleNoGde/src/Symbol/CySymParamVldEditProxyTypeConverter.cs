using System;
using System.ComponentModel;
using System.Globalization;
using NorleNo.Common.Db.GarreTec;
namespace NorleNo.Gde.Symbol
{
    /// <summary>
    /// Converter to reformat the value of the CySymParamVldEditProxy in
    /// the property grid window.  With out this the value displayed is
    /// "NorleNo.Gde.Symbol.CySymParamVldEditProxy" as is typical for
    /// non-native types
    /// </summary>
    public class CySymParamVldEditProxyTypeConverter : TypeConverter
    {
        /// <summary>
        /// Return true if we can convert from a given type
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="sourceType">source type to convert from</param>
        /// <returns>true if can convert</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only the proxy type itself is accepted as a source; strings typed into the grid are
            // refused, so the value can only change through the editor.
            if (sourceType.Equals(typeof(CySymParamVldEditProxy)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Return true if we can convert to a given type
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="destinationType">destination type to convert to</param>
        /// <returns>true if can convert</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType.Equals(typeof(CySymParamVldEditProxy)))
            {
                return true;
            }
            // String is what the property grid asks for to draw the value text, which ConvertTo
            // answers with the validator count.
            if (destinationType.Equals(typeof(string)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Convert from the proxy type is basically a no-op
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="culture">culture</param>
        /// <param name="value">value to convert</param>
        /// <returns>the value typecast as a proxy CySymParamVldEditProxy</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A plain cast, so any value that is not a proxy throws InvalidCastException instead
            // of converting.
            CySymParamVldEditProxy retVal = (CySymParamVldEditProxy)value;

            return retVal;
        }

        /// <summary>
        /// Override the Convert To method to convert from the proxy class to
        /// a more friendly UI summary message.
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="culture">culture</param>
        /// <param name="value">value to convert</param>
        /// <param name="destinationType">destination type to convert to</param>
        /// <returns>either, the same proxied type or a string of the number of validators</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The cast runs before the destination check, so a non-proxy value throws even when a
            // string is requested.
            CySymParamVldEditProxy retVal = (CySymParamVldEditProxy)value;
            if (destinationType == typeof(string))
            {
                // Shows the count with a fixed singular word, for example three validators display
                // as "3 Validator".
                return String.Format("{0} Validator", retVal.Validators.Count);
            }
            // For any destination other than string the proxy object is handed back unchanged.
            return retVal;
        }
    }
}
