// Written from its callers (008's CyDateTimeDocProp): a date and time that a document stores as
// one of its properties.
using System;
using System.Runtime.InteropServices;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Keeps a date and time only as its tick count; equality and hashing compare those ticks, and
    /// Value rebuilds a DateTime from them.
    /// </summary>
    [CyTypeMapper]
    [Guid("5C0F5E0B-3B0E-4F07-9C2B-6C1B5D2E7A41")]
    [CySerializable(Version = 1)]
    public class CyDateTime : IEquatable<CyDateTime>
    {
        private long m_ticks;

        protected CyDateTime(CyArchiver ar)
        {
        }

        public CyDateTime(DateTime value)
        {
            m_ticks = value.Ticks;
        }

        public DateTime Value
        {
            // Only ticks are kept, so the rebuilt DateTime always has Kind Unspecified.
            get { return new DateTime(m_ticks); }
        }

        public bool Equals(CyDateTime other)
        {
            // A null other gives false; values with equal ticks but different original Kind
            // compare equal.
            return other != null && other.m_ticks == m_ticks;
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a CyDateTime becomes null through as, so it gives false.
            return Equals(obj as CyDateTime);
        }

        public override int GetHashCode()
        {
            return m_ticks.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
