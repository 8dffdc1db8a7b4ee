using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BLE_PDL_v2_10.API_Generation
{
    /// <summary>
    /// Helper structure to easily generate constant structure initialization.
    /// Example:
    /// const tBLE_PROFILE_GATT_CHAR_DB_INFO_T ble_pfMainGattDbCharInfoArray[BLE_MAIN_DB_CHAR_DB_INFO_ARRAY_SIZE] =
    /// {
    ///     {
    ///         .handle = ...,
    ///         .declarationHandle = ...,
    ///     },
    ///     {
    ///         .handle = ...,
    ///         .declarationHandle = ...,
    ///     },
    /// };
    /// </summary>
    public class CyApiStruct
    {
        /// <summary>
        /// Pad string to 12 characters
        /// </summary>
        public const Int32 ITEM_PAD_WIDTH = 12;
        /// <summary>
        /// Structure name without indexes like [5] if it is an array
        /// </summary>
        public String StructName { get; set; }
        /// <summary>
        /// Structure type without asterisk
        /// </summary>
        public String StructType { get; set; }
        /// <summary>
        /// List of elements in structure
        /// </summary>
        public List<String> Items { get; set; }
        /// <summary>
        /// For naming items
        /// </summary>
        public List<String> FieldNames { get; set; }
        /// <summary>
        /// Convenience field used to add fields
        /// </summary>
        public String FieldName { get; set; }
        /// <summary>
        /// List of comments for each item
        /// </summary>
        public List<String> Comments { get; set; }
        /// <summary>
        /// Comment for structure
        /// </summary>
        public String Comment { get; set; }

        /// <summary>
        /// Items, FieldNames and Comments are pre-filled with elemCount null entries so callers can
        /// assign by index; GenStruct reads all three at the same index, so they must stay the same
        /// length.
        /// </summary>
        public CyApiStruct(String structName, String structType, Int32 elemCount)
        {
            this.StructName = structName;
            this.StructType = structType;

            this.Items = new List<String>();
            this.Items.AddRange(new String[elemCount]);

            this.FieldNames = new List<String>();
            this.FieldNames.AddRange(new String[elemCount]);

            this.Comments = new List<String>();
            this.Comments.AddRange(new String[elemCount]);
        }

        /// <summary>
        /// Copies the three lists into new List instances, so adding or removing entries on the
        /// copy leaves the source untouched; FieldName is not copied.
        /// </summary>
        public CyApiStruct(CyApiStruct apiStruct)
        {
            this.StructName = apiStruct.StructName;
            this.StructType = apiStruct.StructType;

            this.FieldNames = new List<String>(apiStruct.FieldNames);
            this.Items = new List<String>(apiStruct.Items);
            this.Comments = new List<String>(apiStruct.Comments);
            this.Comment = apiStruct.Comment;
        }

        /// <summary>
        /// Generates the C code that will produce the structure
        /// </summary>
        private String GenStruct()
        {
            StringBuilder body = new StringBuilder();
            for (int i = 0; i < this.Items.Count; i++)
            {
                // Each entry is indented four spaces and ends with a comma, so a trailing comma
                // follows the last element as well.
                body.Append( "    " );
                // A null or empty field name gives a positional initializer with no ".name ="
                // prefix.
                if (!String.IsNullOrEmpty(this.FieldNames[i]))
                {
                    body.Append(String.Format(".{0} = ", this.FieldNames[i]));
                }
                
                String itemLine = String.Format("{0},", this.Items[i]);
                body.Append(itemLine);

                if (!String.IsNullOrEmpty(this.Comments[i]))
                {
                    // Pads so comments line up at ITEM_PAD_WIDTH; for example, a 5-character item
                    // line gets 7 spaces. An item of 12 or more characters still gets one space,
                    // because Math.Max keeps the pad width at zero or above.
                    body.Append(" ".PadRight(Math.Max(0, ITEM_PAD_WIDTH - itemLine.Length)));
                    body.Append(CyApiUtils.InsertComment(this.Comments[i]));
                }

                body.AppendLine();
            }

            // The doubled braces in the format string produce literal { and } braces; {3} is the
            // platform newline.
            String structure = String.Format("{0} {1} ={3}{{{3}{2}}};", this.StructType, this.StructName, body, Environment.NewLine);
            return structure;
        }

        public override string ToString()
        {
            return GenStruct();
        }

    }
}
