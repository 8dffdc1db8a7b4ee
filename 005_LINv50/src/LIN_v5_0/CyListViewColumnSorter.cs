using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;

namespace LIN_v5_0
{
    /// <summary>
    /// This class is an implementation of the 'IComparer' interface.
    /// </summary>
    public class CyListViewColumnSorter : IComparer
    {
        #region Camponents and Properties

        /// <summary>
        /// Specifies the ListView control 
        /// </summary>
        private ListView m_OwnerListView;

        /// <summary>
        /// Specifies the column to be sorted
        /// </summary>
        public int SortColumn { get; set; }

        /// <summary>
        /// Specifies the order in which to sort (i.e. 'Ascending').
        /// </summary>
        public SortOrder Order { get; set; }

        /// <summary>
        /// Case insensitive comparer object
        /// </summary>
        private CaseInsensitiveComparer ComparerTextInsensitive;

        /// <summary>
        /// Case sensitive comporer objec
        /// </summary>
        private Comparer ComparerTextSensitive;

        /// <summary>
        /// If value is false sorting for all columns will be disabled.
        /// </summary>
        private bool m_Enable  = true;
        /// <summary>
        /// When false, header clicks do nothing; Compare still works if Sort is called directly.
        /// </summary>
        public bool Enable
        {
            get 
            { 
                return m_Enable; 
            }
            set 
            { 
                m_Enable = value;
            }
        }

        /// <summary>
        /// Gets or sets the owner ListView object. 
        /// </summary>
        public ListView OwnerListView
        {
            get
            {
                return m_OwnerListView;
            }
            set
            {
                // The handler is detached from the old list before attaching to the new one, so
                // one list never gets two handlers.
                if (m_OwnerListView == value) return;

                if (m_OwnerListView != null)
                    m_OwnerListView.ColumnClick -= new ColumnClickEventHandler(OnListView_ColumnClick);

                m_OwnerListView = value;

                if (m_OwnerListView != null)
                {
                    // This replaces the owner's SmallImageList with the arrow images.
                    m_OwnerListView.SmallImageList = ilTriangles;
                    m_OwnerListView.ColumnClick += new ColumnClickEventHandler(OnListView_ColumnClick);
                }
            }
        }

        private List<CyListViewColumnSorterCustomProps> m_CustomColumnsList = new List<CyListViewColumnSorterCustomProps>();
        /// <summary>
        /// Gets or sets custom columns properties
        /// </summary>        
        public List<CyListViewColumnSorterCustomProps> CustomColumnsList
        {
            get
            {
                return m_CustomColumnsList;
            }
            set
            {
                m_CustomColumnsList = value;
            }
        }

        /// <summary>
        /// If value is true sort direction triangle will be shown.
        /// </summary>
        private bool m_ShowSortTriangle = true;
        public bool ShowSortTriangle
        {
            get
            {
                return m_ShowSortTriangle;
            }
            set
            {
                m_ShowSortTriangle = value;
            }
        }

        /// <summary>
        /// Holds the 11x11 arrows under the keys "UP" and "DOWN", which are used as column ImageKey
        /// values.
        /// </summary>
        ImageList ilTriangles = new ImageList();

        #endregion

        #region Events

        /// <summary>
        /// Event is raised on start sorting
        /// </summary>
        public event EventHandler Sorting;

        /// <summary>
        /// Event is raised on end sorting.
        /// </summary>
        public event EventHandler Sorted;

        #endregion

        #region Initialization

        /// <summary>
        /// Class constructor.  Initializes various elements
        /// </summary>
        public CyListViewColumnSorter()
        {
            // Initialize the column to '0'
            SortColumn = 0;

            // Initialize the sort order to 'none'
            Order = SortOrder.None;

            // Initialize the CaseInsensitiveComparer object
            ComparerTextInsensitive = new CaseInsensitiveComparer();

            ComparerTextSensitive = new Comparer(System.Globalization.CultureInfo.CurrentCulture);

            ilTriangles.ImageSize = new System.Drawing.Size(11, 11);
            ilTriangles.Images.Add("UP", ListViewExtResources.TriangleUp_Transp);
            ilTriangles.Images.Add("DOWN", ListViewExtResources.TriangleDown_Transp);
        }

        #endregion Initiailization

        #region Methods

        /// <summary>
        /// Compares the SortColumn sub-item texts of two ListViewItems. The result is flipped for
        /// Descending and is always 0 when Order is None.
        /// </summary>
        public int Compare(object x, object y)
        {
            int compareResult = 0;
            ListViewItem listviewY;
            ListViewItem listviewX;

            // Cast the objects to be compared to ListViewItem objects
            listviewY = (ListViewItem)y;
            listviewX = (ListViewItem)x;

            CyListViewColumnSorterCustomProps ColumnSortProps = GetColumnSortProps(SortColumn);

            string strX = listviewX.SubItems[SortColumn].Text;
            string strY = listviewY.SubItems[SortColumn].Text;

            bool Wasnumeric = false;

            if (ColumnSortProps.Numeric)
            {
                decimal decX, decY;
                bool IsNumericX = Decimal.TryParse(strX, out decX);
                bool IsNumericY = Decimal.TryParse(strY, out decY);
                // In a numeric column, a parseable value ranks above a non-parseable one. If
                // neither parses, the text comparison below decides.
                if (IsNumericX & IsNumericY)
                {                    
                    compareResult = decX > decY ? 1 : decX < decY ? -1 : 0;
                    Wasnumeric = true;
                }
                else if (IsNumericX && !IsNumericY)
                {
                    compareResult = 1;
                    Wasnumeric = true;
                }
                else if (!IsNumericX & IsNumericY)
                {
                    compareResult = -1;
                    Wasnumeric = true;
                }
            }

            if (!Wasnumeric)
            {
                if (ColumnSortProps.CaseSensitive)
                    compareResult = ComparerTextSensitive.Compare(strX, strY);
                else
                    compareResult = ComparerTextInsensitive.Compare(strX, strY);
            }

            // Calculate correct return value based on object comparison
            if (Order == SortOrder.Ascending)
                // Ascending sort is selected, return typical result of compare operation
                return compareResult;
            else if (Order == SortOrder.Descending)
                // Descending sort is selected, return negative result of compare operation
                return (-compareResult);
            else
                // Return '0' to indicate they are equal
                return 0;
        }

        /// <summary>
        /// Get the sorting properties of the column
        /// </summary>
        /// <param name="column">Column index</param>
        /// <returns>Column sorting properties</returns>
        public CyListViewColumnSorterCustomProps GetColumnSortProps(int column)
        {
            // A column with no entry, or a null list, gets default properties: sortable,
            // case-insensitive, text comparison.
            if (m_CustomColumnsList != null)
            {
                for (int idx = 0; idx < m_CustomColumnsList.Count; idx++)
                {
                    if (m_CustomColumnsList[idx].ColumnIndex == column)
                        return m_CustomColumnsList[idx];
                }
            }
            return new CyListViewColumnSorterCustomProps();
        }

        /// <summary>
        /// To call OnColumnClick event 
        /// </summary>        
        public void CallOnColyumnClick(int column, SortOrder sort)
        {
            // Order is set before the click is simulated. On the column already sorted, the
            // handler then flips it, so passing Ascending ends up Descending.
            Order = sort;
            
            OnListView_ColumnClick(this, new ColumnClickEventArgs(column));
        }

        private void OnListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Sorting only happens in Details view, where column headers are shown.
            if (m_Enable && m_OwnerListView != null && m_OwnerListView.View == View.Details)
            {
                // Sorting is raised before the Sortable check, so for a non-sortable column
                // Sorting fires without a matching Sorted.
                OnSorting();

                CyListViewColumnSorterCustomProps ColumnSortProps = GetColumnSortProps(e.Column);

                if (!ColumnSortProps.Sortable) return;

                // Groups are switched off because sorted order is only visible across the whole
                // list.
                if (m_OwnerListView.ShowGroups) m_OwnerListView.ShowGroups = false; 

                if (e.Column == SortColumn)
                {
                    // Clicking the same column toggles the direction. None counts as descending
                    // here, so it becomes Ascending.
                    if (Order == SortOrder.Ascending) Order = SortOrder.Descending;
                    else Order = SortOrder.Ascending;
                }
                else
                {
                    // The arrow is removed from the previously sorted column before SortColumn
                    // moves.
                    if (m_ShowSortTriangle) ClearColumnImage(m_OwnerListView.Columns[SortColumn]);

                    SortColumn = e.Column;
                    Order = SortOrder.Ascending;
                }

                if (m_ShowSortTriangle)
                {
                    string NewImageKey = "NONE";
                    switch (Order)
                    {
                        case SortOrder.Ascending:
                            // Ascending shows the "DOWN" image and Descending shows "UP".
                            NewImageKey = "DOWN";
                            break;
                        case SortOrder.Descending:
                            NewImageKey = "UP";
                            break;
                        case SortOrder.None:
                            break;
                    }

                    ColumnHeader NewColumnHeader = m_OwnerListView.Columns[SortColumn];
                    if (!String.IsNullOrEmpty(NewImageKey))
                        NewColumnHeader.ImageKey = NewImageKey;
                    else
                        ClearColumnImage(NewColumnHeader);
                }

                // Perform the sort with these new sort options.
                m_OwnerListView.Sort();                

                OnSorted();
            }
        }        

        private void OnSorting()
        {
            if (Sorting != null)
                Sorting(this, new EventArgs());
        }

        private void OnSorted()
        {
            if (Sorted != null)
                Sorted(this, new EventArgs());
        }

        /// <summary>
        /// Removes the arrow and returns to column 0 with no order, so Compare returns 0 until the
        /// next click.
        /// </summary>
        public void ClearSort()
        {
            ClearColumnImage(m_OwnerListView.Columns[SortColumn]);

            SortColumn = 0;  
            Order = SortOrder.None;
        }

        public static void ClearColumnImage(ColumnHeader columnHeader)
        {
            // Resettign the column image (even the image is set to none) will clean the image from the header.
            columnHeader.ImageKey = String.Empty;
            // Reassigning TextAlign forces the header to redraw without the cleared image.
            HorizontalAlignment textAlign = columnHeader.TextAlign;
            columnHeader.TextAlign = HorizontalAlignment.Left;
            columnHeader.TextAlign = textAlign;
        }
        
        #endregion
    }
}
