/*
 * Builds the text of a C initializer such as "TYPE NAME = { ... };" from two parallel lists, one
 * of item strings and one of optional trailing comments, where index i in both lists describes row
 * i. The constructor sizes both lists up front, callers fill entries by index, and ToString
 * renders the result through GenStruct. CyGattDbInfo is a separate serializable holder for two
 * 16-bit GATT handles.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BLE_v2_0.Profiles;

namespace BLE_v2_0.API_Generation
{
    public class CyApiStruct
    {
        #region Constants
        /// <summary>
        /// Column width that comments are aligned to, measured from the start of the item text
        /// including its comma.
        /// </summary>
        public const int ITEM_PAD_WIDTH = 12;
        #endregion

        #region Properties
        private string m_structName;
        public string StructName
        {
            get { return m_structName; }
            set { m_structName = value; }
        }

        private string m_structType;
        public string StructType
        {
            get { return m_structType; }
            set { m_structType = value; }
        }

        private List<string> m_items;
        public List<string> Items
        {
            get { return m_items; }
            set { m_items = value; }
        }

        private List<string> m_comments;
        public List<string> Comments
        {
            get { return m_comments; }
            set { m_comments = value; }
        }

        private string m_comment;
        public string Comment
        {
            get { return m_comment; }
            set { m_comment = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Both lists are filled with elemCount null entries, so they stay the same length and
        /// callers assign Items[i] and Comments[i] directly; a slot left null renders as an empty
        /// item and shows no comment.
        /// </summary>
        public CyApiStruct(string structName, string structType, int elemCount)
        {
            StructName = structName;
            StructType = structType;
            Items = new List<string>();
            Items.AddRange(new string[elemCount]);
            Comments = new List<string>();
            Comments.AddRange(new string[elemCount]);
        }
        #endregion

        #region Methods
        #region Private Methods
        private string GenStruct()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < Items.Count; i++)
            {
                string bodyRowItemNoComment = String.Format("{0},", Items[i]);

                sb.Append("    ");
                sb.Append(bodyRowItemNoComment);
                if (!String.IsNullOrEmpty(Comments[i]))
                {
                    // " ".PadRight(n) never yields fewer than one space. For item "0x01", the text
                    // "0x01," is 5 characters, 12 - 5 = 7, so 7 spaces are added; text of 11 or
                    // more characters gets a single space.
                    sb.Append(" ".PadRight(Math.Max(0, ITEM_PAD_WIDTH - bodyRowItemNoComment.Length)));
                    sb.Append(CyApiUtils.InsertComment(Comments[i]));
                }
                sb.AppendLine();
            }
            // "{{" and "}}" are escaped braces. Because every row ends with a newline, the closing
            // brace lands on its own line, and the last item keeps its trailing comma.
            string str = string.Format(@"{0} {1} ={3}{{{3}{2}}};", StructType, StructName, sb, Environment.NewLine);
            return str;
        }
        #endregion

        #region Public Methods
        public override string ToString()
        {
            return GenStruct();
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Holds the GATT database entry handles of a service, attribute or descriptor.
    /// </summary>
    [Serializable()]
    public class CyGattDbInfo
    {
        #region Properties
        private UInt16 m_handle;
        public UInt16 Handle
        {
            get { return m_handle; }
            set { m_handle = value; }
        }

        private UInt16 m_declarationHandle;
        public UInt16 DeclarationHandle
        {
            get { return m_declarationHandle; }
            set { m_declarationHandle = value; }
        }
        #endregion
    }
}
