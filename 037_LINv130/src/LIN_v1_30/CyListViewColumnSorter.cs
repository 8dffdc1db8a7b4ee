using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using Galdenia.USC.Controls;
using System.Drawing;
using System.Collections.Generic;

namespace LIN_v1_30
{
    /// <summary>
    /// Class to perform column sorting of ListView class.
    /// </summary>
    public class CyListViewColumnSorter : IComparer
    {
        /// <summary>
        /// Occurs before sorting performed on selected ListView column.
        /// </summary>
        public event EventHandler Sorting;
        /// <summary>
        /// Occurs after sorting performed on selected ListView column.
        /// </summary>
        public event EventHandler Sorted;

        /// <summary>
        /// Collection of CyListViewColumnSorterCustomProps objects which define sort properties for each column.
        /// </summary>
        public List<CyListViewColumnSorterCustomProps> CustomColumnsList
        {
            get { return m_CustomColumnsList; }
            set { m_CustomColumnsList = value; }
        }
        private List<CyListViewColumnSorterCustomProps> m_CustomColumnsList = new List<CyListViewColumnSorterCustomProps>();

        /// <summary>
        /// Enable or disable sorting.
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
        private bool m_Enable = true;

        /// <summary>
        /// Defines if sort triangles are shown atop the column header.
        /// </summary>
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
        private bool m_ShowSortTriangle = true;

        /// <summary>
        /// Defines owner ListView that needs to be sorted.
        /// </summary>
        public ListView OwnerListView
        {
            get
            {
                return m_OwnerListView;
            }
            set
            {
                // Returning early stops the same ColumnClick handler being attached twice.
                if (m_OwnerListView == value)
                {
                    return;
                }

                if (m_OwnerListView != null)
                {
                    // Detached from the previous list view so that clicks there no longer change
                    // this sorter's state.
                    m_OwnerListView.ColumnClick -= new ColumnClickEventHandler(this.OnListView_ColumnClick);
                }

                m_OwnerListView = value;

                if (m_OwnerListView != null)
                {
                    // This makes the "UP" and "DOWN" keys usable as header ImageKey values, and
                    // replaces any SmallImageList the list view already had.
                    m_OwnerListView.SmallImageList = ilTriangles;
                    m_OwnerListView.ColumnClick += new ColumnClickEventHandler(this.OnListView_ColumnClick);
                }
            }
        }
        private System.Windows.Forms.ListView m_OwnerListView;

        private CaseInsensitiveComparer ComparerTextInsensitive;
        private Comparer ComparerTextSensitive;

        ImageList ilTriangles = new ImageList();

        public CyListViewColumnSorter()
        {
            // While Order is None, Compare returns 0 for every pair until a column is clicked.
            SortColumn = 0;
            Order = SortOrder.None;

            ComparerTextInsensitive = new CaseInsensitiveComparer();
            ComparerTextSensitive = new Comparer(CultureInfo.CurrentCulture);

            // The size is set before the images are added, so both triangles are stored at 11x11.
            ilTriangles.ImageSize = new Size(11, 11);
            ilTriangles.Images.Add("UP", Galdenia.USC.Controls.ListViewExtResources.TriangleUp_Transp);
            ilTriangles.Images.Add("DOWN", Galdenia.USC.Controls.ListViewExtResources.TriangleDown_Transp);
        }

        public int Compare(object x, object y)
        {
            int compareResult = 0;
            ListViewItem listviewY = (ListViewItem)y;
            ListViewItem listviewX = (ListViewItem)x;

            // Columns with no entry in CustomColumnsList use the defaults: sortable,
            // case-insensitive, text.
            CyListViewColumnSorterCustomProps sortProps = GetColumnSortProps(SortColumn);

            // SortColumn must be a valid index in every item's SubItems.
            string textXValue = listviewX.SubItems[SortColumn].Text;
            string textYValue = listviewY.SubItems[SortColumn].Text;

            bool compared = false;
            // For numeric columns, "10" sorts after "9", whereas as text "10" would come first.
            // Parsing uses the current culture.
            if (sortProps.Numeric == true)
            {
                decimal decimalXValue;
                decimal decimalYValue;

                bool isXDecimal = decimal.TryParse(textXValue, out decimalXValue);
                bool isYDecimal = decimal.TryParse(textYValue, out decimalYValue);

                if (isXDecimal == true && isYDecimal == true)
                {
                    if (decimalXValue > decimalYValue) compareResult = 1;
                    else if (decimalXValue < decimalYValue) compareResult = -1;
                    else compareResult = 0;

                    compared = true;
                }
                else if (isXDecimal == true && isYDecimal == false)
                {
                    // When only one value is a number, the number sorts after the text in
                    // ascending order.
                    compareResult = 1;
                    compared = true;
                }
                else if (isXDecimal == false)
                {
                    if (isYDecimal == true)
                    {
                        compareResult = -1;
                        compared = true;
                    }
                }
            }

            // Used for text columns, and for numeric columns when neither value parses.
            if (compared == false)
            {
                if (sortProps.CaseSensitive == true)
                {
                    compareResult = ComparerTextSensitive.Compare(textXValue, textYValue);
                }
                else
                {
                    compareResult = ComparerTextInsensitive.Compare(textXValue, textYValue);
                }
            }

            // Calculate correct return value based on object comparison
            if (Order == SortOrder.Ascending)
            {
                return compareResult;
            }
            else if (Order == SortOrder.Descending)
            {
                return (-compareResult);
            }
            else
            {
                // With no sort order, all rows compare equal.
                return 0;
            }
        }

        /// <summary>
        /// Gets column which should be sorted.
        /// </summary>
        public int SortColumn { get; set; }

        /// <summary>
        /// Gets sort order.
        /// </summary>
        public SortOrder Order { get; set; }

        /// <summary>
        /// Get CyListViewColumnSorterCustomProps object for specific column.
        /// </summary>
        /// <param name="column">Column index.</param>
        /// <returns>Object CyListViewColumnSorterCustomProps.</returns>
        public CyListViewColumnSorterCustomProps GetColumnSortProps(int column)
        {
            if (m_CustomColumnsList != null)
            {
                for (int i = 0; i < m_CustomColumnsList.Count; i++)
                {
                    // If several entries share a ColumnIndex, the first one wins.
                    if (m_CustomColumnsList[i].ColumnIndex == column) return m_CustomColumnsList[i];
                }
            }

            // A fresh default object is returned each time, so changes to it are not kept.
            return new CyListViewColumnSorterCustomProps();
        }

        /// <summary>
        /// Call OnColumnClick event for specific column.
        /// </summary>
        /// <param name="column">Column index.</param>
        /// <param name="sort">Sort order.</param>
        public void CallOnColyumnClick(int column, SortOrder sort)
        {
            Order = sort;
            // The click handler then toggles Order when column equals SortColumn. For example,
            // passing Ascending for the current column ends as Descending. Any other column always
            // ends as Ascending.
            OnListView_ColumnClick(this, new ColumnClickEventArgs(column));
        }

        private void OnListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (m_Enable == true &&
                m_OwnerListView != null &&
                m_OwnerListView.View == View.Details)
            {

                // Sorting is raised before the Sortable check, so clicking an unsortable column
                // raises Sorting with no matching Sorted.
                OnSorting();

                CyListViewColumnSorterCustomProps sortProps = GetColumnSortProps(e.Column);
                if (sortProps.Sortable == false)
                {
                    // If column is marked as not sortable do nothing.
                    return;
                }

                if (m_OwnerListView.ShowGroups == true)
                {
                    // Groups are turned off so that rows sort as one flat list. The setting is not
                    // restored afterwards.
                    m_OwnerListView.ShowGroups = false;
                }

                // Determine if clicked column is already the column that is being sorted.
                if (e.Column == SortColumn)
                {
                    // Reverse the current sort direction for this column.
                    if (Order == SortOrder.Ascending)
                    {
                        Order = SortOrder.Descending;
                    }
                    else
                    {
                        // Both None and Descending on the current column become Ascending.
                        Order = SortOrder.Ascending;
                    }
                }
                else
                {
                    if (m_ShowSortTriangle == true)
                    {
                        // This has to happen before SortColumn changes, because it clears the
                        // triangle on the previous column.
                        ClearColumnImage(m_OwnerListView.Columns[SortColumn]);
                    }

                    SortColumn = e.Column;
                    Order = SortOrder.Ascending;
                }

                // Show sort images
                if (m_ShowSortTriangle == true)
                {
                    string sortColumnImageKey = "NONE";

                    switch (Order)
                    {
                        case SortOrder.Ascending:
                            // Ascending shows the "DOWN" image and Descending shows the "UP"
                            // image.
                            sortColumnImageKey = "DOWN";
                            break;
                        case SortOrder.Descending:
                            sortColumnImageKey = "UP";
                            break;
                        default:
                            break;
                    }

                    ColumnHeader chSort = m_OwnerListView.Columns[SortColumn];
                    if (string.IsNullOrEmpty(sortColumnImageKey) == false)
                    {
                        chSort.ImageKey = sortColumnImageKey;
                    }
                    else
                    {
                        ClearColumnImage(chSort);
                    }
                }

                // ListView.Sort orders rows with the list view's ListViewItemSorter, so the order
                // above applies only if that sorter is this object.
                m_OwnerListView.Sort();

                OnSorted();
            }
        }

        private void OnSorting()
        {
            if (this.Sorting != null)
            {
                this.Sorting(this, new System.EventArgs());
            }
        }

        private void OnSorted()
        {
            if (this.Sorted != null)
            {
                this.Sorted(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Clear current sorting.
        /// </summary>
        public void ClearSort()
        {
            // Requires OwnerListView to be set and SortColumn to be within its Columns.
            ClearColumnImage(m_OwnerListView.Columns[SortColumn]);
            SortColumn = 0;
            Order = SortOrder.None;
        }

        /// <summary>
        /// Clear all images in specific column.
        /// </summary>
        /// <param name="columnHeader">Column header to clear.</param>
        public static void ClearColumnImage(ColumnHeader columnHeader)
        {
            columnHeader.ImageKey = string.Empty;
            HorizontalAlignment currentHA = columnHeader.TextAlign;
            // Setting the alignment away and back leaves it unchanged, but makes the header
            // refresh so the removed image disappears.
            columnHeader.TextAlign = HorizontalAlignment.Left;
            columnHeader.TextAlign = currentHA;
        }
    }

    public class CyListViewColumnSorterCustomProps
    {
        /// <summary>
        /// Column index relative to ListView columns collection.
        /// </summary>
        public int ColumnIndex { get; set; }

        /// <summary>
        /// Gets or sets if column values are sortable.
        /// </summary>
        public bool Sortable
        {
            get { return m_Sortable; }
            set { m_Sortable = value; }
        }
        private bool m_Sortable = true;

        /// <summary>
        /// Gets or sets if column values are case sensitive.
        /// </summary>
        public bool CaseSensitive { get; set; }

        /// <summary>
        /// Gets or sets if column values are numeric.
        /// </summary>
        public bool Numeric { get; set; }

        /// <summary>
        /// Defaults are column 0, sortable, case-insensitive and text comparison.
        /// </summary>
        public CyListViewColumnSorterCustomProps() : this(0, true, false, false) { }

        /// <summary>
        /// Create new instance of CyListViewColumnSorterCustomProps.
        /// </summary>
        /// <param name="columnIndex">Column index.</param>
        /// <param name="sortable">Gets or sets if column values are sortable.</param>
        /// <param name="caseSensitive">Gets or sets if column values are case sensitive.</param>
        /// <param name="numeric">Gets or sets if column values are numeric.</param>
        public CyListViewColumnSorterCustomProps(int columnIndex, bool sortable, bool caseSensitive, bool numeric)
        {
            ColumnIndex = columnIndex;
            m_Sortable = sortable;
            CaseSensitive = caseSensitive;
            Numeric = numeric;
        }
    }
}
