/*
 * Wraps a SortedDictionary so it can go through the Cy archiver. Every dictionary member forwards
 * to the inner m_dict. The attributed hooks turn the contents into an array of key/value pairs
 * plus the optional custom comparer before writing, and rebuild m_dict from them when reading.
 * There are two formats: the V1 hooks store the pairs and the comparer as named custom fields, and
 * the V2 hooks park them in the m_serData holder, which is filled only between the before and
 * after hooks or until the load fixup. The comparer must be restored before the pairs are
 * re-added, because it decides key order and key identity.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace NorleNo.Common.Base
{
	// This class is a wrapper around the System.Collections.Generic.SortedDictionary<,> class 
	// that lets it be seralized in a cyber robust manner.  
	// Users can custom define a comparison function if so desired by using the constructor
	// that takes a 'IComparer<TKey>' instance.  If this is done, both serializers
	// and deserializers must have that exact same comparison function defined.
	[CySerializable(Version=1)]
	[CyTypeMapper]
	[System.Runtime.InteropServices.Guid("18D7F714-CF01-404f-849E-8DFD88AC042B")]
	[System.Diagnostics.DebuggerDisplay("Count={Count}")]
	public class CySortedDictionary<TKey, TVal> : IDictionary<TKey, TVal>, IDictionary, ICyTryGet<TKey,TVal>
	{
		#region Constructors and Initialization
		public CySortedDictionary()
		{
			m_dict = new SortedDictionary<TKey, TVal>();
			m_nonDefaultComparer = null;
		}
		public CySortedDictionary(IComparer<TKey> comparer)
		{
			m_dict = new SortedDictionary<TKey, TVal>(comparer);
			m_nonDefaultComparer = comparer;
		}
		public CySortedDictionary(IDictionary<TKey,TVal> dictionary)
		{
			m_dict = new SortedDictionary<TKey, TVal>(dictionary);
			m_nonDefaultComparer = null;
		}
		public CySortedDictionary(IDictionary<TKey, TVal> dictionary, IComparer<TKey> comparer)
		{
			m_dict = new SortedDictionary<TKey, TVal>(dictionary, comparer);
			m_nonDefaultComparer = comparer;
		}
		/// <summary>
		/// Adopts the given dictionary itself rather than copying it, so later changes through
		/// either reference are seen by both. Its comparer is recorded only when it is not the same
		/// object as Comparer&lt;TKey&gt;.Default. For example, a SortedDictionary built with no
		/// comparer reports Default, which leaves m_nonDefaultComparer null.
		/// </summary>
		public CySortedDictionary(SortedDictionary<TKey, TVal> dictionary)
		{
			m_dict = dictionary;
			m_nonDefaultComparer = null;
			if (((object)dictionary.Comparer)!=((object)Comparer<TKey>.Default))
			{
				m_nonDefaultComparer = dictionary.Comparer;
			}
		}

		// Makes a copy of this CySortedDictionary.  Does not recursively copy the elements 
		// in this dictionary (they are just aliased by the resulting dictionary).
		public CySortedDictionary<TKey, TVal> ShallowClone()
		{
			// Passing m_nonDefaultComparer (possibly null, which SortedDictionary treats as the
			// default comparer) gives the clone the same ordering; the entries are then re-added
			// one by one in sorted order.
			CySortedDictionary<TKey, TVal> result = new CySortedDictionary<TKey, TVal>(m_nonDefaultComparer);
			foreach(KeyValuePair<TKey,TVal> p in this)
			{
				result.Add(p.Key, p.Value);
			}
			return result;
		}
		/// <summary>
		/// This archiver constructor leaves m_dict null, so one of the deserialization fixups must
		/// run CpyFromArray before the dictionary is usable.
		/// </summary>
		protected CySortedDictionary(CyArchiver ar)
		{ }
		#endregion

		#region Data Members
		/// <summary>
		/// Neither the dictionary nor the comparer is written directly; their contents travel
		/// through the custom fields or through m_serData instead.
		/// </summary>
		[CyNonSerializable]
		private SortedDictionary<TKey, TVal> m_dict;
		/// <summary>
		/// Null means the default comparer; this is the only comparer value that gets saved, so it
		/// must match the comparer m_dict was built with.
		/// </summary>
		[CyNonSerializable]
		private IComparer<TKey> m_nonDefaultComparer;
		/// <summary>
		/// Non-null only while a V2 save is in progress, or between a V2 load and its fixup.
		/// </summary>
		private SerData m_serData;
		/// <summary>
		/// Names of the V1 custom fields that BeforeSerializationHook writes and
		/// DeserializationFixup reads back.
		/// </summary>
		private const string DATA_FIELD="data";
		private const string COMPARER_FIELD="comparer";
		private const string CAPACITY_FIELD="capacity";
		#endregion

		#region Serialization
		/// <summary>
		/// Holder for the V2 format, carrying the pair array and the comparer from
		/// BeforeSerializationHookV2 to DeserializationFixupV2.
		/// </summary>
		[CyTypeMapper]
		[CySerializable(Version = 1)]
		[System.Runtime.InteropServices.Guid("DA4BFCC5-E11B-4fd3-8C63-13F3E5FC48F8")]
		private class SerData
		{
			public SerData(CyPair<TKey, TVal>[] pairs, IComparer<TKey> cmp)
			{
				m_pairs = pairs;
				m_nonDefaultComparer = cmp;
			}
			private SerData(CyArchiver ar) { }

			internal CyPair<TKey, TVal>[] m_pairs;
			internal IComparer<TKey> m_nonDefaultComparer;
		}

		[CyOnBeforeSerialization]
		private void BeforeSerializationHook(CyInstanceDesc inst, CyClassDesc cd)
		{
			// The V1 path copies without the cycle check. An empty dictionary stores a null pair
			// array, which CpyFromArray accepts.
			CyPair<TKey, TVal>[] pairs = CpyToArray();
			inst.SetCustomField(cd, DATA_FIELD, pairs);
			inst.SetCustomField(cd, COMPARER_FIELD, m_nonDefaultComparer);
		}
		[CyOnBeforeSerializationV2]
		private void BeforeSerializationHookV2(CyArchiver ar)
		{
			// The V2 path passes the archiver, so each key goes through a cycle checker built from
			// the archiver and this dictionary before it is copied.
			CyPair<TKey, TVal>[] pairs = CpyToArray(true, ar);
			m_serData = new SerData(pairs, m_nonDefaultComparer);
		}
		[CyOnAfterSerializationV2]
		private void AfterSerializationHookV2(CyArchiver ar)
		{
			// Drops the temporary copy once writing is done, so the pair array is not kept alive.
			m_serData = null;
		}
		private CyPair<TKey, TVal>[] CpyToArray()
		{
			return CpyToArray(false, null);
		}
		private CyPair<TKey, TVal>[] CpyToArray(bool checkForCycles, CyArchiver ar)
		{
			// Stays null when Count is 0, so an empty dictionary is saved as null rather than as a
			// zero-length array.
			CyPair<TKey, TVal>[] result = null;
			if (Count > 0)
			{
				CyDictCycleCheckHelper<TKey> checker = null;
				if (checkForCycles)
				{
					checker = CyDictCycleCheckHelper<TKey>.Create(ar, CySortedDictionaryCyclesAreOkay.HasAttribute, this);
				}
				result = new CyPair<TKey, TVal>[Count];
				int idx = 0;
				// Enumeration follows the comparer's order, so the array comes out sorted, with
				// idx running from 0 to Count-1.
				foreach (KeyValuePair<TKey, TVal> p in this)
				{
					if (checker != null)
					{
						checker.DoCheck(p.Key);
					}
					result[idx++] = new CyPair<TKey, TVal>(p.Key, p.Value);
				}
			}
			return result;
		}

		[CyOnDeserializationFixup]
		private void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
		{
			// The comparer is read first because CpyFromArray builds the new dictionary with it.
			m_nonDefaultComparer = (IComparer<TKey>)inst.GetCustomField(oldCD, COMPARER_FIELD);
			CyPair<TKey, TVal>[] pairs = (CyPair<TKey, TVal>[])inst.GetCustomField(oldCD, DATA_FIELD);
			CpyFromArray(pairs);
		}
		[CyOnDeserializationFixupV2]
		private void DeserializationFixupV2(CyInstanceDesc inst, CyClassDesc oldCD)
		{
			// Relies on m_serData having been filled during loading; it is cleared afterwards so
			// the holder does not outlive the fixup.
			m_nonDefaultComparer = m_serData.m_nonDefaultComparer;
			CpyFromArray(m_serData.m_pairs);
			m_serData = null;
		}
		private void CpyFromArray(CyPair<TKey,TVal>[] pairs)
		{
			// A fresh dictionary is created on every call, replacing whatever m_dict held (null
			// after the archiver constructor).
			if (m_nonDefaultComparer != null)
			{
				m_dict = new SortedDictionary<TKey, TVal>(m_nonDefaultComparer);
			}
			else
			{
				m_dict = new SortedDictionary<TKey, TVal>();
			}
			if (pairs != null && pairs.Length > 0)
			{
				foreach (CyPair<TKey,TVal> pair in pairs)
				{
					// Add throws ArgumentException if two stored keys compare equal under the
					// restored comparer.
					m_dict.Add(pair.First, pair.Second);
				}
			}
		}
		#endregion

		#region Common Dictionary Functions

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			// IsAssignableFrom lets an instance of a derived type pass this check against a
			// base-typed instance.
			Type thisType = this.GetType();
			Type otherType = obj.GetType();
			if (!thisType.IsAssignableFrom(otherType))
			{
				return false;
			}
			CySortedDictionary<TKey, TVal> other = (CySortedDictionary<TKey, TVal>)obj;
			// SortedDictionary does not override Equals, so this compares the two inner
			// dictionaries by reference: wrappers with identical contents but separate inner
			// dictionaries are not equal.
			return m_dict.Equals(other.m_dict);
		}
		public override int GetHashCode()
		{
			// The hash follows the inner dictionary's identity, which matches Equals.
			return m_dict.GetHashCode();
		}
		public override string ToString()
		{
			return m_dict.ToString();
		}
		public bool ContainsValue(TVal value)
		{
			return m_dict.ContainsValue(value);
		}
		/// <summary>
		/// Unlike Add, an existing key does not throw; its value is overwritten.
		/// </summary>
		public void AddOrReplace(TKey key, TVal value)
		{
			if (m_dict.ContainsKey(key))
			{
				m_dict[key] = value;
			}
			else
			{
				m_dict.Add(key, value);
			}
		}
		public static bool ValueEquals<TxVal>(CySortedDictionary<TKey, TxVal> obj1, CySortedDictionary<TKey, TxVal> obj2, CyValueEqualsState state)
			where TxVal : ICyValueEquals
		{
			bool basicEq;
			// BaseValueEquals settles the shortcut cases and reports the answer through basicEq;
			// the entries are compared only when it returns false.
			if (CyBasic.BaseValueEquals(obj1, obj2, state, out basicEq))
			{
				return basicEq;
			}
			// Counts must match. For example, {a:1,b:2} and {a:1,c:2} have equal counts but fail
			// at key b, which obj2 lacks.
			if (obj1.Count != obj2.Count)
			{
				return false;
			}
			foreach (KeyValuePair<TKey, TxVal> p in obj1)
			{
				TxVal otherVal;
				if (!obj2.TryGetValue(p.Key, out otherVal))
				{
					return false;
				}
				// Values are compared with CyBasic.ValueEquals and the shared state, not with
				// Equals.
				if (!CyBasic.ValueEquals(p.Value, otherVal, state))
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		#region IDictionary<TKey,TVal> Members

		public void Add(TKey key, TVal value)
		{
			m_dict.Add(key, value);
		}

		public bool ContainsKey(TKey key)
		{
			return m_dict.ContainsKey(key);
		}

		public ICollection<TKey> Keys
		{
			get { return m_dict.Keys; }
		}

		public bool Remove(TKey key)
		{
			return m_dict.Remove(key);
		}

		public bool TryGetValue(TKey key, out TVal value)
		{
			return m_dict.TryGetValue(key, out value);
		}

		public ICollection<TVal> Values
		{
			get { return m_dict.Values; }
		}

		public TVal this[TKey key]
		{
			get
			{
				return m_dict[key];
			}
			set
			{
				m_dict[key] = value;
			}
		}

		#endregion

		#region ICollection<KeyValuePair<TKey,TVal>> Members

		/// <summary>
		/// The explicit interface members forward to m_dict cast to the matching interface, so they
		/// keep SortedDictionary's own behavior, including its exceptions on duplicate or null
		/// keys.
		/// </summary>
		void ICollection<KeyValuePair<TKey, TVal>>.Add(KeyValuePair<TKey, TVal> item)
		{
			ICollection<KeyValuePair<TKey, TVal>> hr = m_dict;
			hr.Add(item);
		}

		public void Clear()
		{
			m_dict.Clear();
		}

		bool ICollection<KeyValuePair<TKey, TVal>>.Contains(KeyValuePair<TKey, TVal> item)
		{
			ICollection<KeyValuePair<TKey, TVal>> hr = m_dict;
			return hr.Contains(item);
		}

		void ICollection<KeyValuePair<TKey, TVal>>.CopyTo(KeyValuePair<TKey, TVal>[] array, int arrayIndex)
		{
			ICollection<KeyValuePair<TKey, TVal>> hr = m_dict;
			hr.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get { return m_dict.Count; }
		}

		bool ICollection<KeyValuePair<TKey, TVal>>.IsReadOnly
		{
			get
			{
				ICollection<KeyValuePair<TKey, TVal>> hr = m_dict;
				return hr.IsReadOnly;
			}
		}

		bool ICollection<KeyValuePair<TKey, TVal>>.Remove(KeyValuePair<TKey, TVal> item)
		{
			ICollection<KeyValuePair<TKey, TVal>> hr = m_dict;
			return hr.Remove(item);
		}

		#endregion

		#region IEnumerable<KeyValuePair<TKey,TVal>> Members

		public IEnumerator<KeyValuePair<TKey, TVal>> GetEnumerator()
		{
			return m_dict.GetEnumerator();
		}

		#endregion

		#region IDictionary Members

		/// <summary>
		/// The non-generic members forward the same way; keys or values of the wrong type are
		/// rejected by the inner dictionary.
		/// </summary>
		void IDictionary.Add(object key, object value)
		{
			IDictionary hr = m_dict;
			hr.Add(key, value);
		}

		void IDictionary.Clear()
		{
			IDictionary hr = m_dict;
			hr.Clear();
		}

		bool IDictionary.Contains(object key)
		{
			IDictionary hr = m_dict;
			return hr.Contains(key);
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			IDictionary hr = m_dict;
			return hr.GetEnumerator();
		}

		bool IDictionary.IsFixedSize
		{
			get
			{
				IDictionary hr = m_dict;
				return hr.IsFixedSize;
			}
		}

		bool IDictionary.IsReadOnly
		{
			get
			{
				IDictionary hr = m_dict;
				return hr.IsReadOnly;
			}
		}

		ICollection IDictionary.Keys
		{
			get
			{
				IDictionary hr = m_dict;
				return hr.Keys;
			}
		}

		void IDictionary.Remove(object key)
		{
			IDictionary hr = m_dict;
			hr.Remove(key);
		}

		ICollection IDictionary.Values
		{
			get
			{
				IDictionary hr = m_dict;
				return hr.Values;
			}
		}

		object IDictionary.this[object key]
		{
			get
			{
				IDictionary hr = m_dict;
				return hr[key];
			}
			set
			{
				IDictionary hr = m_dict;
				hr[key] = value;
			}
		}

		#endregion

		#region ICollection Members

		void ICollection.CopyTo(Array array, int index)
		{
			ICollection hr = m_dict;
			hr.CopyTo(array, index);
		}

		int ICollection.Count
		{
			get
			{
				ICollection hr = m_dict;
				return hr.Count;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				ICollection hr = m_dict;
				return hr.IsSynchronized;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				ICollection hr = m_dict;
				return hr.SyncRoot;
			}
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			IEnumerable hr = m_dict;
			return hr.GetEnumerator();
		}

		#endregion

		#region ICyTryGet<TKey,TVal> Interface
		/// <summary>
		/// Exposes the live inner dictionary, not a copy. After a load it is a different object
		/// from before, because CpyFromArray replaces m_dict.
		/// </summary>
		public SortedDictionary<TKey, TVal> InnerDictionary
		{
			get { return m_dict; }
		}
		bool ICyTryGet<TKey, TVal>.TryGetValue(TKey key, out TVal value)
		{
			return TryGetValue(key, out value);
		}
		#endregion
	}
}
