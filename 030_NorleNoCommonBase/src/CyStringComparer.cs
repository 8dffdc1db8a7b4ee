/*
 * Provides a string comparer that can be archived, defined entirely by one StringComparison value
 * that drives ordering, equality and hashing. The constructors are protected, so instances come
 * from the static properties, and each call returns a new object. Only m_type is saved: V1 stores
 * it as the enum's name in a custom field, and V2 stores it boxed in m_serData, and the matching
 * fixup restores it.
 */
using System.Collections.Generic;
using System;

namespace NorleNo.Common.Base
{
	[CyTypeMapper()]
	[System.Runtime.InteropServices.Guid("BADDAFCF-A7D2-4708-AF96-53343CCB158D")]
	[CySerializable(Version = 1)]
	public class CyStringComparer : IComparer<string>, IEqualityComparer<string>, ICyArchiverHooks
	{
		private const string TYPE_FIELD = "cmp_type";
		[CyNonSerializable]
		private StringComparison m_type;
		private object m_serData;
		#region Constructor

		protected CyStringComparer(StringComparison type)
		{
			m_type = type;
		}
		protected CyStringComparer(CyArchiver ar)
		{ }

		[CyOnDeserializationFixup]
		void ICyArchiverHooks.DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
		{
			string data = (string)inst.GetCustomField(oldCD, TYPE_FIELD);
			StrToType(data);
		}
		private void StrToType(string str)
		{
			// Enum.Parse is case-sensitive here and throws ArgumentException for a name that is
			// not a StringComparison member; "Ordinal" parses but "ordinal" does not.
			m_type = (StringComparison)Enum.Parse(typeof(StringComparison), str);
		}
		[CyOnBeforeSerialization]
		void ICyArchiverHooks.BeforeSerializationHook(CyInstanceDesc inst, CyClassDesc cd)
		{
			inst.SetCustomField(cd, TYPE_FIELD, m_type.ToString());
		}
		[CyOnBeforeSerializationV2]
		private void BeforeSerializationHookV2(CyArchiver ar)
		{
			// Boxes the enum; the V2 fixup unboxes it with a cast, which throws if m_serData is
			// null.
			m_serData = m_type;
		}
		[CyOnAfterSerializationV2]
		private void AfterSerializationHookV2(CyArchiver ar)
		{
			m_serData = null;
		}
		[CyOnDeserializationFixupV2]
		private void DeserializationFixupV2(CyInstanceDesc inst, CyClassDesc oldCD)
		{
			m_type = (StringComparison)m_serData;
			m_serData = null;
		}
		#endregion

		#region Properties
		public static CyStringComparer CurrentCulture
		{
			get { return new CyStringComparer(StringComparison.CurrentCulture); }
		}
		public static CyStringComparer CurrentCultureIgnoreCase
		{
			get { return new CyStringComparer(StringComparison.CurrentCultureIgnoreCase); }
		}
		public static CyStringComparer InvariantCulture
		{
			get { return new CyStringComparer(StringComparison.InvariantCulture); }
		}
		public static CyStringComparer InvariantCultureIgnoreCase
		{
			get { return new CyStringComparer(StringComparison.InvariantCultureIgnoreCase); }
		}
		public static CyStringComparer Ordinal
		{
			get { return new CyStringComparer(StringComparison.Ordinal); }
		}
		public static CyStringComparer OrdinalIgnoreCase
		{
			get { return new CyStringComparer(StringComparison.OrdinalIgnoreCase); }
		}
		#endregion

		#region IComparer<string> Interface
		public int Compare(string x, string y)
		{
			return string.Compare(x, y, m_type);
		}
		#endregion

		#region IEqualityComparer<string> Interface
		public bool Equals(string x, string y)
		{
			return string.Equals(x, y, m_type);
		}
		public int GetHashCode(string obj)
		{
			// Each case uses the StringComparer that follows the same rules as Equals, so strings
			// equal under m_type get equal hashes. For example, under OrdinalIgnoreCase "A" and
			// "a" hash alike.
			switch (m_type)
			{
				case StringComparison.CurrentCulture:
					return StringComparer.CurrentCulture.GetHashCode(obj);
				case StringComparison.CurrentCultureIgnoreCase:
					return StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj);
				case StringComparison.InvariantCulture:
					return StringComparer.InvariantCulture.GetHashCode(obj);
				case StringComparison.InvariantCultureIgnoreCase:
					return StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj);
				case StringComparison.Ordinal:
					return StringComparer.Ordinal.GetHashCode(obj);
				case StringComparison.OrdinalIgnoreCase:
					return StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
			}
			// Reached only when m_type is outside the six listed values; every string then hashes
			// to 0.
			return 0;
		}
		#endregion
	}
}
