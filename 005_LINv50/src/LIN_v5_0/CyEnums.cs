/*
 * Extension method returning an enum value's DescriptionAttribute text, or its ToString name when
 * the field has no such attribute; only the first attribute is used.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace LIN_v5_0
{
	public static class CyEnums
	{
		public static string GetDescription(this Enum value)
		{
			FieldInfo field = value.GetType()
								   .GetField(value.ToString());

			DescriptionAttribute[] attributes =
			 (DescriptionAttribute[])field.GetCustomAttributes(
				 typeof(DescriptionAttribute), false);

			return (attributes.Length > 0) ?
						 attributes[0].Description :
						 value.ToString();
		}		
	}
}
