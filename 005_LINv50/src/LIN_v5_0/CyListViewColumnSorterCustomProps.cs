namespace LIN_v5_0
{
    /// <summary>
    /// Contains properties to be applyed to ListView columns for sorting
    /// </summary>
    public class CyListViewColumnSorterCustomProps
    {
        /// <summary>
        /// Matched against the clicked column index in GetColumnSortProps.
        /// </summary>
        public int ColumnIndex { get; set; }

        private bool m_Sortable = true;
        /// <summary>
        /// Gets or sets the usage of the column for sorting.
        /// If value is false the column will not be sortable.
        /// </summary>
        public bool Sortable
        {
            get
            {
                return m_Sortable;
            }
            set
            {
                m_Sortable = value;
            }
        }
        public bool CaseSensitive { get; set; }
        public bool Numeric { get; set; }

        /// <summary>
        /// Defaults: column 0, sortable, case-insensitive, text comparison. These are the same
        /// values GetColumnSortProps uses for columns that have no entry.
        /// </summary>
        public CyListViewColumnSorterCustomProps()
            : this(0, true, false, false)
        {
            
        }

        /// <summary>
        /// Numeric columns fall back to the case setting for values that do not parse as decimal.
        /// </summary>
        public CyListViewColumnSorterCustomProps(int columnIndex, bool sortable, bool caseSensitive, bool numeric)
        {
            ColumnIndex = columnIndex;            
            m_Sortable = sortable;
            CaseSensitive = caseSensitive;
            Numeric = numeric;
        }        
    }
}
