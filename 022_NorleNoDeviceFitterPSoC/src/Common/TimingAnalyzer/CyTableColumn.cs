namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// Specifies the different ways that a specific string can be wrapped within a cell of a table.
    /// </summary>
    internal enum CyTableTextWrapType
    {
        /// <summary>
        /// No text wrapping. Text is left as is, and no wrapping will occur to accommodate for longer than
        /// expected text strings.
        /// </summary>
        NO_WRAP = 0,

        /// <summary>
        /// Text is wrapped in the case that the length of the string would not fit in the pre-determined size of
        /// the table.
        /// </summary>
        WRAP_IF_NEEDED
    }

    /// <summary>
    /// An instance of this class represents a single column of a table.
    /// </summary>
    internal class CyTableColumn
    {
        /// <summary>
        /// Construct a blank TableColumn instance.
        /// </summary>
        public CyTableColumn()
        {
        }

        /// <summary>
        /// The width of the column.
        /// </summary>
        public int Width
        {
            // Width counts characters for a monospace font and excludes borders.
            // CyTableWriter.Width adds one border per column.
            get;
            set;
        }

        /// <summary>
        /// The name that identifies this column.
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        private string m_header;

        /// <summary>
        /// The string displayed in the header for this column. If no header string is explicitly
        /// passed in for the header, then the name is returned.
        /// </summary>
        public string Header
        {
            get
            {
                // Null means no header was set, so Name shows. An empty string is kept as a blank
                // header.
                return m_header != null ? m_header : Name;
            }
            set
            {
                m_header = value;
            }
        }

        /// <summary>
        /// The wrap type that the header should use during table building to determine
        /// whether the header should dynamically expand if its text value is longer than expected.
        /// </summary>
        public CyTableTextWrapType WrapHeader
        {
            // Both wrap types default to NO_WRAP and Align to NONE, because those enum values are 0.
            get;
            set;
        }

        /// <summary>
        /// The wrap type that the contents of this column's cells should use during table building to determine
        /// whether the cell contents should dynamically expand in width if its value is longer than expected.
        /// </summary>
        public CyTableTextWrapType Wrap
        {
            get;
            set;
        }

        /// <summary>
        /// Aligns this column within its containing table.
        /// </summary>
        public CyTableTextAlignType Align
        {
            get;
            set;
        }
    }
}
