namespace CapSense.RegisterMap
{
    /// <summary>
    /// Represents information for a single column header in the PDF table
    /// </summary>
    public class CyRegPdfColumnHeaderData
    {
        /// <summary>
        /// -1 marks a column with no width, so check for it before using ColumnWidth as a size.
        /// </summary>
        public const int NO_WIDTH_SPECIFIED = -1;

        private string m_colHeader;
        private int m_colWidth;
        
        /// <summary>
        /// Construct the column header instance with no width specified
        /// </summary>
        public CyRegPdfColumnHeaderData(string _colHeader)
        {
            m_colHeader = _colHeader;
            m_colWidth = NO_WIDTH_SPECIFIED;
        }

        /// <summary>
        /// Construct the column header instance with a width specified
        /// </summary>
        public CyRegPdfColumnHeaderData(string _colHeader, int _width)
        {
            m_colHeader = _colHeader;
            // The width is stored as given, with no range check.
            m_colWidth = _width;
        }

        /// <summary>
        /// Gets the width of the column
        /// </summary>
        public int ColumnWidth
        {
            get { return m_colWidth; }
        }

        /// <summary>
        /// Gets the title of the column. This is the text printed in the first row of the column.
        /// </summary>
        public string ColumnTitle
        {
            get { return m_colHeader; }
        }
    }
}
