/*
 * A borderless list view, docked to fill its parent, that shows one checkbox per string and is
 * opened as a drop-down through a Windows Forms editor service. SetEditor must be called before
 * Open or Close, because both use the stored service. SetItems rebuilds the rows and
 * GetCheckedItems yields back the texts of the checked rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CapSense.Controls
{
	public class CyCheckedListView : ListView
	{
		#region Private Members

		private IWindowsFormsEditorService m_editor = null;

		#endregion


		#region Construction

		public CyCheckedListView()
		{
			InitializeComponent();
		}

		#endregion


		#region Private Methods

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
			View = System.Windows.Forms.View.Details;

			Columns.Add("Items");
		}

		#endregion

		#region Public Methods

		public void SetEditor(IWindowsFormsEditorService editor)
		{
			m_editor = editor;
		}

		public void Open()
		{
			m_editor.DropDownControl(this);
		}

		public void Close()
		{
			m_editor.CloseDropDown();
		}

		public void SetItems(IEnumerable<string> allItems, IEnumerable<string> checkedItems)
		{
			List<string> checkedList = new List<string>(checkedItems);

			Items.Clear();

			foreach (string item in allItems)
			{
				ListViewItem lvi = new ListViewItem();

				lvi.Text = item;
				// A row is checked when an equal string appears in checkedItems, and each
				// duplicate in allItems becomes its own row.
				lvi.Checked = checkedList.Contains(item);
				Items.Add(lvi);
			}
		}

		public IEnumerable<string> GetCheckedItems()
		{
			foreach (ListViewItem item in CheckedItems)
			{
				yield return item.Text;
			}
		}

		#endregion


		#region Overridden Methods

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// The single column spans the control's width less a vertical scroll bar's width.
			Columns[0].Width = this.Width - SystemInformation.VerticalScrollBarWidth;
			this.Invalidate();
		}

		#endregion
	}
}
