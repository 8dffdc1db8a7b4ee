using System;
using System.Globalization;

namespace NorleNo.Common.Db.DeviceDb.Catalog
{
    /// <summary>One value of a design-wide resource's settings as the project's .cydwr file stores it (text).</summary>
    public class CyResourceEntry
    {
        public CyResourceEntry(string value)
        {
            Value = value ?? string.Empty;
        }

        public string Value { get; private set; }

        /// <summary>The value read as a string, enum, bool or number (invariant culture).</summary>
        public T GetValueAs<T>()
        {
            Type t = typeof(T);
            if (t == typeof(string)) return (T)(object)Value;
            if (t.IsEnum) return (T)Enum.Parse(t, Value, true);
            return (T)Convert.ChangeType(Value, t, CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
