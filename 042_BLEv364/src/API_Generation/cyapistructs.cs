using System;
using System.Collections.Generic;
using System.Text;

namespace BLE_v3_64.API_Generation
{
    /// <summary>
    /// One C struct initializer: each entry in Items becomes one line, and the entry in Comments at
    /// the same index becomes that line's trailing comment.
    /// </summary>
    public class CyApiStruct
    {
        public const int ITEM_PAD_WIDTH = 12;

        private string m_structName;
        private string m_structType;
        private List<string> m_items;
        private List<string> m_comments;
        private string m_comment;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The string value of the name.</value>
        public string StructName
        {
            get { return m_structName; }
            set { m_structName = value; }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The string value of the type.</value>
        public string StructType
        {
            get { return m_structType; }
            set { m_structType = value; }
        }

        /// <summary>
        /// Gets or sets the Items string list.
        /// </summary>
        /// <value>The string list of values.</value>
        public List<string> Items
        {
            get { return m_items; }
            set { m_items = value; }
        }

        public List<string> Comments
        {
            get { return m_comments; }
            set { m_comments = value; }
        }

        public string Comment
        {
            get { return m_comment; }
            set { m_comment = value; }
        }
        

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CyApiStruct"/> class.
        /// </summary>
        /// <param name="structName">Name of the struct.</param>
        /// <param name="structType">Type of the struct.</param>
        /// <param name="elemCount">The element count.</param>
        public CyApiStruct(string structName, string structType, int elemCount)
        {
            // Items and Comments are pre-filled with elemCount null slots so callers can assign by
            // index. Both lists must stay the same length, because generation indexes Comments
            // with each Items index.
            StructName = structName;
            StructType = structType;
            Items = new List<string>();
            Items.AddRange(new string[elemCount]);
            Comments = new List<string>();
            Comments.AddRange(new string[elemCount]);
        }

        #endregion

        #region Methods

        private string GenStruct()
        {
            StringBuilder result = new StringBuilder();
            // Generate items.
            for (int i = 0; i < Items.Count; i++)
            {
                string item = String.Format("{0}," , Items[i]);
                result.Append("    ");
                result.Append(item);
                if (!String.IsNullOrEmpty(Comments[i]))
                {
                    // Pads so that comments start in a common column when the item text plus its
                    // comma is shorter than ITEM_PAD_WIDTH. Longer items get a single space.
                    result.Append(" ".PadRight(Math.Max(0, ITEM_PAD_WIDTH - item.Length)));
                    result.Append(CyApiUtils.InsertComment(Comments[i]));
                }
                result.AppendLine();
            }
            // The output looks like "type name =", then "{" on its own line, the item lines, and
            // "};".
            return String.Format("{0} {1} ={3}{{{3}{2}}};", StructType, StructName, result, Environment.NewLine);
        }

        #endregion

        #region Object overridden methods

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return GenStruct();
        }

        #endregion
    }
}
