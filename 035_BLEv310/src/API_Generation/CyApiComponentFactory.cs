/*
 * Renders a typed, named, brace-enclosed initializer as text from parallel item and comment lists,
 * and holds a pair of 16-bit GATT handles. Callers create a CyApiStruct with a fixed element
 * count, fill Items and Comments by index, then call ToString to get the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics.Contracts;

namespace BLE_v3_10.API_Generation
{
	public class CyApiStruct
	{
		public const int ITEM_PAD_WIDTH = 12;

		private string m_structName = default(string);
		private string m_structType = default(string);
		
		private List<string> m_items = default(List<string>);
		private List<string> m_comments = default(List<string>);

		private string m_comment = default(string);



		/// <summary>
		/// Both lists are pre-filled with elemCount nulls so entries can be set by index, and
		/// GenStruct reads Comments[i] for every Items index, so both lists must stay the same
		/// length.
		/// </summary>
		public CyApiStruct(string structName, string structType, int elemCount)
		{
			this.StructName = structName;
			this.StructType = structType;

			this.Items = new List<string>();
			this.Items.AddRange(new string[elemCount]);
			this.Comments = new List<string>();
			this.Comments.AddRange(new string[elemCount]);
		}


		#region Private Helper Methods
		
		private string GenStruct()
		{
			var strBuilder = new StringBuilder();

			for (int i = 0; i < this.Items.Count; i++)
			{
				// A null item still renders, as a lone comma.
				string item = string.Format("{0},", this.Items[i]);
				strBuilder.Append("    ");
				strBuilder.Append(item);

				if (!String.IsNullOrEmpty(this.Comments[i]))
				{
					// Aligns comments: the item "0x01," (5 chars) gets 12 - 5 = 7 spaces, while
					// items of 11 or more chars still get one space.
					strBuilder.Append(" ".PadRight(Math.Max(0, ITEM_PAD_WIDTH - item.Length)));
					strBuilder.Append(CyApiUtils.InsertComment(this.Comments[i]));
				}

				strBuilder.AppendLine();
			}

			// With {3} as the newline, the result looks like "type name =", then "{", the item
			// lines, and "};".
			string structure = String.Format("{0} {1} ={3}{{{3}{2}}};", this.StructType, this.StructName, strBuilder, Environment.NewLine);

			return structure;
		}

		#endregion

		#region Public Attributes
		
		public string StructName
		{
			get { return this.m_structName; }
			set { this.m_structName = value; }
		}

		public string StructType
		{
			get { return this.m_structType; }
			set { this.m_structType = value; }
		}

		public List<string> Items
		{
			get { return this.m_items; }
			set { this.m_items = value; }
		}

		public List<string> Comments
		{
			get { return this.m_comments; }
			set { this.m_comments = value; }
		}

		public string Comment
		{
			get { return this.m_comment; }
			set { this.m_comment = value; }
		}

		#endregion

		#region Public Members
		
		public override string ToString()
		{
			return this.GenStruct();
		}

		#endregion
	}
	
	[Serializable]
	public class CyGattDbInfo
	{
		private ushort m_handle;
		private ushort m_declarationHandle;

		public ushort Handle
		{
			get { return this.m_handle; }
			set { this.m_handle = value; }
		}

		public ushort DeclarationHandle
		{
			get { return this.m_declarationHandle; }
			set { this.m_declarationHandle = value; }
		}
	}
}
