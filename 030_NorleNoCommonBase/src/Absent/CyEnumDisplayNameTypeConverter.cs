// Written from its callers (033's MFT blocks): the converter of an enumeration property of a CyPropDescriptor,
// whose list offers the property's allowed values (its ValueSet) when it has them, else every member.
using System.ComponentModel;
using System.Linq;

namespace NorleNo.Common.Base
{
    public class CyEnumDisplayNameTypeConverter<T> : EnumConverter
    {
        public CyEnumDisplayNameTypeConverter() : base(typeof(T))
        {
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            CyPropDescriptor prop = context == null ? null : context.PropertyDescriptor as CyPropDescriptor;
            return prop != null && prop.ValueSet != null ? new StandardValuesCollection(prop.ValueSet.Cast<object>().ToArray()) : base.GetStandardValues(context);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            CyPropDescriptor prop = context == null ? null : context.PropertyDescriptor as CyPropDescriptor;
            return prop == null || prop.Exclusive;
        }
    }
}
