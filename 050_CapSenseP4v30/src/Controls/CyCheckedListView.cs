/*
 * A ListView set up as a headerless, single-column checkbox list that is shown as a drop-down
 * through a Windows Forms editor service. Callers fill it with SetItems, which marks an item
 * checked when its text is also in the checked set, and read the checked texts back with
 * GetCheckedItems. SetEditor must run before Open or Close, because both go through the stored
 * service. On resize the one column is kept as wide as the control minus a vertical scroll bar.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CapSense_P4_v3_0.Controls
{
    internal class CyCheckedListView : ListView
    {
        /// <summary>
        /// Set only by SetEditor; Open and Close dereference it without a check.
        /// </summary>
        private IWindowsFormsEditorService m_editor;

        public CyCheckedListView()
        {
            InitializeComponent();
        }

        //////////////////////////////////////////////////////////////////////////
        // Initialize
        //////////////////////////////////////////////////////////////////////////
        private void InitializeComponent()
        {
            Alignment = ListViewAlignment.Left;
            BorderStyle = BorderStyle.None;
            CheckBoxes = true;
            Dock = DockStyle.Fill;
            FullRowSelect = true;
            HeaderStyle = ColumnHeaderStyle.None;
            MultiSelect = false;
            ShowGroups = false;
            View = View.Details;

            Columns.Add("Items");
        }

        //////////////////////////////////////////////////////////////////////////
        // Editor
        //////////////////////////////////////////////////////////////////////////
        public void SetEditor(IWindowsFormsEditorService editor)
        {
            m_editor = editor;
        }

        //////////////////////////////////////////////////////////////////////////
        // Open
        //////////////////////////////////////////////////////////////////////////
        public void Open()
        {
            // DropDownControl returns only when the drop-down is closed, so Open waits while the
            // list is shown.
            m_editor.DropDownControl(this);
        }

        //////////////////////////////////////////////////////////////////////////
        // Close
        //////////////////////////////////////////////////////////////////////////
        public void Close()
        {
            m_editor.CloseDropDown();
        }

        //////////////////////////////////////////////////////////////////////////
        // Set items
        //////////////////////////////////////////////////////////////////////////
        public void SetItems(IEnumerable<string> allItems, IEnumerable<string> checkedItems)
        {
            // Copied into a list so each row can test membership with Contains; the match is
            // exact, case-sensitive string equality.
            List<string> checkedList = new List<string>(checkedItems);
            Items.Clear();
            foreach (string item in allItems)
            {
                ListViewItem lvi = new ListViewItem();
                lvi.Text = item;
                // A text that appears twice in allItems gives two rows with the same check state.
                lvi.Checked = checkedList.Contains(item);
                Items.Add(lvi);
            }
        }

        //////////////////////////////////////////////////////////////////////////
        // Get checked items
        //////////////////////////////////////////////////////////////////////////
        public IEnumerable<string> GetCheckedItems()
        {
            // Iterator body: CheckedItems is read when the result is enumerated, not when the
            // method is called.
            foreach (ListViewItem lvi in CheckedItems)
            {
                yield return lvi.Text;
            }
        }

        //////////////////////////////////////////////////////////////////////////
        // SizeChanged
        //////////////////////////////////////////////////////////////////////////
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Leaves room for a vertical scroll bar so the column does not overflow; e.g. width
            // 200 with a 17-pixel scroll bar gives a column 183 wide.
            Columns[0].Width = Width - SystemInformation.VerticalScrollBarWidth;
            Invalidate();
        }
    }
}
