/*
 * Turns a property descriptor's value on a component into display text. Enum properties get a
 * CyEnumConverter and all other types use the standard TypeDescriptor converter; CyDiffItem calls
 * GetDisplayValue for its SrcValue and DestValue.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense_P4_v3_0
{
	/// <summary>
	/// CyPropertyUtils contains a set of utility methods related to PropertyDescriptor and TypeConverter.
	/// </summary>
	public static class CyPropertyUtils
	{
		public static TypeConverter GetTypeConverter(PropertyDescriptor pd)
		{
			if (pd.PropertyType.IsEnum)
			{
				return new CyEnumConverter(pd.PropertyType);
			}
			else
			{
				return TypeDescriptor.GetConverter(pd.PropertyType);
			}
		}

		public static string GetDisplayValue(PropertyDescriptor pd, object component)
		{
			TypeConverter tc = GetTypeConverter(pd);
			// The value is read with GetRealValue, the same call CyDiffItem uses to compare, so
			// the text shown matches what was compared.
			object value = pd.GetRealValue(component);
			return tc.ConvertToString(value);
		}
	}
}
