// Written from its callers (the symbol's parameter dialog, CySymParamDefEditUI): the table of a
// symbol's parameter definitions, one row a definition (name, type, default value).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Gde.Symbol
{
    /// <summary>A definition's row was edited: its index, the new text and which column it is.</summary>
    public class CyParamDefChangedEventArgs : EventArgs
    {
        public CyParamDefChangedEventArgs(int rowIndex, string newValue, CyParamDefChangeType changeType)
        {
            RowIndex = rowIndex;
            NewValue = newValue;
            ChangeType = changeType;
        }

        public int RowIndex { get; private set; }
        public string NewValue { get; private set; }
        public CyParamDefChangeType ChangeType { get; private set; }
    }

    /// <summary>The user deleted the row of the definition of that name.</summary>
    public class CyParamDefRemovedEventArgs : EventArgs
    {
        public CyParamDefRemovedEventArgs(string paramName)
        {
            ParamName = paramName;
        }

        public string ParamName { get; private set; }
    }

    /// <summary>
    /// The parameter definitions of one kind (formals or locals): a row a definition, tagged with its
    /// canonical name, and a placeholder row the user types a new one into. Edits are handed to the
    /// dialog (ParamDefChanged, UserRowAddComplete, ParamDefRemoved), which owns the definitions.
    /// </summary>
    public class CyParamDefTV : CyTableView<CyTableViewMultiRowSelector>
    {
        private const int NameColumn = 0;
        private const int TypeColumn = 1;
        private const int ValueColumn = 2;

        private readonly CySymParamDefEditUI m_owner;
        private List<string> m_types = new List<string>();
        private CyTableViewRow m_addedRow;
        private bool m_updating;

        public event EventHandler<CyParamDefChangedEventArgs> ParamDefChanged;
        public event EventHandler<CyParamDefChangedEventArgs> UserRowAddComplete;
        public event EventHandler<CyParamDefRemovedEventArgs> ParamDefRemoved;
        public event EventHandler<CyTableViewEnhancedTextCell.CyTVEnhancedTextCellEventArgs> MemberListDisplaying;

        public CyParamDefTV(CySymParamDefEditUI owner)
        {
            m_owner = owner;
            AllowUserToDeleteRows = true;
            foreach (string header in new[] { "Name", "Type", "Value" })
            {
                CyTableViewColumn column = new CyTableViewColumn();
                column.HeaderCell.Text = header;
                column.SortAutomatically = false;
                column.SizeMode = CyTableViewSizeMode.Fill;
                column.FillWeight = 33;
                Columns.Add(column);
            }
            UserAddedRow += (s, e) => m_addedRow = e.Row;
            CellValueChanged += OnCellValueChanged;
            UserDeletedRow += (s, e) =>
            {
                string name = e.Row.Tag as string;
                if (!string.IsNullOrEmpty(name) && ParamDefRemoved != null)
                {
                    ParamDefRemoved(this, new CyParamDefRemovedEventArgs(name));
                }
            };
        }

        /// <summary>The placeholder row: empty name, type and value cells.</summary>
        public CyTableViewRow NewRowCreator()
        {
            return CreateRow(string.Empty, string.Empty, string.Empty);
        }

        private static CyTableViewRow CreateRow(string name, string type, string value)
        {
            CyTableViewRow row = new CyTableViewRow();
            row.Cells.Add(new CyTableViewEnhancedTextCell(false, name));
            row.Cells.Add(new CyTableViewEnhancedTextCell(false, type));
            row.Cells.Add(new CyTableViewEnhancedTextCell(false, value));
            return row;
        }

        /// <summary>The type names the type column offers.</summary>
        public void SetAvailableTypes(IEnumerable<string> types)
        {
            m_types = types.ToList();
        }

        /// <summary>Adds a row for the definition.</summary>
        public void AddParamDef(CyParamDef paramDef)
        {
            CyTableViewRow row = CreateRow(paramDef.UserGivenName, TypeName(paramDef), paramDef.DefaultExpr);
            row.Tag = paramDef.CanonicalName;
            Rows.Add(row);
        }

        /// <summary>The row (one the user added) stands for the definition.</summary>
        public void AddParamDefMapping(CyParamDef paramDef, int rowIndex)
        {
            Rows[rowIndex].Tag = paramDef.CanonicalName;
        }

        /// <summary>The canonical name of the row's definition; empty for the placeholder.</summary>
        public string GetAssociatedName(int rowIndex)
        {
            return Rows[rowIndex].Tag as string ?? string.Empty;
        }

        public string GetParamDefName(int rowIndex) { return CellText(rowIndex, NameColumn); }
        public string GetParamDefType(int rowIndex) { return CellText(rowIndex, TypeColumn); }
        public string GetParamDefValue(int rowIndex) { return CellText(rowIndex, ValueColumn); }

        public string GetErrorText(int rowIndex)
        {
            return Rows[rowIndex].ErrorText;
        }

        public void UpdateParamDef(int rowIndex, CyParamDef paramDef)
        {
            Rows[rowIndex].Tag = paramDef.CanonicalName;
            UpdateParamDefName(rowIndex, paramDef);
            UpdateParamDefType(rowIndex, paramDef);
            UpdateParamDefValue(rowIndex, paramDef);
        }

        public void UpdateParamDefName(int rowIndex, CyParamDef paramDef) { SetCell(rowIndex, NameColumn, paramDef.UserGivenName); }
        public void UpdateParamDefType(int rowIndex, CyParamDef paramDef) { SetCell(rowIndex, TypeColumn, TypeName(paramDef)); }
        public void UpdateParamDefValue(int rowIndex, CyParamDef paramDef) { SetCell(rowIndex, ValueColumn, paramDef.DefaultExpr); }

        /// <summary>The definitions of the selected rows.</summary>
        public CyVector<CyParamDef> GetSelectedParamDefs()
        {
            CyVector<CyParamDef> defs = new CyVector<CyParamDef>();
            foreach (CyTableViewRow row in Selection.SelectedItems)
            {
                string name = row.Tag as string;
                if (!string.IsNullOrEmpty(name) && m_owner.NewParamDefs.ContainsParamDef(name))
                {
                    defs.Add(m_owner.NewParamDefs[name]);
                }
            }
            return defs;
        }

        /// <summary>An enumeration-typed definition shows its enumeration's name.</summary>
        private static string TypeName(CyParamDef paramDef)
        {
            return paramDef.HasSimpleTypeName() ? paramDef.SimpleTypeName : paramDef.ExprType.Name;
        }

        private string CellText(int rowIndex, int column)
        {
            object value = Rows[rowIndex].Cells[column].Value;
            return value == null ? string.Empty : value.ToString();
        }

        private void SetCell(int rowIndex, int column, string text)
        {
            m_updating = true;
            try
            {
                Rows[rowIndex].Cells[column].Value = text;
            }
            finally
            {
                m_updating = false;
            }
        }

        /// <summary>
        /// A typed value ends a row the user added (UserRowAddComplete) or changes a definition's
        /// name, type or default (ParamDefChanged).
        /// </summary>
        private void OnCellValueChanged(object sender, CyTableViewCellEventArgs e)
        {
            if (m_updating)
            {
                return;
            }
            CyTableViewRow row = e.Cell.OwningRow;
            string text = e.Cell.Value == null ? string.Empty : e.Cell.Value.ToString();
            if (row == m_addedRow)
            {
                m_addedRow = null;
                UserRowAddComplete?.Invoke(this, new CyParamDefChangedEventArgs(row.Index, text, CyParamDefChangeType.NameChange));
            }
            else if (row.Tag is string)
            {
                CyParamDefChangeType type = e.Cell.ColumnIndex == NameColumn ? CyParamDefChangeType.NameChange
                    : e.Cell.ColumnIndex == TypeColumn ? CyParamDefChangeType.TypeChange : CyParamDefChangeType.ValueChange;
                ParamDefChanged?.Invoke(this, new CyParamDefChangedEventArgs(row.Index, text, type));
            }
        }

        /// <summary>The editor of a type or value cell completes what is typed from the types, or from the values the dialog lists.</summary>
        public override bool BeginEdit(bool selectAll)
        {
            if (!base.BeginEdit(selectAll))
            {
                return false;
            }
            var cell = CurrentCell as CyTableViewEnhancedTextCell;
            TextBox box = EditingControl == null ? null : EditingControl.EditingControl as TextBox;
            if (cell != null && box != null && cell.ColumnIndex != NameColumn)
            {
                var args = new CyTableViewEnhancedTextCell.CyTVEnhancedTextCellEventArgs(cell, cell.ColumnIndex == TypeColumn ? m_types : null);
                if (cell.ColumnIndex == ValueColumn && MemberListDisplaying != null)
                {
                    MemberListDisplaying(this, args);
                }
                if (args.MemberListData != null)
                {
                    var source = new AutoCompleteStringCollection();
                    source.AddRange(args.MemberListData.ToArray());
                    box.AutoCompleteCustomSource = source;
                    box.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    box.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                }
            }
            return true;
        }
    }
}
