using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NorleNo.Common.Base
{
	/// <summary>
	/// A local version of .NET LinkedList which supports the custom archiver so that we can serialize it to disk.
	/// </summary>
	[Guid("B3858667-193F-4956-8320-5AEDDA3D35A5")]
	[CyTypeMapper]
    [CySerializable(Version = 1, IsCapped = true)]
	public class
	CyLinkedList<T> : LinkedList<T>, ICyEnumerable<T>
	{
	    public
	    CyLinkedList()
        {
        }

	    public
	    CyLinkedList(IEnumerable<T> collection)
            : base(collection)
        {
        }

		protected CyLinkedList(CyArchiver ar)
		{}

		#region Custom serialization (v. 4.1 and earlier)

		/// <summary>
		/// Older format stores the items as a custom field named "array"; an empty list is stored
		/// as null.
		/// </summary>
		[CyOnBeforeSerialization]
		private void BeforeSerialization(CyInstanceDesc id, CyClassDesc cd)
		{
			T[] values = CpyToArray();			
			id.SetCustomField(cd, "array", values);
		}

		[CyOnDeserializationFixup]
		private void DeserializationFixup(CyInstanceDesc id, CyClassDesc cd)
		{
			T[] values = (T[])id.GetCustomField(cd, "array");
			CpyFromArray(values);
		}

		#endregion
		

		#region Custom serialization (v. 4.2 and later)

		private T[] m_serData;

		/// <summary>
		/// Newer format exposes the items through m_serData only for the duration of serialization,
		/// then drops the copy.
		/// </summary>
		[CyOnBeforeSerializationV2]
		private void BeforeSerializationV2(CyArchiver ar)
		{
			m_serData = CpyToArray();
		}

		[CyOnAfterSerializationV2]
		private void AfterSerializationV2(CyArchiver ar)
		{
			m_serData = null;
		}

		[CyOnDeserializationFixupV2]
		private void DeserializationFixupV2(CyInstanceDesc id, CyClassDesc cd)
		{
			// Appends to the existing contents; called on a freshly deserialized, empty list.
			CpyFromArray(m_serData);
			m_serData = null;
		}

		#endregion


		// copies values from arr to this ; path between serialization versions
		private void CpyFromArray(T[] arr)
		{
			if (arr != null)
			{
				foreach (T value in arr)
					base.AddLast(value);
			}
		}

		// copies values from this to arr ; path between serialization versions
		private T[] CpyToArray()
		{
			// Returns null rather than an empty array when the list is empty; CpyFromArray treats
			// null as no items.
			T[] arr = (this.Count > 0) ? new T[this.Count] : null;
			if (arr != null)
				base.CopyTo(arr, 0);

			return arr;
		}
	}
}
