/*
 * Holds the ordered element lists behind a table view. The generic collection wraps a list plus a
 * position cache that IndexOf fills lazily and that order-changing calls empty. Subclasses for
 * rows, columns and cells keep owner links and report changes to the owning view through
 * OnRowAdded, OnRowPreRemoved, OnRowRemoved, OnColumnAdded and OnColumnRemoved. A row collection
 * may end in a placeholder row: inserts past it land in front of it, and Remove and Clear leave it
 * in place. Cells keep ColumnIndex equal to their position, and a cell spanning all columns must
 * be a row's only cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;


namespace NorleNo.Common.Base.Controls
{
	[DebuggerDisplay("Count={Count}")]
	public class CyTableViewCollection<T> : IEnumerable<T> where T : CyTableViewElement
	{
		private CyTableViewBase m_owningView;
		private List<T> m_items;
		/// <summary>
		/// Position cache: IndexOf stores whatever it finds, including -1 for an absent item, so
		/// any change that shifts positions must empty it.
		/// </summary>
		private Dictionary<T, int> m_itemToIndex;

		internal CyTableViewCollection(CyTableViewBase view)
		{
			m_owningView = view;
			m_items = new List<T>();
			m_itemToIndex = new Dictionary<T, int>();
		}

		/// <summary>
		/// The cache is emptied first because sorting moves items to new positions.
		/// </summary>
		internal void Sort(Comparison<T> comparison)
		{
			m_itemToIndex.Clear();
			CyBasic.MergeSort<T>(m_items, comparison);
		}

		public virtual T this[int index]
		{
			get
			{
				return m_items[index];
			}
		}
		
		internal CyTableViewBase OwningTable
		{
			get
			{
				return m_owningView;
			}
			// Reassigning the owner pushes it to every current item; items added later get it from
			// Insert.
			set
			{
				m_owningView = value;
				foreach (var item in m_items)
				{
					item.OwningTable = m_owningView;
				}
			}
		}

		public int Count
		{
			get
			{
				return m_items.Count;
			}
		}

		/// <summary>
		/// Appending goes through the virtual Insert, so subclass overrides run, and inserting at
		/// Count keeps the cache valid; the returned value is the new item's position.
		/// </summary>
		public virtual Int32 Add(T item)
		{
			var index = this.Count;
			this.Insert(index, item);
			return index;
		}

		public virtual void Insert(Int32 index, T item)
		{
			// Appending leaves every earlier position unchanged, so only the new item is recorded;
			// inserting anywhere else shifts later items and empties the cache.
			if (index == this.Count)
			{
				m_itemToIndex[item] = index;
			}
			else
			{
				m_itemToIndex.Clear();
			}
			m_items.Insert(index, item);
			item.OwningTable = m_owningView;
		}
		
		/// <summary>
		/// The owner link is cleared and the cache emptied even when the item is absent and false
		/// is returned.
		/// </summary>
		protected Boolean InternalRemove(T item)
		{
			item.OwningTable = null;
			m_itemToIndex.Clear();
			return m_items.Remove(item);
		}

		/// <summary>
		/// Lazy: filters are tested only as the caller enumerates, last item first.
		/// </summary>
		public IEnumerable<T> GetItemsInReverse(CyTableViewState inclusionFilters, CyTableViewState exclusionFilters)
		{
			for (int i = this.Count - 1; i >= 0; --i)
			{
				if (CyTableViewCollection<T>.PassesFilters(m_items[i], inclusionFilters, exclusionFilters))
				{
					yield return m_items[i];
				}
			}
		}

		public IEnumerable<T> GetItems(CyTableViewState inclusionFilters, CyTableViewState exclusionFilters)
		{
			foreach (var item in m_items)
			{
				if (CyTableViewCollection<T>.PassesFilters(item, inclusionFilters, exclusionFilters))
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// Returns the first item passing the filters, stopping enumeration there, or null when
		/// none passes.
		/// </summary>
		public T GetFirstItem(CyTableViewState inclusionFilters, CyTableViewState exclusionFilters)
		{
			foreach (var item in this.GetItems(inclusionFilters, exclusionFilters))
			{
				return item;
			}
			return null;
		}

		public T GetLastItem(CyTableViewState inclusionFilters, CyTableViewState exclusionFilters)
		{
			foreach (var item in this.GetItemsInReverse(inclusionFilters, exclusionFilters))
			{
				return item;
			}
			return null;
		}

		/// <summary>
		/// An item must match the inclusion filter as a whole, then fails if it matches any single
		/// flag of the exclusion filter; e.g. exclusions A|B and an item matching B gives false.
		/// With exclusion None only the inclusion test counts.
		/// </summary>
		public static Boolean PassesFilters(T item, CyTableViewState inclusionFilters, CyTableViewState exclusionFilters)
		{
			Boolean pass = true;
			Boolean inclusionPass = item.IsMatch(inclusionFilters);
			if ((inclusionPass) && (exclusionFilters != CyTableViewState.None))
			{
				// Each value GetSetEnumFlags yields is cast back to a state and tested on its own.
				foreach (int enumFlagIndex in CyBasic.GetSetEnumFlags((Int32)exclusionFilters))
				{
					CyTableViewState filterToExclude = (CyTableViewState)enumFlagIndex;
					if (item.IsMatch(filterToExclude))
					{
						pass = false;
						break;
					}
				}
			}
			return inclusionPass && pass;
		}

		/// <summary>
		/// Null when the item is absent (IndexOf gives -1) or is the last one.
		/// </summary>
		public T GetNextItem(T item)
		{
			var index = this.IndexOf(item);
			if (index >= 0)
			{
				if ((index + 1) < this.Count)
				{
					return m_items[index + 1];
				}
			}
			return null;
		}

		public T GetPreviousItem(T item)
		{
			var index = this.IndexOf(item);
			// An absent item gives -1, so -2 fails this test and null is returned, as for the
			// first item.
			if ((index - 1) >= 0)
			{
				return m_items[index - 1];
			}
			return null;
		}


		public T GetLastItem()
		{
			if (this.Count > 0)
			{
				return m_items[this.Count - 1];
			}
			else
			{
				return null;
			}
		}

		public Boolean Contains(T item)
		{
			return m_items.Contains(item);
		}

		/// <summary>
		/// On a cache miss the list is searched linearly and the result cached, so repeated lookups
		/// between changes are cheap.
		/// </summary>
		public int IndexOf(T item)
		{
			int index;
			if (!m_itemToIndex.TryGetValue(item, out index))
			{
				index = m_items.IndexOf(item);
				m_itemToIndex[item] = index;
			}
			return index;
		}		
		public IEnumerator<T> GetEnumerator()
		{
			return m_items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_items.GetEnumerator();
		}
	}

	/// <summary>
	/// Narrows the element type to bands; its Insert override only forwards to the base.
	/// </summary>
	public class CyTableViewBandCollection<T> : CyTableViewCollection<T> where T : CyTableViewBand
	{

		internal CyTableViewBandCollection(CyTableViewBase view) : base(view){}

		public override void Insert(Int32 index, T item)
		{
			base.Insert(index, item);
		}
	}

	public class CyTableViewRowCollection : CyTableViewBandCollection<CyTableViewRow>
	{
		/// <summary>
		/// Parent set on each inserted row; null for a top-level collection built with the
		/// one-argument constructor.
		/// </summary>
		private CyTableViewRow m_parentRow;

		internal CyTableViewRowCollection(CyTableViewBase view) : this(view, null) { }
		
		internal CyTableViewRowCollection(CyTableViewBase view, CyTableViewRow parentRow) : base(view) 
		{
			m_parentRow = parentRow;
		} 

		/// <summary>
		/// If a placeholder is last and the target is past it, the row goes at the placeholder's
		/// slot, pushing the placeholder down; e.g. three rows plus placeholder at 3, Insert(4, r)
		/// puts r at 3 and the placeholder at 4.
		/// </summary>
		public override void Insert(Int32 index, CyTableViewRow item)
		{
			Int32 paramActualIndex = index;
			var paramLastRow = this.GetLastItem();
			if (paramLastRow != null && paramLastRow.IsPlaceholder)
			{
				var placeholderRowIndex = this.IndexOf(paramLastRow);
				if (placeholderRowIndex < index)
				{
					paramActualIndex = placeholderRowIndex;
				}
			}
			base.Insert(paramActualIndex, item);
			item.ParentRow = m_parentRow;
			if (this.OwningTable != null)
			{
				this.OwningTable.OnRowAdded(new CyTableViewRowCollectionEventArgs(this, item));
			}
		}

		public override Int32 Add(CyTableViewRow item)
		{
			var paramLastRow = this.GetLastItem();
			// With a placeholder last, the row takes the slot just before it and that index is
			// returned; e.g. Count 4 gives 3.
			if (paramLastRow != null && paramLastRow.IsPlaceholder)
			{
				var paramIndex = this.Count - 1;
				this.Insert(paramIndex, item);
				return paramIndex;
			}
			var paramActualIndex = base.Add(item);
			if (this.OwningTable != null)
			{
				this.OwningTable.OnRowAdded(new CyTableViewRowCollectionEventArgs(this, item));
			}
			return paramActualIndex;
		}

		public bool Remove(CyTableViewRow item)
		{
			return this.Remove(item, false);
		}

		/// <summary>
		/// Placeholders are removed only when canRemovePlaceholder is true, as RemovePlaceholder
		/// passes. The pre-removal callback runs before the parent link is cut, and the removed
		/// callback only when removal succeeds; the owning table is used unchecked.
		/// </summary>
		private bool Remove(CyTableViewRow item, Boolean canRemovePlaceholder)
		{
			bool itemIsPlaceholder = item.IsPlaceholder;
			if (canRemovePlaceholder || (!itemIsPlaceholder))
			{
				CyTableViewRowCollectionEventArgs e = new CyTableViewRowCollectionEventArgs(this, item);
				this.OwningTable.OnRowPreRemoved(e);

				item.ParentRow = null;
				bool success = this.InternalRemove(item);
				if (success)
				{
					this.OwningTable.OnRowRemoved(e);
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// A placeholder at this index is left in place and nothing is reported.
		/// </summary>
		public void RemoveAt(Int32 index)
		{
			var item = this[index];
			this.Remove(item);
		}

		/// <summary>
		/// Removes from the front until the list is empty or a placeholder is reached; since the
		/// placeholder sits last, all rows before it go.
		/// </summary>
		public void Clear()
		{
			while (this.Count > 0)
			{
				var row = this[0];
				if (row.IsPlaceholder)
				{
					break;
				}
				else
				{
					this.RemoveAt(0);
				}
			}
		}

		
		/// <summary>
		/// Depth-first, each row before its children; e.g. A with children A1, A2, then B gives A,
		/// A1, A2, B.
		/// </summary>
		public static IEnumerable<CyTableViewRow> RowTravseral(CyTableViewRowCollection collection)
		{
			foreach (var row in collection)
			{
				yield return row;
				foreach (var childRow in CyTableViewRowCollection.RowTravseral(row.Rows))
				{
					yield return childRow;
				}
			}
		}

		/// <summary>
		/// Last row first, each row after its own children; for the tree above, with rows passing
		/// the None filters, B, A2, A1, A.
		/// </summary>
		public static IEnumerable<CyTableViewRow> ReverseRowTravseral(CyTableViewRowCollection collection)
		{
			foreach (var row in collection.GetItemsInReverse(CyTableViewState.None, CyTableViewState.None))
			{
				foreach (var childRow in CyTableViewRowCollection.ReverseRowTravseral(row.Rows))
				{
					yield return childRow;
				}
				yield return row;
			}
		}
	
		/// <summary>
		/// Searches the whole row tree, not just this level.
		/// </summary>
		public bool ContainsAtAnyLevel(CyTableViewRow row)
		{
			foreach (CyTableViewRow curRow in CyTableViewRowCollection.RowTravseral(this))
			{
				if (curRow == row)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Goes through Insert so the placeholder also gets the parent link and the added callback.
		/// </summary>
		internal void AddPlaceholder(CyTableViewRow placeholderRow)
		{
			this.Insert(this.Count, placeholderRow);
		}

		internal void RemovePlaceholder()
		{
			// Only the last row is examined, since that is where a placeholder is kept.
			if (this.Count > 0)
			{
				var row = this[this.Count - 1];
				if (row.IsPlaceholder)
				{
					this.Remove(row, true);
				}
			}
		}

		internal CyTableViewRow GetPlaceholder()
		{
			if (this.Count > 0)
			{
				var row = this[this.Count - 1];
				if (row.IsPlaceholder)
				{
					return row;
				}
			}
			return null;
		}		
	}

	public class CyTableViewColumnCollection : CyTableViewBandCollection<CyTableViewColumn>
	{
		internal CyTableViewColumnCollection(CyTableViewBase view) : base(view) { }

		/// <summary>
		/// After insertion the column's header cell takes the column's Index, then the table is
		/// told; OwningTable is used unchecked.
		/// </summary>
		public override void Insert(Int32 index, CyTableViewColumn item)
		{
			base.Insert(index, item);
			if (item.HeaderCell != null)
			{
				item.HeaderCell.ColumnIndex = item.Index;
			}
			this.OwningTable.OnColumnAdded(new CyTableViewColumnEventArgs(item));
		}

		public virtual CyTableViewColumn this[String name]
		{
			get
			{
				// Linear search for the first column whose Name equals name; no match throws
				// IndexOutOfRangeException.
				foreach (var item in this)
				{
					if (name == item.Name)
					{
						return item;
					}
				}
				throw new IndexOutOfRangeException();
			}
		}

		public bool Remove(CyTableViewColumn item)
		{
			// Arguments are built before removal; OnColumnRemoved is raised only when removal
			// succeeds.
			var e = new CyTableViewColumnCollectionEventArgs(this, item);

			var success = this.InternalRemove(item);
			if (success)
			{				
				this.OwningTable.OnColumnRemoved(e);
				return true;
			}
			else
			{
				return false;
			}
		}

		public void RemoveAt(Int32 index)
		{
			var item = this[index];
			this.Remove(item);
		}
	}

	public class CyTableViewCellCollection : CyTableViewCollection<CyTableViewCell>
	{
		private CyTableViewRow m_owningRow;
		
		internal CyTableViewCellCollection(CyTableViewBase view, CyTableViewRow owningRow) : base(view) 
		{
			m_owningRow = owningRow;
		}

		public override CyTableViewCell this[Int32 colIndex]
		{
			get
			{
				// base[0] is read before the range check, so the collection must not be empty. A
				// spanning first cell answers for every column index; other out-of-range indexes
				// give null.
				var firstCell = base[0];
				if (firstCell.SpansAllColumns)
				{
					return firstCell;
				}
				if ((0 <= colIndex) && (colIndex < this.Count))
				{
					return base[colIndex];
				}
				return null;
			}
		}

		public CyTableViewCell this[String colName]
		{
			get
			{
				// Resolves the name through the owning table's columns, which throws when no
				// column has that name.
				var col = this.OwningTable.Columns[colName];
				return (this[col.Index]);
			}
		}

		public override void Insert(int index, CyTableViewCell item)
		{
			// Checking only the last cell suffices: a spanning cell can only ever be the sole
			// cell, so it is last whenever present.
			if (this.Count > 0)
			{
				if (item.SpansAllColumns || this[this.Count - 1].SpansAllColumns)
				{
					throw new InvalidOperationException("If a cell spans all columns it is the only cell that can be added to a row.");
				}
			}
			base.Insert(index, item);
			item.OwningRow = m_owningRow;
			// Later cells shift one place; e.g. cells at 0, 1, 2 with an insert at 1 leave the new
			// cell at 1 and the old ones at 2 and 3.
			item.ColumnIndex = index;

			// Update column indices for cells moved
			for (int i = index + 1; i < this.Count; ++i)
			{
				this[i].ColumnIndex = this[i].ColumnIndex + 1;
			}
		}
	}

	/// <summary>
	/// Cancelable arguments carrying hit-test info and a formatted value; a handler can set Cancel.
	/// </summary>
	public class CyTableViewCellValidatingEventArgs : CancelEventArgs
	{
		private CyTableViewBase.CyHitTestInfo m_info;
		public CyTableViewBase.CyHitTestInfo Info
		{
			get
			{
				return m_info;
			}
		}

		private object m_formattedValue;
		public object FormattedValue 
		{
			get
			{
				return m_formattedValue;
			}
		}

		public CyTableViewCellValidatingEventArgs(CyTableViewBase.CyHitTestInfo info, object formattedValue)
		{
			m_info = info;
			m_formattedValue = formattedValue;
		}
	}


	public class CyTableViewEventArgs : EventArgs
	{
		private CyTableViewBase.CyHitTestInfo m_info;
		public CyTableViewBase.CyHitTestInfo Info
		{
			get
			{
				return m_info;
			}
		}

		public CyTableViewEventArgs(CyTableViewBase.CyHitTestInfo info)
		{
			m_info = info;
		}
	}

	/// <summary>
	/// Mouse arguments with hit-test info added; button, clicks, position and wheel delta go to
	/// MouseEventArgs.
	/// </summary>
	public class CyTableViewMouseEventArgs : MouseEventArgs
	{
		private CyTableViewBase.CyHitTestInfo m_info;
		public CyTableViewBase.CyHitTestInfo Info
		{
			get
			{
				return m_info;
			}
		}

		public CyTableViewMouseEventArgs(CyTableViewBase.CyHitTestInfo info, MouseButtons button, Int32 clicks, Int32 x, int y, Int32 delta) : base(button, clicks, x, y, delta)
		{
			m_info = info;
		}
	}
}
